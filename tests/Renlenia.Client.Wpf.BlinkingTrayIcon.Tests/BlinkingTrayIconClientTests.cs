using System;
using SyvoNor.NamedPipe;
using Xunit;

namespace Renlenia.Client.Wpf.BlinkingTrayIcon.Tests
{
    public class BlinkingTrayIconClientTests
    {
        /// <summary>
        /// Stands in for the desktop client's tray pipe: it opens the gift task, or fails.
        /// </summary>
        private class ClientPipeDouble : AbstractNamedPipeServer
        {
            public bool Fail;
            public int Opened;

            public ClientPipeDouble() : base(BlinkingTrayIconClient.PipeName) { }

            protected override NamedPipeFrame ProcessRequest(NamedPipeFrame request)
            {
                // Any other command code, or Fail set, throws, so the client gets an error reply
                // instead of the success code.
                if (Fail || request.Code != BlinkingTrayIconClient.OpenGiftTaskUrlCommand)
                {
                    throw new InvalidOperationException("cannot open");
                }
                Opened++;
                // This success frame is the only reply that counts as opened; Opened rises by one
                // per accepted request.
                return NamedPipeFrame.NewEmptyFrame(NamedPipeFrame.ClientMagicNumber, AbstractNamedPipeClient.SuccessCode);
            }
        }

        [Fact]
        public void OpenGiftTaskUrlTellsWhetherTheClientOpenedIt()
        {
            var server = new ClientPipeDouble();
            server.Start();
            var client = new BlinkingTrayIconClient();

            Assert.True(client.OpenGiftTaskUrl());
            Assert.Equal(1, server.Opened);

            // Same server, now throwing: OpenGiftTaskUrl has to report false rather than let the
            // error out.
            server.Fail = true;
            Assert.False(client.OpenGiftTaskUrl());
        }
    }
}
