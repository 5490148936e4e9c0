using System;
using System.Drawing;
using System.Windows.Forms;

namespace SilentImageDialogs
{
    /// <summary>
    /// One of the navigation links above the main tabs (Map, Hit List, ...). The selected one is
    /// drawn bold on a light tab; clicking the link calls NotifyLinkButtonClicked.
    /// </summary>
    public class MainNavigationLinkButton : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Called when the link is clicked.
        /// </summary>
        public delegate void LinkButtonClicked(object sender, LinkLabelLinkClickedEventArgs e);

        #region Controls

        private System.Windows.Forms.LinkLabel linkLabel;

        #endregion

        private bool selected;

        /// <summary>
        /// Builds an unselected link button.
        /// </summary>
        public MainNavigationLinkButton()
        {
            // The main window's designer gives the buttons a transparent background.
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            InitializeComponent();
            this.ApplySelection();
        }

        #region Properties

        /// <summary>
        /// The text of the link.
        /// </summary>
        public string LinkText
        {
            get
            {
                return this.linkLabel.Text;
            }
            set
            {
                this.linkLabel.Text = value;
            }
        }

        /// <summary>
        /// True when the button stands for the tab shown: drawn bold on a light background.
        /// </summary>
        public bool Selected
        {
            get
            {
                return this.selected;
            }
            set
            {
                this.selected = value;
                this.ApplySelection();
            }
        }

        /// <summary>
        /// Called with this button when its link is clicked.
        /// </summary>
        public LinkButtonClicked NotifyLinkButtonClicked { get; set; }

        #endregion

        #region Event handlers

        /// <summary>
        /// Keeps the link's font in step with the control's.
        /// </summary>
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            this.ApplySelection();
        }

        private void linkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            LinkButtonClicked notify = this.NotifyLinkButtonClicked;
            if (notify != null)
            {
                notify(this, e);
            }
        }

        private void ApplySelection()
        {
            if (this.selected)
            {
                this.linkLabel.Font = new Font(this.Font, FontStyle.Bold);
                this.linkLabel.BackColor = SystemColors.Window;
                this.linkLabel.LinkColor = SystemColors.ControlText;
                this.linkLabel.ActiveLinkColor = SystemColors.ControlText;
                this.linkLabel.LinkBehavior = LinkBehavior.NeverUnderline;
                this.linkLabel.BorderStyle = BorderStyle.FixedSingle;
            }
            else
            {
                this.linkLabel.Font = this.Font;
                this.linkLabel.BackColor = Color.Transparent;
                this.linkLabel.LinkColor = Color.FromArgb(0, 0, 255);
                this.linkLabel.ActiveLinkColor = Color.Red;
                this.linkLabel.LinkBehavior = LinkBehavior.HoverUnderline;
                this.linkLabel.BorderStyle = BorderStyle.None;
            }
        }

        #endregion

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.linkLabel = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // linkLabel
            // 
            this.linkLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.linkLabel.Location = new System.Drawing.Point(0, 0);
            this.linkLabel.Name = "linkLabel";
            this.linkLabel.Size = new System.Drawing.Size(100, 27);
            this.linkLabel.TabIndex = 0;
            this.linkLabel.TabStop = true;
            this.linkLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.linkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_LinkClicked);
            // 
            // MainNavigationLinkButton
            // 
            this.Controls.Add(this.linkLabel);
            this.Name = "MainNavigationLinkButton";
            this.Size = new System.Drawing.Size(100, 27);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
