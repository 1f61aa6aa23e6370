using System;
using System.IO;
using System.IO.Pipes;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Renlenia.NamespaceExt.NamedPipe;
using SyvoNor.NamedPipe;
using SyvoNor.Utils;
using Xunit;

namespace RenleniaShell.Tests
{
    public class NsExtPipeClientTests
    {
        /// <summary>
        /// The desktop client's side of NamespaceExtPipe for one connection: reads the request, then
        /// sends the file's content as a plain stream.
        /// </summary>
        private static Task<NamedPipeFrame> ServeOnce(byte[] content)
        {
            // The pipe is created before Task.Run, so it already exists when the client connects.
            // With one instance allowed, only one client is served.
            var pipe = new NamedPipeServerStream("NamespaceExtPipe", PipeDirection.InOut, 1, PipeTransmissionMode.Byte);
            return Task.Run(() =>
            {
                using (pipe)
                {
                    pipe.WaitForConnection();
                    var request = NamedPipeFrame.ReadFrom(pipe);
                    // The reply is raw bytes with no frame. The client reads until the server end
                    // is disposed at the end of the using block.
                    pipe.Write(content, 0, content.Length);
                    pipe.Flush();
                    return request;
                }
            });
        }

        [Fact]
        public async Task DownloadFileAsStreamAsksForThePathAndGivesTheContent()
        {
            var content = new byte[10000];
            new Random(7).NextBytes(content);
            var server = ServeOnce(content);

            byte[] received;
            using (var stream = NsExtPipeClient.Instance.DownloadFileAsStream(@"C:\Sync\report.docx"))
            using (var copy = new MemoryStream())
            {
                stream.CopyTo(copy);
                received = copy.ToArray();
            }

            // The server task is awaited only after the stream is drained, so any error on the
            // server side surfaces here.
            var request = await server;
            Assert.Equal(36, request.Code);
            // The request body is UTF-8 JSON carrying the path under "fullPath".
            Assert.Equal(@"C:\Sync\report.docx", (string)JObject.Parse(StringUtils.UTF8BytesToString(request.Body))["fullPath"]);
            Assert.Equal(content, received);
        }

        [Fact]
        public void StreamRequestsWithoutPathAreRefusedBeforeConnecting()
        {
            // No server is listening, so the ArgumentException can only come from checking the
            // arguments before any connection.
            Assert.Throws<ArgumentException>(() => NsExtPipeClient.Instance.GetThumbnailStream("", "tbl", "jpg", 1, 1));
        }
    }
}
