/*
 * Turns a Bitmap, or an image file loaded into one, into the BMP pixel bytes that follow the file
 * header, and reports the image's width, height and bits per pixel. The header length is measured
 * by saving a 1x1 clone in the same pixel format, and that many bytes are then skipped in a full
 * BMP save of the input. Errors are caught and returned as -1; success gives 0.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Security.Cryptography;

// Techniken zum Speichern und Laden von Bitmaps


namespace VELSATO.Imaging { 
  
  class BitmapReader {

    /// <summary>
    /// The loaded Bitmap is disposed after the Bitmap overload has run; a file that fails to load
    /// also gives -1.
    /// </summary>
    public static int ReadBmp2ByteArray(string strFileName, ref byte[] bData, ref int iImageWidth, ref int iImageHeight, ref int iBitsPerPixel) {
      try {
        using (Bitmap bmpInput = new Bitmap(strFileName)) {
          int iStatus = ReadBmp2ByteArray(bmpInput, ref bData, ref iImageWidth, ref iImageHeight, ref iBitsPerPixel);

          return iStatus;
        }
      }
      catch {
        return -1;
      }
    }

    /// <summary>
    /// Saves the whole image as BMP, header included, and returns those bytes.
    /// </summary>
    public static byte[] BitmapToByteArray(System.Drawing.Image imageIn) {
      System.IO.MemoryStream ms = new System.IO.MemoryStream();
      imageIn.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
      return ms.ToArray();
    }


    /// <summary>
    /// Shifts the origin to the centre, rotates, shifts back and then draws, so the image turns
    /// about its middle; the result keeps the source size, so rotated corners fall outside it.
    /// </summary>
    private static Bitmap rotateImage(Bitmap b, float angle) {

      Bitmap returnBitmap = new Bitmap(b.Width, b.Height);
      Graphics g = Graphics.FromImage(returnBitmap);

      g.TranslateTransform((float)b.Width / 2, (float)b.Height / 2);
      g.RotateTransform(angle);
      g.TranslateTransform(-(float)b.Width / 2, -(float)b.Height / 2);
      g.DrawImage(b, new Point(0, 0));

      return returnBitmap;
    }




    public static int ReadBmp2ByteArray(Bitmap bmpInput, ref byte[] bData, ref int iImageWidth, ref int iImageHeight, ref int iBitsPerPixel) {
      try {
        iImageWidth = bmpInput.Width;
        iImageHeight = bmpInput.Height;
        Bitmap bmpMini = bmpInput.Clone(new Rectangle(0, 0, 1, 1), bmpInput.PixelFormat);

        MemoryStream msMini = new MemoryStream();
        bmpMini.Save(msMini, ImageFormat.Bmp);
        // In BMP each pixel row is padded to a multiple of 4 bytes, so a 1x1 image at up to 32
        // bits per pixel saves as the header plus 4 bytes; subtracting 4 leaves the header length.
        int iHeaderLen = (int)(msMini.Length - 4);
        msMini.Close();
        msMini.Dispose();
        bmpMini.Dispose();

        MemoryStream ms = new MemoryStream();
        bmpInput.Save(ms, ImageFormat.Bmp);


        bData = new byte[ms.Length - iHeaderLen];

        // Reading starts past the header, so bData holds only the pixel rows in BMP order.
        ms.Position = iHeaderLen;
        ms.Read(bData, 0, (int)(ms.Length - iHeaderLen));


        // The bit depth of the pixel format, e.g. 24 for 24-bit RGB.
        iBitsPerPixel = Image.GetPixelFormatSize(bmpInput.PixelFormat);

        ms.Close();
        ms.Dispose();

        return 0;
      }
      catch {
        return -1;
      }
    }

  }
}
