/*
 * Lists the BSccPaymentServiceProviders rows in a grid ordered by PSPNaam, optionally only active
 * ones, and opens FrmBSBiDealPSPMaint either for a clicked row's PSPNummer or empty through Nieuw.
 * pubFirstDisplayScrollingRowIndex is shared between the click handler, which saves the scroll
 * position, and VulDGVAsync, which restores it after reloading.
 */
using BeterSysDataLayer;
using ZendatixUtil;
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;


namespace BeterSysUtil
{
    public partial class FrmBSBiDealPSPSelect : FrmBSZendatixSelect
    {
        public FrmBSBiDealPSPSelect() : base()
        {
            InitializeComponent();
            pubGebruikDGVAsync = true;
            this.Name = "FrmBSBiDealPSPSelect";
            this.gbActief.Visible = false;
            this.tbFormulierNaam.Text = "FrmBSBiDealPSPSelect";

        }
        protected override async Task VulDGVAsync()
        {
            dgvSelect.Columns.Clear();
            // With rbActief checked the query becomes "Select * from BSccPaymentServiceProviders
            // where PSPActief = true  order by PSPNaam"; the leading spaces keep the clauses
            // apart.
            string sqlTabel = "Select * from BSccPaymentServiceProviders";
            if (this.rbActief.Checked)
            {
                sqlTabel += " where PSPActief = true ";
            }
            sqlTabel += " order by PSPNaam";
            DataTable dt = await ZendatixMySql.dtAlgemeenAsync(sqlTabel, "", "Terug", false);
            dgvSelect.Columns.Clear();
            dgvSelect.DataSource = dt;
            dgvSelect.pubSQLDGV = sqlTabel;
            Formulieren.AddTekstKolom(dgvSelect, "PSPDatum", "PSPDatum", "PSPDatum", 10, -1); 
            Formulieren.AddTekstKolom(dgvSelect, "PSPNaam", "PSPNaam", "PSPNaam", 10, 0); 
            Formulieren.AddTekstKolom(dgvSelect, "PSPURL", "PSPURL", "PSPURL", 30,0); 
            Formulieren.AddTekstKolom(dgvSelect, "PSPWebhook", "PSPWebhook", "PSPWebhook", 30, 0);
            Formulieren.AddButtonKolom(dgvSelect, "knOpties", "Opties", Program.ZendatixBreedte, "Er zijn nog geen opties gedefinieerd");
            Formulieren.AddButtonKolom(dgvSelect, "knBewerk", "Bewerk", 10, "Bewerk deze " );
            // Verborgen velden: 
            Formulieren.AddTekstKolom(dgvSelect, "PSPComputer", "PSPComputer", "PSPComputer", Program.ZendatixBreedte, 0); 
            Formulieren.AddTekstKolom(dgvSelect, "PSPGebruiker", "PSPGebruiker", "PSPGebruiker", Program.ZendatixBreedte, 0); 
            // CellClick reads this column by name to get the row's key, so it must stay in the
            // grid even when not shown.
            Formulieren.AddTekstKolom(dgvSelect, "PSPNummer", "PSPNummer", "PSPNummer", Program.ZendatixBreedte, 0);
            // The saved index is applied only if the reloaded grid still has that row; for
            // example, a saved 12 with only 10 rows is skipped, because an out-of-range
            // FirstDisplayedScrollingRowIndex throws.
            if (this.pubFirstDisplayScrollingRowIndex > -1
                 && this.pubFirstDisplayScrollingRowIndex < this.dgvSelect.Rows.Count)
            {
                this.dgvSelect.FirstDisplayedScrollingRowIndex = this.pubFirstDisplayScrollingRowIndex;
            }
            await base.VulDGVAsync();
        }

        protected override void dgvSelect_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Clicks on a column header or row header give index -1, which would fail when
            // indexing Columns or Rows.
            if (e.RowIndex == -1 || e.ColumnIndex == -1) return;
            string knName = this.dgvSelect.Columns[e.ColumnIndex].Name;
            int i = -1;
            i = e.RowIndex;
            // Saved before any maint form opens, so the next VulDGVAsync can scroll back to the
            // same place.
            this.pubFirstDisplayScrollingRowIndex = this.dgvSelect.FirstDisplayedScrollingRowIndex;
            // Kleur i (vorige) terug:
            if (this.RegelNummerGemarkeerd > -1) Formulieren.DGVMarkeerRegel(this.dgvSelect, this.RegelNummerGemarkeerd, false);
            // Nu de nieuwe kleuren:
            this.RegelNummerGemarkeerd = i;
            Formulieren.DGVMarkeerRegel(this.dgvSelect, this.RegelNummerGemarkeerd);
            // nu de knoppen:
            if (knName == "knBewerk")
            {
                FrmBSBiDealPSPMaint fv = new FrmBSBiDealPSPMaint();
                // The number must be set before Show, because the Load handler reads it to decide
                // whether to load data.
                fv.pubPSPNummer = Convert.ToInt32(this.dgvSelect.Rows[i].Cells["PSPNummer"].Value);
                fv.MdiParent = this.MdiParent;
                fv.Show();
                pubVerversDGVonActivated = true;
                return;
            }
        }
        protected override void Nieuw()
        {
            // pubPSPNummer stays -1 here, so the new form loads nothing.
            FrmBSBiDealPSPMaint fv = new FrmBSBiDealPSPMaint();
            fv.MdiParent = this.MdiParent;
            fv.Show();
            pubVerversDGVonActivated = true;

        }


    }
}
