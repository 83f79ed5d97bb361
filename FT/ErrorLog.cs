/*
 * Appends one timestamped line per exception to a shared log file, optionally followed by the
 * stack trace, without ever letting logging throw to its caller.
 */
using System;
using System.IO;

namespace FT.GenericBL
{
    /// <summary>
    /// Appends errors to the log file named by the ErrorLogFile setting.
    /// </summary>
    public static class ErrorLog
    {
        private static readonly object objLock = new object();

        public static void WriteLog(string sPage, string sMethod, bool bStackTrace, Exception ex)
        {
            // Any failure while logging, including an unset ErrorLogFile path, is swallowed.
            try
            {
                string sEntry = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " | " + sPage + " | " + sMethod + " | " + ex.Message;
                if (bStackTrace)
                {
                    sEntry = sEntry + Environment.NewLine + ex.StackTrace;
                }
                // The lock keeps concurrent requests in this process from interleaving their
                // appends.
                lock (objLock)
                {
                    File.AppendAllText(GenericConfigManager.ERROR_LOG_FILE, sEntry + Environment.NewLine);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
