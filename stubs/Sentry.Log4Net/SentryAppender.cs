// Stand-in for Sentry.Log4Net.SentryAppender (a log4net appender that reports events to the Sentry
// error-reporting service): that service is not rebuilt, so the appender takes the events its
// threshold lets through and sends nothing.
using log4net.Appender;
using log4net.Core;

namespace Sentry.Log4Net
{
    public class SentryAppender : AppenderSkeleton
    {
        public string DSN { get; set; }

        protected override void Append(LoggingEvent loggingEvent)
        {
        }
    }
}
