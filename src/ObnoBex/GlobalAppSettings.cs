/*
 * Keeps application-wide settings in static fields and copies them to and from single-row tables
 * in a SQL Server Compact database. GlobalAppSettings.Load reads the row of the GlobalAppSettings
 * table into the statics. When that table is empty, Load fills the statics with defaults and
 * inserts a row holding them; Initialize writes those defaults over an existing single row, and
 * Save writes the current statics back to it. The nested GlobalAdmin and SoundSettings classes
 * load their own tables with the same read-or-create pattern. The Get/Set methods touch only
 * memory, so values reach the database only through these methods, and until a Load runs the
 * getters return null strings and zero numbers.
 */
using System;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Windows;
using System.Windows.Forms;
using System.Data.SqlServerCe;
using FileManager;

namespace ObnoBex
{
    /// <summary>
    /// A static class, so there are no instances: every caller in the process shares the one set of
    /// fields below, and a Set call made anywhere is seen by every later Get.
    /// </summary>
    public static class GlobalAppSettings
    {
        #region Global Variable

        /// <summary>
        /// Takes the value of frmMain.DBConnectString when this class's static fields are
        /// initialized, so a later change there is not seen unless this public field is reassigned.
        /// Every database method here, including those of the nested classes, appends
        /// PinHandler.GetBpVal() to this string on each call.
        /// </summary>
        public static string strDbConn = frmMain.DBConnectString;       
        /// <summary>
        /// Apart from m_nHospitalID, which is set to 0 explicitly, these fields start with the
        /// language defaults (null or 0) and get real values only when Load or Initialize runs.
        /// </summary>
        static string strAplDir;
        static string m_strCounDispNo;
        static int m_nHospitalID = 0;
        static string m_strRepresentName;
        static string m_strInstitution;
        static string m_strTeller;
        static int m_nTellerDigit;
        static string m_strQueryStart;
        static int m_nPrePinCnt;
        static int m_nMinInterval;
        static int m_nMaxInterval;
        static int m_nTimerPeriod;
        static int m_nFrmBlock;
        static string m_strAddress;
        static string m_strPhoneNum;
        static string m_strArea;

        #endregion

        #region Property
        /// <summary>
        /// Each Get/Set pair below only reads or replaces one cached static. A setter does not
        /// touch the database, so a change is lost at exit unless Save runs afterwards.
        /// </summary>
        internal static string GetAplDir()
        {
            return strAplDir;
        }

        internal static void SetAplDir(string value)
        {
            strAplDir = value;
        }

        internal static string GetCounDispNo()
        {
            return m_strCounDispNo;
        }

        internal static void SetCounDispNo(string value)
        {
            m_strCounDispNo = value;
        }

        internal static int GetHospitalID()
        {
            return m_nHospitalID;
        }

        internal static void SetHospitalID(int value)
        {
            m_nHospitalID = value;
        }

        internal static string GetInstitution()
        {
            return m_strInstitution;
        }

        internal static void SetInstitution(string value)
        {
            m_strInstitution = value;
        }

        internal static string GetRepresentName()
        {
            return m_strRepresentName;
        }

        internal static void SetRepresentName(string value)
        {
            m_strRepresentName = value;
        }

        internal static string GetTeller()
        {
            return m_strTeller;
        }

        internal static void SetTeller(string value)
        {
            m_strTeller = value;
        }

        internal static int GetTellerDigit()
        {
            return m_nTellerDigit;
        }

        internal static void SetTellerDigit(int value)
        {
            m_nTellerDigit = value;
        }

        internal static string GetQueryStart()
        {
            return m_strQueryStart;
        }

        internal static void SetQueryStart(string value)
        {
            m_strQueryStart = value;
        }

        internal static int GetPrePinCnt()
        {
            return m_nPrePinCnt;
        }

        internal static void SetPrePinCnt(int value)
        {
            m_nPrePinCnt = value;
        }

        internal static int GetMinInterval()
        {
            return m_nMinInterval;
        }

        internal static void SetMinInterval(int value)
        {
            m_nMinInterval = value;
        }

        internal static int GetMaxInterval()
        {
            return m_nMaxInterval;
        }

        internal static void SetMaxInterval(int value)
        {
            m_nMaxInterval = value;
        }

        internal static int GetTimerPeriod()
        {
            return m_nTimerPeriod;
        }

        internal static void SetTimerPeriod(int value)
        {
            m_nTimerPeriod = value;
        }

        internal static int GetFrmBlock()
        {
            return m_nFrmBlock;
        }

        internal static void SetFrmBlock(int value)
        {
            m_nFrmBlock = value;
        }

        internal static string GetAddress()
        {
            return m_strAddress;
        }

        internal static void SetAddress(string value)
        {
            m_strAddress = value;
        }

        internal static string GetPhoneNum()
        {
            return m_strPhoneNum;
        }

        internal static void SetPhoneNum(string value)
        {
            m_strPhoneNum = value;
        }

        internal static string GetArea()
        {
            return m_strArea;
        }

        internal static void SetArea(string value)
        {
            m_strArea = value;
        }
        #endregion 

        #region Basic Settings

        /// <summary>
        /// Loads the settings row into the statics. Returns true when a row was read, or when an
        /// empty table got a default row. Returns false after any caught exception. If the table
        /// has several rows, only the row that the first Read lands on is used.
        /// </summary>
        public static bool Load()
        {
            try
            {
                // The using block disposes the connection even when a step inside throws. The
                // command and the result set are closed only by the explicit calls at the end of
                // the block.
                using (SqlCeConnection conn = new SqlCeConnection(strDbConn + PinHandler.GetBpVal()))
                {
                    conn.Open();
                    SqlCeCommand cmd = conn.CreateCommand();
                    // With TableDirect, CommandText is the name of a table opened directly rather
                    // than an SQL statement, so this string must match the table name exactly.
                    cmd.CommandText = "GlobalAppSettings";
                    cmd.CommandType = CommandType.TableDirect;
                    // Scrollable lets GetList count the rows, and Updatable allows the Insert in
                    // the empty-table branch below.
                    SqlCeResultSet rs = cmd.ExecuteResultSet(ResultSetOptions.Scrollable | ResultSetOptions.Updatable);
                    // GetList exposes the result set as a list. Its Count is the row count that
                    // decides between creating a default row and reading the existing one.
                    int nRow = rs.GetList().Count;

                    // Empty table, as on a new database: default values go both into memory and
                    // into a newly inserted row, so the next Load takes the read branch instead.
                    if (nRow == 0)
                    {   
                        // Initialize uses these same default values. Keep the two lists identical,
                        // or a reset and a first run will produce different settings.
                        strAplDir = "08";
                        m_nHospitalID = 8;
                        m_strRepresentName = "3";
                        m_strInstitution = "3";
                        m_strTeller = "3";
                        m_nTellerDigit = 21;
                        m_strQueryStart = "3";
                        m_nPrePinCnt = 18;
                        m_nMinInterval = 0; 
                        m_nMaxInterval = 0;
                        m_nTimerPeriod = 65000;
                        m_nFrmBlock = 0;
                        m_strAddress = "";
                        m_strPhoneNum = "";
                        m_strArea = "20140829";
                        // m_strCounDispNo holds the empty string that the loop below leaves in
                        // column 2 of the new row.
                        m_strCounDispNo = "";
                        // CreateRecord returns a record shaped like the table's columns. Nothing
                        // is stored until the Insert call below.
                        SqlCeUpdatableRecord record = rs.CreateRecord();

                        // Puts empty strings in columns 0 through 4. Column 4 is overwritten on
                        // the next line, so only columns 0 to 3 keep the empty value.
                        for (int index = 0; index < 5; index++)
                        { record.SetString(index, ""); }                       
                        record.SetString(4, strAplDir);
                        // Integer columns are 5, 9 and 11 to 15, and all others are strings. Each
                        // typed Set or Get call must match its column's type, or the call throws
                        // and ends in the catch blocks.
                        record.SetInt32(5, m_nHospitalID);                                       
                        // Institution goes in column 6 and RepresentName in column 7, the reverse
                        // of the assignment order above. The read branch uses the same indexes, so
                        // both branches agree.
                        record.SetString(6, m_strInstitution);
                        record.SetString(7, m_strRepresentName);
                        record.SetString(8, m_strTeller);
                        record.SetInt32(9, m_nTellerDigit);
                        record.SetString(10, m_strQueryStart);
                        record.SetInt32(11, m_nPrePinCnt);
                        record.SetInt32(12, m_nMinInterval);
                        record.SetInt32(13, m_nMaxInterval);
                        record.SetInt32(14, m_nTimerPeriod);
                        record.SetInt32(15, m_nFrmBlock);
                        record.SetString(16, m_strAddress);
                        record.SetString(17, m_strPhoneNum);
                        record.SetString(18, m_strArea);
                                               
                        // PositionOnInsertedRow leaves the cursor on the new row. The statics
                        // already match the inserted values, so nothing is read back.
                        rs.Insert(record, DbInsertOptions.PositionOnInsertedRow);
                    }
                    else
                    {
                        // Read moves from before the first row onto it. The indexes below mirror
                        // the Insert branch, so a value written at column n is read back from
                        // column n.
                        rs.Read();
                        // Columns 0, 1 and 3 are not read into any field. Column 2 feeds
                        // m_strCounDispNo, which Save later writes back to the same column.
                        m_strCounDispNo = rs.GetString(2);
                        strAplDir = rs.GetString(4);
                        // If a column holds NULL, the typed Get call throws. The method then
                        // returns false, with the fields read before that column already replaced
                        // and the rest unchanged.
                        m_nHospitalID = rs.GetInt32(5);                       
                        m_strInstitution = rs.GetString(6);
                        m_strRepresentName = rs.GetString(7);
                        m_strTeller = rs.GetString(8);
                        m_nTellerDigit = rs.GetInt32(9);
                        m_strQueryStart = rs.GetString(10);
                        m_nPrePinCnt = rs.GetInt32(11);
                        m_nMinInterval = rs.GetInt32(12);
                        m_nMaxInterval = rs.GetInt32(13);
                        m_nTimerPeriod = rs.GetInt32(14);
                        m_nFrmBlock = rs.GetInt32(15);
                        m_strAddress = rs.GetString(16);
                        m_strPhoneNum = rs.GetString(17);
                        m_strArea = rs.GetString(18);
                    }

                    // An exception skips these, but the using block still closes the connection.
                    if (rs != null) rs.Close();
                    if (conn != null) conn.Close();
                    if (cmd != null) cmd.Dispose();
                }
                // Reached only when every step above succeeded, in either the insert branch or the
                // read branch.
                return true;
            }
            catch (SqlCeException ex)
            {
                // The Korean prefix says the settings information could not be loaded, and the
                // exception text is appended. The error log receives only the exception text.
                MessageBox.Show("환경 설정 정보를 불러 올 수 없습니다. " + ex.Message);
                FileStore.WriteErrLogFile(ex.Message);
                return false;
            }
            catch(Exception ex)
            {
                // SqlCeException is caught by the clause above because that clause comes first.
                // Any other exception, such as a NULL or type mismatch in a typed Get call, ends
                // here with the same message and the same false result.
                MessageBox.Show("환경 설정 정보를 불러 올 수 없습니다. " + ex.Message);
                FileStore.WriteErrLogFile(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Resets the settings row to the defaults, both in the statics and in the table. It
        /// returns nothing, so a caller learns of a failure only from the message box and the log.
        /// </summary>
        public static void Initialize()
        {
            try
            {
                // Opens the table the same way Load does, with a scrollable, updatable TableDirect
                // result set, because the row is changed in place.
                using (SqlCeConnection conn = new SqlCeConnection(strDbConn + PinHandler.GetBpVal()))
                {
                    conn.Open();
                    SqlCeCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "GlobalAppSettings";
                    cmd.CommandType = CommandType.TableDirect;
                    SqlCeResultSet rs = cmd.ExecuteResultSet(ResultSetOptions.Scrollable | ResultSetOptions.Updatable);
                    int nRow = rs.GetList().Count;

                    // Acts only when the table has exactly one row. With zero rows or several
                    // rows, nothing changes in memory or in the table, and no message is shown.
                    if (nRow == 1)
                    {
                        strAplDir = "08";
                        m_nHospitalID = 8;
                        m_strRepresentName = "3";
                        m_strInstitution = "3";
                        m_strTeller = "3";
                        m_nTellerDigit = 21;
                        m_strQueryStart = "3";
                        m_nPrePinCnt = 18;
                        m_nMinInterval = 0;
                        m_nMaxInterval = 0;
                        m_nTimerPeriod = 65000;
                        m_nFrmBlock = 0;
                        m_strAddress = "";
                        m_strPhoneNum = "";
                        m_strArea = "20140829";
                        // Read moves onto the only row, so the Set calls below have a current
                        // row to change.
                        rs.Read();
                        // Empties columns 0 to 3, including column 2, which Load reads into
                        // m_strCounDispNo. The loop stops before column 4, which the next line
                        // sets.
                        for (int index = 0; index < 4; index++)
                        { rs.SetString(index, ""); }
                        
                        rs.SetString(4, strAplDir);
                        rs.SetInt32(5, m_nHospitalID);                        
                        rs.SetString(6, m_strInstitution);
                        rs.SetString(7, m_strRepresentName);
                        rs.SetString(8, m_strTeller);
                        rs.SetInt32(9, m_nTellerDigit);
                        rs.SetString(10, m_strQueryStart);
                        rs.SetInt32(11, m_nPrePinCnt);
                        rs.SetInt32(12, m_nMinInterval);
                        rs.SetInt32(13, m_nMaxInterval);
                        rs.SetInt32(14, m_nTimerPeriod);
                        rs.SetInt32(15, m_nFrmBlock);
                        rs.SetString(16, m_strAddress);
                        rs.SetString(17, m_strPhoneNum);
                        rs.SetString(18, m_strArea);
                        // Update writes the values set above into the current row of the table.
                        // Without this call, the Set calls would not reach the table before the
                        // result set is closed.
                        rs.Update();
                       }

                    if (rs != null) rs.Close();
                    if (conn != null) conn.Close();
                    if (cmd != null) cmd.Dispose();
                } 
            }
            catch (SqlCeException ex)
            {
                // The message is the same load-failure text that Load uses, though this method
                // writes. Initialize swallows the error and returns normally.
                MessageBox.Show("환경 설정 정보를 불러 올 수 없습니다. " + ex.Message);
                FileStore.WriteErrLogFile(ex.Message);
            }
            catch (Exception ex)
            {
                MessageBox.Show("환경 설정 정보를 불러 올 수 없습니다. " + ex.Message);
                FileStore.WriteErrLogFile(ex.Message);
            }
        }

        /// <summary>
        /// Writes the current statics into the table's single row. The row must already exist,
        /// normally created by Load, because this method updates and never inserts.
        /// </summary>
        public static void Save()
        {
            try
            {
                using (SqlCeConnection conn = new SqlCeConnection(strDbConn + PinHandler.GetBpVal()))
                {
                    conn.Open();

                    SqlCeCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "GlobalAppSettings";
                    cmd.CommandType = CommandType.TableDirect;
                    SqlCeResultSet rs = cmd.ExecuteResultSet(ResultSetOptions.Scrollable | ResultSetOptions.Updatable);

                    // With no rows or with several rows, nothing is written and no message is
                    // shown, so changes made through the setters stay only in memory.
                    if (rs.GetList().Count == 1)
                    {
                        // Only columns 0, 2 and 4 to 18 are written here. Columns 1 and 3 keep
                        // whatever the table already holds.
                        rs.Read();
                        rs.SetString(0, strAplDir);
                        // Writes the value Load read from column 2 back to that column, so a
                        // SetCounDispNo call made after Load is stored.
                        rs.SetString(2, m_strCounDispNo);                       
                        rs.SetString(4, strAplDir);
                        rs.SetInt32(5, m_nHospitalID);
                        rs.SetString(6, m_strInstitution);
                        rs.SetString(7, m_strRepresentName);
                        rs.SetString(8, m_strTeller);
                        rs.SetInt32(9, m_nTellerDigit);
                        rs.SetString(10, m_strQueryStart);
                        rs.SetInt32(11, m_nPrePinCnt);
                        rs.SetInt32(12, m_nMinInterval);
                        rs.SetInt32(13, m_nMaxInterval);
                        rs.SetInt32(14, m_nTimerPeriod);
                        rs.SetInt32(15, m_nFrmBlock);
                        rs.SetString(16, m_strAddress);
                        rs.SetString(17, m_strPhoneNum);
                        rs.SetString(18, m_strArea);
                        // The Set calls above reach the table only through this Update call.
                        rs.Update();
                    }                   

                    if (rs != null)
                        rs.Close();
                    if (conn != null)
                        conn.Close();
                    if (cmd != null)
                        cmd.Dispose();
                   
                }
            }
            catch (SqlCeException ex)
            {
                // Here a SQL Server Compact error shows only its own text, without the Korean
                // prefix used in the general catch below.
                MessageBox.Show(ex.Message);
                FileStore.WriteErrLogFile(ex.Message);
            }
            catch (Exception ex)
            {
                // The Korean prefix says the settings information could not be saved. As in the
                // other handlers, the log gets only the exception text.
                MessageBox.Show("환경 설정 정보를 저장할 수 없습니다. " + ex.Message);
                FileStore.WriteErrLogFile(ex.Message);
            }
        }   
        #endregion

        #region GlobalAdmin
        /// <summary>
        /// Holds nine Cou/Dsp string pairs, numbered 01 to 09, from the GlobalAdmin table. Within
        /// this class only Load touches the database, so the setters change memory only.
        /// </summary>
        public static class GlobalAdmin
        {
            /// <summary>
            /// The declaration order here lists 08 and 09 before 05. The table columns follow the
            /// numbers, as Load's index map shows.
            /// </summary>
            static string m_strNo01Cou;
            static string m_strNo02Cou;
            static string m_strNo03Cou;
            static string m_strNo04Cou;
            static string m_strNo08Cou;
            static string m_strNo09Cou;
            static string m_strNo05Cou;
            static string m_strNo06Cou;
            static string m_strNo07Cou;
            static string m_strNo01Dsp;
            static string m_strNo02Dsp;
            static string m_strNo03Dsp;
            static string m_strNo04Dsp;
            static string m_strNo08Dsp;
            static string m_strNo09Dsp;
            static string m_strNo05Dsp;
            static string m_strNo06Dsp;
            static string m_strNo07Dsp;

            internal static string GetNo01Cou()
            {
                return m_strNo01Cou;
            }
            internal static void SetNo01Cou(string value)
            {
                m_strNo01Cou = value;
            }
            internal static string GetNo02Cou()
            {
                return m_strNo02Cou;
            }
            internal static void SetNo02Cou(string value)
            {
                m_strNo02Cou = value;
            }
            internal static string GetNo03Cou()
            {
                return m_strNo03Cou;
            }
            internal static void SetNo03Cou(string value)
            {
                m_strNo03Cou = value;
            }
            internal static string GetNo04Cou()
            {
                return m_strNo04Cou;
            }
            internal static void SetNo04Cou(string value)
            {
                m_strNo04Cou = value;
            }
            internal static string GetNo08Cou()
            {
                return m_strNo08Cou;
            }
            internal static void SetNo08Cou(string value)
            {
                m_strNo08Cou = value;
            }
            internal static string GetNo09Cou()
            {
                return m_strNo09Cou;
            }
            internal static void SetNo09Cou(string value)
            {
                m_strNo09Cou = value;
            }
            internal static string GetNo05Cou()
            {
                return m_strNo05Cou;
            }
            internal static void SetNo05Cou(string value)
            {
                m_strNo05Cou = value;
            }
            internal static string GetNo06Cou()
            {
                return m_strNo06Cou;
            }
            internal static void SetNo06Cou(string value)
            {
                m_strNo06Cou = value;
            }
            internal static string GetNo07Cou()
            {
                return m_strNo07Cou;
            }
            internal static void SetNo07Cou(string value)
            {
                m_strNo07Cou = value;
            }
            internal static string GetNo01Dsp()
            {
                return m_strNo01Dsp;
            }
            internal static void SetNo01Dsp(string value)
            {
                m_strNo01Dsp = value;
            }
            internal static string GetNo02Dsp()
            {
                return m_strNo02Dsp;
            }
            internal static void SetNo02Dsp(string value)
            {
                m_strNo02Dsp = value;
            }
            internal static string GetNo03Dsp()
            {
                return m_strNo03Dsp;
            }
            internal static void SetNo03Dsp(string value)
            {
                m_strNo03Dsp = value;
            }
            internal static string GetNo04Dsp()
            {
                return m_strNo04Dsp;
            }
            internal static void SetNo04Dsp(string value)
            {
                m_strNo04Dsp = value;
            }
            internal static string GetNo08Dsp()
            {
                return m_strNo08Dsp;
            }
            internal static void SetNo08Dsp(string value)
            {
                m_strNo08Dsp = value;
            }
            internal static string GetNo09Dsp()
            {
                return m_strNo09Dsp;
            }
            internal static void SetNo09Dsp(string value)
            {
                m_strNo09Dsp = value;
            }
            internal static string GetNo05Dsp()
            {
                return m_strNo05Dsp;
            }
            internal static void SetNo05Dsp(string value)
            {
                m_strNo05Dsp = value;
            }
            internal static string GetNo06Dsp()
            {
                return m_strNo06Dsp;
            }
            internal static void SetNo06Dsp(string value)
            {
                m_strNo06Dsp = value;
            }
            internal static string GetNo07Dsp()
            {
                return m_strNo07Dsp;
            }
            internal static void SetNo07Dsp(string value)
            {
                m_strNo07Dsp = value;
            }

            /// <summary>
            /// Reads the first GlobalAdmin row, or inserts a default row if the table is empty.
            /// Returns nothing. On failure the fields keep their previous values, which are null if
            /// no Load has succeeded before.
            /// </summary>
            public static void Load()
            {
                try
                {
                    using (SqlCeConnection conn = new SqlCeConnection(GlobalAppSettings.strDbConn + PinHandler.GetBpVal()))
                    {
                        conn.Open();
                        SqlCeCommand cmd = conn.CreateCommand();
                        cmd.CommandType = CommandType.Text;
                        // SELECT * returns the columns in the table's own order, so the fixed
                        // indexes used below depend on that order.
                        cmd.CommandText = "SELECT * FROM GlobalAdmin";

                        SqlCeResultSet rs = cmd.ExecuteResultSet(ResultSetOptions.Scrollable | ResultSetOptions.Updatable);
                        int nRow = rs.GetList().Count;
                        // Empty table: all nine Cou fields get the same default text, all Dsp
                        // fields become empty, and the same values are inserted as a row.
                        if (nRow == 0)
                        {
                            m_strNo01Cou = "창구1";
                            m_strNo02Cou = "창구1";
                            m_strNo03Cou = "창구1";
                            m_strNo04Cou = "창구1";
                            m_strNo05Cou = "창구1";
                            m_strNo06Cou = "창구1";
                            m_strNo07Cou = "창구1";
                            m_strNo08Cou = "창구1";
                            m_strNo09Cou = "창구1";
                            m_strNo01Dsp = "";
                            m_strNo02Dsp = "";
                            m_strNo03Dsp = "";
                            m_strNo04Dsp = "";
                            m_strNo05Dsp = "";
                            m_strNo06Dsp = "";
                            m_strNo07Dsp = "";
                            m_strNo08Dsp = "";
                            m_strNo09Dsp = "";

                            SqlCeUpdatableRecord record = rs.CreateRecord();
                            // Writes an empty string to each of the 18 columns first. The even
                            // columns are then overwritten with the default Cou text, and the odd
                            // columns stay empty.
                            for (int index = 0; index < 18; index++)
                            { record.SetString(index, ""); }

                            // Even column 2k holds No(k+1)Cou; for example, column 16 is No09Cou.
                            // Each Cou column is followed by its Dsp column.
                            record.SetString(0, ("창구1"));
                            record.SetString(2, ("창구1"));
                            record.SetString(4, ("창구1"));
                            record.SetString(6, ("창구1"));
                            record.SetString(8, ("창구1"));
                            record.SetString(10, ("창구1"));
                            record.SetString(12, ("창구1"));
                            record.SetString(14, ("창구1"));
                            record.SetString(16, ("창구1"));

                            // Once inserted, the default row is what the read branch below will
                            // find on the next Load.
                            rs.Insert(record, DbInsertOptions.PositionOnInsertedRow);
                        }
                        else
                        {
                            // Reads the pairs in column order. For example, column 7 is position
                            // 2×3+1, so it goes to m_strNo04Dsp. A NULL in any column makes
                            // GetString throw, and the fields after it keep their old values.
                            rs.Read();
                            m_strNo01Cou = rs.GetString(0);
                            m_strNo01Dsp = rs.GetString(1);
                            m_strNo02Cou = rs.GetString(2);
                            m_strNo02Dsp = rs.GetString(3);
                            m_strNo03Cou = rs.GetString(4);
                            m_strNo03Dsp = rs.GetString(5);
                            m_strNo04Cou = rs.GetString(6);
                            m_strNo04Dsp = rs.GetString(7);
                            m_strNo05Cou = rs.GetString(8);
                            m_strNo05Dsp = rs.GetString(9);
                            m_strNo06Cou = rs.GetString(10);
                            m_strNo06Dsp = rs.GetString(11);
                            m_strNo07Cou = rs.GetString(12);
                            m_strNo07Dsp = rs.GetString(13);
                            m_strNo08Cou = rs.GetString(14);
                            m_strNo08Dsp = rs.GetString(15);
                            m_strNo09Cou = rs.GetString(16);
                            m_strNo09Dsp = rs.GetString(17);
                        }
                        rs.Close();
                        conn.Close();
                        cmd.Dispose();
                    }
                }
                catch (SqlCeException ex)
                {
                    // The same Korean load-failure prefix and log handling as the outer Load.
                    MessageBox.Show("환경 설정 정보를 불러 올 수 없습니다. "+ ex.Message);
                    FileStore.WriteErrLogFile(ex.Message);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("환경 설정 정보를 불러 올 수 없습니다. " + ex.Message);
                    FileStore.WriteErrLogFile(ex.Message);
                }
            }
        }
        #endregion

        #region SoundSettings
        /// <summary>
        /// Holds sixteen strings from the SoundSettings table. The table stores two groups of eight
        /// in alternating columns, as Load's index map shows. Only Load touches the database from
        /// this class.
        /// </summary>
        public static class SoundSettings
        {
            /// <summary>
            /// strVolume and strVolumeText are separate fields, read from columns 11 and 6.
            /// </summary>
            static string strTitle;
            static string strCaption;
            static string strFilePath;
            static string strVolumeText;
            static string strPan;
            static string strLoop;
            static string strCategory;
            static string strDevice;
            static string strComrXYN;
            static string strCo1snSuf;
            static string strCo2snSuf;
            static string strCo3snSuf;
            static string strComrXMent;            
            static string strVolume;
            static string strSurgery;
            static string strSelfWake;

            internal static string GetSoundTitle()
            {
                return strTitle;
            }
            internal static void SetSoundTitle(string value)
            {
                strTitle = value;
            }
            internal static string GetSoundCaption()
            {
                return strCaption;
            }
            internal static void SetSoundCaption(string value)
            {
                strCaption = value;
            }
            internal static string GetSoundFilePath()
            {
                return strFilePath;
            }
            internal static void SetSoundFilePath(string value)
            {
                strFilePath = value;
            }
            internal static string GetSoundVolumeText()
            {
                return strVolumeText;
            }
            internal static void SetSoundVolumeText(string value)
            {
                strVolumeText = value;
            }
            internal static string GetSoundPan()
            {
                return strPan;
            }
            internal static void SetSoundPan(string value)
            {
                strPan = value;
            }
            internal static string GetSoundLoop()
            {
                return strLoop;
            }
            internal static void SetSoundLoop(string value)
            {
                strLoop = value;
            }
            internal static string GetSoundCategory()
            {
                return strCategory;
            }
            internal static void SetSoundCategory(string value)
            {
                strCategory = value;
            }
            internal static string GetSoundDevice()
            {
                return strDevice;
            }
            internal static void SetSoundDevice(string value)
            {
                strDevice = value;
            }
            internal static string GetSoundComrXYN()
            {
                return strComrXYN;
            }
            internal static void SetSoundComrXYN(string value)
            {
                strComrXYN = value;
            }
            internal static string GetSoundCo1snSuf()
            {
                return strCo1snSuf;
            }
            internal static void SetSoundCo1snSuf(string value)
            {
                strCo1snSuf = value;
            }
            internal static string GetSoundCo2snSuf()
            {
                return strCo2snSuf;
            }
            internal static void SetSoundCo2snSuf(string value)
            {
                strCo2snSuf = value;
            }
            internal static string GetSoundCo3snSuf()
            {
                return strCo3snSuf;
            }
            internal static void SetSoundCo3snSuf(string value)
            {
                strCo3snSuf = value;
            }
            internal static string GetSoundComrXMent()
            {
                return strComrXMent;
            }
            internal static void SetSoundComrXMent(string value)
            {
                strComrXMent = value;
            }
            internal static string GetSoundVolume()
            {
                return strVolume;
            }
            internal static void SetSoundVolume(string value)
            {
                strVolume = value;
            }
            internal static string GetSoundSurgery()
            {
                return strSurgery;
            }
            internal static void SetSoundSurgery(string value)
            {
                strSurgery = value;
            }
            internal static string GetSoundSelfWake()
            {
                return strSelfWake;
            }
            internal static void SetSoundSelfWake(string value)
            {
                strSelfWake = value;
            }

            /// <summary>
            /// Reads the first SoundSettings row, or creates a default row if the table is empty.
            /// Returns nothing. A failure is reported by a message box and a log entry, and the
            /// fields keep their earlier values.
            /// </summary>
            public static void Load()
            {
                try
                {
                    using (SqlCeConnection conn = new SqlCeConnection(GlobalAppSettings.strDbConn + PinHandler.GetBpVal()))
                    {
                        conn.Open();
                        SqlCeCommand cmd = conn.CreateCommand();
                        cmd.CommandType = CommandType.Text;
                        // SELECT * makes the column indexes below depend on the table's column
                        // order, as in GlobalAdmin.Load.
                        cmd.CommandText = "SELECT * FROM SoundSettings";

                        SqlCeResultSet rs = cmd.ExecuteResultSet(ResultSetOptions.Scrollable | ResultSetOptions.Updatable);
                        int nRow = rs.GetList().Count;
                        // Empty table: every field becomes an empty string except strComrXYN, and
                        // the matching row is inserted.
                        if (nRow == 0)
                        {
                            strTitle = "";
                            strCaption = "";
                            strFilePath = "";
                            strVolumeText = "";
                            strPan = "";
                            strLoop = "";
                            strCategory = "";
                            strDevice = "";
                            // The only non-empty default, the Korean word for "no". It is stored
                            // in column 1 of the new row.
                            strComrXYN = "아니요";
                            strCo1snSuf = "";
                            strCo2snSuf = "";
                            strCo3snSuf = "";
                            strComrXMent = "";                            
                            strVolume = "";
                            strSurgery = "";
                            strSelfWake = "";

                            SqlCeUpdatableRecord record = rs.CreateRecord();
                            // Steps by 2, so it writes empty strings to the eight even columns 0,
                            // 2, … 14. These are the columns of strTitle through strDevice, which
                            // all default to empty.
                            for (int index = 0; index < 16; index+=2)
                            { record.SetString(index, ""); }

                            // The odd columns 1 to 15 take strComrXYN, strCo1snSuf, strCo2snSuf,
                            // strCo3snSuf, strComrXMent, strVolume, strSurgery and strSelfWake, in
                            // that order.
                            record.SetString(1, strComrXYN);
                            record.SetString(3, strCo1snSuf);
                            record.SetString(5, strCo2snSuf);
                            record.SetString(7, strCo3snSuf);
                            record.SetString(9, strComrXMent);
                            record.SetString(11, strVolume);
                            record.SetString(13, strSurgery);
                            record.SetString(15, strSelfWake);

                            // The cursor is left on the inserted row. The fields already hold the
                            // same values, so nothing is read back.
                            rs.Insert(record, DbInsertOptions.PositionOnInsertedRow);
                        }
                        else
                        {
                            // Even columns map to Title, Caption, FilePath, VolumeText, Pan, Loop,
                            // Category and Device, and odd columns to the second group. For
                            // example, column 6 is the fourth even column, so it fills
                            // strVolumeText, while column 11 is the sixth odd column and fills
                            // strVolume.
                            rs.Read();
                            strTitle = rs.GetString(0);
                            strComrXYN = rs.GetString(1);
                            strCaption = rs.GetString(2);
                            strCo1snSuf = rs.GetString(3);
                            strFilePath = rs.GetString(4);
                            strCo2snSuf = rs.GetString(5);
                            strVolumeText = rs.GetString(6);
                            strCo3snSuf = rs.GetString(7);
                            strPan = rs.GetString(8);
                            strComrXMent = rs.GetString(9);                           
                            strLoop = rs.GetString(10);
                            strVolume = rs.GetString(11);
                            strCategory = rs.GetString(12);
                            strSurgery = rs.GetString(13);
                            strDevice = rs.GetString(14);
                            strSelfWake = rs.GetString(15);
                        }
                        rs.Close();
                        conn.Close();
                        cmd.Dispose();
                    }
                }
                catch (SqlCeException ex)
                {
                    // The same Korean load-failure text and log entry as the other Load methods.
                    // The exception does not reach the caller.
                    MessageBox.Show("환경 설정 정보를 불러 올 수 없습니다. " + ex.Message);
                    FileStore.WriteErrLogFile(ex.Message);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("환경 설정 정보를 불러 올 수 없습니다. " + ex.Message);
                    FileStore.WriteErrLogFile(ex.Message);
                }
            }
        }
        #endregion
    }
}
