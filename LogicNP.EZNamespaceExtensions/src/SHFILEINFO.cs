/*
 * File information record with CharSet.Auto, so the name buffers are Unicode on Windows.
 */
using System;
using System.Runtime.InteropServices;

namespace LogicNP.EZNamespaceExtensions
{
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
	internal struct SHFILEINFO
	{
		internal IntPtr hIcon;
		internal int iIcon;
		internal uint dwAttributes;
		/// <summary>
		/// The name buffers take 260 and 80 characters, or 520 and 160 bytes in Unicode.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
		internal string szDisplayName;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
		internal string szTypeName;
	};
}
