using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;


namespace VELSATO.Interface
{
    /// <summary>
    /// basic interface communication class
    /// </summary>
    class BasicInterface : IDisposable
    {
        #region Constants and Enumerations

        public enum IntfErrors
        {
            NO_ERROR = 0,
            PORT_NOT_FOUND = -1,
            CAN_NOT_OPEN = -2,
            NOT_OPEN = -3,
            TIMEOUT = -4,
            WRITE_ERROR = -5,
            READ_ERROR = -6,
            DRIVER_NOT_FOUND = -7
        };

     /// <summary>
     /// indent for logging
     /// </summary>
        private const int SPACE_WIDTH_LOGGIN = 21;

        #endregion Constants and Enumerations 

        #region private class fields
        protected bool mTimeout;  // public timeout variable

        protected int _comTimeout = 1000; // in ms
        protected int _mBytesToReceive;
        protected int _mBytesReceivedUntilNow;
        protected bool _comAsyncron = true;

        protected string _portName = "COM1";

        private Logger _ThisLogger = null;      //  logger object

        protected DataRingBuffer RingBuffer = null;

        #endregion private class fields

        #region public class properties

        public Logger Logger
        {
            get { return _ThisLogger; }
            set { _ThisLogger = value; }
        }
        #endregion public class properties

        #region public class events
  
        #region Eventhandling DataReceived Event
        public event DataReceivedEventHandler DataReceived;
        protected int _comMinDataToRead;

        #endregion Eventhandling DataReceived Event

        #endregion public class events

        #region public class properties

        /// <summary>
        /// communication open
        /// </summary>
        public bool IsOpen
        {
            get
            {
                return GetComOpen();
            }
        }

        /// <summary>
        /// communication timeout in ms
        /// </summary>
        public int Timeout
        {
            get { return _comTimeout; }
            set { _comTimeout = value; }
        }

        /// <summary>
        /// communication minimum data to read
        /// </summary>
        public int MinDataToRead
        {
            get { return _comMinDataToRead; }
            set { _comMinDataToRead = value; }
        }

        /// <summary>
        /// asyncron communication flag
        /// </summary>
        public bool Asyncron
        {
            get { return _comAsyncron; }
            set { _comAsyncron = value; }
        }

        /// <summary>
        /// portname becomes ip address if set in tcp mode
        /// </summary>
        public string Port
        {
            get { return _portName; }
            set { _portName = value; }
        }

        private object _Parent;
        /// <summary>
        /// Get/Set Parent object which called this BasicCommunication
        /// </summary>
        public object Parent
        {
            get { return _Parent; }
            set { _Parent = value; }
        }

        #endregion public class properties
        /// <summary>
        /// class constructor
        /// </summary>
        public BasicInterface()
        {
            // Clears the "COM1" that the field initializer set, so a plain BasicInterface has an
            // empty port name. NetworkInterface then sets its own default.
            _portName = "";
            _Parent = null;
            RingBuffer = new DataRingBuffer();
        }

        /// <summary>
        /// class destructor
        /// </summary>
        ~BasicInterface()
        {
            // The finalizer path leaves the ring buffer in place. Only an explicit Dispose drops
            // it, after which FlushBuffer throws.
            Dispose(false);
        }

        #region IDisposable Implementierung
        // Die dispose()-Methode muss implementiert sein
        void IDisposable.Dispose()
        {
            // Dispose-Code ausführen, ohne Finalisierung
            Dispose(true);

            // kein Finalizing notwendig, weil
            // Dispose-Code bereits ausgeführt wurde 
            GC.SuppressFinalize(this);
        }

        // Geschützte Dispose-Methode mit Parameter
        protected virtual void Dispose(bool fDisposing)
        {
            if (fDisposing)
            {
                // Dispose-Code ausführen
                this.RingBuffer = null;
            }
        }
        #endregion IDisposable Implementierung

        /// <summary>
        /// logs data into log file
        /// </summary>
        /// <param name="LogString">string for logging</param>
        protected virtual void DoLogging(string LogString)
        {
            if (_ThisLogger != null)
            {
                // Inserts spaces before the first colon until that colon sits at index 21, so log
                // labels line up. "SEND Hex: ..." has its colon at 8 and gets 13 spaces. A string
                // with no colon, or whose first colon is already at 21 or later, is left
                // unchanged.
                int iPos = 0;
                do
                {
                    iPos = LogString.IndexOf(":");
                    if (iPos < 0) break;
                    if (iPos < SPACE_WIDTH_LOGGIN)
                    {
                        LogString = LogString.Insert(iPos, " ");
                    }
                }
                while (iPos < SPACE_WIDTH_LOGGIN);

                _ThisLogger.LogToFile_Date(LogString);
            }
            // The trace gets the padded string when a logger is set and the raw string otherwise.
            System.Diagnostics.Trace.WriteLine(LogString);
        }

        /// <summary>
        /// derived class calls this function is data received from communication port or an other instance
        /// </summary>
        /// <param name="BytesToReceive">requested bytes to receive</param>
        /// <param name="BytesReceived">bytes received since request count</param>
        /// <param name="bData">data buffer</param>
        /// <param name="TimeoutOccured">flag=true if a timeout occured</param>
        protected virtual void DoDataReceived(int BytesToReceive, int BytesReceived, byte[] bData, bool TimeoutOccured)
        {
            if (TimeoutOccured)
            {
                DoLogging("BasicCommunication::DoDataReceived: Timeout Occured!");
            }

            // Raised on the calling thread, which for the network link is a socket or timer
            // callback thread. The field is read once, so a handler removed meanwhile on another
            // thread is not invoked as null.
            DataReceivedEventHandler handler = DataReceived;
            if (handler != null)
            {
                handler(this, new DataReceivedEventArgs(BytesToReceive, BytesReceived, bData, TimeoutOccured));
            }
        }

        #region platform dependent functions

        /// <summary>
        /// open communication port according to port properties
        /// </summary>
        /// <returns>0 if port is open otherwise error (negative value)</returns>
        public virtual int OpenPort()
        {
            // The base version only resets the receive state and reports failure. Real links
            // override it.
            mTimeout = false;
            _mBytesToReceive = 0;
            _mBytesReceivedUntilNow = 0;

            DoLogging("COM-Port open failed!");
            return -1;
        }

        /// <summary>
        /// close communication port
        /// </summary>
        public virtual void ClosePort()
        {
        }
      
        /// <summary>
        /// send and receive
        /// </summary>
        /// <param name="bDataToSend">data to send</param>
        /// <param name="iBytesToSend">bytes to send</param>
        /// <param name="iBytesToRecv">bytes to receive</param>
        /// <returns>-1 = port is not open<br>
        /// -2 = driver not found<br>
        /// -4 = tiomeout or error<br>
        /// number of bytes send or error (negative value)</returns>
        public virtual int SendWithReceive(byte[] bDataToSend, int iBytesToSend, int iBytesToRecv, int iTimeout)
        {
            return -1;
        }

        /// <summary>
        /// send and receive
        /// </summary>
        /// <param name="bDataToSend">data to send</param>
        /// <param name="iBytesToSend">bytes to send</param>
        /// <param name="iBytesToRecv">bytes to receive</param>
        /// <returns>-1 = port is not open<br>
        /// -2 = driver not found<br>
        /// -4 = tiomeout or error<br>
        /// number of bytes send or error (negative value)</returns>
        public virtual int SendWithReceive(byte[] bDataToSend, int iBytesToSend, int iBytesToRecv)
        {
            return -1;
        }

        /// <summary>
        /// receive independently of  data sent bevore
        /// </summary>
        /// <param name="iBytesToRecv">bytes to receive</param>
        /// <param name="iTimeout">timeout in ms</param>
        /// <returns>-1 = port is not open<br>
        /// -2 = driver not found<br>
        /// -4 = tiomeout or error<br>
        /// number of bytes recevied if >0 otherwise error (negative value)</returns>
        public virtual int Receive(int iBytesToRecv, int iTimeout = 0)
        {
            return -1;
        }

        /// <summary>
        /// send string
        /// </summary>
        /// <param name="strData">string to send</param>
        /// <returns>-1 = port is not open<br>
        /// -2 = driver not found<br>
        /// -4 = tiomeout or error<br>
        /// number of bytes send or error (negative value)</returns>
        public virtual int SendString(string strData)
        {
            // Converts one byte per character, and strData.Length bytes are sent, so the
            // conversion must fill exactly that many bytes.
            byte[] _bData = new byte[strData.Length];
            StringUtils.StringToByteArray(strData, ref _bData);
            int iRet = Send(_bData, strData.Length);
            _bData = null;
            return iRet;
        }

        /// <summary>
        /// send data
        /// </summary>
        /// <param name="bDataToSend">data to send</param>
        /// <param name="iBytesToSend">bytes to send</param>
        /// <returns>-1 = port is not open<br>
        /// -2 = driver not found<br>
        /// -4 = tiomeout or error<br>
        /// number of bytes send or error (negative value)</returns>
        public virtual int Send(byte[] bDataToSend, int iBytesToSend)
        {
            return -1;
        }

        /// <summary>
        /// gets port status
        /// </summary>
        /// <returns>true if port is open otherwise error</returns>
        protected virtual bool GetComOpen()
        {
            return false;
        }

        /// <summary>
        /// flush input receive buffer
        /// </summary>
        public virtual void FlushBuffer()
        {
            this.RingBuffer.FlushBuffer();
        }
        #endregion platform dependent functions

    } // class BasicInterface


    #region NetworkInterface

    /// <summary>
    /// Network communication class based on socket layer
    /// </summary>
    class NetworkInterface : BasicInterface
    {
        /// <summary>
        /// Socket link to one printer address. Received bytes reach DataReceived only while a
        /// request from SendWithReceive is outstanding. _seTimer serialises the receive callback
        /// and the timeout callback, which run on pool threads.
        /// </summary>
        private Socket _uc;
        private SocketError _se;
        private IPEndPoint _ep;
        private bool _IsOpen;
        protected System.Threading.Timer timerTimeout = null;
        private System.Threading.Semaphore _seTimer;

        /// <summary>
        /// Used as the remote port for both UDP and TCP.
        /// </summary>
        protected int _UdpPort = 50020;
        /// <summary>
        /// gets or sets udp port
        /// </summary>
        public int UdpPort
        {
            get { return _UdpPort; }
            set { _UdpPort = value; }
        }

        private ProtocolType _ProtType = ProtocolType.Udp;
        /// <summary>
        /// gets or sets protocol type (UDO or TCP)
        /// </summary>
        public ProtocolType ProtType
        {
            get { return _ProtType; }
            set { _ProtType=value; }
        }

        /// <summary>
        /// class constructor
        /// </summary>
        public NetworkInterface()
        {
            InitializeData();
        }

        /// <summary>
        /// class constructor
        /// </summary>
        /// <param name="MyParent">parent object</param>
        public NetworkInterface(object MyParent)
        {
            InitializeData();
            Parent = MyParent;
        }

        /// <summary>
        /// class initialization
        /// </summary>
        private void InitializeData()
        {
            _IsOpen = false;
            _portName = "192.168.0.1";
            // Initial count 1 and maximum 1, so it serves as a lock shared by ReceiveCallback and
            // TimeoutCallbackFunc.
            _seTimer = new System.Threading.Semaphore(1, 1);
        }

        /// <summary>
        /// class destructor
        /// </summary>
        ~NetworkInterface()
        {
            // do not re-create Dispose clean-up code here.
            // Calling Dispose(false) is optimal in terms of
            // readability and maintainability.
            Dispose(false);
        }

        protected override void Dispose(bool fDisposing)
        {
            if (fDisposing && _IsOpen) ClosePort();
            base.Dispose(fDisposing);
            _seTimer = null;
        }

        /// <summary>
        /// open network as tcp or udp
        /// port name and protocol properties must be set bevore open any communication
        /// </summary>
        /// <returns>0 if port is open otherwise error (negative value)</returns>
        public override int OpenPort()
        {
            int iRet = -1;

            try
            {
                // IPAddress.Parse accepts only a literal address, so host names fail here and the
                // catch turns that into -1.
                _ep = new IPEndPoint(IPAddress.Parse(_portName), _UdpPort);

                switch (_ProtType)
                {
                    case ProtocolType.Tcp :
                        // TCP always uses an IPv4 socket, while UDP takes the address family from
                        // the endpoint.
                        _uc = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                        break;

                    case ProtocolType.Udp :
                        _uc = new Socket(_ep.AddressFamily, SocketType.Dgram, ProtocolType.Udp);
                        break;
                }

                // For UDP, Connect only fixes the default destination and limits incoming
                // datagrams to that endpoint. For TCP, it performs the handshake and throws if the
                // printer cannot be reached.
                _uc.Connect(_ep);

                byte[] dummyDataBuffer = new byte[1024];
                // Starts the receive loop, and each ReceiveCallback re-arms it with a new
                // 1024-byte buffer.
                _uc.BeginReceive(dummyDataBuffer, 0, dummyDataBuffer.Length, SocketFlags.None, out _se, new AsyncCallback(ReceiveCallback), dummyDataBuffer);
                _IsOpen = true;

                iRet = 0;
            }
            catch
            {
                iRet = -1;
            }

            return iRet;
        }

        /// <summary>
        /// _uc must already exist, so ClosePort throws if called before any OpenPort has created
        /// the socket.
        /// </summary>
        public override void ClosePort()
        {
            _ep = null;
            _uc.Close();
            _IsOpen = false;
        }
      
        #region SendWithReceive

        /// <summary>
        /// send and receive
        /// </summary>
        /// <param name="bDataToSend">data to send</param>
        /// <param name="iBytesToSend">bytes to send</param>
        /// <param name="iBytesToRecv">bytes to receive</param>
        /// <returns>-1 = port is not open<br>
        /// -2 = driver not found<br>
        /// -4 = tiomeout or error<br>
        /// number of bytes send or error (negative value)</returns>
        public override int SendWithReceive(byte[] bDataToSend, int iBytesToSend, int iBytesToRecv)
        {
            int iRet = -1;

            // Only one request can be outstanding at a time. While bytes of an earlier request are
            // still expected, -2 is returned and nothing is sent. The count drops to zero once
            // enough bytes have arrived or a timeout or receive error has been reported.
            if (_mBytesToReceive > 0)
            {
                return -2;
            }

            if (_IsOpen && (_uc != null))
            {
                // The expected count is set before sending, so a fast reply is already counted
                // against this request.
                _mBytesToReceive = iBytesToRecv;
                _mBytesReceivedUntilNow = 0;
                mTimeout = false;
                // A reply that does not come within the default timeout is reported as a timeout.
                timerTimeout = new System.Threading.Timer(new TimerCallback(TimeoutCallbackFunc), null, _comTimeout, System.Threading.Timeout.Infinite);

                byte[] b = new byte[iBytesToSend];
                // bDataToSend must hold at least iBytesToSend bytes. BlockCopy throws otherwise,
                // and that throw is outside the try.
                System.Buffer.BlockCopy(bDataToSend, 0, b, 0, iBytesToSend);

                try
                {
                    DoLogging("----------------------- UDP SEND ------------------------");
                    DoLogging("SEND Recv of " + iBytesToSend.ToString() + " Bytes Started!");
                    DoLogging("SEND Recv Hex: " + StringUtils.ConvertDataToHexString(bDataToSend, iBytesToSend));
                    DoLogging("SEND Recv Asc: " + StringUtils.ConvertDataToString(bDataToSend, iBytesToSend, true));
                    // SendDataPacket passes on socket errors; this catch also sees exceptions from
                    // the logging and the hex/ascii conversions.
                    SendDataPacket(ref b, iBytesToSend);
                    iRet = iBytesToSend;
                    DoLogging("SEND Recv Ended!");
                    DoLogging("---------------------------------------------------------");
                }
                catch (Exception ex)
                {
                    DoLogging("SEND Recv ended with an exception!");
                    DoLogging("ExceptionMsg: " + ex.Message);
                    DoLogging("---------------------------------------------------------");
                    iRet = -1;
                }

                if (iRet == iBytesToSend)
                {
                    iRet = 0;
                }
            }
            return iRet;
        }/* SendWithReceive */


        /// <summary>
        /// send and receive
        /// </summary>
        /// <param name="bDataToSend">data to send</param>
        /// <param name="iBytesToSend">bytes to send</param>
        /// <param name="iBytesToRecv">bytes to receive</param>
        /// <returns>-1 = port is not open<br>
        /// -2 = driver not found<br>
        /// -4 = tiomeout or error<br>
        /// number of bytes send or error (negative value)</returns>
        public override int SendWithReceive(byte[] bDataToSend, int iBytesToSend, int iBytesToRecv,int iTimeout)
        {
            int iRet = -1;

            if (_mBytesToReceive > 0)
            {
                return -2;
            }

            if (_IsOpen && (_uc != null))
            {
                // Same sequence as the overload without a timeout, with the caller's timeout.
                _mBytesToReceive = iBytesToRecv;
                _mBytesReceivedUntilNow = 0;
                mTimeout = false;
                timerTimeout = new System.Threading.Timer(new TimerCallback(TimeoutCallbackFunc), null, iTimeout, System.Threading.Timeout.Infinite);

                byte[] b = new byte[iBytesToSend];
                System.Buffer.BlockCopy(bDataToSend, 0, b, 0, iBytesToSend);

                try
                {
                    DoLogging("----------------------- UDP SEND ------------------------");
                    DoLogging("SEND Recv of " + iBytesToSend.ToString() + " Bytes Started!");
                    DoLogging("SEND Recv Hex: " + StringUtils.ConvertDataToHexString(bDataToSend, iBytesToSend));
                    DoLogging("SEND Recv Asc: " + StringUtils.ConvertDataToString(bDataToSend, iBytesToSend, true));
                    SendDataPacket(ref b, iBytesToSend);
                    iRet = iBytesToSend;
                    DoLogging("SEND Recv Ended!");
                    DoLogging("---------------------------------------------------------");
                }
                catch (Exception ex)
                {
                    DoLogging("SEND Recv ended with an exception!");
                    DoLogging("ExceptionMsg: " + ex.Message);
                    DoLogging("---------------------------------------------------------");
                    iRet = -1;
                }

                if (iRet == iBytesToSend)
                {
                    iRet = 0;
                }
            }
            return iRet;
        }/* SendWithReceive */
        #endregion

        /// <summary>
        /// Send data
        /// </summary>
        /// <param name="bDataToSend">data to send</param>
        /// <param name="iBytesToSend">bytes to send</param>
        /// <returns>-1 = port is not open<br>
        /// -2 = driver not found<br>
        /// -4 = tiomeout or error<br>
        /// number of bytes send or error (negative value)</returns>
        public override int Send(byte[] bDataToSend, int iBytesToSend)
        {
            int iRet = -1;

            // Plain sends are also refused while a reply is still expected.
            if (_mBytesToReceive > 0)
            {
                return -2;
            }

            _mBytesToReceive = 0;
            _mBytesReceivedUntilNow = 0;

            if (_IsOpen && (_uc != null))
            {
                byte[] b = new byte[iBytesToSend];
                System.Buffer.BlockCopy(bDataToSend, 0, b, 0, iBytesToSend);

                try
                {
                    DoLogging("----------------------- UDP SEND ------------------------");
                    DoLogging("SEND of " + iBytesToSend.ToString() + " Bytes Started!");
                    DoLogging("SEND Hex: " + StringUtils.ConvertDataToHexString(bDataToSend, iBytesToSend));
                    DoLogging("SEND Asc: " + StringUtils.ConvertDataToString(bDataToSend, iBytesToSend, true));
                    SendDataPacket(ref b, iBytesToSend);
                    iRet = iBytesToSend;
                    DoLogging("SEND ended!");
                    DoLogging("---------------------------------------------------------");
                }
                catch (Exception ex)
                {
                    DoLogging("SEND ended with an exception!");
                    DoLogging("ExceptionMsg: " + ex.Message);
                    DoLogging("---------------------------------------------------------");
                    iRet = -1;
                }

                if (iRet == iBytesToSend)
                {
                    iRet = 0;
                }
            }
            return iRet;
        }/* Send */

        /// <summary>
        /// Send Data Packetwise
        /// </summary>
        /// <param name="SendBuffer">Buffer to Send</param>
        /// <param name="iBytesToSend">iBytesToSend</param>
        private void SendDataPacket(ref byte[] SendBuffer, int iBytesToSend)
        {
            // Sends in packets of at most 200 bytes, with a 2 ms pause between packets. Example:
            // 450 bytes go out as 200, 200 and 50 with two pauses, and 400 bytes go out as two
            // packets with no empty trailer. A count of 0 still sends one empty packet. SendBuffer
            // must hold at least iBytesToSend bytes.
            int iBytesLeft = iBytesToSend;
            int iBufferPos = 0;
            byte[] TempBuffer = null;

            while (true)
            {
                try
                {
                    if (iBytesLeft < 200)
                    {
                        // last packet send
                        TempBuffer = new byte[iBytesLeft];
                        Buffer.BlockCopy(SendBuffer, iBufferPos, TempBuffer, 0, iBytesLeft);

                        _uc.Send(TempBuffer);
                    }
                    else
                    {
                        TempBuffer = new byte[200];
                        Buffer.BlockCopy(SendBuffer, iBufferPos, TempBuffer, 0, 200);

                        _uc.Send(TempBuffer);
                    }
                }
                catch (SocketException se)
                {
                    // this is once caused by an ethernet transciever that cuts the
                    // cable after 15 seconds without data
                    Logger _slogger = new Logger();
                    // A socket error is logged and ends the send; it reaches the caller, and the
                    // timeout ends an outstanding request.
                    _slogger.FileName = @"c:\ANA-U\Network.log";
                    _slogger.AppendToLogFile = true;
                    _slogger.LogToFile_Date("Receive Socket Exception " + se.Message);
                    _slogger.StopLogging();
                    throw;
                }
                catch
                {
                    // read without any data is thrown as a disconnect!
                    // but same for stop by application

                    byte[] _DeliverBytes = new byte[4096];
                    // Any other error ends the outstanding request. The count is cleared first,
                    // then the request is reported as timed out with zero bytes.
                    int bRecv = _mBytesToReceive;
                    _mBytesToReceive = 0;
                    DoDataReceived(bRecv, 0, _DeliverBytes, true);

                    Logger _slogger = new Logger();
                    _slogger.FileName = @"c:\ANA-U\Network.log";
                    _slogger.AppendToLogFile = true;
                    _slogger.LogToFile_Date("Send Exception");
                    _slogger.StopLogging();
                    _slogger = null;
                }
                
                iBufferPos+=200;
                iBytesLeft-=200;
                if (iBytesLeft <= 0)
                {
                    return;
                }
              Thread.Sleep(2);
            }
        }
        #region private functions

        /// <summary>
        /// gets port status
        /// </summary>
        /// <returns>true if port is open otherwise error</returns>
        protected override bool GetComOpen()
        {
            return _IsOpen;
        }

        /// <summary>
        /// callback for data receive
        /// </summary>
        /// <param name="result">AsyncResult from data receive</param>
        private void ReceiveCallback(IAsyncResult result)
        {
            int numBytesRead;
            // Once the port is closed, EndReceive is not called and the receive loop is not
            // re-armed.
            if (!_IsOpen) return;

            // lock access because timer may be invalid at same time
            _seTimer.WaitOne();

            // UDP limits package size to 1400 bytes
            byte[] _DeliverBytes = new byte [4096];
            try
            {
                byte[] receiveData = (byte[])result.AsyncState;
                numBytesRead = _uc.EndReceive(result);
                // a TCP read without any data is the peer's disconnect
                if ((numBytesRead == 0) && (_ProtType == ProtocolType.Tcp)) throw new System.IO.IOException("Disconnected");
                Buffer.BlockCopy(receiveData, 0, _DeliverBytes, 0, numBytesRead);

                // start to receive again
                byte[] dummyDataBuffer = new byte[1024];
                // The receive is re-armed before delivery. The next callback waits on _seTimer
                // until this one releases it, so deliveries never overlap.
                _uc.BeginReceive(dummyDataBuffer, 0, dummyDataBuffer.Length, SocketFlags.None, new AsyncCallback(ReceiveCallback), dummyDataBuffer);

                // Bytes that arrive while no request is outstanding are read and dropped.
                if (_mBytesToReceive > 0)
                {
                    // wanted block of data requested
                    if (timerTimeout != null)
                    {
                        timerTimeout.Dispose();
                        timerTimeout = null;
                    }
                    int iBytesToRead = _mBytesToReceive;
                    
                    // Example: with 10 bytes expected, a packet of 6 leaves 4 outstanding and the
                    // handler gets (10, 6). A packet of 12 clamps the count to 0. Each packet is
                    // delivered on its own, so callers assemble a reply from several events. The
                    // handler runs inside the try, so an exception it throws lands in the generic
                    // catch below, which reports the request a second time, as a timeout.
                    this._mBytesToReceive -= numBytesRead;
                    if (_mBytesToReceive < 0) _mBytesToReceive = 0;

                    // send data to counterpart
                    DoDataReceived(iBytesToRead, numBytesRead, _DeliverBytes, false);
                }

                if (_mBytesToReceive > 0)
                {
                    mTimeout = false;
                }
            }
            catch (SocketException se)
            {
                // this is once caused by an ethernet transciever that cuts the
                // cable after 15 seconds without data
                Logger _slogger = new Logger();
                _slogger.FileName = @"c:\ANA-U\Network.log";
                _slogger.AppendToLogFile = true;
                _slogger.LogToFile_Date("Receive Socket Exception " + se.Message);
                _slogger.StopLogging();

                // a UDP socket stays usable: start to receive again; the timeout ends a request
                if (_ProtType == ProtocolType.Udp)
                {
                    byte[] dummyDataBuffer = new byte[1024];
                    _uc.BeginReceive(dummyDataBuffer, 0, dummyDataBuffer.Length, SocketFlags.None, new AsyncCallback(ReceiveCallback), dummyDataBuffer);
                }
            }
            catch
            {
                // read without any data is thrown as a disconnect!
                // but same for stop by application

                int bRecv = _mBytesToReceive;
                // The count is cleared before the event is raised, so a handler can start a new
                // request without getting -2.
                _mBytesToReceive = 0;
                DoDataReceived(bRecv, 0, _DeliverBytes, true);

        Logger _logger = new Logger();
        _logger.FileName = @"c:\ANA-U\Network.log";
        _logger.AppendToLogFile = true;
        _logger.LogToFile_Date("Send Exception");
        _logger.StopLogging();
        _logger = null;
            }

            // lock access because timer may be invalid at same time
            _seTimer.Release();
        }/* ReceiveCallback */


        /// <summary>
        /// timeout callback if no data within timeout period
        /// </summary>
        /// <param name="state"></param>
        private void TimeoutCallbackFunc(object state)
        {
            // lock access because timer could be invalid!
            _seTimer.WaitOne();
            byte[] _DeliverBytes = new byte[4096];

            // Same order as in the receive path: the count is captured and cleared, then the
            // request is reported as timed out with zero bytes.
            int bRecv = _mBytesToReceive;

            _mBytesToReceive = 0;
            
            DoDataReceived(bRecv, 0, _DeliverBytes, true);
            
            // delete timer as there must be a timeout no more data is pending
            if (timerTimeout != null)
            {
                // Disposing the timer from its own callback is allowed and stops further ticks.
                timerTimeout.Dispose();
                timerTimeout = null;
            }

            _seTimer.Release();
        }/* TimeoutCallbackFunc */
        #endregion private functions

    } // class NetworkInterface
    #endregion NetworkInterface

   

}
