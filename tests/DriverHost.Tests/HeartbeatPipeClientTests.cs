using System.IO.Pipes;
using System.Threading.Tasks;
using GarleRia;
using SyvoNor.NamedPipe;
using SyvoNor.Utils;
using Xunit;

namespace DriverHost.Tests
{
    /// <summary>
    /// The heartbeat against a double of the desktop client, which serves NamespaceExtPipe and
    /// answers one request with the given code.
    /// </summary>
    public class HeartbeatPipeClientTests
    {
        /// <summary>
        /// The server stream is created before the task starts, so the pipe already exists when
        /// SendHeartbeatSignal connects. It allows one instance at most, so only one double can
        /// serve at a time.
        /// </summary>
        private static Task<NamedPipeFrame> AnswerOnce(byte code)
        {
            var pipe = new NamedPipeServerStream("NamespaceExtPipe", PipeDirection.InOut, 1, PipeTransmissionMode.Byte);
            return Task.Run(() =>
            {
                using (pipe)
                {
                    pipe.WaitForConnection();
                    var request = NamedPipeFrame.ReadFrom(pipe);
                    // The reply echoes the request's magic number, and only the code differs
                    // between tests.
                    var reply = NamedPipeFrame.NewEmptyFrame(request.MagicNumber, code).ToBytes();
                    pipe.Write(reply, 0, reply.Length);
                    pipe.Flush();
                    return request;
                }
            });
        }

        [Fact]
        public async Task ClientAnsweringSuccessIsAlive()
        {
            var served = AnswerOnce(0xE1);

            Assert.True(HeartbeatPipeClient.Instance.SendHeartbeatSignal());

            var request = await served;
            Assert.Equal(0xED, request.MagicNumber);
            Assert.Equal(0x20, request.Code);
            Assert.Equal("HeartbeatCheck", StringUtils.UTF8BytesToString(request.Body));
        }

        [Fact]
        public async Task ClientAnsweringAnotherCodeIsAMiss()
        {
            var served = AnswerOnce(0xE2);

            Assert.False(HeartbeatPipeClient.Instance.SendHeartbeatSignal());
            await served;
        }

        [Fact]
        public void AbsentClientIsAMiss()
        {
            // This relies on nothing serving NamespaceExtPipe at this moment.
            Assert.False(HeartbeatPipeClient.Instance.SendHeartbeatSignal());
        }
    }
}
