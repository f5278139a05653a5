/*
 * A Web API JSON formatter whose reads can undo a compressed body: the bytes are read fully,
 * passed through Constant.Complement, inflated as raw Deflate and then parsed by the base
 * JsonMediaTypeFormatter. With isClient true, every body is treated this way with no size cap. On
 * the server, only requests whose Use-Compression header is on are treated this way, and their
 * inflated output is capped at 10 MB. Writing is not overridden, so outgoing JSON is the base
 * formatter's.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Web;

namespace Calleren.ClearancePlatform.Framework.HttpClients
{
    public class DeflateJsonFormatter : JsonMediaTypeFormatter
    {
        public DeflateJsonFormatter() : this(false)
        {
        }

        private bool _isClient = false;

        public DeflateJsonFormatter(bool isClient)
            : base()
        {
            _isClient = isClient;
        }

        private const string NOT_NEED_LASET_VERSION = "1.1.0";

        private const int MaxDecompressedLength = 10485760;    //10M

        /// <summary>
        ///     判断是否需要在server端进行decompress操作。
        /// </summary>
        /// <returns></returns>
        public override object ReadFromStream(Type type, System.IO.Stream readStream, System.Text.Encoding effectiveEncoding, IFormatterLogger formatterLogger)
        {
            // The parameterless constructor sets _isClient false, so server use depends only on
            // IsCompress.
            var compress = _isClient || IsCompress();
            if (compress)
            {
                var data = Constant.Complement(StreamToBytes(readStream));
                // The cap is checked against the inflated output, so a small body that expands
                // past 10485760 bytes is refused.
                var bytes = _isClient ? Decompress(data) : Decompress(data, MaxDecompressedLength);
                using (var ms = new MemoryStream(bytes))
                {
                    return base.ReadFromStream(type, ms, effectiveEncoding, formatterLogger);
                }
            }
            else
            {
                return base.ReadFromStream(type, readStream, effectiveEncoding, formatterLogger);
            }
        }

        /// <summary>
        /// 解压缩
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] Decompress(byte[] data)
        {
            return Decompress(data, long.MaxValue);
        }

        private static byte[] Decompress(byte[] data, long maxLength)
        {
            MemoryStream stream = new MemoryStream(data);
            DeflateStream deflate = new DeflateStream(stream, CompressionMode.Decompress);
            MemoryStream output = new MemoryStream();
            byte[] cache = new byte[10240 * 4];
            int length;
            while ((length = deflate.Read(cache, 0, cache.Length)) > 0)
            {
                // Checked before each write: 256 reads of 40960 bytes reach exactly 10485760,
                // which passes, and any further byte throws InvalidDataException.
                if (output.Length + length > maxLength)
                {
                    deflate.Close();
                    throw new InvalidDataException("Decompressed content exceeds the maximum allowed length.");
                }
                output.Write(cache, 0, length);
            }
            deflate.Close();
            return output.ToArray();
        }

        private byte[] StreamToBytes(Stream stream)
        {
            // Read to the end, so streamed bodies with no known Length work too. A seekable
            // stream's position is reset to the start afterwards.
            var bytes = new MemoryStream();
            stream.CopyTo(bytes);

            // 设置当前流的位置为流的开始
            if (stream.CanSeek) stream.Seek(0, SeekOrigin.Begin);
            return bytes.ToArray();
        }


        public static bool IsCompress()
        {
            HttpRequest request = HttpContext.Current != null ? HttpContext.Current.Request : null;
            if (request == null) return false;
            if (request.Headers.AllKeys.Contains("Use-Compression", StringComparer.OrdinalIgnoreCase))
            {
                var v = request.Headers["Use-Compression"];
                if (string.IsNullOrWhiteSpace(v)) return false;
                // The header name match ignores case; the value must be "1" or, in any case, "Y",
                // "YES" or "TRUE", so the "true" that HttpClientHelper sends qualifies.
                return v == null ? false : v.ToString() == "1" || v.ToString().ToUpper() == "Y" || v.ToString().ToUpper() == "YES" || v.ToString().ToUpper() == "TRUE";
            }
            return false;
        }

        private static int GetVersionSerialNumber(string version)
        {
            List<string> splits = version.Trim().Split('.').ToList();
            while (splits.Count < 3) splits.Add("0");
            if (splits.Count < 3) return 0;
            // Shorter versions are padded with zeros and extra parts are ignored: "1.2.3" gives
            // 1*1000000 + 2*10000 + 3 = 1020003, and "1.2" gives 1020000. A non-numeric part
            // throws FormatException.
            return int.Parse(splits[0]) * 100 * 10000 + int.Parse(splits[1]) * 10000 + int.Parse(splits[2]);
        }

    }
}
