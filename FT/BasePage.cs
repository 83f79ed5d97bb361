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
            string sScript = "(function (sMessage) { var objDiv = document.createElement('div'); objDiv.className = 'customErrorMessage';"
                + " objDiv.innerHTML = sMessage; var objForm = document.forms[0]; objForm.insertBefore(objDiv, objForm.firstChild); })(\""
                + HttpUtility.JavaScriptStringEncode(sMessage) + "\");";
            objPage.ClientScript.RegisterStartupScript(objType, "CustomizedErrorMessage" + nMessageCount, sScript, true);
        }
    }
}
