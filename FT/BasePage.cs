using System;
using System.Web;
using System.Web.UI;

namespace FT
{
    /// <summary>
    /// Base class of the site's pages.
    /// </summary>
    public class BasePage : Page
    {
        private int nMessageCount = 0;

        /// <summary>
        /// Physical path of the site's Files folder (terms and conditions files).
        /// </summary>
        public string FILESFolder
        {
            get
            {
                return Server.MapPath("~/Files/");
            }
        }

        /// <summary>
        /// Shows the message to the user on this response; the message may hold HTML.
        /// </summary>
        public void ShowCustomizedErrorMessage(string sMessage, Page objPage, Type objType)
        {
            nMessageCount++;
            string sScript = "ShowCustomizedErrorMessage(\"" + HttpUtility.JavaScriptStringEncode(sMessage) + "\");";
            objPage.ClientScript.RegisterStartupScript(objType, "CustomizedErrorMessage" + nMessageCount, sScript, true);
        }
    }
}
