// Stand-in for the XPanderControl assembly (a third-party collapsible task-pane control), which is
// not served anywhere. This class is the task pane itself: it stacks its XPander sections from
// top to bottom in the order they were added, moves them up or down when one collapses or
// expands, and scrolls when they do not fit. Its background is a plain vertical gradient.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace XPanderControl
{
    /// <summary>
    /// A scrolling pane that stacks its XPander sections vertically.
    /// </summary>
    public class XPanderList : Panel
    {
        #region Fields

        /// <summary>Space above the first section.</summary>
        private const int TopMargin = 10;

        /// <summary>Space left and right of the sections.</summary>
        private const int SideMargin = 8;

        /// <summary>Space between two sections.</summary>
        private const int Spacing = 14;

        private Color backColorDark = SystemColors.ControlDark;
        private Color backColorLight = SystemColors.ControlLight;

        #endregion

        #region Construction

        /// <summary>
        /// Creates an empty pane that scrolls vertically when its sections do not fit.
        /// </summary>
        public XPanderList()
        {
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
                ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            this.AutoScroll = true;
        }

        #endregion

        #region Properties

        /// <summary>Colour at the bottom of the background gradient.</summary>
        public Color BackColorDark
        {
            get { return this.backColorDark; }
            set { this.backColorDark = value; this.Invalidate(); }
        }

        /// <summary>Colour at the top of the background gradient.</summary>
        public Color BackColorLight
        {
            get { return this.backColorLight; }
            set { this.backColorLight = value; this.Invalidate(); }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Stacks the sections, then lets the pane work out its scroll bar; stacks again when the
        /// scroll bar changed the width left for the sections.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            this.StackSections();
            base.OnLayout(levent);
            this.StackSections();
        }

        /// <summary>
        /// Paints the background as a vertical gradient from BackColorLight to BackColorDark.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            Rectangle area = this.ClientRectangle;
            if (area.Width <= 0 || area.Height <= 0)
            {
                return;
            }

            using (LinearGradientBrush brush = new LinearGradientBrush(area, this.backColorLight,
                this.backColorDark, LinearGradientMode.Vertical))
            {
                e.Graphics.FillRectangle(brush, area);
            }
        }

        /// <summary>
        /// Repaints the whole background after a scroll so the gradient stays fixed to the pane.
        /// </summary>
        protected override void OnScroll(ScrollEventArgs se)
        {
            base.OnScroll(se);
            this.Invalidate();
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Places the visible sections one below the other, full width, and sets how far the
        /// pane scrolls.
        /// </summary>
        private void StackSections()
        {
            // DisplayRectangle leaves out a shown vertical scroll bar (ClientSize does not on Mono).
            int width = Math.Max(0, this.DisplayRectangle.Width - (2 * SideMargin));
            int y = this.AutoScrollPosition.Y + TopMargin;
            foreach (Control child in this.Controls)
            {
                if (!(child is XPander) || !child.Visible)
                {
                    continue;
                }

                if (child.Left != SideMargin || child.Top != y || child.Width != width)
                {
                    child.SetBounds(SideMargin, y, width, child.Height);
                }

                y += child.Height + Spacing;
            }

            // The content's height (without the scroll offset) sets how far the pane scrolls.
            int contentHeight = y - this.AutoScrollPosition.Y - Spacing + TopMargin;
            if (this.AutoScrollMinSize.Height != contentHeight)
            {
                this.AutoScrollMinSize = new Size(0, contentHeight);
            }
        }

        #endregion
    }
}
