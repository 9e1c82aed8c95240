/*
 * Wraps a directory record so it can be shown in a checkable list. The display text is the display
 * name (or Name when that is empty), padded with dots to a fixed width, followed by the account
 * name in parentheses. The constructor builds this text once and stores it. ToString rebuilds it
 * from the current record and width, so later changes affect ToString but not StringToDisplay.
 * Equality compares user principal names, ignoring case.
 */
using System;

namespace ADExport
{
    /// <summary>
    /// The object to hold a directory object we want to display
    /// </summary>
    public class DirObjectToDisplay : IEquatable<DirObjectToDisplay>
    {
        DirObjectToScan m_DirObjectRecord;
        string m_StringToDisplay;
        int m_MaxNameLength;
        /// <summary>
        /// Starts false in the constructor and changes only through the Checked property.
        /// </summary>
        bool m_Checked;

        /// <summary>
        /// Constructor of the display object
        /// </summary>
        /// <param name="theData">The directory record to display</param>
        /// <param name="maxDisplayNameLength">The length the name is padded to</param>
        public DirObjectToDisplay(DirObjectToScan theData, int maxDisplayNameLength)
        {
            m_DirObjectRecord = theData;
            m_MaxNameLength = maxDisplayNameLength;
            m_Checked = false;

            string sNameToDisplay = m_DirObjectRecord.DisplayName;
            if (String.IsNullOrEmpty(sNameToDisplay))
                sNameToDisplay = m_DirObjectRecord.Name;
            // For example, name "Ann", width 6 and account "ann1" give "Ann...(ann1)". PadRight
            // never shortens a name longer than the width.
            m_StringToDisplay = String.Format("{0}({1})", sNameToDisplay.PadRight(m_MaxNameLength, '.'), m_DirObjectRecord.SamAccountName);


        }//end of overloaded constructor

        public DirObjectToScan DirectoryRecord
        {
            get { return m_DirObjectRecord; }
            set { m_DirObjectRecord = value; }
        }
        public string StringToDisplay
        {
            get { return m_StringToDisplay; }
            set { m_StringToDisplay = value; }
        }
        public int MaxNameLength
        {
            get { return m_MaxNameLength; }
            set { m_MaxNameLength = value; }
        }
        public bool Checked
        {
            get { return m_Checked; }
            set { m_Checked = value; }
        }

        bool IEquatable<DirObjectToDisplay>.Equals(DirObjectToDisplay other)
        {
            // Only this explicit interface method compares by principal name, since object.Equals
            // and GetHashCode are not overridden here.
            return String.Compare(this.DirectoryRecord.UserPrincipalName, other.DirectoryRecord.UserPrincipalName, true) == 0;
        }


        public override string ToString()
        {
            string sNameToDisplay = m_DirObjectRecord.DisplayName;
            if (String.IsNullOrEmpty(sNameToDisplay))
                sNameToDisplay = m_DirObjectRecord.Name;
            return String.Format("{0}({1})", sNameToDisplay.PadRight(m_MaxNameLength, '.'), m_DirObjectRecord.SamAccountName);
        }
    }
}
