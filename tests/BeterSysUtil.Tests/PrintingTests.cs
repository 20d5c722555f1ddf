/*
 * Runs the prescription, appointment-card, treatment, revenue, work-in-progress, report and DIS
 * print jobs against seeded database rows, then checks the text of the PDF each job produces. A
 * job prints to the default CUPS queue. Afdruk snapshots the cups-pdf output folder, runs the job
 * while pumping Windows Forms messages, and returns the first new PDF whose extracted text holds a
 * marker. Dialogs a job opens (message boxes, printer choice, print preview) are answered by
 * timers registered through Antwoord before the job starts, because the job blocks while they are
 * open. The pricing tests call the price lookup directly and compare its out values.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace BeterSysUtil.Tests
{
    /// <summary>
    /// Printing jobs. They print on the default printer (the cups-pdf queue .ci/run sets up); a test reads
    /// the PDF that lands in the cups-pdf folder. Previews are printed from the preview as a user would.
    /// libgdiplus clips text on a printer page (right-aligned text near the right edge, text drawn in a
    /// rectangle), so the tests look for text drawn at a point.
    /// </summary>
    [Collection("db")]
    public class PrintingTests
    {
        /// <summary>
        /// Tables keyed by PatientNummer that the constructor clears for the test range; each name
        /// gets the BS01 prefix, so "Patient" becomes BS01Patient.
        /// </summary>
        static readonly string[] Tabellen = { "Patient", "PatientAdres", "PatientZKV", "Behandelingen", "PatientPrescriptions", "Afspraken",
            "PatientDBC", "PatientDBCFactuur", "PatientFacturen" };

        /// <summary>
        /// xUnit builds a new instance for each test, so this runs before every test. It deletes
        /// each row in the 61000–61999 range from the tables the tests write, then seeds two
        /// patients, two insurers and one link from patient 61001 to insurer 61001. Every test
        /// therefore starts from the same rows, whatever an earlier or failed run left behind.
        /// </summary>
        public PrintingTests()
        {
            // Invoice lines carry no PatientNummer, so they are cleared by their own invoice
            // number range.
            Database.Voer("delete from BS01PatientFactuurRegels where PatientFactuurVolgnummer between 61000 and 61999");
            foreach (string t in Tabellen)
                Database.Voer("delete from BS01" + t + " where PatientNummer between 61000 and 61999");
            Database.Voer("delete from BS01ComputerInstellingen where ComputerInstellingNummer between 61000 and 61999");
            Database.Voer("delete from BS01Medicine where MedicineNumber between 61000 and 61999");
            Database.Voer("delete from BS01Application where ApplicationNumber between 61000 and 61999");
            Database.Voer("delete from BS01Artsen where ArtsNummer between 61000 and 61999");
            Database.Voer("delete from BS01Artikelen where ArtikelVolgNummer between 61000 and 61999");
            Database.Voer("delete from BS01ArtikelGroep where ArtikelGroepVolgnummer between 61000 and 61999");
            Database.Voer("delete from BS01DisAanleverProblemen where DisAanleverNummer between 61000 and 61999");
            Database.Voer("delete from BSccRapportDefinitie where RapportNummer between 61000 and 61999");
            Database.Voer("delete from BSccRapportVelden where RapportNummer between 61000 and 61999");
            Database.Voer("delete from BSccZiektekostenVerzekeraars where ZKVNummer between 61000 and 61999");
            Database.Voer("delete from BS01ZKVContract where ZKVNummer between 61000 and 61999");
            Database.Voer("delete from BS01ZKVPrijsAfspraken where ZKVNummer between 61000 and 61999");
            // Declaration codes are strings, so this range is compared as text.
            Database.Voer("delete from BSccDBCTarieven where DeclaratieCode between '61000' and '61999'");
            Database.Voer("delete from BS01PassantenTarieven where DeclaratieCode between '61000' and '61999'");
            Patient(61001, "Jansen");
            Patient(61002, "Pietersen");
            // Only patient 61001 gets an insurer link. Patient 61002 stays without one, and
            // insurer 61002 is used by the contract pricing test.
            Database.Voer("insert into BSccZiektekostenVerzekeraars (ZKVNummer, ZKVUzovi, ZKVRoepnaam, ZKVDatumVanaf) values (61001, '6101', 'ZorgEen', '2000-01-01'), (61002, '6102', 'ZorgTwee', '2000-01-01')");
            Database.Voer("insert into BS01PatientZKV (PatZKVNummer, PatientNummer, PatZKVDatumIngang, ZKVNummer, PatZKVCOV) values (61001, 61001, '2000-01-01', 61001, '0')");
        }

        /// <summary>
        /// Derives the patient's fields from its number: for 61001 the suffix is 1, giving BSN
        /// 12345671 and house number 1, which tests find back as "12345671" and "Drukkerstraat 1".
        /// The name goes into PatientNaam with ", A." appended and bare into the social name.
        /// </summary>
        private static void Patient(int nummer, string naam)
        {
            Database.Voer("insert into BS01Patient (PatientNummer, PatientNaam, PatientMaatschappelijkeNaam, PatientSofi, PatientGeboorteDatum, TestPatient, PatientHuisartsText) values ("
                + nummer + ", '" + naam + ", A.', '" + naam + "', '1234567" + (nummer - 61000) + "', '1970-05-06', 0, 'Dr. Huis')");
            Database.Voer("insert into BS01PatientAdres (PAdrNummer, PatientNummer, PAdrDatumIngang, PAdrStraat, PAdrHuisNummer, PAdrPostcode, PAdrPlaats) values ("
                + nummer + ", " + nummer + ", '2000-01-01', 'Drukkerstraat', '" + (nummer - 61000) + "', '1234AB', 'Utrecht')");
        }

        // ---- the printer: the default CUPS queue, whose cups-pdf output is read back as text ----

        private static string PdfMap()
        {
            // Takes the first line that begins with "Out " from the cups-pdf config; a commented
            // line such as "#Out ..." does not match. Without the file or such a line, the default
            // below is used.
            string regel = File.Exists("/etc/cups/cups-pdf.conf") ? File.ReadAllLines("/etc/cups/cups-pdf.conf").FirstOrDefault(r => r.StartsWith("Out ")) : null;
            // Substring(4) drops the "Out " keyword and leaves the folder template, e.g.
            // "${HOME}/PDF".
            string map = (regel ?? "Out ${HOME}/PDF").Substring(4).Trim();
            // Expands both placeholders, so "${HOME}/PDF" becomes the PDF folder under the current
            // home directory.
            return map.Replace("${HOME}", Environment.GetEnvironmentVariable("HOME")).Replace("${USER}", Environment.UserName);
        }

        /// <summary>
        /// Runs a command-line tool without a shell and returns everything it wrote to standard
        /// output.
        /// </summary>
        private static string Uitvoer(string programma, string argumenten)
        {
            Process p = Process.Start(new ProcessStartInfo(programma, argumenten) { UseShellExecute = false, RedirectStandardOutput = true });
            // Output is read to the end before waiting for exit; waiting first could hang once the
            // redirected pipe buffer fills.
            string tekst = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return tekst;
        }

        /// <summary>
        /// Runs a job and returns the text of the new PDF that holds the marker (other runs on this machine
        /// print into the same folder), with "Pages:n" in front.
        /// </summary>
        private static string Afdruk(string merkteken, Action job)
        {
            string map = PdfMap();
            Directory.CreateDirectory(map);
            // Files already present are excluded, so a PDF left by an earlier job or test is never
            // taken for this one.
            string[] voor = Directory.GetFiles(map, "*.pdf");
            job();
            // Polls up to 600 times with a 50 ms sleep, about 30 seconds in all, before giving up.
            for (int i = 0; i < 600; i++)
            {
                // Pumps the message queue so Windows Forms timers and any forms the job left open
                // keep getting their messages while the test waits.
                Application.DoEvents();
                Thread.Sleep(50);
                // The folder is listed again on each pass. A new file without the marker, whether
                // still being written or from another run, is read again on the next pass because
                // voor is never updated.
                foreach (string pdf in Directory.GetFiles(map, "*.pdf").Where(f => !voor.Contains(f)))
                {
                    string tekst = Uitvoer("pdftotext", "\"" + pdf + "\" -");
                    if (!tekst.Contains(merkteken))
                        continue;
                    // pdfinfo prints a line like "Pages:          1"; removing the spaces yields
                    // "Pages:1", which is put before the text so tests can check the page count
                    // with Contains.
                    string pages = Uitvoer("pdfinfo", "\"" + pdf + "\"").Split('\n').FirstOrDefault(r => r.StartsWith("Pages:")) ?? "";
                    return pages.Replace(" ", "") + "\n" + tekst;
                }
            }
            // Reached when no new PDF holding the marker appears in time, e.g. when the job
            // printed nothing or a dialog stayed unanswered.
            throw new Exception("Niets afgedrukt in " + map);
        }

        /// <summary>Answers the next new dialog of this type (by type name) as a user would.</summary>
        private static void Antwoord(string soort, Action<Form> antwoord)
        {
            // Forms already open are remembered, so only a dialog opened after this call can
            // match.
            Form[] oud = Application.OpenForms.Cast<Form>().ToArray();
            // A Windows Forms timer ticks on the UI thread only while messages are pumped, by a
            // modal dialog's own loop or by Afdruk's DoEvents. So this must be set up before the
            // blocking call that opens the dialog.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // Matches on the bare type name and visibility, so the dialog class need not be
                // referenced.
                Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Visible && x.GetType().Name == soort && !oud.Contains(x));
                if (f == null)
                    return;
                // Stopped before answering, so one registration answers exactly one dialog.
                timer.Stop();
                antwoord(f);
            };
            timer.Start();
        }

        /// <summary>
        /// The print button of the preview, then closing it. The button prints the document on its printer; Mono's
        /// button does nothing and its preview, once drawn, leaves its own preview controller on the document (then
        /// Print() only redraws the preview), so the printer's controller is put back first, as .NET's preview does.
        /// </summary>
        private static void PrintVanuitVoorbeeld()
        {
            Antwoord("PrintPreviewDialog", f =>
            {
                // The dialog is the preview form, and its Document is the one the job built.
                PrintDocument document = ((PrintPreviewDialog)f).Document;
                document.PrintController = new StandardPrintController();
                document.Print();
                // Closing the preview ends its ShowDialog, letting the job return so Afdruk can
                // look for the PDF.
                f.Close();
            });
        }

        private static void PrinterKiezen()
        {
            // Accepts the printer dialog with its default button. If the dialog has none, it sets
            // DialogResult instead, which closes a modal form.
            Antwoord("DialogForm", f => { if (f.AcceptButton != null) f.AcceptButton.PerformClick(); else f.DialogResult = DialogResult.OK; });
        }

        // ---- Afdrukken ----

        [Fact]
        public void Behandelingen_VanDePeriode_VerzekerdeZorg()
        {
            // Of the four treatments, 61001 and 61002 fall inside 2061-01-01 to 2061-04-01 with
            // specialism 0303. 61003 is inside the period but has specialism 1303, and 61004 lies
            // after the period end.
            Database.Voer("insert into BS01Behandelingen (BehandelingNummer, PatientNummer, BehandelingDatum, Afdrukken, SpecialismeCode, BehandelingOpmerking) values "
                + "(61001, 61001, '2061-02-01', 1, '0303', 'Eerste consult knie'), (61002, 61001, '2061-03-01', 1, '0303', 'Controle knie'), "
                + "(61003, 61001, '2061-03-02', 1, '1303', 'Cosmetisch'), (61004, 61001, '2061-06-01', 1, '0303', 'Buiten periode')");
            // The marker is the patient number line, so only the PDF of this patient's list is
            // accepted.
            string pdf = Afdruk("PatientNummer: 61001", () => Afdrukken.pdBehandelingen(1, 61001, new DateTime(2061, 1, 1), new DateTime(2061, 4, 1), true, false));
            Assert.Contains("Jansen, A.", pdf);
            Assert.Contains(new DateTime(2061, 2, 1).ToShortDateString(), pdf);
            Assert.Contains(new DateTime(2061, 3, 1).ToShortDateString(), pdf);
            Assert.DoesNotContain(new DateTime(2061, 3, 2).ToShortDateString(), pdf);   // niet verzekerde zorg
            Assert.DoesNotContain(new DateTime(2061, 6, 1).ToShortDateString(), pdf);
        }

        /// <summary>
        /// Seeds two medicines, one usage text and two prescription lines that share prescription
        /// number 61001, so one prescription holds both medicines.
        /// </summary>
        private static void Recept()
        {
            Database.Voer("insert into BS01Medicine (MedicineNumber, MedicineName) values (61001, 'Paracetamol 500'), (61002, 'Ibuprofen 400')");
            Database.Voer("insert into BS01Application (ApplicationNumber, ApplicationText) values (61001, '3 maal daags')");
            Database.Voer("insert into BS01PatientPrescriptions (PatientPrescriptionNumber, PatientNummer, MedicineNumber, ApplicationNumber, MedicineNote, ApplicationNote) values "
                + "(61001, 61001, 61001, 61001, '20 stuks', 'na het eten'), (61001, 61001, 61002, 61001, '10 stuks', 'bij pijn')");
        }

        [Fact]
        public void ReceptA6_OpDeReceptprinter_MetKopie()
        {
            Recept();
            // Stores the default printer's name as the 'Printer2' setting for this user on this
            // machine, so the prescription goes to the cups-pdf queue that Afdruk watches.
            Database.Voer("insert into BS01ComputerInstellingen (ComputerInstellingNummer, Omschrijving, Gebruiker, Computer, sWaarde) values (61001, 'Printer2', '"
                + Program.Gebruiker + "', '" + Environment.MachineName + "', '" + new PrinterSettings().PrinterName + "')");
            string pdf = Afdruk("Patient Recept", () => Afdrukken.AfdrukRecept(1, 61001, 61001, 1, false, Program.Gebruiker, true, false, true));
            Assert.Contains("Pages:1", pdf);
            Assert.Contains("Jansen, A.", pdf);
            Assert.Contains("12345671", pdf);
            Assert.Contains("Stationsplein 1", pdf);   // praktijkgegevens (showClientData)
        }

        [Fact]
        public void ReceptZonderReceptprinter_Melding()
        {
            // No Printer2 setting is seeded here, so the call shows a message box. The answer is
            // registered first because the call blocks until the box is closed.
            Recept();
            bool melding = false;
            Antwoord("MessageBoxForm", f => { melding = true; f.DialogResult = DialogResult.OK; });
            Afdrukken.AfdrukRecept(1, 61001, 61001, 1, false, Program.Gebruiker, false, false, false);
            Assert.True(melding);
        }

        [Fact]
        public void Afsprakenkaart_MetAfspraak()
        {
            Database.Voer("insert into BS01Afspraken (AfspraakNummer, PatientNummer, AfsprDatum, AfsprTijd, AfsprOpmerking) values (61001, 61001, '2061-05-04', '10:15:00', 'Nuchter komen')");
            // AfsprakenKaart returns a task. Wait keeps the job synchronous, so polling starts
            // only after the print call has finished.
            string pdf = Afdruk("Tijdstip", () => Afdrukken.AfsprakenKaart(1, 61001, 61001).Wait());
            Assert.Contains(new DateTime(2061, 5, 4).ToShortDateString(), pdf);
            Assert.Contains("10:15:00", pdf);
            Assert.Contains("Jansen, A.", pdf);
            Assert.Contains("Drukkerstraat 1", pdf);
            Assert.Contains("Stationsplein 1", pdf);
        }

        [Fact]
        public void VrijeTekst()
        {
            // The body holds two lines split by \r\n, and both must appear in the PDF.
            string pdf = Afdruk("Eerste regel vrije tekst", () => Afdrukken.PrintAlgemeen("Kop van de vrije tekst", 1, "", "Eerste regel vrije tekst\r\nTweede regel", Program.Gebruiker, "naam"));
            Assert.Contains("Kop van de vrije tekst", pdf);
            Assert.Contains("Eerste regel vrije tekst", pdf);
            Assert.Contains("Tweede regel", pdf);
        }

        /// <summary>
        /// Three DBC invoices in 2061: the first two have declaration codes starting with 14, the
        /// last one a code starting with 15.
        /// </summary>
        private static void DBCFacturen()
        {
            Database.Voer("insert into BS01PatientDBCFactuur (PatientDBCFactuurVolgnummer, PatientNummer, DBCNummer, FactuurDatum, FactuurNummer, DeclaratieCode, BedragHonorarium, BedragKosten) values "
                + "(61001, 61001, 61001, '2061-02-01', 'D61001', '140001', 10000, 20000), (61002, 61002, 61002, '2061-02-02', 'D61002', '140002', 5000, 30000), "
                + "(61003, 61002, 61003, '2061-02-03', 'D61003', '150001', 1000, 40000)");
        }

        [Fact]
        public void OmzetVerzekerdeZorg()
        {
            DBCFacturen();
            // Registered before the job, since the job opens a print preview and blocks until it
            // closes; the timer prints from the preview and closes it.
            PrintVanuitVoorbeeld();
            // D61003 is the invoice with the latest date, and its number serves as the marker for
            // this overview.
            string pdf = Afdruk("D61003", () => Afdrukken.PrintOmzetOverzichtVZ(1, true, new DateTime(2061, 1, 1), new DateTime(2061, 12, 31)));
            Assert.Contains("D61001", pdf);
            Assert.Contains("Pietersen, A.", pdf);
            Assert.Contains("Totaal", pdf);
        }

        [Fact]
        public void OmzetAB_TotaalASegment()
        {
            DBCFacturen();
            PrintVanuitVoorbeeld();
            string pdf = Afdruk("D61003", () => Afdrukken.PrintOmzetOverzichtAB(1, false, new DateTime(2061, 1, 1), new DateTime(2061, 12, 31)));
            Assert.Contains("Totaal kosten A-Segment", pdf);   // na de overgang van 14.. naar 15..
        }

        [Fact]
        public void Omzet_PerBehandelaarEnArtikelgroep()
        {
            // Seeds a doctor, an article group and an article in that group. Two invoices by that
            // doctor then use the article, so the overview has a doctor and a group to total by.
            Database.Voer("insert into BS01Artsen (ArtsNummer, ArtsRoepnaam) values (61001, 'Dokter Druk')");
            Database.Voer("insert into BS01ArtikelGroep (ArtikelGroepVolgnummer, ArtikelGroep) values (61001, 'Consulten')");
            Database.Voer("insert into BS01Artikelen (ArtikelVolgNummer, ArtikelGroep, ArtikelGroepVolgnummer) values (61001, '61001', 61001)");
            Database.Voer("insert into BS01PatientFacturen (PatientFactuurVolgnummer, PatientNummer, PatientFactuurNummer, PatientFactuurDatum, PatientFactuurGeprint, PatientVerzekerdeZorg, ArtsNummer) values "
                + "(61001, 61001, 'P61001', '2061-02-01', 1, 0, 61001), (61002, 61002, 'P61002', '2061-02-05', 1, 0, 61001)");
            Database.Voer("insert into BS01PatientFactuurRegels (PatientFactuurRegelVolgnummer, PatientFactuurVolgnummer, ArtikelVolgnummer, ArtikelOmschrijving, ArtikelPrijs, ArtikelAantal, ArtsArtikel) values "
                + "(61001, 61001, 61001, 'Consult lang', 12.50, '3', '1'), (61002, 61002, 61001, 'Consult kort', 20.00, '1', '0')");
            // This job opens a printer dialog and then a preview. Both answers are registered up
            // front, and each waits for its own form type.
            PrinterKiezen();
            PrintVanuitVoorbeeld();
            string pdf = Afdruk("P61002", () => Afdrukken.PrintOmzetOverzicht(1, true, true, new DateTime(2061, 1, 1), new DateTime(2061, 12, 31), 61001, 1, true, true));
            Assert.Contains("Dokter Druk", pdf);
            Assert.Contains("Consult lang", pdf);
            Assert.Contains("Consulten", pdf);   // subtotaal van de artikelgroep
        }

        // ---- ohw ----

        [Fact]
        public void OnderhandenWerk_GefactureerdeDBCValtAf()
        {
            // Two DBCs from 2008. Only 61002 gets an invoice, dated 2008-10-01, which is before
            // the reference date 2008-12-31 passed below.
            Database.Voer("insert into BS01PatientDBC (DBCNummer, PatientNummer, BeginDatum, SpecialismeNummer, ZorgTypeCode, HoofdDiagnoseCode, Behandelas, DBCNietFactureren) values "
                + "(61001, 61001, '2008-06-01', '0303', '11', '1801', '2', 0), (61002, 61002, '2008-06-02', '0303', '11', '1801', '2', 0)");
            Database.Voer("insert into BS01PatientDBCFactuur (PatientDBCFactuurVolgnummer, PatientNummer, DBCNummer, FactuurDatum, BedragKosten) values (61004, 61002, 61002, '2008-10-01', 500)");
            bool melding = false;
            Antwoord("MessageBoxForm", f => { melding = true; f.DialogResult = DialogResult.OK; });
            PrinterKiezen();
            // The run shows a message box, asks for a printer, prints the list, and flags invoiced
            // DBCs in the database, as the last assertion checks.
            string pdf = Afdruk("Onderhanden werk per", () => ohw.BerekenOHW(1, new DateTime(2008, 12, 31), 1, true, true, "OHW test", true, false, Program.Gebruiker));
            Assert.Contains("Jansen", pdf);
            Assert.DoesNotContain("Pietersen", pdf);
            Assert.True(melding);   // de beoordeelde DBC's
            Assert.True(Convert.ToBoolean(Database.Lees("select GefactureerdOpPeildatum from BS01PatientDBC where DBCNummer = 61002").Rows[0][0]));
        }

        private static void Tarieven()
        {
            // Three tariff rows for specialism 0361 and declaration 61001: kostensoort 2 with
            // 12345, and two kostensoort 4 rows with 2500 and 9999. The expected honorarium of
            // 2500 shows that the row with SoortHonorarium 3 is the one used.
            Database.Voer("insert into BSccDBCTarieven (AGBSpecialisme, DeclaratieCode, IngangsDatum, Kostensoort, SoortHonorarium, Tarief) values "
                + "('0361', '61001', '2061-01-01', 2, 0, 12345), ('0361', '61001', '2061-01-01', 4, 3, 2500), ('0361', '61001', '2061-01-01', 4, 1, 9999)");
        }

        /// <summary>
        /// Calls the price lookup for specialism 0361 on 2061-03-01, asserts that it succeeds, and
        /// packs the out values in call order (kNZA, hNZA, uzovi, k, h, pK, pH, debiteur) so a test
        /// can compare them with one Assert.Equal.
        /// </summary>
        private static object[] Prijs(string declaratie, string zkv, int patient)
        {
            int kNZA, hNZA, k, h; string uzovi, debiteur; double pK, pH;
            Assert.True(ohw.BepaalPrijsDBC("0361", declaratie, "2061-03-01", zkv, patient, out kNZA, out hNZA, out uzovi, out k, out h, out pK, out pH, out debiteur));
            return new object[] { kNZA, hNZA, uzovi, k, h, pK, pH, debiteur };
        }

        [Fact]
        public void PrijsDBC_NZATarief_ZonderContractBetaaltDePatient()
        {
            Tarieven();
            // Insurer 61001 has no contract. Prices equal the tariffs, both percentages are 100,
            // uzovi is "-1" and the debtor is the patient number.
            Assert.Equal(new object[] { 12345, 2500, "-1", 12345, 2500, 100.0, 100.0, "61001" }, Prijs("61001", "61001", 61001));
        }

        [Fact]
        public void PrijsDBC_PassantenTariefVervangtNZA()
        {
            Tarieven();
            // The honorarium of 850 comes back as 85000, a factor of 100, while the kosten of
            // 40000 comes back as stored.
            Database.Voer("insert into BS01PassantenTarieven (DeclaratieCode, DatumVanaf, BedragHonorarium, BedragKosten) values ('61001', '2061-01-01', 850, 40000)");
            object[] p = Prijs("61001", "61001", 61001);
            Assert.Equal(40000, p[0]);
            Assert.Equal(85000, p[1]);
        }

        [Fact]
        public void PrijsDBC_ContractPercentagesEnVastePrijs()
        {
            Tarieven();
            Database.Voer("insert into BS01ZKVContract (ZKVcontractNummer, ZKVNummer, DatumVanaf, PercentageHonorarium, PercentageKosten) values (61001, 61002, '2061-01-01', 90, 87.5)");
            // With the contract, kosten 12345 × 87.5% = 10801.875 comes back as 10801, and
            // honorarium 2500 × 90% = 2250. Insurer 61002's UZOVI 6102 and debtor "0" replace the
            // patient.
            Assert.Equal(new object[] { 12345, 2500, "6102", 10801, 2250, 87.5, 90.0, "0" }, Prijs("61001", "61002", 61001));
            // A fixed price agreement for this declaration overrides the percentages: the prices
            // become 11000 and 3000, and both percentages 100.
            Database.Voer("insert into BS01ZKVPrijsAfspraken (ZKVContractNummer, ZKVNummer, DeclaratieCode, BedragHonorarium, BedragKosten) values (61001, 61002, '61001', 3000, 11000)");
            object[] p = Prijs("61001", "61002", 61001);
            Assert.Equal(new object[] { 11000, 3000, 100.0, 100.0 }, new[] { p[3], p[4], p[5], p[6] });
        }

        // ---- RapportClass, DIS ----

        [Fact]
        public void Rapport_DataTableMetDeVelden()
        {
            // Report 61001 has three fields. TabelveldNaam must match the DataTable column names
            // built below, and the formats ask for a short date and a currency value.
            Database.Voer("insert into BSccRapportDefinitie (RapportNummer, RapportKop, KolomSpacing) values (61001, 'Openstaande posten', 10)");
            Database.Voer("insert into BSccRapportVelden (RapportNummer, RapportVeldVolgorde, RapportVeldNummer, TabelveldNaam, KolomTitel, KolomBreedte, KolomRechts, RapportVeldFormat, VeldMeerdereRegels) values "
                + "(61001, 1, 1, 'Naam', 'Patientnaam', 200, 0, '', 0), (61001, 2, 2, 'Datum', 'Factuurdatum', 100, 0, 'ShortDate', 0), (61001, 3, 3, 'Bedrag', 'Openstaand', 100, 1, 'c2', 0)");
            DataTable inhoud = new DataTable();
            inhoud.Columns.Add("Naam"); inhoud.Columns.Add("Datum", typeof(DateTime)); inhoud.Columns.Add("Bedrag", typeof(decimal));
            inhoud.Rows.Add("Jansen", new DateTime(2061, 2, 1), 12.5m);
            inhoud.Rows.Add("Pietersen", new DateTime(2061, 2, 2), 99m);
            PrintVanuitVoorbeeld();
            bool gedaan = false;
            // The lambda stores the return value, since Afdruk takes only an Action.
            string pdf = Afdruk("Openstaande posten", () => gedaan = RapportClass.PrintRapport(61001, inhoud));
            Assert.True(gedaan);
            Assert.Contains("Openstaande posten", pdf);
            Assert.Contains("Factuurdatum", pdf);
            Assert.Contains("Pietersen", pdf);
            Assert.Contains(new DateTime(2061, 2, 2).ToShortDateString(), pdf);
        }

        [Fact]
        public void Rapport_NietGedefinieerd()
        {
            Antwoord("MessageBoxForm", f => f.DialogResult = DialogResult.OK);
            // The constructor cleared report 61999, so no definition exists. The message box is
            // answered and PrintRapport returns false.
            Assert.False(RapportClass.PrintRapport(61999, new DataTable()));
        }

        [Fact]
        public void DisAanleverProblemen()
        {
            // Two problems under the same delivery number. The marker is the first problem's text,
            // and the second row is checked to be in the same PDF.
            Database.Voer("insert into BS01DisAanleverProblemen (DisAanleverNummer, AanleverMaand, Datum, PatientNummer, PatientNaam, ProbleemOmschrijving) values "
                + "(61001, 3, '2061-04-01', 61001, 'Jansen', 'BSN ontbreekt'), (61001, 3, '2061-04-01', 61002, 'Pietersen', 'Geen verzekeraar')");
            PrintVanuitVoorbeeld();
            string pdf = Afdruk("BSN ontbreekt", () => DIS.AfdrukAanleverProblemen(1, 61001));
            Assert.Contains("Pietersen", pdf);
            Assert.Contains("Geen verzekeraar", pdf);
        }

        [Fact]
        public void DisPatientDBC_AfgeslotenGefactureerdNietVerzonden()
        {
            // Three DBCs in 2060. 61011 ended in March, was invoiced in April and has no
            // DisVolgnummer. 61012 is the same but has DisVolgnummer 7. 61013 has later end and
            // invoice dates.
            Database.Voer("insert into BS01PatientDBC (DBCNummer, PatientNummer, BeginDatum, Einddatum, FactuurDatum, SpecialismeNummer, DisVolgnummer, DBCNietFactureren, DisNietVerzend) values "
                + "(61011, 61001, '2060-01-01', '2060-03-01', '2060-04-01', '0303', null, 0, 0), (61012, 61002, '2060-01-01', '2060-03-01', '2060-04-01', '0303', 7, 0, 0), "
                + "(61013, 61002, '2060-01-01', '2060-05-01', '2060-06-01', '0303', null, 0, 0)");
            DataTable dt = Database.Lees(DIS.MaakSqlPatientDBC(1, 2060, 4));
            // Rows outside the test range are filtered out, since the query also returns other
            // data in the database; for year 2060, month 4 only 61011 must remain.
            Assert.Equal(new[] { 61011 }, dt.Select("PatientNummer >= 61000 and PatientNummer <= 61999").Select(r => Convert.ToInt32(r["DBCNummer"])).ToArray());
        }

        // ---- FastReport ----

        [Fact]
        public void FastReport_KoppenEnPatientvak()
        {
            // Builds a fresh report with page header, page footer, clinic header and the patient
            // box for patient 61001, whose insurer link comes from the constructor.
            FastReport.Report rpt = new FastReport.Report();
            clFastReport.BeterSysPageHeader(ref rpt, "Overzicht", false);
            clFastReport.BeterSysPageFooter(ref rpt);
            clFastReport.BeterSysClinicHeader(ref rpt);
            clFastReport.ScriptaPatientGegevens(ref rpt, 61001, true, true);
            var kop = (FastReport.PageHeaderBand)rpt.FindObject("PageHeader1");
            string vak = ((FastReport.TextObject)rpt.FindObject("txtHeaderPatient")).Text;
            Assert.Contains("Jansen, A.", vak);
            Assert.Contains("BSN: 12345671", vak);
            Assert.Contains("ZorgEen", vak);
            // The clinic header must hold the name in the first row of Program.dtVestiging.
            Assert.Contains(Program.dtVestiging.Rows[0]["VestigingNaam"].ToString(), ((FastReport.TextObject)rpt.FindObject("txtHeaderClinic")).Text);
            Assert.True(kop.Height >= 19 + 70);
            Assert.NotNull(rpt.FindObject("PageFooter1"));
        }

        [Fact]
        public void FrmBSFastReportBasis_TestKnopToontRapport()
        {
            using (FrmBSFastReportBasis frm = new FrmBSFastReportBasis())
            {
                // The click handler is private, so it is invoked by reflection with a null sender.
                typeof(FrmBSFastReportBasis).GetMethod("knTestReport_Click", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(frm, new object[] { null, EventArgs.Empty });
                // The report is read from the form's private field to check that the test button
                // showed it exactly once.
                var rpt = (FastReport.Report)typeof(FrmBSFastReportBasis).GetField("rptBSBasis", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(frm);
                Assert.Equal(1, rpt.ShowCount);
            }
        }
    }
}
