using System;
using System.Runtime.InteropServices;

namespace LogicNP.EZNamespaceExtensions.PropertySystem
{
	/// <summary>
	/// The Windows property store interface (propsys).
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("886d8eeb-8cf2-4446-8d02-cdba1dbdcf99")]
	public interface IPropertyStore
	{
		int GetCount();

		PropertyKey GetAt(int iProp);

		[PreserveSig]
		int GetValue([In] ref PropertyKey key, [Out] PropVariant pv);

		[PreserveSig]
		int SetValue([In] ref PropertyKey key, [In] PropVariant pv);

		void Commit();
	}
}
