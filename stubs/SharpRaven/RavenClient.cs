// Stand-in for SharpRaven.RavenClient (the Sentry error-reporting client): error reporting is a
// service that is not rebuilt, so this client sends nothing.
using SharpRaven.Data;

namespace SharpRaven
{
    public class RavenClient
    {
        public RavenClient(string dsn)
        {
        }

        /// <summary>
        /// Sends nothing and so has no event id to return.
        /// </summary>
        public string Capture(SentryEvent @event)
        {
            return null;
        }
    }
}
