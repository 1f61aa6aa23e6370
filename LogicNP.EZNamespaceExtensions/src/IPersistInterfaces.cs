using System;
using System.Runtime.InteropServices;

namespace LogicNP.EZNamespaceExtensions
{
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("0000010C-0000-0000-C000-000000000046")]
	internal interface IPersist
	{
		[PreserveSig]
		int GetClassID(out Guid pClassID);
	}

	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("000214EA-0000-0000-C000-000000000046")]
	internal interface IPersistFolder
	{
		/// <summary>
		/// COM interop does not flatten inherited interfaces, so every derived interface repeats
		/// its base slots in order, starting with GetClassID.
		/// </summary>
		[PreserveSig]
		int GetClassID(out Guid pClassID);
		[PreserveSig]
		int Initialize(IntPtr pidl);
	}

	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("1AC3D9F0-175C-11d1-95BE-00609797EA4F")]
	internal interface IPersistFolder2
	{
		[PreserveSig]
		int GetClassID(out Guid pClassID);
		[PreserveSig]
		int Initialize(IntPtr pidl);
		/// <summary>
		/// The returned pidl belongs to the caller, who frees it with the COM task allocator.
		/// </summary>
		[PreserveSig]
		int GetCurFolder(ref IntPtr ppidl);
	}

	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("1079acfc-29bd-11d3-8e0d-00c04f6837d5")]
	internal interface IPersistIDList
	{
		[PreserveSig]
		int GetClassID(out Guid pClassID);
		[PreserveSig]
		int SetIDList(IntPtr pidl);
		[PreserveSig]
		int GetIDList(ref IntPtr ppidl);
	}

	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("000214FE-0000-0000-C000-000000000046")]
	internal interface IRemoteComputer
	{
		[PreserveSig]
		int Initialize(IntPtr pszMachine, int bEnumerating);
	}

	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("00021500-0000-0000-C000-000000000046")]
	internal interface IQueryInfo
	{
		[PreserveSig]
		unsafe int GetInfoTip(uint dwFlags, IntPtr* ppwszTip);
		[PreserveSig]
		unsafe int GetInfoFlags(uint* pdwFlags);
	}

	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("00000002-0000-0000-C000-000000000046")]
	internal interface IMalloc
	{
		/// <summary>
		/// IMalloc methods return values, not HRESULTs, so these signatures must be kept as
		/// declared.
		/// </summary>
		[PreserveSig]
		IntPtr Alloc(int cb);
		[PreserveSig]
		IntPtr Realloc(IntPtr pv, int cb);
		[PreserveSig]
		void Free(IntPtr pv);
		[PreserveSig]
		int GetSize(IntPtr pv);
		[PreserveSig]
		int DidAlloc(IntPtr pv);
		[PreserveSig]
		void HeapMinimize();
	}

	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("6d5140c1-7436-11ce-8034-00aa006009fa")]
	internal interface _IServiceProvider
	{
		[PreserveSig]
		int QueryService(ref Guid guidService, ref Guid riid, ref IntPtr ppvObject);
	}

	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("cb728b20-f786-11ce-92ad-00aa00a74cd0")]
	internal interface IProfferService
	{
		/// <summary>
		/// The cookie from ProfferService is the only way to call RevokeService later.
		/// </summary>
		[PreserveSig]
		int ProfferService(ref Guid rguidService, [MarshalAs(UnmanagedType.Interface)] _IServiceProvider psp, out uint pdwCookie);
		[PreserveSig]
		int RevokeService(uint dwCookie);
	}
}
