using System;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ScriptaUtil
{
    public class ScriptaForm : Form
    {
    }
}
