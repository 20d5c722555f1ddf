using System;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ScriptaUtil
{
    public class FrmScriptaBasisSelect : ScriptaForm
    {
        protected virtual async Task VulDGVAsync() { }
        protected virtual void dgvSelect_CellClick(object sender, DataGridViewCellEventArgs e) { }
        protected virtual void Nieuw() { }
        protected virtual void Sluiten() { }
    }
}
