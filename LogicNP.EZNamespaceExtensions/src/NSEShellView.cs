/*
 * Provides a UserControl base class for custom shell views, plus NSEViewData, the per-view state
 * kept for the hosting ShellViewImpl. NSEShellView reaches its host through the shellView field.
 * It forwards state, filtering and default-command notifications to the browser when the browser
 * implements ICommDlgBrowser. Its window procedure sends menu commands, owner-draw and
 * menu-selection help text to NSEFolder, and it handles Tab, F6, Enter and Backspace for the host.
 * Unless the host is known not to be a common dialog, NSEViewData installs message and mouse hooks
 * on the thread when the view is created. The hooks track whether the dialog was cancelled; when
 * its top-level window is destroyed without a cancel, they read the entered file name and raise
 * NSEFolder.OnCommonDialogOKButtonClicked once.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;            
using System.Runtime.InteropServices;
using System.IO;
using System.Security.Permissions;
using log4net;
using Microsoft.Win32;


namespace LogicNP.EZNamespaceExtensions
{
    /// <summary>
    /// Optional base class for ShellView.
    /// </summary>
    public class NSEShellView : UserControl
    { 
        /// <summary>
        /// Most members below use this field without a null check, so they need the view to be
        /// attached to a ShellViewImpl first.
        /// </summary>
        internal ShellViewImpl shellView;
        private System.ComponentModel.IContainer components = null;

        public NSEShellView()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Called by the host when the host want to refresh the view. 
        /// </summary>
        public virtual void OnRefresh()
        {
        }

        /// <summary>
        /// Called by the host when the view is created
        /// </summary>
        public virtual bool OnCreateView() 
        {
            return true; 
        }

        /// <summary>
        /// Called by the host when the view is destroyed
        /// </summary>
        public virtual void OnDestroyView()
        {
        }

        protected override void Dispose( bool disposing )
        {
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // NSEShellView
            // 
            this.Name = "NSEShellView";
            this.ResumeLayout(false);

        }        
        #endregion

        [Obsolete("Deprecated. Use NSEFolder.OnCommonDialogOKButtonClicked method instead", true)]
        public virtual void OnExecuteCommonDialogAction(CommonDialogType sat)
        {
        }

        public NSEFolder GetNSEFolder()
        {
            // Returns null until the view is attached to a ShellViewImpl.
            if (shellView == null) return null;
            return shellView.nseFolder;
        }

        /// <summary>
        /// The base version returns null; derived views supply their items.
        /// </summary>
        public virtual NSEItem[] GetItems(ShellViewItems itemType)
        {
            return null;
        }

        public void NotifyStateChanged(CommonDialogNotificationState state) 
        {            
            // Only a browser that implements ICommDlgBrowser receives the notification; otherwise
            // nothing happens.
            ICommDlgBrowser custom = shellView.shellBrowser as ICommDlgBrowser;
            if (custom != null)
            {
                custom.OnStateChange(shellView, (uint)state);
            }
        }

        public bool ShouldIncludeItem(NSEItem item)
        {
            ICommDlgBrowser custom = shellView.shellBrowser as ICommDlgBrowser;
            if (custom != null) 
            {
                IntPtr pv = item.SerializeInt();
                return custom.IncludeObject(shellView, pv) == Win32.S_OK;
            }
            // When the browser does not implement ICommDlgBrowser, every item is included.
            return true;
        }

        public bool NotifyExecuteDefaultCommand()
        {
            ICommDlgBrowser custom = shellView.shellBrowser as ICommDlgBrowser;
            if (custom != null)
            {
                return custom.OnDefaultCommand(shellView) == Win32.S_OK;
            }
            // Returns false when the browser does not implement ICommDlgBrowser, and true only
            // when the dialog browser answers S_OK.
            return false;
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == Win32.WM_COMMAND)
            {
                // The low word is the command ID; IDs from FIRST_CMD_ID through FCIDM_SHVIEWLAST
                // become zero-based offsets, so FIRST_CMD_ID + 3 reaches the folder as 3.
                int item = Win32.LOWORD(m.WParam);
                if (item >= ShellViewImpl.FIRST_CMD_ID && item <= Win32.FCIDM_SHVIEWLAST)
                {
                    shellView.nseFolder.OnSFVMInvokeCommand(item - ShellViewImpl.FIRST_CMD_ID);
                }
            }
            else if (m.Msg == Win32.WM_DRAWITEM)
            {
                // A zero wParam means the message came from a menu rather than a control.
                if (m.WParam == IntPtr.Zero)
                {
                    shellView.nseFolder.OnSFVMDrawItem(m.LParam, m.WParam);
                }
            }
            else if (m.Msg == Win32.WM_MEASUREITEM)
            {
                // Same menu-only filter as for WM_DRAWITEM.
                if (m.WParam == IntPtr.Zero)
                {
                    shellView.nseFolder.OnSFVMMeasureItem(m.LParam, m.WParam);
                }
            }
            else if (m.Msg == Win32.WM_MENUSELECT)
            {
                // The low word is the item ID, or the item's position when it opens a popup;
                // lParam is the menu handle.
                int wParam = Win32.LOWORD(m.WParam);
                if ((Win32.HIWORD(m.WParam) & Win32.MF_POPUP) != 0)
                {
                    // A zero menu handle here signals that the menu is closing; this return skips
                    // base.WndProc.
                    if (m.LParam == IntPtr.Zero)
                    {
                        return;
                    }
                    MENUITEMINFO mii = new MENUITEMINFO();
                    mii.cbSize = (uint)Marshal.SizeOf(mii);
                    mii.fMask = Win32.MIIM_ID;
                    // Passing 1 asks for lookup by position, which turns the popup item's position
                    // into its ID.
                    Win32.GetMenuItemInfo(m.LParam, (uint)wParam, 1, ref mii);
                    wParam = (int)mii.wID;
                }
                if (wParam >= ShellViewImpl.FIRST_CMD_ID && wParam <= Win32.FCIDM_SHVIEWLAST)
                {
                    // 2000 bytes hold 1000 UTF-16 characters, the length passed to the folder.
                    IntPtr buffer = Marshal.AllocCoTaskMem(2000);
                    shellView.nseFolder.OnSFVMGetHelpText(wParam - ShellViewImpl.FIRST_CMD_ID, buffer, 0x3e8 /* 2000 / 2*/);
                    string helpText = Marshal.PtrToStringUni(buffer);
                    shellView.shellBrowser.SetStatusTextSB(helpText);
                    Marshal.FreeCoTaskMem(buffer);
                }
            }
            // Every path except the closing-menu return reaches the base handler, so messages
            // handled above still get default processing.
            base.WndProc(ref m);
        }

        /// <summary>
        /// Returns true for keys consumed here, which TranslateAcceleratorAImpl maps to S_OK; false
        /// leaves the key to the host.
        /// </summary>
        public virtual bool TranslateAccelerator(IntPtr pmsg)
        {
            MSG msg = (MSG)System.Runtime.InteropServices.Marshal.PtrToStructure(pmsg, typeof(MSG));
            if (msg.message == Win32.WM_KEYDOWN || msg.message == Win32.WM_KEYUP)
            {
                if (msg.wParam.ToInt32() == (int)Keys.Tab || msg.wParam.ToInt32() == (int)Keys.F6)
                {
                    if (msg.message == Win32.WM_KEYDOWN)
                    {
                        // Only Shift on its own reverses direction; Shift combined with other
                        // modifiers still moves forward.
                        bool forward = (Control.ModifierKeys != Keys.Shift);
                        // wrap is false, so at the last control this fails and the key falls
                        // through to the host, which lets focus leave the view.
                        if (this.SelectNextControl(this.ActiveControl, forward, true, true, false))
                        {
                            return true;
                        }
                    }
                    else
                    {
                        // The key-up of Tab or F6 is always consumed.
                        return true;
                    }
                }
                else if (msg.wParam.ToInt32() == (int)Keys.Enter || msg.wParam.ToInt32() == (int)Keys.Back)
                {
                    IntPtr hWndFocus = Win32.GetFocus();
                    if (hWndFocus != IntPtr.Zero && Win32.IsChild(Handle, hWndFocus) != 0)
                    {
                        // Enter and Backspace go straight to the focused child of this control,
                        // with WM_CHAR added on key-down, and are reported as handled so the host
                        // does not process them too.
                        Win32.SendMessage(hWndFocus, msg.message, msg.wParam, msg.lParam);
                        if (msg.message == Win32.WM_KEYDOWN)
                        {
                            Win32.SendMessage(hWndFocus, Win32.WM_CHAR, msg.wParam, msg.lParam);
                        }
                        return true;
                    }
                }
            }
            return false;
        }

        internal int TranslateAcceleratorAImpl(IntPtr pmsg)
        {
            if (TranslateAccelerator(pmsg))
            {
                return Win32.S_OK;
            }
            else
            {
                return Win32.S_FALSE;
            }
        }

        public IntPtr GetShellBrowser()
        {
            return shellView.shellBrowserCOM;
        }

        public Stream GetViewStateStream(StreamAccessMode mode) 
        {
            Stream stream = null;
            // Stays null when there is no browser or when it returns no stream.
            if (shellView.shellBrowser != null)
            {
                IntPtr pStream = IntPtr.Zero;
                // Wraps the raw browser pointer in a runtime-callable wrapper, which is released
                // below once the call is done.
                IShellBrowser browser = Marshal.GetObjectForIUnknown(shellView.shellBrowserCOM) as IShellBrowser;
                if (browser != null)
                {
                    if ((browser.GetViewStateStream((uint)mode, ref pStream) == Win32.S_OK) && (pStream != IntPtr.Zero))
                    {
                        stream = new ManagedStreamForIStream(pStream);
                    }
                    Marshal.ReleaseComObject(browser);
                }
            }
            return stream;
        }

        public virtual void SaveViewState(Stream stream)
        {
        }

        public IntPtr GetIShellView()
        {
            IntPtr ptr = IntPtr.Zero;
            if (shellView != null) 
            {
                ptr = Marshal.GetComInterfaceForObject(shellView, typeof(IShellView));
                // GetComInterfaceForObject adds a reference, and it is released at once, so the
                // returned pointer carries no reference of its own and callers must not release
                // it.
                Marshal.Release(ptr);
            }
            return ptr;
        }

        public void NotifyFocused()
        {
            if (shellView.shellBrowser != null)
            {
                // This local shadows the shellView field, hence the this.shellView below.
                IntPtr shellView = GetIShellView();
                if (shellView != IntPtr.Zero)
                {
                    this.shellView.shellBrowser.OnViewWindowActive(shellView);                    
                }
            }
        }
    }

    /// <summary>
    /// Tracks data related to specific client view impl instances
    /// </summary>
    internal class NSEViewData
    {
        /// <summary>
        /// Gets the hwnd for view
        /// </summary>
        internal IntPtr hwndView;

        internal ShellViewImpl customShellViewImpl;
        internal IntPtr pISV;

        #region Browser management
        // Menu data        
        internal ShellMenu menu;
        internal int firstCmdID;
        internal ShellToolbarButton[] toolbarButtons;
        /// <summary>
        /// Stopped and disposed in OnViewDestroyed.
        /// </summary>
        internal System.Windows.Forms.Timer t;

        #endregion

        #region Common dialog management
        /// <summary>
        /// Handle of the call-window-procedure hook; RemoveHook also tests it to decide whether to
        /// remove both hooks.
        /// </summary>
        internal IntPtr m_hhook = (IntPtr)0;
        internal IntPtr m_hMouseHook = (IntPtr)0;
        internal IntPtr hwndRichTextBox = IntPtr.Zero;        
        /// <summary>
        /// Starts at 1 and drops to 0 when the view window is destroyed; a WM_CREATE seen by the
        /// hook after that removes the hooks.
        /// </summary>
        internal int WM_CREATE_Messages_Received = 1; // this is for the cabinet window vs the view

        internal HookProc h;
        internal HookProc mh;

        internal CommonDialogType commonDialogType;

        private NSEFolder nseFolder; // folder hosted in this browser            
        /// <summary>
        /// Keeps OnCommonDialogOKButtonClicked to at most one call for each NSEViewData.
        /// </summary>
        private bool m_fired; // protects us from firing multiple times

        internal IntPtr hwndCabinet = IntPtr.Zero;

        /// <summary>
        /// Set by the mouse hook when a left press or release lands inside the rectangle computed
        /// in OnMouseDialogMsg.
        /// </summary>
        internal bool cancelButton_WM_LBUTTONDOWN = false;
        internal bool cancelButton_WM_LBUTTONUP = false;
        internal const int MSOfficeCommonDialogObjectCancelButton = 2;        

        private const int EDT1 = 0x0480;
        private const uint EM_GETTEXTEX = 0x045E;
        private const uint CBS_DROPDOWN = 0x0002;

        private string fileNameEntered;
        /// <summary>
        /// Registered at run time, so OnDialogMsg tests it in the default branch rather than as a
        /// case label.
        /// </summary>
        internal uint WM_OBJECTSEL = Win32.RegisterWindowMessage("WM_OBJECTSEL");
        /// <summary>
        /// Starts equal to the cancel constant, so a destroy counts as cancelled until
        /// OnViewCreated changes it.
        /// </summary>
        private int lastObjectSelected = MSOfficeCommonDialogObjectCancelButton;
        internal IntPtr topLevelHWnd = IntPtr.Zero;
        #endregion

        internal NSEViewData(NSEFolder nseFolder)
        {
            this.nseFolder = nseFolder;
            commonDialogType = CommonDialogType.Unknown;
        }

        /// <summary>
        /// Both hooks are removed together, based on m_hhook alone; removing the delegates from
        /// hooksKeepAlive afterwards lets them be collected once no hook can call them.
        /// </summary>
        internal void RemoveHook()
        {
            if (m_hhook != IntPtr.Zero)
            {
                Win32.UnhookWindowsHookEx(m_hhook);                
                m_hhook = IntPtr.Zero;  
                Win32.UnhookWindowsHookEx(m_hMouseHook);                
                m_hMouseHook = IntPtr.Zero;  
                hooksKeepAlive.Remove(h);
                hooksKeepAlive.Remove(mh);
            }
        }

        private unsafe IntPtr OnMouseDialogMsg(int nCode, IntPtr wParam, IntPtr lParam)
        {
            // For WH_MOUSE, wParam is the mouse message and lParam points to a MOUSEHOOKSTRUCT in
            // screen coordinates.
            MOUSEHOOKSTRUCT* pmouse = (MOUSEHOOKSTRUCT*)lParam;
            switch ((int)wParam)
            {
                case Win32.WM_LBUTTONDOWN:
                    if (pmouse->hwnd == topLevelHWnd)
                    {
                        Win32.ScreenToClient(topLevelHWnd, ref pmouse->pt);

                        int x = pmouse->pt.x;
                        int y = pmouse->pt.y;
                        RECT rectClient = new RECT();
                        Win32.GetClientRect(topLevelHWnd, ref rectClient);
                        // The hit-test rectangle is 75 wide and 23 high, inset 8 from the client
                        // area's right and bottom edges; a 400 by 300 client gives left 317, right
                        // 392, top 269 and bottom 292, edges inclusive.
                        rectClient.right -= 8;
                        rectClient.left = rectClient.right - 75;
                        rectClient.bottom -= 8;
                        rectClient.top = rectClient.bottom - 23;
                        if (x >= rectClient.left && x <= rectClient.right && y >= rectClient.top && y <= rectClient.bottom)
                        {
                            cancelButton_WM_LBUTTONDOWN = true;
                        }
                        else
                        {
                            cancelButton_WM_LBUTTONDOWN = false;
                        }
                    }
                    break;
                case Win32.WM_LBUTTONUP:
                    if (pmouse->hwnd == topLevelHWnd)
                    {
                        // A release only counts when the press also landed inside the rectangle.
                        if (cancelButton_WM_LBUTTONDOWN)
                        {
                            Win32.ScreenToClient(topLevelHWnd, ref pmouse->pt);

                            int x = pmouse->pt.x;
                            int y = pmouse->pt.y;
                            RECT rectClient = new RECT();
                            Win32.GetClientRect(topLevelHWnd, ref rectClient);
                            rectClient.right -= 8;
                            rectClient.left = rectClient.right - 75;
                            rectClient.bottom -= 8;
                            rectClient.top = rectClient.bottom - 23;
                            if (x >= rectClient.left && x <= rectClient.right && y >= rectClient.top && y <= rectClient.bottom)
                            {
                                cancelButton_WM_LBUTTONUP = true;
                            }
                            else
                            {
                                cancelButton_WM_LBUTTONUP = false;
                            }
                        }
                    }
                    break;
            }
            // The event is always passed on down the hook chain.
            return Win32.CallNextHookEx(m_hMouseHook, nCode, wParam, lParam);
        }

        private IntPtr OnDialogMsg(int nCode, IntPtr wParam, IntPtr lParam)
        {
			// For WH_CALLWNDPROC, lParam points to a CWPSTRUCT that describes the message about to
			// be delivered.
			CWPSTRUCT lParamStructure = (CWPSTRUCT)Marshal.PtrToStructure(lParam, typeof(CWPSTRUCT));
            switch (lParamStructure.message)
            {
                case Win32.WM_DESTROY:
                    if (lParamStructure.hwnd == topLevelHWnd)
                    {
                        // A completed click inside the rectangle counts as cancel even when
                        // WM_OBJECTSEL reported some other object.
                        if (lastObjectSelected != MSOfficeCommonDialogObjectCancelButton && cancelButton_WM_LBUTTONUP)
                        {
                                lastObjectSelected = MSOfficeCommonDialogObjectCancelButton;
                        }
                        if (lastObjectSelected != MSOfficeCommonDialogObjectCancelButton)
                        {
                            // m_fired blocks a second notification if the top-level WM_DESTROY is
                            // seen again.
                            if (!m_fired)
                            {
                                //Get the text
                                if (hwndRichTextBox != IntPtr.Zero)
                                {
                                    // A rich edit box found through EM_GETTEXTEX is preferred;
                                    // otherwise the standard dialog controls are searched.
                                    fileNameEntered = Win32.GetWindowTextRichEdit(hwndRichTextBox);
                                }
                                else
                                {
                                    fileNameEntered = GetFileNameFileOpenDialogNormal(topLevelHWnd);
                                }
								nseFolder.OnCommonDialogOKButtonClicked(new CommonDialogOKButtonClickedEventArgs(fileNameEntered));
                                m_fired = true;
                            }
                        }
                        // The hooks are removed when the top-level window is destroyed, whether or
                        // not the dialog was cancelled.
                        RemoveHook();                        
                    }
                    else if (lParamStructure.hwnd == hwndView)
                    {
                        // The view is gone while the dialog stays open; zeroing the counter makes
                        // the next WM_CREATE remove the hooks.
                        hwndView = IntPtr.Zero;
                        WM_CREATE_Messages_Received = 0;
                    }
                    break;                
                case Win32.WM_CLOSE:
                    if (lParamStructure.hwnd == topLevelHWnd)
                    {
                        // Closing the top-level window counts as cancel.
                        lastObjectSelected = MSOfficeCommonDialogObjectCancelButton;
                    }
                    break;
                case EM_GETTEXTEX:
                    // The first visible window sent EM_GETTEXTEX is remembered as the text box
                    // that holds the file name.
                    if (hwndRichTextBox == IntPtr.Zero &&
                        Win32.IsWindowVisible(lParamStructure.hwnd) == Win32.TRUE) 
                    {
                        hwndRichTextBox = lParamStructure.hwnd;
                    }                                            
                    break;
                case Win32.WM_CREATE:
                    if (WM_CREATE_Messages_Received == 0)
                    {
                        RemoveHook();
                    }
                    break;
                default:
                    if (lParamStructure.message == WM_OBJECTSEL)
                    {
                        // lParam carries the selected object number; 2 is the cancel value tested
                        // in the WM_DESTROY branch.
                        lastObjectSelected = (int)lParamStructure.lParam;
                    }
                    else if (lParamStructure.message == Win32.WM_COMMAND && lParamStructure.hwnd == topLevelHWnd)
                    {
                        int wNotifyCode = Win32.HIWORD(lParamStructure.wParam);
                        uint wID = (uint)Win32.LOWORD(lParamStructure.wParam);
                        // A BN_CLICKED from control ID 2 on the top-level window marks the dialog
                        // as cancelled.
                        if (wNotifyCode == Win32.BN_CLICKED)
                        {
                            if (wID == (uint)MSOfficeCommonDialogObjectCancelButton)
                            {
                                lastObjectSelected = MSOfficeCommonDialogObjectCancelButton;
                            }
                        }
                    }
                    break;
            }
            return Win32.CallNextHookEx(m_hhook, nCode, wParam, lParam);
        }

        private unsafe string GetFileNameFileOpenDialogNormal(IntPtr hDlg)
        {
            // Search order is the EDT1 edit control, then the CMB13 ComboBoxEx, then any matching
            // combo box found by EnumProc; an empty string is returned if none is found.
            IntPtr hEdit = Win32.GetDlgItem(hDlg, EDT1);
            if (hEdit != IntPtr.Zero && Win32.GetWindowClassName(hEdit).ToLower() == "edit")
            {
                return Win32.GetWindowText(hEdit);
            }
            IntPtr hComboEx = Win32.GetDlgItem(hDlg, Win32.CMB13);
            if (hComboEx != IntPtr.Zero && Win32.GetWindowClassName(hComboEx).ToLower() == "comboboxex32")
            {
                return Win32.GetWindowText(hComboEx);
            }
            IntPtr result = IntPtr.Zero;
            // result lives in this stack frame and EnumChildWindows runs synchronously, so
            // EnumProc can write the found handle through its address.
            Win32.EnumChildWindows(hDlg, new EnumChildWindowProc(EnumProc), new IntPtr(&result));
            if (result != IntPtr.Zero)
            {
                return Win32.GetWindowText(result);
            }            
            return string.Empty;
        }


        #region ActionType
        private int EnumProc(IntPtr hWnd, IntPtr data)
        {            
            // Masking with CBS_DROPDOWNLIST keeps only the combo-type bits, so only
            // CBS_DROPDOWN-style combo boxes match; simple and drop-down-list combo boxes do not.
            if (Win32.GetWindowClassName(hWnd).ToLower() == "combobox" &&
                Win32.GetWindowClassName(Win32.GetParent(hWnd)).ToLower() == "floatnotifysink" &&
                ((((uint)Win32.GetWindowLongInt(hWnd, Win32.GWL_STYLE)) & Win32.CBS_DROPDOWNLIST) == CBS_DROPDOWN))
            {
                Marshal.WriteIntPtr(data, hWnd);
                // Returning FALSE stops the enumeration at the first match.
                return Win32.FALSE;
            }
            return Win32.TRUE;
        }

        internal static IntPtr GetTopLevelWindow(IntPtr wnd)
        {
            // Climbs through parents until one lacks WS_CHILD; returns IntPtr.Zero if the chain
            // ends first.
            while (wnd != IntPtr.Zero)
            {
                if ((int)(((uint)(long)Win32.GetWindowLongInt(wnd, Win32.GWL_STYLE)) & Win32.WS_CHILD) == 0)
                {
                    return wnd;
                }
                wnd = Win32.GetParent(wnd);
            }
            return IntPtr.Zero;
        }

        internal static CommonDialogType GetActionType(string text)
        {
            // Open words are checked first, so a title that matches both lists is classed as an
            // open dialog; null text throws here.
            text = text.ToLower();
            foreach (string word in Utils.OpenDialogWordList)
            {
                if (text.IndexOf(word) != -1)
                {
                    return CommonDialogType.OpenDialog;
                }
            }
            foreach (string word in Utils.SaveDialogWordList)
            {
                if (text.IndexOf(word) != -1)
                {
                    return CommonDialogType.SaveDialog;
                }
            }
            return CommonDialogType.UnknownCommonDialog;
        }
        #endregion

        internal void InitHostType(IntPtr hwndOwner)
        {
            // If no browser is found, commonDialogType keeps its current value, Unknown from the
            // constructor, and OnViewCreated will still install the hooks.
            IShellBrowser br = nseFolder.GetShellBrowser(hwndOwner);
            // are we a host to common dialogs
            if (br != null)
            {
                ICommDlgBrowser dlgbr = br as ICommDlgBrowser;
                if (dlgbr != null)
                {
                    string text = Win32.GetWindowText(hwndOwner);
                    // The owner window's title decides between open and save.
                    commonDialogType = GetActionType(text);

                    // dlgbr is the same runtime wrapper as br, which is released once below.
                    dlgbr = null;                    
                }
                else
                {
                    commonDialogType = CommonDialogType.NotACommonDialog;
                }
                Marshal.ReleaseComObject(br);
                br = null;                
            }            
        }    

        /// <summary>
        /// Called when view is created
        /// </summary>
        /// <param name="hwndView">view hwnd</param>
        internal void OnViewCreated(IntPtr hwndView)
        {
            this.hwndView = hwndView;
            IntPtr parent = Win32.GetParent(this.hwndView);
            topLevelHWnd = GetTopLevelWindow(parent);            
            // Hooks are installed for every type except NotACommonDialog, including Unknown.
            if (commonDialogType != CommonDialogType.NotACommonDialog)
            {
                h = new HookProc(this.OnDialogMsg);
                mh = new HookProc(this.OnMouseDialogMsg);
                // Both hooks are tied to the calling thread, so they only see messages for that
                // thread's windows.
                m_hhook = Win32.SetWindowsHookEx(Win32.WH_CALLWNDPROC, h, (IntPtr)0, Win32.GetCurrentThreadId());
                m_hMouseHook = Win32.SetWindowsHookEx(Win32.WH_MOUSE, mh, (IntPtr)0, Win32.GetCurrentThreadId());

                // The static list keeps the delegates reachable so the GC cannot collect them
                // while native code may still call them.
                hooksKeepAlive.Add(h);
                hooksKeepAlive.Add(mh);

                // Any value other than 2 means not cancelled, so a later top-level WM_DESTROY
                // raises the OK event unless a cancel is detected first.
                lastObjectSelected = 5;
            }            
        }

        /// <summary>
        /// Called when view is destroyed
        /// </summary>
        internal void OnViewDestroyed()
        {
            if (t != null)
            {
                t.Stop();
                t.Dispose();
                t = null;
            }
            pISV = IntPtr.Zero;
            customShellViewImpl = null;
        }     
  
        /// <summary>
        /// Static, so the list is shared by all NSEViewData instances.
        /// </summary>
        internal static ArrayList hooksKeepAlive = new ArrayList();
    }
}
