/*
 * A numeric keypad dialog. Each digit button appends the string looked up for its key to the
 * static Output and copies the result into the text box. Back removes the last character and Close
 * closes the form. The constructor builds every key through InitializeComponent and SetupKey, then
 * empties Output, so each new form starts blank while the entered value stays readable on the
 * static field after closing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ObnoBex
{
    public class PadForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Static, so all instances share it and it outlives the form; only the constructor resets
        /// it.
        /// </summary>
        public static string Output;
        private IContainer components;
        private MainMenu mainMenu;
        private Button button1;
        private Button button2;
        private Button button3;
        private Button button4;
        private Button button5;
        private Button button6;
        private Button button7;
        private Button button8;
        private Button button9;
        private Button button0;
        private Button buttonClose;
        private Button buttonBack;
        private TextBox textOutput;

        public PadForm()
        {
            InitializeComponent();
            // Cleared after InitializeComponent so text left over from an earlier form does not
            // carry into this one.
            Output = "";
            textOutput.Text = "";
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Uses the same table id as this key's caption in InitializeComponent, then rewrites
            // the text box from Output so the two stay equal.
            Output += Localization.StringTable.Qt8DPbgXKS(1064);
            textOutput.Text = Output;
        }

        private void button2_Click(object sender, EventArgs e)
        {
            Output += Localization.StringTable.Qt8DPbgXKS(1942);
            textOutput.Text = Output;
        }

        private void button3_Click(object sender, EventArgs e)
        {
            Output += Localization.StringTable.Qt8DPbgXKS(1984);
            textOutput.Text = Output;
        }

        private void button4_Click(object sender, EventArgs e)
        {
            Output += Localization.StringTable.Qt8DPbgXKS(2012);
            textOutput.Text = Output;
        }

        private void button5_Click(object sender, EventArgs e)
        {
            Output += Localization.StringTable.Qt8DPbgXKS(2040);
            textOutput.Text = Output;
        }

        private void button6_Click(object sender, EventArgs e)
        {
            Output += Localization.StringTable.Qt8DPbgXKS(2068);
            textOutput.Text = Output;
        }

        private void button7_Click(object sender, EventArgs e)
        {
            Output += Localization.StringTable.Qt8DPbgXKS(2096);
            textOutput.Text = Output;
        }

        private void button8_Click(object sender, EventArgs e)
        {
            Output += Localization.StringTable.Qt8DPbgXKS(2124);
            textOutput.Text = Output;
        }

        private void button9_Click(object sender, EventArgs e)
        {
            Output += Localization.StringTable.Qt8DPbgXKS(2152);
            textOutput.Text = Output;
        }

        private void button0_Click(object sender, EventArgs e)
        {
            Output += Localization.StringTable.Qt8DPbgXKS(2424);
            textOutput.Text = Output;
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void buttonBack_Click(object sender, EventArgs e)
        {
            // The length check matters: on an empty string Remove would get index -1 and throw.
            // For example, "123" becomes "12".
            int length = Output.Length;
            if (length > 0)
            {
                Output = Output.Remove(length - 1, 1);
                textOutput.Text = Output;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Only the explicit dispose path frees the container, which also owns mainMenu.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private Font CreateKeyFont(FontStyle style)
        {
            // The font family comes from the string table, at 12 points.
            return new Font(Localization.StringTable.Qt8DPbgXKS(518), 12f, style, GraphicsUnit.Point, 0);
        }

        /// <summary>
        /// Gives every key the same 100 by 50 size and wires its handler. Calling this twice on one
        /// button would attach the handler twice.
        /// </summary>
        private void SetupKey(Button button, int x, int y, int nameId, int tabIndex, int textId, FontStyle style, EventHandler handler)
        {
            button.Font = CreateKeyFont(style);
            button.Location = new Point(x, y);
            button.Name = Localization.StringTable.Qt8DPbgXKS(nameId);
            button.Size = new Size(100, 50);
            button.TabIndex = tabIndex;
            button.Text = Localization.StringTable.Qt8DPbgXKS(textId);
            button.Click += handler;
        }

        /// <summary>
        /// Keys sit in three columns at x 12, 159 and 300 and four rows at y 53, 116, 184 and 253.
        /// The bottom row holds Back, 0 and Close.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            mainMenu = new MainMenu(components);
            button1 = new Button();
            button2 = new Button();
            button3 = new Button();
            button4 = new Button();
            button5 = new Button();
            button6 = new Button();
            button7 = new Button();
            button8 = new Button();
            button9 = new Button();
            button0 = new Button();
            buttonClose = new Button();
            buttonBack = new Button();
            textOutput = new TextBox();
            this.SuspendLayout();

            SetupKey(button1, 12, 53, 43996, 0, 1064, FontStyle.Bold, button1_Click);
            SetupKey(button2, 159, 53, 44014, 1, 1942, FontStyle.Bold, button2_Click);
            SetupKey(button3, 300, 53, 44032, 2, 1984, FontStyle.Bold, button3_Click);
            SetupKey(button4, 12, 116, 44050, 3, 2012, FontStyle.Bold, button4_Click);
            SetupKey(button5, 159, 116, 44068, 4, 2040, FontStyle.Bold, button5_Click);
            SetupKey(button6, 300, 116, 44086, 5, 2068, FontStyle.Bold, button6_Click);
            SetupKey(button7, 12, 184, 44104, 6, 2096, FontStyle.Bold, button7_Click);
            SetupKey(button8, 159, 184, 44122, 7, 2124, FontStyle.Bold, button8_Click);
            SetupKey(button9, 300, 184, 44140, 8, 2152, FontStyle.Bold, button9_Click);
            SetupKey(button0, 159, 253, 44158, 10, 2424, FontStyle.Bold, button0_Click);
            SetupKey(buttonClose, 300, 253, 16464, 12, 22102, FontStyle.Regular, buttonClose_Click);
            SetupKey(buttonBack, 12, 253, 44178, 13, 44198, FontStyle.Regular, buttonBack_Click);

            textOutput.Font = CreateKeyFont(FontStyle.Regular);
            textOutput.Location = new Point(91, 15);
            textOutput.Name = Localization.StringTable.Qt8DPbgXKS(44212);
            textOutput.Size = new Size(215, 26);
            textOutput.TabIndex = 14;

            this.AutoScaleDimensions = new SizeF(96f, 96f);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new Size(410, 315);
            this.Controls.Add(textOutput);
            this.Controls.Add(buttonBack);
            this.Controls.Add(buttonClose);
            this.Controls.Add(button0);
            this.Controls.Add(button9);
            this.Controls.Add(button8);
            this.Controls.Add(button7);
            this.Controls.Add(button6);
            this.Controls.Add(button5);
            this.Controls.Add(button4);
            this.Controls.Add(button3);
            this.Controls.Add(button2);
            this.Controls.Add(button1);
            this.Menu = mainMenu;
            this.MinimizeBox = false;
            this.Name = Localization.StringTable.Qt8DPbgXKS(44238);
            this.Text = Localization.StringTable.Qt8DPbgXKS(44260);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
