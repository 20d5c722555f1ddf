using System;
using System.Windows.Forms;

namespace ScriptaUtil
{
    /// <summary>
    /// Check box of the screens: help key, the mark for a technical field, the Adjustable flag and
    /// the permission number it stands for.
    /// </summary>
    public class ScriptaCheckBox : CheckBox
    {
        public bool Adjustable { get; set; }
        public string ContextHelpID { get; set; }
        public int ScriptaBevoegdheidNummer { get; set; }
        public bool ScriptaVeld { get; set; }
    }
}
