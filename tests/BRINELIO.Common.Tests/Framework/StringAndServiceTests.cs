/*
 * Tests the string extensions for shortening, masking, slashes and blank checks, ServiceBase's
 * single instance and a setting read from configuration. The asserts pin down the exact outputs,
 * including short inputs that are returned unchanged.
 */
using Calleren.ClearancePlatform.Framework;
using Calleren.ClearancePlatform.Framework.Exceptions;
using Xunit;

namespace BRINELIO.Common.Tests.Framework
{
    public interface IClock
    {
    }

    /// <summary>
    /// The constructor is private, so only ServiceBase can create the instance, which the singleton
    /// test checks.
    /// </summary>
    public class Clock : IClock
    {
        private Clock()
        {
        }
    }

    public class StringAndServiceTests
    {
        [Fact]
        public void StringExtentionShortensAndMasks()
        {
            // The result is six characters long: three kept letters plus "...". A string that
            // already fits is returned as is.
            Assert.Equal("abc...", "abcdefghij".Ellipse(6));
            Assert.Equal("abc", "abc".Ellipse(6));
            // Eleven digits keep the first three and last four, with four asterisks between; a
            // seven-digit input is not masked.
            Assert.Equal("138****8888", "13888888888".ToMaskedPhone());
            Assert.Equal("1388888", "1388888".ToMaskedPhone());
            // The surname is kept and the rest is replaced by "先生"; a single character is returned
            // unchanged.
            Assert.Equal("张先生", "张三丰".ToMaskedName());
            Assert.Equal("张", "张".ToMaskedName());
            Assert.Equal("a/b/", "a/b".AppendSlashIfNotHave());
            Assert.Equal("a/b/", "a/b/".AppendSlashIfNotHave());
        }

        [Fact]
        public void CheckStrIsNullThrowsForBlankInput()
        {
            // A whitespace-only string counts as blank, and the exception message is the text
            // passed in.
            var ex = Assert.Throws<DataValidationException>(() => " ".CheckStrIsNull("名称不能为空"));
            Assert.Equal("名称不能为空", ex.Message);
            "x".CheckStrIsNull("unused");
        }

        [Fact]
        public void ServiceBaseMakesOneInstanceThroughAPrivateConstructor()
        {
            IClock first = ServiceBase<IClock, Clock>.Instance;
            Assert.IsType<Clock>(first);
            // Same instance on a second read, so Instance is created once per type pair.
            Assert.Same(first, ServiceBase<IClock, Clock>.Instance);
        }

        [Fact]
        public void ImgServerHostComesFromSettings()
        {
            Assert.Equal("http://img.example.test/", ConstantData.ImgServerHost);
        }
    }
}
