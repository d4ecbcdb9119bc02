/*
 * Turns a bitmap, given as a file or already loaded, into the pixel bytes of its BMP encoding
 * together with its width, height and bit depth, or into a complete BMP file in memory. The file
 * overload opens the image and passes it to the Bitmap overload. That overload encodes the image
 * twice as BMP: first as a 1x1 copy to learn the header length, then in full, keeping only the
 * bytes after that header. Both overloads return 0 on success and -1 on any exception.
 */
using System;
using System.Drawing;
using System.IO;

namespace VELSATO.Imaging
{
    class BitmapReader
    {
        /// <summary>
        /// Returns -1 also when the file cannot be opened or decoded; the bitmap is disposed before
        /// the result is returned.
        /// </summary>
        public static int ReadBmp2ByteArray(string strFileName, ref byte[] bData, ref int iImageWidth, ref int iImageHeight, ref int iBitsPerPixel)
        {
            try
            {
                using (Bitmap bmpInput = new Bitmap(strFileName))
                {
                    return ReadBmp2ByteArray(bmpInput, ref bData, ref iImageWidth, ref iImageHeight, ref iBitsPerPixel);
                }
            }
            catch
            {
                return -1;
            }
        }
        /// <summary>
        /// Unlike ReadBmp2ByteArray, this keeps the BMP headers in front of the pixel data.
        /// </summary>
        public static byte[] BitmapToByteArray(Image imageIn)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            imageIn.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
            return ms.ToArray();
        }

        private static Bitmap rotateImage(Bitmap b, float angle)
        {
            Bitmap returnBitmap = new Bitmap(b.Width, b.Height);
            Graphics g = Graphics.FromImage(returnBitmap);

            // Moving the origin to the centre, rotating, then moving it back turns the image about
            // its centre; the canvas keeps the source size, so corners turned outside it are cut
            // off.
            g.TranslateTransform((float)b.Width / 2, (float)b.Height / 2);
            g.RotateTransform(angle);
            g.TranslateTransform(-(float)b.Width / 2, -(float)b.Height / 2);
            g.DrawImage(b, new Point(0, 0));
            return returnBitmap;
        }

        public static int ReadBmp2ByteArray(Bitmap bmpInput, ref byte[] bData, ref int iImageWidth, ref int iImageHeight, ref int iBitsPerPixel)
        {
            try
            {
                iImageWidth = bmpInput.Width;
                iImageHeight = bmpInput.Height;

                // A 1x1 copy in the same pixel format gives the header length: the pixel data
                // offset that its file header holds (Mono does not pad that file's one row).
                Bitmap tempBitmap = bmpInput.Clone(new Rectangle(0, 0, 1, 1), bmpInput.PixelFormat);
                MemoryStream tempStream = new MemoryStream();

                tempBitmap.Save(tempStream, System.Drawing.Imaging.ImageFormat.Bmp);
                // Bytes 10 to 13 of a BMP file header hold the offset at which the pixel data
                // starts.
                int iHeaderSize = BitConverter.ToInt32(tempStream.GetBuffer(), 10);
                tempStream.Close();
                tempStream.Dispose();
                tempBitmap.Dispose();

                tempStream = new MemoryStream();
                bmpInput.Save(tempStream, System.Drawing.Imaging.ImageFormat.Bmp);

                // Everything after the header is the pixel data as the BMP encoder wrote it, with
                // each row padded to a multiple of four bytes.
                bData = new byte[tempStream.Length - iHeaderSize];
                tempStream.Position = iHeaderSize;

                tempStream.Read(bData, 0, (int)(tempStream.Length - iHeaderSize));

                // The bit depth of the pixel format, e.g. 24 for 24-bit RGB and 1 for 1-bit.
                iBitsPerPixel = Image.GetPixelFormatSize(bmpInput.PixelFormat);

                tempStream.Close();
                tempStream.Dispose();

                return 0;
            }
            catch
            {
                return -1;
            }
        }
    }
}
