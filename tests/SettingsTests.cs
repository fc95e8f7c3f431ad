/*
 * Checks frmSettings and CSettings. Closing the settings window writes Settings.xml and copies the
 * choices into frmMain's static fields, and a later window reads them back. A missing file or key
 * falls back to defaults. The constructor and Dispose delete the file and restore the statics, so
 * each test starts with no file. The port tests expect no COM port or reader driver to be present,
 * and expect the warning texts and Autoport saved as false.
 */
using System;
using System.IO;
using System.Windows.Forms;
using AppSettingsInXML;
using Xunit;

namespace ObnoBex.Tests
{
    public class SettingsTests : IDisposable
    {
        static readonly string SettingsFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Settings.xml");

        /// <summary>
        /// xUnit creates a new instance for each test, so this runs before every test and Dispose
        /// runs after it.
        /// </summary>
        public SettingsTests()
        {
            File.Delete(SettingsFile);
            frmMain.FM420 = true;
            frmMain.myPort = IntPtr.Zero;
        }

        public void Dispose()
        {
            File.Delete(SettingsFile);
            // Restores the defaults the no-file test expects, including FrmTime 10000 and PrtName
            // "COM4".
            frmMain.FM420 = frmMain.autoport = frmMain.tray = frmMain.Msg = frmMain.TagEnabled = false;
            frmMain.FrmTime = 10000;
            frmMain.PrtName = "COM4";
            frmMain.AlcoholAge = 21;
            frmMain.TobaccoAge = 18;
        }

        [Fact]
        public void ClosingTheWindowSavesAndAppliesAndANewWindowReadsThemBack()
        {
            using (frmSettings form = new frmSettings())
            {
                form.Show();
                foreach (string name in new[] { "chkTray", "chkMSG", "checkTag", "chkFM420", "chkAutoport" })
                {
                    Ui.Find<CheckBox>(form, name).Checked = true;
                }
                // Index 2 is expected to mean 30 seconds, which is stored as 30000 in FrmTime and
                // in the file.
                Ui.Find<ComboBox>(form, "cmboFrmTime").SelectedIndex = 2;
                // The ages are set on frmMain, not in the window. Closing saves them under the
                // Alcoholage and Tagzeropoint keys.
                frmMain.AlcoholAge = 20;
                frmMain.TobaccoAge = 17;
                form.Close();
            }
            Assert.True(frmMain.tray && frmMain.Msg && frmMain.TagEnabled && frmMain.FM420 && frmMain.autoport);
            Assert.Equal(30000, frmMain.FrmTime);

            // A second CSettings reads the same file the window just wrote.
            CSettings saved = new CSettings(true);
            Assert.Equal(30000, saved.GetSetting("Localcomspecs", "Serialport", "Frmtimeout", 0));
            Assert.True(saved.GetSetting("Localcomspecs", "Serialport", "Autoport", false));
            Assert.Equal("COM4", saved.GetSetting("Localcomspecs", "Serialport", "Name", ""));
            Assert.Equal(20, saved.GetSetting("Localcomspecs", "Serialport", "Alcoholage", 0));
            Assert.Equal(17, saved.GetSetting("Localcomspecs", "Serialport", "Tagzeropoint", 0));

            using (frmSettings again = new frmSettings())
            {
                foreach (string name in new[] { "chkTray", "chkMSG", "checkTag", "chkFM420", "chkAutoport" })
                {
                    Assert.True(Ui.Find<CheckBox>(again, name).Checked, name);
                }
                Assert.Equal("30", Ui.Find<ComboBox>(again, "cmboFrmTime").Text);
                // The box is enabled here but disabled when every check box is cleared, so its
                // state follows the saved checks.
                Assert.True(Ui.Find<ComboBox>(again, "cmboFrmTime").Enabled);
            }
        }

        [Fact]
        public void WithoutAFileTheWindowShowsTheDefaults()
        {
            // Non-default values are set first; opening the window without a file is expected to
            // put back 10000 and "COM4".
            frmMain.FrmTime = 50000;
            frmMain.PrtName = "COM9";
            using (frmSettings form = new frmSettings())
            {
                foreach (string name in new[] { "chkTray", "chkMSG", "checkTag", "chkFM420", "chkAutoport" })
                {
                    Assert.False(Ui.Find<CheckBox>(form, name).Checked, name);
                }
                Assert.Equal("10", Ui.Find<ComboBox>(form, "cmboFrmTime").Text);
                Assert.False(Ui.Find<ComboBox>(form, "cmboFrmTime").Enabled);
                Assert.Equal(10000, frmMain.FrmTime);
                Assert.Equal("COM4", frmMain.PrtName);
            }
            // Only opening the window does not create the file.
            Assert.False(File.Exists(SettingsFile));
        }

        [Fact]
        public void AMissingKeyOrUnreadableValueGivesTheDefault()
        {
            // A non-numeric value is saved so the typed reads can be compared.
            new CSettings(true).SaveSetting("Localcomspecs", "Serialport", "Frmtimeout", "soon");
            CSettings settings = new CSettings(true);
            // The int read cannot parse "soon" and returns the default, while the string read
            // returns the stored text.
            Assert.Equal(10000, settings.GetSetting("Localcomspecs", "Serialport", "Frmtimeout", 10000));
            Assert.Equal("soon", settings.GetSetting("Localcomspecs", "Serialport", "Frmtimeout", "x"));
            // A missing key, or a missing section, also returns the default given.
            Assert.True(settings.GetSetting("Localcomspecs", "Serialport", "minimize", true));
            Assert.Equal("COM4", settings.GetSetting("Localcomspecs", "Other", "Name", "COM4"));
        }

        [Fact]
        public void WithoutPortsTheWindowWarnsAndSavesAutoConnectOff()
        {
            frmMain.FM420 = false;
            frmSettings form = null;
            // The form is built inside Answer because its constructor already shows the no-ports
            // message, which is answered OK.
            var texts = Dialogs.Answer(DialogResult.OK, () => form = new frmSettings());
            Assert.Equal(new[] { "There are no COM Ports detected on this computer. This program will now exit." }, texts);
            using (form)
            {
                form.Show();
                Ui.Find<CheckBox>(form, "chkAutoport").Checked = true;
                texts = Dialogs.Answer(DialogResult.OK, form.Close);
            }
            // COM4 cannot be opened here either, so its error follows.
            Assert.Single(texts);
            // Autoport was checked, yet both the static and the saved value end up false after the
            // failed open.
            Assert.False(frmMain.autoport);
            Assert.False(new CSettings(true).GetSetting("Localcomspecs", "Serialport", "Autoport", true));
        }

        [Fact]
        public void ConnectWithoutTheReaderDriverShowsTheErrorAndSavesAutoConnectOff()
        {
            using (frmSettings form = new frmSettings())
            {
                form.Show();
                Button connect = Ui.Find<Button>(form, "btnOpenReader");
                Assert.Equal("Connect", connect.Text);
                Ui.Find<CheckBox>(form, "chkFM420").Checked = true;
                Ui.Find<CheckBox>(form, "chkAutoport").Checked = true;
                // The click tries to open the reader. The only expected message is the driver
                // error, and myPort stays zero.
                var texts = Dialogs.Answer(DialogResult.OK, connect.PerformClick);
                Assert.Equal(new[] { "Could not open the reader port. Please ensure you've installed the drivers and then restart the software." }, texts);
                Assert.Equal(IntPtr.Zero, frmMain.myPort);
                form.Close();
            }
            // Autoport is turned off by the failed connect, while the FM420 choice is kept.
            Assert.False(frmMain.autoport);
            Assert.True(frmMain.FM420);
        }

        [Fact]
        public void HexStringBecomesBytes()
        {
            // Space-separated hex pairs become one byte each: "1B 53 67" gives three bytes.
            Assert.Equal(new byte[] { 0x1B, 0x53, 0x67 }, frmSettings.HexStringToByteArray("1B 53 67"));
        }

        [Theory]
        [InlineData("1B 536", typeof(ArgumentOutOfRangeException))]
        [InlineData("1B ZZ", typeof(FormatException))]
        public void HexStringOfOddLengthOrNonHexThrows(string hex, Type expected)
        {
            // The odd-length string is expected to throw ArgumentOutOfRangeException and the
            // non-hex pair FormatException.
            Assert.Throws(expected, () => frmSettings.HexStringToByteArray(hex));
        }
    }
}
