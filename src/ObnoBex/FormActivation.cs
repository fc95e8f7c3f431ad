/*
 * A fixed dialog that licenses the program through a KeyActivation object passed in by the caller.
 * One handler sends a typed key to ActivateLicense. The other checks a serial number, the network
 * and the activation status, then either reactivates or activates. Each handler shows Ka.ErrStr on
 * failure, and on success sets dlgResult to OK and closes the form. Shown resets dlgResult to
 * Cancel and FormClosed copies it to DialogResult, so the caller sees OK only after a successful
 * call.
 */
namespace ObnoBex
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Net.NetworkInformation;
    using System.Windows.Forms;
    using Ekc.Comp;

    public class FormActivation : Form
    {
        private IContainer components;
        private GroupBox groupBoxReg;
        private Label label1;
        private Label label3;
        private Label label5;
        private Button btnRegister;
        private TextBox txtActKey;
        private TextBox txtRegistrationID;
        private GroupBox groupBoxActivate;
        private TextBox txtSerialNumber;
        private Label label6;
        private Label label7;
        private Button btnActivate;
        private Button btnCancel;
        private Label lblCopyWright;
        private LinkLabel lnkWebSite;
        private Label label11;
        private Label label2;
        private Label label9;
        /// <summary>
        /// Result handed to the caller. It is Cancel from Shown until a handler succeeds, and is
        /// copied to DialogResult when the form closes.
        /// </summary>
        private DialogResult dlgResult;
        /// <summary>
        /// Does all license work for this form; its ErrStr supplies the text shown after any failed
        /// call.
        /// </summary>
        public KeyActivation Ka;

        /// <summary>
        /// Ka is stored before anything else so that every handler, including Shown, can read it.
        /// </summary>
        public FormActivation(KeyActivation objKa)
        {
            this.Ka = objKa;
            this.InitializeComponent();
            this.txtRegistrationID.Visible = true;
            this.label3.Visible = true;
            this.btnRegister.Visible = true;
            this.txtActKey.Visible = true;
            this.label1.Visible = true;
            this.label5.Visible = true;
        }

        /// <summary>
        /// Runs when the Register button is clicked, as wired in InitializeComponent. A key of one
        /// character or none is rejected, so "A" shows an error while "AB" reaches ActivateLicense.
        /// On failure the form stays open for another try.
        /// </summary>
        private void btnActivate_Click(object sender, EventArgs e)
        {
            if (this.txtActKey.Text.Length <= 1)
            {
                int num1 = (int) MessageBox.Show("Please enter license key.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            else
            {
                if (this.Ka.ActivateLicense(this.txtActKey.Text))
                {
                    int num2 = (int) MessageBox.Show("NorraRo C2C License activated successfully.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    this.dlgResult = DialogResult.OK;
                    this.Close();
                }
                else
                {
                    int num3 = (int) MessageBox.Show(this.Ka.ErrStr, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Runs when the Activate button is clicked. The serial number needs at least 20
        /// characters: a 19-character entry is rejected and the box is cleared. Network
        /// availability and GetActivationStatus must both pass before anything is activated.
        /// </summary>
        private void btnRegister_Click(object sender, EventArgs e)
        {
            if (this.txtSerialNumber.Text.Length < 20)
            {
                int num1 = (int) MessageBox.Show("Please enter valid serial number.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                this.txtSerialNumber.Text = "";
            }
            else
            {
                bool isNetworkAvailable = NetworkInterface.GetIsNetworkAvailable();
                if (!isNetworkAvailable)
                {
                    int num2 = (int) MessageBox.Show("Please check Internet connection.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                else
                {
                    if (this.Ka.GetActivationStatus(this.txtSerialNumber.Text))
                    {
                        // A registered copy whose AutoActivation mode is VentilStop takes the
                        // reactivation path. Every other case, registered or not, falls to
                        // AutoActivateLicense.
                        if (this.Ka.IsRegistered() && this.Ka.AutoActivation.ActivationMode == EnumActivationMode.VentilStop)
                        {
                            if (this.Ka.AutoReactivateLicense(this.txtSerialNumber.Text))
                            {
                                int num3 = (int) MessageBox.Show("NorraRo C2C License reactivated successfully.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                this.dlgResult = DialogResult.OK;
                                this.Close();
                            }
                            else
                            {
                                int num4 = (int) MessageBox.Show(this.Ka.ErrStr, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            }
                        }
                        else if (this.Ka.AutoActivateLicense(this.txtSerialNumber.Text))
                        {
                            int num5 = (int) MessageBox.Show("NorraRo C2C License activated successfully.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            this.dlgResult = DialogResult.OK;
                            this.Close();
                        }
                        else
                        {
                            int num6 = (int) MessageBox.Show(this.Ka.ErrStr, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                    }
                    else
                    {
                        int num7 = (int) MessageBox.Show(this.Ka.ErrStr, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Copies the stored result so the caller sees OK only after a success. Closing by Cancel,
        /// by the link or from the title bar leaves Cancel.
        /// </summary>
        private void FormActivation_FormClosed(object sender, FormClosedEventArgs e)
        {
            base.DialogResult = this.dlgResult;
        }

        /// <summary>
        /// Fills the read-only Registration ID from Ka, clears both inputs and sets the default
        /// result to Cancel. It also adds the link whose LinkData the LinkClicked handler opens.
        /// </summary>
        private void FormActivation_Shown(object sender, EventArgs e)
        {
            this.txtRegistrationID.Text = this.Ka.RegistrationID;
            this.txtActKey.Text = "";
            this.txtSerialNumber.Text = "";
            this.dlgResult = DialogResult.Cancel;
            LinkLabel.Link link1 = new LinkLabel.Link {
                LinkData = "http://www.norraro.example"
            };
            this.lnkWebSite.Links.Add(link1);
        }

        /// <summary>
        /// Besides layout, this wires the events: Register's Click goes to btnActivate_Click and
        /// Activate's Click goes to btnRegister_Click. Cancel, the link, FormClosed and Shown are
        /// also attached here.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager manager = new ComponentResourceManager(typeof(FormActivation));
            this.groupBoxReg = new GroupBox();
            this.label2 = new Label();
            this.label9 = new Label();
            this.lnkWebSite = new LinkLabel();
            this.btnRegister = new Button();
            this.txtActKey = new TextBox();
            this.txtRegistrationID = new TextBox();
            this.label3 = new Label();
            this.label5 = new Label();
            this.label1 = new Label();
            this.groupBoxActivate = new GroupBox();
            this.btnActivate = new Button();
            this.txtSerialNumber = new TextBox();
            this.label6 = new Label();
            this.label7 = new Label();
            this.label11 = new Label();
            this.btnCancel = new Button();
            this.lblCopyWright = new Label();
            this.groupBoxReg.SuspendLayout();
            this.groupBoxActivate.SuspendLayout();
            base.SuspendLayout();
            this.groupBoxReg.Controls.Add(this.label11);
            this.groupBoxReg.Controls.Add(this.label2);
            this.groupBoxReg.Controls.Add(this.label9);
            this.groupBoxReg.Controls.Add(this.lnkWebSite);
            this.groupBoxReg.Controls.Add(this.btnRegister);
            this.groupBoxReg.Controls.Add(this.txtActKey);
            this.groupBoxReg.Controls.Add(this.txtRegistrationID);
            this.groupBoxReg.Controls.Add(this.label3);
            this.groupBoxReg.Controls.Add(this.label5);
            this.groupBoxReg.Controls.Add(this.label1);
            this.groupBoxReg.Location = new Point(8, 8);
            this.groupBoxReg.Name = "groupBoxReg";
            this.groupBoxReg.Size = new Size(464, 158);
            this.groupBoxReg.TabIndex = 0;
            this.groupBoxReg.TabStop = false;
            this.groupBoxReg.Text = "Invite Process (Offline)";
            this.label9.AutoSize = true;
            this.label9.Location = new Point(6, 0x6a);
            this.label9.Name = "label9";
            this.label9.Size = new Size(330, 13);
            this.label9.TabIndex = 7;
            this.label9.Text = "Please login to http://www.norraro.example for License key using Registration ID";
            this.lnkWebSite.AutoSize = true;
            this.lnkWebSite.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lnkWebSite.Location = new Point(7, 0x39);
            this.lnkWebSite.Name = "lnkWebSite";
            this.lnkWebSite.Size = new Size(203, 16);
            this.lnkWebSite.TabIndex = 6;
            this.lnkWebSite.TabStop = true;
            this.lnkWebSite.Text = "Visit WebSite: www.norraro.example";
            this.lnkWebSite.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkWebSite_LinkClicked);
            this.btnRegister.Location = new Point(350, 0x7b);
            this.btnRegister.Name = "btnRegister";
            this.btnRegister.Size = new Size(0x68, 0x17);
            this.btnRegister.TabIndex = 5;
            this.btnRegister.Text = "&Register";
            this.btnRegister.UseVisualStyleBackColor = true;
            this.btnRegister.Click += new EventHandler(this.btnActivate_Click);
            this.txtActKey.Location = new Point(110, 0x7d);
            this.txtActKey.Name = "txtActKey";
            this.txtActKey.Size = new Size(0xe4, 20);
            this.txtActKey.TabIndex = 4;
            this.txtRegistrationID.Location = new Point(110, 0x52);
            this.txtRegistrationID.Name = "txtRegistrationID";
            this.txtRegistrationID.ReadOnly = true;
            this.txtRegistrationID.Size = new Size(0xe4, 20);
            this.txtRegistrationID.TabIndex = 3;
            this.label3.AutoSize = true;
            this.label3.Location = new Point(0x24, 0x80);
            this.label3.Name = "label3";
            this.label3.Size = new Size(0x44, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "Invite Key:";
            this.label5.AutoSize = true;
            this.label5.Location = new Point(20, 0x56);
            this.label5.Name = "label5";
            this.label5.Size = new Size(80, 13);
            this.label5.TabIndex = 1;
            this.label5.Text = "Registration ID:";
            this.label1.Location = new Point(4, 0x16);
            this.label1.Name = "label1";
            this.label1.RightToLeft = RightToLeft.No;
            this.label1.Size = new Size(0x1c0, 0x10);
            this.label1.TabIndex = 0;
            this.label1.Text = "Please provide Registration ID to your key provider to get License key";
            this.groupBoxActivate.Controls.Add(this.btnActivate);
            this.groupBoxActivate.Controls.Add(this.txtSerialNumber);
            this.groupBoxActivate.Controls.Add(this.label6);
            this.groupBoxActivate.Controls.Add(this.label7);
            this.groupBoxActivate.Location = new Point(8, 0xac);
            this.groupBoxActivate.Name = "groupBoxActivate";
            this.groupBoxActivate.Size = new Size(464, 110);
            this.groupBoxActivate.TabIndex = 1;
            this.groupBoxActivate.TabStop = false;
            this.groupBoxActivate.Text = "Activate process (Offline)";
            this.btnActivate.Location = new Point(350, 0x44);
            this.btnActivate.Name = "btnActivate";
            this.btnActivate.Size = new Size(0x68, 0x17);
            this.btnActivate.TabIndex = 6;
            this.btnActivate.Text = "&Activate";
            this.btnActivate.UseVisualStyleBackColor = true;
            this.btnActivate.Click += new EventHandler(this.btnRegister_Click);
            this.txtSerialNumber.Location = new Point(110, 70);
            this.txtSerialNumber.Name = "txtSerialNumber";
            this.txtSerialNumber.Size = new Size(0xe4, 20);
            this.txtSerialNumber.TabIndex = 3;
            this.label6.AutoSize = true;
            this.label6.Location = new Point(0x1a, 0x4a);
            this.label6.Name = "label6";
            this.label6.Size = new Size(0x4e, 13);
            this.label6.TabIndex = 2;
            this.label6.Text = "Serial Number:";
            this.label7.Location = new Point(4, 0x16);
            this.label7.Name = "label7";
            this.label7.RightToLeft = RightToLeft.No;
            this.label7.Size = new Size(0x1be, 0x1e);
            this.label7.TabIndex = 1;
            this.label7.Text = "Enter License key from your key provider";
            this.btnCancel.Location = new Point(15, 0x135);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(0x4b, 0x17);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.lblCopyWright.AutoSize = true;
            this.lblCopyWright.Font = new Font("Microsoft Sans Serif", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lblCopyWright.Location = new Point(0x70, 0x139);
            this.lblCopyWright.Name = "lblCopyWright";
            this.lblCopyWright.Size = new Size(210, 15);
            this.lblCopyWright.TabIndex = 3;
            this.lblCopyWright.Text = "© Copyright - NorraRo Technologies LLP";
            this.label2.AutoSize = true;
            this.label2.Location = new Point(213, 59);
            this.label2.Name = "label2";
            this.label2.Size = new Size(246, 13);
            this.label2.TabIndex = 8;
            this.label2.Text = "http://www.norraro.example";
            this.label11.AutoSize = true;
            this.label11.Location = new Point(5, 40);
            this.label11.Name = "label11";
            this.label11.Size = new Size(307, 13);
            this.label11.TabIndex = 9;
            this.label11.Text = "To get the License key online, visit the website below:";
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0x1e1, 0x15a);
            base.Controls.Add(this.lblCopyWright);
            base.Controls.Add(this.btnCancel);
            base.Controls.Add(this.groupBoxActivate);
            base.Controls.Add(this.groupBoxReg);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.Icon = (Icon) manager.GetObject("$this.Icon");
            base.Name = "FormActivation";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Key Activation";
            base.FormClosed += new FormClosedEventHandler(this.FormActivation_FormClosed);
            base.Shown += new EventHandler(this.FormActivation_Shown);
            this.groupBoxReg.ResumeLayout(false);
            this.groupBoxReg.PerformLayout();
            this.groupBoxActivate.ResumeLayout(false);
            this.groupBoxActivate.PerformLayout();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// Opens the link's target through the shell only when a network is reported. After a
        /// successful start the form closes with the Cancel result. Any exception from starting is
        /// shown in a message box, and the form stays open.
        /// </summary>
        private void lnkWebSite_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            bool isNetworkAvailable = NetworkInterface.GetIsNetworkAvailable();
            if (!isNetworkAvailable)
            {
                MessageBox.Show("Please check Internet connection.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            else if (isNetworkAvailable)
            {
                try
                {
                    Process.Start(e.Link.LinkData.ToString());
                    this.Close();
                }
                catch (Exception exception)
                {
                    MessageBox.Show("message:" + exception.ToString());
                }
            }
        }
    }
}
