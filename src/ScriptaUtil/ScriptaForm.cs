using System;
using ZendatixUtil;

namespace ScriptaUtil
{
    /// <summary>
    /// Base form of the screens, with the shared tool tip ttScripta.
    /// </summary>
    public class ScriptaForm : ZendatixForm
    {
        protected ScriptaToolTip ttScripta;

        public ScriptaForm()
        {
            ttScripta = new ScriptaToolTip();
        }
    }
}
