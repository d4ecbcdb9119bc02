/*
 * Serial-port implementation of BasicInterface built on a polling loop. The SerialPort's
 * DataReceived handler copies every arrived byte into the shared RingBuffer, and a one-shot 5 ms
 * timer checks that buffer again and again. In asynchronous mode it hands over whatever is there.
 * In synchronous mode it waits until the count set by SendWithReceive or Receive is reached, or,
 * when that count is -1, until data up to separator 13 is available. It raises a timeout event
 * once the reply timeout has passed. Results reach callers only through the DataReceived event,
 * and both handlers run on threads other than the caller's.
 */
using System.Threading;
using System.IO.Ports;
using System.Timers;

namespace VELSATO.Interface
{
    internal class SerialInterface : BasicInterface
    {
        /// <summary>
        /// Polling period of the timer; each tick also adds this much to the timeout count.
        /// </summary>
        private const int RECEIVE_INTERVAL = 5; // in ms

        /// <summary>
        /// Eventobjekt auf dem COM-Port Chip
        /// </summary>
        protected SerialPort comPort = new SerialPort();

        protected int _baudRate = 9600;
        protected Parity _parity;
        protected StopBits _stopBits = StopBits.One;
        protected int _dataBits = 8;

        private System.Timers.Timer _DataReceivedEventTimer;

        /// <summary>
        /// Milliseconds waited so far for the pending reply, raised by 5 per tick and compared with
        /// _ReplyTimeout.
        /// </summary>
        private int _TimeoutCount;
        /// <summary>
        /// Timeout of the pending reply, taken from Timeout or from the caller's argument when a
        /// request starts.
        /// </summary>
        private int _ReplyTimeout;

        #region Programm functions
        public SerialInterface()
        {
            InitializeData();
        }

        ~SerialInterface()
        {
            Dispose(false);
        }
        #endregion
        #region Properties
        public int ComBaudRate 
        {
            get { return _baudRate; }
            set { _baudRate = value;
            }
        }
        public Parity ComParity 
        {
            get { return _parity; }
            set { _parity = value;
            }
        }
        public StopBits ComStopBits 
        {
            get { return _stopBits; }
            set { _stopBits = value;
            }
        }
        public int ComDataBits 
        {
            get { return _dataBits; }
            set { _dataBits = value;
            }
        }
        #endregion

        /// <summary>
        /// Sets the defaults 9600 baud, 8 data bits, no parity and one stop bit. The read buffer
        /// size set here is replaced by 4096 when OpenPort runs.
        /// </summary>
        private void InitializeData()
        {
            _portName = "COM1";
            _baudRate = 9600;
            _dataBits = 8;
            _parity = Parity.None;
            _stopBits = System.IO.Ports.StopBits.One;
            comPort.DataReceived += new SerialDataReceivedEventHandler(comPort_DataReceived);
            comPort.PinChanged += new SerialPinChangedEventHandler(comPort_PinChanged);
            comPort.ReadBufferSize = 100000;
            comPort.WriteBufferSize = 10000*10;
            _DataReceivedEventTimer = new System.Timers.Timer();
            _DataReceivedEventTimer.Elapsed += new System.Timers.ElapsedEventHandler(_DataReceivedEventTimer_Elapsed);
            // Stays disabled until a port opens in asynchronous mode or a request starts it.
            _DataReceivedEventTimer.Enabled = false;
        }

        /// <summary>
        /// The timer fires once per start, and this handler decides whether to re-arm it.
        /// Asynchronous mode always re-arms. Synchronous mode re-arms only while a request is
        /// pending (a positive count or -1). Example: with a timeout of 1000 the error event comes after
        /// 201 ticks, because the count must exceed 1000.
        /// </summary>
        private void _DataReceivedEventTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Stopped first because the timer is one-shot; it runs again only if one of the
            // branches below re-arms it.
            StopReceiveDataTimer();

            if (!comPort.IsOpen)
            {
                return;// Shut down the timer, if com port is already closed
            }

            DoSendReceivedDataEvent();
            if (_comAsyncron)
            {
                StartReceiveDataTimer(false);
            }
            else
            {
                // When nothing is pending (count 0) the timer is not re-armed, so polling stops
                // until the next request.
                if (_mBytesToReceive > 0 || _mBytesToReceive == -1)
                {
                    _TimeoutCount += RECEIVE_INTERVAL;
                    if (_TimeoutCount > _ReplyTimeout)
                    {
                        DoSendReceivedDataErrorEvent();
                        return;
                    }
                    else
                    {
                        StartReceiveDataTimer(false);
                    }
                }
            }
        }

        private void comPort_PinChanged(object sender, SerialPinChangedEventArgs e)
        {
        }

        /// <summary>
        /// Interrupt-Routine to read data
        /// </summary>
        protected void comPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            CopyReceivedDataToRingbuffer();
        }

        /// <summary>
        /// Reads exactly the bytes the driver reports as available at this moment and appends them;
        /// bytes that arrive later raise another event.
        /// </summary>
        private void CopyReceivedDataToRingbuffer()
        {
            if (comPort.BytesToRead > 0)
            {
                int iReadLength = comPort.BytesToRead;
                byte[] bData = new byte[iReadLength];
                comPort.Read(bData, 0, iReadLength);
                RingBuffer.AddData(bData, iReadLength);
            }
        }

        /// <summary>
        /// If Timeout
        /// </summary>
        private void DoSendReceivedDataErrorEvent()
        {
            // With a positive expected count, the partial bytes are read out and handed over with
            // BytesReceived 0 and the timeout flag set, and the count is cleared; only a zero
            // result from ReadData raises that event. With -1, a one-byte dummy array is sent
            // instead and the count is left as it is. The timer is not re-armed in either case.
            int eventBytesToRecv = _mBytesToReceive;
            if (RingBuffer.DataCount >= 0)
            {
                int eventBytesReceived = RingBuffer.DataCount;
                if (_mBytesToReceive > 0)
                {
                    byte[] bData = new byte[eventBytesReceived];
                    int res = RingBuffer.ReadData(ref bData, eventBytesReceived);
                    if (res == 0)
                    {
                        _mBytesToReceive = 0; // Nichts mehr empfangen: Read für die ChipCardReadingInterface stoppen
                        DoDataReceived(eventBytesToRecv, 0, bData, true);
                    }
                }
                else
                {
                    byte[] dummyArray = new byte[1];
                    DoDataReceived(eventBytesToRecv, 0, dummyArray, true);
                }
            }
        }
        /// <summary>
        /// Asynchronous mode forwards everything buffered as one event. Synchronous mode forwards
        /// exactly _mBytesToReceive bytes once that many are buffered, so any extra bytes stay for
        /// later. With -1 it asks ReadDataUntilSeperator for data up to byte 13 in a 4096-byte
        /// array and reports the length it returns. Both synchronous cases set the count to 0,
        /// which ends polling.
        /// </summary>
        private void DoSendReceivedDataEvent()
        {


            int eventBytesReceived = 0;
            if (_comAsyncron)
            {
                if (RingBuffer.DataCount > 0)
                {
                    eventBytesReceived = RingBuffer.DataCount;
                    byte[] bData = new byte[eventBytesReceived];
                    int res = RingBuffer.ReadData(ref bData, eventBytesReceived);
                    if (res == 0)
                    {
                        DoDataReceived(eventBytesReceived, eventBytesReceived, bData, false);
                    }
                }
            }
            else
            {
                if (_mBytesToReceive > 0 && RingBuffer.DataCount >= _mBytesToReceive)
                {
                    eventBytesReceived = _mBytesToReceive;
                    byte[] bData = new byte[eventBytesReceived];
                    int res = RingBuffer.ReadData(ref bData, eventBytesReceived);
                    if (res == 0)
                    {
                        _mBytesToReceive = 0; // Nichts mehr empfangen: Read für die ChipCardReadingInterface stoppen
                        DoDataReceived(eventBytesReceived, eventBytesReceived, bData, false);
                    }
                }
                else if (_mBytesToReceive == -1)
                {
                    byte[] bData = new byte[4096];
                    int res = RingBuffer.ReadDataUntilSeperator(ref bData, 13);
                    if (res > 0)
                    {
                        _mBytesToReceive = 0; // Nichts mehr empfangen: Read für die ChipCardReadingInterface stoppen
                        DoDataReceived(-1, res, bData, false);
                    }
                }
            }
        }

        /// <summary>
        /// Closes an already open port first so the new settings take effect. Any exception while
        /// configuring or opening is caught and reported as -1. RTS handshaking is used and DTR is
        /// raised. Asynchronous mode starts polling at once; synchronous mode waits for a request.
        /// </summary>
        public override int OpenPort()
        {
            mTimeout = false;

            _mBytesToReceive = 0;
            _mBytesReceivedUntilNow = 0;
            if (comPort.IsOpen)
            {
                comPort.Close();
            }
            int iRet = 0;
            try
            {
                comPort.PortName = _portName;
                comPort.BaudRate = _baudRate;
                comPort.DataBits = _dataBits;
                comPort.Parity = _parity;
                comPort.StopBits = _stopBits;
                // RTS is set before the handshake, which then controls it.
                comPort.RtsEnable = true;
                comPort.Handshake = Handshake.RequestToSend;
                comPort.ReadBufferSize = 4096;
                comPort.DtrEnable = true;

                DoLogging("COM-Port opening:");
                DoLogging("Portname: " + _portName);
                DoLogging("BaudRate: " + _baudRate);
                DoLogging("DataBits: " + _dataBits);
                DoLogging("StopBits: " + _parity);
                DoLogging("Handshake: " + comPort.Handshake.ToString());
                DoLogging("ReadBufferSize: " + comPort.ReadBufferSize.ToString());
                
                comPort.Open();
                DoLogging("COM-Port open successful!");
                if (_comAsyncron)
                {
                    StartReceiveDataTimer();
                }

                iRet = 0;
            }
            catch
            {
                DoLogging("COM-Port open failed!");
                iRet = -1;
            }
            return iRet;
        }

        /// <summary>
        /// The timer is stopped before the port closes; a tick that is already running sees IsOpen
        /// false and does not re-arm.
        /// </summary>
        public override void ClosePort()
        {
            StopReceiveDataTimer();
            if (comPort.IsOpen)
            {
                comPort.Close();
            }
        }

        /// <summary>
        /// Discards the driver's input and output buffers but leaves the RingBuffer as it is. It
        /// then records the expected reply, resets the timeout count and starts polling before
        /// writing. Returns 0 after a successful write, NOT_OPEN (-3) if Write throws and -1 if the
        /// port is closed; the reply itself arrives only through DataReceived.
        /// </summary>
        public override int SendWithReceive(byte[] bDataToSend, int iBytesToSend, int iBytesToRecv)
        {
            int iRet = 0;
            if (comPort.IsOpen)
            {
                comPort.DiscardInBuffer();
                comPort.DiscardOutBuffer();

                _mBytesToReceive = iBytesToRecv;
                _mBytesReceivedUntilNow = 0;
                mTimeout = false;
                _ReplyTimeout = _comTimeout;

                StartReceiveDataTimer(true);
                try
                {
                    comPort.Write(bDataToSend, 0, iBytesToSend);
                    iRet = 0;
                }
                catch
                {
                    iRet = (int)BasicInterface.IntfErrors.NOT_OPEN;
                }
            }
            else
            {
                return -1;
            }
            return iRet;
        }
        /// <summary>
        /// Same sequence as the three-argument overload, with the caller's timeout.
        /// </summary>
        public override int SendWithReceive(byte[] bDataToSend, int iBytesToSend, int iBytesToRecv, int iTimeout)
        {
            int iRet = 0;
            if (comPort.IsOpen)
            {
                comPort.DiscardInBuffer();
                comPort.DiscardOutBuffer();

                _mBytesToReceive = iBytesToRecv;
                _mBytesReceivedUntilNow = 0;
                mTimeout = false;
                _ReplyTimeout = iTimeout;

                StartReceiveDataTimer(true);
                try
                {
                    comPort.Write(bDataToSend, 0, iBytesToSend);
                    iRet = 0;
                }
                catch
                {
                    iRet = (int)BasicInterface.IntfErrors.NOT_OPEN;
                }
            }
            else
            {
                return -1;
            }
            return iRet;
        }

        /// <summary>
        /// Only arms polling for a reply; nothing is sent, and the timeout comes from the Timeout
        /// property. Returns PORT_NOT_FOUND (-1) when the port is closed.
        /// </summary>
        public override int Receive(int iBytesToRecv, int iTimeout = 0)
        {
            int iRet = 0;
            if (comPort.IsOpen)
            {
                _mBytesToReceive = iBytesToRecv;
                _mBytesReceivedUntilNow = 0;
                mTimeout = false;
                _ReplyTimeout = _comTimeout;
                
                StartReceiveDataTimer(true);
            }
            else
            {
                iRet = (int)BasicInterface.IntfErrors.PORT_NOT_FOUND;
            }
            return iRet;
        }

        /// <summary>
        /// Writes without awaiting a reply: a count of 0 makes synchronous polling stop after its
        /// next tick without raising an event.
        /// </summary>
        public override int Send(byte[] bDataToSend, int iBytesToSend)
        {
            int iRet = 0;
            if (comPort.IsOpen)
            {
                comPort.DiscardInBuffer();
                comPort.DiscardOutBuffer();

                _mBytesToReceive = 0;
                mTimeout = false;

                try
                {
                    comPort.Write(bDataToSend, 0, iBytesToSend);
                    iRet = 0;
                }
                catch
                {
                    iRet = (int)BasicInterface.IntfErrors.NOT_OPEN;
                }
            }
            else
            {
                return -1;
            }
            return iRet;
        }

        protected override bool GetComOpen()
        {
            return comPort.IsOpen;
        }
        /// <summary>
        /// AutoReset false makes each start fire a single tick after 5 ms. ResetCount restarts the
        /// timeout count; new requests pass true, while re-arming from the handler does not.
        /// </summary>
        private void StartReceiveDataTimer(bool ResetCount = false)
        {
            if (ResetCount)
            {
                _TimeoutCount = 0;
            }

            _DataReceivedEventTimer.AutoReset = false;
            _DataReceivedEventTimer.Interval = RECEIVE_INTERVAL;
            _DataReceivedEventTimer.Enabled = true;
        }
        private void StopReceiveDataTimer()
        {
            _DataReceivedEventTimer.Enabled = false;
        }
    }
}
