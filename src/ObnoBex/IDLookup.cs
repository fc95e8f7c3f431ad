using System;
using System.Text;
using System.Data.SqlServerCe;
using System.Data;

namespace ObnoBex
{
    /// <summary>
    /// Holds one open connection and one prepared query on Rec filtered by RecID. The three
    /// Find/Update methods each close rs and replace it with a new result set.
    /// </summary>
    public class IDLookup
    {
        private bool disposed = false;
        private SqlCeConnection conn;
        private SqlCeCommand cmd;
        private SqlCeResultSet rs;

        #region public properties

        private DateTime _dtAdded;
        public DateTime dtAdded
        {
            get { return _dtAdded; }
            set { _dtAdded = value; }
        }

        private int _recordCount;
        public int recordCount
        {
            get { return _recordCount; }
            set { _recordCount = value; }
        }

        private string _tagCode;
        public string tagCode
        {
            get { return _tagCode; }
            set { _tagCode = value; }
        }

        private string _tagMessage;
        public string tagMessage
        {
            get { return _tagMessage; }
            set { _tagMessage = value; }
        }

        private string _tagNote;
        public string tagNote
        {
            get { return _tagNote; }
            set { _tagNote = value; }
        }

        private DateTime _tagExpiration;
        public DateTime tagExpiration
        {
            get { return _tagExpiration; }
            set { _tagExpiration = value; }
        }

        private string _OptIn;
        private string _Phone;
        private string _Email;

        public string OptIn
        {
            // Contact fields are locked on this instance because UpdateContactInfo reads them into
            // the row. That way another thread cannot change them while the row is being written.
            get { lock (this) { return _OptIn; } }
            set { lock (this) { _OptIn = value; } }
        }

        public string Email
        {
            get { lock (this) { return _Email; } }
            set { lock (this) { _Email = value; } }
        }

        public string Phone
        {
            get { lock (this) { return _Phone; } }
            set { lock (this) { _Phone = value; } }
        }

        #endregion
        #region constructor

        public IDLookup(string connectionString)
        {
            conn = new SqlCeConnection(connectionString);
            conn.Open();
            cmd = conn.CreateCommand();
            cmd.CommandType = System.Data.CommandType.Text;
            // Column order matters: all the reads and writes below use numeric ordinals into this
            // list, so adding or moving a column shifts every index.
            cmd.CommandText = "select RecSerialNum,RecSource,RecDateFlipped,RecDateRecorded," +
                    "RecPastCounter,RecTriggerCounter,RecTriggerType,RecID,RecType,RecFacility,RecComment," +
                    "RecTempUnit,RecOptIn,RecPhone,RecEmail,RecDeviceType,RecDeviceSerNum,RecReset,RecDeviceConfig," +
                    "RecConfigByteCount,RecConfigCRC,RecCreatedDate,RecUploadedDate,RecRelID,RecTagID,[RecTagMessage],[RecTagNote],[RecTagExpiration],[RecTestMode] from Rec where RecID=@searcharg";
            // Parameter width is 35 characters, and it matches RecID in the WHERE clause.
            cmd.Parameters.Add(@"searcharg", System.Data.SqlDbType.NVarChar, 35);
            cmd.Prepare();
        }

        #endregion
        #region find stuff

        /// <summary>
        /// When several rows share the ID, values come from the last row in the result set. The
        /// result set stays open afterwards, and GetResultSet and CloseResultSet work on it.
        /// </summary>
        public bool FindID(string strSearchArg)
        {
            bool rc = false;
            this.recordCount = 0;
            cmd.Parameters[@"searcharg"].Value = strSearchArg;
            try
            {
                // A result set left over from an earlier call is closed before it is replaced.
                CloseResultSet();
                rs = cmd.ExecuteResultSet(ResultSetOptions.Scrollable);
                if (rs.HasRows)
                {
                    rc = true;
                    this.recordCount = rs.GetList().Count;
                    if (this.recordCount > 0)
                    {
                        // make sure the result set is pointing at the last record
                        rs.ReadLast();
                    }
                    // Ordinal 21 is RecCreatedDate in the select list, 24 to 27 are RecTagID
                    // through RecTagExpiration, and 12 to 14 are RecOptIn, RecPhone and RecEmail.
                    dtAdded = rs.GetDateTime(21);
                    tagCode = rs.GetString(24);
                    tagMessage = rs.GetString(25);
                    tagNote = rs.GetString(26);
                    tagExpiration = rs.GetDateTime(27);
                    OptIn = rs.GetString(12);
                    Phone = rs.GetString(13);
                    Email = rs.GetString(14);
                }
            }
            catch (Exception e)
            {
                throw new Exception("IDLookup: FindID Query exception: " + e.Message);
            }
            return rc;
        }

        /// <summary>
        /// The parameters hide the same-named properties, so the tag properties on this object are
        /// not changed. Only the database row is written.
        /// </summary>
        public bool UpdateTagInfo(string strSearchArg, string tagCode, string tagMessage, string tagNote, DateTime tagExpiration)
        {
            bool rc = false;

            cmd.Parameters[@"searcharg"].Value = strSearchArg;
            try
            {
                // Updatable is required for the SetXxx calls and Update on the current row. If no
                // row has the ID, nothing is written and the method returns false.
                CloseResultSet();
                rs = cmd.ExecuteResultSet(ResultSetOptions.Updatable | ResultSetOptions.Scrollable);
                if (rs.HasRows)
                {
                    rc = true;
                    this.recordCount = rs.GetList().Count;
                    if (this.recordCount > 0)
                    {
                        // make sure the result set is pointing at the last record
                        rs.ReadLast();
                    }
                    // These write to ordinals 24 to 27, the same positions FindID reads as tag
                    // data.
                    rs.SetString(24, tagCode);
                    rs.SetString(25, tagMessage);
                    rs.SetString(26, tagNote);
                    rs.SetDateTime(27, tagExpiration);
                    rs.Update();
                }
            }
            catch (Exception e)
            {
                throw new Exception("IDLookup: UpdateTagInfo Query exception: " + e.Message);
            }
            return rc;
        }

        /// <summary>
        /// Writes the current OptIn, Phone and Email properties to the last row with this ID. Set
        /// them before calling this method.
        /// </summary>
        public bool UpdateContactInfo(string strSearchArg)
        {
            bool rc = false;

            cmd.Parameters[@"searcharg"].Value = strSearchArg;
            try
            {
                CloseResultSet();
                rs = cmd.ExecuteResultSet(ResultSetOptions.Updatable | ResultSetOptions.Scrollable);
                if (rs.HasRows)
                {
                    rc = true;
                    this.recordCount = rs.GetList().Count;
                    if (this.recordCount > 0)
                    {
                        // make sure the result set is pointing at the last record
                        rs.ReadLast();
                    }
                    // Ordinals 12 to 14 are the same positions FindID reads into these properties,
                    // so a value read and then written back lands in the same column.
                    rs.SetString(12, OptIn);
                    rs.SetString(13, Phone);
                    rs.SetString(14, Email);
                    rs.Update();
                }
            }
            catch (Exception e)
            {
                throw new Exception("IDLookup: UpdateContactInfo Query exception: " + e.Message);
            }
            return rc;
        }

        /// <summary>
        /// Returns the result set left by the most recent find or update, which may be null or
        /// already closed. The caller must not use it after Dispose.
        /// </summary>
        public SqlCeResultSet GetResultSet()
        {
            return rs;
        }

        /// <summary>
        /// Closes and disposes rs but leaves the field set, so a later Dispose disposes the same
        /// object a second time.
        /// </summary>
        public void CloseResultSet()
        {
            if (rs != null)
            {
                rs.Close();
                rs.Dispose();
            }
        }

        #endregion
        #region implement disposable interface

        public void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!this.disposed)
            {
                // If disposing equals true, dispose all managed 
                // and unmanaged resources.
                if (disposing)
                {
                    if (rs != null)
                    {
                        rs.Dispose();
                    }
                    cmd.Dispose();
                    conn.Dispose();
                }

                // Note disposing has been done.
                disposed = true;
            }
        }
        #endregion
    }
}
