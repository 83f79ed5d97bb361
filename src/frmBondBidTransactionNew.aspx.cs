/*
 * Creates, modifies or displays one bond application, depending on the BidMode query value: "1" is
 * new, "2" is modify, and any other value is view. On the first request Page_Load binds the
 * category and client-type lists and builds the series columns of tblseries from the bond's series
 * data. It then loads bond summary details and, for existing applications, the saved bid, while
 * category changes enable only the series that category allows. Admin users choose a registered
 * client or type a walk-in client by hand, and other users bid for themselves. On submit,
 * cvTransaction_ServerValidate checks the client, lot size, payment and consent. btnBid_Click then
 * turns the grid into BondsBidSeries items and calls SaveTransaction, with a confirmation step
 * kept in Session["BondValidated"]; many steps address tblseries cells by fixed row index, so the
 * markup's row order is part of the contract.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using FT;
using FT.IPOBL;
using FT.GenericBL;

public partial class Bond_frmBondBidTransaction : FT.BasePage
{
    #region "Declarations"
    
    /// <summary>
    /// Kept in ViewState so the mode-specific title chosen on the first request survives postbacks;
    /// it reads null until Page_Load assigns it.
    /// </summary>
    public string TITLE_BIDTRANSACTION { get { return (string)ViewState["TITLE_BIDTRANSACTION"]; } set { ViewState["TITLE_BIDTRANSACTION"] = value; } }
    /// <summary>
    /// Caption pair that Page_Load assigns on every request; every branch there assigns the same
    /// two constants.
    /// </summary>
    public string strDPBenefLabel1;
    public string strDPBenefLabel2;
    /// <summary>
    /// Held in ViewState and read as an empty string while unset, so callers never get null; only
    /// the first request assigns it.
    /// </summary>
    protected string strTNCUrl { get { return (string)ViewState["strTNCUrl"] ?? ""; } set { ViewState["strTNCUrl"] = value; } }

    private const string BENEFICIARY_ID = "Beneficiary Id";
    private const string DP_ID = "DP Id";

    /// <summary>
    /// Per-request copy of the Session["BondValidated"] confirmation flag; it starts false on every
    /// request and btnBid_Click reloads it from the session before choosing which SaveTransaction
    /// overload to call.
    /// </summary>
    private bool bValidated = false;

    /// <summary>
    /// Number of tblseries columns in use including the caption column, that is series count plus
    /// one; the default is replaced on every request from hidSeriesCount, which CreateSeriesTable
    /// writes on the first request.
    /// </summary>
    int nSeries = 4;
    #endregion

    #region "Event Handlers"

    protected void Page_Load(object sender, EventArgs e)
    {
        // Restores the column count saved by CreateSeriesTable; it must run before any handler
        // loops over series columns, and Convert.ToInt32 throws if the hidden field is empty.
        nSeries = Convert.ToInt32(hidSeriesCount.Value);
        // The DP dropdown stays on the page only as a data holder paired with the beneficiary
        // list; txtDPId shows the DP text to the user instead.
        ddlDPId.Style.Add("display", "none");

        // Reset on each request; later in the same request btnBid_Click may relabel the button
        // "Confirm" once the confirmation step is reached.
        btnBid.Text = "Bid";
        btnBid.Enabled = true;
        // Every branch here assigns the same two captions, whatever the user type or walk-in
        // state.
        if (GenericConfigManager.IsAdminUser)
        {
            if (chkWalkinClient.Checked)
            {
                strDPBenefLabel1 = BENEFICIARY_ID;
                strDPBenefLabel2 = DP_ID;
            }
            else
            {
                strDPBenefLabel1 = BENEFICIARY_ID;
                strDPBenefLabel2 = DP_ID;
            }
        }
        else
        {
            strDPBenefLabel1 = BENEFICIARY_ID;
            strDPBenefLabel2 = DP_ID;
        }

        // One-time setup whose steps depend on the query string and on each other's order:
        // categories before client types, series columns before series details, bond code in the
        // hidden field before the summary grids.
        if (!IsPostBack)
        {
            // Clears any earlier confirmation so a fresh visit starts at the plain Bid step rather
            // than Confirm.
            Session["BondValidated"] = null;

            string sBondCode = string.Empty;
            string sBidMode;
            string sApplicationNo;

            // When no query value is present nothing is bound, and only the terms-and-conditions
            // path below is set.
            if (Request.QueryString.Count > 0)
            {
                // BondCode and BidMode must be present whenever any query value is; a missing key
                // yields null and Trim throws, which escapes Page_Load because this part has no
                // catch.
                sBondCode = Request.QueryString["BondCode"].Trim();              
                sBidMode = Request.QueryString["BidMode"].Trim();

                // Optional caller page, kept so btnBack_Click can send the user back to the
                // landing page instead of a list.
                if (Request.QueryString["Page"] != null)
                {
                    hdPage.Value = Request.QueryString["Page"].Trim();
                }

                // Categories are bound first because BindMappedClientType and SetCatSeriesDetails
                // read ddlIPOCategory.SelectedValue.
                BindCategory(sBondCode);
                sApplicationNo = "";
                // Modify and view both act on an existing application, so its number is required
                // here and kept in hdnApplicationNo for later postbacks and for the save in modify
                // mode.
                if (sBidMode == "2" || sBidMode == "3")
                {
                    sApplicationNo = Request.QueryString["ApplicationNo"].Trim();
                    hdnApplicationNo.Value = sApplicationNo;    
                }

                // For admins no client is chosen yet at this point, so the list falls back to the
                // bond's general client-type mapping; non-admins get the unfiltered mapped list.
                BindMappedClientType();
                AddJavaScriptAttributes();

                if (GenericConfigManager.IsAdminUser)
                {
                    chkWalkinClient.Focus(); 
                }           
                // Series columns must exist before SetBondCommonDetails and SetCatSeriesDetails,
                // which address tblseries cells by column index; CreateSeriesTable also sets
                // nSeries and hidSeriesCount.
                CreateSeriesTable(sBondCode);
                // Only "1" and "2" are tested, so any other mode value, including "3", takes the
                // view title and hides Clear.
                if (sBidMode == "1")
                {
                    TITLE_BIDTRANSACTION = "Bond Bid Entry - New Bid";
                    btnClear.Visible = true;
                    chkWalkinClient.Focus();
                }
                else if (sBidMode == "2")
                {
                    TITLE_BIDTRANSACTION = "Bond Bid Entry - Modify Bid";
                    btnClear.Visible = false;
                }
                else
                {
                    TITLE_BIDTRANSACTION = "Bond Bid Entry - View Bid";
                    btnClear.Visible = false;
                }
                hdnBondCode.Value = sBondCode;
                // The mode is kept in a hidden field because validation, save and Back branch on
                // it on later postbacks rather than rereading the query string.
                hdnBidMode.Value = sBidMode.ToUpper();
                // Relies on hdnBondCode having been set on the previous line, since the category
                // and interest grids read the bond code from there.
                SetBondCommonDetails(sBondCode);
                // For existing bids, GetBidDetails selects the saved category and then the series
                // for that category are enabled; for new bids the first bound category is used,
                // and nothing is enabled when the category list is empty.
                if (sBidMode == "2" || sBidMode == "3")
                {
                    GetBidDetails(sBondCode, sApplicationNo, sBidMode);
                    SetCatSeriesDetails(Convert.ToInt32(ddlIPOCategory.SelectedValue));
                }
                else if (!string.IsNullOrEmpty(ddlIPOCategory.SelectedValue))
                {
                    SetCatSeriesDetails(Convert.ToInt32(ddlIPOCategory.SelectedValue));
                }

                // Admins get the walk-in checkbox only when their ACL allows it, and for modify or
                // view the client cannot be changed, so the search control and the checkbox are
                // locked afterwards.
                if (GenericConfigManager.IsAdminUser)
                {
                    SetACLRestrictions();

                    tbClientId.Visible = true;
                    ClientIdSearchUC.BindGroupId();
                    if (sBidMode != "1")
                    {
                        EnableClientId(false);
                        chkWalkinClient.Enabled = false;
                    }
                }
                else
                {
                    // Non-admins bid only for themselves: their own registered details fill the
                    // form, and Bid stays disabled when those details cannot be loaded.
                    if (!IsClientDetailsAvailable(SessionManager.GetLoggedinUser.UserId,
                        SessionManager.GetLoggedinUser.GroupId, true))
                    {
                        btnBid.Enabled = false;
                    }
                    
                    // Besides the check, ValidateMappedClientType rebinds ddlIPOCategory and
                    // ddlClientType to the lists mapped for the user's client type, replacing what
                    // BindCategory bound earlier.
                    if (!ValidateMappedClientType(SessionManager.GetLoggedinUser.UserId,
                        SessionManager.GetLoggedinUser.GroupId, sBondCode))
                    {
                        btnBid.Enabled = false;
                        ShowCustomizedErrorMessage("This Bond is not Mapped with your Client Type", Page, GetType());
                    }
                    ddlBeneficiaryId.Focus();
                }

                // New bids get the walk-in or registered layout; for other modes the saved bid is
                // loaded here, which ends with DisableAllFields and, in view mode,
                // DisablePageControls.
                if (hdnBidMode.Value == "1")
                {
                    EnableDisableFields();
                }

                else
                {
                    sApplicationNo = Request.QueryString["ApplicationNo"].Trim();
                    hdnApplicationNo.Value = sApplicationNo;
                    GetBidDetails(sBondCode, sApplicationNo, sBidMode);
                }
                
                
                
            }

            string FilePath;
            try
            {
                FilePath = string.Empty;

                // A bond-specific terms page is used when a file named after the bond code exists,
                // otherwise the configured default; for example a bond code of B01 looks for
                // FILESFolder followed by "B01.htm".
                FilePath = hdnBondCode.Value+".htm";
                FilePath = FILESFolder + FilePath;
                if (System.IO.File.Exists(FilePath))
                {
                    strTNCUrl = FilePath;
                }
                else
                {
                    FilePath = IPOConfigManager.IPO_TERMS_CONDITIONS_FILE;
                    FilePath = FILESFolder + FilePath;

                    strTNCUrl = FilePath;
                }
            }
            catch (Exception ex)
            {
                // A failure here is only logged, which leaves strTNCUrl at its empty-string
                // default.
                ErrorLog.WriteLog("frmBondBidTransactionNew.aspx", "Page_Load", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
            }
        }
        // Re-added on every request because attributes of individual list items are not kept in
        // view state; the list must hold at least two items, item 0 mapped to mode '1' and item 1
        // to mode '2'.
        rblPaymentMode.Items[0].Attributes.Add("OnClick", "javascript:PaymentModeChanged_bonds('1');");
        rblPaymentMode.Items[1].Attributes.Add("OnClick", "javascript:PaymentModeChanged_bonds('2');");
    }

    /// <summary>
    /// The DP id is the first eight characters of the beneficiary value, for example
    /// "IN30012312345678" gives "IN300123"; the value must be at least eight characters long and
    /// must exist in ddlDPId, or the assignment throws.
    /// </summary>
    protected void ddlBeneficiaryId_OnSelectedIndexChanged(object sender, EventArgs e)
    {
        ddlDPId.SelectedValue = ddlBeneficiaryId.SelectedItem.Value.Substring(0, 8);
        txtDPId.Text = ddlDPId.SelectedItem.Text;
    }

    /// <summary>
    /// An application number is typed only for external applications; the text is cleared on every
    /// toggle so a number typed earlier is never sent once the box is unchecked.
    /// </summary>
    protected void ExternalApplication_CheckChanged(object sender, EventArgs e)
    {
        if (chkExternalApp.Checked)
        {
            txtApplicationNo.Enabled = true;
        }
        else
        {
            txtApplicationNo.Enabled = false;
        }
        txtApplicationNo.Text = string.Empty;
    }
    #endregion

    #region "Functions"
    /// <summary>
    /// Binds the first result table for the bond into the category dropdown; on a null or empty
    /// result the list keeps its previous items, and errors are only logged, so callers may see an
    /// empty SelectedValue.
    /// </summary>
    private void BindCategory(string strBondCode)
    {
        try
        {
            GenericResponse objResp = BondsTransaction.GetIPOApplicationCategory(SessionManager.GetLoggedinUser.UserInfo.IPOWEBConString, strBondCode);

            if (objResp != null && objResp.ResponseDataset != null)
            {
                if (objResp.ResponseDataset.Tables[0].Rows.Count > 0)
                {
                    ddlIPOCategory.DataSource = objResp.ResponseDataset.Tables[0];
                    ddlIPOCategory.DataTextField = "sAppCategoryDesc";
                    ddlIPOCategory.DataValueField = "nAppCategoryCode";
                    ddlIPOCategory.DataBind();
                }
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmBidTransaction.aspx", "BindIPOCategory", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }
    /// <summary>
    /// Fills the bond summary labels, exchange codes, collection banks, the category grid and a
    /// category-by-series interest grid, and for admins the bank list; everything runs inside one
    /// try, so a failure part way leaves the remaining controls unfilled.
    /// </summary>
    private void SetBondCommonDetails(string strBondCode)
    {
        try
        {
            Bond objbond = new Bond(SessionManager.GetLoggedinUser.UserInfo.IPOWEBConString);
            GenericResponse objResp = objbond.GetBondSeriesDetails(strBondCode);

            // Starts as an empty table so the column-building loop below still works when the
            // series call fails and dtSeries is never replaced.
            DataTable dtSeries = new DataTable();

            if (objResp.ResponseStatus)
            {
                lblBondCode.Text = strBondCode;
                lblBondName.Text = objbond.BondName;
                lblBondName1.Text = objbond.BondName;
                lblRatingAgency.Text = objbond.RatingAgency.ToUpper();
                lblBondRating.Text = objbond.Rating.ToString();

                // The registrar id from the bond is resolved to a display name by scanning the
                // full registrar list; an unknown id shows as an empty label.
                string sRegistrarName = GetRegistrar(objbond.RegistrarId);
                lblRegistrar.Text = sRegistrarName;
                lblLeadMgr.Text = objbond.LeadManager;
                lblInvestment.Text = objbond.InvestDetails;
                lblOtherDetail.Text = objbond.OtherDetails;
                dtSeries = objbond.Series;

                if (objbond.ExchangeMapper != null)
                {
                    foreach (DataRow dr in objbond.ExchangeMapper.Rows)
                    {
                        // Rows whose nExchangeID is 98 fill the NSE code label and rows with 99
                        // fill the BSE code label; any other exchange id is ignored.
                        if (Convert.ToInt32(dr["nExchangeID"].ToString()) == 98)
                        {
                            lblNSECode.Text = dr["sExchangeCode"].ToString();
                        }
                        else if (Convert.ToInt32(dr["nExchangeID"].ToString()) == 99)
                        {
                            lblBSECode.Text = dr["sExchangeCode"].ToString();
                        }
                    }               
                }

                if (objbond.CollectionBank != null)
                {
                    gvCollectionBankMapping.DataSource = objbond.CollectionBank;
                    gvCollectionBankMapping.DataBind();
                }
                
            }

            // Reads the bond code from hdnBondCode rather than the parameter, so Page_Load must
            // set that hidden field before calling this method, as it does.
            objResp = BondsTransaction.GetIPOApplicationCategory(SessionManager.GetLoggedinUser.UserInfo.IPOWEBConString
                , hdnBondCode.Value);

            if (objResp != null && objResp.ResponseDataset != null)
            {
                gvCatDetails.DataSource = objResp.ResponseDataset.Tables[0];
                gvCatDetails.DataBind();
            }

            //to bind category interest rate  as series wise

            objResp = BondsTransaction.GetSeriesIntDetails(SessionManager.GetLoggedinUser.UserInfo.IPOWEBConString
                , hdnBondCode.Value, 0, "BM", "");

            // Builds a fixed-shape pivot table: Category, one column per series name, padding
            // columns Series1 to Series6 so at most six series give six series columns, then
            // StartDate, EndDate, MinBonds and Mulitple. With two series named A and B the columns
            // are Category, A, B, Series3, Series4, Series5, Series6, StartDate and so on, which
            // puts the dates at cells 7 and 8 where gvCatSeriesDetails_RowDataBound formats them.
            DataTable dtGridView = new DataTable();
            dtGridView.Columns.Add("Category");

            for (int i = 0; i < dtSeries.Rows.Count; i++)
            {
                dtGridView.Columns.Add(dtSeries.Rows[i]["sSeriesName"].ToString());
            }

            if (dtSeries.Rows.Count == 0)
            {
                dtGridView.Columns.Add("Series1");
                dtGridView.Columns.Add("Series2");
                dtGridView.Columns.Add("Series3");
                dtGridView.Columns.Add("Series4");
                dtGridView.Columns.Add("Series5");
                dtGridView.Columns.Add("Series6");
            }
            else if (dtSeries.Rows.Count == 1)
            {
                dtGridView.Columns.Add("Series2");
                dtGridView.Columns.Add("Series3");
                dtGridView.Columns.Add("Series4");
                dtGridView.Columns.Add("Series5");
                dtGridView.Columns.Add("Series6");
            }
            else if (dtSeries.Rows.Count == 2)
            {
                dtGridView.Columns.Add("Series3");
                dtGridView.Columns.Add("Series4");
                dtGridView.Columns.Add("Series5");
                dtGridView.Columns.Add("Series6");
            }
            else if (dtSeries.Rows.Count == 3)
            {
                dtGridView.Columns.Add("Series4");
                dtGridView.Columns.Add("Series5");
                dtGridView.Columns.Add("Series6");
            }
            else if (dtSeries.Rows.Count == 4)
            {
                dtGridView.Columns.Add("Series5");
                dtGridView.Columns.Add("Series6");
            }
            else if (dtSeries.Rows.Count == 5)
            {
                dtGridView.Columns.Add("Series6");
            }

            dtGridView.Columns.Add("StartDate");
            dtGridView.Columns.Add("EndDate");
            dtGridView.Columns.Add("MinBonds");
            dtGridView.Columns.Add("Mulitple");

            // Turns the flat list of category-series interest rows into one grid row per run of
            // adjacent rows sharing nAppCategoryCode, so the input must be grouped by category for
            // each category to appear once. Each row's sSeriesName picks the column that receives
            // its nInterestRate, and dates, minimum and multiple come from the first row of the
            // run.
            if (objResp != null && objResp.ResponseDataset != null)
            {
                DataRow dtgNewRow = dtGridView.NewRow();

                int j = 0;
                bool IsSetRow = false;
                // Trace for rows (cat 1, S1), (cat 1, S2), (cat 2, S1): j=0 fills S1, the inner
                // scan fills S2 at i=1, meets cat 2 at i=2 and jumps j to 2; the next pass fills
                // S1 for cat 2, the scan finds no more rows, j becomes 3 and then 4, and the loop
                // ends with two grid rows.
                while (j < objResp.ResponseDataset.Tables[0].Rows.Count)
                {
                    IsSetRow = false;

                    dtgNewRow["Category"] = objResp.ResponseDataset.Tables[0].Rows[j]["sAppShortDesc"];
                    dtgNewRow["StartDate"] = objResp.ResponseDataset.Tables[0].Rows[j]["dtStartDate"];
                    dtgNewRow["EndDate"] = objResp.ResponseDataset.Tables[0].Rows[j]["dtEndDate"];
                    dtgNewRow["MinBonds"] = objResp.ResponseDataset.Tables[0].Rows[j]["nMinBonds"];
                    dtgNewRow["Mulitple"] = objResp.ResponseDataset.Tables[0].Rows[j]["nMultiple"];

                    string seriesName = objResp.ResponseDataset.Tables[0].Rows[j]["sSeriesName"].ToString();
                    dtgNewRow[seriesName] = objResp.ResponseDataset.Tables[0].Rows[j]["nInterestRate"];

                    int i;
                    for (i = j + 1; i < objResp.ResponseDataset.Tables[0].Rows.Count; i++)
                    {
                        // Category codes are compared as strings, so rows match only when their
                        // codes print identically.
                        if (objResp.ResponseDataset.Tables[0].Rows[j]["nAppCategoryCode"].ToString() == objResp.ResponseDataset.Tables[0].Rows[i]["nAppCategoryCode"].ToString())
                        {
                            seriesName = objResp.ResponseDataset.Tables[0].Rows[i]["sSeriesName"].ToString();
                            dtgNewRow[seriesName] = objResp.ResponseDataset.Tables[0].Rows[i]["nInterestRate"];
                        }
                        else
                        {
                            if (j < i)
                            {
                                IsSetRow = true;
                                j = i;
                                break;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }

                    // When the inner scan reached the end of the table, j is moved to the row
                    // count so the outer loop stops after this row is added.
                    if (i == objResp.ResponseDataset.Tables[0].Rows.Count)
                    {
                        j = i;
                    }

                    dtGridView.Rows.Add(dtgNewRow);
                    // A fresh row is created after each add because a DataRow can be added to its
                    // table only once.
                    dtgNewRow = dtGridView.NewRow();

                    if (!IsSetRow)
                    {
                        j++;
                    }
                   
                }

                gvCatSeriesDetails.DataSource = dtGridView;
                gvCatSeriesDetails.DataBind();
            }
            // The bank list is only used for admin cheque entry; the "Select" item with value "-1"
            // at the top is the no-choice marker that ValidatePaymentDetails and the save code
            // test for.
            if (GenericConfigManager.IsAdminUser)
            {
                objResp = IPOCommonMethods.GetActivebanks(SessionManager.GetLoggedinUser.UserInfo.WEBADMINConString);

                ddlBank.DataSource = objResp.ResponseDataset.Tables[0];

                ddlBank.DataTextField = "sBankName";
                ddlBank.DataValueField = "sBankId";
                ddlBank.DataBind();

                ListItem items = new ListItem();
                items.Text = "Select";
                items.Value = "-1";
                ddlBank.Items.Insert(0, items);
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmBondBidTransactionNew.aspx", "SetBondCommonDetails", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }
    /// <summary>
    /// Resolves a registrar name by fetching the whole list with empty abbreviation and name
    /// filters and comparing ids as strings; it returns the first matching name, or an empty string
    /// when nothing matches, the call fails or an exception is logged.
    /// </summary>
    private string GetRegistrar(int iRegestrarId)
    {
        string RegistrarName = string.Empty;
        try
        {
            GenericResponse objResp = null;
            DataTable dtRegistrar = null;
            string sRegistrarAbbr = string.Empty;
            string sRegistrarName = string.Empty;
            Registrar objRegistrar = new Registrar(SessionManager.GetLoggedinUser.UserInfo.IPOWEBConString);

            objResp = objRegistrar.GetRegistrar(sRegistrarAbbr, sRegistrarName);

            if (objResp.ResponseDataset != null
                    && objResp.ResponseStatus == true)
            {
                dtRegistrar = objResp.ResponseDataset.Tables[0];
                if (dtRegistrar.Rows.Count > 0)
                { 
                    foreach (DataRow dr in dtRegistrar.Rows)
                    {
                        if (dr["nRegistrarID"].ToString() == iRegestrarId.ToString())
                        {                            
                            RegistrarName = dr["sRegistrarName"].ToString();
                            return RegistrarName;
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmBondBidTransactionNew.aspx", "BindRegistrar", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
        return RegistrarName;
    }

    /// <summary>
    /// Shapes tblseries to the bond's series: columns 1 to nSeries-1 each show one record of the
    /// second result table, text rows get the record's values and input rows get their controls
    /// reset. Unlike the other loaders this method has no catch, so an exception reaches Page_Load.
    /// </summary>
    private void CreateSeriesTable(string strBondCode)
    {
        Bond objbond = new Bond(SessionManager.GetLoggedinUser.UserInfo.IPOWEBConString);
        GenericResponse objResp = objbond.GetBondSeriesDetails(strBondCode);

        if (objResp.ResponseStatus)
        {
            // One caption column plus one column per series, so three series give nSeries 4 and
            // hidSeriesCount "4".
            nSeries = objResp.ResponseDataset.Tables[1].Rows.Count+1;

            hidSeriesCount.Value = nSeries.ToString();
            lblBondName.Text = "Bond Name : " + objbond.BondName;

            // A bond without series leaves nSeries at 1, and both the series grid and the totals
            // table are hidden.
            if (nSeries > 1)
            {

                for (int iRow = 0; iRow < tblseries.Rows.Count; iRow++)
                {
                    // Row 13 is left alone here because SetCatSeriesDetails merges its second cell
                    // across all series columns to show the lot text.
                    if (iRow != 13)
                    {
                        // Each row is widened to at least nSeries cells, or its surplus markup
                        // cells are hidden; for example seven markup cells with nSeries 4 leave
                        // cells 4 to 6 set to display none.
                        if (tblseries.Rows[iRow].Cells.Count < nSeries)
                        {
                            for (int i = tblseries.Rows[iRow].Cells.Count; i < nSeries; i++)
                            {
                                HtmlTableCell cell = new HtmlTableCell(i.ToString());
                                tblseries.Rows[iRow].Cells.Add(cell);
                            }
                        }
                        else
                        {
                            for (int i = nSeries; i < tblseries.Rows[iRow].Cells.Count; i++)
                            {
                                tblseries.Rows[iRow].Cells[i].Style.Add("Display", "none");
                            }
                        }

                        // Cells without child controls are text rows, identified by the ID of the
                        // row's caption cell; cells with controls hold the inputs handled in the
                        // else branch below.
                        for (int iCell = 1; iCell < nSeries; iCell++)
                        {
                            if (tblseries.Rows[iRow].Cells[iCell].HasControls() == false)
                            {
                                if (tblseries.Rows[iRow].Cells[0].ID == "tdCSeriesName")
                                {
                                    // Each text row copies one field of series record iCell-1, and
                                    // an empty value is written as a non-breaking space instead of
                                    // leaving the cell blank.
                                    if (!string.IsNullOrEmpty(objResp.ResponseDataset.Tables[1].Rows[iCell - 1]["sSeriesName"].ToString()))
                                   {
                                       tblseries.Rows[iRow].Cells[iCell].InnerText = objResp.ResponseDataset.Tables[1].Rows[iCell - 1]["sSeriesName"].ToString();
                                    }
                                    else
                                    {
                                       tblseries.Rows[iRow].Cells[iCell].InnerHtml = "&nbsp;";                                        
                                    }                                   
                                }
                                else if (tblseries.Rows[iRow].Cells[0].ID == "tdCFaceValue")
                                {
                                    // Face values land in row 3, which the bonds boxes below and
                                    // btnBid_Click read back as numbers when computing series
                                    // totals.
                                    if (!string.IsNullOrEmpty(objResp.ResponseDataset.Tables[1].Rows[iCell - 1]["nFaceValue"].ToString()))
                                    {
                                        tblseries.Rows[iRow].Cells[iCell].InnerText = objResp.ResponseDataset.Tables[1].Rows[iCell - 1]["nFaceValue"].ToString();
                                    }
                                    else
                                    {
                                        tblseries.Rows[iRow].Cells[iCell].InnerHtml = "&nbsp;";                                        
                                    }
                                }
                                else if (tblseries.Rows[iRow].Cells[0].ID == "tdCInterestRate")
                                {
                                    if (!string.IsNullOrEmpty(objResp.ResponseDataset.Tables[1].Rows[iCell - 1]["nInterestRate"].ToString()))
                                    {
                                        tblseries.Rows[iRow].Cells[iCell].InnerText = objResp.ResponseDataset.Tables[1].Rows[iCell - 1]["nInterestRate"].ToString();
                                        
                                        tblseries.Rows[iRow].Cells[iCell].InnerText = "NA";
                                    }
                                    else
                                    {
                                        tblseries.Rows[iRow].Cells[iCell].InnerHtml = "&nbsp;";                                        
                                    }
                                }
                                else if (tblseries.Rows[iRow].Cells[0].ID == "tdCFreqPayment")
                                {
                                    if (!string.IsNullOrEmpty(objResp.ResponseDataset.Tables[1].Rows[iCell - 1]["sPaymentFreq"].ToString()))
                                    {
                                        tblseries.Rows[iRow].Cells[iCell].InnerText = objResp.ResponseDataset.Tables[1].Rows[iCell - 1]["sPaymentFreq"].ToString();
                                    }
                                    else
                                    {
                                        tblseries.Rows[iRow].Cells[iCell].InnerHtml = "&nbsp;";
                                    }
                                }
                                else if (tblseries.Rows[iRow].Cells[0].ID == "tdCMaturity")
                                {
                                    if (!string.IsNullOrEmpty(objResp.ResponseDataset.Tables[1].Rows[iCell - 1]["sMaturity"].ToString()))
                                    {
                                        tblseries.Rows[iRow].Cells[iCell].InnerText = objResp.ResponseDataset.Tables[1].Rows[iCell - 1]["sMaturity"].ToString();
                                    }
                                    else
                                    {
                                        tblseries.Rows[iRow].Cells[iCell].InnerHtml = "&nbsp;";
                                    }
                                }
                                else if (tblseries.Rows[iRow].Cells[0].ID == "tdCMaturityAmount")
                                {
                                    if (!string.IsNullOrEmpty(objResp.ResponseDataset.Tables[1].Rows[iCell - 1]["nMaturityAmount"].ToString()))
                                    {
                                        tblseries.Rows[iRow].Cells[iCell].InnerText = objResp.ResponseDataset.Tables[1].Rows[iCell - 1]["nMaturityAmount"].ToString();
                                    }
                                    else
                                    {
                                        tblseries.Rows[iRow].Cells[iCell].InnerHtml = "&nbsp;";
                                    }
                                }
                                else if (tblseries.Rows[iRow].Cells[0].ID == "tdCYieldMaturity")
                                {
                                    if (!string.IsNullOrEmpty(objResp.ResponseDataset.Tables[1].Rows[iCell - 1]["sYieldOnMaturity"].ToString()))
                                    {
                                        tblseries.Rows[iRow].Cells[iCell].InnerText = objResp.ResponseDataset.Tables[1].Rows[iCell - 1]["sYieldOnMaturity"].ToString();
                                    }
                                    else
                                    {
                                        if (iRow != 13)
                                        {
                                            tblseries.Rows[iRow].Cells[iCell].InnerHtml = "&nbsp;";
                                        }
                                    }
                                }
                                else if (tblseries.Rows[iRow].Cells[0].ID == "tdCYieldBuyBack")
                                {
                                    if (!string.IsNullOrEmpty(objResp.ResponseDataset.Tables[1].Rows[iCell - 1]["sYieldOnBuyback"].ToString()))
                                    {
                                        tblseries.Rows[iRow].Cells[iCell].InnerText = objResp.ResponseDataset.Tables[1].Rows[iCell - 1]["sYieldOnBuyback"].ToString();
                                    }
                                    else
                                    {
                                        if (iRow != 13)
                                        {
                                            tblseries.Rows[iRow].Cells[iCell].InnerHtml = "&nbsp;";
                                        }
                                    }
                                }
                                else if (tblseries.Rows[iRow].Cells[0].ID == "tdCBuyBackAmount")
                                {
                                    if (!string.IsNullOrEmpty(objResp.ResponseDataset.Tables[1].Rows[iCell - 1]["nBuyBackAmount"].ToString()))
                                    {
                                        tblseries.Rows[iRow].Cells[iCell].InnerText = objResp.ResponseDataset.Tables[1].Rows[iCell - 1]["nBuyBackAmount"].ToString();
                                    }
                                    else
                                    {
                                        if (iRow != 13)
                                        {
                                            tblseries.Rows[iRow].Cells[iCell].InnerHtml = "&nbsp;";
                                        }
                                    }
                                }
                                else if (tblseries.Rows[iRow].Cells[0].ID == "tdCBuyBackDate")
                                {
                                    if (!string.IsNullOrEmpty(objResp.ResponseDataset.Tables[1].Rows[iCell - 1]["sBuyBackdate"].ToString()))
                                    {
                                        tblseries.Rows[iRow].Cells[iCell].InnerText = objResp.ResponseDataset.Tables[1].Rows[iCell - 1]["sBuyBackdate"].ToString();
                                    }
                                    else
                                    {
                                        if (iRow != 13)
                                        {
                                            tblseries.Rows[iRow].Cells[iCell].InnerHtml = "&nbsp;";
                                        }
                                    }
                                }
                                else if (tblseries.Rows[iRow].Cells[0].ID == "tdCSeriesID")
                                {
                                    // The series-ID row is expected to be row 0, since
                                    // SetCatSeriesDetails and btnBid_Click match and read series
                                    // ids from row 0. The categories allowed for each series are
                                    // fetched here and written comma-joined into row 2, for
                                    // example "RI" and "HNI" give "RI,HNI" after the trailing
                                    // comma is dropped, and an empty result gives "No Category is
                                    // Mapped".
                                    tblseries.Rows[iRow].Cells[iCell].InnerText = objResp.ResponseDataset.Tables[1].Rows[iCell - 1]["nSeriesID"].ToString();
                                    GenericResponse objResp1 = BondsTransaction.GetAllowedCategory(SessionManager.GetLoggedinUser.UserInfo.IPOWEBConString
                                                                                                        , strBondCode, Convert.ToInt32(objResp.ResponseDataset.Tables[1].Rows[iCell - 1]["nSeriesID"].ToString()));

                                    if (objResp1.ResponseDataset != null && objResp1.ResponseStatus)
                                    {
                                        string cateList = string.Empty;
                                        for (int j = 0; j < objResp1.ResponseDataset.Tables[0].Rows.Count; j++)
                                        {
                                            cateList += objResp1.ResponseDataset.Tables[0].Rows[j]["sAppShortDesc"].ToString() + ",";
                                        }

                                        if (string.IsNullOrEmpty(cateList))
                                        {
                                            tblseries.Rows[2].Cells[iCell].InnerText = "No Category is Mapped";
                                        }
                                        else
                                        {
                                            tblseries.Rows[2].Cells[iCell].InnerText = cateList.Substring(0, cateList.Length - 1);
                                        }
                                    }
                                }
                                else
                                {
                                    if (iRow != 13)
                                    {
                                        tblseries.Rows[iRow].Cells[iCell].InnerHtml = "&nbsp;";
                                    }
                                }
                            }
                            else
                            {
                                // For input rows the first child control's ID prefix decides the
                                // setup: "txt" is a number-of-bonds box, "chk" a buyback checkbox,
                                // and anything else a series total label.
                                if (tblseries.Rows[iRow].Cells[iCell].Controls[0].ID != null)
                                {
                                    if (tblseries.Rows[iRow].Cells[iCell].Controls[0].ID.StartsWith("txt"))
                                    {
                                        TextBox txtNoOfBonds = (TextBox)tblseries.Rows[iRow].Cells[iCell].FindControl(tblseries.Rows[iRow].Cells[iCell].Controls[0].ID);
                                        double dFaceValue = 0;
                                        // The face value is read from row 3 of the same column,
                                        // which the text-row branch has already filled because
                                        // rows are processed top to bottom.
                                        if (!string.IsNullOrEmpty(tblseries.Rows[3].Cells[iCell].InnerText))
                                        {
                                            dFaceValue = Convert.ToDouble(tblseries.Rows[3].Cells[iCell].InnerText);
                                        }
                                        Label lblSeriesTotalAmount = (Label)tblseries.Rows[15].Cells[iCell].FindControl(tblseries.Rows[15].Cells[iCell].Controls[0].ID);

                                        txtNoOfBonds.Attributes.Add("onkeypress", "javascript:return Text_NumKeyPressIPO(event);");
                                        // The face value is embedded as a literal in the client
                                        // call, so a face value of 1000 produces
                                        // CalculateSeriesTotal(1000,'boxId','labelId') for the
                                        // browser-side total.
                                        txtNoOfBonds.Attributes.Add("OnChange", "javascript:CalculateSeriesTotal(" + dFaceValue + ",'" + txtNoOfBonds.ClientID + "','" + lblSeriesTotalAmount.ClientID + "');");

                                        // Every box starts empty and disabled; SetCatSeriesDetails
                                        // later enables only the boxes of series allowed for the
                                        // chosen category.
                                        txtNoOfBonds.Text = "";
                                        txtNoOfBonds.Enabled = false;
                                        txtNoOfBonds.CssClass = "txtboxSizeNormalDis";

                                        lblSeriesTotalAmount.Text = "0.0";
                                    }
                                    else if (tblseries.Rows[iRow].Cells[iCell].Controls[0].ID.StartsWith("chk"))
                                    {
                                        CheckBox chkSeries = (CheckBox)tblseries.Rows[iRow].Cells[iCell].FindControl(tblseries.Rows[iRow].Cells[iCell].Controls[0].ID);
                                        // The buyback checkbox is enabled only when
                                        // sBuyBackFacility is "YES" or "Y", ignoring case and
                                        // surrounding spaces.
                                        if (objResp.ResponseDataset.Tables[1].Rows[iCell - 1]["sBuyBackFacility"].ToString().Trim().ToUpper() == "YES" || objResp.ResponseDataset.Tables[1].Rows[iCell - 1]["sBuyBackFacility"].ToString().Trim().ToUpper() == "Y")
                                        {
                                            chkSeries.Enabled = true;
                                        }
                                        else
                                        {
                                            chkSeries.Enabled = false;
                                        }
                                    }
                                    else
                                    {
                                        Label lblseriestotalamount = (Label)tblseries.Rows[iRow].Cells[iCell].FindControl(tblseries.Rows[iRow].Cells[iCell].Controls[0].ID);
                                        lblseriestotalamount.Text = "0.0";
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                tblseries.Visible = false;
                tblTotalAmt.Visible = false;
            }
        }
        else
        {
            tblseries.Visible = false;
            tblTotalAmt.Visible = false;
        }        
    }
    /// <summary>
    /// Chooses the client-type list source: non-admins get BindClientType. Admins with a registered
    /// client get the types mapped for this bond, the client's own type and the selected category.
    /// Walk-ins or admins without a client get the bond's general mapping for the category. Any
    /// failure is logged and the dropdown keeps its earlier items.
    /// </summary>
    private void BindMappedClientType()
    {
        try
        {
            if (!GenericConfigManager.IsAdminUser)
            {
                BindClientType();
            }
            else
            {
                // BondCode is reread from the query string on every call, so this method also
                // depends on that key during postbacks.
                string sbondCode = Request.QueryString["BondCode"].Trim();

                string sClientId = ClientIdSearchUC.ClientId;
                string sGroupId = ClientIdSearchUC.GroupId;

                // Both ids must be filled and walk-in off before the client's own type is used to
                // narrow the list.
                if (sClientId != string.Empty && sGroupId != string.Empty && !chkWalkinClient.Checked)
                {
                    GenericResponse objResp = new GenericResponse();

                    UserDetails objUser = new UserDetails(SessionManager.GetLoggedinUser.UserInfo.IPOWEBConString);

                    objResp = objUser.GetRegisteredClientDetails( sClientId
                        , sGroupId, SessionManager.GetLoggedinUser.UserInfo.OMConString
                        , SessionManager.GetLoggedinUser.UserInfo.PGWDBConString, "");

                    if (objResp != null && objResp.ResponseDataset != null)
                    {
                        string cType = objUser.ClientType;
                        ClientType objType = new ClientType(SessionManager.GetLoggedinUser.UserInfo.IPOWEBConString);

                        // Convert.ToInt32 throws on an empty category value, which the outer catch
                        // logs, leaving the list unchanged.
                        objResp = objType.GetClientTypeMappedListForBondsBid(sbondCode, cType, Convert.ToInt32(ddlIPOCategory.SelectedValue));

                        if (objResp.ResponseDataset != null)
                        {
                            ddlClientType.DataSource = objResp.ResponseDataset.Tables[1];

                            ddlClientType.DataTextField = "sClientTypeName";
                            ddlClientType.DataValueField = "sClientTypeCode";
                            ddlClientType.DataBind();

                        }

                    }

                }
                else
                {
                    GenericResponse objResp = new GenericResponse();

                    ClientType objType = new ClientType(SessionManager.GetLoggedinUser.UserInfo.IPOWEBConString);

                    objResp = objType.GetClientTypeMappedList(sbondCode, 1, true, ddlIPOCategory.SelectedValue);
                    if (objResp != null && objResp.ResponseDataset != null)
                    {
                        // Only the first result row is read; its ClientTypeCodeName packs
                        // comma-separated "code|name" pairs, so "01|Individual,02|Corporate"
                        // yields two items, and a pair without '|' throws and is logged by the
                        // outer catch.
                        string clienttyp = objResp.ResponseDataset.Tables[0].Rows[0]["ClientTypeCodeName"].ToString();

                        string[] clienttypes = clienttyp.Split(',');

                        DataTable dataTable = new DataTable();

                        dataTable.Columns.Add("sClientTypeCode");
                        dataTable.Columns.Add("sClientTypeName");

                        foreach (string cType in clienttypes)
                        {
                            string[] clienttypevalues = cType.Split('|');
                            string code = clienttypevalues[0];
                            string name = clienttypevalues[1];

                            DataRow row = dataTable.NewRow();
                            row["sClientTypeCode"] = code;
                            row["sClientTypeName"] = name;

                            dataTable.Rows.Add(row);
                        }

                        ddlClientType.DataSource = dataTable;

                        ddlClientType.DataTextField = "sClientTypeName";
                        ddlClientType.DataValueField = "sClientTypeCode";
                        ddlClientType.DataBind();
                    }

                }

                // The client type remembered in hidClientType by SetClientDetails is reselected
                // only if it exists in the new list, because assigning a SelectedValue that is not
                // present throws.
                if (!chkWalkinClient.Checked)
                {
                    if (hidClientType.Value != string.Empty && ddlClientType.Items.FindByValue(hidClientType.Value) != null)
                    {
                        ddlClientType.SelectedValue = hidClientType.Value;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmBidTransaction.aspx", "BindClientType", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }
    /// <summary>
    /// Loads the full mapped client-type list without bond or category filtering for non-admin
    /// users; an empty result keeps the earlier items, and the remembered type is reselected the
    /// same way as in BindMappedClientType.
    /// </summary>
    private void BindClientType()
    {
        try
        {
            ClientType objClientType = new ClientType(SessionManager.GetLoggedinUser.UserInfo.IPOWEBConString);
            GenericResponse objResp = objClientType.GetMappedClientTypeList(0, string.Empty, true);
            if (objResp != null && objResp.ResponseDataset != null)
            {
                if (objResp.ResponseDataset.Tables[0].Rows.Count > 0)
                {
                    ddlClientType.DataSource = objResp.ResponseDataset.Tables[0];
                    ddlClientType.DataTextField = "sClientTypeName";
                    ddlClientType.DataValueField = "sClientTypeCode";
                    ddlClientType.DataBind();
                }
            }

            if (!chkWalkinClient.Checked)
            {
                if (hidClientType.Value != string.Empty 
                    && ddlClientType.Items.FindByValue(hidClientType.Value) != null)
                {
                    ddlClientType.SelectedValue = hidClientType.Value;
                }
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmBondBidTransactionNew.aspx", "BindClientType", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }
    /// <summary>
    /// Wires browser-side key filters and toggles for the admin entry fields; these handlers are
    /// added only for admin users, on the first request.
    /// </summary>
    private void AddJavaScriptAttributes()
    {
        if (GenericConfigManager.IsAdminUser)
        {
            chkWalkinClient.Attributes.Add("onclick", "javascript:ToggleWalkinClient();");
            txtChequeNo.Attributes.Add("onkeypress", "javascript:return Text_NumKeyPressIPO(event);");
            txtMICRNo.Attributes.Add("onkeypress", "javascript:return Text_NumKeyPressIPO(event);");
            txtClientName.Attributes.Add("onkeypress", "javascript:return Text_NumAlphaKeyPress(event,1);");
            txtBroker.Attributes.Add("onkeypress", "javascript:return Text_NumAlphaKeyPress(event);");
            txtSubBroker.Attributes.Add("onkeypress", "javascript:return Text_NumAlphaKeyPress(event);");
            txtPanNo.Attributes.Add("onkeypress", "javascript:return Text_NumAlphaKeyPress(event);");
            txtApplicationNo.Attributes.Add("onkeypress", "javascript:return Text_NumKeyPressIPO(event);");

            if (ClientIdSearchUC.GroupIdControl != null)
            {
                ClientIdSearchUC.GroupIdControl.Attributes.Add("onchange", "javascript:EnableClientTextBx();");
            }

            txtBeneficiaryId.Attributes.Add("onkeypress", "javascript:return Text_NumKeyPressIPO(event);");
        }
    }
    /// <summary>
    /// Switches between the walk-in layout (typed beneficiary, DP search, cheque payment and
    /// editable client fields) and the registered-client layout (beneficiary dropdown, shown DP
    /// text and read-only client fields). For non-admins it forces the first payment option and
    /// hides the payment chooser.
    /// </summary>
    private void EnableDisableFields()
    {
        bool IsEnabled = true;

        if (GenericConfigManager.IsAdminUser && chkWalkinClient.Checked)
        {
            IsEnabled = true;
            ddlBeneficiaryId.Visible = false;
            txtBeneficiaryId.Visible = true;
            DPSearchUC.Visible = true;

            txtDPId.Visible = false;

            // Index 1 is the option Page_Load wires to mode '2', the mode that
            // ValidatePaymentDetails and the save code treat as cheque payment, so walk-in bids
            // start on cheque entry.
            rblPaymentMode.SelectedIndex = 1;
            txtApplicationNo.Focus();
            tdAvailAmtIPO.Style.Add("display", "none");
            tdLblAvailAmt.Style.Add("display", "none");

            tdTxtMICRNo.Style.Add("display", "block");
            tdDrawnOnBank.Style.Add("display", "block");
            tdDrawnOnBankdata.Style.Add("display", "block");

            dvPaymentMode.Style.Add("display", "none");                
        }
        else
        {
            IsEnabled = false;

            if (GenericConfigManager.IsAdminUser)
            {
                txtBeneficiaryId.Visible = false;

                ddlBeneficiaryId.Visible = true;
                DPSearchUC.Visible = false;

                txtDPId.Visible = true;

                dvPaymentMode.Style.Add("display", "block");
                tdAvailAmtIPO.Style.Add("display", "block");
                tdLblAvailAmt.Style.Add("display", "block");

                tdTxtMICRNo.Style.Add("display", "none");
                tdDrawnOnBank.Style.Add("display", "none");
                tdDrawnOnBankdata.Style.Add("display", "none");
            }
            else
            {
                rblPaymentMode.SelectedIndex = 0;
                dvPaymentMode.Style.Add("display", "none");
            }

            txtDPId.Enabled = false;
        }

        // Client fields are editable only for walk-ins, who type them; for registered clients they
        // are filled from the stored client record.
        txtClientName.Enabled = IsEnabled;
        txtBroker.Enabled = IsEnabled;
        txtSubBroker.Enabled = IsEnabled;
        txtPanNo.Enabled = IsEnabled;
        txtAddress.Enabled = IsEnabled;
    }
    /// <summary>
    /// Locks the form after a saved bid is loaded: category, client type and client fields are
    /// disabled, and each change of Enabled is paired with the disabled CSS class so the look
    /// matches. Walk-ins keep the typed beneficiary visible, while registered clients see the
    /// selected beneficiary copied into the read-only txtBeneficiaryId_R.
    /// </summary>
    private void DisableAllFields()
    {
        ddlClientType.Enabled = false;
        ddlIPOCategory.Enabled = false;

        if (GenericConfigManager.IsAdminUser)
        {
            if (chkWalkinClient.Checked)
            {
                ddlBeneficiaryId.Visible = false;
                txtBeneficiaryId_R.Visible = false;

                txtBeneficiaryId.Visible = true;
                txtDPId.Visible = false;

                txtApplicationNo.Enabled = false;
                txtApplicationNo.CssClass = "txtboxSizeNormalDis";

                txtBeneficiaryId.Enabled = false;
                txtBeneficiaryId.CssClass = "txtboxSizeNormalDis";

                DPSearchUC.Enabled = false;
                DPSearchUC.TextCSS = "txtboxSizeNormalDis";

                dvPaymentMode.Style.Add("display", "none");
            }
            else
            {
                DPSearchUC.Visible = false;

                txtBeneficiaryId.Visible = false;
                txtBeneficiaryId_R.Visible = true;
                txtBeneficiaryId_R.Text = ddlBeneficiaryId.SelectedValue;
                ddlBeneficiaryId.Visible = false;

                txtBeneficiaryId_R.Enabled = false;
                txtDPId.Enabled = false;

                txtBeneficiaryId_R.CssClass = "txtboxSizeNormalDis";
                txtDPId.CssClass = "txtboxSizeNormalDis";
            }

            chkExternalApp.Enabled = false;
            txtApplicationNo.Enabled = false;
        }
        else
        {
            ddlBeneficiaryId.Enabled = false;
            txtDPId.Enabled = false;

            ddlBeneficiaryId.CssClass = "txtboxSizeNormalDis";
            txtDPId.CssClass = "txtboxSizeNormalDis";

            dvPaymentMode.Style.Add("display", "none");
        }

        txtClientName.Enabled = false;
        txtBroker.Enabled = false;

        txtClientName.CssClass = "txtboxSizeNormalDis";
        txtBroker.CssClass = "txtboxSizeNormalDis";

        txtPanNo.Enabled = false;
        txtSubBroker.Enabled = false;
        txtAddress.Enabled = false;

        txtPanNo.CssClass = "txtboxSizeNormalDis";
        txtSubBroker.CssClass = "txtboxSizeNormalDis";
        txtAddress.CssClass = "txtboxSizeNormalDis";
    }
    /// <summary>
    /// Handles the server-side walk-in toggle by resetting the DP list, the application number and
    /// the client search, flipping the related controls and rebinding client types. It then
    /// reapplies the layout and clears client fields so details from one mode never carry into the
    /// other; any error is only logged.
    /// </summary>
    protected void WalkinClient_CheckChanged(object sender, EventArgs e)
    {
        try
        {
            lblErrorMsg.Text = string.Empty;
            // The DP list is reduced to a single "Select" item so no DP from the previously chosen
            // client remains selectable.
            ddlDPId.Items.Clear();
            ListItem liItem = new ListItem("Select", "Select");
            ddlDPId.Items.Add(liItem);
            ddlDPId.SelectedIndex = 0;
            if (chkWalkinClient.Checked)
            {
                hdnWalkinClient.Value = "Y";
                // Walk-in bids are always external applications, so the box is forced on and
                // locked and the application number must be typed.
                chkExternalApp.Checked = true;
                chkExternalApp.Enabled = false;
                txtApplicationNo.Enabled = true;
                txtApplicationNo.Text = string.Empty;
                // When the logged-in user has a group, the whole search control is hidden;
                // otherwise only the client-id parts are hidden so a group can still be chosen.
                if (SessionManager.GetLoggedinUser.GroupId != string.Empty)
                {
                    ClientIdSearchUC.Hide = true;
                }
                else
                {
                    ClientIdSearchUC.ClientIdControl.Visible = false;
                    ClientIdSearchUC.ClientIdCaption.Visible = false;
                }
                // Picks the second group entry so a walk-in starts with a group chosen;
                // ValidateUserDetails still rejects the group if the selected item's text is
                // "Select".
                ClientIdSearchUC.GroupIdControl.SelectedIndex = 1;
                btnGo.Visible = false;
                txtChequeDate.TodayDate = "Y";

                BindMappedClientType();
                ddlClientType.Enabled = true;
            }
            else
            {
                hdnWalkinClient.Value = "N";
                chkExternalApp.Checked = false;
                chkExternalApp.Enabled = true;
                txtApplicationNo.Enabled = false;
                txtApplicationNo.Text = string.Empty;
                ClientIdSearchUC.Hide = false;
                btnGo.Visible = true;
                txtChequeDate.TodayDate = "N";
                
                rblPaymentMode.SelectedIndex = 0;
                ClientIdSearchUC.GroupIdControl.SelectedIndex = 0;
                ClientIdSearchUC.ClientIdControl.Visible = true;
                ClientIdSearchUC.ClientIdCaption.Visible = true;
                ClientIdSearchUC.ClientIdControl.Enabled = true;
                ClientIdSearchUC.GroupIdControl.Enabled = true;
                BindMappedClientType();
                txtDPId.Text = string.Empty;
            }

            ClientIdSearchUC.ClientIdControl.Text = string.Empty;
            ClientIdSearchUC.TextFocus = "Y";
            EnableDisableFields();
            ClearFields();
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmBidTransactionNew.aspx", "WalkinClient_CheckChanged", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }
    /// <summary>
    /// Client types depend on the selected category, so they are rebound before the category's
    /// series are enabled.
    /// </summary>
    protected void IPOCategory_OnSelectedIndexChanged(object sender, EventArgs e)
    {
        BindMappedClientType();
        SetCatSeriesDetails(Convert.ToInt32(ddlIPOCategory.SelectedValue));
    }
    /// <summary>
    /// Fetches the category's allowed series (first table) and its bidding window (second table),
    /// shows the window dates and sets up the series columns. A first pass resets columns to "NA"
    /// with empty, disabled boxes, and a second pass, run only when the window is open, fills the
    /// interest rate and enables the box of each allowed series.
    /// </summary>
    private void SetCatSeriesDetails(int CatId)
    {
        lblErrorMsg.Text = "";
        GenericResponse objResp = BondsTransaction.GetCategorySeriesDetails(SessionManager.GetLoggedinUser.UserInfo.IPOWEBConString,
                                    hdnBondCode.Value, CatId);
        if (objResp != null && objResp.ResponseDataset != null)
        {
            // Missing dates default to the moment of this call; because DateTime.Now is read again
            // for the checks below, a missing end date, or an empty second table, counts as
            // already passed.
            DateTime StartDateTime = DateTime.Now;
            DateTime EndDateTime = DateTime.Now;

            if (objResp.ResponseDataset.Tables[1].Rows.Count > 0)
            {
                if (objResp.ResponseDataset.Tables[1].Rows[0]["dtStartDate"].ToString() != "")
                {
                    StartDateTime = Convert.ToDateTime(objResp.ResponseDataset.Tables[1].Rows[0]["dtStartDate"].ToString());
                }
                if (objResp.ResponseDataset.Tables[1].Rows[0]["dtEndDate"].ToString() != "")
                {
                    EndDateTime = Convert.ToDateTime(objResp.ResponseDataset.Tables[1].Rows[0]["dtEndDate"].ToString());
                }

                string strStartDateTime = IPOCommonMethods.GetNormalDate(StartDateTime);
                string strEndDateTime = IPOCommonMethods.GetNormalDate(EndDateTime);

                lblCatStartDateTime.Text = "Start Date & Time : " + strStartDateTime;
                lblCatEndDateTime.Text = "End Date & Time : " + strEndDateTime;
            }

            if (objResp.ResponseDataset.Tables[0].Rows.Count > 0)
            {
                // The merged lot cell in row 13 spans every series column, for example ColSpan 3
                // when row 0 has four cells.
                int nMergeCell = tblseries.Rows[0].Cells.Count - 1;
                tblseries.Rows[13].Cells[1].ColSpan = nMergeCell;

                // A column is reset whenever its series id differs from any allowed series, so
                // with allowed series 11 and 12 and columns 11, 12 and 13 all three columns are
                // reset here and only 11 and 12 are re-enabled in the second pass; with a single
                // allowed series only the other columns are reset.
                for (int iCell = 0; iCell < objResp.ResponseDataset.Tables[0].Rows.Count; iCell++)
                {
                    for (int j = 1; j < tblseries.Rows[0].Cells.Count; j++)
                    {
                        if (tblseries.Rows[0].Cells[j].InnerText != objResp.ResponseDataset.Tables[0].Rows[iCell]["nSeriesId"].ToString())
                        {
                            string sLotMultiple = objResp.ResponseDataset.Tables[0].Rows[iCell]["nMinBonds"].ToString() + " And in Mulitple of "
                                                    + objResp.ResponseDataset.Tables[0].Rows[iCell]["nMultiple"].ToString();
                            tblseries.Rows[13].Cells[1].InnerText = sLotMultiple;
                            tblseries.Rows[4].Cells[j].InnerText = "NA";
                            // Row 14 holds the number-of-bonds boxes and row 15 the series total
                            // labels, each being the first child control of its cell.
                            TextBox txtNoOfBonds = (TextBox)tblseries.Rows[14].Cells[j].FindControl(tblseries.Rows[14].Cells[j].Controls[0].ID);
                            txtNoOfBonds.Text = "";
                            txtNoOfBonds.Enabled = false;
                            txtNoOfBonds.CssClass = "txtboxSizeNormalDis";
                            Label lblseriestotalamount = (Label)tblseries.Rows[15].Cells[j].FindControl(tblseries.Rows[15].Cells[j].Controls[0].ID);
                            lblseriestotalamount.Text = "0.0";
                        }
                    }
                }

                bool IsValid = true;
                // Both checks can fire and each shows its own message; when either fails the boxes
                // stay as the first pass left them.
                if (StartDateTime > DateTime.Now)
                {
                    ShowCustomizedErrorMessage("Bid can be submitted only on or after the Start date", Page, GetType());
                    IsValid = false;
                }
                if (EndDateTime < DateTime.Now)
                {
                    ShowCustomizedErrorMessage("Bond has expired for the selected Category", Page, GetType());                    
                    IsValid = false;
                }

                if (IsValid)
                {
                    //If seriescount is greater then mergecell count to be reassigned as per series cnt 
                    int nMergeCell1 = tblseries.Rows[0].Cells.Count-1;  
                    tblseries.Rows[13].Cells[1].ColSpan = nMergeCell1;

                for (int iCell = 0; iCell < objResp.ResponseDataset.Tables[0].Rows.Count; iCell++)
                {
                    for (int j = 1; j < tblseries.Rows[0].Cells.Count; j++)
                    {
                        if (tblseries.Rows[0].Cells[j].InnerText == objResp.ResponseDataset.Tables[0].Rows[iCell]["nSeriesId"].ToString())
                        {
                            string sLotMultiple = objResp.ResponseDataset.Tables[0].Rows[iCell]["nMinBonds"].ToString() + " And in Mulitple of "
                                                    + objResp.ResponseDataset.Tables[0].Rows[iCell]["nMultiple"].ToString();
                            // The hidden labels carry the lot minimum and multiple to
                            // ValidateBidDetails on postback; when several series match, the last
                            // one matched decides both values.
                            lblMinLot.Text = objResp.ResponseDataset.Tables[0].Rows[iCell]["nMinBonds"].ToString();
                            lblMultipleOf.Text = objResp.ResponseDataset.Tables[0].Rows[iCell]["nMultiple"].ToString();
                            lblMinLot.Style.Add("display", "none");
                            lblMultipleOf.Style.Add("display", "none");
                                    tblseries.Rows[4].Cells[j].InnerText = objResp.ResponseDataset.Tables[0].Rows[iCell]["nInterestRate"].ToString();
                            tblseries.Rows[13].Cells[1].InnerText = sLotMultiple;
                            TextBox txtNoOfBonds = (TextBox)tblseries.Rows[14].Cells[j].FindControl(tblseries.Rows[14].Cells[j].Controls[0].ID);
                            txtNoOfBonds.Enabled = true;
                            txtNoOfBonds.CssClass = "txtboxSizeNormal";                            
                            break;
                        }
                    }
                }
            }
                // Returning here only skips the no-series branch, which is the last step of the
                // method.
                return;
            }
            else
            {
                // A category with no allowed series leaves every column at "NA" with an empty,
                // disabled box and a zero total.
                for (int j = 1; j < tblseries.Rows[0].Cells.Count; j++)
                {
                    tblseries.Rows[4].Cells[j].InnerText = "NA";
                    tblseries.Rows[13].Cells[1].InnerText = "NA";
                    TextBox txtNoOfBonds = (TextBox)tblseries.Rows[14].Cells[j].FindControl(tblseries.Rows[14].Cells[j].Controls[0].ID);
                    txtNoOfBonds.Text = "";
                    txtNoOfBonds.Enabled = false;
                    txtNoOfBonds.CssClass = "txtboxSizeNormalDis";
                    Label lblseriestotalamount = (Label)tblseries.Rows[15].Cells[j].FindControl(tblseries.Rows[15].Cells[j].Controls[0].ID);
                    lblseriestotalamount.Text = "0.0";
                }
            }
        }

    }
    /// <summary>
    /// Clears only the five client detail boxes; beneficiary, DP and payment fields are handled by
    /// the callers.
    /// </summary>
    private void ClearFields()
    {
        txtClientName.Text = string.Empty;
        txtBroker.Text = string.Empty;
        txtPanNo.Text = string.Empty;
        txtSubBroker.Text = string.Empty;
        txtAddress.Text = string.Empty;
    }
    
    /// <summary>
    /// Loads a saved application and fills the client, category, beneficiary, DP, payment and
    /// per-series quantities, then locks fields with DisableAllFields and, for mode "3", disables
    /// the whole page; any error is only logged, leaving the form partly filled.
    /// </summary>
    private void GetBidDetails(string strBondCode, string strApplicationNo, string strBidMode)
    {
        try
        {
            BondsTransaction objBidTransaction = new BondsTransaction(SessionManager.GetLoggedinUser.UserInfo.IPOWEBConString );
            
            GenericResponse objResp = objBidTransaction.GetTransactionDetails(strApplicationNo, strBondCode, SessionManager.GetLoggedinUser.UserInfo.OMConString
                                        , SessionManager.GetLoggedinUser.UserInfo.PGWDBConString);

            if (objResp.ResponseStatus)
            {
                if (GenericConfigManager.IsAdminUser)
                {
                    // Admins see the saved client in the search control, and the
                    // application-number caption tells whether the number was entered as an
                    // external application.
                    ClientIdSearchUC.GroupId = objBidTransaction.User.GroupId;
                    ClientIdSearchUC.ClientId = objBidTransaction.User.ClientId;                   
                    
                    if (!objBidTransaction.ExternalApplication)
                    {
                        litApplicationNo.Text = "Application Number";
                    }
                    else
                    {
                        litApplicationNo.Text = "External Application Number";
                    }
                    
                }
                ddlClientType.SelectedValue = objBidTransaction.User.ClientType;
                txtClientName.Text = objBidTransaction.User.FirstName + " " + objBidTransaction.User.LastName;
                // The saved category is selected before SetCatSeriesDetails runs, so the enabled
                // columns match the saved bid, and the quantities filled further down are not
                // cleared by its reset pass.
                ddlIPOCategory.SelectedValue = objBidTransaction.User.IPOCategoryCode.ToString();
               
                SetCatSeriesDetails(Convert.ToInt32(ddlIPOCategory.SelectedValue));
                // Called after the category is set because the client-type list depends on it.
                BindMappedClientType();
                if (objBidTransaction.ManualClient)
                {
                    chkWalkinClient.Checked = true;
                    chkExternalApp.Checked = true;
                    DPSearchUC.DP = objBidTransaction.User.DPIdnName;                    

                    // The beneficiary is shown as stored when it is 16 characters long or the DP
                    // id starts with "IN"; otherwise the DP id is prefixed, so DP "12345678" and
                    // beneficiary "87654321" show as "1234567887654321".
                    if (objBidTransaction.User.BeneficiaryId.Length == 16 || objBidTransaction.User.DPId.StartsWith("IN"))
                    {
                        txtBeneficiaryId.Text = objBidTransaction.User.BeneficiaryId;
                    }
                    else
                    {
                        txtBeneficiaryId.Text = objBidTransaction.User.DPId + objBidTransaction.User.BeneficiaryId;
                    }                   
                    
                    rblPaymentMode.SelectedValue = "2";
                    txtApplicationNo.Text = hdnApplicationNo.Value;
                    hdnWalkinClient.Value = "Y";

                    if (SessionManager.GetLoggedinUser.GroupId != string.Empty)
                    {
                        ClientIdSearchUC.Hide = true;
                    }
                    else
                    {
                        ClientIdSearchUC.ClientIdControl.Visible = false;
                        ClientIdSearchUC.ClientIdCaption.Visible = false;
                    }
                    btnGo.Visible = false;
                    txtDPId.Text = objBidTransaction.User.DPIdnName;
                    txtDPId.Visible = true;
                }
                else
                {
                    chkExternalApp.Checked = objBidTransaction.ExternalApplication;
                    txtApplicationNo.Text = hdnApplicationNo.Value;
                    lblAvailAmt.Text = objBidTransaction.User.IPOBalance.ToString("0.00");

                    string sBeneficiaryId = string.Empty;
                    // Builds the same full beneficiary value and offers it as the only dropdown
                    // item, so the saved beneficiary cannot be switched; admins see the first
                    // character of DPRemark appended to the text, as in "...-P".
                    if (objBidTransaction.User.BeneficiaryId.Length == 16)
                    {
                        sBeneficiaryId = objBidTransaction.User.BeneficiaryId;
                    }
                    else
                    {
                        sBeneficiaryId = objBidTransaction.User.DPId + objBidTransaction.User.BeneficiaryId;
                    }
                    txtDPId.Text = objBidTransaction.User.DPIdnName;
                    txtDPId.Visible = true;
                    ddlBeneficiaryId.Items.Clear();

                    if (objBidTransaction.User.DPRemark.Length > 0 && GenericConfigManager.IsAdminUser)
                    {
                        ddlBeneficiaryId.Items.Add(new ListItem(sBeneficiaryId + "-" + objBidTransaction.User.DPRemark.Substring(0, 1), sBeneficiaryId));   
                    }
                    else
                    {
                        ddlBeneficiaryId.Items.Add(new ListItem(sBeneficiaryId, sBeneficiaryId));                        
                    }
                    ddlBeneficiaryId.SelectedValue = sBeneficiaryId;                    
                }

                // The DP id of the saved bid is then selected in ddlDPId.
                BindDPId(objBidTransaction.User.DPId, objBidTransaction.User.DPIdName);
                ddlDPId.SelectedValue = objBidTransaction.User.DPId;

                // The saved ODINUser flag is kept in a hidden field as "Y" or "N".
                if (objBidTransaction.User.ODINUser)
                {
                    hdnODINUser.Value = "Y";
                }
                else
                {
                    hdnODINUser.Value = "N";
                }

                if (objBidTransaction.ManualClient)
                {
                    txtBroker.Text = objBidTransaction.User.BrokerCode;
                    txtSubBroker.Text = objBidTransaction.User.SubBrokerCode;
                }
                else
                {
                    txtBroker.Text = string.Empty;
                    txtSubBroker.Text = objBidTransaction.User.SubBrokerCode ;
                }

                txtPanNo.Text = objBidTransaction.User.PAN;
                txtAddress.Text = objBidTransaction.User.Address1;
                // The saved payment mode and amount are kept in hidden fields so btnBid_Click can
                // send them as PreviousPaymentMode and PreviousMarginAmt.
                rblPaymentMode.SelectedValue = objBidTransaction.PaymentMode.ToString();
                hdnPrevPayMode.Value = objBidTransaction.PaymentMode.ToString();
                hdnPrevMgnPay.Value = objBidTransaction.TotalAmount.ToString();
                // Cheque details of mode 2 bids are shown only to admins; for other modes the
                // payment-gateway reference is kept in hdnPGRefNo for the update.
                if (objBidTransaction.PaymentMode == 2)
                {
                    if (GenericConfigManager.IsAdminUser)
                    {
                        txtChequeNo.Text = objBidTransaction.ChequeNo;
                        txtMICRNo.Text = objBidTransaction.MICRCode;
                        ddlBank.SelectedValue = objBidTransaction.ChequeBranch;
                        // Written as day-month-year with dashes; btnBid_Click turns it back into a
                        // DateTime through IPOCommonMethods.ConvertToNormalDate.
                        txtChequeDate.Text = objBidTransaction.ChequeDate.ToString("dd-MM-yyyy");
                    }
                }
                else
                {
                    hdnPGRefNo.Value = objBidTransaction.PGReferenceNo.ToString();
                }
                // Non-admins always see payment mode "1" selected, whatever mode the saved bid
                // used.
                if (!GenericConfigManager.IsAdminUser)
                {
                    rblPaymentMode.SelectedValue = "1";
                }

                double dInvAmount = 0;

                // Saved series are matched to grid columns by series name in row 1; row 11 holds
                // the buyback checkboxes, and the saved series totals are summed into the
                // investment total.
                for (int x = 0; x < objBidTransaction.BidSeries.Count; x++)
                {
                    for (int j = 1; j < nSeries; j++)
                    {
                        if (tblseries.Rows[1].Cells[j].InnerText == objBidTransaction.BidSeries[x].SeriesName)
                        {
                            CheckBox chkSeries = (CheckBox)tblseries.Rows[11].Cells[j].FindControl(tblseries.Rows[11].Cells[j].Controls[0].ID);
                            if (objBidTransaction.BidSeries[x].BuyBackFacility == "Y")
                            {
                                chkSeries.Enabled = true;
                                chkSeries.Checked = true;
                            }
                            else if (!chkSeries.Enabled)
                            {
                                chkSeries.Enabled = false;
                            }
                            TextBox txtNoOfBonds = (TextBox)tblseries.Rows[14].Cells[x].FindControl(tblseries.Rows[14].Cells[j].Controls[0].ID);
                            txtNoOfBonds.Text = objBidTransaction.BidSeries[x].NoOfBonds.ToString();
                            Label lblseriestotalamount = (Label)tblseries.Rows[15].Cells[x].FindControl(tblseries.Rows[15].Cells[j].Controls[0].ID);
                            lblseriestotalamount.Text = objBidTransaction.BidSeries[x].SeriesTotalAmount.ToString();
                            dInvAmount += objBidTransaction.BidSeries[x].SeriesTotalAmount;
                            break;
                        }
                    }
                }
                // Shown with two decimals, for example 5000 becomes "5000.00".
                lblTotalInvAmountData.Text = dInvAmount.ToString("0.00");
                DisableAllFields();

                if (strBidMode == "3")
                {
                    DisablePageControls(this.Page);
                }
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmBondBidTransactionNew.aspx", "GetBidDetails", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }
    /// <summary>
    /// Walks the control tree depth-first and disables each input control it meets. The button,
    /// cheque-date and agreement settings after the type checks are reapplied at every visited
    /// control, so the end state is Back enabled, Bid disabled and I Agree checked.
    /// </summary>
    private void DisablePageControls(Control ctrl)
    {
        foreach (Control c in ctrl.Controls)
        {
            DisablePageControls(c);

            if (c is DropDownList)
            {
                ((DropDownList)c).Enabled = false;
            }
            else if (c is TextBox)
            {
                ((TextBox)c).Enabled = false;
            }
            else if (c is HyperLink)
            {
                ((HyperLink)c).Enabled = false;
            }
            else if (c is CheckBox)
            {
                ((CheckBox)c).Enabled = false;
            }
            else if (c is RadioButton)
            {
                ((CheckBox)c).Enabled = false;
            }
            else if (c is RadioButtonList)
            {
                ((RadioButtonList)c).Enabled = false;
            }
            else if (c is CheckBoxList)
            {
                ((CheckBoxList)c).Enabled = false;
            }
            else if (c is HtmlInputRadioButton)
            {
                ((HtmlInputRadioButton)c).Disabled = true;
            }
            else if (c is HtmlInputImage)
            {
                ((HtmlInputImage)c).Disabled = true;
            }

            btnBack.Enabled = true;
            btnBid.Enabled = false;            
            if (rblPaymentMode.SelectedValue == "2")
            {
                txtChequeDate.Enabled = "N";
            }
            chkAgree.Checked = true;
        }
    }
    /// <summary>
    /// Only for admins entering a registered client: an inactive client is refused and Bid
    /// disabled; otherwise the client must pass registration, product and mapping checks and have
    /// loadable details, and only then is the client search locked. Because of the short-circuit
    /// &amp;&amp;, the form is filled only for a valid client.
    /// </summary>
    protected void btnGo_Click(object sender, EventArgs e)
    {
        lblErrorMsg.Text = string.Empty;

        try
        {   
            string clientId = string.Empty;
            string groupId = string.Empty;

            if (GenericConfigManager.IsAdminUser && hdnWalkinClient.Value.Trim() == "N")
            {
                clientId = ClientIdSearchUC.ClientId;
                groupId = ClientIdSearchUC.GroupId;

                if (!ClientIdSearchUC.ValidateClientIdInactive(clientId, groupId))
                {
                    ShowCustomizedErrorMessage("Inactive client cannot place bid.", Page, GetType());
                    btnBid.Enabled = false;
                }
                else
                {
                    if (IsValidRegisteredClient(clientId, groupId) && IsClientDetailsAvailable(clientId, ClientIdSearchUC.GroupId, true))
                    {
                        EnableClientId(false);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmBondBidTransactionNew.aspx", "btnGo_Click", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }
    /// <summary>
    /// Pairs the lists by position, which holds because BindDPId adds one DP item per row of the
    /// same table that fills the beneficiary list.
    /// </summary>
    protected void ddlBeneficiaryId_SelectionChange(object sender, EventArgs e)
    {
        ddlDPId.SelectedIndex = ddlBeneficiaryId.SelectedIndex;
        txtDPId.Text = ddlDPId.SelectedItem.Text;
    }
    /// <summary>
    /// Runs the admin checks in order and reports only the first failure: client id known, bond
    /// product allowed, client type mapped to the bond. Non-admins always pass, and any failure or
    /// exception is shown through SetErrorMessage before returning false.
    /// </summary>
    private bool IsValidRegisteredClient(string strClientId, string strGroupId)
    {        
        GenericResponse objResp = new GenericResponse();
        objResp.ResponseStatus = true;

        try
        {
            string sbondCode = Request.QueryString["BondCode"].Trim();
            
            if (GenericConfigManager.IsAdminUser)
            {
                if (!ClientIdSearchUC.ValidateClientId(strClientId, strGroupId))
                {
                    objResp.Messages.Add(MsgManager.GetMsgCodeValue("WA287"));
                    objResp.ResponseStatus = false;
                }
                else if (!ClientIdSearchUC.ValidateProductAllowed(strClientId, strGroupId, 8))//8-BONDS
                {
                    objResp.Messages.Add(MsgManager.GetMsgCodeValue("BOND14"));  //BOND14 - Client not allowed to do Bonds Transaction
                    objResp.ResponseStatus = false;
                }
                else if (!ValidateMappedClientType(strClientId, strGroupId, sbondCode))
                {
                    objResp.Messages.Add("Selected Client Type is not Mapped with this Bond, so Bid Entry is not allowed");
                    objResp.ResponseStatus = false;
                }
            }
        }
        catch (Exception ex)
        {
            objResp.ResponseStatus = false;
            objResp.Messages.Add(MsgManager.GetMsgCodeValue("BOND11"));//Error occured while retrieving client details. Please try again.
            ErrorLog.WriteLog("frmBondBidTransactionNew.aspx", "IsValidRegisteredClient", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }

        if (objResp.ResponseStatus == false)
        {
            SetErrorMessage(objResp);
        }
        return objResp.ResponseStatus;
    }
    /// <summary>
    /// Returns true when the bond has mapped rows for the client's type. As a side effect it always
    /// rebinds the category list from the first table and the client-type list from the second,
    /// even when the result is false. It has no catch, so exceptions reach the caller's handler.
    /// </summary>
    private bool ValidateMappedClientType(string strClientId, string strGroupId, string strBondCode)
    {
        bool bCheckStatus = false;
        GenericResponse objResp = new GenericResponse();

        UserDetails objUser = new UserDetails(SessionManager.GetLoggedinUser.UserInfo.IPOWEBConString);
        objUser.ClientId = strClientId;
        objUser.GroupId = strGroupId;

        objResp = objUser.GetRegisteredClientDetails(strClientId, strGroupId, SessionManager.GetLoggedinUser.UserInfo.OMConString
                                    , SessionManager.GetLoggedinUser.UserInfo.PGWDBConString, "");

        if (objResp != null && objResp.ResponseDataset != null)
        {
            string cType = objUser.ClientType;
            ClientType objType = new ClientType(SessionManager.GetLoggedinUser.UserInfo.IPOWEBConString);

            objResp = objType.GetClientTypeMappedListForBondsBid(strBondCode, cType, -1);

            if (objResp.ResponseDataset != null)
            {
                if (objResp.ResponseDataset.Tables[0].Rows.Count > 0)
                {
                    bCheckStatus = true;
                }
                    ddlIPOCategory.DataSource = objResp.ResponseDataset.Tables[0];

                    ddlIPOCategory.DataTextField = "sAppCategoryDesc";
                    ddlIPOCategory.DataValueField = "nAppCategoryCode";
                    ddlIPOCategory.DataBind();
                
                ddlClientType.DataSource = objResp.ResponseDataset.Tables[1];

                ddlClientType.DataTextField = "sClientTypeName";
                ddlClientType.DataValueField = "sClientTypeCode";
                ddlClientType.DataBind();

            }
        }
        return bCheckStatus;
    }
    
    /// <summary>
    /// Loads the registered client and returns the lookup's status; with bSetDetails true and data
    /// returned it fills the form through SetClientDetails. Otherwise it clears hidClientType, so a
    /// later BindMappedClientType does not reselect an old type. A failed lookup or exception shows
    /// its messages through SetErrorMessage.
    /// </summary>
    private bool IsClientDetailsAvailable(string strClientId, string strGroupId, bool bSetDetails)
    {
        GenericResponse objResp = new GenericResponse();
        try
        {
            UserDetails objUser = new UserDetails(SessionManager.GetLoggedinUser.UserInfo.IPOWEBConString);
            objUser.ClientId = strClientId;
            objUser.GroupId = strGroupId;
            objResp = objUser.GetRegisteredClientDetails(strClientId, strGroupId, SessionManager.GetLoggedinUser.UserInfo.OMConString
                                        , SessionManager.GetLoggedinUser.UserInfo.PGWDBConString, "");

            //set client details from response
            if (bSetDetails && objResp.ResponseDataset != null)
            {
                SetClientDetails(objUser, objResp.ResponseStatus);
            }
            else
            {
                hidClientType.Value = string.Empty;
            }
        }
        catch (Exception ex)
        {
            objResp.ResponseStatus = false;
            objResp.Messages.Add(MsgManager.GetMsgCodeValue("BOND11"));//Error occured while retrieving client details. Please try again.
            ErrorLog.WriteLog("frmBondBidTransactionNew.aspx", "IsClientDetailsAvailable", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }

        if (objResp.ResponseStatus == false)
        {
            SetErrorMessage(objResp);
        }
        return objResp.ResponseStatus;
    }
    /// <summary>
    /// Copies the client record into the form: the name is joined from the first and last names
    /// with a space, and the broker box is left empty. When the lookup succeeded, client types are
    /// rebound and fixed to the client's own type, which hidClientType remembers across postbacks.
    /// The beneficiary and DP lists are bound from the same table, the DP chosen from the first
    /// eight characters of the selected beneficiary unless that value is "-1", and the available
    /// IPO balance is shown with two decimals.
    /// </summary>
    private void SetClientDetails(UserDetails user, bool bValid)
    {       
            string sFirstName = string.Empty;
            if (user.FirstName != null)
                sFirstName = sFirstName + user.FirstName;

            if (user.LastName != null)
                sFirstName = sFirstName + " " + user.LastName;

            txtClientName.Text = sFirstName;
            txtBroker.Text = string.Empty;
            txtPanNo.Text = user.PAN;
            txtAddress.Text = user.Address1;
            txtSubBroker.Text = user.SubBrokerCode;

            if (bValid)
            {
                BindMappedClientType();

                ddlClientType.SelectedValue=user.ClientType;
                ddlClientType.Enabled = false;
                hidClientType.Value = user.ClientType;
            }

            if (user.BeneficiaryDetails != null)
            {
                ddlBeneficiaryId.DataSource = user.BeneficiaryDetails;

                if (GenericConfigManager.IsAdminUser)
                {
                    ddlBeneficiaryId.DataTextField = "sClientBeneficiaryIdNRemark";
                }
                else
                {
                    ddlBeneficiaryId.DataTextField = "sClientBeneficiaryId";
                }


                ddlBeneficiaryId.DataValueField = "sClientBeneficiaryId";
                ddlBeneficiaryId.DataBind();

                if (ddlBeneficiaryId.SelectedItem.Value != "-1")
                {
                    BindDPId(user.BeneficiaryDetails);

                    ddlDPId.SelectedValue = ddlBeneficiaryId.SelectedItem.Value.Substring(0, 8);
                }                
            }
            lblAvailAmt.Text = user.IPOBalance.ToString("0.00");
       
    }
    /// <summary>
    /// Locks or unlocks the admin client search; SetACLRestrictions then sets the walk-in checkbox
    /// from the ACL result, so passing false still leaves it enabled when the ACL allows, and
    /// callers that need it locked must disable it afterwards.
    /// </summary>
    public void EnableClientId(bool bValue)
    {
        if (GenericConfigManager.IsAdminUser)
        {
            ClientIdSearchUC.Enabled = bValue;
            btnGo.Enabled = bValue;
            chkWalkinClient.Enabled = bValue;
            SetACLRestrictions();
        }
    }
    /// <summary>
    /// Runs the checks as a chain where each runs only if the earlier ones passed: client details
    /// for new bids, bid quantities, payment, walk-in application number, then the I Agree box.
    /// Messages accumulate as "&lt;br/&gt;&lt;li&gt;" fragments, and the page is invalid if any
    /// message was added or any flag is false.
    /// </summary>
    protected void cvTransaction_ServerValidate(object source, ServerValidateEventArgs args)
    {
        try
        {
            string sErrorMessage = string.Empty;
            bool bStatus = true;
            lblErrorMsg.Text = string.Empty;

            if (hdnBidMode.Value == "1")
            {
                bStatus = ValidateUserDetails(ref sErrorMessage);
            }

            bool bBidValid = true;

            if (bStatus)
            {
                bStatus = ValidateBidDetails(ref sErrorMessage);
            }

            bool bPaymentValid = true;

            if (bStatus)
            {
                if (bBidValid)
                {
                    bPaymentValid = ValidatePaymentDetails(ref sErrorMessage);
                }
            }

            bool bSupplementaryValid = true;
            if (bStatus)
            {
                if (bBidValid)
                {
                    if (bPaymentValid)
                    {
                        if (GenericConfigManager.IsAdminUser && chkWalkinClient.Checked)
                        {
                            if (txtApplicationNo.Text == string.Empty)
                            {
                                bSupplementaryValid = false;
                                sErrorMessage = sErrorMessage + "<br/><li> Please enter Application No";
                            }
                            if (!revApplicationNo.IsValid)
                            {
                                bSupplementaryValid = false;
                                sErrorMessage = sErrorMessage + "<br/><li>" + revApplicationNo.ErrorMessage;
                            }
                        }
                    }
                }
            }

            if (bStatus)
            {
                if (bBidValid)
                {
                    if (bPaymentValid)
                    {
                        if (bSupplementaryValid)
                        {
                            if (!chkAgree.Checked)
                            {
                                bBidValid = false;
                                sErrorMessage = sErrorMessage + "<br/><li>Click on I Agree to accept the terms and conditions before placing the bid";
                            }
                        }
                    }
                }
            }

            // Flags are tested alongside the message length because some checks fail without
            // adding text, such as the cheque number regex; an unchecked I Agree adds only text
            // and is caught by the length test.
            if (sErrorMessage.Length > 0 || !bStatus || !bPaymentValid || !bSupplementaryValid)
            {
                args.IsValid = false;
                ShowCustomizedErrorMessage(sErrorMessage, Page, GetType());
            }
            else
            {
                args.IsValid = true;
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmBondBidTransactionNew.aspx", "cvTransaction_ServerValidate", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }
    /// <summary>
    /// Sums the twelve number-of-bonds boxes and checks the total against the minimum and multiple
    /// kept in the hidden labels. With a minimum of 10 and a multiple of 5: 0 fails, 7 fails the
    /// minimum, 23 gives 13 above the minimum and 13 % 5 = 3 fails, while 10 and 25 pass.
    /// Non-numeric text, empty labels or a multiple of 0 throw, and the error is logged and returns
    /// false without a message.
    /// </summary>
    private bool ValidateBidDetails(ref string strErrorMsg)
    {
        bool bChk = true;
        try
        {
            int MinLot = Convert.ToInt32(lblMinLot.Text);
            int MutipleOf = Convert.ToInt32(lblMultipleOf.Text);

            int total = 0;
            int totalTxtMod = 0;

            int nOfBonds1Value = 0, nOfBonds2Value = 0, nOfBonds3Value = 0, nOfBonds4Value = 0, nOfBonds5Value = 0, nOfBonds6Value = 0, nOfBonds7Value = 0, nOfBonds8Value = 0,
                nOfBonds9Value = 0, nOfBonds10Value = 0, nOfBonds11Value = 0, nOfBonds12Value = 0;

            if (txtNoOfBonds1.Text != string.Empty)
            {
                nOfBonds1Value = Convert.ToInt32(txtNoOfBonds1.Text);
            }
            if (txtNoOfBonds2.Text != string.Empty)
            {
                nOfBonds2Value = Convert.ToInt32(txtNoOfBonds2.Text);
            }

            if (txtNoOfBonds3.Text != string.Empty)
            {
                nOfBonds3Value = Convert.ToInt32(txtNoOfBonds3.Text);
            }

            if (txtNoOfBonds4.Text != string.Empty)
            {
                nOfBonds4Value = Convert.ToInt32(txtNoOfBonds4.Text);
            }
            if (txtNoOfBonds5.Text != string.Empty)
            {
                nOfBonds5Value = Convert.ToInt32(txtNoOfBonds5.Text);
            }

            if (txtNoOfBonds6.Text != string.Empty)
            {
                nOfBonds6Value = Convert.ToInt32(txtNoOfBonds6.Text);
            }
            if (txtNoOfBonds6.Text != string.Empty)
            {
                nOfBonds6Value = Convert.ToInt32(txtNoOfBonds6.Text);
            }
            if (txtNoOfBonds7.Text != string.Empty)
            {
                nOfBonds7Value = Convert.ToInt32(txtNoOfBonds7.Text);
            }

            if (txtNoOfBonds8.Text != string.Empty)
            {
                nOfBonds8Value = Convert.ToInt32(txtNoOfBonds8.Text);
            }
            if (txtNoOfBonds9.Text != string.Empty)
            {
                nOfBonds9Value = Convert.ToInt32(txtNoOfBonds9.Text);
            }

            if (txtNoOfBonds10.Text != string.Empty)
            {
                nOfBonds10Value = Convert.ToInt32(txtNoOfBonds10.Text);
            }
            if (txtNoOfBonds11.Text != string.Empty)
            {
                nOfBonds11Value = Convert.ToInt32(txtNoOfBonds11.Text);
            }

            if (txtNoOfBonds12.Text != string.Empty)
            {
                nOfBonds12Value = Convert.ToInt32(txtNoOfBonds12.Text);
            }

            total = nOfBonds1Value + nOfBonds2Value + nOfBonds3Value + nOfBonds4Value + nOfBonds5Value + nOfBonds6Value
                    + nOfBonds7Value + nOfBonds8Value + nOfBonds9Value+ nOfBonds10Value+ nOfBonds11Value +nOfBonds12Value;
            totalTxtMod = nOfBonds1Value + nOfBonds2Value + nOfBonds3Value + nOfBonds4Value + nOfBonds5Value + nOfBonds6Value
                          + nOfBonds7Value + nOfBonds8Value + nOfBonds9Value + nOfBonds10Value + nOfBonds11Value +nOfBonds12Value - MinLot;
                                      
            if (total == 0)
            {
                bChk = false;
                strErrorMsg = strErrorMsg + "<br/><li>Please enter No. of Bonds alteast in one Series";
            }
            else if (total > 0 && total < MinLot)
            {
                bChk = false;
                strErrorMsg = strErrorMsg + "<br/><li>Min Bonds / Application is " + MinLot;
            }
            else if (totalTxtMod > 0 && total > MinLot && totalTxtMod % MutipleOf != 0)
            {
                bChk = false;
                strErrorMsg = strErrorMsg + "<br/><li>No. Of Bonds should be in Multiple of " + MutipleOf;
            }
        }
        catch (Exception ex)
        {
            bChk = false;
            ErrorLog.WriteLog("frmBondBidTransactionNew.aspx", "ValidateBidDetails", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
        return bChk;
    }
    /// <summary>
    /// Only admins are checked; non-admins always pass. For registered clients an id is required
    /// and must be known, allowed the bond product and have loadable details. For walk-ins the
    /// group, name, DP, beneficiary and PAN are checked, and exceptions are logged and return
    /// false.
    /// </summary>
    private bool ValidateUserDetails(ref string strErrorMsg)
    {
        bool bChk = true;

        try
        {
            if (GenericConfigManager.IsAdminUser)
            {
                string sClientId = ClientIdSearchUC.ClientId;
                string sGroupId = ClientIdSearchUC.GroupId;

                if (sClientId == string.Empty && !chkWalkinClient.Checked)
                {
                    bChk = false;
                    strErrorMsg = strErrorMsg + "<br/><li>Please enter Client Id";
                }
                else if (chkWalkinClient.Checked)
                {
                    if (ClientIdSearchUC.GroupIdControl.Items[ClientIdSearchUC.GroupIdControl.SelectedIndex].Text == "Select")
                    {
                        bChk = false;
                        strErrorMsg = strErrorMsg + "<br/><li>Please select Group Id";
                    }

                    if (!revClientName.IsValid)
                    {
                        bChk = false;
                    }

                    //Validation on DP
                    string sDP = string.Empty;
                    if (DPSearchUC.DP == string.Empty)
                    {
                        bChk = false;
                        strErrorMsg = strErrorMsg + "<br/><li>Please enter DP Id";
                    }
                    else if (DPSearchUC.DP.IndexOf('-') == -1)
                    {
                        bChk = false;
                        strErrorMsg = strErrorMsg + "<br/><li>Please enter valid DP Id";
                    }
                    else
                    {
                        // The DP search value has the form "id-name", so "12345678-DPNAME" gives
                        // the DP id "12345678".
                        sDP = DPSearchUC.DP.Substring(0, DPSearchUC.DP.IndexOf('-'));
                    }

                    //Validation on Beneficiary Id
                    if (txtBeneficiaryId.Text == string.Empty)
                    {
                        bChk = false;
                        strErrorMsg = strErrorMsg + "<br/><li>Please enter Beneficiary Id";
                    }
                    else if (sDP != string.Empty)
                    {
                        string sDPType = string.Empty;
                        // A DP id starting with "IN" takes the "NSDL" rule and needs an
                        // 8-character beneficiary id; any other takes the "CDSL" rule and needs 16
                        // characters starting with the DP id, so DP "12345678" needs something
                        // like "1234567800000001".
                        if (sDP.Substring(0, 2) == "IN")
                        {
                            sDPType = "NSDL";
                        }
                        else
                        {
                            sDPType = "CDSL";
                        }
                        if ((sDPType == "NSDL" && txtBeneficiaryId.Text.Length != 8)
                            || (sDPType == "CDSL" && txtBeneficiaryId.Text.Length != 16))
                        {
                            bChk = false;
                            strErrorMsg = strErrorMsg + "<br/><li>Please enter correct Beneficiary Id";
                        }
                        else if (sDPType != "NSDL" && txtBeneficiaryId.Text.IndexOf(sDP) != 0)
                        {
                            bChk = false;
                            strErrorMsg = strErrorMsg + "<br/><li>First 8 characters of Beneficiary Id should match DP Id";
                        }
                    }                    

                    //Validation on PAN No
                    if (!rfvPanNo.IsValid)
                    {
                        bChk = false;
                    }
                    if (!revPanNo.IsValid)
                    {
                        bChk = false;
                        strErrorMsg = strErrorMsg + "<br/><li>" + revPanNo.ErrorMessage;
                    }

                    
                }
                else if (!ClientIdSearchUC.ValidateClientId(sClientId, sGroupId))
                {
                    bChk = false;
                    strErrorMsg = strErrorMsg + "<br/><li>" + MsgManager.GetMsgCodeValue("WA287");
                }
                else if (!ClientIdSearchUC.ValidateProductAllowed(sClientId, sGroupId, 8))//8-BONDS
                {
                    bChk = false;
                    strErrorMsg = strErrorMsg + "<br/><li>" + MsgManager.GetMsgCodeValue("BOND14");
                }
                else if (!IsClientDetailsAvailable(sClientId, sGroupId, false))
                {
                    bChk = false;
                    strErrorMsg = strErrorMsg + "<br/><li>Client details not available";
                }
            }
        }
        catch (Exception ex)
        {
            bChk = false;
            ErrorLog.WriteLog("frmBondBidTransactionNew.aspx", "ValidateUser", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
        return bChk;
    }
    /// <summary>
    /// Applies only to cheque payments, mode "2": a cheque number is required and the number and
    /// MICR regex validators must pass, while cheque date and bank are required only for registered
    /// clients, not walk-ins. Other modes always pass.
    /// </summary>
    private bool ValidatePaymentDetails(ref string strErrorMsg)
    {
        bool bChk = true;
        try
        {
            if (rblPaymentMode.SelectedValue == "2")
            {
                if (txtChequeNo.Text == string.Empty)
                {
                    bChk = false;
                    strErrorMsg = strErrorMsg + "<br/><li> Please enter Cheque No";
                }
                if (!revChequeNo.IsValid)
                {
                    bChk = false;
                }
                if (!revMICRNo.IsValid)
                {
                    bChk = false;
                }
                if (!chkWalkinClient.Checked)
                {
                    if (txtChequeDate.Text == string.Empty)
                    {
                        bChk = false;
                        strErrorMsg = strErrorMsg + "<br/><li> Please enter Cheque Date";
                    }

                    if (ddlBank.SelectedValue == "-1")
                    {
                        bChk = false;
                        strErrorMsg = strErrorMsg + "<br/><li> Please select cheque drawn bank";
                    }
                }
            }
        }
        catch (Exception ex)
        {
            bChk = false;
            ErrorLog.WriteLog("frmBondBidTransactionNew.aspx", "ValidateUserDetails", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
        return bChk;
    }
    
    /// <summary>
    /// Saves the bid when the custom validator passed. It builds a BondsTransaction from the client
    /// and beneficiary fields and the series grid, applies the category amount rule for new bids,
    /// then calls SaveTransaction. A save that fails with the message mapped to IPO26 sets the
    /// session flag, so the next click sends bValidated true and the button reads Confirm; success
    /// redirects to the status page without ending the response.
    /// </summary>
    protected void btnBid_Click(object sender, EventArgs e)
    {
        try
        {
            bool bAdmin = false;
            bool bWalkin = false;

            if (cvBidTransaction.IsValid)
            {
                GenericResponse objResp = new GenericResponse();
                objResp.ResponseStatus = true;

                if (hdnBidMode.Value == "1")
                {
                    BondsTransaction objBidTransaction = new BondsTransaction(SessionManager.GetLoggedinUser.UserInfo.IPOWEBConString);
                    
                    objBidTransaction.BondCode = hdnBondCode.Value;
                    objBidTransaction.BidMode = 1;  

                    if (GenericConfigManager.IsAdminUser)
                    {
                        string sClientId = string.Empty;
                        string sGroupId = string.Empty;

                        if (chkWalkinClient.Checked)
                        {
                            // Walk-ins have no client id; the group comes straight from the group
                            // dropdown and is also used as the branch code, with WAUserId "0".
                            sGroupId = ClientIdSearchUC.GroupIdControl.SelectedValue;
                        }
                        else
                        {
                            sClientId = ClientIdSearchUC.ClientId;
                            sGroupId = ClientIdSearchUC.GroupId;
                        }
                        
                        if (chkWalkinClient.Checked)
                        {
                            objBidTransaction.User.WAUserId = "0";
                            objBidTransaction.User.ClientId = sClientId;
                            objBidTransaction.User.GroupId = sGroupId;
                            objBidTransaction.User.BranchCode = sGroupId;
                            objBidTransaction.User.FirstName = txtClientName.Text;
                            objBidTransaction.User.ClientType = ddlClientType.SelectedItem.Value;
                            objBidTransaction.User.IPOCategoryCode = Convert.ToInt32(ddlIPOCategory.SelectedValue);

                            objBidTransaction.ManualClient = true;
                            objBidTransaction.User.BrokerCode = txtBroker.Text;
                            objBidTransaction.User.SubBrokerCode = txtSubBroker.Text;
                            objBidTransaction.User.PAN = txtPanNo.Text.ToUpper();
                            objBidTransaction.User.Address1 = txtAddress.Text;
                            objBidTransaction.User.ODINUser = false;
                            // The DP search value is split at its first '-', so "12345678-DPNAME"
                            // gives DPId "12345678" and DPIdName "DPNAME".
                            objBidTransaction.User.DPId = DPSearchUC.DP.Substring(0, DPSearchUC.DP.IndexOf('-'));
                            objBidTransaction.User.DPIdName = DPSearchUC.DP.Substring(DPSearchUC.DP.IndexOf('-') + 1);
                            objBidTransaction.User.BeneficiaryId = txtBeneficiaryId.Text;

                            // The application number was required and regex-checked during
                            // validation, so it parses as a long here.
                            objBidTransaction.ApplicationNo = Convert.ToInt64(txtApplicationNo.Text);
                            objBidTransaction.ExternalApplication = true;
                        }
                        else
                        {                            
                            // Registered clients are reloaded from the store, and only the
                            // beneficiary, category and client type come from the form.
                            objBidTransaction.User.GetRegisteredClientDetails(sClientId, sGroupId, SessionManager.GetLoggedinUser.UserInfo.OMConString
                                                                                , SessionManager.GetLoggedinUser.UserInfo.PGWDBConString, "");
                            string sBeneficiaryId = ddlBeneficiaryId.SelectedItem.Value;                           

                            // The DP id is the first eight characters of the beneficiary value;
                            // for values starting "IN" the rest becomes the beneficiary id, so
                            // "IN30012312345678" gives DP "IN300123" and beneficiary "12345678",
                            // while other values are kept whole.
                            objBidTransaction.User.DPId = sBeneficiaryId.Substring(0,8);
                            // The DP name is taken after the first '-' of the shown DP text, and
                            // only when that hyphen is not the first character.
                            if (txtDPId.Text.IndexOf('-') > 0)
                                objBidTransaction.User.DPIdName = txtDPId.Text.Substring(txtDPId.Text.IndexOf('-') + 1);
                            if (sBeneficiaryId.StartsWith("IN"))
                            {
                                objBidTransaction.User.BeneficiaryId = sBeneficiaryId.Substring(8);
                            }
                            else
                            {
                                objBidTransaction.User.BeneficiaryId = sBeneficiaryId;
                            }
                            objBidTransaction.User.IPOCategoryCode = Convert.ToInt32(ddlIPOCategory.SelectedItem.Value);
                            objBidTransaction.User.ClientType = ddlClientType.SelectedItem.Value;                            

                            if (chkExternalApp.Checked)
                            {
                                objBidTransaction.ApplicationNo = Convert.ToInt64(txtApplicationNo.Text);
                                objBidTransaction.ExternalApplication = true;
                            }
                            else
                            {
                                objBidTransaction.ExternalApplication =false ;
                            }
                        }
                    }
                    else
                    {
                        // Non-admins always bid as the logged-in user, whatever client fields the
                        // form shows.
                        objBidTransaction.User.GetRegisteredClientDetails(SessionManager.GetLoggedinUser.UserId, SessionManager.GetLoggedinUser.GroupId
                            , SessionManager.GetLoggedinUser.UserInfo.OMConString
                            , SessionManager.GetLoggedinUser.UserInfo.PGWDBConString, "");

                        string sBeneficiaryId = ddlBeneficiaryId.SelectedItem.Value;
                        objBidTransaction.User.DPId = sBeneficiaryId.Substring(0, 8);
                        if (txtDPId.Text.IndexOf('-') > 0)
                            objBidTransaction.User.DPIdName = txtDPId.Text.Substring(txtDPId.Text.IndexOf('-') + 1);
                        if (sBeneficiaryId.StartsWith("IN"))
                        {
                            objBidTransaction.User.BeneficiaryId = sBeneficiaryId.Substring(8);
                        }
                        else
                        {
                            objBidTransaction.User.BeneficiaryId = sBeneficiaryId;
                        }
                        objBidTransaction.User.IPOCategoryCode = Convert.ToInt32(ddlIPOCategory.SelectedItem.Value);
                        objBidTransaction.User.ClientType = ddlClientType.SelectedItem.Value;
                    }

                    objBidTransaction.BidMode = Convert.ToInt32(hdnBidMode.Value);
                    List<BondsBidSeries> objSeriesList = new List<BondsBidSeries>();
                    double nTotalInvAmt = 0;

                    // Columns 1 to nSeries-1 are read; only columns with a typed quantity become
                    // BondsBidSeries items, and their series name comes from row 1 and id from row
                    // 0.
                    for (int iCell = 1; iCell < nSeries; iCell++)
                    {
                        TextBox txtNoOfBonds = (TextBox)tblseries.Rows[14].Cells[iCell].FindControl(tblseries.Rows[14].Cells[iCell].Controls[0].ID);
                        string sNoOfBonds = txtNoOfBonds.Text;
                        // Face value is read from row 3 for every column before checking the
                        // quantity, so row 3 must parse as a number in every column in use.
                        double dFaceValueBonds = Convert.ToDouble(tblseries.Rows[3].Cells[iCell].InnerText);
                        if (!string.IsNullOrEmpty(sNoOfBonds))
                        {
                            BondsBidSeries objBidSeries = new BondsBidSeries();
                            objBidSeries.SeriesName = tblseries.Rows[1].Cells[iCell].InnerText;
                            //Bug Fixed -NoOfBonds not passes in begining element so series name is jumbled so pass both seriesname and
                            // no on the sae index.                        
                            objBidSeries.NoOfBonds = Convert.ToInt32(sNoOfBonds);
                            CheckBox chkSeries = (CheckBox)tblseries.Rows[11].Cells[iCell].FindControl(tblseries.Rows[11].Cells[iCell].Controls[0].ID);
                                if (chkSeries.Checked)
                                {
                                    objBidSeries.BuyBackFacility = "Y";                                    
                                }
                                else
                                {
                                    objBidSeries.BuyBackFacility = "N";                                    
                                }
                            // Series amount is quantity times face value, so 15 bonds at a face
                            // value of 1000 give 15000, which is also shown in the column's total
                            // label and added to the bid total.
                            objBidSeries.SeriesTotalAmount = (Convert.ToInt32(sNoOfBonds) * dFaceValueBonds);
                            objBidSeries.RevisionNo = 0;
                            objBidSeries.SeriesId = Convert.ToInt32(tblseries.Rows[0].Cells[iCell].InnerText);
                            objSeriesList.Add(objBidSeries);
                            Label lblseriestotalamount = (Label)tblseries.Rows[15].Cells[iCell].FindControl(tblseries.Rows[15].Cells[iCell].Controls[0].ID);
                            lblseriestotalamount.Text =Convert .ToString( Convert.ToInt32(sNoOfBonds) * dFaceValueBonds);
                            nTotalInvAmt = nTotalInvAmt + (Convert.ToInt32(sNoOfBonds) * dFaceValueBonds);
                        }
                    }
                    // The bid total goes through a hidden field and is sent as TotalAmount
                    // multiplied by 100, so 15000 is sent as 1500000.
                    hdnTotalInvAmt.Value = nTotalInvAmt.ToString();

                    objBidTransaction.BidSeries = objSeriesList;

                    objBidTransaction.PaymentMode = Convert.ToInt32(rblPaymentMode.SelectedValue);
                    //CheckIf payment mode is chqeque                     
                    if (objBidTransaction.PaymentMode == 2)
                    {    
                        objBidTransaction.PaymentMode = 2;
                        objBidTransaction.ChequeNo = txtChequeNo.Text;
                        objBidTransaction.MICRCode = txtMICRNo.Text;
                        if (ddlBank.SelectedValue != "-1")
                        {
                            objBidTransaction.ChequeBranch = ddlBank.SelectedValue;
                        }
                        string sChequeDate = txtChequeDate.Text;
                        // The typed cheque date is first normalised by
                        // IPOCommonMethods.ConvertToNormalDate and then parsed, so an empty or
                        // unparseable date throws and the save is abandoned.
                        sChequeDate = IPOCommonMethods.ConvertToNormalDate(sChequeDate);
                        DateTime dtChequeDate = Convert.ToDateTime(sChequeDate);
                        objBidTransaction.ChequeDate = dtChequeDate;
                    }

                    objBidTransaction.BidEnteredByClientId = SessionManager.GetLoggedinUser.UserId;
                    objBidTransaction.BidEnteredByGroupId = SessionManager.GetLoggedinUser.GroupId;

                    if (GenericConfigManager.IsAdminUser)
                    {
                        bAdmin = true;
                        if (chkWalkinClient.Checked)
                        {
                            bWalkin = true;
                        }
                    }
                    objBidTransaction.PreviousPaymentMode = Convert.ToInt32(hdnPrevPayMode.Value);

                    objBidTransaction.PreviousPGRefNo = hdnPGRefNo.Value;
                    objBidTransaction.PreviousMarginAmt = Convert.ToInt32(hdnPrevMgnPay.Value);
                    objBidTransaction.TotalAmount = Convert.ToDouble(hdnTotalInvAmt.Value)*100;

                    GenericResponse objResponse = new GenericResponse();

                    // CheckCategory returns a limit in column 0 and a rule code in column 1 for
                    // the chosen client type and bond; the rule is applied to the bid total before
                    // saving.
                    objResponse = objBidTransaction.CheckCategory
                      (SessionManager.GetLoggedinUser.UserInfo.IPOWEBConString, ddlClientType.SelectedValue
                      , ddlClientType.SelectedItem.Text, hdnBondCode .Value);

                    if (objResponse.ResponseStatus && objResponse.ResponseDataset.Tables[0].Rows.Count > 0)
                    {
                        // Rule 1 requires the total to exceed the limit, 2 to be below it, 3 to be
                        // at least it and 4 to be at most it; for example rule 1 with a limit of
                        // 200000 blocks a total of 150000.
                        if (Convert.ToString(objResponse.ResponseDataset.Tables[0].Rows[0][1]) == "1")
                        {
                            if (Convert.ToInt32(hdnTotalInvAmt.Value)
                                <= Convert.ToInt32(objResponse.ResponseDataset.Tables[0].Rows[0][0]))
                            {
                                lblErrorMsg.Text = "Bid can't be placed, Kindly select the appropriate Category";
                            }
                        }
                        else if (Convert.ToString(objResponse.ResponseDataset.Tables[0].Rows[0][1]) == "2")
                        {
                            if (Convert.ToInt32(hdnTotalInvAmt.Value)
                                >= Convert.ToInt32(objResponse.ResponseDataset.Tables[0].Rows[0][0]))
                            {
                                lblErrorMsg.Text = "Bid can't be placed, Kindly select the appropriate Category";
                            }
                        }
                        else if (Convert.ToString(objResponse.ResponseDataset.Tables[0].Rows[0][1]) == "3")
                        {
                            if (Convert.ToInt32(hdnTotalInvAmt.Value) < 
                                Convert.ToInt32(objResponse.ResponseDataset.Tables[0].Rows[0][0]))
                            {
                                lblErrorMsg.Text = "Bid can't be placed, Kindly select the appropriate Category";
                            }
                        }
                        else if (Convert.ToString(objResponse.ResponseDataset.Tables[0].Rows[0][1]) == "4")
                        {
                            if (Convert.ToInt32(hdnTotalInvAmt.Value) >
                                Convert.ToInt32(objResponse.ResponseDataset.Tables[0].Rows[0][0]))
                            {
                                lblErrorMsg.Text = "Bid can't be placed, Kindly select the appropriate Category";
                            }
                        }
                    }
                    // The error label was cleared during server validation, so it is empty here
                    // unless the category rule just set it, and only then does the save run.
                    if (lblErrorMsg.Text == string.Empty)
                    {                        

                        // A confirmation recorded by an earlier failed save is read back from the
                        // session, and the three-argument SaveTransaction is called with it.
                        if (Session["BondValidated"] != null)
                        {
                            bValidated = (bool)Session["BondValidated"];
                        }

                        if (bValidated == true)
                        {
                            objResp = objBidTransaction.SaveTransaction(bWalkin, bAdmin, bValidated);
                        }
                        else
                        {
                            objResp = objBidTransaction.SaveTransaction(bWalkin, bAdmin);
                        }

                        if (objResp.ResponseStatus)
                        {
                            Response.Redirect("frmTransactionStatus.aspx?sStatus=" + objResp.Messages[0]  //Bond Bid successfully saved
                                                + "&sBondCode=" + hdnBondCode.Value, false);

                        }
                        else
                        {
                            lblErrorMsg.Text = string.Empty;
                            ShowCustomizedErrorMessage(objResp.Messages[0], Page, GetType());
                            string sErrorMessage = objResp.Messages[0];
                            // Only the IPO26 message moves the bid into the confirmation step; any
                            // other failure just shows its message and leaves the flag unchanged.
                            if (sErrorMessage == MsgManager.GetMsgCodeValue("IPO26"))
                            {
                                Session["BondValidated"] = true;
                                bValidated = true;
                            }
                        }
                        ///to change the text of the button
                        if (bValidated == true)
                        {
                            btnBid.Text = "Confirm";
                        }
                    }
                }
                else if (hdnBidMode.Value == "2")
                {
                    // Modify mode rebuilds the transaction the same way but targets the existing
                    // application number and does not apply the CheckCategory amount rule.
                    BondsTransaction objBidTransaction = new BondsTransaction(SessionManager.GetLoggedinUser.UserInfo.IPOWEBConString);
                   
                    string sClientId = string.Empty;
                    string sGroupId = string.Empty;
                    if (GenericConfigManager.IsAdminUser)
                    {
                        sClientId = ClientIdSearchUC.ClientId;
                        sGroupId = ClientIdSearchUC.GroupId;
                    }
                    else
                    {
                        sClientId = SessionManager.GetLoggedinUser.UserId;
                        sGroupId = SessionManager.GetLoggedinUser.GroupId;
                    }

                    objBidTransaction.User.ClientId = sClientId;
                    objBidTransaction.User.GroupId = sGroupId;

                    // Walk-in fields are taken from the form as in new mode; the typed application
                    // number is copied to hdnApplicationNo because the number sent below always
                    // comes from that hidden field.
                    if (chkWalkinClient.Checked)
                    {
                        objBidTransaction.User.WAUserId = "0";
                        objBidTransaction.User.ClientId = sClientId;
                        objBidTransaction.User.GroupId = sGroupId;
                        objBidTransaction.User.BranchCode = sGroupId;
                        objBidTransaction.User.FirstName = txtClientName.Text;
                        objBidTransaction.User.ClientType = ddlClientType.SelectedItem.Value;
                        objBidTransaction.User.IPOCategoryCode = Convert.ToInt32(ddlIPOCategory.SelectedValue);

                        objBidTransaction.User.BrokerCode = txtBroker.Text;
                        objBidTransaction.User.SubBrokerCode = txtSubBroker.Text;
                        objBidTransaction.User.PAN = txtPanNo.Text.ToUpper();
                        objBidTransaction.User.Address1 = txtAddress.Text;
                        objBidTransaction.User.ODINUser = false;
                        objBidTransaction.User.DPId = DPSearchUC.DP.Substring(0, DPSearchUC.DP.IndexOf('-'));
                        objBidTransaction.User.DPIdName = DPSearchUC.DP.Substring(DPSearchUC.DP.IndexOf('-') + 1);
                        objBidTransaction.User.BeneficiaryId = txtBeneficiaryId.Text;

                        objBidTransaction.ApplicationNo = Convert.ToInt64(txtApplicationNo.Text);
                        hdnApplicationNo.Value = txtApplicationNo.Text;
                        objBidTransaction.ManualClient = true;
                        objBidTransaction.ExternalApplication = true;
                    }
                    else
                    {
                        // Registered clients are reloaded from the store; the DP id is the first
                        // eight characters of the beneficiary value, split the same way as for new
                        // bids.
                        objBidTransaction.User.GetRegisteredClientDetails(sClientId, sGroupId
                            , SessionManager.GetLoggedinUser.UserInfo.OMConString
                            , SessionManager.GetLoggedinUser.UserInfo.PGWDBConString, "");

                        string sBeneficiaryId = ddlBeneficiaryId.SelectedItem.Value;

                        objBidTransaction.User.DPId = sBeneficiaryId.Substring(0, 8);
                        if (sBeneficiaryId.StartsWith("IN"))
                        {
                            objBidTransaction.User.BeneficiaryId = sBeneficiaryId.Substring(8);
                        }
                        else
                        {
                            objBidTransaction.User.BeneficiaryId = sBeneficiaryId;
                        }
                        objBidTransaction.User.IPOCategoryCode = Convert.ToInt32(ddlIPOCategory.SelectedItem.Value);
                        objBidTransaction.User.ClientType = ddlClientType.SelectedItem.Value;

                        if (chkExternalApp.Checked)
                        {
                            objBidTransaction.ApplicationNo = Convert.ToInt64(txtApplicationNo.Text);
                            objBidTransaction.ExternalApplication = true;
                        }
                        else
                        {
                            objBidTransaction.ExternalApplication = false;
                        }
                    }

                    objBidTransaction.BondCode = hdnBondCode.Value;
                    // Overrides any external number set above, so a modification always targets
                    // the application loaded on the first request.
                    objBidTransaction.ApplicationNo = Convert.ToInt64(hdnApplicationNo.Value);
                    objBidTransaction.BidMode = 2;
                    List<BondsBidSeries> objSeriesList = new List<BondsBidSeries>();
                    double nTotalInvAmt = 0;

                    // Series are collected from the grid exactly as for new bids: a quantity times
                    // face value per filled column, summed into the bid total.
                    for (int iCell = 1; iCell < nSeries; iCell++)
                    {

                        TextBox txtNoOfBonds = (TextBox)tblseries.Rows[14].Cells[iCell].FindControl(tblseries.Rows[14].Cells[iCell].Controls[0].ID);
                        string sNoOfBonds = txtNoOfBonds.Text;
                        double  dFaceValueBonds= Convert.ToDouble (tblseries .Rows[3].Cells[iCell].InnerText );
                        
                        if (!string.IsNullOrEmpty(sNoOfBonds))
                        {
                            BondsBidSeries objBidSeries = new BondsBidSeries();
                            objBidSeries.SeriesName = tblseries.Rows[1].Cells[iCell].InnerText;
                            //Bug Fixed -NoOfBonds not passes in begining element so series name is jumbled so pass both seriesname and
                            // no on the sae index.                        
                            objBidSeries.NoOfBonds = Convert.ToInt32(sNoOfBonds);
                            CheckBox chkSeries = (CheckBox)tblseries.Rows[11].Cells[iCell].FindControl(tblseries.Rows[11].Cells[iCell].Controls[0].ID);
                            if (chkSeries.Checked)
                            {
                                objBidSeries.BuyBackFacility = "Y";
                            }
                            else
                            {
                                objBidSeries.BuyBackFacility = "N";
                            }
                            objBidSeries.SeriesTotalAmount = (Convert.ToInt32(sNoOfBonds) * dFaceValueBonds);
                            objBidSeries.RevisionNo = 0;
                            objBidSeries.SeriesId = Convert.ToInt32(tblseries.Rows[0].Cells[iCell].InnerText);
                            objSeriesList.Add(objBidSeries);
                            Label lblseriestotalamount = (Label)tblseries.Rows[15].Cells[iCell].FindControl(tblseries.Rows[15].Cells[iCell].Controls[0].ID);
                            lblseriestotalamount.Text = Convert.ToString(Convert.ToInt32(sNoOfBonds) * dFaceValueBonds);
                            nTotalInvAmt = nTotalInvAmt + (Convert.ToInt32(sNoOfBonds) * dFaceValueBonds);
                        }
                    }
                    hdnTotalInvAmt.Value = nTotalInvAmt.ToString();

                    objBidTransaction.BidSeries = objSeriesList;

                    objBidTransaction.PaymentMode = Convert.ToInt32(rblPaymentMode.SelectedValue);
                    //CheckIf payment mode is chqeque 
                    if (objBidTransaction.PaymentMode == 2)
                    {
                        objBidTransaction.ChequeNo = txtChequeNo.Text;
                        objBidTransaction.MICRCode = txtMICRNo.Text;

                        if (ddlBank.SelectedValue != "-1")
                        {
                            objBidTransaction.ChequeBranch = ddlBank.SelectedValue;
                        }
                        string sChequeDate = txtChequeDate.Text;
                        sChequeDate = IPOCommonMethods.ConvertToNormalDate(sChequeDate);
                        DateTime dtChequeDate = Convert.ToDateTime(sChequeDate);
                        objBidTransaction.ChequeDate = dtChequeDate;
                    }
                    else
                    {
                        // For non-cheque payments the earlier payment-gateway reference is sent
                        // back with the update.
                        objBidTransaction.PGReferenceNo = hdnPGRefNo.Value;
                    }

                    objBidTransaction.BidEnteredByClientId = SessionManager.GetLoggedinUser.UserId;
                    objBidTransaction.BidEnteredByGroupId = SessionManager.GetLoggedinUser.GroupId;

                    if (GenericConfigManager.IsAdminUser)
                    {
                        bAdmin = true;                        

                        if (chkWalkinClient.Checked)
                        {
                            bWalkin = true;
                            objBidTransaction.User.ODINUser = false;
                        }
                    }
                    objBidTransaction.PreviousPaymentMode = Convert.ToInt32(hdnPrevPayMode.Value);
                    
                    objBidTransaction.PreviousPGRefNo = hdnPGRefNo.Value;
                    // Both the previous margin and the new total are scaled by 100, so a saved
                    // 15000 is sent as 1500000.
                    objBidTransaction.PreviousMarginAmt = Convert.ToDouble(hdnPrevMgnPay.Value)*100;
                    objBidTransaction.TotalAmount =Convert.ToDouble (hdnTotalInvAmt.Value)*100;

                    // Same confirmation handling as in new mode: a session flag set by an earlier
                    // IPO26 failure makes this save the confirming one.
                    if (Session["BondValidated"] != null)
                    {
                        bValidated = (bool)Session["BondValidated"];                                                
                    }

                    if (bValidated == true)
                    {
                        objResp = objBidTransaction.SaveTransaction(bWalkin, bAdmin, bValidated);
                    }
                    else
                    {                        
                        objResp = objBidTransaction.SaveTransaction(bWalkin, bAdmin);
                    }
                    if (objResp.ResponseStatus)
                    {
                        Response.Redirect("frmTransactionStatus.aspx?sStatus=" + objResp.Messages[0]  //Bond Bid successfully saved
                                            + "&sBondCode=" + hdnBondCode.Value, false);
                    }
                    else
                    {
                        lblErrorMsg.Text = string.Empty;
                        ShowCustomizedErrorMessage(objResp.Messages[0], Page, GetType());
                        string sErrorMessage = objResp.Messages[0];
                        if (sErrorMessage == MsgManager.GetMsgCodeValue("IPO26"))
                        {
                            Session["BondValidated"] = true;
                            bValidated = true;
                        }
                    }
                    ///to change the text of the button
                    if (bValidated == true)
                    {
                        btnBid.Text = "Confirm";
                    }
                }
            }

            // Shows the raw hidden total after any attempt, for example "15000", without the
            // two-decimal format GetBidDetails uses.
            lblTotalInvAmountData.Text = hdnTotalInvAmt.Value;
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmBondBidTransactionNew.aspx", "btnBid_Click", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }

    }
    
    /// <summary>
    /// Returns to the landing page when that was the caller; otherwise new bids go back to the bond
    /// list and existing bids to the transaction book.
    /// </summary>
    protected void btnBack_Click(object sender, EventArgs e)
    {
        if (hdPage.Value == "frmLandingPage.aspx")
        {
            Response.Redirect("frmLandingPage.aspx", false);
        }
        else if (hdnBidMode.Value == "1") //New Mode
        {
            Response.Redirect("frmBondList.aspx?InstType=Bond", false);
        }
        else
        {
            Response.Redirect("frmBondTransactionBook.aspx" , false);
        }
    }
    /// <summary>
    /// Reloads the page as a fresh new bid for the same bond, which discards all view state and
    /// resets the confirmation flag through Page_Load.
    /// </summary>
    protected void btnClear_Click(object sender, EventArgs e)
    {
        string sbondCode = Request.QueryString["BondCode"].Trim();
       
            Response.Redirect("frmBondBidTransactionNew.aspx?BondCode=" + sbondCode + "&BidMode=1", false);
       
    }
    private void BindDPId(string strDPId, string strDPName)
    {
    }
    /// <summary>
    /// Fills ddlDPId with one item per row, text sDPIdAndName and value sDPId, plus a tooltip
    /// showing the text. Row order is kept so ddlBeneficiaryId_SelectionChange can pair the lists
    /// by index. An empty table leaves a single "Select" item, and txtDPId shows the first row's DP
    /// when there is one.
    /// </summary>
    private void BindDPId(DataTable dtClientDPList)
    {
        try
        {
            ListItem objList = null;
            ddlDPId.Items.Clear();
            if (dtClientDPList.Rows.Count > 0)
            {
                foreach (DataRow dr in dtClientDPList.Rows)
                {
                    objList = new ListItem(dr["sDPIdAndName"].ToString(), dr["sDPId"].ToString());
                    objList.Attributes.Add("title", objList.Text);
                    ddlDPId.Items.Add(objList);
                }
            }
            else
            {
                objList = new ListItem("Select", "Select");
                ddlDPId.Items.Add(objList);
            }

            if (dtClientDPList.Rows.Count > 0)
            {
                txtDPId.Text = dtClientDPList.Rows[0]["sDPIdAndName"].ToString();
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmBondBidTransactionNew.aspx", "BindDPId", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }
    /// <summary>
    /// Joins every message of a failed response into "&lt;br/&gt;&lt;li&gt;" fragments and shows
    /// them together; successful responses are ignored.
    /// </summary>
    private void SetErrorMessage(GenericResponse objResp)
    {
        if (objResp.ResponseStatus == false)
        {
            string sErrMsg = string.Empty;
            for (int iCounter = 0; iCounter < objResp.Messages.Count; iCounter++)
            {
                sErrMsg = sErrMsg + "<br/><li>" + objResp.Messages[iCounter];
            }
            ShowCustomizedErrorMessage(sErrMsg, Page, GetType());
        }
    }
    /// <summary>
    /// Builds the query string for the payment gateway page from the logged-in user's ids, codes,
    /// token and manager address, plus a key from IPOCommonMethods.GetSessionId. The product is
    /// taken from the session and defaults to "NetNet" when empty, and the redirect does not end
    /// the response.
    /// </summary>
    protected void lnkPG_Click(object sender, EventArgs e)
    {
        try
        {
            StringBuilder str = new StringBuilder();

            str.Append("UserID=" + SessionManager.GetLoggedinUser.UserId);
            str.Append("&UserCode=" + SessionManager.GetLoggedinUser.UserCode);
            str.Append("&GroupID=" + SessionManager.GetLoggedinUser.GroupId);
            if (Convert.ToString(Session["Product"]) == "")
            {
                str.Append("&Product=NetNet");
            }
            else
            {
                str.Append("&Product=" + Convert.ToString(Session["Product"]));
            }
            str.Append("&Key=" + IPOCommonMethods.GetSessionId(SessionManager.GetLoggedinUser.UserId, SessionManager.GetLoggedinUser.GroupId
                        , SessionManager.GetLoggedinUser.UserInfo.OCProfileDBConString));
            str.Append("&OCTokenID=" + SessionManager.GetLoggedinUser.OCToken);
            str.Append("&DealerCode=" + SessionManager.GetLoggedinUser.UserCode);
            str.Append("&GroupCode=" + SessionManager.GetLoggedinUser.GroupCode);
            str.Append("&ManagerID=" + SessionManager.GetLoggedinUser.UserInfo.OMIP);

            Response.Redirect("../PaymentGateway/SendDataPG.aspx?" + str.ToString(), false);
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmBondBidTransactionNew.aspx", "lnkPG_Click", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    //TextChanged for txtInvstAmt
    protected void txtInvstAmt_Changed(object sender, EventArgs e)
    {
    }

    //TextChanged for txtCalcPrice    
    protected void txtCalcPrice_Changed(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Reformats the date cells at columns 1 and 2 of each data row as day/month/year with a
    /// 12-hour time in the invariant culture, so a 14:30 value shows as "02:30:00 PM". Blank cells,
    /// which render as "&amp;nbsp;", are skipped, and a cell that does not parse is logged, leaving
    /// the rest of the row as is.
    /// </summary>
    protected void gvCatDetails_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        try
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                if (!(e.Row.Cells[2].Text == "&nbsp;") && !(e.Row.Cells[2].Text == string.Empty)
                    && !(e.Row.Cells[2].Text == ""))
                {
                    DateTime dt = Convert.ToDateTime(e.Row.Cells[2].Text);
                    // This will give me date and time in string format
                    string date = dt.ToString();
                    DateTime temp;
                    if (DateTime.TryParse(date, out temp))
                    {
                        e.Row.Cells[2].Text = temp.ToString("dd/MM/yyyy hh:mm:ss tt", System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                if (!(e.Row.Cells[1].Text == "&nbsp;") && !(e.Row.Cells[1].Text == string.Empty)
                    && !(e.Row.Cells[1].Text == ""))
                {
                    DateTime dt = Convert.ToDateTime(e.Row.Cells[1].Text);
                    // This will give me date and time in string format
                    string date = dt.ToString();
                    DateTime temp;
                    if (DateTime.TryParse(date, out temp))
                    {
                        e.Row.Cells[1].Text = temp.ToString("dd/MM/yyyy hh:mm:ss tt", System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmSeriesCategryMaster.aspx", "gvCatDetails_RowDataBound", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }
    /// <summary>
    /// Columns 8 and 7 are the EndDate and StartDate columns of the pivot table built in
    /// SetBondCommonDetails when there are at most six series. They get the same date format,
    /// column 8 first, so a value that does not parse in column 8 leaves column 7 unformatted and
    /// is only logged.
    /// </summary>
    protected void gvCatSeriesDetails_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        try
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                DateTime dt = Convert.ToDateTime(e.Row.Cells[8].Text);
                // This will give me date and time in string format
                string date = dt.ToString();
                DateTime temp;
                if (DateTime.TryParse(date, out temp))
                {
                    e.Row.Cells[8].Text = temp.ToString("dd/MM/yyyy hh:mm:ss tt", System.Globalization.CultureInfo.InvariantCulture);
                }

                 dt = Convert.ToDateTime(e.Row.Cells[7].Text);
                // This will give me date and time in string format
                 date = dt.ToString();
                
                if (DateTime.TryParse(date, out temp))
                {
                    e.Row.Cells[7].Text = temp.ToString("dd/MM/yyyy hh:mm:ss tt", System.Globalization.CultureInfo.InvariantCulture);
                }
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmSeriesCategryMaster.aspx", "gvCatSeriesDetails_RowDataBound", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    /// <summary>
    /// The walk-in checkbox's enabled state depends only on this ACL permission, overriding any
    /// value set before the call.
    /// </summary>
    private void SetACLRestrictions()
    {
        bool bCreateAllowed = ACLManager.IsACLAllowed(308);  //Walk In Client Creation

        chkWalkinClient.Enabled = bCreateAllowed;       
    }
    #endregion
}
