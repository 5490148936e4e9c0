// Stand-in for the XPanderControl assembly (a third-party collapsible task-pane control), which is
// not served anywhere. The program's task pane holds three XPander sections in an XPanderList;
// this class is one section: a caption bar that expands or collapses the section when clicked,
// drawn plainly with the caption colours the designer sets.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace XPanderControl
{
    /// <summary>
    /// A collapsible section: a caption bar above child controls. Collapsed, only the caption
    /// shows; expanded, the section has its designed height.
    /// </summary>
    public class XPander : Panel
    {
        #region Fields

        /// <summary>Height of the caption bar; the designer gives the section this top padding.</summary>
        private const int CaptionHeight = 25;

        private Color captionColor = SystemColors.ActiveCaption;
        private Font captionFont = new Font(Control.DefaultFont, FontStyle.Bold);
        private string captionText = string.Empty;
        private Color captionTextColor = SystemColors.ControlText;
        private Color captionTextHighlightColor = SystemColors.HotTrack;
        private bool isExpanded = true;
        private bool captionHot;
        private int expandedHeight;

        #endregion

        #region Construction

        /// <summary>
        /// Creates an expanded section with an empty caption.
        /// </summary>
        public XPander()
        {
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
                ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            this.Padding = new Padding(0, CaptionHeight, 0, 0);
            this.expandedHeight = this.Height;
        }

        #endregion

        #region Properties

        /// <summary>Colour of the caption bar.</summary>
        public Color CaptionColor
        {
            get { return this.captionColor; }
            set { this.captionColor = value; this.Invalidate(); }
        }

        /// <summary>Font of the caption text.</summary>
        public Font CaptionFont
        {
            get { return this.captionFont; }
            set { this.captionFont = value; this.Invalidate(); }
        }

        /// <summary>Text shown on the caption bar.</summary>
        public string CaptionText
        {
            get { return this.captionText; }
            set { this.captionText = value ?? string.Empty; this.Invalidate(); }
        }

        /// <summary>Colour of the caption text.</summary>
        public Color CaptionTextColor
        {
            get { return this.captionTextColor; }
            set { this.captionTextColor = value; this.Invalidate(); }
        }

        /// <summary>Colour of the caption text while the mouse is over the caption.</summary>
        public Color CaptionTextHighlightColor
        {
            get { return this.captionTextHighlightColor; }
            set { this.captionTextHighlightColor = value; this.Invalidate(); }
        }

        /// <summary>True while the section shows its child controls.</summary>
        public bool IsExpanded
        {
            get { return this.isExpanded; }
        }

        #endregion

        #region Expand / Collapse

        /// <summary>
        /// Shows the section at its designed height; the XPanderList moves the sections below.
        /// </summary>
        public void Expand()
        {
            if (this.isExpanded)
            {
                return;
            }

            this.isExpanded = true;
            this.Height = this.expandedHeight;
            this.Invalidate();
        }

        /// <summary>
        /// Shrinks the section to its caption bar; the XPanderList moves the sections below.
        /// </summary>
        public void Collapse()
        {
            if (!this.isExpanded)
            {
                return;
            }

            this.isExpanded = false;
            this.Height = CaptionHeight;
            this.Invalidate();
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Remembers the height set while expanded (the designed height) for the next Expand.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            if (this.isExpanded)
            {
                this.expandedHeight = this.Height;
            }

            base.OnSizeChanged(e);
        }

        /// <summary>
        /// Draws the body, its border and the caption bar with its text and an arrow.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Rectangle caption = new Rectangle(0, 0, this.Width, CaptionHeight);
            if (caption.Width <= 0)
            {
                return;
            }

            using (Pen border = new Pen(this.captionColor))
            {
                e.Graphics.DrawRectangle(border, 0, 0, this.Width - 1, this.Height - 1);
            }

            using (LinearGradientBrush brush = new LinearGradientBrush(caption, this.BackColor,
                this.captionColor, LinearGradientMode.Horizontal))
            {
                e.Graphics.FillRectangle(brush, caption);
            }

            Color textColor = this.captionHot ? this.captionTextHighlightColor : this.captionTextColor;
            Rectangle textRect = new Rectangle(6, 0, Math.Max(0, this.Width - 30), CaptionHeight);
            TextRenderer.DrawText(e.Graphics, this.captionText, this.captionFont, textRect, textColor,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis |
                TextFormatFlags.SingleLine);

            // Arrow on the right: up while expanded (a click collapses), down while collapsed.
            int cx = this.Width - 14;
            int cy = CaptionHeight / 2;
            Point[] arrow = this.isExpanded
                ? new Point[] { new Point(cx - 4, cy + 2), new Point(cx + 4, cy + 2), new Point(cx, cy - 3) }
                : new Point[] { new Point(cx - 4, cy - 2), new Point(cx + 4, cy - 2), new Point(cx, cy + 3) };
            using (SolidBrush arrowBrush = new SolidBrush(textColor))
            {
                e.Graphics.FillPolygon(arrowBrush, arrow);
            }
        }

        /// <summary>
        /// A click on the caption bar toggles the section.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Left && e.Y >= 0 && e.Y < CaptionHeight)
            {
                if (this.isExpanded)
                {
                    this.Collapse();
                }
                else
                {
                    this.Expand();
                }
            }
        }

        /// <summary>
        /// Highlights the caption text and shows a hand cursor while the mouse is over the caption.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            this.SetCaptionHot(e.Y >= 0 && e.Y < CaptionHeight);
        }

        /// <summary>
        /// Drops the caption highlight when the mouse leaves.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            this.SetCaptionHot(false);
        }

        #endregion

        #region Helpers

        private void SetCaptionHot(bool hot)
        {
            if (hot == this.captionHot)
            {
                return;
            }

            this.captionHot = hot;
            this.Cursor = hot ? Cursors.Hand : Cursors.Default;
            this.Invalidate(new Rectangle(0, 0, this.Width, CaptionHeight));
        }

        #endregion
    }
}
