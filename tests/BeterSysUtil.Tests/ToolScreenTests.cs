/*
 * Drives several WinForms screens and a GP merge routine against the test database, checking both
 * the controls and the rows they leave behind. The constructor resets and seeds keys 50500-50999
 * before each test, so every test starts from two GPs, one Zorgmail address book entry and two
 * patients who share a birth date and GP 50502. The screens finish their work asynchronously, so
 * tests poll with Wacht while pumping messages, call private handlers by reflection through Klik,
 * and capture message box text with Melding, which must register its answer before the job runs.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace BeterSysUtil.Tests
{
    /// <summary>
    /// The GP, last-30, CRM, import, care-production, replication, note and birth-date screens (key range 50500-50999).
    /// </summary>
    [Collection("db")]
    public class ToolScreenTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so this reset runs before every test;
        /// deleting first means rows left by an earlier run cannot clash with the fixed keys
        /// inserted below.
        /// </summary>
        public ToolScreenTests()
        {
            Database.Voer("delete from BSccHuisArtsen where HuisArtsNummer between 50500 and 50999");
            Database.Voer("delete from BSccHuisArtsenMerge where SubHuisartsNummer between 50500 and 50999");
            Database.Voer("delete from BSccZorgmailAdresboek where ID between 50500 and 50999");
            Database.Voer("delete from BS01Patient where PatientNummer between 50500 and 50999");
            Database.Voer("insert into BSccHuisArtsen (HuisArtsNummer, HuisArtsNaam, HuisArtsRoepNaam, HuisArtsPlaats, HuisArtsActief) values" +
                " (50501, 'Praktijk Hoofd', 'Hoofd', 'Ede', 1), (50502, 'Praktijk Sub', 'Sub', 'Ede', 1)");
            Database.Voer("insert into BSccZorgmailAdresboek (ID, DisplayName, Street, HouseNumber, PostalCode, Locality, TelephoneNumber, MailAddress) values" +
                " (50500, 'Zorgmail Ede', 'Markt', '5', '6711AA', 'Ede', '0318-123456', 'ede@zorgmail.test')");
            // Both patients point to GP 50502, which the merge tests move and the birth-date test
            // picks from.
            Database.Voer("insert into BS01Patient (PatientNummer, PatientNaam, PatientGeboorteDatum, PHuisNummer) values" +
                " (50500, 'Scherm, A.', '1950-05-05', 50502), (50501, 'Scherm, B.', '1950-05-05', 50502)");
        }

        private static string Rij(string sql) => Database.Lees(sql).Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray)).FirstOrDefault();

        /// <summary>Pumps messages until the condition holds (the screens' handlers are async void).</summary>
        private static void Wacht(Func<bool> klaar)
        {
            // Polls at most 300 times with a 20 ms sleep, about six seconds, pumping the message
            // loop each round so queued UI continuations can run; the Assert then fails the test
            // if the condition still does not hold.
            for (int i = 0; i < 300 && !klaar(); i++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
            Assert.True(klaar());
        }

        /// <summary>
        /// Pumps until the task completes before reading Result, since blocking on Result directly
        /// could deadlock if the task's continuation is posted back to this thread.
        /// </summary>
        private static T Wacht<T>(Task<T> taak) { Wacht(() => taak.IsCompleted); return taak.Result; }

        /// <summary>
        /// Invokes a non-public instance method by name; GetMethod returns null for an unknown
        /// name, so a misspelt handler surfaces as a NullReferenceException, and same-named
        /// overloads would throw AmbiguousMatchException.
        /// </summary>
        private static object Klik(object scherm, string handler, params object[] argumenten) =>
            scherm.GetType().GetMethod(handler, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(scherm, argumenten);

        /// <summary>The text of the message box the job shows (answered with OK).</summary>
        private static string Melding(Action job)
        {
            // Null means no box has been seen yet; Wacht below keeps pumping until the hook has
            // stored the text.
            string tekst = null;
            // The hook is registered before the job runs so the box can be answered as soon as it
            // opens: it reads the private msgbox_text field and closes the form with OK, and the
            // second lambda limits it to forms of type MessageBoxForm.
            Dialogen.Beantwoord<Form>(f => { tekst = (string)f.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(f); f.DialogResult = DialogResult.OK; },
                f => f.GetType().Name == "MessageBoxForm");
            job();
            Wacht(() => tekst != null);
            return tekst;
        }

        /// <summary>
        /// Exposes the Zorgmail screen's grid and handlers and fills its two public tables before
        /// the screen loads: the seeded address 50500 and the two seeded GPs in number order.
        /// </summary>
        class Zorgmail : FrmZorgmailAdressenInvoer
        {
            public Zorgmail()
            {
                pubdtZorgmailAdres = Database.Lees("select * from BSccZorgmailAdresboek where ID = 50500");
                pubdtHuisartsen = Database.Lees("select * from BSccHuisArtsen where HuisArtsNummer between 50500 and 50999 order by HuisArtsNummer");
            }
            public DataGridView Grid => dgvSelect;
            /// <summary>
            /// Simulates a cell click by calling the handler directly, with the column index looked
            /// up by name.
            /// </summary>
            public void Klik(int rij, string kolom) => dgvSelect_CellClick(dgvSelect, new DataGridViewCellEventArgs(dgvSelect.Columns[kolom].Index, rij));
            public void Toevoegen() => Nieuw();
        }

        [Fact]
        public void ZorgmailAddressGoesToTheChosenGp()
        {
            Zorgmail scherm = new Zorgmail();
            scherm.Show();
            // Row 1 is GP 50502 because the GP table is ordered by number; waiting for its cell
            // value ensures binding has finished.
            Wacht(() => scherm.Grid.Rows.Count == 2 && scherm.Grid.Rows[1].Cells["HuisArtsNummer"].Value != null);
            Assert.Contains("Zorgmail Ede", scherm.Controls["tbZorgmailAdres"].Text);
            // Choosing row 1 links address 50500 to GP 50502; the expected row holds the address
            // ID, the mail address and the street copied into the GP's address.
            scherm.Klik(1, "knKies");
            Wacht(() => Rij("select HuisArtsZorgmailID, HuisArtsZorgmailAdres, HuisArtsAdres from BSccHuisArtsen where HuisArtsNummer = 50502") == "50500|ede@zorgmail.test|Markt");
            Assert.True(scherm.IsDisposed || !scherm.Visible);
        }

        [Fact]
        public void ZorgmailAddressBecomesANewGpWithTheNextNumber()
        {
            // With the counter at 50509 the new GP gets 50510, inside the range the constructor
            // cleans.
            Database.Voer("update BS01SysteemTabel set nWaarde = 50509 where Omschrijving = 'HuisArts volgnummer'");
            new Zorgmail().Toevoegen();
            Wacht(() => Rij("select HuisArtsNaam, HuisArtsPlaats, HuisArtsZorgmailID from BSccHuisArtsen where HuisArtsNummer = 50510") == "Zorgmail Ede|Ede|50500");
        }

        [Fact]
        public void GpMergeMovesThePatientsToTheKeptGp()
        {
            // Judging by the asserted merge row, 50501 is kept and 50502 is merged away: both
            // patients move to 50501, 50502 is deleted and a merge row records the mapping.
            Assert.True(Wacht(clHuisarts.HuisartsMerge(50501, 50502)));
            // group_concat of distinct values yields a single number only when both patients share
            // one GP.
            Assert.Equal("50501", Rij("select group_concat(distinct PHuisNummer) from BS01Patient where PatientNummer between 50500 and 50501"));
            Assert.Null(Rij("select * from BSccHuisArtsen where HuisArtsNummer = 50502"));
            Assert.Equal("50502|50501", Rij("select SubHuisartsNummer, HoofdHuisartsNummer from BSccHuisArtsenMerge where SubHuisartsNummer = 50502"));
        }

        [Fact]
        public void GpMergeWithAnUnknownGpChangesNothing()
        {
            // Nullable so Assert.False also fails if the merge never returned a value.
            bool? gelukt = null;
            // 50599 is not seeded, so the merge shows the message and returns false; the Wacht
            // inside the job collects that result while Melding answers the box.
            Assert.Contains("Subhuisartsnummer bestaat niet", Melding(() => gelukt = Wacht(clHuisarts.HuisartsMerge(50501, 50599))));
            Assert.False(gelukt);
            // The patients still point to 50502, so nothing was moved.
            Assert.Equal("50502", Rij("select group_concat(distinct PHuisNummer) from BS01Patient where PatientNummer between 50500 and 50501"));
        }

        class Laatste30 : FrmBSLaatste30
        {
            public DataGridView Grid => dgvSelect;
            public void Vul() => Wacht(() => VulDGVAsync().IsCompleted);
        }

        [Fact]
        public void LastThirtyRowsWithTheCallersColumns()
        {
            // Adds 35 patients, 50510-50544, so more than 30 rows exist and the limit of 30 is
            // visible.
            for (int i = 50510; i < 50545; i++) Database.Voer("insert into BS01Patient (PatientNummer, PatientNaam) values (" + i + ", 'Laatste')");
            // Table, key field and the shown columns with headers and widths are set before Show;
            // the expected visible headers follow the order of the pubVulVeldenTonen calls.
            Laatste30 scherm = new Laatste30 { pubNaamDatatable = "Patient", pubKeyVeld = "PatientNummer" };
            scherm.pubVulVeldenTonen("PatientNummer", "Nummer", 8);
            scherm.pubVulVeldenTonen("PatientNaam", "Naam", 20);
            scherm.Show();
            scherm.Vul();
            Assert.Equal(new[] { "Nummer", "Naam" }, scherm.Grid.Columns.Cast<DataGridViewColumn>().Where(k => k.Visible).Select(k => k.HeaderText));
            DataTable rijen = (DataTable)scherm.Grid.DataSource;
            Assert.Equal(30, rijen.Rows.Count);
            // The first row holds the highest patient number in the table, so rows come highest
            // key first.
            Assert.Equal(Rij("select max(PatientNummer) from BS01Patient"), rijen.Rows[0]["PatientNummer"].ToString());
            scherm.Close();
        }

        [Fact]
        public void CrmResultAndOwnerAreSavedAndTheNextTrajectShows()
        {
            // Clears every traject with result 0, not only the test range, so the two seeded
            // trajects are the only open ones the screen can show.
            Database.Voer("delete from BS02CRMTraject where CRMTraject between 50500 and 50999 or CRMTrajectResult = 0");
            Database.Voer("insert into BS02CRMTraject (CRMTraject, CRMTrajectSoort, RelatieNummer, CRMTrajectResult, TrajectAantekening) values" +
                " (50500, 1, 50500, 0, 'Eerste'), (50501, 2, 50501, 0, 'Tweede')");
            FrmBSCRMTrajectResult0 scherm = new FrmBSCRMTrajectResult0();
            scherm.Show();
            Wacht(() => scherm.Controls["tbCRMTraject"].Text == "50500");
            Assert.Equal("Eerste", scherm.Controls["tbTrajectAantekening"].Text);
            // Saving without a chosen result only shows this prompt.
            Assert.Contains("Geef nog een resultaat", Melding(() => Klik(scherm, "knBewaar_Click", scherm, EventArgs.Empty)));
            ComboBox resultaat = (ComboBox)scherm.Controls["mcbCRMResults"];
            // An owner with an apostrophe must come through the save unchanged, as the row check
            // below confirms.
            resultaat.SelectedValue = 52;
            scherm.Controls["tbTrajectGebruikerEigenaar"].Text = "O'Brien";
            Klik(scherm, "knBewaar_Click", scherm, EventArgs.Empty);
            Wacht(() => Rij("select CRMTrajectResult, TrajectGebruikerEigenaar from BS02CRMTraject where CRMTraject = 50500") == "52|O'Brien");
            // After a save the next open traject, 50501, loads and the result combo is cleared.
            Assert.Equal("50501", scherm.Controls["tbCRMTraject"].Text);
            Assert.Equal(-1, resultaat.SelectedIndex);
            scherm.Close();
        }

        [Fact]
        public void DiagnosisCombinationImportInsertsUpdatesAndLogs()
        {
            Database.Voer("delete from BSccDiagnoseCombinatieTabel where SpecialismeCode = 'T505'");
            Database.Voer("insert into BSccDiagnoseCombinatieTabel (DiagnoseCombinatieNummer, SpecialismeCode, Diagnose_DBC1, Diagnose_DBC2, Indicatie) values (50500, 'T505', 'A1', 'B1', 0)");
            string bestand = Path.Combine(Path.GetTempPath(), "diagnosecombinatie-50500.csv");
            // Removes earlier log rows for this file path so the check below finds only this run's
            // row.
            Database.Voer("delete from BSccDiagnoseCombinatieTabelInlees where DiagnoseCombinatieInleesBestand = '" + bestand + "'");
            // the third line lacks its last fields: no end date, mutation 0
            File.WriteAllLines(bestand, new[] { "Specialisme code;Diagnose_DBC1;Diagnose_DBC2;IngangsDatum;EindDatum;Mutatie;Indicatie",
                "T505;A1;B1;20240101;20241231;2;1", "T505;A2;B2;20240301" });
            FrmBSInleesDiagnoseCombinatieTabel scherm = new FrmBSInleesDiagnoseCombinatieTabel();
            scherm.Show();
            Control pad = scherm.Controls["tbFormulierNaam"];
            // A path that does not exist first yields the not-found message.
            pad.Text = bestand + ".weg";
            Assert.Contains("niet gevonden", Melding(() => Klik(scherm, "knInlees_Click", scherm, EventArgs.Empty)));
            pad.Text = bestand;
            Klik(scherm, "knInlees_Click", scherm, EventArgs.Empty);
            // The log counts two lines read and one new: the header is not counted, A1/B1 updates
            // row 50500 and A2/B2 is inserted.
            Wacht(() => Rij("select DiagnoseCombinatieInleesRegels, DiagnoseCombinatieInleesRegelsNieuw from BSccDiagnoseCombinatieTabelInlees where DiagnoseCombinatieInleesBestand = '" + bestand + "'") == "2|1");
            // The existing row keeps its number 50500 and takes the yyyyMMdd dates, mutation and
            // indication from the file.
            Assert.Equal("50500|2024-01-01|2024-12-31|2|1", Rij("select DiagnoseCombinatieNummer, date_format(IngangsDatum, '%Y-%m-%d'), date_format(EindDatum, '%Y-%m-%d'), Mutatie, Indicatie from BSccDiagnoseCombinatieTabel where Diagnose_DBC1 = 'A1' and SpecialismeCode = 'T505'"));
            // EindDatum is selected without formatting so its null appears as an empty field
            // between the pipes.
            Assert.Equal("2024-03-01||0|0", Rij("select date_format(IngangsDatum, '%Y-%m-%d'), EindDatum, Mutatie, Indicatie from BSccDiagnoseCombinatieTabel where Diagnose_DBC1 = 'A2' and SpecialismeCode = 'T505'"));
            scherm.Close();
        }

        [Fact]
        public void CareProductionOpensWithItsContractGroups()
        {
            FrmBSZorgProductie scherm = new FrmBSZorgProductie();
            scherm.Show();
            ComboBox groepen = (ComboBox)scherm.Controls["mcbZKVGroep"];
            // The combo holds one item per contract group row and starts with nothing selected,
            // while the branch field starts at 1.
            Assert.Equal(Rij("select count(*) from BS01ZKVContractGroepen"), groepen.Items.Count.ToString());
            Assert.True(groepen.Items.Count > 0);
            Assert.Equal(-1, groepen.SelectedIndex);
            Assert.Equal("1", scherm.Controls["tbVestiging"].Text);
            scherm.Close();
        }

        [Fact]
        public void ReplicationMenusTellTheyAreOutOfUse()
        {
            FrmBSReplicatieStatus scherm = new FrmBSReplicatieStatus();
            MenuStrip menu = scherm.Controls.OfType<MenuStrip>().Single();
            // Searches top-level items and their direct drop-down items by name; the menu is used
            // before Show.
            Func<string, ToolStripMenuItem> item = naam => menu.Items.Cast<ToolStripMenuItem>().SelectMany(m => m.DropDownItems.Cast<ToolStripItem>().Append(m)).OfType<ToolStripMenuItem>().First(m => m.Name == naam);
            // Both of these items only show a message.
            Assert.Equal("Replicatiestatus buiten gebruik", Melding(() => item("hetznerToolStripMenuItem").PerformClick()));
            Assert.Equal("Deze functionaliteit is ongedaan gemaakt", Melding(() => item("skipHetznerToolStripMenuItem").PerformClick()));
            scherm.Show();
            // The close item disposes the form.
            item("afsluitenToolStripMenuItem").PerformClick();
            Assert.True(scherm.IsDisposed);
        }

        [Fact]
        public void NoteGoesInFrontOfTheHistoryWithUserAndDate()
        {
            // History and maximum length are set before Show so the save checks use them.
            FrmBSAantekeningAlgemeen scherm = new FrmBSAantekeningAlgemeen { pubAantekeningHistorie = "Oud(x, 01-01-2020 10:00)", pubLengteAantekening = 10 };
            scherm.Show();
            Control tekst = scherm.Controls.Find("tbAantekening", true)[0];
            Assert.Contains("Geen Aantekening ingevuld", Melding(() => Klik(scherm, "knBewaar_Click", scherm, EventArgs.Empty)));
            tekst.Text = "veel te lang";
            // "veel te lang" has 12 characters, over the limit of 10, so it is rejected and the
            // history stays unchanged.
            Assert.Contains("Maximale lengte Aantekening is 10", Melding(() => Klik(scherm, "knBewaar_Click", scherm, EventArgs.Empty)));
            Assert.Equal("Oud(x, 01-01-2020 10:00)", scherm.pubAantekeningHistorie);
            tekst.Text = "Gebeld";
            Klik(scherm, "knBewaar_Click", scherm, EventArgs.Empty);
            // The saved note is the text, then '(' with the user, the date as dd-MM-yyyy and a
            // time, then ')' and a line break before the old history.
            Assert.StartsWith("Gebeld(" + Program.Gebruiker + ", " + DateTime.Today.ToString("dd-MM-yyyy") + " ", scherm.pubAantekeningHistorie);
            Assert.EndsWith(")\r\nOud(x, 01-01-2020 10:00)", scherm.pubAantekeningHistorie);
            Assert.Equal("Gebeld", scherm.pubAantekening);
        }

        [Fact]
        public void DoubleClickPicksThePatientWithTheSameBirthDate()
        {
            // dt1 is filled before Show so the grid binds the two seeded patients.
            FrmBSPatientGeboortedatum scherm = new FrmBSPatientGeboortedatum { dt1 = Database.Lees("select PatientNummer, PatientNaam from BS01Patient where PatientNummer between 50500 and 50501 order by PatientNummer") };
            scherm.Show();
            DataGridView grid = (DataGridView)scherm.Controls["dgvPatienten"];
            Wacht(() => grid.Rows.Count == 2 && grid.Rows[1].Cells["PatientNummer"].Value != null);
            // Double-clicking row 1 picks patient 50501, stored both on the form and in
            // Program.TempPatient.
            Klik(scherm, "dgvPatienten_CellDoubleClick", grid, new DataGridViewCellEventArgs(0, 1));
            Assert.Equal(50501, scherm.PatientNummer);
            Assert.Equal(50501, Program.TempPatient);
        }
    }
}
