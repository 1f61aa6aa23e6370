/*
 * Sets up log4net in code once per process. It adds a size-rolling log file in the roaming
 * application data folder and a Sentry appender for errors, under an Info root level.
 */
using log4net;
using SharpRaven.Log4Net;
using System;
using log4net.Appender;
using log4net.Layout;
using log4net.Util;
using Pri.LongPath;

namespace App.Resources
{
    class LoggingConfigurator
    {
        public static void ConfigureLogging()
        {
            var repository = LogManager.GetRepository();
            // Prevents a second call from adding duplicate appenders. The Configured flag set at
            // the end makes this check pass.
            if (repository.Configured)
                return;
            var hierarchy = (log4net.Repository.Hierarchy.Hierarchy)repository;
            var root = hierarchy.Root;
            var patternLayout = new PatternLayout
            {
                ConversionPattern = StringPool.ReadString(955)
            };
            // log4net layouts and appenders apply their settings only after ActivateOptions is
            // called.
            patternLayout.ActivateOptions();
            var appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            // Rolls by size and keeps up to five backups under a fixed current file name.
            // MinimalLock holds the file only during each write, so other processes can append as
            // well.
            var file = new RollingFileAppender
            {
                File = Path.Combine(appDataPath, StringPool.ReadString(1085)),
                PreserveLogFileNameExtension = true,
                Layout = patternLayout,
                MaxSizeRollBackups = 5,
                MaximumFileSize = StringPool.ReadString(1138),
                RollingStyle = RollingFileAppender.RollingMode.Size,
                StaticLogFileName = true,
                AppendToFile = true,
                Name = StringPool.ReadString(1145),
                LockingModel = new FileAppender.MinimalLock()
            };
            file.ActivateOptions();
            root.AddAppender(file);

            // Only Error and higher levels reach Sentry; lower levels go to the file alone.
            var ravenAppender = new SentryAppender()
            {
                DSN = StringPool.ReadString(1192), Threshold = log4net.Core.Level.Error, Name = StringPool.ReadString(1324)
            };
            ravenAppender.ActivateOptions();
            root.AddAppender(ravenAppender);

            // The Info root level drops Debug messages for both appenders.
            root.Level = log4net.Core.Level.Info;
            hierarchy.Configured = true;
        }
    }
}
