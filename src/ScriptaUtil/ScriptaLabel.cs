using System;
using ZendatixUtil;

namespace ScriptaUtil
{
    /// <summary>
    /// The same label as ZendatixLabel under its older names; the Scripta properties are the
    /// Zendatix ones.
    /// </summary>
    public class ScriptaLabel : ZendatixLabel
    {
        public bool ScriptaVeld { get { return ZendatixVeld; } set { ZendatixVeld = value; } }
        public string ScriptaTextDUT { get { return ZendatixTextDUT; } set { ZendatixTextDUT = value; } }
        public string ScriptaTextENG { get { return ZendatixTextENG; } set { ZendatixTextENG = value; } }
        public DateTime ScriptaDatum { get { return ZendatixDatum; } set { ZendatixDatum = value; } }
    }
}
