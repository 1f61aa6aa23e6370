/*
 * Imports the interface for a collection of shell items. GetCount and GetItemAt let a caller walk
 * the items by index, from zero up to the count minus one.
 */
using System;
using System.Runtime.InteropServices;

namespace LogicNP.EZNamespaceExtensions
{
	[ComImport]
	[Guid("b63ea76d-1f85-456f-a19c-48159efa858b")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IShellItemArray
	{
		[PreserveSig]
		int BindToHandler(IntPtr pbc, ref Guid rbhid, ref Guid riid, IntPtr ppvOut);

		[PreserveSig]
		int GetPropertyStore(int flags, ref Guid riid, IntPtr ppv);

		[PreserveSig]
		int GetPropertyDescriptionList(IntPtr keyType, ref Guid riid, IntPtr ppv);

		[PreserveSig]
		int GetAttributes(int dwAttribFlags, int sfgaoMask, IntPtr psfgaoAttribs);

		/// <summary>
		/// pdwNumItems must point to a caller-owned uint. It receives the number of items.
		/// </summary>
		[PreserveSig]
		unsafe int GetCount(uint* pdwNumItems);

		/// <summary>
		/// ppsi is passed by ref so the runtime can wrap the returned native item in a managed
		/// IShellItem.
		/// </summary>
		[PreserveSig]
		int GetItemAt(uint dwIndex, ref IShellItem ppsi);

		[PreserveSig]
		int EnumItems(IntPtr ppenumShellItems);
	};
}
