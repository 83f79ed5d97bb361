/*
 * Loads one bond and its related lists in a single database round trip and copies the bond's
 * fields onto the object's properties. GetBondSeriesDetails sends four queries and fills both the
 * returned response and the Series, ExchangeMapper and CollectionBank tables. A missing bond or a
 * failure is reported through ResponseStatus instead of being thrown.
 */
using System;
using System.Data;
using FT.GenericBL;

namespace FT.IPOBL
{
    public class Bond
    {
        /// <summary>
        /// Connection string fixed at construction; every query of the object runs on it.
        /// </summary>
        private readonly string sConString;

        public string BondName { get; set; }
        public string RatingAgency { get; set; }
        public string Rating { get; set; }
        public int RegistrarId { get; set; }
        public string LeadManager { get; set; }
        public string InvestDetails { get; set; }
        public string OtherDetails { get; set; }
        public DataTable Series { get; set; }
        public DataTable ExchangeMapper { get; set; }
        public DataTable CollectionBank { get; set; }

        public Bond(string sConString)
        {
            this.sConString = sConString;
        }

        /// <summary>
        /// Tables[0] the bond, Tables[1] its series, Tables[2] its exchange codes, Tables[3] its collection banks.
        /// </summary>
        public GenericResponse GetBondSeriesDetails(string sBondCode)
        {
            GenericResponse objResp = new GenericResponse();
            try
            {
                // All four statements share @p0, so one bond code value filters each of them; the
                // tables come back in statement order.
                objResp.ResponseDataset = DataAccess.GetDataSet(sConString,
                    "select sbondname, sratingagency, srating, nregistrarid, sleadmanager, sinvestdetails, sotherdetails"
                    + " from bond where sbondcode = @p0;"
                    + " select nseriesid, sseriesname, nfacevalue, ninterestrate, spaymentfreq, smaturity, nmaturityamount,"
                    + " syieldonmaturity, syieldonbuyback, nbuybackamount, sbuybackdate, sbuybackfacility"
                    + " from bond_series where sbondcode = @p0 order by nseriesid;"
                    + " select nexchangeid, sexchangecode from bond_exchange where sbondcode = @p0;"
                    + " select sbankname as \"Bank Name\", sbranch as \"Branch\" from collection_bank where sbondcode = @p0",
                    sBondCode);

                DataTable dtBond = objResp.ResponseDataset.Tables[0];
                // The properties are only set when the bond exists; on a miss they keep whatever
                // an earlier call left.
                if (dtBond.Rows.Count > 0)
                {
                    // PostgreSQL returns column names in lower case; the mixed-case names still
                    // resolve because DataTable column lookup falls back to a case-insensitive
                    // match.
                    BondName = dtBond.Rows[0]["sBondName"].ToString();
                    RatingAgency = dtBond.Rows[0]["sRatingAgency"].ToString();
                    Rating = dtBond.Rows[0]["sRating"].ToString();
                    // A null registrar id becomes 0 rather than failing the conversion.
                    RegistrarId = dtBond.Rows[0]["nRegistrarId"] == DBNull.Value ? 0 : Convert.ToInt32(dtBond.Rows[0]["nRegistrarId"]);
                    LeadManager = dtBond.Rows[0]["sLeadManager"].ToString();
                    InvestDetails = dtBond.Rows[0]["sInvestDetails"].ToString();
                    OtherDetails = dtBond.Rows[0]["sOtherDetails"].ToString();
                    Series = objResp.ResponseDataset.Tables[1];
                    ExchangeMapper = objResp.ResponseDataset.Tables[2];
                    CollectionBank = objResp.ResponseDataset.Tables[3];
                    objResp.ResponseStatus = true;
                }
                else
                {
                    objResp.ResponseStatus = false;
                    objResp.Messages.Add("Bond " + sBondCode + " not found");
                }
            }
            catch (Exception ex)
            {
                // Errors are logged with no message added, so callers see only a false status.
                objResp.ResponseStatus = false;
                ErrorLog.WriteLog("Bond.cs", "GetBondSeriesDetails", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
            }
            return objResp;
        }
    }
}
