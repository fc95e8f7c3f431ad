/*
 * Appends text lines to an error log in a fixed folder, creating the folder and the file when they
 * are missing. WriteErrLogFile builds one comma-separated record from a message, two localized
 * strings and the current date and time, then passes it to WriteString2File. If a write leaves the
 * main log above 1,000,000 bytes, the main log is deleted and the same line goes to a second file.
 * That second file is deleted in turn once it passes 5000 bytes. AutoFlush pushes each line to
 * disk right away.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Runtime.CompilerServices;



namespace FileManager
{
    public class FileStore
    {
        static string strFileLocation = @"/Log/Data/";
        static string strFileErrLogName = @"ErrLog.txt";
        static string strFileErrLogH2HAgeName = @"ErrLog_H2HAge.txt";

        #region Fill Hot List
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void WriteString2File(string StrSwipeData)
        {
            if (!Directory.Exists(strFileLocation))
            {
                Directory.CreateDirectory(strFileLocation);
            }
            // The folder ends with a separator, so the file is "/Log/Data/ErrLog.txt" inside it.
            if (!File.Exists(strFileLocation + strFileErrLogName))
            {
                File.Create(strFileLocation + strFileErrLogName).Close();
            }
            // This check runs again after the create step, so the else branch shows a message only
            // if the file still cannot be found.
            if (File.Exists(strFileLocation + strFileErrLogName))
            {
                StreamWriter sw = File.AppendText(strFileLocation + strFileErrLogName);
                sw.AutoFlush = true;
                sw.WriteLine(StrSwipeData);
                // The length includes the line just written, so the line that crosses the limit is
                // written, then lost with the deleted file, and kept only in the second file.
                if (sw.BaseStream.Length > 1000000)
                {
                    sw.Close();
                    File.Delete(strFileLocation + strFileErrLogName);
                    if (!File.Exists(strFileLocation + strFileErrLogH2HAgeName))
                    {
                        File.Create(strFileLocation + strFileErrLogH2HAgeName).Close();
                    }
                    StreamWriter swh = File.AppendText(strFileLocation + strFileErrLogH2HAgeName);
                    swh.AutoFlush = true;
                    swh.WriteLine(StrSwipeData);
                    if (swh.BaseStream.Length > 5000)
                    {
                        swh.Close();
                        File.Delete(strFileLocation + strFileErrLogH2HAgeName);
                    }
                    swh.Close();
                }
                sw.Close();
            }
            else
            {
                MessageBox.Show(Localization.StringTable.Qt8DPbgXKS(39286));
            }
        }
        #endregion

        #region Wriet EXc exceptions log file
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void WriteErrLogFile(string ErrMessage)
        {
            char CSVComma = ',';
            String StrErrLogSaveInfo;

            // For a message "Timeout" the record is prefix + "Timeout,," + date + "," + time + ","
            // + suffix, in the current culture's formats.
            StrErrLogSaveInfo = Localization.StringTable.Qt8DPbgXKS(39372) + ErrMessage + CSVComma + CSVComma;
            StrErrLogSaveInfo += System.DateTime.Now.ToShortDateString() + CSVComma + System.DateTime.Now.ToLongTimeString() + CSVComma + Localization.StringTable.Qt8DPbgXKS(39424);
            FileStore.WriteString2File(StrErrLogSaveInfo);

        }
        #endregion
    }
}
