/*
 * Base class for chip readers. Every operation is virtual and returns -1 by default, and
 * GetReaders returns a single "No Reader found!" entry, so a subclass overrides whatever its
 * hardware supports. Subclasses keep the last card number in _CardNrId, which starts empty and is
 * read through CardNrId.
 */
using VELSATO.Printer;

namespace VELSATO.RFID
{
    internal class BasicChipReader
    {
        protected string _CardNrId;
        /// <summary>
        /// Starts true; subclasses read and change it through RouteDataToStateHandler.
        /// </summary>
        private bool _RouteDataToStateHandler;

        #region Progrfuncs
        public BasicChipReader()
        {
            _CardNrId = string.Empty;
            _RouteDataToStateHandler = true;
        }

        ~BasicChipReader()
        {
            _CardNrId = string.Empty;
        }

        public virtual string[] GetReaders()
        {
            string[] temparray = new string[1];
            temparray[0] = "No Reader found!";
            return temparray; 
        }
        public virtual int Open(string strPortName)
        { 
            return -1;
        }
        public virtual int Open(BasicPrinter Printer)
        { 
            return -1;
        }
        public virtual int Close()
        { 
            return -1;
        }
        public virtual int ReadChipCardNumber()
        { 
            return -1;
        }
        public virtual int Write(int iBlockNr, int NrOfBytes, byte[] bData)
        { 
            return -1;
        }
        public virtual int Read(int iBlockNr, int NrOfBytes, byte[] bData)
        {
            bData = null;
            return -1;
        }
        public virtual int SetAuthentificationData(BasicChipReaderData ChipreaderData)
        { 
            return -1;
        }
        public virtual int AuthenticateToWrite(byte BlockNr, char KeyType, byte KeyNumber)
        { 
            return -1;
        }
        public virtual int AuthenticateToRead(byte BlockNr, char KeyType, byte KeyNumber)
        { 
            return -1;
        }
        #endregion

        #region Properties
        public string CardNrId
        {
            get { return _CardNrId; } 
        }
        protected bool RouteDataToStateHandler
        {
            get { return _RouteDataToStateHandler; }
            set { _RouteDataToStateHandler = value; }
        }

        #endregion
    }
}
