/*
 * Reads the ledger accounts for the cash count from the current vestiging's table, ordered by
 * KasTellingGrootboekCode, with a fresh query and a new table on every get.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BeterSysDataLayer.KasTellingGrootboek
{
    /// <summary>
    /// Grootboekrekeningen voor de kastelling (BS{vv}KasTellingGrootboek).
    /// </summary>
    public class KasTellingGrootboek
    {
        public static DataTable dtKasTellingGrootboek
        {
            get { return DataLaagSql.dtAlgemeen("Select * from " + DataLaagSql.Tabel("KasTellingGrootboek") + " order by KasTellingGrootboekCode"); }
        }
    }
}
