/*
 * Imports a transfer destination interface whose methods register a progress sink and create items
 * at the destination. All results come back as HRESULTs.
 */
using System;
using System.Runtime.InteropServices;

namespace LogicNP.EZNamespaceExtensions
{
	[ComImport]
	[Guid("48addd32-3ca5-4124-abe3-b5a72531b207")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface ITransferDestination
	{
		[PreserveSig]
		int Advise(IntPtr psink, IntPtr pdwCookie);

		[PreserveSig]
		int Unadvise(uint dwCookie);

		/// <summary>
		/// riidItem and riidResources select the interfaces written to ppvItem and ppvResources.
		/// </summary>
		[PreserveSig]
		int CreateItem(IntPtr pszName, uint dwAttributes, ulong ullSize, uint dwFlags,
			ref Guid riidItem, IntPtr ppvItem, ref Guid riidResources, IntPtr ppvResources);
	}
}
