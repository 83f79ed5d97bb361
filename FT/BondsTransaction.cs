/*
 * Reads a bond's application categories and series for bid entry, and saves or reloads one bid
 * together with its per-series rows. The static readers wrap single queries through
 * DataAccess.GetResponse. SaveTransaction checks for a duplicate PAN, then writes the bid row and
 * its bid_series rows on one open connection inside one transaction. GetTransactionDetails
 * reverses this, filling the properties and User from the stored rows and, for registered clients,
 * adding balance and remark from the OM database. The object is stateful: set the properties
 * before saving, and read back before reusing it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using FT.GenericBL;
using Npgsql;

namespace FT.IPOBL
{
    /// <summary>
    /// A bond bid: its investor, series and payment; reads the bond's categories and series for the bid page.
    /// </summary>
    public class BondsTransaction
    {
        /// <summary>
        /// Connection string of the bid database, also handed to User.
        /// </summary>
        private readonly string sConString;

        public UserDetails User { get; set; }
        public string BondCode { get; set; }
        /// <summary>
        /// 2 modifies the bid named by ApplicationNo; any other value creates a new one.
        /// </summary>
        public int BidMode { get; set; }
        public long ApplicationNo { get; set; }
        /// <summary>
        /// When set, a new bid keeps the ApplicationNo supplied by the caller instead of taking the
        /// next sequence value.
        /// </summary>
        public bool ExternalApplication { get; set; }
        public bool ManualClient { get; set; }
        public List<BondsBidSeries> BidSeries { get; set; }
        /// <summary>
        /// 2 selects the cheque fields when saving; any other value stores PGReferenceNo instead.
        /// </summary>
        public int PaymentMode { get; set; }
        public string ChequeNo { get; set; }
        public string MICRCode { get; set; }
        public string ChequeBranch { get; set; }
        public DateTime ChequeDate { get; set; }
        public string PGReferenceNo { get; set; }
        public string BidEnteredByClientId { get; set; }
        public string BidEnteredByGroupId { get; set; }
        public int PreviousPaymentMode { get; set; }
        public string PreviousPGRefNo { get; set; }
        public double PreviousMarginAmt { get; set; }
        /// <summary>
        /// Total of the bid in hundredths (rupees x 100) when saving; in rupees when read back.
        /// </summary>
        public double TotalAmount { get; set; }

        public BondsTransaction(string sConString)
        {
            this.sConString = sConString;
            // User starts with the same connection string and empty fields; GetTransactionDetails
            // fills it from the stored bid.
            User = new UserDetails(sConString);
            BidSeries = new List<BondsBidSeries>();
            // Starting from an empty string means a non-cheque bid saved without a reference
            // stores '' rather than NULL.
            PGReferenceNo = string.Empty;
        }

        /// <summary>
        /// Categories of the bond ordered by code, each with its date window.
        /// </summary>
        public static GenericResponse GetIPOApplicationCategory(string sConString, string sBondCode)
        {
            return DataAccess.GetResponse("BondsTransaction.cs", "GetIPOApplicationCategory", sConString,
                "select nappcategorycode, sappcategorydesc, dtstartdate, dtenddate from app_category"
                + " where sbondcode = @p0 order by nappcategorycode", sBondCode);
        }

        /// <summary>
        /// One row per category and series (nCategory 0 = every category), ordered by category.
        /// </summary>
        public static GenericResponse GetSeriesIntDetails(string sConString, string sBondCode, int nCategory, string sModule, string sSeries)
        {
            // A null series name is passed as '' because a NULL parameter would make both the ''
            // test and the equality unknown and filter out every row; '' returns every series.
            return DataAccess.GetResponse("BondsTransaction.cs", "GetSeriesIntDetails", sConString,
                "select cs.nappcategorycode, c.sappshortdesc, s.sseriesname, cs.ninterestrate, c.dtstartdate, c.dtenddate,"
                + " cs.nminbonds, cs.nmultiple from category_series cs"
                + " join app_category c on c.sbondcode = cs.sbondcode and c.nappcategorycode = cs.nappcategorycode"
                + " join bond_series s on s.nseriesid = cs.nseriesid"
                + " where cs.sbondcode = @p0 and (@p1 = 0 or cs.nappcategorycode = @p1) and (@p2 = '' or s.sseriesname = @p2)"
                + " order by cs.nappcategorycode, cs.nseriesid", sBondCode, nCategory, sSeries ?? string.Empty);
        }

        /// <summary>
        /// Short descriptions of the categories to which the series is offered, in category order.
        /// </summary>
        public static GenericResponse GetAllowedCategory(string sConString, string sBondCode, int nSeriesId)
        {
            return DataAccess.GetResponse("BondsTransaction.cs", "GetAllowedCategory", sConString,
                "select c.sappshortdesc from category_series cs"
                + " join app_category c on c.sbondcode = cs.sbondcode and c.nappcategorycode = cs.nappcategorycode"
                + " where cs.sbondcode = @p0 and cs.nseriesid = @p1 order by c.nappcategorycode", sBondCode, nSeriesId);
        }

        /// <summary>
        /// Tables[0] the series offered to the category, Tables[1] the category's start and end.
        /// </summary>
        public static GenericResponse GetCategorySeriesDetails(string sConString, string sBondCode, int nCategory)
        {
            return DataAccess.GetResponse("BondsTransaction.cs", "GetCategorySeriesDetails", sConString,
                "select nseriesid, ninterestrate, nminbonds, nmultiple from category_series"
                + " where sbondcode = @p0 and nappcategorycode = @p1 order by nseriesid;"
                + " select dtstartdate, dtenddate from app_category where sbondcode = @p0 and nappcategorycode = @p1",
                sBondCode, nCategory);
        }

        /// <summary>
        /// Rows[0][0] the client type's amount limit for the bond, [1] its condition (1 above, 2 below, 3 at least, 4 at most).
        /// </summary>
        public GenericResponse CheckCategory(string sConString, string sClientTypeCode, string sClientTypeName, string sBondCode)
        {
            // When a client type has several categories, the row with the lowest category code and
            // a non-null condition wins; no row leaves Tables[0] empty, so callers check
            // Rows.Count before reading Rows[0].
            return DataAccess.GetResponse("BondsTransaction.cs", "CheckCategory", sConString,
                "select namountlimit, nlimitcondition from bond_client_type where sbondcode = @p0 and sclienttypecode = @p1"
                + " and nlimitcondition is not null order by nappcategorycode limit 1", sBondCode, sClientTypeCode);
        }

        public GenericResponse SaveTransaction(bool bWalkin, bool bAdmin)
        {
            // Runs the duplicate PAN check, since bValidated is false.
            return SaveTransaction(bWalkin, bAdmin, false);
        }

        /// <summary>
        /// Saves the bid (BidMode 1 new, 2 modify) and its series in one transaction. Unless bValidated, a bid for the
        /// same bond by the same PAN is refused with message IPO26.
        /// </summary>
        public GenericResponse SaveTransaction(bool bWalkin, bool bAdmin, bool bValidated)
        {
            GenericResponse objResp = new GenericResponse();
            try
            {
                // Every statement runs on this one connection after BeginTransaction, so an early
                // return or an exception disposes the transaction uncommitted and rolls back
                // whatever was written.
                using (NpgsqlConnection objCon = new NpgsqlConnection(sConString))
                {
                    objCon.Open();
                    using (NpgsqlTransaction objTran = objCon.BeginTransaction())
                    {
                        // When modifying, the bid's own application number is excluded so it does
                        // not count as its own duplicate; a new bid excludes only 0, which leaves
                        // every existing bid in the count.
                        long nOwnApplicationNo = BidMode == 2 ? ApplicationNo : 0;
                        // Any other bid of the same bond whose PAN matches ignoring case, for
                        // example 'ab12' against 'AB12', blocks the save.
                        if (!bValidated && ExecuteScalar(objCon, "select count(*) from bid where sbondcode = @p0 and upper(span) = upper(@p1)"
                            + " and napplicationno <> @p2", BondCode, User.PAN, nOwnApplicationNo) > 0)
                        {
                            objResp.ResponseStatus = false;
                            objResp.Messages.Add(MsgManager.GetMsgCodeValue("IPO26"));
                            return objResp;
                        }

                        // Values are positional: index i becomes @pi in both the insert and the
                        // update, so adding a column means keeping this order in both statements.
                        // The last slot, @p26, starts at 0 and receives the application number
                        // once it is known. ChequeDate is cast to object because a DateTime and
                        // null have no common type in the conditional. A walk-in or a manual
                        // client both store bmanualclient true.
                        object[] arrBid = new object[] { BondCode, User.ClientId, User.GroupId, User.ClientType, User.IPOCategoryCode,
                            User.FirstName, User.LastName, User.PAN, User.Address1, User.BrokerCode, User.SubBrokerCode,
                            User.DPId, User.DPIdName, User.BeneficiaryId, User.ODINUser, bWalkin || ManualClient, ExternalApplication,
                            PaymentMode, PaymentMode == 2 ? ChequeNo : null, PaymentMode == 2 ? MICRCode : null,
                            PaymentMode == 2 ? ChequeBranch : null, PaymentMode == 2 ? (object)ChequeDate : null,
                            PaymentMode == 2 ? null : PGReferenceNo, TotalAmount, BidEnteredByClientId, BidEnteredByGroupId, 0L };

                        if (BidMode == 2)
                        {
                            // Modify: the existing number is the key in the update's where clause.
                            arrBid[arrBid.Length - 1] = ApplicationNo;
                            // An empty or null DP name keeps the stored sdpname through nullif and
                            // coalesce; @p24 and @p25 are not referenced, so the entered-by
                            // columns keep their first saved values.
                            ExecuteScalar(objCon, "update bid set sclientid = @p1, sgroupid = @p2, sclienttypecode = @p3, nappcategorycode = @p4,"
                                + " sfirstname = rtrim(@p5), slastname = @p6, span = @p7, saddress1 = @p8, sbrokercode = @p9, ssubbrokercode = @p10,"
                                + " sdpid = @p11, sdpname = coalesce(nullif(@p12, ''), sdpname), sbeneficiaryid = @p13, bodinuser = @p14, bmanualclient = @p15,"
                                + " bexternalapplication = @p16, npaymentmode = @p17, schequeno = @p18, smicrcode = @p19, schequebranch = @p20,"
                                + " dtchequedate = @p21, spgreferenceno = @p22, ntotalamount = @p23, dtmodified = now()"
                                + " where napplicationno = @p26 and sbondcode = @p0", arrBid);
                            // Old series rows are dropped so the loop below rewrites the full set
                            // from BidSeries.
                            ExecuteScalar(objCon, "delete from bid_series where napplicationno = @p0", ApplicationNo);
                        }
                        else
                        {
                            if (ExternalApplication)
                            {
                                // The number must be unused across all bonds, not just this one,
                                // since the check has no bond filter.
                                if (ExecuteScalar(objCon, "select count(*) from bid where napplicationno = @p0", ApplicationNo) > 0)
                                {
                                    objResp.ResponseStatus = false;
                                    objResp.Messages.Add("Application Number " + ApplicationNo + " already exists");
                                    return objResp;
                                }
                            }
                            else
                            {
                                // Internal bids take the next sequence value; sequence values are
                                // not returned on rollback, so a failed save can leave a gap in
                                // application numbers.
                                ApplicationNo = ExecuteScalar(objCon, "select nextval('application_no_seq')");
                            }
                            arrBid[arrBid.Length - 1] = ApplicationNo;
                            // ExecuteScalar is used for the insert too; with no result set it
                            // returns 0, which is ignored.
                            ExecuteScalar(objCon, "insert into bid (sbondcode, sclientid, sgroupid, sclienttypecode, nappcategorycode, sfirstname,"
                                + " slastname, span, saddress1, sbrokercode, ssubbrokercode, sdpid, sdpname, sbeneficiaryid, bodinuser, bmanualclient,"
                                + " bexternalapplication, npaymentmode, schequeno, smicrcode, schequebranch, dtchequedate, spgreferenceno,"
                                + " ntotalamount, senteredbyclientid, senteredbygroupid, napplicationno) values (@p0, @p1, @p2, @p3, @p4, rtrim(@p5), @p6,"
                                + " @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15, @p16, @p17, @p18, @p19, @p20, @p21, @p22, @p23, @p24,"
                                + " @p25, @p26)", arrBid);
                        }

                        // Each series row is keyed by ApplicationNo, which by now holds the new or
                        // existing number; an empty BidSeries saves a bid with no series.
                        foreach (BondsBidSeries objSeries in BidSeries)
                        {
                            ExecuteScalar(objCon, "insert into bid_series (napplicationno, nseriesid, sseriesname, nnoofbonds, sbuybackfacility,"
                                + " nseriestotalamount, nrevisionno) values (@p0, @p1, @p2, @p3, @p4, @p5, @p6)", ApplicationNo,
                                objSeries.SeriesId, objSeries.SeriesName, objSeries.NoOfBonds, objSeries.BuyBackFacility,
                                objSeries.SeriesTotalAmount, objSeries.RevisionNo);
                        }
                        // Nothing is kept until this commit; the success message below is only
                        // reached after it.
                        objTran.Commit();
                    }
                }
                objResp.ResponseStatus = true;
                objResp.Messages.Add("Bond Bid successfully saved. Application No " + ApplicationNo);
            }
            catch (Exception ex)
            {
                objResp.ResponseStatus = false;
                // The caller gets a fixed message; details go to the error log.
                objResp.Messages.Add("Error occured while saving the bid. Please try again.");
                ErrorLog.WriteLog("BondsTransaction.cs", "SaveTransaction", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
            }
            return objResp;
        }

        /// <summary>
        /// Loads the bid of the application number and bond; ResponseStatus false when there is none.
        /// </summary>
        public GenericResponse GetTransactionDetails(string sApplicationNo, string sBondCode, string sOMConString, string sPGWConString)
        {
            GenericResponse objResp = new GenericResponse();
            try
            {
                // A non-numeric application number throws in Convert.ToInt64 and is reported only
                // as a false status through the catch. Series rows are selected by application
                // number alone.
                objResp.ResponseDataset = DataAccess.GetDataSet(sConString,
                    "select * from bid where napplicationno = @p0 and sbondcode = @p1;"
                    + " select nseriesid, sseriesname, nnoofbonds, sbuybackfacility, nseriestotalamount, nrevisionno"
                    + " from bid_series where napplicationno = @p0 order by nseriesid", Convert.ToInt64(sApplicationNo), sBondCode);
                if (objResp.ResponseDataset.Tables[0].Rows.Count == 0)
                {
                    objResp.ResponseStatus = false;
                    objResp.Messages.Add("Bid not found");
                    return objResp;
                }

                DataRow drBid = objResp.ResponseDataset.Tables[0].Rows[0];
                BondCode = sBondCode;
                // Column names resolve case-insensitively against the lower-case names PostgreSQL
                // returns.
                ApplicationNo = Convert.ToInt64(drBid["nApplicationNo"]);
                ManualClient = Convert.ToBoolean(drBid["bManualClient"]);
                ExternalApplication = Convert.ToBoolean(drBid["bExternalApplication"]);
                PaymentMode = Convert.ToInt32(drBid["nPaymentMode"]);
                // Stored hundredths become rupees, e.g. 1500000 reads back as 15000;
                // SeriesTotalAmount below is left as stored.
                TotalAmount = Convert.ToDouble(drBid["nTotalAmount"]) / 100;
                ChequeNo = drBid["sChequeNo"].ToString();
                MICRCode = drBid["sMICRCode"].ToString();
                ChequeBranch = drBid["sChequeBranch"].ToString();
                // A null cheque date, as stored for non-cheque payments, reads as
                // DateTime.MinValue.
                ChequeDate = drBid["dtChequeDate"] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(drBid["dtChequeDate"]);
                PGReferenceNo = drBid["sPGReferenceNo"].ToString();

                User.ClientId = drBid["sClientId"].ToString();
                User.GroupId = drBid["sGroupId"].ToString();
                User.ClientType = drBid["sClientTypeCode"].ToString();
                User.FirstName = drBid["sFirstName"].ToString();
                User.LastName = drBid["sLastName"].ToString();
                User.IPOCategoryCode = Convert.ToInt32(drBid["nAppCategoryCode"]);
                User.DPId = drBid["sDPId"].ToString();
                User.DPIdName = drBid["sDPName"].ToString();
                // Combined code and name, e.g. DP id 'D1' and name 'Alpha' give 'D1-Alpha'.
                User.DPIdnName = User.DPId + "-" + User.DPIdName;
                User.BeneficiaryId = drBid["sBeneficiaryId"].ToString();
                User.BrokerCode = drBid["sBrokerCode"].ToString();
                User.SubBrokerCode = drBid["sSubBrokerCode"].ToString();
                User.PAN = drBid["sPAN"].ToString();
                User.Address1 = drBid["sAddress1"].ToString();
                User.ODINUser = Convert.ToBoolean(drBid["bODINUser"]);

                // Only bids saved as registered clients look up the OM database; for manual bids
                // IPOBalance and DPRemark keep their earlier values.
                if (!ManualClient)
                {
                    User.IPOBalance = UserDetails.GetIPOBalance(sOMConString, User.ClientId, User.GroupId);
                    DataSet dsRemark = DataAccess.GetDataSet(sOMConString,
                        "select sremark from client_beneficiary where sclientid = @p0 and sgroupid = @p1 and sdpid = @p2"
                        + " and sbeneficiaryid = @p3", User.ClientId, User.GroupId, User.DPId, User.BeneficiaryId);
                    // An unmatched beneficiary gives an empty remark rather than an error.
                    User.DPRemark = dsRemark.Tables[0].Rows.Count > 0 ? dsRemark.Tables[0].Rows[0][0].ToString() : string.Empty;
                }

                // A fresh list, so series from an earlier load are not mixed in.
                BidSeries = new List<BondsBidSeries>();
                foreach (DataRow drSeries in objResp.ResponseDataset.Tables[1].Rows)
                {
                    BondsBidSeries objSeries = new BondsBidSeries();
                    objSeries.SeriesId = Convert.ToInt32(drSeries["nSeriesId"]);
                    objSeries.SeriesName = drSeries["sSeriesName"].ToString();
                    objSeries.NoOfBonds = Convert.ToInt32(drSeries["nNoOfBonds"]);
                    objSeries.BuyBackFacility = drSeries["sBuyBackFacility"].ToString();
                    objSeries.SeriesTotalAmount = Convert.ToDouble(drSeries["nSeriesTotalAmount"]);
                    objSeries.RevisionNo = Convert.ToInt32(drSeries["nRevisionNo"]);
                    BidSeries.Add(objSeries);
                }
                objResp.ResponseStatus = true;
            }
            catch (Exception ex)
            {
                objResp.ResponseStatus = false;
                ErrorLog.WriteLog("BondsTransaction.cs", "GetTransactionDetails", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
            }
            return objResp;
        }

        /// <summary>
        /// Runs one statement on the open connection and returns its first value as a long; no row
        /// or a NULL value gives 0, which callers treat as a zero count or, for updates and
        /// inserts, ignore.
        /// </summary>
        private static long ExecuteScalar(NpgsqlConnection objCon, string sQuery, params object[] arrValues)
        {
            using (NpgsqlCommand objCmd = DataAccess.CreateCommand(objCon, sQuery, arrValues))
            {
                object objResult = objCmd.ExecuteScalar();
                return objResult == null || objResult == DBNull.Value ? 0 : Convert.ToInt64(objResult);
            }
        }
    }
}
