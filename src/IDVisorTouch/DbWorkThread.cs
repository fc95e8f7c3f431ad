using System;
using System.Threading;
using System.Windows.Forms;

namespace IDVisorTouch
{
    /// <summary>
    /// Runs a backup or a verify of the database on a worker thread and then hands
    /// enableControls to the form's thread, so the form can enable its buttons again.
    /// </summary>
    public class DbWorkThread
    {
        private Form _form;
        private EventHandler _enableControls;
        private string _connectionString;
        private string _backupPathName;
        private string _databaseFilePath;

        public DbWorkThread(Form form, EventHandler enableControls, string connectionString, string backupPathName, string databaseFilePath)
        {
            _form = form;
            _enableControls = enableControls;
            _connectionString = connectionString;
            _backupPathName = backupPathName;
            _databaseFilePath = databaseFilePath;
        }

        /// <summary>
        /// Waits for the copy, because the form lists the backups right after this call.
        /// </summary>
        public void RunBackup()
        {
            Run(delegate { DBBackupManager.MakeDBBackup(true, _backupPathName, _connectionString, _databaseFilePath); }).Join();
        }

        public void RunVerify()
        {
            Run(delegate { DBSize.Verify(true, _connectionString); });
        }

        private Thread Run(ThreadStart work)
        {
            Thread thread = new Thread(delegate ()
            {
                work();
                _form.BeginInvoke(_enableControls, _form, EventArgs.Empty);
            });
            thread.IsBackground = true;
            thread.Start();
            return thread;
        }
    }
}
