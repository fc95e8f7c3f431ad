namespace ObnoBex
{
    partial class frmDBMaintenance
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDBMaintenance));
            this.btnVerifyData = new System.Windows.Forms.Button();
            this.btnBackup = new System.Windows.Forms.Button();
            this.btnRestoreBackup = new System.Windows.Forms.Button();
            this.cmbBackupFileSelect = new System.Windows.Forms.ComboBox();
            this.lblBackupFile = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.lblVerify = new System.Windows.Forms.Label();
            this.lblBackup = new System.Windows.Forms.Label();
            this.lblRestore = new System.Windows.Forms.Label();
            this.lblDelete24 = new System.Windows.Forms.Label();
            this.grpDeleteData = new System.Windows.Forms.GroupBox();
            this.lblDelete7 = new System.Windows.Forms.Label();
            this.lblDelete30 = new System.Windows.Forms.Label();
            this.lblDeleteAll = new System.Windows.Forms.Label();
            this.btnDelete24 = new System.Windows.Forms.Button();
            this.btnDelete7 = new System.Windows.Forms.Button();
            this.btnDelete30 = new System.Windows.Forms.Button();
            this.btnDeleteAll = new System.Windows.Forms.Button();
            this.grpDeleteData.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnVerifyData
            // 
            this.btnVerifyData.Location = new System.Drawing.Point(293, 12);
            this.btnVerifyData.Name = "btnVerifyData";
            this.btnVerifyData.Size = new System.Drawing.Size(101, 23);
            this.btnVerifyData.TabIndex = 0;
            this.btnVerifyData.Text = "Verify";
            this.btnVerifyData.UseVisualStyleBackColor = true;
            this.btnVerifyData.Click += new System.EventHandler(this._VerifyDatabase);
            // 
            // btnBackup
            // 
            this.btnBackup.Location = new System.Drawing.Point(293, 52);
            this.btnBackup.Name = "btnBackup";
            this.btnBackup.Size = new System.Drawing.Size(101, 23);
            this.btnBackup.TabIndex = 1;
            this.btnBackup.Text = "Back up";
            this.btnBackup.UseVisualStyleBackColor = true;
            this.btnBackup.Click += new System.EventHandler(this._BackupDatabase);
            // 
            // btnRestoreBackup
            // 
            this.btnRestoreBackup.Location = new System.Drawing.Point(293, 120);
            this.btnRestoreBackup.Name = "btnRestoreBackup";
            this.btnRestoreBackup.Size = new System.Drawing.Size(101, 23);
            this.btnRestoreBackup.TabIndex = 2;
            this.btnRestoreBackup.Text = "Restore";
            this.btnRestoreBackup.UseVisualStyleBackColor = true;
            this.btnRestoreBackup.Click += new System.EventHandler(this._RestoreBackup);
            // 
            // cmbBackupFileSelect
            // 
            this.cmbBackupFileSelect.FormattingEnabled = true;
            this.cmbBackupFileSelect.Location = new System.Drawing.Point(63, 122);
            this.cmbBackupFileSelect.Name = "cmbBackupFileSelect";
            this.cmbBackupFileSelect.Size = new System.Drawing.Size(221, 21);
            this.cmbBackupFileSelect.TabIndex = 3;
            // 
            // lblBackupFile
            // 
            this.lblBackupFile.AutoSize = true;
            this.lblBackupFile.Location = new System.Drawing.Point(8, 125);
            this.lblBackupFile.Name = "lblBackupFile";
            this.lblBackupFile.Size = new System.Drawing.Size(49, 13);
            this.lblBackupFile.TabIndex = 4;
            this.lblBackupFile.Text = "Backup:";
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(292, 363);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(102, 23);
            this.btnClose.TabIndex = 5;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this._CloseForm);
            // 
            // lblVerify
            // 
            this.lblVerify.AutoSize = true;
            this.lblVerify.Location = new System.Drawing.Point(137, 17);
            this.lblVerify.Name = "lblVerify";
            this.lblVerify.Size = new System.Drawing.Size(132, 13);
            this.lblVerify.TabIndex = 6;
            this.lblVerify.Text = "Verify the database file";
            // 
            // lblBackup
            // 
            this.lblBackup.AutoSize = true;
            this.lblBackup.Location = new System.Drawing.Point(124, 57);
            this.lblBackup.Name = "lblBackup";
            this.lblBackup.Size = new System.Drawing.Size(160, 13);
            this.lblBackup.TabIndex = 7;
            this.lblBackup.Text = "Make a backup of the database";
            // 
            // lblRestore
            // 
            this.lblRestore.AutoSize = true;
            this.lblRestore.Location = new System.Drawing.Point(44, 98);
            this.lblRestore.Name = "lblRestore";
            this.lblRestore.Size = new System.Drawing.Size(244, 13);
            this.lblRestore.TabIndex = 8;
            this.lblRestore.Text = "Restore the database from the selected backup";
            // 
            // lblDelete24
            // 
            this.lblDelete24.AutoSize = true;
            this.lblDelete24.Location = new System.Drawing.Point(21, 37);
            this.lblDelete24.Name = "lblDelete24";
            this.lblDelete24.Size = new System.Drawing.Size(147, 13);
            this.lblDelete24.TabIndex = 9;
            this.lblDelete24.Text = "Delete data older than 24 hours";
            // 
            // grpDeleteData
            // 
            this.grpDeleteData.Controls.Add(this.btnDeleteAll);
            this.grpDeleteData.Controls.Add(this.btnDelete30);
            this.grpDeleteData.Controls.Add(this.btnDelete7);
            this.grpDeleteData.Controls.Add(this.btnDelete24);
            this.grpDeleteData.Controls.Add(this.lblDeleteAll);
            this.grpDeleteData.Controls.Add(this.lblDelete30);
            this.grpDeleteData.Controls.Add(this.lblDelete7);
            this.grpDeleteData.Controls.Add(this.lblDelete24);
            this.grpDeleteData.Location = new System.Drawing.Point(47, 170);
            this.grpDeleteData.Name = "grpDeleteData";
            this.grpDeleteData.Size = new System.Drawing.Size(316, 177);
            this.grpDeleteData.TabIndex = 10;
            this.grpDeleteData.Text = "Delete data";
            this.grpDeleteData.TabStop = false;
            // 
            // lblDelete7
            // 
            this.lblDelete7.AutoSize = true;
            this.lblDelete7.Location = new System.Drawing.Point(21, 69);
            this.lblDelete7.Name = "lblDelete7";
            this.lblDelete7.Size = new System.Drawing.Size(149, 13);
            this.lblDelete7.TabIndex = 10;
            this.lblDelete7.Text = "Delete data older than 7 days";
            // 
            // lblDelete30
            // 
            this.lblDelete30.AutoSize = true;
            this.lblDelete30.Location = new System.Drawing.Point(21, 104);
            this.lblDelete30.Name = "lblDelete30";
            this.lblDelete30.Size = new System.Drawing.Size(155, 13);
            this.lblDelete30.TabIndex = 11;
            this.lblDelete30.Text = "Delete data older than 30 days";
            // 
            // lblDeleteAll
            // 
            this.lblDeleteAll.AutoSize = true;
            this.lblDeleteAll.Location = new System.Drawing.Point(21, 139);
            this.lblDeleteAll.Name = "lblDeleteAll";
            this.lblDeleteAll.Size = new System.Drawing.Size(105, 13);
            this.lblDeleteAll.TabIndex = 12;
            this.lblDeleteAll.Text = "Delete all data";
            // 
            // btnDelete24
            // 
            this.btnDelete24.Location = new System.Drawing.Point(197, 32);
            this.btnDelete24.Name = "btnDelete24";
            this.btnDelete24.Size = new System.Drawing.Size(75, 23);
            this.btnDelete24.TabIndex = 13;
            this.btnDelete24.Text = "Delete";
            this.btnDelete24.UseVisualStyleBackColor = true;
            this.btnDelete24.Click += new System.EventHandler(this._DeleteLast24);
            // 
            // btnDelete7
            // 
            this.btnDelete7.Location = new System.Drawing.Point(197, 69);
            this.btnDelete7.Name = "btnDelete7";
            this.btnDelete7.Size = new System.Drawing.Size(75, 23);
            this.btnDelete7.TabIndex = 14;
            this.btnDelete7.Text = "Delete";
            this.btnDelete7.UseVisualStyleBackColor = true;
            this.btnDelete7.Click += new System.EventHandler(this._Delete7Days);
            // 
            // btnDelete30
            // 
            this.btnDelete30.Location = new System.Drawing.Point(197, 104);
            this.btnDelete30.Name = "btnDelete30";
            this.btnDelete30.Size = new System.Drawing.Size(75, 23);
            this.btnDelete30.TabIndex = 15;
            this.btnDelete30.Text = "Delete";
            this.btnDelete30.UseVisualStyleBackColor = true;
            this.btnDelete30.Click += new System.EventHandler(this._Delete30Days);
            // 
            // btnDeleteAll
            // 
            this.btnDeleteAll.Location = new System.Drawing.Point(197, 139);
            this.btnDeleteAll.Name = "btnDeleteAll";
            this.btnDeleteAll.Size = new System.Drawing.Size(75, 23);
            this.btnDeleteAll.TabIndex = 16;
            this.btnDeleteAll.Text = "Delete all";
            this.btnDeleteAll.UseVisualStyleBackColor = true;
            this.btnDeleteAll.Click += new System.EventHandler(this._DeleteAll);
            // 
            // frmDBMaintenance
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(407, 398);
            this.Controls.Add(this.grpDeleteData);
            this.Controls.Add(this.lblRestore);
            this.Controls.Add(this.lblBackup);
            this.Controls.Add(this.lblVerify);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lblBackupFile);
            this.Controls.Add(this.cmbBackupFileSelect);
            this.Controls.Add(this.btnRestoreBackup);
            this.Controls.Add(this.btnBackup);
            this.Controls.Add(this.btnVerifyData);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmDBMaintenance";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Database Maintenance";
            this.grpDeleteData.ResumeLayout(false);
            this.grpDeleteData.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button btnVerifyData;
        private System.Windows.Forms.Button btnBackup;
        private System.Windows.Forms.Button btnRestoreBackup;
        private System.Windows.Forms.ComboBox cmbBackupFileSelect;
        private System.Windows.Forms.Label lblBackupFile;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Label lblVerify;
        private System.Windows.Forms.Label lblBackup;
        private System.Windows.Forms.Label lblRestore;
        private System.Windows.Forms.Label lblDelete24;
        private System.Windows.Forms.GroupBox grpDeleteData;
        private System.Windows.Forms.Label lblDeleteAll;
        private System.Windows.Forms.Label lblDelete30;
        private System.Windows.Forms.Label lblDelete7;
        private System.Windows.Forms.Button btnDeleteAll;
        private System.Windows.Forms.Button btnDelete30;
        private System.Windows.Forms.Button btnDelete7;
        private System.Windows.Forms.Button btnDelete24;
    }
}
