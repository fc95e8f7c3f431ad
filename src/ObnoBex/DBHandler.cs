/*
 * Records identity-document scans in a SQL Server Compact database and reads them back for
 * tagging, contact updates and CSV export. DatabaseConnect must run first. It opens the shared
 * connection, prepares the two reusable insert commands and creates the two lookup helpers that
 * every other method relies on. SaveToDatabase is the main path: it throttles calls, finds or
 * inserts the customer status row, writes one scan row from the parser that scantype selects, and
 * gathers same-day earlier scans and an optional tag form. The query and export methods build
 * one-off commands on the same connection, and DatabaseDisconnect releases everything in reverse
 * order of creation.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using ObnoBex.Properties;

namespace ObnoBex
{
    /// <summary>
    /// Public methods that search a customer first call FindID on custStatusLookup and then read or
    /// write that object's fields. The lookup therefore acts as a shared cursor, and its fields
    /// always describe the most recent FindID or the values InsertCustomerStatus seeded.
    /// </summary>
    public class DBHandler
    {
        /// <summary>
        /// Searched by the licence-plus-state id during the passback check, and updated alongside
        /// custStatusLookup for contact and tag changes. It is created in DatabaseConnect from the
        /// connection string, not from this class's connection.
        /// </summary>
        private IDLookup idLookup;
        /// <summary>
        /// Per-customer status record. After FindID, its fields hold the visit count, last scan
        /// time, tag data and contact data that this class reads and assigns directly.
        /// </summary>
        private CustStatusLookup custStatusLookup;
        /// <summary>
        /// Opened in DatabaseConnect. The two prepared insert commands and every query and export
        /// command are created from it.
        /// </summary>
        private System.Data.SqlServerCe.SqlCeConnection connection = null;
        /// <summary>
        /// Prepared once and reused for every scan. Only parameter values change between
        /// executions, so any value not reassigned keeps what the previous call set.
        /// </summary>
        private System.Data.SqlServerCe.SqlCeCommand scanInsertCommand = null;
        /// <summary>
        /// Prepared once and executed by InsertCustomerStatus only when FindID finds no status row
        /// for the scanned id.
        /// </summary>
        private System.Data.SqlServerCe.SqlCeCommand customerInsertCommand = null;
        /// <summary>
        /// Time of the last accepted save, starting at construction. SaveToDatabase skips all its
        /// work while less than minSaveInterval has passed since it.
        /// </summary>
        private DateTime lastSaveTime;
        private TimeSpan minSaveInterval;
        /// <summary>
        /// Form built by the most recent SaveToDatabase when the customer carries an unexpired tag.
        /// It is reset to null at the start of every call, including throttled ones.
        /// </summary>
        private frmTagMessage tagMessageForm = null;

        /// <summary>
        /// Read after SaveToDatabase returns. A null value means the last call built no tag form.
        /// </summary>
        public frmTagMessage TagMessageForm
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.tagMessageForm; }
        }

        /// <summary>
        /// Returns up to ten same-day scans of this id, but only when passback checking is on and
        /// the last scan is inside the passback window; otherwise it returns null. A scantype of 2
        /// reads fields from Cards.CardSession and 1 reads from RecordParsing.RecordParser. EXP is
        /// the presented expiry text and scanPassbackTime is in hours.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ScanRec[] SaveToDatabase(int scantype, string licenseNumber, string state, string DLlast, 
            string scannerNr, double scanPassbackTime, string EXP, string passbackEnable, string swipeStatus, 
            int ageYear)
        {
            ScanRec[] earlierScans = null;
            ScanRec[] sameDayScans = null;
            // The customer key is the licence number followed by the state. Both insert methods
            // store this same concatenation as their first parameter, so searches and inserts
            // agree.
            string id = licenseNumber + state;
            // Tag and found state are cleared before anything else, so nothing from the previous
            // customer reaches this call's insert or tag check. These lines sit outside the try,
            // so calling before DatabaseConnect throws a null reference that is not wrapped.
            this.custStatusLookup.tagCode = "";
            this.custStatusLookup.tagNote = "";
            this.custStatusLookup.RecFound = false;
            this.tagMessageForm = null;
            try
            {
                // Scans closer than two seconds to the last accepted one are ignored entirely:
                // nothing is written and null is returned. Example: after a save accepted at 10.0
                // s, a call at 11.5 s is skipped because 1.5 s is not greater than 2 s. A call at
                // 12.5 s runs and becomes the new reference time.
                if (DateTime.Now - this.lastSaveTime > this.minSaveInterval)
                {
                    this.lastSaveTime = DateTime.Now;
                    // A found status row is updated in place. Otherwise a new row is inserted and
                    // its first values are seeded in memory.
                    if (this.custStatusLookup.FindID(id))
                    {
                        // The gap is measured before the increments, so it reflects the previous
                        // scan's time as FindID loaded it.
                        System.TimeSpan tsPass = DateTime.Now - this.custStatusLookup.dtLastScan;
                        this.custStatusLookup.IncrementScanCount(scannerNr);
                        // Every scan raises the scan count, but a visit is counted only when the
                        // gap exceeds the passback window or no visit was recorded yet. Example
                        // with scanPassbackTime 4: a previous scan 5 h ago counts a new visit,
                        // while one 1 h ago raises only the scan count.
                        if (tsPass > System.TimeSpan.FromHours(scanPassbackTime) || (this.custStatusLookup.visitCount == 0))
                        {
                            this.custStatusLookup.IncrementVisitCount(scannerNr);
                        }
                        // Card reads can fill in an address or zip code on a stored row that lacks
                        // them. Only empty stored values are written here; existing ones are left
                        // as they are.
                        if (scantype == 2)
                        {
                            if ((Cards.CardSession.Address.Length > 0) && (this.custStatusLookup.Address.Length == 0))
                            {
                                this.custStatusLookup.UpdateAddress(id, Cards.CardSession.LastName, Cards.CardSession.FirstName, Cards.CardSession.MiddleName, Cards.CardSession.Address, Cards.CardSession.City, scannerNr);
                            }
                            if ((Cards.CardSession.ZipCode.Length > 0) && (this.custStatusLookup.ZipCode.Length == 0))
                            {
                                this.custStatusLookup.UpdateZipCode(id, Cards.CardSession.ZipCode, Cards.CardSession.Sex, scannerNr);
                            }
                        }
                        // Only a ten-character expiry string triggers the comparison. DocExpDate
                        // is read as year in characters 0-3, month in 4-5 and day in 6-7, then
                        // rebuilt as MM, separator entry 2478, DD, separator, YYYY. Both parses
                        // use the current culture and throw on text they cannot read; the outer
                        // catch wraps that error.
                        if (EXP.Length == 10)
                        {
                            DateTime Exp = DateTime.Parse(EXP);
                            string str = this.custStatusLookup.DocExpDate.Substring(4, 2) + Localization.StringTable.GetString(2478) + this.custStatusLookup.DocExpDate.Substring(6, 2) + Localization.StringTable.GetString(2478) + this.custStatusLookup.DocExpDate.Substring(0, 4);
                            DateTime dt = DateTime.Parse(str);
                            // Only a strictly later presented expiry replaces the whole stored
                            // identity, using the parser that matches scantype. An equal or
                            // earlier expiry leaves the row unchanged.
                            if (DateTime.Compare(Exp, dt) > 0)
                            {
                                if (scantype == 2)
                                {
                                    this.custStatusLookup.UpdateAllCard(id, Cards.CardSession.LastName, Cards.CardSession.FirstName, Cards.CardSession.MiddleName, Cards.CardSession.NameSuffix, Cards.CardSession.Address, Cards.CardSession.City, Cards.CardSession.State, Cards.CardSession.ZipCode, Cards.CardSession.LicenseNumber, Cards.CardSession.BirthYear + Cards.CardSession.BirthMonthDay, Cards.CardSession.ExpirationDate, Cards.CardSession.Sex, scannerNr);
                                }
                                if (scantype == 1)
                                {
                                    // Where card reads pass BirthYear plus BirthMonthDay, this
                                    // parser passes SecondLine plus FirstLine, the same pairing
                                    // both insert methods use.
                                    this.custStatusLookup.UpdateAllCard(id, RecordParsing.RecordParser.LastName, RecordParsing.RecordParser.FirstName, RecordParsing.RecordParser.MiddleName, RecordParsing.RecordParser.NameSuffix, RecordParsing.RecordParser.Address, RecordParsing.RecordParser.City, RecordParsing.RecordParser.State, RecordParsing.RecordParser.ZipCode, RecordParsing.RecordParser.LicenseNumber, RecordParsing.RecordParser.SecondLine + RecordParsing.RecordParser.FirstLine, RecordParsing.RecordParser.ExpirationDate, RecordParsing.RecordParser.Gender, scannerNr);
                                }
                            }
                        }
                    }
                    else
                    {
                        // A new customer gets a status row, and visitCount is set to 1 with blank
                        // tag fields in memory. InsertCustomerStatus does not assign RecFound.
                        this.InsertCustomerStatus(scantype, scannerNr);
                    }
                    // The scan row is written for new and existing customers alike, after the
                    // status work. It therefore carries the tag fields that FindID loaded or that
                    // InsertCustomerStatus blanked.
                    this.InsertScanRecord(scantype, swipeStatus, ageYear);
                    // frmMain receives visitCount as the steps above left it.
                    frmMain.VisitCount = this.custStatusLookup.visitCount;
                    // The passback lookup runs only when passbackEnable exactly equals string
                    // entry 2484, with case taken into account.
                    if (passbackEnable == Localization.StringTable.GetString(2484))
                    {
                        if (this.custStatusLookup.RecFound)
                        {
                            TimeSpan tsbPass2 = DateTime.Now - this.custStatusLookup.dtLastScan;
                            // dtLastScan is read again here, after the increments and the scan
                            // insert. The earlier-scan list is built only while this gap is inside
                            // the passback window.
                            if (tsbPass2 < System.TimeSpan.FromHours(scanPassbackTime))
                            {
                                if (this.idLookup.FindID(id))
                                {
                                    // Rows come from idLookup's result set. Column 23 is read as
                                    // the scan time, and columns 11 and 10 as the two strings
                                    // passed to ScanRec.
                                    System.Data.SqlServerCe.SqlCeResultSet rsResults = this.idLookup.GetResultSet();
                                    if (rsResults.HasRows)
                                    {
                                        // GetList().Count sizes the array and bounds the loop.
                                        // Read then steps forward through the same rows that many
                                        // times.
                                        int count = rsResults.GetList().Count;
                                        sameDayScans = new ScanRec[count];
                                        int sameDayCount = 0;
                                        for (int i = 0; i < count; i++)
                                        {
                                            rsResults.Read();
                                            DateTime date = rsResults.GetDateTime(23);
                                            // Only scans dated the same calendar day as this save
                                            // are kept, numbered 1, 2, 3 and so on in result-set
                                            // order. sameDayScans is sized for all rows, so it may be
                                            // only partly filled.
                                            if (date.Date == this.lastSaveTime.Date)
                                            {
                                                // Each ScanRec gets the running number, the scan's
                                                // long time and short date in the current culture,
                                                // then the strings from columns 11 and 10 in that
                                                // order.
                                                sameDayScans[sameDayCount] = new ScanRec(sameDayCount + 1, date.ToLongTimeString(), date.ToShortDateString(), rsResults.GetString(11), rsResults.GetString(10));
                                                sameDayCount++;
                                            }
                                        }
                                        // At most ten same-day scans are returned, taking the
                                        // first ten in result-set order. Example: 14 matching rows
                                        // give an array of 10 numbered 1 to 10, while 3 matching
                                        // rows give an array of 3.
                                        if (sameDayCount > 10)
                                        {
                                            sameDayCount = 10;
                                        }
                                        // The returned array has exactly the filled length,
                                        // dropping the spare slots of sameDayScans.
                                        earlierScans = new ScanRec[sameDayCount];
                                        for (int j = 0; j < sameDayCount; j++)
                                        {
                                            if (sameDayScans[j] != null)
                                            {
                                                earlierScans[j] = sameDayScans[j];
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // A tag form is built only when tagging is enabled in frmMain, the customer
                    // row was found, it has a tag code, and the tag expires after now. An expired
                    // tag is still copied into the scan row by InsertScanRecord but produces no
                    // form.
                    if (frmMain.TagEnabled && this.custStatusLookup.RecFound)
                    {
                        if (((this.custStatusLookup.tagCode != "") && (this.custStatusLookup.tagExpiration > DateTime.Now)))
                        {
                            // The form is only constructed here. Callers reach it through
                            // TagMessageForm.
                            tagMessageForm = new frmTagMessage(this.custStatusLookup.tagMessage, this.custStatusLookup.tagNote);
                        }
                    }
                }
            }
            catch (Exception exception1)
            {
                // Only the message text survives, after the entry 2492 prefix. The original
                // exception is not attached as inner, so its type and stack are lost at this
                // level.
                throw new Exception(Localization.StringTable.GetString(2492) + exception1.Message);
            }
            finally
            {
                // Result sets opened by FindID on either lookup are closed on every exit:
                // throttled calls, normal returns and thrown errors.
                if (this.custStatusLookup != null)
                {
                    this.custStatusLookup.CloseResultSet();
                }
                if (this.idLookup != null)
                {
                    this.idLookup.CloseResultSet();
                }
            }
            return earlierScans;
        }

        /// <summary>
        /// Must be called before any other method. The connection is opened first because both
        /// prepared commands are created from it. If a step fails, the fields assigned before it
        /// stay set, and the error is rethrown with the entry 2526 prefix plus the original
        /// message.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DatabaseConnect(string connectionString)
        {
            try
            {
                this.connection = new System.Data.SqlServerCe.SqlCeConnection(connectionString);
                this.connection.Open();
                this.PrepareScanInsertCommand();
                this.PrepareCustomerInsertCommand();
                this.idLookup = new IDLookup(connectionString);
                this.custStatusLookup = new CustStatusLookup(connectionString);
            }
            catch (Exception exception1)
            {
                throw new Exception(Localization.StringTable.GetString(2526) + exception1.Message);
            }
        }

        /// <summary>
        /// Disposes the lookups, then the two prepared commands, then closes the connection. Each
        /// step runs only for a non-null field, so a call without a prior connect does nothing. The
        /// fields are not reset to null, so a later DatabaseConnect simply replaces them. A failure
        /// stops the remaining steps and is rethrown with the entry 2586 prefix.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DatabaseDisconnect()
        {
            try
            {
                if (this.idLookup != null)
                {
                    this.idLookup.Dispose(true);
                }
                if (this.custStatusLookup != null)
                {
                    this.custStatusLookup.Dispose(true);
                }
                if (this.scanInsertCommand != null)
                {
                    this.scanInsertCommand.Dispose();
                }
                if (this.customerInsertCommand != null)
                {
                    this.customerInsertCommand.Dispose();
                }
                if (this.connection != null)
                {
                    this.connection.Close();
                }
            }
            catch (Exception exception1)
            {
                throw new Exception(Localization.StringTable.GetString(2586) + exception1.Message);
            }
        }

        /// <summary>
        /// Declares the 29 parameters of the scan insert with their types and maximum lengths, then
        /// prepares the statement once. InsertScanRecord looks these parameters up through the same
        /// string-table entries, so each entry used in both places must stay identical.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PrepareScanInsertCommand()
        {
            this.scanInsertCommand = this.connection.CreateCommand();
            this.scanInsertCommand.CommandType = System.Data.CommandType.Text;
            this.scanInsertCommand.CommandText = Localization.StringTable.GetString(2646);
            this.scanInsertCommand.Parameters.Add(Localization.StringTable.GetString(3742), System.Data.SqlDbType.NVarChar, 35);
            this.scanInsertCommand.Parameters.Add(Localization.StringTable.GetString(3768), System.Data.SqlDbType.NVarChar, 40);
            this.scanInsertCommand.Parameters.Add(Localization.StringTable.GetString(3792), System.Data.SqlDbType.NVarChar, 40);
            this.scanInsertCommand.Parameters.Add(Localization.StringTable.GetString(3810), System.Data.SqlDbType.NVarChar, 40);
            this.scanInsertCommand.Parameters.Add(Localization.StringTable.GetString(3832), System.Data.SqlDbType.NVarChar, 40);
            this.scanInsertCommand.Parameters.Add(Localization.StringTable.GetString(3848), System.Data.SqlDbType.NVarChar, 80);
            this.scanInsertCommand.Parameters.Add(Localization.StringTable.GetString(3870), System.Data.SqlDbType.NVarChar, 40);
            this.scanInsertCommand.Parameters.Add(Localization.StringTable.GetString(3892), System.Data.SqlDbType.NVarChar, 25);
            this.scanInsertCommand.Parameters.Add(Localization.StringTable.GetString(3906), System.Data.SqlDbType.NVarChar, 5);
            this.scanInsertCommand.Parameters.Add(Localization.StringTable.GetString(3922), System.Data.SqlDbType.NVarChar, 12);
            this.scanInsertCommand.Parameters.Add(Localization.StringTable.GetString(3934), System.Data.SqlDbType.NVarChar, 25);
            this.scanInsertCommand.Parameters.Add(Localization.StringTable.GetString(3956), System.Data.SqlDbType.NVarChar, 8);
            this.scanInsertCommand.Parameters.Add(Localization.StringTable.GetString(3968), System.Data.SqlDbType.NVarChar, 8);
            this.scanInsertCommand.Parameters.Add(Localization.StringTable.GetString(3994), System.Data.SqlDbType.NVarChar, 1);
            this.scanInsertCommand.Parameters.Add(Localization.StringTable.GetString(4010), System.Data.SqlDbType.NVarChar, 16);
            this.scanInsertCommand.Parameters.Add(Localization.StringTable.GetString(4026), System.Data.SqlDbType.NVarChar, 40);
            this.scanInsertCommand.Parameters.Add(Localization.StringTable.GetString(4042), System.Data.SqlDbType.NVarChar, 6);
            this.scanInsertCommand.Parameters.Add(Localization.StringTable.GetString(4062), System.Data.SqlDbType.NVarChar, 12);
            this.scanInsertCommand.Parameters.Add(Localization.StringTable.GetString(4094), System.Data.SqlDbType.NVarChar, 5);
            this.scanInsertCommand.Parameters.Add(Localization.StringTable.GetString(4126), System.Data.SqlDbType.NVarChar, 1);
            this.scanInsertCommand.Parameters.Add(Localization.StringTable.GetString(4138), System.Data.SqlDbType.NVarChar, 6);
            this.scanInsertCommand.Parameters.Add(Localization.StringTable.GetString(4156), System.Data.SqlDbType.NVarChar, 12);
            this.scanInsertCommand.Parameters.Add(Localization.StringTable.GetString(4180), System.Data.SqlDbType.NVarChar, 12);
            this.scanInsertCommand.Parameters.Add(Localization.StringTable.GetString(4202), System.Data.SqlDbType.DateTime);
            this.scanInsertCommand.Parameters.Add(Localization.StringTable.GetString(4222), System.Data.SqlDbType.NVarChar, 40);
            this.scanInsertCommand.Parameters.Add(Localization.StringTable.GetString(4248), System.Data.SqlDbType.NVarChar, 2);
            this.scanInsertCommand.Parameters.Add(Localization.StringTable.GetString(4268), System.Data.SqlDbType.NVarChar, 40);
            this.scanInsertCommand.Parameters.Add(Localization.StringTable.GetString(4294), System.Data.SqlDbType.NVarChar, 40);
            this.scanInsertCommand.Parameters.Add(Localization.StringTable.GetString(4314), System.Data.SqlDbType.DateTime);
            this.scanInsertCommand.Prepare();
        }

        /// <summary>
        /// Sets every parameter of the prepared scan insert from the parser chosen by scantype,
        /// then executes it once. Only 1 and 2 fill the document fields; with any other value the
        /// command runs with the previous insert's values. SQL Compact errors and other errors are
        /// rethrown under entries 4364 and 4420, with the original attached as inner exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InsertScanRecord(int scantype, string swipeStatus, int ageYear)
        {
            try
            {
                // Combined status text: swipeStatus, the separator from entry 4346, then the age.
                // For example, swipeStatus A with ageYear 21 gives A, separator, 21.
                string str1 = swipeStatus + Localization.StringTable.GetString(4346) + ageYear.ToString();
                if (scantype == 1)
                {
                    // The first parameter is the customer key, licence number followed by state,
                    // in the same form SaveToDatabase searches by.
                    this.scanInsertCommand.Parameters[Localization.StringTable.GetString(3742)].Value = RecordParsing.RecordParser.LicenseNumber + RecordParsing.RecordParser.State;
                    this.scanInsertCommand.Parameters[Localization.StringTable.GetString(3768)].Value = RecordParsing.RecordParser.LastName;
                    this.scanInsertCommand.Parameters[Localization.StringTable.GetString(3792)].Value = RecordParsing.RecordParser.FirstName;
                    this.scanInsertCommand.Parameters[Localization.StringTable.GetString(3810)].Value = RecordParsing.RecordParser.MiddleName;
                    this.scanInsertCommand.Parameters[Localization.StringTable.GetString(3832)].Value = RecordParsing.RecordParser.NameSuffix;
                    this.scanInsertCommand.Parameters[Localization.StringTable.GetString(3848)].Value = RecordParsing.RecordParser.Address;
                    // Parameters 3870, 3994, 4010 and 4026 are written empty for both scan types.
                    this.scanInsertCommand.Parameters[Localization.StringTable.GetString(3870)].Value = "";
                    this.scanInsertCommand.Parameters[Localization.StringTable.GetString(3892)].Value = RecordParsing.RecordParser.City;
                    this.scanInsertCommand.Parameters[Localization.StringTable.GetString(3906)].Value = RecordParsing.RecordParser.State;
                    this.scanInsertCommand.Parameters[Localization.StringTable.GetString(3922)].Value = RecordParsing.RecordParser.ZipCode;
                    this.scanInsertCommand.Parameters[Localization.StringTable.GetString(3934)].Value = RecordParsing.RecordParser.LicenseNumber;
                    // This parser fills the shared parameter 3956 with SecondLine followed by
                    // FirstLine. Card reads put BirthYear plus BirthMonthDay there instead.
                    this.scanInsertCommand.Parameters[Localization.StringTable.GetString(3956)].Value = RecordParsing.RecordParser.SecondLine + RecordParsing.RecordParser.FirstLine;
                    this.scanInsertCommand.Parameters[Localization.StringTable.GetString(3968)].Value = RecordParsing.RecordParser.ExpirationDate;
                    this.scanInsertCommand.Parameters[Localization.StringTable.GetString(3994)].Value = "";
                    this.scanInsertCommand.Parameters[Localization.StringTable.GetString(4010)].Value = "";
                    this.scanInsertCommand.Parameters[Localization.StringTable.GetString(4026)].Value = "";
                    this.scanInsertCommand.Parameters[Localization.StringTable.GetString(4042)].Value = RecordParsing.RecordParser.CountryCode;
                    this.scanInsertCommand.Parameters[Localization.StringTable.GetString(4062)].Value = RecordParsing.RecordParser.CheckValue;
                    this.scanInsertCommand.Parameters[Localization.StringTable.GetString(4094)].Value = RecordParsing.RecordParser.ReferenceCode;
                    this.scanInsertCommand.Parameters[Localization.StringTable.GetString(4126)].Value = RecordParsing.RecordParser.Gender;
                    this.scanInsertCommand.Parameters[Localization.StringTable.GetString(4138)].Value = RecordParsing.RecordParser.IssueDate;
                    this.scanInsertCommand.Parameters[Localization.StringTable.GetString(4156)].Value = RecordParsing.RecordParser.PersonalNumber;
                    this.scanInsertCommand.Parameters[Localization.StringTable.GetString(4180)].Value = RecordParsing.RecordParser.ValidUntil;
                    // The scan time is read from the clock here, not from lastSaveTime, so it can
                    // differ slightly from the time SaveToDatabase compared against.
                    this.scanInsertCommand.Parameters[Localization.StringTable.GetString(4202)].Value = DateTime.Now;
                    this.scanInsertCommand.Parameters[Localization.StringTable.GetString(4222)].Value = str1;
                    // Tag data is copied when the customer was found with a non-empty tag code,
                    // whether or not the tag has expired. Otherwise the three tag texts are blank
                    // and the expiration is set to now.
                    if ((this.custStatusLookup.tagCode != "") && this.custStatusLookup.RecFound)
                    {
                        this.scanInsertCommand.Parameters[Localization.StringTable.GetString(4248)].Value = this.custStatusLookup.tagCode;
                        this.scanInsertCommand.Parameters[Localization.StringTable.GetString(4268)].Value = this.custStatusLookup.tagMessage;
                        this.scanInsertCommand.Parameters[Localization.StringTable.GetString(4294)].Value = this.custStatusLookup.tagNote;
                        this.scanInsertCommand.Parameters[Localization.StringTable.GetString(4314)].Value = this.custStatusLookup.tagExpiration;
                    }
                    else
                    {
                        this.scanInsertCommand.Parameters[Localization.StringTable.GetString(4248)].Value = "";
                        this.scanInsertCommand.Parameters[Localization.StringTable.GetString(4268)].Value = "";
                        this.scanInsertCommand.Parameters[Localization.StringTable.GetString(4294)].Value = "";
                        this.scanInsertCommand.Parameters[Localization.StringTable.GetString(4314)].Value = DateTime.Now;
                    }
                }
                if (scantype == 2)
                {
                    // The card branch mirrors the parser branch field for field. Gender comes from
                    // Sex, and the birth field from BirthYear plus BirthMonthDay.
                    this.scanInsertCommand.Parameters[Localization.StringTable.GetString(3742)].Value = Cards.CardSession.LicenseNumber + Cards.CardSession.State;
                    this.scanInsertCommand.Parameters[Localization.StringTable.GetString(3768)].Value = Cards.CardSession.LastName;
                    this.scanInsertCommand.Parameters[Localization.StringTable.GetString(3792)].Value = Cards.CardSession.FirstName;
                    this.scanInsertCommand.Parameters[Localization.StringTable.GetString(3810)].Value = Cards.CardSession.MiddleName;
                    this.scanInsertCommand.Parameters[Localization.StringTable.GetString(3832)].Value = Cards.CardSession.NameSuffix;
                    this.scanInsertCommand.Parameters[Localization.StringTable.GetString(3848)].Value = Cards.CardSession.Address;
                    this.scanInsertCommand.Parameters[Localization.StringTable.GetString(3870)].Value = "";
                    this.scanInsertCommand.Parameters[Localization.StringTable.GetString(3892)].Value = Cards.CardSession.City;
                    this.scanInsertCommand.Parameters[Localization.StringTable.GetString(3906)].Value = Cards.CardSession.State;
                    this.scanInsertCommand.Parameters[Localization.StringTable.GetString(3922)].Value = Cards.CardSession.ZipCode;
                    this.scanInsertCommand.Parameters[Localization.StringTable.GetString(3934)].Value = Cards.CardSession.LicenseNumber;
                    this.scanInsertCommand.Parameters[Localization.StringTable.GetString(3956)].Value = Cards.CardSession.BirthYear + Cards.CardSession.BirthMonthDay;
                    this.scanInsertCommand.Parameters[Localization.StringTable.GetString(3968)].Value = Cards.CardSession.ExpirationDate;
                    this.scanInsertCommand.Parameters[Localization.StringTable.GetString(3994)].Value = "";
                    this.scanInsertCommand.Parameters[Localization.StringTable.GetString(4010)].Value = "";
                    this.scanInsertCommand.Parameters[Localization.StringTable.GetString(4026)].Value = "";
                    this.scanInsertCommand.Parameters[Localization.StringTable.GetString(4042)].Value = Cards.CardSession.CountryCode;
                    this.scanInsertCommand.Parameters[Localization.StringTable.GetString(4062)].Value = Cards.CardSession.CheckValue;
                    this.scanInsertCommand.Parameters[Localization.StringTable.GetString(4094)].Value = Cards.CardSession.ReferenceCode;
                    this.scanInsertCommand.Parameters[Localization.StringTable.GetString(4126)].Value = Cards.CardSession.Sex;
                    this.scanInsertCommand.Parameters[Localization.StringTable.GetString(4138)].Value = Cards.CardSession.IssueDate;
                    this.scanInsertCommand.Parameters[Localization.StringTable.GetString(4156)].Value = Cards.CardSession.PersonalNumber;
                    this.scanInsertCommand.Parameters[Localization.StringTable.GetString(4180)].Value = Cards.CardSession.ValidUntil;
                    this.scanInsertCommand.Parameters[Localization.StringTable.GetString(4202)].Value = DateTime.Now;
                    this.scanInsertCommand.Parameters[Localization.StringTable.GetString(4222)].Value = str1;
                    if ((this.custStatusLookup.tagCode != "") && this.custStatusLookup.RecFound)
                    {
                        this.scanInsertCommand.Parameters[Localization.StringTable.GetString(4248)].Value = this.custStatusLookup.tagCode;
                        this.scanInsertCommand.Parameters[Localization.StringTable.GetString(4268)].Value = this.custStatusLookup.tagMessage;
                        this.scanInsertCommand.Parameters[Localization.StringTable.GetString(4294)].Value = this.custStatusLookup.tagNote;
                        this.scanInsertCommand.Parameters[Localization.StringTable.GetString(4314)].Value = this.custStatusLookup.tagExpiration;
                    }
                    else
                    {
                        this.scanInsertCommand.Parameters[Localization.StringTable.GetString(4248)].Value = "";
                        this.scanInsertCommand.Parameters[Localization.StringTable.GetString(4268)].Value = "";
                        this.scanInsertCommand.Parameters[Localization.StringTable.GetString(4294)].Value = "";
                        this.scanInsertCommand.Parameters[Localization.StringTable.GetString(4314)].Value = DateTime.Now;
                    }
                }
                // Executes with the values the branches set. Nothing is cleared afterwards, so
                // these values remain on the command until the next call replaces them.
                this.scanInsertCommand.ExecuteNonQuery();
            }
            catch (System.Data.SqlServerCe.SqlCeException exception1)
            {
                throw new Exception(Localization.StringTable.GetString(4364), exception1);
            }
            catch (Exception exception2)
            {
                throw new Exception(Localization.StringTable.GetString(4420), exception2);
            }
        }

        /// <summary>
        /// Declares the 35 parameters of the status insert, then prepares it once. Several share
        /// string-table names with the scan insert. Here the expiry uses entry 5984 instead of
        /// 3968, and parameter 4268 is limited to 25 characters instead of 40.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PrepareCustomerInsertCommand()
        {
            this.customerInsertCommand = this.connection.CreateCommand();
            this.customerInsertCommand.CommandType = System.Data.CommandType.Text;
            this.customerInsertCommand.CommandText = Localization.StringTable.GetString(4464);
            this.customerInsertCommand.Parameters.Add(Localization.StringTable.GetString(3742), System.Data.SqlDbType.NVarChar, 35);
            this.customerInsertCommand.Parameters.Add(Localization.StringTable.GetString(3768), System.Data.SqlDbType.NVarChar, 40);
            this.customerInsertCommand.Parameters.Add(Localization.StringTable.GetString(3792), System.Data.SqlDbType.NVarChar, 40);
            this.customerInsertCommand.Parameters.Add(Localization.StringTable.GetString(3810), System.Data.SqlDbType.NVarChar, 40);
            this.customerInsertCommand.Parameters.Add(Localization.StringTable.GetString(3832), System.Data.SqlDbType.NVarChar, 40);
            this.customerInsertCommand.Parameters.Add(Localization.StringTable.GetString(3848), System.Data.SqlDbType.NVarChar, 80);
            this.customerInsertCommand.Parameters.Add(Localization.StringTable.GetString(3870), System.Data.SqlDbType.NVarChar, 40);
            this.customerInsertCommand.Parameters.Add(Localization.StringTable.GetString(3892), System.Data.SqlDbType.NVarChar, 25);
            this.customerInsertCommand.Parameters.Add(Localization.StringTable.GetString(3906), System.Data.SqlDbType.NVarChar, 5);
            this.customerInsertCommand.Parameters.Add(Localization.StringTable.GetString(3922), System.Data.SqlDbType.NVarChar, 12);
            this.customerInsertCommand.Parameters.Add(Localization.StringTable.GetString(3934), System.Data.SqlDbType.NVarChar, 25);
            this.customerInsertCommand.Parameters.Add(Localization.StringTable.GetString(3956), System.Data.SqlDbType.NVarChar, 8);
            this.customerInsertCommand.Parameters.Add(Localization.StringTable.GetString(5984), System.Data.SqlDbType.NVarChar, 8);
            this.customerInsertCommand.Parameters.Add(Localization.StringTable.GetString(4126), System.Data.SqlDbType.NVarChar, 1);
            this.customerInsertCommand.Parameters.Add(Localization.StringTable.GetString(3994), System.Data.SqlDbType.NVarChar, 1);
            this.customerInsertCommand.Parameters.Add(Localization.StringTable.GetString(4010), System.Data.SqlDbType.NVarChar, 16);
            this.customerInsertCommand.Parameters.Add(Localization.StringTable.GetString(4026), System.Data.SqlDbType.NVarChar, 40);
            this.customerInsertCommand.Parameters.Add(Localization.StringTable.GetString(6014), System.Data.SqlDbType.NVarChar, 16);
            this.customerInsertCommand.Parameters.Add(Localization.StringTable.GetString(6044), System.Data.SqlDbType.DateTime);
            this.customerInsertCommand.Parameters.Add(Localization.StringTable.GetString(4248), System.Data.SqlDbType.NVarChar, 2);
            this.customerInsertCommand.Parameters.Add(Localization.StringTable.GetString(4268), System.Data.SqlDbType.NVarChar, 25);
            this.customerInsertCommand.Parameters.Add(Localization.StringTable.GetString(4294), System.Data.SqlDbType.NVarChar, 40);
            this.customerInsertCommand.Parameters.Add(Localization.StringTable.GetString(6078), System.Data.SqlDbType.DateTime);
            this.customerInsertCommand.Parameters.Add(Localization.StringTable.GetString(4314), System.Data.SqlDbType.DateTime);
            this.customerInsertCommand.Parameters.Add(Localization.StringTable.GetString(6098), System.Data.SqlDbType.NVarChar, 16);
            this.customerInsertCommand.Parameters.Add(Localization.StringTable.GetString(6126), System.Data.SqlDbType.DateTime);
            this.customerInsertCommand.Parameters.Add(Localization.StringTable.GetString(6158), System.Data.SqlDbType.Int);
            this.customerInsertCommand.Parameters.Add(Localization.StringTable.GetString(6184), System.Data.SqlDbType.DateTime);
            this.customerInsertCommand.Parameters.Add(Localization.StringTable.GetString(6208), System.Data.SqlDbType.DateTime);
            this.customerInsertCommand.Parameters.Add(Localization.StringTable.GetString(6230), System.Data.SqlDbType.Int);
            this.customerInsertCommand.Parameters.Add(Localization.StringTable.GetString(6254), System.Data.SqlDbType.NVarChar, 16);
            this.customerInsertCommand.Parameters.Add(Localization.StringTable.GetString(6284), System.Data.SqlDbType.DateTime);
            this.customerInsertCommand.Parameters.Add(Localization.StringTable.GetString(6316), System.Data.SqlDbType.NVarChar, 16);
            this.customerInsertCommand.Parameters.Add(Localization.StringTable.GetString(6352), System.Data.SqlDbType.DateTime);
            this.customerInsertCommand.Parameters.Add(Localization.StringTable.GetString(6390), System.Data.SqlDbType.NVarChar, 16);
            this.customerInsertCommand.Prepare();
        }

        /// <summary>
        /// Inserts the first status row for a customer and mirrors its starting values into
        /// custStatusLookup. The rest of SaveToDatabase and InsertScanRecord then see a fresh
        /// customer: visitCount 1, last scan now, and blank tag, opt-in, phone and email.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InsertCustomerStatus(int scantype, string scannerNr)
        {
            try
            {
                if (scantype == 1)
                {
                    this.customerInsertCommand.Parameters[Localization.StringTable.GetString(3742)].Value = RecordParsing.RecordParser.LicenseNumber + RecordParsing.RecordParser.State;
                    this.customerInsertCommand.Parameters[Localization.StringTable.GetString(3768)].Value = RecordParsing.RecordParser.LastName;
                    this.customerInsertCommand.Parameters[Localization.StringTable.GetString(3792)].Value = RecordParsing.RecordParser.FirstName;
                    this.customerInsertCommand.Parameters[Localization.StringTable.GetString(3810)].Value = RecordParsing.RecordParser.MiddleName;
                    this.customerInsertCommand.Parameters[Localization.StringTable.GetString(3832)].Value = RecordParsing.RecordParser.NameSuffix;
                    this.customerInsertCommand.Parameters[Localization.StringTable.GetString(3848)].Value = RecordParsing.RecordParser.Address;
                    this.customerInsertCommand.Parameters[Localization.StringTable.GetString(3870)].Value = "";
                    this.customerInsertCommand.Parameters[Localization.StringTable.GetString(3892)].Value = RecordParsing.RecordParser.City;
                    this.customerInsertCommand.Parameters[Localization.StringTable.GetString(3906)].Value = RecordParsing.RecordParser.State;
                    this.customerInsertCommand.Parameters[Localization.StringTable.GetString(3922)].Value = RecordParsing.RecordParser.ZipCode;
                    this.customerInsertCommand.Parameters[Localization.StringTable.GetString(3934)].Value = RecordParsing.RecordParser.LicenseNumber;
                    this.customerInsertCommand.Parameters[Localization.StringTable.GetString(3956)].Value = RecordParsing.RecordParser.SecondLine + RecordParsing.RecordParser.FirstLine;
                    this.customerInsertCommand.Parameters[Localization.StringTable.GetString(5984)].Value = RecordParsing.RecordParser.ExpirationDate;
                    this.customerInsertCommand.Parameters[Localization.StringTable.GetString(4126)].Value = RecordParsing.RecordParser.Gender;
                }
                if (scantype == 2)
                {
                    this.customerInsertCommand.Parameters[Localization.StringTable.GetString(3742)].Value = Cards.CardSession.LicenseNumber + Cards.CardSession.State;
                    this.customerInsertCommand.Parameters[Localization.StringTable.GetString(3768)].Value = Cards.CardSession.LastName;
                    this.customerInsertCommand.Parameters[Localization.StringTable.GetString(3792)].Value = Cards.CardSession.FirstName;
                    this.customerInsertCommand.Parameters[Localization.StringTable.GetString(3810)].Value = Cards.CardSession.MiddleName;
                    this.customerInsertCommand.Parameters[Localization.StringTable.GetString(3832)].Value = Cards.CardSession.NameSuffix;
                    this.customerInsertCommand.Parameters[Localization.StringTable.GetString(3848)].Value = Cards.CardSession.Address;
                    this.customerInsertCommand.Parameters[Localization.StringTable.GetString(3870)].Value = "";
                    this.customerInsertCommand.Parameters[Localization.StringTable.GetString(3892)].Value = Cards.CardSession.City;
                    this.customerInsertCommand.Parameters[Localization.StringTable.GetString(3906)].Value = Cards.CardSession.State;
                    this.customerInsertCommand.Parameters[Localization.StringTable.GetString(3922)].Value = Cards.CardSession.ZipCode;
                    this.customerInsertCommand.Parameters[Localization.StringTable.GetString(3934)].Value = Cards.CardSession.LicenseNumber;
                    this.customerInsertCommand.Parameters[Localization.StringTable.GetString(3956)].Value = Cards.CardSession.BirthYear + Cards.CardSession.BirthMonthDay;
                    this.customerInsertCommand.Parameters[Localization.StringTable.GetString(5984)].Value = Cards.CardSession.ExpirationDate;
                    this.customerInsertCommand.Parameters[Localization.StringTable.GetString(4126)].Value = Cards.CardSession.Sex;
                }
                // The rest is shared by both scan types: the text fields are blank, and scannerNr
                // goes into five scanner fields. All eight date fields get now and both integer
                // counters start at 1. With a scantype other than 1 or 2, the document fields keep
                // the previous insert's values.
                this.customerInsertCommand.Parameters[Localization.StringTable.GetString(3994)].Value = "";
                this.customerInsertCommand.Parameters[Localization.StringTable.GetString(4010)].Value = "";
                this.customerInsertCommand.Parameters[Localization.StringTable.GetString(4026)].Value = "";
                this.customerInsertCommand.Parameters[Localization.StringTable.GetString(6014)].Value = scannerNr;
                this.customerInsertCommand.Parameters[Localization.StringTable.GetString(6044)].Value = DateTime.Now;
                this.customerInsertCommand.Parameters[Localization.StringTable.GetString(4248)].Value = "";
                this.customerInsertCommand.Parameters[Localization.StringTable.GetString(4268)].Value = "";
                this.customerInsertCommand.Parameters[Localization.StringTable.GetString(4294)].Value = "";
                this.customerInsertCommand.Parameters[Localization.StringTable.GetString(6078)].Value = DateTime.Now;
                this.customerInsertCommand.Parameters[Localization.StringTable.GetString(4314)].Value = DateTime.Now;
                this.customerInsertCommand.Parameters[Localization.StringTable.GetString(6098)].Value = scannerNr;
                this.customerInsertCommand.Parameters[Localization.StringTable.GetString(6126)].Value = DateTime.Now;
                this.customerInsertCommand.Parameters[Localization.StringTable.GetString(6158)].Value = 1;
                this.customerInsertCommand.Parameters[Localization.StringTable.GetString(6184)].Value = DateTime.Now;
                this.customerInsertCommand.Parameters[Localization.StringTable.GetString(6208)].Value = DateTime.Now;
                this.customerInsertCommand.Parameters[Localization.StringTable.GetString(6230)].Value = 1;
                this.customerInsertCommand.Parameters[Localization.StringTable.GetString(6254)].Value = scannerNr;
                this.customerInsertCommand.Parameters[Localization.StringTable.GetString(6284)].Value = DateTime.Now;
                this.customerInsertCommand.Parameters[Localization.StringTable.GetString(6316)].Value = scannerNr;
                this.customerInsertCommand.Parameters[Localization.StringTable.GetString(6352)].Value = DateTime.Now;
                this.customerInsertCommand.Parameters[Localization.StringTable.GetString(6390)].Value = scannerNr;
                this.customerInsertCommand.ExecuteNonQuery();
                // These in-memory assignments happen only after ExecuteNonQuery succeeds. If the
                // insert throws, the lookup keeps whatever FindID left.
                this.custStatusLookup.visitCount = 1;
                this.custStatusLookup.dtLastScan = DateTime.Now;
                this.custStatusLookup.tagCode = "";
                this.custStatusLookup.tagMessage = "";
                this.custStatusLookup.tagNote = "";
                this.custStatusLookup.OptIn = "";
                this.custStatusLookup.Phone = "";
                this.custStatusLookup.Email = "";
            }
            catch (System.Data.SqlServerCe.SqlCeException exception1)
            {
                throw new Exception(Localization.StringTable.GetString(6432), exception1);
            }
            catch (Exception exception2)
            {
                throw new Exception(Localization.StringTable.GetString(6492), exception2);
            }
        }

        /// <summary>
        /// Looks up key and copies email and phone out when a status row exists. When none exists,
        /// the ref arguments stay as passed. The result is RecFound as FindID left it, not FindID's
        /// return value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CustomerStatusExists(string key, ref string email, ref string phone)
        {
            this.custStatusLookup.FindID(key);
            if (this.custStatusLookup.RecFound)
            {
                email = this.custStatusLookup.Email;
                phone = this.custStatusLookup.Phone;
            }
            return this.custStatusLookup.RecFound;
        }

        /// <summary>
        /// Writes the same email, phone and opt-in value (entry 6540) to both lookups.
        /// custStatusLookup is first positioned with FindID and records scannerNr, while idLookup
        /// is updated by key. Each lookup's result set is closed right after its own update.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateContactInfo(string email, string phone, string key, string scannerNr)
        {
            this.custStatusLookup.FindID(key);
            this.custStatusLookup.OptIn = Localization.StringTable.GetString(6540);
            this.custStatusLookup.Email = email;
            this.custStatusLookup.Phone = phone;
            this.custStatusLookup.UpdateContactInfo(scannerNr);
            this.custStatusLookup.CloseResultSet();
            this.idLookup.OptIn = Localization.StringTable.GetString(6540);
            this.idLookup.Email = email;
            this.idLookup.Phone = phone;
            this.idLookup.UpdateContactInfo(key);
            this.idLookup.CloseResultSet();
        }

        /// <summary>
        /// Reads every row of the query in entry 6546 into a list, in result order. TagCode is
        /// always set, because Convert.ToString turns a database null into an empty string. The
        /// other four fields are set only when non-null and otherwise keep AlertCode's defaults.
        /// Columns are read by name, so the query must return all five named columns.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<AlertCode> RetrieveTags()
        {
            List<AlertCode> tags = new List<AlertCode>();
            using (System.Data.SqlServerCe.SqlCeCommand cmd = connection.CreateCommand())
            {
                cmd.CommandText = Localization.StringTable.GetString(6546);

                using (System.Data.SqlServerCe.SqlCeDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var tag = new AlertCode();
                        tag.Code = Convert.ToString(reader["TagCode"]);
                        if (!reader.IsDBNull(reader.GetOrdinal("TagMessage")))
                        {
                            tag.Message = Convert.ToString(reader["TagMessage"]);
                        }
                        if (!reader.IsDBNull(reader.GetOrdinal("TagExpiration")))
                        {
                            tag.Expiration = Convert.ToDateTime(reader["TagExpiration"]);
                        }
                        if (!reader.IsDBNull(reader.GetOrdinal("ExpirationType")))
                        {
                            tag.ExpirationType = Convert.ToString(reader["ExpirationType"]);
                        }
                        if (!reader.IsDBNull(reader.GetOrdinal("ExpirationDuration")))
                        {
                            tag.Duration = Convert.ToInt32(reader["ExpirationDuration"]);
                        }
                        tags.Add(tag);
                    }
                }
            }
            return tags;
        }

        /// <summary>
        /// Positions custStatusLookup on key, then writes code, message, note and expiration to it
        /// with scannerNr, and to idLookup by key. tag.Expiration must hold a value; reading Value
        /// on an empty one throws InvalidOperationException before either update. A failure in the
        /// second update leaves the first one applied.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateTag(string key, string scannerNr, AlertCode tag)
        {
            this.custStatusLookup.FindID(key);
            this.custStatusLookup.UpdateTag(tag.Code, tag.Message, tag.Note, tag.Expiration.Value, scannerNr);
            this.idLookup.UpdateTagInfo(key, tag.Code, tag.Message, tag.Note, tag.Expiration.Value);
        }

        /// <summary>
        /// Clears the tag on the customer status row only. Values that UpdateTag wrote through
        /// idLookup are left as they are.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ClearTag(string key, string scannerNr)
        {
            this.custStatusLookup.FindID(key);
            this.custStatusLookup.ClearTag(scannerNr);
        }

        /// <summary>
        /// Copies the tag code and note when key has a status row, turning nulls into empty
        /// strings. Otherwise the ref arguments keep their incoming values.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetTag(string key, ref string tagCode, ref string tagNote)
        {
            this.custStatusLookup.FindID(key);
            if (this.custStatusLookup.RecFound)
            {
                tagCode = this.custStatusLookup.tagCode != null ? this.custStatusLookup.tagCode : string.Empty;
                tagNote = this.custStatusLookup.tagNote != null ? this.custStatusLookup.tagNote : string.Empty;
            }
        }

        /// <summary>
        /// Fills a table from the scan query in entry 6810. The from clause and then the till
        /// clause are appended only for bounds that have values, so four query forms are possible.
        /// ExportScanDateAsCSV builds the same text and parameters, so a change here must be
        /// repeated there.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public System.Data.DataTable ScannedData(DateTime? from, DateTime? till)
        {
            System.Data.DataTable table = new System.Data.DataTable();
            using (System.Data.SqlServerCe.SqlCeCommand cmd = connection.CreateCommand())
            {
                cmd.CommandText = Localization.StringTable.GetString(6810);
                if (from.HasValue)
                {
                    cmd.CommandText += Localization.StringTable.GetString(6878);
                    cmd.Parameters.Add(Localization.StringTable.GetString(6960), System.Data.SqlDbType.DateTime).Value = from.Value;
                }
                if (till.HasValue)
                {
                    cmd.CommandText += Localization.StringTable.GetString(6974);
                    cmd.Parameters.Add(Localization.StringTable.GetString(7056), System.Data.SqlDbType.DateTime).Value = till.Value;
                }
                System.Data.SqlServerCe.SqlCeDataAdapter da = new System.Data.SqlServerCe.SqlCeDataAdapter(cmd);
                da.Fill(table);
            }
            return table;
        }

        /// <summary>
        /// Follows the ScannedData pattern over the status query in entry 7070, with clauses 7142
        /// and 7236 and the same two parameter names. ExportCustomerStatusAsCSV builds the
        /// identical command.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public System.Data.DataTable CustomerData(DateTime? from, DateTime? till)
        {
            System.Data.DataTable table = new System.Data.DataTable();
            using (System.Data.SqlServerCe.SqlCeCommand cmd = connection.CreateCommand())
            {
                cmd.CommandText = Localization.StringTable.GetString(7070);
                if (from.HasValue)
                {
                    cmd.CommandText += Localization.StringTable.GetString(7142);
                    cmd.Parameters.Add(Localization.StringTable.GetString(6960), System.Data.SqlDbType.DateTime).Value = from.Value;
                }
                if (till.HasValue)
                {
                    cmd.CommandText += Localization.StringTable.GetString(7236);
                    cmd.Parameters.Add(Localization.StringTable.GetString(7056), System.Data.SqlDbType.DateTime).Value = till.Value;
                }
                System.Data.SqlServerCe.SqlCeDataAdapter da = new System.Data.SqlServerCe.SqlCeDataAdapter(cmd);
                da.Fill(table);
            }
            return table;
        }

        /// <summary>
        /// Writes the status query result, filtered like CustomerData, to the file named by entry
        /// 7330 inside exportFolderPath, creating the folder if needed. The header and each row
        /// list columns 0 to 5 and 7 to 34, 34 fields in all, skipping column 6. Fields are joined
        /// by commas with no quoting.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ExportCustomerStatusAsCSV(string exportFolderPath, DateTime? from, DateTime? till)
        {
            char delimiter = ',';

            string dataFolderPath = exportFolderPath;
            string filePath = Path.Combine(dataFolderPath, Localization.StringTable.GetString(7330));
            if (!Directory.Exists(dataFolderPath))
            {
                Directory.CreateDirectory(dataFolderPath);
            }
            // The file is deleted and recreated empty because FileMode.OpenOrCreate below does not
            // truncate. Without this, a shorter export would keep the tail of the previous file
            // after the new text.
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
                File.Create(filePath).Close();
            }
            else
            {
                File.Create(filePath).Close();
            }

            // ASCII encoding writes any non-ASCII character as a question mark. AutoFlush pushes
            // each line out as it is written, so a failure partway leaves the rows already written
            // in the file.
            using (var sw = new StreamWriter(new FileStream(filePath, FileMode.OpenOrCreate, FileAccess.Write), Encoding.ASCII))
            {
                sw.AutoFlush = true;

                using (System.Data.SqlServerCe.SqlCeCommand cmd = connection.CreateCommand())
                {
                    cmd.CommandText = Localization.StringTable.GetString(7070);
                    if (from.HasValue)
                    {
                        cmd.CommandText += Localization.StringTable.GetString(7142);
                        cmd.Parameters.Add(Localization.StringTable.GetString(6960), System.Data.SqlDbType.DateTime).Value = from.Value;
                    }
                    if (till.HasValue)
                    {
                        cmd.CommandText += Localization.StringTable.GetString(7236);
                        cmd.Parameters.Add(Localization.StringTable.GetString(7056), System.Data.SqlDbType.DateTime).Value = till.Value;
                    }

                    using (System.Data.SqlServerCe.SqlCeDataReader dr = cmd.ExecuteReader())
                    {
                        StringBuilder sb = new StringBuilder();
                        sb.Length = 0;
                        sb.Append(dr.GetName(0) + delimiter);
                        sb.Append(dr.GetName(1) + delimiter);
                        sb.Append(dr.GetName(2) + delimiter);
                        sb.Append(dr.GetName(3) + delimiter);
                        sb.Append(dr.GetName(4) + delimiter);
                        sb.Append(dr.GetName(5) + delimiter);
                        // The header skips column 6, matching the row loop below, so headings and
                        // values stay aligned.
                        for (int i = 7; i < 34; i++)
                        {
                            sb.Append(dr.GetName(i) + delimiter);
                        }
                        sb.Append(dr.GetName(34));
                        sw.WriteLine(sb);

                        while (dr.Read())
                        {
                            sb.Length = 0;
                            // Columns 1, 2, 3 and 5 have every occurrence of string entry 7360
                            // replaced by entry 7366 before writing. Columns 0 and 4 are written
                            // exactly as read.
                            sb.Append(dr.GetString(0) + delimiter);
                            string str = dr.GetString(1);
                            str = str.Replace(Localization.StringTable.GetString(7360), Localization.StringTable.GetString(7366));
                            sb.Append(str + delimiter);
                            str = dr.GetString(2);
                            str = str.Replace(Localization.StringTable.GetString(7360), Localization.StringTable.GetString(7366));
                            sb.Append(str + delimiter);
                            str = dr.GetString(3);
                            str = str.Replace(Localization.StringTable.GetString(7360), Localization.StringTable.GetString(7366));
                            sb.Append(str + delimiter);
                            sb.Append(dr.GetString(4) + delimiter);
                            str = dr.GetString(5);
                            str = str.Replace(Localization.StringTable.GetString(7360), Localization.StringTable.GetString(7366));
                            sb.Append(str + delimiter);
                            sb.Append(dr.GetString(7) + delimiter);
                            sb.Append(dr.GetString(8) + delimiter);
                            sb.Append(dr.GetString(9) + delimiter);
                            sb.Append(dr.GetString(10) + delimiter);
                            sb.Append(dr.GetString(11) + delimiter);
                            sb.Append(dr.GetString(12) + delimiter);
                            sb.Append(dr.GetString(13) + delimiter);
                            sb.Append(dr.GetString(14) + delimiter);
                            sb.Append(dr.GetString(15) + delimiter);
                            sb.Append(dr.GetString(16) + delimiter);
                            sb.Append(dr.GetString(17) + delimiter);
                            // Each column uses a typed getter. Columns 18, 22, 23, 25, 27, 28, 31
                            // and 33 are read as dates, 26 and 29 as integers, and the rest as
                            // strings. The query must return those types, and a null in any field
                            // makes its getter throw and ends the export. Dates use the current
                            // culture's default format.
                            sb.Append(dr.GetDateTime(18).ToString() + delimiter);
                            sb.Append(dr.GetString(19) + delimiter);
                            sb.Append(dr.GetString(20) + delimiter);
                            str = dr.GetString(21);
                            // Column 21 first has every match of the pattern in entry 7372
                            // removed, then gets the same replacement as the name columns.
                            str = Regex.Replace(str, Localization.StringTable.GetString(7372), "");
                            str = str.Replace(Localization.StringTable.GetString(7360), Localization.StringTable.GetString(7366));
                            sb.Append(str + delimiter);
                            sb.Append(dr.GetDateTime(22).ToString() + delimiter);
                            sb.Append(dr.GetDateTime(23).ToString() + delimiter);
                            sb.Append(dr.GetString(24) + delimiter);
                            sb.Append(dr.GetDateTime(25).ToString() + delimiter);
                            sb.Append(dr.GetInt32(26).ToString() + delimiter);
                            sb.Append(dr.GetDateTime(27).ToString() + delimiter);
                            sb.Append(dr.GetDateTime(28).ToString() + delimiter);
                            sb.Append(dr.GetInt32(29).ToString() + delimiter);
                            sb.Append(dr.GetString(30) + delimiter);
                            sb.Append(dr.GetDateTime(31).ToString() + delimiter);
                            sb.Append(dr.GetString(32) + delimiter);
                            sb.Append(dr.GetDateTime(33).ToString() + delimiter);
                            // The last field has no trailing delimiter, matching the header's last
                            // name.
                            sb.Append((dr.GetString(34)));
                            sw.WriteLine(sb);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the scan query result, filtered like ScannedData, to the file named by entry 30,
        /// with the same folder and file handling as ExportCustomerStatusAsCSV. Each line has 23
        /// fields: chosen columns in a fixed order, with 12 placed before 11. The three fixed
        /// headings sit over the date, time and empty fields built from column 23.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ExportScanDateAsCSV(string exportFolderPath, DateTime? from, DateTime? till)
        {
            char delimiter = ',';

            string dataFolderPath = exportFolderPath;
            string filePath = Path.Combine(dataFolderPath, Localization.StringTable.GetString(30));
            if (!Directory.Exists(dataFolderPath))
            {
                Directory.CreateDirectory(dataFolderPath);
            }
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
                File.Create(filePath).Close();
            }
            else
            {
                File.Create(filePath).Close();
            }

            using (var sw = new StreamWriter(new FileStream(filePath, FileMode.OpenOrCreate, FileAccess.Write), Encoding.ASCII))
            {
                sw.AutoFlush = true;

                using (System.Data.SqlServerCe.SqlCeCommand cmd = connection.CreateCommand())
                {
                    cmd.CommandText = Localization.StringTable.GetString(6810);
                    if (from.HasValue)
                    {
                        cmd.CommandText += Localization.StringTable.GetString(6878);
                        cmd.Parameters.Add(Localization.StringTable.GetString(6960), System.Data.SqlDbType.DateTime).Value = from.Value;
                    }
                    if (till.HasValue)
                    {
                        cmd.CommandText += Localization.StringTable.GetString(6974);
                        cmd.Parameters.Add(Localization.StringTable.GetString(7056), System.Data.SqlDbType.DateTime).Value = till.Value;
                    }

                    // IndexName is set to entry 7408 on this command only; the other query and
                    // export commands leave it unset.
                    cmd.IndexName = Localization.StringTable.GetString(7408);

                    using (System.Data.SqlServerCe.SqlCeDataReader dr = cmd.ExecuteReader())
                    {
                        StringBuilder sb = new StringBuilder();
                        sb.Length = 0;
                        sb.Append(dr.GetName(1) + delimiter);
                        sb.Append(dr.GetName(2) + delimiter);
                        sb.Append(dr.GetName(3) + delimiter);
                        sb.Append(dr.GetName(4) + delimiter);
                        sb.Append(dr.GetName(5) + delimiter);
                        sb.Append(dr.GetName(7) + delimiter);
                        sb.Append(dr.GetName(8) + delimiter);
                        sb.Append(dr.GetName(9) + delimiter);
                        sb.Append(dr.GetName(10) + delimiter);
                        sb.Append(dr.GetName(12) + delimiter);
                        sb.Append(dr.GetName(11) + delimiter);
                        sb.Append(dr.GetName(19) + delimiter);
                        sb.Append(dr.GetName(24) + delimiter);
                        // These three fixed headings line up with the short date, the short time
                        // and the empty field that each row builds from column 23 and a bare
                        // delimiter.
                        sb.Append(Localization.StringTable.GetString(7434) + delimiter);
                        sb.Append(Localization.StringTable.GetString(7446) + delimiter);
                        sb.Append(Localization.StringTable.GetString(7458) + delimiter);
                        sb.Append(dr.GetName(13) + delimiter);
                        sb.Append(dr.GetName(14) + delimiter);
                        sb.Append(dr.GetName(15) + delimiter);
                        sb.Append(dr.GetName(25) + delimiter);
                        sb.Append(dr.GetName(26) + delimiter);
                        sb.Append(dr.GetName(27) + delimiter);
                        sb.Append(dr.GetName(28));
                        sw.WriteLine(sb);

                        while (dr.Read())
                        {
                            sb.Length = 0;

                            // Columns 1, 2, 3 and 5 get the same replacement of entry 7360 by
                            // entry 7366 as in the status export.
                            string str = dr.GetString(1);
                            str = str.Replace(Localization.StringTable.GetString(7360), Localization.StringTable.GetString(7366));
                            sb.Append(str + delimiter);
                            str = dr.GetString(2);
                            str = str.Replace(Localization.StringTable.GetString(7360), Localization.StringTable.GetString(7366));
                            sb.Append(str + delimiter);
                            str = dr.GetString(3);
                            str = str.Replace(Localization.StringTable.GetString(7360), Localization.StringTable.GetString(7366));
                            sb.Append(str + delimiter);
                            sb.Append(dr.GetString(4) + delimiter);
                            str = dr.GetString(5);
                            str = str.Replace(Localization.StringTable.GetString(7360), Localization.StringTable.GetString(7366));
                            sb.Append(str + delimiter);
                            sb.Append(dr.GetString(7) + delimiter);
                            sb.Append(dr.GetString(8) + delimiter);
                            sb.Append(dr.GetString(9) + delimiter);
                            sb.Append(dr.GetString(10) + delimiter);
                            sb.Append(dr.GetString(12) + delimiter);
                            sb.Append(dr.GetString(11) + delimiter);
                            sb.Append(dr.GetString(19) + delimiter);
                            // Column 24 gets a different replacement text (entry 7472) from the
                            // name columns, which use entry 7366.
                            sb.Append(dr.GetString(24).Replace(Localization.StringTable.GetString(7360), Localization.StringTable.GetString(7472)) + delimiter);
                            // Column 23 supplies two fields, its short date and its short time in
                            // the current culture. The next append adds an empty field, which
                            // keeps each row at 23 fields to match the header.
                            sb.Append(dr.GetDateTime(23).ToShortDateString() + delimiter);
                            sb.Append(dr.GetDateTime(23).ToShortTimeString() + delimiter);
                            sb.Append(delimiter);
                            sb.Append(dr.GetString(13) + delimiter);
                            sb.Append(dr.GetString(14) + delimiter);
                            sb.Append(dr.GetString(15) + delimiter);
                            sb.Append(dr.GetString(25) + delimiter);
                            sb.Append(dr.GetString(26) + delimiter);
                            // Column 27 is cleaned like column 21 of the status export: pattern
                            // 7372 is removed, then entry 7360 is replaced by 7366.
                            str = dr.GetString(27);
                            str = Regex.Replace(str, Localization.StringTable.GetString(7372), "");
                            str = str.Replace(Localization.StringTable.GetString(7360), Localization.StringTable.GetString(7366));
                            sb.Append(str + delimiter);
                            // The last field is column 28's short date, with no trailing
                            // delimiter.
                            sb.Append(dr.GetDateTime(28).ToShortDateString());
                            sw.WriteLine(sb);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// lastSaveTime starts at construction, so SaveToDatabase ignores calls made in the first
        /// two seconds. minSaveInterval is that two-second throttle, compared with a strict
        /// greater-than.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DBHandler()
        {
            this.lastSaveTime = DateTime.Now;
            this.minSaveInterval = TimeSpan.FromMilliseconds(2000);
        }
    }
}
