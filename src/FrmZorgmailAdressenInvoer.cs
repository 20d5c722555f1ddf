/*
 * Shows a grid of huisarts rows from pubdtHuisartsen so the user can link one Zorgmail address
 * record to a huisarts, merge two huisartsen, or link it to a newly numbered one. The caller must
 * fill pubdtZorgmailAdres with at least one row before showing the form, because the Shown
 * handler, the Kies button and Nieuw all read row 0 without checking. Shown puts that row's
 * contact details in the text box and maximises the form. A grid cell click stores its row in
 * RegelNummer, which the Merge menu handler later reads.
 */
using ScriptaUtil;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BeterSysUtil
{
    public partial class FrmZorgmailAdressenInvoer: FrmBSScriptaSelect
    {
        public DataTable pubdtHuisartsen = new DataTable();
        public DataTable pubdtZorgmailAdres = new DataTable();
        public string pubTeller = "";
        /// <summary>
        /// Only Sluiten sets this to true; the x button, Kies and Nieuw close through Close() and
        /// leave it false, so the caller can tell a deliberate stop from a completed link.
        /// </summary>
        public bool pubEindeInvoeren;

        protected override void Sluiten()
        {
            pubEindeInvoeren = true;
            base.Sluiten();
        }

        public FrmZorgmailAdressenInvoer()
        {
            InitializeComponent();
        }
        protected override async Task VulDGVAsync()
        {
            await Task.Delay(1);
            dgvSelect.DataSource = pubdtHuisartsen;
            // Removes the columns generated from the new DataSource, so that only the columns
            // added below are shown.
            dgvSelect.Columns.Clear();
            Formulieren.AddTekstKolom(dgvSelect, "HuisArtsNummer", "Nummer", "HuisArtsNummer", 5, 0, "", "L", false, true, false, false, "");
            Formulieren.AddTekstKolom(dgvSelect, "HuisartsNaam", "Naam", "HuisartsNaam", 20, 0, "", "L", false, true, false, false, "");
            Formulieren.AddTekstKolom(dgvSelect, "HuisartsRoepNaam", "RoepNaam", "HuisArtsRoepNaam", 20, 0, "", "L", false, true, false, false, "");
            Formulieren.AddTekstKolom(dgvSelect, "HuisartsAdres", "Straat", "HuisartsAdres", 20, 0, "", "L", false, true, false, false, "");
            Formulieren.AddTekstKolom(dgvSelect, "HuisartsHuisnummer", "Nr", "HuisartsHuisNummer", 5, 0, "", "L", false, true, false, false, "");
            Formulieren.AddTekstKolom(dgvSelect, "HuisartsPostcode", "PC", "HuisartsPostcode", 10, 0, "", "L", false, true, false, false, "");
            Formulieren.AddTekstKolom(dgvSelect, "HuisartsPlaats", "Plaats", "HuisartsPlaats", 20, 0, "", "L", false, true, false, false, "");
            Formulieren.AddTekstKolom(dgvSelect, "HuisartsTelefoon", "Tel", "HuisartsTelefoon", 10, 0, "", "L", false, true, false, false, "");
            Formulieren.AddButtonKolom(dgvSelect, "knOpties", "Opties", 5, "Opties zoals mergen van deze huisarts");
            Formulieren.AddButtonKolom(dgvSelect, "knKies", "Kies", 5, "Wijs deze huisarts toe");

        }
        /// <summary>
        /// Starts at -1 and is set on every data-cell click, so a Merge started from the Opties
        /// menu uses the row whose button opened that menu.
        /// </summary>
        int RegelNummer = -1;
        protected override void dgvSelect_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header-row and row-header clicks give an index of -1 and are ignored.
            if (e.RowIndex == -1 || e.ColumnIndex == -1)
                return;

            string sButton = dgvSelect.Columns[e.ColumnIndex].Name;

            RegelNummer = e.RowIndex;

            if (sButton == "knKies")
            {
                // Links the ID of the first Zorgmail row to the HuisArtsNummer in the clicked row,
                // then closes the form.
                clZorgmail.BijwerkenHuisarts(Convert.ToInt32(pubdtZorgmailAdres.Rows[0]["ID"]), Convert.ToInt32(dgvSelect.Rows[e.RowIndex].Cells["HuisArtsNummer"].Value));
                dgvSelect.Rows[e.RowIndex].Cells["HuisartsNaam"].Style.BackColor = Color.Green;
                Close(); ;
            }
             if (sButton == "knOpties")
            {
                ContextMenuStrip cms = new ContextMenuStrip();
                ToolStripMenuItem tsmi= new ToolStripMenuItem("Merge", null, mergeHuisartsen);
                tsmi.ToolTipText = "Dit is de hoofdhuisarts";
                cms.Items.Add(tsmi);
                // Places the menu at three quarters of the grid width, level with the clicked row;
                // with Top 10, row height 22 and row 3, dTop is 10 + 50 + 66 = 126.
                int dLeft = Controls["dgvSelect"].Left + (int)(0.75 * Controls["dgvSelect"].Width);
                int dTop = Controls["dgvSelect"].Top + 50 + (e.RowIndex) * dgvSelect.Rows[0].Height;
                cms.Show(dLeft, dTop);
            }
        }

        private async void mergeHuisartsen(object sender, EventArgs e)
        {
            int iHuisartsNr = Convert.ToInt32(dgvSelect.Rows[RegelNummer].Cells["HuisartsNummer"].Value);
            string sSubHuisartsNr = InputBox.Show ("Wat is het subhuisartsnummer?","","",false,false).Text;
            int iSubHuisartsNr;
            // Non-numeric input, including a cancelled or empty box, ends the handler without
            // merging.
            if (!int.TryParse(sSubHuisartsNr, out iSubHuisartsNr))
                return;
            await clHuisarts.HuisartsMerge(iHuisartsNr, iSubHuisartsNr);
        }

        protected async override void Nieuw()
        {
            int iZorgMailID = Convert.ToInt32(pubdtZorgmailAdres.Rows[0]["ID"]);
            // Links the Zorgmail row to the value stored under "HuisArts volgnummer" instead of to
            // a row picked from the grid.
            int iNewHuisArtsID = await DataTabellen.HaalSysteemTabelIntOpNaam("HuisArts volgnummer");
            clZorgmail.BijwerkenHuisarts(iZorgMailID, iNewHuisArtsID);
            Close();
        }

        private void FrmZorgmailAdressenInvoer_Shown(object sender, EventArgs e)
        {
            // Renames the inherited Nieuw button with Alt+V as its access key; knToevoegen runs
            // the same Nieuw action.
            this.knScriptaNieuw.Text = "Toe&voegen";
            ttScripta.SetToolTip(knScriptaNieuw, "Voeg deze huisarts toe");
            tbZorgmailAdres.Text = pubdtZorgmailAdres.Rows[0]["DisplayName"].ToString() + "  " + pubdtZorgmailAdres.Rows[0]["TelephoneNumber"].ToString() + "\r\n" +
                pubdtZorgmailAdres.Rows[0]["Street"].ToString() + " " + pubdtZorgmailAdres.Rows[0]["HouseNumber"].ToString() + " " +
                pubdtZorgmailAdres.Rows[0]["PostalCode"].ToString() + " " + pubdtZorgmailAdres.Rows[0]["Locality"].ToString();
            tbFormulierNaam.Text = pubTeller;
            WindowState = FormWindowState.Maximized;



        }

        private void ScriptaButton1_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void knToevoegen_Click(object sender, EventArgs e)
        {
            Nieuw();
        }
    }
}
