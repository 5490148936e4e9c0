/*
 * Warns that loading a new map removes the camera markers from the current map; OK, relabelled
 * "Load Map", means go ahead. Its link does no work of its own: it only raises
 * TerraServerHelpRequested for the owner to answer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SilentImageDialogs
{
    /// <summary>
    /// Asks before a new map replaces the site's map, because the camera markers placed on the old
    /// map are cleared. A link asks the owner to explain where aerial maps can be had.
    /// </summary>
    public class LoadMapConfirmationDialog : OkCancelDialog
    {
        #region Controls

        private System.Windows.Forms.PictureBox warningPictureBox;
        private System.Windows.Forms.Label messageLabel;
        private System.Windows.Forms.LinkLabel aerialMapsLinkLabel;

        #endregion

        /// <summary>
        /// Raised when the user clicks the "where to get aerial maps" link.
        /// </summary>
        public event EventHandler TerraServerHelpRequested;

        /// <summary>
        /// Builds the dialog; OK means "load the new map".
        /// </summary>
        public LoadMapConfirmationDialog()
        {
            InitializeComponent();
        }

        #region Event handlers

        private void aerialMapsLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Copied to a local so a handler removed between the null test and the call cannot
            // cause a null call.
            EventHandler handler = this.TerraServerHelpRequested;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.warningPictureBox = new System.Windows.Forms.PictureBox();
            this.messageLabel = new System.Windows.Forms.Label();
            this.aerialMapsLinkLabel = new System.Windows.Forms.LinkLabel();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // warningPictureBox
            // 
            this.warningPictureBox.Image = System.Drawing.SystemIcons.Warning.ToBitmap();
            this.warningPictureBox.Location = new System.Drawing.Point(8, 12);
            this.warningPictureBox.Name = "warningPictureBox";
            this.warningPictureBox.Size = new System.Drawing.Size(32, 32);
            this.warningPictureBox.TabIndex = 0;
            this.warningPictureBox.TabStop = false;
            // 
            // messageLabel
            // 
            this.messageLabel.Location = new System.Drawing.Point(52, 12);
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.Size = new System.Drawing.Size(300, 96);
            this.messageLabel.TabIndex = 1;
            this.messageLabel.Text = "Loading a new map removes every camera marker from the current map. The camera locations and their pictures are kept, and the markers can be placed again on the new map.\n\nDo you want to load a new map?";
            // 
            // aerialMapsLinkLabel
            // 
            this.aerialMapsLinkLabel.AutoSize = true;
            this.aerialMapsLinkLabel.Location = new System.Drawing.Point(52, 114);
            this.aerialMapsLinkLabel.Name = "aerialMapsLinkLabel";
            this.aerialMapsLinkLabel.TabIndex = 2;
            this.aerialMapsLinkLabel.TabStop = true;
            this.aerialMapsLinkLabel.Text = "Where can I get aerial maps?";
            this.aerialMapsLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.aerialMapsLinkLabel_LinkClicked);
            // 
            // OkButton
            // 
            this.OkButton.Text = "Load Map";
            // 
            // LoadMapConfirmationDialog
            // 
            this.ClientSize = new System.Drawing.Size(360, 188);
            this.Controls.Add(this.aerialMapsLinkLabel);
            this.Controls.Add(this.messageLabel);
            this.Controls.Add(this.warningPictureBox);
            this.Name = "LoadMapConfirmationDialog";
            this.Text = "Load Map";
            this.Controls.SetChildIndex(this.buttonPanel, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.warningPictureBox, 0);
            this.Controls.SetChildIndex(this.messageLabel, 0);
            this.Controls.SetChildIndex(this.aerialMapsLinkLabel, 0);
            this.buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
