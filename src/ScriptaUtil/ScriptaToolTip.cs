using System;
using System.Windows.Forms;

namespace ScriptaUtil
{
    /// <summary>
    /// The tool tip of the screens (ttScripta).
    /// </summary>
    public class ScriptaToolTip : ToolTip
    {
    }
}
