/*
 * Every parameter after Tekst is optional, and the defaults set here (an OK button, no icon, shown
 * above the active screen) are what callers of this class get, whatever defaults the Scripta
 * method declares.
 */
using System;
using System.Windows.Forms;

namespace ZendatixUtil
{
    /// <summary>
    /// Message dialog; hands on to ScriptaUtil.ScriptaMessageBoxNew.
    /// </summary>
    public static class ZendatixMessageBoxNew
    {
        public static DialogResult Show(string Tekst, string Titel = "", MessageBoxButtons Knoppen = MessageBoxButtons.OK,
            MessageBoxIcon Icoon = MessageBoxIcon.None, bool BovenAktiefScherm = true, string Formulier = "", string Plaats = "")
        {
            return ScriptaUtil.ScriptaMessageBoxNew.Show(Tekst, Titel, Knoppen, Icoon, BovenAktiefScherm, Formulier, Plaats);
        }
    }
}
