using System;

namespace Cards
{
    /// <summary>
    /// The last magnetic-stripe card read. Parse splits the three tracks of the AAMVA layout:
    /// track 1 "%" state(2) city "^" last$first$middle[$suffix] "^" address "^" "?",
    /// track 2 ";" IIN(6) number "=" expiry YYMM, birth CCYYMMDD, number overflow "?",
    /// track 3 "%" or "#" versions(2) postal code(11) class(2) restrictions(10) endorsements(4) sex(1) ... "?".
    /// Fields a track does not carry stay empty.
    /// </summary>
    public static class CardSession
    {
        public static string State = "", City = "", LastName = "", FirstName = "", MiddleName = "", NameSuffix = "",
            Address = "", LicenseNumber = "", BirthYear = "", BirthMonthDay = "", ExpirationDate = "",
            ZipCode = "", Sex = "", CountryCode = "", CheckValue = "", ReferenceCode = "", IssueDate = "",
            PersonalNumber = "", ValidUntil = "";

        /// <summary>
        /// Returns false when track 1 or track 2 is missing or malformed; the fields of a track
        /// that was read are kept.
        /// </summary>
        public static bool Parse(string text)
        {
            State = City = LastName = FirstName = MiddleName = NameSuffix = Address = LicenseNumber = "";
            BirthYear = BirthMonthDay = ExpirationDate = ZipCode = Sex = CountryCode = CheckValue = "";
            ReferenceCode = IssueDate = PersonalNumber = ValidUntil = "";
            bool track1 = false, track2 = false;
            foreach (string track in text.Split('?'))
            {
                string t = track.Trim('\r', '\n', ' ');
                if (t.StartsWith("%") && !track1 && t.Length > 3 && char.IsLetter(t[1]))
                {
                    track1 = ParseTrack1(t.Substring(1));
                }
                else if (t.StartsWith(";"))
                {
                    track2 = ParseTrack2(t.Substring(1));
                }
                else if ((t.StartsWith("%") || t.StartsWith("#")) && t.Length > 30)
                {
                    ZipCode = t.Substring(3, 11).Trim();
                    Sex = t[30] == '1' ? "M" : t[30] == '2' ? "F" : t.Substring(30, 1).Trim();
                }
            }
            return track1 && track2;
        }

        private static bool ParseTrack1(string t)
        {
            string[] fields = t.Substring(2).Split('^');
            State = t.Substring(0, 2);
            if (fields.Length < 3)
            {
                return false;
            }
            City = fields[0].Trim();
            string[] names = fields[1].Split('$');
            LastName = names[0].Trim();
            FirstName = names.Length > 1 ? names[1].Trim() : "";
            MiddleName = names.Length > 2 ? names[2].Trim() : "";
            NameSuffix = names.Length > 3 ? names[3].Trim() : "";
            Address = fields[2].Replace('$', ' ').Trim();
            return true;
        }

        private static bool ParseTrack2(string t)
        {
            int separator = t.IndexOf('=');
            if (separator < 7 || t.Length < separator + 13)
            {
                return false;
            }
            string dates = t.Substring(separator + 1, 12);
            foreach (char c in dates)
            {
                if (!char.IsDigit(c))
                {
                    return false;
                }
            }
            ReferenceCode = t.Substring(0, 6);
            LicenseNumber = t.Substring(6, separator - 6) + t.Substring(separator + 13).TrimEnd('=');
            BirthYear = dates.Substring(4, 4);
            BirthMonthDay = dates.Substring(8, 4);
            ExpirationDate = ExpiryYYYYMMDD(dates.Substring(0, 2), dates.Substring(2, 2), dates.Substring(8, 2), dates.Substring(10, 2));
            return true;
        }

        /// <summary>
        /// The stripe holds the expiry as YYMM. Month 77 never expires (empty), 88 is the end of the
        /// birth month, 99 the birthday, in year YY; any other month expires at its end.
        /// </summary>
        private static string ExpiryYYYYMMDD(string yy, string mm, string birthMonth, string birthDay)
        {
            int year = 2000 + int.Parse(yy);
            if (mm == "77")
            {
                return "";
            }
            int month = int.Parse(mm == "88" || mm == "99" ? birthMonth : mm);
            if (month < 1 || month > 12)
            {
                return "";
            }
            int day = DateTime.DaysInMonth(year, month);
            if (mm == "99")
            {
                day = Math.Min(day, int.Parse(birthDay));
            }
            return year.ToString("0000") + month.ToString("00") + day.ToString("00");
        }
    }
}
