namespace ADExport
{
    partial class ViewDetailsForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewDetailsForm));
            this.buttonClose = new System.Windows.Forms.Button();
            this.labelObjectType = new System.Windows.Forms.Label();
            this.labelName = new System.Windows.Forms.Label();
            this.labelDN = new System.Windows.Forms.Label();
            this.labelFirstName = new System.Windows.Forms.Label();
            this.labelLastName = new System.Windows.Forms.Label();
            this.labelsAMAccountName = new System.Windows.Forms.Label();
            this.groupBoxDetails = new System.Windows.Forms.GroupBox();
            this.labelWait = new System.Windows.Forms.Label();
            this.labelMemberCount = new System.Windows.Forms.Label();
            this.listViewMembers = new System.Windows.Forms.ListView();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.listViewMemberOf = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.textBoxEmailAddress = new System.Windows.Forms.TextBox();
            this.textBoxsAMAccountName = new System.Windows.Forms.TextBox();
            this.textBoxLastName = new System.Windows.Forms.TextBox();
            this.textBoxFirstName = new System.Windows.Forms.TextBox();
            this.textBoxDN = new System.Windows.Forms.TextBox();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.labelMembers = new System.Windows.Forms.Label();
            this.MemberOf = new System.Windows.Forms.Label();
            this.labelSMTPAddress = new System.Windows.Forms.Label();
            this.labelObjectTypeText = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.groupBoxDetails.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonClose
            // 
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Location = new System.Drawing.Point(680, 492);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 23);
            this.buttonClose.TabIndex = 0;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // labelObjectType
            // 
            this.labelObjectType.AutoSize = true;
            this.labelObjectType.Location = new System.Drawing.Point(20, 41);
            this.labelObjectType.Name = "labelObjectType";
            this.labelObjectType.Size = new System.Drawing.Size(68, 13);
            this.labelObjectType.TabIndex = 1;
            this.labelObjectType.Text = "Object Type:";
            this.labelObjectType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelName
            // 
            this.labelName.AutoSize = true;
            this.labelName.Location = new System.Drawing.Point(85, 23);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(38, 13);
            this.labelName.TabIndex = 3;
            this.labelName.Text = "Name:";
            this.labelName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelDN
            // 
            this.labelDN.AutoSize = true;
            this.labelDN.Location = new System.Drawing.Point(19, 51);
            this.labelDN.Name = "labelDN";
            this.labelDN.Size = new System.Drawing.Size(104, 13);
            this.labelDN.TabIndex = 4;
            this.labelDN.Text = "Distinguished Name:";
            this.labelDN.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelFirstName
            // 
            this.labelFirstName.AutoSize = true;
            this.labelFirstName.Location = new System.Drawing.Point(63, 79);
            this.labelFirstName.Name = "labelFirstName";
            this.labelFirstName.Size = new System.Drawing.Size(60, 13);
            this.labelFirstName.TabIndex = 5;
            this.labelFirstName.Text = "First Name:";
            this.labelFirstName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelLastName
            // 
            this.labelLastName.AutoSize = true;
            this.labelLastName.Location = new System.Drawing.Point(62, 107);
            this.labelLastName.Name = "labelLastName";
            this.labelLastName.Size = new System.Drawing.Size(61, 13);
            this.labelLastName.TabIndex = 6;
            this.labelLastName.Text = "Last Name:";
            this.labelLastName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelsAMAccountName
            // 
            this.labelsAMAccountName.AutoSize = true;
            this.labelsAMAccountName.Location = new System.Drawing.Point(30, 135);
            this.labelsAMAccountName.Name = "labelsAMAccountName";
            this.labelsAMAccountName.Size = new System.Drawing.Size(93, 13);
            this.labelsAMAccountName.TabIndex = 7;
            this.labelsAMAccountName.Text = "sAMAccoutName:";
            this.labelsAMAccountName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBoxDetails
            // 
            this.groupBoxDetails.Controls.Add(this.labelMemberCount);
            this.groupBoxDetails.Controls.Add(this.listViewMembers);
            this.groupBoxDetails.Controls.Add(this.listViewMemberOf);
            this.groupBoxDetails.Controls.Add(this.textBoxEmailAddress);
            this.groupBoxDetails.Controls.Add(this.textBoxsAMAccountName);
            this.groupBoxDetails.Controls.Add(this.textBoxLastName);
            this.groupBoxDetails.Controls.Add(this.textBoxFirstName);
            this.groupBoxDetails.Controls.Add(this.textBoxDN);
            this.groupBoxDetails.Controls.Add(this.textBoxName);
            this.groupBoxDetails.Controls.Add(this.labelMembers);
            this.groupBoxDetails.Controls.Add(this.MemberOf);
            this.groupBoxDetails.Controls.Add(this.labelSMTPAddress);
            this.groupBoxDetails.Controls.Add(this.labelFirstName);
            this.groupBoxDetails.Controls.Add(this.labelsAMAccountName);
            this.groupBoxDetails.Controls.Add(this.labelName);
            this.groupBoxDetails.Controls.Add(this.labelLastName);
            this.groupBoxDetails.Controls.Add(this.labelDN);
            this.groupBoxDetails.Location = new System.Drawing.Point(21, 80);
            this.groupBoxDetails.Name = "groupBoxDetails";
            this.groupBoxDetails.Size = new System.Drawing.Size(734, 406);
            this.groupBoxDetails.TabIndex = 8;
            this.groupBoxDetails.TabStop = false;
            this.groupBoxDetails.Text = "Record Details";
            // 
            // labelWait
            // 
            this.labelWait.AutoSize = true;
            this.labelWait.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.labelWait.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.labelWait.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelWait.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.labelWait.Location = new System.Drawing.Point(261, 38);
            this.labelWait.Name = "labelWait";
            this.labelWait.Size = new System.Drawing.Size(253, 18);
            this.labelWait.TabIndex = 20;
            this.labelWait.Text = "Enumerating Group - Please Wait . . .";
            // 
            // labelMemberCount
            // 
            this.labelMemberCount.AutoSize = true;
            this.labelMemberCount.Location = new System.Drawing.Point(129, 382);
            this.labelMemberCount.Name = "labelMemberCount";
            this.labelMemberCount.Size = new System.Drawing.Size(38, 13);
            this.labelMemberCount.TabIndex = 19;
            this.labelMemberCount.Text = "Count:";
            this.labelMemberCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // listViewMembers
            // 
            this.listViewMembers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader2});
            this.listViewMembers.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewMembers.Location = new System.Drawing.Point(129, 292);
            this.listViewMembers.Name = "listViewMembers";
            this.listViewMembers.Size = new System.Drawing.Size(599, 83);
            this.listViewMembers.TabIndex = 18;
            this.listViewMembers.UseCompatibleStateImageBehavior = false;
            this.listViewMembers.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Width = 600;
            // 
            // listViewMemberOf
            // 
            this.listViewMemberOf.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.listViewMemberOf.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewMemberOf.Location = new System.Drawing.Point(129, 200);
            this.listViewMemberOf.Name = "listViewMemberOf";
            this.listViewMemberOf.Size = new System.Drawing.Size(599, 83);
            this.listViewMemberOf.TabIndex = 17;
            this.listViewMemberOf.UseCompatibleStateImageBehavior = false;
            this.listViewMemberOf.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Width = 600;
            // 
            // textBoxEmailAddress
            // 
            this.textBoxEmailAddress.Location = new System.Drawing.Point(129, 158);
            this.textBoxEmailAddress.Name = "textBoxEmailAddress";
            this.textBoxEmailAddress.ReadOnly = true;
            this.textBoxEmailAddress.Size = new System.Drawing.Size(599, 20);
            this.textBoxEmailAddress.TabIndex = 16;
            // 
            // textBoxsAMAccountName
            // 
            this.textBoxsAMAccountName.Location = new System.Drawing.Point(129, 132);
            this.textBoxsAMAccountName.Name = "textBoxsAMAccountName";
            this.textBoxsAMAccountName.ReadOnly = true;
            this.textBoxsAMAccountName.Size = new System.Drawing.Size(599, 20);
            this.textBoxsAMAccountName.TabIndex = 15;
            // 
            // textBoxLastName
            // 
            this.textBoxLastName.Location = new System.Drawing.Point(129, 100);
            this.textBoxLastName.Name = "textBoxLastName";
            this.textBoxLastName.ReadOnly = true;
            this.textBoxLastName.Size = new System.Drawing.Size(599, 20);
            this.textBoxLastName.TabIndex = 14;
            // 
            // textBoxFirstName
            // 
            this.textBoxFirstName.Location = new System.Drawing.Point(129, 74);
            this.textBoxFirstName.Name = "textBoxFirstName";
            this.textBoxFirstName.ReadOnly = true;
            this.textBoxFirstName.Size = new System.Drawing.Size(599, 20);
            this.textBoxFirstName.TabIndex = 13;
            // 
            // textBoxDN
            // 
            this.textBoxDN.Location = new System.Drawing.Point(129, 48);
            this.textBoxDN.Name = "textBoxDN";
            this.textBoxDN.ReadOnly = true;
            this.textBoxDN.Size = new System.Drawing.Size(599, 20);
            this.textBoxDN.TabIndex = 12;
            // 
            // textBoxName
            // 
            this.textBoxName.Location = new System.Drawing.Point(129, 20);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.ReadOnly = true;
            this.textBoxName.Size = new System.Drawing.Size(599, 20);
            this.textBoxName.TabIndex = 11;
            // 
            // labelMembers
            // 
            this.labelMembers.AutoSize = true;
            this.labelMembers.Location = new System.Drawing.Point(23, 292);
            this.labelMembers.Name = "labelMembers";
            this.labelMembers.Size = new System.Drawing.Size(103, 13);
            this.labelMembers.TabIndex = 10;
            this.labelMembers.Text = "Members (flattened):";
            this.labelMembers.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // MemberOf
            // 
            this.MemberOf.AutoSize = true;
            this.MemberOf.Location = new System.Drawing.Point(61, 200);
            this.MemberOf.Name = "MemberOf";
            this.MemberOf.Size = new System.Drawing.Size(62, 13);
            this.MemberOf.TabIndex = 9;
            this.MemberOf.Text = "Member Of:";
            this.MemberOf.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelSMTPAddress
            // 
            this.labelSMTPAddress.AutoSize = true;
            this.labelSMTPAddress.Location = new System.Drawing.Point(88, 163);
            this.labelSMTPAddress.Name = "labelSMTPAddress";
            this.labelSMTPAddress.Size = new System.Drawing.Size(35, 13);
            this.labelSMTPAddress.TabIndex = 8;
            this.labelSMTPAddress.Text = "Email:";
            this.labelSMTPAddress.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelObjectTypeText
            // 
            this.labelObjectTypeText.AutoSize = true;
            this.labelObjectTypeText.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelObjectTypeText.Location = new System.Drawing.Point(95, 38);
            this.labelObjectTypeText.Name = "labelObjectTypeText";
            this.labelObjectTypeText.Size = new System.Drawing.Size(52, 18);
            this.labelObjectTypeText.TabIndex = 9;
            this.labelObjectTypeText.Text = "XXXX";
            // 
            // toolTip
            // 
            this.toolTip.BackColor = System.Drawing.Color.Yellow;
            // 
            // ViewDetailsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(783, 527);
            this.Controls.Add(this.labelWait);
            this.Controls.Add(this.labelObjectTypeText);
            this.Controls.Add(this.groupBoxDetails);
            this.Controls.Add(this.labelObjectType);
            this.Controls.Add(this.buttonClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ViewDetailsForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "AD Export - View Details";
            this.Load += new System.EventHandler(this.ViewDetailsForm_Load);
            this.Shown += new System.EventHandler(this.ViewDetailsForm_Shown);
            this.groupBoxDetails.ResumeLayout(false);
            this.groupBoxDetails.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Label labelObjectType;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.Label labelDN;
        private System.Windows.Forms.Label labelFirstName;
        private System.Windows.Forms.Label labelLastName;
        private System.Windows.Forms.Label labelsAMAccountName;
        private System.Windows.Forms.GroupBox groupBoxDetails;
        private System.Windows.Forms.ListView listViewMemberOf;
        private System.Windows.Forms.TextBox textBoxEmailAddress;
        private System.Windows.Forms.TextBox textBoxsAMAccountName;
        private System.Windows.Forms.TextBox textBoxLastName;
        private System.Windows.Forms.TextBox textBoxFirstName;
        private System.Windows.Forms.TextBox textBoxDN;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.Label labelMembers;
        private System.Windows.Forms.Label MemberOf;
        private System.Windows.Forms.Label labelSMTPAddress;
        private System.Windows.Forms.Label labelObjectTypeText;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ListView listViewMembers;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Label labelMemberCount;
        private System.Windows.Forms.Label labelWait;
    }
}
