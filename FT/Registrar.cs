/*
 * Lists registrars by id, optionally filtered by exact abbreviation and name.
 */
using FT.GenericBL;

namespace FT.IPOBL
{
    public class Registrar
    {
        private readonly string sConString;

        public Registrar(string sConString)
        {
            this.sConString = sConString;
        }

        /// <summary>
        /// Registrars filtered by abbreviation and name; empty filters return all.
        /// </summary>
        public GenericResponse GetRegistrar(string sRegistrarAbbr, string sRegistrarName)
        {
            // Pass '' to skip a filter: a null value becomes SQL NULL, which makes both tests
            // unknown and returns no rows.
            return DataAccess.GetResponse("Registrar.cs", "GetRegistrar", sConString,
                "select nregistrarid, sregistrarname from registrar where (@p0 = '' or sregistrarabbr = @p0)"
                + " and (@p1 = '' or sregistrarname = @p1) order by nregistrarid",
                sRegistrarAbbr, sRegistrarName);
        }
    }
}
