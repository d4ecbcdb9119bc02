using System;
using System.Collections.Generic;
using System.Threading;

namespace VELSATO.Printer
{
    /// <summary>
    /// Base printer class, all printer have to derive to this
    /// </summary>
    internal class BasicPrinter
    {
        public enum PrinterError
        {
            /// <summary>
            /// Negative values are local errors, and 0 means success.
            /// </summary>
            NOT_AVAILABLE        = -4,
            ALREADY_OPEN         = -3,
            NOT_CLOSED           = -2,
            NOT_OPENED           = -1,
            NO_ERROR             =  0,
            /// <summary>
            /// Offset to add to device-side error numbers.
            /// </summary>
            MARS_OFFSET          = 10000,
        }

        /// <summary>
        /// Bit masks for the single status byte returned by PrinterState.
        /// </summary>
        public const int CXM_PHOTO_SENSOR_PRINT_POS  = 0x01;
        public const int CXM_PHOTO_SENSOR_FORNT_POS  = 0x02;
        public const int CXM_PHOTO_SENSOR_BACK_POS   = 0x04;
        public const int CXM_CARD_IN_PRINT_POS       = 0x08;
        public const int CXM_PRINTING_IN_PROGRESS    = 0x10;
        public const int CXM_CARD_PRINTED            = 0x20;
        public const int CXM_RESERVED                = 0x40;
        public const int CXM_ERROR                   = 0x80;

        protected byte[]                   bCmdData;
        protected byte[]                   bRetData;
        protected int                      iRetLen;

        protected DataRingBuffer           Answer;

        protected bool                     _MessageToStateHandler;
        protected bool                     _PrintWithoutErase;
        protected List<PrintArea>          _ListPrintArea;
        protected List<BasicPrinterBitmap> _ListBitmap;

        private System.Threading.Semaphore _SemSyncAnswer;
        private int                        _SemTimeout;
        private VELSATO.Interface.DataReceivedEventHandler aktHandler;
        protected VELSATO.Interface.BasicInterface _comPort;

        //--------------------------------------------------------------------------
        // Interface zur Terminal Klasse
        //--------------------------------------------------------------------------
        private PrinterMessageEventHandler    _messageHandler;

        protected bool                     _WaitForAnswer;
        protected System.Drawing.Bitmap    _PrintDC;


        public VELSATO.Interface.BasicInterface ComPort
        {
            get
            {
                return _comPort;
            }

            set
            {
                // Assigning the same port again is ignored, so the handler is never attached
                // twice.
                if (value != _comPort)
                {
                    if (_comPort != null)
                    {
                        // The handler is detached from the previous port so that its replies no
                        // longer reach this printer's buffers.
                        _comPort.DataReceived -= aktHandler;
                    }
                    _comPort = value;

                    // A new delegate is kept in aktHandler so that exactly this instance can be
                    // detached later.
                    aktHandler = new VELSATO.Interface.DataReceivedEventHandler(_comPort_DataReceived);
                    _comPort.DataReceived += aktHandler;
                }
            }
        }

        //--------------------------------------------------------------------------
        // Message Event: State changes, Info, Log informations
        //--------------------------------------------------------------------------
        public event PrinterMessageEventHandler MessageEvent
        {
            add    
            {
                PrinterMessageEventHandler handler, oldHandler;
                oldHandler = _messageHandler;
                // A lock-free add: the combined delegate is stored only if _messageHandler has not
                // changed since it was read. Otherwise the loop retries with the newer value.
                do
                {
                    handler = oldHandler;
                    PrinterMessageEventHandler newHandler = (PrinterMessageEventHandler)System.Delegate.Combine(handler, value);
                    oldHandler = System.Threading.Interlocked.CompareExchange(ref _messageHandler, newHandler, handler);
                } while (oldHandler != handler);
            }

            remove 
            {
                PrinterMessageEventHandler handler, oldHandler;
                oldHandler = _messageHandler;
                // Lock-free remove with the same compare-and-retry rule as add.
                do
                {
                    handler = oldHandler;
                    PrinterMessageEventHandler newHandler = (PrinterMessageEventHandler)System.Delegate.Remove(handler, value);
                    oldHandler = System.Threading.Interlocked.CompareExchange(ref _messageHandler, newHandler, handler);
                } while (oldHandler != handler);
            }
        }

        public string ComString
        {
            get
            {
                return GetComString();
            }
        }

        public bool WaitForAnswer
        {
            get
            {
                return _WaitForAnswer;
            }

            set
            {
                _WaitForAnswer = value;
            }
        }

        public System.Drawing.Bitmap PrintDC
        {
            get
            {
                // The print bitmap is refreshed through CreatePrintDC on every read. In this class
                // that call does nothing.
                CreatePrintDC("");
                return _PrintDC;
            }
        }

        public bool MessageToStateHandler
        {
            get
            {
                return _MessageToStateHandler;
            }

            set
            {
                _MessageToStateHandler = value;
            }
        }

        /// <summary>
        /// get port string 
        /// </summary>
        /// <returns>string of port</returns>
        protected virtual string GetComString()
        {
            string strInfo = "";
            // Only serial ports produce "port:baud". Any other interface, or no interface, gives
            // an empty string.
            if ((_comPort is VELSATO.Interface.SerialInterface) && (_comPort != null))
            {
                strInfo = _comPort.Port + ":" + (_comPort as VELSATO.Interface.SerialInterface).ComBaudRate.ToString();
            }
            return strInfo;
        }

        /// <summary>
        /// command strin
        /// </summary>
        protected string strCommand = "";

        //--------------------------------------------------------------------------
        /// <summary>
        /// class constructor 
        /// </summary>
        //--------------------------------------------------------------------------
        public BasicPrinter()
        {
            // 0xFFFFFF is 16,777,215 bytes. This is the largest command or print payload that can
            // be staged before sending.
            bCmdData  = new byte[0xFFFFFF];
            // Every reply is copied here from offset 0, so later reads always look at index 0
            // onward.
            bRetData  = new byte[100000];

            Answer    = new DataRingBuffer();

            _ListPrintArea = new List<PrintArea>();
            _ListBitmap    = new List<BasicPrinterBitmap>();

            // The semaphore starts at 0 with a maximum of 1, so every synchronous request blocks
            // until exactly one reply releases it.
            _SemSyncAnswer = new Semaphore(0, 1);

            // A 1x1 24-bit placeholder keeps PrintDC non-null until CreatePrintDC replaces it.
            _PrintDC    = new System.Drawing.Bitmap(1, 1, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

            // Message events are delivered by default. Setting MessageToStateHandler to false
            // silences DoMessageEvent.
            _MessageToStateHandler = true;
            _PrintWithoutErase     = false;
        }

        // destructor
        //--------------------------------------------------------------------------
        // disposes everything
        //--------------------------------------------------------------------------
        ~BasicPrinter()
        {
            // Lists, semaphore and buffers are released when the object is finalized. The print
            // bitmap is disposed here as well.
            _ListPrintArea.Clear();
            _ListPrintArea = null;

            _ListBitmap.Clear();
            _ListBitmap = null;

            _SemSyncAnswer.Close();
            _SemSyncAnswer = null;

            bCmdData   = null;
            bRetData   = null;

            Answer = null;

            _PrintDC.Dispose();
        }
        #region FurtherComFunctions

        //--------------------------------------------------------------------------
        /// <summary>
        /// callback per DataReceived Event 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        //--------------------------------------------------------------------------
        void _comPort_DataReceived(object sender, VELSATO.Interface.DataReceivedEventArgs e)
        {
            HandleReceivedData(e);
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// wertet die empfangenen Daten aus und erzeugt ggf ein InfoEvent
        /// </summary>
        /// <param name="e"> empfangenen Daten </param>
        //--------------------------------------------------------------------------
        protected virtual void HandleReceivedData(VELSATO.Interface.DataReceivedEventArgs e)
        {
            int Receive = 0;
            // Receive is 1 for a reply that ended in a timeout and 0 otherwise. The flag is passed
            // on in the message event.
            if (e.TimeoutOccured == true)
            {
                Receive = 1;
            }
            // The synchronous waiter is released before the log event, so a slow event handler
            // does not delay the waiting request.
            DoSyncAnswer(e);
            DoMessageEvent(this, new PrinterMessageEventArgs(PrinterMessageEventArgs.PrinterMessageType.msgInfo,
                                                             "(" + StringUtils.ConvertDataToString(e.Data, e.BytesReceived, false) + ") :: " + StringUtils.ConvertDataToHexString(e.Data, e.BytesReceived),
                                                             e.Data, e.BytesReceived, Receive));
        }

        /// <summary>
        /// Aufwecken des synchrone Anfragen
        /// </summary>
        /// <param name="e">empfangene Daten</param>
        protected void DoSyncAnswer(VELSATO.Interface.DataReceivedEventArgs e)
        {
            // Replies are copied and the waiter is released only in synchronous mode while a
            // request is waiting. Otherwise the data goes only to the message event.
            if ((_comPort.Asyncron == false) && (_WaitForAnswer == true))
            {
                // The whole received block is copied into bRetData at offset 0, so a reply must
                // not exceed the 100000 bytes allocated in the constructor.
                Buffer.BlockCopy(e.Data, 0, bRetData, 0, e.BytesReceived);
                iRetLen = e.BytesReceived;
                // The semaphore has a maximum count of 1. A second Release before the waiter takes
                // the first one throws SemaphoreFullException.
                _SemSyncAnswer.Release(1);
            }
        }

        /// <summary>
        ///  Warten auf Synchrone anfragen antwort
        /// </summary>
        /// <returns>true wenn antwort kommt auf "false" timeout</returns>
        protected virtual bool WaitForSyncAnswer()
        {
            bool bRet = true;
            if ((_comPort.Asyncron == false) && (_WaitForAnswer == true))
            {
                // WaitOne without an argument blocks until DoSyncAnswer releases the semaphore. In
                // asynchronous mode, or when not waiting, the method returns true at once.
                bRet = _SemSyncAnswer.WaitOne();
            }
            return bRet;
        }

        /// <summary>
        ///  Aufruf eines Status-Events
        /// </summary>
        /// <param name="e">Info, die weitergegeben wird</param>
        protected void DoMessageEvent(object sender, PrinterMessageEventArgs e)
        {
            // Nothing is raised when no handler is attached or when MessageToStateHandler is
            // false.
            if ((_messageHandler != null) && (_MessageToStateHandler))
            {
                _messageHandler(sender, e);
            }
        }
 
        //--------------------------------------------------------------------------
        /// <param name="strInData">string with the data to send</param>
        /// <param name="iInDataLen">Count of the bytes to send</param>
        /// <param name="iRecvLen">-1 if end-detection otherwise bytes to read</param>
        //--------------------------------------------------------------------------
        protected virtual int DataToSend(string strInData, int iInDataLen, int iRecvLen, int iID, int iTimeout = -1)
        {
            // A receive length of -1 (end detection) or a positive count sends and then blocks for
            // the reply. A receive length of 0 only sends and does not wait.
            int iRetVal = 0;

            StringUtils.StringToByteArray(strInData, ref bCmdData);

            if ((iRecvLen > 0) || (iRecvLen == -1))
            {
                // A positive iTimeout is passed to the port. Otherwise the port's default is used,
                // and twice that default is stored as _SemTimeout.
                if (iTimeout > 0)
                {
                    iRetVal = _comPort.SendWithReceive(bCmdData, iInDataLen, iRecvLen, iTimeout);
                    _SemTimeout = iTimeout;
                }
                else
                {
                    iRetVal     = _comPort.SendWithReceive(bCmdData, iInDataLen, iRecvLen);
                    _SemTimeout = _comPort.Timeout * 2;
                }

                // The code waits for the reply only if the send call itself reported 0. A non-zero
                // send result is returned unchanged.
                if (iRetVal == 0)
                {
                    if (WaitForSyncAnswer())
                    {  // SyncReceive
                        iRetVal = 0;
                    }
                    else
                    {  // Timeout
                        // A failed wait is reported as -2.
                        iRetVal = -2;
                    }
                }
            }
            else
            {
                iRetVal = _comPort.Send(bCmdData, iInDataLen);
            }

            return iRetVal;
        }

        //--------------------------------------------------------------------------
        /// <param name="bInData">Data to send</param>
        /// <param name="iInDataLen">Count of the bytes to send</param>
        /// <param name="iRecvLen">-1 if end-detection otherwise bytes to read</param>
        /// <param name="iTimeout"></param>
        //--------------------------------------------------------------------------
        protected virtual int DataToSend(byte[] bInData, int iInDataLen, int iRecvLen, int iID, int iTimeout = -1)
        {
            //--------------------------------------------------------------
            // Kommando senden
            //--------------------------------------------------------------
            bInData.CopyTo(bCmdData, 0);

            // Same send-and-wait rules as the string overload: a failed send is returned unchanged
            // and not waited for; otherwise the wait outcome decides the return value.
            if ((iRecvLen > 0) || (iRecvLen == -1))
            {
                int iRetVal;
                if (iTimeout > 0)
                {
                    iRetVal = _comPort.SendWithReceive(bCmdData, iInDataLen, iRecvLen, iTimeout);
                    _SemTimeout = iTimeout;
                }
                else
                {
                    iRetVal = _comPort.SendWithReceive(bCmdData, iInDataLen, iRecvLen);
                    _SemTimeout = _comPort.Timeout * 2;
                }
                if (iRetVal != 0)
                {
                    return iRetVal;
                }
                //------------------------------------------------------
                // warten auf Antwort 
                //------------------------------------------------------
                if (WaitForSyncAnswer())
                {   // SyncReceive
                    // 0 means a reply was released through DoSyncAnswer. It does not check how
                    // many bytes arrived.
                    return 0;
                }
                else
                { // Timeout
                    return -2;
                }
            }
            else
            {
                return _comPort.Send(bCmdData, iInDataLen);
            }
        }

        //--------------------------------------------------------------
        private int ReceiveData(int Cnt)
        {
            int iRetVal;
            // The caller's WaitForAnswer setting is saved because DoSyncAnswer only copies replies
            // and releases the semaphore while the flag is true. The setting is restored at the
            // end.
            bool bWaitForAnswer_old = _WaitForAnswer;

            _WaitForAnswer = true;
            iRetVal = _comPort.Receive(Cnt, 0);
            //------------------------------------------------------
            // warten auf Antwort 
            //------------------------------------------------------
            if (WaitForSyncAnswer())
            {   // SyncReceive
                iRetVal = 0;
            }
            else
            {  // Timeout
                iRetVal = -2;
            }

            // The result depends on iRetLen from the last copied reply. At least Cnt bytes give 0;
            // fewer give -3.
            if (iRetLen >= Cnt)
            {
                iRetVal = 0;
            }
            else
            {
                iRetVal = -3;
            }

            _WaitForAnswer = bWaitForAnswer_old;

            return iRetVal;
        }

        #endregion

        #region unvirtualFunctions

        /// <summary>
        /// preparation of a new print dc
        /// </summary>
        /// <returns>created printing commands</returns>
        public virtual string CreatePrintDC(string strCommand)
        {
            return strCommand;
        }

        #endregion

        #region ProtokollSpecificFunctions

        /// <summary>
        /// open the serial port, the value of the port is set in the
        /// constructor of the protocol instance
        /// </summary>
        /// <returns>0 = okay</returns>
        // "Open"
        //--------------------------------------------------------------------------
        /// <summary>
        /// Schnittstelle öffnen und Port-Nummer zwischenspeichern
        /// </summary>
        /// <returns>0 wenn okay sonts Fehlercode</returns>
        //--------------------------------------------------------------------------
        public virtual int Open()
        {
            // Subclasses must override this. The base class always reports NOT_OPENED.
            return (int)PrinterError.NOT_OPENED;
        }

        /// <summary>
        /// close the com port
        /// </summary>
        /// <returns>0 = okay, an error otherwise</returns>
        // CloseCommunication
        //--------------------------------------------------------------------------
        /// <summary>
        /// Schnittstelle schließen
        /// </summary>
        /// <returns>0 wenn okay sonts Fehlercode</returns>
        //--------------------------------------------------------------------------
        public virtual int Close()
        {
            // The base class always reports NOT_CLOSED.
            return (int)PrinterError.NOT_CLOSED;
        }

        /// <summary>
        /// queries the printer's firmware </summary>
        /// version number
        /// <param name="Version">string with printer firmware version number</param>
        /// <returns>0 = okay</returns>
        // "GetInfo"
        //--------------------------------------------------------------------------
        /// <summary>
        /// Ermitteln der Firmware-Version vom Kartendrucker
        /// </summary>
        /// <param name="Version">10 Zeichen große Zeichenkette mit der Firmware-Version</param>
        /// <returns>0 wenn okay sonts Fehlercode</returns>
        //--------------------------------------------------------------------------
        public virtual int GetFirmware(ref string Version)
        {
            int iRetVal = (int)PrinterError.NOT_OPENED;
            // Firmware version request
            if (_comPort != null && _comPort.IsOpen)
            {
                // Stale input is discarded first, so the reply read below belongs to this request.
                _comPort.FlushBuffer();
                strCommand = '\x1b' + "a";
                // Sends 2 command bytes and expects a 10-byte reply. The version is read from the
                // first 10 bytes of bRetData.
                iRetVal = DataToSend(strCommand, 2, 10, 0);
                Version = StringUtils.ConvertDataToString(bRetData, 0x0A, false);
            }
            return iRetVal;
        }

        /// <summary>
        /// queries the current error code of the printer
        /// </summary>
        /// <returns>0 = okay</returns>
        /// 
        // GetErrorCode
        //--------------------------------------------------------------------------
        /// <summary>
        /// Ermitteln des aktuellen Fehlercode des Kartendruckers
        /// </summary>
        /// <returns>0 wenn okay sonts Fehlercode</returns>
        //--------------------------------------------------------------------------
        public virtual int ReadErrorNumber(ref string ErrorNumber)
        {
            int iRetVal = (int)PrinterError.NOT_OPENED;

            if (_comPort != null && _comPort.IsOpen)
            {
                _comPort.FlushBuffer();
                strCommand = '\x1b' + "$E";

                // Sends 3 bytes and expects 5 back, but only the first 4 reply bytes become
                // ErrorNumber.
                iRetVal = DataToSend(strCommand, 3, 5, 0);

                ErrorNumber = StringUtils.ConvertDataToString(bRetData, 4, false);
            }
            return iRetVal;
        }

        /// <summary>
        /// disables the feeding of a card
        /// after sending this command a request for
        /// new card feeding needs to be sent within one second
        /// </summary>
        /// <returns>0 = okay</returns>
        // FeedCardFromFrontSlot
        //--------------------------------------------------------------------------
        /// <summary>
        /// Befehl sperren um einer Karte einzugeben
        /// Nach dem auspruch dieses Befehls innerhalb von 1 ssek wird
        /// nach einer neuen Anforderung für Kartenzufuhr kommen
        /// </summary>
        /// <returns>0 wenn okay sonts Fehlercode</returns>
        //--------------------------------------------------------------------------
        public virtual int DisableFeed()
        {
                int iRetVal = (int)PrinterError.NOT_OPENED;

                if (_comPort != null && _comPort.IsOpen)
                {
                    // Sends the same two bytes as AbortFeed. No reply is awaited.
                    strCommand = '\x1B' + "2"; // DC2
                    iRetVal = DataToSend(strCommand, 2, 0, 0);
                }
            return iRetVal;
        }

        /// <summary>
        /// feeds a card to be printed from the front magazine
        /// </summary>
        /// <returns>0 = okay</returns>
        // FeedCardToManually
        //--------------------------------------------------------------------------
        /// <summary>
        /// Karte von der Front-Eingabe in den Drucker feeden
        /// </summary>
        /// <returns>0 wenn okay sonts Fehlercode</returns>
        //--------------------------------------------------------------------------
        public virtual int FeedCardFromFrontSlot()
        {
            int iRetVal = (int)PrinterError.NOT_OPENED;

            if (_comPort != null && _comPort.IsOpen)
            {
                strCommand = '\x1B' + "1"; // DC1
                // The receive length is 0, so this returns as soon as the command is sent.
                iRetVal = DataToSend(strCommand, 2, 0, 0);
            }
            return iRetVal;
        }

        /// <summary>
        /// feeds a card to be printed from the top magazine
        /// </summary>
        /// <returns>0 = okay</returns>
        // FeedCardFromHopper
        //--------------------------------------------------------------------------
        /// <summary>
        /// Karte von Kartenvorrat Eingabe in den Drucker feeden
        /// </summary>
        /// <returns>0 wenn okay sonts Fehlercode</returns>
        //--------------------------------------------------------------------------
        public virtual int FeedCardFromHopper()
        {
            int iRetVal = (int)PrinterError.NOT_OPENED;

            if (_comPort != null && _comPort.IsOpen)
            {
                strCommand = '\x1B' + "c";
                iRetVal = DataToSend(strCommand, 2, 0, 0);
            }
            return iRetVal;
        }

        /// <summary>
        /// aborts the feeding process for a card
        /// </summary>
        /// <returns>0 = okay</returns>
        // AbortPrinting
        //--------------------------------------------------------------------------
        /// <summary>
        /// Abbruch Karte Einlauf
        /// </summary>
        /// <returns>0 wenn okay sonts Fehlercode</returns>
        //--------------------------------------------------------------------------
        public virtual int AbortFeed()
        {
            int iRetVal = (int)PrinterError.NOT_OPENED;

            if (_comPort != null && _comPort.IsOpen)
            {
                strCommand = '\x1B' + "2";
                iRetVal = DataToSend(strCommand, 2, 0, 0);
            }
            return iRetVal;
        }

        /// <summary>
        /// ejects the card from the printer into the output slot
        /// </summary>
        /// <returns>0 = okay</returns>
        // EjectCard
        //--------------------------------------------------------------------------
        /// <summary>
        /// Ausgabe der Karte aus dem Drucker zum Auswurfschacht
        /// </summary>
        /// <returns>0 wenn okay sonts Fehlercode</returns>
        //--------------------------------------------------------------------------
        public virtual int ExitCard()
        {
            int iRetVal = (int)PrinterError.NOT_OPENED;

            if (_comPort != null && _comPort.IsOpen)
            {
                strCommand = '\x1B' + "3"; // DC3
                iRetVal = DataToSend(strCommand, 2, 0, 0);
            }
            return iRetVal;
        }

        /// <summary>
        /// Druck Start
        /// </summary>
        /// <returns>0 wenn okay sonts Fehlercode</returns>
        //--------------------------------------------------------------------------
        public virtual int PrintCard()
        {
            // The form feed is appended to whatever command string the last call left in
            // strCommand, and the two are sent together.
            strCommand = strCommand + '\x0C';
            return DataToSend(strCommand, strCommand.Length, 0, 0);
        }

        /// <summary>
        /// queries the printer for 'drivers license' data</summary>
        /// from the magnet stripes on the card
        /// <param name="Type">0 = ISO data, 1 = JIS data bytes</param>
        /// <param name="Data">string with the read 'drivers license' data</param>
        /// <returns>0 = okay</returns>
        // ReadCardData()
        //--------------------------------------------------------------------------
        /// <summary>
        /// liest die Magnetspurdaten ein
        /// </summary>
        /// <param name="Type">ISO-(=0) oder JIS-(=1)Daten-Bytes</param>
        /// <param name="Data">die ausgelesenen Daten</param>
        /// <returns>0 wenn okay sonts Fehlercode</returns>
        //--------------------------------------------------------------------------
        public virtual int ReadMagnetData(MagnetTrack Type, ref string Data)
        {
            int iRetVal = (int)PrinterError.NOT_OPENED;
            Data = "";

            if (_comPort != null && _comPort.IsOpen)
            {
                _comPort.FlushBuffer();

                // Only the JIS_II track has a command here. Every other track type returns
                // NOT_CLOSED (-2) without sending anything.
                if (Type == MagnetTrack.JIS_II)
                {
                    iRetVal = 0;
                    strCommand = '\x1B' + "$Mr3";
                }
                else
                {
                    iRetVal = (int)PrinterError.NOT_CLOSED;
                }
                if (iRetVal == 0)
                {
                    // The first reply is read as 3 bytes with a 7000 ms timeout. Those 3 bytes are
                    // the decimal length of the track data that follows.
                    iRetVal = DataToSend(strCommand, strCommand.Length, 3, 0, 7000);
                    if (iRetVal == 0)
                    {
                        int len = 0;
                        try
                        {
                            Data = StringUtils.ConvertDataToString(bRetData, 3, false);

                            // The 3-byte prefix is parsed as a decimal number, for example "012"
                            // gives 12. If the prefix does not parse, Data falls back to "000" and
                            // len to 0, so no second read is made.
                            len = Convert.ToInt16(Data);
                        }
                        catch
                        {
                            Data = "000";
                            len = 0; 
                        }

                        // The second read fetches exactly len bytes. Data keeps its length prefix,
                        // so a 12-byte track comes back as "012" followed by those 12 characters.
                        // If the second read fails, Data holds only the prefix.
                        if (len > 0)
                        {
                            iRetVal = ReceiveData(len);
                            if (iRetVal == 0)
                            {
                                Data = Data + StringUtils.ConvertDataToString(bRetData, len, false);
                            }
                        }
                    }
                    else
                    {
                        // After a failed first exchange, Data is set to "000" so that callers
                        // parsing the length prefix still get a valid, zero-length result.
                        Data = "000"; // Default-Daten für Magnetspurlänge bei Fehlern setzen damit die bekannte Parsemethode funktioniert
                    }
                }
                
                return iRetVal;
            }
            return iRetVal;
        }

        /// <summary>
        /// resets the hard- and software flags that are set by the
        /// printer in the packets with the direction detection information
        /// </summary>
        /// <returns>0 = okay</returns>
        // resetDetectStatus
        //--------------------------------------------------------------------------
        /// <summary>
        /// setzt die Flags in den Daten der Datetektierung zurück
        /// </summary>
        /// <returns>0 wenn okay sonts Fehlercode</returns>
        //--------------------------------------------------------------------------                                                                 
        public virtual int ResetDirectionDetection()
        {
            return (int)PrinterError.NOT_OPENED;
        }

        /// <summary>
        /// queries the current direction detection state of the printer,
        /// which is available as part of the printer status, the output
        /// value is deprecated, use nonvirtual method </summary>
        /// <c>ReadRollerStatus</c> instead
        /// <param name="Data">the read roller status</param>
        /// <returns>0 = okay</returns>
        // ReadRollerRotationStatus
        //--------------------------------------------------------------------------
        /// <summary>
        /// Daten der Drehdetektierung einlesen
        /// </summary>
        /// <param name="Data"> Drehdetektiungsdaten</param>
        /// <returns>0 wenn okay sonts Fehlercode</returns>
        //--------------------------------------------------------------------------
        public virtual int ReadDirectionDetection(ref string Data)
        {
            int iRetVal = (int)PrinterError.NOT_OPENED;

            if (_comPort != null && _comPort.IsOpen)
            {
                _comPort.FlushBuffer();
                strCommand = '\x1B' + "#";

                // An 8-byte reply is expected and returned as text.
                iRetVal = DataToSend(strCommand, strCommand.Length, 8, 0);

                Data = StringUtils.ConvertDataToString(bRetData, 0x08, false);
                return iRetVal;
            }
            return iRetVal;
        }

        /// <summary>
        /// queries the printer for the on-card module's card id number
        /// <param name="Data">the read rfid card id</param>
        /// <returns>0 = okay</returns>
        // ReadRFIDCardNumber
        //--------------------------------------------------------------------------
        /// <summary>
        /// Lesen der Kartenverwaltungsnummer ycd (RFID Modul)
        /// </summary>
        /// <param name="Data">Lesene Kartenummer</param>
        /// <returns>0 wenn okay sonts Fehlercode</returns>
        //--------------------------------------------------------------------------
        public virtual int ReadRfidCardNumber(ref string Data)
        {
            Data = "";
            // The base class clears Data and reports NOT_OPENED.
            return (int)PrinterError.NOT_OPENED;
        }

        /// <summary>
        /// queries the printer for data from the on-card module
        /// <param name="Data">the read rfid card data</param>
        /// <returns>0 = okay</returns>
        // ReadRFIDCardData
        //--------------------------------------------------------------------------
        /// <summary>
        /// Lesen der Kartendaten (RFID Modul)
        /// </summary>
        /// <param name="Data">Lesene Kartendaten</param>
        /// <returns>0 wenn okay sonts Fehlercode</returns>
        //--------------------------------------------------------------------------
        public virtual int ReadRfidCardData(ref string Data)
        {
            Data = "";
            return (int)PrinterError.NOT_OPENED;
        }

        /// <summary>
        /// queries the count of print operations after the last cleaning,
        /// which is available as part of the printer status, the output
        /// value is deprecated, use nonvirtual method </summary>
        /// queries the count of print operations after the last cleaning
        /// <c>ReadPrinterCounter</c> instead
        /// <param name="Data">cleaning counter data</param>
        /// <returns>0 = okay</returns>
        // ReadCleaningCounter
        //--------------------------------------------------------------------------
        /// <summary>
        /// Anzahl der Druckvorgänge nach der letzen Reinigung lesen
        /// </summary>
        /// <param name="Data">Zahl der Druckvorgänge gezählt bis zum letzten Reinigung</param>
        /// <returns>0 wenn okay sonts Fehlercode</returns>
        //--------------------------------------------------------------------------
        public virtual int ReadCleaningCounter(ref string Data)
        {
            Data = "";
            return (int)PrinterError.NOT_OPENED;
        }

        /// <summary>
        /// queries the count of printed cards from the printer, note
        /// that each colour printed counts on the printer but some printer
        /// methods such as print side detection are reduce the 
        /// printer counter by the original value, the value is therefore
        /// not a true counter of printed cards, use method </summary>
        /// <c>ReadOdometerCounter</c> instead
        /// queries the count of printed cards from the printer </summary>
        /// since the last reset of this printer counter
        /// <param name="Data">cards printed printer counter data</param>
        /// <returns>0 = okay</returns>
        // ReadPrinterCounter
        //--------------------------------------------------------------------------
        /// <summary>
        /// Zähler vom Drucker lesen. Farbe und Drehungsdetektierung haben Einfluss auf Zählung
        /// </summary>
        /// <param name="Data">Druckzähler Daten</param>
        /// <returns> 0 wenn okay </returns>
        //--------------------------------------------------------------------------
        public virtual int ReadPrinterCounter(ref string Data)
        {
            Data = "";
            return (int)PrinterError.NOT_OPENED;
        }

        /// <summary>
        /// queries the count of printed cards from the printhead, note
        /// that each colour printed counts on the printhead but some printer
        /// methods such as print side detection are reduce the 
        /// printhead counter by the original value, the value is therefore
        /// not a true counter of printed cards
        /// queries the count of printed cards from the printer </summary>
        /// </summary>
        /// <param name="Data">cards printed printer counter data</param>
        /// <returns>0 = okay</returns>
        // ReadPrintheadCounter
        //--------------------------------------------------------------------------
        /// <summary>
        /// Zähler vom Druckkopf lesen. Farbe und Drehungsdetektierung haben Einfluss auf Zählung 
        /// </summary>
        /// <param name="Data">Druckkopfzählung</param>
        /// <returns> 0 wenn okay </returns>
        //--------------------------------------------------------------------------
        public virtual int ReadPrintheadCounter(ref string Data)
        {
            Data = "";
            return (int)PrinterError.NOT_OPENED;
        }

        /// <summary>
        /// resets all printer counter saved in the eeprom to zero,
        /// see also </summary>
        /// <c>ResetPrinterCounter</c> and </summary>
        /// <c>ResetPrintheadCounter</c>
        /// <returns>0 = okay</returns>
        // ResetPrinterCounter
        //--------------------------------------------------------------------------
        /// <summary>
        /// Setzt alle Drucker-Zähler die in EEPROM gespeichert sind, auf Null 
        /// </summary>
        /// <returns> 0 wenn okay </returns>
        //--------------------------------------------------------------------------
        public virtual int ResetAllCounters()
        {
            return (int)PrinterError.NOT_OPENED;
        }

        /// <summary>
        /// resets the printhead counter to zero,
        /// see also </summary>
        /// <c>ResetPrinterCounter</c> and </summary>
        /// <c>ResetPrintheadCounter</c>
        /// <returns>0 = okay</returns>
        //--------------------------------------------------------------------------
        /// <summary>
        /// Setzt den Printerzähler auf Null
        /// </summary>
        /// <returns> 0 wenn okay </returns>
        //--------------------------------------------------------------------------
        public virtual int ResetPrintheadCounter()
        {
            return (int)PrinterError.NOT_OPENED;
        }

        /// <summary>
        /// queries the printer status
        /// <param name="State"> 
        /// </param>
        /// <returns>0 = okay</returns>
        // MarsAsicStatus
        //--------------------------------------------------------------------------
        /// <summary>
        /// Fragen aktuellen Zustand zum  Kartendrucker
        /// </summary>
        /// <param name="State">Zustand wird hier gegeben als Bit Maske-s.u.</param>
        /// <returns>0 wenn okay sonts Fehlercode</returns>
        //--------------------------------------------------------------------------
        public virtual int PrinterState(ref byte State)
        {
            int iRetVal = (int)PrinterError.NOT_OPENED;

            if (_comPort != null && _comPort.IsOpen)
            {
                _comPort.FlushBuffer();
                strCommand = "";
                strCommand = strCommand + '\x1A';

                iRetVal = DataToSend(strCommand, strCommand.Length, 1, 0);
                // The status is the single reply byte. Its bits match the CXM_ masks above, for
                // example 0x88 means CXM_ERROR together with CXM_CARD_IN_PRINT_POS.
                State = bRetData[0];
                return iRetVal;
            }
            return iRetVal;
        }
        #endregion

        #region Aux Esc i Commands

        #region Reset der Drucklogik
        /// <summary>
        /// Reset der Drucklogik
        /// </summary>
        /// <returns>0 wenn okay sonts Fehlercode</returns>
        //--------------------------------------------------------------------------
        public virtual int PrinterReset1()
        {
            int iRetVal = (int)PrinterError.NOT_OPENED;

            if (_comPort != null && _comPort.IsOpen)
            {
                strCommand = "";
                strCommand = strCommand + '\x1B' + "r1";
                iRetVal = DataToSend(strCommand, strCommand.Length, 0, 0);
            }
            return iRetVal;
        }
        #endregion Reset der Drucklogik

        #region Reset Controler Chip
        /// <summary>
        /// Reset Controler Chip
        /// </summary>
        /// <returns>0 wenn okay sonts Fehlercode</returns>
        //--------------------------------------------------------------------------
        public virtual int PrinterReset2()
        {
            int iRetVal = (int)PrinterError.NOT_OPENED;

            if (_comPort != null && _comPort.IsOpen)
            {
                strCommand = "";
                strCommand = strCommand + '\x1B' + "r2";
                // A value of 240 is passed as the timeout argument, but with a receive length of 0
                // the command is only sent and the timeout is not used.
                iRetVal = DataToSend(strCommand, strCommand.Length, 0, 240);
            }
            return iRetVal;
        }
        #endregion Reset Controler Chip

        #region Neustart des Druckers  (wie auch reset)
        /// <summary>
        /// Reset des internen Prozessors - Neustart des Druckers
        /// </summary>
        /// <returns>0 wenn okay sonts Fehlercode</returns>
        //--------------------------------------------------------------------------
        public virtual int PrinterReset3()
        {
            int iRetVal = (int)PrinterError.NOT_OPENED;

            if (_comPort != null && _comPort.IsOpen)
            {
                strCommand = "";
                strCommand = strCommand + '\x1B' + "r3";
                iRetVal = DataToSend(strCommand, strCommand.Length, 0, 240);
            }
            return iRetVal;
        }
        #endregion 

        #region Reset Printer (Reboot)
        /// <summary>
        /// Reset Printer
        /// </summary>
        /// <returns>0 wenn okay sonts Fehlercode</returns>
        //--------------------------------------------------------------------------
        public virtual int PrinterReboot()
        {
            int iRetVal = (int)PrinterError.NOT_OPENED;

            if (_comPort != null && _comPort.IsOpen)
            {
                strCommand = "";
                strCommand = strCommand + '\x1B' + "$R";
                iRetVal = DataToSend(strCommand, strCommand.Length, 0, 0);
            }
            return iRetVal;
        }
        #endregion 

        #region  Transparent mode
        /// <summary>
        /// Transparent mode
        /// </summary>
        /// <param name="bOn">true on else off</param>
        /// <returns>0 wenn okay sonts Fehlercode</returns>
        //--------------------------------------------------------------------------
        public virtual int TransparentMode(bool bOn)
        {
            return (int)PrinterError.NOT_OPENED;
        }
        #endregion transparent mode

        /// <summary>
        /// send a print area definition to the printer</summary>
        /// into a specific print session
        /// <param name="From">starting line for the print area</param>
        /// <param name="To">end line of the print area</param>
        /// <returns>0 = okay</returns>
        // SendPrintArea
        //--------------------------------------------------------------------------
        /// <summary>
        /// Drückbereich an den Drucker schicken
        /// </summary>
        /// <param name="From"> Start-Linie des Drückbereichs </param>
        /// <param name="To"> End-Linie des Drückbereichs </param>
        /// <returns>0 wenn okay sonts Fehlercode</returns>
        //--------------------------------------------------------------------------
        public virtual int SendPrintArea(int From, int To)
        {
            int iRetVal = (int)PrinterError.NOT_OPENED;

            // Both bounds are clamped to 100..999 so that ToString("D3") always yields exactly
            // three digits. The command therefore stays a fixed eight characters. For example,
            // From = 50 and To = 1200 are sent as "d100999". From is not checked against To.
            From = (From > 999) ? 999 : ((From < 100) ? 100 : From);
            To   = (To > 999) ? 999 : ((To < 100) ? 100 : To);

            if (_comPort != null && _comPort.IsOpen)
            {
                strCommand = '\x1B' + "d" + From.ToString("D3") + To.ToString("D3");
                iRetVal = DataToSend(strCommand, strCommand.Length, 0, 0);
            }
            return iRetVal;
        }

        /// <summary>
        /// similar to the </summary>
        /// <c>SendPrintArea</c> function, specifies an area to be cleared with
        /// the transfer ribbon, this function is required for printers
        /// which do not have a thermo transfer ribbon cleaning rod with
        /// a write/erase printhead or a filing switch
        /// <param name="From">starting line of the erase area</param>
        /// <param name="To">end line of the erase area</param>
        /// <returns>0 = okay</returns>
        // SendEraseArea
        //--------------------------------------------------------------------------
        /// <summary>
        /// Bereich lösschen an den Drucker schicken.
        /// Diese Method ist wenn Druckkopf mit Schreiben und Löschen ausgestattet.(writeerase) 
        /// </summary>
        /// <param name="From"> Start-Linie des Löschenbereichs </param>
        /// <param name="To"> End-Linie des Löschenbereichs </param>
        /// <returns>0 wenn okay sonts Fehlercode</returns>
        //--------------------------------------------------------------------------
        public virtual int SendEraseArea(int From, int To)
        {
            int iRetVal = (int)PrinterError.NOT_OPENED;

            // Same 100..999 clamp as SendPrintArea, which keeps each bound at three digits. For
            // example, From = 5 and To = 300 are sent as "e100300".
            From = (From > 999) ? 999 : ((From < 100) ? 100 : From);
            To = (To > 999) ? 999 : ((To < 100) ? 100 : To);

            if (_comPort != null && _comPort.IsOpen)
            {
                strCommand = '\x1B' + "e" + From.ToString("D3") + To.ToString("D3");
                iRetVal = DataToSend(strCommand, strCommand.Length, 0, 0);
            }
            return iRetVal;
        }

        /// <summary>
        /// moves  card forward </summary>
        /// (viewed from the front of the printer)
        /// <param name="iSteps">count of motor steps to move the card</param>
        /// <returns>0 = okay</returns>
        // MoveCardForward
        //--------------------------------------------------------------------------
        /// <summary>
        /// Karte vorwärts am Kartendrucker bewegen 
        /// </summary>
        /// <param name="iSteps"> Schritten des Motor</param>
        /// <returns>0 wenn okay sonts Fehlercode</returns>
        //--------------------------------------------------------------------------
        public virtual int MoveCardForward(int iSteps)
        {
            int iRetVal = (int)PrinterError.NOT_OPENED;

            if (_comPort != null && _comPort.IsOpen)
            {
                strCommand = "";
                // The step count goes out as three raw bytes, most significant first. For example,
                // iSteps = 0x012345 sends 0x01, 0x23, 0x45. Bits above 24 are dropped by the mask.
                strCommand = '\x1B' + "j" + (char)((iSteps & 0xFF0000) >> 16) +
                            (char)((iSteps & 0x00FF00) >> 8) + (char)((iSteps & 0x0000FF));
                iRetVal = DataToSend(strCommand, strCommand.Length, 0, 0);
            }
            return iRetVal;
        }

        /// <summary>
        /// moves the card backward</summary>
        /// (viewed from the front of the printer)
        /// <param name="iSteps">count of motor steps to move the card</param>
        /// <returns>0 = okay</returns>
        // MoveCardBackward
        //--------------------------------------------------------------------------
        /// <summary>
        /// Karte zurück am Kartendrucker bewegen 
        /// </summary>
        /// <param name="iSteps"> Schritten des Motor</param>
        /// <returns>0 wenn okay sonts Fehlercode</returns>
        //--------------------------------------------------------------------------
        public virtual int MoveCardBackward(int iSteps)
        {
            int iRetVal = (int)PrinterError.NOT_OPENED;

            if (_comPort != null && _comPort.IsOpen)
            {
                strCommand = "";
                // Same three-byte, big-endian step encoding as MoveCardForward. For example,
                // iSteps = 300 (0x00012C) sends 0x00, 0x01, 0x2C.
                strCommand = '\x1B' + "k" + (char)((iSteps & 0xFF0000) >> 16) +
                            (char)((iSteps & 0x00FF00) >> 8) + (char)((iSteps & 0x0000FF));
                iRetVal = DataToSend(strCommand, strCommand.Length, 0, 0);
            }
            return iRetVal;
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// Zeige ein Text eingabe von 20 Zeichen 
        /// </summary>
        /// <param name="bAuto">
        ///                    True => es bleibt bis anderer Text geschicht.
        ///                    False => 10 Sek.
        /// </param>
        /// <param name="szDisplayData">
        ///                          das Text zum Zeigen </param>
        /// <returns> 0 wenn okay sonst Fehlercode </returns>
        //--------------------------------------------------------------------------
        public virtual int SetDisplayContent(bool bAuto, string szDisplayData)
        {
            return (int)PrinterError.NOT_OPENED;
        }

        /// <summary>
        /// Einschreiben den Karteposition in den Drucker
        /// </summary>
        /// <param name="iValue"> -500 < x < 500 Steps der Motor</param>
        /// <returns>0 wenn okay sonts Fehlercode</returns>
        /// ====%OC===============
        //--------------------------------------------------------------------------
        public virtual int SetFactoryCardPositionOffset(int iValue)
        {
            int iRetVal = (int)PrinterError.NOT_OPENED;

            // The value is clamped to -500..500 before formatting. The sign rules below then keep
            // every value at four characters.
            iValue = (iValue > 500) ? 500 : ((iValue < -500) ? -500 : iValue);

            if (_comPort != null && _comPort.IsOpen)
            {
                strCommand = "";
                // "D3" puts a minus sign in front of negative numbers but no plus sign in front of
                // positive ones, so the "+" is added by hand. This keeps the field at four
                // characters in both cases. For example, 42 becomes "+042" and -42 becomes "-042".
                if (iValue >= 0)
                {
                    strCommand = '\x1B' + "%Oc+" + iValue.ToString("D3");
                }
                else
                {
                    strCommand = '\x1B' + "%Oc" + iValue.ToString("D3");
                }
                iRetVal = DataToSend(strCommand, strCommand.Length, 0, 0);
            }
            return iRetVal;
        }

        /// <summary>
        /// Kartepositionsoffset vom Drucker lesen
        /// </summary>
        /// <param name="Value"> -500 < x < 500 Steps der Motor</param>
        /// <returns>0 wenn okay sonts Fehlercode</returns>
        //--------------------------------------------------------------------------
        public virtual int GetFactoryCardPositionOffset(ref int Value)
        {
            int iRetVal = (int)PrinterError.NOT_OPENED;

            if (_comPort != null && _comPort.IsOpen)
            {
                _comPort.FlushBuffer();
                strCommand = "";
                strCommand = strCommand + '\x1B' + "%oc";
                // A receive length of -1 asks the port for end detection instead of a fixed count.
                // The reply length is then taken from iRetLen rather than from a constant.
                iRetVal = DataToSend(strCommand, strCommand.Length, -1, 0);
                string strResult = StringUtils.ConvertDataToString(bRetData, iRetLen, false);

                try
                {
                    // A reply that is not a number gives Value = 0 and NOT_CLOSED (-2). This
                    // replaces whatever the exchange itself returned.
                    Value = Convert.ToInt32(strResult);
                }
                catch
                {
                    Value = 0;
                    iRetVal = (int)PrinterError.NOT_CLOSED;
                }
                return iRetVal;
            }
            return iRetVal;
        }

        /// <summary>
        /// Einschreiben der Temperaturenenergie in den Drucker
        /// </summary>
        /// <param name="iValue"> -100 < x < 100 Prozent der Energie</param>
        /// <returns>0 wenn okay sonts Fehlercode</returns>
        /// 
        /// ==== %OP ===================
        //--------------------------------------------------------------------------
        public virtual int SetPrintEnergy(int iValue)
        {
            int iRetVal = (int)PrinterError.NOT_OPENED;

            // The value is clamped to -100..100. The sign is then written explicitly, so 7 is sent
            // as "$Op+007" and -7 as "$Op-007".
            iValue = (iValue > 100) ? 100 : ((iValue < -100) ? -100 : iValue);

            if (_comPort != null && _comPort.IsOpen)
            {
                strCommand = "";
                if (iValue >= 0)
                {
                    strCommand = '\x1B' + "$Op+" + iValue.ToString("D3");
                }
                else
                {
                    strCommand = '\x1B' + "$Op" + iValue.ToString("D3");
                }
                iRetVal = DataToSend(strCommand, strCommand.Length, 0, 0);
            }
            return iRetVal;
        }

        /// <summary>
        /// Temperaturenenergie vom Drucker lesen
        /// </summary>
        /// <param name="Value"> -100 < x < 100 Prozent der Energie</param>
        /// <returns>0 wenn okay sonts Fehlercode</returns>
        //--------------------------------------------------------------------------
        public virtual int GetPrintEnergy(ref int Value)
        {
            int iRetVal = (int)PrinterError.NOT_OPENED;

            if (_comPort != null && _comPort.IsOpen)
            {
                _comPort.FlushBuffer();
                strCommand = "";
                strCommand = strCommand + '\x1B' + "$op";
                // Uses end detection (-1) like GetFactoryCardPositionOffset. The text reply is
                // parsed from iRetLen bytes.
                iRetVal = DataToSend(strCommand, strCommand.Length, -1, 0);
                string strResult = StringUtils.ConvertDataToString(bRetData, iRetLen, false);

                try
                {
                    Value = Convert.ToInt32(strResult);
                }
                catch
                {
                    Value = 0;
                    iRetVal = (int)PrinterError.NOT_CLOSED;
                }
                return iRetVal;
            }
            return iRetVal;
        }

        /// <summary>
        /// Einschreiben der Temperaturenenergie in den Drucker
        /// </summary>
        /// <param name="iValue"> -100 < x < 100 Prozent der Energie</param>
        /// <returns>0 wenn okay sonts Fehlercode</returns>
        /// 
        /// ==== %OP ===================
        //--------------------------------------------------------------------------
        public virtual int SetFactoryPrintEnergy(int iValue)
        {
            int iRetVal = (int)PrinterError.NOT_OPENED;

            // Same clamp and explicit-sign format as SetPrintEnergy, but the command letter is the
            // upper-case "$OP".
            iValue = (iValue > 100) ? 100 : ((iValue < -100) ? -100 : iValue);

            if (_comPort != null && _comPort.IsOpen)
            {
                strCommand = "";
                if (iValue >= 0)
                {
                    strCommand = '\x1B' + "$OP+" + iValue.ToString("D3");
                }
                else
                {
                    strCommand = '\x1B' + "$OP" + iValue.ToString("D3");
                }
                iRetVal = DataToSend(strCommand, strCommand.Length, 0, 0);
            }
            return iRetVal;
        }

        /// <summary>
        /// Einschreiben der Temperaturenenergie in den Drucker
        /// </summary>
        /// <param name="iValue"> -100 < x < 100 Prozent der Energie</param>
        /// <returns>0 wenn okay sonts Fehlercode</returns>
        /// 
        /// ==== %OP ===================
        //--------------------------------------------------------------------------
        public virtual int SetTemporaryPrintEnergy(int iValue)
        {
            int iRetVal = (int)PrinterError.NOT_OPENED;

            // Same clamp and sign format, sent with the "$OT" command.
            iValue = (iValue > 100) ? 100 : ((iValue < -100) ? -100 : iValue);

            if (_comPort != null && _comPort.IsOpen)
            {
                strCommand = "";
                if (iValue >= 0)
                {
                    strCommand = '\x1B' + "$OT+" + iValue.ToString("D3");
                }
                else
                {
                    strCommand = '\x1B' + "$OT" + iValue.ToString("D3");
                }
                iRetVal = DataToSend(strCommand, strCommand.Length, 0, 0);
            }
            return iRetVal;
        }

        /// <summary>
        /// Temperaturenenergie vom Drucker lesen. vom Werk festgelegt
        /// </summary>
        /// <param name="Value"> -100 < x < 100 Prozent der Energie</param>
        /// <returns>0 wenn okay sonts Fehlercode</returns>
        //--------------------------------------------------------------------------
        public virtual int GetFactoryPrintEnergy(ref int Value)
        {
            int iRetVal = (int)PrinterError.NOT_OPENED;

            if (_comPort != null && _comPort.IsOpen)
            {
                _comPort.FlushBuffer();
                strCommand = "";
                strCommand = strCommand + '\x1B' + "$oP";
                // Uses end detection (-1). A reply that cannot be parsed gives Value = 0 and
                // returns NOT_CLOSED.
                iRetVal = DataToSend(strCommand, strCommand.Length, -1, 0);
                string strResult = StringUtils.ConvertDataToString(bRetData, iRetLen, false);

                try
                {
                    Value = Convert.ToInt32(strResult);
                }
                catch
                {
                    Value = 0;
                    iRetVal = (int)PrinterError.NOT_CLOSED;
                }
                return iRetVal;
            }
            return iRetVal;
        }

        /// <summary>
        /// Einschreiben der Chipleser Typ in den Drucker
        /// </summary>
        /// <param name="bValue"> 0 oder 1 der Typ von Chipleser</param>
        /// <returns>0 wenn okay sonst Fehlercode</returns>
        /// 
        /// === %OC ===========================
        //--------------------------------------------------------------------------
        public virtual int SetChipreaderType(byte bValue)
        {
            int iRetVal = (int)PrinterError.NOT_OPENED;

            if (_comPort != null && _comPort.IsOpen)
            {
                strCommand = "";
                // The chip reader type is sent as one raw byte after "%OC".
                strCommand = strCommand + '\x1B' + "%OC" + (char)bValue;
                iRetVal = DataToSend(strCommand, strCommand.Length, 0, 0);
            }
            return iRetVal;
        }

        /// <summary>
        /// Lesen den Typ von Kartenleser vom Drucker
        /// </summary>
        /// <param name="Value"> 0 oder 1 der Typ von Chipleser</param>
        /// <returns>0 wenn okay sonts Fehlercode</returns>
        //--------------------------------------------------------------------------
        public virtual int GetChipreaderType(ref byte Value)
        {
            int iRetVal = (int)PrinterError.NOT_OPENED;

            if (_comPort != null && _comPort.IsOpen)
            {
                _comPort.FlushBuffer();
                strCommand = "";
                strCommand = strCommand + '\x1B' + "%oC";
                iRetVal = DataToSend(strCommand, strCommand.Length, 1, 0);
                // The type is the single reply byte.
                Value = bRetData[0];
            }
            return iRetVal;
        }

        /// <summary>
        /// legt Status-Bits fest
        /// </summary>
        /// <param name="bValue"> value für Status Bits </param>
        public virtual int SetPrinterDefinitionBits(byte bValue)
        {
            int iRetVal = (int)PrinterError.NOT_OPENED;

            if (_comPort != null && _comPort.IsOpen)
            {
                strCommand = "";
                // The definition bits go out as one raw byte.
                strCommand = strCommand + '\x1B' + "%OL" + (char)bValue;
                iRetVal = DataToSend(strCommand, strCommand.Length, 0, 0);
            }
            return iRetVal;
        }

        /// <summary>
        /// liest Status-Bits
        /// </summary>
        /// <param name="Value"> value für Status Bits </param>
        public virtual int GetPrinterDefinitionBits(ref byte Value)
        {
            int iRetVal = (int)PrinterError.NOT_OPENED;

            if (_comPort != null && _comPort.IsOpen)
            {
                _comPort.FlushBuffer();
                strCommand = "";
                strCommand = strCommand + '\x1B' + "%oL";
                iRetVal = DataToSend(strCommand, strCommand.Length, 1, 0);
                // The definition bits come back as the single reply byte.
                Value = bRetData[0];
            }
            return iRetVal;
        }

        /// <summary>
        /// legt erweiterte Status-Bits fest
        /// </summary>
        /// <param name="bValue"> value für erweiterte Status Bits </param>
        public virtual int SetPrinterDefinitionBitsExt(byte bValue)
        {
            int iRetVal = (int)PrinterError.NOT_OPENED;

            if (_comPort != null && _comPort.IsOpen)
            {
                strCommand = "";
                strCommand = strCommand + '\x1B' + "%OE" + (char)bValue;
                iRetVal = DataToSend(strCommand, strCommand.Length, 0, 0);
            }
            return iRetVal;
        }

        /// <summary>
        /// liest erweiterte Status-Bits
        /// </summary>
        /// <param name="Value"> value für erweiterte Status Bits </param>
        public virtual int GetPrinterDefinitionBitsExt(ref byte Value)
        {
            int iRetVal = (int)PrinterError.NOT_OPENED;

            if (_comPort != null && _comPort.IsOpen)
            {
                _comPort.FlushBuffer();
                strCommand = "";
                strCommand = strCommand + '\x1B' + "%oE";
                iRetVal = DataToSend(strCommand, strCommand.Length, 1, 0);
                Value = bRetData[0];
            }
            return iRetVal;
        }

        /// <summary>
        /// Einschreiben den Drucker positionskorrektur
        /// </summary>
        /// <param name="iValue"> -50 < x < 50 in ZeilenSchritte vom Druckkopf</param>
        /// <returns>0 wenn okay sonts Fehlercode</returns>
        /// 
        /// ==== %OB ===================
        //--------------------------------------------------------------------------
        public virtual int SetPrinterPositionCorrection(int iValue)
        {
            int iRetVal = (int)PrinterError.NOT_OPENED;

            // The value is clamped to -50..50. It is formatted with a sign and three digits, so -3
            // becomes "-003" and 3 becomes "+003".
            iValue = (iValue > 50) ? 50 : ((iValue < -50) ? -50 : iValue);

            if (_comPort != null && _comPort.IsOpen)
            {
                strCommand = "";
                if (iValue >= 0)
                {
                    strCommand = '\x1B' + "%OB+" + iValue.ToString("D3");
                }
                else
                {
                    strCommand = '\x1B' + "%OB" + iValue.ToString("D3");
                }
                iRetVal = DataToSend(strCommand, strCommand.Length, 0, 0);
            }
            return iRetVal;
        }

        /// <summary>
        /// Lesen den Drucker positionskorrektur vom Drucker
        /// </summary>
        /// <param name="Value"> -50 < x < 50 in ZeilenSchritte vom Druckkopf</param>
        /// <returns>0 wenn okay sonts Fehlercode</returns>
        //--------------------------------------------------------------------------
        public virtual int GetPrinterPositionCorrection(ref int Value)
        {
            int iRetVal = (int)PrinterError.NOT_OPENED;

            if (_comPort != null && _comPort.IsOpen)
            {
                _comPort.FlushBuffer();
                strCommand = "";
                strCommand = strCommand + '\x1B' + "%oB";
                // A fixed 5-byte reply is expected, but the parse below uses iRetLen, which is
                // whatever the last receive actually stored.
                iRetVal = DataToSend(strCommand, strCommand.Length, 5, 0);
                string strResult = StringUtils.ConvertDataToString(bRetData, iRetLen, false);

                try
                {
                    Value = Convert.ToInt32(strResult);
                }
                catch
                {
                    Value = 0;
                    iRetVal = (int)PrinterError.NOT_CLOSED;
                }
                return iRetVal;
            }
            return iRetVal;
        }

        /// <summary>
        /// Einschreiben der Seriennummer des Druckers als string
        /// </summary>
        /// <param name="SerialNumber10Digit">Seriennummer</param>
        /// <returns>0 wenn okay sonts Fehlercode</returns>
        //--------------------------------------------------------------------------
        public virtual int SetPrinterSerialNumber(string SerialNumber10Digit)
        {
            int iRetVal = (int)PrinterError.NOT_OPENED;

            if (_comPort != null && _comPort.IsOpen)
            {
                // Serienummer auf 10 Chars erweitern
                while (SerialNumber10Digit.Length < 10)
                {
                    SerialNumber10Digit = '0' + SerialNumber10Digit;
                }

                // Tell Printer via CDC the New Serial Number
                strCommand = "";
                strCommand = strCommand + '\x1B' + "%OS" + SerialNumber10Digit.Substring(0, 10);
                iRetVal = DataToSend(strCommand, strCommand.Length, 0, 0);
            }
            return iRetVal;
        }

        /// <summary>
        /// Lesen der Seriennummer des Druckers als string
        /// </summary>
        /// <param name="Value">Seriennummer</param>
        /// <returns>0 wenn okay sonts Fehlercode</returns>
        //--------------------------------------------------------------------------
        public virtual int GetPrinterSerialNumber(ref string Value)
        {
            int iRetVal = (int)PrinterError.NOT_OPENED;

            if (_comPort != null && _comPort.IsOpen)
            {
                _comPort.FlushBuffer();
                strCommand = "";
                strCommand = strCommand + '\x1B' + "%oS";
                iRetVal = DataToSend(strCommand, strCommand.Length, 10, 0);
                // Exactly 10 reply bytes are returned as text.
                Value = StringUtils.ConvertDataToString(bRetData, 10, false);
            }
            return iRetVal;
        }

        /// <summary>
        /// Einschreiben der MAC der Ethernet-Schnittstelle des Druckers als string
        /// </summary>
        /// <param name="MacNumber12Digit">MAC-Nummer</param>
        /// <returns>0 wenn okay sonts Fehlercode</returns>
        //--------------------------------------------------------------------------
        public virtual int SetPrinterMAC(string MacNumber12Digit)
        {
            int iRetVal = (int)PrinterError.NOT_OPENED;

            if (_comPort != null && _comPort.IsOpen)
            {
                // Serienummer auf 12 Chars erweitern
                while (MacNumber12Digit.Length < 12)
                {
                    MacNumber12Digit = '0' + MacNumber12Digit;
                }

                // Tell Printer via CDC the New MAC Number
                strCommand = "";
                strCommand = strCommand + '\x1B' + "%OM" + MacNumber12Digit.Substring(0, 12);
                iRetVal = DataToSend(strCommand, strCommand.Length, 0, 0);
            }
            return iRetVal;
        }

        /// <summary>
        /// Lesen der MAC der Ethernet-Schnittstelle des Druckers als string
        /// </summary>
        /// <param name="Value">MAC Adresse</param>
        /// <returns>0 wenn okay sonts Fehlercode</returns>
        //--------------------------------------------------------------------------
        public virtual int GetPrinterMAC(ref string Value)
        {
            int iRetVal = (int)PrinterError.NOT_OPENED;

            if (_comPort != null && _comPort.IsOpen)
            {
                _comPort.FlushBuffer();
                strCommand = "";
                strCommand = strCommand + '\x1B' + "%oM";
                iRetVal = DataToSend(strCommand, strCommand.Length, 12, 0);
                // Exactly 12 reply bytes are returned as text.
                Value = StringUtils.ConvertDataToString(bRetData, 12, false);
            }
            return iRetVal;
        }

        /// <summary>
        /// Einschreiben der IP-Adresse des Druckers
        /// </summary>
        /// <param name="IPString">IP-Adresse</param>
        /// <returns>0 wenn okay sonts Fehlercode</returns>
        //--------------------------------------------------------------------------
        public virtual int SetPrinterIP(string IPString)
        {
            // Starts at NO_ERROR so that a parse error from IPStringToByteArray can be returned as
            // it is.
            int iRetVal = (int)PrinterError.NO_ERROR;
            byte[] IPByteArray = new byte[4];

            if (_comPort != null && _comPort.IsOpen)
            {
                iRetVal = IPStringToByteArray(IPString, ref IPByteArray);
                if (iRetVal == (int)PrinterError.NO_ERROR)
                {
                    // Tell Printer via CDC the New IP Adresse
                    strCommand = "";
                    strCommand = strCommand + '\x1B' + "%OI";
                    strCommand = strCommand + (char)IPByteArray[0];
                    strCommand = strCommand + (char)IPByteArray[1];
                    strCommand = strCommand + (char)IPByteArray[2];
                    strCommand = strCommand + (char)IPByteArray[3];
                    iRetVal = DataToSend(strCommand, strCommand.Length, 0, 0);
                }
            }
            else
            {
                iRetVal = (int)PrinterError.NOT_OPENED;
            }
            return iRetVal;
        }

        /// <summary>
        /// Lesen der IP-Adresse des Druckers
        /// </summary>
        /// <param name="Value">IP-Adresse</param>
        /// <returns>0 wenn okay sonts Fehlercode</returns>
        //--------------------------------------------------------------------------
        public virtual int GetPrinterIP(ref string Value)
        {
            int iRetVal = (int)PrinterError.NOT_OPENED;

            if (_comPort != null && _comPort.IsOpen)
            {
                _comPort.FlushBuffer();
                strCommand = "";
                strCommand = strCommand + '\x1B' + "%oI";
                iRetVal = DataToSend(strCommand, strCommand.Length, 4, 0);
                Value = "";
                Value = Value + bRetData[0].ToString() + ".";
                Value = Value + bRetData[1].ToString() + ".";
                Value = Value + bRetData[2].ToString() + ".";
                Value = Value + bRetData[3].ToString();
                return iRetVal;
            }
            return iRetVal;   
        }

        /// <summary>
        /// Einschreiben der Subnetmask des Druckers
        /// </summary>
        /// <param name="SubnetMask">Subnetmask</param>
        /// <returns>0 wenn okay sonts Fehlercode</returns>
        //--------------------------------------------------------------------------
        public virtual int SetPrinterSubnetMask(string SubnetMask)
        {
            int iRetVal = (int)PrinterError.NO_ERROR;
            byte[] SubnetMaskByteArray = new byte[4];

            if (_comPort != null && _comPort.IsOpen)
            {
                iRetVal = IPStringToByteArray(SubnetMask, ref SubnetMaskByteArray);
                if (iRetVal == (int)PrinterError.NO_ERROR)
                {
                    // Tell Printer via CDC the New IP Adresse
                    strCommand = "";
                    strCommand = strCommand + '\x1B' + "%ON";
                    // The mask is sent as four raw bytes, in the same way as the IP address.
                    strCommand = strCommand + (char)SubnetMaskByteArray[0];
                    strCommand = strCommand + (char)SubnetMaskByteArray[1];
                    strCommand = strCommand + (char)SubnetMaskByteArray[2];
                    strCommand = strCommand + (char)SubnetMaskByteArray[3];
                    iRetVal = DataToSend(strCommand, strCommand.Length, 0, 0);
                }
            }
            else
            {
                iRetVal = (int)PrinterError.NOT_OPENED;
            }
            return iRetVal;
        }

        /// <summary>
        /// Lesen der Subnetmask des Druckers
        /// </summary>
        /// <param name="Value">Subnetmask</param>
        /// <returns>0 wenn okay sonts Fehlercode</returns>
        //--------------------------------------------------------------------------
        public virtual int GetPrinterSubnetMask(ref string Value)
        {
            int iRetVal = (int)PrinterError.NOT_OPENED;

            if (_comPort != null && _comPort.IsOpen)
            {
                _comPort.FlushBuffer();
                strCommand = "";
                strCommand = strCommand + '\x1B' + "%oN";
                iRetVal = DataToSend(strCommand, strCommand.Length, 4, 0);
                Value = "";
                // The four reply bytes are formatted as a dotted-decimal mask.
                Value = Value + bRetData[0].ToString() + ".";
                Value = Value + bRetData[1].ToString() + ".";
                Value = Value + bRetData[2].ToString() + ".";
                Value = Value + bRetData[3].ToString();
                return iRetVal;
            }
            return iRetVal;
        }

        #region Ini-Funktionen
        /// <summary>
        /// collect data to be sent to the printer,
        /// this needs to be done before the creation of the
        /// bitmap but after setting various printer options
        /// with the Ini* functions
        /// </summary>
        /// <param name="bData">byte buffer with additional
        ///             data to be sent to the printer</param>
        /// <param name="iLen">length of code in the </param>
        /// <c>bData</c> buffer
        /// <param name="StartToPrint">true, if </param>
        /// <c>bData</c> requires a form feed command at the end
        /// <returns>0 = okay</returns>
        //--------------------------------------------------------------------------
        /// <summary>
        /// Daten zum Drucker send und gleichzeitig drucken
        /// </summary>
        /// <param name="bData">Druckdaten</param>
        /// <param name="iLen">Größe der Druckdaten</param>
        /// <param name="StartToPrint">Info für Treiber stopt nach dem letzten Zeile</param>
        /// <returns>0 wenn okay sonts Fehlercode</returns>
        //--------------------------------------------------------------------------
        public virtual int SendPrinterData(ref byte[] bData, int iLen, bool StartToPrint = false)
        {
            if (_comPort != null && _comPort.IsOpen)
            {
                strCommand = "";
                // The print data is copied to the start of bCmdData. The optional form feed is
                // written at position iLen, so iLen + 1 must fit in the buffer.
                bData.CopyTo(bCmdData, 0);
                if (StartToPrint == true)
                {
                    // A form feed after the data starts the print, and the sent length grows by
                    // one.
                    bCmdData[iLen] = (byte)'\x0C';
                    iLen++;
                }

                return DataToSend(bCmdData, iLen, 0, 0);
            }
            return (int)PrinterError.NOT_OPENED;
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// Daten zum Drucker send und gleichzeitig drucken und auf die Antwort warten
        /// </summary>
        /// <param name="bData">Druckdaten</param>
        /// <param name="iLen">Größe der Druckdaten</param>
        /// <param name="iRecLen"></param>
        /// <param name="StartToPrint">Info für Treiber stopt nach dem letzten Zeile</param>
        /// <returns>0 wenn okay sonts Fehlercode</returns>
        //--------------------------------------------------------------------------
        public virtual int SendPrinterData(ref byte[] bData, int iLen, int iRecLen, bool StartToPrint = false)
        {
            if (_comPort != null && _comPort.IsOpen)
            {
                strCommand = "";
                bData.CopyTo(bCmdData, 0);
                if (StartToPrint == true)
                {
                    bCmdData[iLen] = (byte)'\x0C';
                    iLen++;
                }

                // The same as the overload above, except that it waits for iRecLen reply bytes, or
                // uses end detection when iRecLen is -1.
                return DataToSend(bCmdData, iLen, iRecLen, 0);
            }
            return (int)PrinterError.NOT_OPENED;
        }

        /// <summary>
        /// read from the printer any data the printer
        /// may have sent to the computer
        /// before sending any data, the read operation
        /// needs to be enabled with a non zero </summary>
        /// <c>iLen</c>
        /// <param name="bData">read data</param>
        /// <param name="iLen">length of data to be read from the printer</param>
        /// <param name="iRecLen">length of data actually read by the method call</param>
        /// <returns>0 = okay</returns>
        //--------------------------------------------------------------------------
        /// <summary>
        /// Daten vom Drucker lesen .
        /// Vor dem ersten Datengesendmeldung muss den Empfangslänge definiert sein 
        /// </summary>
        /// <param name="bData">Empfangsdaten</param>
        /// <param name="iLen">Für unbestimmte Zahl = -1</param>
        /// <param name="iRecLen">Empfangsdaten größe </param>
        /// <returns>0 wenn okay sonts Fehlercode</returns>
        //--------------------------------------------------------------------------
        public virtual int ReadPrinterData(ref byte[] bData, int iLen, ref int iRecLen)
        {
            int iRetVal = (int)PrinterError.NO_ERROR;

            if (_comPort != null && _comPort.IsOpen)
            {
                // A length of 0 or less reads nothing and returns 0 with iRecLen = 0.
                if (iLen > 0)
                {
                    iRetVal = ReceiveData(iLen);
                    if (iRetVal == (int)PrinterError.NO_ERROR)
                    {
                        iRecLen = iLen;
                        // On success, exactly iLen bytes are copied out, so bData must hold at
                        // least iLen bytes.
                        Buffer.BlockCopy(bRetData, 0, bData, 0, iRecLen);
                    }
                    else
                    {
                        // Any receive failure is reported as NOT_OPENED, and iRecLen is set to 0.
                        iRetVal = (int)PrinterError.NOT_OPENED;
                        iRecLen = 0;
                    }
                }
                else
                {
                    iRecLen = 0;
                }
            }
            return iRetVal;
        }
        #endregion

        /// <summary>
        /// force the driver to flush its receive buffer, which
        /// is necessary when multiple controller are connected
        /// to one COM port, because the Receive Buffer does not
        /// know from which controller is was expected to receive
        /// the data, so the receive buffer needs to be emptied any
        /// time the project communicates with a new controller
        /// </summary>
        //--------------------------------------------------------------------------
        /// <summary>
        /// Flush buffer für empfangene Daten
        /// </summary>
        /// <returns>0 wenn okay sonts Fehlercode</returns>
        //--------------------------------------------------------------------------
        public virtual int FlushReceiveBuffer()
        {
            int iRetVal = (int)PrinterError.NO_ERROR;

            if (_comPort != null && _comPort.IsOpen)
            {
                // Discards pending input. This always returns NO_ERROR, even when no port is open.
                _comPort.FlushBuffer();
            }
            return iRetVal;
        }

        /// <summary>
        /// Lesen der A/D-Wandler-Wert -Motorstrom -als Integer
        /// ==== %a ===================
        /// </summary>
        /// <param name="Channel">A/D-Wandler-Kanal (0..7), Standard = 0, Motorstrom</param>
        /// <returns>0 wenn okay sonts Fehlercode</returns>
        //--------------------------------------------------------------------------
        public virtual int GetAdValue(ref int Value, int Channel)
        {
            int iRetVal = (int)PrinterError.NOT_OPENED;

            if (_comPort != null && _comPort.IsOpen)
            {
                _comPort.FlushBuffer();
                strCommand = "";
                strCommand = '\x1B' + "%A" + Channel.ToString();
                // The channel is sent as decimal text, so channel 3 gives "%A3". The reply is
                // expected as 5 bytes and parsed from iRetLen.
                iRetVal = DataToSend(strCommand, strCommand.Length, 5, 0);
                string strResult = StringUtils.ConvertDataToString(bRetData, iRetLen, false);

                try
                {
                    Value = Convert.ToInt32(strResult);
                }
                catch
                {
                    Value = 0;
                    iRetVal = (int)PrinterError.NOT_CLOSED;
                }
                return iRetVal;
            }
            return iRetVal;
        }

        /// <summary>
        /// reads the internal build values from the printer,
        /// available for build 234 on
        /// </summary>
        // ReadBuildString
        //--------------------------------------------------------------------------
        /// <summary>
        /// Prüft und gibt die Version diese Treiber
        /// </summary>
        //--------------------------------------------------------------------------
        public virtual int ReadBuildString()
        {
            // The base class reports NOT_OPENED without sending anything.
            int iRetVal = (int)PrinterError.NOT_OPENED;

            return iRetVal;
        }


        private static int IPStringToByteArray(string IPString, ref byte[] Values)
        {
            int iRetVal = (int)PrinterError.NO_ERROR;

            try
            {
                // Exactly four dot-separated parts are required. Any other count, or a part that
                // does not parse, returns ALREADY_OPEN (-3).
                string[] s = IPString.Split('.');
                if (s.Length != 4)
                {
                    iRetVal = (int)PrinterError.ALREADY_OPEN;
                }

                if (iRetVal == (int)PrinterError.NO_ERROR)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        // Each part is converted to int and cast to byte. In an unchecked context,
                        // values above 255 wrap, so 300 becomes 44.
                        Values[i] = (byte)Convert.ToInt32(s[i]);
                    }
                }
            }
            catch
            {
                iRetVal = (int)PrinterError.ALREADY_OPEN;
            }
            return iRetVal;
        }
        #endregion

        protected virtual void DoInfo(string strInfo)
        {
            PrinterMessageEventArgs.PrinterMessageType msgType = 
                            PrinterMessageEventArgs.PrinterMessageType.msgNotDefined;
            // Info, log and state messages are all sent as msgNotDefined with no data bytes.
            DoMessageEvent(this, new PrinterMessageEventArgs(msgType, strInfo, null, 0, 0));
        }

        //--------------------------------------------------------------------------
        /// <summary>
        ///  Aufruf eines Log-Events
        /// </summary>
        /// <param name="strLog">Log, der an die Anwendung übergeben wird</param>
        //--------------------------------------------------------------------------
        protected virtual void DoLog(string strLog)
        {
            PrinterMessageEventArgs.PrinterMessageType msgType = 
                            PrinterMessageEventArgs.PrinterMessageType.msgNotDefined;
            DoMessageEvent(this, new PrinterMessageEventArgs(msgType, strLog, null, 0, 0));
        }

        //--------------------------------------------------------------------------
        /// <summary>
        ///  Aufruf eines Status-Events
        /// </summary>
        /// <param name="strState">Status, der an die Anwendung übergeben wird</param>
        //--------------------------------------------------------------------------
        protected void DoState(string strState)
        {
            PrinterMessageEventArgs.PrinterMessageType msgType =
                            PrinterMessageEventArgs.PrinterMessageType.msgNotDefined;
            DoMessageEvent(this, new PrinterMessageEventArgs(msgType, strState, null, 0, 0));
        }

        /// <summary>
        /// start printing of a card
        /// </summary>
        /// <returns>0 = okay</returns>
        //--------------------------------------------------------------------------
        /// <summary>
        /// Initialisieren von Druckdaten bevor jedes Karte gedruckt wird
        /// </summary>
        /// <returns>0 wenn okay sonst Fehlercode</returns>
        //--------------------------------------------------------------------------
        public virtual int InitPrintData()
        {
            // Clears all collected areas and bitmaps and turns erase back on before each card is
            // built.
            _PrintWithoutErase = false;
            for (int i = 0; i < _ListPrintArea.Count; i++)
            {
                _ListPrintArea[i] = null;
            }
            _ListPrintArea.Clear();
           
            for (int i = 0; i < _ListBitmap.Count; i++)
            {
                _ListBitmap[i] = null;
            }
            _ListBitmap.Clear();
            return (int)PrinterError.NO_ERROR;
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// wenn Druckbereich ohne farbloschen ist
        /// </summary>
        /// <param name="bfOn"></param>
        //--------------------------------------------------------------------------
        public virtual int SetPrintWitoutErase(bool bfOn)
        {
            // The flag is only stored here. InitPrintData resets it to false.
            _PrintWithoutErase = bfOn;
            return (int)PrinterError.NO_ERROR;
        }

        /// <summary>
        /// Einfügen eines Texts in Druckbitmap      
        /// </summary>
        /// <param name="strText">Text</param>
        /// <param name="iPosX">X-Position des Texts im Kartenfeld.</param>
        /// <param name="iPosY">Y-Position des Texts im Kartenfeld.</param>
        /// <param name="bLandscape">Aufrecht?</param>
        /// <returns>0 wenn okay sonst Fehlercode</returns>
        //--------------------------------------------------------------------------
        public virtual int AddText(string strText, uint iPosX, uint iPosY, bool bLandscape, bool bRotate180Degrees)
        {
            return (int)PrinterError.NO_ERROR;
        }

        /// <summary>
        /// Einfügen eines Texts in Druckbitmap      
        /// </summary>
        /// <param name="strText">Text</param>
        /// <param name="iPosX">X-Position des Texts im Kartenfeld.</param>
        /// <param name="iPosY">Y-Position des Texts im Kartenfeld.</param>
        /// <param name="bLandscape">Aufrecht?</param>
        /// <returns>0 wenn okay sonst Fehlercode</returns>
        //--------------------------------------------------------------------------
        public virtual int AddText(string strText, uint iPosX, uint iPosY, bool bLandscape, 
                                   bool bRotate180Degrees, PrinterFonts FontSize, 
                                   bool RightAligned)
        {
            // The base class reports NOT_OPENED. The shorter overload returns NO_ERROR instead.
            return (int)PrinterError.NOT_OPENED;
        }
        /// <summary>
        /// Add a new print Area
        /// </summary>
        //--------------------------------------------------------------------------
        public virtual int AddPrintArea(uint StartX, uint EndX, uint StartY, uint EndY)
        {
            PrintArea addPrintArea = new PrintArea();

            addPrintArea.StartX = StartX;
            addPrintArea.EndX   = EndX;
            addPrintArea.StartY = StartY;
            addPrintArea.EndY   = EndY;
            // Areas added without the flag never use partial erase.
            addPrintArea.PartialErase = false;
            _ListPrintArea.Add(addPrintArea);
            return (int)PrinterError.NO_ERROR;
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// Hinzufügen intenes Druckbereich
        /// </summary>
        /// <param name="StartX"></param>
        /// <param name="EndX"></param>
        /// <param name="StartY"></param>
        /// <param name="EndY"></param>
        /// <param name="UsePartialErase"></param>
        //--------------------------------------------------------------------------
        public virtual int AddPrintArea(uint StartX, uint EndX, uint StartY, uint EndY, bool UsePartialErase)
        {
            PrintArea addPrintArea = new PrintArea();

            addPrintArea.StartX = StartX;
            addPrintArea.EndX = EndX;
            addPrintArea.StartY = StartY;
            addPrintArea.EndY = EndY;
            addPrintArea.PartialErase = UsePartialErase;
            _ListPrintArea.Add(addPrintArea);
            return (int)PrinterError.NO_ERROR;
        }


        /// <summary>
        /// Einfügen eines Bilds in Druckbitmap
        /// </summary>
        /// <param name="xPos">X-Position des Bilds im Kartenfeld.</param>
        /// <param name="yPos">Y-Position des Bilds im Kartenfeld.</param>
        /// <param name="bmp">Bildfeld</param>
        /// <param name="width">Breite</param>
        /// <param name="height">Höhe</param>
        /// <returns>0 wenn okay sonst Fehlercode</returns>
        //--------------------------------------------------------------------------
        public virtual int AddBitmap(uint xPos, uint yPos, System.Drawing.Bitmap bmp, uint width, uint height, VELSATO.Imaging.Ditheringalgorithm dither)
        {
            BasicPrinterBitmap addBitmap = new BasicPrinterBitmap();

            addBitmap.PosX = xPos;
            addBitmap.PosY = yPos;
            addBitmap.Width = width;
            addBitmap.Height = height;
            // Only the reference to bmp is stored, so the caller must keep the bitmap alive until
            // the card is printed.
            addBitmap.Bitmap = bmp;
            addBitmap.Dither = dither;
            _ListBitmap.Add(addBitmap);

            return (int)PrinterError.NO_ERROR;
        }

        /// <summary>
        /// sets the material type of rewritable cards, the base class has none
        /// </summary>
        public virtual int SetMaterialType(TrwMaterialType MType)
        {
            return (int)PrinterError.NOT_OPENED;
        }

        /// <summary>
        /// reads the material type of rewritable cards, the base class has none
        /// </summary>
        public virtual int GetMaterialType(ref TrwMaterialType MType)
        {
            MType = TrwMaterialType.UNKNOWN_TYPE;
            return (int)PrinterError.NOT_OPENED;
        }

        /// <summary>
        /// reads the printhead correction offset of the print energy, the base class has none
        /// </summary>
        public virtual int GetPrintEnergyPrintheadCorrectionOffset(ref int Value)
        {
            return (int)PrinterError.NOT_OPENED;
        }

        /// <summary>
        /// measures the printhead, the base class has none
        /// </summary>
        public virtual int GetPrintheadState(ref string State)
        {
            State = "";
            return (int)PrinterError.NOT_OPENED;
        }

        /// <summary>
        /// the names of all material types
        /// </summary>
        public static string[] GetMaterialTypes()
        {
            return Enum.GetNames(typeof(TrwMaterialType));
        }

        /// <summary>
        /// the name of a material type, Unknown if there is none
        /// </summary>
        public static string GetMaterialTypeName(TrwMaterialType MType)
        {
            return Enum.IsDefined(typeof(TrwMaterialType), MType) ? MType.ToString() : "Unknown";
        }

        /// <summary>
        /// the material type of a name, UNKNOWN_TYPE if there is none
        /// </summary>
        public static TrwMaterialType GetMaterialTypeValue(string MaterialName)
        {
            foreach (TrwMaterialType MType in Enum.GetValues(typeof(TrwMaterialType)))
            {
                if (MType.ToString() == MaterialName)
                {
                    return MType;
                }
            }
            return TrwMaterialType.UNKNOWN_TYPE;
        }

        /// <summary>
        /// get the name of internal option
        /// </summary>
        /// <param name="bOption">Number of option</param>
        //--------------------------------------------------------------------------
        /// <summary>
        /// get the name of internal option
        /// </summary>
        /// <param name="bOption">Number of option</param>
        /// <returns>the name of internal option</returns>
        //--------------------------------------------------------------------------
        public virtual string GetInternalOptionName(byte bOption)
        {
            // The base class knows no option names and returns an empty string.
            return "";
        }


        /// <summary>
        /// get the string list of internal options
        /// </summary>
        //--------------------------------------------------------------------------
        /// <summary>
        /// get the string list of internal options
        /// </summary>
        /// <returns>a string list of internal options</returns>
        //--------------------------------------------------------------------------
        public virtual string[] GetInternalOptions()
        {
            // The base class offers no options and returns a single placeholder entry instead of
            // an empty array.
            string[] strOptions = new string[1];
            strOptions[0] = "No internal options available!";

            return strOptions;
        }

        /// <summary>
        /// get a value for an internal option attribute
        /// </summary>
        /// <param name="Option">option name</param>
        /// <returns>the value of the internal option</returns>
        //--------------------------------------------------------------------------
        /// <summary>
        /// get a value for an internal option attribute
        /// </summary>
        /// <param name="Option">option name</param>
        /// <returns>the value of the internal option</returns>
        //--------------------------------------------------------------------------
        public virtual byte GetInternalOptionValue(string Option)
        {
            // 255 is the base result for every option name.
            return 255;
        }
    }
}
