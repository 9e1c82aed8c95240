using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.DirectoryServices;

namespace ADExport
{
    public partial class ViewDetailsForm : Form
    {
        /// <summary>
        /// These are static so the last position and size outlive the window and are reused the
        /// next time any details window opens.
        /// </summary>
        public static Point currentLocation;
        public static Size currentSize;

        public Point parentLocation;
        public Size parentSize;
        public DirObjectToScan myDirObject;


        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="dirObjectToScan"> The directory object to display</param>
        /// <param name="myLocation">The parent form's location</param>
        /// <param name="mySize">The parent form's size</param>
        public ViewDetailsForm(ref DirObjectToScan dirObjectToScan,ref Point myLocation, ref Size mySize)
        {
            myDirObject = dirObjectToScan;

            parentLocation = myLocation;
            parentSize = mySize;

            InitializeComponent();

            // Focusing the Close button keeps the lists from holding focus when the window opens.
            this.ActiveControl = this.buttonClose; // This should deal with the .ToString() of focused list boxes showing up
        }

        /// <summary>
        /// When user clicks on close
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonClose_Click(object sender, EventArgs e)
        {
            // Get the new form's location and size to preserve it for the next open
            currentLocation = this.Location;
            // Saving position and size here means they are kept only when Close is clicked; the
            // same button is the cancel button, so Escape goes through here too.
            currentSize = this.Size;

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Form loading event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ViewDetailsForm_Load(object sender, EventArgs e)
        {
            int maxX;
            int maxY;

            // Remember the position of the last time this window was opened

            // Make it stay on the screen.  This assumes that the screen 0,0 is the upper
            // left corner of a screen and not part of a configuration

            // Is the location not set?
            if (currentLocation.X == 0 && currentLocation.Y == 0)
            {
                // Only the right and bottom edges are tracked, so this is the bottom-right corner
                // of all screens measured from 0,0.
                Rectangle maxSize = new Rectangle(0, 0, 0, 0);

                // Find out how big all of the screens fit together.
                for (int i = Screen.AllScreens.GetLowerBound(0); i <= Screen.AllScreens.GetUpperBound(0); i++)
                {
                    Screen thisScreen = Screen.AllScreens[i];

                    if( thisScreen.Bounds.Right > maxSize.Width)
                        maxSize.Width = Screen.AllScreens[i].Bounds.Right;

                    if (thisScreen.Bounds.Bottom > maxSize.Height)
                        maxSize.Height = thisScreen.Bounds.Bottom;
                }



                // The max X is the center of the main window
                maxX = parentLocation.X + (parentSize.Width / 2);

                // If it is in any overlap area, center it back in the middle X of the parent
                if (maxX + this.Size.Width > maxSize.Width)
                    maxX = maxX - (this.Size.Width / 2);

                // If it is off on the left, put it back
                if (maxX < 0)
                    maxX = 100;

                // The max Y is the top of the main window minus half its height
                maxY = parentLocation.Y - (parentSize.Height / 2);

                // Take out the part off the bottom of the screen
                if (maxY + this.Size.Height > maxSize.Height)
                    maxY = maxY - (this.Size.Height / 2);

                // If it is off on the top, put it back
                if (maxY < 0)
                    maxY = 100;

                // A location of exactly 0,0 is read as never set, so a window last closed at 0,0
                // is placed again from the parent.
                currentLocation.X = maxX;
                currentLocation.Y = maxY;
                currentSize = this.Size;
            }

            this.Location = new Point(currentLocation.X, currentLocation.Y);
            this.Size = new Size(currentSize.Width, currentSize.Height);

            // Any type other than Group, Both included, is shown as a user, and the member
            // controls are hidden.
            if (myDirObject.ObjectType == DirObjectType.Group)
            {
                labelObjectTypeText.Text = "GROUP";
            }
            else
            {
                labelObjectTypeText.Text = "USER";
                labelMembers.Visible = false;
                listViewMembers.Visible = false;
                labelMemberCount.Visible = false;
            }

            // Each field with no value has its label and box hidden rather than left blank.
            DisplayData(ref labelName, ref textBoxName, myDirObject.Name);
            DisplayData(ref labelDN, ref textBoxDN, myDirObject.DistinguishedName);
            DisplayData(ref labelFirstName, ref textBoxFirstName, myDirObject.FirstName);
            DisplayData(ref labelLastName, ref textBoxLastName, myDirObject.LastName);
            DisplayData(ref labelsAMAccountName, ref textBoxsAMAccountName, myDirObject.SamAccountName);
            DisplayData(ref labelSMTPAddress, ref textBoxEmailAddress, myDirObject.SMTPAddress);


            foreach (string mem in myDirObject.MemberOf)
                listViewMemberOf.Items.Add(mem);

            SetToolTips();




        }//end of method




        /// <summary>
        /// Method to display the data or make the label invisible
        /// </summary>
        /// <param name="theLabel">The label</param>
        /// <param name="theTextBox">The text box</param>
        /// <param name="sData">The data to enter in the box</param>
        public void DisplayData(ref Label theLabel, ref TextBox theTextBox, string sData)
        {
            // Null and empty strings are treated the same and both hide the pair.
            if (String.IsNullOrEmpty(sData))
            {
                theLabel.Visible = false;
                theTextBox.Visible = false;
                return;
            }

            theLabel.Visible = true;
            theTextBox.Visible = true;
            theTextBox.Text = sData;
        }//End of method

        /// <summary>
        /// Sets the ToolTip text for the name controls on the form
        /// </summary>
        public void SetToolTips()
        {
            toolTip.SetToolTip(this.textBoxName, "Name of the entry.");
            toolTip.SetToolTip(this.labelName, toolTip.GetToolTip(this.textBoxName));
        }//End of method

        /// <summary>
        /// Method to fetch the member names in a group.  It enumerates the members of the
        /// group into a temp List and connects the list to the dirObject.
        /// It enumerates all of the groups under the group passed in
        /// so is is very lengthy
        /// </summary>
        public void FetchMembers()
        {
            List<DirObjectToScan> myListMembers = new List<DirObjectToScan>();
            String sErrorMessage = "";

            // Members are fetched only while the list is empty; a group already filled is not
            // queried again.
            if (myDirObject.Members.Count <= 0)
            {
                // The group has not been expanded so enumerate it
                // Get the distinguished name member and the members of the group
                if (!Shared.GroupEnumerator(myDirObject.Domain, // The domain is supposed to be the DNS form at this time                                    
                                myDirObject.DistinguishedName,
                                ref myListMembers,
                                out sErrorMessage))
                {
                    // On failure the error is shown, but the list returned by the call is still
                    // stored as the members.
                    MessageBox.Show(sErrorMessage, Globals.TOOL_ERROR_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                // Put the members in the directory record since they are ready at this time
                myDirObject.Members = myListMembers;
            }
        }//end of fetchmembers

        /// <summary>
        /// This method is needed because the enumeration of flattened users in the group
        /// takes so long, the window was opening awfully slow. This fixes it
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ViewDetailsForm_Shown(object sender, EventArgs e)
        {
            // Enumeration is left to Shown so the window paints first, and only groups get the
            // wait label.
            if (myDirObject.ObjectType != DirObjectType.Group)
            {
                labelWait.Visible = false;
                return;
            }

            labelWait.Visible = true;
            // Update forces the label to paint now, because the enumeration that follows blocks
            // the UI thread until it ends.
            labelWait.Update(); // Make it show right away

            // The flag is set even when the fetch fails, so a failed group is not tried again
            // while this record is kept.
            if (myDirObject.MembersEnumerated == false)
                FetchMembers();

            // Mark the members as enumerated for next time
            myDirObject.MembersEnumerated = true;

            labelWait.Visible = false;

            // Fill the member list and update the count
            foreach (DirObjectToScan dirObject in myDirObject.Members)
                listViewMembers.Items.Add(dirObject.DistinguishedName);

            // The count is the size of the flattened member list, which is zero for an empty group
            // or a failed fetch.
            labelMemberCount.Text = String.Format("Count: {0}", myDirObject.Members.Count);
        }
    }
}
