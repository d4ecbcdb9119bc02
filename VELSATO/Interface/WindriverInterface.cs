/*
 * Talks to a printer through its installed Windows driver. OpenPort creates a GDI device context
 * for the printer named by the port name, checks with ExtEscape that the driver answers the
 * capability query, and opens a communication session on that context through ana-uapi.dll. Data
 * is sent over the session. Replies are read into the inherited RingBuffer and reported through
 * DoDataReceived, either as a fixed byte count or, when the expected count is -1, up to a carriage
 * return (0x0d). SendWithReceive hands the read to a one-shot thread-pool timer, and Receive reads
 * on the calling thread; ClosePort waits for a pending read before ending the session and deleting
 * the context.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Threading;
using System.Security.Permissions;


namespace VELSATO.Interface
{
    // WinDriver Interface to ana-uapi.dll  
    internal class WindriverInterface : BasicInterface
    {
        #region constants
        /// <summary>
        /// Escape number passed to ExtEscape to ask whether the driver supports the escape given in
        /// ESC_IS_API_CAPABLE; a result above 0 counts as supported.
        /// </summary>
        const int QUERYESCSUPPORT = 8;

        const int ESC_IS_API_CAPABLE = 9001;

        /// <summary>
        /// Local success code, used for native ana-uapi results and for this class's own return
        /// values.
        /// </summary>
        const int ERROR_SUCCESS = 0;

        const int VELSATO_TIMEOUT = -1;		    // no data received after open communications
        const int VELSATO_ERROR = -2;
        const int VELSATO_PRINTER_ERROR = -3;
        const int VELSATO_DRIVER_NOTCOMPLIANT = -4;
        const int VELSATO_OPENPRINTER_ERROR = -5;	// UNUSED
        const int VELSATO_REMOTECOMM_ERROR = -6;
        const int VELSATO_LOCALCOMM_ERROR = -7;
        const int VELSATO_SPOOLER_NOT_EMPTY = -8;	// UNUSED
        const int VELSATO_REMOTECOMM_IN_USE = -9;
        const int VELSATO_LOCALCOMM_IN_USE = -10;

        /// <summary>
        /// Added to a nonzero EnableCommunications result so that driver codes land in their own
        /// range; for example, a driver result of -6 is returned as -2006.
        /// </summary>
        const int API_ERROR_OFFSET = -2000;
        #endregion

        #region private properties
        bool _IsOpen;
        /// <summary>
        /// Device context that CreateDC opens for the printer name; the session is opened on it, so
        /// it is kept until ClosePort.
        /// </summary>
        IntPtr _hPrinterDC;
        /// <summary>
        /// Session handle filled by EnableCommunications and used by every SendData and ReadData
        /// call.
        /// </summary>
        IntPtr _hPrinterSession;

        /// <summary>
        /// Holds the one-shot receive timer; keeping the reference stops it from being
        /// garbage-collected before it fires, and ReceiveFunc disposes it.
        /// </summary>
        System.Threading.Timer _timerReceive;

        /// <summary>
        /// True while a timer-driven read is pending; ClosePort polls it before releasing the
        /// session.
        /// </summary>
        bool _WaitBusy;
        #endregion

        #region API-Functions 
        [DllImport("gdi32.dll", CharSet = CharSet.Ansi)]
        extern static IntPtr CreateDC(string lpszDriver, string lpszDevice, string lpszOutput,
                                      IntPtr lpInitData);

        [DllImport("gdi32.dll", CharSet = CharSet.Ansi)]
        extern static bool DeleteDC(IntPtr hdc);

        [DllImport("gdi32.dll", CharSet = CharSet.Ansi)]
        static extern int ExtEscape(IntPtr hdc, int nEscape, int cbInput, ref int InData,
                                    int cbOutput, IntPtr lpszOutData);

        [DllImport("ana-uapi.dll", CharSet = CharSet.Ansi)]
        extern static int EnableCommunications(IntPtr hdc, ref IntPtr Session);

        [DllImport("ana-uapi.dll", CharSet = CharSet.Ansi)]
        extern static int DisableCommunications(IntPtr Session);

        [DllImport("ana-uapi.dll", CharSet = CharSet.Ansi)]
        extern static int SendData(IntPtr Session, byte[] Data, int DataLen);

        [DllImport("ana-uapi.dll", CharSet = CharSet.Ansi)]
        extern static int ReadData(IntPtr Session, byte[] Data, int MinDataLen, int DataLen, ref int DataReadLen);
        #endregion

        #region Konstruktor / Destruktor
        /// <summary>
        /// Standardkonstruktor
        /// </summary>
        public WindriverInterface()
        {
            InitializeData();
        }
        /// <summary>
        /// Standardkonstruktor
        /// </summary>
        public WindriverInterface(object MyParent)
        {
            InitializeData();
            this.Parent = MyParent;
        }

        /// <summary>
        /// Destruktor
        /// </summary>
        ~WindriverInterface()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Shared by both constructors; no timer exists until StartReceive creates one.
        /// </summary>
        private void InitializeData()
        {
            _IsOpen = false;
            _portName = "";
            _hPrinterDC = IntPtr.Zero;
            _hPrinterSession = IntPtr.Zero;
            _timerReceive = null;
        }
        #endregion

        /// <summary>
        /// Both Dispose and the finalizer come through here; ClosePort may block while a read is
        /// pending.
        /// </summary>
        protected override void Dispose(bool fDisposing)
        {
            base.Dispose(fDisposing);
            ClosePort();
        }

        public override int OpenPort()
        {
            int retValue = 0;
            try
            {
                // The port name is the Windows printer name given to CreateDC, so an empty name is
                // rejected before any driver call.
                if (_portName == "")
                {
                    // PortName can not be empty
                    DoLogging("Port not found! (" + _portName + ")");
                    retValue = InterfaceConstants.ERROR_ERROR;
                }

                if (retValue == ERROR_SUCCESS)
                {
                    // Yields ERROR_SUCCESS, -7 for a driver that fails the escape query, or an
                    // offset EnableCommunications code; when it fails, no handles are kept.
                    retValue = InitializePrinterDriver(_portName);
                    if (retValue == ERROR_SUCCESS)
                    {
                        _IsOpen = true;
                        _mBytesToReceive = 0;
                        _mBytesReceivedUntilNow = 0;
                        DoLogging("Port opend! (" + _portName + ")");
                    }
                }
            }
            catch
            {
                // An exception releases any session and device context already obtained and resets
                // _IsOpen.
                ClosePort();
                retValue = VELSATO_ERROR;
            }

            return retValue;
        }

        public override void ClosePort()
        {
            // Polls every 250 ms until a pending read has finished, so the session is not disabled
            // under ReadData.
            while(_WaitBusy == true)
            {
                System.Threading.Thread.Sleep(250);
            }
            _IsOpen = false;
            // The session was opened on the device context, so it is disabled before the context
            // is deleted.
            if (_hPrinterSession != IntPtr.Zero)
            {
                DisableCommunications(_hPrinterSession);
                _hPrinterSession = IntPtr.Zero;
            }
            if (_hPrinterDC != IntPtr.Zero)
            {
                DeleteDC(_hPrinterDC);
                _hPrinterDC = IntPtr.Zero;
            }
        }

        public override int SendWithReceive(byte[] bDataToSend, int iBytesToSend, int iBytesToRecv) 
        {
            int retValue = InterfaceConstants.ERROR_ERROR;

            if (_IsOpen == true)
            {
                _mBytesToReceive = iBytesToRecv;
                _mBytesReceivedUntilNow = 0;
                mTimeout = false;
                // Only the first iBytesToSend bytes are copied; the copy runs outside the try, so
                // an array that is too short throws to the caller.
                byte[] SendBuffer = new byte[iBytesToSend];
                Buffer.BlockCopy(bDataToSend, 0, SendBuffer, 0, iBytesToSend);
                try
                {
                    DoLogging("----------------------- UDP SEND ------------------------");
                    DoLogging("SEND Recv of " + Convert.ToString(iBytesToSend) + " Bytes Started!");
                    DoLogging("SEND Recv Hex: " + StringUtils.ConvertDataToHexString(bDataToSend, iBytesToSend));
                    DoLogging("SEND Recv Asc: " + StringUtils.ConvertDataToString(bDataToSend, iBytesToSend, true));

                    retValue = SendDataPacket(ref SendBuffer, iBytesToSend);

                    // The reply is read only after a successful send, on a pool thread started by
                    // StartReceive, and it reaches the caller through DoDataReceived, not this
                    // return value.
                    if (retValue == ERROR_SUCCESS)
                    {
                        StartReceive();
                    }


                    DoLogging("SEND Recv Ended!");
                    DoLogging("---------------------------------------------------------");

                }
                catch (Exception ex)
                {
                    DoLogging("SEND Recv ended with an exception!");
                    DoLogging("ExceptionMsg: " + ex.Message);
                    DoLogging("---------------------------------------------------------");
                    retValue = InterfaceConstants.ERROR_ERROR;
                }
            }

            return retValue;
        }

        /// <summary>
        /// Forwards to the three-argument overload.
        /// </summary>
        public override int SendWithReceive(byte[] bDataToSend, int iBytesToSend, int iBytesToRecv, int iTimeout)
        {
            int retValue = InterfaceConstants.ERROR_ERROR;

            retValue = SendWithReceive(bDataToSend,
                                                    iBytesToSend,
                                                    iBytesToRecv
                                                    );

            return retValue;
        }

        public override int Send(byte[] bDataToSend, int iBytesToSend)
        {
            int retValue = InterfaceConstants.ERROR_ERROR;
            // Cleared even when the port is closed, so no fixed-count read is expected after a
            // plain send.
            _mBytesToReceive = 0;
            _mBytesReceivedUntilNow = 0;
            if (_IsOpen == true)
            {

                byte[] SendBuffer = new byte[iBytesToSend];
                Buffer.BlockCopy(bDataToSend, 0, SendBuffer, 0, iBytesToSend);
                try
                {
                    DoLogging("----------------------- UDP SEND ------------------------");
                    DoLogging("SEND of " + Convert.ToString(iBytesToSend) + " Bytes Started!");
                    DoLogging("SEND Hex: " + StringUtils.ConvertDataToHexString(bDataToSend, iBytesToSend));
                    DoLogging("SEND Asc: " + StringUtils.ConvertDataToString(bDataToSend, iBytesToSend, true));

                    retValue = SendDataPacket(ref SendBuffer, iBytesToSend);

                    DoLogging("SEND ended!");
                    DoLogging("---------------------------------------------------------");

                }
                catch (Exception ex)
                {
                    DoLogging("SEND ended with an exception!");
                    DoLogging("ExceptionMsg: " + ex.Message);
                    DoLogging("---------------------------------------------------------");
                    retValue = InterfaceConstants.ERROR_ERROR;
                }
                // A result equal to the byte count is reported as 0.
                if(retValue == iBytesToSend)
                {
                    retValue = 0;
                }
            }

            return retValue;
        }

        /// <summary>
        /// Sends the whole buffer over the session in one call; any nonzero native result, and any
        /// exception, becomes -5.
        /// </summary>
        private int SendDataPacket(ref byte[] SendBuffer, int iBytesToSend)
        {
            int retValue = ERROR_SUCCESS;
            try
            {
                retValue = SendData(_hPrinterSession, SendBuffer, iBytesToSend);
                if (retValue != ERROR_SUCCESS)
                {
                    retValue = -5;
                    DoLogging("Fehler beim senden: " + retValue.ToString());
                }
            }
            catch (Exception ex)
            {
                retValue = -5;
                DoLogging("SEND ended with an exception!");
                DoLogging("ExceptionMsg: " + ex.Message);
                DoLogging("---------------------------------------------------------");
            }


            return retValue;
        }

        /// <summary>
        /// Sends in 250-byte slices through one reused buffer, with a 1 ms pause between slices,
        /// and returns the result of the last slice. Example: 300 bytes go out as 250 and then 50;
        /// an input of 0 bytes still makes one SendData call of length 0.
        /// </summary>
        private int SendDataPacketParts(ref byte[] SendBuffer, int iBytesToSend)
        {
            int retValue = ERROR_SUCCESS;
            int iRestBytesToSend = iBytesToSend;
            int iStartPos = 0;

            byte[] Buffer = new byte[250];
            do
            {
                if (iRestBytesToSend < 250) /* it's the last part */
                {
                    try
                    {
                        System.Buffer.BlockCopy(SendBuffer, iStartPos, Buffer, 0, iRestBytesToSend);

                        retValue = SendData(_hPrinterSession, Buffer, iRestBytesToSend);

                        if (retValue != ERROR_SUCCESS) 
                        /* something went wrong, probably the process was stopped */
                        {
                            retValue = -5;
                            DoLogging("Fehler beim senden: " + retValue.ToString());
                        }
                    }
                    catch (Exception ex)
                    {
                        retValue = -5;
                        DoLogging("SEND ended with an exception!");
                        DoLogging("ExceptionMsg: " + ex.Message);
                        DoLogging("---------------------------------------------------------");
                    }
                }
                else /* send 250 bytes */
                {
                    try
                    {
                        System.Buffer.BlockCopy(SendBuffer, iStartPos, Buffer, 0, 250);

                        retValue = SendData(_hPrinterSession, Buffer, 250);

                        if (retValue != ERROR_SUCCESS) 
                        /* something went wrong, probably the process was stopped */
                        {

                            retValue = -5;
                            DoLogging("Fehler beim senden: " + retValue.ToString());
                        }
                    }
                    catch (Exception ex)
                    {
                        retValue = -5;
                        DoLogging("SEND ended with an exception!");
                        DoLogging("ExceptionMsg: " + ex.Message);
                        DoLogging("---------------------------------------------------------");
                    }
                }

                iStartPos += 250;
                iRestBytesToSend -= 250;

                if (iRestBytesToSend <= 0)
                {
                    break;
                }
                Thread.Sleep(1);
            }
            while (true);
            Buffer = null;

            return retValue;
        }

        protected override bool GetComOpen()
        {
            return _IsOpen;
        }



        /// <summary>
        /// Opens the device context and session for PrinterName and stores them in the fields.
        /// Returns ERROR_SUCCESS, -7 when the escape query returns 0 or less, or the
        /// EnableCommunications result plus API_ERROR_OFFSET. Every failure deletes the context and
        /// zeroes both handles, leaving the object as if it had never been opened.
        /// </summary>
        private int InitializePrinterDriver(string PrinterName)
        {
            int retValue = ERROR_SUCCESS;

            // obtain the handle to the driver's device context for printer operation
            _hPrinterDC = CreateDC(null, PrinterName, null, IntPtr.Zero);

            /* query escape support. if this fails, we know we are not using a compliant driver.
            * note the queried value isn't checked since it is not required. */
            int iEscSup = ESC_IS_API_CAPABLE;
            // Sends ESC_IS_API_CAPABLE as the query input, with its size taken from the int type;
            // no output buffer is passed.
            int iResult = ExtEscape(_hPrinterDC, QUERYESCSUPPORT,
                                    Marshal.SizeOf(iEscSup.GetType()), ref iEscSup, 0, IntPtr.Zero);
            if (iResult <= 0)
            {
                DoLogging("No compatible driver found! (" + _portName + ")");
                retValue = -7;
            }


            // Reset before the call so that a failed open starts from no session.
            _hPrinterSession = IntPtr.Zero;
            if (retValue == ERROR_SUCCESS)
            {
                // enable communication channel
                int Flag = EnableCommunications(_hPrinterDC, ref _hPrinterSession);
                DoLogging("API Result: " + Flag.ToString());
                if (Flag != ERROR_SUCCESS)
                {
                    retValue = (Flag + API_ERROR_OFFSET);
                }
            }
            if (retValue != ERROR_SUCCESS)
            {
                if (_hPrinterDC != IntPtr.Zero)
                {
                    DeleteDC(_hPrinterDC);
                }
                _hPrinterDC = IntPtr.Zero;
                _hPrinterSession = IntPtr.Zero;
            }
            return retValue;
        }


        /// <summary>
        /// Marks the read as busy first, then schedules ReceiveFunc once after 1 ms; the Infinite
        /// period stops the timer from repeating.
        /// </summary>
        private void StartReceive()
        {
            _WaitBusy = true;
            _timerReceive = new System.Threading.Timer(ReceiveFunc, null, 1, System.Threading.Timeout.Infinite);
        }

        /// <summary>
        /// Runs on a pool thread. The timer has done its job, so it is disposed and cleared before
        /// the blocking read starts.
        /// </summary>
        private void ReceiveFunc(object state)
        {
            if (_timerReceive != null)
            {
                _timerReceive.Dispose();
                _timerReceive = null;
            }

            ReceiveDataFromWinDriver();
        }


        /// <summary>
        /// Reads from the session into RingBuffer until a whole answer has been raised through
        /// DoDataReceived or a call fails. On a ReadData or AddData failure, the expected count is
        /// set to 0, DoDataReceived is called with a count of 0 and its last argument true, and the
        /// failing code is returned. The loop runs while bWaitForTimeout is true.
        /// </summary>
        private int ReceiveDataFromWinDriver()
        {
            int retValue = ERROR_SUCCESS;
            int iBytesRead = -1;
            bool bWaitForTimeout = true;

                while (retValue == ERROR_SUCCESS && bWaitForTimeout != false)
                {
                    // Separator mode: each read needs at least 1 byte and takes up to 4096. The
                    // answer is the data up to the first 0x0d, and without one the loop reads
                    // again.
                    if (_mBytesToReceive == -1)
                    {
                        byte[] bData = new byte[4096];
                        retValue = ReadData(_hPrinterSession, bData, 1, 4096, ref iBytesRead);

                        DebugLog(bData);
                        if (retValue == ERROR_SUCCESS)
                        {
                            retValue = RingBuffer.AddData(bData, iBytesRead);
                        }
                        if (retValue == ERROR_SUCCESS)
                        {
                            byte[] bAnswer = new byte[4096];
                            int iBytesReadUntilSeperator = RingBuffer.ReadDataUntilSeperator(ref  bAnswer, 0x0d);

                            if (iBytesReadUntilSeperator > 0)
                            {
                                DoDataReceived(-1, iBytesReadUntilSeperator, bAnswer, false);
                                bWaitForTimeout = false;
                            }
                        }
                        else
                        {
                            _mBytesToReceive = 0;
                            DoDataReceived(-1, 0, null, true);
                            bWaitForTimeout = false;
                            break;
                        }
                    }
                    else
                    {
                        // Fixed-count mode: reads only while RingBuffer is short, passing
                        // _mBytesToReceive to the driver as the minimum read length.
                        if (RingBuffer.DataCount < _mBytesToReceive)
                        {
                            byte[] bData = new byte[4096];
                            retValue = ReadData(_hPrinterSession, bData, _mBytesToReceive, 4096, ref iBytesRead);

                            DebugLog(bData);
                            if (retValue == ERROR_SUCCESS)
                            {

                                retValue = RingBuffer.AddData(bData, iBytesRead);
                            }
                        }
                        if (retValue == ERROR_SUCCESS)
                        {
                            // Once enough is buffered, exactly _mBytesToReceive bytes are taken
                            // into an array of that size, and any surplus stays in RingBuffer. If
                            // the ring read does not return ERROR_SUCCESS, the loop continues.
                            if (RingBuffer.DataCount >= _mBytesToReceive)
                            {
                                byte[] bData = new byte[_mBytesToReceive];
                                int iBytesReadUntilSeperator = RingBuffer.ReadData(ref bData, _mBytesToReceive);
                                if (iBytesReadUntilSeperator == ERROR_SUCCESS)
                                {
                                    DoDataReceived(_mBytesToReceive, _mBytesToReceive, bData, false);
                                    bWaitForTimeout = false;
                                }
                            }
                        }
                        else
                        {
                            // In this failure path handlers receive a 1-byte array, whereas the
                            // separator-mode failure passes null.
                            byte[] Data = new byte[1];
                            _mBytesToReceive = 0;
                            DoDataReceived(-1, 0, Data, true);
                            bWaitForTimeout = false;
                            break;
                        }
                    }
                } //while

            // Cleared after the loop so that ClosePort can proceed.
            _WaitBusy = false;
            return retValue;
        }

        private static void DebugLog(byte[] bData)
        {
        }

        #region Static methodes
        /// <summary>
        /// Sucht alle eingerichteten ESC-Printer
        /// </summary>
        /// <param name="bfOnlyOnline">true, wenn nur online-Printer gesucht werden sollen</param>
        /// <returns></returns>
        public static List<string> GetInstalledPrinters(bool bfOnlyOnline = true)
        {
            // Lists installed printers whose driver passes the escape query, opening and deleting
            // a device context for each one. With bfOnlyOnline, the list is cut down to names that
            // WindowsPrinter.GetOnlinePrinters also reports; that call is made in both cases. Any
            // exception yields an empty list.
            List<string> strPrinters = new List<string>();
            List<string> strInstalledPrinters = new List<string>();
            List<string> strEscPrinters = new List<string>();
            try
            {
                foreach (String strPrinter in System.Drawing.Printing.PrinterSettings.InstalledPrinters)
                {
                    strInstalledPrinters.Add(strPrinter);
                }

                for (int i = 0; i < strInstalledPrinters.Count; i++)
                {
                    if (CheckIsEscPrinter(strInstalledPrinters[i]) == true)
                    {
                        strEscPrinters.Add(strInstalledPrinters[i]);
                    }
                }
                List<String> strOnlinePrinters = VELSATO.Printer.WindowsPrinter.GetOnlinePrinters();

                if (bfOnlyOnline == true)
                {
                    strPrinters = CheckOnlinePrinter(strEscPrinters, strOnlinePrinters);
                }
                else
                {
                    strPrinters = strEscPrinters;
                }
            }
            catch
            {
                // Clearing every list makes an exception return an empty result, even after
                // strPrinters has been set to the same list as strEscPrinters.
                strPrinters.Clear();
                strInstalledPrinters.Clear();
                strEscPrinters.Clear();
            }

            return strPrinters;
        }

        /// <summary>
        /// prüft ob die Port auch online ist.
        /// </summary>
        /// <param name="strEscPrinters"></param>
        /// <param name="strOnlinePrinters"></param>
        /// <returns></returns>
        private static List<string> CheckOnlinePrinter(List<string> strEscPrinters, List<string> strOnlinePrinters)
        {
            // Keeps each ESC printer whose name matches an online name regardless of case; for
            // example, "Printer A" matches "PRINTER A". An entry is added once per match, so a
            // name listed twice among the online printers appears twice.
            List<string> strPrinters = new List<string>();

            for (int i = 0; i < strEscPrinters.Count; i++)
            {
                for (int j = 0; j < strOnlinePrinters.Count; j++)
                {
                    if (strEscPrinters[i].ToUpper() == strOnlinePrinters[j].ToUpper())
                    {
                        strPrinters.Add(strEscPrinters[i]);
                    }
                }
            }

            return strPrinters;
        }

        /// <summary>
        /// Funktion prüft, ob der übergebenen Port ein ESC-Drucker ist.
        /// </summary>
        /// <param name="PrinterName"></param>
        /// <returns></returns>
        private static bool CheckIsEscPrinter(string PrinterName)
        {
            // Makes a temporary device context for PrinterName, asks the driver about
            // ESC_IS_API_CAPABLE, and deletes the context again; a result above 0 means the
            // printer is capable.
            bool isVelsaToCapable = false;
            IntPtr TmpPrinterDC = CreateDC(null, PrinterName, null, IntPtr.Zero);

            /* query escape support. if this fails, we know we are not using a compliant driver.
            * note the queried value isn't checked since it is not required. */
            int iEscSup = ESC_IS_API_CAPABLE;
            int iResult = ExtEscape(TmpPrinterDC, QUERYESCSUPPORT,
                                    Marshal.SizeOf(iEscSup.GetType()), ref iEscSup, 0, IntPtr.Zero);
            if (iResult <= 0)
            {
                isVelsaToCapable = false;
            }
            else
            {
                isVelsaToCapable = true;
            }
            DeleteDC(TmpPrinterDC);
            TmpPrinterDC = IntPtr.Zero;


            return isVelsaToCapable;
        }
        #endregion


      
        /// <summary>
        /// Reads synchronously on the caller's thread. -1 waits for an answer ending in a carriage
        /// return, and a positive count waits for that many bytes. Returns ERROR_ERROR if the port
        /// is not open.
        /// </summary>
        public override int Receive(int iBytesToRecv, int iTimeout = 0)
        {
            int retValue = InterfaceConstants.ERROR_ERROR;

            if (_IsOpen == true)
            {
                _mBytesToReceive = iBytesToRecv;
                _mBytesReceivedUntilNow = 0;
                mTimeout = false;
                retValue = ReceiveDataFromWinDriver();
            }
            return retValue;
        }
    }
}
