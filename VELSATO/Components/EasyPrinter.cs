using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace VELSATO.Components
{
    /// <summary>
    /// This component is helping to use all functions of the card printer incl. printer, card control and card tracking.
    /// Please take attention all methodes returns back a value with error details. If the value is lower than 0 then the function wasn't successful.
    /// If the return value is greater 0 then the printer is asking for a following but optional procedure.
    /// </summary>
    public class EasyPrinter : System.ComponentModel.Component
    {
        #region definitions

        // Define Object
        private System.ComponentModel.IContainer components;
        private VELSATO.Interface.BasicInterface _Port;
        private VELSATO.Printer.EasyPrinterComm _Printer;
        private VELSATO.Printer.AVRBootLoaderTask _Loader;
        /// <summary>
        /// The last non-negative percentage reported by the loader, reused in the failure event.
        /// </summary>
        private short _LastProgress;

        // Printer commands
        private enum CommandType
        {
            UnknownCommand = 0,
            EnablePrinter = 1,
        }

        // Printer errors
        public enum PrinterError
        {
            NO_ERROR = 0,
            ERROR_UNKNOWN = -1,
            ERROR_PORT_NOT_OPEN = -2,
            ERROR_PORT_NOT_AVAILABLE = -3,
            ERROR_PORT_ALREADY_OPEN = -4,
            ERROR_MAGNET_DATA = -5,
            ERROR_BOOTLADER = -6,
        }

        public const short ERR_OK = (short)PrinterError.NO_ERROR;

        public enum PrinterStateBits
        {
            CARD_IN_PRINTER = VELSATO.Printer.BasicPrinter.CXM_CARD_IN_PRINT_POS,
        }

        public enum PrinterFont
        {
            Small = 0,
            SmallDoubleWidth = 1,
            SmallDoubleHeight = 2,
            SmallDoubleAll = 3,
            Medium = 4,
            MediumDoubleWidth = 5,
            MediumDoubleHeight = 6,
            MediumDoubleAll = 7,
            Large = 8,
            LargeDoubleWidth = 9,
            LargeDoubleHeight = 10,
            LargeDoubleAll = 11,
            FNT_HELMV18U = Small,
            FNT_HELMV35U = Medium,
            FNT_DEVICEW48 = Large,
        }

        /// <summary>
        /// Declared as long. MapDitherAlgos compares by name, so the numeric width does not reach
        /// the printer layer.
        /// </summary>
        public enum Ditheringalgorithms : long
        {
            None = 0,
            FloydSteinberg = 1,
            Stucki = 2,
            DA_NONE = None,
            DA_FLOYD_STEINBERG = FloydSteinberg,
            DA_STUCKI = Stucki,
        }

        public enum MagnetTracks
        {
            JISII = 0,
            TRACK_ALL = JISII,
        }
        #endregion

        /// <summary>
        /// Event definitions
        /// </summary>
        public class PrinterLoaderEventArgs
        {
            /// <summary>
            /// Set by this class to NO_ERROR during progress and to ERROR_BOOTLADER when the loader
            /// reports a failure.
            /// </summary>
            private short _ErrorNumber;
            public short ErrorNumber
            {
                get
                {
                    return _ErrorNumber;
                }
                set
                {
                    _ErrorNumber = value;
                }
            }
            
            private short _ProgressInPercent;
            public short ProgressInPercent
            {
                get
                {
                    return _ProgressInPercent;
                }
                set
                {
                    _ProgressInPercent = value;
                }
            }

            public PrinterLoaderEventArgs(short ProgressInPercent, short ErrorNumber)
            {
                _ProgressInPercent = ProgressInPercent;
                _ErrorNumber = ErrorNumber;
            }
        }
        /// <summary>
        /// Raised from Loader_ProgressChanged during LoadFirmware. The arguments carry a 0–100
        /// percentage and an error code.
        /// </summary>
        public delegate void PrinterLoaderEventHandler(object sender, EasyPrinter.PrinterLoaderEventArgs e);
        public event PrinterLoaderEventHandler LoaderEvent;

        /// <summary>
        /// Public methodes
        /// </summary>
        #region Public methodes

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // An open printer port is closed, and contained components are disposed, only on an
            // explicit Dispose, not from the finalizer.
            if (disposing)
            {
                ClosePrinter();
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        #endregion

        public EasyPrinter()
        {
            InitializeComponent();
            InitializeData();
        }

        public EasyPrinter(System.ComponentModel.IContainer container)
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);

            InitializeComponent();
            InitializeData();
        }

        ~EasyPrinter()
        {
            // The finalizer closes a port that is still open. After that it only drops references.
            if (_Port != null)
            {
                if (_Port.IsOpen == true)
                {
                    _Port.ClosePort();
                }
                _Port = null;
            }
            if (_Printer != null)
            {
                _Printer = null;
            }
            if (_Loader != null)
            {
                _Loader = null;
            }
        }

        /// <summary>
        /// Open the printer port. The printer port can be a serial, USB or Windriver CNU interface.
        /// </summary>
        /// <param name="PortName">
        /// Search first for COMx, then for USBx. USBx is available since version 1.2.0.3.
        /// </param>
        /// <returns>
        /// If anything fails, it returns a negative number.
        /// Otherwise it's returning an zero as a return value.
        /// </returns>
        public short OpenPrinter(string PortName)
        {
            short RetCode = (short)PrinterError.NO_ERROR;

            // A different port name drops and closes the current port so a new one is created
            // below. The same name reuses the existing port object.
            if (_Port != null)
            {
                if (_Port.Port != PortName)
                {
                    ReleasePort();
                }
            }

            // Create specific port
            if (PortName.Contains("COM") == true)
            {
                if (_Port == null)
                {
                    // The Create methods assign _Port themselves. Their return value only reports
                    // whether construction threw.
                    RetCode = CreateComPort(PortName);
                }
               // An already open port is left as is. RetCode then keeps the value set above, and
               // the printer's port binding is not touched.
               if (_Port.IsOpen == false)
                {
                    if (_Port.OpenPort() == 0)
                    {
                        RetCode = (short)PrinterError.NO_ERROR;
                        // The communication object is bound to the port only after it opened
                        // successfully. Commands then go over this link.
                        _Printer.ComPort = _Port;
                        _Printer.WaitForAnswer = true;
                    }
                    else
                    {
                        RetCode = (short)PrinterError.ERROR_PORT_NOT_OPEN;
                    }
                }
            }
            else if (PortName.Contains("USB") == true)
            {
                if (_Port == null)
                {
                    RetCode = CreateUsbPort(PortName);
                }
                if (_Port.IsOpen == false)
                {
                    if (_Port.OpenPort() == 0)
                    {
                        RetCode = (short)PrinterError.NO_ERROR;
                        _Printer.ComPort = _Port;
                        _Printer.WaitForAnswer = true;
                    }
                    else
                    {
                        RetCode = (short)PrinterError.ERROR_PORT_NOT_OPEN;
                    }
                }
            }
            else
            {
                // Open Windriver or TCP
                List<string> printers = VELSATO.Interface.WindriverInterface.GetInstalledPrinters(true);
                // A name that matches an installed driver printer uses the driver link. Any other
                // name is treated as a TCP address.
                if (printers.Contains(PortName) == true)
                {
                    if (_Port == null)
                    {
                        RetCode = CreateWinDrvPort(PortName);
                    }
                    if (_Port.IsOpen == false)
                    {
                        if (_Port.OpenPort() == 0)
                        {
                            RetCode = (short)PrinterError.NO_ERROR;
                            _Printer.ComPort = _Port;
                            _Printer.WaitForAnswer = true;
                        }
                        else
                        {
                            RetCode = (short)PrinterError.ERROR_PORT_NOT_OPEN;
                        }
                    }
                }
                else
                {
                    if (_Port == null)
                    {
                        RetCode = CreateIpPort(PortName);
                    }
                    if (_Port.IsOpen == false)
                    {
                        if (_Port.OpenPort() == 0)
                        {
                            RetCode = (short)PrinterError.NO_ERROR;
                            _Printer.ComPort = _Port;
                            _Printer.WaitForAnswer = true;
                        }
                        else
                        {
                            RetCode = (short)PrinterError.ERROR_PORT_NOT_OPEN;
                        }
                    }
                }
            }
            return RetCode;
        }

        /// <summary>
        /// Close the printer port. The printer port can be a serial or CNU interface.
        /// </summary>
        public void ClosePrinter()
        {
            // Calling this without an open port does nothing.
            if (_Port != null)
            {
                ReleasePort();
            }
        }

        /// <summary>
        /// Determine the firmware version currently running on the printer.
        /// </summary>
        /// <param name="Firmwareversion">
        /// Returns the firmware version
        /// </param>
        /// <returns>
        /// If anything fails, it returns a negative number.
        /// Otherwise it's returning an zero as a return value.
        /// </returns>
        public short GetFirmware(ref string Firmwareversion)
        {
            short RetCode = (short)PrinterError.NO_ERROR;

            if (CheckBeforeCommand(CommandType.UnknownCommand, null) != (int)PrinterError.NO_ERROR)
            {
                RetCode = (short)PrinterError.ERROR_UNKNOWN;
            }
            else if (PrinterReady() == true)
            {
                RetCode = (short)_Printer.GetFirmware(ref Firmwareversion);
            }
            else
            {
                RetCode = (short)PrinterError.ERROR_PORT_NOT_OPEN;
            }
            return RetCode;
        }

        /// <summary>
        /// Determine if a sensor is activated or not.
        /// </summary>
        /// <param name="State">
        /// Returning the value directly. It's a byte array of all states. Please see definition PrintState in printer.h.
        /// </param>
        /// <returns>
        /// If anything fails, it returns a negative number.
        /// Otherwise it's returning an zero as a return value.
        /// </returns>
        public short GetState(ref byte State)
        {
            short RetCode = (short)PrinterError.NO_ERROR;

            if (CheckBeforeCommand(CommandType.UnknownCommand, null) != (int)PrinterError.NO_ERROR)
            {
                RetCode = (short)PrinterError.ERROR_UNKNOWN;
            }
            else if (PrinterReady() == true)
            {
                RetCode = (short)_Printer.PrinterState(ref State);
            }
            else
            {
                RetCode = (short)PrinterError.ERROR_PORT_NOT_OPEN;
            }
            return RetCode;
        }

        /// <summary>
        /// Wait for entry of the new card in the printer and feed the new card in the printer.
        /// </summary>
        /// <returns>
        /// If anything fails, it returns a negative number.
        /// Otherwise it's returning an zero as a return value.
        /// </returns>
        public short EnablePrinter()
        {
            short RetCode = (short)PrinterError.NO_ERROR;

            if (CheckBeforeCommand(CommandType.UnknownCommand, null) != (int)PrinterError.NO_ERROR)
            {
                RetCode = (short)PrinterError.ERROR_UNKNOWN;
            }
            else if (PrinterReady() == true)
            {
                RetCode = (short)_Printer.FeedCardFromFrontSlot();
            }
            else
            {
                RetCode = (short)PrinterError.ERROR_PORT_NOT_OPEN;
            }
            return RetCode;
        }

        /// <summary>
        /// Feed new card from the integrated hopper in the printer (Easy490 only).
        /// </summary>
        /// <returns>
        /// If anything fails, it returns a negative number.
        /// Otherwise it's returning an zero as a return value.
        /// </returns>
        public short FeedCardFromHopper()
        {
            short RetCode = (short)PrinterError.NO_ERROR;

            if (CheckBeforeCommand(CommandType.UnknownCommand, null) != (int)PrinterError.NO_ERROR)
            {
                RetCode = (short)PrinterError.ERROR_UNKNOWN;
            }
            else if (PrinterReady() == true)
            {
                RetCode = (short)_Printer.FeedCardFromHopper();
            }
            else
            {
                RetCode = (short)PrinterError.ERROR_PORT_NOT_OPEN;
            }
            return RetCode;
        }

        /// <summary>
        /// Disable card feeding and exit card if one is inserted since last EnablePrinter command.
        /// </summary>
        /// <returns>
        /// If anything fails, it returns a negative number.
        /// Otherwise it's returning an zero as a return value.
        /// </returns>
        public short DisablePrinter()
        {
            short RetCode = (short)PrinterError.NO_ERROR;

            if (CheckBeforeCommand(CommandType.UnknownCommand, null) != (int)PrinterError.NO_ERROR)
            {
                RetCode = (short)PrinterError.ERROR_UNKNOWN;
            }
            else if (PrinterReady() == true)
            {
                RetCode = (short)_Printer.DisableFeed();
            }
            else
            {
                RetCode = (short)PrinterError.ERROR_PORT_NOT_OPEN;
            }
            return RetCode;
        }

        /// <summary>
        /// Exit card form printer (front slot, onboard hopper, card collecter). Afterwards disables card feeding.
        /// </summary>
        /// <returns>
        /// If anything fails, it returns a negative number.
        /// Otherwise it's returning an zero as a return value.
        /// </returns>
        public short EjectCard()
        {
            short RetCode = (short)PrinterError.NO_ERROR;

            if (CheckBeforeCommand(CommandType.UnknownCommand, null) != (int)PrinterError.NO_ERROR)
            {
                RetCode = (short)PrinterError.ERROR_UNKNOWN;
            }
            else if (PrinterReady() == true)
            {
                RetCode = (short)_Printer.ExitCard();
            }
            else
            {
                RetCode = (short)PrinterError.ERROR_PORT_NOT_OPEN;
            }
            return RetCode;
        }

        /// <summary>
        /// Switch to card collecter mode
        /// </summary>
        /// <param name="Mode">
        /// CollecterMode Mode - Collecter mode (OFF, AFTER_10SEC, AFTER_5SEC, NEXT_PRINT) Values:
        /// 0 (OFF) - Stops collecting, a normal card ejecting function will be done
        /// 1 (AFTER_10SEC) - After printing, wait max. 10sec for card removal
        /// 2 (AFTER_5SEC) - After printing, wait max. 5sec for card removal
        /// 3 (NEXT_PRINT) - Don’t remove card after printing and wait for the next print
        /// </param>
        /// <returns>
        /// If anything fails, it returns a negative number.
        /// Otherwise it's returning an zero as a return value.
        /// </returns>       
        public short SetCollecterMode(VELSATO.Printer.CollecterMode Mode)
        {
            short RetCode = (short)PrinterError.NO_ERROR;

            if (CheckBeforeCommand(CommandType.UnknownCommand, null) != (int)PrinterError.NO_ERROR)
            {
                RetCode = (short)PrinterError.ERROR_UNKNOWN;
            }
            else if (PrinterReady() == true)
            {
                RetCode = (short)_Printer.SetCardCollecterMode(Mode);
            }
            else
            {
                RetCode = (short)PrinterError.ERROR_PORT_NOT_OPEN;
            }
            return RetCode;
        }

        /// <summary>
        /// Reset printer stepper motor.
        /// </summary>
        /// <returns>
        /// If anything fails, it returns a negative number.
        /// Otherwise it's returning an zero as a return value.
        /// </returns>
        public short ResetPrinter1()
        {
            short RetCode = (short)PrinterError.NO_ERROR;

            if (CheckBeforeCommand(CommandType.UnknownCommand, null) != (int)PrinterError.NO_ERROR)
            {
                RetCode = (short)PrinterError.ERROR_UNKNOWN;
            }
            else if (PrinterReady() == true)
            {
                RetCode = (short)_Printer.PrinterReset1();
            }
            else
            {
                RetCode = (short)PrinterError.ERROR_PORT_NOT_OPEN;
            }
            return RetCode;
        }

        /// <summary>
        /// Reboot printer.
        /// </summary>
        /// <returns>
        /// If anything fails, it returns a negative number.
        /// Otherwise it's returning an zero as a return value.
        /// </returns>
        public short Reboot()
        {
            short RetCode = (short)PrinterError.NO_ERROR;

            if (CheckBeforeCommand(CommandType.UnknownCommand, null) != (int)PrinterError.NO_ERROR)
            {
                RetCode = (short)PrinterError.ERROR_UNKNOWN;
            }
            else if (PrinterReady() == true)
            {
                RetCode = (short)_Printer.PrinterReboot();
            }
            else
            {
                RetCode = (short)PrinterError.ERROR_PORT_NOT_OPEN;
            }
            return RetCode;
        }

        /// <summary>
        /// Set the print energy of the thermal head
        /// </summary>
        /// <param name="Value">
        /// New value from 0% to 100% or -1 for standard printer energy
        /// </param>
        /// <returns>
        /// If anything fails, it returns a negative number.
        /// Otherwise it's returning an zero as a return value.
        /// </returns>
        public short SetPrintEnergy(short Value)
        {
            short RetCode = (short)PrinterError.NO_ERROR;

            if (CheckBeforeCommand(CommandType.UnknownCommand, null) != (int)PrinterError.NO_ERROR)
            {
                RetCode = (short)PrinterError.ERROR_UNKNOWN;
            }
            else if (PrinterReady() == true)
            {
                RetCode = (short)_Printer.SetPrintEnergy(Value);
            }
            else
            {
                RetCode = (short)PrinterError.ERROR_PORT_NOT_OPEN;
            }
            return RetCode;
        }

        /// <summary>
        /// Get the print energy of the thermal head
        /// </summary>
        /// <param name="Value">
        /// Actual value from 0% to 100% or -1 for standard printer energy
        /// </param>
        /// <returns>
        /// If anything fails, it returns a negative number.
        /// Otherwise it's returning an zero as a return value.
        /// </returns>
        public short GetPrintEnergy(ref short Value)
        {
            short RetCode = (short)PrinterError.NO_ERROR;

            if (CheckBeforeCommand(CommandType.UnknownCommand, null) != (int)PrinterError.NO_ERROR)
            {
                RetCode = (short)PrinterError.ERROR_UNKNOWN;
            }
            else if (PrinterReady() == true)
            {
                // The printer layer reports the value as an int. It is narrowed to short for this
                // API, with -1 meaning the standard energy.
                int intvalue = 0;
                RetCode = (short)_Printer.GetPrintEnergy(ref intvalue);
                Value = (short)intvalue;
            }
            else
            {
                RetCode = (short)PrinterError.ERROR_PORT_NOT_OPEN;
            }
            return RetCode;
        }

        /// <summary>
        /// Set the material type of the receipt paper
        /// </summary>
        /// <param name="MType">
        /// Material type of the paper from 0 to MaterialD 
        /// </param>
        /// <returns>
        /// If anything fails, it returns a negative number.
        /// Otherwise it's returning an zero as a return value.
        /// </returns>
        public short SetTrwMaterialType(VELSATO.Printer.TrwMaterialType MType)
        {
            short RetCode = (short)PrinterError.NO_ERROR;

            if (CheckBeforeCommand(CommandType.UnknownCommand, null) != (int)PrinterError.NO_ERROR)
            {
                RetCode = (short)PrinterError.ERROR_UNKNOWN;
            }
            else if (PrinterReady() == true)
            {
                RetCode = (short)_Printer.SetMaterialType(MType);
            }
            else
            {
                RetCode = (short)PrinterError.ERROR_PORT_NOT_OPEN;
            }
            return RetCode;
        }

        /// <summary>
        /// Get the material type of the receipt paper
        /// </summary>
        /// <param name="MType">
        /// Actual material type of the paper from 0 to MaterialD 
        /// </param>
        /// <returns>
        /// If anything fails, it returns a negative number.
        /// Otherwise it's returning an zero as a return value.
        /// </returns>
        public short GetTrwMaterialType(ref VELSATO.Printer.TrwMaterialType MType)
        {
            short RetCode = (short)PrinterError.NO_ERROR;

            if (CheckBeforeCommand(CommandType.UnknownCommand, null) != (int)PrinterError.NO_ERROR)
            {
                RetCode = (short)PrinterError.ERROR_UNKNOWN;
            }
            else if (PrinterReady() == true)
            {
                RetCode = (short)_Printer.GetMaterialType(ref MType);
            }
            else
            {
                RetCode = (short)PrinterError.ERROR_PORT_NOT_OPEN;
            }
            return RetCode;
        }

        /// <summary>
        /// Get a list of available material types
        /// </summary>
        /// <returns>
        /// Returns a string array with all available names
        /// </returns>
        public static string[] GetTrwMaterialTypes()
        {
            return VELSATO.Printer.BasicPrinter.GetMaterialTypes();
        }

        /// <summary>
        /// Get the name of a given material type. Please use GetTrwMaterialTypes to get a list of supported types
        /// </summary>
        /// <returns>
        /// Returns the material type name or Unknown if type was not found
        /// </returns>
        public static string GetTrwMaterialName(VELSATO.Printer.TrwMaterialType MType)
        {
            return VELSATO.Printer.BasicPrinter.GetMaterialTypeName(MType);
        }

        /// <summary>
        /// Get the enumeration of a material name. Please use GetTrwMaterialTypes to get a list of supported types
        /// </summary>
        /// <returns>
        /// Returns the material type
        /// </returns>
        public static VELSATO.Printer.TrwMaterialType GetTrwMaterialType(string MaterialName)
        {
            return VELSATO.Printer.BasicPrinter.GetMaterialTypeValue(MaterialName);
        }

        /// <summary>
        /// Read the serial number of the printer
        /// </summary>
        /// <param name="Value">
        /// Actual serial number of the printer
        /// </param>
        /// <returns>
        /// If anything fails, it returns a negative number.
        /// Otherwise it's returning an zero as a return value.
        /// </returns>
        public short ReadSerialNumber(ref string Value)
        {
            short RetCode = (short)PrinterError.NO_ERROR;

            if (CheckBeforeCommand(CommandType.UnknownCommand, null) != (int)PrinterError.NO_ERROR)
            {
                RetCode = (short)PrinterError.ERROR_UNKNOWN;
            }
            else if (PrinterReady() == true)
            {
                RetCode = (short)_Printer.GetPrinterSerialNumber(ref Value);
            }
            else
            {
                RetCode = (short)PrinterError.ERROR_PORT_NOT_OPEN;
            }
            return RetCode;
        }

        /// <summary>
        /// Read last error (displayed on LCD)
        /// </summary>
        /// <param name="Value">
        /// Actual error text
        /// </param>
        /// <returns>
        /// If anything fails, it returns a negative number.
        /// Otherwise it's returning an zero as a return value.
        /// </returns>
        public short ReadErrorNumber(ref string Value)
        {
            short RetCode = (short)PrinterError.NO_ERROR;

            if (CheckBeforeCommand(CommandType.UnknownCommand, null) != (int)PrinterError.NO_ERROR)
            {
                RetCode = (short)PrinterError.ERROR_UNKNOWN;
            }
            else if (PrinterReady() == true)
            {
                RetCode = (short)_Printer.ReadErrorNumber(ref Value);
            }
            else
            {
                RetCode = (short)PrinterError.ERROR_PORT_NOT_OPEN;
            }
            return RetCode;
        }
        
        /// <summary>
        /// Clear the printdata of the printer processing
        /// </summary>
        /// <returns>
        /// If anything fails, it returns a negative number.
        /// Otherwise it's returning an zero as a return value.
        /// </returns>
        public short InitPrintData()
        {
            short RetCode = (short)PrinterError.NO_ERROR;

            if (CheckBeforeCommand(CommandType.UnknownCommand, null) != (int)PrinterError.NO_ERROR)
            {
                RetCode = (short)PrinterError.ERROR_UNKNOWN;
            }
            else if (PrinterReady() == true)
            {
                RetCode = (short)_Printer.InitPrintData();
            }
            else
            {
                RetCode = (short)PrinterError.ERROR_PORT_NOT_OPEN;
            }
            return RetCode;
        }
        
        /// <summary>
        /// Adds a text to the printer queue
        /// </summary>
        /// <param name="strText">
        /// The text to be printed.
        /// </param>
        /// <param name="iPosX">
        /// The x-position on the print area
        /// </param>
        /// <param name="iPosY">
        /// The y-position on the print area
        /// </param>
        /// <param name="bLandscape">
        /// True if the text should be in landscape, false if not. In landscape iPosX will be taken as x-position and iPosY as the y. !!! Attention if you choose landscape you have to flip the print area yourself! Normally in landscape mode you have to flip X and Y !!!
        /// </param>
        /// <param name="bRotate180Degrees">
        /// True if the text should be rotated for 180 degrees
        /// </param>
        /// <param name="FontSize">
        /// Fonts defined in printer library (PrinterFonts)
        /// </param>
        /// <param name="RightAligned">
        /// True if the text is right aligned
        /// </param>
        /// <returns>
        /// If anything fails, it returns a negative number.
        /// Otherwise it's returning an zero as a return value.
        /// </returns>
        public short AddText(string strText, 
                             uint iPosX, 
                             uint iPosY, 
                             bool bLandscape, 
                             bool bRotate180Degrees, 
                             PrinterFont FontSize, 
                             bool RightAligned)
        {
            short RetCode = (short)PrinterError.NO_ERROR;

            if (CheckBeforeCommand(CommandType.UnknownCommand, null) != (int)PrinterError.NO_ERROR)
            {
                RetCode = (short)PrinterError.ERROR_UNKNOWN;
            }
            else if (PrinterReady() == true)
            {
                VELSATO.Printer.PrinterFonts Font = MapPrinterFonts(FontSize);
                RetCode = (short)_Printer.AddText(strText, iPosX, iPosY, bLandscape, bRotate180Degrees, Font, RightAligned);
            }
            else
            {
                RetCode = (short)PrinterError.ERROR_PORT_NOT_OPEN;
            }
            return RetCode;
        }

        /// <summary>
        /// Defines a print area
        /// </summary>
        /// <param name="StartX">
        /// Start X position of the print area
        /// </param>
        /// <param name="EndX">
        /// End X position of the print area
        /// </param>
        /// <param name="StartY">
        /// Start Y position of the print area
        /// </param>
        /// <param name="EndY">
        /// End Y position of the print area
        /// </param>
        /// <returns>
        /// If anything fails, it returns a negative number.
        /// Otherwise it's returning an zero as a return value.
        /// </returns>
        public short AddPrintArea(uint StartX,
                                  uint EndX,
                                  uint StartY,
                                  uint EndY)
        {
            short RetCode = (short)PrinterError.NO_ERROR;

            if (CheckBeforeCommand(CommandType.UnknownCommand, null) != (int)PrinterError.NO_ERROR)
            {
                RetCode = (short)PrinterError.ERROR_UNKNOWN;
            }
            else if (PrinterReady() == true)
            {
                RetCode = (short)_Printer.AddPrintArea(StartX,
                                                       EndX,
                                                       StartY,
                                                       EndY);
            }
            else
            {
                RetCode = (short)PrinterError.ERROR_PORT_NOT_OPEN;
            }
            return RetCode;
        }

        /// <summary>
        /// Draws a bitmap on the printer area
        /// </summary>
        /// <param name="xPos">
        /// Specifies the upper-left corner of the drawn image
        /// </param>
        /// <param name="yPos">
        /// Specifies the upper-left corner of the drawn image
        /// </param>
        /// <param name="bmp">
        /// Bitmap object
        /// </param>
        /// <param name="width"> 
        /// Width of the bitmap (has to be a multiple of 8)
        /// </param>
        /// <param name="height">
        /// Height of the bitmap
        /// </param>
        /// <param name="dither">
        /// Instead of using BMP that are already b&amp;w, dithering is used to create a b&amp;w image
        /// </param>
        /// <returns>
        /// If anything fails, it returns a negative number.
        /// Otherwise it's returning an zero as a return value.
        /// </returns>
        public short AddBitmap(
                    uint xPos,
                    uint yPos,
                    Bitmap bmp,
                    uint width,
                    uint height,
                    Ditheringalgorithms dither)
        {
            short RetCode = (short)PrinterError.NO_ERROR;

            if (CheckBeforeCommand(CommandType.UnknownCommand, null) != (int)PrinterError.NO_ERROR)
            {
                RetCode = (short)PrinterError.ERROR_UNKNOWN;
            }
            else if (PrinterReady() == true)
            {
                VELSATO.Imaging.Ditheringalgorithm alog = MapDitherAlgos(dither);
                // The printer layer takes the row width in bytes, 8 pixels per byte. A width of
                // 200 gives 25. Integer division drops a remainder, so 203 also gives 25, which is
                // why the width must be a multiple of 8.
                RetCode = (short)_Printer.AddBitmap(xPos, yPos, bmp, width / 8, height, alog);
            }
            else
            {
                RetCode = (short)PrinterError.ERROR_PORT_NOT_OPEN;
            }
            return RetCode;
        }

        /// <summary>
        /// Print the existings print queue (text and bitmaps)
        /// </summary>
        /// <returns>
        /// If anything fails, it returns a negative number.
        /// Otherwise it's returning an zero as a return value.
        /// </returns>
        public short PrintCard()
        {
            short RetCode = (short)PrinterError.NO_ERROR;

            if (CheckBeforeCommand(CommandType.UnknownCommand, null) != (int)PrinterError.NO_ERROR)
            {
                RetCode = (short)PrinterError.ERROR_UNKNOWN;
            }
            else if (PrinterReady() == true)
            {
                RetCode = (short)_Printer.PrintCard();
            }
            else
            {
                RetCode = (short)PrinterError.ERROR_PORT_NOT_OPEN;
            }
            return RetCode;
        }

        /// <summary>
        /// Read the magnetic stripe data of a card in the printer
        /// </summary>
        /// <param name="Type">
        /// Track type (JIS II)
        /// </param>
        /// <param name="Data">
        /// The actual data of the card
        /// </param>
        /// <param name="DataRead">
        /// Returns the count of data characters read on this track (ascii = DataRead, byte or unit16 = DataRead / 2)
        /// </param>
        /// <returns>
        /// If anything fails, it returns a negative number.
        /// Otherwise it's returning an zero as a return value.
        /// </returns>
        public short ReadMagnetData(MagnetTracks   Type,
                                    ref string     Data,
                                    ref short      DataRead)
        {
            short RetCode = (short)PrinterError.NO_ERROR;

            // Read data from printer
            if (CheckBeforeCommand(CommandType.UnknownCommand, null) != (int)PrinterError.NO_ERROR)
            {
                RetCode = (short)PrinterError.ERROR_UNKNOWN;
            }
            else if (PrinterReady() == true)
            {
                string strDataLen;

                // MagnetTracks has only JISII, so both branches request the JIS II track. Any
                // other value cast into the enum is also read as JIS II.
                switch (Type)
                {
                    case MagnetTracks.JISII:
                        RetCode = (short)_Printer.ReadMagnetData(VELSATO.Printer.MagnetTrack.JIS_II, ref Data);
                        break;
                    default:
                        RetCode = (short)_Printer.ReadMagnetData(VELSATO.Printer.MagnetTrack.JIS_II, ref Data);
                        break;
                }

                // The length prefix is parsed only when the read returned exactly zero. Any
                // positive "follow-up" code is therefore treated as a failure as well.
                if (RetCode == (short)PrinterError.NO_ERROR)
                {
                    try
                    {
                        // The reply starts with a three-digit decimal length and the track data
                        // follows it. For example, "005ABCDE" gives DataRead = 5 and Data =
                        // "ABCDE". A reply shorter than three characters makes Substring throw,
                        // and a non-numeric prefix makes ToInt16 throw. Both land in the catch
                        // below.
                        strDataLen = Data.Substring(0, 3);
                        // DataRead counts characters. Per the parameter doc, byte or UInt16 data
                        // is half this count.
                        DataRead = Convert.ToInt16(strDataLen);

                        // Check, if any char received
                        if (DataRead > 0)
                        {
                            // Yes. So remove all except data
                            Data = Data.Substring(3);
                        }
                        else
                        {
                            // A prefix of "000", or a negative count, leaves no usable data. Both
                            // outputs are reset so callers never see the raw prefix.
                            Data = "";
                            DataRead = 0;
                        }
                    }
                    catch
                    {
                        Data = "";
                        DataRead = 0;
                        RetCode = (short)PrinterError.ERROR_MAGNET_DATA;
                    }
                }
                else
                {
                    // Every non-zero read result is reported as ERROR_MAGNET_DATA, and both
                    // outputs are cleared. The printer's own code is not returned.
                    Data = "";
                    DataRead = 0;
                    RetCode = (short)PrinterError.ERROR_MAGNET_DATA;
                }
            }
            else
            {
                RetCode = (short)PrinterError.ERROR_PORT_NOT_OPEN;
            }

            return RetCode;
        }
        
        /// <summary>
        /// Read the RFID data of a card in the printer
        /// </summary>
        /// <param name="UID"> 
        /// Contains the card identification number 
        /// </param> 
        /// <returns>
        /// If anything fails, it returns a negative number.
        /// Otherwise it's returning an zero as a return value.
        /// </returns>
        public short ReadRFID(ref string UID)
        {
            short RetCode = (short)PrinterError.NO_ERROR;

            // Read card number from printer
            if (CheckBeforeCommand(CommandType.UnknownCommand, null) != (int)PrinterError.NO_ERROR)
            {
                RetCode = (short)PrinterError.ERROR_UNKNOWN;
            }
            else if (PrinterReady() == true)
            {
                RetCode = (short)_Printer.ReadRfidCardNumber(ref UID);
            }
            else
            {
                RetCode = (short)PrinterError.ERROR_PORT_NOT_OPEN;
            }
                        
            return RetCode;
        }

        /// <summary>
        /// Determine the current card position.
        /// </summary>
        /// <param name="Values">
        /// Returns the sensor states as slash seperated 4 numbers. Values are PositionNum
        /// &lt;2&gt; Sensor1 &lt;2&gt; Sensor2 &lt;2&gt; Sensor3
        ///  1. PosNum  - Position      
        ///  2. Sensor1 - Front direction detection sensor (0 = Data on magnetic stirpe is reversely, 1 = Data on stripe is shown right direction)
        ///  3. Sensor2 - Feed direction detection sensor (0 = Card is feed backwards, 1 = Card is feeded normal)
        ///  4. Sensor3 - Eject direction detection sensor (0 = Card is eject backwards, 1 = Card is ejected normal)
        /// </param>
        /// <returns>
        /// If anything fails, it returns a negative number.
        /// Otherwise it's returning an zero as a return value.
        /// </returns>
        public short ReadDirectionDetection(ref string Values)
        {
            short RetCode = (short)PrinterError.NO_ERROR;

            if (CheckBeforeCommand(CommandType.UnknownCommand, null) != (int)PrinterError.NO_ERROR)
            {
                RetCode = (short)PrinterError.ERROR_UNKNOWN;
            }
            else if (PrinterReady() == true)
            {
                RetCode = (short)_Printer.ReadDirectionDetection(ref Values);
            }
            else
            {
                RetCode = (short)PrinterError.ERROR_PORT_NOT_OPEN;
            }
            return RetCode;
        }
        
        /// <summary>
        /// Started a firmware download
        /// </summary>
        /// <param name="FirmwareFilename">
        /// Filename of the firmware file. Will usually end with ".hex" and be a single file.
        /// </param>
        /// <param name="UseRomLoader">
        /// If true, the printer is restarted prior loading data into the flash
        /// </param>
        /// <returns>
        /// If anything fails, it returns a negative number.
        /// Otherwise it's returning an zero as a return value.
        /// </returns>
        public short LoadFirmware(string FirmwareFilename, bool UseRomLoader = true)
        {
            short RetCode = (short)PrinterError.NO_ERROR;

            if (CheckBeforeCommand(CommandType.UnknownCommand, null) != (int)PrinterError.NO_ERROR)
            {
                RetCode = (short)PrinterError.ERROR_UNKNOWN;
            }
            else if (PrinterReady() == true)
            {
                // With the ROM loader, the printer is rebooted first so it is running its boot
                // loader when programming starts. The one-second sleep gives it time to come back
                // up before data is sent.
                if (UseRomLoader == true)
                {
                    // Start Boot loader
                    RetCode = (short)_Printer.PrinterReboot();
                    // Blocks the calling thread for one second.
                    System.Threading.Thread.Sleep(1000);
                }

                // Programming is skipped if the reboot command failed. Without the ROM loader,
                // RetCode is still NO_ERROR here.
                if (RetCode == (short)PrinterError.NO_ERROR)
                {
                    // The handler is attached on every call. It is detached again in
                    // Loader_ProgressChanged when progress reaches 100 or a negative value is
                    // reported.
                    _Loader.ProgressChanged += Loader_ProgressChanged;
                    RetCode = (short)_Loader.AvrBootloaderProgram(FirmwareFilename);
                    // Any non-zero loader result, positive or negative, is reported as
                    // ERROR_BOOTLADER.
                    if (RetCode != (short)PrinterError.NO_ERROR)
                    {
                        RetCode = (short)PrinterError.ERROR_BOOTLADER;
                    }
                }
            }
            else
            {
                RetCode = (short)PrinterError.ERROR_PORT_NOT_OPEN;
            }
            return RetCode;
        }

        /// <summary>
        /// Get all printer interfaces
        /// </summary>
        /// <returns>
        /// List of available printer interfaces or null if nothing is available
        /// </returns>
        public static List<string> GetPrinterInterfaces()
        {
            // Each source is queried in its own try block, so a failing enumeration does not
            // discard the others. The result is never null. It is empty when nothing is found.
            List<string> interfaces = new List<string>();
            
            // First check for serial ports
            try
            {
                interfaces.AddRange(System.IO.Ports.SerialPort.GetPortNames());
            }
            catch
            {
            }

            // Now check for USB interfaces
            try
            {
                interfaces.AddRange(VELSATO.Interface.UsbInterface.GetUsbPrinters());
            }
            catch
            {
            }

            // And finally for Windriver interfaces
            try
            {
                interfaces.AddRange(VELSATO.Interface.WindriverInterface.GetInstalledPrinters(true));
            }
            catch
            {
            }

            return interfaces;
        }

        /// <summary>
        /// Get USB printer interfaces
        /// </summary>
        /// <returns>
        /// List of available printer interfaces or null if nothing is available
        /// </returns>
        public static List<string> GetUsbPrinterInterfaces()
        {
            List<string> interfaces = new List<string>();

            // Check for USB interfaces
            try
            {
                // Enumeration errors are swallowed, and an empty list is returned instead.
                interfaces.AddRange(VELSATO.Interface.UsbInterface.GetUsbPrinters());
            }
            catch
            {
            }
            return interfaces;
        }

        /// <summary>
        /// Switch to transaparent mode for all connected hardware
        /// </summary>
        /// <param name="On">
        /// True if transparent mode should be on, false if not
        /// </param>
        /// <returns>
        /// If anything fails, it returns a negative number.
        /// Otherwise it's returning an zero as a return value.
        /// </returns>
        public short TransparentMode(bool On)
        {
            short RetCode = (short)PrinterError.NO_ERROR;

            // Set state to...
            if (CheckBeforeCommand(CommandType.UnknownCommand, null) != (int)PrinterError.NO_ERROR)
            {
                RetCode = (short)PrinterError.ERROR_UNKNOWN;
            }
            else if (PrinterReady() == true)
            {
                RetCode = (short)_Printer.TransparentMode(On);
            }
            else
            {
                RetCode = (short)PrinterError.ERROR_PORT_NOT_OPEN;
            }
            return RetCode;
        }

        /// <summary>
        /// Send data on the port
        /// </summary>
        /// <param name="Data">
        /// Array of data to send
        /// </param>
        /// <param name="DataCnt">
        /// How many chars to send from array
        /// </param>
        /// <param name="RecvCnt">
        /// How many chars are expected to receive
        /// </param>
        /// <returns>
        /// If anything fails, it returns a negative number.
        /// Otherwise it's returning an zero as a return value.
        /// </returns>
        public short SendData(
                byte[] Data,
                short DataCnt,
                short RecvCnt)
        {
            short RetCode = (short)PrinterError.NO_ERROR;

            if (CheckBeforeCommand(CommandType.UnknownCommand, null) != (int)PrinterError.NO_ERROR)
            {
                RetCode = (short)PrinterError.ERROR_UNKNOWN;
            }
            else if (PrinterReady() == true)
            {
                // The buffer is passed by reference to the printer layer, but the caller's array
                // reference is not handed back from this method.
                RetCode = (short)_Printer.SendPrinterData(ref Data, DataCnt, RecvCnt, false);
            }
            else
            {
                RetCode = (short)PrinterError.ERROR_PORT_NOT_OPEN;
            }
            return RetCode;
        }

        /// <summary>
        /// Receive data on the port
        /// </summary>
        /// <param name="Data">
        /// Array of received data
        /// </param>
        /// <param name="RecvCnt">
        /// Byte count to receive
        /// </param>
        /// <param name="RetCnt">
        /// Byte count actually received
        /// </param>
        /// <returns>
        /// If anything fails, it returns a negative number.
        /// Otherwise it's returning an zero as a return value.
        /// </returns>
        public short ReceiveData(
                ref byte[] Data,
                short RecvCnt,
                ref short RetCnt)
        {
            short RetCode = (short)PrinterError.NO_ERROR;

            if (CheckBeforeCommand(CommandType.UnknownCommand, null) != (int)PrinterError.NO_ERROR)
            {
                RetCode = (short)PrinterError.ERROR_UNKNOWN;
            }
            else if (PrinterReady() == true)
            {
                // The received count is narrowed from int to short, matching the short RecvCnt
                // request size.
                int RetCount = 0;
                RetCode = (short)_Printer.ReadPrinterData(ref Data, RecvCnt, ref RetCount);
                RetCnt = (short)RetCount;
            }
            else
            {
                RetCode = (short)PrinterError.ERROR_PORT_NOT_OPEN;
            }
            return RetCode;
        }

        /// <summary>
        /// Defines which text should be shown on the LCD
        /// </summary>
        /// <param name="UserText">
        /// If true the on card reader user text will be shown, if false defined default text will be shown
        /// </param>
        /// <param name="Data">
        /// If UserText is true, this defined string will be shown otherwise it will be ignored
        /// </param>
        /// <returns>
        /// If anything fails, it returns a negative number.
        /// Otherwise it's returning an zero as a return value.
        /// </returns>
        public short SetDisplayText(
                bool UserText,
                string Data)
        {
            short RetCode = (short)PrinterError.NO_ERROR;

            if (CheckBeforeCommand(CommandType.UnknownCommand, null) != (int)PrinterError.NO_ERROR)
            {
                RetCode = (short)PrinterError.ERROR_UNKNOWN;
            }
            else if (PrinterReady() == true)
            {
                // The flag is inverted here. The printer call's first argument selects the default
                // text, so UserText = true passes false.
                RetCode = (short)_Printer.SetDisplayContent(!UserText, Data);
            }
            else
            {
                RetCode = (short)PrinterError.ERROR_PORT_NOT_OPEN;
            }
            return RetCode;
        }

        /// <summary>
        /// Get the definition bytes of the printer
        /// </summary>
        /// <param name="DefinitionBits">
        /// Standard definition bits
        /// </param>
        /// <param name="ExtDefinitionBits">
        /// Extended defition bits
        /// </param>
        /// <returns>
        /// Error code
        /// </returns>
        public short GetPrinterSetting(ref byte DefinitionBits, ref byte ExtDefinitionBits)
        {
            short RetCode = (short)PrinterError.NO_ERROR;

            if (CheckBeforeCommand(CommandType.UnknownCommand, null) != (int)PrinterError.NO_ERROR)
            {
                RetCode = (short)PrinterError.ERROR_UNKNOWN;
            }
            else if (PrinterReady() == true)
            {
                // The extended bits are read only if the standard bits were read successfully.
                // Otherwise ExtDefinitionBits is left untouched.
                RetCode = (short)_Printer.GetPrinterDefinitionBits(ref DefinitionBits);
                if (RetCode == (short)PrinterError.NO_ERROR)
                {
                    RetCode = (short)_Printer.GetPrinterDefinitionBitsExt(ref ExtDefinitionBits);
                }
            }
            else
            {
                RetCode = (short)PrinterError.ERROR_PORT_NOT_OPEN;
            }
            return RetCode;
        }

        /// <summary>
        /// Set the definition bytes of the printer
        /// </summary>
        /// <param name="DefinitionBits">
        /// Standard definition bits
        /// </param>
        /// <param name="ExtDefinitionBits">
        /// Extended defition bits
        /// </param>
        /// <returns>
        /// Error code
        /// </returns>
        public short SetPrinterSetting(byte DefinitionBits, byte ExtDefinitionBits)
        {
            short RetCode = (short)PrinterError.NO_ERROR;

            if (CheckBeforeCommand(CommandType.UnknownCommand, null) != (int)PrinterError.NO_ERROR)
            {
                RetCode = (short)PrinterError.ERROR_UNKNOWN;
            }
            else if (PrinterReady() == true)
            {
                // The extended bits are written only after the standard bits succeed. If the
                // second write fails, the first one has already been sent.
                RetCode = (short)_Printer.SetPrinterDefinitionBits(DefinitionBits);
                if (RetCode == (short)PrinterError.NO_ERROR)
                {
                    RetCode = (short)_Printer.SetPrinterDefinitionBitsExt(ExtDefinitionBits);
                }
            }
            else
            {
                RetCode = (short)PrinterError.ERROR_PORT_NOT_OPEN;
            }
            return RetCode;
        }

        /// <summary>
        /// Changes card feeding direction between front or from top (if available)
        /// Only works while no card is in printer.
        /// </summary>
        /// <returns>
        /// Error code
        /// </returns>
        public short ToggleCardPeripherialPosition()
        {
            short RetCode = (short)PrinterError.NO_ERROR;

            if (CheckBeforeCommand(CommandType.UnknownCommand, null) != (int)PrinterError.NO_ERROR)
            {
                RetCode = (short)PrinterError.ERROR_UNKNOWN;
            }
            else if (PrinterReady() == true)
            {
                RetCode = (short)_Printer.ToggleCardPeripherialPosition();
            }
            else
            {
                RetCode = (short)PrinterError.ERROR_PORT_NOT_OPEN;
            }
            return RetCode;
        }

        #endregion

        /// <summary>
        /// Private methodes
        /// </summary>
        #region Private methodes

        private void Loader_ProgressChanged(int ProgressPercent)
        {
            // A negative progress value signals a loader failure. A value from 0 to 100 is normal
            // progress.
            if (ProgressPercent >= 0)
            {
                // The last good percentage is kept so that a later failure event can report how
                // far programming got.
                _LastProgress = (short)ProgressPercent;
                // At 100 % programming is complete, so the handler is detached. The final 100 %
                // event is still raised below.
                if (ProgressPercent == 100)
                {
                    _Loader.ProgressChanged -= Loader_ProgressChanged;
                }

                if (LoaderEvent != null)
                {
                    LoaderEvent(this, new PrinterLoaderEventArgs((short)ProgressPercent, (short)PrinterError.NO_ERROR));
                }
            }
            else
            {
                // On failure the handler is detached before the event fires. The event carries the
                // last good percentage together with ERROR_BOOTLADER.
                _Loader.ProgressChanged -= Loader_ProgressChanged;
                if (LoaderEvent != null)
                {
                    LoaderEvent(this, new PrinterLoaderEventArgs(_LastProgress, (short)PrinterError.ERROR_BOOTLADER));
                }
            }
        }
        private void InitializeData()
        {
            _Port = null;
            // The communication and loader objects are created once per component and survive port
            // changes. Only _Port is replaced.
            _Printer = new VELSATO.Printer.EasyPrinterComm();
            _Loader = new VELSATO.Printer.AVRBootLoaderTask();
            // The loader shares the communication object, so firmware goes over whatever port
            // OpenPrinter bound to it.
            _Loader.Printer = _Printer;
            _Loader.UseDispatcher = false;
        }

        /// <summary>
        /// Callers must ensure _Port is not null. The port is closed only if it is open, and the
        /// reference is always cleared so the next open creates a fresh one.
        /// </summary>
        private void ReleasePort()
        {
            if(_Port.IsOpen == true)
            {
                _Port.ClosePort();
            }
            _Port = null;
        }

        private short CreateComPort(string PortName)
        {
            short RetCode = (short)PrinterError.NO_ERROR;

            // Create serial port
            try
            {
                _Port = new VELSATO.Interface.SerialInterface();
                VELSATO.Interface.SerialInterface tmp = (VELSATO.Interface.SerialInterface)_Port;
                tmp.Asyncron = false;
                // Serial link settings: 57600 baud, 8 data bits, no parity, one stop bit,
                // synchronous, 2000 timeout.
                tmp.ComBaudRate = 57600;
                tmp.ComDataBits = 8;
                tmp.ComParity = System.IO.Ports.Parity.None;
                tmp.ComStopBits = System.IO.Ports.StopBits.One;
                tmp.MinDataToRead = 0;
                tmp.Parent = null;
                tmp.Port = PortName;
                tmp.Timeout = 2000;
            }
            catch
            {
                RetCode = (short)PrinterError.ERROR_PORT_NOT_AVAILABLE;
            }

            return RetCode;
        }

        private short CreateUsbPort(string PortName)
        {
            short RetCode = (short)PrinterError.NO_ERROR;

            // Create USB port
            try
            {
                _Port = new VELSATO.Interface.UsbInterface();
                _Port.Asyncron = false;
                _Port.MinDataToRead = 0;
                _Port.Parent = null;
                _Port.Port = PortName;
                // Every link type uses synchronous mode, a minimum read of 0 and a 2000 timeout,
                // so the printer layer sees the same behaviour on each.
                _Port.Timeout = 2000;
            }
            catch
            {
                RetCode = (short)PrinterError.ERROR_PORT_NOT_AVAILABLE;
            }

            return RetCode;
        }

        private short CreateWinDrvPort(string PortName)
        {
            short RetCode = (short)PrinterError.NO_ERROR;

            // Create WinDriver port
            try
            {
                _Port = new VELSATO.Interface.WindriverInterface();
                _Port.Asyncron = false;
                _Port.MinDataToRead = 0;
                _Port.Parent = null;
                _Port.Port = PortName;
                _Port.Timeout = 2000;
            }
            catch
            {
                RetCode = (short)PrinterError.ERROR_PORT_NOT_AVAILABLE;
            }
            return RetCode;
        }

        private short CreateIpPort(string PortName)
        {
            short RetCode = (short)PrinterError.NO_ERROR;

            // Create TCP port
            try
            {
                _Port = new VELSATO.Interface.TcpInterface();
                _Port.Asyncron = false;
                _Port.MinDataToRead = 0;
                _Port.Parent = null;
                _Port.Port = PortName;
                _Port.Timeout = 2000;
            }
            catch
            {
                RetCode = (short)PrinterError.ERROR_PORT_NOT_AVAILABLE;
            }
            return RetCode;
        }

        /// <summary>
        /// Commands are sent only when a port object exists and is open. Otherwise callers return
        /// ERROR_PORT_NOT_OPEN.
        /// </summary>
        private bool PrinterReady()
        {
            return _Port != null && _Port.IsOpen;
        }

        /// <summary>
        /// Each command runs in request/response mode. As written, this method always returns
        /// NO_ERROR, so callers go on to the PrinterReady check.
        /// </summary>
        private int CheckBeforeCommand(CommandType CmdType, object Value)
        {
            _Printer.WaitForAnswer = true;
            return (int)PrinterError.NO_ERROR;
        }

        /// <summary>
        /// Maps this component's font enum onto the printer library's. Unlisted values fall through
        /// the default label to Small.
        /// </summary>
        private VELSATO.Printer.PrinterFonts MapPrinterFonts(PrinterFont FontSize)
        {
            VELSATO.Printer.PrinterFonts fontSize;
            switch (FontSize)
            {
                default:
                case PrinterFont.Small:
                    fontSize = VELSATO.Printer.PrinterFonts.Small;
                    break;
                case PrinterFont.SmallDoubleAll:
                    fontSize = VELSATO.Printer.PrinterFonts.SmallDoubleAll;
                    break;
                case PrinterFont.SmallDoubleHeight:
                    fontSize = VELSATO.Printer.PrinterFonts.SmallDoubleHeight;
                    break;
                case PrinterFont.SmallDoubleWidth:
                    fontSize = VELSATO.Printer.PrinterFonts.SmallDoubleWidth;
                    break;
                case PrinterFont.Medium:
                    fontSize = VELSATO.Printer.PrinterFonts.Medium;
                    break;
                case PrinterFont.MediumDoubleAll:
                    fontSize = VELSATO.Printer.PrinterFonts.MediumDoubleAll;
                    break;
                case PrinterFont.MediumDoubleHeight:
                    fontSize = VELSATO.Printer.PrinterFonts.MediumDoubleHeight;
                    break;
                case PrinterFont.MediumDoubleWidth:
                    fontSize = VELSATO.Printer.PrinterFonts.MediumDoubleWidth;
                    break;
                case PrinterFont.Large:
                    fontSize = VELSATO.Printer.PrinterFonts.Large;
                    break;
                case PrinterFont.LargeDoubleAll:
                    fontSize = VELSATO.Printer.PrinterFonts.LargeDoubleAll;
                    break;
                case PrinterFont.LargeDoubleHeight:
                    fontSize = VELSATO.Printer.PrinterFonts.LargeDoubleHeight;
                    break;
                case PrinterFont.LargeDoubleWidth:
                    fontSize = VELSATO.Printer.PrinterFonts.LargeDoubleWidth;
                    break;
            }
            return fontSize;
        }

        /// <summary>
        /// Unlisted dithering values fall through the default label to None, which sends the bitmap
        /// without dithering.
        /// </summary>
        private VELSATO.Imaging.Ditheringalgorithm MapDitherAlgos(Ditheringalgorithms Dithering)
        {
            VELSATO.Imaging.Ditheringalgorithm alog;
            switch(Dithering)
            {
                default:
                case Ditheringalgorithms.None:
                    alog = VELSATO.Imaging.Ditheringalgorithm.None;
                    break;
                case Ditheringalgorithms.FloydSteinberg:
                    alog = VELSATO.Imaging.Ditheringalgorithm.FloydSteinberg;
                    break;
                case Ditheringalgorithms.Stucki:
                    alog = VELSATO.Imaging.Ditheringalgorithm.Stucki;
                    break;
            }
            return alog;
        }

        #endregion

    }
}
