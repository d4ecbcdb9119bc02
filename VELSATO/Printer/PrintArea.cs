/*
 * Holds a rectangle as unsigned start and end coordinates for X and Y, plus a partial-erase flag.
 * The properties store values exactly as given, and nothing here checks that a start lies before
 * its end.
 */
namespace VELSATO.Printer
{
    internal class PrintArea
    {
        private uint _StartX;
        private uint _EndX;
        private uint _StartY;
        private uint _EndY;
        private bool _PartialErase;

        public uint StartX
        {
            get { return _StartX; }
            set { _StartX = value; }
        }
        public uint EndX
        {
            get { return _EndX; }
            set { _EndX = value; }
        }
        public uint StartY
        {
            get { return _StartY; }
            set { _StartY = value; }
        }
        public uint EndY
        {
            get { return _EndY; }
            set { _EndY = value; }
        }

        public bool PartialErase
        {
            get { return _PartialErase; }
            set { _PartialErase = value; }
        }
    }
}
