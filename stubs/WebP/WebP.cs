// Stand-in for WebPWrapper.WebP (the WebPWrapper library), with only the members the logic
// library calls. It encodes through libwebp (Debian package libwebp7).
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace WebPWrapper
{
    public sealed class WebP : IDisposable
    {
        private const string LibWebP = "libwebp.so.7";

        [DllImport(LibWebP)]
        private static extern UIntPtr WebPEncodeBGR(IntPtr bgr, int width, int height, int stride, float quality, out IntPtr output);

        [DllImport(LibWebP)]
        private static extern UIntPtr WebPEncodeBGRA(IntPtr bgra, int width, int height, int stride, float quality, out IntPtr output);

        [DllImport(LibWebP)]
        private static extern void WebPFree(IntPtr memory);

        /// <summary>
        /// Encodes the bitmap as lossy WebP; quality runs from 0 (smallest) to 100 (best).
        /// </summary>
        public byte[] EncodeLossy(Bitmap bmp, int quality = 75)
        {
            if (bmp == null)
            {
                throw new ArgumentNullException(nameof(bmp));
            }
            if (quality < 0 || quality > 100)
            {
                throw new ArgumentOutOfRangeException(nameof(quality), "The quality must lie between 0 and 100.");
            }
            if (bmp.Width == 0 || bmp.Height == 0)
            {
                throw new ArgumentException("The bitmap has no pixels.", nameof(bmp));
            }

            // 24 bpp RGB lies in memory as B,G,R and 32 bpp ARGB as B,G,R,A; any other format is
            // converted to 32 bpp ARGB first.
            bool bgr = bmp.PixelFormat == PixelFormat.Format24bppRgb;
            Bitmap source = bmp;
            if (!bgr && bmp.PixelFormat != PixelFormat.Format32bppArgb)
            {
                source = new Bitmap(bmp.Width, bmp.Height, PixelFormat.Format32bppArgb);
                using (Graphics g = Graphics.FromImage(source))
                {
                    g.DrawImage(bmp, new Rectangle(0, 0, bmp.Width, bmp.Height));
                }
            }

            try
            {
                BitmapData data = source.LockBits(new Rectangle(0, 0, source.Width, source.Height), ImageLockMode.ReadOnly, source.PixelFormat);
                IntPtr output = IntPtr.Zero;
                try
                {
                    UIntPtr size = bgr
                        ? WebPEncodeBGR(data.Scan0, data.Width, data.Height, data.Stride, quality, out output)
                        : WebPEncodeBGRA(data.Scan0, data.Width, data.Height, data.Stride, quality, out output);
                    if (size == UIntPtr.Zero || output == IntPtr.Zero)
                    {
                        throw new InvalidOperationException("libwebp could not encode the image.");
                    }
                    byte[] result = new byte[(int)size.ToUInt64()];
                    Marshal.Copy(output, result, 0, result.Length);
                    return result;
                }
                finally
                {
                    if (output != IntPtr.Zero)
                    {
                        WebPFree(output);
                    }
                    source.UnlockBits(data);
                }
            }
            finally
            {
                if (!ReferenceEquals(source, bmp))
                {
                    source.Dispose();
                }
            }
        }

        public void Dispose()
        {
        }
    }
}
