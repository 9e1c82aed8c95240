// Stand-in for Windows' System.DirectoryServices.AccountManagement: only the members ADExport
// calls. Principals are read from the domain controller through DirectoryServices.cs.
using System.Collections.Generic;
using System.Linq;
using Novell.Directory.Ldap;

namespace System.DirectoryServices.AccountManagement
{
    public enum ContextType
    {
        Domain = 1
    }

    public enum IdentityType
    {
        DistinguishedName = 3
    }

    /// <summary>
    /// The domain's name and container are kept as given: like ADSI's locator, the principals are
    /// read from the domain controller of this machine.
    /// </summary>
    public class PrincipalContext : IDisposable
    {
        public PrincipalContext(ContextType contextType, string name, string container)
        {
        }

        public void Dispose()
        {
        }
    }

    public class Principal : IDisposable
    {
        private readonly string m_DistinguishedName;
        private readonly string[] m_ObjectClasses;
        private readonly string[] m_Member;

        internal Principal(string distinguishedName, string[] objectClasses, string[] member)
        {
            m_DistinguishedName = distinguishedName;
            m_ObjectClasses = objectClasses;
            m_Member = member;
        }

        /// <summary>
        /// The entry at dn, as a GroupPrincipal when it is a group; null when there is no entry.
        /// </summary>
        internal static Principal Read(string dn)
        {
            LdapEntry entry;
            try
            {
                entry = DomainController.Search(dn, SearchScope.Base, "(objectClass=*)", new[] { "objectClass", "member" }).Single();
            }
            catch (LdapException ex) when (ex.ResultCode == LdapException.NO_SUCH_OBJECT)
            {
                return null;
            }
            Dictionary<string, object[]> attributes = DomainController.Attributes(entry);
            string[] objectClasses = attributes.ContainsKey("objectClass") ? attributes["objectClass"].Cast<string>().ToArray() : new string[0];
            string[] member = attributes.ContainsKey("member") ? attributes["member"].Cast<string>().ToArray() : new string[0];
            if (objectClasses.Contains("group", StringComparer.OrdinalIgnoreCase))
                return new GroupPrincipal(entry.DN, objectClasses, member);
            return new Principal(entry.DN, objectClasses, member);
        }

        public string DistinguishedName
        {
            get { return m_DistinguishedName; }
        }

        /// <summary>
        /// The most specific objectClass, which the directory lists last ("user", "computer").
        /// </summary>
        public string StructuralObjectClass
        {
            get { return m_ObjectClasses.LastOrDefault(); }
        }

        internal string[] Member
        {
            get { return m_Member; }
        }

        public object GetUnderlyingObject()
        {
            return new DirectoryEntry("LDAP://" + m_DistinguishedName);
        }

        public void Dispose()
        {
        }
    }

    public class GroupPrincipal : Principal
    {
        internal GroupPrincipal(string distinguishedName, string[] objectClasses, string[] member)
            : base(distinguishedName, objectClasses, member)
        {
        }

        public static GroupPrincipal FindByIdentity(PrincipalContext context, IdentityType identityType, string identityValue)
        {
            return Read(identityValue) as GroupPrincipal;
        }

        /// <summary>
        /// The direct members, groups included.
        /// </summary>
        public List<Principal> Members
        {
            get { return Member.Select(Read).Where(p => p != null).ToList(); }
        }

        /// <summary>
        /// Recursive: every member that is no group, reached through nested groups, each once.
        /// </summary>
        public IEnumerable<Principal> GetMembers(bool recursive)
        {
            if (!recursive)
                return Members;
            List<Principal> found = new List<Principal>();
            HashSet<string> seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { DistinguishedName };
            Queue<GroupPrincipal> groups = new Queue<GroupPrincipal>();
            groups.Enqueue(this);
            while (groups.Count > 0)
            {
                foreach (Principal member in groups.Dequeue().Members)
                {
                    if (!seen.Add(member.DistinguishedName))
                        continue;
                    if (member is GroupPrincipal)
                        groups.Enqueue((GroupPrincipal)member);
                    else
                        found.Add(member);
                }
            }
            return found;
        }
    }
}
