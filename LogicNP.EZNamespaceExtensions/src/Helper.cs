using System;
using System.Runtime.InteropServices;
using LogicNP.EZNamespaceExtensions.PropertySystem;

namespace LogicNP.EZNamespaceExtensions
{
	internal static class Helper
	{
		/// <summary>
		/// The text of a variant: a BSTR as is, any other type converted by VariantChangeType.
		/// An empty variant, or one that cannot be converted, gives an empty string.
		/// </summary>
		internal static string VariantToString(ref VARIANT v)
		{
			if(v.vt == PropertyType.VT_EMPTY)
			{
				return string.Empty;
			}
			if(v.vt == PropertyType.VT_BSTR)
			{
				return v.data1 == IntPtr.Zero ? string.Empty : Marshal.PtrToStringBSTR(v.data1);
			}

			VARIANT s = new VARIANT();
			Win32.VariantInit(ref s);
			try
			{
				if(Win32.VariantChangeType(ref s, ref v, 0, PropertyType.VT_BSTR) != Win32.S_OK || s.data1 == IntPtr.Zero)
				{
					return string.Empty;
				}
				return Marshal.PtrToStringBSTR(s.data1);
			}
			finally
			{
				Win32.VariantClear(ref s);
			}
		}
	}
}
