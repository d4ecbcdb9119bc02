/*
 * Programs a microcontroller board from an Intel HEX file over the printer's communication link,
 * using a bootloader that answers single-byte command letters, mostly with a carriage return as
 * acknowledgement. AvrBootloaderProgram checks and loads the file on the caller's thread and then
 * runs LoadProgram on a new thread. LoadProgram starts the bootloader, synchronizes, reads the
 * protocol version, streams every data record with the address commands it needs, and ends with
 * either an exit or a cancel command. Every exchange goes through either a PrinterDispatcher or an
 * EasyPrinterComm, chosen by UseDispatcher, and all steps share the _LoaderRunning flag (cleared
 * by CancelBootloader) and one _Retry counter. CheckVersionOfRomLoader runs the same start, sync
 * and version steps synchronously after a reboot and then cancels the bootloader.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;

namespace VELSATO.Printer
{
     /// <summary>
    /// Klasse zum Programmieren des ProcController-Boards über den Intel-Hex-Bootloader
    /// </summary>
    class AVRBootLoaderTask
    {
        private const byte ESCAPE = 0x1B;              // 0x1B Abbrechen mit Escape (Benutzer abbruch)
        /// <summary>
        /// Acknowledgement byte: the address, data, exit and cancel commands count as accepted only
        /// when the first reply byte equals this value.
        /// </summary>
        private const byte CR = 0x0D;
        private const int TIMEOUT = 300;                // Timeout für den Empfang in ms
        private const int TIMEOUTP = 4000;              // Timeout für den Empfang in ms    
        private const int STARTWAIT = 200;              // Wartezeit zwischen den Wiederholungen
        private const int PAGESIZE = 128;               // maximale größe der Pages am Microcontroller
        private const uint MAXFLASH = 0x40000;         // Speichergröße des Flash im Mikrocontroller

        private int _BytesWritten;                      // Geschriebene Bytes 
        private string _ErrorMessage;                   // Meldung bei Fehlern

        private IntelHexFile _HexFile;                  // Intel Hex File Container

        private int _ActualHexFileLine;                 // akt angezeigte Zeile in der Hexfile
        private int _LastProgress;                      // letze Angezeigter Wert für Progress
        private int _CurrentProgress;                   // Enstrpechedner Wert für Progress 
        /// <summary>
        /// Address that the device is assumed to write next; a data record whose address differs
        /// forces both address commands to be sent first.
        /// </summary>
        private uint _ActualAddress;
        /// <summary>
        /// Failure counter shared by every send step; each step increments it on a failed exchange,
        /// gives up once it passes its limit and resets it to 0 on success, so a step that follows
        /// a failed one starts with the leftover count.
        /// </summary>
        private int _Retry;
        /// <summary>
        /// Protocol version read by SendCheckVersion, 0x01 or 0x02; it decides whether address and
        /// data frames carry an XOR checksum and how a wrong data reply is treated.
        /// </summary>
        private int _LoaderVersion;

        private EasyPrinterComm _Printer;               // übergabe der Comm-Schnittstelle
        private PrinterDispatcher _printerDispatcher;   // verwendeter Dispatcher          

        /// <summary>
        /// True by default, so PrinterDispatcher must be set unless this is switched to false
        /// before a run.
        /// </summary>
        private bool _UseDispatcher;                    // Zwischen Print-Dispatcher oder Comm verwenden

        /// <summary>
        /// Every send loop tests this flag before each attempt, so clearing it stops a run after
        /// the exchange in progress; the cancel command is the one loop that ignores it.
        /// </summary>
        private bool _LoaderRunning;                    // Laufanzeige
        private Thread _LoaderThread;                   // Thread

        /// <summary>
        /// Both events are raised on the loader thread, not on the UI thread, so Windows Forms
        /// handlers must marshal before they touch controls. A file that fails its checks is
        /// reported on the caller's thread, before any loader thread starts.
        /// </summary>
        public delegate void ProgressChangedEventHandler(int ProgressPercent);          // Event-Callback für Fortscchritt
        /// <summary>
        /// Values raised: 0 to 100 as download progress, 101 after a successful exit, -1 when a
        /// step of the run fails, 100 after a user abort, and -1 or -2 when the file is missing or
        /// cannot be loaded.
        /// </summary>
        public event ProgressChangedEventHandler ProgressChanged;

        public delegate void ProgressInfoEventHandler(string StatusInfo);               // Event-Callback für Statusmeldungen
        /// <summary>
        /// Carries English status texts such as bootloader started, the bootloader version, failure
        /// and user abort.
        /// </summary>
        public event ProgressInfoEventHandler ProgressInfo;

        /// <summary>
        /// Properties
        /// </summary>

        public int BytesWritten
        {
            get
            {
                return _BytesWritten;
            }
        }

        public string ErrorMessage
        {
            get
            {
                return _ErrorMessage;
            }
        }

        /// <summary>
        /// Used for every exchange when UseDispatcher is false; SendBootloaderExit also reads its
        /// port name in dispatcher mode.
        /// </summary>
        public EasyPrinterComm Printer
        {
            get
            {
                return _Printer;
            }
            set
            {
                _Printer = value;
            }
        }

        public PrinterDispatcher PrinterDispatcher
        {
            get
            {
                return _printerDispatcher;
            }
            set
            {
                _printerDispatcher = value;
            }
        }

        /// <summary>
        /// Selects the path for every exchange: true sends and reads through the dispatcher, false
        /// through Printer directly.
        /// </summary>
        public bool UseDispatcher
        {
            get
            {
                return _UseDispatcher;
            }
            set
            {
                _UseDispatcher = value;
            }
        }

        private String sFilename = "";
        
        /// <summary>
        /// Konstruktor
        /// </summary>
        public AVRBootLoaderTask()
        {
            _LoaderRunning = false;
            _UseDispatcher = true;

            ProgressChanged = null;
            ProgressInfo = null;
        }

        /// <summary>
        /// Returns 0 once the loader thread is running, -1 if the file does not exist, -2 if
        /// loading it throws; the outcome of the programming itself arrives only through the
        /// events.
        /// </summary>
        public int AvrBootloaderProgram(String sFilename)
        {
            int ret = 0;

            this.sFilename = sFilename;

            // A new container is created per call, so a previous file's lines never mix with the
            // new ones.
            _HexFile = new IntelHexFile();

            _ErrorMessage = "";


            // With a missing file ret becomes -1, which also skips the load attempt below.
            if (!File.Exists(sFilename))
            {
                _ErrorMessage = String.Format("Die Datei '{0}' existiert nicht", sFilename);
                ret = -1;
            }

            if (ret == 0)
            {
                try
                {
                    // Any exception from the parser is caught and its message copied into
                    // ErrorMessage.
                    _HexFile.LoadFile(sFilename);
                }
                catch (Exception ex)
                {
                    _ErrorMessage = String.Format("Fehler '{0}' beim Laden der Datei", ex.Message);
                    ret = -2;
                }
            }

       
            // A file that could not be read is reported as a negative progress, and nothing is sent.
            if (ret != 0)
            {
                if (ProgressChanged != null)
                {
                    ProgressChanged(ret);
                }
                return (ret);
            }
            // The whole protocol runs on this thread so the caller is not blocked for the duration
            // of the download.
            _LoaderThread = new Thread(new ThreadStart(LoadProgram));
            _LoaderThread.Start();
            while (_LoaderThread.IsAlive == false) ;
            return (ret);

        }

        /// <summary>
        /// On collection, a loader thread that was ever started is aborted and waited for before
        /// the reference is dropped.
        /// </summary>
        ~AVRBootLoaderTask()
        {
            if (_LoaderThread != null)
            {
                _LoaderThread.Abort();
                _LoaderThread.Join();
            }
            _LoaderThread = null;

        }
        /// <summary>
        /// Abbrechen des Updates
        /// </summary>
        public void CancelBootloader()
        {
            // Only clears the flag; the loader notices it at the next loop test and then sends the
            // cancel command itself.
            _LoaderRunning = false;
            if (ProgressInfo != null)
            {
                ProgressInfo("Bootloader abort by user in progress...");
            }
        }

        /// <summary>
        /// Programmiervorgang
        /// </summary>
        private void LoadProgram()
        {
            // Steps run in a fixed order (start, sync, version, download, exit); each runs only if
            // all earlier ones returned 0, and any nonzero result is folded into -1.
            int ret = 0;

            // Vorbereitungen zum Update-Prozess
            this.Start();

            // Bootloader starten 
            ret = SendBootloaderStart();
            if (ret != 0)
            {
                ret = -1;
                if (_LoaderRunning)
                {
                    if (ProgressInfo != null)
                    {
                        ProgressInfo("Bootloader could not be started!");
                    }
                }
            }
            else
            {
                if (_LoaderRunning)
                {
                    if (ProgressInfo != null)
                    {
                        ProgressInfo("Bootloader started!");
                    }
                }
                // After the start banner the bootloader is given two seconds before the first sync
                // request.
                Thread.Sleep(2000);
            }
            
            // MCU synchronisieren
            if (ret == 0)
            {
                // Synchronization must precede the version query, since the version reply is only
                // read after the device echoed the sync byte.
                ret = SendSyncWithMCU();
                if (ret != 0)
                {
                    ret = -1;
                }
            }

            // Bootloader-Version prüfen
            if (ret == 0)
            {
                // Sets _LoaderVersion, which SendDataBytesUC3 and the address commands rely on to
                // build their frames.
                ret = SendCheckVersion();
                if (ret != 0)
                {
                    ret = -1;
                }
                else
                {
                    if (_LoaderRunning)
                    {
                        if (ProgressInfo != null)
                        {
                            ProgressInfo("Bootversion: V" + _LoaderVersion.ToString());
                        }
                    }
                }
            }
            
            // Download
            if (ret == 0)
            {
                // Runs only after a known version was read, so the frame format is fixed for the
                // whole download.
                ret = SendDataBytesUC3();
                if (ret != 0)
                {
                    ret = -1;
                }
            }

            // Update verlassen
            if (ret == 0 && _LoaderRunning)
            {
                // Exit is sent only when every step succeeded and the user did not abort.
                ret = SendBootloaderExit();
                if (ret != 0)
                {
                    ret = -1;
                }
                else
                {
                    if (ProgressChanged != null)
                    {
                        // 101 marks a finished update, distinct from the 100 raised after the last
                        // record or after a user abort.
                        ProgressChanged(101);
                    }
                }
            }
            else
            {
                // Reached on any failed step and also on user abort, because a cancelled step can
                // still return 0; the cancel command tells the bootloader to stop and reboot.
                ret = SendBootloaderCancel(1);
                if (ret != 0)
                {
                    ret = -1;
                }
                // A failure, not a user abort, is reported as a negative progress.
                if (_LoaderRunning && ProgressChanged != null)
                {
                    // Negative progress is raised only while the flag is still set, so a user
                    // abort is not reported as a failure.
                    ProgressChanged(-1);
                }
            }

            // User-Abbruch
            if (_LoaderRunning == false)
            {
                // When the run was aborted by the user, progress is still pushed to 100 so a
                // progress display can finish.
                if (ProgressInfo != null)
                {
                    ProgressInfo("Bootloader cancelled by User!");
                }
                if (ProgressChanged != null)
                {
                    ProgressChanged(100);
                }
            }
        }

        /// <summary>
        /// Initialisierung für den Programmiervorgang
        /// </summary>
        private void Start()
        {
            // Resets the shared retry counter and sets the running flag that every send loop
            // depends on.
            _Retry = 0;
            _LoaderRunning = true;

            // 0xffffffff will not equal the address of the first data record in a normal file, so
            // the first data record always sends both address commands.
            _ActualAddress = 0xffffffff;
            _ActualHexFileLine = 0;

            if (ProgressChanged != null)
            {
                ProgressChanged(0);
            }
        }

        /// <summary>
        /// Schreiben der Datenbytes für UC3
        /// </summary>
        private int SendDataBytesUC3()
        {
            // Walks the loaded records from _ActualHexFileLine until the end-of-file record, an
            // error or a user abort; returns 0 on success, the failing step's code, or -50 for an
            // unknown record type.
            int ret = 0;
            bool bEndOfFile = false;

            // Daten Bytes
            while ((ret == 0) && (_LoaderRunning == true) && (bEndOfFile == false))
            {
                // PRogress
                _CurrentProgress = (int)(((float)_ActualHexFileLine / _HexFile.HexFileLines.Count) * 100);

                // Progress-Anzeige
                if (_CurrentProgress != _LastProgress)
                {
                    _LastProgress = _CurrentProgress;
                    if (ProgressChanged != null)
                    {
                        ProgressChanged(_CurrentProgress);
                    }
                }

                // Record-Typ
                switch (_HexFile.HexFileLines[_ActualHexFileLine].RecordType)
                {
                    // A data record is sent as up to three commands: high address, low address,
                    // then the data, with the addresses skipped when the record continues where
                    // the previous one ended.
                    case IntelHexFile.eRecordType.DataRecord:
                        //// 3 Byte Addressen senden, wenn die Adresse ungleich der vorhergehneden ist
                        if (_ActualAddress != _HexFile.HexFileLines[_ActualHexFileLine].Address)
                        {
                            // HighByte Adresse senden
                            if (ret == 0)
                            {
                                // Sends bits 31 to 16 of the record address.
                                ret = SendHAdress(_HexFile.HexFileLines[_ActualHexFileLine].Address);
                            }
                            // Datenpuffer
                            if (ret == 0)
                            {
                                // Sends bits 15 to 0 of the record address.
                                ret = SendAdress(_HexFile.HexFileLines[_ActualHexFileLine].Address);
                            }
                            if (ret == 0)
                            {
                                // Stored only after both address commands succeeded, so a failure
                                // leaves the old value and the next attempt resends them.
                                _ActualAddress = _HexFile.HexFileLines[_ActualHexFileLine].Address;
                            }
                        }
                        if (ret == 0)
                        {
                            // NumBytes decides how many bytes of Data are framed and sent.
                            ret = SendDataUC3Line(_HexFile.HexFileLines[_ActualHexFileLine].Data, _HexFile.HexFileLines[_ActualHexFileLine].NumBytes);
                            if (ret != 0)
                            {
                                // Bei Fehler beim Senden einer Zeile...
                                // ...SYNC-Sequenz wird gesendet...
                                int i = 0;
                                // Recovery: up to 5 rounds, each trying sync up to 5 times and
                                // then resending high address, low address and data; the loop ends
                                // as soon as one round succeeds.
                                while ((ret != 0) && (i < 5))
                                {
                                    i++;
                                    // Wiederhole SYNC 5mal
                                    int j = 0;
                                    // Each SendSyncWithMCU call has its own retries through
                                    // _Retry; this loop repeats the call itself and stops at the
                                    // first success.
                                    while (j++ < 5)
                                    {
                                        if (SendSyncWithMCU() != 0)
                                        {
                                            ret = -1;
                                        }
                                        else
                                        {
                                            ret = 0;
                                            break;
                                        }
                                    }
                                    // ..dann wird HEX-Adresse übertragen...
                                    if (ret == 0)
                                    {
                                        // After a resync the device's address is unknown, so both
                                        // address parts are sent again before the data.
                                        ret = SendHAdress(_HexFile.HexFileLines[_ActualHexFileLine].Address);
                                    }
                                    // ..und Restadresse ...
                                    if (ret == 0)
                                    {
                                        ret = SendAdress(_HexFile.HexFileLines[_ActualHexFileLine].Address);
                                    }
                                    if (ret == 0)
                                    {
                                        _ActualAddress = _HexFile.HexFileLines[_ActualHexFileLine].Address;
                                    }
                                    // ...und danach nochmals die Daten
                                    if (ret == 0)
                                    {
                                        ret = SendDataUC3Line(_HexFile.HexFileLines[_ActualHexFileLine].Data, _HexFile.HexFileLines[_ActualHexFileLine].NumBytes);
                                    }
                                }
                            }
                        }
                        if (ret == 0)
                        {
                            // Advances to the address after this record, e.g. 16 bytes at
                            // 0x00010000 leave 0x00010010, so a following record at 0x00010010
                            // goes out without address commands.
                            _ActualAddress += (uint)_HexFile.HexFileLines[_ActualHexFileLine].NumBytes;
                        }

                        if (ret == 0)
                        {
                            // The line index moves on only after success; a failure keeps it and
                            // ends the loop through ret.
                            _ActualHexFileLine++;
                        }

                        break;

                    case IntelHexFile.eRecordType.EndOfFileRecord:
                        // The end-of-file record ends the loop and reports exactly 100 regardless
                        // of the computed share.
                        _CurrentProgress = 100;
                        _ActualHexFileLine++;
                        bEndOfFile = true;
                        if (ProgressChanged != null)
                        {
                            ProgressChanged(_CurrentProgress);
                        }
                        break;
                    // Address and start records are not sent to the device; only the Address of
                    // each data record, as given by IntelHexFile, is used.
                    case IntelHexFile.eRecordType.ExtendedSegmentAddressRecord:
                        _ActualHexFileLine++;
                        break;
                    case IntelHexFile.eRecordType.StartSegmentAddressRecord:
                        _ActualHexFileLine++;
                        break;
                    case IntelHexFile.eRecordType.ExtendedLinearAddressRecord:
                        _ActualHexFileLine++;
                        break;
                    case IntelHexFile.eRecordType.StartLinearAddressRecord:
                        _ActualHexFileLine++;
                        break;
                    default:
                        // A record type outside the listed ones stops the download with -50.
                        ret = -50;
                        break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Senden einer Datenzeile für UC3
        /// </summary>
        private int SendDataUC3Line(byte[] data, int iLen)
        {
            // Sends one data frame: 0x43, a length byte, the data and, for version 2, an XOR
            // checksum; returns 0 on acknowledgement, -99 on a read failure or, for version 1, any
            // wrong reply, and -4 after too many wrong version-2 replies.
            byte[] Bytes = new byte[255];
            int ret = 0;

            // Senden der Daten
            while (_LoaderRunning == true)
            {
                int BytesRead = 0;
                int Pos = 0;
                byte bXORChksum = 0;

                // The frame is rebuilt on each pass because the read below reuses the same buffer
                // for the reply.
                Bytes[Pos++] = 0x43;  
                // The length is cast to one byte, and the 255-byte buffer holds the header, data
                // and checksum, so iLen must stay at or below 252.
                Bytes[Pos++] = (byte)iLen;
                for (int i = 0; i < iLen; i++)
                {
                    Bytes[Pos++] = data[i];
                    bXORChksum = (byte)(bXORChksum ^ data[i]);
                }
                // Version 1 frames carry no checksum and get a single attempt: anything but CR
                // returns -99.
                if (_LoaderVersion == 0x01)
                {
                    if (_UseDispatcher)
                    {
                        // Flushing before sending keeps stale bytes in the receive buffer from
                        // being read as this frame's reply.
                        _printerDispatcher.Printer.FlushReceiveBuffer();
                        ret = _printerDispatcher.SendPrinterData(ref Bytes, Pos, 0, false);
                        ret = _printerDispatcher.ReadPrinterData(ref Bytes, 1, ref BytesRead);
                    }
                    else
                    {
                        _Printer.FlushReceiveBuffer();
                        ret = _Printer.SendPrinterData(ref Bytes, Pos, 0, false);
                        ret = _Printer.ReadPrinterData(ref Bytes, 1, ref BytesRead);
                    }
                    // Only the read's result and the first reply byte decide the outcome; the
                    // send's return value is replaced by the read's.
                    if (ret == 0 && Bytes[0] == CR)
                    {
                        _Retry = 0;
                        Bytes[0] = 0xff;        //nur notwendig für einmalig angepassten Bootloader
                        break;
                    }
                    else
                    {
                        ret = -99;
                        break;
                    }
                }
                else if (_LoaderVersion == 0x02)
                {
                    // The checksum is the XOR of the data bytes only, e.g. 0x12 and 0x34 give
                    // 0x26.
                    Bytes[Pos++] = bXORChksum;
                    if (_UseDispatcher)
                    {
                        _printerDispatcher.Printer.FlushReceiveBuffer();
                        ret = _printerDispatcher.SendPrinterData(ref Bytes, Pos, 0, false);
                        ret = _printerDispatcher.ReadPrinterData(ref Bytes, 1, ref BytesRead);
                    }
                    else
                    {
                        _Printer.FlushReceiveBuffer();
                        ret = _Printer.SendPrinterData(ref Bytes, Pos, 0, false);
                        ret = _Printer.ReadPrinterData(ref Bytes, 1, ref BytesRead);
                    }

                    if (ret == 0 && Bytes[0] == CR)
                    {
                        _Retry = 0;
                        Bytes[0] = 0xff;
                        break;
                    }
                    else if(ret != 0)
                    {
                        ret = -99;
                        break;
                    }
                    else
                    {
                        // A wrong reply byte resends the whole frame until the shared counter
                        // exceeds 5, then -4 is returned.
                        _Retry++;
                        if (_Retry <= 5)
                        {
                            Bytes[0] = 0xff;
                        }
                        else
                        {
                            ret = -4;
                            break;
                        }
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Sends the low 16 bits of an address with command 0x41; returns 0 on acknowledgement and
        /// -4 once the shared counter exceeds 5.
        /// </summary>
        private int SendAdress(uint addr)
        {
            byte[] Bytes = new byte[255];
            int ret = 0;
            byte bXORChksum = 0;

            // Senden der Addresse
            while (_LoaderRunning == true)
            {
                int BytesRead = 0;
                int Pos = 0;

                Bytes[Pos++] = 0x41;   
                // Example: 0x00012345 is sent as 0x23 then 0x45.
                Bytes[Pos++] = (byte)((addr >> 8) & 0xff);
                Bytes[Pos++] = (byte)((addr) & 0xff);
                
                // Version 2 appends the XOR of the two address bytes; for 0x23 and 0x45 the first
                // attempt sends 0x66.
                if (_LoaderVersion == 0x02)
                {
                    bXORChksum ^= Bytes[1];
                    bXORChksum ^= Bytes[2];
                    Bytes[Pos++] = bXORChksum;
                }

                if (_UseDispatcher)
                {
                    _printerDispatcher.Printer.FlushReceiveBuffer();
                    ret = _printerDispatcher.SendPrinterData(ref Bytes, Pos, 0, false);
                    ret = _printerDispatcher.ReadPrinterData(ref Bytes, 1, ref BytesRead);
                }
                else
                {
                    _Printer.FlushReceiveBuffer();
                    ret = _Printer.SendPrinterData(ref Bytes, Pos, 0, false);
                    ret = _Printer.ReadPrinterData(ref Bytes, 1, ref BytesRead);
                }
                // An acknowledgement resets the shared counter so the next step starts with full
                // retries.
                if (ret == 0 && Bytes[0] == CR)
                {
                    _Retry = 0;
                    break;
                }
                else
                {
                    _Retry++;
                    if (_Retry > 5)
                    {
                        ret = -4;
                        break;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Setzt die HiByte des zu schreibenden Speicherbereichs
        /// </summary>
        private int SendHAdress(uint addr)
        {
            // Sends bits 31 to 16 of an address with command 0x42; returns 0 on acknowledgement
            // and -3 once the shared counter exceeds 5.
            byte[] Bytes = new byte[255];
            int ret = 0;
            byte bXORChksum = 0;

            // Senden der Addresse
            while (_LoaderRunning == true)
            {
                int BytesRead = 0;
                int Pos = 0;

                Bytes[Pos++] = 0x42;   
                // Example: 0x80012345 is sent as 0x80 then 0x01, and for version 2 the first
                // attempt appends 0x81.
                Bytes[Pos++] = (byte)((addr >> 24) & 0xff);
                Bytes[Pos++] = (byte)((addr >> 16) & 0xff);

                if (_LoaderVersion == 0x02)
                {
                    bXORChksum ^= Bytes[1];
                    bXORChksum ^= Bytes[2];
                    Bytes[Pos++] = bXORChksum;
                }
                if (_UseDispatcher)
                {
                    _printerDispatcher.Printer.FlushReceiveBuffer();
                    ret = _printerDispatcher.SendPrinterData(ref Bytes, Pos, 0, false);
                    ret = _printerDispatcher.ReadPrinterData(ref Bytes, 1, ref BytesRead);
                }
                else
                {
                    _Printer.FlushReceiveBuffer();
                    ret = _Printer.SendPrinterData(ref Bytes, Pos, 0, false);
                    ret = _Printer.ReadPrinterData(ref Bytes, 1, ref BytesRead);
                }
                if (ret == 0 && Bytes[0] == CR)
                {
                    _Retry = 0;
                    break;
                }
                else
                {
                    _Retry++;
                    if (_Retry > 5)
                    {
                        // -3 distinguishes a failed high-address command from the low-address
                        // command's -4.
                        ret = -3;
                        break;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Sends the sync request 0x51 and waits for one reply byte; returns 0 when the converted
        /// reply contains "Q", -2 once the shared counter exceeds 5.
        /// </summary>
        private int SendSyncWithMCU()
        {
            byte[] Bytes = new byte[255];
            int ret = 0;

            // Empfangen der SYNC-Sequenz
            while (_LoaderRunning == true)
            {
                int BytesRead = 0;
                int Pos = 0;

                // Daten bytes
                Bytes[Pos] = 0x51;      // SYNC-Request
                Pos++;

                if (UseDispatcher)
                {
                    _printerDispatcher.Printer.FlushReceiveBuffer();
                    ret = PrinterDispatcher.SendPrinterData(ref Bytes, Pos, 0, false);
                    ret = PrinterDispatcher.ReadPrinterData(ref Bytes, 1, ref BytesRead);
                }
                else
                {
                    _Printer.FlushReceiveBuffer();
                    ret = _Printer.SendPrinterData(ref Bytes, Pos, 0, false);
                    ret = _Printer.ReadPrinterData(ref Bytes, 1, ref BytesRead);
                }

                // Exactly one byte is converted, whatever the read reported, and the text must
                // contain "Q" for the sync to count.
                string bytesAsString = StringUtils.ConvertDataToString(Bytes, 1, false);

                if (ret == 0 && bytesAsString.Contains("Q") == true)
                {
                    _Retry = 0;
                    break;
                }
                else
                {
                    _Retry++;
                    if (_Retry > 5)
                    {
                        ret = -2;
                        break;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Senden des Startkommandos für den Bootloader
        /// </summary>
        private int SendBootloaderStart()
        {
            // Sends ESC, '>', '<', '1' and reads up to 9 bytes; the bootloader is considered
            // started when the converted reply contains the expected banner text.
            int ret = 0;
            byte[] Bytes = new byte[255];

            // jetzt den Bootloader starten ...
            while (_LoaderRunning == true)
            {
                int Pos = 0;

                // Daten bytes
                Bytes[Pos] = ESCAPE;    // Escape
                Pos++;
                Bytes[Pos] = 0x3e;      // >
                Pos++;
                Bytes[Pos] = 0x3C;      // <
                Pos++;
                Bytes[Pos] = 0x31;      // 1
                Pos++;

                int BytesRead = 0;

                if (UseDispatcher)
                {
                    _printerDispatcher.Printer.FlushReceiveBuffer();
                    ret = PrinterDispatcher.SendPrinterData(ref Bytes, Pos, 0, false);
                    // Up to 9 bytes are requested so the whole banner can arrive in one read.
                    ret = PrinterDispatcher.ReadPrinterData(ref Bytes, 9, ref BytesRead);
                }
                else
                {
                    _Printer.FlushReceiveBuffer();
                    ret = _Printer.SendPrinterData(ref Bytes, Pos, 0, false);
                    ret = _Printer.ReadPrinterData(ref Bytes, 9, ref BytesRead);
                }

                // Only the bytes actually read are converted, so leftover buffer content does not
                // join the banner text.
                string bytesAsString = StringUtils.ConvertDataToString(Bytes, BytesRead, false);

                if (ret == 0 && bytesAsString.Contains("ANA-UBOOT") == true)
                {
                    _Retry = 0;
                    break;
                }
                else
                {
                    _Retry++;
                    if (_Retry > 5)
                    {
                        // After the retries run out, ErrorMessage is set as well, since this is
                        // the first step the user sees fail.
                        ret = -1;
                        _ErrorMessage = "FEHLER: ANA-U Bootloader kann nicht gestartet werden!";
                        break;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Prüft die Versionsnummer des Bootloaders
        /// </summary>
        private int SendCheckVersion()
        {
            // Sends 'V' (0x56), reads 2 bytes and sets _LoaderVersion to 1 or 2 depending on
            // whether the converted reply contains "01" or "02"; returns -1 when neither shows up
            // before the shared counter exceeds 5.
            int ret = 0;
            byte[] Bytes = new byte[255];

            while (_LoaderRunning == true)
            {
                int Pos = 0;

                // Daten bytes
                Bytes[Pos] = 0x56;      // V - Version
                Pos++;

                int BytesRead = 0;

                if (UseDispatcher)
                {
                    _printerDispatcher.Printer.FlushReceiveBuffer();
                    ret = PrinterDispatcher.SendPrinterData(ref Bytes, Pos, 0, false);
                    ret = PrinterDispatcher.ReadPrinterData(ref Bytes, 2, ref BytesRead);
                }
                else
                {
                    _Printer.FlushReceiveBuffer();
                    ret = _Printer.SendPrinterData(ref Bytes, Pos, 0, false);
                    ret = _Printer.ReadPrinterData(ref Bytes, 2, ref BytesRead);
                }

                string bytesAsString = StringUtils.ConvertDataToString(Bytes, BytesRead, false);

                // "01" is tested first, so a reply containing both strings selects version 1.
                if (ret == 0 && bytesAsString.Contains("01") == true)
                {
                    _Retry = 0;
                    _LoaderVersion = 0x01;
                    break;
                }
                else if (bytesAsString.Contains("02"))
                {
                    _Retry = 0;
                    _LoaderVersion = 0x02;
                    break;
                }
                else
                {
                    _Retry++;
                    if (_Retry > 5)
                    {
                        // no version known: the loader cannot go on
                        ret = -1;
                        break;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Beenden des UC3-Bootloaders => Bootloadersprung
        /// </summary>
        private int SendBootloaderExit()
        {
            // Sends 'E' (0x45) so the bootloader leaves and starts the program; returns 0 on
            // acknowledgement and -2 once the shared counter exceeds 5.
            int ret = 0;
            byte[] Bytes = new byte[255];

            // jetzt den Bootloader verlassen ...
            while (_LoaderRunning == true)
            {
                // Sende Programm starten für Bootloader
                int Pos = 0;

                // Daten bytes
                Bytes[Pos] = 0x45;      // E-Exit
                Pos++;
                int BytesRead = 0;

                if (UseDispatcher)
                {
                     _printerDispatcher.Printer.FlushReceiveBuffer();
                    ret = PrinterDispatcher.SendPrinterData(ref Bytes, Pos, 0, false);
                    // über USB wird keine Antwort gelesen
                    if (!_Printer.ComPort.Port.Contains("USB"))
                    {
                        // Any other port waits for the usual one-byte CR acknowledgement.
                        ret = PrinterDispatcher.ReadPrinterData(ref Bytes, 1, ref BytesRead);
                    }
                    else
                    {
                        Bytes[0] = CR;
                        BytesRead = 1;
                    }
                   
                }
                else
                {
                    _Printer.FlushReceiveBuffer();
                    ret = _Printer.SendPrinterData(ref Bytes, Pos, 0, false);
                    // über USB wird keine Antwort gelesen
                    if (!_Printer.ComPort.Port.Contains("USB"))
                    {
                        ret = _Printer.ReadPrinterData(ref Bytes, 1, ref BytesRead);
                    }
                    else
                    {
                        Bytes[0] = CR;
                        BytesRead = 1;
                    }
                }

                if (ret == 0 && Bytes[0] == CR)
                {
                    _Retry = 0;
                    break;
                }
                else
                {
                    _Retry++;
                    if (_Retry > 5)
                    {
                        ret = -2;
                        break;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Sendet die Bootloader-Ende-Sequenz (Abstossen und Reboot)
        /// </summary>
        /// <param name="Retries">Abbruch nach Anzahl von Anzahl Versuchen</param>
        private int SendBootloaderCancel(int Retries)
        {
            // Sends 'X' (0x58) until acknowledged or until the shared counter exceeds Retries,
            // then -2.
            int ret = 0;
            byte[] Bytes = new byte[255];

            // Unlike the other steps this loop does not test _LoaderRunning, so the cancel is
            // still sent after a user abort.
            while (true)
            {
                // Sende Abbruch für den Bootloader
                int Pos = 0;

                // Daten bytes
                Bytes[Pos] = 0x58;      // X-
                Pos++;
                int BytesRead = 0;

                if (UseDispatcher)
                {
                    _printerDispatcher.Printer.FlushReceiveBuffer();
                    ret = PrinterDispatcher.SendPrinterData(ref Bytes, Pos, 0, false);
                    ret = PrinterDispatcher.ReadPrinterData(ref Bytes, 1, ref BytesRead);
                }
                else
                {
                    _Printer.FlushReceiveBuffer();
                    ret = _Printer.SendPrinterData(ref Bytes, Pos, 0, false);
                    ret = _Printer.ReadPrinterData(ref Bytes, 1, ref BytesRead);
                }

                if (ret == 0 && Bytes[0] == CR)
                {
                    _Retry = 0;
                    break;
                }
                else
                {
                    _Retry++;
                    // The limit is compared with the shared counter, so leftover failures from an
                    // earlier step shorten the number of attempts.
                    if (_Retry > Retries)
                    {
                        ret = -2;
                        break;
                    }
                }
            };

            return ret;
        }

        /// <summary>
        /// Runs synchronously on the caller's thread: reboots the printer, starts the bootloader,
        /// syncs, reads the version and cancels again; returns 0 with Version set, -1 if the reboot
        /// or a protocol step fails, or -99 if the final cancel fails.
        /// </summary>
        public int CheckVersionOfRomLoader(ref String Version)
        {
            int ret = 0;

            // Version stays empty on any failure, so callers can test it as well as the return
            // value.
            Version = "";
           
            // The send loops run only while this flag is set; Start is not called here, so _Retry
            // keeps its previous value.
            _LoaderRunning = true;

            //Drucker neu starten
            if (_UseDispatcher)
            {
                ret = _printerDispatcher.PrinterReboot();
            }
            else
            {
                ret = _Printer.PrinterReboot();
            }
            // One second is allowed for the reboot before the start sequence is sent.
            Thread.Sleep(1000);

            // Bootloader starten 
            if (ret == 0)
            {
                ret = SendBootloaderStart();
                if (ret != 0)
                {
                    ret = -1;
                }
            }
          
            // MCU synchronisieren
            if (ret == 0)
            {
                ret = SendSyncWithMCU();
                if (ret != 0)
                {
                    ret = -1;
                }
            }

            // Bootloader-Version prüfen
            if (ret == 0)
            {
                ret = SendCheckVersion();
                if (ret != 0)
                {
                    ret = -1;
                }
                else
                {
                    if (_LoaderRunning)
                    {
                        // The version is formatted with two digits, e.g. 2 becomes "V02".
                        Version = "V" + _LoaderVersion.ToString("D2");
                    }
                }
            }

            // Update verlassen
            if (ret == 0)
            {
                // The cancel command makes the device leave the bootloader again, with up to 3
                // failures allowed by the shared counter.
                ret = SendBootloaderCancel(3);
                if (ret != 0)
                {
                    ret = -99;
                }
            }

            // Cleared at the end so later calls to the send loops cannot run until a new Start or
            // version check sets the flag again.
            _LoaderRunning = false;

            return ret;
        }
    }
}
