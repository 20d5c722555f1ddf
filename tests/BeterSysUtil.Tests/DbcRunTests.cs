/*
 * Drives the DBC run and the EI invoice export of FactuurClass against the test database and
 * checks the invoice rows, the fixed-width EI file per insurer and the printouts. The constructor
 * runs before every test: it clears the 73000-73999 patient, DBC and insurer rows, inserts three
 * EI insurers of which only 73001 and 73002 get a 0310 contract, sets the invoice-number prefix
 * and empties a temp folder. Each test inserts patients and DBCs through Patient and DBC and
 * queues dialog answers with Beantwoord. It then reads the EI file back through Bestand, or the
 * printed text through InvoicePrintTests.Afdrukken.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace BeterSysUtil.Tests
{
    /// <summary>The DBC run and the EI invoice file per insurer, with its printouts.</summary>
    [Collection("db")]
    public class DbcRunTests
    {
        /// <summary>
        /// The trailing slash is part of the text that Beantwoord types into the folder dialog.
        /// </summary>
        private readonly string map = Path.Combine(Path.GetTempPath(), "betersys-ei73") + "/";

        public DbcRunTests()
        {
            // The DBC tables are keyed by DBCNummer and the rest by PatientNummer. StartsWith
            // picks out both PatientDBC and PatientDBCFactuur, but not PatientZKV.
            foreach (string t in new[] { "Patient", "PatientAdres", "PatientZKV", "FacturenFoutmeldingen", "PatientDBC", "PatientDBCFactuur" })
                Database.Voer("delete from BS01" + t + (t.StartsWith("PatientDBC") ? " where DBCNummer" : " where PatientNummer") + " between 73000 and 73999");
            foreach (string t in new[] { "BS01ZKVFacturen", "BS01ZKVContract", "BSccZiektekostenVerzekeraars" })
                Database.Voer("delete from " + t + " where ZKVNummer between 73000 and 73999");
            // Insurer 73003 gets no contract below, which gives patient 73004 the contract error.
            Database.Voer("insert into BSccZiektekostenVerzekeraars (ZKVNummer, ZKVUzovi, ZKVRoepnaam, ZKVEI, ZKVDatumVanaf) values (73001, '7301', 'EI Noord 73', 1, '2000-01-01'), "
                + "(73002, '7302', 'EI Zuid 73', 1, '2000-01-01'), (73003, '7303', 'Geen 73', 1, '2000-01-01')");
            Database.Voer("insert into BS01ZKVContract (ZKVContractNummer, ZKVContractGroepNummer, ZKVNummer, SpecialismeCode, DatumVanaf, PercentageKosten, PercentageHonorarium) values "
                + "(73001, 0, 73001, '0310', '2020-01-01', 90, 85), (73002, 0, 73002, '0310', '2020-01-01', 90, 85)");
            InvoicingTests.SysteemWaarde(362, 0, "EI"); // invoice number prefix
            InvoicingTests.SysteemWaarde(363, 0, "");
            // The folder is emptied because Bestand needs exactly one file matching today's date
            // and the invoice number.
            if (Directory.Exists(map))
                Directory.Delete(map, true);
            Directory.CreateDirectory(map);
        }

        private static void Patient(int nr, int zkv, bool adres = true)
        {
            // The Sofi number is the patient number times ten, so 73011 gives 730110, which the
            // insured record shows as 000730110.
            Database.Voer("insert into BS01Patient (PatientNummer, PatientAchternaam, PatientVoorletters, PatientSofi, PatientGeboorteDatum) values (" + nr + ", 'Patient" + nr + "', 'A.B.', '" + nr * 10 + "', '1960-02-03')");
            Database.Voer("insert into BS01PatientZKV (PatZKVNummer, PatientNummer, ZKVNummer, PatZKVDatumIngang, PatZKVInschrijfnummer) values (" + nr + ", " + nr + ", " + zkv + ", '2020-01-01', 'POL" + nr + "')");
            if (adres)
                Database.Voer("insert into BS01PatientAdres (PAdrNummer, PatientNummer, PAdrDatumIngang, PAdrHuisNummer, PAdrPostcode) values (" + nr + ", " + nr + ", '2020-01-01', '12', '3511AB')");
        }

        private static void DBC(int nr, int patient, string diagnose, string begin = "2024-02-01", string eind = "2024-06-01")
        {
            // An empty FactuurNummer marks the DBC as not yet invoiced. The diagnosis chooses the
            // end class the run looks up.
            Database.Voer("insert into BS01PatientDBC (DBCNummer, PatientNummer, BeginDatum, EindDatum, SpecialismeNummer, ZorgTypeCode, HoofdDiagnoseCode, BehandelasGevalideerd, FactuurNummer, DBCFactureerbaar) values ("
                + nr + ", " + patient + ", '" + begin + "', '" + eind + "', '0310', '73', '" + diagnose + "', '7302', '', 1)");
        }

        /// <summary>Answers the folder question with the temp folder, then n previews or notices.</summary>
        private void Beantwoord(int n)
        {
            // Sluit is called inside this answer, so the n later forms are answered only after the
            // folder dialog.
            Dialogen.Beantwoord<Form>(f => { f.Controls.OfType<TextBox>().First().Text = map; f.DialogResult = DialogResult.OK; Sluit(n); }, f => f.Text == "Directory");
        }

        private static void Sluit(int n)
        {
            if (n > 0)
                Dialogen.Beantwoord<Form>(f => { f.DialogResult = DialogResult.OK; Sluit(n - 1); }, f => f is PrintPreviewDialog || f.GetType().Name == "MessageBoxForm");
        }

        private string[] Bestand(int zkv)
        {
            string nummer = Database.Lees("select FactuurNummer from BS01ZKVFacturen where ZKVNummer = " + zkv).Rows[0][0].ToString();
            // The name ends in today's yyyyMMdd, the invoice number and .txt. Single fails on zero
            // matches and on several.
            return File.ReadAllLines(Directory.GetFiles(map).Single(f => f.EndsWith(DateTime.Today.ToString("yyyyMMdd") + nummer + ".txt")));
        }

        /// <summary>
        /// The first two characters are the record type, for example 01 first, 99 last.
        /// </summary>
        private static string Soorten(string[] regels) => string.Join(",", regels.Select(r => r.Substring(0, 2)));

        [Fact]
        public void DBCRunWritesTheEIFilePerInsurerAndTheRejectedDBCs()
        {
            Database.Voer("delete from BSccEindklasseTabel where ZorgtypeCode = '73'");
            Database.Voer("delete from BSccDBCTarieven where DeclaratieCode = '73710'");
            // Diagnosis 7301 leads to 73710 without authorisation (n), 7303 to 73711 with
            // authorisation (j), and 7309 has no end class.
            Database.Voer("insert into BSccEindklasseTabel (SpecialismecodeAGB, DBCDeclaratieCodeverzekerdeZorg, DBCPrestatieCode, ZorgtypeCode, DiagnoseCode, AfgeleideBehandeling, IndicatieMachtigingVereist, IngangsDatum) values "
                + "('0310', '73710', '073710001', '73', '7301', '7302', 'n', '2020-01-01'), ('0310', '73711', '073711001', '73', '7303', '7302', 'j', '2020-01-01')");
            // Tariffs are in cents. With the 90% and 85% contract, 10000 and 5001 give 9000 and
            // 4250.85, which matches the 132.50 expected per DBC once the fraction of a cent is
            // dropped.
            Database.Voer("insert into BSccDBCTarieven (AGBSpecialisme, DeclaratieCode, Kostensoort, SoortHonorarium, IngangsDatum, Tarief) values ('0310', '73710', '02', 0, '2020-01-01', 10000), ('0310', '73710', '04', 3, '2020-01-01', 5001)");
            Patient(73001, 73001); Patient(73002, 73001); Patient(73003, 73002);
            Patient(73004, 73003);         // no contract
            Patient(73005, 73001);         // no end class
            Patient(73006, 73002);         // no authorisation
            Patient(73007, 73002, false);  // no address
            foreach (int p in new[] { 73001, 73002, 73003, 73004, 73007 })
                DBC(p, p, "7301");
            DBC(73005, 73005, "7309");
            DBC(73006, 73006, "7303");
            // The folder dialog and two later previews or notices are answered.
            Beantwoord(2);
            FactuurClass.UitvoerenDBCFacturering(1);
            DataTable zkv = InvoicingTests.Wacht("select ZKVNummer, Bedrag, AantalPrestatierecords, Uzovi, Runnummer from BS01ZKVFacturen where ZKVNummer between 73000 and 73999 order by ZKVNummer", 2);
            // Insurer 73001 bills the DBCs of 73001 and 73002, so 2 × 132.50 = 265.00. Insurer
            // 73002 bills only 73003's, because 73006 lacks authorisation and 73007 an address.
            Assert.Equal(new object[] { 73001, 265.00m, 2, "7301" }, zkv.Rows[0].ItemArray.Take(4));
            Assert.Equal(new object[] { 73002, 132.50m, 1, "7302" }, zkv.Rows[1].ItemArray.Take(4));
            // Each DBC adds one 02, one 04 and two 06 records, which the trailer counts as
            // tariffs.
            Assert.Equal("01,02,04,06,06,02,04,06,06,99", Soorten(Bestand(73001)));
            Assert.Equal("01,02,04,06,06,99", Soorten(Bestand(73002)));
            DataTable f = Database.Lees("select d.DBCNummer, d.FactuurNummer, z.FactuurNummer from BS01PatientDBCFactuur f join BS01PatientDBC d on d.DBCNummer = f.DBCNummer "
                + "left join BS01ZKVFacturen z on z.ZKVNummer = f.ZKVNummer where f.DBCNummer between 73000 and 73999 order by f.DBCNummer");
            // 73004, 73005 and 73006 get no invoice row, while 73007 gets one and stays off the EI
            // file.
            Assert.Equal(new object[] { 73001, 73002, 73003, 73007 }, f.Rows.Cast<DataRow>().Select(r => r[0]));
            // The first three DBCs carry their insurer's EI invoice number.
            for (int i = 0; i < 3; i++)
                Assert.Equal(f.Rows[i][2], f.Rows[i][1]);
            Assert.Equal("1", f.Rows[3][1]); // priced, not yet on an EI invoice
            DataTable fout = Database.Lees("select PatientNummer, Foutmelding, Runnummer from BS01FacturenFoutmeldingen where PatientNummer between 73000 and 73999 order by PatientNummer, Foutmelding");
            string meldingen = string.Join("|", fout.Rows.Cast<DataRow>().Select(r => r[0] + " " + r[1]));
            foreach (string m in new[] { "73004 Geen contract met ZKV op", "73005 Geen geldige eindklasse", "73006 Machtiging vereist, maar geen", "73007 PatientNummer 73007 heeft geen adres" })
                Assert.Contains(m, meldingen);
            // The first error, that of 73004, carries the same run number as the invoices.
            Assert.Equal(zkv.Rows[0][4], fout.Rows[0][2]);
        }

        [Fact]
        public void EIFactuurRecordsHave310CharactersWithHeaderAndTrailerTotals()
        {
            Patient(73011, 73001); Patient(73012, 73001);
            foreach (int p in new[] { 73011, 73012 })
                DBC(p, p, "7301");
            // The rows go in directly, so EIFactuur exports them without a DBC run. The fee of
            // -500 for 73012 is a credit.
            Database.Voer("insert into BS01PatientDBCFactuur (PatientDBCFactuurVolgnummer, DBCNummer, PatientNummer, ZKVNummer, Debiteur, DBCCode, DeclaratieCode, BedragKosten, BedragHonorarium, PercentageKosten, "
                + "PercentageHonorarium, Begindatum, Einddatum, SpecialismeCodeAGB, Machtiging) values (73011, 73011, 73011, 73001, '0', '073710001', '73710', 9000, 4250, 90, 85, '2024-02-01', '2024-06-01', '0310', 'M73'), "
                + "(73012, 73012, 73012, 73001, '0', '073710001', '73710', 1000, -500, 100, 100, '2024-03-01', '2024-06-01', '0310', '')"); // a credited fee
            Beantwoord(2);
            Assert.True(FactuurClass.EIFactuur(1).Result);
            string[] r = Bestand(73001);
            Assert.All(r, regel => Assert.Equal(310, regel.Length));
            Assert.Equal("01,02,04,06,06,02,04,06,06,99", Soorten(r));
            DataTable zkv = Database.Lees("select FactuurNummer, Bedrag from BS01ZKVFacturen where ZKVNummer = 73001");
            Assert.Equal("7301" + "12345678", r[0].Substring(26, 4) + r[0].Substring(54, 8)); // insurer, care provider
            // 20240101, today's date and the invoice number right-aligned in 12 characters.
            Assert.Equal("20240101" + DateTime.Today.ToString("yyyyMMdd") + zkv.Rows[0][0].ToString().PadLeft(12), r[0].Substring(64, 28));
            Assert.Equal("EUR", r[0].Substring(114, 3));
            // The Sofi number padded to 9 digits, the UZOVI and the policy number right-aligned in
            // 15 characters.
            Assert.Equal("000730110" + "7301" + "POL73011".PadLeft(15), r[1].Substring(14, 28));
            Assert.Equal("M73".PadLeft(15), r[2].Substring(42, 15));
            Assert.Equal("073710" + "20240201", r[2].Substring(61, 14));
            Assert.Equal("00000500C", r[8].Substring(121, 9)); // the credited fee
            // trailer: 2 insured, 0 debtors, 2 prestations, 0, 4 tariffs, 0, 0, 8 details, 9000 + 4250 + 1000 - 500
            Assert.Equal("99" + "000002000000000002000000000004000000000000" + "0000008" + "00000013750D", r[9].Substring(0, 63));
            // 9000 + 4250 + 1000 - 500 = 13750 cents, which is 137.50.
            Assert.Equal(137.50m, zkv.Rows[0][1]);
        }

        [Fact]
        public void DBCWithEndBeforeBeginStopsTheRunWithAPrintout()
        {
            Patient(73021, 73001); Patient(73022, 73001);
            DBC(73021, 73021, "7301");
            // This DBC ends a month before it begins.
            DBC(73022, 73022, "7301", "2024-05-01", "2024-04-01");
            string[] pdf = InvoicePrintTests.Afdrukken("Ongeldige DBC Data", 1, () =>
            {
                InvoicePrintTests.PrintVanuitVoorbeeld();
                FactuurClass.UitvoerenDBCFacturering(1);
            });
            // The DBC is removed before the asserts, so it is gone even when one of them fails.
            Database.Voer("delete from BS01PatientDBC where DBCNummer = 73022");
            Assert.Single(pdf);
            Assert.Contains("73022", pdf[0]);
            Assert.Contains("1-5-2024", pdf[0]);
            // The invalid DBC stops the whole run: nothing is priced, and the valid 73021 keeps an
            // empty FactuurNummer.
            Assert.Equal(0, Database.Lees("select * from BS01PatientDBCFactuur where DBCNummer between 73000 and 73999").Rows.Count);
            Assert.Equal("", Database.Lees("select FactuurNummer from BS01PatientDBC where DBCNummer = 73021").Rows[0][0]);
        }

        [Fact]
        public void RunTotalsAndErrorsArePrinted()
        {
            Patient(73031, 73001); Patient(73032, 73001);
            // Errors of a test patient are expected to stay off the error printout.
            Database.Voer("update BS01Patient set TestPatient = 1 where PatientNummer = 73032");
            // The invoices and errors belong to runs 73900 and 73901, so the printouts can be
            // checked to hold run 73900 alone.
            Database.Voer("insert into BS01ZKVFacturen (FactuurNummer, ZKVNummer, AantalPrestatierecords, Bedrag, DatumFactuur, Runnummer) values ('EI73031', 73001, 2, 265.00, '2024-07-01', 73900), "
                + "('EI73032', 73002, 1, 132.50, '2024-07-01', 73900), ('EI73033', 73002, 1, 10.00, '2024-07-01', 73901)");
            Database.Voer("insert into BS01FacturenFoutmeldingen (PatientNummer, DBCNummer, Foutmelding, Runnummer) values (73031, 73041, 'Geen geldige eindklasse gevonden', 73900), "
                + "(73031, 73042, 'Honorarium = 0', 73901), (73032, 73043, 'Geen geldige eindklasse gevonden', 73900)");
            string[] pdf = InvoicePrintTests.Afdrukken("runnummer 73900", 2, () =>
            {
                InvoicePrintTests.PrintVanuitVoorbeeld();
                FactuurClass.AfdrukFactuurTotalen(73900);
                InvoicePrintTests.PrintVanuitVoorbeeld();
                FactuurClass.AfdrukFactuurFoutmeldingen(73900);
            });
            Assert.Equal(2, pdf.Length);
            // Mono prints in points, not 1/100 inch: the amounts (right of 5.95 inch) and the message (in a rectangle) are lost
            string totalen = pdf.Single(p => p.Contains("Overzicht facturering"));
            foreach (string tekst in new[] { "EI Noord 73", "EI Zuid 73", "EI73031", "EI73032" })
                Assert.Contains(tekst, totalen);
            // EI73033 belongs to run 73901.
            Assert.DoesNotContain("EI73033", totalen);
            string fouten = pdf.Single(p => p.Contains("Foutmeldingen facturering"));
            Assert.Contains("73041", fouten);
            // 73042 belongs to run 73901.
            Assert.DoesNotContain("73042", fouten);
            Assert.DoesNotContain("73043", fouten); // a test patient
        }
    }
}
