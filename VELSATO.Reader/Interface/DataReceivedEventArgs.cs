/*
 * Carries the result of a receive: how many bytes were expected, how many arrived, the bytes
 * themselves and whether a timeout ended it. All of these are set once in the constructor and
 * read-only afterwards, and the byte array is stored as passed, not copied.
 */
using System;

namespace VELSATO.Interface { 
  class DataReceivedEventArgs : EventArgs {
    
    private int _BytesToReceive;
    private int _BytesReceived;
    private Byte[] _Data;
    private bool _TimeoutOccured;

    #region Properties
    public int BytesToReceive { get { return _BytesToReceive; } }

    public int BytesReceived { get { return _BytesReceived; } }

    public Byte[] Data { get { return _Data; } }

    public bool TimeoutOccured { get { return _TimeoutOccured; } }
    #endregion

    #region Constructors
    public DataReceivedEventArgs(int iBytesToReceive, int iBytesReceived, Byte[] bData, bool bTimeoutOccured) {
      _BytesReceived = iBytesReceived;
      _BytesToReceive = iBytesToReceive;
      _Data = bData;
      _TimeoutOccured = bTimeoutOccured;
    }
    #endregion Constructors

 
  
  }
}
