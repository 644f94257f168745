/*
 * Saves a small bitmap as a temporary PNG, passes it to SaveCompressed with output names of
 * different extensions, and checks the leading bytes of each output against the bytes expected for
 * that name. Each case also requires that the temporary input is gone afterwards.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

using Xunit;

using Helpers;

namespace Helpers.Tests
{
    public class ImageCompressorTests
    {
        [Fact]
        public void SaveCompressedPicksTheFormatFromTheNameAndDeletesTheTempFile()
        {
            IImageCompressor compressor = new ImageCompressor();
            // The upper-case JPG case expects the same leading bytes as the lower-case jpeg one,
            // so the extension check is expected to ignore case.
            var cases = new[]
            {
                new { Name = "out.tif", Magic = new byte[] { 0x49, 0x49, 0x2A, 0x00 } },
                new { Name = "out.jpeg", Magic = new byte[] { 0xFF, 0xD8 } },
                new { Name = "out.JPG", Magic = new byte[] { 0xFF, 0xD8 } },
                new { Name = "out.png", Magic = new byte[] { 0x89, 0x50, 0x4E, 0x47 } },
                new { Name = "out.gif", Magic = new byte[] { 0x47, 0x49, 0x46, 0x38 } },
                new { Name = "out.img", Magic = new byte[] { 0x42, 0x4D } },
            };
            // A fresh random folder keeps these files apart from other runs and from each other's
            // leftovers.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);

            foreach (var c in cases)
            {
                // The input is written again on every pass because each call is expected to delete
                // it, as asserted below.
                string tmpPath = Path.Combine(folder, "tmp.png");
                using (Bitmap bmp = new Bitmap(4, 4))
                {
                    bmp.SetPixel(1, 1, Color.Red);
                    bmp.Save(tmpPath, ImageFormat.Png);
                }
                string newName = Path.Combine(folder, c.Name);

                compressor.SaveCompressed(tmpPath, newName);

                Assert.Equal(c.Magic, File.ReadAllBytes(newName).Take(c.Magic.Length).ToArray());
                Assert.False(File.Exists(tmpPath));
            }
        }
    }
}
