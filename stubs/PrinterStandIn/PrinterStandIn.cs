// Stand-in for the card printer device. It listens on a loopback TCP port (the port of
// VELSATO.Interface.TcpInterface, 50020, unless told otherwise) and answers the commands that
// EasyPrinter sends: fixed reply lengths, silence after write-only commands, a card that arrives
// after enable or feed and leaves after eject or print, settings read back as written, per card
// RFID number, magnetic stripe and direction data, AUX loopback in transparent mode, and a boot
// loader that keeps the flash image it is sent. A reply longer than one byte comes in two parts.
// The USB replacement (stubs/usbintf) reaches it over the same port.
//
// Each printed job is written to <dir>/last-job.txt, one element a line:
//   job <n> / area <from> <to> / erase L<type> <digits> / raster <y> <hex> /
//   text <T|U><N|O><C|D|E> b<0|1> w<0|1> <x> <y> <text>
// the flash image to <dir>/flash.bin when the boot loader exits, and the settings that no command
// reads back (display text, collector mode) to <dir>/settings.txt whenever they change.
//
// Usage: mono PrinterStandIn.exe [port (50020)] [dir (.)]
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace PrinterStandIn
{
    /// <summary>The printer's state, shared by every connection.</summary>
    public class Printer
    {
        const byte SENSOR_PRINT_POS = 0x01, SENSOR_FRONT = 0x02, CARD_IN_PRINT_POS = 0x08, PRINTING = 0x10, CARD_PRINTED = 0x20;
        static readonly TimeSpan CardArrives = TimeSpan.FromMilliseconds(300), PrintTakes = TimeSpan.FromMilliseconds(500),
            EjectTakes = TimeSpan.FromMilliseconds(300), CalibrationTakes = TimeSpan.FromSeconds(2);

        enum Phase { Idle, Waiting, CardIn, Printing, Calibrating, Ejecting }

        public readonly object Lock = new object();
        public readonly string Dir;
        Phase _Phase = Phase.Idle;
        DateTime _PhaseEnd;
        bool _Printed;
        int _CardNumber;

        public int Energy = -1;
        public char Material = '1';
        public byte DefinitionBits, DefinitionBitsExt;
        public readonly string Serial = "0000004711";
        public string Display = "";
        public bool CollectorStack, TopPosition;
        public int Jobs;
        public readonly byte[] Flash = new byte[0x40000];
        public int FlashEnd;

        public Printer(string dir)
        {
            Dir = dir;
            for (int i = 0; i < Flash.Length; i++) Flash[i] = 0xFF;
        }

        void Enter(Phase phase, TimeSpan takes)
        {
            _Phase = phase;
            _PhaseEnd = DateTime.Now + takes;
        }

        /// <summary>Moves the card on where the time of its phase is over.</summary>
        void Update()
        {
            while (_Phase != Phase.Idle && _Phase != Phase.CardIn && DateTime.Now >= _PhaseEnd)
            {
                switch (_Phase)
                {
                    case Phase.Waiting: _CardNumber++; _Printed = false; _Phase = Phase.CardIn; break;
                    case Phase.Printing: _Printed = true; Enter(Phase.Ejecting, EjectTakes); break;
                    case Phase.Calibrating: _Phase = Phase.CardIn; break;
                    case Phase.Ejecting: _Phase = Phase.Idle; break;
                }
            }
        }

        public bool CardIn { get { Update(); return _Phase == Phase.CardIn; } }

        public byte State
        {
            get
            {
                Update();
                byte printed = _Printed ? CARD_PRINTED : (byte)0;
                switch (_Phase)
                {
                    case Phase.CardIn: return (byte)(SENSOR_PRINT_POS | CARD_IN_PRINT_POS | printed);
                    case Phase.Printing:
                    case Phase.Calibrating: return SENSOR_PRINT_POS | CARD_IN_PRINT_POS | PRINTING;
                    case Phase.Ejecting: return (byte)(SENSOR_FRONT | printed);
                    default: return printed;
                }
            }
        }

        public void Feed()
        {
            Update();
            if (_Phase == Phase.Idle) Enter(Phase.Waiting, CardArrives);
        }

        public void Disable()
        {
            Update();
            if (_Phase == Phase.Waiting) _Phase = Phase.Idle;
            else Eject();
        }

        public void Eject()
        {
            Update();
            if (_Phase == Phase.CardIn) Enter(Phase.Ejecting, EjectTakes);
        }

        public void Calibrate()
        {
            if (CardIn) Enter(Phase.Calibrating, CalibrationTakes);
        }

        /// <summary>A card in the printer is printed and then ejected; the job is kept either way.</summary>
        public void Print(List<string> job)
        {
            Jobs++;
            job.Insert(0, "job " + Jobs);
            string tmp = Path.Combine(Dir, "last-job.tmp");
            File.WriteAllLines(tmp, job.ToArray(), Encoding.GetEncoding(28591));
            string last = Path.Combine(Dir, "last-job.txt");
            if (File.Exists(last)) File.Delete(last);
            File.Move(tmp, last);
            if (CardIn) Enter(Phase.Printing, PrintTakes);
        }

        public void Reboot()
        {
            Display = "";
            SaveSettings();
            Eject();
        }

        public string RfidNumber { get { return CardIn ? _CardNumber.ToString("D2") : ""; } }
        public string MagnetData { get { return CardIn ? "VELSATO CARD " + _CardNumber.ToString("D4") : ""; } }
        public string Direction { get { return (_CardNumber % 100).ToString("D2") + "/1/" + (TopPosition ? "1" : "0") + "/1\r"; } }

        public void SaveSettings()
        {
            File.WriteAllLines(Path.Combine(Dir, "settings.txt"), new string[] {
                "display " + Display, "collector " + (CollectorStack ? "stack" : "drop") }, Encoding.GetEncoding(28591));
        }

        public void SaveFlash()
        {
            byte[] image = new byte[FlashEnd];
            Array.Copy(Flash, image, FlashEnd);
            File.WriteAllBytes(Path.Combine(Dir, "flash.bin"), image);
        }
    }

    /// <summary>Reads the commands of one connection and answers them.</summary>
    public class Connection
    {
        const byte ESC = 0x1B, FF = 0x0C, CR = 0x0D;
        static readonly Encoding Latin1 = Encoding.GetEncoding(28591);
        const string AUX_OFF = "%EPS3_AUX_MODE_OFF";
        const string BOOTLOADER_GREETING = "ANA-UBOOT";
        const string FIRMWARE = "EPS3V1.234";
        const int BOOTLOADER_VERSION = 2;

        readonly Printer _P;
        readonly Socket _Socket;
        readonly NetworkStream _Net;
        readonly byte[] _Buffer = new byte[65536];
        int _Pos, _Len, _Pushback = -1;

        // the print job that is being received
        List<string> _Job = new List<string>();
        readonly StringBuilder _Text = new StringBuilder();
        string _TextAttr = "UOC", _Bold = "b0", _Wide = "w0", _X = "00", _Y = "0000";

        public Connection(Printer p, TcpClient client) { _P = p; _Socket = client.Client; _Net = client.GetStream(); }

        int Next()
        {
            if (_Pushback >= 0) { int b = _Pushback; _Pushback = -1; return b; }
            if (_Pos == _Len)
            {
                _Pos = 0;
                _Len = _Net.Read(_Buffer, 0, _Buffer.Length);
                if (_Len <= 0) throw new EndOfStreamException();
            }
            return _Buffer[_Pos++];
        }

        bool MoreWithin(int ms)
        {
            return _Pushback >= 0 || _Pos < _Len || _Socket.Poll(ms * 1000, SelectMode.SelectRead);
        }

        string Read(int n)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < n; i++) sb.Append((char)Next());
            return sb.ToString();
        }

        void Reply(string s) { Reply(Latin1.GetBytes(s)); }

        void Reply(byte[] b)
        {
            // a network module passes a reply on as the printer sends it: the first byte comes
            // on its own, the rest a moment later
            int first = Math.Min(1, b.Length);
            _Net.Write(b, 0, first);
            if (first == b.Length) return;
            Thread.Sleep(20);
            _Net.Write(b, first, b.Length - first);
        }

        static string Signed(int v) { return (v < 0 ? "-" : "+") + Math.Abs(v).ToString("D3"); }

        static string Fixed(string s, int n) { return s.Length >= n ? s.Substring(0, n) : s + new string('\0', n - s.Length); }

        void FlushText()
        {
            if (_Text.Length == 0) return;
            _Job.Add("text " + _TextAttr + " " + _Bold + " " + _Wide + " " + _X + " " + _Y + " " + _Text);
            _Text.Length = 0;
        }

        public void Run()
        {
            try
            {
                while (true)
                {
                    int b = Next();
                    if (b != ESC && b != FF && b != 0x1A)
                    {
                        _Text.Append((char)b);
                        continue;
                    }
                    FlushText();
                    lock (_P.Lock)
                    {
                        if (b == 0x1A) Reply(new byte[] { _P.State });
                        else if (b == FF) { _P.Print(_Job); _Job = new List<string>(); }
                        else Escape();
                    }
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
        }

        void Escape()
        {
            int c = Next();
            switch (c)
            {
                case 'a': Reply(FIRMWARE); break;
                case '#': Reply(_P.Direction); break;
                case 0xA7: Reply(Fixed(_P.RfidNumber, 10)); break;
                case '1':
                case 'c': _P.Feed(); break;
                case '2': _P.Disable(); break;
                case '3': _P.Eject(); break;
                case 'B': _P.TopPosition = !_P.TopPosition; break;
                case 'r': Next(); _P.Eject(); break;
                case '$': Dollar(); break;
                case '%': Percent(); break;
                case 'L': _Job.Add("erase L" + (char)Next() + " " + Read(12)); break;
                case 'Q':
                    {
                        int n = Next();
                        byte[] line = new byte[n];
                        for (int i = 0; i < n; i++) line[i] = (byte)Next();
                        _Job.Add("raster " + _Y + " " + BitConverter.ToString(line).Replace("-", ""));
                        break;
                    }
                case 'T':
                case 'U': _TextAttr = (char)c + _TextAttr.Substring(1); break;
                case 'N':
                case 'O': _TextAttr = _TextAttr.Substring(0, 1) + (char)c + _TextAttr.Substring(2); break;
                case 'C':
                case 'D':
                case 'E': _TextAttr = _TextAttr.Substring(0, 2) + (char)c; break;
                case 'b': _Bold = "b" + (char)Next(); break;
                case 'w': _Wide = "w" + (char)Next(); break;
                case '>': if (Read(2) == "<1") BootLoader(); break;
                default: Console.WriteLine("unknown command ESC 0x{0:X2}", c); break;
            }
        }

        void Dollar()
        {
            int c = Next();
            switch (c)
            {
                case 'E': Reply("0000\r"); break;
                case 'R': _P.Reboot(); break;
                case 'M':
                    {
                        Read(2); // "r3": the JIS II track
                        string data = _P.MagnetData;
                        Reply(data.Length.ToString("D3") + data);
                        break;
                    }
                case 'o': if (Next() == 'p') Reply(Signed(_P.Energy) + "\r"); break;
                case 'O':
                    {
                        int what = Next();
                        int value = int.Parse(Read(4));
                        if (what == 'p') _P.Energy = value;
                        break;
                    }
                case 'D': _P.Display = Next() == '1' ? Read(80) : ""; _P.SaveSettings(); break;
                default: Console.WriteLine("unknown command ESC $ 0x{0:X2}", c); break;
            }
        }

        void Percent()
        {
            int c = Next();
            switch (c)
            {
                case 'm': Reply(_P.Material.ToString()); break;
                case 'M': _P.Material = (char)Next(); break;
                case 'K': _P.CollectorStack = Next() == '1'; _P.SaveSettings(); break;
                case 'T': Transparent(); break;
                case 'E': Read(AUX_OFF.Length - 2); break;
                case 'a': Read(5); _P.Calibrate(); break;
                case 'd': _Job.Add("area " + Read(4) + " " + Read(4)); break;
                case 'y': _Y = Read(4); break;
                case 'x':
                    {
                        StringBuilder x = new StringBuilder();
                        int d;
                        while ((d = Next()) != ESC) x.Append((char)d);
                        _Pushback = d;
                        _X = x.ToString();
                        break;
                    }
                case 'o':
                    {
                        int what = Next();
                        if (what == 'L') Reply(new byte[] { _P.DefinitionBits });
                        else if (what == 'E') Reply(new byte[] { _P.DefinitionBitsExt });
                        else if (what == 'S') Reply(_P.Serial);
                        break;
                    }
                case 'O':
                    {
                        int what = Next();
                        if (what == 'L') _P.DefinitionBits = (byte)Next();
                        else if (what == 'E') _P.DefinitionBitsExt = (byte)Next();
                        break;
                    }
                default: Console.WriteLine("unknown command ESC % 0x{0:X2}", c); break;
            }
        }

        /// <summary>Every byte goes to the AUX device, which sends it back, until the off command.</summary>
        void Transparent()
        {
            string off = (char)ESC + AUX_OFF;
            int matched = 0;
            while (true)
            {
                if (matched > 0 && !MoreWithin(50))
                {
                    // nothing more has come: the bytes held as a possible start of the off command are AUX data
                    Reply(off.Substring(0, matched));
                    matched = 0;
                    continue;
                }
                int b = Next();
                if (b == off[matched])
                {
                    if (++matched == off.Length) return;
                    continue;
                }
                // the bytes held as a possible start of the off command were AUX data after all
                string echo = off.Substring(0, matched);
                matched = b == ESC ? 1 : 0;
                if (b != ESC) echo += (char)b;
                if (echo.Length > 0) Reply(echo);
            }
        }

        /// <summary>The boot loader: it answers until it exits or is cancelled.</summary>
        void BootLoader()
        {
            Thread.Sleep(10);
            Reply(BOOTLOADER_GREETING);
            uint address = 0;
            while (true)
            {
                int c = Next();
                // an MCU answers after it has done the work
                Thread.Sleep(10);
                switch (c)
                {
                    case 'Q': Reply("Q"); break;
                    case 'V': Reply(BOOTLOADER_VERSION.ToString("D2")); break;
                    case 'B':
                    case 'A':
                        {
                            int hi = Next(), lo = Next();
                            if (BOOTLOADER_VERSION == 2 && Next() != (hi ^ lo)) { Reply("?"); break; }
                            uint part = (uint)((hi << 8) | lo);
                            address = c == 'B' ? (part << 16) | (address & 0xFFFF) : (address & 0xFFFF0000) | part;
                            Reply(new byte[] { CR });
                            break;
                        }
                    case 'C':
                        {
                            int len = Next();
                            byte[] data = new byte[len];
                            byte xor = 0;
                            for (int i = 0; i < len; i++) { data[i] = (byte)Next(); xor ^= data[i]; }
                            if (BOOTLOADER_VERSION == 2 && Next() != xor) { Reply("?"); break; }
                            if (address + len > _P.Flash.Length) { Reply("?"); break; }
                            Array.Copy(data, 0, _P.Flash, address, len);
                            address += (uint)len;
                            _P.FlashEnd = Math.Max(_P.FlashEnd, (int)address);
                            Reply(new byte[] { CR });
                            break;
                        }
                    case 'E':
                        _P.SaveFlash();
                        Reply(new byte[] { CR });
                        return;
                    case 'X':
                        Reply(new byte[] { CR });
                        return;
                    case ESC:
                        if (Read(3) == "><1") Reply(BOOTLOADER_GREETING);
                        break;
                    default: Console.WriteLine("unknown boot loader command 0x{0:X2}", c); break;
                }
            }
        }
    }

    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 50020;
            string dir = args.Length > 1 ? args[1] : ".";
            Directory.CreateDirectory(dir);
            File.Delete(Path.Combine(dir, "last-job.txt"));
            Printer printer = new Printer(dir);
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("printer stand-in listening on 127.0.0.1:" + port);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                client.NoDelay = true;
                Thread t = new Thread(() =>
                {
                    using (client) new Connection(printer, client).Run();
                });
                t.IsBackground = true;
                t.Start();
            }
        }
    }
}
