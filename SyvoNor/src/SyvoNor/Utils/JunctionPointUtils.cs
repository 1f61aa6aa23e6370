/*
 * Creates, removes, detects and reads NTFS directory junctions through Win32 calls. Each public
 * method opens the link directory itself with CreateFile, using backup semantics and the
 * open-reparse-point flag, then sends a DeviceIoControl reparse-point request with a marshalled
 * ReparseDataBuffer. Create and Delete open for write, while Exists and GetTarget open for read
 * and share InternalGetTarget to parse the returned data. Win32 failures surface as IOException
 * carrying the system error as the inner exception.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32.SafeHandles;

namespace SyvoNor.Utils
{
	public static class JunctionPointUtils
	{
		private static class NativeConstants
		{
            /// <summary>
            /// Win32 error returned by the get request when the opened directory carries no reparse
            /// data; InternalGetTarget treats it as "not a junction".
            /// </summary>
            public const int ErrorNotAReparsePoint = 4390;
            public const int ErrorReparseAttributeConflict = 4391;
            public const int ErrorInvalidReparseData = 4392;
            public const int ErrorReparseTagInvalid = 4393;
            public const int ErrorReparseTagMismatch = 4394;

            public const uint FsctlSetReparsePoint = 0x000900A4;
            public const uint FsctlGetReparsePoint = 0x000900A8;
            public const uint FsctlDeleteReparsePoint = 0x000900AC;

            /// <summary>
            /// Reparse tag identifying a mount point, the tag junctions use.
            /// </summary>
            public const uint IoReparseTagMountPoint = 0xA0000003;

            public const string NonInterpretedPathPrefix = "\\??\\";
		}

		[DllImport("kernel32.dll", EntryPoint = "DeviceIoControl", CharSet = CharSet.Auto, SetLastError = true)]
		private static extern bool DeviceIoControl(
                IntPtr device,
                uint ioControlCode,
                IntPtr inBuffer,
                int inBufferSize,
                IntPtr outBuffer,
                int outBufferSize,
                out int bytesReturned,
                IntPtr overlapped);

		[DllImport("kernel32.dll", EntryPoint = "CreateFile", CharSet = CharSet.Unicode, SetLastError = true)]
		private static extern IntPtr CreateFile(
                string fileName,
                DesiredAccess desiredAccess,
                FileShare shareMode,
                IntPtr securityAttributes,
                CreationDisposition creationDisposition,
                FileAttributesAndFlags flagsAndAttributes,
                IntPtr templateFile);

		/// <summary>
		/// Requires targetDir to exist as a directory. An existing directory at junctionPoint is
		/// reused only when overwrite is true; otherwise an empty one is created before the reparse
		/// data is written to it.
		/// </summary>
		public static void Create(string junctionPoint, string targetDir, bool overwrite)
		{
			targetDir = Path.GetFullPath(targetDir);
			if (!Directory.Exists(targetDir))
			{
                throw new IOException(App.Core.EncodedStringTable.DecodeString(6298));
			}

			if (Directory.Exists(junctionPoint))
			{
				if (!overwrite)
				{
                    throw new IOException(App.Core.EncodedStringTable.DecodeString(6397));
				}
			}
			else
			{
				Directory.CreateDirectory(junctionPoint);
			}

            using (SafeFileHandle handle = OpenReparsePoint(junctionPoint, DesiredAccess.GenericWrite))
			{
                // The substitute name is the string-table prefix plus the absolute target, encoded
                // as UTF-16.
                byte[] targetDirBytes = Encoding.Unicode.GetBytes(App.Core.EncodedStringTable.DecodeString(6514) + Path.GetFullPath(targetDir));

                ReparseDataBuffer reparseDataBuffer = new ReparseDataBuffer();
				reparseDataBuffer.ReparseTag = NativeConstants.IoReparseTagMountPoint;
				// ReparseDataLength counts the four offset and length fields (8 bytes), the
				// substitute name, and two 2-byte null terminators, because the print name is
				// empty. For example, a 20-byte name gives 32, PrintNameOffset 22, and an input
				// size of 40 once the 8-byte header is added.
				reparseDataBuffer.ReparseDataLength = (ushort)(targetDirBytes.Length + 12);
				reparseDataBuffer.SubstituteNameOffset = 0;
				reparseDataBuffer.SubstituteNameLength = (ushort)targetDirBytes.Length;
				reparseDataBuffer.PrintNameOffset = (ushort)(targetDirBytes.Length + 2);
				reparseDataBuffer.PrintNameLength = 0;
				// A fresh zeroed array, so the terminators after the name are already zero.
				reparseDataBuffer.PathBuffer = new byte[0x3ff0];
				Array.Copy(targetDirBytes, reparseDataBuffer.PathBuffer, targetDirBytes.Length);

				// Unmanaged copy of the structure for DeviceIoControl, freed in the finally block
				// whether or not the call succeeds.
				IntPtr inBuffer = Marshal.AllocHGlobal(Marshal.SizeOf(reparseDataBuffer));
				try
				{
					Marshal.StructureToPtr(reparseDataBuffer, inBuffer, false);

					int bytesReturned;
                    if (!DeviceIoControl(handle.DangerousGetHandle(), NativeConstants.FsctlSetReparsePoint, inBuffer, targetDirBytes.Length + 20, IntPtr.Zero, 0, out bytesReturned, IntPtr.Zero))
					{
                        ThrowLastWin32Error(App.Core.EncodedStringTable.DecodeString(6523));
					}
				}
                finally
				{
                    Marshal.FreeHGlobal(inBuffer);
				}

                return;
			}
		}

		/// <summary>
		/// A missing path returns silently, but a file at that path throws. Removing the reparse
		/// data needs only the 8-byte header (tag, zero length, reserved), after which the
		/// now-plain empty directory is deleted.
		/// </summary>
		public static void Delete(string junctionPoint)
		{
			if (!Directory.Exists(junctionPoint))
			{
                if (File.Exists(junctionPoint))
				{
                    throw new IOException(App.Core.EncodedStringTable.DecodeString(6588));
				}

				return;
			}

            using (SafeFileHandle handle = OpenReparsePoint(junctionPoint, DesiredAccess.GenericWrite))
			{
				ReparseDataBuffer reparseDataBuffer = new ReparseDataBuffer();
				reparseDataBuffer.ReparseTag = NativeConstants.IoReparseTagMountPoint;
				reparseDataBuffer.ReparseDataLength = 0;
				reparseDataBuffer.PathBuffer = new byte[0x3ff0];

				IntPtr inBuffer = Marshal.AllocHGlobal(Marshal.SizeOf(reparseDataBuffer));
				try
				{
					Marshal.StructureToPtr(reparseDataBuffer, inBuffer, false);

					int bytesReturned;
                    if (!DeviceIoControl(handle.DangerousGetHandle(), NativeConstants.FsctlDeleteReparsePoint, inBuffer, 8, IntPtr.Zero, 0, out bytesReturned, IntPtr.Zero))
					{
                        ThrowLastWin32Error(App.Core.EncodedStringTable.DecodeString(6647));
					}
				}
                finally
				{
                    Marshal.FreeHGlobal(inBuffer);
				}

				try
				{
					Directory.Delete(junctionPoint);
				}
                catch (IOException ex)
				{
                    // A failure to delete the directory is rethrown as IOException with the
                    // original exception as inner.
                    throw new IOException(App.Core.EncodedStringTable.DecodeString(6647), ex);
				}
			}
		}

		/// <summary>
		/// Returns false for anything that is not a directory, and true only when the directory
		/// carries mount-point reparse data.
		/// </summary>
		public static bool Exists(string path)
		{
			if (!Directory.Exists(path))
			{
				return false;
			}

            using (SafeFileHandle handle = OpenReparsePoint(path, DesiredAccess.GenericRead))
			{
				return InternalGetTarget(handle) != null;
			}
		}

		/// <summary>
		/// Throws IOException when the path opens but holds no mount-point reparse data.
		/// </summary>
		public static string GetTarget(string junctionPoint)
		{
            using (SafeFileHandle handle = OpenReparsePoint(junctionPoint, DesiredAccess.GenericRead))
			{
				string target = InternalGetTarget(handle);
				if (target == null)
				{
                    throw new IOException(App.Core.EncodedStringTable.DecodeString(6588));
				}

				return target;
			}
		}

		/// <summary>
		/// The output buffer is the full marshalled structure size. A directory without reparse
		/// data or with a different reparse tag yields null, and any other error throws. The
		/// substitute name is decoded from PathBuffer, and the string-table prefix is removed when
		/// present.
		/// </summary>
		private static string InternalGetTarget(SafeFileHandle handle)
		{
			int outBufferSize = Marshal.SizeOf(typeof(ReparseDataBuffer));
			IntPtr outBuffer = Marshal.AllocHGlobal(outBufferSize);
			try
			{
				int bytesReturned;
				if (!DeviceIoControl(handle.DangerousGetHandle(), NativeConstants.FsctlGetReparsePoint, IntPtr.Zero, 0, outBuffer, outBufferSize, out bytesReturned, IntPtr.Zero))
				{
					if (Marshal.GetLastWin32Error() == NativeConstants.ErrorNotAReparsePoint)
					{
						return null;
					}

                    ThrowLastWin32Error(App.Core.EncodedStringTable.DecodeString(6712));
				}

				ReparseDataBuffer reparseDataBuffer = (ReparseDataBuffer)Marshal.PtrToStructure(outBuffer, typeof(ReparseDataBuffer));
				if (reparseDataBuffer.ReparseTag != NativeConstants.IoReparseTagMountPoint)
				{
					return null;
				}

				string targetDir = Encoding.Unicode.GetString(reparseDataBuffer.PathBuffer, (int)reparseDataBuffer.SubstituteNameOffset, (int)reparseDataBuffer.SubstituteNameLength);
                if (targetDir.StartsWith(App.Core.EncodedStringTable.DecodeString(6514)))
				{
                    targetDir = targetDir.Substring(App.Core.EncodedStringTable.DecodeString(6514).Length);
				}

				return targetDir;
			}
			finally
			{
				Marshal.FreeHGlobal(outBuffer);
			}
		}

		/// <summary>
		/// The handle owns the native handle, so disposing it closes the handle. Failure is
		/// detected by a nonzero last Win32 error after CreateFile.
		/// </summary>
		private static SafeFileHandle OpenReparsePoint(string reparsePoint, DesiredAccess accessMode)
		{
			SafeFileHandle reparsePointHandle = new SafeFileHandle(CreateFile(reparsePoint, accessMode, FileShare.ShareRead | FileShare.ShareWrite | FileShare.ShareDelete, IntPtr.Zero,
                    CreationDisposition.OpenExisting, FileAttributesAndFlags.BackupSemantics | FileAttributesAndFlags.OpenReparsePoint, IntPtr.Zero), true);

			if (Marshal.GetLastWin32Error() != 0)
			{
                ThrowLastWin32Error(App.Core.EncodedStringTable.DecodeString(6807));
			}

			return reparsePointHandle;
		}

		/// <summary>
		/// Converts the last Win32 error to an HRESULT and then to an exception, which is wrapped
		/// as the inner exception of an IOException.
		/// </summary>
		private static void ThrowLastWin32Error(string message)
		{
			Exception innerException = Marshal.GetExceptionForHR(Marshal.GetHRForLastWin32Error());

			throw new IOException(message, innerException);
		}

		[Flags]
		private enum DesiredAccess : uint
		{
			GenericRead = 0x80000000,
			GenericWrite = 0x40000000,
			GenericExecute = 0x20000000,
			GenericAll = 0x10000000
		}

		[Flags]
		private enum FileShare : uint
		{
			ShareNone = 0x00000000,
			ShareRead = 0x00000001,
			ShareWrite = 0x00000002,
			ShareDelete = 0x00000004
		}

		private enum CreationDisposition : uint
		{
			CreateNew = 1,
			CreateAlways = 2,
			OpenExisting = 3,
			OpenAlways = 4,
			TruncateExisting = 5
		}

		/// <summary>
		/// Sequential layout with the path array inlined: 4 + 6×2 = 16 header bytes plus 0x3ff0
		/// gives a marshalled size of 0x4000 (16384) bytes.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		private struct ReparseDataBuffer
		{
			public uint ReparseTag;
			public ushort ReparseDataLength;
			public ushort Reserved;
			public ushort SubstituteNameOffset;
			public ushort SubstituteNameLength;
			public ushort PrintNameOffset;
			public ushort PrintNameLength;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 0x3ff0)]
			public byte[] PathBuffer;
		}

		[Flags]
		private enum FileAttributesAndFlags : uint
		{
			ReadOnly = 0x00000001,
			Hidden = 0x00000002,
			System = 0x00000004,
			Directory = 0x00000010,
			Archive = 0x00000020,
			Device = 0x00000040,
			Normal = 0x00000080,
			Temporary = 0x00000100,
			SparseFile = 0x00000200,
			ReparsePoint = 0x00000400,
			Compressed = 0x00000800,
			Offline = 0x00001000,
			NotContentIndexed = 0x00002000,
			Encrypted = 0x00004000,
			WriteThrough = 0x80000000,
			Overlapped = 0x40000000,
			NoBuffering = 0x20000000,
			RandomAccess = 0x10000000,
			SequentialScan = 0x08000000,
			DeleteOnClose = 0x04000000,
			BackupSemantics = 0x02000000,
			PosixSemantics = 0x01000000,
			OpenReparsePoint = 0x00200000,
			OpenNoRecall = 0x00100000,
			SessionAware = 0x00080000
		}
	}
}
