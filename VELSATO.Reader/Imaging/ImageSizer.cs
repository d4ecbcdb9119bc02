/*
 * Scales images with GDI+ in two ways: to fit inside a maximum height and width while keeping the
 * aspect ratio (ZoomImageBySize), or to an exact size or a per-axis factor (ResizeImageBySize,
 * ResizeImageByFaktor). Overloads that return a Bitmap give the new image, or a 1x1 Bitmap if
 * anything throws. Overloads taking a Bitmap and a file name save straight to that name. Overloads
 * taking a source and target path load the source, need both the file and the target directory to
 * exist, save under the target's directory and base name, and return true on success. The saved
 * extension comes either from the ImageFormat passed in, through GetFileExtensionToString, or from
 * the source file together with its RawFormat.
 */
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Security.Cryptography;
using System.Drawing.Drawing2D;


namespace VELSATO.Imaging { 
  class ImageSizer {
    
    
    #region Constructors
    public ImageSizer() {
    }    
    #endregion Constructors

    #region Methods
    
    // Zoomen eines Bildes nach der Aufloesung (resizing)
    public static Bitmap ZoomImageBySize(Bitmap bmpOrg, int iMaxHeight, int iMaxWidth) {
      // Height comes before width in the parameters, unlike in Size.
      Size _NewHeightAndWidth = new System.Drawing.Size();

      try {
        // Dividing by the larger ratio fits the image inside both limits.
        double dWidthFactor = (double)bmpOrg.Width / iMaxWidth;
        double dHeightFactor = (double)bmpOrg.Height / iMaxHeight;

        // The larger factor decides the scale. For example, 1600x900 with limits of 600 high and
        // 800 wide gives factors of 2.0 and 1.5, so both sides are divided by 2.0, giving 800x450;
        // the casts truncate any fraction.
        if (dWidthFactor > dHeightFactor) {
          _NewHeightAndWidth.Width = (int)(bmpOrg.Width / dWidthFactor);
          _NewHeightAndWidth.Height = (int)(bmpOrg.Height / dWidthFactor);
        }
        else {
          _NewHeightAndWidth.Width = (int)(bmpOrg.Width / dHeightFactor);
          _NewHeightAndWidth.Height = (int)(bmpOrg.Height / dHeightFactor);
        }


        Image imgToResize = bmpOrg;

        // The result is always 24-bit RGB, so any alpha channel is dropped; it takes the source's
        // horizontal and vertical resolution.
        Bitmap bmpResized = new Bitmap(_NewHeightAndWidth.Width, _NewHeightAndWidth.Height, PixelFormat.Format24bppRgb); 
        bmpResized.SetResolution(imgToResize.HorizontalResolution, imgToResize.VerticalResolution);

        Graphics grDraw = Graphics.FromImage(bmpResized);
        grDraw.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

        // Draws the whole source stretched into the new size using the bicubic mode set above.
        grDraw.DrawImage(imgToResize, 0, 0, _NewHeightAndWidth.Width, _NewHeightAndWidth.Height);
        grDraw.Dispose();
        
        // The caller owns the returned Bitmap and must dispose it; bmpOrg is not disposed here.
        return bmpResized;
      }
      catch {
        // On any failure, including a zero limit, a blank 1x1 Bitmap is returned, the smallest that
        // GDI+ makes.
        return new Bitmap(1, 1);
      }
    }
    
    // Zoomen eines Bildes nach der Aufloesung (resizing)
    public static bool ZoomImageBySize(string strSource, string strTarget, int iMaxHeight, int iMaxWidth, ImageFormat ifSaveType) {
      // Every failure sets bError, and the method returns its negation.
      bool bError = false;
      Size _NewHeightAndWidth = new System.Drawing.Size();

      try {
        Bitmap bmpOrg;

        // A missing source sets bError, so no scaling or saving takes place.
        if (File.Exists(strSource)) {
          bmpOrg = new Bitmap(strSource);
        }
        else {
          bmpOrg = new Bitmap(0, 0);
          bError = true;
        }

        
        if (bError == false) { 
          double dWidthFactor = (double)bmpOrg.Width / iMaxWidth;
          double dHeightFactor = (double)bmpOrg.Height / iMaxHeight;

          if (dWidthFactor > dHeightFactor) {
            _NewHeightAndWidth.Width = (int)(bmpOrg.Width / dWidthFactor);
            _NewHeightAndWidth.Height = (int)(bmpOrg.Height / dWidthFactor);
          }
          else {
            _NewHeightAndWidth.Width = (int)(bmpOrg.Width / dHeightFactor);
            _NewHeightAndWidth.Height = (int)(bmpOrg.Height / dHeightFactor);
          }
        }

        if (bError == false) {
          Image imgToResize = bmpOrg;

          // Here the Bitmap(Image, Size) constructor does the scaling, not the Graphics drawing
          // used in the Bitmap overload.
          Bitmap bmpResized = new Bitmap(imgToResize, _NewHeightAndWidth); 
          // The source is disposed as soon as the copy exists; only bmpResized is used after this.
          bmpOrg.Dispose();
            
          // Saving happens only if the target's directory exists; otherwise the method returns
          // false.
          if (Directory.Exists(Path.GetDirectoryName(strTarget))) {
            string strFilename = Path.GetFileNameWithoutExtension(strTarget);
            string strExtension = GetFileExtensionToString(ifSaveType);
            string strDir = Path.GetDirectoryName(strTarget);
            
            // The target's own extension is replaced, so target dir\a.png with ImageFormat.Jpeg is
            // saved as dir\a.jpg.
            bmpResized.Save(strDir + "\\" + strFilename + strExtension, ifSaveType);
          }
          else {
            bError = true;
          }
          bmpResized.Dispose();
        }
      }
      catch {
        bError = true;
      }
      
      return (bError == false);
    }
    
    /// <summary>
    /// Uses the same fit calculation, but draws bicubically onto a 24-bit canvas and saves with the
    /// source's extension and RawFormat.
    /// </summary>
    public static bool ZoomImageBySize(string strSource, string strTarget, int iMaxHeight, int iMaxWidth) {
      bool bError = false;
      Size _NewHeightAndWidth = new System.Drawing.Size();

      try {
        Bitmap bmpOrg;

        if (File.Exists(strSource)) {
          bmpOrg = new Bitmap(strSource);
        }
        else {
          bmpOrg = new Bitmap(0, 0);
          bError = true;
        }

        
        if (bError == false) { 
          double dWidthFactor = (double)bmpOrg.Width / iMaxWidth;
          double dHeightFactor = (double)bmpOrg.Height / iMaxHeight;

          if (dWidthFactor > dHeightFactor) {
            _NewHeightAndWidth.Width = (int)(bmpOrg.Width / dWidthFactor);
            _NewHeightAndWidth.Height = (int)(bmpOrg.Height / dWidthFactor);
          }
          else {
            _NewHeightAndWidth.Width = (int)(bmpOrg.Width / dHeightFactor);
            _NewHeightAndWidth.Height = (int)(bmpOrg.Height / dHeightFactor);
          }
        }




        if (bError == false) {
          Image imgToResize = bmpOrg;

          Bitmap bmpResized = new Bitmap(_NewHeightAndWidth.Width, _NewHeightAndWidth.Height, PixelFormat.Format24bppRgb); 
          bmpResized.SetResolution(imgToResize.HorizontalResolution, imgToResize.VerticalResolution);

          Graphics grDraw = Graphics.FromImage(bmpResized);
          grDraw.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

          // Because the image is drawn at -1,-1 and made one pixel wider and taller, it spans from
          // one pixel before the canvas to its far edge, so its first row and column fall outside.
          grDraw.DrawImage(imgToResize, -1, -1, _NewHeightAndWidth.Width+1, _NewHeightAndWidth.Height+1);
          grDraw.Dispose();
          // RawFormat is read before bmpOrg is disposed, because the save below reuses the
          // source's format.
          ImageFormat ifRawFormat = bmpOrg.RawFormat;
          bmpOrg.Dispose();
            
          if (Directory.Exists(Path.GetDirectoryName(strTarget))) {
            string strFilename = Path.GetFileNameWithoutExtension(strTarget);
            // For example, source x.png with target dir\y.jpg is saved as dir\y.png.
            string strExtension = Path.GetExtension(strSource);
            string strDir = Path.GetDirectoryName(strTarget);
            
            bmpResized.Save(strDir + "\\" + strFilename + strExtension, ifRawFormat);
          }
          else {
            bError = true;
          }
          bmpResized.Dispose();
        }
      }
      catch {
        bError = true;
      }
      
      return (bError == false);
    }

    // Resizing eines Bildes
    public static Bitmap ResizeImageBySize(Bitmap bmpOrg, int iNewHeight, int iNewWidth) {
      Size _NewHeightAndWidth;

      try {
        // The parameters come in height, width order, while Size takes width first, hence the
        // swap.
        _NewHeightAndWidth = new Size(iNewWidth, iNewHeight);

        Image imgToResize = bmpOrg;

        // Stretches to exactly the given size, so the aspect ratio can change; bmpOrg is left to
        // the caller.
        Bitmap bmpResized = new Bitmap(imgToResize, _NewHeightAndWidth);

        return bmpResized;
      }
      catch {
        return new Bitmap(1, 1);
      }
    }

    // Resizing eines Bildes
    public static bool ResizeImageBySize(Bitmap bmpOrg, int iNewHeight, int iNewWidth, string strFilename, ImageFormat ifSaveType) {
      

      try {
        Size _NewHeightAndWidth = new Size(iNewWidth, iNewHeight);

        Image imgToResize = bmpOrg;

        Bitmap bmpResized = new Bitmap(imgToResize, _NewHeightAndWidth);

        // Saves to strFilename exactly as given; no extension is added or checked.
        bmpResized.Save(strFilename, ifSaveType);

        bmpResized.Dispose();
        return true;
      }
      catch {
        return false;
      }
    }

    // Resizing eines Bildes
    public static bool ResizeImageBySize(string strSource, string strTarget, int iNewHeight, int iNewWidth, ImageFormat ifSaveType) {
      bool bError = false;

      try {
        Size _NewHeightAndWidth;
        Image imgToResize;
        Bitmap bmpOrg, bmpResized;

        // Follows the same flow as the path overload of ZoomImageBySize that takes a format, but
        // with an exact size instead of a fit.
        if (File.Exists(strSource)) {
          bmpOrg = new Bitmap(strSource);
        }
        else {
          bmpOrg = new Bitmap(0, 0);
          bError = true;
        }

        if (bError == false) {
          _NewHeightAndWidth = new Size(iNewWidth, iNewHeight);

          imgToResize = bmpOrg;

          bmpResized = new Bitmap(imgToResize, _NewHeightAndWidth);
          bmpOrg.Dispose();


          if (Directory.Exists(Path.GetDirectoryName(strTarget))) {
            string strFilename = Path.GetFileNameWithoutExtension(strTarget);
            string strExtension = GetFileExtensionToString(ifSaveType);
            string strDir = Path.GetDirectoryName(strTarget);


            bmpResized.Save(strDir + "\\" + strFilename + strExtension, ifSaveType);
          }
          else {
            bError = true;
          }
          bmpResized.Dispose();

        }
      }
      catch {
        bError = true;
      }


      return (bError == false);
    }
    
    /// <summary>
    /// Returns true on success; the source extension and RawFormat are reused for saving.
    /// </summary>
    public static bool ResizeImageBySize(string strSource, string strTarget, int iNewHeight, int iNewWidth) {
      bool bError = false;

      try {
        Size _NewHeightAndWidth;
        Image imgToResize;
        Bitmap bmpOrg, bmpResized;

        if (File.Exists(strSource)) {
          bmpOrg = new Bitmap(strSource);
        }
        else {
          bmpOrg = new Bitmap(0, 0);
          bError = true;
        }

        if (bError == false) {
          _NewHeightAndWidth = new Size(iNewWidth, iNewHeight);

          imgToResize = bmpOrg;

          bmpResized = new Bitmap(imgToResize, _NewHeightAndWidth);
          // Read before the dispose on the next line; the file is saved with the source's
          // extension and this format.
          ImageFormat ifRawFormat = bmpOrg.RawFormat;
          bmpOrg.Dispose();


          if (Directory.Exists(Path.GetDirectoryName(strTarget))) {
            string strFilename = Path.GetFileNameWithoutExtension(strTarget);
            string strExtension = Path.GetExtension(strSource);
            string strDir = Path.GetDirectoryName(strTarget);


            bmpResized.Save(strDir + "\\" + strFilename + strExtension, ifRawFormat);
          }
          else {
            bError = true;
          }
          bmpResized.Dispose();

        }
      }
      catch {
        bError = true;
      }


      return (bError == false);
    }



    // Resizing eines Bildes
    public static Bitmap ResizeImageByFaktor(Bitmap bmpOrg, double iHeightFactor, double iWidthFactor) {
      Size _NewHeightAndWidth;

      try {
        // Each side is multiplied by its factor and truncated; for example, 300x200 with a width
        // factor of 0.5 and a height factor of 1.5 gives 150x300.
        _NewHeightAndWidth = new Size((int)(bmpOrg.Width * iWidthFactor), (int)(bmpOrg.Height * iHeightFactor));

        Image imgToResize = bmpOrg;

        Bitmap bmpResized = new Bitmap(imgToResize, _NewHeightAndWidth);

        return bmpResized;
      }
      catch {
        return new Bitmap(1, 1);
      }
      
    }

    // Resizing eines Bildes
    public static bool ResizeImageByFaktor(Bitmap bmpOrg, double iHeightFactor, double iWidthFactor, string strFilename, ImageFormat ifSaveType) {
      

      try {
        Size _NewHeightAndWidth = new Size((int)(bmpOrg.Width * iWidthFactor), (int)(bmpOrg.Height * iHeightFactor));

        Image imgToResize = bmpOrg;

        Bitmap bmpResized = new Bitmap(imgToResize, _NewHeightAndWidth);

        // The file name is used as given, whatever format is chosen.
        bmpResized.Save(strFilename, ifSaveType);

        bmpResized.Dispose();
        return true;
      }
      catch {
        return false;
      }
      
    }

    // Resizing eines Bildes
    public static bool ResizeImageByFaktor(string strSource, string strTarget, int iHeightFactor, int iWidthFactor, ImageFormat ifSaveType) {
      bool bError = false;

      try {
        Size _NewHeightAndWidth;
        Image imgToResize;
        Bitmap bmpOrg, bmpResized;

        if (File.Exists(strSource)) {
          bmpOrg = new Bitmap(strSource);
        }
        else {
          bmpOrg = new Bitmap(0, 0);
          bError = true;
        }

        
        if(bError == false) {
          // The factors are ints in this overload, so sides can only be multiplied by whole
          // numbers; a factor of 2 doubles a side.
          _NewHeightAndWidth = new Size((int)((double)bmpOrg.Width * iWidthFactor), (int)((double)bmpOrg.Height * iHeightFactor));

          imgToResize = bmpOrg;

          bmpResized = new Bitmap(imgToResize, _NewHeightAndWidth);
          bmpOrg.Dispose();


          if (Directory.Exists(Path.GetDirectoryName(strTarget))) {
            string strFilename = Path.GetFileNameWithoutExtension(strTarget);
            string strExtension = GetFileExtensionToString(ifSaveType);
            string strDir = Path.GetDirectoryName(strTarget);


            bmpResized.Save(strDir + "\\" + strFilename + strExtension, ifSaveType);
          }
          else {
            bError = true;
          }
          bmpResized.Dispose();

        }
      }
      catch {
        bError = true; 
      }


      return (bError == false);
    }

    /// <summary>
    /// Works like the overload above but keeps the source's extension and RawFormat.
    /// </summary>
    public static bool ResizeImageByFaktor(string strSource, string strTarget, int iHeightFactor, int iWidthFactor) {
      bool bError = false;

      try {
        Size _NewHeightAndWidth;
        Image imgToResize;
        Bitmap bmpOrg, bmpResized;

        if (File.Exists(strSource)) {
          bmpOrg = new Bitmap(strSource);
        }
        else {
          bmpOrg = new Bitmap(0, 0);
          bError = true;
        }

        
        if(bError == false) {
          _NewHeightAndWidth = new Size((int)((double)bmpOrg.Width * iWidthFactor), (int)((double)bmpOrg.Height * iHeightFactor));

          imgToResize = bmpOrg;

          bmpResized = new Bitmap(imgToResize, _NewHeightAndWidth);
          ImageFormat ifRawFormat = bmpOrg.RawFormat;
          bmpOrg.Dispose();


          if (Directory.Exists(Path.GetDirectoryName(strTarget))) {
            string strFilename = Path.GetFileNameWithoutExtension(strTarget);
            string strExtension = Path.GetExtension(strSource);
            string strDir = Path.GetDirectoryName(strTarget);


            bmpResized.Save(strDir + "\\" + strFilename + strExtension, ifRawFormat);
          }
          else {
            bError = true;
          }
          bmpResized.Dispose();

        }
      }
      catch {
        bError = true;
      }


      return (bError == false);
    }

    // Hilfsfunktion
    private static string GetFileExtensionToString(ImageFormat ifSaveType) {
      // Maps each of the listed GDI+ formats to a file extension for the path-based save
      // overloads.
      string strResult = "";
      
      if(ifSaveType == ImageFormat.Bmp) {
        strResult = ".bmp";
      }
      else if(ifSaveType == ImageFormat.Jpeg) {
        strResult = ".jpg";
      }
      else if(ifSaveType == ImageFormat.Png) {
        strResult = ".png";
      }
      else if(ifSaveType == ImageFormat.Emf) {
        strResult = ".emf";
      }
      else if(ifSaveType == ImageFormat.Gif) {
        strResult = ".gif";
      }
      else if(ifSaveType == ImageFormat.Exif) {
        strResult = ".exif";
      }
      else if (ifSaveType == ImageFormat.Icon) {
        strResult = ".ico";
      }
      else if (ifSaveType == ImageFormat.MemoryBmp) {
        strResult = ".mbmp";
      }
      else if (ifSaveType == ImageFormat.Tiff) {
        strResult = ".tif";
      }
      else if (ifSaveType == ImageFormat.Wmf) {
        strResult = ".wmf";
      }
      else {
        // Any format not matched above gets this extension.
        strResult = ".pic";
      }

      return strResult;
    } // function GetFileExtensionToString
    #endregion Methods
  }
}
