namespace EasyPrinterS3Demo
{
    partial class ParameterEditor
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
            this.grpParameter = new System.Windows.Forms.GroupBox();
            this.numValue = new System.Windows.Forms.NumericUpDown();
            this.btnRead = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.grpParameter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numValue)).BeginInit();
            this.SuspendLayout();
            // 
            // grpParameter
            // 
            this.grpParameter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpParameter.Controls.Add(this.numValue);
            this.grpParameter.Controls.Add(this.btnRead);
            this.grpParameter.Controls.Add(this.btnSave);
            this.grpParameter.Name = "grpParameter";
            this.grpParameter.TabIndex = 0;
            this.grpParameter.TabStop = false;
            // 
            // numValue
            // 
            this.numValue.Location = new System.Drawing.Point(6, 19);
            this.numValue.Name = "numValue";
            this.numValue.Size = new System.Drawing.Size(100, 20);
            this.numValue.TabIndex = 0;
            // 
            // btnRead
            // 
            this.btnRead.Location = new System.Drawing.Point(112, 17);
            this.btnRead.Name = "btnRead";
            this.btnRead.Size = new System.Drawing.Size(75, 23);
            this.btnRead.TabIndex = 1;
            this.btnRead.Text = "Read";
            this.btnRead.UseVisualStyleBackColor = true;
            this.btnRead.Click += new System.EventHandler(this.btnRead_Click);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(193, 17);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 2;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // ParameterEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpParameter);
            this.Name = "ParameterEditor";
            this.Size = new System.Drawing.Size(292, 51);
            this.grpParameter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numValue)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox grpParameter;
        private System.Windows.Forms.NumericUpDown numValue;
        private System.Windows.Forms.Button btnRead;
        private System.Windows.Forms.Button btnSave;
    }
}
