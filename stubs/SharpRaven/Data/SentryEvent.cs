// Stand-in for SharpRaven.Data.SentryEvent (an event for the Sentry error-reporting service, which
// is not rebuilt): nothing reads the message, since nothing is sent.
namespace SharpRaven.Data
{
    public class SentryEvent
    {
        public SentryEvent(string message)
        {
        }
    }
}
