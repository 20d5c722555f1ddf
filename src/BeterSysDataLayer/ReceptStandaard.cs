/*
 * Gives the table of standard prescriptions, sorted by name.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BeterSysDataLayer.ReceptStandaard
{
    /// <summary>
    /// Standaardrecepten per arts (BS{vv}ReceptStandaard).
    /// </summary>
    public class ReceptStandaard
    {
        /// <summary>
        /// Every read runs a new synchronous query. A caller that reads this repeatedly gets a
        /// fresh table each time.
        /// </summary>
        public static DataTable dtReceptStandaard
        {
            get { return DataLaagSql.dtAlgemeen("Select * from " + DataLaagSql.Tabel("ReceptStandaard") + " order by ReceptStandaardNaam"); }
        }
    }
}
