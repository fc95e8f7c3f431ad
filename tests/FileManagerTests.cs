/*
 * Checks the two file writers: the error log appends every message in call order, and a monthly
 * log file gets its header line once, before the data lines.
 */
using System;
using System.IO;
using FileManager;
using Xunit;

namespace ObnoBex.Tests
{
    public class FileManagerTests
    {
        [Fact]
        public void ErrorLogAppendsEachMessage()
        {
            // A new GUID makes this run's messages unique, because the error log file is shared
            // and kept between runs.
            string mark = Guid.NewGuid().ToString("N");
            FileStore.WriteErrLogFile("first " + mark);
            FileStore.WriteErrLogFile("second " + mark);
            string log = File.ReadAllText("/Log/Data/ErrLog.txt");
            Assert.True(log.IndexOf("first " + mark) < log.IndexOf("second " + mark));
            Assert.Contains("second " + mark + ",,", log);
        }

        [Fact]
        public void MonthlyLogWritesHeaderOnceThenLines()
        {
            // A unique month name means the file does not exist yet, so the first call writes the
            // header. The finally block deletes the file.
            string month = "T" + Guid.NewGuid().ToString("N");
            string path = "/Log/Data/" + month + ".txt";
            try
            {
                LogData.WriteString2File("a,1", month);
                LogData.WriteString2File("b,2", month);
                string[] lines = File.ReadAllLines(path);
                Assert.Equal(3, lines.Length);
                Assert.StartsWith("MMDD,Date,Time,Type", lines[0]);
                Assert.Equal(new[] { "a,1", "b,2" }, new[] { lines[1], lines[2] });
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
