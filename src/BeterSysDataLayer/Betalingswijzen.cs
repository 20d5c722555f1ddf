using System;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BeterSysDataLayer.Betalingswijzen
{
    /// <summary>
    /// Betalingswijzen (BS{vv}Betalingswijzen).
    /// </summary>
    public class Betalingswijzen
    {
        private static DataTable dtActief;

        /// <summary>
        /// De actieve betalingswijzen; eenmaal geladen blijft de tabel bewaard tot Vernieuwen.
        /// </summary>
        public static async Task<DataTable> dtBetalingswijzenActief(bool Vernieuwen)
        {
            if (Vernieuwen || dtActief == null)
            {
                dtActief = await DataLaagSql.dtAlgemeenAsync("Select * from " + DataLaagSql.Tabel("Betalingswijzen") + " where BetalingswijzeActief = true order by BetalingswijzeCode");
            }
            return dtActief;
        }
    }
}
