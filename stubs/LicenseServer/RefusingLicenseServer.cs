// STAND-IN: replaces the vendor's licence server, which can't be had here.
// It listens on a loopback port and always refuses: every key is used, no key is assigned.
using System;
using System.Net;
using System.Text;
using System.Threading;

namespace LicenseServer
{
    /// <summary>A loopback HTTP server answering LicenseServices' two calls with a refusal.</summary>
    public sealed class RefusingLicenseServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        public RefusingLicenseServer(int port)
        {
            Url = "http://127.0.0.1:" + port + "/battery/";
            _listener.Prefixes.Add(Url);
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        /// <summary>The base URL to put in BATTERYPACK_LICENSE_URL.</summary>
        public string Url { get; }

        public void Dispose()
        {
            _listener.Close();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return; // closed
                }

                string path = context.Request.Url.AbsolutePath;
                string answer = path.EndsWith("/nodelock/checkkey") ? "{\"isUsed\":true}"
                              : path.EndsWith("/nodelock/get-assigned-key") ? "{\"found\":false,\"licenseKey\":null}"
                              : null;
                if (answer == null)
                    context.Response.StatusCode = 404;
                byte[] body = Encoding.UTF8.GetBytes(answer ?? "");
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
            using (var server = new RefusingLicenseServer(port))
            {
                Console.WriteLine("Refusing licence server on " + server.Url);
                Console.WriteLine("Set BATTERYPACK_LICENSE_URL=" + server.Url + " for LicenseServices. Enter ends.");
                Console.ReadLine();
            }
        }
    }
}
