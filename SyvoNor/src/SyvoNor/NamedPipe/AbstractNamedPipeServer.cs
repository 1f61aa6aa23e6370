using System;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using log4net;
using SyvoNor.Utils;

namespace SyvoNor.NamedPipe
{
    /// <summary>
    /// Server side of a request/reply pipe: one request per connection, handled in turn by
    /// ProcessRequest, whose frame is written back. A request that ProcessRequest throws on is
    /// answered with ErrorCode and the exception message as body.
    /// </summary>
    public abstract class AbstractNamedPipeServer
    {
        public const byte ErrorCode = 0xE2;

        private static readonly ILog Log = LogManager.GetLogger(typeof(AbstractNamedPipeServer));

        private readonly string _pipeName;

        protected AbstractNamedPipeServer(string pipeName)
        {
            _pipeName = NamedPipeEndpoint.ToPipeName(pipeName);
        }

        protected abstract NamedPipeFrame ProcessRequest(NamedPipeFrame request);

        /// <summary>
        /// Serves on a background thread and returns.
        /// </summary>
        public void Start()
        {
            new Thread(Serve) { IsBackground = true, Name = "PipeServer " + _pipeName }.Start();
        }

        /// <summary>
        /// Serves on the calling thread; does not return.
        /// </summary>
        public void SyncStart()
        {
            Serve();
        }

        private void Serve()
        {
            NamedPipeServerStream waiting = null;
            while (true)
            {
                NamedPipeServerStream connected = null;
                try
                {
                    waiting = waiting ?? NewInstance();
                    waiting.WaitForConnection();
                    connected = waiting;
                    waiting = null;
                    // The next instance listens while this client is served, so the pipe does not
                    // vanish between two clients (which would fail or reset their connections).
                    waiting = NewInstance();
                    HandleConnection(connected);
                }
                catch (Exception e)
                {
                    Log.Warn("Pipe server error on " + _pipeName, e);
                    if (connected == null)
                    {
                        waiting?.Dispose();
                        waiting = null;
                    }
                    Thread.Sleep(100);
                }
                finally
                {
                    connected?.Dispose();
                }
            }
        }

        private NamedPipeServerStream NewInstance()
        {
            return new NamedPipeServerStream(_pipeName, PipeDirection.InOut, 2, PipeTransmissionMode.Byte);
        }

        private void HandleConnection(NamedPipeServerStream pipe)
        {
            var request = NamedPipeFrame.ReadFrom(pipe);
            NamedPipeFrame response;
            try
            {
                response = ProcessRequest(request);
            }
            catch (Exception e)
            {
                Log.Warn("Unable to process pipe request, code=" + request.Code, e);
                response = NamedPipeFrame.NewFrameWithBody(request.MagicNumber, ErrorCode,
                    StringUtils.StringToUTF8Bytes(e.Message));
            }
            if (response == null)
            {
                return;
            }
            try
            {
                var bytes = response.ToBytes();
                pipe.Write(bytes, 0, bytes.Length);
                pipe.Flush();
                if (!NamedPipeEndpoint.IsUnix)
                {
                    pipe.WaitForPipeDrain();
                }
            }
            catch (IOException e)
            {
                // A client that sent its request without waiting for the reply has gone.
                if (Log.IsDebugEnabled)
                {
                    Log.Debug("Reply not delivered on " + _pipeName, e);
                }
            }
        }
    }
}
