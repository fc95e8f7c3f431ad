using System;
using System.Data.SqlServerCe;

namespace ObnoBex
{
    /// <summary>
    /// Holds one open connection and one prepared query on ALL_CUST filtered by AFPID (licence
    /// number + state). FindID loads the customer's status from the last row with that key and
    /// leaves it open; the Increment and Update methods write that row back, each stamping the
    /// time and scanner columns that go with it.
    /// </summary>
    public class CustStatusLookup
    {
        private bool disposed = false;
        private SqlCeConnection conn;
        private SqlCeCommand cmd;
        private SqlCeResultSet rs;

        #region public properties

        public bool RecFound { get; set; }
        public int visitCount { get; set; }
        public DateTime dtLastScan { get; set; }
        public string tagCode { get; set; }
        public string tagMessage { get; set; }
        public string tagNote { get; set; }
        public DateTime tagExpiration { get; set; }
        public string OptIn { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public string Address { get; set; }
        public string ZipCode { get; set; }
        public string DocExpDate { get; set; }

        #endregion
        #region constructor

        public CustStatusLookup(string connectionString)
        {
            conn = new SqlCeConnection(connectionString);
            conn.Open();
            cmd = conn.CreateCommand();
            cmd.CommandType = System.Data.CommandType.Text;
            // Columns are read and written by position in ALL_CUST's layout.
            cmd.CommandText = "select * from ALL_CUST where AFPID=@searcharg";
            cmd.Parameters.Add(@"searcharg", System.Data.SqlDbType.NVarChar, 35);
            cmd.Prepare();
        }

        #endregion
        #region find stuff

        /// <summary>
        /// Opens the key's rows updatable and points at the last one; RecFound tells whether there
        /// is one.
        /// </summary>
        private bool OpenRow(string strSearchArg)
        {
            CloseResultSet();
            cmd.Parameters[@"searcharg"].Value = strSearchArg;
            rs = cmd.ExecuteResultSet(ResultSetOptions.Updatable | ResultSetOptions.Scrollable);
            RecFound = rs.HasRows && rs.ReadLast();
            return RecFound;
        }

        public bool FindID(string strSearchArg)
        {
            try
            {
                if (OpenRow(strSearchArg))
                {
                    Address = rs.GetString(5);
                    ZipCode = rs.GetString(9);
                    DocExpDate = rs.GetString(12);
                    OptIn = rs.GetString(14);
                    Phone = rs.GetString(15);
                    Email = rs.GetString(16);
                    tagCode = rs.GetString(19);
                    tagMessage = rs.GetString(20);
                    tagNote = rs.GetString(21);
                    tagExpiration = rs.GetDateTime(23);
                    visitCount = rs.GetInt32(26);
                    dtLastScan = rs.GetDateTime(28);
                }
            }
            catch (Exception e)
            {
                throw new Exception("CustStatusLookup: FindID Query exception: " + e.Message);
            }
            return RecFound;
        }

        /// <summary>
        /// Writes the changes set on the current row, with the time and scanner of this change in
        /// the given columns. Nothing is written when no row was found. The Update methods that take
        /// a key open its row again but keep the values FindID loaded.
        /// </summary>
        private bool Stamp(string scannerNr, int timeColumn, int scannerColumn)
        {
            if (!RecFound)
            {
                return false;
            }
            rs.SetDateTime(timeColumn, DateTime.Now);
            rs.SetString(scannerColumn, scannerNr);
            rs.SetDateTime(33, DateTime.Now);
            rs.SetString(34, scannerNr);
            rs.Update();
            return true;
        }

        /// <summary>
        /// dtLastScan keeps the time FindID loaded, so the caller can still measure the passback
        /// window from the scan before this one.
        /// </summary>
        public bool IncrementScanCount(string scannerNr)
        {
            if (RecFound)
            {
                rs.SetInt32(29, rs.GetInt32(29) + 1);
            }
            return Stamp(scannerNr, 28, 30);
        }

        public bool IncrementVisitCount(string scannerNr)
        {
            if (RecFound)
            {
                visitCount = rs.GetInt32(26) + 1;
                rs.SetInt32(26, visitCount);
            }
            return Stamp(scannerNr, 27, 30);
        }

        public bool UpdateAddress(string strSearchArg, string lastName, string firstName, string middleName, string address, string city, string scannerNr)
        {
            if (OpenRow(strSearchArg))
            {
                rs.SetString(1, lastName);
                rs.SetString(2, firstName);
                rs.SetString(3, middleName);
                rs.SetString(5, address);
                rs.SetString(7, city);
                Address = address;
            }
            return Stamp(scannerNr, 31, 32);
        }

        public bool UpdateZipCode(string strSearchArg, string zipCode, string sex, string scannerNr)
        {
            if (OpenRow(strSearchArg))
            {
                rs.SetString(9, zipCode);
                rs.SetString(13, sex);
                ZipCode = zipCode;
            }
            return Stamp(scannerNr, 31, 32);
        }

        public bool UpdateAllCard(string strSearchArg, string lastName, string firstName, string middleName, string nameSuffix, string address, string city, string state, string zipCode, string licenseNumber, string birthDate, string expirationDate, string sex, string scannerNr)
        {
            if (OpenRow(strSearchArg))
            {
                string[] values = { lastName, firstName, middleName, nameSuffix, address };
                for (int i = 0; i < values.Length; i++)
                {
                    rs.SetString(i + 1, values[i]);
                }
                values = new string[] { city, state, zipCode, licenseNumber, birthDate, expirationDate, sex };
                for (int i = 0; i < values.Length; i++)
                {
                    rs.SetString(i + 7, values[i]);
                }
                Address = address;
                ZipCode = zipCode;
                DocExpDate = expirationDate;
            }
            return Stamp(scannerNr, 31, 32);
        }

        /// <summary>
        /// Writes the current OptIn, Phone and Email properties to the row FindID found.
        /// </summary>
        public bool UpdateContactInfo(string scannerNr)
        {
            if (RecFound)
            {
                rs.SetString(14, OptIn);
                rs.SetString(15, Phone);
                rs.SetString(16, Email);
            }
            return Stamp(scannerNr, 31, 32);
        }

        public bool UpdateTag(string tagCode, string tagMessage, string tagNote, DateTime tagExpiration, string scannerNr)
        {
            if (RecFound)
            {
                this.tagCode = tagCode;
                this.tagMessage = tagMessage;
                this.tagNote = tagNote;
                this.tagExpiration = tagExpiration;
                rs.SetString(19, tagCode);
                rs.SetString(20, tagMessage);
                rs.SetString(21, tagNote);
                rs.SetDateTime(23, tagExpiration);
                rs.SetDateTime(25, DateTime.Now);
            }
            return Stamp(scannerNr, 22, 24);
        }

        /// <summary>
        /// A cleared tag is stored already expired.
        /// </summary>
        public bool ClearTag(string scannerNr)
        {
            return UpdateTag("", "", "", DateTime.Now, scannerNr);
        }

        public void CloseResultSet()
        {
            if (rs != null)
            {
                rs.Close();
                rs.Dispose();
                rs = null;
            }
        }

        #endregion
        #region implement disposable interface

        public void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    CloseResultSet();
                    cmd.Dispose();
                    conn.Dispose();
                }
                disposed = true;
            }
        }
        #endregion
    }
}
