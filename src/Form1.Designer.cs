namespace UC100plugininstaller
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
            this.radioButtonMach3 = new System.Windows.Forms.RadioButton();
            this.radioButtonMach4 = new System.Windows.Forms.RadioButton();
            this.checkBoxUC100 = new System.Windows.Forms.CheckBox();
            this.checkBoxUC300 = new System.Windows.Forms.CheckBox();
            this.checkBoxUCR200 = new System.Windows.Forms.CheckBox();
            this.checkBoxUC400ETH = new System.Windows.Forms.CheckBox();
            this.checkBoxUC300ETH = new System.Windows.Forms.CheckBox();
            this.checkBoxAXBB = new System.Windows.Forms.CheckBox();
            this.checkBoxUCR201 = new System.Windows.Forms.CheckBox();
            this.buttonInstall = new System.Windows.Forms.Button();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // radioButtonMach3
            // 
            this.radioButtonMach3.AutoSize = true;
            this.radioButtonMach3.Checked = true;
            this.radioButtonMach3.Location = new System.Drawing.Point(12, 12);
            this.radioButtonMach3.Name = "radioButtonMach3";
            this.radioButtonMach3.Size = new System.Drawing.Size(56, 17);
            this.radioButtonMach3.TabIndex = 0;
            this.radioButtonMach3.TabStop = true;
            this.radioButtonMach3.Text = "Mach3";
            this.radioButtonMach3.UseVisualStyleBackColor = true;
            this.radioButtonMach3.CheckedChanged += new System.EventHandler(this.radioButtonMach3_CheckedChanged);
            // 
            // radioButtonMach4
            // 
            this.radioButtonMach4.AutoSize = true;
            this.radioButtonMach4.Location = new System.Drawing.Point(74, 12);
            this.radioButtonMach4.Name = "radioButtonMach4";
            this.radioButtonMach4.Size = new System.Drawing.Size(56, 17);
            this.radioButtonMach4.TabIndex = 1;
            this.radioButtonMach4.Text = "Mach4";
            this.radioButtonMach4.UseVisualStyleBackColor = true;
            // 
            // checkBoxUC100
            // 
            this.checkBoxUC100.AutoSize = true;
            this.checkBoxUC100.Location = new System.Drawing.Point(12, 44);
            this.checkBoxUC100.Name = "checkBoxUC100";
            this.checkBoxUC100.Size = new System.Drawing.Size(100, 17);
            this.checkBoxUC100.TabIndex = 2;
            this.checkBoxUC100.Text = "UC100";
            this.checkBoxUC100.UseVisualStyleBackColor = true;
            this.checkBoxUC100.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            // 
            // checkBoxUC300
            // 
            this.checkBoxUC300.AutoSize = true;
            this.checkBoxUC300.Location = new System.Drawing.Point(12, 68);
            this.checkBoxUC300.Name = "checkBoxUC300";
            this.checkBoxUC300.Size = new System.Drawing.Size(100, 17);
            this.checkBoxUC300.TabIndex = 3;
            this.checkBoxUC300.Text = "UC300";
            this.checkBoxUC300.UseVisualStyleBackColor = true;
            this.checkBoxUC300.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            // 
            // checkBoxUCR200
            // 
            this.checkBoxUCR200.AutoSize = true;
            this.checkBoxUCR200.Location = new System.Drawing.Point(12, 92);
            this.checkBoxUCR200.Name = "checkBoxUCR200";
            this.checkBoxUCR200.Size = new System.Drawing.Size(100, 17);
            this.checkBoxUCR200.TabIndex = 4;
            this.checkBoxUCR200.Text = "UCR200";
            this.checkBoxUCR200.UseVisualStyleBackColor = true;
            this.checkBoxUCR200.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            // 
            // checkBoxUC400ETH
            // 
            this.checkBoxUC400ETH.AutoSize = true;
            this.checkBoxUC400ETH.Location = new System.Drawing.Point(12, 116);
            this.checkBoxUC400ETH.Name = "checkBoxUC400ETH";
            this.checkBoxUC400ETH.Size = new System.Drawing.Size(100, 17);
            this.checkBoxUC400ETH.TabIndex = 5;
            this.checkBoxUC400ETH.Text = "UC400ETH";
            this.checkBoxUC400ETH.UseVisualStyleBackColor = true;
            this.checkBoxUC400ETH.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            // 
            // checkBoxUC300ETH
            // 
            this.checkBoxUC300ETH.AutoSize = true;
            this.checkBoxUC300ETH.Location = new System.Drawing.Point(12, 140);
            this.checkBoxUC300ETH.Name = "checkBoxUC300ETH";
            this.checkBoxUC300ETH.Size = new System.Drawing.Size(100, 17);
            this.checkBoxUC300ETH.TabIndex = 6;
            this.checkBoxUC300ETH.Text = "UC300ETH";
            this.checkBoxUC300ETH.UseVisualStyleBackColor = true;
            this.checkBoxUC300ETH.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            // 
            // checkBoxAXBB
            // 
            this.checkBoxAXBB.AutoSize = true;
            this.checkBoxAXBB.Location = new System.Drawing.Point(12, 164);
            this.checkBoxAXBB.Name = "checkBoxAXBB";
            this.checkBoxAXBB.Size = new System.Drawing.Size(100, 17);
            this.checkBoxAXBB.TabIndex = 7;
            this.checkBoxAXBB.Text = "AXBB";
            this.checkBoxAXBB.UseVisualStyleBackColor = true;
            this.checkBoxAXBB.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            // 
            // checkBoxUCR201
            // 
            this.checkBoxUCR201.AutoSize = true;
            this.checkBoxUCR201.Location = new System.Drawing.Point(12, 188);
            this.checkBoxUCR201.Name = "checkBoxUCR201";
            this.checkBoxUCR201.Size = new System.Drawing.Size(100, 17);
            this.checkBoxUCR201.TabIndex = 8;
            this.checkBoxUCR201.Text = "UCR201";
            this.checkBoxUCR201.UseVisualStyleBackColor = true;
            this.checkBoxUCR201.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            // 
            // buttonInstall
            // 
            this.buttonInstall.Location = new System.Drawing.Point(12, 218);
            this.buttonInstall.Name = "buttonInstall";
            this.buttonInstall.Size = new System.Drawing.Size(118, 30);
            this.buttonInstall.TabIndex = 9;
            this.buttonInstall.Text = "Install";
            this.buttonInstall.UseVisualStyleBackColor = true;
            this.buttonInstall.Click += new System.EventHandler(this.buttonInstall_Click);
            // 
            // listBox1
            // 
            this.listBox1.FormattingEnabled = true;
            this.listBox1.HorizontalScrollbar = true;
            this.listBox1.Location = new System.Drawing.Point(146, 12);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(426, 342);
            this.listBox1.TabIndex = 10;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 366);
            this.Controls.Add(this.listBox1);
            this.Controls.Add(this.buttonInstall);
            this.Controls.Add(this.checkBoxUC100);
            this.Controls.Add(this.checkBoxUC300);
            this.Controls.Add(this.checkBoxUCR200);
            this.Controls.Add(this.checkBoxUC400ETH);
            this.Controls.Add(this.checkBoxUC300ETH);
            this.Controls.Add(this.checkBoxAXBB);
            this.Controls.Add(this.checkBoxUCR201);
            this.Controls.Add(this.radioButtonMach4);
            this.Controls.Add(this.radioButtonMach3);
            this.Name = "Form1";
            this.Text = "UC100 plugin installer";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.RadioButton radioButtonMach3;
        private System.Windows.Forms.RadioButton radioButtonMach4;
        private System.Windows.Forms.CheckBox checkBoxUC100;
        private System.Windows.Forms.CheckBox checkBoxUC300;
        private System.Windows.Forms.CheckBox checkBoxUCR200;
        private System.Windows.Forms.CheckBox checkBoxUC400ETH;
        private System.Windows.Forms.CheckBox checkBoxUC300ETH;
        private System.Windows.Forms.CheckBox checkBoxAXBB;
        private System.Windows.Forms.CheckBox checkBoxUCR201;
        private System.Windows.Forms.Button buttonInstall;
        private System.Windows.Forms.ListBox listBox1;
    }
}
