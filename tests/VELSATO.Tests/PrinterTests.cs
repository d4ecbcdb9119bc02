/*
 * Drives EasyPrinter against a printer reached over TCP on localhost and over a USB link, checking
 * return codes, card state bits and the files the printer writes into Output. PrinterTestBase
 * holds the shared pieces: each test opens a port, and its Dispose ejects any card left behind and
 * closes the port. WaitForState polls the state every 100 ms, and Sync uses an answered query to
 * be sure earlier commands have been taken. PrintAndWait compares the first line of last-job.txt
 * before and after printing, so a stale job cannot pass as a new one.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using EasyPrinterS3Demo;
using VELSATO.Components;
using VELSATO.Printer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VELSATO.Tests
{
    /// <summary>
    /// Runs EasyPrinter against the printer stand-in that stubs/start.sh starts on 127.0.0.1:50020,
    /// reached through the TCP link and through the USB link (VELSATO_USB_PRINTERS names it
    /// S3SIM0001); the stand-in writes what it prints to stubs/run/printer.
    /// </summary>
    public abstract class PrinterTestBase : IDisposable
    {
        public const string Tcp = "localhost";
        public const string Usb = "USB:S3SIM0001";
        /// <summary>
        /// Five directory levels up from the test binaries, where the printer writes its job and
        /// settings files.
        /// </summary>
        public static readonly string Output = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs/run/printer");

        /// <summary>
        /// Replaced by DemoWindow with the demo's own instance, so Dispose then closes that one.
        /// </summary>
        protected EasyPrinter Printer = new EasyPrinter(new Container());

        public void Dispose()
        {
            byte state = 0;
            // a card that a test left behind goes out, so the next test starts without one
            if (Printer.GetState(ref state) == EasyPrinter.ERR_OK && (state & 0x0F) != 0)
            {
                Printer.EjectCard();
                WaitForState(s => (s & 0x0F) == 0);
            }
            Printer.ClosePrinter();
        }

        /// <summary>The demo's window; the test drives the window's own printer.</summary>
        protected Form1 DemoWindow()
        {
            Form1 form = Demo.Window();
            Printer = Demo.Field<EasyPrinter>(form, "_EasyPrinter");
            return form;
        }

        protected void Open(string port)
        {
            Assert.Equal(EasyPrinter.ERR_OK, Printer.OpenPrinter(port));
        }

        /// <summary>Polls the state as the demo does until it fits.</summary>
        protected byte WaitForState(Func<byte, bool> fits)
        {
            byte state = 0;
            // Up to 100 polls 100 ms apart, about 10 seconds, before the TimeoutException reports
            // the last state; a state of 5 shows as 0x05.
            for (int i = 0; i < 100; i++)
            {
                Assert.Equal(EasyPrinter.ERR_OK, Printer.GetState(ref state));
                if (fits(state)) return state;
                Thread.Sleep(100);
            }
            throw new TimeoutException("printer state stays 0x" + state.ToString("X2"));
        }

        /// <summary>A query answered: the stand-in has taken every command before it.</summary>
        protected void Sync()
        {
            string version = "";
            Assert.Equal(EasyPrinter.ERR_OK, Printer.GetFirmware(ref version));
        }

        protected void TakeCard(bool fromHopper = false)
        {
            // EnablePrinter takes the card from the front slot and FeedCardFromHopper takes it
            // from the hopper; the state is then polled until CARD_IN_PRINTER is set.
            Assert.Equal(EasyPrinter.ERR_OK, fromHopper ? Printer.FeedCardFromHopper() : Printer.EnablePrinter());
            WaitForState(s => (s & (byte)EasyPrinter.PrinterStateBits.CARD_IN_PRINTER) != 0);
        }

        protected static string[] LastJob()
        {
            // Code page 28591 is ISO-8859-1, which maps each byte of the job to one character.
            return File.ReadAllLines(Path.Combine(Output, "last-job.txt"), Encoding.GetEncoding(28591));
        }

        /// <summary>Prints and waits, as the demo does, until the card is out; returns the job the stand-in got.</summary>
        protected string[] PrintAndWait()
        {
            // With no earlier job the baseline is the empty string, which a non-empty new first
            // line differs from.
            string before = File.Exists(Path.Combine(Output, "last-job.txt")) ? LastJob()[0] : "";
            Assert.Equal(EasyPrinter.ERR_OK, Printer.PrintCard());
            byte state = WaitForState(s => (s & 0x0F) == 0);
            // Besides the card bits being clear, bit 0x20 of the final state must be set.
            Assert.NotEqual(0, state & 0x20);
            string[] job = LastJob();
            Assert.NotEqual(before, job[0]);
            return job;
        }

    }

    public class PrinterTests : PrinterTestBase
    {
        [Fact]
        public void ListsTheUsbPrinterAndOpensBothLinks()
        {
            // The USB printer must be listed, and both links must answer the same firmware query.
            Assert.Contains(Usb, EasyPrinter.GetPrinterInterfaces());
            foreach (string port in new[] { Usb, Tcp })
            {
                string version = "";
                Open(port);
                Assert.Equal(EasyPrinter.ERR_OK, Printer.GetFirmware(ref version));
                Assert.Equal("EPS3V1.234", version);
                Printer.ClosePrinter();
            }
        }

        [Fact]
        public void ACommandWithoutAnOpenPortFails()
        {
            string version = "";
            // Without OpenPrinter, queries and card commands alike return ERROR_PORT_NOT_OPEN.
            Assert.Equal((short)EasyPrinter.PrinterError.ERROR_PORT_NOT_OPEN, Printer.GetFirmware(ref version));
            Assert.Equal((short)EasyPrinter.PrinterError.ERROR_PORT_NOT_OPEN, Printer.EjectCard());
            Assert.Equal((short)EasyPrinter.PrinterError.ERROR_PORT_NOT_OPEN, Printer.PrintCard());
        }

        [Fact]
        public void APortThatDoesNotExistDoesNotOpen()
        {
            // A USB name that no printer lists cannot be opened.
            Assert.Equal((short)EasyPrinter.PrinterError.ERROR_PORT_NOT_OPEN, Printer.OpenPrinter("USB:NOSUCHPRINTER"));
            // nothing listens on this loopback address
            Assert.Equal((short)EasyPrinter.PrinterError.ERROR_PORT_NOT_OPEN, Printer.OpenPrinter("127.0.0.2"));
        }

        [Fact]
        public void TakesACardFromTheFrontSlotAndEjectsIt()
        {
            Open(Tcp);
            TakeCard();
            Assert.Equal(EasyPrinter.ERR_OK, Printer.EjectCard());
            Assert.Equal(0, WaitForState(s => (s & 0x0F) == 0) & 0x0F);
        }

        [Fact]
        public void TakesACardFromTheHopper()
        {
            Open(Usb);
            TakeCard(fromHopper: true);
        }

        [Fact]
        public void CancellingTheWaitLeavesThePrinterWithoutACard()
        {
            Open(Tcp);
            // The card wait started by EnablePrinter is cancelled right away; after 600 ms the
            // state must show no card.
            Assert.Equal(EasyPrinter.ERR_OK, Printer.EnablePrinter());
            Assert.Equal(EasyPrinter.ERR_OK, Printer.DisablePrinter());
            Thread.Sleep(600);
            byte state = 0xFF;
            Assert.Equal(EasyPrinter.ERR_OK, Printer.GetState(ref state));
            Assert.Equal(0, state & 0x0F);
        }

        [Fact]
        public void PrintsTheTextsInThePrintAreas()
        {
            Open(Tcp);
            TakeCard();
            Assert.Equal(EasyPrinter.ERR_OK, Printer.InitPrintData());
            // The expected area and erase lines hold 0050 and 1100, the smallest and the largest
            // of the last two arguments given to the two areas.
            Assert.Equal(EasyPrinter.ERR_OK, Printer.AddPrintArea(0, 96, 100, 1100));
            Assert.Equal(EasyPrinter.ERR_OK, Printer.AddPrintArea(2, 90, 50, 600));
            Assert.Equal(EasyPrinter.ERR_OK, Printer.AddText("Maxi Mustermann", 10, 150, false, false, EasyPrinter.PrinterFont.FNT_HELMV35U, false));
            Assert.Equal(EasyPrinter.ERR_OK, Printer.AddText("Valid until: 2027", 20, 900, true, true, EasyPrinter.PrinterFont.FNT_DEVICEW48, false));
            string[] job = PrintAndWait();
            Assert.Contains("area 0050 1100", job);
            Assert.Contains("erase L1 000050961100", job);
            // Numbers are zero padded, the first to two digits and the second to four, so 10 and
            // 150 become "10 0150".
            Assert.Contains("text UOD b0 w0 10 0150 Maxi Mustermann", job);
            Assert.Contains("text TNE b0 w0 20 0900 Valid until: 2027", job);
            // Only texts were added, so the job must have no raster line.
            Assert.DoesNotContain(job, l => l.StartsWith("raster"));
        }

        [Fact]
        public void WithoutPrintAreasTheWholeCardIsErased()
        {
            Open(Usb);
            TakeCard();
            Assert.Equal(EasyPrinter.ERR_OK, Printer.InitPrintData());
            Assert.Equal(EasyPrinter.ERR_OK, Printer.AddText("X", 1, 2, false, false, EasyPrinter.PrinterFont.LargeDoubleAll, false));
            string[] job = PrintAndWait();
            // Without an area the job spans 0000 to 1400, and the text at 1 and 2 shows as "01
            // 0002".
            Assert.Contains("area 0000 1400", job);
            Assert.Contains("erase L1 000000961400", job);
            Assert.Contains("text UOE b1 w1 01 0002 X", job);
        }

        [Fact]
        public void TheDirectionDetectionFollowsTheCardPosition()
        {
            Open(Tcp);
            string before = "", after = "";
            Assert.Equal(EasyPrinter.ERR_OK, Printer.ReadDirectionDetection(ref before));
            // The reply has four slash-separated fields; toggling the card position must flip the
            // third, which is 0 or 1.
            Assert.Matches(@"^\d\d/1/[01]/1$", before);
            Assert.Equal(EasyPrinter.ERR_OK, Printer.ToggleCardPeripherialPosition());
            Assert.Equal(EasyPrinter.ERR_OK, Printer.ReadDirectionDetection(ref after));
            Assert.NotEqual(before.Split('/')[2], after.Split('/')[2]);
        }

        [Fact]
        public void SetsAndResetsTheDisplayText()
        {
            Open(Tcp);
            Assert.Equal(EasyPrinter.ERR_OK, Printer.SetDisplayText(true, "Hello printer"));
            Sync();
            // "Hello printer" has 13 characters, so the stored line is padded with 67 spaces to
            // 80.
            Assert.Contains("display Hello printer" + new string(' ', 67), File.ReadAllLines(Path.Combine(Output, "settings.txt")));
            Assert.Equal(EasyPrinter.ERR_OK, Printer.SetDisplayText(false, ""));
            Sync();
            // Switching the text off leaves the display line with nothing after "display ".
            Assert.Contains("display ", File.ReadAllLines(Path.Combine(Output, "settings.txt")));
        }

        [Fact]
        public void StoresThePrinterSettings()
        {
            Open(Usb);
            byte bits = 0, ext = 0;
            // Both setting bytes must read back as written, and both are set back to 0 afterwards.
            Assert.Equal(EasyPrinter.ERR_OK, Printer.SetPrinterSetting(0x21, 0x02));
            Assert.Equal(EasyPrinter.ERR_OK, Printer.GetPrinterSetting(ref bits, ref ext));
            Assert.Equal(0x21, bits);
            Assert.Equal(0x02, ext);
            Assert.Equal(EasyPrinter.ERR_OK, Printer.SetPrinterSetting(0, 0));
            Assert.Equal(EasyPrinter.ERR_OK, Printer.GetPrinterSetting(ref bits, ref ext));
            Assert.Equal(0, bits + ext);
        }

        [Fact]
        public void RebootAndResetEjectTheCard()
        {
            Open(Tcp);
            TakeCard();
            // Both Reboot and ResetPrinter1 must put the card out; a second card is taken after
            // the reboot so that the reset also has one to eject.
            Assert.Equal(EasyPrinter.ERR_OK, Printer.Reboot());
            WaitForState(s => (s & 0x0F) == 0);
            TakeCard();
            Assert.Equal(EasyPrinter.ERR_OK, Printer.ResetPrinter1());
            WaitForState(s => (s & 0x0F) == 0);
        }

        [Fact]
        public void ReadsTheCardsRfidNumberAndMagnetStripe()
        {
            Open(Usb);
            TakeCard();
            string rfid = "", magnet = "";
            short count = 0;
            Assert.Equal(EasyPrinter.ERR_OK, Printer.ReadRFID(ref rfid));
            Assert.Matches(@"^\d\d$", rfid);
            Assert.Equal(EasyPrinter.ERR_OK, Printer.ReadMagnetData(EasyPrinter.MagnetTracks.TRACK_ALL, ref magnet, ref count));
            // 17 characters: the 15 of "VELSATO CARD 00" followed by the two-digit RFID number.
            Assert.Equal(17, count);
            Assert.StartsWith("VELSATO CARD 00", magnet);
            Assert.EndsWith(rfid, magnet);
        }

        [Fact]
        public void AMagnetReadWithoutACardGivesNoData()
        {
            Open(Tcp);
            // Non-empty starting values show that a read without a card clears both outputs.
            string magnet = "x";
            short count = 5;
            Assert.Equal(EasyPrinter.ERR_OK, Printer.ReadMagnetData(EasyPrinter.MagnetTracks.TRACK_ALL, ref magnet, ref count));
            Assert.Equal("", magnet);
            Assert.Equal(0, count);
        }

        [Fact]
        public void ReadsTheSerialAndTheLastErrorNumber()
        {
            Open(Tcp);
            string serial = "", error = "";
            Assert.Equal(EasyPrinter.ERR_OK, Printer.ReadSerialNumber(ref serial));
            Assert.Equal("0000004711", serial);
            // the version is the last reply before the error number, so an unanswered query shows
            Sync();
            Assert.Equal(EasyPrinter.ERR_OK, Printer.ReadErrorNumber(ref error));
            Assert.Equal("0000", error);
        }

        [Fact]
        public void SetsTheCardCollectorMode()
        {
            Open(Usb);
            // Each mode change shows up as a "collector" line in settings.txt once Sync has had an
            // answer.
            Assert.Equal(EasyPrinter.ERR_OK, Printer.SetCollecterMode(CollecterMode.STACK_CARD));
            Sync();
            Assert.Contains("collector stack", File.ReadAllLines(Path.Combine(Output, "settings.txt")));
            Assert.Equal(EasyPrinter.ERR_OK, Printer.SetCollecterMode(CollecterMode.DROP_CARD));
            Sync();
            Assert.Contains("collector drop", File.ReadAllLines(Path.Combine(Output, "settings.txt")));
        }
    }
}
