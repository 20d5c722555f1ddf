using System;
using System.Windows.Forms;

namespace ScriptaUtil
{
    /// <summary>
    /// Button of the screens: help key, English texts, the mark for a technical field and the text
    /// box the button belongs to (if any).
    /// </summary>
    public class ScriptaButton : Button
    {
        public string ContextHelpID { get; set; }
        public TextBox pubBijbehorendeTextBox { get; set; }
        public bool ScriptaVeld { get; set; }
        public string ScriptaTextENG { get; set; }
        public string ScriptaToolTipENG { get; set; }
    }
}
