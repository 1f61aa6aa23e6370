/*
 * Imports the shell view interface the explorer frame uses to create, activate and tear down a
 * folder view window. Methods with PreserveSig return their HRESULT.
 */
using System;
using System.Runtime.InteropServices;

namespace LogicNP.EZNamespaceExtensions
{
	[ComImport]
	[Guid("000214E3-0000-0000-C000-000000000046")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IShellView
	{
		/// <summary>
		/// Methods without PreserveSig let the runtime turn a failing HRESULT into an exception, so
		/// callers of these need try/catch rather than a status check.
		/// </summary>
		void GetWindow(out IntPtr phwnd);

		void ContextSensitiveHelp(bool fEnterMode);

		[PreserveSig]
		int TranslateAcceleratorA(IntPtr pmsg);

		void EnableModeless(bool fEnable);

		void UIActivate(uint uState);

		void Refresh();

		/// <summary>
		/// phWnd receives the handle of the newly created view window. prcView gives its position
		/// in the frame.
		/// </summary>
		[PreserveSig]
		int CreateViewWindow(IntPtr psvPrevious,
			ref FOLDERSETTINGS pfs, IntPtr psb,
			ref RECT prcView, ref IntPtr phWnd);


		void DestroyViewWindow();

		void GetCurrentInfo(ref FOLDERSETTINGS pfs);

		[PreserveSig]
		int AddPropertySheetPages(uint dwReserved, IntPtr pfnPtr, int lparam);

		[PreserveSig]
		int SaveViewState();

		void SelectItem(IntPtr pidlItem, uint uFlags);

		[PreserveSig]
		int GetItemObject(uint uItem, ref Guid riid,
			ref IntPtr ppv);
	}

}
