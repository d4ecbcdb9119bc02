/*
 * Drives the demo window, Form1, as a user would and checks its state and the printer's answers.
 * Demo reaches private fields and click handlers by reflection, so a handler runs directly on the
 * test thread with its owner as sender. WaitForState pumps the window's messages so its timers can
 * move the state on. Each test gets its window from Demo.Window or DemoWindow and its printer link
 * from the base class, then checks _State, controls or printer replies.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using EasyPrinterS3Demo;
using VELSATO.Components;
using Xunit;

namespace VELSATO.Tests
{
    /// <summary>Drives the demo's window through its own handlers, as a click would.</summary>
    public static class Demo
    {
        /// <summary>
        /// GetField and GetMethod with these flags search the runtime type's own non-public
        /// instance members; private members declared in a base class are not found.
        /// </summary>
        const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance;

        // A window's chip-card reader shuts the process-wide terminal manager down in its
        // finalizer, so no window is let go while the tests run.
        static readonly List<Form1> Windows = new List<Form1>();

        public static Form1 Window()
        {
            Form1 form = new Form1();
            Windows.Add(form);
            return form;
        }

        /// <summary>
        /// An unknown name makes GetField return null, so the next call throws a
        /// NullReferenceException. A value that is not a T makes the cast throw.
        /// </summary>
        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, Hidden).GetValue(owner);
        }

        /// <summary>
        /// The handler must take (sender, EventArgs), and the owner itself is passed as sender.
        /// Exceptions from the handler reach the caller wrapped in a TargetInvocationException.
        /// </summary>
        public static void Click(object owner, string handler)
        {
            owner.GetType().GetMethod(handler, Hidden).Invoke(owner, new object[] { owner, EventArgs.Empty });
        }

        /// <summary>Runs the window's timers, as its message loop does, until the state fits.</summary>
        public static void WaitForState(Form1 form, ApplicationState state, int seconds)
        {
            // Application.DoEvents runs pending messages on this thread, timer ticks included, and
            // the 50 ms sleep keeps the loop from spinning. The Assert fails once the limit has
            // passed, naming the state the window is stuck in.
            Stopwatch watch = Stopwatch.StartNew();
            while (Field<ApplicationState>(form, "_State") != state)
            {
                Assert.True(watch.Elapsed.TotalSeconds < seconds, "state stays " + Field<ApplicationState>(form, "_State"));
                Application.DoEvents();
                Thread.Sleep(50);
            }
        }
    }

    public class DemoTests : PrinterTestBase
    {
        [Fact]
        public void TheWindowOpensWithThePrinterClosed()
        {
            Form1 form = Demo.Window();
            // Show raises the window's Load before the checks, and DoEvents runs the messages it
            // posts.
            form.Show();
            Application.DoEvents();
            Assert.Equal(ApplicationState.PRINTER_CLOSED, Demo.Field<ApplicationState>(form, "_State"));
            Assert.True(Demo.Field<Button>(form, "btnOpenPrinter").Enabled);
            Assert.False(Demo.Field<Button>(form, "btnClosePrinter").Enabled);
            form.Close();
        }

        [Fact]
        public void APortSetBeforeTheWindowLoadsIsSelected()
        {
            string printers = Environment.GetEnvironmentVariable("VELSATO_USB_PRINTERS");
            Environment.SetEnvironmentVariable("VELSATO_USB_PRINTERS", printers + ";S3SIM0002=127.0.0.1:50020");
            try
            {
                Form1 form = Demo.Window();
                InterfaceSelection selection = Demo.Field<InterfaceSelection>(form, "interfaceSelection");
                // The port is chosen before Show, so the load that follows must keep it rather
                // than select another.
                selection.PrinterPort = "USB:S3SIM0002";
                form.Show();
                Application.DoEvents();
                Assert.Equal("USB:S3SIM0002", selection.PrinterPort);
                form.Close();
            }
            finally
            {
                Environment.SetEnvironmentVariable("VELSATO_USB_PRINTERS", printers);
            }
        }

        [Fact]
        public void TheUserApplicationBoxSetsItsExtendedBitWithinTheMask()
        {
            Form1 form = Demo.Window();
            PrinterSetting setting = Demo.Field<PrinterSetting>(form, "printerSetting");
            CheckBox box = Demo.Field<CheckBox>(setting, "chkUserApplication");
            // a click, as the user's
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { EventArgs.Empty });
            Assert.True(box.Checked);
            // Only bit 0x02 may be set, and it must also fall inside ExtDefinitionBitsMask.
            Assert.Equal(0x02, setting.ExtDefinitionBits);
            Assert.Equal(0, setting.ExtDefinitionBits & ~setting.ExtDefinitionBitsMask);
        }

        [Fact]
        public void TheMaterialTypeIsSavedAndReadBackIntoTheCombo()
        {
            Form1 form = DemoWindow();
            form.Show();
            Open(Usb);
            // The group's type is not named here, so it is read as object; Field finds the combo
            // on its runtime type.
            object box = Demo.Field<object>(form, "grpTrwMaterialType");
            ComboBox combo = Demo.Field<ComboBox>(box, "cmbValue");
            combo.SelectedItem = "BLACK_TYPE_2";
            Demo.Click(box, "btnSave_Click");
            // Changing the selection between save and read means the check sees the value read
            // back from the printer, not the one left in the combo.
            combo.SelectedItem = "HIGH_QUALITY";
            Demo.Click(box, "btnRead_Click");
            Assert.Equal("BLACK_TYPE_2", combo.Text);
            form.Close();
        }

        [Fact]
        public void ThePrintEnergyIsSavedAndReadBack()
        {
            Form1 form = DemoWindow();
            Open(Tcp);
            ParameterEditor editor = Demo.Field<ParameterEditor>(form, "parPrintEnergy");
            NumericUpDown number = Demo.Field<NumericUpDown>(editor, "numValue");
            number.Value = -20;
            Demo.Click(editor, "btnSave_Click");
            // Zero in between, so -20 can only come back from the read.
            number.Value = 0;
            Demo.Click(editor, "btnRead_Click");
            Assert.Equal(-20, number.Value);
        }

        [Fact]
        public void AuxHexTextGoesOutAndComesBackInTransparentMode()
        {
            Form1 form = DemoWindow();
            Open(Usb);
            TakeCard();
            Demo.Click(form, "btnAuxMode_Click");
            Assert.Equal(ApplicationState.TRANSPARENTMODE_ON, Demo.Field<ApplicationState>(form, "_State"));
            // the window's send text is BA034001F8
            Demo.Click(form, "btnAuxSend_Click");
            // Five bytes, the length of the hex text sent.
            Demo.Field<NumericUpDown>(form, "numAuxRecvCnt").Value = 5;
            Demo.Click(form, "btnAuxRecv_Click");
            Assert.Equal("BA034001F8", Demo.Field<TextBox>(form, "txtAuxRecv").Text);
            Demo.Click(form, "btnAuxMode_Click");
            Assert.Equal(ApplicationState.CARD_IN_PRINTER, Demo.Field<ApplicationState>(form, "_State"));
            // the printer answers commands again
            string version = "";
            Assert.Equal(EasyPrinter.ERR_OK, Printer.GetFirmware(ref version));
            Assert.Equal("EPS3V1.234", version);
            // over the TCP link, as a library caller: the echo that no request waits for is dropped
            Printer.ClosePrinter();
            Open(Tcp);
            Assert.Equal(EasyPrinter.ERR_OK, Printer.TransparentMode(true));
            // The 300 ms pause lets the echo of these four bytes arrive before transparent mode
            // ends. GetFirmware below must still get its own answer.
            Assert.Equal(EasyPrinter.ERR_OK, Printer.SendData(new byte[] { 0x41, 0x42, 0x0D, 0x7E }, 4, 0));
            Thread.Sleep(300);
            Assert.Equal(EasyPrinter.ERR_OK, Printer.TransparentMode(false));
            Assert.Equal(EasyPrinter.ERR_OK, Printer.GetFirmware(ref version));
            Assert.Equal("EPS3V1.234", version);
        }

        [Fact]
        public void CalibrationWaitsTwelveSecondsAndThenEjectsTheCard()
        {
            Form1 form = DemoWindow();
            Open(Tcp);
            TakeCard();
            Stopwatch watch = Stopwatch.StartNew();
            Demo.Click(form, "btnCalibration_Click");
            // The state is checked right after the click returns, so the handler itself must set
            // WAIT_TIMEOUT before any timer runs.
            Assert.Equal(ApplicationState.WAIT_TIMEOUT, Demo.Field<ApplicationState>(form, "_State"));
            // the printer runs the calibration
            WaitForState(s => (s & 0x10) != 0);
            Demo.WaitForState(form, ApplicationState.WAIT_FOR_CARD_EJECTED, 14);
            // 11.9 rather than 12 leaves room for timer and clock granularity; the 14 s limit
            // above bounds the wait from the other side.
            Assert.True(watch.Elapsed.TotalSeconds >= 11.9);
            Demo.WaitForState(form, ApplicationState.PRINTER_OPEND, 5);
        }
    }
}
