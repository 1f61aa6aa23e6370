/*
 * Runs a window-less Prism application that shows a tray notification icon while a "Renlenia"
 * process is running. OnStartup installs global exception handlers, quits if another instance
 * exists, and starts an unawaited watcher. The watcher calls Shutdown once no "Renlenia" process
 * is found or the found one has been awaited. OnStartup then stores the command-line options and
 * hands over to Prism, which registers the two singletons and calls OnInitialized to load
 * localized strings and start the notification manager; OnExit disposes the manager's tray icon.
 */
using Embedding;
using log4net;
using Renlenia.Client.Wpf.BlinkingTrayIcon.Models;
using Renlenia.Client.Wpf.Controls;
using Renlenia.Client.Wpf.Infrastructure;
using Prism.Ioc;
using Prism.Unity;
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using WpfExtensions.Xaml;

namespace Renlenia.Client.Wpf.BlinkingTrayIcon {
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : PrismApplication {
        /// <summary>
        /// The "Global\" prefix puts this named Windows kernel object in the global namespace
        /// shared across sessions.
        /// </summary>
        public const string ProcessKeepAliveEventPath =
            "Global\\RenleniaBlinkingTrayIconKeepAliveEvent";

        private static readonly ILog Logger = LogManager.GetLogger(typeof(App));

        protected override void OnStartup(StartupEventArgs e) {
            // global exception handlers
            GlobalExceptionHandlers.Initialize();

            // should only run one NEW instance
            if (ProcessController.IsDuplicateInstance(nameof(App))) {
                // Returning before base.OnStartup means the Prism container is never built, which
                // is why OnExit checks Container for null.
                Shutdown();
                return;
            }

            if (Logger.IsDebugEnabled) {
                Logger.Debug("Notification Manager started.");
            }

            // Monitor 对象是否存在
            var task = EnsureMainExecutableLiveness();

            // Must run before base.OnStartup, whose Prism startup ends in OnInitialized, where
            // NotificationManager.Run later reads StartupArgs.UserId.
            StartupArgs.Initialize(e.Args);

            base.OnStartup(e);
        }

        private async Task EnsureMainExecutableLiveness() {
            while (true) {
                try {
                    // If more than one "Renlenia" process exists, SingleOrDefault throws. The
                    // warning is logged and the check is retried a second later.
                    var process = Process.GetProcessesByName("Renlenia")
                        .SingleOrDefault();
                    // With no process found there is nothing to watch, so the loop ends and the
                    // app shuts down at once.
                    if (process == null) {
                        break;
                    }

                    await process;
                    break;
                }
                catch (Exception ex) {
                    Logger.Warn("Waiting for Renlenia process exit but failed", ex);
                }

                await Task.Delay(1000);
            }

            Shutdown();
        }

        protected override void RegisterTypes(IContainerRegistry containerRegistry) {
            containerRegistry.RegisterSingleton<IServerApi, ServerApi>();
            containerRegistry.RegisterSingleton<INotificationManager, NotificationManager>();
        }

        protected override Window CreateShell() {
            // No shell window is created; the tray icon made by NotificationManager is the only
            // UI.
            return null;
        }

        protected override void OnInitialized() {
            I18nManager.Instance.Add(ResourceStrings.ResourceManager);

            // Run is async and not awaited, so initialization finishes while it waits out its
            // random delay.
            Container.Resolve<INotificationManager>().Run();
        }

        protected override void OnExit(ExitEventArgs e) {
            // The manager or its TrayIcon can be null if Run shut down or has not reached
            // InitTrayIcon yet.
            if (Container != null) {
                Container
                    .GetContainer()
                    .TryResolve<INotificationManager>()
                    ?.TrayIcon
                    ?.Dispose();
            }

            if (Logger.IsDebugEnabled) {
                Logger.Debug("Notification Manager exit.");
            }

            base.OnExit(e);
        }
    }
}
