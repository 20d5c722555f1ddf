/*
 * Declares an async method that returns false for any patient number and does no other work.
 */
using BeterSysDataLayer;
using ZendatixMySql = ZendatixUtil.ZendatixMySql;
using ZendatixMessageBoxNew = ZendatixUtil.ZendatixMessageBoxNew;
using BeterSysUtil;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BeterSysUtil
{
    public class clZorgSubTrajectenParalleliteit
    {
        public async Task<bool> pubBerekenParallelliteitPatient(int PatientNummer)
        { return false; }
    }
}
