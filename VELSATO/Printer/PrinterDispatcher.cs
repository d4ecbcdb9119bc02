using System;
using System.Linq;
using VELSATO.Printer;

namespace VELSATO.Printer
{
    /// <summary>
    /// data dispatcher class for printer communication
    /// </summary>
    class PrinterDispatcher
    {
        /// <summary>
        /// Printer communication type
        /// </summary>
        public enum PrinterType { UNKNOWN, SMART, CXone, MARS, EasyPrinter };

        /// <summary>
        /// Wraps one BasicPrinter chosen through Type and forwards every call to it. Every
        /// forwarding method returns -1 without sending anything while no printer object exists,
        /// that is, until Type has been set to a value that creates one.
        /// </summary>
        private BasicPrinter printer;

        private PrinterType _printerType;
        /// <summary>
        /// gets or sets printer communication type
        /// </summary>
        public PrinterType Type
        {
            get { return _printerType; }
            set 
            {
                // Assigning the current type again does nothing, so the existing object and its
                // subscription stay as they are.
                if (_printerType != value)
                {
                    if (printer != null)
                    {
                        // Detaching before the swap stops the outgoing object from raising
                        // MsgEvent through this dispatcher. It also keeps an object that stays
                        // from being subscribed twice.
                        printer.MessageEvent -= DeliverMessage;
                    }
                    _printerType = value; 

                    switch (_printerType)
                    {
                        // Only EasyPrinter creates a new object. For every other type the previous
                        // object, if any, stays assigned and is subscribed again below, while Type
                        // already reports the new value.
                        case PrinterType.EasyPrinter :
                            printer = new EasyPrinterComm();
                            break;
                    } 
                    if (printer != null)
                    {
                        printer.MessageEvent += DeliverMessage;
                    }
                }
            }
        }

        /// <summary>
        /// gets printer communication class (derived from class BasicPrinter)
        /// </summary>
        public BasicPrinter Printer {get { return printer; }}

        private VELSATO.Interface.BasicInterface _comPort;
        /// <summary>
        /// gets or sets communication interface object
        /// </summary>
        public VELSATO.Interface.BasicInterface ComPort
        {
            get { return _comPort; }
            set
            {
                _comPort = value;
                // Commands run in synchronous mode, so the interface is switched before the
                // printer receives it. Type must already have created a printer: with printer
                // still null, the last assignment throws after _comPort has been stored.
                _comPort.Asyncron = false;
                printer.ComPort = _comPort;
            }
        }

        public event PrinterMessageEventHandler MsgEvent;

        /// <summary>
        /// Passes printer messages on with their sender unchanged. If no one has subscribed, they
        /// are dropped.
        /// </summary>
        private void DeliverMessage(object sender, PrinterMessageEventArgs e)
        {
            if (MsgEvent != null)
            {
                MsgEvent(sender, e);
            }
        }

        /// <summary>
        /// class constructor
        /// </summary>
        public PrinterDispatcher()
        {
        }

        /// <summary>
        /// class destructor
        /// </summary>
        ~PrinterDispatcher()
        {
            // The finalizer only detaches the handler and does not close the printer connection.
            if (printer != null)
            {
                printer.MessageEvent -= DeliverMessage;
            }
        }

        /// <summary>
        /// gets communication string (raw internal data) for communication debugging
        /// </summary>
        /// <returns></returns>
        protected string GetComString()
        {
            // Returns an empty string rather than null when there is no printer.
            if (printer == null) return "";
            return printer.ComString;
        }

        /// <summary>
        /// open printer communication
        /// </summary>
        /// <returns>0 = OK, < 0 = error</returns>
        public int Open()
        {
            if (printer == null) return -1;
            return printer.Open();
        }

        /// <summary>
        /// close printer communication
        /// </summary>
        /// <returns>0 = OK, < 0 = error</returns>
        public int Close()
        {
            if (printer == null) return -1;
            return printer.Close();
        }

        /// <summary>
        /// gets firmware version as string
        /// </summary>
        /// <returns>0 = OK, < 0 = error</returns>
        public int GetFirmware()
        {
            // The overloads without a ref argument run the same command and discard the value
            // read.
            string strVersion = "";
            if (printer == null) return -1;
            return printer.GetFirmware(ref strVersion);
        }

        /// <summary>
        /// gets firmware version as string
        /// </summary>
        /// <param name="Version">referenced string to receive version info</param>
        /// <returns>0 = OK, <0 = error</returns>
        public int GetFirmware(ref string Version)
        {
            if (printer == null) return -1;
            return printer.GetFirmware(ref Version);
        }

        /// <summary>
        /// cancel card feed. forbid card move from front or back slot
        /// </summary>
        /// <returns>0 = OK, < 0 = error</returns>
        public int DisableFeed()
        {
            if (printer == null) return -1;
            return printer.DisableFeed();
        }

        /// <summary>
        /// move card in a default distance from front to print position
        /// </summary>
        /// <returns>0 = OK, < 0 = error</returns>
        public int FeedCardFromFrontSlot()
        {
            if (printer == null) return -1;
            return printer.FeedCardFromFrontSlot();
        }

        /// <summary>
        /// move card in a default distance from back to print position
        /// </summary>
        /// <returns>0 = OK, < 0 = error</returns>
        public int FeedCardFromHopper()
        {
            if (printer == null) return -1;
            return printer.FeedCardFromHopper();
        }

        /// <summary>
        /// abort card feed
        /// </summary>
        /// <returns>0 = OK, < 0 = error</returns>
        public int AbortFeed()
        {
            if (printer == null) return -1;
            return printer.AbortFeed();
        }

        /// <summary>
        /// ejects card in a default distance from print to output position
        /// </summary>
        /// <returns>0 = OK, < 0 = error</returns>
        public int ExitCard()
        {
            if (printer == null) return -1;
            return printer.ExitCard();
        }

        /// <summary>
        /// start printing on card at print position
        /// </summary>
        /// <returns>0 = OK, < 0 = error</returns>
        public int PrintCard()
        {
            if (printer == null) return -1;
            return printer.PrintCard();
        }

        /// <summary>
        /// read RF id card
        /// </summary>
        /// <param name="Data">referenced string to receive data</param>
        /// <returns>0 = OK, < 0 = error</returns>
        public int ReadRfidCardNumber(ref string Data)
        {
            if (printer == null) return -1;
            return printer.ReadRfidCardNumber(ref Data);
        }

        /// <summary>
        /// read RF id card data
        /// </summary>
        /// <param name="Data">referenced string to receive data</param>
        /// <returns>0 = OK, < 0 = error</returns>
        public int ReadRfidCardData(ref string Data)
        {
            if (printer == null) return -1;
            return printer.ReadRfidCardData(ref Data);
        }

        /// <summary>
        /// reads magnet tracks 1,2,3 data of block # (Usecase = 1 for block 0 ...) 
        /// </summary>
        /// <param name="Type">type of track MagnetTrack1 MagnetTrack2 or MagnetTrack3</param>
        /// <param name="Data">returned data</param>
        /// <returns></returns>
        public int ReadMagnetData(MagnetTrack Type, ref string Data)
        {
            if (printer == null) return -1;
            return printer.ReadMagnetData(Type, ref Data);
        }

        /// <summary>
        /// start card direction change detection after twisting the output card 
        /// the returned value is a string with 3 chars
        /// first char specifies x motion detection second the y motion detection and the third the rotation detection
        /// values '0' - no change since last call
        ///        '1' - change detected since last call
        /// </summary>
        /// <returns>0 = OK, < 0 = error</returns>
        public int ResetDirectionDetection()
        {
            if (printer == null) return -1;
            return printer.ResetDirectionDetection();
        }

        /// <summary>
        /// start read direction changes 
        /// </summary>
        /// <returns>0 = OK, <0 = error</returns>
        public int ReadDirectionDetection()
        {
            // The direction string read here is discarded.
            string strDirection = "";

            if (printer == null) return -1;
            return printer.ReadDirectionDetection(ref strDirection);
        }

        /// <summary>
        /// start read direction changes 
        /// </summary>
        /// <param name="Data">string referenced string receives the data</param>
        /// <returns>0 = OK, <0 = error</returns>
        public int ReadDirectionDetection(ref string Data)
        {
            if (printer == null) return -1;
            return printer.ReadDirectionDetection(ref Data);
        }
        /// <summary>
        /// get printer state
        /// </summary>
        /// <returns>0 = OK, < 0 = error</returns>
        public int PrinterState()
        {
            // The state byte read here is discarded, and only the result code is returned.
            byte bState = 0;
            if (printer == null) return -1;
            return printer.PrinterState(ref bState);
        }
        /// <summary>
        /// get printer state
        /// </summary>
        /// <param name="State">returned state</param>
        /// <returns>0 = OK, < 0 = error</returns>
        public int PrinterState(ref byte State)
        {
            if (printer == null) return -1;
            return printer.PrinterState(ref State);
        }

        /// <summary>
        /// reset printer command level 1
        /// </summary>
        /// <returns>0 = OK, < 0 = error</returns>
        public int PrinterReset1()
        {
            if (printer == null) return -1;
            return printer.PrinterReset1();
        }

        /// <summary>
        /// reset printer command level 2
        /// </summary>
        /// <returns>0 = OK, < 0 = error</returns>
        public int PrinterReset2()
        {
            if (printer == null) return -1;
            return printer.PrinterReset2();
        }

        /// <summary>
        /// reset printer command level 3
        /// </summary>
        /// <returns>0 = OK, < 0 = error</returns>
        public int PrinterReset3()
        {
            if (printer == null) return -1;
            // The null check comes first, so a missing printer still yields -1. For CXone the
            // reset is not sent. Subscribers get an info message with code -4, while the caller
            // gets -3.
            if (_printerType == PrinterType.CXone)
            {
                DoCmdNotSupported();
                return -3;
            }
            return printer.PrinterReset3();
        }

        /// <summary>
        /// reboot printer
        /// </summary>
        /// <returns>0 = OK, < 0 = error</returns>
        public int PrinterReboot()
        {
            if (printer == null) return -1;
            return printer.PrinterReboot();
        }

        /// <summary>
        /// move card forward in step mode 0.125mm
        /// </summary>
        /// <param name="Steps">number of mm/8 steps</param>
        /// <returns>0 = OK, < 0 = error</returns>
        public int MoveCardForward(int Steps)
        {
            if (printer == null) return -1;
            return printer.MoveCardForward(Steps);
        }

        /// <summary>
        /// move card backward in step mode 0.125mm
        /// </summary>
        /// <param name="Steps">number of mm/8 steps</param>
        /// <returns>0 = OK, < 0 = error</returns>
        public int MoveCardBackward(int Steps)
        {
            if (printer == null) return -1;
            return printer.MoveCardBackward(Steps);
        }

        /// <summary>
        /// set factory card print position offset
        /// </summary>
        /// <param name="Value">offset of 0.1mm</param>
        /// <returns>0 = OK, < 0 = error</returns>
        public int SetFactoryCardPositionOffset(int Value)
        {
            if (printer == null) return -1;
            return printer.SetFactoryCardPositionOffset(Value);
        }

        /// <summary>
        /// get factory card print position offset
        /// </summary>
        /// <param name="Value">returned offset of 0.1mm</param>
        /// <returns>0 = OK, < 0 = error</returns>
        public int GetFactoryCardPositionOffset(ref int Value)
        {
            if (printer == null) return -1;
            return printer.GetFactoryCardPositionOffset(ref Value);
        }

        /// <summary>
        /// set print energy
        /// </summary>
        /// <param name="Value">value between 0 - 63</param>
        /// <returns>0 = OK, < 0 = error</returns>
        public int SetPrintEnergy(int Value)
        {
            if (printer == null) return -1;
            return printer.SetPrintEnergy(Value);
        }

        /// <summary>
        /// get print energy
        /// </summary>
        /// <param name="Value">returned value between 0 - 63</param>
        /// <returns>0 = OK, < 0 = error</returns>
        public int GetPrintEnergy(ref int Value)
        {
            if (printer == null) return -1;
            return printer.GetPrintEnergy(ref Value);
        }

        /// <summary>
        /// set factory print energy
        /// </summary>
        /// <param name="Value">value between 0 - 63</param>
        /// <returns>0 = OK, < 0 = error</returns>
        public int SetFactoryPrintEnergy(int Value)
        {
            if (printer == null) return -1;
            return printer.SetFactoryPrintEnergy(Value);
        }

        /// <summary>
        /// get factory print energy
        /// </summary>
        /// <param name="Value">returned value between 0 - 63</param>
        /// <returns>0 = OK, < 0 = error</returns>
        public int GetFactoryPrintEnergy(ref int Value)
        {
            if (printer == null) return -1;
            return printer.GetFactoryPrintEnergy(ref Value);
        }

        /// <summary>
        /// set temporary print energy
        /// </summary>
        /// <param name="Value">value between 0 - 63</param>
        /// <returns>0 = OK, < 0 = error</returns>
        public int SetTemporaryPrintEnergy(int Value)
        {
            if (printer == null) return -1;
            return printer.SetTemporaryPrintEnergy(Value);
        }

        /// <summary>
        /// set support of chip reader type
        /// </summary>
        /// <param name="Value">value between 0 - 15 for 4 chip reader types</param>
        /// <returns>0 = OK, < 0 = error</returns>
        public int SetChipreaderType(byte Value)
        {
            if (printer == null) return -1;
            return printer.SetChipreaderType(Value);
        }

        /// <summary>
        /// get support of chip reader type
        /// </summary>
        /// <param name="Value">value between 0 - 15 for 4 chip reader types</param>
        /// <returns>0 = OK, < 0 = error</returns>
        public int GetChipreaderType(ref byte Value)
        {
            if (printer == null) return -1;
            return printer.GetChipreaderType(ref Value);
        }

        /// <summary>
        /// set bit coded definition for printer configuration bits 1 - 8 see documentation
        /// </summary>
        /// <param name="Value">value between 0 - 255</param>
        /// <returns>0 = OK, < 0 = error</returns>
        public int SetPrinterDefinitionBits(byte Value)
        {
            if (printer == null) return -1;
            return printer.SetPrinterDefinitionBits(Value);
        }

        /// <summary>
        /// get bit coded definition for printer configuration bits 1 - 8 see documentation
        /// </summary>
        /// <param name="Value">value between 0 - 255</param>
        /// <returns>0 = OK, < 0 = error</returns>
        public int GetPrinterDefinitionBits(ref byte Value)
        {
            if (printer == null) return -1;
            return printer.GetPrinterDefinitionBits(ref Value);
        }

        /// <summary>
        /// set bit coded definition for printer configuration extension bits 1 - 8 see documentation
        /// </summary>
        /// <param name="Value">value between 0 - 255</param>
        /// <returns>0 = OK, < 0 = error</returns>
        public int SetPrinterDefinitionBitsExt(byte Value)
        {
            if (printer == null) return -1;
            return printer.SetPrinterDefinitionBitsExt(Value);
        }

        /// <summary>
        /// get bit coded definition for printer configuration extensio bits 1 - 8 see documentation
        /// </summary>
        /// <param name="Value">value between 0 - 255</param>
        /// <returns>0 = OK, < 0 = error</returns>
        public int GetPrinterDefinitionBitsExt(ref byte Value)
        {
            if (printer == null) return -1;
            return printer.GetPrinterDefinitionBitsExt(ref Value);
        }

        /// <summary>
        /// set printer position calibration value
        /// </summary>
        /// <param name="Value">value between -100 bis 100, unit = 0.1mm</param>
        /// <returns>0 = OK, < 0 = error</returns>
        public int SetPrinterPositionCorrection(int Value)
        {
            if (printer == null) return -1;
            return printer.SetPrinterPositionCorrection(Value);
        }

        /// <summary>
        /// get printer position calibration value
        /// </summary>
        /// <param name="Value">value between -100 bis 100, unit = 0.1mm</param>
        /// <returns>0 = OK, < 0 = error</returns>
        public int GetPrinterPositionCorrection(ref int Value)
        {
            if (printer == null) return -1;
            return printer.GetPrinterPositionCorrection(ref Value);
        }

        /// <summary>
        /// set printer serial number
        /// </summary>
        /// <param name="SerialNumber10Digit">string with 10 decimal chars</param>
        /// <returns></returns>
        public int SetPrinterSerialNumber(string SerialNumber10Digit)
        {
            if (printer == null) return -1;
            return printer.SetPrinterSerialNumber(SerialNumber10Digit);
        }

        /// <summary>
        /// get printer serail number
        /// </summary>
        /// <param name="SerialNumber10Digit">string with 10 decimal chars</param>
        /// <returns></returns>
        public int GetPrinterSerialNumber(ref string SerialNumber10Digit)
        {
            if (printer == null) return -1;
            return printer.GetPrinterSerialNumber(ref SerialNumber10Digit);
        }

        /// <summary>
        /// set printer mac number
        /// </summary>
        /// <param name="MacNumber12Digit">string with 12 hex letters</param>
        /// <returns></returns>
        public int SetPrinterMAC(string MacNumber12Digit)
        {
            if (printer == null) return -1;
            return printer.SetPrinterMAC(MacNumber12Digit);
        }

        /// <summary>
        /// get printer mac number
        /// </summary>
        /// <param name="MacNumber12Digit">string with 12 hex letters</param>
        /// <returns></returns>
        public int GetPrinterMAC(ref string MacNumber12Digit)
        {
            if (printer == null) return -1;
            return printer.GetPrinterMAC(ref MacNumber12Digit);
        }

        /// <summary>
        /// set printer IP
        /// </summary>
        /// <param name="IPString">IP as decimal string in format xxx.xxx.xxx.xxx</param>
        /// <returns></returns>
        public int SetPrinterIP(string IPString)
        {
            if (printer == null) return -1;
            return printer.SetPrinterIP(IPString);
        }

        /// <summary>
        /// get printer IP
        /// </summary>
        /// <param name="IPString">IP as decimal string in format xxx.xxx.xxx.xxx</param>
        /// <returns></returns>
        public int GetPrinterIP(ref string IPString)
        {
            if (printer == null) return -1;
            return printer.GetPrinterIP(ref IPString);
        }

        /// <summary>
        /// set printer subnetmask
        /// </summary>
        /// <param name="SubnetMask">subnetmask as decimal string in format xxx.xxx.xxx.xxx</param>
        /// <returns></returns>
        public int SetPrinterSubnetMask(string SubnetMask)
        {
            if (printer == null) return -1;
            return printer.SetPrinterSubnetMask(SubnetMask);
        }

        /// <summary>
        /// get printer subnetmaks
        /// </summary>
        /// <param name="SubnetMask">subnetmask as decimal string in format xxx.xxx.xxx.xxx</param>
        /// <returns></returns>
        public int GetPrinterSubnetMask(ref string SubnetMask)
        {
            if (printer == null) return -1;
            return printer.GetPrinterSubnetMask(ref SubnetMask);
        }

        /// <summary>
        /// sends oversize ascii data to printer
        /// </summary>
        /// <param name="bData">referenced data</param>
        /// <param name="iLen">data length</param>
        /// <param name="StartToPrint">if = true start printing after received data otherwise do not start printing</param>
        /// <returns>bytes send if OK otherwise an error (error with negativ value)</returns>
        public int SendPrinterData(ref byte[] bData, int iLen, bool StartToPrint = false)
        {
            // This overload is chosen with a bool third argument or none at all. An int third
            // argument selects the overload that takes a receive length.
            if (printer == null) return -1;
            return printer.SendPrinterData(ref bData, iLen, StartToPrint);
        }

        /// <summary>
        /// sends oversize ascii data to printer
        /// </summary>
        /// <param name="bData">referenced data</param>
        /// <param name="iLen">data length</param>
        /// <param name="iRecLen">receive length</param>
        /// <param name="StartToPrint">if = true start printing after received data otherwise do not start printing</param>
        /// <returns>bytes send if OK otherwise an error (error with negativ value)</returns>
        public virtual int SendPrinterData(ref byte[] bData, int iLen, int iRecLen, bool StartToPrint = false)
        {
            if (printer == null) return -1;
            return printer.SendPrinterData(ref bData, iLen, iRecLen, StartToPrint);
        }

        /// <summary>
        /// reads data from printer, parameters must be set up before
        /// </summary>
        /// <param name="bData">referenced data</param>  
        /// <param name="iLen">data length</param>
        /// <param name="iRecLen">receive length</param>
        /// <returns>bytes received if OK otherwise an error (error with negativ value)</returns>
        public virtual int ReadPrinterData(ref byte[] bData, int iLen, ref int iRecLen)
        {
            // iRecLen is passed by reference, so the printer object can update it.
            if (printer == null) return -1;
            return printer.ReadPrinterData(ref bData, iLen, ref iRecLen);
        }

        /// <summary>
        /// read build string from printer
        /// </summary>
        /// <returns></returns>
        public virtual int ReadBuildString()
        {
            if (printer == null) return -1;
            return printer.ReadBuildString();
        }

        /// <summary>
        /// internal feedback on unsupported commands
        /// </summary>
        private void DoCmdNotSupported()
        {
            // Raised with the dispatcher as sender, whereas forwarded messages keep the sender the
            // printer supplied.
            if (MsgEvent != null)
            {
                MsgEvent(this, new PrinterMessageEventArgs(PrinterMessageEventArgs.PrinterMessageType.msgInfo,
                                                          "Printercommand not supported!", null, 0, -4));
            }
        }

        /// <summary>
        /// reads an AD converter value of a channel
        /// </summary>
        /// <param name="Value">returned value</param>
        /// <param name="Channel">channel number</param>
        /// <returns>0 = OK, < 0 = error</returns>
        public virtual int GetAdValue(ref int Value, int Channel)
        {
            if (printer == null) return -1;
            return printer.GetAdValue(ref Value, Channel);
        }
    }
}
