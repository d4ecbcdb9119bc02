namespace EasyPrinterS3Demo
{
    partial class InterfaceSelection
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
            this.cmbPrinterPort = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // cmbPrinterPort
            // 
            this.cmbPrinterPort.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbPrinterPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPrinterPort.FormattingEnabled = true;
            this.cmbPrinterPort.Location = new System.Drawing.Point(71, 6);
            this.cmbPrinterPort.Name = "cmbPrinterPort";
            this.cmbPrinterPort.Size = new System.Drawing.Size(143, 21);
            this.cmbPrinterPort.TabIndex = 0;
            this.cmbPrinterPort.DropDown += new System.EventHandler(this.cmbPrinterPort_DropDown);
            this.cmbPrinterPort.SelectedIndexChanged += new System.EventHandler(this.cmbPrinterPort_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(62, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Printer-Port:";
            // 
            // InterfaceSelection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmbPrinterPort);
            this.Name = "InterfaceSelection";
            this.Size = new System.Drawing.Size(220, 32);
            this.Load += new System.EventHandler(this.InterfaceSelection_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ComboBox cmbPrinterPort;
        private System.Windows.Forms.Label label1;
    }
}
