/*
 * Queues bytes in a fixed-size circular array. Writers append through AddData; readers remove from
 * the front through ReadData, ReadByte and their blocking forms, and ReadDataUntilSeperator takes
 * a whole run ending in a separator byte. _InIdx marks where the next byte goes, _OutIdx marks the
 * next byte to read, and _Count says how many bytes lie between them; both indexes wrap to 0 at
 * _BufferSize. Each method that moves the indexes first spins on _Busy with
 * Interlocked.CompareExchange, sleeping between tries, and writes 0 back on every return path.
 */
using System.Threading;

namespace VELSATO {
  /// <summary>
  /// Fixed-size FIFO byte ring. The _Busy flag is taken with an atomic compare-and-set, so only
  /// one thread at a time changes the indexes and the count.
  /// </summary>
  class DataRingBuffer {

    private int     _BufferSize;
    private byte[]  Data;
    private int     _Count;
    private int     _InIdx;
    private int     _OutIdx;
    /// <summary>
    /// 0 when free, 1 while a method holds the indexes; the wait loops claim it with
    /// CompareExchange(ref _Busy, 1, 0) and the holder releases it by writing 0.
    /// </summary>
    private int     _Busy;

    public int DataCount { 
      get {
        return _Count;
      }
    }

    public DataRingBuffer() {
      InitBuffer(4096); // DEFAULT BUFFER SIZE
      _Busy = 0;
    }

    public DataRingBuffer(int SizeInBytes) { 
      InitBuffer(SizeInBytes);
      _Busy = 0;
    }

    ~DataRingBuffer() {
      Data = null;
    }

    /// <summary>
    /// Sets the capacity and allocates the array; all three counters start at 0, so the ring begins
    /// empty.
    /// </summary>
    private void InitBuffer(int SizeInBytes) {
      _Count        = 0;
      _InIdx        = 0;
      _OutIdx       = 0;
      _BufferSize   = SizeInBytes;
      Data          = new byte[_BufferSize];
    }

    /// <summary>
    /// Empties the ring by resetting the counters only; old bytes stay in the array but can no
    /// longer be reached.
    /// </summary>
    public void FlushBuffer() {
      while (Interlocked.CompareExchange(ref _Busy, 1, 0) != 0) {
        Thread.Sleep(5);
      }
      _Count        = 0;
      _InIdx        = 0;
      _OutIdx       = 0;
      _Busy = 0;
    }

    /// <summary>
    /// Returns -1 and stores nothing when _Count already equals _BufferSize; returns 0 otherwise.
    /// </summary>
    public int AddData(byte InData) {
      while (Interlocked.CompareExchange(ref _Busy, 1, 0) != 0) {
        Thread.Sleep(5);
      }
      if (_Count < _BufferSize) {        
        Data[_InIdx++] = InData;
        _Count++;
        // With the default size of 4096, a write at index 4095 moves _InIdx to 4096, which wraps
        // to 0.
        if (_InIdx >= _BufferSize)
          _InIdx = 0;
      }
      else {
        _Busy = 0;
        return (-1);
      }
      _Busy = 0;
      return (0);
    }

    /// <summary>
    /// Bytes are copied one at a time, so a ring that fills part way keeps what fit and returns -1;
    /// for example, 10 free slots and a Count of 15 queue 10 bytes.
    /// </summary>
    public int AddData(byte[] InData, int Count) {
      while (Interlocked.CompareExchange(ref _Busy, 1, 0) != 0) {
        Thread.Sleep(5);
      }
      for (int lauf = 0; lauf < Count; lauf++) {
        if (_Count < _BufferSize) {
          Data[_InIdx++] = InData[lauf];
          _Count++;
          if (_InIdx >= _BufferSize)
            _InIdx = 0;
        }
        else {
          _Busy = 0;
          return (-1);
        }
      }
      _Busy = 0;
      return (0);
    }

    /// <summary>
    /// Returns the number of bytes removed, separator included; -1 means no separator is queued and
    /// nothing is removed, and -2 means the ReadData call failed. For example, queued A, B,
    /// separator, C gives i = 2 and a result of 3.
    /// </summary>
    public int ReadDataUntilSeperator(ref byte[] OutData, byte Seperator) {
      int Count = 0;

      while (_Busy != 0) {
        Thread.Sleep(5);
      }

      // lidx walks a copy of the read index, so the scan itself consumes nothing.
      int i = 0, lidx = _OutIdx;
      for (i = 0; i < _Count; i++) {
        if (Data[lidx++] == Seperator)
          break;
        if (lidx >= _BufferSize)
          lidx = 0;
      }
      // i reaches _Count only when the loop ends without a match.
      if (i < _Count){
        if (ReadData(ref OutData, (i + 1)) == 0)
          Count = i + 1;
        else 
          Count = -2;
      }
      else {
        Count = -1;
      }

      return (Count);
    }

    /// <summary>
    /// Returns -2 and removes nothing when fewer than Count bytes are queued; OutData must hold at
    /// least Count bytes.
    /// </summary>
    public int ReadData(ref byte[] OutData, int Count) {
      while (Interlocked.CompareExchange(ref _Busy, 1, 0) != 0) {
        Thread.Sleep(5);
      }
      if (_Count < Count) {        
        _Busy = 0;
        return (-2);
      }

      for (int i = 0; i < Count; i++) {
        if (_Count > 0) {
          OutData[i] = Data[_OutIdx++];
          _Count--;
          if (_OutIdx >= _BufferSize)
            _OutIdx = 0;
        }
        else {
          _Busy = 0;
          return (-1);
        }
      }
      _Busy = 0;
      return (0);
    }

    /// <summary>
    /// Polls every 10 ms with no limit until Count bytes are queued, then removes them the same way
    /// ReadData does.
    /// </summary>
    public int ReadDataBlocking(ref byte[] OutData, int Count) {
      while (_Busy != 0) {
        Thread.Sleep(5);
      }

      while (_Count < Count) {
        Thread.Sleep(10);
      }
      while (Interlocked.CompareExchange(ref _Busy, 1, 0) != 0) {
        Thread.Sleep(5);
      }
      for (int i = 0; i < Count; i++) {
        if (_Count > 0) {
          OutData[i] = Data[_OutIdx++];
          _Count--;
          if (_OutIdx >= _BufferSize)
            _OutIdx = 0;
        }
        else {
          _Busy = 0;
          return (-1);
        }
      }
      _Busy = 0;
      return (0);
    }

    public int ReadDataBlocking(ref byte[] OutData, int Count, int Timeout) {
      while (_Busy != 0) {
        Thread.Sleep(5);
      }

      // Timeout is in milliseconds in 10 ms steps; on expiry with too few bytes queued, -1 is
      // returned and nothing is removed.
      for (; _Count < Count && Timeout > 0; Timeout -= 10) {
        Thread.Sleep(10);
      }
      while (Interlocked.CompareExchange(ref _Busy, 1, 0) != 0) {
        Thread.Sleep(5);
      }
      if (_Count < Count) {
        _Busy = 0;
        return (-1);
      }
      for (int i = 0; i < Count; i++) {
        if (_Count > 0) {
          OutData[i] = Data[_OutIdx++];
          _Count--;
          if (_OutIdx >= _BufferSize)
            _OutIdx = 0;
        }
        else {
          _Busy = 0;
          return (-1);
        }
      }
      _Busy = 0;
      return (0);
    }

    /// <summary>
    /// On an empty ring, OutData is set to 0xFF and -2 is returned.
    /// </summary>
    public int ReadByte(ref byte OutData) {
      while (Interlocked.CompareExchange(ref _Busy, 1, 0) != 0) {
        Thread.Sleep(5);
      }
      if (_Count > 0) {
       OutData = Data[_OutIdx++];
       _Count--;
          if (_OutIdx >= _BufferSize)
            _OutIdx = 0;
      }
      else {
        OutData = 0xFF;
        _Busy = 0;
        return (-2);
      }

      _Busy = 0;
      return (0);
    }

    /// <summary>
    /// Waits with no limit until at least one byte is queued, then removes it; the result is always
    /// 0.
    /// </summary>
    public int ReadByteBlocking(ref byte OutData) {
      while (_Busy != 0) {
        Thread.Sleep(10);
      }
      while (_Count == 0) {
        Thread.Sleep(10);
      }

      while (Interlocked.CompareExchange(ref _Busy, 1, 0) != 0) {
        Thread.Sleep(10);
      }
      OutData = Data[_OutIdx++];
      _Count--;
      if (_OutIdx >= _BufferSize)
        _OutIdx = 0;

      _Busy = 0;
      return (0);
    }
  }
}
