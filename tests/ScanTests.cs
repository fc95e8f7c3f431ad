/*
 * Drives the card-scan path both end to end and piece by piece. A raw swipe passed to
 * frmMain.ProcessScan must set the status and age labels, fill the static CardSession fields and
 * append a row to the month's log file. AgeClass is checked for each status wording. RecordParser,
 * the time-gap joining in ReaderBuffMgr and CardSession.Parse on track text are called directly.
 * Results live in static members, so every assertion reads state left by the call just before it,
 * with no other scan in between.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BuffMgr;
using Cards;
using Xunit;

namespace ObnoBex.Tests
{
    public class ScanTests
    {
        /// <summary>
        /// Builds track-2 text as ";636014", the number, "=", the YYMM expiry, the birth date as
        /// yyyyMMdd and "?". For example, number "1234567", expiry "2712" and a birth of 15
        /// February 1995 give ";6360141234567=271219950215?".
        /// </summary>
        static string Track2(string number, string expiryYYMM, DateTime birth)
        {
            return ";636014" + number + "=" + expiryYYMM + birth.ToString("yyyyMMdd") + "?";
        }

        [Theory]
        [InlineData(19, 2, "FAILED ALCOHOL 21")]
        [InlineData(30, 2, "VALID")]
        [InlineData(30, -1, "ID EXPIRED")]
        public void CardSwipeShowsAgeStatusAndIsLogged(int years, int expiryYears, string status)
        {
            TestDb.Create();
            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Settings.xml"));
            // The extra 40 days keep the birthday well in the past, so the whole-year age equals
            // years and the day is never the birthday.
            DateTime birth = DateTime.Now.AddYears(-years).AddDays(-40);
            // Gives the two-digit year expiryYears from now followed by month 12. A target year
            // ending in 27 gives "2712", and a negative expiryYears gives a December already past,
            // which is expected to read ID EXPIRED.
            string expiry = ((DateTime.Now.Year + expiryYears) % 100).ToString("00") + "12";
            // A fresh unique value goes into PrtName, so the log row written by this run can be
            // picked out and its FromDevice column checked.
            string mark = "P" + Guid.NewGuid().ToString("N");
            using (frmMain form = new frmMain())
            {
                // These flags are static and are reset before the scan so values left by other
                // tests cannot carry over.
                frmMain.Msg = frmMain.tray = frmMain.FM420 = false;
                frmMain.PrtName = mark;
                // Track 1 and track 2 arrive as one ASCII byte buffer, the way a swipe is
                // delivered.
                form.ProcessScan(Encoding.ASCII.GetBytes("%CASACRAMENTO^DOE$JANE$Q^1 MAIN ST^?" + Track2("1234567", expiry, birth)));
                Assert.Equal(status, Ui.Find<Label>(form, "lblStatus").Text);
                Assert.Equal("Age: " + years, Ui.Find<Label>(form, "lblAge").Text);
            }
            // CardSession is static and is read after the form is disposed. The birth date is
            // expected split into a yyyy year and an MMdd month-day.
            Assert.Equal("1234567|CA|DOE|JANE|" + birth.ToString("yyyy|MMdd"), string.Join("|", CardSession.LicenseNumber,
                CardSession.State, CardSession.LastName, CardSession.FirstName, CardSession.BirthYear, CardSession.BirthMonthDay));
            // The log file is named by month and year, so rows from earlier runs pile up in it.
            // The row is found by the unique mark, and Single fails if that mark appears twice.
            string[] lines = File.ReadAllLines("/Log/Data/" + DateTime.Now.ToString("MMyyyy") + ".txt");
            string[] header = lines[0].Split(','), line = lines.Single(l => l.Contains(mark)).Split(',');
            // An equal field count means no value in the row added or lost a comma.
            Assert.Equal(header.Length, line.Length);
            // Columns are looked up by header name, so the check holds even if the column order
            // changes.
            Assert.Equal(new[] { "2", mark, years.ToString(), status },
                new[] { "Type", "FromDevice", "Result", "Decison" }.Select(c => line[Array.IndexOf(header, c)]));
        }

        /// <summary>
        /// Parameters are age in years, days before the birthday, expiry offset in days (null means
        /// no expiry), the two limits, the expected CheckAge result and the status. Worked cases:
        /// 17 fails both 21 and 18, so both texts are appended, each with a leading space. Limits
        /// of 0 let 16 pass. Years of -1 sends "0000" as the year, and month-day "0015" is an
        /// invalid date. Both make CheckAge false and leave the status empty.
        /// </summary>
        [Theory]
        [InlineData(30, 40, 365, 21, 18, true, " VALID")]
        [InlineData(19, 40, 365, 21, 18, true, " FAILED ALCOHOL 21")]
        [InlineData(17, 40, 365, 21, 18, true, " FAILED ALCOHOL 21 FAILED TOBACCO 18")]
        [InlineData(30, 40, 0, 21, 18, true, " VALID")]
        [InlineData(30, 40, -1, 21, 18, true, " ID EXPIRED")]
        [InlineData(28, 0, 365, 21, 18, true, " VALID BIRTHDAY")]
        [InlineData(30, 40, null, 21, 18, true, " VALID NO EXPIRATION DATE ON ID")]
        [InlineData(16, 40, 365, 0, 0, true, " VALID")]
        [InlineData(-1, 40, null, 21, 18, false, "")]
        [InlineData(30, 40, null, 21, 18, false, "", "0015")]
        public void AgeClassStatus(int years, int daysBefore, int? expiryDays, int alcohol, int tobacco, bool hasAge, string status, string dobMMDD = null)
        {
            DateTime birth = DateTime.Now.AddYears(-years).AddDays(-daysBefore);
            // Expiry is sent as yyyyMMdd, or as an empty string when there is none. An offset of 0
            // expires today and is still expected to be VALID.
            string expiry = expiryDays.HasValue ? DateTime.Now.AddDays(expiryDays.Value).ToString("yyyyMMdd") : "";
            AgeClass age = new AgeClass(alcohol, tobacco);
            Assert.Equal(hasAge, age.CheckAge(dobMMDD ?? birth.ToString("MMdd"), years < 0 ? "0000" : birth.ToString("yyyy"), expiry));
            // Which calculation runs depends on whether an expiry was given. With an expiry the
            // result is expected true only when it is already past. Without one the result is
            // expected to match CheckAge.
            bool result = expiryDays.HasValue ? age.CalculateAgeStatusWDayExpiration() : age.CalculateAgeStatusWhenNoExpiration();
            Assert.Equal(expiryDays.HasValue ? expiryDays < 0 : hasAge, result);
            // Age_Year is expected to be 0 whenever CheckAge fails.
            Assert.Equal(hasAge ? years : 0, age.Age_Year);
            Assert.Equal(status, age.SwipeStatus);
        }

        [Fact]
        public void EncodedRecordWithALongTailIsRejected()
        {
            byte[] marker = { 0x40, 0x0A, 0x1C, 0x0D, 0x41, 0x4E, 0x53, 0x49, 0x20, 0x36, 0x33, 0x36, 0x30, 0x33, 0x35 };
            // The fixed marker bytes are followed by "1030" and 250 'A' characters. For this input
            // ParseRecord is expected to return 2048.
            byte[] data = marker.Concat(Encoding.ASCII.GetBytes("1030" + new string('A', 250))).ToArray();
            Assert.Equal(2048, RecordParsing.RecordParser.ParseRecord(data));
        }

        [Theory]
        [InlineData(880, true)]
        [InlineData(930, false)]
        public void ReaderDataWithinGapIsJoined(int gap, bool joined)
        {
            // The first chunk is stamped 5000 ms ahead and the second gap ms ahead. The data
            // expects 880 to join both chunks and 930 to keep only the second, so the cutoff lies
            // between them.
            ReaderBuffMgr.ScanBuilder("abc", Environment.TickCount + 5000);
            ReaderBuffMgr.ScanBuilder("def", Environment.TickCount + gap);
            Assert.Equal(joined ? "abcdef" : "def", ReaderBuffMgr.StrBuffASCII);

            ReaderBuffMgr.DataBuilder(new byte[] { 1, 2, 3 }, Environment.TickCount + 5000);
            ReaderBuffMgr.DataBuilder(new byte[] { 4, 5 }, Environment.TickCount + gap);
            byte[] expected = joined ? new byte[] { 1, 2, 3, 4, 5 } : new byte[] { 4, 5 };
            // Only the first PrevLng bytes are compared, because RawBytes may hold more than the
            // data just built.
            Assert.Equal(expected, ReaderBuffMgr.RawBytes.Take(ReaderBuffMgr.PrevLng));
        }

        const string Track1 = "%CASACRAMENTO^DOE$JANE$Q^1 MAIN ST$APT 2^?";
        /// <summary>
        /// The trailing "2" is the sex field, which the first parse case expects to read as F.
        /// </summary>
        const string Track3 = "%01" + "94103      " + "C " + "          " + "    " + "2?"; // versions, postal code, class, restrictions, endorsements, sex

        /// <summary>
        /// Cases cover several rules. "$" in the address becomes a space. "$$JR" gives an empty
        /// middle name and the suffix JR. Digits after the birth date are appended to the number
        /// ("123456" + "1234"). Expiry month 12 ends the month (20271231), 88 and 99 with a
        /// February birth give 20270228, and 77 gives no date. A bad birth digit returns false with
        /// all track-2 fields empty. Track 2 alone parses with empty track-1 fields.
        /// </summary>
        [Theory]
        [InlineData(Track1 + ";6360141234567=271219950215?" + Track3, true,
            "CA|SACRAMENTO|DOE|JANE|Q||1 MAIN ST APT 2|1234567|1995|0215|20271231|94103|F")]
        [InlineData("%CASACRAMENTO^DOE$JOHN$$JR^1 MAIN ST^?;636014123456=2788199502151234=?", true,
            "CA|SACRAMENTO|DOE|JOHN||JR|1 MAIN ST|1234561234|1995|0215|20270228||")]
        [InlineData(Track1 + ";6360141234567=279919960229?", true,
            "CA|SACRAMENTO|DOE|JANE|Q||1 MAIN ST APT 2|1234567|1996|0229|20270228||")]
        [InlineData(Track1 + ";6360141234567=287719950215?", true,
            "CA|SACRAMENTO|DOE|JANE|Q||1 MAIN ST APT 2|1234567|1995|0215|||")]
        [InlineData(Track1 + Track3, false, "CA|SACRAMENTO|DOE|JANE|Q||1 MAIN ST APT 2|||||94103|F")]
        [InlineData(Track1 + ";6360141234567=2712199X0215?", false, "CA|SACRAMENTO|DOE|JANE|Q||1 MAIN ST APT 2||||||")]
        [InlineData(";6360141234567=271219950215?", false, "|||||||1234567|1995|0215|20271231||")]
        public void CardTracksAreParsed(string text, bool ok, string fields)
        {
            // Parse returns success and fills the static CardSession fields that are read straight
            // after.
            Assert.Equal(ok, CardSession.Parse(text));
            Assert.Equal(fields, string.Join("|", CardSession.State, CardSession.City, CardSession.LastName, CardSession.FirstName,
                CardSession.MiddleName, CardSession.NameSuffix, CardSession.Address, CardSession.LicenseNumber, CardSession.BirthYear,
                CardSession.BirthMonthDay, CardSession.ExpirationDate, CardSession.ZipCode, CardSession.Sex));
        }
    }
}
