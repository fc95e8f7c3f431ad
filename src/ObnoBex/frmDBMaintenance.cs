/*
 * Drives a database maintenance dialog for verifying, backing up, restoring from a backup picked
 * in the combo box, and deleting records by age. Verify and backup go through a new DbWorkThread
 * each time. The form disables its action buttons before starting that work and hands the worker
 * the _EnableControls handler, which turns them back on. Restore and the deletions call
 * DBBackupManager and DBSize directly from their click handlers. Every deletion first asks for a
 * Yes/No confirmation.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.SqlServerCe;


using FileManager;

using IDVisorTouch;
namespace ObnoBex
{
    public partial class frmDBMaintenance : Form
    {
        DbWorkThread _clsWorkThread;
        /// <summary>
        /// Handed to each DbWorkThread; when invoked it re-enables the verify, backup and restore
        /// buttons through _v_EnableControls.
        /// </summary>
        EventHandler _EnableControls = null;
        string _databaseConnectionString;
        string _backupPathName;
        string _databaseFilePath;
        public frmDBMaintenance(string connectionString, string backupPathName, string databaseFilePath)
        {
            InitializeComponent();
            _EnableControls = new EventHandler(_v_EnableControls);
            _databaseConnectionString = connectionString;
            _backupPathName = backupPathName;
            _databaseFilePath = databaseFilePath;

            List<FileRec> FileList;

            // The stored counter is taken as a number of hours past today's midnight. For example,
            // 6 gives 06:00 today, and an unreadable file gives 0, which is midnight.
            TimeSpan ts = new TimeSpan(Kounter.ReadCounter(), 0, 0);
            DateTime StartDate = DateTime.Now.Date + ts;
            // Asks for backups from 60 days before that start up to midnight tomorrow, so files
            // from today fall inside the range.
            FileList = DBBackupManager.GetFileList(StartDate.AddDays(-60), DateTime.Now.Date.AddDays(+1), _backupPathName);

            // Restore starts disabled when no backup files are listed.
            btnRestoreBackup.Enabled = (FileList.Count > 0);
            foreach (FileRec fl in FileList) { cmbBackupFileSelect.Items.Add(fl.fName); }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }
        #region "WINDOWS"
        #endregion //WINDOWS

        #region _EnableControls
        private void _v_EnableControls(object sender, EventArgs e)
        {
            _f_EnableButtons(true);
        }
        #endregion //_EnableControls

        #region _BackupDatabase  
        private void _BackupDatabase(object sender, EventArgs e)
        {
            try
            {
                // The buttons stay off until the worker invokes _EnableControls, so a second
                // verify or backup cannot be started from these buttons meanwhile.
                _f_EnableButtons(false);

                _clsWorkThread = new DbWorkThread(this, _EnableControls, _databaseConnectionString, _backupPathName, _databaseFilePath);
                _clsWorkThread.RunBackup();

                List<FileRec> FileList;

                // The list is rebuilt as soon as RunBackup returns. It uses a range ending at
                // midnight today and starting 60 days earlier, without the counter hours.
                FileList = DBBackupManager.GetFileList(DateTime.Now.Date.AddDays(-60), DateTime.Now.Date, _backupPathName);

                cmbBackupFileSelect.Items.Clear();
                btnRestoreBackup.Enabled = (FileList.Count > 0);
                foreach (FileRec fl in FileList) { cmbBackupFileSelect.Items.Add(fl.fName); }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion //_BackupDatabase
        #region _VerifyDatabase  
        private void _VerifyDatabase(object sender, EventArgs e)
        {
            try
            {
                _f_EnableButtons(false);
                _clsWorkThread = new DbWorkThread(this, _EnableControls, _databaseConnectionString, _backupPathName, _databaseFilePath);
                _clsWorkThread.RunVerify();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Covers only the three action buttons; Close and the delete buttons are never disabled
        /// here.
        /// </summary>
        private void _f_EnableButtons(bool f)
        {
            btnVerifyData.Enabled = f;
            btnBackup.Enabled = f;
            btnRestoreBackup.Enabled = f;
        }
        #endregion //_VerifyDatabase
        #region _RestoreBackup  
        private void _RestoreBackup(object sender, EventArgs e)
        {
            try
            {
                // With nothing chosen in the combo box, the click does nothing and shows no
                // message.
                if (cmbBackupFileSelect.SelectedItem != null)
                {
                    // The combo box holds file names only, and the backup folder is passed
                    // separately. A false result shows no message.
                    if (DBBackupManager.RestoreBackup(_databaseFilePath, cmbBackupFileSelect.SelectedItem.ToString(), _backupPathName, _databaseConnectionString))
                    {
                        MessageBox.Show("Database backup successfully restored.");
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion //_RestoreBackup

        #region _CloseForm
        private void _CloseForm(object sender, EventArgs e)
        {
            Close();
        }
        #endregion //_CloseForm

        #region DeleteLast24    
        private void _DeleteLast24(object sender, EventArgs e)
        {

            // Button2 makes No the default answer, so pressing Enter cancels the deletion; the
            // other delete handlers use the same choice.
            DialogResult pRes = MessageBox.Show("This will permanently delete the last 24 hours of database.  Do you want to 'DELETE' this data? ", "Warning!!", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
            if (pRes == DialogResult.Yes)
            {
                int rc = DBSize.Delete24Hours(_databaseConnectionString);
                // The count returned by DBSize is shown as given.
                MessageBox.Show("Total number of records deleted = " + rc);
            }
        }
        private void _Delete7Days(object sender, EventArgs e)
        {

            DialogResult pRes = MessageBox.Show("This will permanently delete the the database records older then 7 Days.  Do you want to 'DELETE' this data? ", "Warning!!", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
            if (pRes == DialogResult.Yes)
            {
                int rc = DBSize.Delete7Days(_databaseConnectionString);
                MessageBox.Show("Total number of records deleted = " + rc);
            }
        }
        private void _Delete30Days(object sender, EventArgs e)
        {

            DialogResult pRes = MessageBox.Show("This will permanently delete all database records older then 30 Days.  Do you want to 'DELETE' this data? ", "Warning!!", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
            if (pRes == DialogResult.Yes)
            {
                int rc = DBSize.Delete30Days(_databaseConnectionString);
                MessageBox.Show("Total number of records deleted = " + rc);
            }
        }
        #endregion
        #region DeleteAll    
        private void _DeleteAll(object sender, EventArgs e)
        {
            DialogResult pRes = MessageBox.Show("This will permanently delete all database records.  Do you want to 'DELETE' this data? ", "Warning!!", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
            if (pRes == DialogResult.Yes)
            {
                // Unlike the other deletions, this one reports no record count.
                DBSize.DeleteAll(_databaseConnectionString);
                // After all records are removed, MinInterval and MaxInterval are reset to 0 and
                // saved.
                GlobalAppSettings.SetMinInterval(0);
                GlobalAppSettings.SetMaxInterval(0);
                GlobalAppSettings.Save();
            }
        }
        #endregion
    }
}
