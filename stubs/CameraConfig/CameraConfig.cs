// Stand-in for the camera configuration program, a separate program of the camera's maker that
// MapView starts from Configure Camera (CFController.LaunchConfigApp, at the path
// GUIGlobalFunctions.GetConfigAppPath gives). That program is not available here, so this one only
// opens a small window saying which memory card folder it would configure: the folder MapView
// hands it as its first argument, or none.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CameraConfig
{
    /// <summary>
    /// The stand-in's only window.
    /// </summary>
    public class CameraConfigForm : Form
    {
        private Label messageLabel;
        private Button closeButton;

        /// <summary>
        /// Creates the window for the card folder cardFolder (null or empty: no card).
        /// </summary>
        public CameraConfigForm(string cardFolder)
        {
            this.InitializeComponent();
            this.messageLabel.Text = string.IsNullOrEmpty(cardFolder)
                ? "No memory card was handed over: there is no card to configure."
                : "Would configure the camera settings on the memory card at:\r\n\r\n" + cardFolder;
        }

        private void InitializeComponent()
        {
            this.messageLabel = new Label();
            this.closeButton = new Button();
            this.SuspendLayout();
            // 
            // messageLabel
            // 
            this.messageLabel.Location = new Point(12, 12);
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.Size = new Size(376, 80);
            this.messageLabel.TabIndex = 0;
            // 
            // closeButton
            // 
            this.closeButton.DialogResult = DialogResult.OK;
            this.closeButton.Location = new Point(313, 100);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new Size(75, 23);
            this.closeButton.TabIndex = 1;
            this.closeButton.Text = "Close";
            this.closeButton.Click += new EventHandler(this.closeButton_Click);
            // 
            // CameraConfigForm
            // 
            this.AcceptButton = this.closeButton;
            this.ClientSize = new Size(400, 135);
            this.Controls.Add(this.messageLabel);
            this.Controls.Add(this.closeButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CameraConfigForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Camera Configuration";
            this.ResumeLayout(false);
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        [STAThread]
        private static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.Run(new CameraConfigForm(args.Length > 0 ? args[0] : null));
        }
    }
}
