using System;
using System.Drawing;
using System.Windows.Forms;
using SilentImageUtilities;

namespace SilentImageDialogs
{
    /// <summary>
    /// The About box: the product description, version and copyright that MainWindow collects at
    /// start into MapViewConstants.
    /// </summary>
    public class AboutMapView : System.Windows.Forms.Form
    {
        #region Controls

        private System.Windows.Forms.Label productLabel;
        private System.Windows.Forms.Label versionLabel;
        private System.Windows.Forms.Label copyrightLabel;
        private System.Windows.Forms.Label separatorLabel;
        private System.Windows.Forms.Button okButton;

        #endregion

        /// <summary>
        /// Builds the About box. The texts are read each time it is shown, so one instance made
        /// before MainWindow.Initialize shows the collected values.
        /// </summary>
        public AboutMapView()
        {
            InitializeComponent();
        }

        #region Event handlers

        /// <summary>
        /// Reads the product description, version and copyright when the box is shown.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            // VisibleChanged also fires when the box is hidden; only showing refreshes the texts.
            if (this.Visible)
            {
                this.Text = string.Format(System.Globalization.CultureInfo.CurrentCulture, "About {0}", MapViewConstants.APPNAME);
                this.productLabel.Text = MapViewConstants.productDesc;
                this.versionLabel.Text = MapViewConstants.versionInfo;
                this.copyrightLabel.Text = MapViewConstants.copyright;
            }
            // The base call comes after the labels are set, so VisibleChanged subscribers see the
            // new texts.
            base.OnVisibleChanged(e);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// The OK button is both accept and cancel button with result OK, so Enter, Esc and a click
        /// all close the box with OK.
        /// </summary>
        private void InitializeComponent()
        {
            this.productLabel = new System.Windows.Forms.Label();
            this.versionLabel = new System.Windows.Forms.Label();
            this.copyrightLabel = new System.Windows.Forms.Label();
            this.separatorLabel = new System.Windows.Forms.Label();
            this.okButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // productLabel
            // 
            this.productLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.productLabel.Location = new System.Drawing.Point(16, 16);
            this.productLabel.Name = "productLabel";
            this.productLabel.Size = new System.Drawing.Size(296, 24);
            this.productLabel.TabIndex = 0;
            // 
            // versionLabel
            // 
            this.versionLabel.Location = new System.Drawing.Point(16, 48);
            this.versionLabel.Name = "versionLabel";
            this.versionLabel.Size = new System.Drawing.Size(296, 18);
            this.versionLabel.TabIndex = 1;
            // 
            // copyrightLabel
            // 
            this.copyrightLabel.Location = new System.Drawing.Point(16, 70);
            this.copyrightLabel.Name = "copyrightLabel";
            this.copyrightLabel.Size = new System.Drawing.Size(296, 32);
            this.copyrightLabel.TabIndex = 2;
            // 
            // separatorLabel
            // 
            this.separatorLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.separatorLabel.Location = new System.Drawing.Point(8, 110);
            this.separatorLabel.Name = "separatorLabel";
            this.separatorLabel.Size = new System.Drawing.Size(312, 2);
            this.separatorLabel.TabIndex = 3;
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.okButton.Location = new System.Drawing.Point(245, 120);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 4;
            this.okButton.Text = "OK";
            // 
            // AboutMapView
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.okButton;
            this.ClientSize = new System.Drawing.Size(328, 151);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.separatorLabel);
            this.Controls.Add(this.copyrightLabel);
            this.Controls.Add(this.versionLabel);
            this.Controls.Add(this.productLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutMapView";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "About";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
