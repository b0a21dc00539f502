/*
 * Image helpers for picking numbered file names, resizing with System.Drawing, comparing JPEG and
 * PNG sizes and loading files into memory. ImageSaveInfo carries the size comparison from
 * GetImageSaveInfo back to the caller. The load methods read the whole file first, so the file on
 * disk is not held open.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Media.Imaging;
using InformationManagerLogic.Model;

namespace InformationManagerLogic.Images
{
    // ReSharper disable once InconsistentNaming
    public class ImageLogic
    {
        /// <summary>
        /// Scales y by the same ratio as x, e.g. x 800, y 600 and newX 400 give 300. The result is
        /// rounded by Convert.ToInt32, and an x of 0 makes the conversion throw an
        /// OverflowException.
        /// </summary>
        public int GetYForX(int x, int y, int newX)
        {
            var ratio = Convert.ToDouble(y) / Convert.ToDouble(x);
            return Convert.ToInt32(newX * ratio);
        }

        /// <summary>
        /// Returns the lowest number from 1 up for which no file of that name with any extension in
        /// Consts.IMAGE_FILES exists, without an extension. With only 1.png and 2.jpg present it
        /// returns "3"; with only 2.png it returns "1".
        /// </summary>
        public string GetNextFileName(string folder)
        {
            var fileNumber = 1;
            var run = true;
            while (run)
            {
                var f = Path.Combine(folder, fileNumber.ToString());
                if (ExistsImageFile(f))
                {
                    fileNumber++;
                    continue;
                }

                run = false;
            }

            return fileNumber.ToString();
        }

        private bool ExistsImageFile(string f)
        {
            foreach (var e in Consts.IMAGE_FILES)
            {
                if (File.Exists(Path.ChangeExtension(f, e))) return true;
            }

            return false;
        }

        /// <summary>
        /// Resizes only when the size differs, stretching to sz. Only .png and .jpg names (any
        /// case) are written, so ".jpeg" or any other extension saves nothing.
        /// </summary>
        public void SaveImage(Image img, string fileName, Size sz)
        {
            Image resizedImage = null;
            if (img.Width != sz.Width || img.Height != sz.Height)
            {
                img = resizedImage = ResizeImage(img, sz);
            }

            if (Path.GetExtension(fileName).Equals(".png", StringComparison.InvariantCultureIgnoreCase))
            {
                img.Save(fileName, System.Drawing.Imaging.ImageFormat.Png);
            }

            if (Path.GetExtension(fileName).Equals(".jpg", StringComparison.InvariantCultureIgnoreCase))
            {
                img.Save(fileName, System.Drawing.Imaging.ImageFormat.Jpeg);
            }

            // Only the copy made here is released; the caller's image stays open.
            resizedImage?.Dispose();
        }

        /// <summary>
        /// Both sizes are measured on the same resized image, so the comparison reflects the target
        /// size. Sizes are whole kB, truncated. The resized bitmap is disposed before returning.
        /// </summary>
        public ImageSaveInfo GetImageSaveInfo(Image img, Size sz)
        {
            var imageSaveInfo = new ImageSaveInfo();
            var resizedImage = ResizeImage(img, sz);
            // The initial capacity is only a hint taken from the original dimensions; the stream
            // grows if the encoded data is larger.
            using (var stream = new MemoryStream(img.Width * img.Height * 64))
            {
                resizedImage.Save(stream, System.Drawing.Imaging.ImageFormat.Jpeg);
                imageSaveInfo.JpgSize = stream.Length / 1024;
            }

            using (var stream = new MemoryStream(img.Width * img.Height * 64))
            {
                resizedImage.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                imageSaveInfo.PngSize = stream.Length / 1024;
            }

            resizedImage.Dispose();
            return imageSaveInfo;
        }

        /// <summary>
        /// Stretches to the exact size without keeping the aspect ratio; the caller owns and must
        /// dispose the new bitmap.
        /// </summary>
        public Image ResizeImage(Image imgToResize, Size size)
        {
            return new Bitmap(imgToResize, size);
        }

        public static Image LoadImageNoLock(string path)
        {
            var bs = File.ReadAllBytes(path);
            // The stream is left open because GDI+ needs it for the lifetime of the returned
            // Image.
            var ms = new MemoryStream(bs);
            Image img = Image.FromStream(ms);
            return img;
        }

        public static BitmapSource LoadImageSource(string path)
        {
            // Bytes are read up front, so the image decodes from memory rather than from the file.
            var ms = new MemoryStream(File.ReadAllBytes(path));
            var image = new BitmapImage();
            image.BeginInit();
            image.StreamSource = ms;
            image.EndInit();

            return image;
        }
    }
}
