// Stand-in server for the outside services this library calls: the partner warehouse service
// (PluginService / PluginUtils posts to the WaidaiServiceApiUrl setting) and the two IP pages that
// IPManager.GetModel reads (reached through a proxy setting that points at this server).
// Start by hand: mono ServiceStub.exe [port] [appSecret]; it listens on 127.0.0.1 only.
using System;
using System.Threading;

namespace ServiceStub
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 18765;
            string appSecret = args.Length > 1 ? args[1] : "YOUR_APP_SECRET";
            using (StubServer.Start(port, appSecret))
            {
                Console.WriteLine("ServiceStub listening on http://127.0.0.1:{0}/", port);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
