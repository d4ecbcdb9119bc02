/*
 * Loads Intel HEX firmware files through EasyPrinter.LoadFirmware and checks both its return code
 * and the LoaderEvent events that the constructor collects. A file that cannot be opened or parsed
 * is rejected at once. A file that parses returns ERR_OK and reports progress or failure only
 * later through events, so those tests poll the list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using VELSATO.Components;
using Xunit;

namespace VELSATO.Tests
{
    public class FirmwareTests : PrinterTestBase
    {
        /// <summary>
        /// Filled by the event handler while loading runs, hence the locks around it.
        /// </summary>
        readonly List<EasyPrinter.PrinterLoaderEventArgs> _Events = new List<EasyPrinter.PrinterLoaderEventArgs>();

        public FirmwareTests()
        {
            Printer.LoaderEvent += (sender, e) => { lock (_Events) _Events.Add(e); };
        }

        /// <summary>
        /// Builds one Intel HEX record from the byte count, the 16-bit address with its high byte
        /// first, the record type, the data and a checksum byte that makes all bytes sum to zero;
        /// Record(0, 1, empty) gives the end-of-file record ":00000001FF".
        /// </summary>
        static string Record(int address, int type, byte[] data)
        {
            List<byte> bytes = new List<byte> { (byte)data.Length, (byte)(address >> 8), (byte)address, (byte)type };
            bytes.AddRange(data);
            bytes.Add((byte)-bytes.Sum(b => b));
            return ":" + BitConverter.ToString(bytes.ToArray()).Replace("-", "");
        }

        [Fact]
        public void LoadsAHexFileIntoTheFlash()
        {
            byte[] image = new byte[0x30];
            new Random(7).NextBytes(image);
            string file = Path.GetTempFileName();
            // a file that fails to load after its upper address record comes first
            File.WriteAllLines(file, new[] { Record(0, 4, new byte[] { 0, 4 }), ":xx" });
            Open(Tcp);
            // The malformed second line fails the load synchronously, so the error comes back as
            // the return value.
            Assert.Equal((short)EasyPrinter.PrinterError.ERROR_BOOTLADER, Printer.LoadFirmware(file, true));
            // Drops the events of the failed load so that the checks below see only the second
            // load.
            lock (_Events) _Events.Clear();
            File.WriteAllLines(file, new[] {
                Record(0x0000, 0, image.Take(16).ToArray()),
                Record(0x0010, 0, image.Skip(16).Take(16).ToArray()),
                Record(0x0020, 0, image.Skip(32).ToArray()),
                Record(0, 1, new byte[0]) });
            string flash = Path.Combine(Output, "flash.bin");
            File.Delete(flash);

            Assert.Equal(EasyPrinter.ERR_OK, Printer.LoadFirmware(file, true));
            // Waits up to 30 seconds (300 × 100 ms) for the printer to write its flash image.
            for (int i = 0; i < 300 && !File.Exists(flash); i++) Thread.Sleep(100);
            Thread.Sleep(200);

            Assert.Equal(image, File.ReadAllBytes(flash));
            lock (_Events)
            {
                Assert.Equal(100, _Events.Last().ProgressInPercent);
                Assert.All(_Events, e => Assert.Equal(0, e.ErrorNumber));
            }
            string version = "";
            Assert.Equal(EasyPrinter.ERR_OK, Printer.GetFirmware(ref version));
            Assert.Equal("EPS3V1.234", version);
            File.Delete(file);
        }

        [Fact]
        public void DataBeyondTheFlashEndsInTheLoaderError()
        {
            string file = Path.GetTempFileName();
            // the flash holds 0x40000 bytes, and this record starts right behind them
            File.WriteAllLines(file, new[] {
                Record(0, 4, new byte[] { 0, 4 }),
                Record(0x0000, 0, new byte[16]),
                Record(0, 1, new byte[0]) });
            Open(Tcp);

            // Parsing succeeds, so the call returns ERR_OK and the out-of-range write is reported
            // only through a later event.
            Assert.Equal(EasyPrinter.ERR_OK, Printer.LoadFirmware(file, true));
            for (int i = 0; i < 300; i++)
            {
                lock (_Events) if (_Events.Any(e => e.ErrorNumber != 0)) break;
                Thread.Sleep(100);
            }

            lock (_Events) Assert.Equal((short)EasyPrinter.PrinterError.ERROR_BOOTLADER, _Events.Last().ErrorNumber);
            File.Delete(file);
        }

        [Fact]
        public void AFileThatDoesNotExistEndsInTheLoaderError()
        {
            Open(Usb);
            Assert.Equal((short)EasyPrinter.PrinterError.ERROR_BOOTLADER, Printer.LoadFirmware("/nonexistent/firmware.hex", false));
            // Without a file the load fails at once and raises exactly one event, which carries
            // the same error.
            Assert.Equal((short)EasyPrinter.PrinterError.ERROR_BOOTLADER, _Events.Single().ErrorNumber);
        }
    }
}
