/*
 * Imports the default folder view's callback interface, whose single method receives each view
 * message with two pointer-sized arguments and returns an HRESULT.
 */
using System;
using System.Runtime.InteropServices;

namespace LogicNP.EZNamespaceExtensions
{
	[ComImport]
	[Guid("2047E320-F2A9-11CE-AE65-08002B2E1262")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IShellFolderViewCB
	{
		[PreserveSig]
		int MessageSFVCB([In] ShellFolderViewMessage uMsg, IntPtr wParam, IntPtr lParam);
	}
}
