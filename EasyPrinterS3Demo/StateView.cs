using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace EasyPrinterS3Demo
{
    public partial class StateView : UserControl
    {
        /// <summary>
        /// The checkbox list exists only after Load; until then bits are only stored and shown at
        /// Load.
        /// </summary>
        private bool _InitDone;

        public StateView()
        {
            _InitDone = false;

            InitializeComponent();
        }

        private List<CheckBox> chkBoxStateBits;

        private byte _PrinterStateBits;
        public byte PrinterStateBits
        { 
            get { return _PrinterStateBits; }
            set { _PrinterStateBits = value; ShowBits(); }
        }

        private void ShowBits()
        {
            short iSwitchBit;

            if(!_InitDone)
            {
                return;
            }

            //State-Bits einzeln anzeigen
            iSwitchBit = 0;
            for (int i = 0; i <= chkBoxStateBits.Count - 1; i++)
            {
                // Bit n drives chkBitn, with bit 0 least significant; e.g. 129 checks bits 0 and
                // 7.
                if ((_PrinterStateBits & (1 << iSwitchBit)) != 0)
                {
                    chkBoxStateBits[iSwitchBit].Checked = true;
                }
                else
                {
                    chkBoxStateBits[iSwitchBit].Checked = false;
                }
                iSwitchBit++;
            }
        }   //private void ShowBits()

        private void StateView_Load(object sender, EventArgs e)
        {
            grpState.Width = this.Width - 5;
            grpState.Height = this.Height - 5;

            // The order of adding defines which bit number drives which checkbox.
            chkBoxStateBits = new List<CheckBox>();
            chkBoxStateBits.Clear();
            chkBoxStateBits.Add(chkBit0);
            chkBoxStateBits.Add(chkBit1);
            chkBoxStateBits.Add(chkBit2);
            chkBoxStateBits.Add(chkBit3);
            chkBoxStateBits.Add(chkBit4);
            chkBoxStateBits.Add(chkBit5);
            chkBoxStateBits.Add(chkBit6);
            chkBoxStateBits.Add(chkBit7);

            RearrangeCheckboxes();

            // Set after the first layout, so earlier resize events are ignored; ShowBits then
            // shows bits set before load.
            _InitDone = true;

            ShowBits();
        }   //private void StateView_Load(object sender, EventArgs e)

        private void RearrangeCheckboxes()
        {
            int Spaltenbreite;
            int CheckBoxBreite;
            int LeftBorder;
            int Border;
            int CheckboxCounter;
            int LeftPosMode;

            int Hoehe;
            int TopBorder;
            bool TopPosHigh;

            //Spaltenbreite in Groupbox berechnen
            Spaltenbreite = grpState.Width / 4;

            //Breite Checkbox in die Spaltenbreite anpassen
            Border = 5;
            // Four columns of two boxes, each box 10 px narrower than its column. E.g. group width
            // 482: column 120, box 110, lefts 5, 125, 245, 365.
            LeftBorder = Border;
            CheckBoxBreite = Spaltenbreite - (Border * 2);

            CheckboxCounter = 0;
            LeftPosMode = LeftBorder;

            //Alle Checkboxen in die Spalte positionieren
            foreach (CheckBox chkBox in chkBoxStateBits)
            {
                //Left-Position berechnen
                chkBox.Left = LeftPosMode;
                //Width
                chkBox.Width = CheckBoxBreite;

                //Nach jeweils 2 Checkboxen in die nächste Spalte wechseln
                CheckboxCounter++;
                if((CheckboxCounter % 2) == 0)
                {
                    LeftPosMode = LeftPosMode + Border * 2 + CheckBoxBreite;
                }

            }

            //Abstand Zeilen-Bits in Groupbox berechnen
            Hoehe = grpState.ClientRectangle.Height - 2 * chkBit0.Height;
            // The height left after two rows is split into three gaps; e.g. client height 59 gives
            // a gap of 8 and tops 14 and 39.
            TopBorder = Hoehe / 3;

            //Alle Checkboxen in die Reihe positionieren
            TopPosHigh = true;
            foreach (CheckBox chkBox in chkBoxStateBits)
            {
                // Even bits go to the top row, odd bits to the bottom.
                if (TopPosHigh)
                {
                    chkBox.Top = 6 + TopBorder;
                }
                else
                {
                    chkBox.Top = 6 + chkBox.Height + 2 * TopBorder;
                }
                TopPosHigh = !TopPosHigh;
            }



        }   //private void RearrangeCheckboxes()

        private void grpState_Resize(object sender, EventArgs e)
        {
            //Wenn die Dinger noch nicht da sind, kann auch nicht up to date gezeichnet werden
            //also rauswerfen ... wird dann kommen.
            if (!_InitDone)
            {
                return;
            }
            RearrangeCheckboxes();
        }   //private void grpState_Resize(object sender, EventArgs e)
    }
}
