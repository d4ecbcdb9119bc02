/*
 * Holds one bitmap for printing together with its position, size and dithering choice. It is a
 * plain container: every property can be set freely, and nothing is checked or converted.
 */
using System.Drawing;

namespace VELSATO.Printer
    {
    /// <summary>
    /// BasicPrinterBitmap ist Klasse, in der eine Image in schwarz-Weiß und danit geditert abgelegt ist !
    /// </summary>

     class BasicPrinterBitmap
        {      
       /// <summary>
       /// Position and size use uint, so negative coordinates cannot be stored.
       /// </summary>
       private uint _PosX;

        public uint PosX
            {
            set { _PosX = value; }
            get { return _PosX; }
            }
        private uint _PosY;

        public uint PosY
            {
            set { _PosY = value; }
            get { return _PosY; }
            }

        /// <summary>
        /// Width and Height are stored separately from the bitmap and are not tied to its actual
        /// pixel size.
        /// </summary>
        private uint _Width;

        public uint Width
            {
            set { _Width = value; }
            get { return _Width; }
            }

        private uint _Height;

        public uint Height
            {
            set { _Height = value; }
            get { return _Height; }
            }

        /// <summary>
        /// The setter keeps the reference it is given, and this class never disposes it.
        /// </summary>
        private Bitmap _Bitmap;

        public Bitmap Bitmap
            {
            set { _Bitmap = value; }
            get { return _Bitmap; }
            }


        /// <summary>
        /// Left unset, this is None, since None is the zero value.
        /// </summary>
        private Imaging.Ditheringalgorithm _dither;

        public Imaging.Ditheringalgorithm Dither
            {
            set { _dither = value; }
            get { return _dither; }
            }


        }
    }
