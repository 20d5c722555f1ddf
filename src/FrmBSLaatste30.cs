/*
 * Shows the 30 most recent rows of a table, or the result of a caller-supplied query, in a select
 * grid with caller-defined columns. Before the grid is filled, the caller sets pubNaamDatatable or
 * pubSQLQuery and pubKeyVeld, and adds one pubVulVeldenTonen call per column. VulDGVAsync checks
 * these settings, builds or takes the SQL, loads the data and adds the columns in the order they
 * were registered.
 */
using ScriptaUtil;
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;


namespace BeterSysUtil
{
    public class FrmBSLaatste30 : FrmBSScriptaSelect
    {
        public string pubFormulierHeader;
        public string pubNaamDatumVeld;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The first call creates the four describing columns; each call then adds one column
        /// definition, in display order.
        /// </summary>
        public void pubVulVeldenTonen(string NaamVeld,string HeaderVeld,int BreedteVeld, bool DatumVeld = false)
        {
            if (pubDtVeldenTonen.Columns.Count == 0)
            {
                pubDtVeldenTonen.Columns.Add(new DataColumn("VeldNaam", typeof(string)));
                pubDtVeldenTonen.Columns.Add(new DataColumn("VeldHeader", typeof(string)));
                pubDtVeldenTonen.Columns.Add(new DataColumn("VeldBreedte", typeof(Int32)));
                pubDtVeldenTonen.Columns.Add(new DataColumn("DatumVeld", typeof(bool))); 
            }
            pubDtVeldenTonen.Rows.Add(NaamVeld, HeaderVeld, BreedteVeld, DatumVeld);
        }

        public string pubNaamDatatable = "";
        public string pubSQLQuery = "";     // alleen geschikt voor datatables met 1 primaire key !
        public string pubKeyVeld = "";  // naam veld Key-Field
        public DataTable pubDtVeldenTonen = new DataTable();

        public FrmBSLaatste30()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stops with a message when no columns, no table name or query, or no key field is set.
        /// The key field is required even when a query is given.
        /// </summary>
        protected override async System.Threading.Tasks.Task VulDGVAsync()
        {
            if(pubDtVeldenTonen.Columns.Count == 0)
            {
                ScriptaMessageBoxNew.Show("Er zijn geen velden gedefinieerd om te tonen", "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
                return;
            }
            if(pubNaamDatatable == "" && pubSQLQuery == "")
            {
                ScriptaMessageBoxNew.Show("Vul de naam van de datatable nog in", "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
                return;
            }
            if (pubKeyVeld == "")
            {
                ScriptaMessageBoxNew.Show("Keyveld is nog leeg, waarschuw Voorbeeld Softwarehuis", "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
                return;
            }
            string sqlSelect30 = pubSQLQuery;
            // A table name wins over pubSQLQuery when both are set. For table Klant and key Nr,
            // the SQL is Select * from BS + VestigingString + Klant order by Nr desc limit 0,30.
            if (pubNaamDatatable != "")
            {
                sqlSelect30 = "Select * from BS" + ScriptaUtil.Program.VestigingString + pubNaamDatatable + " order by " + pubKeyVeld + " desc limit 0,30";
            }
            DataTable dtLaatste30 = await DataTabellen.dtAlgemeenAsync(sqlSelect30);
            dgvSelect.Columns.Clear();
            dgvSelect.DataSource = dtLaatste30;
            dgvSelect.pubSQLDGV = sqlSelect30;
            for (int iVeldTonen = 0; iVeldTonen < pubDtVeldenTonen.Rows.Count; iVeldTonen++)
            {
                int DatumVeld = 0;
                // A column counts as a date when its name contains "datum" in any case, for
                // example IngangsDatum, or when its DatumVeld flag is true. Date columns are
                // passed on as -1.
                if (pubDtVeldenTonen.Rows[iVeldTonen]["VeldNaam"].ToString().ToLower().IndexOf("datum") > -1 || Convert.ToBoolean(pubDtVeldenTonen.Rows[iVeldTonen]["DatumVeld"].ToString()))
                {
                    DatumVeld = -1;
                }
                int VeldBreedte = Convert.ToInt32(pubDtVeldenTonen.Rows[iVeldTonen]["VeldBreedte"]);
                // A negative width becomes 5; zero is passed on unchanged.
                if (VeldBreedte < 0)
                {
                    VeldBreedte = 5;
                }
                ScriptaUtil.Formulieren.AddTekstKolom(dgvSelect, pubDtVeldenTonen.Rows[iVeldTonen]["VeldNaam"].ToString(), pubDtVeldenTonen.Rows[iVeldTonen]["VeldHeader"].ToString(), pubDtVeldenTonen.Rows[iVeldTonen]["VeldNaam"].ToString(), 
                    VeldBreedte, DatumVeld);
            }
        }

        /// <summary>
        /// Shows the caller's header text and hides the new-item button and the active-filter
        /// group.
        /// </summary>
        private void FrmBSLaatste30_Load(object sender, EventArgs e)
        {
            tbFormulierNaam.Text = pubFormulierHeader;
            knScriptaNieuw.Visible = false;
            gbActief.Visible = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(dtData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_bindingSource)).BeginInit();
            gbActief.SuspendLayout();
            SuspendLayout();
            // 
            // tbFormulierNaam
            // 
            tbFormulierNaam.Margin = new Padding(5, 5, 5, 5);
            // 
            // knScriptaVervers / knScriptaNieuw
            // 
            ttScripta.SetToolTip(knScriptaVervers, "Haal opnieuw gegevens uit database op");
            ttScripta.SetToolTip(knScriptaNieuw, "Voer een nieuw item in met behulp van een onderhoud formulier");
            // 
            // FrmBSLaatste30
            // 
            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1569, 688);
            Margin = new Padding(7, 6, 7, 6);
            Name = "FrmBSLaatste30";
            Text = "FrmBSLaatste30";
            Load += new EventHandler(FrmBSLaatste30_Load);
            ((System.ComponentModel.ISupportInitialize)(dtData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_bindingSource)).EndInit();
            gbActief.ResumeLayout(false);
            gbActief.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
