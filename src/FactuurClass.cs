/*
 * Builds, prints and bills patient and insurer invoices for the current branch, working on tables
 * named "BS" + Program.VestigingString + a base name. CreateDOTPatientInvoice writes the lines for
 * one care subtrajectory, reads them back into a PDFFactuur object and renders, prints and records
 * the PDF. AfdrukFactuur and AfdrukPatientFactuurDBC load rows, layout points and fonts into
 * static fields, and the PrintPage handlers read those fields when a PrintDocument or
 * PrintPreviewDialog calls back, so the loading method must run first. UitvoerenDBCFacturering
 * prices open DBC rows and then calls EIFactuur, which groups them per insurer and start year into
 * 310-character records, writes a text file, stores a ZKVFacturen row and previews that run's
 * errors and totals. The remaining helpers work out tariffs, Uzovi numbers, invoice totals,
 * invoice numbers and stored fonts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using ScriptaUtil;
using BeterSysDataLayer;

namespace BeterSysUtil
{
    public static class FactuurClass
    {
        /// <summary>
        /// Header row of the invoice being printed, shared by the loaders and the print handlers.
        /// AfdrukFactuur fills it from PatientFacturen. AfdrukPatientFactuurDBC fills it from
        /// PatientDBCFactuur and aliases FactuurDatum and FactuurNummer to PatientFactuurDatum and
        /// PatientFactuurNummer, so PrintNAWGegevensPatient and the branch 3 footer read the same
        /// column names from either source. The handlers read Rows[0], so the table must hold a row
        /// before printing starts.
        /// </summary>
        private static DataTable dtFactuur;
        /// <summary>
        /// Lines of the invoice that pd_PrintPage renders, loaded by AfdrukFactuur. For each row,
        /// ArtikelPrijs times ArtikelAantal gives the line amount, BTWCode gives the summary group
        /// and ArtikelToelichting gives an optional wrapped text under the line.
        /// </summary>
        private static DataTable dtFactuurRegels;
        /// <summary>
        /// Payments of the printed invoice joined with their payment method and ordered by date.
        /// pd_PrintPage lists them as a payment schedule. While the field is still null, which
        /// holds until AfdrukFactuur first loads a real invoice, pd_PrintPage shows a message
        /// instead of the schedule.
        /// </summary>
        private static DataTable dtFactuurBetalingen;
        /// <summary>
        /// Patient row used for the name, the birth date and, in branch 2, an InvoiceName override.
        /// CreateDOTPatientInvoice and EIFactuur declare locals with the same name, so only
        /// AfdrukFactuur and AfdrukPatientFactuurDBC set this field.
        /// </summary>
        private static DataTable dtPatient;
        /// <summary>
        /// Address rows of the printed patient. The print code draws the street and postcode lines
        /// only when at least one row exists, so a patient without an address still prints with
        /// just the name.
        /// </summary>
        private static DataTable dtAdres;
        /// <summary>
        /// DBC rows rejected by ControleerDBCData. They are kept in a static field because the
        /// preview's PrintPage handler runs later and has no other way to reach them.
        /// </summary>
        private static DataRow[] FouteDBC;
        /// <summary>
        /// Error rows of one billing run, loaded by AfdrukFactuurFoutmeldingen and paged through by
        /// pdFoutmeldingen_PrintPage, which resumes on each page at TabelRegel.
        /// </summary>
        private static DataTable dtFoutmeldingen;
        /// <summary>
        /// ZKVFacturen rows of one run with the insurer's call name, loaded by AfdrukFactuurTotalen
        /// and paged through by pdFacturenTotaal_PrintPage.
        /// </summary>
        private static DataTable dtFacturenTotaal;
        /// <summary>
        /// Copy of the PrintToPDF argument of AfdrukFactuur. Together with AfdrukOpTemplate it
        /// makes pd_PrintPage draw the template image as page background. When loading the data
        /// fails it also suppresses the abort, so a PDF run carries on with whatever was loaded.
        /// </summary>
        private static bool AfdrukNaarPDF = false;
        /// <summary>
        /// Set to true by AfdrukFactuur for branch 10. No code in this class sets it back to false,
        /// so once set it keeps pd_PrintPage drawing the template image for every later invoice in
        /// the process.
        /// </summary>
        private static bool AfdrukOpTemplate = false;
        /// <summary>
        /// Selects the insured-care variant of the address blocks. When true, PrintNAWGegevensZBC
        /// draws the sender block whatever the branch flag says, and PrintNAWGegevensPatient adds
        /// the birth date and patient number. AfdrukFactuur sets it false; AfdrukNAWZBC and
        /// AfdrukPatientFactuurDBC set it true.
        /// </summary>
        private static bool FactuurVerzekerdeZorg = false;
        /// <summary>
        /// Set by callers outside this class. AfdrukFactuur puts it in the PDF file name after the
        /// invoice number, so when it is not set the name ends in _-1, e.g. Factuur_F1001_-1.pdf.
        /// </summary>
        public static int pubPatientNummer = -1;
        public static string pubPatientFactuurNummer = "";

        /// <summary>
        /// Escapes text that is put between single quotes in the SQL built here. A null becomes an
        /// empty string before Formulieren.EscapeQuotes is called, so callers may pass column
        /// values that are null.
        /// </summary>
        private static string EscapeSql(string waarde)
        {
            if (waarde == null) return "";
            return Formulieren.EscapeQuotes(waarde);
        }

        /// <summary>
        /// Returns the local path of an invoice PDF and downloads the file first when it is
        /// missing. The path is the same one CreateDOTPatientInvoice saves to, so invoices rendered
        /// on this machine are found without a download. An empty string means that neither the
        /// local file nor the download gave a result.
        /// </summary>
        public static string LocatiePDFFactuur(string FactuurNummer)
        {
            // Path pattern: c:\myfiles\betersys\<branch string>\<invoice number>.pdf. For branch
            // string 01 and invoice F1001 this gives c:\myfiles\betersys\01\F1001.pdf, which is
            // also where the download is saved.
            string FactuurLocatie = "c:\\myfiles\\betersys\\" + Program.VestigingString + "\\" + FactuurNummer + ".pdf";
            FileInfo Bestand = new FileInfo(FactuurLocatie);
            if (Bestand.Exists) return FactuurLocatie;

            // Bestand niet gevonden, haal van de FTP-server
            if (ScriptaFTPDownload.FTPDownload("ftp://203.0.113.10/betersys.example/public_html/" + Program.VestigingString + "/scans/" + FactuurNummer + ".pdf", FactuurLocatie, Program.ftpUserID, Program.ftpPassword))
                return FactuurLocatie;

            // Reached when the FTP download reports failure. Callers must treat the empty string
            // as "no file".
            return "";
        }
        /// <summary>
        /// Produces a PDF patient invoice for one care subtrajectory. It writes price and
        /// explanation lines to PatientFactuurRegels under one PatientFactuurVolgnummer, reads them
        /// back into a PDFFactuur object, saves and then prints or opens the PDF, uploads it and
        /// logs the print. Only when rendering reports no issues, and only for a first print of a
        /// real subtrajectory, does it write the invoice number back and insert the
        /// PatientDBCFactuur and PatientFacturen rows. It returns false when a check aborts or the
        /// printer dialog is cancelled, and true otherwise.
        /// </summary>
        public static async System.Threading.Tasks.Task<bool> CreateDOTPatientInvoice(bool VerstuurAlsEmail, string FactuurNummer, bool InclusiefTemplate, int ZorgSubTrajectNummer, bool Herprint, bool TweedePagina = false, bool VerstuurAanPatient = true)
        {
            // The template name comes from the first branch row. Forward slashes are turned into
            // backslashes so the name can be joined onto a Windows path below. An empty name
            // aborts only when a template is required.
            string TemplateNaam = Program.dtVestiging.Rows[0]["PDFDOTFactuurTemplate"].ToString().Replace("/", "\\");
            if (TemplateNaam == "")
            {
                if (InclusiefTemplate)
                {
                    ScriptaMessageBoxNew.Show("Stel de factuurtemplate nog in via Instellingen/Algemeen, tabblad factuur\r\nOpdracht afgebroken", "", MessageBoxButtons.OK, MessageBoxIcon.None, true);
                    return false;
                }
            }

            // Sign multiplier applied to every amount: 1 for a normal invoice, -1 when a reprint
            // finds a negative stored PatientFactuurBedrag, so a credit note is rebuilt with
            // negative lines. Example: a stored honorarium of 123456 gives 1234.56, or -1234.56 on
            // such a reprint.
            int CreditNota = 1;
            if (Herprint)
            {
                // Assumes the invoice number exists; for an unknown number no row comes back and
                // Rows[0] throws.
                var dtCheckCredit = DataTabellen.dtAlgemeen("Select PatientFactuurBedrag from BS" + Program.VestigingString + "PatientFacturen  where PatientFactuurNummer = '" + EscapeSql(FactuurNummer) + "';");
                if (System.Convert.ToDouble(dtCheckCredit.Rows[0]["PatientFactuurBedrag"]) < 0)
                    CreditNota = -1;
            }

            string LocalFilename = "";
            if (InclusiefTemplate)
            {
                // The template is kept in the EIFacturen subfolder of the branch folder. It is
                // fetched only when that file does not exist yet; otherwise the local copy is used
                // as it is.
                LocalFilename = "c:\\myfiles\\betersys\\" + Program.VestigingString + "\\EIFacturen" + "\\" + TemplateNaam;
                FileInfo Local = new FileInfo(LocalFilename);
                if (!Local.Exists)
                {
                    // The folder is created before the download because the download needs a
                    // target directory. If it cannot be created, the method returns false without
                    // a further message.
                    if (!Computer.BestaatMyFiles("c:\\myfiles\\betersys\\" + Program.VestigingString + "\\EIFacturen", " is noodzakelijk maar kon niet aangemaakt worden "))
                        return false;
                    if (!Formulieren.FTPDownload(LocalFilename, ""))
                    {
                        ScriptaMessageBoxNew.Show("Template " + TemplateNaam +
                                                  " niet gevonden, stel eventueel een nieuwe algemene locatie in via Instellingen/Algemeen\r\nOf stel een locatie alleen voor deze computer in met Instellingen/Computer, tabblad Bestanden\r\nProcedure afgebroken", "", MessageBoxButtons.OK, MessageBoxIcon.None, true);
                        return false;
                    }
                }
            }
            // Today is the default invoice date. It is replaced below by the stored date when an
            // existing number is reprinted, so a reprint keeps its original date.
            DateTime FactuurDatum = DateTime.Today;
            // An empty number means a new invoice, numbered by FactuurNummer. A given number must
            // exist in PatientFacturen, since Rows[0] is read for its date.
            if (FactuurNummer == "")
                FactuurNummer = await FactuurClass.FactuurNummer(Program.Vestiging);
            else
            {
                DataTable dtFactNum = DataTabellen.dtAlgemeen("Select * from BS" + Program.VestigingString +
                                                              "PatientFacturen where PatientFactuurNummer = '" + EscapeSql(FactuurNummer) + "';");
                FactuurDatum = System.Convert.ToDateTime(dtFactNum.Rows[0]["PatientFactuurDatum"]);
                if (Program.ScriptaMedewerker && DateTime.Today > new DateTime(2015, 9, 10))
                {
                    if (ScriptaMessageBoxNew.Show("Bestaande factuur herprinten? (ja is nog niet geprogrammeerd, bij nee wordt factuur opnieuw samengesteld, met huidig patientadres en huidige layout)", "Herprinten", MessageBoxButtons.YesNo, MessageBoxIcon.None, true) == DialogResult.Yes)
                    {
                        ScriptaMessageBoxNew.Show("De code voor het ophalen van de bestaande factuur is nog niet gereed, vraag Voorbeeld Software", "", MessageBoxButtons.OK, MessageBoxIcon.None, true);
                        return true;
                    }
                }
            }

            // The integer read with key 360 becomes the PatientFactuurVolgnummer that ties
            // together every line inserted below. The SELECTs further on filter on it, so every
            // insert in this method must use this same value.
            int PatientFactuurVolgnummer = await DataTabellen.HaalSysteemTabelInt(Program.Vestiging, 360);
            string sql = "Select * from BS" + Program.VestigingString + "ZorgSubTrajecten where ZorgSubTrajectNummer = " + ZorgSubTrajectNummer + ";";
            // Loads the subtrajectory from the given MySQL server. Its first row supplies the
            // amounts, dates, codes and patient for everything that follows.
            DataTable dtZorgSubTraject = DataTabellen.dtAlgemeen(sql, Program.MySQLServer);
            if (dtZorgSubTraject.Rows.Count == 0)
            {
                // When number 0 finds no row, a row with fixed values is added in memory so that
                // every later read of Rows[0] has data. Any other missing number shows a message
                // and returns false.
                if (ZorgSubTrajectNummer == 0)
                {
                    DataRow Nieuw = dtZorgSubTraject.NewRow();
                    Nieuw["PatientNummer"] = 0;
                    Nieuw["ZorgSubTrajectHonorarium"] = 1234.56;
                    Nieuw["ZorgSubTrajectKosten"] = 6543.21;
                    Nieuw["ZorgSubTrajectNummer"] = 0;
                    Nieuw["ZorgSubTrajectZorgproductCode"] = "0";
                    Nieuw["ZorgSubTrajectEindDatum"] = DateTime.Today.ToShortDateString();
                    Nieuw["ZorgSubTrajectStartDatum"] = DateTime.Today.ToShortDateString();
                    Nieuw["ZorgSubTrajectZorgproductCode"] = "99A000";
                    Nieuw["ZorgSubTrajectGrouperDeclaratieCode"] = "222999222";
                    Nieuw["ZorgSubTrajectDiagnoseCode"] = "99";
                    Nieuw["ZorgTrajectNummer"] = 0;
                    Nieuw["ZorgSubTrajectVerwijzer"] = "0000000000";
                    Nieuw["ZorgSubTrajectAfsluitreden"] = "09";
                    Nieuw["ZorgSubTrajectHashZPZV"] = "Abacadabra".PadRight(200, 'x');
                    dtZorgSubTraject.Rows.Add(Nieuw);
                }
                else
                {
                    ScriptaMessageBoxNew.Show("Zorgsubtraject niet gevonden", "", MessageBoxButtons.OK, MessageBoxIcon.None, true);
                    return false;
                }
            }

            // When both the honorarium and the costs are zero there is nothing to bill. The run
            // stops before any line is written, with a message that points at the grouper.
            if (System.Convert.ToDouble(dtZorgSubTraject.Rows[0]["ZorgSubTrajectHonorarium"]) == 0 &&
                System.Convert.ToDouble(dtZorgSubTraject.Rows[0]["ZorgSubTrajectKosten"]) == 0)
            {
                ScriptaMessageBoxNew.Show("Honorarium is 0, wellicht nog aanbieden aan grouper?\r\nProcedure afgebroken", "", MessageBoxButtons.OK, MessageBoxIcon.None, true);
                return false;
            }

            // PatientNummer also decides later whether the PDF is printed or opened, and whether a
            // fixed address is used.
            int PatientNummer = System.Convert.ToInt32(dtZorgSubTraject.Rows[0]["PatientNummer"]);
            string sqlPatient = "Select * from BS" + Program.VestigingString + "Patient where PatientNummer = " + PatientNummer + ";";
            DataTable dtPatient = DataTabellen.dtAlgemeen(sqlPatient, Program.MySQLServer);
            // For patient 0 an in-memory patient row with a fixed name, BSN and birth date is
            // added, matching the fixed subtrajectory row above.
            if (PatientNummer == 0)
            {
                DataRow Nieuw = dtPatient.NewRow();
                Nieuw["PatientNummer"] = 0;
                Nieuw["PatientSofi"] = "123456789";
                Nieuw["PatientNaam"] = "Mw. Titia de Tester";
                Nieuw["PatientGeboorteDatum"] = DateTime.Today.ToShortDateString();
                dtPatient.Rows.Add(Nieuw);
            }

            // Price format for the SQL text: two decimals, no thousands separator, and formatted
            // with the invariant culture so the decimal mark is always a point. Example: 1234.5
            // gives 1234.50 and -12.3 gives -12.30.
            string CurrencyFormat = "#####0.00;-####0.00";
            string PatientFactuurRegelen;
            // Subtrajectories that started before the fixed cut-off date get separate honorarium
            // and cost lines; later ones get one combined line. Example: honorarium 100000 and
            // costs 25050 give two lines of 1000.00 and 250.50, or a single line of 1250.50.
            if (System.Convert.ToDateTime(dtZorgSubTraject.Rows[0]["ZorgSubTrajectStartDatum"]) < new DateTime(2015, 1, 1))
            {
                string honoriumregel = "Verleende zorg honorarium bedrag";
                // Each line takes its own PatientFactuurRegelVolgnummer from key 364 plus the
                // shared PatientFactuurVolgnummer, with count 1 and the description as
                // ArtikelOmschrijving. This insert does not set FactuurToelichting, whereas the
                // explanation rows below set it to true.
                PatientFactuurRegelen = "Insert into BS" + Program.VestigingString + "PatientFactuurRegels (PatientFactuurRegelVolgnummer, PatientFactuurVolgnummer, ArtsArtikel, ArtikelOmschrijving, ArtikelAantal, ArtikelPrijs, ArtikelVolgnummer) values (" + (await DataTabellen.HaalSysteemTabelInt(Program.Vestiging, 364)) + ", " + PatientFactuurVolgnummer + ", 0, '" + honoriumregel + "', 1," + (System.Convert.ToDouble(dtZorgSubTraject.Rows[0]["ZorgSubTrajectHonorarium"]) / 100 * CreditNota).ToString(CurrencyFormat, System.Globalization.CultureInfo.InvariantCulture) + ", 0)";

                // With ShowDebugMessages on, the full statement text is shown before it runs.
                if (Program.ShowDebugMessages)
                    ScriptaMessageBoxNew.Show( PatientFactuurRegelen, "", MessageBoxButtons.OK, MessageBoxIcon.None, true);
                await Formulieren.RunSQLAsync(PatientFactuurRegelen, true);

                honoriumregel = "Verleende zorg kosten bedrag";
                PatientFactuurRegelen = "Insert into BS" + Program.VestigingString + "PatientFactuurRegels (PatientFactuurRegelVolgnummer, PatientFactuurVolgnummer, ArtsArtikel, ArtikelOmschrijving, ArtikelAantal, ArtikelPrijs, ArtikelVolgnummer) values (" + (await DataTabellen.HaalSysteemTabelInt(Program.Vestiging, 364)) + ", " + PatientFactuurVolgnummer + ", 0, '" + honoriumregel + "', 1," + (System.Convert.ToDouble(dtZorgSubTraject.Rows[0]["ZorgSubTrajectKosten"]) / 100 * CreditNota).ToString(CurrencyFormat, System.Globalization.CultureInfo.InvariantCulture) + ", 0)";
                if (Program.ShowDebugMessages)
                    ScriptaMessageBoxNew.Show( PatientFactuurRegelen, "", MessageBoxButtons.OK, MessageBoxIcon.None, true);

                await Formulieren.RunSQLAsync(PatientFactuurRegelen, true);
            }
            else
            {
                string honoriumregel = "Verleende zorg ";
                // Costs and honorarium are each divided by 100 and multiplied by CreditNota before
                // they are added, and the sum is formatted once with CurrencyFormat.
                PatientFactuurRegelen = "Insert into BS" + Program.VestigingString + "PatientFactuurRegels (PatientFactuurRegelVolgnummer, PatientFactuurVolgnummer, ArtsArtikel, ArtikelOmschrijving, ArtikelAantal, ArtikelPrijs, ArtikelVolgnummer) values (" + (await DataTabellen.HaalSysteemTabelInt(Program.Vestiging, 364)) + ", " + PatientFactuurVolgnummer + ", 0, '" + honoriumregel + "', 1," + ((System.Convert.ToDouble(dtZorgSubTraject.Rows[0]["ZorgSubTrajectKosten"]) / 100 * CreditNota) + (System.Convert.ToDouble(dtZorgSubTraject.Rows[0]["ZorgSubTrajectHonorarium"]) / 100 * CreditNota)).ToString(CurrencyFormat, System.Globalization.CultureInfo.InvariantCulture) + ", 0)";
                if (Program.ShowDebugMessages)
                    ScriptaMessageBoxNew.Show( PatientFactuurRegelen, "", MessageBoxButtons.OK, MessageBoxIcon.None, true);

                await Formulieren.RunSQLAsync(PatientFactuurRegelen, true);
            }

            // Nine zeros stay when the stored product code is not purely numeric, because
            // Convert.ToInt32 throws and the empty catch keeps the default. A numeric code such as
            // 12345 becomes 000012345 before the BSccZorgproducten lookup.
            string ZorgProductCode = "000000000";
            try
            {
                ZorgProductCode = System.Convert.ToInt32(dtZorgSubTraject.Rows[0]["ZorgSubTrajectZorgproductCode"]).ToString().PadLeft(9, '0');
            }
            catch { };

            // Looks up the consumer description of the product. A missing description only warns
            // for a real subtrajectory (number above 0) and leaves the text empty. A found
            // description is escaped because it goes inside the quoted literal built next.
            DataTable dtLeken = DataTabellen.dtAlgemeen("Select * from BSccZorgproducten where Zorgproductcode = '" + ZorgProductCode + "'");
            string OmsZorgProduct = "";
            if (dtLeken.Rows.Count == 0)
            {
                if (ZorgSubTrajectNummer > 0)
                {
                    ScriptaMessageBoxNew.Show( "Geen lekenomschrijving voor " + ZorgProductCode + " gevonden, waarschuw Voorbeeld Software", "", MessageBoxButtons.OK, MessageBoxIcon.None, true);
                }
            }
            else
                OmsZorgProduct = Formulieren.EscapeQuotes(dtLeken.Rows[0]["ZorgproductConsumentenomschrijving"].ToString());

            // The start date is kept in a variable because it also chooses the treatment lines and
            // the vertical position of the explanation block further down.
            DateTime zstStartDatum = System.Convert.ToDateTime(dtZorgSubTraject.Rows[0]["ZorgSubTrajectStartDatum"]);
            // Built already wrapped in single quotes as a SQL literal: the period from start date
            // to end date, then the product description on a new line. The dates use the current
            // culture's short date format.
            string OmschrijvingOtherData = "'Deze declaratie betreft verleende zorg over de periode: " + zstStartDatum.ToShortDateString() + " tot maximaal: " + System.Convert.ToDateTime(dtZorgSubTraject.Rows[0]["ZorgSubTrajectEindDatum"]).ToShortDateString() + "\r\n" + OmsZorgProduct + "'";


            // Explanation rows set FactuurToelichting to true with count and price 0, so the grid
            // query leaves them out and they end up in the text block. FontGrootte 10 is the size
            // handed to the PDF for this row.
            PatientFactuurRegelen = "Insert into BS" + Program.VestigingString + "PatientFactuurRegels (PatientFactuurRegelVolgnummer, PatientFactuurVolgnummer, ArtsArtikel, FactuurRegelToelichting, ArtikelAantal, ArtikelPrijs, ArtikelVolgnummer, FactuurToelichting, FontGrootte) values (" + (await DataTabellen.HaalSysteemTabelInt(Program.Vestiging, 364)) + ", " + PatientFactuurVolgnummer + ", 0, " + OmschrijvingOtherData + ", 0,0, 0, true, 10)";
            await Formulieren.RunSQLAsync(PatientFactuurRegelen, true);

            // A row holding a single space acts as an empty line between the period text and the
            // insurer block.
            PatientFactuurRegelen = "Insert into BS" + Program.VestigingString + "PatientFactuurRegels (PatientFactuurRegelVolgnummer, PatientFactuurVolgnummer, ArtsArtikel, FactuurRegelToelichting, ArtikelAantal, ArtikelPrijs, ArtikelVolgnummer, FactuurToelichting) values (" + (await DataTabellen.HaalSysteemTabelInt(Program.Vestiging, 364)) + ", " + PatientFactuurVolgnummer + ", 0, ' ', 0,0, 0, true)";
            await Formulieren.RunSQLAsync(PatientFactuurRegelen, true);

            OmschrijvingOtherData = "'Onderstaande informatie is ten behoeve van uw ziektekostenverzekeraar:'";
            // Underlined heading in size 8 for the insurer block. The bool TweedePagina is
            // concatenated as True or False, which MySQL reads as a boolean, and it decides which
            // of the two explanation lists below picks up the row.
            PatientFactuurRegelen = "Insert into BS" + Program.VestigingString + "PatientFactuurRegels (PatientFactuurRegelVolgnummer, PatientFactuurVolgnummer, ArtsArtikel, FactuurRegelToelichting, ArtikelAantal, ArtikelPrijs, ArtikelVolgnummer, FactuurToelichting, FontGrootte, Onderstreept, TweedePagina) values (" + (await DataTabellen.HaalSysteemTabelInt(Program.Vestiging, 364)) + ", " + PatientFactuurVolgnummer + ", 0, " + OmschrijvingOtherData + ", 0,0, 0, true, 8, true, " + TweedePagina + ")";
            await Formulieren.RunSQLAsync(PatientFactuurRegelen, true);

            // The authorisation text is Nee unless MachtigingVereist is 1; then it is Ja followed
            // by the stored MachtigingNummer.
            var Machtiging = "Nee";
            if (dtZorgSubTraject.Rows[0]["MachtigingVereist"].ToString() == "1")
                Machtiging = "Ja, " + dtZorgSubTraject.Rows[0]["MachtigingNummer"].ToString();

            // A blank BSN only warns. The invoice is still produced with an empty BSN, so it must
            // be corrected and the invoice reprinted.
            string BSN = dtPatient.Rows[0]["PatientSofi"].ToString();
            if (BSN.Trim() == "")
            {
                ScriptaMessageBoxNew.Show("BSN van patient " + PatientNummer + " is niet gevuld, corrigeer dit en herprint factuur", "", MessageBoxButtons.OK, MessageBoxIcon.None, true);
            }

            string Zorgverlenerscode = Program.dtVestiging.Rows[0]["VestigingZorgverlenerscode"].ToString();
            // Referrer type printed in front of the referrer code: 04 by default, 08 when
            // VerwijzerGeenAGB is 1.
            string VerwijzerSoort = "04";
            if (dtZorgSubTraject.Rows[0]["VerwijzerGeenAGB"].ToString() == "1")
                VerwijzerSoort = "08";


            // The insurer detail block is built as plain text and escaped once at the end. The
            // diagnosis code is left-padded to three digits, so 99 prints as 099.
            OmschrijvingOtherData = "Zorgproductcode: " + ZorgProductCode + "\r\nDeclaratiecode: " + dtZorgSubTraject.Rows[0]["ZorgSubTrajectGrouperDeclaratieCode"] + "\r\nDiagnosecode: " + dtZorgSubTraject.Rows[0]["ZorgSubTrajectDiagnoseCode"].ToString().PadLeft(3, '0');
            string ZorgTrajectNummer = dtZorgSubTraject.Rows[0]["ZorgTrajectNummer"].ToString();
            var dtZorgTraject = DataTabellen.dtAlgemeen("Select * from BS" + Program.VestigingString + "Zorgtrajecten where ZorgtrajectNummer = " + ZorgTrajectNummer);
            // When the care trajectory is missing or has an empty ICD10, the ICD10 part is simply
            // left out.
            var ICD10 = dtZorgTraject.Rows.Count == 0 ? "" : dtZorgTraject.Rows[0]["ICD10"].ToString();
            if (ICD10 != "")
                OmschrijvingOtherData += ", ICD10: " + ICD10;

            // Adds care type, trajectory and subtrajectory numbers, referrer with its type, and
            // the authorisation text, each group on its own line.
            OmschrijvingOtherData += ", Zorgtype: " + dtZorgSubTraject.Rows[0]["ZorgSubTrajectZorgtype"] + "\r\nZorgTraject/SubTraject: " + ZorgTrajectNummer + ", " + dtZorgSubTraject.Rows[0]["ZorgSubTrajectNummer"] + "\r\n(Soort) Verwijzer: " + VerwijzerSoort + " " + dtZorgSubTraject.Rows[0]["ZorgSubTrajectVerwijzer"] + ", Machtiging vereist: " + Machtiging;
            // Adds the closing reason, the specialism with the branch's zorgverlenerscode, and a
            // final line with patient number, BSN and birth date.
            OmschrijvingOtherData += ", Afsluitreden: " + dtZorgSubTraject.Rows[0]["ZorgSubTrajectAfsluitreden"]?.ToString() + "\r\nUitvoerend specialisme: " + dtZorgSubTraject.Rows[0]["SpecialismeCode"] + ", " + Zorgverlenerscode + "\r\nPatientGegevens: " + PatientNummer + ", " + BSN + ", " + System.Convert.ToDateTime(dtPatient.Rows[0]["PatientGeboorteDatum"]).ToShortDateString();
            // Behandelingen
            // Volgens NZA:   Het is zonder meer logischer om de koppeling aan het zorgsubtraject weer te laten plaatsvinden op grond van daterange. 
            // Bij het pseudozipconcept betekent de factuurdatum immers niets.

            if (zstStartDatum > new DateTime(2014, 6, 1) || dtZorgSubTraject.Rows[0]["ZorgSubTrajectNummer"].ToString() == "15075" || dtZorgSubTraject.Rows[0]["ZorgSubTrajectNummer"].ToString() == "15076" || dtZorgSubTraject.Rows[0]["ZorgSubTrajectNummer"].ToString() == "15077")
            {
                // Treatment lines are added only for subtrajectories that started after the fixed
                // threshold or whose number is one of the three listed values. Each treatment
                // linked through GrouperSubTraject adds a line with its date, the branch code, the
                // activity code and count 1.
                var dtBehandelingen = DataTabellen.dtAlgemeen("Select * from BS" + Program.VestigingString + "Behandelingen where GrouperSubTraject =" + dtZorgSubTraject.Rows[0]["ZorgSubTrajectNummer"]);
                for (int i = 0; i < dtBehandelingen.Rows.Count; i++)
                {
                    var zorgActiviteitcode = dtBehandelingen.Rows[i]["ZorgActiviteitCode"].ToString();

                    // Rows whose consumer description is NULL are excluded by the query. An empty
                    // trimmed text adds nothing; any other text goes on an indented line under the
                    // treatment.
                    DataTable dtActiviteitCode = DataTabellen.dtAlgemeen("Select zorgactiviteit_consumenten_omschrijving from BSccZorgactiviteiten where  Zorgactiviteit_code = '" + EscapeSql(zorgActiviteitcode) + "' and not isnull(zorgactiviteit_consumenten_omschrijving)");
                    OmschrijvingOtherData = OmschrijvingOtherData + "\r\n" + Convert.ToDateTime(dtBehandelingen.Rows[i]["BehandelingDatum"]).ToShortDateString() + ", " + Zorgverlenerscode + ", " + zorgActiviteitcode + ", Aantal: 1";
                    if (dtActiviteitCode.Rows.Count > 0)
                    {
                        string consumOmschrijving = dtActiviteitCode.Rows[0]["zorgactiviteit_consumenten_omschrijving"].ToString().Trim();
                        if (consumOmschrijving.Length > 0)
                            OmschrijvingOtherData = OmschrijvingOtherData + "\r\n   " + consumOmschrijving;
                    }
                }
            }

            // The whole block was built from raw values, so it is escaped and wrapped in quotes
            // once here, just before the insert.
            OmschrijvingOtherData = "'" + EscapeSql(OmschrijvingOtherData) + "'";

            // Inserted in font size 7 with the same TweedePagina flag as its heading, so heading
            // and block land in the same explanation list.
            PatientFactuurRegelen = "Insert into BS" + Program.VestigingString + "PatientFactuurRegels(PatientFactuurRegelVolgnummer, PatientFactuurVolgnummer, ArtsArtikel, FactuurRegelToelichting, ArtikelAantal, ArtikelPrijs, ArtikelVolgnummer, FactuurToelichting, FontGrootte, TweedePagina) values (" + (await DataTabellen.HaalSysteemTabelInt(Program.Vestiging, 364)) + ", " + PatientFactuurVolgnummer + ", 0, " + OmschrijvingOtherData + ", 0,0, 0, true, 7," + TweedePagina + ")";
            await Formulieren.RunSQLAsync(PatientFactuurRegelen, true);

            
            // The grouper hash of the subtrajectory is escaped, placed under a label line, and
            // inserted with the same size and page flag as the detail block.
            string OmschrijvingHash = "'Grouper Hash code :\r\n" + EscapeSql(dtZorgSubTraject.Rows[0]["ZorgSubTrajectHashZPZV"].ToString()) + "'";
            PatientFactuurRegelen = "Insert into BS" + Program.VestigingString + "PatientFactuurRegels (PatientFactuurRegelVolgnummer, PatientFactuurVolgnummer, ArtsArtikel, FactuurRegelToelichting, ArtikelAantal, ArtikelPrijs, ArtikelVolgnummer, FactuurToelichting, FontGrootte, TweedePagina) values (" + (await DataTabellen.HaalSysteemTabelInt(Program.Vestiging, 364)) + ", " + PatientFactuurVolgnummer + ", 0," + OmschrijvingHash + " , 0,0, 0, True,7, " + TweedePagina + ")";
            await Formulieren.RunSQLAsync(PatientFactuurRegelen, true);

            DataTable dtFactuur4 = DataTabellen.dtAlgemeen("Select * from BS" + Program.VestigingString + "Posities;", Program.MySQLServer);


            // Price grid: only rows of this PatientFactuurVolgnummer with FactuurToelichting
            // false, with Bedrag computed in SQL as ArtikelPrijs times ArtikelAantal. Example:
            // price 1250.50 and count 1 give Bedrag 1250.50.
            DataTable dtFactuurRegelsGrid = DataTabellen.dtAlgemeen("Select ArtikelOmschrijving as Omschrijving, ArtikelPrijs as Prijs, ArtikelAantal as Aantal, ArtikelPrijs*ArtikelAantal as Bedrag, ArtikelToelichting as Regel2 from BS" + Program.VestigingString + "PatientFactuurRegels where PatientFactuurVolgnummer = " + PatientFactuurVolgnummer + " and FactuurToelichting = false;", Program.MySQLServer);
            // Explanation rows for the first page. Each becomes a three-element array of text plus
            // line break, the underline flag and the font size, which is the shape assigned to
            // PDFPatient.FactuurToelichting.
            DataTable dtFactuurRegelsEerste = DataTabellen.dtAlgemeen("Select FactuurRegelToelichting as Omschrijving, ArtikelPrijs as Prijs, ArtikelAantal as Aantal, ArtikelPrijs*ArtikelAantal as Bedrag, ArtikelToelichting as Regel2, Onderstreept, FontGrootte  from BS" + Program.VestigingString + "PatientFactuurRegels where PatientFactuurVolgnummer = " + PatientFactuurVolgnummer + " and FactuurToelichting = true and TweedePagina = false;");
            List<string[]> PDFFactuurToelichting = new List<string[]>();
            for (int i = 0; i < dtFactuurRegelsEerste.Rows.Count; i++)
                PDFFactuurToelichting.Add(new string[3] { dtFactuurRegelsEerste.Rows[i]["Omschrijving"] + "\r\n", dtFactuurRegelsEerste.Rows[i]["Onderstreept"].ToString(), dtFactuurRegelsEerste.Rows[i]["FontGrootte"].ToString() });
            // Rows flagged TweedePagina are read into a second list of the same shape.
            DataTable dtFactuurRegelsTweede = DataTabellen.dtAlgemeen("Select FactuurRegelToelichting as Omschrijving, ArtikelPrijs as Prijs, ArtikelAantal as Aantal, ArtikelPrijs*ArtikelAantal as Bedrag, ArtikelToelichting as Regel2, Onderstreept, FontGrootte  from BS" + Program.VestigingString + "PatientFactuurRegels where PatientFactuurVolgnummer = " + PatientFactuurVolgnummer + " and FactuurToelichting = true and TweedePagina = true;");
            List<string[]> PDFFactuurTweede = new List<string[]>();
            for (int i = 0; i < dtFactuurRegelsTweede.Rows.Count; i++)
                PDFFactuurTweede.Add(new string[3] { dtFactuurRegelsTweede.Rows[i]["Omschrijving"] + "\r\n", dtFactuurRegelsTweede.Rows[i]["Onderstreept"].ToString(), dtFactuurRegelsTweede.Rows[i]["FontGrootte"].ToString() });

            PDFFactuur.PDFFactuur PDFPatient = new PDFFactuur.PDFFactuur();
            PDFPatient.FactuurToelichting = PDFFactuurToelichting.ToArray();

            // The vertical position of the explanation block depends on the start date and the
            // branch: after the threshold 420 for branch 2 and 450 for other branches, before it
            // 400. The X values 80 and 550 set just below bound its width.
            if (zstStartDatum > new DateTime(2015, 1, 1))
            {
                if (Program.Vestiging == 2)
                    PDFPatient.FactuurToelichtingURY = 420;
                else
                    PDFPatient.FactuurToelichtingURY = 450;
            }
            else
                PDFPatient.FactuurToelichtingURY = 400;

            PDFPatient.FactuurToelichtingURX = 550;
            PDFPatient.FactuurToelichtingLLX = 80;

            // PDFTemplate and PDFSaveLocation are static members of PDFFactuur, so they stay set
            // for later PDF jobs in the process. Without a template this method assigns nothing,
            // and any earlier template path remains.
            if (InclusiefTemplate)
                PDFFactuur.PDFFactuur.PDFTemplate = LocalFilename;

            PDFPatient.dtFactuurRegels = dtFactuurRegelsGrid;

            // Hoogte only receives the out value of AfsprakenUtil.LeesPositie. The positions
            // themselves come from the numbered entries 1200 to 1204 used below.
            int Hoogte = 0;
            PDFPatient.FactuurDatum = "Factuurdatum: " + FactuurDatum.ToShortDateString();
            PDFPatient.FactuurNummer = FactuurNummer;
            PDFPatient.PositieFactuurDatum = AfsprakenUtil.LeesPositie(1201, out Hoogte);
            PDFPatient.PositieFactuurNummer = AfsprakenUtil.LeesPositie(1202, out Hoogte);
            // The patient number position comes from keys 1251 and 1252 with 0 as default, and
            // FactuurPatientNummerPrinten is set false right after.
            PDFPatient.FactuurPatientNummerPositie = new Point(await DataTabellen.HaalSysteemTabelInt(Program.Vestiging, 1251, 0),
                await DataTabellen.HaalSysteemTabelInt(Program.Vestiging, 1252, 0));
            PDFPatient.FactuurPatientNummer = "PatientNummer: " + PatientNummer;
            PDFPatient.FactuurPatientNummerPrinten = false;
            // The payment text comes from key 1240 and its position from keys 1241 and 1242;
            // unlike the patient number, it is flagged to print.
            PDFPatient.FactuurBetalingTekst = await DataTabellen.HaalSysteemTabelString(Program.Vestiging, 1240);
            PDFPatient.FactuurBetalingTekstPrinten = true;
            PDFPatient.FactuurBetalingTekstPositie = new Point(await DataTabellen.HaalSysteemTabelInt(Program.Vestiging, 1241, 0),
                                                                    await DataTabellen.HaalSysteemTabelInt(Program.Vestiging, 1242, 0));

            // Euro amounts with the credit sign applied, used for the PDF total and for the final
            // inserts. Example: 123456 and 7890 give 1234.56 and 78.90, total 1313.46.
            double HonorariumBedrag = System.Convert.ToDouble(dtZorgSubTraject.Rows[0]["ZorgSubTrajectHonorarium"]) / 100 * CreditNota;
            double KostenBedrag = System.Convert.ToDouble(dtZorgSubTraject.Rows[0]["ZorgSubTrajectKosten"]) / 100 * CreditNota;

            // Only the ex-VAT total is filled in, labelled Totaalbedrag; the VAT and inclusive
            // labels are empty strings.
            PDFPatient.TotaalEXBTW = "Totaalbedrag";
            PDFPatient.TotaalBTW = "";
            PDFPatient.TotaalInclBTW = "";
            PDFPatient.BedragTotaalExBTW = (HonorariumBedrag + KostenBedrag);
            // All three font definitions share the size from key 1230: plain for the address,
            // underlined for the column headings, and bold.
            int FontSizeFooter = await DataTabellen.HaalSysteemTabelInt(Program.Vestiging, 1230, 0);
            PDFFactuur.PDFFactuur.iTextSharpFontDefinitie ifConst = new PDFFactuur.PDFFactuur.iTextSharpFontDefinitie();
            ifConst.FontNaam = "Arial";
            ifConst.FontSize = FontSizeFooter;
            ifConst.FontUnderlined = false;
            PDFFactuur.PDFFactuur.iTextSharpFontDefinitie ifConstU = new PDFFactuur.PDFFactuur.iTextSharpFontDefinitie();
            ifConstU.FontNaam = "Arial";
            ifConstU.FontSize = FontSizeFooter;
            ifConstU.FontUnderlined = true;
            PDFFactuur.PDFFactuur.iTextSharpFontDefinitie ifConstB = new PDFFactuur.PDFFactuur.iTextSharpFontDefinitie();
            ifConstB.FontNaam = "Arial";
            ifConstB.FontSize = FontSizeFooter;
            ifConstB.FontBold = true;

            // The current address is the row whose PAdrDatumEinde is NULL. Rows[0] is read below,
            // so a real patient without such a row makes building the address lines throw.
            var dtPatientAdresActueel = DataTabellen.dtAlgemeen("Select * from BS" + Program.VestigingString + "PatientAdres where  PatientNummer = " + PatientNummer + " and isnull(PAdrDatumEinde)", Program.MySQLServer);
            // For patient 0, any rows found are cleared and a single address with fixed values is
            // added, matching the in-memory patient row.
            if (PatientNummer == 0)
            {
                dtPatientAdresActueel.Clear();
                DataRow newAdres = dtPatientAdresActueel.NewRow();
                newAdres["PAdrStraat"] = "Teststraat";
                newAdres["PAdrHuisNummer"] = 0;
                newAdres["PAdrHuisnummerToevoeging"] = "bel";
                newAdres["PAdrPostcode"] = "1234 AA";
                newAdres["PAdrPlaats"] = "Probeerstad";
                dtPatientAdresActueel.Rows.Add(newAdres);
            }
            // Three address lines: the name, street with house number and addition, and postcode
            // with city.
            string[] strLinesAdres = new string[3] { dtPatient.Rows[0]["PatientNaam"].ToString(), dtPatientAdresActueel.Rows[0]["PAdrStraat"] + " " + dtPatientAdresActueel.Rows[0]["PAdrHuisNummer"] + " " + dtPatientAdresActueel.Rows[0]["PAdrHuisnummerToevoeging"], dtPatientAdresActueel.Rows[0]["PAdrPostcode"] + " " + dtPatientAdresActueel.Rows[0]["PAdrPlaats"] };

            // When the invoice goes to the insurer, the insurer's name, address and postcode with
            // city replace the patient lines. An unknown ZKVNummer keeps the patient address.
            if (!VerstuurAanPatient)
            {
                string ZKVNummer = dtZorgSubTraject.Rows[0]["ZorgSubTrajectZKV"].ToString();
                DataTable dtZKV = DataTabellen.dtAlgemeen("Select * from BSccZiektekostenVerzekeraars where ZKVNummer = " + ZKVNummer);
                if (dtZKV.Rows.Count > 0)
                {
                    strLinesAdres = new string[3] { dtZKV.Rows[0]["ZKVNaam"].ToString(), dtZKV.Rows[0]["ZKVAdres"].ToString(), dtZKV.Rows[0]["ZKVPostcode"] + " " + dtZKV.Rows[0]["ZKVPlaatsnaam"] };
                }
            }
            PDFPatient.PDFAdres = strLinesAdres;

            PDFFactuur.PDFFactuur.PDFPositieAdres positieAdres = new PDFFactuur.PDFFactuur.PDFPositieAdres();
            // The address position comes from entry 1200, with a fixed line distance of 30 and the
            // plain font defined above.
            Point AdresPunt = AfsprakenUtil.LeesPositie(1200, out Hoogte);
            positieAdres.XWaardeAdresRegel1 = AdresPunt.X;
            positieAdres.YWaardeAdresRegel1 = AdresPunt.Y;
            positieAdres.AdresFont = PDFFactuur.PDFFactuur.iTextSharpFont(ifConst);
            positieAdres.RegelafstandAdres = 30;
            positieAdres.FontSize = ifConst.FontSize;
            positieAdres.FontNaam = ifConst.FontNaam;
            PDFPatient.PositieAdres = positieAdres;

            Point HoogteKolomkop = AfsprakenUtil.LeesPositie(1203, out Hoogte);
            PDFPatient.HoogteKolomkop = HoogteKolomkop.Y;

            // The totals box runs from x 400 to the X of entry 1204 and from 30 above its Y to
            // that Y. Example: entry (550, 700) passes 400, 670, 550 and 700.
            Point TotaalRechthoek = AfsprakenUtil.LeesPositie(1204, out Hoogte);
            PDFPatient.FactuurTotalen = PDFFactuur.PDFFactuur.PDFRechthoekCreate(400, TotaalRechthoek.Y - 30, TotaalRechthoek.X, TotaalRechthoek.Y);
            PDFPatient.CurrencyTotaalExBTW = " ";

            // This is the path that LocatiePDFFactuur checks first, so the PDF is found locally
            // later on.
            PDFFactuur.PDFFactuur.PDFSaveLocation = "c:\\myfiles\\betersys\\" + Program.VestigingString + "\\" + FactuurNummer + ".pdf";

            // Only column slots 0 and 3 of the static PDFKolomKoppen array are set here: the
            // description at x 80 and the amount at x 500 with width 60. Other slots keep whatever
            // they held before. The same 500 and 60 are then given as the bounds of the amount
            // column.
            PDFFactuur.PDFFactuur.PDFKolomKoppen[0] = new PDFFactuur.PDFFactuur.PDFKolomKop(200, "Omschrijving", "Omschrijving", 80, 0, false, false, 0, PDFFactuur.PDFFactuur.iTextSharpFont(ifConstU));
            PDFFactuur.PDFFactuur.PDFKolomKoppen[3] = new PDFFactuur.PDFFactuur.PDFKolomKop(60, "Bedrag", "Bedrag", 500, 2, true, false, 2, PDFFactuur.PDFFactuur.iTextSharpFont(ifConstU));
            PDFPatient.XWaardeBedragKolom = 500;
            PDFPatient.BreedteBedragKolom = 60;

            string VerwerkMededeling = "";
            // Renders the PDF to PDFSaveLocation. VerwerkMededeling returns a status text, and
            // further down only Geen bijzonderheden counts as success.
            PDFPatient.PDFAfdrukken(out VerwerkMededeling);

            // A real patient's PDF is printed to printerName in one copy. For patient 0 the file
            // is opened through Process.Start instead of being printed.
            if (PatientNummer > 0)
                PDFFactuur.PDFFactuur.printPDF(PDFFactuur.PDFFactuur.PDFSaveLocation, printerName, 1);

            else
            {
                Process myProcess = new Process();
                myProcess.EnableRaisingEvents = false;
                myProcess.StartInfo.FileName = PDFFactuur.PDFFactuur.PDFSaveLocation;
                myProcess.Start();
            }

            // Passes the saved PDF and the branch number to Formulieren.UploadT. This happens
            // whatever status the render returned.
            Formulieren.UploadT(PDFFactuur.PDFFactuur.PDFSaveLocation, Program.Vestiging);

            // Logs the print in PatientFacturenGeprint: a number from the named counter
            // PatientFactuurGeprintNummer, the invoice number and volgnummer, the invoice date,
            // the current date and time, the user and the machine. Reprints are logged too.
            await Formulieren.RunSQLAsync("Insert into BS" + Program.VestigingString + "PatientFacturenGeprint (PatientFactuurGeprintNummer, FactuurNummer,  PatientFactuurNummer, PatientFactuurDatum,  PatientFactuurDatumGeprint,  PatientNummer, Gebruiker, Computer) values (" + (await DataTabellen.HaalSysteemTabelIntOpNaam("PatientFactuurGeprintNummer")) + ", '" + EscapeSql(FactuurNummer) + "', " + PatientFactuurVolgnummer + ", " + ScriptaMySql.MaakMySqlDatum(FactuurDatum) + ", " + ScriptaMySql.MaakMySqlDatumTijd(DateTime.Now, true) + ", " + PatientNummer + ", '" + EscapeSql(Program.Gebruiker) + "', '" + EscapeSql(Environment.MachineName) + "');", true);

            // Only a clean render goes on to the printer choice and the bookkeeping. Any other
            // status is shown, and the method still returns true.
            if (VerwerkMededeling == "Geen bijzonderheden")
            {
                // An empty printer name brings up the standard print dialog. Cancelling returns
                // false before the bookkeeping, so the invoice is not recorded as final; a
                // confirmed choice is kept in printerName for later invoices.
                if (printerName == "")
                {
                    PrintDialog printerKeuze = new PrintDialog();
                    if (printerKeuze.ShowDialog() != DialogResult.OK)
                    {
                        ScriptaMessageBoxNew.Show("Printen is afgebroken, factuur is niet definitief gemaakt!", "", MessageBoxButtons.OK, MessageBoxIcon.None, true);
                    return false;
                    }
                    printerName = printerKeuze.PrinterSettings.PrinterName;
                }

                // Reprints and subtrajectory 0 skip the bookkeeping. A first real print writes the
                // invoice number, today's date and the subtrajectory's ZKV as debtor back to
                // ZorgSubTrajecten.
                if (!Herprint && ZorgSubTrajectNummer > 0)
                {
                    await Formulieren.RunSQLAsync("Update BS" + Program.VestigingString + "ZorgSubTrajecten set ZorgSubTrajectFactuurNummer = '" + EscapeSql(FactuurNummer) + "', ZorgSubTrajectFactuurDatum = " + ScriptaMySql.MaakMySqlDatum(DateTime.Today) + ", ZorgSubTrajectDebiteur = '" + EscapeSql(dtZorgSubTraject.Rows[0]["ZorgSubTrajectZKV"].ToString()) + "' where ZorgSubTrajectNummer = " + dtZorgSubTraject.Rows[0]["ZorgSubTrajectNummer"], true);
                    // Adds the insured-care row in PatientDBCFactuur: DBCNummer is the
                    // subtrajectory number, ZKVNummer is '0', Debiteur is the patient number, and
                    // the amounts are multiplied by 100 again, back to the unit stored on the
                    // subtrajectory.
                    await Formulieren.RunSQLAsync("Insert into BS" + Program.VestigingString + "PatientDBCFactuur (PatientDBCFactuurVolgnummer, DBCNummer, ZKVNummer, Debiteur, FactuurNummer, FactuurDatum, BedragHonorarium, BedragKosten, DBCCode, DeclaratieCode, BeginDatum, EindDatum, Uzovi, PatientNummer, SpecialismeCodeAGB) values (" + (await DataTabellen.HaalSysteemTabelIntOpNaam("PatientFactuurVolgnummer")) + ", " + ZorgSubTrajectNummer + ", '0', " + PatientNummer + ", '" + EscapeSql(FactuurNummer) + "', " + ScriptaMySql.MaakMySqlDatum(DateTime.Today) + ", " + (HonorariumBedrag * 100).ToString(CultureInfo.InvariantCulture) + ", " + (KostenBedrag * 100).ToString(CultureInfo.InvariantCulture) + ", '" + EscapeSql(dtZorgSubTraject.Rows[0]["ZorgSubTrajectZorgproductCode"].ToString()) + "', '" + EscapeSql(dtZorgSubTraject.Rows[0]["ZorgSubTrajectGrouperDeclaratieCode"].ToString()) + "', " + ScriptaMySql.MaakMySqlDatum(System.Convert.ToDateTime(dtZorgSubTraject.Rows[0]["ZorgSubTrajectStartDatum"])) + ", " + ScriptaMySql.MaakMySqlDatum(System.Convert.ToDateTime(dtZorgSubTraject.Rows[0]["ZorgSubTrajectEindDatum"])) + ", '0000', " + dtZorgSubTraject.Rows[0]["PatientNummer"] + ", '0310')", true);
                    // Adds the PatientFacturen row with PatientFactuurGeprint and
                    // PatientVerzekerdeZorg set to 1, the euro total and a fixed description.
                    // PatientFactuurVolgnummer here is a new value from the named counter, not the
                    // value the lines above were written under.
                    await Formulieren.RunSQLAsync("Insert into BS" + Program.VestigingString + "PatientFacturen (PatientNummer, PatientFactuurDatum, PatientFactuurVolgnummer, PatientFactuurNummer, PatientFactuurGeprint, PatientFactuurBedrag, PatientFactuurRegelEenOmschrijving, PatientVerzekerdeZorg, Debiteur) values (" + dtZorgSubTraject.Rows[0]["PatientNummer"] + ", " + ScriptaMySql.MaakMySqlDatum(DateTime.Today) + ", " + (await DataTabellen.HaalSysteemTabelIntOpNaam("PatientFactuurVolgnummer")) + ", '" + EscapeSql(FactuurNummer) + "', " + 1 + ", " + (HonorariumBedrag + KostenBedrag).ToString(CultureInfo.InvariantCulture) + ", 'Verzekerde zorg', " + 1 + ", '" + PatientNummer + "');", true);
                }

            }
            else
            {
                ScriptaMessageBoxNew.Show(VerwerkMededeling, "", MessageBoxButtons.OK, MessageBoxIcon.None, true);
            }
            return true;
        }
        #region Afdrukken NAW gegevens ZBC
        /// <summary>
        /// Prints only the sender block on the default printer. FactuurVerzekerdeZorg is set to
        /// true first, so PrintNAWGegevensZBC draws the block even when the branch's
        /// VestNAWOpFactuur flag is off, and the flag is still true afterwards.
        /// </summary>
        public static void AfdrukNAWZBC(int VestigingNummer)
        {
            PrintDocument printDocument1 = new PrintDocument();
            FactuurVerzekerdeZorg = true;
            printDocument1.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(pdNAW_PrintPage);
            printDocument1.Print();
        }
        private static void pdNAW_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            // Delegates, so the same drawing code serves both this single page and the full
            // invoice pages.
            PrintNAWGegevensZBC(sender, e);
        }
        /// <summary>
        /// Draws fixed sender, bank and footer texts. Only branches 2 and 3 have a block; for other
        /// branches nothing is drawn. The branch 3 block also needs the static dtFactuur and
        /// clFactuurTotaal to be filled by the caller.
        /// </summary>
        private static void PrintNAWGegevensZBC(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            System.Data.DataTable dtPositie = DataTabellen.dtAlgemeen("Select * from BSccVestigingen where VestigingNummer = " + Program.Vestiging.ToString() + ";");
            // Draws when the branch row's VestNAWOpFactuur is 1 or insured care is being printed.
            // The branch row must exist, since Rows[0] is read.
            if (dtPositie.Rows[0]["VestNAWOpFactuur"].ToString() == "1" || FactuurVerzekerdeZorg)
            {
                // Branch 2: the organisation name at the top in the header font, contact and bank
                // details in a column at x 595, the payment request near the bottom, and the legal
                // footer below it.
                if (Program.Vestiging == 2)
                {
                    string Zakgegevens1 = "Zorggroep Voorbeeld Oost";

                    // MeasureString with width 600 returns the wrapped height. That height sizes
                    // the layout rectangle, so DrawString wraps inside it instead of clipping.
                    System.Drawing.SizeF stF = e.Graphics.MeasureString(Zakgegevens1, FontHeader, 600);
                    int X = 20;
                    int rekeningX = 800;
                    int gegevensKolomX = 595;
                    System.Drawing.Rectangle TextLayout1 = new System.Drawing.Rectangle(X, 30, 600, (int)stF.Height);

                    // Draw String to the printer.
                    // Apply the string, brush, and layout rectangle.
                    e.Graphics.DrawString(Zakgegevens1, FontHeader, PenZwart, TextLayout1);

                    // Contact and bank lines are stacked 20 units apart in the column at x 595,
                    // starting at y 180, with a gap of 40 before the bank lines.
                    e.Graphics.DrawString("Voorbeeldstraat 1", FontMini, System.Drawing.Brushes.Black, (float)gegevensKolomX, 180);
                    e.Graphics.DrawString("1000 AA  Voorbeeldstad", FontMini, System.Drawing.Brushes.Black, (float)gegevensKolomX, 200);
                    e.Graphics.DrawString("Tel: 000 - 000 0000", FontMini, System.Drawing.Brushes.Black, (float)gegevensKolomX, 220);
                    e.Graphics.DrawString("info@kliniek-oost.example", FontMini, System.Drawing.Brushes.Black, (float)gegevensKolomX, 240);

                    e.Graphics.DrawString("Rekening: 00.00.00.000", FontMini, System.Drawing.Brushes.Black, (float)gegevensKolomX, 280);
                    e.Graphics.DrawString("BIC: BANKNL00", FontMini, System.Drawing.Brushes.Black, (float)gegevensKolomX, 300);
                    e.Graphics.DrawString("IBAN: NL00BANK0000000000", FontMini, System.Drawing.Brushes.Black, (float)gegevensKolomX, 320);
                    e.Graphics.DrawString("AGB 00-000000", FontMini, System.Drawing.Brushes.Black, (float)gegevensKolomX, 340);

                    string ditIsnota = "Gelieve deze factuur binnen 4 weken na factuurdatum te betalen onder vermelding van factuurnummer en patientnummer.";

                    // The width here is 800 minus PuntAdres.X, so moving the address position
                    // changes how this note wraps. Example: PuntAdres.X 400 leaves a width of 400.
                    stF = e.Graphics.MeasureString(ditIsnota, FontTekst, rekeningX - PuntAdres.X);

                    // The note sits 200 units above the bottom edge of the page and the footer
                    // text 100 above it, so both follow the paper size.
                    TextLayout1 = new System.Drawing.Rectangle(80, e.PageBounds.Height - 200, rekeningX - PuntAdres.X, (int)stF.Height);

                    // Draw String to the printer.
                    // Apply the string, brush, and layout rectangle.
                    e.Graphics.DrawString(ditIsnota, FontTekst, PenZwart, TextLayout1);

                    string Zakgegevens2 = "Deze nota is conform de richtlijnen van de Nederlandse Zorgautoriteit (www.nza.nl). De stichting staat ingeschreven bij de Kamer van Koophandel  en fabrieken onder nr. 00000000 \r\nVoor vragen over de rekening verzoeken wij u eerst de veelgestelde vragen op onze site (www.kliniek-oost.example) te raadplegen.";

                    stF = e.Graphics.MeasureString(Zakgegevens2, FontMini, rekeningX - X);

                    TextLayout1 = new System.Drawing.Rectangle(20, e.PageBounds.Height - 100, rekeningX , (int)stF.Height);

                    e.Graphics.DrawString(Zakgegevens2, FontMini, PenZwart, TextLayout1);

                
                }

                // Branch 3: the name at the top, a bold title with contact and bank lines down the
                // left edge at x 20 from y 80, a payment request with a computed due date, and the
                // legal footer.
                if (Program.Vestiging == 3)
                {

                    string Zakgegevens1 = "Vereniging Voorbeeldzorg West";

                    System.Drawing.SizeF stF = e.Graphics.MeasureString(Zakgegevens1, FontHeader, 600);
                    int X = 20;
                    int rekeningX = 800;
                    System.Drawing.Rectangle TextLayout1 = new System.Drawing.Rectangle(X, 30, 600, (int)stF.Height);

                    // Draw String to the printer.
                    // Apply the string, brush, and layout rectangle.
                    e.Graphics.DrawString(Zakgegevens1, FontHeader, PenZwart, TextLayout1);

                    string Titel = "Kliniek Dr. Voorbeeld";
                    e.Graphics.DrawString(Titel, FontHeaderBold, System.Drawing.Brushes.Black, (float)X, 80);
                    e.Graphics.DrawString("Voorbeeldweg 2", FontTekst, System.Drawing.Brushes.Black, (float)X, 120);
                    e.Graphics.DrawString("2000 BB  Voorbeelddorp", FontTekst, System.Drawing.Brushes.Black, (float)X, 140);
                    e.Graphics.DrawString("Tel: 000 - 000 0001", FontTekst, System.Drawing.Brushes.Black, (float)X, 160);
                    e.Graphics.DrawString("Fax: 000 - 000 0002", FontTekst, System.Drawing.Brushes.Black, (float)X, 180);
                    e.Graphics.DrawString("info@kliniek-west.example", FontTekst, System.Drawing.Brushes.Black, (float)X, 200);
                    e.Graphics.DrawString("Voorbeeldbank", FontTekst, System.Drawing.Brushes.Black, (float)X, 240);
                    e.Graphics.DrawString("IBAN: NL00BANK0000000001", FontTekst, System.Drawing.Brushes.Black, (float)X, 280);
                    e.Graphics.DrawString("Vektis 00000000 (0000000)", FontTekst, System.Drawing.Brushes.Black, (float)X, 320);
                    // The due date is the invoice date plus BetalingsTermijn days from the branch
                    // row. Example: a term of 30 prints a date 30 days after the invoice date.
                    DateTime factuurDatum = (System.DateTime)dtFactuur.Rows[0]["PatientFactuurDatum"];
                    int betalingsTermijn = System.Convert.ToInt32(DataTabellen.dtAlgemeen("Select BetalingsTermijn from BSccVestigingen where VestigingNummer = " + Program.Vestiging.ToString()).Rows[0]["BetalingsTermijn"]);

                    System.TimeSpan termijn = new System.TimeSpan(betalingsTermijn, 0, 0, 0);

                    string ditIsnota = "Gelieve deze factuur voor " + (factuurDatum + termijn).ToShortDateString() + " te betalen onder vermelding van factuurnummer en patientnummer.";

                    // A negative clFactuurTotaal replaces the payment request with the credit-note
                    // text. This class assigns clFactuurTotaal only in AfdrukPatientFactuurDBC.
                    if (clFactuurTotaal < 0)
                        ditIsnota = "Dit is een creditnota, gelieve deze te verrekenen met de eerder gezonden debetnota";

                    // Wraps between PuntRekening.X and x 800 and starts at PuntRekening.X, 200
                    // units above the bottom edge.
                    stF = e.Graphics.MeasureString(ditIsnota, FontTekst, rekeningX - PuntRekening.X);

                    TextLayout1 = new System.Drawing.Rectangle(PuntRekening.X, e.PageBounds.Height - 200, rekeningX - PuntRekening.X, (int)stF.Height);

                    // Draw String to the printer.
                    // Apply the string, brush, and layout rectangle.
                    e.Graphics.DrawString(ditIsnota, FontTekst, PenZwart, TextLayout1);

                    string Zakgegevens2 = "Deze nota is conform de richtlijnen van de Nederlandse Zorgautoriteit (www.nza.nl). De stichting staat ingeschreven bij de Kamer van Koophandel en fabrieken onder nr. 00000001 \r\nVoor vragen over de rekening verzoeken wij u eerst de veelgestelde vragen op onze site (www.kliniek-west.example) te raadplegen.";

                    stF = e.Graphics.MeasureString(Zakgegevens2, FontMini, rekeningX - X);

                    TextLayout1 = new System.Drawing.Rectangle(X, e.PageBounds.Height - 100, rekeningX , (int)stF.Height);

                    e.Graphics.DrawString(Zakgegevens2, FontMini, PenZwart, TextLayout1);
                }
            }
        }
        #endregion

        #region Controle ZKV en DBC facturering
        /// <summary>
        /// For every unbilled, validated DBC of a patient with TestPatient false and
        /// SpecialismeNummer starting with 0, checks whether the patient's newest ZKV was still
        /// valid at the DBC start. Findings go to PatientZKVControle under a new ControleNummer. An
        /// insurer that ended before the DBC start but has a successor is handled automatically,
        /// either by pointing the patient's row at the successor or by closing it and inserting a
        /// successor row. Being async void, it cannot be awaited by callers.
        /// </summary>
        public static async void CheckGeldigheidZKV(int Vestiging, int MySqlServer, string Gebruiker)
        {
            string VestigingString = Program.VestigingString;
            // BehandelAsGevalideerd <> 0 also leaves out NULL, because a comparison with NULL is
            // not true in SQL.
            string sqlPatientDBC = "Select * from BS" + VestigingString + "PatientDBC as PatientDBC inner join BS" + VestigingString + "Patient as Patient on PatientDBC.PatientNummer = Patient.PatientNummer where isnull(FactuurDatum) and SubString(SpecialismeNummer,1,1) = '0' and TestPatient = false and BehandelAsGevalideerd <> 0;";
            DataTable dtPatientDBC = DataTabellen.dtAlgemeen(sqlPatientDBC);
            // Creates the header row of this check; every report line below refers to this
            // ControleNummer.
            int ControleNummer = await DataTabellen.HaalSysteemTabelIntOpNaam("ControleNummer");
            await Formulieren.RunSQLAsync("Insert into BS" + VestigingString + "PatientZKVControles (ControleNummer, ControleDatum, ControleGebruiker, ControleMachine)  values (" + ControleNummer.ToString() + ", " + ScriptaMySql.MaakMySqlDatum(DateTime.Today, true) + ", '" + EscapeSql(Gebruiker.Trim()) + "'  ,'" + Environment.MachineName + "');", true);
            for (int i = 0; i < dtPatientDBC.Rows.Count; i++)
            {
                int PatientNummer = System.Convert.ToInt32(dtPatientDBC.Rows[i]["PatientNummer"].ToString());
                // Newest coverage first, so Rows[0] is the patient's current or most recent ZKV.
                string sqlPatientZKV = "Select * from BS" + VestigingString + "PatientZKV where PatientNummer = " + PatientNummer.ToString() + " order by PatZKVDatumIngang DESC";
                DataTable dtPatientZKV = DataTabellen.dtAlgemeen(sqlPatientZKV);
                if (dtPatientZKV.Rows.Count == 0)
                {
                    // Report lines are written through an async void helper and not awaited, so
                    // the loop goes on while each insert runs.
                    CheckGeldigheidZKVAddRapportRegel(Vestiging, ControleNummer, PatientNummer, "Geen ZKV vastgelegd bij patient");
                }
                else
                {
                    DateTime BeginDatum = System.Convert.ToDateTime(dtPatientDBC.Rows[i]["BeginDatum"]);
                    int ZKVNummer = System.Convert.ToInt32(dtPatientZKV.Rows[0]["ZKVNummer"]);
                    string sqlZKV = "Select * from BSccZiektekostenVerzekeraars where ZKVNummer = " + ZKVNummer.ToString() + ";";
                    // Queried on the MySqlServer passed in, unlike the other queries of this
                    // method.
                    DataTable dtZKV = DataTabellen.dtAlgemeen(sqlZKV, MySqlServer);
                    if (dtZKV.Rows.Count == 0)
                    {
                        CheckGeldigheidZKVAddRapportRegel(Vestiging, ControleNummer, PatientNummer, "Regel ZKV niet kunnen vinden");
                    }
                    else if (dtZKV.Rows[0]["ZKVDatumEinde"].ToString() != "" && BeginDatum > System.Convert.ToDateTime(dtZKV.Rows[0]["ZKVDatumEinde"]))
                    {
                        // ZKVOpvolgend 0 means no successor is stored, so the patient gets a
                        // report line instead of an automatic change.
                        if (dtZKV.Rows[0]["ZKVOpvolgend"].ToString() == "0")
                        {
                            CheckGeldigheidZKVAddRapportRegel(Vestiging, ControleNummer, PatientNummer, "ZKV niet geldig bij ingangsdatum DBC");
                        }
                        else
                        {
                            DateTime EindDatum = System.Convert.ToDateTime(dtZKV.Rows[0]["ZKVDatumEinde"]);
                            // If the patient's coverage began after the insurer's end date, the
                            // existing row is re-pointed to the successor. Otherwise the row is
                            // closed on the end date and a successor row starting one day later is
                            // inserted with the same policy number. Example: an end date on day N
                            // gives a new PatZKVDatumIngang on day N+1.
                            if (System.Convert.ToDateTime(dtPatientZKV.Rows[0]["PatZKVDatumIngang"]) > EindDatum)
                            {
                                await Formulieren.RunSQLAsync("Update BS" + VestigingString + "PatientZKV set ZKVNummer = " + dtZKV.Rows[0]["ZKVOpvolgend"].ToString() + " where PatZKVNummer = " + dtPatientZKV.Rows[0]["PatZKVNummer"].ToString() + ";", true);
                            }
                            else
                            {
                                await Formulieren.RunSQLAsync("Update BS" + VestigingString + "PatientZKV set PatZKVDatumEinde = " + ScriptaMySql.MaakMySqlDatum(EindDatum, true) + " where PatZKVNummer = " + dtPatientZKV.Rows[0]["PatZKVNummer"].ToString() + ";", true);
                                DateTime StartDatum = EindDatum + new TimeSpan(1, 0, 0, 0);
                                // The number for the new coverage row comes from key 330.
                                int PatZKVNummer = await DataTabellen.HaalSysteemTabelInt(Vestiging, 330);
                                await Formulieren.RunSQLAsync("Insert into BS" + VestigingString + "PatientZKV (PatZKVNummer, PatientNummer, ZKVNummer, PatZKVDatumIngang, PatZKVInschrijfnummer, PatZKVOpmerking) values (" + PatZKVNummer.ToString() + ", " + PatientNummer.ToString() + ", " + dtZKV.Rows[0]["ZKVOpvolgend"].ToString() + ", " + ScriptaMySql.MaakMySqlDatum(StartDatum, true) + ", '" + EscapeSql(dtPatientZKV.Rows[0]["PatZKVInschrijfnummer"].ToString()) + "', 'Automatisch aangemaakte opvolgende ZKV')", true);
                            }
                        }
                    }
                }
            }
            ScriptaMessageBoxNew.Show("Controle klaar", "", MessageBoxButtons.OK, MessageBoxIcon.None, true);
        }
        /// <summary>
        /// Adds one report line numbered by the named counter ControleRegelNummer. As it is async
        /// void, callers cannot wait for the insert to finish.
        /// </summary>
        private static async void CheckGeldigheidZKVAddRapportRegel(int Vestiging, int ControleNummer, int PatientNummer, string Opmerking)
        {
            await Formulieren.RunSQLAsync("Insert into BS" + Program.VestigingString + "PatientZKVControle (ControleRegelNummer, ControleNummer, PatientNummer, ControleOpmerking) values (" + (await DataTabellen.HaalSysteemTabelIntOpNaam("ControleRegelNummer")).ToString() + ", " + ControleNummer.ToString() + ",  " + PatientNummer.ToString() + ", '" + EscapeSql(Opmerking) + "');", true);
        }
        /// <summary>
        /// Prices every billable DBC and then bills by EI. Any DBC with bad dates stops the whole
        /// run. Otherwise each row is filled by ohw.VulFactuurRegelAsync and then either logged in
        /// FacturenFoutmeldingen under the run number or written to PatientDBC and
        /// PatientDBCFactuur. Finally EIFactuur bills every open PatientDBCFactuur row.
        /// </summary>
        public static async void UitvoerenDBCFacturering(int Vestiging)
        {
            string PatientTabel = "BS" + Program.VestigingString + "Patient";
            string DBCTabel = "BS" + Program.VestigingString + "PatientDBC";
            // Further down this method writes FactuurNummer 1 into PatientDBC for each DBC it
            // prices. Resetting those to an empty string first makes DBCs priced in an earlier
            // run, and not invoiced since, eligible again.
            await Formulieren.RunSQLAsync("Update " + DBCTabel + " set FactuurNummer = '' where FactuurNummer = 1", true);
            // Selection: end date after a fixed date, SpecialismeNummer starting with 0, no
            // invoice number, TestPatient false, DBCFactureerbaar true, DBCNietFactureren false,
            // and a validated treatment axis.
            string sqlDBC = "Select " + DBCTabel + ".* from " + DBCTabel + " inner Join " + PatientTabel + " on " + DBCTabel + ".PatientNummer = " + PatientTabel + ".PatientNummer where EindDatum > '2009-01-01' and substring(SpecialismeNummer,1,1) = '0' and FactuurNummer = '' and TestPatient = false and DBCFactureerbaar = true and DBCNietFactureren = false and not isnull(BehandelasGevalideerd);";
            DataTable dtDBC = DataTabellen.dtAlgemeen(sqlDBC);
            if (dtDBC.Rows.Count == 0)
            {
                ScriptaMessageBoxNew.Show("Geen DBC's te factureren", "", MessageBoxButtons.OK, MessageBoxIcon.None, true);
                return;
            }
            // Any DBC with reversed dates or more than 366 days opens a preview listing them all,
            // and the run stops before anything is written.
            if (!ControleerDBCData(dtDBC))
                return;

            DataTable dtFactuurRegels = ohw.FactuurRegels();
            // One run number from key 365 is stored in the static runnummer. It is shared by every
            // error row here and by the invoice rows EIFactuur stores, so the two reports at the
            // end of EIFactuur select this run.
            runnummer = await DataTabellen.HaalSysteemTabelInt(Vestiging, 365);
            for (int i = 0; i < dtDBC.Rows.Count; i++)
            {
                // The row is created from the table ohw.FactuurRegels returns and filled from the
                // DBC. It is never added to that table; it only serves as a record for
                // VulFactuurRegelAsync and the checks below.
                DataRow FactuurRegel = dtFactuurRegels.NewRow();
                FactuurRegel["PatientNummer"] = System.Convert.ToInt32(dtDBC.Rows[i]["PatientNummer"]);
                FactuurRegel["DBCNummer"] = System.Convert.ToInt32(dtDBC.Rows[i]["DBCNummer"]);
                FactuurRegel["BeginDatum"] = System.Convert.ToDateTime(dtDBC.Rows[i]["BeginDatum"]);
                FactuurRegel["EindDatum"] = System.Convert.ToDateTime(dtDBC.Rows[i]["EindDatum"]);
                FactuurRegel["SpecialismeNummer"] = dtDBC.Rows[i]["SpecialismeNummer"].ToString();
                FactuurRegel["ZorgtypeCode"] = dtDBC.Rows[i]["ZorgtypeCode"].ToString();
                FactuurRegel["HoofdDiagnoseCode"] = dtDBC.Rows[i]["HoofdDiagnoseCode"].ToString();
                FactuurRegel["BehandelasGevalideerd"] = dtDBC.Rows[i]["BehandelasGevalideerd"].ToString();
                FactuurRegel["Machtiging"] = dtDBC.Rows[i]["Machtiging"].ToString();
                await ohw.VulFactuurRegelAsync(FactuurRegel, Vestiging, runnummer);

                int PatientNummer = System.Convert.ToInt32(dtDBC.Rows[i]["PatientNummer"]);
                int DBCNummer = System.Convert.ToInt32(dtDBC.Rows[i]["DBCNummer"]);
                // FactuurUzovi -1, and 0 or 0000, are the failure values checked here. Each logs
                // its own error and skips the DBC.
                if (FactuurRegel["FactuurUzovi"].ToString() == "-1")
                {
                    SchrijfFacturenFoutmeldingen(PatientNummer, DBCNummer, "Geen contract met ZKV op aanvangsdatum DBC", true, runnummer);
                }
                else if (FactuurRegel["FactuurUzovi"].ToString() == "0" || FactuurRegel["FactuurUzovi"].ToString() == "0000")
                {
                    SchrijfFacturenFoutmeldingen(PatientNummer, DBCNummer, "Uzovi nummer ZKV niet geldig op aanvangsdatum DBC", true, runnummer);
                }
                else
                {
                    string DatumBegin = ScriptaMySql.MaakMySqlDatum(System.Convert.ToDateTime(dtDBC.Rows[i]["BeginDatum"]));
                    // The end class must be valid on the DBC start date. A missing AfloopDatum is
                    // read as a far future date, so open end classes always match.
                    DataTable dtEindklasse = DataTabellen.dtAlgemeen("Select * from BSccEindklasseTabel where DBCPrestatieCode = '" + EscapeSql(FactuurRegel["DBCCode"].ToString()) + "' and IngangsDatum <= " + DatumBegin + " and if (isnull(AfloopDatum), '2099-12-31', AfloopDatum) >= " + DatumBegin + ";");
                    if (dtEindklasse.Rows.Count == 0)
                    {
                        SchrijfFacturenFoutmeldingen(PatientNummer, DBCNummer, "Geen geldige eindklasse gevonden", true, runnummer);
                    }
                    else if (dtEindklasse.Rows[0]["IndicatieMachtigingVereist"].ToString().ToLower() == "j" && dtDBC.Rows[i]["Machtiging"].ToString() == "")
                    {
                        SchrijfFacturenFoutmeldingen(PatientNummer, DBCNummer, "Machtiging vereist, maar geen machtigingsnummer ingevoerd bij DBC", true, runnummer);
                    }
                    else if (FactuurRegel["FactuurHonorariumBedrag"].ToString() != "0" && FactuurRegel["FactuurHonorariumBedrag"].ToString() != "")
                    {
                        // Amounts go into SQL with the invariant culture so the decimal point
                        // survives. FactuurNummer 1 marks the DBC as priced, which the reset at
                        // the start of the next run undoes if no real number has replaced it.
                        string[] veldenDBC = new string[] { "DBCNummer", "Debiteur", "Uzovi", "BedragHonorariumNZA", "BedragKostenNZA", "PercentageHonorarium", "PercentageKosten", "BedragHonorarium", "BedragKosten", "FactuurNummer", "DBCCode", "ZKVNummer" };
                        string[] waardesDBC = new string[]
                        {
                            FactuurRegel["DBCNummer"].ToString(),
                            FactuurRegel["FactuurDebiteur"].ToString(),
                            FactuurRegel["FactuurUzovi"].ToString(),
                            System.Convert.ToDouble(FactuurRegel["FactuurHonorariumNZA"]).ToString(CultureInfo.InvariantCulture),
                            System.Convert.ToDouble(FactuurRegel["FactuurKostenNZA"]).ToString(CultureInfo.InvariantCulture),
                            FactuurRegel["PercentageHonorarium"].ToString(),
                            FactuurRegel["PercentageKosten"].ToString(),
                            System.Convert.ToDouble(FactuurRegel["FactuurHonorariumBedrag"]).ToString(CultureInfo.InvariantCulture),
                            System.Convert.ToDouble(FactuurRegel["FactuurKostenBedrag"]).ToString(CultureInfo.InvariantCulture),
                            "1",
                            FactuurRegel["DBCCode"].ToString(),
                            FactuurRegel["ZKVNummer"].ToString()
                        };
                        await Formulieren.BewaarGegevens("PatientDBC", Program.Vestiging, "", System.Convert.ToInt32(FactuurRegel["DBCNummer"]), "DBCNummer", veldenDBC, waardesDBC, false);

                        // An existing row for this DBC without an invoice number is updated in
                        // place, so repeating the run does not add a second open row. Otherwise a
                        // new number comes from key 360.
                        DataTable dtOpenDBCFactuur = DataTabellen.dtAlgemeen("Select * from BS" + Program.VestigingString + "PatientDBCFactuur where DBCNummer = " + dtDBC.Rows[i]["DBCNummer"].ToString() + " and isnull(FactuurNummer);");
                        int PatientDBCFactuurVolgnummer;
                        if (dtOpenDBCFactuur.Rows.Count > 0)
                            PatientDBCFactuurVolgnummer = System.Convert.ToInt32(dtOpenDBCFactuur.Rows[0]["PatientDBCFactuurVolgnummer"]);
                        else
                            PatientDBCFactuurVolgnummer = await DataTabellen.HaalSysteemTabelInt(Vestiging, 360);

                        string[] veldenDBCFactuur = new string[] { "PatientDBCFactuurVolgnummer", "DBCNummer", "ZKVNummer", "Debiteur", "PercentageKosten", "DBCCode", "DeclaratieCode", "BehandelasGevalideerd", "PercentageHonorarium", "BedragKosten", "BedragHonorarium", "BedragKostenNZA", "BedragHonorariumNZA", "BeginDatum", "EindDatum", "Uzovi", "PatientNummer", "SpecialismeCodeAGB", "Machtiging" };
                        string[] waardesDBCFactuur = new string[]
                        {
                            PatientDBCFactuurVolgnummer.ToString(),
                            FactuurRegel["DBCNummer"].ToString(),
                            FactuurRegel["ZKVNummer"].ToString(),
                            FactuurRegel["FactuurDebiteur"].ToString(),
                            FactuurRegel["PercentageKosten"].ToString(),
                            FactuurRegel["DBCCode"].ToString(),
                            FactuurRegel["DeclaratieCode"].ToString(),
                            FactuurRegel["BehandelasGevalideerd"].ToString(),
                            FactuurRegel["PercentageHonorarium"].ToString(),
                            System.Convert.ToDouble(FactuurRegel["FactuurKostenBedrag"]).ToString(CultureInfo.InvariantCulture),
                            System.Convert.ToDouble(FactuurRegel["FactuurHonorariumBedrag"]).ToString(CultureInfo.InvariantCulture),
                            System.Convert.ToDouble(FactuurRegel["FactuurKostenNZA"]).ToString(CultureInfo.InvariantCulture),
                            System.Convert.ToDouble(FactuurRegel["FactuurHonorariumNZA"]).ToString(CultureInfo.InvariantCulture),
                            ScriptaMySql.MaakMySqlDatum(System.Convert.ToDateTime(FactuurRegel["BeginDatum"])),
                            ScriptaMySql.MaakMySqlDatum(System.Convert.ToDateTime(FactuurRegel["EindDatum"])),
                            FactuurRegel["FactuurUzovi"].ToString(),
                            FactuurRegel["PatientNummer"].ToString(),
                            FactuurRegel["SpecialismeNummer"].ToString(),
                            FactuurRegel["Machtiging"].ToString()
                        };
                        await Formulieren.BewaarGegevens("PatientDBCFactuur", Program.Vestiging, "", PatientDBCFactuurVolgnummer, "PatientDBCFactuurVolgnummer", veldenDBCFactuur, waardesDBCFactuur, false);

                        // Writes the priced ZKVNummer to PatientDBC again as a separate update.
                        string[] veldenZKV = new string[] { "ZKVNummer" };
                        string[] waardesZKV = new string[] { FactuurRegel["ZKVNummer"].ToString() };
                        await Formulieren.BewaarGegevens("PatientDBC", Program.Vestiging, "", System.Convert.ToInt32(FactuurRegel["DBCNummer"]), "DBCNummer", veldenZKV, waardesZKV, false);
                    }
                    else
                    {
                        SchrijfFacturenFoutmeldingen(PatientNummer, DBCNummer, "Honorarium = 0", true, runnummer);
                    }
                }
            }
            // The one-argument EIFactuur is called, which passes HerprintFactuur 0 and DBC 0 on to
            // the full version. So every open EI row is billed, not only the ones priced in this
            // run.
            await EIFactuur(Vestiging);
        }
        /// <summary>
        /// Adds a Dagen column holding end minus start in whole days, then selects rows with
        /// reversed dates or more than 366 days. Example: a DBC lasting 367 days is rejected, one
        /// of 366 passes. Any rejection shows a maximised preview and returns false. The added
        /// column stays on the caller's table.
        /// </summary>
        private static bool ControleerDBCData(DataTable DBC)
        {
            DBC.Columns.Add("Dagen", typeof(int));
            for (int i = 0; i < DBC.Rows.Count; i++)
            {
                TimeSpan Duur = System.Convert.ToDateTime(DBC.Rows[i]["EindDatum"]) - System.Convert.ToDateTime(DBC.Rows[i]["BeginDatum"]);
                DBC.Rows[i]["Dagen"] = Duur.Days;
            }
            // DataTable.Select filters on the column values, so Dagen must be filled for every row
            // before this call.
            FouteDBC = DBC.Select("EindDatum < BeginDatum OR Dagen > 366");
            if (FouteDBC.Length == 0)
                return true;

            PrintDocument pdFouteDBC = new PrintDocument();
            pdFouteDBC.BeginPrint += new System.Drawing.Printing.PrintEventHandler(pdfouteDBC_BeginPrint);
            pdFouteDBC.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(pdfouteDBC_PrintPage);
            System.Windows.Forms.PrintPreviewDialog ppd = new System.Windows.Forms.PrintPreviewDialog();
            ppd.Document = pdFouteDBC;
            ppd.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            ppd.ShowDialog();
            return false;
        }
        /// <summary>
        /// Prints every rejected row on a single page: a header, headings at y 160, then rows from
        /// y 180 in steps of 20, each value right-aligned at its column's x.
        /// </summary>
        private static void pdfouteDBC_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            int YPos = 180;
            Afdrukken.PrintHeader("Ongeldige DBC Data", e);
            StringFormat UitlijnRechtsDBC = new StringFormat();
            UitlijnRechtsDBC.Alignment = StringAlignment.Far;
            e.Graphics.DrawString("Een of meer DBC's hebben ongeldige data, facturatie afgebroken", fontBasis, System.Drawing.Brushes.Black, 50, 80);
            e.Graphics.DrawString("DBCNummer", fontBasisU, System.Drawing.Brushes.Black, 150, 160, UitlijnRechtsDBC);
            e.Graphics.DrawString("Patient", fontBasisU, System.Drawing.Brushes.Black, 250, 160, UitlijnRechtsDBC);
            e.Graphics.DrawString("BeginDatum", fontBasisU, System.Drawing.Brushes.Black, 350, 160, UitlijnRechtsDBC);
            e.Graphics.DrawString("EindDatum", fontBasisU, System.Drawing.Brushes.Black, 450, 160, UitlijnRechtsDBC);
            e.Graphics.DrawString("Dagen", fontBasisU, System.Drawing.Brushes.Black, 550, 160, UitlijnRechtsDBC);
            for (int i = 0; i < FouteDBC.Length; i++)
            {
                e.Graphics.DrawString(FouteDBC[i]["DBCNummer"].ToString(), fontBasis, System.Drawing.Brushes.Black, 150, YPos, UitlijnRechtsDBC);
                e.Graphics.DrawString(FouteDBC[i]["PatientNummer"].ToString(), fontBasis, System.Drawing.Brushes.Black, 250, YPos, UitlijnRechtsDBC);
                e.Graphics.DrawString(System.Convert.ToDateTime(FouteDBC[i]["BeginDatum"]).ToShortDateString(), fontBasis, System.Drawing.Brushes.Black, 350, YPos, UitlijnRechtsDBC);
                e.Graphics.DrawString(System.Convert.ToDateTime(FouteDBC[i]["EindDatum"]).ToShortDateString(), fontBasis, System.Drawing.Brushes.Black, 450, YPos, UitlijnRechtsDBC);
                e.Graphics.DrawString(FouteDBC[i]["Dagen"].ToString(), fontBasis, System.Drawing.Brushes.Black, 550, YPos, UitlijnRechtsDBC);
                YPos = YPos + 20;
            }
            Afdrukken.PrintFooter(e);
        }
        private static void pdfouteDBC_BeginPrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
        }
        #endregion


        #region Afdrukken NAW gegevens patient
        /// <summary>
        /// Draws the addressee block and invoice identifiers from the static dtPatient, dtAdres and
        /// dtFactuur at the static points PuntAdres, PuntAanhef, PuntRekening and
        /// PuntPatientNummer. Branches 1 and 2 use the prepared BehandelDatum and
        /// BijBetalingVermelden texts; other branches format the date and number here.
        /// FactuurVerzekerdeZorg adds the birth date and patient number.
        /// </summary>
        private static void PrintNAWGegevensPatient(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            if (Program.Vestiging == 1)
            {
                e.Graphics.DrawString(dtPatient.Rows[0]["PatientNaam"].ToString(), FontTekst, PenZwart, PuntAdres);
                if (dtAdres.Rows.Count > 0)
                {
                    e.Graphics.DrawString(dtAdres.Rows[0]["PAdrStraat"] + " " + dtAdres.Rows[0]["PAdrHuisnummer"] + " " + dtAdres.Rows[0]["PAdrHuisnummerToevoeging"], FontTekst, PenZwart, PuntAdres.X, PuntAdres.Y + 20);
                    e.Graphics.DrawString(dtAdres.Rows[0]["PAdrPostcode"].ToString().ToUpper() + " " + dtAdres.Rows[0]["PAdrPlaats"], FontTekst, PenZwart, PuntAdres.X, PuntAdres.Y + 40);
                }

                // BehandelDatum and BijBetalingVermelden are static and are appended to here, so
                // each printed page adds another line. AfdrukFactuur resets both before a print,
                // while AfdrukPatientFactuurDBC resets only BijBetalingVermelden.
                BehandelDatum = BehandelDatum + "\r\nFactuurdatum: " + ((System.DateTime)dtFactuur.Rows[0]["PatientFactuurDatum"]).ToString("dd-MMM-yyyy");
                e.Graphics.DrawString("Factuurdatum: " + ((System.DateTime)dtFactuur.Rows[0]["PatientFactuurDatum"]).ToString("dd-MMM-yyyy"), FontTekst, PenZwart, PuntAanhef);

                BijBetalingVermelden = BijBetalingVermelden + "\r\nFactuurnummer: " + dtFactuur.Rows[0]["PatientFactuurNummer"];
                e.Graphics.DrawString(BijBetalingVermelden, FontTekst, PenZwart, PuntRekening);
                if (FactuurVerzekerdeZorg)
                {
                    // Birth date and patient number go 40 and 60 units below the payment block.
                    e.Graphics.DrawString("Geboortedatum: " + System.Convert.ToDateTime(dtPatient.Rows[0]["PatientGeboorteDatum"]).ToShortDateString(), FontTekst, PenZwart, PuntRekening.X, PuntRekening.Y + 40, strn);
                    e.Graphics.DrawString("Patientnummer: " + dtFactuur.Rows[0]["PatientNummer"], FontTekst, PenZwart, PuntRekening.X, PuntRekening.Y + 60, strn);
                }
            }
            else
                if (Program.Vestiging == 2)
                {
                    // Branch 2 prefers the patient's InvoiceName when it is filled in. It also
                    // moves the static PuntAanhef to 350 right of PuntRekening at the same height,
                    // and that position holds until the positions are read again.
                    string InvoiceName = dtPatient.Rows[0]["PatientNaam"].ToString();
                    string InvoiceNameZelf = dtPatient.Rows[0]["InvoiceName"].ToString();
                    if (InvoiceNameZelf.Length > 0)
                        InvoiceName = InvoiceNameZelf;
                    e.Graphics.DrawString(InvoiceName, FontTekst, PenZwart, PuntAdres);
                    PuntAanhef.X = PuntRekening.X + 350;
                    PuntAanhef.Y = PuntRekening.Y;

                    if (dtAdres.Rows.Count > 0)
                    {
                        e.Graphics.DrawString(dtAdres.Rows[0]["PAdrStraat"] + " " + dtAdres.Rows[0]["PAdrHuisnummer"] + " " + dtAdres.Rows[0]["PAdrHuisnummerToevoeging"], FontTekst, PenZwart, PuntAdres.X, PuntAdres.Y + 20);
                        e.Graphics.DrawString(dtAdres.Rows[0]["PAdrPostcode"].ToString().ToUpper() + " " + dtAdres.Rows[0]["PAdrPlaats"], FontTekst, PenZwart, PuntAdres.X, PuntAdres.Y + 40);
                    }



                    // The prepared date text falls back first to today's date and then to an empty
                    // label, each attempt in its own try.
                    try
                    {
                        e.Graphics.DrawString(BehandelDatum, FontTekst, PenZwart, PuntAanhef);
                    }
                    catch
                    {
                        try
                        {
                                            e.Graphics.DrawString("Factuurdatum " + DateTime.Today.ToString("dd-MMM-yyyy"), FontTekst, PenZwart, PuntAanhef);
                        }
                        catch
                        {
                            ScriptaMessageBoxNew.Show("Conversie factuurdatum opnieuw niet gelukt, blanco datum wordt afgedrukt ", "", MessageBoxButtons.OK, MessageBoxIcon.None, true);
                            e.Graphics.DrawString("\r\nFactuurdatum: ", FontTekst, PenZwart, PuntAanhef);
                        }
                    }

                    try
                    {
                        e.Graphics.DrawString(BijBetalingVermelden, FontTekst, PenZwart, PuntRekening);
                    }
                    catch
                    {
                        e.Graphics.DrawString("Factuurnummer: ", FontTekst, PenZwart, PuntRekening);
                    }

                    if (FactuurVerzekerdeZorg)
                    {
                        e.Graphics.DrawString("Geboortedatum: " + System.Convert.ToDateTime(dtPatient.Rows[0]["PatientGeboorteDatum"]).ToShortDateString(), FontTekst, PenZwart, PuntRekening.X, PuntRekening.Y + 40, strn);
                        e.Graphics.DrawString("Patientnummer: " + dtFactuur.Rows[0]["PatientNummer"], FontTekst, PenZwart, PuntRekening.X, PuntRekening.Y + 60, strn);
                    }
                }
                else
                {
                    // Other branches draw the name and address the same way, then format the
                    // invoice date themselves as day, abbreviated month and four-digit year.
                    e.Graphics.DrawString(dtPatient.Rows[0]["PatientNaam"].ToString(), FontTekst, PenZwart, PuntAdres);
                    if (dtAdres.Rows.Count > 0)
                    {
                        e.Graphics.DrawString(dtAdres.Rows[0]["PAdrStraat"] + " " + dtAdres.Rows[0]["PAdrHuisnummer"] + " " + dtAdres.Rows[0]["PAdrHuisnummerToevoeging"], FontTekst, PenZwart, PuntAdres.X, PuntAdres.Y + 20);
                        e.Graphics.DrawString(dtAdres.Rows[0]["PAdrPostcode"].ToString().ToUpper() + " " + dtAdres.Rows[0]["PAdrPlaats"], FontTekst, PenZwart, PuntAdres.X, PuntAdres.Y + 40);
                    }

                    e.Graphics.DrawString("Factuurdatum " + ((System.DateTime)dtFactuur.Rows[0]["PatientFactuurDatum"]).ToString("dd-MMM-yyyy"), FontTekst, PenZwart, PuntAanhef);
                    e.Graphics.DrawString("Factuurnummer: " + dtFactuur.Rows[0]["PatientFactuurNummer"], FontTekst, PenZwart, PuntRekening);
                    if (FactuurVerzekerdeZorg)
                    {
                        // Patient number and birth date are drawn only when PuntPatientNummer is
                        // not (0, 0), so leaving that position unset hides them.
                        if (PuntPatientNummer.X != 0 || PuntPatientNummer.Y != 0)
                        {
                            e.Graphics.DrawString("Patientnummer: " + dtFactuur.Rows[0]["PatientNummer"], FontTekst, PenZwart, PuntPatientNummer);
                            e.Graphics.DrawString("Geboortedatum: " + System.Convert.ToDateTime(dtPatient.Rows[0]["PatientGeboorteDatum"]).ToShortDateString(), FontTekst, PenZwart, PuntPatientNummer.X, PuntPatientNummer.Y + 20, strn);
                        }
                    }
                }
        }
        #endregion

        #region Afdrukken rekening bedrijven en particulieren
        //Rekening bedrijven en particulieren
        private static System.Drawing.Point PuntAdres = new System.Drawing.Point(400, 150);
        /// <summary>
        /// Default layout points. AfdrukFactuur and AfdrukPatientFactuurDBC overwrite most of them
        /// from AfsprakenUtil.LeesPositie, and pd_PrintPage moves some of them down when the
        /// content grows.
        /// </summary>
        private static System.Drawing.Point PuntAanhef = new System.Drawing.Point(350, 250);
        private static System.Drawing.Point PuntRekening = new System.Drawing.Point(100, 300);
        private static System.Drawing.Point PuntPatientNummer = new System.Drawing.Point(100, 350);
        private static System.Drawing.Point PuntKolomkoppen = new System.Drawing.Point(100, 400);
        private static System.Drawing.Point PuntBTWTabelkoppen = new System.Drawing.Point(100, 1100);
        private static System.Drawing.Point PuntArtikelen = new System.Drawing.Point(100, 450);
        private static System.Drawing.Point PuntTotalBetaalBedrag = new System.Drawing.Point(350, 700);
        private static System.Drawing.Point PuntTotalBedrag = new System.Drawing.Point(350, 650);
        private static System.Drawing.Point PuntRestantBedrag = new System.Drawing.Point(350, 750);
        private static System.Drawing.Point PuntOverView = new System.Drawing.Point(100, 730);
        private static System.Drawing.Point PuntBTWSamenvatting = new System.Drawing.Point(100, 1000);
        private static System.Drawing.Point PuntDisclaimer = new System.Drawing.Point(100, 800);
        /// <summary>
        /// AfdrukFactuur replaces FontTekst and FontOnderstreept through HaalFont, so these Verdana
        /// defaults only apply until the first invoice print in the process.
        /// </summary>
        private static System.Drawing.Font FontTekst = new System.Drawing.Font("Verdana", 12f);
        private static System.Drawing.Font FontTekstSamen = new System.Drawing.Font("Verdana", 9f);
        private static System.Drawing.Font FontHeader = new System.Drawing.Font("Verdana", 16f);
        private static System.Drawing.Font FontHeaderBold = CreateFont("Verdana", 18f, true, false, false, false);
        private static System.Drawing.Font FontOnderstreept = CreateFont("Verdana", 12f, false, true, false, false);
        private static System.Drawing.Font FontMini = new System.Drawing.Font("Verdana", 9f);
        private static System.Drawing.Brush PenZwart = System.Drawing.Brushes.Black;
        private static System.Drawing.Point PositieAantalKolom = new System.Drawing.Point(400, 0);
        private static System.Drawing.Point PositieCodeKolom = new System.Drawing.Point(450, 0);
        private static System.Drawing.Point PositieBedragExKolom = new System.Drawing.Point(450, 0);
        private static System.Drawing.Point PositieBTWVattingKolom = new System.Drawing.Point(450, 0);
        private static System.Drawing.Point PositieBedragInclKolom = new System.Drawing.Point(450, 0);
        private static System.Drawing.Point PositiePrijsKolom = new System.Drawing.Point(500, 0);
        private static System.Drawing.Point PositieBedragKolom = new System.Drawing.Point(600, 0);
        private static System.Drawing.Point PositieBTWKolom = new System.Drawing.Point(650, 0);
        private static System.Drawing.Point PositieOverzichtKolom = new System.Drawing.Point(630, 0);
        private static System.Drawing.Point PositieBetaalKolom = new System.Drawing.Point(660, 0);
        /// <summary>
        /// Used for right-aligned amounts. Its alignment is set only in pd_BeginPrint, so before
        /// the first invoice print it is a default, near-aligned format.
        /// </summary>
        private static System.Drawing.StringFormat UitlijnRechts = new System.Drawing.StringFormat();
        private static System.Drawing.Point PositieAfzenderNaam = new System.Drawing.Point(20, 20);
        private static System.Drawing.Point PositieAfzenderAdres = new System.Drawing.Point(20, 60);
        private static System.Drawing.Point PositieAfzenderPostcode = new System.Drawing.Point(20, 80);
        private static System.Drawing.Point PositieAfzenderPlaats = new System.Drawing.Point(70, 80);
        private static System.Drawing.Point PositieAfzenderTelefoon = new System.Drawing.Point(20, 100);
        private static System.Drawing.Point PositieAfzenderTelefax = new System.Drawing.Point(20, 120);
        private static System.Drawing.Point PositieAfzenderEmail = new System.Drawing.Point(20, 140);
        private static System.Drawing.Point PositieAfzenderBankrekening = new System.Drawing.Point(20, 160);
        private static string OverigeInformatie = "";
        /// <summary>
        /// Starts with the payment heading. AfdrukFactuur appends customer and invoice number
        /// lines, and PrintNAWGegevensPatient appends more while drawing.
        /// </summary>
        private static string BijBetalingVermelden = "Bij betaling vermelden:\r\n";
        private static string BehandelDatum = "";

        private static void pd_BeginPrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            // Runs once per print job before the first page. With far alignment, DrawString treats
            // the x coordinate as the right edge of the text, which lines up amounts of different
            // widths.
            UitlijnRechts.Alignment = StringAlignment.Far;
        }
        /// <summary>
        /// Renders one invoice page from the static state set by AfdrukFactuur: an optional
        /// background image, the sender and addressee blocks, column headings, one row per invoice
        /// line with wrapped explanation, the total, the payment schedule with remainder, and the
        /// disclaimer. Errors in the header parts are caught and reported so the lines still print.
        /// HasMorePages is not set, so the invoice is drawn on a single page.
        /// </summary>
        private static void pd_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            if (AfdrukNaarPDF || AfdrukOpTemplate)
            {
                // The background image is fetched by FTP once and then reused from disk. When
                // neither works, a message is shown and the page is drawn without a background.
                string filenaam = @"c:\MyFiles\BeterSys\" + Program.VestigingString + "\\Factuurtemplate2017.jpg";
                FileInfo Bestand = new FileInfo(filenaam);

                if (!Bestand.Exists)
                {
                    if (!Formulieren.FTPDownload(filenaam, "Factuurtemplate2017.jpg"))
                        ScriptaMessageBoxNew.Show("Factuurtemplate kon niet gedownload worden, doe eerst een upload met Instellingen-->Opties-->Algemeen, tabblad Factuur,  panel Factuur 2017, knop Upload",
                            "", MessageBoxButtons.OK, MessageBoxIcon.None, true);
                    Bestand = new FileInfo(filenaam);
                }

                if (Bestand.Exists)
                {
                    System.Drawing.Image fullsizeImage = System.Drawing.Image.FromFile(filenaam);
                    // Stretched over PageBounds, the whole paper area including the margins.
                    e.Graphics.DrawImage(fullsizeImage, e.PageBounds);
                }
            }
            decimal TotaalBedrag = new decimal();
            int YPos = 20;
            DataTable dtBTWSamenvatting = new DataTable();
            try
            {
                try
                {
                    PrintNAWGegevensZBC(sender, e);
                }
                catch
                {
                    ScriptaMessageBoxNew.Show("Fout in proces, geef deze informatie aan Voorbeeld Software door: BeterSysUtil.FactuuClass.pd_PrintPage, PrintNAWGegevensZBC", "", MessageBoxButtons.OK, MessageBoxIcon.None, true);
                }
                try
                {
                    PrintNAWGegevensPatient(sender, e);
                }
                catch
                {
                    ScriptaMessageBoxNew.Show("Fout in proces, geef deze informatie aan Voorbeeld Software door: BeterSysUtil.FactuuClass.pd_PrintPage, PrintNAWGegevensPatient", "", MessageBoxButtons.OK, MessageBoxIcon.None, true);
                }
                try
                {
                    //Kolomkoppen:
                    e.Graphics.DrawString("Omschrijving", FontOnderstreept, PenZwart, PuntKolomkoppen);
                    e.Graphics.DrawString("Aantal", FontOnderstreept, PenZwart, (float)PuntKolomkoppen.X + PositieAantalKolom.X, (float)PuntKolomkoppen.Y, UitlijnRechts);
                    e.Graphics.DrawString("Prijs", FontOnderstreept, PenZwart, (float)PuntKolomkoppen.X + PositiePrijsKolom.X, (float)PuntKolomkoppen.Y, UitlijnRechts);
                    e.Graphics.DrawString("Bedrag", FontOnderstreept, PenZwart, (float)PuntKolomkoppen.X + PositieBedragKolom.X, (float)PuntKolomkoppen.Y, UitlijnRechts);
                    e.Graphics.DrawString("BTW", FontOnderstreept, PenZwart, PuntKolomkoppen.X + PositieBTWKolom.X, (float)PuntKolomkoppen.Y, UitlijnRechts);
                }
                catch
                {
                    ScriptaMessageBoxNew.Show("Fout in proces, geef deze informatie aan Voorbeeld Software door: BeterSysUtil.FactuuClass.pd_PrintPage, PrintColumnHeaders", "", MessageBoxButtons.OK, MessageBoxIcon.None, true);
                }
                // The BTW heading row is kept 20 units below the BTW summary position.
                PuntBTWTabelkoppen.Y = PuntBTWSamenvatting.Y + 20;
                YPos = PuntArtikelen.Y;
                DataRow[] drSelect = dtFactuurRegels.Select("ArtikelAantal > 1");

                //BTW ophalen en toevoegen per BTW-code
                dtBTWSamenvatting.Columns.Add("BTWCode", typeof(string));
                // Summary table keyed by BTW code, holding the summed line amount per code.
                dtBTWSamenvatting.Columns.Add("Bedrag", typeof(decimal));
            }
            catch
            {
                ScriptaMessageBoxNew.Show("Geef deze informatie aan Voorbeeld Software door: BeterSysUtil.FactuuClass.pd_PrintPage, printheader", "", MessageBoxButtons.OK, MessageBoxIcon.None, true);
            }

            // Each line draws its description. Count, price, amount and BTW code are drawn only
            // when both the count and the computed amount are nonzero, so a text-only line shows
            // just its description. Example: price 12.50 and count 2 draw 25.00 in the amount
            // column.
            for (int i = 0; i < dtFactuurRegels.Rows.Count; i++)
            {
                {
                    e.Graphics.DrawString(dtFactuurRegels.Rows[i]["ArtikelOmschrijving"].ToString(), FontTekst, PenZwart, PuntArtikelen.X, YPos);
                    decimal Bedrag = System.Convert.ToDecimal(dtFactuurRegels.Rows[i]["ArtikelPrijs"].ToString()) * System.Convert.ToDecimal(dtFactuurRegels.Rows[i]["ArtikelAantal"].ToString());
                    if ((System.Convert.ToInt32(dtFactuurRegels.Rows[i]["ArtikelAantal"]) != 0) && (Bedrag != 0))
                    {
                        e.Graphics.DrawString(dtFactuurRegels.Rows[i]["ArtikelAantal"].ToString(), FontTekst, PenZwart, (float)PuntArtikelen.X + PositieAantalKolom.X, YPos, UitlijnRechts);
                        e.Graphics.DrawString(System.Convert.ToDecimal(dtFactuurRegels.Rows[i]["ArtikelPrijs"]).ToString("c2"), FontTekst, PenZwart, (float)PuntArtikelen.X + PositiePrijsKolom.X, YPos, UitlijnRechts);
                        // Adds the amount to its BTW code. A Select with no match has upper bound
                        // -1 and creates the row; one match (upper bound 0) or more add to the
                        // first match.
                        DataRow[] drSelectBTW = dtBTWSamenvatting.Select("BTWCode = '" + dtFactuurRegels.Rows[i]["BTWCode"] + "'");
                        if (drSelectBTW.GetUpperBound(0) > 0)
                        {
                            drSelectBTW[0]["Bedrag"] = System.Convert.ToDecimal(drSelectBTW[0]["Bedrag"]) + Bedrag;
                        }
                        else
                        {
                            if (drSelectBTW.GetUpperBound(0) == -1)
                            {
                                DataRow dr = dtBTWSamenvatting.NewRow();
                                dr["BTWCode"] = dtFactuurRegels.Rows[i]["BTWCode"].ToString();
                                dr["Bedrag"] = Bedrag;
                                dtBTWSamenvatting.Rows.Add(dr);
                            }
                            else
                            {
                                drSelectBTW[0]["Bedrag"] = System.Convert.ToDecimal(drSelectBTW[0]["Bedrag"]) + Bedrag;
                            }
                        }
                        e.Graphics.DrawString(Bedrag.ToString("c2"), FontTekst, PenZwart, (float)PuntArtikelen.X + PositieBedragKolom.X, YPos, UitlijnRechts);
                        e.Graphics.DrawString(dtFactuurRegels.Rows[i]["BTWCode"].ToString(), FontTekst, PenZwart, (float)PuntArtikelen.X + PositieBTWKolom.X, YPos, UitlijnRechts);
                    }
                    else
                        Bedrag = new decimal();
                    // TotaalBedrag sums only the amounts kept above; a skipped line contributes
                    // zero.
                    TotaalBedrag = TotaalBedrag + Bedrag;
                    YPos = YPos + 20;

                    //Factuurtoelichting:

                    string FactuurRegelToelichting = dtFactuurRegels.Rows[i]["ArtikelToelichting"].ToString();

                    // A line's explanation is wrapped to 600 units under it, and YPos moves down
                    // by its measured height plus 3 so the next line starts below it.
                    if (FactuurRegelToelichting.Length > 0)
                    {
                        System.Drawing.SizeF stF = e.Graphics.MeasureString(FactuurRegelToelichting, FontTekst, 600);

                        System.Drawing.Rectangle TextLayout1 = new System.Drawing.Rectangle(PuntArtikelen.X, YPos, 600, (int)stF.Height);

                        // Draw String to the printer.
                        // Apply the string, brush, and layout rectangle.
                        e.Graphics.DrawString(FactuurRegelToelichting, FontTekst, PenZwart, TextLayout1);

                        YPos = YPos + 3 + (int)stF.Height;

                    }
                }
            }
            // The payments on the invoice in FactuurBetaligenVolgnummer are subtracted from the
            // drawn total to get the remainder.
            double dbBetalingsBedrag = BerekenBetalingenTotaalBedrag(FactuurBetaligenVolgnummer);
            double dbRestantBetalingsbedrag = System.Convert.ToDouble(TotaalBedrag) - dbBetalingsBedrag;

            // The total is pushed below the last line when the lines run past its configured
            // position. Example: YPos 700 with PuntTotalBedrag.Y 650 moves the total to 720. The
            // static point keeps this value until AfdrukFactuur reads the positions again.
            if (PuntTotalBedrag.Y < YPos + 20)
            {
                PuntTotalBedrag.Y = YPos + 20;
            }
            e.Graphics.DrawString("Totaalbedrag", FontTekst, PenZwart, PuntTotalBedrag);
            e.Graphics.DrawString(TotaalBedrag.ToString("c2"), FontTekst, PenZwart, (float)PuntArtikelen.X + PositieBedragKolom.X, PuntTotalBedrag.Y, UitlijnRechts);

            if (dtFactuurBetalingen != null)
            {
                if (dtFactuurBetalingen.Rows.Count > 0)
                {
                    int RechtsUitlijningX1 = 200;
                    int RechtsUitlijningX2 = 250;
                    int RechtsUitlijningX3 = 320;
                    // The payment schedule is moved when the lines come within 100 units of it.
                    // Example: YPos 700 with PuntOverView.Y 730 moves it to 800, and the
                    // disclaimer point moves down by 200.
                    if (YPos > PuntOverView.Y - 100)
                    {
                        PuntOverView.Y = YPos + 100;
                        PuntDisclaimer.Y = PuntDisclaimer.Y + 200;
                    }
                    //Overzicht betalingen:
                    e.Graphics.DrawString("Betalingsschema", FontOnderstreept, PenZwart, PuntOverView.X, PuntOverView.Y - 30);
                    e.Graphics.DrawString("Datum", FontOnderstreept, PenZwart, PuntOverView);
                    e.Graphics.DrawString("Bedrag", FontOnderstreept, PenZwart, (float)(PuntOverView.X + RechtsUitlijningX1), PuntOverView.Y, UitlijnRechts);
                    e.Graphics.DrawString("Wijze", FontOnderstreept, PenZwart, PuntOverView.X + RechtsUitlijningX2 - 30, PuntOverView.Y);
                    e.Graphics.DrawString("Toelichting", FontOnderstreept, PenZwart, PuntOverView.X + RechtsUitlijningX3, PuntOverView.Y);
                    int YPosOverView = PuntOverView.Y;
                    foreach (DataRow dr in dtFactuurBetalingen.Rows)
                    {
                        YPosOverView += 20;
                        double BetalingsBedrag = System.Convert.ToDouble(dr["BetalingsBedragIncl"]);
                        e.Graphics.DrawString(System.Convert.ToDateTime(dr["BetalingDatum"]).ToShortDateString(), FontTekstSamen, PenZwart, PuntOverView.X, YPosOverView);
                        e.Graphics.DrawString(BetalingsBedrag.ToString("c2"), FontTekstSamen, PenZwart, (float)(PuntOverView.X + RechtsUitlijningX1), YPosOverView, UitlijnRechts);
                        e.Graphics.DrawString(dr["BetalingswijzeOmschrijving"].ToString(), FontTekstSamen, PenZwart, PuntOverView.X + RechtsUitlijningX2 - 30, YPosOverView);
                        e.Graphics.DrawString(dr["BetalingOmschrijving"].ToString(), FontTekstSamen, PenZwart, PuntOverView.X + RechtsUitlijningX3, YPosOverView);
                    }
                    // The remainder is shown only when at least one payment exists and the
                    // difference is not zero, 130 units to the right of its label.
                    if (dbRestantBetalingsbedrag != 0)
                    {
                        e.Graphics.DrawString("Restantbedrag", FontTekst, PenZwart, PuntRestantBedrag);
                        e.Graphics.DrawString(dbRestantBetalingsbedrag.ToString("c2"), FontTekst, PenZwart, (float)(PuntRestantBedrag.X + 130), PuntRestantBedrag.Y);
                    }
                }
            }

            else
            {
                ScriptaMessageBoxNew.Show("dtFactuurBetalingen is niet gedefinieerd, waarschuw Voorbeeld Software", "", MessageBoxButtons.OK, MessageBoxIcon.None, true);
            }

            // The disclaimer is drawn only when the invoice's PatientFactuurDisclaimer is 1,
            // always at y 940 (900 plus 40), in a box 100 units high that leaves 50 units on the
            // right.
            if (dtFactuur.Rows[0]["PatientFactuurDisclaimer"].ToString() == "1")
            {
                PuntDisclaimer.Y = 900;
                System.Drawing.Rectangle TextLayout1 = new System.Drawing.Rectangle(PuntDisclaimer.X, PuntDisclaimer.Y + 40, e.PageBounds.Width - PuntDisclaimer.X - 50, 100);
                e.Graphics.DrawString(Disclaimer, FontTekst, PenZwart, TextLayout1);
            }

            GetdtSamenvatting(FactuurBetaligenVolgnummer);
        }

        /// <summary>
        /// Sums ArtikelPrijs times ArtikelAantal per BTWCode for one invoice in SQL; the result
        /// rows have the columns regelbedrag and BTWCode.
        /// </summary>
        private static DataTable GetdtSamenvatting(int FactuurBetaligenVolgnummer)
        {
            return DataTabellen.dtAlgemeen("SELECT SUM(ArtikelPrijs*ArtikelAantal) as regelbedrag ,BTWCode FROM BS" + Program.VestigingString + "PatientFactuurRegels where PatientFactuurVolgnummer=" + FactuurBetaligenVolgnummer + " GROUP BY BTWCode");
        }

        /// <summary>
        /// Returns the rate as a fraction: a stored 21 gives 0.21. An unknown code or an empty
        /// percentage gives 0, so such a line counts as carrying no VAT.
        /// </summary>
        private static decimal GetBTWPercentage(string BTWCode)
        {
            decimal BTWpercentage;
            DataTable dt;
            dt = DataTabellen.dtAlgemeen("Select * from BS" + Program.VestigingString + "BTWCode where BTWCode = '" + EscapeSql(BTWCode) + "';");
            if (dt.Rows.Count > 0)
            {
                if (dt.Rows[0]["BTWPercentage"].ToString() == null || dt.Rows[0]["BTWPercentage"].ToString() == "")
                {
                    BTWpercentage = 0;
                }
                else
                {
                    BTWpercentage = System.Convert.ToDecimal(dt.Rows[0]["BTWPercentage"]) / 100;
                }
            }
            else
            {
                BTWpercentage = 0;
            }
            return BTWpercentage;
        }
        #endregion

        /// <summary>
        /// Prints, one after another and without preview, every DBC invoice row matching the
        /// filter: Uzovi 0, an end date, Debiteur above 0, no invoice number, patient number above
        /// 200, nonzero honorarium and costs, a start after a fixed date, and billable. The rows
        /// are ordered by debtor and start date.
        /// </summary>
        public static async System.Threading.Tasks.Task PatientDBCFactuur(int Vestiging)
        {
            DataTable dtDBCFactuur = DataTabellen.dtAlgemeen("Select * from BS" + Program.VestigingString + "PatientDBCFactuur where Uzovi = 0 and Not isnull(Einddatum) and Debiteur > 0 and Isnull(FactuurNummer) and PatientNummer > 200 and BedragHonorarium <> 0 and BedragKosten <> 0 and Begindatum > '2008-01-01' and DBCFactureerbaar = true order by Debiteur, BeginDatum ;");
            if (dtDBCFactuur.Rows.Count == 0)
            {
                ScriptaMessageBoxNew.Show("Geen te printen facturen aangetroffen", "", MessageBoxButtons.OK, MessageBoxIcon.None, true);
                return;
            }
            for (int i = 0; i < dtDBCFactuur.Rows.Count; i++)
            {
                // Each call is awaited before the next starts, because every call refills the
                // static state that its page handler reads.
                await FactuurClass.AfdrukPatientFactuurDBC(System.Convert.ToInt32(dtDBCFactuur.Rows[i]["PatientDBCFactuurVolgnummer"]), false);
            }
        }

        /// <summary>
        /// Prints one PatientDBCFactuur row as a patient invoice. When the row has no invoice
        /// number, a number is assigned first, stored with the date on both PatientDBCFactuur and
        /// PatientDBC, and a PatientFacturen row is created. The row is then reloaded with aliased
        /// columns into the static tables that pdDBCFactuur_PrintPage reads.
        /// </summary>
        public static async System.Threading.Tasks.Task AfdrukPatientFactuurDBC(int PatientDBCFactuurVolgnummer, bool EerstNaarScherm = false)
        {
            pbEerstNaarScherm = EerstNaarScherm;
            BijBetalingVermelden = "Bij betaling vermelden:\r\n";
            FactuurVerzekerdeZorg = true;
            int Hoogte;
            // Layout points come from the numbered entries read by AfsprakenUtil.LeesPositie and
            // go into the static fields that the page handlers read.
            PuntAdres = AfsprakenUtil.LeesPositie(900, out Hoogte);
            PuntAanhef = AfsprakenUtil.LeesPositie(902, out Hoogte);
            PuntRekening = AfsprakenUtil.LeesPositie(901, out Hoogte);
            PuntPatientNummer = AfsprakenUtil.LeesPositie(905, out Hoogte);
            PuntKolomkoppen = AfsprakenUtil.LeesPositie(903, out Hoogte);
            PuntArtikelen = AfsprakenUtil.LeesPositie(910, out Hoogte);
            PuntBTWSamenvatting = AfsprakenUtil.LeesPositie(930, out Hoogte);
            PuntDisclaimer = AfsprakenUtil.LeesPositie(931, out Hoogte);
            PrintDocument pdDBCFactuur = new PrintDocument();

            pdDBCFactuur.BeginPrint += new System.Drawing.Printing.PrintEventHandler(pdDBCFactuur_BeginPrint);
            pdDBCFactuur.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(pdDBCFactuur_PrintPage);
            PuntAanhef = AfsprakenUtil.LeesPositie(902, out Hoogte);
            PuntRekening = AfsprakenUtil.LeesPositie(901, out Hoogte);
            PuntPatientNummer = AfsprakenUtil.LeesPositie(905, out Hoogte);


            // Loaded into the static dtDBCFactuur, which pdDBCFactuur_PrintPage reads.
            string sqlDBCFactuur = "Select * from BS" + Program.VestigingString + "PatientDBCFactuur where PatientDBCFactuurVolgnummer = " + PatientDBCFactuurVolgnummer.ToString() + ";";
            dtDBCFactuur = DataTabellen.dtAlgemeen(sqlDBCFactuur);
            if (dtDBCFactuur.Rows.Count == 0)
            {
                ScriptaMessageBoxNew.Show("Er zijn geen records in PatientDBCFactuur aangetroffen met dit factuurnummer", "", MessageBoxButtons.OK, MessageBoxIcon.None, true);
                return;
            }
            int patientnummer = System.Convert.ToInt32(dtDBCFactuur.Rows[0]["PatientNummer"]);
            // Only a row without an invoice number gets a number, a date and a PatientFacturen
            // row; a row that already has one is printed unchanged.
            if (dtDBCFactuur.Rows[0]["FactuurNummer"].ToString() == "")
            {
                // The new number is the text from key 362, the integer from key 361 read with the
                // extra argument 1, and the text from key 363, joined together; EIFactuur builds
                // its numbers the same way.
                string FactuurNummer = await DataTabellen.HaalSysteemTabelString(Program.Vestiging, 362);
                FactuurNummer += (await DataTabellen.HaalSysteemTabelInt(Program.Vestiging, 361, 1)).ToString();
                FactuurNummer += await DataTabellen.HaalSysteemTabelString(Program.Vestiging, 363);
                string strFactuurDatum = ScriptaMySql.MaakMySqlDatum(DateTime.Today, true);
                string[] velden = new string[3];
                velden[0] = "FactuurNummer";
                velden[1] = "FactuurDatum";
                velden[2] = "BehandelasGefactureerd";
                string[] waardes = new string[3];
                waardes[0] = FactuurNummer;
                waardes[1] = strFactuurDatum;
                // BehandelasGefactureerd copies the validated treatment axis, so the billed axis
                // is stored together with the number.
                waardes[2] = dtDBCFactuur.Rows[0]["BehandelasGevalideerd"].ToString();
                await Formulieren.BewaarGegevens("PatientDBCFactuur", Program.Vestiging, "", System.Convert.ToInt32(dtDBCFactuur.Rows[0]["PatientDBCFactuurVolgnummer"]), "PatientDBCFactuurVolgnummer", velden, waardes, false);
                await Formulieren.BewaarGegevens("PatientDBC", Program.Vestiging, "", System.Convert.ToInt32(dtDBCFactuur.Rows[0]["DBCNummer"]), "DBCNummer", velden, waardes, false);

                // Total in euros from the stored amounts: costs 12000 and honorarium 8050 give
                // 200.50. Both values are converted to int before they are added.
                clFactuurTotaal = System.Convert.ToDouble(System.Convert.ToInt32(dtDBCFactuur.Rows[0]["BedragKosten"]) + System.Convert.ToInt32(dtDBCFactuur.Rows[0]["BedragHonorarium"])) / 100;

                string[] veldenPatientFactuur = new string[8];
                veldenPatientFactuur[0] = "PatientFactuurGeprint";
                veldenPatientFactuur[1] = "PatientNummer";
                veldenPatientFactuur[2] = "PatientBehandelDatum";
                veldenPatientFactuur[3] = "PatientFactuurNummer";
                veldenPatientFactuur[4] = "PatientFactuurDatum";
                veldenPatientFactuur[5] = "PatientFactuurBedrag";
                veldenPatientFactuur[6] = "PatientVerzekerdeZorg";
                veldenPatientFactuur[7] = "PatientFactuurRegelEenOmschrijving";

                string[] waardesPatientFactuur = new string[8];
                waardesPatientFactuur[0] = "1";
                waardesPatientFactuur[1] = dtDBCFactuur.Rows[0]["PatientNummer"].ToString();
                waardesPatientFactuur[2] = strFactuurDatum;
                waardesPatientFactuur[3] = FactuurNummer;
                waardesPatientFactuur[4] = strFactuurDatum;
                // Formatted with n2, which uses the current culture's separators: 1234.5 becomes
                // 1.234,50 under Dutch settings.
                waardesPatientFactuur[5] = clFactuurTotaal.ToString("n2");
                waardesPatientFactuur[6] = "1";
                waardesPatientFactuur[7] = "Verzekerde zorg";

                // The PatientFacturen row is keyed on the same number as the PatientDBCFactuur
                // row.
                await Formulieren.BewaarGegevens("PatientFacturen", Program.Vestiging, "", System.Convert.ToInt32(dtDBCFactuur.Rows[0]["PatientDBCFactuurVolgnummer"]), "PatientFactuurVolgnummer", veldenPatientFactuur, waardesPatientFactuur, false);

                // Reloaded so the stored invoice number and date are in the static table when
                // printing starts.
                dtDBCFactuur = await DataTabellen.dtAlgemeenAsync(sqlDBCFactuur);
            }

            dtAdres = await DataTabellen.dtAdresActueel(System.DateTime.Today, patientnummer);
            dtPatient = DataTabellen.dtPatient(patientnummer);
            // FactuurDatum and FactuurNummer are aliased to the PatientFacturen column names so
            // PrintNAWGegevensPatient and PrintNAWGegevensZBC can work on this row unchanged.
            dtFactuur = await DataTabellen.dtAlgemeenAsync("Select *, FactuurDatum as PatientFactuurDatum, FactuurNummer as PatientFactuurNummer from BS" + Program.VestigingString + "PatientDBCFactuur where PatientDBCFactuurVolgnummer = " + PatientDBCFactuurVolgnummer + ";");

            // Preview shows the document first and prints only from the preview window; otherwise
            // Print sends it straight to the default printer.
            if (pbEerstNaarScherm)
            {
                System.Windows.Forms.PrintPreviewDialog ppd = new System.Windows.Forms.PrintPreviewDialog();
                ppd.Document = pdDBCFactuur;
                ppd.WindowState = System.Windows.Forms.FormWindowState.Maximized;
                ppd.ShowDialog();
            }
            else
            {
                pdDBCFactuur.Print();
            }
        }
        //DBC Factuur
        private static void pdDBCFactuur_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            // Page layout of one DBC invoice: the shared sender and addressee blocks, DBC and
            // declaration codes at y 570 and 600, honorarium and costs right-aligned at x 600 and
            // 700, and the total at y 800. Stored amounts are divided by 100 and shown with n2, so
            // 8050 prints as 80.50 in the current culture's format.
            PrintNAWGegevensZBC(sender, e);
            PrintNAWGegevensPatient(sender, e);
            e.Graphics.DrawString("DBCCode", fontBasisU, System.Drawing.Brushes.Black, PuntRekening.X, 570);
            e.Graphics.DrawString("DeclaratieCode", fontBasisU, System.Drawing.Brushes.Black, PuntRekening.X + 150, 570);
            e.Graphics.DrawString(dtDBCFactuur.Rows[0]["DBCCode"].ToString(), fontBasis, System.Drawing.Brushes.Black, PuntRekening.X, 600);
            e.Graphics.DrawString(dtDBCFactuur.Rows[0]["DeclaratieCode"].ToString(), fontBasis, System.Drawing.Brushes.Black, PuntRekening.X + 150, 600);

            int RechtsX1 = 600;
            int RechtsX2 = 700;
            // strf and strn are shared StringFormat fields, so setting them here also affects any
            // handler that uses them afterwards.
            strf.Alignment = StringAlignment.Far;
            strn.Alignment = StringAlignment.Near;

            e.Graphics.DrawString("Honorarium", fontBasisU, System.Drawing.Brushes.Black, RechtsX1, 570, strf);
            e.Graphics.DrawString("Kosten", fontBasisU, System.Drawing.Brushes.Black, RechtsX2, 570, strf);
            e.Graphics.DrawString((System.Convert.ToDouble(dtDBCFactuur.Rows[0]["BedragHonorarium"]) / 100).ToString("n2"), fontBasis, System.Drawing.Brushes.Black, RechtsX1, 600, strf);
            e.Graphics.DrawString((System.Convert.ToDouble(dtDBCFactuur.Rows[0]["BedragKosten"]) / 100).ToString("n2"), fontBasis, System.Drawing.Brushes.Black, RechtsX2, 600, strf);
            e.Graphics.DrawString("Totaalbedrag: " + ((System.Convert.ToDouble(dtDBCFactuur.Rows[0]["BedragKosten"]) + System.Convert.ToDouble(dtDBCFactuur.Rows[0]["BedragHonorarium"])) / 100).ToString("n2"), fontBasis, System.Drawing.Brushes.Black, RechtsX2, 800, strf);
            // Looks up the consumer explanation of the DBC code. The code and the specialism are
            // not quoted, so MySQL compares them as numbers. A found text wraps in a box from
            // PuntRekening.X to x 650, starting at y 630.
            DataTable dt = DataTabellen.dtAlgemeen("Select Lekenvertaling from BSccEindklasseTabel where DBCPrestatieCode = " + dtDBCFactuur.Rows[0]["DBCCode"].ToString() + " and SpecialismeCodeAGB = 0310;");
            if (dt.Rows.Count != 0)
            {
                string ditIsnota = dt.Rows[0]["Lekenvertaling"].ToString();

                System.Drawing.SizeF stF = e.Graphics.MeasureString(ditIsnota, fontBasis, 650 - PuntRekening.X);

                System.Drawing.Rectangle TextLayout = new System.Drawing.Rectangle(PuntRekening.X, 630, 650 - PuntRekening.X, (int)stF.Height);
                // Draw String to the printer.
                // Apply the string, brush, and layout rectangle.
                e.Graphics.DrawString(ditIsnota, fontBasis, PenZwart, TextLayout);

            }
            e.Graphics.DrawString("Datum aanvang behandeling : " + System.Convert.ToDateTime(dtDBCFactuur.Rows[0]["BeginDatum"]).ToShortDateString(), fontBasis, System.Drawing.Brushes.Black, PuntRekening.X, 680);
            e.Graphics.DrawString("Datum einde behandeling (max 1 jaar): " + System.Convert.ToDateTime(dtDBCFactuur.Rows[0]["EindDatum"]).ToShortDateString(), fontBasis, System.Drawing.Brushes.Black, PuntRekening.X, 700);
        }
        private static void pdDBCFactuur_BeginPrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
        }

        private static System.Drawing.Font fontBasis = new System.Drawing.Font("Arial", 12f, System.Drawing.FontStyle.Regular);
        private static System.Drawing.Font fontBasisU = new System.Drawing.Font("Arial", 12f, System.Drawing.FontStyle.Underline);
        /// <summary>
        /// Invoice total in euros, computed by AfdrukPatientFactuurDBC and read by the branch 3
        /// footer to choose the credit-note text.
        /// </summary>
        private static double clFactuurTotaal = 0;
        /// <summary>
        /// Running grand total of pdFacturenTotaal_PrintPage. It keeps growing across pages and is
        /// reset by that document's BeginPrint handler.
        /// </summary>
        private static double TotaalFacturen = 0;
        private static DataTable dtFacturen = new DataTable();
        /// <summary>
        /// First row FactuurSummary_PrintPage draws; its BeginPrint handler resets it to 0.
        /// </summary>
        private static int GefactureerdeRegel = 0;
        private static System.Drawing.StringFormat strf = new StringFormat();
        private static System.Drawing.StringFormat strn = new StringFormat();
        private static System.Drawing.StringFormat strc = new StringFormat();
        /// <summary>
        /// The DBC invoice row shown by pdDBCFactuur_PrintPage, set by AfdrukPatientFactuurDBC.
        /// </summary>
        private static DataTable dtDBCFactuur = new DataTable();
        /// <summary>
        /// Set from the EerstNaarScherm argument by both print entry points; true shows a maximised
        /// preview instead of printing directly.
        /// </summary>
        private static bool pbEerstNaarScherm = false;
        /// <summary>
        /// Prints one patient invoice from PatientFacturen through pd_PrintPage, to a preview, a
        /// printer or a PDF file. It loads invoice, lines, payments, patient and address into
        /// static fields, reads layout points, fonts and disclaimer, picks the printer from
        /// ComputerInstellingen and starts the job. It returns the PDF path for a PDF run, and an
        /// empty string for paper output or when loading fails.
        /// </summary>
        public static async System.Threading.Tasks.Task<string> AfdrukFactuur(int PatientFactuurVolgnummer, bool AfdrukKopieFactuur, bool EerstNaarScherm, bool PrintToPDF = false)
        {
            AfdrukNaarPDF = PrintToPDF;
            if (Program.Vestiging == 10) AfdrukOpTemplate = true;
            string SavePDFLocatie = "";
            BijBetalingVermelden = "Bij betaling vermelden:\r\n";
            BehandelDatum = "";
            pbEerstNaarScherm = EerstNaarScherm;
            // Tells pd_PrintPage which invoice's payments to total.
            FactuurBetaligenVolgnummer = PatientFactuurVolgnummer;
            int Hoogte;
            // Number 0 loads fixed record numbers from the BS01 tables on server 1, regardless of
            // the current branch.
            if (PatientFactuurVolgnummer == 0)
            {
                dtFactuur = DataTabellen.dtAlgemeen("Select * from BS01PatientFacturen where PatientFactuurVolgnummer = 10018;", 1);
                dtFactuurRegels = DataTabellen.dtAlgemeen("Select * from BS01PatientFactuurRegels where PatientFactuurVolgnummer = 10018;", 1);
                dtPatient = DataTabellen.dtAlgemeen("Select * from BS01Patient where PatientNummer = 10013;", 1);
                dtAdres = DataTabellen.dtAlgemeen("Select * from BS01PatientAdres where PAdrNummer = 10009;", 1);
            }
            else
            {
                // MeldingenLijst records each step and SQL text so that a failed load can be
                // printed as a debug report.
                var MeldingenLijst = new List<string>();
                try
                {

                    //Betaling
                    MeldingenLijst.Add("Procedure verzamelen gegevens gestart");

                    string sql = "Select FactuurBetalingen.*, Betalingswijzen.* from BS" + Program.VestigingString + "FactuurBetalingen as FactuurBetalingen inner join BS" + Program.VestigingString + "Betalingswijzen as Betalingswijzen on FactuurBetalingen.BetalingswijzeNummer = Betalingswijzen.BetalingswijzeNummer where FactuurVolgnummer = " + PatientFactuurVolgnummer.ToString() + " order by BetalingDatum;";
                    MeldingenLijst.Add("SQL voor betalingen");
                    MeldingenLijst.Add(sql);
                    dtFactuurBetalingen = DataTabellen.dtAlgemeen(sql);
                    MeldingenLijst.Add("Aantal regels betalingen: " + dtFactuurBetalingen.Rows.Count.ToString());

                    string naamFacturenTabel = "BS" + Program.VestigingString + "PatientFacturen";
                    string Sqlfactuur = "Select * from " + naamFacturenTabel + " where PatientFactuurVolgnummer = " + PatientFactuurVolgnummer.ToString() + ";";
                    MeldingenLijst.Add("SQL Patientfacturen");
                    MeldingenLijst.Add(Sqlfactuur);
                    dtFactuur = DataTabellen.dtAlgemeen(Sqlfactuur);
                    MeldingenLijst.Add("Aantal regels patientfacturen: " + dtFactuur.Rows.Count.ToString());


                    //Factuurgegevens zonder gegevens van lines
                    if (dtFactuur.Rows.Count > 0)
                    {
                        MeldingenLijst.Add("Overige gegevens van factuur worden verzameld");
                        // The customer number and, when present, the treatment date are added to
                        // the shared texts; the treatment date uses day, abbreviated month and
                        // year.
                        OverigeInformatie = "Debiteur: " + dtFactuur.Rows[0]["PatientNummer"];
                        BijBetalingVermelden = BijBetalingVermelden + "Klantnummer: " + dtFactuur.Rows[0]["PatientNummer"] + "\r\n";
                        if (dtFactuur.Rows[0]["PatientBehandelDatum"].ToString() != "")
                        {
                            OverigeInformatie = OverigeInformatie + ", behandeldatum: " + System.Convert.ToDateTime(dtFactuur.Rows[0]["PatientBehandelDatum"]).ToShortDateString();
                            BehandelDatum = BehandelDatum + "Behandeldatum: " + System.Convert.ToDateTime(dtFactuur.Rows[0]["PatientBehandelDatum"]).ToString("dd-MMM-yyyy") + "\r\n";
                        }
                        MeldingenLijst.Add("Einde verzameling overige gegevens factuur");

                    }
                    MeldingenLijst.Add("Factuurdatum en factuurnummer");
                    // The invoice date is put in front of BehandelDatum. With no invoice row,
                    // Rows[0] throws here and the catch below handles it.
                    BehandelDatum = "\r\nFactuurdatum " + ((System.DateTime)dtFactuur.Rows[0]["PatientFactuurDatum"]).ToString("dd-MMM-yyyy") + "\r\n" + BehandelDatum;

                    BijBetalingVermelden = BijBetalingVermelden + "Factuurnummer: " + dtFactuur.Rows[0]["PatientFactuurNummer"] + "\r\n";
                    // Ordinary invoices use the non-insured layout of the address blocks.
                    FactuurVerzekerdeZorg = false;

                    //Tabel FactuurRegels
                    string naamTabelFactuurRegels = "BS" + Program.VestigingString + "PatientFactuurRegels";
                    string sqlFactuurRegels = "Select * from " + naamTabelFactuurRegels + " where PatientFactuurVolgnummer = " + PatientFactuurVolgnummer.ToString() + ";";
                    MeldingenLijst.Add("SQL1 Factuurregels");
                    MeldingenLijst.Add(sqlFactuurRegels);
                    dtFactuurRegels = DataTabellen.dtAlgemeen(sqlFactuurRegels);
                    MeldingenLijst.Add("Aantal regels Factuurregels tabel: " + dtFactuurRegels.Rows.Count.ToString());

                    //Tabel Patient
                    string naamTabelPatient = "BS" + Program.VestigingString + "Patient";
                    string sqlPatient = "Select * from " + naamTabelPatient + " where PatientNummer = " + dtFactuur.Rows[0]["PatientNummer"] + ";";
                    MeldingenLijst.Add("SQL1 Patient");
                    MeldingenLijst.Add(sqlPatient);
                    dtPatient = DataTabellen.dtAlgemeen(sqlPatient);
                    MeldingenLijst.Add("Aantal regels patient: " + dtPatient.Rows.Count.ToString());

                    //Tabel Adres versie 1
                    string naamTabelAdres = "BS" + Program.VestigingString + "PatientAdres";
                    // This first address query is only logged; the query that actually runs is the
                    // next one, for the address without an end date.
                    string sqlAdres = "Select * from " + naamTabelAdres + " where PAdrDatumIngang <= " + ScriptaMySql.MaakMySqlDatum(System.DateTime.Today) + " and PatientNummer = " + dtFactuur.Rows[0]["PatientNummer"] + " order by PAdrDatumIngang DESC;";

                    MeldingenLijst.Add("SQL Patientadres versie 1");
                    MeldingenLijst.Add(sqlAdres);
                    sqlAdres = "Select * from " + naamTabelAdres + " where IsNull(PAdrDatumEinde) and PatientNummer = " + dtFactuur.Rows[0]["PatientNummer"] + ";";
                    MeldingenLijst.Add("SQL Patientadres versie 1");
                    MeldingenLijst.Add(sqlAdres);
                    dtAdres = DataTabellen.dtAlgemeen(sqlAdres);
                    MeldingenLijst.Add("Aantal regels patientadres: " + dtAdres.Rows.Count.ToString());
                    //Als het adres nog niet gevonden is, dan wordt er gezocht naar adressen die wel na morgen beginnen
                    if (dtAdres.Rows.Count == 0)
                    {
                        // Fallback when no open-ended address exists: an address that started on
                        // or before today with a PAdrDatumMutatie after today.
                        sqlAdres = "Select * from " + naamTabelAdres + " where PAdrDatumIngang <= " + ScriptaMySql.MaakMySqlDatum(System.DateTime.Today) + " and PAdrDatumMutatie > " + ScriptaMySql.MaakMySqlDatum(System.DateTime.Today) + " and PatientNummer = " + dtFactuur.Rows[0]["PatientNummer"] + ";";
                        MeldingenLijst.Add("SQL toekomstige adreswijziging");
                        MeldingenLijst.Add(sqlAdres);
                        dtAdres = DataTabellen.dtAlgemeen(sqlAdres);
                        MeldingenLijst.Add("Aantal regels toekomstige adreswijziging: " + dtAdres.Rows.Count.ToString());
                    }

                }
                catch
                {
                    // A load failure aborts with an empty result and an optional debug report,
                    // except in a PDF run. There the catch falls through and printing continues
                    // with whatever was loaded.
                    if (!AfdrukNaarPDF)
                    {
                        ScriptaMessageBoxNew.Show("Het verzamelen van de data is niet gelukt, afdrukken factuur wordt afgebroken", "", MessageBoxButtons.OK, MessageBoxIcon.None, true);
                        if (ScriptaMessageBoxNew.Show("Debugverslag afdrukken?", "Debugverslag", MessageBoxButtons.YesNo, MessageBoxIcon.None, true) == DialogResult.Yes)
                        {
                            var fm = new ScriptaUtil.clFastReportMeldingen();
                            fm.pubListMeldingen = MeldingenLijst;
                            fm.pubRapportTitel = "Debug verzamelen gegevens factuur";
                            fm.pubShowModal = true;
                            fm.ToonMeldingen();
                        }
                        return "";
                    }
                }
            }
            // These positions overwrite the static defaults and any shift pd_PrintPage made during
            // an earlier print.
            PuntAdres = AfsprakenUtil.LeesPositie(900, out Hoogte);
            PuntAanhef = AfsprakenUtil.LeesPositie(902, out Hoogte);
            PuntRekening = AfsprakenUtil.LeesPositie(901, out Hoogte);
            PuntPatientNummer = AfsprakenUtil.LeesPositie(905, out Hoogte);
            PuntKolomkoppen = AfsprakenUtil.LeesPositie(903, out Hoogte);
            PuntBTWTabelkoppen = AfsprakenUtil.LeesPositie(938, out Hoogte);
            PuntArtikelen = AfsprakenUtil.LeesPositie(910, out Hoogte);
            PuntTotalBetaalBedrag = AfsprakenUtil.LeesPositie(932, out Hoogte);
            PuntTotalBedrag = AfsprakenUtil.LeesPositie(933, out Hoogte);
            PuntRestantBedrag = AfsprakenUtil.LeesPositie(934, out Hoogte);
            PuntOverView = AfsprakenUtil.LeesPositie(935, out Hoogte);
            PuntBTWSamenvatting = AfsprakenUtil.LeesPositie(930, out Hoogte);
            PuntDisclaimer = AfsprakenUtil.LeesPositie(931, out Hoogte);
            PositieAantalKolom = AfsprakenUtil.LeesPositie(920, out Hoogte);
            PositieCodeKolom = AfsprakenUtil.LeesPositie(939, out Hoogte);
            PositieBedragExKolom = AfsprakenUtil.LeesPositie(940, out Hoogte);
            PositieBTWVattingKolom = AfsprakenUtil.LeesPositie(941, out Hoogte);
            PositieBedragInclKolom = AfsprakenUtil.LeesPositie(942, out Hoogte);
            PositiePrijsKolom = AfsprakenUtil.LeesPositie(921, out Hoogte);
            PositieBedragKolom = AfsprakenUtil.LeesPositie(922, out Hoogte);
            PositieBTWKolom = AfsprakenUtil.LeesPositie(923, out Hoogte);
            PositieOverzichtKolom = AfsprakenUtil.LeesPositie(936, out Hoogte);
            PositieBetaalKolom = AfsprakenUtil.LeesPositie(937, out Hoogte);
            // The disclaimer is web text 700. Without a row, the earlier Disclaimer value stays.
            DataTable dtDisclaimer = await DataTabellen.dtWebTeksten(Program.Vestiging, 700);
            if (dtDisclaimer.Rows.Count > 0)
                Disclaimer = dtDisclaimer.Rows[0]["HTMLTekst"].ToString();

            // Fonts TekstFont and FontOnderstreept are read from the branch's font table; if
            // missing there, they are taken from the standard table and saved to it.
            FontTekst = await HaalFont("TekstFont");
            FontOnderstreept = await HaalFont("FontOnderstreept");

            PrintDocument pd = new PrintDocument();

            // For paper output, the printer name comes from ComputerInstellingen for this user and
            // machine, with separate settings for invoices and for copies. Without a setting, a
            // message is shown and the default printer is used.
            if (PrintToPDF == false)
            {
                //Zoek printers
                if (AfdrukKopieFactuur == false)
                {
                    DataTable dtPrinterFactuur = DataTabellen.dtAlgemeen("Select * from BS" + Program.VestigingString + "ComputerInstellingen where Gebruiker = '" + EscapeSql(Program.Gebruiker) + "' and Computer = '" + EscapeSql(Environment.MachineName) + "' and Omschrijving = 'PrinterFactuur';");
                    if (dtPrinterFactuur.Rows.Count > 0)
                    {
                        pd.PrinterSettings.PrinterName = dtPrinterFactuur.Rows[0]["sWaarde"].ToString();
                        try
                        {
                            // An encrypted printer name, when present, overrides the plain one. A
                            // failed decryption is swallowed and the plain name stays.
                            if (dtPrinterFactuur.Rows[0]["sWaardeEncrypted"].ToString() != "")
                                pd.PrinterSettings.PrinterName = ScriptaUtil.Encryptie.Decrypt(dtPrinterFactuur.Rows[0]["sWaardeEncrypted"].ToString(), true, Program.ScriptaCode);
                        }
                        catch { };
                    }
                    else
                    {
                        ScriptaMessageBoxNew.Show("Factuurprinter is niet ingesteld (Instellingen/Computer), factuur wordt naar standaard printer gezonden", "", MessageBoxButtons.OK, MessageBoxIcon.None, true);
                    }
                }
                else
                {
                    DataTable dtPrinterKopieFactuur = DataTabellen.dtAlgemeen("Select * from BS" + Program.VestigingString + "ComputerInstellingen where Gebruiker = '" + EscapeSql(Program.Gebruiker) + "' and Computer = '" + EscapeSql(Environment.MachineName) + "' and Omschrijving = 'PrinterKopieFactuur';");
                    if (dtPrinterKopieFactuur.Rows.Count > 0)
                    {
                        pd.PrinterSettings.PrinterName = dtPrinterKopieFactuur.Rows[0]["sWaarde"].ToString();
                    }
                    else
                    {
                        ScriptaMessageBoxNew.Show("Printer kopie facturen is niet ingesteld (Instellingen/Computer), kopiefactuur wordt naar standaard printer gezonden", "", MessageBoxButtons.OK, MessageBoxIcon.None, true);
                    };
                }
            }
            else
            {
                // A PDF run prints through the named PDF printer to a file in the branch's
                // Verkoopfacturen folder, named Factuur_<invoice number>_<pubPatientNummer>.pdf.
                // Example: invoice F1001 and patient 42 give Factuur_F1001_42.pdf.
                pd.PrinterSettings.PrinterName = "Microsoft Print to PDF";
                pd.PrinterSettings.PrintToFile = true;
                string PDFLocatie = @"C:\myfiles\betersys\" + Program.VestigingString + "\\Verkoopfacturen";
                Computer.BestaatMyFiles(PDFLocatie, "Directory kon niet gemaakt worden");

                SavePDFLocatie = PDFLocatie + "\\Factuur_" + dtFactuur.Rows[0]["PatientFactuurNummer"].ToString().Trim() + "_" + pubPatientNummer + ".pdf";
                FileInfo fi = new FileInfo(SavePDFLocatie);
                // An existing file is kept and its path returned unless the user chooses to
                // overwrite it; in that case it is deleted first.
                if (fi.Exists)
                {
                    if (System.DateTime.Today.Year == 2021 && System.DateTime.Today.Month == 11)
                        return SavePDFLocatie;
                    if (ScriptaMessageBoxNew.Show("Bestaande factuurbestand gemaakt op " + fi.LastWriteTime.ToString() + " overschrijven?", "Bestaand factuurbestand", MessageBoxButtons.YesNo, MessageBoxIcon.None, true) == DialogResult.No)
                    {
                        return SavePDFLocatie;
                    }
                    else
                    {
                        fi.Delete();
                    }
                }
                pd.PrinterSettings.PrintFileName = SavePDFLocatie;
            }
            // The handlers are attached only after all the static state is loaded, because Print
            // and the preview call them from within this method.
            pd.PrintPage += new PrintPageEventHandler(pd_PrintPage);
            pd.BeginPrint += new System.Drawing.Printing.PrintEventHandler(pd_BeginPrint);

            // A failing preview is caught and shown. A direct print is not wrapped, so its
            // exceptions reach the caller.
            if (pbEerstNaarScherm)
            {
                System.Windows.Forms.PrintPreviewDialog ppd = new System.Windows.Forms.PrintPreviewDialog();
                ppd.Document = pd;
                ppd.WindowState = System.Windows.Forms.FormWindowState.Maximized;
                try
                {
                    ppd.ShowDialog();
                }
                catch (Exception ex)
                {
                    ScriptaMessageBoxNew.Show("Preview was niet mogelijk: \r\n" + ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.None, true);
                }
            }
            else
            {
                pd.Print();
            }
            return SavePDFLocatie;
        }

        /// <summary>
        /// Shows a maximised preview of the ZKVFacturen rows of one run with the insurer's call
        /// name. It sets the static runnummer and TabelRegel that the page handler pages through.
        /// </summary>
        public static void AfdrukFactuurTotalen(int RunNummer)
        {
            strf.Alignment = System.Drawing.StringAlignment.Far;
            dtFacturenTotaal = DataTabellen.dtAlgemeen("SELECT ZKVFacturen.*, BSccZiektekostenVerzekeraars.ZKVRoepnaam FROM BS" + Program.VestigingString + "ZKVFacturen as ZKVFacturen inner join BSccZiektekostenVerzekeraars on ZKVFacturen.ZKVNummer = BSccZiektekostenVerzekeraars.ZKVNummer  WHERE Runnummer = " + RunNummer.ToString() + ";");
            if (dtFacturenTotaal.Rows.Count > 0)
            {
                runnummer = RunNummer;
                TabelRegel = 0;
                System.Drawing.Printing.PrintDocument pd = new System.Drawing.Printing.PrintDocument();
                pd.BeginPrint += new System.Drawing.Printing.PrintEventHandler(pdFacturenTotaal_BeginPrint);
                pd.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(pdFacturenTotaal_PrintPage);
                System.Windows.Forms.PrintPreviewDialog ppd = new System.Windows.Forms.PrintPreviewDialog();
                ppd.Document = pd;
                ppd.WindowState = System.Windows.Forms.FormWindowState.Maximized;
                ppd.ShowDialog();

            }
            else
            {
                ScriptaMessageBoxNew.Show("In runnummer " + RunNummer.ToString() + " geen facturen aangetroffen.", "", MessageBoxButtons.OK, MessageBoxIcon.None, true);
            }

        }
        /// <summary>
        /// Draws as many rows as fit, starting at TabelRegel. When a row brings Y more than 120
        /// above the bottom edge, it sets HasMorePages and returns, and the next call resumes at
        /// TabelRegel. Example: with page height 1100, rows start at y 80 in steps of 20, so a page
        /// holds 46 rows.
        /// </summary>
        private static void pdFacturenTotaal_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {

            int RegelHoogte = 20;
            int RegelTabVermelding = 40;
            int RegelTabFactuurNummer = 450;
            int RegelTabAantal = 650;
            int RegelTabBedrag = e.PageBounds.Width - 50;
            int RegelPositieY = 80;
            Afdrukken.PrintHeader("Overzicht facturering runnummer " + runnummer.ToString() + " datum " + System.Convert.ToDateTime(dtFacturenTotaal.Rows[0]["DatumFactuur"]).ToShortDateString(), e);

            Afdrukken.PrintFooter(e);

            e.Graphics.DrawString("ZKV", FontTekst, System.Drawing.Brushes.Black, RegelTabVermelding, 60);
            e.Graphics.DrawString("Factuur", FontTekst, System.Drawing.Brushes.Black, RegelTabFactuurNummer, 60);
            e.Graphics.DrawString("Aantal", FontTekst, System.Drawing.Brushes.Black, RegelTabAantal, 60, strf);
            e.Graphics.DrawString("Bedrag", FontTekst, System.Drawing.Brushes.Black, RegelTabBedrag, 60, strf);

            for (int i = TabelRegel; i < dtFacturenTotaal.Rows.Count; i++)
            {
                e.Graphics.DrawString(dtFacturenTotaal.Rows[i]["ZKVRoepnaam"].ToString(), FontTekst, System.Drawing.Brushes.Black, RegelTabVermelding, RegelPositieY);
                e.Graphics.DrawString(dtFacturenTotaal.Rows[i]["FactuurNummer"].ToString(), FontTekst, System.Drawing.Brushes.Black, RegelTabFactuurNummer, RegelPositieY);
                e.Graphics.DrawString(dtFacturenTotaal.Rows[i]["AantalPrestatierecords"].ToString(), FontTekst, System.Drawing.Brushes.Black, RegelTabAantal, RegelPositieY, strn);
                double bedrag = System.Convert.ToDouble(dtFacturenTotaal.Rows[i]["Bedrag"]);
                e.Graphics.DrawString(bedrag.ToString("n2"), FontTekst, PenZwart, RegelTabBedrag, RegelPositieY, strf);
                // The grand total grows across pages and is printed after the last row. BeginPrint
                // resets it, so rendering the document again starts from zero.
                TotaalFacturen = TotaalFacturen + bedrag;
                TabelRegel++;
                RegelPositieY = RegelPositieY + RegelHoogte;

                if (RegelPositieY > e.PageBounds.Height - 120)
                {
                    e.HasMorePages = true;
                    return;
                }
            }
            e.Graphics.DrawString(TotaalFacturen.ToString("n2"), FontTekst, PenZwart, RegelTabBedrag, RegelPositieY + 20, strf);

        }
        private static void pdFacturenTotaal_BeginPrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            // Runs at the start of every print or preview rendering and resets paging and the
            // total.
            TabelRegel = 0;
            TotaalFacturen = 0;
        }
        public static void AfdrukFactuurFoutmeldingen(int RunNummer)
        {
            // Leaves out patients with TestPatient set. With no rows, only a message is shown.
            dtFoutmeldingen = DataTabellen.dtAlgemeen("Select FacturenFoutmeldingen.* from BS" + Program.VestigingString + "FacturenFoutmeldingen as FacturenFoutmeldingen inner join BS" + Program.VestigingString + "Patient as Patient on FacturenFoutmeldingen.PatientNummer = Patient.PatientNummer where Runnummer = " + RunNummer.ToString() + " and Patient.TestPatient = false;");
            if (dtFoutmeldingen.Rows.Count > 0)
            {
                runnummer = RunNummer;
                TabelRegel = 0;
                System.Drawing.Printing.PrintDocument pd = new System.Drawing.Printing.PrintDocument();
                pd.BeginPrint += new System.Drawing.Printing.PrintEventHandler(pdFoutmeldingen_BeginPrint);
                pd.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(pdFoutmeldingen_PrintPage);
                System.Windows.Forms.PrintPreviewDialog ppd = new System.Windows.Forms.PrintPreviewDialog();
                ppd.Document = pd;
                ppd.WindowState = System.Windows.Forms.FormWindowState.Maximized;
                ppd.ShowDialog();
            }
            else
            {
                ScriptaMessageBoxNew.Show("Van runnummer " + RunNummer.ToString() + " geen foutmeldingen aangetroffen", false);

            }

        }
        /// <summary>
        /// Patient and DBC number take one line each; the message wraps to the width that remains,
        /// leaving 50 units on the right. Example: page width 850 gives 850 - 50 - 240 = 560. Each
        /// row moves down by its measured height, or by at least 20.
        /// </summary>
        private static void pdFoutmeldingen_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            int lineheight = 20;             //Minimum lineheight
            int rejTabPatient = 40;          // Position in line
            int rejTabDBCNummer = 140;
            int rejTabFoutmelding = 240;
            int rejposy = 80;
            int nMaxWidth = e.PageBounds.Width - 50 - rejTabFoutmelding;

            Afdrukken.PrintHeader("Foutmeldingen facturering runnummer " + runnummer.ToString(), e);

            Afdrukken.PrintFooter(e);
            // Draw the Table Headers
            e.Graphics.DrawString("Patient", FontTekst, System.Drawing.Brushes.Black, rejTabPatient, 60);
            e.Graphics.DrawString("DBC Nr", FontTekst, System.Drawing.Brushes.Black, rejTabDBCNummer, 60);
            e.Graphics.DrawString("Foutmelding", FontTekst, System.Drawing.Brushes.Black, rejTabFoutmelding, 60);

            for (int i = TabelRegel; i < dtFoutmeldingen.Rows.Count; i++)
             {
                 e.Graphics.DrawString(dtFoutmeldingen.Rows[i]["PatientNummer"].ToString(), FontTekst, System.Drawing.Brushes.Black, rejTabPatient, rejposy);
                 e.Graphics.DrawString(dtFoutmeldingen.Rows[i]["DBCNummer"].ToString(), FontTekst, System.Drawing.Brushes.Black, rejTabDBCNummer, rejposy);

                 string tekst = dtFoutmeldingen.Rows[i]["Foutmelding"].ToString();
                 System.Drawing.SizeF TextBounds = e.Graphics.MeasureString(tekst, FontTekst, nMaxWidth);
                 System.Drawing.Rectangle TextLayout = new System.Drawing.Rectangle(rejTabFoutmelding, rejposy, nMaxWidth, (int)TextBounds.Height);
                 e.Graphics.DrawString(tekst, FontTekst, PenZwart, TextLayout);
                 TabelRegel++;
                 if ((int)TextBounds.Height > lineheight)
                 {
                     rejposy = rejposy + (int)TextBounds.Height;
                 }
                 else
                 {
                     rejposy = rejposy + lineheight;
                 }

                // Same paging rule as the totals report: more than 120 above the bottom sets
                // HasMorePages, and the next page resumes at TabelRegel.
                if (rejposy > e.PageBounds.Height - 120)
                 {
                     e.HasMorePages = true;
                     return;
                 }
             }
        }
        private static void pdFoutmeldingen_BeginPrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            TabelRegel = 0;
        }

        /// <summary>
        /// Sums ArtikelAantal times ArtikelPrijs over the invoice lines, stores the total and the
        /// first line's description on PatientFacturen, and returns the total. Example: 2 × 10.50
        /// plus 1 × 5.00 gives 26.00. Without lines it returns 0 and writes nothing. ArtikelAantal
        /// passes through Convert.ToInt32, so a fractional count is rounded first.
        /// </summary>
        public static async System.Threading.Tasks.Task<double> BerekenFactuurTotaal(string VestigingString, int PatientFactuurVolgnummer)
        {
            DataTable dt = DataTabellen.dtAlgemeen("Select * from BS" + VestigingString + "PatientFactuurRegels where PatientFactuurVolgnummer = " + PatientFactuurVolgnummer.ToString());
            if (dt.Rows.Count == 0)
            {
                return (double)0;
            }
            else
            {
                double FactuurTotaal = (double)0;
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    FactuurTotaal = FactuurTotaal + (System.Convert.ToInt32(dt.Rows[i]["ArtikelAantal"]) * System.Convert.ToDouble(dt.Rows[i]["ArtikelPrijs"]));
                }
                // The total goes into SQL with the invariant culture, so the decimal separator is
                // always a point.
                await Formulieren.RunSQLAsync("Update BS" + VestigingString + "PatientFacturen set PatientFactuurBedrag = " + FactuurTotaal.ToString(System.Globalization.CultureInfo.InvariantCulture) + " where PatientFactuurVolgnummer = " + PatientFactuurVolgnummer.ToString(), true);

                await Formulieren.RunSQLAsync("Update BS" + VestigingString + "PatientFacturen set PatientFactuurRegelEenOmschrijving = '" + Formulieren.EscapeQuotes(dt.Rows[0]["ArtikelOmschrijving"].ToString()) + "' where PatientFactuurVolgnummer = " + PatientFactuurVolgnummer.ToString() + ";", true);

                return FactuurTotaal;
            }
        }
        public static double BerekenBetalingenTotaalBedrag(int PatientFactuurVolgnummer)
        {
            double TotaalBetalingen = (double)(0);
            DataTable dt = DataTabellen.dtAlgemeen("Select Sum(BetalingsBedragIncl) as Totaal from BS" + Program.VestigingString + "FactuurBetalingen  where FactuurVolgnummer = " + PatientFactuurVolgnummer.ToString());
            if (dt.Rows.Count == 0)
            {
                return (double)(0);
            }
            else
            {
                try
                {
                    return System.Convert.ToDouble(dt.Rows[0]["Totaal"]);
                }
                catch
                {
                    return TotaalBetalingen;
                }
            }
        }
        /// <summary>
        /// Result of BerekenTarieven: the end class and codes of the matched DBC, the NZA, passant
        /// and insurer amounts for costs and honorarium as whole numbers, and the authorisation
        /// flag in upper case.
        /// </summary>
        public struct DBCPrijsStruct
        {
            public string EindKlasse;
            public string DeclaratieCode;
            public string DBCCode;
            public int NZAKostenBedrag;
            public int NZAHonorariumBedrag;
            public int PASKostenBedrag;
            public int PASHonorariumBedrag;
            public int ZKVKostenBedrag;
            public int ZKVHonorariumBedrag;
            public string MachtigingVereist;
        }
        /// <summary>
        /// Stores one billing error for a patient and DBC under a run number. Double quotes in the
        /// message become single quotes before escaping. Being async void, it is not awaited, and
        /// callers continue while the insert runs.
        /// </summary>
        private static async void SchrijfFacturenFoutmeldingen(int PatientNummer, int DBCNummer, string Foutmelding, bool ProductieBestand, int RunNummer)
        {
            await Formulieren.RunSQLAsync("Insert into BS" + Program.VestigingString + "FacturenFoutmeldingen (PatientNummer, DBCNummer, Foutmelding, Productie, Runnummer) values (" + PatientNummer.ToString() + ", " + DBCNummer.ToString() + ", '" + EscapeSql(Foutmelding.Replace('"', '\'')) + "', " + ProductieBestand.ToString() + ", " + RunNummer.ToString() + ") ", true);
        }
        /// <summary>
        /// Stores a billing error numbered from key 366; DBCNummer receives the ZorgSubTraject
        /// argument. EIFactuur passes only the patient and the message, so those rows get Productie
        /// true, Runnummer 0 and DBCNummer 0. It always returns false.
        /// </summary>
        private static async System.Threading.Tasks.Task<bool> BewaarFoutmeldingFacturering(int PatientNummer, string FoutMeldingPatient, int ZorgSubTraject = 0, bool Productie = true, int Runnummer = 0)
        {
            await Formulieren.RunSQLAsync("Insert into BS" + Program.VestigingString + "FacturenFoutmeldingen (FoutmeldingNummer, Foutmelding, PatientNummer, Productie, Runnummer, DBCNummer) values ( " + (await DataTabellen.HaalSysteemTabelInt(Program.Vestiging, 366)).ToString() + ", '" + EscapeSql(FoutMeldingPatient.Replace("\"", "\'")) + "', " + PatientNummer.ToString() + ", " + Productie.ToString() + ", " + Runnummer.ToString() + ", " + ZorgSubTraject.ToString() + ");", true);
            return false;
        }

        /// <summary>
        /// Index of the next row to print, shared by the totals and error page handlers so each
        /// page resumes where the previous one stopped; their BeginPrint handlers reset it.
        /// </summary>
        private static int TabelRegel = 0;
        public static async System.Threading.Tasks.Task<bool> EIFactuur(int Vestiging)
        {
            // Same as the full overload without a reprint number or a single DBC.
            return await EIFactuur(Vestiging, "0", 0);
        }
        //Het runnummer is een sleutel vanuit tblSYsteem.FactuurRunNummer gebruikt bij opsporen EI factuurfouten
        private static int runnummer = 0;
        /// <summary>
        /// Writes the EI invoice file. Rows come ordered by insurer and start date, and each change
        /// of insurer or start year closes the open invoice with a 99 record and starts a new one
        /// with a 01 header, a new number and a Uzovi. Each valid row adds a 02, a 04 and two 06
        /// records and gets the invoice number written back; rows failing a check only log an
        /// error. At the end the last invoice is closed, written and stored, and the error and
        /// total reports are previewed.
        /// </summary>
        public static async System.Threading.Tasks.Task<bool> EIFactuur(int Vestiging, string HerprintFactuur = "0", int DBCNummerFactureren = 0)
        {
            string sql = "test";
            string sFactuurNummer = "nnb";
            if (HerprintFactuur == "0")
            {
                // Normal billing selects rows of EI insurers with Debiteur 0, no invoice number
                // and TestPatient false. A DBC number narrows this to that DBC. A reprint number
                // selects every row that already carries that invoice number.
                if (DBCNummerFactureren == 0)
                    sql = "Select * from BS" + Program.VestigingString + "PatientDBCFactuur as PatientDBCFactuur  inner join BSccZiektekostenVerzekeraars on PatientDBCFactuur.ZKVNummer = BSccZiektekostenVerzekeraars.ZKVNummer inner join BS" + Program.VestigingString + "Patient as Patient on PatientDBCFactuur.PatientNummer = Patient.PatientNummer where BSccZiektekostenVerzekeraars.ZKVEI = true and Debiteur = 0 and Patient.TestPatient = false  and (isnull(FactuurNummer) or FactuurNummer='') order by BSccZiektekostenVerzekeraars.ZKVNummer, BeginDatum, PatientDBCFactuur.PatientNummer;";
                else
                    sql = "Select * from BS" + Program.VestigingString + "PatientDBCFactuur as PatientDBCFactuur inner join BSccZiektekostenVerzekeraars on PatientDBCFactuur.ZKVNummer = BSccZiektekostenVerzekeraars.ZKVNummer where BSccZiektekostenVerzekeraars.ZKVEI = true and Debiteur = 0 and isnull(FactuurNummer) and DBCNummer = " + DBCNummerFactureren.ToString() + " order by BSccZiektekostenVerzekeraars.ZKVNummer, BeginDatum, PatientNummer;";
            }
            else
            {
                sql = "Select * from BS" + Program.VestigingString + "PatientDBCFactuur as PatientDBCFactuur inner join BSccZiektekostenVerzekeraars on PatientDBCFactuur.ZKVNummer = BSccZiektekostenVerzekeraars.ZKVNummer where FactuurNummer = '" + EscapeSql(HerprintFactuur) + "' order by BSccZiektekostenVerzekeraars.ZKVNummer, PatientNummer, BeginDatum;";
            }
            DataTable dtTeFactureren =
                DataTabellen.dtAlgemeen(
                    sql);
            if (dtTeFactureren.Rows.Count == 0)
            {
                ScriptaMessageBoxNew.Show("Geen via EI te factureren regels aangetroffen", "", MessageBoxButtons.OK, MessageBoxIcon.None, true);
                return true;
            }
            string sZKVNummer = "0";
            int Jaar = 0;

            DataTable dtFactuurRegels = new DataTable();
            string Uzovi = "0000";

            int AantalVerzekerdenRecords = 0;
            int AantalDebiteurRecords = 0;
            int AantalPrestatieRecords = 0;
            int AantalOpnameRecords = 0;
            int AantalTariefRecords = 0;
            int AantalToeslagRecords = 0;
            int AantalCommentaarRecords = 0;
            int TotaalDeclaratieBedrag = 0;
            bool ProductieBestand = true;

            // The output folder is asked for on every run, with d:\myfiles as default, and created
            // when missing; failure stops the run.
            string FactuurDirectory = InputBox.Show("Directory facturatiebestanden", "Directory", @"d:\myfiles", false, false).Text;
            if (!(new DirectoryInfo(FactuurDirectory)).Exists)
            {
                try
                {
                    System.IO.Directory.CreateDirectory(FactuurDirectory);
                }
                catch
                {
                    ScriptaMessageBoxNew.Show("Directory " + FactuurDirectory + " kan niet aangemaakt worden, facturatie afgebroken", "", MessageBoxButtons.OK, MessageBoxIcon.None, true);
                    return false;
                }
            }

            DataTabellen.ConnectString(1, true);

            int RegelNummer = 1;
            dtFactuurRegels.Columns.Add("factuurregel", typeof(string));


            string sqlVestigingGegevens = "Select * from BSccVestigingen where VestigingNummer = " + Vestiging.ToString();
            DataTable dtVestigingGegevens = DataTabellen.dtAlgemeen(sqlVestigingGegevens);
            if (dtVestigingGegevens.Rows.Count == 0)
            {
                ScriptaMessageBoxNew.Show("Vestiging " + Vestiging.ToString() + " niet gevonden, waarschuw Voorbeeld Software, factureren afgebroken", "", MessageBoxButtons.OK, MessageBoxIcon.None, true);
                return false;
            }
            // An empty zorgverlenerscode stops the run, because it is written into the header and
            // the 06 records.
            if (dtVestigingGegevens.Rows[0]["VestigingZorgverlenerscode"].ToString() == "")
            {
                ScriptaMessageBoxNew.Show("Zorgverlenerscode nog niet ingevuld voor vestiging " + Vestiging.ToString() + " factureren afgebroken.", "", MessageBoxButtons.OK, MessageBoxIcon.None, true);
                return false;
            }
            string ZorgverlenersCode = dtVestigingGegevens.Rows[0]["VestigingZorgverlenerscode"].ToString();

            string sFactuurRegel;
            for (int i = 0; i < dtTeFactureren.Rows.Count; i++)
            {
                // A new invoice starts when the ZKVNummer or the start year differs from the open
                // one. With rows ordered by insurer and start date, each insurer-year pair then
                // becomes one invoice.
                if (dtTeFactureren.Rows[i]["ZKVNummer"].ToString() != sZKVNummer || (System.Convert.ToDateTime(dtTeFactureren.Rows[i]["BeginDatum"]).Year != Jaar))
                {

                    if (sZKVNummer != "0")        // Niet bij start
                    {
                        // Closes the open invoice: the 99 trailer carries the record counts,
                        // RegelNummer - 1 as the detail total, and the signed amount.
                        sFactuurRegel = Regel99(AantalVerzekerdenRecords, AantalDebiteurRecords, AantalPrestatieRecords,

                            AantalOpnameRecords, AantalTariefRecords, AantalToeslagRecords, AantalCommentaarRecords, RegelNummer - 1, TotaalDeclaratieBedrag);
                        if (sFactuurRegel.Length == 310)
                        {
                            DataRow r99 = dtFactuurRegels.NewRow();
                            r99["factuurregel"] = sFactuurRegel;
                            dtFactuurRegels.Rows.Add(r99);

                            // Factuur wegschrijven

                            string EIFactuurGemaakt = "";
                            // The file is written only for a nonzero total, but the ZKVFacturen
                            // row is stored either way, with an empty ZKVEIFactuur when no file
                            // was written.
                            if (TotaalDeclaratieBedrag != 0)
                                EIFactuurGemaakt = SchrijfFactuur(dtFactuurRegels, sFactuurNummer, FactuurDirectory);

                            string[] veldenFactuur = new string[11];
                            veldenFactuur[0] = "ZKVNummer";
                            veldenFactuur[1] = "DatumVanaf";
                            veldenFactuur[2] = "DatumTM";
                            veldenFactuur[3] = "AantalPrestatierecords";
                            veldenFactuur[4] = "Bedrag";
                            veldenFactuur[5] = "DatumFactuur";
                            veldenFactuur[6] = "ProductieBestand";
                            veldenFactuur[7] = "FactuurNummer";
                            veldenFactuur[8] = "Uzovi";
                            veldenFactuur[9] = "Runnummer";
                            veldenFactuur[10] = "ZKVEIFactuur";

                            string[] waardesFactuur = new string[11];
                            waardesFactuur[0] = sZKVNummer;
                            waardesFactuur[1] = ScriptaMySql.MaakMySqlDatum(System.DateTime.Today);
                            waardesFactuur[2] = ScriptaMySql.MaakMySqlDatum(System.DateTime.Today);
                            waardesFactuur[3] = AantalPrestatieRecords.ToString();
                            // Bedrag is the cent total divided by 100 and formatted with n2 in the
                            // current culture. Example: 125050 becomes 1250.50 with the culture's
                            // separators.
                            waardesFactuur[4] = ((double)TotaalDeclaratieBedrag / 100).ToString("n2");
                            waardesFactuur[5] = ScriptaMySql.MaakMySqlDatum(System.DateTime.Today);
                            waardesFactuur[6] = ProductieBestand.ToString();
                            waardesFactuur[7] = "'" + sFactuurNummer + "'";
                            waardesFactuur[8] = Uzovi;
                            waardesFactuur[9] = runnummer.ToString();
                            waardesFactuur[10] = EIFactuurGemaakt;
                            await Formulieren.BewaarGegevens("ZKVFacturen", Program.Vestiging, sFactuurNummer, 0, "FactuurNummer", veldenFactuur, waardesFactuur, false);
                        }
                        else
                        {
                            ScriptaMessageBoxNew.Show("record 9 heeft niet de goede lengte, is nu: " + sFactuurRegel.Length.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.None, true);
                        };
                    }


                    sZKVNummer = dtTeFactureren.Rows[i]["ZKVNummer"].ToString();
                    Jaar = System.Convert.ToDateTime(dtTeFactureren.Rows[i]["BeginDatum"]).Year;
                    RegelNummer = 1;
                    // Normal billing takes a new invoice number per group; a reprint uses the
                    // given number for every group.
                    if (HerprintFactuur == "0")
                    {
                        sFactuurNummer = await DataTabellen.HaalSysteemTabelString(Vestiging, 362);
                        sFactuurNummer += (await DataTabellen.HaalSysteemTabelInt(Vestiging, 361, 1)).ToString();
                        sFactuurNummer += await DataTabellen.HaalSysteemTabelString(Vestiging, 363);
                    }
                    else
                    {
                        sFactuurNummer = HerprintFactuur;
                    }
                    // The Uzovi valid on the start date of the group's first row. When nothing is
                    // found, 0000 comes back after a message.
                    Uzovi = ZoekUzovi(System.Convert.ToInt32(sZKVNummer), System.Convert.ToDateTime(dtTeFactureren.Rows[i]["BeginDatum"]));
                    if (Uzovi == "0000")
                    {
                        Uzovi = ZoekUzovi(System.Convert.ToInt32(sZKVNummer), System.Convert.ToDateTime(dtTeFactureren.Rows[i]["BeginDatum"]));
                    }
                    // Clears the records and all counters for the new invoice; the previous
                    // invoice was already written and stored above.
                    dtFactuurRegels.Rows.Clear();

                    AantalCommentaarRecords = 0;
                    AantalDebiteurRecords = 0;
                    AantalOpnameRecords = 0;
                    AantalPrestatieRecords = 0;
                    AantalTariefRecords = 0;
                    AantalToeslagRecords = 0;
                    AantalVerzekerdenRecords = 0;
                    TotaalDeclaratieBedrag = 0;

                    // Header record 01. With a four-character Uzovi and an eight-character
                    // zorgverlenerscode the parts add up to 310: 26 characters before the Uzovi,
                    // 4, three zero dates of 8, the code 8, 2, the begin date 8, the invoice date
                    // 8, the number padded to 12, the end date 8, 14 spaces, EUR and 193 spaces.
                    sFactuurRegel = "01";
                    sFactuurRegel = sFactuurRegel + "101";  // Versienummer van de gebruikte syntax
                    sFactuurRegel = sFactuurRegel + "07";  // Soort zorg is onbekend
                    sFactuurRegel = sFactuurRegel + "02";  // Soort verzender
                    if (ProductieBestand)
                    {
                        sFactuurRegel += "P";
                    }
                    else
                    {
                        sFactuurRegel += "T";
                    }
                    sFactuurRegel = sFactuurRegel + "999801"; // Soort bericht
                    sFactuurRegel = sFactuurRegel + "0000000001";  // Nr declaratie Even 1
                    sFactuurRegel = sFactuurRegel + Uzovi;  //Uzovi
                    sFactuurRegel = sFactuurRegel + "00000000";  // Gegevens verzenddatum
                    sFactuurRegel = sFactuurRegel + "00000000";  // Datum 1e cpb
                    sFactuurRegel = sFactuurRegel + "00000000";  // Datum laaste cpb
                    sFactuurRegel = sFactuurRegel + ZorgverlenersCode;  // Zorgverleners code
                    sFactuurRegel = sFactuurRegel + "04";  // Soort zorgverlenerscode
                    // The begin date is January first of the group's year, written as the year
                    // followed by 0101.
                    sFactuurRegel = sFactuurRegel + Jaar.ToString() + "0101";  // Begindatum    

                    sFactuurRegel = sFactuurRegel + (System.DateTime.Today.ToString("yyyyMMdd"));    // Datum factuur

                    // PadLeft only pads, so a number longer than 12 keeps its full length and the
                    // length check below then reports it.
                    sFactuurRegel = sFactuurRegel + sFactuurNummer.PadLeft(12, ' ');       // Nummer van de factuur

                    sFactuurRegel = sFactuurRegel + (System.DateTime.Today.ToString("yyyyMMdd"));    // Einddatum 

                    sFactuurRegel = sFactuurRegel + ("".PadLeft(14, ' '));   // Dummy
                    sFactuurRegel = sFactuurRegel + "EUR";  // Currency code
                    sFactuurRegel = sFactuurRegel + ("".PadLeft(193, ' '));  // dummy

                    // A wrong length is only shown; the record is still added to the invoice.
                    if (sFactuurRegel.Length != 310)
                    {
                        ScriptaMessageBoxNew.Show("record 1 heeft niet de goede lengte, is nu: " + sFactuurRegel.Length.ToString() + "\r\n " + sFactuurRegel, "", MessageBoxButtons.OK, MessageBoxIcon.None, true);
                    }
                    DataRow r0 = dtFactuurRegels.NewRow();
                    r0["factuurregel"] = sFactuurRegel;
                    dtFactuurRegels.Rows.Add(r0);
                }

                int PatientNummer = System.Convert.ToInt32(dtTeFactureren.Rows[i]["PatientNummer"]);


                DataTable dtPatient = DataTabellen.dtPatient(PatientNummer);

                DataTable dtAdres = await DataTabellen.dtAdresActueel(System.DateTime.Today, PatientNummer);

                // Reads the insurer's ZKVRubriek618 flag for each row; when it is true, the cost
                // percentage in the 06 records becomes 10000.
                DataTable dtZKVData = await DataTabellen.dtAlgemeenAsync("Select ZKVRubriek618 from BSccZiektekostenVerzekeraars where ZKVNummer = " + sZKVNummer + ";");
                bool ZKVRubriek618 = System.Convert.ToBoolean(dtZKVData.Rows[0]["ZKVRubriek618"]);

                // Toon Fouten
                await ZoekGegevens.ZoekActueleZKV(Vestiging, PatientNummer, System.Convert.ToDateTime(dtTeFactureren.Rows[i]["BeginDatum"]));

                // The policy number is read from ZoekGegevens.pubPolisNummer after the
                // ZoekActueleZKV call for this patient and start date.
                string Polisnummer = ZoekGegevens.pubPolisNummer;
                string[] veldenfoutmelding = new string[5];
                veldenfoutmelding[0] = "PatientNummer";
                veldenfoutmelding[1] = "DBCNummer";
                veldenfoutmelding[2] = "Foutmelding";
                veldenfoutmelding[3] = "Productie";
                veldenfoutmelding[4] = "Runnummer";
                // The checks run in order, and the first failure logs one message and skips the
                // row: no address, empty house number, addition over 6, non-numeric house number,
                // empty BSN, surname over 25, BSN 0 or not an int, empty policy number, initials
                // over 6, policy number over 15. A skipped row gets no records and no invoice
                // number.
                if (dtAdres.Rows.Count == 0)
                {
                    await BewaarFoutmeldingFacturering(PatientNummer, "PatientNummer " + PatientNummer.ToString() + " heeft geen adres, geen factuur gemaakt");
                }
                else if (dtAdres.Rows[0]["PAdrHuisNummer"].ToString() == "")
                {
                    await BewaarFoutmeldingFacturering(PatientNummer, "geen of onjuist huisnummer");
                }
                else if (dtAdres.Rows[0]["PAdrHuisnummerToevoeging"].ToString().Trim().Length > 6)
                {
                    await BewaarFoutmeldingFacturering(PatientNummer, "huisnummer toevoeging maximaal 6 tekens");
                }
                else
                {
                    int conv = 0;
                    try
                    {
                        // The house number must survive a round trip through int: 12 passes, while
                        // 012 fails the comparison. A value such as 12a throws and sets conv,
                        // which logs a separate message.
                        if (dtAdres.Rows[0]["PAdrHuisNummer"].ToString().Trim() != Convert.ToInt32(dtAdres.Rows[0]["PAdrHuisNummer"]).ToString().Trim())
                        {
                            await BewaarFoutmeldingFacturering(PatientNummer, "PatientNummer " + PatientNummer.ToString() + " heeft een onjuist huisnummer (meestal toevoeging), geen factuur gemaakt");
                            continue;
                        }
                    }
                    catch
                    {
                        conv = 1;
                    }
                    if (conv == 1)
                    {
                        await BewaarFoutmeldingFacturering(PatientNummer, "onjuist huisnummer (meestal toevoeging)");
                    }
                    else if (dtPatient.Rows[0]["PatientSofi"].ToString() == "")
                    {
                        await BewaarFoutmeldingFacturering(PatientNummer, "PatientNummer " + PatientNummer.ToString() + " heeft geen BSN, geen factuur gemaakt");
                    }
                    else if (dtPatient.Rows[0]["PatientAchternaam"].ToString().Length > 25)
                    {
                        await BewaarFoutmeldingFacturering(PatientNummer, "Achternaam patient langer dan 25 tekens (" + dtPatient.Rows[0]["PatientAchternaam"] + "), wordt met eerste 25 tekens gefactureerd");
                    }
                    else
                    {
                        conv = 0;
                        try
                        {
                            // The BSN must convert to a nonzero int. Letters throw and are logged
                            // as a conversion error.
                            if (System.Convert.ToInt32(dtPatient.Rows[0]["PatientSofi"]) == 0)
                            {
                                await BewaarFoutmeldingFacturering(PatientNummer, "BSN Onjuist");
                                continue;
                            }
                        }
                        catch
                        {
                            conv = 1;
                        }
                        if (conv == 1)
                        {
                            await BewaarFoutmeldingFacturering(PatientNummer, "BSN Onjuist (catch op conversie naar int32)");
                        }
                        else if (Polisnummer == "")
                        {
                            await BewaarFoutmeldingFacturering(PatientNummer, "Polisnummer niet ingevuld");
                        }
                        else
                        {
                            // Dots and then spaces are removed from the initials: A. B. becomes
                            // AB.
                            string VoorLetters = StripTekens(StripPunten(dtPatient.Rows[0]["PatientVoorletters"].ToString()), ' ');

                            if (VoorLetters.Length > 6)
                            {
                                await BewaarFoutmeldingFacturering(PatientNummer, "Voorletters max 6 tekens(" + VoorLetters + ")");
                            }
                            else
                            {
                                if (Polisnummer.Length > 15)
                                {
                                    await BewaarFoutmeldingFacturering(PatientNummer, "Polisnummer langer dan 15 tekens");
                                }
                                else
                                {

                                    // Invoice number, today's date and the validated axis are
                                    // written to PatientDBCFactuur and PatientDBC before the
                                    // records are built, so a length error below still leaves the
                                    // row marked as billed.
                                    string[] veldenDBCFactuur = new string[3];
                                    veldenDBCFactuur[0] = "FactuurNummer";
                                    veldenDBCFactuur[1] = "FactuurDatum";
                                    veldenDBCFactuur[2] = "BehandelasGefactureerd";
                                    string[] waardesDBCFactuur = new string[3];
                                    waardesDBCFactuur[0] = sFactuurNummer;
                                    waardesDBCFactuur[1] = ScriptaMySql.MaakMySqlDatum(System.DateTime.Today);
                                    waardesDBCFactuur[2] = dtTeFactureren.Rows[i]["BehandelasGevalideerd"].ToString();
                                    await Formulieren.BewaarGegevens("PatientDBCFactuur", Program.Vestiging, "", System.Convert.ToInt32(dtTeFactureren.Rows[i]["PatientDBCFactuurVolgnummer"]), "PatientDBCFactuurVolgnummer", veldenDBCFactuur, waardesDBCFactuur, false);
                                    await Formulieren.BewaarGegevens("PatientDBC", Program.Vestiging, "", System.Convert.ToInt32(dtTeFactureren.Rows[i]["DBCNummer"]), "DBCNummer", veldenDBCFactuur, waardesDBCFactuur, false);

                                    // Insured record 02, numbered with the running RegelNummer
                                    // padded to 12. With every field within its pad, the parts add
                                    // up to 310: 2, 12, BSN 9, Uzovi 4, policy 15, patient 11,
                                    // birth date 8, two flags, surname 25, prefix 10, flag, 25
                                    // spaces, prefix 10, initials 6, flag, postcode 6, 9 spaces,
                                    // house number 5, addition 6, 13 spaces, flag and 129 spaces.
                                    sFactuurRegel = "02";
                                    sFactuurRegel = sFactuurRegel + RegelNummer.ToString().PadLeft(12, '0');
                                    RegelNummer++;
                                    AantalVerzekerdenRecords++;
                                    sFactuurRegel = sFactuurRegel + dtPatient.Rows[0]["PatientSofi"].ToString().Trim().PadLeft(9, '0');
                                    sFactuurRegel = sFactuurRegel + Uzovi;
                                    sFactuurRegel = sFactuurRegel + Polisnummer.PadLeft(15, ' ');
                                    sFactuurRegel = sFactuurRegel + PatientNummer.ToString().PadLeft(11, ' ');
                                    sFactuurRegel = sFactuurRegel + System.Convert.ToDateTime(dtPatient.Rows[0]["PatientGeboorteDatum"]).ToString("yyyyMMdd");

                                    // Gender code 1 unless PatientGeslacht is v in either case,
                                    // then 2.
                                    string Geslacht = "1";
                                    if (dtPatient.Rows[0]["PatientGeslacht"].ToString().ToLower() == "v")
                                        Geslacht = "2";
                                    sFactuurRegel = sFactuurRegel + Geslacht;
                                    sFactuurRegel = sFactuurRegel + "1";
                                    // A surname over 25 characters is cut to 25 and a shorter one
                                    // padded with spaces, keeping the field at 25.
                                    string NaamPatient = dtPatient.Rows[0]["PatientAchternaam"].ToString();
                                    if (NaamPatient.Length > 25)
                                    {
                                        sFactuurRegel = sFactuurRegel + NaamPatient.Substring(0, 25);
                                    }
                                    else
                                    {
                                        sFactuurRegel = sFactuurRegel + NaamPatient.PadRight(25, ' ');
                                    };
                                    sFactuurRegel = sFactuurRegel + dtPatient.Rows[0]["PatientVoorvoegsel"].ToString().PadRight(10, ' ');
                                    sFactuurRegel = sFactuurRegel + "0";
                                    sFactuurRegel = sFactuurRegel + "".PadLeft(25, ' ');  // initialen vennootschap!
                                    sFactuurRegel = sFactuurRegel + dtPatient.Rows[0]["PatientVoorvoegsel"].ToString().PadRight(10, ' ');
                                    sFactuurRegel = sFactuurRegel + StripTekens(StripPunten(dtPatient.Rows[0]["PatientVoorletters"].ToString()), ' ').PadRight(6, ' ');

                                    sFactuurRegel = sFactuurRegel + "0";
                                    // The postcode is padded to 6. A longer value such as 1234 AB
                                    // (7 characters) loses its spaces and is cut to 6, giving
                                    // 1234AB.
                                    string Postcode = dtAdres.Rows[0]["PAdrPostcode"].ToString().PadRight(6, ' ');
                                    if (Postcode.Length > 6)
                                    {
                                        Postcode = StripTekens(Postcode, ' ');
                                        Postcode = Postcode.Substring(0, 6);
                                    }
                                    sFactuurRegel = sFactuurRegel + Postcode; // postcode 
                                    sFactuurRegel = sFactuurRegel + "".PadLeft(9, ' '); // woonplaats* 

                                    // The house number is zero-padded to 5, so 12 becomes 00012.
                                    sFactuurRegel = sFactuurRegel + dtAdres.Rows[0]["PAdrHuisnummer"].ToString().Trim().PadLeft(5, '0');
                                    sFactuurRegel = sFactuurRegel + dtAdres.Rows[0]["PAdrHuisnummerToevoeging"].ToString().Trim().PadRight(6, ' ');
                                    sFactuurRegel = sFactuurRegel + "  ";
                                    sFactuurRegel = sFactuurRegel + "".PadLeft(11, ' ');
                                    sFactuurRegel = sFactuurRegel + "2";
                                    sFactuurRegel = sFactuurRegel + "".PadLeft(129, ' ');
                                    // A wrong length is shown and also logged with the whole
                                    // record, using key 366 and the current run number; the record
                                    // is still added.
                                    if (sFactuurRegel.Length != 310)
                                    {
                                        ScriptaMessageBoxNew.Show("record 2 heeft niet de goede lengte, is nu: " + sFactuurRegel.Length.ToString() + "\r\n " + sFactuurRegel, "", MessageBoxButtons.OK, MessageBoxIcon.None, true);
                                        string[] waardesfoutmelding2 = new string[5];
                                        waardesfoutmelding2[0] = PatientNummer.ToString();
                                        waardesfoutmelding2[1] = dtTeFactureren.Rows[i]["DBCNummer"].ToString();
                                        waardesfoutmelding2[2] = "Record 2 heeft onjuiste lengte, " + sFactuurRegel;
                                        waardesfoutmelding2[3] = ProductieBestand.ToString();
                                        waardesfoutmelding2[4] = runnummer.ToString();
                                        await Formulieren.BewaarGegevens("FacturenFoutmeldingen", Program.Vestiging, "", await DataTabellen.HaalSysteemTabelInt(Vestiging, 366), "FoutmeldingNummer", veldenfoutmelding, waardesfoutmelding2, false);

                                    };
                                    DataRow r2 = dtFactuurRegels.NewRow();
                                    r2["factuurregel"] = sFactuurRegel;
                                    dtFactuurRegels.Rows.Add(r2);
                                    // 04-regel
                                    sFactuurRegel = "04";
                                    // Performance record 04. With fields within their pads the
                                    // parts add up to 310 and end in 104 spaces; two tariff
                                    // records follow for the same DBC.
                                    sFactuurRegel = sFactuurRegel + RegelNummer.ToString().PadLeft(12, '0');
                                    RegelNummer++;
                                    AantalPrestatieRecords++;
                                    sFactuurRegel = sFactuurRegel + dtPatient.Rows[0]["PatientSofi"].ToString().Trim().PadLeft(9, '0');
                                    sFactuurRegel = sFactuurRegel + Uzovi;
                                    sFactuurRegel = sFactuurRegel + Polisnummer.PadLeft(15, ' ');
                                    // The authorisation number is right-aligned in 15 characters,
                                    // all spaces when empty.
                                    sFactuurRegel = sFactuurRegel + dtTeFactureren.Rows[i]["Machtiging"].ToString().PadLeft(15, ' ');  // Machtigingsnummer
                                    sFactuurRegel = sFactuurRegel + "1";                           // Handeling
                                    sFactuurRegel = sFactuurRegel + "041";                           // DBC productsoort
                                    sFactuurRegel = sFactuurRegel + dtTeFactureren.Rows[i]["Declaratiecode"].ToString().PadLeft(6, '0');           // Declaratiecode
                                    sFactuurRegel = sFactuurRegel + System.Convert.ToDateTime(dtTeFactureren.Rows[i]["BeginDatum"]).ToString("yyyyMMdd");           // Aanvang traject
                                    sFactuurRegel = sFactuurRegel + "01";                           // Tariefsoort
                                    sFactuurRegel = sFactuurRegel + System.Convert.ToDateTime(dtTeFactureren.Rows[i]["EindDatum"]).ToString("yyyyMMdd");                           // Einddatum
                                    // The DBC code is trimmed and zero-padded to 12; the DBC
                                    // number follows right-aligned with spaces in 15.
                                    sFactuurRegel = sFactuurRegel + dtTeFactureren.Rows[i]["DBCCode"].ToString().Trim().PadLeft(12, '0');           // DBC Productcode
                                    sFactuurRegel = sFactuurRegel + dtTeFactureren.Rows[i]["DBCNummer"].ToString().PadLeft(15, ' ');           // DBC Volgnummer
                                    sFactuurRegel = sFactuurRegel + "".PadLeft(15, ' ');           // DBC Volgnummer Traject
                                    sFactuurRegel = sFactuurRegel + "0";                           // Eerste DBC
                                    sFactuurRegel = sFactuurRegel + "00000000";                           // Datum laatste gewijzigde prijsbeschikking
                                    sFactuurRegel = sFactuurRegel + "0100";                           // Toeslag
                                    sFactuurRegel = sFactuurRegel + "00000000";                           // Datum laatste gewijzigde toeslag
                                    sFactuurRegel = sFactuurRegel + "1".PadLeft(4, '0');              // Machtigingstype
                                    sFactuurRegel = sFactuurRegel + "00000000";                              // geldigheidsdatum machtiging
                                    sFactuurRegel = sFactuurRegel + "0000";               // RecordidentifierOriginele Prestatierecord
                                    sFactuurRegel = sFactuurRegel + "N";                              // Wilsverklaring
                                    sFactuurRegel = sFactuurRegel + "D";                              // Standpunt
                                    // Current and previous PatientDBCFactuurVolgnummer, each
                                    // right-aligned in 20 characters.
                                    sFactuurRegel = sFactuurRegel + dtTeFactureren.Rows[i]["PatientDBCFactuurVolgnummer"].ToString().PadLeft(20, ' ');
                                    sFactuurRegel = sFactuurRegel + dtTeFactureren.Rows[i]["PatientDBCFactuurVolgnummerVorig"].ToString().PadLeft(20, ' ');
                                    sFactuurRegel = sFactuurRegel + " ".PadLeft(104, ' '); // dummy

                                    if (sFactuurRegel.Length != 310)
                                    {
                                        ScriptaMessageBoxNew.Show("record 4 heeft niet de goede lengte, is nu: " + sFactuurRegel.Length.ToString() + "\r\n " + sFactuurRegel, "", MessageBoxButtons.OK, MessageBoxIcon.None, true);
                                        string[] waardesfoutmelding2 = new string[5];
                                        waardesfoutmelding2[0] = PatientNummer.ToString();
                                        waardesfoutmelding2[1] = dtTeFactureren.Rows[i]["DBCNummer"].ToString();
                                        waardesfoutmelding2[2] = "Record 4 heeft onjuiste lengte, " + sFactuurRegel;
                                        waardesfoutmelding2[3] = ProductieBestand.ToString();
                                        waardesfoutmelding2[4] = runnummer.ToString();
                                        await Formulieren.BewaarGegevens("FacturenFoutmeldingen", Program.Vestiging, "", await DataTabellen.HaalSysteemTabelInt(Vestiging, 366), "FoutmeldingNummer", veldenfoutmelding, waardesfoutmelding2, false);

                                    };
                                    DataRow r4 = dtFactuurRegels.NewRow();
                                    r4["factuurregel"] = sFactuurRegel;
                                    dtFactuurRegels.Rows.Add(r4);

                                    // 06-regels
                                    for (int j = 0; j < 2; j++)
                                    {
                                        // Two tariff records 06 per DBC: j 0 for costs and j 1 for
                                        // honorarium. They differ in the two codes after
                                        // Tariefsoort, the AGB field (zorgverlenerscode or eight
                                        // zeros), the specialism field (0000 or the code), the
                                        // percentage, the amounts and the suffix of the unique
                                        // line number. With an eight-character zorgverlenerscode
                                        // each adds up to 310.
                                        sFactuurRegel = "06";
                                        sFactuurRegel = sFactuurRegel + RegelNummer.ToString().PadLeft(12, '0');
                                        RegelNummer++;
                                        AantalTariefRecords++;
                                        sFactuurRegel = sFactuurRegel + dtPatient.Rows[0]["PatientSofi"].ToString().Trim().PadLeft(9, '0');
                                        sFactuurRegel = sFactuurRegel + Uzovi;
                                        sFactuurRegel = sFactuurRegel + Polisnummer.PadLeft(15, ' ');
                                        sFactuurRegel = sFactuurRegel + "041";                           // DBC productsoort
                                        sFactuurRegel = sFactuurRegel + dtTeFactureren.Rows[i]["Declaratiecode"].ToString().PadLeft(6, '0');           // Declaratiecode
                                        sFactuurRegel = sFactuurRegel + System.Convert.ToDateTime(dtTeFactureren.Rows[i]["BeginDatum"]).ToString("yyyyMMdd");           // Aanvang traject
                                        sFactuurRegel = sFactuurRegel + "01";                           // Tariefsoort

                                        if (j == 0)
                                            sFactuurRegel = sFactuurRegel + "02";
                                        else
                                            sFactuurRegel = sFactuurRegel + "04";

                                        if (j == 0)
                                            sFactuurRegel = sFactuurRegel + "01";                           // Declarerend specialisme
                                        else
                                            sFactuurRegel = sFactuurRegel + "02";                           // Declarerend specialisme

                                        if (j == 0)
                                            sFactuurRegel = sFactuurRegel + ZorgverlenersCode;                           // AGB verzekerde zorg
                                        else
                                            sFactuurRegel = sFactuurRegel + "00000000";                           // AGB verzekerde zorg

                                        // An empty specialism, or one that is not four characters,
                                        // falls back to 0310 after a message, so the second check
                                        // further down sees the replaced value.
                                        string SpecialismeCodeAGB = dtTeFactureren.Rows[i]["SpecialismeCodeAGB"].ToString();

                                        if (SpecialismeCodeAGB == "")
                                        {
                                            if (Environment.MachineName == "LENOVO")
                                                ScriptaMessageBoxNew.Show("Zorgverlener niet ingevuld in dtTeFactureren", "", MessageBoxButtons.OK, MessageBoxIcon.None, true);
                                            else
                                                ScriptaMessageBoxNew.Show("Zorgverlener niet vastgelegd bij DBC " + dtTeFactureren.Rows[i]["DBCNummer"].ToString() + ", specialisme 0310 (dermatologie) wordt gebruikt", "", MessageBoxButtons.OK, MessageBoxIcon.None, true);
                                            SpecialismeCodeAGB = "0310";
                                        }
                                        else if (SpecialismeCodeAGB.Length != 4)
                                        {
                                            ScriptaMessageBoxNew.Show("Zorgverlener " + SpecialismeCodeAGB + " is onjuist bij DBC " + dtTeFactureren.Rows[i]["DBCNummer"].ToString() + ", 0310 (Dermatologie) wordt gebruikt", "", MessageBoxButtons.OK, MessageBoxIcon.None, true);
                                            SpecialismeCodeAGB = "0310";
                                        };
                                        if (j == 0)
                                            sFactuurRegel = sFactuurRegel + "0000";
                                        else
                                            sFactuurRegel = sFactuurRegel + SpecialismeCodeAGB;

                                        sFactuurRegel = sFactuurRegel + "00000000";                           // Datum laatste wijzigingDatum

                                        if (SpecialismeCodeAGB == "")
                                        {
                                            if (Environment.MachineName == "LENOVO")
                                                ScriptaMessageBoxNew.Show("Zorgverlener niet ingevuld in dtTeFactureren", "", MessageBoxButtons.OK, MessageBoxIcon.None, true);
                                            sFactuurRegel = sFactuurRegel + "0310";
                                        }
                                        else if (SpecialismeCodeAGB.Length != 4)
                                        {
                                            ScriptaMessageBoxNew.Show("Zorgverlener " + SpecialismeCodeAGB + " is onjuist, 0310 (Dermatologie) wordt gebruikt", "", MessageBoxButtons.OK, MessageBoxIcon.None, true);
                                            sFactuurRegel = sFactuurRegel + "0310";
                                        }
                                        else
                                        {
                                            sFactuurRegel = sFactuurRegel + SpecialismeCodeAGB;                           // Indieningsspecialisme
                                        };
                                        sFactuurRegel = sFactuurRegel + "000";                           // Aanspraakgroep
                                        sFactuurRegel = sFactuurRegel + "".PadLeft(6, ' ');                           // Tariefcode
                                        // The percentage is written times 100 in five digits: 100
                                        // gives 10000 and 85.5 gives 08550. With ZKVRubriek618 on,
                                        // the cost record always carries 10000.
                                        if (j == 0)
                                        {
                                            if (!ZKVRubriek618)
                                                sFactuurRegel = sFactuurRegel + (System.Convert.ToInt32(System.Convert.ToDouble(dtTeFactureren.Rows[i]["PercentageKosten"]) * 100)).ToString().PadLeft(5, '0');
                                            else
                                                sFactuurRegel = sFactuurRegel + "10000";
                                        }
                                        else
                                            sFactuurRegel = sFactuurRegel + (System.Convert.ToInt32(System.Convert.ToDouble(dtTeFactureren.Rows[i]["PercentageHonorarium"]) * 100)).ToString().PadLeft(5, '0');

                                        // Amounts are written as absolute whole numbers in 8
                                        // digits, and the sign goes into a separate D or C flag.
                                        // Example: BedragKosten -4500 is written as 00004500 with
                                        // C.
                                        if (j == 0)
                                            sFactuurRegel = sFactuurRegel + (System.Convert.ToInt32(System.Math.Abs(System.Convert.ToDouble(dtTeFactureren.Rows[i]["BedragKosten"])))).ToString().PadLeft(8, '0');
                                        else
                                            sFactuurRegel = sFactuurRegel + (System.Convert.ToInt32(System.Math.Abs(System.Convert.ToDouble(dtTeFactureren.Rows[i]["BedragHonorarium"])))).ToString().PadLeft(8, '0');

                                        // The invoice total keeps the sign, so credit lines reduce
                                        // it. Example: costs 4500 and honorarium -4500 together
                                        // add 0.
                                        if (j == 0)
                                            TotaalDeclaratieBedrag = TotaalDeclaratieBedrag + System.Convert.ToInt32(System.Convert.ToDouble(dtTeFactureren.Rows[i]["BedragKosten"]));
                                        else
                                            TotaalDeclaratieBedrag = TotaalDeclaratieBedrag + System.Convert.ToInt32(System.Convert.ToDouble(dtTeFactureren.Rows[i]["BedragHonorarium"]));

                                        sFactuurRegel = sFactuurRegel + "99";                           // Btw percentage
                                        sFactuurRegel = sFactuurRegel + "".PadLeft(8, '0');                           // Aantal 

                                        string DCHonorarium = "D";
                                        if (System.Convert.ToDouble(dtTeFactureren.Rows[i]["BedragHonorarium"]) < 0)
                                        {
                                            DCHonorarium = "C";
                                        }
                                        string DCKosten = "D";
                                        if (System.Convert.ToDouble(dtTeFactureren.Rows[i]["BedragKosten"]) < 0)
                                        {
                                            DCKosten = "C";
                                        }

                                        if (j == 0)
                                        {
                                            sFactuurRegel = sFactuurRegel + (System.Convert.ToInt32(System.Math.Abs(System.Convert.ToDouble(dtTeFactureren.Rows[i]["BedragKosten"])))).ToString().PadLeft(8, '0');
                                            sFactuurRegel = sFactuurRegel + DCKosten;                           // Werkelijk gemeen bedrag
                                        }
                                        else
                                        {
                                            sFactuurRegel = sFactuurRegel + (System.Convert.ToInt32(System.Math.Abs(System.Convert.ToDouble(dtTeFactureren.Rows[i]["BedragHonorarium"])))).ToString().PadLeft(8, '0');
                                            sFactuurRegel = sFactuurRegel + DCHonorarium;                           // Werkelijk gemeen bedrag
                                        };
                                        sFactuurRegel = sFactuurRegel + "0000";                           // Btw bedrag

                                        if (j == 0)
                                        {
                                            sFactuurRegel = sFactuurRegel + (System.Convert.ToInt32(System.Math.Abs(System.Convert.ToDouble(dtTeFactureren.Rows[i]["BedragKosten"])))).ToString().PadLeft(8, '0');
                                            sFactuurRegel = sFactuurRegel + DCKosten;                         // Werkelijk subsidiabel bedrag
                                        }
                                        else
                                        {
                                            sFactuurRegel = sFactuurRegel + (System.Convert.ToInt32(System.Math.Abs(System.Convert.ToDouble(dtTeFactureren.Rows[i]["BedragHonorarium"])))).ToString().PadLeft(8, '0');
                                            sFactuurRegel = sFactuurRegel + DCHonorarium;                         // Werkelijk subsidiabel bedrag
                                        };

                                        // The unique line number is the DBC number followed by 01
                                        // for costs or 02 for honorarium, right-aligned in 20.
                                        string sRegelNummerPrestatie = dtTeFactureren.Rows[i]["DBCNummer"].ToString();
                                        if (j == 0)
                                        {
                                            sRegelNummerPrestatie = sRegelNummerPrestatie + "01";      // Uniek nummer verrichting
                                        }
                                        else
                                        {
                                            sRegelNummerPrestatie = sRegelNummerPrestatie + "02";      // Uniek nummer verrichting
                                        };
                                        sFactuurRegel = sFactuurRegel + sRegelNummerPrestatie.PadLeft(20, ' ');                           // Uniek Nummer verrichting
                                        sFactuurRegel = sFactuurRegel + " ".PadLeft(20, ' ');                           // Uniek nummer verrichting origineel
                                        sFactuurRegel = sFactuurRegel + " ".PadLeft(127, ' '); // dummy
                                        if (sFactuurRegel.Length != 310)
                                        {
                                            ScriptaMessageBoxNew.Show("record 6 heeft niet de goede lengte, is nu: " + sFactuurRegel.Length.ToString() + "\r\n " + sFactuurRegel, "", MessageBoxButtons.OK, MessageBoxIcon.None, true);
                                        };
                                        DataRow r6 = dtFactuurRegels.NewRow();
                                        r6["factuurregel"] = sFactuurRegel;
                                        dtFactuurRegels.Rows.Add(r6);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Closes the last open group the same way as on a group change; its counts and total
            // cover that group only.
            sFactuurRegel = Regel99(AantalVerzekerdenRecords, AantalDebiteurRecords, AantalPrestatieRecords,

                AantalOpnameRecords, AantalTariefRecords, AantalToeslagRecords, AantalCommentaarRecords, RegelNummer - 1, TotaalDeclaratieBedrag);
            if (sFactuurRegel.Length != 310)
            {
                ScriptaMessageBoxNew.Show("record 9 heeft niet de goede lengte, is nu: " + sFactuurRegel.Length.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.None, true);
            }
            DataRow r99naVrolegging = dtFactuurRegels.NewRow();
            r99naVrolegging["factuurregel"] = sFactuurRegel;
            dtFactuurRegels.Rows.Add(r99naVrolegging);

            // Factuur wegschrijven
            string EIFactuurInhoud = SchrijfFactuur(dtFactuurRegels, sFactuurNummer, FactuurDirectory);


            // Only normal billing stores the last invoice in ZKVFacturen here; a reprint also
            // writes the file, using the same name pattern.
            if (HerprintFactuur == "0")
            {
                string[] veldenFactuur = new string[11];
                veldenFactuur[0] = "ZKVNummer";
                veldenFactuur[1] = "DatumVanaf";
                veldenFactuur[2] = "DatumTM";
                veldenFactuur[3] = "AantalPrestatierecords";
                veldenFactuur[4] = "Bedrag";
                veldenFactuur[5] = "DatumFactuur";
                veldenFactuur[6] = "ProductieBestand";
                veldenFactuur[7] = "FactuurNummer";
                veldenFactuur[8] = "Uzovi";
                veldenFactuur[9] = "Runnummer";
                veldenFactuur[10] = "ZKVEIFactuur";
                string[] waardesFactuur = new string[11];
                waardesFactuur[0] = sZKVNummer;
                waardesFactuur[1] = ScriptaMySql.MaakMySqlDatum(System.DateTime.Today);
                waardesFactuur[2] = ScriptaMySql.MaakMySqlDatum(System.DateTime.Today);
                waardesFactuur[3] = AantalPrestatieRecords.ToString();
                waardesFactuur[4] = ((double)TotaalDeclaratieBedrag / 100).ToString("n2");
                waardesFactuur[5] = ScriptaMySql.MaakMySqlDatum(System.DateTime.Today);
                waardesFactuur[6] = ProductieBestand.ToString();
                waardesFactuur[7] = "'" + sFactuurNummer + "'";
                waardesFactuur[8] = Uzovi;
                waardesFactuur[9] = runnummer.ToString();
                waardesFactuur[10] = EIFactuurInhoud;
                await Formulieren.BewaarGegevens("ZKVFacturen", Program.Vestiging, sFactuurNummer, 0, "FactuurNummer", veldenFactuur, waardesFactuur, false);
            }
            // Both reports use the static runnummer set by UitvoerenDBCFacturering. The error
            // preview lists the rows stored with that run number.
            AfdrukFactuurFoutmeldingen(runnummer);
            AfdrukFactuurTotalen(runnummer);

            return true;
        }

        /// <summary>
        /// Prints the ZKVFacturen rows of one run directly on the default printer through
        /// FactuurSummary_PrintPage; when the run has no rows, nothing happens.
        /// </summary>
        private static void PrintFactuurOverzichten(int Vestiging, int Runnummer)
        {
            string naamFacturenTabel = "BS" + Program.VestigingString + "ZKVFacturen";
            dtFacturen = DataTabellen.dtAlgemeen("Select * from " + naamFacturenTabel + " where Runnummer = " + Runnummer.ToString());
            if (dtFacturen.Rows.Count > 0)
            {
                System.Drawing.Printing.PrintDocument pd = new System.Drawing.Printing.PrintDocument();
                pd.BeginPrint += new System.Drawing.Printing.PrintEventHandler(FactuurSummary_BeginPrint);
                pd.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(FactuurSummary_PrintPage);
                pd.Print();
            }
        }

        private static void FactuurSummary_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            // Draws a title and a rule, then each row's insurer number, invoice number and amount,
            // 20 units apart starting at y 65, all on one page from GefactureerdeRegel onward.
            int HoogteRegel = 40;
            e.Graphics.DrawString("Overzicht facturatie: " + System.DateTime.Today.ToShortDateString() + " RunNummer:  ", FontTekst, System.Drawing.Brushes.Black, 20, 40);
            //Streeplijn BLack, Positie
            e.Graphics.DrawLine(System.Drawing.Pens.Black, new System.Drawing.Point(20, 45), new System.Drawing.Point(750, 45));
            HoogteRegel = 65;
            for (int i = GefactureerdeRegel; i < dtFacturen.Rows.Count; i++)
            {
                e.Graphics.DrawString(dtFacturen.Rows[i]["ZKVNummer"].ToString(), FontTekst, System.Drawing.Brushes.Black, 20, HoogteRegel);
                e.Graphics.DrawString(dtFacturen.Rows[i]["FactuurNummer"].ToString(), FontTekst, System.Drawing.Brushes.Black, 50, HoogteRegel);
                e.Graphics.DrawString(dtFacturen.Rows[i]["Bedrag"].ToString(), FontTekst, System.Drawing.Brushes.Black, 250, HoogteRegel, strf);
                HoogteRegel = HoogteRegel + 20;
            }
        }
        private static void FactuurSummary_BeginPrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            GefactureerdeRegel = 0;
            strf.Alignment = System.Drawing.StringAlignment.Far;

        }
        /// <summary>
        /// Invoice number whose payments pd_PrintPage totals, set by AfdrukFactuur.
        /// </summary>
        private static int FactuurBetaligenVolgnummer;
        /// <summary>
        /// Text drawn when an invoice has its disclaimer on, loaded from web text 700 by
        /// AfdrukFactuur and kept between calls.
        /// </summary>
        private static string Disclaimer;
        /// <summary>
        /// Printer used by CreateDOTPatientInvoice. When it is an empty string, that method asks
        /// through the print dialog and stores the choice here for later invoices.
        /// </summary>
        private static string printerName;

        /// <summary>
        /// Writes the records to &lt;folder&gt;\&lt;yyyyMMdd&gt;&lt;invoice number&gt;.txt, one per
        /// line after Formulieren.VervangBijzondereLetters, overwriting any existing file. It
        /// returns the same text joined with CRLF so it can be stored in ZKVFacturen. On an
        /// exception it shows a message and returns the text collected so far.
        /// </summary>
        private static string SchrijfFactuur(DataTable factuurregels, string FactuurNummer, string BestandDirectory)
        {
            StreamWriter sw = null;
            string EIFactuurGemaakt = "";
            // LastIndexOf returns at most Length - 1, so a backslash is appended before the file
            // name is joined on.
            if (BestandDirectory.LastIndexOf('\\') < BestandDirectory.Length) BestandDirectory = BestandDirectory + '\\';

            try
            {
                sw = new StreamWriter(BestandDirectory + (System.DateTime.Today).ToString("yyyyMMdd") + FactuurNummer + ".txt", false);
                
                // Looks at the first record, the 01 header. Characters 26 to 29 hold the Uzovi,
                // and 0000 triggers a warning. With an eight-character zorgverlenerscode,
                // characters 84 to 91 are the last eight of the 12-character invoice number field.
                // Writing continues after the warning.
                if (factuurregels.Rows[0][0].ToString().Substring(26, 4) == "0000")
                {
                    string Facturennummer = factuurregels.Rows[0][0].ToString().Substring(84, 8);
                    ScriptaMessageBoxNew.Show("Geprobeerd wordt Uzovi nummer 0000 te factureren, factuurnummer " + Facturennummer, "", MessageBoxButtons.OK, MessageBoxIcon.None, true);
                }
                for (int i = 0; i < factuurregels.Rows.Count; i++)
                {
                    string FactuurRegelp = Formulieren.VervangBijzondereLetters(factuurregels.Rows[i]["factuurregel"].ToString());
                    sw.WriteLine(FactuurRegelp);
                    EIFactuurGemaakt = EIFactuurGemaakt + FactuurRegelp + "\r\n" ;
                }
                sw.Close();
            }

            catch (Exception e)
            {
                ScriptaMessageBoxNew.Show("Invalid Operation : \n" + e.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, true);
            }
            
            return EIFactuurGemaakt;
        }


        /// <summary>
        /// Builds the 99 trailer: seven record counts in 6 digits, the detail total in 7, the
        /// absolute amount in 11, D or C for its sign, then 247 spaces, giving 2 + 42 + 7 + 11 + 1
        /// + 247 = 310. Example: 3 DBCs give 3 insured, 3 performance and 6 tariff records, total
        /// 12.
        /// </summary>
        private static string Regel99(int AantalVerzekerdenRecords, int AantalDebiteurRecords, int AantalPrestatieRecords, int AantalOpnameRecords, int AantalTariefRecords, int AantalToeslagRecords, int AantalCommentaarRecords, int TotaalAantalDetailRecords, int TotaalDeclaratieBedrag)
        {
            // A mismatch between the summed counts and the detail total only warns; the trailer is
            // still built with both values as given.
            if (AantalVerzekerdenRecords + AantalDebiteurRecords + AantalPrestatieRecords + AantalOpnameRecords + AantalTariefRecords + AantalToeslagRecords + AantalCommentaarRecords != TotaalAantalDetailRecords)
            {
                ScriptaMessageBoxNew.Show("Aantal detailrecords komt niet overeen met werkelijk aantal records", "", MessageBoxButtons.OK, MessageBoxIcon.None, true);
            }
            string sRegel99;

            sRegel99 = "99";
            sRegel99 = sRegel99 + AantalVerzekerdenRecords.ToString().PadLeft(6, '0');
            sRegel99 = sRegel99 + AantalDebiteurRecords.ToString().PadLeft(6, '0');
            sRegel99 = sRegel99 + AantalPrestatieRecords.ToString().PadLeft(6, '0');
            sRegel99 = sRegel99 + AantalOpnameRecords.ToString().PadLeft(6, '0');
            sRegel99 = sRegel99 + AantalTariefRecords.ToString().PadLeft(6, '0');
            sRegel99 = sRegel99 + AantalToeslagRecords.ToString().PadLeft(6, '0');
            sRegel99 = sRegel99 + AantalCommentaarRecords.ToString().PadLeft(6, '0');
            sRegel99 = sRegel99 + TotaalAantalDetailRecords.ToString().PadLeft(7, '0');
            sRegel99 = sRegel99 + System.Math.Abs(TotaalDeclaratieBedrag).ToString().PadLeft(11, '0');

            if (TotaalDeclaratieBedrag < 0)
            { sRegel99 = sRegel99 + "C"; }
            else
            { sRegel99 = sRegel99 + "D"; }

            sRegel99 = sRegel99 + " ".PadLeft(247, ' ');                  // Dummy

            return sRegel99;
        }


        /// <summary>
        /// Removes every dot: A.B. becomes AB.
        /// </summary>
        private static string StripPunten(string origineel)
        {
            return StripTekens(origineel, '.');
        }
        /// <summary>
        /// Returns the text without any occurrence of the given character, keeping the order of the
        /// others; an empty string gives an empty string.
        /// </summary>
        private static string StripTekens(string origineel, char TeVerwijderenTeken)
        {
            string StrippedTekst = "";
            for (int i = 0; i < origineel.Length; i++)
            {
                if (origineel[i] != TeVerwijderenTeken)
                {
                    StrippedTekst = StrippedTekst + origineel[i];
                }
            }
            return StrippedTekst;
        }

        /// <summary>
        /// Finds the end class and tariffs for a care type, diagnosis and treatment axis on a date.
        /// Empty arguments log an error when RunNummer is above 0 and return the default struct;
        /// all three 0 returns it silently; Behandelas 0 returns zero amounts. Otherwise the end
        /// class gives the codes, BSccDBCTarieven the NZA amounts, PassantenTarieven the passant
        /// amounts, and a ZKV contract either percentages of the NZA amounts or a fixed price
        /// agreement.
        /// </summary>
        public static DBCPrijsStruct BerekenTarieven(DateTime DatumTarief, string SpecialismeCode, string Zorgtype, string DiagnoseCode, string Behandelas, int ZKVNummer, int RunNummer, int PatientNummer, int DBCNummer)
        {
            DBCPrijsStruct TariefStruct;
            TariefStruct = new DBCPrijsStruct();
            // DeclaratieCode starts as 0, so a caller gets 0 back whenever a check returns early.
            TariefStruct.DeclaratieCode = "0";

            if (Behandelas == "")
            {
                if (RunNummer > 0) SchrijfFacturenFoutmeldingen(PatientNummer, DBCNummer, "Behandelas is leeg", true, RunNummer);
                return TariefStruct;
            }
            if (Zorgtype == "")
            {
                if (RunNummer > 0) SchrijfFacturenFoutmeldingen(PatientNummer, DBCNummer, "Zorgtype is leeg", true, RunNummer);
                return TariefStruct;
            }
            if (DiagnoseCode == "")
            {
                if (RunNummer > 0) SchrijfFacturenFoutmeldingen(PatientNummer, DBCNummer, "DiagnoseCode is leeg", true, RunNummer);
                return TariefStruct;
            }
            if (Zorgtype == "0" && DiagnoseCode == "0" && Behandelas == "0")
            {
                return TariefStruct;
            }

            if (Behandelas == "0")
            {
                TariefStruct.NZAHonorariumBedrag = 0; // NZA-tarief behandeling
                TariefStruct.NZAKostenBedrag = 0;
                TariefStruct.PASHonorariumBedrag = 0; // Passantentarief
                TariefStruct.PASKostenBedrag = 0;
                TariefStruct.ZKVHonorariumBedrag = 0;  // ZKV-tarief behandeling
                TariefStruct.ZKVKostenBedrag = 0;

                return TariefStruct;
            }

            // Care type, diagnosis and axis are put in without quotes, so they must be numeric
            // text. A missing AfloopDatum counts as open-ended.
            DataTable dtTarief = DataTabellen.dtAlgemeen("Select * from BSccEindklasseTabel where ZorgtypeCode = " + Zorgtype + " and DiagnoseCode = " + DiagnoseCode + " and AfgeleideBehandeling = " + Behandelas + " and SpecialismecodeAGB = '" + EscapeSql(SpecialismeCode) + "' and IngangsDatum <= " + ScriptaMySql.MaakMySqlDatum(DatumTarief) + " and if(isnull(`AfloopDatum`), '2099-12-31', AfloopDatum) >= " + ScriptaMySql.MaakMySqlDatum(DatumTarief) + ";");
            if (dtTarief == null)
                return TariefStruct;

            // No matching end class is logged under the run number when one is given, and shown in
            // a message box otherwise.
            if (dtTarief.Rows.Count == 0)
            {
                if (RunNummer > 0)
                {
                    SchrijfFacturenFoutmeldingen(PatientNummer, DBCNummer, "Zorgtypecode " + Zorgtype + ",Diagnosecode " + DiagnoseCode + ",  en behandelas " + Behandelas + " leveren samen een onbestaanbare DBC", true, RunNummer);
                }
                else
                {
                    ScriptaMessageBoxNew.Show("Zorgtypecode " + Zorgtype + ", Diagnosecode " + DiagnoseCode + ",  en behandelas " + Behandelas + " bij patient " + PatientNummer.ToString() + " leveren samen een onbestaanbare DBC", "", MessageBoxButtons.OK, MessageBoxIcon.None, true);
                }
                return TariefStruct;
            }
            string sDatumTarief = "'" + DatumTarief.ToString("yyyy-MM-dd") + "'";
            TariefStruct.EindKlasse = dtTarief.Rows[0]["DBCPrestatieCode"].ToString();
            TariefStruct.DeclaratieCode = dtTarief.Rows[0]["DBCDeclaratiecodeverzekerdeZorg"].ToString();
            TariefStruct.MachtigingVereist = dtTarief.Rows[0]["IndicatieMachtigingVereist"].ToString().ToUpper();
            TariefStruct.DBCCode = dtTarief.Rows[0]["DBCPrestatieCode"].ToString();
            // Without a declaration code no price can be looked up, so the struct comes back with
            // only the codes filled in.
            if (TariefStruct.DeclaratieCode == "")
            {
                ScriptaMessageBoxNew.Show("Geen geldige declaratiecode gevonden, dus ook geen prijs bekend", "", MessageBoxButtons.OK, MessageBoxIcon.None, true);
                return TariefStruct;
            }
            // The honorarium tariff uses Kostensoort 04 with SoortHonorarium 3, the cost tariff
            // Kostensoort 02. When either is missing, that part becomes 0.
            DataTable dtNZAHonorariumTarief = DataTabellen.dtAlgemeen("Select * from BSccDBCTarieven where DeclaratieCode =" + TariefStruct.DeclaratieCode + " and AGBSpecialisme = '" + EscapeSql(SpecialismeCode) + "' and Kostensoort = '04' and SoortHonorarium = '3' and IngangsDatum <= " + sDatumTarief + " and if(isnull(`EindDatum`), '2099-12-31', EindDatum) >= " + sDatumTarief + ";");

            DataTable dtNZAKostenTarief = DataTabellen.dtAlgemeen("Select * from BSccDBCTarieven where DeclaratieCode =" + TariefStruct.DeclaratieCode + " and AGBSpecialisme = '" + EscapeSql(SpecialismeCode) + "' and Kostensoort = '02' and IngangsDatum <= " + sDatumTarief + " and if(isnull(`EindDatum`), '2099-12-31', EindDatum) >= " + sDatumTarief + ";");
            if (dtNZAKostenTarief.Rows.Count == 0)
            {
                TariefStruct.NZAKostenBedrag = 0;
                if (dtNZAHonorariumTarief.Rows.Count == 0)
                {
                    TariefStruct.NZAHonorariumBedrag = 0;
                }
                else
                {
                    TariefStruct.NZAHonorariumBedrag = System.Convert.ToInt32(dtNZAHonorariumTarief.Rows[0]["Tarief"]);
                }
            }
            else
            {
                TariefStruct.NZAKostenBedrag = System.Convert.ToInt32(dtNZAKostenTarief.Rows[0]["Tarief"]);
                if (dtNZAHonorariumTarief.Rows.Count == 0)
                {
                    TariefStruct.NZAHonorariumBedrag = 0;
                }
                else
                {
                    TariefStruct.NZAHonorariumBedrag = System.Convert.ToInt32(dtNZAHonorariumTarief.Rows[0]["Tarief"]);
                }
            }

            // Passant tariff for the declaration code on the date; both amounts are 0 when none
            // applies.
            DataTable dtPAS = DataTabellen.dtAlgemeen("Select * from BS" + Program.VestigingString + "PassantenTarieven where DeclaratieCode = '" + EscapeSql(TariefStruct.DeclaratieCode) + "' " + "  and DatumVanaf <= " + sDatumTarief + " and if(isnull(`DatumEinde`), '2099-12-31', DatumEinde) >= " + sDatumTarief + ";");
            if (dtPAS.Rows.Count == 0)
            {
                TariefStruct.PASKostenBedrag = 0;
                TariefStruct.PASHonorariumBedrag = 0;
            }
            else
            {
                TariefStruct.PASKostenBedrag = System.Convert.ToInt32(dtPAS.Rows[0]["BedragKosten"]);
                TariefStruct.PASHonorariumBedrag = System.Convert.ToInt32(dtPAS.Rows[0]["BedragHonorarium"]);
            }
            string sql2 = "Select * from BS" + Program.VestigingString + "ZKVContract where ZKVNummer = " + ZKVNummer.ToString() + " and   DatumVanaf <= " + sDatumTarief + " and if(isnull(`DatumEinde`), '2099-12-31', DatumEinde) >= " + sDatumTarief + " and SpecialismeCode = '" + EscapeSql(SpecialismeCode) + "';";
            // The insurer row is read for ZKVWiskundig; Rows[0] must exist for the given
            // ZKVNummer.
            DataTable dtRubriek = DataTabellen.dtAlgemeen("Select * from BSccZiektekostenVerzekeraars where ZKVNummer = " + ZKVNummer.ToString() + ";");
            bool ZKVWiskundig = false;
            if (dtRubriek != null)
                ZKVWiskundig = System.Convert.ToBoolean(dtRubriek.Rows[0]["ZKVWiskundig"]);
            DataTable dtZKVTarief = DataTabellen.dtAlgemeen(sql2);

            // A null contract table is treated as a lost connection. The user can retry, which
            // calls this method again with the same arguments, or stop and get the partly filled
            // struct.
            if (dtZKVTarief == null)
            {
                if (ScriptaMessageBoxNew.Show("Verbinding met de database kon niet gemaakt worden, opnieuw proberen ?", "Databaseconnectie", MessageBoxButtons.YesNo, MessageBoxIcon.None, true) != System.Windows.Forms.DialogResult.Yes)
                {
                    return TariefStruct;
                }
                else return BerekenTarieven(DatumTarief, SpecialismeCode, Zorgtype, DiagnoseCode, Behandelas, ZKVNummer, RunNummer,  PatientNummer,  DBCNummer);
            }

            if (dtZKVTarief.Rows.Count > 0)
            {
                // Contract percentages only apply when an NZA cost amount exists. With
                // ZKVWiskundig the result is rounded, otherwise integer division truncates.
                // Example: 12347 at 85 percent is 10494.95, giving 10495 rounded or 10494
                // truncated. Math.Round rounds exact halves to the even neighbour.
                if (TariefStruct.NZAKostenBedrag > 0)
                {
                    if (ZKVWiskundig)
                    {
                        TariefStruct.ZKVKostenBedrag = System.Convert.ToInt32(System.Math.Round(System.Convert.ToDouble(TariefStruct.NZAKostenBedrag * System.Convert.ToInt32(dtZKVTarief.Rows[0]["PercentageKosten"])) / 100.0, 0));
                        TariefStruct.ZKVHonorariumBedrag = System.Convert.ToInt32(System.Math.Round(System.Convert.ToDouble(TariefStruct.NZAHonorariumBedrag * System.Convert.ToInt32(dtZKVTarief.Rows[0]["PercentageHonorarium"]) / 100.0), 0));
                    
                    }
                    else
                    {
                        TariefStruct.ZKVKostenBedrag = (TariefStruct.NZAKostenBedrag * System.Convert.ToInt32(dtZKVTarief.Rows[0]["PercentageKosten"])) / 100;
                        TariefStruct.ZKVHonorariumBedrag = (TariefStruct.NZAHonorariumBedrag * System.Convert.ToInt32(dtZKVTarief.Rows[0]["PercentageHonorarium"])) / 100;
                    }
                }

                string sqlZKVIndiv = "";
                string ZKVContractGroepNummer = dtZKVTarief.Rows[0]["ZKVContractGroepNummer"].ToString();
                // Group number 0 means the contract has its own price agreements; otherwise the
                // group's agreements apply. A matching agreement replaces both ZKV amounts,
                // including amounts computed from the percentages.
                if (ZKVContractGroepNummer == "0")
                {
                    sqlZKVIndiv = "Select * from BS" + Program.VestigingString + "ZKVPrijsAfspraken where ZKVContractNummer = " + dtZKVTarief.Rows[0]["ZKVContractNummer"].ToString() + " and DeclaratieCode = '" + EscapeSql(TariefStruct.DeclaratieCode) + "';";
                }
                else
                {
                    sqlZKVIndiv = "Select * from BS" + Program.VestigingString + "ZKVContractGroepPrijsAfspraak as ZKVContractGroepPrijsAfspraak where ZKVContractGroepNummer = " + ZKVContractGroepNummer + " and DeclaratieCode = '" + EscapeSql(TariefStruct.DeclaratieCode) + "';";
                }
                DataTable dtZKVIndiv = DataTabellen.dtAlgemeen(sqlZKVIndiv);
                if (dtZKVIndiv.Rows.Count > 0)
                {
                    TariefStruct.ZKVKostenBedrag = System.Convert.ToInt32(dtZKVIndiv.Rows[0]["BedragKosten"]);
                    TariefStruct.ZKVHonorariumBedrag = System.Convert.ToInt32(dtZKVIndiv.Rows[0]["BedragHonorarium"]);
                }
            }
            else
            {
                // Without a contract on the date, both ZKV amounts are 0.
                TariefStruct.ZKVKostenBedrag = 0;
                TariefStruct.ZKVHonorariumBedrag = 0;
            };

            return TariefStruct;
        }
        /// <summary>
        /// Finds the Uzovi for an insurer on a date in three steps: a BSccZKVUzovi period around
        /// the date (start strictly before, end on or after), then one with no end date that
        /// started before it, then the insurer row valid on the date. When nothing is found it
        /// shows a message and returns 0000, which then ends up in the EI header.
        /// </summary>
        private static string ZoekUzovi(int ZKVNummer, DateTime Datum)
        {
            string sql = "Select * from BSccZKVUzovi where ZKVNummer = " + ZKVNummer.ToString() + " and ZKVUzoviDatumVanaf < " + ScriptaMySql.MaakMySqlDatum(Datum, true) + " and ZKVUzoviDatumEinde >= " + ScriptaMySql.MaakMySqlDatum(Datum, true) + ";";
            DataTable dt = DataTabellen.dtAlgemeen(sql);

            if (dt.Rows.Count == 0)
            {
                sql = "Select * from BSccZKVUzovi where ZKVNummer = " + ZKVNummer.ToString() + " and ZKVUzoviDatumVanaf < " + ScriptaMySql.MaakMySqlDatum(Datum, true) + " and isnull(ZKVUzoviDatumEinde);";
                dt = DataTabellen.dtAlgemeen(sql);
            }
            if (dt.Rows.Count == 0)
            {
                // The last fallback reads ZKVUzovi from BSccZiektekostenVerzekeraars itself. An
                // exception is shown and dt keeps the previous, empty result.
                sql = "Select * from BSccZiektekostenVerzekeraars where ZKVNummer = " + ZKVNummer.ToString() + " and ZKVDatumVanaf < " + ScriptaMySql.MaakMySqlDatum(Datum, true) + " and if(isnull(ZKVDatumEinde), '2099-12-31', ZKVDatumEinde) >  " + ScriptaMySql.MaakMySqlDatum(Datum, true) + ";";
                try
                {
                    dt = DataTabellen.dtAlgemeen(sql);
                }
                catch (Exception ep)
                {
                    ScriptaMessageBoxNew.Show(ep.Message, "", MessageBoxButtons.OK, MessageBoxIcon.None, true);
                }
            }
            if (dt.Rows.Count == 0)
            {
                ScriptaMessageBoxNew.Show("Geen geldige ZKV gevonden, Uzovi 0000 wordt gebruikt", "", MessageBoxButtons.OK, MessageBoxIcon.None, true);
                return "0000";
            };

            return dt.Rows[0]["ZKVUzovi"].ToString();

        }
        /// <summary>
        /// Builds an invoice number from the text of key 362, the integer of key 361 and the text
        /// of key 363, joined without separators. Example: F, 1001 and A give F1001A.
        /// </summary>
        public static async System.Threading.Tasks.Task<string> FactuurNummer(int Vestiging)
        {
            string FactuurNummerPrefix = await DataTabellen.HaalSysteemTabelString(Vestiging, 362);
            string FactuurNummerVolgnummer = (await DataTabellen.HaalSysteemTabelInt(Vestiging, 361)).ToString();
            string FactuurNummerSuffix = await DataTabellen.HaalSysteemTabelString(Vestiging, 363);

            return FactuurNummerPrefix + FactuurNummerVolgnummer + FactuurNummerSuffix;
        }
        /// <summary>
        /// Stores a font's name, size and four style flags as text in the branch's AfdrukFonts,
        /// keyed on the given description; it always returns true.
        /// </summary>
        public static async System.Threading.Tasks.Task<bool> BewaarFont(int Vestiging, string Omschrijving, System.Drawing.Font Lettertype)
        {
            string[] veldenfont = new string[6];
            veldenfont[0] = "FontName";
            veldenfont[1] = "FontSize";
            veldenfont[2] = "FontStrikeOut";
            veldenfont[3] = "FontUnderline";
            veldenfont[4] = "FontBold";
            veldenfont[5] = "FontItalic";

            string[] waardesfont = new string[6];
            waardesfont[0] = Lettertype.Name;
            waardesfont[1] = Lettertype.Size.ToString();
            waardesfont[2] = Lettertype.Strikeout.ToString();
            waardesfont[3] = Lettertype.Underline.ToString();
            waardesfont[4] = Lettertype.Bold.ToString();
            waardesfont[5] = Lettertype.Italic.ToString();
            await Formulieren.BewaarGegevens("AfdrukFonts", Vestiging, Omschrijving, 0, "FontOmschrijving", veldenfont, waardesfont, false);
            return true;
        }
        /// <summary>
        /// Returns the font stored for a description in the branch's AfdrukFonts. A style counts as
        /// set only when its column text is 1. When the branch has no entry, the standard font is
        /// returned and saved to the branch table, so the next call finds it there.
        /// </summary>
        public static async System.Threading.Tasks.Task<System.Drawing.Font> HaalFont(string FontOmschrijving)
        {
            string naamFontTabel = "BS" + Program.VestigingString + "AfdrukFonts";
            DataTable dtFont = DataTabellen.dtAlgemeen("Select * from " + naamFontTabel + " where FontOmschrijving = '" + EscapeSql(FontOmschrijving) + "';");

            System.Drawing.Font RetourFont;
            if (dtFont.Rows.Count == 0)
            {

                RetourFont = HaalFontStandaard(FontOmschrijving);

                if (RetourFont != null)
                {
                    string[] veldenFont = new string[6];
                    veldenFont[0] = "FontName";
                    veldenFont[1] = "FontSize";
                    veldenFont[2] = "FontStrikeout";
                    veldenFont[3] = "FontUnderline";
                    veldenFont[4] = "FontBold";
                    veldenFont[5] = "FontItalic";
                    string[] waardesFont = new string[6];
                    waardesFont[0] = "'" + RetourFont.Name + "'";
                    waardesFont[1] = RetourFont.Size.ToString();
                    waardesFont[2] = RetourFont.Strikeout.ToString();
                    waardesFont[3] = RetourFont.Underline.ToString();
                    waardesFont[4] = RetourFont.Bold.ToString();
                    waardesFont[5] = RetourFont.Italic.ToString();
                    await Formulieren.BewaarGegevens("AfdrukFonts", Program.Vestiging, FontOmschrijving, 0, "FontOmschrijving", veldenFont, waardesFont, false);
                }
            }
            else
            {
                bool FontBold = false;
                bool FontStrikeout = false;
                bool FontUnderline = false;
                bool FontItalic = false;
                if (dtFont.Rows[0]["FontBold"].ToString() == "1")
                    FontBold = true;

                if (dtFont.Rows[0]["FontStrikeout"].ToString() == "1")
                    FontStrikeout = true;

                if (dtFont.Rows[0]["FontUnderline"].ToString() == "1")
                    FontUnderline = true;

                if (dtFont.Rows[0]["FontItalic"].ToString() == "1")
                    FontItalic = true;

                RetourFont = CreateFont(dtFont.Rows[0]["FontName"].ToString(),
                    System.Convert.ToSingle(dtFont.Rows[0]["FontSize"]),
                    FontBold,
                    FontUnderline,
                    FontItalic,
                    FontStrikeout);
            }
            return RetourFont;
        }
        /// <summary>
        /// The FontStyle comes from Bold and Underline: both set gives Bold | Underline, one set
        /// gives that style alone, neither gives the regular style.
        /// </summary>
        private static System.Drawing.Font CreateFont(string Lettertype, float Lettersize, bool Bold, bool Underline, bool Italic, bool Strikeout)
        {
            System.Drawing.Font NewFont;

            if (Bold && Underline)
            {
                NewFont = new System.Drawing.Font(Lettertype, Lettersize, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline);
            }
            else if (Bold && !Underline)
            {
                NewFont = new System.Drawing.Font(Lettertype, Lettersize, System.Drawing.FontStyle.Bold);
            }
            else if (!Bold && Underline)
            {
                NewFont = new System.Drawing.Font(Lettertype, Lettersize, System.Drawing.FontStyle.Underline);
            }
            else
 {
                NewFont = new System.Drawing.Font(Lettertype, Lettersize);
            }
            return NewFont;
        }
        /// <summary>
        /// Reads the standard font for a description. A missing entry shows a message and returns
        /// Verdana 12. The flags are converted with Convert.ToBoolean instead of being compared
        /// with the text 1.
        /// </summary>
        private static System.Drawing.Font HaalFontStandaard(string FontOmschrijving)
        {
            string sqlFont = "Select * from BSccAfdrukFontsStandaard where FontOmschrijving = '" + EscapeSql(FontOmschrijving) + "';";
            DataTable dtFont = DataTabellen.dtAlgemeen(sqlFont);
            System.Drawing.Font RetourFont;
            if (dtFont.Rows.Count == 0)
            {
                ScriptaMessageBoxNew.Show("Font " + FontOmschrijving + " niet gevonden, waarschuw Voorbeeld Software", "", MessageBoxButtons.OK, MessageBoxIcon.None, true);
                RetourFont = new System.Drawing.Font("Verdana", 12f);
            }
            else
            {
                bool FontBold = System.Convert.ToBoolean(dtFont.Rows[0]["FontBold"]);
                bool FontStrikeout = System.Convert.ToBoolean(dtFont.Rows[0]["FontStrikeout"]);
                bool FontUnderline = System.Convert.ToBoolean(dtFont.Rows[0]["FontUnderline"]);
                bool FontItalic = System.Convert.ToBoolean(dtFont.Rows[0]["FontItalic"]);

                RetourFont = CreateFont(dtFont.Rows[0]["FontName"].ToString(), System.Convert.ToSingle(dtFont.Rows[0]["FontSize"]), FontBold, FontUnderline, FontItalic, FontStrikeout);
            }
            return RetourFont;
        }
    }
}
