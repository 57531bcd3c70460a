namespace Animacija_fluida
{
    partial class Form1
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
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.numericS = new System.Windows.Forms.NumericUpDown();
            this.checkUsis = new System.Windows.Forms.CheckBox();
            this.radioVersion1 = new System.Windows.Forms.RadioButton();
            this.radioVersion2 = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.numericS)).BeginInit();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Interval = 20;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(80, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Force intensity";
            // 
            // numericS
            // 
            this.numericS.Location = new System.Drawing.Point(110, 12);
            this.numericS.Maximum = new decimal(new int[] { 200, 0, 0, 0 });
            this.numericS.Name = "numericS";
            this.numericS.Size = new System.Drawing.Size(60, 20);
            this.numericS.TabIndex = 1;
            this.numericS.ValueChanged += new System.EventHandler(this.numericS_ValueChanged);
            // 
            // checkUsis
            // 
            this.checkUsis.AutoSize = true;
            this.checkUsis.Location = new System.Drawing.Point(12, 45);
            this.checkUsis.Name = "checkUsis";
            this.checkUsis.Size = new System.Drawing.Size(47, 17);
            this.checkUsis.TabIndex = 2;
            this.checkUsis.Text = "Usis";
            // 
            // radioVersion1
            // 
            this.radioVersion1.AutoSize = true;
            this.radioVersion1.Checked = true;
            this.radioVersion1.Location = new System.Drawing.Point(12, 75);
            this.radioVersion1.Name = "radioVersion1";
            this.radioVersion1.Size = new System.Drawing.Size(69, 17);
            this.radioVersion1.TabIndex = 3;
            this.radioVersion1.TabStop = true;
            this.radioVersion1.Text = "Version 1";
            // 
            // radioVersion2
            // 
            this.radioVersion2.AutoSize = true;
            this.radioVersion2.Location = new System.Drawing.Point(12, 100);
            this.radioVersion2.Name = "radioVersion2";
            this.radioVersion2.Size = new System.Drawing.Size(69, 17);
            this.radioVersion2.TabIndex = 4;
            this.radioVersion2.Text = "Version 2";
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(190, 130);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.numericS);
            this.Controls.Add(this.checkUsis);
            this.Controls.Add(this.radioVersion1);
            this.Controls.Add(this.radioVersion2);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Animacija fluida";
            ((System.ComponentModel.ISupportInitialize)(this.numericS)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Label label1;
        internal System.Windows.Forms.NumericUpDown numericS;
        internal System.Windows.Forms.CheckBox checkUsis;
        internal System.Windows.Forms.RadioButton radioVersion1;
        internal System.Windows.Forms.RadioButton radioVersion2;
    }
}
