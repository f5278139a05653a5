/*
 * Resizes, crops, re-encodes and measures images with System.Drawing, and writes text properties
 * into image metadata. Byte-array overloads wrap the input in a MemoryStream and forward to the
 * stream overloads. Those decode with Image.FromStream, draw onto a new Bitmap with high-quality
 * resampling, and encode with the GDI+ encoder whose description matches the table entry for the
 * file name's extension. Metadata writing borrows PropertyItem objects from an embedded template
 * JPEG, which the static constructor loads once along with the extension table. Overloads without
 * a quality argument use 100. Results come back as newly encoded byte arrays, apart from shortcuts
 * that hand back the input array unchanged.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace BRINELIO.Common
{
    /// <summary>
    /// 图片助手
    /// </summary>
    public static class ImageHelper
    {
        /// <summary>
        /// Keys are upper-case extensions without the dot. Values are the format descriptions
        /// compared with GDI+ encoder descriptions, with BMP, JPEG, GIF, TIFF and PNG as the only
        /// targets.
        /// </summary>
        private static readonly Hashtable htExtensionFormatDescription = null;    // 后缀与格式名称的映射表

        /// <summary>
        /// 空图片
        /// </summary>
        private static readonly byte[] emptyBytes = null;

        /// <summary>
        /// 默认图片质量
        /// </summary>
        private static readonly int defaultQuality = 100;

        /// <summary>
        /// base64格式的图片正则匹配规则
        /// </summary>
        internal static readonly Regex imageBase64rgx = new Regex("^((data\\:(?<contentType>(\\w+/\\w+));base64,(?<base64>[\\s\\S]+?))|((?<contentType>(\\w+/\\w+));(?<base64>[\\s\\S]+?)))$", RegexOptions.IgnoreCase);

        /// <summary>
        /// The embedded template image is loaded first so that GetPropertyItem can use it. If the
        /// resource cannot be read, the exception surfaces as a type initialization failure for
        /// ImageHelper.
        /// </summary>
        static ImageHelper()
        {
            emptyBytes = GetEmptyBytes();
            // Both fields start out null, so this branch runs once and fills the table.
            if (htExtensionFormatDescription == null || htExtensionFormatDescription.Count == 0)
            {
                if (htExtensionFormatDescription == null) htExtensionFormatDescription = new Hashtable();
                htExtensionFormatDescription.Add("BMP", "BMP");
                htExtensionFormatDescription.Add("DIB", "BMP");
                htExtensionFormatDescription.Add("RLE", "BMP");
                htExtensionFormatDescription.Add("JPG", "JPEG");
                htExtensionFormatDescription.Add("JPEG", "JPEG");
                htExtensionFormatDescription.Add("JPE", "JPEG");
                htExtensionFormatDescription.Add("JFIF", "JPEG");
                htExtensionFormatDescription.Add("GIF", "GIF");
                htExtensionFormatDescription.Add("TIF", "TIFF");
                htExtensionFormatDescription.Add("TIFF", "TIFF");
                htExtensionFormatDescription.Add("PNG", "PNG");
            }
        }

        /// <summary>
        /// 将Base64字符串解码为 8位 无符号字节数组。将生成的二进制数据的结尾处添加空白符。
        /// </summary>
        /// <param name="inputStr">要解码为二进制数据的字符串。</param>
        /// <returns>一个字节数组，它的元素等价于此实例中的 Base64 数字。</returns>
        public static byte[] Base64DecodeString(string inputStr)
        {
            // Throws FormatException for text that is not valid Base64. Unlike GetSize(string), no
            // data URI prefix is stripped here.
            return Convert.FromBase64String(inputStr);
        }

        /// <summary>
        /// 设置新的图片属性
        /// </summary>
        /// <param name="bytes">图片内容</param>
        /// <param name="extension">图片后缀</param>
        /// <param name="propertys">要设置的图片属性</param>
        public static byte[] SetImagePropertys(this byte[] bytes, string extension, ImagePropertyCollection propertys)
        {
            byte[] resultBytes = bytes;
            // Null, empty or 239-byte input, or an empty property set, returns the original array
            // untouched rather than a re-encoded copy.
            if (bytes != null && bytes.Length > 0 && bytes.Length != 239 && propertys != null && propertys.Count > 0)
            {
                // The decoded image is edited in place inside this block; nothing is written back
                // into the input array.
                using (Image image = ImageHelper.GetImage(bytes))
                {
                    foreach (var item in propertys)
                    {
                        // Blank values are skipped, so they never clear an existing property.
                        if (!string.IsNullOrWhiteSpace(item.Value))
                        {
                            // Each property gets a fresh item built from the template image; a
                            // null result skips that property.
                            PropertyItem propertyItem = ImageHelper.GetPropertyItem(item.Key, item.Value);
                            if (propertyItem != null)
                            {
                                // The ImageProperty value is cast straight to the GDI+ property
                                // id, so enum values must equal the tag ids.
                                if (image.PropertyIdList.Contains((int)item.Key)) image.RemovePropertyItem((int)item.Key);
                                image.SetPropertyItem(propertyItem);
                            }
                        }
                    }

                    using (MemoryStream ms = new MemoryStream())
                    {
                        // The result is JPEG-encoded at the encoder's default settings, whatever
                        // the source format was.
                        image.Save(ms, ImageFormat.Jpeg);
                        resultBytes = ms.ToArray();
                    }
                }
            }
            return resultBytes;
        }

        /// <summary>
        /// 通过文件后缀获取图片格式的文字描述
        /// </summary>
        /// <param name="extension">文件后缀</param>
        /// <returns>图片格式的文字描述（默认为PNG）</returns>
        public static string FormatDescription(this string extension)
        {
            // For example, ".jpg" becomes JPG and maps to JPEG, while "webp" is not in the table
            // and gives PNG, as blank input does.
            if (string.IsNullOrWhiteSpace(extension)) return "PNG";
            extension = extension.TrimStart('.').ToUpper();
            return htExtensionFormatDescription.ContainsKey(extension) ? htExtensionFormatDescription[extension].ToString() : "PNG"; ;
        }

        /// <summary>
        /// 按比例缩放
        /// </summary>
        /// <param name="fileName">图片名称</param>
        /// <param name="stream">要裁剪的图片流</param>
        /// <param name="size">大小</param>
        /// <returns>图片流</returns>
        public static byte[] Zoom(string fileName, Stream stream, Size size)
        {
            return Zoom(fileName, stream, size, defaultQuality);
        }

        /// <summary>
        /// 按比例缩放
        /// </summary>
        /// <param name="fileName">图片名称</param>
        /// <param name="stream">要裁剪的图片流</param>
        /// <param name="size">图片大小</param>
        /// <param name="quality">图片质量</param>
        /// <returns>裁剪后的图片流</returns>
        public static byte[] Zoom(string fileName, Stream stream, Size size, int quality)
        {
            // A quality below 1 is replaced by 100 before encoding; values above 100 are passed to
            // the encoder as given.
            if (quality < 1) quality = defaultQuality;
            if (string.IsNullOrEmpty(fileName)) throw new ArgumentNullException("fileName");
            if (stream == null) throw new ArgumentNullException("bytes");
            byte[] bytes = null;
            try
            {
                // Decoding starts at the stream's current position. The source image stays open
                // until the new one has been drawn and encoded.
                using (Image image = Image.FromStream(stream))
                {
                    #region 变量区
                    // Sizes are held as doubles so the ratio arithmetic below keeps fractions
                    // until the final cast to int.
                    double toWidth = size.Width;    // 要缩小到的大小
                    double toHeight = size.Height;

                    double oldWidth = image.Width;  // 原始大小
                    double oldHeight = image.Height;
                    #endregion

                    #region 计算缩小后的大小
                    // When both sizes are non-positive, the whole stream is copied from position 0
                    // and rewound, so the caller gets the source bytes unscaled.
                    if (toWidth <= 0 && toHeight <= 0)
                    {
                        // The buffer is sized from stream.Length, so the stream must support
                        // seeking, as MemoryStream does.
                        var imgBytes = new byte[stream.Length];
                        stream.Seek(0, SeekOrigin.Begin);
                        stream.Read(imgBytes, 0, imgBytes.Length);
                        stream.Seek(0, SeekOrigin.Begin);
                        return imgBytes;
                    }
                    else if (toWidth <= 0 && toHeight > 0) // 只计算根据要缩小到的高度进行缩小
                    {
                        // Height-only: the width follows the source aspect ratio, so 800x600
                        // scaled to height 300 gives width 400.
                        oldHeight = toHeight;
                        oldWidth = toHeight * (image.Width / (double)image.Height);
                        toWidth = oldWidth;
                    }
                    else if (toWidth > 0 && toHeight <= 0) // 只计算根据要缩小到的宽度进行缩小
                    {
                        // Width-only: the height follows the aspect ratio, so 800x600 scaled to
                        // width 200 gives height 150.
                        oldWidth = toWidth;
                        oldHeight = toWidth * (image.Height / (double)image.Width);
                        toHeight = oldHeight;
                    }
                    else if (toWidth > 0 && toHeight > 0) // 按比例缩小
                    {
                        // Fit inside the box by pinning whichever side is relatively tighter.
                        // Example: 800x600 into 400x400 gives 1 <= 1.33, so the width is pinned at
                        // 400 and the height becomes 400 * 600/800 = 300.
                        if (toWidth / toHeight <= oldWidth / oldHeight)
                        {
                            oldHeight = toWidth * (oldHeight / oldWidth);
                            oldWidth = toWidth;
                        }
                        else
                        {
                            oldWidth = toHeight * (oldWidth / oldHeight);
                            oldHeight = toHeight;
                        }
                    }
                    #endregion

                    // The new bitmap takes the computed size truncated to whole pixels, so a width
                    // of 266.67 becomes 266, and the whole source is stretched onto it.
                    using (MemoryStream ms = new MemoryStream())
                    {
                        // 创建新图
                        using (Image newImage = new Bitmap((int)oldWidth, (int)oldHeight))
                        {
                            using (Graphics graphics = Graphics.FromImage(newImage))
                            {
                                #region 处理新图
                                // High-quality compositing, bicubic interpolation and smoothing
                                // favour output quality over speed for the resample.
                                graphics.CompositingQuality = CompositingQuality.HighQuality;
                                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                                graphics.SmoothingMode = SmoothingMode.HighQuality;
                                // Clearing to transparent keeps uncovered pixels transparent in
                                // formats with alpha, such as PNG.
                                graphics.Clear(Color.Transparent);
                                // The full source rectangle is drawn into the full new canvas, so
                                // scaling happens here in one step.
                                graphics.DrawImage(image, new Rectangle(new Point(0, 0), newImage.Size), new Rectangle(new Point(0, 0), image.Size), GraphicsUnit.Pixel);

                                // Quality travels as a one-element long array inside an
                                // EncoderParameter, which is how GDI+ encoders receive it.
                                long[] qualitys = new long[1];
                                qualitys[0] = quality;
                                EncoderParameters encoderParams = new EncoderParameters();
                                EncoderParameter encoderParam = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, qualitys);
                                encoderParams.Param[0] = encoderParam;

                                // Each codec's upper-cased FormatDescription is compared with the
                                // table value for the file name's extension. For example,
                                // photo.jpg looks for JPEG, and an unknown extension looks for
                                // PNG.
                                ImageCodecInfo[] encoders = ImageCodecInfo.GetImageEncoders(); // 获得包含有关内置图像编码解码器的信息的对象
                                ImageCodecInfo imageCodecInfo = null;
                                foreach (ImageCodecInfo info in encoders)
                                {
                                    // 查找与当前mineType匹配的编码格式
                                    if (info.FormatDescription.ToUpper().Equals(Path.GetExtension(fileName).FormatDescription()))
                                    {
                                        imageCodecInfo = info;
                                        break;
                                    }
                                }

                                newImage.Save(ms, imageCodecInfo, encoderParams);

                                // The encoder parameters are disposed by hand after saving because
                                // they wrap unmanaged memory.
                                if (encoderParam != null) encoderParam.Dispose();
                                if (encoderParams != null) encoderParams.Dispose();
                                #endregion
                            }
                        }

                        bytes = ms.ToArray();
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return bytes;
        }

        /// <summary>
        /// 按比例缩放
        /// </summary>
        /// <param name="fileName">图片名称</param>
        /// <param name="bytes">图片字节数组</param>
        /// <param name="size">图片大小</param>
        /// <returns>裁剪后的图片流</returns>
        public static byte[] Zoom(string fileName, byte[] bytes, Size size)
        {
            return Zoom(fileName, bytes, size, defaultQuality);
        }

        /// <summary>
        /// 按比例缩放
        /// </summary>
        /// <param name="fileName">图片名称</param>
        /// <param name="bytes">图片字节数组</param>
        /// <param name="size">图片大小</param>
        /// <param name="quality">图片质量</param>
        /// <returns>裁剪后的图片流</returns>
        public static byte[] Zoom(string fileName, byte[] bytes, Size size, int quality)
        {
            // Argument checks come before the empty-size shortcut, so a null file name throws even
            // when no resizing would happen.
            if (string.IsNullOrEmpty(fileName)) throw new ArgumentNullException("fileName");
            if (bytes == null) throw new ArgumentNullException("bytes");
            byte[] imgBytes = null;
            try
            {
                // When both sizes are non-positive, the same array instance comes back without
                // decoding, so no copy is made and invalid image data goes undetected.
                if (size.Width <= 0 && size.Height <= 0) return bytes;
                using (MemoryStream ms = new MemoryStream(bytes))
                {
                    // The stream overload does the work. The memory stream can be disposed
                    // afterwards because ToArray has already copied the result out.
                    imgBytes = Zoom(fileName, ms, size, quality);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return imgBytes;
        }

        /// <summary>
        /// 按比例裁剪
        /// </summary>
        /// <param name="fileName">图片名称</param>
        /// <param name="stream">要裁剪的图片流</param>
        /// <param name="size">剪裁尺寸</param>
        /// <returns>裁剪后的图片流</returns>
        public static byte[] Crop(string fileName, System.IO.Stream stream, Size size)
        {
            return Crop(fileName, stream, size, defaultQuality);
        }

        /// <summary>
        /// 按比例裁剪
        /// </summary>
        /// <param name="fileName">图片名称</param>
        /// <param name="stream">要裁剪的图片流</param>
        /// <param name="size">剪裁尺寸</param>
        /// <param name="quality">图片质量</param>
        /// <returns>裁剪后的图片流</returns>
        public static byte[] Crop(string fileName, System.IO.Stream stream, Size size, int quality)
        {
            // Same quality rule as Zoom: values below 1 become 100.
            if (quality < 1) quality = defaultQuality;
            if (string.IsNullOrEmpty(fileName)) throw new ArgumentNullException("fileName");
            if (stream == null) throw new ArgumentNullException("stream");
            byte[] imgBytes = null;
            try
            {
                using (Image originalImage = Image.FromStream(stream))
                {
                    #region 变量区
                    double toWidth = size.Width;    // 要缩小到的大小
                    double toHeight = size.Height;

                    double oldWidth = originalImage.Width;  // 原始大小
                    double oldHeight = originalImage.Height;
                    #endregion

                    #region 计算缩小后的大小
                    // As in Zoom, when both sizes are non-positive a rewound copy of the whole
                    // stream is returned.
                    if (toWidth <= 0 && toHeight <= 0)
                    {
                        var originalBytes = new byte[stream.Length];
                        stream.Seek(0, SeekOrigin.Begin);
                        stream.Read(originalBytes, 0, originalBytes.Length);
                        stream.Seek(0, SeekOrigin.Begin);
                        return originalBytes;
                    }
                    else if (toWidth <= 0 && toHeight > 0) // 只计算根据要缩小到的高度进行缩小
                    {
                        // With one side missing, the box takes the other side from the aspect
                        // ratio, so cropping reduces to a plain proportional resize.
                        oldHeight = toHeight;
                        oldWidth = toHeight * (originalImage.Width / (double)originalImage.Height);
                        toWidth = oldWidth;
                    }
                    else if (toWidth > 0 && toHeight <= 0) // 只计算根据要缩小到的宽度进行缩小
                    {
                        oldWidth = toWidth;
                        oldHeight = toWidth * (originalImage.Height / (double)originalImage.Width);
                        toHeight = oldHeight;
                    }
                    else if (toWidth > 0 && toHeight > 0) // 按比例缩小
                    {
                        // Fill the box by pinning the relatively looser side and letting the other
                        // overflow. Example: 800x600 into 400x400 gives 1 <= 1.33, so the height
                        // is pinned at 400 and the width becomes 400 * 800/600 = 533.3.
                        if (toWidth / toHeight <= oldWidth / oldHeight)
                        {
                            oldWidth = toHeight * (oldWidth / oldHeight);
                            oldHeight = toHeight;
                        }
                        else
                        {
                            // Here the box is relatively wider than the source, so the width is
                            // pinned and the height overflows. For example, 600x800 into 400x400
                            // gives a height of 400 * 800/600 = 533.3, drawn from y = -67.
                            oldHeight = toWidth * (oldHeight / oldWidth);
                            oldWidth = toWidth;
                        }
                    }
                    #endregion

                    // The canvas is exactly the requested size, unlike Zoom, which sizes it to the
                    // scaled image.
                    using (MemoryStream ms = new MemoryStream())
                    {
                        // 创建新图
                        using (Image newImage = new Bitmap((int)toWidth, (int)toHeight))
                        {
                            using (Graphics graphics = Graphics.FromImage(newImage))
                            {
                                #region 处理新图
                                graphics.CompositingQuality = CompositingQuality.HighQuality;
                                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                                graphics.SmoothingMode = SmoothingMode.HighQuality;
                                graphics.Clear(Color.Transparent);
                                // The scaled image is centered, so the overflow is cut equally
                                // from both sides. Example: drawing 533x400 onto 400x400 starts at
                                // x = round((400 - 533.3) / 2) = -67, trimming about 67 pixels
                                // from each side.
                                graphics.DrawImage(originalImage, new Rectangle(new Point(Convert.ToInt32((toWidth - oldWidth) / 2), Convert.ToInt32((toHeight - oldHeight) / 2)), new Size((int)oldWidth, (int)oldHeight)), new Rectangle(new Point(0, 0), originalImage.Size), GraphicsUnit.Pixel);

                                long[] qualitys = new long[1];
                                qualitys[0] = quality;
                                EncoderParameters encoderParams = new EncoderParameters();
                                EncoderParameter encoderParam = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, qualitys);
                                encoderParams.Param[0] = encoderParam;

                                // Codec selection works as in Zoom: the extension's table value is
                                // compared with each encoder's upper-cased FormatDescription.
                                ImageCodecInfo[] encoders = ImageCodecInfo.GetImageEncoders(); // 获得包含有关内置图像编码解码器的信息的对象
                                ImageCodecInfo imageCodecInfo = null;
                                foreach (ImageCodecInfo info in encoders)
                                {
                                    // 查找与当前mineType匹配的编码格式
                                    if (info.FormatDescription.ToUpper().Equals(Path.GetExtension(fileName).FormatDescription()))
                                    {
                                        imageCodecInfo = info;
                                        break;
                                    }
                                }

                                newImage.Save(ms, imageCodecInfo, encoderParams);

                                if (encoderParam != null) encoderParam.Dispose();
                                if (encoderParams != null) encoderParams.Dispose();
                                #endregion
                            }
                        }

                        imgBytes = ms.ToArray();
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return imgBytes;
        }

        /// <summary>
        /// 按比例裁剪
        /// </summary>
        /// <param name="fileName">图片名称</param>
        /// <param name="bytes">要裁剪的图片流</param>
        /// <param name="size">剪裁尺寸</param>
        /// <returns>裁剪后的图片流</returns>
        public static byte[] Crop(string fileName, byte[] bytes, Size size)
        {
            return Crop(fileName, bytes, size, defaultQuality);
        }

        /// <summary>
        /// 按比例裁剪
        /// </summary>
        /// <param name="fileName">图片名称</param>
        /// <param name="bytes">要裁剪的图片流</param>
        /// <param name="size">剪裁尺寸</param>
        /// <param name="quality">图片质量</param>
        /// <returns>裁剪后的图片流</returns>
        public static byte[] Crop(string fileName, byte[] bytes, Size size, int quality)
        {
            // Quality is not checked here; the stream overload replaces values below 1.
            if (string.IsNullOrEmpty(fileName)) throw new ArgumentNullException("fileName");
            if (bytes == null) throw new ArgumentNullException("bytes");
            byte[] imgBytes = null;
            try
            {
                // As in Zoom, an empty size returns the caller's array itself.
                if (size.Width <= 0 && size.Height <= 0) return bytes;
                using (MemoryStream ms = new MemoryStream(bytes))
                {
                    imgBytes = Crop(fileName, ms, size, quality);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return imgBytes;
        }

        /// <summary>
        /// 转换图片格式为PNG格式
        /// </summary>
        /// <param name="stream">要转换的图片流</param>
        /// <returns>转换后的图片流</returns>
        public static byte[] ConvertImageFormat(this System.IO.Stream stream)
        {
            // The conversions without an extension argument target PNG, where the quality value
            // has no effect.
            return ConvertImageFormat(stream, ".png", ImageHelper.defaultQuality);
        }

        /// <summary>
        /// 转换图片格式为PNG格式
        /// </summary>
        /// <param name="bytes">要转换的图片字节数组</param>
        /// <returns>转换后的图片字节数组</returns>
        public static byte[] ConvertImageFormat(this byte[] bytes)
        {
            return ConvertImageFormat(bytes, ".png", ImageHelper.defaultQuality);
        }

        /// <summary>
        /// 转换图片格式
        /// </summary>
        /// <param name="bytes">要转换的图片字节数组</param>
        /// <param name="toExtension">要转换的格式</param>
        /// <returns>转换后的图片字节数组</returns>
        public static byte[] ConvertImageFormat(this byte[] bytes, string toExtension)
        {
            return ConvertImageFormat(bytes, toExtension, ImageHelper.defaultQuality);
        }

        /// <summary>
        /// 转换图片格式
        /// </summary>
        /// <param name="stream">要转换的图片流</param>
        /// <param name="toExtension">要转换的格式</param>
        /// <returns>转换后的图片流</returns>
        public static byte[] ConvertImageFormat(this System.IO.Stream stream, string toExtension)
        {
            return ConvertImageFormat(stream, toExtension, ImageHelper.defaultQuality);
        }

        /// <summary>
        /// 转换图片格式
        /// </summary>
        /// <param name="stream">要转换的图片流</param>
        /// <param name="quality">图片质量</param>
        /// <returns>转换后的图片流</returns>
        public static byte[] ConvertImageFormat(this System.IO.Stream stream, int quality)
        {
            return ConvertImageFormat(stream, ".png", quality);
        }

        /// <summary>
        /// 转换图片格式
        /// </summary>
        /// <param name="bytes">要转换的图片字节数组</param>
        /// <param name="quality">图片质量</param>
        /// <returns>转换后的图片字节数组</returns>
        public static byte[] ConvertImageFormat(this byte[] bytes, int quality)
        {
            return ConvertImageFormat(bytes, ".png", quality);
        }

        /// <summary>
        /// 转换图片格式
        /// </summary>
        /// <param name="bytes">要转换的图片字节数组</param>
        /// <param name="toExtension">要转换的格式</param>
        /// <param name="quality">图片质量</param>
        /// <returns>转换后的图片字节数组</returns>
        public static byte[] ConvertImageFormat(this byte[] bytes, string toExtension, int quality)
        {
            // Null bytes throw at once. Other input is decoded by the stream overload, which
            // throws for data GDI+ cannot read.
            if (bytes == null) throw new ArgumentNullException("bytes");
            byte[] newBytes = null;
            try
            {
                using (MemoryStream ms = new MemoryStream(bytes))
                {
                    newBytes = ConvertImageFormat(ms, toExtension, quality);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return newBytes;
        }

        /// <summary>
        /// 转换图片格式
        /// </summary>
        /// <param name="stream">要转换的图片流</param>
        /// <param name="toExtension">要转换的格式</param>
        /// <param name="quality">图片质量</param>
        /// <returns>转换后的图片字节数组</returns>
        public static byte[] ConvertImageFormat(this System.IO.Stream stream, string toExtension, int quality)
        {
            byte[] newBytes = null;
            try
            {
                // The source format does not matter: anything GDI+ can decode is re-encoded into
                // the target format.
                using (var image = Image.FromStream(stream))
                {
                    using (MemoryStream ms = new MemoryStream())
                    {
                        // The target extension is matched after stripping leading dots and
                        // lower-casing, so ".JPG" and "jpg" both select JPEG.
                        switch (toExtension.TrimStart('.').ToLower())
                        {
                            case "dib":
                            case "rle":
                            case "bmp":
                                image.Save(ms, ImageFormat.Bmp);
                                break;
                            case "emf":
                                image.Save(ms, ImageFormat.Emf);
                                break;
                            case "gif":
                                image.Save(ms, ImageFormat.Gif);
                                break;
                            case "ico":
                                image.Save(ms, ImageFormat.Icon);
                                break;
                            case "jfif":
                            case "jpeg":
                            case "jpe":
                            case "jpg":
                                // Only the JPEG branch passes the quality value; every other
                                // format is saved with the encoder's defaults.
                                using (EncoderParameters ep = new EncoderParameters())
                                {
                                    ep.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, new long[] { quality });
                                    // The JPEG codec is found by its format GUID rather than by
                                    // its description.
                                    image.Save(ms, ImageCodecInfo.GetImageEncoders().First(m => m.FormatID == ImageFormat.Jpeg.Guid), ep);
                                }
                                break;
                            case "png":
                                image.Save(ms, ImageFormat.Png);
                                break;
                            case "tiff":
                            case "tif":
                                image.Save(ms, ImageFormat.Tiff);
                                break;
                            case "wmf":
                                image.Save(ms, ImageFormat.Wmf);
                                break;
                            default:
                                // Any extension outside these cases throws, e.g. "webp".
                                throw new Exception("无法转换此格式！");
                        }

                        // The encoded bytes are copied out before the streams are disposed.
                        newBytes = ms.ToArray();
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return newBytes;
        }

        /// <summary>
        /// 获取图片的字节数组
        /// </summary>
        /// <param name="image">图片实例</param>
        /// <param name="extension">图片后缀</param>
        /// <param name="quality">图片质量</param>
        /// <returns>图片字节数组</returns>
        public static byte[] ToBytes(this Image image, string extension, int quality)
        {
            byte[] bytes = null;
            try
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    using (EncoderParameters ep = new EncoderParameters())
                    {
                        using (EncoderParameter p = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, new long[] { quality }))
                        {
                            ep.Param[0] = p;
                            ImageCodecInfo[] encoders = ImageCodecInfo.GetImageEncoders();
                            // The encoder whose FormatDescription equals the table value for the
                            // extension is chosen, ignoring case; "tif", for example, selects the
                            // TIFF encoder.
                            ImageCodecInfo encoder = encoders.FirstOrDefault(m => m != null && m.FormatDescription.Equals(ImageHelper.FormatDescription(extension), StringComparison.OrdinalIgnoreCase));
                            image.Save(ms, encoder, ep);
                        }
                    }

                    bytes = ms.ToArray();
                }
                // The passed image is disposed after encoding, so callers give up ownership and
                // must not use it afterwards.
                if (image != null)
                {
                    image.Dispose();
                    // Clearing the parameter only affects this method's copy of the reference; the
                    // caller's variable still points at the disposed image.
                    image = null;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return bytes;
        }

        /// <summary>
        /// 获取图片的字节数组
        /// </summary>
        /// <param name="image">图片实例</param>
        /// <param name="extension">图片后缀</param>
        /// <returns>图片字节数组</returns>
        public static byte[] ToBytes(this Image image, string extension)
        {
            // Uses quality 100 and, like the three-argument form, disposes the image.
            return ToBytes(image, extension, defaultQuality);
        }

        /// <summary>
        /// 获取图像的宽度和高度
        /// </summary>
        /// <param name="base64String">base64编码字符串</param>
        /// <returns>图像的尺寸</returns>
        public static Size GetSize(this string base64String)
        {
            // Accepts a data URI such as data:image/png;base64,... or the shorter image/png;...
            // form and keeps only the payload. Text matching neither form is decoded as plain
            // Base64.
            if (!string.IsNullOrWhiteSpace(base64String) && imageBase64rgx.IsMatch(base64String))
                base64String = imageBase64rgx.Match(base64String).Groups["base64"].Value;
            // Null or blank input gives Size.Empty instead of throwing.
            if (string.IsNullOrWhiteSpace(base64String)) return Size.Empty;
            // Surrounding whitespace is trimmed before decoding, since either the extracted
            // payload or the raw input may carry it.
            base64String = base64String.Trim();
            // Malformed Base64 throws FormatException here, before any image work starts.
            return GetSize(Convert.FromBase64String(base64String));
        }

        /// <summary>
        /// 获取图像的宽度和高度
        /// </summary>
        /// <param name="bytes">图片字节数组</param>
        /// <returns>图像的尺寸</returns>
        public static Size GetSize(this byte[] bytes)
        {
            Size size = Size.Empty;
            // Null or empty arrays give Size.Empty without decoding.
            if (bytes != null && bytes.Length > 0)
            {
                using (MemoryStream ms = new MemoryStream(bytes))
                {
                    size = GetSize(ms);
                }
            }
            return size;
        }

        /// <summary>
        /// 获取图像的宽度和高度
        /// </summary>
        /// <param name="stream">图片流</param>
        /// <returns>图像的尺寸</returns>
        public static Size GetSize(this System.IO.Stream stream)
        {
            Size size = Size.Empty;
            // The image is fully decoded just to read its size and then disposed; the stream
            // itself is not disposed here.
            using (Image image = Image.FromStream(stream))
            {
                size = image.Size;
            }
            return size;
        }

        /// <summary>
        /// 返回所有属性项的字符串
        /// </summary>
        /// <param name="propertyItems">图像中包含的属性项的数组</param>
        private static string GetPropertyItemsString(PropertyItem[] propertyItems)
        {
            // Null or empty arrays give an empty string.
            StringBuilder pisb = new StringBuilder();
            if (propertyItems != null && propertyItems.Length > 0)
            {
                foreach (PropertyItem propertyItem in propertyItems)
                {
                    // Each line holds the property id, two tabs and the raw value decoded as
                    // UTF-8, so binary values come out as unreadable text.
                    pisb.AppendFormat("{0}\t\t{1}", propertyItem.Id, Encoding.UTF8.GetString(propertyItem.Value));
                    pisb.AppendLine();
                }
            }
            // Trim removes the final line break.
            return pisb.ToString().Trim();
        }

        /// <summary>
        /// 获取新的属性项
        /// </summary>
        /// <param name="property">图片属性</param>
        /// <param name="value">属性值</param>
        /// <returns>属性项</returns>
        private static PropertyItem GetPropertyItem(ImageProperty property, string value)
        {
            PropertyItem propertyItem = null;

            // PropertyItem has no public constructor, so the item is taken from the embedded
            // template image decoded from emptyBytes.
            using (MemoryStream ms = new MemoryStream(ImageHelper.emptyBytes))
            {
                // The template is decoded anew on every call, so each call works with a fresh
                // PropertyItem rather than a shared one.
                using (Image img = Image.FromStream(ms))
                {
                    if (img != null)
                    {
                        // If the template already carries this id, that item is reused as is;
                        // otherwise its first item is retargeted to the requested id.
                        if (img.PropertyIdList.Contains((int)property))
                            propertyItem = img.GetPropertyItem((int)property);
                        else
                        {
                            propertyItem = img.PropertyItems.FirstOrDefault(m => m != null);
                            propertyItem.Type = 2;
                            propertyItem.Id = (int)property;
                        }
                    }
                }
            }

            // Blank values leave the borrowed item's original value in place.
            if (propertyItem != null && !string.IsNullOrWhiteSpace(value))
            {
                // The value is stored with a trailing null byte that Len counts, so "abc" gives 4
                // bytes; characters outside ASCII take several UTF-8 bytes each.
                propertyItem.Len = Encoding.UTF8.GetByteCount(value + "\0");
                propertyItem.Value = Encoding.UTF8.GetBytes(value + "\0");
            }

            return propertyItem;
        }

        /// <summary>
        /// 获取图片
        /// </summary>
        /// <param name="bytes">图片字节数组</param>
        /// <returns>图片实例</returns>
        private static Image GetImage(this byte[] bytes)
        {
            Image image = null;
            // Null, empty or 239-byte input gives null instead of an image. The stream is left
            // open, since the image reads from it for as long as it lives.
            if (bytes != null && bytes.Length > 0 && bytes.Length != 239)
            {
                image = Image.FromStream(new MemoryStream(bytes));
            }
            return image;
        }

        /// <summary>
        /// 获取点阵图像
        /// </summary>
        /// <param name="bytes">图片字节数组</param>
        /// <returns>点阵图像实例</returns>
        private static Bitmap GetBitmap(this byte[] bytes)
        {
            Bitmap bitmap = null;
            // Same input rule as GetImage: null, empty or 239-byte input returns null.
            if (bytes != null && bytes.Length > 0 && bytes.Length != 239)
            {
                using (MemoryStream ms = new MemoryStream(bytes))
                {
                    bitmap = new Bitmap(ms);
                }
            }
            return bitmap;
        }

        /// <summary>
        /// 获取空图片的字节数组
        /// </summary>
        /// <returns></returns>
        public static byte[] GetEmptyBytes()
        {
            // Resources are looked up in the assembly that contains ImageHelper.
            Assembly assembly = Assembly.GetExecutingAssembly();
            // The template JPEG is an embedded resource of this assembly; this name must match its
            // manifest resource name exactly.
            using (Stream imgStream = assembly.GetManifestResourceStream("BRINELIO.Common.decoy.jpg"))
            {
                var imgBytes = new byte[imgStream.Length];
                // The array is sized from the resource length and filled from the start. It stays
                // valid after the stream is disposed on return.
                imgStream.Read(imgBytes, 0, imgBytes.Length);
                imgStream.Seek(0, SeekOrigin.Begin);
                return imgBytes;
            }
        }
    }
}
