/*
 * Integration tests for Factuur309Class, which writes ZH309 files of fixed 610-character records
 * per insurer and records the invoice in the database. Before each test the constructor empties
 * the output folder and every table row keyed 74000-74999, and points this machine's
 * Factuurbestanden setting at that folder. It then sets up two insurers, one diagnosis and four
 * patients, two per insurer, each with one billable sub-trajectory and one treatment. A run needs
 * RunnummerCreate first, then CreateEIFactuur, as Factureer shows; a credit note needs a run
 * number and an invoice already made. Tests check the written files by record type and the rows in
 * the invoice tables.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Xunit;

namespace BeterSysUtil.Tests
{
    /// <summary>
    /// The ZH309 insurer file (Factuur309Class): run number, the file per insurer (610-character records) and the credit note.
    /// </summary>
    [Collection("db")]
    public class Zh309FileTests
    {
        /// <summary>
        /// A temporary output folder, stored with its trailing slash as this machine's
        /// Factuurbestanden setting. Deleting it before each test means no file from an earlier run
        /// remains.
        /// </summary>
        private static readonly string map = Path.Combine(Path.GetTempPath(), "zh309-74") + "/";

        public Zh309FileTests()
        {
            if (Directory.Exists(map))
                Directory.Delete(map, true);
            foreach (string t in new[] { "Patient", "PatientAdres", "PatientZKV", "ZorgSubTrajecten", "Zorgtrajecten", "Behandelingen", "PatientFacturen", "PatientDBCFactuur", "FacturenFoutmeldingen" })
                Database.Voer("delete from BS01" + t + " where PatientNummer between 74000 and 74999");
            Database.Voer("delete from BS01ZKVFacturen where ZKVNummer between 74000 and 74999");
            Database.Voer("delete from BS01FactuurZorgSubTrajecten where ZorgSubTrajectNummer between 74000 and 74999");
            Database.Voer("delete from BSccZiektekostenVerzekeraars where ZKVNummer between 74000 and 74999");
            Database.Voer("delete from BSccICD10Diagnose where ICD10Nummer between 74000 and 74999");
            // The setting is keyed by machine name, so it is deleted and re-inserted for this
            // machine only.
            Database.Voer("delete from BS01ComputerInstellingen where Computer = '" + Environment.MachineName + "' and Omschrijving like 'Factuurbestanden%'");
            Database.Voer("insert into BS01ComputerInstellingen (Omschrijving, Computer, sWaarde) values ('Factuurbestanden', '" + Environment.MachineName + "', '" + map + "')");
            // Both insurers have ZKVEI 1, with Uzovi codes 7401 and 7402. These must match the
            // run's Uzovi, which is computed as the insurer number minus 66600.
            Database.Voer("insert into BSccZiektekostenVerzekeraars (ZKVNummer, ZKVUzovi, ZKVRoepnaam, ZKVEI, ZKVDatumVanaf) values (74001, '7401', 'ZH Noord', 1, '2000-01-01'), (74002, '7402', 'ZH Zuid', 1, '2000-01-01')");
            Database.Voer("insert into BSccICD10Diagnose (ICD10Nummer, ICD10Code) values (74001, 'L40.0')");
            // The PatientFactuurVolgnummer counter and system rows 361 to 363 are set to fixed
            // values, so the first run's invoice number comes out as ZH74001 and the second's as
            // ZH74002.
            Database.Voer("update BS01SysteemTabel set nWaarde = 74100 where Omschrijving = 'PatientFactuurVolgnummer'");
            InvoicingTests.SysteemWaarde(361, 74000, "");
            InvoicingTests.SysteemWaarde(362, 0, "ZH");
            InvoicingTests.SysteemWaarde(363, 0, "");
            // Amounts are honorarium and costs in cents. Insurer 74001 gets 10000+2550 and
            // 20000+0, 325,50 in all. Insurer 74002 gets 5000+1000, which is 60,00, because
            // patient 74004 is skipped.
            Patient(74001, 74001, "111222333", "POL74001", "10000, 2550");
            Patient(74002, 74001, "123456782", "POL74002", "20000, 0");
            Patient(74003, 74002, "222333443", "POL74003", "5000, 1000");
            Patient(74004, 74002, "333444555", "P4", "7000, 0"); // policy number too short: checked, skipped
        }

        /// <summary>A patient with address and policy, and a care sub-trajectory (honorarium, kosten in cents) ready to invoice, with one treatment.</summary>
        private static void Patient(int nr, int zkv, string bsn, string polis, string bedragen)
        {
            // The BSN goes into PatientSofi. The policy number goes on an insurance row from
            // 2020-01-01 with no end date.
            Database.Voer("insert into BS01Patient (PatientNummer, PatientNaam, PatientAchternaam, PatientVoorletters, PatientSofi, PatientGeslacht, PatientGeboorteDatum, TestPatient) values ("
                + nr + ", 'Zeeman, A.', 'Zeeman', 'A.', '" + bsn + "', 'V', '1960-02-03', 0)");
            Database.Voer("insert into BS01PatientAdres (PAdrNummer, PatientNummer, PAdrDatumIngang, PAdrStraat, PAdrHuisNummer, PAdrPostcode, PAdrPlaats) values ("
                + nr + ", " + nr + ", '2020-01-01', 'Kade', '12', '3511AB', 'Utrecht')");
            // The patient row points at its address only after the address exists.
            Database.Voer("update BS01Patient set PAdrNummer = " + nr + " where PatientNummer = " + nr);
            Database.Voer("insert into BS01PatientZKV (PatZKVNummer, PatientNummer, ZKVNummer, PatZKVDatumIngang, PatZKVInschrijfnummer) values (" + nr + ", " + nr + ", " + zkv + ", '2020-01-01', '" + polis + "')");
            Database.Voer("insert into BS01Zorgtrajecten (ZorgtrajectNummer, PatientNummer, ICD10) values (" + nr + ", " + nr + ", '74001')");
            // A billable sub-trajectory from 2024-02-01 to 2024-05-01, with the insurer number as
            // text and Uzovi zkv - 66600 (74001 gives 7401). The bedragen string is spliced in as
            // the honorarium and cost values, so it must hold two comma-separated numbers.
            Database.Voer("insert into BS01ZorgSubTrajecten (ZorgSubTrajectNummer, PatientNummer, ZorgTrajectNummer, ZorgSubTrajectZKV, ZorgSubTrajectUzovi, ZorgSubTrajectFacturabel, ZorgSubTrajectHonorarium, ZorgSubTrajectKosten, "
                + "ZorgSubTrajectStartDatum, ZorgSubTrajectEindDatum, ZorgSubTrajectZorgProductCode, ZorgSubTrajectGrouperDeclaratieCode, ZorgSubTrajectDiagnoseCode, ZorgSubTrajectAfsluitReden, ZorgSubTrajectZorgtype, "
                + "ZorgSubTrajectVerwijzer, ZorgSubTrajectHashZPZV, GrouperCertificaat, SoftwareName, SpecialismeCode) values (" + nr + ", " + nr + ", " + nr + ", '" + zkv + "', '" + (zkv - 66600) + "', 1, " + bedragen
                + ", '2024-02-01', '2024-05-01', '990017021', '150745', '1234', '1', '11', '01012345', 'HASH" + nr + "', '01', 'BS', '0310')");
            // One treatment on the start date, tied to the care trajectory and the sub-trajectory
            // by the patient number.
            Database.Voer("insert into BS01Behandelingen (BehandelingNummer, PatientNummer, BehandelingDatum, ZorgactiviteitCode, ZorgTraject, GrouperSubTraject) values ("
                + nr + ", " + nr + ", '2024-02-01', '190013', '" + nr + "', " + nr + ")");
        }

        /// <summary>The file of one insurer, as a run would make it (a run number, then the file).</summary>
        private Factuur309Class Factureer(int zkv)
        {
            // Errors go to pubFoutmeldingen instead of dialogs, and the invoicing year 2024
            // matches the sub-trajectories' dates.
            Factuur309Class f = new Factuur309Class { dtVestiging = Program.dtVestiging, ZKVNummer = zkv, Uzovi = (zkv - 66600).ToString(), JaarFactureren = 2024, pubFoutmeldingenInteractief = false };
            Assert.True(f.RunnummerCreate().Result);
            Assert.True(f.CreateEIFactuur().Result);
            return f;
        }

        private static string Soorten(string[] regels)
        {
            // The first two characters of each record are its type, so the joined list of types
            // shows the file's structure.
            return string.Join(",", regels.Select(r => r.Substring(0, 2)));
        }

        [Fact]
        public void RunnummerCreateTakesTheNextRunNumber()
        {
            // Each RunnummerCreate takes the next value of the RunNummer counter, so from 74500
            // the two instances get 74501 and 74502.
            Database.Voer("update BS01SysteemTabel set nWaarde = 74500 where Omschrijving = 'RunNummer'");
            Factuur309Class a = new Factuur309Class(), b = new Factuur309Class();
            Assert.True(a.RunnummerCreate().Result);
            Assert.True(b.RunnummerCreate().Result);
            Assert.Equal(new[] { 74501, 74502 }, new[] { a.Runnummer, b.Runnummer });
        }

        [Fact]
        public void CreateEIFactuurWritesAFilePerInsurerAndTheInvoiceRows()
        {
            Factuur309Class noord = Factureer(74001), zuid = Factureer(74002);
            Assert.Equal("ZH74001", noord.pubFactuurNummer);
            Assert.Equal("ZH74002", zuid.pubFactuurNummer);
            // Each file has header 01, then 02, 04, 06 and 16 per patient, then trailer 99. Two
            // patients make 1 + 2×4 + 1 = 10 records; one patient makes 6.
            Assert.Equal("01,02,04,06,16,02,04,06,16,99", Soorten(File.ReadAllLines(noord.pubFacturenGeschreven.Single())));
            Assert.Equal("01,02,04,06,16,99", Soorten(File.ReadAllLines(zuid.pubFacturenGeschreven.Single())));
            // The file name is today's date as yyyyMMdd, followed by the invoice number and .txt.
            Assert.EndsWith(DateTime.Today.ToString("yyyyMMdd") + "ZH74001.txt", noord.pubFacturenGeschreven[0]);
            DataTable zst = Database.Lees("select ZorgSubTrajectNummer, ZorgSubTrajectFactuurNummer from BS01ZorgSubTrajecten where PatientNummer between 74001 and 74003 order by 1");
            // Sub-trajectories 74001-74003 get their insurer's invoice number; 74004 lies outside
            // the query's range.
            Assert.Equal(new object[] { "ZH74001", "ZH74001", "ZH74002" }, zst.Rows.Cast<DataRow>().Select(r => r[1]).ToArray());
            DataTable zkv = Database.Lees("select ZKVNummer, Bedrag, AantalPrestatieRecords, length(ZKVEIFactuur) from BS01ZKVFacturen where ZKVNummer between 74000 and 74999 order by 1");
            // Per insurer the row holds the total in euros (325.50 and 60), the number of service
            // records, and the stored file text of 10 or 6 records of 610 characters.
            Assert.Equal(new object[] { 74001, 325.50m, 2, 10 * 610 }, zkv.Rows[0].ItemArray);
            Assert.Equal(new object[] { 74002, 60m, 1, 6 * 610 }, zkv.Rows[1].ItemArray);
            DataTable pf = Database.Lees("select PatientNummer, PatientFactuurNummer, PatientFactuurBedrag from BS01PatientFacturen where PatientNummer between 74000 and 74999 order by 1");
            Assert.Equal(3, pf.Rows.Count);
            // Patient 74001's invoice is 10000+2550 cents, which is 125.50 euros. BedragHonorarium
            // in the DBC row below stays in cents (20000 for 74002).
            Assert.Equal(125.50m, pf.Rows[0][2]);
            DataTable dbc = Database.Lees("select DBCNummer, FactuurNummer, BedragHonorarium from BS01PatientDBCFactuur where PatientNummer between 74000 and 74999 order by 1");
            Assert.Equal(new object[] { 74002, "ZH74001", 20000m }, dbc.Rows[1].ItemArray);
            // There is one link row per invoiced sub-trajectory, three in all.
            Assert.Equal(3, Database.Lees("select * from BS01FactuurZorgSubTrajecten where ZorgSubTrajectNummer between 74000 and 74999").Rows.Count);
        }

        [Fact]
        public void ZH309RecordsAre610CharactersWithHeaderAndTrailerTotals()
        {
            string[] r = File.ReadAllLines(Factureer(74001).pubFacturenGeschreven.Single());
            Assert.All(r, regel => Assert.Equal(610, regel.Length));
            // The header holds Uzovi 7401 at position 26 and the period 2024-02-01 to 2024-05-01
            // as two yyyyMMdd dates at 64. The invoice number follows at 80, padded to 12
            // characters.
            Assert.Equal("0110109", r[0].Substring(0, 7));
            Assert.Equal("7401", r[0].Substring(26, 4));
            Assert.Equal("12345678", r[0].Substring(54, 8));
            Assert.Equal("2024020120240501", r[0].Substring(64, 16));
            Assert.Equal("ZH74001     ", r[0].Substring(80, 12));
            // The patient record holds a 12-digit line number (1) followed by the 9-digit BSN, and
            // the policy number padded to 15 characters.
            Assert.Equal("000000000001111222333", r[1].Substring(2, 21));
            Assert.Equal("POL74001       ", r[1].Substring(27, 15));
            Assert.Equal("000000000005123456782", r[5].Substring(2, 21)); // second patient: line numbers go on
            // 2 insured, 0 debtors, 2 services, 2 tariffs, 2 care activities, 0; 8 records; 325,50 debit
            Assert.Equal("99000002000000000002000002000002000000000000800000032550D", r[9].Substring(0, 57));
        }

        [Fact]
        public void CreateEIFactuurSkipsAPatientWithABadPolicyNumberAndWritesTheErrorRow()
        {
            // Patient 74003 is still written, as asserted below. The only message is about 74004's
            // policy, so the missing care-demand code adds nothing to pubFoutmeldingen.
            Database.Voer("update BS01ZorgSubTrajecten set SpecialismeCode = '0320' where ZorgSubTrajectNummer = 74003"); // a specialism without a row: no care demand code
            Factuur309Class zuid = Factureer(74002);
            DataTable fout = Database.Lees("select DBCNummer, Foutmelding, Runnummer from BS01FacturenFoutmeldingen where PatientNummer = 74004");
            // The error row carries the DBC number, the message and the number of this run.
            Assert.Equal(74004, fout.Rows[0][0]);
            Assert.Equal("Polisnummer korter dan 5 tekens", fout.Rows[0][1]);
            Assert.Equal(zuid.Runnummer, fout.Rows[0][2]);
            Assert.Equal(new[] { "Polisnummer korter dan 5 tekens" }, zuid.pubFoutmeldingen);
            DataTable zst = Database.Lees("select ControleerPatient, ZorgSubTrajectFactuurNummer from BS01ZorgSubTrajecten where ZorgSubTrajectNummer = 74004");
            // The skipped sub-trajectory keeps ControleerPatient 0 and gets no invoice number; the
            // flag column reads back as sbyte.
            Assert.Equal(new object[] { (sbyte)0, DBNull.Value }, zst.Rows[0].ItemArray);
            // The skipped patient's BSN is absent from the file, while the other patient's is
            // present.
            Assert.DoesNotContain(File.ReadAllLines(zuid.pubFacturenGeschreven.Single()), regel => regel.Contains("333444555"));
            Assert.Contains(File.ReadAllLines(zuid.pubFacturenGeschreven.Single()), regel => regel.Contains("222333443"));
        }

        [Fact]
        public void CreateCreditNoteWritesTheCreditFileAndNegativeRows()
        {
            Factureer(74001);
            // The credit note starts from the DBC invoice row made for sub-trajectory 74001.
            int volgnummer = Convert.ToInt32(Database.Lees("select PatientDBCFactuurVolgnummer from BS01PatientDBCFactuur where DBCNummer = 74001").Rows[0][0]);
            // The declaration period 2024-02-01 to 2024-05-02 encloses the sub-trajectory's dates.
            Factuur309Class c = new Factuur309Class { ZKVNummer = 74001, pubDeclaratieVanaf = new DateTime(2024, 2, 1), pubDeclaratieTotmet = new DateTime(2024, 5, 2) };
            Assert.True(c.RunnummerCreate().Result);
            Assert.True(c.CreateCreditNote(volgnummer).Result);
            // The credit file is named after the invoice number with a C suffix.
            Assert.EndsWith("ZH74001C.txt", c.pubFacturenGeschreven.Single());
            string[] r = File.ReadAllLines(c.pubFacturenGeschreven[0]);
            // One credited patient gives the six-record layout.
            Assert.Equal("01,02,04,06,16,99", Soorten(r));
            Assert.All(r, regel => Assert.Equal(610, regel.Length));
            Assert.Equal("00012550C000000012550C7400102", r[3].Substring(93, 29)); // credit amount, then its reference and the debit's
            Assert.Equal("7400101", r[3].Substring(135, 7));
            // The trailer total is 12550 cents marked C, the credit counterpart of the debit
            // trailer's D.
            Assert.Equal("00000012550C", r[5].Substring(45, 12));
            // Stored amounts are negated: -125.50 euros on the patient and insurer invoices, and
            // the honorarium as -10000 cents.
            Assert.Equal(-125.50m, Database.Lees("select PatientFactuurBedrag from BS01PatientFacturen where PatientFactuurNummer = 'ZH74001C'").Rows[0][0]);
            Assert.Equal(new object[] { -10000m, 74001 }, Database.Lees("select BedragHonorarium, ZKVNummer from BS01PatientDBCFactuur where FactuurNummer = 'ZH74001C'").Rows[0].ItemArray);
            Assert.Equal(-125.50m, Database.Lees("select Bedrag from BS01ZKVFacturen where FactuurNummer = 'ZH74001C'").Rows[0][0]);
        }
    }
}
