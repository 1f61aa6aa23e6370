/*
 * Declares the extended shell folder interface, which adds search, column and detail queries to
 * the folder methods. As in the base declaration, every method returns its HRESULT unchanged and
 * passes most arguments as raw pointers.
 */
using System;
using System.Runtime.InteropServices;

namespace LogicNP.EZNamespaceExtensions
{
	/// <summary>
	/// This interface does not inherit IShellFolder in C#, because .NET interface inheritance
	/// doesn't extend a COM vtable.
	/// </summary>
	[ComImport]
	[Guid("93F2F68C-1D1B-11d3-A30E-00C04F79ABD1")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IShellFolder2
	{
		/// <summary>
		/// The ten methods from here through SetNameOf repeat IShellFolder in the same order, so
		/// its slots line up. The new methods start at GetDefaultSearchGUID, and none may be moved
		/// ahead of them.
		/// </summary>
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

		[PreserveSig]
		unsafe int GetAttributesOf([In] uint cidl, IntPtr pidl, int* rgfInOut);

		[PreserveSig]
		unsafe int GetUIObjectOf(IntPtr hwndOwner, uint cidl, IntPtr apidl, ref Guid riid, IntPtr rgfReserved, IntPtr* ppv);

		[PreserveSig]
		int GetDisplayNameOf(IntPtr pidl, int uFlags, IntPtr pName);

		[PreserveSig]
		int SetNameOf(IntPtr hwnd, IntPtr pidl, [In, MarshalAs(UnmanagedType.LPWStr)] string pszName, int uFlags, IntPtr ppidlOut);

		[PreserveSig]
		int GetDefaultSearchGUID(ref Guid pqguid);

		[PreserveSig]
		int EnumSearches(IntPtr ppenum);

		/// <summary>
		/// pSort and pDisplay point to caller-owned uints that receive the default sort column and
		/// display column indexes.
		/// </summary>
		[PreserveSig]
		unsafe int GetDefaultColumn(uint dwRes, uint* pSort, uint* pDisplay);

		[PreserveSig]
		unsafe int GetDefaultColumnState(uint iColumn, int* pcsFlags);

		[PreserveSig]
		int GetDetailsEx(IntPtr pidl, IntPtr pscid, IntPtr pv);

		/// <summary>
		/// psd points to a caller-allocated SHELLDETAILS that the folder fills for column iColumn.
		/// </summary>
		[PreserveSig]
		int GetDetailsOf(IntPtr pidl, uint iColumn, IntPtr psd);

		[PreserveSig]
		int MapColumnToSCID(uint iColumn, IntPtr pscid);
	}
}
