/*
 * Writes log messages to an HTML file and, optionally, to a plain-text file next to it, and echoes
 * each message to the console. A caller builds the logger with the full constructor, which fixes
 * the paths and may delete old files, then calls LogMessage. Header items added through
 * AddHeaderItem or SetDefaultHeaders choose the color, size and legend entry for each level, and
 * CompileHeader rebuilds the HTML header text after every addition. LogMessage holds a
 * process-wide lock while it rolls oversized files to backups, appends to the text log, and writes
 * the HTML entry. In ascending order the entry goes at the end of the file; in descending order it
 * goes just below the header, so the newest entry comes first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Threading;

namespace HtmlLogging
{
    public class CHtmlLog
    {
        /// <summary>
        /// Maximum file size in kilobytes; LogMessage and RollLog multiply it by 1024 before
        /// comparing it with file lengths, so 100 means 102400 bytes. With 0, every existing file
        /// is rolled on every call, even an empty one.
        /// </summary>
        private uint m_nMaxSize;
        /// <summary>
        /// Threshold compared with each header item's level: an entry reaches the HTML file only
        /// when its numeric level is at or below this value. For example, Warning (3) admits Info,
        /// Event and Warning but not Error. The text log ignores this setting.
        /// </summary>
        private LogLevel m_LogLevel;
        private LogOrder m_LogOrder;
        private string m_FQLogFilename;
        private string m_FQLogFilenameText;
        private string m_LogFilename;
        private string m_LogPath;
        /// <summary>
        /// Header items in insertion order. LogMessage uses the first item whose level matches, so
        /// a second item for the same level still shows in the legend but is never used for
        /// entries.
        /// </summary>
        private List<LogItem> m_arrHeader;
        /// <summary>
        /// Character length of m_strHeaderText; descending mode uses it to cut the old header off
        /// the file before rewriting it.
        /// </summary>
        private int m_nHeaderSize;
        private string m_strHeaderText;
        private string m_LogTitle;
        /// <summary>
        /// Set once this instance has written the header in ascending mode; RollLog clears it when
        /// the HTML file is rolled, so the fresh file gets a header.
        /// </summary>
        private bool m_AscendingHeaderWritten;
        /// <summary>
        /// Limits the event log entry for HTML write failures to one per instance.
        /// </summary>
        private bool m_bFailedWriteLogged;
        /// <summary>
        /// False only after the parameterless constructor; LogMessage then stops right after the
        /// console echo.
        /// </summary>
        private bool m_bInitialized;
        private bool m_bOverwrite;
        private bool m_bGenerateTextLog = true;
        private string m_EventLogSource = "";

        public CHtmlLog(string strLogPath, string strLogFilename, string strLogTitle, uint maxLogSize, LogOrder logOrder, LogLevel logLevel, bool generateTextLog, bool bOverwrite, string eventLogSource)
        {
            m_LogPath = strLogPath;

            // Any extension other than .html, compared case-insensitively, is replaced: "app.txt"
            // and "app" both become "app.html", while "app.HTML" is kept. When the extension is
            // replaced, any directory part of strLogFilename is dropped too.
            string strLogFileExt = Path.GetExtension(strLogFilename);
            String strLogFilenameOnly = System.IO.Path.GetFileNameWithoutExtension(strLogFilename);

            if (strLogFileExt.ToLower().CompareTo(".html") != 0)
                m_LogFilename = string.Format("{0}.html", strLogFilenameOnly);
            else
                m_LogFilename = strLogFilename;


            m_FQLogFilename = Path.Combine(m_LogPath, m_LogFilename);



            m_LogTitle = strLogTitle;
            m_nMaxSize = maxLogSize;
            m_LogOrder = logOrder;
            m_LogLevel = logLevel;
            m_arrHeader = new List<LogItem>();
            m_nHeaderSize = 0;
            m_bFailedWriteLogged = false;
            m_bGenerateTextLog = generateTextLog;
            m_bOverwrite = bOverwrite;
            m_EventLogSource = eventLogSource;

            // The text log shares the base name but uses a .log extension, e.g. "app.log" next to
            // "app.html".
            m_FQLogFilenameText = Path.Combine(m_LogPath, string.Format("{0}.log", strLogFilenameOnly));

            //create log folder if needed.
            if (!Directory.Exists(m_LogPath))
                Directory.CreateDirectory(m_LogPath);

            // A failure to create the directory escapes the constructor, but deletion failures
            // here are ignored, and the logger then appends to the surviving file. The text file
            // is deleted only when text logging is on.
            if (m_bOverwrite)
            {
                try
                {
                    if (File.Exists(m_FQLogFilename))
                        File.Delete(m_FQLogFilename);

                    if (m_bGenerateTextLog && File.Exists(m_FQLogFilenameText))
                        File.Delete(m_FQLogFilenameText);
                }
                catch
                {
                }
            }

            m_bInitialized = true;
        }

        /// <summary>
        /// An instance built this way has no paths, so its LogMessage only prints to the console.
        /// </summary>
        public CHtmlLog()
        {
            m_bInitialized = false;
        }

        public uint MaxSize
        {
            get { return m_nMaxSize; }
            set { m_nMaxSize = value; }
        }

        public LogLevel LogLevel
        {
            get { return m_LogLevel; }
            set { m_LogLevel = value; }
        }

        public LogOrder LogOrder
        {
            get { return m_LogOrder; }
            set { m_LogOrder = value; }
        }

        /// <summary>
        /// The descending branch of LogMessage cuts the last five characters of this path to build
        /// its backup name, relying on the .html suffix that the constructor sets.
        /// </summary>
        public string FQLogFilename
        {
            get { return m_FQLogFilename; }
            set { m_FQLogFilename = value; }
        }

        public string FQLogFilenameText
        {
            get { return m_FQLogFilenameText; }
            set { m_FQLogFilenameText = value; }
        }

        /// <summary>
        /// Appends a legend entry and recompiles the whole header, so the header text and
        /// m_nHeaderSize always match the current item list.
        /// </summary>
        public void AddHeaderItem(LogLevel logLevel, string strColor, int nFontSize)
        {
            LogItem logItem = new LogItem(logLevel, strColor, nFontSize);
            m_arrHeader.Add(logItem);
            CompileHeader();
        }

        /// <summary>
        /// Replaces all items with four defaults. Debug gets no item, so Debug messages reach only
        /// the console and the text log unless an item is added for it.
        /// </summary>
        public void SetDefaultHeaders()
        {
            m_arrHeader.Clear();
            AddHeaderItem(LogLevel.Error, "red", 2);
            AddHeaderItem(LogLevel.Warning, "blue", 2);
            AddHeaderItem(LogLevel.Event, "green", 2);
            AddHeaderItem(LogLevel.Info, "black", 2);
        }

        /// <summary>
        /// Moves a file that has reached lMaxLength bytes to a sibling named with "-BAK" before the
        /// extension, overwriting any earlier backup, e.g. "logs/app.html" becomes
        /// "logs/app-BAK.html". Errors are only traced, and the file then stays in place.
        /// </summary>
        private void RollLog(string strLogfile, long lMaxLength)
        {
            //only start a critical section if a logfile exists and its above the max size.
            //then create the backup file.
            if (File.Exists(strLogfile))
            {                
                //only copy to backup if we've exceeded the max log size.
                FileInfo thisFile = new FileInfo(strLogfile);

                if (thisFile.Length >= lMaxLength)
                {
                    String strExtension = System.IO.Path.GetExtension(strLogfile);

                    string strBackupFilename = string.Format("{0}-BAK{1}", Path.Combine(Path.GetDirectoryName(strLogfile), Path.GetFileNameWithoutExtension(strLogfile)), strExtension);

                    Trace.WriteLine(string.Format("Rolling over logfile - backup filename: {0}", strBackupFilename));

                    try
                    {
                        thisFile.CopyTo(strBackupFilename, true);
                        thisFile.Delete();

                        //now that we made the copy clear the log file for the primary now; only a new HTML log needs its header again.
                        if (strLogfile == m_FQLogFilename)
                            m_AscendingHeaderWritten = false;
                    }
                    catch (Exception e1)
                    {
                        Trace.WriteLine(string.Format("Error rolling over log - {0}", e1.Message));
                    }
                }
            }
        }

        /// <summary>
        /// After a successful TryEnter, every path out of this method releases the lock once: in
        /// the uninitialized early return, in the finally of either write branch, or in the else
        /// for filtered messages.
        /// </summary>
        public void LogMessage(LogLevel logLevel, string strMessage)
        {
            //Extreme cases - if we couldn't get a lock after 500 milliseconds..just return.
            if (!Monitor.TryEnter(_Lock.m_lock, 500))
                return;

            // The echo comes before the initialization check, so an uninitialized logger still
            // prints to the console.
            Console.WriteLine(strMessage);

            if (!m_bInitialized)
            {
                Monitor.Exit(_Lock.m_lock);
                return;
            }

            // Installs the default headers on first use, so an unconfigured logger still has
            // colors and a compiled header.
            if (m_arrHeader.Count <= 0)
                SetDefaultHeaders();

            //rollover log when exceeding max file size.
            RollLog(m_FQLogFilename, m_nMaxSize * 1024);

            //rollover text log when exceeding max file size.
            if (m_bGenerateTextLog)
                RollLog(m_FQLogFilenameText, m_nMaxSize * 1024);

            // The first header item with the same level wins. -1 means the level has no item; the
            // HTML write is then skipped, while the text log still gets the message.
            int nSelected = -1;
            for (int n = 0; n < m_arrHeader.Count; n++)
            {
                LogItem el = m_arrHeader[n];
                if (logLevel == el.m_Level)
                {
                    nSelected = n;
                    break;
                }
            }

            #region LogToTextfile
            // The text log receives every message, whatever m_LogLevel or the header items say,
            // unescaped and in the form "(thread id) MM/dd/yyyy HH:mm:ss message".
            if (m_bGenerateTextLog)
            {
                try
                {
                    using FileStream fs = new FileStream(m_FQLogFilenameText, FileMode.OpenOrCreate,
                        FileAccess.ReadWrite, FileShare.ReadWrite, 4096, false);

                    fs.Seek(0, SeekOrigin.End);
                    using StreamWriter writer = new StreamWriter(fs);
                    string strRawMessage = string.Format("({0}) {1} {2}", Thread.CurrentThread.ManagedThreadId, DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss"), strMessage);
                    writer.WriteLine(strRawMessage);
                    writer.Flush();
                    writer.Close();
                    fs.Close();

                }
                catch (Exception ex)
                {
                    // The text-log path never sets m_bFailedWriteLogged, so each failure here
                    // writes an event log entry until an HTML failure sets the flag. An event log
                    // that can't be written is passed over, as the lock is still held here.
                    if (!m_bFailedWriteLogged)
                    {
                        try
                        {
                            if (!EventLog.SourceExists(m_EventLogSource))
                                EventLog.CreateEventSource(m_EventLogSource, "Application");

                            EventLog eventLog = new EventLog();
                            eventLog.Source = m_EventLogSource;
                            eventLog.WriteEntry(string.Format("Unable to write log message to file '{0}' - {1}",
                                m_FQLogFilenameText, ex.Message), EventLogEntryType.Error);
                        }
                        catch
                        {
                        }
                    }              
                }
            }
            #endregion

            // Escapes angle brackets and turns line breaks into <br /> for the HTML copy only; the
            // text log above already holds the raw message.
            strMessage = (strMessage ?? "").Replace("<", "&lt;");
            strMessage = strMessage.Replace(">", "&gt;");
            strMessage = strMessage.Replace("\n", "<br />");
            strMessage = strMessage.Replace("\r\n", "<br />");
            strMessage = strMessage.Replace(Environment.NewLine, "<br />");

            LogItem elSelected = nSelected >= 0 ? m_arrHeader[nSelected] : null;
            // An entry is written only when its level has a header item and passes the m_LogLevel
            // threshold.
            if (nSelected >= 0 && elSelected.m_Level <= m_LogLevel)
            {
                if (m_LogOrder == LogOrder.Ascending)
                {
                    FileStream fs = null;
                    StreamWriter writer = null;

                    try
                    {
                        fs = new FileStream(m_FQLogFilename, FileMode.OpenOrCreate, FileAccess.Write,
                            FileShare.ReadWrite, 8192);

                        fs.Seek(0, SeekOrigin.End);

                        writer = new StreamWriter(fs);

                        // The stream starts at the end of the file, so existing content stays. The
                        // header is added only on this instance's first write, or the first write
                        // after a roll.
                        if (m_AscendingHeaderWritten == false)
                        {
                            writer.Write(m_strHeaderText);
                            m_AscendingHeaderWritten = true;
                        }

                        WriteLineAux(elSelected, ref writer, strMessage);

                        writer.Flush();
                    }
                    catch (Exception ex)
                    {
                        // Only the first failure per instance reaches the event log. These calls
                        // are not wrapped, so an exception from the event log leaves LogMessage
                        // after the finally has released the lock.
                        if (!m_bFailedWriteLogged)
                        {
                            if (!EventLog.SourceExists(m_EventLogSource))
                                EventLog.CreateEventSource(m_EventLogSource, "Application");

                            EventLog eventLog = new EventLog();
                            eventLog.Source = m_EventLogSource;
                            eventLog.WriteEntry(string.Format("Unable to write log message to file '{0}' - {1}",
                                m_FQLogFilename, ex.Message), EventLogEntryType.Error);

                            m_bFailedWriteLogged = true;
                        }
                    }
                    finally
                    {
                        if (writer != null)
                            writer.Close();
                        if (fs != null)
                            fs.Close();

                        Monitor.Exit(_Lock.m_lock);
                    }

                }
                else
                {
                    try
                    {
                        #region SwtichoverLogfiles
                        // A file at the size limit is moved to a backup named with the current
                        // time, e.g. "app_14.05.09.html". This CopyTo does not overwrite, so a
                        // second backup within the same second fails silently and the file stays.
                        if (File.Exists(m_FQLogFilename))
                        {
                            //only copy to backup if we've exceeded the max log size.
                            FileInfo thisFile = new FileInfo(m_FQLogFilename);

                            if (thisFile.Length >= (m_nMaxSize * 1024))
                            {
                                string strBackup = string.Format("{0}_{1}.html", m_FQLogFilename.Substring(0,
                                    m_FQLogFilename.Length - 5), DateTime.Now.ToString("HH.mm.ss"));

                                try
                                {
                                    thisFile.CopyTo(strBackup);
                                    thisFile.Delete();
                                }
                                catch
                                {
                                }
                            }
                        }
                        #endregion

                        using FileStream fs = new FileStream(m_FQLogFilename, FileMode.OpenOrCreate,
                            FileAccess.ReadWrite, FileShare.ReadWrite, 4096, true);

                        StreamWriter writer = new StreamWriter(fs);
                        StreamReader reader = new StreamReader(fs);

                        // Drops the first m_nHeaderSize characters as the old header; a file
                        // shorter than that, such as a new empty one, contributes no old entries.
                        // The cut is right only while the stored header has the same length as the
                        // current one.
                        string strContents = reader.ReadToEnd();
                        string strOldLog = "";

                        if (strContents.Length >= m_nHeaderSize)
                            strOldLog = strContents.Substring(m_nHeaderSize); //leave out the header.

                        // Truncating, then writing the header, the new line and the old entries,
                        // puts the newest entry at the top; the whole file is rewritten for each
                        // message.
                        fs.SetLength(0); //clear out the old contents.

                        writer.Write(m_strHeaderText);

                        WriteLineAux(elSelected, ref writer, strMessage);

                        writer.Write(strOldLog);
                        writer.Flush();
                        writer.Close();
                        fs.Close();

                    }
                    catch
                    {
                    }
                    finally
                    {
                        Monitor.Exit(_Lock.m_lock);
                    }
                }
            }
            else
            {
                // Messages that are filtered out or have no matching item release the lock here.
                Monitor.Exit(_Lock.m_lock);
            }
        }

        /// <summary>
        /// Formats one HTML entry. Each space in a run of two or more becomes "&amp;nbsp;", so the
        /// browser keeps the spacing, while single spaces stay. The text is wrapped with the thread
        /// id, timestamp, color, size and level name.
        /// </summary>
        private void WriteLineAux(LogItem elSelected, ref StreamWriter writer, string strMessage)
        {
            // Capacity assumes worst case where every character becomes "&nbsp;" (6 chars), with
            // room to spare.
            StringBuilder sbInput = new StringBuilder(strMessage.Length * 10); 

            if (strMessage.Contains("  "))
            {
                try
                {
                    // For "a  b": 'a' is copied, the run at indexes 1–2 yields two "&nbsp;", the
                    // loop ends with i at 3, and the check after the loop copies 'b', giving
                    // "a&nbsp;&nbsp;b".
                    int i = 0;
                    do
                    {
                        //if the characters that follow in the iteration are the current element and the element following
                        //both equal the same character, and it happens to be a space, then go for the whole thing.
                        if ((strMessage[i] == ' '))
                        {
                            if (strMessage[i + 1] == ' ')
                            {
                                for (; strMessage[i] == ' '; i++)
                                {
                                    sbInput.Append("&nbsp;");
                                    // Ends a run at the end of the string. For "a  ", i is moved
                                    // past the end here, so the check after the loop appends
                                    // nothing.
                                    if (i + 1 == strMessage.Length)
                                    {
                                        i++;    // the last character is written; nothing is left for the append below
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                sbInput.Append(strMessage[i]);
                                if (i + 1 == strMessage.Length)
                                    break;
                                else
                                    i++;
                            }
                            
                        }
                        else
                        {
                            sbInput.Append(strMessage[i]);
                            if (i + 1 == strMessage.Length)
                                break;
                            else
                                i++;
                        }
                    }
                    while (i < strMessage.Length - 1);

                    // The loop can exit with i on the last index before that character is copied;
                    // this appends it.
                    if (i + 1 == strMessage.Length)
                    {
                        sbInput.Append(strMessage[i]);
                    }

                }
                catch
                {
                    sbInput.Append(strMessage);
                }
            }
            else
            {
                sbInput.Append(strMessage);
            }

            // The timestamp FONT size uses placeholder {3}, the level's font size.
            string strLine = string.Format("<FONT size=\"{3}\">({0}) {1}</FONT> <FONT face=\"Arial\" color=\"{2}\" size=\"{3}\">{4}: {5}</FONT><br>",
                Thread.CurrentThread.ManagedThreadId, DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss"), elSelected.m_strColor, elSelected.m_nFontSize, elSelected.m_strLevelName, sbInput.ToString());
            writer.WriteLine(strLine);
        }

        /// <summary>
        /// Builds the document head: a title with today's date, the log level as it is at compile
        /// time, and one legend line per item between horizontal rules. It runs only from
        /// AddHeaderItem, so later changes to LogLevel or the date appear only after the next item
        /// is added.
        /// </summary>
        private void CompileHeader()
        {
            m_strHeaderText = "";

            string strHeader = "<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.0 Transitional//EN\"> \r\n";

            strHeader += "<head> \r\n";

            string strLine = string.Format("<title>{0} {1}</title> \r\n", m_LogTitle, DateTime.Now.ToString("MM/dd/yyyy"));
            strHeader += strLine;
            strHeader += "<meta name=\"AutoSpider APPLICATION LOG\" content=\"Application events\">\r\n</head>\r\n";

            strLine = string.Format("<FONT face=\"Arial\" size=\"2\">Log level detail: {0} \r\n", m_LogLevel);
            strHeader += strLine;

            strHeader += "<HR width=\"100%\" SIZE=\"0\"> \r\n";

            m_strHeaderText = strHeader;

            foreach (LogItem logObject in m_arrHeader)
            {
                string strHeaderItem = string.Format("<FONT face=\"Arial\" color=\"{0}\" size=\"{1}\">{2} (Level: {3})</FONT><br>\r\n",
                    logObject.m_strColor, logObject.m_nFontSize, logObject.m_strLevelName, logObject.m_Level);

                m_strHeaderText += strHeaderItem;
            }

            m_strHeaderText += "<HR width=\"100%\" SIZE=\"0\"><br>\r\n";
            // Descending mode relies on the header at the top of the file having exactly this many
            // characters.
            m_nHeaderSize = m_strHeaderText.Length;
        }
    }
}
