/*
 * Checks over a named pipe that the desktop client is alive, using one instance built in the
 * static constructor. SendHeartbeatSignal sends command 0x20 with a UTF-8 text body and turns any
 * failure, including a non-success reply, into false.
 */
using System;
using System.IO;
using log4net;
using SyvoNor.NamedPipe;
using SyvoNor.Utils;

namespace GarleRia
{
    public class HeartbeatPipeClient : AbstractNamedPipeClient
    {
        private static readonly ILog Log;

        private const string PipeName = @"\\.\pipe\NamespaceExtPipe";

        private const byte HeartbeatCheck = 0x20;

        //Singleton
        private static readonly HeartbeatPipeClient _instance;

        static HeartbeatPipeClient()
        {
            Log = LogManager.GetLogger(typeof(HeartbeatPipeClient));
            _instance = new HeartbeatPipeClient();
        }

        private HeartbeatPipeClient() : base(PipeName)
        {
        }

        public static HeartbeatPipeClient Instance => _instance;

        public bool SendHeartbeatSignal()
        {
            if (Log.IsDebugEnabled)
            {
                Log.Debug("Send heart beat signal to Renlenia Client");
            }

            try
            {
                this.SendRequestCheckResponse(HeartbeatCheck, StringUtils.StringToUTF8Bytes("HeartbeatCheck"));
                return true;
            }
            catch (Exception e)
            {
                if (Log.IsDebugEnabled)
                {
                    Log.Debug("Failed to heart beat Renlenia Client:", e);
                }

                return false;
            }
        }

        /// <summary>
        /// Frames are stamped with the DriverHost magic number, and a null message sends an empty
        /// frame. A reply whose code is not SuccessCode throws an IOException that includes the
        /// code, which SendHeartbeatSignal catches.
        /// </summary>
        protected override void SendRequestCheckResponse(byte command, byte[] msg)
        {
            var request = msg == null ? NamedPipeFrame.NewEmptyFrame(NamedPipeFrame.DriverHostMagicNumber, command) : NamedPipeFrame.NewFrameWithBody(NamedPipeFrame.DriverHostMagicNumber, command, msg);
            var resp = SendRequest(request, true);
            if (resp.Code != SuccessCode)
                throw new IOException("Heartbeat failed, resp code=" + resp.Code);
        }
    }
}
