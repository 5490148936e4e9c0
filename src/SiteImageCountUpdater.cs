/*
 * Writes per-folder image and video counts into a native list view, or a grand total into a
 * status-bar part, by sending ANSI window messages to a raw control handle. One constructor finds
 * the target column by its header text; the other takes the index directly. UpdateSiteList finds
 * each named row and sets its count cell. UpdateStatusTotal adds up the counts over all named
 * locations. Each message's strings and structures go into CoTaskMem buffers that are freed right
 * after the send.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Globalization;

namespace SilentImage
{
    internal class SiteImageCountUpdater
    {
        /// <summary>
        /// Mirrors the native list-view column record read by LVM_GETCOLUMNA; pszText points to a
        /// buffer this code allocates.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Auto)]
        public struct LVCOLUMN
        {
            public uint mask;              // flags indicating which members contain data
            public int fmt;                // column alignment format
            public int cx;                 // width of column
            public IntPtr pszText;         // text of the column
            public int cchTextMax;         // Max size of the text buffer
            public int iSubItem;           // Index of the subitem, -1 if item
            public int iImage;             // image list index
            public int iOrder;             // Index of the column left to right
        }
        /// <summary>
        /// Search record for LVM_FINDITEMA; only flags and psz are filled in here.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct LVFINDINFO
        {
            internal uint flags;
            internal IntPtr psz;
            internal IntPtr lParam;
            internal OwnerDataListView.POINT pt;
            internal uint vkDirection;
        }

        public enum ListViewColumnMask
        {
            // LVCOLUMN structure mask values
            LVCF_TEXT    = 0x0004,
            LVCF_SUBITEM = 0x0008,
        }
        public enum StatusBarMessages
        {
            SB_FIRST = 0x400,
            SB_SETTEXT = SB_FIRST+1, // wParam = Part, lParam = text
            SB_GETPARTS = SB_FIRST+6
        }

        /// <summary>
        /// ANSI message variants, so every string here is marshaled with the Ansi helpers.
        /// </summary>
        private const int LVM_GETCOLUMNA = 0x1019;
        private const int LVM_FINDITEMA = 0x100D;
        private const int LVM_SETITEMTEXTA = 0x102E;

        private string m_SitePath;
        private IntPtr m_CtrlHandle;
        private ArrayList m_Names;
        private int m_iSubItem;

        public SiteImageCountUpdater(string sitePath, IntPtr lvHandle, ArrayList names)
        {
            m_SitePath = sitePath;
            m_CtrlHandle = lvHandle;
            m_Names = names;

            LVCOLUMN lvc = new LVCOLUMN();
            string sName = "# Pics/Vids";
            int fSuccess = 1;   // assume success until some operation fails.
            // Starting at 1 skips column 0 when matching the header.
            int i = 1;
            IntPtr localPtr_LVCOLUMN =System.Runtime.InteropServices.Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(LVCOLUMN)));
            lvc.mask =(uint)(ListViewColumnMask.LVCF_TEXT | ListViewColumnMask.LVCF_SUBITEM);
            // The control copies each column's ANSI text into this buffer.
            lvc.cchTextMax = 256;
            lvc.pszText = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(lvc.cchTextMax);

            // Ends when the control reports failure, or when a match sets i to -1.
            while (fSuccess == 1 && i > 0)
            {
                lvc.iSubItem = i;
                // Copied again on each pass because iSubItem changes between sends.
                System.Runtime.InteropServices.Marshal.StructureToPtr(lvc, localPtr_LVCOLUMN, false);

                fSuccess = OwnerDataListView.Win32Structs.SendMessage(m_CtrlHandle, LVM_GETCOLUMNA, i, localPtr_LVCOLUMN);

                if (fSuccess == 1)
                {
                    string g = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(lvc.pszText);
                    if (g == sName)
                        i = -1;
                    else
                        i++;
                }
            }
            // lvc.iSubItem still holds the matching index because the loop stops right after the
            // match. Example: headers "Name", "Date", "# Pics/Vids" give 2. With no match,
            // m_iSubItem stays 0.
            if (i == -1)
                m_iSubItem = lvc.iSubItem;
            System.Runtime.InteropServices.Marshal.FreeCoTaskMem(lvc.pszText);
            System.Runtime.InteropServices.Marshal.FreeCoTaskMem(localPtr_LVCOLUMN);
        }

        /// <summary>
        /// Uses iPanel as the index with no lookup; UpdateStatusTotal treats it as a status-bar
        /// part number.
        /// </summary>
        public SiteImageCountUpdater(string sitePath, IntPtr lvHandle, ArrayList names, int iPanel)
        {
            m_SitePath = sitePath;
            m_CtrlHandle = lvHandle;
            m_Names = names;
            m_iSubItem = iPanel;
        }

        public void UpdateSiteList()
        {
            string[] arr = null;
            
            //Get the index of the item - use FindItem to find the item
            LVFINDINFO info = new LVFINDINFO();
            OwnerDataListView.LVITEM lvI = new OwnerDataListView.LVITEM();
            // Here the entries of m_Names are cast to string row labels.
            for (int i = 0; i < m_Names.Count; i++)
            {
                int fSuccess;

                info.flags = (uint)OwnerDataListView.LVFINDINFOFlags.LVFI_STRING;
                // A fresh ANSI copy of the name on each pass, freed right after the search.
                info.psz = Marshal.StringToCoTaskMemAnsi((string)m_Names[i]);

                IntPtr ptrInfo =System.Runtime.InteropServices.Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(LVFINDINFO)));
                System.Runtime.InteropServices.Marshal.StructureToPtr(info, ptrInfo, false);
                // A start index of -1 searches from the first item; the result is the row index or
                // -1.
                fSuccess = OwnerDataListView.Win32Structs.SendMessage(m_CtrlHandle, LVM_FINDITEMA, -1, ptrInfo);

                Marshal.FreeCoTaskMem(info.psz);
                System.Runtime.InteropServices.Marshal.FreeCoTaskMem(ptrInfo);

                if (fSuccess != -1)
                {
                    // The folder is the site path joined with the row name, so site "S" and row
                    // "Pond" give "S\Pond".
                    arr = SilentImageUtilities.GlobalFunctions.GetImageAndVideoFiles(
                        string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}\\{1}", m_SitePath, (string)m_Names[i]), false);

                    if (arr != null)
                    {
                        // Invariant culture keeps the count as plain digits.
                        string sImages = arr.Length.ToString(System.Globalization.CultureInfo.InvariantCulture);

                        //Set the text of the list item's subitem
                        lvI.iItem = fSuccess;
                        lvI.iSubItem = m_iSubItem;
                        lvI.pszText = System.Runtime.InteropServices.Marshal.StringToCoTaskMemAnsi(sImages);
                        IntPtr ptrItem = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(OwnerDataListView.LVITEM)));
                        System.Runtime.InteropServices.Marshal.StructureToPtr(lvI, ptrItem, false);
                        OwnerDataListView.Win32Structs.SendMessage(m_CtrlHandle, LVM_SETITEMTEXTA, fSuccess, ptrItem);
                        // Freed right after the send, since the text is read while the message is
                        // handled.
                        Marshal.FreeCoTaskMem(lvI.pszText);
                        System.Runtime.InteropServices.Marshal.FreeCoTaskMem(ptrItem);

                    }
                }
            }
        }

        public void UpdateStatusTotal()
        {
            string p = "";
            string[] arr = null;
            IntPtr p2;
            int ImageCount = 0;
            // SB_GETPARTS with a zero lParam returns the part count, so the panel must lie within
            // it. Example: 3 parts and index 2 pass the check.
            if (OwnerDataListView.Win32Structs.SendMessage(m_CtrlHandle, (int)StatusBarMessages.SB_GETPARTS, 0, 0) > m_iSubItem)
            {
                for (int i = 0; i < m_Names.Count; i++)
                {
                    // Here the entries are Location objects, and their name field gives the
                    // folder.
                    SilentImageUtilities.Location loc = m_Names[i] as SilentImageUtilities.Location;
                    p = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}\\{1}", m_SitePath, loc.name);
                    arr = null;
                    // A folder whose listing throws is skipped and counts as zero.
                    try
                    {
                        arr =
                            SilentImageUtilities.GlobalFunctions.GetImageAndVideoFiles(
                            p, false);
                    }
                    catch
                    {
                    }
                    if (arr != null)
                        ImageCount += arr.Length;
                }


                // Current culture, because this text is shown to the user.
                p2 = Marshal.StringToCoTaskMemAnsi(string.Format(CultureInfo.CurrentCulture, "Images:  {0}", ImageCount.ToString(CultureInfo.CurrentCulture)));

                // wParam picks the part that gets the text; the buffer is freed once the send
                // returns.
                OwnerDataListView.Win32Structs.SendMessage(m_CtrlHandle, (int)StatusBarMessages.SB_SETTEXT, m_iSubItem, p2);
                Marshal.FreeCoTaskMem(p2);
            }
        }
    }
}
