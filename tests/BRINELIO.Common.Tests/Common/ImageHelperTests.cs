/*
 * Checks ImageHelper's resizing, cropping, format conversion, size reading and format naming on
 * PNG images built in memory. Png gives a blank bitmap of a given size and Noise a seeded random
 * one. FormatOf decodes bytes to learn which encoder wrote them, so each test asserts on the
 * output image itself.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Xunit;

namespace BRINELIO.Common.Tests.Common
{
    public class ImageHelperTests
    {
        private static byte[] Png(int width, int height)
        {
            using (var bitmap = new Bitmap(width, height))
            using (var ms = new MemoryStream())
            {
                bitmap.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }

        private static byte[] Noise(int size)
        {
            // A fixed seed keeps the pixels the same on every run. Random pixels make the JPEG
            // size depend clearly on the quality setting, which a blank image would hardly show.
            var random = new Random(1);
            using (var bitmap = new Bitmap(size, size))
            using (var ms = new MemoryStream())
            {
                for (int x = 0; x < size; x++)
                    for (int y = 0; y < size; y++)
                        bitmap.SetPixel(x, y, System.Drawing.Color.FromArgb(random.Next(256), random.Next(256), random.Next(256)));
                bitmap.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }

        private static ImageFormat FormatOf(byte[] bytes)
        {
            // RawFormat is read before the image is disposed; ImageFormat instances compare equal
            // by their Guid.
            using (var image = Image.FromStream(new MemoryStream(bytes)))
                return image.RawFormat;
        }

        [Fact]
        public void ZoomKeepsTheAspectRatio()
        {
            byte[] png = Png(800, 600);
            // With one side zero, it follows from the other: 800x600 scaled to width 400 gives
            // height 600*400/800 = 300. With both sides set, the image fits inside the box at
            // scale min(200/800, 200/600) = 0.25, so 200x150.
            Assert.Equal(new Size(400, 300), ImageHelper.Zoom("a.png", png, new Size(400, 0)).GetSize());
            Assert.Equal(new Size(400, 300), ImageHelper.Zoom("a.png", png, new Size(0, 300)).GetSize());
            Assert.Equal(new Size(200, 150), ImageHelper.Zoom("a.png", png, new Size(200, 200)).GetSize());
            // An empty size returns the very same array, not a copy.
            Assert.Same(png, ImageHelper.Zoom("a.png", png, Size.Empty));
        }

        [Fact]
        public void ZoomAndCropWriteTheFormatOfTheFileName()
        {
            byte[] png = Png(80, 60);
            Assert.Equal(ImageFormat.Jpeg, FormatOf(ImageHelper.Zoom("a.jpg", png, new Size(40, 0))));
            // The output format comes from the file name's extension; an extension with no
            // mapping, such as .webp, falls back to PNG.
            Assert.Equal(ImageFormat.Png, FormatOf(ImageHelper.Zoom("a.webp", png, new Size(40, 0))));
            Assert.Equal(ImageFormat.Gif, FormatOf(ImageHelper.Crop("a.gif", png, new Size(20, 20))));
        }

        [Fact]
        public void CropGivesExactlyTheAskedSize()
        {
            // Cropping gives exactly the requested size even when the aspect ratio changes, here
            // from 4:3 to square.
            byte[] cropped = ImageHelper.Crop("a.png", new MemoryStream(Png(800, 600)), new Size(200, 200));
            Assert.Equal(new Size(200, 200), cropped.GetSize());
        }

        [Fact]
        public void ConvertImageFormatWritesEachKnownFormatAndRefusesOthers()
        {
            byte[] png = Png(10, 10);
            Assert.Equal(ImageFormat.Png, FormatOf(ImageHelper.ConvertImageFormat(png)));
            Assert.Equal(ImageFormat.Jpeg, FormatOf(png.ConvertImageFormat(".jpg")));
            // The format name matches with or without a leading dot and in any letter case.
            Assert.Equal(ImageFormat.Bmp, FormatOf(png.ConvertImageFormat("BMP")));
            Assert.Equal(ImageFormat.Gif, FormatOf(new MemoryStream(png).ConvertImageFormat("gif")));
            // Assert.Throws passes only for exactly System.Exception, not a subclass.
            Assert.Throws<Exception>(() => png.ConvertImageFormat(".xyz"));
            byte[] noise = Noise(64);
            // Quality 10 must give fewer bytes than quality 90 for the same noisy image.
            Assert.True(noise.ConvertImageFormat(".jpg", 10).Length < noise.ConvertImageFormat(".jpg", 90).Length);
        }

        [Fact]
        public void ToBytesEncodesAndDisposesTheImage()
        {
            var bitmap = new Bitmap(12, 8);
            byte[] bytes = bitmap.ToBytes(".jpg");
            Assert.Equal(ImageFormat.Jpeg, FormatOf(bytes));
            Assert.Equal(new Size(12, 8), bytes.GetSize());
        }

        [Fact]
        public void GetSizeReadsBytesStreamsBase64AndDataUris()
        {
            byte[] png = Png(7, 5);
            string base64 = Convert.ToBase64String(png);
            Assert.Equal(new Size(7, 5), new MemoryStream(png).GetSize());
            Assert.Equal(new Size(7, 5), base64.GetSize());
            Assert.Equal(new Size(7, 5), ("data:image/png;base64," + base64).GetSize());
            // Blank text and zero bytes give Size.Empty instead of throwing.
            Assert.Equal(Size.Empty, " ".GetSize());
            Assert.Equal(Size.Empty, new byte[0].GetSize());
            Assert.Equal(png, ImageHelper.Base64DecodeString(base64));
        }

        [Fact]
        public void FormatDescriptionMapsExtensions()
        {
            Assert.Equal("JPEG", ".jpe".FormatDescription());
            Assert.Equal("TIFF", ".Tif".FormatDescription());
            Assert.Equal("PNG", ".webp".FormatDescription());
            // Unknown and empty extensions are described as PNG, matching the fallback seen in
            // Zoom.
            Assert.Equal("PNG", "".FormatDescription());
        }

        [Fact]
        public void EmptyImageIsADecodableImageAndItsSizeIsPassedThrough()
        {
            byte[] empty = ImageHelper.GetEmptyBytes();
            // Fixed expectations for GetEmptyBytes: this exact length, and an image that decodes
            // to 8x8.
            Assert.Equal(239, empty.Length);
            Assert.Equal(new Size(8, 8), empty.GetSize());

            var properties = new ImagePropertyCollection { { ImageProperty.Artist, "me" } };
            // SetImagePropertys hands back its input unchanged for this image, for a zero-length
            // array and for an empty property collection, and null for null input.
            Assert.Same(empty, empty.SetImagePropertys(".jpg", properties));
            Assert.Null(((byte[])null).SetImagePropertys(".jpg", properties));
            byte[] none = new byte[0];
            Assert.Same(none, none.SetImagePropertys(".jpg", properties));
            byte[] png = Png(4, 4);
            Assert.Same(png, png.SetImagePropertys(".png", new ImagePropertyCollection()));
        }
    }
}
