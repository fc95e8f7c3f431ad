/*
 * Lets the user pick a serial scanner port or the FM420 reader, plus display options, and pushes
 * the choices to static fields on frmMain and to the XML settings file. The constructor fills the
 * time combos, loads the saved settings, lists the detected ports and hooks DataReceived;
 * frmSettings_Load then sets the reader button from frmMain.myPort. The form's own comport is only
 * a test port: the Open button toggles it, received text is echoed into txtComDump, and the decode
 * button writes a fixed command to it. Every close runs saveandapply, which frees the test port
 * and, unless the reader is chosen, opens frmMain.comport on the chosen port.
 */
using System;
using System.Windows.Forms;
using System.IO.Ports;



namespace ObnoBex
{
    public partial class frmSettings : Form
    {
        /// <summary>
        /// Test port owned by this form, separate from frmMain.comport; saveandapply closes it
        /// before frmMain.comport is opened on the chosen name.
        /// </summary>
        public SerialPort comport = new SerialPort();
        /// <summary>
        /// Holds text read in handledata until the UI thread has appended it to txtComDump; it is
        /// reset after each display.
        /// </summary>
        private string buffer = "";
        /// <summary>
        /// True once at least one port was listed, FM420 mode is active, or the reader opened;
        /// saveandapply forces auto-connect off while it is false.
        /// </summary>
        private bool initialized=false;



        public frmSettings()
        {
            InitializeComponent();
            // Choices are form timeouts in seconds; cmboFrmTime_SelectedIndexChanged turns index i
            // into (i + 1) * 10000 ms.
            cmboFrmTime.Items.Add("10");
            cmboFrmTime.Items.Add("20");
            cmboFrmTime.Items.Add("30");
            cmboFrmTime.Items.Add("40");
            cmboFrmTime.Items.Add("50");
            cmboFrmTime.Items.Add("60");
            cmboFrmTime.SelectedIndex = 0;

             frmMain.FrmTime = 10000; //10 second form timeout

            // Adds the progress-bar delays "0" to "12"; cboProgTime_SelectedIndexChanged maps
            // index i to PBTime = i.
            for (int i = 0; i < 13; i++ )
            {
                cboProgTime.Items.Add(i.ToString());
            }
            cboProgTime.SelectedIndex = 0;
            frmMain.PBTime = 0;
            
            // reads the settings from XML file
            AppSettingsInXML.CSettings objSettings = new AppSettingsInXML.CSettings(true);
            // Each GetSetting call passes a default that is used when the key is missing, for
            // example "COM4" for the port name and 10000 ms for the form timeout.
            frmMain.PrtName = objSettings.GetSetting("Localcomspecs", "Serialport", "Name", "COM4");
            chkAutoport.Checked = objSettings.GetSetting("Localcomspecs", "Serialport", "Autoport", false);
            chkTray.Checked = objSettings.GetSetting("Localcomspecs", "Serialport", "minimize", false);
            chkMSG.Checked = objSettings.GetSetting("Localcomspecs", "Serialport", "Message", false);
            frmMain.FrmTime = objSettings.GetSetting("Localcomspecs", "Serialport", "Frmtimeout", 10000);
            frmMain.PBTime = objSettings.GetSetting("Localcomspecs", "Serialport", "Progtimeout", 0);
            checkTag.Checked = objSettings.GetSetting("Localcomspecs", "Serialport", "Tagoit", false);
            chkFM420.Checked = objSettings.GetSetting("Localcomspecs", "Serialport", "FM420", false);
            
            // Branches on the FM420 value already held by frmMain, not on the checkbox just loaded
            // from the file.
            if (!frmMain.FM420 == true)
            {
                grpSerial.Enabled = true;
                btnOpenReader.Visible = false;
                
                // Drops the designer's fixed COM list so only names from the device enumeration
                // are offered.
                cboPortName.Items.Clear();

                foreach (Hardware.Devices.DeviceInfo device in Hardware.Devices.DeviceInfo.GetDevices())
                {
                    cboPortName.Items.Add(device.GetName());
                    initialized = true;
                }
                // Keeps the saved port when it is still present; otherwise the first listed port
                // is taken, and with none listed initialized ends false.
                if (cboPortName.Items.Contains(frmMain.PrtName))
                {
                    cboPortName.Text = frmMain.PrtName;
                }
                else if (cboPortName.Items.Count > 0)
                {
                    cboPortName.SelectedIndex = 0;
                }
                else
                {
                    MessageBox.Show(this, "There are no COM Ports detected on this computer. This program will now exit.", "Sorry!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    initialized = false;
                }
            }

            if (frmMain.FM420 == true)
            {
                grpSerial.Enabled = false;
                btnOpenReader.Visible = true;
                initialized = true;
            }



            // The timeout is held in milliseconds but shown in seconds, so 20000 is displayed as
            // "20".
            cmboFrmTime.Text = (frmMain.FrmTime / 1000).ToString();
            cboProgTime.Text = frmMain.PBTime.ToString();

            // The form timeout only applies with the tray option, so its combo starts disabled
            // while that box is unchecked.
            if (!chkTray.Checked)
            {
                cmboFrmTime.Enabled = false;
            }

            // Subscribed once here; each open of the test port reuses this handler.
            comport.DataReceived += new SerialDataReceivedEventHandler(handledata);
        }

        private void opencom_Click(object sender, EventArgs e)
        {
            try
            {
                // Called before each open or close of the test port.
                frmMain.FTDIReLoad();
                
                if (comport.IsOpen == true)
                {
                    comport.Close();
                }
                else
                {
                    // Same 9600 baud, 8 data bits, 1 stop bit, no parity that saveandapply gives
                    // frmMain.comport.
                    comport.BaudRate = 9600;
                    comport.DataBits = 8;
                    comport.StopBits = StopBits.One;
                    comport.Parity = Parity.None;
                    comport.PortName = (cboPortName.Text);
                    comport.Open();
                }

                // The caption follows the port's real state after the toggle, so a failed open
                // leaves "Open" in place.
                if (comport.IsOpen == true)
                {
                    cmdOpenClose.Text = "Close";
                }
                else
                {
                    cmdOpenClose.Text = "Open";
                }
            }
            catch (Exception ex)
            {
                // Errors from opening the port, such as a bad or busy port name, end here and
                // leave the port state unchanged.
                MessageBox.Show(ex.Message, "Error!");
            }
        }

        /// <summary>
        /// DataReceived is raised on a thread other than the UI thread, so the text box is updated
        /// through Invoke.
        /// </summary>
        private void handledata(object sender, SerialDataReceivedEventArgs e)
        {
            buffer += comport.ReadExisting();
            
            // A reply whose first character is byte 6 (the ASCII ACK control code) is shown as the
            // word "ACK" in place of the raw data.
            if (buffer.Length > 0 && buffer[0] == 6)
            {
                buffer = "ACK";
            }

            // Invoke waits until displaydata_event has run, so clearing buffer afterwards cannot
            // drop text before it is shown.
            this.Invoke(new EventHandler(displaydata_event));
            buffer = "";
        }

        private void displaydata_event(object sender, EventArgs e)
        {
            txtComDump.Text += buffer;
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            // Saving is not done here; FormClosing triggers saveandapply for this and every other
            // way of closing.
            Close();
        }

        private void frmSettings_FormClosing(object sender, FormClosingEventArgs e)
        {
            saveandapply();
        }

        private void saveandapply()
        {

            // this change will fix the port when fm420 is a true
            if (cboPortName.Text.Length != 0) { 
                // An empty port name, as when no port was detected, is saved as "COM4" in its
                // place.
                frmMain.PrtName = cboPortName.Text;
            }
            else { // it may crash if there are no ports..
                frmMain.PrtName = "COM4";
            }

            // With no port listed and no reader open, auto-connect is stored as off whatever the
            // checkbox showed.
            if (initialized == false)
            {
                chkAutoport.Checked = false;
            }

            frmMain.autoport = chkAutoport.Checked;
            frmMain.tray = chkTray.Checked;
            frmMain.Msg = chkMSG.Checked;
            frmMain.TagEnabled = checkTag.Checked;
            frmMain.FM420 = chkFM420.Checked;


            // save it to the XML file
            AppSettingsInXML.CSettings objSettings = new AppSettingsInXML.CSettings(true);

            // All values go under Localcomspecs/Serialport; the timeouts are read from frmMain
            // because the combo handlers write them there.
            objSettings.SaveSetting("Localcomspecs", "Serialport", "Name", frmMain.PrtName);
            objSettings.SaveSetting("Localcomspecs", "Serialport", "Autoport", chkAutoport.Checked);
            objSettings.SaveSetting("Localcomspecs", "Serialport", "minimize", chkTray.Checked);
            objSettings.SaveSetting("Localcomspecs", "Serialport", "Message", chkMSG.Checked);
            objSettings.SaveSetting("Localcomspecs", "Serialport", "Alcoholage", frmMain.AlcoholAge);
            objSettings.SaveSetting("Localcomspecs", "Serialport", "Tagzeropoint", frmMain.TobaccoAge);
            objSettings.SaveSetting("Localcomspecs", "Serialport", "Frmtimeout", frmMain.FrmTime);
            objSettings.SaveSetting("Localcomspecs", "Serialport", "Progtimeout", frmMain.PBTime);
            objSettings.SaveSetting("Localcomspecs", "Serialport", "Tagoit", checkTag.Checked);
            objSettings.SaveSetting("Localcomspecs", "Serialport", "FM420", chkFM420.Checked);

            // In serial mode the test port is closed first so that frmMain.comport can open the
            // same port name.
            if (!chkFM420.Checked) 
            {
                //set special comport
                if (comport.IsOpen == true)
                {
                    comport.Close();
                }
               
                try
                {
                    frmMain.comport.BaudRate = 9600;
                    frmMain.comport.DataBits = 8;
                    frmMain.comport.StopBits = StopBits.One;
                    frmMain.comport.Parity = Parity.None;
                    frmMain.comport.PortName = (frmMain.PrtName);
                    frmMain.comport.Open();
                }
                catch (Exception ex)
                {
                    
                    // This message text, with the test port closed, gets a longer explanation
                    // about scanner connection; any other error shows its own message.
                    if (ex.Message.Equals("Input array is longer than the number of bytes in this stream") && (comport.IsOpen == false))
                    {
                        MessageBox.Show("Undocking the Scanner or changing your USB Port will cause the Scanner to become disconnected, and/or changing the Name of your COM Port will cause this error. Please verify that the Scanner is properly connected, and restart the program to resolve this error.");
                    }
                    else 
                    {
                        MessageBox.Show(ex.Message, "Error!");
                    }
                    
                }
            }
            else if (comport.IsOpen)
            {
                // With the reader chosen, the test port is closed as well.
                comport.Close();
            }
        }


        private void frmSettings_Load(object sender, EventArgs e)
        {
            // Closes the test port when the form loads in serial mode.
            if (!frmMain.FM420 && comport.IsOpen)
            {
                comport.Close();
            }
            // if the reader isn't open your in trouble
            if (frmMain.FM420 == true && frmMain.myPort == System.IntPtr.Zero)
            {
                grpSerial.Enabled = false;
                btnOpenReader.Visible = true;
                btnOpenReader.Text = "Connect";

            }
            // you're good to go
            if (frmMain.FM420 == true && frmMain.myPort != System.IntPtr.Zero)
            {
                grpSerial.Enabled = false;
                btnOpenReader.Visible = true;
                btnOpenReader.Text = "Close";
            }
        }

        private void cmboFrmTime_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index i gives (i + 1) * 10000 ms, so index 2 gives 30000; no selection (-1) falls
            // back to 10000.
            switch (cmboFrmTime.SelectedIndex)
            {
                case 0:
                    frmMain.FrmTime = 10000;
                    break;

                case 1:
                    frmMain.FrmTime = 20000;
                    break;

                case 2:
                    frmMain.FrmTime = 30000;
                    break;

                case 3:
                    frmMain.FrmTime = 40000;
                    break;

                case 4:
                    frmMain.FrmTime = 50000;
                    break;

                case 5:
                    frmMain.FrmTime = 60000;
                    break;

                default:
                    frmMain.FrmTime = 10000;
                    break;
            }
        }

        private void cboProgTime_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The selected index equals the delay, so index 5 gives PBTime 5; no selection (-1)
            // gives 0.
            switch (cboProgTime.SelectedIndex)
            {
                case 0:
                    frmMain.PBTime = 0;
                    break;

                case 1:
                    frmMain.PBTime = 1;
                    break;

                case 2:
                    frmMain.PBTime = 2;
                    break;

                case 3:
                    frmMain.PBTime = 3;
                    break;

                case 4:
                    frmMain.PBTime = 4;
                    break;

                case 5:
                    frmMain.PBTime = 5;
                    break;

                case 6:
                    frmMain.PBTime = 6;
                    break;

                case 7:
                    frmMain.PBTime = 7;
                    break;

                case 8:
                    frmMain.PBTime = 8;
                    break;

                case 9:
                    frmMain.PBTime = 9;
                    break;

                case 10:
                    frmMain.PBTime = 10;
                    break;

                case 11:
                    frmMain.PBTime = 11;
                    break;

                case 12:
                    frmMain.PBTime = 12;
                    break;

                default:
                    frmMain.PBTime = 0;
                    break;
            }
        }

        private void decodebarcodebtn_Click(object sender, EventArgs e)
        {

            if (comport.IsOpen == true)
            {
                // This local buffer hides the string field of the same name, so the display text
                // is left untouched; the bytes are sent only while the test port is open.
                byte[] buffer = HexStringToByteArray("1B 53 67");
                comport.Write(buffer, 0, buffer.Length);
            }
        }

        /// <summary>
        /// Spaces are removed first, then each pair of hex digits becomes one byte, so "0A FF"
        /// gives {0x0A, 0xFF}. Input needs an even number of hex digits, and any non-hex pair makes
        /// Convert.ToByte throw.
        /// </summary>
        public static byte[] HexStringToByteArray(String s)
        {

            s = s.Replace(" ", "");

            byte[] buffer = new byte[s.Length / 2];

            for (int i = 0; i < s.Length; i += 2)

                buffer[i / 2] = Convert.ToByte(s.Substring(i, 2), 16);

            return buffer;

        }

        private void chkTray_CheckedChanged(object sender, EventArgs e)
        {
            // Keeps the timeout combo usable only while the tray option is checked, the same rule
            // the constructor applies.
            if (chkTray.Checked == false)
            {
                cmboFrmTime.Enabled = false;
            }

            if (chkTray.Checked == true)
            {
                cmboFrmTime.Enabled = true;
            }
        }

        private void chkFM420_CheckedChanged_1(object sender, EventArgs e)
        {
            // The serial group and the reader button are shown in turn, so only one connection
            // path is usable at a time.
            if (chkFM420.Checked == true)
            {
                grpSerial.Enabled = false;
                btnOpenReader.Visible = true;
            }
            else
            {
                grpSerial.Enabled = true;
                btnOpenReader.Visible = false;
            }
        }

        private void btnOpenReader_Click(object sender, EventArgs e)
        {
            // Acts only while no reader handle is held; a handle of IntPtr.Zero from OpenReader
            // counts as failure and clears initialized.
            if (frmMain.myPort==System.IntPtr.Zero)
            {
                frmMain.myPort = frmMain.OpenReader();
                if(frmMain.myPort!=System.IntPtr.Zero)
                {
                    initialized = true;
                    btnOpenReader.Text = "Close";
                }
                else
                {
                    initialized = false;
                    btnOpenReader.Text = "Connect";
                    MessageBox.Show("Could not open the reader port. Please ensure you've installed the drivers and then restart the software.", "CONNECTION ERROR.", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

        }
    }
}
