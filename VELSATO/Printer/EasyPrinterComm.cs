using System;
using System.Management;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Collections.Generic;
using System.IO.Ports;
using VELSATO.Interface;
using VELSATO.Imaging;

namespace VELSATO.Printer
{
    class EasyPrinterComm : BasicPrinter
    {

        #region Konstanten
        /// <summary>
        /// Number of Dots per line when printing cards
        /// </summary>
		private const int PH_DOTS = 768;

        /// <summary>
        /// Number of Dots per line will be printed on Card
        /// </summary>
        private const int PH_VISIBLE_DOTS = 672;

        private const int PH_PRE_DUMMY_DOTS = 0;

        private const int PH_POST_DUMMY_DOTS = 0;

        private const int CARD_WIDTH = 768;

        private const int CARD_HEIGHT = 1150;

        // Pixeladressierung der Bedruckung-Area
        /// <summary>
        /// Pixeladresse Druckstart
        /// </summary>
        private const int PRINTSTART = 0;

        /// <summary>
        /// Pixeladresse Druckende
        /// </summary>
        private const int PRINTEND = 1400;

        #endregion


        #region Konstrucktor / Destruktor

        public EasyPrinterComm()
        {
            _ListPrinterText = new List<EasyPrinterText>();
            // A single reusable canvas in card coordinates (768 x 1150). CreatePrintDC clears it
            // and draws every bitmap on it before each print.
            _PrintDC = new Bitmap(CARD_WIDTH, CARD_HEIGHT, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
        }

        ~EasyPrinterComm()
        {
            _ListPrinterText.Clear();
            _ListPrinterText = null;
            _PrintDC.Dispose();
        }

        #endregion

        #region Protected properties

        /// <summary>
        /// Liste der Texte
        /// </summary>
        protected List<EasyPrinterText> _ListPrinterText;
        #endregion

        #region Interface Methoden

        public override int Open()
        {
            return 0;
        }

        public override int Close()
        {
            return 0;
        }

        public override int ReadBuildString()
        {
            int iResult = -1;
            if (_comPort != null && _comPort.IsOpen)
            {

                _comPort.FlushBuffer();
                strCommand = "";
                strCommand = strCommand + (char)27 + "*";
                iResult = DataToSend(strCommand, strCommand.Length, 30, 0, -1);

                return iResult;
            }
            return iResult;
        }

        /// <summary>
        /// Clears the queued texts here, and the base class clears its own lists.
        /// </summary>
        public override int InitPrintData()
        {
            for (int i = 0; i < _ListPrinterText.Count; i++)
            {
                _ListPrinterText[i] = null;
            }
            _ListPrinterText.Clear();

            base.InitPrintData();

            return 0;
        }

        public override int AddText(string strText, uint iPosX, uint iPosY, bool bLandscape, bool bRotate180Degrees)
        {
            return AddText(strText, iPosX, iPosY, bLandscape, bRotate180Degrees, PrinterFonts.Small, false);
        }

        public override int AddText(string strText, uint iPosX, uint iPosY, bool bLandscape, bool bRotate180Degrees, PrinterFonts FontSize, bool RightAligned)
        {
            EasyPrinterText printerText = new EasyPrinterText();

            printerText.Text = strText;
            printerText.PosX = iPosX;
            printerText.PosY = iPosY;
            printerText.Landscape = bLandscape;
            printerText.Rotate180Degrees = bRotate180Degrees;
            printerText.FontSize = FontSize;
            printerText.RightAligned = RightAligned;

            _ListPrinterText.Add(printerText);

            return 0;
        }

        public override int SendPrintArea(int From, int To)
        {
            // Both bounds are clamped to the range 100..CARD_HEIGHT before formatting. This keeps
            // each bound to 4 digits for the "D4" field. Example: From 50 is sent as 0100.
            From = From > CARD_HEIGHT ? CARD_HEIGHT : From < 100 ? 100 : From;
            To = To > CARD_HEIGHT ? CARD_HEIGHT : To < 100 ? 100 : To;
            
            if (_comPort != null && _comPort.IsOpen)
            {
                // Command layout: ESC d, then From as 4 digits, then To as 4 digits.
                strCommand = (char)0x1B + "d" + From.ToString("D4") + To.ToString("D4");

                return DataToSend(strCommand, strCommand.Length, 0, 0, -1);
            }
            return -1;
        }

        public override int SendEraseArea(int From, int To)
        {
            // The default erase spans X from 0 to 96, meaning the full line width in bytes (96 * 8
            // = 768 dots).
            return SendEraseArea(From, To, 0, 96);
        }

        /// <summary>
        /// Löscht einen bestimmten Bereich des aktuell eingeschobenen Kartenmateriales.
        /// </summary>
        /// <param name="FromY">Anfang des zu löschenden Bereiches in y-Richtung in Pixel.</param>
        /// <param name="ToY">Ende des zu löschenden Bereiches in y-Richtung in Pixel.</param>
        /// <param name="FromX">Anfang des zu löschenden Bereiches in x-Richtung in Pixel vom Kartenrand.</param>
        /// <param name="ToX">Ende des zu löschenden Bereiches in x-Richtung in Pixel vom Kartenrand.</param>
        /// <returns>Return Value ist <see cref="int"/>. <remarks>Auflistung der Ergebniscodes :<br/>
        /// [ 0] Erfolgreich ausgeführt<br/>
        /// [ 1] Der EasyPrinter antwortet mit einem Fehler <br/>
        /// [ 2] Kommando wurde als Noop ausgewertet<br/>
        /// [ 3] Antwortetelegramm ist fehlerhaft <br/>
        /// [-1] Die COM-Schnittstelle ist nicht geöffnet</remarks></returns>
        public int SendEraseArea(int FromY, int ToY, int FromX, int ToX)
        {
            if (_comPort != null && _comPort.IsOpen)
            {
                // Erase layout: ESC L1, X from (2 digits), Y from (4 digits), X to (2 digits), Y
                // to (4 digits). Values that do not fit, such as X 100 or negative values, widen
                // the field and shift the telegram.
                strCommand = (char)0x1b + "L1" + FromX.ToString("D2") + FromY.ToString("D4") + ToX.ToString("D2") + ToY.ToString("D4");

                return DataToSend(strCommand, strCommand.Length, 0, 0, -1);
            }
            return -1;
        }

        /// <summary>
        /// Löscht einen bestimmten Bereich des aktuell eingeschobenen Kartenmateriales.
        /// </summary>
        /// <param name="FromY">Anfang des zu löschenden Bereiches in y-Richtung in Pixel.</param>
        /// <param name="ToY">Ende des zu löschenden Bereiches in y-Richtung in Pixel.</param>
        /// <param name="FromX">Anfang des zu löschenden Bereiches in x-Richtung in Pixel vom Kartenrand.</param>
        /// <param name="ToX">Ende des zu löschenden Bereiches in x-Richtung in Pixel vom Kartenrand.</param>
        /// <param name="bfPermanent">Zu löschender Bereich wird auf Dauer oder nur auf nächste Druckbereitschaft <br />
        /// - true - Bereich auf Dauer löschen <br /> - false - Bereich nach Druckfertigkeit löschen </param>
        /// <returns>Return Value ist <see cref="int"/>. <remarks>Auflistung der Ergebniscodes :<br/>
        /// [ 0] Erfolgreich ausgeführt<br/>
        /// [ 1] Der EasyPrinter antwortet mit einem Fehler <br/>
        /// [ 2] Kommando wurde als Noop ausgewertet<br/>
        /// [ 3] Antwortetelegramm ist fehlerhaft <br/>
        /// [-1] Die COM-Schnittstelle ist nicht geöffnet</remarks></returns>
        public int SendEraseArea(int FromY, int ToY, int FromX, int ToX, bool bfPermanent = false)
        {
            if (_comPort != null && _comPort.IsOpen)
            {
                if (bfPermanent)
                {
                    strCommand = (char)0x1b + "L2" + FromX.ToString("D2") + FromY.ToString("D4") + ToX.ToString("D2") + ToY.ToString("D4");
                }
                else
                {
                    strCommand = (char)0x1b + "L1" + FromX.ToString("D2") + FromY.ToString("D4") + ToX.ToString("D2") + ToY.ToString("D4");
                }

                return DataToSend(strCommand, strCommand.Length, 0, 0, -1);
            }
            return -1;
        }

        /// <summary>
        /// Löscht einen bestimmten Bereich des aktuell eingeschobenen Kartenmateriales.
        /// </summary>
        /// <param name="FromY">Anfang des zu löschenden Bereiches in y-Richtung in Pixel.</param>
        /// <param name="ToY">Ende des zu löschenden Bereiches in y-Richtung in Pixel.</param>
        /// <param name="FromX">Anfang des zu löschenden Bereiches in x-Richtung in Pixel vom Kartenrand.</param>
        /// <param name="ToX">Ende des zu löschenden Bereiches in x-Richtung in Pixel vom Kartenrand.</param>
        /// <param name="EType">Zu löschender Bereich ist der <see cref="EasyAreaEraseType">gleiche Kartenbereich</see> wie beim letzen Druck.<br /> - EasyAreaEraseType.CARD_EDGE - Bereich ist der <see cref="EasyAreaEraseType">gleiche Kartenbereich</see> wie beim letzen Druck.<br /> - EasyAreaEraseType.PERMANENT - Zu löschender Bereich wird auf Dauer<br /> - EasyAreaEraseType.NON_PERMANENT - Zu löschender Bereich wird nur auf nächste Druckbereitschaft </param>
        /// <returns>Return Value ist <see cref="int"/>. <remarks>Auflistung der Ergebniscodes :<br/>
        /// [ 0] Erfolgreich ausgeführt<br/>
        /// [ 1] Der EasyPrinter antwortet mit einem Fehler <br/>
        /// [ 2] Kommando wurde als Noop ausgewertet<br/>
        /// [ 3] Antwortetelegramm ist fehlerhaft <br/>
        /// [-1] Die COM-Schnittstelle ist nicht geöffnet</remarks></returns>
        public int SendEraseArea(int FromY, int ToY, int FromX, int ToX, EasyAreaEraseType EType)
        {
            if (_comPort != null && _comPort.IsOpen)
            {
                switch (EType)
                {
                    case EasyAreaEraseType.NON_PERMANENT :
                        {
                            strCommand = (char)0x1b + "L1" + FromX.ToString("D2") + FromY.ToString("D4") + ToX.ToString("D2") + ToY.ToString("D4");
                        }
                        break;
                    case EasyAreaEraseType.PERMANENT:
                        {
                            strCommand = (char)0x1b + "L2" + FromX.ToString("D2") + FromY.ToString("D4") + ToX.ToString("D2") + ToY.ToString("D4");
                        }
                        break;
                    case EasyAreaEraseType.CARD_EDGE:
                        {
                            strCommand = (char)0x1b + "L4" + FromX.ToString("D2") + FromY.ToString("D4") + ToX.ToString("D2") + ToY.ToString("D4");
                        }
                        break;
                    default:
                        // An unknown type, including NONE, sends L0 with all-zero coordinates,
                        // keeping the fixed length of the command.
                        strCommand = (char)0x1b + "L0000000000000";
                        break;
                }

                return DataToSend(strCommand, strCommand.Length, 0, 0, -1);
            }
            return -1;
        }

        /// <summary>
        /// Fragt ab, wie der Löschtyp für ein Löschen von nicht permanent gelöschten Bereichen ist.<br />
        /// Es wird per Referenz eingestellter Reinigungstype, FromY, ToY, FromX und ToX zurückgegeben.<br /><br />
        /// Return Value der Funktion ist <see cref="int"/>.<para /><remarks>Auflistung der Ergebniscodes :<br/>
        /// [ 0] Erfolgreich ausgeführt<br/>
        /// [-2] Abfrage fehlgeschlagen<br/>
        /// [-1] Die COM-Schnittstelle ist nicht geöffnet</remarks>
        /// </summary>
        /// <param name="bPermanentErase">Referenz für gialtiger Löschtype</param>
        /// <param name="FromY">Referenz für den Anfang des Löschbereichesin y-Richtung in Pixel.</param>
        /// <param name="ToY">Referenz für das Ende des Löschbereichesin y-Richtung in Pixel.</param>
        /// <param name="FromX">Referenz für den Anfang des Löschbereiches in x-Richtung in Pixel vom Kartenrand.</param> 
        /// <param name="ToX">Referenz für das Ende des Löschbereiches in x-Richtung in Pixel vom Kartenrand.</param>
        /// <returns>Return Value ist <see cref="int"/>.</returns>
        public int GetEraseType(ref bool bPermanentErase, ref int FromY, ref int ToY, ref int FromX, ref int ToX)
        {
            int iResult = -1;
            if (_comPort != null && _comPort.IsOpen)
            {
                _comPort.FlushBuffer();

                // L3 is the query form. It is padded with 12 zeros so that it has the same length
                // as the setting commands.
                strCommand = (char)0x1b + "L3" + "000000000000";
                // The reply is 13 bytes: a type flag, then X from (2), Y from (4), X to (2) and Y
                // to (4), as ASCII digits. Example: "1020100940500" gives permanent, X 2, Y 100, X
                // 94, Y 500.
                iResult = DataToSend(strCommand, strCommand.Length, 13, 0, -1);

                if (iResult == 0)
                {
                    if (bRetData[0] == '1')
                    {
                        bPermanentErase = true;
                    }
                    else
                    {
                        bPermanentErase = false;
                    }

                    // The digits are decoded by subtracting '0', with no check, so non-digit bytes
                    // give wrong numbers instead of an error.
                    FromX = (bRetData[2] - '0') + ((bRetData[1] - '0') * 10);
                    FromY = (bRetData[6] - '0') + ((bRetData[5] - '0') * 10) + ((bRetData[4] - '0') * 100) + ((bRetData[3] - '0') * 1000);
                    ToX = (bRetData[8] - '0') + ((bRetData[7] - '0') * 10);
                    ToY = (bRetData[12] - '0') + ((bRetData[11] - '0') * 10) + ((bRetData[10] - '0') * 100) + ((bRetData[9] - '0') * 1000);

                    return 0;
                }
                else
                {
                    return -2;
                }
            }

            return iResult;
        }


        public override int SetMaterialType(TrwMaterialType MType)
        {
            if (_comPort != null && _comPort.IsOpen)
            {
                switch (MType)
                {
                    case TrwMaterialType.BLACK_TYPE_1:
                        strCommand = (char)27 + "%M2";
                        break;
                    case TrwMaterialType.BLACK_TYPE_2:
                        strCommand = (char)27 + "%M3";
                        break;
                    case TrwMaterialType.HIGH_QUALITY:
                        strCommand = (char)27 + "%M4";
                        break;
                    case TrwMaterialType.HIGH_QUALITY_BT1:
                        strCommand = (char)27 + "%M5";
                        break;
                    // Any other material type, BLUE_TYPE_1 included, is sent as M1. This matches
                    // GetMaterialType, which reads '1' back as BLUE_TYPE_1.
                    default:
                        strCommand = (char)27 + "%M1";
                        break;
                }
                return DataToSend(strCommand, strCommand.Length, 0, 0, -1);
            }
            return -1;

        }

        /// <summary>
        /// iResult starts at 0, but it is always overwritten by DataToSend or set to -1. A digit
        /// outside 1..5 gives UNKNOWN_TYPE and -2.
        /// </summary>
        public override int GetMaterialType(ref TrwMaterialType MType)
        {
            int iResult = 0;
            if (_comPort != null && _comPort.IsOpen)
            {
                _comPort.FlushBuffer();

                strCommand = (char)27 + "%m";
                iResult = DataToSend(strCommand, strCommand.Length, 1, 0, -1);

                if (iResult == 0)
                {
                    if (bRetData[0] == '1')
                    {
                        MType = TrwMaterialType.BLUE_TYPE_1;
                    }
                    else if (bRetData[0] == '2')
                    {
                        MType = TrwMaterialType.BLACK_TYPE_1;
                    }
                    else if (bRetData[0] == '3')
                    {
                        MType = TrwMaterialType.BLACK_TYPE_2;
                    }
                    else if (bRetData[0] == '4')
                    {
                        MType = TrwMaterialType.HIGH_QUALITY;
                    }
                    else if (bRetData[0] == '5')
                    {
                        MType = TrwMaterialType.HIGH_QUALITY_BT1;
                    }
                    else
                    {
                        MType = TrwMaterialType.UNKNOWN_TYPE;
                        iResult = -2;
                    }
                }
            }
            else
            {
                iResult = -1;
            }
            return iResult;
        }

        public override int PrintCard()
        {
            int iResult = 0;
            if (_comPort != null && _comPort.IsOpen)
            {
                string command = "";
                // Order matters: the print area and erase come first, then the raster image, then
                // the text, and form feed (0x0C) starts the print.
                command = SetPrintArea(command);
                command = CreatePrintDC(command);
                command = PrintText(command);

                command = command + (char)12;
                iResult = DataToSend(command, command.Length, 0, 0, -1);
            }
            else
            {
                iResult = -1;
            }
            return iResult;
        }


        /// <summary>
        /// Setzt den Textinhalt des Displays. Der Text wird auf 80 Zeichen gekürzt bzw. mit Leerzeichen aufgefüllt.
        /// <para /><remarks>Ergebniscodes :<br/>
        /// [ 0] Erfolgreich ausgeführt<br/>
        /// [-1] COMport nicht geöffnet</remarks>
        /// </summary>
        /// <param name="bAuto">Bei <see cref="bool">bAuto</see> = true wird das Display auf Automatik gestellt und kein Text gesendet</param>
        /// <param name="szDisplayData">Textinhalt maximal 80 Zeichen</param>
        /// <returns>Return Value ist <see cref="int"/>.</returns>
        public override int SetDisplayContent(bool bAuto, string szDisplayData)
        {
            if (_comPort != null && _comPort.IsOpen)
            {
                string displaydata = szDisplayData;
                // Truncates to 80 characters; the loop body runs at most once.
                while (displaydata.Length > 80)
                {
                    displaydata = displaydata.Substring(0, 80);
                }

                // Pads with spaces so the display telegram always carries exactly 80 characters.
                while (displaydata.Length < 80)
                {
                    displaydata = displaydata + " ";
                }

                strCommand = "";
                if (bAuto == true)
                {
                    // Automatic mode sends no text, so the padded string is ignored.
                    strCommand = strCommand + (char)27 + "$D0";
                }
                else
                {
                    strCommand = strCommand + (char)27 + "$D1" + displaydata;
                }

                return DataToSend(strCommand, strCommand.Length, 0, 0, -1);
            }

            return -1;
        }

        public override int ReadRfidCardNumber(ref string Data)
        {
            int iResult = -1;

            if (_comPort != null && _comPort.IsOpen)
            {
                _comPort.FlushBuffer();

                strCommand = (char)0x1b + "§";
                iResult = DataToSend(strCommand, strCommand.Length, 10, 0, -1);
                // Data is converted even when DataToSend failed, so it may hold stale bytes from
                // an earlier reply.
                Data = StringUtils.ConvertDataToString(this.bRetData, 10, false);

                return iResult;
            }
            return iResult;
        }

        public override int GetPrintEnergyPrintheadCorrectionOffset(ref int Value)
        {
            int iResult = -1;
            string data = "";

            Value = 0;
            if (_comPort != null && _comPort.IsOpen)
            {
                _comPort.FlushBuffer();

                strCommand = (char)0x1b + "$oH";
                iResult = DataToSend(strCommand, strCommand.Length, 4, 0, -1);

                if (iResult == 0)
                {
                    data = StringUtils.ConvertDataToString(bRetData, 4, false);

                    try
                    {
                        // Convert.ToInt16 throws on non-numeric or out-of-range text. A failure
                        // gives Value 0 and result -1.
                        Value = Convert.ToInt16(data);
                    }
                    catch
                    {
                        Value = 0;
                        iResult = -1;
                    }
                }
                return iResult;
            }
            return iResult;
        }

        private int StartPrintHeadMeassurement(ref string Response)
        {
            int iResult = -1;
            Response = "";

            if (_comPort != null && _comPort.IsOpen)
            {
                _comPort.FlushBuffer();

                strCommand = (char)0x1b + "A0";
                iResult = DataToSend(strCommand, strCommand.Length, 10, 0, -1);

                if (iResult == 0)
                {
                    Response = StringUtils.ConvertDataToString(bRetData, 10, false);
                }
                return iResult;
            }
            return iResult;
        }

        private int GetPrintHeadMeassurement(ref string Response)
        {
            int iResult = -1;
            Response = "";

            if (_comPort != null && _comPort.IsOpen)
            {
                _comPort.FlushBuffer();

                strCommand = (char)0x1b + "A1";
                iResult = DataToSend(strCommand, strCommand.Length, 10, 0, -1);

                if (iResult == 0)
                {
                    Response = StringUtils.ConvertDataToString(bRetData, 10, false);
                }
                return iResult;
            }
            return iResult;
        }


        /// <summary>
        /// <para> Parameter :</para>
        /// <para>   Value : Der Löschtemperatur [0-100°C]</para>
        /// <para>
        /// Injernal Enum Codes beim EasyPrinter :
        /// // 0 <==> Error, 1 <==> Ok,  2 <==> Unknown command, 3 <==> Faulty response,  255 <==> error on send sendstring.
        /// </para>
        /// </summary>
        public int SetEraseTemperatur(int Value)
        {
            int iResult = -1;

            if (_comPort != null && _comPort.IsOpen)
            {
                _comPort.FlushBuffer();

                if (Value > 100)
                {
                    Value = 100;
                }

                if (Value < 0)
                {
                    Value = 0;
                }

                // The temperature is clamped to 0..100 above, so it always fits the 3-digit field.
                strCommand = (char)0x1b + "ö1" + Value.ToString("D3");
                iResult = DataToSend(strCommand, strCommand.Length, 0, 0, -1);

                return iResult;

            }

            return iResult;
        }

        public override int GetPrintheadState(ref string State)
        {
            int returnvalue = -1;
            State = "";
           
            returnvalue = StartPrintHeadMeassurement(ref State);

            if (returnvalue == 0)
            {
                // In the first measurement reply, '-' means failure (-2), '*' means the
                // measurement is still in progress and needs polling, and any other reply gives
                // -3.
                if (State.Contains("-"))
                {
                    State = "---------";
                    returnvalue = -2;
                }
                else if (State.Contains("*"))
                {
                    // Polls up to 50 times, 250 ms apart, for about 12.5 s in total. It stops
                    // early on a finished or a failed ('-', -5) reply. A poll error (-4) is kept
                    // only if a later iteration does not overwrite it.
                    for (int i = 0; i < 50; i++)
                    {
                        returnvalue = GetPrintHeadMeassurement(ref State);

                        if (returnvalue == 0)
                        {
                            // '*' means the measurement is still running, so the loop keeps
                            // waiting.
                            if (State.Contains("*"))
                            {
                            }
                            else if (State.Contains("-"))
                            {
                                State = "---------";
                                returnvalue = -5;
                                break;
                            }
                            else
                            {
                                returnvalue = 0;
                                break;
                            }
                        }
                        else
                        {
                            State = "---------";
                            returnvalue = -4;
                        }
                        // The sleep also runs after an error reply, so a failed poll still waits
                        // before the next attempt.
                        System.Threading.Thread.Sleep(250);
                    }
                }
                else
                {
                    State = "---------";
                    returnvalue = -3;
                }

            }
            else
            {
                State = "---------";
                returnvalue = -1;
            }

            return returnvalue;
        }

        /// <summary>
        /// Liest die Daten von einer Chipkarte mit kontaktlosden Speicher,<br/>
        /// sofern sich eine Karte zum Zeitpunkt des Kommandos im Sensorbereich befindet.<br/><br/>
        /// Return Value der Funktion ist <see cref="int"/>.<para /><remarks>Auflistung der Ergebniscodes :<br/>
        /// [  0] Erfolgreich ausgeführt<br/>
        /// [  1] Der EasyPrinter antwortet mit einem Fehler bzw. Keine Karte im Schacht <br/>
        /// [  2] Kommando wurde als Noop ausgewertet<br/>
        /// [  3] Antwortetelegramm ist fehlerhaft <br/>
        /// [-1] Die COM-Schnittstelle ist nicht geöffnet</remarks>
        /// </summary>
        /// <param name="Data">Die von der mit kontaktlosem Chip ausgelesenen Daten.</param>
        /// <returns>Return Value ist <see cref="int"/>.</returns>
        public override int ReadRfidCardData(ref string Data)
        {
            int iResult = -1;

            if (_comPort != null && _comPort.IsOpen)
            {
                _comPort.FlushBuffer();

                // Several field requests are sent in one telegram, and their combined reply is
                // read as a single 50-byte block.
                strCommand = (char)0x1b + "$§T";            // Pfiff beim EasyPrinter
                strCommand = strCommand + (char)0x1b + "$§N"; // Nachname 
                strCommand = strCommand + (char)0x1b + "$§B"; // Balance
                strCommand = strCommand + (char)0x1b + "$§X";  // Vorname
                strCommand = strCommand + (char)0x1b + "$§H";  // Hotel-id
                strCommand = strCommand + (char)0x1b + "$§K";  // Card-Number

                iResult = DataToSend(strCommand, strCommand.Length, 50, 0, -1);
                Data = StringUtils.ConvertDataToString(this.bRetData, 50, true);

                return iResult;
            }

            return iResult;
        }

        public int SetCardCollecterMode(CollecterMode Mode)
        {
            if (_comPort != null && _comPort.IsOpen)
            {
                strCommand = "";
                switch (Mode)
                {
                    case CollecterMode.STACK_CARD:
                        strCommand = (char)0x1b + "%K1";
                        break;
                    default:
                        strCommand = (char)0x1b + "%K0";
                        break;
                }
                return DataToSend(strCommand, strCommand.Length, 0, 0, -1);
            }

            return -1;
        }
        public int ToggleCardPeripherialPosition()
        {
            if (_comPort != null && _comPort.IsOpen)
            {
                strCommand = (char)0x1b + "B";
                return DataToSend(strCommand, strCommand.Length, 0, 0, -1);
            }

            return -1;
        }

        public override int ReadCleaningCounter(ref string Data)
        {
            int iResult = -1;

            if (_comPort != null && _comPort.IsOpen)
            {
                _comPort.FlushBuffer();

                strCommand = (char)0x1b + "%CG";
                // 11 bytes are read, but only the first 10 are turned into the counter string.
                iResult = DataToSend(strCommand, strCommand.Length, 11, 0, -1);
                Data = StringUtils.ConvertDataToString(this.bRetData, 10, false);

                return iResult;
            }
            return iResult;
        }

        public override int ReadPrinterCounter(ref string Data)
        {
            int iResult = -1;

            if (_comPort != null && _comPort.IsOpen)
            {
                _comPort.FlushBuffer();

                strCommand = (char)0x1b + "%Cp";
                iResult = DataToSend(strCommand, strCommand.Length, 11, 0, -1);
                Data = StringUtils.ConvertDataToString(this.bRetData, 10, false);

                return iResult;
            }
            return iResult;
        }

        public override int ReadPrintheadCounter(ref string Data)
        {
            int iResult = -1;

            if (_comPort != null && _comPort.IsOpen)
            {
                _comPort.FlushBuffer();

                strCommand = (char)0x1b + "%Ch";
                iResult = DataToSend(strCommand, strCommand.Length, 11, 0, -1);
                Data = StringUtils.ConvertDataToString(this.bRetData, 10, false);

                return iResult;
            }
            return iResult;
        }

        public override int ResetAllCounters()
        {
            int iResult = -1;

            if (_comPort != null && _comPort.IsOpen)
            {
                _comPort.FlushBuffer();

                strCommand = (char)0x1b + "%CA";
                iResult = DataToSend(strCommand, strCommand.Length, 0, 0, -1);

                return iResult;
            }
            return iResult;
        }

        public override int ResetPrintheadCounter()
        {
            int iResult = -1;

            if (_comPort != null && _comPort.IsOpen)
            {
                _comPort.FlushBuffer();

                strCommand = (char)0x1b + "%CH";
                iResult = DataToSend(strCommand, strCommand.Length, 0, 0, -1);

                return iResult;
            }
            return iResult;
        }

        /// <summary>
        /// Der EasyPrinter stellt bei dieser Funktion 400 sensorwerte, das Array muss entsprechend groß sein.
        /// </summary>
        public int ReadSensorBuffer(ref short[] Data)
        {
            int iResult = -1;

            if (_comPort != null && _comPort.IsOpen)
            {
                _comPort.FlushBuffer();

                strCommand = (char)0x1b + "%SB";
                // 400 values of 5 ASCII digits each give 2000 bytes.
                iResult = DataToSend(strCommand, strCommand.Length, 2000, 0, -1);

                if (iResult == 0)
                {
                    int charcounter = 0;

                    for (int i = 0; i < 400; i++)
                    {
                        // Values beyond Data.Length are skipped. With a shorter array, the loop
                        // still runs to 400, but the remaining fields are never parsed.
                        if (i < Data.Length)
                        {
                            string tmp = "";

                            for (int ii = 0; ii < 5; ii++)
                            {
                                tmp = tmp + (char)bRetData[charcounter++];
                            }

                            try
                            {
                                // Text that is not a number, or is outside the short range, is
                                // stored as 0 instead of failing the call.
                                Data[i] = Convert.ToInt16(tmp);
                            }
                            catch
                            {
                                Data[i] = 0;
                            }
                        }
                    }
                }

                return iResult;
            }

            return iResult;
        }

        /// <summary>
        /// Der EasyPrinter stellt bei dieser Funktion 400 sensorwerte, die ein externen Programm, weiterverarbeiten, speichern kann.
        /// </summary>
        public int ReadSensorBuffer()
        {
            int iResult = -1;

            if (_comPort != null && _comPort.IsOpen)
            {
                _comPort.FlushBuffer();

                strCommand = (char)0x1b + "%SB";
                iResult = DataToSend(strCommand, strCommand.Length, 2000, 0, -1);
            }

            return iResult;
        }

        /// <summary>
        /// Read the actual Sensordata 
        /// <para> Value : The data read from the sensor</para>
        /// </summary>
        public int ReadSensorValue(ref short Data)
        {
            int iResult = -1;

            if (_comPort != null && _comPort.IsOpen)
            {
                _comPort.FlushBuffer();

                strCommand = (char)0x1b + "%SA";
                // A single 5-digit ASCII value.
                iResult = DataToSend(strCommand, strCommand.Length, 5, 0, -1);

                if (iResult == 0)
                {
                    string tmp = "";

                    for (int ii = 0; ii < 5; ii++)
                    {
                        tmp = tmp + (char)bRetData[ii];
                    }

                    try
                    {
                        Data = Convert.ToInt16(tmp);
                    }
                    catch
                    {
                        Data = 0;
                    }
                }
            }

            return iResult;
        }

        /// <summary>
        /// Den aktuellen Sensor Wert auslesen 
        /// </summary>
        public int ReadSensorValue()
        {
            int iResult = -1;

            if (_comPort != null && _comPort.IsOpen)
            {
                _comPort.FlushBuffer();

                strCommand = (char)0x1b + "%SA";
                iResult = DataToSend(strCommand, strCommand.Length, 5, 0, -1);
            }

            return iResult;
        }

        /// <summary>
        /// Read the actual Sensorsareadata 
        /// <para> Value : The data read from the sensor</para>
        /// </summary>
        public int ReadSensorAreas(ref short[] Data)
        {
            int iResult = -1;

            if (_comPort != null && _comPort.IsOpen)
            {
                _comPort.FlushBuffer();

                strCommand = (char)0x1b + "%SD";
                // 8 values of 5 digits give 40 bytes. The 41st requested byte is not parsed.
                iResult = DataToSend(strCommand, strCommand.Length, 41, 0, -1);

                if (iResult == 0)
                {
                    int charcounter = 0;

                    for (int i = 0; i < 8; i++)
                    {
                        if (i < Data.Length)
                        {
                            string tmp = "";

                            for (int ii = 0; ii < 5; ii++)
                            {
                                tmp = tmp + (char)bRetData[charcounter++];
                            }

                            try
                            {
                                Data[i] = Convert.ToInt16(tmp);
                            }
                            catch
                            {
                                Data[i] = 0;
                            }
                        }
                    }
                }
            }

            return iResult;
        }

        /// <summary>
        /// Read the actual Sensorsaredata 
        /// <para> Value : The data read from the sensor</para>
        /// </summary>
        public int ReadSensorBorders(ref short[] Data)
        {
            int iResult = -1;

            if (_comPort != null && _comPort.IsOpen)
            {
                _comPort.FlushBuffer();

                strCommand = (char)0x1b + "%SC";
                // 2 values of 5 digits give 10 bytes. The 11th requested byte is not parsed.
                iResult = DataToSend(strCommand, strCommand.Length, 11, 0, -1);

                if (iResult == 0)
                {
                    int charcounter = 0;

                    for (int i = 0; i < 2; i++)
                    {
                        if (i < Data.Length)
                        {
                            string tmp = "";

                            for (int ii = 0; ii < 5; ii++)
                            {
                                tmp = tmp + (char)bRetData[charcounter++];
                            }

                            try
                            {
                                Data[i] = Convert.ToInt16(tmp);
                            }
                            catch
                            {
                                Data[i] = 0;
                            }
                        }
                    }
                }
            }

            return iResult;
        }

        /// <summary>
        /// Der Der Name entsprechend der Option ohne Enum-"_"
        /// </summary>
        public override string GetInternalOptionName(byte bOption)
        {
            string returnvalue = "";
            switch (bOption)
            {
                case 1:
                    returnvalue = InternalOptions.SL032_StrongLink.ToString().Replace("_", " ");
                    break;
                case 0:
                    returnvalue = InternalOptions.TWN3_TAGnology.ToString().Replace("_", " ");
                    break;
                // Every value other than 0 and 1 maps to FL20_GIGATEK, the same as 255.
                default:// 255
                    returnvalue = InternalOptions.FL20_GIGATEK.ToString().Replace("_", " ");
                    break;
            }
            return returnvalue;
        }

        /// <summary>
        /// entsprechend des eingetragenen optionenNames die Option Value.
        /// </summary>
        public override byte GetInternalOptionValue(string Option)
        {
            byte returnvalue = 255;

            switch (Option)
            {
                case "SL032 StrongLink":
                    returnvalue = 1;
                    break;
                case "TWN3 TAGnology":
                    returnvalue = 0;
                    break;
                // Names not listed here, including "FL20 GIGATEK", return 255. The match is exact
                // and case-sensitive.
                default:// 255
                    returnvalue = 255;
                    break;
            }

            return returnvalue;
        }

        /// <summary>
        /// liefert die internen Optionen als string-Array mit leerzeichen statt "_" bei den inernen Optionen des EasyPrinter<br />
        /// Die Reihenfolge der Optionen<br />
        /// [0] = TWN3_TAGnology <br/>
        /// [1] = SL032_StrongLink <br/>
        /// [2] = FL20_GIGATEK
        /// <para />
        /// </summary>
        /// <returns>string-Array</returns>

        public override string[] GetInternalOptions()
        {
            // Enum.GetNames orders the names by underlying value: 0 TWN3, 1 SL032, 255 FL20.
            string[] AOptions = Enum.GetNames(typeof(InternalOptions));

            for (int i = 0; i < AOptions.Length; i++)
            {
                AOptions[i] = AOptions[i].Replace("_", " ");
            }

            return AOptions;
        }

        public override int ReadDirectionDetection(ref string Data)
        {
            int iResult = -1;

            if (_comPort != null && _comPort.IsOpen)
            {
                _comPort.FlushBuffer();

                strCommand = (char)0x1b + "#";
                iResult = DataToSend(strCommand, strCommand.Length, 9, 0, -1);
                Data = StringUtils.ConvertDataToString(this.bRetData, 9, false);

                return iResult;
            }

            return iResult;
        }

        public override int TransparentMode(bool bOn)
        {
            if (_comPort != null && _comPort.IsOpen)
            {
                strCommand = "";
                if (bOn)
                {
                    strCommand = (char)0x1b + "%T";
                }
                else
                {
                    strCommand = (char)0x1b + "%EPS3_AUX_MODE_OFF";
                }
                return DataToSend(strCommand, strCommand.Length, 0, 0, -1);
            }

            return -1;
        }
        #endregion

        #region Farbkarten
        #region Import
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);

        [DllImport("user32.dll")]
        public static extern IntPtr GetDC(IntPtr hwnd);

        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateCompatibleDC(IntPtr hdc);

        [DllImport("user32.dll")]
        public static extern int ReleaseDC(IntPtr hwnd, IntPtr hdc);

        [DllImport("gdi32.dll")]
        public static extern int DeleteDC(IntPtr hdc);

        [DllImport("gdi32.dll")]
        public static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);

        [DllImport("gdi32.dll")]
        public static extern int BitBlt(IntPtr hdcDst, int xDst, int yDst, int w, int h, IntPtr hdcSrc, int xSrc, int ySrc, int rop);
        #endregion

        #region locals
        static int SRCCOPY = 13369376; // (DWORD) 0x00CC0020 (copy)
        #endregion

        #region Copy to 8/1 bpp
        [StructLayout(LayoutKind.Sequential)]
        public struct BITMAPINFO
        {
            public uint biSize;
            public int biWidth;
            public int biHeight;
            public short biPlanes;
            public short biBitCount;
            public uint biCompression;
            public uint biSizeImage;
            public int biXPelsPerMeter;
            public int biYPelsPerMeter;
            public uint biClrUsed;
            public uint biClrImportant;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public uint[] cols;
        }

        /// <summary>
        /// calls CreateDIBSection so the dib is mapped via a shared section of memory. 
        /// The user is given ptr to the bit pixels. this avoids need to copy after GetDIBits
        /// Also, does graphic device interface support 1bit deep. Need to use system palette to create "mono" pallette
        /// </summary>
        /// <param name="Usage"></param>
        /// <param name="bits"></param>
        /// <param name="hSection"></param>
        /// <param name="dwOffset"></param>

        [DllImport("gdi32.dll")]
        private static extern IntPtr CreateDIBSection(IntPtr hdc, ref BITMAPINFO bmi, uint Usage, out System.IntPtr bits, IntPtr hSection, uint dwOffset);
        static uint BI_RGB = 0;
        static uint DIB_RGB_COLORS = 0; /* color table in RGBs */

        private uint MAKERGB(int r, int g, int b)
        {
            // The bytes are packed as b | r<<8 | g<<16. This is not the RGBQUAD order (blue,
            // green, red), but it is harmless for the grey and black/white palettes used here,
            // where r = g = b.
            return ((uint)(b & 0xff) | ((uint)(r & 0xff) << 8) | ((uint)(g & 0xff) << 16));
        }

        /// <summary>
        /// Converts a bitmap to a 1-bpp or 8-bpp DIB through GDI. The 1-bpp palette is black and
        /// white, and the 8-bpp palette is a linear grey ramp.
        /// </summary>
        private System.Drawing.Bitmap CopyToBpp(System.Drawing.Bitmap b, int bpp)
        {
            System.IntPtr bits;
            IntPtr hdc;
            switch (bpp)
            {
                case 1:
                case 8:
                    {
                        int w = b.Width, h = b.Height;
                        IntPtr hbmp = b.GetHbitmap(); // this is the bitmap converted to our current display pixel depth 
                        BITMAPINFO bmi = new BITMAPINFO();
                        bmi.biSize = 40;  // the structure size
                        bmi.biWidth = w;
                        bmi.biHeight = h;
                        bmi.biPlanes = 1;
                        bmi.biBitCount = (short)bpp;         // bit depth
                        bmi.biCompression = BI_RGB;
                        // Row bytes for 1 bpp are rounded up to whole bytes. This formula does not
                        // apply to 8 bpp, and it does not use the 4-byte row alignment; GDI
                        // recomputes the size when biCompression is BI_RGB.
                        bmi.biSizeImage = (uint)(((w + 7) & 0xFFFFFFF8) * h / 8);
                        bmi.biXPelsPerMeter = 1000000; // not really important
                        bmi.biYPelsPerMeter = 1000000; // not really important

                        uint ncols = (uint)1 << bpp;
                        bmi.biClrUsed = ncols;
                        bmi.biClrImportant = ncols;
                        bmi.cols = new uint[256]; // use the fill in your own palette 

                        int i;
                        if (bpp == 1) // 1-color bitmap
                        {
                            bmi.cols[0] = MAKERGB(0, 0, 0); // gray[0];
                            bmi.cols[1] = MAKERGB(0xff, 0xff, 0xff); // gray[15];
                        }
                        else // 8 bitmap 256-color bitmap
                        {
                            for (i = 0; i < ncols; i++)
                                bmi.cols[i] = MAKERGB(i, i, i);
                        }
                        // The DIB section with its palette receives a BitBlt from the source DDB.
                        // GDI maps the colours to the nearest palette entry, which gives the 1-bpp
                        // or 8-bpp conversion.
                        IntPtr newBmp = CreateDIBSection(IntPtr.Zero, ref bmi, DIB_RGB_COLORS, out bits, IntPtr.Zero, 0);
                        hdc = GetDC(IntPtr.Zero);
                        IntPtr sourceDC = CreateCompatibleDC(hdc);
                        SelectObject(sourceDC, hbmp);
                        IntPtr destDC = CreateCompatibleDC(hdc);
                        SelectObject(destDC, newBmp);
                        BitBlt(destDC, 0, 0, w, h, sourceDC, 0, 0, SRCCOPY);
                        // FromHbitmap makes a managed bitmap from the handle, so newBmp and hbmp
                        // can be deleted right afterwards. The DCs must be deleted before their
                        // selected bitmaps.
                        Bitmap cpyBmp = System.Drawing.Image.FromHbitmap(newBmp);
                        DeleteDC(sourceDC);
                        DeleteDC(destDC);
                        ReleaseDC(IntPtr.Zero, hdc);
                        DeleteObject(hbmp);
                        DeleteObject(newBmp);

                        return (cpyBmp);
                    }
            }
            // For bit depths other than 1 or 8, a 1x1 placeholder bitmap is returned.
            return (new Bitmap(1, 1));
        }
        #endregion
        #endregion

        public override string CreatePrintDC(string strCommand)
        {
            // iMinY starts at 999 and iMaxY at 100. If every bitmap lies above Y 999, or ends
            // below Y 100, these seed values take the place of the real extent.
            int iMinY = 999, iMaxY = 100;
            int iHeight = 0;

            BasicPrinterBitmap actBitmap = null;

            // Without bitmaps, no raster data is added and the command string passes through
            // unchanged.
            if (_ListBitmap.Count == 0)
                return strCommand;

            uint maxWidth = 0;

            #region Create full print area
            Graphics g = Graphics.FromImage(_PrintDC);
            g.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;

            // SourceCopy together with a white fill resets the shared canvas, so bitmaps from an
            // earlier print do not remain.
            g.FillRectangle(Brushes.White, 0, 0, _PrintDC.Width, _PrintDC.Height);
            for (int i = 0; i < this._ListBitmap.Count; i++)
            {
                actBitmap = _ListBitmap[i];

                if (actBitmap.PosY < iMinY)
                    iMinY = (int)actBitmap.PosY;

                if ((actBitmap.PosY + actBitmap.Height) > iMaxY)
                    iMaxY = (int)(actBitmap.PosY + actBitmap.Height);

                // Width and PosX of a bitmap are in bytes (8 dots each), so the right edge in
                // pixels is (PosX + Width) * 8. Example: PosX 2 and Width 10 give 96 pixels.
                if ((actBitmap.PosX * 8) + (actBitmap.Width * 8) > maxWidth)
                    maxWidth = (actBitmap.PosX * 8) + (actBitmap.Width * 8);

                // The width is multiplied by 8 because the stored width is in bytes. The image is
                // then rotated 180 degrees and flipped on X, which leaves a vertical flip that
                // matches the mirrored Y placement below.
                Bitmap bmp = ImageSizer.ResizeImageBySize(actBitmap.Bitmap, (int)actBitmap.Height, (int)actBitmap.Width * 8);
                bmp.RotateFlip(RotateFlipType.Rotate180FlipX);

                Dither d = new Dither();
                Bitmap ditherBmp;
                if (actBitmap.Dither != Ditheringalgorithm.None)
                    ditherBmp = d.Dithering(bmp, actBitmap.Dither);
                else
                    ditherBmp = bmp.Clone(new Rectangle(0, 0, bmp.Width, bmp.Height), bmp.PixelFormat);
                d = null;
                bmp.Dispose();

                // Bitmaps are placed with Y mirrored: card PosY counts from the bottom edge of the
                // 1150-row canvas. PosX is in bytes, so it is multiplied by 8 to get pixels.
                // Example: PosX 3, PosY 100 and Height 200 draw at x 24, y 850.
                // The clip keeps the copy to the image's own rectangle; Mono's GDI+ would copy
                // beyond it and blacken the rest of the canvas.
                g.SetClip(new Rectangle((int)actBitmap.PosX * 8, CARD_HEIGHT - (int)actBitmap.Height - (int)actBitmap.PosY, ditherBmp.Width, ditherBmp.Height));
                g.DrawImage(ditherBmp, actBitmap.PosX * 8, CARD_HEIGHT - (int)actBitmap.Height - (int)actBitmap.PosY);
                g.ResetClip();
                ditherBmp.Dispose();
            }
            g.Dispose();
            #endregion

            #region Copy print area for printing
            strCommand = strCommand + (char)0x1b + "%y" + iMinY.ToString("D4");

            // Clamps the crop width to the canvas so that Clone does not throw for bitmaps placed
            // past the right edge.
            if (maxWidth > _PrintDC.Width - 1)
                maxWidth = (uint)_PrintDC.Width;

            // A bitmap that reaches past the top edge of the card is printed up to that edge.
            if (iMaxY > CARD_HEIGHT)
                iMaxY = CARD_HEIGHT;

            iHeight = iMaxY - iMinY;

            // Keeps the crop rectangle inside the canvas. Without this clamp, Clone throws when
            // the requested band extends past the bitmap.
            if (iHeight > _PrintDC.Height - iMinY - 1)
                iHeight = _PrintDC.Height - iMinY - 1;

            // Crops the band from CARD_HEIGHT - iMaxY down to the lowest placed bitmap. The canvas
            // is flipped vertically, so card Y grows upward in bitmap coordinates. Example: iMinY
            // 200 and iMaxY 500 give a rectangle starting at row 650 with height 300.
            Bitmap rectBmpRgb = _PrintDC.Clone(new Rectangle(0, CARD_HEIGHT - iMaxY, (int)maxWidth, iHeight), _PrintDC.PixelFormat);
            Bitmap rectBmp = CopyToBpp(rectBmpRgb, 1);

            byte[] buffer = null;
            int width = 0;
            int height = 0;
            int lineskip = 0;

            BitmapReader.ReadBmp2ByteArray(rectBmp, ref buffer, ref width, ref height, ref lineskip);
            int counter = 0;

            string strTmp = "";
            for (int y = 0; y < height; y++)
            {
                // Each raster line is sent as ESC Q, one byte holding the byte count, then the
                // data. Because it is a single byte, lines wider than 255 bytes (2040 dots) would
                // not fit.
                strTmp = (char)0x1B + "Q" + (char)(width / 8);

                for (int x = 0; x < width / 8; x++)
                {
                    // Bytes are inverted because the 1-bpp palette maps index 0 to black, while
                    // the printer expects set bits for dark dots.
                    strTmp = strTmp + ((char)~buffer[counter++]);
                }
                strCommand = strCommand + strTmp;

                while ((counter % 4) != 0) counter++;
            }

            rectBmp.Dispose();
            #endregion

            return strCommand;
        }

        protected override void HandleReceivedData(DataReceivedEventArgs e)
        {
            int Diagnosis = 0;
            // Diagnosis 1 marks a timeout in the message event.
            if (e.TimeoutOccured)
                Diagnosis = 1;

            // The synchronous answer is always delivered. The hex/text message event is raised
            // only when forwarding is enabled.
            if (this._MessageToStateHandler)
            {
                DoSyncAnswer(e);
                DoMessageEvent(this, new PrinterMessageEventArgs(PrinterMessageEventArgs.PrinterMessageType.msgCXone,
                    "(" + StringUtils.ConvertDataToString(e.Data, e.BytesReceived, false) + ") :: " + StringUtils.ConvertDataToHexString(e.Data, e.BytesReceived),
                    e.Data, e.BytesReceived, Diagnosis));
            }
            else
                DoSyncAnswer(e);
        }

        #region gekapselte private zu den Interfacemethoden
        private string SetPrintArea(string strCommand)
        {
            // The seeds are inverted so that the first area replaces them: StartX 96 and StartY
            // 1400 are the upper limits.
            uint StartX = 96, EndX = 0;
            uint StartY = PRINTEND, EndY = 0;

            PrintArea printArea;
            for (int i = 0; i < _ListPrintArea.Count; i++)
            {
                printArea = _ListPrintArea[i];

                if (printArea.StartX < StartX)
                    StartX = printArea.StartX;

                if (printArea.StartY < StartY)
                    StartY = printArea.StartY;

                if (printArea.EndX > EndX)
                    EndX = printArea.EndX;

                if (printArea.EndY > EndY)
                    EndY = printArea.EndY;
            }

            // The uint values can never be below PRINTSTART, so only the upper clamp to PRINTEND
            // has any effect.
            StartY = StartY > PRINTEND ? PRINTEND : StartY < PRINTSTART ? PRINTSTART : StartY;
            EndY = EndY > PRINTEND ? PRINTEND : EndY < PRINTSTART ? PRINTSTART : EndY;

            // Without registered areas, the whole card is used: Y 0..1400 and X 0..96.
            if (_ListPrintArea.Count == 0)
            {
                StartY = PRINTSTART;
                EndY = PRINTEND;
                StartX = 0;
                EndX = 96;
            }

            strCommand = strCommand + (char)0x1b + "%d" + StartY.ToString("D4") + EndY.ToString("D4");

            // When the print-without-erase flag is set, P is sent in place of the L1 erase over
            // the combined area.
            if (this._PrintWithoutErase)
            {
                strCommand = strCommand + (char)0x1b + "P";
            }
            else
            {
                strCommand = strCommand + (char)0x1b + "L1" + StartX.ToString("D2") + StartY.ToString("D4") + EndX.ToString("D2") + EndY.ToString("D4");
            }

            return strCommand;
        }

        private string PrintText(string strCommand)
        {
            EasyPrinterText printerText;

            for (int i = 0; i < _ListPrinterText.Count; i++)
            {
                printerText = _ListPrinterText[i];

                // Orientation and font are sent again for every text, so no state carries over
                // from the text before it.
                if (printerText.Rotate180Degrees)
                {
                    strCommand = strCommand + (char)0x1b + "T";
                }
                else
                {
                    strCommand = strCommand + (char)0x1b + "U";
                }

                if (printerText.Landscape)
                {
                    strCommand = strCommand + (char)0x1b + "N";
                }
                else
                {
                    strCommand = strCommand + (char)0x1b + "O";
                }

                switch (printerText.FontSize)
                {
                    case PrinterFonts.Small:
                        {
                            strCommand = strCommand + (char)0x1b + "C" + (char)0x1b + "b0" + (char)0x1b + "w0";
                        }
                        break;
                    case PrinterFonts.SmallDoubleHeight:
                        {
                            strCommand = strCommand + (char)0x1b + "C" + (char)0x1b + "b0" + (char)0x1b + "w1";
                        }
                        break;
                    case PrinterFonts.SmallDoubleWidth:
                        {
                            strCommand = strCommand + (char)0x1b + "C" + (char)0x1b + "b1" + (char)0x1b + "w0";
                        }
                        break;
                    case PrinterFonts.SmallDoubleAll:
                        {
                            strCommand = strCommand + (char)0x1b + "C" + (char)0x1b + "b1" + (char)0x1b + "w1";
                        }
                        break;
                    case PrinterFonts.Medium:
                        {
                            strCommand = strCommand + (char)0x1b + "D" + (char)0x1b + "b0" + (char)0x1b + "w0";
                        }
                        break;
                    case PrinterFonts.MediumDoubleHeight:
                        {
                            strCommand = strCommand + (char)0x1b + "D" + (char)0x1b + "b0" + (char)0x1b + "w1";
                        }
                        break;
                    case PrinterFonts.MediumDoubleWidth:
                        {
                            strCommand = strCommand + (char)0x1b + "D" + (char)0x1b + "b1" + (char)0x1b + "w0";
                        }
                        break;
                    case PrinterFonts.MediumDoubleAll:
                        {
                            strCommand = strCommand + (char)0x1b + "D" + (char)0x1b + "b1" + (char)0x1b + "w1";
                        }
                        break;
                    case PrinterFonts.Large:
                        {
                            strCommand = strCommand + (char)0x1b + "E" + (char)0x1b + "b0" + (char)0x1b + "w0";
                        }
                        break;
                    case PrinterFonts.LargeDoubleHeight:
                        {
                            strCommand = strCommand + (char)0x1b + "E" + (char)0x1b + "b0" + (char)0x1b + "w1";
                        }
                        break;
                    case PrinterFonts.LargeDoubleWidth:
                        {
                            strCommand = strCommand + (char)0x1b + "E" + (char)0x1b + "b1" + (char)0x1b + "w0";
                        }
                        break;
                    case PrinterFonts.LargeDoubleAll:
                        {
                            strCommand = strCommand + (char)0x1b + "E" + (char)0x1b + "b1" + (char)0x1b + "w1";
                        }
                        break;
                }

                // PosX goes into a 2-digit field and PosY into a 4-digit field. Larger values
                // widen the field.
                strCommand = strCommand + (char)0x1b + "%x" + printerText.PosX.ToString("D2") + (char)0x1b + "%y" + printerText.PosY.ToString("D4");

                // The text is sent raw, with no escaping. An ESC character inside it would be read
                // as a command.
                strCommand = strCommand + printerText.Text;
            }

            return strCommand;
        }
        #endregion

        /// <summary>
        /// The values are the option bytes used by GetInternalOptionName and
        /// GetInternalOptionValue.
        /// </summary>
        public enum InternalOptions
        {
            SL032_StrongLink = 1, 
            
            TWN3_TAGnology = 0,

            FL20_GIGATEK = 255
        }

        /// <summary>
        /// The values select the erase command in SendEraseArea: NON_PERMANENT to L1, PERMANENT to
        /// L2, CARD_EDGE to L4, and NONE to the zero L0 telegram.
        /// </summary>
        public enum EasyAreaEraseType
        {
            NONE = 0,

            NON_PERMANENT = 1,

            PERMANENT = 2,

            CARD_EDGE = 3
        }
    }
}
