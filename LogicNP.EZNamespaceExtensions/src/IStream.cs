/*
 * Imports the COM stream interface for direct byte-level access through unsafe and pointer
 * parameters. Each method returns its HRESULT for the caller to check.
 */
using System;
using System.Runtime.InteropServices;

namespace LogicNP.EZNamespaceExtensions
{
	[ComImport]
	[Guid("0000000C-0000-0000-C000-000000000046")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	interface IStream
	{
		[PreserveSig]
		int Read(IntPtr buf, uint len, ref uint read);
		
		[PreserveSig]
		int Write(IntPtr buf, uint len, ref uint written);
		
		/// <summary>
		/// dwOrigin is 0 for the start, 1 for the current position or 2 for the end. For example,
		/// Seek(0, 2, &amp;pos) leaves the stream length in pos.
		/// </summary>
		[PreserveSig]
		unsafe int Seek(long dlibMove, int dwOrigin, ulong* newPos);
		
		[PreserveSig]
		int SetSize(ulong libNewSize);
		
		/// <summary>
		/// read and written report how many bytes CopyTo actually moved, which can be fewer than cb
		/// at the end of the stream.
		/// </summary>
		[PreserveSig]
		int CopyTo([In, MarshalAs(UnmanagedType.Interface)] IStream pstm,
					  ulong cb, ref ulong read, ref ulong written);
		
		[PreserveSig]
		int Commit(uint grfCommitFlags);
		
		[PreserveSig]
		int Revert();
		
		[PreserveSig]
		int LockRegion(ulong libOffset, ulong cb, uint dwLockType);
		
		[PreserveSig]
		int UnlockRegion(ulong libOffset, ulong cb, uint dwLockType);
		
		/// <summary>
		/// pStatstg must point to a caller-owned _STATSTG that the stream fills.
		/// </summary>
		[PreserveSig]
		unsafe int Stat(_STATSTG * pStatstg, uint grfStatFlag);
		
		[PreserveSig]
		int Clone(IntPtr ppstm);
	}
}
