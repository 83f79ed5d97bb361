/*
 * Integration tests for what the bid page renders on first open: bond details, category and series
 * grids, the default category's limits, and the signed-in client's details, or the admin's client
 * search, walk-in and payment controls. The assembly attribute makes all test classes run one
 * after another, because every class shares TestDb and some reset it.
 */
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BondBid.Tests
{
    public class OpenPageTests
    {
        [Fact]
        public void ClientOpensNewBidWithBondSeriesAndOwnDetails()
        {
            WebPage objPage = WebFormsClient.Client().Open("NHAI2026");

            Assert.Contains("Bond Bid Entry - New Bid", objPage.Html);
            Assert.Equal("NHAI2026", objPage.Text("lblBondCode"));
            Assert.Equal("NHAI Tax Free Bonds 2026", objPage.Text("lblBondName1"));
            Assert.Equal("CRISIL", objPage.Text("lblRatingAgency"));
            Assert.Equal("AAA", objPage.Text("lblBondRating"));
            Assert.Equal("Link Intime India Pvt Ltd", objPage.Text("lblRegistrar"));
            Assert.Equal("Axis Capital Ltd", objPage.Text("lblLeadMgr"));
            Assert.Equal("NHAI26", objPage.Text("lblNSECode"));
            Assert.Equal("961234", objPage.Text("lblBSECode"));
            Assert.Contains("Kamala Mills", objPage.Html);
            // categories grid and category-by-series grid show formatted dates
            Assert.Matches(@"<td>Retail Individual Investors</td><td>\d\d/\d\d/\d{4} \d\d:\d\d:\d\d [AP]M</td>", objPage.Html);
            // Empty rate cells render as &nbsp; so that the grid keeps its column count.
            Assert.Matches(@"<td>RII</td><td>7.35</td><td>7.50</td><td>7.60</td>(<td>&nbsp;</td>){3}<td>\d\d/\d\d/\d{4} \d\d:\d\d:\d\d [AP]M</td>", objPage.Html);
            // series table: names, face value, maturity, categories, buy-back only for the buy-back series
            Assert.Matches("<td>Series I</td><td>Series II</td><td>Series III</td>", objPage.Html);
            Assert.Contains("<td>RII,HNI,NII,QIB</td><td>RII,HNI</td><td>RII</td>", objPage.Html);
            Assert.Contains("<td>1000.00</td><td>1000.00</td><td>4400.00</td>", objPage.Html);
            // Only Series III offers buy-back, so only its box is enabled.
            Assert.True(objPage.IsDisabled("chkBuyBack1"));
            Assert.False(objPage.IsDisabled("chkBuyBack3"));
            // the first open category: its min bonds / multiple and its series' boxes
            Assert.Equal("Retail Individual Investors", objPage.Options("ddlIPOCategory")[0]);
            // The first open category is selected by default, so its minimum (10) and multiple (5)
            // show without any postback.
            Assert.Contains("10 And in Mulitple of 5", objPage.Html);
            Assert.False(objPage.IsDisabled("txtNoOfBonds3"));
            // Series III is open to RII, while the fourth box belongs to no series in this
            // category and stays locked.
            Assert.True(objPage.IsDisabled("txtNoOfBonds4"));
            // the signed-in client
            Assert.Equal("Ravi Kumar", objPage.Value("txtClientName"));
            Assert.Equal("ABCDE1234F", objPage.Value("txtPanNo"));
            Assert.Equal("12 Marine Drive, Mumbai", objPage.Value("txtAddress"));
            Assert.Equal("RI", objPage.Selected("ddlClientType"));
            // A client opening their own page sees the accounts without the -P/-S suffix the admin
            // lookup adds.
            Assert.Equal(new[] { "IN30009512345678", "1201090000123456" }, objPage.Options("ddlBeneficiaryId"));
            Assert.Equal("IN300095-HDFC Bank Ltd", objPage.Value("txtDPId"));
            Assert.Equal("500000.00", objPage.Text("lblAvailAmt"));
            Assert.Contains("NHAI Tax Free Bonds 2026 - Terms and Conditions", objPage.Html);
        }

        [Fact]
        public void BondWithoutOwnTermsShowsGenericTerms()
        {
            WebFormsClient objFirst = WebFormsClient.Client();
            WebPage objFirstPage = objFirst.Open("NHAI2026");
            // Opened in a second session, through modify mode with an unknown application number,
            // so no bid data is loaded.
            WebPage objPage = WebFormsClient.Client().Open("REC2026", "BidMode=2&ApplicationNo=123");

            Assert.Contains("General Terms and Conditions for Bond Bids", objPage.Html);
            Assert.DoesNotContain("NHAI Tax Free Bonds 2026 - Terms and Conditions", objPage.Html);
            // a user who opened another bond keeps its title and terms on postback
            objFirstPage = objFirst.PostBack(objFirstPage, "btnBid", true);
            Assert.Contains("Bond Bid Entry - New Bid", objFirstPage.Html);
            Assert.Contains("NHAI Tax Free Bonds 2026 - Terms and Conditions", objFirstPage.Html);
        }

        [Fact]
        public void AdminOpensNewBidWithClientSearchWalkinAndPayment()
        {
            WebPage objPage = WebFormsClient.Admin().Open("NHAI2026");

            // An admin with no group gets "Select" followed by every group, formatted as id -
            // name.
            Assert.Equal(new[] { "Select", "G01 - Mumbai Branch", "G02 - Delhi Branch" }, objPage.Options("ClientIdSearchUC$ddlGroupId"));
            Assert.False(objPage.IsDisabled("chkWalkinClient"));
            // Payment mode 1 starts selected.
            Assert.Contains("value=\"1\" checked=\"checked\"", objPage.Html);
            Assert.Equal(new[] { "Select", "HDFC Bank", "State Bank of India" }, objPage.Options("ddlBank"));
            Assert.Equal(new[] { "Retail Individual" }, objPage.Options("ddlClientType"));
            // the field validators check in the browser before Bid posts
            Assert.Matches(@"Page_Validators = +new Array\(.*'revClientName'.*'revChequeNo'", objPage.Html);

            // an admin without right 308 can't enter a walk-in; one with a group sees only that group
            Assert.True(WebFormsClient.Admin("ADMIN3").Open("NHAI2026").IsDisabled("chkWalkinClient"));
            // A branch admin's list has only their own group, through the group filter in
            // BindGroupId.
            Assert.Equal(new[] { "Select", "G01 - Mumbai Branch" }, WebFormsClient.Admin("ADMIN2", "G01").Open("NHAI2026").Options("ClientIdSearchUC$ddlGroupId"));
        }
    }
}
