using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SilentImageUtilities
{
    /// <summary>
    /// How a CollapsibleSplitter draws its grip.
    /// </summary>
    public enum CollapsibleSplitterVisualStyles
    {
        /// <summary>
        /// A raised band in the middle of the splitter with an arrow at each end and dots between,
        /// like the grip of an explorer bar.
        /// </summary>
        ExplorerBar
    }

    /// <summary>
    /// A Splitter with a grip in its middle: clicking the grip hides ControlToHide (the control the
    /// splitter sizes) and clicking it again shows it. Dragging elsewhere sizes it as a Splitter
    /// does; a collapsed splitter does not drag.
    /// </summary>
    public class CollapsibleSplitter : System.Windows.Forms.Splitter
    {
        private const int GripLength = 115;

        private Control controlToHide;
        private bool collapsed;
        private bool isCollapsible = true;
        private bool mouseOverGrip;
        private bool mouseDownHandled;
        private CollapsibleSplitterVisualStyles visualStyle = CollapsibleSplitterVisualStyles.ExplorerBar;
        private Border3DStyle borderStyle3D = Border3DStyle.Flat;

        // Sliding animation, used when UseAnimations is true.
        private Timer animationTimer;
        private int animationStepSize;
        private int fullSize;
        private bool animationCollapsing;

        /// <summary>
        /// Builds a collapsible splitter.
        /// </summary>
        public CollapsibleSplitter()
        {
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.AnimationDelay = 20;
            this.AnimationStep = 20;
        }

        /// <summary>
        /// Thick enough for the grip: 8 pixels.
        /// </summary>
        protected override Size DefaultSize
        {
            get
            {
                return new Size(8, 8);
            }
        }

        #region Properties

        /// <summary>
        /// The control the splitter hides and shows (the control it sizes).
        /// </summary>
        [DefaultValue(null)]
        public Control ControlToHide
        {
            get
            {
                return this.controlToHide;
            }
            set
            {
                if (this.controlToHide != null)
                {
                    this.controlToHide.VisibleChanged -= new EventHandler(this.controlToHide_VisibleChanged);
                }
                this.controlToHide = value;
                if (this.controlToHide != null)
                {
                    this.controlToHide.VisibleChanged += new EventHandler(this.controlToHide_VisibleChanged);
                }
                this.Invalidate();
            }
        }

        /// <summary>
        /// True when ControlToHide is hidden. While the splitter itself is not on screen (say its
        /// tab is not shown) the last state seen is reported.
        /// </summary>
        [Browsable(false)]
        public bool IsCollapsed
        {
            get
            {
                this.UpdateCollapsedState();
                return this.collapsed;
            }
        }

        /// <summary>
        /// Whether the grip is drawn and clicking it collapses and expands ControlToHide.
        /// </summary>
        [DefaultValue(true)]
        public bool IsCollapsible
        {
            get
            {
                return this.isCollapsible;
            }
            set
            {
                this.isCollapsible = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// How the grip is drawn.
        /// </summary>
        [DefaultValue(CollapsibleSplitterVisualStyles.ExplorerBar)]
        public CollapsibleSplitterVisualStyles VisualStyle
        {
            get
            {
                return this.visualStyle;
            }
            set
            {
                this.visualStyle = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// The 3D border drawn around the grip.
        /// </summary>
        [DefaultValue(Border3DStyle.Flat)]
        public Border3DStyle BorderStyle3D
        {
            get
            {
                return this.borderStyle3D;
            }
            set
            {
                this.borderStyle3D = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Whether collapsing and expanding slide ControlToHide instead of hiding it at once.
        /// </summary>
        [DefaultValue(false)]
        public bool UseAnimations { get; set; }

        /// <summary>
        /// Milliseconds between the steps of the slide.
        /// </summary>
        public int AnimationDelay { get; set; }

        /// <summary>
        /// How far each step of the slide moves, in percent of ControlToHide's size.
        /// </summary>
        public int AnimationStep { get; set; }

        /// <summary>
        /// Whether the parent form shrinks by ControlToHide's size when it collapses and grows
        /// back when it expands, so the rest of the form keeps its size.
        /// </summary>
        [DefaultValue(false)]
        public bool ExpandParentForm { get; set; }

        #endregion

        #region Collapse and expand

        private bool IsVertical
        {
            get
            {
                return this.Dock == DockStyle.Left || this.Dock == DockStyle.Right;
            }
        }

        private void UpdateCollapsedState()
        {
            // Control.Visible is false for every child of a hidden parent, so ControlToHide's own
            // state can only be read while the splitter beside it is on screen.
            if (this.controlToHide != null && this.Visible)
            {
                this.collapsed = !this.controlToHide.Visible;
            }
        }

        private void ToggleState()
        {
            if (this.controlToHide == null || (this.animationTimer != null && this.animationTimer.Enabled))
            {
                return;
            }
            this.UpdateCollapsedState();
            bool collapse = !this.collapsed;

            if (this.ExpandParentForm)
            {
                this.ResizeParentForm(collapse);
            }

            if (this.UseAnimations && this.AnimationStep > 0)
            {
                this.StartAnimation(collapse);
            }
            else if (collapse)
            {
                this.controlToHide.Hide();
            }
            else
            {
                this.controlToHide.Show();
            }
            this.collapsed = collapse;
            this.Invalidate();
        }

        private void ResizeParentForm(bool collapse)
        {
            Form form = this.FindForm();
            if (form == null || form.WindowState != FormWindowState.Normal)
            {
                return;
            }
            int size = this.IsVertical ? this.controlToHide.Width : this.controlToHide.Height;
            if (collapse)
            {
                size = -size;
            }
            if (this.IsVertical)
            {
                form.Width += size;
            }
            else
            {
                form.Height += size;
            }
        }

        private void StartAnimation(bool collapse)
        {
            this.animationCollapsing = collapse;
            this.fullSize = this.IsVertical ? this.controlToHide.Width : this.controlToHide.Height;
            this.animationStepSize = Math.Max(1, this.fullSize * this.AnimationStep / 100);
            if (!collapse)
            {
                this.SetHiddenControlSize(0);
                this.controlToHide.Show();
            }
            if (this.animationTimer == null)
            {
                this.animationTimer = new Timer();
                this.animationTimer.Tick += new EventHandler(this.animationTimer_Tick);
            }
            this.animationTimer.Interval = Math.Max(1, this.AnimationDelay);
            this.animationTimer.Start();
        }

        private void animationTimer_Tick(object sender, EventArgs e)
        {
            int size = this.IsVertical ? this.controlToHide.Width : this.controlToHide.Height;
            if (this.animationCollapsing)
            {
                size -= this.animationStepSize;
                if (size <= 0)
                {
                    this.animationTimer.Stop();
                    this.controlToHide.Hide();
                    // The control comes back at its old size when it is shown again.
                    this.SetHiddenControlSize(this.fullSize);
                    return;
                }
            }
            else
            {
                size += this.animationStepSize;
                if (size >= this.fullSize)
                {
                    this.animationTimer.Stop();
                    size = this.fullSize;
                }
            }
            this.SetHiddenControlSize(size);
        }

        private void SetHiddenControlSize(int size)
        {
            if (this.IsVertical)
            {
                this.controlToHide.Width = size;
            }
            else
            {
                this.controlToHide.Height = size;
            }
        }

        private void controlToHide_VisibleChanged(object sender, EventArgs e)
        {
            this.UpdateCollapsedState();
            this.Invalidate();
        }

        #endregion

        #region Mouse

        private Rectangle GripRectangle
        {
            get
            {
                if (this.IsVertical)
                {
                    return new Rectangle(0, (this.Height - GripLength) / 2, this.Width, GripLength);
                }
                return new Rectangle((this.Width - GripLength) / 2, 0, GripLength, this.Height);
            }
        }

        /// <summary>
        /// A press on the grip (or anywhere while collapsed) does not start a drag.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (this.controlToHide != null && this.isCollapsible && (this.IsCollapsed || this.GripRectangle.Contains(e.Location)))
            {
                this.mouseDownHandled = true;
                return;
            }
            base.OnMouseDown(e);
        }

        /// <summary>
        /// A click on the grip collapses or expands ControlToHide.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (this.mouseDownHandled)
            {
                this.mouseDownHandled = false;
                if (e.Button == MouseButtons.Left && this.GripRectangle.Contains(e.Location))
                {
                    this.ToggleState();
                }
                return;
            }
            base.OnMouseUp(e);
        }

        /// <summary>
        /// Shows a hand over the grip and the sizing cursor elsewhere (none while collapsed).
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.None)
            {
                bool overGrip = this.isCollapsible && this.controlToHide != null && this.GripRectangle.Contains(e.Location);
                if (overGrip != this.mouseOverGrip)
                {
                    this.mouseOverGrip = overGrip;
                    this.Invalidate();
                }
                if (overGrip)
                {
                    this.Cursor = Cursors.Hand;
                }
                else if (this.controlToHide != null && this.isCollapsible && this.IsCollapsed)
                {
                    this.Cursor = Cursors.Default;
                }
                else
                {
                    this.Cursor = this.IsVertical ? Cursors.VSplit : Cursors.HSplit;
                }
            }
            if (!this.mouseDownHandled)
            {
                base.OnMouseMove(e);
            }
        }

        /// <summary>
        /// Redraws the grip without its highlight.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            this.mouseOverGrip = false;
            this.Invalidate();
            base.OnMouseLeave(e);
        }

        #endregion

        #region Painting

        /// <summary>
        /// Draws the splitter and, when collapsible, the grip with its arrows.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            using (SolidBrush background = new SolidBrush(this.BackColor))
            {
                g.FillRectangle(background, this.ClientRectangle);
            }
            if (!this.isCollapsible || this.controlToHide == null)
            {
                base.OnPaint(e);
                return;
            }

            Rectangle grip = this.GripRectangle;
            using (SolidBrush gripBrush = new SolidBrush(this.mouseOverGrip ? ControlPaint.Light(SystemColors.Highlight, 1.5f) : ControlPaint.Light(SystemColors.Control)))
            {
                g.FillRectangle(gripBrush, grip);
            }
            ControlPaint.DrawBorder3D(g, grip, this.borderStyle3D);

            // Arrows point where ControlToHide goes: toward its side to collapse, away to expand.
            bool pointToHiddenSide = !this.IsCollapsed;
            ArrowDirection direction;
            switch (this.Dock)
            {
                case DockStyle.Right:
                    direction = pointToHiddenSide ? ArrowDirection.Right : ArrowDirection.Left;
                    break;
                case DockStyle.Top:
                    direction = pointToHiddenSide ? ArrowDirection.Up : ArrowDirection.Down;
                    break;
                case DockStyle.Bottom:
                    direction = pointToHiddenSide ? ArrowDirection.Down : ArrowDirection.Up;
                    break;
                default:
                    direction = pointToHiddenSide ? ArrowDirection.Left : ArrowDirection.Right;
                    break;
            }

            g.SmoothingMode = SmoothingMode.AntiAlias;
            if (this.IsVertical)
            {
                int x = grip.Left + grip.Width / 2;
                this.DrawArrow(g, new Point(x, grip.Top + 6), direction);
                this.DrawArrow(g, new Point(x, grip.Bottom - 6), direction);
                for (int y = grip.Top + 14; y < grip.Bottom - 14; y += 3)
                {
                    this.DrawDot(g, x - 1, y);
                }
            }
            else
            {
                int y = grip.Top + grip.Height / 2;
                this.DrawArrow(g, new Point(grip.Left + 6, y), direction);
                this.DrawArrow(g, new Point(grip.Right - 6, y), direction);
                for (int x = grip.Left + 14; x < grip.Right - 14; x += 3)
                {
                    this.DrawDot(g, x, y - 1);
                }
            }
            base.OnPaint(e);
        }

        private void DrawArrow(Graphics g, Point center, ArrowDirection direction)
        {
            Point[] points;
            switch (direction)
            {
                case ArrowDirection.Left:
                    points = new Point[] { new Point(center.X - 2, center.Y), new Point(center.X + 1, center.Y - 3), new Point(center.X + 1, center.Y + 3) };
                    break;
                case ArrowDirection.Right:
                    points = new Point[] { new Point(center.X + 2, center.Y), new Point(center.X - 1, center.Y - 3), new Point(center.X - 1, center.Y + 3) };
                    break;
                case ArrowDirection.Up:
                    points = new Point[] { new Point(center.X, center.Y - 2), new Point(center.X - 3, center.Y + 1), new Point(center.X + 3, center.Y + 1) };
                    break;
                default:
                    points = new Point[] { new Point(center.X, center.Y + 2), new Point(center.X - 3, center.Y - 1), new Point(center.X + 3, center.Y - 1) };
                    break;
            }
            g.FillPolygon(SystemBrushes.ControlDarkDark, points);
        }

        private void DrawDot(Graphics g, int x, int y)
        {
            g.FillRectangle(SystemBrushes.ControlLightLight, x + 1, y + 1, 1, 1);
            g.FillRectangle(SystemBrushes.ControlDark, x, y, 1, 1);
        }

        #endregion

        /// <summary>
        /// Releases the animation timer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.animationTimer != null)
            {
                this.animationTimer.Dispose();
                this.animationTimer = null;
            }
            base.Dispose(disposing);
        }
    }
}
