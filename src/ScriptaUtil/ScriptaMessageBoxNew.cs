using System;
using System.Windows.Forms;

namespace ScriptaUtil
{
    /// <summary>
    /// The message dialog of the screens and helpers. Formulier and Plaats name where the message
    /// comes from; they are not shown.
    /// </summary>
    public static class ScriptaMessageBoxNew
    {
        public static DialogResult Show(string Tekst, bool BovenAktiefScherm)
        {
            return Show(Tekst, "", MessageBoxButtons.OK, MessageBoxIcon.None, BovenAktiefScherm);
        }

        /// <summary>
        /// Shows the text and returns the button pressed. With BovenAktiefScherm the dialog is
        /// owned by the active window, so it stays in front of it.
        /// </summary>
        public static DialogResult Show(string Tekst, string Titel = "", MessageBoxButtons Knoppen = MessageBoxButtons.OK,
            MessageBoxIcon Icoon = MessageBoxIcon.None, bool BovenAktiefScherm = true, string Formulier = "", string Plaats = "")
        {
            Form Eigenaar = null;
            if (BovenAktiefScherm)
            {
                Eigenaar = Form.ActiveForm;
                if (Eigenaar != null && Eigenaar.InvokeRequired)
                {
                    Eigenaar = null;
                }
            }
            return MessageBox.Show(Eigenaar, Tekst ?? "", Titel ?? "", Knoppen, Icoon);
        }
    }
}
