// Stand-in for the VirtualListView assembly (a third-party owner-data list view control and its
// Win32 helpers), which is not available. The program uses only OwnerDataListView.Win32Structs:
// SendMessage and the structures it passes. On Mono there is no Win32 window procedure behind a
// WinForms handle, so SendMessage here answers the messages itself on the WinForms control that
// owns the handle: the status bar messages SB_GETPARTS and SB_SETTEXT that SiteImageCountUpdater
// sends to MainWindow's StatusBar. Other messages, and handles of other controls, return 0.
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace OwnerDataListView
{
    /// <summary>
    /// Win32 messages for controls, answered by the WinForms control that owns the handle.
    /// </summary>
    public class Win32Structs
    {
        #region Messages

        /// <summary>
        /// Sends a message to the control with the given handle; lParam is a pointer or value.
        /// Handles StatusBar SB_GETPARTS (returns the number of panels; the coordinates array is not
        /// filled) and SB_SETTEXT (the low byte of wParam is the panel index, lParam points to ANSI
        /// text; returns 1, or 0 for a panel that does not exist). The text is read before the
        /// call returns, so the caller may free it at once; the panel is changed on the control's
        /// own thread. Any other message returns 0.
        /// </summary>
        public static int SendMessage(IntPtr hWnd, int msg, int wParam, IntPtr lParam)
        {
            StatusBar statusBar = Control.FromHandle(hWnd) as StatusBar;
            if (statusBar == null)
                return 0;

            switch (msg)
            {
                case VirtualListView.NativeMessages.SB_GETPARTS:
                    return statusBar.Panels.Count;

                case VirtualListView.NativeMessages.SB_SETTEXT:
                {
                    int part = wParam & 0xFF;
                    if (part >= statusBar.Panels.Count)
                        return 0;
                    string text = lParam == IntPtr.Zero ? string.Empty : Marshal.PtrToStringAnsi(lParam);
                    if (statusBar.InvokeRequired)
                        statusBar.BeginInvoke(new MethodInvoker(delegate { Win32Structs.SetPanelText(statusBar, part, text); }));
                    else
                        Win32Structs.SetPanelText(statusBar, part, text);
                    return 1;
                }

                default:
                    return 0;
            }
        }

        /// <summary>
        /// SendMessage with a plain integer lParam.
        /// </summary>
        public static int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam)
        {
            return Win32Structs.SendMessage(hWnd, msg, wParam, new IntPtr(lParam));
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Sets a panel's text unless the panel has gone meanwhile.
        /// </summary>
        private static void SetPanelText(StatusBar statusBar, int part, string text)
        {
            if (part < statusBar.Panels.Count)
                statusBar.Panels[part].Text = text;
        }

        #endregion
    }
}
