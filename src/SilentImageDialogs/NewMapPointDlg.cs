/*
 * Lets the user choose between describing a new location and picking an existing one, then reports
 * that choice to the caller. The caller fills ExistingLocationItems before showing the dialog.
 * OnLoad and the radio buttons then keep only the controls of the chosen mode enabled. OK checks
 * only the chosen mode's input and closes the dialog only when that input passes. Afterwards the
 * caller reads IsAssociation, then either ExistingSiteName or GetName and GetDesc.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SilentImageUtilities;

namespace SilentImageDialogs
{
    /// <summary>
    /// Shown when a camera marker is placed on the map: the marker either starts a new camera
    /// location (name and description) or marks where an existing location is.
    /// </summary>
    public class NewMapPointDlg : OkCancelDialog
    {
        #region Controls

        private System.Windows.Forms.RadioButton newLocationRadioButton;
        private System.Windows.Forms.Label nameLabel;
        private System.Windows.Forms.TextBox nameTextBox;
        private System.Windows.Forms.Label descLabel;
        private System.Windows.Forms.TextBox descTextBox;
        private System.Windows.Forms.RadioButton existingLocationRadioButton;
        /// <summary>
        /// MultiSelect is false, so at most one location can be selected and ExistingSiteName only
        /// needs SelectedItems[0].
        /// </summary>
        private System.Windows.Forms.ListView existingLocationList;
        private System.Windows.Forms.ColumnHeader locationColumnHeader;

        #endregion

        /// <summary>
        /// Builds the dialog with "new location" chosen. Fill ExistingLocationItems before showing it.
        /// </summary>
        public NewMapPointDlg()
        {
            // InitializeComponent checks newLocationRadioButton, so IsAssociation is false until
            // the user picks the other option.
            InitializeComponent();
        }

        #region Properties and methods

        /// <summary>
        /// The list of the site's existing locations, filled by the caller.
        /// </summary>
        public ListView ExistingLocationItems
        {
            get
            {
                // Returns the live control, so items the caller adds appear in the dialog
                // directly; they must be added before OnLoad, which counts them.
                return this.existingLocationList;
            }
        }

        /// <summary>
        /// True when the marker is for an existing location (ExistingSiteName), false for a new
        /// one (GetName, GetDesc).
        /// </summary>
        public bool IsAssociation
        {
            get
            {
                return this.existingLocationRadioButton.Checked;
            }
        }

        /// <summary>
        /// The name of the existing location chosen, or an empty string when none is.
        /// </summary>
        public string ExistingSiteName
        {
            get
            {
                // An empty string means nothing is selected; OkButton_Click rejects that in
                // association mode.
                if (this.existingLocationList.SelectedItems.Count > 0)
                {
                    return this.existingLocationList.SelectedItems[0].Text;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// The new location's name, without leading and trailing spaces.
        /// </summary>
        public string GetName()
        {
            // Because of the trim, a name of only spaces counts as empty in OkButton_Click.
            return this.nameTextBox.Text.Trim();
        }

        /// <summary>
        /// The new location's description.
        /// </summary>
        public string GetDesc()
        {
            // Not trimmed, and can hold line breaks because the box is multiline and accepts
            // Return.
            return this.descTextBox.Text;
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// The caller has filled the list by now: without existing locations only a new one can
        /// be made.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The count is checked only once, at load; items added later do not enable the option
            // again.
            if (this.existingLocationList.Items.Count == 0)
            {
                this.existingLocationRadioButton.Enabled = false;
            }
            // Checked is set in InitializeComponent before the CheckedChanged handlers are
            // attached, so this call sets the first enabled state.
            this.UpdateEnabledControls();
        }

        private void radioButton_CheckedChanged(object sender, EventArgs e)
        {
            // Both radio buttons share this handler; each call reads the current state, so firing
            // twice per switch gives the same result.
            this.UpdateEnabledControls();
        }

        private void existingLocationList_DoubleClick(object sender, EventArgs e)
        {
            // The list is enabled only in association mode, so a double-click goes through the
            // same checks as OK.
            this.OkButton.PerformClick();
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            if (this.IsAssociation)
            {
                if (this.ExistingSiteName.Length == 0)
                {
                    MessageBox.Show(this, "Please choose a camera location.", MapViewConstants.APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    this.existingLocationList.Focus();
                    return;
                }
            }
            else
            {
                if (this.GetName().Length == 0)
                {
                    MessageBox.Show(this, "Please enter a location name.", MapViewConstants.APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    this.nameTextBox.Focus();
                    return;
                }
                // On failure focus returns to the name and the dialog stays open, because
                // DialogResult is not set.
                if (!FolderNameCheck.IsValid(this, this.GetName(), "location"))
                {
                    this.nameTextBox.Focus();
                    return;
                }
            }
            // Setting DialogResult closes the modal dialog; every failed check above returns
            // before this line, which keeps the dialog open.
            this.DialogResult = DialogResult.OK;
        }

        private void UpdateEnabledControls()
        {
            bool isNew = this.newLocationRadioButton.Checked;
            this.nameTextBox.Enabled = isNew;
            this.descTextBox.Enabled = isNew;
            this.existingLocationList.Enabled = !isNew;
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// OkButton.DialogResult is set to None here, overriding the base dialog's OK, so only
        /// OkButton_Click decides whether the dialog closes.
        /// </summary>
        private void InitializeComponent()
        {
            this.newLocationRadioButton = new System.Windows.Forms.RadioButton();
            this.nameLabel = new System.Windows.Forms.Label();
            this.nameTextBox = new System.Windows.Forms.TextBox();
            this.descLabel = new System.Windows.Forms.Label();
            this.descTextBox = new System.Windows.Forms.TextBox();
            this.existingLocationRadioButton = new System.Windows.Forms.RadioButton();
            this.existingLocationList = new System.Windows.Forms.ListView();
            this.locationColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // OkButton
            // 
            this.OkButton.DialogResult = System.Windows.Forms.DialogResult.None;
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // newLocationRadioButton
            // 
            this.newLocationRadioButton.Checked = true;
            this.newLocationRadioButton.Location = new System.Drawing.Point(8, 8);
            this.newLocationRadioButton.Name = "newLocationRadioButton";
            this.newLocationRadioButton.Size = new System.Drawing.Size(304, 20);
            this.newLocationRadioButton.TabIndex = 0;
            this.newLocationRadioButton.TabStop = true;
            this.newLocationRadioButton.Text = "New camera location";
            this.newLocationRadioButton.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // nameLabel
            // 
            this.nameLabel.AutoSize = true;
            this.nameLabel.Location = new System.Drawing.Point(26, 35);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.TabIndex = 1;
            this.nameLabel.Text = "Name:";
            // 
            // nameTextBox
            // 
            this.nameTextBox.Location = new System.Drawing.Point(104, 32);
            this.nameTextBox.Name = "nameTextBox";
            this.nameTextBox.Size = new System.Drawing.Size(208, 20);
            this.nameTextBox.TabIndex = 2;
            // 
            // descLabel
            // 
            this.descLabel.AutoSize = true;
            this.descLabel.Location = new System.Drawing.Point(26, 63);
            this.descLabel.Name = "descLabel";
            this.descLabel.TabIndex = 3;
            this.descLabel.Text = "Description:";
            // 
            // descTextBox
            // 
            this.descTextBox.AcceptsReturn = true;
            this.descTextBox.Location = new System.Drawing.Point(104, 60);
            this.descTextBox.Multiline = true;
            this.descTextBox.Name = "descTextBox";
            this.descTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.descTextBox.Size = new System.Drawing.Size(208, 48);
            this.descTextBox.TabIndex = 4;
            // 
            // existingLocationRadioButton
            // 
            this.existingLocationRadioButton.Location = new System.Drawing.Point(8, 118);
            this.existingLocationRadioButton.Name = "existingLocationRadioButton";
            this.existingLocationRadioButton.Size = new System.Drawing.Size(304, 20);
            this.existingLocationRadioButton.TabIndex = 5;
            this.existingLocationRadioButton.Text = "Existing camera location:";
            this.existingLocationRadioButton.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // locationColumnHeader
            // 
            this.locationColumnHeader.Text = "Camera Location";
            this.locationColumnHeader.Width = 260;
            // 
            // existingLocationList
            // 
            this.existingLocationList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.locationColumnHeader});
            this.existingLocationList.FullRowSelect = true;
            this.existingLocationList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.existingLocationList.HideSelection = false;
            this.existingLocationList.Location = new System.Drawing.Point(26, 142);
            this.existingLocationList.MultiSelect = false;
            this.existingLocationList.Name = "existingLocationList";
            this.existingLocationList.Size = new System.Drawing.Size(286, 100);
            this.existingLocationList.TabIndex = 6;
            this.existingLocationList.View = System.Windows.Forms.View.Details;
            this.existingLocationList.DoubleClick += new System.EventHandler(this.existingLocationList_DoubleClick);
            // 
            // NewMapPointDlg
            // 
            this.ClientSize = new System.Drawing.Size(320, 299);
            this.Controls.Add(this.existingLocationList);
            this.Controls.Add(this.existingLocationRadioButton);
            this.Controls.Add(this.descTextBox);
            this.Controls.Add(this.descLabel);
            this.Controls.Add(this.nameTextBox);
            this.Controls.Add(this.nameLabel);
            this.Controls.Add(this.newLocationRadioButton);
            this.Name = "NewMapPointDlg";
            this.Text = "New Camera Marker";
            this.Controls.SetChildIndex(this.buttonPanel, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.newLocationRadioButton, 0);
            this.Controls.SetChildIndex(this.nameLabel, 0);
            this.Controls.SetChildIndex(this.nameTextBox, 0);
            this.Controls.SetChildIndex(this.descLabel, 0);
            this.Controls.SetChildIndex(this.descTextBox, 0);
            this.Controls.SetChildIndex(this.existingLocationRadioButton, 0);
            this.Controls.SetChildIndex(this.existingLocationList, 0);
            this.buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
