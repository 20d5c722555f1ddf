/*
 * Prints patient and practice documents from database rows with System.Drawing.Printing: a
 * patient's treatment list, an A6 prescription, an appointment card, a plain text report and three
 * overviews of invoiced amounts. Each public entry point copies its arguments and query results
 * into static fields, creates a new PrintDocument, attaches a BeginPrint and PrintPage handler
 * pair, and then prints directly, opens a preview, or shows a print dialog. All handlers share
 * that static state: data tables, fonts, StringFormat objects, row cursors such as regelPositie
 * and regelNummer, and running totals, so two print jobs running at once would overwrite each
 * other's data. BeginPrint resets the cursors its PrintPage handler resumes from. A PrintPage
 * handler that runs out of room stores the next row, sets HasMorePages and returns, and the next
 * page call continues from that row. PrintHeader and PrintFooter draw the heading and time stamp
 * shared by most layouts.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using ScriptaUtil;
using BeterSysDataLayer;

namespace BeterSysUtil
{
    public class Afdrukken
    {
        /// <summary>
        /// Drawn centred by PrintHeader. pdBehandelingen, PrintAlgemeen and the three overview
        /// entry points overwrite it, so it holds whichever practice name the most recent job set.
        /// </summary>
        static string VestigingNaam = "BeterSys";
        /// <summary>
        /// Index of the first dtPrescription row for the next pdp_PrintPage call; pdp_BeginPrint
        /// sets it to 0 and a page break sets it to the row that did not fit.
        /// </summary>
        static int newpage = 0;

        /// <summary>
        /// Set by AfdrukRecept for one prescription job and read by pdp_PrintPage and
        /// PrintHeaderPrescription while its pages render.
        /// </summary>
        static bool CopyWaterMark = false;
        static bool LandscapeMode = false;
        static bool ClientData = false;

        /// <summary>
        /// Heading text that PrintAlgemeen and the overview entry points store and their PrintPage
        /// handlers pass to PrintHeader on every page.
        /// </summary>
        static string kopRapport;
        static int vestiging;
        static int MySqlServer;
        /// <summary>
        /// Fonts shared by all layouts; they are created once for the class and never disposed
        /// here.
        /// </summary>
        static Font VerdanaKop = new Font("Verdana", 18);
        static Font VerdanaBody = new Font("Verdana", 10);

        static Font Verdana12 = new Font("Verdana", 12);
        static Font Verdana12i = new Font("Verdana", 12, FontStyle.Italic);
        /// <summary>
        /// Alignment objects shared by every handler: strC centres, strF right-aligns and strN
        /// left-aligns text at the given x. BeginPrint handlers and both header methods set their
        /// Alignment, so any change here affects all layouts.
        /// </summary>
        static StringFormat strC = new StringFormat();
        static StringFormat strF = new StringFormat();
        static StringFormat strN = new StringFormat();

        static string inhoudRapport;
        static string gebruiker;
        static string naamRapport;

        static int patient;
        /// <summary>
        /// Vertical drawing cursor in page units for the overview layouts; PrintHeader resets it to
        /// 80 at the top of every page.
        /// </summary>
        static int regelPositie;
        /// <summary>
        /// Index of the next dtOmzet row, kept across PrintPage calls so a new page resumes where
        /// the previous one stopped; each overview BeginPrint resets it to 0.
        /// </summary>
        static int regelNummer;

        /// <summary>
        /// Copies of the overview arguments; datumVanaf and datumTot feed the date filters of the
        /// invoice queries.
        /// </summary>
        static DateTime datumVanaf;
        static DateTime datumTot;
        static bool gedetailleerd;
        static bool splitsOmzetSpecialisme;

        /// <summary>
        /// ArtikelGroep number of the group whose subtotal is being collected in pdOmzet_PrintPage;
        /// 0 means no group has started yet.
        /// </summary>
        static int SpecialismeNummer;

        /// <summary>
        /// Rows of the current overview; each overview entry point replaces it before opening its
        /// preview.
        /// </summary>
        static DataTable dtOmzet;
        /// <summary>
        /// Rows of the treatment list, newest first; pdBehandelingen fills it and
        /// pdBehandeling_PrintPage reads it page by page.
        /// </summary>
        static DataTable dtBehandelingen = new DataTable();
        static DataTable dtPrescription = new DataTable();

        static DataTable dtPatient = new DataTable();
        /// <summary>
        /// Index of the first treatment row for the next page; pdBehandeling_BeginPrint resets it
        /// to 0.
        /// </summary>
        static int intBehandelRegel = 0;

        static string ArtsNaam;

        /// <summary>
        /// Running totals of the overviews. The A/B and VZ reports hold amounts in hundredths and
        /// divide by 100 when drawing; pdOmzet_PrintPage sums price times quantity as stored.
        /// </summary>
        static double OmzetTotaal;
        static double OmzetSpecialisme;
        static double OmzetHonorarium;
        static double OmzetHonorariumA;
        static double OmzetHonorariumB;
        static double OmzetBehandelaar;
        static double OmzetKosten;
        static double OmzetKostenA;
        static double OmzetKostenB;
        static double OmzetArts;
        /// <summary>
        /// ArtsNummer of the doctor block being printed in pdOmzet_PrintPage; the BeginPrint value
        /// -1 matches no row, so the first row always opens a block.
        /// </summary>
        static int ArtsNummerFactuur;

        /// <summary>
        /// DeclaratieCode of the previous row in the A/B report, used to spot the step from codes
        /// starting with "14" to codes starting with "15".
        /// </summary>
        static string DeclaratieCode;

        /// <summary>
        /// Vertical cursor for the treatment list; pdBehandeling_PrintPage sets it to 80 at the top
        /// of every page.
        /// </summary>
        static int behandely = 30;

        /// <summary>
        /// Prepares text for a single-quoted MySQL literal by doubling backslashes and single
        /// quotes, with null turned into an empty string. Example: O'Neil becomes O''Neil and a\b
        /// becomes a\\b. Backslashes are replaced first so the quote handling does not double the
        /// backslashes it adds.
        /// </summary>
        private static string SqlTekst(string waarde)
        {
            if (waarde == null) return "";
            return waarde.Replace("\\", "\\\\").Replace("'", "''");
        }

        /// <summary>
        /// Looks up the ComputerInstellingen row whose Omschrijving is WelkePrinter for this
        /// machine and returns its printer name, preferring the decrypted sWaardeEncrypted value
        /// when that column is not empty over the plain sWaarde. LandscapeRotation receives the
        /// row's nWaarde, with "0" when empty. Without a matching row the result is "" and
        /// LandscapeRotation is "0".
        /// </summary>
        public static string PrinterNaam(int Vestiging, string WelkePrinter, ref string LandscapeRotation)
        {
            string strComputer = System.Environment.MachineName;


            DataTable dtComputerinstellingen = DataTabellen.dtAlgemeen("Select * from BS" + ScriptaUtil.Program.VestigingString + "ComputerInstellingen where Omschrijving = '" + SqlTekst(WelkePrinter) + "' and Computer = '" + SqlTekst(strComputer) + "'");

            // Set before the lookup so the caller gets "0" even when no row matches.
            LandscapeRotation = "0";

            if (dtComputerinstellingen.Rows.Count > 0)
            {
                LandscapeRotation = dtComputerinstellingen.Rows[0]["nWaarde"].ToString();
                if (LandscapeRotation == "") LandscapeRotation = "0";
                string PrinterName = dtComputerinstellingen.Rows[0]["sWaarde"].ToString();
                string PrinterNameDecripted = "";
                // A failure while reading or decrypting the encrypted column is swallowed, and the
                // plain sWaarde value is returned instead.
                try
                {
                    PrinterNameDecripted = dtComputerinstellingen.Rows[0]["sWaardeEncrypted"].ToString();
                    if (PrinterNameDecripted.Length > 0)
                    {
                        PrinterName = ScriptaUtil.Encryptie.Decrypt(PrinterNameDecripted, true, Program.ScriptaCode);
                    }
                }
                catch
                {

                }
                return PrinterName;
            }
            else
            {
                return "";
            }



        }

        /// <summary>
        /// Prints the patient's treatment rows dated between DatumVanaf and DatumTM inclusive that
        /// are flagged Afdrukken, straight to the default printer. Being async void, it returns to
        /// the caller at the first await and the caller cannot observe its exceptions. The flags
        /// filter on the first character of SpecialismeCode: without NietVerzekerdeZorg only codes
        /// starting with 0 remain, and without VerzekerdeZorg only codes starting with 1. If both
        /// are false the two conditions exclude each other, no row matches and the "no rows"
        /// message appears.
        /// </summary>
        public async static void pdBehandelingen(int Vestiging, int PatientNummer, DateTime DatumVanaf, DateTime DatumTM, bool VerzekerdeZorg, bool NietVerzekerdeZorg)
        {
            PrintDocument pdBehandeling = new PrintDocument();
            pdBehandeling.BeginPrint += new PrintEventHandler(pdBehandeling_BeginPrint);
            pdBehandeling.PrintPage += new PrintPageEventHandler(pdBehandeling_PrintPage);
            patient = PatientNummer;
            vestiging = Vestiging;


            string sSqlBehandeling = "Select * from BS" + ScriptaUtil.Program.VestigingString + "Behandelingen as Behandelingen where PatientNummer = " + PatientNummer.ToString() + " and BehandelingDatum >= " + ScriptaMySql.MaakMySqlDatum(DatumVanaf) + " and BehandelingDatum <= " + ScriptaMySql.MaakMySqlDatum(DatumTM) + " and Afdrukken = true";
            if (!NietVerzekerdeZorg)
            {
                sSqlBehandeling += " and Behandelingen.SpecialismeCode like '0%'";
            }
            if (!VerzekerdeZorg)
            {
                sSqlBehandeling += " and Behandelingen.SpecialismeCode like '1%'";
            }
            // Newest treatment first, so the printout starts with the most recent date.
            sSqlBehandeling += " order by BehandelingDatum DESC;";

            dtBehandelingen = DataTabellen.dtAlgemeen(sSqlBehandeling);
            // Stops before the patient lookup and before any PrintDocument work when there is
            // nothing to print.
            if (dtBehandelingen.Rows.Count == 0)
            {
                MessageBox.Show("Geen af te drukken regels gevonden");
                return;
            }

            dtPatient = await DataTabellen.dtAlgemeenAsync("Select * from BS" + ScriptaUtil.Program.VestigingString + "Patient where PatientNummer = " + PatientNummer.ToString());

            // The practice name comes from the first row of Program.dtVestiging, not from the
            // Vestiging argument.
            VestigingNaam = Program.dtVestiging.Rows[0]["VestigingNaam"].ToString();
            pdBehandeling.Print();
        }

        /// <summary>
        /// Resets the treatment row cursor so every print of this document, including a reprint,
        /// starts at the first row.
        /// </summary>
        private static void pdBehandeling_BeginPrint(object sender, PrintEventArgs e)
        {
            strF.Alignment = StringAlignment.Far;
            strC.Alignment = StringAlignment.Center;
            strN.Alignment = StringAlignment.Near;
            intBehandelRegel = 0;
        }

        /// <summary>
        /// Each page repeats the header, time stamp and patient line, then draws rows from
        /// intBehandelRegel on: the date at x 20 and the remark wrapped in a 600-wide box at x 120,
        /// whose height comes from MeasureString. After each row the cursor moves down by that
        /// height plus 3. Example: a remark measured at 32 high starting at 80 moves the cursor to
        /// 115. Once the cursor passes 1000 the next row index is saved and another page is
        /// requested; the row that crossed the limit has already been drawn.
        /// </summary>
        private static void pdBehandeling_PrintPage(object sender, PrintPageEventArgs e)
        {
            PrintHeader("Behandelingen", e);
            PrintFooter(e);
            // The patient number is read from the first treatment row; all rows share it because
            // the query filters on one PatientNummer.
            e.Graphics.DrawString("PatientNummer: " + dtBehandelingen.Rows[0]["PatientNummer"].ToString(), VerdanaBody, Brushes.Black, 20, 60);
            e.Graphics.DrawString(dtPatient.Rows[0]["PatientNaam"].ToString(), VerdanaBody, Brushes.Black, 200, 60);
            // With strF the birth date ends at 100 units left of the right page edge.
            e.Graphics.DrawString(Convert.ToDateTime(dtPatient.Rows[0]["PatientGeboorteDatum"]).ToShortDateString(), VerdanaBody, Brushes.Black, e.PageBounds.Width - 100, 60, strF);

            Rectangle drBehandeling;
            behandely = 80;
            for (int intBehandeling = intBehandelRegel; intBehandeling < dtBehandelingen.Rows.Count; intBehandeling++)
            {
                intBehandelRegel = intBehandeling;
                string strBehandelDatum = Convert.ToDateTime(dtBehandelingen.Rows[intBehandeling]["BehandelingDatum"]).ToShortDateString();
                e.Graphics.DrawString(strBehandelDatum, VerdanaBody, Brushes.Black, 20, behandely);
                SizeF siR = e.Graphics.MeasureString(dtBehandelingen.Rows[intBehandeling]["BehandelingOpmerking"].ToString(), VerdanaBody, 600);
                drBehandeling = new Rectangle(120, behandely, 600, (int)siR.Height);
                e.Graphics.DrawString(dtBehandelingen.Rows[intBehandeling]["BehandelingOpmerking"].ToString(), VerdanaBody, Brushes.Black, drBehandeling);
                behandely += (int)siR.Height;
                behandely += 3;
                if ((behandely) > 1000)
                {
                    // Saving the next index means the row just drawn is not repeated at the top of
                    // the following page.
                    intBehandelRegel = intBehandeling + 1;
                    e.HasMorePages = true;
                    return;
                }

            }
        }

        /// <summary>
        /// Prints one prescription on A6 paper. The paper is 560 by 397 hundredths of an inch in
        /// landscape mode and 397 by 560 otherwise, and the Landscape property itself is not set.
        /// It loads the patient and the prescription rows joined to medicine and application names,
        /// chooses the printer stored as Printer2 for this user and machine, and then previews or
        /// prints. A missing printer setting or a prescription without joined rows shows a message
        /// and prints nothing. The MySqlServer parameter hides the static field and is not stored.
        /// </summary>
        public static void AfdrukRecept(int Vestiging, int Patientnummer, int PrescriptionNummer, int MySqlServer, bool pbEerstNaarScherm, string Gebruiker, bool Copy, bool showLandscapeMode, bool showClientData)
        {
            vestiging = Vestiging;
            CopyWaterMark = Copy;
            LandscapeMode = showLandscapeMode;
            ClientData = showClientData;

            PrintDocument pdp = new PrintDocument();

            pdp.BeginPrint += new PrintEventHandler(pdp_BeginPrint);
            pdp.PrintPage += new PrintPageEventHandler(pdp_PrintPage);

            if (LandscapeMode)
            {
                // Swapping the width and height gives the landscape shape; the watermark in
                // pdp_PrintPage reads PageSettings.Landscape, which is separate from this size.
                pdp.DefaultPageSettings.PaperSize = new PaperSize("PaperA6", 560, 397);
            }
            else
            {
                pdp.DefaultPageSettings.PaperSize = new PaperSize("PaperA6", 397, 560);
            }
 


            string strSqlPatient =
                "BS" + ScriptaUtil.Program.VestigingString + "Patient";
            dtPatient = DataTabellen.dtAlgemeen("Select * from " + strSqlPatient + " where PatientNummer = '" + Patientnummer.ToString() + "'");

            string strSqlPatientPrescriptions =
            "BS" + ScriptaUtil.Program.VestigingString + "PatientPrescriptions";
            string strSqlMedicine =
                "BS" + ScriptaUtil.Program.VestigingString + "Medicine";
            string strSqlApplication =
                "BS" + ScriptaUtil.Program.VestigingString + "Application";

            // The join keeps only prescription rows whose MedicineNumber and ApplicationNumber
            // exist in the medicine and application tables, so a row missing either match is not
            // printed.
            dtPrescription = DataTabellen.dtAlgemeen("Select " + strSqlPatientPrescriptions + ".*," + strSqlMedicine + ".MedicineName," + strSqlApplication + ".ApplicationText from " + strSqlPatientPrescriptions + "," + strSqlMedicine + "," + strSqlApplication + " where " + strSqlPatientPrescriptions + ".MedicineNumber=" + strSqlMedicine + ".MedicineNumber and " + strSqlPatientPrescriptions + ".ApplicationNumber=" + strSqlApplication + ".ApplicationNumber and PatientPrescriptionNumber = '" + PrescriptionNummer.ToString() + "'");


            if (dtPrescription.Rows.Count > 0)
            {
                // The printer setting is tied to both the logged-in user and this machine, so the
                // same user can have different prescription printers on different computers.
                DataTable dtComputerinstellingen = DataTabellen.dtAlgemeen("Select * from BS" + ScriptaUtil.Program.VestigingString + "ComputerInstellingen where Gebruiker = '" + SqlTekst(Gebruiker) + "' and Computer = '" + SqlTekst(System.Environment.MachineName) + "' and Omschrijving = 'Printer2';");
                if (dtComputerinstellingen.Rows.Count > 0)
                {
                    pdp.PrinterSettings.PrinterName = dtComputerinstellingen.Rows[0]["sWaarde"].ToString();
                }
                else
                {
                    // Returning here leaves the PrintDocument unused; the user has to configure
                    // the printer and start again.
                    ScriptaMessageBoxNew.Show("Recept printer is niet ingesteld. Ga naar Instellingen / Computer voor ingesteld printer.", "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
                    return;
                }



                // The preview renders through the same BeginPrint and PrintPage handlers; printing
                // from the preview window runs them again from the first row.
                if (pbEerstNaarScherm)
                {
                    PrintPreviewDialog ppd = new PrintPreviewDialog
                    {
                        Document = pdp,
                        WindowState = FormWindowState.Maximized
                    };
                    ppd.ShowDialog();
                }
                else
                {
                    try
                    {
                        pdp.Print();
                    }
                    catch (Exception er)
                    {
                        // Only an exception whose text contains this phrase gets a message; any
                        // other print exception ends the method without one.
                        if (er.ToString().Contains("Settings to access printer"))
                        {
                            ScriptaMessageBoxNew.Show("Go naar Instellingen / computer voor installeren printer en probeer het opnieuw.", "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
                        }
                    }
                }
            }
            else
            {
                ScriptaMessageBoxNew.Show("Opslaan recept en probeer", "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
            }
        }

        /// <summary>
        /// Resets the prescription row cursor so previews and reprints start at the first row.
        /// </summary>
        private static void pdp_BeginPrint(object sender, PrintEventArgs e)
        {
            strF.Alignment = StringAlignment.Far;
            strC.Alignment = StringAlignment.Center;
            strN.Alignment = StringAlignment.Near;
            newpage = 0;
        }

        /// <summary>
        /// Each page draws the prescription header, time stamp and the patient's number, name and
        /// birth date at fixed heights 60, 80 and 100, then lays out prescription rows from y 150.
        /// Each row measures four texts at maximum widths 100, 350, 100 and 340. Portrait stacks
        /// them; landscape puts medicine name and note side by side, then application text and note
        /// side by side. Example in portrait: heights 16, 32, 16 and 16 move y from 150 to 230, and
        /// the 15 gap after drawing brings the next row to 245.
        /// </summary>
        private static void pdp_PrintPage(object sender, PrintPageEventArgs e)
        {
            PrintHeaderPrescription("Patient Recept", e);
            PrintFooter(e);

            e.Graphics.DrawString("PatientSofiNummer: ", VerdanaBody, Brushes.Black, 20, 60);
            e.Graphics.DrawString(dtPatient.Rows[0]["PatientSofi"].ToString(), Verdana12, Brushes.Black, 185, 60);
            e.Graphics.DrawString("PatientNaam: ", VerdanaBody, Brushes.Black, 20, 80);
            e.Graphics.DrawString(dtPatient.Rows[0]["PatientNaam"].ToString(), Verdana12, Brushes.Black, 185, 80);
            e.Graphics.DrawString("PatientGeboorteDatum: ", VerdanaBody, Brushes.Black, 20, 100);
            e.Graphics.DrawString(Convert.ToDateTime(dtPatient.Rows[0]["PatientGeboorteDatum"]).ToShortDateString(), Verdana12, Brushes.Black, 200, 100);

            int y = 150;
            int X = 20;
            for (int intPrescription = newpage; intPrescription < dtPrescription.Rows.Count; intPrescription++)
            {

                SizeF s1 = e.Graphics.MeasureString(dtPrescription.Rows[intPrescription]["MedicineName"].ToString(), VerdanaBody, 100);
                SizeF s2 = e.Graphics.MeasureString(dtPrescription.Rows[intPrescription]["MedicineNote"].ToString(), VerdanaBody, 350);
                SizeF s3 = e.Graphics.MeasureString(dtPrescription.Rows[intPrescription]["ApplicationText"].ToString(), VerdanaBody, 100);
                SizeF s4 = e.Graphics.MeasureString(dtPrescription.Rows[intPrescription]["ApplicationNote"].ToString(), VerdanaBody, 340);

                int heightMedicineName = (int)s1.Height;
                int heightMedicineNote = (int)s2.Height;
                int heightApplicationText = (int)s3.Height;
                int heightApplicationNote = (int)s4.Height;
                int widthMedicineName = (int)s1.Width;
                int widthMedicineNote = (int)s2.Width;
                int widthApplicationText = (int)s3.Width;
                int widthApplicationNote = (int)s4.Width;


                Rectangle drMedicineName;
                Rectangle drMedicineNote;
                Rectangle drApplicationText;
                Rectangle drApplicationNote;


                // In landscape each pair shares a line whose height is the taller of the two, and
                // X returns to 20 before the next pair, giving 25 units between the texts and 15
                // spare width in each box.
                if (LandscapeMode)
                {
                    drMedicineName = new Rectangle(X, y, widthMedicineName + 15, heightMedicineName);
                    X += widthMedicineName + 25;
                    drMedicineNote = new Rectangle(X, y, widthMedicineNote + 15, heightMedicineNote);
                    X = 20;
                    y += Math.Max(heightMedicineName, heightMedicineNote);
                    drApplicationText = new Rectangle(X, y, widthApplicationText + 15, heightApplicationText);
                    X += widthApplicationText + 25;
                    drApplicationNote = new Rectangle(X, y, widthApplicationNote + 15, heightApplicationNote);
                    X = 20;
                    y += Math.Max(heightApplicationText, heightApplicationNote);
                }
                else
                {
                    drMedicineName = new Rectangle(20, y, widthMedicineName, heightMedicineName);
                    y += heightMedicineName;
                    drMedicineNote = new Rectangle(20, y, widthMedicineNote, heightMedicineNote);
                    y += heightMedicineNote;
                    drApplicationText = new Rectangle(20, y, widthApplicationText, heightApplicationText);
                    y += heightApplicationText;
                    drApplicationNote = new Rectangle(20, y, widthApplicationNote, heightApplicationNote);
                    y += heightApplicationNote;
                }

                // The check comes after layout but before drawing, so a row that would cross 20
                // units above the page bottom is not drawn here; newpage points at it and it
                // becomes the first row of the next page.
                if (y > e.PageBounds.Height - 20)
                {

                    // The watermark is drawn before leaving the page because the watermark block
                    // after the loop only runs on the page where all rows fit.
                    if( CopyWaterMark == true)
                    {
                        Graphics g = e.Graphics;
                        // Moves the origin to (165, 180) and rotates 30 degrees for landscape page
                        // settings or 60 otherwise, so the text drawn at (0, 0) runs diagonally
                        // from that point. Alpha 64 out of 255 makes it a light grey over the
                        // text.
                        g.TranslateTransform(165, 180);

                        if (e.PageSettings.Landscape == true)
                        {
                            g.RotateTransform(30);

                        } else
                        {
                            g.RotateTransform(60);
                        }

                        g.DrawString("Kopie", new Font("Verdana", 45 , FontStyle.Bold), new SolidBrush(Color.FromArgb(64, Color.Black)), 0, 0);


                    }


                    e.HasMorePages = true;
                    newpage = intPrescription;
                    y = 150;
                    return;
                }
                e.Graphics.DrawString(dtPrescription.Rows[intPrescription]["MedicineName"].ToString(), VerdanaBody, Brushes.Black, drMedicineName);
                e.Graphics.DrawString(dtPrescription.Rows[intPrescription]["MedicineNote"].ToString(), VerdanaBody, Brushes.Black, drMedicineNote);
                e.Graphics.DrawString(dtPrescription.Rows[intPrescription]["ApplicationText"].ToString(), VerdanaBody, Brushes.Black, drApplicationText);
                e.Graphics.DrawString(dtPrescription.Rows[intPrescription]["ApplicationNote"].ToString(), VerdanaBody, Brushes.Black, drApplicationNote);
                // Leaves 15 units between prescription rows.
                y += 15;
            }

            // Last page: the watermark is drawn over the rows already on it.
            if (CopyWaterMark == true)
            {
                Graphics g = e.Graphics;
                g.TranslateTransform(165, 180);


                if (e.PageSettings.Landscape == true)
                {
                    g.RotateTransform(30);

                } else
                {
                    g.RotateTransform(60);
                }
                g.DrawString("Kopie", new Font("Verdana", 45, FontStyle.Bold), new SolidBrush(Color.FromArgb(64, Color.Black)), 0, 0);
            }



        }

        /// <summary>
        /// Returns the VestigingNaam of the practice row for this number, or "BeterSys" when no row
        /// exists. This table name has no VestigingString prefix, unlike the per-practice tables.
        /// </summary>
        private static string NaamVestiging(int Vestiging)
        {
            DataTable dtNaam = DataTabellen.dtAlgemeen("Select * from BSccVestigingen where VestigingNummer = " + Vestiging.ToString() + ";");

            if (dtNaam.Rows.Count > 0)
            {
                return dtNaam.Rows[0]["VestigingNaam"].ToString();
            }
            else
            {
                return "BeterSys";
            }
        }

        /// <summary>
        /// Fire-and-forget form for callers without an appointment: AfspraakNummer 0 leaves the
        /// first appointment row of the card empty.
        /// </summary>
        public static async void AfsprakenKaart(int Vestiging, int PatientNummer)
        {
            await AfsprakenKaart(Vestiging, PatientNummer, 0);
        }

        static int AfsprNummer = 0;
        static DataTable dtAdresAfspraak;
        /// <summary>
        /// Prints one appointment card straight to the default printer. The patient, appointment
        /// and practice numbers go into static fields for pdAfspraak_PrintPage, and the patient's
        /// current address is fetched before printing because the page handler cannot await.
        /// </summary>
        public static async Task AfsprakenKaart(int Vestiging, int PatientNummer, int AfspraakNummer)
        {

            // Makes the rest of the method run as a continuation, so the task goes back to the
            // caller before any printing work starts.
            await Task.Delay(1);

            PrintDocument pd = new PrintDocument();
            pd.BeginPrint += new PrintEventHandler(pdAfspraak_BeginPrint);
            pd.PrintPage += new PrintPageEventHandler(pdAfspraak_PrintPage);

            patient = PatientNummer;
            AfsprNummer = AfspraakNummer;
            vestiging = Vestiging;
            // The address valid today is fetched once per job; every page render reads this table.
            dtAdresAfspraak = await DataTabellen.dtAdresActueel(DateTime.Today, PatientNummer);

            pd.Print();
        }

        /// <summary>
        /// Draws a single-page card with no page breaks. The left part (x 20 to 380) holds the
        /// patient name, address, numbers, GP, pharmacy and the practice details under a line at y
        /// 230. The right part (x 380 to 750) is a table of 25 rows, each 20 high, from y 40 to 540
        /// with column lines at 480 and 580. Here intRegelHoogte is the right edge x 750, not a row
        /// height.
        /// </summary>
        private static void pdAfspraak_PrintPage(object sender, PrintPageEventArgs e)
        {
            int intRegelHoogte = 750;
            int PraktijkDeelX = 380;

            e.Graphics.DrawString(Program.dtVestiging.Rows[0]["VestigingNaam"].ToString(), VerdanaKop, Brushes.Black, 20, 10);

            // Right-aligned so the title ends at the card's right edge, x 750.
            e.Graphics.DrawString("Afsprakenkaart ", VerdanaKop, Brushes.Black, intRegelHoogte, 10, strF);

            int BovensteLijnY = 40;
            // Bottom of the table and of the left frame: 40 + 500 = 540, which matches 25 rows of
            // 20.
            int OnderstelijnYTabel = 500 + BovensteLijnY;

            e.Graphics.DrawLine(Pens.Black, new Point(20, BovensteLijnY), new Point(intRegelHoogte, BovensteLijnY));
            e.Graphics.DrawLine(Pens.Black, new Point(20, 230), new Point(PraktijkDeelX, 230));
            e.Graphics.DrawLine(Pens.Black, new Point(20, OnderstelijnYTabel), new Point(PraktijkDeelX, OnderstelijnYTabel));

            // Draws the line under each table row at y 60, 80, ..., 540; only during the first
            // iteration, and only when an appointment number was given, is that appointment
            // written into the first row.
            for (int kolombovenonder = 0; kolombovenonder < 25; kolombovenonder++)
            {
                e.Graphics.DrawLine(Pens.Black, new Point(PraktijkDeelX, (kolombovenonder + 1) * 20 + BovensteLijnY), new Point(intRegelHoogte, (kolombovenonder + 1) * 20 + BovensteLijnY));

                if (kolombovenonder == 0)
                {
                    if (AfsprNummer > 0)
                    {
                        DataTable dtAfspraak = DataTabellen.dtAlgemeen("Select * from BS" + ScriptaUtil.Program.VestigingString + "Afspraken where AfspraakNummer = " + AfsprNummer.ToString() + ";");
                        if (dtAfspraak.Rows.Count > 0)
                        {
                            // The date ends at 475 and the time at 575, just left of the column
                            // lines at 480 and 580; the remark starts at 590.
                            e.Graphics.DrawString(Convert.ToDateTime(dtAfspraak.Rows[0]["AfsprDatum"]).ToShortDateString(), VerdanaBody, Brushes.Black, PraktijkDeelX + 95, BovensteLijnY + 20, strF);
                            e.Graphics.DrawString(dtAfspraak.Rows[0]["AfsprTijd"].ToString(), VerdanaBody, Brushes.Black, PraktijkDeelX + 195, BovensteLijnY + 20, strF);
                            string strOpmerking = dtAfspraak.Rows[0]["AfsprOpmerking"].ToString();
                            // Only the first 18 characters of the remark are printed, which keeps
                            // it within the last column (x 590 to 750).
                            if (strOpmerking.Length > 18) strOpmerking = strOpmerking.Substring(0, 18);
                            e.Graphics.DrawString(strOpmerking, VerdanaBody, Brushes.Black, PraktijkDeelX + 210, BovensteLijnY + 20, strN);
                        }
                    }
                }
            }

            e.Graphics.DrawLine(Pens.Black, new Point(20, BovensteLijnY), new Point(20, OnderstelijnYTabel));
            e.Graphics.DrawLine(Pens.Black, new Point(PraktijkDeelX + 0, BovensteLijnY), new Point(PraktijkDeelX + 0, OnderstelijnYTabel));
            e.Graphics.DrawLine(Pens.Black, new Point(PraktijkDeelX + 100, BovensteLijnY), new Point(PraktijkDeelX + 100, OnderstelijnYTabel));
            e.Graphics.DrawLine(Pens.Black, new Point(PraktijkDeelX + 200, BovensteLijnY), new Point(PraktijkDeelX + 200, OnderstelijnYTabel));
            e.Graphics.DrawLine(Pens.Black, new Point(intRegelHoogte, BovensteLijnY), new Point(intRegelHoogte, OnderstelijnYTabel));
            e.Graphics.DrawString("Datum", VerdanaBody, Brushes.Black, PraktijkDeelX + 95, BovensteLijnY + 5, strF);
            e.Graphics.DrawString("Tijdstip", VerdanaBody, Brushes.Black, PraktijkDeelX + 195, BovensteLijnY + 5, strF);
            e.Graphics.DrawString("Bijzonderheden", VerdanaBody, Brushes.Black, intRegelHoogte - 5, BovensteLijnY + 5, strF);

            // This local dtPatient hides the static field, so the treatment and prescription jobs'
            // patient data is left untouched. The query runs each time the page is rendered.
            DataTable dtPatient = DataTabellen.dtAlgemeen("Select * from BS" + ScriptaUtil.Program.VestigingString + "Patient where PatientNummer = " + patient.ToString() + ";");
            DataTable dtAdres = dtAdresAfspraak;

            if (dtPatient.Rows.Count > 0)
            {
                e.Graphics.DrawString(dtPatient.Rows[0]["PatientNaam"].ToString(), Verdana12i, Brushes.Black, 25, BovensteLijnY + 5);
                e.Graphics.DrawString(dtPatient.Rows[0]["PatientNummer"].ToString(), VerdanaBody, Brushes.Black, new Point(PraktijkDeelX - 10, BovensteLijnY + 30), strF);
                e.Graphics.DrawString(Convert.ToDateTime(dtPatient.Rows[0]["PatientGeboorteDatum"]).ToShortDateString(), VerdanaBody, Brushes.Black, PraktijkDeelX - 10, BovensteLijnY + 45, strF);
                e.Graphics.DrawString("Huisarts: ", VerdanaBody, Brushes.Black, 25, BovensteLijnY + 130);
                e.Graphics.DrawString(dtPatient.Rows[0]["PatientHuisartsText"].ToString() + " " + dtPatient.Rows[0]["PatientHuisartsPlaatsText"].ToString(), VerdanaBody, Brushes.Black, 100, BovensteLijnY + 130);
                e.Graphics.DrawString("Apotheek: ", VerdanaBody, Brushes.Black, 25, BovensteLijnY + 150);
                e.Graphics.DrawString(dtPatient.Rows[0]["PatientApotheekText"].ToString() + " " + dtPatient.Rows[0]["PatientApotheekPlaatsText"].ToString(), VerdanaBody, Brushes.Black, 100, BovensteLijnY + 150);
                e.Graphics.DrawString("ZKV : ", VerdanaBody, Brushes.Black, 25, BovensteLijnY + 170);
            }
            else
            {
                // A dash takes the place of the name when the patient number matches no row; the
                // lines for GP, pharmacy and ZKV are then left out.
                e.Graphics.DrawString("-", VerdanaBody, Brushes.Black, 25, BovensteLijnY + 5);

            }
            if (dtAdres.Rows.Count > 0)
            {
                DataRow dr = dtAdres.Rows[0];
                e.Graphics.DrawString(dr["PAdrStraat"].ToString() + " " + dr["PAdrHuisNummer"].ToString() + " " + dr["PAdrHuisnummerToevoeging"].ToString(), VerdanaBody, Brushes.Black, 25, BovensteLijnY + 30);
                e.Graphics.DrawString(dr["PAdrPostcode"].ToString() + " " + dr["PAdrPlaats"].ToString(), VerdanaBody, Brushes.Black, 25, BovensteLijnY + 45);
            }
            else
            {
                e.Graphics.DrawString("-", VerdanaBody, Brushes.Black, 25, BovensteLijnY + 25);
            }


            // Practice details go below the line at y 230. The opening-hours text wraps in a
            // 40-high box and the cancellation text in a 100-high box, both 370 wide, and text
            // beyond those boxes is clipped.
            DataTable dtPraktijk = DataTabellen.dtAlgemeen("Select * from BSccVestigingen where VestigingNummer = " + vestiging.ToString() + ";");
            if (dtPraktijk.Rows.Count > 0)
            {
                e.Graphics.DrawString(dtPraktijk.Rows[0]["VestAdres"].ToString(), VerdanaBody, Brushes.Black, 25, 260);
                e.Graphics.DrawString(dtPraktijk.Rows[0]["VestPostcode"].ToString() + " " + dtPraktijk.Rows[0]["VestPlaats"].ToString(), VerdanaBody, Brushes.Black, 25, 280);
                e.Graphics.DrawString("Tel: " + dtPraktijk.Rows[0]["VestTelefoon"].ToString(), VerdanaBody, Brushes.Black, 25, 300);
                e.Graphics.DrawString("Fax: " + dtPraktijk.Rows[0]["VestTelefax"].ToString(), VerdanaBody, Brushes.Black, 25, 320);
                e.Graphics.DrawString(dtPraktijk.Rows[0]["Domeinnaam"].ToString(), VerdanaBody, Brushes.Black, 25, 340);
                e.Graphics.DrawString(dtPraktijk.Rows[0]["VestEmail"].ToString(), VerdanaBody, Brushes.Black, 25, 360);

                Rectangle drTekst1 = new Rectangle(25, 380, PraktijkDeelX - 10, 40);
                e.Graphics.DrawString(dtPraktijk.Rows[0]["VestOpeningstijden"].ToString(), VerdanaBody, Brushes.Black, drTekst1);
                Rectangle drTekst2 = new Rectangle(25, 420, PraktijkDeelX - 10, 100);
                e.Graphics.DrawString(dtPraktijk.Rows[0]["VestAfmeldenAfspraken"].ToString(), VerdanaBody, Brushes.Black, drTekst2);

            }
        }

        private static void pdAfspraak_QueryPageSettings(object sender, QueryPageSettingsEventArgs e)
        {
        }

        /// <summary>
        /// Only strF is set here; the card also uses strN, which a new StringFormat already aligns
        /// Near, and the title line relies on strF being Far.
        /// </summary>
        private static void pdAfspraak_BeginPrint(object sender, PrintEventArgs e)
        {
            strF.Alignment = StringAlignment.Far;
        }


        /// <summary>
        /// Prints KopRapport as the heading and InhoudRapport as one block of text on a single
        /// portrait page to the default printer. The practice name is read from row 0 of the
        /// lookup, so a practice number with no row raises an exception there before anything
        /// prints.
        /// </summary>
        public static void PrintAlgemeen(string KopRapport, int Vestiging, string ConnectString, string InhoudRapport, string Gebruiker, string NaamRapport)
        {
            kopRapport = KopRapport;
            inhoudRapport = InhoudRapport;
            gebruiker = Gebruiker;
            naamRapport = NaamRapport;

            DataTable dt = DataTabellen.dtAlgemeen("Select * from BSccVestigingen where (((VestigingNummer) = " + Vestiging.ToString() + "));");


            VestigingNaam = dt.Rows[0]["VestigingNaam"].ToString();
            PrintDocument pd = new PrintDocument();

            pd.PrintPage += new PrintPageEventHandler(pd_PrintPage);
            pd.BeginPrint += new PrintEventHandler(pd_BeginPrint);
            pd.DefaultPageSettings.Landscape = false;

            pd.Print();
        }

        /// <summary>
        /// Nothing needs resetting here: the plain report has no row cursor or totals.
        /// </summary>
        private static void pd_BeginPrint(object sender, PrintEventArgs e)
        {
        }

        /// <summary>
        /// Builds the A/B overview for invoices dated from DatumVanaf to DatumTot inclusive that
        /// have a FactuurNummer, joined to their patients and opened in a preview. Rows are sorted
        /// by DeclaratieCode and then DBCNummer, so all codes starting with "14" come before those
        /// starting with "15". That order is what lets pdOmzetAB_PrintPage print the A subtotal
        /// once, at the step from 14 to 15.
        /// </summary>
        public static void PrintOmzetOverzichtAB(int Vestiging, bool Gedetailleerd, DateTime DatumVanaf, DateTime DatumTot)
        {
            if (Gedetailleerd)
            {
                kopRapport = "Verzekerde zorg gefactureerd A/B gedetailleerd van " + DatumVanaf.ToShortDateString() + " tot en met " + DatumTot.ToShortDateString();
            }
            else
            {
                kopRapport = "Verzekerde zorg gefactureerd A/B samengevat van " + DatumVanaf.ToShortDateString() + " tot en met " + DatumTot.ToShortDateString();
            }
            vestiging = Vestiging;
            VestigingNaam = NaamVestiging(Vestiging);
            OmzetTotaal = 0;
            PrintDocument pd = new PrintDocument();

            pd.PrintPage += new PrintPageEventHandler(pdOmzetAB_PrintPage);
            pd.BeginPrint += new PrintEventHandler(pdOmzetAB_BeginPrint);

            datumVanaf = DatumVanaf;
            datumTot = DatumTot;
            gedetailleerd = Gedetailleerd;

            string strSQlFacturen =
            "BS" + ScriptaUtil.Program.VestigingString + "PatientDBCFactuur";
            string strSQlPatient =
                "BS" + ScriptaUtil.Program.VestigingString + "Patient";

            dtOmzet = DataTabellen.dtAlgemeen("Select factuurtabel.*, patienttabel.* from " + strSQlFacturen + " as factuurtabel inner join " + strSQlPatient + " as patienttabel on factuurtabel.patientnummer = patienttabel.patientnummer where factuurtabel.FactuurDatum <= " + ScriptaMySql.MaakMySqlDatum(datumTot) + " and factuurtabel.FactuurDatum >= " + ScriptaMySql.MaakMySqlDatum(datumVanaf) + " and not isnull(factuurtabel.FactuurNummer) order by factuurtabel.DeclaratieCode, factuurtabel.DBCNummer;");

            PrintPreviewDialog ppd = new PrintPreviewDialog
            {
                Document = pd

            };
            ppd.ShowDialog();



        }

        /// <summary>
        /// Draws rows from regelNummer on: patient number, invoice date, invoice number, name, then
        /// the fee and cost amounts divided by 100 and right-aligned at 720 and 780. Both amounts
        /// are added to the overall totals and, by the first two characters of DeclaratieCode, to
        /// the A totals for "14" or to the B totals for anything else. When every row fits, the
        /// page ends with a line and the overall cost and fee totals.
        /// </summary>
        private static void pdOmzetAB_PrintPage(object sender, PrintPageEventArgs e)
        {
            int AfdrukX = 20;
            int AfdrukXmeerdetail = 280;
            int AfdrukDer = 190;
            int AfdrukDatum = 100;
            int AfdrukBsg = 720;
            int AfdrukBsgKost = 780;
            int intRegelHoogte = 15;
            PrintHeader(kopRapport, e);

            // A null table gets a message at the cursor that PrintHeader just set to 80, and the
            // page ends there.
            if (dtOmzet == null)
            {
                e.Graphics.DrawString("Geen gegevens aangetroffen", VerdanaBody, Brushes.Black, 20, regelPositie);
                return;
            }
            for (int i = regelNummer; i < dtOmzet.Rows.Count; i++)
            {

                e.Graphics.DrawString(dtOmzet.Rows[i]["PatientNummer"].ToString(), VerdanaBody, Brushes.Black, AfdrukX, regelPositie);
                e.Graphics.DrawString(Convert.ToDateTime(dtOmzet.Rows[i]["FactuurDatum"]).ToString("dd-MM-yyyy"), VerdanaBody, Brushes.Black, AfdrukDatum, regelPositie);
                e.Graphics.DrawString(dtOmzet.Rows[i]["FactuurNummer"].ToString(), VerdanaBody, Brushes.Black, AfdrukDer, regelPositie);
                e.Graphics.DrawString(dtOmzet.Rows[i]["PatientNaam"].ToString(), VerdanaBody, Brushes.Black, AfdrukXmeerdetail, regelPositie);
                double BsgHon = Convert.ToDouble(dtOmzet.Rows[i]["BedragHonorarium"]);
                double BsgKosten = Convert.ToDouble(dtOmzet.Rows[i]["BedragKosten"]);
                e.Graphics.DrawString((BsgHon / 100).ToString("N2"), VerdanaBody, Brushes.Black, AfdrukBsg, regelPositie, strF);
                OmzetHonorarium += BsgHon;
                e.Graphics.DrawString((BsgKosten / 100).ToString("n2"), VerdanaBody, Brushes.Black, AfdrukBsgKost, regelPositie, strF);
                OmzetKosten += BsgKosten;
                // The length check guards Substring(0, 2). A row with a code shorter than two
                // characters counts toward neither A nor B and takes the previous row's code
                // instead.
                if (dtOmzet.Rows[i]["DeclaratieCode"].ToString().Length > 1)
                {
                    if (dtOmzet.Rows[i]["DeclaratieCode"].ToString().Substring(0, 2) == "14")
                    {
                        OmzetHonorariumA += BsgHon;
                        OmzetKostenA += BsgKosten;
                    }
                    else
                    {
                        OmzetKostenB += BsgKosten;
                        OmzetHonorariumB += BsgHon;
                    }
                }
                else
                {
                    // The replacement is written into the DataTable itself, so the comparison and
                    // the DeclaratieCode update below see it, and so does a later render of the
                    // same table.
                    dtOmzet.Rows[i]["DeclaratieCode"] = DeclaratieCode;
                }


                regelPositie += intRegelHoogte;
                regelNummer++;
                // The check follows regelNummer++, so the row just drawn is not printed again.
                // Example: on a page 1169 high the page ends once the cursor passes 1069, and the
                // next page resumes at y 80 with the next row.
                if (regelPositie > (e.PageBounds.Height - 100))
                {
                    PrintFooter(e);
                    e.HasMorePages = true;
                    return;
                }
                // Fires once, when the previous code starts with "14" and the current one with
                // "15". Example: previous "141234" and current "151234" print the A cost and fee
                // subtotals below the current row, then leave a blank line.
                if (DeclaratieCode.Substring(0, 2) == "14" && dtOmzet.Rows[i]["DeclaratieCode"].ToString().Substring(0, 2) == "15")
                {
                    regelPositie += intRegelHoogte;
                    e.Graphics.DrawString("Totaal kosten A-Segment: ", VerdanaBody, Brushes.Black, AfdrukXmeerdetail, regelPositie, strN);
                    e.Graphics.DrawString((OmzetKostenA / 100).ToString("n2"), VerdanaBody, Brushes.Black, AfdrukBsgKost, regelPositie, strF);
                    regelPositie += intRegelHoogte;
                    e.Graphics.DrawString("Totaal honorarium A-Segment: ", VerdanaBody, Brushes.Black, AfdrukXmeerdetail, regelPositie, strN);
                    e.Graphics.DrawString((OmzetHonorariumA / 100).ToString("n2"), VerdanaBody, Brushes.Black, AfdrukBsg, regelPositie, strF);
                    regelPositie += intRegelHoogte * 2;

                }
                // The current row's code becomes the previous code for the next row.
                DeclaratieCode = dtOmzet.Rows[i]["DeclaratieCode"].ToString();

            }
            // Closing block on the last page: a rule from x 700 to 780, then the overall cost and
            // fee totals, both right-aligned at 780.
            e.Graphics.DrawLine(Pens.Black, new Point(700, regelPositie), new Point(AfdrukBsgKost, regelPositie));
            regelPositie += intRegelHoogte;
            e.Graphics.DrawString("Totaal kosten", VerdanaBody, Brushes.Black, 550, regelPositie);
            e.Graphics.DrawString((OmzetKosten / 100).ToString("N2"), VerdanaBody, Brushes.Black, AfdrukBsgKost, regelPositie, strF);
            regelPositie += intRegelHoogte;
            e.Graphics.DrawString("Totaal honorarium", VerdanaBody, Brushes.Black, 550, regelPositie);
            e.Graphics.DrawString((OmzetHonorarium / 100).ToString("N2"), VerdanaBody, Brushes.Black, AfdrukBsgKost, regelPositie, strF);
            regelPositie += intRegelHoogte;
            PrintFooter(e);

        }

        /// <summary>
        /// Resets the cursor and totals so a reprint from the preview does not add to the amounts
        /// of an earlier render. "000000" makes Substring(0, 2) valid on the first row and never
        /// equal to "14".
        /// </summary>
        private static void pdOmzetAB_BeginPrint(object sender, PrintEventArgs e)
        {
            regelNummer = 0;
            OmzetArts = 0;
            OmzetTotaal = 0;
            OmzetKosten = 0;
            OmzetHonorarium = 0;
            OmzetKostenA = 0;
            OmzetHonorariumA = 0;
            OmzetKostenB = 0;
            OmzetHonorariumB = 0;
            DeclaratieCode = "000000";

        }

        /// <summary>
        /// Builds the same kind of invoice overview as the A/B report, but without the
        /// FactuurNummer filter and without A/B subtotals. Rows are sorted by patient number and
        /// shown in a preview.
        /// </summary>
        public static void PrintOmzetOverzichtVZ(int Vestiging, bool Gedetailleerd, DateTime DatumVanaf, DateTime DatumTot)
        {
            if (Gedetailleerd)
            {
                kopRapport = "Verzekerde zorg gefactureerd gedetailleerd van " + DatumVanaf.ToShortDateString() + " tot en met " + DatumTot.ToShortDateString();
            }
            else
            {
                kopRapport = "Verzekerde zorg gefactureerd samengevat van " + DatumVanaf.ToShortDateString() + " tot en met " + DatumTot.ToShortDateString();
            }
            vestiging = Vestiging;
            VestigingNaam = NaamVestiging(Vestiging);
            OmzetTotaal = 0;
            PrintDocument pd = new PrintDocument();

            pd.PrintPage += new PrintPageEventHandler(pdOmzetVZ_PrintPage);
            pd.BeginPrint += new PrintEventHandler(pdOmzetVZ_BeginPrint);

            datumVanaf = DatumVanaf;
            datumTot = DatumTot;
            gedetailleerd = Gedetailleerd;


            string strSQlFacturen =
                "BS" + ScriptaUtil.Program.VestigingString + "PatientDBCFactuur";
            string strSQlPatient =
                "BS" + ScriptaUtil.Program.VestigingString + "Patient";


            dtOmzet = DataTabellen.dtAlgemeen("Select factuurtabel.*, patienttabel.* from " + strSQlFacturen + " as factuurtabel inner join " + strSQlPatient + " as patienttabel on factuurtabel.patientnummer = patienttabel.patientnummer where factuurtabel.FactuurDatum <= " + ScriptaMySql.MaakMySqlDatum(datumTot) + " and factuurtabel.FactuurDatum >= " + ScriptaMySql.MaakMySqlDatum(datumVanaf) + " order by factuurtabel.patientnummer;");

            PrintPreviewDialog ppd = new PrintPreviewDialog
            {
                Document = pd

            };
            ppd.ShowDialog();
        }

        /// <summary>
        /// Draws each invoice row with its fee and cost in hundredths divided by 100, keeps the two
        /// overall totals, and breaks pages when the cursor passes 100 units above the page bottom.
        /// The totals block is drawn only on the page where the last row fits.
        /// </summary>
        private static void pdOmzetVZ_PrintPage(object sender, PrintPageEventArgs e)
        {
            int AfdrukX = 20;
            int AfdrukXmeerdetail = 280;
            int AfdrukDer = 190;
            int AfdrukDatum = 100;
            int AfdrukBsg = 720;
            int AfdrukBsgKost = 780;
            int intRegelHoogte = 15;
            PrintHeader(kopRapport, e);

            if (dtOmzet == null)
            {
                e.Graphics.DrawString("Geen gegevens aangetroffen", VerdanaBody, Brushes.Black, 20, regelPositie);
                return;
            }
            for (int i = regelNummer; i < dtOmzet.Rows.Count; i++)
            {

                e.Graphics.DrawString(dtOmzet.Rows[i]["PatientNummer"].ToString(), VerdanaBody, Brushes.Black, AfdrukX, regelPositie);
                e.Graphics.DrawString(Convert.ToDateTime(dtOmzet.Rows[i]["FactuurDatum"]).ToString("dd-MM-yyyy"), VerdanaBody, Brushes.Black, AfdrukDatum, regelPositie);
                e.Graphics.DrawString(dtOmzet.Rows[i]["FactuurNummer"].ToString(), VerdanaBody, Brushes.Black, AfdrukDer, regelPositie);
                e.Graphics.DrawString(dtOmzet.Rows[i]["PatientNaam"].ToString(), VerdanaBody, Brushes.Black, AfdrukXmeerdetail, regelPositie);
                double BsgHon = Convert.ToDouble(dtOmzet.Rows[i]["BedragHonorarium"]);
                double BsgKosten = Convert.ToDouble(dtOmzet.Rows[i]["BedragKosten"]);
                e.Graphics.DrawString((BsgHon / 100).ToString("N2"), VerdanaBody, Brushes.Black, AfdrukBsg, regelPositie, strF);
                OmzetHonorarium += BsgHon;
                e.Graphics.DrawString((BsgKosten / 100).ToString("n2"), VerdanaBody, Brushes.Black, AfdrukBsgKost, regelPositie, strF);
                OmzetKosten += BsgKosten;

                regelPositie += intRegelHoogte;
                regelNummer++;
                if (regelPositie > (e.PageBounds.Height - 100))
                {
                    PrintFooter(e);
                    e.HasMorePages = true;
                    return;
                }
            }
            e.Graphics.DrawLine(Pens.Black, new Point(700, regelPositie), new Point(AfdrukBsgKost, regelPositie));
            regelPositie += intRegelHoogte;
            e.Graphics.DrawString("Totaal kosten", VerdanaBody, Brushes.Black, 550, regelPositie);
            e.Graphics.DrawString((OmzetKosten / 100).ToString("N2"), VerdanaBody, Brushes.Black, AfdrukBsgKost, regelPositie, strF);
            regelPositie += intRegelHoogte;
            e.Graphics.DrawString("Totaal honorarium", VerdanaBody, Brushes.Black, 550, regelPositie);
            e.Graphics.DrawString((OmzetHonorarium / 100).ToString("N2"), VerdanaBody, Brushes.Black, AfdrukBsgKost, regelPositie, strF);
            regelPositie += intRegelHoogte;
            PrintFooter(e);

        }

        /// <summary>
        /// Resets the cursor and both totals so every render of the preview starts from zero.
        /// </summary>
        private static void pdOmzetVZ_BeginPrint(object sender, PrintEventArgs e)
        {
            regelNummer = 0;
            OmzetArts = 0;
            OmzetTotaal = 0;
            OmzetKosten = 0;
            OmzetHonorarium = 0;

        }

        /// <summary>
        /// Builds the overview of invoice lines for non-VZ, non-test patients whose invoices are
        /// marked printed. Dates filter on PatientFactuurDatum, or with FactuurDatum false on
        /// PatientBehandelDatum, falling back to the invoice date when that is null. ArtsNummer -1
        /// selects all doctors; an unknown number is turned into -1, so that case also covers
        /// everyone and adds no name to the heading. SpecialismeUitsplitsen only changes the sort;
        /// SplitsOmzetSpecialisme turns on the group subtotals in the page handler, which appear
        /// whenever ArtikelGroep changes between consecutive rows.
        /// </summary>
        public static void PrintOmzetOverzicht(int Vestiging, bool Gedetailleerd, bool SpecialismeUitsplitsen, DateTime DatumVanaf, DateTime DatumTot, int ArtsNummer, int MySqlServerProcedure, bool SplitsOmzetSpecialisme, bool FactuurDatum)
        {
            MySqlServer = MySqlServerProcedure;

            if (ArtsNummer > -1)
            {
                DataTable dtArts = DataTabellen.dtAlgemeen("Select * from BS" + ScriptaUtil.Program.VestigingString + "Artsen where ArtsNummer = " + ArtsNummer.ToString() + ";");

                if (dtArts.Rows.Count > 0)
                {
                    ArtsNaam = dtArts.Rows[0]["ArtsRoepNaam"].ToString();
                }
                else
                {
                    ArtsNummer = -1;
                }
            }
            else
            {
                ArtsNaam = "";
            }
            string strFactuurDatum = "op factuurdatum";
            if (!FactuurDatum)
            {
                strFactuurDatum = "op behandeldatum";
            }
            if (Gedetailleerd)
            {
                kopRapport = "Omzetoverzicht gedetailleerd van " + DatumVanaf.ToShortDateString() + " tot en met " + DatumTot.ToShortDateString() + " " + strFactuurDatum;
            }
            else
            {
                kopRapport = "Omzetoverzicht samengevat van " + DatumVanaf.ToShortDateString() + " tot en met " + DatumTot.ToShortDateString() + " " + strFactuurDatum;
            }
            if (ArtsNummer > -1)
            {
                kopRapport = kopRapport + " " + ArtsNaam;
            }
            vestiging = Vestiging;
            VestigingNaam = NaamVestiging(Vestiging);
            OmzetTotaal = 0;
            OmzetArts = 0;
            PrintDocument pd = new PrintDocument();

            pd.PrintPage += new PrintPageEventHandler(pdOmzet_PrintPage);
            pd.BeginPrint += new PrintEventHandler(pdOmzet_BeginPrint);

            datumVanaf = DatumVanaf;
            datumTot = DatumTot;
            gedetailleerd = Gedetailleerd;
            splitsOmzetSpecialisme = SplitsOmzetSpecialisme;

            string vestigingString = Program.VestigingString;

            // The computed BehandelDatum column repeats the fallback used by the behandeldatum
            // filter, so each row shows the date it was selected on.
            string strSQl = "Select PatientFacturen.*, if(isnull(PatientBehandelDatum), PatientFactuurDatum, PatientBehandelDatum) as BehandelDatum "
                + ", PatientFactuurRegels.*, Patient.PatientNummer, Patient.PatientNaam, Artikelen.ArtikelGroep, ArtikelGroep.ArtikelGroep as ArtikelGroep1 from BS" + vestigingString + "PatientFacturen as PatientFacturen "
                + " INNER JOIN BS" + vestigingString + "Patient as Patient "
                + "ON PatientFacturen.PatientNummer = Patient.PatientNummer "
                + "INNER JOIN BS" + vestigingString + "PatientFactuurRegels as PatientFactuurRegels "
                + "ON PatientFacturen.PatientFactuurVolgnummer = PatientFactuurRegels.PatientFactuurVolgnummer "
                + "INNER JOIN BS" + vestigingString + "Artikelen as Artikelen "
                + "on PatientFactuurRegels.ArtikelVolgnummer = Artikelen.ArtikelVolgNummer "
                + " Inner join BS" + vestigingString + "ArtikelGroep as ArtikelGroep on Artikelen.ArtikelGroepVolgnummer = ArtikelGroep.ArtikelGroepVolgnummer ";
            if (FactuurDatum)
            {
                strSQl = strSQl + " where PatientFactuurDatum >= " + ScriptaMySql.MaakMySqlDatum(datumVanaf) + " and PatientFactuurDatum <= " + ScriptaMySql.MaakMySqlDatum(datumTot);

            }
            else
            {
                strSQl = strSQl + " where if(isnull(PatientBehandelDatum), PatientFactuurDatum, PatientBehandelDatum)  >= " + ScriptaMySql.MaakMySqlDatum(datumVanaf) + " and if(isnull(PatientBehandelDatum), PatientFactuurDatum, PatientBehandelDatum) <= " + ScriptaMySql.MaakMySqlDatum(datumTot);

            }
            strSQl = strSQl + " and PatientVerzekerdeZorg = false and TestPatient = false and PatientFactuurGeprint = true ";
            if (ArtsNummer > -1)
            {
                strSQl = strSQl + " and PatientFacturen.ArtsNummer = " + ArtsNummer.ToString();
            }

            if (SpecialismeUitsplitsen)
            {
                // Sorting by ArtikelGroep inside each doctor keeps each group together, so each
                // group subtotal covers one run of rows.
                strSQl += " order by ArtsNummer, Artikelen.ArtikelGroep,  PatientFactuurNummer;";
            }
            else
            {
                strSQl += " order by ArtsNummer, PatientFactuurNummer;";
            }


            dtOmzet = DataTabellen.dtAlgemeen(strSQl);

            PrintDialog printControl = new PrintDialog();
            printControl.Document = pd;
            // The chosen printer stays in pd.PrinterSettings; pages are only rendered in the
            // preview that follows, and cancelling the dialog skips the preview.
            if (printControl.ShowDialog() == DialogResult.OK)
            {
                PrintPreviewDialog ppd = new PrintPreviewDialog
                {
                    Document = pd,
                    WindowState = FormWindowState.Maximized
                };
                ppd.ShowDialog();
            }

        }

        /// <summary>
        /// ArtsNummerFactuur -1 forces a doctor heading on the first row, SpecialismeNummer 0 means
        /// no group has been seen yet, and the totals and row cursor restart for every render.
        /// </summary>
        private static void pdOmzet_BeginPrint(object sender, PrintEventArgs e)
        {
            regelNummer = 0;
            OmzetArts = 0;
            OmzetTotaal = 0;
            OmzetBehandelaar = 0;
            OmzetSpecialisme = 0;
            ArtsNummerFactuur = -1;
            SpecialismeNummer = 0;
        }

        /// <summary>
        /// For each row from regelNummer: close the previous group subtotal when ArtikelGroep
        /// changes, open a doctor block when ArtsNummer changes, print an invoice heading when
        /// PatientFactuurVolgnummer changes, then print the line itself. The line amount is
        /// ArtikelPrijs times ArtikelAantal, e.g. 12.50 × 2 = 25.00. It is added to the doctor,
        /// group and overall totals, and to OmzetArts when ArtsArtikel is "1". These amounts are
        /// not divided by 100.
        /// </summary>
        private static void pdOmzet_PrintPage(object sender, PrintPageEventArgs e)
        {
            int intRegelHoogte = 15;
            PrintHeader(kopRapport, e);
            // Local and 0 on every page, so the first row of a new page always repeats its invoice
            // heading.
            int PatientFactuurVolgnummer = 0;

            if (dtOmzet == null)
            {
                e.Graphics.DrawString("Geen gegevens aangetroffen", VerdanaBody, Brushes.Black, 20, regelPositie);
                return;
            }
            for (int i = regelNummer; i < dtOmzet.Rows.Count; i++)
            {
                if (SpecialismeNummer != 0 && splitsOmzetSpecialisme)
                {
                    if (SpecialismeNummer != Convert.ToInt32(dtOmzet.Rows[i]["ArtikelGroep"]))
                    {
                        // The label comes from row i - 1 because the subtotal belongs to the group
                        // that just ended. SpecialismeNummer is only non-zero after some row has
                        // been processed, so i is at least 1 here.
                        e.Graphics.DrawString(dtOmzet.Rows[i - 1]["ArtikelGroep"].ToString(), VerdanaBody, Brushes.Black, 60, regelPositie);
                        e.Graphics.DrawString(dtOmzet.Rows[i - 1]["ArtikelGroep1"].ToString(), VerdanaBody, Brushes.Black, 100, regelPositie);
                        e.Graphics.DrawString(OmzetSpecialisme.ToString("n2"), VerdanaBody, Brushes.Black, 620, regelPositie, strF);
                        OmzetSpecialisme = 0;
                        SpecialismeNummer = Convert.ToInt32(dtOmzet.Rows[i]["ArtikelGroep"]);
                        regelPositie += intRegelHoogte;
                    }
                }
                if (SpecialismeNummer == 0 && splitsOmzetSpecialisme)
                {
                    SpecialismeNummer = Convert.ToInt32(dtOmzet.Rows[i]["ArtikelGroep"]);
                }

                if (Convert.ToInt32(dtOmzet.Rows[i]["ArtsNummer"]) != ArtsNummerFactuur)
                {
                    // Prints the previous doctor's total before the new heading only when
                    // OmzetBehandelaar is above 0.1 or OmzetArts is below -0.1; on the first row
                    // both are 0, so no total appears.
                    if (OmzetBehandelaar > 0.1 || OmzetArts < (-0.1))
                    {
                        e.Graphics.DrawString(OmzetBehandelaar.ToString("n2"), VerdanaBody, Brushes.Black, 720, regelPositie, strF);
                        e.Graphics.DrawString("Omzet behandelaar", VerdanaBody, Brushes.Black, 400, regelPositie, strN);
                        regelPositie += intRegelHoogte;
                        OmzetBehandelaar = 0;
                    }
                    ArtsNummerFactuur = Convert.ToInt32(dtOmzet.Rows[i]["ArtsNummer"]);

                    // One query per doctor change while the page renders; without an Artsen row,
                    // no name or separator is drawn and the cursor does not move.
                    DataTable dtArts = DataTabellen.dtAlgemeen("Select * from BS" + ScriptaUtil.Program.VestigingString + "Artsen where ArtsNummer = " + ArtsNummerFactuur.ToString() + ";");

                    if (dtArts.Rows.Count > 0)
                    {
                        string ArtsNaam = dtArts.Rows[0]["ArtsRoepNaam"].ToString();
                        e.Graphics.DrawString(ArtsNaam, VerdanaBody, Brushes.Black, 20, regelPositie + intRegelHoogte);
                        e.Graphics.DrawString("-------------------------------------------------------------------", VerdanaBody, Brushes.Black, 20, regelPositie + intRegelHoogte * 2);
                        regelPositie += intRegelHoogte * 3;
                    }
                }

                if (PatientFactuurVolgnummer != Convert.ToInt32(dtOmzet.Rows[i]["PatientFactuurVolgnummer"]))
                {
                    // A new invoice starts only with at least 200 units left above the page
                    // bottom. regelNummer is not advanced, so row i is processed again first on
                    // the next page.
                    if (regelPositie > (e.PageBounds.Height - 200))
                    {
                        PrintFooter(e);
                        e.HasMorePages = true;
                        return;
                    }
                    PatientFactuurVolgnummer = Convert.ToInt32(dtOmzet.Rows[i]["PatientFactuurVolgnummer"]);
                    e.Graphics.DrawString(dtOmzet.Rows[i]["PatientFactuurNummer"].ToString(), VerdanaBody, Brushes.Black, 20, regelPositie);
                    // When the invoice date cannot be converted, for example a database null, the
                    // text "Geen factuurdatum" takes its place.
                    try
                    {
                        e.Graphics.DrawString(Convert.ToDateTime(dtOmzet.Rows[i]["PatientFactuurDatum"]).ToString("dd-MM-yyyy"), VerdanaBody, Brushes.Black, 100, regelPositie);
                    }
                    catch
                    {
                        e.Graphics.DrawString("Geen factuurdatum", VerdanaBody, Brushes.Black, 100, regelPositie);

                    }
                    e.Graphics.DrawString(dtOmzet.Rows[i]["ArtsNummer"].ToString(), VerdanaBody, Brushes.Black, 190, regelPositie);
                    e.Graphics.DrawString(dtOmzet.Rows[i]["PatientNaam"].ToString(), VerdanaBody, Brushes.Black, 240, regelPositie);
                    regelPositie += intRegelHoogte;
                }
                e.Graphics.DrawString(dtOmzet.Rows[i]["ArtikelOmschrijving"].ToString(), VerdanaBody, Brushes.Black, 40, regelPositie);
                double BsgAfrader = Convert.ToDouble(dtOmzet.Rows[i]["ArtikelPrijs"]) * Convert.ToDouble(dtOmzet.Rows[i]["ArtikelAantal"]);
                OmzetBehandelaar += BsgAfrader;
                OmzetSpecialisme += BsgAfrader;
                e.Graphics.DrawString(BsgAfrader.ToString("n2"), VerdanaBody, Brushes.Black, 680, regelPositie, strF);
                // Lines whose ArtsArtikel is "1" get an x at 760 and count toward the OmzetArts
                // total at the end.
                if (dtOmzet.Rows[i]["ArtsArtikel"].ToString() == "1")
                {
                    e.Graphics.DrawString("x", VerdanaBody, Brushes.Black, 760, regelPositie);
                    OmzetArts += BsgAfrader;
                }
                OmzetTotaal += BsgAfrader;

                regelPositie += intRegelHoogte;
                regelNummer++;
                // Line-level page break 100 units above the bottom, checked after regelNummer++ so
                // the drawn line is not repeated.
                if (regelPositie > (e.PageBounds.Height - 100))
                {
                    PrintFooter(e);
                    e.HasMorePages = true;
                    return;
                }

            }
            // The last group never meets a following group, so its subtotal is printed here from
            // the final row's labels.
            if (splitsOmzetSpecialisme && dtOmzet.Rows.Count > 0)
            {
                e.Graphics.DrawString(dtOmzet.Rows[dtOmzet.Rows.Count - 1]["ArtikelGroep"].ToString(), VerdanaBody, Brushes.Black, 60, regelPositie);
                e.Graphics.DrawString(dtOmzet.Rows[dtOmzet.Rows.Count - 1]["ArtikelGroep1"].ToString(), VerdanaBody, Brushes.Black, 100, regelPositie);
                e.Graphics.DrawString(OmzetSpecialisme.ToString("n2"), VerdanaBody, Brushes.Black, 620, regelPositie, strF);
                regelPositie += intRegelHoogte;
            }

            // The last doctor's total is printed unconditionally, unlike the threshold check used
            // between doctors.
            e.Graphics.DrawString(OmzetBehandelaar.ToString("n2"), VerdanaBody, Brushes.Black, 720, regelPositie, strF);
            OmzetBehandelaar = 0;
            regelPositie += intRegelHoogte * 2;
            e.Graphics.DrawLine(Pens.Black, new Point(700, regelPositie), new Point(780, regelPositie));
            regelPositie += intRegelHoogte;
            e.Graphics.DrawString("Totaal overzicht", VerdanaBody, Brushes.Black, 550, regelPositie);
            e.Graphics.DrawString(OmzetTotaal.ToString("N2"), VerdanaBody, Brushes.Black, 780, regelPositie, strF);
            regelPositie += intRegelHoogte;
            e.Graphics.DrawString("Omzet Arts", VerdanaBody, Brushes.Black, 550, regelPositie);
            e.Graphics.DrawString(OmzetArts.ToString("N2"), VerdanaBody, Brushes.Black, 780, regelPositie, strF);
            // The note goes at a fixed 80 units above the bottom, and only when the cursor is
            // still above that position.
            if (regelPositie < (e.PageBounds.Height - 80) && splitsOmzetSpecialisme)
            {
                e.Graphics.DrawString("De splitsing op basis van artikelgroep vindt plaats op de huidige indeling in artikelgroepen", VerdanaBody, Brushes.Black, 20, e.PageBounds.Height - 80);

            }
            PrintFooter(e);
        }

        /// <summary>
        /// Prints the current date and time 60 units above the page bottom; example: on a page 1169
        /// high it lands at y 1109.
        /// </summary>
        public static void PrintFooter(PrintPageEventArgs e)
        {
            e.Graphics.DrawString(DateTime.Now.ToString("dd-MM-yyyy HH:mm"), VerdanaBody, Brushes.Black, 20, e.PageBounds.Height - 60);
        }


        public static void PrintHeader(string RapportNaam, PrintPageEventArgs e)
        {
            Font Verdana12 = new Font("Verdana", 12);

            strC.Alignment = StringAlignment.Center;
            strN.Alignment = StringAlignment.Near;
            strF.Alignment = StringAlignment.Far;


            e.Graphics.DrawString(VestigingNaam, Verdana12, Brushes.Black, 400, 20, strC);
            e.Graphics.DrawString(RapportNaam, Verdana12, Brushes.Black, 400, 40, strC);



            e.Graphics.DrawLine(Pens.Black, new Point(20, 60), new Point(780, 60));

            regelPositie = 80;
        }

        /// <summary>
        /// Prescription heading sized for the A6 page. With ClientData, the practice name, address
        /// and phone are drawn in 7-point bold at y 10. The title is centred at 270 in landscape or
        /// 200 in portrait, with a rule ending at 540 or 380, inside the 560 or 397 page width.
        /// regelPositie is reset to 80 as in PrintHeader.
        /// </summary>
        public static void PrintHeaderPrescription(string RapportNaam, PrintPageEventArgs e)
        {
            Font Verdana12 = new Font("Verdana", 12);


            strC.Alignment = StringAlignment.Center;
            strN.Alignment = StringAlignment.Near;
            strF.Alignment = StringAlignment.Far;

            if (ClientData)
            {

                DataTable dtPraktijk = DataTabellen.dtAlgemeen("Select * from BSccVestigingen where VestigingNummer = " + vestiging.ToString() + ";");
                if (dtPraktijk.Rows.Count > 0)
                {
                    int difference = 0;
                    if (LandscapeMode == true)
                    {
                        difference = 50;
                    }
                    e.Graphics.DrawString(dtPraktijk.Rows[0]["VestigingNaam"].ToString(), new Font("Verdana", 7, FontStyle.Bold), Brushes.Black, 15, 10);
                    e.Graphics.DrawString(dtPraktijk.Rows[0]["VestAdres"].ToString(), new Font("Verdana", 7, FontStyle.Bold), Brushes.Black, 160 + difference, 10);
                    // The phone column moves 2.5 times as far as the address column: in landscape
                    // 310 + (50 × 5) / 2 = 435, in portrait 310.
                    e.Graphics.DrawString(dtPraktijk.Rows[0]["VestTelefoon"].ToString(), new Font("Verdana", 7, FontStyle.Bold), Brushes.Black, 310 + ((difference*5) / 2), 10);

                } 
            }

            if (LandscapeMode == true)
            {
                e.Graphics.DrawString(RapportNaam, Verdana12, Brushes.Black, 270, 40, strC);
                e.Graphics.DrawLine(Pens.Black, new Point(20, 60), new Point(540, 60));
            }
            else
            {
                e.Graphics.DrawString(RapportNaam, Verdana12, Brushes.Black, 200, 40, strC);

                e.Graphics.DrawLine(Pens.Black, new Point(20, 60), new Point(380, 60));
            }
            regelPositie = 80;
        }

        /// <summary>
        /// Draws the whole report text at (20, 80) with no wrapping box and no HasMorePages, so the
        /// plain report is always one page and text beyond the page edge is cut off.
        /// </summary>
        private static void pd_PrintPage(object sender, PrintPageEventArgs e)
        {
            PrintHeader(kopRapport, e);

            e.Graphics.DrawString(inhoudRapport, VerdanaBody, Brushes.Black, 20, 80, strN);
        }

    }
}
