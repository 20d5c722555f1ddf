using System;
using System.Windows.Forms;

namespace ZendatixUtil
{
    /// <summary>
    /// Base form of the screens; ScriptaUtil.ScriptaForm derives from it.
    /// </summary>
    public class ZendatixForm : Form
    {
    }
}
