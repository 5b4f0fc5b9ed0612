// Stand-in for the game's coupon server (redeemcoupons.php): listens on 127.0.0.1 and refuses every coupon, answering
// as the server does for a coupon it doesn't know ("10"), or "999" when the app or coupon code is missing.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace XQuestARPG1.CouponServer
{
    public sealed class CouponServer : IDisposable
    {
        public const string NotFound = "10";
        public const string ParamsIncorrect = "999";

        readonly HttpListener listener = new HttpListener();
        int requests;

        /// <summary>The address to give the game (XQ_SERVER_ADDRESS), ending with '/'.</summary>
        public string Address { get; }

        /// <summary>Coupon requests answered so far.</summary>
        public int Requests => requests;

        /// <summary>Starts listening on 127.0.0.1:port; port 0 takes a free one.</summary>
        public CouponServer(int port = 0)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Address = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Address);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                string answer;
                if (context.Request.Url.AbsolutePath != "/redeemcoupons.php")
                {
                    context.Response.StatusCode = 404;
                    answer = "";
                }
                else
                {
                    Interlocked.Increment(ref requests);
                    bool complete = !string.IsNullOrEmpty(context.Request.QueryString["s"]) && !string.IsNullOrEmpty(context.Request.QueryString["r"]);
                    answer = complete ? NotFound : ParamsIncorrect;
                }
                byte[] body = Encoding.UTF8.GetBytes(answer);
                context.Response.ContentType = "text/plain";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }

        /// <summary>dotnet run --project stubs/CouponServer [-- PORT]: serves until stopped (Ctrl+C).</summary>
        public static void Main(string[] args)
        {
            using var server = new CouponServer(args.Length > 0 ? int.Parse(args[0]) : 8090);
            Console.WriteLine("Coupon server stand-in at " + server.Address + " (export XQ_SERVER_ADDRESS=" + server.Address + ")");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
