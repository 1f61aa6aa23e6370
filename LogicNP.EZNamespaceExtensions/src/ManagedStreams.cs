using System;
using System.IO;
using System.Runtime.InteropServices;

namespace LogicNP.EZNamespaceExtensions
{
	/// <summary>
	/// A Stream over a native IStream. The wrapper takes over the caller's reference and releases
	/// it on Close.
	/// </summary>
	internal class ManagedStreamForIStream : Stream
	{
		private IStream stream;

		internal ManagedStreamForIStream(IntPtr pStream)
		{
			stream = (IStream)Marshal.GetObjectForIUnknown(pStream);
			// GetObjectForIUnknown holds its own reference through the RCW. Releasing pStream
			// hands the caller's reference to this wrapper, which Dispose then releases.
			Marshal.Release(pStream);
		}

		/// <summary>
		/// All three report false once the stream has been disposed.
		/// </summary>
		public override bool CanRead { get { return stream != null; } }
		public override bool CanSeek { get { return stream != null; } }
		public override bool CanWrite { get { return stream != null; } }

		public override unsafe long Length
		{
			get
			{
				_STATSTG stat = new _STATSTG();
				// STATFLAG_NONAME keeps Stat from allocating a name that would have to be freed.
				Check(stream.Stat(&stat, 1 /*STATFLAG_NONAME*/));
				return (long)stat.cbSize;
			}
		}

		public override long Position
		{
			get { return Seek(0, SeekOrigin.Current); }
			set { Seek(value, SeekOrigin.Begin); }
		}

		private static void Check(int hr)
		{
			if(hr < 0)
			{
				Marshal.ThrowExceptionForHR(hr);
			}
		}

		public override unsafe int Read(byte[] buffer, int offset, int count)
		{
			uint read = 0;
			fixed(byte* p = buffer)
			{
				Check(stream.Read((IntPtr)(p + offset), (uint)count, ref read));
			}
			// The count actually read; 0 at the end of the stream.
			return (int)read;
		}

		public override unsafe void Write(byte[] buffer, int offset, int count)
		{
			uint written = 0;
			fixed(byte* p = buffer)
			{
				Check(stream.Write((IntPtr)(p + offset), (uint)count, ref written));
			}
		}

		public override unsafe long Seek(long offset, SeekOrigin origin)
		{
			ulong pos = 0;
			// SeekOrigin Begin, Current and End are 0, 1 and 2, the same values as
			// STREAM_SEEK_SET, CUR and END, so the cast passes through.
			Check(stream.Seek(offset, (int)origin, &pos));
			return (long)pos;
		}

		public override void SetLength(long value)
		{
			Check(stream.SetSize((ulong)value));
		}

		public override void Flush()
		{
			// 0 is STGC_DEFAULT.
			stream.Commit(0);
		}

		protected override void Dispose(bool disposing)
		{
			if(stream != null)
			{
				Marshal.ReleaseComObject(stream);
				stream = null;
			}
			base.Dispose(disposing);
		}
	}

	/// <summary>
	/// A read-only Stream over a block of native memory, such as the data of a pidl.
	/// </summary>
	internal class ManagedStreamFromUnmanagedMemory : UnmanagedMemoryStream
	{
		/// <summary>
		/// A negative length is clamped to 0. This base constructor gives read-only access.
		/// </summary>
		internal unsafe ManagedStreamFromUnmanagedMemory(byte* data, int length)
			: base(data, Math.Max(length, 0))
		{
		}
	}
}
