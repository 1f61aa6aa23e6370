/*
 * Imports the structured storage interface, with all names passed as pointers to wide strings and
 * all outputs as raw pointers. Every method returns the HRESULT as an int, so no failure becomes
 * an exception.
 */
using System;
using System.Runtime.InteropServices;

namespace LogicNP.EZNamespaceExtensions
{
	[ComImport]
	[Guid("0000000b-0000-0000-C000-000000000046")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IStorage
	{
		/// <summary>
		/// ppstm must point to a pointer-sized slot that receives the new stream. The two reserved
		/// arguments are passed as zero.
		/// </summary>
		[PreserveSig]
		int CreateStream(IntPtr pwcsName, uint grfMode, uint reserved1, uint reserved2, IntPtr ppstm);

		/// <summary>
		/// reserved1 is declared as IntPtr and passed as IntPtr.Zero. reserved2 is passed as zero.
		/// </summary>
		[PreserveSig]
		int OpenStream(IntPtr pwcsName, IntPtr reserved1, uint grfMode, uint reserved2, IntPtr ppstm);

		[PreserveSig]
		int CreateStorage(IntPtr pwcsName, uint grfMode, uint reserved1, uint reserved2, IntPtr ppstg);

		/// <summary>
		/// snbExclude and pstgPriority are passed as IntPtr.Zero when unused. ppstg receives the
		/// opened child storage.
		/// </summary>
		[PreserveSig]
		int OpenStorage(IntPtr pwcsName, IntPtr pstgPriority, uint grfMode, IntPtr snbExclude, uint reserved, IntPtr ppstg);

		[PreserveSig]
		int CopyTo(uint ciidExclude, IntPtr rgiidExclude, IntPtr snbExclude, IntPtr pstgDest);

		[PreserveSig]
		int MoveElementTo(IntPtr pwcsName, IntPtr pstgDest, IntPtr pwcsNewName, uint grfFlags);

		/// <summary>
		/// Commit and Revert matter for storages opened in transacted mode. There they publish or
		/// discard changes made since the last commit.
		/// </summary>
		[PreserveSig]
		int Commit(uint grfCommitFlags);

		[PreserveSig]
		int Revert();

		[PreserveSig]
		int EnumElements(uint reserved1, IntPtr reserved2, uint reserved3, IntPtr ppenum);

		[PreserveSig]
		int DestroyElement(IntPtr pwcsName);

		[PreserveSig]
		int RenameElement(IntPtr pwcsOldName, IntPtr pwcsNewName);

		[PreserveSig]
		int SetElementTimes(IntPtr pwcsName, IntPtr pctime, IntPtr patime, IntPtr pmtime);

		[PreserveSig]
		int SetClass(IntPtr clsid);

		[PreserveSig]
		int SetStateBits(uint grfStateBits, uint grfMask);

		/// <summary>
		/// pstatstg points to caller memory that receives the element's statistics, and grfStatFlag
		/// controls whether a name is returned.
		/// </summary>
		[PreserveSig]
		int Stat(IntPtr pstatstg, uint grfStatFlag);
	}

}
