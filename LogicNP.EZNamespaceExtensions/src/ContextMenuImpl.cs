/*
 * Implements the shell's IContextMenu, IContextMenu2 and IContextMenu3 for namespace-extension
 * items. Each interface method forwards to one virtual Impl method, and from there the work goes
 * to the owning NSEFolder. QueryContextMenuImpl must run first. It creates the ShellMenu kept in
 * the menu field and lets the folder fill it through GetMenuitemsEventArgs. Later command lookups,
 * help strings, owner-draw and submenu notifications all resolve against that menu. Failures are
 * logged and returned as S_FALSE or E_FAIL instead of being thrown to the host, except during
 * owner-draw painting.
 */
#region Using directives

using System;
using System.Runtime.InteropServices;
using log4net;
using System.Drawing;



#endregion

namespace LogicNP.EZNamespaceExtensions
{
    /// <summary>
    /// The ContextMenuImpl class is responsible for the context menu.
    /// </summary>
    public class ContextMenuImpl : IContextMenu, IContextMenu2, IContextMenu3
    {
        /// <summary>
        /// Receives the menu-building, execute, draw, measure and submenu events raised by this
        /// class.
        /// </summary>
        private NSEFolder parent;
        private NSEItem[] children;
        /// <summary>
        /// Replaced on each QueryContextMenuImpl call and null before the first one; lookups made
        /// before then throw inside the try blocks and are logged.
        /// </summary>
        private ShellMenu menu;
        
        protected internal ContextMenuImpl(NSEFolder parent, NSEItem[] children)
        {
            this.parent = parent;
            this.children = children;
            // Normalised to an empty array so the event args never hand a null Children array to
            // the folder.
            if (this.children == null)
            {
                this.children = new NSEItem[0];
            }
        }        

        #region COM Implementation for context menu
        /// <summary>
        /// cchMax counts characters. The wide copy is given bytes, so cchMax 260 becomes 520. Help
        /// text is copied when GCS_HELPTEXT is set; otherwise the verb is copied when no bit other
        /// than GCS_UNICODE is set. An unknown id leaves the buffer untouched but still returns S_OK.
        /// </summary>
        public virtual int GetCommandStringImpl(IntPtr idCmd, int uTypeP, IntPtr pwReserved, IntPtr pszName, int cchMax)
        {
            GetCommandStringFlags flags = (GetCommandStringFlags)uTypeP;
            try
            {
                // Help text takes priority: any flag set that includes GCS_HELPTEXT is handled
                // here, whatever other bits are present.
                if ((flags & GetCommandStringFlags.GCS_HELPTEXT) == GetCommandStringFlags.GCS_HELPTEXT)
                {                    
                    // idCmd is an offset from the idCmdFirst given to QueryContextMenuImpl, hence
                    // the relative lookup; a null item leaves the buffer unwritten.
                    ShellMenuItem mi = menu.menuData.MenuItemFromCmdIDRelative(idCmd.ToInt32());
                    if (mi != null)
                    {
                        if ((flags & GetCommandStringFlags.GCS_UNICODE) == GetCommandStringFlags.GCS_UNICODE)
                        {
                            Win32.StringCopyToUnmanagedMemW(mi.helpstring, pszName, (uint)(cchMax * 2));
                        }
                        else
                        {
                            Win32.StringCopyToUnmanagedMemA(mi.helpstring, pszName, (uint)cchMax);
                        }
                    }
                }
                else if ((flags & ~GetCommandStringFlags.GCS_UNICODE) == 0)
                {
                    ShellMenuItem mi = menu.menuData.MenuItemFromCmdIDRelative(idCmd.ToInt32());
                    if (mi != null)
                    {
                        if ((flags & GetCommandStringFlags.GCS_UNICODE) == GetCommandStringFlags.GCS_UNICODE)
                        {
                            Win32.StringCopyToUnmanagedMemW(mi.verb, pszName, (uint)(cchMax * 2));
                        }
                        else
                        {
                            Win32.StringCopyToUnmanagedMemA(mi.verb, pszName, (uint)cchMax);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Warn(ex);
                // Also reached when menu is still null because QueryContextMenuImpl has not run
                // yet.
                return Win32.S_FALSE;
            }
            return Win32.S_OK;
        }

        int IContextMenu.GetCommandString(IntPtr idCmd, int uType, IntPtr pwReserved, IntPtr pszName, int cchMax)
        {
            return GetCommandStringImpl(idCmd, uType, pwReserved, pszName, cchMax);
        }

        public virtual unsafe int InvokeCommandImpl(IntPtr lpiciP)
        {
            // The structure is read in place; only lpVerb, hwnd, nShow and fMask are used.
            CMINVOKECOMMANDINFO* lpici = (CMINVOKECOMMANDINFO*)lpiciP;
            try
            {
                ShellMenuItem item = null;
                // A nonzero high word means lpVerb points to an ANSI verb string; otherwise its
                // low value is a command offset from idCmdFirst.
                if (Win32.HIWORD(lpici->lpVerb) != 0)
                {
                    // lpici->lpVerb is a verb string
                    string verb = Marshal.PtrToStringAnsi(lpici->lpVerb);
                    // A verb string yields a new item with the verb in three fields and -1, not an
                    // entry from menu, so the folder can receive items it never added.
                    item = new ShellMenuItem(null, verb, verb, verb, -1);
                }
                else
                {
                    int cmdID = lpici->lpVerb.ToInt32();
                    // Can be null for an unknown offset; the null item is still passed on to the
                    // folder.
                    item = menu.menuData.MenuItemFromCmdIDRelative(cmdID);
                }
                ExecuteMenuitemsEventArgs e = new ExecuteMenuitemsEventArgs(item, children, lpici->hwnd, (ShowWindowStyle)lpici->nShow, lpici->fMask);
                parent.ExecuteMenuItemInt(e);
            }
            catch (Exception ex)
            {
                Log.Warn(ex);
                return Win32.S_FALSE;
            }
            return Win32.S_OK;
        }
        int IContextMenu.InvokeCommand(IntPtr lpici)
        {
            return InvokeCommandImpl(lpici);
        }
        public virtual int QueryContextMenuImpl(IntPtr hMenu, int indexMenu, int idCmdFirst, int idCmdLast, uint uFlags)
        {
            try
            {
                // Replaces any earlier menu, so command offsets from a previous query stop
                // resolving.
                menu = new ShellMenu(hMenu, idCmdFirst);
                // Capacity counts both ends: idCmdFirst 100 and idCmdLast 199 give 100 IDs.
                GetMenuitemsEventArgs e = new GetMenuitemsEventArgs(menu, children, (QueryContextMenuFlags)uFlags, indexMenu, idCmdLast - idCmdFirst + 1);
                parent.GetMenuItemsInt(e);
                // Reserved IDs are counted on top of currCmdID: with currCmdID 195, 10 reserved
                // and idCmdLast 199, 205 exceeds the limit and the call returns E_FAIL.
                if (menu.menuData.currCmdID + e.reservedMenuItemCount > idCmdLast)
                {
                    throw new InvalidOperationException("Number of menu items is greater than allowed by host(Windows Explorer)");
                }
                // Returns the number of IDs used: firstCmdID 100, currCmdID 105 and 2 reserved
                // give 7.
                return (menu.menuData.currCmdID - menu.menuData.firstCmdID) + e.reservedMenuItemCount;
            }
            catch (Exception ex)
            {
                Log.Warn(ex);
                return Win32.E_FAIL;
            }
        }

        int IContextMenu.QueryContextMenu(IntPtr hMenu, int indexMenu, int idCmdFirst, int idCmdLast, uint uFlags)
        {
            return QueryContextMenuImpl(hMenu, indexMenu, idCmdFirst, idCmdLast, uFlags);
        }

        int IContextMenu2.GetCommandString(IntPtr idCmd, int uType, IntPtr pwReserved, IntPtr pszName, int cchMax)
        {
            return GetCommandStringImpl(idCmd, uType, pwReserved, pszName, cchMax);
        }

        int IContextMenu2.InvokeCommand(IntPtr lpici)
        {
            return InvokeCommandImpl(lpici);
        }

        int IContextMenu2.QueryContextMenu(IntPtr hMenu, int indexMenu, int idCmdFirst, int idCmdLast, uint uFlags)
        {
            return QueryContextMenuImpl(hMenu, indexMenu, idCmdFirst, idCmdLast, uFlags);
        }

        private int OnDrawItem(IntPtr wParam, IntPtr lParam)
        {
            // A copy of the DRAWITEMSTRUCT; nothing is written back, because painting goes
            // straight to hDC.
            DRAWITEMSTRUCT di = (DRAWITEMSTRUCT)Marshal.PtrToStructure(lParam, typeof(DRAWITEMSTRUCT));
            Graphics g = Graphics.FromHdc(di.hDC);
            try
            {
                // Owner-draw messages carry absolute menu IDs, unlike the relative offsets used by
                // GetCommandString and InvokeCommand.
                NSEDrawItemEventArgs e = new NSEDrawItemEventArgs(
                    menu.menuData.MenuItemFromCmdIDAbsolute(di.itemID),
                    g, System.Windows.Forms.SystemInformation.MenuFont, 
                    Rectangle.FromLTRB(di.rcItem.left, di.rcItem.top, di.rcItem.right, di.rcItem.bottom),
                    (System.Windows.Forms.DrawItemState)di.itemState);
                parent.OnDrawMenuItem(e);
            }
            finally
            {
                // Disposed in finally, but there is no catch here, so an exception from the
                // folder's drawing reaches the caller of HandleMenuMsgImpl.
                g.Dispose();
            }
            return Win32.S_OK;
        }
        private int OnMeasureItem(IntPtr wParam, IntPtr lParam)
        {
            try
            {
                // The structure is copied out of lParam, so the new size reaches the menu only
                // through the StructureToPtr write below.
                MEASUREITEMSTRUCT mis = (MEASUREITEMSTRUCT)Marshal.PtrToStructure(lParam, typeof(MEASUREITEMSTRUCT));

                // Measures against the screen DC; the Graphics that wraps it is disposed before
                // ReleaseDC.
                IntPtr hdc = Win32.GetDC(IntPtr.Zero);
                Graphics g = Graphics.FromHdc(hdc);
                NSEMeasureItemEventArgs e = new NSEMeasureItemEventArgs(
                    menu.menuData.MenuItemFromCmdIDAbsolute(mis.itemID),
                    g, mis.itemWidth, mis.itemHeight);
                try
                {
                    parent.OnMeasureMenuItem(e);
                }
                finally
                {
                    g.Dispose();
                }
                Win32.ReleaseDC(IntPtr.Zero, hdc);
                // The folder's values in e replace the size that arrived with the message.
                mis.itemHeight = e.ItemHeight;
                mis.itemWidth = e.ItemWidth;
                Marshal.StructureToPtr(mis, lParam, false);
            }
            catch (Exception ex)
            {
                Log.Warn(ex);
            }
            return Win32.S_OK;
        }

        public virtual int HandleMenuMsgImpl(int uMsg, IntPtr wParam, IntPtr lParam)
        {
            // Messages other than these three are answered with S_OK and not processed.
            if (uMsg == Win32.WM_MEASUREITEM) 
            {
                return OnMeasureItem(wParam, lParam);
            }
            else if (uMsg == Win32.WM_DRAWITEM) 
            {
                return OnDrawItem(wParam, lParam);
            }
            else if (uMsg == Win32.WM_INITMENUPOPUP)
            {
                return OnInitMenuPopup(wParam, lParam);
            }
            return Win32.S_OK;
        }

        int IContextMenu2.HandleMenuMsg(int uMsg, IntPtr wParam, IntPtr lParam)
        {
            return HandleMenuMsgImpl(uMsg, wParam, lParam);
        }

        int IContextMenu3.HandleMenuMsg(int uMsg, IntPtr wParam, IntPtr lParam)
        {
            return HandleMenuMsgImpl(uMsg, wParam, lParam);
        }

        int IContextMenu3.HandleMenuMsg2(int uMsg, IntPtr wParam, IntPtr lParam, IntPtr lResult)
        {
            // lResult is ignored; the message goes to the same handler as HandleMenuMsg.
            return HandleMenuMsgImpl(uMsg, wParam, lParam);
        }

        int IContextMenu3.GetCommandString(IntPtr idCmd, int uType, IntPtr pwReserved, IntPtr pszName, int cchMax)
        {
            return GetCommandStringImpl(idCmd, uType, pwReserved, pszName, cchMax);
        }

        int IContextMenu3.InvokeCommand(IntPtr lpici)
        {
            return InvokeCommandImpl(lpici);
        }

        int IContextMenu3.QueryContextMenu(IntPtr hMenu, int indexMenu, int idCmdFirst, int idCmdLast, uint uFlags)
        {
            return QueryContextMenuImpl(hMenu, indexMenu, idCmdFirst, idCmdLast, uFlags);
        }

        private int OnInitMenuPopup(IntPtr wParam, IntPtr lParam)
        {
            try
            {
                // For WM_INITMENUPOPUP, wParam is the popup's menu handle; only submenus created
                // by this menu map to an item, and others are ignored.
                ShellMenuItem item = menu.menuData.MenuItemFromSubMenu(wParam);
                if (item != null)
                {
                    parent.OnPopupSubMenu(item);
                }
            }
            catch (Exception ex)
            {
                Log.Warn(ex);
            }
            return Win32.S_OK;
        }
        #endregion

        private static readonly ILog Log =
            LogManager.GetLogger(typeof(ContextMenuImpl));
    }
    
    /// <summary>
    /// Passes information to GetMenuItems event.
    /// </summary>
    public class GetMenuitemsEventArgs : System.EventArgs
    {
        private ShellMenu menu;
        private NSEItem[] children;
        private QueryContextMenuFlags flags;
        /// <summary>
        /// Equals idCmdLast - idCmdFirst + 1; the actual limit is enforced in QueryContextMenuImpl
        /// after the folder returns.
        /// </summary>
        private int maxMenuItemsAvailable;
        /// <summary>
        /// QueryContextMenuImpl adds this to the used-ID count, both for the check against
        /// idCmdLast and for the count returned to the host.
        /// </summary>
        internal int reservedMenuItemCount = 0;
        /// <summary>
        /// Position in the host menu where insertion starts, taken from indexMenu.
        /// </summary>
        internal int index = 0;

        internal GetMenuitemsEventArgs(ShellMenu menu, NSEItem[] children, QueryContextMenuFlags flags, int index, int maxMenuItemsAvailable)
        {
            this.menu = menu;
            this.children = children;
            this.flags = flags;
            this.index = index;            
            this.maxMenuItemsAvailable = maxMenuItemsAvailable;
        }

        /// <summary>
        /// Gets the container of menu items.
        /// </summary>
        public ShellMenu Menu
        {
            get
            {
                return menu;
            }
        }
        
        /// <summary>
        /// Gets the children items.
        /// </summary>
        public NSEItem[] Children
        {
            get
            {
                return children;
            }
        }

        /// <summary>
        /// Gets the type of context menu requested by host.
        /// </summary>
        public QueryContextMenuFlags Flags
        {
            
            get
            {
                return flags;
            }
        }

        /// <summary>
        /// Gets the maximum number of menu items that can be added to the menu. 
        /// </summary>
        public int MaxMenuItemsAvailable
        {
            get
            {
                return maxMenuItemsAvailable;
            }
        }

        /// <summary>
        /// Gets or sets the number of menu items that have been reserved when adding menu items. 
        /// </summary>
        /// <value>Should be 0 unless the user needs to add inner subitems.</value>
        public int ReservedMenuItemCount
        {
            get
            {
                return reservedMenuItemCount;
            }
            set
            {
                reservedMenuItemCount = value;
            }
        }

        /// <summary>
        /// Gets the start menu index where menu items are being added. 
        /// </summary>
        public int Index
        {
            get
            {
                return index;
            }
        }
    }
}
