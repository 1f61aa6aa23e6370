using System;
using System.Runtime.InteropServices;

namespace LogicNP.EZNamespaceExtensions
{
	/// <summary>
	/// The OLE IDataObject with the native FORMATETC and STGMEDIUM structures.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("0000010e-0000-0000-C000-000000000046")]
	internal interface IOleDataObject
	{
		/// <summary>
		/// PreserveSig keeps each HRESULT as the int return value instead of turning failures into
		/// exceptions, so callers must test it. Methods must stay in vtable order.
		/// </summary>
		[PreserveSig] int GetData(ref FORMATETC pformatetcIn, ref STGMEDIUM pmedium);
		[PreserveSig] int GetDataHere(ref FORMATETC pformatetc, ref STGMEDIUM pmedium);
		[PreserveSig] int QueryGetData(ref FORMATETC pformatetc);
		[PreserveSig] int GetCanonicalFormatEtc(ref FORMATETC pformatectIn, ref FORMATETC pformatetcOut);
		[PreserveSig] int SetData(ref FORMATETC pformatetc, ref STGMEDIUM pmedium, [MarshalAs(UnmanagedType.Bool)] bool fRelease);
		/// <summary>
		/// The enumerator comes back through a raw pointer the caller passes in, not as a
		/// marshalled interface.
		/// </summary>
		[PreserveSig] int EnumFormatEtc(int dwDirection, IntPtr ppenumFormatEtc);
		[PreserveSig] int DAdvise(ref FORMATETC pformatetc, uint advf, IntPtr pAdvSink, out uint pdwConnection);
		[PreserveSig] int DUnadvise(uint dwConnection);
		[PreserveSig] int EnumDAdvise(ref IntPtr ppenumAdvise);
	}

	/// <summary>
	/// The drop target receives the data object as a raw IntPtr, so the callee decides how to wrap
	/// or release it.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("00000122-0000-0000-C000-000000000046")]
	internal interface IOleDropTarget
	{
		[PreserveSig] int DragEnter(IntPtr pDataObj, int grfKeyState, POINTL pt, ref int pdwEffect);
		[PreserveSig] int DragOver(int grfKeyState, POINTL pt, ref int pdwEffect);
		[PreserveSig] int DragLeave();
		[PreserveSig] int Drop(IntPtr pDataObj, int grfKeyState, POINTL pt, ref int pdwEffect);
	}

	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("00000121-0000-0000-C000-000000000046")]
	internal interface IOleDropSource
	{
		/// <summary>
		/// fEscapePressed is a Win32 BOOL, taken as int.
		/// </summary>
		[PreserveSig] int QueryContinueDrag(int fEscapePressed, int grfKeyState);
		[PreserveSig] int GiveFeedback(int dwEffect);
	}

	/// <summary>
	/// IQueryAssociations as shlwapi's association object implements it.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("c46ca590-3c3f-11d2-bee6-0000f805ca57")]
	internal interface IQueryAssociations
	{
		/// <summary>
		/// Declared in vtable order. All methods return HRESULTs unchanged, and output buffers are
		/// raw pointers sized through pcchOut or pcbOut.
		/// </summary>
		[PreserveSig] int Init(int flags, [MarshalAs(UnmanagedType.LPWStr)] string pszAssoc, IntPtr hkProgid, IntPtr hwnd);
		[PreserveSig] int GetString(int flags, int str, [MarshalAs(UnmanagedType.LPWStr)] string pszExtra, IntPtr pszOut, ref int pcchOut);
		[PreserveSig] int GetKey(int flags, int key, [MarshalAs(UnmanagedType.LPWStr)] string pszExtra, out IntPtr phkeyOut);
		[PreserveSig] int GetData(int flags, int data, [MarshalAs(UnmanagedType.LPWStr)] string pszExtra, IntPtr pvOut, ref int pcbOut);
		[PreserveSig] int GetEnum(int flags, int assocenum, [MarshalAs(UnmanagedType.LPWStr)] string pszExtra, ref Guid riid, out IntPtr ppvOut);
	}
}
