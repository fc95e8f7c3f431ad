/*
 * Parses a date of birth and an ID expiry date from fixed-width digit strings, works out the age
 * in years, months and days against the local clock, and checks it against an alcohol and a
 * tobacco minimum age. CheckAge is the entry point: it clears the parsed date fields, fills them
 * through the Convert methods and, when the birth month and year parsed, runs SetAgeYear. A caller
 * then runs CalculateAgeStatusWDayExpiration or CalculateAgeStatusWhenNoExpiration, which read
 * those fields, set the expiry flag and age bracket, and build the status text through
 * SetSwipeStatus. All results live in instance fields, so each check overwrites the previous one.
 */
using System;

namespace ObnoBex
{
    public class AgeClass
    {
        /// <summary>
        /// Parsed birth and expiry date parts; 0 means the part was missing or failed to parse, and
        /// later steps test for that 0.
        /// </summary>
        private int idDOBYear;
        private int idDOBMonth;
        private int idDOBDay;
        private int idEXPYear;
        private int idEXPMonth;
        private int idEXPDay;
        /// <summary>
        /// Age parts written by SetAgeYear; Age_Month and Age_Day are both 0 only on the birthday
        /// itself.
        /// </summary>
        private int ageYear;
        private int ageMonth;
        private int ageDay;
        /// <summary>
        /// Backs SwipeStatus; SetSwipeStatus clears it and then appends space-prefixed tokens to
        /// it.
        /// </summary>
        private string statusString;
        /// <summary>
        /// Clamped to 15..30 by SetAgeBracket, or 0 after a status method returns early.
        /// </summary>
        private int ageBracket;
        /// <summary>
        /// A limit of 0 switches that check off: UnderAAge/UnderTAge test for 0, and SetSwipeStatus
        /// can never fail it because SetAgeYear never leaves Age_Year below 0.
        /// </summary>
        private int alcoholAge;
        private int tobaccoAge;
        private bool idExpired;
        private bool isBirthday;

        /// <summary>
        /// Only the limits are set here; every date and age field starts at 0 until CheckAge runs.
        /// </summary>
        public AgeClass(int AlcoholAge, int TobaccoAge)
        {
            statusString = "";
            alcoholAge = AlcoholAge;
            tobaccoAge = TobaccoAge;
        }
        public string SwipeStatus
        {
            get
            {
                return statusString;
            }
            set
            {
                 statusString=value;
            }
        }
        public int AgeBracket
        {
            get
            {
                return ageBracket;
            }
            set
            {
                 ageBracket=value;
            }
        }
        public int AlcoholAge
        {
            get
            {
               return alcoholAge;
            }
            set
            {
                 alcoholAge=value;
            }
        }
        public int TobaccoAge
        {
            get
            {
                return tobaccoAge;
            }
            set
            {
                 tobaccoAge=value;
            }
        }

        public int Age_Year
        {
            get
            {
                return ageYear;
            }
            set
            {
                 ageYear=value;
            }
        }
        public int Age_Month
        {
            get
            {
                return ageMonth;
            }
            set
            {
                 ageMonth=value;
            }
        }
        public int Age_Day
        {
            get
            {
                return ageDay;
            }
            set
            {
                 ageDay=value;
            }
        }
        public int ID_DOB_Year
        {
            get
            {
                return idDOBYear;
            }
            set
            {
                 idDOBYear=value;
            }
        }
        public int ID_DOB_Month
        {
            get
            {
                return idDOBMonth;
            }
            set
            {
                 idDOBMonth=value;
            }
        }

        public int ID_DOB_Day
        {
            get
            {
                return idDOBDay;
            }
            set
            {
                 idDOBDay=value;
            }
        }
        public int ID_EXP_Year
        {
            get
            {
                return idEXPYear;
            }
            set
            {
                 idEXPYear=value;
            }
        }
        public int ID_EXP_Month
        {
            get
            {
                return idEXPMonth;
            }
            set
            {
                 idEXPMonth=value;
            }
        }

        public int ID_EXP_Day
        {
            get
            {
                return idEXPDay;
            }
            set
            {
                 idEXPDay=value;
            }
        }

        public bool IDExpired
        {
            get
            {
                return idExpired;
            }
            set
            {
                 idExpired=value;
            }
        }

        public bool BirthDay
        {
            get
            {
                return isBirthday;
            }
            set
            {
                 isBirthday=value;
            }
        }

        /// <summary>
        /// Expected forms are "MMDD" for dobMMDD, "YYYY" for dobYear, and an 8-character
        /// year-month-day string for expYYMMDD, since it goes to ConvertExpirationYYYYMMDD.
        /// </summary>
        public bool CheckAge(string dobMMDD, string dobYear, string expYYMMDD)
        {
            bool result=true;

            //clear properties
            idDOBYear = 0;
            idDOBMonth = 0;
            idDOBDay = 0;
            idEXPYear = 0;
            idEXPMonth = 0;
            idEXPDay = 0;

            // The fields were zeroed first, so a part that fails to parse stays 0. The age needs
            // both the month and the year; the expiry check reads 0 as missing.
            result=ConvertDOBMD(dobMMDD);
            // ConvertDOBYear sits left of && so it runs even when the month failed; swapping the
            // operands would skip it and leave the year at 0.
            result = ConvertDOBYear(dobYear) && result;
            // Its result is ignored, so a bad expiry never makes CheckAge return false; it only
            // leaves the expiry fields at 0.
            ConvertExpirationYYYYMMDD(expYYMMDD);

            // Calculate age 
            if (result)
            {
                // The age is only computed when the DOB month and year parsed.
                result=SetAgeYear();
            }
            // When false, SetAgeYear did not run and the Age_ fields still hold whatever the
            // previous call left there.
            return result;
        }

        /// <summary>
        /// Example: limit 21 and Age_Year 20 gives true; Age_Year 21 gives false.
        /// </summary>
        public bool UnderAAge()
        {
            if ((alcoholAge != 0) && (Age_Year < alcoholAge))
                return true;
            return false;
        }

        public bool UnderTAge()
        {
            if ((tobaccoAge != 0) && (Age_Year < tobaccoAge))
                return true;
            return false;
        }

        /// <summary>
        /// Only a 4-character string is converted; a non-numeric one makes Convert.ToInt16 throw,
        /// and "0000" returns false.
        /// </summary>
        public bool ConvertDOBYear(string dobyear)
        {
            bool returnResult = false;

            if (dobyear == null)
                return returnResult;

            if (dobyear.Length == 4)
            {
                idDOBYear = Convert.ToInt16(dobyear);
                if (idDOBYear != 0) returnResult = true;
            }
            return returnResult;
        }
        /// <summary>
        /// Example: "0315" gives month 3, day 15. Only the month decides the result, so "0300"
        /// returns true with day 0.
        /// </summary>
        public bool ConvertDOBMD(string dobMMDD)
        {
            bool returnResult = false;
            string mm;
            string dd;

            if (dobMMDD == null)
                return returnResult;

            if (dobMMDD.Length==4)
            { 
                idDOBMonth=0;
                 mm=dobMMDD.Substring(0,2);
                 dd=dobMMDD.Substring(2,2);
                idDOBMonth=Convert.ToInt16(mm);
                idDOBDay=Convert.ToInt16(dd);
                if (idDOBMonth != 0) returnResult = true;
            }
            return returnResult;
        }
        /// <summary>
        /// Reads a 4-character year-month form: "2712" stores year 27 and month 12, keeping the
        /// two-digit year as is and leaving the day untouched.
        /// </summary>
        public bool ConvertExpiration(string exp)
        {
            bool returnResult = false;

            if (exp == null)
                return returnResult;
            string yr;
            string mm;
            
            if (exp.Length==4)
            {
                idEXPMonth=0;
                 yr=exp.Substring(0,2);
                mm=exp.Substring(2,2);
                idEXPYear=Convert.ToInt16(yr);
                idEXPMonth=Convert.ToInt16(mm);
                if (idEXPMonth != 0) returnResult = true;
            }
            return returnResult;
        }
        /// <summary>
        /// Example: "20271231" sets 2027, 12 and 31 and returns true; every other length leaves all
        /// three fields unchanged.
        /// </summary>
        public bool ConvertExpirationYYYYMMDD(string exp)
        {
            bool returnResult = false;

            if (exp == null)
                return returnResult;
            string yr;
            string mm;
            string dd;
            
            if (exp.Length==8)
            {
                idEXPYear=0;
                idEXPMonth=0;
                idEXPDay=0;
                yr = exp.Substring(0, 4);
                mm=exp.Substring(4,2);
                dd=exp.Substring(6,2);
                // Each part is range-checked as text before conversion, so an out-of-range part
                // stays 0 while the others still convert: "20271331" stores year 2027 and day 31,
                // month 0, and returns false.
                if ((yr.CompareTo("1000")>= 0)  &&(yr.CompareTo("9999") <=0 ))
                    idEXPYear=Convert.ToInt16(yr);
             
                if ((mm.CompareTo("01")>= 0) &&(mm.CompareTo("12")<=0))
                    idEXPMonth=Convert.ToInt16(mm);
               
                if ((dd.CompareTo("01")>= 0) &&(dd.CompareTo("31")<=0))
                    idEXPDay=Convert.ToInt16(dd);

                if ((idEXPMonth > 0) && (idEXPDay > 0) && (idEXPYear > 0))
                     returnResult = true;

            }
            return returnResult;
        }

        /// <summary>
        /// Returns false when no birth year parsed or the birth year is not before the current one;
        /// otherwise true with years, months and days filled.
        /// </summary>
        private bool SetAgeYear()
        {
            bool returnResult = true;

            if (idDOBYear == 0)
            {
                returnResult = false;
                return returnResult;
            }
            DateTime dtnow = DateTime.Now;
            int nowDay=dtnow.Day;
            int nowMonth = dtnow.Month;
            int nowYear= dtnow.Year;

            // Example: today 10 March 2024, born 15 March 2000, gives 24 here; the steps below
            // lower it to 23 years, 11 months, 26 days.
            Age_Year=nowYear - idDOBYear;
            if (Age_Year <= 0)
            {
                Age_Year = 0;
                Age_Month = 0;
                Age_Day = 0;
                returnResult=false;
                return returnResult;
            }
            
            // A birth month later in the year borrows a year: born May 2000, today March 2024
            // gives month -2, then 10 months and 23 years.
            Age_Month=nowMonth - idDOBMonth;
            if (Age_Month<0)
            {
                 Age_Month = Age_Month +12;
                 Age_Year = Age_Year -1;
            }
            // Same month but the birth day not yet reached: the year drops and the month becomes
            // 12, so the day borrow below brings it to 11.
            if (Age_Month == 0)
            {
                int retDay = nowDay - idDOBDay;
                if (retDay < 0)
                {
                    Age_Year = Age_Year - 1;
                    Age_Month = Age_Month + 12;
                }
            }
            
            // A negative day borrows the length of the birth month, not of the month before today;
            // February always counts 28 days.
            Age_Day=nowDay - idDOBDay;
            if (Age_Day<0)
            {
                 switch (idDOBMonth)
                 {
                     case 1: //jan
                         Age_Day = Age_Day + 31;
                         break;
                     case 2: //feb
                         Age_Day = Age_Day + 28;
                         break;
                     case 3:
                         Age_Day = Age_Day + 31;
                         break;
                     case 4:
                         Age_Day = Age_Day + 30;
                         break;
                     case 5:
                         Age_Day = Age_Day + 31;
                         break;
                     case 6:
                         Age_Day = Age_Day + 30;
                         break;
                     case 7:
                         Age_Day = Age_Day + 31;
                         break;
                     case 8:
                         Age_Day = Age_Day + 31;
                         break;
                     case 9:
                         Age_Day = Age_Day + 30;
                         break;
                     case 10:
                         Age_Day = Age_Day + 31;
                         break;
                     case 11:
                         Age_Day = Age_Day + 30;
                         break;
                     case 12:
                         Age_Day = Age_Day + 31;
                         break;
                 }
                 Age_Month = Age_Month - 1;
            }
            return returnResult;
        }
        /// <summary>
        /// Needs CheckAge first. Returns whether the ID has expired and, when an expiry year is
        /// known, fills the bracket and status.
        /// </summary>
        public bool CalculateAgeStatusWDayExpiration()
        {

            IDExpired = false;
            ageBracket = 0;
            SwipeStatus = "";

            // With no parsed expiry year, status stays empty and bracket 0, and false is returned
            // as if not expired.
            if (ID_EXP_Year == 0)
            {
                return IDExpired;
            }

            DateTime dtnow = DateTime.Now;
            int nowDay=dtnow.Day;
            int nowMonth = dtnow.Month;
            int nowYear= dtnow.Year;

            // Year, then month in the same year, then day in the same month are compared; with
            // today 15 June 2024, an expiry of 14 June is expired and 15 June is not.
            if (ID_EXP_Year- nowYear < 0)
            {
                IDExpired = true;
            }
            if (ID_EXP_Year- nowYear == 0)
            {
                if (ID_EXP_Month - nowMonth < 0)
                {
                    IDExpired = true;
                }
            }
            if (ID_EXP_Year- nowYear == 0)
            {
                if (ID_EXP_Month - nowMonth == 0)
                {
                    if (ID_EXP_Day - nowDay < 0)
                    {
                        IDExpired = true;
                    }
                }
            }
            /* bracket is set 
                15 = 15
                16 = 16
                17 = 17
                18 = 18 
                19 = 19
                20 = 20
                21 = 21
                22 = 22
                23 = 23
                24 = 24
                25 = 25
                26 = 26
                27 = 27
                28 = 28
                29 = 29
                30 = 30
            */
            SetAgeBracket();
            // Passing true keeps the no-expiration token out of the status.
            SetSwipeStatus(true);

            return IDExpired;
        }

        /// <summary>
        /// Returns false and builds no status when Age_Year is 0, which covers a failed or missing
        /// age calculation.
        /// </summary>
        public bool CalculateAgeStatusWhenNoExpiration()
        {
            IDExpired = false;
            ageBracket = 0;
            SwipeStatus = "";
            if (Age_Year == 0)
            {
                return false;
            }
            SetAgeBracket();

            SetSwipeStatus(false);
            return true;
        }

        /// <summary>
        /// Tokens are appended in a fixed order. Example: limits 21 and 18, age 19, not expired,
        /// not a birthday, with an expiration gives " FAILED ALCOHOL 21"; the result always starts
        /// with a space when not empty.
        /// </summary>
        public void SetSwipeStatus(bool bHaveExpiration)
        {
            BirthDay = false;
            SwipeStatus = "";

            // Both parts are 0 only when today's month and day equal the birth month and day.
            if ((this.Age_Day == 0) && (this.Age_Month == 0))
                BirthDay = true;

            if (this.Age_Year < alcoholAge)
                statusString = statusString + " FAILED ALCOHOL " + alcoholAge.ToString();

            if (this.Age_Year < tobaccoAge)
                statusString = statusString + " FAILED TOBACCO " + tobaccoAge.ToString();

            // VALID needs the ID unexpired and both limits met, so an expired ID of an adult gets
            // only " ID EXPIRED".
            if ((!IDExpired) && (this.Age_Year >= alcoholAge) && (this.Age_Year >= tobaccoAge))
                statusString = statusString + " VALID";

            if (!bHaveExpiration)
                statusString = statusString + " NO EXPIRATION DATE ON ID";

            if (IDExpired)
                statusString = statusString + " ID EXPIRED";

            if (BirthDay)
                statusString = statusString + " BIRTHDAY";
            
        }

        /// <summary>
        /// Each range test is exclusive of the others, so exactly one sets the value: age 12 gives
        /// 15, 22 gives 22, 45 gives 30.
        /// </summary>
        private void SetAgeBracket()
        {
            int retAgeBracket = 0;
            if (Age_Year < 16) retAgeBracket = 15;
            if ((Age_Year >= 16) && (Age_Year < 17)) retAgeBracket = 16;
            if ((Age_Year >= 17) && (Age_Year < 18)) retAgeBracket = 17;
            if ((Age_Year >= 18) && (Age_Year < 19)) retAgeBracket = 18;
            if ((Age_Year >= 19) && (Age_Year < 20)) retAgeBracket = 19;
            if ((Age_Year >= 20) && (Age_Year < 21)) retAgeBracket = 20;
            if ((Age_Year >= 21) && (Age_Year < 22)) retAgeBracket = 21;
            if ((Age_Year >= 22) && (Age_Year < 23)) retAgeBracket = 22;
            if ((Age_Year >= 23) && (Age_Year < 24)) retAgeBracket = 23;
            if ((Age_Year >= 24) && (Age_Year < 25)) retAgeBracket = 24;
            if ((Age_Year >= 25) && (Age_Year < 26)) retAgeBracket = 25;
            if ((Age_Year >= 26) && (Age_Year < 27)) retAgeBracket = 26;
            if ((Age_Year >= 27) && (Age_Year < 28)) retAgeBracket = 27;
            if ((Age_Year >= 28) && (Age_Year < 29)) retAgeBracket = 28;
            if ((Age_Year >= 29) && (Age_Year < 30)) retAgeBracket = 29;
            if (Age_Year >= 30) retAgeBracket = 30;

            ageBracket = retAgeBracket;

       }


    }
}
