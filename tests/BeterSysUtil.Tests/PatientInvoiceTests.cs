/*
 * Integration tests for patient invoice output, sharing the "db" collection and using keys
 * 75000-75999. The constructor clears invoice lines, invoices, addresses and patients in that
 * range, then recreates two patients through InvoicePrintTests.Patient. Factuur adds a printed
 * invoice with one line. The tests drive the print paths end to end and check the produced PDF or
 * PostScript by extracting its text with Ghostscript, pdftotext or pdfimages. Where output appears
 * after a call returns, they poll through InvoicePrintTests.Wacht.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace BeterSysUtil.Tests
{
    /// <summary>
    /// Invoicing jobs around the patient invoice: the 2017 invoice, the Contact Guide import, the invoice to PDF and the
    /// clinic's letterhead. Keys 75000-75999.
    /// </summary>
    [Collection("db")]
    public class PatientInvoiceTests
    {
        public PatientInvoiceTests()
        {
            // Invoice lines are cleared by their invoice-number range; the other tables are
            // cleared by patient number.
            Database.Voer("delete from BS01PatientFactuurRegels where PatientFactuurVolgnummer between 75000 and 75999");
            foreach (string t in new[] { "Patient", "PatientAdres", "PatientFacturen" })
                Database.Voer("delete from BS01" + t + " where PatientNummer between 75000 and 75999");
            InvoicePrintTests.Patient(75001, "Jansen");
            InvoicePrintTests.Patient(75002, "Pietersen");
        }

        private static void Factuur(int volgnummer, int patient, string regel, string aantal, string prijs)
        {
            // The invoice has PatientFactuurGeprint 1 and PatientFactuurNaarAV 0. Its number is
            // "F" plus the sequence number, so 75001 gives F75001.
            Database.Voer("insert into BS01PatientFacturen (PatientFactuurVolgnummer, PatientNummer, PatientFactuurNummer, PatientFactuurDatum, PatientFactuurGeprint, PatientFactuurNaarAV) values ("
                + volgnummer + ", " + patient + ", 'F" + volgnummer + "', '2024-03-01', 1, 0)");
            // The line number equals the invoice number, and the VAT code is '0'. The quantity
            // goes in as text, while the price goes in unquoted, so it must use a decimal point.
            Database.Voer("insert into BS01PatientFactuurRegels (PatientFactuurRegelVolgnummer, PatientFactuurVolgnummer, ArtikelVolgnummer, ArtikelOmschrijving, ArtikelAantal, ArtikelPrijs, BTWCode) values ("
                + volgnummer + ", " + volgnummer + ", 1, '" + regel + "', '" + aantal + "', " + prijs + ", '0')");
        }

        /// <summary>The text of a printed file, PDF or PostScript (Ghostscript reads both; Mono prints to file as PostScript).</summary>
        private static string Tekst(string bestand)
        {
            // txtwrite with -sOutputFile=- sends the extracted text to standard output, which
            // Uitvoer returns.
            return InvoicePrintTests.Uitvoer("gs", "-q -dNOPAUSE -dBATCH -dSAFER -sDEVICE=txtwrite -sOutputFile=- \"" + bestand + "\"");
        }

        /// <summary>The invoice template on the file server, as the options screen uploads it; the local copy of the file.</summary>
        private static string Template()
        {
            // A 210 by 297 pixel page-shaped image is cleared to one colour, so the downloaded
            // copy can be compared byte for byte with this file.
            string jpg = Path.Combine(Path.GetTempPath(), "nvz75000.jpg");
            using (Bitmap b = new Bitmap(210, 297))
            {
                using (Graphics g = Graphics.FromImage(b)) g.Clear(Color.AliceBlue);
                b.Save(jpg, ImageFormat.Jpeg);
            }
            // The upload must succeed for the print code to find a template. The local path is
            // returned for comparison.
            Assert.True(Formulieren.FTPUpload(jpg, 1, "Factuurtemplate2017.jpg"));
            return jpg;
        }

        [Fact]
        public void PrintFactuurNVZPrintsOrKeepsEachInvoiceOnTheDownloadedTemplate()
        {
            // The local template is deleted and the static downloaded flag cleared, which makes
            // PrintFactuurNVZ download it again. The byte comparison below then shows the file
            // came from the upload.
            string jpg = Template(), template = @"c:\myfiles\betersys\01\FactuurTemplate2017.jpg";
            File.Delete(template);
            clBeterSysFactuur2017.FactuurTemplateGedownload = false;
            Factuur(75001, 75001, "Consult NVZ", "3", "7.25");
            Factuur(75002, 75002, "Zalf NVZ", "1", "80.00");
            string mail = Path.Combine(Path.GetTempPath(), "F75001.pdf");
            File.Delete(mail);
            // Passing a mail path keeps the invoice as a PDF at that path. 3 times 7.25 gives the
            // line total 21,75, printed with a decimal comma.
            Assert.True(clBeterSysFactuur2017.PrintFactuurNVZ(75001, 75001, true, mail)); // to be sent by mail: kept as PDF
            Assert.Equal(File.ReadAllBytes(jpg), File.ReadAllBytes(template));
            string pdf = InvoicePrintTests.Uitvoer("pdftotext", "\"" + mail + "\" -");
            foreach (string tekst in new[] { "De heer Jansen", "Factuurstraat 3001", "1234AB Utrecht", "Factuurnummer: F75001", "Patientnummer: 75001", "Consult NVZ", "7,25", "21,75" })
                Assert.Contains(tekst, pdf);
            // pdfimages -list prints one row per embedded image, so a row of type image shows the
            // template is drawn on the page.
            Assert.Contains(" image ", InvoicePrintTests.Uitvoer("pdfimages", "-list \"" + mail + "\"")); // the template behind it

            // printed on the default printer (lp); cups-pdf names its copy after the file
            string map = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
            // The timestamp is taken before printing so only a file written by this run counts.
            // The printer copy appears later, hence the wait.
            DateTime voor = DateTime.Now;
            Assert.True(clBeterSysFactuur2017.PrintFactuurNVZ(75002, 75002));
            Func<bool> geprint = () => Directory.GetFiles(map, "Factuur_F75002*.pdf").Any(f => File.GetLastWriteTime(f) >= voor);
            InvoicePrintTests.Wacht(geprint);
            Assert.True(geprint());
        }

        [Fact]
        public void ImportContactGuideSplitsTheExportedDebtorOnQuotedCommas()
        {
            string csv = @"L:\AccountView\Velrazo\Debtors.csv"; // one file of that name in the working folder
            // Two rows, the first ending in CR LF and the second in LF, with a comma inside the
            // quoted name field.
            File.WriteAllText(csv, "\"75001\",\"Jansen, A.\",\"Factuurstraat 1\",\"1234AB\",\"Utrecht\"\r\n\"75002\",\"Bakker\",\"Kade 2\",\"3511AB\",\"Utrecht\"\n");
            try
            {
                // Both rows come back as one flat array of ten fields. The quoted name with its
                // comma stays a single field.
                Assert.Equal(new[] { "75001", "Jansen, A.", "Factuurstraat 1", "1234AB", "Utrecht", "75002", "Bakker", "Kade 2", "3511AB", "Utrecht" }, ZorgFactuur.ImportContactGuide());
            }
            finally
            {
                File.Delete(csv);
            }
            // OK is queued as the answer to the error dialog so the test does not block on it.
            Dialogen.BeantwoordMelding(DialogResult.OK); // no export: the error is shown, nothing read
            Assert.Null(ZorgFactuur.ImportContactGuide());
        }

        [Fact]
        public void AfdrukFactuurToPdfWritesTheInvoiceWhereTheCodeSays()
        {
            Template();
            Factuur(75003, 75001, "Lasertherapie NVZ", "2", "45.00");
            // The expected path is Factuur_ plus the invoice number, then the patient number.
            string pad = @"C:\myfiles\betersys\01\Verkoopfacturen\Factuur_F75003_75001.pdf";
            File.Delete(pad);
            // pubPatientNummer is static, so it is reset to -1 in finally to keep it from leaking
            // into other tests.
            FactuurClass.pubPatientNummer = 75001; // as the caller sets it
            try
            {
                // The returned path is checked at once, but the PDF is written later. The test
                // therefore waits until the file exists and its text holds the invoice number.
                Assert.Equal(pad, FactuurClass.AfdrukFactuur(75003, false, false, true).Result);
            }
            finally
            {
                FactuurClass.pubPatientNummer = -1;
            }
            InvoicePrintTests.Wacht(() => File.Exists(pad) && Tekst(pad).Contains("F75003"));
            string tekst = Tekst(pad);
            // 45,00 is the unit price with a decimal comma, and the customer number appears after
            // "Klantnummer:".
            foreach (string t in new[] { "Jansen, A.", "Klantnummer: 75001", "Lasertherapie NVZ", "45,00" })
                Assert.Contains(t, tekst);
        }

        [Fact]
        public void AfdrukNAWZBCPrintsTheLetterheadOfTheClinic()
        {
            Database.Voer("delete from BSccVestigingen where VestigingNummer = 2");
            // Branch 2 is created with VestNAWOpFactuur 0. Program.Vestiging is static, so it is
            // switched here and restored in finally, where the row is also removed.
            Database.Voer("insert into BSccVestigingen (VestigingNummer, VestigingNaam, VestNAWOpFactuur) values (2, 'Kliniek Oost', 0)");
            int vestiging = Program.Vestiging;
            Program.Vestiging = 2;
            try
            {
                string[] pdf = InvoicePrintTests.Afdrukken("Zorggroep Voorbeeld Oost", 1, () => FactuurClass.AfdrukNAWZBC(2));
                Assert.Single(pdf); // one page; libgdiplus draws the page's hundredths of an inch as points, so only the heading stays on it
                Assert.StartsWith("Pages:1", pdf[0]);
            }
            finally
            {
                Program.Vestiging = vestiging;
                Database.Voer("delete from BSccVestigingen where VestigingNummer = 2");
            }
        }
    }
}
