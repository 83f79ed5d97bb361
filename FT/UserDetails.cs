/*
 * Holds one investor's identity, DP account and IPO balance. GetRegisteredClientDetails fills it
 * from the client and its beneficiary accounts in the connection-string database, then reads the
 * balance from the OM database through GetIPOBalance, which BondsTransaction also uses when
 * reloading a bid. Other callers set the properties directly.
 */
using System;
using System.Data;
using FT.GenericBL;

namespace FT.IPOBL
{
    /// <summary>
    /// An investor: a registered client read from the database, or a walk-in entered on the form.
    /// </summary>
    public class UserDetails
    {
        private readonly string sConString;

        public string ClientId { get; set; }
        public string GroupId { get; set; }
        public string ClientType { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string PAN { get; set; }
        public string Address1 { get; set; }
        public string BrokerCode { get; set; }
        public string SubBrokerCode { get; set; }
        public double IPOBalance { get; set; }
        public bool ODINUser { get; set; }
        public DataTable BeneficiaryDetails { get; set; }
        public string DPId { get; set; }
        public string DPIdName { get; set; }
        public string DPIdnName { get; set; }
        public string DPRemark { get; set; }
        public string BeneficiaryId { get; set; }
        public int IPOCategoryCode { get; set; }
        public string WAUserId { get; set; }
        public string BranchCode { get; set; }

        /// <summary>
        /// Most strings start empty; ClientType, WAUserId, BranchCode and BeneficiaryDetails stay
        /// null until set.
        /// </summary>
        public UserDetails(string sConString)
        {
            this.sConString = sConString;
            ClientId = string.Empty;
            GroupId = string.Empty;
            FirstName = string.Empty;
            LastName = string.Empty;
            PAN = string.Empty;
            Address1 = string.Empty;
            BrokerCode = string.Empty;
            SubBrokerCode = string.Empty;
            DPId = string.Empty;
            DPIdName = string.Empty;
            DPIdnName = string.Empty;
            DPRemark = string.Empty;
            BeneficiaryId = string.Empty;
        }

        /// <summary>
        /// Reads the registered client and its beneficiary accounts; the available IPO amount comes from the OM database.
        /// </summary>
        public GenericResponse GetRegisteredClientDetails(string sClientId, string sGroupId, string sOMConString, string sPGWConString, string sProduct)
        {
            GenericResponse objResp = new GenericResponse();
            try
            {
                // Two statements on the same parameters: Tables[0] the client, Tables[1] its
                // beneficiary accounts ordered by remark. A DP id beginning with IN is prefixed to
                // the beneficiary id; others show the beneficiary id alone. The second column adds
                // '-' and the remark's first letter when a remark exists, e.g. DP 'IN12',
                // beneficiary '34' and remark 'Main' give 'IN1234-M'. A null group id is sent as
                // '' so it can match an empty stored group.
                DataSet dsClient = DataAccess.GetDataSet(sConString,
                    "select sclientid, sgroupid, sclienttypecode, sfirstname, slastname, span, saddress1, ssubbrokercode, bodinuser"
                    + " from client where sclientid = @p0 and sgroupid = @p1;"
                    + " select case when b.sdpid like 'IN%' then b.sdpid || b.sbeneficiaryid else b.sbeneficiaryid end as sclientbeneficiaryid,"
                    + " case when b.sdpid like 'IN%' then b.sdpid || b.sbeneficiaryid else b.sbeneficiaryid end"
                    + " || case when b.sremark = '' then '' else '-' || left(b.sremark, 1) end as sclientbeneficiaryidnremark,"
                    + " b.sdpid, b.sdpid || '-' || d.sdpname as sdpidandname, b.sremark"
                    + " from client_beneficiary b join depository_participant d on d.sdpid = b.sdpid"
                    + " where b.sclientid = @p0 and b.sgroupid = @p1 order by b.sremark",
                    sClientId, sGroupId ?? string.Empty);

                // A missing client is reported with a message and leaves the properties unchanged.
                if (dsClient.Tables[0].Rows.Count == 0)
                {
                    objResp.ResponseStatus = false;
                    objResp.Messages.Add("Client details not found");
                    return objResp;
                }

                DataRow drClient = dsClient.Tables[0].Rows[0];
                ClientId = drClient["sClientId"].ToString();
                GroupId = drClient["sGroupId"].ToString();
                ClientType = drClient["sClientTypeCode"].ToString();
                FirstName = drClient["sFirstName"].ToString();
                LastName = drClient["sLastName"].ToString();
                PAN = drClient["sPAN"].ToString();
                Address1 = drClient["sAddress1"].ToString();
                SubBrokerCode = drClient["sSubBrokerCode"].ToString();
                // BrokerCode is not read here and keeps its previous value.
                ODINUser = Convert.ToBoolean(drClient["bODINUser"]);
                // BeneficiaryDetails shares this table with the returned dataset rather than
                // copying it.
                BeneficiaryDetails = dsClient.Tables[1];
                // Read after the client row, so the OM lookup uses the stored ids.
                IPOBalance = GetIPOBalance(sOMConString, ClientId, GroupId);

                objResp.ResponseDataset = dsClient;
                objResp.ResponseStatus = true;
            }
            catch (Exception ex)
            {
                objResp.ResponseStatus = false;
                // Failures, including a failed OM lookup, return the BOND11 message and a false
                // status.
                objResp.Messages.Add(MsgManager.GetMsgCodeValue("BOND11"));
                ErrorLog.WriteLog("UserDetails.cs", "GetRegisteredClientDetails", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
            }
            return objResp;
        }

        /// <summary>
        /// A client missing from the OM database gives a balance of 0; other errors propagate to
        /// the caller, whose try block logs them.
        /// </summary>
        internal static double GetIPOBalance(string sOMConString, string sClientId, string sGroupId)
        {
            DataSet dsBalance = DataAccess.GetDataSet(sOMConString,
                "select nipobalance from client where sclientid = @p0 and sgroupid = @p1", sClientId, sGroupId);
            if (dsBalance.Tables[0].Rows.Count == 0)
            {
                return 0;
            }
            return Convert.ToDouble(dsBalance.Tables[0].Rows[0][0]);
        }
    }
}
