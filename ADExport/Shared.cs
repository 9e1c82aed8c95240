/*
 * Static helpers for reading Active Directory data. GroupEnumerator expands a group's membership,
 * nested groups included, into DirObjectToScan user records appended to a caller's list. The
 * Extract helpers turn search-result or directory-entry property values into strings or string
 * lists, returning empty values instead of throwing. ExtractDomainName turns a DC= path into a
 * dotted domain name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;


namespace ADExport
{
    static public class Shared
    {
        /// <summary>
        /// Appends to membersList rather than replacing it. If anything throws, it returns false
        /// with errorMessage set, and users added before the failure stay in the list.
        /// </summary>
        public static bool GroupEnumerator(string sDomain, string sDistinguishedName, ref List<DirObjectToScan> membersList, out string errorMessage)
        {
            errorMessage = "";
            try
            {
                // Recursive expansion of nested group members
            
                // Connect to the domain
                using (PrincipalContext ctx = new PrincipalContext(ContextType.Domain, sDomain, sDistinguishedName))
                {
                    // Lookup the initial group
                    using (GroupPrincipal group = GroupPrincipal.FindByIdentity(ctx, IdentityType.DistinguishedName, sDistinguishedName))
                    {
                        // FindByIdentity returns null when no group has this distinguished name;
                        // that case adds nothing and still returns true.
                        if (group != null)
                        {
                            // Get all the group members
                            // Note - we can't do any server side filtering of objectSid so we can't avoid retrieving built in groups
                            int count = group.Members.Count();

                            // Now expand each group member
                            foreach (var member in group.GetMembers(true))
                            {
                                // Let's list user accounts only, for now at least...
                                string foundDistinguishedName = member.DistinguishedName;
                                // GetMembers(true) expands nested groups recursively; the
                                // structural class check below keeps only objects of class user,
                                // compared case-insensitively.
                                string foundStructuralObjectClass = member.StructuralObjectClass;
                                if ((!string.IsNullOrEmpty(foundStructuralObjectClass)) && (foundStructuralObjectClass.ToLower() == "user"))
                                {
                                    // The underlying DirectoryEntry supplies the raw attributes;
                                    // any that are missing come back as empty strings.
                                    DirectoryEntry theEntry = member.GetUnderlyingObject() as DirectoryEntry;
             
                                    string foundSamAcctName = Shared.ExtractStringFromDirectoryEntryProperty(ref theEntry, "sAMAccountName");
                                    string foundDisplayName = Shared.ExtractStringFromDirectoryEntryProperty(ref theEntry, "DisplayName");
                                    string foundName = Shared.ExtractStringFromDirectoryEntryProperty(ref theEntry, "name");
                                    string foundFirstName = Shared.ExtractStringFromDirectoryEntryProperty(ref theEntry, "givenName");
                                    string foundLastName = Shared.ExtractStringFromDirectoryEntryProperty(ref theEntry, "sn");
                                    string foundMail = Shared.ExtractStringFromDirectoryEntryProperty(ref theEntry, "mail");
                                    string foundUpn = Shared.ExtractStringFromDirectoryEntryProperty(ref theEntry, "userPrincipalName");
                                    List<string> foundMembersList = Shared.ExtractListFromDirectoryEntryProperty(ref theEntry, "memberOf");

                                    // Duplicates are dropped by exact, case-sensitive
                                    // sAMAccountName match, including against entries already in
                                    // the list before this call, so the first record for an
                                    // account wins.
                                    DirObjectToScan theObject = membersList.Find(x => x.SamAccountName == foundSamAcctName);
                                    if (theObject == null)
                                    {
                                        // Created with an empty domain, no member list and
                                        // MembersEnumerated false.
                                        membersList.Add(new DirObjectToScan(DirObjectType.User, foundSamAcctName, foundDisplayName, foundName, foundFirstName, foundLastName, "", foundMail, foundUpn, foundDistinguishedName, foundMembersList, null, false));
                                    }
                                }


                            }
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                errorMessage = string.Format("An exception occurred within GroupEnumerator()  -  {0}", ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Returns the first value as text; an empty or missing collection makes the access throw,
        /// and the catch turns that into an empty string.
        /// </summary>
        public static string ExtractPropertyValue(string propName, ResultPropertyValueCollection propCollection)
        {
            try
            {
                return propCollection[0].ToString();
            }
            catch
            {
                return "";
            }
        }

        public static List<string> ExtractMultiValueProperties(string propName, ResultPropertyValueCollection propCollection)
        {
            List<string> valuesList = new List<string>();

            try
            {
                foreach (Object propValue in propCollection)
                {
                    // Values that are not strings are added as null by the as cast; an exception
                    // partway stops the loop, and the values read so far are returned.
                    valuesList.Add(propValue as string);
                }
            }
            catch
            {

            }

            return valuesList;
        }

        public static string ExtractStringFromDirectoryEntryProperty(ref DirectoryEntry theEntry, string propertyName)
        {
            try
            {
                if (theEntry.Properties.Contains(propertyName) != false)
                {
                    // Returns the property's Value as text; an absent property or any exception
                    // yields an empty string.
                    return theEntry.Properties[propertyName].Value.ToString();
                }
            }
            catch
            {
            }
            return "";
        }


        public static List<string> ExtractListFromDirectoryEntryProperty(ref DirectoryEntry theEntry, string propertyName)
        {
            List<string> properties = new List<string>();
            try
            {
                if (theEntry.Properties.Contains(propertyName) != false)
                {
                    // Each value is cast to string; if a cast throws, the values collected so far
                    // are returned.
                    foreach (string property in theEntry.Properties[propertyName])
                    {
                        properties.Add(property);
                    }
                    return properties;
                }
            }
            catch
            {
            }
            return properties;
        }

        /// <summary>
        /// Splits on 'DC=' and drops every comma. For 'DC=sales,DC=corp,DC=net' the parts are '',
        /// 'sales,', 'corp,' and 'net'; the empty first part appends nothing, so no leading dot is
        /// added and the result is 'sales.corp.net'. Text before the first DC= is kept with its
        /// commas removed, so 'OU=X,DC=corp,DC=net' yields 'OU=X.corp.net'.
        /// </summary>
        public static string ExtractDomainName(string strRaw)
        {
            string[] components = strRaw.Split(new string[] { @"DC=" }, StringSplitOptions.None);
            StringBuilder sbDomain = new StringBuilder();
            foreach (string str in components)
            {
                if (sbDomain.Length > 0)
                {
                    sbDomain.Append(".");
                }
                sbDomain.Append(str.Replace(",", ""));
            }
            return sbDomain.ToString();
        }
    }
}
