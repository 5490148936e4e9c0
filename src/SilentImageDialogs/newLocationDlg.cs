/*
 * Collects the name and description of a new camera location in an OkCancelDialog. The OK button
 * carries no DialogResult, so it closes nothing by itself. OkButton_Click asks the overridable
 * IsNameAccepted and sets DialogResult only when the name passes. The caller reads GetName and
 * GetDesc afterward.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SilentImageDialogs
{
    /// <summary>
    /// Asks for the name and description of a new camera location.
    /// </summary>
    public class newLocationDlg : OkCancelDialog
    {
        #region Controls

        private System.Windows.Forms.Label nameLabel;
        protected System.Windows.Forms.TextBox nameTextBox;
        private System.Windows.Forms.Label descLabel;
        protected System.Windows.Forms.TextBox descTextBox;

        #endregion

        /// <summary>
        /// Builds the dialog with empty fields.
        /// </summary>
        public newLocationDlg()
        {
            InitializeComponent();
        }

        #region Public methods

        /// <summary>
        /// The location name typed, without leading and trailing spaces (empty when none).
        /// </summary>
        public string GetName()
        {
            // Trimming turns "  Gate 2 " into "Gate 2" and a blank entry into an empty string.
            return this.nameTextBox.Text.Trim();
        }

        /// <summary>
        /// The description typed.
        /// </summary>
        public string GetDesc()
        {
            // Left untrimmed, and it can hold line breaks because the box is multiline and accepts
            // Return.
            return this.descTextBox.Text;
        }

        #endregion

        #region Event handlers

        private void OkButton_Click(object sender, EventArgs e)
        {
            if (!this.IsNameAccepted())
            {
                // DialogResult stays None here, so the dialog remains open with the name box
                // focused for correction.
                this.nameTextBox.Focus();
                return;
            }
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// An empty name is let through (the caller then adds nothing); a name a folder cannot have
        /// is refused with a message.
        /// </summary>
        protected virtual bool IsNameAccepted()
        {
            return FolderNameCheck.IsValid(this, this.GetName(), "location");
        }

        #endregion

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.nameLabel = new System.Windows.Forms.Label();
            this.nameTextBox = new System.Windows.Forms.TextBox();
            this.descLabel = new System.Windows.Forms.Label();
            this.descTextBox = new System.Windows.Forms.TextBox();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // OkButton
            // 
            this.OkButton.DialogResult = System.Windows.Forms.DialogResult.None;
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // nameLabel
            // 
            this.nameLabel.AutoSize = true;
            this.nameLabel.Location = new System.Drawing.Point(8, 12);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.TabIndex = 0;
            this.nameLabel.Text = "Location name:";
            // 
            // nameTextBox
            // 
            this.nameTextBox.Location = new System.Drawing.Point(8, 32);
            this.nameTextBox.Name = "nameTextBox";
            this.nameTextBox.Size = new System.Drawing.Size(304, 20);
            this.nameTextBox.TabIndex = 1;
            // 
            // descLabel
            // 
            this.descLabel.AutoSize = true;
            this.descLabel.Location = new System.Drawing.Point(8, 62);
            this.descLabel.Name = "descLabel";
            this.descLabel.TabIndex = 2;
            this.descLabel.Text = "Description:";
            // 
            // descTextBox
            // 
            this.descTextBox.AcceptsReturn = true;
            this.descTextBox.Location = new System.Drawing.Point(8, 82);
            this.descTextBox.Multiline = true;
            this.descTextBox.Name = "descTextBox";
            this.descTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.descTextBox.Size = new System.Drawing.Size(304, 64);
            this.descTextBox.TabIndex = 3;
            // 
            // newLocationDlg
            // 
            this.ClientSize = new System.Drawing.Size(320, 203);
            this.Controls.Add(this.descTextBox);
            this.Controls.Add(this.descLabel);
            this.Controls.Add(this.nameTextBox);
            this.Controls.Add(this.nameLabel);
            this.Name = "newLocationDlg";
            this.Text = "New Camera Location";
            this.Controls.SetChildIndex(this.buttonPanel, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.nameLabel, 0);
            this.Controls.SetChildIndex(this.nameTextBox, 0);
            this.Controls.SetChildIndex(this.descLabel, 0);
            this.Controls.SetChildIndex(this.descTextBox, 0);
            this.buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
