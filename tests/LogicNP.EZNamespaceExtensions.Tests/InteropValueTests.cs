using System;
using System.IO;
using System.Runtime.InteropServices;
using LogicNP.EZNamespaceExtensions;
using LogicNP.EZNamespaceExtensions.PropertySystem;
using Xunit;

namespace LogicNP.EZNamespaceExtensions.Tests
{
	public class InteropValueTests
	{
		[Fact]
		public void PropVariantGivesBackWhatItHolds()
		{
			DateTime when = new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Local);
			// Boxed values compare equal only when their types match, so uint, int, long and
			// double must each come back as the same type.
			object[] values = { "prop:Renlenia.Sync.State", 2u, -5, true, 1L << 40, when, new byte[] { 1, 2, 3 }, 2.5 };
			foreach (object value in values)
			{
				using (PropVariant pv = new PropVariant(value))
				{
					Assert.Equal(value, pv.Value);
				}
			}

			PropVariant disposed = new PropVariant("x");
			disposed.Dispose();
			// After Dispose, Value reads null rather than throwing.
			Assert.Null(disposed.Value);
			Assert.Throws<ArgumentException>(() => new PropVariant(new object()));
		}

		[Fact]
		public void FileDescriptorIsLaidOutAsFileDescriptorW()
		{
			FileDescriptor fd = new FileDescriptor();
			fd.FileName = @"A\b.txt";
			// 0x100000002 splits into a high dword of 1 at offset 64 and a low dword of 2 at
			// offset 68, the order FILEDESCRIPTORW keeps.
			fd.FileSize = 0x100000002L;
			fd.Attributes = FileAttributes.Normal;
			fd.ShowProgressDialog = true;

			int size = Marshal.SizeOf(typeof(FileDescriptor));
			// The fields before cFileName take 72 bytes, and 260 UTF-16 characters add 520, making
			// 592.
			Assert.Equal(592, size);
			IntPtr p = Marshal.AllocHGlobal(size);
			try
			{
				Marshal.StructureToPtr(fd, p, false);
				// FD_UNICODE | FD_PROGRESSUI | FD_FILESIZE | FD_ATTRIBUTES
				Assert.Equal(unchecked((int)0x80004044), Marshal.ReadInt32(p, 0));
				Assert.Equal((int)FileAttributes.Normal, Marshal.ReadInt32(p, 36));
				Assert.Equal(1, Marshal.ReadInt32(p, 64));
				Assert.Equal(2, Marshal.ReadInt32(p, 68));
				Assert.Equal(@"A\b.txt", Marshal.PtrToStringUni(p + 72));
			}
			finally
			{
				Marshal.FreeHGlobal(p);
			}
		}
	}
}
