/*
 * Shows a modal native property sheet built from a caption, an optional icon, a parent window and
 * a list of page objects. Show first turns each page object into a page handle through
 * HPageArrayFromPages. It then fills a PROPSHEETHEADER that points at the pinned handle array and
 * calls PropertySheet, returning its result. It returns -1 when no usable page handles remain or
 * when anything throws.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using log4net;

namespace LogicNP.EZNamespaceExtensions
{
    /// <summary>
    /// The NSEPropertySheet class handles showing property sheet pages.
    /// </summary>
    public class NSEPropertySheet
    {
        internal string caption;
        internal global::System.Drawing.Icon icon;
        internal object[] pages;
        internal IntPtr hWndParent;        

        public string Caption
        {
            get
            {
                return caption;
            }
            set
            {
                caption = value;
            }
        }
        public global::System.Drawing.Icon Icon
        {
            get
            {
                return icon;
            }
            set
            {
                icon = value;
            }
        }
        public object[] Pages
        {
            get
            {
                return pages;
            }
            set
            {
                pages = value;
            }
        }
        public IntPtr HWndParent
        {
            get
            {
                return hWndParent;
            }
            set
            {
                hWndParent = value;
            }
        }

        #region Implementation
        /// <summary>
        /// Each page is converted to IntPtr through IConvertible. Pages that fail conversion are
        /// logged and skipped, and so are zero handles, so the result may be shorter than pages or
        /// empty. A null pages array throws, which Show catches.
        /// </summary>
        internal IntPtr[] HPageArrayFromPages()
        {
            ArrayList pageHandleArray = new ArrayList();
            foreach (object page in pages)
            {
                IntPtr hPage = IntPtr.Zero;
                try
                {
                    hPage = (IntPtr)((IConvertible)page).ToType(typeof(IntPtr), null);
                }
                catch (Exception ex)
                {
                    Log.Warn(ex);
                    hPage = IntPtr.Zero;
                }
                if (hPage != IntPtr.Zero)
                {
                    pageHandleArray.Add(hPage);
                }
            }
            return (IntPtr[])pageHandleArray.ToArray(typeof(IntPtr));
        }
        /// <summary>
        /// Shows the pages in a native PropertySheet (comctl32)
        /// </summary>
        public unsafe IntPtr Show()
        {
            try
            {
                IntPtr[] hPageArray = HPageArrayFromPages();
                // PropertySheet is never called with zero pages; -1 is returned instead.
                if (hPageArray.Length == 0)
                {
                    return (IntPtr)(-1);
                }

                // Pins the array so that ppspOrphpage stays valid for the whole modal call.
                fixed (IntPtr* pPageArray = &hPageArray[0])
                {
                    PROPSHEETHEADER pshead = new PROPSHEETHEADER();
                    // dwSize must hold the marshalled size of the header.
                    pshead.dwSize = (uint)Marshal.SizeOf(pshead);
                    pshead.nPages = (uint)hPageArray.Length;
                    pshead.ppspOrphpage = (IntPtr)pPageArray;
                    if (caption != null && caption.Length > 0)
                    {
                        pshead.dwFlags |= Win32.PSH_PROPTITLE;
                        // An unmanaged copy of the caption, owned here and freed after the call.
                        pshead.pszCaption = Marshal.StringToCoTaskMemAuto(caption);
                    }
                    if (icon != null)
                    {
                        pshead.dwFlags |= Win32.PSH_USEHICON;
                        // Only the icon's handle is stored, so the Icon object must stay alive
                        // until PropertySheet returns.
                        pshead.hIconOrpszIcon = icon.Handle;
                    }
                    pshead.hwndParent = hWndParent;

                    IntPtr result = Win32.PropertySheet(ref pshead);
                    // pszCaption is still zero when no caption was set, because the header started
                    // out zeroed.
                    if (pshead.pszCaption != IntPtr.Zero)
                    {
                        Marshal.FreeCoTaskMem(pshead.pszCaption);
                    }
                    return result;
                }
            }
            catch (Exception ex)
            {
                Log.Warn(ex);
            }
            return (IntPtr)(-1);
        }
        #endregion

        private static readonly ILog Log =
            LogManager.GetLogger(typeof(NSEPropertySheet));
    }    
}
