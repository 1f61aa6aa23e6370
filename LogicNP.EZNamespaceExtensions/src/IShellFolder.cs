/*
 * Declares the Windows Shell folder COM interface under its fixed IID so managed code can call a
 * native folder object through its vtable. Every method has PreserveSig, so each returns the raw
 * HRESULT as an int instead of throwing, and callers must test it themselves.
 */
using System;
using System.Runtime.InteropServices;

namespace LogicNP.EZNamespaceExtensions
{
	/// <summary>
	/// Keep the methods in this order: ComImport binds them to vtable slots by position after the
	/// three IUnknown slots, so moving or inserting one calls the wrong native function.
	/// </summary>
	[ComImport]
	[Guid("000214E6-0000-0000-C000-000000000046")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IShellFolder
	{
		[PreserveSig]
		int ParseDisplayName(IntPtr hwnd, [In] IntPtr pbc, IntPtr pwszDisplayName, [In] IntPtr pchEaten, IntPtr ppidl, [In] IntPtr attrs);

		[PreserveSig]
		int EnumObjects(IntPtr hwnd, [In] ChildrenType grfFlags, IntPtr ppenumIDList);

		[PreserveSig]
		unsafe int BindToObject(IntPtr pidl, [In] IntPtr pbc, [In] ref Guid riid, IntPtr* ppv);

		[PreserveSig]
		int BindToStorage(IntPtr pidl, IntPtr pbc, [In] ref Guid riid, out IntPtr ppv);

		[PreserveSig]
		int CompareIDs([In] int lParam, IntPtr pidl1, IntPtr pidl2);

		[PreserveSig]
		int CreateViewObject(IntPtr hwndOwner, [In] ref Guid riid, IntPtr ppv);

		/// <summary>
		/// rgfInOut is in and out: the caller writes the attribute bits it asks about, and the
		/// folder leaves set only those true for all cidl items.
		/// </summary>
		[PreserveSig]
		unsafe int GetAttributesOf([In] uint cidl, IntPtr pidl, int* rgfInOut);

		[PreserveSig]
		unsafe int GetUIObjectOf(IntPtr hwndOwner, uint cidl, IntPtr apidl, ref Guid riid, IntPtr rgfReserved, IntPtr* ppv);

		[PreserveSig]
		int GetDisplayNameOf(IntPtr pidl, int uFlags, IntPtr pName);

		[PreserveSig]
		int SetNameOf(IntPtr hwnd, IntPtr pidl, [In, MarshalAs(UnmanagedType.LPWStr)] string pszName, int uFlags, IntPtr ppidlOut);
	}
}
