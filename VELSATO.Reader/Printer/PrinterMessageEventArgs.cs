/*
 * Declares the printer message event delegate and its argument class. Values are set only in the
 * constructor and are exposed through get-only properties.
 */
using System;

namespace VELSATO.Printer
    {
    /// <summary>
    /// PrinterMessageEventArgs benutzt von der ClassePrinterMessageEventHandler.
    /// </summary>
    internal delegate void PrinterMessageEventHandler(object sender, PrinterMessageEventArgs e);

    class PrinterMessageEventArgs : EventArgs
        {
        /// <summary>
        /// msgNotDefined is the zero value, so it is the default for this enum.
        /// </summary>
        public enum PrinterMessageType
            {
                msgNotDefined,
                msgInfo,
                msgCXone,
                msgSMART,
                msgData
            }

        private PrinterMessageType _MessageType;
        public PrinterMessageType MessageType { get { return _MessageType; } }

        private  string _Message;
        public string Message { get { return _Message; } }

        /// <summary>
        /// The array reference is returned exactly as it was passed in, so receivers can change its
        /// contents.
        /// </summary>
        private byte[] _Data;
        public byte[] Data { get { return _Data; } }

        /// <summary>
        /// DataCount is stored on its own and is not checked against the length of Data.
        /// </summary>
        private int _DataCount;
        public int DataCount { get { return _DataCount; } }

        private int _ErrorNumber;
        public int ErrorNumber { get { return _ErrorNumber; } }

        /// <summary>
        /// Every argument is stored unchanged, including nulls.
        /// </summary>
        public PrinterMessageEventArgs(PrinterMessageType tMessageType, string tMessag, byte[] tData, int tDataCount, int tErrorNumber)
            {
            _MessageType = tMessageType;
            _Message = tMessag;
            _Data = tData;
            _DataCount = tDataCount;
            _ErrorNumber = tErrorNumber;
            }
        }
    }
