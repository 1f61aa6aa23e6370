using System;
using System.IO;
using System.Runtime.InteropServices;

namespace LogicNP.EZNamespaceExtensions
{
	/// <summary>
	/// Describes one file of a virtual file transfer. The object is laid out as the native
	/// FILEDESCRIPTORW so that it can be copied into a FileGroupDescriptorW block as is; setting a
	/// property also sets the FD_* flag that marks it valid.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public class FileDescriptor
	{
		private const uint FD_ATTRIBUTES = 0x00000004;
		private const uint FD_CREATETIME = 0x00000008;
		private const uint FD_ACCESSTIME = 0x00000010;
		private const uint FD_WRITESTIME = 0x00000020;
		private const uint FD_FILESIZE = 0x00000040;
		private const uint FD_PROGRESSUI = 0x00004000;
		private const uint FD_UNICODE = 0x80000000;

		private uint dwFlags;
		private Guid clsid;
		private SIZE sizel;
		private POINT pointl;
		private uint dwFileAttributes;
		private FILETIME ftCreationTime;
		private FILETIME ftLastAccessTime;
		private FILETIME ftLastWriteTime;
		private uint nFileSizeHigh;
		private uint nFileSizeLow;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
		private string cFileName = string.Empty;

		public FileDescriptor()
		{
			dwFlags = FD_UNICODE;
		}

		internal FileDescriptor(ref FILEDESCRIPTORNATIVEW fd)
		{
			dwFlags = fd.dwFlags;
			clsid = fd.clsid;
			sizel = fd.size;
			pointl = fd.point;
			dwFileAttributes = fd.dwFileAttributes;
			ftCreationTime = fd.ftCreationTime;
			ftLastAccessTime = fd.ftLastAccessTime;
			ftLastWriteTime = fd.ftLastWriteTime;
			nFileSizeHigh = fd.nFileSizeHigh;
			nFileSizeLow = fd.nFileSizeLow;
			cFileName = fd.cFileName ?? string.Empty;
		}

		internal FileDescriptor(ref FILEDESCRIPTORNATIVEA fd)
		{
			dwFlags = fd.dwFlags | FD_UNICODE;
			clsid = fd.clsid;
			sizel = fd.size;
			pointl = fd.point;
			dwFileAttributes = fd.dwFileAttributes;
			ftCreationTime = fd.ftCreationTime;
			ftLastAccessTime = fd.ftLastAccessTime;
			ftLastWriteTime = fd.ftLastWriteTime;
			nFileSizeHigh = fd.nFileSizeHigh;
			nFileSizeLow = fd.nFileSizeLow;
			cFileName = fd.cFileName ?? string.Empty;
		}

		/// <summary>
		/// The name, which may carry a relative path such as "A\B\c.txt".
		/// </summary>
		public string FileName
		{
			get { return cFileName; }
			set { cFileName = value ?? string.Empty; }
		}

		public FileAttributes Attributes
		{
			get { return (FileAttributes)dwFileAttributes; }
			set
			{
				dwFileAttributes = (uint)value;
				dwFlags |= FD_ATTRIBUTES;
			}
		}

		public long FileSize
		{
			get { return ((long)nFileSizeHigh << 32) | nFileSizeLow; }
			set
			{
				nFileSizeHigh = unchecked((uint)(value >> 32));
				nFileSizeLow = unchecked((uint)value);
				dwFlags |= FD_FILESIZE;
			}
		}

		public DateTime CreationTime
		{
			get { return DateTime.FromFileTime(ftCreationTime.ToTicks()); }
			set
			{
				ftCreationTime = FILETIME.FromTicks(value.ToFileTime());
				dwFlags |= FD_CREATETIME;
			}
		}

		public DateTime LastAccessTime
		{
			get { return DateTime.FromFileTime(ftLastAccessTime.ToTicks()); }
			set
			{
				ftLastAccessTime = FILETIME.FromTicks(value.ToFileTime());
				dwFlags |= FD_ACCESSTIME;
			}
		}

		public DateTime LastWriteTime
		{
			get { return DateTime.FromFileTime(ftLastWriteTime.ToTicks()); }
			set
			{
				ftLastWriteTime = FILETIME.FromTicks(value.ToFileTime());
				dwFlags |= FD_WRITESTIME;
			}
		}

		/// <summary>
		/// Asks the shell to show its progress dialog while the file is copied.
		/// </summary>
		public bool ShowProgressDialog
		{
			get { return (dwFlags & FD_PROGRESSUI) != 0; }
			set
			{
				if(value) dwFlags |= FD_PROGRESSUI;
				else dwFlags &= ~FD_PROGRESSUI;
			}
		}
	}
}
