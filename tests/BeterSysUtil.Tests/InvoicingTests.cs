/*
 * Exercises invoicing, tariff and insurer-check code against the shared database, using patient,
 * invoice and insurer keys in the 71000–71999 range. The constructor clears that range and seeds
 * two patients. Each test then inserts the rows it needs through the private helpers, calls the
 * code and reads the results back with plain queries. Work that shows up late or raises dialogs is
 * handled by Wacht, which polls while pumping Windows Forms messages, and by the Dialogen answer
 * queue. SysteemWaarde and Tarieven write fixed settings and rate rows that the assertions depend
 * on exactly.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace BeterSysUtil.Tests
{
    /// <summary>
    /// xUnit runs classes of one collection one after another, so tests sharing the "db" collection
    /// never write to the database at the same time.
    /// </summary>
    [Collection("db")]
    public class InvoicingTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this cleanup and the two seeded patients
        /// come before every test and reruns start from the same rows.
        /// </summary>
        public InvoicingTests()
        {
            // Invoice lines carry no patient number, so they are found through their invoice; this
            // must run before the loop below deletes the invoices, or those lines could no longer
            // be matched.
            Database.Voer("delete r from BS01PatientFactuurRegels r join BS01PatientFacturen f on f.PatientFactuurVolgnummer = r.PatientFactuurVolgnummer where f.PatientNummer between 71000 and 71999");
            foreach (string t in new[] { "Patient", "PatientAdres", "PatientFacturen", "PatientDBC", "PatientDBCFactuur", "PatientZKV", "FacturenFoutmeldingen", "ZorgSubTrajecten" })
                Database.Voer("delete from BS01" + t + " where PatientNummer between 71000 and 71999");
            // Catches lines whose invoice row is already gone; Factuur gives invoice numbers in
            // the same range as patient numbers.
            Database.Voer("delete from BS01PatientFactuurRegels where PatientFactuurVolgnummer between 71000 and 71999");
            Database.Voer("delete from BS01PatientZKVControle where PatientNummer between 71000 and 71999");
            // Header rows are keyed by user, not patient; 'inv' is the user the insurer-check test
            // passes in.
            Database.Voer("delete from BS01PatientZKVControles where ControleGebruiker = 'inv'");
            Database.Voer("delete from BS01FactuurBetalingen where FactuurVolgnummer between 71000 and 71999");
            Database.Voer("delete from BSccZiektekostenVerzekeraars where ZKVNummer between 71000 and 71999");
            Patient(71001, "Jansen");
            Patient(71002, "Pietersen");
        }

        /// <summary>
        /// Inserts a patient and one address, with the address number equal to the patient number;
        /// the house number is the number minus 71000, so 71002 gets '2'.
        /// </summary>
        private static void Patient(int nummer, string naam)
        {
            Database.Voer("insert into BS01Patient (PatientNummer, PatientNaam, PatientAchternaam, PatientVoorletters, PatientMaatschappelijkeNaam, InvoiceName, PatientGeslacht, PatientGeboorteDatum, PAdrNummer, TestPatient) values ("
                + nummer + ", '" + naam + ", A.', '" + naam + "', 'A.', '" + naam + "', 'A. " + naam + "', 'M', '1970-05-06', " + nummer + ", 0)");
            Database.Voer("insert into BS01PatientAdres (PAdrNummer, PatientNummer, PAdrDatumIngang, PAdrStraat, PAdrHuisNummer, PAdrPostcode, PAdrPlaats) values ("
                + nummer + ", " + nummer + ", '2020-01-01', 'Dorpsstraat', '" + (nummer - 71000) + "', '1234AB', 'Utrecht')");
        }

        /// <summary>
        /// Writes a printed, not yet posted invoice plus its lines, given as
        /// "description|amount|price" entries separated by ';'.
        /// </summary>
        private static void Factuur(int volgnummer, int patient, string regels)
        {
            Database.Voer("insert into BS01PatientFacturen (PatientFactuurVolgnummer, PatientNummer, PatientFactuurNummer, PatientFactuurDatum, PatientFactuurGeprint, PatientFactuurNaarAV) values ("
                + volgnummer + ", " + patient + ", 'F" + volgnummer + "', '2024-03-01', 1, 0)");
            // RemoveEmptyEntries makes "" yield no lines, which gives an invoice with nothing on
            // it.
            string[] r = regels.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < r.Length; i++)
            {
                string[] d = r[i].Split('|'); // omschrijving|aantal|prijs
                // Line keys are the invoice number times ten plus the index (71001 gives 710010,
                // 710011), so at most ten lines per invoice stay unique. The price goes in
                // unquoted and must be a numeric literal with a dot.
                Database.Voer("insert into BS01PatientFactuurRegels (PatientFactuurRegelVolgnummer, PatientFactuurVolgnummer, ArtikelVolgnummer, ArtikelOmschrijving, ArtikelAantal, ArtikelPrijs, BTWCode) values ("
                    + (volgnummer * 10 + i) + ", " + volgnummer + ", 1, '" + d[0] + "', '" + d[1] + "', " + d[2] + ", '0')");
            }
        }

        /// <summary>
        /// Overwrites both the numeric and the text value of one settings row; the row must already
        /// exist, as an update adds nothing.
        /// </summary>
        internal static void SysteemWaarde(int nummer, int n, string s)
        {
            Database.Voer("update BS01SysteemTabel set nWaarde = " + n + ", sWaarde = '" + s + "' where Volgnummer = " + nummer);
        }

        /// <summary>
        /// Re-reads until at least the wanted row count appears, for results written after the call
        /// under test returns.
        /// </summary>
        internal static DataTable Wacht(string sql, int aantal)
        {
            DataTable dt = Database.Lees(sql);
            // At most 100 retries of 50 ms, about five seconds; on timeout the last, short table
            // is returned and the caller's assertion fails.
            for (int i = 0; i < 100 && dt.Rows.Count < aantal; i++)
            {
                // Pumps pending Windows Forms messages so queued UI work can run on this thread
                // between reads.
                Application.DoEvents();
                Thread.Sleep(50);
                dt = Database.Lees(sql);
            }
            return dt;
        }

        [Fact]
        public void FactuurNummerIsPrefixCounterAndSuffix()
        {
            SysteemWaarde(361, 71000, "");
            SysteemWaarde(362, 0, "VF");
            SysteemWaarde(363, 0, "-A");
            // Two calls must draw two numbers; the assertion reads the counter afterwards, so only
            // the second number is compared with its current value.
            string eerste = FactuurClass.FactuurNummer(1).Result;
            string tweede = FactuurClass.FactuurNummer(1).Result;
            // The expected form is the text of row 362, then the counter from row 361, then the
            // text of row 363: "VF" + counter + "-A".
            int teller = Convert.ToInt32(Database.Lees("select nWaarde from BS01SysteemTabel where Volgnummer = 361").Rows[0][0]);
            Assert.Equal("VF" + teller + "-A", tweede);
            Assert.NotEqual(eerste, tweede);
            Assert.StartsWith("VF", eerste);
        }

        [Fact]
        public void FactuurTotaalSumsTheLinesOfEachInvoice()
        {
            Factuur(71001, 71001, "Consult|2|12.50;Verband|1|30.00");
            Factuur(71002, 71002, "");
            // 2 × 12.50 + 1 × 30.00 = 55; the invoice without lines totals 0.
            Assert.Equal(55.0, FactuurClass.BerekenFactuurTotaal("01", 71001).Result);
            Assert.Equal(0.0, FactuurClass.BerekenFactuurTotaal("01", 71002).Result);
            // The total is also stored on the invoice row, together with the description of its
            // first line.
            DataTable dt = Database.Lees("select PatientFactuurBedrag, PatientFactuurRegelEenOmschrijving from BS01PatientFacturen where PatientFactuurVolgnummer = 71001");
            Assert.Equal(55m, dt.Rows[0][0]);
            Assert.Equal("Consult", dt.Rows[0][1]);
        }

        [Fact]
        public void BetalingenTotaalSumsThePaymentsOfOneInvoice()
        {
            Database.Voer("insert into BS01FactuurBetalingen (FactuurVolgnummer, BetalingswijzeNummer, BetalingDatum, BetalingsBedragIncl) values (71001, 1, '2024-03-02', 20.00), (71001, 2, '2024-03-09', 15.50), (71002, 1, '2024-03-02', 99.00)");
            // Only the two payments of invoice 71001 count, 20.00 + 15.50 = 35.5; the 99.00 of
            // 71002 is left out and an invoice with no payments gives 0.
            Assert.Equal(35.5, FactuurClass.BerekenBetalingenTotaalBedrag(71001));
            Assert.Equal(0.0, FactuurClass.BerekenBetalingenTotaalBedrag(71003));
        }

        /// <summary>
        /// Replaces all rate rows for declaration code 71710 with one treatment class, a costs and
        /// a fee tariff, a walk-in tariff and three insurers, each with a 90 % costs and 85 % fee
        /// contract.
        /// </summary>
        internal static void Tarieven()
        {
            Database.Voer("delete from BSccEindklasseTabel where ZorgtypeCode = '71'");
            Database.Voer("delete from BSccDBCTarieven where DeclaratieCode = '71710'");
            Database.Voer("delete from BS01PassantenTarieven where DeclaratieCode = '71710'");
            Database.Voer("delete from BS01ZKVContract where ZKVNummer between 71000 and 71999");
            Database.Voer("delete from BS01ZKVPrijsAfspraken where ZKVContractNummer between 71000 and 71999");
            Database.Voer("insert into BSccEindklasseTabel (SpecialismecodeAGB, DBCDeclaratieCodeverzekerdeZorg, DBCPrestatieCode, ZorgtypeCode, DiagnoseCode, AfgeleideBehandeling, IndicatieMachtigingVereist, IngangsDatum) values ('0310', '71710', '071710001', '71', '7101', '7102', 'n', '2020-01-01')");
            Database.Voer("insert into BSccDBCTarieven (AGBSpecialisme, DeclaratieCode, Kostensoort, SoortHonorarium, IngangsDatum, Tarief) values ('0310', '71710', '02', 0, '2020-01-01', 10000), ('0310', '71710', '04', 3, '2020-01-01', 5001)");
            Database.Voer("insert into BS01PassantenTarieven (DeclaratieCode, DatumVanaf, BedragKosten, BedragHonorarium) values ('71710', '2020-01-01', 11000, 5500)");
            // The insurers differ only in the flag tested below: 71001 rounds the percentage
            // result, 71002 truncates it, and 71003 has a price agreement in place of the
            // percentages.
            Database.Voer("insert into BSccZiektekostenVerzekeraars (ZKVNummer, ZKVUzovi, ZKVNaam, ZKVWiskundig, ZKVEI, ZKVDatumVanaf) values (71001, '7101', 'Wiskundig', 1, 1, '2000-01-01'), (71002, '7102', 'Afgekapt', 0, 1, '2000-01-01'), (71003, '7103', 'Afspraak', 0, 1, '2000-01-01')");
            Database.Voer("insert into BS01ZKVContract (ZKVContractNummer, ZKVContractGroepNummer, ZKVNummer, SpecialismeCode, DatumVanaf, PercentageKosten, PercentageHonorarium) values (71001, 0, 71001, '0310', '2020-01-01', 90, 85), (71002, 0, 71002, '0310', '2020-01-01', 90, 85), (71003, 0, 71003, '0310', '2020-01-01', 90, 85)");
            Database.Voer("insert into BS01ZKVPrijsAfspraken (ZKVContractNummer, DeclaratieCode, BedragKosten, BedragHonorarium) values (71003, '71710', 8000, 4000)");
        }

        [Fact]
        public void TarievenFollowTheContractOfTheInsurer()
        {
            Tarieven();
            DateTime d = new DateTime(2024, 3, 1);
            // 10000 × 90 / 100 gives the 9000 costs amount; the fee is worked out as in the
            // comment below.
            FactuurClass.DBCPrijsStruct w = FactuurClass.BerekenTarieven(d, "0310", "71", "7101", "7102", 71001, 0, 71001, 71001);
            Assert.Equal("71710", w.DeclaratieCode);
            Assert.Equal("071710001", w.DBCCode);
            Assert.Equal("N", w.MachtigingVereist);
            Assert.Equal(new[] { 10000, 5001, 11000, 5500 }, new[] { w.NZAKostenBedrag, w.NZAHonorariumBedrag, w.PASKostenBedrag, w.PASHonorariumBedrag });
            Assert.Equal(9000, w.ZKVKostenBedrag);
            Assert.Equal(4251, w.ZKVHonorariumBedrag); // 5001 * 85 / 100 = 4250.85, rounded
            // The same 4250.85 truncated to 4250 because this insurer's flag is 0.
            FactuurClass.DBCPrijsStruct a = FactuurClass.BerekenTarieven(d, "0310", "71", "7101", "7102", 71002, 0, 71002, 71002);
            Assert.Equal(4250, a.ZKVHonorariumBedrag); // cut off
            // With a price agreement its amounts, 8000 and 4000, replace the percentage results.
            FactuurClass.DBCPrijsStruct p = FactuurClass.BerekenTarieven(d, "0310", "71", "7101", "7102", 71003, 0, 71002, 71002);
            Assert.Equal(new[] { 8000, 4000 }, new[] { p.ZKVKostenBedrag, p.ZKVHonorariumBedrag });
            Database.Voer("delete from BSccDBCTarieven where DeclaratieCode = '71710' and Kostensoort = '04'"); // a kosten tariff only
            FactuurClass.DBCPrijsStruct k = FactuurClass.BerekenTarieven(d, "0310", "71", "7101", "7102", 71001, 0, 71001, 71001);
            // Without a fee tariff the fee amount and its insurer share are both 0 and the costs
            // amount is unchanged.
            Assert.Equal(new[] { 10000, 0, 0 }, new[] { k.NZAKostenBedrag, k.NZAHonorariumBedrag, k.ZKVHonorariumBedrag });
        }

        [Fact]
        public void TarievenLogWhatIsMissingInARun()
        {
            Tarieven();
            DateTime d = new DateTime(2024, 3, 1);
            // An empty fifth argument gives "0" as declaration code instead of a rate and writes
            // an error row; the seventh argument is stored as run number.
            Assert.Equal("0", FactuurClass.BerekenTarieven(d, "0310", "71", "7101", "", 71001, 71000, 71001, 71011).DeclaratieCode);
            // A diagnosis missing from the class table also gives "0" and logs an unknown-DBC
            // message.
            Assert.Equal("0", FactuurClass.BerekenTarieven(d, "0310", "71", "7109", "7102", 71001, 71000, 71002, 71012).DeclaratieCode);
            // Ordered by DBC number, the row from the first call is expected first.
            DataTable dt = Wacht("select DBCNummer, Foutmelding, Runnummer from BS01FacturenFoutmeldingen where PatientNummer between 71000 and 71999 order by DBCNummer", 2);
            Assert.Equal(2, dt.Rows.Count);
            Assert.Equal(71000, dt.Rows[0][2]);
            Assert.Equal("Behandelas is leeg", dt.Rows[0][1]);
            Assert.Contains("onbestaanbare DBC", dt.Rows[1][1].ToString());
        }

        [Fact]
        public void FontIsSavedAndReadBackAndFallsBackToTheStandard()
        {
            Database.Voer("delete from BS01AfdrukFonts where FontOmschrijving like 'inv%'");
            Database.Voer("delete from BSccAfdrukFontsStandaard where FontOmschrijving like 'inv%'");
            Database.Voer("insert into BSccAfdrukFontsStandaard (FontOmschrijving, FontName, FontSize, FontBold, FontUnderline) values ('invStandaard', 'DejaVu Sans', 9, 0, 1)");
            // Saves a bold 14-point font under a new description and reads it back with size and
            // style kept.
            Assert.True(FactuurClass.BewaarFont(1, "invKop", new Font("DejaVu Sans", 14f, FontStyle.Bold)).Result);
            Font kop = FactuurClass.HaalFont("invKop").Result;
            Assert.Equal(14f, kop.Size);
            Assert.True(kop.Bold);
            // This description exists only among the standard fonts, so the read falls back to it,
            // and the last assertion shows it is copied into the user table with its underline.
            Font standaard = FactuurClass.HaalFont("invStandaard").Result;
            Assert.True(standaard.Underline);
            Assert.Equal(9f, standaard.Size);
            Assert.Equal(1, Database.Lees("select * from BS01AfdrukFonts where FontOmschrijving = 'invStandaard' and FontUnderline = 1").Rows.Count);
        }

        [Fact]
        public void FactuurGeprintUitzettenOnlyForPrintedInvoicesNotYetPosted()
        {
            Factuur(71001, 71001, "Consult|1|10");
            Factuur(71002, 71002, "Consult|1|10");
            // Marks the second invoice as already posted.
            Database.Voer("update BS01PatientFacturen set PatientFactuurNaarAV = 1 where PatientFactuurVolgnummer = 71002");
            clPatientFacturen.FactuurGeprintUitzetten("71001");
            // Queues an OK answer so a message box raised by the following call does not block the
            // test.
            Dialogen.BeantwoordMelding(DialogResult.OK);
            clPatientFacturen.FactuurGeprintUitzetten("71002");
            // Only the printed invoice that is not yet posted gets its printed flag cleared; the
            // posted one keeps it.
            Assert.Equal(1, Wacht("select * from BS01PatientFacturen where PatientFactuurVolgnummer = 71001 and PatientFactuurGeprint = 0", 1).Rows.Count);
            Assert.Equal(1, Database.Lees("select * from BS01PatientFacturen where PatientFactuurVolgnummer = 71002 and PatientFactuurGeprint = 1").Rows.Count);
        }

        [Fact]
        public void NoShowRekeningWritesAnInvoiceWithTheNoShowLine()
        {
            // Row 900's value 1995 comes back as a price of 19.95, and row 901's text becomes the
            // line description.
            SysteemWaarde(900, 1995, "");
            SysteemWaarde(901, 0, "Niet verschenen");
            Assert.True(AfsprakenUtil.NoShowRekening(1, 0, 71001, "").Result);
            Assert.True(AfsprakenUtil.NoShowRekening(1, 0, 71002, "").Result);
            DataTable dt = Database.Lees("select f.PatientNummer, f.PatientFactuurNummer, r.ArtikelPrijs, r.ArtikelOmschrijving from BS01PatientFacturen f join BS01PatientFactuurRegels r on r.PatientFactuurVolgnummer = f.PatientFactuurVolgnummer where f.PatientNummer between 71001 and 71002 order by f.PatientNummer");
            Assert.Equal(2, dt.Rows.Count);
            Assert.Equal(19.95m, dt.Rows[1]["ArtikelPrijs"]);
            Assert.Equal("Niet verschenen", dt.Rows[1]["ArtikelOmschrijving"]);
            // Each call draws its own invoice number.
            Assert.NotEqual(dt.Rows[0]["PatientFactuurNummer"], dt.Rows[1]["PatientFactuurNummer"]);
        }

        [Fact]
        public void CheckGeldigheidZKVMovesPatientsToTheSuccessorAndReportsTheRest()
        {
            // Insurer 71010 ended with successor 71011, which starts the next day; 71012 ended
            // with no successor ('0').
            Database.Voer("insert into BSccZiektekostenVerzekeraars (ZKVNummer, ZKVUzovi, ZKVNaam, ZKVDatumVanaf, ZKVDatumEinde, ZKVOpvolgend) values (71010, '7110', 'Oud', '2000-01-01', '2023-12-31', '71011'), (71011, '7111', 'Nieuw', '2024-01-01', null, '0'), (71012, '7112', 'Opgeheven', '2000-01-01', '2023-12-31', '0')");
            Patient(71003, "Klaassen");
            // Every patient gets a DBC starting after both old insurers ended.
            foreach (int p in new[] { 71001, 71002, 71003 })
                Database.Voer("insert into BS01PatientDBC (DBCNummer, PatientNummer, BeginDatum, SpecialismeNummer, BehandelasGevalideerd) values (" + p + ", " + p + ", '2024-02-01', '0310', '7102')");
            // Patient 71002 gets no insurer row at all.
            Database.Voer("insert into BS01PatientZKV (PatZKVNummer, PatientNummer, ZKVNummer, PatZKVDatumIngang, PatZKVInschrijfnummer) values (71001, 71001, 71010, '2020-01-01', '012345678'), (71003, 71003, 71012, '2020-01-01', '987654321')");
            bool klaar = false;
            // The check ends with a completion dialog; the handler marks it seen only if the form
            // has controls and closes it with OK.
            Dialogen.Beantwoord<Form>(f => { klaar = f.Controls.Count > 0; f.DialogResult = DialogResult.OK; }); // "Controle klaar"
            FactuurClass.CheckGeldigheidZKV(1, 1, "inv");
            // Waits up to 200 × 50 ms, about ten seconds, while pumping messages so the dialog can
            // appear.
            for (int i = 0; i < 200 && !klaar; i++) { Application.DoEvents(); Thread.Sleep(50); }
            Assert.True(klaar);
            // The patient on the ended insurer is moved to the successor from its start date and
            // keeps the policy number.
            DataTable nieuw = Wacht("select ZKVNummer, PatZKVDatumIngang, PatZKVInschrijfnummer from BS01PatientZKV where PatientNummer = 71001 and ZKVNummer = 71011", 1);
            Assert.Equal(new DateTime(2024, 1, 1), nieuw.Rows[0][1]);
            Assert.Equal("012345678", nieuw.Rows[0][2]);
            // The old insurer row is closed on the day that insurer ended.
            Assert.Equal(new DateTime(2023, 12, 31), Database.Lees("select PatZKVDatumEinde from BS01PatientZKV where PatZKVNummer = 71001").Rows[0][0]);
            // Patients are reported, not moved: the one with no insurer and the one whose insurer
            // has no successor; ordered by patient, 71002 comes first.
            DataTable regels = Wacht("select PatientNummer, ControleOpmerking from BS01PatientZKVControle where PatientNummer between 71000 and 71999 order by PatientNummer", 2);
            Assert.Equal("Geen ZKV vastgelegd bij patient", regels.Rows[0][1]);
            Assert.Equal(71003, regels.Rows[1][0]);
            Assert.Equal("ZKV niet geldig bij ingangsdatum DBC", regels.Rows[1][1]);
            // One check run writes one header row for the user.
            Assert.Equal(1, Database.Lees("select * from BS01PatientZKVControles where ControleGebruiker = 'inv'").Rows.Count);
        }
    }
}
