using System;

namespace VELSATO.Printer
{
    /// <summary>
    /// Eine Zeile im Intel-Hexdatei Format, wie in http://www.avrfreaks.net/Sections/discussion_doc.php?key=IntelHex beschrieben
    /// </summary>
    class IntelHexFileLine
    {
        #region Privater Konstanten
        /// <summary>
        /// Der Offset mit dem die Daten beginnen
        /// </summary>
        const int DataOffset = 9;
        #region Private Variablen
        /// <summary>
        /// True only for an extended linear address record.
        /// </summary>
        bool _Is32BitAdress;
        #endregion Private Variablen
        #endregion Privater Konstanten
        #region  Properties
        ///<summary>
        ///Gibt an ob die Daten über 0x10000 liegen
        ///</summary>
        public bool Is32BitAddress
        {
            get { return _Is32BitAdress; }
        }

        public int NumBytes
        { get { return _NumBytes; } }


        public IntelHexFile.eRecordType RecordType
        {
            get
            {
                return _RecordType;
            }
        }


        public uint Address
        {
            get
            {
                return _Address;
            }
        }


        public byte[] Data
        {
            get
            {
                return _Data;
            }
        }


        public byte Checksum
        {
            get
            {
                return _Checksum;
            }
        }
        #endregion Properties


        /// <summary>
        /// Der Konstruktor für das IntelHexFile
        /// </summary>
        /// <param name="vsLine">Die Zeile als String gegeben</param>
        public IntelHexFileLine(string vsLine)
        {
            // Nine characters cover ':' plus count, address and type; shorter lines are rejected
            // before any Substring.
            if (vsLine.Length < DataOffset)
            {
                throw new Exception("HexZeile zu kurz");
            }
            else if (vsLine[0] != ':')
            {
                throw new Exception("Zeilenbeginn != ':'");
            }
            // Byte count, address and type are fixed-width hex fields at offsets 1, 3 and 7.
            _NumBytes = Convert.ToByte(vsLine.Substring(1, 2), 16);
            // _HAddress is static, so the upper address from a previous type-04 record of the file
            // is added here; IntelHexFile.LoadFile resets it for each file.
            _Address = Convert.ToUInt32(vsLine.Substring(3, 4), 16) + (_HAddress << 16);

            int btype = Convert.ToByte(vsLine.Substring(7, 2), 16);

            // Rejects type values above 5 before the cast.
            if (Enum.IsDefined(_RecordType.GetType(), btype))
                _RecordType = (IntelHexFile.eRecordType)btype;
            else
                throw new Exception("Unbekannter Recordtype");

            switch (_RecordType)
            {
                case IntelHexFile.eRecordType.DataRecord:
                    _Data = new byte[_NumBytes];
                    for (btype = 0; btype < _NumBytes; btype++)
                    {
                        _Data[btype] = Convert.ToByte(vsLine.Substring(DataOffset + (btype * 2), 2), 16);
                    }
                    // The checksum is read but not verified against the data.
                    _Checksum = Convert.ToByte(vsLine.Substring(DataOffset + (_NumBytes * 2), 2), 16);
                    break;
                case IntelHexFile.eRecordType.EndOfFileRecord: break;
                case IntelHexFile.eRecordType.ExtendedSegmentAddressRecord:
                    // A segment base is the 16-bit value times 16, so for example 0x1000 becomes
                    // 0x10000.
                    _Address = (uint)(Convert.ToUInt16(vsLine.Substring(DataOffset, 4), 16) * 16);
                    break;
                case IntelHexFile.eRecordType.StartSegmentAddressRecord: break;
                case IntelHexFile.eRecordType.ExtendedLinearAddressRecord:
                    // Sets the upper 16 address bits for all following lines of this file.
                    _HAddress = Convert.ToUInt32(vsLine.Substring(DataOffset, 4), 16);
                    _Is32BitAdress = true;
                    break;
                case IntelHexFile.eRecordType.StartLinearAddressRecord: break;
                default:
                    throw new Exception(String.Format("Recordtype '0X{0:X2}' nicht unterstützt", _RecordType));
            }
        }
        #region private Felder
        private int _NumBytes;
        private IntelHexFile.eRecordType _RecordType;
        internal static uint _HAddress = 0;
        private uint _Address;
        private byte[] _Data;
        private byte _Checksum;
        #endregion private
    }
}
