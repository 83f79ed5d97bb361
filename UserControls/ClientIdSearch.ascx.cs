/*
 * A user control that pairs a group drop-down with a client-id text box and checks a client
 * against the database. BindGroupId fills the group list from the admin connection. The Validate
 * methods each run a one-row existence query on the bidding connection, using the current
 * session's user. Callers must call BindGroupId before setting GroupId, because the setter ignores
 * any value not already in the list. Hide, TextFocus and Enabled act on the rendered controls.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using FT.GenericBL;

/// <summary>
/// Client-id search: the group and client id of a registered client, with the database checks on them.
/// </summary>
public partial class UserControls_ClientIdSearch : System.Web.UI.UserControl
{
    public DropDownList GroupIdControl
    {
        get { return ddlGroupId; }
    }

    public TextBox ClientIdControl
    {
        get { return txtClientId; }
    }

    public Label ClientIdCaption
    {
        get { return lblClientId; }
    }

    public string ClientId
    {
        // The value is trimmed on read but stored untrimmed on write.
        get { return txtClientId.Text.Trim(); }
        set { txtClientId.Text = value; }
    }

    public string GroupId
    {
        get { return ddlGroupId.SelectedValue; }
        set
        {
            // Setting SelectedValue to a value the list lacks would throw, so unknown or
            // not-yet-bound group ids are dropped silently.
            if (ddlGroupId.Items.FindByValue(value) != null)
            {
                ddlGroupId.SelectedValue = value;
            }
        }
    }

    public bool Hide
    {
        set { pnlClientIdSearch.Style["display"] = value ? "none" : ""; }
    }

    public string TextFocus
    {
        set
        {
            // Only the exact string "Y" gives focus; null or any other value does nothing.
            if (value == "Y")
            {
                txtClientId.Focus();
            }
        }
    }

    public bool Enabled
    {
        // Reports the text box alone; the setter below keeps both controls in step.
        get { return txtClientId.Enabled; }
        set
        {
            txtClientId.Enabled = value;
            ddlGroupId.Enabled = value;
        }
    }

    /// <summary>
    /// "Select", then the groups; only the signed-in user's own group when they have one.
    /// </summary>
    public void BindGroupId()
    {
        try
        {
            LoggedinUser objUser = SessionManager.GetLoggedinUser;
            // With no group on the user, an empty string makes @p0 = '' true, so every group is
            // listed; an admin in G01 gets only G01.
            DataSet dsGroups = DataAccess.GetDataSet(objUser.UserInfo.WEBADMINConString,
                "select sgroupid, sgroupid || ' - ' || sgroupname as sgroupname from groups where (@p0 = '' or sgroupid = @p0) order by sgroupid",
                objUser.GroupId ?? string.Empty);
            ddlGroupId.DataSource = dsGroups.Tables[0];
            ddlGroupId.DataTextField = "sGroupName";
            ddlGroupId.DataValueField = "sGroupId";
            ddlGroupId.DataBind();
            // Inserted after DataBind, because binding replaces the list's items unless appending
            // is turned on.
            ddlGroupId.Items.Insert(0, new ListItem("Select", string.Empty));
        }
        catch (Exception ex)
        {
            // Failures are logged and swallowed, so the list can be left with no groups and no
            // "Select" entry.
            ErrorLog.WriteLog("ClientIdSearch.ascx", "BindGroupId", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    public bool ValidateClientId(string sClientId, string sGroupId)
    {
        return ClientExists(sClientId, sGroupId, "");
    }

    /// <summary>
    /// False only for a client that exists and is inactive.
    /// </summary>
    public bool ValidateClientIdInactive(string sClientId, string sGroupId)
    {
        // Passes an extra condition so that only inactive rows match.
        return !ClientExists(sClientId, sGroupId, " and not bactive");
    }

    public bool ValidateProductAllowed(string sClientId, string sGroupId, int nProduct)
    {
        DataSet dsProduct = DataAccess.GetDataSet(SessionManager.GetLoggedinUser.UserInfo.IPOWEBConString,
            "select 1 from client_product where sclientid = @p0 and sgroupid = @p1 and nproductid = @p2", sClientId, sGroupId, nProduct);
        return dsProduct.Tables[0].Rows.Count > 0;
    }

    private bool ClientExists(string sClientId, string sGroupId, string sCondition)
    {
        DataSet dsClient = DataAccess.GetDataSet(SessionManager.GetLoggedinUser.UserInfo.IPOWEBConString,
            "select 1 from client where sclientid = @p0 and sgroupid = @p1" + sCondition, sClientId, sGroupId);
        return dsClient.Tables[0].Rows.Count > 0;
    }
}
