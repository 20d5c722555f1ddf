using System;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BeterSysDataLayer.AfspraakAfgezegdStatussen
{
    /// <summary>
    /// Statussen voor afgezegde afspraken (BS{vv}AfspraakAfgezegdStatussen).
    /// </summary>
    public class AfspraakAfgezegdStatussen
    {
        private static DataTable dtStatussen;

        /// <summary>
        /// Alle statussen (StatusID, StatusDefault, ...); eenmaal geladen blijft de tabel bewaard
        /// tot Vernieuwen.
        /// </summary>
        public static async Task<DataTable> pubdtAfspraakAfgezegdStatussen(bool Vernieuwen)
        {
            if (Vernieuwen || dtStatussen == null)
            {
                dtStatussen = await DataLaagSql.dtAlgemeenAsync("Select * from " + DataLaagSql.Tabel("AfspraakAfgezegdStatussen") + " order by StatusID");
            }
            return dtStatussen;
        }
    }
}
