namespace EasyPrinterS3Demo
{
    partial class FirmwareLoaderView
    {
        private System.ComponentModel.IContainer components = null;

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
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.chkRebootBeforeLoader = new System.Windows.Forms.CheckBox();
            this.btnLoaderFirmwareFile = new System.Windows.Forms.Button();
            this.txtLoaderFirmwareFile = new System.Windows.Forms.TextBox();
            this.pbLoadFirmware = new System.Windows.Forms.ProgressBar();
            this.btnLoadFirmware = new System.Windows.Forms.Button();
            this.ofdFirmwareFile = new System.Windows.Forms.OpenFileDialog();
            this.groupBox5.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox5
            // 
            this.groupBox5.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox5.Controls.Add(this.chkRebootBeforeLoader);
            this.groupBox5.Controls.Add(this.btnLoaderFirmwareFile);
            this.groupBox5.Controls.Add(this.txtLoaderFirmwareFile);
            this.groupBox5.Controls.Add(this.pbLoadFirmware);
            this.groupBox5.Controls.Add(this.btnLoadFirmware);
            this.groupBox5.Location = new System.Drawing.Point(3, 3);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(319, 104);
            this.groupBox5.TabIndex = 16;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Firmwareloader";
            // 
            // chkRebootBeforeLoader
            // 
            this.chkRebootBeforeLoader.AutoSize = true;
            this.chkRebootBeforeLoader.Location = new System.Drawing.Point(6, 80);
            this.chkRebootBeforeLoader.Name = "chkRebootBeforeLoader";
            this.chkRebootBeforeLoader.Size = new System.Drawing.Size(127, 17);
            this.chkRebootBeforeLoader.TabIndex = 6;
            this.chkRebootBeforeLoader.Text = "Use ROM-Bootloader";
            this.chkRebootBeforeLoader.UseVisualStyleBackColor = true;
            // 
            // btnLoaderFirmwareFile
            // 
            this.btnLoaderFirmwareFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLoaderFirmwareFile.Location = new System.Drawing.Point(283, 19);
            this.btnLoaderFirmwareFile.Name = "btnLoaderFirmwareFile";
            this.btnLoaderFirmwareFile.Size = new System.Drawing.Size(26, 23);
            this.btnLoaderFirmwareFile.TabIndex = 3;
            this.btnLoaderFirmwareFile.Text = "...";
            this.btnLoaderFirmwareFile.UseVisualStyleBackColor = true;
            this.btnLoaderFirmwareFile.Click += new System.EventHandler(this.btnLoaderFirmwareFile_Click);
            // 
            // txtLoaderFirmwareFile
            // 
            this.txtLoaderFirmwareFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLoaderFirmwareFile.Location = new System.Drawing.Point(87, 21);
            this.txtLoaderFirmwareFile.Name = "txtLoaderFirmwareFile";
            this.txtLoaderFirmwareFile.Size = new System.Drawing.Size(190, 20);
            this.txtLoaderFirmwareFile.TabIndex = 2;
            // 
            // pbLoadFirmware
            // 
            this.pbLoadFirmware.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pbLoadFirmware.Location = new System.Drawing.Point(6, 48);
            this.pbLoadFirmware.Name = "pbLoadFirmware";
            this.pbLoadFirmware.Size = new System.Drawing.Size(303, 22);
            this.pbLoadFirmware.Step = 5;
            this.pbLoadFirmware.TabIndex = 1;
            // 
            // btnLoadFirmware
            // 
            this.btnLoadFirmware.Location = new System.Drawing.Point(6, 19);
            this.btnLoadFirmware.Name = "btnLoadFirmware";
            this.btnLoadFirmware.Size = new System.Drawing.Size(75, 23);
            this.btnLoadFirmware.TabIndex = 0;
            this.btnLoadFirmware.Text = "Load";
            this.btnLoadFirmware.UseVisualStyleBackColor = true;
            this.btnLoadFirmware.Click += new System.EventHandler(this.btnLoadFirmware_Click);
            // 
            // ofdFirmwareFile
            // 
            this.ofdFirmwareFile.FileName = "EasyPrinter.hex";
            this.ofdFirmwareFile.Filter = "Intel-Hex File|*.hex|All Files|*.*";
            this.ofdFirmwareFile.RestoreDirectory = true;
            this.ofdFirmwareFile.Title = "Select Firmware File";
            // 
            // FirmwareLoaderView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox5);
            this.Name = "FirmwareLoaderView";
            this.Size = new System.Drawing.Size(324, 112);
            this.Load += new System.EventHandler(this.FirmwareLoaderView_Load);
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.CheckBox chkRebootBeforeLoader;
        private System.Windows.Forms.Button btnLoaderFirmwareFile;
        private System.Windows.Forms.TextBox txtLoaderFirmwareFile;
        private System.Windows.Forms.ProgressBar pbLoadFirmware;
        private System.Windows.Forms.Button btnLoadFirmware;
        private System.Windows.Forms.OpenFileDialog ofdFirmwareFile;
    }
}
