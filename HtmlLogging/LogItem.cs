/*
 * Defines the log levels, numbered from Debug 0 to Error 4, and the two write orders. LogItem
 * pairs a level with its HTML color and font size and compares by level value.
 */
using System;

namespace HtmlLogging
{
    public enum LogLevel : int
    {
        Debug = 0,
        Info = 1,
        Event,
        Warning,
        Error
    };

    public enum LogOrder : int
    {
        Ascending = 0,
        Descending,
    }

    public class LogItem : IComparable
    {
        public string m_strLevelName;
        public string m_strColor;
        public int m_nFontSize;
        public LogLevel m_Level;

        public LogItem(LogLevel logLevel, string strColor, int nFontSize)
        {
            m_Level = logLevel;
            // The enum name, such as "Warning", is the label shown in each entry and in the header
            // legend.
            m_strLevelName = logLevel.ToString();
            m_strColor = strColor;
            m_nFontSize = nFontSize;
        }

        public int CompareTo(object obj)
        {
            // Throws if obj is not a LogItem.
            LogItem logObj = (LogItem)obj;
            
            //LogLevel Error > Warning > Event > Info;
            if (m_Level == logObj.m_Level)
                return 0;
            else if (m_Level < logObj.m_Level)
                return -1;
            else
                return 1;
        }
    }

}
