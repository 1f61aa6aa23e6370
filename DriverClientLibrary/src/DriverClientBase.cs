using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Win32.SafeHandles;

namespace DriverClientLibrary
{
    /// <summary>
    /// Client of a minifilter's communication port: sends commands to the filter and hands the
    /// notifications it receives to <see cref="NotificationsHandler"/>.
    /// </summary>
    /// <remarks>
    /// A command goes out as Int32 type, Int32 data length, data. A notification comes in after the
    /// 16-byte FILTER_MESSAGE_HEADER as Int32 type, Int32 data length, data; a reply is the 16-byte
    /// FILTER_REPLY_HEADER followed by the handler's result when that is a byte array.
    /// </remarks>
    public abstract class DriverClientBase
    {
        private const int MessageHeaderSize = 16;
        private const int ReplyHeaderSize = 16;
        private const int PayloadHeaderSize = 8;
        private const int StatusUnsuccessful = unchecked((int)0xC0000001);

        private readonly object syncRoot = new object();
        private readonly string filterName;
        private readonly string portName;
        private readonly int threadsCount;
        private readonly int bufferSize;
        private SafeFileHandle port;
        private volatile ConnectionState state = ConnectionState.Disconnected;

        /// <param name="filterName">The filter driver's name.</param>
        /// <param name="portName">The filter's communication port, such as \MyFilterPort.</param>
        /// <param name="threadsCount">Number of threads that wait for notifications.</param>
        /// <param name="bufferSize">Size of the buffer one notification is read into.</param>
        protected DriverClientBase(string filterName, string portName, int threadsCount, int bufferSize)
        {
            this.filterName = filterName;
            this.portName = portName;
            this.threadsCount = threadsCount;
            this.bufferSize = bufferSize;
        }

        /// <summary>
        /// Gets the connection state.
        /// </summary>
        public ConnectionState State => state;

        /// <summary>
        /// Connects to the filter's communication port and starts the notification threads.
        /// </summary>
        public void Connect()
        {
            lock (syncRoot)
            {
                if (state == ConnectionState.Connected)
                {
                    return;
                }

                int hr = NativeMethods.FilterConnectCommunicationPort(portName, 0, IntPtr.Zero, 0, IntPtr.Zero, out SafeFileHandle handle);
                if (hr < 0)
                {
                    handle?.Dispose();
                    Marshal.ThrowExceptionForHR(hr);
                }

                port = handle;
                state = ConnectionState.Connected;

                for (int i = 0; i < threadsCount; i++)
                {
                    new Thread(() => MessageLoop(handle)) { IsBackground = true, Name = filterName + " notifications" }.Start();
                }
            }
        }

        /// <summary>
        /// Sends a command to the filter driver.
        /// </summary>
        public void ExecuteCommand(IDriverCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            SafeFileHandle handle = port;
            if (state != ConnectionState.Connected || handle == null)
            {
                throw new InvalidOperationException("Not connected to the filter port " + portName);
            }

            byte[] data = command.Data ?? new byte[0];
            IntPtr buffer = Marshal.AllocHGlobal(PayloadHeaderSize + data.Length);
            try
            {
                Marshal.WriteInt32(buffer, 0, command.Type);
                Marshal.WriteInt32(buffer, 4, data.Length);
                Marshal.Copy(data, 0, buffer + PayloadHeaderSize, data.Length);

                int hr = NativeMethods.FilterSendMessage(handle, buffer, (uint)(PayloadHeaderSize + data.Length), IntPtr.Zero, 0, out uint _);
                if (hr < 0)
                {
                    Marshal.ThrowExceptionForHR(hr);
                }
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        /// <summary>
        /// Handles one notification from the filter driver; a byte array result is sent back as the reply.
        /// </summary>
        protected abstract object NotificationsHandler(IDriverNotification driverNotification);

        private void MessageLoop(SafeFileHandle handle)
        {
            IntPtr buffer = Marshal.AllocHGlobal(bufferSize);
            try
            {
                // Ends when the port is closed or the filter goes away.
                while (NativeMethods.FilterGetMessage(handle, buffer, (uint)bufferSize, IntPtr.Zero) >= 0)
                {
                    int replyLength = Marshal.ReadInt32(buffer, 0);
                    long messageId = Marshal.ReadInt64(buffer, 8);
                    var notification = new DriverNotification
                    {
                        Type = Marshal.ReadInt32(buffer, MessageHeaderSize),
                        DataLength = Marshal.ReadInt32(buffer, MessageHeaderSize + 4),
                        Data = buffer + MessageHeaderSize + PayloadHeaderSize
                    };

                    object result = null;
                    int status = 0;
                    try
                    {
                        result = NotificationsHandler(notification);
                    }
                    catch (Exception e)
                    {
                        Trace.TraceWarning("Notification of type {0} from {1} failed: {2}", notification.Type, filterName, e);
                        status = StatusUnsuccessful;
                    }

                    if (replyLength > 0)
                    {
                        Reply(handle, messageId, status, result as byte[]);
                    }
                }
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
                lock (syncRoot)
                {
                    if (port == handle)
                    {
                        port = null;
                        state = ConnectionState.Disconnected;
                        handle.Dispose();
                    }
                }
            }
        }

        private static void Reply(SafeFileHandle handle, long messageId, int status, byte[] data)
        {
            data = data ?? new byte[0];
            IntPtr reply = Marshal.AllocHGlobal(ReplyHeaderSize + data.Length);
            try
            {
                Marshal.WriteInt32(reply, 0, status);
                Marshal.WriteInt32(reply, 4, 0);
                Marshal.WriteInt64(reply, 8, messageId);
                Marshal.Copy(data, 0, reply + ReplyHeaderSize, data.Length);
                NativeMethods.FilterReplyMessage(handle, reply, (uint)(ReplyHeaderSize + data.Length));
            }
            finally
            {
                Marshal.FreeHGlobal(reply);
            }
        }
    }
}
