/*
 * Exercises PcscMifareReader against two PC/SC readers, one holding a card and one empty, both
 * directly and through the demo window's chip card tab. Readers are opened through OpenReader,
 * which keeps each one in a static list, and are closed in finally blocks. Reading or writing a
 * block first needs SetAuthentificationData to load a key into a slot, then AuthenticateToRead or
 * AuthenticateToWrite with that key type and slot.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using EasyPrinterS3Demo;
using VELSATO.Components;
using VELSATO.RFID;
using Xunit;

namespace VELSATO.Tests
{
    /// <summary>
    /// Runs against pcscd with the vpcd driver and the card stand-in (stubs/MifareCard, UID
    /// 04A1B2C3, transport keys) in "Virtual PCD 00 00"; "Virtual PCD 00 01" stays empty.
    /// </summary>
    [Collection("PC/SC")]
    public class PcscMifareReaderTests
    {
        const string CardReader = "Virtual PCD 00 00";
        const string EmptyReader = "Virtual PCD 00 01";
        const string TransportKey = "FFFFFFFFFFFF";

        // A reader's finalizer shuts the process-wide terminal manager down, so none is let go
        // while the tests run.
        static readonly List<PcscMifareReader> Readers = new List<PcscMifareReader>();

        /// <summary>
        /// Opens a reader on the given name and asserts the expected return code: 0 by default, -1
        /// for a name that no reader matches.
        /// </summary>
        static PcscMifareReader OpenReader(string name, short expected = 0)
        {
            PcscMifareReader reader = new PcscMifareReader(new System.ComponentModel.Container());
            Readers.Add(reader);
            Assert.Equal(expected, reader.Open(name));
            return reader;
        }

        /// <summary>
        /// Key data holding one key of the given type ('A' or 'B') in slot 0, the slot the tests
        /// then authenticate with.
        /// </summary>
        static MifareChipReaderData Keys(char type, string key)
        {
            MifareChipReaderData data = new MifareChipReaderData();
            data.AddKey(type, 0, key);
            return data;
        }

        [Fact]
        public void ListsReadersReadsTheCardNumberAndWritesABlockBack()
        {
            // Built without a container; it only lists the reader names and is kept alive like the
            // others.
            PcscMifareReader lister = new PcscMifareReader();
            Readers.Add(lister);
            Assert.Contains(CardReader, lister.GetAvailableReaders());
            PcscMifareReader reader = OpenReader(CardReader);
            try
            {
                string number = "";
                Assert.Equal(0, reader.ReadChipCardNumber(ref number));
                Assert.Equal("04A1B2C3", number);

                // Exactly 16 ASCII bytes, one full Mifare block, so the 16-byte read-back array
                // can be compared as a whole.
                byte[] written = Encoding.ASCII.GetBytes("VELSATO block 5!");
                // Block 5 is written after authenticating with key B and read back after
                // authenticating with key A, both from slot 0.
                Assert.Equal(0, reader.SetAuthentificationData(Keys('B', TransportKey)));
                Assert.Equal(0, reader.AuthenticateToWrite(5, 'B', 0));
                Assert.Equal(0, reader.Write(5, 16, written));

                Assert.Equal(0, reader.SetAuthentificationData(Keys('A', TransportKey)));
                Assert.Equal(0, reader.AuthenticateToRead(5, 'A', 0));
                byte[] read = new byte[16];
                Assert.Equal(0, reader.Read(5, 16, read));
                Assert.Equal(written, read);
            }
            finally
            {
                reader.Close();
            }
        }

        [Fact]
        public void TheDemosChipcardTabReadsABlockWithTheTransportKey()
        {
            // Demo's helpers reach the form's fields and click handlers by name, as a user
            // selecting the reader and pressing Open would.
            Form1 form = Demo.Window();
            PcScMifareReaderView view = Demo.Field<PcScMifareReaderView>(form, "PcScMifareReaderView");
            Demo.Field<ComboBox>(view, "cmbPcscReaders").SelectedItem = CardReader;
            Demo.Click(view, "btnMifareReaderOpen_Click");
            // A successful open moves the demo into READER_OPEND and enables the RFID tab.
            Assert.Equal(ApplicationState.READER_OPEND, Demo.Field<ApplicationState>(form, "_State"));
            Assert.True(Demo.Field<TabPage>(form, "tabRFID").Enabled);
            try
            {
                // block 4 with key A FFFFFFFFFFFF in slot 0x00, the tab's defaults
                Demo.Click(view, "Read_Click");
                Assert.Equal("Data read!", Demo.Field<Label>(view, "lblOpState").Text);
                // hex data that is no hex is reported, and nothing is written
                Demo.Field<CheckBox>(view, "chkHexFormat").Checked = true;
                Demo.Field<TextBox>(view, "txtWriteData").Text = "0G";
                Demo.Click(view, "Write_Click");
                Assert.StartsWith("Error: ", Demo.Field<Label>(view, "lblOpState").Text);
            }
            finally
            {
                Demo.Click(view, "btnMifareReaderClose_Click");
            }
        }

        [Fact]
        public void AWrongKeyFailsAuthenticationAndLeavesTheSectorLocked()
        {
            PcscMifareReader reader = OpenReader(CardReader);
            try
            {
                Assert.Equal(0, reader.SetAuthentificationData(Keys('A', "A0A1A2A3A4A5")));
                // Block 8 lies in sector 2; after the failed authentication, a read of that block
                // also fails with AUTH_ERROR.
                Assert.Equal((short)MifareErrors.AUTH_ERROR, reader.AuthenticateToRead(8, 'A', 0));
                Assert.Equal((short)MifareErrors.AUTH_ERROR, reader.Read(8, 16, new byte[16]));
                // A key for another slot than the one asked for is not found.
                Assert.Equal((short)MifareErrors.KEY_NOT_AVAILABLE, reader.AuthenticateToRead(8, 'A', 1));
            }
            finally
            {
                reader.Close();
            }
        }

        [Fact]
        public void AReaderWithoutACardReportsNoCard()
        {
            PcscMifareReader reader = OpenReader(EmptyReader);
            try
            {
                string number = "";
                // With no card on the reader, both the number query and a block read give NO_CARD.
                Assert.Equal((short)MifareErrors.NO_CARD, reader.ReadChipCardNumber(ref number));
                Assert.Equal((short)MifareErrors.NO_CARD, reader.Read(4, 16, new byte[16]));
            }
            finally
            {
                reader.Close();
            }
        }

        [Fact]
        public void AFilterThatMatchesNoReaderDoesNotOpen()
        {
            // The -1 is asserted inside OpenReader, and the reader object still goes into the
            // static list.
            OpenReader("No such reader", -1);
        }
    }
}
