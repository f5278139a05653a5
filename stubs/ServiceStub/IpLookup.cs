// Stand-in for the two IP pages IPManager reads (see Program.cs): the page that shows the caller's
// address, and the lookup that names an address's place. It has no address database: it names
// loopback and private ranges and answers a non-zero code for any other address.
using System.Net;
using System.Net.Sockets;
using System.Web.Script.Serialization;

namespace ServiceStub
{
    public static class IpLookup
    {
        /// <summary>
        /// A page holding the caller's address as this server sees it.
        /// </summary>
        public static string Page(IPAddress caller)
        {
            return string.Format("<html><body><center>您的IP地址是：[{0}] 来自：{1}</center></body></html>", caller, Place(caller) ?? string.Empty);
        }

        /// <summary>
        /// {"code":0,"data":{"ip":…,"region":…,"city":…,"county":…}} for a known range, else code 1.
        /// </summary>
        public static string Lookup(string ip)
        {
            IPAddress address;
            string place = IPAddress.TryParse(ip ?? string.Empty, out address) ? Place(address) : null;
            var data = new { ip = ip, region = place ?? string.Empty, city = place == null ? string.Empty : "本地", county = string.Empty };
            return new JavaScriptSerializer().Serialize(new { code = place == null ? 1 : 0, data = data });
        }

        private static string Place(IPAddress address)
        {
            if (IPAddress.IsLoopback(address)) return "本机地址";
            if (address.AddressFamily != AddressFamily.InterNetwork) return null;
            byte[] b = address.GetAddressBytes();
            bool isPrivate = b[0] == 10 || (b[0] == 172 && b[1] >= 16 && b[1] <= 31) || (b[0] == 192 && b[1] == 168);
            return isPrivate ? "局域网" : null;
        }
    }
}
