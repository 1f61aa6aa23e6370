/*
 * Version query record. CharSet.Auto marshals szCSDVersion as 128 Unicode characters on Windows.
 */
using System.Runtime.InteropServices;

namespace LogicNP.EZNamespaceExtensions
{
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
	internal struct OSVERSIONINFO
	{
		/// <summary>
		/// The caller sets this to the marshaled size before the call. With Unicode that is 5×4 +
		/// 128×2 = 276 bytes.
		/// </summary>
		internal uint dwOSVersionInfoSize;
		internal uint dwMajorVersion;
		internal uint dwMinorVersion;
		internal uint dwBuildNumber;
		internal uint dwPlatformId;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
		internal string szCSDVersion;
	}
}
