/*
 * Scanner data arrives on the serial port's thread, is posted to the window's thread, and is
 * collected until a second passes with no more data. The collected scan is then parsed,
 * age-checked, saved through DBHandler, shown and written to a log line. The static fields hold
 * the settings read from Settings.xml at start, together with the open port and reader handle,
 * which other screens read and change. Global.MainForm is set before any reader is opened, so
 * reader errors can reach this window's message label.
 */
using System;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Windows.Forms;
using BuffMgr;
using FileManager;
using IDVisorTouch;

namespace ObnoBex
{
    /// <summary>
    /// The main window: loads the settings and the database at start, reads scans from the
    /// scanner port, checks the age on them, stores them and shows the result, and opens the
    /// other screens from its menu.
    /// </summary>
    public class frmMain : Form
    {
        #region shared settings and state

        /// <summary>
        /// The database beside the program; every connection appends PinHandler.GetBpVal().
        /// </summary>
        public static string DBConnectString = "Data Source=" + DatabaseFilePath + ";Password=";
        /// <summary>
        /// The default values of these fields are replaced by the stored settings in the
        /// constructor.
        /// </summary>
        public static string PrtName = "COM4";
        public static bool autoport;
        public static bool tray;
        public static bool Msg;
        /// <summary>
        /// Milliseconds the restored window stays up before it is minimised again, used as
        /// trayTimer's interval.
        /// </summary>
        public static int FrmTime = 10000;
        public static int PBTime;
        public static bool TagEnabled;
        public static bool FM420;
        public static int AlcoholAge = 21;
        public static int TobaccoAge = 18;
        public static SerialPort comport = new SerialPort();
        /// <summary>
        /// Handle of the FM420 reader; IntPtr.Zero while it is not open.
        /// </summary>
        public static IntPtr myPort = IntPtr.Zero;
        public static int VisitCount;
        public static string scannerNr = Environment.MachineName;
        /// <summary>
        /// Taken from GlobalAppSettings.GetHospitalID at start; FormUpdate refuses zero.
        /// </summary>
        public static int UserID;

        /// <summary>
        /// A property rather than a field, so the DBConnectString initializer can use it whatever
        /// the declaration order.
        /// </summary>
        static string DatabaseFilePath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "dlLookup.cdf"); }
        }

        static string ProgramFolder(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);
        }

        #endregion

        /// <summary>
        /// One connection held for the window's lifetime; it is closed only while the database
        /// maintenance dialog is open.
        /// </summary>
        private DBHandler dbHandler = new DBHandler();
        /// <summary>
        /// Licence number followed by state of the latest scan; it is an empty string before the
        /// first scan, and the tag screens work on it.
        /// </summary>
        private string lastKey = "";
        /// <summary>
        /// When the first burst of the current scan arrived; it stays DateTime.MinValue until data
        /// comes through the port.
        /// </summary>
        private DateTime scanStart;
        private Timer scanTimer = new Timer();
        /// <summary>
        /// Minimises the window again after a scan has restored it in tray mode.
        /// </summary>
        private Timer trayTimer = new Timer();
        private Label lblStatus = new Label();
        private Label lblAge = new Label();
        private Label lblVisits = new Label();
        private Label lblMessage = new Label();
        private ListBox lstScans = new ListBox();

        public frmMain()
        {
            InitializeComponent();
            Global.MainForm = this;

            AppSettingsInXML.CSettings objSettings = new AppSettingsInXML.CSettings(true);
            // The true argument puts Settings.xml beside the program; every key sits under
            // Localcomspecs/Serialport.
            PrtName = objSettings.GetSetting("Localcomspecs", "Serialport", "Name", "COM4");
            autoport = objSettings.GetSetting("Localcomspecs", "Serialport", "Autoport", false);
            tray = objSettings.GetSetting("Localcomspecs", "Serialport", "minimize", false);
            Msg = objSettings.GetSetting("Localcomspecs", "Serialport", "Message", false);
            FrmTime = objSettings.GetSetting("Localcomspecs", "Serialport", "Frmtimeout", 10000);
            PBTime = objSettings.GetSetting("Localcomspecs", "Serialport", "Progtimeout", 0);
            TagEnabled = objSettings.GetSetting("Localcomspecs", "Serialport", "Tagoit", false);
            FM420 = objSettings.GetSetting("Localcomspecs", "Serialport", "FM420", false);
            // The current values serve as defaults, so a missing key keeps 21 and 18.
            AlcoholAge = objSettings.GetSetting("Localcomspecs", "Serialport", "Alcoholage", AlcoholAge);
            TobaccoAge = objSettings.GetSetting("Localcomspecs", "Serialport", "Tagzeropoint", TobaccoAge);

            GlobalAppSettings.Load();
            GlobalAppSettings.GlobalAdmin.Load();
            GlobalAppSettings.SoundSettings.Load();
            UserID = GlobalAppSettings.GetHospitalID();
            // Built once here and used for both the connection and the backup.
            string connectionString = DBConnectString + PinHandler.GetBpVal();
            try
            {
                dbHandler.DatabaseConnect(connectionString);
            }
            catch (Exception ex)
            {
                // A failed connection is only shown, so the window still opens.
                lblMessage.Text = ex.Message;
            }
            // Runs after the connect attempt, whether or not it succeeded.
            DBBackupManager.MakeDBBackup(false, ProgramFolder("Backup"), connectionString, DatabaseFilePath);

            // Subscribing before the port is opened means no early data goes unhandled.
            comport.DataReceived += new SerialDataReceivedEventHandler(comport_DataReceived);
            // With autoport off no reader is opened at start; FM420 chooses the FTDI reader over
            // the serial port.
            if (autoport)
            {
                if (FM420)
                {
                    myPort = OpenReader();
                }
                else
                {
                    OpenScannerPort();
                }
            }
        }

        #region window

        /// <summary>
        /// Every menu action goes through Run, so an exception in any screen ends in an error box.
        /// </summary>
        private void InitializeComponent()
        {
            Text = "ObnoBex";
            ClientSize = new Size(560, 380);
            MenuStrip menu = new MenuStrip();
            ToolStripMenuItem tools = new ToolStripMenuItem("Tools");
            tools.DropDownItems.Add("Settings", null, delegate { Run(delegate { new frmSettings().ShowDialog(this); }); });
            tools.DropDownItems.Add("Database maintenance", null, delegate { Run(OpenDBMaintenance); });
            tools.DropDownItems.Add("Tag editor", null, delegate { Run(delegate { new frmTagEditor(lastKey, scannerNr, dbHandler).ShowDialog(this); }); });
            tools.DropDownItems.Add("Customer tag", null, delegate { Run(OpenCustomerTag); });
            tools.DropDownItems.Add("Search", null, delegate { Run(OpenSearch); });
            tools.DropDownItems.Add("Export scans", null, delegate { Run(delegate { dbHandler.ExportScanDateAsCSV(ProgramFolder("Export"), null, null); }); });
            tools.DropDownItems.Add("Export customers", null, delegate { Run(delegate { dbHandler.ExportCustomerStatusAsCSV(ProgramFolder("Export"), null, null); }); });
            ToolStripMenuItem help = new ToolStripMenuItem("Help");
            help.DropDownItems.Add("Licence activation", null, delegate { Run(delegate { new FormActivation(new Ekc.Comp.KeyActivation()).ShowDialog(this); }); });
            help.DropDownItems.Add("Check for updates", null, delegate { Run(delegate { new FormUpdate().CheckForUpdate(); }); });
            menu.Items.Add(tools);
            menu.Items.Add(help);

            lblStatus.Name = "lblStatus";
            lblStatus.Font = new Font(Font.FontFamily, 16f, FontStyle.Bold);
            lblStatus.SetBounds(12, 36, 536, 60);
            lblAge.Name = "lblAge";
            lblAge.SetBounds(12, 100, 260, 24);
            lblVisits.Name = "lblVisits";
            lblVisits.SetBounds(280, 100, 268, 24);
            lstScans.Name = "lstScans";
            lstScans.SetBounds(12, 130, 536, 170);
            lblMessage.Name = "lblMessage";
            lblMessage.SetBounds(12, 306, 536, 64);
            Controls.AddRange(new Control[] { lblStatus, lblAge, lblVisits, lstScans, lblMessage, menu });
            MainMenuStrip = menu;

            scanTimer.Interval = 1000;
            scanTimer.Tick += new EventHandler(scanTimer_Tick);
            trayTimer.Tick += delegate { trayTimer.Stop(); WindowState = FormWindowState.Minimized; };
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // In tray mode the window starts minimised and is restored only by a scan.
            if (tray)
            {
                WindowState = FormWindowState.Minimized;
            }
        }

        /// <summary>
        /// Runs a menu action; its failure is shown instead of ending the program.
        /// </summary>
        private void Run(MethodInvoker action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error!");
            }
        }

        /// <summary>
        /// The main connection is closed meanwhile, so a restore can replace the database file.
        /// </summary>
        private void OpenDBMaintenance()
        {
            // Rebuilt at the time of the call; the finally block reconnects even if the dialog
            // throws.
            string connectionString = DBConnectString + PinHandler.GetBpVal();
            dbHandler.DatabaseDisconnect();
            try
            {
                new frmDBMaintenance(connectionString, ProgramFolder("Backup"), DatabaseFilePath).ShowDialog(this);
            }
            finally
            {
                dbHandler.DatabaseConnect(connectionString);
            }
        }

        private void OpenCustomerTag()
        {
            string tagCode = "", tagNote = "";
            // Fills tagCode and tagNote by reference for lastKey, which is empty before the first
            // scan.
            dbHandler.GetTag(lastKey, ref tagCode, ref tagNote);
            new TagDialog(lastKey, tagCode, tagNote, false, true, false).ShowDialog(this);
        }

        private void OpenSearch()
        {
            // PadForm is modal, so its static Output is set by the time Search is created; the
            // search window itself is not modal.
            new PadForm().ShowDialog(this);
            new Search { MyDLnum = PadForm.Output }.Show();
        }

        #endregion

        #region readers

        private void OpenScannerPort()
        {
            try
            {
                // The port is opened at 9600 baud with 8 data bits, one stop bit and no parity;
                // any failure leaves it closed and is shown in the message label.
                comport.BaudRate = 9600;
                comport.DataBits = 8;
                comport.StopBits = StopBits.One;
                comport.Parity = Parity.None;
                comport.PortName = PrtName;
                comport.Open();
            }
            catch (Exception ex)
            {
                lblMessage.Text = ex.Message;
            }
        }

        public static void FTDIReLoad()
        {
            FTD2XX_NET.FTDI ftdi = new FTD2XX_NET.FTDI();
            // A driver that is not loaded, or a device list that does not return FT_OK, is
            // reported but not thrown.
            if (!ftdi.IsLoaded || ftdi.CreateDeviceInfoList() != FTD2XX_NET.FT_STATUS.FT_OK)
            {
                ReportReaderError("The FTDI driver (FTD2XX) could not be loaded.");
            }
        }

        /// <summary>
        /// Opens the FM420 reader; IntPtr.Zero when it cannot be opened.
        /// </summary>
        public static IntPtr OpenReader()
        {
            FTD2XX_NET.FTDI ftdi = new FTD2XX_NET.FTDI();
            IntPtr handle = ftdi.Open(0, 9600);
            if (handle == IntPtr.Zero)
            {
                // IsLoaded decides whether the message blames the driver or the reader.
                ReportReaderError(ftdi.IsLoaded ? "The FM420 reader could not be opened." : "The FTDI driver (FTD2XX) could not be loaded.");
            }
            return handle;
        }

        private static void ReportReaderError(string message)
        {
            FileStore.WriteErrLogFile(message);
            // The check covers calls made before the main window has registered itself.
            if (Global.MainForm != null)
            {
                Global.MainForm.lblMessage.Text = message;
            }
        }

        /// <summary>
        /// Runs on the port's thread; the data is handed to the window's thread.
        /// </summary>
        private void comport_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // Takes every byte buffered so far; BeginInvoke posts the data without waiting, so the
            // port's thread is not held up by the window.
            byte[] data = new byte[comport.BytesToRead];
            comport.Read(data, 0, data.Length);
            BeginInvoke(new Action<byte[]>(ReaderData), data);
        }

        /// <summary>
        /// ReaderBuffMgr joins bursts that come within 901 ms of each other; the scan is taken
        /// once a second passes with no more data.
        /// </summary>
        private void ReaderData(byte[] data)
        {
            // Only the first burst of a scan sets scanStart: for bursts at 0, 200 and 400 ms,
            // scanStart is at 0 and the tick comes near 1400 ms.
            if (!scanTimer.Enabled)
            {
                scanStart = DateTime.Now;
            }
            ReaderBuffMgr.DataBuilder(data, Environment.TickCount);
            // Stop followed by Start restarts the one-second countdown from this burst.
            scanTimer.Stop();
            scanTimer.Start();
        }

        private void scanTimer_Tick(object sender, EventArgs e)
        {
            // Stopping first ensures that one scan is processed only once.
            scanTimer.Stop();
            // PrevLng bytes of RawBytes are taken as the assembled scan.
            byte[] scan = new byte[ReaderBuffMgr.PrevLng];
            Array.Copy(ReaderBuffMgr.RawBytes, scan, scan.Length);
            ProcessScan(scan);
        }

        #endregion

        #region scan

        /// <summary>
        /// A magnetic-stripe card (text starting with "%") is scan type 2, any other data a
        /// document for RecordParser, scan type 1. The age is checked, the scan stored, the result
        /// shown and logged.
        /// </summary>
        public void ProcessScan(byte[] data)
        {
            DateTime processStart = DateTime.Now;
            // Bytes above 127 decode as '?'.
            string text = Encoding.ASCII.GetString(data);
            int scantype;
            string licenseNumber, state, lastName;
            // The thresholds are read again on every scan, so changed settings apply at once.
            AgeClass age = new AgeClass(AlcoholAge, TobaccoAge);
            if (text.StartsWith("%"))
            {
                scantype = 2;
                Cards.CardSession.Parse(text);
                licenseNumber = Cards.CardSession.LicenseNumber;
                state = Cards.CardSession.State;
                lastName = Cards.CardSession.LastName;
                age.CheckAge(Cards.CardSession.BirthMonthDay, Cards.CardSession.BirthYear, Cards.CardSession.ExpirationDate);
            }
            else
            {
                scantype = 1;
                RecordParsing.RecordParser.ParseRecord(data);
                // The same fields DBHandler stores as licence number, state, birth date and expiry.
                licenseNumber = RecordParsing.RecordParser.LicenseNumber;
                state = RecordParsing.RecordParser.State;
                lastName = RecordParsing.RecordParser.LastName;
                age.CheckAge(RecordParsing.RecordParser.FirstLine, RecordParsing.RecordParser.SecondLine, RecordParsing.RecordParser.ExpirationDate);
            }
            string expiry = "";
            // An expiry year of 0 means none was read; a month or day out of range makes the
            // DateTime constructor throw before anything is saved.
            if (age.ID_EXP_Year != 0)
            {
                age.CalculateAgeStatusWDayExpiration();
                expiry = new DateTime(age.ID_EXP_Year, age.ID_EXP_Month, age.ID_EXP_Day).ToString("yyyy-MM-dd");
            }
            else
            {
                age.CalculateAgeStatusWhenNoExpiration();
            }
            // For example, licence "A123" and state "CA" give "A123CA".
            lastKey = licenseNumber + state;
            lblStatus.Text = age.SwipeStatus.Trim();
            lblAge.Text = "Age: " + age.Age_Year;
            lblMessage.Text = "";
            // The list is cleared before saving, so a failed save leaves it empty.
            lstScans.Items.Clear();
            try
            {
                // Returns the earlier scans for this licence, which may be null; VisitCount is
                // read only after this call.
                ScanRec[] earlier = dbHandler.SaveToDatabase(scantype, licenseNumber, state, lastName, scannerNr, PBTime, expiry,
                    Localization.StringTable.GetString(2484), age.SwipeStatus, age.Age_Year);
                lblVisits.Text = "Visits: " + VisitCount;
                foreach (ScanRec rec in earlier ?? new ScanRec[0])
                {
                    lstScans.Items.Add(rec.Number + ".  " + rec.Date + " " + rec.Time + "  " + rec.License + "  " + rec.Birth);
                }
                // A tag message prepared by the save is shown without blocking.
                if (dbHandler.TagMessageForm != null)
                {
                    dbHandler.TagMessageForm.Show();
                }
            }
            catch (Exception ex)
            {
                // A database failure is only shown; the tray handling and the log line still
                // follow.
                lblMessage.Text = ex.Message;
            }
            if (tray)
            {
                WindowState = FormWindowState.Normal;
                // The interval is set on every scan, so a changed FrmTime applies from the next
                // scan.
                trayTimer.Interval = FrmTime;
                trayTimer.Start();
            }
            if (Msg)
            {
                // The box blocks, so the time it stays open is counted in TotalTime.
                MessageBox.Show(this, lblStatus.Text, "Swipe status");
            }
            // TotalTime is now minus processStart, and ScanningTime is processStart minus
            // scanStart; with no port scan yet, ScanningTime is 0. The log call is given the month
            // and year as MMyyyy, and the image size columns are always 0.
            DateTime now = DateTime.Now;
            // In the order of LogData's header: MMDD,Date,Time,Type,FromDevice,ScannerType,AppV,
            // Input,Threshold,Result,Decison,TotalTime,ScanningTime,ImageWidth,ImageHeight.
            LogData.WriteString2File(string.Join(",", new string[] {
                now.ToString("MMdd"), now.ToShortDateString(), now.ToLongTimeString(), scantype.ToString(),
                FM420 ? "FM420" : PrtName, Global.ScannerDeviceType, Application.ProductVersion, data.Length.ToString(),
                AlcoholAge + "/" + TobaccoAge, age.Age_Year.ToString(), age.SwipeStatus.Trim(),
                ((int)(now - processStart).TotalMilliseconds).ToString(),
                ((int)(processStart - (scanStart == DateTime.MinValue ? processStart : scanStart)).TotalMilliseconds).ToString(), "0", "0" }),
                now.ToString("MMyyyy"));
        }

        #endregion
    }
}
