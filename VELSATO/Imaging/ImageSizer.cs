using System;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace VELSATO.Imaging
{
    internal class ImageSizer
    {
        public ImageSizer()
        { 
        }

        /// <summary>
        /// Resize per pixel
        /// </summary>
        /// <param name="bmpOrg"></param>
        /// <param name="iMaxHeight"></param>
        /// <param name="iMaxWidth"></param>
        /// <returns></returns>
        public static Bitmap ZoomImageBySize(Bitmap bmpOrg, int iMaxHeight, int iMaxWidth)
        {
            Size SizeNew = new Size();

            // Any failure, including a zero limit that gives an infinite factor or a null source,
            // ends in the catch and returns a blank 1x1 Bitmap, the smallest GDI+ makes, instead of throwing.
            try
            {
                // Both factors are source size over the limit, so the larger one marks the side
                // that overflows most; dividing both sides by it keeps the aspect ratio and fits
                // the box. Example: 800x400 into 200x200 gives wFak 4 and hFak 2, so the result is
                // 200x100.
                double wFak = (double)bmpOrg.Width / iMaxWidth;
                double hFak = (double)bmpOrg.Height / iMaxHeight;

                // On a tie the else branch runs with the same factor, so the result is identical
                // either way.
                if (wFak > hFak)//Was Higher then the Heigh
                {
                    // The casts truncate, so a side may come out one pixel short of the exact
                    // ratio; a side that truncates to zero makes the Bitmap constructor throw and
                    // the catch path runs.
                    SizeNew.Width = (int)(bmpOrg.Width / wFak);
                    SizeNew.Height = (int)(bmpOrg.Height / wFak);
                }
                else // The Correction is made according to he original Heigh
                {
                    SizeNew.Width = (int)(bmpOrg.Width / hFak);
                    SizeNew.Height = (int)(bmpOrg.Height / hFak);
                }

                Image Imgbmp = bmpOrg;
                // The target is always 24 bpp RGB, so any alpha channel in the source is dropped.
                Bitmap bitmap = new Bitmap(SizeNew.Width, SizeNew.Height, PixelFormat.Format24bppRgb);
                // Copying the source DPI keeps the printed physical size proportional to the pixel
                // size.
                bitmap.SetResolution(Imgbmp.HorizontalResolution, Imgbmp.VerticalResolution); //Tries to change resolution from the empty bitmap to be greater or egual then the original (or the printer).

                Graphics graphics = Graphics.FromImage(bitmap);
                // Nearest neighbour copies whole pixels without blending, which keeps hard edges
                // on monochrome print images.
                graphics.InterpolationMode = InterpolationMode.NearestNeighbor; //A pixel for one pixel
                graphics.DrawImage(Imgbmp,0,0,SizeNew.Width,SizeNew.Height);
                // The Graphics is disposed before returning so the bitmap is no longer locked for
                // drawing; the caller owns the returned bitmap.
                graphics.Dispose();

                return bitmap;
            }
            catch
            {
                Bitmap empty = new Bitmap(1, 1);
                return empty;
            }

        }//ZoomImageBySize(Bitmap bmpOrg, int iMaxHeight, int iMaxWidth)

        /// <summary>
        /// Unlike ZoomImageBySize, this scales by the larger of the two factors, so the result
        /// covers the whole box and one side may exceed its limit. Example: 100x50 into 200x200
        /// gives factors 2 and 4, so the result is 400x200.
        /// </summary>
        public static Bitmap ZoomImageToMinSize(Bitmap bmpOrg, int iMaxHeight, int iMaxWidth)
        {
            Size SizeNew = new Size();

            try
            {
                // The factors here are limit over source, the inverse of ZoomImageBySize, which is
                // why the larger one is picked to grow.
                double wFak = (double)iMaxWidth / bmpOrg.Width;
                double hFak = (double)iMaxHeight / bmpOrg.Height;

                if (wFak > hFak)//Was Higher then the Heigh
                {
                    SizeNew.Width = (int)(bmpOrg.Width * wFak);
                    SizeNew.Height = (int)(bmpOrg.Height * wFak);
                }
                else // The Correction is made according to he original Heigh
                {
                    SizeNew.Width = (int)(bmpOrg.Width * hFak);
                    SizeNew.Height = (int)(bmpOrg.Height * hFak);
                }

                Image Imgbmp = bmpOrg;
                Bitmap bitmap = new Bitmap(SizeNew.Width, SizeNew.Height, PixelFormat.Format24bppRgb);
                bitmap.SetResolution(Imgbmp.HorizontalResolution, Imgbmp.VerticalResolution); //Tries to change resolution from the empty bitmap to be greater or egual then the original (or the printer).

                Graphics graphics = Graphics.FromImage(bitmap);
                graphics.InterpolationMode = InterpolationMode.NearestNeighbor; //A pixel for one pixel
                // The image is drawn two pixels larger than the target so that truncation and edge
                // sampling leave no blank row or column at the right and bottom edges; the
                // overflow is clipped.
                graphics.DrawImage(Imgbmp, 0, 0, SizeNew.Width + 2, SizeNew.Height + 2);
                graphics.Dispose();

                return bitmap;
            }
            catch
            {
                Bitmap empty = new Bitmap(1, 1);
                return empty;
            }

        }//ZoomImageToMinSize(Bitmap bmpOrg, int iMaxHeight, int iMaxWidth)
        /// <summary>
        /// Resize per pixel
        /// </summary>
        /// <param name="strSource"></param>
        /// <param name="strTarget"></param>
        /// <param name="iMaxHeight"></param>
        /// <param name="iMaxWidth"></param>
        /// <param name="ifSaveType"></param>
        /// <returns></returns>
        public static bool ZoomImageBySize(String strSource, string strTarget, int iMaxHeight, int iMaxWidth, ImageFormat ifSaveType)
        {
            // bError collects every failure; the method returns its negation, so true means the
            // file was written.
            bool bError = false;
            Size SizeNew = new Size();

            try
            {
                Bitmap bmpOrg;

                // A missing source file is not an exception here: it sets bError and every later
                // step is skipped.
                if (File.Exists(strSource))//Load the a picture
                {
                    bmpOrg = new Bitmap(strSource);
                }
                else//Makes an empty Picture
                {
                    bmpOrg = new Bitmap(0, 0);
                    bError = true;
                }

                if (!bError) //Make the new size
                {
                    double wFak = (double)bmpOrg.Width / iMaxWidth;
                    double hFak = (double)bmpOrg.Height / iMaxHeight;

                    if (wFak > hFak)//Was Higher then the Heigh
                    {
                        SizeNew.Width = (int)(bmpOrg.Width / wFak);
                        SizeNew.Height = (int)(bmpOrg.Height / wFak);
                    }
                    else // The Correction is made according to he original Heigh
                    {
                        SizeNew.Width = (int)(bmpOrg.Width / hFak);
                        SizeNew.Height = (int)(bmpOrg.Height / hFak);
                    }
                }

                if (!bError) //Resize the imaging
                {
                    Image Imgbmp = bmpOrg;
                    // This overload scales with the Bitmap(Image, Size) constructor, so the
                    // default interpolation and pixel format of that constructor apply instead of
                    // the nearest neighbour drawing used elsewhere.
                    Bitmap bitmap = new Bitmap(Imgbmp, SizeNew);
                    bmpOrg.Dispose();

                    //Save the new picture
                    if (Directory.Exists(Path.GetDirectoryName(strTarget)))
                    {
                        string strFileName = Path.GetFileNameWithoutExtension(strTarget);
                        string strFileExtension = GetFileExtensionToString(ifSaveType); ;
                        string strPath = Path.GetDirectoryName(strTarget);
                        bitmap.Save(strPath + "\\" + strFileName + strFileExtension, ifSaveType);
                    }
                    else
                    {
                        bError = true;//The Directory doesn't exists
                    }
                    bitmap.Dispose();
                }
            }
            catch
            {
                bError = true;
            }

            return !bError;

        }//ZoomImageBySize(String strSource, string strTarget, int iMaxHeight, int iMaxWidth, ImageFormat ifSaveType)
        /// <summary>
        /// Complete resize
        /// </summary>
        /// <param name="strSource"></param>
        /// <param name="strTarget"></param>
        /// <param name="iMaxHeight"></param>
        /// <param name="iMaxWidth"></param>
        /// <returns></returns>
        public static bool ZoomImageBySize(String strSource, string strTarget, int iMaxHeight, int iMaxWidth)
        {
            bool bError = false;
            Size SizeNew = new Size();

            try
            {
                Bitmap bmpOrg;

                if (File.Exists(strSource))//Load the a picture
                {
                    bmpOrg = new Bitmap(strSource);
                }
                else//Makes an empty Picture
                {
                    bmpOrg = new Bitmap(0, 0);
                    bError = true;
                }

                if (!bError) //Make the new size
                {
                    double wFak = (double)bmpOrg.Width / iMaxWidth;
                    double hFak = (double)bmpOrg.Height / iMaxHeight;

                    if (wFak > hFak)//Was Higher then the Heigh
                    {
                        SizeNew.Width = (int)(bmpOrg.Width / wFak);
                        SizeNew.Height = (int)(bmpOrg.Height / wFak);
                    }
                    else // The Correction is made according to he original Heigh
                    {
                        SizeNew.Width = (int)(bmpOrg.Width / hFak);
                        SizeNew.Height = (int)(bmpOrg.Height / hFak);
                    }


                }

                if (!bError) //Resize the imaging
                {
                    Image Imgbmp = bmpOrg;
                    Bitmap bitmap = new Bitmap(SizeNew.Width, SizeNew.Height, PixelFormat.Format24bppRgb);
                    bitmap.SetResolution(Imgbmp.HorizontalResolution, Imgbmp.VerticalResolution); //Tries to change resolution from the empty bitmap to be greater or egual then the original (or the printer).

                    Graphics graphics = Graphics.FromImage(bitmap);
                    graphics.InterpolationMode = InterpolationMode.NearestNeighbor; //A pixel for one pixel
                    // Drawing from -1,-1 with one extra pixel shifts the image by one pixel so the
                    // sampled edge fills the border without changing the aspect ratio.
                    graphics.DrawImage(Imgbmp, -1, -1, SizeNew.Width + 1, SizeNew.Height + 1);//To Avoid any lateral blank spot decrease in 1, increase in 2, this allows to maintain the ratio between width and height, and avoid the blank spot in the this resize.
                    graphics.Dispose();
                    ImageFormat ifRawFormat = bmpOrg.RawFormat;
                    bmpOrg.Dispose();

                    //Save the new picture
                    if (Directory.Exists(Path.GetDirectoryName(strTarget)))
                    {
                        string strFileName = Path.GetFileNameWithoutExtension(strTarget);
                        string strFileExtension = Path.GetExtension(strSource);
                        string strPath = Path.GetDirectoryName(strTarget);
                        // RawFormat is read from the loaded source, so the output encoder matches
                        // the input file type.
                        bitmap.Save(strPath + "\\" + strFileName + strFileExtension, ifRawFormat);
                    }
                    else
                    {
                        bError = true;//The Directory doesn't exists
                    }
                    bitmap.Dispose();
                }
            }
            catch
            {
                bError = true;
            }

            return !bError;

        }//ZoomImageBySize(String strSource, string strTarget, int iMaxHeight, int iMaxWidth)


        /// <summary>
        /// Resize
        /// </summary>
        /// <param name="bmpOrg"></param>
        /// <param name="iNewHeight"></param>
        /// <param name="iNewWidth"></param>
        /// <returns></returns>
        public static Bitmap ResizeImageBySize(Bitmap bmpOrg, int iNewHeight, int iNewWidth)
        {
            Size SizeNew;
            Image Imgbmp;
            Bitmap bitmap;

            try
            {
                SizeNew = new Size(iNewWidth, iNewHeight);
                Imgbmp = bmpOrg;
                bitmap = new Bitmap(Imgbmp, SizeNew);
                return bitmap;
            }
            catch
            {
                bitmap = (new Bitmap(1, 1));
                return bitmap;
            }
        }//ResizeImageBySize(Bitmap bmpOrg, int iNewHeight, int iNewWidth)
        /// <summary>
        /// Resize and Save to a file
        /// </summary>
        /// <param name="bmpOrg"></param>
        /// <param name="iNewHeight"></param>
        /// <param name="iNewWidth"></param>
        /// <param name="strFilename"></param>
        /// <param name="ifSaveType"></param>
        /// <returns></returns>
        public static bool ResizeImageBySize(Bitmap bmpOrg, int iNewHeight, int iNewWidth, String strFilename, ImageFormat ifSaveType)
        {
            Size SizeNew;
            Image Imgbmp;
            Bitmap bitmap;

            try
            {
                SizeNew = new Size(iNewWidth, iNewHeight);
                Imgbmp = bmpOrg;
                bitmap = new Bitmap(Imgbmp, SizeNew);
                bitmap.Save(strFilename, ifSaveType);
                bitmap.Dispose();
                return true;
            }
            catch
            {
                return false;
            }
        }//ResizeImageBySize(Bitmap bmpOrg, int iNewHeight, int iNewWidth, String strFilename, ImageFormat ifSaveType)
        /// <summary>
        /// Complete control resize
        /// </summary>
        /// <param name="strSource"></param>
        /// <param name="strTarget"></param>
        /// <param name="iNewHeight"></param>
        /// <param name="iNewWidth"></param>
        /// <param name="ifSaveType"></param>
        /// <returns></returns>
        public static bool ResizeImageBySize(String strSource, string strTarget, int iNewHeight, int iNewWidth, ImageFormat ifSaveType)
        {
            bool bError = false;

            try
            {
                Size SizeNew;
                Image ImgbmpOrg;
                Bitmap bmpOrg;
                Bitmap bitmap;

                if (File.Exists(strSource))
                {
                    bmpOrg = new Bitmap(strSource);
                }
                else
                {
                    bmpOrg = new Bitmap(0, 0);
                    bError = true;
                }

                if (!bError)
                {
                    SizeNew = new Size(iNewWidth, iNewHeight);
                    ImgbmpOrg = bmpOrg;
                    bitmap = new Bitmap(ImgbmpOrg, SizeNew);
                    bmpOrg.Dispose();
                    if (Directory.Exists(Path.GetDirectoryName(strTarget)))
                    {
                        string strFileName = Path.GetFileNameWithoutExtension(strTarget);
                        string strFileExtension = GetFileExtensionToString(ifSaveType);
                        string strPath = Path.GetDirectoryName(strTarget);
                        bitmap.Save(strPath + "\\" + strFileName + strFileExtension, ifSaveType);
                    }
                    else
                    {
                        bError = true;//No existe el Directorio especificado
                    }
                    bitmap.Dispose();
                }
            }
            catch
            {
                bError = true;
            }

            return !bError;

        }//ResizeImageBySize(String strSource, string strTarget, int iNewHeight, int iNewWidth, ImageFormat ifSaveType)
        /// <summary>
        /// Automatic Control of the new formar
        /// </summary>
        /// <param name="strSource"></param>
        /// <param name="strTarget"></param>
        /// <param name="iNewHeight"></param>
        /// <param name="iNewWidth"></param>
        /// <returns></returns>
        public static bool ResizeImageBySize(String strSource, string strTarget, int iNewHeight, int iNewWidth)
        {
            bool bError = false;

            try
            {
                Size SizeNew;
                Image ImgbmpOrg;
                Bitmap bmpOrg;
                Bitmap bitmap;

                if (File.Exists(strSource))
                {
                    bmpOrg = new Bitmap(strSource);
                }
                else
                {
                    bmpOrg = new Bitmap(0, 0);
                    bError = true;
                }

                if (!bError)
                {
                    SizeNew = new Size(iNewWidth, iNewHeight);
                    ImgbmpOrg = bmpOrg;
                    bitmap = new Bitmap(ImgbmpOrg, SizeNew);
                    ImageFormat ifRawFormat = bmpOrg.RawFormat;
                    bmpOrg.Dispose();
                    if (Directory.Exists(Path.GetDirectoryName(strTarget)))
                    {
                        string strFileName = Path.GetFileNameWithoutExtension(strTarget);
                        string strFileExtension = Path.GetExtension(strSource);
                        string strPath = Path.GetDirectoryName(strTarget);
                        bitmap.Save(strPath + "\\" + strFileName + strFileExtension, ifRawFormat);
                    }
                    else
                    {
                        bError = true;//No existe el Directorio especificado
                    }
                    bitmap.Dispose();
                }
            }
            catch
            {
                bError = true;
            }

            return !bError;

        }//ResizeImageBySize(String strSource, string strTarget, int iNewHeight, int iNewWidth)

        /// <summary>
        /// Aggrandize o Reduce the size according to an multiplicative factor
        /// </summary>
        /// <param name="bmpOrg"></param>
        /// <param name="iHeightFactor"></param>
        /// <param name="iWidthFactor"></param>
        /// <returns></returns>
        public static Bitmap ResizeImageByFaktor(Bitmap bmpOrg, double iHeightFactor, double iWidthFactor)
        {
            Size SizeNew;
            Image Imgbmp;
            Bitmap bitmap;

            try
            {
                SizeNew = new Size((int)(bmpOrg.Width * iWidthFactor), (int)(bmpOrg.Height * iHeightFactor));
                Imgbmp = bmpOrg;
                bitmap = new Bitmap(Imgbmp, SizeNew);
                return bitmap;
            }
            catch
            {
                bitmap = new Bitmap(1, 1);
                return bitmap;
            }
        }//ResizeImageByFaktor(Bitmap bmpOrg, double iHeightFactor, double iWidthFactor)
        /// <summary>
        /// Aggrandize or reduce the size according to a factor and save to a file
        /// </summary>
        /// <param name="bmpOrg"></param>
        /// <param name="iHeightFactor"></param>
        /// <param name="iWidthFactor"></param>
        /// <param name="strFilename"></param>
        /// <param name="ifSaveType"></param>
        /// <returns></returns>
        public static bool ResizeImageByFaktor(Bitmap bmpOrg, double iHeightFactor, double iWidthFactor, String strFilename, ImageFormat ifSaveType)
        {
            Size SizeNew;
            Image Imgbmp;
            Bitmap bitmap;

            try
            {
                SizeNew = new Size((int)(bmpOrg.Width * iWidthFactor), (int)(bmpOrg.Height * iHeightFactor));
                Imgbmp = bmpOrg;
                bitmap = new Bitmap(Imgbmp, SizeNew);
                bitmap.Save(strFilename, ifSaveType);
                bitmap.Dispose();
                return true;
            }
            catch
            {
                return false;
            }
        }//ResizeImageByFaktor(Bitmap bmpOrg, double iHeightFactor, double iWidthFactor, String strFilename, ImageFormat ifSaveType)
        /// <summary>
        /// Aggrandize or reduce the size according to a factor, control all the call process
        /// </summary>
        /// <param name="strSource"></param>
        /// <param name="strTarget"></param>
        /// <param name="iHeightFactor"></param>
        /// <param name="iWidthFactor"></param>
        /// <param name="ifSaveType"></param>
        /// <returns></returns>
        public static bool ResizeImageByFaktor(String strSource, string strTarget, int iHeightFactor, int iWidthFactor, ImageFormat ifSaveType)
        {
            bool bError = false;

            try
            {
                Size SizeNew;
                Image ImgbmpOrg;
                Bitmap bmpOrg;
                Bitmap bitmap;

                if (File.Exists(strSource))
                {
                    bmpOrg = new Bitmap(strSource);
                }
                else
                {
                    bmpOrg = new Bitmap(0, 0);
                    bError = true;
                }

                if (!bError)
                {
                    SizeNew = new Size((int)((double)bmpOrg.Width * iWidthFactor), (int)((double)bmpOrg.Height * iHeightFactor));
                    ImgbmpOrg = bmpOrg;
                    bitmap = new Bitmap(ImgbmpOrg, SizeNew);
                    bmpOrg.Dispose();
                    if (Directory.Exists(Path.GetDirectoryName(strTarget)))
                    {
                        string strFileName = Path.GetFileNameWithoutExtension(strTarget);
                        string strFileExtension = GetFileExtensionToString(ifSaveType);
                        string strPath = Path.GetDirectoryName(strTarget);
                        bitmap.Save(strPath + "\\" + strFileName + strFileExtension, ifSaveType);
                    }
                    else
                    {
                        bError = true;//No existe el Directorio especificado
                    }
                    bitmap.Dispose();
                }
            }
            catch
            {
                bError = true;
            }

            return !bError;

        }//ResizeImageByFaktor(String strSource, string strTarget, int iHeightFactor, int iWidthFactor, ImageFormat ifSaveType)
        /// <summary>
        /// Aggrandize or reduce the size according to a factor, control all the automatic call process
        /// </summary>
        /// <param name="strSource"></param>
        /// <param name="strTarget"></param>
        /// <param name="iHeightFactor"></param>
        /// <param name="iWidthFactor"></param>
        /// <returns></returns>
        public static bool ResizeImageByFaktor(String strSource, string strTarget, int iHeightFactor, int iWidthFactor)
        {
            bool bError = false;

            try
            {
                Size SizeNew;
                Image ImgbmpOrg;
                Bitmap bmpOrg;
                Bitmap bitmap;

                if (File.Exists(strSource))
                {
                    bmpOrg = new Bitmap(strSource);
                }
                else
                {
                    bmpOrg = new Bitmap(0, 0);
                    bError = true;
                }

                if (!bError)
                {
                    SizeNew = new Size((int)((double)bmpOrg.Width * iWidthFactor), (int)((double)bmpOrg.Height * iHeightFactor));
                    ImgbmpOrg = bmpOrg;
                    bitmap = new Bitmap(ImgbmpOrg, SizeNew);
                    ImageFormat ifRawFormat = bmpOrg.RawFormat;
                    bmpOrg.Dispose();
                    if (Directory.Exists(Path.GetDirectoryName(strTarget)))
                    {
                        string strFileName = Path.GetFileNameWithoutExtension(strTarget);
                        string strFileExtension = Path.GetExtension(strSource);
                        string strPath = Path.GetDirectoryName(strTarget);
                        bitmap.Save(strPath + "\\" + strFileName + strFileExtension, ifRawFormat);
                    }
                    else
                    {
                        bError = true;//No existe el Directorio especificado
                    }
                    bitmap.Dispose();
                }
            }
            catch
            {
                bError = true;
            }

            return !bError;

        }//ResizeImageByFaktor(String strSource, string strTarget, int iHeightFactor, int iWidthFactor)
        /// <summary>
        /// Converts the enumeration to a string
        /// </summary>
        /// <param name="ifSaveType"></param>
        /// <returns></returns>
        private static string GetFileExtensionToString(ImageFormat ifSaveType)
        {
            string strType = "";
            if (ifSaveType == ImageFormat.Bmp)
            {
                strType = ".bmp";
            }
            else if (ifSaveType == ImageFormat.Jpeg)
            {
                strType = ".jpg";
            }
            else if (ifSaveType == ImageFormat.Png)
            {
                strType = ".png";
            }
            else if (ifSaveType == ImageFormat.Gif)
            {
                strType = ".gif";
            }
            else if (ifSaveType == ImageFormat.Emf)
            {
                strType = ".emf";
            }
            else if (ifSaveType == ImageFormat.Exif)
            {
                strType = ".exif";
            }
            else if (ifSaveType == ImageFormat.Icon)
            {
                strType = ".ico";
            }
            else if (ifSaveType == ImageFormat.MemoryBmp)
            {
                strType = ".mbmp";
            }
            else if (ifSaveType == ImageFormat.Tiff)
            {
                strType = ".tif";
            }
            else if (ifSaveType == ImageFormat.Wmf)
            {
                strType = ".wmf";
            }
            else
            {
                strType = ".pic";
            }

            return strType;
        }//GetFileExtensionToString(ImageFormat ifSaveType)

    }//class ImageSizer
}//namespace VELSATO.Imaging
