using System.Drawing;
using VELSATO.Imaging;

namespace VELSATO.Printer
{
    /// <summary>
    /// Typedefinition für ein Bitmap, dass ausgedruckt werden soll
    /// </summary>
    internal class BasicPrinterBitmap
    {
        private uint _PosX;
        private uint _PosY;
        private uint _Width;
        private uint _Height;
        /// <summary>
        /// Held by reference, so the caller owns the image and its disposal.
        /// </summary>
        private Bitmap _Bitmap;
        private VELSATO.Imaging.Ditheringalgorithm _dither;

        /// <summary>
        /// X-Position des Bitmaps
        /// </summary>
        public uint PosX
        {
            get { return _PosX; }
            set { _PosX = value; }
        }
        /// <summary>
        /// Y-Position des Bitmaps
        /// </summary>
        public uint PosY
        {
            get { return _PosY; }
            set { _PosY = value; }
        }
        /// <summary>
        /// Breite des Bitmaps
        /// </summary>
        public uint Width
        {
            get { return _Width; }
            set { _Width = value; }
        }

        /// <summary>
        /// Höhe des Bitmaps
        /// </summary>
        public uint Height
        {
            get { return _Height; }
            set { _Height = value; }
        }
        /// <summary>
        /// eigentliches zu druckendes Bitmap. soll im Indexed-Format mit 1bpp sein
        /// </summary>
        public Bitmap Bitmap
        {
            get { return _Bitmap; }
            set { _Bitmap = value; }
        }
        /// <summary>
        /// Dithering-Once kann gesetzt werden. Default: None
        /// </summary>
        public Ditheringalgorithm Dither
        {
            get { return _dither; }
            set { _dither = value; }
        }
    }
}
