// Stand-in for the Subsembly.SmartCard PC/SC library, which no package registry serves.
// It holds only the members that VELSATO.RFID.MifarePCSCReader calls and does the real work
// through the machine's PC/SC service (libpcsclite.so.1, daemon pcscd). On 64-bit Linux
// pcsclite's DWORD, LONG, SCARDCONTEXT and SCARDHANDLE are as wide as a pointer, so they are
// passed as IntPtr here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace Subsembly.SmartCard
{
    [Flags]
    public enum CardTypes { T0 = 1, T1 = 2 }

    public enum CardActivationResult { Success, NoCard, CardMute, ReaderInUse, Failed }

    public delegate void CardTerminalEventHandler(object aSender, CardTerminalEventArgs aEventArgs);

    public class CardTerminalEventArgs : EventArgs
    {
        public CardTerminalEventArgs(CardTerminalSlot aSlot) { Slot = aSlot; }
        public CardTerminalSlot Slot { get; private set; }
    }

    internal static class PcscNative
    {
        const string Lib = "libpcsclite.so.1";
        public const int SCARD_SCOPE_SYSTEM = 2;
        public const int SCARD_SHARE_SHARED = 2;
        public const int SCARD_LEAVE_CARD = 0;
        public const int SCARD_STATE_UNAWARE = 0x0000;
        public const int SCARD_STATE_CHANGED = 0x0002;
        public const int SCARD_STATE_PRESENT = 0x0020;
        public const long SCARD_E_TIMEOUT = 0x8010000A;
        public const long SCARD_E_SHARING_VIOLATION = 0x8010000B;
        public const long SCARD_E_NO_SMARTCARD = 0x8010000C;
        public const long SCARD_W_UNRESPONSIVE_CARD = 0x80100066;
        public const long SCARD_W_REMOVED_CARD = 0x80100069;

        [StructLayout(LayoutKind.Sequential)]
        public struct ReaderState
        {
            public IntPtr szReader;
            public IntPtr pvUserData;
            public IntPtr dwCurrentState;
            public IntPtr dwEventState;
            public IntPtr cbAtr;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
            public byte[] rgbAtr;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct IoRequest
        {
            public IntPtr dwProtocol;
            public IntPtr cbPciLength;
        }

        [DllImport(Lib)] public static extern IntPtr SCardEstablishContext(IntPtr dwScope, IntPtr r1, IntPtr r2, out IntPtr phContext);
        [DllImport(Lib)] public static extern IntPtr SCardReleaseContext(IntPtr hContext);
        [DllImport(Lib)] public static extern IntPtr SCardCancel(IntPtr hContext);
        [DllImport(Lib)] public static extern IntPtr SCardListReaders(IntPtr hContext, IntPtr groups, byte[] readers, ref IntPtr pcchReaders);
        [DllImport(Lib)] public static extern IntPtr SCardGetStatusChange(IntPtr hContext, IntPtr dwTimeout, [In, Out] ReaderState[] states, IntPtr cReaders);
        [DllImport(Lib)] public static extern IntPtr SCardConnect(IntPtr hContext, string szReader, IntPtr dwShareMode, IntPtr dwPreferredProtocols, out IntPtr phCard, out IntPtr pdwActiveProtocol);
        [DllImport(Lib)] public static extern IntPtr SCardStatus(IntPtr hCard, byte[] szReaderName, ref IntPtr pcchReaderLen, out IntPtr pdwState, out IntPtr pdwProtocol, byte[] pbAtr, ref IntPtr pcbAtrLen);
        [DllImport(Lib)] public static extern IntPtr SCardTransmit(IntPtr hCard, ref IoRequest pioSendPci, byte[] pbSendBuffer, IntPtr cbSendLength, IntPtr pioRecvPci, byte[] pbRecvBuffer, ref IntPtr pcbRecvLength);

        public static long Code(IntPtr rc) { return rc.ToInt64() & 0xFFFFFFFFL; }

        public static IntPtr Context()
        {
            IntPtr ctx;
            long rc = Code(SCardEstablishContext((IntPtr)SCARD_SCOPE_SYSTEM, IntPtr.Zero, IntPtr.Zero, out ctx));
            if (rc != 0) throw new InvalidOperationException("SCardEstablishContext failed: 0x" + rc.ToString("X8"));
            return ctx;
        }

        /// <summary>The names of the readers the PC/SC service has now.</summary>
        public static List<string> ListReaders()
        {
            IntPtr ctx = Context();
            try
            {
                IntPtr len = IntPtr.Zero;
                List<string> names = new List<string>();
                if (Code(SCardListReaders(ctx, IntPtr.Zero, null, ref len)) != 0) return names;
                byte[] buf = new byte[len.ToInt64()];
                if (Code(SCardListReaders(ctx, IntPtr.Zero, buf, ref len)) != 0) return names;
                foreach (string s in Encoding.ASCII.GetString(buf, 0, (int)len.ToInt64()).Split('\0'))
                    if (s.Length > 0) names.Add(s);
                return names;
            }
            finally { SCardReleaseContext(ctx); }
        }
    }

    public class CardTerminalConfig
    {
        public CardTerminalConfig(string sName) { AssignedName = sName; }
        public string AssignedName { get; private set; }
    }

    /// <summary>The list of terminals to start. SaveRegistry keeps it for this process, and
    /// CardTerminalManager.Startup starts the terminals it holds.</summary>
    public class CardTerminalRegistry : IEnumerable<CardTerminalConfig>
    {
        private static List<string> g_Saved = new List<string>();
        private readonly List<CardTerminalConfig> m_Configs = new List<CardTerminalConfig>();

        public CardTerminalRegistry(bool fLoad) { if (fLoad) LoadRegistry(); }

        public int Count { get { return m_Configs.Count; } }

        public void LoadRegistry()
        {
            m_Configs.Clear();
            lock (g_Saved) foreach (string s in g_Saved) m_Configs.Add(new CardTerminalConfig(s));
        }

        public void SaveRegistry()
        {
            lock (g_Saved)
            {
                g_Saved.Clear();
                foreach (CardTerminalConfig c in m_Configs) g_Saved.Add(c.AssignedName);
            }
        }

        internal static List<string> Saved() { lock (g_Saved) return new List<string>(g_Saved); }

        /// <summary>Registers each PC/SC reader that is not registered yet.</summary>
        public void AutoRegisterPcSc()
        {
            foreach (string s in PcscNative.ListReaders())
                if (!m_Configs.Exists(c => c.AssignedName == s)) m_Configs.Add(new CardTerminalConfig(s));
        }

        public void Revoke(CardTerminalConfig aConfig) { m_Configs.Remove(aConfig); }

        public IEnumerator<CardTerminalConfig> GetEnumerator() { return m_Configs.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>Starts the registered terminals and raises the card events, which a thread
    /// watches through SCardGetStatusChange.</summary>
    public class CardTerminalManager
    {
        public static readonly CardTerminalManager Singleton = new CardTerminalManager();

        public event CardTerminalEventHandler CardInsertedEvent;
        public event CardTerminalEventHandler CardRemovedEvent;

        private IntPtr m_hContext;
        private List<CardTerminalSlot> m_Slots = new List<CardTerminalSlot>();
        private Thread m_Watcher;
        private volatile bool m_fStop;

        public bool StartedUp { get; private set; }

        /// <summary>Starts the terminals of the saved registry that the PC/SC service has.</summary>
        public int Startup(bool fAutoRegister)
        {
            if (StartedUp) return m_Slots.Count;
            List<string> names = CardTerminalRegistry.Saved();
            List<string> present = PcscNative.ListReaders();
            names.RemoveAll(n => !present.Contains(n));
            m_hContext = PcscNative.Context();
            m_Slots = names.ConvertAll(n => new CardTerminalSlot(m_hContext, n));
            StartedUp = true;
            if (m_Slots.Count == 0) return 0;
            PcscNative.ReaderState[] states = NewStates();
            // The first look reports the cards that are already in, before Startup returns.
            Watch(states, 0);
            m_fStop = false;
            m_Watcher = new Thread(() => { while (!m_fStop && Watch(states, 250)) { } });
            m_Watcher.IsBackground = true;
            m_Watcher.Start();
            return m_Slots.Count;
        }

        public void Shutdown()
        {
            if (!StartedUp) return;
            m_fStop = true;
            PcscNative.SCardCancel(m_hContext);
            if (m_Watcher != null && m_Watcher != Thread.CurrentThread) m_Watcher.Join();
            m_Watcher = null;
            PcscNative.SCardReleaseContext(m_hContext);
            m_Slots.Clear();
            StartedUp = false;
        }

        public string[] GetSlotNames() { return m_Slots.ConvertAll(s => s.Name).ToArray(); }

        private PcscNative.ReaderState[] NewStates()
        {
            PcscNative.ReaderState[] states = new PcscNative.ReaderState[m_Slots.Count];
            for (int i = 0; i < states.Length; i++)
            {
                states[i].szReader = Marshal.StringToHGlobalAnsi(m_Slots[i].Name);
                states[i].dwCurrentState = (IntPtr)PcscNative.SCARD_STATE_UNAWARE;
                states[i].rgbAtr = new byte[33];
            }
            return states;
        }

        /// <summary>Waits for a change and raises the events for it; false when the wait is cancelled.</summary>
        private bool Watch(PcscNative.ReaderState[] states, int iTimeout)
        {
            long rc = PcscNative.Code(PcscNative.SCardGetStatusChange(m_hContext, (IntPtr)iTimeout, states, (IntPtr)states.Length));
            if (rc == PcscNative.SCARD_E_TIMEOUT) return true;
            if (rc != 0) return false;
            for (int i = 0; i < states.Length; i++)
            {
                long now = states[i].dwEventState.ToInt64();
                long before = states[i].dwCurrentState.ToInt64();
                states[i].dwCurrentState = (IntPtr)(now & ~PcscNative.SCARD_STATE_CHANGED);
                if ((now & PcscNative.SCARD_STATE_CHANGED) == 0) continue;
                bool fIn = (now & PcscNative.SCARD_STATE_PRESENT) != 0;
                bool fWasIn = (before & PcscNative.SCARD_STATE_PRESENT) != 0;
                CardTerminalEventHandler handler = fIn ? CardInsertedEvent : CardRemovedEvent;
                if (fIn != fWasIn && handler != null) handler(this, new CardTerminalEventArgs(m_Slots[i]));
            }
            return true;
        }
    }

    public class CardTerminalSlot
    {
        private readonly IntPtr m_hContext;

        internal CardTerminalSlot(IntPtr hContext, string sName) { m_hContext = hContext; Name = sName; }

        public string Name { get; private set; }

        public CardHandle AcquireCard(CardTypes nTypes, out CardActivationResult nResult)
        {
            IntPtr hCard, protocol;
            long rc = PcscNative.Code(PcscNative.SCardConnect(m_hContext, Name, (IntPtr)PcscNative.SCARD_SHARE_SHARED, (IntPtr)(int)nTypes, out hCard, out protocol));
            switch (rc)
            {
                case 0: nResult = CardActivationResult.Success; return new CardHandle(hCard, protocol);
                case PcscNative.SCARD_E_NO_SMARTCARD:
                case PcscNative.SCARD_W_REMOVED_CARD: nResult = CardActivationResult.NoCard; break;
                case PcscNative.SCARD_W_UNRESPONSIVE_CARD: nResult = CardActivationResult.CardMute; break;
                case PcscNative.SCARD_E_SHARING_VIOLATION: nResult = CardActivationResult.ReaderInUse; break;
                default: nResult = CardActivationResult.Failed; break;
            }
            return null;
        }
    }

    public class CardHandle
    {
        private readonly IntPtr m_hCard;
        private readonly IntPtr m_nProtocol;

        internal CardHandle(IntPtr hCard, IntPtr nProtocol) { m_hCard = hCard; m_nProtocol = nProtocol; }

        public byte[] GetATR()
        {
            byte[] name = new byte[256], atr = new byte[33];
            IntPtr nameLen = (IntPtr)name.Length, atrLen = (IntPtr)atr.Length, state, protocol;
            long rc = PcscNative.Code(PcscNative.SCardStatus(m_hCard, name, ref nameLen, out state, out protocol, atr, ref atrLen));
            if (rc != 0) throw new InvalidOperationException("SCardStatus failed: 0x" + rc.ToString("X8"));
            byte[] ret = new byte[atrLen.ToInt64()];
            Array.Copy(atr, ret, ret.Length);
            return ret;
        }

        public CardResponseAPDU SendCommand(CardCommandAPDU aCommand)
        {
            byte[] send = aCommand.ToArray();
            byte[] recv = new byte[258];
            IntPtr recvLen = (IntPtr)recv.Length;
            PcscNative.IoRequest pci = new PcscNative.IoRequest { dwProtocol = m_nProtocol, cbPciLength = (IntPtr)Marshal.SizeOf(typeof(PcscNative.IoRequest)) };
            long rc = PcscNative.Code(PcscNative.SCardTransmit(m_hCard, ref pci, send, (IntPtr)send.Length, IntPtr.Zero, recv, ref recvLen));
            if (rc != 0) throw new InvalidOperationException("SCardTransmit failed: 0x" + rc.ToString("X8"));
            byte[] resp = new byte[recvLen.ToInt64()];
            Array.Copy(recv, resp, resp.Length);
            return new CardResponseAPDU(resp);
        }
    }

    /// <summary>An ISO 7816-4 command: header, then Lc and data where there is data, then Le where one is given.</summary>
    public class CardCommandAPDU
    {
        private readonly byte[] m_Header;
        private readonly byte[] m_Data;
        private readonly int m_nLe;

        public CardCommandAPDU(byte nCla, byte nIns, byte nP1, byte nP2, int nLe) : this(nCla, nIns, nP1, nP2, null, nLe) { }
        public CardCommandAPDU(byte nCla, byte nIns, byte nP1, byte nP2, byte[] vData) : this(nCla, nIns, nP1, nP2, vData, -1) { }
        public CardCommandAPDU(byte nCla, byte nIns, byte nP1, byte nP2, byte[] vData, int nLe)
        {
            m_Header = new byte[] { nCla, nIns, nP1, nP2 };
            m_Data = vData;
            m_nLe = nLe;
        }

        public byte[] ToArray()
        {
            List<byte> apdu = new List<byte>(m_Header);
            if (m_Data != null && m_Data.Length > 0)
            {
                apdu.Add((byte)m_Data.Length);
                apdu.AddRange(m_Data);
            }
            if (m_nLe >= 0) apdu.Add((byte)m_nLe);
            return apdu.ToArray();
        }
    }

    public class CardResponseAPDU
    {
        private readonly byte[] m_Response;

        public CardResponseAPDU(byte[] vResponse) { m_Response = vResponse; }

        public int SW { get { return m_Response.Length < 2 ? 0 : (m_Response[m_Response.Length - 2] << 8) | m_Response[m_Response.Length - 1]; } }
        public bool IsSuccessful { get { return SW == 0x9000; } }
        public int Lr { get { return Math.Max(0, m_Response.Length - 2); } }

        public byte[] GetData()
        {
            byte[] data = new byte[Lr];
            Array.Copy(m_Response, data, data.Length);
            return data;
        }
    }
}
