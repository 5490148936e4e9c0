/*
 * Lets the user choose a site from SiteChoice.LoadSites(currentSiteId) and exposes its Id. The
 * list is filled when the dialog loads, with the first site selected. When nothing is returned, OK
 * is disabled and the prompt is changed instead. Double-clicking a site clicks OK, and
 * OkButton_Click closes the dialog with OK only once a site is chosen.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SilentImageUtilities;

namespace SilentImageDialogs
{
    /// <summary>
    /// Lets the user choose another site whose map (and mapped camera locations) is to be copied
    /// into the current site.
    /// </summary>
    public class CopySiteDialog : OkCancelDialog
    {
        #region Controls

        private System.Windows.Forms.Label promptLabel;
        private System.Windows.Forms.ListBox siteListBox;

        #endregion

        private string currentSiteId;

        /// <summary>
        /// Builds the dialog; currentSiteId is the site copied into, left out of the list.
        /// </summary>
        public CopySiteDialog(string currentSiteId)
        {
            this.currentSiteId = currentSiteId;
            InitializeComponent();
        }

        #region Properties

        /// <summary>
        /// The database id of the chosen site, or null when none is chosen.
        /// </summary>
        public string SiteId
        {
            get
            {
                // No selection, or an item that is not a SiteChoice, gives null.
                SiteChoice site = this.siteListBox.SelectedItem as SiteChoice;
                return site == null ? null : site.Id;
            }
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// The sites are read when the dialog is shown.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.siteListBox.Items.Clear();
            foreach (SiteChoice site in SiteChoice.LoadSites(this.currentSiteId))
            {
                this.siteListBox.Items.Add(site);
            }
            if (this.siteListBox.Items.Count > 0)
            {
                this.siteListBox.SelectedIndex = 0;
            }
            else
            {
                this.promptLabel.Text = "There is no other site to copy a map from.";
                this.OkButton.Enabled = false;
            }
        }

        private void siteListBox_DoubleClick(object sender, EventArgs e)
        {
            if (this.siteListBox.SelectedItem != null)
            {
                this.OkButton.PerformClick();
            }
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            if (this.SiteId == null)
            {
                MessageBox.Show(this, "Please choose a site.", MapViewConstants.APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Setting DialogResult closes a dialog shown with ShowDialog.
            this.DialogResult = DialogResult.OK;
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// OkButton's DialogResult is reset to None here so a click no longer closes the dialog
        /// before OkButton_Click checks the choice.
        /// </summary>
        private void InitializeComponent()
        {
            this.promptLabel = new System.Windows.Forms.Label();
            this.siteListBox = new System.Windows.Forms.ListBox();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // OkButton
            // 
            this.OkButton.DialogResult = System.Windows.Forms.DialogResult.None;
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // promptLabel
            // 
            this.promptLabel.Location = new System.Drawing.Point(8, 8);
            this.promptLabel.Name = "promptLabel";
            this.promptLabel.Size = new System.Drawing.Size(304, 32);
            this.promptLabel.TabIndex = 0;
            this.promptLabel.Text = "Copy the map and the placed camera locations of this site into the current site:";
            // 
            // siteListBox
            // 
            this.siteListBox.IntegralHeight = false;
            this.siteListBox.Location = new System.Drawing.Point(8, 44);
            this.siteListBox.Name = "siteListBox";
            this.siteListBox.Size = new System.Drawing.Size(304, 120);
            this.siteListBox.TabIndex = 1;
            this.siteListBox.DoubleClick += new System.EventHandler(this.siteListBox_DoubleClick);
            // 
            // CopySiteDialog
            // 
            this.ClientSize = new System.Drawing.Size(320, 221);
            this.Controls.Add(this.siteListBox);
            this.Controls.Add(this.promptLabel);
            this.Name = "CopySiteDialog";
            this.Text = "Copy Map from Another Site";
            this.Controls.SetChildIndex(this.buttonPanel, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.promptLabel, 0);
            this.Controls.SetChildIndex(this.siteListBox, 0);
            this.buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
