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
            this.SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.ResizeRedraw, true);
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
                this.PerformLayout();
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

        /// <summary>
        /// Keeps the link centred in the button.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            this.linkLabel.Location = new Point(
                Math.Max(0, (this.ClientSize.Width - this.linkLabel.Width) / 2),
                Math.Max(0, (this.ClientSize.Height - this.linkLabel.Height) / 2));
        }

        /// <summary>
        /// Draws the selected button as a light tab with a border.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (this.selected)
            {
                Rectangle tab = this.ClientRectangle;
                e.Graphics.FillRectangle(SystemBrushes.Window, tab);
                tab.Width -= 1;
                tab.Height -= 1;
                e.Graphics.DrawRectangle(SystemPens.ControlDark, tab);
            }
            base.OnPaint(e);
        }

        private void ApplySelection()
        {
            if (this.selected)
            {
                this.linkLabel.Font = new Font(this.Font, FontStyle.Bold);
                this.linkLabel.LinkColor = SystemColors.ControlText;
                this.linkLabel.ActiveLinkColor = SystemColors.ControlText;
                this.linkLabel.LinkBehavior = LinkBehavior.NeverUnderline;
            }
            else
            {
                this.linkLabel.Font = this.Font;
                this.linkLabel.LinkColor = Color.FromArgb(0, 0, 255);
                this.linkLabel.ActiveLinkColor = Color.Red;
                this.linkLabel.LinkBehavior = LinkBehavior.HoverUnderline;
            }
            this.PerformLayout();
            this.Invalidate(true);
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
            this.linkLabel.AutoSize = true;
            this.linkLabel.BackColor = System.Drawing.Color.Transparent;
            this.linkLabel.Location = new System.Drawing.Point(0, 0);
            this.linkLabel.Name = "linkLabel";
            this.linkLabel.TabIndex = 0;
            this.linkLabel.TabStop = true;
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
