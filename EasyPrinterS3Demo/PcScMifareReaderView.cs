/*
 * Lets a user pick a PC/SC reader, open or close it, read a Mifare card number and read or write
 * one 16-byte block. The block, key type and key number combos are encoded into a six-hex-digit
 * string by AuthDataToString. Read_Click and Write_Click refresh that string, parse it back, hand
 * the typed key A or B to the reader, authenticate and then transfer the block. Open and Close
 * report to the host through the AppStateChanged and ErrorInfo events, while block reads and
 * writes report only into the status label.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;


using VELSATO.RFID;

namespace EasyPrinterS3Demo
{
    public partial class PcScMifareReaderView : UserControl
    {
        /// <summary>
        /// Host callbacks: one carries the state reached after a reader open or close, the other
        /// the raw return code of a reader call.
        /// </summary>
        public delegate void StateChangedEvent(ApplicationState State);
        public delegate void ErrorInfoEvent(short ErrorNumber);

        /// <summary>
        /// Six hex digits: block, key type (60 for A, 61 for B), key number; e.g. block 4, key A,
        /// key number 0x00 gives "046000".
        /// </summary>
        private String _szAPDUParam;
        /// <summary>
        /// Keeps AuthDataToString from running while the constructor fills the combos, because
        /// setting SelectedIndex there fires ComboChanged; the flag turns true only at the end of
        /// the constructor.
        /// </summary>
        private Boolean _InitReady;

        public PcScMifareReaderView()
        {
            _InitReady = false;
            InitializeComponent();
            cmbPcscReaders.Items.Clear();
            // With no readers listed nothing is selected, and the Open button then returns without
            // calling the reader.
            cmbPcscReaders.Items.AddRange(this._MifareReader.GetAvailableReaders());

            if (cmbPcscReaders.Items.Count > 0)
            {
                cmbPcscReaders.SelectedIndex = 0;
            }

            AddAuthDataToForm();
            AuthDataToString();

            _InitReady = true;
        }

        private void PcScMifareReaderView_Load(object sender, EventArgs e)
        {

        }

        public event StateChangedEvent AppStateChanged;
        private void DoAppStateChanged(ApplicationState State)
        {
            if (AppStateChanged != null)
            {
                AppStateChanged(State);
            }
        }
        public event ErrorInfoEvent ErrorInfo;
        private void DoErrorInfo(short ErrorNumber)
        {
            if (ErrorInfo != null)
            {
                ErrorInfo(ErrorNumber);
            }
        }

        private void btnMifareReaderOpen_Click(object sender, EventArgs e)
        {
            if (cmbPcscReaders.SelectedItem == null)
                return;

            // The selected item's text is the reader name; a return of zero counts as success and
            // raises READER_OPEND.
            Int16 RetVal = _MifareReader.Open(cmbPcscReaders.SelectedItem.ToString());

            if (RetVal == 0)
                DoAppStateChanged(ApplicationState.READER_OPEND);
            // ErrorInfo is raised with the return code even on success, so listeners also receive
            // 0.
            DoErrorInfo(RetVal);
        }

        private void btnMifareReaderClose_Click(object sender, EventArgs e)
        {
            Int16 RetVal = _MifareReader.Close();

            // A successful close moves the host to the CARD_IN_PRINTER state.
            if (RetVal == 0)
                DoAppStateChanged(ApplicationState.CARD_IN_PRINTER);
            DoErrorInfo(RetVal);
        }

        private void btnReadMifareCardNumber_Click(object sender, EventArgs e)
        {
            string MifareCardNr = "";

            // The number comes back through the ref string; on failure the box is cleared and only
            // then is ErrorInfo raised.
            Int16 RetVal = _MifareReader.ReadChipCardNumber(ref MifareCardNr);

            if (RetVal == 0)
            {
                txtMifareCardNumber.Text = MifareCardNr;
            }
            else
            {
                txtMifareCardNumber.Text = "";
                DoErrorInfo(RetVal);
            }
        }


        private void Read_Click(object sender, EventArgs e)
        {
            // The buffer has room for 255 bytes, but only the first 16 are requested and shown.
            byte[] ReadData = new byte[255]; int errorPrg = 0;
            AuthDataToString();

            byte block=0, keyType=0, KeyNr=0;
            try {
                // Block, key type and key number are parsed back out of the hex string refreshed
                // just above.
                block = Convert.ToByte(_szAPDUParam.Substring(0,2),16);
                keyType = Convert.ToByte(_szAPDUParam.Substring(2,2),16);
                KeyNr = Convert.ToByte(_szAPDUParam.Substring(4,2),16);
            } catch { errorPrg = (int)MifareErrors.READ_ERROR;}

            MifareChipReaderData chipData = new MifareChipReaderData();
            chipData.ClearKeys();
            // 0x60 selects key A; any other value uses key B, and the key text is passed as typed.
            if (keyType == 0x60) {
                chipData.AddKey('A',KeyNr,txtKeyA.Text);
            } else {
                chipData.AddKey('B',KeyNr,txtKeyB.Text);
            }
            errorPrg = _MifareReader.SetAuthentificationData(chipData);
            if (errorPrg == (int)MifareErrors.ERR_OK){
                // Authentication takes the combo indices and the first character of the key type
                // text; these name the same block and key as the parsed values, since the combo
                // items run 0 to 127 and 0x00 upward in order.
                errorPrg = _MifareReader.AuthenticateToRead((byte) cmbBlock.SelectedIndex,cmbKeyType.Text[0],(byte) cmbKeyNumber.SelectedIndex);
                if (errorPrg == (int)MifareErrors.ERR_OK){
                    errorPrg = _MifareReader.Read(block,16,ReadData);
                    if (errorPrg == (int)MifareErrors.ERR_OK){
                        if (chkHexFormatRead.Checked){
                            txtReadData.Text = ConvertDataToHexString(ReadData,16);
                        }else{
                            txtReadData.Text = ConvertDataToString(ReadData,16);
                        }
                        lblOpState.Text = "Data read!";
                    }
                }
            }
            // Any nonzero code from the chain ends here and is shown by its MifareErrors name.
            if (errorPrg != (int)MifareErrors.ERR_OK){
                lblOpState.Text = "Error: " + Enum.GetName(typeof(MifareErrors),errorPrg);
            }
        }

        private void Write_Click(object sender, EventArgs e)
        {
            int errorPrg = 0;
            byte[] WriteData = new byte[16];
            AuthDataToString();

            byte block=0, keyType=0, KeyNr=0;
            try {
                block = Convert.ToByte(_szAPDUParam.Substring(0,2),16);
                keyType = Convert.ToByte(_szAPDUParam.Substring(2,2),16);
                KeyNr = Convert.ToByte(_szAPDUParam.Substring(4,2),16);
            } catch {
                errorPrg = (int)MifareErrors.READ_ERROR;
            }

            MifareChipReaderData chipData = new MifareChipReaderData();
            chipData.ClearKeys();
            if (keyType == 0x60){
                chipData.AddKey('A',KeyNr,txtKeyA.Text);
            }else{
                chipData.AddKey('B',KeyNr,txtKeyB.Text);
            }

            // Pair i of the text becomes byte i, and bytes past the last full pair are zero; e.g.
            // "A1B2C" (5 chars, 5/2 = 2) gives A1 B2 and 14 zeros, and the lone "C" is dropped.
            if (chkHexFormat.Checked){
                // Text that is no hex is reported and nothing is written.
                try {
                    for (int i=0;i<16;i++){
                        if (i > (txtWriteData.Text.Length / 2) - 1){
                            WriteData[i]=0;
                        } else {
                            WriteData[i]=Convert.ToByte(txtWriteData.Text.Substring(i * 2,2),16);
                        }
                    }
                } catch (FormatException ex) {
                    lblOpState.Text = "Error: " + ex.Message;
                    return;
                }
            }else{
                // Each character is cast to a byte, keeping only its low 8 bits; missing
                // characters become zero and characters past 16 are ignored.
                for (int i=0;i<16;i++){
                    if (i > (txtWriteData.Text.Length) - 1){
                        WriteData[i]=0;
                    } else {
                        WriteData[i]= (byte) txtWriteData.Text[i];
                    }
                }
            }

            // The buffer is built before any reader call, so bad hex returns without touching the
            // card.
            errorPrg = _MifareReader.SetAuthentificationData(chipData);
            if (errorPrg == (int)MifareErrors.ERR_OK) { 
                errorPrg = _MifareReader.AuthenticateToWrite((byte) cmbBlock.SelectedIndex, cmbKeyType.Text[0] , (byte) cmbKeyNumber.SelectedIndex);
                if (errorPrg == (int)MifareErrors.ERR_OK){
                    errorPrg = _MifareReader.Write(block,16,WriteData);
                }
            }
            if (errorPrg != (int)MifareErrors.ERR_OK){
                lblOpState.Text = "Error: " + Enum.GetName(typeof(MifareErrors),errorPrg);
            }else{
                // On success the 16 bytes sent are echoed as hex.
                lblOpState.Text = "Data written! (" + ConvertDataToHexString(WriteData,16) + ")";
            }
        }

        private void AddAuthDataToForm(){
            cmbBlock.Items.Clear();
            // Blocks 0 to 127, with block 4 selected by default.
            for(int i=0; i<128; i++){
                cmbBlock.Items.Add(i.ToString());
            }
            cmbBlock.SelectedIndex = 4;

            cmbKeyType.Items.Clear();
            cmbKeyType.Items.Add("A");
            cmbKeyType.Items.Add("B");
            cmbKeyType.SelectedIndex = 0;

            cmbKeyNumber.Items.Clear();
            // Key numbers 0x00 through 0x1E, 31 entries, each "0x" plus two hex digits, a format
            // AuthDataToString relies on when it takes characters 2 and 3.
            for(int i=0;i<0x1F;i++){
             cmbKeyNumber.Items.Add("0x" + i.ToString("X2"));
            }
            cmbKeyNumber.SelectedIndex = 0;
        }

        private void AuthDataToString(){
            if (!_InitReady) return;

            _szAPDUParam = "";
            _szAPDUParam += Convert.ToInt16(cmbBlock.Items[cmbBlock.SelectedIndex].ToString()).ToString("X2");
            _szAPDUParam += (cmbKeyType.Items[cmbKeyType.SelectedIndex].ToString() == "A" ? "60" : "61");
            // E.g. item "0x1E" yields "1E".
            _szAPDUParam += Convert.ToInt16(cmbKeyNumber.Items[cmbKeyNumber.SelectedIndex].ToString().Substring(2,2),16).ToString("X2");
       }

        private void ComboChanged(object sender, EventArgs e)
        {
            AuthDataToString();
        }

        private void chkHexFormat_CheckedChanged(object sender, EventArgs e)
        {
            if (chkHexFormat.Checked) {
                // Hex needs two characters per byte, so 32 cover the 16-byte block. Switching does
                // not trim text already entered, and Write only uses the first 16 bytes' worth.
                txtWriteData.MaxLength = 32;
            }else{
                txtWriteData.MaxLength = 16;
            }
        }

        private string ConvertDataToHexString(byte[] decode, int Len)
        {
            StringBuilder DataStr = new StringBuilder();
            int idx = 0;

            for (int i = 0; i < Len; i++)
            {
                // Lowercase and space separated, e.g. {0x1F, 0xA0} gives "0x1f 0xa0"; Len must not
                // exceed the array length.
                DataStr.Append("0x" + decode[idx + i].ToString("x2"));
                if (i < Len - 1)
                {
                    DataStr.Append(" ");
                }
            }

            return DataStr.ToString();
        }

        public static string ConvertDataToString(byte[] decode, int Len, bool cControlCharsReadable = false) {
            StringBuilder DataStr = new StringBuilder();
            int idx = 0;

            for (int i = 0; i < Len; i++)
            {
                // Bytes below 32 are dropped, so the result can be shorter than Len; bytes 128 to
                // 255 become characters U+0080 to U+00FF.
                if (decode[idx + i] >= 32)
                DataStr.Append((char)decode[idx + i]);
            }

            return DataStr.ToString();
        }

        
    }
}
