/*
 * Imports the shell item interface with each argument kept as a raw IntPtr. Callers therefore
 * supply buffers for outputs themselves, and the declared method order fixes the vtable slots.
 */
using System;
using System.Runtime.InteropServices;

namespace LogicNP.EZNamespaceExtensions
{
	[ComImport]
	[Guid("43826d1e-e718-42ee-bc55-a1e261c37bfe")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IShellItem
	{
		[PreserveSig]
		int BindToHandler(IntPtr pbc,
				IntPtr bhid,
				IntPtr riid,
				IntPtr ppv);

		[PreserveSig]
		int GetParent(IntPtr ppsi);

		[PreserveSig]
		int GetDisplayName(int sigdnName, IntPtr ppszName);

		[PreserveSig]
		int GetAttributes(int sfgaoMask, IntPtr psfgaoAttribs);

		[PreserveSig]
		int Compare(IntPtr psi, int hint, IntPtr piOrder);
	};
}
