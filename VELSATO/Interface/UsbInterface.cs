/*
 * Talks to a printer over USB through a native library, with the device chosen by the serial
 * number in the port name. Send and SendWithReceive copy the caller's bytes and pass them to the
 * native SendData. UsbReceiveData reads device data into the inherited RingBuffer and hands
 * finished answers to DoDataReceived. An answer is either a fixed byte count or, when the expected
 * count is -1, the bytes up to a carriage return (0x0d). SendWithReceive leaves the read to a
 * one-shot timer, while Receive reads on the calling thread. _WaitBusy marks a pending timer read,
 * and ClosePort, also reached from Dispose and the finalizer, waits for it to clear before closing
 * the handle.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Threading;
using System.Security.Permissions;



namespace VELSATO.Interface
{
    internal class UsbInterface : BasicInterface
    {
        #region constants
        const int USB_ERROR_OPEN_FAILED = -1000;
        const int USB_ERROR_WRITE_FAILED = -1001;
        const int USB_ERROR_READ_FAILED = -1002;
        const int USB_ERROR_READ_TIMEOUT = -1003;
        /// <summary>
        /// OpenPort casts the handle returned by Open to int and compares it with this value to
        /// detect a failed open.
        /// </summary>
        const int INVALID_HANDLE = -1;

        /// <summary>
        /// Size of both work buffers in UsbReceiveData and the most bytes a single ReadData call
        /// may return; FlushBuffer drains at most this many bytes.
        /// </summary>
        const int USB_MAX_READ_SIZE = 4096;

        #endregion

        #region private properties
        /// <summary>
        /// Set by OpenPort on success and cleared by ClosePort; while it is false, Send,
        /// SendWithReceive and Receive return ERROR_ERROR without touching the device, and the
        /// timer callback skips its read.
        /// </summary>
        bool _IsOpen;
        /// <summary>
        /// Native device handle from Open; ClosePort treats IntPtr.Zero as no handle held and skips
        /// Close.
        /// </summary>
        IntPtr _hPrinter;

        /// <summary>
        /// True from the moment a timer read is scheduled until UsbReceiveData is about to raise
        /// its event or ends. It is written on the timer thread and polled by ClosePort on another
        /// thread, hence volatile.
        /// </summary>
        volatile bool _WaitBusy;

        /// <summary>
        /// One-shot timer that runs the read started by SendWithReceive on a thread-pool thread, so
        /// the sender does not block waiting for the reply.
        /// </summary>
        System.Timers.Timer _DataReceivedEventTimer;
        #endregion

        #region API-Functions 
        [DllImport("VELSATOUsbIntf.dll", CharSet = CharSet.Auto, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "Open")]
        extern static IntPtr Open(string szSerialNumber);

        [DllImport("VELSATOUsbIntf.dll", CharSet = CharSet.Auto, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "Close")]
        extern static int Close(IntPtr PrinterHandle);

        [DllImport("VELSATOUsbIntf.dll", CharSet = CharSet.Auto, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "GetPrintersBySerial")]
        extern static int GetPrintersBySerial(System.Text.StringBuilder lpszPrinters, int dwPrintersBufferSize);

        [DllImport("VELSATOUsbIntf.dll", CharSet = CharSet.Auto, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "SendData")]
        extern static int SendData(IntPtr PrinterHandle, byte[] Buffer, int BufferLength);

        [DllImport("VELSATOUsbIntf.dll", CharSet = CharSet.Auto, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "ReadData")]
        extern static int ReadData(IntPtr PrinterHandle, byte[] Buffer, int BufferLength, int BytesToRead, ref int BytesRead, int Timeout);
        #endregion

        #region Konstruktor / Destruktor
        /// <summary>
        /// Standardkonstruktor
        /// </summary>
        public UsbInterface()
        {
            InitializeData();
        }
        /// <summary>
        /// Standardkonstruktor
        /// </summary>
        public UsbInterface(object MyParent)
        {
            InitializeData();
            this.Parent = MyParent;
        }

        /// <summary>
        /// Destruktor
        /// </summary>
        ~UsbInterface()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Shared by both constructors; the timer is created disabled, and only
        /// StartReceiveDataTimer enables it.
        /// </summary>
        private void InitializeData()
        {
            _IsOpen = false;
            _portName = "";
            _hPrinter = IntPtr.Zero;


            _DataReceivedEventTimer = new System.Timers.Timer();
            _DataReceivedEventTimer.Elapsed += new System.Timers.ElapsedEventHandler(_DataReceivedEventTimer_Elapsed);
            _DataReceivedEventTimer.Enabled = false;
        }
        #endregion

        /// <summary>
        /// Both Dispose and the finalizer come through here; ClosePort may block while a read is
        /// pending, because it waits for _WaitBusy to clear.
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
                // An empty name has no serial number to pass to Open, so the open is skipped and
                // ERROR_ERROR returned.
                if (_portName == "")
                {
                    // PortName can not be empty
                    DoLogging("Port not found! (" + _portName + ")");
                    retValue = InterfaceConstants.ERROR_ERROR;
                }

                if (retValue == InterfaceConstants.ERROR_SUCCESS)
                {
                    // Port names from GetUsbPrinters carry a "USB:" prefix, but Open expects the
                    // bare serial, so the prefix is removed; for example "USB:ABC" opens "ABC".
                    _hPrinter = Open(_portName.Replace("USB:", ""));
                    if ((int)_hPrinter != INVALID_HANDLE)
                    {
                        _IsOpen = true;
                        _mBytesToReceive = 0;
                        _mBytesReceivedUntilNow = 0;
                        DoLogging("Port opend! (" + _portName + ")");
                    }
                    else
                    {
                        retValue = InterfaceConstants.ERROR_ERROR;
                        _IsOpen = false;
                    }
                }
            }
            catch
            {
                // Any exception closes whatever handle Open returned and reports -2.
                Close(_hPrinter);
                _hPrinter = IntPtr.Zero;
                retValue = -2;
            }

            return retValue;
        }

        public override void ClosePort()
        {
            // Polls every 250 ms until a pending read has cleared _WaitBusy, so the handle is not
            // closed under ReadData. A DataReceived handler may still call this, because
            // UsbReceiveData clears the flag before raising the event.
            while(_WaitBusy == true)
            {
                System.Threading.Thread.Sleep(250);
            }
            _IsOpen = false;
            if (_hPrinter != IntPtr.Zero)
            {
                Close(_hPrinter);
                _hPrinter = IntPtr.Zero;
            }
        }

        public override int SendWithReceive(byte[] bDataToSend, int iBytesToSend, int iBytesToRecv)
        {
            int retValue = InterfaceConstants.ERROR_ERROR;

            if (_IsOpen == true)
            {
                // The expected length steers UsbReceiveData: -1 reads up to a carriage return, and
                // a positive count reads exactly that many bytes.
                _mBytesToReceive = iBytesToRecv;
                _mBytesReceivedUntilNow = 0;
                mTimeout = false;
                // Only the first iBytesToSend bytes are copied, so bDataToSend may be longer than
                // what is sent; this copy runs outside the try, so an array that is too short
                // throws to the caller.
                byte[] SendBuffer = new byte[iBytesToSend];
                Buffer.BlockCopy(bDataToSend, 0, SendBuffer, 0, iBytesToSend);
                try
                {
                    retValue = SendDataPacket(ref SendBuffer, iBytesToSend);
                    // Returns at once. The timer fires after 2 ms and reads the reply on a pool
                    // thread, and the reply reaches the caller through DoDataReceived rather than
                    // through this return value.
                    StartReceiveDataTimer(2);
                }
                catch
                {
                    retValue = InterfaceConstants.ERROR_ERROR;
                }
                finally
                {
                    SendBuffer = null;
                    GC.Collect();
                }


            }

            return retValue;
        }

        /// <summary>
        /// Forwards to the three-argument overload, so the reply is again read by the timer.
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
            byte[] SendBuffer = null;
            _mBytesToReceive = 0;
            _mBytesReceivedUntilNow = 0;
            if (_IsOpen == true)
            {

                SendBuffer = new byte[iBytesToSend];
                Buffer.BlockCopy(bDataToSend, 0, SendBuffer, 0, iBytesToSend);
                try
                {
                    retValue = SendDataPacket(ref SendBuffer, iBytesToSend);

                    // With _mBytesToReceive at 0 and events off, UsbReceiveData leaves its loop on
                    // the first pass at the check for a non-positive count; its finally also
                    // clears _WaitBusy.
                    UsbReceiveData(false);
                }
                catch (Exception ex)
                {
                    DoLogging("SEND ended with an exception!");
                    DoLogging("ExceptionMsg: " + ex.Message);
                    retValue = InterfaceConstants.ERROR_ERROR;
                }
                finally
                {
                    SendBuffer = null;
                    GC.Collect();
                }
                // A result equal to the byte count is reported as 0.
                if (retValue == iBytesToSend)
                {
                    retValue = 0;
                }
            }

            return retValue;
        }

        /// <summary>
        /// Passes the whole buffer to the native SendData in one call; any native result other than
        /// ERROR_SUCCESS, and any exception, becomes -5.
        /// </summary>
        private int SendDataPacket(ref byte[] SendBuffer, int iBytesToSend)
        {
            int retValue = InterfaceConstants.ERROR_SUCCESS;
            try
            {
                retValue = SendData(_hPrinter, SendBuffer, iBytesToSend);
                if (retValue != InterfaceConstants.ERROR_SUCCESS)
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
            }


            return retValue;
        }

        /// <summary>
        /// Sends the buffer in 250-byte slices through one reused buffer, with a 1 ms pause between
        /// slices. Example: 600 bytes go out as 250, 250 and 100; after the third slice the
        /// remainder is -150 and the loop ends. Each slice overwrites retValue, so the last slice's
        /// result is returned. An input of 0 bytes still makes one SendData call of length 0.
        /// </summary>
        private int SendDataPacketParts(ref byte[] SendBuffer, int iBytesToSend)
        {
            int retValue = InterfaceConstants.ERROR_SUCCESS;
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

                        retValue = SendData(_hPrinter, Buffer, iRestBytesToSend);

                        if (retValue != InterfaceConstants.ERROR_SUCCESS)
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
                    }
                }
                else /* send 250 bytes */
                {
                    try
                    {
                        System.Buffer.BlockCopy(SendBuffer, iStartPos, Buffer, 0, 250);

                        retValue = SendData(_hPrinter, Buffer, 250);

                        if (retValue != InterfaceConstants.ERROR_SUCCESS)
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

        #region Receive Eventgesteuert
        /// <summary>
        /// _WaitBusy is raised before the timer is enabled, so ClosePort already waits for the
        /// read. AutoReset false makes the timer fire only once, and Intervall is in milliseconds.
        /// </summary>
        private void StartReceiveDataTimer(int Intervall = 2)
        {
            _WaitBusy = true;
            _DataReceivedEventTimer.AutoReset = false;
            _DataReceivedEventTimer.Interval = Intervall;
            _DataReceivedEventTimer.Enabled = true;
        }

        private void StopReceiveDataTimer()
        {
            _DataReceivedEventTimer.Enabled = false;
        }

        /// <summary>
        /// Runs on a pool thread. If the port was closed in the meantime, the read is skipped.
        /// </summary>
        private void _DataReceivedEventTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            StopReceiveDataTimer();

            if (!GetComOpen())
                return;

            UsbReceiveData(true);
        }
        #endregion

        protected override bool GetComOpen()
        {
            return _IsOpen;
        }

        /// <summary>
        /// Reads into RingBuffer until an answer has been raised, a native or ring-buffer call
        /// fails, or, with bfSendEvent false, enough fixed-count data is buffered. Returns
        /// ERROR_SUCCESS or the code of the failing call. Exceptions are not caught here, but the
        /// finally still clears _WaitBusy.
        /// </summary>
        private int UsbReceiveData(bool bfSendEvent = true)
        {
            int retValue = InterfaceConstants.ERROR_SUCCESS;
            int iBytesRead = -1;
            bool bWaitForTimeout = false;
            byte[] UsbBuffer = null;
            byte[] bDataReceived = null;
            int iDataReceivedCount = 0;
            try
            {
                UsbBuffer = new byte[USB_MAX_READ_SIZE];
                bDataReceived = new byte[USB_MAX_READ_SIZE];
                while ((retValue == InterfaceConstants.ERROR_SUCCESS) && (bWaitForTimeout == false))
                {
                    // Separator mode: each ReadData asks for at least one byte and at most 4096,
                    // with a timeout argument of 5000.
                    if (_mBytesToReceive == -1)
                    {
                        retValue = ReadData(_hPrinter, UsbBuffer, USB_MAX_READ_SIZE, 1, ref iBytesRead, 5000);
                        if (retValue == InterfaceConstants.ERROR_SUCCESS)
                        {
                            retValue = RingBuffer.AddData(UsbBuffer, iBytesRead);
                        }
                        // Without events this mode keeps reading until ReadData or AddData returns
                        // something other than ERROR_SUCCESS, and all data stays in RingBuffer.
                        if (bfSendEvent == false)
                            continue;
                        else
                        {
                            // Takes the bytes up to the first 0x0d out of RingBuffer; a positive
                            // count means a whole line was found, otherwise the loop reads more.
                            int iBytesReadUntilSeperator = this.RingBuffer.ReadDataUntilSeperator(ref  bDataReceived, 0x0d);
                            if (iBytesReadUntilSeperator > 0)
                            {
                                iDataReceivedCount = iBytesReadUntilSeperator;
                                // the read is done, so a handler may close the port
                                _WaitBusy = false;
                                DoDataReceived(-1, iDataReceivedCount, bDataReceived, false);
                                bWaitForTimeout = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Fixed-count mode: reads only while RingBuffer holds fewer bytes than
                        // expected. Example: expecting 10 with 4 buffered, one read that returns 6
                        // brings the total to 10, and the answer is delivered.
                        if (RingBuffer.DataCount < _mBytesToReceive)
                        {
                            retValue = ReadData(_hPrinter, UsbBuffer, USB_MAX_READ_SIZE, _mBytesToReceive, ref iBytesRead, 5000);
                            if (retValue == InterfaceConstants.ERROR_SUCCESS)
                            {
                                retValue = RingBuffer.AddData(UsbBuffer, iBytesRead);
                            }

                        }

                        if (_mBytesToReceive <= 0)
                            break;
                        if (RingBuffer.DataCount >= _mBytesToReceive)
                        {
                            // Without events the bytes are left in RingBuffer for the caller.
                            if (bfSendEvent == false)
                                break;

                            int iBytesReadUntilSeperator = RingBuffer.ReadData(ref  bDataReceived, _mBytesToReceive);
                            // RingBuffer.ReadData signals success with ERROR_SUCCESS rather than a
                            // count; when it fails, the loop goes round again.
                            if (iBytesReadUntilSeperator == InterfaceConstants.ERROR_SUCCESS)
                            {
                                iDataReceivedCount = _mBytesToReceive;
                                // The expected count is cleared before the event, so a later call
                                // starts with no fixed-count read pending.
                                _mBytesToReceive = 0;
                                _WaitBusy = false;
                                DoDataReceived(iDataReceivedCount, iDataReceivedCount, bDataReceived, false);
                                bWaitForTimeout = true;
                                break;
                            }
                        }
                    }
                } //while
            }
            finally
            {
                UsbBuffer = null;
                bDataReceived = null;
                GC.Collect();
                // Runs on every exit, including exceptions, so ClosePort cannot wait forever for a
                // read that has already ended.
                _WaitBusy = false;
            }

            return retValue;
        }

        #region Static methodes
        /// <summary>
        /// Sucht alle eingerichteten Usb-Printer
        /// </summary>
        /// <returns></returns>
        public static List<string> GetUsbPrinters()
        {
            List<string> strPrinterPorts = new List<string>();

            strPrinterPorts.Clear();
            System.Text.StringBuilder strPortNames = new System.Text.StringBuilder(1024);
            // The native call fills up to 1024 characters with serial numbers separated by ';',
            // and only a positive result is parsed.
            int iResult = GetPrintersBySerial(strPortNames, 1024);
            if (iResult > 0)
            {
                string strAllPorts = strPortNames.ToString();
                string[] strarPorts = strAllPorts.Split(';');
                foreach (string strPrinterPort in strarPorts)
                {
                    // The "USB:" prefix lets the entry be used as a port name; OpenPort strips it
                    // again.
                    strPrinterPorts.Add("USB:" + strPrinterPort);
                }
            }
            return strPrinterPorts;
        }

        /// <summary>
        /// Sucht alle eingerichteten Usb-Printer
        /// </summary>
        /// <returns></returns>
        public static string[] GetUsbPrintersArray()
        {
            // Unlike GetUsbPrinters, which returns an empty list, this variant returns null when
            // the native call reports nothing.
            string[] strarPorts = null;

            
            System.Text.StringBuilder strPortNames = new System.Text.StringBuilder(1024);
            for (int i = 0; i < 1024; i++)
            {
                strPortNames.Append(' ');
            }
            int iResult = GetPrintersBySerial(strPortNames, 1024);
            if (iResult > 0)
            {
                string strAllPorts = strPortNames.ToString();
                strarPorts = strAllPorts.Split(';');
                for (int i = 0; i < strarPorts.Length; i++)
                {
                    strarPorts[i] = "USB:" + strarPorts[i];
                }
            }

            return strarPorts;
        }
        #endregion

        /// <summary>
        /// Reads synchronously with events raised. -1 waits for an answer ending in a carriage
        /// return, and a positive count waits for that many bytes. Returns ERROR_ERROR without
        /// reading if the port is not open.
        /// </summary>
        public override int Receive(int iBytesToRecv, int iTimeout = 0)
        {
            int retValue = InterfaceConstants.ERROR_ERROR;

            if (_IsOpen == true)
            {
                _mBytesToReceive = iBytesToRecv;
                _mBytesReceivedUntilNow = 0;
                mTimeout = false;
                retValue = UsbReceiveData();
            }
            return retValue;
        }

        /// <summary>
        /// Discards what a single device read of up to 4096 bytes returns, using the short timeout
        /// argument 5, then lets the base class flush its own state.
        /// </summary>
        public override void FlushBuffer()
        {
            int iBytesRead = -1;
            ReadData(_hPrinter, new byte[USB_MAX_READ_SIZE], USB_MAX_READ_SIZE, 1, ref iBytesRead, 5);
            base.FlushBuffer();

        }
    }
}
