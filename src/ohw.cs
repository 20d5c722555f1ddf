/*
 * Builds and prints a list of DBCs that count as work in progress on a reference date, with the
 * tariff that would be invoiced for each. BerekenOHW clears and re-marks the
 * GefactureerdOpPeildatum flag for DBCs whose newest invoice up to that date is positive, then
 * reloads the selection so those DBCs drop out. It fills the shared Regels table one row at a time
 * through VulFactuurRegelAsync, which calls ValidatieModule, ZoekGegevens, BepaalEindklasse,
 * FactuurClass.BerekenTarieven and BepaalPrijsDBC. A PrintDocument then pages through Regels with
 * its BeginPrint and PrintPage handlers. All of this state lives in static fields, so a second run
 * started before printing ends would overwrite the first run's rows and counters.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Threading.Tasks;
using System.Windows.Forms;
using ScriptaUtil;
using AxAcroPDFLib;
using FastReport;

namespace BeterSysUtil
{
    /// <summary>
    /// Static holder for the report: the print handlers take no parameters, so BerekenOHW hands
    /// data to them only through the static fields below.
    /// </summary>
    public static class ohw
    {
        /// <summary>
        /// verdana9 is the font for every string drawn by pdOHW_PrintPage.
        /// </summary>
        private static Font verdana9 = new Font("Verdana", 9);
        private static Font Verdana12 = new Font("Verdana", 12);
        private static Font Verdana12i = new Font("Verdana", 12, FontStyle.Italic);

        /// <summary>
        /// The alignments are set in pdOHW_BeginPrint, not here. With strF (Far) the X passed to
        /// DrawString is the right edge of the text, so the Tab values in PrintPage are right edges
        /// of the columns.
        /// </summary>
        private static StringFormat strC = new StringFormat();
        private static StringFormat strF = new StringFormat();
        private static StringFormat strN = new StringFormat();

        /// <summary>
        /// Copied from the BerekenOHW arguments and read while each page is drawn.
        /// </summary>
        private static string headertext;
        private static bool patientnaamafdrukken;
        /// <summary>
        /// Running totals of the printed amounts, in the same integer units as the row columns
        /// (printed divided by 100). They grow across pages, are reset in pdOHW_BeginPrint and are
        /// drawn once under the last row.
        /// </summary>
        private static int ohwhonorarium;
        private static int ohwkosten;

        /// <summary>
        /// Regels holds one row per non-test DBC. RegelNummer is the index of the next row to print
        /// and persists between PrintPage calls, so each page continues where the previous one
        /// stopped.
        /// </summary>
        private static DataTable Regels;
        private static int RegelNummer; // gebruikt bij afdrukken
        private static int PaginaNummer;

        /// <summary>
        /// Reference date, shown in the header of every page.
        /// </summary>
        private static DateTime datumtm;
        /// <summary>
        /// Selects DBCs of the current branch table that start strictly before DatumTM and after a
        /// fixed lower bound. Each must have no invoice dated on or before DatumTM (FactuurDatum
        /// later or null), must not be marked as not to be invoiced or as already invoiced on the
        /// reference date, must have a specialism code whose first character is '0', and must have
        /// non-empty care type, main diagnosis and treatment axis.
        /// </summary>
        private static string MaakSQL(int Vestiging, DateTime DatumTM, bool AfgeslotenDBC, bool NietAfgesloten)
        {
            string sqlSelect = "SELECT * FROM BS" + Program.VestigingString + "PatientDBC" +
                               " WHERE BeginDatum < " + ScriptaUtil.ScriptaMySql.MaakMySqlDatum (DatumTM) +
                               " and (BeginDatum > '2008-01-01') " +
                               " and (FactuurDatum > " + ScriptaUtil.ScriptaMySql.MaakMySqlDatum (DatumTM) + " or isnull(FactuurDatum)) " +
                               " and DBCNietFactureren = false " +
                               " and GefactureerdOpPeildatum = false" +
                               " and Substring(SpecialismeNummer,1,1) = '0' and ZorgtypeCode <> '' and HoofdDiagnoseCode <> '' and Behandelas <> '' ";

            // Patient order here decides the order of the printed rows.
            return sqlSelect + " order by PatientNummer";
        }


        /// <summary>
        /// Deze module bepaalt het onderhanden werk per PeilDatum, een overzicht van alle DBC&apos;s die onderhanden werk zijn aan het einde van het boekjaar. De prestaties zijn declarabel, de DBC&apos;s zijn nog niet in rekening gebracht.
        /// </summary>
        /// <param name="Vestiging">Het vestigingsnummer</param>
        /// <param name="DatumTM">De peildatum.</param>
        /// <param name="AfgeslotenDBC">Je kunt afgesloten DBC&apos;s uitsluiten, typisch is de finance afdeling die preliminaire nacalc doet op boekjaareinde de DBC&apos;s uit. Zo kun je exact termineren op een bepaalde datum.</param>
        /// <param name="NietAfgesloten">Je kunt de nog niet afgesloten DBC&apos;s uitsluiten. Die indicatie typisch gevonden in financieële rapportages.</param>
        public static async void BerekenOHW(int Vestiging, DateTime DatumTM, int MySqlServer, bool AfgeslotenDBC, bool NietAfgesloten, string HeaderText, bool InclPatientNaam, bool EerstPreview, string Gebruiker)
        {
            // Stored in static fields because pdOHW_PrintPage cannot receive these arguments.
            headertext = HeaderText;
            patientnaamafdrukken = InclPatientNaam;
            datumtm = DatumTM;

            // Clears the flag on every DBC of the branch before any are marked again, so marks
            // from an earlier run with another date do not hide DBCs. It is awaited so the select
            // below already sees the cleared flags.
            await ScriptaUtil.ScriptaMySql.RunSQLAsync("Update BS" + Program.VestigingString + "PatientDBC set GefactureerdOpPeildatum = false;");
            string sqlSelect = MaakSQL(Vestiging, DatumTM, AfgeslotenDBC, NietAfgesloten);
            // First load. It can still contain DBCs that were settled together with another
            // invoice up to DatumTM; the loop below finds those.
            DataTable dtDBC = DataTabellen.dtAlgemeen(sqlSelect, 1);

            // If DBC settled together with DBC before the date you enter the DBC will be in OHW list
            // I add the DBCs that are not relvant here. One could also alter that DBC, but then the quotum calculation might be wrong
            DataTable dtReedsGefactureerd = new DataTable();
            // Collects each DBC that had an invoice up to DatumTM, with a text for the message
            // shown afterwards.
            dtReedsGefactureerd.Columns.Add(new DataColumn("DBCNummer", typeof(int)));
            dtReedsGefactureerd.Columns.Add(new DataColumn("Omschrijving", typeof(string)));

            // For each candidate, fetch its invoices dated on or before DatumTM, newest first;
            // only that newest invoice is judged.
            for (int i = 0; i <= dtDBC.Rows.Count - 1; i++)
            {
                DataTable dtFactuur = DataTabellen.dtAlgemeen("Select * from BS" + Program.VestigingString + "PatientDBCFactuur " +
                                                              " where DBCNummer = " + dtDBC.Rows[i]["DBCNummer"] +
                                                              " and FactuurDatum <= "+ ScriptaUtil.ScriptaMySql.MaakMySqlDatum (DatumTM) + " Order by FactuurDatum DESC ;", 1);
                if (dtFactuur.Rows.Count > 0)
                {
                    // A positive cost amount counts as invoiced, so the DBC is listed and flagged
                    // and the reload below drops it. Zero or negative counts as credited: it is
                    // listed but not flagged and stays in the report. Example: a newest invoice
                    // with BedragKosten 12500 excludes the DBC; -12500 keeps it.
                    if (Convert.ToInt32(dtFactuur.Rows[0]["BedragKosten"]) > 0)
                    {
                        dtReedsGefactureerd.Rows.Add(new object[] {Convert.ToInt32(dtDBC.Rows[i]["DBCNummer"]), "Gefactureerd op " + dtFactuur.Rows[0]["FactuurDatum"]});
                        // Setting GefactureerdOpPeildatum = true is what makes the same SQL skip
                        // this DBC when it is run again below.
                        await Formulieren.RunSQLAsync("Update BS" + Program.VestigingString + "PatientDBC set GefactureerdOpPeildatum = true " +
                                                      " where DBCNummer = " + dtDBC.Rows[i]["DBCNummer"], true);
                    }
                    else
                    {
                        dtReedsGefactureerd.Rows.Add(new object[] {Convert.ToInt32(dtDBC.Rows[i]["DBCNummer"]), "Gecrediteerd op " + dtFactuur.Rows[0]["FactuurDatum"]});
                    }
                }
            }

            // The user sees the judged DBCs before the report is built; no message is shown when
            // none had an invoice.
            if (dtReedsGefactureerd.Rows.Count > 0)
            {
                string txt = "De volgende DBC's zijn beoordeeld of ze in het onderhanden werk moesten:" + "\r\n";
                for (int i = 0; i <= dtReedsGefactureerd.Rows.Count - 1; i++)
                {
                    // One line per DBC: number, then "Gefactureerd op" or "Gecrediteerd op" with
                    // the invoice date.
                    txt = txt + dtReedsGefactureerd.Rows[i]["DBCNummer"] + ", " + dtReedsGefactureerd.Rows[i]["Omschrijving"] + "\r\n";
                }
                ScriptaMessageBoxNew.Show(txt);
            }

            // The same SQL runs again. It now leaves out the DBCs flagged in the loop, because it
            // requires GefactureerdOpPeildatum = false. Regels is replaced by an empty table,
            // discarding rows of any earlier run.
            dtDBC = DataTabellen.dtAlgemeen(sqlSelect, 1);
            Regels = FactuurRegels();

            for (int i = 0; i <= dtDBC.Rows.Count - 1; i++)
            {
                int nr = Convert.ToInt32(dtDBC.Rows[i]["PatientNummer"]);
                // Reads Rows[0] below, so a matching patient row must exist.
                DataTable dtPat = DataTabellen.dtAlgemeen("Select * from BS" + Program.VestigingString + "Patient where PatientNummer = " + nr);
                // Only patients whose TestPatient value reads "0" get a report row.
                if (dtPat.Rows[0]["TestPatient"].ToString() == "0")
                {
                    DataRow NieuweRegel = Regels.NewRow();
                    NieuweRegel["PatientNummer"] = nr;
                    NieuweRegel["PatientNaam"] = dtPat.Rows[0]["PatientMaatschappelijkeNaam"].ToString();
                    NieuweRegel["DBCNummer"] = Convert.ToInt32(dtDBC.Rows[i]["DBCNummer"]);
                    NieuweRegel["BeginDatum"] = Convert.ToDateTime(dtDBC.Rows[i]["BeginDatum"]);
                    // Convert.ToDateTime throws on a DBNull end date; the empty catch leaves the
                    // column DBNull, and PrintPage then leaves that cell blank.
                    try
                    {
                        NieuweRegel["EindDatum"] = Convert.ToDateTime(dtDBC.Rows[i]["EindDatum"]);
                    }
                    catch
                    {
                    }

                    NieuweRegel["SpecialismeNummer"] = dtDBC.Rows[i]["SpecialismeNummer"].ToString();
                    // Same handling for an empty invoice date.
                    try { NieuweRegel["FactuurDatum"] = Convert.ToDateTime(dtDBC.Rows[i]["FactuurDatum"]); } 
                    catch { }
                    NieuweRegel["ZorgtypeCode"] = dtDBC.Rows[i]["ZorgtypeCode"].ToString();
                    NieuweRegel["HoofdDiagnoseCode"] = dtDBC.Rows[i]["HoofdDiagnoseCode"].ToString();

                    // The treatment axis is validated against DatumTM here. Because the column is
                    // then filled, VulFactuurRegelAsync keeps it and does not recompute it against
                    // today.
                    NieuweRegel["BehandelAsGevalideerd"] = ValidatieModule.BehandelAs(Convert.ToInt32(dtDBC.Rows[i]["DBCNummer"]), DatumTM);
                    // Fills insurer, codes and amounts with RunNummer 0 before the row is added.
                    // Awaiting per row processes DBCs one after another.
                    await ohw.VulFactuurRegelAsync(NieuweRegel, Vestiging, 0);
                    Regels.Rows.Add(NieuweRegel);
                }
            }

            // The row count is only shown in preview mode.
            if (EerstPreview)
                ScriptaMessageBoxNew.Show("Aantal regels: " + Regels.Rows.Count);

            // Landscape printing with both handlers attached. The printer dialog is shown in both
            // modes, and cancelling it ends the run without preview or print.
            PrintDocument pdOHW = new PrintDocument();
            pdOHW.PrintPage += pdOHW_PrintPage;
            pdOHW.BeginPrint += pdOHW_BeginPrint;
            pdOHW.DefaultPageSettings.Landscape = true;
            PrintDialog printDialog = new PrintDialog {Document = pdOHW};
            if (printDialog.ShowDialog() != DialogResult.OK)
                return;

            if (EerstPreview) 
            {
                // The preview draws through the same handlers. BeginPrint runs again for every
                // render or print started from the preview, so each one starts at row 0 with zero
                // totals.
                PrintPreviewDialog printPreview = new PrintPreviewDialog {Document = pdOHW};
                printPreview.WindowState = FormWindowState.Maximized;
                printPreview.ShowDialog();
            }
            else
                pdOHW.Print();
        }

        /// <summary>
        /// Resets the static counters at the start of every print or preview pass. Without this, a
        /// second pass would start after the last row and add onto the old totals.
        /// </summary>
        private static void pdOHW_BeginPrint(object sender, PrintEventArgs e)
        {
            RegelNummer = 0;
            strF.Alignment = StringAlignment.Far;
            strC.Alignment = StringAlignment.Center;
            strN.Alignment = StringAlignment.Near;
            ohwhonorarium = 0;
            PaginaNummer = 1;
            ohwkosten = 0;
        }

        /// <summary>
        /// Draws the page header and column captions on every page, then rows from RegelNummer
        /// onward at 20 units per row. Rows start at Top 95 (70 + 5 + 20). After each drawn row,
        /// when Top passes the page height minus 50, it asks for another page and returns. The
        /// grand totals are drawn only when the loop reaches the end, so they appear once, under
        /// the last row of the last page.
        /// </summary>
        private static void pdOHW_PrintPage(object sender, PrintPageEventArgs e)
        {
            int TabPatientNummer = 60;
            int TabPatientNaam = 80;
            int TabDiagnoseCode = 250;
            int TabBehandelas = 330;
            int TabBeginDatum = 410;
            int TabEindDatum = 490;
            int TabDeclaratieCode = 560;
            int TabZKV = 720;
            int TabHonorarium = 810;
            int TabKosten = 910;
            int TabFactuurDatum = 960;
            int TabFactuurHonorarium = 1030;
            int TabFactuurKosten = 1130;
            int Top = 70;
            // Header text is left-aligned at the patient-number column. Date and page number are
            // right-aligned 50 units from the right page edge, with the page number padded to
            // three characters.
            e.Graphics.DrawString(headertext, verdana9, Brushes.Black, TabPatientNummer, Top - 50, strN);
            e.Graphics.DrawString("Onderhanden werk per " + datumtm.ToShortDateString() + " afgedrukt op " + DateTime.Today.ToShortDateString() + " pagina "+PaginaNummer.ToString().PadLeft(3, ' '),verdana9, Brushes.Black, e.PageBounds.Width - 50, Top - 50, strF);

            e.Graphics.DrawString("patient", verdana9, Brushes.Black, TabPatientNummer, Top - 30, strF);
            e.Graphics.DrawString("nummer", verdana9, Brushes.Black, TabPatientNummer, Top - 20, strF);
            e.Graphics.DrawString("patientnaam", verdana9, Brushes.Black, TabPatientNaam, Top - 20, strN);
            e.Graphics.DrawString("diagnose", verdana9, Brushes.Black, TabDiagnoseCode, Top - 20, strF);
            e.Graphics.DrawString("behandel", verdana9, Brushes.Black, TabBehandelas, Top - 30, strF);
            e.Graphics.DrawString("as", verdana9, Brushes.Black, TabBehandelas, Top - 20, strF);
            e.Graphics.DrawString("begin", verdana9, Brushes.Black, TabBeginDatum, Top - 30, strF);
            e.Graphics.DrawString("datum", verdana9, Brushes.Black, TabBeginDatum, Top - 20, strF);
            e.Graphics.DrawString("eind", verdana9, Brushes.Black, TabEindDatum, Top - 30, strF);
            e.Graphics.DrawString("datum", verdana9, Brushes.Black, TabEindDatum, Top - 20, strF);
            e.Graphics.DrawString("Declaratie", verdana9, Brushes.Black, TabDeclaratieCode, Top - 30, strF);
            e.Graphics.DrawString("code", verdana9, Brushes.Black, TabDeclaratieCode, Top - 20, strF);
            e.Graphics.DrawString("ZKV", verdana9, Brushes.Black, TabZKV, Top - 20, strF);
            e.Graphics.DrawString("Honorarium", verdana9, Brushes.Black, TabHonorarium, Top - 20, strF);
            e.Graphics.DrawString("Kosten", verdana9, Brushes.Black, TabKosten, Top - 20, strF);
            e.Graphics.DrawString("Factuur", verdana9, Brushes.Black, TabFactuurDatum, Top - 30, strF);
            e.Graphics.DrawString("datum", verdana9, Brushes.Black, TabFactuurDatum, Top - 20, strF);
            e.Graphics.DrawString("Factuur", verdana9, Brushes.Black, TabFactuurHonorarium, Top - 30, strF);
            e.Graphics.DrawString("hon.", verdana9, Brushes.Black, TabFactuurHonorarium, Top - 20, strF);
            e.Graphics.DrawString("Factuur", verdana9, Brushes.Black, TabFactuurKosten, Top - 30, strF);
            e.Graphics.DrawString("kosten", verdana9, Brushes.Black, TabFactuurKosten, Top - 20, strF);
            // Moves below the two caption lines before the rules are drawn.
            Top = Top + 5;

            // lijnen boven patientnummer, patientnaam
            e.Graphics.DrawLine(Pens.Black, new Point(20, Top), new Point(TabPatientNummer, Top ));
            // Rules under the patient-number and patient-name captions only.
            e.Graphics.DrawLine(Pens.Black, new Point(TabPatientNummer + 20, Top), new Point(TabPatientNaam, Top));
            Top += 20;

            // Starts at RegelNummer, not 0, so rows printed on earlier pages are not repeated.
            for (int x = RegelNummer; x <= Regels.Rows.Count - 1; x++)
            {
                // §4.3 OHW haspelwerk
                if (Convert.ToInt32(Regels.Rows[x]["SpecialismeNummer"]) < 1000)
                {
                    e.Graphics.DrawString(Regels.Rows[x]["PatientNummer"].ToString(), verdana9, Brushes.Black, TabPatientNummer, Top, strF);

                    if (patientnaamafdrukken)
                    {
                        // Names are cut to 25 characters when the name column is printed.
                        if (Regels.Rows[x]["PatientNaam"].ToString().Length > 25)
                            e.Graphics.DrawString(Regels.Rows[x]["PatientNaam"].ToString().Substring(0, 25), verdana9, Brushes.Black, TabPatientNaam, Top, strN);
                        else
                            e.Graphics.DrawString(Regels.Rows[x]["PatientNaam"].ToString(), verdana9, Brushes.Black, TabPatientNaam, Top, strN);
                    }

                    e.Graphics.DrawString(Regels.Rows[x]["BehandelasGevalideerd"].ToString(), verdana9, Brushes.Black, TabBehandelas, Top, strF);
                    e.Graphics.DrawString(Regels.Rows[x]["HoofdDiagnoseCode"].ToString(), verdana9, Brushes.Black, TabDiagnoseCode, Top, strF);
                    e.Graphics.DrawString(Regels.Rows[x]["DeclaratieCode"].ToString(), verdana9, Brushes.Black, TabDeclaratieCode, Top, strF);
                    e.Graphics.DrawString(Regels.Rows[x]["ZKVNummer"].ToString(), verdana9, Brushes.Black, TabZKV, Top, strF);

                    // A DBNull amount gives "", so rows without an end class (see
                    // VulFactuurRegelAsync) show no amount and add nothing to the totals. Amounts
                    // are divided by 100 for display: 12345 prints as 123.45, with the culture's
                    // separators.
                    if (Regels.Rows[x]["FactuurHonorariumBedrag"].ToString() != "")
                    {
                        e.Graphics.DrawString((Convert.ToInt32(Regels.Rows[x]["FactuurHonorariumBedrag"]) / 100.0).ToString("N2"), verdana9, Brushes.Black, TabFactuurHonorarium, Top, strF);
                        ohwhonorarium = ohwhonorarium + Convert.ToInt32(Regels.Rows[x]["FactuurHonorariumBedrag"]);
                    }

                    if (Regels.Rows[x]["FactuurKostenBedrag"].ToString() != "")
                    {
                        e.Graphics.DrawString((Convert.ToInt32(Regels.Rows[x]["FactuurKostenBedrag"]) / 100.0).ToString("N2"), verdana9, Brushes.Black, TabFactuurKosten, Top, strF);
                        ohwkosten = ohwkosten + Convert.ToInt32(Regels.Rows[x]["FactuurKostenBedrag"]);
                    }
                    e.Graphics.DrawString(Convert.ToDateTime(Regels.Rows[x]["BeginDatum"]).ToShortDateString(), verdana9, Brushes.Black, TabBeginDatum, Top, strF);

                    // Empty end or invoice dates throw on conversion, and the empty catch leaves
                    // the cell blank.
                    try
                    {
                        e.Graphics.DrawString(Convert.ToDateTime(Regels.Rows[x]["EindDatum"]).ToShortDateString(), verdana9, Brushes.Black, TabEindDatum, Top, strF);
                    }
                    catch
                    {
                    }

                    try
                    {
                        e.Graphics.DrawString(Convert.ToDateTime(Regels.Rows[x]["FactuurDatum"]).ToShortDateString(), verdana9, Brushes.Black, TabFactuurDatum, Top, strF);
                    }
                    catch
                    {
                    }

                    // Advanced before the page check, so the next page begins with the following
                    // row.
                    RegelNummer = RegelNummer + 1;
                    Top = Top + 20;
                    // The row that pushed Top past the limit has already been drawn; only the next
                    // one moves to a new page.
                    if (Top > e.PageBounds.Height - 50)
                    {
                        PaginaNummer = PaginaNummer + 1;
                        e.HasMorePages = true;
                        return;
                    }
                }
                else
                    RegelNummer = RegelNummer + 1;
            }

            // Totals are drawn on the row after the last printed row, in the invoice-amount
            // columns.
            e.Graphics.DrawString((ohwhonorarium / 100.0).ToString("N2"), verdana9, Brushes.Black, TabFactuurHonorarium, Top, strF);
            e.Graphics.DrawString((ohwkosten / 100.0).ToString("N2"), verdana9, Brushes.Black, TabFactuurKosten, Top, strF);
        }

        /// <summary>
        /// Creates the empty schema shared by Regels and any caller that fills rows through
        /// VulFactuurRegel. Amount columns are integers that PrintPage shows divided by 100, and
        /// percentages are doubles.
        /// </summary>
        public static DataTable FactuurRegels()
        {
            return new DataTable
            {
                Columns =
                {
                    {"PatientNummer", typeof (int)},
                    {"BeginDatum", typeof (DateTime)},
                    {"EindDatum", typeof (DateTime)},
                    {"FactuurDatum", typeof (DateTime)},
                    {"SpecialismeNummer", typeof (string)},
                    {"ZorgtypeCode", typeof (string)},
                    {"HoofdDiagnoseCode", typeof (string)},
                    {"BehandelasGevalideerd", typeof (string)},
                    {"ZKVNummer", typeof (int)},
                    {"DBCNummer", typeof (int)},
                    {"DBCCode", typeof (string)},
                    {"DeclaratieCode", typeof (string)},
                    {"FactuurKostenNZA", typeof (int)},
                    {"FactuurHonorariumNZA", typeof (int)},
                    {"FactuurKostenBedrag", typeof (int)},
                    {"FactuurHonorariumBedrag", typeof (int)},
                    {"PercentageKosten", typeof (double)},
                    {"PercentageHonorarium", typeof (double)},
                    {"FactuurUzovi", typeof (string)},
                    {"FactuurDebiteur", typeof (string)},
                    {"Lekenvertaling", typeof (string)},
                    {"PatientNaam", typeof (string)},
                    {"Machtiging", typeof (string)},
                }
            };
        }

        /// <summary>
        /// Deze table is nodig voor bepaling eindklasse
        /// </summary>
        /// <param name="Vestiging"></param>
        public static async void VulFactuurRegel(DataRow FactuurRegel, int Vestiging, int RunNummer)
        {
            // Being async void, this returns to the caller at the first await, so the caller
            // cannot wait until the row is filled; BerekenOHW awaits the Task version directly.
            await VulFactuurRegelAsync(FactuurRegel, Vestiging, RunNummer);
        }

        /// <summary>
        /// Completes one row. It fills the insurer, looks up the end class, gets tariffs from
        /// FactuurClass.BerekenTarieven and contract data from BepaalPrijsDBC, then picks the
        /// amounts to invoice. When no end class exists it writes placeholder codes and leaves the
        /// invoice amounts empty.
        /// </summary>
        internal static async Task VulFactuurRegelAsync(DataRow FactuurRegel, int Vestiging, int RunNummer)
        {
            // Default debtor; it is replaced only when an end class is found.
            FactuurRegel["FactuurDebiteur"] = 0;

            // Computed against today only when the caller left the axis empty.
            if (FactuurRegel["BehandelasGevalideerd"].ToString() == "")
                FactuurRegel["BehandelasGevalideerd"] = ValidatieModule.BehandelAs(Convert.ToInt32(FactuurRegel["DBCNummer"]), DateTime.Today).ToString();

            // The insurer valid on the DBC start date, not on the reference date.
            FactuurRegel["ZKVNummer"] = await ZoekGegevens.ZoekActueleZKV(Vestiging, Convert.ToInt32(FactuurRegel["PatientNummer"]), Convert.ToDateTime(FactuurRegel["BeginDatum"]));
            Convert.ToInt32(FactuurRegel["ZKVNummer"]);

            // de lege entries mogen afwijken:
            DataTable dtEindKlasse = BepaalEindklasse(Vestiging,
                FactuurRegel["SpecialismeNummer"].ToString(),
                FactuurRegel["ZorgtypeCode"].ToString(),
                FactuurRegel["HoofdDiagnoseCode"].ToString(),
                FactuurRegel["BehandelasGevalideerd"].ToString(),
                Convert.ToDateTime(FactuurRegel["BeginDatum"]));

            // The end-class lookup only decides which branch runs below: found rows supply the lay
            // translation, while DBCCode and DeclaratieCode come from Bedragen.
            FactuurClass.DBCPrijsStruct Bedragen;
            Bedragen = FactuurClass.BerekenTarieven(Convert.ToDateTime(FactuurRegel["BeginDatum"].ToString()), FactuurRegel["SpecialismeNummer"].ToString(), FactuurRegel["ZorgtypeCode"].ToString(),
                FactuurRegel["HoofdDiagnoseCode"].ToString(), FactuurRegel["BehandelasGevalideerd"].ToString(), Convert.ToInt32(FactuurRegel["ZKVNummer"].ToString()),  RunNummer, Convert.ToInt32(FactuurRegel["PatientNummer"]), Convert.ToInt32(FactuurRegel["DBCNummer"]));
            // Example: with no end-class row for diagnosis X and axis Y, the else branch sets
            // DeclaratieCode "0" and an explanatory text, and the invoice amounts stay DBNull.
            if (dtEindKlasse.Rows.Count > 0)
            {
                FactuurRegel["DBCCode"] = Bedragen.EindKlasse;
                FactuurRegel["Lekenvertaling"] = dtEindKlasse.Rows[0]["Lekenvertaling"].ToString();
                FactuurRegel["DeclaratieCode"] = Bedragen.DeclaratieCode;
                FactuurRegel["FactuurHonorariumNZA"] = 0;
                FactuurRegel["FactuurKostenNZA"] = 0;

                int FactuurKostenNZA = 0;
                int FactuurHonorariumNZA = 0;
                string Uzovi;
                int FactuurKosten;
                int FactuurHonorarium;
                double PercentageKosten;
                double PercentageHonorarium;
                string FactuurDebiteur;
                // The DeclaratieCode passed here is the one just taken from Bedragen. Of this
                // call's results, only Uzovi, the two percentages and the debtor are written to
                // the row; the amounts come from Bedragen.
                BepaalPrijsDBC(FactuurRegel["SpecialismeNummer"].ToString(), FactuurRegel["DeclaratieCode"].ToString(),
                    FactuurRegel["BeginDatum"].ToString(), FactuurRegel["ZKVNummer"].ToString(), (int) FactuurRegel["PatientNummer"],
                    out FactuurKostenNZA, out FactuurHonorariumNZA, out Uzovi, out FactuurKosten, out FactuurHonorarium, out PercentageKosten, out PercentageHonorarium, out FactuurDebiteur);

                FactuurRegel["FactuurKostenNZA"] = Bedragen.NZAKostenBedrag;
                FactuurRegel["FactuurHonorariumNZA"] = Bedragen.NZAHonorariumBedrag;
                FactuurRegel["FactuurUzovi"] = Uzovi;
                // Priority by cost amount: insurer amounts when ZKVKostenBedrag is non-zero, else
                // NZA when NZAKostenBedrag is non-zero, else the passanten (PAS) amounts. The fee
                // always follows the same source. Example: ZKV cost 0 and NZA cost 15000 gives the
                // NZA cost and NZA fee.
                if (Bedragen.ZKVKostenBedrag == 0)
                {
                    if (Bedragen.NZAKostenBedrag == 0)
                    {
                        FactuurRegel["FactuurKostenBedrag"] = Bedragen.PASKostenBedrag;
                        FactuurRegel["FactuurHonorariumBedrag"] = Bedragen.PASHonorariumBedrag;
                    }
                    else
                    {
                        FactuurRegel["FactuurKostenBedrag"] = Bedragen.NZAKostenBedrag;
                        FactuurRegel["FactuurHonorariumBedrag"] = Bedragen.NZAHonorariumBedrag;
                    }
                }
                else
                {
                    FactuurRegel["FactuurKostenBedrag"] = Bedragen.ZKVKostenBedrag;
                    FactuurRegel["FactuurHonorariumBedrag"] = Bedragen.ZKVHonorariumBedrag;
                }

                FactuurRegel["PercentageKosten"] = PercentageKosten;
                FactuurRegel["PercentageHonorarium"] = PercentageHonorarium;
                FactuurRegel["FactuurDebiteur"] = FactuurDebiteur;
            }
            else
            {
                // No end class: placeholder codes and a text naming the missing combination.
                FactuurRegel["FactuurHonorariumNZA"] = 0;
                FactuurRegel["FactuurKostenNZA"] = 0;
                FactuurRegel["DeclaratieCode"] = "0";
                FactuurRegel["DBCCode"] = "000000000000";
                FactuurRegel["Lekenvertaling"] = "Combinatie diagnose " + FactuurRegel["HoofdDiagnoseCode"] + " en behandelas " +
                                                 FactuurRegel["BehandelasGevalideerd"] +
                                                 " niet aangetroffen in eindklassetabel";
            }
        }

        /// <summary>
        /// Builds the price of one declaration code on BeginDatum in steps. It starts from the NZA
        /// tariff rows, replaces them with passanten amounts when present, then applies the insurer
        /// contract percentages or fixed price agreements. Without a contract, the patient becomes
        /// debtor at the full amounts. It returns false only when reading passanten tariffs fails
        /// and the user declines a retry.
        /// </summary>
        public static bool BepaalPrijsDBC(string SpecialismeNummer,
            string DeclaratieCode, 
            string BeginDatum,
            string ZKVNummer,
            int PatientNummer,
            out int FactuurKostenNZA, 
            out int FactuurHonorariumNZA, 
            out string Uzovi,
            out int FactuurKosten, 
            out int FactuurHonorarium, 
            out double PercentageKosten, 
            out double PercentageHonorarium,
            out string FactuurDebiteur)
        {
            // Defaults that hold when no row is found, including on the early false return.
            FactuurKostenNZA = 0; FactuurHonorariumNZA = 0; Uzovi = "0";  FactuurDebiteur = "0";
            // DeclaratieCode is placed in the SQL without quotes, so it must be numeric text; the
            // date is converted from the string BeginDatum.
            DataTable dtNZA = DataTabellen.dtAlgemeen("Select * from BSccDBCTarieven where AGBSpecialisme = '" + SqlTekst(SpecialismeNummer) + "' " +
                                                      " and DeclaratieCode =  " + DeclaratieCode +
                                                      " and IngangsDatum <= " + ScriptaUtil.ScriptaMySql.MaakMySqlDatum (Convert.ToDateTime (BeginDatum)) +
                                                      " and ( EindDatum >= " + ScriptaUtil.ScriptaMySql.MaakMySqlDatum (Convert.ToDateTime (BeginDatum)) + " or isnull(EindDatum));");
            if (dtNZA.Rows.Count > 0)
            {
                // Tarief
                DataRow[] dr = dtNZA.Select("Kostensoort = '02'");
                // EN Honoraria
                DataRow[] dr2 = dtNZA.Select("Kostensoort = '04' and SoortHonorarium = 3");

                // Of each cost type, only the first matching row is used.
                if (dr.GetUpperBound(0) > -1)
                    FactuurKostenNZA = Convert.ToInt32(dr[0]["Tarief"]);
                if (dr2.GetUpperBound(0) > -1)
                    FactuurHonorariumNZA = Convert.ToInt32(dr2[0]["Tarief"]);
            }

            // Branch-specific passanten tariffs valid on BeginDatum.
            string sqlPAS = "Select * from BS" + Program.VestigingString + "PassantenTarieven where DeclaratieCode = " +
                           DeclaratieCode.Trim() +
                           " and DatumVanaf <= " + ScriptaUtil.ScriptaMySql.MaakMySqlDatum(Convert.ToDateTime(BeginDatum), true) +
                           " and (DatumEinde >= " + ScriptaUtil.ScriptaMySql.MaakMySqlDatum(Convert.ToDateTime(BeginDatum), true) + " or isnull(DatumEinde));";
            DataTable dtPAS = DataTabellen.dtAlgemeen(sqlPAS);
            // A null table means the fetch failed. The user can retry any number of times;
            // declining zeros the remaining outputs and returns false.
            while (dtPAS == null)
            {
                if (ScriptaMessageBoxNew.Show("Probleem bij ophalen van de data, nogmaals proberen? ", "Opnieuw", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    dtPAS = DataTabellen.dtAlgemeen(sqlPAS);
                }
                else
                {
                    FactuurKosten = 0;
                    FactuurHonorarium = 0;
                    PercentageHonorarium = 0;
                    PercentageKosten = 0;
                    return false;
                }
            }
            
            // A passanten row replaces both NZA amounts. A fee below 1000 is multiplied by 100:
            // 250 becomes 25000, while 1500 stays 1500.
            if (dtPAS.Rows.Count > 0)
            {
                FactuurHonorariumNZA = Convert.ToInt32(dtPAS.Rows[0]["BedragHonorarium"]);
                FactuurKostenNZA = Convert.ToInt32(dtPAS.Rows[0]["BedragKosten"]);
                if (FactuurHonorariumNZA < 1000)
                    FactuurHonorariumNZA = FactuurHonorariumNZA * 100;
            }

            DataTable dtUzovi = DataTabellen.dtAlgemeen("Select * from BSccZiektekostenVerzekeraars where ZKVNummer = " +
                                                        ZKVNummer + " and ZKVDatumVanaf <= " + ScriptaUtil.ScriptaMySql.MaakMySqlDatum(Convert.ToDateTime(BeginDatum), true) +
                                                        " and (ZKVDatumEinde >= " + ScriptaUtil.ScriptaMySql.MaakMySqlDatum(Convert.ToDateTime(BeginDatum), true) + " or Isnull(ZKVDatumEinde));");
            // No insurer row valid on BeginDatum leaves Uzovi at "0".
            if (dtUzovi.Rows.Count == 0)
            {
                Uzovi = "0";
            }

            // With a contract, amounts are the base amounts times the percentage divided by 100,
            // with decimals truncated. Example: a cost of 12345 at 90 gives 11110.5, which becomes
            // 11110.
            if (ZoekGegevens.ZoekZKVContract(Convert.ToInt32(ZKVNummer), Convert.ToDateTime(BeginDatum), out PercentageHonorarium, out PercentageKosten))
            {
                if (dtUzovi.Rows.Count == 0)
                {
                    Uzovi = "0";
                }
                else
                {
                    Uzovi = dtUzovi.Rows[0]["ZKVUzovi"].ToString();
                }
                FactuurKosten = Convert.ToInt32(Math.Truncate(FactuurKostenNZA * PercentageKosten / 100));
                FactuurHonorarium = Convert.ToInt32(Math.Truncate(FactuurHonorariumNZA * PercentageHonorarium / 100));

                // A price agreement of the insurer for this declaration code on BeginDatum
                // replaces the percentage result with fixed amounts and reports 100 percent.
                string tblZKVPrijsAfspraken = "BS" + Program.VestigingString + "ZKVPrijsAfspraken";
                string tblZKVContract = "BS" + Program.VestigingString + "ZKVContract";
                DataTable dtZKVContract = DataTabellen.dtAlgemeen("Select " + tblZKVPrijsAfspraken + ".* from " + tblZKVPrijsAfspraken +
                                                                  " inner join " + tblZKVContract + " on " +
                                                                  tblZKVPrijsAfspraken + ".ZKVContractNummer = " + tblZKVContract + ".ZKVcontractNummer" +
                                                                  " where " + tblZKVPrijsAfspraken + ".ZKVNummer = " + ZKVNummer +
                                                                  " and DeclaratieCode = '" + SqlTekst(DeclaratieCode.Trim()) + "' " +
                                                                  " and DatumVanaf <= " + ScriptaUtil.ScriptaMySql.MaakMySqlDatum(Convert.ToDateTime(BeginDatum), true) +
                                                                  " and (DatumEinde >= " + ScriptaUtil.ScriptaMySql.MaakMySqlDatum(Convert.ToDateTime(BeginDatum), true) + " or Isnull(DatumEinde));");
                if (dtZKVContract.Rows.Count > 0)
                {
                    FactuurHonorarium = Convert.ToInt32(dtZKVContract.Rows[0]["BedragHonorarium"]);
                    FactuurKosten = Convert.ToInt32(dtZKVContract.Rows[0]["BedragKosten"]);
                    PercentageKosten = 100;
                    PercentageHonorarium = 100;
                }
            }
            else
            {
                // No contract: Uzovi "-1", the patient number becomes the debtor, and the amounts
                // are the NZA or passanten amounts at 100 percent.
                Uzovi = "-1";
                FactuurDebiteur = PatientNummer.ToString();
                PercentageKosten = 100;
                PercentageHonorarium = 100;
                FactuurKosten = FactuurKostenNZA;
                FactuurHonorarium = FactuurHonorariumNZA;
            }
            return true;
        }

        /// <summary>
        /// Looks up end-class rows for specialism, care type, diagnosis and derived treatment axis
        /// that are valid on BeginDatum. A row with a NULL AfloopDatum never matches the first
        /// query, because the comparison with NULL is not true; it can only be found by the second
        /// query.
        /// </summary>
        public static DataTable BepaalEindklasse(int Vestiging, string SpecialismeNummer, string ZorgtypeCode, string HoofdDiagnoseCode, string BehandelasGevalideerd, DateTime BeginDatum)
        {
            DataTable dtEindKlasse;

            dtEindKlasse = DataTabellen.dtAlgemeen(
                "Select * from BSccEindklasseTabel where SpecialismecodeAGB = '" +
                SqlTekst(SpecialismeNummer) + "' and zorgtypecode = '" + SqlTekst(ZorgtypeCode) + "' and DiagnoseCode  = '" +
                SqlTekst(HoofdDiagnoseCode) + "' and AfgeleideBehandeling = '" + SqlTekst(BehandelasGevalideerd) +
                "' and IngangsDatum <= " + ScriptaUtil.ScriptaMySql.MaakMySqlDatum(BeginDatum, true) + 
                " and AfloopDatum >= " + ScriptaUtil.ScriptaMySql.MaakMySqlDatum(BeginDatum, true) + ";");
            // eindklasse is vóór 1 januari 2023 vaak ingegeven met een lege data
            if (dtEindKlasse.Rows.Count == 0)
            {
                // Runs only when the dated query finds nothing, and accepts rows that started on
                // or before BeginDatum and have no AfloopDatum.
                dtEindKlasse = DataTabellen.dtAlgemeen(
                    "Select * from BSccEindklasseTabel where SpecialismecodeAGB = '" +
                    SqlTekst(SpecialismeNummer) + "' and zorgtypecode = '" + SqlTekst(ZorgtypeCode) + "' and DiagnoseCode  = '" +
                    SqlTekst(HoofdDiagnoseCode) + "' and AfgeleideBehandeling = '" + SqlTekst(BehandelasGevalideerd) +
                    "' and IngangsDatum <= " + ScriptaUtil.ScriptaMySql.MaakMySqlDatum(BeginDatum, true) + 
                    " and isnull(AfloopDatum);");
            }

            return dtEindKlasse;
        }

        /// <summary>
        /// Prepares a value for a single-quoted MySQL literal: null becomes empty, backslashes are
        /// doubled and single quotes doubled. Example: O'Brien becomes O''Brien.
        /// </summary>
        private static string SqlTekst(string waarde)
        {
            return (waarde ?? string.Empty).Replace("\\", "\\\\").Replace("'", "''");
        }
    }
}
