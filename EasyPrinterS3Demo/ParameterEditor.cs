/*
 * Wraps a NumericUpDown in a captioned group box and passes its two button clicks on as events.
 * The caption serves as the parameter's name, and the reading and saving are left to whoever
 * subscribes.
 */
using System;
using System.Windows.Forms;

namespace EasyPrinterS3Demo
{
    /// <summary>
    /// A number with its name and the buttons to read it from and save it to the printer
    /// </summary>
    public partial class ParameterEditor : UserControl
    {
        public ParameterEditor()
        {
            InitializeComponent();
        }

        public string ValueName
        {
            get { return grpParameter.Text; }
            set { grpParameter.Text = value; }
        }

        public int MinValue
        {
            get { return (int)numValue.Minimum; }
            set { numValue.Minimum = value; }
        }

        public int MaxValue
        {
            get { return (int)numValue.Maximum; }
            set { numValue.Maximum = value; }
        }

        /// <summary>
        /// Set MinValue and MaxValue first. NumericUpDown throws ArgumentOutOfRangeException for a
        /// value outside Minimum..Maximum, and the getter's decimal-to-short cast throws
        /// OverflowException outside -32768..32767.
        /// </summary>
        public short Value
        {
            get { return (short)numValue.Value; }
            set { numValue.Value = value; }
        }

        public event EventHandler Read_Click;
        private void btnRead_Click(object sender, EventArgs e)
        {
            // The sender passed on is the inner button, not this control.
            if (Read_Click != null)
            {
                Read_Click(sender, e);
            }
        }

        public event EventHandler Save_Click;
        private void btnSave_Click(object sender, EventArgs e)
        {
            if (Save_Click != null)
            {
                Save_Click(sender, e);
            }
        }
    }
}
