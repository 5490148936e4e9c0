using System;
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
    }
}
