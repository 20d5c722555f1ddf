/*
 * Lets the user pick a huisarts from a table built by the caller, with the searched name and the
 * patient shown above the grid. The caller must set the public patient fields before the form
 * loads, because Load copies them into the text boxes. Clicking a data cell writes that row's AGB
 * value to Formulieren.AGBCode and closes the form. Sluit closes without setting it.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace BeterSysUtil
{
    public partial class FrmBSHuisartsAGBSelect : Form
    {
        DataTable dtpAGBHuisartsen = new DataTable();
        string pNaamHuisArts;
        /// <summary>
        /// Shown as -1 and as the fill-in texts below unless the caller assigns these fields first.
        /// </summary>
        public int pubPatientNummer = -1;
        public string pubPatientNaam = "vul pubPatientNaam nog in";
        public string pubPatientPlaats = "vul pubPatientPlaats nog in";
        public FrmBSHuisartsAGBSelect(DataTable dtAGBHuisartsen, string NaamHuisArts)
        {
            InitializeComponent();
            pNaamHuisArts = NaamHuisArts;
            dtpAGBHuisartsen = dtAGBHuisartsen;
        }

        private void FrmBSHuisartsAGBSelect_Load(object sender, EventArgs e)
        {
            tbNaamHuisarts.Text = pNaamHuisArts;
            tbPatientNummer.Text = pubPatientNummer.ToString();
            tbPatientNaam.Text = pubPatientNaam;
            tbPatientPlaats.Text = pubPatientPlaats;
            VulDGV();
        }

        private void VulDGV()
        {
            dgvSelect.Columns.Clear();
            dgvSelect.pubSQLDGV = "Datatable wordt op aanroepend formulier gemaakt";
            dgvSelect.AutoGenerateColumns = true;
            // Binds the very table the caller passed, with columns generated from it.
            dgvSelect.DataSource = dtpAGBHuisartsen;
        }

        private void dgvSelect_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Clicks on a header give -1 and are ignored.
            if (e.RowIndex == -1 || e.ColumnIndex == -1)
            {
                return;
            }
            // Needs a column named AGB in the caller's table.
            Formulieren.AGBCode = dgvSelect.Rows[e.RowIndex].Cells["AGB"].Value.ToString();
            this.Close();
        }

        private void knSluit_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
