// Stand-in server (see Program.cs): a small HTTP/1.1 server on 127.0.0.1 that answers one request
// per connection. Requests that come through a proxy carry their full URL, so routing is by path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ServiceStub
{
    public sealed class StubServer : IDisposable
    {
        private readonly TcpListener _listener;
        private readonly WarehouseService _warehouse;

        private StubServer(int port, string appSecret)
        {
            _warehouse = new WarehouseService(appSecret);
            _listener = new TcpListener(IPAddress.Loopback, port);
        }

        /// <summary>
        /// Starts listening on 127.0.0.1:port and serves requests on background threads.
        /// </summary>
        public static StubServer Start(int port, string appSecret)
        {
            var server = new StubServer(port, appSecret);
            server._listener.Start();
            new Thread(server.AcceptLoop) { IsBackground = true }.Start();
            return server;
        }

        public void Dispose()
        {
            _listener.Stop();
        }

        private void AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = _listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Serve(client));
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                string head = ReadHead(stream);
                string[] lines = head.Split(new[] { "\r\n" }, StringSplitOptions.None);
                string[] requestLine = lines[0].Split(' ');
                var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                for (int i = 1; i < lines.Length; i++)
                {
                    int colon = lines[i].IndexOf(':');
                    if (colon > 0) headers[lines[i].Substring(0, colon).Trim()] = lines[i].Substring(colon + 1).Trim();
                }

                string value;
                if (headers.TryGetValue("Expect", out value) && value.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
                    Write(stream, "HTTP/1.1 100 Continue\r\n\r\n");
                int length = headers.TryGetValue("Content-Length", out value) ? int.Parse(value) : 0;
                var body = new byte[length];
                for (int read = 0; read < length;)
                    read += stream.Read(body, read, length - read);

                var url = new Uri(new Uri("http://127.0.0.1/"), requestLine[1]);
                var remote = ((IPEndPoint)client.Client.RemoteEndPoint).Address;
                // JSON replies name no charset: JSON text is UTF-8, and clients must read it so.
                string contentType = "application/json";
                string reply;
                if (url.AbsolutePath.Equals("/ip2city.asp", StringComparison.OrdinalIgnoreCase))
                {
                    contentType = "text/html; charset=utf-8";
                    reply = IpLookup.Page(remote);
                }
                else if (url.AbsolutePath.Equals("/service/getIpInfo.php", StringComparison.OrdinalIgnoreCase))
                {
                    reply = IpLookup.Lookup(System.Web.HttpUtility.ParseQueryString(url.Query)["ip"]);
                }
                else if (requestLine[0] == "POST")
                {
                    reply = _warehouse.Handle(ParseForm(Encoding.UTF8.GetString(body)));
                }
                else
                {
                    Write(stream, "HTTP/1.1 404 Not Found\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                    return;
                }

                byte[] bytes = Encoding.UTF8.GetBytes(reply);
                Write(stream, string.Format("HTTP/1.1 200 OK\r\nContent-Type: {0}\r\nContent-Length: {1}\r\nConnection: close\r\n\r\n", contentType, bytes.Length));
                stream.Write(bytes, 0, bytes.Length);
            }
        }

        /// <summary>
        /// Form fields are URL-decoded as a form server decodes them, so a raw "+" reads as a space.
        /// </summary>
        private static Dictionary<string, string> ParseForm(string body)
        {
            var form = new Dictionary<string, string>();
            foreach (string pair in body.Split('&'))
            {
                int equals = pair.IndexOf('=');
                if (equals > 0) form[pair.Substring(0, equals)] = System.Web.HttpUtility.UrlDecode(pair.Substring(equals + 1));
            }
            return form;
        }

        private static string ReadHead(Stream stream)
        {
            var head = new StringBuilder();
            while (!head.ToString().EndsWith("\r\n\r\n"))
            {
                int b = stream.ReadByte();
                if (b < 0) break;
                head.Append((char)b);
            }
            return head.ToString().TrimEnd();
        }

        private static void Write(Stream stream, string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
