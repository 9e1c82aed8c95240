/*
 * Lets the user pick an OU, an object type and optional DN text, loads the matching directory
 * entries into a grid with check boxes, and writes the entries to a file. The constructor builds
 * the grid columns, reads the app settings and starts logging; MainForm_Load then scans the OUs
 * into comboBoxOUSelect. Load runs a DirScan, either on bgWorker_LoadDirectory or inline, and
 * PostDirectoryLoadingProcessing copies its DirectoryList into dirObjectsToDisplayList, the list
 * bound to the grid. Checked state lives on those bound items. Begin Export hands the same list to
 * a DirExport, and PostDirectoryExportProcessing reports the outcome. The controls unlock in
 * order: choosing an OU enables the object-type combo, and choosing a type enables Load.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Drawing;
using ConfigData;
using HtmlLogging;

namespace ADExport
{
	
	public partial class MainForm : Form	// class
	{
		/// <summary>
		/// Caption for the confirmation and completion message boxes; ERROR_DIALOG_TITLE below is
		/// used for the load and export failure dialogs.
		/// </summary>
		private const			string PROGRAM_ERROR_TITLE	= "AD Export Tool";
		private const			string ERROR_DIALOG_TITLE	= "AD Exporter Error";

		public					bool			BUTTON_STATE_ENABLED		= true;
		public					bool			BUTTON_STATE_DISABLED		= false;
		public					string			strErrorMessage				= "";
		public					string			paramsFile					= "";
		public					string			strEWSOverrideUrl			= "";
		public					string			strEWSProtocol				= "";
		public					string			strEWSUrlType				= "";
		/// <summary>
		/// Starting value only; the constructor reads the page size from configuration, which
		/// replaces it.
		/// </summary>
		public					int				iPageSize					= ConfigData.Globals.SERVER_PAGE_SIZE_DEFAULT;
		/// <summary>
		/// Indexed in step with colText and colWidth: index 0 is the check-box column and index 1
		/// the text column. Each name is also the column's DataPropertyName, so it must match a
		/// property of DirObjectToDisplay for binding to fill the cell.
		/// </summary>
		public					string[]		colName						= {"Checked", "StringToDisplay"};
		public					string[]		colText						= {"Selected", "Mailbox Name"};
		public					int[]			colWidth					= { 20, 450 };
		/// <summary>
		/// Passed to every DirObjectToDisplay built in PostDirectoryLoadingProcessing.
		/// </summary>
		public					int				nMaxCharactersToShow		= 50;
		public					string			strClientAccessServer		= "";
		public					string			strTopLevelDomains			= "";
		public					CHtmlLog		myLog;
		public					DateTime		StartTime;
		/// <summary>
		/// The one list bound to the grid and read by the exporter. Loading clears and refills this
		/// same instance rather than replacing it, so the binding and the exporter keep seeing the
		/// same object.
		/// </summary>
		public BindingList<DirObjectToDisplay> dirObjectsToDisplayList		= new BindingList<DirObjectToDisplay>();
		/// <summary>
		/// The most recent scan. PostDirectoryLoadingProcessing reads its DirectoryList after
		/// either the inline or the background read has finished.
		/// </summary>
		private	DirScan			myDirScan;
		public					int				iServerPageTimeout;
		public					int				iServerTimeout;
		public					bool			bTrackExportedMessages;
		/// <summary>
		/// Holds the chosen OU's ToString text, which is compared with Globals.ALL_OUS_TEXT to
		/// decide whether DN text filtering is allowed.
		/// </summary>
		public					string			sOuToLoad					= "";
		/// <summary>
		/// Captured from textBoxSearch each time a load starts and passed to DirScan.
		/// </summary>
		public					string			sDNSearchText				= "";
		public					bool			bLogEnabled					= true;
		public					string			sLogPath					= "";
		public					DataGridViewCellStyle UserObjectStyle;
		public					DataGridViewCellStyle GroupObjectStyle;
		private					string			strVersionText				= "";
		public					bool			bOverrideCertificateErrors;
		private					string			sHelpLink					= "";
		private					string			sSearchFilterUsers			= "";
		private					string			sSearchFilterGroups			= "";
		private					string			sSearchFilterBoth			= "";
		private					bool			bDelayedGroupEnumeration	= true;
		public					uint			uiMaxLogSize;
		public					string			sExportFilename				= "";
		public					string			sDefaultPassword			= "";
		/// <summary>
		/// Width of the text column divided by the integer font size; set once in the constructor
		/// and passed to every DirScan.
		/// </summary>
		public					int				displayNameColumnWidth;
		/// <summary>
		/// Set by casting the object-type combo's selected index, so it stays correct only while
		/// the enum's values run 0, 1, 2 in the same order as Enum.GetValues lists them.
		/// </summary>
		public					DirObjectType	dirObjectType;
		public					OuScan			myOUScan;
		public					DirExport		myDirExport;
		/// <summary>
		/// Selects the worker path or the inline path, for loading and also for exporting, because
		/// buttonGo_Click passes this same flag.
		/// </summary>
		private					bool			bLoadDirectoryInBackground	= true;
		private					bool			bExportInvalidEntries		= false;
		/// <summary>
		/// Written only when the user commits a choice in comboBoxUserType; until then it keeps the
		/// enum's default value while the combo shows index 0.
		/// </summary>
		private					UserTypeForExport userTypeForExport;
		
		
		/// <summary>
		/// InitializeComponent must run first because every control field is null before it.
		/// Logging starts last because it needs the configuration values read just before it, and
		/// MainForm_Load logs through myLog.
		/// </summary>
		public MainForm()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();

			#region Initialize Drop-Down Selections
			//
			// Initialize the dropdowns and buttons
			// 
			foreach (DirObjectType t in Enum.GetValues(typeof(DirObjectType)))
			{
				// Items are the boxed enum values themselves, so the combo shows each value's
				// ToString and the handler can recover the value from the selected index.
				comboBoxDirectoryObjects.Items.Add(t);
			}

			foreach (UserTypeForExport u in Enum.GetValues(typeof(UserTypeForExport)))
			{
				comboBoxUserType.Items.Add(u);
			}
			// Setting SelectedIndex in code does not raise SelectionChangeCommitted, so
			// userTypeForExport is not updated here.
			comboBoxUserType.SelectedIndex = 0;

			// Load, object type and search stay disabled until an OU is chosen; both progress
			// displays are hidden until work starts.
			buttonLoadDirectory.Enabled		= false;
			comboBoxDirectoryObjects.Enabled = false;
			textBoxSearch.Enabled = false;
			labelLoadingDirectory.Visible = false;
			progressBarLoadingDirectory.Visible = false;
			labelExportingDirectory.Visible = false;
			progressBarExportingDirectory.Visible = false;
			#endregion Initialize Drop-Down Selections

			#region Setup data grid controls
			//
			// Cancel button
			// 
			this.CancelButton = this.buttonCancel;
		   
			//
			// dataGridViewDirectoryObjects
			//
			this.dataGridViewDirectoryObjects.AutoGenerateColumns = false;
			// Both row styles start as
			// copies of the grid's default style, so user rows and group rows differ only in the
			// background colour set below.
			this.UserObjectStyle = dataGridViewDirectoryObjects.DefaultCellStyle.Clone();
			this.GroupObjectStyle = dataGridViewDirectoryObjects.DefaultCellStyle.Clone();
			this.GroupObjectStyle.BackColor = Color.LightGreen;

			#region init dataGridViewDirectoryObjects
			// The counter starts at -1 and is incremented before each column, so the check-box
			// column uses index 0 and the text column index 1.
			int i = -1;
			i++;
			{
				// Bound to the Checked property. The grid itself is ReadOnly, so clicks never edit
				// this cell; dataGridViewDirectoryObjects_CellContentClick toggles the bound item
				// instead.
				DataGridViewCheckBoxColumn checkBoxColumn = new DataGridViewCheckBoxColumn();
				checkBoxColumn.Resizable		= System.Windows.Forms.DataGridViewTriState.False;
				checkBoxColumn.Width				= colWidth[i];
				checkBoxColumn.ReadOnly			= false;
				checkBoxColumn.ThreeState		= false;
				checkBoxColumn.Name				=  colName[i];
				checkBoxColumn.DataPropertyName	= colName[i];
				this.dataGridViewDirectoryObjects.Columns.Add(checkBoxColumn);
				// Wired up here rather than in the designer file, next to the column it serves.
				this.dataGridViewDirectoryObjects.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(dataGridViewDirectoryObjects_CellContentClick);

				i++;
				{
					DataGridViewTextBoxColumn dirObjectColumn	= new DataGridViewTextBoxColumn();
					dirObjectColumn.Resizable					= System.Windows.Forms.DataGridViewTriState.False;
					dirObjectColumn.SortMode					= DataGridViewColumnSortMode.NotSortable;
					dirObjectColumn.HeaderText					= colText[i];
					dirObjectColumn.Name						= colName[i];
					// The text column takes the rest of the grid width: 588 minus the 20 of the
					// check-box column gives 568 pixels.
					dirObjectColumn.Width						= this.dataGridViewDirectoryObjects.Width - (colWidth[i-1]);
					// Converts pixels to an approximate character count. With the 9-point default
					// cell font, (int)9 is 9, and 568 / 9 gives 63.
					displayNameColumnWidth						= dirObjectColumn.Width /(int)this.dataGridViewDirectoryObjects.DefaultCellStyle.Font.Size;
					dirObjectColumn.ReadOnly					= true;
					dirObjectColumn.DataPropertyName			= colName[i];
					this.dataGridViewDirectoryObjects.Columns.Add(dirObjectColumn);
				#endregion init dataGridViewMailbox
			#endregion Setup data grid controls
					
					#region Get configuration settings
					// Each value falls back to the second argument when the setting is absent.
					strTopLevelDomains				= ConfigData.Globals.GetAppConfigValue_AsString("TopLevelDomains",			"");
					iPageSize						= ConfigData.Globals.GetAppConfigValue_AsInteger("FindItemPageSize",		1500);
					bTrackExportedMessages			= ConfigData.Globals.GetAppConfigValue_AsBoolean("TrackExportedMessages",	false);
					bOverrideCertificateErrors		= ConfigData.Globals.GetAppConfigValue_AsBoolean("OverrideCertificateErrors", true);
					uiMaxLogSize					= (uint)ConfigData.Globals.GetAppConfigValue_AsInteger("MaxLogSize", 104280);
					iServerTimeout					= ConfigData.Globals.GetAppConfigValue_AsInteger("ServerTimeout",			ConfigData.Globals.SERVER_TIMEOUT_IN_SECS_DEFAULT);
					iServerPageTimeout				= ConfigData.Globals.GetAppConfigValue_AsInteger("ServerPageTimeout",		ConfigData.Globals.SERVER_PAGE_TIMEOUT_IN_SECS_DEFAULT);
					iPageSize						= ConfigData.Globals.GetAppConfigValue_AsInteger("PageSize",				ConfigData.Globals.SERVER_PAGE_SIZE_DEFAULT);
					bLogEnabled						= ConfigData.Globals.GetAppConfigValue_AsBoolean("LoggingEnabled",			true);
					sLogPath						= ConfigData.Globals.GetAppConfigValue_AsString (     "LogPath",			"");
					sHelpLink						= ConfigData.Globals.GetAppConfigValue_AsString (     "HelpLink",			"ADExportHelp.pdf");
					sSearchFilterUsers				= ConfigData.Globals.GetAppConfigValue_AsString (     "SearchFilterUsers",	Globals.SEARCH_FILTER_USERS_DEFAULT);
					sSearchFilterGroups				= ConfigData.Globals.GetAppConfigValue_AsString (     "SearchFilterGroups",	Globals.SEARCH_FILTER_GROUPS_DEFAULT);
					sSearchFilterBoth				= ConfigData.Globals.GetAppConfigValue_AsString (     "SearchFilterBoth",	Globals.SEARCH_FILTER_BOTH_DEFAULT);
					bDelayedGroupEnumeration		= ConfigData.Globals.GetAppConfigValue_AsBoolean(	  "DelayedGroupEnumeration", true);
					bExportInvalidEntries			= ConfigData.Globals.GetAppConfigValue_AsBoolean(	  "ExportInvalidEntries", false);
					#endregion

					// Must follow the reads of LoggingEnabled and MaxLogSize, because InitLogging
					// uses bLogEnabled and uiMaxLogSize.
					InitLogging(sLogPath);
				}
			}
		}
	
		/// <summary>
		/// Runs the OU scan on the UI thread before the form is first shown, so the OU list is
		/// complete by the time the user can open it.
		/// </summary>
		private void MainForm_Load(System.Object sender, System.EventArgs e)
		{
			// The title gains the formatted product version, and the same text is kept in
			// strVersionText for DirExport.
			System.Version appVersion = new Version(Application.ProductVersion);
			this.strVersionText = Utilities.GetVersionString(appVersion);
			this.Text += string.Format("  -  {0}", strVersionText);
			myLog.LogMessage(LogLevel.Event, this.Text);

			#region populate OU list
			myOUScan= new OuScan(ref myLog, true,
								 iServerTimeout, iServerPageTimeout, iPageSize, strTopLevelDomains);

			myOUScan.FetchOUs();
			// The "All OUs" entry always sits at index 0, ahead of the scanned OUs. It has an
			// empty DN, and comboBoxOUSelect_DrawItem skips index 0 when showing DN tooltips.
			OuToInclude o = new OuToInclude("", Globals.ALL_OUS_TEXT, Globals.ALL_OUS_TEXT, "", null, false);
			comboBoxOUSelect.Items.Add(o);
			
			foreach (KeyValuePair<string, OuToInclude> kvp in myOUScan.OUsList)
			{
				OuToInclude item = kvp.Value;
				comboBoxOUSelect.Items.Add(item);
			}
			comboBoxOUSelect.Focus();
			#endregion

			#region Add Domain Name on Group Box Display
			// Appends the domain reported by the OU scan to the group box caption.
			string s = groupBoxDirectoryObjects.Text;
			s = s + "   (" + myOUScan.Domain + ")";
			groupBoxDirectoryObjects.Text = s;
			#endregion

			SetToolTips();
		}

		#region Initialization Methods
		/// <summary>
		/// Each label copies its control's tooltip through GetToolTip, so the control's text must
		/// be set before its label's.
		/// </summary>
		private void SetToolTips()
		{
			toolTip.SetToolTip(this.comboBoxOUSelect,				"Allows you restrict the inclusion of directory entries to a single OUToSearch (OrganizationalUnit), or 'All OUs') to search the entire directory.");
			toolTip.SetToolTip(this.labelOUSelect,					toolTip.GetToolTip(this.comboBoxOUSelect));
			toolTip.SetToolTip(this.textBoxSearch,					"Text entered here will restrict the directory entries displayed based upon requiring that 'OUToSearch=xxx' be a part of the DN of the OUToSearch for those entries.  Enabled if 'OUToSearch to Display' is set to 'All OUs'.");
			toolTip.SetToolTip(this.labelSearch,					toolTip.GetToolTip(this.textBoxSearch));
			toolTip.SetToolTip(this.comboBoxDirectoryObjects,		"Restricts the type of directory entries displayed to 'Users Only', 'Groups Only', or both types of entries.");
			toolTip.SetToolTip(this.labelObjectSelect,				toolTip.GetToolTip(this.comboBoxDirectoryObjects));
			toolTip.SetToolTip(this.dataGridViewDirectoryObjects,	"Click the check box to select an entry for export.  Double click anywhere on a row to display entry details.");
			toolTip.SetToolTip(this.buttonLoadDirectory,			"Click to read the directory (after specifying: 'OUToSearch to Display', any 'DN Text to Include', and 'Object(s) to Include'.");
			toolTip.SetToolTip(this.buttonCheckAll,					"Checks (selects) all entries for export.  If more than one entry is highlighted, only those entries will be checked.");
			toolTip.SetToolTip(this.buttonCheckNone,				"Un-checks (de-selects) all checked entries.");
			toolTip.SetToolTip(this.textBoxFilename,				"The filename to which the exported entries will be written.");
			toolTip.SetToolTip(this.labelFilename,					toolTip.GetToolTip(this.textBoxFilename));
			toolTip.SetToolTip(this.buttonBrowse,					"Brings up a filesystem browse dialog to aid in placing the exported text file.");
			toolTip.SetToolTip(this.comboBoxUserType,				"Writes to the exported file a value indicating whether each record is a Student, Staff Member, or neither");
			toolTip.SetToolTip(this.labelUserType,					toolTip.GetToolTip(this.comboBoxUserType));
			toolTip.SetToolTip(this.textBoxDefaultPassword,			"Allows for a password to be assigned to each exported record.  If blank, no password is written.");
			toolTip.SetToolTip(this.labelDefaultPassword,			toolTip.GetToolTip(this.textBoxDefaultPassword));
		}
		#endregion

		#region Backgound directory methods
		/// <summary>
		/// Captures the search text and the selected OU, then builds a DirScan. In the background
		/// case the method returns as soon as the worker starts, and the list is filled later in
		/// bgWorker_LoadDirectory_RunWorkerCompleted. In the inline case it reads and fills before
		/// returning. It always returns true and always sets strErrorMessage to an empty string.
		/// </summary>
		private bool LoadDirectoryObjects(out string strErrorMessage, bool bRunInBackground)
		{
			strErrorMessage			 = "";
			this.sDNSearchText		 = this.textBoxSearch.Text;
			OuToInclude ou			 = this.comboBoxOUSelect.SelectedItem as OuToInclude;

			if (bRunInBackground)
			{
				// This overload also receives bgWorker_LoadDirectory, the worker that reports
				// progress through bgWorker_LoadDirectory_ProgressChanged.
				this.myDirScan = new DirScan(ref myLog, this.dirObjectType, this.bgWorker_LoadDirectory,
															 true,
															 this.displayNameColumnWidth,
														     iServerTimeout,
															 iServerPageTimeout,
															 iPageSize,
															 ou,
															 this.sDNSearchText,
															 this.sSearchFilterUsers,
															 this.sSearchFilterGroups,
															 this.sSearchFilterBoth,
															 this.bDelayedGroupEnumeration,
															 this.bExportInvalidEntries,
															 this.strTopLevelDomains);

				this.progressBarLoadingDirectory.Enabled = true;
				this.progressBarLoadingDirectory.Visible = true;
				this.labelLoadingDirectory.Enabled		 = true;
				this.labelLoadingDirectory.Visible		 = true;

				// The scan travels as the worker argument, and DoWork takes it back from
				// e.Argument. RunWorkerAsync throws if the worker is already busy, which is why
				// the click handler checks IsBusy first.
				this.bgWorker_LoadDirectory.RunWorkerAsync(this.myDirScan);	
			}
			else
			{
				this.myDirScan = new DirScan(ref myLog, this.dirObjectType,
															 true,
															 this.displayNameColumnWidth,
															 iServerTimeout,
															 iServerPageTimeout,
															 iPageSize,
															 ou,
															 this.sDNSearchText,
															 this.sSearchFilterUsers,
															 this.sSearchFilterGroups,
															 this.sSearchFilterBoth,
															 this.bDelayedGroupEnumeration,
															 this.bExportInvalidEntries,
															 this.strTopLevelDomains);

				// The inline path reports no progress, so the loading indicators stay hidden while
				// ReadDirectory blocks the UI thread.
				this.progressBarLoadingDirectory.Enabled = false;
				this.progressBarLoadingDirectory.Visible = false;
				this.labelLoadingDirectory.Enabled		 = false;
				this.labelLoadingDirectory.Visible		 = false;
				myDirScan.ReadDirectory();

				PostDirectoryLoadingProcessing();
			}

			return true;
		}

		/// <summary>
		/// Always runs on the UI thread, either inline or from RunWorkerCompleted, because it
		/// changes the bound list and the controls. Each entry is wrapped in a fresh
		/// DirObjectToDisplay, so checks made before the reload are lost.
		/// </summary>
		private void PostDirectoryLoadingProcessing()
		{
			dirObjectsToDisplayList.Clear();
			foreach(var kv in this.myDirScan.DirectoryList)
			{
				dirObjectsToDisplayList.Add(new DirObjectToDisplay(kv.Value, nMaxCharactersToShow));
			}

			// Reassigns the same list instance as DataSource; the count labels are reset with a
			// checked count of 0 instead of recounting.
			SetDirectoryObjectsDataGridViewControl(ref dirObjectsToDisplayList);
			this.progressBarLoadingDirectory.Enabled = false;
			this.progressBarLoadingDirectory.Visible = false;
			this.labelLoadingDirectory.Enabled		 = false;
			this.labelLoadingDirectory.Visible		 = false;
			UpdateCountLabels(0);
		}

		/// <summary>
		/// Reads the default password from its textbox. The background path makes the progress bar
		/// visible and passes the worker to DirExport. The inline path calls ExportDirectory
		/// directly and then reports the result. In both cases the whole dirObjectsToDisplayList,
		/// checked and unchecked entries alike, is handed to ExportDirectory.
		/// </summary>
		private void ExportDirectoryObjects(out string strErrorMessage, bool bRunInBackground)
		{
			strErrorMessage				= "";
			sDefaultPassword			= this.textBoxDefaultPassword.Text;
			if (bRunInBackground)
			{
				this.labelExportingDirectory.Visible		= true;
				this.labelExportingDirectory.Enabled		= true;
				this.progressBarExportingDirectory.Value	= 0;
				this.progressBarExportingDirectory.Visible	= true;
				this.progressBarExportingDirectory.Enabled	= true;

				this.myDirExport = new DirExport(bgWorker_ExportDirectory,
												 this.textBoxFilename.Text,
												 this.userTypeForExport,
												 this.sDefaultPassword,
												 this.strVersionText,
												 ref this.myLog);

				// The DirExport travels as the worker argument, and
				// bgWorker_ExportDirectory_DoWork takes it back from e.Argument.
				this.bgWorker_ExportDirectory.RunWorkerAsync(myDirExport);	
			}
			else
			{
				this.labelExportingDirectory.Visible		= false;
				this.labelExportingDirectory.Enabled		= false;
				this.progressBarExportingDirectory.Visible	= false;
				this.progressBarExportingDirectory.Enabled	= false;

				myDirExport = new DirExport(this.textBoxFilename.Text,
											this.userTypeForExport, 
											this.sDefaultPassword,
											this.strVersionText,
											 ref this.myLog);
				bool bExported = myDirExport.ExportDirectory(dirObjectsToDisplayList);

				PostDirectoryExportProcessing(bExported);
			}

		}

		/// <summary>
		/// Shared by the inline path and the worker completion handler. On failure it shows an
		/// error and stops; on success it reports ExportedUserCount and offers to open the file.
		/// </summary>
		private void PostDirectoryExportProcessing(bool bExported)
		{
			this.labelExportingDirectory.Visible	   = false;
			this.progressBarExportingDirectory.Value   = 0;
			this.progressBarExportingDirectory.Visible = false;

			if (!bExported)
			{
				MessageBox.Show(this, string.Format("Export Failed - unable to write the export file '{0}'.", sExportFilename),
								ERROR_DIALOG_TITLE,
								MessageBoxButtons.OK,
								MessageBoxIcon.Error);
				return;
			}

			DialogResult result = MessageBox.Show( string.Format("Export Complete - {0} Records Exported.{1}{1}Would you like to view the export file?", myDirExport.ExportedUserCount, Environment.NewLine),
									PROGRAM_ERROR_TITLE,									
									System.Windows.Forms.MessageBoxButtons.YesNo,
									System.Windows.Forms.MessageBoxIcon.Information);
			if (result == DialogResult.Yes)
			{
				try
				{
					// Process.Start with a file name opens it in the application associated with
					// its extension; a missing association ends up in the catch below.
					System.Diagnostics.Process.Start(sExportFilename);
				}
				catch (Exception ex)
				{
					MessageBox.Show(this, string.Format("Unable to launch a suitable viewer for the exported file '{0}'.  {1}", sExportFilename, ex.Message),
							"Launch Error",
							MessageBoxButtons.OK,
							MessageBoxIcon.Error);
					return;
				}
			}
		}
		#endregion

		#region DataGridView Control Methods

		/// <summary>
		/// The count labels are updated whether or not assigning the DataSource throws.
		/// </summary>
		private void SetDirectoryObjectsDataGridViewControl(ref BindingList<DirObjectToDisplay> bindList)
		{
			try
			{
				this.dataGridViewDirectoryObjects.DataSource = bindList;
			}
			catch
			{
			}
			UpdateCountLabels(0);
		}

		/// <summary>
		/// A negative count, which is also the default, means the bound list is walked to count
		/// checked items; any other value is shown as given. For example, 3 rows with 2 checked
		/// shows "Count: 3" and "Checked: 2".
		/// </summary>
		private void UpdateCountLabels( int nCheckedCount = -1)
		{
			// AllowUserToAddRows is false, so Rows.Count has no placeholder row and equals the
			// number of entries.
			this.labelCount.Text = String.Format("Count: {0}", this.dataGridViewDirectoryObjects.Rows.Count);

			if (nCheckedCount < 0)
			{
				nCheckedCount = 0;
				// Casts the DataSource back to the list type, so this branch expects
				// SetDirectoryObjectsDataGridViewControl to have bound a list first.
				BindingList<DirObjectToDisplay> l  = (BindingList<DirObjectToDisplay>)this.dataGridViewDirectoryObjects.DataSource;
				foreach (DirObjectToDisplay mtd in l)
				{
					if (mtd.Checked == true)
						nCheckedCount++;
				}
			}
			labelSelected.Text =  string.Format("Checked: {0}", nCheckedCount);
		}
		#endregion

		#region Update GroupBox Control Methods
		/// <summary>
		/// Copies the stored filename and user type back into the export controls; the cast to int
		/// assumes the enum values match the combo positions.
		/// </summary>
		private void UpdateExportGroupBoxControls()
		{
			this.textBoxFilename.Text				= this.sExportFilename;
			this.comboBoxUserType.SelectedIndex		= (int)this.userTypeForExport;
		}
		#endregion Config Form methods

		#region Logging
		/// <summary>
		/// With logging disabled, a CHtmlLog built with no arguments is still created, so later
		/// calls on myLog have an object to use. Otherwise the log goes to the configured LogPath
		/// when that directory exists, and to the executable's folder when it is empty or missing.
		/// </summary>
		private void InitLogging(string logPath)
		{
			if (!bLogEnabled)
			{
				this.myLog = new CHtmlLog();
				return;
			}

			string logfileDir	= Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			if (!string.IsNullOrEmpty(logPath))
			{
				if (Directory.Exists(logPath) == true)
					logfileDir = logPath;
			}

			string logFileName	= Globals.LOG_FILENAME;

			this.myLog = new CHtmlLog(logfileDir, logFileName, "AD Exporter Log",
												this.uiMaxLogSize,
												LogOrder.Descending,
												LogLevel.Error,
												true,
												true,
												"ADExport");
			this.myLog.SetDefaultHeaders();		
		}
		#endregion Logging
	
		#region Miscellaneous Methods
		/// <summary>
		/// strUrl is passed by ref, so when the user accepts the online fallback the caller's
		/// sHelpLink is overwritten and later Help clicks open the online page directly.
		/// </summary>
		private void linkLauncher(ref string strUrl)
		{
			try
			{
				System.Diagnostics.Process.Start(strUrl);
			}
			catch (Exception ex)
			{
				string strExt  = Path.GetExtension(strUrl);
				// Only a target whose extension contains "pdf", such as the default
				// ADExportHelp.pdf, gets the offer of an online copy; any other failure only shows
				// an error.
				if (strExt.ToLower().Contains("pdf"))
				{
					DialogResult result = MessageBox.Show(this, string.Format("Unable to launch a viewer for pdf help file '{0}'.  -  {1}{2}Do you want to try to view an online version of this help file?", strUrl, ex.Message, Environment.NewLine),
															"Launch Error",
															MessageBoxButtons.YesNo,
															MessageBoxIcon.Error);
					if (result == DialogResult.Yes)
					{
						try
						{
							strUrl = "http://community.example/documentation/classroom-orchestrator/active-directory-export-tool/";
							System.Diagnostics.Process.Start(strUrl);
						}
						catch (Exception ex2)
						{
							MessageBox.Show(this, string.Format("Unable to launch a browser and navigate to: {0}  -  {1}", strUrl, ex2.Message),
										"Launch Error",
										MessageBoxButtons.OK,
										MessageBoxIcon.Error);
						}
					}
					return;
				}
				else
				{
					MessageBox.Show(this, string.Format("Unable to launch a browser and navigate to: {0}  -  {1}", strUrl, ex.Message),
									"Launch Error",
									MessageBoxButtons.OK,
									MessageBoxIcon.Error);
				}
			}
		}

		private void SetLoadButtonState(bool bEnabled)
		{
			this.buttonLoadDirectory.Enabled = bEnabled;
		}
		#endregion Miscellaneous Methods

		#region Background worker thread event handlers
		/// <summary>
		/// Runs on a thread-pool thread, so it must not touch controls. CancellationPending is read
		/// once, after ReadDirectory returns, and setting e.Cancel makes the completion handler see
		/// Cancelled.
		/// </summary>
		private void bgWorker_LoadDirectory_DoWork(object sender, DoWorkEventArgs e)
		{
			DirScan dirScan	= e.Argument as DirScan;
			dirScan.ReadDirectory();
			e.Cancel = bgWorker_LoadDirectory.CancellationPending;
		}

		/// <summary>
		/// Raised on the UI thread. The percentage goes straight into the bar, so it must stay
		/// within the bar's default range of 0 to 100.
		/// </summary>
		private void bgWorker_LoadDirectory_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			this.progressBarLoadingDirectory.Value = e.ProgressPercentage;
			return;
		}

		/// <summary>
		/// A cancelled run closes the form, because cancellation is only requested after the user
		/// has confirmed Cancel. An error shows a message and leaves the grid as it was.
		/// </summary>
		private void bgWorker_LoadDirectory_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			this.progressBarLoadingDirectory.Visible = this.progressBarLoadingDirectory.Enabled = false;
			this.labelLoadingDirectory.Visible		 = this.labelLoadingDirectory.Enabled = false;
			
			if (e.Cancelled == true)
			{
				this.Close();
			}
			else if (e.Error != null)
			{
				MessageBox.Show(this, string.Format("Unable to read the directory.  {0}", e.Error.Message),
								ERROR_DIALOG_TITLE,
								MessageBoxButtons.OK,
								MessageBoxIcon.Error);
			}
			else
			{
				PostDirectoryLoadingProcessing();
			}	
		}

		
		/// <summary>
		/// Reads dirObjectsToDisplayList from the worker thread, which is why Load and Begin Export
		/// refuse to start while either worker is busy.
		/// </summary>
		private void bgWorker_ExportDirectory_DoWork(object sender, DoWorkEventArgs e)
		{
			DirExport dirExport	= e.Argument as DirExport;
			e.Result = dirExport.ExportDirectory(dirObjectsToDisplayList);
			e.Cancel = bgWorker_ExportDirectory.CancellationPending;
		}

		private void bgWorker_ExportDirectory_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			this.progressBarExportingDirectory.Value = e.ProgressPercentage;
			return;
		}

		/// <summary>
		/// Cancelled is tested before anything else because reading e.Result on a cancelled run
		/// throws. The e.Error test comes first in the &amp;&amp; for the same reason: e.Result is
		/// only unboxed when the worker finished without an exception.
		/// </summary>
		private void bgWorker_ExportDirectory_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			this.progressBarExportingDirectory.Value	= 0;
			this.progressBarExportingDirectory.Visible	= this.progressBarExportingDirectory.Enabled = false;
			this.labelExportingDirectory.Visible		= false;
			
			if (e.Cancelled == true)
			{
				this.Close();
			}
			else
			{
				PostDirectoryExportProcessing(e.Error == null && (bool)e.Result);
			}
		}
		#endregion Background worker thread event handlers

		#region Main Form Control Event Handlers

		/// <summary>
		/// Committing any object type enables Load, which completes the OU, then type, then Load
		/// order of unlocking.
		/// </summary>
		private void comboBoxDirectoryObjects_SelectionChangeCommitted(object sender, EventArgs e)
		{
			ComboBox cb		= sender as ComboBox;
			dirObjectType	= (DirObjectType)cb.SelectedIndex;
			buttonLoadDirectory.Enabled		= true;
		}

		/// <summary>
		/// The form's CancelButton is this button, so Esc also arrives here. With both workers idle
		/// the form closes at once; otherwise each busy worker is asked to cancel, and its
		/// completion handler closes the form.
		/// </summary>
		private void buttonCancel_Click(object sender, EventArgs e)
		{
			System.Media.SystemSounds.Beep.Play();
			DialogResult result = MessageBox.Show(this, "Are you sure you wish to Cancel?",
								PROGRAM_ERROR_TITLE,
								MessageBoxButtons.YesNo,
								MessageBoxIcon.Question);
			if (result == DialogResult.Yes)
			{
				if ((bgWorker_LoadDirectory.IsBusy==false) && (bgWorker_ExportDirectory.IsBusy==false))
				{
					this.Close();
					return;
				}

				if (bgWorker_LoadDirectory.IsBusy)
				{
					bgWorker_LoadDirectory.CancelAsync();
				}

				if (bgWorker_ExportDirectory.IsBusy)
				{
					bgWorker_ExportDirectory.CancelAsync();
				}

			}
		}

		/// <summary>
		/// Labels both buttons "(highlighted)" when more than one row is selected, matching the
		/// rule both click handlers use to choose between highlighted rows and every row.
		/// </summary>
		private void dataGridViewDirectoryObjects_SelectionChanged(object sender, EventArgs e)
		{
			buttonCheckAll.Text		= "Check All";
			buttonCheckNone.Text	= "Uncheck All";
			int highlightedCount	= this.dataGridViewDirectoryObjects.Rows.GetRowCount(DataGridViewElementStates.Selected);
			if (highlightedCount > 1)
			{
				buttonCheckAll.Text		+= " (highlighted)";
				buttonCheckNone.Text	+= " (highlighted)";
			}

		}

		/// <summary>
		/// With two or more highlighted rows only those are unchecked; with one or none, every item
		/// in the bound list is. The grid is then repainted so the check boxes reread the bound
		/// values, and the labels are recounted.
		/// </summary>
		private void buttonCheckNone_Click(object sender, EventArgs e)
		{
			int highlightedCount	= this.dataGridViewDirectoryObjects.Rows.GetRowCount(DataGridViewElementStates.Selected);
			if (highlightedCount > 1)
			{
				for (int i=0; i<highlightedCount; i++)
				{
					DirObjectToDisplay mtd	= this.dataGridViewDirectoryObjects.SelectedRows[i].DataBoundItem as DirObjectToDisplay;	
					mtd.Checked = false;
				}
			}
			else
			{
				BindingList<DirObjectToDisplay> l  = (BindingList<DirObjectToDisplay>)this.dataGridViewDirectoryObjects.DataSource;
				foreach (DirObjectToDisplay mtd in l)
				{
					mtd.Checked = false;
				}
			}
			this.dataGridViewDirectoryObjects.Update();		
			this.dataGridViewDirectoryObjects.Refresh();		
			UpdateCountLabels();
		}

		/// <summary>
		/// Same scope rule as Check None, but sets Checked to true.
		/// </summary>
		private void buttonCheckAll_Click(object sender, EventArgs e)
		{
			int nCheckedEntries		= 0;
			int highlightedCount	= this.dataGridViewDirectoryObjects.Rows.GetRowCount(DataGridViewElementStates.Selected);
			if (highlightedCount > 1)
			{
				for (int i=0; i<highlightedCount; i++)
				{
					DirObjectToDisplay mtd	= this.dataGridViewDirectoryObjects.SelectedRows[i].DataBoundItem as DirObjectToDisplay;	
					mtd.Checked = true;
					nCheckedEntries++;
				}
			}
			else
			{
				BindingList<DirObjectToDisplay> l  = (BindingList<DirObjectToDisplay>)this.dataGridViewDirectoryObjects.DataSource;
				foreach (DirObjectToDisplay mtd in l)
				{
					mtd.Checked = true;
					nCheckedEntries++;
				}
			}
			this.dataGridViewDirectoryObjects.Update();
			this.dataGridViewDirectoryObjects.Refresh();			
			UpdateCountLabels();
		}
			
		/// <summary>
		/// The dialog starts at the current export filename. Its result is not checked: cancelling
		/// keeps the preset name, so sExportFilename is unchanged, and the textbox is always reset
		/// to sExportFilename.
		/// </summary>
		private void buttonBrowse_Click(object sender, EventArgs e)
		{
			SaveFileDialog saveFileDialog	= new SaveFileDialog();
			saveFileDialog.Filter			= "Comma-Separated Value Files (.csv)|*.csv|Text Files (*.txt)|*.txt|All Files (*.*)|*.*";
			saveFileDialog.Title			= "Export Filename";
			saveFileDialog.FileName			= sExportFilename;
			saveFileDialog.ShowDialog();

			if (saveFileDialog.FileName != "")
			{
				sExportFilename = saveFileDialog.FileName;
			}
			this.textBoxFilename.Text = this.sExportFilename;
		}


		private void buttonHelp_Click(object sender, EventArgs e)
		{
			linkLauncher(ref sHelpLink);
		}

		/// <summary>
		/// Row colouring applies only when both users and groups are listed. Group rows take the
		/// green style and all others the user style; with a single type, rows keep the grid
		/// default.
		/// </summary>
		private void dataGridViewDirectoryObjects_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
		{
			if (this.dirObjectType == DirObjectType.Both)
			{
				foreach (DataGridViewRow doRow in this.dataGridViewDirectoryObjects.Rows)
				{
					DirObjectToDisplay dirObjectToDisplay = doRow.DataBoundItem as DirObjectToDisplay;
					if (dirObjectToDisplay.DirectoryRecord.ObjectType == DirObjectType.Group)
					{
						doRow.DefaultCellStyle = GroupObjectStyle;
					}
					else
					{
						doRow.DefaultCellStyle = UserObjectStyle;
					}
				}
			}
		}

		private void buttonLoadDirectory_Click(object sender, EventArgs e)
		{
			// A load or an export still running keeps the worker and the list it reads.
			if (bgWorker_LoadDirectory.IsBusy || bgWorker_ExportDirectory.IsBusy)
				return;
			// Indicators are reset before LoadDirectoryObjects; in the inline case that method
			// hides them again.
			this.labelLoadingDirectory.Enabled		  = true;
			this.progressBarLoadingDirectory.Enabled  = true;
			this.progressBarLoadingDirectory.Value	  = 0;
			LoadDirectoryObjects(out strErrorMessage, bLoadDirectoryInBackground);
			buttonGo.Focus();

		}

		/// <summary>
		/// DN text filtering is only enabled when "All OUs" is chosen. Committing any OU enables
		/// the object-type combo.
		/// </summary>
		private void comboBoxOUSelect_SelectionChangeCommitted(object sender, EventArgs e)
		{
			ComboBox cb		= sender as ComboBox;
			OuToInclude ou	= (OuToInclude)cb.SelectedItem;
			this.sOuToLoad	= ou.ToString();
			if (sOuToLoad == Globals.ALL_OUS_TEXT)
			{
				this.textBoxSearch.Enabled = true;
			}
			else
			{
				this.textBoxSearch.Enabled = false;
			}
			comboBoxDirectoryObjects.Enabled = true;
		}

		private void comboBoxUserType_SelectionChangeCommitted(object sender, EventArgs e)
		{
			ComboBox cb = sender as ComboBox;
			// SelectedItem is the boxed enum value added in the constructor, so it unboxes
			// directly.
			this.userTypeForExport = (UserTypeForExport)cb.SelectedItem;
		}

		/// <summary>
		/// Only the check-box column toggles. The grid is ReadOnly, so the bound item's Checked is
		/// flipped here directly and the labels are recounted from the list.
		/// </summary>
		private void dataGridViewDirectoryObjects_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.ColumnIndex == 0)
			{
				DataGridViewRow dataGridViewRow = this.dataGridViewDirectoryObjects.Rows[e.RowIndex];
				DirObjectToDisplay mtd = dataGridViewRow.DataBoundItem as DirObjectToDisplay;
				if (mtd.Checked == true)
				{
					mtd.Checked	= false;
				}
				else
				{
					mtd.Checked = true;
				}
				UpdateCountLabels();
			}
		}

		private void dataGridViewDirectoryObjects_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			// Passes copies of the form's location and size so the details window can place itself
			// relative to this form. A header has no entry to show.
			if (e.RowIndex < 0)
				return;
			DataGridViewRow dataGridViewRow				= this.dataGridViewDirectoryObjects.Rows[e.RowIndex];
			DirObjectToDisplay dirObjectToDisplay		= dataGridViewRow.DataBoundItem as DirObjectToDisplay;
			DirObjectToScan dirObjectToScan				= dirObjectToDisplay.DirectoryRecord;
			Point location								= new System.Drawing.Point(this.Location.X, this.Location.Y);
			Size size									= new System.Drawing.Size(this.Size.Width, this.Size.Height);
			ViewDetailsForm viewDetailsForm				= new ViewDetailsForm(ref dirObjectToScan, ref location, ref size);
			// Shown modally, so the main form waits until the details window closes.
			viewDetailsForm.ShowDialog();
		}

		private void buttonGo_Click(object sender, EventArgs e)
		{
			if (bgWorker_LoadDirectory.IsBusy || bgWorker_ExportDirectory.IsBusy)
				return;
			// Both error markers are cleared first. The missing-filename error is set before the
			// checked-entry test so that one click can show both markers together.
			this.errorProvider1.SetError(this.textBoxFilename,"");
			sExportFilename = this.textBoxFilename.Text;
			if (string.IsNullOrEmpty(sExportFilename))
			{
				this.errorProvider1.SetError(this.textBoxFilename, "Export filename is missing.");
			}

			// The export is blocked when no entry is checked or the filename is missing. Checking
			// stops at the first checked entry found.
			bool bExportOneOrMoreEntries = false;
			this.errorProvider1.SetError(this.dataGridViewDirectoryObjects, "");
			foreach(DirObjectToDisplay dirObject in dirObjectsToDisplayList)
			{
				if (dirObject.Checked)
				{
					bExportOneOrMoreEntries = true;
					break;
				}
			}
			if (!bExportOneOrMoreEntries)
			{
				this.errorProvider1.SetError(this.dataGridViewDirectoryObjects, "Must have at least one entry checked for export.");
				return;
			}
			if (string.IsNullOrEmpty(sExportFilename))
			{
				return;
			}

			// The indicators are shown here as well as in ExportDirectoryObjects; the inline path
			// hides them again before exporting.
			this.progressBarExportingDirectory.Value		  = 0;
			this.progressBarExportingDirectory.Enabled		  = this.progressBarExportingDirectory.Visible = true;
			this.labelExportingDirectory.Visible			  = this.labelExportingDirectory.Enabled = true;
			ExportDirectoryObjects(out strErrorMessage,bLoadDirectoryInBackground);
		}

		#endregion Main Form Control event handlers

		/// <summary>
		/// The combo is owner-drawn so each item's DN can be shown in toolTipOU while the list is
		/// open. Index -1 is drawn for the empty edit area, and index 0, "All OUs", never gets a DN
		/// tooltip.
		/// </summary>
		private void comboBoxOUSelect_DrawItem(object sender, DrawItemEventArgs e)
		{
			var box = (ComboBox)sender;

			if (e.Index >= 0)
			{
				var text = box.GetItemText(box.Items[e.Index]);

				e.DrawBackground();
				using (SolidBrush foreBrush = new SolidBrush(e.ForeColor))
					e.Graphics.DrawString(text, e.Font, foreBrush, e.Bounds);

				if (((e.State & DrawItemState.Selected) == DrawItemState.Selected) && (e.Index > 0) && box.DroppedDown)
				{
					try
					{
						var ou = (box.Items[e.Index] as OuToInclude);
						var tooltipText = string.Format("DN:   {0}", ou.DistinguishedName);
						// The tooltip is placed 60% of the way across the item, relative to the
						// combo: an item 483 pixels wide puts it about 289 pixels right of the
						// item's left edge, on the item's row.
						toolTipOU.Show(tooltipText, box, e.Bounds.X + (int)(e.Bounds.Width * 0.6), e.Bounds.Location.Y);
					}
					catch (Exception ex)
					{
						Trace.WriteLine("Error in comboBox1 tooltip: " + ex);
					}
				}
				else
				{
					toolTipOU.Hide(box);
				}
			}
			else
			{
				toolTipOU.Hide(box);
			}

			e.DrawFocusRectangle();
		}

		/// <summary>
		/// Closing the list triggers no DrawItem call that would hide the tooltip, so it is hidden
		/// here.
		/// </summary>
		private void comboBoxOUSelect_DropDownClosed(object sender, EventArgs e)
		{
			toolTipOU.Hide(comboBoxOUSelect);
		}
	}
}
