/*
 * Builds a small modal dialog in code that asks for one line or several lines of text, then
 * returns the pressed button together with the entered text. The layout runs top-down: the buttons
 * sit below the text box, and the window height follows from the buttons.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ScriptaUtil
{
    /// <summary>
    /// Vraagt de gebruiker om één tekst in een klein venster met OK en Annuleren.
    /// </summary>
    public static class InputBox
    {
        /// <summary>Het antwoord: de ingevulde tekst ("" bij Annuleren) en de gekozen knop.</summary>
        public class InputBoxResult
        {
            public string Text = "";
            public DialogResult Result = DialogResult.Cancel;
        }

        /// <param name="Wachtwoord">Toon de invoer als sterretjes.</param>
        /// <param name="MeerdereRegels">Een invoerveld met meerdere regels.</param>
        public static InputBoxResult Show(string Vraag, string Titel, string Standaard = "", bool Wachtwoord = false, bool MeerdereRegels = false)
        {
            // The using disposes the form and its controls once the block ends, so tbAntwoord.Text
            // is read inside it.
            using (Form frm = new Form())
            {
                Label lblVraag = new Label { Text = Vraag ?? "", Left = 12, Top = 12, Width = 360, Height = 40 };
                TextBox tbAntwoord = new TextBox { Text = Standaard ?? "", Left = 12, Top = 56, Width = 360, Multiline = MeerdereRegels, Height = MeerdereRegels ? 80 : 20 };
                if (MeerdereRegels)
                {
                    tbAntwoord.ScrollBars = ScrollBars.Vertical;
                    tbAntwoord.AcceptsReturn = true;
                }
                if (Wachtwoord)
                {
                    tbAntwoord.UseSystemPasswordChar = true;
                }
                // The buttons follow the box height; a multiline box at top 56 with height 80 puts
                // them at 148.
                int knopTop = tbAntwoord.Bottom + 12;
                Button knOK = new Button { Text = "OK", Left = 216, Top = knopTop, Width = 75, DialogResult = DialogResult.OK };
                Button knAnnuleer = new Button { Text = "Annuleren", Left = 297, Top = knopTop, Width = 75, DialogResult = DialogResult.Cancel };
                frm.Text = Titel ?? "";
                frm.FormBorderStyle = FormBorderStyle.FixedDialog;
                frm.StartPosition = FormStartPosition.CenterScreen;
                frm.MinimizeBox = false;
                frm.MaximizeBox = false;
                // The client height is the buttons' bottom plus a 12-pixel margin, so the window
                // grows with a multiline box.
                frm.ClientSize = new Size(384, knOK.Bottom + 12);
                frm.Controls.AddRange(new Control[] { lblVraag, tbAntwoord, knOK, knAnnuleer });
                // Enter presses OK and Escape presses Annuleren; the button's DialogResult closes
                // the dialog and becomes the ShowDialog result.
                frm.AcceptButton = knOK;
                frm.CancelButton = knAnnuleer;

                InputBoxResult antwoord = new InputBoxResult();
                antwoord.Result = frm.ShowDialog();
                // Any result other than OK, including closing the window, gives an empty text.
                antwoord.Text = antwoord.Result == DialogResult.OK ? tbAntwoord.Text : "";
                return antwoord;
            }
        }
    }
}
