using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.DirectoryServices;
using HtmlLogging;

namespace ADExport
{
    /// <summary>
    /// Lists the organizational units under one or more domains, keyed by distinguished name, flags
    /// units whose names are shared, and can sort the result.
    /// </summary>
    public class OuScan
    {
        // MemberVariables
        private List<string> m_LdapProperties;
        private CHtmlLog m_Log;
        private Dictionary<string, OuToInclude> m_OUsList;
        private BackgroundWorker m_bgWorker;
        private int m_PercentComplete;
        private int m_MaxDisplayNameLength;
        private bool m_bSortList;
        private string m_Domain = "";
        private string m_TopLevelDomains = "";
        /// <summary>
        /// Both timeouts are in seconds, as FetchOUs passes them to TimeSpan.FromSeconds.
        /// </summary>
        private int m_ServerPageTimeout = ConfigData.Globals.SERVER_PAGE_TIMEOUT_IN_SECS_DEFAULT;
        private int m_ServerTimeout = ConfigData.Globals.SERVER_TIMEOUT_IN_SECS_DEFAULT;
        private int m_PageSize = ConfigData.Globals.SERVER_PAGE_SIZE_DEFAULT;

        public OuScan(ref CHtmlLog theLog, bool sortList, int iServerTimeout, int iServerPageTimeout, int iPageSize, string topLevelDomains = "")
        {
            m_bgWorker = null;
            OuScanAux(ref theLog, sortList, iServerTimeout, iServerPageTimeout, iPageSize, topLevelDomains);
        }

        public OuScan(ref CHtmlLog theLog, bool sortList, BackgroundWorker theWorker, int iServerTimeout, int iServerPageTimeout, int iPageSize, string topLevelDomains = "")
        {
            m_bgWorker = theWorker;
            OuScanAux(ref theLog, sortList, iServerTimeout, iServerPageTimeout, iPageSize, topLevelDomains);
        }


        /// <summary>
        /// Common setup for both constructors. topLevelDomains is a semicolon-separated list of
        /// DC-form naming contexts; an empty entry means the domain's default naming context.
        /// </summary>
        private void OuScanAux(ref CHtmlLog theLog, bool sortList, int iServerTimeout, int iServerPageTimeout, int iPageSize, string topLevelDomains)
        {
            m_TopLevelDomains = topLevelDomains;
            m_ServerPageTimeout = iServerPageTimeout;
            m_ServerTimeout = iServerTimeout;
            m_PageSize = iPageSize;

            m_Log = theLog;
            m_bSortList = sortList;

            m_LdapProperties = new List<string>();
            m_LdapProperties.Add("name");
            m_LdapProperties.Add("adsPath");
            m_LdapProperties.Add("distinguishedName");
            m_LdapProperties.Add("objectCategory");
            m_LdapProperties.Add("objectClass");

            // Keys are distinguished names compared without regard to case, so DNs differing only
            // in case count as one OU.
            m_OUsList = new Dictionary<string, OuToInclude>(StringComparer.CurrentCultureIgnoreCase);
        }


        public List<string> LdapProperties
        {
            get { return m_LdapProperties; }
            set { m_LdapProperties = value; }
        }

        public string Domain
        {
            get { return m_Domain; }
            set { m_Domain = value; }
        }

        public Dictionary<string, OuToInclude> OUsList
        {
            get { return m_OUsList; }
            set { m_OUsList = value; }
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

        /// <summary>
        /// Clears and refills OUsList and returns that same dictionary instance. m_Domain is not
        /// reset, so repeated calls keep adding names to it.
        /// </summary>
        public Dictionary<string, OuToInclude> FetchOUs()
        {
            Dictionary<string, List<string>> tempDictionary = new Dictionary<string, List<string>>();
            
            // get the default domain and scope value first
            using (DirectoryEntry rootDSE = new DirectoryEntry("LDAP://RootDSE"))
            {
                OUsList.Clear();

                // test if the user passed in a list of top level domains to examine.  If they
                // did not, retrieve the default domain below this DC...
                string[] arrayString = m_TopLevelDomains.Split(';');
                foreach (string workingTopLevelDomain in arrayString)
                {
                    string searchRootDomain;
                    if (workingTopLevelDomain.Length <= 0)
                    {
                        // Reading defaultNamingContext binds to the server, so a missing directory
                        // connection throws out of this method.
                        searchRootDomain = (string)rootDSE.Properties["defaultNamingContext"][0];
                    }
                    else
                    {
                        searchRootDomain = workingTopLevelDomain;
                    }
                    

                    // add on for the domain being added to fully qualify the list of OUs that we're going to search.
                    if (m_Domain.Length > 0)
                    {
                        // Domains are joined with ";  " for display, e.g. "corp.example.com;
                        // lab.example.com".
                        m_Domain = m_Domain + ";  ";
                    }
                    m_Domain = m_Domain + Shared.ExtractDomainName(searchRootDomain);

                    // this will ensure that the exportscan progress bar will be visible while waiting for the enumeration of the OU's.
                    if (m_bgWorker != null)
                    {
                        // Reporting 0 before the search shows the progress bar while the
                        // potentially slow FindAll runs.
                        m_bgWorker.ReportProgress(0);
                    }

                    using (DirectoryEntry searchRoot = new DirectoryEntry("LDAP://" + searchRootDomain))
                    {
                    m_Log.LogMessage(LogLevel.Info, string.Format("Beginning OUScan:  searchRoot = 'LDAP://{0}'.", searchRootDomain));
                    using (DirectorySearcher searcher = new DirectorySearcher(searchRoot))
                    {
                        searcher.Filter = "(objectClass=organizationalUnit)";
                        // Setting a page size makes the server return results in pages, which
                        // allows more entries than the server's single-request limit.
                        searcher.PageSize = m_PageSize;
                        searcher.ServerPageTimeLimit = TimeSpan.FromSeconds(m_ServerPageTimeout);
                        searcher.ServerTimeLimit = TimeSpan.FromSeconds(m_ServerTimeout);
                        searcher.SearchScope = SearchScope.Subtree;

                        m_Log.LogMessage(LogLevel.Debug, string.Format("OUScan: Filter = {0}", searcher.Filter));
                        m_Log.LogMessage(LogLevel.Debug, string.Format("OUScan: PageSize = {0}", searcher.PageSize));
                        m_Log.LogMessage(LogLevel.Debug, string.Format("OUScan: ServerPageTimeLimit = {0}", searcher.ServerPageTimeLimit));
                        m_Log.LogMessage(LogLevel.Debug, string.Format("OUScan: ServerTimeLimit = {0}", searcher.ServerTimeLimit));
                        m_Log.LogMessage(LogLevel.Debug, string.Format("OUScan: SearchScope = {0}", searcher.SearchScope.ToString()));                        

                        foreach (String property in m_LdapProperties)
                        {
                            searcher.PropertiesToLoad.Add(property);
                            m_Log.LogMessage(LogLevel.Debug, string.Format("OUScan: Property to load = {0}", property));
                        }

                        using (SearchResultCollection returnedEntries = searcher.FindAll())
                        {
                            if (returnedEntries != null)
                            {
                                // reset the percent complete value in the form.
                                m_PercentComplete = 0;

                                m_Log.LogMessage(LogLevel.Debug, string.Format("OUScan: Entries returned: {0}", returnedEntries.Count));

                                // loop through OU objects and add them to the object list
                                for (int i = 0; i < returnedEntries.Count; i++)
                                {
                                    var workingEntry = returnedEntries[i];

                                    // update the progress bar
                                    if (m_bgWorker != null)
                                    {
                                        // Integer division truncates. Example: 3 entries report
                                        // 33, 66, then 100.
                                        int newPercentComplete = (i + 1) * 100 / returnedEntries.Count;
                                        if (newPercentComplete != m_PercentComplete)
                                        {
                                            m_PercentComplete = newPercentComplete;
                                            m_bgWorker.ReportProgress(m_PercentComplete);
                                        }
                                    }
                                    
                                    string foundAdsPath = Shared.ExtractPropertyValue("adsPath", workingEntry.Properties["adsPath"]);
                                    string foundName = Shared.ExtractPropertyValue("name", workingEntry.Properties["name"]);
                                    string foundDistinguishedName = Shared.ExtractPropertyValue("distinguishedName", workingEntry.Properties["distinguishedName"]);
                                    string foundObjCat = Shared.ExtractPropertyValue("objectCategory", workingEntry.Properties["objectCategory"]);
                                    List<string> foundObjectClassList = Shared.ExtractMultiValueProperties("objectClass", workingEntry.Properties["objectClass"]);

                                    // make sure the OU has a distinguished name, and that the OU object hasn't already been added.
                                    // if the DN is unique, go ahead and add it to the list
                                    if ((!string.IsNullOrEmpty(foundDistinguishedName)) && (!OUsList.ContainsKey(foundDistinguishedName)))
                                    {
                                        m_Log.LogMessage(LogLevel.Debug, string.Format("OUScan:  adding {0} to list of discovered OUToSearch's.", foundDistinguishedName));
                                        OUsList.Add(foundDistinguishedName, new OuToInclude(foundAdsPath, foundName, foundDistinguishedName, foundObjCat, foundObjectClassList, false)); 

                                        // now fill in the temporary dictionary that we're going to use to generate a list of OU's with duplicate names. 
                                        List<string> foundDistinguishedNamesList;

                                        // check if this name already exists in the dictionary - if found, store the distinguished name and flip the 
                                        // dups flag on later only if we find duplicates.  If a entry is not found, just add this entry to the dictionary.
                                        if (tempDictionary.TryGetValue(foundName, out foundDistinguishedNamesList) == true)
                                        {
                                            foundDistinguishedNamesList.Add(foundDistinguishedName);
                                        }
                                        else
                                        {
                                            tempDictionary.Add(foundName, new List<string>{foundDistinguishedName});
                                        }
                                    }   // end if found distinguished name
                                }   // end for
                            }  // if returned entries
                        }   // end using
                    }   // end using
                    }   // end using
                    m_Log.LogMessage(LogLevel.Info, string.Format("OUScan: End of adding entries for domain '{0}'.", searchRootDomain));
                }   // foreach top level domain
                
                m_Log.LogMessage(LogLevel.Info, "OUScan: End of adding entries for ALL domains.");
                
                // at this point, all of the searchable OU's have been inserted into the list.  Since there is no
                // check when this list is created for duplicates (for performance reasons) check now for OU's
                // that have the same name.    We need to do this because of our current architecture, which uses
                // a hyperlink to denote if an OU is to be included in the export or deleted.  If an OU has the
                // same name, those hyperlinks get confused because you can't 'open' the same hyperlink twice.
                // Ultimately, this routine is trying to see if two or more OU's have the same name.
                foreach (KeyValuePair<string, List<string>> tempEntry in tempDictionary)
                {
                    List<string> list = tempEntry.Value;
                    if (list.Count > 1)
                    {
                        // these OU's have duplicates.  Go through this temp dictionary entry list, and use that list
                        // to access the OUsList.  Set the duplicate flag to true...
                        foreach (string workingDistName in list)
                        {
                            OuToInclude temp;
                            if (OUsList.TryGetValue(workingDistName, out temp))
                            {
                                temp.IsDuplicate = true;
                            }
                        }
                    }
                }

                // sort the list if needed...
                if (m_bSortList == true)
                {
                    m_Log.LogMessage(LogLevel.Info, "OUScan: sorting list.");
                    // The sort is by distinguished name ignoring case. Refilling the same
                    // Dictionary relies on it keeping insertion order after Clear, which holds in
                    // practice but is not promised by Dictionary.
                    SortedDictionary<string, OuToInclude> tempSortedDictionary = new SortedDictionary<string, OuToInclude>(OUsList, StringComparer.CurrentCultureIgnoreCase);
                    OUsList.Clear();
                    foreach (KeyValuePair<string, OuToInclude> pair in tempSortedDictionary)
                    {
                        OUsList.Add(pair.Key, pair.Value);
                    }
                }

                return OUsList;
            }   // end using LDAP:Rootdse...

        }
    }
}
