/*
 * Exercises the program's database classes against a new database for each test: settings load,
 * save and reset, the 24-hour scan purge and what it does to Scans rows, the tag and ID lookups,
 * and the handler's connect and version read. Rows are seeded with the Insert helper or TestDb and
 * read back with raw SQL through TestDb.Scalar. Callers that report errors in message boxes run
 * inside NoMessageBox, so any box fails the test. Lookup objects are disposed in finally blocks,
 * so a failed assertion still releases them.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using IDVisorTouch;
using Xunit;

namespace ObnoBex.Tests
{
    /// <summary>
    /// The program's own callers of the SQL Server Compact stand-in, each on a fresh database.
    /// </summary>
    public class DatabaseTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own database and none
        /// depends on another's rows. Static values held by GlobalAppSettings are not reset here,
        /// which is why the settings tests overwrite in-memory values themselves.
        /// </summary>
        public DatabaseTests()
        {
            TestDb.Create();
        }

        /// <summary>A row from column name and value pairs; other columns keep their defaults.</summary>
        static void Insert(string table, params object[] columnValues)
        {
            // Walks the arguments in pairs. For ("Tag", "code", "T1", "message", "first") it
            // builds names [code, message], marks [@p0, @p1] and values [T1, first], giving INSERT
            // INTO Tag (code,message) VALUES (@p0,@p1). A trailing odd argument has no pair and is
            // dropped by the i + 1 bound.
            List<string> names = new List<string>(), marks = new List<string>();
            for (int i = 0; i + 1 < columnValues.Length; i += 2)
            {
                names.Add((string)columnValues[i]);
                marks.Add("@p" + (i / 2));
            }
            object[] values = new object[names.Count];
            // Values sit at the odd argument positions, so value i is argument 2i+1, which lines
            // up with mark @pi.
            for (int i = 0; i < values.Length; i++) values[i] = columnValues[2 * i + 1];
            TestDb.Exec("INSERT INTO " + table + " (" + string.Join(",", names) + ") VALUES (" + string.Join(",", marks) + ")", values);
        }

        /// <summary>
        /// The cast needs the scalar to come back as a long, as the 8L and 65000L assertions also
        /// expect of integers from TestDb.Scalar. A null result would throw here.
        /// </summary>
        static long Count(string sql, params object[] values)
        {
            return (long)TestDb.Scalar(sql, values);
        }

        /// <summary>Runs a caller that reports its errors in a message box, and fails on any box.</summary>
        static void NoMessageBox(Action action)
        {
            // Dialogs.Answer replies to each box with OK and returns the texts it saw, so an empty
            // result means the action raised none.
            Assert.Empty(Dialogs.Answer(DialogResult.OK, action));
        }

        // ---- GlobalAppSettings -------------------------------------------------------------

        [Fact]
        public void SettingsLoadInsertsDefaultsOnceAndReadsThemBack()
        {
            // On this new database Load finds no row, inserts the defaults and returns true. The
            // single row and its three checked columns show the insert happened exactly once.
            NoMessageBox(() => Assert.True(GlobalAppSettings.Load()));
            Assert.Equal(1L, Count("SELECT COUNT(*) FROM GlobalAppSettings"));
            Assert.Equal(8L, TestDb.Scalar("SELECT HospitalID FROM GlobalAppSettings"));
            Assert.Equal("20140829", TestDb.Scalar("SELECT Area FROM GlobalAppSettings"));
            Assert.Equal(65000L, TestDb.Scalar("SELECT TimerPeriod FROM GlobalAppSettings"));

            // Other values in memory, so that the second Load has to read the row.
            GlobalAppSettings.SetHospitalID(0);
            GlobalAppSettings.SetArea("x");
            GlobalAppSettings.SetTimerPeriod(1);
            // This Load must take its values from the stored row rather than insert again. The
            // getters therefore return the stored defaults, and the row count stays at 1.
            NoMessageBox(() => Assert.True(GlobalAppSettings.Load()));
            Assert.Equal(8, GlobalAppSettings.GetHospitalID());
            Assert.Equal("20140829", GlobalAppSettings.GetArea());
            Assert.Equal(65000, GlobalAppSettings.GetTimerPeriod());
            Assert.Equal("08", GlobalAppSettings.GetAplDir());
            Assert.Equal(1L, Count("SELECT COUNT(*) FROM GlobalAppSettings"));
        }

        [Fact]
        public void SettingsSavePersistsTheMinInterval()
        {
            // As on a new database: no earlier Load has read column 2 into memory.
            GlobalAppSettings.SetCounDispNo(null);
            // Load on the new database inserts the default row, so the Save below has to update
            // that row rather than add a second one.
            NoMessageBox(() => Assert.True(GlobalAppSettings.Load()));
            GlobalAppSettings.SetMinInterval(37);
            // Save is passed as a method group, so NoMessageBox runs it and fails if it shows an
            // error box.
            NoMessageBox(GlobalAppSettings.Save);
            Assert.Equal(37L, TestDb.Scalar("SELECT MinInterval FROM GlobalAppSettings"));
            // With CounDispNo null in memory, the saved column reads back as an empty string.
            Assert.Equal("", TestDb.Scalar("SELECT CounDispNo FROM GlobalAppSettings"));
            Assert.Equal(1L, Count("SELECT COUNT(*) FROM GlobalAppSettings"));

            // Zeroing the in-memory value first means the 37 read below can only come from the
            // saved row. HospitalID 8 shows that the earlier defaults survived the Save.
            GlobalAppSettings.SetMinInterval(0);
            NoMessageBox(() => Assert.True(GlobalAppSettings.Load()));
            Assert.Equal(37, GlobalAppSettings.GetMinInterval());
            Assert.Equal(8, GlobalAppSettings.GetHospitalID());

            // Initialize puts the defaults back into the one row.
            NoMessageBox(GlobalAppSettings.Initialize);
            // Reading the column directly shows that the reset reached the stored row, not only
            // memory.
            Assert.Equal(0L, TestDb.Scalar("SELECT MinInterval FROM GlobalAppSettings"));
        }

        // ---- DBSize.Delete24Hours ----------------------------------------------------------

        static void Scan(string station, DateTime at)
        {
            // The station goes into RecSerialNum and the scan time into RecRelID. In these tests
            // the station value is what ties a ScanStatus row to the Scans row with the same
            // AFPID.
            Insert("ScanStatus", "RecSerialNum", station, "RecRelID", at);
        }

        static long ScanCount(string station)
        {
            // Returns -1 when no Scans row exists, so a removed row can be told apart from one
            // kept with a count of 0.
            object count = TestDb.Scalar("SELECT ScanCount FROM Scans WHERE AFPID = @p0", station);
            return count == null ? -1 : (long)count;
        }

        [Fact]
        public void Delete24HoursRemovesOlderScansAndLowersOrRemovesTheirScansRows()
        {
            // Traced: A loses its 3-day and 2-day scans (3 to 1). B, C and D each lose their only
            // scan. E keeps its 2-hour-old scan. That gives 5 deleted and 2 ScanStatus rows left.
            DateTime now = DateTime.Now;
            // A: three scans, two of them old: its count goes down by two.
            TestDb.InsertCustomer("Scans", "A", "ScanCount", 3);
            Scan("A", now.AddDays(-3));
            Scan("A", now.AddHours(-1));
            Scan("A", now.AddDays(-2));
            // B: its last scan is old and it has no tag: the Scans row goes.
            TestDb.InsertCustomer("Scans", "B", "ScanCount", 1);
            Scan("B", now.AddDays(-5));
            // C: count 1 but a live tag: the Scans row stays as it is.
            TestDb.InsertCustomer("Scans", "C", "ScanCount", 1, "TagCode", "T1", "TagExpiration", now.AddDays(30));
            Scan("C", now.AddDays(-4));
            // D: count 0 and its tag has run out: the Scans row goes.
            TestDb.InsertCustomer("Scans", "D", "ScanCount", 0, "TagCode", "T2", "TagExpiration", now.AddDays(-1));
            Scan("D", now.AddDays(-6));
            // E: only a recent scan: untouched.
            TestDb.InsertCustomer("Scans", "E", "ScanCount", 2);
            Scan("E", now.AddHours(-2));

            int deleted = 0;
            // deleted is assigned inside the lambda because NoMessageBox takes an Action. It
            // receives the method's return value, the number of ScanStatus rows removed.
            NoMessageBox(() => deleted = DBSize.Delete24Hours(TestDb.ConnectionString));

            Assert.Equal(5, deleted);
            Assert.Equal(2L, Count("SELECT COUNT(*) FROM ScanStatus"));
            // No remaining scan is older than 3 hours, so every row past the 24-hour cutoff went
            // and only the 1-hour and 2-hour scans remain.
            Assert.Equal(0L, Count("SELECT COUNT(*) FROM ScanStatus WHERE RecRelID < @p0", now.AddHours(-3)));
            Assert.Equal(1L, Count("SELECT COUNT(*) FROM ScanStatus WHERE RecSerialNum = 'A'"));
            Assert.Equal(1L, Count("SELECT COUNT(*) FROM ScanStatus WHERE RecSerialNum = 'E'"));
            Assert.Equal(1L, ScanCount("A"));
            Assert.Equal(-1L, ScanCount("B"));
            // C keeps count 1 even though its only scan was deleted: a live tag leaves its row
            // unchanged, while D's expired tag does not keep its row.
            Assert.Equal(1L, ScanCount("C"));
            Assert.Equal(-1L, ScanCount("D"));
            Assert.Equal(2L, ScanCount("E"));
        }

        [Fact]
        public void Delete24HoursKeepsAScanJustNewerThanTheCutoff()
        {
            DateTime now = DateTime.Now;
            TestDb.InsertCustomer("Scans", "N", "ScanCount", 5);
            // The two scans sit 30 seconds either side of now minus 24 hours. The margin covers
            // the time between this now and the one Delete24Hours reads, so only the older scan
            // crosses the cutoff and N's count drops from 5 to 4.
            Scan("N", now.AddHours(-24).AddSeconds(30));
            Scan("N", now.AddHours(-24).AddSeconds(-30));

            int deleted = 0;
            NoMessageBox(() => deleted = DBSize.Delete24Hours(TestDb.ConnectionString));

            Assert.Equal(1, deleted);
            Assert.Equal(1L, Count("SELECT COUNT(*) FROM ScanStatus"));
            Assert.Equal(1L, Count("SELECT COUNT(*) FROM ScanStatus WHERE RecRelID > @p0", now.AddHours(-24)));
            Assert.Equal(4L, ScanCount("N"));
        }

        // ---- TagLookup -----------------------------------------------------------------------

        [Fact]
        public void TagLookupLoadsTheCodesAndFindsAMessage()
        {
            // A fixed expiry with whole seconds lets the DateTime read back from the Tag table
            // compare equal.
            DateTime expires = new DateTime(2031, 5, 6, 7, 8, 9);
            Insert("Tag", "code", "T1", "message", "first", "expiration", expires.AddDays(-1));
            Insert("Tag", "code", "T2", "message", "second", "expiration", expires);

            // The constructor loads every Tag row at once, and numTagsLoaded reports how many it
            // loaded.
            TagLookup tags = new TagLookup(TestDb.ConnectionString);
            try
            {
                Assert.Equal(2, tags.numTagsLoaded);
                // A hit sets RecFound, tagCode and tagExpiration as side effects, so they must be
                // read after the call they belong to.
                Assert.Equal("second", tags.GetAlertMessage("T2"));
                Assert.True(tags.RecFound);
                Assert.Equal("T2", tags.tagCode);
                Assert.Equal(expires, tags.tagExpiration);

                // An unknown code returns an empty string and clears RecFound rather than
                // throwing.
                Assert.Equal("", tags.GetAlertMessage("T9"));
                Assert.False(tags.RecFound);
            }
            finally
            {
                // Dispose runs in finally, so the lookup is released even when an assertion fails.
                tags.Dispose(true);
            }
        }

        [Fact]
        public void TagLookupSkipsAnEntryWithNoMessage()
        {
            // Only code and message are given, so expiration keeps its column default.
            Insert("Tag", "code", "T1", "message", "first");
            Insert("Tag", "code", "T2", "message", "");
            Insert("Tag", "code", "T3", "message", "third");

            TagLookup tags = new TagLookup(TestDb.ConnectionString);
            try
            {
                // T2 still counts among the loaded entries, yet asking for it gives an empty
                // message with RecFound false, the same as an unknown code. T3 after it is still
                // found.
                Assert.Equal(3, tags.numTagsLoaded);
                Assert.Equal("first", tags.GetAlertMessage("T1"));
                Assert.Equal("", tags.GetAlertMessage("T2"));
                Assert.False(tags.RecFound);
                Assert.Equal("third", tags.GetAlertMessage("T3"));
            }
            finally
            {
                tags.Dispose(true);
            }
        }

        // ---- IDLookup --------------------------------------------------------------------------

        [Fact]
        public void IDLookupFindsTheLastRowAndWritesContactInfoBackToIt()
        {
            // Two rows share RecID D123CA, with OTHER between them. The second is both the later
            // insert and the later RecCreatedDate, so this test cannot tell which of the two
            // orders FindID uses.
            DateTime first = new DateTime(2024, 3, 1, 9, 0, 0), last = new DateTime(2024, 3, 2, 10, 30, 15);
            Insert("Rec", "RecID", "D123CA", "RecOptIn", "o-old", "RecPhone", "p-old", "RecEmail", "e-old", "RecCreatedDate", first);
            Insert("Rec", "RecID", "OTHER", "RecPhone", "x", "RecCreatedDate", first);
            Insert("Rec", "RecID", "D123CA", "RecOptIn", "o", "RecPhone", "p", "RecEmail", "e", "RecDeviceType", "d", "RecCreatedDate", last,
                "RecRelID", first, "RecTagID", "BA", "RecTagMessage", "Banned", "RecTagNote", "fight", "RecTagExpiration", last, "RecTestMode", first);

            IDLookup lookup = new IDLookup(TestDb.ConnectionString);
            try
            {
                // FindID counts both matching rows but loads the contact and tag fields from the
                // second one, as dtAdded equal to last shows.
                Assert.True(lookup.FindID("D123CA"));
                Assert.Equal(2, lookup.recordCount);
                Assert.Equal(last, lookup.dtAdded);
                Assert.Equal(new[] { "o", "p", "e" }, new[] { lookup.OptIn, lookup.Phone, lookup.Email });
                Assert.Equal(new[] { "BA", "Banned", "fight" }, new[] { lookup.tagCode, lookup.tagMessage, lookup.tagNote });
                Assert.Equal(last, lookup.tagExpiration);

                lookup.OptIn = "Y";
                lookup.Phone = "5551234";
                lookup.Email = "a@example.com";
                // UpdateContactInfo writes OptIn, Phone and Email from the properties into one
                // matching row only.
                Assert.True(lookup.UpdateContactInfo("D123CA"));

                // rowid is SQLite's implicit row number, so the MAX picks the last inserted D123CA
                // row. RecDeviceType still being d shows that columns not written keep their
                // values.
                string lastRow = "FROM Rec WHERE rowid = (SELECT MAX(rowid) FROM Rec WHERE RecID = 'D123CA')";
                Assert.Equal("Y|5551234|a@example.com|d", TestDb.Scalar("SELECT RecOptIn || '|' || RecPhone || '|' || RecEmail || '|' || RecDeviceType " + lastRow));
                // The first D123CA row still holds its old values and OTHER is untouched, so the
                // update was limited to one row.
                Assert.Equal(1L, Count("SELECT COUNT(*) FROM Rec WHERE RecOptIn = 'o-old' AND RecPhone = 'p-old' AND RecEmail = 'e-old'"));
                Assert.Equal("x", TestDb.Scalar("SELECT RecPhone FROM Rec WHERE RecID = 'OTHER'"));

                // Clearing the properties proves that the next FindID reads the written values
                // back from the table.
                lookup.OptIn = lookup.Phone = lookup.Email = null;
                Assert.True(lookup.FindID("D123CA"));
                Assert.Equal("Y", lookup.OptIn);
                Assert.Equal("5551234", lookup.Phone);
                Assert.Equal("a@example.com", lookup.Email);
                Assert.Equal(last, lookup.dtAdded);

                // A missing ID returns false and resets recordCount to 0. Updating it also fails
                // and adds no row, leaving the 3 inserted.
                Assert.False(lookup.FindID("NONE"));
                Assert.Equal(0, lookup.recordCount);
                Assert.False(lookup.UpdateContactInfo("NONE"));
                Assert.Equal(3L, Count("SELECT COUNT(*) FROM Rec"));
            }
            finally
            {
                lookup.Dispose(true);
            }
        }

        // ---- DBHandler and DatabaseVersion ---------------------------------------------------

        [Fact]
        public void DatabaseConnectPreparesItsCommandsAndOpensTheLookups()
        {
            // DatabaseConnect opens the connection and prepares the handler's commands and
            // lookups.
            DBHandler handler = new DBHandler();
            handler.DatabaseConnect(TestDb.ConnectionString);
            try
            {
                // The private fields are read by reflection under their exact names, so renaming
                // any of them breaks this test.
                foreach (string field in new[] { "connection", "scanInsertCommand", "customerInsertCommand", "idLookup", "custStatusLookup" })
                    Assert.NotNull(typeof(DBHandler).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(handler));
                object connection = typeof(DBHandler).GetField("connection", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(handler);
                // The connection field is cast to SqlCeConnection, so it must keep that type for
                // the state check to work.
                Assert.Equal(System.Data.ConnectionState.Open, ((System.Data.SqlServerCe.SqlCeConnection)connection).State);
            }
            finally
            {
                // DatabaseDisconnect runs in finally, so the connection closes even when a check
                // fails.
                handler.DatabaseDisconnect();
            }
        }

        [Fact]
        public void DatabaseVersionIsTheSchemasVersion()
        {
            // The version is read from the database itself. The same 01 appears as the version
            // part of backup file names in MaintenanceTests.
            Assert.Equal("01", IDVisorTouch.DatabaseVersion.GetDBVersion(TestDb.ConnectionString));
        }
    }
}
