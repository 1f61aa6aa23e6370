using System.IO;
using Microsoft.Win32.SafeHandles;
using SyvoNor.Utils;

namespace SyvoNor.NamedPipe
{
    /// <summary>
    /// Client side of a request/reply pipe: each request opens a connection, writes one frame
    /// and, when a reply is wanted, reads one frame back.
    /// </summary>
    public abstract class AbstractNamedPipeClient
    {
        /// <summary>
        /// The code a server answers when it handled the request.
        /// </summary>
        public const byte SuccessCode = 0xE1;

        private readonly string _pipeName;

        protected AbstractNamedPipeClient(string pipeName)
        {
            _pipeName = NamedPipeEndpoint.ToPipeName(pipeName);
        }

        /// <summary>
        /// Returns the reply, or null when readResponse is false.
        /// </summary>
        protected virtual NamedPipeFrame SendRequest(NamedPipeFrame request, bool readResponse)
        {
            using (var pipe = NamedPipeEndpoint.OpenStream(_pipeName, readResponse))
            {
                WriteRequest(request, pipe);
                return readResponse ? NamedPipeFrame.ReadFrom(pipe) : null;
            }
        }

        /// <summary>
        /// Throws IOException when the reply is not the success code.
        /// </summary>
        protected virtual void SendRequestCheckResponse(byte code, byte[] body)
        {
            CheckResponse(SendRequest(NewRequest(code, body), true));
        }

        protected void SendRequestNoResponse(byte code, byte[] body)
        {
            SendRequest(NewRequest(code, body), false);
        }

        /// <summary>
        /// The body of the success reply as UTF-8 text; other replies throw IOException.
        /// </summary>
        protected string SendRequestWithResponse(byte code, byte[] body)
        {
            var response = SendRequest(NewRequest(code, body), true);
            CheckResponse(response);
            return StringUtils.UTF8BytesToString(response.Body);
        }

        /// <summary>
        /// Opens a connection and gives its handle to the caller, who owns it (for example by
        /// wrapping it in a FileStream).
        /// </summary>
        protected SafeFileHandle Connect(bool readResponse)
        {
            return NamedPipeEndpoint.OpenHandle(_pipeName, readResponse);
        }

        protected void WriteRequest(NamedPipeFrame request, Stream stream)
        {
            var bytes = request.ToBytes();
            stream.Write(bytes, 0, bytes.Length);
            stream.Flush();
        }

        private NamedPipeFrame NewRequest(byte code, byte[] body)
        {
            return body == null
                ? NamedPipeFrame.NewEmptyFrame(NamedPipeFrame.ClientMagicNumber, code)
                : NamedPipeFrame.NewFrameWithBody(NamedPipeFrame.ClientMagicNumber, code, body);
        }

        private static void CheckResponse(NamedPipeFrame response)
        {
            if (response.Code != SuccessCode)
            {
                var detail = response.Body.Length > 0 ? ": " + StringUtils.UTF8BytesToString(response.Body) : "";
                throw new IOException("Pipe request failed, response code=" + response.Code + detail);
            }
        }
    }
}
