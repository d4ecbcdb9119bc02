/*
 * Carries one printer message to event handlers: a message type, its text, a raw byte payload with
 * a count, and an error number. All values are set once in the constructor and exposed read-only.
 * The byte array reference is stored as passed, so later changes to the caller's array show
 * through Data.
 */
using System;

namespace VELSATO.Printer
{
    class PrinterMessageEventArgs : EventArgs
    {
        public enum PrinterMessageType
        {
            msgNotDefined = 0,
            msgInfo = 1,
            msgCXone = 2,
            msgSMART = 3,
            msgData = 4
        }

        private PrinterMessageType _MessageType;
        private string _Message;
        private byte[] _Data;
        /// <summary>
        /// Taken from the constructor as given rather than from Data.Length, so it can differ from
        /// the array's length.
        /// </summary>
        private int _DataCount;
        private int _ErrorNumber;

        public PrinterMessageType MessageType
        {
            get { return _MessageType; }
        }

        public string Message
        {
            get { return _Message; }
        }

        public byte[] Data
        {
            get { return _Data; }
        }

        public int DataCount
        {
            get { return _DataCount; }
        }

        public int ErrorNumber
        {
            get { return _ErrorNumber; }
        }

        public PrinterMessageEventArgs(PrinterMessageType tMessageType, string tMessag, byte[] tData,
                                       int tDataCount, int tErrorNumber)
        {
            _MessageType = tMessageType;
            _Message = tMessag;
            _Data = tData;
            _DataCount = tDataCount;
            _ErrorNumber = tErrorNumber;
        }


    }

}
