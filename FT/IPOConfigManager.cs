using System.Configuration;

namespace FT.IPOBL
{
    /// <summary>
    /// IPO and bond settings read from web.config appSettings.
    /// </summary>
    public static class IPOConfigManager
    {
        /// <summary>
        /// Name of the generic terms and conditions file in the Files folder.
        /// </summary>
        public static string IPO_TERMS_CONDITIONS_FILE
        {
            get { return ConfigurationManager.AppSettings["IPOTermsConditionsFile"]; }
        }
    }
}
