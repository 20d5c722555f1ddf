using System;
using ZendatixUtil;

namespace ScriptaUtil
{
    /// <summary>
    /// The same text box as ZendatixTextBox under its older names; the Scripta properties are the
    /// Zendatix ones.
    /// </summary>
    public class ScriptaTextBox : ZendatixTextBox
    {
        public bool ScriptaVeld { get { return ZendatixVeld; } set { ZendatixVeld = value; } }
        public string ScriptaTextDUT { get { return ZendatixTextDUT; } set { ZendatixTextDUT = value; } }
        public string ScriptaTextENG { get { return ZendatixTextENG; } set { ZendatixTextENG = value; } }
        public string ScriptaDbType { get { return ZendatixDbType; } set { ZendatixDbType = value; } }
        public bool ScriptaDoubleVeld { get { return ZendatixDoubleVeld; } set { ZendatixDoubleVeld = value; } }
        public int ScriptaHelpNummer { get { return ZendatixHelpNummer; } set { ZendatixHelpNummer = value; } }
    }
}
