using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using HtmlLogging;
using Xunit;
using static ADExport.Tests.TestSupport;

namespace ADExport.Tests
{
    /// <summary>
    /// The OU scan, directory scan and export, against the sample domain that stubs/dc starts.
    /// </summary>
    public class DirectoryTests
    {
        /// <summary>
        /// An OU with an empty DN. Reads given it return accounts from every OU, nested ones
        /// included, so it serves wherever no OU limit is wanted.
        /// </summary>
        private static readonly OuToInclude AllOus = new OuToInclude("", "All OUs", "All OUs", "", null, false);

        /// <summary>
        /// FetchOUs runs before this returns, so Domain and OUsList are ready at once. OUsList is
        /// keyed by full DN, which is why callers append BaseDn.
        /// </summary>
        private static OuScan FetchOUs()
        {
            CHtmlLog log = NewLog();
            OuScan ouScan = new OuScan(ref log, true, 20, 10, 1000);
            ouScan.FetchOUs();
            return ouScan;
        }

        /// <summary>
        /// Returns records keyed by account name. An empty dnText sets no DN match, and
        /// delayedGroupEnumeration defaults to true, which leaves each group's members unread.
        /// </summary>
        private static Dictionary<string, DirObjectToScan> Read(DirObjectType type, OuToInclude ou, string dnText = "", bool delayedGroupEnumeration = true)
        {
            CHtmlLog log = NewLog();
            DirScan dirScan = new DirScan(ref log, type, true, 63, 20, 10, 1000, ou, dnText, Globals.SEARCH_FILTER_USERS_DEFAULT,
                                          Globals.SEARCH_FILTER_GROUPS_DEFAULT, Globals.SEARCH_FILTER_BOTH_DEFAULT, delayedGroupEnumeration, false);
            return dirScan.ReadDirectory();
        }

        private static string[] Accounts(IEnumerable<DirObjectToScan> records)
        {
            return records.Select(r => r.SamAccountName).OrderBy(s => s).ToArray();
        }

        [Fact]
        public void FetchOUsListsEveryOuSortedFlagsSameNamesAndNamesTheDomain()
        {
            OuScan ouScan = FetchOUs();

            Assert.Equal("example.test", ouScan.Domain);
            // Keys are full DNs in sorted order: "OU=Archive,OU=Staff" comes before "OU=Domain
            // Controllers", and Year7 follows its parent Students. Stripping the domain suffix
            // keeps the expected list short.
            Assert.Equal(new[] { "OU=Archive,OU=Staff", "OU=Archive,OU=Students", "OU=Domain Controllers", "OU=Staff", "OU=Students", "OU=Year7,OU=Students" },
                         ouScan.OUsList.Keys.Select(dn => dn.Replace("," + BaseDn, "")));
            // Both Archive OUs share a name and are both flagged; OUs with unique names, such as
            // Staff, are not.
            Assert.Equal(new[] { "OU=Archive,OU=Staff", "OU=Archive,OU=Students" },
                         ouScan.OUsList.Values.Where(ou => ou.IsDuplicate).Select(ou => ou.DistinguishedName.Replace("," + BaseDn, "")));
            Assert.Equal("LDAP://OU=Staff," + BaseDn, ouScan.OUsList["OU=Staff," + BaseDn].AdsPath);
            Assert.True(ouScan.OUsList["OU=Staff," + BaseDn] != null);
        }

        [Fact]
        public void ReadDirectoryListsUsersGroupsOrBoth()
        {
            Dictionary<string, DirObjectToScan> users = Read(DirObjectType.User, AllOus);
            // Assert.Subset takes the superset first: every listed account must be read, but
            // further accounts may exist.
            Assert.Subset(new HashSet<string>(users.Keys), new HashSet<string> { "Administrator", "alice", "bob", "carol", "dave", "erin", "nogiven" });
            Assert.DoesNotContain("Staff Group", users.Keys);
            DirObjectToScan alice = users["alice"];
            Assert.Equal(new[] { "Alice", "Smith", "Alice Smith", "alice@example.test", "alice@example.test", "example.test" },
                         new[] { alice.FirstName, alice.LastName, alice.DisplayName, alice.SMTPAddress, alice.UserPrincipalName, alice.Domain });
            Assert.Equal(2, alice.MemberOf.Count);

            Dictionary<string, DirObjectToScan> groups = Read(DirObjectType.Group, AllOus);
            Assert.Subset(new HashSet<string>(groups.Keys), new HashSet<string> { "Staff Group", "Student Group", "Everyone Group", "Empty Group", "Domain Users" });
            Assert.DoesNotContain("alice", groups.Keys);
            Assert.All(groups.Values, g => Assert.Equal(DirObjectType.Group, g.ObjectType));
            // Under delayed enumeration a group comes back with no members and MembersEnumerated
            // false.
            Assert.Empty(groups["Everyone Group"].Members);
            Assert.False(groups["Everyone Group"].MembersEnumerated);

            Dictionary<string, DirObjectToScan> both = Read(DirObjectType.Both, AllOus);
            Assert.Equal(DirObjectType.User, both["alice"].ObjectType);
            Assert.Equal(DirObjectType.Group, both["Staff Group"].ObjectType);
            // No account name ending in "$" is returned, even when users and groups are read
            // together.
            Assert.DoesNotContain(both.Keys, account => account.EndsWith("$"));
        }

        [Fact]
        public void ReadDirectoryKeepsToTheChosenOuOrToTheDnText()
        {
            // Limiting the read to Students also returns accounts from OUs below it, carol from
            // Year7 and erin from an Archive OU, but no Staff account.
            OuToInclude students = FetchOUs().OUsList["OU=Students," + BaseDn];
            Assert.Equal(new[] { "bob", "carol", "erin", "nogiven" }, Accounts(Read(DirObjectType.User, students).Values));

            // The DN text matches in any component and without regard to case: "archive" finds
            // accounts under both Archive OUs.
            Assert.Equal(new[] { "dave", "erin" }, Accounts(Read(DirObjectType.User, AllOus, "archive").Values));
            Assert.Equal(new[] { "carol" }, Accounts(Read(DirObjectType.Both, AllOus, "Year7").Values));
        }

        [Fact]
        public void ReadDirectoryWithoutDelayedEnumerationFillsGroupMembers()
        {
            Dictionary<string, DirObjectToScan> groups = Read(DirObjectType.Group, AllOus, "", false);

            Assert.True(groups["Everyone Group"].MembersEnumerated);
            Assert.Equal(new[] { "alice", "bob", "carol", "dave", "nogiven" }, Accounts(groups["Everyone Group"].Members));
            // An empty group stays MembersEnumerated false even without delay, so false doesn't
            // tell an unread group from an empty one.
            Assert.False(groups["Empty Group"].MembersEnumerated);
            Assert.Empty(groups["Empty Group"].Members);
        }

        [Fact]
        public void GroupEnumeratorFlattensNestedGroupsOnceAndLeavesNonGroupsAlone()
        {
            List<DirObjectToScan> members = new List<DirObjectToScan>();
            string error;
            // Nested groups are flattened into users, each name once, and appended to the list
            // passed by reference.
            Assert.True(Shared.GroupEnumerator("example.test", "CN=Everyone Group,CN=Users," + BaseDn, ref members, out error));
            Assert.Equal(new[] { "alice", "bob", "carol", "dave", "nogiven" }, Accounts(members));
            DirObjectToScan dave = members.Single(m => m.SamAccountName == "dave");
            Assert.Equal(new[] { "Dave", "Brown", "dave@example.test", "CN=Dave Brown,OU=Archive,OU=Staff," + BaseDn },
                         new[] { dave.FirstName, dave.LastName, dave.SMTPAddress, dave.DistinguishedName });

            List<DirObjectToScan> none = new List<DirObjectToScan>();
            Assert.True(Shared.GroupEnumerator("example.test", "CN=Alice Smith,OU=Staff," + BaseDn, ref none, out error));
            Assert.True(Shared.GroupEnumerator("example.test", "CN=No Such Group," + BaseDn, ref none, out error));
            Assert.Empty(none);
        }

        [Fact]
        public void ExportWritesCheckedUsersAndTheUsersOfACheckedGroupLoadedWithDelay()
        {
            // Joined as MainForm joins them: the scan's records, shown, checked, then exported.
            BindingList<DirObjectToDisplay> shown = new BindingList<DirObjectToDisplay>();
            // The combined read is delayed, so Student Group's members stay unknown until the
            // export reads them.
            foreach (DirObjectToScan record in Read(DirObjectType.Both, AllOus).Values)
                shown.Add(new DirObjectToDisplay(record, 50));
            shown.Single(d => d.DirectoryRecord.SamAccountName == "Student Group").Checked = true;
            shown.Single(d => d.DirectoryRecord.SamAccountName == "dave").Checked = true;

            string file = Path.Combine(NewFolder(), "export.csv");
            CHtmlLog log = NewLog();
            DirExport export = new DirExport(file, UserTypeForExport.Staff, "Pass1", "v1.00.00", ref log);
            Assert.True(export.ExportDirectory(shown));

            string[] lines = File.ReadAllLines(file);
            Assert.Contains("#  Written by:  Ralrevio Systems Acitve Directory Export Tool -  v1.00.00", lines);
            Assert.Contains("#username,first_name,last_name,email,user_type,password", lines);
            // The checked group adds bob and carol and the checked user adds dave, with Staff
            // written as 2 in user_type. Line order in the file isn't part of the check, so the
            // lines are sorted first.
            Assert.Equal(new[] { "bob,Bob,Jones,bob@example.test,2,Pass1", "carol,Carol,White,carol@example.test,2,Pass1", "dave,Dave,Brown,dave@example.test,2,Pass1" },
                         lines.Where(l => !l.StartsWith("#")).OrderBy(l => l));
            // Counts written users, three here, not the two checked rows.
            Assert.Equal(3, export.ExportedUserCount);

            // UserTypeForExport.None and an empty password leave the last two columns empty;
            // unchecking the group leaves dave's line last.
            export = new DirExport(file, UserTypeForExport.None, "", "v1.00.00", ref log);
            shown.Single(d => d.DirectoryRecord.SamAccountName == "Student Group").Checked = false;
            Assert.True(export.ExportDirectory(shown));
            Assert.Equal("dave,Dave,Brown,dave@example.test,,", File.ReadAllLines(file).Last());
        }
    }
}
