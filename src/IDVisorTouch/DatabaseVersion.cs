/*
 * Reads one version string from the Db_Version table of a SQL Server Compact database and caches
 * it in static fields, along with the last error text. GetDBVersion stores the first row's first
 * column, "empty" when the table has no rows, or "VERSION ERROR " on any exception. On an
 * exception it also stores a localized prefix plus the exception message and logs the message
 * through FileStore.WriteErrLogFile. It shows no UI and returns a string even on failure. The Read
 * and Write accessors expose and overwrite the same fields shared by all callers in the process.
 */
using System;
using System.Data.SqlServerCe;
using System.Windows.Forms;
using System.Runtime.CompilerServices;




namespace IDVisorTouch
{
    public static class DatabaseVersion
    {
        /// <summary>
        /// Null until GetDBVersion or WriteDbVersionValue assigns it.
        /// </summary>
        static string DatabaseVersionStr;
        /// <summary>
        /// Keeps only the most recent error text; a later successful call does not clear it.
        /// </summary>
        static string DatabaseVersionError;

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

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static string ReadLastError()
        {
            return DatabaseVersionError;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteLastError(string value)
        {
            DatabaseVersionError = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetDBVersion(string connectionString)
        {
            SqlCeConnection conn = null;
            try
            {
                // Connection, command and reader are closed here on success; if an exception is
                // thrown, the finally below closes the connection.
                conn = new SqlCeConnection(connectionString);
                conn.Open();
                SqlCeCommand cmd = conn.CreateCommand();
                cmd.CommandText = "SELECT Version FROM Db_Version;";
                SqlCeDataReader drVersion = cmd.ExecuteReader();
                // Only the first row is read, and any further rows are ignored. A null or
                // non-string value makes GetString throw, which ends in the catch blocks.
                if (drVersion.Read())
                {
                    DatabaseVersionStr = drVersion.GetString(0);
                }
                else
                {
                    DatabaseVersionStr = "empty";
                }
                if (drVersion != null) { drVersion.Close(); }
                if (conn != null) { conn.Close(); }
                if (cmd != null) { cmd.Dispose(); }
            }
            catch (SqlCeException caughtExc)
            {
                DatabaseVersionError = Localization.StringTable.Qt8DPbgXKS(40906) + caughtExc.Message;
                FileManager.FileStore.WriteErrLogFile(caughtExc.Message);
                DatabaseVersionStr = "VERSION ERROR ";
            }
            catch (Exception caughtExc)
            {
                // This branch does the same work as the SqlCeException branch, so both kinds of
                // failure look alike to callers.
                DatabaseVersionError = Localization.StringTable.Qt8DPbgXKS(40906) + caughtExc.Message;
                FileManager.FileStore.WriteErrLogFile(caughtExc.Message);
                DatabaseVersionStr = "VERSION ERROR ";
            }
            finally
            {
                if (conn != null) conn.Close();
            }
            // Returns the cached field, so the result matches what ReadDbVersionValue gives
            // afterwards.
            return DatabaseVersionStr;
        }
    }
}
