using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using log4net;

namespace LogicNP.EZNamespaceExtensions
{
	/// <summary>
	/// ShellViewImpl class
	/// </summary>
	internal partial class ShellViewImpl : IShellView, IPersistIDList, IFolderView, _IServiceProvider
	{
		private static readonly ILog Log = log4net.LogManager.GetLogger(typeof(ShellViewImpl));

		/// <summary>
		/// FIRST_CMD_ID constant
		/// </summary>
		internal static int FIRST_CMD_ID = 0x7F00;

		/// <summary>
		/// nseShellView
		/// </summary>
		internal NSEShellView nseShellView;

		/// <summary>
		/// shellBrowser
		/// </summary>
		internal IShellBrowser shellBrowser;

		internal IntPtr shellBrowserCOM = IntPtr.Zero;

		/// <summary>
		/// flags
		/// </summary>
		private uint flags;

		/// <summary>
		/// constants
		/// </summary>
		private const uint DESTROYVIEW_CALLED = 0x00000001;

		/// <summary>
		/// constants
		/// </summary>
		private const uint SAVEVIEWSTATESTREAM_CALLED = 0x00000002;

		/// <summary>
		/// constants
		/// </summary>
		private const uint BOTHMETHODS_CALLED = 0x00000003;

		/// <summary>
		/// hMenu
		/// </summary>
		private IntPtr hMenu;

		/// <summary>
		/// m_folderSettings
		/// </summary>
		internal FOLDERSETTINGS m_folderSettings;

		/// <summary>
		/// m_uState
		/// </summary>
		private uint m_uState;

		/// <summary>
		/// nseFolder
		/// </summary>
		internal NSEFolder nseFolder;

		/// <summary>
		/// pps
		/// </summary>
		internal IProfferService pps;

		/// <summary>
		/// pdwCookie
		/// </summary>
		internal uint pdwCookie;

		/// <summary>
		/// ShellViewImpl function
		/// </summary>
		internal ShellViewImpl(NSEFolder nseFolder, NSEShellView nseShellView)
		{
			this.nseShellView = nseShellView;
			// Links the view control back to this COM object; the control must not be shared
			// between instances.
			this.nseShellView.shellView = this;
			this.nseFolder = nseFolder;
			flags = 0;
		}

		#region IShellView implementation

		/// <summary>
		/// GetWindow function
		/// </summary>
		void IShellView.GetWindow(out IntPtr phwnd)
		{
			if (nseShellView.IsDisposed)
			{
				// Reading Handle on a disposed control throws, so a zero handle is reported
				// instead.
				phwnd = IntPtr.Zero; // Handle throws exception.
				return;
			}
			phwnd = nseShellView.Handle;
		}

		/// <summary>
		/// ContextSensitiveHelp function
		/// </summary>
		void IShellView.ContextSensitiveHelp(bool fEnterMode)
		{
			// default implementation, no-op
		}

		/// <summary>
		/// TranslateAcceleratorA function
		/// </summary>
		int IShellView.TranslateAcceleratorA(IntPtr pmsg)
		{
			return (nseShellView.TranslateAcceleratorAImpl(pmsg));
		}

		/// <summary>
		/// EnableModeless function
		/// </summary>
		void IShellView.EnableModeless(bool fEnable)
		{
			// default implementation, no-op
		}

		/// <summary>
		/// UIActivate function
		/// </summary>
		void IShellView.UIActivate(uint uState)
		{
			// check to see if up or down state has changed
			if (uState == m_uState)
			{
				return;
			}

			// deactivate if ever activated
			ViewDeactivate();

			// merge menu if being activated
			if (uState != Win32.SVUIA_DEACTIVATE)
			{
				MergeMenus(uState);
			}

			// destroy the view if being deactivated
			if (uState == Win32.SVUIA_DEACTIVATE)
			{
				DestroyView();
			}

			// Hold state
			m_uState = uState;
		}

		/// <summary>
		/// ViewDeactivate function
		/// </summary>
		internal void ViewDeactivate()
		{
			// Update state
			m_uState = Win32.SVUIA_DEACTIVATE;

			// deactivate
			MergeMenus(m_uState);
		}

		/// <summary>
		/// DestroyView function
		/// </summary>
		internal void DestroyView()
		{
			// destroy the view
			if (pps != null)
			{
				// Revoking the proffered IFolderView service first means the browser stops asking
				// for a view that is being torn down.
				pps.RevokeService(pdwCookie);
				pps = null;
			}

			// The browser references are released only once both DestroyView and SaveViewState
			// have run, since either may be called first and SaveViewState may still need the
			// browser.
			flags |= ShellViewImpl.DESTROYVIEW_CALLED;

			nseShellView.OnDestroyView();
			// After this the control is disposed, so GetWindow reports a zero handle from here on.
			nseShellView.Dispose(); //assume windows will take care of killing all sub-windows
			if (flags == ShellViewImpl.BOTHMETHODS_CALLED)
			{
				shellBrowser = null;
				shellBrowserCOM = IntPtr.Zero;
			}

			nseFolder.viewData.OnViewDestroyed();
		}

		#endregion

		#region Event forwarding

		/// <summary>
		/// Refresh function
		/// </summary>
		void IShellView.Refresh()
		{
			nseShellView.OnRefresh();
		}

		/// <summary>
		/// CreateViewWindow function
		/// </summary>
		int IShellView.CreateViewWindow(IntPtr psvPrevious, ref FOLDERSETTINGS pfs, IntPtr psb, ref RECT prcView, ref IntPtr phWnd)
		{
			// set folder settings
			m_folderSettings.ViewMode = pfs.ViewMode;
			m_folderSettings.fFlags = pfs.fFlags;

			// IN "prcView 
			//  The size and position, in parent window coordinates,
			//  of the view window. The point values must be cast as shorts."
			//
			// so, we don't need to pay attention to the sizes, just the positions
			// (we're guaranteed prcView.left and prcView.top == 0)
			phWnd = IntPtr.Zero;

			// cache a copy of the shellbrowser
			shellBrowserCOM = psb;
			// psb is cached raw and as a managed wrapper, and both are cleared together.
			shellBrowser = Marshal.GetObjectForIUnknown(psb) as IShellBrowser;

			// create ourselves and make sure it all went ok
			this.nseShellView.Visible = false;
			// The control is created hidden so it can be reparented into the browser window before
			// it is ever shown.
			this.nseShellView.CreateControl();

			// parent and resize
			IntPtr parent = IntPtr.Zero;
			this.shellBrowser.GetWindow(out parent);
			Win32.SetParent(this.nseShellView.Handle, parent);

			// register with nseFolder
			this.nseFolder.viewData.OnViewCreated(this.nseShellView.Handle);

			// init
			if (!this.nseShellView.OnCreateView())
			{
				// When initialisation fails, the view is torn down and phWnd stays zero, so the
				// shell gets no window.
				this.DestroyView();
				return Win32.E_FAIL;
			}

			// tell everyone what our handle is.
			phWnd = this.nseShellView.Handle;

			int SV_WIDTH = prcView.right - prcView.left;
			int SV_HEIGHT = prcView.bottom - prcView.top;

			// WS_CHILD is set after SetParent so the window acts as a child of the browser; the
			// SetWindowPos flags keep position and size and only apply the style.
			int style = (int)Win32.GetWindowLongInt(nseShellView.Handle, Win32.GWL_STYLE);
			style |= (int)Win32.WS_CHILD;
			Win32.SetWindowLong(nseShellView.Handle, Win32.GWL_STYLE, style);

			// apply the new style without moving or sizing
			Win32.SetWindowPos(this.nseShellView.Handle, 0, 0, 0, SV_WIDTH, SV_HEIGHT,
				Win32.SWP_NOSIZE | Win32.SWP_NOMOVE | Win32.SWP_NOZORDER | Win32.SWP_NOACTIVATE);

			// move us to the correct origin and make us visible
			this.nseShellView.Location = new System.Drawing.Point(prcView.left, prcView.top);
			this.nseShellView.Size = new System.Drawing.Size(prcView.right - prcView.left, prcView.bottom - prcView.top);
			this.nseShellView.Show();

			// show toolbar
			this.MergeToolbar(Win32.FCT_MERGE);

			this.pps = this.shellBrowser as IProfferService;
			if (this.pps != null)
			{
				this.pdwCookie = 0;
				// Offers this object as the browser's IFolderView service; the cookie is needed
				// later to revoke it in DestroyView.
				this.pps.ProfferService(ref Win32.IID_IFolderView, this, out this.pdwCookie);
			}

			return Win32.S_OK;
		}

		/// <summary>
		/// DestroyViewWindow function
		/// </summary>
		void IShellView.DestroyViewWindow()
		{
			// Strange side effect of destroying the view is that
			// my OnDestroyed gets called before my OnResize which in turn
			// re-creates the control. If I don't re-render the menu
			// in OnDestroyed, I end up with no menus after switching views
			// whenever two 'instances' of my shellview are being used
			// together. But if I re-draw the menu the App GPF's besides
			// adding a flicker to the picture.
			//
			// But we need it now.
			this.DestroyView();
		}

		void IShellView.GetCurrentInfo(ref FOLDERSETTINGS pfs)
		{
			// maintain our own cached folder settings
			pfs = this.m_folderSettings;
		}

		/// <summary>
		/// AddPropertySheetPages function
		/// </summary>
		int IShellView.AddPropertySheetPages(uint dwReserved, IntPtr /*LPFNADDPROPSHEETPAGE*/ pfnPtr, int lparam)
		{
			return Win32.E_NOTIMPL;
		}

		/// <summary>
		/// SaveViewState function
		/// </summary>
		int IShellView.SaveViewState()
		{
			// Sets the save flag even when writing the state fails, so browser cleanup still
			// happens.
			flags |= ShellViewImpl.SAVEVIEWSTATESTREAM_CALLED;

			Stream viewState = null;
			try
			{
				viewState = nseShellView.GetViewStateStream(StreamAccessMode.Write);
				if (viewState != null)
				{
					nseShellView.SaveViewState(viewState);
				}
			}
			catch (Exception e)
			{
				Log.Warn(e);
			}
			finally
			{
				if (viewState != null)
				{
					viewState.Close();
				}
			}

			if (flags == ShellViewImpl.BOTHMETHODS_CALLED)
			{
				shellBrowser = null;
				shellBrowserCOM = IntPtr.Zero;
			}

			return Win32.S_OK;
		}

		/// <summary>
		/// SelectItem function
		/// </summary>
		void IShellView.SelectItem(IntPtr pidlItem, uint uFlags)
		{
			// default implementation, no-op
		}

		/// <summary>
		/// GetItemObject function
		/// </summary>
		int IShellView.GetItemObject(uint uItem, ref Guid riid, ref IntPtr ppv)
		{
			ppv = IntPtr.Zero;

			if (riid.Equals(Win32.IID_IDataObject))
			{
				NSEItem[] selectedItems = null;
				NSEItem[] allItems = null;
				// SVGIO_SELECTION gives the selected items and 0 gives all items. Each item is
				// re-parented to this folder before the data object is built, so the shell ID list
				// is written relative to it.
				if (uItem == Win32.SVGIO_SELECTION)
				{
					selectedItems = nseShellView.GetItems(ShellViewItems.Selected);
					foreach (NSEItem nseItem in selectedItems)
					{
						nseItem.parentFolder = nseFolder;
					}
					GetDataObjectEventArgs e = new GetDataObjectEventArgs(this.nseFolder, selectedItems);
					nseFolder.GetDataObject(e);
					this.nseFolder.SaveChildrenAsShellIDList(e.dataObject, selectedItems);
					ppv = Marshal.GetComInterfaceForObject(e.dataObject, typeof(IOleDataObject));
				}
				else if (uItem == 0) // SVGIO_BACKGROUND
				{
					allItems = nseShellView.GetItems(ShellViewItems.All);
					foreach (NSEItem nseItem in allItems)
					{
						nseItem.parentFolder = nseFolder;
					}
					GetDataObjectEventArgs e = new GetDataObjectEventArgs(this.nseFolder, allItems);
					nseFolder.GetDataObject(e);
					this.nseFolder.SaveChildrenAsShellIDList(e.dataObject, allItems);
					ppv = Marshal.GetComInterfaceForObject(e.dataObject, typeof(IOleDataObject));
				}
			}

			// Any other interface or flag value leaves ppv zero and returns E_FAIL.
			if (ppv == IntPtr.Zero)
			{
				return Win32.E_FAIL;
			}

			return Win32.S_OK;
		}

		#endregion

		#region IPersistIDList implementation

		/// <summary>
		/// SetIDList function
		/// </summary>
		int IPersistIDList.SetIDList(IntPtr ppidl)
		{
			return Win32.E_NOTIMPL;
		}

		/// <summary>
		/// GetIDList function
		/// </summary>
		int IPersistIDList.GetIDList(ref IntPtr ppidl)
		{
			return nseFolder.GetCurFolderImpl(ref ppidl);
		}

		/// <summary>
		/// GetClassID function
		/// </summary>
		int IPersistIDList.GetClassID(out System.Guid pClassID)
		{
			return nseFolder.GetClassIDImpl(out pClassID);
		}

		#endregion

		#region IFolderView implementation

		/// <summary>
		/// GetCurrentViewMode function
		/// </summary>
		unsafe int IFolderView.GetCurrentViewMode(uint* pViewMode)
		{
			return Win32.E_NOTIMPL;
		}

		/// <summary>
		/// SetCurrentViewMode function
		/// </summary>
		int IFolderView.SetCurrentViewMode(uint ViewMode)
		{
			return Win32.E_NOTIMPL;
		}

		/// <summary>
		/// Item function
		/// </summary>
		int IFolderView.Item(int iItemIndex, IntPtr ppidl)
		{
			return Win32.E_NOTIMPL;
		}

		/// <summary>
		/// ItemCount function
		/// </summary>
		unsafe int IFolderView.ItemCount(uint uFlags, int* pcItems)
		{
			return Win32.E_NOTIMPL;
		}

		/// <summary>
		/// Items function
		/// </summary>
		unsafe int IFolderView.Items(uint uFlags, ref Guid riid, IntPtr* ppv)
		{
			// HRESULT_FROM_WIN32(ERROR_NOT_FOUND) is returned, so callers treat the view as having
			// no items.
			return unchecked((int)0x80070490); //No items
		}

		/// <summary>
		/// GetSelectionMarkedItem function
		/// </summary>
		unsafe int IFolderView.GetSelectionMarkedItem(int* piItem)
		{
			return Win32.E_NOTIMPL;
		}

		/// <summary>
		/// GetFocusedItem function
		/// </summary>
		unsafe int IFolderView.GetFocusedItem(int* piItem)
		{
			return Win32.E_NOTIMPL;
		}

		/// <summary>
		/// GetItemPosition function
		/// </summary>
		int IFolderView.GetItemPosition(IntPtr pidl, IntPtr ppt)
		{
			return Win32.E_NOTIMPL;
		}

		/// <summary>
		/// GetSpacing function
		/// </summary>
		int IFolderView.GetSpacing(IntPtr ppt)
		{
			return Win32.E_NOTIMPL;
		}

		/// <summary>
		/// GetDefaultSpacing function
		/// </summary>
		int IFolderView.GetDefaultSpacing(IntPtr ppt)
		{
			return Win32.E_NOTIMPL;
		}

		/// <summary>
		/// GetAutoArrange function
		/// </summary>
		int IFolderView.GetAutoArrange()
		{
			return Win32.E_NOTIMPL;
		}

		/// <summary>
		/// SelectItem function
		/// </summary>
		int IFolderView.SelectItem(int iItem, uint dwFlags)
		{
			return Win32.E_NOTIMPL;
		}

		/// <summary>
		/// SelectAndPositionItems function
		/// </summary>
		unsafe int IFolderView.SelectAndPositionItems(uint cidl, IntPtr* apidl, IntPtr apt, uint dwFlags)
		{
			return Win32.E_NOTIMPL;
		}
		#endregion

		#region IServiceProvider Members
		int _IServiceProvider.QueryService(ref Guid guid, ref Guid riid, ref IntPtr obj)
		{
			// Answers only when both the service id and the interface are IFolderView.
			if (guid.Equals(typeof(IFolderView).GUID) && riid.Equals(typeof(IFolderView).GUID))
			{
				obj = Marshal.GetComInterfaceForObject(this, typeof(IFolderView));
				return Win32.S_OK;
			}
			return (Win32.E_NOINTERFACE);
		}
		#endregion
    }
}
