/*
 * Static helper layer for the WinForms client. Most members forward to the shared ScriptaUtil and
 * ZendatixUtil helpers; the rest build branch-specific SQL by string concatenation, with table
 * names formed as "BS" plus the current branch string. Patient work runs through MaakPatientTab,
 * which rebuilds the shared Program.dtPatientInformatie row, and through the FormulierOpTabblad
 * family, which creates forms by type name through reflection and docks them into pages of the
 * main window's "tabControl1", reusing a page that already carries the requested name. Letter and
 * e-mail templates are filled by replacing %name% placeholders from name/value arrays in
 * VervangVelden. Static fields such as FactuurFlag, AGBCode and GezochtPatientNummer carry state
 * from one call to a later step, such as a background upload or a dialog.
 */
namespace BeterSysUtil
{
    using AxAcroPDFLib;
    using Edneeis.Controls;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Net;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Forms;


    public static class Formulieren
    {
        /// <summary>
        /// Result slot for AGBHuisartsAsync. That method clears it just before its selection dialog
        /// opens and returns whatever it holds after the dialog closes, so a value can only come
        /// from code that runs while the dialog is up.
        /// </summary>
        public static string AGBCode;
        /// <summary>
        /// Deze eigenschap is voor het doorgeven van de gevonden patientwaarde.
        /// </summary>
        public static int GezochtPatientNummer; 
        public static int TotalPatientFiles;
        public static System.Collections.ArrayList PatientNummerList = new ArrayList();

        public static int pubPatientNummer = -1;
        public static string pubPatientMaatschappelijkeNaam = string.Empty;
        /// <summary>
        /// Read by UploadT's background thread when it picks the remote subfolder. With the word
        /// flag off, true sends the file to the factuur folder instead of scans. The field is read
        /// when the thread runs, not when UploadT is called, so a change made right after the call
        /// can still affect that upload.
        /// </summary>
        public static bool FactuurFlag = false;
        /// <summary>
        /// Trace list that UploadT appends to from both the calling thread and the upload thread.
        /// This class only ever appends to it.
        /// </summary>
        public static List<string> DebugMededelingen = new List<string>();

        /// <summary>
        /// Pure pass-through: every argument goes unchanged to the shared multi-column combo
        /// helper, which builds the control.
        /// </summary>
        public static void MaakMcb(Form Formulier, TextBox Voorbeeld, DataTable dt, string NaamMcb, string[,] Kolommen, string ValueMember, string DisplayMember, ToolTip HelpTekst)
        {
            ZendatixUtil.McbUitbreiding.MaakMcb(Formulier, Voorbeeld, dt, NaamMcb, Kolommen, ValueMember, DisplayMember, HelpTekst);
        }

        /// <summary>
        /// Every argument, optional ones included, is passed straight through to the shared
        /// AddTekstKolom, so a call here behaves like a direct call with the same values.
        /// </summary>
        public static void AddTekstKolom(DataGridView dgv, string KolomNaam, string Header, string DataEigenschap, int Breedte, int Decimalen,
            string ToolTip = "", string Uitlijning = "L", bool Bewerkbaar = false, bool Zichtbaar = true, bool Vet = false, bool Bevroren = false, string Formaat = "")
        {
            ScriptaUtil.Formulieren.AddTekstKolom(dgv, KolomNaam, Header, DataEigenschap, Breedte, Decimalen, ToolTip, Uitlijning, Bewerkbaar, Zichtbaar, Vet, Bevroren, Formaat);
        }

        public static void AddCheckBoxKolom(DataGridView dgv, string KolomNaam, string Header, string DataEigenschap, int Breedte, string ToolTip = "", bool Bewerkbaar = false)
        {
            ScriptaUtil.Formulieren.AddCheckBoxKolom(dgv, KolomNaam, Header, DataEigenschap, Breedte, ToolTip, Bewerkbaar);
        }

        public static void AddButtonKolom(DataGridView dgv, string KolomNaam, string Header, int Breedte, string ToolTip)
        {
            ScriptaUtil.Formulieren.AddButtonKolom(dgv, KolomNaam, Header, Breedte, ToolTip);
        }

        public static void DGVMarkeerRegel(DataGridView dgv, int RegelNummer, bool Markeer = true)
        {
            ScriptaUtil.Formulieren.DGVMarkeerRegel(dgv, RegelNummer, Markeer);
        }

        public static void ScriptaVelden(Control Scherm, Color Kleur)
        {
            ScriptaUtil.Formulieren.ScriptaVelden(Scherm, Kleur);
        }

        public static string EscapeQuotes(string Tekst)
        {
            return ScriptaUtil.Formulieren.EscapeQuotes(Tekst);
        }

        public static string StripSpaces(string Tekst, char[] Tekens = null)
        {
            return ScriptaUtil.Formulieren.StripSpaces(Tekst, Tekens);
        }

        public static string VervangSpecialeTekens(string Tekst)
        {
            return ScriptaUtil.Formulieren.VervangSpecialeTekens(Tekst);
        }

        public static bool TestBSN(string BSN)
        {
            return ScriptaUtil.Formulieren.TestBSN(BSN);
        }

        /// <summary>
        /// Both ZendatixFoutmelding and ZendatixFoutmeldingAsync return the task of the shared
        /// helper, so callers can await either one.
        /// </summary>
        public static Task ZendatixFoutmelding(string Melding, string Plaats, string Extra)
        {
            return ZendatixUtil.Formulieren.ZendatixFoutmelding(Melding, Plaats, Extra);
        }

        public static Task ZendatixFoutmeldingAsync(string Melding, string Plaats, string Extra)
        {
            return ZendatixUtil.Formulieren.ZendatixFoutmeldingAsync(Melding, Plaats, Extra);
        }

        /// <summary>
        /// Builds the window caption from the version, the signed-in user and the branch name in
        /// row 0 of Program.dtVestiging. MinimaleVersie is the method here that loads that table,
        /// so the table must be loaded before this is called, or the row lookup throws. A
        /// development build produces "BeterSys (Ontwikkel), user, branch name".
        /// </summary>
        public static string BeterSysDisplayText(string VersieNummer)
        {
            return "BeterSys (" + VersieNummer + "), " + ScriptaUtil.Program.Gebruiker + ", " + Program.dtVestiging.Rows[0]["VestigingNaam"].ToString();
        }

        /// <summary>
        /// Loads the payments of one payment method whose BetalingDatum lies in the inclusive range
        /// DatumVan to DatumTot, joined to their invoice and patient. The rows are bound to the
        /// grid, and the same table is returned so the caller works on the bound rows.
        /// </summary>
        public static System.Data.DataTable vulDGVBetalingen(int BetalingsWijzeNummer, ScriptaUtil.ScriptaDataGridView dgvBetalingen, DateTime DatumVan, DateTime DatumTot)
        {
            string sql = @"Select * from BS" + ScriptaUtil.Program.VestigingString + "FactuurBetalingen as Betalingen " +
           " inner join BS" + ScriptaUtil.Program.VestigingString + "PatientFacturen as Facturen " +
           " on Betalingen.FactuurVolgnummer = Facturen.PatientFactuurVolgnummer " +
           " inner join BS" + ScriptaUtil.Program.VestigingString + "Patient as Patient " +
           " on Facturen.PatientNummer = Patient.PatientNummer " +
           " where BetalingDatum >= " + ScriptaUtil.ScriptaMySql.MaakMySqlDatum(DatumVan) + " and BetalingDatum <= " + ScriptaUtil.ScriptaMySql.MaakMySqlDatum(DatumTot) +
           " and BetalingsWijzeNummer = " + BetalingsWijzeNummer.ToString();

            // Each inner join drops any payment whose invoice or patient row is missing, so only
            // fully linked payments reach the grid.
            DataTable dtBetalingen = DataTabellen.dtAlgemeen(sql);

            //gridview opbouwen
            dgvBetalingen.DataSource = dtBetalingen;
            dgvBetalingen.pubSQLDGV = sql;
            // Clearing after binding drops any columns that the binding or earlier calls created,
            // so only the columns defined below remain, in this order.
            dgvBetalingen.Columns.Clear();
            ScriptaUtil.Formulieren.AddTekstKolom(dgvBetalingen, "PatientNummer", "Patient", "PatientNummer", 10, 0, "", "L", false, true, false, false);
            ScriptaUtil.Formulieren.AddTekstKolom(dgvBetalingen, "PatientNaam", "Patient", "PatientNaam", 30, 0, "", "L", false, true, false, false);
            ScriptaUtil.Formulieren.AddTekstKolom(dgvBetalingen, "PatientFactuurNummer", "Factuur", "PatientFactuurNummer", 10, 0, "", "L", false, true, false, false);
            // Date columns pass -1 as the decimals argument and amounts pass 2. The effect of
            // these values is decided inside the shared AddTekstKolom.
            ScriptaUtil.Formulieren.AddTekstKolom(dgvBetalingen, "PatientFactuurDatum", "FactuurDatum", "PatientFactuurDatum", 10, -1, "FactuurDatum", "R", false, true, false, false);
            ScriptaUtil.Formulieren.AddTekstKolom(dgvBetalingen, "PatientFactuurBedrag", "Totaal", "PatientFactuurBedrag", 10, 2, "Totaal factuurbedrag", "R", false, true, false, false);
            ScriptaUtil.Formulieren.AddTekstKolom(dgvBetalingen, "BetalingDatum", "BetalingDatum", "BetalingDatum", 10, -1, "Datum geplande betaling", "R", false, true, false, false);
            ScriptaUtil.Formulieren.AddTekstKolom(dgvBetalingen, "BetalingOmschrijving", "Omschrijving", "BetalingOmschrijving", 10, 0, "Door gebruiker ingegeven omschrijving van de betalingsregel", "L", false, true, false, false);
            ScriptaUtil.Formulieren.AddTekstKolom(dgvBetalingen, "BetalingsBedragIncl", "Bedrag", "BetalingsBedragIncl", 10, 2, "Groen = Betalingsregel geboekt, Geel = Betalingsregel wordt niet geboekt", "R", false, true, false, false);
            // The Boeken checkbox is added read-only (last argument false). Its tooltip points to
            // the Opties button column for marking a line as never to be booked.
            ScriptaUtil.Formulieren.AddCheckBoxKolom(dgvBetalingen, "BetalingBoeken", "Boeken", "BetalingBoeken", 5, "Betalingsregel boeken, gebruik knop opties om nooit meer te boeken", false);
            ScriptaUtil.Formulieren.AddButtonKolom(dgvBetalingen, "knOpties", "Opties", 5, "Bijvoorbeeld nooit meer boeken van betalingsregel");
            ScriptaUtil.Formulieren.AddButtonKolom(dgvBetalingen, "knDossier", "Dossier", 5, "Spring naar dossier, klikken op patientnummer kan ook");
            // The two bookkeeping columns take Program.ScriptaBreedte as their width instead of a
            // fixed number.
            ScriptaUtil.Formulieren.AddTekstKolom(dgvBetalingen, "FactuurBetalingVolgnummer", "Nummer", "FactuurBetalingVolgnummer", Program.ScriptaBreedte, 0, "", "L", false, true, false, false);
            ScriptaUtil.Formulieren.AddCheckBoxKolom(dgvBetalingen, "BetalingGeboekt", "Geboekt", "BetalingGeboekt", Program.ScriptaBreedte, "Is betalingsregel geboekt?", false);

            return dtBetalingen;

        }

        private static DataTable dtSpecialismen = new DataTable();
        private static DataTable dtKlinieken = new DataTable();
        /// <summary>
        /// Loads the current branch row into the shared Program.dtVestiging and compares the
        /// running version with that row's MinimaleVersie. A build reporting "Ontwikkel" returns
        /// true without any comparison. Otherwise both values are compared as integers: version 105
        /// against minimum 110 returns false, and 110 against 110 returns true. A non-numeric
        /// version string, or a missing branch row, makes Convert or the row lookup throw.
        /// </summary>
        public static async System.Threading.Tasks.Task<bool> MinimaleVersie()
        {
            // This assignment also runs on the development path, so code that reads
            // Program.dtVestiging afterwards, such as BeterSysDisplayText, finds the table loaded.
            Program.dtVestiging = await DataTabellen.dtAlgemeenAsync("Select * from BSccVestigingen where VestigingNummer = " + Program.Vestiging.ToString());

            string VersieNummer = ScriptaUtil.Computer.VersieNummer();
            if (VersieNummer == "Ontwikkel")
            {
                return true;
            }

            // Convert.ToInt32 throws when MinimaleVersie is DBNull, so every branch row needs this
            // column filled.
            int minimaleVersie = Convert.ToInt32(Program.dtVestiging.Rows[0]["MinimaleVersie"]);
            if (Convert.ToInt32(VersieNummer) < minimaleVersie)
            {
                return false;
            }

            return true;

        }

        /// <summary>
        /// Opent het patientdossier met het formulier dat voor de gebruiker is ingesteld
        /// </summary>
        public static void OpenPatientDossier(int PatientNummer)
        {
            // The form name comes from the user's setting through ZoekFormulierInPatientDossier,
            // which falls back to FrmBSPatientBehandelingen when that setting is empty.
            string FormulierNaam = ZoekFormulierInPatientDossier();
            OpenPatientDossier(PatientNummer, FormulierNaam);

        }
        /// <summary>
        /// This is async void, so the caller cannot await it. Control returns to the caller at the
        /// first await while MaakPatientTab is still loading, and the tab appears later. The
        /// created form must derive from FrmBSPatientStandaard, or the cast throws. If
        /// FomulierInstantieer returns null, the cast passes and the next line throws on the null
        /// reference.
        /// </summary>
        public static async void OpenPatientDossier(int PatientNummer, string FormulierNaam)
        {
            FrmBSPatientStandaard BS = (FrmBSPatientStandaard)Formulieren.FomulierInstantieer(FormulierNaam, "BeterSys");
            BS.pubPatientNummer = PatientNummer;
            ScriptaUtil.ScriptaForm ToonForm = BS;

            // The tab key has the form "number\r\nname". Opening the same patient again produces
            // the same key, so FormulierOpTabblad finds the existing page and reuses it.
            string TabbladNaam = await MaakPatientTab(PatientNummer);

            // "msPatient" is stored on the tab page as the name of the menu strip that belongs to
            // patient tabs.
            Formulieren.FormulierOpTabblad(ToonForm, TabbladNaam, "msPatient");
        }

        #region "Functies ConvertBackgrounds"

        public static void BewaarAfbeelding(ref QAlbum.ScalablePictureBox pictureBox, ref AxAcroPDF pdfBox, string ImageBestand)
        {
            ScriptaUtil.ScriptaMessageBoxNew.Show("Functie BewaarAfbeelding is nog niet af, vraag Voorbeeld Support", "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
        }

        /// <summary>
        /// Shows a scan in the PDF control or in the picture box. When the local copy under
        /// Program.lokaalImagePad is missing, it downloads the file first; a failed download
        /// returns with both controls unchanged. The choice uses the text after the last dot,
        /// compared in lower case, so "scan.PDF" goes to the PDF control. A name without any dot
        /// makes Substring(-1) throw.
        /// </summary>
        public static void ToonAfbeelding(ref QAlbum.ScalablePictureBox pictureBox, ref AxAcroPDF pdfBox, string ImageBestand)
        {
            string Imagebestandnaam = Program.lokaalImagePad + ImageBestand;
            ScriptaUtil.Computer.BestaatMyFiles(Program.lokaalImagePad, "Direcotry niet aangemaakt");

            FileInfo fInfoImage = new FileInfo(Imagebestandnaam);
            if (fInfoImage.Exists == false)
            {
                // FTPDownload writes to the full local path and finds the remote file by the bare
                // ImageBestand name.
                if (FTPDownload(Imagebestandnaam, ImageBestand) == false)
                {
                    return;
                }
            }

            // LastIndexOf picks the final dot, so "a.b.pdf" is judged by ".pdf".
            if (ImageBestand.Substring(ImageBestand.LastIndexOf('.')).ToLower() == ".pdf")
            {
                // Loading and showing sit in separate try blocks, so a failed load still lets the
                // PDF control be shown and the picture box cleared, each failure with its own
                // message.
                try
                {

                    ScriptaUtil.Formulieren.LoadPDFFile(pdfBox, Imagebestandnaam);
                }
                catch (Exception ex)
                {
                    ScriptaUtil.ScriptaMessageBoxNew.Show("Foutmelding initialiseren Acrobat component: " + ex.Message + "\r\nBron: " + ex.Source.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
                }
                try
                {
                    pdfBox.Show();
                    // Clearing the image and sending the picture box to the back keeps the
                    // previous picture from staying visible behind the PDF control.
                    pictureBox.PictureBox.Image = null;
                    pictureBox.Visible = false;
                    pictureBox.SendToBack();
                    pdfBox.Visible = true;
                    pdfBox.CreateControl();
                }
                catch (Exception ex)
                {
                    ScriptaUtil.ScriptaMessageBoxNew.Show("Foutmelding initialiseren Acrobat component fase 2: " + ex.Message + "\r\nBron: " + ex.Source.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
                }

            }
            else
            {
                // Image.FromStream requires its stream to stay open for as long as the image is in
                // use.
                FileStream fstr = new FileStream(Imagebestandnaam, FileMode.Open, FileAccess.Read);
                pictureBox.PictureBox.Image = Image.FromStream(fstr);
                pdfBox.Visible = false;
                pictureBox.Visible = true;
            }
            return;
        }
        #endregion

        /// <summary>
        /// Guarded by the static OndernemingONBCreated flag. The first call per process inserts the
        /// placeholder company "ONB", but only when the companies table holds no rows at all; later
        /// calls return at once. The flag is set whether or not an insert ran, so the table check
        /// happens once per process. Being async void, the method returns to its caller at the
        /// first await.
        /// </summary>
        public static async void CreateOndernemingONB()
        {
            if (OndernemingONBCreated == true)
            {
                return;
            }

            // The placeholder row records the current user, the current date and time, and the
            // machine name.
            string SaveFieldList = "Insert into BS" + ScriptaUtil.Program.VestigingString + "Ondernemingen (Onderneming, Omschrijving, OndernemingGebruiker, OndernemingDatum, OndernemingComputer) " +
            "values ('ONB','Nog geen onderneming gedefinieerd', '" + ScriptaUtil.Program.Gebruiker + "', " + ScriptaUtil.ScriptaMySql.MaakMySqlDatumTijd(DateTime.Now, true) + ",'" + System.Environment.MachineName + "');";

            // The check reads the whole table and only looks at the row count, so any existing
            // company, of any name, prevents the insert.
            DataTable dtOndernemingen = DataTabellen.dtAlgemeen("Select * from BS" + ScriptaUtil.Program.VestigingString + "Ondernemingen;");
            if (dtOndernemingen.Rows.Count == 0)
            {
                await Formulieren.RunSQLAsync(SaveFieldList, true);
            }
            OndernemingONBCreated = true;
        }

        /// <summary>
        /// Marks every appointment of the patient on that date as treated. DatumBehandeling is
        /// parsed with Convert.ToDateTime under the current culture. PatientNummer goes into the
        /// SQL as text, so it must hold a plain number. Being async void, failures cannot be
        /// awaited; use ZetAfspraakAlsBehandeldAsync when the caller must wait for the update.
        /// </summary>
        public static async void ZetAfspraakAlsBehandeld(string PatientNummer, string DatumBehandeling)
        {
            string SaveFieldList = "Update BS" + ScriptaUtil.Program.VestigingString + "Afspraken set AfsprBehandeld = true where PatientNummer = " + PatientNummer + " and AfsprDatum = " + ScriptaUtil.ScriptaMySql.MaakMySqlDatum(Convert.ToDateTime(DatumBehandeling), true) + ";";
            await Formulieren.RunSQLAsync(SaveFieldList,true);

        }

        /// <summary>
        /// Same update as ZetAfspraakAlsBehandeld, but it returns a Task and calls the shared
        /// RunSQLAsync directly with its two extra flags.
        /// </summary>
        public static async System.Threading.Tasks.Task ZetAfspraakAlsBehandeldAsync(string PatientNummer, string DatumBehandeling)
        {
            string TabelNaam = "BS" + ScriptaUtil.Program.VestigingString + "Afspraken";
            string SaveFieldList = "Update " + TabelNaam + " set AfsprBehandeld = true where PatientNummer = " + PatientNummer + " and AfsprDatum = " + ScriptaUtil.ScriptaMySql.MaakMySqlDatum(Convert.ToDateTime(DatumBehandeling), true) + ";";
            await ScriptaUtil.ScriptaMySql.RunSQLAsync(SaveFieldList, "", true, true);

        }


        #region "Patient Informatie"
        /// <summary>
        /// Refreshes the shared Program.dtPatientInformatie for this patient and turns the result
        /// into a two-line tab name: the number, a CR LF, then the society name cut to 25
        /// characters. For patient 1234 whose name has 30 characters, the tab name is "1234\r\n"
        /// plus the first 25 characters. When the patient is not found, that column stays DBNull,
        /// whose ToString is empty, so the result is "1234\r\n".
        /// </summary>
        public static async System.Threading.Tasks.Task <string> MaakPatientTab(int PatientNummer)
        {
            string KolomPatientNaam = "PatientMaatschappelijkeNaam";

            // Adds the column set only on first use. AddPatientInformatie below needs those
            // columns to exist before it fills a new row.
            CreateDtPatientInformatie();
           
            DataRow drPatientInformatie =await AddPatientInformatie(PatientNummer);

            int n = Program.dtPatientInformatie.Rows.Count;

            //Dit moet worden ondervangen omdat een tab met deze naam niet tegelijk kan bestaan
            string PatientNaam = drPatientInformatie[KolomPatientNaam].ToString();
            
            // Pages are matched on the whole string, so the same patient must always produce the
            // same cut name to land on the same tab.
            if (PatientNaam.Length > 25)
            {
                PatientNaam = PatientNaam.Substring(0, 25);
            }

            return PatientNummer.ToString() + "\r\n" + PatientNaam;

        }

        /// <summary>
        /// Builds the schema of Program.dtPatientInformatie only once, because the Columns.Count
        /// check makes later calls do nothing. The column list here must cover every field that
        /// AddPatientInformatie writes, or that write throws.
        /// </summary>
        private static void CreateDtPatientInformatie()
        {
            if (Program.dtPatientInformatie.Columns.Count == 0)
            {
                Program.dtPatientInformatie.Columns.Add(new DataColumn("PatientNummer", typeof(int)));
                Program.dtPatientInformatie.Columns.Add(new DataColumn("PatientNaam", typeof(string)));
                Program.dtPatientInformatie.Columns.Add(new DataColumn("BetaaltContant", typeof(bool)));
                Program.dtPatientInformatie.Columns.Add(new DataColumn("PatientAdresOnjuist", typeof(bool)));
                Program.dtPatientInformatie.Columns.Add(new DataColumn("ZwarteLijst", typeof(bool)));
                Program.dtPatientInformatie.Columns.Add(new DataColumn("ContactAccounts", typeof(bool)));
                Program.dtPatientInformatie.Columns.Add(new DataColumn("PatientGeslacht", typeof(string)));
                Program.dtPatientInformatie.Columns.Add(new DataColumn("PatientEmail", typeof(string)));
                Program.dtPatientInformatie.Columns.Add(new DataColumn("PatientSofi", typeof(string)));
                Program.dtPatientInformatie.Columns.Add(new DataColumn("PatientGeenEmailAdres", typeof(bool)));
                Program.dtPatientInformatie.Columns.Add(new DataColumn("PatientOpmerking", typeof(string)));
                Program.dtPatientInformatie.Columns.Add(new DataColumn("PatientCodeNaamgebruik", typeof(int)));
                Program.dtPatientInformatie.Columns.Add(new DataColumn("PatientVoorvoegsel", typeof(string)));
                Program.dtPatientInformatie.Columns.Add(new DataColumn("PatientEchtgenootVoorvoegsel", typeof(string)));
                Program.dtPatientInformatie.Columns.Add(new DataColumn("PatientAchternaam", typeof(string)));
                Program.dtPatientInformatie.Columns.Add(new DataColumn("PatientVoorletters", typeof(string)));
                Program.dtPatientInformatie.Columns.Add(new DataColumn("PatientEchtgenoot", typeof(string)));
                Program.dtPatientInformatie.Columns.Add(new DataColumn("PatientMaatschappelijkeNaam", typeof(string)));
                Program.dtPatientInformatie.Columns.Add(new DataColumn("PAdrStraat", typeof(string)));
                Program.dtPatientInformatie.Columns.Add(new DataColumn("PAdrHuisNummer", typeof(string)));
                Program.dtPatientInformatie.Columns.Add(new DataColumn("PAdrHuisNummerToevoeging", typeof(string)));
                Program.dtPatientInformatie.Columns.Add(new DataColumn("PAdrPostcode", typeof(string)));
                Program.dtPatientInformatie.Columns.Add(new DataColumn("PAdrPlaats", typeof(string)));
                Program.dtPatientInformatie.Columns.Add(new DataColumn("PAdrTelefoon1", typeof(string)));
                Program.dtPatientInformatie.Columns.Add(new DataColumn("PAdrTelefoon2", typeof(string)));
                Program.dtPatientInformatie.Columns.Add(new DataColumn("PAdrTelefoon3", typeof(string)));
                Program.dtPatientInformatie.Columns.Add(new DataColumn("PAdrTelefoonOpm", typeof(string)));
                Program.dtPatientInformatie.Columns.Add(new DataColumn("PatientGeboorteDatum", typeof(DateTime)));
                Program.dtPatientInformatie.Columns.Add(new DataColumn("AfsprDatum", typeof(DateTime)));
                Program.dtPatientInformatie.Columns.Add(new DataColumn("AfsprTijd", typeof(TimeSpan)));
                Program.dtPatientInformatie.Columns.Add(new DataColumn("AfsprOpmerking", typeof(string)));
                Program.dtPatientInformatie.Columns.Add(new DataColumn("ArtsRoepnaam", typeof(string)));
                Program.dtPatientInformatie.Columns.Add(new DataColumn("SpecialismeOmschrijving", typeof(string)));
                Program.dtPatientInformatie.Columns.Add(new DataColumn("ZKVRoepnaam", typeof(string)));
                Program.dtPatientInformatie.Columns.Add(new DataColumn("PatZKVInschrijfNummer", typeof(string)));
            }
        }

        /// <summary>
        /// Fills one row of Program.dtPatientInformatie from four sources: the patient record, the
        /// address valid today, the most recent appointment with its specialism and doctor, and the
        /// current health insurer. The table is cleared first, so afterwards it holds only this
        /// patient's row, which is also returned. A missing patient still yields a row, holding the
        /// number and a not-found text as PatientNaam.
        /// </summary>
        private static async System.Threading.Tasks.Task<DataRow> AddPatientInformatie(int PatientNummer)
        {
            Program.dtPatientInformatie.Clear();
            DataTable dtPatient = DataTabellen.dtAlgemeen("select * from BS" + ScriptaUtil.Program.VestigingString + "Patient where PatientNummer = " + PatientNummer.ToString());
            DataRow drPatientInformatie = Program.dtPatientInformatie.NewRow();
            drPatientInformatie["PatientNummer"] = PatientNummer;

            if (dtPatient.Rows.Count == 0)
            {
                drPatientInformatie["PatientNaam"] = "Patient " + PatientNummer.ToString() + " niet gevonden";
            }
            else
            {
                string PatientNaam = dtPatient.Rows[0]["PatientNaam"].ToString();
                // When the stored name contains "System", the record is read once more and the
                // name from that second read is used.
                if (PatientNaam.IndexOf("System") > -1)
                {
                    dtPatient = DataTabellen.dtAlgemeen("select * from BS" + ScriptaUtil.Program.VestigingString + "Patient where PatientNummer = " + PatientNummer.ToString());
                    PatientNaam = dtPatient.Rows[0]["PatientNaam"].ToString();
                }
                drPatientInformatie["PatientNaam"] = PatientNaam;
                drPatientInformatie["PatientCodeNaamgebruik"] = dtPatient.Rows[0]["PatientCodeNaamgebruik"];
                // A birth date that Convert.ToDateTime cannot convert, such as DBNull, is replaced
                // by the fixed placeholder date in the catch instead of stopping the load.
                try
                {
                    drPatientInformatie["PatientGeboorteDatum"] = Convert.ToDateTime(dtPatient.Rows[0]["PatientGeboorteDatum"]);
                }
                catch
                {
                    drPatientInformatie["PatientGeboorteDatum"] = new DateTime(1900, 1, 1);
                }
                drPatientInformatie["PatientOpmerking"] = dtPatient.Rows[0]["PatientOpmerking"].ToString();
                // Convert.ToBoolean throws on DBNull, so the four flags and PatientGeenEmailAdres
                // must be filled in the patient table for the load to succeed.
                drPatientInformatie["BetaaltContant"] = Convert.ToBoolean(dtPatient.Rows[0]["BetaaltContant"]);
                drPatientInformatie["PatientAdresOnjuist"] = Convert.ToBoolean(dtPatient.Rows[0]["PatientAdresOnjuist"]);
                drPatientInformatie["ZwarteLijst"] = Convert.ToBoolean(dtPatient.Rows[0]["ZwarteLijst"]);
                drPatientInformatie["ContactAccounts"] = Convert.ToBoolean(dtPatient.Rows[0]["ContactAccounts"]);
                drPatientInformatie["PatientGeslacht"] = dtPatient.Rows[0]["PatientGeslacht"].ToString();
                drPatientInformatie["PatientEmail"] = dtPatient.Rows[0]["PatientEmail"].ToString();
                drPatientInformatie["PatientSofi"] = dtPatient.Rows[0]["PatientSofi"].ToString();
                drPatientInformatie["PatientGeenEmailAdres"] = Convert.ToBoolean(dtPatient.Rows[0]["PatientGeenEmailAdres"]);
                drPatientInformatie["PatientOpmerking"] = dtPatient.Rows[0]["PatientOpmerking"].ToString();
                drPatientInformatie["PatientCodeNaamGebruik"] = Convert.ToInt32(dtPatient.Rows[0]["PatientCodeNaamGebruik"]);
                drPatientInformatie["PatientVoorvoegsel"] = dtPatient.Rows[0]["PatientVoorvoegsel"].ToString();
                drPatientInformatie["PatientEchtgenootVoorvoegsel"] = dtPatient.Rows[0]["PatientEchtgenootVoorvoegsel"].ToString();
                drPatientInformatie["PatientAchternaam"] = dtPatient.Rows[0]["PatientAchternaam"].ToString();
                drPatientInformatie["PatientVoorletters"] = dtPatient.Rows[0]["PatientVoorletters"].ToString();
                drPatientInformatie["PatientEchtgenoot"] = dtPatient.Rows[0]["PatientEchtgenoot"].ToString();
                drPatientInformatie["PatientMaatschappelijkeNaam"] = dtPatient.Rows[0]["PatientMaatschappelijkeNaam"].ToString();
            }

            // Only the first row of the current-address result is used. With no current address,
            // the address columns stay DBNull.
            DataTable dtAdres = await DataTabellen.dtAdresActueel(DateTime.Today, PatientNummer);
            if (dtAdres.Rows.Count > 0)
            {
                drPatientInformatie["PAdrStraat"] = dtAdres.Rows[0]["PAdrStraat"].ToString();
                drPatientInformatie["PAdrHuisNummer"] = dtAdres.Rows[0]["PAdrHuisNummer"].ToString();
                drPatientInformatie["PAdrHuisNummerToevoeging"] = dtAdres.Rows[0]["PAdrHuisNummerToevoeging"].ToString();
                drPatientInformatie["PAdrPostcode"] = dtAdres.Rows[0]["PAdrPostcode"].ToString();
                drPatientInformatie["PAdrPlaats"] = dtAdres.Rows[0]["PAdrPlaats"].ToString();
                drPatientInformatie["PAdrTelefoon1"] = dtAdres.Rows[0]["PAdrTelefoon1"].ToString();
                drPatientInformatie["PAdrTelefoon2"] = dtAdres.Rows[0]["PAdrTelefoon2"].ToString();
                drPatientInformatie["PAdrTelefoon3"] = dtAdres.Rows[0]["PAdrTelefoon3"].ToString();
                drPatientInformatie["PAdrTelefoonOpm"] = dtAdres.Rows[0]["PAdrTelefoonOpm"].ToString();
            }

            // The inner joins leave out appointments whose specialism or doctor has no match. The
            // DESC order puts the latest appointment in row 0.
            DataTable dtAfspraken = DataTabellen.dtAlgemeen("Select Afspraken.*, Specialismen.SpecialismeOmschrijving, Artsen.ArtsRoepnaam " +
                " from BS" + ScriptaUtil.Program.VestigingString + "Afspraken as Afspraken " +
                " inner join BS" + ScriptaUtil.Program.VestigingString + "Specialismen as Specialismen " +
                " on Afspraken.AfsprSpecialisme = Specialismen.SpecialismeCode " +
                " inner join BS" + ScriptaUtil.Program.VestigingString + "Artsen as Artsen " +
                " on Afspraken.ArtsNummer = Artsen.ArtsNummer " +
                " where PatientNummer = " + PatientNummer.ToString() + " order by AfsprDatum DESC;");
            if (dtAfspraken.Rows.Count == 0)
            {
                // With no appointment, only the remark is set; the date, time, doctor and
                // specialism columns stay DBNull.
                drPatientInformatie["AfsprOpmerking"] = "Geen afspraak gevonden";
            }
            else
            {
                // Conversion errors in the appointment fields are shown only to staff
                // (ScriptaMedewerker). Fields written before the failing one keep their values.
                try
                {
                    drPatientInformatie["AfsprDatum"] = Convert.ToDateTime(dtAfspraken.Rows[0]["AfsprDatum"]);
                    drPatientInformatie["AfsprTijd"] = dtAfspraken.Rows[0]["AfsprTijd"];
                    drPatientInformatie["AfsprOpmerking"] = dtAfspraken.Rows[0]["AfsprOpmerking"].ToString();
                    drPatientInformatie["Artsroepnaam"] = dtAfspraken.Rows[0]["ArtsRoepnaam"].ToString();
                    drPatientInformatie["SpecialismeOmschrijving"] = dtAfspraken.Rows[0]["SpecialismeOmschrijving"].ToString();
                }
                catch (Exception ex)
                {
                    if (ScriptaUtil.Program.ScriptaMedewerker)
                    {
                        ScriptaUtil.ScriptaMessageBoxNew.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
                    }
                }
            }

            // clPatientZKV performs its own lookup; its insurer call name and policy number are
            // copied exactly as it returns them.
            clPatientZKV PatientZKV = new clPatientZKV();
            PatientZKV.pubPatientNummer = PatientNummer;
            PatientZKV.fncZoekPatientZKV();
            drPatientInformatie["ZKVRoepnaam"] = PatientZKV.pubZKVRoepNaam;
            drPatientInformatie["PatZKVInschrijfNummer"] = PatientZKV.pubPolisNummer;

            // Any existing row for this patient number is deleted before the new row is added to
            // the shared table.
            DataRow[] drBestaand = Program.dtPatientInformatie.Select("PatientNummer = " + PatientNummer.ToString());
            if (drBestaand.GetUpperBound(0) > -1)
            {
                DataRow drOud = drBestaand[0];
                int RijIndex = drOud.Table.Rows.IndexOf(drOud);
                Program.dtPatientInformatie.Rows[RijIndex].Delete();
            }
            Program.dtPatientInformatie.Rows.Add(drPatientInformatie);
            return drPatientInformatie;
        }
        #endregion
        //dit is een doorverwijzing naar de algemene functie
        public static string VervangBijzondereLetters(string Origineel)
        {

            return ScriptaUtil.Computer.VervangBijzondereLetters(Origineel);
        }

        #region "Stamgegevens versie 2014"
        /// <summary>
        /// Reads one per-machine setting: the row that matches description, user and this machine's
        /// name. It returns that row's sWaarde, or an empty string when no row exists, so an unset
        /// setting and an empty one look the same to the caller. The query goes to the server
        /// numbered ServerNummer.
        /// </summary>
        public static string ComputerInstellingLaadString(int Vestiging, int ServerNummer, string OmschrijvingComputerInstelling, string Gebruiker)
        {
            string SQLString;
            SQLString = "Select * from BS" + ScriptaUtil.Program.VestigingString + "ComputerInstellingen where Omschrijving = '" + ScriptaUtil.Formulieren.EscapeQuotes(OmschrijvingComputerInstelling) + "' and Gebruiker = '" + ScriptaUtil.Formulieren.EscapeQuotes(Gebruiker) + "' and Computer = '" + Environment.MachineName + "';";
       
            // The description and user are quote-escaped, while the machine name is taken as is
            // from Environment.MachineName.
            DataTable dt1 = DataTabellen.dtAlgemeen(SQLString, ServerNummer);
            if (dt1.Rows.Count == 0)
            {
                return "";
            }
            else
            {
                return dt1.Rows[0]["sWaarde"].ToString();
            }
        }
        /// <summary>
        /// Writes a per-machine setting for this user. When no row matches description, user and
        /// machine, it inserts a new row keyed by a number from the system counter. Otherwise it
        /// updates value and date on the matching rows. It returns true once the statement has been
        /// sent, and false when the counter or the statement throws. The first lookup sits outside
        /// the try, so its errors reach the caller.
        /// </summary>
        public static async Task<bool> ComputerInstellingSaveString(int Vestiging, int ServerNummer, string OmschrijvingComputerInstelling, string Gebruiker, string InstellingsWaarde)
        {
            string Vrstgstr = Program.VestigingString;
            string SQLString = "Select * from BS" + Vrstgstr + "ComputerInstellingen where Omschrijving = '" + ScriptaUtil.Formulieren.EscapeQuotes(OmschrijvingComputerInstelling) + "' and Gebruiker = '" + ScriptaUtil.Formulieren.EscapeQuotes(Gebruiker) + "'  and Computer = '" + Environment.MachineName + "';";

            DataTable dt1 = DataTabellen.dtAlgemeen(SQLString, ServerNummer);
           
            try
            {
                // Both branches stamp the row with today's date, so the date always shows the last
                // save.
                if (dt1.Rows.Count == 0)
                {
                    string TabelNaam = "BS" + Vrstgstr + "ComputerInstellingen";
                    int ComputerInstellingNummer = await DataTabellen.HaalSysteemTabelInt(Vestiging,122);

                    SQLString = "Insert into " + TabelNaam + " (ComputerInstellingNummer,  Gebruiker, Omschrijving, Computer, Datum, sWaarde) Values (" + ComputerInstellingNummer.ToString() + ", '" + ScriptaUtil.Formulieren.EscapeQuotes(Gebruiker) + "', '" + ScriptaUtil.Formulieren.EscapeQuotes(OmschrijvingComputerInstelling) + "', '" + Environment.MachineName + "', " + ScriptaUtil.ScriptaMySql.MaakMySqlDatum(DateTime.Today, true) + ",'" + ScriptaUtil.Formulieren.EscapeQuotes(InstellingsWaarde) + "');";
                    await RunSQLAsync(SQLString, true);
                }
                else
                {
                    // The update uses the same three-part condition as the lookup, so it changes
                    // exactly the rows the lookup found.
                    SQLString = "Update BS" + Vrstgstr + "ComputerInstellingen set Datum = " + ScriptaUtil.ScriptaMySql.MaakMySqlDatum(DateTime.Today, true) + ", sWaarde = '" + ScriptaUtil.Formulieren.EscapeQuotes(InstellingsWaarde) + "' where Omschrijving = '" + ScriptaUtil.Formulieren.EscapeQuotes(OmschrijvingComputerInstelling) + "' and Gebruiker = '" + ScriptaUtil.Formulieren.EscapeQuotes(Gebruiker) + "'  and Computer = '" + Environment.MachineName + "';";
                    await RunSQLAsync(SQLString, true);
                }

                return true;

            }
            catch 
            {
                return false;
            }
            
        }

        #endregion

        #region "AanvraagMenu"

        public static string ZoekAfzenderEmailAdres(string SpecialismeCode, string DefaultEmailAdres)
        {
            return DefaultEmailAdres;
        }

        #endregion
        #region "Patient Dossier"

        /// <summary>
        /// Writes one log-book row for a patient action. Vestiging -2 means the current branch. A
        /// value of -1 selects the shared table by its full name BSccLogboek. Any other value uses
        /// "Logboek", and BewaarGegevens then prefixes it with "BS" and the branch string because
        /// Vestiging is above -1. Being async void, callers cannot wait for the row to be stored.
        /// </summary>
        public static async void BewaarLogboek(int PatientNummer, string Formulier, string Aantekening, string Actie = "", int Vestiging = -2)
        {
            if (Vestiging==-2)
            {
                Vestiging = Program.Vestiging;
            }
            string TabelNaam;
            if (Vestiging == -1)
            {
                TabelNaam = "BSccLogboek";
            }
            else
            {
                TabelNaam = "Logboek";
            }
            string[] velden = new string[] { "LogboekDatum", "LogboekGebruiker", "LogboekFormulier", "LogboekAantekening", "LogboekPatientNummer", "LogboekComputer", "LogboekActie" };
            // Each value carries its own SQL quoting. Text values go in single quotes. The note
            // goes in double quotes, with any double quote inside turned into a single quote so
            // the literal stays closed. The date is used as MaakMySqlDatum returns it.
            string[] waardes = new string[] { ScriptaUtil.ScriptaMySql.MaakMySqlDatum(DateTime.Today), "'" + ScriptaUtil.Program.Gebruiker + "'", "'" + Formulier + "'", "\"" + Aantekening.Replace("\"", "'") + "\"", "'" + PatientNummer.ToString() + "'", "'" + Environment.MachineName + "'", "'" + Actie + "'" };
            // The new key comes from the LogboekNummer counter of the chosen branch. It is passed
            // to BewaarGegevens as the integer key, with AlleenToevoegen false.
            int LogboekNummer =await DataTabellen.HaalSysteemTabelIntOpNaamAsync("LogboekNummer", Vestiging);
            await BewaarGegevens(TabelNaam, Vestiging, "", LogboekNummer, "LogboekNummer", velden, waardes,false);
        }


        /// <summary>
        /// Records a free-text reason for a parallel DBC, with today's date and the given user,
        /// keyed by a new number from the system counter. Being async void, the caller does not
        /// wait for the insert.
        /// </summary>
        public static async void BewaarParallel(string Reden, int Vestiging, string Gebruiker, string ConnectString)
        {
            string VestStr = ScriptaUtil.Program.VestigingString;
            int DBCParallelNummer = await DataTabellen.HaalSysteemTabelInt(Vestiging, 176);

            string SQLText = "Insert into BS" + VestStr + "PatientDBCParallel (DBCParallelNummer, DBCParallelDatum, DBCParallelGebruiker, DBCParallelAantekening)  " +
                "values (" + DBCParallelNummer.ToString() + ", " + ScriptaUtil.ScriptaMySql.MaakMySqlDatum(DateTime.Today, true) + ", '" + Gebruiker + "', '" + ScriptaUtil.Formulieren.EscapeQuotes(Reden) + "');";


            await Formulieren.RunSQLAsync(SQLText, true);

        }



        #region "DBC Verrichtingen"


        /// <summary>
        /// Controleert of de combinatie van diagnose en behandelas bestaat
        /// </summary>
        /// <param name="NieuweDBC">Als dit True is wordt er additioneel gecontroleerd op bestaande DBCs</param>
        public static bool TestDBC(int Vestiging, string SpecialismeNummer, string DiagnoseCode, string BehandelAs, int PatientNummer, bool NieuweDBC, string ZorgTypeCode)
        {
            // ToonMessages is fixed to true here, so the warnings and the yes/no question of the
            // full overload are shown.
            return TestDBC(Vestiging, SpecialismeNummer, DiagnoseCode, BehandelAs, PatientNummer, NieuweDBC, true, ZorgTypeCode);
        }
        /// <summary>
        /// Validates a diagnosis and treatment-axis pair, but only for specialism numbers below
        /// 1000; any higher number returns true without a query, and a non-numeric number makes
        /// Convert.ToInt32 throw. The pair must exist in the end-class table with an empty
        /// AfloopDatum, or the method returns false. For a new DBC, any DBC of the patient begun
        /// within the last 365 days, with BehandelasGevalideerd other than '14', triggers a yes/no
        /// question. Any answer but Yes returns false.
        /// </summary>
        public static bool TestDBC(int Vestiging, string SpecialismeNummer, string DiagnoseCode, string BehandelAs, int PatientNummer, bool NieuweDBC, bool ToonMessages, string ZorgTypeCode)
        {

            if (Convert.ToInt32(SpecialismeNummer) < 1000)
            {
                // The isnull(AfloopDatum) condition restricts the lookup to combinations that have
                // no end date filled in.
                string SQLText1 = "Select DBCDeclaratieCodeverzekerdeZorg, IndicatieMachtigingVereist from BSccEindklasseTabel " +
             "where DiagnoseCode = '" + ScriptaUtil.Formulieren.EscapeQuotes(DiagnoseCode) +
             "' and SpecialismecodeAGB = '" + ScriptaUtil.Formulieren.EscapeQuotes(SpecialismeNummer) + "' and AfgeleideBehandeling = '" + ScriptaUtil.Formulieren.EscapeQuotes(BehandelAs) +
             "' and isnull(AfloopDatum);";

                DataTable dt = DataTabellen.dtAlgemeen(SQLText1);

                if (dt.Rows.Count == 0)
                {
                    if (ToonMessages == true)
                    {
                        ScriptaUtil.ScriptaMessageBoxNew.Show("Dit is een niet bestaanbare combinatie van diagnose en behandelas, bewaren afgebroken", "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
                    }
                    return false;
                }
                // This notice only informs the user and does not change the result. Values such as
                // "J" or " j " also match after ToLower and Trim.
                if (dt.Rows[0]["IndicatieMachtigingVereist"].ToString().ToLower().Trim() == "j")
                {
                    ScriptaUtil.ScriptaMessageBoxNew.Show("Voor deze DBC is een machtiging vereist.", "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
                }
                if (NieuweDBC == true)
                {
                    // 365 days are counted back from today. Because the query uses '>', a DBC that
                    // began exactly 365 days ago is not counted.
                    TimeSpan tsZoekTotDatum = new TimeSpan(365, 0, 0, 0, 0);

                    string SQLText = "Select * from BS" + ScriptaUtil.Program.VestigingString + "PatientDBC where PatientNummer = " + PatientNummer.ToString() +
                        " and BeginDatum > " + ScriptaUtil.ScriptaMySql.MaakMySqlDatum(DateTime.Today - tsZoekTotDatum, true) +
                        " and HoofdDiagnoseCode = '" + ScriptaUtil.Formulieren.EscapeQuotes(DiagnoseCode) + "' and BehandelasGevalideerd <> '14' and ZorgTypeCode = '" + ScriptaUtil.Formulieren.EscapeQuotes(ZorgTypeCode) + "';";
                    DataTabellen.dtAlgemeen(SQLText);

                    DataTable dt1;

                    //als er binnen een jaar al een dbc open is, moet een nieuwe zorgvraag worden bevestigd
                    dt1 = DataTabellen.dtAlgemeen("Select * from BS" + ScriptaUtil.Program.VestigingString + "PatientDBC where PatientNummer = " + PatientNummer.ToString() + " and BeginDatum > " + ScriptaUtil.ScriptaMySql.MaakMySqlDatum(DateTime.Today - tsZoekTotDatum, true) + " and BehandelasGevalideerd <> '14';");
                    if (dt1.Rows.Count > 0)
                    {
                        // Short-circuit: with ToonMessages false the question is never asked, and
                        // an existing recent DBC does not stop the method from returning true.
                        if (ToonMessages == true && ScriptaUtil.ScriptaMessageBoxNew.Show("Er is al een DBC van minder dan een jaar oud, weet u zeker dat er een nieuwe zorgvraag is ?", "Nieuwe zorgvraag", MessageBoxButtons.YesNo, MessageBoxIcon.Error, true, "", "n/a") != DialogResult.Yes)
                        {
                            ScriptaUtil.ScriptaMessageBoxNew.Show("Bewaren afgebroken", "", MessageBoxButtons.OK, MessageBoxIcon.None, false, "", "n/a");
                            return false;
                        }
                    }

                }
            }
            return true;
        }
        #endregion


        #endregion

        #region "******ADD CRUD DATAGRIDVIEW KOLOMMEN*********"

        /// <summary>
        /// Voegt een checkbox kolom met databinding toe aan de datagridview
        /// </summary>
        public static void AddCheckBoxKolom(string Kolomnaam, string Header, string DataEigenschap, int Breedte, DataGridView dgv)
        {
            // A non-zero Breedte becomes a FillWeight, so widths are shares of the grid's width
            // rather than pixels: columns with 5 and 10 split the fill space 1:2. Zero hides the
            // column instead. A negative value is rejected, because FillWeight must be above zero.
            DataGridViewCheckBoxColumn ColBox = new DataGridViewCheckBoxColumn();

            ColBox.DataPropertyName = DataEigenschap;
            ColBox.HeaderText = Header;
            ColBox.Name = Kolomnaam;
            // The column is added first and then looked up again by name for its sizing, so
            // Kolomnaam must be unique in the grid.
            dgv.Columns.Add(ColBox);


            if (Breedte != 0)
            {
                dgv.Columns[ColBox.Name].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                dgv.Columns[ColBox.Name].FillWeight = Breedte;
            }
            else
            {
                dgv.Columns[ColBox.Name].Visible = false;
            }

        }
        #endregion

        #region "Factuurbestanden"
        /// <summary>
        /// Zoekt als eerste naar de encrypted instelling, gebeurt dat niet dan wordt naar de niet encrypted instelling gekeken
        /// </summary>
        /// <param name="FactuurPad">geeft het factuurpath terug waarin de factuur moet/kan worden bewaard</param>
        /// <returns>True als de procedure succesvol wordt afgewerkt/false als het niet lukt.</returns>
        public static bool ZoekFactuurPad(out string FactuurPad)
        {
            return ZoekFactuurPad(out FactuurPad, true);
        }
        /// <summary>
        /// Looks up this machine's invoice-file folder. It tries the encrypted setting first,
        /// decrypted with Program.ScriptaCode. If that row is missing, it makes one recursive call
        /// with ZoekEncrypted false to read the plain setting. Without either row it explains where
        /// to set the folder and returns false. With a row, it still returns false when the folder
        /// check fails.
        /// </summary>
        public static bool ZoekFactuurPad(out string FactuurPad, bool ZoekEncrypted)
        {
            // Only the machine name and the fixed setting name select the row, so one setting
            // serves every user on this computer.
            string SqlRecordset = " Select * from BS" + ScriptaUtil.Program.VestigingString + "ComputerInstellingen where Computer = '" + Environment.MachineName + "' and Omschrijving = 'FactuurBestandenEncrypted'";
            if (!ZoekEncrypted)
            {
                SqlRecordset = " Select * from BS" + ScriptaUtil.Program.VestigingString + "ComputerInstellingen where Computer = '" + Environment.MachineName + "' and Omschrijving = 'Factuurbestanden'";
            }
            try
            {
                // With debug messages on, the query is copied to the clipboard. Clipboard errors
                // are ignored so they cannot stop the lookup.
                if (Program.ShowDebugMessages == true)
                {
                    System.Windows.Forms.Clipboard.SetText(SqlRecordset);
                }
            }
            catch
            {

            }

            DataTable dtOpenDataTable = DataTabellen.dtAlgemeen(SqlRecordset);
            FactuurPad = "";
            if (dtOpenDataTable.Rows.Count == 0)
            {

                if (ZoekEncrypted)
                {
                    // The recursion stops after one level, because the second call passes false
                    // and ends in the message branch when its row is missing too.
                    return ZoekFactuurPad(out FactuurPad, false);
                }

                ScriptaUtil.ScriptaMessageBoxNew.Show("Factuurpad is niet ingesteld op deze computer, bewerking afgebroken\r\nGa naar Instellingen\\Opties\\ComputerInstellingen tabblad Bestanden\r\n om in te stellen waar de factuurbestanden opgeslagen moeten worden.", "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
                return false;
            }
            else
            {
                if (ZoekEncrypted)
                {
                    // Only the encrypted path decrypts. The plain path takes sWaarde as stored, so
                    // the two settings hold the folder in different forms.
                    FactuurPad = ScriptaUtil.Encryptie.Decrypt(dtOpenDataTable.Rows[0]["sWaarde"].ToString(), true, Program.ScriptaCode);
                }
                else
                {
                    FactuurPad = dtOpenDataTable.Rows[0]["sWaarde"].ToString();
                }
                if (!ScriptaUtil.Computer.BestaatMyFiles(FactuurPad, "Factuurbestandenpad niet gevonden"))
                {
                    return false;
                }

            }
            return true;
        }
        #endregion

        #region "OpenMaintFormulier"

        /// <summary>
        /// Reads the form name from row 0 of Program.dtGebruikers. An empty setting falls back to
        /// FrmBSPatientBehandelingen, and an empty users table makes the row lookup throw.
        /// </summary>
        public static string ZoekFormulierInPatientDossier()
        {
            string Formulier = Program.dtGebruikers.Rows[0]["PatientDossierFormulier"].ToString();
            if (Formulier == "")
            {
                Formulier = "FrmBSPatientBehandelingen";
            }
            return Formulier;
        }

        #endregion




        /// <summary>
        ///  Deze functie bewaart een foutmelding in de tabel BSxxxFoutmeldingen
        /// </summary>
        /// <param name="FormulierNaam">De naam van het formulier waarin de procedure is uitgevoerd of de naam van het object</param>
        /// <param name="e">De exception van de aanroepende procedure</param>
        /// <param name="PlaatsVanDeFout">De routine of methode waarin de fout is opgetreden</param>
        public static async void BewaarFoutmelding(string FormulierNaam, Exception e, string PlaatsVanDeFout)
        {
            // The table name follows the current branch. The number is fetched from the system
            // counter before the shared helper writes the row, with the user and machine name
            // combined as the origin text.
            string TabelNaam = "BS" + ScriptaUtil.Program.VestigingString + "Foutmeldingen";

            string ConnString =Program.ConnectString;
            int Foutmeldingnummer = await DataTabellen.HaalSysteemTabelInt(ScriptaUtil.Program.Vestiging, 800);
            ScriptaUtil.ScriptaUtils.BewaarFoutmelding(ConnString, TabelNaam, Program.Gebruiker+ " " + System.Environment.MachineName, FormulierNaam, Foutmeldingnummer, e, PlaatsVanDeFout, Program.ConnectStringRead);


        }

        public static async System.Threading.Tasks.Task BewaarFoutmeldingAsync(string FormulierNaam, Exception e, string PlaatsVanDeFout)
        {
            string TabelNaam = "BS" + ScriptaUtil.Program.VestigingString + "Foutmeldingen";

            // Only e.Message and PlaatsVanDeFout reach the shared helper, together with an empty
            // extra text.
            await ScriptaUtil.Formulieren.ScriptaFoutmeldingAsync(e.Message, PlaatsVanDeFout, "");


        }


        /// <summary>
        /// Upper-cases the first character and keeps the rest as is, so "heer" becomes "Heer". An
        /// empty string is returned unchanged, and null throws on Length.
        /// </summary>
        private static string TurnFirstToUpper(string input)
        {
            if (input.Length == 0)
            {
                return input;
            }
            string FirstLetter = input.Substring(0, 1).ToUpper();
            return FirstLetter + input.Remove(0, 1);
        }



        /// <summary>
        /// 7 algemene velden
        /// </summary>
        private static string[,] ArrayVeldenAlgemeen(string Gebruiker)
        {
            // Looks up the signatory by user name. A user without a row leaves the signatory field
            // empty.
            DataTable dt1 = DataTabellen.dtAlgemeen("Select * from BSccGebruikers where Gebruikersnaam = '" + ScriptaUtil.Formulieren.EscapeQuotes(Gebruiker) + "';");

            TimeSpan TS = new TimeSpan(7, 0, 0, 0);
            DateTime VolgendeWeek = DateTime.Today + TS;

            // Builds seven name/value pairs for VervangVelden. The d-M-yyyy format has no leading
            // zeros, so day 5 of month 3 renders as 5-3 followed by the year. The short and long
            // formats follow the current culture.
            string[,] ArrayAlgemeenVelden = new string[7, 2];
            ArrayAlgemeenVelden[0, 0] = "datumvandaag";
            ArrayAlgemeenVelden[0, 1] = DateTime.Today.ToString("d-M-yyyy");
            ArrayAlgemeenVelden[1, 0] = "datumvandaaglang";
            ArrayAlgemeenVelden[1, 1] = DateTime.Today.ToLongDateString();
            ArrayAlgemeenVelden[2, 0] = "datumvandaagmaand";
            ArrayAlgemeenVelden[2, 1] = DateTime.Today.ToString("d MMMM yyyy");
            ArrayAlgemeenVelden[3, 0] = "datumvandaagkort";
            ArrayAlgemeenVelden[3, 1] = DateTime.Today.ToShortDateString();
            ArrayAlgemeenVelden[4, 0] = "volgendeweek";
            // volgendeweek is today plus seven days, in the culture's short date format.
            ArrayAlgemeenVelden[4, 1] = VolgendeWeek.ToShortDateString();
            ArrayAlgemeenVelden[5, 0] = "gebruiker";
            ArrayAlgemeenVelden[5, 1] = Gebruiker;
            ArrayAlgemeenVelden[6, 0] = "gebruikerondertekenaar";
            ArrayAlgemeenVelden[6, 1] = "";
            if (dt1.Rows.Count > 0)
            {
                ArrayAlgemeenVelden[6, 1] = dt1.Rows[0]["GebruikerOndertekenaar"].ToString();
            }


            return ArrayAlgemeenVelden;

        }

        /// <summary>
        /// 2 velden voor de DBC
        /// </summary>
        private static string[,] ArrayVeldenDBC(int Vestiging, int DBCNummer)
        {
            // The branch number is padded to three digits, so 7 becomes "007", instead of being
            // taken from Program.VestigingString. Without a DBC row the method returns null, and
            // VervangVelden throws on a null array, so callers must check the result first.
            DataTable dt1 = DataTabellen.dtAlgemeen("Select * from BS" + Vestiging.ToString().PadLeft(3, '0') + "PatientDBC where DBCNummer = " + DBCNummer.ToString() + ";");
            if (dt1.Rows.Count==0)
            {
                return null;
            }

            string[,] ArrayPatientVelden = new string[2, 2];
            ArrayPatientVelden[0, 0] = "dbcprestatiecode";
            ArrayPatientVelden[0, 1] = dt1.Rows[0]["DBCCode"].ToString();
            ArrayPatientVelden[1, 0] = "dbcbegindatumshort";
            // Convert.ToDateTime throws when BeginDatum is DBNull.
            ArrayPatientVelden[1, 1] = Convert.ToDateTime(dt1.Rows[0]["BeginDatum"]).ToShortDateString();

            return ArrayPatientVelden;

        }

        /// <summary>
        /// 15 velden voor patiënt
        /// </summary>
        private static async System.Threading.Tasks.Task<string[,]> ArrayVeldenPatient(int Vestiging, int PatientNummer)
        {
            // Loads the patient through the data-layer PatientDossier and maps 15 placeholders.
            // The surname is voorvoegsel and achternaam joined by a space and trimmed, so an empty
            // voorvoegsel leaves just the surname.
            BeterSysDataLayer.Patient.Patient clPat = await BeterSysDataLayer.Patient.Patient.PatientDossier(PatientNummer);
            string PatientAchternaam = (clPat.pubPatientVoorvoegsel + " " + clPat.pubPatientAchternaam).Trim();

            string[,] ArrayPatientVelden = new string[15, 2];
            ArrayPatientVelden[0, 0] = "patientachternaam";
            ArrayPatientVelden[0, 1] = PatientAchternaam;
            ArrayPatientVelden[1, 0] = "patientgeslacht";
            // Gender "M" in any case gives heer or Heer. Every other value, empty included, gives
            // mevrouw or Mevrouw.
            ArrayPatientVelden[1, 1] = ((clPat.pubPatientGeslacht.ToUpper() == "M") ? "heer" : "mevrouw");
            ArrayPatientVelden[2, 0] = "patientgeslachtU";
            ArrayPatientVelden[2, 1] = ((clPat.pubPatientGeslacht.ToUpper() == "M") ? "Heer" : "Mevrouw");
            ArrayPatientVelden[3, 0] = "patientgeboortenaam";
            ArrayPatientVelden[3, 1] = (clPat.pubPatientVoorvoegsel + " " + clPat.pubPatientAchternaam).Trim();
            ArrayPatientVelden[4, 0] = "patientvoorletters";
            ArrayPatientVelden[4, 1] = clPat.pubPatientVoorletters;
            ArrayPatientVelden[5, 0] = "patientvoornaam";
            ArrayPatientVelden[5, 1] = clPat.pubPatientVoornaam;
            ArrayPatientVelden[6, 0] = "patientnummer";
            ArrayPatientVelden[6, 1] = PatientNummer.ToString();
            ArrayPatientVelden[7, 0] = "patientbriefaanhef";
            ArrayPatientVelden[7, 1] = clPat.pubAanhefnaam; 
            ArrayPatientVelden[8, 0] = "patientgeboortedatum";
            ArrayPatientVelden[8, 1] = clPat.pubPatientGeboorteDatum.ToString("d-M-yyyy");
            ArrayPatientVelden[9, 0] = "patientbsn";
            ArrayPatientVelden[9, 1] = clPat.pubPatientSofi;
            ArrayPatientVelden[10, 0] = "patientnaam";
            ArrayPatientVelden[10, 1] = clPat.pubPatientNaam;
            ArrayPatientVelden[11, 0] = "patientaanhef";
            ArrayPatientVelden[11, 1] = clPat.pubAanhefnaam;
            ArrayPatientVelden[12, 0] = "patientnaamaanhef";
            ArrayPatientVelden[12, 1] = PatientAchternaam;
            ArrayPatientVelden[13, 0] = "patientaanhefIU";
            // Only this entry passes through TurnFirstToUpper; patientaanhefU below keeps the
            // aanhef exactly as stored.
            ArrayPatientVelden[13, 1] = TurnFirstToUpper(clPat.pubAanhefnaam);
            ArrayPatientVelden[14, 0] = "patientaanhefU";
            ArrayPatientVelden[14, 1] = clPat.pubAanhefnaam;

            return ArrayPatientVelden;

        }

        /// <summary>
        /// Builds a salutation from a patient row. Operator precedence decides the shape: the
        /// conditional yields "heer" for M, or "mevrouw " plus the voorvoegsel otherwise, then the
        /// trimmed result gets a space and the surname. M with surname Achternaam gives "heer
        /// Achternaam"; another gender with voorvoegsel "de" gives "mevrouw de Achternaam".
        /// Convert.ToInt32 throws when PatientCodeNaamgebruik is DBNull.
        /// </summary>
        private static string patientbriefaanhef(DataRow drPatient)
        {
            string achternaam = drPatient["PatientAchternaam"].ToString();

            //2,3 en 4 zijn anders
            int intNaamgebruik = Convert.ToInt32(drPatient["PatientCodeNaamgebruik"]);
            if (intNaamgebruik == 2)
            {
                achternaam = drPatient["PatientAchternaam"].ToString();
            }
            else if (intNaamgebruik == 3)
            {
                achternaam = drPatient["PatientAchternaam"].ToString();
            }
            else if (intNaamgebruik == 4)
            {
                achternaam = drPatient["PatientAchternaam"].ToString();
            }

            return ((drPatient["PatientGeslacht"].ToString().ToUpper() == "M") ? "heer" : "mevrouw " + drPatient["PatientVoorvoegsel"].ToString()).Trim() + " " + achternaam;

        }

        #region "Emails"


        /// <summary>
        /// Binds the active e-mail subjects of one type, sorted by description, to the combo box.
        /// The number column has width 0 and serves as the value, while the description column is
        /// shown.
        /// </summary>
        public static void vulEmailOnderwerpen(ref MultiColumnComboBox mcbEmailOnderwerpRef, int Vestiging, int MySQLServer, int EmailType)
        {
            string vestStr = ScriptaUtil.Program.VestigingString;
            string TabelNaam = "BS" + vestStr + "EMailOnderwerpen";
            
            // EmailType is compared as quoted text, so the integer is turned into a string first.
            DataTable dt = DataTabellen.dtAlgemeen("Select * from " + TabelNaam + " where EmailType = '" + EmailType.ToString() + "' and Actief = true order by OnderwerpOmmschrijving;");
            mcbEmailOnderwerpRef.DataSource = dt;
            mcbEmailOnderwerpRef.Columns.Clear();
            mcbEmailOnderwerpRef.Columns.Add(new MultiColumnComboBox.Column("OnderwerpNummer", 0));
            mcbEmailOnderwerpRef.Columns.Add(new MultiColumnComboBox.Column("OnderwerpOmmschrijving", "Omschrijving", 100));
            mcbEmailOnderwerpRef.ValueMember = "OnderwerpNummer";
            mcbEmailOnderwerpRef.DisplayMember = "OnderwerpOmmschrijving";
            mcbEmailOnderwerpRef.ShowColumnHeader = true;
            mcbEmailOnderwerpRef.ShowColumns = true;
            // SelectedIndex -1 leaves nothing chosen after binding, so the user has to pick a
            // subject.
            mcbEmailOnderwerpRef.SelectedIndex = -1;


        }

        #region "vervang velden"

        /// <summary>
        /// Replaces %ExtraNaam% placeholders with the stored extra-field content of one
        /// appointment. With AfspraakNummer 0 or below, the text is returned unchanged. The query
        /// names server 1 explicitly.
        /// </summary>
        private static string VervangExtraVelden(int Vestiging, string WebTekst, int AfspraakNummer, int PatientNummer)
        {
            if (AfspraakNummer > 0)
            {
                DataTable dt;
                dt = DataTabellen.dtAlgemeen("Select ExtraInhoud.*, ExtraVelden.ExtraNaam " +
                                        " from BS" + ScriptaUtil.Program.VestigingString + "ExtraVelden as ExtraVelden " +
                                        "inner join BS" + ScriptaUtil.Program.VestigingString + "ExtraInhoud as ExtraInhoud on ExtraVelden.ExtraNummer = ExtraInhoud.ExtraNummer and ExtraTabel = 'Afspraken' and ExtraInhoud.ExtraKeyVeld = " + AfspraakNummer.ToString()+";", 1);

                // Extra fields are replaced in row order. A name that appears twice is filled with
                // its first row's value, since the placeholder is already gone when the second row
                // is processed.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    string ExtraNaam = "%" + dt.Rows[i]["ExtraNaam"].ToString() + "%";
                    string ExtraWaarde = dt.Rows[i]["ExtraInhoud"].ToString();
                    WebTekst = WebTekst.Replace(ExtraNaam, ExtraWaarde);
                }
            }

            return WebTekst;
        }

        /// <summary>
        /// Fills a letter or web template in a fixed order: general fields, appointment extra
        /// fields, patient, policy number, current insurer, address, open invoice, document,
        /// appointment, signatory, doctor and GP. Each step only replaces its own %name%
        /// placeholders, so unknown placeholders stay in the text. When an inserted value itself
        /// contains a placeholder, a later step replaces that too. Steps whose number is zero are
        /// skipped, except insurer, address and GP, which always query.
        /// </summary>
        [Obsolete("Gebruik klasse BeterSysUtil.clVervangVelden2017")]
        public async static Task<string> MaakWebTekst(int Vestiging, string WebTekst, int PatientNummer, int AfspraakNummer, int ArtsNummer, int Ondertekenaar, int BriefNummer, int HuisartsNummer, int ApotheekNummer, int FactuurNummer, int OpenFactuurNummer, string Gebruiker)

        {
            string SQLText;
            string vestStr = ScriptaUtil.Program.VestigingString;
            DataTable dt5 = await DataTabellen.dtAlgemeenAsync("Select * from BSccGebruikers where Gebruikersnaam = '" + ScriptaUtil.Formulieren.EscapeQuotes(Gebruiker) + "';");

            TimeSpan TS = new TimeSpan(7, 0, 0, 0);
            DateTime VolgendeWeek = DateTime.Today + TS;

            // General fields go first, so templates can rely on %datumvandaag% and the user fields
            // even when every number argument is zero.
            string[,] arrayAlgemeenVelden = Formulieren.ArrayVeldenAlgemeen(Gebruiker);
            WebTekst = VervangVelden(WebTekst, arrayAlgemeenVelden);
            WebTekst = Formulieren.VervangExtraVelden(Vestiging, WebTekst, AfspraakNummer, PatientNummer);

            DataTable dt;
            DataRow drData;
            if (PatientNummer != 0)
            {
                string[,] arrayPatientVelden = await Formulieren.ArrayVeldenPatient(Vestiging, PatientNummer);

                WebTekst = VervangVelden(WebTekst, arrayPatientVelden);
                
            }


           //ZKV nummer patientnummer
            if (PatientNummer != 0)
            {
                // Newest policy first, so row 0 holds the one with the latest PatZKVDatumIngang.
                dt = DataTabellen.dtAlgemeen("Select * from BS" + vestStr + "PatientZKV as PatientZKV " +
                " WHERE PatientZKV.PatientNummer = " + PatientNummer.ToString() +" order by PatZKVDatumIngang DESC;");

                if (dt.Rows.Count > 0 )
                {
                        string[,] arrayPatZKV = new string[,]
                        {
                            { "polisnummer", dt.Rows[0]["PatZKVInschrijfnummer"].ToString() }
                        };

                        WebTekst = VervangVelden(WebTekst, arrayPatZKV);
                    
                }
            }
            //Zorgverzekeraar actueel
            dt = await DataTabellen.dtZiekteKostenVerzekeraars(await ZoekGegevens.ZoekActueleZKV(Vestiging, PatientNummer,DateTime.Today), false);
            if (dt.Rows.Count > 0)
            {
                string[,] arrayPatZKV = new string[,]
                    {
                        { "zkvroepnaam", dt.Rows[0]["ZKVRoepnaam"].ToString()},
                        { "zkvnaam", dt.Rows[0]["ZKVNaam"].ToString()},
                        { "zkvadres", dt.Rows[0]["ZKVAdres"].ToString()},
                        { "zkvpostcode", dt.Rows[0]["ZKVPostcode"].ToString()},
                        { "zkvplaatsnaam", dt.Rows[0]["ZKVPlaatsnaam"].ToString()}
                    };
                WebTekst = VervangVelden(WebTekst, arrayPatZKV);
            }

            //Adres wordt gekozen op basis van de datumingang leeg, de actieve van alle adressen
            string TabelPatientAdres = "BS" + vestStr + "PatientAdres";
            // Addresses come newest start date first. The loop takes the first row that has no
            // start date, or that began before today with no end, or that began before today and
            // ends after today. If none qualifies, RecordNummer stays 0, the newest address. With
            // rows starting next month and last year, neither ended, the second row is used. A row
            // starting today fails both date checks, because they use '<'.
            dt = DataTabellen.dtAlgemeen("Select * from " + TabelPatientAdres + " where " + TabelPatientAdres + ".PatientNummer = " + PatientNummer.ToString() + " order by PAdrDatumIngang DESC;");
            if (dt.Rows.Count>0)
            {
                int RecordNummer = 0;

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    string Begindatum, Einddatum;
                    Begindatum = dt.Rows[i]["PAdrDatumIngang"].ToString();
                    Einddatum = dt.Rows[i]["PAdrDatumEinde"].ToString();

                    if (Begindatum == "")
                    {
                        RecordNummer = i;
                        break;
                    }

                    // Convert.ToDateTime parses the row's ToString text under the current culture,
                    // so the stored value must round-trip through that culture.
                    if (Convert.ToDateTime(Begindatum) < DateTime.Today && Einddatum == "")
                    {
                        RecordNummer = i;
                        break;
                    }


                    if ((Einddatum != "") && Convert.ToDateTime(Begindatum) < DateTime.Today && Convert.ToDateTime(Einddatum) > DateTime.Today)
                    {
                        RecordNummer = i;
                        break;
                    }

                }

                if (dt.Rows.Count > 0)
                {
                    drData = dt.Rows[RecordNummer];

                    string[,] ArrayPAdres = new string[,]
                    {
                        {"adresnummer", drData["PAdrNummer"].ToString()},         
                        {"adresdatumingang", drData["PAdrDatumIngang"].ToString()},
                        {"adrespostcode", drData["PAdrPostcode"].ToString().ToUpper()},
                        {"adresplaats", drData["PAdrPlaats"].ToString()},
                        {"adrespcplaats", drData["PAdrPostcode"].ToString().ToUpper() + " " + drData["PAdrPlaats"].ToString()},
                        {"adresstraat", drData["PAdrStraat"].ToString()},
                        {"adreshuisnummer", drData["PAdrHuisNummer"].ToString()},
                        {"adreshuisnummertoevoeging", drData["PAdrHuisNummerToevoeging"].ToString()},
                        {"adresstraatadres", drData["PAdrStraat"].ToString() + " " + drData["PAdrHuisNummer"].ToString() + " " + drData["PAdrHuisnummerToevoeging"].ToString()},
                        {"adrestelefoon1", drData["PAdrTelefoon1"].ToString()},
                        {"adrestelefoon2", drData["PAdrTelefoon2"].ToString()},
                        {"adrestelefoon3", drData["PAdrTelefoon3"].ToString()},
                        {"adrestelefoonopmerking", drData["PAdrTelefoonOpm"].ToString()}
                    };

                    WebTekst = VervangVelden(WebTekst, ArrayPAdres);

                }
            }

            // Openstaande factuur
            if (OpenFactuurNummer != 0)
            {
                // The open invoice row must exist for its placeholders to be filled; an unknown
                // number leaves them in the text.
                dt = DataTabellen.dtAlgemeen("select * from BS" + vestStr + "PatientOpenstaandeFacturen where OpenFactuurNummer = " + OpenFactuurNummer.ToString() + ";");
                if (dt.Rows.Count > 0)
                {
                    drData = dt.Rows[0];

                    // The total adds the branch's ReminderCost to the open amount: 125.50 plus
                    // 7.50 gives 133.00. Amounts use the n2 format of the current culture. The
                    // three money fields are left-padded with spaces to 10 characters, so 133.00
                    // gains four spaces.
                    double BedragOpenstaand = Convert.ToDouble(drData["BedragOpenstaand"]);

                    DataTable dtVestiging = DataTabellen.dtAlgemeen("Select ReminderCost from BSccVestigingen where VestigingNummer = " + Vestiging.ToString() + ";");
                    double ReminderCostsDbl = Convert.ToDouble(dtVestiging.Rows[0]["ReminderCost"]);
                    double TotalDebtIncCostCurr = BedragOpenstaand + ReminderCostsDbl;

                    string[,] ArrayOpenstaand = new string[9, 2];
                    ArrayOpenstaand[0, 0] = "openfactuurnummer";
                    ArrayOpenstaand[0, 1] = drData["FactuurNummer"].ToString();
                    ArrayOpenstaand[1, 0] = "openfactuurdatumshort";
                    ArrayOpenstaand[1, 1] = Convert.ToDateTime(drData["FactuurDatum"]).ToShortDateString();
                    ArrayOpenstaand[2, 0] = "openfactuurdatumlong";
                    ArrayOpenstaand[2, 1] = Convert.ToDateTime(drData["FactuurDatum"]).ToLongDateString();
                    ArrayOpenstaand[3, 0] = "openfactuurbedrag";
                    ArrayOpenstaand[3, 1] = Convert.ToDouble(drData["FactuurBedrag"].ToString()).ToString("N2");
                    ArrayOpenstaand[4, 0] = "openfactuurbedragopenstaand";
                    ArrayOpenstaand[4, 1] = BedragOpenstaand.ToString("n2").PadLeft(10, ' ');
                    ArrayOpenstaand[5, 0] = "openfactuurstatus";
                    ArrayOpenstaand[5, 1] = drData["StatusOpenFactuur"].ToString();
                    ArrayOpenstaand[6, 0] = "openfactuuraantekeningen";
                    ArrayOpenstaand[6, 1] = drData["FactuurAantekeningen"].ToString();
                    ArrayOpenstaand[7, 0] = "openfactuuraanmaningskosten";
                    ArrayOpenstaand[7, 1] = ReminderCostsDbl.ToString("n2").PadLeft(10, ' ');
                    ArrayOpenstaand[8, 0] = "openfactuurinclaanmaningskosten";
                    ArrayOpenstaand[8, 1] = TotalDebtIncCostCurr.ToString("n2").PadLeft(10, ' ');

                    WebTekst = VervangVelden(WebTekst, ArrayOpenstaand);
                }
            }

            // Documenten
            if (BriefNummer != 0)
            {
                string TabelDocumenten = ("BS" + vestStr + "Documenten");
                SQLText = "Select * from " + TabelDocumenten + " where " + TabelDocumenten + ".DocumentNummer = " + BriefNummer.ToString() + ";";
                dt = DataTabellen.dtAlgemeen(SQLText);

                if (dt.Rows.Count > 0)
                {
                    drData = dt.Rows[0];

                    string[,] ArrayDocument = new string[2, 2];
                    ArrayDocument[0, 0] = "briefdatum";
                    // DocDatum is cast straight to DateTime, so a DBNull date throws
                    // InvalidCastException here.
                    ArrayDocument[0, 1] = ((DateTime)drData["DocDatum"]).ToShortDateString();
                    ArrayDocument[1, 0] = "briefbetreft";
                    ArrayDocument[1, 1] = drData["DocBetreft"].ToString();

                    WebTekst = VervangVelden(WebTekst, ArrayDocument);
                }
            }

            // Afspraak
            if (AfspraakNummer != 0)
            {
                string TabelAfspraken = "BS" + vestStr + "Afspraken";
                SQLText = "Select * from " + TabelAfspraken + " where " + TabelAfspraken + ".AfspraakNummer = " + AfspraakNummer.ToString() + ";";
                dt = DataTabellen.dtAlgemeen(SQLText);

                if (dt.Rows.Count > 0)
                {
                    drData = dt.Rows[0];

                    // Optional dates show "nvt" or "onb" when empty. Emptiness is detected through
                    // an empty ToString result, which is what DBNull gives.
                    string AfsprGeannuleerdDatum = drData["AfsprGeannuleerdDatum"].ToString() == "" ? "nvt" : ((DateTime)drData["AfsprGeannuleerdDatum"]).ToShortDateString();
                    string AfsprDatumInvoer = drData["AfsprDatumInvoer"].ToString() == "" ? "onb" : ((DateTime)drData["AfsprDatumInvoer"]).ToShortDateString();
                    string AfsprBevestigdDatum = drData["AfsprBevestigdDatum"].ToString() == "" ? "nvt" : ((DateTime)drData["AfsprBevestigdDatum"]).ToShortDateString();
                    // AfsprTijd must be stored as a TimeSpan for this cast. afspraaktijdkort then
                    // drops the seconds and pads the minutes, so 9:05:00 becomes "9:05", with no
                    // leading zero on the hour.
                    TimeSpan AfsprTijd = (TimeSpan)drData["AfsprTijd"];

                    // The long date is forced to Dutch culture with the pattern "dddd d M yyyy": a
                    // Dutch weekday name, then day, month and year as numbers separated by spaces.
                    string AfsprDatumLang = Convert.ToDateTime(drData["AfsprDatum"]).ToString("dddd d M yyyy", System.Globalization.CultureInfo.GetCultureInfo("NL"));
                    string[,] ArrayAfspraak = new string[11, 2];
                    ArrayAfspraak[0, 0] = "afspraakdatum";
                    ArrayAfspraak[0, 1] = ((DateTime)drData["AfsprDatum"]).ToString("d-M-yyyy");
                    ArrayAfspraak[1, 0] = "afspraakdatumlang";
                    ArrayAfspraak[1, 1] = AfsprDatumLang;
                    ArrayAfspraak[2, 0] = "afspraakdatumkort";
                    ArrayAfspraak[2, 1] = Convert.ToDateTime(drData["AfsprDatum"]).ToShortDateString();
                    ArrayAfspraak[3, 0] = "afspraaktijd";
                    ArrayAfspraak[3, 1] = drData["AfsprTijd"].ToString();
                    ArrayAfspraak[4, 0] = "afspraaktijdkort";
                    ArrayAfspraak[4, 1] = AfsprTijd.Hours.ToString() + ":" + AfsprTijd.Minutes.ToString().PadLeft(2, '0');
                    ArrayAfspraak[5, 0] = "afspraakduur";
                    ArrayAfspraak[5, 1] = drData["AfsprDuur"].ToString();
                    ArrayAfspraak[6, 0] = "afspraakgeannuleerddatum";
                    ArrayAfspraak[6, 1] = AfsprGeannuleerdDatum;
                    ArrayAfspraak[7, 0] = "afspraakbevestigddatum";
                    ArrayAfspraak[7, 1] = AfsprBevestigdDatum;
                    ArrayAfspraak[8, 0] = "afspraakgeannuleerdreden";
                    ArrayAfspraak[8, 1] = drData["AfsprGeannuleerdReden"].ToString();
                    ArrayAfspraak[9, 0] = "afspraakdatuminvoer";
                    ArrayAfspraak[9, 1] = AfsprDatumInvoer;
                    ArrayAfspraak[10, 0] = "afspraakopmerkingbevestigd";
                    ArrayAfspraak[10, 1] = drData["AfsprOpmerkingBevestigd"].ToString();

                    WebTekst = VervangVelden(WebTekst, ArrayAfspraak);
                }
            }



            // Ondertekenaar
            if (Ondertekenaar != 0)
            {
                // Only the signatory with this exact number is used; unknown numbers leave the
                // signatory placeholders untouched.
                string TabelOndertekenaar = "BS" + vestStr + "Ondertekenaars";
                SQLText = "Select * from " + TabelOndertekenaar + " where " + TabelOndertekenaar + ".OndertekenaarNummer = " + Ondertekenaar.ToString() + ";";
                dt = DataTabellen.dtAlgemeen(SQLText);
                if (dt.Rows.Count > 0)
                {
                    drData = dt.Rows[0];

                    string[,] ArrayOndertekenaar = new string[,]
                    {
                        {"ondertekenaarnummer", drData["OndertekenaarNummer"].ToString()},
                        {"ondertekenaarnaam", drData["OndertekenaarNaam"].ToString()},
                        {"ondertekenaarfunctie", drData["OndertekenaarFunctie"].ToString()},
                        {"ondertekenaaractief", drData["OndertekenaarActief"].ToString()},
                        {"ondertekenaarroepnaam", drData["Roepnaam"].ToString()}
                    };

                    WebTekst = VervangVelden(WebTekst, ArrayOndertekenaar);
                }
            }

            // Behandelaar
            if (ArtsNummer != 0)
            {
                string TabelArts = "BS" + vestStr + "Artsen";
                SQLText = "Select * from " + TabelArts + " where " + TabelArts + ".ArtsNummer = " + ArtsNummer.ToString() + ";";
                dt = DataTabellen.dtAlgemeen(SQLText);
                if (dt.Rows.Count > 0)
                {
                    drData = dt.Rows[0];
                    string[,] ArrayBehandelaar = new string[,]
                    {
                        {"artsnaam", drData["ArtsNaam"].ToString()},
                        {"artsroepnaam", drData["ArtsRoepnaam"].ToString()},
                        {"artsbignummer", drData["ArtsBIGNummer"].ToString()},
                        {"behandelaarnaam", drData["BehandelaarNaam"].ToString()}
                    };
                    WebTekst = VervangVelden(WebTekst, ArrayBehandelaar);
                }
            }

            // Huisarts
            if (HuisartsNummer == 0)
            {
                // Without an explicit GP, the patient's own pHuisNummer is used. A DBNull there
                // makes Convert.ToInt32 throw, while 0 leaves the GP placeholders unfilled.
                dt = DataTabellen.dtAlgemeen("Select pHuisNummer from BS" + vestStr + "Patient where PatientNummer = " + PatientNummer.ToString() + ";", Program.MySQLServer);
                if (dt.Rows.Count>0)
                {
                    HuisartsNummer = Convert.ToInt32(dt.Rows[0]["pHuisNummer"]);
                }
            }


            if (HuisartsNummer > 0)
            {
                // GP data is read from the fixed table BSccHuisArtsen, not from a branch table.
                string TabelHuisArts = "BSccHuisArtsen";
                SQLText = "Select * from " + TabelHuisArts + " where " + TabelHuisArts + ".HuisArtsNummer = " + HuisartsNummer.ToString() + ";";
                dt = DataTabellen.dtAlgemeen(SQLText);

                if (dt.Rows.Count > 0)
                {
                    drData = dt.Rows[0];

                    string[,] ArrayHuisArts = new string[,] { {"huisartsnaam", drData["HuisArtsNaam"].ToString()},
            {"huisartsroepnaam", drData["HuisArtsRoepnaam"].ToString()},
            {"huisartsstraat", drData["HuisArtsAdres"].ToString()},
            {"huisartshuisnummer", drData["HuisArtsHuisNummer"].ToString()},
            {"huisartsstraatadres", drData["HuisArtsAdres"].ToString() + " " + drData["HuisArtsHuisNummer"].ToString()},
            {"huisartspostcode", drData["HuisArtsPostCode"].ToString()},
            {"huisartsplaats", drData["HuisArtsPlaats"].ToString()},
            {"huisartstelefoon", drData["HuisArtsTelefoon"].ToString()},
            {"huisartstelefax", drData["HuisArtsTelefax"].ToString()},
            {"huisartsemail", drData["HuisArtsEmail"].ToString()},
            {"huisartsliszcode", drData["HuisArtsLiszCode"].ToString()},
            {"huisartstav", drData["HuisArtsTAV"].ToString()}
            };

                    WebTekst = VervangVelden(WebTekst, ArrayHuisArts);
                }

            }
            return WebTekst;


        }



        /// <summary>
        /// Returns the HTML of one web text of the current branch. If the branch lacks it, the
        /// standard table is consulted. When the text is absent there too, a message is shown and a
        /// placeholder sentence is returned. Otherwise the standard text is copied into the branch
        /// table, the user is told to adapt it, and the branch row is read again, so the copy is
        /// what gets returned.
        /// </summary>
        public static string WebTekstOphalen(int WebTekstNummer)
        {
            string Vestiging = ScriptaUtil.Program.VestigingString;
            
            string TabelWebTeksten = "BS" + Vestiging + "WebTeksten";
            string SQLText = "Select * from " + TabelWebTeksten + "  where " + TabelWebTeksten + ".Volgnummer = " + WebTekstNummer.ToString() + ";";
            DataTable dt = DataTabellen.dtAlgemeen(SQLText);

            if (dt.Rows.Count == 0)
            {

                //kijk of de tekst in de standaard tabel voorkomt
                DataTable dtWebTekstStandaard = DataTabellen.dtAlgemeen("Select * from BSccWebTekstenStandaard where BSccWebTekstenStandaard.Volgnummer = " + WebTekstNummer.ToString() + ";");

                if (dtWebTekstStandaard.Rows.Count == 0)
                {

                    ScriptaUtil.ScriptaMessageBoxNew.Show("Webtekst " + WebTekstNummer.ToString() + " niet aangetroffen in standaard WebTeksten, waarschuw Voorbeeld Support", "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
                    return "Webtekst " + WebTekstNummer.ToString() + " niet gedefinieerd";
                }

                ScriptaUtil.ScriptaMessageBoxNew.Show("Webtekst " + WebTekstNummer.ToString() + " gekopieerd uit standaard webteksten, pas deze nog aan naar de eigen tekst, huidige tekst\r\n" + dtWebTekstStandaard.Rows[0]["HTMLTekst"], "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
                // The HTML goes into a double-quoted SQL literal, so its double quotes are turned
                // into single quotes first. The description gets the usual single-quote escaping.
                ScriptaUtil.ScriptaMySql.RunSQL("Insert into BS" + Vestiging + "WebTeksten (Volgnummer, HTMLTekst, Omschrijving) VALUES (" + dtWebTekstStandaard.Rows[0]["Volgnummer"] + ",\"" + dtWebTekstStandaard.Rows[0]["HTMLTekst"].ToString().Replace("\"", "'") + "\", '" + ScriptaUtil.Formulieren.EscapeQuotes(dtWebTekstStandaard.Rows[0]["Omschrijving"].ToString()) + "');");

                // This repeats the original query, so later calls find the copied row directly and
                // skip the standard table.
                dt = DataTabellen.dtAlgemeen(SQLText);

            }

            return dt.Rows[0]["HTMLTekst"].ToString();
        }



        /// <summary>
        /// Fills an e-mail template from a list of table lookups. Each row of Tabellen holds the
        /// table name without branch prefix, the key value and the key field name, for example
        /// {"Afspraken", "5012", "AfspraakNummer"}. Patient rows go through ArrayVeldenPatient.
        /// Doctors fall back to "nog niet bepaald" when not found. Appointment and open-invoice
        /// rows fill their fields from row 0. "volgendeweek" is replaced last.
        /// </summary>
        public static async System.Threading.Tasks.Task<string> MaakEmailTekst(string StandaardTekst, int Vestiging, string[,] Tabellen)
        {
            //array met tabelnamen, de waarde van het sleutelveld en de naam van het sleutelveld
            for (int i = 0; i <= Tabellen.GetUpperBound(0); i++)
            {
                string TabelNaam = Tabellen[i, 0].ToString();
                // The key value goes into the SQL unquoted, so this only fits numeric key fields.
                DataTable dt = DataTabellen.dtAlgemeen("Select * from BS" + ScriptaUtil.Program.VestigingString + TabelNaam + " where " + Tabellen[i, 2].ToString() + " = " + Tabellen[i, 1].ToString());

                if (TabelNaam == "Patient")
                {
                    string[,] arrayPatientVelden = await Formulieren.ArrayVeldenPatient(Vestiging, Convert.ToInt32(Tabellen[i, 1]));

                    StandaardTekst = VervangVelden(StandaardTekst, arrayPatientVelden);

                }

                else if (TabelNaam == "Artsen")
                {
                   // Defaults are set first, so both doctor placeholders are always replaced, even
                   // when no doctor row exists.
                   string[,] ArrayBehandelaar = new string[,] { { "behandelaarnaam", "nog niet bepaald" }, { "behandelaarnaamkort", "nog niet bepaald" } }; //defaults

                    if (dt.Rows.Count > 0)
                    {
                        ArrayBehandelaar = new string[,] { { "behandelaarnaam", dt.Rows[0]["BehandelaarNaam"].ToString() }, { "behandelaarnaamkort", dt.Rows[0]["BehandelaarNaam"].ToString() } };
                    }

                    StandaardTekst = VervangVelden(StandaardTekst, ArrayBehandelaar);

                }

                else if (TabelNaam == "Afspraken")
                {
                   
                    // Adding the stored time to the date and formatting with HH:mm gives a
                    // two-digit hour, so 9:05 becomes "09:05", unlike the "9:05" form in
                    // MaakWebTekst. afsprdatum and afspraakdatum both get the long Dutch "D"
                    // format.
                    string afspraakTijdKort = (Convert.ToDateTime(dt.Rows[0]["AfsprDatum"]) + (TimeSpan)dt.Rows[0]["AfsprTijd"]).ToString("HH:mm", Program.cultureNL);
                        string[,] ArrayAfspraak = new string[,]
                            {
                                { "artsnummer", dt.Rows[0]["ArtsNummer"].ToString() },
                                { "afsprdatum", Convert.ToDateTime(dt.Rows[0]["AfsprDatum"]).ToString("D",Program.cultureNL) },
                                { "afspraakdatum", Convert.ToDateTime(dt.Rows[0]["AfsprDatum"]).ToString("D",Program.cultureNL) },
                                { "afspraakdatumlang", Convert.ToDateTime(dt.Rows[0]["AfsprDatum"]).ToString("dddd d-M-yyyy", Program.cultureNL) },
                                { "afspraaktijd", dt.Rows[0]["AfsprTijd"].ToString() },
                                { "afspraaktijdkort", afspraakTijdKort },
                                { "afsprduur", dt.Rows[0]["AfsprDuur"].ToString() },
                                { "afspropmerking", dt.Rows[0]["AfsprOpmerking"].ToString() }
                                
                            };

                        StandaardTekst = VervangVelden(StandaardTekst, ArrayAfspraak);

                }

                else if (TabelNaam == "PatientOpenstaandeFacturen")
                {
                  
                        string[,] ArrayOpenstaand = new string[,]
                            {
                                { "factuurnummer", dt.Rows[0]["FactuurNummer"].ToString() },
                                { "factuurdatum", null},
                                { "factuuropenstaand", Convert.ToDouble(dt.Rows[0]["BedragOpenstaand"]).ToString("n2") }

                            };

                        // factuurdatum is filled after the array is built, in the culture's short
                        // date format. The open amount uses n2 without padding.
                        ArrayOpenstaand[1, 1] = Convert.ToDateTime(dt.Rows[0]["FactuurDatum"]).ToShortDateString();

                        StandaardTekst = VervangVelden(StandaardTekst, ArrayOpenstaand);
                    
                }

            }

            //vervangingen onafhankelijk van de tabellen
            TimeSpan TS = new TimeSpan(7, 0, 0, 0);
            // Today plus seven days, in the culture's short date format.
            DateTime VolgendeWeek = DateTime.Today + TS;

            string[,] ArrayAlgemeen = new string[,]
                {
                    { "volgendeweek", VolgendeWeek.ToShortDateString() }
                };

            StandaardTekst = VervangVelden(StandaardTekst, ArrayAlgemeen);
            return StandaardTekst;

        }
        #endregion


        /// <summary>
        /// Replaces every %key% in the text with its value, row by row in array order.
        /// string.Replace is case-sensitive, so %PatientNummer% is not matched by the key
        /// patientnummer. A failing replacement is skipped and the text so far is kept. For
        /// example, ("patientnummer", "1234") turns "Nr %patientnummer%" into "Nr 1234".
        /// </summary>
        private static string VervangVelden(string WebTekstTemp, string[,] velden)
        {
            for (int i = 0; i <= velden.GetUpperBound(0); i++)
            {
                try
                {
                    WebTekstTemp = WebTekstTemp.Replace("%" + velden[i, 0] + "%", velden[i, 1]);
                }
                catch
                {
                    //Do nothing
                }
            }

            return WebTekstTemp;
        }

        #endregion




        /// <summary>
        /// Asks the FTP helper whether the remote scans copy has the same length as the local file.
        /// On success the local file is deleted; otherwise a message is shown and the local file
        /// stays in place.
        /// </summary>
        public static void ControleerUpload(string filename, int Vestiging)
        {
            string Gebruikersnaam = Program.ftpUserID;
            string Wachtwoord = Program.ftpPassword;

            FileInfo fInfo = new FileInfo(filename);

            // The remote name is the local file name only, so files with the same name in
            // different local folders map to the same remote file.
            if (ScriptaUtil.ScriptaFTP.FTPControleerUpload("ftp://203.0.113.10/" + ScriptaUtil.Program.VestigingString + "/scans/" + fInfo.Name, Gebruikersnaam, Wachtwoord, fInfo.Length) == false)
                ScriptaUtil.ScriptaMessageBoxNew.Show("Upload is niet goed gegaan", "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
            else
                fInfo.Delete();
          
        }

        #region "FTP functies"
        /// <summary>
        /// Root folder on the SFTP server, under which the branch folders and their scans
        /// subfolders sit. FTPDownload and FTPUpload both build remote paths from it.
        /// </summary>
        public static string BaseDirectory = "/img_betersys/";

        /// <summary>
        /// Downloads one scan to LocalFileName. Without FilenameRemote, the name after the last
        /// backslash of the local path is used, so "map\abc.jpg" gives "abc.jpg". The remote path
        /// is BaseDirectory, the branch string, "/scans/" and GeschoondeScanNaam of that name. The
        /// helper's connection is closed after every call, so nothing stays open between downloads.
        /// </summary>
        public static bool FTPDownload(string LocalFileName, string FilenameRemote = "")
        {
            //als deel van de bestandsnaam meegegeven is, kan die er met onderstaande code uit worden gehaald
            if (FilenameRemote == "")
            {
                FilenameRemote = LocalFileName.Substring(LocalFileName.LastIndexOf("\\") + 1);
            }

            string ImageFileName = BaseDirectory + Program.VestigingString + "/scans/" + ScriptaUtil.Formulieren.GeschoondeScanNaam(FilenameRemote);

            bool ImageRetour = ScriptaUtil.ScriptaSFTP2019.sFTPDownload(LocalFileName, ImageFileName);
            ScriptaUtil.ScriptaSFTP2019.sFTPClose();
            return ImageRetour;


        }
        public static async System.Threading.Tasks.Task<bool> FTPDownloadAsync(string LocalFileName, string FilenameRemote = "")
        {
            // Awaiting a one-millisecond delay hands control back to the caller before the
            // download starts. The download call itself still blocks whichever thread runs the
            // continuation.
            await System.Threading.Tasks.Task.Delay(1);

            //als deel van de bestandsnaam meegegeven is, kan die er met onderstaande code uit worden gehaald
            if (FilenameRemote == "")
            {
                FilenameRemote = LocalFileName.Substring(LocalFileName.LastIndexOf("\\") + 1);
            }

            string ImageFileName = BaseDirectory + Program.VestigingString + "/scans/" + ScriptaUtil.Formulieren.GeschoondeScanNaam(FilenameRemote);

            bool ImageRetour = ScriptaUtil.ScriptaSFTP2019.sFTPDownload(LocalFileName, ImageFileName);
            ScriptaUtil.ScriptaSFTP2019.sFTPClose();
            return ImageRetour;


        }


        /// <summary>
        /// Uploads to the scans folder of the given branch. Unlike the download, the branch folder
        /// here is the number padded to two digits, so 7 becomes "07", rather than
        /// Program.VestigingString. Without RemoteFileName, the local file name is used, as in
        /// FTPDownload.
        /// </summary>
        public static bool FTPUpload(string LocalFileName, int vestiging, string RemoteFileName = "")
        {
           //als deel van de bestandsnaam meegegeven is, kan die er met onderstaande code uit worden gehaald
            if (RemoteFileName == "")
            {
                RemoteFileName = LocalFileName.Substring(LocalFileName.LastIndexOf("\\") + 1);
            }

            bool UploadRetour = ScriptaUtil.ScriptaSFTP2019.sFTPUpload(LocalFileName, BaseDirectory + vestiging.ToString().PadLeft(2, '0') + "/scans/" + ScriptaUtil.Formulieren.GeschoondeScanNaam(RemoteFileName));
            ScriptaUtil.ScriptaSFTP2019.sFTPClose();
            return UploadRetour;
        }


        public static void UploadT(string filename, int vestiging)
        {
            UploadT(filename, vestiging, false);
        }
        /// <summary>
        /// Starts a background thread that uploads the file over FTP, and returns right after
        /// starting it. The caller gets no result, and errors appear as a message box raised from
        /// that thread. The target folder under the branch folder on Program.FTPServer is "word"
        /// when wordflag is set, "factuur" when FactuurFlag is set, and "scans" otherwise; wordflag
        /// wins when both are set.
        /// </summary>
        public static void UploadT(string filename, int vestiging, bool wordflag)
        {
            ThreadStart threadStart = delegate
            {
                //set the name from the file to upload
                FileInfo fInfo = new FileInfo(filename);

                //Target the ftpserver
                string uri = ScriptaUtil.Program.FTPServer + "/portal.example/public_html/" + ScriptaUtil.Program.VestigingString;
                DebugMededelingen.Add("Uri is nu: " + uri);

                //Create the uri
                if (wordflag == true)
                {
                    uri += "/word/" + ScriptaUtil.Formulieren.GeschoondeScanNaam(fInfo.Name);
                }
                else if (FactuurFlag == true)
                {
                    uri += "/factuur/" + ScriptaUtil.Formulieren.GeschoondeScanNaam(fInfo.Name);
                }

                else
                {
                    uri += "/scans/" + ScriptaUtil.Formulieren.GeschoondeScanNaam(fInfo.Name);
                }
                DebugMededelingen.Add("Uri is nu: " + uri);

                // Every subfolder name is run through GeschoondeScanNaam only for the file part;
                // the branch string is used as is.
                FtpWebRequest uploadRequest = (FtpWebRequest)WebRequest.Create(uri);
                uploadRequest.Credentials = new NetworkCredential(Program.ftpUserID, Program.ftpPassword);

                //do we need the word-subdir?
                if (wordflag == true)
                {
                    //add new ftp subfolder
                    string directory = ScriptaUtil.Program.FTPServer + "/portal.example/public_html/" + ScriptaUtil.Program.VestigingString + "/word/";

                    // Only the word subfolder is checked and created on demand; the factuur and
                    // scans folders must already exist.
                    if (!FtpDirectoryExists(directory, Program.ftpUserID, Program.ftpPassword))
                    {
                        var request = WebRequest.Create(directory);
                        request.Method = WebRequestMethods.Ftp.MakeDirectory;
                        request.Credentials = new NetworkCredential(Program.ftpUserID, Program.ftpPassword);
                        using (var resp = (FtpWebResponse)request.GetResponse())
                        {
                            Console.WriteLine(resp.StatusCode);
                        }
                    }
                }

                // KeepAlive false closes the control connection after this upload. Binary mode and
                // the ContentLength taken from FileInfo send the file unchanged.
                uploadRequest.KeepAlive = false;
                uploadRequest.Method = WebRequestMethods.Ftp.UploadFile;
                uploadRequest.UseBinary = true;
                uploadRequest.ContentLength = fInfo.Length;
                // The file is copied in 2048-byte chunks until Read returns 0, so a 5000-byte file
                // goes as 2048, 2048 and 904 bytes.
                int buffLength = 2048;
                byte[] buff = new byte[buffLength];
                // The file is opened before the try, so a file that cannot be opened fails outside
                // the catch that shows the upload message.
                FileStream bestandStream = fInfo.OpenRead();

                try
                {
                    DebugMededelingen.Add("Start van de try");
                    Stream uploadStream = uploadRequest.GetRequestStream();
                    int contentLen = bestandStream.Read(buff, 0, buffLength);
                    while (contentLen != 0)
                    {

                        uploadStream.Write(buff, 0, contentLen);
                        contentLen = bestandStream.Read(buff, 0, buffLength);


                    }
                    uploadStream.Close();
                    bestandStream.Close();
                    DebugMededelingen.Add("Einde van de try");
                }
                catch (Exception ey)
                {
                    DebugMededelingen.Add("We zitten in de catch....");
                    ScriptaUtil.ScriptaMessageBoxNew.Show(ey.Message, "Upload Error", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
                }           
                
            };

            Thread thread = new Thread(threadStart);
            thread.Name = "UploadThread";
            DebugMededelingen.Add("Upload wordt nu gestart");
            thread.Start();
            DebugMededelingen.Add("Upload is klaar");
        }

        /// <summary>
        /// Zoekt naar een ftp folder op de server.
        /// </summary>
        /// <returns>True = als de folder bestaat. False als er een WebException optreedt.</returns>
        public static bool FtpDirectoryExists(string directoryPath, string ftpUser, string ftpPassword)
        {
            // Existence is tested by sending PrintWorkingDirectory to the folder URL. Any
            // WebException counts as missing, whatever its cause, so a login or network error also
            // returns false. Other exception types are not caught.
            bool exists = true;

            try
            {
                FtpWebRequest request = (FtpWebRequest)WebRequest.Create(directoryPath);
                request.Credentials = new NetworkCredential(ftpUser, ftpPassword);
                request.Method = WebRequestMethods.Ftp.PrintWorkingDirectory;
                FtpWebResponse response = (FtpWebResponse)request.GetResponse();
            }
            catch (WebException ex)
            {
                exists = false;
                //Dit wordt alleen gerapporteerd wanneer debug aan staat.
                if (Program.ShowDebugMessages == true)
                {
                    ScriptaUtil.ScriptaMessageBoxNew.Show("FtpDirectoryExists, catch webexception, message:\r\n" + ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
                }
            }
            return exists;
        }

        #endregion
        #region "Patientzoek logic"

        public static int PatientZoek(int Vestiging, string Criterium, bool ZoekBeginNaam)
        {
            // Uses (100, 100) as the top-left corner handed to the selection dialog.
            return PatientZoek(Vestiging, Criterium, ZoekBeginNaam, new Point(100, 100));
        }

        /// <summary>
        /// Interprets the criterion in order: first as a date (birth date), then as a number
        /// (patient number, using the form fields of FrmBSPatientNieuw), then as name text with
        /// LIKE. Each step runs only when the previous conversion or query throws. It returns -2
        /// when the query result is null or the user chooses to add a patient, -1 when nothing is
        /// found and the user declines, the patient number for one match, and the dialog's choice
        /// for several.
        /// </summary>
        public static int PatientZoek(int Vestiging, string Criterium, bool ZoekBeginNaam, Point Linkerbovenhoek)
        {
            string recordsetZoekPatient;


            string TableNamePatient = "BS" + ScriptaUtil.Program.VestigingString + "Patient";

            DataTable RangeOpenRecordset = new DataTable();
            //eerst zoeken op geboortedatum, dan op patientnummer, dan op naam
            try
            {
                // The date step joins every address row, so a patient with two address rows
                // matches twice and opens the selection dialog.
                string waarde = Formulieren.MaakMySqlDatum(Convert.ToDateTime(Criterium));

                recordsetZoekPatient = "Select * from BS" + Program.VestigingString + "Patient as Patient " +
                          "inner join BS" + Program.VestigingString + "PatientAdres as Adres on Patient.PatientNummer = Adres.PatientNummer " +
                          "where (((Patient.PatientGeboorteDatum) = " + waarde + "));";

                RangeOpenRecordset = ScriptaUtil.ScriptaMySql.dtAlgemeen(recordsetZoekPatient);
            }
            catch (Exception e)
            {
                string errMsg = e.Message;
                try
                {
                    int pnummer = Convert.ToInt32(Criterium);

                    // The number step selects only the fields defined for FrmBSPatientNieuw on the
                    // Patient table, plus the user's own join fragment.
                    recordsetZoekPatient = MaakSQLText(ZoekFormulierVelden("FrmBSPatientNieuw", "Patient"), TableNamePatient, "PatientNummer", pnummer, false);

                    RangeOpenRecordset = ScriptaUtil.ScriptaMySql.dtAlgemeen(recordsetZoekPatient);
                }
                catch (Exception ex)
                {
                    string ErrMsg = ex.Message;

                    // Backslashes and double quotes are escaped because the lower-cased name goes
                    // into a double-quoted LIKE literal. ZoekBeginNaam true matches names that
                    // start with the text; false matches the text anywhere. Only addresses without
                    // an end date are joined in this step.
                    string tekst = Criterium.Replace("\\", "\\\\").Replace("\"", "\\\"");

                    if (ZoekBeginNaam == true)
                    {
                        recordsetZoekPatient = "Select * from BS" + Program.VestigingString + "Patient as Patient " +
                                            "inner join BS" + Program.VestigingString + "PatientAdres as Adres on Patient.PatientNummer = Adres.PatientNummer " +
                                            "where Patient.PatientMaatschappelijkeNaam Like " + @"""" + tekst.ToLower() + "%" + @"""" + " and isnull(Adres.PAdrDatumEinde) ";
                    }
                    else
                    {
                        recordsetZoekPatient = "Select * from BS" + Program.VestigingString + "Patient as Patient " +
                                            "inner join BS" + Program.VestigingString + "PatientAdres as Adres on Patient.PatientNummer = Adres.PatientNummer " +
                                            "where Patient.PatientMaatschappelijkeNaam Like " + @"""" + "%" + tekst.ToLower() + "%" + @"""" + " and isnull(Adres.PAdrDatumEinde) ";
                    }
                    RangeOpenRecordset = ScriptaUtil.ScriptaMySql.dtAlgemeen(recordsetZoekPatient);
                }
            }

            if (RangeOpenRecordset == null)
            {
                ScriptaUtil.ScriptaMessageBoxNew.Show("Zoekcriterium " + Criterium + " niet geldig", "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
                return -2;
            }

            if (RangeOpenRecordset.Rows.Count == 0)
            {
                // Answering Yes returns -2, the same value as the null-result case above;
                // answering No returns -1.
                if (ScriptaUtil.ScriptaMessageBoxNew.Show("Er zijn geen patiënten met deze criteria, toevoegen ?"
                    , "Toevoegen", MessageBoxButtons.YesNo, MessageBoxIcon.None, false, "", "n/a") == DialogResult.Yes)
                {
                    return -2;
                }

                return -1;
            }

            else if (RangeOpenRecordset.Rows.Count == 1)
            {
                // A single match returns its number without showing any dialog.
                return Convert.ToInt32(RangeOpenRecordset.Rows[0]["PatientNummer"]);
            }

            else if (RangeOpenRecordset.Rows.Count > 1)
            {
                FrmBSPatientZoek2 frmZoek = new FrmBSPatientZoek2(RangeOpenRecordset);
                frmZoek.PositieLeft = Linkerbovenhoek.X;
                frmZoek.PositieTop = Linkerbovenhoek.Y;

                // The chosen number is copied to GezochtPatientNummer before the dialog is
                // disposed.
                frmZoek.ShowDialog();
                GezochtPatientNummer = frmZoek.pubGezochtPatientNummer;
                frmZoek.Dispose();

                return GezochtPatientNummer;
            }

            return 0;

        }

        #endregion

        /// <summary>
        /// Laad generieke stamgegevens van een stamgegevensscherm.
        /// </summary>
        /// <param name="frm">Het formulier waarvan gegevens geladen dienen te worden.</param>
        /// <param name="SleutelWaarde">De waarde waar vandaan de stamgegevens ingeladen dienen te worden</param>
        /// <param name="Vestiging">De vestiging waarvan de gegevens zijn</param>
        /// <param name="FormName">De formulier naam waarvan de stamgegevens dienen te worden ingeladen</param>
        /// <returns>True = als de stamgegevens succesvol geladen zijn.</returns>
        public static async System.Threading.Tasks.Task<bool> LaadStamgegevens(System.Windows.Forms.Form frm, int SleutelWaarde, int Vestiging, string FormName)

        {
            // The integer key is passed together with an empty string key, while the string
            // overload below passes 0 as the integer key, so only one of the two carries the
            // value.
            return await LaadStamgegevens(frm, SleutelWaarde, "", Vestiging, FormName);
        }

        public static async System.Threading.Tasks.Task <bool> LaadStamgegevens(System.Windows.Forms.Form frm, string SleutelWaarde, int Vestiging, string FormName)
        {
            return await LaadStamgegevens(frm, 0, SleutelWaarde, Vestiging, FormName);
        }

        #region "Maint formulieren functies"

        public static void OpenMaintFormulier(string NaamMaintFormulier, string TagWaarde)
        {
            // Opens the form non-modally with the string as Tag. An empty string makes the Tag -1
            // instead, because the full overload then falls back to TagWaarde.
            OpenMaintFormulier(NaamMaintFormulier, -1, TagWaarde, null, false);

        }


        public static void OpenMaintFormulier(string NaamMaintFormulier, int TagWaarde)
        {
            OpenMaintFormulier(NaamMaintFormulier, TagWaarde, "", null, false);
        }

        public static void OpenMaintFormulier(string NaamMaintFormulier, string[] TagArray)
        {
            OpenMaintFormulier(NaamMaintFormulier, -1, "", TagArray, false);
        }

        /// <summary>
        /// Draws a day column for one doctor on a form: a grey panel at PanelLocatie, a name box 30
        /// pixels above it, hour labels 30 pixels to its left, and a light-grey panel for each
        /// availability block. Hours map linearly onto the panel height. With StartUur 8, EindeUur
        /// 18 and height 500, the 13:00 label sits 250 pixels down, and a block from 9:30 to 11:00
        /// starts 75 pixels down and is 75 pixels high. EindeUur must exceed StartUur; equal values
        /// make RoosterDuur zero, and the block arithmetic divides by it.
        /// </summary>
        public static void ArtsPanel(System.Windows.Forms.Form ToonFormulier,int Vestiging, int ArtsNummer, Point PanelLocatie, Size formaat, DateTime Datum, int StartUur, int EindeUur, bool BestaandePanelsDeleten)
        {
            if (BestaandePanelsDeleten)
            {
                // Runs backwards, so removing a control does not shift the ones still to be
                // visited. Only controls tagged "Panel" are removed; the name box and hour labels
                // have no tag and stay on the form.
                for (int i = ToonFormulier.Controls.Count - 1; i >= 0; i--)
                {
                    if (ToonFormulier.Controls[i] != null && ToonFormulier.Controls[i].Tag != null)
                        if (ToonFormulier.Controls[i].Tag.ToString() == "Panel")
                            ToonFormulier.Controls.Remove(ToonFormulier.Controls[i]);
                }
            }
            // Rows[0] below assumes the doctor exists, so an unknown ArtsNummer throws when the
            // name box is filled.
            DataTable dt = DataTabellen.dtAlgemeen("Select * from BS" + ScriptaUtil.Program.VestigingString+"Artsen where ArtsNummer = " + ArtsNummer.ToString() + ";");
            

            System.Windows.Forms.Panel pnlPat = new System.Windows.Forms.Panel();
            
            pnlPat.Location =PanelLocatie;
            pnlPat.Size = formaat;
            pnlPat.Name = "ArtsPanel" + ArtsNummer.ToString();
            pnlPat.BackColor = Color.Gray;
            pnlPat.Tag = "Panel";

            
            System.Windows.Forms.TextBox tb = new System.Windows.Forms.TextBox();
            tb.Location = new Point(PanelLocatie.X, PanelLocatie.Y - 30);
            tb.Size = new Size(formaat.Width, 20);
            tb.Name = "tb" + ArtsNummer.ToString();
            tb.Text = dt.Rows[0]["ArtsRoepnaam"].ToString();

            ToonFormulier.Controls.Add(tb);
            ToonFormulier.Controls.Add(pnlPat);


            int RoosterDuur = (EindeUur - StartUur);

            for (int i = StartUur; i < EindeUur; i++)
            {
                System.Windows.Forms.TextBox Tekst = new System.Windows.Forms.TextBox();
                // Integer division places each label: (i - StartUur) * height / RoosterDuur,
                // rounded down to whole pixels.
                Tekst.Location = new Point(PanelLocatie.X-30, PanelLocatie.Y + (i - StartUur)*formaat.Height/RoosterDuur);
                Tekst.Size = new Size(25,15);
                Tekst.Text = i.ToString() + ":00";
                ToonFormulier.Controls.Add(Tekst);
            }


           // Fetches the availability rows of this doctor for this single day; the last two
           // arguments are passed as given.
           DataTable dtBeschikbaarheid = DataTabellen.dtArtsBeschikbaar(Vestiging, Datum, Datum, true, ArtsNummer, 1);

           if (dtBeschikbaarheid.Rows.Count>0)
           {
               for (int i = 0; i < dtBeschikbaarheid.Rows.Count; i++)
               {
                   System.Windows.Forms.Panel pnlBeschikbaarheid = new System.Windows.Forms.Panel();
                   TimeSpan TijdVan, TijdTot;
                   // Times are read through ToString and Convert.ToDateTime, keeping only the time
                   // of day, so the stored value must parse under the current culture.
                   TijdVan = Convert.ToDateTime(dtBeschikbaarheid.Rows[i]["ArtsBTijdVan"].ToString()).TimeOfDay;
                   TijdTot = Convert.ToDateTime(dtBeschikbaarheid.Rows[i]["ArtsBTijdTot"].ToString()).TimeOfDay;

                   // The start offset is the block's minutes since StartUur as a share of the
                   // whole schedule in minutes, scaled to the panel height.
                   pnlBeschikbaarheid.Location = new Point(PanelLocatie.X, PanelLocatie.Y + formaat.Height * ((TijdVan.Hours * 60 + TijdVan.Minutes) - StartUur * 60) / (RoosterDuur * 60));
                   pnlBeschikbaarheid.Size = new Size(formaat.Width, formaat.Height * ((TijdTot.Hours - TijdVan.Hours) * 60 + (TijdTot.Minutes - TijdVan.Minutes)) / (RoosterDuur * 60));
                   pnlBeschikbaarheid.BackColor=Color.LightGray;
                   pnlBeschikbaarheid.Tag = "Panel";

                   ToonFormulier.Controls.Add(pnlBeschikbaarheid);

               }
           }

        }

        public static void OpenMaintFormulier(string NaamMaintFormulier, int TagWaarde, string TagString, string[] TagArray, bool ModalForm)
        {
            // Passes an empty select-form name, so no existing control is hidden.
            OpenMaintFormulier(NaamMaintFormulier, TagWaarde, TagString, TagArray, ModalForm, "");
        }

        public static void OpenMaintFormulier(Form MaintenanceForm)
        {
            // Docks an already created form into the selected page of FrmBSContainer's
            // tabControl1, hiding every control already on that page first, so the new form is the
            // only visible one. If FrmBSContainer is not open, the lookup returns null and the
            // next access throws.
            MaintenanceForm.Dock = DockStyle.Fill;
            MaintenanceForm.FormBorderStyle = FormBorderStyle.None;
            MaintenanceForm.TopLevel = false;

            System.Windows.Forms.TabControl tc1 =
                (TabControl)
                Application.OpenForms["FrmBSContainer"]
                .Controls["tabControl1"];

            for (int i = 0;
                     i < tc1.TabPages[tc1.SelectedTab.Name].Controls.Count; i++)
            {
                tc1.TabPages[tc1.SelectedTab.Name].Controls[i].Hide();
            }

            tc1.TabPages[tc1.SelectedTab.Name].Controls.Add(
                MaintenanceForm);
            MaintenanceForm.Show();

        }
        public static void OpenMaintFormulier(string NaamMaintFormulier, int TagWaarde, string TagString, string[] TagArray, bool ModalForm, string NaamSelectFormulier)
        {
            // Creates a form by its type name through reflection and opens it either as a modal
            // dialog, disposed when it closes, or docked in the selected page of FrmBSContainer's
            // tabControl1. When NaamSelectFormulier is given, that control on the selected page is
            // hidden after the new form is shown. Staff users get a notice on every call.
            if (Program.ScriptaMedewerker == true)
            {
                ScriptaUtil.ScriptaMessageBoxNew.Show("Dit formulier wordt met behulp van een Tag geopend, bouw dit om naar ", "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
            }

            if (NaamMaintFormulier.Length == 0)
            {
                ScriptaUtil.ScriptaMessageBoxNew.Show("De naam van het maint formulier is nog niet gedefinieerd. Procedure afgebroken", "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
                return;
            }

            // With product BeterSys and form FrmX, this gives "BeterSys.FrmX,BeterSys": the
            // namespace-qualified type followed by the assembly name, as Type.GetType expects.
            string FormulierDLLNaam = Application.ProductName + "." + NaamMaintFormulier + "," + Application.ProductName;
            System.Type FormulierType;

            FormulierType = System.Type.GetType(FormulierDLLNaam);

            // A missing type ends the method after the message; nothing is created or shown.
            if (FormulierType == null)
            {
                ScriptaUtil.ScriptaMessageBoxNew.Show("Formulier " + FormulierDLLNaam + " niet gevonden, waarschuw Voorbeeld Support.", "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");

            }
            else
            {
                System.Windows.Forms.Form myForm;
                myForm = (System.Windows.Forms.Form)
                    Activator.CreateInstance(FormulierType);

                // The form's Name is set to the requested name, which the tab routines later
                // compare against to find an open form.
                myForm.Name = NaamMaintFormulier;

                //Aanroepmethode die meerdere tagvelden toelaat
                if (TagArray == null)
                {
                    //als TagString meegegeven is, wordt dat gebruikt als de tag, anders de tagWaarde uit de aanroepende functie
                    if (TagString == "")
                    {
                        myForm.Tag = TagWaarde;
                    }
                    else
                    {
                        myForm.Tag = TagString;
                    }
                }
                else
                {
                    myForm.Tag = TagArray;
                }
                // The modal path disposes the form as soon as ShowDialog returns, so callers
                // cannot read it afterwards.
                if (ModalForm == true)
                {
                    myForm.ShowDialog();
                    myForm.Dispose();
                }
                else
                {

                    myForm.Dock = DockStyle.Fill;
                    myForm.FormBorderStyle = FormBorderStyle.None;
                    myForm.TopLevel = false;

                    // Docked forms go into the currently selected page rather than a new one.
                    System.Windows.Forms.TabControl tc1 = (TabControl)Application.OpenForms["FrmBSContainer"].Controls["tabControl1"];
                    tc1.TabPages[tc1.SelectedTab.Name].Controls.Add(myForm);
                    myForm.Show();
                    if (NaamSelectFormulier != "")
                    {
                        //als een naam is opgegeven, verbergen
                        tc1.SelectedTab.Controls[NaamSelectFormulier].Hide();

                    }

                }
            }
        }



        #endregion


        #region "Tabcontrol Formulieren OpenTabblad"

        /// <summary>
        /// Kijkt of het opgegeven tabblad al geopend is
        /// </summary>
        /// <param name="tabbladnaam">De naam van het tabblad waarop moet worden gekeken</param>
        public static bool FormulierAlGeopend(string tabbladnaam)
        {
            return FormulierAlGeopend(tabbladnaam, false);
        }


        /// <summary>
        /// Kijkt of het opgegeven tabblad al geopend is en sluit het eventueel
        /// </summary>
        /// <param name="tabbladnaam">De naam van het tabblad waarop moet worden gekeken</param>
        public static bool FormulierAlGeopend(string tabbladnaam, bool SluitenAlsGeopend)
        {
            // Checks the pages of tabControl1 on the first opened form by Name, not by Text. With
            // SluitenAlsGeopend, the matching page is removed. The TabControl created here is only
            // a placeholder that the lookup replaces.
            System.Windows.Forms.TabControl frmContainer = new System.Windows.Forms.TabControl();

            try
            {
                frmContainer = (TabControl)Application.OpenForms[0].Controls["tabControl1"];
            }
            catch
            {
                ScriptaUtil.ScriptaMessageBoxNew.Show("Ik hoop deze mededeling nooit te zien, waarschuw Voorbeeld Support functie FormulierAlGeopend in BeterSysUtil.Formulieren, tabbladnaam " + tabbladnaam, "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
                return false;
            }

            //Loopt alle tabbladpagina's door om te kijken of het meegegeven tabblad al geopend is. 
            bool FormulierAlGeopend = false;
            for (int i = 0; i < frmContainer.TabPages.Count; i++)
            {

                if (frmContainer.TabPages[i].Name == tabbladnaam)
                {
                    FormulierAlGeopend = true;
                    if (SluitenAlsGeopend == true) { frmContainer.TabPages.Remove(frmContainer.TabPages[i]); }
                }

            }
            return FormulierAlGeopend;
        }

        public static void FormulierOpTabblad(string formuliernaam, string tabbladnaam, string MenuStripNaam, string[] TagArray, bool ToonDialog, System.Collections.Generic.Stack<string> Tabbladen, string Gebruikersnaam, int MySqLServer, string AanroependTabbladNaam)
        {
            // Creates the form by name with the default application name and opens it on the page
            // named AanroependTabbladNaam, with the given menu strip name.
            FormulierOpTabblad(FomulierInstantieer(formuliernaam), AanroependTabbladNaam, MenuStripNaam);
        }

        /// <summary>
        /// Opent een tabblad, vervolgens wordt dat formulier in dat tabblad opgestart.
        /// </summary>
        public static Form FormulierOpTabblad(ScriptaUtil.ScriptaForm ToonFormulier, string tabbladnaam, string MenuStripNaam, string[] TagArray = null, bool ToonDialog = false  )
        {
            // Central routine that docks a form into a page of tabControl1 on the first opened
            // form. Pages are matched on Text, and a match gets its Name set to the same value,
            // because TabPages[tabbladnaam] looks pages up by Name. On an existing page, the
            // control named like the form is shown and every other control hidden. The form is
            // added when no control has that name; when one does, only the page's menu strip tag
            // is refreshed. Otherwise a new page is built. Pending announcements follow, then the
            // form is shown.
            if (TagArray != null)
            {
                // A TagArray argument only triggers a notice for staff users; the Tag is still set
                // from it further down.
                if (ScriptaUtil.Program.ScriptaMedewerker == true)
                    ScriptaUtil.ScriptaMessageBoxNew.Show("Voorbeeld Support 22-08-2022\r\nVerwijder Tagarray uit aanroep!", "", MessageBoxButtons.OK, MessageBoxIcon.None, false, "", "formulier");
            }
            string Scriptaformname = ToonFormulier.Name;
            ToonFormulier.AutoScroll = true;
            // The select-form flag is set only when the form is a FrmBSScriptaSelect; for other
            // forms the cast fails and the error is ignored.
            try
            {
                ((FrmBSScriptaSelect)ToonFormulier).FormulierOpTabblad = true;
            }
            catch { }
            
            System.Windows.Forms.TabControl frmContainer = new System.Windows.Forms.TabControl();

            try
            {
                 // OpenForms[0] is the first form opened in the application, which must own a
                 // control named tabControl1; any failure here returns null before the form is
                 // touched.
                 frmContainer = (TabControl)Application.OpenForms[0].Controls["tabControl1"];
            }
            catch
            {
                return null;
            }

            // These three settings turn the form into a child control that fills its page instead
            // of acting as a separate window.
            ToonFormulier.Dock = DockStyle.Fill;
            ToonFormulier.FormBorderStyle = FormBorderStyle.None;
            ToonFormulier.TopLevel = false;
            ToonFormulier.Tag = TagArray;

            bool TabbladOpenAlIndex = false;
            if (frmContainer == null)
            {
                ScriptaUtil.ScriptaMessageBoxNew.Show("Geen tabcontrol gevonden om formulier te openen, probeer het opnieuw, waarschuw Voorbeeld Support als dit vaker voorkomt", "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
                return null;
            }

            //Loopt alle tabbladpagina's door om te kijken of het meegegeven tabblad al geopend is. 
            for (int i = 0; i < frmContainer.TabPages.Count; i++)
            {
                if (frmContainer.TabPages[i].Text == tabbladnaam)
                {
                    if (frmContainer.TabPages[i].Name != tabbladnaam)
                    {
                        frmContainer.TabPages[i].Name = tabbladnaam;
                    }
                    TabbladOpenAlIndex = true;
                }
            }
            if (TabbladOpenAlIndex == true)
            {
                TabbladOpenAlIndex = false;
                //als de pagina al bestaat ook controleren of het formulier ook op de pagina bestaat
                for (int i = 0; i < frmContainer.TabPages[tabbladnaam].Controls.Count; i++)
                {
                    if (frmContainer.TabPages[tabbladnaam].Controls[i].Name == ToonFormulier.Name)
                    {
                        frmContainer.TabPages[tabbladnaam].Controls[i].Show();
                        TabbladOpenAlIndex = true;
                    }
                    else
                    {
                        frmContainer.TabPages[tabbladnaam].Controls[i].Hide();
                    }
                }
                //Als het formulier niet bestaat, toevoegen
                if (TabbladOpenAlIndex == false)
                {

                    // When the form is added to an existing page, that page keeps its previous
                    // menu strip tag.
                    frmContainer.TabPages[tabbladnaam].Controls.Add(ToonFormulier);
                }
                else
                {
                    frmContainer.TabPages[tabbladnaam].Tag = MenuStripNaam;
                }

            }
                //als het tabblad nog niet geopend is, deze dan maken
            else
            {
                ScriptaUtil.ScriptaTabPage TabNewPage = new ScriptaUtil.ScriptaTabPage();
                TabNewPage.Name = tabbladnaam;
                // A name containing a line break, as patient tabs have, switches the whole tab
                // control to fixed 90 by 50 tabs, which leaves room for two lines.
                int PositieNieuweRegel = tabbladnaam.IndexOf("\r\n");
                if (PositieNieuweRegel > 0)
                {

                    frmContainer.ItemSize = new System.Drawing.Size(90, 50);
                    frmContainer.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
                    if (tabbladnaam.Length / 2 > PositieNieuweRegel)
                    {
                        TabNewPage.Text = tabbladnaam.Substring(PositieNieuweRegel + 2);
                    }
                    else
                    {
                        TabNewPage.Text = tabbladnaam.Substring(0, PositieNieuweRegel);
                    }
                }
                else
                {
                    TabNewPage.Text = tabbladnaam;
                }
                TabNewPage.Controls.Add(ToonFormulier);
                // The menu strip name is stored both in Tag and in ScriptaMenuStripName on new
                // pages.
                TabNewPage.Tag = MenuStripNaam;//verwijst naar het juiste MenuStrip object
                TabNewPage.ScriptaMenuStripName = MenuStripNaam;
                TabNewPage.AutoScroll = true;
                frmContainer.TabPages.Add(TabNewPage);
                // Setting Text to the full name after the page is in the control gives later calls
                // the value they compare against when looking for an existing page.
                TabNewPage.Text = tabbladnaam;
            }

            // Selecting by name works because both the new page and a matched page have Name equal
            // to tabbladnaam.
            frmContainer.SelectedTab = frmContainer.TabPages[tabbladnaam];

            //Check for message of system.
            if (Program.dtGebruikers != null)
            {
                // Fetches announcements numbered above the user's LaasteMededeling, newest first,
                // and shows only the newest one in a modal dialog. A null result returns null,
                // even though the form is already on its page.
                int LaastMededeling = Convert.ToInt32(Program.dtGebruikers.Rows[0]["LaasteMededeling"]);
                DataTable dt1 = DataTabellen.dtAlgemeen("Select * from BSccMededelingen where MededelingNummer > " + Convert.ToInt32(Program.dtGebruikers.Rows[0]["LaasteMededeling"]).ToString() + " order by MededelingNummer DESC;", Program.MySQLServer);
                if (dt1 == null)
                {
                    return null;
                }
                if (dt1.Rows.Count > 0)
                {
                    FrmBSMededelingen Mededeling = new FrmBSMededelingen();
                    Mededeling.Controls["tbGebruiker"].Text = ScriptaUtil.Program.Gebruiker;
                    Mededeling.Controls["tbMYSQLServer"].Text = Program.MySQLServer.ToString();
                    Mededeling.Controls["tbMededelingNummer"].Text = dt1.Rows[0]["MededelingNummer"].ToString();
                    Mededeling.Controls["tbMededelning"].Text = dt1.Rows[0]["Mededeling"].ToString();
                    Mededeling.ShowDialog();
                    Mededeling.Dispose();
                }
            }

            // Both branches call Show, not ShowDialog. With ToonDialog false, exceptions from Show
            // are caught and shown to staff only; with true they propagate.
            if (ToonDialog == false)
            {
                try
                {
                    ToonFormulier.Show();
                }
                catch (Exception ex)
                {
                    if (ScriptaUtil.Program.ScriptaMedewerker == true)
                    {
                        ScriptaUtil.ScriptaMessageBoxNew.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
                    }
                }

            }
            else
            {
                ToonFormulier.Show();

            }

            return ToonFormulier;
        }

        public static System.Windows.Forms.Form FormulierPatientDossierContainerTabblad(string formuliernaam, string ApplicatieNaam, int PatientNummer, System.Windows.Forms.TabControl tc1)
            
        {
            // Builds a patient form by type name for a dossier container's own tab control tc1. A
            // missing type returns null after a message, and the cast to FrmBeterSys throws for
            // forms of any other type.
            string FormulierDLLNaam = ApplicatieNaam + "." + formuliernaam + "," + ApplicatieNaam;
            System.Type FormulierType;

            FormulierType = System.Type.GetType(FormulierDLLNaam);

            if (FormulierType == null)
            {
                ScriptaUtil.ScriptaMessageBoxNew.Show("Formulier " + FormulierDLLNaam + " niet gevonden, waarschuw Voorbeeld Support.", "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
                return null;
            }

            FrmBeterSys ToonFormulier;
            ToonFormulier = (FrmBeterSys)Activator.CreateInstance(FormulierType);
            ToonFormulier.Name = formuliernaam;

            ToonFormulier.AutoScroll = true;

            ToonFormulier.Dock = DockStyle.Fill;
            ToonFormulier.FormBorderStyle = FormBorderStyle.None;
            ToonFormulier.TopLevel = false;

            // The patient number goes to pubPatientNummer, or, if setting it throws, into a text
            // box named tbPatientNummer. If both fail, the form opens without a number.
            try
            {
                ToonFormulier.pubPatientNummer = PatientNummer;
            }
            catch
            {
                try
                {
                    ToonFormulier.Controls["tbPatientNummer"].Text = PatientNummer.ToString();
                }
                catch { }
            }

            // A form that does not derive from FrmBSPatientStandaard gets a notice instead of the
            // container flag.
            try
            {
                ((FrmBSPatientStandaard)ToonFormulier).pubPatientContainerFormulier = true;
            }
            catch
            {
                ScriptaUtil.ScriptaMessageBoxNew.Show("Voorbeeld Support 22-08-2022\r\nFormulier stamt niet af van FrmBSPatientStandaard, pubPatientContainerFormulier kan niet gezet worden", "", MessageBoxButtons.OK, MessageBoxIcon.None, false, "", "formulier");
            }

            return FormulierPatientDossierContainerTabblad(ToonFormulier, tc1);
        }

        public static System.Windows.Forms.Form FormulierPatientDossierContainerTabblad(FrmBeterSys ToonFormulier, System.Windows.Forms.TabControl tc1)
        {
            ScriptaUtil.ScriptaTabPage TabNewPage = new ScriptaUtil.ScriptaTabPage();

            // Name and title both come from the form's pubScriptaTabbladNaam. A new page is added
            // on every call and becomes the selected, last page.
            TabNewPage.Name = ToonFormulier.pubScriptaTabbladNaam;
            TabNewPage.Text = ToonFormulier.pubScriptaTabbladNaam;

            // Marks the form as living in a dossier container when it is a FrmBSPatientStandaard;
            // other forms skip this silently.
            try
            {
                FrmBSPatientStandaard PatForm = (FrmBSPatientStandaard)ToonFormulier;
                PatForm.pubPatientDossierContainer = true;
                ToonFormulier = PatForm;
            }
            catch
            {
            }

            ToonFormulier.TopLevel = false;

            TabNewPage.Controls.Add(ToonFormulier);

            tc1.TabPages.Add(TabNewPage);

            ToonFormulier.Show();
            tc1.SelectedIndex = tc1.TabCount - 1;

            return ToonFormulier;
        }

        #region "Instantieren met zoekopdracht tabpagenaam"
        /// <summary>
        /// Opent een tabblad voor de patient, vervolgens wordt dat formulier in dat tabblad opgestart.
        /// </summary>
        public static async System.Threading.Tasks.Task<System.Windows.Forms.Form> FormulierPatientDossierOpTabblad(string formuliernaam, string ApplicatieNaam, int PatientNummer)
        {
            //Deze patientklasse kijkt naar het gegeven patientnummer
            BeterSysDataLayer.Patient.Patient clPat;
            // Opens a patient form on that patient's tab in the main tabControl1. An existing page
            // with the same Name is reused: the form is shown there, or added while the other
            // controls are hidden. The tab name comes from MaakPatientTab, which also refreshes
            // Program.dtPatientInformatie. New pages store "msPatient" only in
            // ScriptaMenuStripName, not in Tag.
            clPat = await BeterSysDataLayer.Patient.Patient.PatientDossier(PatientNummer);

            string FormulierDLLNaam = ApplicatieNaam + "." + formuliernaam + "," + ApplicatieNaam;
            System.Type FormulierType;

            FormulierType = System.Type.GetType(FormulierDLLNaam);
            if (FormulierType == null)
            {
                ScriptaUtil.ScriptaMessageBoxNew.Show("Formulier " + FormulierDLLNaam + " niet gevonden, waarschuw Voorbeeld Support.", "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
                return null;
            }
            // A type that is not a Form makes this cast throw.
            System.Windows.Forms.Form ToonFormulier = (Form)Activator.CreateInstance(FormulierType);
            ToonFormulier.Name = formuliernaam;
            ToonFormulier.AutoScroll = true;

            string PatientTabbladNaam;


            PatientTabbladNaam = PatientNummer.ToString() + "\r\n" + clPat.pubPatientNaam;
            // This assignment replaces the name built on the line above, so the tab name always
            // uses MaakPatientTab's 25-character cut.
            PatientTabbladNaam = await Formulieren.MaakPatientTab(PatientNummer);

            // Forms that are not FrmBeterSys receive the number through a text box named
            // tbPatientNummer instead. If neither works, the form opens without a patient number.
            try
            {
                ((FrmBeterSys)ToonFormulier).pubPatientNummer = PatientNummer;
            }
            catch
            {
                try
                {
                    ToonFormulier.Controls["tbPatientNummer"].Text = PatientNummer.ToString();
                }
                catch { }
            }

            System.Windows.Forms.TabControl tc1 = new System.Windows.Forms.TabControl();

            try
            {
                tc1 = (TabControl)Application.OpenForms[0].Controls["tabControl1"];
            }
            catch
            {
                return null;
            }

            ToonFormulier.Dock = DockStyle.Fill;
            ToonFormulier.FormBorderStyle = FormBorderStyle.None;
            ToonFormulier.TopLevel = false;

            bool TabbladOpenAlIndex = false;
            for (int i = 0; i < tc1.TabPages.Count; i++)
            {

                // Pages are matched on Name here, unlike FormulierOpTabblad, which matches on Text
                // and then syncs the Name.
                if (tc1.TabPages[i].Name == PatientTabbladNaam)
                {

                    TabbladOpenAlIndex = true;
                }

            }

            if (TabbladOpenAlIndex == true)
            {
                TabbladOpenAlIndex = false;
                //als de pagina al bestaat ook controleren of het formulier ook op de pagina bestaat
                for (int i = 0; i < tc1.TabPages[PatientTabbladNaam].Controls.Count; i++)
                {
                    if (tc1.TabPages[PatientTabbladNaam].Controls[i].Name == ToonFormulier.Name)
                    {
                        tc1.TabPages[PatientTabbladNaam].Controls[i].Show();
                        TabbladOpenAlIndex = true;
                    }
                    else
                    {
                        tc1.TabPages[PatientTabbladNaam].Controls[i].Hide();
                    }
                }
                if (TabbladOpenAlIndex == false)
                {
                    tc1.TabPages[PatientTabbladNaam].Controls.Add(ToonFormulier);
                }
            }
            else
            {
                ScriptaUtil.ScriptaTabPage TabNewPage = new ScriptaUtil.ScriptaTabPage();

                TabNewPage.Name = PatientTabbladNaam;

                //Multiline
                int PositieNieuweRegel = PatientTabbladNaam.IndexOf("\r\n");
                if (PositieNieuweRegel > 0)
                {

                    tc1.ItemSize = new System.Drawing.Size(90, 50);
                    tc1.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
                    if (PatientTabbladNaam.Length / 2 > PositieNieuweRegel)
                    {
                        TabNewPage.Text = PatientTabbladNaam.Substring(PositieNieuweRegel + 2);
                    }
                    else
                    {
                        TabNewPage.Text = PatientTabbladNaam.Substring(0, PositieNieuweRegel);
                    }

                }
                else
                {
                    TabNewPage.Text = PatientTabbladNaam;
                }

                TabNewPage.Controls.Add(ToonFormulier);
                TabNewPage.ScriptaMenuStripName = "msPatient"; //verwijst naar het juiste MenuStrip object
                TabNewPage.AutoScroll = true;

                tc1.TabPages.Add(TabNewPage);
                TabNewPage.Text = PatientTabbladNaam;
            }

            try
            {

                // Selection errors are shown to staff only; the form is still shown below.
                tc1.SelectedTab = tc1.TabPages[PatientTabbladNaam];
            }
            catch (Exception ex)
            {
                if (ScriptaUtil.Program.ScriptaMedewerker)
                {
                    ScriptaUtil.ScriptaMessageBoxNew.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
                }
            }

            // Same announcement check as FormulierOpTabblad, with the same early null return after
            // the form has already been placed.
            if (Program.dtGebruikers != null)
            {
                int LaastMededeling = Convert.ToInt32(Program.dtGebruikers.Rows[0]["LaasteMededeling"]);
                DataTable dt1 = DataTabellen.dtAlgemeen("Select * from BSccMededelingen where MededelingNummer > " + Convert.ToInt32(Program.dtGebruikers.Rows[0]["LaasteMededeling"]).ToString() + " order by MededelingNummer DESC;", Program.MySQLServer);
                if (dt1 == null)
                {
                    return null;
                }
                if (dt1.Rows.Count > 0)
                {
                    FrmBSMededelingen Mededeling = new FrmBSMededelingen();
                    Mededeling.Controls["tbGebruiker"].Text = ScriptaUtil.Program.Gebruiker;
                    Mededeling.Controls["tbMYSQLServer"].Text = Program.MySQLServer.ToString();
                    Mededeling.Controls["tbMededelingNummer"].Text = dt1.Rows[0]["MededelingNummer"].ToString();
                    Mededeling.Controls["tbMededelning"].Text = dt1.Rows[0]["Mededeling"].ToString();
                    Mededeling.ShowDialog();
                    Mededeling.Dispose();
                }
            }

            if (PatientTabbladNaam == "Afbeeldingen")
            {
                try
                {
                    ((CheckBox)ToonFormulier.Controls["cbAfbeelding"]).Checked = true;
                }
                catch
                {
                }
            }

            ToonFormulier.Show();

            return ToonFormulier;
        }
        #endregion

        #endregion

        #region "Meldingen Berichten fout ea"
        /// <summary>
        /// Slaat meldingen op in db
        /// </summary>
        public static async void MessageBoxScripta(string MessageBoxText, string Module)
        {
            // Logs the message under the next Foutmeldingnummer, with module, user and timestamp,
            // and then shows it. Being async void, the message box appears only after the insert
            // has finished, while the caller continues from the first await.
            int Foutmeldingnummer = await DataTabellen.HaalSysteemTabelIntOpNaam("Foutmeldingnummer");

            await RunSQLAsync("Insert into BS" + ScriptaUtil.Program.VestigingString + "Foutmeldingen (Foutmeldingnummer, Datum, Module, Message, Gebruiker) values (" + Foutmeldingnummer.ToString() + ", " + ScriptaUtil.ScriptaMySql.MaakMySqlDatumTijd(DateTime.Now, true) + ", '" + Module + "', '" + ScriptaUtil.Formulieren.EscapeQuotes(MessageBoxText) + "', '" + ScriptaUtil.Program.Gebruiker + "');",true);
            ScriptaUtil.ScriptaMessageBoxNew.Show(MessageBoxText, "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
        }
        #endregion

        /// <summary>
        /// Maakt een instantie van een formulier op naam
        /// </summary>
        public static System.Windows.Forms.Form ToonFormulier(string formuliernaam, string ApplicatieNaam)

        {
            // Only creates the instance; the caller must show it. A missing type shows a message
            // and returns null.
            string FormulierDLLnaam = ApplicatieNaam + "." + formuliernaam + "," + ApplicatieNaam;
            System.Type FormulierType;

            FormulierType = System.Type.GetType(FormulierDLLnaam);

            if (FormulierType == null)
            {
                ScriptaUtil.ScriptaMessageBoxNew.Show("Formulier " + FormulierDLLnaam + " niet gevonden, waarschuw Voorbeeld Support.", "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
                return null;
            }

            return (System.Windows.Forms.Form)Activator.CreateInstance(FormulierType);
        }
        /// <summary>
        /// Older path that takes a form name. A single-element TagArray becomes the Tag itself, and
        /// longer arrays are kept whole. When the form is a FrmBeterSys, the first element is also
        /// parsed as the patient number, and failures there are ignored. Pages are matched by Name
        /// and created as plain TabPage objects, with the menu strip name only in Tag. Selection
        /// errors appear only for the user TestGebruiker.
        /// </summary>
        [Obsolete("Gebruik versie met instantiering van formulier, gebruik FormulierInstantieer om op naam te openen ")]
        public static Form FormulierOpTabblad(string formuliernaam, string tabbladnaam, string MenuStripNaam, string[] TagArray, bool ToonDialog, string ApplicatieNaam, string AanroependTabbladNaam)
        
        {
            if (formuliernaam == "")
            {
                ScriptaUtil.ScriptaMessageBoxNew.Show("Formuliernaam is leeg", "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
                return null;
            }
            System.Windows.Forms.Form ToonFormulier;

            // FomulierInstantieer returns null on failure, and the later AutoScroll call then
            // throws.
            ToonFormulier = FomulierInstantieer(formuliernaam, ApplicatieNaam);

            try
            {
                FrmBeterSys PatForm = (FrmBeterSys)ToonFormulier;
                PatForm.Name = formuliernaam;
                PatForm.pubPatientNummer = Convert.ToInt32(TagArray[0]);
                ToonFormulier = PatForm;
            }
            catch { }

            ToonFormulier.AutoScroll = true;
            System.Windows.Forms.TabControl tc1 = new System.Windows.Forms.TabControl();

            try
            {
                tc1 = (TabControl)Application.OpenForms[0].Controls["tabControl1"];
            }
            catch
            {
                return null;
            }

            ToonFormulier.Dock = DockStyle.Fill;
            ToonFormulier.FormBorderStyle = FormBorderStyle.None;
            ToonFormulier.TopLevel = false;
            // GetUpperBound(0) == 0 means exactly one element.
            if (TagArray != null && TagArray.GetUpperBound(0) == 0)
            {
                ToonFormulier.Tag = TagArray[0];
            }
            else
            {
                ToonFormulier.Tag = TagArray;
            }

            //Loopt alle tabbladpagina's door om te kijken of het meegegeven tabblad al geopend is. 
            bool TabbladOpenAlIndex = false;
            for (int i = 0; i < tc1.TabPages.Count; i++)
            {
                if (tc1.TabPages[i].Name == tabbladnaam)
                {
                    TabbladOpenAlIndex = true;
                }
            }
            if (TabbladOpenAlIndex == true)
            {
                TabbladOpenAlIndex = false;
                //als de pagina al bestaat ook controleren of het formulier ook op de pagina bestaat
                for (int i = 0; i < tc1.TabPages[tabbladnaam].Controls.Count; i++)
                {
                    if (tc1.TabPages[tabbladnaam].Controls[i].Name == ToonFormulier.Name)
                    {
                        tc1.TabPages[tabbladnaam].Controls[i].Show();
                        TabbladOpenAlIndex = true;
                    }
                    else
                    {
                        tc1.TabPages[tabbladnaam].Controls[i].Hide();
                    }
                }
                //Als het formulier niet bestaat, toevoegen
                if (TabbladOpenAlIndex == false)
                {

                    tc1.TabPages[tabbladnaam].Controls.Add(ToonFormulier);
                }
            }
                //als het tabblad nog niet geopend is, deze dan maken
            else
            {
                System.Windows.Forms.TabPage TabNewPage = new System.Windows.Forms.TabPage();
                TabNewPage.Name = tabbladnaam;
                int PositieNieuweRegel = tabbladnaam.IndexOf("\r\n");
                if (PositieNieuweRegel > 0)
                {

                    tc1.ItemSize = new System.Drawing.Size(90, 50);
                    tc1.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
                    if (tabbladnaam.Length / 2 > PositieNieuweRegel)
                    {
                        TabNewPage.Text = tabbladnaam.Substring(PositieNieuweRegel + 2);
                    }
                    else
                    {
                        TabNewPage.Text = tabbladnaam.Substring(0, PositieNieuweRegel);
                    }
                }
                else
                {
                    TabNewPage.Text = tabbladnaam;
                }
                TabNewPage.Controls.Add(ToonFormulier);
                TabNewPage.Tag = MenuStripNaam;//verwijst naar het juiste MenuStrip object
                TabNewPage.AutoScroll = true;
                tc1.TabPages.Add(TabNewPage);
                TabNewPage.Text = tabbladnaam;
            }

            try
            {
                tc1.SelectedTab = tc1.TabPages[tabbladnaam];
            }
            catch (Exception ex)
            {
                if (Program.Gebruiker == "TestGebruiker")
                {
                    ScriptaUtil.ScriptaMessageBoxNew.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
                }
            }

            //Check for message of system.
            if (Program.dtGebruikers != null)
            {
                int LaastMededeling = Convert.ToInt32(Program.dtGebruikers.Rows[0]["LaasteMededeling"]);
                DataTable dt1 = DataTabellen.dtAlgemeen("Select * from BSccMededelingen where MededelingNummer > " + Convert.ToInt32(Program.dtGebruikers.Rows[0]["LaasteMededeling"]).ToString() + " order by MededelingNummer DESC;");
                if (dt1 == null)
                {
                    return null;
                }
                if (dt1.Rows.Count > 0)
                {
                    FrmBSMededelingen Mededeling = new FrmBSMededelingen();
                    Mededeling.Controls["tbGebruiker"].Text = ScriptaUtil.Program.Gebruiker;
                    Mededeling.Controls["tbMYSQLServer"].Text = Program.MySQLServer.ToString();
                    Mededeling.Controls["tbMededelingNummer"].Text = dt1.Rows[0]["MededelingNummer"].ToString();
                    Mededeling.Controls["tbMededelning"].Text = dt1.Rows[0]["Mededeling"].ToString();
                    Mededeling.ShowDialog();
                    Mededeling.Dispose();
                }
            }

            if (tabbladnaam == "Afbeeldingen")
            {
                try
                {
                    ((CheckBox)ToonFormulier.Controls["cbAfbeelding"]).Checked = true;
                }
                catch
                {
                }
            }

            // Both values of ToonDialog show the form the same way.
            if (ToonDialog == false)
            {
                ToonFormulier.Show();
            }
            else
            {
                ToonFormulier.Show();

            }

            return ToonFormulier;
        }


        /// <summary>
        /// Opent een instantie van een formulier uit een DLL op naam Zie ook FormulierOpTabblad
        /// </summary>
        public static ScriptaUtil.ScriptaForm FomulierInstantieer(string formuliernaam, string ApplicatieNaam="")
        {
            // An empty ApplicatieNaam falls back to BeterSys. If the type is not found, the first
            // message is shown, CreateInstance then throws on the null type, and the catch shows a
            // second message and returns null. A type that is not a ScriptaForm also ends in that
            // catch.
            if (ApplicatieNaam=="")
            {
                ApplicatieNaam = "BeterSys";
            }
            string FormulierDLLnaam = ApplicatieNaam + "." + formuliernaam + "," + ApplicatieNaam;
            System.Type FormulierType;

            FormulierType = System.Type.GetType(FormulierDLLnaam);

            if (FormulierType == null)
            {
                ScriptaUtil.ScriptaMessageBoxNew.Show("Formulier " + FormulierDLLnaam + " niet gevonden, waarschuw Voorbeeld Support.", "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
            }


            try
            { 
                return (ScriptaUtil.ScriptaForm)Activator.CreateInstance(FormulierType);
            }
            catch
            {
                ScriptaUtil.ScriptaMessageBoxNew.Show("Formulier " + formuliernaam + " niet kunnen instantieren, waarschuw Voorbeeld Support", "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
                return null;
            }
        }
        #region "Tekstfuncties"

        /// <summary>
        ///  Zet eerste hoofdletter en hoofdletters na spaties.
        /// </summary>
        /// <param name="BestaandeString">De waarde die aangepast moet worden</param>
        /// <param name="InclVervolgwoorden">Ook de woorden na een spatie een hoofdletter geven.</param>
        public static string EersteHoofdletter(string BestaandeString, bool InclVervolgwoorden=true)
        {
              // Null or empty input returns "". When the first user row has
              // WijzigEersteHoofdletter false, the input comes back unchanged. Otherwise the first
              // letter is upper-cased and the rest lower-cased; with InclVervolgwoorden, each
              // letter after a space is upper-cased too, so "hELLO big WORLD" gives "Hello Big
              // World". Errors are shown to staff or in debug mode, and the original string is
              // returned.
              if (BestaandeString == null || BestaandeString.Length == 0)
            {
                return "";
            }

            //Bij configuratie option false wordt onveranderde string teruggegeven
            if (Program.dtGebruikers.Rows.Count > 0)
            {
                if (Convert.ToBoolean(Program.dtGebruikers.Rows[0]["WijzigEersteHoofdletter"]) == false)
                { return BestaandeString; }
            }
            try
            {
                // Lower-casing the rest means existing inner capitals are lost: "McAbc" becomes
                // "Mcabc".
                string temp = Convert.ToString(BestaandeString[0]).ToUpper() + BestaandeString.Substring(1).ToLower();
                if (InclVervolgwoorden)
                {
                    for (int i = 0; i < temp.Length; i++)
                    {
                        if (temp[i] == ' ')
                        {
                            // The string is rebuilt in place; its length does not change, so the
                            // loop index stays valid for the next character.
                            temp = temp.Substring(0, i + 1) + Convert.ToString(temp[i + 1]).ToUpper() + temp.Substring(i + 2);
                        }
                    }
                }
                return temp;
            }
            catch (Exception ex)
            {
                if (ScriptaUtil.Program.ScriptaMedewerker==true || BeterSysUtil.Program.ShowDebugMessages == true)
                {
                    ScriptaUtil.ScriptaMessageBoxNew.Show("BeterSysUtil.EersteHoofdletter heeft de volgende fout gegenereerd: \r\n" + ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
                }
                return BestaandeString;
            }

        }
        /// <summary>
        /// Zet punten achter de voorletters uit het tekstvak, maximaal 6 voorletters
        /// </summary>
        public static string VoorletterPuntjes(System.Windows.Forms.TextBox TbVoorletters)
        {
            // The text box content passes through StripSpaces with '.', ',' and space as the
            // characters to strip, is upper-cased, is cut to six letters with a message, and is
            // then dotted by the string overload.
            char[] TeVerwijderenTekens = "., ".ToCharArray();
            string Voorletters =ScriptaUtil.Formulieren.StripSpaces(TbVoorletters.Text , TeVerwijderenTekens).ToUpper();

            if (Voorletters.Length > 6)
            {
                ScriptaUtil.ScriptaMessageBoxNew.Show("Maximaal 6 voorletters toegestaan, meerdere tekens verwijderd", "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
                Voorletters = Voorletters.Substring(0, 6);
            }
            return VoorletterPuntjes(Voorletters);

        }

        public static string VoorletterPuntjes(string Voorletters)
        {   
            // Appends each character upper-cased with a dot, so "jp" becomes "J.P."; an empty
            // string stays empty.
            string sTemp = "";
            for (int i = 0; i < Voorletters.Length; i++)
            {
                sTemp = sTemp + Convert.ToString(Voorletters[i]).ToUpper() + ".";
            }
            return sTemp;
        }
 
        #endregion

  
        #region "VARIANTEN OP LAADSTAMGEGEVENS"
        /// <summary>
        /// Laad generieke stamgegevens van een stamgegevensscherm.
        /// </summary>
        /// <param name="frm">Het formulier waarvan gegevens geladen dienen te worden.</param>
        /// <param name="Vestiging">De vestiging waarvan de gegevens zijn</param>
        /// <returns>True = als de stamgegevens succesvol geladen zijn.</returns>
        private async static System.Threading.Tasks.Task<bool> LaadStamgegevens(System.Windows.Forms.Form frm, int SleutelInt, string SleutelString, int Vestiging, string FormName)
        {
            // All LaadStamgegevens overloads end here and pass the table prefix "BS" and the value
            // 2 to the shared loader.
            return await ScriptaUtil.Formulieren.LaadStamgegevens(frm, SleutelInt, SleutelString, Vestiging, "BS", 2, FormName);

        }

        public async static System.Threading.Tasks.Task<bool> LaadStamgegevensAsync(System.Windows.Forms.Form frm, int SleutelInt, string SleutelString = "", int Vestiging = -2)
        {
            // The async variant passes an empty prefix and -1 to the shared method; Vestiging -2
            // is passed through unchanged.
            return await ScriptaUtil.Formulieren.LaadStamgegevensAsync(frm, SleutelInt, SleutelString, Vestiging, "", -1);

        }

        /// <summary>
        /// Bouwt de SQL-string voor het zoeken van patienten op aan de hand van de formuliervelden.
        /// </summary>
        /// <param name="FormulierVelden"> De velden aan de hand waarvan de SQL-string gebouwd dient te worden.</param>
        /// <param name="TabelNaam">De juiste tabelnaam met bijbehorende vestiging</param>
        /// <param name="SleutelVeld">Het SleutelVeld</param>
        /// <param name="SleutelWaarde">De SleutelWaarde waarbij dit SQL-statement dient te gelden.</param>
        public static string MaakSQLText(System.Data.DataTable FormulierVelden, string TabelNaam, string SleutelVeld, string SleutelWaarde, bool exact, bool AlleenEindLike, int Vestiging)
        {

            // A null field list, as ZoekFormulierVelden returns after an error, yields an empty
            // SQL string after a message.
            if (FormulierVelden == null)
            {
                ScriptaUtil.ScriptaMessageBoxNew.Show("Een lege formuliervelden tabel in MaakSQLText", "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
                return "";
            }
            // Builds the select list with one entry per form field. Date fields become
            // DATE_FORMAT(field,'%d-%m-%Y') aliased to their own name; other fields become
            // Patient.field. Every column of the current address follows, through a left join on
            // addresses without an end date, so patients without such an address still appear. The
            // user's own join fragment comes before that join.
            string strSql = "Select ";

            for (int i = 0; i < FormulierVelden.Rows.Count; i++)
            {
                if (Convert.ToBoolean(FormulierVelden.Rows[i]["FormDatumVeld"]) == true)
                {
                    strSql = strSql + " DATE_FORMAT(" + FormulierVelden.Rows[i]["FormVeldTabelVeld"].ToString() + ",'%d-%m-%Y') as " + FormulierVelden.Rows[i]["FormVeldTabelVeld"].ToString() + ",";
                }
                else
                {
                    strSql = strSql + "Patient." + FormulierVelden.Rows[i]["FormVeldTabelVeld"].ToString() + ",";
                }
            }
            // Removes the trailing comma left by the loop before ", Adres.*" is appended.
            strSql = strSql.TrimEnd(',');
            strSql = strSql + ", Adres.* ";
            strSql = strSql + " from " + TabelNaam + " as Patient ";
            strSql += GebruikerInnerJoinSQL();
            strSql = strSql + "left outer join (Select * from BS" + Program.VestigingString + "PatientAdres where isnull(PAdrDatumEinde)) as Adres on Patient.PatientNummer = Adres.PatientNummer ";
            //check voor exact verschil
            if (exact == true)
            {
                strSql = strSql.TrimEnd(',') + " where(((Patient." + SleutelVeld + ") = ";
            }
            else if (AlleenEindLike == false)
            {
                strSql = strSql.TrimEnd(',') + " where(((Patient." + SleutelVeld + ") like '%";
            }
            else //is dus AlleenEindLike == true
            {
                strSql = strSql.TrimEnd(',') + " where(((Patient." + SleutelVeld + ") like '";
 
            }
 

            //Als in de query moet worden gezocht naar een veld dat een datum is dan moet de apostrof worden weggelaten
            if (SleutelVeld.ToLower().IndexOf("datum") > 0)
            {
                strSql = strSql + SleutelWaarde + "));";
            }
            else if (exact == true)
            {
                strSql = strSql + "'" + ScriptaUtil.Formulieren.EscapeQuotes(SleutelWaarde) + "'));";
            }
            else
            {
                strSql = strSql + ScriptaUtil.Formulieren.EscapeQuotes(SleutelWaarde) + "%'));";
            }
            return strSql;
        }
        public static string GebruikerInnerJoinSQL()
        {
            // Returns the user's extra join clause from row 0 of Program.dtGebruikers. The text
            // DatumVervangen-7 is swapped for the SQL date of seven days ago, and a space is added
            // on each side; an empty setting gives an empty string.
            string innerjoinstatement = Program.dtGebruikers.Rows[0]["GebruikerInnerJoin"].ToString();
            if (innerjoinstatement != "")
            {
                innerjoinstatement = " " + innerjoinstatement.Replace("DatumVervangen-7", ScriptaUtil.ScriptaMySql.MaakMySqlDatum(DateTime.Today.AddDays(-7), true)) + " ";
            }
            if (innerjoinstatement.Length < 2)
            {
                innerjoinstatement = "";
            }

            return innerjoinstatement;
        }

        /// <summary>
        /// Single-field exact lookup by an integer key. It uses the same select list as the other
        /// overload, without the address join, and puts the key value unquoted, so PatientNummer 42
        /// ends in "= 42));". A null FormulierVelden throws here on Rows.
        /// </summary>
        public static string MaakSQLText(System.Data.DataTable FormulierVelden, string TabelNaam, string SleutelVeld, int SleutelWaarde,  bool Exact)
        {

            string strSql = "Select ";

            for (int i = 0; i < FormulierVelden.Rows.Count; i++)
            {
                if (Convert.ToBoolean(FormulierVelden.Rows[i]["FormDatumVeld"]) == true)
                {
                    strSql = strSql + " DATE_FORMAT(" + FormulierVelden.Rows[i]["FormVeldTabelVeld"].ToString() + ",'%d-%m-%Y') as " + FormulierVelden.Rows[i]["FormVeldTabelVeld"].ToString() + ",";
                }
                else
                {
                    strSql = strSql + " Patient." + FormulierVelden.Rows[i]["FormVeldTabelVeld"].ToString() + ",";
                }
            }
            strSql = strSql.TrimEnd(',') + " from " + TabelNaam + " as Patient ";
            strSql += GebruikerInnerJoinSQL();
            strSql = strSql + " where((( Patient." + SleutelVeld + ") = ";

            strSql = strSql + SleutelWaarde.ToString() + "));";

            return strSql;
        }

        public static async System.Threading.Tasks.Task<bool> SaveStamgegevens(System.Windows.Forms.Form frm, int Vestiging, bool CustomFormulierNaam)
        {
            // All public SaveStamgegevens overloads forward to the private one with frm.Name or
            // CustomFormulierNaam as the form name; their extra bool arguments only select the
            // overload.
            return await SaveStamgegevens(frm, Vestiging, frm.Name);
        }

        public static async System.Threading.Tasks.Task<bool> SaveStamgegevens(System.Windows.Forms.Form frm, int Vestiging, string CustomFormulierNaam, bool AfwijkendeFormuliernaam)
        {
            return await SaveStamgegevens(frm, Vestiging, CustomFormulierNaam);
        }

        public static async System.Threading.Tasks.Task<bool> SaveStamgegevens(System.Windows.Forms.Form frm, int Vestiging)
        {
            return await SaveStamgegevens(frm, Vestiging, frm.Name);
        }

        public static async System.Threading.Tasks.Task<bool> SaveStamgegevensTabel(System.Windows.Forms.Form frm, int Vestiging, string Tabel)
        {
            // Saves to an explicit table, with Program.ConnectString passed for both connection
            // arguments; the other literals go to the shared method as given.
            return await ScriptaUtil.Formulieren.SaveStamgegevens(frm, Vestiging, frm.Name, "BS", 2, Program.ConnectString, false, "SaveStamgegevensTabel", false, Program.ConnectString, Tabel);
        }

        public static async System.Threading.Tasks.Task<bool> BewaarDataGridView(int Vestiging, string TabelNaam, string SleutelVeldNaam, System.Data.DataTable dt1, string[] velden)
        {
            // A Vestiging of -1 or below leaves TabelNaam as given. Otherwise "BS" plus the branch
            // string is put in front, so "Tabel" becomes "BS" + VestigingString + "Tabel".
            if (Vestiging > -1)
            {
                TabelNaam = "BS" + ScriptaUtil.Program.VestigingString + TabelNaam;
            }
            return await ScriptaUtil.Formulieren.BewaarDataGridView(DataTabellen.ConnectString(), TabelNaam, SleutelVeldNaam, dt1, velden, false);
        }

        public static async System.Threading.Tasks.Task<bool> BewaarListBox(int Vestiging, string TabelNaam, string SleutelVeldNaam, System.Windows.Forms.ListBox lstBox, string[] velden, string[] velden1, string[] waardes, int SysteemTabelwaarde, bool SelectedItems, bool IsKeyValueString)
        {
            // TabelNaam is passed without any prefix here; Vestiging, the prefix "BS" and 2 go to
            // the shared method, which builds the final name.
            return await ScriptaUtil.Formulieren.BewaarListBox(DataTabellen.ConnectString(), TabelNaam, SleutelVeldNaam, lstBox, velden, velden1, waardes, SysteemTabelwaarde, SelectedItems, Vestiging, false, IsKeyValueString, "BS", 2);
        }

        /// <summary>
        /// Zoekt de AGB code van een huisarts op postcode, of op naam en plaats, en laat anders de gebruiker kiezen
        /// </summary>
        public static async System.Threading.Tasks.Task<string> AGBHuisartsAsync(string HuisartsNaam, string PlaatsNaam, string Postcode, int PatientNummer, string PatientNaam, string PatientPlaats)
        {
            // Tries the postcode first, with spaces stripped and an exact match. One hit returns
            // its AGB. No hit returns a sentence starting with "Geen AGB" instead of a code.
            // Several hits are narrowed with a Name LIKE filter that must leave exactly one. Next
            // it tries name and city, when both are given: no hit shows a message and returns "",
            // one hit returns its AGB. Every remaining case opens the selection dialog on the last
            // result set.
            DataTable dtAGB = new DataTable();
            if (Postcode != "")
            {
                Postcode = ScriptaUtil.Formulieren.StripSpaces(Postcode, null);
                dtAGB = await DataTabellen.dtAlgemeenAsync("Select * from BSccAGBHuisartsen where ZipCode = '" + ScriptaUtil.Formulieren.EscapeQuotes(Postcode) + "';");
                if (dtAGB.Rows.Count == 1)
                {
                    return dtAGB.Rows[0]["AGB"].ToString();
                }
                if (dtAGB.Rows.Count == 0)
                {
                    return "Geen AGB kunnen vinden voor " + HuisartsNaam + ", " + Postcode;
                }
                if (dtAGB.Rows.Count > 1)
                {
                    // DataTable.Select uses * as its wildcard and a doubled single quote for a
                    // quote, hence the Replace. A null HuisartsNaam is treated as empty, and "**"
                    // then matches every row, so the dialog gets all postcode hits.
                    DataRow[] drGevonden = dtAGB.Select("Name like '*" + (HuisartsNaam ?? "").Replace("'", "''") + "*'");
                    if (drGevonden.GetUpperBound(0) == 0)
                    {
                        return drGevonden[0]["AGB"].ToString();
                    }
                }
            }
            // A postcode search that left several candidates continues here, and its table is
            // replaced only when both name and city are filled.
            if (HuisartsNaam != "" && PlaatsNaam != "")
            {
                dtAGB = DataTabellen.dtAlgemeen("Select * from BSccAGBHuisartsen where Name = '" + ScriptaUtil.Formulieren.EscapeQuotes(HuisartsNaam) + "' and City = '" + ScriptaUtil.Formulieren.EscapeQuotes(PlaatsNaam) + "';");
                if (dtAGB.Rows.Count == 0)
                {
                    ScriptaUtil.ScriptaMessageBoxNew.Show("Geen AGB kunnen vinden voor combinatie huisartsroepnaam (" + HuisartsNaam + ") en plaatsnaam(" + PlaatsNaam + "), corrigeer eventueel om nogmaals te proberen", "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
                    return "";
                }
                if (dtAGB.Rows.Count == 1)
                {
                    return dtAGB.Rows[0]["AGB"].ToString();
                }
            }
            AGBCode = "";
            // The dialog receives the current dtAGB, which holds either the postcode hits or the
            // name-and-city hits, plus the patient details for display.
            FrmBSHuisartsAGBSelect frmAGBSelect = new FrmBSHuisartsAGBSelect(dtAGB, HuisartsNaam)
            {
                pubPatientNaam = PatientNaam,
                pubPatientPlaats = PatientPlaats,
                pubPatientNummer = PatientNummer
            };
            frmAGBSelect.ShowDialog();
            frmAGBSelect.Dispose();
            return AGBCode;
        }

        public static async System.Threading.Tasks.Task<bool> BewaarGegevens(string TabelNaam, int Vestiging, string SleutelWaardeString, int SleutelWaardeInt, string SleutelVeldNaam, string[] TabelVelden, string[] TabelWaarden, bool AlleenToevoegen = false)
        {
            // Adds the branch prefix as in BewaarDataGridView, then forwards. The shared method
            // receives the integer key before the string key, the reverse of this signature.
            if (Vestiging > -1)
            {
                TabelNaam = "BS" + ScriptaUtil.Program.VestigingString + TabelNaam;
            }
            return await ScriptaUtil.Formulieren.BewaarGegevens(TabelNaam, SleutelVeldNaam, SleutelWaardeInt, SleutelWaardeString, TabelVelden, TabelWaarden, AlleenToevoegen);
        }

        public static async System.Threading.Tasks.Task<bool> BewaarGegevensAsync(string TabelNaam, int Vestiging, string SleutelWaardeString, int SleutelWaardeInt, string SleutelVeldNaam, string[] TabelVelden, string[] TabelWaarden, bool AlleenToevoegen)
        {
            if (Vestiging > -1)
            {
                TabelNaam = "BS" + ScriptaUtil.Program.VestigingString + TabelNaam;
            }
            return await ScriptaUtil.Formulieren.BewaarGegevensAsync(TabelNaam, SleutelVeldNaam, SleutelWaardeInt, SleutelWaardeString, TabelVelden, TabelWaarden, AlleenToevoegen);
        }

        public static System.Data.DataTable dtBewaarVelden()
        {
            // Returns an empty table with three string columns, name, type and content, for
            // callers to fill.
            DataTable dtVelden = new DataTable();
            DataColumn dcVeldNaam = new DataColumn("VeldNaam", typeof(string));
            DataColumn dcVeldType = new DataColumn("VeldType", typeof(string));
            DataColumn dcVeldInhoud = new DataColumn("VeldInhoud", typeof(string));
            dtVelden.Columns.Add(dcVeldNaam);
            dtVelden.Columns.Add(dcVeldType);
            dtVelden.Columns.Add(dcVeldInhoud);
            return dtVelden;
        }

        public static bool BewaarVelden(string Connectstring, string TabelNaam, string SleutelVeldNaam, System.Data.DataTable dtBewaarVelden)
        {
            return true;
        }

        /// <summary>
        /// Opslaan van generieke stamgegevens van een stamgegevensscherm.
        /// </summary>
        /// <param name="frm">Het formulier waarvan gegevens opgeslagen dienen te worden.</param>
        /// <param name="Vestiging">De vestiging waarvan de gegevens zijn</param>
        /// <returns>True = als de stamgegevens succesvol opgeslagen zijn. False als er een fout is opgetreden.</returns>
        private async static System.Threading.Tasks.Task<bool> SaveStamgegevens(System.Windows.Forms.Form frm, int Vestiging, string Formulier)
        {
            // Vestiging -1 swaps the branch string for "cc", so the shared method works on the
            // tables named BScc... instead of the current branch's tables.
            string Vrstgstr = Program.VestigingString;
            if (Vestiging==-1)
            {
                Vrstgstr = "cc";
            }
            return await ScriptaUtil.Formulieren.SaveStamgegevens2014(frm, Vrstgstr,"BS",Formulier);
           
        }
        public async static System.Threading.Tasks.Task<bool> SaveStamgegevens2014(System.Windows.Forms.Form frm)
        {
            // Uses the current branch string and an empty form name.
            return await ScriptaUtil.Formulieren.SaveStamgegevens2014(frm,Program.VestigingString,"BS","");
        }

        public async static System.Threading.Tasks.Task<bool> SaveStamgegevens2014Async(System.Windows.Forms.Form frm, string TabelNaam="")
        {
            return await ScriptaUtil.Formulieren.SaveStamgegevens2014Async(frm, TabelNaam);
        }
        #endregion

        /// <summary>
        /// Zet een datum om naar het formaat yyyy-m-d voor mysql
        /// </summary>
        /// <param name="Datum">De datum welke geconverteerd dient te worden.</param>
        /// <returns>De geconverteerde datum</returns>
        public static string MaakMySqlDatum(DateTime Datum)
        {
            // Builds a quoted date without zero padding: month 3 and day 5 appear as -3-5 after
            // the year. MySQLAddNew and MySQLUpdate pad these to -03-05 instead.
            return "'" + Datum.Year.ToString() + "-" + Datum.Month.ToString() + "-" + Datum.Day.ToString() + "'";
        }

        #region "ZOEKFORMULIERVELDEN_2014"

        /// <summary>
        /// Ophalen van FormulierVelden in de databron.
        /// </summary>
        /// <param name="TabelNaam">De tabel waarvan gekeken moet worden welke velden gezocht moeten worden.</param>
        /// <param name="FormulierNaam">De FormName in de databron waarvan gekeken moet worden welke velden mee te nemen dienen te worden.</param>
        /// <returns>Geeft de gevonden velden terug</returns>
        public static System.Data.DataTable ZoekFormulierVelden(string FormulierNaam, string TabelNaam)

        {
            // Reads the field definitions of one form from BSccFormulierVelden, optionally limited
            // to one table and ordered by FormKeyVeld descending. On an error the query goes to
            // the clipboard, the message is shown and null is returned, which the seven-argument
            // MaakSQLText reports as an empty field table.
            string Sqlquery = "test";
            try
            {
            if (TabelNaam == "")
            {
                    Sqlquery = "select * from BSccFormulierVelden where(((BSccFormulierVelden.FormVeldFormulier) = '" + ScriptaUtil.Formulieren.EscapeQuotes(FormulierNaam) + "')) Order by FormKeyVeld DESC;";
            }

            else
            {
                    Sqlquery = "select * from BSccFormulierVelden where(((BSccFormulierVelden.FormVeldFormulier) = '" + ScriptaUtil.Formulieren.EscapeQuotes(FormulierNaam) + "') and ((BSccFormulierVelden.FormVeldTabel) = '" + ScriptaUtil.Formulieren.EscapeQuotes(TabelNaam) + "')) Order by FormKeyVeld DESC;";
            }


                return ScriptaUtil.ScriptaMySql.dtAlgemeen(Sqlquery);
            }
            catch (Exception e)
            {
                System.Windows.Forms.Clipboard.SetText(Sqlquery);
                ScriptaUtil.ScriptaMessageBoxNew.Show(e.Message, "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
                return null;
            }
        }
        private static System.Data.DataTable ZoekFormulierVelden(string FormulierNaam)
        {
            return ZoekFormulierVelden(FormulierNaam, "");
        }
        #endregion

        #region "Stamgegevens 2014 Functies"

        /// <summary>
        /// Set by CreateOndernemingONB after its first check, so that check runs once per process.
        /// </summary>
        private static bool OndernemingONBCreated = false;
        public static bool RunSQL(string sql)
        {
            // Synchronous pass-through, with an empty second argument and false passed to the
            // shared RunSQL.
            return ScriptaUtil.ScriptaMySql.RunSQL(sql,"",false);
        }

        public static async System.Threading.Tasks.Task<bool> RunSQLAsync(string sql, bool LogSQLInstructie=true)
        {
            // LogSQLInstructie defaults to true and goes to the shared RunSQLAsync as its last
            // argument.
            return await ScriptaUtil.ScriptaMySql.RunSQLAsync(sql, "",true, LogSQLInstructie);
        }
        public static bool ZoekPostcodeKlantgegevens(int Vestiging, int MySQL, out string PostcodeKlantNummer, out string PostcodeWachtwoord)
        {

            // Reads the postcode service account data from row 0 of the branch row on server
            // MySQL. It returns true whenever it returns; a missing branch row throws instead of
            // returning false.
            DataTable dt = DataTabellen.dtAlgemeen("select * from BSccVestigingen where Vestigingnummer = " + Vestiging.ToString() +";",MySQL);
            PostcodeKlantNummer= dt.Rows[0]["PostcodeKlantNummer"].ToString();
            PostcodeWachtwoord = dt.Rows[0]["PostcodeWachtwoord"].ToString();

            return true;
        }

        #region "MYsqlModule"

        /// <summary>
        ///  Creates a new record in table passed as parameter.
        /// </summary>
        /// <param name="TabelVelden">A DataTable with the fieldnames as columns and the values in the first row.</param>
        /// <param name="TabelNaam">The name of the table to be updated.</param>
        /// <param name="FormulierNaam">The name of the form issuing the request.</param>
        /// <returns>false: the procedure was not succesful, true: the procedure was succesful</returns>
        public static bool MySQLAddNew(System.Data.DataTable TabelVelden, string TabelNaam, string FormulierNaam)
        {
            // Builds one INSERT from the first row of TabelVelden, taking column names from the
            // DataTable columns. If building or running it throws, the error is shown, the SQL
            // goes to the clipboard, and MySQLUpdate is tried with the same data, whose result is
            // returned. Only a clean insert returns true directly.
            string strSql = "";
            try
            {
                string KolomNaam = "";
                string DataWaarde = "";

                DateTime Datum; //temporary datetime object for dataconversion
                DataRow drWaarden = TabelVelden.Rows[0];
                for (int i = 0; i < TabelVelden.Columns.Count; i++)
                {
                    KolomNaam = KolomNaam + TabelVelden.Columns[i].ColumnName + ",";

                    // Columns whose name contains "Datum" after the first character are written as
                    // 'yyyy-MM-dd', with month 3 and day 5 padded to -03-05. A DBNull there makes
                    // Convert.ToDateTime throw and sends the call to the update path. Boolean
                    // columns are written bare as True or False; all other values are quoted and
                    // escaped.
                    if (TabelVelden.Columns[i].ColumnName.IndexOf("Datum") > 0)
                    {
                        Datum = Convert.ToDateTime(drWaarden[i]);

                        DataWaarde = DataWaarde + "'" + Datum.Year.ToString() + "-" + Datum.Month.ToString().PadLeft(2, '0') + "-" + Datum.Day.ToString().PadLeft(2, '0') + "',";


                    }
                    else if (TabelVelden.Columns[i].DataType.ToString().ToLower() == "system.boolean")
                    {
                        DataWaarde = DataWaarde + drWaarden[i].ToString() + ",";
                    }
                    else
                    {
                        DataWaarde = DataWaarde + "'" + ScriptaUtil.Formulieren.EscapeQuotes(drWaarden[i].ToString()) + "',";
                    }
                }

                strSql = "Insert into " + TabelNaam + "(" + KolomNaam.TrimEnd(',') + ") Values (" + DataWaarde.TrimEnd(',') + ")";
                ScriptaUtil.ScriptaMySql.RunSQL(strSql);
            }
            catch (System.Exception e)
            {
                
                ScriptaUtil.ScriptaMessageBoxNew.Show(e.Message, "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
                System.Windows.Forms.Clipboard.SetText(strSql);
                // The update path needs the key in column 0 of TabelVelden, because MySQLUpdate
                // uses that column in its WHERE clause.
                return MySQLUpdate(TabelVelden, TabelNaam, FormulierNaam);
            }
            return true;
        }



        /// <summary>
        /// Past het record aan waarvan de sleutel in de eerste kolom staat
        /// </summary>
        /// <returns>false = geen aanpassing uitgevoerd, true = aanpassing uitgevoerd</returns>
        private static bool MySQLUpdate(System.Data.DataTable TabelVelden, string TabelNaam, string FormulierNaam)
        {

            // Treats column 0 as the key: columns 1 and up become SET pairs, and column 0 goes
            // into the WHERE as a quoted, escaped value. Date columns are formatted as in
            // MySQLAddNew, while booleans are quoted here instead of written bare. On error the
            // SQL goes to the clipboard, the message is shown and false is returned.
            string strSql = "";

            try
            {

                strSql = "Update " + TabelNaam + " SET ";

                DataRow drWaarden;

                drWaarden = TabelVelden.Rows[0];
                DateTime Datum; //temporary datetime object for dataconversion

                //We beginnen bij 1 omdat het eerste veld in de where qualifier wordt gebruikt.
                for (int i = 1; i < TabelVelden.Columns.Count; i++)
                {
                    strSql = strSql + TabelVelden.Columns[i].ColumnName + "  = ";

                    //Bij datetime velden moet er anders worden omgegaan met de value toekenning.
                    if (TabelVelden.Columns[i].ColumnName.IndexOf("Datum") > 0)
                    {
                        Datum = Convert.ToDateTime(drWaarden[i]);

                        strSql = strSql + "'" + Datum.Year.ToString() + "-" + Datum.Month.ToString().PadLeft(2, '0') + "-" + Datum.Day.ToString().PadLeft(2, '0') + "',";
                    }
                    else
                    {
                        strSql = strSql + "'" + ScriptaUtil.Formulieren.EscapeQuotes(drWaarden[i].ToString()) + "',";
                    }
                }

                string idstr = " " + TabelVelden.Columns[0].ColumnName; 

                // The WHERE compares the key as quoted text, so a numeric key column is matched by
                // the string form of its value.
                strSql = strSql.TrimEnd(',') + " where " + idstr + " = '" + ScriptaUtil.Formulieren.EscapeQuotes(drWaarden[0].ToString()) + "'";


                ScriptaUtil.ScriptaMySql.RunSQL(strSql);
            }
            catch (Exception ex)
                    {
                System.Windows.Forms.Clipboard.SetText(strSql);
                ScriptaUtil.ScriptaMessageBoxNew.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
                return false;
            }

            return true;
        }


        #endregion
        #endregion
     }
}
