using System;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Renlenia.Client.Wpf.BlinkingTrayIcon.Models;
using Xunit;

namespace Renlenia.Client.Wpf.BlinkingTrayIcon.Tests
{
    /// <summary>
    /// StartupArgs is static and ServerApi reads the server address once, so these tests share one
    /// class (xunit runs a class's tests one at a time) and one port for the loopback gift-task
    /// server.
    /// </summary>
    public class ServerApiTests : IDisposable
    {
        private const string UserId = "user-42";
        /// <summary>
        /// Static, so every test in the class and the address handed to ServerApi use one port,
        /// chosen once.
        /// </summary>
        private static readonly int Port = FreePort();
        private readonly HttpListener _listener = new HttpListener();
        private string _status;

        public ServerApiTests()
        {
            // Runs before each test, so it restores the user and server after
            // StartupArgsReadsUserAndServer overwrites them.
            StartupArgs.Initialize(new[] { "--user_id=" + UserId, "--giftTaskServer=http://127.0.0.1:" + Port });
            _listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
            _listener.Start();
            // Serve runs on a pool thread and returns once Dispose closes the listener and
            // GetContext throws.
            Task.Run(Serve);
        }

        [Fact]
        public void StartupArgsReadsUserAndServer()
        {
            // The "/" and single "-" prefixes are read just like "--".
            StartupArgs.Initialize(new[] { "/user_id=abc", "-giftTaskServer=https://gift.example" });
            Assert.Equal("abc", StartupArgs.UserId);
            Assert.Equal("https://gift.example", StartupArgs.GiftTaskServer);
        }

        [Fact]
        public async Task StatusComesFromSignedRequest()
        {
            _status = "{\"status\":\"not_ready\"}";
            using (var api = new ServerApi())
            {
                var overview = await api.QueueTaskStatusAsync(UserId);
                Assert.Equal("not_ready", overview.Status);
            }
        }

        [Fact]
        public async Task RejectedSignatureGivesNull()
        {
            _status = "{\"status\":\"ready\"}";
            using (var api = new ServerApi())
            {
                // Signed for UserId but asked for another user, so the server answers 403.
                Assert.Null(await api.QueueTaskStatusAsync("someone-else"));
            }
        }

        [Fact]
        public async Task EmptyAnswerGivesNull()
        {
            // The status is 200 with an empty body, which must still give null.
            _status = "";
            using (var api = new ServerApi())
            {
                Assert.Null(await api.QueueTaskStatusAsync(UserId));
            }
        }

        /// <summary>
        /// Answers GET /api/v1/trayicon/{user} with the status when the HMAC-SHA1 signature of
        /// x-user, echo and timestamp checks out, and with 403 when it doesn't.
        /// </summary>
        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                var query = context.Request.QueryString;
                var path = context.Request.Url.AbsolutePath;
                // The last path segment is the user, e.g. "user-42" from
                // "/api/v1/trayicon/user-42".
                var user = path.Substring(path.LastIndexOf('/') + 1);
                string expected;
                using (var hmac = new HMACSHA1(Encoding.UTF8.GetBytes("RenleniaTrayIcon")))
                {
                    // The signature is Base64 with '+' and '/' swapped for '-' and '_'; '='
                    // padding is kept.
                    expected = Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(
                            $"x-user={user}&echo={query["echo"]}&timestamp={query["timestamp"]}")))
                        .Replace('+', '-').Replace('/', '_');
                }

                // Both the path prefix and the signature must match; anything else gets 403 and
                // the body "forbidden".
                var ok = path.StartsWith("/api/v1/trayicon/") && expected == query["signature"];
                context.Response.StatusCode = ok ? 200 : 403;
                var body = Encoding.UTF8.GetBytes(ok ? _status : "forbidden");
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        private static int FreePort()
        {
            // Port 0 makes the OS pick a free port; it is released at once so HttpListener can
            // bind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
