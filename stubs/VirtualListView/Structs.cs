// Win32 structures of the VirtualListView stand-in (see Win32Structs.cs), laid out as in the
// Windows headers.
using System;
using System.Runtime.InteropServices;

namespace OwnerDataListView
{
    /// <summary>
    /// A point in client coordinates.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct POINT
    {
        /// <summary>Horizontal position.</summary>
        public int x;
        /// <summary>Vertical position.</summary>
        public int y;
    }

    /// <summary>
    /// A list view item or subitem, as the LVM_ item messages take it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct LVITEM
    {
        /// <summary>Which members hold data (LVIF_ flags).</summary>
        public uint mask;
        /// <summary>Index of the item.</summary>
        public int iItem;
        /// <summary>Index of the subitem, 0 for the item itself.</summary>
        public int iSubItem;
        /// <summary>State bits.</summary>
        public uint state;
        /// <summary>Which state bits are valid.</summary>
        public uint stateMask;
        /// <summary>Pointer to the text.</summary>
        public IntPtr pszText;
        /// <summary>Size of the text buffer, in characters.</summary>
        public int cchTextMax;
        /// <summary>Image list index.</summary>
        public int iImage;
        /// <summary>Value kept with the item.</summary>
        public IntPtr lParam;
        /// <summary>Indentation, in image widths.</summary>
        public int iIndent;
    }

    /// <summary>
    /// How LVM_FINDITEM matches (LVFINDINFO.flags).
    /// </summary>
    public enum LVFINDINFOFlags
    {
        /// <summary>Match the item text exactly.</summary>
        LVFI_STRING = 0x0002,
    }
}
