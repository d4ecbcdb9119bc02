/*
 * Drives a serial device through SerialPort: the port's DataReceived event copies arriving bytes
 * into the shared RingBuffer, and a one-shot 5 ms timer that re-arms itself polls that buffer and
 * hands complete replies to DoDataReceived. A request made through SendWithReceive or Receive sets
 * _mBytesToReceive, which picks the mode: a positive count waits for exactly that many bytes, and
 * -1 waits for a carriage return. When _comAsyncron is set, every tick passes on whatever has
 * arrived. Line settings are only stored by the properties and reach the port when OpenPort runs,
 * so OpenPort must come before any send. A pending request that outlives its timeout goes to
 * DoSendReceivedDataErrorEvent instead.
 */
using System.IO.Ports;
using System.Threading;
using System.Timers;

namespace VELSATO.Interface
{		
	class SerialInterface : BasicInterface
	{
		/// <summary>
		/// Poll period of the receive timer in milliseconds; it is also the step by which
		/// _TimeoutCount grows on each tick.
		/// </summary>
		private const int RECEIVE_INTERVAL = 5;

		/// <summary>
		/// One-shot timer (AutoReset false) that its own Elapsed handler restarts, so in the normal
		/// cycle the next tick is scheduled only after the current handler has finished.
		/// </summary>
		private System.Timers.Timer _DataReceivedEventTimer = null;
		/// <summary>
		/// Milliseconds elapsed for the current request, counted in RECEIVE_INTERVAL steps; it is
		/// reset only when a request starts the timer with ResetCount true.
		/// </summary>
		private int _TimeoutCount = 0;
		/// <summary>
		/// Limit in milliseconds for _TimeoutCount, taken from _comTimeout or from the caller's
		/// iTimeout.
		/// </summary>
		private int _ReplyTimeout = 0;

		protected SerialPort comPort = new SerialPort();
		protected Parity _parity;
		protected int _baudRate = 9600;
		protected StopBits _stopBits = StopBits.One ;
		protected int _dataBits = 8;

		public SerialInterface()
		{
			InitializeData();
		}
		/// <summary>
		/// Runs on the finalizer thread; it closes the port before handing on to Dispose(false).
		/// </summary>
		~SerialInterface()
		{
			ClosePort();
			Dispose(false);
		}
		/// <summary>
		/// The current baudrate to the com device
		/// </summary>
		public int ComBaudRate
		{
			get
			{
				return _baudRate;
			}
			set
			{
				_baudRate = value;
			}
		}

		/// <summary>
		/// The current parity to the com device
		/// </summary>
		public Parity ComParity 
		{
			get
			{				
				return _parity;
			}
			set
			{
				_parity = value;
			}
		}

		/// <summary>
		/// The current stopbits to the com device
		/// </summary>
		public StopBits ComStopBits 
		{
			get
			{				
				return _stopBits;
			}
			set
			{
				_stopBits = value;
			}
		}

		/// <summary>
		/// The current databits to the com device
		/// </summary>
		public int ComDataBits 
		{
			get
			{
				return _dataBits;
			}
			set
			{
				_dataBits = value;
			}
		}

		/// <summary>
		/// Sets the defaults and wires both event sources once per instance. The 100000-byte read
		/// buffer size set here is replaced by 4096 whenever OpenPort runs.
		/// </summary>
		private void InitializeData()
		{
			_portName = "COM1";
			_baudRate = 9600;
			_dataBits = 8;
			_parity = Parity.None;
			_stopBits = StopBits.One;			

			comPort.DataReceived +=
				new System.IO.Ports.SerialDataReceivedEventHandler(comPort_DataReceived);

			comPort.ReadBufferSize = 100000;
			comPort.WriteBufferSize = 100000;
			
			_DataReceivedEventTimer = new System.Timers.Timer();
			_DataReceivedEventTimer.Elapsed += new ElapsedEventHandler(_DataReceivedEventTimer_Elapsed);
			_DataReceivedEventTimer.Enabled = false;						
		}

		/// <summary>
		/// SerialPort raises this on its own thread. It only moves bytes into RingBuffer; all
		/// parsing happens later on the timer tick.
		/// </summary>
		protected void comPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
		{
			CopyReceivedDataToRingbuffer();			
		}

		/// <summary>
		/// Reads exactly the count that BytesToRead reported at entry; bytes that arrive meanwhile
		/// stay in the port for a later call.
		/// </summary>
		private void CopyReceivedDataToRingbuffer()
		{
			if (comPort.BytesToRead>0)
			{		
				int iRead = comPort.BytesToRead;
				// The buffer takes all that BytesToRead reports.
				byte[] buffer = new byte[iRead];

				comPort.Read(buffer, 0, iRead);
				RingBuffer.AddData(buffer, iRead);
			}					
		}
	
		/// <summary>
		/// Called once a request has timed out. With a positive expected count, everything in
		/// RingBuffer is requested. When ReadData returns 0, that data goes to DoDataReceived with
		/// the requested count, a received count of 0 and a last argument of true. With -1 pending,
		/// a one-byte array is passed the same way. _mBytesToReceive is cleared only in the
		/// positive case.
		/// </summary>
		private void DoSendReceivedDataErrorEvent()
		{
			int iBytesToReceive = _mBytesToReceive;
			if (RingBuffer.DataCount >= 0)
			{
				int iBytesReceived = RingBuffer.DataCount;
				if (_mBytesToReceive > 0)
				{
					byte[] ByteBuffer = new byte[iBytesReceived];
					int iReceivedBytes = RingBuffer.ReadData(ref ByteBuffer, iBytesReceived);
					if (iReceivedBytes == 0)
					{
						_mBytesToReceive = 0;			
						DoDataReceived(iBytesToReceive, 0, ByteBuffer, true);						
						return;								
					}					
				}
				else
				{						
					byte[] ByteBuffer = new byte[1];					
					DoDataReceived(iBytesToReceive, 0, ByteBuffer, true);						
				}
			}
		}	
		
		/// <summary>
		/// Checks RingBuffer once per tick and delivers at most one reply. With _comAsyncron set,
		/// everything buffered is requested, so 7 waiting bytes give a 7-byte read. A positive
		/// request waits until at least that many bytes are buffered and reads just that count,
		/// e.g. 10 of 14. For -1, ReadDataUntilSeperator collects bytes up to a carriage return
		/// into a 4096-byte array, and a positive return is delivered with -1 as the requested
		/// count. Clearing _mBytesToReceive before delivery is what stops timeout counting in the
		/// Elapsed handler.
		/// </summary>
		private void DoSendReceivedDataEvent()
		{
			int iBytesToReceive = 0;
			if (_comAsyncron)
			{
				if (RingBuffer.DataCount > 0)
				{				
					iBytesToReceive = RingBuffer.DataCount;						
					byte [] ByteBuffer = new byte[iBytesToReceive]; 					
					int iReceivedBytes = RingBuffer.ReadData(ref ByteBuffer, iBytesToReceive);	
					if (iReceivedBytes == 0)
					{							
						DoDataReceived(iBytesToReceive, iBytesToReceive, ByteBuffer, false);						
						return;								
					}		
					return;
				}
			}
			else if ((_mBytesToReceive > 0) && (RingBuffer.DataCount >= _mBytesToReceive))
			{				
				iBytesToReceive = _mBytesToReceive;						
				byte [] ByteBuffer = new byte[iBytesToReceive]; 					
				int iReceivedBytes = RingBuffer.ReadData(ref ByteBuffer, iBytesToReceive);	
				if (iReceivedBytes == 0)
				{						
					_mBytesToReceive = 0;					
					DoDataReceived(iBytesToReceive, iBytesToReceive, ByteBuffer, false);						
					return;								
				}
			}
			else if (_mBytesToReceive == -1)
			{
				byte [] CompleteBuffer = new byte[4096]; 
				int iReceivedBytes = RingBuffer.ReadDataUntilSeperator(ref CompleteBuffer, (byte)'\r');					
				if (iReceivedBytes > 0)
				{	
					_mBytesToReceive = 0;					
					DoDataReceived(-1, iReceivedBytes, CompleteBuffer, false);						
				}					
			}
		}

		/// <summary>
		/// Applies the stored settings to a freshly closed port and opens it. Returns 0 on success
		/// and -1 if setting or opening throws. Request state is cleared first so no old reply is
		/// awaited. With _comAsyncron set, the poll timer starts here; otherwise it starts with
		/// each request.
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

			try
			{
                comPort.PortName = _portName;
                comPort.BaudRate = _baudRate;
                comPort.DataBits = _dataBits;
                comPort.Parity = _parity;
                comPort.StopBits = _stopBits;
                // RTS handshake, with RTS and DTR raised before Open; RTS is set before the
                // handshake, which then controls it.
                comPort.RtsEnable = true;
                comPort.Handshake = Handshake.RequestToSend;
                comPort.ReadBufferSize = 4096;
                comPort.DtrEnable = true;

                DoLogging("COM-Port opening:");
                DoLogging("Portname: " + _portName);
                DoLogging("BaudRate: " + _baudRate);
                DoLogging("DataBits: " + _dataBits);
                DoLogging("StopBits: " + _parity);
                DoLogging("Handshake: " + comPort.Handshake);
                DoLogging("ReadBufferSize: " + comPort.ReadBufferSize);

                comPort.Open();

                DoLogging("COM-Port open successful!");

                if (_comAsyncron)
                {
                    StartReceiveDataTimer(false);
                }

                return 0;
			}
			catch
			{
				DoLogging("COM-Port open failed!");				
                return -1;
            }
		}	
	
		/// <summary>
		/// Stops the timer before closing, so no new tick is scheduled against a closing port; a
		/// tick that still runs sees IsOpen false and returns.
		/// </summary>
		public override void ClosePort()
		{	
			StopReceiveDataTimer();				
			if (comPort.IsOpen)
			{
				comPort.Close();
			}
		}	

		//---------------------------------------------------------------------------
		// Send the given data and get the same count back
		//---------------------------------------------------------------------------
		public override int SendWithReceive(byte[] bDataToSend, int iBytesToSend, int iBytesToRecv)
		{
			// Return codes: 0 once Write has accepted the data, -3 if Write throws, and -1 if the
			// port is closed. The reply itself arrives later through DoDataReceived.
			if (comPort.IsOpen)
			{	
				int iRetVal;

				// Stale input and unsent output in the driver are dropped, so the reply counted
				// from here belongs to this request.
				comPort.DiscardInBuffer(); 
				comPort.DiscardOutBuffer();
				_mBytesToReceive = iBytesToRecv;
				_mBytesReceivedUntilNow = 0;
				mTimeout = false;
				_ReplyTimeout = _comTimeout;
				// The timer starts, with its count reset, before Write, so the timeout also covers
				// the time spent writing.
				StartReceiveDataTimer(true);

				try
				{
					comPort.Write(bDataToSend, 0, iBytesToSend);
					iRetVal = 0;
				}
				catch  
				{
					iRetVal = -3;
				}		
				return iRetVal;	
			}
			else
			{
				return -1;
			}
		}
		//---------------------------------------------------------------------------
		// Send the given data and get the same count back
		//---------------------------------------------------------------------------
		public override int SendWithReceive(byte[] bDataToSend, int iBytesToSend, int iBytesToRecv, int iTimeout)
		{
			// Same as the overload above, except that the caller's iTimeout, in milliseconds,
			// replaces _comTimeout as the limit.
			if (comPort.IsOpen)
			{	
				int iRetVal;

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
					iRetVal = 0;
				}
				catch  
				{
					iRetVal = -3;
				}		
				return iRetVal;	
			}
			else
			{
				return -1;
			}
		}

		/// <summary>
		/// Receive the bytes from device
		/// </summary>
		/// <param name="iBytesToRecv">Bytes to retrieve</param>    		
		public override int Receive(int iBytesToRecv, int iTimeout = 0)
		{
			// Arms a request without sending, with the same state as SendWithReceive and
			// _comTimeout as the limit. The driver buffers are not discarded here, so bytes
			// already waiting can complete this reply.
			int iRetVal = 0;			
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
				iRetVal = -1;
			}
			return iRetVal;		
		}

		public override int Send(byte[] bDataToSend, int iBytesToSend)
		{
			// Writes without awaiting a reply. With _mBytesToReceive at 0, a tick in synchronous
			// mode neither delivers nor re-arms. The return codes are the same as for
			// SendWithReceive.
			if (comPort.IsOpen)
			{		
				int iRetVal;
				comPort.DiscardInBuffer(); 
				comPort.DiscardOutBuffer();
				_mBytesToReceive = 0;
				mTimeout = false;				
				try
				{
					comPort.Write(bDataToSend, 0, iBytesToSend);
					iRetVal = 0;
				}
				catch  
				{
					iRetVal = -3;
				}		
				return iRetVal;	
			}
			else
			{
				return -1;
			}
		}

		protected override bool GetComOpen()
		{
			return comPort.IsOpen;
		}

		/// <summary>
		/// Start the data received event
		/// </summary>
		private void StartReceiveDataTimer(bool ResetCount = false)
		{
			// Requests pass true to restart the timeout count. The Elapsed handler and OpenPort
			// pass false, so the ticks of one request accumulate.
			if (ResetCount == true)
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

		/// <summary>
		/// Event handler for timer elapsed to wait until receive is realy completed(only serial interface)
		/// </summary>    
		private void _DataReceivedEventTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			// Stopped first; the code below re-arms the timer only when there is more to wait for.
			StopReceiveDataTimer();
			if (comPort.IsOpen == false)
			{
				return;
			}
			DoSendReceivedDataEvent();

			// With _comAsyncron set, the timer polls on every tick with no timeout.
			if (_comAsyncron)
			{
				StartReceiveDataTimer(false);
			}
			else if ((_mBytesToReceive > 0) || (_mBytesToReceive == -1))
			{
				// Elapsed time is counted in steps of RECEIVE_INTERVAL ms, so the request's
				// timeout is effectively in milliseconds, to 5 ms resolution.
				_TimeoutCount += RECEIVE_INTERVAL;
				// Example: with _ReplyTimeout 100, the count reaches 105 on the 21st tick, which
				// exceeds 100, so the request fails after about 105 ms and the timer is not
				// re-armed. Because counting follows DoSendReceivedDataEvent, a reply completed on
				// that tick has already cleared _mBytesToReceive and skips this branch.
				if (_TimeoutCount > _ReplyTimeout)
				{						
					DoSendReceivedDataErrorEvent();
					return;
				}						
				StartReceiveDataTimer(false);				
			}			
		}
	}
}
