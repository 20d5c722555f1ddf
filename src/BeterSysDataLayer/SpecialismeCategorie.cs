/*
 * Gives the specialism categories, sorted by name.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BeterSysDataLayer.SpecialismeCategorie
{
    /// <summary>
    /// Categorieën van specialismen (BS{vv}SpecialismeCategorie).
    /// </summary>
    public class SpecialismeCategorie
    {
        /// <summary>
        /// Each access runs a new synchronous query and returns a new table.
        /// </summary>
        public static DataTable pubdtSpecialismeCategorie
        {
            get { return DataLaagSql.dtAlgemeen("Select * from " + DataLaagSql.Tabel("SpecialismeCategorie") + " order by SpecialismeCategorieNaam"); }
        }
    }
}
