using System;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BeterSysDataLayer.ZKVContractGroepen
{
    /// <summary>
    /// Contractgroepen van verzekeraars (BS{vv}ZKVContractGroepen).
    /// </summary>
    public class ZKVContractGroepen
    {
        /// <summary>
        /// Groepen die vandaag lopen: DatumVan tot en met DatumTot (geen DatumTot = doorlopend).
        /// </summary>
        public static async Task<DataTable> dtZKVContractGroepenActief()
        {
            return await DataLaagSql.dtAlgemeenAsync("Select * from " + DataLaagSql.Tabel("ZKVContractGroepen") +
                " where (DatumVan is null or DatumVan <= @d) and (DatumTot is null or DatumTot >= @d) order by DatumVan DESC",
                DataLaagSql.Par("@d", DateTime.Today));
        }
    }
}
