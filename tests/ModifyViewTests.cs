/*
 * Integration tests for modify mode (BidMode=2) and view mode (BidMode=3) of the bid page. The
 * constructor seeds three bids before each test: a client's own bid in two series, an admin's
 * cheque bid with an external application number, and a walk-in bid with no client id. Each test
 * opens one of these bids as a client or an admin. It checks the fields the page loads and, where
 * it posts Bid, reads the saved row back through TestDb.
 */
using System;
using Xunit;

namespace BondBid.Tests
{
    public class ModifyViewTests
    {
        /// <summary>
        /// The column list is shared by the three value tuples in the constructor, so each tuple
        /// must keep this order.
        /// </summary>
        private const string BID_COLUMNS = "insert into bid (napplicationno, sbondcode, sclientid, sgroupid, sclienttypecode, nappcategorycode, sfirstname,"
            + " slastname, span, saddress1, ssubbrokercode, sdpid, sdpname, sbeneficiaryid, bmanualclient, bexternalapplication, npaymentmode,"
            + " schequeno, smicrcode, schequebranch, dtchequedate, ntotalamount, senteredbyclientid) values ";

        public ModifyViewTests()
        {
            // xUnit builds a new instance for every test, so the reset and seed run before each
            // test and a modify in one test can't leak into another.
            TestDb.Reset();
            TestDb.Execute(BID_COLUMNS
                + "(5000001, 'NHAI2026', 'C1001', 'G01', 'RI', 1, 'Ravi', 'Kumar', 'ABCDE1234F', '12 Marine Drive, Mumbai', 'SB01', 'IN300095',"
                + " 'HDFC Bank Ltd', '12345678', false, false, 1, null, null, null, null, 3000000, 'C1001'),"
                + "(9000001, 'NHAI2026', 'C2001', 'G02', 'HNI', 2, 'Meena', 'Gupta', 'EFGHI5678K', '21 Janpath, Delhi', 'SB05', '12010900',"
                + " 'Axis Securities Ltd', '1201090000654321', false, true, 2, '123456', null, 'B02', '2026-12-10', 2000000, 'ADMIN1'),"
                + "(9100001, 'NHAI2026', '', 'G01', 'RI', 1, 'Amit Verma', '', 'FGHIJ6789K', '', '', '12010900', 'Axis Securities Ltd',"
                + " '1201090011112222', true, true, 2, '654321', '400240002', null, '2026-12-12', 1000000, 'ADMIN1');"
                + " insert into bid_series values (5000001, 101, 'Series I', 10, 'N', 10000, 0), (5000001, 103, 'Series III', 20, 'Y', 20000, 0),"
                + " (9000001, 102, 'Series II', 20, 'N', 20000, 0), (9100001, 101, 'Series I', 10, 'N', 10000, 0)");
        }

        [Fact]
        public void ClientModifiesOwnBid()
        {
            WebFormsClient objClient = WebFormsClient.Client();
            WebPage objPage = objClient.Open("NHAI2026", "BidMode=2&ApplicationNo=5000001");

            Assert.Contains("Bond Bid Entry - Modify Bid", objPage.Html);
            Assert.Equal("1", objPage.Selected("ddlIPOCategory"));
            Assert.Equal("RI", objPage.Selected("ddlClientType"));
            // The account is shown as sdpid followed by sbeneficiaryid, here IN300095 + 12345678.
            Assert.Equal(new[] { "IN30009512345678" }, objPage.Options("ddlBeneficiaryId"));
            Assert.Equal("IN300095-HDFC Bank Ltd", objPage.Value("txtDPId"));
            Assert.Equal("10", objPage.Value("txtNoOfBonds1"));
            Assert.Equal("20", objPage.Value("txtNoOfBonds3"));
            Assert.Equal("20000", objPage.Text("lblSeriesTotal3"));
            // 10000 + 20000 from the two seeded series; the seeded ntotalamount 3000000 is a
            // hundred times this page figure.
            Assert.Equal("30000.00", objPage.Text("lblTotalInvAmountData"));
            Assert.True(objPage.IsDisabled("txtClientName"));
            Assert.True(objPage.IsDisabled("ddlBeneficiaryId"));

            // Only series 101 changes, from 10 to 15; chkAgree must be posted again for Bid to
            // save.
            WebPage objResult = objClient.PostBack(objPage, "btnBid", true, ("txtNoOfBonds1", "15"), ("chkAgree", "on"));
            Assert.Matches(@"frmTransactionStatus\.aspx\?sStatus=Bond Bid successfully saved\. Application No 5000001&sBondCode=NHAI2026$", objResult.Location);
            // The count staying at 3 shows the bid was updated in place. The total comes from 15 ×
            // 1000 + 20000 = 35000 on the page, stored as 3500000.00. The series list shows the
            // new count next to the untouched 103.
            Assert.Equal("3|3500000.00|101:15,103:20|HDFC Bank Ltd", TestDb.Scalar("select concat_ws('|', (select count(*) from bid), ntotalamount,"
                + " (select string_agg(nseriesid || ':' || nnoofbonds, ',' order by nseriesid) from bid_series s where s.napplicationno = b.napplicationno), sdpname)"
                + " from bid b where napplicationno = 5000001"));
        }

        [Fact]
        public void AdminModifiesChequeAndWalkinBids()
        {
            WebFormsClient objAdmin = WebFormsClient.Admin();
            WebPage objCheque = objAdmin.Open("NHAI2026", "BidMode=2&ApplicationNo=9000001");
            Assert.Contains("External Application Number", objCheque.Html);
            Assert.Equal("C2001", objCheque.Value("ClientIdSearchUC$txtClientId"));
            Assert.Equal("G02", objCheque.Selected("ClientIdSearchUC$ddlGroupId"));
            Assert.Equal("2", objCheque.Selected("ddlIPOCategory"));
            Assert.Equal("123456", objCheque.Value("txtChequeNo"));
            // The stored ISO cheque date comes back in dd-MM-yyyy form in the date box.
            Assert.Equal("10-12-2026", objCheque.Value("txtChequeDate$txtDate"));
            Assert.Equal("B02", objCheque.Selected("ddlBank"));
            // A 16-character account is already complete, so it appears whole in the read-only
            // box.
            Assert.Equal("1201090000654321", objCheque.Value("txtBeneficiaryId_R"));
            Assert.Equal("20", objCheque.Value("txtNoOfBonds2"));

            WebPage objWalkin = objAdmin.Open("NHAI2026", "BidMode=2&ApplicationNo=9100001");
            // The regex accepts either attribute order, since rendering may put checked or
            // disabled first.
            Assert.Matches("name=\"chkWalkinClient\" (checked=\"checked\" disabled=\"disabled\"|disabled=\"disabled\" checked=\"checked\")", objWalkin.Html);
            Assert.Equal("1201090011112222", objWalkin.Value("txtBeneficiaryId"));
            Assert.Equal("12010900-Axis Securities Ltd", objWalkin.Value("DPSearchUC$txtDP"));
            // Trim tolerates whitespace around the rendered name, whose whole value sits in
            // sfirstname with an empty slastname.
            Assert.Equal("Amit Verma", objWalkin.Value("txtClientName").Trim());
            Assert.Equal("9100001", objWalkin.Value("txtApplicationNo"));

            WebPage objResult = objAdmin.PostBack(objWalkin, "btnBid", true, ("txtNoOfBonds1", "20"), ("chkAgree", "on"));
            Assert.Matches(@"Application No 9100001&sBondCode=NHAI2026$", objResult.Location);
            // 20 bonds at 1000 give 20000, stored as 2000000.00. The walk-in flag, DP, account and
            // PAN survive the modify unchanged.
            Assert.Equal("t|12010900|1201090011112222|FGHIJ6789K|2000000.00|20|Amit Verma", TestDb.Scalar("select concat_ws('|', bmanualclient, sdpid,"
                + " sbeneficiaryid, span, ntotalamount, (select nnoofbonds from bid_series s where s.napplicationno = b.napplicationno), sfirstname)"
                + " from bid b where napplicationno = 9100001"));
        }

        [Fact]
        public void ViewShowsBidReadOnly()
        {
            // View mode on the client's own bid: values are shown but nothing except Back can be
            // changed.
            WebPage objPage = WebFormsClient.Client().Open("NHAI2026", "BidMode=3&ApplicationNo=5000001");

            Assert.Contains("Bond Bid Entry - View Bid", objPage.Html);
            Assert.Equal("10", objPage.Value("txtNoOfBonds1"));
            Assert.True(objPage.IsDisabled("txtNoOfBonds1"));
            Assert.True(objPage.IsDisabled("ddlIPOCategory"));
            Assert.True(objPage.IsDisabled("chkBuyBack3"));
            Assert.True(objPage.IsDisabled("btnBid"));
            Assert.False(objPage.IsDisabled("btnBack"));
            // The existing bid was already agreed, so the agreement box renders checked as well as
            // locked.
            Assert.Matches("name=\"chkAgree\" (checked=\"checked\" disabled=\"disabled\"|disabled=\"disabled\" checked=\"checked\")", objPage.Html);
        }

        [Fact]
        public void UnknownApplicationNumberOpensWithoutBid()
        {
            // An application number with no bid still opens the page in modify mode, with empty
            // quantities and a zero total rather than an error.
            WebPage objPage = WebFormsClient.Client().Open("NHAI2026", "BidMode=2&ApplicationNo=123");

            Assert.Contains("Bond Bid Entry - Modify Bid", objPage.Html);
            Assert.Equal("", objPage.Value("txtNoOfBonds1"));
            Assert.Equal("0.00", objPage.Text("lblTotalInvAmountData"));
        }
    }
}
