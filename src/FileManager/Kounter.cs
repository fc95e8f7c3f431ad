/*
 * Keeps one integer as text in a fixed file: WriteCounter replaces the whole file content,
 * creating the file first if needed, and ReadCounter parses it back.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace FileManager
{
    public class Kounter
    {
        static string dir = @"C:\Users\ageservices\AgeCheck\";
        static string fileName = "Kounter.txt";
        public static string pathway = dir + fileName;

        public static void WriteCounter(string StrData)
        {
            try
            {
                if (!File.Exists(pathway))
                {
                    // Close releases the handle that File.Create opens, so the write below can
                    // open the file.
                    File.Create(dir + fileName).Close();
                }
                if (File.Exists(pathway))
                {
                    File.WriteAllText(pathway, StrData);
                }
                else { MessageBox.Show("Can Not find file"); }
            }
            catch { MessageBox.Show("Can Not find file"); }
        }

        public static int ReadCounter()
        {
            int _ret = 0;
            string _retStr ;
            try
            {
                _retStr = File.ReadAllText(pathway);
                // A missing file or non-numeric text ends in the catch, and 0 is returned.
                _ret = Int32.Parse(_retStr);
                return (_ret);
            }
            catch { _ret = 0; }
            return (_ret);
        }
    }
}
