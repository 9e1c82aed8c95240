using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.DirectoryServices;
using System.Diagnostics;
using System.IO;
using System.ComponentModel;

using HtmlLogging;

namespace ADExport
{
    /// <summary>
    /// Scans one or more naming contexts and returns matching accounts keyed by sAMAccountName,
    /// compared case-insensitively under the current culture. A BackgroundWorker is optional;
    /// without one, progress and cancellation are skipped.
    /// </summary>
    class DirScan
    {
        #region private variables

        CHtmlLog m_Log;

        List<string> m_LdapProperties;
        Boolean m_ExportInvalidEntries;

        DirObjectType m_ObjectTypeToInclude;
        OuToInclude m_OUToSearch;

        // the reference to the domain / naming context
        string m_Domain;

        // the actual returned list of objects
        Dictionary<string, DirObjectToScan> m_DirectoryList;

        // the background worker - possibly null
        BackgroundWorker m_bgWorker;

        // the percentage of the background worker scanning progress
        int m_PercentComplete;

        int m_MaxDisplayNameLength;

        #endregion

        #region public variables

        // should the list be sorted
        Boolean m_bSortList;

        /// <summary>
        /// These defaults are replaced by the constructor arguments, so they only apply if
        /// DirScanAux is bypassed.
        /// </summary>
        string m_SearchFilterUsers = Globals.SEARCH_FILTER_USERS_DEFAULT;
        string m_SearchFilterGroups = Globals.SEARCH_FILTER_GROUPS_DEFAULT;
        string m_SearchFilterBoth = Globals.SEARCH_FILTER_BOTH_DEFAULT;

        /// <summary>
        /// When true, group members are not resolved during the scan, and each group is stored with
        /// an empty member list.
        /// </summary>
        bool m_DelayedGroupEnumeration = true;

        string m_OUSearchText = "";

        // semicolon separated list of naming contexts to search
        string m_TopLevelDomains = "";

        // timeouts in seconds
        int m_ServerPageTimeout = ConfigData.Globals.SERVER_PAGE_TIMEOUT_IN_SECS_DEFAULT;
        int m_ServerTimeout = ConfigData.Globals.SERVER_TIMEOUT_IN_SECS_DEFAULT;

        int m_PageSize = ConfigData.Globals.SERVER_PAGE_SIZE_DEFAULT;

        #endregion

        /// <summary>
        /// Use this constructor when there is no worker. All progress reporting and cancellation
        /// checks test m_bgWorker for null first.
        /// </summary>
        public DirScan(ref CHtmlLog theLog, DirObjectType dirObjectType, bool sortList, int maxDisplayNameLength,
            int iServerTimeout, int iServerPageTimeout, int iPageSize,
            OuToInclude ouToSearch, string sOUSearchText, string searchFilterUsers, string searchFilterGroups, string searchFilterBoth,
            bool delayedGroupEnumeration, bool exportInvalidEntries, string topLevelDomains = "")
        {
            m_bgWorker = null;
            DirScanAux(ref theLog, dirObjectType, sortList, maxDisplayNameLength, iServerTimeout, iServerPageTimeout, iPageSize,
                ouToSearch, sOUSearchText, searchFilterUsers, searchFilterGroups, searchFilterBoth,
                delayedGroupEnumeration, exportInvalidEntries, topLevelDomains);
        }

        public DirScan(ref CHtmlLog theLog, DirObjectType dirObjectType, BackgroundWorker theWorker, bool sortList, int maxDisplayNameLength,
            int iServerTimeout, int iServerPageTimeout, int iPageSize,
            OuToInclude ouToSearch, string sOUSearchText, string searchFilterUsers, string searchFilterGroups, string searchFilterBoth,
            bool delayedGroupEnumeration, bool exportInvalidEntries, string topLevelDomains = "")
        {
            m_bgWorker = theWorker;
            DirScanAux(ref theLog, dirObjectType, sortList, maxDisplayNameLength, iServerTimeout, iServerPageTimeout, iPageSize,
                ouToSearch, sOUSearchText, searchFilterUsers, searchFilterGroups, searchFilterBoth,
                delayedGroupEnumeration, exportInvalidEntries, topLevelDomains);
        }

        /// <summary>
        /// Shared by both constructors so that the worker field is the only difference between
        /// them. The display name width passed in is a starting minimum that the scan can only
        /// increase.
        /// </summary>
        private void DirScanAux(ref CHtmlLog theLog, DirObjectType dirObjectType, bool sortList, int maxDisplayNameLength,
            int iServerTimeout, int iServerPageTimeout, int iPageSize,
            OuToInclude ouToSearch, string sOUSearchText, string searchFilterUsers, string searchFilterGroups, string searchFilterBoth,
            bool delayedGroupEnumeration, bool exportInvalidEntries, string topLevelDomains)
        {
            m_bSortList = sortList;
            m_MaxDisplayNameLength = maxDisplayNameLength;

            m_TopLevelDomains = topLevelDomains;
            m_ServerPageTimeout = iServerPageTimeout;
            m_ServerTimeout = iServerTimeout;
            m_PageSize = iPageSize;

            m_OUToSearch = ouToSearch;
            m_OUSearchText = sOUSearchText;

            m_ObjectTypeToInclude = dirObjectType;

            m_Log = theLog;

            m_SearchFilterUsers = searchFilterUsers;
            m_SearchFilterGroups = searchFilterGroups;
            m_SearchFilterBoth = searchFilterBoth;

            m_DelayedGroupEnumeration = delayedGroupEnumeration;
            m_ExportInvalidEntries = exportInvalidEntries;

            // The same list feeds PropertiesToLoad for every domain searched. Properties added
            // later through LdapProperties are loaded from AD but are not read into the results
            // below.
            m_LdapProperties = new List<string>();

            // properties that we are requesting from AD
            // do it once here in the constructor, NOT every time through the loop

            m_LdapProperties.Add("name");
            m_LdapProperties.Add("sn");
            m_LdapProperties.Add("givenName");
            m_LdapProperties.Add("DisplayName");
            m_LdapProperties.Add("mail");
            m_LdapProperties.Add("userPrincipalName");
            m_LdapProperties.Add("distinguishedName");
            m_LdapProperties.Add("sAMAccountName");
            m_LdapProperties.Add("objectCategory");
            m_LdapProperties.Add("objectClass");
            m_LdapProperties.Add("memberOf");
            m_LdapProperties.Add("member");
            
            // The comparer makes keys that differ only in case count as duplicates. The first
            // account seen under a name is kept, even across domains.
            m_DirectoryList = new Dictionary<string, DirObjectToScan>(StringComparer.CurrentCultureIgnoreCase);
        }

        #region public properties

        public List<string> LdapProperties
        {
            get { return m_LdapProperties; }
            set { m_LdapProperties = value; }
        }

        public bool DelayedGroupEnumeration
        {
            get { return m_DelayedGroupEnumeration; }
            set { m_DelayedGroupEnumeration = value; }
        }

        public Boolean ExportInvalidEntries
        {
            get { return m_ExportInvalidEntries; }
            set { m_ExportInvalidEntries = value; }
        }

        public DirObjectType ObjectTypeToInclude
        {
            get { return m_ObjectTypeToInclude; }
            set { m_ObjectTypeToInclude = value; }
        }

        public OuToInclude OUToSearch
        {
            get { return m_OUToSearch; }
            set { m_OUToSearch = value; }
        }

        public string OUSearchText
        {
            get { return m_OUSearchText; }
            set { m_OUSearchText = value; }
        }

        public string Domain
        {
            get { return m_Domain; }
            set { m_Domain = value; }
        }

        public Dictionary<string, DirObjectToScan> DirectoryList
        {
            get { return m_DirectoryList; }
            set { m_DirectoryList = value; }
        }

        public BackgroundWorker BgWorker
        {
            get { return m_bgWorker; }
            set { m_bgWorker = value; }
        }

        public int MaxDisplayNameLength
        {
            get { return m_MaxDisplayNameLength; }
            set { m_MaxDisplayNameLength = value; }
        }

        public string TopLevelDomains
        {
            get { return m_TopLevelDomains; }
            set { m_TopLevelDomains = value; }
        }

        public int ServerPageTimeout
        {
            get { return m_ServerPageTimeout; }
            set { m_ServerPageTimeout = value; }
        }

        public int ServerTimeout
        {
            get { return m_ServerTimeout; }
            set { m_ServerTimeout = value; }
        }

        public int PageSize
        {
            get { return m_PageSize; }
            set { m_PageSize = value; }
        }

        #endregion

        /// <summary>
        /// Clears and refills DirectoryList on each call and returns that same instance, not a
        /// copy. If cancelled, it returns the entries gathered so far, unsorted and without the
        /// closing log messages.
        /// </summary>
        public Dictionary<string, DirObjectToScan> ReadDirectory()
        {
            int percentComplete = 0;
            int validEntryCount = 0;
            Boolean groupEnumeratedSuccessfully = false;
            string error = "";

            // searchRoot is a either Entire Directory or a specific OnePath
            // Entire Directory = LDAP://RootND
            string searchRoot = "LDAP://";

            using (DirectoryEntry root = new DirectoryEntry("LDAP://RootDSE"))
            {
                // clear out the entire returned list
                // since we will repopulate immediately
                DirectoryList.Clear();

                // loop around once for every domain in the top level domains list
                // an empty entry means the default naming context
                foreach (string topLevelDomain in m_TopLevelDomains.Split(new char[] { ';' }))
                {
                    string dn;
                    if (topLevelDomain.Length <= 0)
                    {
                        dn = (string)root.Properties["defaultNamingContext"][0];
                    }
                    else
                    {
                        dn = topLevelDomain;
                    }
                    
                    // get the domain from the naming context
                    m_Domain = Shared.ExtractDomainName(dn);
                    
                    // redefine searchRoot at top of the loop
                    // since we iterate once per top level domain

                    searchRoot = "LDAP://" + dn;
                    // A specific OU replaces the domain root, so the same OU is searched once for
                    // every entry in the top-level domain list.
                    if (m_OUToSearch.Name != Globals.ALL_OUS_TEXT)
                    {
                        searchRoot = m_OUToSearch.AdsPath;
                    }
 
                    // reset the progress counter to zero
                    if (m_bgWorker != null)
                    {
                        // Progress restarts at 0 for each domain, so a multi-domain scan shows the
                        // bar filling once per domain.
                        m_bgWorker.ReportProgress(0);
                    }
                    
                    // create the DirectoryEntry at the top of the AD object hierarchy
                    using (DirectoryEntry rootND = new DirectoryEntry(searchRoot))
                    {
                        m_Log.LogMessage(LogLevel.Info, String.Format("Beginning DirScan:  searchRoot = '{0}'.", searchRoot));

                        // create the searcher for a child under the root DirectoryEntry
                        using (DirectorySearcher ldapSearcher = new DirectorySearcher(rootND))
                        {
                            // set the LDAP filter depending on what kind of library we want to export
                            switch (m_ObjectTypeToInclude)
                            {
                                case DirObjectType.User:
                                    ldapSearcher.Filter = m_SearchFilterUsers;
                                    break;
                                case DirObjectType.Group:
                                    ldapSearcher.Filter = m_SearchFilterGroups;
                                    break;
                                case DirObjectType.Both:
                                    ldapSearcher.Filter = m_SearchFilterBoth;
                                    break;
                            }

                            // A non-zero page size makes the searcher page through results, so the
                            // server's per-query size limit does not cut the result set short.
                            ldapSearcher.PageSize = m_PageSize;

                            // note: to override 10 second default timeout, bind to RootDSE via IIS Admin Interface
                            // and explicitly set server search timeout to -1 (no timeout)
                            // https://support.microsoft.com/en-us/kb/315071

                            ldapSearcher.ServerPageTimeLimit = TimeSpan.FromSeconds(m_ServerPageTimeout);
                            ldapSearcher.ServerTimeLimit = TimeSpan.FromSeconds(m_ServerTimeout);
                            ldapSearcher.SearchScope = SearchScope.Subtree;

                            m_Log.LogMessage(LogLevel.Debug, String.Format("DirScan: Filter = {0}", ldapSearcher.Filter));
                            m_Log.LogMessage(LogLevel.Debug, String.Format("DirScan: PageSize = {0}", ldapSearcher.PageSize));
                            m_Log.LogMessage(LogLevel.Debug, String.Format("DirScan: ServerPageTimeLimit = {0}", ldapSearcher.ServerPageTimeLimit));
                            m_Log.LogMessage(LogLevel.Debug, String.Format("DirScan: ServerTimeLimit = {0}", ldapSearcher.ServerTimeLimit));
                            m_Log.LogMessage(LogLevel.Debug, String.Format("DirScan: SearchScope = {0}", ldapSearcher.SearchScope.ToString()));

                            // get the properties we want to load into our custom data structure
                            // properties were prepared as strings to the LdapProperties list in our constructer
                            foreach (string str in m_LdapProperties)
                            {
                                // add the desired property to the result set
                                ldapSearcher.PropertiesToLoad.Add(str);
                                m_Log.LogMessage(LogLevel.Debug, String.Format("DirScan: Property to load = {0}", str));
                            }

                            using (SearchResultCollection results = ldapSearcher.FindAll())
                            {
                                if (results != null)
                                {
                                    m_PercentComplete = 0;

                                    // since .Count is actually a property, call it once before the loop
                                    int resultsCount = results.Count;

                                    m_Log.LogMessage(LogLevel.Debug, String.Format("DirScan: Entries returned: {0}", resultsCount));
                                    validEntryCount = 0;
                                    for (int i = 0; i < resultsCount; i++)
                                    {
                                        // ***************************************************************
                                        // extract the values 
                                        // ***************************************************************

                                        percentComplete = (int)Math.Round((double)(100 * (i + 1)) / resultsCount);
                                        if (percentComplete != m_PercentComplete)
                                        {
                                            m_PercentComplete = percentComplete;
                                            if (m_bgWorker != null)
                                            {
                                                m_bgWorker.ReportProgress(m_PercentComplete);
                                            }
                                        }

                                        // check to see if our user clicked the Cancel button
                                        if (m_bgWorker != null)
                                        {
                                            // Cancellation is checked before, during and after the
                                            // per-entry work, so a click takes effect within one
                                            // entry even when the OU lookup binds to the server.
                                            if (m_bgWorker.CancellationPending)
                                            {
                                                return DirectoryList;
                                            }
                                        }

                                        SearchResult entry = results[i];

                                        // extract all the single value properties
                                        
                                        String name = Shared.ExtractPropertyValue("name", entry.Properties["name"]);
                                        String sn = Shared.ExtractPropertyValue("sn", entry.Properties["sn"]);
                                        String givenName = Shared.ExtractPropertyValue("givenName", entry.Properties["givenName"]);
                                        String sAMAccountName = Shared.ExtractPropertyValue("sAMAccountName", entry.Properties["sAMAccountName"]);
                                        String displayName = Shared.ExtractPropertyValue("DisplayName", entry.Properties["DisplayName"]);
                                        String email = Shared.ExtractPropertyValue("mail", entry.Properties["mail"]);
                                        String upn = Shared.ExtractPropertyValue("userPrincipalName", entry.Properties["userPrincipalName"]);
                                        String distinguishedName = Shared.ExtractPropertyValue("distinguishedName", entry.Properties["distinguishedName"]);
                                        // The single-value extraction takes the first value only.
                                        // displayName and sAMAccountName are used for the width
                                        // calculation at the bottom of the loop.
                                        String objectCategory = Shared.ExtractPropertyValue("objectCategory", entry.Properties["objectCategory"]);

                                        // extract multi-value properties - not the first value only, but the whole array
                                        List<string> objectClass = Shared.ExtractMultiValueProperties("objectClass", entry.Properties["objectClass"]);
                                        List<string> memberOf = Shared.ExtractMultiValueProperties("memberOf", entry.Properties["memberOf"]);

                                        List<DirObjectToScan> groupMembers = new List<DirObjectToScan>();

                                        // now enumerate the group info immediate if two conditions are met:
                                        // - the object is a group
                                        // - the user doesn't want to delay enumeration

                                        DirObjectType objectType = DirObjectType.User;
                                        foreach (string st in objectClass)
                                        {
                                            if (st.ToLower().Contains("group"))
                                            {
                                                objectType = DirObjectType.Group;
                                                break;
                                            }
                                        }

                                        string searchResultOu = "";

                                        // OU name matching only applies when the whole directory
                                        // is searched. With a specific OU chosen, the subtree
                                        // search itself does the limiting.
                                        if (!string.IsNullOrEmpty(m_OUSearchText) && m_OUToSearch.Name == Globals.ALL_OUS_TEXT)
                                        {
                                            // first, we have to buid a path
                                            m_Log.LogMessage(LogLevel.Debug, String.Format("DirScan: searching for 'OU={0}' in DN: {1}",m_OUSearchText, distinguishedName));

                                            bool isOuMatch = false;

                                            // Binding a DirectoryEntry for every result costs a
                                            // server round trip per entry. It is done only to
                                            // obtain the parent container path.
                                            using (DirectoryEntry shortenedDn = new DirectoryEntry(string.Format("LDAP://{0}", distinguishedName)), parentDn = shortenedDn.Parent)
                                            {
                                                searchResultOu = parentDn.Path;
                                                if (parentDn.Path.StartsWith("LDAP://"))
                                                {
                                                    searchResultOu = parentDn.Path.Substring(7);
                                                }

                                                // check to see if our user clicked the Cancel button
                                                if (m_bgWorker != null)
                                                {
                                                    if (m_bgWorker.CancellationPending)
                                                    {
                                                        return DirectoryList;
                                                    }
                                                }

                                                // Every OU component of the parent path is compared,
                                                // not just the nearest one. An entry in
                                                // OU=Team,OU=Sales therefore matches a search text
                                                // of "Sales" as well as "Team".
                                                var listOfKeyValueSearchResultDn = ParseDistinguishedName(searchResultOu);

                                                foreach (KeyValuePair<string, string> keyValue in listOfKeyValueSearchResultDn)
                                                {
                                                    // The key comparison is case-sensitive, so only
                                                    // components written as uppercase "OU" are checked.
                                                    // The value comparison ignores case.
                                                    if (keyValue.Key == "OU")
                                                    {
                                                        if (keyValue.Value.ToLower() == m_OUSearchText.ToLower())
                                                        {
                                                            isOuMatch = true;
                                                            break;
                                                        }
                                                    }

                                                }
                                                if (!isOuMatch)
                                                {
                                                    // ignore this returned entry
                                                    continue;
                                                }
                                            }
                                        }

                                        if (objectType == DirObjectType.Group)
                                        {
                                            // Reset for each group so an earlier group's result
                                            // does not carry over. The flag is set only after a
                                            // successful enumeration of a group that has members.
                                            groupEnumeratedSuccessfully = false;
                                            if (m_DelayedGroupEnumeration == false)
                                            {
                                                List<string> member = Shared.ExtractMultiValueProperties("member", entry.Properties["member"]);

                                                // Groups whose member attribute is empty are not
                                                // passed to GroupEnumerator. They are stored with an
                                                // empty member list and the flag left false.
                                                if (member.Count > 0)
                                                {
                                                    m_Log.LogMessage(LogLevel.Debug, String.Format("DirScan: Enumerating group '{0}'  ({1}).", distinguishedName, name));

                                                    // pass in the group members and the new error string ref

                                                    if (!Shared.GroupEnumerator(m_Domain, distinguishedName, ref groupMembers, out error))
                                                    {
                                                        m_Log.LogMessage(LogLevel.Error, string.Format("Group enumeration error for group '{0}'.  Error: {1}", distinguishedName, error));
                                                    }
                                                    else
                                                        groupEnumeratedSuccessfully = true;
                                                }
                                                else
                                                {
                                                    m_Log.LogMessage(LogLevel.Debug, String.Format("DirScan: NOT Enumerating group '{0}'  ({1}) as it has no members.", distinguishedName, name));
                                                }
                                            }
                                        }
                                        
                                        // only add if non-unique is not found already
                                        if (!string.IsNullOrEmpty(sAMAccountName) && !DirectoryList.ContainsKey(sAMAccountName))
                                        {
                                            validEntryCount++;

                                            m_Log.LogMessage(LogLevel.Debug, String.Format("DirScan:  adding objectType = {0},  sAMAccoutName = {1}, DN = {2}, email = {3} to returned list.", Enum.GetName(typeof(DirObjectType), objectType), sAMAccountName, distinguishedName, email));

                                            // add to Dictionary of returned objects
                                            DirectoryList.Add(sAMAccountName, new DirObjectToScan(objectType, sAMAccountName, displayName, name, givenName, sn, m_Domain, email, upn, distinguishedName, memberOf, groupMembers, groupEnumeratedSuccessfully));
                                        }

                                        // check to see if our user clicked the Cancel button
                                        if (m_bgWorker != null)
                                        {
                                            if (m_bgWorker.CancellationPending)
                                            {
                                                return DirectoryList;
                                            }
                                        }

                                        // The width covers the display name plus the account name
                                        // plus 4 characters of padding. For example, "Jane Doe"
                                        // (8) and "jdoe" (4) give 16. The field only ever grows,
                                        // so it holds the widest entry across all domains.
                                        int entryDisplayWidth = displayName.Length + sAMAccountName.Length + 4;
                                        if (entryDisplayWidth > m_MaxDisplayNameLength)
                                        {
                                            // track max width for use in some of our exports to fit the length of display name
                                            m_MaxDisplayNameLength = entryDisplayWidth;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // validEntryCount counts only entries added from this domain's results, not
                    // the running total.
                    m_Log.LogMessage(LogLevel.Info, String.Format("DirScan: End of adding entries for domain '{0}'.  Entries added to list: {1}.", dn, validEntryCount));

                }

                // This is the number of unique accounts across all domains. It can be smaller than
                // the sum of the per-domain counts because duplicate names are removed.
                m_Log.LogMessage(LogLevel.Info, String.Format("DirScan: End of adding entries for ALL domains.  Returned count: {0} entries.", DirectoryList.Count));

                // only sort if so selected
                if (m_bSortList)
                {
                    // iterate over entire Dictionary of ADAttributes above
                    m_Log.LogMessage(LogLevel.Info, "DirScan: sorting list.");

                    // re-create, re-populate the now sorted Dictionary
                    SortedDictionary<string, DirObjectToScan> sortedDictionary = new SortedDictionary<string, DirObjectToScan>(DirectoryList, StringComparer.CurrentCultureIgnoreCase);
                    DirectoryList.Clear();

                    foreach (KeyValuePair<string, DirObjectToScan> t in sortedDictionary)
                    {
                        DirectoryList.Add(t.Key, t.Value);
                    }
                }

                return DirectoryList;
            }
        }
        // this will parse out a name of "CN=Administrator,CN=Users,DC=example,DC=com"
        // and return a list of KeyValuePairs of:  cn, Administrator
        //                                          cn, Users
        //                                          dc, example
        //                                          dc, com

        static List<KeyValuePair<string, string>> ParseDistinguishedName(string input)
        {
            int iIndex = 0;
            int iName = 0;
            int iValue = 0;

            // The fixed buffers set the limits: a key may hold at most 50 characters and a value
            // at most 200. Anything longer throws IndexOutOfRangeException.
            char[] name = new char[50];
            char[] value = new char[200];  // up to 200 chars for a value - max length is 256, minus any = - and , delimiters

            // if true, the current character is part of a DistinguishedName (part before equals sign)
            // if false, the current character is part of the  RelativeDistinguishedName (the part after the equals sign)
            bool isDn = true;

            string s1;
            string s2;

            var listOfKeyValue = new List<KeyValuePair<string, string>>();

            while (iIndex < input.Length)
            {
                char ch = input[iIndex++];
                switch (ch)
                {
                    // if we encounter a '=' delimiter
                    case '=':
                        // we are no longer part of the DistinguishedName - now we are in the RelativeDistinguishedName
                        isDn = false;
                        // Only the first '=' in a component changes state. A second '=' in the
                        // same value is dropped rather than copied.
                        break;
                    // if we encounter a ',' separator
                    case ',':

                        // we are back into part of the DistinguishedName part
                        isDn = true;

                        // copy into string objects and add to the returned list

                        s1 = new String(name).Substring(0, iName);
                        s2 = new String(value).Substring(0, iValue);
                        listOfKeyValue.Add(new KeyValuePair<string, string>(s1, s2));

                        // ready for the next key-value pair
                        iName = 0;
                        iValue = 0;
                        break;
                    // else if escaped 
                    case '\\':

                        // A backslash and the character after it are copied into the value as they
                        // stand, escape included, so an escaped ',' or '=' does not split the
                        // component. A trailing backslash at the end of the input throws
                        // IndexOutOfRangeException. An escape inside a key is also written to the
                        // value buffer.
                        value[iValue++] = ch;
                        value[iValue++] = input[iIndex++];
                        break;
                    // else not escaped
                    default:

                        // this DistinguishedName is part of the name or DistinguishedName
                        if (isDn)
                        {
                            name[iName++] = ch;
                        }
                        else
                        {
                            // this DistinguishedName is of the value or RelateiveDistinguishedName
                            value[iValue++] = ch;
                        }
                        break;
                }
            }

            // copy final key-value pair into string objects and add to the returned list
            s1 = new String(name).Substring(0, iName);
            s2 = new String(value).Substring(0, iValue);
            listOfKeyValue.Add(new KeyValuePair<string, string>(s1,s2));

            return listOfKeyValue;
        }
    }
}
