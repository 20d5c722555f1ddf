/*
 * Imports a CSV file of diagnosis combinations into BSccDiagnoseCombinatieTabel and shows the
 * import history from BSccDiagnoseCombinatieTabelInlees in the grid. knZoek puts the chosen path
 * in tbFormulierNaam, and knInlees checks that path and reads the CSV into a DataTable. It then
 * hands the table to Inlezen, which writes each row and ends with one log row and a grid refresh.
 * While the rows are written, the loop counter i, TotaalAantalRegels and InlezenLoopt are shared
 * with timer1_Tick. Each tick of the one-second timer, which starts on Load, shows progress.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ScriptaUtil;

namespace BeterSysUtil
{
    public class FrmBSInleesDiagnoseCombinatieTabel : FrmBSScriptaSelect
    {
        /// <summary>
        /// Loop index of Inlezen, kept as a field so timer1_Tick can read how many rows have been
        /// processed so far.
        /// </summary>
        int i;
        int TotaalAantalRegels;
        /// <summary>
        /// True only between the start of Inlezen and its completion in knInlees_Click; timer1_Tick
        /// shows nothing while it is false.
        /// </summary>
        bool InlezenLoopt;
        private System.ComponentModel.IContainer components;
        private ScriptaUtil.ScriptaButton knZoek;
        private ScriptaUtil.ScriptaButton knInlees;
        private ScriptaUtil.ScriptaTextBox tbStatusInlezen;
        private System.Windows.Forms.Timer timer1;

        public FrmBSInleesDiagnoseCombinatieTabel()
        {
            InitializeComponent();
            Name = "FrmBSInleesDiagnoseCombinatieTabel";
            pubGebruikDGVAsync = true;
        }

        /// <summary>
        /// Shows the import log with the newest import first, sorting descending on
        /// DiagnoseCombinatieInleesNummer. The columns are cleared again after the await so the
        /// added columns replace whatever the DataSource created.
        /// </summary>
        protected override async System.Threading.Tasks.Task VulDGVAsync()
        {
            dgvSelect.Columns.Clear();
            System.Data.DataTable dtInleesHistorie = await ScriptaUtil.ScriptaMySql.dtAlgemeenAsync("Select * from " +
                    "BSccDiagnoseCombinatieTabelInlees" + " order by DiagnoseCombinatieInleesNummer DESC  ", Program.ConnectString, "Terug");
            dgvSelect.Columns.Clear();
            dgvSelect.DataSource = dtInleesHistorie;
            ScriptaUtil.Formulieren.AddTekstKolom(dgvSelect, "DiagnoseCombinatieInleesBestand", "DiagnoseCombinatieInleesBestand", "DiagnoseCombinatieInleesBestand", 30, 0);
            // The -1 matches the value FrmBSLaatste30 passes for date columns; the other columns
            // pass 0.
            ScriptaUtil.Formulieren.AddTekstKolom(dgvSelect, "DiagnoseCombinatieInleesDatum", "DiagnoseCombinatieInleesDatum", "DiagnoseCombinatieInleesDatum", 10, -1);
            ScriptaUtil.Formulieren.AddTekstKolom(dgvSelect, "DiagnoseCombinatieInleesRegels", "Regels", "DiagnoseCombinatieInleesRegels", 10, 0, "Totaal aantal ingelezen regels");
            ScriptaUtil.Formulieren.AddTekstKolom(dgvSelect, "DiagnoseCombinatieInleesRegelsNieuw", "Nieuw", "DiagnoseCombinatieInleesRegelsNieuw", 10, 0, "Aantal nieuwe regels");
            ScriptaUtil.Formulieren.AddButtonKolom(dgvSelect, "knOpties", "Opties", Program.ScriptaBreedte, "Er zijn nog geen opties gedefinieerd");
            ScriptaUtil.Formulieren.AddTekstKolom(dgvSelect, "DiagnoseCombinatieInleesNummer", "DiagnoseCombinatieInleesNummer", "DiagnoseCombinatieInleesNummer", Program.ScriptaBreedte, 0);
            ScriptaUtil.Formulieren.AddTekstKolom(dgvSelect, "DiagnoseCombinatieInleesComputer", "DiagnoseCombinatieInleesComputer", "DiagnoseCombinatieInleesComputer", Program.ScriptaBreedte, 0);
            ScriptaUtil.Formulieren.AddTekstKolom(dgvSelect, "DiagnoseCombinatieInleesGebruiker", "DiagnoseCombinatieInleesGebruiker", "DiagnoseCombinatieInleesGebruiker", Program.ScriptaBreedte, 0);
            await base.VulDGVAsync();
        }

        /// <summary>
        /// Copies the selected path into tbFormulierNaam only when FileName is non-empty; the
        /// import itself starts from knInlees.
        /// </summary>
        private void knZoek_Click(object sender, EventArgs e)
        {
            OpenFileDialog od = new OpenFileDialog();
            od.FileName = "*.csv";
            od.Multiselect = false;
            od.ShowDialog();
            if (od.FileName != "")
            {
                tbFormulierNaam.Text = od.FileName;
            }
        }

        /// <summary>
        /// Stops with a message when no path is entered or the file does not exist. Otherwise it
        /// disables the button, reads the CSV and runs the import. If ImportCSVtoDt returns false,
        /// nothing is written.
        /// </summary>
        private async void knInlees_Click(object sender, EventArgs e)
        {
            if (tbFormulierNaam.Text == "")
            {
                ScriptaMessageBoxNew.Show("Kies nog een bestand", "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
                return;
            }
            FileInfo fi = new FileInfo(tbFormulierNaam.Text);
            if (fi.Exists == false)
            {
                ScriptaMessageBoxNew.Show("Bestand " + tbFormulierNaam.Text + " niet gevonden", "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
                return;
            }
            tbFormulierNaam.Select();
            knInlees.Enabled = false;
            DataTable dtInlees = new DataTable();
            if (ScriptaUtil.Excel.ImportCSVtoDt(tbFormulierNaam.Text, ref dtInlees) == false)
            {
                return;
            }
            int NieuweRegels = 0;
            // Set before InlezenLoopt so the first timer tick already has the correct total.
            TotaalAantalRegels = dtInlees.Rows.Count;
            InlezenLoopt = true;
            NieuweRegels = await Inlezen(dtInlees, NieuweRegels);
            // Stops the timer and hides the progress box once all rows and the log row are
            // written.
            timer1.Enabled = false;
            tbStatusInlezen.Visible = false;
            InlezenLoopt = false;
        }

        /// <summary>
        /// Makes text fit inside a quoted MySQL literal. Backslashes are doubled first, so the
        /// backslashes added later for double quotes are not doubled again. Single quotes are
        /// doubled. For example a\b'c becomes a\\b''c. Null becomes an empty string.
        /// </summary>
        private static string SqlTekst(string tekst)
        {
            if (tekst == null)
            {
                return "";
            }
            return tekst.Replace("\\", "\\\\").Replace("'", "''").Replace("\"", "\\\"");
        }

        /// <summary>
        /// Writes every CSV row and returns the number of combinations that were not yet in the
        /// table. The CSV must have the columns "Specialisme code", Diagnose_DBC1, Diagnose_DBC2,
        /// IngangsDatum, EindDatum, Mutatie and Indicatie.
        /// </summary>
        private async System.Threading.Tasks.Task<int> Inlezen(DataTable dtInlees, int NieuweRegels)
        {
            for (i = 0; i < dtInlees.Rows.Count; i++)
            {
                // Looks for an existing combination with the same specialism code and both
                // diagnosis codes.
                DataTable dtKijk = await DataTabellen.dtAlgemeenAsync("Select * from " +
                        "BSccDiagnoseCombinatieTabel where SpecialismeCode = '" +
                        SqlTekst(dtInlees.Rows[i]["Specialisme code"].ToString()) + "' and Diagnose_DBC1 = '" +
                        SqlTekst(dtInlees.Rows[i]["Diagnose_DBC1"].ToString()) + "' and Diagnose_DBC2 = '" +
                        SqlTekst(dtInlees.Rows[i]["Diagnose_DBC2"].ToString()) + "'");
                int DiagnoseCombinatieNummer = 0;
                // A match reuses the number of its first row. Without a match, a fresh number is
                // fetched by name and the row counts as new.
                if (dtKijk.Rows.Count > 0)
                {
                    DiagnoseCombinatieNummer = Convert.ToInt32(dtKijk.Rows[0]["DiagnoseCombinatieNummer"]);
                }
                else
                {
                    DiagnoseCombinatieNummer =await DataTabellen.HaalSysteemTabelIntOpNaam("DiagnoseCombinatieNummer");
                    NieuweRegels = NieuweRegels + 1;
                }
                // bereid datums voor...
                string sIngangsDatum = ScriptaUtil.ScriptaMySql.MaakMySqlDatum(new DateTime(
                    Convert.ToInt32(dtInlees.Rows[i]["IngangsDatum"].ToString().Substring(0, 4)), 
                    Convert.ToInt32(dtInlees.Rows[i]["IngangsDatum"].ToString().Substring(4, 2)), 
                    Convert.ToInt32(dtInlees.Rows[i]["IngangsDatum"].ToString().Substring(6, 2))), true);
                // Both dates are read as eight-character text: characters 0–3 are the year, 4–5
                // the month and 6–7 the day. IngangsDatum is always converted this way, while
                // EindDatum may be empty.
                string sEindDatum = dtInlees.Rows[i]["EindDatum"].ToString();
                if (sEindDatum != "")
                {
                    sEindDatum = ScriptaUtil.ScriptaMySql.MaakMySqlDatum(new DateTime(
                        Convert.ToInt32(sEindDatum.Substring(0, 4)),
                        Convert.ToInt32(sEindDatum.Substring(4, 2)),
                        Convert.ToInt32(sEindDatum.Substring(6, 2))), true);
                }
                else
                {
                    // Written unquoted so the column receives SQL NULL instead of the text "Null".
                    sEindDatum = "Null";
                }
                // converteringen
                int Mutatie = 0;
                // An empty Mutatie or Indicatie cell is stored as 0; a non-empty cell must be an
                // integer.
                if (dtInlees.Rows[i]["Mutatie"].ToString() != "")
                {
                    Mutatie = Convert.ToInt32(dtInlees.Rows[i]["Mutatie"]);
                }
                int Indicatie = 0;
                if (dtInlees.Rows[i]["Indicatie"].ToString() != "")
                {
                    Indicatie = Convert.ToInt32(dtInlees.Rows[i]["Indicatie"]);
                }
                // An insert that hits an existing key updates that row with the file's values
                // instead, so importing the same file twice leaves one row per combination.
                await Formulieren.RunSQLAsync("Insert into BSccDiagnoseCombinatieTabel " +
                    "( DiagnoseCombinatieNummer,Diagnose_DBC1,Diagnose_DBC2,SpecialismeCode,EindDatum,Indicatie,IngangsDatum,Mutatie ) " +
                    "values (" +
                    DiagnoseCombinatieNummer.ToString() + ",'" +
                    SqlTekst(dtInlees.Rows[i]["Diagnose_DBC1"].ToString()) + "','" +
                    SqlTekst(dtInlees.Rows[i]["Diagnose_DBC2"].ToString()) + "','" +
                    SqlTekst(dtInlees.Rows[i]["Specialisme code"].ToString()) + "'," +
                    sEindDatum + "," +
                    Indicatie.ToString() + "," +
                    sIngangsDatum + "," +
                    Mutatie.ToString() + ") " +
                    "on duplicate key update " +
                    "Diagnose_DBC1 = '" + SqlTekst(dtInlees.Rows[i]["Diagnose_DBC1"]?.ToString()) + "'," + 
                    "Diagnose_DBC2 = '" + SqlTekst(dtInlees.Rows[i]["Diagnose_DBC2"]?.ToString()) + "'," + 
                    "SpecialismeCode =  '" + SqlTekst(dtInlees.Rows[i]["Specialisme code"].ToString()) + "'," + 
                    "EindDatum = " + sEindDatum + "," +
                    "Indicatie = " + Indicatie.ToString() + "," +
                    "IngangsDatum = " + sIngangsDatum + "," +
                    "Mutatie = " + Mutatie.ToString(), true);
            }
            // After all rows, one log row records the file path, machine name, current timestamp,
            // user, total row count and number of new combinations under a newly fetched import
            // number.
            int DiagnoseCombinatieInleesNummer = await DataTabellen.HaalSysteemTabelIntOpNaam("DiagnoseCombinatieInleesNummer");
            await Formulieren.RunSQLAsync("Insert into " +
                "BSccDiagnoseCombinatieTabelInlees " +
                "( DiagnoseCombinatieInleesNummer,DiagnoseCombinatieInleesBestand,DiagnoseCombinatieInleesComputer,DiagnoseCombinatieInleesDatum,DiagnoseCombinatieInleesGebruiker,DiagnoseCombinatieInleesRegels,DiagnoseCombinatieInleesRegelsNieuw ) values (" + 
                DiagnoseCombinatieInleesNummer.ToString() + ",\"" +
                SqlTekst(tbFormulierNaam.Text) + "\",'" + 
                SqlTekst(Environment.MachineName) + "','" + 
                ScriptaUtil.ScriptaMySql.MaakMySqlDatumTijd(DateTime.Now, false) + "','" +
                SqlTekst(ScriptaUtil.Program.Gebruiker) + "'," +
                dtInlees.Rows.Count.ToString() + "," +
                NieuweRegels.ToString() + ")", true);
            // Refreshes the form after logging, before returning the count of new rows.
            await VerversAsync();
            return NieuweRegels;
        }

        /// <summary>
        /// Runs every 1000 ms and shows progress such as 250/1000 while an import is running.
        /// Refresh forces a repaint.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (InlezenLoopt)
            {
                tbStatusInlezen.Visible = true;
                tbStatusInlezen.Text = "Status inlezen: " + i.ToString() + "/" + TotaalAantalRegels.ToString();
                Refresh();
            }
        }

        /// <summary>
        /// Starting the timer here keeps it running from Load onward; ticks do nothing until
        /// InlezenLoopt is set.
        /// </summary>
        private void FrmBSInleesDiagnoseCombinatieTabel_Load(object sender, EventArgs e)
        {
            timer1.Enabled = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the form's controls and wires the knZoek, knInlees, timer and Load handlers.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            knZoek = new ScriptaUtil.ScriptaButton();
            knInlees = new ScriptaUtil.ScriptaButton();
            tbStatusInlezen = new ScriptaUtil.ScriptaTextBox();
            timer1 = new System.Windows.Forms.Timer(components);
            ((System.ComponentModel.ISupportInitialize)(dtData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_bindingSource)).BeginInit();
            gbActief.SuspendLayout();
            SuspendLayout();
            // 
            // knScriptaVervers / knScriptaNieuw
            // 
            ttScripta.SetToolTip(knScriptaVervers, "Haal opnieuw gegevens uit database op");
            ttScripta.SetToolTip(knScriptaNieuw, "Voer een nieuw item in met behulp van een onderhoud formulier");
            // 
            // knZoek
            // 
            knZoek.ContextHelpID = "FrmBSScriptaSelect.knZoek";
            knZoek.Location = new Point(606, 18);
            knZoek.Name = "knZoek";
            knZoek.pubBijbehorendeTextBox = null;
            knZoek.Size = new Size(75, 23);
            knZoek.TabIndex = 6;
            knZoek.Text = "Zoek";
            ttScripta.SetToolTip(knZoek, "Zoek het bestand Diagnose Combinaite Tabel om in te lezen");
            knZoek.UseVisualStyleBackColor = true;
            knZoek.Click += new EventHandler(knZoek_Click);
            // 
            // knInlees
            // 
            knInlees.ContextHelpID = "FrmBSScriptaSelect.knInlees";
            knInlees.Location = new Point(687, 17);
            knInlees.Name = "knInlees";
            knInlees.pubBijbehorendeTextBox = null;
            knInlees.Size = new Size(75, 23);
            knInlees.TabIndex = 7;
            knInlees.Text = "Inlees";
            ttScripta.SetToolTip(knInlees, "Lees het gevonden bestand in");
            knInlees.UseVisualStyleBackColor = true;
            knInlees.Click += new EventHandler(knInlees_Click);
            // 
            // tbStatusInlezen
            // 
            tbStatusInlezen.ScriptaTextDUT = null;
            tbStatusInlezen.ScriptaTextENG = null;
            tbStatusInlezen.ContextHelpID = "tbStatusInlezen";
            tbStatusInlezen.ScriptaDbType = null;
            tbStatusInlezen.Location = new Point(987, 17);
            tbStatusInlezen.Name = "tbStatusInlezen";
            tbStatusInlezen.ScriptaHelpNummer = 0;
            tbStatusInlezen.ScriptaVeld = false;
            tbStatusInlezen.Size = new Size(259, 20);
            tbStatusInlezen.TabIndex = 8;
            tbStatusInlezen.TextOld = null;
            tbStatusInlezen.Visible = false;
            // 
            // timer1
            // 
            timer1.Interval = 1000;
            timer1.Tick += new EventHandler(timer1_Tick);
            // 
            // FrmBSInleesDiagnoseCombinatieTabel
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1258, 489);
            Controls.Add(tbStatusInlezen);
            Controls.Add(knInlees);
            Controls.Add(knZoek);
            Name = "FrmBSInleesDiagnoseCombinatieTabel";
            Text = "FrmBSInleesDiagnoseCombinatieTabel";
            Load += new EventHandler(FrmBSInleesDiagnoseCombinatieTabel_Load);
            Controls.SetChildIndex(tbFormulierNaam, 0);
            Controls.SetChildIndex(knScriptaSluiten, 0);
            Controls.SetChildIndex(knScriptaVervers, 0);
            Controls.SetChildIndex(knScriptaNieuw, 0);
            Controls.SetChildIndex(gbActief, 0);
            Controls.SetChildIndex(knZoek, 0);
            Controls.SetChildIndex(knInlees, 0);
            Controls.SetChildIndex(tbStatusInlezen, 0);
            ((System.ComponentModel.ISupportInitialize)(dtData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_bindingSource)).EndInit();
            gbActief.ResumeLayout(false);
            gbActief.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
