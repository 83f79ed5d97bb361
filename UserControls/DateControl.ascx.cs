using System;

/// <summary>
/// Date box holding a dd-MM-yyyy date.
/// </summary>
public partial class UserControls_DateControl : System.Web.UI.UserControl
{
    public string Text
    {
        get { return txtDate.Text.Trim(); }
        set { txtDate.Text = value; }
    }

    /// <summary>
    /// "Y" shows today's date when the box is empty.
    /// </summary>
    public string TodayDate
    {
        set
        {
            if (value == "Y" && txtDate.Text.Trim() == string.Empty)
            {
                txtDate.Text = DateTime.Today.ToString("dd-MM-yyyy");
            }
        }
    }

    /// <summary>
    /// "Y" enables the box, "N" disables it.
    /// </summary>
    public string Enabled
    {
        get { return txtDate.Enabled ? "Y" : "N"; }
        set { txtDate.Enabled = value != "N"; }
    }
}
