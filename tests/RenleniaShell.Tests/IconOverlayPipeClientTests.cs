using System;
using System.Collections.Concurrent;
using System.IO;
using System.Text;
using Renlenia.NamespaceExt;
using Renlenia.NamespaceExt.NamedPipe;
using SyvoNor.NamedPipe;
using SyvoNor.Utils;
using Xunit;

namespace RenleniaShell.Tests
{
    public class IconOverlayPipeClientTests
    {
        /// <summary>
        /// The desktop client's side of ShellExtIconOverlayPipe: answers each path with the code and
        /// body set for it.
        /// </summary>
        private sealed class DesktopClientDouble : AbstractNamedPipeServer
        {
            public readonly ConcurrentDictionary<string, NamedPipeFrame> Answers = new ConcurrentDictionary<string, NamedPipeFrame>();

            public DesktopClientDouble() : base(@"\\.\pipe\ShellExtIconOverlayPipe")
            {
            }

            protected override NamedPipeFrame ProcessRequest(NamedPipeFrame request)
            {
                // Every overlay query must arrive with request code 3.
                Assert.Equal(3, request.Code);
                // The key is decoded as UTF-16 to match how Ask stored it. A path with no answer
                // set throws KeyNotFoundException here.
                return Answers[Encoding.Unicode.GetString(request.Body)];
            }
        }

        /// <summary>
        /// Lazy makes every test in the class share one server on the fixed pipe name, and it is
        /// started only once, on first use.
        /// </summary>
        private static readonly Lazy<DesktopClientDouble> Client = new Lazy<DesktopClientDouble>(() =>
        {
            var client = new DesktopClientDouble();
            client.Start();
            return client;
        });

        private static ObjectStateInfo Ask(byte code, string body = null)
        {
            // A fresh GUID path per call keeps answers from different tests apart in the shared
            // dictionary.
            var path = "/sync/" + Guid.NewGuid() + ".txt";
            // Replies use magic 0xEE. The body stays null unless a text is given.
            Client.Value.Answers[path] = NamedPipeFrame.NewFrameWithBody(0xEE, code,
                body == null ? null : Encoding.Unicode.GetBytes(body));
            return IconOverlayPipeClient.Instance.GetItemStateInfo(path);
        }

        [Theory]
        [InlineData(16, null)]
        [InlineData(17, OverlayIconNameConstants.IconSyncing)]
        [InlineData(18, OverlayIconNameConstants.IconUpToDate)]
        [InlineData(19, OverlayIconNameConstants.IconLock)]
        [InlineData(20, null)]
        [InlineData(21, OverlayIconNameConstants.IconLock)]
        [InlineData(22, OverlayIconNameConstants.IconReadOnly)]
        [InlineData(23, OverlayIconNameConstants.IconOnline)]
        public void EachAnswerCodeGivesItsStateAndOverlay(byte code, string icon)
        {
            var info = Ask(code);

            Assert.Equal(code, info.ObjectState);
            // A null icon means no overlay is expected, as for codes 16 and 20.
            Assert.Equal(icon == null ? null : Path.Combine(DirectoryUtils.OVERLAY_ICON_FODLER, icon), info.OverlayIcon);
            Assert.Null(info.Payload);
        }

        [Fact]
        public void LockedAnswerCarriesTheLockOwner()
        {
            var info = Ask(IconOverlayPipeClient.RENLENIA_STATE_LOCKED, "Zhang Wei");

            // The locked code is reported as OS_NewConflict, not as the raw answer code, and the
            // body becomes the payload.
            Assert.Equal(ObjectState.OS_NewConflict, info.ObjectState);
            Assert.Equal("Zhang Wei", info.Payload);
        }

        [Fact]
        public void UnknownAnswerCodeIsRefused()
        {
            Assert.Throws<InvalidOperationException>(() => Ask(24));
        }
    }
}
