/*
 * Tests ImageLogic and FileSystem.ConvertToWebPImage on pictures drawn in memory. Each test gets a
 * temporary folder, made in the constructor and deleted with its contents in Dispose. Picture
 * draws either a single colour, which PNG compresses well, or seeded random noise, which favours
 * JPG, and that contrast drives the format-choice test. WebP output is checked by running the
 * dwebp decoder, so dwebp must be on PATH.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using InformationManagerLogic.FileOperations;
using InformationManagerLogic.Images;
using Xunit;

namespace LogicJobs.Tests
{
    /// <summary>
    /// What the image dialog does with a pasted or chosen picture.
    /// </summary>
    public class ImageTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits without dashes, so every test instance gets its own
        /// folder.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "img_" + Guid.NewGuid().ToString("N"));
        private readonly ImageLogic _logic = new ImageLogic();

        public ImageTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// 24-bit RGB. The Random seed 1 makes the noise, and so the encoded sizes, the same on
        /// every run.
        /// </summary>
        private static Bitmap Picture(int width, int height, bool noise)
        {
            var bmp = new Bitmap(width, height, PixelFormat.Format24bppRgb);
            var random = new Random(1);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    bmp.SetPixel(x, y, noise ? Color.FromArgb(random.Next(256), random.Next(256), random.Next(256)) : Color.SteelBlue);
                }
            }
            return bmp;
        }

        [Fact]
        public void NextFileNameSkipsEveryImageExtension()
        {
            // An empty folder gives "1".
            Assert.Equal("1", _logic.GetNextFileName(_folder));
            File.WriteAllText(Path.Combine(_folder, "1.png"), "");
            File.WriteAllText(Path.Combine(_folder, "2.jpeg"), "");
            File.WriteAllText(Path.Combine(_folder, "3.txt"), "");
            // 1.png and 2.jpeg count as taken whatever their extension, but 3.txt does not, so "3"
            // is still free.
            Assert.Equal("3", _logic.GetNextFileName(_folder));
        }

        [Fact]
        public void SaveImageResizesAndWritesPngOrJpg()
        {
            using (Bitmap bmp = Picture(80, 60, false))
            {
                // The aspect ratio is kept: width 80 and height 60 scaled to width 40 gives 40 ×
                // 60 / 80 = 30.
                Assert.Equal(30, _logic.GetYForX(80, 60, 40));
                _logic.SaveImage(bmp, Path.Combine(_folder, "a.png"), new Size(40, 30));
                // The extension picks the format and is matched without regard to case, so ".JPG"
                // gives JPEG.
                _logic.SaveImage(bmp, Path.Combine(_folder, "b.JPG"), new Size(80, 60));
            }

            using (Image png = ImageLogic.LoadImageNoLock(Path.Combine(_folder, "a.png")))
            using (Image jpg = ImageLogic.LoadImageNoLock(Path.Combine(_folder, "b.JPG")))
            {
                Assert.Equal(ImageFormat.Png, png.RawFormat);
                Assert.Equal(new Size(40, 30), png.Size);
                Assert.Equal(ImageFormat.Jpeg, jpg.RawFormat);
                Assert.Equal(new Size(80, 60), jpg.Size);
            }
            // The file is not held open.
            File.Delete(Path.Combine(_folder, "a.png"));
        }

        [Fact]
        public void SaveInfoNamesTheSmallerFormat()
        {
            using (Bitmap flat = Picture(400, 400, false))
            using (Bitmap noise = Picture(400, 400, true))
            {
                // Both pictures go in at the same target size, so only the encoding makes the
                // sizes differ.
                ImageSaveInfo flatInfo = _logic.GetImageSaveInfo(flat, new Size(400, 400));
                ImageSaveInfo noiseInfo = _logic.GetImageSaveInfo(noise, new Size(400, 400));

                Assert.True(flatInfo.PngSize < flatInfo.JpgSize, flatInfo.PngSize + " " + flatInfo.JpgSize);
                Assert.Equal(ImageSaveInfo.EBestFormat.PNG, flatInfo.BestFormat);
                Assert.True(noiseInfo.JpgSize < noiseInfo.PngSize, noiseInfo.PngSize + " " + noiseInfo.JpgSize);
                Assert.Equal(ImageSaveInfo.EBestFormat.JPG, noiseInfo.BestFormat);
            }
            // Equal sizes, and sizes not yet measured, give JPG.
            Assert.Equal(ImageSaveInfo.EBestFormat.JPG, new ImageSaveInfo().BestFormat);
        }

        [Fact]
        public void ConvertToWebPWritesAWebPThatDwebpDecodes()
        {
            string png = Path.Combine(_folder, "photo.png");
            using (Bitmap bmp = Picture(64, 48, true))
            {
                bmp.Save(png, ImageFormat.Png);
            }
            string webp = Path.Combine(_folder, "photo.webp");

            // Converts the PNG written above into a WebP file next to it.
            FileSystem.ConvertToWebPImage(png, webp);

            // dwebp decodes the WebP back into webp + ".png". Standard error is read to the end
            // before WaitForExit, so a full pipe can't block the child process.
            var dwebp = Process.Start(new ProcessStartInfo("dwebp", $"\"{webp}\" -o \"{webp}.png\"")
            {
                UseShellExecute = false,
                RedirectStandardError = true,
            });
            string log = dwebp.StandardError.ReadToEnd();
            dwebp.WaitForExit();
            Assert.True(dwebp.ExitCode == 0, log);
            using (Image decoded = ImageLogic.LoadImageNoLock(webp + ".png"))
            {
                // The decoded size matches the 64 × 48 source, so the conversion kept the
                // dimensions.
                Assert.Equal(new Size(64, 48), decoded.Size);
            }

            // A file that is no image is left alone.
            string text = Path.Combine(_folder, "notes.txt");
            File.WriteAllText(text, "x");
            // Given a file that can't be read as an image, no output file is written.
            FileSystem.ConvertToWebPImage(text, Path.Combine(_folder, "notes.webp"));
            Assert.False(File.Exists(Path.Combine(_folder, "notes.webp")));
        }
    }
}
