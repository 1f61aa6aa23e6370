// Stand-in for the package server (CDN) that the online installer downloads the full client
// installer from: serves the files of one folder over http on loopback, each by the last segment of
// the requested path, and answers 404 for anything else.
// Start: mono RenleniaPackageServer.exe <port> <folder>
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace RenleniaPackageServer
{
    public class PackageServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _folder;

        public PackageServer(int port, string folder)
        {
            _folder = folder;
            _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        }

        public void Start()
        {
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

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

                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            try
            {
                string name = Path.GetFileName(context.Request.Url.AbsolutePath);
                string file = Path.Combine(_folder, name);
                Console.WriteLine($"{context.Request.HttpMethod} {context.Request.Url.AbsolutePath}");
                if (name.Length == 0 || !File.Exists(file))
                {
                    response.StatusCode = 404;
                    return;
                }

                response.ContentType = "application/octet-stream";
                using (FileStream stream = File.OpenRead(file))
                {
                    response.ContentLength64 = stream.Length;
                    stream.CopyTo(response.OutputStream);
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message);
            }
            finally
            {
                try
                {
                    response.Close();
                }
                catch (Exception)
                {
                    // the client went away
                }
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }

        public static void Main(string[] args)
        {
            using (PackageServer server = new PackageServer(int.Parse(args[0]), args[1]))
            {
                server.Start();
                Console.WriteLine($"Serving {Path.GetFullPath(args[1])} on http://127.0.0.1:{args[0]}/");
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
