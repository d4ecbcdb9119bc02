namespace EasyPrinterS3Demo {
    partial class PcScMifareReaderView {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.grpMifareReader = new System.Windows.Forms.GroupBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkHexFormatRead = new System.Windows.Forms.CheckBox();
            this.txtReadData = new System.Windows.Forms.TextBox();
            this.chkHexFormat = new System.Windows.Forms.CheckBox();
            this.button2 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.txtWriteData = new System.Windows.Forms.TextBox();
            this.lblOpState = new System.Windows.Forms.Label();
            this.grpMifareBlock = new System.Windows.Forms.GroupBox();
            this.label20 = new System.Windows.Forms.Label();
            this.cmbKeyNumber = new System.Windows.Forms.ComboBox();
            this.label18 = new System.Windows.Forms.Label();
            this.cmbKeyType = new System.Windows.Forms.ComboBox();
            this.label19 = new System.Windows.Forms.Label();
            this.cmbBlock = new System.Windows.Forms.ComboBox();
            this.grpMifareKeys = new System.Windows.Forms.GroupBox();
            this.label16 = new System.Windows.Forms.Label();
            this.txtKeyB = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.txtKeyA = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cmbPcscReaders = new System.Windows.Forms.ComboBox();
            this.btnMifareReaderClose = new System.Windows.Forms.Button();
            this.btnMifareReaderOpen = new System.Windows.Forms.Button();
            this.btnReadMifareCardNumber = new System.Windows.Forms.Button();
            this.txtMifareCardNumber = new System.Windows.Forms.TextBox();
            this._MifareReader = new VELSATO.Components.PcscMifareReader(this.components);
            this.grpMifareReader.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.grpMifareBlock.SuspendLayout();
            this.grpMifareKeys.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpMifareReader
            // 
            this.grpMifareReader.Controls.Add(this.groupBox1);
            this.grpMifareReader.Controls.Add(this.lblOpState);
            this.grpMifareReader.Controls.Add(this.grpMifareBlock);
            this.grpMifareReader.Controls.Add(this.grpMifareKeys);
            this.grpMifareReader.Controls.Add(this.label5);
            this.grpMifareReader.Controls.Add(this.cmbPcscReaders);
            this.grpMifareReader.Controls.Add(this.btnMifareReaderClose);
            this.grpMifareReader.Controls.Add(this.btnMifareReaderOpen);
            this.grpMifareReader.Controls.Add(this.btnReadMifareCardNumber);
            this.grpMifareReader.Controls.Add(this.txtMifareCardNumber);
            this.grpMifareReader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpMifareReader.Location = new System.Drawing.Point(0, 0);
            this.grpMifareReader.MinimumSize = new System.Drawing.Size(295, 106);
            this.grpMifareReader.Name = "grpMifareReader";
            this.grpMifareReader.Size = new System.Drawing.Size(478, 278);
            this.grpMifareReader.TabIndex = 9;
            this.grpMifareReader.TabStop = false;
            this.grpMifareReader.Text = "PC/SC Mifare Reader";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chkHexFormatRead);
            this.groupBox1.Controls.Add(this.txtReadData);
            this.groupBox1.Controls.Add(this.chkHexFormat);
            this.groupBox1.Controls.Add(this.button2);
            this.groupBox1.Controls.Add(this.button1);
            this.groupBox1.Controls.Add(this.txtWriteData);
            this.groupBox1.Location = new System.Drawing.Point(9, 171);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(460, 78);
            this.groupBox1.TabIndex = 31;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Read/Write Blockdata";
            // 
            // chkHexFormatRead
            // 
            this.chkHexFormatRead.AutoSize = true;
            this.chkHexFormatRead.Location = new System.Drawing.Point(372, 21);
            this.chkHexFormatRead.Name = "chkHexFormatRead";
            this.chkHexFormatRead.Size = new System.Drawing.Size(77, 17);
            this.chkHexFormatRead.TabIndex = 29;
            this.chkHexFormatRead.Text = "HexFormat";
            this.chkHexFormatRead.UseVisualStyleBackColor = true;
            // 
            // txtReadData
            // 
            this.txtReadData.Location = new System.Drawing.Point(87, 18);
           this.txtReadData.MaxLength = 16;
            this.txtReadData.Name = "txtReadData";
            this.txtReadData.ReadOnly = true;
            this.txtReadData.Size = new System.Drawing.Size(279, 20);
            this.txtReadData.TabIndex = 28;
            // 
            // chkHexFormat
            // 
            this.chkHexFormat.AutoSize = true;
            this.chkHexFormat.Location = new System.Drawing.Point(372, 49);
            this.chkHexFormat.Name = "chkHexFormat";
            this.chkHexFormat.Size = new System.Drawing.Size(77, 17);
            this.chkHexFormat.TabIndex = 27;
            this.chkHexFormat.Text = "HexFormat";
            this.chkHexFormat.UseVisualStyleBackColor = true;
            this.chkHexFormat.CheckedChanged += new System.EventHandler(this.chkHexFormat_CheckedChanged);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(6, 45);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 26;
            this.button2.Text = "Write";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.Write_Click);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(6, 16);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 25;
            this.button1.Text = "Read";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.Read_Click);
            // 
            // txtWriteData
            // 
            this.txtWriteData.Location = new System.Drawing.Point(87, 47);
            this.txtWriteData.MaxLength = 16;
            this.txtWriteData.Name = "txtWriteData";
            this.txtWriteData.Size = new System.Drawing.Size(279, 20);
            this.txtWriteData.TabIndex = 24;
            // 
            // lblOpState
            // 
            this.lblOpState.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblOpState.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblOpState.Location = new System.Drawing.Point(3, 260);
            this.lblOpState.Name = "lblOpState";
            this.lblOpState.Size = new System.Drawing.Size(472, 15);
            this.lblOpState.TabIndex = 30;
            this.lblOpState.Tag = "Status: ";
            this.lblOpState.Text = "-";
            this.lblOpState.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // grpMifareBlock
            // 
            this.grpMifareBlock.Controls.Add(this.label20);
            this.grpMifareBlock.Controls.Add(this.cmbKeyNumber);
            this.grpMifareBlock.Controls.Add(this.label18);
            this.grpMifareBlock.Controls.Add(this.cmbKeyType);
            this.grpMifareBlock.Controls.Add(this.label19);
            this.grpMifareBlock.Controls.Add(this.cmbBlock);
            this.grpMifareBlock.Location = new System.Drawing.Point(9, 122);
            this.grpMifareBlock.Name = "grpMifareBlock";
            this.grpMifareBlock.Size = new System.Drawing.Size(461, 43);
            this.grpMifareBlock.TabIndex = 29;
            this.grpMifareBlock.TabStop = false;
            this.grpMifareBlock.Text = "Block/Key Selection";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(301, 18);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(65, 13);
            this.label20.TabIndex = 23;
            this.label20.Text = "KeyNumber:";
            // 
            // cmbKeyNumber
            // 
            this.cmbKeyNumber.FormattingEnabled = true;
            this.cmbKeyNumber.Location = new System.Drawing.Point(372, 15);
            this.cmbKeyNumber.Name = "cmbKeyNumber";
            this.cmbKeyNumber.Size = new System.Drawing.Size(58, 21);
            this.cmbKeyNumber.TabIndex = 22;
            this.cmbKeyNumber.SelectedIndexChanged += new System.EventHandler(this.ComboChanged);
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(165, 18);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(52, 13);
            this.label18.TabIndex = 21;
            this.label18.Text = "KeyType:";
            // 
            // cmbKeyType
            // 
            this.cmbKeyType.FormattingEnabled = true;
            this.cmbKeyType.Location = new System.Drawing.Point(223, 15);
            this.cmbKeyType.Name = "cmbKeyType";
            this.cmbKeyType.Size = new System.Drawing.Size(58, 21);
            this.cmbKeyType.TabIndex = 20;
            this.cmbKeyType.SelectedIndexChanged += new System.EventHandler(this.ComboChanged);
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(6, 18);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(37, 13);
            this.label19.TabIndex = 19;
            this.label19.Text = "Block:";
            // 
            // cmbBlock
            // 
            this.cmbBlock.FormattingEnabled = true;
            this.cmbBlock.Location = new System.Drawing.Point(46, 15);
            this.cmbBlock.Name = "cmbBlock";
            this.cmbBlock.Size = new System.Drawing.Size(100, 21);
            this.cmbBlock.TabIndex = 18;
            this.cmbBlock.SelectedIndexChanged += new System.EventHandler(this.ComboChanged);
            // 
            // grpMifareKeys
            // 
            this.grpMifareKeys.Controls.Add(this.label16);
            this.grpMifareKeys.Controls.Add(this.txtKeyB);
            this.grpMifareKeys.Controls.Add(this.label17);
            this.grpMifareKeys.Controls.Add(this.txtKeyA);
            this.grpMifareKeys.Location = new System.Drawing.Point(9, 73);
            this.grpMifareKeys.Name = "grpMifareKeys";
            this.grpMifareKeys.Size = new System.Drawing.Size(460, 43);
            this.grpMifareKeys.TabIndex = 28;
            this.grpMifareKeys.TabStop = false;
            this.grpMifareKeys.Text = "Access Keys";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(179, 18);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(38, 13);
            this.label16.TabIndex = 15;
            this.label16.Text = "Key B:";
            // 
            // txtKeyB
            // 
            this.txtKeyB.Location = new System.Drawing.Point(223, 15);
            this.txtKeyB.MaxLength = 12;
            this.txtKeyB.Name = "txtKeyB";
            this.txtKeyB.Size = new System.Drawing.Size(100, 20);
            this.txtKeyB.TabIndex = 14;
            this.txtKeyB.Text = "FFFFFFFFFFFF";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(6, 18);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(38, 13);
            this.label17.TabIndex = 13;
            this.label17.Text = "Key A:";
            // 
            // txtKeyA
            // 
            this.txtKeyA.Location = new System.Drawing.Point(46, 15);
            this.txtKeyA.MaxLength = 12;
            this.txtKeyA.Name = "txtKeyA";
            this.txtKeyA.Size = new System.Drawing.Size(100, 20);
            this.txtKeyA.TabIndex = 12;
            this.txtKeyA.Text = "FFFFFFFFFFFF";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 22);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(81, 13);
            this.label5.TabIndex = 11;
            this.label5.Text = "PC/SC Reader:";
            // 
            // cmbPcscReaders
            // 
            this.cmbPcscReaders.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPcscReaders.FormattingEnabled = true;
            this.cmbPcscReaders.Location = new System.Drawing.Point(87, 19);
            this.cmbPcscReaders.Name = "cmbPcscReaders";
            this.cmbPcscReaders.Size = new System.Drawing.Size(221, 21);
            this.cmbPcscReaders.TabIndex = 10;
            // 
            // btnMifareReaderClose
            // 
            this.btnMifareReaderClose.Location = new System.Drawing.Point(395, 17);
            this.btnMifareReaderClose.Name = "btnMifareReaderClose";
            this.btnMifareReaderClose.Size = new System.Drawing.Size(75, 23);
            this.btnMifareReaderClose.TabIndex = 9;
            this.btnMifareReaderClose.Text = "Close";
            this.btnMifareReaderClose.UseVisualStyleBackColor = true;
            this.btnMifareReaderClose.Click += new System.EventHandler(this.btnMifareReaderClose_Click);
            // 
            // btnMifareReaderOpen
            // 
            this.btnMifareReaderOpen.Location = new System.Drawing.Point(314, 17);
            this.btnMifareReaderOpen.Name = "btnMifareReaderOpen";
            this.btnMifareReaderOpen.Size = new System.Drawing.Size(75, 23);
            this.btnMifareReaderOpen.TabIndex = 7;
            this.btnMifareReaderOpen.Text = "Open";
            this.btnMifareReaderOpen.UseVisualStyleBackColor = true;
            this.btnMifareReaderOpen.Click += new System.EventHandler(this.btnMifareReaderOpen_Click);
            // 
            // btnReadMifareCardNumber
            // 
            this.btnReadMifareCardNumber.Location = new System.Drawing.Point(6, 44);
            this.btnReadMifareCardNumber.Name = "btnReadMifareCardNumber";
            this.btnReadMifareCardNumber.Size = new System.Drawing.Size(75, 23);
            this.btnReadMifareCardNumber.TabIndex = 5;
            this.btnReadMifareCardNumber.Text = "Get CardNr.";
            this.btnReadMifareCardNumber.UseVisualStyleBackColor = true;
            this.btnReadMifareCardNumber.Click += new System.EventHandler(this.btnReadMifareCardNumber_Click);
            // 
            // txtMifareCardNumber
            // 
            this.txtMifareCardNumber.Location = new System.Drawing.Point(87, 46);
            this.txtMifareCardNumber.MaxLength = 10;
            this.txtMifareCardNumber.Name = "txtMifareCardNumber";
            this.txtMifareCardNumber.ReadOnly = true;
            this.txtMifareCardNumber.Size = new System.Drawing.Size(221, 20);
            this.txtMifareCardNumber.TabIndex = 6;
            this.txtMifareCardNumber.TabStop = false;
            // 
            // PcScMifareReaderView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpMifareReader);
            this.Name = "PcScMifareReaderView";
            this.Size = new System.Drawing.Size(478, 278);
            this.Load += new System.EventHandler(this.PcScMifareReaderView_Load);
            this.grpMifareReader.ResumeLayout(false);
            this.grpMifareReader.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.grpMifareBlock.ResumeLayout(false);
            this.grpMifareBlock.PerformLayout();
            this.grpMifareKeys.ResumeLayout(false);
            this.grpMifareKeys.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox grpMifareReader;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox txtReadData;
        private System.Windows.Forms.CheckBox chkHexFormat;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.TextBox txtWriteData;
        private System.Windows.Forms.GroupBox grpMifareBlock;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.ComboBox cmbKeyNumber;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.ComboBox cmbKeyType;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.ComboBox cmbBlock;
        private System.Windows.Forms.GroupBox grpMifareKeys;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TextBox txtKeyB;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.TextBox txtKeyA;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cmbPcscReaders;
        private System.Windows.Forms.Button btnMifareReaderClose;
        private System.Windows.Forms.Button btnMifareReaderOpen;
        private System.Windows.Forms.Button btnReadMifareCardNumber;
        private System.Windows.Forms.TextBox txtMifareCardNumber;
        private VELSATO.Components.PcscMifareReader _MifareReader;
        private System.Windows.Forms.CheckBox chkHexFormatRead;
        private System.Windows.Forms.Label lblOpState;

    }
}
