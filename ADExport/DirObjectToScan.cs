/*
 * Holds one directory object read for export: account and name attributes, its memberOf list, and
 * for groups a cached list of member objects plus a flag saying whether that cache was filled by
 * enumeration. DirExport reads Members and MembersEnumerated to decide whether to fetch a group's
 * members, and stores the fetched list back here. Equality through IEquatable compares only the
 * account name, ignoring case.
 */
using System;
using System.Collections.Generic;


namespace ADExport
{
    public class DirObjectToScan : IEquatable<DirObjectToScan>
    {
        // MemberVariables
        private DirObjectType m_ObjectType;
        private string m_SamAccountName;
        private string m_FirstName;
        private string m_LastName;
        private string m_Name;
        private string m_DisplayName;
        private string m_SMTPAddress;
        private string m_UserPrincipalName;
        private string m_DistinguishedName;
        /// <summary>
        /// Starts empty; the constructor overwrites it with the supplied domain name.
        /// </summary>
        private string m_Domain = "";
        /// <summary>
        /// True once members were enumerated; DirExport uses it to avoid a second lookup for a
        /// group whose member list is empty.
        /// </summary>
        private bool m_MembersEnumerated;
        /// <summary>
        /// Starts at -1 and changes only when a caller sets it; nothing in this class reads it.
        /// </summary>
        private int m_MaxNameLength = -1;
        private string m_ListDisplayString;
        /// <summary>
        /// Default empty lists, kept when the constructor receives null, so both lists are non-null
        /// right after construction.
        /// </summary>
        private List<string> m_MemberOf = new List<string>();
        private List<DirObjectToScan> m_Members = new List<DirObjectToScan>();


        public DirObjectToScan(DirObjectType objectType, string samAccountName, string displayName, string name, 
                                  string firstName, string lastName, string domainName, string smtpAddress, 
                                  string userPrincipalName, string distinguishedName, List<string> memberOf, List<DirObjectToScan> membersList, bool bEnumerated)
        {
            // Non-null lists are stored as given, not copied, so the caller and this object share
            // them.
            if (membersList != null)
            {
                m_Members = membersList;
            }
            if (memberOf != null)
            {
                m_MemberOf = memberOf;
            }

            m_ObjectType = objectType;
            m_SamAccountName = samAccountName;
            m_DisplayName = displayName;
            m_Name = name;
            m_FirstName = firstName;
            m_LastName = lastName;
            m_Domain = domainName;
            m_SMTPAddress = smtpAddress;
            m_UserPrincipalName = userPrincipalName;
            m_DistinguishedName = distinguishedName;
            m_MembersEnumerated = bEnumerated;
        }

        public List<string> MemberOf
        {
            get { return m_MemberOf; }
            set { m_MemberOf = value; }
        }

        /// <summary>
        /// The setter accepts any list, including null; DirExport's group export reads Count on
        /// whatever is stored here.
        /// </summary>
        public List<DirObjectToScan> Members
        {
            get { return m_Members; }
            set { m_Members = value; }
        }

        public DirObjectType ObjectType
        {
            get { return m_ObjectType; }
            set { m_ObjectType = value; }
        }

        public string SamAccountName
        {
            get { return m_SamAccountName; }
            set { m_SamAccountName = value; }
        }

        public string FirstName
        {
            get { return m_FirstName; }
            set { m_FirstName = value; }
        }

        public string LastName
        {
            get { return m_LastName; }
            set { m_LastName = value; }
        }
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public string DisplayName
        {
            get { return m_DisplayName; }
            set { m_DisplayName = value; }
        }

        public string Domain
        {
	        get { return m_Domain; }
	        set { m_Domain = value; }
        }


        public string SMTPAddress
        {
            get { return m_SMTPAddress; }
            set { m_SMTPAddress = value; }
        }

        public string UserPrincipalName
        {
            get { return m_UserPrincipalName; }
            set { m_UserPrincipalName = value; }
        }

        public string DistinguishedName
        {
            get { return m_DistinguishedName; }
            set { m_DistinguishedName = value; }
        }

        public bool MembersEnumerated
        {
            get { return m_MembersEnumerated; }
            set { m_MembersEnumerated = value; }
        }

        public int MaxNameLength
        {
            get { return m_MaxNameLength; }
            set { m_MaxNameLength = value; }
        }

        public string ListDisplayString
        {
            get { return m_ListDisplayString; }
            set { m_ListDisplayString = value; }
        }


        #region IEquatable<DirObjectToScan> Members

        /// <summary>
        /// Matches on sAMAccountName with a case-insensitive compare, so 'JDoe' and 'jdoe' are
        /// equal. As an explicit interface implementation it is reached only through IEquatable,
        /// for example via EqualityComparer&lt;DirObjectToScan&gt;.Default as List.Contains uses,
        /// while calling Equals directly on the class still compares references.
        /// </summary>
        bool IEquatable<DirObjectToScan>.Equals(DirObjectToScan other)
        {
            if (string.Compare(m_SamAccountName, other.m_SamAccountName, true) == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion
    }
}
