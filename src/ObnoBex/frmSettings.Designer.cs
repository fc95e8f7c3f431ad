namespace ObnoBex
{
    partial class frmSettings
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSettings));
            this.lblPortName = new System.Windows.Forms.Label();
            this.cboPortName = new System.Windows.Forms.ComboBox();
            this.btnExit = new System.Windows.Forms.Button();
            this.chkAutoport = new System.Windows.Forms.CheckBox();
            this.lblSpacer = new System.Windows.Forms.Label();
            this.chkTray = new System.Windows.Forms.CheckBox();
            this.chkMSG = new System.Windows.Forms.CheckBox();
            this.cmdOpenClose = new System.Windows.Forms.Button();
            this.txtComDump = new System.Windows.Forms.TextBox();
            this.cmboFrmTime = new System.Windows.Forms.ComboBox();
            this.cboProgTime = new System.Windows.Forms.ComboBox();
            this.lblProgTime = new System.Windows.Forms.Label();
            this.lblProgNote = new System.Windows.Forms.Label();
            this.checkTag = new System.Windows.Forms.CheckBox();
            this.decodebarcodebtn = new System.Windows.Forms.Button();
            this.lblSerialInfo2 = new System.Windows.Forms.Label();
            this.lblAutoportNote = new System.Windows.Forms.Label();
            this.lblSeconds = new System.Windows.Forms.Label();
            this.lblProgUnit = new System.Windows.Forms.Label();
            this.lblMsgNote = new System.Windows.Forms.Label();
            this.lblSerialInfo1 = new System.Windows.Forms.Label();
            this.grpSerial = new System.Windows.Forms.GroupBox();
            this.chkFM420 = new System.Windows.Forms.CheckBox();
            this.btnOpenReader = new System.Windows.Forms.Button();
            this.lblReaderNote = new System.Windows.Forms.Label();
            this.grpSerial.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblPortName
            // 
            this.lblPortName.AutoSize = true;
            this.lblPortName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPortName.Location = new System.Drawing.Point(115, 65);
            this.lblPortName.Name = "lblPortName";
            this.lblPortName.Size = new System.Drawing.Size(69, 15);
            this.lblPortName.TabIndex = 1;
            this.lblPortName.Text = "Port Name:";
            // 
            // cboPortName
            // 
            this.cboPortName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboPortName.FormattingEnabled = true;
            this.cboPortName.Items.AddRange(new object[] {
            "COM4",
            "COM1",
            "COM2",
            "COM3",
            "COM5",
            "COM6"});
            this.cboPortName.Location = new System.Drawing.Point(190, 63);
            this.cboPortName.Name = "cboPortName";
            this.cboPortName.Size = new System.Drawing.Size(82, 21);
            this.cboPortName.TabIndex = 2;
            // 
            // btnExit
            // 
            this.btnExit.Location = new System.Drawing.Point(168, 485);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(116, 23);
            this.btnExit.TabIndex = 5;
            this.btnExit.Text = "Save and Exit";
            this.btnExit.UseVisualStyleBackColor = true;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // chkAutoport
            // 
            this.chkAutoport.AutoSize = true;
            this.chkAutoport.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkAutoport.Location = new System.Drawing.Point(42, 285);
            this.chkAutoport.Name = "chkAutoport";
            this.chkAutoport.Size = new System.Drawing.Size(148, 19);
            this.chkAutoport.TabIndex = 12;
            this.chkAutoport.Text = "Auto connect on start";
            this.chkAutoport.UseVisualStyleBackColor = true;
            // 
            // lblSpacer
            // 
            this.lblSpacer.AutoSize = true;
            this.lblSpacer.Location = new System.Drawing.Point(45, 176);
            this.lblSpacer.Name = "lblSpacer";
            this.lblSpacer.Size = new System.Drawing.Size(0, 13);
            this.lblSpacer.TabIndex = 16;
            // 
            // chkTray
            // 
            this.chkTray.AutoSize = true;
            this.chkTray.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkTray.Location = new System.Drawing.Point(42, 319);
            this.chkTray.Name = "chkTray";
            this.chkTray.Size = new System.Drawing.Size(246, 19);
            this.chkTray.TabIndex = 17;
            this.chkTray.Text = "Minimize to tray and close the form after";
            this.chkTray.UseVisualStyleBackColor = true;
            this.chkTray.CheckedChanged += new System.EventHandler(this.chkTray_CheckedChanged);
            // 
            // chkMSG
            // 
            this.chkMSG.AutoSize = true;
            this.chkMSG.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkMSG.Location = new System.Drawing.Point(42, 351);
            this.chkMSG.Name = "chkMSG";
            this.chkMSG.Size = new System.Drawing.Size(231, 19);
            this.chkMSG.TabIndex = 18;
            this.chkMSG.Text = "Show a message box with the result";
            this.chkMSG.UseVisualStyleBackColor = true;
            // 
            // cmdOpenClose
            // 
            this.cmdOpenClose.Location = new System.Drawing.Point(57, 158);
            this.cmdOpenClose.Name = "cmdOpenClose";
            this.cmdOpenClose.Size = new System.Drawing.Size(97, 23);
            this.cmdOpenClose.TabIndex = 19;
            this.cmdOpenClose.Text = "Open";
            this.cmdOpenClose.Click += new System.EventHandler(this.opencom_Click);
            // 
            // txtComDump
            // 
            this.txtComDump.Location = new System.Drawing.Point(57, 96);
            this.txtComDump.Multiline = true;
            this.txtComDump.Name = "txtComDump";
            this.txtComDump.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtComDump.Size = new System.Drawing.Size(318, 48);
            this.txtComDump.TabIndex = 20;
            // 
            // cmboFrmTime
            // 
            this.cmboFrmTime.FormattingEnabled = true;
            this.cmboFrmTime.Location = new System.Drawing.Point(294, 319);
            this.cmboFrmTime.Name = "cmboFrmTime";
            this.cmboFrmTime.Size = new System.Drawing.Size(68, 21);
            this.cmboFrmTime.TabIndex = 24;
            this.cmboFrmTime.SelectedIndexChanged += new System.EventHandler(this.cmboFrmTime_SelectedIndexChanged);
            // 
            // cboProgTime
            // 
            this.cboProgTime.FormattingEnabled = true;
            this.cboProgTime.Location = new System.Drawing.Point(182, 376);
            this.cboProgTime.Name = "cboProgTime";
            this.cboProgTime.Size = new System.Drawing.Size(68, 21);
            this.cboProgTime.TabIndex = 26;
            this.cboProgTime.SelectedIndexChanged += new System.EventHandler(this.cboProgTime_SelectedIndexChanged);
            // 
            // lblProgTime
            // 
            this.lblProgTime.AutoSize = true;
            this.lblProgTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblProgTime.Location = new System.Drawing.Point(63, 382);
            this.lblProgTime.Name = "lblProgTime";
            this.lblProgTime.Size = new System.Drawing.Size(113, 15);
            this.lblProgTime.TabIndex = 27;
            this.lblProgTime.Text = "Progress bar time:";
            // 
            // lblProgNote
            // 
            this.lblProgNote.AutoSize = true;
            this.lblProgNote.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblProgNote.Location = new System.Drawing.Point(63, 414);
            this.lblProgNote.Name = "lblProgNote";
            this.lblProgNote.Size = new System.Drawing.Size(256, 15);
            this.lblProgNote.TabIndex = 28;
            this.lblProgNote.Text = "Delay before the result is shown (0 = none)";
            // 
            // checkTag
            // 
            this.checkTag.AutoSize = true;
            this.checkTag.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkTag.Location = new System.Drawing.Point(42, 449);
            this.checkTag.Name = "checkTag";
            this.checkTag.Size = new System.Drawing.Size(162, 19);
            this.checkTag.TabIndex = 29;
            this.checkTag.Text = "Enable tagging";
            this.checkTag.UseVisualStyleBackColor = true;
            // 
            // decodebarcodebtn
            // 
            this.decodebarcodebtn.Location = new System.Drawing.Point(257, 158);
            this.decodebarcodebtn.Name = "decodebarcodebtn";
            this.decodebarcodebtn.Size = new System.Drawing.Size(118, 23);
            this.decodebarcodebtn.TabIndex = 30;
            this.decodebarcodebtn.Text = "Decode Barcode";
            this.decodebarcodebtn.UseVisualStyleBackColor = true;
            this.decodebarcodebtn.Click += new System.EventHandler(this.decodebarcodebtn_Click);
            // 
            // lblSerialInfo2
            // 
            this.lblSerialInfo2.AutoSize = true;
            this.lblSerialInfo2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSerialInfo2.Location = new System.Drawing.Point(6, 33);
            this.lblSerialInfo2.Name = "lblSerialInfo2";
            this.lblSerialInfo2.Size = new System.Drawing.Size(364, 15);
            this.lblSerialInfo2.TabIndex = 31;
            this.lblSerialInfo2.Text = "Open the port and scan a barcode to test the connection.";
            // 
            // lblAutoportNote
            // 
            this.lblAutoportNote.AutoSize = true;
            this.lblAutoportNote.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAutoportNote.Location = new System.Drawing.Point(188, 286);
            this.lblAutoportNote.Name = "lblAutoportNote";
            this.lblAutoportNote.Size = new System.Drawing.Size(189, 15);
            this.lblAutoportNote.TabIndex = 32;
            this.lblAutoportNote.Text = "(uses the selected port)";
            // 
            // lblSeconds
            // 
            this.lblSeconds.AutoSize = true;
            this.lblSeconds.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSeconds.Location = new System.Drawing.Point(365, 321);
            this.lblSeconds.Name = "lblSeconds";
            this.lblSeconds.Size = new System.Drawing.Size(56, 15);
            this.lblSeconds.TabIndex = 34;
            this.lblSeconds.Text = "seconds";
            // 
            // lblProgUnit
            // 
            this.lblProgUnit.AutoSize = true;
            this.lblProgUnit.Location = new System.Drawing.Point(253, 379);
            this.lblProgUnit.Name = "lblProgUnit";
            this.lblProgUnit.Size = new System.Drawing.Size(35, 13);
            this.lblProgUnit.TabIndex = 35;
            this.lblProgUnit.Text = "sec";
            // 
            // lblMsgNote
            // 
            this.lblMsgNote.AutoSize = true;
            this.lblMsgNote.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMsgNote.Location = new System.Drawing.Point(282, 351);
            this.lblMsgNote.Name = "lblMsgNote";
            this.lblMsgNote.Size = new System.Drawing.Size(100, 15);
            this.lblMsgNote.TabIndex = 36;
            this.lblMsgNote.Text = "(after each scan)";
            // 
            // lblSerialInfo1
            // 
            this.lblSerialInfo1.AutoSize = true;
            this.lblSerialInfo1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSerialInfo1.Location = new System.Drawing.Point(6, 16);
            this.lblSerialInfo1.Name = "lblSerialInfo1";
            this.lblSerialInfo1.Size = new System.Drawing.Size(369, 15);
            this.lblSerialInfo1.TabIndex = 37;
            this.lblSerialInfo1.Text = "Select the COM port the scanner is connected to.";
            // 
            // grpSerial
            // 
            this.grpSerial.Controls.Add(this.lblSerialInfo1);
            this.grpSerial.Controls.Add(this.lblSerialInfo2);
            this.grpSerial.Controls.Add(this.cboPortName);
            this.grpSerial.Controls.Add(this.lblPortName);
            this.grpSerial.Controls.Add(this.txtComDump);
            this.grpSerial.Controls.Add(this.decodebarcodebtn);
            this.grpSerial.Controls.Add(this.cmdOpenClose);
            this.grpSerial.Location = new System.Drawing.Point(12, 12);
            this.grpSerial.Name = "grpSerial";
            this.grpSerial.Size = new System.Drawing.Size(409, 190);
            this.grpSerial.TabIndex = 38;
            this.grpSerial.TabStop = false;
            this.grpSerial.Text = "Serial Scanner";
            // 
            // chkFM420
            // 
            this.chkFM420.AutoSize = true;
            this.chkFM420.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkFM420.Location = new System.Drawing.Point(42, 245);
            this.chkFM420.Name = "chkFM420";
            this.chkFM420.Size = new System.Drawing.Size(154, 19);
            this.chkFM420.TabIndex = 39;
            this.chkFM420.Text = "Use FM420 reader";
            this.chkFM420.UseVisualStyleBackColor = true;
            this.chkFM420.CheckedChanged += new System.EventHandler(this.chkFM420_CheckedChanged_1);
            // 
            // btnOpenReader
            // 
            this.btnOpenReader.Location = new System.Drawing.Point(202, 241);
            this.btnOpenReader.Name = "btnOpenReader";
            this.btnOpenReader.Size = new System.Drawing.Size(117, 23);
            this.btnOpenReader.TabIndex = 40;
            this.btnOpenReader.Text = "Connect";
            this.btnOpenReader.UseVisualStyleBackColor = true;
            this.btnOpenReader.Click += new System.EventHandler(this.btnOpenReader_Click);
            // 
            // lblReaderNote
            // 
            this.lblReaderNote.AutoSize = true;
            this.lblReaderNote.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblReaderNote.Location = new System.Drawing.Point(18, 214);
            this.lblReaderNote.Name = "lblReaderNote";
            this.lblReaderNote.Size = new System.Drawing.Size(365, 16);
            this.lblReaderNote.TabIndex = 41;
            this.lblReaderNote.Text = "Changes take effect when this window is closed.";
            // 
            // frmSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(454, 525);
            this.Controls.Add(this.lblReaderNote);
            this.Controls.Add(this.btnOpenReader);
            this.Controls.Add(this.chkFM420);
            this.Controls.Add(this.grpSerial);
            this.Controls.Add(this.lblMsgNote);
            this.Controls.Add(this.lblProgUnit);
            this.Controls.Add(this.lblSeconds);
            this.Controls.Add(this.lblAutoportNote);
            this.Controls.Add(this.checkTag);
            this.Controls.Add(this.lblProgNote);
            this.Controls.Add(this.lblProgTime);
            this.Controls.Add(this.cboProgTime);
            this.Controls.Add(this.cmboFrmTime);
            this.Controls.Add(this.chkMSG);
            this.Controls.Add(this.chkTray);
            this.Controls.Add(this.lblSpacer);
            this.Controls.Add(this.chkAutoport);
            this.Controls.Add(this.btnExit);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSettings";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Settings";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmSettings_FormClosing);
            this.Load += new System.EventHandler(this.frmSettings_Load);
            this.grpSerial.ResumeLayout(false);
            this.grpSerial.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblPortName;
        private System.Windows.Forms.ComboBox cboPortName;
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.CheckBox chkAutoport;
        private System.Windows.Forms.Label lblSpacer;
        private System.Windows.Forms.CheckBox chkTray;
        private System.Windows.Forms.CheckBox chkMSG;
        private System.Windows.Forms.Button cmdOpenClose;
        private System.Windows.Forms.TextBox txtComDump;
        private System.Windows.Forms.ComboBox cmboFrmTime;
        private System.Windows.Forms.ComboBox cboProgTime;
        private System.Windows.Forms.Label lblProgTime;
        private System.Windows.Forms.Label lblProgNote;
        private System.Windows.Forms.CheckBox checkTag;
        private System.Windows.Forms.Button decodebarcodebtn;
        private System.Windows.Forms.Label lblSerialInfo2;
        private System.Windows.Forms.Label lblAutoportNote;
        private System.Windows.Forms.Label lblSeconds;
        private System.Windows.Forms.Label lblProgUnit;
        private System.Windows.Forms.Label lblMsgNote;
        private System.Windows.Forms.Label lblSerialInfo1;
        private System.Windows.Forms.GroupBox grpSerial;
        private System.Windows.Forms.CheckBox chkFM420;
        private System.Windows.Forms.Button btnOpenReader;
        private System.Windows.Forms.Label lblReaderNote;
    }
}
