/*
 * Tests FactuurClass invoicing routines that print or write PDFs. The constructor clears the
 * reserved 72000–72999 range in every table these tests touch and inserts two patients, so each
 * test starts from the same data. Afdrukken remembers the PDFs already in ~/PDF, runs a job and
 * polls for new PDFs holding a marker, pumping Windows Forms messages meanwhile so the job's forms
 * and printing can go on; Wacht polls the same way on any condition, and PrintVanuitVoorbeeld
 * presses print on the next preview. SysteemWaarde sets nWaarde of a BS01SysteemTabel row to a
 * fixed value in the reserved range before a test.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace BeterSysUtil.Tests
{
    /// <summary>
    /// Invoicing jobs that print or write files. Printing goes to the default CUPS queue (cups-pdf, set up by .ci/run);
    /// a test reads back the PDF it lands in.
    /// </summary>
    [Collection("db")]
    public class InvoicePrintTests
    {
        /// <summary>
        /// xUnit creates an instance per test, so these deletes and the two inserts run before
        /// every test.
        /// </summary>
        public InvoicePrintTests()
        {
            // Invoice lines are deleted by their invoice sequence number range rather than by
            // patient number.
            Database.Voer("delete from BS01PatientFactuurRegels where PatientFactuurVolgnummer between 72000 and 72999");
            foreach (string t in new[] { "Patient", "PatientAdres", "PatientFacturen", "PatientDBC", "PatientDBCFactuur", "PatientZKV", "FacturenFoutmeldingen", "ZorgSubTrajecten" })
                Database.Voer("delete from BS01" + t + " where PatientNummer between 72000 and 72999");
            // Also clears computer settings and insurers whose own numbers fall in the reserved
            // range.
            Database.Voer("delete from BS01ComputerInstellingen where ComputerInstellingNummer between 72000 and 72999");
            Database.Voer("delete from BSccZiektekostenVerzekeraars where ZKVNummer between 72000 and 72999");
            Patient(72001, "Jansen");
            Patient(72002, "Pietersen");
        }

        /// <summary>
        /// Inserts a patient with derived fields: naam "N" gives PatientNaam "N, A."; patient 72001
        /// gets PatientSofi "123456781" and house number "1", 72002 gets "123456782" and "2".
        /// </summary>
        internal static void Patient(int nummer, string naam)
        {
            Database.Voer("insert into BS01Patient (PatientNummer, PatientNaam, PatientAchternaam, PatientMaatschappelijkeNaam, PatientSofi, PatientGeslacht, PatientGeboorteDatum, TestPatient) values ("
                + nummer + ", '" + naam + ", A.', '" + naam + "', '" + naam + "', '12345678" + (nummer - 72000) + "', 'M', '1970-05-06', 0)");
            Database.Voer("insert into BS01PatientAdres (PAdrNummer, PatientNummer, PAdrDatumIngang, PAdrStraat, PAdrHuisNummer, PAdrPostcode, PAdrPlaats) values ("
                + nummer + ", " + nummer + ", '2020-01-01', 'Factuurstraat', '" + (nummer - 72000) + "', '1234AB', 'Utrecht')");
        }

        /// <summary>
        /// Inserts an invoice already marked printed, numbered "F" plus its sequence number (72001
        /// gives F72001), and one line of quantity 1 with BTWCode '0'; prijs goes into the SQL as
        /// is, so it uses a dot decimal.
        /// </summary>
        private static void Factuur(int volgnummer, int patient, string regel, string prijs)
        {
            Database.Voer("insert into BS01PatientFacturen (PatientFactuurVolgnummer, PatientNummer, PatientFactuurNummer, PatientFactuurDatum, PatientFactuurGeprint, PatientFactuurNaarAV) values ("
                + volgnummer + ", " + patient + ", 'F" + volgnummer + "', '2024-03-01', 1, 0)");
            Database.Voer("insert into BS01PatientFactuurRegels (PatientFactuurRegelVolgnummer, PatientFactuurVolgnummer, ArtikelVolgnummer, ArtikelOmschrijving, ArtikelAantal, ArtikelPrijs, BTWCode) values ("
                + volgnummer + ", " + volgnummer + ", 1, '" + regel + "', 1, " + prijs + ", '0')");
        }

        /// <summary>
        /// Stores a setting for the current user and machine whose sWaarde is the default printer's
        /// name, so the invoice prints to the default CUPS queue.
        /// </summary>
        private static void Printer(int nummer, string omschrijving)
        {
            Database.Voer("insert into BS01ComputerInstellingen (ComputerInstellingNummer, Omschrijving, Gebruiker, Computer, sWaarde) values (" + nummer + ", '" + omschrijving + "', '"
                + Program.Gebruiker + "', '" + Environment.MachineName + "', '" + new System.Drawing.Printing.PrinterSettings().PrinterName + "')");
        }

        // ---- the printer: the default CUPS queue, whose cups-pdf output is read back as text ----

        internal static string Uitvoer(string programma, string argumenten)
        {
            // Runs a program and returns its standard output; it is read to the end before
            // WaitForExit so a full pipe cannot stall the child.
            Process p = Process.Start(new ProcessStartInfo(programma, argumenten) { UseShellExecute = false, RedirectStandardOutput = true });
            string tekst = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return tekst;
        }

        /// <summary>Runs a job; returns the text of each new printed PDF holding the marker, with "Pages:n" in front.</summary>
        internal static string[] Afdrukken(string merkteken, int aantal, Action job)
        {
            // cups-pdf writes into ~/PDF; creating it lets the listing work before anything has
            // been printed.
            string map = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
            Directory.CreateDirectory(map);
            // Files present before the job are ignored, so only its own output counts.
            string[] voor = Directory.GetFiles(map, "*.pdf");
            job();
            var gevonden = new System.Collections.Generic.Dictionary<string, string>();
            // Polls up to 600 times at 50 ms, about 30 seconds, until the wanted number of
            // matching PDFs is found; DoEvents lets the job's windows run on this thread.
            for (int i = 0; i < 600 && gevonden.Count < aantal; i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
                // A matched file is not read again, while a new file without the marker is read
                // again on every pass.
                foreach (string pdf in Directory.GetFiles(map, "*.pdf").Where(f => !voor.Contains(f) && !gevonden.ContainsKey(f)))
                {
                    string tekst = Uitvoer("pdftotext", "\"" + pdf + "\" -");
                    if (tekst.Contains(merkteken))
                        gevonden[pdf] = Uitvoer("pdfinfo", "\"" + pdf + "\"").Split('\n').First(r => r.StartsWith("Pages:")).Replace(" ", "") + "\n" + tekst;
                }
            }
            // Ordered by file name, so callers index the PDFs in the order their names sort.
            return gevonden.OrderBy(g => g.Key).Select(g => g.Value).ToArray();
        }

        internal static void Wacht(Func<bool> klaar)
        {
            // Polls up to 300 times at 50 ms, about 15 seconds, and returns silently on timeout;
            // callers assert afterwards.
            for (int i = 0; i < 300 && !klaar(); i++) { Application.DoEvents(); Thread.Sleep(50); }
        }

        /// <summary>
        /// Answers the next new print preview with its print button, as a user would. Mono's preview, once drawn, leaves
        /// its preview controller on the document: the printer's is put back first, as .NET's preview does.
        /// </summary>
        internal static void PrintVanuitVoorbeeld()
        {
            // Forms open now are recorded so only a preview opened later is answered.
            Form[] oud = Application.OpenForms.Cast<Form>().ToArray();
            Dialogen.Beantwoord<PrintPreviewDialog>(p =>
            {
                // StandardPrintController prints without showing a progress dialog.
                p.Document.PrintController = new System.Drawing.Printing.StandardPrintController();
                p.Document.Print();
                p.Close();
            }, p => !oud.Contains(p));
        }

        internal static void SysteemWaarde(int nummer, int n)
        {
            // Sets nWaarde of the BS01SysteemTabel row whose Volgnummer is given.
            Database.Voer("update BS01SysteemTabel set nWaarde = " + n + " where Volgnummer = " + nummer);
        }

        [Fact]
        public void PatientDBCFactuurPrintsEachOpenDBCInvoiceWithANumber()
        {
            // Row 361 gets a start value inside the reserved range.
            SysteemWaarde(361, 72100);
            Database.Voer("insert into BS01PatientDBC (DBCNummer, PatientNummer, BeginDatum) values (72001, 72001, '2024-01-05'), (72002, 72002, '2024-01-06'), (72003, 72002, '2024-01-07')");
            // Amounts are in cents: 5000 + 12050 gives 170.50 on the invoice row, and 7000 shows
            // as "70,00" on the printout.
            Database.Voer("insert into BS01PatientDBCFactuur (PatientDBCFactuurVolgnummer, DBCNummer, PatientNummer, Begindatum, Einddatum, DBCCode, DeclaratieCode, BedragHonorarium, BedragKosten, BehandelasGevalideerd, Uzovi, Debiteur, DBCFactureerbaar) values "
                + "(72001, 72001, 72001, '2024-01-05', '2024-02-01', '072710001', '72710', 5000, 12050, '7102', '0', '72001', 1), (72002, 72002, 72002, '2024-01-06', '2024-02-02', '072710002', '72711', 7000, 3000, '7102', '0', '72002', 1), "
                + "(72003, 72003, 72002, '2024-01-07', null, '072710003', '72712', 7000, 3000, '7102', '0', '72002', 1)"); // not closed: no invoice yet
            // "07271000" is the common prefix of the DBC codes, so both invoice PDFs match; two
            // are expected since the third DBC has no end date.
            string[] pdf = Afdrukken("07271000", 2, () => FactuurClass.PatientDBCFactuur(1).Wait());
            Assert.Equal(2, pdf.Length);
            Assert.Contains("072710001", pdf[0] + pdf[1]);
            Assert.Contains("70,00", pdf[0] + pdf[1]);
            Assert.All(pdf, t => Assert.Single(Regex.Matches(t, "Factuurnummer:"))); // each its own number only
            // Row 0 is DBC 72001 with its total; rows 0 and 1 must carry different numbers, and
            // row 2 has no invoice number.
            DataTable f = Database.Lees("select d.FactuurNummer, f.PatientFactuurBedrag from BS01PatientDBC d left join BS01PatientFacturen f on f.PatientFactuurVolgnummer = d.DBCNummer where d.DBCNummer between 72001 and 72003 order by d.DBCNummer");
            Assert.Equal(170.50m, f.Rows[0][1]);
            Assert.NotEqual(f.Rows[0][0], f.Rows[1][0]);
            Assert.Equal(DBNull.Value, f.Rows[2][0]);
        }

        /// <summary>
        /// Inserts a sub-trajectory whose number also serves as its care trajectory number, with
        /// bedragen as honorarium and costs in raw SQL such as "10000, 2500", plus that care
        /// trajectory row with ICD10 L40.0.
        /// </summary>
        private static void ZorgSubTraject(int nummer, int patient, string bedragen)
        {
            Database.Voer("insert into BS01ZorgSubTrajecten (ZorgSubTrajectNummer, PatientNummer, ZorgTrajectNummer, ZorgSubTrajectZKV, ZorgSubTrajectZorgProductCode, ZorgSubTrajectGrouperDeclaratieCode, ZorgSubTrajectDiagnoseCode, "
                + "ZorgSubTrajectHonorarium, ZorgSubTrajectKosten, ZorgSubTrajectStartDatum, ZorgSubTrajectEindDatum, ZorgSubTrajectAfsluitReden, ZorgSubTrajectHashZPZV, SpecialismeCode) values ("
                + nummer + ", " + patient + ", " + nummer + ", 72001, '72990012', '150000072', '72', " + bedragen + ", '2024-01-10', '2024-03-10', '01', 'HASH" + nummer + "', '0310')");
            Database.Voer("insert into BS01Zorgtrajecten (ZorgtrajectNummer, ICD10, PatientNummer) values (" + nummer + ", 'L40.0', " + patient + ")");
        }

        [Fact]
        public void CreateDOTPatientInvoiceWritesThePdfAndTheInvoiceRows()
        {
            SysteemWaarde(360, 72100);
            SysteemWaarde(361, 72200);
            Database.Voer("delete from BS01Zorgtrajecten where ZorgtrajectNummer between 72000 and 72999");
            Database.Voer("delete from BS01PatientFacturenGeprint where PatientNummer between 72000 and 72999");
            // The product is stored as '072990012' while the sub-trajectory holds '72990012'; the
            // description check below expects the invoice to find it anyway.
            Database.Voer("delete from BSccZorgproducten where Zorgproductcode = '072990012'");
            Database.Voer("insert into BSccZorgproducten (Zorgproductcode, ZorgproductConsumentenomschrijving) values ('072990012', 'Behandeling van psoriasis')");
            ZorgSubTraject(72001, 72001, "10000, 2500");
            ZorgSubTraject(72002, 72002, "0, 0"); // honorarium 0: not yet through the grouper
            Database.Voer("delete from BS01Behandelingen where BehandelingNummer between 72000 and 72999");
            Database.Voer("insert into BS01Behandelingen (BehandelingNummer, PatientNummer, BehandelingDatum, ZorgactiviteitCode, GrouperSubTraject) values (72001, 72001, '2024-01-10', '190013', 72001)");
            // Creates the invoice for sub-trajectory 72001; its invoice number is then read from
            // that row.
            Assert.True(FactuurClass.CreateDOTPatientInvoice(false, "", false, 72001, false).Result);
            string nummer = Database.Lees("select ZorgSubTrajectFactuurNummer from BS01ZorgSubTrajecten where ZorgSubTrajectNummer = 72001").Rows[0][0].ToString();
            // The PDF is expected at this fixed local path named after the invoice number; terug
            // is a temporary file for the FTP download.
            string lokaal = "c:\\myfiles\\betersys\\01\\" + nummer + ".pdf", terug = Path.GetTempFileName();
            string pdf = Uitvoer("pdftotext", "\"" + lokaal + "\" -");
            // the upload (UploadT, on a thread) lands on the FTP server
            Wacht(() => ScriptaUtil.ScriptaFTPDownload.FTPDownload(ScriptaUtil.Program.FTPServer + "/01/scans/" + nummer + ".pdf", terug, Program.ftpUserID, Program.ftpPassword)
                && File.ReadAllBytes(terug).SequenceEqual(File.ReadAllBytes(lokaal)));
            // Wacht keeps downloading until the copy matches byte for byte or time runs out, so
            // this assert reports a lasting mismatch.
            Assert.Equal(File.ReadAllBytes(lokaal), File.ReadAllBytes(terug));
            // "125,00" is 10000 + 2500 cents; HASH72001, 190013 and the ICD10 code come from the
            // sub-trajectory, treatment and care trajectory rows.
            foreach (string tekst in new[] { "Behandeling van psoriasis", "Jansen, A.", "125,00", "ICD10: L40.0", "190013", "HASH72001", nummer })
                Assert.Contains(tekst, pdf);
            string map = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF"); // the copy printed on the default printer (lp)
            // The printed copy's name ends in "__" plus the invoice number and ".pdf", with a
            // trailing wildcard for whatever follows.
            Wacht(() => Directory.GetFiles(map, "*__" + nummer + ".pdf*").Length > 0);
            Assert.NotEmpty(Directory.GetFiles(map, "*__" + nummer + ".pdf*"));
            Assert.Equal(125m, Database.Lees("select PatientFactuurBedrag from BS01PatientFacturen where PatientFactuurNummer = '" + nummer + "'").Rows[0][0]);
            // The DBC invoice row keeps cents: 12500 against 125 on the patient invoice.
            Assert.Equal(12500m, Convert.ToDecimal(Database.Lees("select BedragHonorarium + BedragKosten from BS01PatientDBCFactuur where DBCNummer = 72001").Rows[0][0]));
            Assert.Equal(1, Database.Lees("select * from BS01PatientFacturenGeprint where FactuurNummer = '" + nummer + "'").Rows.Count);

            // Queues OK for the message box the next call shows when refusing a zero honorarium.
            Dialogen.BeantwoordMelding(DialogResult.OK); // "Honorarium is 0 ..."
            Assert.False(FactuurClass.CreateDOTPatientInvoice(false, "", false, 72002, false).Result);
            // The refused sub-trajectory gets no invoice number; ifnull turns null into "" for the
            // comparison.
            Assert.Equal("", Database.Lees("select ifnull(ZorgSubTrajectFactuurNummer, '') from BS01ZorgSubTrajecten where ZorgSubTrajectNummer = 72002").Rows[0][0]);
            // a sub-trajectory whose care trajectory row is missing
            ZorgSubTraject(72003, 72001, "10000, 2500");
            Database.Voer("delete from BS01Zorgtrajecten where ZorgtrajectNummer = 72003");
            // With its care trajectory row deleted, the invoice is still created and true
            // returned.
            Assert.True(FactuurClass.CreateDOTPatientInvoice(false, "", false, 72003, false).Result);
        }

        /// <summary>
        /// Prints two patient invoices, the second call with its third argument true, and answers a
        /// print preview with print between the calls; each call must return "".
        /// </summary>
        [Fact]
        public void AfdrukFactuurPrintsEachPatientInvoice()
        {
            Factuur(72001, 72001, "Consult dermatoloog", "80.00");
            Factuur(72002, 72002, "Verband", "12.50");
            Printer(72001, "PrinterFactuur");
            // "F7200" matches both F72001 and F72002; the PDFs come back sorted by file name,
            // patient 72001's first.
            string[] pdf = Afdrukken("F7200", 2, () =>
            {
                Assert.Equal("", FactuurClass.AfdrukFactuur(72001, false, false).Result);
                PrintVanuitVoorbeeld();
                Assert.Equal("", FactuurClass.AfdrukFactuur(72002, false, true).Result);
            });
            Assert.Equal(2, pdf.Length);
            Assert.Contains("Consult dermatoloog", pdf[0]);
            Assert.Contains("Jansen", pdf[0]);
            // The price 12.50 from the SQL is printed with a comma decimal.
            Assert.Contains("Verband", pdf[1]);
            Assert.Contains("12,50", pdf[1]);
        }
    }
}
