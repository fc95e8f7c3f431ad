/*
 * Drives the activation and update forms the way a user would and checks the message boxes, labels
 * and files they leave behind. Each test sets a text box or writes an update.ini and package
 * beside the test binaries, then invokes the form's click handler or CheckForUpdate.
 * Dialogs.Answer replies to each message box and collects its text for comparison. Dispose removes
 * everything a test wrote, so tests can run in any order.
 */
using System;
using System.IO;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using Ekc.Comp;
using Xunit;

namespace ObnoBex.Tests
{
    public class ActivationUpdateTests : IDisposable
    {
        /// <summary>
        /// All update fixtures live in the base directory, because the missing-file test expects
        /// FormUpdate to name this exact update.ini path in its error.
        /// </summary>
        static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory;
        static readonly string UpdateIni = Path.Combine(Folder, "update.ini");
        static readonly string Package = Path.Combine(Folder, "update-package.bin");
        static readonly string DownloadFolder = Path.Combine(Folder, "Download");
        /// <summary>
        /// The expected version strings are built from the main program's assembly version, so the
        /// tests keep passing when the version changes.
        /// </summary>
        static readonly Version ProgramVersion = typeof(frmMain).Assembly.GetName().Version;

        /// <summary>
        /// File.Delete does not throw for a missing file, so this cleanup also works after tests
        /// that never wrote the fixtures.
        /// </summary>
        public void Dispose()
        {
            File.Delete(UpdateIni);
            File.Delete(Package);
            if (Directory.Exists(DownloadFolder))
            {
                Directory.Delete(DownloadFolder, true);
            }
        }

        /// <summary>
        /// Case 1: an empty key is refused before any server call. Case 2: the server refuses the
        /// key and the typed key stays in the box. Case 3: a three-group serial is rejected as
        /// invalid and the box is cleared.
        /// </summary>
        [Theory]
        [InlineData("btnActivate_Click", "txtActKey", "", "Please enter license key.", "")]
        [InlineData("btnActivate_Click", "txtActKey", "ABCD-EFGH-1234", "The license server refused the license key.", "ABCD-EFGH-1234")]
        [InlineData("btnRegister_Click", "txtSerialNumber", "1234-5678-9012", "Please enter valid serial number.", "")]
        public void ActivationRefusesAndStaysOpen(string handler, string box, string typed, string message, string left)
        {
            using (FormActivation form = new FormActivation(new KeyActivation()))
            {
                form.Show();
                Ui.Find<TextBox>(form, box).Text = typed;
                var texts = Dialogs.Answer(DialogResult.OK, () => Ui.Call(form, handler, null, EventArgs.Empty));
                Assert.Equal(new[] { message }, texts);
                Assert.Equal(left, Ui.Find<TextBox>(form, box).Text);
                Assert.True(form.Visible);
            }
        }

        [Fact]
        public void OnlineActivationOfAFullSerialIsRefused()
        {
            using (FormActivation form = new FormActivation(new KeyActivation()))
            {
                form.Show();
                Ui.Find<TextBox>(form, "txtSerialNumber").Text = "ABCDE-FGHIJ-KLMNO-PQRST";
                var texts = Dialogs.Answer(DialogResult.OK, () => Ui.Call(form, "btnRegister_Click", null, EventArgs.Empty));
                // A four-group serial reaches the online step, so the expected message depends on
                // whether the machine has a network.
                string expected = NetworkInterface.GetIsNetworkAvailable() ? "The license server refused the serial number." : "Please check Internet connection.";
                Assert.Equal(new[] { expected }, texts);
                Assert.True(form.Visible);
            }
        }

        [Fact]
        public void ANewerVersionIsOfferedThenDownloadedWithProgressAndOfferedForInstall()
        {
            Version newer = new Version(ProgramVersion.Major, ProgramVersion.Minor, ProgramVersion.Build, ProgramVersion.Revision + 1);
            byte[] content = new byte[100000];
            // A fixed seed gives the same package bytes on every run.
            new Random(1).NextBytes(content);
            File.WriteAllBytes(Package, content);
            File.WriteAllLines(UpdateIni, new[] { "Title=ObnoBex", "Version=" + newer, "Package=update-package.bin", "DescriptionURL=notes.html" });
            using (FormUpdate form = new FormUpdate())
            {
                form.CheckForUpdate();
                Assert.Equal("有新版程式可供下載", form.labelTopic.Text);
                // The size is 100000 / 1024 = 97.66 KB, shown as "97.7 KB", and the label text
                // stops right after it.
                Assert.Equal("ObnoBex, " + newer + "  (97.7 KB", Ui.Find<Label>(form, "labelStatus").Text);

                Ui.Call(form, "buttonAction_Click", null, EventArgs.Empty);
                ProgressBar progress = Ui.Find<ProgressBar>(form, "progressBar");
                // Both Maximum and Value equal the byte count here, so the download has finished
                // by the time the click handler returns.
                Assert.Equal(new[] { content.Length, content.Length }, new[] { progress.Maximum, progress.Value });
                Assert.Equal(content, File.ReadAllBytes(Path.Combine(DownloadFolder, "update-package.bin")));
                Assert.Equal("已完成下載更新程式, 可開始安裝", form.labelTopic.Text);
                Assert.Equal("ObnoBex, " + newer, Ui.Find<Label>(form, "labelStatus").Text);
            }
        }

        [Fact]
        public void TheRunningVersionIsUpToDate()
        {
            File.WriteAllBytes(Package, new byte[10]);
            // Writing the running version itself must give the up-to-date topic and an empty
            // status label.
            File.WriteAllLines(UpdateIni, new[] { "Title=ObnoBex", "Version=" + ProgramVersion, "Package=update-package.bin" });
            using (FormUpdate form = new FormUpdate())
            {
                form.CheckForUpdate();
                Assert.Equal("ObnoBex, 更新已是最新版", form.labelTopic.Text);
                Assert.Equal("", Ui.Find<Label>(form, "labelStatus").Text);
            }
        }

        [Fact]
        public void WithoutTheUpdateFileTheErrorIsShown()
        {
            using (FormUpdate form = new FormUpdate())
            {
                // With no update.ini, exactly one error box appears and the topic label keeps its
                // initial text.
                var texts = Dialogs.Answer(DialogResult.OK, form.CheckForUpdate);
                Assert.Equal(new[] { "Update file not found: " + UpdateIni }, texts);
                Assert.Equal("更新程式資料", form.labelTopic.Text);
            }
        }
    }
}
