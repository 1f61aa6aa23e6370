/*
 * Backs the tray icon's bindings: an exit command that runs ProcessController.ShutdownAsync, a
 * left-click command, and an EnableBlinking flag that starts true and notifies the view through
 * SetProperty. A left click runs on a thread-pool task, creates a BlinkingTrayIconClient, and,
 * when that client reports the gift task URL was opened, turns blinking off and sends the
 * analytics event.
 */
using Renlenia.Client.Wpf.BlinkingTrayIcon.Models;
using Renlenia.Client.Wpf.Infrastructure;
using Renlenia.Client.Wpf.Infrastructure.Commands;
using Prism.Mvvm;
using System.Threading.Tasks;
using System.Windows.Input;
using log4net;

namespace Renlenia.Client.Wpf.BlinkingTrayIcon.ViewModels
{
    public class NotificationTrayIconViewModel : BindableBase
    {
        private BlinkingTrayIconClient _blinkingTrayIconClient;
        private readonly ICommand _exitCommand;
        private readonly ICommand _leftClickCommand;
        private bool _enableBlinking = true;

        public NotificationTrayIconViewModel()
        {
            _exitCommand = new RelayCommandAsync(ProcessController.ShutdownAsync);
            _leftClickCommand = new RelayCommandAsync(LeftClickHandle);
        }

        public ICommand ExitCommand
        {
            get { return _exitCommand; }
        }

        ///<summary>
        /// 左键单击任务栏图标时的事件
        ///</summary>
        public ICommand LeftClickCommand
        {
            get { return _leftClickCommand; }
        }

        public bool EnableBlinking
        {
            set { SetProperty(ref _enableBlinking, value); }
            get { return _enableBlinking; }
        }

        private static readonly ILog Logger = LogManager.GetLogger(typeof(NotificationTrayIconViewModel));

        private Task LeftClickHandle()
        {
            return Task.Run(() =>
            {
                if (Logger.IsDebugEnabled)
                {
                    Logger.Debug("Left click on trayicon to handle.");
                }
                // Created on the first click and reused by later clicks.
                if (_blinkingTrayIconClient == null)
                {
                    _blinkingTrayIconClient = new BlinkingTrayIconClient();
                }
                // A false result leaves blinking on, so the next click tries to open the URL
                // again.
                if (_blinkingTrayIconClient.OpenGiftTaskUrl())
                {
                    // Set from the thread-pool task, not the UI thread.
                    this.EnableBlinking = false;
                    // First use of TeaHelper runs its static initialization here, on the
                    // background thread.
                    TeaHelper.SendNoticeOpenActivityHomePage();
                }
            });
        }
    }
}
