// Stand-in for SharpRaven.Data.SentryEvent (an event for the Sentry error-reporting service, which
// is not rebuilt): it only holds the message.
namespace SharpRaven.Data
{
    public class SentryEvent
    {
        public SentryEvent(string message)
        {
            Message = message;
        }

        public string Message { get; }
    }
}
