/*
 * Reads deployment switches and the log path from appSettings each time a property is read.
 */
using System;
using System.Configuration;

namespace FT.GenericBL
{
    /// <summary>
    /// Deployment settings read from web.config appSettings.
    /// </summary>
    public static class GenericConfigManager
    {
        public static bool IsAdminUser
        {
            get { return GetBoolSetting("IsAdminUser"); }
        }

        public static bool EXCEPTION_STACKTRACE_STATUS
        {
            get { return GetBoolSetting("ExceptionStackTraceStatus"); }
        }

        public static string ERROR_LOG_FILE
        {
            get { return ConfigurationManager.AppSettings["ErrorLogFile"]; }
        }

        private static bool GetBoolSetting(string sKey)
        {
            string sValue = ConfigurationManager.AppSettings[sKey];
            // A setting counts as true only when, trimmed and upper-cased, it is TRUE or Y; ' y '
            // is true, while 'yes', an empty value or a missing key is false.
            return !string.IsNullOrEmpty(sValue) && (sValue.Trim().ToUpper() == "TRUE" || sValue.Trim().ToUpper() == "Y");
        }
    }
}
