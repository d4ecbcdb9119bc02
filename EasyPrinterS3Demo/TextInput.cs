/*
 * A label paired with a text box. Setting Description or Value rewrites both controls and
 * recomputes the layout, and typing updates Value.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace EasyPrinterS3Demo
{
    public partial class TextInput : UserControl
    {
        public TextInput()
        {
            InitializeComponent();
        }

        private string _Description;
        public string Description
        {
            get { return _Description; }
            set { _Description = value; ShowData(); }
        }

        private string _Value;
        public string Value
        {
            get { return _Value; }
            set { _Value = value; ShowData(); }
        }

        private void ShowData()
        {
            lblDesc.Text = _Description;
            txtInput.Text = _Value;
            SetPositions();
        }

        private void txtInput_TextChanged(object sender, EventArgs e)
        {
            // The Value setter also triggers this handler, which just stores the same text again.
            _Value = txtInput.Text;
        }

        private void TextInput_Resize(object sender, EventArgs e)
        {
            SetPositions();
        }

        private void SetPositions()
        {
            // The label is centred vertically, for example (38 - 13) / 2 = 12. The box starts 5 px
            // after the label, for example 3 + 42 + 5 = 50, and is 492 - 50 - 5 = 437 wide.
            lblDesc.Top = (this.Height - lblDesc.Height) / 2;

            txtInput.Top = lblDesc.Top - 3;
            txtInput.Left = lblDesc.Left + lblDesc.Width + 5;
            txtInput.Width = this.Width - txtInput.Left - 5;
        }
    }
}
