/*
 * Builds, walks and copies shell item ID lists in unmanaged memory. Each item starts with a 2-byte
 * size that counts itself, and a list ends at a 2-byte zero. Size, Next and IsTerminator read this
 * layout, and the counting, copying and joining methods walk lists with them. New lists come from
 * the COM task allocator through Alloc and are released with Free.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace LogicNP.EZNamespaceExtensions
{
	/// <summary>
	/// PIDL class
	/// </summary>
	[ComVisible(false)]
	internal class PIDL
	{
		/// <summary>
		/// HeaderSize variable
		/// </summary>
		internal static int HeaderSize = Marshal.SizeOf(typeof(ushort));

		[DllImport("shell32.dll", EntryPoint = "SHGetMalloc")]
		private static extern int SHGetMalloc(out IntPtr ppMalloc);

		/// <summary>
		/// Free function
		/// </summary>
		internal static void Free(IntPtr pidl)
		{
			Marshal.FreeCoTaskMem(pidl);
		}

		/// <summary>
		/// Alloc function
		/// </summary>
		internal static IntPtr Alloc(int size)
		{
			IntPtr p = Marshal.AllocCoTaskMem(size);
			if (p == IntPtr.Zero)
			{
				throw new OutOfMemoryException();
			}
			return p;
		}

		/// <summary>
		/// Create function
		/// </summary>
		internal static IntPtr Create(byte[] rootLPIFQ, IntPtr[] pidls)
		{
			// Each entry of pidls adds only its first item, because Size reads a single header.
			// For example, a 10-byte root (8 item bytes plus its terminator) and one 6-byte item
			// give 2 + 8 + 6 = 16 bytes: the root items, then the item, then the terminator.
			int size = HeaderSize;

			// calculate size
			if (rootLPIFQ != null)
			{
				size += rootLPIFQ.Length - HeaderSize;
			}

			if (pidls != null && pidls.Length != 0)
			{
				foreach (IntPtr pidl in pidls)
				{
					size += Size(pidl);
				}
			}

			// allocate and copy
			IntPtr p = Alloc(size);
			IntPtr w = p;

			if (rootLPIFQ != null)
			{
				Marshal.Copy(rootLPIFQ, 0, w, rootLPIFQ.Length - HeaderSize);
				w = Win32.AdvancePtr(w, rootLPIFQ.Length - HeaderSize);
			}

			if (pidls != null && pidls.Length != 0)
			{
				foreach (IntPtr pidl in pidls)
				{
					int ps = Size(pidl);

					Win32.CopyMemory(w, pidl, ps);
					w = Win32.AdvancePtr(w, ps);
				}
			}

			Marshal.WriteInt16(w, 0);

			return p;
		}

		/// <summary>
		/// Create function
		/// </summary>
		internal static unsafe IntPtr Create(byte[] data)
		{
			if (data == null)
			{
				return IntPtr.Zero;
			}

			// Five data bytes allocate 9 bytes: a header of 7 (data plus header), the data, then
			// the 2-byte terminator. The header is a ushort, so data must stay below 65534 bytes.
			IntPtr pidl = Alloc(HeaderSize + HeaderSize + data.Length);
			IntPtr p = pidl;

			*(ushort*)p = unchecked((ushort)(data.Length + HeaderSize));
			p = Win32.AdvancePtr(p, HeaderSize);
			Marshal.Copy(data, 0, p, data.Length);
			p = Win32.AdvancePtr(p, data.Length);
			*(short*)p = 0;

			return pidl;
		}

		/// <summary>
		/// Count function
		/// </summary>
		internal static int Count(IntPtr ptr)
		{
			if (ptr == IntPtr.Zero)
			{
				return 0;
			}

			int ret = 0;

			for (; !IsTerminator(ptr); ptr = Next(ptr))
			{
				++ret;
			}

			return ret;
		}

		/// <summary>
		/// Last function
		/// </summary>
		internal static IntPtr Last(IntPtr ptr)
		{
			if (ptr == IntPtr.Zero)
			{
				return IntPtr.Zero;
			}

			// For a one-item list the first Next lands on the terminator, so ptr itself is
			// returned; an empty list also returns ptr.
			for (IntPtr next = PIDL.Next(ptr); !IsTerminator(next); next = Next(ptr))
			{
				ptr = next;
			}

			return ptr;
		}

		/// <summary>
		/// ToByteArray function
		/// </summary>
		internal static byte[] ToByteArray(IntPtr ptr)
		{
			if (ptr == IntPtr.Zero)
			{
				return null;
			}

			// The copy includes the terminator, so the array holds a complete list.
			int length = TotalSize(ptr);
			if (length <= 0)
			{
				return null;
			}

			byte[] data = new byte[length];
			Marshal.Copy(ptr, data, 0, length);
			return data;
		}

		/// <summary>
		/// ToByteArrayFirst function
		/// </summary>
		internal static byte[] ToByteArrayFirst(IntPtr ptr)
		{
			if (ptr == IntPtr.Zero)
			{
				return null;
			}

			// Copies the first item with its header but without a terminator.
			int length = Size(ptr);
			if (length <= 0)
			{
				return null;
			}

			byte[] data = new byte[length];
			Marshal.Copy(ptr, data, 0, length);
			return data;
		}

		/// <summary>
		/// Data function
		/// </summary>
		internal static byte[] Data(IntPtr ptr)
		{
			if (ptr == IntPtr.Zero)
			{
				return null;
			}

			if (IsTerminator(ptr))
			{
				return null;
			}

			int length = DataSize(ptr);
			if (length <= 0)
			{
				return null;
			}

			byte[] data = new byte[length];
			// Skips the size header and returns only the first item's payload.
			Marshal.Copy(ptr + HeaderSize, data, 0, length);
			return data;
		}

		/// <summary>
		/// Concat function
		/// </summary>
		internal static IntPtr Concat(IntPtr ptr1, IntPtr ptr2)
		{
			if (ptr1 == IntPtr.Zero && ptr2 == IntPtr.Zero)
			{
				return IntPtr.Zero;
			}

			if (ptr1 == IntPtr.Zero)
			{
				return Copy(ptr2);
			}

			if (ptr2 == IntPtr.Zero)
			{
				return Copy(ptr1);
			}

			int size1 = TotalSize(ptr1);
			int size2 = TotalSize(ptr2);
			// Drops ptr1's terminator and keeps ptr2's: totals of 10 and 8 give a 16-byte list
			// with ptr1's 8 item bytes followed by all 8 bytes of ptr2.
			IntPtr p = Alloc(size1 + size2 - 2);
			Win32.CopyMemory(p, ptr1, size1 - 2);
			IntPtr p2 = Win32.AdvancePtr(p, size1 - 2);
			Win32.CopyMemory(p2, ptr2, size2);
			Marshal.WriteInt16(Win32.AdvancePtr(p2, size2 - 2), 0);
			return p;
		}

		/// <summary>
		/// Copy function
		/// </summary>
		internal static IntPtr Copy(IntPtr ptr)
		{
			int size = TotalSize(ptr);
			// TotalSize returns 0 only for a null pointer; an empty list copies as its 2-byte
			// terminator.
			if (size == 0)
			{
				return IntPtr.Zero;
			}

			IntPtr ret = Alloc(size);
			Win32.CopyMemory(ret, ptr, size);
			return ret;
		}

		/// <summary>
		/// IsTerminator function
		/// </summary>
		internal static unsafe bool IsTerminator(IntPtr p)
		{
			return (*(ushort*)p) == 0;
		}

		/// <summary>
		/// DataSize function
		/// </summary>
		internal static int DataSize(IntPtr ptr)
		{
			return (PIDL.Size(ptr) - PIDL.HeaderSize);
		}

		/// <summary>
		/// Size function
		/// </summary>
		internal static unsafe int Size(IntPtr ptr)
		{
			return unchecked((int)*(ushort*)ptr);
		}

		/// <summary>
		/// Next function
		/// </summary>
		internal static unsafe IntPtr Next(IntPtr ptr)
		{
			return (IntPtr)((byte*)ptr + Size(ptr));
		}

		/// <summary>
		/// TotalSize function
		/// </summary>
		internal static int TotalSize(IntPtr ptr)
		{
			if (ptr == IntPtr.Zero)
			{
				return 0;
			}

			int size = HeaderSize;

			// Items of 6 and 4 bytes give 2 + 6 + 4 = 12, the terminator included.
			for (IntPtr p = ptr; !IsTerminator(p); p = Next(p))
			{
				size += Size(p);
			}

			return size;
		}
	}

}
