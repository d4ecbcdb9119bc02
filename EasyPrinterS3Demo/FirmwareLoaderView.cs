/*
 * A panel for loading firmware that holds the file path, a progress bar and a bootloader checkbox,
 * and exposes them as properties. Clicking Load only raises Firmware_Load_Click, so the host does
 * the loading and pushes progress back through Progress.
 */
using System;
using System.Windows.Forms;

namespace EasyPrinterS3Demo
{
    public partial class FirmwareLoaderView : UserControl
    {
        public FirmwareLoaderView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Hiding the checkbox leaves Checked unchanged, so UseRomBootloader keeps reporting its
        /// last state.
        /// </summary>
        public bool RomBootloaderEnable
        {
            get { return chkRebootBeforeLoader.Visible; }
            set { chkRebootBeforeLoader.Visible = value; }
        }

        public bool UseRomBootloader
        {
            get { return chkRebootBeforeLoader.Checked; }
            set { chkRebootBeforeLoader.Checked = value; }
        }

        public short Progress
        {
            get { return (short)pbLoadFirmware.Value; }
            // ProgressBar keeps its default range of 0 to 100, and any value outside it throws.
            set { pbLoadFirmware.Value = value; }
        }

        public string FirmwareFilename
        {
            get { return txtLoaderFirmwareFile.Text; }
            set { txtLoaderFirmwareFile.Text = value; }
        }

        public event EventHandler Firmware_Load_Click;
        private void btnLoadFirmware_Click(object sender, EventArgs e)
        {
            // The host receives the Load button as sender; nothing happens when no handler is
            // attached.
            if (Firmware_Load_Click != null)
            {
                Firmware_Load_Click(sender, e);
            }
        }

        private void btnLoaderFirmwareFile_Click(object sender, EventArgs e)
        {
            //Datei auswählen
            if (txtLoaderFirmwareFile.Text != "")
            {
                // The dialog starts from the typed path; an empty box keeps the dialog's previous
                // name.
                ofdFirmwareFile.FileName = txtLoaderFirmwareFile.Text;
            }
            if (ofdFirmwareFile.ShowDialog() == DialogResult.OK)
            {
                txtLoaderFirmwareFile.Text = ofdFirmwareFile.FileName;
            }
        }

        private void FirmwareLoaderView_Load(object sender, EventArgs e)
        {
            // The group box is fitted 5 px inside the control.
            groupBox5.Width = this.Width - 5;
            groupBox5.Height = this.Height - 5;
        }

    }
}
