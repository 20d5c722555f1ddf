/*
 * Lists the patients in the table dt1, which the caller sets before showing the form, and lets the
 * user pick one by double-clicking. The chosen number goes to both Program.TempPatient and
 * PatientNummer before the form closes; Shown resets TempPatient to 0, so closing without a pick
 * leaves it 0.
 */
using ScriptaUtil;
using System;
using System.Data;
using System.Windows.Forms;

namespace BeterSysUtil
{
    public partial class FrmBSPatientGeboortedatum : FrmBSmdiBasis
    {

        public DataTable dt1;
    
        public FrmBSPatientGeboortedatum()
        {
            InitializeComponent();
        }
        private void knSluiten2_Click(object sender, EventArgs e)
        {
            Close();
        }
        private void dgvPatienten_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex -1 is the column header, so double-clicks there are ignored.
            if (e.RowIndex > -1)
            {
                Program.TempPatient = Convert.ToInt32(dgvPatienten.Rows[e.RowIndex].Cells["PatientNummer"].Value);
                PatientNummer = Program.TempPatient;
                Close();
            }
        }
        private void FrmBSPatientGeboortedatum_Shown(object sender, EventArgs e)
        {
            ScriptaDataGridView dgv1 = (ScriptaDataGridView)Controls["dgvPatienten"];
            dgv1.DataSource = dt1;
            dgv1.AllowUserToAddRows = false;
            dgv1.AllowUserToDeleteRows = false;
            Program.TempPatient = 0;
            // Clearing the columns first keeps only the two text columns added below.
            dgv1.Columns.Clear();
            dgv1.pubSQLDGV = "Datatable door aanroepende procedure aangeleverd";
            Formulieren.AddTekstKolom(dgv1, "PatientNummer", "Nummer", "PatientNummer", 10, 0, "", "L", false, true, false, false, "");
            Formulieren.AddTekstKolom(dgv1, "PatientNaam", "Naam", "PatientNaam", 50, 0, "", "L", false, true, false, false, "");
        }
        public int PatientNummer { get; set; }
    }
}
