/*
 * Gives the current web request access to the signed-in user stored in its session, and to
 * connection strings and settings looked up by name in configuration. UserInfo reads configuration
 * each time a property is read; LoggedinUser bundles the identity fields with one UserInfo.
 */
using System.Configuration;
using System.Web;

namespace FT.GenericBL
{
    /// <summary>
    /// Connection strings and settings of the signed-in user's deployment.
    /// </summary>
    public class UserInfo
    {
        public string IPOWEBConString { get { return GetConString("IPOWEB"); } }
        public string OMConString { get { return GetConString("OM"); } }
        public string PGWDBConString { get { return GetConString("PGWDB"); } }
        public string WEBADMINConString { get { return GetConString("WEBADMIN"); } }
        public string OCProfileDBConString { get { return GetConString("OCProfileDB"); } }
        public string OMIP { get { return ConfigurationManager.AppSettings["OMIP"]; } }

        private static string GetConString(string sName)
        {
            ConnectionStringSettings objSetting = ConfigurationManager.ConnectionStrings[sName];
            // A missing connection string yields an empty string instead of null.
            return objSetting == null ? string.Empty : objSetting.ConnectionString;
        }
    }

    /// <summary>
    /// The signed-in user, kept in the session by the sign-in service.
    /// </summary>
    public class LoggedinUser
    {
        public string UserId { get; set; }
        public string GroupId { get; set; }
        public string UserCode { get; set; }
        public string GroupCode { get; set; }
        public string OCToken { get; set; }
        public UserInfo UserInfo { get; set; }

        /// <summary>
        /// Strings start empty rather than null, and UserInfo is always present.
        /// </summary>
        public LoggedinUser()
        {
            UserId = string.Empty;
            GroupId = string.Empty;
            UserCode = string.Empty;
            GroupCode = string.Empty;
            OCToken = string.Empty;
            UserInfo = new UserInfo();
        }
    }

    public static class SessionManager
    {
        public const string LOGGEDIN_USER = "LoggedinUser";

        public static LoggedinUser GetLoggedinUser
        {
            // Needs a live HttpContext with a session; the as cast returns null when nothing, or
            // something other than a LoggedinUser, is stored under the key.
            get { return HttpContext.Current.Session[LOGGEDIN_USER] as LoggedinUser; }
        }
    }
}
