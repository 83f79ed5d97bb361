<%-- Stand-in for the separate sign-in service: not part of the product. It puts the signed-in user
     (SessionManager.GetLoggedinUser) into the session for the UserId and GroupId given to it, then
     redirects to ReturnUrl. It checks no password. --%>
<%@ Page Language="C#" %>
<%@ Import Namespace="FT.GenericBL" %>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e)
    {
        LoggedinUser objUser = new LoggedinUser();
        objUser.UserId = Request.QueryString["UserId"] ?? string.Empty;
        objUser.GroupId = Request.QueryString["GroupId"] ?? string.Empty;
        objUser.UserCode = objUser.UserId;
        objUser.GroupCode = objUser.GroupId;
        objUser.OCToken = Guid.NewGuid().ToString("N");
        Session[SessionManager.LOGGEDIN_USER] = objUser;
        Response.Redirect(Request.QueryString["ReturnUrl"] ?? "~/", false);
    }
</script>
