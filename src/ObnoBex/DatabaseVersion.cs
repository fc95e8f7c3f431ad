/*
 * Reads the database version string through a table-direct, scrollable result set and caches it in
 * a static field. The connection string is GlobalAppSettings.strDbConn with PinHandler.GetBpVal()
 * appended, and the table name comes from the localized string table. Exactly one row gives its
 * first column. Any other row count gives a localized placeholder. Errors show a message box, are
 * logged through FileStore.WriteErrLogFile and set a localized error value, so a string is
 * returned in every case.
 */
using System;
using System.Text;
using System.Data;
using System.ComponentModel;
using System.Data.SqlServerCe;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using FileManager;

namespace ObnoBex
{
    public static class DatabaseVersion
    {
        static string DatabaseVersionStr;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static string ReadDbVersionValue()
        {
            return DatabaseVersionStr;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteDbVersionValue(string value)
        {
            DatabaseVersionStr = value;
        }

        /// <summary>
        /// Get DBVersion; errors are shown and written to the error log file
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetDBVersion()
        {
            SqlCeConnection conn = null;
            try
            {
                conn = new SqlCeConnection(GlobalAppSettings.strDbConn + PinHandler.GetBpVal());
                conn.Open();

                SqlCeCommand cmd = conn.CreateCommand();
                cmd.CommandText = Localization.StringTable.Qt8DPbgXKS(37082);
                // With TableDirect, the command text is taken as a table name to open directly
                // rather than as a SQL query.
                cmd.CommandType = CommandType.TableDirect;
                SqlCeResultSet rsTrnf_Db_Version = cmd.ExecuteResultSet(ResultSetOptions.Scrollable);

                int iRowCount = rsTrnf_Db_Version.GetList().Count;

                // The row count picks the case: one row gives its value, while zero rows or two
                // rows both give the placeholder rather than any stored version.
                if (iRowCount == 1)
                {
                    // Read moves to the first row before GetString. A null or non-string first
                    // column throws there and is handled by the catch blocks.
                    rsTrnf_Db_Version.Read();
                    DatabaseVersionStr = rsTrnf_Db_Version.GetString(0);
                }
                else
                {
                    DatabaseVersionStr = Localization.StringTable.Qt8DPbgXKS(21622);
                }


                // An exception skips these closes; the finally below still closes the connection.
                if (rsTrnf_Db_Version != null) { rsTrnf_Db_Version.Close(); }
                if (conn != null) { conn.Close(); }
                if (cmd != null) { cmd.Dispose(); }




            }
            catch (SqlCeException caughtExc)
            {
                // The message box blocks this thread until it is dismissed; only then is the
                // message logged and the error value set.
                MessageBox.Show(Localization.StringTable.Qt8DPbgXKS(40906) + caughtExc.Message);
                FileManager.FileStore.WriteErrLogFile(caughtExc.Message);
                DatabaseVersionStr = (Localization.StringTable.Qt8DPbgXKS(40958));
            }
            catch (Exception caughtExc)
            {
                MessageBox.Show(Localization.StringTable.Qt8DPbgXKS(40906) + caughtExc.Message);
                FileManager.FileStore.WriteErrLogFile(caughtExc.Message);
                DatabaseVersionStr = (Localization.StringTable.Qt8DPbgXKS(40958));
            }
            finally
            {
                if (conn != null) conn.Close();
            }
            // The same cached field is returned, so later ReadDbVersionValue calls see this
            // result.
            return DatabaseVersionStr;
        }

    }


}
