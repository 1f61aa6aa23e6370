using System;
using System.Collections.Concurrent;
using System.IO;
using SyvoNor.NamedPipe;
using SyvoNor.Utils;
using Xunit;

namespace SyvoNor.Tests
{
    public class NamedPipeTests
    {
        /// <summary>
        /// The server answers 0xE1 for success. Any other code makes ProcessRequest throw.
        /// </summary>
        private const byte Ack = 0x21;
        private const byte Echo = 0x22;
        private const byte Fail = 0x23;

        private class TestServer : AbstractNamedPipeServer
        {
            /// <summary>
            /// A BlockingCollection lets the test wait, with a timeout, for requests handled on the
            /// server's thread.
            /// </summary>
            public readonly BlockingCollection<NamedPipeFrame> Received = new BlockingCollection<NamedPipeFrame>();

            public TestServer(string pipeName) : base(pipeName) { }

            protected override NamedPipeFrame ProcessRequest(NamedPipeFrame request)
            {
                Received.Add(request);
                switch (request.Code)
                {
                    case Ack:
                        return NamedPipeFrame.NewEmptyFrame(request.MagicNumber, 0xE1);
                    case Echo:
                        return NamedPipeFrame.NewFrameWithBody(request.MagicNumber, 0xE1, request.Body);
                    default:
                        // An exception thrown here reaches the client as an IOException whose
                        // message contains this text.
                        throw new ArgumentException("unknown code " + request.Code);
                }
            }
        }

        private class TestClient : AbstractNamedPipeClient
        {
            public TestClient(string pipeName) : base(pipeName) { }

            public void Check(byte code, byte[] body) => SendRequestCheckResponse(code, body);

            public void NoResponse(byte code, byte[] body) => SendRequestNoResponse(code, body);

            public string WithResponse(byte code, byte[] body) => SendRequestWithResponse(code, body);

            public byte[] RawReply(NamedPipeFrame request)
            {
                // Connect(true) yields a handle that FileStream wraps. CopyTo reads until the
                // server closes its end, so the reply arrives unparsed.
                using (var fs = new FileStream(Connect(true), FileAccess.ReadWrite, 4096, false))
                using (var copy = new MemoryStream())
                {
                    WriteRequest(request, fs);
                    fs.CopyTo(copy);
                    return copy.ToArray();
                }
            }
        }

        private static NamedPipeFrame NextRequest(TestServer server)
        {
            // The five-second timeout turns a lost request into a failure instead of a hang.
            Assert.True(server.Received.TryTake(out var request, TimeSpan.FromSeconds(5)));
            return request;
        }

        private static (TestServer, TestClient) StartPair()
        {
            // A unique pipe name per pair keeps concurrent tests from connecting to each other's
            // servers.
            var name = @"\\.\pipe\SyvoNorTest" + Guid.NewGuid().ToString("N");
            var server = new TestServer(name);
            server.Start();
            return (server, new TestClient(name));
        }

        [Fact]
        public void RequestsGetTheirReplies()
        {
            var (server, client) = StartPair();

            client.Check(Ack, null);
            // Clients always stamp their requests with magic 0xEE.
            Assert.Equal(0xEE, NextRequest(server).MagicNumber);

            Assert.Equal("héllo", client.WithResponse(Echo, StringUtils.StringToUTF8Bytes("héllo")));
            NextRequest(server);

            client.NoResponse(Ack, StringUtils.StringToUTF8Bytes("fire"));
            var request = NextRequest(server);
            Assert.Equal("fire", StringUtils.UTF8BytesToString(request.Body));
            // Even a request that expects no response must arrive as a valid frame.
            Assert.True(request.IsValid());
        }

        [Fact]
        public void ErrorReplyThrows()
        {
            var (_, client) = StartPair();

            var e = Assert.Throws<IOException>(() => client.Check(Fail, null));
            Assert.Contains("unknown code", e.Message);
            Assert.Throws<IOException>(() => client.WithResponse(Fail, null));
        }

        [Fact]
        public void ConnectHandleCarriesRequestAndRawReply()
        {
            var (_, client) = StartPair();

            var reply = client.RawReply(NamedPipeFrame.NewFrameWithBody(0xEE, Echo, new byte[] { 1, 2, 3 }));

            var frame = NamedPipeFrame.ReadFrom(new MemoryStream(reply));
            Assert.Equal(0xE1, frame.Code);
            Assert.Equal(new byte[] { 1, 2, 3 }, frame.Body);
        }

        [Fact]
        public void TruncatedOrForeignFramesAreNotValid()
        {
            // Magic 0xED is also accepted as valid.
            var bytes = NamedPipeFrame.NewFrameWithBody(0xED, Echo, new byte[] { 1, 2, 3 }).ToBytes();
            Assert.True(NamedPipeFrame.ReadFrom(new MemoryStream(bytes)).IsValid());
            // A frame one byte short of its declared body is not valid.
            Assert.False(NamedPipeFrame.ReadFrom(new MemoryStream(bytes, 0, bytes.Length - 1)).IsValid());
            // An unknown magic such as 0x42 makes the frame invalid.
            Assert.False(NamedPipeFrame.NewEmptyFrame(0x42, Ack).IsValid());
            // Three bytes cannot hold a full header, so reading throws instead of returning an
            // invalid frame.
            Assert.Throws<EndOfStreamException>(() => NamedPipeFrame.ReadFrom(new MemoryStream(bytes, 0, 3)));
        }
    }
}
