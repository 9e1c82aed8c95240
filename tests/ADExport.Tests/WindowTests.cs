/*
 * UI tests that open MainForm on a display, drive its private controls through the reflection
 * helpers Member and Call, and pump the message loop until its background workers finish before
 * checking labels, grid rows, files and settings. xUnit builds a new instance of the class for
 * each test, so m_Form holds only that test's window. Open must run before Control, Grid, Load or
 * Row, since they all read fields of m_Form. Dispose closes the window and clears the two app
 * settings a test may set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using HtmlLogging;
using Xunit;
using static ADExport.Tests.TestSupport;

namespace ADExport.Tests
{
    /// <summary>
    /// The windows as a user drives them, on the Xvfb display, against the sample domain.
    /// </summary>
    public class WindowTests : IDisposable
    {
        /// <summary>
        /// Lies beside the MainForm assembly; the plain-text log is its sibling with a .log
        /// extension, from Path.ChangeExtension.
        /// </summary>
        private readonly string m_HtmlLog = Path.Combine(Path.GetDirectoryName(typeof(MainForm).Assembly.Location), "ADExporterLog.html");
        private MainForm m_Form;

        /// <summary>
        /// SetAppSetting changes the configuration loaded for the whole process, so both settings
        /// are removed here, or one test's value would reach the next test.
        /// </summary>
        public void Dispose()
        {
            if (m_Form != null && !m_Form.IsDisposed)
                m_Form.Dispose();
            SetAppSetting("LoggingEnabled", null);
            SetAppSetting("SearchFilterUsers", null);
        }

        private MainForm Open()
        {
            m_Form = new MainForm();
            m_Form.Show();
            // Processes the messages that Show queued, so the form's start-up work is done before
            // a test reads any control.
            Application.DoEvents();
            return m_Form;
        }

        /// <summary>
        /// Reads a private field of the current form by name; with no form opened, m_Form is null
        /// and the call throws.
        /// </summary>
        private T Control<T>(string name)
        {
            return Member<T>(m_Form, name);
        }

        private DataGridView Grid
        {
            get { return Control<DataGridView>("dataGridViewDirectoryObjects"); }
        }

        /// <summary>
        /// Chooses the OU, the DN text and the kind of entries, then presses Load; with wait,
        /// returns when the load is done.
        /// </summary>
        private void Load(string ouName, DirObjectType type, string dnText = "", bool wait = true)
        {
            ComboBox ous = Control<ComboBox>("comboBoxOUSelect");
            // Matches on Name and takes the first hit, so a name listed twice picks its first
            // entry; an unknown name gives -1, which leaves no OU selected.
            ous.SelectedIndex = ous.Items.Cast<OuToInclude>().ToList().FindIndex(ou => ou.Name == ouName);
            // Setting SelectedIndex in code does not raise SelectionChangeCommitted, so the form's
            // handler is run here as a user's pick would run it.
            Call(ous, "OnSelectionChangeCommitted", EventArgs.Empty);
            Control<TextBox>("textBoxSearch").Text = dnText;
            ComboBox kinds = Control<ComboBox>("comboBoxDirectoryObjects");
            // Relies on the order of the kinds in the list matching the values of DirObjectType.
            kinds.SelectedIndex = (int)type;
            Call(kinds, "OnSelectionChangeCommitted", EventArgs.Empty);
            Control<Button>("buttonLoadDirectory").PerformClick();
            // Without wait the caller can act while the loader is still running.
            if (wait)
                PumpUntil(() => !Control<BackgroundWorker>("bgWorker_LoadDirectory").IsBusy);
        }

        private int Row(string account)
        {
            // Single throws when no row, or more than one, has the account; the cast needs the
            // grid bound to DirObjectToDisplay items.
            return Grid.Rows.Cast<DataGridViewRow>().Single(r => ((DirObjectToDisplay)r.DataBoundItem).DirectoryRecord.SamAccountName == account).Index;
        }

        [Fact]
        public void WindowOpensWithItsVersionTheOusTheDomainAndItsLog()
        {
            // Deleted first, so finding the version text afterwards proves this opening wrote the
            // log.
            File.Delete(m_HtmlLog);
            Open();

            Assert.EndsWith("  -  v1.00.00", m_Form.Text);
            // Compared in order, the repeated name included.
            Assert.Equal(new[] { "All OUs", "Archive", "Archive", "Domain Controllers", "Staff", "Students", "Year7" },
                         Control<ComboBox>("comboBoxOUSelect").Items.Cast<object>().Select(o => o.ToString()));
            Assert.EndsWith("(example.test)", Control<GroupBox>("groupBoxDirectoryObjects").Text);
            Assert.Contains("v1.00.00", File.ReadAllText(m_HtmlLog));
            Assert.Contains(m_Form.Text, File.ReadAllText(Path.ChangeExtension(m_HtmlLog, ".log")));
        }

        [Fact]
        public void WindowLoadsWithoutWritingALogWhenLoggingIsOff()
        {
            // Set before Open so the window sees it as it starts.
            SetAppSetting("LoggingEnabled", "false");
            File.Delete(m_HtmlLog);
            File.Delete(Path.ChangeExtension(m_HtmlLog, ".log"));
            Open();

            Assert.Equal(7, Control<ComboBox>("comboBoxOUSelect").Items.Count);
            Assert.False(File.Exists(m_HtmlLog));
            Assert.False(File.Exists(Path.ChangeExtension(m_HtmlLog, ".log")));
        }

        [Fact]
        public void LoadListsTheChosenEntriesWithGroupsGreenWhenBothAreListed()
        {
            Open();
            Load("All OUs", DirObjectType.Both, "Students");
            Assert.Equal(Color.LightGreen, Grid.Rows[Row("Student Group")].DefaultCellStyle.BackColor);
            Assert.NotEqual(Color.LightGreen, Grid.Rows[Row("bob")].DefaultCellStyle.BackColor);

            Load("Students", DirObjectType.User);
            Assert.Equal("Count: 4", Control<Label>("labelCount").Text);
            // The display name is padded with 41 dots before the account in brackets.
            Assert.Equal("Bob Jones" + new string('.', 41) + "(bob)", Grid.Rows[Row("bob")].Cells[1].Value);

            // Both lists users and groups, not computer accounts; Load pressed again while
            // loading is passed over.
            Load("All OUs", DirObjectType.Both, "", false);
            Control<Button>("buttonLoadDirectory").PerformClick();
            PumpUntil(() => !Control<BackgroundWorker>("bgWorker_LoadDirectory").IsBusy);
            // An account name ending in "$" is how the test spots a computer account.
            Assert.Contains(m_Form.dirObjectsToDisplayList, d => d.DirectoryRecord.SamAccountName == "Student Group");
            Assert.DoesNotContain(m_Form.dirObjectsToDisplayList, d => d.DirectoryRecord.SamAccountName.EndsWith("$"));
        }

        [Fact]
        public void UsersSearchFilterComesFromTheSettings()
        {
            // Only one sample user has the surname Smith, which makes that user the first and only
            // row.
            SetAppSetting("SearchFilterUsers", "(&(objectClass=user)(sn=Smith))");
            Open();
            Load("All OUs", DirObjectType.User);

            Assert.Equal("Count: 1", Control<Label>("labelCount").Text);
            Assert.Equal(0, Row("alice"));
        }

        [Fact]
        public void CheckBoxClicksAndCheckAllChangeTheCheckedCount()
        {
            Open();
            Load("Students", DirObjectType.User);
            Label checkedLabel = Control<Label>("labelSelected");

            // Column 0 is the check box; three clicks on bob leave him checked.
            Call(Grid, "OnCellContentClick", new DataGridViewCellEventArgs(0, Row("bob")));
            Assert.Equal("Checked: 1", checkedLabel.Text);
            Call(Grid, "OnCellContentClick", new DataGridViewCellEventArgs(0, Row("bob")));
            Assert.Equal("Checked: 0", checkedLabel.Text);
            Call(Grid, "OnCellContentClick", new DataGridViewCellEventArgs(0, Row("bob")));

            // Rows ticked outside the highlight keep their state and are counted too.
            Grid.ClearSelection();
            Grid.Rows[Row("carol")].Selected = Grid.Rows[Row("erin")].Selected = true;
            Assert.Equal("Check All (highlighted)", Control<Button>("buttonCheckAll").Text);
            Control<Button>("buttonCheckAll").PerformClick();
            // Bob, who is ticked but not highlighted, plus carol and erin gives 3.
            Assert.Equal("Checked: 3", checkedLabel.Text);
            Assert.Equal(3, m_Form.dirObjectsToDisplayList.Count(d => d.Checked));

            Grid.ClearSelection();
            Grid.Rows[Row("bob")].Selected = Grid.Rows[Row("carol")].Selected = true;
            // Unticks bob and carol and leaves erin, so the count is 1.
            Control<Button>("buttonCheckNone").PerformClick();
            Assert.Equal("Checked: 1", checkedLabel.Text);
        }

        [Fact]
        public void BeginExportWithoutAFilenameMarksTheFieldAndExportsNothing()
        {
            Open();
            Load("Students", DirObjectType.User);
            Call(Grid, "OnCellContentClick", new DataGridViewCellEventArgs(0, Row("bob")));
            Control<TextBox>("textBoxFilename").Text = "";
            Control<Button>("buttonGo").PerformClick();

            Assert.Equal("Export filename is missing.", Control<ErrorProvider>("errorProvider1").GetError(Control<TextBox>("textBoxFilename")));
            // The export never starts when the filename is missing.
            Assert.False(Control<BackgroundWorker>("bgWorker_ExportDirectory").IsBusy);

            // A file that can't be written is reported as an error, not as a finished export.
            Control<TextBox>("textBoxFilename").Text = Path.Combine(NewFolder(), "missing", "export.csv");
            Control<Button>("buttonGo").PerformClick();
            // AnswerMessageBox pumps until a modal box opens, then returns its caption.
            Assert.Equal("AD Exporter Error", AnswerMessageBox());
        }

        [Fact]
        public void CancelledLoadAndExportEndCancelledAndCloseTheWindow()
        {
            // Stays null until the worker's completed event runs, which is what PumpUntil waits
            // for.
            bool? cancelled = null;
            Open();
            BackgroundWorker loader = Control<BackgroundWorker>("bgWorker_LoadDirectory");
            loader.RunWorkerCompleted += (s, e) => cancelled = e.Cancelled;
            Load("All OUs", DirObjectType.Both, "", false);
            // Cancels at once, since this Load call did not wait.
            loader.CancelAsync();
            PumpUntil(() => cancelled.HasValue);
            Assert.True(cancelled);
            Assert.True(m_Form.IsDisposed);

            cancelled = null;
            // Opens a second window; the first is already disposed.
            Open();
            Load("All OUs", DirObjectType.User);
            // With no rows highlighted, Check All ticks every listed user so there is something to
            // export.
            Control<Button>("buttonCheckAll").PerformClick();
            Control<TextBox>("textBoxFilename").Text = Path.Combine(NewFolder(), "export.csv");
            BackgroundWorker exporter = Control<BackgroundWorker>("bgWorker_ExportDirectory");
            exporter.RunWorkerCompleted += (s, e) => cancelled = e.Cancelled;
            Control<Button>("buttonGo").PerformClick();
            // Cancelled straight after Go starts the export worker.
            exporter.CancelAsync();
            PumpUntil(() => cancelled.HasValue);
            Assert.True(cancelled);
            Assert.True(m_Form.IsDisposed);
        }

        [Fact]
        public void DetailsShowAGroupsFlattenedMembersAndHideEmptyUserFields()
        {
            CHtmlLog log = NewLog();
            OuToInclude allOus = new OuToInclude("", "All OUs", "All OUs", "", null, false);
            // Builds the scan directly, without MainForm, reading users and groups in all OUs with
            // the default filters.
            DirScan dirScan = new DirScan(ref log, DirObjectType.Both, true, 63, 20, 10, 1000, allOus, "", Globals.SEARCH_FILTER_USERS_DEFAULT,
                                          Globals.SEARCH_FILTER_GROUPS_DEFAULT, Globals.SEARCH_FILTER_BOTH_DEFAULT, true, false);
            // Fills DirectoryList, which is indexed below by account name.
            dirScan.ReadDirectory();
            Point location = new Point(100, 100);
            Size size = new Size(800, 600);

            DirObjectToScan group = dirScan.DirectoryList["Everyone Group"];
            // The constructor takes its arguments by ref, so they are passed through locals.
            using (ViewDetailsForm details = new ViewDetailsForm(ref group, ref location, ref size))
            {
                details.Show();
                Label count = Member<Label>(details, "labelMemberCount");
                // Waited for rather than read at once, since the count of members is only set
                // after Show; 5 counts the flattened members.
                PumpUntil(() => count.Text == "Count: 5");
                Assert.Equal("GROUP", Member<Label>(details, "labelObjectTypeText").Text);
                // A member found in an OU nested two levels deep shows that nested groups are
                // expanded.
                Assert.Contains("CN=Dave Brown,OU=Archive,OU=Staff," + BaseDn, Member<ListView>(details, "listViewMembers").Items.Cast<ListViewItem>().Select(i => i.Text));
                Assert.Equal("Name of the entry.", Member<ToolTip>(details, "toolTip").GetToolTip(Member<TextBox>(details, "textBoxName")));
            }

            DirObjectToScan user = dirScan.DirectoryList["nogiven"];
            using (ViewDetailsForm details = new ViewDetailsForm(ref user, ref location, ref size))
            {
                details.Show();
                // One pass of the message loop is enough here, as nothing waits on a count.
                Application.DoEvents();
                Assert.Equal("USER", Member<Label>(details, "labelObjectTypeText").Text);
                // An empty given name hides the first-name field.
                Assert.False(Member<TextBox>(details, "textBoxFirstName").Visible);
                Assert.Equal("Nogiven", Member<TextBox>(details, "textBoxLastName").Text);
                Assert.Equal("CN=Student Group,OU=Students," + BaseDn, Member<ListView>(details, "listViewMemberOf").Items[0].Text);
            }
        }

        [Fact]
        public void HelpFileIsAOnePagePdfBesideTheProgramWithTheWindowsSteps()
        {
            // Read as text, which is enough for the ASCII markers checked below.
            string pdf = File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(MainForm).Assembly.Location), "ADExportHelp.pdf"));

            Assert.StartsWith("%PDF-", pdf);
            // The \b keeps "/Type /Pages" from matching, so exactly one page object is counted.
            Assert.Single(Regex.Matches(pdf, @"/Type /Page\b"));
            foreach (string step in new[] { "OU to Display", "DN Text to Include", "Object(s) to Include", "Load", "Check All", "Check None", "Browse", "User Type", "Default Password", "Begin Export" })
                Assert.Contains(step.Replace("(", "\\(").Replace(")", "\\)"), pdf);
        }
    }
}
