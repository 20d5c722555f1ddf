using System;
using System.Windows.Forms;

namespace ScriptaUtil
{
    /// <summary>
    /// Tab page of the container window; remembers the name of the menu strip that belongs to
    /// the screen on it.
    /// </summary>
    public class ScriptaTabPage : TabPage
    {
        public string ScriptaMenuStripName { get; set; } = "";
    }
}
