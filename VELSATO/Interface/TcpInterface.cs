/*
 * Talks to a device over one TCP connection to host _portName and port _TcpPort. Sends go out
 * through SendDataPacket in 1000-byte pieces with 100 ms pauses. A System.Threading.Timer firing
 * every 5 ms runs ReadCallbackFunc, which pulls bytes one at a time from the NetworkStream into
 * _ReadBuffer and calls DoDataReceived when a reply is complete. Send, SendWithReceive and Receive
 * only set the shared request state (_mBytesToReceive, _mBytesReceivedUntilNow, mTimeout,
 * _Timeout, _ReplyTimeout) that the callback reads, and each recreates the timer if a timeout or
 * ClosePort disposed it. OpenPort must run first, and a failed send closes the connection.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Threading;
using System.Net.Sockets;
using System.Runtime.InteropServices;

namespace VELSATO.Interface
{
	class TcpInterface : BasicInterface
	{
		#region private member
		private TcpClient _Client = null;
		private NetworkStream _NetStream = null;
		/// <summary>
		/// Set only after the connect and the timer setup succeed, and cleared first in ClosePort;
		/// it is tested before any read or write.
		/// </summary>
		private bool _IsOpen = false;
		/// <summary>
		/// Ticks of the 5 ms timer since the request began; -1 switches counting off until the next
		/// request sets it to 0.
		/// </summary>
		private int _Timeout;
		/// <summary>
		/// Tick limit for _Timeout, counted in ticks rather than milliseconds.
		/// </summary>
		private int _ReplyTimeout;
		/// <summary>
		/// Replaced with a new 4096-byte array whenever a tick starts with no bytes of a reply
		/// collected.
		/// </summary>
		private byte[] _ReadBuffer;
		/// <summary>
		/// Lets only one timer tick read at a time; a tick that cannot take it skips its turn.
		/// </summary>
		private readonly object _ReadLock = new object();
		#endregion

		#region protected member
		/// <summary>
		/// A timeout or ClosePort disposes this timer and sets it to null; the request methods test
		/// for null and create a new one.
		/// </summary>
		protected System.Threading.Timer timerReadIntervall;
		#endregion

		#region public member
		#endregion

		#region public properties

		public int TcpPort
		{
			get
			{
				return _TcpPort;
			}
			set
			{
				_TcpPort = value;
			}
		}
		protected int _TcpPort = 50020;

		#endregion

		#region C'Tors and D'Tor
		public TcpInterface()
		{
			InitializeData();
		}

		public TcpInterface(Object MyParent)
		{
			InitializeData();
			Parent = MyParent;
		}

		private void InitializeData()
		{
			_IsOpen = false;
			_portName = "192.168.0.1";
		}

		~TcpInterface()
		{
			Dispose(false);
		}
		#endregion

		#region Dispose Methods

		/// <summary>
		/// Base disposal runs first, then the connection is closed, which includes 750 ms of
		/// pauses.
		/// </summary>
		protected override void Dispose(bool fDisposing)
		{
			base.Dispose(fDisposing);
			ClosePort();
		}
		#endregion

		#region public comm methods

		/// <summary>
		/// Fills the 12-byte structure that IOControlCode.KeepAliveValues expects: three 32-bit
		/// values in machine byte order. The on/off flag sits at offset 0, the idle time at 4 and
		/// the probe interval at 8, both times in milliseconds. Any nonzero flag turns keep-alive
		/// on, and keepaliveTime is the value written there.
		/// </summary>
		public static void SetTcpKeepAlive(Socket socket, uint keepaliveTime, uint keepaliveInterval)
		{
			uint v = 0;
			byte[] inOptValues = new byte[Marshal.SizeOf(v) * 3]; // uint32_t  + 2 * uint32_t;

			BitConverter.GetBytes(keepaliveTime).CopyTo(inOptValues, 0);
			BitConverter.GetBytes(keepaliveTime).CopyTo(inOptValues, Marshal.SizeOf(v));
			BitConverter.GetBytes(keepaliveInterval).CopyTo(inOptValues, Marshal.SizeOf(v) * 2);

			socket.IOControl(IOControlCode.KeepAliveValues, inOptValues, null);
		}

		/// <summary>
		/// Returns 0 once connected, and -2 if connecting or setup throws, after ClosePort has
		/// released whatever was created. The TcpClient constructor connects synchronously, so this
		/// blocks until the host answers or the attempt fails.
		/// </summary>
		public override int OpenPort()
		{
			DoLogging("TcpCommunication::OpenPort() Start");
			try
			{
				if (_Client != null)
				{
					_Client = null;
				}
				if (_NetStream != null)
				{
					_NetStream = null;
				}

				_Client = new TcpClient(_portName, _TcpPort);
				_NetStream = _Client.GetStream();

				Socket socket = _Client.Client;

				uint keepaliveTime = 1000 * /* 5 min*/ 60 * 5;
				uint keepaliveInterval = 1000 * /* 15 min*/ 60 * 15;
				SetTcpKeepAlive(socket, keepaliveTime, keepaliveInterval);

				_Timeout = 0;

				// Polling starts right after the connect, with a due time and period of 5 ms.
				// _IsOpen is set just after, and ticks return at once until then.
				timerReadIntervall = new System.Threading.Timer(ReadCallbackFunc, null, 5, 5);
				_IsOpen = true;
				_mBytesReceivedUntilNow = 0;
			}
			catch (Exception ex)
			{
				DoLogging("TcpCommunication::OpenPort() - Exception: " + ex.Message);
				ClosePort();
				return -2;
			}
			DoLogging("TcpCommunication::OpenPort() End");
			return 0;
		}

		/// <summary>
		/// Clearing _IsOpen first makes any tick that fires during shutdown return at once. Each
		/// step is followed by a 250 ms pause, so a close takes at least 750 ms on whichever thread
		/// calls it, including a timer tick or a failed send.
		/// </summary>
		public override void ClosePort()
		{
			DoLogging("TcpCommunication::ClosePort() Start");
			_IsOpen = false;

			if (timerReadIntervall != null)
			{
				timerReadIntervall.Dispose();
				timerReadIntervall = null;
			}
			Thread.Sleep(250);

			if (_Client != null)
			{
				_Client.Close();
			}
			_Client = null;

			Thread.Sleep(250);

			if (_NetStream != null)
			{
				_NetStream.Close();
				_NetStream.Dispose();
			}

			_NetStream = null;

			Thread.Sleep(250);

			DoLogging("TcpCommunication::ClosePort() End");
		}

		//---------------------------------------------------------------------------
		// Send the given data and get the same count back
		//---------------------------------------------------------------------------
		public override int SendWithReceive(byte[] bDataToSend, int iBytesToSend, int iBytesToRecv)
		{
			// Returns 0 when every byte was written, -2 if SendDataPacket failed and closed the
			// port, and -1 if the connection is not open or the send throws.
			int iRetVal = -1;

			if (_IsOpen && (_NetStream != null))
			{
				_mBytesToReceive = iBytesToRecv;
				_mBytesReceivedUntilNow = 0;
				mTimeout = false;
				_Timeout = 0;
				// The base Timeout property is the limit, counted in 5 ms ticks by
				// ReadCallbackFunc. With 200, the timeout flag is set on the 201st tick (about one
				// second), and the error reply follows on the next tick.
				_ReplyTimeout = Timeout;
				
				// A timeout disposes the timer, so it is recreated here for the next reply.
				if (timerReadIntervall == null)
				{
					timerReadIntervall = new System.Threading.Timer(ReadCallbackFunc, null, 5, 5);
				}


				// The request is copied into an array of exactly iBytesToSend bytes, the length
				// that SendDataPacket works from.
				byte[] bSendBuffer = new byte[iBytesToSend];
				System.Buffer.BlockCopy(bDataToSend, 0, bSendBuffer, 0, iBytesToSend);

				try
				{
					iRetVal = SendDataPacket(ref bSendBuffer, iBytesToSend);
				}
				catch (Exception ex)
				{
					DoLogging("SEND Recv ended with an exception!");
					DoLogging("SEND Recv of " + iBytesToSend + " Bytes Started!");
					DoLogging("SEND Recv Hex: " + StringUtils.ConvertDataToHexString(bDataToSend, iBytesToSend));
					DoLogging("SEND Recv Asc: " + StringUtils.ConvertDataToString(bDataToSend, iBytesToSend, true));
					DoLogging("ExceptionMsg: " + ex.Message);
					DoLogging("---------------------------------------------------------");

					iRetVal = -1;
				}

				if (iRetVal == iBytesToSend)
				{
					iRetVal = 0;
				}

			}

			return iRetVal;
		}

		//---------------------------------------------------------------------------
		// Send the given data and get the same count back
		//---------------------------------------------------------------------------
		public override int SendWithReceive(byte[] bDataToSend, int iBytesToSend, int iBytesToRecv, int iTimeout)
		{
			int iRetVal = -1;

			if (_IsOpen && (_NetStream != null))
			{
				_mBytesToReceive = iBytesToRecv;
				_mBytesReceivedUntilNow = 0;
				mTimeout = false;
				_Timeout = 0;
				// Same as the overload above, with the caller's iTimeout as the tick limit.
				_ReplyTimeout = iTimeout;

				if (timerReadIntervall == null)
				{
					timerReadIntervall = new System.Threading.Timer(ReadCallbackFunc, null, 5, 5);
				}


				byte[] bSendBuffer = new byte[iBytesToSend];
				System.Buffer.BlockCopy(bDataToSend, 0, bSendBuffer, 0, iBytesToSend);

				try
				{
					iRetVal = SendDataPacket(ref bSendBuffer, iBytesToSend);
				}
				catch (Exception ex)
				{
					DoLogging("SEND Recv ended with an exception!");
					DoLogging("SEND Recv of " + iBytesToSend + " Bytes Started!");
					DoLogging("SEND Recv Hex: " + StringUtils.ConvertDataToHexString(bDataToSend, iBytesToSend));
					DoLogging("SEND Recv Asc: " + StringUtils.ConvertDataToString(bDataToSend, iBytesToSend, true));
					DoLogging("ExceptionMsg: " + ex.Message);
					DoLogging("---------------------------------------------------------");

					iRetVal = -1;
				}

				if (iRetVal == iBytesToSend)
				{
					iRetVal = 0;
				}

			}

			return iRetVal;
		}


		public override int Send(byte[] bDataToSend, int iBytesToSend)
		{
			// _mBytesToReceive 0 makes the callback read and drop any incoming bytes, and _Timeout
			// -1 stops timeout counting. Returns 0 on success, -2 if SendDataPacket failed, and -1
			// otherwise.
			const int IO_SEND_ERROR = -1;
			int iRetVal = IO_SEND_ERROR;
			_mBytesToReceive = 0;
			_mBytesReceivedUntilNow = 0;
			mTimeout = false;
			_Timeout = -1;

			if (timerReadIntervall == null)
			{
				timerReadIntervall = new System.Threading.Timer(ReadCallbackFunc, null, 5, 5);
			}

			if (_IsOpen && (_NetStream != null))
			{
				byte[] bSendBuffer = new byte[iBytesToSend];
				System.Buffer.BlockCopy(bDataToSend, 0, bSendBuffer, 0, iBytesToSend);

				try
				{
					iRetVal = SendDataPacket(ref bSendBuffer, iBytesToSend);
				}
				catch (Exception ex)
				{
					DoLogging("SEND ended with an exception!");
					DoLogging("SEND of " + iBytesToSend + " Bytes Started!");
					DoLogging("SEND Hex: " + StringUtils.ConvertDataToHexString(bDataToSend, iBytesToSend));
					DoLogging("SEND Asc: " + StringUtils.ConvertDataToString(bDataToSend, iBytesToSend, true));
					DoLogging("ExceptionMsg: " + ex.Message);
					DoLogging("---------------------------------------------------------");

					iRetVal = IO_SEND_ERROR;
				}

				if (iRetVal == iBytesToSend)
				{
					iRetVal = 0;
				}

			}

			return iRetVal;
		}

		//---------------------------------------------------------------------------
		// private methods
		//---------------------------------------------------------------------------
		/// <summary>
		/// Mit Try/Catch versehene Methode zum Versenden eines Datenpakets über den Stream der TCP-Verbindung.
		/// </summary>
		/// <param name="SendBuffer">Referenz auf das zu sendende Datenfeld</param>
		/// <param name="iBytesToSend">Anzahl der zu sendenden Bytes</param>
		/// <returns>Wenn != 0, dann ist die Versendung fehlgeschlagen.</returns>
		private int SendDataPacket(ref byte[] SendBuffer, int iBytesToSend)
		{
			// Writes the buffer in slices of at most 1000 bytes, with a 100 ms pause between
			// slices. For 2500 bytes it writes 1000 at offset 0, 1000 at 1000 and 500 at 2000,
			// leaving 1500, 500 and -500, so it pauses twice. Returns 0 on success; on any
			// exception it logs, calls ClosePort and returns -2.
			const int IO_SEND_ERROR = -2;
			int iRetVal = 0;
			int iSendAttemptCounter = 0;
			int iBytesLeftInSendBuffer = iBytesToSend;
			int iBufferStart = 0;
			byte[] bPacket = null;
			try
			{
				while (true)
				{
					if (iBytesLeftInSendBuffer < 1000)
					{
						bPacket = new byte[iBytesLeftInSendBuffer];
						System.Buffer.BlockCopy(SendBuffer, iBufferStart, bPacket, 0, iBytesLeftInSendBuffer);
						_NetStream.Write(bPacket, 0, iBytesLeftInSendBuffer);
					}
					else
					{
						bPacket = new byte[1000];
						System.Buffer.BlockCopy(SendBuffer, iBufferStart, bPacket, 0, 1000);
												
						_NetStream.Write(bPacket, 0, 1000);										
					}

					iBufferStart += 1000;
					iBytesLeftInSendBuffer -= 1000;
					if (iBytesLeftInSendBuffer > 0)
					{
						Thread.Sleep(100);
					}
					else
					{
						break;
					}
				}
			}
			catch (Exception ex)
			{
				DoLogging("ERROR_EXCEPTION in SEND_DATA!");
				DoLogging("ERROR_EXCEPTION: " + ex.Message);
				DoLogging("ERROR_EXCEPTION: Close port! Attempt: " + iSendAttemptCounter);
				ClosePort();
				iRetVal = IO_SEND_ERROR;
			}

			return iRetVal;
		}

		protected override bool GetComOpen()
		{
			return _IsOpen;
		}

		/// <summary>
		/// Only arms the receive state with the default timeout. The data arrives later through
		/// DoDataReceived, and iTimeout is not used.
		/// </summary>
		public override int Receive(int iBytesToRecv, int iTimeout = 0)
		{
			int iRetVal = 0;
			if (_IsOpen)
			{
				_mBytesToReceive = iBytesToRecv;
				_mBytesReceivedUntilNow = 0;
				mTimeout = false;
				_Timeout = 0;
				_ReplyTimeout = Timeout;

				if (timerReadIntervall == null)
				{
					timerReadIntervall = new System.Threading.Timer(ReadCallbackFunc, null, 5, 5);
				}
			}
			else
			{
				iRetVal = -1;
			}
			return iRetVal;
		}

		/// <summary>
		/// Timer callback runs every 5 ms on a thread-pool thread. It counts ticks against the
		/// request's timeout and reads one byte at a time into a 4096-byte buffer that is kept
		/// until the reply is complete. A tick that finds an earlier one still reading returns at
		/// once, so one tick reads at a time.
		/// </summary>
		private void ReadCallbackFunc(object state)
		{
			// Skips the tick if the connection is closed or another tick still holds the lock.
			// Because TryEnter is the second test, a tick on a closed connection never takes the
			// lock.
			if (!_IsOpen || !Monitor.TryEnter(_ReadLock))
			{
				return;
			}

			// a new buffer for each reply, so a delivered one is not written again
			if (_mBytesReceivedUntilNow == 0) _ReadBuffer = new byte[4096];
			if (!mTimeout)
			{
				if (_mBytesToReceive != 0)
				{
					// A _Timeout of -1 is left alone, so after Send or a reported timeout no flag
					// can be raised until a request resets it to 0. Once mTimeout is set, the next
					// tick takes the else branch below.
					if (_Timeout >= 0)
					{
						_Timeout++;
					}
					if (_Timeout > _ReplyTimeout)
					{
						mTimeout = true;
					}
				}

				try
				{
					// A reply that spans ticks goes on in the same buffer. Bytes that come while
					// no reply is expected are read and dropped.
					while (_NetStream.DataAvailable)
					{
						int BytesRead = 0;

						try
						{
							// Reads one byte per call, stored at the current count. While no reply
							// is expected the count stays 0, so each dropped byte lands in slot 0.
							BytesRead = _NetStream.Read(_ReadBuffer, _mBytesReceivedUntilNow, 1);							
						}
						catch
						{
							BytesRead = 0;
							break;
						}
						
						
						// A byte is counted only while a request is pending.
						if ((BytesRead > 0) && (_mBytesToReceive != 0))
						{
							_mBytesReceivedUntilNow++;
						}
																		
						int iBytesReceived = _mBytesReceivedUntilNow;
						int iBytesToReceive = _mBytesToReceive;
						// Line mode: the reply ends with the first carriage return, which is
						// included. For "OK\r", three bytes are delivered with -1 as the requested
						// count.
						if (_mBytesToReceive == -1)
						{
							if (_mBytesReceivedUntilNow > 0)
							{
								if (_ReadBuffer[_mBytesReceivedUntilNow - 1] == '\r')
								{
									// State is cleared before DoDataReceived, so a new request
									// armed from inside that call is not overwritten afterwards.
									_mBytesToReceive = 0;
									_mBytesReceivedUntilNow = 0;
									DoDataReceived(iBytesToReceive, iBytesReceived, _ReadBuffer, false);
									break;
								}
							}
						}
						else if ((_mBytesToReceive != 0) && (_mBytesReceivedUntilNow == _mBytesToReceive))
						{
							// Fixed-length mode delivers on the exact count, e.g. after the 12th
							// byte of a 12-byte request. The break leaves any later bytes in the
							// stream for following ticks.
							_mBytesToReceive = 0;
							_mBytesReceivedUntilNow = 0;
							DoDataReceived(iBytesToReceive, iBytesToReceive, _ReadBuffer, false);
							break;
						}
					}
				}
				catch (Exception ex)
				{					
					// A read failure closes the connection and reports an empty reply with a last
					// argument of true.
					DoLogging("ERROR_EXCEPTION in READ_DATA!");
					DoLogging("ERROR_EXCEPTION: " + ex.Message);
					ClosePort();
					DoLogging("ERROR_EXCEPTION: Send Answer with 0 Bytes and error-flag!");					
					DoDataReceived(0, 0, _ReadBuffer, true);
				}

			}
			else
			{
				// Timeout path: the timer is disposed, so polling stops until the next request
				// recreates it. The request is then cleared, and an empty reply with a last
				// argument of true is reported.
				if (timerReadIntervall != null)
				{
					timerReadIntervall.Dispose();
					timerReadIntervall = null;
				}
				_mBytesToReceive = 0;
				_mBytesReceivedUntilNow = 0;
				_Timeout = -1;

				DoLogging("TCP Timeout");
				DoLogging("TCP Timeout: Send Answer with 0 Bytes and error-flag!");
				DoDataReceived(0, 0, _ReadBuffer, true);
			}
			Monitor.Exit(_ReadLock);
		}
		#endregion
	}
}
