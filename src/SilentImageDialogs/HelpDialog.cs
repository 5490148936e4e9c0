/*
 * Shows the fixed welcome text and keeps one preference, ShowStartupHelp, in step with its check
 * box. The constructor reads the stored value into the box. OnFormClosed writes the box's state
 * back and saves it, so the choice is stored however the dialog closes, whether by Close, Escape
 * or the title bar.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using SilentImageUtilities;

namespace SilentImageDialogs
{
    /// <summary>
    /// The welcome guide: the first steps with the program, and a check box that keeps the
    /// "ShowStartupHelp" preference (whether the guide opens at start).
    /// </summary>
    public class HelpDialog : System.Windows.Forms.Form
    {
        #region Controls

        private System.Windows.Forms.Label titleLabel;
        private System.Windows.Forms.TextBox guideTextBox;
        private System.Windows.Forms.CheckBox showAtStartCheckBox;
        private System.Windows.Forms.Button closeButton;

        #endregion

        /// <summary>
        /// Builds the guide; the check box starts from the stored preference (shown when unset).
        /// </summary>
        public HelpDialog()
        {
            InitializeComponent();

            this.Text = string.Format(CultureInfo.CurrentCulture, "Welcome to {0}", MapViewConstants.APPNAME);
            this.titleLabel.Text = this.Text;
            // true.ToString() is "True", so that text is what is parsed when Get falls back to its
            // second argument. Convert.ToBoolean accepts "True" or "False" in any case and throws
            // FormatException on other text.
            this.showAtStartCheckBox.Checked = Convert.ToBoolean(
                UserPrefs.GetInstance().Get("ShowStartupHelp", true.ToString()), CultureInfo.InvariantCulture);
        }

        #region Event handlers

        /// <summary>
        /// Keeps the check box's choice in the preferences ("True" or "False").
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // bool.ToString writes "True" or "False", the same form the constructor parses back.
            UserPrefs.GetInstance().Set("ShowStartupHelp", this.showAtStartCheckBox.Checked.ToString());
            // Save runs on every close, even when the box was not changed.
            UserPrefs.GetInstance().Save();
            base.OnFormClosed(e);
        }

        #endregion

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.titleLabel = new System.Windows.Forms.Label();
            this.guideTextBox = new System.Windows.Forms.TextBox();
            this.showAtStartCheckBox = new System.Windows.Forms.CheckBox();
            this.closeButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // titleLabel
            // 
            this.titleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.titleLabel.Location = new System.Drawing.Point(12, 12);
            this.titleLabel.Name = "titleLabel";
            this.titleLabel.Size = new System.Drawing.Size(456, 24);
            this.titleLabel.TabIndex = 0;
            // 
            // guideTextBox
            // 
            this.guideTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.guideTextBox.Location = new System.Drawing.Point(12, 44);
            this.guideTextBox.Multiline = true;
            this.guideTextBox.Name = "guideTextBox";
            this.guideTextBox.ReadOnly = true;
            this.guideTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.guideTextBox.Size = new System.Drawing.Size(456, 300);
            this.guideTextBox.TabIndex = 1;
            this.guideTextBox.TabStop = false;
            this.guideTextBox.Text =
                "Keep the pictures and videos of your trail cameras in order, site by site and camera by camera.\r\n\r\n" +
                "1. Create a site\r\n" +
                "A site is a place you watch, such as a farm or a lease. Use \"Create a new site\" in the task pane or Site > Add Site. Every new site starts with Camera Location 1 and a sample map.\r\n\r\n" +
                "2. Load the site's map\r\n" +
                "Use \"Load a new map\" (task pane, map toolbar or Site > Load Map) to show an aerial photo or a drawing of the site.\r\n\r\n" +
                "3. Add camera locations\r\n" +
                "Add a location for each place a camera stands (\"Add...\" under the location list, or Location > Add Location). With Place Camera Marker chosen, click the map where a camera stands to mark it.\r\n\r\n" +
                "4. Load pictures and videos\r\n" +
                "Put the camera's memory card in the card reader and choose \"View/Load New Pics & Vids\". The pictures are copied into a camera location and recorded.\r\n\r\n" +
                "5. View and search\r\n" +
                "Double-click a location or its marker to see its pictures and videos. The Hit List counts them by keyword.\r\n\r\n" +
                "This guide is always at Help > Welcome Guide.";
            // 
            // showAtStartCheckBox
            // 
            this.showAtStartCheckBox.Location = new System.Drawing.Point(12, 356);
            this.showAtStartCheckBox.Name = "showAtStartCheckBox";
            this.showAtStartCheckBox.Size = new System.Drawing.Size(360, 20);
            this.showAtStartCheckBox.TabIndex = 2;
            this.showAtStartCheckBox.Text = "Show this guide at start";
            // 
            // closeButton
            // 
            this.closeButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.closeButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.closeButton.Location = new System.Drawing.Point(393, 354);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(75, 23);
            this.closeButton.TabIndex = 3;
            this.closeButton.Text = "Close";
            // 
            // HelpDialog
            // 
            this.AcceptButton = this.closeButton;
            this.CancelButton = this.closeButton;
            this.ClientSize = new System.Drawing.Size(480, 389);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.showAtStartCheckBox);
            this.Controls.Add(this.guideTextBox);
            this.Controls.Add(this.titleLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HelpDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
