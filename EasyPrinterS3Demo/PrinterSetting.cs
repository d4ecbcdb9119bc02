/*
 * Keeps two bytes of flag bits in step with six checkboxes: bits 0x01, 0x02, 0x20 and 0x40 of
 * DefinitionBits, and bits 0x01 and 0x02 of ExtDefinitionBits. The host reads and writes the bytes
 * through the properties and handles the Get, Set and SetDefault events. Get raises its event
 * first and then redraws the checkboxes from the bytes, so its handler is where the bytes get
 * loaded. Each checkbox click rebuilds the bits from the checkbox states.
 */
using System;
using System.Windows.Forms;

namespace EasyPrinterS3Demo
{
    public partial class PrinterSetting : UserControl
    {
        /// <summary>
        /// Set while ShowData writes checkboxes. chkSensorBack also fires CheckedChanged, and a
        /// rebuild at that point would read the other checkboxes before they are updated,
        /// overwriting their bits before ShowData reads them.
        /// </summary>
        private bool _InShowData;
        private byte _DefinitionBits;
        private byte _ExtDefinitionBits;

        public PrinterSetting()
        {
            _InShowData = false;
            InitializeComponent();
            _DefinitionBits = 0;
            _ExtDefinitionBits = 0;
        }

        public byte DefinitionBits
        {
            get
            {
                return _DefinitionBits;
            }
            set
            {
                _DefinitionBits = value;
            }
        }

        /// <summary>
        /// 0x01 + 0x02 + 0x20 + 0x40 = 0x63. The control never changes bits outside this mask, such
        /// as 0x04, because SetBit only alters its own bit.
        /// </summary>
        public byte DefinitionBitsMask
        {
            get
            {
                return 0x01 + 0x02 + 0x20 + 0x40;
            }
        }

        public byte ExtDefinitionBitsMask
        {
            get
            {
                // 0x01 + 0x02, the bits of ExtDefinitionBits mapped to checkboxes.
                return 0x01 + 0x02;
            }
        }

        public byte ExtDefinitionBits
        {
            get
            {
                return _ExtDefinitionBits;
            }
            set
            {
                _ExtDefinitionBits = value;
            }
        }

        public event EventHandler Get_Click;

        public event EventHandler Set_Click;

        public event EventHandler SetDefault_Click;

        private void btnGet_Click(object sender, EventArgs e)
        {
            if (Get_Click != null)
                Get_Click(sender, e);
            ShowData();
        }

        /// <summary>
        /// Nothing is recalculated here, because every checkbox click has already updated the
        /// bytes.
        /// </summary>
        private void btnSet_Click(object sender, EventArgs e)
        {
            if (Set_Click != null)
                Set_Click(sender, e);
        }

        /// <summary>
        /// Both bytes are zeroed before the redraw and the event, so the handler sees every bit
        /// cleared, including bits outside the masks.
        /// </summary>
        private void btnSetDefault_Click(object sender, EventArgs e)
        {
            _DefinitionBits = 0;
            _ExtDefinitionBits = 0;
            ShowData();

            if (SetDefault_Click != null)
                SetDefault_Click(sender, e);
        }

        private void ShowData()
        {
            _InShowData = true;
            chkSensorBack.Checked = GetBit(0x01, ref _DefinitionBits);
            chkContactchipreader.Checked = GetBit(0x02, ref _DefinitionBits);
            chkTerminalprinter.Checked = GetBit(0x20, ref _DefinitionBits);
            chkDDCardDetection.Checked = GetBit(0x40, ref _DefinitionBits);
            chkCheckCardInFrontSlot.Checked = GetBit(0x01, ref _ExtDefinitionBits);
            chkUserApplication.Checked = GetBit(0x02, ref _ExtDefinitionBits);

            this.Invalidate();
            _InShowData = false; 
        }

        private void chkChanged(object sender, EventArgs e)
        {
            CalculateBits();
        }

        private void CalculateBits()
        {
            if (_InShowData)
                return;

            SetBit(0x01, chkSensorBack, ref _DefinitionBits);
            SetBit(0x02, chkContactchipreader, ref _DefinitionBits);
            SetBit(0x20, chkTerminalprinter, ref _DefinitionBits);
            SetBit(0x40, chkDDCardDetection, ref _DefinitionBits);
            SetBit(0x01, chkCheckCardInFrontSlot, ref _ExtDefinitionBits);
            SetBit(0x02, chkUserApplication, ref _ExtDefinitionBits);
        }

        /// <summary>
        /// For example, with Bits = 0x23, mask 0x20 and the box unchecked: 0x23 &amp; ~0x20 = 0x03.
        /// </summary>
        private void SetBit(byte Bitmask, CheckBox chk, ref byte Bits)
        {
            if (chk.Checked)
                Bits |= Bitmask;
            else
                Bits &= (byte)~Bitmask;
        }

        /// <summary>
        /// This is true only if every bit in the mask is set. With the single-bit masks used here,
        /// it is a plain test of one bit.
        /// </summary>
        private Boolean GetBit(byte Bitmask, ref byte Bits)
        {
            return (Bits & Bitmask) == Bitmask;
        }      
    }
}
