/*
 * Carries one text string with its print position and two orientation flags as freely settable
 * properties, for passing text on to later processing.
 */
namespace VELSATO.Printer
    {
    /// <summary>
    /// BasicPrinterText ist eine Hilfsklasstruktur zur Ablage von Text in Klartext zur schneller Weiterverarbeitung
    /// </summary>
    class BasicPrinterText
        {
        /// <summary>
        /// Text is null until it is set.
        /// </summary>
        private string _Text;

        public string Text
            {
            set { _Text = value; }
            get { return _Text; }
            }

        /// <summary>
        /// Coordinates are unsigned, so negative positions cannot be stored.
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
        /// Both flags start false, and nothing here stops Landscape and Rotate180Degrees from being
        /// set together.
        /// </summary>
        private bool _Landscape;

        public bool Landscape
            {
            set { _Landscape = value; }
            get { return _Landscape; }
            }

        private bool _Rotate180Degrees;

        public bool Rotate180Degrees
            {
            set { _Rotate180Degrees = value; }
            get { return _Rotate180Degrees; }
            }
        }
    }
