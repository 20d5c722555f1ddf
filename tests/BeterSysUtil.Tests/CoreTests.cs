/*
 * Database-backed xUnit tests that drive the patient search, the GP AGB lookup, the notices shown
 * after login, the patient dossier tab and the lookup lists through real forms. The constructor
 * resets patients 40000–40999 before each test and inserts two patients who share a name. Dialogs
 * are answered by registering a handler per form type with Dialogen, sometimes with a second
 * lambda that tests the form's grid. Private event handlers are reached by reflection. Container
 * closes all open forms and shows a fresh container, so the tab assertions see only what the test
 * opened.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace BeterSysUtil.Tests
{
    /// <summary>
    /// xUnit does not run tests of one collection in parallel, and these tests share database rows
    /// and open forms.
    /// </summary>
    [Collection("db")]
    public class CoreTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts from the same two
        /// patients.
        /// </summary>
        public CoreTests()
        {
            Database.Voer("delete from BS01Patient where PatientNummer between 40000 and 40999");
            Database.Voer("delete from BS01PatientAdres where PAdrNummer between 40000 and 40999");
            Patient(40001, "zoektest, a.", "1961-01-02");
            Patient(40002, "zoektest, b.", "1962-03-04");
        }

        /// <summary>
        /// The address row gets the patient's own number, so PAdrNummer links the two rows. Each
        /// address starts on 2020-01-01.
        /// </summary>
        private static void Patient(int nummer, string naam, string geboren)
        {
            Database.Voer("insert into BS01Patient (PatientNummer, PatientNaam, PatientMaatschappelijkeNaam, PatientGeboorteDatum, PAdrNummer) values (" + nummer + ", '" + naam + "', '" + naam + "', '" + geboren + "', " + nummer + ")");
            Database.Voer("insert into BS01PatientAdres (PAdrNummer, PatientNummer, PAdrDatumIngang, PAdrPlaats) values (" + nummer + ", " + nummer + ", '2020-01-01', 'Utrecht')");
        }

        [Fact]
        public void PatientSearchOnASharedNameReturnsTheChosenPatient()
        {
            // Neither test patient is unique for "zoektest", so the search shows a grid to pick
            // from.
            Func<FrmBSPatientZoek2, DataGridView> grid = zoek => (DataGridView)zoek.Controls.Find("dgvPatienten", true)[0];
            Dialogen.Beantwoord<FrmBSPatientZoek2>(zoek =>
            {
                // The row order is not assumed: if row 0 holds 40001, rij becomes 1.
                int rij = grid(zoek).Rows[0].Cells["PatientNummer"].Value.ToString() == "40002" ? 0 : 1;
                // dgvPatienten_CellDoubleClick is private, so it is called by reflection as if the
                // user double-clicked.
                typeof(FrmBSPatientZoek2).GetMethod("dgvPatienten_CellDoubleClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(zoek, new object[] { grid(zoek), new DataGridViewCellEventArgs(0, rij) });
            }, zoek => grid(zoek).Rows.Count >= 2 && grid(zoek).Rows[1].Cells["PatientNummer"].Value != null);
            Assert.Equal(40002, Formulieren.PatientZoek(1, "zoektest", true, new Point(10, 10)));
        }

        [Fact]
        public void PatientSearchFindsABirthDateOrANumberDirectly()
        {
            // "02-01-1961" is the day-month-year form of patient 40001's birth date 1961-01-02;
            // "40002" is matched as a number. Neither case has a dialog answer set up.
            Assert.Equal(40001, Formulieren.PatientZoek(1, "02-01-1961", true));
            Assert.Equal(40002, Formulieren.PatientZoek(1, "40002", true));
        }

        [Fact]
        public void PatientSearchWithoutMatchAsksToAddOne()
        {
            // The first search is answered No and is expected to return -1. The second search
            // passes false, is answered Yes, and is expected to return -2.
            Dialogen.BeantwoordMelding(DialogResult.No);
            Assert.Equal(-1, Formulieren.PatientZoek(1, "niemandheetzo", true));
            Dialogen.BeantwoordMelding(DialogResult.Yes);
            Assert.Equal(-2, Formulieren.PatientZoek(1, "niemandheetzo", false));
        }
    
        /// <summary>
        /// Invokes a private instance handler by name and returns its result. A wrong name makes
        /// GetMethod return null, and the call then throws.
        /// </summary>
        private static object Klik(Form scherm, string handler, params object[] argumenten)
        {
            return scherm.GetType().GetMethod(handler, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(scherm, argumenten);
        }

        [Fact]
        public void AgbCodeOfAUniqueGpOrTheOnePickedFromTheList()
        {
            // Removes and re-inserts the two GPs, so exactly these two share postcode 4000ZZ and
            // the picker has at least two rows.
            Database.Voer("delete from BSccAGBHuisartsen where ZipCode = '4000ZZ'");
            Database.Voer("insert into BSccAGBHuisartsen (AGB, Name, City, ZipCode) values ('01040001', 'Arts, A.', 'Ede', '4000ZZ'), ('01040002', 'Dokter, B.', 'Ede', '4000ZZ')");
            // No picker answer is registered yet, so this lookup is expected to resolve without a
            // dialog.
            Assert.Equal("01012345", Formulieren.AGBHuisartsAsync("", "", "1234 AC", 1, "Jansen", "Utrecht").Result);

            Dialogen.Beantwoord<FrmBSHuisartsAGBSelect>(keuze =>
            {
                DataGridView grid = (DataGridView)keuze.Controls.Find("dgvSelect", true)[0];
                // Finds the row by its AGB value, not by position.
                int rij = grid.Rows.Cast<DataGridViewRow>().First(r => r.Cells["AGB"].Value?.ToString() == "01040002").Index;
                Klik(keuze, "dgvSelect_CellClick", grid, new DataGridViewCellEventArgs(0, rij));
            }, keuze => ((DataGridView)keuze.Controls.Find("dgvSelect", true)[0]).Rows.Count >= 2);
            Assert.Equal("01040002", Formulieren.AGBHuisartsAsync("Onbekend", "", "4000ZZ", 1, "Jansen", "Utrecht").Result);
        }

        private static TabControl Container()
        {
            // ToList copies OpenForms first, because closing a form changes the collection during
            // the loop.
            foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
            {
                open.Close();
            }
            new BeterSys.FrmBSContainer().Show();
            // The new container is expected to be the only open form, at index 0.
            return (TabControl)Application.OpenForms[0].Controls["tabControl1"];
        }

        [Fact]
        public void ANewNoticeShowsOnceAndIsMarkedRead()
        {
            Database.Voer("insert into BSccMededelingen (Mededeling) values ('Nieuwe versie 40')");
            // The highest notice number is the one the user should be marked as having read.
            int nummer = Convert.ToInt32(Database.Lees("select max(MededelingNummer) from BSccMededelingen").Rows[0][0]);
            // LaasteMededeling 0 makes the new notice unread for 'beheer'; Login then loads that
            // user again.
            Database.Voer("update BSccGebruikers set LaasteMededeling = 0 where GebruikersNaam = 'beheer'");
            Database.Login();
            Container();
            string getoond = null;
            Dialogen.Beantwoord<FrmBSMededelingen>(melding =>
            {
                getoond = melding.Controls["tbMededelning"].Text;
                Klik(melding, "knSluiten_Click", melding, EventArgs.Empty);
            });
            Formulieren.OpenPatientDossier(40001);
            Assert.Equal("Nieuwe versie 40", getoond);
            Assert.Equal(nummer, Convert.ToInt32(Database.Lees("select LaasteMededeling from BSccGebruikers where GebruikersNaam = 'beheer'").Rows[0][0]));
            // read once: the next screen of the session doesn't show it again
            getoond = null;
            // A second display would set getoond to "opnieuw", so null proves the notice was not
            // shown again.
            Dialogen.Beantwoord<FrmBSMededelingen>(melding => { getoond = "opnieuw"; melding.Close(); });
            Formulieren.OpenPatientDossier(40002);
            // Lets pending window messages run, so a dialog queued by the second open would appear
            // before the assertion.
            Application.DoEvents();
            Assert.Null(getoond);
        }

        [Fact]
        public void PatientDossierOpensOnItsTabWithTheSummary()
        {
            // A high LaasteMededeling keeps the notices dialog, which this test does not answer,
            // out of the way.
            Database.Voer("update BSccGebruikers set LaasteMededeling = 999999 where GebruikersNaam = 'beheer'");
            Database.Login();
            TabControl tabs = Container();
            Formulieren.OpenPatientDossier(40001);
            TabPage tab = tabs.TabPages.Cast<TabPage>().Single();
            Assert.StartsWith("40001", tab.Text);
            FrmBSPatientStandaard dossier = tab.Controls.OfType<FrmBSPatientStandaard>().Single();
            Assert.Equal("FrmBSPatientBehandelingen", dossier.GetType().Name);
            RichTextBox samenvatting = (RichTextBox)dossier.Controls.Find("RtbPatient", true)[0];
            // The summary fills after the dossier opens, so the test pumps messages for at most
            // 100 × 20 ms, about 2 seconds.
            for (int i = 0; i < 100 && samenvatting.Text == ""; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            // 1961 is the birth year of patient 40001.
            Assert.Contains("1961", samenvatting.Text);
        }

        [Fact]
        public void LookupListsFillFromTheirTables()
        {
            Form scherm = new Form();
            ZendatixUtil.ZendatixTextBox voorbeeld = new ZendatixUtil.ZendatixTextBox();
            scherm.Controls.Add(voorbeeld);
            McbClass.mcbCRMResultCreate(scherm, voorbeeld, new ToolTip());
            McbClass.mcbZKVGroepCreate(scherm, voorbeeld, new ToolTip());
            McbClass.mcbEmailCreate(scherm, voorbeeld, new ToolTip()); // every e-mail type
            Assert.Equal(Database.Lees("select count(*) from BS01CRMResultTypes").Rows[0][0].ToString(),
                ((DataTable)((ComboBox)scherm.Controls["mcbCRMResults"]).DataSource).Rows.Count.ToString());
            Assert.Equal(Database.Lees("select count(*) from BS01ZKVContractGroepen").Rows[0][0].ToString(),
                ((DataTable)((ComboBox)scherm.Controls["mcbZKVGroep"]).DataSource).Rows.Count.ToString());
            Assert.Equal(Database.Lees("select count(*) from BS01EMailOnderwerpen").Rows[0][0].ToString(),
                ((DataTable)((ComboBox)scherm.Controls["mcbEmail"]).DataSource).Rows.Count.ToString());
            // The lists take the example box's place, so it is expected to be hidden.
            Assert.False(voorbeeld.Visible);
        }

        [Fact]
        public void EveryLookupListReadsItsTablesWithoutSqlError()
        {
            // Notices of a list (e.g. on an empty table) are answered while the lists run.
            bool bezig = true;
            Action beantwoord = null;
            // Each answer registers the handler again, so every message box raised while bezig is
            // true is closed with OK, not just the first.
            beantwoord = () => Dialogen.Beantwoord<Form>(f => { f.DialogResult = DialogResult.OK; beantwoord(); }, f => bezig && f.GetType().Name == "MessageBoxForm");
            beantwoord();
            // Only errors stored after this number count. ifnull gives 0 when the table is empty.
            string laatste = Database.Lees("select ifnull(max(Foutmeldingnummer), 0) from BS01Foutmeldingen").Rows[0][0].ToString();
            List<string> fouten = new List<string>();
            foreach (MethodInfo lijst in typeof(McbClass).GetMethods(BindingFlags.Public | BindingFlags.Static).Where(m => m.Name.StartsWith("mcb")))
            {
                Form scherm = new ZendatixUtil.ZendatixForm();
                ZendatixUtil.ZendatixTextBox voorbeeld = new ZendatixUtil.ZendatixTextBox();
                scherm.Controls.Add(voorbeeld);
                // Builds arguments from parameter types in this order: form, text box, ToolTip,
                // empty DataTable, declared default, string, DateTime, bool, else 1. A parameter
                // typed Control matches the form first. Example: (Form, TextBox, ToolTip, string
                // VestigingString) gets (scherm, voorbeeld, new ToolTip(),
                // Program.VestigingString).
                object[] argumenten = lijst.GetParameters().Select(p => p.ParameterType.IsInstanceOfType(scherm) ? scherm : p.ParameterType.IsInstanceOfType(voorbeeld) ? voorbeeld
                    : p.ParameterType == typeof(ToolTip) ? new ToolTip() : p.ParameterType == typeof(DataTable) ? new DataTable() : p.HasDefaultValue ? p.DefaultValue
                    : p.ParameterType == typeof(string) ? (p.Name == "VestigingString" ? Program.VestigingString : "1")
                    : p.ParameterType == typeof(DateTime) ? DateTime.Today : p.ParameterType == typeof(bool) ? (object)true : 1).ToArray();
                try
                {
                    Task taak = lijst.Invoke(null, argumenten) as Task;
                    // Pumping messages lets an async list finish work that runs on the UI thread.
                    // GetResult then rethrows the task's exception unwrapped.
                    while (taak != null && !taak.IsCompleted)
                    {
                        Application.DoEvents();
                    }
                    taak?.GetAwaiter().GetResult();
                }
                catch (Exception fout)
                {
                    // An unknown table or column: from the data layer, or in a filter on what a list read
                    Exception oorzaak = fout is TargetInvocationException ? fout.InnerException : fout;
                    // MethodInfo.Invoke wraps a synchronous exception in
                    // TargetInvocationException. Only SQL and DataTable filter errors are
                    // collected; other exceptions are ignored.
                    if (oorzaak is MySqlConnector.MySqlException || oorzaak is EvaluateException)
                    {
                        fouten.Add(lijst.Name + ": " + oorzaak.Message);
                    }
                }
            }
            bezig = false;
            // and the errors the MySQL layer stored
            fouten.AddRange(Database.Lees("select Message from BS01Foutmeldingen where Module like 'ScriptaMySql%' and Foutmeldingnummer > " + laatste).Rows.Cast<DataRow>().Select(r => r[0].ToString()));
            Assert.True(fouten.Count == 0, string.Join("\r\n", fouten));
        }
    }
}
