/*
 * Lets the user pick an existing folder, by typing it or through a folder browser, and hands it
 * back ending in a backslash. The constructor fills the box with currentPath and picks the title
 * and prompt from moveCurrentSite and whether currentPath exists. OK carries DialogResult.None, so
 * OkButton_Click checks that the folder exists and fixes its ending. It then stores the folder in
 * location and only after that closes the dialog. GetLocation reads that field, which stays null
 * if the dialog is cancelled.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace SilentImageUtilities
{
    /// <summary>
    /// Lets the user choose the images folder: at start when the stored folder is missing, from
    /// Tools > Image Folders, or to move the current site to another folder.
    /// </summary>
    public class ChangeImageDirectory : SilentImageDialogs.OkCancelDialog
    {
        #region Controls

        private System.Windows.Forms.Label promptLabel;
        private System.Windows.Forms.TextBox folderTextBox;
        private System.Windows.Forms.Button browseButton;

        #endregion

        /// <summary>
        /// Set only by OkButton_Click after the folder passes its check, and null until then.
        /// </summary>
        private string location;

        /// <summary>
        /// Builds the dialog starting from currentPath. moveCurrentSite is true when the chosen
        /// folder is where the current site is to be moved, false when the images folder is to be
        /// chosen: the current one (Tools > Image Folders) or, when it is missing, a new one.
        /// </summary>
        public ChangeImageDirectory(string currentPath, bool moveCurrentSite)
        {
            InitializeComponent();

            this.folderTextBox.Text = currentPath;
            // moveCurrentSite comes first, so the move prompt is shown even when currentPath is
            // missing.
            if (moveCurrentSite)
            {
                this.Text = "Change Image Folder";
                this.promptLabel.Text = string.Format(CultureInfo.CurrentCulture,
                    "Choose the folder to move the current site to. The site's folder, with its pictures and map, is moved there and {0} then keeps its sites in that folder.",
                    MapViewConstants.APPNAME);
            }
            else if (Directory.Exists(currentPath))
            {
                this.Text = "Image Folders";
                this.promptLabel.Text = string.Format(CultureInfo.CurrentCulture,
                    "Choose the folder where your {0} sites are kept.\n\nCurrent folder:\n{1}",
                    MapViewConstants.APPNAME, currentPath);
            }
            else
            {
                this.Text = "Find Image Folder";
                this.promptLabel.Text = string.Format(CultureInfo.CurrentCulture,
                    "The folder that holds your {0} sites could not be found:\n{1}\n\nChoose the folder where your sites are kept.",
                    MapViewConstants.APPNAME, currentPath);
            }
        }

        #region Public methods

        /// <summary>
        /// The chosen folder, ending with a backslash, or null when the dialog was cancelled.
        /// </summary>
        public string GetLocation()
        {
            return this.location;
        }

        #endregion

        #region Event handlers

        private void browseButton_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.Description = "Choose the images folder";
                // The folder dialog wants the platform's own separators.
                string start = this.folderTextBox.Text.Replace('\\', Path.DirectorySeparatorChar);
                // A start folder that does not exist is not passed on, so the browser opens at its
                // default.
                if (Directory.Exists(start))
                {
                    dialog.SelectedPath = start;
                }
                // Cancelling the browser leaves the typed text as it was.
                if (DialogResult.OK == dialog.ShowDialog(this))
                {
                    this.folderTextBox.Text = dialog.SelectedPath;
                }
            }
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            // Trimmed before the checks, so the stored folder carries no surrounding spaces.
            string path = this.folderTextBox.Text.Trim();
            // An empty box is refused too, and its message then quotes an empty name.
            if (path.Length == 0 || !Directory.Exists(path))
            {
                MessageBox.Show(this, string.Format(CultureInfo.CurrentCulture, "The folder \"{0}\" does not exist.", path),
                    MapViewConstants.APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.folderTextBox.Focus();
                return;
            }

            // Site paths are built by appending a site name, so the folder ends with a separator.
            if (path.EndsWith("/", StringComparison.Ordinal))
            {
                // Only the one trailing forward slash is swapped for a backslash. For example,
                // "D:/Pics/" becomes "D:/Pics\" and the earlier forward slash stays.
                path = path.Substring(0, path.Length - 1) + "\\";
            }
            else if (!path.EndsWith("\\", StringComparison.Ordinal))
            {
                // For example, "D:\Pics" becomes "D:\Pics\", while a path already ending in a
                // backslash is kept as it is.
                path += "\\";
            }
            this.location = path;
            this.DialogResult = DialogResult.OK;
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// OkButton's DialogResult is None here, so a click only runs OkButton_Click, which closes
        /// the dialog itself once the folder is accepted.
        /// </summary>
        private void InitializeComponent()
        {
            this.promptLabel = new System.Windows.Forms.Label();
            this.folderTextBox = new System.Windows.Forms.TextBox();
            this.browseButton = new System.Windows.Forms.Button();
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
            this.promptLabel.Size = new System.Drawing.Size(384, 72);
            this.promptLabel.TabIndex = 0;
            // 
            // folderTextBox
            // 
            this.folderTextBox.Location = new System.Drawing.Point(8, 88);
            this.folderTextBox.Name = "folderTextBox";
            this.folderTextBox.Size = new System.Drawing.Size(296, 20);
            this.folderTextBox.TabIndex = 1;
            // 
            // browseButton
            // 
            this.browseButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.browseButton.Location = new System.Drawing.Point(312, 86);
            this.browseButton.Name = "browseButton";
            this.browseButton.Size = new System.Drawing.Size(80, 23);
            this.browseButton.TabIndex = 2;
            this.browseButton.Text = "Browse...";
            this.browseButton.Click += new System.EventHandler(this.browseButton_Click);
            // 
            // ChangeImageDirectory
            // 
            this.ClientSize = new System.Drawing.Size(400, 166);
            this.Controls.Add(this.browseButton);
            this.Controls.Add(this.folderTextBox);
            this.Controls.Add(this.promptLabel);
            this.Name = "ChangeImageDirectory";
            this.Text = "Change Image Folder";
            this.Controls.SetChildIndex(this.buttonPanel, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.promptLabel, 0);
            this.Controls.SetChildIndex(this.folderTextBox, 0);
            this.Controls.SetChildIndex(this.browseButton, 0);
            this.buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
