<%@ Page Language="C#" AutoEventWireup="true" CodeFile="frmBondBidTransactionNew.aspx.cs" Inherits="Bond_frmBondBidTransaction" %>
<%@ Register Src="~/UserControls/ClientIdSearch.ascx" TagPrefix="uc" TagName="ClientIdSearch" %>
<%@ Register Src="~/UserControls/DPSearch.ascx" TagPrefix="uc" TagName="DPSearch" %>
<%@ Register Src="~/UserControls/DateControl.ascx" TagPrefix="uc" TagName="DateControl" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Bond Bid Entry</title>
    <script type="text/javascript" src="../Scripts/BondBid.js"></script>
    <style type="text/css">
        body { font-family: Arial, sans-serif; font-size: 12px; }
        table.grid, table.series { border-collapse: collapse; }
        table.grid td, table.grid th, table.series td { border: 1px solid #999; padding: 2px 6px; }
        .tdCaption { font-weight: bold; background: #eef; }
        .txtboxSizeNormalDis { background: #ddd; }
        .customErrorMessage, .errMsg { color: #b00; }
        .tnc { height: 120px; overflow: auto; border: 1px solid #999; padding: 4px; }
    </style>
</head>
<body>
<form id="frmBondBidTransaction" runat="server">
    <h2><%= TITLE_BIDTRANSACTION %></h2>
    <asp:Label ID="lblErrorMsg" runat="server" CssClass="errMsg"></asp:Label>

    <table>
        <tr><td class="tdCaption">Bond Code</td><td><asp:Label ID="lblBondCode" runat="server"></asp:Label></td>
            <td class="tdCaption">Bond Name</td><td><asp:Label ID="lblBondName1" runat="server"></asp:Label></td></tr>
        <tr><td class="tdCaption">Rating Agency</td><td><asp:Label ID="lblRatingAgency" runat="server"></asp:Label></td>
            <td class="tdCaption">Rating</td><td><asp:Label ID="lblBondRating" runat="server"></asp:Label></td></tr>
        <tr><td class="tdCaption">Registrar</td><td><asp:Label ID="lblRegistrar" runat="server"></asp:Label></td>
            <td class="tdCaption">Lead Manager</td><td><asp:Label ID="lblLeadMgr" runat="server"></asp:Label></td></tr>
        <tr><td class="tdCaption">NSE Code</td><td><asp:Label ID="lblNSECode" runat="server"></asp:Label></td>
            <td class="tdCaption">BSE Code</td><td><asp:Label ID="lblBSECode" runat="server"></asp:Label></td></tr>
        <tr><td class="tdCaption">Investment</td><td><asp:Label ID="lblInvestment" runat="server"></asp:Label></td>
            <td class="tdCaption">Other Details</td><td><asp:Label ID="lblOtherDetail" runat="server"></asp:Label></td></tr>
    </table>

    <h4>Collection Banks</h4>
    <asp:GridView ID="gvCollectionBankMapping" runat="server" CssClass="grid" AutoGenerateColumns="true"></asp:GridView>

    <h4>Categories</h4>
    <asp:GridView ID="gvCatDetails" runat="server" CssClass="grid" AutoGenerateColumns="false" OnRowDataBound="gvCatDetails_RowDataBound">
        <Columns>
            <asp:BoundField DataField="sAppCategoryDesc" HeaderText="Category" />
            <asp:BoundField DataField="dtStartDate" HeaderText="Start Date" />
            <asp:BoundField DataField="dtEndDate" HeaderText="End Date" />
        </Columns>
    </asp:GridView>

    <h4>Interest Rate (%) by Category and Series</h4>
    <asp:GridView ID="gvCatSeriesDetails" runat="server" CssClass="grid" AutoGenerateColumns="true" OnRowDataBound="gvCatSeriesDetails_RowDataBound"></asp:GridView>

    <h4>Investor</h4>
    <table id="tbClientId" runat="server" visible="false">
        <tr>
            <td><uc:ClientIdSearch ID="ClientIdSearchUC" runat="server" /></td>
            <td><asp:Button ID="btnGo" runat="server" Text="Go" CausesValidation="false" OnClick="btnGo_Click" /></td>
            <td><asp:CheckBox ID="chkWalkinClient" runat="server" Text="Walk-in Client" AutoPostBack="true" OnCheckedChanged="WalkinClient_CheckChanged" /></td>
            <td><uc:DPSearch ID="DPSearchUC" runat="server" /></td>
        </tr>
    </table>
    <table>
        <tr>
            <td><asp:CheckBox ID="chkExternalApp" runat="server" Text="External Application" AutoPostBack="true" OnCheckedChanged="ExternalApplication_CheckChanged" /></td>
            <td class="tdCaption"><asp:Literal ID="litApplicationNo" runat="server" Text="Application Number"></asp:Literal></td>
            <td><asp:TextBox ID="txtApplicationNo" runat="server" Enabled="false" MaxLength="16"></asp:TextBox>
                <asp:RegularExpressionValidator ID="revApplicationNo" runat="server" ControlToValidate="txtApplicationNo" ValidationExpression="\d{1,16}"
                    ErrorMessage="Application No should be numeric" Display="Dynamic"></asp:RegularExpressionValidator></td>
        </tr>
        <tr>
            <td class="tdCaption">Category</td>
            <td><asp:DropDownList ID="ddlIPOCategory" runat="server" AutoPostBack="true" OnSelectedIndexChanged="IPOCategory_OnSelectedIndexChanged"></asp:DropDownList></td>
            <td><asp:Label ID="lblCatStartDateTime" runat="server"></asp:Label><br /><asp:Label ID="lblCatEndDateTime" runat="server"></asp:Label></td>
        </tr>
        <tr>
            <td class="tdCaption">Client Type</td>
            <td><asp:DropDownList ID="ddlClientType" runat="server"></asp:DropDownList></td>
        </tr>
        <tr>
            <td class="tdCaption">Client Name</td>
            <td><asp:TextBox ID="txtClientName" runat="server" MaxLength="100"></asp:TextBox>
                <asp:RegularExpressionValidator ID="revClientName" runat="server" ControlToValidate="txtClientName" ValidationExpression="[A-Za-z ]+"
                    ErrorMessage="Client Name should have letters and spaces only" Display="Dynamic"></asp:RegularExpressionValidator></td>
            <td class="tdCaption">PAN No</td>
            <td><asp:TextBox ID="txtPanNo" runat="server" MaxLength="10"></asp:TextBox>
                <asp:RequiredFieldValidator ID="rfvPanNo" runat="server" ControlToValidate="txtPanNo" ErrorMessage="Please enter PAN No"
                    Display="Dynamic"></asp:RequiredFieldValidator>
                <asp:RegularExpressionValidator ID="revPanNo" runat="server" ControlToValidate="txtPanNo" ValidationExpression="[A-Za-z]{5}\d{4}[A-Za-z]"
                    ErrorMessage="Please enter valid PAN No" Display="None"></asp:RegularExpressionValidator></td>
        </tr>
        <tr>
            <td class="tdCaption">Address</td>
            <td colspan="3"><asp:TextBox ID="txtAddress" runat="server" Width="400px" MaxLength="300"></asp:TextBox></td>
        </tr>
        <tr>
            <td class="tdCaption">Broker</td>
            <td><asp:TextBox ID="txtBroker" runat="server" MaxLength="20"></asp:TextBox></td>
            <td class="tdCaption">Sub Broker</td>
            <td><asp:TextBox ID="txtSubBroker" runat="server" MaxLength="20"></asp:TextBox></td>
        </tr>
        <tr>
            <td class="tdCaption"><%= strDPBenefLabel1 %></td>
            <td><asp:DropDownList ID="ddlBeneficiaryId" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlBeneficiaryId_OnSelectedIndexChanged"></asp:DropDownList><asp:TextBox
                ID="txtBeneficiaryId" runat="server" Visible="false" MaxLength="16"></asp:TextBox><asp:TextBox
                ID="txtBeneficiaryId_R" runat="server" Visible="false"></asp:TextBox></td>
            <td class="tdCaption"><%= strDPBenefLabel2 %></td>
            <td><asp:TextBox ID="txtDPId" runat="server" Enabled="false" Width="250px"></asp:TextBox><asp:DropDownList
                ID="ddlDPId" runat="server"></asp:DropDownList></td>
        </tr>
        <tr>
            <td id="tdLblAvailAmt" runat="server" class="tdCaption">Available Amount (Rs.)</td>
            <td id="tdAvailAmtIPO" runat="server"><asp:Label ID="lblAvailAmt" runat="server"></asp:Label>
                <asp:LinkButton ID="lnkPG" runat="server" Text="Add Funds" CausesValidation="false" OnClick="lnkPG_Click"></asp:LinkButton></td>
        </tr>
    </table>

    <h4>Series</h4>
    <asp:Label ID="lblBondName" runat="server"></asp:Label>
    <table id="tblseries" runat="server" class="series">
        <tr style="display:none">
            <td id="tdCSeriesID" runat="server" class="tdCaption">Series Id</td>
            <td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td>
        </tr>
        <tr>
            <td id="tdCSeriesName" runat="server" class="tdCaption">Series</td>
            <td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td>
        </tr>
        <tr>
            <td id="tdCCategory" runat="server" class="tdCaption">Category</td>
            <td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td>
        </tr>
        <tr>
            <td id="tdCFaceValue" runat="server" class="tdCaption">Face Value (Rs.)</td>
            <td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td>
        </tr>
        <tr>
            <td id="tdCInterestRate" runat="server" class="tdCaption">Interest Rate (%)</td>
            <td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td>
        </tr>
        <tr>
            <td id="tdCFreqPayment" runat="server" class="tdCaption">Frequency of Interest Payment</td>
            <td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td>
        </tr>
        <tr>
            <td id="tdCMaturity" runat="server" class="tdCaption">Maturity / Tenure</td>
            <td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td>
        </tr>
        <tr>
            <td id="tdCMaturityAmount" runat="server" class="tdCaption">Maturity Amount (Rs.)</td>
            <td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td>
        </tr>
        <tr>
            <td id="tdCYieldMaturity" runat="server" class="tdCaption">Yield on Maturity</td>
            <td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td>
        </tr>
        <tr>
            <td id="tdCYieldBuyBack" runat="server" class="tdCaption">Yield on Buy Back</td>
            <td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td>
        </tr>
        <tr>
            <td id="tdCBuyBackAmount" runat="server" class="tdCaption">Buy Back Amount (Rs.)</td>
            <td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td>
        </tr>
        <tr>
            <td id="tdCBuyBack" runat="server" class="tdCaption">Opt for Buy Back</td>
            <td><asp:CheckBox ID="chkBuyBack1" runat="server" /></td>
            <td><asp:CheckBox ID="chkBuyBack2" runat="server" /></td>
            <td><asp:CheckBox ID="chkBuyBack3" runat="server" /></td>
            <td><asp:CheckBox ID="chkBuyBack4" runat="server" /></td>
            <td><asp:CheckBox ID="chkBuyBack5" runat="server" /></td>
            <td><asp:CheckBox ID="chkBuyBack6" runat="server" /></td>
            <td><asp:CheckBox ID="chkBuyBack7" runat="server" /></td>
            <td><asp:CheckBox ID="chkBuyBack8" runat="server" /></td>
            <td><asp:CheckBox ID="chkBuyBack9" runat="server" /></td>
            <td><asp:CheckBox ID="chkBuyBack10" runat="server" /></td>
            <td><asp:CheckBox ID="chkBuyBack11" runat="server" /></td>
            <td><asp:CheckBox ID="chkBuyBack12" runat="server" /></td>
        </tr>
        <tr>
            <td id="tdCBuyBackDate" runat="server" class="tdCaption">Buy Back Date</td>
            <td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td><td></td>
        </tr>
        <tr>
            <td id="tdCMinBonds" runat="server" class="tdCaption">Min Bonds / Application</td>
            <td colspan="12"></td>
        </tr>
        <tr>
            <td id="tdCNoOfBonds" runat="server" class="tdCaption">No. of Bonds</td>
            <td><asp:TextBox ID="txtNoOfBonds1" runat="server" CssClass="txtboxSizeNormalDis" MaxLength="7" Width="70px"></asp:TextBox></td>
            <td><asp:TextBox ID="txtNoOfBonds2" runat="server" CssClass="txtboxSizeNormalDis" MaxLength="7" Width="70px"></asp:TextBox></td>
            <td><asp:TextBox ID="txtNoOfBonds3" runat="server" CssClass="txtboxSizeNormalDis" MaxLength="7" Width="70px"></asp:TextBox></td>
            <td><asp:TextBox ID="txtNoOfBonds4" runat="server" CssClass="txtboxSizeNormalDis" MaxLength="7" Width="70px"></asp:TextBox></td>
            <td><asp:TextBox ID="txtNoOfBonds5" runat="server" CssClass="txtboxSizeNormalDis" MaxLength="7" Width="70px"></asp:TextBox></td>
            <td><asp:TextBox ID="txtNoOfBonds6" runat="server" CssClass="txtboxSizeNormalDis" MaxLength="7" Width="70px"></asp:TextBox></td>
            <td><asp:TextBox ID="txtNoOfBonds7" runat="server" CssClass="txtboxSizeNormalDis" MaxLength="7" Width="70px"></asp:TextBox></td>
            <td><asp:TextBox ID="txtNoOfBonds8" runat="server" CssClass="txtboxSizeNormalDis" MaxLength="7" Width="70px"></asp:TextBox></td>
            <td><asp:TextBox ID="txtNoOfBonds9" runat="server" CssClass="txtboxSizeNormalDis" MaxLength="7" Width="70px"></asp:TextBox></td>
            <td><asp:TextBox ID="txtNoOfBonds10" runat="server" CssClass="txtboxSizeNormalDis" MaxLength="7" Width="70px"></asp:TextBox></td>
            <td><asp:TextBox ID="txtNoOfBonds11" runat="server" CssClass="txtboxSizeNormalDis" MaxLength="7" Width="70px"></asp:TextBox></td>
            <td><asp:TextBox ID="txtNoOfBonds12" runat="server" CssClass="txtboxSizeNormalDis" MaxLength="7" Width="70px"></asp:TextBox></td>
        </tr>
        <tr>
            <td id="tdCSeriesTotal" runat="server" class="tdCaption">Total Amount (Rs.)</td>
            <td><asp:Label ID="lblSeriesTotal1" runat="server" Text="0.0"></asp:Label></td>
            <td><asp:Label ID="lblSeriesTotal2" runat="server" Text="0.0"></asp:Label></td>
            <td><asp:Label ID="lblSeriesTotal3" runat="server" Text="0.0"></asp:Label></td>
            <td><asp:Label ID="lblSeriesTotal4" runat="server" Text="0.0"></asp:Label></td>
            <td><asp:Label ID="lblSeriesTotal5" runat="server" Text="0.0"></asp:Label></td>
            <td><asp:Label ID="lblSeriesTotal6" runat="server" Text="0.0"></asp:Label></td>
            <td><asp:Label ID="lblSeriesTotal7" runat="server" Text="0.0"></asp:Label></td>
            <td><asp:Label ID="lblSeriesTotal8" runat="server" Text="0.0"></asp:Label></td>
            <td><asp:Label ID="lblSeriesTotal9" runat="server" Text="0.0"></asp:Label></td>
            <td><asp:Label ID="lblSeriesTotal10" runat="server" Text="0.0"></asp:Label></td>
            <td><asp:Label ID="lblSeriesTotal11" runat="server" Text="0.0"></asp:Label></td>
            <td><asp:Label ID="lblSeriesTotal12" runat="server" Text="0.0"></asp:Label></td>
        </tr>
    </table>
    <table id="tblTotalAmt" runat="server">
        <tr><td class="tdCaption">Total Investment Amount (Rs.)</td><td><asp:Label ID="lblTotalInvAmountData" runat="server" Text="0.00"></asp:Label></td></tr>
    </table>
    <asp:Label ID="lblMinLot" runat="server"></asp:Label><asp:Label ID="lblMultipleOf" runat="server"></asp:Label>

    <h4>Payment</h4>
    <div id="dvPaymentMode" runat="server">
        <asp:RadioButtonList ID="rblPaymentMode" runat="server" RepeatDirection="Horizontal">
            <asp:ListItem Value="1" Selected="True">Funds / Online</asp:ListItem>
            <asp:ListItem Value="2">Cheque</asp:ListItem>
        </asp:RadioButtonList>
    </div>
    <table>
        <tr>
            <td id="tdChequeNo" class="tdCaption">Cheque No</td>
            <td id="tdChequeNoData"><asp:TextBox ID="txtChequeNo" runat="server" MaxLength="6"></asp:TextBox>
                <asp:RegularExpressionValidator ID="revChequeNo" runat="server" ControlToValidate="txtChequeNo" ValidationExpression="\d{6}"
                    ErrorMessage="Cheque No should be 6 digits" Display="Dynamic"></asp:RegularExpressionValidator></td>
            <td id="tdChequeDate" class="tdCaption">Cheque Date</td>
            <td id="tdChequeDateData"><uc:DateControl ID="txtChequeDate" runat="server" /></td>
        </tr>
        <tr>
            <td id="tdTxtMICRNo" runat="server"><span class="tdCaption">MICR No</span> <asp:TextBox ID="txtMICRNo" runat="server" MaxLength="9"></asp:TextBox>
                <asp:RegularExpressionValidator ID="revMICRNo" runat="server" ControlToValidate="txtMICRNo" ValidationExpression="\d{9}"
                    ErrorMessage="MICR No should be 9 digits" Display="Dynamic"></asp:RegularExpressionValidator></td>
            <td id="tdDrawnOnBank" runat="server" class="tdCaption">Drawn On Bank</td>
            <td id="tdDrawnOnBankdata" runat="server"><asp:DropDownList ID="ddlBank" runat="server"></asp:DropDownList></td>
        </tr>
    </table>

    <h4>Terms and Conditions</h4>
    <div class="tnc"><%= System.IO.File.Exists(strTNCUrl) ? System.IO.File.ReadAllText(strTNCUrl) : string.Empty %></div>
    <asp:CheckBox ID="chkAgree" runat="server" Text="I Agree" />

    <asp:CustomValidator ID="cvBidTransaction" runat="server" OnServerValidate="cvTransaction_ServerValidate" Display="None" EnableClientScript="false"></asp:CustomValidator>
    <div>
        <asp:Button ID="btnBid" runat="server" Text="Bid" OnClick="btnBid_Click" />
        <asp:Button ID="btnClear" runat="server" Text="Clear" CausesValidation="false" OnClick="btnClear_Click" />
        <asp:Button ID="btnBack" runat="server" Text="Back" CausesValidation="false" OnClick="btnBack_Click" />
    </div>

    <asp:HiddenField ID="hidSeriesCount" runat="server" Value="4" />
    <asp:HiddenField ID="hdnPrevPayMode" runat="server" Value="0" />
    <asp:HiddenField ID="hdnPrevMgnPay" runat="server" Value="0" />
    <asp:HiddenField ID="hdnTotalInvAmt" runat="server" Value="0" />
    <asp:HiddenField ID="hdnWalkinClient" runat="server" Value="N" />
    <asp:HiddenField ID="hdPage" runat="server" />
    <asp:HiddenField ID="hdnApplicationNo" runat="server" />
    <asp:HiddenField ID="hdnBondCode" runat="server" />
    <asp:HiddenField ID="hdnBidMode" runat="server" />
    <asp:HiddenField ID="hidClientType" runat="server" />
    <asp:HiddenField ID="hdnODINUser" runat="server" />
    <asp:HiddenField ID="hdnPGRefNo" runat="server" />
</form>
<script type="text/javascript">PaymentModeChanged_bonds(GetSelectedPaymentMode());</script>
</body>
</html>
