/*
 * Keeps dated copies of a SQL Server Compact database file in a backup folder. MakeDBBackup names
 * each copy SDF_<date>_<time>_<version>_<scan count>.sdf and skips an automatic backup when one
 * already exists for today. Otherwise it deletes files older than 60 days and verifies or repairs
 * the database before copying it, while CheckDailyBackup runs the same per-day check on its own.
 * GetFileList lists the folder by date range, and RestoreBackup copies a chosen file back only
 * when the version in its name matches the current one. Failures show a message box, are logged,
 * and come back as false or null.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;
using System.IO;
using System.Data.SqlServerCe;
using System.Management;
using FileManager;

namespace IDVisorTouch
{
    /// <summary>
    /// Pairs a backup entry's name with a timestamp; GetFileList fills fDate from LastWriteTime.
    /// </summary>
    public class FileRec
    {
        private DateTime fdate;
        private  string  fname;
        public DateTime fDate
        {
            get { return fdate; }
            set { fdate = value; }
        }
        public string fName
        {
            get { return fname; }
            set { fname = value; }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public FileRec(DateTime fdate, string fname)
        {
            this.fDate = fdate; this.fName = fname;
        }
    }    
    public class DBBackupManager
    {
        #region Class Methods

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public static bool CheckDailyBackup(string backupPathName)
        {
            // Month and day are zero padded, so no two days give the same name.
            string fileName = DateTime.Now.ToString("yyyyMMdd");           
           
            // The trailing wildcard matches whatever time, version and scan count MakeDBBackup
            // appends after the date.
            string strBackupFilePattern = "SDF_"+fileName+"_*.sdf";

            try
            {
                if (!Directory.Exists(backupPathName))
                {
                    Directory.CreateDirectory(backupPathName);
                }
                if (Directory.Exists(backupPathName))
                {
                    string[] backupArgs = Directory.GetFiles(backupPathName, strBackupFilePattern);
                    // Any file matching today's pattern counts, whether a manual or an automatic
                    // backup made it.
                    if (backupArgs.Length >= 1)
                    {
                        return true;
                    }
                    else  return false;
                }
                else return false;
                }
                
            catch (System.Exception exp)
            {
                MessageBox.Show("DB Backup Failed: " + exp.Message);
                FileManager.FileStore.WriteErrLogFile("DB Backup Failed: " + exp.Message);
                return false;
            }
        }
      public static bool MakeDBBackup(bool bManualBackup, string backupPathName, string connectionString, string databaseFilePath)
        {
            // The version goes into the name so that RestoreBackup can read it back as the fourth
            // '_'-separated part.
            int ScanningCount = DBSize.GetScansCount(connectionString);
            string fileName = DateTime.Now.ToString("yyyyMMdd");
            string fileTime = DateTime.Now.ToString("HHmmss");
            // The name is SDF_<date>_<time>_<db version>_<scan count>.sdf, with the date and time
            // zero padded.
            string strFileName = "SDF_" + fileName+"_"+fileTime + "_" + DatabaseVersion.GetDBVersion(connectionString) + "_" + ScanningCount.ToString() + ".sdf"; 

            string strBackupFilePattern = "SDF_" + fileName + "_*.sdf";
            SqlCeEngine engine = null;
            try
            {
                if (!Directory.Exists(backupPathName))
                {
                    Directory.CreateDirectory(backupPathName);
                }
                string[] backupArgs = Directory.GetFiles(backupPathName, strBackupFilePattern);
                // A manual backup always goes on even if today already has one. An automatic one
                // stops here and still reports success.
                if (Directory.Exists(backupPathName) && backupArgs.Length >= 1 && !bManualBackup  )
                {
                    return true;
                }
                else
                {
                  
                    List<FileInfo> list = new List<FileInfo>();
                    DirectoryInfo dir = new DirectoryInfo(backupPathName);
                    foreach (FileInfo fi in dir.GetFiles())
                    {
                        // Age is compared by calendar date of creation, so the hour of creation
                        // does not matter. Every file in the folder is checked, not only the SDF_
                        // ones.
                        if (DateTime.Now.Date.Subtract(fi.CreationTime.Date).TotalDays > 60)
                        {
                            list.Add(fi);
                        }
                    }
                    foreach (FileInfo v in list) { v.Delete(); }

                    engine = new SqlCeEngine(connectionString);
                    // When Verify fails, Repair with RecoverCorruptedRows runs on the database
                    // named by the connection string before the copy, so the backup holds the
                    // repaired data.
                    if (!engine.Verify())
                    {
                        MessageBox.Show("Database is not Good!\nPlz Wait: Repairing and Shrinking Database.......");
                        FileManager.FileStore.WriteErrLogFile("Database is not Good!\nPlz Wait: Repairing and Shrinking Database.......");
                        engine.Repair(connectionString, RepairOption.RecoverCorruptedRows);
                    }
                    // The engine is disposed before the copy; the finally block disposes it when
                    // an exception skips this line.
                    engine.Dispose();
                    FileInfo fileInfo = new FileInfo(databaseFilePath);
                    // Names include seconds, so a copy is skipped here only when two backups fall
                    // in the same second; with overwrite set to false, File.Copy would otherwise
                    // throw.
                    if (File.Exists(backupPathName + "\\" + strFileName) == false)
                    {
                        File.Copy(databaseFilePath, backupPathName + "\\" + strFileName, false);                          
                        FileManager.FileStore.WriteErrLogFile("Database is good! and Copied to BackupFolder");
                    }
                }
            }
            catch (System.Exception exp)
            {
                MessageBox.Show("DB Not Copied: " + exp.Message);
                FileManager.FileStore.WriteErrLogFile("DB Not Copied: " + exp.Message);
                return  false;
               
            }
            finally
            {
                if (engine != null) engine.Dispose();
            }
            // Also reached when a manual backup skipped the copy because a file with the same name
            // already existed.
            return true;
        }
      /// <summary>
      /// Returns entries whose LastWriteTime lies between start and end plus 24 hours, ordered by
      /// creation time, or null when the folder cannot be read.
      /// </summary>
      public static List<FileRec> GetFileList(DateTime start, DateTime end, string backupPathName)
        {
            List<FileRec> files = new List<FileRec>();

            try
            {
                DirectoryInfo dir = new DirectoryInfo(backupPathName);

                // GetFileSystemInfos returns subdirectories as well as files, so both can appear
                // in the result.
                FileSystemInfo[] f = dir.GetFileSystemInfos();
                List<FileSystemInfo> fo = new List<FileSystemInfo>();
                for (int i = 0; i < f.Length; i++)
                {
                    fo.Add(f[i]);
                }

                // Sorting uses CreationTime even though the filter below uses LastWriteTime.
                fo.Sort(new FileDateComparer());

                List<FileRec> fList = new List<FileRec>();

                // Adding 24 hours makes a date-only end cover that whole day: an end at midnight
                // of day D admits entries written up to midnight of day D+1.
                end = end.AddHours(24);

                for (int i = 0; i < fo.Count; i++)
                {
                    if (fo[i].LastWriteTime >= start && fo[i].LastWriteTime <= end)
                    {
                        fList.Add(new FileRec(fo[i].LastWriteTime, fo[i].Name));
                    }
                }
                files = fList;
            }
            catch (Exception e)
            {
                MessageBox.Show("DBBackupList: " + e.Message);
                FileManager.FileStore.WriteErrLogFile("DBBackupList: " + e.Message);
                files = null;
            } 
            return files;
        }   
      /// <summary>
      /// Replaces the database file with the chosen backup. It returns false for a missing file, a
      /// version mismatch or a failed copy, and the version is checked before anything is copied.
      /// </summary>
      public static bool RestoreBackup(string databaseFilePath, string filename, string backupPathName, string connectionString)
        {
            try
            {
                if (File.Exists(backupPathName + "\\" + filename) == true)
                {
                    
                        // The version is the fourth '_'-separated part of the name that
                        // MakeDBBackup writes; a name with fewer parts throws, which is caught as
                        // a restore failure.
                        if ((filename.Split('_')[3] == DatabaseVersion.GetDBVersion(connectionString)))
                        {
                            // Overwrite is allowed so the current database file is replaced.
                            File.Copy(backupPathName + "\\" + filename, databaseFilePath, true);                       
                            return true;
                        }
                        else
                        {
                            MessageBox.Show("Selected Backup file version can't be restored!\n Please select proper backup file.", "DB Version Missmatched",  MessageBoxButtons.OK ,MessageBoxIcon.Hand , MessageBoxDefaultButton.Button1);
                            // Throwing sends the mismatch into the catch below, which shows a
                            // second message and logs it before returning false.
                            throw new System.Exception(filename + "is Not Restored");
                        }
                    
                }
                else
                {
                    MessageBox.Show(filename + "is not exist.", "Backup file is missing", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    throw new System.Exception(filename + "is not exist.");
                }

            }
            catch (Exception e)
            {
                MessageBox.Show("Couldn't Restored Database. Backup Failed: " + e.Message);
                FileManager.FileStore.WriteErrLogFile("Couldn't Restored Database. Backup Failed: " + e.Message);
                return false;
            }
        } 

        #endregion

    }
    
    /// <summary>
    /// Orders entries by CreationTime, oldest first. Equal times compare as 0, and because
    /// List.Sort is not stable, such entries may come out in either order.
    /// </summary>
    public class FileDateComparer : IComparer<FileSystemInfo>
    {

        public  int Compare(FileSystemInfo O1, FileSystemInfo O2)
        {
            if (O1.CreationTime == O2.CreationTime)
                return 0;
            else if (O1.CreationTime < O2.CreationTime)
                return -1;
            else if (O1.CreationTime > O2.CreationTime)
                return 1;
            return 0;
        }
    }
    public class ShowDirSize
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static long FileSize(string strDir, string strFile)
        {	
            long fileLength=0;
            DirectoryInfo di = new DirectoryInfo(strDir);
            FileInfo[] fi = di.GetFiles();
            foreach(FileInfo fnext in fi)
            {
                if (fnext.Name == strFile)
                {
                    fileLength = fnext.Length;
                }
            }
            return fileLength;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static long FileSize(string filePath)
        {
            FileInfo fileInfo = new FileInfo(filePath);
            return fileInfo.Length;
            
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static long DirSize(DirectoryInfo d)
        {
            long Size = 0;
            // Add file sizes.
            FileInfo[] fis = d.GetFiles();
            foreach (FileInfo fi in fis)
            {
                Size += fi.Length;
            }
            // Add subdirectory sizes.
            DirectoryInfo[] dis = d.GetDirectories();
            foreach (DirectoryInfo di in dis)
            {
                Size += DirSize(di);
            }
            return (Size);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static int NumberOfFiles(string strDir)
        {
            // Counts only files directly in strDir, not subdirectories or their contents.
            return Directory.GetFiles(strDir).Length;	
        }
    }
}
