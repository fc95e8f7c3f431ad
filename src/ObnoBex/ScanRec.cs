namespace ObnoBex
{
    /// <summary>
    /// One earlier scan of the same customer, as SaveToDatabase returns it: its number in the
    /// list, the scan's time and date, and two text columns of the scan row (birth date and
    /// licence number for a card scan).
    /// </summary>
    public class ScanRec
    {
        public int Number;
        public string Time;
        public string Date;
        public string Birth;
        public string License;

        public ScanRec(int number, string time, string date, string birth, string license)
        {
            Number = number;
            Time = time;
            Date = date;
            Birth = birth;
            License = license;
        }
    }
}
