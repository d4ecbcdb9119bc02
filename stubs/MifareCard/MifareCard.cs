// Stand-in for a Mifare Classic 1K card in a PC/SC reader. It is the card program of the
// vsmartcard virtual reader: pcscd's vpcd driver ("Virtual PCD 00 00") listens on a loopback
// TCP port and hands every message to this program, which connects to it. A message is a
// 2-byte big-endian length and a payload; a 1-byte payload is a control (0 power off, 1 power
// on, 2 reset, 4 send the ATR), a longer one is an APDU, answered with data and status word.
// The card is kept in memory: a UID and 16 sectors of 4 blocks whose last block holds key A,
// the access bits and key B. It answers the reader commands of VELSATO.RFID.MifarePCSCReader.
//
// Usage: mono MifareCard.exe [port (35963)] [UID as hex (04A1B2C3)]
using System;
using System.Net.Sockets;
using System.Threading;

namespace MifareCard
{
    public class Card
    {
        static readonly byte[] Atr = { 0x3B, 0x8F, 0x80, 0x01, 0x80, 0x4F, 0x0C, 0xA0, 0x00, 0x00, 0x03, 0x06, 0x03, 0x00, 0x01, 0x00, 0x00, 0x00, 0x00, 0x6A };
        static readonly byte[] Ok = { 0x90, 0x00 };

        readonly byte[] _Uid;
        readonly byte[][] _Blocks = new byte[64][];
        readonly byte[][] _KeySlots = new byte[32][];
        int _AuthSector = -1;

        public Card(byte[] uid)
        {
            _Uid = uid;
            for (int i = 0; i < _Blocks.Length; i++)
            {
                _Blocks[i] = new byte[16];
            }
            byte bcc = 0;
            foreach (byte b in uid) bcc ^= b;
            Array.Copy(uid, _Blocks[0], uid.Length);
            _Blocks[0][uid.Length] = bcc;
            // Transport configuration: key A and key B FF..FF, access bits FF 07 80 69.
            for (int s = 0; s < 16; s++)
            {
                byte[] trailer = _Blocks[s * 4 + 3];
                for (int i = 0; i < 6; i++) { trailer[i] = 0xFF; trailer[10 + i] = 0xFF; }
                trailer[6] = 0xFF; trailer[7] = 0x07; trailer[8] = 0x80; trailer[9] = 0x69;
            }
        }

        static byte[] Sw(int sw) { return new byte[] { (byte)(sw >> 8), (byte)sw }; }

        static byte[] WithOk(byte[] data)
        {
            byte[] r = new byte[data.Length + 2];
            Array.Copy(data, r, data.Length);
            Array.Copy(Ok, 0, r, data.Length, 2);
            return r;
        }

        /// <summary>Answers one vpcd payload; null where the control wants no answer.</summary>
        public byte[] Handle(byte[] msg)
        {
            if (msg.Length == 1)
            {
                if (msg[0] == 4) return Atr;
                _AuthSector = -1;
                return null;
            }
            return Apdu(msg);
        }

        public byte[] Apdu(byte[] a)
        {
            if (a.Length < 4) return Sw(0x6700);
            if (a[0] != 0xFF) return Sw(0x6E00);
            byte p2 = a[3];
            int lc = a.Length > 5 ? a[4] : 0;
            if (a.Length > 5 && a.Length < 5 + lc) return Sw(0x6700);
            switch (a[1])
            {
                case 0xCA: // get UID
                    return WithOk(_Uid);
                case 0x82: // load a key into a key slot
                    if (lc != 6) return Sw(0x6700);
                    if (p2 >= _KeySlots.Length) return Sw(0x6A86);
                    _KeySlots[p2] = new byte[6];
                    Array.Copy(a, 5, _KeySlots[p2], 0, 6);
                    return Ok;
                case 0x86: // authenticate: 01 00 block keytype(60 A, 61 B) slot
                    {
                        _AuthSector = -1;
                        if (lc != 5 || a[5] != 0x01) return Sw(0x6700);
                        int block = a[7], slot = a[9];
                        if (block >= _Blocks.Length || slot >= _KeySlots.Length || _KeySlots[slot] == null) return Sw(0x6300);
                        byte[] trailer = _Blocks[(block / 4) * 4 + 3];
                        int offset = a[8] == 0x60 ? 0 : a[8] == 0x61 ? 10 : -1;
                        if (offset < 0) return Sw(0x6300);
                        for (int i = 0; i < 6; i++)
                        {
                            if (trailer[offset + i] != _KeySlots[slot][i]) return Sw(0x6300);
                        }
                        _AuthSector = block / 4;
                        return Ok;
                    }
                case 0xB0: // read a block
                    {
                        if (p2 >= _Blocks.Length) return Sw(0x6A82);
                        if (p2 / 4 != _AuthSector) return Sw(0x6982);
                        byte[] data = (byte[])_Blocks[p2].Clone();
                        if (p2 % 4 == 3)
                        {
                            // Key A is never read back.
                            for (int i = 0; i < 6; i++) data[i] = 0;
                        }
                        return WithOk(data);
                    }
                case 0xD6: // write a block
                    {
                        if (p2 >= _Blocks.Length) return Sw(0x6A82);
                        if (lc != 16) return Sw(0x6700);
                        if (p2 / 4 != _AuthSector) return Sw(0x6982);
                        if (p2 == 0) return Sw(0x6986); // the manufacturer block is read-only
                        Array.Copy(a, 5, _Blocks[p2], 0, 16);
                        return Ok;
                    }
                default:
                    return Sw(0x6D00);
            }
        }

        static byte[] ReadExactly(NetworkStream s, int n)
        {
            byte[] buf = new byte[n];
            for (int got = 0; got < n; )
            {
                int r = s.Read(buf, got, n - got);
                if (r <= 0) throw new System.IO.EndOfStreamException();
                got += r;
            }
            return buf;
        }

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 35963;
            string uid = args.Length > 1 ? args[1] : "04A1B2C3";
            byte[] uidBytes = new byte[uid.Length / 2];
            for (int i = 0; i < uidBytes.Length; i++) uidBytes[i] = Convert.ToByte(uid.Substring(i * 2, 2), 16);
            Card card = new Card(uidBytes);
            // The card stays in the reader for as long as the program runs; the connection is made
            // again whenever pcscd drops it.
            while (true)
            {
                try
                {
                    using (TcpClient client = new TcpClient("127.0.0.1", port))
                    {
                        NetworkStream s = client.GetStream();
                        Console.WriteLine("card in reader at port " + port);
                        while (true)
                        {
                            byte[] len = ReadExactly(s, 2);
                            byte[] answer = card.Handle(ReadExactly(s, (len[0] << 8) | len[1]));
                            if (answer == null) continue;
                            s.Write(new byte[] { (byte)(answer.Length >> 8), (byte)answer.Length }, 0, 2);
                            s.Write(answer, 0, answer.Length);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("reader connection: " + ex.Message);
                    Thread.Sleep(500);
                }
            }
        }
    }
}
