/*
 * Checks whether the signed-in user holds an access right by looking for a user_acl row with the
 * session's user id and the right's id in the web admin database.
 */
using System.Data;

namespace FT.GenericBL
{
    /// <summary>
    /// Access rights of the signed-in user.
    /// </summary>
    public static class ACLManager
    {
        public static bool IsACLAllowed(int nACLId)
        {
            LoggedinUser objUser = SessionManager.GetLoggedinUser;
            DataSet dsACL = DataAccess.GetDataSet(objUser.UserInfo.WEBADMINConString,
                "select 1 from user_acl where suserid = @p0 and nacl = @p1", objUser.UserId, nACLId);
            return dsACL.Tables[0].Rows.Count > 0;
        }
    }
}
