using Calleren.ClearancePlatform.Framework;
using Xunit;

namespace BRINELIO.Common.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void ImgServerHostComesFromSettings()
        {
            Assert.Equal("http://img.example.test/", ConstantData.ImgServerHost);
        }
    }
}
