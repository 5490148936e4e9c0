namespace SilentImage.Properties
{
    using System.Drawing;

    /// <summary>
    /// The program's pictures. The original art is not part of this source, so each one is a blank
    /// placeholder of the size the program uses it at.
    /// </summary>
    internal static class Resources
    {
        private static Bitmap blankImage;
        private static Bitmap unselectedPinImage;

        /// <summary>
        /// Blank 16 x 16 picture: the list image of a location without a marker type.
        /// </summary>
        internal static Bitmap blank
        {
            get { return blankImage ?? (blankImage = new Bitmap(16, 16)); }
        }

        /// <summary>
        /// Placeholder for the unselected map pin, used when an online marker picture cannot be had.
        /// </summary>
        internal static Bitmap unselected_pin_16bit_newest
        {
            get { return unselectedPinImage ?? (unselectedPinImage = new Bitmap(16, 16)); }
        }
    }
}
