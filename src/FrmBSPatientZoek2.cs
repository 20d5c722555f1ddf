/*
 * Shows a caller-supplied patient table in a read-only, full-row-select grid and lets the user
 * pick a patient by double-click or by Enter. The constructor stores the table, and Load binds it,
 * replaces the grid's columns with a fixed set and places the form at PositieLeft/PositieTop.
 * KeyDown snapshots the grid selection into dgvRows, which the Enter branch of KeyPress then
 * reads. A pick is reported through pubGezochtPatientNummer and through shared state in
 * Formulieren (GezochtPatientNummer, PatientNummerList, TotalPatientFiles), and the double-click
 * and Enter paths fill different parts of it.
 */
using ScriptaUtil;
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Data;

namespace BeterSysUtil
{
    public partial class FrmBSPatientZoek2 : Form
    {
        /// <summary>
        /// Screen coordinates for the form's top-left corner, applied in Load, so they must be set
        /// before the form is shown.
        /// </summary>
        public int PositieTop = 100;
        public int PositieLeft = 100;
        /// <summary>
        /// Stays -1 until a selected number converts to an int, so -1 after closing means no
        /// patient was taken.
        /// </summary>
        public int pubGezochtPatientNummer = -1;
        DataTable Patienten;
        /// <summary>
        /// Selection snapshot taken on every KeyDown in the grid; it is null until the first key
        /// goes down there.
        /// </summary>
        DataGridViewSelectedRowCollection dgvRows;
        public FrmBSPatientZoek2(DataTable PatientenAanlever)
        {
            InitializeComponent();
            Patienten = PatientenAanlever;
        }
        private void FrmBSPatientZoek2_Load(object sender, EventArgs e)
        {


            dgvPatienten.DataSource = this.Patienten;
            dgvPatienten.pubSQLDGV = "Datatable patienten";
            dgvPatienten.Columns.Clear();
            this.Location = new System.Drawing.Point(PositieLeft, PositieTop);
            string colName = "PatientNummer";
            this.dgvPatienten.Columns.Add(colName, "Nummer");
            this.dgvPatienten.Columns[colName].DataPropertyName = "PatientNummer";
            this.dgvPatienten.Columns[colName].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.dgvPatienten.Columns[colName].FillWeight = 10;
            colName = "PatientVoornaam";
            this.dgvPatienten.Columns.Add(colName, "Voornaam");
            this.dgvPatienten.Columns[colName].DataPropertyName = "PatientVoornaam";
            this.dgvPatienten.Columns[colName].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.dgvPatienten.Columns[colName].FillWeight = 10;
            ScriptaUtil.Formulieren.AddTekstKolom(dgvPatienten, "PatientNaam", "Naam", "PatientNaam", 30, 0, "Zalm = testpatient"
                , "L", false, true, false, false);

            colName = "PatientGeboortedatum";
            this.dgvPatienten.Columns.Add(colName, "Geboorte");
            this.dgvPatienten.Columns[colName].DataPropertyName = "PatientGeboortedatum";
            this.dgvPatienten.Columns[colName].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.dgvPatienten.Columns[colName].FillWeight = 10;


            colName = "GegevensCompleet";
            // The checkbox column is built by hand so its Name (GegevensCompleet) can differ from
            // the bound field PatientGegevensCompleet.
            var cbGegevensCompleet = new DataGridViewCheckBoxColumn();
            cbGegevensCompleet.DataPropertyName = "PatientGegevensCompleet";
            cbGegevensCompleet.HeaderText = "Compleet";
            cbGegevensCompleet.Name = "GegevensCompleet";
            this.dgvPatienten.Columns.Add(cbGegevensCompleet);
            this.dgvPatienten.Columns[colName].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.dgvPatienten.Columns[colName].FillWeight = 10;
            ScriptaUtil.Formulieren.AddCheckBoxKolom(dgvPatienten, "cbTestPatient", "Test", "TestPatient", ScriptaUtil.Program.ScriptaBreedte, "Testpatient");
            ScriptaUtil.Formulieren.AddTekstKolom(dgvPatienten, "Woonplaats", "Plaats", "PAdrPlaats", 15, 0
                , "", "L", false, true, false, false);
            ScriptaUtil.Formulieren.AddTekstKolom(dgvPatienten, "Straat", "Straat", "PAdrStraat", 15, 0
                , "", "L", false, true, false, false);
            ScriptaUtil.Formulieren.AddTekstKolom(dgvPatienten, "PAdrTelefoon1", "Telefoon", "PAdrTelefoon1", 15, 0, "Eerste telefoonnummer"
                , "L", false, true, false, false);


        }

        /// <summary>
        /// Colours the Naam cell salmon for every row whose cbTestPatient cell reads "1", then
        /// applies the shared colouring from Formulieren.
        /// </summary>
        private void VulKleurtjes()
        {
            for (int i = 0; i < dgvPatienten.Rows.Count; i++)
            {
                if (dgvPatienten.Rows[i].Cells["cbTestPatient"].Value.ToString() == "1")
                {
                    dgvPatienten.Rows[i].Cells["PatientNaam"].Style.BackColor = Color.Salmon;

                }
            }

            ScriptaUtil.Formulieren.VulKleurtjesAlgemeen(dgvPatienten);
        }

        private void dgvPatienten_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }

        private void dgvPatienten_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // An index of -1 means a header was double-clicked, which selects no patient.
            if (e.RowIndex == -1 || e.ColumnIndex == -1)
            {
                return;
            }
            try
            {
                // The number is converted before it is added to the list, so a value that does not
                // convert leaves both this field and PatientNummerList unchanged.
                pubGezochtPatientNummer = Convert.ToInt32(dgvPatienten.Rows[e.RowIndex].Cells["PatientNummer"].Value.ToString());
                Formulieren.PatientNummerList.Add(dgvPatienten.Rows[e.RowIndex].Cells["PatientNummer"].Value.ToString());
            }

            catch
            {
                ScriptaMessageBoxNew.Show("Patient niet geselecteerd", "");
            }
            // The form closes whether or not the conversion succeeded.
            Close();
        }

        private void knCancel_Click(object sender, EventArgs e)
        {
            // Cancel only resets the shared Formulieren number; pubGezochtPatientNummer keeps
            // whatever value it had.
            Formulieren.GezochtPatientNummer = 0;
            this.Close();
        }

        private void dgvPatienten_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter takes every row that was selected at the last KeyDown, not the current cell
            // alone.
            if (e.KeyChar == '\r')
            {
                if (dgvPatienten.CurrentCell == null || dgvPatienten.CurrentCell.RowIndex == -1 || dgvPatienten.CurrentCell.ColumnIndex == -1)
                {
                    return;
                }
                try
                {
                    if (dgvRows != null && dgvRows.Count > 0)
                    {
                        // Walking from the last selected row down to index 0 adds each number to
                        // the list and leaves GezochtPatientNummer at dgvRows[0]; with two rows
                        // selected the list grows by two and the shared number is that of the
                        // collection's first entry.
                        for (int i = dgvRows.Count - 1; i > -1; i--)
                        {
                            Formulieren.GezochtPatientNummer = Convert.ToInt32(dgvRows[i].Cells["PatientNummer"].Value);

                            Formulieren.PatientNummerList.Add(dgvRows[i].Cells["PatientNummer"].Value.ToString());
                        }
                        // Counts the whole list, including entries that were already in it before
                        // this key press.
                        Formulieren.TotalPatientFiles = Formulieren.PatientNummerList.Count;
                        pubGezochtPatientNummer = Formulieren.GezochtPatientNummer;
                        this.Close();
                    }

                }
                catch
                {
                    ScriptaMessageBoxNew.Show("Patient niet geselecteerd", "");
                }
                // Also reached when dgvRows is empty, so Enter then closes the form without a
                // pick.
                Close();
            }
        }

        private void dgvPatienten_KeyDown(object sender, KeyEventArgs e)
        {
            dgvRows = dgvPatienten.SelectedRows;
        }
    }
}
