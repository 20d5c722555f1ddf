using System.Data;
using System.Windows.Forms;
using BeterSysUtil;

namespace BeterSys
{
    /// <summary>
    /// The program's callers of the library screens that take their data from the caller: they set the screen's
    /// fields as the program's menu does before the screen is shown.
    /// </summary>
    public static class Aanroepers
    {
        /// <summary>
        /// Sets the fields the screen's caller sets. A screen its caller shows as a dialog is shown so here, and
        /// gives false: it needs no tab.
        /// </summary>
        public static bool VulVelden(Form scherm)
        {
            switch (scherm)
            {
                case FrmBSLaatste30 laatste30:
                    // the last 30 patients entered
                    laatste30.pubFormulierHeader = "Laatste 30 patienten";
                    laatste30.pubNaamDatatable = "Patient";
                    laatste30.pubKeyVeld = "PatientNummer";
                    laatste30.pubVulVeldenTonen("PatientNummer", "Nummer", 8);
                    laatste30.pubVulVeldenTonen("PatientNaam", "Naam", 25);
                    laatste30.pubVulVeldenTonen("PatientGeboorteDatum", "Geboortedatum", 12);
                    return true;
                case FrmZorgmailAdressenInvoer _:
                    ZorgmailAdressenInvoeren();
                    return false;
                case FrmBSPatientGeboortedatum geboortedatum:
                    // a new patient's birth date that existing patients share: the user picks one of them (or closes)
                    geboortedatum.dt1 = DataTabellen.dtAlgemeen("Select PatientNummer, PatientNaam from BS" + BeterSysUtil.Program.VestigingString + "Patient" +
                        " where PatientGeboorteDatum = (Select PatientGeboorteDatum from BS" + BeterSysUtil.Program.VestigingString + "Patient" +
                        " group by PatientGeboorteDatum having count(*) > 1 order by PatientGeboorteDatum limit 1) order by PatientNummer");
                    geboortedatum.ShowDialog();
                    return false;
                case FrmBSAantekeningAlgemeen aantekening:
                    // the note editor is a dialog; its caller stores pubAantekening and pubAantekeningHistorie
                    aantekening.ShowDialog();
                    return false;
            }
            return true;
        }

        /// <summary>
        /// The tab the menu opens a screen on: a select screen goes on the tab its own code opens its maintenance
        /// screen on, where that screen finds the list again on Bewaar; any other screen on a tab of its own name.
        /// </summary>
        public static string Tabblad(string naam)
        {
            switch (naam)
            {
                case "FrmBSQuestionTypeSelect": return "QuestionType";
                case "FrmBSQuestionNonResponseSelect": return "Non-Response";
                case "FrmBSBevoegdhedenConversieSelect": return "BEV CONV";
            }
            return naam;
        }

        /// <summary>
        /// The ZorgMail import: each address-book entry that no GP is linked to yet is put to the user, one at a
        /// time, until the user ends the series (pubEindeInvoeren).
        /// </summary>
        public static void ZorgmailAdressenInvoeren()
        {
            DataTable adressen = DataTabellen.dtAlgemeen("Select * from BSccZorgmailAdresboek where not Deleted and ID not in" +
                " (Select HuisArtsZorgmailID from BSccHuisArtsen where not isnull(HuisArtsZorgmailID)) order by ID");
            if (adressen == null || adressen.Rows.Count == 0)
            {
                ScriptaUtil.ScriptaMessageBoxNew.Show("Alle ZorgMail-adressen zijn aan een huisarts gekoppeld");
                return;
            }
            for (int i = 0; i < adressen.Rows.Count; i++)
            {
                using (FrmZorgmailAdressenInvoer invoer = new FrmZorgmailAdressenInvoer())
                {
                    invoer.pubdtZorgmailAdres = adressen.Clone();
                    invoer.pubdtZorgmailAdres.ImportRow(adressen.Rows[i]);
                    invoer.pubdtHuisartsen = DataTabellen.dtAlgemeen("Select * from BSccHuisArtsen order by HuisArtsNaam");
                    invoer.pubTeller = (i + 1) + " / " + adressen.Rows.Count;
                    invoer.ShowDialog();
                    if (invoer.pubEindeInvoeren)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Puts a screen that is a plain Form (not a ScriptaForm) on its own tab of the container window.
        /// </summary>
        public static Form OpTabblad(Form scherm, string naam)
        {
            TabControl tabs = (TabControl)Application.OpenForms["FrmBSContainer"].Controls["tabControl1"];
            TabPage tab = new TabPage(naam) { Name = naam, AutoScroll = true };
            scherm.TopLevel = false;
            scherm.FormBorderStyle = FormBorderStyle.None;
            scherm.Dock = DockStyle.Fill;
            tab.Controls.Add(scherm);
            tabs.TabPages.Add(tab);
            tabs.SelectedTab = tab;
            scherm.Show();
            return scherm;
        }
    }
}
