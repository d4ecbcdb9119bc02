/*
 * Exposes a MifarePCSCReader as a designer component. Each public method forwards to the one
 * reader that InitializeData creates and casts the int result to Int16, adding no checks or state
 * of its own. Both constructors run InitializeComponent and then InitializeData, so the reader
 * exists before any call. The container overload also registers the component with that container.
 */
using System;
using System.ComponentModel;

using VELSATO.RFID;

namespace VELSATO.Components
{
    public class PcscMifareReader : System.ComponentModel.Component
    {
        /// <summary>
        /// Created once per component and used by every forwarding method; Dispose below releases
        /// only the designer container.
        /// </summary>
        private VELSATO.RFID.MifarePCSCReader _Reader;
        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        #endregion

        public PcscMifareReader()
        {
            //This call is required by the Windows.Forms Designer.
            InitializeComponent();
            InitializeData();
        }

        public PcscMifareReader(System.ComponentModel.IContainer container)
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);

            //This call is required by the Windows.Forms Designer.
            InitializeComponent();
            InitializeData();
        }

        private void InitializeData()
        {
            _Reader = new MifarePCSCReader();
        }

        public string[] GetAvailableReaders()
        { 
            return _Reader.GetReaders();
        }
        public Int16 Open(string strPortName)
        {
            return (Int16)_Reader.Open(strPortName);
        }
        public Int16 Close()
        {
            return (Int16)_Reader.Close();
        }

        /// <summary>
        /// The card number is copied from CardNrId after every call, whatever ret says, so after a
        /// failed read the caller gets whatever CardNrId held at that time.
        /// </summary>
        public Int16 ReadChipCardNumber(ref string ChipCardNumber)
        {
            Int16 ret = (Int16)_Reader.ReadChipCardNumber();
            ChipCardNumber = _Reader.CardNrId;
            return ret;
        }
        public Int16 SetAuthentificationData(MifareChipReaderData ChipreaderData)
        {
            return (Int16)_Reader.SetAuthentificationData(ChipreaderData);
        }
        public Int16 AuthenticateToWrite(byte BlockNr, char KeyType, byte KeyNumber)
        {
            return (Int16)_Reader.AuthenticateToWrite(BlockNr, KeyType, KeyNumber);
        }
        public Int16 AuthenticateToRead(byte BlockNr, char KeyType, byte KeyNumber)
        {
            return (Int16)_Reader.AuthenticateToRead(BlockNr, KeyType, KeyNumber);
        }
        /// <summary>
        /// The caller's buffer is passed straight through; MifarePCSCReader decides how many bytes
        /// land in it and what the return codes mean.
        /// </summary>
        public Int16 Read(Int16 BlockNr, Int16 ByteCount, byte[] bData)
        {
            return (Int16)_Reader.Read(BlockNr, ByteCount, bData);
        }
        public Int16 Write(Int16 BlockNr, Int16 ByteCount, byte[] bData)
        {
            return (Int16)_Reader.Write(BlockNr, ByteCount, bData);
        }
    }
}
