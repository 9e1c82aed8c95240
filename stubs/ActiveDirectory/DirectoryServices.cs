// Stand-in for Windows' ADSI client, System.DirectoryServices: only the members ADExport calls.
// Like ADSI with its domain-controller locator, a server-less path ("LDAP://RootDSE",
// "LDAP://<DN>") goes to the domain controller: localhost:389 unless the environment variable
// ADEXPORT_DC names another host[:port]. It binds anonymously; Mono's Novell.Directory.Ldap
// does the LDAP work.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Novell.Directory.Ldap;

namespace System.DirectoryServices
{
    public enum SearchScope
    {
        Base = 0,
        OneLevel = 1,
        Subtree = 2
    }

    /// <summary>
    /// The LDAP side shared by every class here: one connection per operation, bound anonymously.
    /// </summary>
    internal static class DomainController
    {
        public static List<LdapEntry> Search(string baseDn, SearchScope scope, string filter, string[] attributes, int timeLimitSeconds = 0)
        {
            string server = Environment.GetEnvironmentVariable("ADEXPORT_DC");
            string[] hostAndPort = (string.IsNullOrEmpty(server) ? "localhost" : server).Split(':');
            LdapConnection connection = new LdapConnection();
            connection.Connect(hostAndPort[0], hostAndPort.Length > 1 ? int.Parse(hostAndPort[1]) : 389);
            try
            {
                connection.Bind(null, null);
                LdapSearchConstraints constraints = connection.SearchConstraints;
                constraints.ServerTimeLimit = timeLimitSeconds;
                LdapSearchResults results = connection.Search(baseDn, (int)scope, filter, attributes, false, constraints);
                List<LdapEntry> entries = new List<LdapEntry>();
                while (results.hasMore())
                {
                    try
                    {
                        entries.Add(results.next());
                    }
                    catch (LdapReferralException)
                    {
                        // a search reference (referral) to another partition is skipped
                    }
                }
                return entries;
            }
            finally
            {
                connection.Disconnect();
            }
        }

        /// <summary>
        /// The entry's attributes by name, compared without regard to case as in ADSI.
        /// </summary>
        public static Dictionary<string, object[]> Attributes(LdapEntry entry)
        {
            Dictionary<string, object[]> attributes = new Dictionary<string, object[]>(StringComparer.OrdinalIgnoreCase);
            foreach (LdapAttribute attribute in entry.getAttributeSet())
                attributes[attribute.Name] = attribute.StringValueArray;
            return attributes;
        }

        /// <summary>
        /// "LDAP://RootDSE" gives the empty DN of the rootDSE, "LDAP://DC=x" gives "DC=x".
        /// </summary>
        public static string DnFromPath(string path)
        {
            string dn = path.StartsWith("LDAP://", StringComparison.OrdinalIgnoreCase) ? path.Substring(7) : path;
            return string.Equals(dn, "RootDSE", StringComparison.OrdinalIgnoreCase) ? "" : dn;
        }
    }

    public class DirectoryEntry : IDisposable
    {
        private readonly string m_Path;
        private PropertyCollection m_Properties;

        public DirectoryEntry(string path)
        {
            m_Path = path;
        }

        public string Path
        {
            get { return m_Path; }
        }

        /// <summary>
        /// Read from the directory on first use, as ADSI binds only when the entry is used.
        /// </summary>
        public PropertyCollection Properties
        {
            get
            {
                if (m_Properties == null)
                {
                    string dn = DomainController.DnFromPath(m_Path);
                    LdapEntry entry = DomainController.Search(dn, SearchScope.Base, "(objectClass=*)", null).Single();
                    m_Properties = new PropertyCollection(DomainController.Attributes(entry));
                }
                return m_Properties;
            }
        }

        /// <summary>
        /// The container: the DN without its first component, an escaped comma ("\,") staying in
        /// the component.
        /// </summary>
        public DirectoryEntry Parent
        {
            get
            {
                string dn = DomainController.DnFromPath(m_Path);
                int i = 0;
                while (i < dn.Length && dn[i] != ',')
                    i += dn[i] == '\\' ? 2 : 1;
                return new DirectoryEntry("LDAP://" + (i < dn.Length ? dn.Substring(i + 1) : ""));
            }
        }

        public void Dispose()
        {
        }
    }

    public class PropertyCollection
    {
        private readonly Dictionary<string, object[]> m_Attributes;

        internal PropertyCollection(Dictionary<string, object[]> attributes)
        {
            m_Attributes = attributes;
        }

        public PropertyValueCollection this[string propertyName]
        {
            get { return new PropertyValueCollection(Contains(propertyName) ? m_Attributes[propertyName] : new object[0]); }
        }

        public bool Contains(string propertyName)
        {
            return m_Attributes.ContainsKey(propertyName);
        }
    }

    public class PropertyValueCollection : ReadOnlyCollection<object>
    {
        internal PropertyValueCollection(object[] values) : base(values)
        {
        }

        /// <summary>
        /// Null for no value, the value itself for one, an array of them for several.
        /// </summary>
        public object Value
        {
            get { return Count == 0 ? null : Count == 1 ? this[0] : this.ToArray(); }
        }
    }

    public class DirectorySearcher : IDisposable
    {
        private readonly DirectoryEntry m_SearchRoot;
        private readonly StringCollection m_PropertiesToLoad = new StringCollection();

        public DirectorySearcher(DirectoryEntry searchRoot)
        {
            m_SearchRoot = searchRoot;
            Filter = "(objectClass=*)";
            SearchScope = SearchScope.Subtree;
        }

        public string Filter { get; set; }
        public int PageSize { get; set; }
        public TimeSpan ServerPageTimeLimit { get; set; }
        public TimeSpan ServerTimeLimit { get; set; }
        public SearchScope SearchScope { get; set; }

        public StringCollection PropertiesToLoad
        {
            get { return m_PropertiesToLoad; }
        }

        /// <summary>
        /// Every result carries "adsPath" (LDAP://DN), as in ADSI; the other properties are the
        /// ones asked for, or all of them when none was.
        /// </summary>
        public SearchResultCollection FindAll()
        {
            string[] attributes = m_PropertiesToLoad.Cast<string>()
                .Where(name => !string.Equals(name, "adsPath", StringComparison.OrdinalIgnoreCase)).ToArray();
            List<SearchResult> results = new List<SearchResult>();
            foreach (LdapEntry entry in DomainController.Search(DomainController.DnFromPath(m_SearchRoot.Path), SearchScope, Filter,
                                                                attributes.Length > 0 ? attributes : null, (int)Math.Max(0, ServerTimeLimit.TotalSeconds)))
            {
                Dictionary<string, object[]> properties = DomainController.Attributes(entry);
                properties["adsPath"] = new object[] { "LDAP://" + entry.DN };
                results.Add(new SearchResult(properties));
            }
            return new SearchResultCollection(results);
        }

        public void Dispose()
        {
        }
    }

    public class SearchResultCollection : ReadOnlyCollection<SearchResult>, IDisposable
    {
        internal SearchResultCollection(IList<SearchResult> results) : base(results)
        {
        }

        public void Dispose()
        {
        }
    }

    public class SearchResult
    {
        private readonly ResultPropertyCollection m_Properties;

        internal SearchResult(Dictionary<string, object[]> properties)
        {
            m_Properties = new ResultPropertyCollection(properties);
        }

        public ResultPropertyCollection Properties
        {
            get { return m_Properties; }
        }
    }

    public class ResultPropertyCollection
    {
        private readonly Dictionary<string, object[]> m_Properties;

        internal ResultPropertyCollection(Dictionary<string, object[]> properties)
        {
            m_Properties = properties;
        }

        public ResultPropertyValueCollection this[string name]
        {
            get { return new ResultPropertyValueCollection(m_Properties.ContainsKey(name) ? m_Properties[name] : new object[0]); }
        }
    }

    public class ResultPropertyValueCollection : ReadOnlyCollection<object>
    {
        internal ResultPropertyValueCollection(object[] values) : base(values)
        {
        }
    }
}
