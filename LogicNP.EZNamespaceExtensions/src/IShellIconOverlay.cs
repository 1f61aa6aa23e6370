/*
 * Imports the shell's icon-overlay interface. Both methods return an HRESULT and give the index
 * for the item pidl through the out int.
 */
using System;
using System.Runtime.InteropServices;

namespace LogicNP.EZNamespaceExtensions
{
	[ComImport]
	[Guid("7d688a70-c613-11d0-999b-00c04fd655e1")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IShellIconOverlay
	{
		[PreserveSig]
		int GetOverlayIndex(IntPtr pidl, out int iconIndex);

		[PreserveSig]
		int GetOverlayIconIndex(IntPtr pidl, out int iconIndex);
	}
}
