namespace EasyPrinterS3Demo
{
    partial class PrinterSetting
  {
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.btnSetDefaultPrinterSetting = new System.Windows.Forms.Button();
      this.btnSetPrinterSetting = new System.Windows.Forms.Button();
      this.btnGetPrinterSetting = new System.Windows.Forms.Button();
      this.chkCheckCardInFrontSlot = new System.Windows.Forms.CheckBox();
      this.chkDDCardDetection = new System.Windows.Forms.CheckBox();
      this.chkTerminalprinter = new System.Windows.Forms.CheckBox();
      this.chkContactchipreader = new System.Windows.Forms.CheckBox();
      this.chkSensorBack = new System.Windows.Forms.CheckBox();
      this.chkUserApplication = new System.Windows.Forms.CheckBox();
      this.groupBox1.SuspendLayout();
      this.SuspendLayout();
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.chkUserApplication);
      this.groupBox1.Controls.Add(this.btnSetDefaultPrinterSetting);
      this.groupBox1.Controls.Add(this.btnSetPrinterSetting);
      this.groupBox1.Controls.Add(this.btnGetPrinterSetting);
      this.groupBox1.Controls.Add(this.chkCheckCardInFrontSlot);
      this.groupBox1.Controls.Add(this.chkDDCardDetection);
      this.groupBox1.Controls.Add(this.chkTerminalprinter);
      this.groupBox1.Controls.Add(this.chkContactchipreader);
      this.groupBox1.Controls.Add(this.chkSensorBack);
      this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.groupBox1.Location = new System.Drawing.Point(0, 0);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(422, 142);
      this.groupBox1.TabIndex = 1;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "Printer Setting (Attention: Only for advanced users!)";
      // 
      // btnSetDefaultPrinterSetting
      // 
      this.btnSetDefaultPrinterSetting.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnSetDefaultPrinterSetting.Location = new System.Drawing.Point(341, 115);
      this.btnSetDefaultPrinterSetting.Name = "btnSetDefaultPrinterSetting";
      this.btnSetDefaultPrinterSetting.Size = new System.Drawing.Size(75, 23);
      this.btnSetDefaultPrinterSetting.TabIndex = 7;
      this.btnSetDefaultPrinterSetting.Text = "Set Default";
      this.btnSetDefaultPrinterSetting.UseVisualStyleBackColor = true;
      this.btnSetDefaultPrinterSetting.Click += new System.EventHandler(this.btnSetDefault_Click);
      // 
      // btnSetPrinterSetting
      // 
      this.btnSetPrinterSetting.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnSetPrinterSetting.Location = new System.Drawing.Point(260, 115);
      this.btnSetPrinterSetting.Name = "btnSetPrinterSetting";
      this.btnSetPrinterSetting.Size = new System.Drawing.Size(75, 23);
      this.btnSetPrinterSetting.TabIndex = 6;
      this.btnSetPrinterSetting.Text = "Set";
      this.btnSetPrinterSetting.UseVisualStyleBackColor = true;
      this.btnSetPrinterSetting.Click += new System.EventHandler(this.btnSet_Click);
      // 
      // btnGetPrinterSetting
      // 
      this.btnGetPrinterSetting.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnGetPrinterSetting.Location = new System.Drawing.Point(179, 115);
      this.btnGetPrinterSetting.Name = "btnGetPrinterSetting";
      this.btnGetPrinterSetting.Size = new System.Drawing.Size(75, 23);
      this.btnGetPrinterSetting.TabIndex = 5;
      this.btnGetPrinterSetting.Text = "Get";
      this.btnGetPrinterSetting.UseVisualStyleBackColor = true;
      this.btnGetPrinterSetting.Click += new System.EventHandler(this.btnGet_Click);
      // 
      // chkCheckCardInFrontSlot
      // 
      this.chkCheckCardInFrontSlot.AutoSize = true;
      this.chkCheckCardInFrontSlot.Location = new System.Drawing.Point(6, 111);
      this.chkCheckCardInFrontSlot.Name = "chkCheckCardInFrontSlot";
      this.chkCheckCardInFrontSlot.Size = new System.Drawing.Size(147, 17);
      this.chkCheckCardInFrontSlot.TabIndex = 4;
      this.chkCheckCardInFrontSlot.Text = "Check for card in frontslot";
      this.chkCheckCardInFrontSlot.UseVisualStyleBackColor = true;
      this.chkCheckCardInFrontSlot.Click += new System.EventHandler(this.chkChanged);
      // 
      // chkDDCardDetection
      // 
      this.chkDDCardDetection.AutoSize = true;
      this.chkDDCardDetection.Location = new System.Drawing.Point(6, 88);
      this.chkDDCardDetection.Name = "chkDDCardDetection";
      this.chkDDCardDetection.Size = new System.Drawing.Size(187, 17);
      this.chkDDCardDetection.TabIndex = 3;
      this.chkDDCardDetection.Text = "Direction detection as card sensor";
      this.chkDDCardDetection.UseVisualStyleBackColor = true;
      this.chkDDCardDetection.Click += new System.EventHandler(this.chkChanged);
      // 
      // chkTerminalprinter
      // 
      this.chkTerminalprinter.AutoSize = true;
      this.chkTerminalprinter.Location = new System.Drawing.Point(6, 65);
      this.chkTerminalprinter.Name = "chkTerminalprinter";
      this.chkTerminalprinter.Size = new System.Drawing.Size(95, 17);
      this.chkTerminalprinter.TabIndex = 2;
      this.chkTerminalprinter.Text = "Terminalprinter";
      this.chkTerminalprinter.UseVisualStyleBackColor = true;
      this.chkTerminalprinter.Click += new System.EventHandler(this.chkChanged);
      // 
      // chkContactchipreader
      // 
      this.chkContactchipreader.AutoSize = true;
      this.chkContactchipreader.Location = new System.Drawing.Point(6, 42);
      this.chkContactchipreader.Name = "chkContactchipreader";
      this.chkContactchipreader.Size = new System.Drawing.Size(113, 17);
      this.chkContactchipreader.TabIndex = 1;
      this.chkContactchipreader.Text = "Contactchipreader";
      this.chkContactchipreader.UseVisualStyleBackColor = true;
      this.chkContactchipreader.Click += new System.EventHandler(this.chkChanged);
      // 
      // chkSensorBack
      // 
      this.chkSensorBack.AutoSize = true;
      this.chkSensorBack.Location = new System.Drawing.Point(6, 19);
      this.chkSensorBack.Name = "chkSensorBack";
      this.chkSensorBack.Size = new System.Drawing.Size(120, 17);
      this.chkSensorBack.TabIndex = 0;
      this.chkSensorBack.Text = "Sensor back upside";
      this.chkSensorBack.UseVisualStyleBackColor = true;
      this.chkSensorBack.CheckedChanged += new System.EventHandler(this.chkChanged);
      this.chkSensorBack.Click += new System.EventHandler(this.chkChanged);
      // 
      // chkUserApplication
      // 
      this.chkUserApplication.AutoSize = true;
      this.chkUserApplication.Location = new System.Drawing.Point(215, 19);
      this.chkUserApplication.Name = "chkUserApplication";
      this.chkUserApplication.Size = new System.Drawing.Size(144, 17);
      this.chkUserApplication.TabIndex = 8;
      this.chkUserApplication.Text = "User-Application enabled";
      this.chkUserApplication.UseVisualStyleBackColor = true;
      this.chkUserApplication.Click += new System.EventHandler(this.chkChanged);
      // 
      // PrinterSetting
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.groupBox1);
      this.Name = "PrinterSetting";
      this.Size = new System.Drawing.Size(422, 142);
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.CheckBox chkSensorBack;
    private System.Windows.Forms.Button btnSetPrinterSetting;
    private System.Windows.Forms.Button btnGetPrinterSetting;
    private System.Windows.Forms.CheckBox chkCheckCardInFrontSlot;
    private System.Windows.Forms.CheckBox chkDDCardDetection;
    private System.Windows.Forms.CheckBox chkTerminalprinter;
    private System.Windows.Forms.CheckBox chkContactchipreader;
    private System.Windows.Forms.Button btnSetDefaultPrinterSetting;
    private System.Windows.Forms.CheckBox chkUserApplication;
  }
}
