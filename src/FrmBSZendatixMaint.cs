using System;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BeterSysUtil
{
    public class FrmBSZendatixMaint : FrmBSScriptaMaint
    {
    }
}
