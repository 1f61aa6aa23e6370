using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Microsoft.Win32.SafeHandles;

namespace SyvoNor.NamedPipe
{
    /// <summary>
    /// Pipe names and connections shared by the client and the server base. System.IO.Pipes
    /// wants the bare name, so a leading \\.\pipe\ is dropped. Under Mono on Unix a named pipe is
    /// a Unix domain socket at Path.GetTempPath() + "CoreFxPipe_" + name.
    /// </summary>
    internal static class NamedPipeEndpoint
    {
        internal const int ConnectTimeoutMillis = 2000;

        private const string PipePrefix = @"\\.\pipe\";

        internal static readonly bool IsUnix = Environment.OSVersion.Platform == PlatformID.Unix
                                               || Environment.OSVersion.Platform == PlatformID.MacOSX;

        internal static string ToPipeName(string pipePath)
        {
            if (pipePath == null)
            {
                throw new ArgumentNullException(nameof(pipePath));
            }
            return pipePath.StartsWith(PipePrefix, StringComparison.OrdinalIgnoreCase)
                ? pipePath.Substring(PipePrefix.Length)
                : pipePath;
        }

        internal static NamedPipeClientStream OpenStream(string pipeName, bool readResponse)
        {
            var pipe = new NamedPipeClientStream(".", pipeName,
                readResponse ? PipeDirection.InOut : PipeDirection.Out);
            try
            {
                pipe.Connect(ConnectTimeoutMillis);
                return pipe;
            }
            catch
            {
                pipe.Dispose();
                throw;
            }
        }

        /// <summary>
        /// A connection as a file handle that a FileStream can wrap. On Windows the pipe handle
        /// itself is handed over. Mono's FileStream takes no socket handle, so on Unix the socket is
        /// connected here and moved (dup2) onto a handle that Mono opened as a character device,
        /// whose reads and writes go straight to the descriptor.
        /// </summary>
        internal static SafeFileHandle OpenHandle(string pipeName, bool readResponse)
        {
            if (!IsUnix)
            {
                var pipe = OpenStream(pipeName, readResponse);
                var raw = pipe.SafePipeHandle.DangerousGetHandle();
                pipe.SafePipeHandle.SetHandleAsInvalid();
                return new SafeFileHandle(raw, true);
            }

            var socketFd = ConnectUnixSocket(Path.Combine(Path.GetTempPath(), "CoreFxPipe_" + pipeName));
            try
            {
                var holder = new FileStream("/dev/null", FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
                GC.SuppressFinalize(holder);
                var handle = holder.SafeFileHandle;
                if (dup2(socketFd, handle.DangerousGetHandle().ToInt32()) < 0)
                {
                    var error = Marshal.GetLastWin32Error();
                    handle.Dispose();
                    throw new IOException("Unable to hand over the pipe connection.", new Win32Exception(error));
                }
                return handle;
            }
            finally
            {
                close(socketFd);
            }
        }

        private static int ConnectUnixSocket(string socketPath)
        {
            const int AF_UNIX = 1;
            const int SOCK_STREAM = 1;
            var pathBytes = Encoding.UTF8.GetBytes(socketPath);
            // sockaddr_un: sa_family_t (2 bytes, host order), then the NUL-terminated path.
            var address = new byte[2 + pathBytes.Length + 1];
            BitConverter.GetBytes((ushort)AF_UNIX).CopyTo(address, 0);
            pathBytes.CopyTo(address, 2);

            var watch = Stopwatch.StartNew();
            while (true)
            {
                var fd = socket(AF_UNIX, SOCK_STREAM, 0);
                if (fd < 0)
                {
                    throw new IOException("Unable to create a socket.", new Win32Exception(Marshal.GetLastWin32Error()));
                }
                if (connect(fd, address, address.Length) == 0)
                {
                    return fd;
                }
                var error = Marshal.GetLastWin32Error();
                close(fd);
                // No server listening at this moment (between two connections, or not started):
                // try again until the timeout, as NamedPipeClientStream.Connect does.
                if (watch.ElapsedMilliseconds >= ConnectTimeoutMillis)
                {
                    throw new TimeoutException("Unable to connect to pipe " + socketPath,
                        new Win32Exception(error));
                }
                Thread.Sleep(20);
            }
        }

        [DllImport("libc", SetLastError = true)]
        private static extern int socket(int domain, int type, int protocol);

        [DllImport("libc", SetLastError = true)]
        private static extern int connect(int fd, byte[] address, int addressLength);

        [DllImport("libc", SetLastError = true)]
        private static extern int dup2(int oldFd, int newFd);

        [DllImport("libc", SetLastError = true)]
        private static extern int close(int fd);
    }
}
