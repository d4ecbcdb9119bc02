/*
 * Windows Forms demo front end that drives a card printer through the EasyPrinter component. It
 * opens a port, feeds or waits for a card, builds and prints jobs of text and bitmaps, ejects the
 * card, and runs service functions such as firmware loading, printer settings and raw
 * transparent-mode I/O. Each printer call returns an Int16 code that goes to DoErrorMessage, where
 * ERR_OK shows nothing. The _State field holds the current ApplicationState, and after each action
 * HandleEnabledState enables the controls whose Tag flags share a bit with it. Waits for a card to
 * arrive or leave are done by attaching a handler to timerStatus and polling GetState. Barcode
 * validation runs the same feed, print and eject cycle on a worker thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using VELSATO.Components;
using VELSATO.RFID;

namespace EasyPrinterS3Demo
{
    /// <summary>
    /// Main window, and the only owner of the printer component and of the application state that
    /// gates the controls.
    /// </summary>
    public class Form1 : Form
    {
        /// <summary>
        /// Local error code for a bitmap that cannot be built or found. DoErrorMessage shows it
        /// next to the library's codes.
        /// </summary>
        private const Int16 BITMAPERROR = 3856;
        /// <summary>
        /// Local error code for an empty barcode read. ArrangeBarcodeValidationPrinterData returns
        /// it and DoErrorMessage maps it to its own message.
        /// </summary>
        private const Int16 NO_BC_READ = 3857;

        /// <summary>
        /// Form1_Shown reads UserMode from these settings to decide which tabs stay visible.
        /// </summary>
        Properties.Settings _Settings = new Properties.Settings();

        /// <summary>
        /// Stop request for the barcode validation worker. The UI thread sets it, and the worker
        /// checks it between steps and in its polling loops.
        /// </summary>
        private bool _bfAbort;
        /// <summary>
        /// Null means no validation is running. btnStartStop and Form1_FormClosing use that test to
        /// decide whether to start, stop or refuse to close.
        /// </summary>
        private Thread _BarcodeValidationThread;
        /// <summary>
        /// Copy of txtValidateBarcodeDir.Text, kept in sync by its TextChanged handler, so the
        /// worker builds file paths from this string and not from the control.
        /// ArrangeBarcodeValidationPrinterData may append a trailing separator to it.
        /// </summary>
        private string _BarcodeValidationPath;
        /// <summary>
        /// Current mode. Some handlers compare it with == to choose a branch, and
        /// HandleEnabledState ANDs it with each control's Tag.
        /// </summary>
        private ApplicationState _State;
        /// <summary>
        /// Controls whose Enabled flag follows _State. Each entry must carry an ApplicationState in
        /// its Tag, because HandleEnabledState casts the Tag without a check.
        /// </summary>
        private List<Control> _ControlsToHandleEnables;

        public Form1()
        {
            // Must run first: every control used below, including the timers and the printer
            // component, is created here.
            InitializeComponent();

            // Windowstitle
            this.Text = Application.ProductName + " v" + Application.ProductVersion;

            // Initial Status handling
            _ControlsToHandleEnables = new List<Control>();
            // The Tags must be set before HandleEnabledState reads them, so registration comes
            // before the first state update.
            RegisterControlsToHandleEnable();
            // Start with the printer closed, so only the open button and the interface selection
            // can be used.
            _State = ApplicationState.PRINTER_CLOSED;
            HandleEnabledState();

            // register an event handler for the firmware loader events
            _EasyPrinter.LoaderEvent += new EasyPrinter.PrinterLoaderEventHandler(_EasyPrinter_LoaderEvent);
            // Set here as well as in btnStartStop, which resets it again before each worker start.
            _bfAbort = false;
            _BarcodeValidationThread = null;
            // Seeds the path from the designer's default folder text; later edits reach it through
            // txtValidateBarcodeDir_TextChanged.
            _BarcodeValidationPath = txtValidateBarcodeDir.Text;
        }

        /// <summary>
        /// Blocks closing while the validation worker is alive. The user must stop it with
        /// btnStartStop, which joins the thread and clears the field.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A non-null thread field means a worker was started and not yet stopped and joined.
            if (_BarcodeValidationThread != null)
            {
                MessageBox.Show("Stop Barcode-Validation before closing dialog!", "Info", MessageBoxButtons.OK);
                e.Cancel = true;
            }
            else
            {
                e.Cancel = false;
            }
        }

        /// <summary>
        /// Trims the tab set by the UserMode setting once the form is first shown.
        /// </summary>
        private void Form1_Shown(object sender, EventArgs e)
        {
            // "MAG" hides only the extended service tab, "PRO" keeps every tab, and any other
            // value, including an empty one, hides both the extended service and magnet tabs.
            if (_Settings.UserMode == "MAG")
            {
                tabCardActions.TabPages.Remove(tabExtService);
            }
            else if (_Settings.UserMode == "PRO")
            {
                // nothing to do
            }
            else //STANDARD
            {
                tabCardActions.TabPages.Remove(tabExtService);
                tabCardActions.TabPages.Remove(tabMagnet);
            }
        }

        /// <summary>
        /// Ties each gated control to the set of states in which it may be used, by storing the OR
        /// of those states in its Tag. Clearing first lets the method run again without duplicate
        /// entries.
        /// </summary>
        private void RegisterControlsToHandleEnable()
        {
            _ControlsToHandleEnables.Clear();

            // The open button and the interface selection are the only controls tagged
            // PRINTER_CLOSED, so after closing these two are all the user can reach.
            btnOpenPrinter.Tag = ApplicationState.PRINTER_CLOSED;
            _ControlsToHandleEnables.Add(btnOpenPrinter);
            btnClosePrinter.Tag = ApplicationState.PRINTER_OPEND | ApplicationState.CARD_IN_PRINTER;
            _ControlsToHandleEnables.Add(btnClosePrinter);
            btnFirmwareVersion.Tag = ApplicationState.PRINTER_OPEND | ApplicationState.CARD_IN_PRINTER;
            _ControlsToHandleEnables.Add(btnFirmwareVersion);

            // Tagged WAIT_FOR_CARD as well, because while waiting this button reads "Cancel" and
            // stops the wait.
            btnEnablePrinter.Tag = ApplicationState.PRINTER_OPEND | ApplicationState.WAIT_FOR_CARD;
            _ControlsToHandleEnables.Add(btnEnablePrinter);
            chkCardFromHopper.Tag = ApplicationState.PRINTER_OPEND;
            _ControlsToHandleEnables.Add(chkCardFromHopper);

            btnEjectCard.Tag = ApplicationState.CARD_IN_PRINTER;
            _ControlsToHandleEnables.Add(btnEjectCard);
            // Reset is reachable in every open state listed here, so it can leave a card wait or
            // transparent mode.
            btnReset.Tag =  ApplicationState.PRINTER_OPEND
                            | ApplicationState.WAIT_FOR_CARD
                            | ApplicationState.CARD_IN_PRINTER
                            | ApplicationState.TRANSPARENTMODE_ON;
            _ControlsToHandleEnables.Add(btnReset);

            btnState.Tag = ApplicationState.PRINTER_OPEND | ApplicationState.CARD_IN_PRINTER;
            _ControlsToHandleEnables.Add(btnState);

            btnPrintText.Tag = ApplicationState.CARD_IN_PRINTER ;
            _ControlsToHandleEnables.Add(btnPrintText);

            grpDithering.Tag = ApplicationState.CARD_IN_PRINTER;
            _ControlsToHandleEnables.Add(grpDithering);

            interfaceSelection.Tag = ApplicationState.PRINTER_CLOSED;
            _ControlsToHandleEnables.Add(interfaceSelection);

            tabText.Tag = ApplicationState.CARD_IN_PRINTER;
            _ControlsToHandleEnables.Add(tabText);

            parPrintEnergy.Tag = ApplicationState.PRINTER_OPEND | ApplicationState.CARD_IN_PRINTER;
            _ControlsToHandleEnables.Add(parPrintEnergy);

            grpDirectionDetection.Tag = ApplicationState.CARD_IN_PRINTER;
            _ControlsToHandleEnables.Add(grpDirectionDetection);

            firmwareLoaderView.Tag = ApplicationState.PRINTER_OPEND;
            _ControlsToHandleEnables.Add(firmwareLoaderView);

            tabValidation.Tag = ApplicationState.CARD_IN_PRINTER;
            _ControlsToHandleEnables.Add(tabValidation);

            // Kept enabled in TRANSPARENTMODE_ON, so the mode button and the raw send and receive
            // controls stay usable after the mode is switched on.
            grpTransMode.Tag = ApplicationState.CARD_IN_PRINTER | ApplicationState.TRANSPARENTMODE_ON;
            _ControlsToHandleEnables.Add(grpTransMode);

            grpTrwMaterialType.Tag = ApplicationState.PRINTER_OPEND;
            _ControlsToHandleEnables.Add(grpTrwMaterialType);
            grpPrinterInfo.Tag = ApplicationState.PRINTER_OPEND;
            _ControlsToHandleEnables.Add(grpPrinterInfo);
            grpDisplayText.Tag = ApplicationState.PRINTER_OPEND;
            _ControlsToHandleEnables.Add(grpDisplayText);

            // The chip card tab stays usable when the reader view reports READER_OPEND through
            // PcScMifareReaderView_AppStateChanged.
            tabRFID.Tag = ApplicationState.CARD_IN_PRINTER |
                ApplicationState.READER_OPEND;
            _ControlsToHandleEnables.Add(tabRFID);

            printerSetting.Tag = ApplicationState.PRINTER_OPEND;
            _ControlsToHandleEnables.Add(printerSetting);

            grpPrintBarcode.Tag = ApplicationState.CARD_IN_PRINTER;
            _ControlsToHandleEnables.Add(grpPrintBarcode);

            // Tagged BARCODE_VALIDATION, so the Start/Stop button inside this group stays enabled
            // while the worker runs and the rest is disabled.
            grpValidateBarcode.Tag = ApplicationState.PRINTER_OPEND | ApplicationState.BARCODE_VALIDATION;
            _ControlsToHandleEnables.Add(grpValidateBarcode);

            tabMagnet.Tag = ApplicationState.CARD_IN_PRINTER;
            _ControlsToHandleEnables.Add(tabMagnet);

            grpCalibration.Tag = ApplicationState.CARD_IN_PRINTER;
            _ControlsToHandleEnables.Add(grpCalibration);
        }

        /// <summary>
        /// A control is enabled when its Tag shares at least one bit with _State. For example, with
        /// _State = CARD_IN_PRINTER, btnClosePrinter (PRINTER_OPEND | CARD_IN_PRINTER) is enabled
        /// and btnOpenPrinter (PRINTER_CLOSED) is disabled. A true bfPartnerThread skips all
        /// updates, because Windows Forms controls must only be changed on the thread that created
        /// them.
        /// </summary>
        private void HandleEnabledState(bool bfPartnerThread = false)
        {
            if (!bfPartnerThread)
            {
                foreach (Control control in _ControlsToHandleEnables)
                {
                    // The enum is combined with | and tested with &, so a Tag can name several
                    // states at once.
                    if ((_State & (ApplicationState)control.Tag) > 0)
                        control.Enabled = true;
                    else
                        control.Enabled = false;
                }
            }
        }

        /// <summary>
        /// ERR_OK shows nothing, so callers may pass every result here. ERROR_UNKNOWN and any code
        /// not listed both give "Unknown Error!".
        /// </summary>
        private void DoErrorMessage(Int16 ErrorNumber)
        {
            // Library enum values are cast to short so they can share one switch with ERR_OK and
            // the two local constants.
            switch (ErrorNumber)
            {
                case EasyPrinter.ERR_OK: // No Error
                    break;

                case (short)EasyPrinter.PrinterError.ERROR_UNKNOWN:
                    MessageBox.Show("Unknown Error!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case (short)EasyPrinter.PrinterError.ERROR_PORT_NOT_OPEN: // Port not open
                    MessageBox.Show("The selected printer port could not be opened!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case (short)EasyPrinter.PrinterError.ERROR_PORT_NOT_AVAILABLE: // Port access failure
                    MessageBox.Show("The selected printer port is not available!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case (short)EasyPrinter.PrinterError.ERROR_PORT_ALREADY_OPEN: // Port already open
                    MessageBox.Show("The selected printer port is already opened!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case (short)EasyPrinter.PrinterError.ERROR_MAGNET_DATA:
                    MessageBox.Show("Magnetic data coul not be read!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case (short)EasyPrinter.PrinterError.ERROR_BOOTLADER:
                    MessageBox.Show("Firmwareloading failed! Please try again with ROM Bootloader (serial connection only!)",
                        "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;

                case (short)MifareErrors.AUTH_ERROR: // Authentication failure
                    MessageBox.Show("Authentication Error!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case (short)MifareErrors.NO_CARD: // No contact to card
                    MessageBox.Show("No card inserted!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case (short)MifareErrors.DEFECTIVE_CARD: // Defective card
                    MessageBox.Show("Defective card inserted!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case (short)MifareErrors.READER_IN_USE: // Reader is occupied by other application
                    MessageBox.Show("The reader is already in use!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case (short)MifareErrors.NO_CARD_POWER: // Power up card failure
                    MessageBox.Show("Could not power up card!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case (short)MifareErrors.CANT_STARTUP: // Start up card failure
                    MessageBox.Show("Could not startup card!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case (short)MifareErrors.READ_ERROR: // Error at reading card
                    MessageBox.Show("Error at reading the card!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case (short)MifareErrors.WRITE_ERROR: // Error at writing card
                    MessageBox.Show("Error at writing the card!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case (short)MifareErrors.UNKNOWN_CARD: // Card type not known
                    MessageBox.Show("Card type is not known!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case (short)MifareErrors.KEY_NOT_AVAILABLE: // Key for operation not available
                    MessageBox.Show("Key for operation is not available!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;

                // The two local codes come from the barcode print setup methods, not from the
                // printer component.
                case BITMAPERROR:
                    MessageBox.Show("Bitmap not available!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case NO_BC_READ:
                    MessageBox.Show("Barcode could not be read!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;

                default:
                    MessageBox.Show("Unknown Error!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
            }
        }

        /// <summary>
        /// Marks the link visited and hands its mailto URI to the shell, which opens the default
        /// mail handler.
        /// </summary>
        private void lnkVELSATO_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            lnkVELSATO.LinkVisited = true;
            System.Diagnostics.Process.Start("mailto:info@ana-u.example");
        }

        /// <summary>
        /// The picture chosen here is the one ArrangePrinterData copies, rotates and sends when the
        /// text card is printed.
        /// </summary>
        private void picPrint_Click(object sender, EventArgs e)
        {
            if (ofdBitmap.ShowDialog() == DialogResult.OK)
            {
                picPrint.Image = Image.FromFile(ofdBitmap.FileName);
            }
        }

        /// <summary>
        /// Shows the firmware string on success. The error path shows the message box instead, and
        /// the enable state is refreshed either way.
        /// </summary>
        private void btnFirmwareVersion_Click(object sender, EventArgs e)
        {
            string szFirmware = "";

            Int16 ret = _EasyPrinter.GetFirmware(ref szFirmware);
            if (ret == EasyPrinter.ERR_OK)
            {
                txtFirmwareVersion.Text = szFirmware;
            }
            else
            {
                DoErrorMessage(ret);
            }

            HandleEnabledState();
        }

        /// <summary>
        /// No return code is checked: the UI goes back to the closed state whatever ClosePrinter
        /// does.
        /// </summary>
        private void btnClosePrinter_Click(object sender, EventArgs e)
        {
            _EasyPrinter.ClosePrinter();
            _State = ApplicationState.PRINTER_CLOSED;
            HandleEnabledState();
        }

        /// <summary>
        /// The state changes only when the port opens, so a failed open leaves the form closed and
        /// then shows the error.
        /// </summary>
        private void btnOpenPrinter_Click(object sender, EventArgs e)
        {
            Int16 ret = _EasyPrinter.OpenPrinter(interfaceSelection.PrinterPort);
            if (ret == EasyPrinter.ERR_OK)
            {
                _State = ApplicationState.PRINTER_OPEND;
            }
            HandleEnabledState();
            DoErrorMessage(ret);
        }

        /// <summary>
        /// One button with two roles. In WAIT_FOR_CARD it cancels the wait through DisablePrinter;
        /// otherwise it asks for a card, either fed from the hopper or inserted by hand after
        /// EnablePrinter, and starts polling timerStatus.
        /// </summary>
        private void btnEnablePrinter_Click(object sender, EventArgs e)
        {
            Int16 ret = EasyPrinter.ERR_OK;

            // Exact comparison: the cancel branch runs only while the state is just WAIT_FOR_CARD.
            if (_State == ApplicationState.WAIT_FOR_CARD)
            {
                ret = _EasyPrinter.DisablePrinter();
                if (ret == EasyPrinter.ERR_OK)
                {
                    btnEnablePrinter.Text = "Enable";
                    _State = ApplicationState.PRINTER_OPEND;
                    HandleEnabledState();
                    timerStatus.Enabled = false;
                    // Removing with a new delegate works because delegates with the same target
                    // and method compare equal. This detaches the handler attached below.
                    timerStatus.Tick -= new EventHandler(timerStatusWaitForCard_Tick);
                }
            }
            else
            {
                // The checkbox chooses the feed source. Both calls lead to the same wait-for-card
                // polling on success.
                if (chkCardFromHopper.Checked)
                {
                    ret = _EasyPrinter.FeedCardFromHopper();
                }
                else
                {
                    ret = _EasyPrinter.EnablePrinter();
                }
                if (ret == EasyPrinter.ERR_OK)
                {
                    btnEnablePrinter.Text = "Cancel";
                    _State = ApplicationState.WAIT_FOR_CARD;
                    HandleEnabledState();
                    // timerStatus ticks every 250 ms, set in InitializeComponent, and
                    // timerStatusWaitForCard_Tick decides when to stop.
                    timerStatus.Tick += new EventHandler(timerStatusWaitForCard_Tick);
                    timerStatus.Enabled = true;
                    timerStatus.Start();
                }
            }
            DoErrorMessage(ret);
        }

        /// <summary>
        /// Polls the printer while waiting for a card. The timer is stopped at the start of each
        /// tick and restarted only if no card is in yet, so ticks never overlap a slow GetState.
        /// </summary>
        private void timerStatusWaitForCard_Tick(object sender, EventArgs e)
        {
            timerStatus.Enabled = false;
            byte state = 0;
            Int16 ret = _EasyPrinter.GetState(ref state);
            if (ret == EasyPrinter.ERR_OK)
            {
                // Each successful poll also refreshes the state bit display.
                stateView.PrinterStateBits = state;
                // A set CARD_IN_PRINTER bit ends the wait. The handler is detached, the timer
                // stays off, and the button label goes back to "Enable".
                if ((state & (byte)EasyPrinter.PrinterStateBits.CARD_IN_PRINTER) > 0)
                {
                    _State = ApplicationState.CARD_IN_PRINTER;
                    btnEnablePrinter.Text = "Enable";
                    timerStatus.Tick -= new EventHandler(timerStatusWaitForCard_Tick);
                }
                else
                    timerStatus.Enabled = true;
            }
            else
            {
                // A failed poll abandons the wait and returns to PRINTER_OPEND before the error is
                // shown.
                _State = ApplicationState.PRINTER_OPEND;
                timerStatus.Tick -= new EventHandler(timerStatusWaitForCard_Tick);
                DoErrorMessage(ret);
            }
            HandleEnabledState();
        }

        /// <summary>
        /// After a successful eject, timerStatusWaitForCardEjected_Tick polls until the card is
        /// out.
        /// </summary>
        private void btnEjectCard_Click(object sender, EventArgs e)
        {
            Int16 ret = _EasyPrinter.EjectCard();
            if (ret == EasyPrinter.ERR_OK)
            {
                // No Tag in RegisterControlsToHandleEnable names this state, so a control stays
                // enabled here only if its Tag shares a bit with it.
                _State = ApplicationState.WAIT_FOR_CARD_EJECTED;
                HandleEnabledState();
                timerStatus.Tick += new EventHandler(timerStatusWaitForCardEjected_Tick);
                timerStatus.Enabled = true;
            }
            DoErrorMessage(ret);
        }

        /// <summary>
        /// Counterpart of the card-wait poll, with the same stop-then-maybe-restart timer pattern.
        /// It ends once the low four bits of the state byte are all clear.
        /// </summary>
        private void timerStatusWaitForCardEjected_Tick(object sender, EventArgs e)
        {
            timerStatus.Enabled = false;
            byte state = 0;
            Int16 ret = _EasyPrinter.GetState(ref state);
            if (ret == EasyPrinter.ERR_OK)
            {
                stateView.PrinterStateBits = state;
                // Example: a state byte of 0x30 gives 0x30 & 0x0F = 0, which ends the wait, while
                // 0x31 keeps polling.
                if ((state & 0x0F) == 0)
                {
                    _State = ApplicationState.PRINTER_OPEND;
                    timerStatus.Tick -= new EventHandler(timerStatusWaitForCardEjected_Tick);
                }
                else
                    timerStatus.Enabled = true;
            }
            else
            {
                // On a failed poll it also falls back to PRINTER_OPEND and detaches.
                // DoErrorMessage below runs on both paths, and ERR_OK shows nothing.
                _State = ApplicationState.PRINTER_OPEND;
                timerStatus.Tick -= new EventHandler(timerStatusWaitForCardEjected_Tick);
            }
            HandleEnabledState();
            DoErrorMessage(ret);
        }

        /// <summary>
        /// One-shot status read for the state bit display. It changes no state, only refreshes the
        /// enables and shows any error.
        /// </summary>
        private void btnState_Click(object sender, EventArgs e)
        {
            byte state = 0;
            Int16 ret = _EasyPrinter.GetState(ref state);
            if (ret == EasyPrinter.ERR_OK)
            {
                stateView.PrinterStateBits = state;
            }
            HandleEnabledState();
            DoErrorMessage(ret);
        }

        /// <summary>
        /// Printing happens only if the whole job was built; ArrangePrinterData has already shown
        /// any error.
        /// </summary>
        private void btnPrintText_Click(object sender, EventArgs e)
        {
            if (ArrangePrinterData() == EasyPrinter.ERR_OK)
                StartPrint();
        }

        /// <summary>
        /// Builds the text card job. Each step runs only while ret is still ERR_OK, so the first
        /// failing code is kept to the end and reported once.
        /// </summary>
        private Int16 ArrangePrinterData()
        {
            Int16 ret = _EasyPrinter.InitPrintData();

            // With "valid date only" checked, the job has a smaller print area and just the date
            // line, added after the if/else.
            if (chkValidUntilOnly.Checked == true)
            {
                if (ret == EasyPrinter.ERR_OK)
                    ret = _EasyPrinter.AddPrintArea(65, 75, 100, 680);
            }
            else
            {
                if (ret == EasyPrinter.ERR_OK)
                    ret = _EasyPrinter.AddPrintArea(0, 96, 100, 1100);

                if (ret == EasyPrinter.ERR_OK)
                    ret = _EasyPrinter.AddText(textName.Value, 40, 650, true, false, EasyPrinter.PrinterFont.FNT_HELMV18U, false);
                if (ret == EasyPrinter.ERR_OK)
                    ret = _EasyPrinter.AddText(textCompany.Value, 50, 650, true, false, EasyPrinter.PrinterFont.FNT_HELMV35U, false);
                if (ret == EasyPrinter.ERR_OK)
                    ret = _EasyPrinter.AddText(textPosition.Value, 55, 650, true, false, EasyPrinter.PrinterFont.FNT_DEVICEW48, false);

                if (ret == EasyPrinter.ERR_OK)
                {
                    // new Bitmap copies the displayed image, so the rotation below does not turn
                    // the picture shown in picPrint.
                    Bitmap bmp = new Bitmap(picPrint.Image);
                    bmp.RotateFlip(RotateFlipType.Rotate270FlipNone);
                    // Floyd-Steinberg is the fallback, matching rbFloyd being checked by default;
                    // the other two radio buttons override it.
                    EasyPrinter.Ditheringalgorithms dithering = EasyPrinter.Ditheringalgorithms.DA_FLOYD_STEINBERG;
                    if (rbNone.Checked == true)
                        dithering = EasyPrinter.Ditheringalgorithms.DA_NONE;
                    else if (rbStucki.Checked == true)
                        dithering = EasyPrinter.Ditheringalgorithms.DA_STUCKI;

                    ret = _EasyPrinter.AddBitmap(20, 700, bmp, 390, 300, dithering);
                }
            }

            // The date line is added in both branches. ToShortDateString follows the current
            // culture's date format.
            if (ret == EasyPrinter.ERR_OK)
                ret = _EasyPrinter.AddText("Valid until: " + dtValidUntil.Value.ToShortDateString(), 70, 650, true, false, EasyPrinter.PrinterFont.FNT_HELMV35U, false);

            HandleEnabledState();
            DoErrorMessage(ret);

            return ret;
        }

        /// <summary>
        /// PrintCard exceptions are shown and mapped to ERROR_UNKNOWN. On success the eject wait
        /// starts, but only on the UI thread. The worker does its own eject polling.
        /// </summary>
        private Int16 StartPrint(bool bfPartnerThread = false)
        {
            // ret stays 0 only until PrintCard returns or throws.
            Int16 ret = 0;

            try
            {
                ret = _EasyPrinter.PrintCard();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                ret = (short)EasyPrinter.PrinterError.ERROR_UNKNOWN;
            }

            if (ret == EasyPrinter.ERR_OK)
            {
                _State = ApplicationState.WAIT_FOR_CARD_EJECTED;
                HandleEnabledState(bfPartnerThread);
                if (!bfPartnerThread)
                {
                    // The method group is converted to the same delegate that
                    // timerStatusWaitForCardEjected_Tick later removes with new EventHandler, so
                    // attach and detach match.
                    timerStatus.Tick += timerStatusWaitForCardEjected_Tick;
                    timerStatus.Enabled = true;
                }
            }
            DoErrorMessage(ret);

            return ret;
        }

        /// <summary>
        /// Writes the editor value to the printer. The designer limits that value to -100 through
        /// 100.
        /// </summary>
        private void parPrintEnergy_Save_Click(object sender, EventArgs e)
        {
            Int16 ret = _EasyPrinter.SetPrintEnergy(parPrintEnergy.Value);
            DoErrorMessage(ret);
            HandleEnabledState();
        }

        /// <summary>
        /// On success the printer's current energy replaces the editor value; on failure the editor
        /// keeps its old value and the error is shown.
        /// </summary>
        private void parPrintEnergy_Read_Click(object sender, EventArgs e)
        {
            Int16 val = 0;

            Int16 ret = _EasyPrinter.GetPrintEnergy(ref val);
            if (ret == EasyPrinter.ERR_OK)
            {
                parPrintEnergy.Value = val;
            }
            else
            {
                DoErrorMessage(ret);
            }
            HandleEnabledState();
        }

        /// <summary>
        /// Shows the text ReadDirectionDetection returns, or the error if the read fails.
        /// </summary>
        private void btnDirectionDetection_Click(object sender, EventArgs e)
        {
            string szDir = "";
            Int16 ret = _EasyPrinter.ReadDirectionDetection(ref szDir);
            if (ret == EasyPrinter.ERR_OK)
            {
                txtDirectionDetection.Text = szDir;
            }
            else
            {
                DoErrorMessage(ret);
            }
            HandleEnabledState();
        }

        /// <summary>
        /// The file must exist before loading starts. FIRMWARE_LOADING is set first so the enables
        /// change before LoadFirmware runs. The state returns to PRINTER_OPEND only through
        /// _EasyPrinter_LoaderEvent, at 100 percent or on an error.
        /// </summary>
        private void firmwareLoaderView_Firmware_Load_Click(object sender, EventArgs e)
        {
            if (System.IO.File.Exists(firmwareLoaderView.FirmwareFilename))
            {
                _State = ApplicationState.FIRMWARE_LOADING;
                HandleEnabledState();
                Int16 ret = _EasyPrinter.LoadFirmware(firmwareLoaderView.FirmwareFilename, firmwareLoaderView.UseRomBootloader);
                if (ret != EasyPrinter.ERR_OK)
                    DoErrorMessage(ret);
            }
            else
            {
                MessageBox.Show("Firmwarefile does not exist!", "Error Firmwarefile", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Loader progress handler. The work is wrapped in a MethodInvoker and run with Invoke, so
        /// the control updates and state changes happen on the UI thread whatever thread raises the
        /// event. Invoke blocks the raising thread until the UI has run it.
        /// </summary>
        private void _EasyPrinter_LoaderEvent(object sender, EasyPrinter.PrinterLoaderEventArgs e)
        {
            MethodInvoker invoker = new MethodInvoker(() =>
            {
                firmwareLoaderView.Progress = e.ProgressInPercent;
                if (e.ProgressInPercent == 100)
                {
                    _State = ApplicationState.PRINTER_OPEND;
                    HandleEnabledState();
                }
                // Checked apart from the 100 percent case, so an error reported with full progress
                // still restores the state and shows its message.
                if (e.ErrorNumber != 0)
                {
                    _State = ApplicationState.PRINTER_OPEND;
                    HandleEnabledState();
                    DoErrorMessage(e.ErrorNumber);
                }
            });

            this.Invoke(invoker);
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            // Replaces the designer's placeholder item with the material names the component
            // supplies.
            grpTrwMaterialType.ComboItems = EasyPrinter.GetTrwMaterialTypes();
        }

        /// <summary>
        /// Same build-then-print pattern as the text card, using the area and lines from the
        /// Validation tab.
        /// </summary>
        private void btnValidationPrint_Click(object sender, EventArgs e)
        {
            if (ArrangeValidationPrinterData() == EasyPrinter.ERR_OK)
                StartPrint();
        }

        /// <summary>
        /// Lays out three text lines and a bitmap inside the chosen print area. Positions are
        /// fractions of the area's length (x span) and height (y span). With the defaults (x 10 to
        /// 85, y 870 to 1100) length is 75 and height is 230, and the integer divisions below
        /// truncate.
        /// </summary>
        private Int16 ArrangeValidationPrinterData()
        {
            Int16 ret = _EasyPrinter.InitPrintData();

            Int16 length = (Int16)(numValidationXPosTo.Value - numValidationXPosFrom.Value);
            Int16 height = (Int16)(numValidationYPosTo.Value - numValidationYPosFrom.Value);
            // Width-to-height ratio of the picture box control, not of the loaded image. With the
            // 90 by 90 box it is 1.0, so the bitmap is as tall as it is wide.
            float divisor = ((float)(picValidationPrint.Width)) / picValidationPrint.Height;

            if (rbValidationPortrait.Checked == true)
            {
                // Defaults: 10 + 5 + 75 / 3 = 40, the common x for all three lines.
                uint xpos = (uint)(numValidationXPosFrom.Value + 5 + (length / 3));

                if (ret == EasyPrinter.ERR_OK)
                    ret = _EasyPrinter.AddPrintArea((uint)numValidationXPosFrom.Value, (uint)numValidationXPosTo.Value,
                        (uint)numValidationYPosFrom.Value, (uint)numValidationYPosTo.Value);

                // The lines sit at a quarter, half and three quarters of the height. With defaults
                // that is y 870 + 57 = 927, 870 + 115 = 985 and 870 + 172 = 1042.
                if (ret == EasyPrinter.ERR_OK)
                    ret = _EasyPrinter.AddText(txtValidationLine1.Value, xpos,
                        (uint)(numValidationYPosFrom.Value + (height / 4)), false, chkValidationRotate180.Checked, EasyPrinter.PrinterFont.FNT_HELMV18U, false);
                if (ret == EasyPrinter.ERR_OK)
                    ret = _EasyPrinter.AddText(txtValidationLine2.Value, xpos,
                        (uint)(numValidationYPosFrom.Value + (2 * height / 4)), false, chkValidationRotate180.Checked, EasyPrinter.PrinterFont.FNT_HELMV35U, false);
                if (ret == EasyPrinter.ERR_OK)
                    ret = _EasyPrinter.AddText(txtValidationLine3.Value, xpos,
                        (uint)(numValidationYPosFrom.Value + (3 * height / 4)), false, chkValidationRotate180.Checked, EasyPrinter.PrinterFont.FNT_HELMV18U, false);
                if (ret == EasyPrinter.ERR_OK)
                {
                    Bitmap bmp = new Bitmap(picValidationPrint.Image);
                    EasyPrinter.Ditheringalgorithms dithering = EasyPrinter.Ditheringalgorithms.DA_FLOYD_STEINBERG;
                    // Defaults give x 12, y 895 and a size of 8 * 75 / 3 = 200 by 200 * 1.0 = 200.
                    ret = _EasyPrinter.AddBitmap((uint)(numValidationXPosFrom.Value + 2), (uint)(numValidationYPosFrom.Value + 25),
                        bmp, (uint)(8 * length / 3), (uint)(8 * length / 3 * divisor), dithering);
                }
            }
            else // landscape
            {
                // Shared y for the three landscape lines. With defaults: 1100 - 50 - 230 / 3 =
                // 974.
                uint ypos = (uint)(numValidationYPosTo.Value - 50 - (height / 3));

                if (ret == EasyPrinter.ERR_OK)
                    ret = _EasyPrinter.AddPrintArea((uint)numValidationXPosFrom.Value, (uint)numValidationXPosTo.Value,
                        (uint)numValidationYPosFrom.Value, (uint)numValidationYPosTo.Value);

                // The lines step along x at a quarter, half and three quarters of the length. With
                // defaults that is x 28, 47, and 71 (which includes the extra 5).
                if (ret == EasyPrinter.ERR_OK)
                    ret = _EasyPrinter.AddText(txtValidationLine1.Value, (uint)(numValidationXPosFrom.Value + (length / 4)), ypos,
                        true, chkValidationRotate180.Checked, EasyPrinter.PrinterFont.FNT_HELMV18U, false);
                if (ret == EasyPrinter.ERR_OK)
                    ret = _EasyPrinter.AddText(txtValidationLine2.Value, (uint)(numValidationXPosFrom.Value + (2 * length / 4)), ypos,
                        true, chkValidationRotate180.Checked, EasyPrinter.PrinterFont.FNT_HELMV35U, false);
                if (ret == EasyPrinter.ERR_OK)
                    ret = _EasyPrinter.AddText(txtValidationLine3.Value, (uint)(numValidationXPosFrom.Value + (3 * length / 4) + 5), ypos,
                        true, chkValidationRotate180.Checked, EasyPrinter.PrinterFont.FNT_HELMV18U, false);
                // The bitmap is height/3 - 50 high, so a print area lower than 153 rows has no
                // room for it and gets the texts alone.
                if (ret == EasyPrinter.ERR_OK && height / 3 - 50 > 0)
                {
                    Bitmap bmp = new Bitmap(picValidationPrint.Image);
                    bmp.RotateFlip(RotateFlipType.Rotate270FlipNone);
                    EasyPrinter.Ditheringalgorithms dithering = EasyPrinter.Ditheringalgorithms.DA_FLOYD_STEINBERG;
                    // With the defaults the bitmap is 560 wide and 26 high, placed at y 999.
                    ret = _EasyPrinter.AddBitmap((uint)(numValidationXPosFrom.Value + 2), (uint)(numValidationYPosTo.Value - (height / 3) - 25),
                        bmp, (uint)(8 * (length - 5)), (uint)(height / 3 - 50), dithering);
                }
            }

            HandleEnabledState();
            DoErrorMessage(ret);

            return ret;
        }

        /// <summary>
        /// Picture for the validation print. It is read at print time from
        /// picValidationPrint.Image.
        /// </summary>
        private void picValidationPrint_Click(object sender, EventArgs e)
        {
            if (ofdBitmap.ShowDialog() == DialogResult.OK)
            {
                picValidationPrint.Image = Image.FromFile(ofdBitmap.FileName);
            }
        }

        /// <summary>
        /// The button text records the next action. Starting from "ON", a click changes it to "OFF"
        /// and calls TransparentMode(true), and on success the state becomes TRANSPARENTMODE_ON.
        /// The next click changes it back to "ON", calls TransparentMode(false), and on success
        /// returns to CARD_IN_PRINTER.
        /// </summary>
        private void btnAuxMode_Click(object sender, EventArgs e)
        {
            bool bfOn;
            if (btnAuxMode.Text == "OFF")
            {
                btnAuxMode.Text = "ON";
                bfOn = false;
            }
            else
            {
                btnAuxMode.Text = "OFF";
                bfOn = true;
            }

            Int16 ret = _EasyPrinter.TransparentMode(bfOn);
            if (ret == EasyPrinter.ERR_OK)
            {
                if (btnAuxMode.Text == "OFF")
                {
                    _State = ApplicationState.TRANSPARENTMODE_ON;
                }
                else
                {
                    _State = ApplicationState.CARD_IN_PRINTER;
                }
            }
            DoErrorMessage(ret);
            HandleEnabledState();
        }

        /// <summary>
        /// Sends the bytes converted from the text box with Commons.StringToByteArray, passing
        /// their length so the whole array goes out.
        /// </summary>
        private void btnAuxSend_Click(object sender, EventArgs e)
        {
            byte[] data = Commons.StringToByteArray(txtAuxSend.Text);
            Int16 ret = _EasyPrinter.SendData(data, (Int16)data.Length, 0);
            DoErrorMessage(ret);
            HandleEnabledState();
        }

        private void btnAuxRecv_Click(object sender, EventArgs e)
        {
            // The buffer is sized from the count box, which the designer limits to 1 through 999.
            byte[] data = new byte[(int)numAuxRecvCnt.Value];
            Int16 count = 0;
            Int16 ret = _EasyPrinter.ReceiveData(ref data, (Int16)numAuxRecvCnt.Value, ref count);
            if (ret == EasyPrinter.ERR_OK)
            {
                txtAuxRecv.Text = Commons.ByteArrayToString(data);
            }
            DoErrorMessage(ret);
            HandleEnabledState();
        }

        /// <summary>
        /// Maps the material type the printer reports to its display name and selects it in the
        /// combo box.
        /// </summary>
        private void grpTrwMaterialType_Read_Click(object sender, EventArgs e)
        {
            VELSATO.Printer.TrwMaterialType mat_type = VELSATO.Printer.TrwMaterialType.UNKNOWN_TYPE;
            Int16 ret = _EasyPrinter.GetTrwMaterialType(ref mat_type);
            if (ret == EasyPrinter.ERR_OK)
            {
                grpTrwMaterialType.SelectedName = EasyPrinter.GetTrwMaterialName(mat_type);
            }
            DoErrorMessage(ret);
            HandleEnabledState();
        }

        private void grpTrwMaterialType_Save_Click(object sender, EventArgs e)
        {
            // Maps the selected name back to a type before writing it, the reverse of the lookup
            // in the Read handler.
            VELSATO.Printer.TrwMaterialType mat_type = EasyPrinter.GetTrwMaterialType(grpTrwMaterialType.SelectedName);
            Int16 ret = _EasyPrinter.SetTrwMaterialType(mat_type);
            DoErrorMessage(ret);
            HandleEnabledState();
        }

        /// <summary>
        /// The ROM bootloader option is offered only for ports whose name contains "COM". For other
        /// ports it is also unchecked, so a hidden choice cannot stay active.
        /// </summary>
        private void interfaceSelection_PrinterPortChanged()
        {
            if (!interfaceSelection.PrinterPort.Contains("COM"))
            {
                firmwareLoaderView.UseRomBootloader = false;
                firmwareLoaderView.RomBootloaderEnable = false;
            }
            else
            {
                firmwareLoaderView.RomBootloaderEnable = true;
            }
        }

        /// <summary>
        /// Pads to 20 characters, adding a space on the left first, then on the right, until the
        /// length is reached. "ABC" gets 9 spaces on the left and 8 on the right. Text of 20 or
        /// more characters is returned unchanged.
        /// </summary>
        private string CenterText(string szText)
        {
            string retstring = szText;
            while (retstring.Length < 20)
            {
                retstring = ' ' + retstring;
                if (retstring.Length < 20)
                {
                    retstring = retstring + ' ';
                }
            }
            return retstring;
        }

        private void btnSetDisplay_Click(object sender, EventArgs e)
        {
            // Four centered lines of 20 characters each form one 80-character string when every
            // box holds at most 20 characters, as their MaxLength allows.
            Int16 ret = _EasyPrinter.SetDisplayText(true,
                CenterText(txtDisplayText1.Text) +
                CenterText(txtDisplayText2.Text) +
                CenterText(txtDisplayText3.Text) +
                CenterText(txtDisplayText4.Text));
            DoErrorMessage(ret);
            HandleEnabledState();
        }

        private void btnResetDisplay_Click(object sender, EventArgs e)
        {
            // false with an empty text: the Reset counterpart of the Set handler.
            Int16 ret = _EasyPrinter.SetDisplayText(false, "");
            DoErrorMessage(ret);
            HandleEnabledState();
        }

        /// <summary>
        /// Lets the chip card reader view report its codes through the same message table as the
        /// printer.
        /// </summary>
        private void PcScMifareReaderView_ErrorInfo(Int16 ErrorNumber)
        {
            DoErrorMessage(ErrorNumber);
        }

        /// <summary>
        /// The reader view replaces the whole state, not single bits, so any printer flags in
        /// _State are dropped until the next change.
        /// </summary>
        private void PcScMifareReaderView_AppStateChanged(ApplicationState State)
        {
            _State = State;
            HandleEnabledState();
        }

        /// <summary>
        /// After confirmation, writes the control's current bits as they are, with no read-back and
        /// no mask, unlike the Set handler.
        /// </summary>
        private void printerSetting_SetDefault_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Do you really want to set to default?", "Set to default?",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
            {
                Int16 ret = _EasyPrinter.SetPrinterSetting(printerSetting.DefinitionBits, printerSetting.ExtDefinitionBits);
                DoErrorMessage(ret);
                HandleEnabledState();
            }
        }

        /// <summary>
        /// Read-modify-write after confirmation: only bits under the control's masks change.
        /// Example: current 0xAC, mask 0x0F, new 0x03 gives (0xAC &amp; 0xF0) | 0x03 = 0xA3. Bits
        /// in DefinitionBits outside the mask are ORed in as well.
        /// </summary>
        private void printerSetting_Set_Click(object sender, EventArgs e)
        {
            byte definitionBits = 0;
            byte extDefinitionBits = 0;

            if (MessageBox.Show("Do you really want to set new printer settings?", "Change printer settings?",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
            {

                // Nothing is written if the read fails; the read's error code is shown instead.
                Int16 ret = _EasyPrinter.GetPrinterSetting(ref definitionBits, ref extDefinitionBits);
                if (ret == EasyPrinter.ERR_OK)
                {
                    definitionBits &= (byte)~printerSetting.DefinitionBitsMask;
                    definitionBits |= printerSetting.DefinitionBits;
                    extDefinitionBits &= (byte)~printerSetting.ExtDefinitionBitsMask;
                    extDefinitionBits |= printerSetting.ExtDefinitionBits;

                    ret = _EasyPrinter.SetPrinterSetting(definitionBits, extDefinitionBits);
                }

                DoErrorMessage(ret);
                HandleEnabledState();
            }
        }

        /// <summary>
        /// Loads the printer's current bits into the control so they can be edited and written back
        /// with the Set handler.
        /// </summary>
        private void printerSetting_Get_Click(object sender, EventArgs e)
        {
            byte definitionBits = 0;
            byte extDefinitionBits = 0;
            Int16 ret = _EasyPrinter.GetPrinterSetting(ref definitionBits, ref extDefinitionBits);
            if (ret == EasyPrinter.ERR_OK)
            {
                printerSetting.DefinitionBits = definitionBits;
                printerSetting.ExtDefinitionBits = extDefinitionBits;
            }

            DoErrorMessage(ret);
            HandleEnabledState();
        }

        /// <summary>
        /// Starts the folder dialog at the typed folder when it exists. A chosen folder updates the
        /// text box, whose TextChanged handler updates _BarcodeValidationPath.
        /// </summary>
        private void btnValidateBarcodeFolder_Click(object sender, EventArgs e)
        {
            if(System.IO.Directory.Exists(txtValidateBarcodeDir.Text))
            {
                folderBrowser.SelectedPath = txtValidateBarcodeDir.Text;
            }
            if (folderBrowser.ShowDialog() == DialogResult.OK)
            {
                txtValidateBarcodeDir.Text = folderBrowser.SelectedPath;
            }
        }

        /// <summary>
        /// txtBarcodeData allows at most two characters, which matches the two characters
        /// CreateBarcodeImage draws.
        /// </summary>
        private void btnPrintBarcode_Click(object sender, EventArgs e)
        {
            if (ArrangeBarcodePrinterData(txtBarcodeData.Text) == EasyPrinter.ERR_OK)
                StartPrint();
        }

        private void txtValidateBarcodeDir_TextChanged(object sender, EventArgs e)
        {
            _BarcodeValidationPath = txtValidateBarcodeDir.Text;
        }

        /// <summary>
        /// Toggles the validation worker. _bfAbort is cleared before the thread starts, so a stop
        /// request left from the last run cannot end the new one at once.
        /// </summary>
        private void btnStartStop_Click(object sender, EventArgs e)
        {
            if (_BarcodeValidationThread == null)
            {
                _bfAbort = false;
                _State = ApplicationState.BARCODE_VALIDATION;
                HandleEnabledState();

                _BarcodeValidationThread = new Thread(new ThreadStart(BarcodeValidationTask));
                _BarcodeValidationThread.Start();
                btnStartStop.Text = "Stop";
            }
            else
            {
                // StopBarcodeValidationThread joins the worker, whose last step sets _State to
                // PRINTER_OPEND, so the refresh below picks up that final state.
                StopBarcodeValidationThread();
                btnStartStop.Text = "Start";
                HandleEnabledState();
            }
        }

        /// <summary>
        /// Builds a job with one generated barcode bitmap. Any exception, such as one from building
        /// the image, becomes BITMAPERROR. The code is returned without a message box.
        /// </summary>
        private Int16 ArrangeBarcodePrinterData(string BarcodeData)
        {
            Int16 ret = EasyPrinter.ERR_OK;

            try
            {
                ret = _EasyPrinter.InitPrintData();

                if (ret == EasyPrinter.ERR_OK)
                    ret = _EasyPrinter.AddPrintArea(0, 99, 100, 1150);

                if (ret == EasyPrinter.ERR_OK)
                {
                    Bitmap bmp = CreateBarcodeImage(BarcodeData);
                    // Turned 180 degrees, the same as the file bitmaps in
                    // ArrangeBarcodeValidationPrinterData.
                    bmp.RotateFlip(RotateFlipType.Rotate180FlipNone);
                    // The 500 by 180 size given here matches the bitmap CreateBarcodeImage draws.
                    ret = _EasyPrinter.AddBitmap(17, 900, bmp, 500, 180, EasyPrinter.Ditheringalgorithms.DA_NONE);
                }
            }
            catch
            {
                ret = BITMAPERROR;
            }

            return ret;
        }

        /// <summary>
        /// Builds the job for one validated card by loading the bitmap named after the barcode data
        /// from _BarcodeValidationPath. The worker passes bfPartnerThread true, so the enables are
        /// not touched from that thread. DoErrorMessage is still called.
        /// </summary>
        private Int16 ArrangeBarcodeValidationPrinterData(string BarcodeData, bool bfPartnerThread = false)
        {
            Int16 ret = _EasyPrinter.InitPrintData();

            if (ret == EasyPrinter.ERR_OK)
                ret = _EasyPrinter.AddPrintArea(0, 99, 100, 1150);

            // An empty read becomes NO_BC_READ even if the area step had already failed.
            if (BarcodeData == string.Empty)
            {
                ret = NO_BC_READ;
            }
            else if (ret == EasyPrinter.ERR_OK)
            {
                try
                {
                    string imgFile = BarcodeData;
                    // Pads to at least two characters, so "1" looks for "01.bmp", while "12" and
                    // "123" are used as they are.
                    while(imgFile.Length<2)
                        imgFile = "0" + imgFile;

                    imgFile = imgFile + ".bmp";
                    // Appends a trailing path separator to the field itself, so later passes reuse
                    // it. An empty path throws here, and the catch turns that into BITMAPERROR.
                    if (_BarcodeValidationPath[_BarcodeValidationPath.Length - 1] != System.IO.Path.DirectorySeparatorChar)
                        _BarcodeValidationPath = _BarcodeValidationPath + System.IO.Path.DirectorySeparatorChar;

                    // A missing file is reported as BITMAPERROR, the same code used for a load
                    // failure.
                    if (System.IO.File.Exists(_BarcodeValidationPath + imgFile))
                    {
                        Bitmap bmp = new Bitmap(_BarcodeValidationPath + imgFile);
                        bmp.RotateFlip(RotateFlipType.Rotate180FlipNone);
                        ret = _EasyPrinter.AddBitmap(15, 150, bmp, 540, 900, EasyPrinter.Ditheringalgorithms.DA_FLOYD_STEINBERG);
                    }
                    else
                    {
                        ret = BITMAPERROR;
                    }
                }
                catch
                {
                    ret = BITMAPERROR;
                }
            }

            HandleEnabledState(bfPartnerThread);
            DoErrorMessage(ret);

            return ret;
        }

        /// <summary>
        /// Draws the barcode data as large glyphs in the "Bar-Code 39" font, with the same text in
        /// Arial below, on a white 500 by 180 bitmap.
        /// </summary>
        private Bitmap CreateBarcodeImage(string BarcodeData)
        {
            Bitmap bmp = new Bitmap(500, 180);
            Graphics g = Graphics.FromImage(bmp);

            // Bar-Code39 hat nur 2 Zeichen
            BarcodeData = BarcodeData.Replace("*", "");
            if(BarcodeData.Length>2)
                BarcodeData = BarcodeData.Substring(0, 2);
            // Code 39 uses '*' as its start and stop character. Any '*' in the input is removed
            // first, then the first two characters are wrapped, so "12345" becomes "*12*".
            BarcodeData = "*" + BarcodeData + "*";

            g.FillRectangle(Brushes.White, new Rectangle(0, 0, 500, 180));
            StringFormat strFormat = new StringFormat();
            strFormat.Alignment = StringAlignment.Center;
            // GDI+ substitutes another font if this one is not installed, and then the top text
            // comes out as plain characters.
            Font font = new Font("Bar-Code 39", 75);
            g.DrawString(BarcodeData, font, Brushes.Black, new Rectangle(0, 15, 500, 150), strFormat);

            font = new Font("Arial", 20);
            g.DrawString(BarcodeData, font, Brushes.Black, new Rectangle(0, 130, 500, 180), strFormat);

            font.Dispose();
            g.Dispose();

            return bmp;
        }


        /// <summary>
        /// Asks the worker to stop and waits for it, blocking the UI thread until the loop notices
        /// _bfAbort and has ejected the card. A pass can be inside its 2000 ms pause before the
        /// read, so the wait can take that long.
        /// </summary>
        private void StopBarcodeValidationThread()
        {
            if (_BarcodeValidationThread != null)
            {
                _bfAbort = true;
                _BarcodeValidationThread.Join();
                _BarcodeValidationThread = null;
            }
        }

        /// <summary>
        /// Worker loop for barcode validation, one card per pass: feed or enable, wait for the
        /// card, toggle the peripheral position, read the data, print the matching bitmap or eject,
        /// then wait until the card is out. It runs off the UI thread, so print setup is called
        /// with bfPartnerThread true. _bfAbort or a failed printer call ends the loop.
        /// </summary>
        private void BarcodeValidationTask()
        {
            // Holds the data ReadRFID returns; it is reused across passes and overwritten by each
            // read.
            string szBarcodeData = string.Empty;
            Int16 ret = EasyPrinter.ERR_OK;

            // PRINTER_OPEND here also means "card is out", the condition that ends the eject wait
            // inside each pass.
            ApplicationState appState = ApplicationState.PRINTER_OPEND;
            byte printerState = 0;
            try
            {
                while (!_bfAbort && ret == EasyPrinter.ERR_OK)
                {
                    if (ret == EasyPrinter.ERR_OK)
                    {
                        if (chkCardFromHopper.Checked)
                            ret = _EasyPrinter.FeedCardFromHopper();
                        else
                            ret = _EasyPrinter.EnablePrinter();
                    }

                    if (ret == EasyPrinter.ERR_OK)
                        appState = ApplicationState.WAIT_FOR_CARD;

                    // Polls every 100 ms until a card is in. A failed GetState shows the error and
                    // leaves a non-OK ret, which ends both this loop and the outer one.
                    while (ret == EasyPrinter.ERR_OK && !_bfAbort && appState != ApplicationState.CARD_IN_PRINTER)
                    {
                        ret = _EasyPrinter.GetState(ref printerState);
                        if (ret == EasyPrinter.ERR_OK)
                        {
                            if ((printerState & (byte)EasyPrinter.PrinterStateBits.CARD_IN_PRINTER) > 0)
                                appState = ApplicationState.CARD_IN_PRINTER;
                        }
                        else
                        {
                            appState = ApplicationState.PRINTER_OPEND;
                            DoErrorMessage(ret);
                        }
                        Thread.Sleep(100);
                    }

                    if (ret == EasyPrinter.ERR_OK && !_bfAbort)
                    {
                        ret = _EasyPrinter.ToggleCardPeripherialPosition();
                    }

                    if (ret == EasyPrinter.ERR_OK && !_bfAbort)
                    {
                        // A fixed two-second pause separates the toggle from the read.
                        Thread.Sleep(2000);
                        ret = _EasyPrinter.ReadRFID(ref szBarcodeData);
                    }

                    if (ret == EasyPrinter.ERR_OK && !_bfAbort)
                    {
                        // If the job cannot be built (an empty read or a missing bitmap), the card
                        // is ejected instead. ret then takes the eject result, so the loop goes on
                        // to the next card when the eject works.
                        ret = ArrangeBarcodeValidationPrinterData(szBarcodeData, true);
                        // StartPrint's return code is not kept, so ret stays at the arrange result
                        // and the eject wait below runs after a print.
                        if (ret == EasyPrinter.ERR_OK)
                            StartPrint(true);
                        else
                            ret = _EasyPrinter.EjectCard();

                        // appState is CARD_IN_PRINTER when this loop starts. It polls every 100 ms
                        // until the low four state bits are clear or GetState fails.
                        while (ret == EasyPrinter.ERR_OK && !_bfAbort && appState != ApplicationState.PRINTER_OPEND)
                        {
                            ret = _EasyPrinter.GetState(ref printerState);
                            if (ret == EasyPrinter.ERR_OK)
                            {
                                if ((printerState & 0x0F) == 0)
                                    appState = ApplicationState.PRINTER_OPEND;
                            }
                            else
                            {
                                appState = ApplicationState.PRINTER_OPEND;
                            }
                            Thread.Sleep(100);
                        }
                    }
                }
            }
            catch
            {
                // An exception also ejects the card and returns to PRINTER_OPEND. The lines after
                // the catch then run as well, so the eject is sent twice on this path.
                _EasyPrinter.EjectCard();
                _State = ApplicationState.PRINTER_OPEND;
            }

            // Every exit of the loop, whether stopped, failed or thrown, ends with an eject and
            // the PRINTER_OPEND state, which the UI applies after the join.
            _EasyPrinter.EjectCard();
            _State = ApplicationState.PRINTER_OPEND;
        }

        /// <summary>
        /// Reads all tracks. The count box is filled on both paths, and "D3" pads it to three
        /// digits, so 7 shows as "007".
        /// </summary>
        private void btnMagnetcardRead_Click(object sender, EventArgs e)
        {
            string szData = "";
            Int16 datacount = 0;
            Int16 ret = _EasyPrinter.ReadMagnetData(EasyPrinter.MagnetTracks.TRACK_ALL, ref szData, ref datacount);
            if (ret == EasyPrinter.ERR_OK)
            {
                txtMagnetcardDataCount.Text = datacount.ToString("D3");
                txtMagnetcardData.Text = szData;
            }
            else
            {
                txtMagnetcardDataCount.Text = datacount.ToString("D3");
                txtMagnetcardData.Text = "Error at reading magnetcard!";
            }

            HandleEnabledState();
            DoErrorMessage(ret);
        }

        /// <summary>
        /// Cleans up the current mode before rebooting. A card wait has its timer stopped and both
        /// polling handlers detached; removing a handler that is not attached does nothing.
        /// Transparent mode is switched off and its button label restored. The form then assumes
        /// PRINTER_OPEND, and only the Reboot result is reported.
        /// </summary>
        private void btnReset_Click(object sender, EventArgs e)
        {
            Int16 ret = EasyPrinter.ERR_OK;
            if (_State == ApplicationState.WAIT_FOR_CARD || _State == ApplicationState.WAIT_FOR_CARD_EJECTED)
            {
                timerStatus.Enabled = false;
                timerStatus.Tick -= new EventHandler(timerStatusWaitForCard_Tick);
                timerStatus.Tick -= new EventHandler(timerStatusWaitForCardEjected_Tick);
            }
            else if (_State == ApplicationState.TRANSPARENTMODE_ON)
            {
                btnAuxMode.Text = "ON";
                ret = _EasyPrinter.TransparentMode(false);
            }

            btnEnablePrinter.Text = "Enable";
            _State = ApplicationState.PRINTER_OPEND;

            ret = _EasyPrinter.Reboot();
            DoErrorMessage(ret);
            HandleEnabledState();

        }

        /// <summary>
        /// Sends the calibration command, then waits a fixed time before ejecting the card.
        /// </summary>
        private void btnCalibration_Click(object sender, EventArgs e)
        {
            Int16 ret = EasyPrinter.ERR_OK;

            // start calibration
            byte[] calibrate = Commons.HexStringToByte("1B25613032303030");
            ret = _EasyPrinter.SendData(calibrate, (Int16)calibrate.Length, 0);

            if (ret == EasyPrinter.ERR_OK)
            {
                _State = ApplicationState.WAIT_TIMEOUT;
                HandleEnabledState();
                // timerTimeout gives one tick after 12 seconds, replacing the 250 ms interval set
                // by the designer, and timerTimeoutWait_Tick handles it.
                timerTimeout.Tick += new EventHandler(timerTimeoutWait_Tick);
                timerTimeout.Interval = 12000;
                timerTimeout.Enabled = true;
            }
            DoErrorMessage(ret);
        }

        /// <summary>
        /// One-shot end of the calibration wait. The timer is stopped and the handler detached
        /// first, so the tick cannot repeat. The card is then ejected and the eject wait started,
        /// the same as btnEjectCard_Click.
        /// </summary>
        private void timerTimeoutWait_Tick(object sender, EventArgs e)
        {
            timerTimeout.Enabled = false;
            timerTimeout.Tick -= new EventHandler(timerTimeoutWait_Tick);
            Int16 ret = _EasyPrinter.EjectCard();
            if (ret == EasyPrinter.ERR_OK)
            {
                _State = ApplicationState.WAIT_FOR_CARD_EJECTED;
                HandleEnabledState();
                timerStatus.Tick += new EventHandler(timerStatusWaitForCardEjected_Tick);
                timerStatus.Enabled = true;
            }
            HandleEnabledState();
            DoErrorMessage(ret);
        }

        /// <summary>
        /// Disposes the components container, which holds the timers and the printer component that
        /// InitializeComponent creates with it, then lets the base class release the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Created in InitializeComponent with the components container. Every printer call in the
        /// form goes through this one instance, including calls from the validation worker.
        /// </summary>
        private EasyPrinter _EasyPrinter;
        private System.Windows.Forms.Button btnFirmwareVersion;
        private System.Windows.Forms.TextBox txtFirmwareVersion;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnOpenPrinter;
        private System.Windows.Forms.GroupBox grpPrinter;
        private System.Windows.Forms.Button btnClosePrinter;
        private System.Windows.Forms.Button btnEnablePrinter;
        /// <summary>
        /// Shared by the card-arrival and card-eject polls. Which one runs depends on the Tick
        /// handler attached at the time.
        /// </summary>
        private System.Windows.Forms.Timer timerStatus;
        private System.Windows.Forms.Button btnEjectCard;
        private System.Windows.Forms.TabControl tabCardActions;
        private System.Windows.Forms.TabPage tabText;
        private System.Windows.Forms.TabPage tabRFID;
        /// <summary>
        /// Shows the raw state byte from each successful GetState through PrinterStateBits.
        /// </summary>
        private StateView stateView;
        private System.Windows.Forms.Button btnState;
        private TextInput textPosition;
        private TextInput textCompany;
        private TextInput textName;
        private System.Windows.Forms.Button btnPrintText;
        /// <summary>
        /// Its PrinterPort string is passed to OpenPrinter and tested for "COM" when the port
        /// changes.
        /// </summary>
        private InterfaceSelection interfaceSelection;
        private System.Windows.Forms.Label lblInfoVELSATO;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.PictureBox picPrint;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.LinkLabel lnkVELSATO;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.OpenFileDialog ofdBitmap;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.DateTimePicker dtValidUntil;
        private System.Windows.Forms.CheckBox chkValidUntilOnly;
        private System.Windows.Forms.CheckBox chkCardFromHopper;
        private System.Windows.Forms.TabPage tabInternalOptions;
        private System.Windows.Forms.TabPage tabService;
        private ParameterEditor parPrintEnergy;
        private System.Windows.Forms.GroupBox grpDithering;
        private System.Windows.Forms.RadioButton rbStucki;
        private System.Windows.Forms.RadioButton rbFloyd;
        private System.Windows.Forms.RadioButton rbNone;
        private System.Windows.Forms.GroupBox grpDirectionDetection;
        private System.Windows.Forms.Button btnDirectionDetection;
        private System.Windows.Forms.TextBox txtDirectionDetection;
        /// <summary>
        /// Its Tag is PRINTER_OPEND only, so during FIRMWARE_LOADING its enabled state depends on
        /// how the enum bits overlap.
        /// </summary>
        private FirmwareLoaderView firmwareLoaderView;
        private System.Windows.Forms.TabPage tabValidation;
        private TextInput txtValidationLine2;
        private TextInput txtValidationLine1;
        private System.Windows.Forms.GroupBox grpValidationFormat;
        private System.Windows.Forms.RadioButton rbValidationPortrait;
        private System.Windows.Forms.RadioButton rbValidationLandscape;
        private System.Windows.Forms.Button btnValidationPrint;
        private System.Windows.Forms.GroupBox grpValidationArea;
        private System.Windows.Forms.Label label9;
        /// <summary>
        /// The designer limits both y boxes to 100 through 1160 and both x boxes to 10 through 86.
        /// These ranges bound the layout arithmetic in ArrangeValidationPrinterData.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numValidationYPosTo;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.NumericUpDown numValidationYPosFrom;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.NumericUpDown numValidationXPosTo;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.NumericUpDown numValidationXPosFrom;
        private System.Windows.Forms.CheckBox chkValidationRotate180;
        private System.Windows.Forms.PictureBox picValidationPrint;
        private TextInput txtValidationLine3;
        private System.Windows.Forms.GroupBox grpTransMode;
        private System.Windows.Forms.Button btnAuxMode;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown numAuxRecvCnt;
        private System.Windows.Forms.TextBox txtAuxRecv;
        private System.Windows.Forms.Button btnAuxRecv;
        private System.Windows.Forms.Button btnAuxSend;
        private System.Windows.Forms.TextBox txtAuxSend;
        private System.Windows.Forms.Label label13;
        private VELSATO.Controls.EingabeComboGroupBox grpTrwMaterialType;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.GroupBox grpPrinterInfo;
        private System.Windows.Forms.GroupBox grpDisplayText;
        private System.Windows.Forms.Button btnSetDisplay;
        private System.Windows.Forms.Button btnResetDisplay;
        private System.Windows.Forms.TextBox txtDisplayText1;
        private System.Windows.Forms.TextBox txtDisplayText4;
        private System.Windows.Forms.TextBox txtDisplayText3;
        private System.Windows.Forms.TextBox txtDisplayText2;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Label label3;
        /// <summary>
        /// Raises AppStateChanged and ErrorInfo, which the form handles to take over its state and
        /// show its codes.
        /// </summary>
        private PcScMifareReaderView PcScMifareReaderView;
        private System.Windows.Forms.TabPage tabExtService;
        private PrinterSetting printerSetting;
        private System.Windows.Forms.TabPage tabBarcode;
        private System.Windows.Forms.GroupBox grpPrintBarcode;
        private System.Windows.Forms.Button btnPrintBarcode;
        private System.Windows.Forms.TextBox txtBarcodeData;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.GroupBox grpValidateBarcode;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Button btnStartStop;
        private System.Windows.Forms.TextBox txtValidateBarcodeDir;
        private System.Windows.Forms.Button btnValidateBarcodeFolder;
        /// <summary>
        /// Used only by btnValidateBarcodeFolder_Click to choose the folder that holds the barcode
        /// bitmaps.
        /// </summary>
        private System.Windows.Forms.FolderBrowserDialog folderBrowser;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TabPage tabMagnet;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.TextBox txtMagnetcardDataCount;
        private System.Windows.Forms.Label lblMagnetcardDataCount;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.TextBox txtMagnetcardData;
        private System.Windows.Forms.Button btnMagnetcardRead;
        private System.Windows.Forms.Button btnReset;
        private System.Windows.Forms.GroupBox grpCalibration;
        private System.Windows.Forms.Label lblInfoCalib;
        private System.Windows.Forms.Button btnCalibration;
        /// <summary>
        /// Used only for the 12-second calibration wait. Its interval is set when calibration
        /// starts.
        /// </summary>
        private System.Windows.Forms.Timer timerTimeout;

        /// <summary>
        /// Creates and lays out every control and wires its events. Tab order here decides what
        /// Form1_Shown removes. Default values here, such as the validation area 10 to 85 by 870 to
        /// 1100 and the "C:\" validation folder, are the inputs the handlers start from.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.btnFirmwareVersion = new System.Windows.Forms.Button();
            this.txtFirmwareVersion = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnOpenPrinter = new System.Windows.Forms.Button();
            this.chkCardFromHopper = new System.Windows.Forms.CheckBox();
            this.btnState = new System.Windows.Forms.Button();
            this.btnEjectCard = new System.Windows.Forms.Button();
            this.tabCardActions = new System.Windows.Forms.TabControl();
            this.tabText = new System.Windows.Forms.TabPage();
            this.panel2 = new System.Windows.Forms.Panel();
            this.grpDithering = new System.Windows.Forms.GroupBox();
            this.rbStucki = new System.Windows.Forms.RadioButton();
            this.rbFloyd = new System.Windows.Forms.RadioButton();
            this.rbNone = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.picPrint = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.chkValidUntilOnly = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.dtValidUntil = new System.Windows.Forms.DateTimePicker();
            this.btnPrintText = new System.Windows.Forms.Button();
            this.textPosition = new TextInput();
            this.textCompany = new TextInput();
            this.textName = new TextInput();
            this.tabValidation = new System.Windows.Forms.TabPage();
            this.grpValidationArea = new System.Windows.Forms.GroupBox();
            this.label9 = new System.Windows.Forms.Label();
            this.numValidationYPosTo = new System.Windows.Forms.NumericUpDown();
            this.label10 = new System.Windows.Forms.Label();
            this.numValidationYPosFrom = new System.Windows.Forms.NumericUpDown();
            this.label8 = new System.Windows.Forms.Label();
            this.numValidationXPosTo = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.numValidationXPosFrom = new System.Windows.Forms.NumericUpDown();
            this.label14 = new System.Windows.Forms.Label();
            this.btnValidationPrint = new System.Windows.Forms.Button();
            this.grpValidationFormat = new System.Windows.Forms.GroupBox();
            this.chkValidationRotate180 = new System.Windows.Forms.CheckBox();
            this.rbValidationPortrait = new System.Windows.Forms.RadioButton();
            this.rbValidationLandscape = new System.Windows.Forms.RadioButton();
            this.picValidationPrint = new System.Windows.Forms.PictureBox();
            this.txtValidationLine3 = new TextInput();
            this.txtValidationLine2 = new TextInput();
            this.txtValidationLine1 = new TextInput();
            this.tabInternalOptions = new System.Windows.Forms.TabPage();
            this.grpDisplayText = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.txtDisplayText4 = new System.Windows.Forms.TextBox();
            this.txtDisplayText3 = new System.Windows.Forms.TextBox();
            this.txtDisplayText2 = new System.Windows.Forms.TextBox();
            this.txtDisplayText1 = new System.Windows.Forms.TextBox();
            this.btnSetDisplay = new System.Windows.Forms.Button();
            this.btnResetDisplay = new System.Windows.Forms.Button();
            this.grpTransMode = new System.Windows.Forms.GroupBox();
            this.btnAuxRecv = new System.Windows.Forms.Button();
            this.label13 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.numAuxRecvCnt = new System.Windows.Forms.NumericUpDown();
            this.txtAuxRecv = new System.Windows.Forms.TextBox();
            this.btnAuxSend = new System.Windows.Forms.Button();
            this.txtAuxSend = new System.Windows.Forms.TextBox();
            this.btnAuxMode = new System.Windows.Forms.Button();
            this.grpDirectionDetection = new System.Windows.Forms.GroupBox();
            this.btnDirectionDetection = new System.Windows.Forms.Button();
            this.txtDirectionDetection = new System.Windows.Forms.TextBox();
            this.tabRFID = new System.Windows.Forms.TabPage();
            this.PcScMifareReaderView = new PcScMifareReaderView();
            this.tabService = new System.Windows.Forms.TabPage();
            this.grpPrinterInfo = new System.Windows.Forms.GroupBox();
            this.grpTrwMaterialType = new VELSATO.Controls.EingabeComboGroupBox();
            this.firmwareLoaderView = new FirmwareLoaderView();
            this.parPrintEnergy = new ParameterEditor();
            this.tabExtService = new System.Windows.Forms.TabPage();
            this.grpCalibration = new System.Windows.Forms.GroupBox();
            this.btnCalibration = new System.Windows.Forms.Button();
            this.lblInfoCalib = new System.Windows.Forms.Label();
            this.printerSetting = new PrinterSetting();
            this.tabBarcode = new System.Windows.Forms.TabPage();
            this.grpValidateBarcode = new System.Windows.Forms.GroupBox();
            this.label17 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.btnValidateBarcodeFolder = new System.Windows.Forms.Button();
            this.label15 = new System.Windows.Forms.Label();
            this.btnStartStop = new System.Windows.Forms.Button();
            this.txtValidateBarcodeDir = new System.Windows.Forms.TextBox();
            this.grpPrintBarcode = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.btnPrintBarcode = new System.Windows.Forms.Button();
            this.txtBarcodeData = new System.Windows.Forms.TextBox();
            this.tabMagnet = new System.Windows.Forms.TabPage();
            this.panel5 = new System.Windows.Forms.Panel();
            this.txtMagnetcardDataCount = new System.Windows.Forms.TextBox();
            this.lblMagnetcardDataCount = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.txtMagnetcardData = new System.Windows.Forms.TextBox();
            this.btnMagnetcardRead = new System.Windows.Forms.Button();
            this.btnEnablePrinter = new System.Windows.Forms.Button();
            this.grpPrinter = new System.Windows.Forms.GroupBox();
            this.btnReset = new System.Windows.Forms.Button();
            this.interfaceSelection = new InterfaceSelection();
            this.stateView = new StateView();
            this.btnClosePrinter = new System.Windows.Forms.Button();
            this.timerStatus = new System.Windows.Forms.Timer(this.components);
            this.lblInfoVELSATO = new System.Windows.Forms.Label();
            this.lnkVELSATO = new System.Windows.Forms.LinkLabel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.ofdBitmap = new System.Windows.Forms.OpenFileDialog();
            this._EasyPrinter = new EasyPrinter(this.components);
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.folderBrowser = new System.Windows.Forms.FolderBrowserDialog();
            this.timerTimeout = new System.Windows.Forms.Timer(this.components);
            this.tabCardActions.SuspendLayout();
            this.tabText.SuspendLayout();
            this.panel2.SuspendLayout();
            this.grpDithering.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picPrint)).BeginInit();
            this.panel1.SuspendLayout();
            this.tabValidation.SuspendLayout();
            this.grpValidationArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numValidationYPosTo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numValidationYPosFrom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numValidationXPosTo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numValidationXPosFrom)).BeginInit();
            this.grpValidationFormat.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picValidationPrint)).BeginInit();
            this.tabInternalOptions.SuspendLayout();
            this.grpDisplayText.SuspendLayout();
            this.panel4.SuspendLayout();
            this.grpTransMode.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numAuxRecvCnt)).BeginInit();
            this.grpDirectionDetection.SuspendLayout();
            this.tabRFID.SuspendLayout();
            this.tabService.SuspendLayout();
            this.grpPrinterInfo.SuspendLayout();
            this.tabExtService.SuspendLayout();
            this.grpCalibration.SuspendLayout();
            this.tabBarcode.SuspendLayout();
            this.grpValidateBarcode.SuspendLayout();
            this.grpPrintBarcode.SuspendLayout();
            this.tabMagnet.SuspendLayout();
            this.panel5.SuspendLayout();
            this.grpPrinter.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // btnFirmwareVersion
            // 
            this.btnFirmwareVersion.Location = new System.Drawing.Point(6, 17);
            this.btnFirmwareVersion.Name = "btnFirmwareVersion";
            this.btnFirmwareVersion.Size = new System.Drawing.Size(75, 23);
            this.btnFirmwareVersion.TabIndex = 0;
            this.btnFirmwareVersion.Text = "Get Version";
            this.btnFirmwareVersion.UseVisualStyleBackColor = true;
            this.btnFirmwareVersion.Click += new System.EventHandler(this.btnFirmwareVersion_Click);
            // 
            // txtFirmwareVersion
            // 
            this.txtFirmwareVersion.Location = new System.Drawing.Point(87, 19);
            this.txtFirmwareVersion.MaxLength = 10;
            this.txtFirmwareVersion.Name = "txtFirmwareVersion";
            this.txtFirmwareVersion.ReadOnly = true;
            this.txtFirmwareVersion.Size = new System.Drawing.Size(106, 20);
            this.txtFirmwareVersion.TabIndex = 1;
            this.txtFirmwareVersion.TabStop = false;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(624, 499);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(110, 14);
            this.label1.TabIndex = 3;
            this.label1.Text = "© ANA-U GmbH 2014";
            // 
            // btnOpenPrinter
            // 
            this.btnOpenPrinter.Location = new System.Drawing.Point(336, 19);
            this.btnOpenPrinter.Name = "btnOpenPrinter";
            this.btnOpenPrinter.Size = new System.Drawing.Size(75, 23);
            this.btnOpenPrinter.TabIndex = 4;
            this.btnOpenPrinter.Text = "Open Printer";
            this.btnOpenPrinter.UseVisualStyleBackColor = true;
            this.btnOpenPrinter.Click += new System.EventHandler(this.btnOpenPrinter_Click);
            // 
            // chkCardFromHopper
            // 
            this.chkCardFromHopper.AutoSize = true;
            this.chkCardFromHopper.Location = new System.Drawing.Point(9, 82);
            this.chkCardFromHopper.Name = "chkCardFromHopper";
            this.chkCardFromHopper.Size = new System.Drawing.Size(126, 17);
            this.chkCardFromHopper.TabIndex = 5;
            this.chkCardFromHopper.Text = "Get card from hopper";
            this.chkCardFromHopper.UseVisualStyleBackColor = true;
            // 
            // btnState
            // 
            this.btnState.Location = new System.Drawing.Point(388, 17);
            this.btnState.Name = "btnState";
            this.btnState.Size = new System.Drawing.Size(75, 23);
            this.btnState.TabIndex = 4;
            this.btnState.Text = "Get State";
            this.btnState.UseVisualStyleBackColor = true;
            this.btnState.Click += new System.EventHandler(this.btnState_Click);
            // 
            // btnEjectCard
            // 
            this.btnEjectCard.Location = new System.Drawing.Point(90, 53);
            this.btnEjectCard.Name = "btnEjectCard";
            this.btnEjectCard.Size = new System.Drawing.Size(75, 23);
            this.btnEjectCard.TabIndex = 3;
            this.btnEjectCard.Text = "Eject";
            this.btnEjectCard.UseVisualStyleBackColor = true;
            this.btnEjectCard.Click += new System.EventHandler(this.btnEjectCard_Click);
            // 
            // tabCardActions
            // 
            this.tabCardActions.Controls.Add(this.tabText);
            this.tabCardActions.Controls.Add(this.tabValidation);
            this.tabCardActions.Controls.Add(this.tabInternalOptions);
            this.tabCardActions.Controls.Add(this.tabRFID);
            this.tabCardActions.Controls.Add(this.tabService);
            this.tabCardActions.Controls.Add(this.tabExtService);
            this.tabCardActions.Controls.Add(this.tabBarcode);
            this.tabCardActions.Controls.Add(this.tabMagnet);
            this.tabCardActions.Location = new System.Drawing.Point(9, 109);
            this.tabCardActions.Multiline = true;
            this.tabCardActions.Name = "tabCardActions";
            this.tabCardActions.SelectedIndex = 0;
            this.tabCardActions.Size = new System.Drawing.Size(494, 316);
            this.tabCardActions.TabIndex = 3;
            // 
            // tabText
            // 
            this.tabText.Controls.Add(this.panel2);
            this.tabText.Controls.Add(this.panel1);
            this.tabText.Location = new System.Drawing.Point(4, 22);
            this.tabText.Name = "tabText";
            this.tabText.Padding = new System.Windows.Forms.Padding(3);
            this.tabText.Size = new System.Drawing.Size(486, 290);
            this.tabText.TabIndex = 0;
            this.tabText.Text = "Text Card";
            this.tabText.UseVisualStyleBackColor = true;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.grpDithering);
            this.panel2.Controls.Add(this.label2);
            this.panel2.Controls.Add(this.picPrint);
            this.panel2.Location = new System.Drawing.Point(6, 6);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(473, 125);
            this.panel2.TabIndex = 5;
            // 
            // grpDithering
            // 
            this.grpDithering.Controls.Add(this.rbStucki);
            this.grpDithering.Controls.Add(this.rbFloyd);
            this.grpDithering.Controls.Add(this.rbNone);
            this.grpDithering.Location = new System.Drawing.Point(102, 32);
            this.grpDithering.Name = "grpDithering";
            this.grpDithering.Size = new System.Drawing.Size(105, 89);
            this.grpDithering.TabIndex = 5;
            this.grpDithering.TabStop = false;
            this.grpDithering.Text = "Dithering";
            // 
            // rbStucki
            // 
            this.rbStucki.AutoSize = true;
            this.rbStucki.Location = new System.Drawing.Point(6, 65);
            this.rbStucki.Name = "rbStucki";
            this.rbStucki.Size = new System.Drawing.Size(55, 17);
            this.rbStucki.TabIndex = 2;
            this.rbStucki.Text = "Stucki";
            this.rbStucki.UseVisualStyleBackColor = true;
            // 
            // rbFloyd
            // 
            this.rbFloyd.AutoSize = true;
            this.rbFloyd.Checked = true;
            this.rbFloyd.Location = new System.Drawing.Point(6, 42);
            this.rbFloyd.Name = "rbFloyd";
            this.rbFloyd.Size = new System.Drawing.Size(98, 17);
            this.rbFloyd.TabIndex = 1;
            this.rbFloyd.TabStop = true;
            this.rbFloyd.Text = "Floyd-Steinberg";
            this.rbFloyd.UseVisualStyleBackColor = true;
            // 
            // rbNone
            // 
            this.rbNone.AutoSize = true;
            this.rbNone.Location = new System.Drawing.Point(6, 19);
            this.rbNone.Name = "rbNone";
            this.rbNone.Size = new System.Drawing.Size(51, 17);
            this.rbNone.TabIndex = 0;
            this.rbNone.Text = "None";
            this.rbNone.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(99, 10);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(369, 17);
            this.label2.TabIndex = 1;
            this.label2.Text = "Info: Click on the picture to select one...";
            // 
            // picPrint
            // 
            this.picPrint.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picPrint.Image = global::EasyPrinterS3Demo.Properties.Resources.Face;
            this.picPrint.Location = new System.Drawing.Point(6, 3);
            this.picPrint.Name = "picPrint";
            this.picPrint.Size = new System.Drawing.Size(90, 117);
            this.picPrint.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picPrint.TabIndex = 0;
            this.picPrint.TabStop = false;
            this.picPrint.Click += new System.EventHandler(this.picPrint_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.chkValidUntilOnly);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.dtValidUntil);
            this.panel1.Controls.Add(this.btnPrintText);
            this.panel1.Controls.Add(this.textPosition);
            this.panel1.Controls.Add(this.textCompany);
            this.panel1.Controls.Add(this.textName);
            this.panel1.Location = new System.Drawing.Point(5, 137);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(474, 148);
            this.panel1.TabIndex = 4;
            // 
            // chkValidUntilOnly
            // 
            this.chkValidUntilOnly.AutoSize = true;
            this.chkValidUntilOnly.Location = new System.Drawing.Point(194, 97);
            this.chkValidUntilOnly.Name = "chkValidUntilOnly";
            this.chkValidUntilOnly.Size = new System.Drawing.Size(132, 17);
            this.chkValidUntilOnly.TabIndex = 6;
            this.chkValidUntilOnly.Text = "Update valid date only";
            this.chkValidUntilOnly.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(9, 98);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(55, 13);
            this.label4.TabIndex = 5;
            this.label4.Text = "Valid until:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // dtValidUntil
            // 
            this.dtValidUntil.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtValidUntil.Location = new System.Drawing.Point(68, 95);
            this.dtValidUntil.Name = "dtValidUntil";
            this.dtValidUntil.Size = new System.Drawing.Size(120, 20);
            this.dtValidUntil.TabIndex = 4;
            this.dtValidUntil.Value = new System.DateTime(2011, 7, 22, 10, 31, 34, 0);
            // 
            // btnPrintText
            // 
            this.btnPrintText.Location = new System.Drawing.Point(394, 120);
            this.btnPrintText.Name = "btnPrintText";
            this.btnPrintText.Size = new System.Drawing.Size(75, 23);
            this.btnPrintText.TabIndex = 3;
            this.btnPrintText.Text = "Print";
            this.btnPrintText.UseVisualStyleBackColor = true;
            this.btnPrintText.Click += new System.EventHandler(this.btnPrintText_Click);
            // 
            // textPosition
            // 
            this.textPosition.Description = "Position:   ";
            this.textPosition.Location = new System.Drawing.Point(4, 62);
            this.textPosition.Name = "textPosition";
            this.textPosition.Size = new System.Drawing.Size(465, 30);
            this.textPosition.TabIndex = 2;
            this.textPosition.Value = "Software Development";
            // 
            // textCompany
            // 
            this.textCompany.Description = "Company: ";
            this.textCompany.Location = new System.Drawing.Point(4, 34);
            this.textCompany.Name = "textCompany";
            this.textCompany.Size = new System.Drawing.Size(465, 30);
            this.textCompany.TabIndex = 1;
            this.textCompany.Value = "ANA-U GmbH";
            // 
            // textName
            // 
            this.textName.Description = "Full Name:";
            this.textName.Location = new System.Drawing.Point(4, 6);
            this.textName.Name = "textName";
            this.textName.Size = new System.Drawing.Size(465, 30);
            this.textName.TabIndex = 0;
            this.textName.Value = "Maxi Mustermann";
            // 
            // tabValidation
            // 
            this.tabValidation.Controls.Add(this.grpValidationArea);
            this.tabValidation.Controls.Add(this.label14);
            this.tabValidation.Controls.Add(this.btnValidationPrint);
            this.tabValidation.Controls.Add(this.grpValidationFormat);
            this.tabValidation.Controls.Add(this.picValidationPrint);
            this.tabValidation.Controls.Add(this.txtValidationLine3);
            this.tabValidation.Controls.Add(this.txtValidationLine2);
            this.tabValidation.Controls.Add(this.txtValidationLine1);
            this.tabValidation.Location = new System.Drawing.Point(4, 22);
            this.tabValidation.Name = "tabValidation";
            this.tabValidation.Padding = new System.Windows.Forms.Padding(3);
            this.tabValidation.Size = new System.Drawing.Size(486, 290);
            this.tabValidation.TabIndex = 4;
            this.tabValidation.Text = "Validation";
            this.tabValidation.UseVisualStyleBackColor = true;
            // 
            // grpValidationArea
            // 
            this.grpValidationArea.Controls.Add(this.label9);
            this.grpValidationArea.Controls.Add(this.numValidationYPosTo);
            this.grpValidationArea.Controls.Add(this.label10);
            this.grpValidationArea.Controls.Add(this.numValidationYPosFrom);
            this.grpValidationArea.Controls.Add(this.label8);
            this.grpValidationArea.Controls.Add(this.numValidationXPosTo);
            this.grpValidationArea.Controls.Add(this.label7);
            this.grpValidationArea.Controls.Add(this.numValidationXPosFrom);
            this.grpValidationArea.Location = new System.Drawing.Point(118, 33);
            this.grpValidationArea.Name = "grpValidationArea";
            this.grpValidationArea.Size = new System.Drawing.Size(349, 70);
            this.grpValidationArea.TabIndex = 9;
            this.grpValidationArea.TabStop = false;
            this.grpValidationArea.Text = "Print Area";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(156, 44);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(16, 13);
            this.label9.TabIndex = 7;
            this.label9.Text = "to";
            // 
            // numValidationYPosTo
            // 
            this.numValidationYPosTo.Location = new System.Drawing.Point(190, 42);
            this.numValidationYPosTo.Maximum = new decimal(new int[] { 1160, 0, 0, 0 });
            this.numValidationYPosTo.Minimum = new decimal(new int[] { 100, 0, 0, 0 });
            this.numValidationYPosTo.Name = "numValidationYPosTo";
            this.numValidationYPosTo.Size = new System.Drawing.Size(58, 20);
            this.numValidationYPosTo.TabIndex = 6;
            this.numValidationYPosTo.Value = new decimal(new int[] { 1100, 0, 0, 0 });
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(14, 44);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(55, 13);
            this.label10.TabIndex = 5;
            this.label10.Text = "y-Position:";
            // 
            // numValidationYPosFrom
            // 
            this.numValidationYPosFrom.Location = new System.Drawing.Point(75, 42);
            this.numValidationYPosFrom.Maximum = new decimal(new int[] { 1160, 0, 0, 0 });
            this.numValidationYPosFrom.Minimum = new decimal(new int[] { 100, 0, 0, 0 });
            this.numValidationYPosFrom.Name = "numValidationYPosFrom";
            this.numValidationYPosFrom.Size = new System.Drawing.Size(58, 20);
            this.numValidationYPosFrom.TabIndex = 4;
            this.numValidationYPosFrom.Value = new decimal(new int[] { 870, 0, 0, 0 });
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(156, 18);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(16, 13);
            this.label8.TabIndex = 3;
            this.label8.Text = "to";
            // 
            // numValidationXPosTo
            // 
            this.numValidationXPosTo.Location = new System.Drawing.Point(190, 16);
            this.numValidationXPosTo.Maximum = new decimal(new int[] { 86, 0, 0, 0 });
            this.numValidationXPosTo.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
            this.numValidationXPosTo.Name = "numValidationXPosTo";
            this.numValidationXPosTo.Size = new System.Drawing.Size(58, 20);
            this.numValidationXPosTo.TabIndex = 2;
            this.numValidationXPosTo.Value = new decimal(new int[] { 85, 0, 0, 0 });
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(14, 18);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(55, 13);
            this.label7.TabIndex = 1;
            this.label7.Text = "x-Position:";
            // 
            // numValidationXPosFrom
            // 
            this.numValidationXPosFrom.Location = new System.Drawing.Point(75, 16);
            this.numValidationXPosFrom.Maximum = new decimal(new int[] { 86, 0, 0, 0 });
            this.numValidationXPosFrom.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
            this.numValidationXPosFrom.Name = "numValidationXPosFrom";
            this.numValidationXPosFrom.Size = new System.Drawing.Size(58, 20);
            this.numValidationXPosFrom.TabIndex = 0;
            this.numValidationXPosFrom.Value = new decimal(new int[] { 10, 0, 0, 0 });
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(115, 13);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(352, 17);
            this.label14.TabIndex = 13;
            this.label14.Text = "Info: Click on the picture to select one...";
            // 
            // btnValidationPrint
            // 
            this.btnValidationPrint.Location = new System.Drawing.Point(392, 261);
            this.btnValidationPrint.Name = "btnValidationPrint";
            this.btnValidationPrint.Size = new System.Drawing.Size(75, 23);
            this.btnValidationPrint.TabIndex = 10;
            this.btnValidationPrint.Text = "Print";
            this.btnValidationPrint.UseVisualStyleBackColor = true;
            this.btnValidationPrint.Click += new System.EventHandler(this.btnValidationPrint_Click);
            // 
            // grpValidationFormat
            // 
            this.grpValidationFormat.Controls.Add(this.chkValidationRotate180);
            this.grpValidationFormat.Controls.Add(this.rbValidationPortrait);
            this.grpValidationFormat.Controls.Add(this.rbValidationLandscape);
            this.grpValidationFormat.Location = new System.Drawing.Point(17, 109);
            this.grpValidationFormat.Name = "grpValidationFormat";
            this.grpValidationFormat.Size = new System.Drawing.Size(450, 48);
            this.grpValidationFormat.TabIndex = 8;
            this.grpValidationFormat.TabStop = false;
            this.grpValidationFormat.Text = "Format";
            // 
            // chkValidationRotate180
            // 
            this.chkValidationRotate180.AutoSize = true;
            this.chkValidationRotate180.Location = new System.Drawing.Point(289, 20);
            this.chkValidationRotate180.Name = "chkValidationRotate180";
            this.chkValidationRotate180.Size = new System.Drawing.Size(121, 17);
            this.chkValidationRotate180.TabIndex = 2;
            this.chkValidationRotate180.Text = "Rotate card by 180°";
            this.chkValidationRotate180.UseVisualStyleBackColor = true;
            // 
            // rbValidationPortrait
            // 
            this.rbValidationPortrait.AutoSize = true;
            this.rbValidationPortrait.Checked = true;
            this.rbValidationPortrait.Location = new System.Drawing.Point(164, 19);
            this.rbValidationPortrait.Name = "rbValidationPortrait";
            this.rbValidationPortrait.Size = new System.Drawing.Size(58, 17);
            this.rbValidationPortrait.TabIndex = 1;
            this.rbValidationPortrait.TabStop = true;
            this.rbValidationPortrait.Text = "Portrait";
            this.rbValidationPortrait.UseVisualStyleBackColor = true;
            // 
            // rbValidationLandscape
            // 
            this.rbValidationLandscape.AutoSize = true;
            this.rbValidationLandscape.Location = new System.Drawing.Point(40, 19);
            this.rbValidationLandscape.Name = "rbValidationLandscape";
            this.rbValidationLandscape.Size = new System.Drawing.Size(78, 17);
            this.rbValidationLandscape.TabIndex = 0;
            this.rbValidationLandscape.Text = "Landscape";
            this.rbValidationLandscape.UseVisualStyleBackColor = true;
            // 
            // picValidationPrint
            // 
            this.picValidationPrint.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picValidationPrint.Image = global::EasyPrinterS3Demo.Properties.Resources.VELSATO_Kreis_90x90;
            this.picValidationPrint.Location = new System.Drawing.Point(17, 13);
            this.picValidationPrint.Name = "picValidationPrint";
            this.picValidationPrint.Size = new System.Drawing.Size(90, 90);
            this.picValidationPrint.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picValidationPrint.TabIndex = 11;
            this.picValidationPrint.TabStop = false;
            this.picValidationPrint.Click += new System.EventHandler(this.picValidationPrint_Click);
            // 
            // txtValidationLine3
            // 
            this.txtValidationLine3.Description = "Textline 3:";
            this.txtValidationLine3.Location = new System.Drawing.Point(11, 220);
            this.txtValidationLine3.Name = "txtValidationLine3";
            this.txtValidationLine3.Size = new System.Drawing.Size(461, 38);
            this.txtValidationLine3.TabIndex = 12;
            this.txtValidationLine3.Value = "26.09.2011";
            // 
            // txtValidationLine2
            // 
            this.txtValidationLine2.Description = "Textline 2:";
            this.txtValidationLine2.Location = new System.Drawing.Point(11, 190);
            this.txtValidationLine2.Name = "txtValidationLine2";
            this.txtValidationLine2.Size = new System.Drawing.Size(461, 38);
            this.txtValidationLine2.TabIndex = 1;
            this.txtValidationLine2.Value = "UNI CARD";
            // 
            // txtValidationLine1
            // 
            this.txtValidationLine1.Description = "Textline 1:";
            this.txtValidationLine1.Location = new System.Drawing.Point(11, 160);
            this.txtValidationLine1.Name = "txtValidationLine1";
            this.txtValidationLine1.Size = new System.Drawing.Size(461, 38);
            this.txtValidationLine1.TabIndex = 0;
            this.txtValidationLine1.Value = "DEMO";
            // 
            // tabInternalOptions
            // 
            this.tabInternalOptions.Controls.Add(this.grpDisplayText);
            this.tabInternalOptions.Controls.Add(this.grpTransMode);
            this.tabInternalOptions.Controls.Add(this.grpDirectionDetection);
            this.tabInternalOptions.Location = new System.Drawing.Point(4, 22);
            this.tabInternalOptions.Name = "tabInternalOptions";
            this.tabInternalOptions.Padding = new System.Windows.Forms.Padding(3);
            this.tabInternalOptions.Size = new System.Drawing.Size(486, 290);
            this.tabInternalOptions.TabIndex = 2;
            this.tabInternalOptions.Text = "Internal Options";
            this.tabInternalOptions.UseVisualStyleBackColor = true;
            // 
            // grpDisplayText
            // 
            this.grpDisplayText.Controls.Add(this.label3);
            this.grpDisplayText.Controls.Add(this.panel4);
            this.grpDisplayText.Controls.Add(this.btnSetDisplay);
            this.grpDisplayText.Controls.Add(this.btnResetDisplay);
            this.grpDisplayText.Location = new System.Drawing.Point(4, 8);
            this.grpDisplayText.Name = "grpDisplayText";
            this.grpDisplayText.Size = new System.Drawing.Size(475, 117);
            this.grpDisplayText.TabIndex = 10;
            this.grpDisplayText.TabStop = false;
            this.grpDisplayText.Text = "Printers Display";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 14);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(31, 13);
            this.label3.TabIndex = 15;
            this.label3.Text = "Text:";
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel4.Controls.Add(this.txtDisplayText4);
            this.panel4.Controls.Add(this.txtDisplayText3);
            this.panel4.Controls.Add(this.txtDisplayText2);
            this.panel4.Controls.Add(this.txtDisplayText1);
            this.panel4.Location = new System.Drawing.Point(87, 14);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(202, 92);
            this.panel4.TabIndex = 14;
            // 
            // txtDisplayText4
            // 
            this.txtDisplayText4.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.txtDisplayText4.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtDisplayText4.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDisplayText4.ForeColor = System.Drawing.Color.LemonChiffon;
            this.txtDisplayText4.Location = new System.Drawing.Point(23, 69);
            this.txtDisplayText4.MaxLength = 20;
            this.txtDisplayText4.Name = "txtDisplayText4";
            this.txtDisplayText4.Size = new System.Drawing.Size(156, 14);
            this.txtDisplayText4.TabIndex = 13;
            this.txtDisplayText4.Text = "TEXT";
            this.txtDisplayText4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtDisplayText3
            // 
            this.txtDisplayText3.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.txtDisplayText3.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtDisplayText3.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDisplayText3.ForeColor = System.Drawing.Color.LemonChiffon;
            this.txtDisplayText3.Location = new System.Drawing.Point(23, 50);
            this.txtDisplayText3.MaxLength = 20;
            this.txtDisplayText3.Name = "txtDisplayText3";
            this.txtDisplayText3.Size = new System.Drawing.Size(156, 14);
            this.txtDisplayText3.TabIndex = 12;
            this.txtDisplayText3.Text = "CUSTOMER";
            this.txtDisplayText3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtDisplayText2
            // 
            this.txtDisplayText2.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.txtDisplayText2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtDisplayText2.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDisplayText2.ForeColor = System.Drawing.Color.LemonChiffon;
            this.txtDisplayText2.Location = new System.Drawing.Point(23, 31);
            this.txtDisplayText2.MaxLength = 20;
            this.txtDisplayText2.Name = "txtDisplayText2";
            this.txtDisplayText2.Size = new System.Drawing.Size(156, 14);
            this.txtDisplayText2.TabIndex = 11;
            this.txtDisplayText2.Text = "EASYPRINTER S3";
            this.txtDisplayText2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtDisplayText1
            // 
            this.txtDisplayText1.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.txtDisplayText1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtDisplayText1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDisplayText1.ForeColor = System.Drawing.Color.LemonChiffon;
            this.txtDisplayText1.Location = new System.Drawing.Point(23, 10);
            this.txtDisplayText1.MaxLength = 20;
            this.txtDisplayText1.Name = "txtDisplayText1";
            this.txtDisplayText1.Size = new System.Drawing.Size(156, 14);
            this.txtDisplayText1.TabIndex = 3;
            this.txtDisplayText1.Text = "ANA-U GMBH";
            this.txtDisplayText1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // btnSetDisplay
            // 
            this.btnSetDisplay.Location = new System.Drawing.Point(395, 55);
            this.btnSetDisplay.Name = "btnSetDisplay";
            this.btnSetDisplay.Size = new System.Drawing.Size(75, 23);
            this.btnSetDisplay.TabIndex = 5;
            this.btnSetDisplay.Text = "Set";
            this.btnSetDisplay.UseVisualStyleBackColor = true;
            this.btnSetDisplay.Click += new System.EventHandler(this.btnSetDisplay_Click);
            // 
            // btnResetDisplay
            // 
            this.btnResetDisplay.Location = new System.Drawing.Point(395, 83);
            this.btnResetDisplay.Name = "btnResetDisplay";
            this.btnResetDisplay.Size = new System.Drawing.Size(75, 23);
            this.btnResetDisplay.TabIndex = 4;
            this.btnResetDisplay.Text = "Reset";
            this.btnResetDisplay.UseVisualStyleBackColor = true;
            this.btnResetDisplay.Click += new System.EventHandler(this.btnResetDisplay_Click);
            // 
            // grpTransMode
            // 
            this.grpTransMode.Controls.Add(this.btnAuxRecv);
            this.grpTransMode.Controls.Add(this.label13);
            this.grpTransMode.Controls.Add(this.label12);
            this.grpTransMode.Controls.Add(this.label11);
            this.grpTransMode.Controls.Add(this.label6);
            this.grpTransMode.Controls.Add(this.numAuxRecvCnt);
            this.grpTransMode.Controls.Add(this.txtAuxRecv);
            this.grpTransMode.Controls.Add(this.btnAuxSend);
            this.grpTransMode.Controls.Add(this.txtAuxSend);
            this.grpTransMode.Controls.Add(this.btnAuxMode);
            this.grpTransMode.Location = new System.Drawing.Point(4, 167);
            this.grpTransMode.Name = "grpTransMode";
            this.grpTransMode.Size = new System.Drawing.Size(476, 117);
            this.grpTransMode.TabIndex = 9;
            this.grpTransMode.TabStop = false;
            this.grpTransMode.Text = "Transparent Mode";
            // 
            // btnAuxRecv
            // 
            this.btnAuxRecv.Location = new System.Drawing.Point(395, 87);
            this.btnAuxRecv.Name = "btnAuxRecv";
            this.btnAuxRecv.Size = new System.Drawing.Size(75, 23);
            this.btnAuxRecv.TabIndex = 3;
            this.btnAuxRecv.Text = "Receive";
            this.btnAuxRecv.UseVisualStyleBackColor = true;
            this.btnAuxRecv.Click += new System.EventHandler(this.btnAuxRecv_Click);
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(84, 16);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(386, 41);
            this.label13.TabIndex = 9;
            this.label13.Text = "Data (Send/Receive is always in hexadecimal notation!\r\ne.g.: 1b31 ... [ESC]1";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(6, 63);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(33, 13);
            this.label12.TabIndex = 8;
            this.label12.Text = "Data:";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(157, 92);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(33, 13);
            this.label11.TabIndex = 7;
            this.label11.Text = "Data:";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(6, 92);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(38, 13);
            this.label6.TabIndex = 6;
            this.label6.Text = "Count:";
            // 
            // numAuxRecvCnt
            // 
            this.numAuxRecvCnt.Location = new System.Drawing.Point(87, 90);
            this.numAuxRecvCnt.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
            this.numAuxRecvCnt.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numAuxRecvCnt.Name = "numAuxRecvCnt";
            this.numAuxRecvCnt.Size = new System.Drawing.Size(47, 20);
            this.numAuxRecvCnt.TabIndex = 5;
            this.numAuxRecvCnt.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // txtAuxRecv
            // 
            this.txtAuxRecv.Location = new System.Drawing.Point(196, 89);
            this.txtAuxRecv.Name = "txtAuxRecv";
            this.txtAuxRecv.Size = new System.Drawing.Size(193, 20);
            this.txtAuxRecv.TabIndex = 4;
            // 
            // btnAuxSend
            // 
            this.btnAuxSend.Location = new System.Drawing.Point(395, 58);
            this.btnAuxSend.Name = "btnAuxSend";
            this.btnAuxSend.Size = new System.Drawing.Size(75, 23);
            this.btnAuxSend.TabIndex = 2;
            this.btnAuxSend.Text = "Send";
            this.btnAuxSend.UseVisualStyleBackColor = true;
            this.btnAuxSend.Click += new System.EventHandler(this.btnAuxSend_Click);
            // 
            // txtAuxSend
            // 
            this.txtAuxSend.Location = new System.Drawing.Point(87, 60);
            this.txtAuxSend.Name = "txtAuxSend";
            this.txtAuxSend.Size = new System.Drawing.Size(302, 20);
            this.txtAuxSend.TabIndex = 1;
            this.txtAuxSend.Text = "BA034001F8";
            // 
            // btnAuxMode
            // 
            this.btnAuxMode.Location = new System.Drawing.Point(6, 19);
            this.btnAuxMode.Name = "btnAuxMode";
            this.btnAuxMode.Size = new System.Drawing.Size(75, 23);
            this.btnAuxMode.TabIndex = 0;
            this.btnAuxMode.Text = "ON";
            this.btnAuxMode.UseVisualStyleBackColor = true;
            this.btnAuxMode.Click += new System.EventHandler(this.btnAuxMode_Click);
            // 
            // grpDirectionDetection
            // 
            this.grpDirectionDetection.Controls.Add(this.btnDirectionDetection);
            this.grpDirectionDetection.Controls.Add(this.txtDirectionDetection);
            this.grpDirectionDetection.Location = new System.Drawing.Point(4, 124);
            this.grpDirectionDetection.MinimumSize = new System.Drawing.Size(295, 43);
            this.grpDirectionDetection.Name = "grpDirectionDetection";
            this.grpDirectionDetection.Size = new System.Drawing.Size(475, 43);
            this.grpDirectionDetection.TabIndex = 4;
            this.grpDirectionDetection.TabStop = false;
            this.grpDirectionDetection.Text = "Direction Detection";
            // 
            // btnDirectionDetection
            // 
            this.btnDirectionDetection.Location = new System.Drawing.Point(6, 14);
            this.btnDirectionDetection.Name = "btnDirectionDetection";
            this.btnDirectionDetection.Size = new System.Drawing.Size(75, 23);
            this.btnDirectionDetection.TabIndex = 2;
            this.btnDirectionDetection.Text = "Read";
            this.btnDirectionDetection.UseVisualStyleBackColor = true;
            this.btnDirectionDetection.Click += new System.EventHandler(this.btnDirectionDetection_Click);
            // 
            // txtDirectionDetection
            // 
            this.txtDirectionDetection.Location = new System.Drawing.Point(87, 16);
            this.txtDirectionDetection.MaxLength = 10;
            this.txtDirectionDetection.Name = "txtDirectionDetection";
            this.txtDirectionDetection.ReadOnly = true;
            this.txtDirectionDetection.Size = new System.Drawing.Size(202, 20);
            this.txtDirectionDetection.TabIndex = 3;
            this.txtDirectionDetection.TabStop = false;
            // 
            // tabRFID
            // 
            this.tabRFID.Controls.Add(this.PcScMifareReaderView);
            this.tabRFID.Location = new System.Drawing.Point(4, 22);
            this.tabRFID.Name = "tabRFID";
            this.tabRFID.Padding = new System.Windows.Forms.Padding(3);
            this.tabRFID.Size = new System.Drawing.Size(486, 290);
            this.tabRFID.TabIndex = 1;
            this.tabRFID.Text = "Chipcard";
            this.tabRFID.UseVisualStyleBackColor = true;
            // 
            // PcScMifareReaderView
            // 
            this.PcScMifareReaderView.Location = new System.Drawing.Point(3, 6);
            this.PcScMifareReaderView.Name = "PcScMifareReaderView";
            this.PcScMifareReaderView.Size = new System.Drawing.Size(478, 278);
            this.PcScMifareReaderView.TabIndex = 0;
            this.PcScMifareReaderView.AppStateChanged += new PcScMifareReaderView.StateChangedEvent(this.PcScMifareReaderView_AppStateChanged);
            this.PcScMifareReaderView.ErrorInfo += new PcScMifareReaderView.ErrorInfoEvent(this.PcScMifareReaderView_ErrorInfo);
            // 
            // tabService
            // 
            this.tabService.Controls.Add(this.grpPrinterInfo);
            this.tabService.Controls.Add(this.grpTrwMaterialType);
            this.tabService.Controls.Add(this.firmwareLoaderView);
            this.tabService.Controls.Add(this.parPrintEnergy);
            this.tabService.Location = new System.Drawing.Point(4, 22);
            this.tabService.Name = "tabService";
            this.tabService.Padding = new System.Windows.Forms.Padding(3);
            this.tabService.Size = new System.Drawing.Size(486, 290);
            this.tabService.TabIndex = 3;
            this.tabService.Text = "Service";
            this.tabService.UseVisualStyleBackColor = true;
            // 
            // grpPrinterInfo
            // 
            this.grpPrinterInfo.Controls.Add(this.btnState);
            this.grpPrinterInfo.Controls.Add(this.btnFirmwareVersion);
            this.grpPrinterInfo.Controls.Add(this.txtFirmwareVersion);
            this.grpPrinterInfo.Location = new System.Drawing.Point(3, 8);
            this.grpPrinterInfo.Name = "grpPrinterInfo";
            this.grpPrinterInfo.Size = new System.Drawing.Size(476, 54);
            this.grpPrinterInfo.TabIndex = 5;
            this.grpPrinterInfo.TabStop = false;
            this.grpPrinterInfo.Text = "Printer Info";
            // 
            // grpTrwMaterialType
            // 
            this.grpTrwMaterialType.ButtonWidth = 75;
            this.grpTrwMaterialType.ComboItems = new string[] { "No reader!" };
            this.grpTrwMaterialType.Location = new System.Drawing.Point(3, 231);
            this.grpTrwMaterialType.Name = "grpTrwMaterialType";
            this.grpTrwMaterialType.SelectedIdx = 0;
            this.grpTrwMaterialType.SelectedName = "No reader!";
            this.grpTrwMaterialType.ShowReadButton = true;
            this.grpTrwMaterialType.ShowSaveButton = true;
            this.grpTrwMaterialType.Size = new System.Drawing.Size(476, 51);
            this.grpTrwMaterialType.TabIndex = 4;
            this.grpTrwMaterialType.ValueName = "TRW Material Type";
            this.grpTrwMaterialType.Save_Click += new System.EventHandler(this.grpTrwMaterialType_Save_Click);
            this.grpTrwMaterialType.Read_Click += new System.EventHandler(this.grpTrwMaterialType_Read_Click);
            // 
            // firmwareLoaderView
            // 
            this.firmwareLoaderView.FirmwareFilename = "";
            this.firmwareLoaderView.Location = new System.Drawing.Point(0, 117);
            this.firmwareLoaderView.MinimumSize = new System.Drawing.Size(292, 112);
            this.firmwareLoaderView.Name = "firmwareLoaderView";
            this.firmwareLoaderView.Progress = 0;
            this.firmwareLoaderView.RomBootloaderEnable = false;
            this.firmwareLoaderView.Size = new System.Drawing.Size(479, 112);
            this.firmwareLoaderView.TabIndex = 3;
            this.firmwareLoaderView.UseRomBootloader = false;
            this.firmwareLoaderView.Firmware_Load_Click += new System.EventHandler(this.firmwareLoaderView_Firmware_Load_Click);
            // 
            // parPrintEnergy
            // 
            this.parPrintEnergy.Location = new System.Drawing.Point(-1, 64);
            this.parPrintEnergy.MaxValue = 100;
            this.parPrintEnergy.MinimumSize = new System.Drawing.Size(292, 51);
            this.parPrintEnergy.MinValue = -100;
            this.parPrintEnergy.Name = "parPrintEnergy";
            this.parPrintEnergy.Size = new System.Drawing.Size(480, 51);
            this.parPrintEnergy.TabIndex = 2;
            this.parPrintEnergy.Value = 0;
            this.parPrintEnergy.ValueName = "Printenergy";
            this.parPrintEnergy.Save_Click += new System.EventHandler(this.parPrintEnergy_Save_Click);
            this.parPrintEnergy.Read_Click += new System.EventHandler(this.parPrintEnergy_Read_Click);
            // 
            // tabExtService
            // 
            this.tabExtService.Controls.Add(this.grpCalibration);
            this.tabExtService.Controls.Add(this.printerSetting);
            this.tabExtService.Location = new System.Drawing.Point(4, 22);
            this.tabExtService.Name = "tabExtService";
            this.tabExtService.Padding = new System.Windows.Forms.Padding(3);
            this.tabExtService.Size = new System.Drawing.Size(486, 290);
            this.tabExtService.TabIndex = 5;
            this.tabExtService.Text = "Ext. Service";
            this.tabExtService.UseVisualStyleBackColor = true;
            // 
            // grpCalibration
            // 
            this.grpCalibration.Controls.Add(this.btnCalibration);
            this.grpCalibration.Controls.Add(this.lblInfoCalib);
            this.grpCalibration.Location = new System.Drawing.Point(3, 151);
            this.grpCalibration.Name = "grpCalibration";
            this.grpCalibration.Size = new System.Drawing.Size(480, 73);
            this.grpCalibration.TabIndex = 1;
            this.grpCalibration.TabStop = false;
            this.grpCalibration.Text = "Printer mechanics calibration";
            // 
            // btnCalibration
            // 
            this.btnCalibration.Location = new System.Drawing.Point(399, 44);
            this.btnCalibration.Name = "btnCalibration";
            this.btnCalibration.Size = new System.Drawing.Size(75, 23);
            this.btnCalibration.TabIndex = 1;
            this.btnCalibration.Text = "Start";
            this.btnCalibration.UseVisualStyleBackColor = true;
            this.btnCalibration.Click += new System.EventHandler(this.btnCalibration_Click);
            // 
            // lblInfoCalib
            // 
            this.lblInfoCalib.Location = new System.Drawing.Point(6, 16);
            this.lblInfoCalib.Name = "lblInfoCalib";
            this.lblInfoCalib.Size = new System.Drawing.Size(468, 34);
            this.lblInfoCalib.TabIndex = 0;
            this.lblInfoCalib.Text = "Attention: Before starting the calibration process a completely white card has to inserted into the printer!";
            // 
            // printerSetting
            // 
            this.printerSetting.DefinitionBits = ((byte)(0));
            this.printerSetting.Dock = System.Windows.Forms.DockStyle.Top;
            this.printerSetting.ExtDefinitionBits = ((byte)(0));
            this.printerSetting.Location = new System.Drawing.Point(3, 3);
            this.printerSetting.Name = "printerSetting";
            this.printerSetting.Size = new System.Drawing.Size(480, 142);
            this.printerSetting.TabIndex = 0;
            this.printerSetting.Get_Click += new System.EventHandler(this.printerSetting_Get_Click);
            this.printerSetting.Set_Click += new System.EventHandler(this.printerSetting_Set_Click);
            this.printerSetting.SetDefault_Click += new System.EventHandler(this.printerSetting_SetDefault_Click);
            // 
            // tabBarcode
            // 
            this.tabBarcode.Controls.Add(this.grpValidateBarcode);
            this.tabBarcode.Controls.Add(this.grpPrintBarcode);
            this.tabBarcode.Location = new System.Drawing.Point(4, 22);
            this.tabBarcode.Name = "tabBarcode";
            this.tabBarcode.Padding = new System.Windows.Forms.Padding(3);
            this.tabBarcode.Size = new System.Drawing.Size(486, 290);
            this.tabBarcode.TabIndex = 6;
            this.tabBarcode.Text = "Barcode";
            this.tabBarcode.UseVisualStyleBackColor = true;
            // 
            // grpValidateBarcode
            // 
            this.grpValidateBarcode.Controls.Add(this.label17);
            this.grpValidateBarcode.Controls.Add(this.label16);
            this.grpValidateBarcode.Controls.Add(this.btnValidateBarcodeFolder);
            this.grpValidateBarcode.Controls.Add(this.label15);
            this.grpValidateBarcode.Controls.Add(this.btnStartStop);
            this.grpValidateBarcode.Controls.Add(this.txtValidateBarcodeDir);
            this.grpValidateBarcode.Location = new System.Drawing.Point(5, 61);
            this.grpValidateBarcode.Name = "grpValidateBarcode";
            this.grpValidateBarcode.Size = new System.Drawing.Size(478, 95);
            this.grpValidateBarcode.TabIndex = 7;
            this.grpValidateBarcode.TabStop = false;
            this.grpValidateBarcode.Text = "Validate Barcode";
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(110, 44);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(358, 35);
            this.label17.TabIndex = 5;
            this.label17.Text = "If the Barcodedata is \"01\" the image to print has to be named \"01.bmp\" and placed in the folder Validation-Directory.";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(6, 44);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(35, 13);
            this.label16.TabIndex = 4;
            this.label16.Text = "INFO:";
            // 
            // btnValidateBarcodeFolder
            // 
            this.btnValidateBarcodeFolder.Image = global::EasyPrinterS3Demo.Properties.Resources.Folder;
            this.btnValidateBarcodeFolder.Location = new System.Drawing.Point(361, 17);
            this.btnValidateBarcodeFolder.Name = "btnValidateBarcodeFolder";
            this.btnValidateBarcodeFolder.Size = new System.Drawing.Size(32, 23);
            this.btnValidateBarcodeFolder.TabIndex = 3;
            this.btnValidateBarcodeFolder.UseVisualStyleBackColor = true;
            this.btnValidateBarcodeFolder.Click += new System.EventHandler(this.btnValidateBarcodeFolder_Click);
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(6, 22);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(101, 13);
            this.label15.TabIndex = 2;
            this.label15.Text = "Validation-Directory:";
            // 
            // btnStartStop
            // 
            this.btnStartStop.Location = new System.Drawing.Point(395, 17);
            this.btnStartStop.Name = "btnStartStop";
            this.btnStartStop.Size = new System.Drawing.Size(75, 23);
            this.btnStartStop.TabIndex = 0;
            this.btnStartStop.Text = "Start";
            this.btnStartStop.UseVisualStyleBackColor = true;
            this.btnStartStop.Click += new System.EventHandler(this.btnStartStop_Click);
            // 
            // txtValidateBarcodeDir
            // 
            this.txtValidateBarcodeDir.Location = new System.Drawing.Point(113, 19);
            this.txtValidateBarcodeDir.Name = "txtValidateBarcodeDir";
            this.txtValidateBarcodeDir.Size = new System.Drawing.Size(242, 20);
            this.txtValidateBarcodeDir.TabIndex = 1;
            this.txtValidateBarcodeDir.TabStop = false;
            this.txtValidateBarcodeDir.Text = "C:\\";
            this.txtValidateBarcodeDir.WordWrap = false;
            this.txtValidateBarcodeDir.TextChanged += new System.EventHandler(this.txtValidateBarcodeDir_TextChanged);
            // 
            // grpPrintBarcode
            // 
            this.grpPrintBarcode.Controls.Add(this.label5);
            this.grpPrintBarcode.Controls.Add(this.btnPrintBarcode);
            this.grpPrintBarcode.Controls.Add(this.txtBarcodeData);
            this.grpPrintBarcode.Location = new System.Drawing.Point(3, 6);
            this.grpPrintBarcode.Name = "grpPrintBarcode";
            this.grpPrintBarcode.Size = new System.Drawing.Size(478, 54);
            this.grpPrintBarcode.TabIndex = 6;
            this.grpPrintBarcode.TabStop = false;
            this.grpPrintBarcode.Text = "Print Barcode";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 22);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(71, 13);
            this.label5.TabIndex = 2;
            this.label5.Text = "Barcodedata:";
            // 
            // btnPrintBarcode
            // 
            this.btnPrintBarcode.Location = new System.Drawing.Point(395, 17);
            this.btnPrintBarcode.Name = "btnPrintBarcode";
            this.btnPrintBarcode.Size = new System.Drawing.Size(75, 23);
            this.btnPrintBarcode.TabIndex = 0;
            this.btnPrintBarcode.Text = "Print";
            this.btnPrintBarcode.UseVisualStyleBackColor = true;
            this.btnPrintBarcode.Click += new System.EventHandler(this.btnPrintBarcode_Click);
            // 
            // txtBarcodeData
            // 
            this.txtBarcodeData.Location = new System.Drawing.Point(82, 19);
            this.txtBarcodeData.MaxLength = 2;
            this.txtBarcodeData.Name = "txtBarcodeData";
            this.txtBarcodeData.Size = new System.Drawing.Size(37, 20);
            this.txtBarcodeData.TabIndex = 1;
            this.txtBarcodeData.TabStop = false;
            this.txtBarcodeData.Text = "01";
            this.txtBarcodeData.WordWrap = false;
            // 
            // tabMagnet
            // 
            this.tabMagnet.Controls.Add(this.panel5);
            this.tabMagnet.Controls.Add(this.btnMagnetcardRead);
            this.tabMagnet.Location = new System.Drawing.Point(4, 22);
            this.tabMagnet.Name = "tabMagnet";
            this.tabMagnet.Padding = new System.Windows.Forms.Padding(3);
            this.tabMagnet.Size = new System.Drawing.Size(486, 290);
            this.tabMagnet.TabIndex = 7;
            this.tabMagnet.Text = "Magnet";
            this.tabMagnet.UseVisualStyleBackColor = true;
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.txtMagnetcardDataCount);
            this.panel5.Controls.Add(this.lblMagnetcardDataCount);
            this.panel5.Controls.Add(this.label18);
            this.panel5.Controls.Add(this.txtMagnetcardData);
            this.panel5.Location = new System.Drawing.Point(6, 35);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(473, 249);
            this.panel5.TabIndex = 6;
            // 
            // txtMagnetcardDataCount
            // 
            this.txtMagnetcardDataCount.Location = new System.Drawing.Point(8, 21);
            this.txtMagnetcardDataCount.Name = "txtMagnetcardDataCount";
            this.txtMagnetcardDataCount.ReadOnly = true;
            this.txtMagnetcardDataCount.Size = new System.Drawing.Size(67, 20);
            this.txtMagnetcardDataCount.TabIndex = 6;
            this.txtMagnetcardDataCount.Text = "000";
            // 
            // lblMagnetcardDataCount
            // 
            this.lblMagnetcardDataCount.AutoSize = true;
            this.lblMagnetcardDataCount.Location = new System.Drawing.Point(5, 5);
            this.lblMagnetcardDataCount.Name = "lblMagnetcardDataCount";
            this.lblMagnetcardDataCount.Size = new System.Drawing.Size(121, 13);
            this.lblMagnetcardDataCount.TabIndex = 5;
            this.lblMagnetcardDataCount.Text = "Magnetcard data count:";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(5, 44);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(93, 13);
            this.label18.TabIndex = 4;
            this.label18.Text = "Magnetcard Data:";
            // 
            // txtMagnetcardData
            // 
            this.txtMagnetcardData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMagnetcardData.Location = new System.Drawing.Point(8, 60);
            this.txtMagnetcardData.Multiline = true;
            this.txtMagnetcardData.Name = "txtMagnetcardData";
            this.txtMagnetcardData.Size = new System.Drawing.Size(455, 177);
            this.txtMagnetcardData.TabIndex = 3;
            this.txtMagnetcardData.Text = "No data read!";
            // 
            // btnMagnetcardRead
            // 
            this.btnMagnetcardRead.Location = new System.Drawing.Point(6, 6);
            this.btnMagnetcardRead.Name = "btnMagnetcardRead";
            this.btnMagnetcardRead.Size = new System.Drawing.Size(75, 23);
            this.btnMagnetcardRead.TabIndex = 5;
            this.btnMagnetcardRead.Text = "Read";
            this.btnMagnetcardRead.UseVisualStyleBackColor = true;
            this.btnMagnetcardRead.Click += new System.EventHandler(this.btnMagnetcardRead_Click);
            // 
            // btnEnablePrinter
            // 
            this.btnEnablePrinter.Location = new System.Drawing.Point(9, 53);
            this.btnEnablePrinter.Name = "btnEnablePrinter";
            this.btnEnablePrinter.Size = new System.Drawing.Size(75, 23);
            this.btnEnablePrinter.TabIndex = 2;
            this.btnEnablePrinter.Text = "Enable";
            this.btnEnablePrinter.UseVisualStyleBackColor = true;
            this.btnEnablePrinter.Click += new System.EventHandler(this.btnEnablePrinter_Click);
            // 
            // grpPrinter
            // 
            this.grpPrinter.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpPrinter.Controls.Add(this.btnReset);
            this.grpPrinter.Controls.Add(this.chkCardFromHopper);
            this.grpPrinter.Controls.Add(this.interfaceSelection);
            this.grpPrinter.Controls.Add(this.stateView);
            this.grpPrinter.Controls.Add(this.btnEjectCard);
            this.grpPrinter.Controls.Add(this.tabCardActions);
            this.grpPrinter.Controls.Add(this.btnClosePrinter);
            this.grpPrinter.Controls.Add(this.btnEnablePrinter);
            this.grpPrinter.Controls.Add(this.btnOpenPrinter);
            this.grpPrinter.Location = new System.Drawing.Point(220, 2);
            this.grpPrinter.Name = "grpPrinter";
            this.grpPrinter.Size = new System.Drawing.Size(509, 498);
            this.grpPrinter.TabIndex = 6;
            this.grpPrinter.TabStop = false;
            // 
            // btnReset
            // 
            this.btnReset.Location = new System.Drawing.Point(417, 53);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(75, 23);
            this.btnReset.TabIndex = 8;
            this.btnReset.Text = "Reset";
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // interfaceSelection
            // 
            this.interfaceSelection.AutoSize = true;
            this.interfaceSelection.Location = new System.Drawing.Point(9, 14);
            this.interfaceSelection.Name = "interfaceSelection";
            this.interfaceSelection.PrinterPort = "COM1";
            this.interfaceSelection.Size = new System.Drawing.Size(315, 32);
            this.interfaceSelection.TabIndex = 7;
            this.interfaceSelection.PrinterPortChanged += new NotificationEvent(this.interfaceSelection_PrinterPortChanged);
            // 
            // stateView
            // 
            this.stateView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.stateView.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.stateView.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.stateView.BackColor = System.Drawing.SystemColors.Control;
            this.stateView.Location = new System.Drawing.Point(9, 431);
            this.stateView.Name = "stateView";
            this.stateView.PrinterStateBits = ((byte)(0));
            this.stateView.Size = new System.Drawing.Size(494, 61);
            this.stateView.TabIndex = 4;
            // 
            // btnClosePrinter
            // 
            this.btnClosePrinter.Location = new System.Drawing.Point(417, 19);
            this.btnClosePrinter.Name = "btnClosePrinter";
            this.btnClosePrinter.Size = new System.Drawing.Size(75, 23);
            this.btnClosePrinter.TabIndex = 6;
            this.btnClosePrinter.Text = "Close Printer";
            this.btnClosePrinter.UseVisualStyleBackColor = true;
            this.btnClosePrinter.Click += new System.EventHandler(this.btnClosePrinter_Click);
            // 
            // timerStatus
            // 
            this.timerStatus.Interval = 250;
            // 
            // lblInfoVELSATO
            // 
            this.lblInfoVELSATO.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInfoVELSATO.Location = new System.Drawing.Point(9, 10);
            this.lblInfoVELSATO.Name = "lblInfoVELSATO";
            this.lblInfoVELSATO.Size = new System.Drawing.Size(199, 112);
            this.lblInfoVELSATO.TabIndex = 7;
            this.lblInfoVELSATO.Text = "ANA-U GmbH\r\nSample Manor\r\nExample Road 1\r\n1000 Sampletown\r\nAustria\r\nTel: +43 0000 00000 \r\nFax: +43 0000 00001";
            // 
            // lnkVELSATO
            // 
            this.lnkVELSATO.AutoSize = true;
            this.lnkVELSATO.LinkArea = new System.Windows.Forms.LinkArea(8, 22);
            this.lnkVELSATO.Location = new System.Drawing.Point(12, 125);
            this.lnkVELSATO.Name = "lnkVELSATO";
            this.lnkVELSATO.Size = new System.Drawing.Size(125, 17);
            this.lnkVELSATO.TabIndex = 8;
            this.lnkVELSATO.TabStop = true;
            this.lnkVELSATO.Text = "e-mail: info@ana-u.example";
            this.lnkVELSATO.UseCompatibleTextRendering = true;
            this.lnkVELSATO.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkVELSATO_LinkClicked);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.lnkVELSATO);
            this.panel3.Controls.Add(this.lblInfoVELSATO);
            this.panel3.Location = new System.Drawing.Point(0, 360);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(211, 148);
            this.panel3.TabIndex = 10;
            // 
            // ofdBitmap
            // 
            this.ofdBitmap.Filter = "Bitmaps|*.bmp|JPG|*.jpg;*.jpeg|PNG|*.png|All Files|*.*";
            this.ofdBitmap.RestoreDirectory = true;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.pictureBox1.Image = global::EasyPrinterS3Demo.Properties.Resources.VELSATO_Left_SharpSetup;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(211, 357);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 2;
            this.pictureBox1.TabStop = false;
            // 
            // timerTimeout
            // 
            this.timerTimeout.Interval = 250;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(738, 512);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.grpPrinter);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form1";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Form1";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.Shown += new System.EventHandler(this.Form1_Shown);
            this.tabCardActions.ResumeLayout(false);
            this.tabText.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.grpDithering.ResumeLayout(false);
            this.grpDithering.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picPrint)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tabValidation.ResumeLayout(false);
            this.grpValidationArea.ResumeLayout(false);
            this.grpValidationArea.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numValidationYPosTo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numValidationYPosFrom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numValidationXPosTo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numValidationXPosFrom)).EndInit();
            this.grpValidationFormat.ResumeLayout(false);
            this.grpValidationFormat.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picValidationPrint)).EndInit();
            this.tabInternalOptions.ResumeLayout(false);
            this.grpDisplayText.ResumeLayout(false);
            this.grpDisplayText.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.grpTransMode.ResumeLayout(false);
            this.grpTransMode.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numAuxRecvCnt)).EndInit();
            this.grpDirectionDetection.ResumeLayout(false);
            this.grpDirectionDetection.PerformLayout();
            this.tabRFID.ResumeLayout(false);
            this.tabService.ResumeLayout(false);
            this.grpPrinterInfo.ResumeLayout(false);
            this.grpPrinterInfo.PerformLayout();
            this.tabExtService.ResumeLayout(false);
            this.grpCalibration.ResumeLayout(false);
            this.tabBarcode.ResumeLayout(false);
            this.grpValidateBarcode.ResumeLayout(false);
            this.grpValidateBarcode.PerformLayout();
            this.grpPrintBarcode.ResumeLayout(false);
            this.grpPrintBarcode.PerformLayout();
            this.tabMagnet.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.grpPrinter.ResumeLayout(false);
            this.grpPrinter.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
