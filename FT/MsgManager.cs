/*
 * Looks up the text for a message code in the messages table over the IPOWEB connection, and
 * returns the code itself when no row matches.
 */
using System.Configuration;
using System.Data;

namespace FT.GenericBL
{
    /// <summary>
    /// Texts of the message codes kept in the messages table.
    /// </summary>
    public static class MsgManager
    {
        public static string GetMsgCodeValue(string sMsgCode)
        {
            DataSet dsMsg = DataAccess.GetDataSet(ConfigurationManager.ConnectionStrings["IPOWEB"].ConnectionString,
                "select smsgtext from messages where smsgcode = @p0", sMsgCode);
            if (dsMsg.Tables[0].Rows.Count > 0)
            {
                // Only the first matching row's first column is used, so duplicate codes yield
                // whichever row the query returns first.
                return dsMsg.Tables[0].Rows[0][0].ToString();
            }
            // For example, a code with no row comes back unchanged.
            return sMsgCode;
        }
    }
}
