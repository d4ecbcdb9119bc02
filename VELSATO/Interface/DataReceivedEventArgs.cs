using System;

namespace VELSATO.Interface
{
    /// <summary>
    /// Event args for the <see cref="VELSATO.Interface.Interface.DataReceivedEvent"/> event.
    /// </summary>
    class DataReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// Immutable result of one receive operation; Data is held by reference, not copied.
        /// </summary>
        private int _BytesToReceive;
        private int _BytesReceived;
        private byte[] _Data;
        private bool _TimeoutOccured;

        /// <summary>
        /// Gets umber of byte expected to receive
        /// </summary>
        public int BytesToReceive
        {
            get { return _BytesToReceive; }
        }
        /// <summary>
        /// Gets number of bytes really received
        /// </summary>
        public int BytesReceived
        {
            get { return _BytesReceived; }
        }
        /// <summary>
        /// Gets the data received
        /// </summary>
        public byte[] Data
        {
            get { return _Data; }
        }
        /// <summary>
        /// true if receiveing data stopped becaus of timeout condition<remarks>The application should cancel any further expected data</remarks>
        /// </summary>
        public bool TimeoutOccured
        {
            get { return _TimeoutOccured; }
        }
        /// <summary>
        /// Creates a new instance of the DataReceivedEventArgs class.
        /// </summary>
        /// <param name="iBytesToReceive">Number of byte expected to receive</param>
        /// <param name="iBytesReceived">Number of bytes really received</param>
        /// <param name="bData">Data received</param>
        /// <param name="bTimeoutOccured">true if receiveing data stopped becaus of timeout condition.<para>Hint: The application should cancel any further expected data
        /// </para></param>
        public DataReceivedEventArgs(int iBytesToReceive, int iBytesReceived, byte[] bData, bool bTimeoutOccured)
        {
            // No check that iBytesReceived matches bData length or is at most iBytesToReceive.
            _BytesReceived = iBytesReceived;
            _BytesToReceive = iBytesToReceive;
            _Data = bData;
            _TimeoutOccured = bTimeoutOccured;
        }
    }
}
