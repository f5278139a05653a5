/*
 * Pins the conversion and formatting extensions on object, string, decimal and DBNull. It checks
 * how blank, null and malformed input map to defaults and what IsNull counts as empty. It also
 * checks the shape of JSON and XML output, and member copying between Note and NoteCopy, which
 * share only Title.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Xunit;

namespace BRINELIO.Common.Tests.Common
{
    public class Note
    {
        public string Title { get; set; }
        public int Count { get; set; }
    }

    public class NoteCopy
    {
        public string Title { get; set; }
    }

    public class ObjectExtensionsTests
    {
        [Fact]
        public void GetConversionsTreatBlankAsZero()
        {
            Assert.Equal(12, "12".GetInt());
            // 1.5 is not an integer string and gives 0, not a rounded 2; null also gives 0.
            Assert.Equal(0, "1.5".GetInt());
            Assert.Equal(0, ((object)null).GetInt());
            // YES counts as true, so accepted text is not limited to true and false; 0 is false.
            Assert.True("YES".GetBoolean());
            Assert.False("0".GetBoolean());
            Assert.Equal(0L, " ".GetLong());
            Assert.Equal(0m, "".GetDecimal());
            Assert.Equal(2.5m, "2.5".GetDecimal());
            Assert.Equal(new DateTime(1753, 1, 1), "".GetDateTime());
            // Thirty-two hex digits without hyphens parse; text that is too short, such as 123,
            // gives Guid.Empty instead of throwing.
            Assert.Equal(new Guid("01234567-89ab-cdef-0123-456789abcdef"), "0123456789abcdef0123456789abcdef".GetGuid());
            Assert.Equal(Guid.Empty, "123".GetGuid());
        }

        [Fact]
        public void IsNullCountsZeroBlankAndTinyDoublesButNotDecimals()
        {
            Assert.True(0.IsNull());
            Assert.True("".IsNull());
            Assert.True(0.005.IsNull());
            Assert.False(1m.IsNull());
            // Decimals are not counted as null here, 0m included, while the double 0.005 is.
            Assert.False(0m.IsNull());
        }

        [Fact]
        public void SaveJosnWritesJsonIntoANewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string path = Path.Combine(folder, "note.json");
            // The folder does not exist yet, so SaveJosn must create it. The JSON is compact, with
            // properties in declaration order.
            new Note { Title = "t" }.SaveJosn(path);
            Assert.Equal("{\"Title\":\"t\",\"Count\":0}", File.ReadAllText(path));
            Assert.Equal("\"\"", "".SerializeJson());
            Directory.Delete(folder, true);
        }

        [Fact]
        public void ToXmlBytesHasNoNamespaces()
        {
            // UTF-8 output may begin with a byte-order mark, which decodes to U+FEFF and is
            // trimmed before the text checks.
            string xml = Encoding.UTF8.GetString(new Note { Title = "t" }.ToXmlBytes()).TrimStart('\uFEFF');
            Assert.StartsWith("<Note>", xml);
            Assert.DoesNotContain("xmlns", xml);
        }

        [Fact]
        public void JoinAndDecimalFormats()
        {
            Assert.Equal("1,2,3", new List<int> { 1, 2, 3 }.ToJoinString(','));
            Assert.Equal("", new List<int>().ToJoinString(','));
            Assert.Equal("1.50", 1.5m.ToFormattedDecimal().ToString());
            Assert.Equal("1.2346", 1.23456m.ToFormattedDecimal().ToString());
            // The result has at least two and at most four decimals: 1.5 gains a zero, 1.23456
            // rounds to 1.2346, and 1.205 keeps its three.
            Assert.Equal("1.205", 1.205m.ToFormattedDecimal().ToString());
            Assert.Equal("5", 5.00m.ToFormatDecimalMaxTwoPlace().ToString());
            // Trailing zeros are dropped, and 2.345 rounds up to 2.35. So halves round away from
            // zero rather than to even, which would give 2.34.
            Assert.Equal("2.35", 2.345m.ToFormatDecimalMaxTwoPlace().ToString());
        }

        [Fact]
        public void ColumnConversionsMapDbNullToDefaults()
        {
            Assert.Equal(0, DBNull.Value.ColumnToInt());
            Assert.Equal(0L, DBNull.Value.ColumnToLong());
            Assert.Equal("", DBNull.Value.ColumnToString());
            Assert.Equal(new DateTime(1753, 1, 1), DBNull.Value.ColumnToDateTime());
            Assert.Equal(0m, DBNull.Value.ColumnToDecimal());
            Assert.Equal(Guid.Empty, DBNull.Value.ColumnToGuid());
            Assert.Equal(0d, DBNull.Value.ColumnToDouble());
            Assert.Equal(3, 3L.ColumnToInt());
        }

        [Fact]
        public void ConvertTypeCopiesMatchingMembers()
        {
            // Count has no counterpart in NoteCopy and is skipped; Title is copied by name.
            NoteCopy copy = ObjectExtensions.ConvertType<NoteCopy>(new Note { Title = "t", Count = 2 });
            Assert.Equal("t", copy.Title);
        }
    }
}
