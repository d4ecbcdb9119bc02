/*
 * Base class for byte-stream interfaces. It holds the settings (port, timeout, asynchronous mode,
 * minimum read size), the counters of an awaited reply and a DataRingBuffer. Its default open,
 * send and receive methods fail with -1 and GetComOpen returns false. Subclasses override these,
 * fill the ring buffer and report replies through DoDataReceived, which raises DataReceived;
 * DoLogging writes to the optional Logger.
 */
using System;
namespace VELSATO.Interface
{
    internal class BasicInterface : IDisposable
    {
        /// <summary>
        /// Return codes of the send and receive methods: zero is success and every failure is
        /// negative.
        /// </summary>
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
        }

        /// <summary>
        /// Column at which DoLogging aligns the first colon of a log line.
        /// </summary>
        private const int SPACE_WIDTH_LOGGIN = 21;
        protected bool mTimeout = false;
        /// <summary>
        /// Number of bytes the awaited reply should have; 0 means no reply is awaited.
        /// </summary>
        protected int _mBytesToReceive = 0;
        protected int _mBytesReceivedUntilNow = 0;
        private Logger _ThisLogger;
        protected DataRingBuffer RingBuffer;

        #region Interfacedata
        /// <summary>
        /// Communication Time-Out in milliseconds
        /// </summary>
        protected int _comTimeout = 1000;

        protected bool _comAsyncron = true; 

        protected string _portName = "COM1";

        protected int _comMinDataToRead = 1;

        private object _Parent;
        #endregion
        #region Properties
        public Logger Logger
        {
            set { _ThisLogger = value; }
            get { return _ThisLogger; }
        }
        public event DataReceivedEventHandler DataReceived;
        public bool IsOpen
        {
            get { return GetComOpen(); }
        }
        /// <summary>
        /// Communication Time-Out in milliseconds
        /// </summary>
        public int Timeout
        {
            get { return _comTimeout; }
            set { _comTimeout = value; }
        }
        public int MinDataToRead
        {
            get { return _comMinDataToRead; }
            set { _comMinDataToRead = value; }
        }
        public bool Asyncron
        {
            get { return _comAsyncron; }
            set { _comAsyncron = value; }
        }
        public string Port
        {
            get { return _portName; }
            set { _portName = value; }
        }
        public object Parent
        {
            get { return _Parent; }
            set { _Parent = value; }
        }
        #endregion

        public BasicInterface()
        {
            _portName = "";
            _Parent = null;
            RingBuffer = new DataRingBuffer();
        }

        ~BasicInterface()
        {
            Dispose(false);
        }

        void IDisposable.Dispose()
        {
            Dispose(true);
            // Take yourself off of the Finalization queue 
            // to prevent finalization code from executing twice
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The base class only drops its RingBuffer reference, and only when disposed explicitly; a
        /// call from the finalizer does nothing here.
        /// </summary>
        protected virtual void Dispose(bool fDisposing)
        {
            if (fDisposing)
            {
                RingBuffer = null;
            }
        }
        /// <summary>
        /// Pads with spaces before the first colon until that colon sits at index 21. Example:
        /// "Portname: COM1" has its colon at 8, so 13 spaces are inserted. A line whose first colon
        /// is already at 21 or later, or that has none, is logged unchanged, and nothing is written
        /// when no Logger is set.
        /// </summary>
        protected virtual void DoLogging(string LogString)
        {

            if (_ThisLogger != null)
            {
                int pos = 0;
                do
                {
                    pos = LogString.IndexOf(":");
                    if (pos >= 0)
                    {
                        if (pos < SPACE_WIDTH_LOGGIN)
                        {
                            LogString = LogString.Insert(pos, " ");
                        }
                        else
                        { 
                            break;
                        }
                    }
                    else
                    { 
                        break;
                    }
                } while (pos < SPACE_WIDTH_LOGGIN);

                _ThisLogger.LogToFile_Date(LogString);
            }
        }
        /// <summary>
        /// Subclasses call this once a reply is complete or has timed out; a timeout is logged
        /// before the handlers run.
        /// </summary>
        protected virtual void DoDataReceived(int BytesToReceive, int BytesReceived, byte[] bData, bool TimeoutOccured)
        {
            if (TimeoutOccured)
            {
                DoLogging("BasicCommunication::DoDataReceived: Timeout Occured!");
            }
            // read once, so a handler removed meanwhile on another thread is not invoked as null
            DataReceivedEventHandler handler = DataReceived;
            if (handler != null)
            {
                handler.Invoke(this, new DataReceivedEventArgs(BytesToReceive, BytesReceived, bData, TimeoutOccured));
            }
        }

        /// <summary>
        /// The base has no port to open, so it only resets the reply state, logs a failure and
        /// returns -1.
        /// </summary>
        public virtual int OpenPort()
        {
            mTimeout = false;
            _mBytesToReceive = 0;
            _mBytesReceivedUntilNow = 0;
            DoLogging("COM-Port open failed!");
            return -1;
        }
        public virtual void ClosePort()
        {
        }

        public virtual int SendWithReceive(byte[] bDataToSend, int iBytesToSend, int iBytesToRecv, int iTimeout)
        {
            return -1;
        }

        public virtual int SendWithReceive(byte[] bDataToSend, int iBytesToSend, int iBytesToRecv)
        {
            return -1;
        }

        public virtual int Receive(int iBytesToRecv, int iTimeout = 0)
        {
            return -1;
        }

        /// <summary>
        /// StringToByteArray cuts each character to its low byte, and the whole string length is
        /// sent; the result is Send's code.
        /// </summary>
        public virtual int SendString(string strData)
        {
            byte[] bCmdData = new byte[strData.Length];
            StringUtils.StringToByteArray(strData, ref bCmdData);
            int iRet = Send(bCmdData, strData.Length);
            bCmdData = null;
            return iRet;
        }

        public virtual int Send(byte[] bDataToSend, int iBytesToSend)
        {
            return -1;
        }

        protected virtual bool GetComOpen()
        {
            return false;
        }

        public virtual void FlushBuffer()
        {
            RingBuffer.FlushBuffer();
        }
    }
}
