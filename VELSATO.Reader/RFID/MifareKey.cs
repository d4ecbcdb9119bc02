/*
 * Holds one MIFARE key as a type, a number and a hex string; setting the string also rebuilds the
 * six-byte array.
 */
namespace VELSATO.RFID
{
    public class MifareKey
    {
        private byte[] _KeyByte;
        public byte[] KeyByte
        {
            get { return _KeyByte; }
        }
        private string _Key;
        public string Key
        {
            get { return _Key; }
            set
            {
                _Key = value;

                _KeyByte = new byte[6];
                // Two hex characters make one byte, so "A0A1A2A3A4A5" fills all six bytes. A
                // shorter string leaves trailing zeros, while an odd length or more than twelve
                // characters throws after _Key is already set.
                for (int i = 0; i < _Key.Length; i += 2)
                {
                    _KeyByte[i / 2] = byte.Parse(_Key.Substring(i, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
                }
            }
        }


        private char _KeyType;
        public char KeyType
        {
            get { return _KeyType; }
            set { _KeyType = value; }
        }

        private byte _KeyNumber;
        public byte KeyNumber
        {
            get { return _KeyNumber; }
            set { _KeyNumber = value; }
        }
    }
}
