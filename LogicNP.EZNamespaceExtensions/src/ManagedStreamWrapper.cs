/*
 * Adapts a .NET Stream to the COM IStream interface for reading only. Read fills an unmanaged
 * buffer from the wrapped stream, Seek and Stat forward to that stream, and Commit flushes it.
 * Write, Clone, CopyTo, SetSize, Revert and region locking return E_NOTIMPL. The wrapper owns the
 * stream: Close, also reached through IDisposable, closes it and drops the reference, so Close
 * must come after the last IStream call.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using log4net;

namespace LogicNP.EZNamespaceExtensions
{
  /// <summary>
  /// Stream for managed application to interact.
  /// </summary>
  internal class ManagedStreamWrapper : IStream, IDisposable
  {
    /// <summary>
    /// Wrapped stream, assigned by the public constructor and nulled by Close; the protected
    /// constructor leaves it null for a derived class to assign.
    /// </summary>
    protected Stream dataStream;
    private long position;

	private static readonly ILog Log = log4net.LogManager.GetLogger(typeof (ManagedStreamWrapper));

    protected ManagedStreamWrapper()
    {
      position = 0;
    }

    public ManagedStreamWrapper(Stream dataStream)
    {
      position = 0;
      this.dataStream = dataStream;
    }

    public int Clone(IntPtr ppstm)
    {
      return Win32.E_NOTIMPL;
    }

    public int Commit(uint grfCommitFlags)
    {
      dataStream.Flush();
      return Win32.S_OK;
    }

    public int CopyTo([In, MarshalAs(UnmanagedType.Interface)] IStream pstm, ulong cb, ref ulong read, ref ulong written)
    {
      return Win32.E_NOTIMPL;
    }

    protected static void ThrowException(string msg)
    {
      throw new ExternalException(msg, Win32.E_FAIL);
    }

    public int LockRegion(ulong libOffset, ulong cb, uint dwLockType)
    {
      return Win32.E_NOTIMPL;
    }

    protected static void ThrowNotImplementedException()
    {
      throw new ExternalException("Not implemented.", Win32.E_NOTIMPL);
    }

    /// <summary>
    /// Loops because Stream.Read may return fewer bytes than asked. For example, len 10 served in
    /// chunks of 4 and 6 gives read 10. A 0 return at end of stream stops early and still reports
    /// S_OK with the partial count, so callers detect the end by read &lt; len.
    /// </summary>
    public int Read(IntPtr buf, uint len, ref uint read)
    {
      read = 0;
      var buffer = new byte[len];
      while (read < len)
      {
        var number = Read(buffer, (int)read, (int)(len - read));
        if (number == 0)
        {
          break;
        }
        read += (uint)number;
      }
      Marshal.Copy(buffer, 0, buf, (int)read);
      return Win32.S_OK;
    }

    public int Read(byte[] buffer, int offset, int length)
    {
      var number = dataStream.Read(buffer, offset, length);
      position += number;
      return number;
    }

    public int Revert()
    {
      return Win32.E_NOTIMPL;
    }

    public unsafe int Seek(long dlibMove, int dwOrigin, ulong* newPos)
    {
      // dwOrigin uses the STREAM_SEEK values, which match SeekOrigin. A stream that cannot seek
      // answers STG_E_INVALIDFUNCTION.
      if (!dataStream.CanSeek)
      {
        return unchecked((int)0x80030001);
      }
      long pos = dataStream.Seek(dlibMove, (SeekOrigin)dwOrigin);
      if (newPos != null)
      {
        *newPos = (ulong)pos;
      }
      return Win32.S_OK;
    }

    public int SetSize(ulong libNewSize)
    {
      return Win32.E_NOTIMPL;
    }

    /// <summary>
    /// Only the type, size and supported locks are written, and other fields keep what the caller
    /// put there; dataStream.Length needs a seekable stream.
    /// </summary>
    public unsafe int Stat(_STATSTG* pStatstg, uint grfStatFlag)
    {
      pStatstg->type = Win32.STGTY_STREAM;
      pStatstg->cbSize = (ulong)dataStream.Length;
      pStatstg->grfLocksSupported = Win32.LOCK_EXCLUSIVE;
      return Win32.S_OK;
    }

    public int UnlockRegion(ulong libOffset, ulong cb, uint dwLockType)
    {
      return Win32.E_NOTIMPL;
    }

    public int Write(IntPtr buf, uint len, ref uint written)
    {
      return Win32.E_NOTIMPL;
    }

    internal void Close()
    {
      if (dataStream != null)
      {
        dataStream.Close();
        dataStream = null;
      }
    }

    void IDisposable.Dispose()
    {
      Close();
    }
  }
}
