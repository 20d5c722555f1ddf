/*
 * Integration tests for the patient helpers, run in the shared "db" xUnit collection:
 * mobile-number lookup, e-mail cleanup, patient loading and age, insurer lookup and recording,
 * master-data loading, the sub-trajectory insurer calculation, user permissions, the DataTabellen
 * lookups and counters, and the reflection utilities. xUnit builds a new instance for every test,
 * so the constructor runs before each one. It deletes all rows keyed 14000-14999 in the patient,
 * address, insurance, sub-trajectory and customer tables. It then inserts three patients with
 * known birth dates, e-mails, phone numbers and insurance periods, so each test starts from the
 * same data whatever earlier runs left. Results are read back through Database.Lees.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace BeterSysUtil.Tests
{
    [Collection("db")]
    public class PatientHelperTests
    {
        public PatientHelperTests()
        {
            foreach (string tabel in new[] { "Patient", "PatientAdres", "PatientZKV", "ZorgSubTrajecten" })
                Database.Voer("delete from BS01" + tabel + " where PatientNummer between 14000 and 14999");
            Database.Voer("delete from BS01CRMCustomers where CustomerNumber between 14000 and 14999");
            // Patient 14001 has a padded e-mail, a landline in Telefoon1 and the mobile in
            // Telefoon3. Patient 14002 has '=' in place of '@' and a five-character number in
            // Telefoon1. Patient 14003 has no e-mail and, because tel1 is empty, no address row at
            // all.
            Patient(14001, "2000-06-15", " een@patient.test ", "020-1234567", "0612345678");
            Patient(14002, "1970-01-01", "twee=patient.test", "06123", "+31687654321");
            Patient(14003, "1980-01-01", "", "", "");
            // A second, ended address (2010-2019) for patient 14001 holds a mobile number in
            // Telefoon1. The GSM test shows it is ignored, because only the current address
            // counts.
            Database.Voer("insert into BS01PatientAdres (PAdrNummer, PatientNummer, PAdrDatumIngang, PAdrDatumEinde, PAdrTelefoon1) values (14009, 14001, '2010-01-01', '2019-12-31', '0699999999')");
            // Customer 14001 gets a '=' e-mail so the trim job's pass over the customer table can
            // be checked.
            Database.Voer("insert into BS01CRMCustomers (CustomerNumber, CustomerEmail) values (14001, 'klant=patient.test')");
            // Patient 14001 had insurer 1 until 2019-12-31, then insurer 2 from 2020 with no end.
            // Patient 14002 has two open-ended rows (insurers 1 and 2) that overlap from 2016.
            // Patient 14003 has one open row with insurer 1, which the write test later ends.
            Database.Voer("insert into BS01PatientZKV (PatZKVNummer, PatientNummer, ZKVNummer, PatZKVDatumIngang, PatZKVDatumEinde, PatZKVInschrijfnummer) values " +
                "(14001, 14001, 1, '2015-01-01', '2019-12-31', 'N1'), (14002, 14001, 2, '2020-01-01', null, 'Z1'), (14003, 14002, 1, '2015-01-01', null, 'N2'), " +
                "(14004, 14002, 2, '2016-01-01', null, 'Z2'), (14005, 14003, 1, '2018-01-01', null, 'N3')");
        }

        /// <summary>
        /// Inserts a patient with EmailIncorrect set to 1. Only when tel1 is non-empty does it add
        /// a current address from 2020-01-01, with PAdrNummer equal to the patient number and tel1
        /// and tel3 in Telefoon1 and Telefoon3.
        /// </summary>
        private static void Patient(int nummer, string geboren, string email, string tel1, string tel3)
        {
            Database.Voer("insert into BS01Patient (PatientNummer, PatientNaam, PatientGeboorteDatum, PatientEmail, EmailIncorrect) values (" + nummer + ", 'helpertest', '" + geboren + "', '" + email + "', 1)");
            if (tel1 != "")
                Database.Voer("insert into BS01PatientAdres (PAdrNummer, PatientNummer, PAdrDatumIngang, PAdrTelefoon1, PadrTelefoon3) values (" + nummer + ", " + nummer + ", '2020-01-01', '" + tel1 + "', '" + tel3 + "')");
        }

        /// <summary>
        /// Returns the first column of the first row; it throws if the query returns no rows.
        /// </summary>
        private static object Lees(string sql) => Database.Lees(sql).Rows[0][0];

        /// <summary>
        /// For 14001 the lookup picks Telefoon3's 0612345678, passing over the landline in
        /// Telefoon1 and the mobile on the ended address. Once Telefoon2 holds a mobile that one
        /// wins, so Telefoon2 is checked before Telefoon3.
        /// </summary>
        [Fact]
        public void SearchGsmFindsTheFirstMobileNumberOfTheCurrentAddress()
        {
            Assert.Equal("0612345678", clPatient.SearchGSM(14001));
            Database.Voer("update BS01PatientAdres set PAdrTelefoon2 = '0687654321' where PAdrNummer = 14001");
            Assert.Equal("0687654321", clPatient.SearchGSM(14001));
            // A patient without an address row gives an empty string, not null.
            Assert.Equal("", clPatient.SearchGSM(14003));
            // The five-character 06123 in Telefoon1 is passed over, and a number written with +31
            // still counts as mobile.
            Assert.Equal("+31687654321", clPatient.SearchGSM(14002));
        }

        [Fact]
        public async System.Threading.Tasks.Task PatientEmailTrimCleansTheAddresses()
        {
            // At least three changes are expected: the trimmed address of 14001, and '=' replaced
            // by '@' on patient 14002 and on customer 14001. A repaired address also has its
            // EmailIncorrect flag reset to 0.
            Assert.True(await clPatient.PatientEmailTrim() >= 3);
            Assert.Equal("een@patient.test", Lees("select PatientEmail from BS01Patient where PatientNummer = 14001"));
            Assert.Equal(0, Convert.ToInt32(Lees("select EmailIncorrect from BS01Patient where PatientNummer = 14001")));
            Assert.Equal("twee@patient.test", Lees("select PatientEmail from BS01Patient where PatientNummer = 14002"));
            Assert.Equal("klant@patient.test", Lees("select CustomerEmail from BS01CRMCustomers where CustomerNumber = 14001"));
        }

        [Fact]
        public void LeesPatientAndAge()
        {
            // Without pubPatientNummer, methLeesPatient returns false. With a number it returns
            // true even when the patient does not exist, and reports the miss in pubFoutMeldingen
            // instead.
            Assert.False(new clPatient { pubFormulierNaam = "test" }.methLeesPatient());
            clPatient bestaat = new clPatient { pubFormulierNaam = "test", pubPatientNummer = 14001 }, onbekend = new clPatient { pubFormulierNaam = "test", pubPatientNummer = 14999 };
            Assert.True(bestaat.methLeesPatient() && onbekend.methLeesPatient());
            Assert.Empty(bestaat.pubFoutMeldingen);
            Assert.Contains("14999 niet gevonden", onbekend.pubFoutMeldingen.Single());
            // For birth date 2000-06-15, on 2024-06-14 the birthday has not come yet, giving 23.
            // On 2024-06-15 itself the birthday counts, giving 24.
            Assert.Equal(23, clPatient.CalculateLeeftijd(14001, new DateTime(2024, 6, 14)));
            Assert.Equal(24, clPatient.CalculateLeeftijd(14001, new DateTime(2024, 6, 15)));
        }

        [Fact]
        public void ZoekPatientZkvFindsTheInsurerValidOnADate()
        {
            clPatientZKV zkv = new clPatientZKV();
            // 2018-05-01 falls in the ended period of insurer 1. 2021-05-01 falls in the open
            // period of insurer 2, and the lookup returns that insurer's name from the reference
            // table, polis number Z1 and start date with it.
            Assert.True(zkv.fncZoekPatientZKV(14001, new DateTime(2018, 5, 1)));
            Assert.Equal(1, zkv.pubZKVNummer);
            Assert.True(zkv.fncZoekPatientZKV(14001, new DateTime(2021, 5, 1)));
            Assert.Equal("Zorgverzekeraar Zuid", zkv.pubZKVRoepNaam);
            Assert.Equal("Z1", zkv.pubPolisNummer);
            Assert.Equal(new DateTime(2020, 1, 1), zkv.pubIngangsDatum);
            // A date before any period (2010) fails with a message. For 14002 both open rows match
            // 2020-01-01, and instead of choosing one the lookup fails, reporting a count of 2.
            Assert.False(zkv.fncZoekPatientZKV(14001, new DateTime(2010, 1, 1)));
            Assert.StartsWith("Geen ZKV records", zkv.pubZKVFoutmelding);
            Assert.False(zkv.fncZoekPatientZKV(14002, new DateTime(2020, 1, 1)));
            Assert.StartsWith("Totaal 2 regels", zkv.pubZKVFoutmelding);
        }

        [Fact]
        public void SchrijfPatientZkvRecordsANewInsurerAndEndsTheOld()
        {
            // Screen metadata for a test form, with PatZKVNummer as the key field and
            // PatZKVDatumIngang as the date field. It is deleted first, so a run that failed
            // before the final delete leaves no duplicates.
            Database.Voer("delete from BSccFormulierVelden where FormVeldFormulier = 'FrmPatZKVTest'");
            Database.Voer("insert into BSccFormulierVelden (FormVeldFormulier, FormVeldTabel, FormVeldTabelVeld, FormKeyVeld, FormDatumVeld, FormVeldNaam) values " +
                "('FrmPatZKVTest', 'PatientZKV', 'PatZKVNummer', 1, 0, ''), ('FrmPatZKVTest', 'PatientZKV', 'PatientNummer', 0, 0, ''), " +
                "('FrmPatZKVTest', 'PatientZKV', 'ZKVNummer', 0, 0, ''), ('FrmPatZKVTest', 'PatientZKV', 'PatZKVDatumIngang', 0, 1, '')");
            // The text boxes are named "tb" plus each table field. They hold an empty key (a new
            // row), patient 14003, insurer 2 and the start date as dd-MM-yyyy.
            Form scherm = new Form { Name = "FrmPatZKVTest" };
            foreach (string[] veld in new[] { new[] { "tbPatZKVNummer", "" }, new[] { "tbPatientNummer", "14003" }, new[] { "tbZKVNummer", "2" }, new[] { "tbPatZKVDatumIngang", "01-03-2024" } })
                scherm.Controls.Add(new TextBox { Name = veld[0], Text = veld[1] });
            clPatientZKV zkv = new clPatientZKV();
            // Writing insurer 2 for 14003 from 2024-03-01 must end the open row 14005 on that same
            // date and point the patient's PatZKVNummer at the new row.
            Assert.True(zkv.SchrijfPatientZKV("14003", "", new DateTime(2024, 3, 1), scherm).Result);
            // The patient's PatZKVNummer is set after the returned task completes. The test
            // therefore polls up to 50 times at 100 ms, five seconds in all, before asserting it.
            for (int i = 0; i < 50 && Convert.ToInt32(Lees("select ifnull(PatZKVNummer, 0) from BS01Patient where PatientNummer = 14003")) != zkv.pubPatZKVNummer; i++)
                System.Threading.Thread.Sleep(100);
            Assert.Equal(zkv.pubPatZKVNummer, Convert.ToInt32(Lees("select PatZKVNummer from BS01Patient where PatientNummer = 14003")));
            Assert.Equal(new DateTime(2024, 3, 1), Lees("select PatZKVDatumEinde from BS01PatientZKV where PatZKVNummer = 14005"));
            // On 2024-06-01 only the new row covers the date, so the lookup succeeds with insurer
            // 2 instead of failing on two matches.
            Assert.True(zkv.fncZoekPatientZKV(14003, new DateTime(2024, 6, 1)));
            Assert.Equal(2, zkv.pubZKVNummer);
            Database.Voer("delete from BSccFormulierVelden where FormVeldFormulier = 'FrmPatZKVTest'");
        }

        [Fact]
        public void AdministratieAndKliniekLoadTheirRows()
        {
            // Rows are deleted before inserting so a rerun does not hit duplicate keys.
            Database.Voer("delete from BS01Administraties where AdministratieCode = 'T14'");
            Database.Voer("delete from BS01Klinieken where KliniekNummer = 14001");
            Database.Voer("insert into BS01Administraties (AdministratieCode, AdministratieJaar, AdministratieNaam) values ('T14', '2024', 'Testadministratie')");
            Database.Voer("insert into BS01Klinieken (KliniekNummer, KliniekOmschrijving, KliniekCode) values (14001, 'Testkliniek', 'TK')");
            var adm = new clStamgegevens.clAdministratie("T14");
            // p_AdministratieNaam is a non-public instance property, so it is read through
            // reflection.
            Assert.Equal("Testadministratie", typeof(clStamgegevens.clAdministratie).GetProperty("p_AdministratieNaam", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(adm));
            var kliniek = new clStamgegevens.clStamKlinieken("14001");
            Assert.Equal("Testkliniek", kliniek.pubKliniekNaam);
            Assert.Equal("TK", kliniek.pubKliniekCode);
            // A clinic number that is not a number gives the name "Onbekend".
            Assert.Equal("Onbekend", new clStamgegevens.clStamKlinieken("geen nummer").pubKliniekNaam);
        }

        [Fact]
        public async System.Threading.Tasks.Task BerekenZkvSetsInsurerUzoviAndInvoiceToPatient()
        {
            // Sub-trajectory 14001 starts 2021-03-01, inside patient 14001's period with insurer
            // 2. Sub-trajectory 14002 starts 2001-03-01, before any period.
            Database.Voer("insert into BS01ZorgSubTrajecten (ZorgSubTrajectNummer, PatientNummer, ZorgSubTrajectStartDatum, InvoiceToPatient) values (14001, 14001, '2021-03-01', 0), (14002, 14001, '2001-03-01', 0)");
            Assert.True(await new clZorgSubTrajecten { pubZorgSubTrajectNummer = 14001 }.pubBerekenZKV());
            DataRow zst = Database.Lees("select * from BS01ZorgSubTrajecten where ZorgSubTrajectNummer = 14001").Rows[0];
            Assert.Equal("2", zst["ZorgSubTrajectZKV"].ToString());
            // Uzovi 3322 comes from insurer 2's row in the reference data. InvoiceToPatient is
            // compared with what ZoekGegevens gives for insurer 2 on the start date, not with a
            // fixed value.
            Assert.Equal("3322", zst["ZorgSubTrajectUzovi"]);
            Assert.Equal(ZoekGegevens.InvoiceToPatient(2, new DateTime(2021, 3, 1)), Convert.ToBoolean(zst["InvoiceToPatient"]));
            clZorgSubTrajecten zonderZkv = new clZorgSubTrajecten { pubZorgSubTrajectNummer = 14002 };
            // Without a matching insurance row the calculation returns false, and the last line of
            // pubBerekenVerslag says why.
            Assert.False(await zonderZkv.pubBerekenZKV());
            Assert.StartsWith("Geen ZKV record voor patient 14001", zonderZkv.pubBerekenVerslag.Last());
        }

        [Fact]
        public async System.Threading.Tasks.Task PermissionsOfAUser()
        {
            // Users, grants and the permission left from earlier runs are removed before inserting
            // them again.
            Database.Voer("delete from BSccGebruikers where Gebruikersnaam like 'pat140%'");
            Database.Voer("delete from BSccGebruikerBevoegdheden where BevoegdheidNummer = 14001");
            Database.Voer("delete from BSccBevoegdheden where BevoegdheidNummer = 14001");
            Database.Voer("insert into BSccGebruikers (Gebruikersnaam, Actief, Vestiging) values ('pat14001', 1, 1), ('pat14002', 1, 1)");
            Database.Voer("insert into BSccBevoegdheden (BevoegdheidNummer, CategorieNummer, BevoegdheidCode) values (14001, 1, 'STAMARTS')");
            // Only pat14001 gets permission 14001. pat14002 exists without it, and pat14999 does
            // not exist at all.
            await clBevoegdheden.CreateGebruikerBevoegdheid("pat14001", 14001);
            // The Bevoegdheden type is reached through reflection. Its static HeeftBevoegdheid is
            // invoked with 1, a user and an option, and returns a Task<bool>.
            MethodInfo heeft = typeof(clPatient).Assembly.GetType("BeterSysUtil.Bevoegdheden").GetMethod("HeeftBevoegdheid");
            Func<string, string, System.Threading.Tasks.Task<bool>> mag = (gebruiker, optie) => (System.Threading.Tasks.Task<bool>)heeft.Invoke(null, new object[] { 1, gebruiker, optie });
            // pat14001's grant answers yes for "Stam" but no for "Locaties". pat14002 and the
            // unknown pat14999 both answer no for "Artsen".
            Assert.True(await mag("pat14001", "Stam"));
            Assert.False(await mag("pat14002", "Artsen"));
            Assert.False(await mag("pat14999", "Artsen"));
            Assert.False(await mag("pat14001", "Locaties"));
            clBevoegdhedenPatientDossier dossier = new clBevoegdhedenPatientDossier();
            // Read for the user the program currently runs as, every bool property of the dossier
            // rights comes out true.
            Assert.True(dossier.AuthorisatiesLees());
            Assert.All(typeof(clBevoegdhedenPatientDossier).GetProperties(), p => Assert.True((bool)p.GetValue(dossier), p.Name));
            // a user with only the DOT right (bit 1) gets only that; the photo right (bit 8) is stored with it
            string gebruiker = ZendatixUtil.Program.Gebruiker;
            // AuthPatientDossier is a bit field, and 2 is bit 1 alone. After setting the photo
            // flag and writing, 2 plus bit 8 (256) gives 258.
            Database.Voer("update BSccGebruikers set AuthPatientDossier = 2 where Gebruikersnaam = 'pat14002'");
            // The static program user is switched and then restored in finally, so later tests run
            // as the original user even if an assert fails.
            try
            {
                ZendatixUtil.Program.Gebruiker = "pat14002";
                Assert.True(dossier.AuthorisatiesLees());
                Assert.Equal(new[] { "clAuthDOT" }, typeof(clBevoegdhedenPatientDossier).GetProperties().Where(p => (bool)p.GetValue(dossier)).Select(p => p.Name));
                dossier.clAuthFoto = true;
                Assert.True(dossier.AuthorisatiesSchrijf());
                Assert.Equal(258, Convert.ToInt32(Lees("select AuthPatientDossier from BSccGebruikers where Gebruikersnaam = 'pat14002'")));
            }
            finally
            {
                ZendatixUtil.Program.Gebruiker = gebruiker;
            }
        }

        [Fact]
        public async System.Threading.Tasks.Task DataTabellenLookupsAndCounters()
        {
            Assert.Equal("helpertest", DataTabellen.dtPatient(14002).Rows[0]["PatientNaam"]);
            // Patient 14002 has two insurance rows, so dtPatientZKV returns two.
            Assert.Equal(2, (await DataTabellen.dtPatientZKV(1, 14002)).Rows.Count);
            // The expected age is computed from today: the years since 2000, minus one while this
            // year's 15 June is still ahead.
            Assert.Equal(DateTime.Today.Year - 2000 - (DateTime.Today < new DateTime(DateTime.Today.Year, 6, 15) ? 1 : 0), DataTabellen.BerekenLeeftijd(new DateTime(2000, 6, 15)));
            // Vestiging 1 must appear whichever flag is passed.
            Assert.Contains(DataTabellen.dtVestigingen(false).Rows.Cast<DataRow>(), r => Convert.ToInt32(r["VestigingNummer"]) == 1);
            Assert.Contains(DataTabellen.dtVestigingen(true).Rows.Cast<DataRow>(), r => Convert.ToInt32(r["VestigingNummer"]) == 1);
            // The counter row and the named counter are deleted, so SchrijfSysteemTabel writes a
            // fresh row 14001 with the text "tekst" and the number 7.
            Database.Voer("delete from BS01SysteemTabel where Volgnummer = 14001 or Omschrijving = 'Helpertest teller'");
            Assert.True(DataTabellen.SchrijfSysteemTabel(14001, "tekst", 7));
            Assert.Equal("tekst", await DataTabellen.HaalSysteemTabelString(1, 14001));
            // Reading the number hands out a value above the stored 7, and a call with step 2
            // returns exactly two more. Each read therefore advances the counter.
            int nummer = await DataTabellen.HaalSysteemTabelInt(1, 14001);
            Assert.True(nummer > 7);
            Assert.Equal(nummer + 2, await DataTabellen.HaalSysteemTabelInt(1, 14001, 2));
            // The named counter is only checked against itself: the async call by name must return
            // one more than the call before it.
            int eerste = await DataTabellen.HaalSysteemTabelIntOpNaam("Helpertest teller", 1);
            Assert.Equal(eerste + 1, await DataTabellen.HaalSysteemTabelIntOpNaamAsync("Helpertest teller"));
        }

        /// <summary>
        /// Two public fields and one auto-property, used to show that PropertiesFromType lists
        /// properties only.
        /// </summary>
        private class Voorbeeld { public int Nummer = 1; public string[] Namen = { "a" }; public string Naam { get; set; } }

        [Fact]
        public void ReflectionUtilsListFieldsAndProperties()
        {
            // GetAllFields(typeof(Form)) must include either the field dialogResult or a field
            // declared on the base class Control, which needs a walk up the inheritance chain.
            Assert.Contains(DataLayer.ReflectionUtils.GetAllFields(typeof(Form)), f => f.Name == "dialogResult" || f.DeclaringType == typeof(Control));
            Assert.Equal(new[] { "Naam" }, DataLayer.ReflectionUtils.PropertiesFromType(new Voorbeeld()));
            // A null object gives an empty list rather than an exception.
            Assert.Empty(DataLayer.ReflectionUtils.PropertiesFromType(null));
            // This only checks that the call does not throw.
            DataLayer.ReflectionUtils.DoSomethingWithFields(new Voorbeeld());
        }
    }
}
