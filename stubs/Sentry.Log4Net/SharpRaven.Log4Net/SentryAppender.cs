// Stand-in for SharpRaven.Log4Net.SentryAppender, the same Sentry log4net appender under the
// namespace that RenleniaShell uses: error reporting is not rebuilt, so it sends nothing either.
namespace SharpRaven.Log4Net
{
    public class SentryAppender : Sentry.Log4Net.SentryAppender
    {
    }
}
