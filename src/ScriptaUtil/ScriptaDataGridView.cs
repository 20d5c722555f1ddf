using System;
using System.Windows.Forms;

namespace ScriptaUtil
{
    /// <summary>
    /// Grid of the select screens; pubSQLDGV is the query its rows come from.
    /// </summary>
    public class ScriptaDataGridView : DataGridView
    {
        public string ContextHelpID { get; set; }
        public string pubSQLDGV { get; set; } = "";
    }
}
