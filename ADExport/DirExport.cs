/*
 * Writes the checked entries of a display list to a comma-separated import file, one line per
 * user, after a block of '#' comment lines describing the format. ExportDirectory walks the list
 * in order. A checked user entry is written directly. Any other checked entry is treated as a
 * group, and its cached Members are written; they are fetched through Shared.GroupEnumerator when
 * the cache is empty and not yet marked enumerated. Each candidate must pass IsRecordValid, and
 * LineWriter then formats it with the user type and default password held in the fields. When a
 * BackgroundWorker is supplied, progress is reported per list entry and cancellation is polled
 * inside the loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.IO;
using HtmlLogging;

namespace ADExport
{
    public class DirExport
    {
        // MemberVariables
        
        CHtmlLog m_Log; 
        /// <summary>
        /// Optional; when null, ExportDirectory sends no progress reports and never checks for
        /// cancellation.
        /// </summary>
        BackgroundWorker m_bgWorker;
        /// <summary>
        /// Last percentage sent to the worker, so ReportProgress fires only when the rounded value
        /// changes; set to -1 at the start of each export so the first entry always reports.
        /// </summary>
        int m_PercentComplete;
        /// <summary>
        /// Number of lines written by the latest ExportDirectory call, reset to zero when it
        /// starts; records skipped as invalid are not counted.
        /// </summary>
        int m_ExportedUserCount;
        /// <summary>
        /// Applied to every exported line; its integer value decides whether LineWriter fills the
        /// user_type column.
        /// </summary>
        UserTypeForExport m_UserTypeForExport = UserTypeForExport.Student;

        string m_Filespec = "";
        /// <summary>
        /// Written unchanged as the password column of every exported line.
        /// </summary>
        string m_DefaultPassword = "";
        string m_VersionString = "";
        

        
        /// <summary>
        /// The log is taken by ref but only its current reference is stored, so later reassigning
        /// the caller's variable does not reach this object.
        /// </summary>
        public DirExport(BackgroundWorker theWorker, string fileSpec, UserTypeForExport userType, string defaultPassword, string versionString, ref CHtmlLog theLog)
        {
            m_Log = theLog;
            m_bgWorker = theWorker;
            m_Filespec = fileSpec;
            m_UserTypeForExport = userType;
            m_DefaultPassword = defaultPassword;
            m_VersionString = versionString;
        }

        /// <summary>
        /// Variant without a worker: exports run with no progress reports and no cancellation
        /// checks until BgWorker is set.
        /// </summary>
        public DirExport(string fileSpec, UserTypeForExport userType, string defaultPassword, string versionString, ref CHtmlLog theLog)
        {
            m_Log = theLog;
            m_bgWorker = null;
            m_Filespec = fileSpec;
            m_UserTypeForExport = userType;
            m_DefaultPassword = defaultPassword;
            m_VersionString = versionString;
        }

        public BackgroundWorker BgWorker
        {
            get { return m_bgWorker; }
            set { m_bgWorker = value; }
        }

        public UserTypeForExport UserTypeForExport
        {
            get { return m_UserTypeForExport; }
            set { m_UserTypeForExport = value; }
        }

        public string Filespec
        {
            get { return m_Filespec; }
            set { m_Filespec = value; }
        }

        public string DefaultPassword
        {
            get { return m_DefaultPassword; }
            set { m_DefaultPassword = value; }
        }


        /// <summary>
        /// Settable, but ExportDirectory overwrites it with zero before writing any records.
        /// </summary>
        public int ExportedUserCount
        {
            get { return m_ExportedUserCount; }
            set { m_ExportedUserCount = value; }
        }

        public string VersionString
        {
            get { return m_VersionString; }
            set { m_VersionString = value; }
        }

        /// <summary>
        /// Returns false only when an exception escapes file creation or writing. A cancelled run
        /// returns true, and the file keeps the header and the lines written before the cancel,
        /// because the using blocks still flush and close it.
        /// </summary>
        public bool ExportDirectory(BindingList<DirObjectToDisplay> entriesToExport)
        {
            int percentComplete;
            string errorString = "";
            
            m_Log.LogMessage(LogLevel.Info, string.Format("DirExport:  Beginning export to file '{0}'.", m_Filespec));
          
            try
            {
                // FileMode.Create truncates an existing file, and FileShare.Read lets other
                // readers open it while it is being written.
                using (FileStream outputFile = new FileStream(m_Filespec, FileMode.Create, FileAccess.ReadWrite, FileShare.Read))
                {
                    using (StreamWriter sWriter = new StreamWriter(outputFile))
                    {
                        // write out the file header
                        sWriter.WriteLine(@"#");
                        sWriter.WriteLine(string.Format(@"#  Written by:  Ralrevio Systems Acitve Directory Export Tool -  {0}", m_VersionString));
                        sWriter.WriteLine(@"#");
                        sWriter.WriteLine(@"#");
                        sWriter.WriteLine(@"#  Format of each line of text is as follows:");
                        sWriter.WriteLine(@"#");
                        sWriter.WriteLine(@"#username,first_name,last_name,email,user_type,password");
                        sWriter.WriteLine(@"#");
                        sWriter.WriteLine(@"#");
                        sWriter.WriteLine(@"#  These values are required in each line:  username, first_name, and last_name.");
                        sWriter.WriteLine(@"#  The remaining values (email, user_type, and password) are optional.");
                        sWriter.WriteLine(@"#");
                        sWriter.WriteLine(@"#  Any records (lines) missing any required values will not be imported.");
                        sWriter.WriteLine(@"#");
                        sWriter.WriteLine(@"#");
            
                        // Begin writing user records.
                        m_PercentComplete = -1;
                        m_ExportedUserCount = 0;
                        // Counts entries visited, checked or not, so progress follows position in
                        // the list rather than the number of exported users.
                        int percentCounter = 0;
                    
                        // write out all of the users to the output file
                        foreach (DirObjectToDisplay listItem in entriesToExport)
                        {
                            if(m_bgWorker != null)
                            {
                                // Example with 8 entries: the first gives 100*1/8 = 12.5, which
                                // Math.Round's default to-even rounding makes 12, and the last
                                // always gives 100. Division by Count cannot hit zero, since the
                                // loop body only runs for a non-empty list.
                                percentComplete = (int)Math.Round((double)(100 * ++percentCounter) / entriesToExport.Count);
                                if (percentComplete != m_PercentComplete)
                                {
                                    m_PercentComplete = percentComplete;
                                    m_bgWorker.ReportProgress(m_PercentComplete);
                                }
                            }

                            // get out if a worker thread was canceled.
                            if (m_bgWorker != null && m_bgWorker.CancellationPending)
                            {
                                // Returns before this entry is written, so cancellation always
                                // stops at an entry boundary.
                                return true;
                            }

                            // Unchecked entries still advance the progress counter but write
                            // nothing.
                            if (listItem.Checked == true)
                            {
                                DirObjectToScan theObject = listItem.DirectoryRecord;
                                // Anything not typed User falls into the group branch, whatever
                                // its actual type.
                                if (theObject.ObjectType == DirObjectType.User)
                                {
                                    // make sure user record has a sAMAccountName, first name and last name.  Just
                                    // like the DIF format, this is the minimum required information
                                    if(IsRecordValid(ref theObject) == true)
                                    {
                                        // Email may be empty; the column is still emitted, so
                                        // field positions stay fixed.
                                        LineWriter(sWriter, theObject.SamAccountName, theObject.FirstName, theObject.LastName, theObject.SMTPAddress, m_UserTypeForExport, m_DefaultPassword);
                                        m_Log.LogMessage(LogLevel.Debug, string.Format("DirExport:  writing user '{0}' (DN={1}  sAMAccountName={2}) to export file.", theObject.DisplayName, theObject.DistinguishedName, theObject.SamAccountName));
                                        m_ExportedUserCount++;
                                    }
                                    else
                                    {
                                        m_Log.LogMessage(LogLevel.Debug, string.Format("DirExport:  skipping user '{0}' (DN={1}  sAMAccountName={2}  FirstName={3}  LastName={4})  - record is invalid.", theObject.DisplayName, theObject.DistinguishedName, theObject.SamAccountName, theObject.FirstName, theObject.LastName));
                                    }
                                }
                                else
                                {
                                    // if this object is a group,  go through its member list to write out
                                    // each member of this group to the export.

                                    // get out if a worker thread was canceled.
                                    if (m_bgWorker != null && m_bgWorker.CancellationPending)
                                    {
                                        // A second cancellation check, made before the possibly
                                        // slow directory lookup of group members.
                                        return true;
                                    }

                                    // an empty member list is enumerated from the directory first.
                                    if (theObject.Members.Count <= 0)
                                    {
                                        // A group with cached members skips the lookup. A group
                                        // with none is logged and is fetched only if
                                        // MembersEnumerated is still false, so a group already
                                        // enumerated as empty writes nothing.
                                        m_Log.LogMessage(LogLevel.Debug, string.Format("DirExport:  writing non-user '{0}' (DN={1}  sAMAccountName={2}  Members count={3}) to export file.", theObject.DisplayName, theObject.DistinguishedName, theObject.SamAccountName, theObject.Members.Count));

                                        if (theObject.MembersEnumerated == false)
                                        {
                                            List<DirObjectToScan> membersList = new List<DirObjectToScan>();
                                            // On failure the error is logged and export continues,
                                            // so whatever the enumerator added before failing is
                                            // still stored and written below.
                                            if (!Shared.GroupEnumerator(theObject.Domain, theObject.DistinguishedName, ref membersList, out errorString))
                                            {
                                                m_Log.LogMessage(LogLevel.Error, string.Format("Group enumeration error for group '{0}'.  Error: {1}", theObject.DistinguishedName, errorString));
                                            }
                                            // DirObjectToScan is a class, so this stores the
                                            // fetched list on the same object the binding list
                                            // holds, and later exports reuse it while it is
                                            // non-empty.
                                            theObject.Members = membersList;
                                        }
                                    }

                                    // No de-duplication is done across entries: a user checked
                                    // directly and also found in a checked group, or in two
                                    // checked groups, gets one line each time.
                                    foreach (DirObjectToScan groupMemberObject in theObject.Members)
                                    {
                                        // Copied to a local because a foreach iteration variable
                                        // cannot be passed by ref.
                                        DirObjectToScan memberObject = groupMemberObject;
                                        if (IsRecordValid(ref memberObject))
                                        {
                                            LineWriter(sWriter, groupMemberObject.SamAccountName, groupMemberObject.FirstName, groupMemberObject.LastName, groupMemberObject.SMTPAddress, m_UserTypeForExport, m_DefaultPassword);
                                            m_Log.LogMessage(LogLevel.Debug, string.Format("DirExport:  writing member-user '{0}' (DN={1}  sAMAccountName={2}  parent={3}) to export file.", groupMemberObject.DisplayName, groupMemberObject.DistinguishedName, groupMemberObject.SamAccountName, theObject.Name));
                                            m_ExportedUserCount++;
                                        }
                                        else
                                        {
                                            m_Log.LogMessage(LogLevel.Debug, string.Format("DirExport:  skipping member-user '{0}' (DN={1}  sAMAccountName={2}  parent={3}  FirstName={4}  LastName={5}) - record is invalid", groupMemberObject.DisplayName, groupMemberObject.DistinguishedName, groupMemberObject.SamAccountName, theObject.Name, groupMemberObject.FirstName, groupMemberObject.LastName));
                                        }
                                    }
                                }
                            }
                        }
                    
                        m_Log.LogMessage(LogLevel.Debug, string.Format("DirExport:  Export completed.  {0} records exported to file '{1}'.", m_ExportedUserCount, m_Filespec));
                    }     // end using 
                }   // end using

            }

            catch (Exception)
            {
                // Callers get only false; the exception and its message are discarded without
                // being logged.
                return false;
            }

            return true;
        }


        /// <summary>
        /// Joins the six values with commas and no quoting or escaping, in the column order the
        /// header describes.
        /// </summary>
        private void LineWriter(StreamWriter sWriter, string userName, string firstName, string lastName, string emailAddress, UserTypeForExport userType, string password)
        {
            int userTypeInt = (int)userType;

            // A user type whose integer value is zero or less leaves the user_type column empty,
            // e.g. 'u1,F,L,,,pw'; otherwise its number is written, e.g. 'u1,F,L,,2,pw'.
            if (userTypeInt <= 0)
            {
                sWriter.WriteLine(string.Format(@"{0},{1},{2},{3},,{4}", userName, firstName, lastName, emailAddress, password));
            }
            else
            {
                sWriter.WriteLine(string.Format(@"{0},{1},{2},{3},{4},{5}", userName, firstName, lastName, emailAddress, userTypeInt, password));
            }
        }

        // records written to the export file must have a sAMAccountName, FirstName and Lastname.  These are
        // the minimum required pieces of information for the DIF format...
        private bool IsRecordValid(ref DirObjectToScan theObject)
        {
            if ((theObject.SamAccountName.Length > 0) && (theObject.FirstName.Length > 0) && (theObject.LastName.Length > 0))
            {
                return(true);
            }
            else
            {
                return(false);
            }
        }
    }
}
