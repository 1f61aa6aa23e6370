/*
 * Polls a heartbeat pipe once a second on a background thread and tells the filter driver when the
 * desktop client starts or stops answering. The started flag changes only when the driver call
 * returns true, so a refused notification is retried on a later tick.
 */
using System;
using System.Threading;

using log4net;

using GarleRia;

namespace DriverHost {
    internal class HeartbeatMonitor {
        private readonly Thread heartbeatThread;
        private int heartbeatFailureCounter;
        private bool desktopClientStarted;

        public HeartbeatMonitor() {
            heartbeatThread = new Thread(this.Entry) { IsBackground = true };
        }

        public void Start() {
            if (!heartbeatThread.IsAlive) {
                heartbeatThread.Start();
            }
        }

        private void Entry() {
            while (true) {
                this.HeartbeatDetect();
                Thread.Sleep(1000);
            }
        }

        private void HeartbeatDetect() {
            try {
                if (HeartbeatPipeClient.Instance.SendHeartbeatSignal()) {
                    if (!desktopClientStarted) {
                        // Sent only on the first success after a stop, not on every tick.
                        if (FilterDriverClient.Instance.NotifyDesktopClientStarted()) {
                            desktopClientStarted = true;
                        }
                    }

                    heartbeatFailureCounter = 0;
                } else {
                    ++heartbeatFailureCounter;
                }

                // The counter is not capped, so after three straight misses termination is retried
                // each tick until the driver accepts it.
                if (heartbeatFailureCounter >= 3 && desktopClientStarted) {
                    if (FilterDriverClient.Instance.NotifyDesktopClientTerminate()) {
                        desktopClientStarted = false;
                    }
                }
            } catch(Exception e) {
                log.Warn(EmbeddedStrings.GetString(2912), e);
            }
        }

        private static readonly ILog log = LogManager.GetLogger(typeof(HeartbeatMonitor));
    }
}
