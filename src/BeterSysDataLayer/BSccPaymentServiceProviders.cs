/*
 * Reads all payment service providers from the shared BSccPaymentServiceProviders table rather
 * than a vestiging table, ordered by PSPNaam; each get runs the query again.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BeterSysDataLayer.BSccPaymentServiceProviders
{
    /// <summary>
    /// Betaaldienstverleners (BSccPaymentServiceProviders).
    /// </summary>
    public class BSccPaymentServiceProviders
    {
        public static DataTable pubdtPaymentServiceProviders
        {
            get { return DataLaagSql.dtAlgemeen("Select * from BSccPaymentServiceProviders order by PSPNaam"); }
        }
    }
}
