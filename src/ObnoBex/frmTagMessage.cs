/*
 * A fixed-size dialog that shows a tag message and a note in two editable text boxes, which the
 * constructor fills once the controls are built. Pressing its single button sets DialogResult to
 * OK. The labels, button and title are set to empty text here, and the icon comes from the form's
 * resources.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FileManager;

namespace ObnoBex
{
    public class frmTagMessage : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox txtTagMessage;
        private System.Windows.Forms.Label lblTagNote;
        private System.Windows.Forms.TextBox txtTagNote;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Label lblTagMessage;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmTagMessage));
            this.txtTagMessage = new System.Windows.Forms.TextBox();
            this.lblTagNote = new System.Windows.Forms.Label();
            this.txtTagNote = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.lblTagMessage = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // txtTagMessage
            // 
            this.txtTagMessage.Font = new System.Drawing.Font("", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTagMessage.Location = new System.Drawing.Point(12, 29);
            this.txtTagMessage.Name = "txtTagMessage";
            this.txtTagMessage.Size = new System.Drawing.Size(260, 26);
            this.txtTagMessage.TabIndex = 0;
            // 
            // lblTagNote
            // 
            this.lblTagNote.AutoSize = true;
            this.lblTagNote.Font = new System.Drawing.Font("", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTagNote.Location = new System.Drawing.Point(12, 61);
            this.lblTagNote.Name = "lblTagNote";
            this.lblTagNote.Size = new System.Drawing.Size(45, 20);
            this.lblTagNote.TabIndex = 1;
            this.lblTagNote.Text = "";
            // 
            // txtTagNote
            // 
            this.txtTagNote.Font = new System.Drawing.Font("", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTagNote.Location = new System.Drawing.Point(12, 81);
            this.txtTagNote.Multiline = true;
            this.txtTagNote.Name = "txtTagNote";
            this.txtTagNote.Size = new System.Drawing.Size(260, 115);
            this.txtTagNote.TabIndex = 2;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(103, 202);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 3;
            this.button1.Text = "";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // lblTagMessage
            // 
            this.lblTagMessage.AutoSize = true;
            this.lblTagMessage.Font = new System.Drawing.Font("", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTagMessage.Location = new System.Drawing.Point(12, 9);
            this.lblTagMessage.Name = "lblTagMessage";
            this.lblTagMessage.Size = new System.Drawing.Size(35, 20);
            this.lblTagMessage.TabIndex = 4;
            this.lblTagMessage.Text = "";
            // 
            // frmTagMessage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 230);
            this.Controls.Add(this.lblTagMessage);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.txtTagNote);
            this.Controls.Add(this.lblTagNote);
            this.Controls.Add(this.txtTagMessage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmTagMessage";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public frmTagMessage(string tagMessage, string tagNote)
        {
            // InitializeComponent must run first, because the text boxes are created there and are
            // null before it.
            InitializeComponent();
            txtTagMessage.Text = tagMessage;
            txtTagNote.Text = tagNote;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void button1_Click(object sender, EventArgs e)
        {
            this.DialogResult =DialogResult.OK;
        }
    }
}
