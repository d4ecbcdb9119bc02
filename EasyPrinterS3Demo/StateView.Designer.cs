namespace EasyPrinterS3Demo
{
    partial class StateView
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
            this.grpState = new System.Windows.Forms.GroupBox();
            this.chkBit0 = new System.Windows.Forms.CheckBox();
            this.chkBit1 = new System.Windows.Forms.CheckBox();
            this.chkBit3 = new System.Windows.Forms.CheckBox();
            this.chkBit2 = new System.Windows.Forms.CheckBox();
            this.chkBit5 = new System.Windows.Forms.CheckBox();
            this.chkBit4 = new System.Windows.Forms.CheckBox();
            this.chkBit7 = new System.Windows.Forms.CheckBox();
            this.chkBit6 = new System.Windows.Forms.CheckBox();
            this.grpState.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpState
            // 
            this.grpState.Controls.Add(this.chkBit7);
            this.grpState.Controls.Add(this.chkBit6);
            this.grpState.Controls.Add(this.chkBit5);
            this.grpState.Controls.Add(this.chkBit4);
            this.grpState.Controls.Add(this.chkBit3);
            this.grpState.Controls.Add(this.chkBit2);
            this.grpState.Controls.Add(this.chkBit1);
            this.grpState.Controls.Add(this.chkBit0);
            this.grpState.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpState.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpState.Location = new System.Drawing.Point(0, 0);
            this.grpState.Name = "grpState";
            this.grpState.Size = new System.Drawing.Size(487, 59);
            this.grpState.TabIndex = 3;
            this.grpState.TabStop = false;
            this.grpState.Text = "Printerstate";
            this.grpState.Resize += new System.EventHandler(this.grpState_Resize);
            // 
            // chkBit0
            // 
            this.chkBit0.AutoSize = true;
            this.chkBit0.Location = new System.Drawing.Point(6, 19);
            this.chkBit0.Name = "chkBit0";
            this.chkBit0.Size = new System.Drawing.Size(121, 17);
            this.chkBit0.TabIndex = 0;
            this.chkBit0.Text = "Sensor print position";
            this.chkBit0.UseVisualStyleBackColor = true;
            // 
            // chkBit1
            // 
            this.chkBit1.AutoSize = true;
            this.chkBit1.Location = new System.Drawing.Point(6, 36);
            this.chkBit1.Name = "chkBit1";
            this.chkBit1.Size = new System.Drawing.Size(83, 17);
            this.chkBit1.TabIndex = 1;
            this.chkBit1.Text = "Sensor front";
            this.chkBit1.UseVisualStyleBackColor = true;
            // 
            // chkBit3
            // 
            this.chkBit3.AutoSize = true;
            this.chkBit3.Location = new System.Drawing.Point(121, 36);
            this.chkBit3.Name = "chkBit3";
            this.chkBit3.Size = new System.Drawing.Size(121, 17);
            this.chkBit3.TabIndex = 3;
            this.chkBit3.Text = "Card in print position";
            this.chkBit3.UseVisualStyleBackColor = true;
            // 
            // chkBit2
            // 
            this.chkBit2.AutoSize = true;
            this.chkBit2.Location = new System.Drawing.Point(121, 19);
            this.chkBit2.Name = "chkBit2";
            this.chkBit2.Size = new System.Drawing.Size(86, 17);
            this.chkBit2.TabIndex = 2;
            this.chkBit2.Text = "Sensor back";
            this.chkBit2.UseVisualStyleBackColor = true;
            // 
            // chkBit5
            // 
            this.chkBit5.AutoSize = true;
            this.chkBit5.Location = new System.Drawing.Point(236, 36);
            this.chkBit5.Name = "chkBit5";
            this.chkBit5.Size = new System.Drawing.Size(83, 17);
            this.chkBit5.TabIndex = 5;
            this.chkBit5.Text = "Card printed";
            this.chkBit5.UseVisualStyleBackColor = true;
            // 
            // chkBit4
            // 
            this.chkBit4.AutoSize = true;
            this.chkBit4.Location = new System.Drawing.Point(236, 19);
            this.chkBit4.Name = "chkBit4";
            this.chkBit4.Size = new System.Drawing.Size(115, 17);
            this.chkBit4.TabIndex = 4;
            this.chkBit4.Text = "Printing in progress";
            this.chkBit4.UseVisualStyleBackColor = true;
            // 
            // chkBit7
            // 
            this.chkBit7.AutoSize = true;
            this.chkBit7.Location = new System.Drawing.Point(352, 36);
            this.chkBit7.Name = "chkBit7";
            this.chkBit7.Size = new System.Drawing.Size(65, 17);
            this.chkBit7.TabIndex = 7;
            this.chkBit7.Text = "ERROR";
            this.chkBit7.UseVisualStyleBackColor = true;
            // 
            // chkBit6
            // 
            this.chkBit6.AutoSize = true;
            this.chkBit6.Location = new System.Drawing.Point(352, 19);
            this.chkBit6.Name = "chkBit6";
            this.chkBit6.Size = new System.Drawing.Size(69, 17);
            this.chkBit6.TabIndex = 6;
            this.chkBit6.Text = "Not used";
            this.chkBit6.UseVisualStyleBackColor = true;
            // 
            // StateView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.grpState);
            this.Name = "StateView";
            this.Size = new System.Drawing.Size(487, 59);
            this.Load += new System.EventHandler(this.StateView_Load);
            this.grpState.ResumeLayout(false);
            this.grpState.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox grpState;
        private System.Windows.Forms.CheckBox chkBit7;
        private System.Windows.Forms.CheckBox chkBit6;
        private System.Windows.Forms.CheckBox chkBit5;
        private System.Windows.Forms.CheckBox chkBit4;
        private System.Windows.Forms.CheckBox chkBit3;
        private System.Windows.Forms.CheckBox chkBit2;
        private System.Windows.Forms.CheckBox chkBit1;
        private System.Windows.Forms.CheckBox chkBit0;
    }
}
