using System;
using System.Drawing;
using System.Windows.Forms;

namespace SilentImageUtilities
{
    /// <summary>
    /// The system tool strip look without the border line it draws around a tool strip.
    /// </summary>
    public class BorderlessToolStripSystemRenderer : System.Windows.Forms.ToolStripSystemRenderer
    {
        /// <summary>
        /// Draws no border.
        /// </summary>
        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
        }

        /// <summary>
        /// Draws an enabled item's text in the text colour of the strip's parent when the item has
        /// the default colour: Windows passes the parent's colour down to a tool strip, Mono does
        /// not, and the default black is invisible on the map panel.
        /// </summary>
        protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
        {
            if (e.Item.Enabled && e.ToolStrip.Parent != null && e.TextColor == SystemColors.ControlText)
            {
                e.TextColor = e.ToolStrip.Parent.ForeColor;
            }
            base.OnRenderItemText(e);
        }
    }
}
