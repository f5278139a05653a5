/*
 * Checks IPManager in two ways. GetModel is fetched through the server at Stand.Url, by pointing
 * the process-wide default web proxy there. Addresses are matched as text against single patterns
 * and against newline-separated lists.
 */
using System.Net;
using Xunit;

namespace BRINELIO.Common.Tests.Common
{
    public class IPManagerTests
    {
        [Fact]
        public void GetModelNamesThisServersAddressThroughTheStandIn()
        {
            // Ensure runs before Stand.Url is used. The proxy is restored in finally because
            // DefaultWebProxy applies to every request in the process.
            Stand.Ensure();
            IWebProxy saved = WebRequest.DefaultWebProxy;
            WebRequest.DefaultWebProxy = new WebProxy(Stand.Url);
            try
            {
                IPResult result = IPManager.GetModel();
                Assert.Equal(0, result.Code);
                Assert.Equal("127.0.0.1", result.Data.IP);
                Assert.Equal("本机地址", result.Data.Region);
            }
            finally
            {
                WebRequest.DefaultWebProxy = saved;
            }
        }

        [Fact]
        public void InIPMatchesExactAddressesAndWildcardSegments()
        {
            Assert.True(IPManager.InIP("192.168.001.004", "192.168.001.004"));
            Assert.True(IPManager.InIP("192.168.001.004", "192.168.*.*"));
            Assert.True(IPManager.InIP("192.168.001.004", "192.*.001.004"));
            Assert.False(IPManager.InIP("192.168.001.004", "192.*.001.005"));
            Assert.False(IPManager.InIP("192.168.001.004", "192.168.001.005"));
            // Segments compare as text, so 1 and 4 do not match 001 and 004.
            Assert.False(IPManager.InIP("192.168.1.4", "192.168.001.004"));
            // An empty address fails even against a lone wildcard.
            Assert.False(IPManager.InIP("", "*"));
        }

        [Fact]
        public void InIPListAcceptsAnyMatchingLine()
        {
            // A list matches when any one of its lines does, here the wildcard second line.
            Assert.True(IPManager.InIPList("010.000.000.001", "192.168.001.001\n010.*.*.*"));
            Assert.False(IPManager.InIPList("010.000.000.001", "192.168.001.001\n172.016.000.001"));
            Assert.False(IPManager.InIPList("010.000.000.001", new string[0]));
        }
    }
}
