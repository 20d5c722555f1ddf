using System;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BeterSysDataLayer.BSccComplicaties
{
    /// <summary>
    /// Complicaties (BSccComplicaties), voor alle vestigingen (-1) of één vestiging.
    /// </summary>
    public class Complicaties
    {
        public static DataTable pubdtComplicaties
        {
            get { return DataLaagSql.dtAlgemeen("Select * from BSccComplicaties order by ComplicatieCode"); }
        }
    }
}
