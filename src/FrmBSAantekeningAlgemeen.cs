/*
 * A dialog for typing a note of limited length and adding it, stamped with the user and time, to
 * the top of a read-only history. The caller fills the pub fields before showing the form; Load
 * copies them into the labels and text boxes, and each edit recolours the length counter. Bewaar
 * checks the length, writes the note and the new history back into pubAantekening and
 * pubAantekeningHistorie, then closes. Sluiten closes without touching those fields.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ScriptaUtil;

namespace BeterSysUtil
{
    public partial class FrmBSAantekeningAlgemeen : Form
    {
        public string pubAantekening = "";
        public string pubAantekeningHistorie = "";
        public string pubLblAantekeningText = "Aantekening";
        public string pubLblAantekeningHistorieText = "Aantekening Historie";
        /// <summary>
        /// Limit on the note length; the counter turns yellow from 80% of it, so with 250 it stays
        /// green below 200, is yellow from 200 to 250 and red above 250.
        /// </summary>
        public int pubLengteAantekening = 250;
        public FrmBSAantekeningAlgemeen()
        {
            InitializeComponent();
        }

        private void FrmBSAantekeningAlgemeen_Load(object sender, EventArgs e)
        {
            lblAantekening.Text = pubLblAantekeningText;
            lblAantekeningHistorie.Text = pubLblAantekeningHistorieText;
            tbAantekening.Text = pubAantekening;
            tbAantekeningHistorie.Text = pubAantekeningHistorie;
            // Replaces the designer's fixed tooltip text so that it matches the current limit.
            ttScripta.SetToolTip(tbLengte, "Maximale lengte " + pubLengteAantekening.ToString() + " tekens");
            // Called here too, because setting an empty text above raises no change event and
            // would leave the counter blank.
            KleurLengte();
        }

        private void knBewaar_Click(object sender, EventArgs e)
        {

            if (tbAantekening.Text.Length == 0)
            {
                ScriptaMessageBoxNew.Show("Geen " + pubLblAantekeningText + " ingevuld, gebruik knop sluiten");
                return;
            }

            if (tbAantekening.Text.Length > pubLengteAantekening)
            {
                // tbLengte holds the current length, as KleurLengte refreshes it on every change.
                ScriptaMessageBoxNew.Show("Maximale lengte " + pubLblAantekeningText + " is " + pubLengteAantekening.ToString() + " tekens, nu zijn " + tbLengte.Text + " tekens gebruikt, bewaren afgebroken");
                return;
            }


            pubAantekening = tbAantekening.Text;
            // The new entry goes before the old history, e.g. "abc(user, date time)" plus a line
            // break and then the previous text.
            pubAantekeningHistorie = tbAantekening.Text + "(" + Program.Gebruiker + ", " + DateTime.Today.ToShortDateString() + " " + DateTime.Now.ToShortTimeString() + ")\r\n" + tbAantekeningHistorie.Text;
            knSluiten_Click(sender, e);

        }

        private void KleurLengte()
        {
            int tLengte = tbAantekening.Text.Length;
            tbLengte.Text = tLengte.ToString();
            if (tLengte < (pubLengteAantekening * 0.8))
            {
                tbLengte.BackColor = Color.LightGreen;
            }
            else if (tLengte > pubLengteAantekening)
            {
                tbLengte.BackColor = Color.Red;
            }
            else
            {
                tbLengte.BackColor = Color.Yellow;
            }
        }

        private void tbAantekening_TextChanged(object sender, EventArgs e)
        {
            KleurLengte();
        }

        private void knSluiten_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
