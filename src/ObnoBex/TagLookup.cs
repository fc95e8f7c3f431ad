/*
 * Loads every row of the Tag table into the AlertCodes array when the object is built, and answers
 * code lookups either by rescanning the table with FindTag or by searching that array with
 * GetAlertMessage. Both lookups set RecFound and, on a match, copy the matched code, message and
 * expiration into tagCode, tagMessage and tagExpiration, so those properties describe the most
 * recent match. The connection and the TableDirect command are opened once in the constructor and
 * shared by every method until Dispose releases them.
 */
using System;
using System.Data.SqlServerCe;
using System.Text;

namespace ObnoBex
{
    public class TagLookup
    {
        private bool disposed = false;
        private SqlCeConnection conn;
        private SqlCeCommand cmd;
        private SqlCeDataReader dr;
        /// <summary>
        /// Holds one TagRec per row read by LoadAlertCodes, in table order. Its length equals
        /// numTagsLoaded after a successful load.
        /// </summary>
        public TagRec[] AlertCodes;
        #region public properties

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

        private DateTime _tagExpiration;
        public DateTime tagExpiration
        {
            get { return _tagExpiration; }
            set { _tagExpiration = value; }
        }

        private bool _recFound;
        public bool RecFound
        {
            get { return _recFound; }
            set { _recFound = value; }
        }

        private int _numtagsloaded;
        public int numTagsLoaded
        {
            get { return _numtagsloaded; }
            set { _numtagsloaded = value; }
        }

        #endregion
        #region constructor

        public TagLookup(string connectionString)
        {
            conn = new SqlCeConnection(connectionString);
            conn.Open();
            cmd = conn.CreateCommand();
            // With TableDirect the command text is a table name, so each execution returns the
            // whole Tag table with no filter. This is why FindTag has to compare rows itself.
            cmd.CommandType = System.Data.CommandType.TableDirect;
            cmd.CommandText = "Tag";
            try
            {
                LoadAlertCodes();
            }
            catch
            {
                // The caller never receives the object when loading fails, so the connection
                // opened above is released here before the exception is passed on.
                Dispose(true);
                throw;
            }
        }

        #endregion
        #region find stuff

        /// <summary>
        /// Reads the table from the start on every call and stops at the first row whose column 0
        /// equals the argument. When nothing matches, only RecFound is reset and the tag properties
        /// keep their earlier values.
        /// </summary>
        public bool FindTag(string strSearchArg)
        {
            bool rc = false;
            RecFound = false;
            try
            {
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    // String == compares ordinally, so case must match exactly. If column 0 holds
                    // a null, GetString throws and the error is rethrown wrapped.
                    if (dr.GetString(0) == strSearchArg)
                    {
                        rc = true;
                        RecFound = true;
                        tagCode = dr.GetString(0);
                        tagMessage = dr.GetString(1);
                        tagExpiration = dr.GetDateTime(2);
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception("Tag: Query exception: " + e.Message);
            }
            finally
            {
                // The reader is closed here even after the break or an exception, so the shared
                // command can be executed again.
                if (dr != null)
                {
                    dr.Close();
                    dr.Dispose();
                }
            }
            return rc;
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
                    // The connection is closed before the command is disposed. The disposed flag
                    // makes a second call do nothing.
                    conn.Close();
                    cmd.Dispose();
                }

                // Note disposing has been done.
                disposed = true;
            }
        }
        #endregion
        #region pre load all alert codes

        /// <summary>
        /// Sizes the array from the row count, then advances the result set once per slot. For
        /// example, with 3 rows GetList().Count gives 3, so a 3-slot array is created and Read runs
        /// 3 times, filling slots 0 to 2 from columns 0, 1 and 2.
        /// </summary>
        public int LoadAlertCodes()
        {
            int rc = 0;
            int i;
            SqlCeResultSet rs = null;
            try
            {
                rs = cmd.ExecuteResultSet(ResultSetOptions.Updatable | ResultSetOptions.Scrollable);
                rc = rs.GetList().Count;
                this.AlertCodes = new TagRec[rc];
                for (i = 0; i < rc; i++)
                {
                    rs.Read();
                    this.AlertCodes[i] = new TagRec(
                        rs.GetString(0),
                        rs.GetString(1),
                        rs.GetDateTime(2));
                }
                numTagsLoaded = rc;
            }
            catch (Exception e)
            {
                throw new Exception("Tag: Query exception: " + e.Message);
            }
            finally
            {
                if (rs != null)
                {
                    rs.Close();
                    rs.Dispose();
                }
            }
            return rc;
        }

        // lookup in memory alert info
        public string GetAlertMessage(string strSearchCode)
        {
            bool rc = false;
            this.RecFound = false;
            int i;
            // Searches only the in-memory array, not the database. It returns the matched message,
            // or an empty string with RecFound false when no entry matches. Because entries with
            // an empty code are skipped, searching for an empty string always returns an empty
            // string.
            for (i = 0; i < this.AlertCodes.Length; i++)
            {
                // An entry with an empty code or message is skipped.
                if ((this.AlertCodes[i].Code == "") ||
                    (this.AlertCodes[i].Message == ""))
                {
                    continue;
                }
                if (this.AlertCodes[i].Code == strSearchCode)
                {
                    rc = true;
                    this.RecFound = true;
                    tagCode = this.AlertCodes[i].Code;
                    tagMessage = this.AlertCodes[i].Message;
                    tagExpiration = this.AlertCodes[i].Expiration;
                    break;
                }
            }
            if (rc)
            {
                return tagMessage;
            }
            return "";
        }
        #endregion
        #region TagRec class

        /// <summary>
        /// Holds one Tag row. The constructor arguments follow column order: column 0 is the code,
        /// 1 the message and 2 the expiration.
        /// </summary>
        public class TagRec
        {
            private string _Code;
            public string Code
            {
                get { return _Code; }
                set { _Code = value; }
            }
            private string _Message;
            public string Message
            {
                get { return _Message; }
                set { _Message = value; }
            }
            private DateTime _Expiration;
            public DateTime Expiration
            {
                get { return _Expiration; }
                set { _Expiration = value; }
            }
            public TagRec(string code, string message, DateTime expiration)
            {
                Code = code;
                Message = message;
                Expiration = expiration;
            }
        }
        #endregion
    }
}
