using System;

namespace BeterSysUtil
{
    /// <summary>
    /// The select base under its newer name; all of it is FrmBSScriptaSelect.
    /// </summary>
    public class FrmBSZendatixSelect : FrmBSScriptaSelect
    {
        public FrmBSZendatixSelect()
        {
            Name = "FrmBSZendatixSelect";
        }
    }
}
