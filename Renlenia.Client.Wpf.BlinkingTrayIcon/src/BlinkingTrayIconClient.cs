/*
 * Sends a one-byte command to another process over a named pipe through the base client's
 * request-and-response call, and reports the outcome as a boolean instead of letting errors
 * escape.
 */
using System;
using log4net;
using SyvoNor.NamedPipe;

namespace Renlenia.Client.Wpf.BlinkingTrayIcon
{
    public class BlinkingTrayIconClient : AbstractNamedPipeClient
    {
        public const string PipeName = "\\\\.\\pipe\\Renlenia.Client.Wpf.BlinkingTrayIcon";

        public const byte OpenGiftTaskUrlCommand = 0x11;

        public BlinkingTrayIconClient() : base(PipeName) { }

        private static readonly ILog _log = LogManager.GetLogger(typeof(BlinkingTrayIconClient));

        public bool OpenGiftTaskUrl()
        {
            try
            {
                SendRequestCheckResponse(OpenGiftTaskUrlCommand, null);
                return true;
            }
            catch (Exception e)
            {
                // Any exception from the pipe call is logged as a warning and reported to the
                // caller as false.
                _log.Warn("OpenGiftTaskUrl throws", e);
                return false;
            }
        }
    }
}
