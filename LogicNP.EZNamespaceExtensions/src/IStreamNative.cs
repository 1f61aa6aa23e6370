/*
 * Declares a second view of the same COM stream IID with different marshaling. Read and Write
 * return their HRESULT, while every other method lets the runtime throw on failure.
 */
using System;
using System.Runtime.InteropServices;

namespace LogicNP.EZNamespaceExtensions
{
	[ComImport]
	[Guid("0000000c-0000-0000-C000-000000000046")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IStreamNative
	{
		/// <summary>
		/// pcbRead is a pointer to an int that receives the byte count actually read. It may be
		/// zero or less than cb at the end of the stream.
		/// </summary>
		[PreserveSig]
		int Read(
			[In] IntPtr pv,
			[In] int cb,
			[In] IntPtr pcbRead);

		[PreserveSig]
		int Write(
			[In] IntPtr buff,
			[In] int cb,
			[In] IntPtr pcbWritten);

		/// <summary>
		/// plibNewPosition points to a 64-bit slot for the resulting position.
		/// </summary>
		void Seek(
			[In] long dlibMove,
			[In] int dwOrigin,
			[In] IntPtr plibNewPosition);

		void SetSize(
			[In] long libNewSize);

		void CopyTo(
			[In] IStreamNative pstm,
			[In] long cb,
			[In] IntPtr pcbRead,
			[In] IntPtr pcbWritten);

		void Commit(
			[In] int grfCommitFlags);

		void Revert();

		void LockRegion(
			[In] long libOffset,
			[In] long cb,
			[In] int dwLockType);

		void UnlockRegion(
			[In] long libOffset,
			[In] long cb,
			[In] int dwLockType);

		/// <summary>
		/// Stat fills the framework's STATSTG struct through an out parameter, so no unsafe buffer
		/// is needed.
		/// </summary>
		void Stat(
			[Out] out System.Runtime.InteropServices.ComTypes.STATSTG pstatstg,
			[In] int grfStatFlag);

		void Clone(
			out IStream ppstm);
	}
}
