/*
 * Describes a rectangular area by start and end coordinates plus a partial-erase flag. Nothing
 * here checks that a start value lies below its end value.
 */
namespace VELSATO.Printer
    {
    class PrintArea
        {
        private uint _StartX;
        public uint StartX { get { return _StartX; } set { _StartX = value; } }

        private uint _EndX;
        public uint EndX { get { return _EndX; } set { _EndX  = value; } }

        private uint _StartY;
        public uint StartY { get { return _StartY; } set { _StartY = value; } }

        private uint _EndY;
        public uint EndY { get { return _EndY; } set { _EndY = value; } }

        /// <summary>
        /// Defaults to false until set.
        /// </summary>
        private bool _PartialErase;
        public bool PartialErase { get { return _PartialErase; } set { _PartialErase = value; } }
        }
    }
