/*
 * A fixed-size byte FIFO: writers append at _InIdx, readers take from _OutIdx, and both wrap to 0
 * at the end of the array while _Count tracks how many unread bytes lie between them. Each method
 * that changes the indices first takes _Busy with CompareExchange(0→1), sleeping 5 or 10 ms
 * between tries, and writes 0 back on every exit path, so any new early return must clear it too.
 * Writes that would overflow stop with -1, and reads report a shortage with negative codes instead
 * of throwing. The blocking readers poll _Count until enough bytes have arrived, then take the
 * lock and copy.
 */
using System;

namespace VELSATO
{
    class DataRingBuffer
    {
        /// <summary>
        /// Capacity fixed by InitBuffer; both indices stay in 0.._BufferSize-1.
        /// </summary>
        private int _BufferSize;
        private Byte[] Data;
        /// <summary>
        /// Number of unread bytes, 0.._BufferSize; it tells a full buffer from an empty one when
        /// _InIdx equals _OutIdx.
        /// </summary>
        private int _Count;
        /// <summary>
        /// Next slot to write.
        /// </summary>
        private int _InIdx;
        /// <summary>
        /// Next slot to read.
        /// </summary>
        private int _OutIdx;
        /// <summary>
        /// _Busy is 1 while an operation has the buffer; it is taken with an atomic compare-and-set,
        /// so only one thread at a time changes the indices and the count.
        /// </summary>
        private int _Busy;

        public int DataCount
        {
            get { return _Count; }
        }//DataCount

        /// <summary>
        /// Default capacity is 4096 bytes.
        /// </summary>
        public DataRingBuffer()//CTOR DataRingBuffer()
        {
             InitBuffer(4096);
            _Busy = 0;
        }//DataRingBuffer()

        /// <summary>
        /// With SizeInBytes 0 the array is empty and every AddData returns -1, because _Count &lt;
        /// 0 is never true.
        /// </summary>
        public DataRingBuffer(int SizeInBytes)//CTOR DataRingBuffer(int SizeInBytes)
        {
             InitBuffer(SizeInBytes);
            _Busy = 0;
       }//DataRingBuffer(int SizeInBytes)

        ~DataRingBuffer()//DTOR ~DataRingBuffer()
        {
            Data = null;
        }//~DataRingBuffer()

        /// <summary>
        /// Shared by both constructors; it starts with an empty buffer and both indices at slot 0.
        /// </summary>
        private void InitBuffer(int SizeInBytes)
        {
            _Count = 0;
            _InIdx = 0;
            _OutIdx = 0;
            _BufferSize = SizeInBytes;
            Data = new byte[_BufferSize];
        }//InitBuffer(int SizeInBytes)

        /// <summary>
        /// Discards all unread bytes by resetting the counters only; the array contents are left in
        /// place and are simply overwritten later.
        /// </summary>
        public void FlushBuffer()
        {
            while (System.Threading.Interlocked.CompareExchange(ref _Busy, 1, 0) != 0) System.Threading.Thread.Sleep(5);
            _Count = 0;
            _InIdx = 0;
            _OutIdx = 0;
            _Busy = 0;
        }//FlushBuffer()

        /// <summary>
        /// Returns 0 when the byte is stored, or -1 when the buffer is full and the byte is
        /// dropped.
        /// </summary>
        public int AddData(byte InData)
        {
            while (System.Threading.Interlocked.CompareExchange(ref _Busy, 1, 0) != 0) System.Threading.Thread.Sleep(5);
            if (_Count < _BufferSize)
            {
                Data[_InIdx++] = InData;
                _Count++;
                // Wrap example: with size 4 and _InIdx 3, the write goes to slot 3, _InIdx becomes
                // 4 and is reset to 0.
                if (_InIdx >= _BufferSize)
                {
                    _InIdx = 0;
                }
            }
            else
            {
                _Busy = 0;
                return -1;
            }
            _Busy = 0;
            return 0;
        }//AddData(byte InData)

        /// <summary>
        /// Not all-or-nothing: with size 4 holding 3 bytes and Count 3, the first byte is stored,
        /// the second finds the buffer full, and -1 is returned with one byte added.
        /// </summary>
        public int AddData(byte[] InData, int Count)
        {
            while (System.Threading.Interlocked.CompareExchange(ref _Busy, 1, 0) != 0) System.Threading.Thread.Sleep(5);
            for (int n = 0; n < Count; n++)
            {
                if (_Count < _BufferSize)
                {
                    Data[_InIdx++] = InData[n];
                    _Count++;
                    if (_InIdx >= _BufferSize)
                    {
                        _InIdx = 0;
                    }
                }
                else
                {
                    _Busy = 0;
                    return -1;
                }
            }
            _Busy = 0;
            return 0;
        }//AddData(byte[] InData, int Count)

        /// <summary>
        /// Scans from _OutIdx without taking _Busy, only waiting for it to be 0, then consumes
        /// through the separator via ReadData. Returns the number of bytes consumed (separator
        /// included), -1 when no separator is present (nothing consumed), or -2 when ReadData
        /// fails.
        /// </summary>
        public int ReadDataUntilSeperator(ref byte[] OutData, byte Seperator)
        {
            int i = 0;
            while (_Busy != 0) System.Threading.Thread.Sleep(5);
            int ResCount = 0;
            int TempCount = _OutIdx;
            ResCount = 0;
            while (ResCount < _Count)
            {
                // TempCount advances before the wrap check, so a match in the last array slot
                // still breaks correctly. Example: unread "AB\n" with separator '\n' gives
                // ResCount 2, and 3 bytes are read and returned.
                if (Data[TempCount++] == Seperator) break;
                if (TempCount >= _BufferSize) TempCount = 0;
                ResCount++;
            }
            // ResCount stays below _Count only when the loop left through the break.
            if(ResCount < _Count)
            {
                if (ReadData(ref OutData, ResCount + 1) == 0) i = ResCount + 1;
                else i = -2;//Buffer Error !!!!!
            }
            else
            {
                i = -1;//Seperator not found
            }
            return i;
        }//ReadDataUntilSeperator(ref byte[] OutData, byte Seperator)

        /// <summary>
        /// All-or-nothing: with fewer than Count unread bytes it returns -2 and consumes nothing.
        /// OutData must hold at least Count bytes.
        /// </summary>
        public int ReadData(ref byte[] OutData, int Count)
        {
            while (System.Threading.Interlocked.CompareExchange(ref _Busy, 1, 0) != 0) System.Threading.Thread.Sleep(5);
            if (_Count < Count)
            {
                _Busy = 0;
                return -2;
            }
            for (int n = 0; n < Count; n++)
            {
                if (_Count > 0)
                {
                    OutData[n] = Data[_OutIdx++];
                    _Count--;
                    if (_OutIdx >= _BufferSize)
                    {
                        _OutIdx = 0;
                    }
                }
                else
                {
                    _Busy = 0;
                    return -1;
                }
            }
            _Busy = 0;
            return 0;
        }//ReadData(ref byte[] OutData, int Count)

        /// <summary>
        /// Waits with no limit, polling every 10 ms, until Count bytes are unread, then consumes
        /// exactly Count. Count 0 returns at once.
        /// </summary>
        public int ReadDataBlocking(ref byte[] OutData, int Count)
        {
            while (_Busy != 0) System.Threading.Thread.Sleep(5);
            while (_Count < Count) System.Threading.Thread.Sleep(10);
            while (System.Threading.Interlocked.CompareExchange(ref _Busy, 1, 0) != 0) System.Threading.Thread.Sleep(5);
            for (int n = 0; n < Count; n++)
            {
                if (_Count > 0)
                {
                    OutData[n] = Data[_OutIdx++];
                    _Count--;
                    if (_OutIdx >= _BufferSize)
                    {
                        _OutIdx = 0;
                    }
                }
                else
                {
                    _Busy = 0;
                    return -1;
                }
            }
            _Busy = 0;
            return 0;
        }//ReadDataBlocking(ref byte[] OutData, int Count)

        /// <summary>
        /// Like the overload above, but the wait ends after Timeout. Example: Timeout 25 sleeps at
        /// most three times (25→15→5→-5).
        /// </summary>
        public int ReadDataBlocking(ref byte[] OutData, int Count, int Timeout)
        {
            while (_Busy != 0) System.Threading.Thread.Sleep(5);
            // Timeout is in milliseconds, counted in 10 ms steps; when it runs out with too few
            // bytes, -1 is returned and nothing is consumed.
            while ((_Count < Count) && (Timeout > 0))
            {
                System.Threading.Thread.Sleep(10);
                Timeout -= 10;
            }
            while (System.Threading.Interlocked.CompareExchange(ref _Busy, 1, 0) != 0) System.Threading.Thread.Sleep(5);
            // Checked again under the lock, since the wait may have ended because the timeout ran
            // out.
            if (_Count < Count)
            {
                _Busy = 0;
                return -1;
            }
            for (int n = 0; n < Count; n++)
            {
                if (_Count > 0)
                {
                    OutData[n] = Data[_OutIdx++];
                    _Count--;
                    if (_OutIdx >= _BufferSize)
                    {
                        _OutIdx = 0;
                    }
                }
                else
                {
                    _Busy = 0;
                    return -1;
                }
            }
            _Busy = 0;
            return 0;
        }//ReadDataBlocking(ref byte[] OutData, int Count, int Timeout)

        /// <summary>
        /// On an empty buffer it returns -2 and sets OutData to 0xFF, so callers must test the
        /// return code rather than the byte.
        /// </summary>
        public int ReadByte(ref byte OutData)
        {
            while (System.Threading.Interlocked.CompareExchange(ref _Busy, 1, 0) != 0) System.Threading.Thread.Sleep(5);
            if (_Count > 0)
            {
                OutData = Data[_OutIdx++];
                _Count--;
                if (_OutIdx >= _BufferSize)
                {
                    _OutIdx = 0;
                }
            }
            else
            {
                _Busy = 0;
                OutData = 0xFF;
                return -2;
            }
            _Busy = 0;
            return 0;
        }//ReadByte (ref byte OutData)

        /// <summary>
        /// Waits with no limit for one byte and returns 0 on every path.
        /// </summary>
        public int ReadByteBlocking(ref byte OutData)
        {
            while (_Busy != 0) System.Threading.Thread.Sleep(10);
            while (_Count == 0) System.Threading.Thread.Sleep(10);
            while (System.Threading.Interlocked.CompareExchange(ref _Busy, 1, 0) != 0) System.Threading.Thread.Sleep(10);
            OutData = Data[_OutIdx++];
            _Count--;
            if (_OutIdx >= _BufferSize)
            {
                _OutIdx = 0;
            }
            _Busy = 0;
            return 0;
        }//ReadByteBlocking (ref byte OutData)
    }//DataRingbuffer
}//VELSATO
