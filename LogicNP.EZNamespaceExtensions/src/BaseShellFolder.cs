/*
 * Declares managed mirrors of Windows shell and OLE COM interfaces, native structs, flag enums and
 * a hook delegate for interop. Each interface is ComImport, derives from IUnknown and has a fixed
 * IID, so its methods map one-for-one, in declaration order, onto the native vtable slots that
 * follow QueryInterface, AddRef and Release. Most methods use PreserveSig, which returns the raw
 * HRESULT as an int, so callers must check it instead of catching exceptions. The structs use the
 * default sequential layout to match native memory, and their string fields are marshaled into
 * fixed inline buffers.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using Microsoft.Win32;
using log4net;
using log4net.Appender;

namespace LogicNP.EZNamespaceExtensions
{
	/// <summary>
	/// Each named value is a distinct bit, so values combine with bitwise OR, for example PerClass
	/// | DontCache gives 0x14; None is zero and means no bit is set.
	/// </summary>
	[Flags]
	internal enum ExtractIconFlags
	{
		None = 0x00,
		SimulateDoc = 0x01,
		PerInstance = 0x02,
		PerClass = 0x04,
		NotFilename = 0x08,
		DontCache = 0x10
	}

	/// <summary>
	/// No StructLayout attribute is given, so the layout is sequential with the default ANSI
	/// character set, and cFileName marshals as 260 single-byte characters.
	/// </summary>
	internal struct FILEDESCRIPTORNATIVEA
	{
		internal UInt32 dwFlags;
		internal Guid clsid;
		internal SIZE size;
		internal POINT point;
		internal UInt32 dwFileAttributes;
		internal FILETIME ftCreationTime;
		internal FILETIME ftLastAccessTime;
		internal FILETIME ftLastWriteTime;
		internal UInt32 nFileSizeHigh;
		internal UInt32 nFileSizeLow;

		/// <summary>
		/// ByValTStr with SizeConst 260 embeds a fixed 260-character buffer inside the struct, so
		/// the struct's size doesn't depend on the length of the name.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
		internal String cFileName;

	}

	/// <summary>
	/// CharSet.Unicode makes cFileName marshal as 260 UTF-16 characters, so this struct is larger
	/// than the ANSI form even though its fields are the same.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	internal struct FILEDESCRIPTORNATIVEW
	{
		internal UInt32 dwFlags;
		internal Guid clsid;
		internal SIZE size;
		internal POINT point;
		internal UInt32 dwFileAttributes;
		internal FILETIME ftCreationTime;
		internal FILETIME ftLastAccessTime;
		internal FILETIME ftLastWriteTime;
		internal UInt32 nFileSizeHigh;
		internal UInt32 nFileSizeLow;

		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
		internal String cFileName;

	}

	/// <summary>
	/// Method order must match the native vtable exactly, because COM calls go by slot position and
	/// not by name; reordering or inserting a method here shifts every later slot.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("000214E4-0000-0000-C000-000000000046")]
	internal interface IContextMenu
	{
		[PreserveSig()]
		int QueryContextMenu(IntPtr hMenu, Int32 indexMenu,
			Int32 idCmdFirst, Int32 idCmdLast, UInt32 uFlags);

		[PreserveSig()]
		int InvokeCommand(IntPtr lpici);

		[PreserveSig()]
		int GetCommandString(IntPtr idCmd, Int32 uType,
			IntPtr pwReserved, IntPtr pszName, Int32 cchMax);
	}

	/// <summary>
	/// ComImport interfaces don't take vtable slots from a C# base interface, so the three
	/// IContextMenu methods are declared again ahead of the new one to keep the slot order.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("000214F4-0000-0000-C000-000000000046")]
	internal interface IContextMenu2
	{
		[PreserveSig()]
		int QueryContextMenu(IntPtr hMenu, Int32 indexMenu,
			Int32 idCmdFirst, Int32 idCmdLast, UInt32 uFlags);

		[PreserveSig()]
		int InvokeCommand(IntPtr lpici);

		[PreserveSig()]
		int GetCommandString(IntPtr idCmd, Int32 uType,
			IntPtr pwReserved, IntPtr pszName, Int32 cchMax);

		[PreserveSig()]
		int HandleMenuMsg(Int32 uMsg, IntPtr wParam, IntPtr lParam);
	}

	/// <summary>
	/// All four earlier methods are repeated in vtable order before HandleMenuMsg2.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("BCFCE0A0-EC17-11d0-8D10-00A0C90F2719")]
	internal interface IContextMenu3
	{
		[PreserveSig()]
		int QueryContextMenu(IntPtr hMenu, Int32 indexMenu,
			Int32 idCmdFirst, Int32 idCmdLast, UInt32 uFlags);

		[PreserveSig()]
		int InvokeCommand(IntPtr lpici);

		[PreserveSig()]
		int GetCommandString(IntPtr idCmd, Int32 uType,
			IntPtr pwReserved, IntPtr pszName, Int32 cchMax);

		[PreserveSig()]
		int HandleMenuMsg(Int32 uMsg, IntPtr wParam, IntPtr lParam);

		[PreserveSig()]
		int HandleMenuMsg2(Int32 uMsg, IntPtr wParam, IntPtr lParam, IntPtr lResult);
	}

	
	/// <summary>
	/// Both fields are passed to native code as raw 32-bit values, with no enum type applied.
	/// </summary>
	internal struct FOLDERSETTINGS
	{
		public UInt32 ViewMode;
		public UInt32 fFlags;
	}

	/// <summary>
	/// The field order and types must match the native FORMATETC exactly, because instances are
	/// passed by ref through IEnumFORMATETC.Next.
	/// </summary>
	internal struct FORMATETC
	{
		internal UInt16 cfFormat;
		internal IntPtr ptd;
		internal Int32 dwAspect;
		internal Int32 lindex;
		internal Int32 tymed;
	}

	/// <summary>
	/// cb gives the size of the receiving buffer in bytes, and the two IntPtr fields are passed as
	/// raw pointers.
	/// </summary>
	internal struct GETTEXTEX 
	{
		internal System.UInt32 cb;
		internal System.UInt32 flags;
		internal System.UInt32 codepage;
		internal System.IntPtr lpDefaultChar;
		internal System.IntPtr lpUsedDefChar;
	}

	/// <summary>
	/// GCS_VERB is zero, so it is the absence of the other bits and can't be tested with HasFlag;
	/// for example, GCS_HELPTEXT | GCS_UNICODE gives 0x5.
	/// </summary>
	[Flags]
	public enum GetCommandStringFlags
	{
		GCS_VERB = 0x0,
		GCS_HELPTEXT = 0x1,
		GCS_VALIDATE = 0x2,
		GCS_UNICODE = 0x4
	}

	/// <summary>
	/// None and LargeIcon are both zero and compare equal, so a large icon is what a caller gets
	/// when no bit is set; SmallIcon | OpenIcon gives 0x3.
	/// </summary>
	public enum GetSystemIconIndexFlags
	{
		None = 0x0,
		OpenIcon = 0x2,
		LargeIcon = 0x0,
		SmallIcon = 0x1
	}

	/// <summary>
	/// A delegate instance handed to native code has to stay referenced from managed code for as
	/// long as native code may call it, or the garbage collector can reclaim it.
	/// </summary>
	internal delegate System.IntPtr HookProc(int nCode, IntPtr wParam, IntPtr lParam);

	/// <summary>
	/// GetLocation writes into a caller-allocated buffer of cchMax characters, and prgSize and
	/// pdwFlags are passed by ref, so the callee can both read and update them.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("BB2E617C-0920-11d1-9A0B-00C04FC2D6C1")]
	internal interface IExtractImage
	{
		[PreserveSig()]
		int GetLocation(IntPtr pszPathBuff, UInt32 cchMax,
				IntPtr pdwPriority, ref SIZE prgSize,
				Int32 dwRecClrDepth, ref Int32 pdwFlags);

		[PreserveSig()]
		int Extract(IntPtr hbmpThumbnail);
	}

	/// <summary>
	/// Both IExtractImage methods are repeated first so that GetDateStamp takes the next vtable
	/// slot.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("953BB1EE-93B4-11d1-98A3-00C04FB687DA")]
	internal interface IExtractImage2
	{
		[PreserveSig()]
		int GetLocation(IntPtr pszPathBuff, UInt32 cchMax,
			IntPtr pdwPriority, ref SIZE prgSize,
			Int32 dwRecClrDepth, ref Int32 pdwFlags);

		[PreserveSig()]
		int Extract(IntPtr hbmpThumbnail);

		[PreserveSig()]
		int GetDateStamp(ref Int64 pDateStamp);

	}

	/// <summary>
	/// Only None is given a value; the rest number on from it, so Music is 1 and Search is 4.
	/// </summary>
	public enum FolderTheme
	{
		None = 0,
		Music,
		Picture,
		Video,
		Search
	}

	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("00000103-0000-0000-C000-000000000046")]
	internal interface IEnumFORMATETC
	{
		/// <summary>
		/// MarshalAs U4 sends the Int32 count as an unsigned 32-bit value, and the fetched count
		/// comes back through a one-element array.
		/// </summary>
		[PreserveSig()]
		int Next([In,MarshalAs(UnmanagedType.U4)] 
		Int32 celt, 
		[In, Out] ref FORMATETC rgelt, 
		[In,Out,MarshalAs(UnmanagedType.LPArray)] 
		Int32[] pceltFetched);

		[PreserveSig()]
		int Skip([In, MarshalAs(UnmanagedType.U4)] Int32 celt);

		[PreserveSig()]
		int Reset();

		/// <summary>
		/// The new enumerator is returned in the first element of an array that the caller
		/// supplies.
		/// </summary>
		[PreserveSig()]
		int Clone([Out,MarshalAs(UnmanagedType.LPArray)]IEnumFORMATETC[] ppenum);

	}

	/// <summary>
	/// This uses the standard IEnumGUID interface ID, distinct from ICategorizer below.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("0002E000-0000-0000-C000-000000000046")]
	internal interface IEnumGUID
	{
		/// <summary>
		/// Next takes raw pointers, so the caller owns the GUID buffer and must size it to hold
		/// celt entries.
		/// </summary>
		[PreserveSig()]
		int Next(UInt32 celt, IntPtr rgelt, IntPtr pceltFetched);

		[PreserveSig()]
		int Skip(UInt32 celt);

		[PreserveSig()]
		int Reset();

		[PreserveSig()]
		int Clone(ref IEnumGUID ppenum);
	}

	/// <summary>
	/// SetAsyncMode, StartOperation and EndOperation form one sequence, and EndOperation reports
	/// the final HRESULT and drop effects once the work is done.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("3D8B0590-F691-11d2-8EA9-006097DF5BD4")]
	internal interface IAsyncOperation
	{
		[PreserveSig()]
		int SetAsyncMode(Int32 fDoOpAsync);

		[PreserveSig()]
		int GetAsyncMode(ref Int32 pfIsOpAsync);

		[PreserveSig()]
		int StartOperation(IntPtr pbcReserved);

		[PreserveSig()]
		int InOperation(ref Int32 pfInAsyncOp);

		[PreserveSig()]
		int EndOperation(Int32 hResult, IntPtr pbcReserved,
			UInt32 dwEffects);
	}

	/// <summary>
	/// Strings returned through the IntPtr* parameters follow the COM rule that the callee
	/// allocates them with the COM task allocator and the caller frees them.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("a08ce4d0-fa25-44ab-b57c-c7b1c323e0b9")]
	internal interface IExplorerCommand
	{
		/*
		 * Gets a Unicode string representing the user interface (UI) title.
		 */
		[PreserveSig()]
		unsafe int GetTitle(IShellItemArray psiItemArray, IntPtr* ppszName);

		/*
		 * Gets a string representing the path to an image file for the icon, in the form "path,index".
		 */
		[PreserveSig()]
		unsafe int GetIcon(IShellItemArray psiItemArray, IntPtr* ppszIcon);

		/*
		 * Gets a string representing the tooltip to be displayed on this UI.
		 */
		[PreserveSig()]
		unsafe int GetToolTip(IShellItemArray psiItemArray, IntPtr* ppszInfotip);

		/*
		 * Gets a GUID representing the unique identifier for this command.
		 */
		[PreserveSig()]
		unsafe int GetCanonicalName(Guid* pguidCommandName);

		/*
		 * Gets the state of the command.
		 */
		[PreserveSig()]
		unsafe int GetState(IShellItemArray psiItemArray, int fOkToBeSlow, int* pCmdState);

		/*
		 * Invokes the command.
		 */
		[PreserveSig()]
		int Invoke(IShellItemArray psiItemArray, IntPtr pbc);

		/*
		 * Gets the flags for this command.
		 */
		[PreserveSig()]
		unsafe int GetFlags(int* pFlags);

		/*
		 * Enumerates the subcommands.
		*/
		[PreserveSig()]
		unsafe int EnumSubCommands(IntPtr* ppEnum);
	}

	/// <summary>
	/// Each method writes an interface pointer of the type named by riid into ppv, which is left to
	/// the caller to release.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("64961751-0835-43c0-8ffe-d57686530e64")]
	internal interface IExplorerCommandProvider
	{
		/*
		 * Gets a collection of IExplorerCommand objects. 
		 */
		[PreserveSig()]
		unsafe int GetCommands(IntPtr punkSite, ref Guid riid, IntPtr* ppv);

		/*
		 * Gets one IExplorerCommand object. 
		 */
		[PreserveSig()]
		unsafe int GetCommand(ref Guid rguidCommandId, ref Guid riid, IntPtr* ppv);
	}

	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("e07010ec-bc17-44c0-97b0-46c7c95b9edc")]
	internal interface IExplorerPaneVisibility
	{
		/// <summary>
		/// peps receives the pane state as a raw 32-bit value for the pane identified by ep.
		/// </summary>
		[PreserveSig()]
		unsafe int GetPaneState(ref Guid ep, UInt32* peps);
	}

	/// <summary>
	/// The signature matches IExtractIconW; only the character width of the szIconFile buffer
	/// differs, and cchMax counts characters rather than bytes.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("000214EB-0000-0000-c000-000000000046")]
	internal interface IExtractIconA
	{
		[PreserveSig()]
		int GetIconLocation(UInt32 uFlags, IntPtr szIconFile,
			Int32 cchMax, out Int32 piIndex, out UInt32 pwFlags);

		[PreserveSig()]
		int Extract(IntPtr pszFile, UInt32 nIconIndex,
			ref IntPtr phiconLarge, ref IntPtr phiconSmall, UInt32 nIconSize);
	}

	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("000214FA-0000-0000-C000-000000000046")]
	internal interface IExtractIconW
	{
		[PreserveSig()]
		int GetIconLocation(UInt32 uFlags, IntPtr szIconFile,
			Int32 cchMax, out Int32 piIndex, out UInt32 pwFlags);

		[PreserveSig()]
		int Extract(IntPtr pszFile, UInt32 nIconIndex,
			ref IntPtr phiconLarge, ref IntPtr phiconSmall, UInt32 nIconSize);
	}

	/// <summary>
	/// Indexes and counts come back through raw pointers, and Item writes a PIDL pointer to the
	/// address in ppidl.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("cde725b0-ccc9-4519-917e-325d72fab4ce")]
	internal interface IFolderView
	{
		[PreserveSig()]
		unsafe int GetCurrentViewMode(UInt32* pViewMode);

		[PreserveSig()]
		int SetCurrentViewMode(UInt32 ViewMode);

		[PreserveSig()]
		unsafe int GetFolder(ref Guid riid, IntPtr* ppv);

		[PreserveSig()]
		int Item(Int32 iItemIndex, IntPtr ppidl);

		[PreserveSig()]
		unsafe int ItemCount(UInt32 uFlags, Int32* pcItems);

		[PreserveSig()]
		unsafe int Items(UInt32 uFlags, ref Guid riid, IntPtr* ppv);

		[PreserveSig()]
		unsafe int GetSelectionMarkedItem(Int32* piItem);

		[PreserveSig()]
		unsafe int GetFocusedItem(Int32* piItem);

		[PreserveSig()]
		int GetItemPosition(IntPtr pidl, IntPtr ppt);

		[PreserveSig()]
		int GetSpacing(IntPtr ppt);

		[PreserveSig()]
		int GetDefaultSpacing(IntPtr ppt);

		[PreserveSig()]
		int GetAutoArrange();

		[PreserveSig()]
		int SelectItem(Int32 iItem, UInt32 dwFlags);

		[PreserveSig()]
		unsafe int SelectAndPositionItems(UInt32 cidl, IntPtr* apidl, IntPtr apt, UInt32 dwFlags);
	}

	/// <summary>
	/// Each callback receives the calling shell view; an HRESULT from IncludeObject decides whether
	/// the item in pidl is shown.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("000214F1-0000-0000-C000-000000000046")]
	internal interface ICommDlgBrowser
	{
		[PreserveSig()]
		int OnDefaultCommand(IShellView ppshv);

		[PreserveSig()]
		int OnStateChange(IShellView ppshv, UInt32 uChange);

		[PreserveSig()]
		int IncludeObject(IShellView ppshv, IntPtr pidl);
	}

	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("9af64809-5864-4c26-a720-c1f78c086ee3")]
	internal interface ICategoryProvider
	{
		/*
		 * Determine if we can categorize based on any Shell column.
		 */
		[PreserveSig()]
		int CanCategorizeOnSCID(ref ColumnId pscid);

		/*
		 * Determine the default category that we group for a column.
		 */
		[PreserveSig()]
		int GetDefaultCategory(IntPtr pguid, ref ColumnId pscid);

		/*
		 * Determine the category that a specific shell column would belong to.
		 * This is primarily used when we can categorize based on the column.
		 * Returns S_FALSE if the column is not handled by this provider.
		 */
		[PreserveSig()]
		int GetCategoryForSCID(ref ColumnId pscid, ref Guid pguid);

		/*
		 * Enumerates the categories for this category provider.
		 */
		[PreserveSig()]
		int EnumCategories(out IEnumGUID penum);

		/*
		 * Gets the name of a category.
		 */
		[PreserveSig()]
		int GetCategoryName(
			ref Guid pguid,
			IntPtr pszName,
			UInt32 cch);

		/*
		 * Inserts the category into the UI.
		 */
		[PreserveSig()]
		int CreateCategory(
			ref Guid pguid,
			ref Guid riid,
			ref IntPtr ppv); //Will return ICategorizer
	}

	/// <summary>
	/// In GetCategory, SizeParamIndex 0 sizes apidl from cidl, so a cidl of 3 marshals three PIDLs,
	/// and rgCategoryIds must have room for one id per item.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("a3b14589-9174-49a8-89a3-06a1ae2b9ba7")]
	internal interface ICategorizer
	{
		/*
		 * Retrieves a description of the categorizer.
		 */
		[PreserveSig()]
		int GetDescription(
			IntPtr pszDesc,
			UInt32 cch);

		/*
		 * Compares a shell item to the internal definition of a category.
		 */
		[PreserveSig()]
		int GetCategory(
			Int32 cidl,
			[In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)]
			IntPtr[] apidl,
			IntPtr rgCategoryIds);

		/*
		 * Returns data about the category.
		 */
		[PreserveSig()]
		int GetCategoryInfo(
			Int32 dwCategoryId,
			ref CATEGORY_INFO pci);

		/*
		 * Compares category definitions.
		 */
		[PreserveSig()]
		int CompareCategory(
			CATSORT_FLAGS csfFlags,
			Int32 dwCategoryId1,
			Int32 dwCategoryId2);
	}

	
	/// <summary>
	/// The three ICommDlgBrowser methods are repeated first, so the three new methods take the
	/// following slots.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("10339516-2894-11d2-9039-00C04F8EEB3E")]
	internal interface ICommDlgBrowser2
	{
		[PreserveSig()]
		int OnDefaultCommand(IShellView ppshv);

		[PreserveSig()]
		int OnStateChange(IShellView ppshv, UInt32 uChange);

		[PreserveSig()]
		int IncludeObject(IShellView ppshv, IntPtr pidl);

		[PreserveSig()]
		int Notify(IShellView ppshv, UInt32 dwNotifyType);

		[PreserveSig()]
		int GetDefaultMenuText(IShellView ppshv, IntPtr pszText, Int32 cchMax);

		[PreserveSig()]
		int GetViewFlags(IntPtr pdwFlags);
	}

	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("ADD8BA80-002B-11D0-8F0F-00C04FD7D062")]
	internal interface IDelegateFolder
	{
		[PreserveSig()]
		int SetItemAlloc(IntPtr pmalloc);
	}

	/// <summary>
	/// All the pointer arguments are raw IntPtr values, so the callers marshal the option structs,
	/// strings and interface pointers.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("0000000e-0000-0000-C000-000000000046")]
	public interface IBindCtx
	{
		[PreserveSig()]
		int RegisterObjectBound(IntPtr punk);

		[PreserveSig()]
		int RevokeObjectBound(IntPtr punk);

		[PreserveSig()]
		int ReleaseBoundObjects();

		[PreserveSig()]
		int SetBindOptions(IntPtr pbindopts);

		[PreserveSig()]
		int GetBindOptions(IntPtr pbindopts);

		[PreserveSig()]
		int GetRunningObjectTable(IntPtr pprot);

		[PreserveSig()]
		int RegisterObjectParam(IntPtr pszKey, IntPtr punk);
		
		[PreserveSig()]
		int GetObjectParam(IntPtr pszKey, IntPtr ppunk);

		[PreserveSig()]
		int EnumObjectParam(IntPtr ppenum);

		[PreserveSig()]
		int RevokeObjectParam(IntPtr pszKey);
	}

	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("000214F2-0000-0000-C000-000000000046")]
	internal interface IEnumIDList
	{
		/// <summary>
		/// Next keeps PreserveSig so that S_FALSE, meaning fewer items than requested, reaches the
		/// caller as a value; Skip, Reset and Clone don't, so a failing HRESULT from them is thrown
		/// as an exception.
		/// </summary>
		[PreserveSig()]
		unsafe int Next([In] uint celt, IntPtr* rgelt, [In] IntPtr pceltFetched);

		void Skip([In] uint celt);
		void Reset();
		void Clone(out IEnumIDList ppenum);
	}

	/// <summary>
	/// The commands returned by Next arrive as raw interface pointers, and the number actually
	/// fetched is written through pceltFetched.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("a88826f8-186f-4987-aade-ea0cef8fbfe8")]
	internal interface IEnumExplorerCommand
	{
		/*
		 * Gets an array containing the next set of IExplorerCommand objects in the enumeration and advances the enumeration cursor.
		 */
		[PreserveSig()]
		unsafe int Next(UInt32 celt, IntPtr* pUICommand, UInt32* pceltFetched);

		/*
		 * Skips over the next specified number of elements in the enumeration sequence.
		 */
		[PreserveSig()]
		int Skip(UInt32 celt);

		/*
		 * Sets the enumeration sequence to the beginning.
		 */
		[PreserveSig()]
		int Reset();

		/*
		 * Creates a new enumerator that contains the same enumeration state as the current one.
		 */
		[PreserveSig()]
		unsafe int Clone(IntPtr* ppenum);
	}

}
