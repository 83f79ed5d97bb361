/*
 * Thin wrappers that run parameterised SQL on a PostgreSQL connection string. GetDataSet fills a
 * DataSet, GetResponse wraps it with a status and logging, and ExecuteNonQuery returns the
 * affected row count. CreateCommand binds values by position for all of them and for callers
 * holding their own connection.
 */
using System.Data;
using Npgsql;

namespace FT.GenericBL
{
    /// <summary>
    /// Runs SQL on the connection string it is given; values are passed as parameters @p0, @p1, ...
    /// </summary>
    public static class DataAccess
    {
        public static DataSet GetDataSet(string sConString, string sQuery, params object[] arrValues)
        {
            DataSet dsResult = new DataSet();
            using (NpgsqlConnection objCon = new NpgsqlConnection(sConString))
            using (NpgsqlCommand objCmd = CreateCommand(objCon, sQuery, arrValues))
            using (NpgsqlDataAdapter objAdapter = new NpgsqlDataAdapter(objCmd))
            {
                // Fill opens and closes the connection itself; several statements separated by ';'
                // land in Tables[0], Tables[1] and so on, in order.
                objAdapter.Fill(dsResult);
            }
            return dsResult;
        }

        /// <summary>
        /// Runs the query into a GenericResponse; an error is logged against sClass and sMethod and gives ResponseStatus false.
        /// </summary>
        public static GenericResponse GetResponse(string sClass, string sMethod, string sConString, string sQuery, params object[] arrValues)
        {
            GenericResponse objResp = new GenericResponse();
            try
            {
                // Only ResponseDataset and ResponseStatus are set; errors add no message.
                objResp.ResponseDataset = GetDataSet(sConString, sQuery, arrValues);
                objResp.ResponseStatus = true;
            }
            catch (System.Exception ex)
            {
                objResp.ResponseStatus = false;
                ErrorLog.WriteLog(sClass, sMethod, GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
            }
            return objResp;
        }

        public static int ExecuteNonQuery(string sConString, string sQuery, params object[] arrValues)
        {
            using (NpgsqlConnection objCon = new NpgsqlConnection(sConString))
            using (NpgsqlCommand objCmd = CreateCommand(objCon, sQuery, arrValues))
            {
                // The command does not open its connection, so this open is needed; the return is
                // the affected row count.
                objCon.Open();
                return objCmd.ExecuteNonQuery();
            }
        }

        public static NpgsqlCommand CreateCommand(NpgsqlConnection objCon, string sQuery, params object[] arrValues)
        {
            NpgsqlCommand objCmd = new NpgsqlCommand(sQuery, objCon);
            for (int i = 0; i < arrValues.Length; i++)
            {
                // Value i is bound as p{i}; a null becomes DBNull.Value so it reaches SQL as NULL.
                objCmd.Parameters.AddWithValue("p" + i, arrValues[i] ?? System.DBNull.Value);
            }
            return objCmd;
        }
    }
}
