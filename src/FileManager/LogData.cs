/*
 * Appends data lines to a log file named from the caller's MMYYYY value plus ".txt" under
 * /Log/Data/. Three separate try blocks create the folder, create the file with a CSV header on
 * first use, and append the line. A failure in any step shows its own message box and does not
 * throw. The method then moves on to the next step.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Runtime.CompilerServices;


namespace FileManager
{
    public class LogData
    {
        #region Data
        /// <summary>
        /// Names are appended straight to this path, which ends with a separator, so logs land
        /// inside the folder.
        /// </summary>
        static string FileLocationStr = @"/Log/Data/"; // file location string

        /// <summary>
        /// These are the fifteen column names written as the first line of each new file. Data
        /// lines appended later are not checked against them.
        /// </summary>
        static string HeaderString = "MMDD,Date,Time,Type,FromDevice,ScannerType,AppV,Input,Threshold,Result,Decison,TotalTime,ScanningTime,ImageWidth,ImageHeight";
        #endregion

        #region Fill ID Photo
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void WriteString2File(string StrSwipeData, string MMYYYY)
        {
            // file name is fixed e.g 122023
            string FileNameStr = MMYYYY + @".txt"; // file name is fixed e.g 122023

            try
            {
                if (!Directory.Exists(FileLocationStr))
                {
                    Directory.CreateDirectory(FileLocationStr);
                }
            }
            catch
            {
                MessageBox.Show("Problem creating log folder!", "wr", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            try
           {
               // The header is written only when this call created the file, so an existing file
               // never gets a second header line.
               if (!File.Exists(FileLocationStr + FileNameStr))
               {
                   File.Create(FileLocationStr + FileNameStr).Close();

                   // generates header string
                   StreamWriter swh = File.AppendText(FileLocationStr + FileNameStr);
                   swh.AutoFlush = true;
                   swh.WriteLine(HeaderString);
                   swh.Close();
               }
           }
           catch
           {
               MessageBox.Show("Problem creating log file!", "wr", MessageBoxButtons.OK, MessageBoxIcon.Hand);
           }


            try
            {
                // If creating the file failed above, this check shows the "no log file" message
                // instead of throwing.
                if (File.Exists(FileLocationStr + FileNameStr))
                {
                    StreamWriter sw = File.AppendText(FileLocationStr + FileNameStr);
                    sw.AutoFlush = true;
                    sw.WriteLine(StrSwipeData);
                    sw.Close();
                }
                else { MessageBox.Show("Error! no log file.", "wr", MessageBoxButtons.OK, MessageBoxIcon.Hand); }
            }
            catch
            {
                MessageBox.Show("Problem updateing log file data!", "wr", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        #endregion
    }
}
