/*
 * Keeps the MIFARE keys and a data sector number on top of the base reader data. AddKey builds
 * each MifareKey from its type, number and hex string and appends it. ClearKeys and the finalizer
 * both empty the list through the private Clear.
 */
using System.Collections.Generic;
using VELSATO.RFID;

namespace VELSATO.RFID
{
    public class MifareChipReaderData : BasicChipReaderData
    {
        private List<MifareKey> _Keys;
        public List<MifareKey> Keys
        {
            get { return _Keys; }
            set { _Keys = value; }
        }
        private int _DataSector;
        public int DataSector
        {
            get { return _DataSector; }
            set { _DataSector = value; }
        }

        public MifareChipReaderData() : base()
        {
            _Keys = new List<MifareKey>();
        }

        ~MifareChipReaderData()
        {
            Clear();
            _Keys = null;
        }

        /// <summary>
        /// The MifareKey setter parses the hex string, so a malformed key throws before anything is
        /// added to the list.
        /// </summary>
        public void AddKey(char KeyType, byte KeyNumber, string Key)
        {
            MifareKey aKey = new MifareKey();
            aKey.KeyType = KeyType;
            aKey.KeyNumber = KeyNumber;
            aKey.Key = Key;
            _Keys.Add(aKey);
        }

        public void ClearKeys()
        {
            Clear();
        }

        private void Clear()
        {
            for (int i = 0; i < Keys.Count; i++)
            {
                Keys[i] = null;
            }
            Keys.Clear();
        }
    }
}
