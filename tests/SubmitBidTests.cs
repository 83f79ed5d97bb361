/*
 * Integration tests that post Bid and check either the saved bid and bid_series rows or the
 * messages that stop a save. The constructor resets TestDb before each test. The helpers open a
 * page and either look up registered client C1001 in G01 or switch walk-in on, so each test only
 * adds the fields under test. Refused bids are confirmed by a bid count, since a refusal
 * re-renders the page with no redirect.
 */
using System;
using System.Linq;
using Xunit;

namespace BondBid.Tests
{
    public class SubmitBidTests
    {
        /// <summary>
        /// Posted with nearly every Bid, since without it the save is refused.
        /// </summary>
        private static readonly (string, string) Agree = ("chkAgree", "on");

        public SubmitBidTests()
        {
            TestDb.Reset();
        }

        private static long BidCount()
        {
            return Convert.ToInt64(TestDb.Scalar("select count(*) from bid"));
        }

        private static void AssertSaved(WebPage objResult)
        {
            Assert.Equal(System.Net.HttpStatusCode.Found, objResult.Status);
            // A saved bid redirects to the status page with the new application number; a refused
            // one does not redirect.
            Assert.Matches(@"/src/frmTransactionStatus\.aspx\?sStatus=Bond Bid successfully saved\. Application No \d+&sBondCode=NHAI2026$", objResult.Location);
        }

        private static WebPage AdminWithClient(WebFormsClient objAdmin, string sClientId)
        {
            // btnGo is posted with validation, as in NewModeTests, so the page comes back with
            // C1001 loaded.
            return objAdmin.PostBack(objAdmin.Open("NHAI2026"), "btnGo", true, ("ClientIdSearchUC$ddlGroupId", "G01"), ("ClientIdSearchUC$txtClientId", sClientId));
        }

        private static WebPage Walkin(WebFormsClient objAdmin)
        {
            // Walk-in is an auto-postback toggle, hence no validation.
            return objAdmin.PostBack(objAdmin.Open("NHAI2026"), "chkWalkinClient", false, ("chkWalkinClient", "on"));
        }

        [Fact]
        public void ClientBidsInTwoSeriesWithFunds()
        {
            WebFormsClient objClient = WebFormsClient.Client();
            // a change of category and back keeps the client's own type
            WebPage objPage = objClient.PostBack(objClient.Open("NHAI2026"), "ddlIPOCategory", false, ("ddlIPOCategory", "3"));
            objPage = objClient.PostBack(objPage, "ddlIPOCategory", false, ("ddlIPOCategory", "1"));
            WebPage objResult = objClient.PostBack(objPage, "btnBid", true,
                ("txtNoOfBonds1", "10"), ("txtNoOfBonds3", "20"), ("chkBuyBack3", "on"), Agree);

            AssertSaved(objResult);
            // 10 + 20 bonds at 1000 give 30000, stored as 3000000.00. Payment mode 1 is the
            // default, and f marks a registered, not walk-in, client.
            Assert.Equal("C1001|G01|RI|1|ABCDE1234F|IN300095|12345678|1|3000000.00|f", TestDb.Scalar(
                "select concat_ws('|', sclientid, sgroupid, sclienttypecode, nappcategorycode, span, sdpid, sbeneficiaryid, npaymentmode,"
                + " ntotalamount, bmanualclient) from bid"));
            // Buy-back is Y only on series 103, whose box was posted; series totals are stored
            // without the hundredfold factor.
            Assert.Equal("101:10:N:10000.00,103:20:Y:20000.00", TestDb.Scalar(
                "select string_agg(concat_ws(':', nseriesid, nnoofbonds, sbuybackfacility, nseriestotalamount), ',' order by nseriesid) from bid_series"));
        }

        [Fact]
        public void AdminBidsForRegisteredClientByChequeAndWithExternalApplication()
        {
            WebFormsClient objAdmin = WebFormsClient.Admin();
            AssertSaved(objAdmin.PostBack(AdminWithClient(objAdmin, "C1001"), "btnBid", true, ("txtNoOfBonds2", "15"), ("rblPaymentMode", "2"),
                ("txtChequeNo", "123456"), ("txtChequeDate$txtDate", "10-12-2026"), ("ddlBank", "B01"), Agree));
            // The dd-MM-yyyy cheque date is stored in ISO form, and the bid records the admin who
            // entered it. 15 × 1000 = 15000 is stored as 1500000.00.
            Assert.Equal("C1001|2|123456|B01|2026-12-10|1500000.00|ADMIN1|f", TestDb.Scalar(
                "select concat_ws('|', sclientid, npaymentmode, schequeno, schequebranch, dtchequedate, ntotalamount, senteredbyclientid,"
                + " bexternalapplication) from bid"));

            // Reset between the two cases, so the second bid is the only row in bid.
            TestDb.Reset();
            WebPage objPage = objAdmin.PostBack(AdminWithClient(objAdmin, "C1001"), "chkExternalApp", false, ("chkExternalApp", "on"));
            AssertSaved(objAdmin.PostBack(objPage, "btnBid", true, ("txtNoOfBonds1", "10"), ("txtApplicationNo", "9000001"), Agree));
            // The typed application number is kept, the external flag is t, and payment stays mode
            // 1 since no cheque mode was posted.
            Assert.Equal("9000001|t|1", TestDb.Scalar("select concat_ws('|', napplicationno, bexternalapplication, npaymentmode) from bid"));
        }

        [Fact]
        public void AdminEntersWalkinInvestorsWithNsdlAndCdslAccounts()
        {
            WebFormsClient objAdmin = WebFormsClient.Admin();
            // The DP text carries id and name separated by a hyphen; the PAN is posted in lower
            // case.
            AssertSaved(objAdmin.PostBack(Walkin(objAdmin), "btnBid", true, ("DPSearchUC$txtDP", "IN300095-HDFC Bank Ltd"),
                ("txtBeneficiaryId", "11112222"), ("txtPanNo", "fghij6789k"), ("txtClientName", "Amit Verma"), ("txtApplicationNo", "9100001"),
                ("txtChequeNo", "654321"), ("txtMICRNo", "400240002"), ("txtNoOfBonds1", "10"), Agree));
            // The second walk-in uses a 16-character account and posts no MICR.
            AssertSaved(objAdmin.PostBack(Walkin(objAdmin), "btnBid", true, ("DPSearchUC$txtDP", "12010900-Axis Securities Ltd"),
                ("txtBeneficiaryId", "1201090011112222"), ("txtPanNo", "GHIJK7890L"), ("txtClientName", "Neha Joshi"), ("txtApplicationNo", "9100002"),
                ("txtChequeNo", "654322"), ("txtNoOfBonds1", "10"), Agree));

            // The DP text is split into sdpid and sdpname, and the PAN is upper-cased. An
            // 8-character account is stored as typed, a 16-character one whole. The group comes
            // from the admin's default G01. Since concat_ws skips nulls, the trailing empty field
            // shows that the second bid's smicrcode is an empty string, not null.
            Assert.Equal("9100001|G01|Amit Verma|FGHIJ6789K|IN300095|HDFC Bank Ltd|11112222|t|t|2|654321|400240002;"
                + "9100002|G01|Neha Joshi|GHIJK7890L|12010900|Axis Securities Ltd|1201090011112222|t|t|2|654322|", TestDb.Scalar(
                "select string_agg(concat_ws('|', napplicationno, sgroupid, sfirstname, span, sdpid, sdpname, sbeneficiaryid, bmanualclient,"
                + " bexternalapplication, npaymentmode, schequeno, smicrcode), ';' order by napplicationno) from bid"));
        }

        [Fact]
        public void BondsCategoryLimitAndTermsRulesStopAClientBid()
        {
            WebFormsClient objClient = WebFormsClient.Client();
            WebPage objPage = objClient.Open("NHAI2026");
            // Every case posts from the same opened page, so only the fields passed here differ.
            WebPage Bid(params (string, string)[] arrFields) => objClient.PostBack(objPage, "btnBid", true, arrFields);

            Assert.Contains("Please enter No. of Bonds alteast in one Series", Bid(Agree).Messages);
            // 5 is below the minimum of 10; 12 meets it but isn't a multiple of 5.
            Assert.Contains("Min Bonds / Application is 10", Bid(("txtNoOfBonds1", "5"), Agree).Messages);
            Assert.Contains("No. Of Bonds should be in Multiple of 5", Bid(("txtNoOfBonds1", "12"), Agree).Messages);
            Assert.Contains("Click on I Agree to accept the terms and conditions", Bid(("txtNoOfBonds1", "10")).Messages);
            // 1005 passes both the minimum and the multiple-of-5 checks, so only the category's
            // limit can refuse it. That message is written to lblErrorMsg, not to Messages.
            Assert.Contains("Bid can't be placed, Kindly select the appropriate Category", Bid(("txtNoOfBonds1", "1005"), Agree).Text("lblErrorMsg"));
            Assert.Equal(0, BidCount());
        }

        [Fact]
        public void ChequeAndExternalApplicationRulesStopAnAdminBid()
        {
            WebFormsClient objAdmin = WebFormsClient.Admin();
            WebPage objCheque = objAdmin.PostBack(AdminWithClient(objAdmin, "C1001"), "btnBid", true, ("txtNoOfBonds1", "10"), ("rblPaymentMode", "2"), Agree);
            Assert.Contains("Please enter Cheque No", objCheque.Messages);
            Assert.Contains("Please enter Cheque Date", objCheque.Messages);
            Assert.Contains("Please select cheque drawn bank", objCheque.Messages);
            // A five-digit cheque number still saves nothing, while the six-digit numbers in the
            // other tests save.
            objAdmin.PostBack(AdminWithClient(objAdmin, "C1001"), "btnBid", true, ("txtNoOfBonds1", "10"), ("rblPaymentMode", "2"),
                ("txtChequeNo", "12345"), ("txtChequeDate$txtDate", "10-12-2026"), ("ddlBank", "B01"), Agree);
            Assert.Equal(0, BidCount());

            // The existing row belongs to another bond, so application numbers are checked across
            // all bonds.
            TestDb.Execute("insert into bid (napplicationno, sbondcode, sclienttypecode, nappcategorycode, npaymentmode, ntotalamount)"
                + " values (9000001, 'REC2026', 'RI', 1, 1, 0)");
            WebPage objPage = objAdmin.PostBack(AdminWithClient(objAdmin, "C1001"), "chkExternalApp", false, ("chkExternalApp", "on"));
            Assert.Contains("Application Number 9000001 already exists",
                objAdmin.PostBack(objPage, "btnBid", true, ("txtNoOfBonds1", "10"), ("txtApplicationNo", "9000001"), Agree).Messages);
            Assert.Equal(1, BidCount());
        }

        [Fact]
        public void WalkinInvestorRulesStopAnAdminBid()
        {
            WebFormsClient objAdmin = WebFormsClient.Admin();
            WebPage objPage = Walkin(objAdmin);
            // The defaults are valid except that no application number is given. Each case's
            // fields are appended after them, and every case also gets the application-number
            // message.
            WebPage Bid(params (string, string)[] arrFields) => objAdmin.PostBack(objPage, "btnBid", true,
                new[] { ("txtNoOfBonds1", "10"), ("txtChequeNo", "654321"), ("txtClientName", "Amit Verma"), Agree,
                    ("DPSearchUC$txtDP", "12010900-Axis Securities Ltd"), ("txtBeneficiaryId", "1201090011112222"), ("txtPanNo", "FGHIJ6789K") }
                    .Concat(arrFields).ToArray());

            // Emptying the group and DP boxes gives both messages in one postback.
            string sMessages = Bid(("ClientIdSearchUC$ddlGroupId", ""), ("DPSearchUC$txtDP", "")).Messages;
            Assert.Contains("Please select Group Id", sMessages);
            Assert.Contains("Please enter DP Id", sMessages);
            // A DP id without its hyphenated name is refused; 11 characters is neither account
            // length.
            Assert.Contains("Please enter valid DP Id", Bid(("DPSearchUC$txtDP", "12010900")).Messages);
            Assert.Contains("Please enter correct Beneficiary Id", Bid(("txtBeneficiaryId", "12010900111")).Messages);
            // 1301… starts differently from DP 12010900; a 9-character PAN is refused.
            Assert.Contains("First 8 characters of Beneficiary Id should match DP Id", Bid(("txtBeneficiaryId", "1301090011112222")).Messages);
            Assert.Contains("Please enter valid PAN No", Bid(("txtPanNo", "FGHIJ6789")).Messages);
            Assert.Contains("Please enter Application No", Bid().Messages);
            Assert.Equal(0, BidCount());
        }

        [Fact]
        public void SecondBidBySamePanNeedsConfirmation()
        {
            WebFormsClient objClient = WebFormsClient.Client();
            // The first bid saves, which leaves one row with the client's PAN for this bond.
            AssertSaved(objClient.PostBack(objClient.Open("NHAI2026"), "btnBid", true, ("txtNoOfBonds1", "10"), Agree));

            // Series 2 is used so that the second bid differs, but the same PAN still triggers the
            // warning.
            WebPage objSecond = objClient.PostBack(objClient.Open("NHAI2026"), "btnBid", true, ("txtNoOfBonds2", "10"), Agree);
            Assert.Contains("A bid with the same PAN already exists for this issue", objSecond.Messages);
            // The warning relabels Bid as Confirm and saves nothing.
            Assert.Contains("name=\"btnBid\" value=\"Confirm\"", objSecond.Html);
            Assert.Equal(1, BidCount());

            // Posting again from the warned page is taken as the confirmation and saves the second
            // bid.
            AssertSaved(objClient.PostBack(objSecond, "btnBid", true, Agree));
            Assert.Equal(2, BidCount());
        }
    }
}
