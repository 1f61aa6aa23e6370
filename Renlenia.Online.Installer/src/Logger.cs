/*
 * Sets up log4net with two appenders: a UTF-8 file rewritten from empty on each configure that
 * takes Info and above, and a Sentry appender that sends only Error and above to the given DSN.
 * The root level is set to Info, so Debug messages are dropped before reaching either appender.
 */
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Core;
using log4net.Layout;
using log4net.Repository.Hierarchy;
using System.Text;
using Sentry.Log4Net;

namespace Renlenia.Online.Installer
{
    class Logger
    {
        public static void ConfigureFileAppender(string logFile, string dsn)
        {
            IAppender fileAppender = GetFileAppender(logFile);
            IAppender sentryAppender = GetSentryAppender(dsn);
            // Attaches both appenders to the root logger, so every logger in the program writes to
            // them.
            BasicConfigurator.Configure(fileAppender, sentryAppender);
            ((Hierarchy) LogManager.GetRepository()).Root.Level = Level.Info;
        }

        private static IAppender GetFileAppender(string logFile)
        {
            PatternLayout layout = new PatternLayout("%date %-5level %logger - %message%newline");
            // ActivateOptions is needed because the options are set in code rather than through
            // XML configuration.
            layout.ActivateOptions();

            // MinimalLock opens the file only for each write, so other code can read or copy it
            // between writes.
            FileAppender appender = new FileAppender()
            {
                File = logFile,
                Encoding = Encoding.UTF8,
                Threshold = Level.Info,
                Layout = layout,
                AppendToFile = false,
                LockingModel = new FileAppender.MinimalLock()
            };
            appender.ActivateOptions();
            return appender;
        }

        private static IAppender GetSentryAppender(string dsn)
        {
            SentryAppender sentryAppender = new SentryAppender()
            {
                DSN = dsn,
                Threshold = Level.Error,
                Name = "SentryAppender"
            };
            sentryAppender.ActivateOptions();
            return sentryAppender;
        }
    }
}
