using System;
using System.Drawing;
using System.Windows.Forms;
using SilentImageUtilities;

namespace SilentImageDialogs
{
    /// <summary>
    /// Asks for the name of a new site, or a new name for the current one. A new site may use the
    /// online map (when the computer is online) or copy the map of another site.
    /// </summary>
    public class newSiteDlg : OkCancelDialog
    {
        #region Controls

        private System.Windows.Forms.Label nameLabel;
        private System.Windows.Forms.TextBox siteNameTextBox;
        private System.Windows.Forms.CheckBox onlineSiteCheckBox;
        private System.Windows.Forms.CheckBox copySiteMapCheckBox;
        private System.Windows.Forms.ComboBox copyFromComboBox;

        #endregion

        // Which options the dialog offers (Visible cannot tell once the dialog is closed).
        private bool offerOnlineSite;
        private bool offerCopySiteMap;

        /// <summary>
        /// Builds the dialog. webConnected offers the online map; rename asks only for the new
        /// name of the current site.
        /// </summary>
        public newSiteDlg(bool webConnected, bool rename)
        {
            InitializeComponent();

            this.offerOnlineSite = webConnected && !rename;
            this.offerCopySiteMap = !rename;

            int removedHeight = 0;
            if (rename)
            {
                this.Text = "Rename Site";
                this.nameLabel.Text = "New site name:";
                this.onlineSiteCheckBox.Visible = false;
                this.copySiteMapCheckBox.Visible = false;
                this.copyFromComboBox.Visible = false;
                removedHeight = this.copyFromComboBox.Bottom - this.siteNameTextBox.Bottom;
            }
            else
            {
                if (!webConnected)
                {
                    // The copy option moves up into the online option's place.
                    this.onlineSiteCheckBox.Visible = false;
                    removedHeight = this.copySiteMapCheckBox.Top - this.onlineSiteCheckBox.Top;
                    this.copySiteMapCheckBox.Top -= removedHeight;
                    this.copyFromComboBox.Top -= removedHeight;
                }

                foreach (SiteChoice site in SiteChoice.LoadSites(null))
                {
                    this.copyFromComboBox.Items.Add(site);
                }
                if (this.copyFromComboBox.Items.Count == 0)
                {
                    // With no other site there is no map to copy.
                    this.copySiteMapCheckBox.Enabled = false;
                }
                else
                {
                    this.copyFromComboBox.SelectedIndex = 0;
                }
            }
            this.ClientSize = new Size(this.ClientSize.Width, this.ClientSize.Height - removedHeight);
        }

        #region Properties

        /// <summary>
        /// The site name typed, without leading and trailing spaces. Set it before showing the
        /// dialog to start from the current name when renaming.
        /// </summary>
        public string SiteName
        {
            get
            {
                return this.siteNameTextBox.Text.Trim();
            }
            set
            {
                this.siteNameTextBox.Text = value;
            }
        }

        /// <summary>
        /// True when the new site is to use the online map.
        /// </summary>
        public bool OnlineSite
        {
            get
            {
                return this.offerOnlineSite && this.onlineSiteCheckBox.Checked;
            }
        }

        /// <summary>
        /// True when the new site is to get a copy of another site's map (SiteIdToCopyFrom).
        /// </summary>
        public bool CopySiteMap
        {
            get
            {
                return this.offerCopySiteMap && this.copySiteMapCheckBox.Checked && this.copyFromComboBox.SelectedItem != null;
            }
        }

        /// <summary>
        /// The database id of the site whose map is to be copied, or null when none is chosen.
        /// </summary>
        public string SiteIdToCopyFrom
        {
            get
            {
                SiteChoice site = this.copyFromComboBox.SelectedItem as SiteChoice;
                return site == null ? null : site.Id;
            }
        }

        #endregion

        #region Event handlers

        private void copySiteMapCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            this.copyFromComboBox.Enabled = this.copySiteMapCheckBox.Checked;
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            if (this.SiteName.Length == 0)
            {
                MessageBox.Show(this, "Please enter a site name.", MapViewConstants.APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.siteNameTextBox.Focus();
                return;
            }
            if (!FolderNameCheck.IsValid(this, this.SiteName, "site"))
            {
                this.siteNameTextBox.Focus();
                return;
            }
            this.DialogResult = DialogResult.OK;
        }

        #endregion

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.nameLabel = new System.Windows.Forms.Label();
            this.siteNameTextBox = new System.Windows.Forms.TextBox();
            this.onlineSiteCheckBox = new System.Windows.Forms.CheckBox();
            this.copySiteMapCheckBox = new System.Windows.Forms.CheckBox();
            this.copyFromComboBox = new System.Windows.Forms.ComboBox();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // OkButton
            // 
            // The dialog closes from the click handler once the name is accepted.
            this.OkButton.DialogResult = System.Windows.Forms.DialogResult.None;
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // nameLabel
            // 
            this.nameLabel.AutoSize = true;
            this.nameLabel.Location = new System.Drawing.Point(8, 12);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.TabIndex = 0;
            this.nameLabel.Text = "Site name:";
            // 
            // siteNameTextBox
            // 
            this.siteNameTextBox.Location = new System.Drawing.Point(8, 32);
            this.siteNameTextBox.Name = "siteNameTextBox";
            this.siteNameTextBox.Size = new System.Drawing.Size(304, 20);
            this.siteNameTextBox.TabIndex = 1;
            // 
            // onlineSiteCheckBox
            // 
            this.onlineSiteCheckBox.Location = new System.Drawing.Point(8, 62);
            this.onlineSiteCheckBox.Name = "onlineSiteCheckBox";
            this.onlineSiteCheckBox.Size = new System.Drawing.Size(304, 20);
            this.onlineSiteCheckBox.TabIndex = 2;
            this.onlineSiteCheckBox.Text = "Use the online map for this site";
            // 
            // copySiteMapCheckBox
            // 
            this.copySiteMapCheckBox.Location = new System.Drawing.Point(8, 88);
            this.copySiteMapCheckBox.Name = "copySiteMapCheckBox";
            this.copySiteMapCheckBox.Size = new System.Drawing.Size(304, 20);
            this.copySiteMapCheckBox.TabIndex = 3;
            this.copySiteMapCheckBox.Text = "Copy the map of another site:";
            this.copySiteMapCheckBox.CheckedChanged += new System.EventHandler(this.copySiteMapCheckBox_CheckedChanged);
            // 
            // copyFromComboBox
            // 
            this.copyFromComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.copyFromComboBox.Enabled = false;
            this.copyFromComboBox.Location = new System.Drawing.Point(26, 112);
            this.copyFromComboBox.Name = "copyFromComboBox";
            this.copyFromComboBox.Size = new System.Drawing.Size(286, 21);
            this.copyFromComboBox.TabIndex = 4;
            // 
            // newSiteDlg
            // 
            this.ClientSize = new System.Drawing.Size(320, 190);
            this.Controls.Add(this.copyFromComboBox);
            this.Controls.Add(this.copySiteMapCheckBox);
            this.Controls.Add(this.onlineSiteCheckBox);
            this.Controls.Add(this.siteNameTextBox);
            this.Controls.Add(this.nameLabel);
            this.Name = "newSiteDlg";
            this.Text = "New Site";
            this.Controls.SetChildIndex(this.buttonPanel, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.nameLabel, 0);
            this.Controls.SetChildIndex(this.siteNameTextBox, 0);
            this.Controls.SetChildIndex(this.onlineSiteCheckBox, 0);
            this.Controls.SetChildIndex(this.copySiteMapCheckBox, 0);
            this.Controls.SetChildIndex(this.copyFromComboBox, 0);
            this.buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
