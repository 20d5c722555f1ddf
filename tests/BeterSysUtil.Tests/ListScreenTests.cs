/*
 * Drives the list and maintenance screens as a user would. Screens are shown on their own or on a
 * tab of the container form. The tests pump messages while grids and fields load, call the forms'
 * private click handlers by reflection, and then check the database. Any modal dialog a handler
 * opens is answered by a Dialogen call queued before the click, because the handler does not
 * return until the dialog closes. Each test first clears its key range 500-549 or its scr1 rows.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace BeterSysUtil.Tests
{
    /// <summary>
    /// The list and maintenance screens: question types, non-response types, permission conversion,
    /// payment service providers. Keys 500-549.
    /// </summary>
    [Collection("db")]
    public class ListScreenTests
    {
        public ListScreenTests()
        {
            // The admin user's LaasteMededeling is raised before Login, so the login reads the new
            // value.
            Database.Voer("update BSccGebruikers set LaasteMededeling = 999999 where GebruikersNaam = 'beheer'");
            Database.Login();
            // Forms left open by earlier tests are closed. ToList takes a copy first because Close
            // removes forms from OpenForms during the loop.
            foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
            {
                open.Close();
            }
        }

        /// <summary>
        /// Polls for up to 300 × 20 ms = 6 s. DoEvents lets the forms' loads and timers run in
        /// between. The final check is returned, so false means it timed out.
        /// </summary>
        private static bool Wacht(Func<bool> klaar)
        {
            for (int i = 0; i < 300 && !klaar(); i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            return klaar();
        }

        private static T Veld<T>(Control scherm, string naam) where T : Control
        {
            // Searches child controls recursively and takes the first match; an absent name
            // throws.
            return (T)scherm.Controls.Find(naam, true)[0];
        }

        private static void Klik(Form scherm, string handler, params object[] argumenten)
        {
            MethodInfo m = null;
            // Each level is searched with DeclaredOnly, so the loop climbs through the base types
            // until it finds the class that declares the handler.
            for (Type t = scherm.GetType(); m == null; t = t.BaseType)
            {
                m = t.GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            }
            m.Invoke(scherm, argumenten);
        }

        private static void KlikRij(Form select, string kolom, string sleutelKolom, object sleutel)
        {
            DataGridView grid = Veld<DataGridView>(select, "dgvSelect");
            // Finds the row whose key cell matches, then raises CellClick on the button column
            // named by kolom, as a click in the grid would.
            int rij = grid.Rows.Cast<DataGridViewRow>().First(r => r.Cells[sleutelKolom].Value?.ToString() == sleutel.ToString()).Index;
            Klik(select, "dgvSelect_CellClick", grid, new DataGridViewCellEventArgs(grid.Columns[kolom].Index, rij));
        }

        private static bool InGrid(Form select, string kolom, object waarde)
        {
            // Values are compared as strings, so an int key matches, and empty cells are skipped
            // through ?.
            return Veld<DataGridView>(select, "dgvSelect").Rows.Cast<DataGridViewRow>().Any(r => r.Cells[kolom].Value?.ToString() == waarde.ToString());
        }

        private static TabControl Container()
        {
            // The container's tabControl1 is where screens opened with OpenScherm or
            // FormulierOpTabblad land, so tests can check the selected tab.
            new BeterSys.FrmBSContainer().Show();
            return (TabControl)Application.OpenForms["FrmBSContainer"].Controls["tabControl1"];
        }

        private static string Waarde(string sql)
        {
            DataTable dt = Database.Lees(sql);
            // A missing row returns null, which tests tell apart from an empty value.
            return dt.Rows.Count == 0 ? null : dt.Rows[0][0].ToString();
        }

        [Fact]
        public void QuestionTypesListActiveOnlyOrAll()
        {
            Database.Voer("delete from BSccQuestionTypes where QuestionType between 500 and 549");
            Database.Voer("insert into BSccQuestionTypes (QuestionType, QuestionTypeDescription, QuestionTypeActive) values (500, 'scr1 actief', 1), (501, 'scr1 oud', 0)");
            FrmBSQuestionTypeSelect select = new FrmBSQuestionTypeSelect();
            select.Show();
            // By default only active types are listed: 500 appears and the inactive 501 does not.
            Assert.True(Wacht(() => InGrid(select, "QuestionType", 500)));
            Assert.False(InGrid(select, "QuestionType", 501));
            // Switching to rbAlle reloads the grid with inactive types too.
            Veld<RadioButton>(select, "rbAlle").Checked = true;
            Assert.True(Wacht(() => InGrid(select, "QuestionType", 501)));
            select.Close();
        }

        [Fact]
        public void QuestionTypeEditLoadsSavesAndLogs()
        {
            Database.Voer("delete from BSccQuestionTypes where QuestionType between 500 and 549");
            Database.Voer("insert into BSccQuestionTypes (QuestionType, QuestionTypeDescription, QuestionTypeActive, LogAantekening) values (502, 'scr1 oud', 1, 'eerder')");
            TabControl tabs = Container();
            // OpenScherm places the list on a tab of the container.
            FrmBSQuestionTypeSelect select = (FrmBSQuestionTypeSelect)BeterSys.Program.OpenScherm("FrmBSQuestionTypeSelect");
            Assert.True(Wacht(() => InGrid(select, "QuestionType", 502)));
            // Editing shows a message box first, so its answer is queued before the click.
            Dialogen.BeantwoordMelding(DialogResult.OK);
            KlikRij(select, "knBewerk", "QuestionType", 502);
            FrmBSQuestionTypeMaint maint = null;
            // The wait covers both the form opening and its fields loading, since the description
            // fills in later.
            Assert.True(Wacht(() => (maint = Application.OpenForms.OfType<FrmBSQuestionTypeMaint>().FirstOrDefault()) != null && Veld<TextBox>(maint, "tbQuestionTypeDescription").Text == "scr1 oud"));
            Assert.Equal("502", Veld<TextBox>(maint, "tbScriptaKeyValue").Text);
            Veld<TextBox>(maint, "tbQuestionTypeDescription").Text = "scr1 nieuw";
            Veld<CheckBox>(maint, "cbQuestionTypeActive").Checked = false;
            Klik(maint, "knSave_Click", maint, EventArgs.Empty);
            Assert.True(Wacht(() => Waarde("select QuestionTypeDescription from BSccQuestionTypes where QuestionType = 502") == "scr1 nieuw"));
            DataRow rij = Database.Lees("select * from BSccQuestionTypes where QuestionType = 502").Rows[0];
            Assert.False(Convert.ToBoolean(rij["QuestionTypeActive"]));
            Assert.Equal("beheer", rij["QuestionTypeUser"]);
            Assert.Equal(DateTime.Today, Convert.ToDateTime(rij["QuestionTypeDate"]).Date);
            // Saving records the user and date and prepends a log entry. The old log text stays at
            // the end.
            Assert.Contains("beheer, False, scr1 nieuw", rij["LogAantekening"].ToString());
            Assert.EndsWith("eerder", rij["LogAantekening"].ToString());
            // Closed, the list is back on the selected tab and reloaded: the type is now inactive and drops out of it.
            Assert.True(Wacht(() => maint.IsDisposed && select.Visible && !InGrid(select, "QuestionType", 502)));
            Assert.Same(select, tabs.SelectedTab.Controls["FrmBSQuestionTypeSelect"]);
        }

        [Fact]
        public void NewQuestionTypeRefusesAnExistingNumberAndInsertsANewOne()
        {
            Database.Voer("delete from BSccQuestionTypes where QuestionType between 500 and 549");
            Database.Voer("insert into BSccQuestionTypes (QuestionType, QuestionTypeDescription, QuestionTypeActive) values (503, 'scr1 bestaat', 1)");
            FrmBSQuestionTypeSelect select = new FrmBSQuestionTypeSelect();
            select.Show();
            // The number prompt is told apart from other forms by its label text.
            Func<Form, bool> vraag = f => f.Controls.OfType<Label>().Any(l => l.Text.Contains("nieuwe vraagtype"));
            // Each call queues one answer: the number goes into the prompt's first TextBox, and
            // the prompt is closed with OK.
            Action<string> antwoord = nummer => Dialogen.Beantwoord<Form>(f => { f.Controls.OfType<TextBox>().First().Text = nummer; f.DialogResult = DialogResult.OK; }, vraag);

            antwoord("503");
            Form beantwoord = null;
            // 503 already exists, so a message box opens instead of the maintenance form. This
            // answer takes whichever of the two opens, records it and closes it, and both answers
            // are queued before the click because the dialogs are modal.
            Dialogen.Beantwoord<Form>(f => { beantwoord = f; f.Close(); }, f => f is FrmBSQuestionTypeMaint || f.GetType().Name == "MessageBoxForm");
            Klik(select, "knScriptaNieuw_Click", select, EventArgs.Empty);
            Assert.Equal("MessageBoxForm", beantwoord.GetType().Name);
            Assert.Equal("scr1 bestaat", Waarde("select QuestionTypeDescription from BSccQuestionTypes where QuestionType = 503"));

            antwoord("504");
            // For the new number 504 the maintenance form opens modal with the key filled in. It
            // is filled and saved inside its own message loop.
            Dialogen.Beantwoord<FrmBSQuestionTypeMaint>(maint =>
            {
                Veld<TextBox>(maint, "tbQuestionTypeDescription").Text = "scr1 nieuw type";
                Klik(maint, "knSave_Click", maint, EventArgs.Empty);
            }, maint => Veld<TextBox>(maint, "tbScriptaKeyValue").Text == "504");
            Klik(select, "knScriptaNieuw_Click", select, EventArgs.Empty);
            Assert.Equal("scr1 nieuw type", Waarde("select QuestionTypeDescription from BSccQuestionTypes where QuestionType = 504"));
            // the new type keeps the screen's default Actief and shows in the list of active types
            Assert.Equal("1", Waarde("select QuestionTypeActive + 0 from BSccQuestionTypes where QuestionType = 504"));
            // The list is not reloaded by itself, so the refresh handler runs before the new type
            // can appear.
            Klik(select, "knScriptaVervers_Click", select, EventArgs.Empty);
            Assert.True(Wacht(() => InGrid(select, "QuestionType", 504)));
            select.Close();
        }

        [Fact]
        public void NonResponseTypesListEditAndNew()
        {
            Database.Voer("delete from BS01QuestionNonResponseTypes where QuestionNonResponseType between 500 and 549 or QuestionNonResponseTypeCode like 'SCR1%'");
            Database.Voer("insert into BS01QuestionNonResponseTypes (QuestionNonResponseType, QuestionNonResponseTypeCode, QuestionNonResponseTypeDescription, QuestionNonResponseTypeActive, LogAantekening) values (500, 'SCR1A', 'scr1 oud', 1, 'scr1 eerder'), (501, 'SCR1B', 'scr1 uit', 0, null)");
            TabControl tabs = Container();
            FrmBSQuestionNonResponseSelect select = new FrmBSQuestionNonResponseSelect();
            // The list is placed on a container tab captioned "Non-Response", and the maintenance
            // form then opens on the selected tab.
            Formulieren.FormulierOpTabblad(select, "Non-Response", "msAlgemeen");
            Assert.True(Wacht(() => InGrid(select, "QuestionNonResponseType", 500)));
            Assert.False(InGrid(select, "QuestionNonResponseType", 501));

            KlikRij(select, "knBewerk", "QuestionNonResponseType", 500);
            FrmBSQuestionNonResponseMaint maint = tabs.SelectedTab.Controls.OfType<FrmBSQuestionNonResponseMaint>().Single();
            Assert.True(Wacht(() => Veld<TextBox>(maint, "tbQuestionNonResponseTypeDescription").Text == "scr1 oud"));
            Veld<TextBox>(maint, "tbQuestionNonResponseTypeNote").Text = "scr1 aantekening";
            Klik(maint, "knSave_Click", maint, EventArgs.Empty);
            Assert.True(Wacht(() => Waarde("select QuestionNonResponseTypeNote from BS01QuestionNonResponseTypes where QuestionNonResponseType = 500") == "scr1 aantekening"));
            // The new log entry ends with the code and the old description, then a CRLF, then the
            // earlier log text.
            Assert.EndsWith(", SCR1A, scr1 oud\r\nscr1 eerder", Waarde("select LogAantekening from BS01QuestionNonResponseTypes where QuestionNonResponseType = 500"));

            // The counter is read before the new record is made. The new record must take the next
            // value, nWaarde + 1.
            int volgende = Convert.ToInt32(Waarde("select nWaarde from BS01SysteemTabel where Omschrijving = 'QuestionNonResponseType'")) + 1;
            Klik(select, "knScriptaNieuw_Click", select, EventArgs.Empty);
            maint = tabs.SelectedTab.Controls.OfType<FrmBSQuestionNonResponseMaint>().Single();
            Veld<TextBox>(maint, "tbQuestionNonResponseTypeCode").Text = "SCR1C";
            Veld<TextBox>(maint, "tbQuestionNonResponseTypeDescription").Text = "scr1 nieuw";
            Klik(maint, "knSave_Click", maint, EventArgs.Empty);
            Assert.True(Wacht(() => Waarde("select QuestionNonResponseType from BS01QuestionNonResponseTypes where QuestionNonResponseTypeCode = 'SCR1C'") == volgende.ToString()));
        }

        [Fact]
        public void NonResponseSaveRefusesAnEmptyCodeOrDescription()
        {
            Database.Voer("delete from BS01QuestionNonResponseTypes where QuestionNonResponseTypeCode like 'SCR1%' or QuestionNonResponseTypeDescription like 'scr1%'");
            // With pubSelectform set to "none" the form runs on its own, without a list to return
            // to.
            FrmBSQuestionNonResponseMaint maint = new FrmBSQuestionNonResponseMaint { pubSelectform = "none" };
            maint.Show();
            Veld<TextBox>(maint, "tbQuestionNonResponseTypeDescription").Text = "scr1 zonder code";
            // Each refused save shows a notice, so one answer is queued before each click.
            Dialogen.BeantwoordMelding(DialogResult.OK);
            Klik(maint, "knSave_Click", maint, EventArgs.Empty);
            Veld<TextBox>(maint, "tbQuestionNonResponseTypeDescription").Text = "";
            Veld<TextBox>(maint, "tbQuestionNonResponseTypeCode").Text = "SCR1D";
            Dialogen.BeantwoordMelding(DialogResult.OK);
            Klik(maint, "knSave_Click", maint, EventArgs.Empty);
            // Neither a missing code nor a missing description let a row through, and the key
            // field stays empty.
            Assert.Equal("0", Waarde("select count(*) from BS01QuestionNonResponseTypes where QuestionNonResponseTypeCode like 'SCR1%' or QuestionNonResponseTypeDescription like 'scr1%'"));
            Assert.Equal("", Veld<TextBox>(maint, "tbScriptaKeyValue").Text);
            maint.Close();
        }

        [Fact]
        public void PermissionConversionGrantsFlaggedUsersAndTogglesCodeAndDeleted()
        {
            // Rows are removed in this order, the user permissions and conversion rows before the
            // permission itself.
            Database.Voer("delete from BSccGebruikerBevoegdheden where BevoegdheidNummer = 500");
            Database.Voer("delete from BSccBevoegdhedenConversie where BevoegdheidNummer = 500");
            Database.Voer("delete from BSccBevoegdheden where BevoegdheidNummer = 500");
            Database.Voer("delete from BSccGebruikers where Gebruikersnaam like 'scr1%'");
            Database.Voer("insert into BSccBevoegdheden (BevoegdheidNummer, CategorieNummer, BevoegdheidCode) values (500, 1, 'SCR1')");
            // Only scr1a has AuthPatientDossier set, so only scr1a should receive the permission.
            Database.Voer("insert into BSccGebruikers (Gebruikersnaam, AuthPatientDossier, Actief) values ('scr1a', 1, 1), ('scr1b', 0, 1)");
            TabControl tabs = Container();
            FrmBSBevoegdhedenConversieSelect select = new FrmBSBevoegdhedenConversieSelect();
            Formulieren.FormulierOpTabblad(select, "BEV CONV", "msAlgemeen");
            Assert.True(Wacht(() => InGrid(select, "BevoegdheidNummer", 500)));

            KlikRij(select, "knAanmaak", "BevoegdheidNummer", 500);
            FrmBSBevoegdhedenConversieMaint maint = tabs.SelectedTab.Controls.OfType<FrmBSBevoegdhedenConversieMaint>().Single();
            Assert.True(Wacht(() => Veld<TextBox>(maint, "tbBevoegdheidCode").Text == "SCR1"));
            Veld<TextBox>(maint, "tbBevoegdheidGebruikerVeld").Text = "AuthPatientDossier";
            // Saving with a user field grants the permission to each user whose field is set, as
            // the two checks below show.
            Klik(maint, "knSave_Click", maint, EventArgs.Empty);
            Assert.True(Wacht(() => Waarde("select BevoegdheidGebruikerVeld from BSccBevoegdhedenConversie where BevoegdheidNummer = 500") == "AuthPatientDossier"));
            Assert.NotNull(Waarde("select GebruikersNaam from BSccGebruikerBevoegdheden where BevoegdheidNummer = 500 and GebruikersNaam = 'scr1a'"));
            Assert.Null(Waarde("select GebruikersNaam from BSccGebruikerBevoegdheden where BevoegdheidNummer = 500 and GebruikersNaam = 'scr1b'"));

            Assert.True(Wacht(() => select.Visible && InGrid(select, "BevoegdheidGebruikerVeld", "AuthPatientDossier")));
            // knVerwijderd sets AuthVeldVerwijderd to True for this row.
            KlikRij(select, "knVerwijderd", "BevoegdheidNummer", 500);
            Assert.True(Wacht(() => Waarde("select AuthVeldVerwijderd from BSccBevoegdhedenConversie where BevoegdheidNummer = 500") == "True"));
            // knCode asks for a VersieNummer, answered here with 7, which ends up in
            // AuthVeldNietInCode.
            Dialogen.Beantwoord<Form>(f => { f.Controls.OfType<TextBox>().First().Text = "7"; f.DialogResult = DialogResult.OK; }, f => f.Controls.OfType<Label>().Any(l => l.Text.Contains("VersieNummer")));
            KlikRij(select, "knCode", "BevoegdheidNummer", 500);
            Assert.True(Wacht(() => Waarde("select AuthVeldNietInCode from BSccBevoegdhedenConversie where BevoegdheidNummer = 500") == "7"));
        }

        [Fact]
        public void PaymentProvidersListEditAndNew()
        {
            Database.Voer("delete from BSccPaymentServiceProviders where PSPNummer between 500 and 549 or PSPNaam like 'scr1%'");
            Database.Voer("insert into BSccPaymentServiceProviders (PSPNummer, PSPNaam, PSPURL, PSPActief) values (500, 'scr1 oud', 'http://127.0.0.1/oud', 1)");
            FrmBSBiDealPSPSelect select = new FrmBSBiDealPSPSelect();
            select.Show();
            Assert.True(Wacht(() => InGrid(select, "PSPNummer", 500)));

            KlikRij(select, "knBewerk", "PSPNummer", 500);
            FrmBSBiDealPSPMaint maint = Application.OpenForms.OfType<FrmBSBiDealPSPMaint>().Single();
            Assert.True(Wacht(() => Veld<TextBox>(maint, "tbPSPNaam").Text == "scr1 oud"));
            Veld<TextBox>(maint, "tbPSPURL").Text = "http://127.0.0.1/nieuw";
            // The costs are typed with a decimal comma, and 0,35 is stored as 0.35.
            Veld<TextBox>(maint, "tbPSPTransactieKosten").Text = "0,35";
            Klik(maint, "knSave_Click", maint, EventArgs.Empty);
            Assert.True(Wacht(() => Waarde("select PSPURL from BSccPaymentServiceProviders where PSPNummer = 500") == "http://127.0.0.1/nieuw"));
            Assert.Equal(0.35m, Convert.ToDecimal(Database.Lees("select PSPTransactieKosten from BSccPaymentServiceProviders where PSPNummer = 500").Rows[0][0]));
            // The edit form closes after saving. Waiting for that lets Single below find only the
            // new form.
            Assert.True(Wacht(() => maint.IsDisposed));

            Klik(select, "knScriptaNieuw_Click", select, EventArgs.Empty);
            maint = Application.OpenForms.OfType<FrmBSBiDealPSPMaint>().Single();
            Veld<TextBox>(maint, "tbPSPNaam").Text = "scr1 nieuw";
            Klik(maint, "knSave_Click", maint, EventArgs.Empty);
            Assert.True(Wacht(() => Waarde("select count(*) from BSccPaymentServiceProviders where PSPNaam = 'scr1 nieuw'") == "1"));
            // The new provider is added as exactly one row, and 500 is still there alongside it.
            Assert.Equal("1", Waarde("select count(*) from BSccPaymentServiceProviders where PSPNummer = 500"));
            select.Close();
        }
    }
}
