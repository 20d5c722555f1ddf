/*
 * Reads the current vestiging's Markering table ordered by MarkeringCode; each get runs a new
 * query and returns a new table.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BeterSysDataLayer.Markering
{
    /// <summary>
    /// Markeringen (BS{vv}Markering).
    /// </summary>
    public class Markerking
    {
        public static DataTable dtMarkerking
        {
            get { return DataLaagSql.dtAlgemeen("Select * from " + DataLaagSql.Tabel("Markering") + " order by MarkeringCode"); }
        }
    }
}
