/*
 * Drives the database maintenance form and the DBSize, DBBackupManager and ShowDirSize helpers
 * against a new database file and a private backup folder for each test. Button tests show the
 * form, click, then pump window messages until the worker enables the button again; message boxes
 * are answered and collected through Dialogs.Answer. Deletion tests seed Scans customers and
 * ScanStatus scans with the helpers, call a method, and compare what remains as text from
 * Remaining. Dispose closes leftover forms, drops pooled SQLite connections and removes the backup
 * folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using IDVisorTouch;
using Mono.Data.Sqlite;
using Xunit;

namespace ObnoBex.Tests
{
    public class MaintenanceTests : IDisposable
    {
        /// <summary>
        /// A GUID-named temp folder for each instance keeps backups from different tests apart.
        /// </summary>
        readonly string backupDir = Path.Combine(Path.GetTempPath(), "obnobex-backup-" + Guid.NewGuid().ToString("N"));

        public MaintenanceTests()
        {
            TestDb.Create();
            Directory.CreateDirectory(backupDir);
        }

        public void Dispose()
        {
            // The tests never close forms opened by OpenForm, so they are disposed here. The list
            // is copied first because disposing a form removes it from OpenForms during the loop.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList()) form.Dispose();
            // Pooled connections keep the database file open, so they are cleared before the next
            // test recreates the file.
            SqliteConnection.ClearAllPools();
            Directory.Delete(backupDir, true);
        }

        frmDBMaintenance OpenForm()
        {
            frmDBMaintenance form = new frmDBMaintenance(TestDb.ConnectionString, backupDir, TestDb.FilePath);
            // Showing the form makes its buttons visible, which PerformClick needs, and creates
            // the handles that the worker's BeginInvoke posts to.
            form.Show();
            return form;
        }

        static void PumpUntil(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // Keeps processing messages so that callbacks posted by a worker thread run. After 10
            // seconds it stops, and the final assert fails with "timed out" instead of hanging.
            while (!done() && watch.ElapsedMilliseconds < 10000)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Assert.True(done(), "timed out");
        }

        [Fact]
        public void VerifyButtonReportsGoodDatabaseAndEnablesButtons()
        {
            // Called directly with false, Verify returns true on the new database.
            Assert.True(DBSize.Verify(false, TestDb.ConnectionString));
            // The form is not shown, so this thread draws nothing while the worker thread draws
            // its message box: Mono's drawing is not safe from two threads at once. Its window is
            // made for the worker's BeginInvoke.
            using (frmDBMaintenance form = new frmDBMaintenance(TestDb.ConnectionString, backupDir, TestDb.FilePath))
            {
                _ = form.Handle;
                Button verify = Ui.Find<Button>(form, "btnVerifyData");
                var texts = Dialogs.Answer(DialogResult.OK, delegate
                {
                    // OnClick is invoked by name because PerformClick does nothing on a form that
                    // is not shown. The button is disabled at once and enabled again when the
                    // worker finishes.
                    Ui.Call(verify, "OnClick", EventArgs.Empty);
                    Assert.False(verify.Enabled);
                    PumpUntil(() => verify.Enabled);
                });
                Assert.Equal(new[] { "Database verified and ok!" }, texts);
            }
        }

        [Fact]
        public void VerifyOfDamagedDatabaseReportsTheError()
        {
            // 500 rows of 400 hex characters each make the file large enough that the 20000 bytes
            // written from offset 4096 land inside it.
            FillScans(500);
            // Clearing pools first closes cached connections, so the next open sees the
            // overwritten pages.
            SqliteConnection.ClearAllPools();
            using (FileStream file = File.OpenWrite(TestDb.FilePath))
            {
                file.Position = 4096;
                file.Write(new byte[20000], 0, 20000);
            }
            // With true, Verify reports the failure in exactly one message box, whose text begins
            // with the exception label.
            var texts = Dialogs.Answer(DialogResult.OK, () => DBSize.Verify(true, TestDb.ConnectionString));
            Assert.StartsWith("Verify DB Size Exception:", Assert.Single(texts));
        }

        [Fact]
        public void BackupButtonCopiesDatabaseUnderDatedNameAndListsIt()
        {
            // Two rows give the backup some content to compare.
            FillScans(2);
            frmDBMaintenance form = OpenForm();
            Button backup = Ui.Find<Button>(form, "btnBackup");
            DateTime before = DateTime.Now;
            backup.PerformClick();
            // The button stays disabled while the worker copies, then is enabled again along with
            // restore and verify.
            Assert.False(backup.Enabled);
            PumpUntil(() => backup.Enabled);
            Assert.True(Ui.Find<Button>(form, "btnRestoreBackup").Enabled && Ui.Find<Button>(form, "btnVerifyData").Enabled);

            string name = Path.GetFileName(Assert.Single(Directory.GetFiles(backupDir)));
            string[] parts = name.Split('_');
            // The name's parts are SDF, the day, a part not checked here, version 01 and 2.sdf.
            // The day is taken from the time just before the click.
            Assert.Equal(new[] { "SDF", Day(before), "01", "2.sdf" }, new[] { parts[0], parts[1], parts[3], parts[4] });
            Assert.Equal(new[] { name }, Ui.Find<ComboBox>(form, "cmbBackupFileSelect").Items.Cast<string>());
            // The backup is a byte-for-byte copy of the live file.
            Assert.Equal(File.ReadAllBytes(TestDb.FilePath), File.ReadAllBytes(Path.Combine(backupDir, name)));
        }

        static string Day(DateTime t)
        {
            return t.ToString("yyyyMMdd");
        }

        [Fact]
        public void DailyBackupIsMadeOnlyWhenTodayHasNone()
        {
            // A file with today's daily-backup name counts as today's backup by its name alone,
            // even though it is empty.
            string today = Path.Combine(backupDir, "SDF_" + Day(DateTime.Now) + "_1_01_0.sdf");
            File.WriteAllText(today, "");
            // MakeDBBackup still returns true, but it makes no new file while today's exists.
            Assert.True(DBBackupManager.MakeDBBackup(false, backupDir, TestDb.ConnectionString, TestDb.FilePath));
            Assert.Equal(new[] { today }, Directory.GetFiles(backupDir));

            File.Delete(today);
            // Once that file is removed, a new daily file with version 01 and ending in _0.sdf is
            // made.
            Assert.True(DBBackupManager.MakeDBBackup(false, backupDir, TestDb.ConnectionString, TestDb.FilePath));
            Assert.Single(Directory.GetFiles(backupDir, "SDF_*_01_0.sdf"));
        }

        [Theory]
        [InlineData("01", 0L, "Database backup successfully restored.")]
        [InlineData("02", 1L, "Selected Backup file version can't be restored!\n Please select proper backup file.")]
        public void RestoreReplacesDatabaseOnlyWithBackupOfSameVersion(string version, long scansAfter, string message)
        {
            // A manual backup is made first, then its version part is rewritten to the theory's
            // value.
            DBBackupManager.MakeDBBackup(true, backupDir, TestDb.ConnectionString, TestDb.FilePath);
            string made = Path.GetFileName(Directory.GetFiles(backupDir)[0]);
            string[] parts = made.Split('_');
            parts[3] = version;
            string chosen = string.Join("_", parts);
            // For 01 the name is already right, so the file is only moved when the version
            // changed.
            if (chosen != made) File.Move(Path.Combine(backupDir, made), Path.Combine(backupDir, chosen));
            // This row is added after the backup, so it disappears only if the restore really
            // replaced the file. Version 01 leaves 0 scans; version 02 is refused and 1 remains.
            TestDb.InsertCustomer("Scans", "AFTER");

            frmDBMaintenance form = OpenForm();
            Ui.Find<ComboBox>(form, "cmbBackupFileSelect").SelectedItem = chosen;
            var texts = Dialogs.Answer(DialogResult.OK, () => Ui.Find<Button>(form, "btnRestoreBackup").PerformClick());
            // Clearing the pools makes the count below open the restored file rather than reuse a
            // cached connection.
            SqliteConnection.ClearAllPools();

            Assert.Equal(message, texts[0]);
            Assert.Equal(scansAfter, TestDb.Scalar("SELECT COUNT(*) FROM Scans"));
        }

        [Fact]
        public void ManualBackupPrunesFilesCreatedOver60DaysAgo()
        {
            string[] names = { "old.sdf", "old.txt", "kept.sdf", "SDF_" + Day(DateTime.Now) + "_1_01_0.sdf" };
            // Files are pruned by creation age whatever their extension: both 61-day files go and
            // the 60-day one stays. That leaves kept.sdf, today's file and the new backup, 3 in
            // all.
            int[] ages = { 61, 61, 60, 0 };
            for (int i = 0; i < names.Length; i++)
            {
                string path = Path.Combine(backupDir, names[i]);
                File.WriteAllText(path, "");
                // Mono on Linux ignores SetCreationTime but reports the write time as creation time.
                File.SetCreationTime(path, DateTime.Now.AddDays(-ages[i]));
                File.SetLastWriteTime(path, DateTime.Now.AddDays(-ages[i]));
                // Checks that the back-dated time really took effect before the prune relies on
                // it.
                Assert.Equal(DateTime.Now.Date.AddDays(-ages[i]), new FileInfo(path).CreationTime.Date);
            }

            Assert.True(DBBackupManager.MakeDBBackup(true, backupDir, TestDb.ConnectionString, TestDb.FilePath));

            string[] left = Directory.GetFiles(backupDir).Select(Path.GetFileName).ToArray();
            Assert.Equal(3, left.Length);
            Assert.True(left.Contains("kept.sdf") && left.Contains(names[3]));
        }

        static void Scan(string station, double hoursAgo)
        {
            // RecSerialNum carries the station, and RecRelID the scan time hoursAgo hours in the
            // past.
            TestDb.Exec("INSERT INTO ScanStatus (RecSerialNum, RecRelID) VALUES (@p0, @p1)", station, DateTime.Now.AddHours(-hoursAgo));
        }

        static void Customer(string afpid, int scanCount, string tag = "", int tagDaysLeft = 30)
        {
            // In these tests an empty tag with a future expiry behaves as untagged. A negative
            // tagDaysLeft gives an expired tag.
            TestDb.InsertCustomer("Scans", afpid, "ScanCount", scanCount, "TagCode", tag, "TagExpiration", DateTime.Now.AddDays(tagDaysLeft));
        }

        static void FillScans(int rows)
        {
            // The recursive CTE yields the numbers 1 to rows. Each becomes a Scans row with AFPID
            // i and 400 random hex characters of Address, a quick way to grow the file.
            TestDb.Exec("WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < @p0) INSERT INTO Scans (AFPID, Address) SELECT i, hex(randomblob(200)) FROM n", rows);
        }

        // The rows of a table in the order of its first column, as "value[:value] ..." text.
        static string Remaining(string columns, string table)
        {
            // ORDER BY 1 sorts by the first column. group_concat of no rows is NULL, which
            // Convert.ToString turns into an empty string, matching the "" cases in the theories.
            return Convert.ToString(TestDb.Scalar("SELECT group_concat(" + columns + ", ' ') FROM (SELECT * FROM " + table + " ORDER BY 1)"));
        }

        [Theory]
        [InlineData(DialogResult.Yes, 2, "Total number of records deleted = 1", 1L)]
        [InlineData(DialogResult.No, 1, null, 2L)]
        public void Delete7DaysButtonAsksFirstThenShowsCount(DialogResult answer, int boxes, string last, long statusLeft)
        {
            // One scan is 1 hour old and one is 200 hours old, past the 168 hours of seven days.
            Scan("A", 1);
            Scan("A", 200);
            frmDBMaintenance form = OpenForm();
            // Yes gives the confirmation and then the count. No leaves only the confirmation and
            // keeps both rows.
            var texts = Dialogs.Answer(answer, () => Ui.Find<Button>(form, "btnDelete7").PerformClick());
            Assert.Equal(boxes, texts.Count);
            Assert.StartsWith("This will permanently delete the the database records older then 7 Days.", texts[0]);
            if (last != null) Assert.Equal(last, texts[1]);
            Assert.Equal(statusLeft, TestDb.Scalar("SELECT COUNT(*) FROM ScanStatus"));
        }

        [Theory]
        [InlineData("Delete7Days", 2, "A B")]
        [InlineData("Delete30Days", 1, "A B C")]
        public void DeleteByAgeTakesStatusRowsOlderThanTheCutoff(string method, int deleted, string left)
        {
            // The hours sit around the cutoffs. Seven days is 168 hours, so 176 and 730 go; thirty
            // days is 720 hours, so only 730 goes. No Scans rows exist, so only ScanStatus
            // changes.
            Scan("A", 1);
            Scan("B", 160);
            Scan("C", 176);
            Scan("D", 730);
            // The method is looked up by name and invoked statically, and the boxed int it returns
            // is compared with deleted.
            Assert.Equal(deleted, typeof(DBSize).GetMethod(method).Invoke(null, new object[] { TestDb.ConnectionString }));
            Assert.Equal(left, Remaining("RecSerialNum", "ScanStatus"));
        }

        [Fact]
        public void DeleteByAgeKeepsScanCountsInStepAndTaggedCustomers()
        {
            Customer("MANY", 2);
            Customer("LAST", 1);
            Customer("TAGGED", 1, "VIP");
            Customer("EXPIRED", 0, "VIP", -1);
            // Each customer gets one 400-hour-old scan, and MANY gets one more recent scan. MANY
            // drops from 2 to 1, LAST's row is removed, TAGGED stays at 1 under its live tag,
            // EXPIRED's row goes, and 4 scans are deleted.
            foreach (string station in new[] { "MANY", "LAST", "TAGGED", "EXPIRED" }) Scan(station, 400);
            Scan("MANY", 1);

            Assert.Equal(4, DBSize.Delete7Days(TestDb.ConnectionString));
            Assert.Equal("MANY:1 TAGGED:1", Remaining("AFPID || ':' || ScanCount", "Scans"));
            Assert.Equal("MANY", Remaining("RecSerialNum", "ScanStatus"));
        }

        // TAGGED's scan is older than PLAIN's; both customers have one scan.
        [Theory]
        [InlineData("DecreaseScanDBSize", 10, false, 2, "TAGGED", 0L)]
        [InlineData("DecreaseScanDBSize", 10, true, 2, "", 0L)]
        [InlineData("DecreaseScanDBSize", 1, true, 1, "PLAIN", 1L)]
        [InlineData("DecreaseCustDBSize", 10, false, 1, "TAGGED", 1L)]
        [InlineData("DecreaseCustDBSize", 10, true, 2, "", 0L)]
        public void DecreaseKeepsTaggedCustomersUnlessTold(string method, int quantity, bool deleteTagged, int returned, string customersLeft, long statusLeft)
        {
            Customer("TAGGED", 1, "VIP");
            Customer("PLAIN", 1);
            Scan("TAGGED", 5);
            Scan("PLAIN", 1);
            // Traced: DecreaseScanDBSize takes the oldest scans first, so quantity 1 removes
            // TAGGED's 5-hour scan. Without deleteTagged, the TAGGED customer row survives even
            // after its scan is gone. DecreaseCustDBSize without deleteTagged removes only PLAIN,
            // leaving one status row.
            Assert.Equal(returned, typeof(DBSize).GetMethod(method).Invoke(null, new object[] { quantity, deleteTagged, TestDb.ConnectionString }));
            Assert.Equal(customersLeft, Remaining("AFPID", "Scans"));
            Assert.Equal(statusLeft, TestDb.Scalar("SELECT COUNT(*) FROM ScanStatus"));
        }

        [Fact]
        public void DeleteAllEmptiesStatusAndLowersCountsKeepingCustomers()
        {
            Customer("A", 3);
            Customer("B", 1);
            Scan("A", 1);
            Scan("A", 2);
            Scan("B", 3);
            // GetScansCount counts customers in Scans, and GetStatusCount counts rows in
            // ScanStatus.
            Assert.Equal(new[] { 2, 3 }, new[] { DBSize.GetScansCount(TestDb.ConnectionString), DBSize.GetStatusCount(TestDb.ConnectionString) });

            // Every status row is deleted and each count is lowered by its own scans: A from 3 to
            // 1, B from 1 to 0. Unlike the age-based deletes, B's row is kept at 0.
            Assert.Equal(3, DBSize.DeleteAll(TestDb.ConnectionString));
            Assert.Equal(new[] { 2, 0 }, new[] { DBSize.GetScansCount(TestDb.ConnectionString), DBSize.GetStatusCount(TestDb.ConnectionString) });
            Assert.Equal("A:1 B:0", Remaining("AFPID || ':' || ScanCount", "Scans"));
        }

        [Fact]
        public void DeleteFirstRecordRemovesOldestScanAndLowersItsCount()
        {
            Customer("OLD", 1);
            Customer("NEW", 1);
            Scan("NEW", 1);
            Scan("OLD", 50);
            // The oldest scan by time goes, OLD's 50-hour scan, even though NEW's scan was
            // inserted first. OLD's count falls to 0 and its row stays.
            DBSize.DeleteFirstRecord(TestDb.ConnectionString);
            Assert.Equal("NEW", Remaining("RecSerialNum", "ScanStatus"));
            Assert.Equal("NEW:1 OLD:0", Remaining("AFPID || ':' || ScanCount", "Scans"));
        }

        [Fact]
        public void ShrinkGivesFreedSpaceBack()
        {
            // Filling 2000 rows and then deleting them leaves mostly free pages, and Shrink must
            // cut the file to under a quarter of that size.
            FillScans(2000);
            TestDb.Exec("DELETE FROM Scans");
            long before = ShowDirSize.FileSize(TestDb.FilePath);
            DBSize.Shrink(TestDb.ConnectionString);
            Assert.True(ShowDirSize.FileSize(TestDb.FilePath) < before / 4);
        }

        [Fact]
        public void DirectorySizesCountFilesAndSubfolders()
        {
            File.WriteAllText(Path.Combine(backupDir, "a"), new string('x', 10));
            File.WriteAllText(Path.Combine(backupDir, "b"), new string('x', 20));
            Directory.CreateDirectory(Path.Combine(backupDir, "sub"));
            File.WriteAllText(Path.Combine(backupDir, "sub", "c"), new string('x', 5));
            // FileSize with a folder and a name looks only in that folder, so c inside sub gives
            // 0. DirSize adds subfolders, 10+20+5 = 35, while NumberOfFiles counts only the 2
            // files at the top level.
            Assert.Equal(new long[] { 10, 0, 20, 35, 2 }, new long[]
            {
                ShowDirSize.FileSize(backupDir, "a"), ShowDirSize.FileSize(backupDir, "c"), ShowDirSize.FileSize(Path.Combine(backupDir, "b")),
                ShowDirSize.DirSize(new DirectoryInfo(backupDir)), ShowDirSize.NumberOfFiles(backupDir)
            });
        }
    }
}
