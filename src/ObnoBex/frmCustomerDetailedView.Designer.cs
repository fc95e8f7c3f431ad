namespace ObnoBex
{
    partial class frmCustomerDetailedView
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCustomerDetailedView));
            this.lblState = new System.Windows.Forms.Label();
            this.txtStateCode = new System.Windows.Forms.TextBox();
            this.lblCounty = new System.Windows.Forms.Label();
            this.txtCoCode = new System.Windows.Forms.TextBox();
            this.lblOffice = new System.Windows.Forms.Label();
            this.txtOffCode = new System.Windows.Forms.TextBox();
            this.txtZipCode = new System.Windows.Forms.TextBox();
            this.lblDOB = new System.Windows.Forms.Label();
            this.txtDOB = new System.Windows.Forms.TextBox();
            this.lblDOBExp = new System.Windows.Forms.Label();
            this.txtDOBExp = new System.Windows.Forms.TextBox();
            this.txtDLNum = new System.Windows.Forms.TextBox();
            this.lblDLNum = new System.Windows.Forms.Label();
            this.lblRestr = new System.Windows.Forms.Label();
            this.txtRestr = new System.Windows.Forms.TextBox();
            this.lblEndr = new System.Windows.Forms.Label();
            this.txtEndr = new System.Windows.Forms.TextBox();
            this.btnSearch = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblState
            // 
            this.lblState.AutoSize = true;
            this.lblState.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblState.Location = new System.Drawing.Point(4, 13);
            this.lblState.Name = "lblState";
            this.lblState.Size = new System.Drawing.Size(75, 20);
            this.lblState.TabIndex = 0;
            this.lblState.Text = "State:";
            // 
            // txtStateCode
            // 
            this.txtStateCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.txtStateCode.Location = new System.Drawing.Point(83, 13);
            this.txtStateCode.Name = "txtStateCode";
            this.txtStateCode.ReadOnly = true;
            this.txtStateCode.Size = new System.Drawing.Size(303, 26);
            this.txtStateCode.TabIndex = 1;
            // 
            // lblCounty
            // 
            this.lblCounty.AutoSize = true;
            this.lblCounty.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.lblCounty.Location = new System.Drawing.Point(5, 47);
            this.lblCounty.Name = "lblCounty";
            this.lblCounty.Size = new System.Drawing.Size(74, 20);
            this.lblCounty.TabIndex = 2;
            this.lblCounty.Text = "County:";
            // 
            // txtCoCode
            // 
            this.txtCoCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.txtCoCode.Location = new System.Drawing.Point(83, 47);
            this.txtCoCode.Name = "txtCoCode";
            this.txtCoCode.ReadOnly = true;
            this.txtCoCode.Size = new System.Drawing.Size(303, 26);
            this.txtCoCode.TabIndex = 3;
            // 
            // lblOffice
            // 
            this.lblOffice.AutoSize = true;
            this.lblOffice.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.lblOffice.Location = new System.Drawing.Point(15, 83);
            this.lblOffice.Name = "lblOffice";
            this.lblOffice.Size = new System.Drawing.Size(64, 20);
            this.lblOffice.TabIndex = 4;
            this.lblOffice.Text = "Office:";
            // 
            // txtOffCode
            // 
            this.txtOffCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.txtOffCode.Location = new System.Drawing.Point(83, 83);
            this.txtOffCode.Name = "txtOffCode";
            this.txtOffCode.ReadOnly = true;
            this.txtOffCode.Size = new System.Drawing.Size(303, 26);
            this.txtOffCode.TabIndex = 5;
            // 
            // txtZipCode
            // 
            this.txtZipCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.txtZipCode.Location = new System.Drawing.Point(83, 117);
            this.txtZipCode.Name = "txtZipCode";
            this.txtZipCode.ReadOnly = true;
            this.txtZipCode.Size = new System.Drawing.Size(303, 26);
            this.txtZipCode.TabIndex = 6;
            // 
            // lblDOB
            // 
            this.lblDOB.AutoSize = true;
            this.lblDOB.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.lblDOB.Location = new System.Drawing.Point(38, 149);
            this.lblDOB.Name = "lblDOB";
            this.lblDOB.Size = new System.Drawing.Size(41, 20);
            this.lblDOB.TabIndex = 7;
            this.lblDOB.Text = "DOB:";
            // 
            // txtDOB
            // 
            this.txtDOB.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.txtDOB.Location = new System.Drawing.Point(83, 149);
            this.txtDOB.Name = "txtDOB";
            this.txtDOB.ReadOnly = true;
            this.txtDOB.Size = new System.Drawing.Size(118, 26);
            this.txtDOB.TabIndex = 8;
            // 
            // lblDOBExp
            // 
            this.lblDOBExp.AutoSize = true;
            this.lblDOBExp.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.lblDOBExp.Location = new System.Drawing.Point(221, 152);
            this.lblDOBExp.Name = "lblDOBExp";
            this.lblDOBExp.Size = new System.Drawing.Size(39, 20);
            this.lblDOBExp.TabIndex = 9;
            this.lblDOBExp.Text = "Exp:";
            // 
            // txtDOBExp
            // 
            this.txtDOBExp.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.txtDOBExp.Location = new System.Drawing.Point(266, 149);
            this.txtDOBExp.Name = "txtDOBExp";
            this.txtDOBExp.ReadOnly = true;
            this.txtDOBExp.Size = new System.Drawing.Size(118, 26);
            this.txtDOBExp.TabIndex = 10;
            // 
            // txtDLNum
            // 
            this.txtDLNum.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.txtDLNum.Location = new System.Drawing.Point(83, 190);
            this.txtDLNum.Name = "txtDLNum";
            this.txtDLNum.ReadOnly = true;
            this.txtDLNum.Size = new System.Drawing.Size(303, 26);
            this.txtDLNum.TabIndex = 11;
            // 
            // lblDLNum
            // 
            this.lblDLNum.AutoSize = true;
            this.lblDLNum.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.lblDLNum.Location = new System.Drawing.Point(52, 193);
            this.lblDLNum.Name = "lblDLNum";
            this.lblDLNum.Size = new System.Drawing.Size(25, 20);
            this.lblDLNum.TabIndex = 12;
            this.lblDLNum.Text = "DL:";
            // 
            // lblRestr
            // 
            this.lblRestr.AutoSize = true;
            this.lblRestr.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.lblRestr.Location = new System.Drawing.Point(30, 228);
            this.lblRestr.Name = "lblRestr";
            this.lblRestr.Size = new System.Drawing.Size(49, 20);
            this.lblRestr.TabIndex = 13;
            this.lblRestr.Text = "Restr:";
            // 
            // txtRestr
            // 
            this.txtRestr.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.txtRestr.Location = new System.Drawing.Point(85, 222);
            this.txtRestr.Name = "txtRestr";
            this.txtRestr.ReadOnly = true;
            this.txtRestr.Size = new System.Drawing.Size(303, 26);
            this.txtRestr.TabIndex = 14;
            // 
            // lblEndr
            // 
            this.lblEndr.AutoSize = true;
            this.lblEndr.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.lblEndr.Location = new System.Drawing.Point(39, 260);
            this.lblEndr.Name = "lblEndr";
            this.lblEndr.Size = new System.Drawing.Size(40, 20);
            this.lblEndr.TabIndex = 15;
            this.lblEndr.Text = "Endr:";
            // 
            // txtEndr
            // 
            this.txtEndr.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.txtEndr.Location = new System.Drawing.Point(83, 254);
            this.txtEndr.Name = "txtEndr";
            this.txtEndr.ReadOnly = true;
            this.txtEndr.Size = new System.Drawing.Size(210, 26);
            this.txtEndr.TabIndex = 16;
            // 
            // btnSearch
            // 
            this.btnSearch.Location = new System.Drawing.Point(83, 296);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(91, 23);
            this.btnSearch.TabIndex = 17;
            this.btnSearch.Text = "Search";
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(309, 296);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 22;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // frmCustomerDetailedView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(396, 331);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnSearch);
            this.Controls.Add(this.txtEndr);
            this.Controls.Add(this.lblEndr);
            this.Controls.Add(this.txtRestr);
            this.Controls.Add(this.lblRestr);
            this.Controls.Add(this.lblDLNum);
            this.Controls.Add(this.txtDLNum);
            this.Controls.Add(this.txtDOBExp);
            this.Controls.Add(this.lblDOBExp);
            this.Controls.Add(this.txtDOB);
            this.Controls.Add(this.lblDOB);
            this.Controls.Add(this.txtZipCode);
            this.Controls.Add(this.txtOffCode);
            this.Controls.Add(this.lblOffice);
            this.Controls.Add(this.txtCoCode);
            this.Controls.Add(this.lblCounty);
            this.Controls.Add(this.txtStateCode);
            this.Controls.Add(this.lblState);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmCustomerDetailedView";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Customer Details";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblState;
        private System.Windows.Forms.TextBox txtStateCode;
        private System.Windows.Forms.Label lblCounty;
        private System.Windows.Forms.TextBox txtCoCode;
        private System.Windows.Forms.Label lblOffice;
        private System.Windows.Forms.TextBox txtOffCode;
        private System.Windows.Forms.TextBox txtZipCode;
        private System.Windows.Forms.Label lblDOB;
        private System.Windows.Forms.TextBox txtDOB;
        private System.Windows.Forms.Label lblDOBExp;
        private System.Windows.Forms.TextBox txtDOBExp;
        private System.Windows.Forms.TextBox txtDLNum;
        private System.Windows.Forms.Label lblDLNum;
        private System.Windows.Forms.Label lblRestr;
        private System.Windows.Forms.TextBox txtRestr;
        private System.Windows.Forms.Label lblEndr;
        private System.Windows.Forms.TextBox txtEndr;
        private System.Windows.Forms.Button btnSearch;
        private System.Windows.Forms.Button btnClose;
    }
}
