// Message numbers of the VirtualListView stand-in (see OwnerDataListView/Win32Structs.cs): the
// status bar messages its SendMessage answers, as in the Windows headers.
namespace VirtualListView
{
    /// <summary>
    /// Status bar message numbers (commctrl.h).
    /// </summary>
    internal static class NativeMessages
    {
        /// <summary>First status bar message.</summary>
        internal const int SB_FIRST = 0x400;
        /// <summary>Sets a part's text: wParam = part (low byte), lParam = text.</summary>
        internal const int SB_SETTEXT = SB_FIRST + 1;
        /// <summary>Gets the number of parts.</summary>
        internal const int SB_GETPARTS = SB_FIRST + 6;
    }
}
