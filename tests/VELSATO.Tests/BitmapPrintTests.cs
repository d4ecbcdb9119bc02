/*
 * Checks the dot rows the printer receives when a bitmap is printed, either through EasyPrinter
 * calls or through the demo window's handlers. Each test opens a link and gets a card in through
 * the base class, builds and prints a job, then reads the job's text lines. Raster turns every
 * "raster" line into its bytes and Dot reads one dot from them, so the source bitmap's pixels can
 * be compared dot by dot.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using EasyPrinterS3Demo;
using VELSATO.Components;
using Xunit;

namespace VELSATO.Tests
{
    public class BitmapPrintTests : PrinterTestBase
    {
        /// <summary>
        /// Keeps only the lines that start with "raster " and decodes their third space-separated
        /// field as hex, in job order. For "raster 0100 80FF" that gives the bytes 0x80, 0xFF.
        /// </summary>
        static byte[][] Raster(string[] job)
        {
            return job.Where(l => l.StartsWith("raster ")).Select(l => Commons.HexStringToByte(l.Split(' ')[2])).ToArray();
        }

        /// <summary>
        /// Dots are packed eight to a byte, with the leftmost dot in the high bit. Dot 9 is byte 1
        /// with mask 0x80 &gt;&gt; 1 = 0x40.
        /// </summary>
        static bool Dot(byte[] line, int x)
        {
            return (line[x / 8] & (0x80 >> (x % 8))) != 0;
        }

        [Fact]
        public void PrintsTheDotsWhereTheBitmapIsBlack()
        {
            Open(Usb);
            TakeCard();
            Bitmap bmp = new Bitmap(64, 32);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                g.FillRectangle(Brushes.Black, 0, 0, 16, 8);
                g.FillRectangle(Brushes.Black, 40, 20, 8, 4);
            }
            Assert.Equal(EasyPrinter.ERR_OK, Printer.InitPrintData());
            Assert.Equal(EasyPrinter.ERR_OK, Printer.AddBitmap(16, 100, bmp, 64, 32, EasyPrinter.Ditheringalgorithms.DA_NONE));
            string[] job = PrintAndWait();

            Assert.Equal("raster 0100", job.First(l => l.StartsWith("raster")).Substring(0, 11));
            byte[][] raster = Raster(job);
            Assert.Equal(32, raster.Length);
            // The lines come bottom row first; the bitmap starts 16 bytes (128 dots) in.
            for (int line = 0; line < 32; line++)
            {
                // 24 bytes are 192 dots: the 128 empty dots before the bitmap, then its 64
                // columns.
                Assert.Equal(24, raster[line].Length);
                for (int x = 0; x < 192; x++)
                {
                    bool black = bmp.GetPixel(Math.Max(0, x - 128) % 64, 31 - line).R == 0 && x >= 128;
                    Assert.True(black == Dot(raster[line], x), "line " + line + " dot " + x);
                }
            }

            // a bitmap that reaches past the top edge of the card prints up to that edge
            TakeCard();
            Assert.Equal(EasyPrinter.ERR_OK, Printer.InitPrintData());
            Assert.Equal(EasyPrinter.ERR_OK, Printer.AddBitmap(16, 1130, bmp, 64, 32, EasyPrinter.Ditheringalgorithms.DA_NONE));
            raster = Raster(PrintAndWait());
            // Four lines with any dot means only rows 20 to 23 of the lower rectangle print black,
            // while the upper rectangle in rows 0 to 7 lies past the edge. Each such line carries
            // dot 168 = 128 + 40, the rectangle's first column.
            Assert.Equal(4, raster.Count(l => l.Any(b => b != 0)));
            Assert.All(raster.Where(l => l.Any(b => b != 0)), l => Assert.True(Dot(l, 168)));
        }

        [Fact]
        public void DitheringKeepsABlankBitmapBlankAndADarkEdgeDark()
        {
            Open(Usb);
            Bitmap blank = new Bitmap(64, 32);
            Bitmap dark = new Bitmap(64, 32);
            using (Graphics g = Graphics.FromImage(blank)) g.Clear(Color.White);
            using (Graphics g = Graphics.FromImage(dark)) g.Clear(Color.FromArgb(60, 60, 60));
            dark.SetPixel(32, 16, Color.Black);
            dark.SetPixel(33, 16, Color.White);
            foreach (Bitmap bmp in new[] { blank, dark })
            {
                TakeCard();
                Assert.Equal(EasyPrinter.ERR_OK, Printer.InitPrintData());
                Assert.Equal(EasyPrinter.ERR_OK, Printer.AddBitmap(16, 100, bmp, 64, 32, EasyPrinter.Ditheringalgorithms.DA_FLOYD_STEINBERG));
                byte[][] raster = Raster(PrintAndWait());
                Assert.Equal(32, raster.Length);
                // The white bitmap must give no dot at all. The gray one must have its outer
                // columns, dots 128 and 191 (128 + 63), set on each of its 32 lines.
                if (bmp == blank)
                    Assert.All(raster, l => Assert.True(l.All(b => b == 0)));
                else
                    Assert.All(raster, l => Assert.True(Dot(l, 128) && Dot(l, 191)));
            }
        }

        [Fact]
        public void TheDemoPrintsTheBarcode()
        {
            Form1 form = DemoWindow();
            Open(Tcp);
            TakeCard();
            Demo.Field<TextBox>(form, "txtBarcodeData").Text = "A1";
            Demo.Click(form, "btnPrintBarcode_Click");
            Demo.WaitForState(form, ApplicationState.PRINTER_OPEND, 10);

            string[] job = LastJob();
            Assert.Contains("area 0100 1150", job);
            byte[][] raster = Raster(job);
            // 180 lines of 17 empty bytes and the 62 bytes (496 dots) of the barcode image
            Assert.Equal(180, raster.Length);
            // 79 = 17 + 62 bytes, so each line is 632 dots wide.
            Assert.All(raster, l => Assert.Equal(79, l.Length));
            Assert.All(raster, l => Assert.True(l.Take(17).All(b => b == 0)));
            // At least one line must carry barcode dots after the empty 17 bytes; which lines do
            // depends on the barcode image.
            Assert.Contains(raster, l => l.Skip(17).Any(b => b != 0));
        }

        [Fact]
        public void TheDemosValidationPrintInALowLandscapeAreaPrintsTheTexts()
        {
            Form1 form = DemoWindow();
            Open(Tcp);
            TakeCard();
            Demo.Field<RadioButton>(form, "rbValidationLandscape").Checked = true;
            // a print area 100 rows high has no room for the bitmap
            Demo.Field<NumericUpDown>(form, "numValidationYPosFrom").Value = 1000;
            Demo.Click(form, "btnValidationPrint_Click");
            Demo.WaitForState(form, ApplicationState.PRINTER_OPEND, 10);

            string[] job = LastJob();
            Assert.Contains("area 1000 1100", job);
            // Three text lines and no raster line show that the texts were printed and the bitmap
            // was left out.
            Assert.Equal(3, job.Count(l => l.StartsWith("text ")));
            Assert.DoesNotContain(job, l => l.StartsWith("raster"));
        }

        [Fact]
        public void TheDemosBarcodeValidationPrintsTheCardFromTheChosenFolder()
        {
            // A new folder name for each run under the temp path, so it starts empty.
            string dir = Path.Combine(Path.GetTempPath(), "bcval" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            using (Bitmap black = new Bitmap(4, 4))
            {
                using (Graphics g = Graphics.FromImage(black)) g.Clear(Color.Black);
                // A hundred files named 00.bmp to 99.bmp all hold the same 4x4 black image, so
                // whichever file the demo picks, the printed card is all black.
                for (int n = 0; n < 100; n++) black.Save(Path.Combine(dir, n.ToString("D2") + ".bmp"), ImageFormat.Bmp);
            }
            Form1 form = DemoWindow();
            Open(Usb);
            Demo.Field<TextBox>(form, "txtValidateBarcodeDir").Text = dir;
            // This is the first line of the job already on disk, or "" if there is none. The loop
            // below recognises a new job only by a different first line.
            string before = File.Exists(Path.Combine(Output, "last-job.txt")) ? LastJob()[0] : "";
            Demo.Click(form, "btnStartStop_Click");
            // a worker stopped by a message box must not keep the test run alive
            Demo.Field<Thread>(form, "_BarcodeValidationThread").IsBackground = true;

            string[] job = null;
            // Polls every 100 ms for up to 150 rounds, about 15 seconds.
            for (int i = 0; i < 150 && job == null; i++)
            {
                Thread.Sleep(100);
                string[] last = File.Exists(Path.Combine(Output, "last-job.txt")) ? LastJob() : new[] { before };
                if (last[0] != before) job = last;
            }
            Assert.NotNull(job);
            // The same handler is clicked again to end the run before its folder is deleted.
            Demo.Click(form, "btnStartStop_Click");
            Directory.Delete(dir, true);

            // the black bitmap scaled to 540x900 dots, 15 bytes in
            byte[][] raster = Raster(job);
            Assert.Equal(900, raster.Length);
            // 540 dots fill 67 whole bytes (536 dots) and part of the next byte. Only the whole
            // bytes are checked, from byte 15 (dot 120) on.
            Assert.All(raster, l => Assert.True(l.Take(15).All(b => b == 0) && l.Skip(15).Take(67).All(b => b == 0xFF)));
        }
    }
}
