using System;
using System.Drawing;
using System.Windows.Forms;
using SilentImageUtilities;

namespace SilentImageDialogs
{
    /// <summary>
    /// Edits the name and description of a camera location.
    /// </summary>
    public class editLocationDlg : OkCancelDialog
    {
        #region Controls

        private System.Windows.Forms.Label nameLabel;
        private System.Windows.Forms.TextBox nameTextBox;
        private System.Windows.Forms.Label descLabel;
        private System.Windows.Forms.TextBox descTextBox;

        #endregion

        /// <summary>
        /// Builds the dialog; set LocName and LocDesc before showing it.
        /// </summary>
        public editLocationDlg()
        {
            InitializeComponent();
        }

        #region Properties

        /// <summary>
        /// The location name. The value read has no leading or trailing spaces.
        /// </summary>
        public string LocName
        {
            get
            {
                return this.nameTextBox.Text.Trim();
            }
            set
            {
                this.nameTextBox.Text = value;
            }
        }

        /// <summary>
        /// The location description.
        /// </summary>
        public string LocDesc
        {
            get
            {
                return this.descTextBox.Text;
            }
            set
            {
                this.descTextBox.Text = value;
            }
        }

        #endregion

        #region Event handlers

        private void OkButton_Click(object sender, EventArgs e)
        {
            // The name is the location's folder, so it can be neither empty nor hold characters a
            // folder name cannot.
            if (this.LocName.Length == 0)
            {
                MessageBox.Show(this, "Please enter a location name.", MapViewConstants.APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.nameTextBox.Focus();
                return;
            }
            if (!FolderNameCheck.IsValid(this, this.LocName, "location"))
            {
                this.nameTextBox.Focus();
                return;
            }
            this.DialogResult = DialogResult.OK;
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
            // editLocationDlg
            // 
            this.ClientSize = new System.Drawing.Size(320, 203);
            this.Controls.Add(this.descTextBox);
            this.Controls.Add(this.descLabel);
            this.Controls.Add(this.nameTextBox);
            this.Controls.Add(this.nameLabel);
            this.Name = "editLocationDlg";
            this.Text = "Edit Camera Location";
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
