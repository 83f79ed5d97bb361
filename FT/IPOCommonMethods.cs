using System;
using System.Globalization;
using FT.GenericBL;

namespace FT.IPOBL
{
    public static class IPOCommonMethods
    {
        public static GenericResponse GetActivebanks(string sConString)
        {
            return DataAccess.GetResponse("IPOCommonMethods.cs", "GetActivebanks", sConString,
                "select sbankid, sbankname from bank where bactive order by sbankname");
        }

        /// <summary>
        /// Date and time as the page shows it.
        /// </summary>
        public static string GetNormalDate(DateTime dtDate)
        {
            return dtDate.ToString("dd-MMM-yyyy hh:mm tt", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The UI's dd-MM-yyyy date as yyyy-MM-dd, which Convert.ToDateTime reads in any culture.
        /// </summary>
        public static string ConvertToNormalDate(string sDate)
        {
            return DateTime.ParseExact(sDate.Trim(), "dd-MM-yyyy", CultureInfo.InvariantCulture).ToString("yyyy-MM-dd");
        }

        /// <summary>
        /// Makes a new session key for the user and group and keeps it in the profile database.
        /// </summary>
        public static string GetSessionId(string sUserId, string sGroupId, string sOCProfileConString)
        {
            string sSessionId = Guid.NewGuid().ToString("N");
            DataAccess.ExecuteNonQuery(sOCProfileConString,
                "insert into user_session (ssessionkey, suserid, sgroupid) values (@p0, @p1, @p2)",
                sSessionId, sUserId, sGroupId ?? string.Empty);
            return sSessionId;
        }
    }
}
