/*
 * Fills a fixed-size error dialog that stays above other windows, using whatever object was
 * reported as the error. The constructor first builds the controls, then sets the title and intro
 * line from the application name. It splits the error into a short bold message and a read-only
 * details box that does not wrap lines. An Exception gives its Message above and its full ToString
 * below. Any other object, or null, puts the same text in both. The single OK button is both
 * accept and cancel button and closes with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using SilentImageUtilities;

namespace SilentImageDialogs
{
    /// <summary>
    /// Shows an unhandled error: its message and, below it, the details (type, stack trace and
    /// inner errors) that go into the error report.
    /// </summary>
    public class ErrorMessage : System.Windows.Forms.Form
    {
        #region Controls

        private System.Windows.Forms.PictureBox errorPictureBox;
        private System.Windows.Forms.Label introLabel;
        private System.Windows.Forms.Label messageLabel;
        private System.Windows.Forms.Label detailsLabel;
        private System.Windows.Forms.TextBox detailsTextBox;
        private System.Windows.Forms.Button okButton;

        #endregion

        /// <summary>
        /// Builds the dialog for exceptionObject, normally an Exception (anything else is shown
        /// through its ToString).
        /// </summary>
        public ErrorMessage(object exceptionObject)
        {
            // This must run first, because the labels and text box it creates are null until then.
            InitializeComponent();

            this.Text = MapViewConstants.APPNAME;
            this.introLabel.Text = string.Format(CultureInfo.CurrentCulture,
                "{0} has met an error it cannot recover from and will close.", MapViewConstants.APPNAME);

            // The as-cast yields null for anything that is not an Exception, so a null argument
            // and other objects both take the else branch.
            Exception exception = exceptionObject as Exception;
            if (exception != null)
            {
                this.messageLabel.Text = exception.Message;
                this.detailsTextBox.Text = exception.ToString();
            }
            else
            {
                // Null has no ToString to call, so it gets fixed text.
                string text = exceptionObject == null ? "Unknown error" : exceptionObject.ToString();
                this.messageLabel.Text = text;
                this.detailsTextBox.Text = text;
            }
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.errorPictureBox = new System.Windows.Forms.PictureBox();
            this.introLabel = new System.Windows.Forms.Label();
            this.messageLabel = new System.Windows.Forms.Label();
            this.detailsLabel = new System.Windows.Forms.Label();
            this.detailsTextBox = new System.Windows.Forms.TextBox();
            this.okButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // errorPictureBox
            // 
            this.errorPictureBox.Image = System.Drawing.SystemIcons.Error.ToBitmap();
            this.errorPictureBox.Location = new System.Drawing.Point(12, 12);
            this.errorPictureBox.Name = "errorPictureBox";
            this.errorPictureBox.Size = new System.Drawing.Size(32, 32);
            this.errorPictureBox.TabIndex = 0;
            this.errorPictureBox.TabStop = false;
            // 
            // introLabel
            // 
            this.introLabel.Location = new System.Drawing.Point(56, 12);
            this.introLabel.Name = "introLabel";
            this.introLabel.Size = new System.Drawing.Size(412, 20);
            this.introLabel.TabIndex = 1;
            // 
            // messageLabel
            // 
            this.messageLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.messageLabel.Location = new System.Drawing.Point(56, 36);
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.Size = new System.Drawing.Size(412, 48);
            this.messageLabel.TabIndex = 2;
            // 
            // detailsLabel
            // 
            this.detailsLabel.AutoSize = true;
            this.detailsLabel.Location = new System.Drawing.Point(12, 92);
            this.detailsLabel.Name = "detailsLabel";
            this.detailsLabel.TabIndex = 3;
            this.detailsLabel.Text = "Details:";
            // 
            // detailsTextBox
            // 
            this.detailsTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.detailsTextBox.Location = new System.Drawing.Point(12, 110);
            this.detailsTextBox.Multiline = true;
            this.detailsTextBox.Name = "detailsTextBox";
            this.detailsTextBox.ReadOnly = true;
            this.detailsTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.detailsTextBox.Size = new System.Drawing.Size(456, 180);
            this.detailsTextBox.TabIndex = 4;
            this.detailsTextBox.WordWrap = false;
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.okButton.Location = new System.Drawing.Point(393, 302);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 5;
            this.okButton.Text = "OK";
            // 
            // ErrorMessage
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.okButton;
            this.ClientSize = new System.Drawing.Size(480, 337);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.detailsTextBox);
            this.Controls.Add(this.detailsLabel);
            this.Controls.Add(this.messageLabel);
            this.Controls.Add(this.introLabel);
            this.Controls.Add(this.errorPictureBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ErrorMessage";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
