using System.Threading.Tasks;

namespace Renlenia.Client.Wpf.BlinkingTrayIcon {
    public interface INotificationManager {
        /// <summary>
        /// The tray icon, or null while none is shown.
        /// </summary>
        Controls.BlinkingTrayIcon TrayIcon { get; }

        /// <summary>
        /// Asks the gift-task server for the status and shows the tray icon, or shuts down.
        /// </summary>
        Task Run();
    }
}
