using System;
using System.Runtime.InteropServices;

namespace LogicNP.EZNamespaceExtensions
{
	/// <summary>
	/// Slots are matched by position, not by name, so the order must follow the native vtable.
	/// PreserveSig returns HRESULTs instead of throwing.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("ae8c987d-8797-4ed3-be72-2a47dd938db0")]
	internal interface IFolderViewSettings
	{
		[PreserveSig]
		unsafe int GetColumnPropertyList(ref Guid riid, IntPtr* ppv);
		[PreserveSig]
		int GetGroupByProperty(IntPtr pkey, IntPtr pfGroupAscending);
		[PreserveSig]
		unsafe int GetViewMode(int* plvm);
		[PreserveSig]
		unsafe int GetIconSize(uint* puIconSize);
		[PreserveSig]
		unsafe int GetFolderFlags(int* pfolderMask, int* pfolderFlags);
		[PreserveSig]
		unsafe int GetSortColumns(IntPtr rgSortColumns, uint cColumnsIn, uint* pcColumnsOut);
		[PreserveSig]
		unsafe int GetGroupSubsetCount(uint* pcVisibleRows);
	}

	/// <summary>
	/// IFolderView2 as the default shell view implements it. The IFolderView slots come first; only
	/// SetText and DoRename are called.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("1af3a467-214f-4298-908e-06b03e0b39f9")]
	internal interface IFolderView2
	{
		/// <summary>
		/// GetCurrentViewMode through SelectAndPositionItems are the IFolderView slots. They stay
		/// even when unused, because removing or reordering any of them shifts SetText and DoRename
		/// onto wrong slots.
		/// </summary>
		[PreserveSig] unsafe int GetCurrentViewMode(uint* pViewMode);
		[PreserveSig] int SetCurrentViewMode(uint ViewMode);
		[PreserveSig] unsafe int GetFolder(ref Guid riid, IntPtr* ppv);
		/// <summary>
		/// Out parameters typed IntPtr take the address of caller storage.
		/// </summary>
		[PreserveSig] int Item(int iItemIndex, IntPtr ppidl);
		[PreserveSig] unsafe int ItemCount(uint uFlags, int* pcItems);
		[PreserveSig] unsafe int Items(uint uFlags, ref Guid riid, IntPtr* ppv);
		[PreserveSig] unsafe int GetSelectionMarkedItem(int* piItem);
		[PreserveSig] unsafe int GetFocusedItem(int* piItem);
		[PreserveSig] int GetItemPosition(IntPtr pidl, IntPtr ppt);
		[PreserveSig] int GetSpacing(IntPtr ppt);
		[PreserveSig] int GetDefaultSpacing(IntPtr ppt);
		[PreserveSig] int GetAutoArrange();
		[PreserveSig] int SelectItem(int iItem, uint dwFlags);
		[PreserveSig] unsafe int SelectAndPositionItems(uint cidl, IntPtr* apidl, IntPtr apt, uint dwFlags);
		[PreserveSig] int SetGroupBy(IntPtr key, int fAscending);
		[PreserveSig] int GetGroupBy(IntPtr pkey, IntPtr pfAscending);
		[PreserveSig] int SetViewProperty(IntPtr pidl, IntPtr propkey, IntPtr propvar);
		[PreserveSig] int GetViewProperty(IntPtr pidl, IntPtr propkey, IntPtr ppropvar);
		[PreserveSig] int SetTileViewProperties(IntPtr pidl, [MarshalAs(UnmanagedType.LPWStr)] string pszPropList);
		[PreserveSig] int SetExtendedTileViewProperties(IntPtr pidl, [MarshalAs(UnmanagedType.LPWStr)] string pszPropList);
		[PreserveSig] int SetText(int iType, [MarshalAs(UnmanagedType.LPWStr)] string pwszText);
		[PreserveSig] int SetCurrentFolderFlags(uint dwMask, uint dwFlags);
		[PreserveSig] int GetCurrentFolderFlags(IntPtr pdwFlags);
		[PreserveSig] int GetSortColumnCount(IntPtr pcColumns);
		[PreserveSig] int SetSortColumns(IntPtr rgSortColumns, int cColumns);
		[PreserveSig] int GetSortColumns(IntPtr rgSortColumns, int cColumns);
		[PreserveSig] int GetItem(int iItem, ref Guid riid, IntPtr ppv);
		[PreserveSig] int GetVisibleItem(int iStart, int fPrevious, IntPtr piItem);
		[PreserveSig] int GetSelectedItem(int iStart, IntPtr piItem);
		[PreserveSig] int GetSelection(int fNoneImpliesFolder, IntPtr ppsia);
		[PreserveSig] int GetSelectionState(IntPtr pidl, IntPtr pdwFlags);
		/// <summary>
		/// The verb is marshalled as ANSI, unlike the LPWStr strings elsewhere in this interface.
		/// </summary>
		[PreserveSig] int InvokeVerbOnSelection([MarshalAs(UnmanagedType.LPStr)] string pszVerb);
		[PreserveSig] int SetViewModeAndIconSize(int uViewMode, int iImageSize);
		[PreserveSig] int GetViewModeAndIconSize(IntPtr puViewMode, IntPtr piImageSize);
		[PreserveSig] int SetGroupSubsetCount(uint cVisibleRows);
		[PreserveSig] int GetGroupSubsetCount(IntPtr pcVisibleRows);
		[PreserveSig] int SetRedraw(int fRedrawOn);
		[PreserveSig] int IsMoveInSameFolder();
		[PreserveSig] int DoRename();
	}

	/// <summary>
	/// IShellBrowser (after the IOleWindow slots), as the browser hands it to a view.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("000214E2-0000-0000-C000-000000000046")]
	internal interface IShellBrowser
	{
		/// <summary>
		/// GetWindow and ContextSensitiveHelp are the IOleWindow slots. They must stay first for
		/// the IShellBrowser methods to land on the right vtable entries.
		/// </summary>
		[PreserveSig] int GetWindow(out IntPtr phwnd);
		[PreserveSig] int ContextSensitiveHelp(int fEnterMode);
		[PreserveSig] int InsertMenusSB(IntPtr hmenuShared, ref OLEMENUGROUPWIDTHS lpMenuWidths);
		[PreserveSig] int SetMenuSB(IntPtr hmenuShared, IntPtr holemenuRes, IntPtr hwndActiveObject);
		[PreserveSig] int RemoveMenusSB(IntPtr hmenuShared);
		[PreserveSig] int SetStatusTextSB([MarshalAs(UnmanagedType.LPWStr)] string pszStatusText);
		[PreserveSig] int EnableModelessSB(int fEnable);
		[PreserveSig] int TranslateAcceleratorSB(IntPtr pmsg, ushort wID);
		[PreserveSig] int BrowseObject(IntPtr pidl, uint wFlags);
		/// <summary>
		/// Returned interface pointers come back as raw IntPtr, and the caller owns the reference.
		/// </summary>
		[PreserveSig] int GetViewStateStream(uint grfMode, ref IntPtr ppStrm);
		[PreserveSig] int GetControlWindow(uint id, ref IntPtr phwnd);
		[PreserveSig] int SendControlMsg(int id, int uMsg, IntPtr wParam, IntPtr lParam, ref int pret);
		[PreserveSig] int QueryActiveShellView(ref IntPtr ppshv);
		[PreserveSig] int OnViewWindowActive(IntPtr pshv);
		[PreserveSig] int SetToolbarItems(IntPtr lpButtons, uint nButtons, uint uFlags);
	}
}
