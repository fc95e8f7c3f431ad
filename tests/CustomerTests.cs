/*
 * Checks customer records in a fresh test database as DBHandler, IDLookup, CustStatusLookup and
 * TagDialog read and write them. The constructor builds the database before each test. Connect
 * stores the handler so Dispose can disconnect it. Col and DateCol read single ALL_CUST columns
 * for assertions. CardScan fills the static card session and calls SaveToDatabase, which the scan
 * tests then check through the row it updated. The tag dialog tests work directly against the
 * database and never connect a handler.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace ObnoBex.Tests
{
    public class CustomerTests : IDisposable
    {
        /// <summary>
        /// Used as AFPID. It is the license number "D1234567" followed by the state "FL", which is
        /// the form the scans below produce.
        /// </summary>
        const string Key = "D1234567FL";
        /// <summary>
        /// Stays null in tests that never call Connect, for example the tag dialog tests.
        /// </summary>
        DBHandler handler;

        public CustomerTests()
        {
            TestDb.Create();
        }

        public void Dispose()
        {
            if (handler != null)
            {
                handler.DatabaseDisconnect();
            }
        }

        DBHandler Connect()
        {
            handler = new DBHandler();
            handler.DatabaseConnect(TestDb.ConnectionString);
            return handler;
        }

        static object Col(string column, string key = Key)
        {
            return TestDb.Scalar("SELECT " + column + " FROM ALL_CUST WHERE AFPID=@p0", key);
        }

        static DateTime DateCol(string column)
        {
            return Convert.ToDateTime(Col(column));
        }

        /// <summary>
        /// A card scan of the customer with passback 4 hours, past the 2000 ms throttle; the save
        /// fails at its end on the hidden document-date and scan-insert strings.
        /// </summary>
        void CardScan()
        {
            Connect();
            typeof(DBHandler).GetField("lastSaveTime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(handler, DateTime.Now.AddSeconds(-3));
            Cards.CardSession.LicenseNumber = "D1234567";
            Cards.CardSession.State = "FL";
            Cards.CardSession.LastName = "DOE";
            Cards.CardSession.FirstName = "JANE";
            Cards.CardSession.MiddleName = "Q";
            Cards.CardSession.Address = "1 MAIN ST";
            Cards.CardSession.City = "MIAMI";
            Cards.CardSession.ZipCode = "33101";
            Cards.CardSession.Sex = "F";
            Assert.ThrowsAny<Exception>(() => handler.SaveToDatabase(2, "D1234567", "FL", "DOE", "S1", 4, "12/31/2030", "", "", 30));
        }

        /// <summary>
        /// Passback is 4 hours. Case (5, 1) is past passback, so the visit count goes from 1 to 2.
        /// Case (3, 1) is inside passback, so it stays 1. Case (3, 0) has no visit yet, so it
        /// counts one despite the recent scan. The scan count rises to 2 in every case.
        /// </summary>
        [Theory]
        [InlineData(5, 1, 2)]
        [InlineData(3, 1, 1)]
        [InlineData(3, 0, 1)]
        public void RepeatScanCountsScanAndVisitOnlyAfterPassbackOrWhenNoneYet(int hoursAgo, int visits, long expected)
        {
            DateTime before = DateTime.Now.AddHours(-hoursAgo);
            TestDb.InsertCustomer("ALL_CUST", Key, "LastScan", before, "LastVisit", before, "VisitCount", visits, "ScanCount", 1,
                "DocExpDate", "20251231");
            CardScan();
            Assert.Equal(2L, Col("ScanCount"));
            Assert.True(DateCol("LastScan") > DateTime.Now.AddMinutes(-1));
            Assert.Equal("S1", Col("ScannedBy"));
            Assert.Equal(expected, Col("VisitCount"));
            // LastVisit is refreshed exactly when the visit count grew. In case (3, 1) it keeps
            // the old time from 3 hours ago.
            Assert.Equal(expected > visits, DateCol("LastVisit") > DateTime.Now.AddMinutes(-1));
        }

        /// <summary>
        /// The card's "1 MAIN ST" and "33101" replace only empty stored values. A non-empty address
        /// or zip on the row is kept.
        /// </summary>
        [Theory]
        [InlineData("", "32000", "1 MAIN ST", "32000")]
        [InlineData("9 OLD RD", "", "9 OLD RD", "33101")]
        public void CardFillsOnlyEmptyAddressAndZip(string address, string zip, string expectedAddress, string expectedZip)
        {
            TestDb.InsertCustomer("ALL_CUST", Key, "VisitCount", 1, "Address", address, "Zip", zip);
            CardScan();
            Assert.Equal(expectedAddress, Col("Address"));
            Assert.Equal(expectedZip, Col("Zip"));
        }

        [Fact]
        public void ScanWithinTwoSecondsOfConnectIsDropped()
        {
            TestDb.InsertCustomer("ALL_CUST", Key, "VisitCount", 1, "ScanCount", 1);
            Connect();
            // SaveToDatabase is called right after Connect, so it falls inside the 2000 ms
            // throttle. It returns null and the stored scan count stays 1.
            Assert.Null(handler.SaveToDatabase(2, "D1234567", "FL", "DOE", "S1", 4, "", "", "", 30));
            Assert.Equal(1L, Col("ScanCount"));
        }

        [Fact]
        public void TagIsSetReadAndClearedThroughDBHandler()
        {
            TestDb.InsertCustomer("ALL_CUST", Key, "LastScan", DateTime.Now.AddHours(-5), "VisitCount", 1, "ScanCount", 1);
            // A Rec row must exist for the tag to be mirrored into it and for IDLookup to find the
            // key.
            TestDb.Exec("INSERT INTO Rec (RecID) VALUES (@p0)", Key);
            Connect();
            DateTime expires = DateTime.Now.AddDays(7);
            handler.UpdateTag(Key, "S2", new AlertCode { Code = "BA", Message = "Banned", Note = "fight", Expiration = expires });
            Assert.Equal("BA", Col("TagCode"));
            Assert.Equal("Banned", Col("TagMessage"));
            Assert.Equal("fight", Col("TagNote"));
            // The times are compared to the minute, so seconds and fractions lost or kept in the
            // stored value cannot fail the check.
            Assert.Equal(expires.ToString("yyyy-MM-dd HH:mm"), DateCol("TagExpiration").ToString("yyyy-MM-dd HH:mm"));
            Assert.Equal("S2", Col("TaggedBy"));
            IDLookup scans = new IDLookup(TestDb.ConnectionString);
            Assert.True(scans.FindID(Key));
            Assert.Equal(new[] { "BA", "Banned", "fight" }, new[] { scans.tagCode, scans.tagMessage, scans.tagNote });
            scans.Dispose(true);
            // UpdateTag also copies code, message and note into Rec's RecTag columns, shown here
            // joined with "|".
            Assert.Equal("BA|Banned|fight", TestDb.Scalar("SELECT RecTagID || '|' || RecTagMessage || '|' || RecTagNote FROM Rec WHERE RecID = @p0", Key));
            string code = "", note = "";
            handler.GetTag(Key, ref code, ref note);
            Assert.Equal(new[] { "BA", "fight" }, new[] { code, note });

            handler.ClearTag(Key, "S3");
            Assert.Equal("", Col("TagCode"));
            Assert.Equal("", Col("TagNote"));
            // Clearing empties the code and note and moves the expiration to now or earlier,
            // instead of deleting the row.
            Assert.True(DateCol("TagExpiration") <= DateTime.Now);
        }

        [Fact]
        public void TagWithoutExpirationIsRefusedBeforeWriting()
        {
            TestDb.InsertCustomer("ALL_CUST", Key);
            Connect();
            // An AlertCode with no Expiration set is rejected with InvalidOperationException, and
            // the row still holds an empty tag code.
            Assert.Throws<InvalidOperationException>(() => handler.UpdateTag(Key, "S2", new AlertCode { Code = "BA", Message = "Banned" }));
            Assert.Equal("", Col("TagCode"));
        }

        [Fact]
        public void ContactInfoIsWrittenAndFound()
        {
            TestDb.InsertCustomer("ALL_CUST", Key);
            TestDb.Exec("INSERT INTO Rec (RecID) VALUES (@p0)", Key);
            Connect();
            // The contact write goes to both ALL_CUST and Rec. Rec is checked through IDLookup,
            // ALL_CUST through the columns.
            handler.UpdateContactInfo("j@d.com", "555-0100", Key, "S1");
            // Rec is read back as the program reads it, by position through IDLookup.
            IDLookup scans = new IDLookup(TestDb.ConnectionString);
            Assert.True(scans.FindID(Key));
            Assert.Equal(new[] { "j@d.com", "555-0100" }, new[] { scans.Email, scans.Phone });
            scans.Dispose(true);
            // OptIn is set to the localized string 6540, so the expected value follows the active
            // string table.
            Assert.Equal(Localization.StringTable.GetString(6540), Col("OptIn"));
            string email = "", phone = "";
            Assert.True(handler.CustomerStatusExists(Key, ref email, ref phone));
            Assert.Equal(new[] { "j@d.com", "555-0100" }, new[] { email, phone });
            Assert.Equal("j@d.com", Col("Email"));
        }

        [Fact]
        public void KeyWithNoRowChangesNothing()
        {
            // The only row has a different key, so every call below runs against a key that
            // matches nothing.
            TestDb.InsertCustomer("ALL_CUST", "OTHERFL", "TagCode", "VIP", "Email", "o@x.com");
            CustStatusLookup lookup = new CustStatusLookup(TestDb.ConnectionString);
            Assert.False(lookup.FindID(Key));
            lookup.Dispose(true);
            Connect();
            string email = "keep@x.com", phone = "1", code = "KEEP", note = "n";
            Assert.False(handler.CustomerStatusExists(Key, ref email, ref phone));
            handler.GetTag(Key, ref code, ref note);
            // On a miss, the ref arguments come back exactly as passed in.
            Assert.Equal(new[] { "keep@x.com", "1", "KEEP", "n" }, new[] { email, phone, code, note });
            handler.UpdateTag(Key, "S2", new AlertCode { Code = "BA", Expiration = DateTime.Now.AddDays(1) });
            handler.ClearTag(Key, "S2");
            handler.UpdateContactInfo("a@b.com", "2", Key, "S2");
            // The update calls for the missing key add no row and leave the other customer's tag
            // and email unchanged.
            Assert.Equal(1L, TestDb.Scalar("SELECT COUNT(*) FROM ALL_CUST"));
            Assert.Equal("VIP", Col("TagCode", "OTHERFL"));
            Assert.Equal("o@x.com", Col("Email", "OTHERFL"));
        }

        [Fact]
        public void TagEditorFailsOnItsHiddenTagQuery()
        {
            TestDb.InsertCustomer("ALL_CUST", Key);
            Connect();
            // The test only passes if the constructor itself throws SqlCeException on this
            // database.
            Assert.Throws<System.Data.SqlServerCe.SqlCeException>(() => new frmTagEditor(Key, "S1", handler));
        }

        /// <summary>
        /// The Customer tag dialog as frmMain opens it, over two lookup tags: BA (valid a week) and
        /// OLD (expired).
        /// </summary>
        TagDialog ShowTagDialog(string currentTag, string currentNote)
        {
            TestDb.Exec("INSERT INTO tblNewBadAgeCustomer VALUES ('BA', 'Banned', @p0), ('OLD', 'Expired', @p1)", DateTime.Now.AddDays(7), DateTime.Now.AddDays(-1));
            TagDialog dialog = new TagDialog(Key, currentTag, currentNote, false, true, false);
            // The dialog must open without any message box; Answer returns an empty list of texts.
            Assert.Empty(Dialogs.Answer(DialogResult.OK, dialog.Show));
            return dialog;
        }

        [Fact]
        public void TagDialogListsTagsAndOkWritesPickedTag()
        {
            TestDb.InsertCustomer("ALL_CUST", Key);
            // The schema's own codes, which the dialog lists beside the two added here.
            long shipped = (long)TestDb.Scalar("SELECT COUNT(*) FROM tblNewBadAgeCustomer");
            // The schema already contains lookup codes, so the count checked below is that number
            // plus the two added rows.
            Assert.NotEqual(0L, shipped);
            TagDialog dialog = ShowTagDialog("BA", "fight");
            try
            {
                // tagSelects is private, so reflection reads how many tags the dialog lists.
                Assert.Equal(shipped + 2, ((Array)typeof(TagDialog).GetField("tagSelects", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog)).Length);
                // The current tag "BA" is shown by its message, "Banned", from the lookup table.
                Assert.Equal("Banned", Ui.Find<TextBox>(dialog, "tbNumber").Text);
                Assert.Empty(Dialogs.Answer(DialogResult.OK, Ui.Find<Button>(dialog, "pbOk").PerformClick));
                Assert.Equal("BA", Col("TagCode"));
                Assert.Equal("Banned", Col("TagMessage"));
                Assert.Equal("fight", Col("TagNote"));
                // The expiration comes from the lookup row for the chosen tag, not from the
                // dialog. TaggedBy comes from the static frmMain.scannerNr.
                Assert.Equal(TestDb.Scalar("SELECT expirationdate FROM tblNewBadAgeCustomer WHERE foretag='BA'"), Col("TagExpiration"));
                Assert.Equal(frmMain.scannerNr, Col("TaggedBy"));
            }
            finally
            {
                dialog.Dispose();
            }
        }

        [Fact]
        public void TagDialogRefusesExpiredTag()
        {
            TestDb.InsertCustomer("ALL_CUST", Key);
            TagDialog dialog = ShowTagDialog("OLD", "");
            try
            {
                // OLD expired a day ago, so OK shows this refusal and nothing is written.
                Assert.Equal(new[] { "Can not put a customer on hold if the hold date has already expired." },
                    Dialogs.Answer(DialogResult.OK, Ui.Find<Button>(dialog, "pbOk").PerformClick));
                Assert.Equal("", Col("TagCode"));
            }
            finally
            {
                dialog.Dispose();
            }
        }

        /// <summary>
        /// Clicking Clear always asks for confirmation. OK removes the code and note, while Cancel
        /// leaves "BA" and "fight" in place.
        /// </summary>
        [Theory]
        [InlineData(DialogResult.OK, "")]
        [InlineData(DialogResult.Cancel, "BA")]
        public void TagDialogClearRemovesTagOnlyWhenConfirmed(DialogResult answer, string expected)
        {
            TestDb.InsertCustomer("ALL_CUST", Key, "TagCode", "BA", "TagMessage", "Banned", "TagNote", "fight", "TagExpiration", DateTime.Now.AddDays(7));
            TagDialog dialog = ShowTagDialog("BA", "fight");
            try
            {
                Assert.Equal(new[] { "Do you really want to remove tag: Banned" },
                    Dialogs.Answer(answer, Ui.Find<Button>(dialog, "pbClearTag").PerformClick));
                Assert.Equal(expected, Col("TagCode"));
                Assert.Equal(expected == "" ? "" : "fight", Col("TagNote"));
            }
            finally
            {
                dialog.Dispose();
            }
        }
    }
}
