/*
 * Routes unhandled exceptions from the WPF dispatcher, the AppDomain and unobserved tasks into one
 * path that logs each as an error and then ends the process with exit code -1. Initialize needs
 * Application.Current to exist, since it subscribes to that instance's event, and calling it twice
 * would subscribe every handler twice.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using log4net;

namespace Renlenia.Client.Wpf.BlinkingTrayIcon
{
    public class GlobalExceptionHandlers
    {
        private static readonly ILog _log = LogManager.GetLogger(typeof(GlobalExceptionHandlers));

        public static void Initialize()
        {
            Application.Current.DispatcherUnhandledException += OnDispatcherUnhandledException;
            AppDomain.CurrentDomain.UnhandledException += OnAppDomainUnhandledException;
            TaskScheduler.UnobservedTaskException += OnUnobservedTaskException;
        }

        private static void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            ExitEnv(e.Exception);
        }

        private static void OnAppDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject is typed as object, so this cast assumes the thrown value is an
            // Exception.
            ExitEnv((Exception)e.ExceptionObject);
        }

        private static void OnUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            ExitEnv(e.Exception);
        }

        private static void ExitEnv(Exception e)
        {
            try
            {
                LogUnhandledExceptions(e);
            }
            finally
            {
                // Exit sits in finally so the process still ends if logging throws.
                Environment.Exit(-1);
            }
        }

        private static void LogUnhandledExceptions(Exception e)
        {
            _log.Error("未处理异常", e);
        }
    }
}
