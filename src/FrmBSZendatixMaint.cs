using System;

namespace BeterSysUtil
{
    /// <summary>
    /// The maintenance base under its newer name; all of it is FrmBSScriptaMaint.
    /// </summary>
    public class FrmBSZendatixMaint : FrmBSScriptaMaint
    {
        public FrmBSZendatixMaint()
        {
            Name = "FrmBSZendatixMaint";
        }
    }
}
