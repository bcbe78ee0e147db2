namespace smartfinger
{
    partial class savefinger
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
            pbImageFrame = new System.Windows.Forms.PictureBox();
            button3 = new System.Windows.Forms.Button();
            tbxMessage = new System.Windows.Forms.TextBox();
            gridViewFingerprint = new System.Windows.Forms.DataGridView();
            tfinger = new System.Windows.Forms.ComboBox();
            tkarbar = new System.Windows.Forms.TextBox();
            tuser = new System.Windows.Forms.TextBox();
            label6 = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            label12 = new System.Windows.Forms.Label();
            button5 = new System.Windows.Forms.Button();
            button4 = new System.Windows.Forms.Button();
            button6 = new System.Windows.Forms.Button();
            label2 = new System.Windows.Forms.Label();
            label13 = new System.Windows.Forms.Label();
            progressBar1 = new System.Windows.Forms.ProgressBar();
            this.fullname = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.fID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TemplateSize = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(pbImageFrame)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(gridViewFingerprint)).BeginInit();
            SuspendLayout();
            // 
            // pbImageFrame
            // 
            pbImageFrame.BackColor = System.Drawing.SystemColors.Control;
            pbImageFrame.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            pbImageFrame.Location = new System.Drawing.Point(3, 413);
            pbImageFrame.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            pbImageFrame.Name = "pbImageFrame";
            pbImageFrame.Size = new System.Drawing.Size(266, 310);
            pbImageFrame.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            pbImageFrame.TabIndex = 5;
            pbImageFrame.TabStop = false;
            // 
            // button3
            // 
            button3.Location = new System.Drawing.Point(3, 726);
            button3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            button3.Name = "button3";
            button3.Size = new System.Drawing.Size(266, 33);
            button3.TabIndex = 7;
            button3.Text = "اسکن";
            button3.UseVisualStyleBackColor = true;
            button3.Click += Enroll_Click;
            // 
            // tbxMessage
            // 
            tbxMessage.Location = new System.Drawing.Point(3, 322);
            tbxMessage.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            tbxMessage.Multiline = true;
            tbxMessage.Name = "tbxMessage";
            tbxMessage.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            tbxMessage.Size = new System.Drawing.Size(623, 83);
            tbxMessage.TabIndex = 21;
            tbxMessage.WordWrap = false;
            // 
            // gridViewFingerprint
            // 
            gridViewFingerprint.AllowUserToAddRows = false;
            gridViewFingerprint.AllowUserToDeleteRows = false;
            gridViewFingerprint.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            gridViewFingerprint.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.fullname, this.fID, this.TemplateSize });
            gridViewFingerprint.Location = new System.Drawing.Point(3, 4);
            gridViewFingerprint.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            gridViewFingerprint.Name = "gridViewFingerprint";
            gridViewFingerprint.ReadOnly = true;
            gridViewFingerprint.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            gridViewFingerprint.Size = new System.Drawing.Size(623, 310);
            gridViewFingerprint.TabIndex = 23;
            // 
            // tfinger
            // 
            tfinger.FormattingEnabled = true;
            tfinger.Location = new System.Drawing.Point(418, 425);
            tfinger.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            tfinger.Name = "tfinger";
            tfinger.Size = new System.Drawing.Size(110, 24);
            tfinger.TabIndex = 107;
            tfinger.SelectedValueChanged += Tfinger_SelectedValueChanged;
            // 
            // tkarbar
            // 
            tkarbar.Enabled = false;
            tkarbar.Location = new System.Drawing.Point(294, 460);
            tkarbar.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            tkarbar.Name = "tkarbar";
            tkarbar.Size = new System.Drawing.Size(234, 23);
            tkarbar.TabIndex = 106;
            // 
            // tuser
            // 
            tuser.Enabled = false;
            tuser.Location = new System.Drawing.Point(362, 494);
            tuser.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            tuser.Name = "tuser";
            tuser.Size = new System.Drawing.Size(166, 23);
            tuser.TabIndex = 105;
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.BackColor = System.Drawing.Color.Transparent;
            label6.Location = new System.Drawing.Point(536, 463);
            label6.Name = "label6";
            label6.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            label6.Size = new System.Drawing.Size(59, 16);
            label6.TabIndex = 104;
            label6.Text = "نام کامل:";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.BackColor = System.Drawing.Color.Transparent;
            label1.Location = new System.Drawing.Point(536, 498);
            label1.Name = "label1";
            label1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            label1.Size = new System.Drawing.Size(78, 16);
            label1.TabIndex = 103;
            label1.Text = "کلمه کاربری:";
            // 
            // label12
            // 
            label12.AutoSize = true;
            label12.BackColor = System.Drawing.Color.Transparent;
            label12.ImageKey = "(none)";
            label12.Location = new System.Drawing.Point(536, 429);
            label12.Name = "label12";
            label12.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            label12.Size = new System.Drawing.Size(86, 16);
            label12.TabIndex = 102;
            label12.Text = "کد شناسایی:";
            // 
            // button5
            // 
            button5.BackColor = System.Drawing.Color.FromArgb(255, 128, 128);
            button5.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            button5.Location = new System.Drawing.Point(294, 573);
            button5.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            button5.Name = "button5";
            button5.Size = new System.Drawing.Size(108, 53);
            button5.TabIndex = 101;
            button5.TabStop = false;
            button5.Text = "حذف";
            button5.UseVisualStyleBackColor = false;
            button5.Click += Button5_Click;
            // 
            // button4
            // 
            button4.BackColor = System.Drawing.Color.Orange;
            button4.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            button4.Location = new System.Drawing.Point(528, 726);
            button4.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            button4.Name = "button4";
            button4.Size = new System.Drawing.Size(91, 33);
            button4.TabIndex = 100;
            button4.TabStop = false;
            button4.Text = "خروج";
            button4.UseVisualStyleBackColor = false;
            button4.Click += Button4_Click;
            // 
            // button6
            // 
            button6.BackColor = System.Drawing.Color.FromArgb(0, 192, 0);
            button6.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            button6.Location = new System.Drawing.Point(408, 573);
            button6.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            button6.Name = "button6";
            button6.Size = new System.Drawing.Size(120, 53);
            button6.TabIndex = 99;
            button6.TabStop = false;
            button6.Text = "ذخیره";
            button6.UseVisualStyleBackColor = false;
            button6.Click += Button6_Click;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(318, 527);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(27, 16);
            label2.TabIndex = 109;
            label2.Text = "%0";
            // 
            // label13
            // 
            label13.AutoSize = true;
            label13.BackColor = System.Drawing.Color.Transparent;
            label13.Location = new System.Drawing.Point(533, 527);
            label13.Name = "label13";
            label13.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            label13.Size = new System.Drawing.Size(81, 16);
            label13.TabIndex = 119;
            label13.Text = "کیفیت تصویر:";
            // 
            // progressBar1
            // 
            progressBar1.Location = new System.Drawing.Point(362, 524);
            progressBar1.Name = "progressBar1";
            progressBar1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            progressBar1.RightToLeftLayout = true;
            progressBar1.Size = new System.Drawing.Size(166, 23);
            progressBar1.TabIndex = 120;
            // 
            // fullname
            // 
            this.fullname.DataPropertyName = "fullname";
            this.fullname.HeaderText = "نام کاربر";
            this.fullname.Name = "fullname";
            this.fullname.ReadOnly = true;
            // 
            // fID
            // 
            this.fID.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.fID.DataPropertyName = "fID";
            this.fID.HeaderText = "کد شناسایی";
            this.fID.Name = "fID";
            this.fID.ReadOnly = true;
            this.fID.Width = 140;
            // 
            // TemplateSize
            // 
            this.TemplateSize.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.TemplateSize.DataPropertyName = "TemplateSize";
            this.TemplateSize.HeaderText = "اسکن اثرانگشت";
            this.TemplateSize.Name = "TemplateSize";
            this.TemplateSize.ReadOnly = true;
            this.TemplateSize.Width = 150;
            // 
            // savefinger
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize =  new System.Drawing.Size(630, 764);
            Controls.Add(progressBar1);
            Controls.Add(label13);
            Controls.Add(label2);
            Controls.Add(tfinger);
            Controls.Add(tkarbar);
            Controls.Add(tuser);
            Controls.Add(label6);
            Controls.Add(label1);
            Controls.Add(label12);
            Controls.Add(button5);
            Controls.Add(button4);
            Controls.Add(button6);
            Controls.Add(gridViewFingerprint);
            Controls.Add(tbxMessage);
            Controls.Add(button3);
            Controls.Add(pbImageFrame);
            Font =  new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "savefinger";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "اسمارت هال _ ثبت اثر انگشت کاربران";
            TopMost = true;
            FormClosing += Form1_FormClosing;
            Load += Form1_Load;
            ((System.ComponentModel.ISupportInitialize)(pbImageFrame)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(gridViewFingerprint)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
