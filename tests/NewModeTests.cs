/*
 * Integration tests for new-bid mode (no BidMode, or BidMode=1) that drive the page's
 * auto-postback controls: category change, admin client lookup, the walk-in and
 * external-application toggles, beneficiary change, the payment-gateway link, and Back/Clear. Each
 * test opens a fresh page as a client or admin and posts one control. It then asserts on the
 * re-rendered HTML, field values, messages or redirect. These tests save no bids, so no reset is
 * needed. The gateway test does leave a row in user_session.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace BondBid.Tests
{
    public class NewModeTests
    {
        [Fact]
        public void CategoryChangeShowsItsSeriesOrWhyItIsNotOpen()
        {
            WebFormsClient objAdmin = WebFormsClient.Admin();
            WebPage objPage = objAdmin.Open("NHAI2026");

            // Category 2 leaves a single client type and shows its own minimum and multiple.
            // Series II (RII,HNI) stays open, while Series III (RII only) is locked.
            WebPage objHni = objAdmin.PostBack(objPage, "ddlIPOCategory", false, ("ddlIPOCategory", "2"));
            Assert.Equal(new[] { "High Networth Individual" }, objHni.Options("ddlClientType"));
            Assert.Contains("20 And in Mulitple of 10", objHni.Html);
            Assert.Contains("<td>7.10</td><td>7.25</td><td>NA</td>", objHni.Html);
            Assert.False(objHni.IsDisabled("txtNoOfBonds2"));
            Assert.True(objHni.IsDisabled("txtNoOfBonds3"));
            // Messages is empty when the category is open; the next two cases produce a message
            // instead.
            Assert.Equal("", objHni.Messages);

            WebFormsClient objClient = WebFormsClient.Client();
            objPage = objClient.Open("NHAI2026");
            // Both category changes post from the same freshly opened page, so each starts from
            // the default category.
            Assert.Contains("Bid can be submitted only on or after the Start date",
                objClient.PostBack(objPage, "ddlIPOCategory", false, ("ddlIPOCategory", "3")).Messages);
            WebPage objClosed = objClient.PostBack(objPage, "ddlIPOCategory", false, ("ddlIPOCategory", "4"));
            Assert.Contains("Bond has expired for the selected Category", objClosed.Messages);
        }

        [Fact]
        public void AdminLooksUpRegisteredClient()
        {
            WebFormsClient objAdmin = WebFormsClient.Admin();
            WebPage objPage = objAdmin.Open("NHAI2026");

            // The lookup needs both the group and the client id; btnGo causes validation, hence
            // the true.
            objPage = objAdmin.PostBack(objPage, "btnGo", true, ("ClientIdSearchUC$ddlGroupId", "G01"), ("ClientIdSearchUC$txtClientId", "C1001"));

            Assert.Equal("", objPage.Messages);
            Assert.Equal("Ravi Kumar", objPage.Value("txtClientName"));
            Assert.Equal("ABCDE1234F", objPage.Value("txtPanNo"));
            Assert.Equal("12 Marine Drive, Mumbai", objPage.Value("txtAddress"));
            Assert.Equal("SB01", objPage.Value("txtSubBroker"));
            Assert.Equal("RI", objPage.Selected("ddlClientType"));
            Assert.True(objPage.IsDisabled("ddlClientType"));
            // A looked-up client's accounts carry a -P or -S suffix, which the client's own page
            // (OpenPageTests) does not show.
            Assert.Equal(new[] { "IN30009512345678-P", "1201090000123456-S" }, objPage.Options("ddlBeneficiaryId"));
            Assert.Equal("IN300095-HDFC Bank Ltd", objPage.Value("txtDPId"));
            // After the lookup, both the search box and Go are locked. Go may also be left out of
            // the HTML altogether, so either state passes.
            Assert.Equal("500000.00", objPage.Text("lblAvailAmt"));
            Assert.True(objPage.IsDisabled("ClientIdSearchUC_txtClientId"));
            Assert.True(objPage.IsDisabled("btnGo") || !objPage.Html.Contains("name=\"btnGo\""));
        }

        [Fact]
        public void AdminLookUpRefusesInactiveUnknownNotAllowedAndUnmappedClients()
        {
            WebFormsClient objAdmin = WebFormsClient.Admin();
            WebPage objPage = objAdmin.Open("NHAI2026");
            // The local function always posts from the same opened page, so each lookup is
            // independent of the previous refusal.
            WebPage Go(string sClientId) => objAdmin.PostBack(objPage, "btnGo", true,
                ("ClientIdSearchUC$ddlGroupId", "G01"), ("ClientIdSearchUC$txtClientId", sClientId));

            // An inactive client also locks Bid, not just shows a message.
            WebPage objInactive = Go("C1002");
            Assert.Contains("Inactive client cannot place bid.", objInactive.Messages);
            Assert.True(objInactive.IsDisabled("btnBid"));
            // C9999 has no client row; C1003 exists but isn't allowed the product; C1004's client
            // type isn't mapped to this bond.
            Assert.Contains("Invalid Client Id", Go("C9999").Messages);
            Assert.Contains("Client not allowed to do Bonds Transaction", Go("C1003").Messages);
            Assert.Contains("Selected Client Type is not Mapped with this Bond", Go("C1004").Messages);
        }

        [Fact]
        public void ClientWhoseTypeIsNotMappedCannotBid()
        {
            // Built directly so that a client other than the default C1001 is signed in.
            WebPage objPage = new WebFormsClient(WebFormsClient.ClientUrl, "C1004", "G01").Open("NHAI2026");

            Assert.Contains("This Bond is not Mapped with your Client Type", objPage.Messages);
            Assert.True(objPage.IsDisabled("btnBid"));
        }

        [Fact]
        public void WalkinToggleSwitchesToInvestorEntryAndBack()
        {
            WebFormsClient objAdmin = WebFormsClient.Admin();
            WebPage objPage = objAdmin.Open("NHAI2026");

            // Turning walk-in on swaps the account drop-down for free-text beneficiary and DP
            // search boxes. It forces and locks the external-application box and opens the
            // application number for entry.
            WebPage objWalkin = objAdmin.PostBack(objPage, "chkWalkinClient", false, ("chkWalkinClient", "on"));
            Assert.NotNull(objWalkin.Value("txtBeneficiaryId"));
            Assert.NotNull(objWalkin.Value("DPSearchUC$txtDP"));
            Assert.DoesNotContain("name=\"ddlBeneficiaryId\"", objWalkin.Html);
            Assert.Matches("name=\"chkExternalApp\" (disabled=\"disabled\" checked=\"checked\"|checked=\"checked\" disabled=\"disabled\")", objWalkin.Html);
            Assert.False(objWalkin.IsDisabled("txtApplicationNo"));
            // Payment mode value 2, the one the cheque tests post, becomes selected, and the MICR
            // cell is shown.
            Assert.Contains("value=\"2\" checked=\"checked\"", objWalkin.Html);
            Assert.Matches("id=\"tdTxtMICRNo\" style=\"display:block;", objWalkin.Html);
            Assert.Equal(System.DateTime.Today.ToString("dd-MM-yyyy"), objWalkin.Value("txtChequeDate$txtDate"));
            // The client id box disappears while the group drop-down keeps the admin's default
            // G01.
            Assert.Null(objWalkin.Value("ClientIdSearchUC$txtClientId"));
            Assert.Equal("G01", objWalkin.Selected("ClientIdSearchUC$ddlGroupId"));
            Assert.Equal(new[] { "Retail Individual" }, objWalkin.Options("ddlClientType"));

            // Posting null leaves the box unchecked, which reverses every walk-in change and
            // selects payment mode 1 again.
            WebPage objRegistered = objAdmin.PostBack(objWalkin, "chkWalkinClient", false, ("chkWalkinClient", null));
            Assert.Contains("name=\"ddlBeneficiaryId\"", objRegistered.Html);
            Assert.Null(objRegistered.Value("DPSearchUC$txtDP"));
            Assert.False(objRegistered.IsDisabled("chkExternalApp"));
            Assert.True(objRegistered.IsDisabled("txtApplicationNo"));
            Assert.Contains("value=\"1\" checked=\"checked\"", objRegistered.Html);
            Assert.NotNull(objRegistered.Value("ClientIdSearchUC$txtClientId"));

            // an admin with a group has the whole client search hidden
            WebFormsClient objBranchAdmin = WebFormsClient.Admin("ADMIN2", "G01");
            WebPage objBranch = objBranchAdmin.PostBack(objBranchAdmin.Open("NHAI2026"), "chkWalkinClient", false, ("chkWalkinClient", "on"));
            Assert.Contains("id=\"ClientIdSearchUC_pnlClientIdSearch\" style=\"display:none;\"", objBranch.Html);
        }

        [Fact]
        public void ExternalApplicationToggleOpensAndClearsApplicationNumber()
        {
            WebFormsClient objAdmin = WebFormsClient.Admin();
            // The external-application box starts unchecked, which keeps the application number
            // locked until it is ticked.
            WebPage objOn = objAdmin.PostBack(objAdmin.Open("NHAI2026"), "chkExternalApp", false, ("chkExternalApp", "on"));
            Assert.False(objOn.IsDisabled("txtApplicationNo"));

            // The 777 is posted together with the uncheck, and the page discards it, so turning
            // off the box both locks and clears the number.
            WebPage objOff = objAdmin.PostBack(objOn, "chkExternalApp", false, ("chkExternalApp", null), ("txtApplicationNo", "777"));
            Assert.True(objOff.IsDisabled("txtApplicationNo"));
            Assert.Equal("", objOff.Value("txtApplicationNo"));
        }

        [Fact]
        public void BeneficiaryChangeShowsItsDP()
        {
            WebFormsClient objClient = WebFormsClient.Client();
            WebPage objPage = objClient.Open("NHAI2026");

            // The DP box follows the chosen account's first 8 characters: 1201090000123456 gives
            // 12010900.
            WebPage objCdsl = objClient.PostBack(objPage, "ddlBeneficiaryId", false, ("ddlBeneficiaryId", "1201090000123456"));
            Assert.Equal("12010900-Axis Securities Ltd", objCdsl.Value("txtDPId"));
            WebPage objNsdl = objClient.PostBack(objCdsl, "ddlBeneficiaryId", false, ("ddlBeneficiaryId", "IN30009512345678"));
            Assert.Equal("IN300095-HDFC Bank Ltd", objNsdl.Value("txtDPId"));
        }

        [Fact]
        public void PaymentGatewayLinkCarriesANewStoredSessionKey()
        {
            WebFormsClient objClient = WebFormsClient.Client();
            // lnkPG posts without validation and answers with a redirect instead of a page.
            WebPage objResult = objClient.PostBack(objClient.Open("NHAI2026"), "lnkPG", false);

            Assert.Equal(System.Net.HttpStatusCode.Found, objResult.Status);
            // The Key group captures the session key; the pattern is anchored at the end so no
            // extra parameters may follow.
            Match objMatch = Regex.Match(objResult.Location, @"PaymentGateway/SendDataPG\.aspx\?UserID=C1001&UserCode=C1001&GroupID=G01"
                + @"&Product=NetNet&Key=(\w+)&OCTokenID=\w+&DealerCode=C1001&GroupCode=G01&ManagerID=127\.0\.0\.1$");
            // The second argument is the failure message, so a mismatch prints the actual
            // Location.
            Assert.True(objMatch.Success, objResult.Location);
            // The captured key must exist in user_session for the signed-in client, which shows
            // the link's key was stored.
            Assert.Equal("C1001", TestDb.Scalar("select suserid from user_session where ssessionkey = $1", objMatch.Groups[1].Value));
        }

        [Fact]
        public void BackAndClearRedirect()
        {
            WebFormsClient objClient = WebFormsClient.Client();
            WebPage objPage = objClient.Open("NHAI2026");

            // From a plain new bid, Back goes to the bond list; Clear reloads the same bond in new
            // mode.
            Assert.EndsWith("/src/frmBondList.aspx?InstType=Bond", objClient.PostBack(objPage, "btnBack", true).Location);
            Assert.EndsWith("/src/frmBondBidTransactionNew.aspx?BondCode=NHAI2026&BidMode=1", objClient.PostBack(objPage, "btnClear", true).Location);
            // A Page parameter overrides Back's target.
            WebPage objFromLanding = objClient.Open("NHAI2026", "BidMode=1&Page=frmLandingPage.aspx");
            Assert.EndsWith("/src/frmLandingPage.aspx", objClient.PostBack(objFromLanding, "btnBack", true).Location);
            // In modify mode, Back goes to the transaction book even when the application number
            // has no bid.
            WebPage objModify = objClient.Open("NHAI2026", "BidMode=2&ApplicationNo=1");
            Assert.EndsWith("/src/frmBondTransactionBook.aspx", objClient.PostBack(objModify, "btnBack", true).Location);
        }
    }
}
