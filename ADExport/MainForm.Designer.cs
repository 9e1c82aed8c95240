namespace ADExport
{
	partial class MainForm
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.dataGridViewDirectoryObjects = new System.Windows.Forms.DataGridView();
			this.groupBoxDirectoryObjects = new System.Windows.Forms.GroupBox();
			this.labelExportingDirectory = new System.Windows.Forms.Label();
			this.progressBarExportingDirectory = new System.Windows.Forms.ProgressBar();
			this.buttonLoadDirectory = new System.Windows.Forms.Button();
			this.labelOUSelect = new System.Windows.Forms.Label();
			this.comboBoxOUSelect = new System.Windows.Forms.ComboBox();
			this.buttonCheckNone = new System.Windows.Forms.Button();
			this.buttonCheckAll = new System.Windows.Forms.Button();
			this.labelLoadingDirectory = new System.Windows.Forms.Label();
			this.progressBarLoadingDirectory = new System.Windows.Forms.ProgressBar();
			this.labelSelected = new System.Windows.Forms.Label();
			this.labelCount = new System.Windows.Forms.Label();
			this.textBoxSearch = new System.Windows.Forms.TextBox();
			this.labelSearch = new System.Windows.Forms.Label();
			this.comboBoxDirectoryObjects = new System.Windows.Forms.ComboBox();
			this.labelObjectSelect = new System.Windows.Forms.Label();
			this.groupBoxExportFile = new System.Windows.Forms.GroupBox();
			this.textBoxDefaultPassword = new System.Windows.Forms.TextBox();
			this.labelDefaultPassword = new System.Windows.Forms.Label();
			this.labelUserType = new System.Windows.Forms.Label();
			this.comboBoxUserType = new System.Windows.Forms.ComboBox();
			this.buttonBrowse = new System.Windows.Forms.Button();
			this.textBoxFilename = new System.Windows.Forms.TextBox();
			this.labelFilename = new System.Windows.Forms.Label();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonGo = new System.Windows.Forms.Button();
			this.bgWorker_LoadDirectory = new System.ComponentModel.BackgroundWorker();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.bgWorker_ExportDirectory = new System.ComponentModel.BackgroundWorker();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.toolTipOU = new System.Windows.Forms.ToolTip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewDirectoryObjects)).BeginInit();
			this.groupBoxDirectoryObjects.SuspendLayout();
			this.groupBoxExportFile.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
			this.SuspendLayout();
			// 
			// dataGridViewDirectoryObjects
			// 
			this.dataGridViewDirectoryObjects.AllowUserToAddRows = false;
			this.dataGridViewDirectoryObjects.AllowUserToDeleteRows = false;
			this.dataGridViewDirectoryObjects.AllowUserToResizeColumns = false;
			this.dataGridViewDirectoryObjects.AllowUserToResizeRows = false;
			this.dataGridViewDirectoryObjects.BackgroundColor = System.Drawing.SystemColors.Window;
			this.dataGridViewDirectoryObjects.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle1.Font = new System.Drawing.Font("Lucida Console", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dataGridViewDirectoryObjects.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			this.dataGridViewDirectoryObjects.ColumnHeadersVisible = false;
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Lucida Console", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dataGridViewDirectoryObjects.DefaultCellStyle = dataGridViewCellStyle2;
			this.dataGridViewDirectoryObjects.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
			this.dataGridViewDirectoryObjects.GridColor = System.Drawing.SystemColors.ControlLight;
			this.dataGridViewDirectoryObjects.Location = new System.Drawing.Point(20, 165);
			this.dataGridViewDirectoryObjects.Name = "dataGridViewDirectoryObjects";
			this.dataGridViewDirectoryObjects.ReadOnly = true;
			this.dataGridViewDirectoryObjects.RowHeadersVisible = false;
			dataGridViewCellStyle3.Font = new System.Drawing.Font("Lucida Console", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.dataGridViewDirectoryObjects.RowsDefaultCellStyle = dataGridViewCellStyle3;
			this.dataGridViewDirectoryObjects.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.dataGridViewDirectoryObjects.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dataGridViewDirectoryObjects.Size = new System.Drawing.Size(588, 338);
			this.dataGridViewDirectoryObjects.TabIndex = 4;
			this.dataGridViewDirectoryObjects.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewDirectoryObjects_CellDoubleClick);
			this.dataGridViewDirectoryObjects.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dataGridViewDirectoryObjects_DataBindingComplete);
			this.dataGridViewDirectoryObjects.SelectionChanged += new System.EventHandler(this.dataGridViewDirectoryObjects_SelectionChanged);
			// 
			// groupBoxDirectoryObjects
			// 
			this.groupBoxDirectoryObjects.Controls.Add(this.labelExportingDirectory);
			this.groupBoxDirectoryObjects.Controls.Add(this.progressBarExportingDirectory);
			this.groupBoxDirectoryObjects.Controls.Add(this.buttonLoadDirectory);
			this.groupBoxDirectoryObjects.Controls.Add(this.labelOUSelect);
			this.groupBoxDirectoryObjects.Controls.Add(this.comboBoxOUSelect);
			this.groupBoxDirectoryObjects.Controls.Add(this.buttonCheckNone);
			this.groupBoxDirectoryObjects.Controls.Add(this.buttonCheckAll);
			this.groupBoxDirectoryObjects.Controls.Add(this.labelLoadingDirectory);
			this.groupBoxDirectoryObjects.Controls.Add(this.progressBarLoadingDirectory);
			this.groupBoxDirectoryObjects.Controls.Add(this.labelSelected);
			this.groupBoxDirectoryObjects.Controls.Add(this.labelCount);
			this.groupBoxDirectoryObjects.Controls.Add(this.textBoxSearch);
			this.groupBoxDirectoryObjects.Controls.Add(this.labelSearch);
			this.groupBoxDirectoryObjects.Controls.Add(this.comboBoxDirectoryObjects);
			this.groupBoxDirectoryObjects.Controls.Add(this.labelObjectSelect);
			this.groupBoxDirectoryObjects.Controls.Add(this.dataGridViewDirectoryObjects);
			this.groupBoxDirectoryObjects.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.groupBoxDirectoryObjects.Location = new System.Drawing.Point(12, 12);
			this.groupBoxDirectoryObjects.Name = "groupBoxDirectoryObjects";
			this.groupBoxDirectoryObjects.Size = new System.Drawing.Size(635, 598);
			this.groupBoxDirectoryObjects.TabIndex = 10;
			this.groupBoxDirectoryObjects.TabStop = false;
			this.groupBoxDirectoryObjects.Text = "Directory Browser";
			// 
			// labelExportingDirectory
			// 
			this.labelExportingDirectory.AutoSize = true;
			this.labelExportingDirectory.Location = new System.Drawing.Point(271, 541);
			this.labelExportingDirectory.Name = "labelExportingDirectory";
			this.labelExportingDirectory.Size = new System.Drawing.Size(125, 13);
			this.labelExportingDirectory.TabIndex = 28;
			this.labelExportingDirectory.Text = "Exporting Checked Items";
			// 
			// progressBarExportingDirectory
			// 
			this.progressBarExportingDirectory.Location = new System.Drawing.Point(271, 565);
			this.progressBarExportingDirectory.Name = "progressBarExportingDirectory";
			this.progressBarExportingDirectory.Size = new System.Drawing.Size(337, 23);
			this.progressBarExportingDirectory.TabIndex = 27;
			// 
			// buttonLoadDirectory
			// 
			this.buttonLoadDirectory.Location = new System.Drawing.Point(125, 136);
			this.buttonLoadDirectory.Name = "buttonLoadDirectory";
			this.buttonLoadDirectory.Size = new System.Drawing.Size(75, 23);
			this.buttonLoadDirectory.TabIndex = 3;
			this.buttonLoadDirectory.Text = "Load";
			this.buttonLoadDirectory.UseVisualStyleBackColor = true;
			this.buttonLoadDirectory.Click += new System.EventHandler(this.buttonLoadDirectory_Click);
			// 
			// labelOUSelect
			// 
			this.labelOUSelect.AutoSize = true;
			this.labelOUSelect.Location = new System.Drawing.Point(41, 41);
			this.labelOUSelect.Name = "labelOUSelect";
			this.labelOUSelect.Size = new System.Drawing.Size(75, 13);
			this.labelOUSelect.TabIndex = 25;
			this.labelOUSelect.Text = "OU to Display:";
			// 
			// comboBoxOUSelect
			// 
			this.comboBoxOUSelect.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.comboBoxOUSelect.Font = new System.Drawing.Font("Lucida Sans Unicode", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.comboBoxOUSelect.FormattingEnabled = true;
			this.comboBoxOUSelect.Location = new System.Drawing.Point(125, 38);
			this.comboBoxOUSelect.MaxDropDownItems = 30;
			this.comboBoxOUSelect.Name = "comboBoxOUSelect";
			this.comboBoxOUSelect.Size = new System.Drawing.Size(483, 25);
			this.comboBoxOUSelect.TabIndex = 0;
			this.comboBoxOUSelect.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.comboBoxOUSelect_DrawItem);
			this.comboBoxOUSelect.SelectionChangeCommitted += new System.EventHandler(this.comboBoxOUSelect_SelectionChangeCommitted);
			this.comboBoxOUSelect.DropDownClosed += new System.EventHandler(this.comboBoxOUSelect_DropDownClosed);
			// 
			// buttonCheckNone
			// 
			this.buttonCheckNone.Location = new System.Drawing.Point(19, 569);
			this.buttonCheckNone.Name = "buttonCheckNone";
			this.buttonCheckNone.Size = new System.Drawing.Size(148, 23);
			this.buttonCheckNone.TabIndex = 23;
			this.buttonCheckNone.Text = "Check None";
			this.buttonCheckNone.UseVisualStyleBackColor = true;
			this.buttonCheckNone.Click += new System.EventHandler(this.buttonCheckNone_Click);
			// 
			// buttonCheckAll
			// 
			this.buttonCheckAll.Location = new System.Drawing.Point(20, 541);
			this.buttonCheckAll.Name = "buttonCheckAll";
			this.buttonCheckAll.Size = new System.Drawing.Size(147, 23);
			this.buttonCheckAll.TabIndex = 22;
			this.buttonCheckAll.Text = "Check All";
			this.buttonCheckAll.UseVisualStyleBackColor = true;
			this.buttonCheckAll.Click += new System.EventHandler(this.buttonCheckAll_Click);
			// 
			// labelLoadingDirectory
			// 
			this.labelLoadingDirectory.AutoSize = true;
			this.labelLoadingDirectory.Location = new System.Drawing.Point(291, 109);
			this.labelLoadingDirectory.Name = "labelLoadingDirectory";
			this.labelLoadingDirectory.Size = new System.Drawing.Size(90, 13);
			this.labelLoadingDirectory.TabIndex = 21;
			this.labelLoadingDirectory.Text = "Loading Directory";
			// 
			// progressBarLoadingDirectory
			// 
			this.progressBarLoadingDirectory.Location = new System.Drawing.Point(294, 126);
			this.progressBarLoadingDirectory.Name = "progressBarLoadingDirectory";
			this.progressBarLoadingDirectory.Size = new System.Drawing.Size(314, 23);
			this.progressBarLoadingDirectory.TabIndex = 20;
			// 
			// labelSelected
			// 
			this.labelSelected.AutoSize = true;
			this.labelSelected.Location = new System.Drawing.Point(134, 506);
			this.labelSelected.Name = "labelSelected";
			this.labelSelected.Size = new System.Drawing.Size(53, 13);
			this.labelSelected.TabIndex = 17;
			this.labelSelected.Text = "Checked:";
			// 
			// labelCount
			// 
			this.labelCount.AutoSize = true;
			this.labelCount.Location = new System.Drawing.Point(27, 506);
			this.labelCount.Name = "labelCount";
			this.labelCount.Size = new System.Drawing.Size(38, 13);
			this.labelCount.TabIndex = 16;
			this.labelCount.Text = "Count:";
			// 
			// textBoxSearch
			// 
			this.textBoxSearch.Location = new System.Drawing.Point(125, 65);
			this.textBoxSearch.Name = "textBoxSearch";
			this.textBoxSearch.Size = new System.Drawing.Size(338, 20);
			this.textBoxSearch.TabIndex = 1;
			// 
			// labelSearch
			// 
			this.labelSearch.AutoSize = true;
			this.labelSearch.Location = new System.Drawing.Point(16, 68);
			this.labelSearch.Name = "labelSearch";
			this.labelSearch.Size = new System.Drawing.Size(100, 13);
			this.labelSearch.TabIndex = 12;
			this.labelSearch.Text = "DN Text to Include:";
			this.labelSearch.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// comboBoxDirectoryObjects
			// 
			this.comboBoxDirectoryObjects.FormattingEnabled = true;
			this.comboBoxDirectoryObjects.Location = new System.Drawing.Point(125, 101);
			this.comboBoxDirectoryObjects.Name = "comboBoxDirectoryObjects";
			this.comboBoxDirectoryObjects.Size = new System.Drawing.Size(98, 21);
			this.comboBoxDirectoryObjects.TabIndex = 2;
			this.comboBoxDirectoryObjects.SelectionChangeCommitted += new System.EventHandler(this.comboBoxDirectoryObjects_SelectionChangeCommitted);
			// 
			// labelObjectSelect
			// 
			this.labelObjectSelect.AutoSize = true;
			this.labelObjectSelect.Location = new System.Drawing.Point(17, 104);
			this.labelObjectSelect.Name = "labelObjectSelect";
			this.labelObjectSelect.Size = new System.Drawing.Size(102, 13);
			this.labelObjectSelect.TabIndex = 10;
			this.labelObjectSelect.Text = "Object(s) to Include:";
			this.labelObjectSelect.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// groupBoxExportFile
			// 
			this.groupBoxExportFile.Controls.Add(this.textBoxDefaultPassword);
			this.groupBoxExportFile.Controls.Add(this.labelDefaultPassword);
			this.groupBoxExportFile.Controls.Add(this.labelUserType);
			this.groupBoxExportFile.Controls.Add(this.comboBoxUserType);
			this.groupBoxExportFile.Controls.Add(this.buttonBrowse);
			this.groupBoxExportFile.Controls.Add(this.textBoxFilename);
			this.groupBoxExportFile.Controls.Add(this.labelFilename);
			this.groupBoxExportFile.Location = new System.Drawing.Point(12, 634);
			this.groupBoxExportFile.Name = "groupBoxExportFile";
			this.groupBoxExportFile.Size = new System.Drawing.Size(635, 105);
			this.groupBoxExportFile.TabIndex = 11;
			this.groupBoxExportFile.TabStop = false;
			this.groupBoxExportFile.Text = "Export File Settings";
			// 
			// textBoxDefaultPassword
			// 
			this.textBoxDefaultPassword.Location = new System.Drawing.Point(424, 74);
			this.textBoxDefaultPassword.Name = "textBoxDefaultPassword";
			this.textBoxDefaultPassword.Size = new System.Drawing.Size(162, 20);
			this.textBoxDefaultPassword.TabIndex = 2;
			// 
			// labelDefaultPassword
			// 
			this.labelDefaultPassword.AutoSize = true;
			this.labelDefaultPassword.Location = new System.Drawing.Point(324, 77);
			this.labelDefaultPassword.Name = "labelDefaultPassword";
			this.labelDefaultPassword.Size = new System.Drawing.Size(93, 13);
			this.labelDefaultPassword.TabIndex = 5;
			this.labelDefaultPassword.Text = "Default Password:";
			this.labelDefaultPassword.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// labelUserType
			// 
			this.labelUserType.AutoSize = true;
			this.labelUserType.Location = new System.Drawing.Point(16, 77);
			this.labelUserType.Name = "labelUserType";
			this.labelUserType.Size = new System.Drawing.Size(59, 13);
			this.labelUserType.TabIndex = 4;
			this.labelUserType.Text = "User Type:";
			this.labelUserType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// comboBoxUserType
			// 
			this.comboBoxUserType.FormattingEnabled = true;
			this.comboBoxUserType.Location = new System.Drawing.Point(81, 74);
			this.comboBoxUserType.Name = "comboBoxUserType";
			this.comboBoxUserType.Size = new System.Drawing.Size(121, 21);
			this.comboBoxUserType.TabIndex = 1;
			this.comboBoxUserType.SelectionChangeCommitted += new System.EventHandler(this.comboBoxUserType_SelectionChangeCommitted);
			// 
			// buttonBrowse
			// 
			this.buttonBrowse.Location = new System.Drawing.Point(511, 37);
			this.buttonBrowse.Name = "buttonBrowse";
			this.buttonBrowse.Size = new System.Drawing.Size(75, 23);
			this.buttonBrowse.TabIndex = 2;
			this.buttonBrowse.Text = "Browse";
			this.buttonBrowse.UseVisualStyleBackColor = true;
			this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
			// 
			// textBoxFilename
			// 
			this.textBoxFilename.Location = new System.Drawing.Point(81, 37);
			this.textBoxFilename.Name = "textBoxFilename";
			this.textBoxFilename.Size = new System.Drawing.Size(406, 20);
			this.textBoxFilename.TabIndex = 0;
			// 
			// labelFilename
			// 
			this.labelFilename.AutoSize = true;
			this.labelFilename.Location = new System.Drawing.Point(21, 40);
			this.labelFilename.Name = "labelFilename";
			this.labelFilename.Size = new System.Drawing.Size(54, 13);
			this.labelFilename.TabIndex = 0;
			this.labelFilename.Text = "Fiilename:";
			this.labelFilename.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(56, 754);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 12;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonGo
			// 
			this.buttonGo.Location = new System.Drawing.Point(523, 754);
			this.buttonGo.Name = "buttonGo";
			this.buttonGo.Size = new System.Drawing.Size(75, 23);
			this.buttonGo.TabIndex = 0;
			this.buttonGo.Text = "Begin Export";
			this.buttonGo.UseVisualStyleBackColor = true;
			this.buttonGo.Click += new System.EventHandler(this.buttonGo_Click);
			// 
			// bgWorker_LoadDirectory
			// 
			this.bgWorker_LoadDirectory.WorkerReportsProgress = true;
			this.bgWorker_LoadDirectory.WorkerSupportsCancellation = true;
			this.bgWorker_LoadDirectory.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorker_LoadDirectory_DoWork);
			this.bgWorker_LoadDirectory.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bgWorker_LoadDirectory_ProgressChanged);
			this.bgWorker_LoadDirectory.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgWorker_LoadDirectory_RunWorkerCompleted);
			// 
			// buttonHelp
			// 
			this.buttonHelp.Location = new System.Drawing.Point(430, 754);
			this.buttonHelp.Name = "buttonHelp";
			this.buttonHelp.Size = new System.Drawing.Size(75, 23);
			this.buttonHelp.TabIndex = 14;
			this.buttonHelp.Text = "Help";
			this.buttonHelp.UseVisualStyleBackColor = true;
			this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
			// 
			// bgWorker_ExportDirectory
			// 
			this.bgWorker_ExportDirectory.WorkerReportsProgress = true;
			this.bgWorker_ExportDirectory.WorkerSupportsCancellation = true;
			this.bgWorker_ExportDirectory.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorker_ExportDirectory_DoWork);
			this.bgWorker_ExportDirectory.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bgWorker_ExportDirectory_ProgressChanged);
			this.bgWorker_ExportDirectory.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgWorker_ExportDirectory_RunWorkerCompleted);
			// 
			// errorProvider1
			// 
			this.errorProvider1.ContainerControl = this;
			// 
			// toolTip
			// 
			this.toolTip.BackColor = System.Drawing.Color.Yellow;
			// 
			// toolTipOU
			// 
			this.toolTipOU.BackColor = System.Drawing.Color.Gold;
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(659, 789);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonGo);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.groupBoxExportFile);
			this.Controls.Add(this.groupBoxDirectoryObjects);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "MainForm";
			this.Text = "Ralrevio Systems AD Export Tool";
			this.Load += new System.EventHandler(this.MainForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewDirectoryObjects)).EndInit();
			this.groupBoxDirectoryObjects.ResumeLayout(false);
			this.groupBoxDirectoryObjects.PerformLayout();
			this.groupBoxExportFile.ResumeLayout(false);
			this.groupBoxExportFile.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		private System.Windows.Forms.DataGridView dataGridViewDirectoryObjects;
		private System.Windows.Forms.GroupBox groupBoxDirectoryObjects;
		private System.Windows.Forms.ComboBox comboBoxDirectoryObjects;
		private System.Windows.Forms.Label labelObjectSelect;
		private System.Windows.Forms.GroupBox groupBoxExportFile;
		private System.Windows.Forms.TextBox textBoxSearch;
		private System.Windows.Forms.Label labelSearch;
		private System.Windows.Forms.Label labelSelected;
		private System.Windows.Forms.Label labelCount;
		private System.Windows.Forms.Button buttonBrowse;
		private System.Windows.Forms.TextBox textBoxFilename;
		private System.Windows.Forms.Label labelFilename;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonGo;
		private System.ComponentModel.BackgroundWorker bgWorker_LoadDirectory;
		private System.Windows.Forms.Label labelLoadingDirectory;
		private System.Windows.Forms.ProgressBar progressBarLoadingDirectory;
		private System.Windows.Forms.TextBox textBoxDefaultPassword;
		private System.Windows.Forms.Label labelDefaultPassword;
		private System.Windows.Forms.Label labelUserType;
		private System.Windows.Forms.ComboBox comboBoxUserType;
		private System.Windows.Forms.Button buttonCheckNone;
		private System.Windows.Forms.Button buttonCheckAll;
		private System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.Label labelOUSelect;
		private System.Windows.Forms.ComboBox comboBoxOUSelect;
		private System.Windows.Forms.Button buttonLoadDirectory;
		private System.ComponentModel.BackgroundWorker bgWorker_ExportDirectory;
		private System.Windows.Forms.Label labelExportingDirectory;
		private System.Windows.Forms.ProgressBar progressBarExportingDirectory;
		private System.Windows.Forms.ErrorProvider errorProvider1;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.ToolTip toolTipOU;
	}
}
