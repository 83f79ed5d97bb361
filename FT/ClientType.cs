using FT.GenericBL;

namespace FT.IPOBL
{
    public class ClientType
    {
        private readonly string sConString;

        public ClientType(string sConString)
        {
            this.sConString = sConString;
        }

        /// <summary>
        /// Client types mapped to a bond in a category; category 0 and an empty bond return every client type.
        /// </summary>
        public GenericResponse GetMappedClientTypeList(int nCategoryCode, string sBondCode, bool bActiveOnly)
        {
            return DataAccess.GetResponse("ClientType.cs", "GetMappedClientTypeList", sConString,
                "select t.sclienttypecode, t.sclienttypename from client_type t where (not @p2 or t.bactive)"
                + " and ((@p0 = 0 and @p1 = '') or exists (select 1 from bond_client_type b where b.sclienttypecode = t.sclienttypecode"
                + " and (@p0 = 0 or b.nappcategorycode = @p0) and (@p1 = '' or b.sbondcode = @p1)))"
                + " order by t.sclienttypename",
                nCategoryCode, sBondCode, bActiveOnly);
        }

        /// <summary>
        /// Tables[0].Rows[0]["ClientTypeCodeName"]: CODE|Name,CODE|Name of the types mapped to the bond in the category
        /// (empty category = any).
        /// </summary>
        public GenericResponse GetClientTypeMappedList(string sBondCode, int nMappedOnly, bool bActiveOnly, string sCategory)
        {
            return DataAccess.GetResponse("ClientType.cs", "GetClientTypeMappedList", sConString,
                "select string_agg(sclienttypecode || '|' || sclienttypename, ',' order by sclienttypename) as \"ClientTypeCodeName\""
                + " from client_type t where (not @p2 or t.bactive) and (@p1 = 0 or exists (select 1 from bond_client_type b"
                + " where b.sclienttypecode = t.sclienttypecode and b.sbondcode = @p0"
                + " and (@p3 = '' or b.nappcategorycode::text = @p3)))",
                sBondCode, nMappedOnly, bActiveOnly, sCategory ?? string.Empty);
        }

        /// <summary>
        /// Tables[0] the bond's categories open to the client type (nCategory -1 = all), Tables[1] the client type's own row
        /// (so that it stays selectable when the bond is not mapped to it).
        /// </summary>
        public GenericResponse GetClientTypeMappedListForBondsBid(string sBondCode, string sClientType, int nCategory)
        {
            return DataAccess.GetResponse("ClientType.cs", "GetClientTypeMappedListForBondsBid", sConString,
                "select distinct c.nappcategorycode, c.sappcategorydesc from bond_client_type b join app_category c"
                + " on c.sbondcode = b.sbondcode and c.nappcategorycode = b.nappcategorycode"
                + " where b.sbondcode = @p0 and b.sclienttypecode = @p1 and (@p2 = -1 or b.nappcategorycode = @p2)"
                + " order by c.nappcategorycode;"
                + " select sclienttypecode, sclienttypename from client_type where sclienttypecode = @p1",
                sBondCode, sClientType ?? string.Empty, nCategory);
        }
    }
}
