using System;

/// <summary>
/// DP search: the depository participant typed as "DPID-DP name".
/// </summary>
public partial class UserControls_DPSearch : System.Web.UI.UserControl
{
    public string DP
    {
        get { return txtDP.Text.Trim(); }
        set { txtDP.Text = value; }
    }

    public bool Enabled
    {
        get { return txtDP.Enabled; }
        set { txtDP.Enabled = value; }
    }

    public string TextCSS
    {
        set { txtDP.CssClass = value; }
    }
}
