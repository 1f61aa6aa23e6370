/*
 * Decides, after a random start delay, whether a tray icon is shown and whether it blinks, based
 * on the queue-task status the server reports for the user named on the command line. The icon it
 * creates is exposed through TrayIcon so App.OnExit can dispose it.
 */
using log4net;
using Renlenia.Client.Wpf.BlinkingTrayIcon.Models;
using Renlenia.Client.Wpf.BlinkingTrayIcon.Views;
using Renlenia.Client.Wpf.Controls;
using Renlenia.Client.Wpf.Infrastructure;
using System;
using System.Configuration;
using System.Threading.Tasks;

namespace Renlenia.Client.Wpf.BlinkingTrayIcon {
    public class NotificationManager : INotificationManager {
        private static readonly int QueueTaskGetMaxDelay;
        private static readonly ILog Logger;

        private readonly IServerApi _serverApi;
        private Controls.BlinkingTrayIcon _notificationTrayIcon;

        public NotificationManager(IServerApi serverApi) {
            _serverApi = serverApi;
        }

        static NotificationManager() {
            // A missing or non-numeric QueueTaskGetDelayMax setting gives 0, which makes the delay
            // in Run always 0.
            QueueTaskGetMaxDelay = int.TryParse(ConfigurationManager.AppSettings["QueueTaskGetDelayMax"], out var delay) ? delay : 0;
            Logger = LogManager.GetLogger(typeof(NotificationManager));
        }

        public Controls.BlinkingTrayIcon TrayIcon {
            get { return _notificationTrayIcon; }
            private set { _notificationTrayIcon = value; }
        }

        public async Task Run() {
            // Next excludes its upper bound: a maximum of 30 yields 0 to 29 seconds, and a maximum
            // of 0 yields 0.
            var delaySeconds = new Random().Next(0, QueueTaskGetMaxDelay);
            if (Logger.IsDebugEnabled) {
                Logger.Debug($"Delay {delaySeconds} seconds.");
            }

            await TimeSpan.FromSeconds(delaySeconds);

            var overview = await _serverApi.QueueTaskStatusAsync(StartupArgs.UserId);
            // A null response or any status other than the two cases below shuts the process down
            // without showing an icon.
            switch (overview?.Status) {
                case "not_ready": {
                    InitTrayIcon(true);
                    break;
                }
                case "ready": {
                    InitTrayIcon(false);
                    break;
                }

                default: {
                    await ProcessController.ShutdownAsync();
                    break;
                }
            }
        }

        private void InitTrayIcon(bool enableBlinking) {
            TrayIcon = new NotificationTrayIcon();
            // SetCurrentValue sets the dependency property without replacing any binding or style
            // on it.
            TrayIcon.SetCurrentValue(Controls.BlinkingTrayIcon.EnableBlinkingProperty, enableBlinking);
        }
    }
}
