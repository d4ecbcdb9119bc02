/*
 * Carries a port name for a chip reader, starting empty, plus a printer reference that stays null
 * and has no accessor.
 */
using VELSATO.Printer;

namespace VELSATO.RFID
{
    public class BasicChipReaderData
    {
        private string _PortName = "";
        private BasicPrinter _PrinterInterface = null;
        public string PortName
        {
            get { return _PortName; }
            set { _PortName = value; }
        }
        public BasicChipReaderData()
        {
            _PortName = "";
            _PrinterInterface = null;
        }
    }
}
