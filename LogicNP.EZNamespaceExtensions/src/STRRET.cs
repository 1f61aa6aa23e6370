using System;
using System.Runtime.InteropServices;

namespace LogicNP.EZNamespaceExtensions
{
	/// <summary>
	/// Native STRRET: a type word and a 260-byte union. Only the wide-string form (STRRET_WSTR)
	/// is produced; the receiver frees the string with CoTaskMemFree.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal unsafe struct STRRET
	{
		internal const uint STRRET_WSTR = 0;

		internal uint uType;
		internal IntPtr pOleStr;
		private fixed byte rest[256];

		internal static STRRET Create(string s)
		{
			STRRET r = new STRRET();
			r.uType = STRRET_WSTR;
			r.pOleStr = Marshal.StringToCoTaskMemUni(s ?? String.Empty);
			return r;
		}
	}
}
