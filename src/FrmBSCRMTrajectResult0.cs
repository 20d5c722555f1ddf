/*
 * Steps through CRM trajects that still need a result, one row at a time, and saves the chosen
 * result and owner for each. The Shown handler builds the result combo box, loads every matching
 * row into dtTrajectResult0 once and shows the first row. Each save writes the current traject to
 * the database and then shows the next row. The table is not reloaded after a save, so rows
 * already handled stay in memory and are passed over only because RegelNummer has moved past them.
 */
using System;
using System.Data;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Windows.Forms;
using ScriptaUtil;


namespace BeterSysUtil
{
    public partial class FrmBSCRMTrajectResult0 : ScriptaForm
    {
        /// <summary>
        /// Replaced in the Shown handler by the combo box found on the form, so this first instance
        /// is never the one the user sees.
        /// </summary>
        private Edneeis.Controls.MultiColumnComboBox mcbCRMResult = new Edneeis.Controls.MultiColumnComboBox();
        /// <summary>
        /// Index of the next row to show, not the row on screen: ToonRegel shows row RegelNummer
        /// and then adds one.
        /// </summary>
        private int RegelNummer = 0;
        private DataTable dtTrajectResult0 = new DataTable();
        public FrmBSCRMTrajectResult0()
        {
            InitializeComponent();
        }

        private void FrmBSCRMTrajectResult0_Shown(object sender, EventArgs e)
        {
            McbClass.mcbCRMResultCreate(this, tbCRMTrajectResult, toolTip1);
            // Needs a control named mcbCRMResults to exist once the create call returns; otherwise
            // the cast yields null and the next line throws.
            mcbCRMResult = (Edneeis.Controls.MultiColumnComboBox)Controls["mcbCRMResults"];
            mcbCRMResult.SelectedIndex = -1;
            // Selects trajects whose result is 0, and also those with no owner whose result is 51
            // or 54.
            string strSql = "Select Traject.*, Soort.TrajectOmschrijving from BS02CRMTraject as Traject " +
                " left outer join BS02CRMTrajectSoort as Soort on Traject.CRMTrajectSoort = Soort.CRMTrajectSoort" +
                " where CRMTrajectResult = 0 or (isnull(TrajectGebruikerEigenaar) and (CRMTrajectResult = 51 or CRMTrajectResult =54)) "; 
            dtTrajectResult0 = DataTabellen.dtAlgemeen(strSql);
            tbAantal.Text = dtTrajectResult0.Rows.Count.ToString();
            ToonRegel();
        }
        private void ToonRegel()
        {
            // With 3 rows, Shown shows row 0, and saves show rows 1 and 2; at 3 the method returns
            // and the boxes keep the last row's values.
            if (RegelNummer >= dtTrajectResult0.Rows.Count)
            {
                return;
            }
            tbCRMTraject.Text = dtTrajectResult0.Rows[RegelNummer]["CRMTraject"].ToString();
            tbTrajectAantekening.Text = dtTrajectResult0.Rows[RegelNummer]["TrajectAantekening"].ToString();
            tbCRMTrajectResult.Text = dtTrajectResult0.Rows[RegelNummer]["CRMTrajectResult"].ToString();
            tbTrajectOmschrijving.Text = dtTrajectResult0.Rows[RegelNummer]["TrajectOmschrijving"].ToString();
            tbRelatieNummer.Text = dtTrajectResult0.Rows[RegelNummer]["RelatieNummer"].ToString();
            tbTrajectGebruikerEigenaar.Text = dtTrajectResult0.Rows[RegelNummer]["TrajectGebruikerEigenaar"].ToString();
            RegelNummer++;
            // Puts focus on the owner box, so the user can type the owner before saving.
            tbTrajectGebruikerEigenaar.Select();
        }

        private async void knBewaar_Click(object sender, EventArgs e)
        {
            // A save with no result chosen is refused.
            if (mcbCRMResult.SelectedIndex == -1)
            {
                ScriptaMessageBoxNew.Show("Geef nog een resultaat, bewaren afgebroken");
                return;
            }
            // Both numbers are parsed as long before they go into the SQL text, and single quotes
            // in the owner are doubled.
            tbCRMTrajectResult.Text = mcbCRMResult.SelectedValue.ToString();
            if (!long.TryParse(tbCRMTrajectResult.Text, out long trajectResult) || !long.TryParse(tbCRMTraject.Text, out long traject))
            {
                ScriptaMessageBoxNew.Show("Ongeldig traject of resultaat, bewaren afgebroken");
                return;
            }
            await Formulieren.RunSQLAsync("Update BS02CRMTraject set CRMTrajectResult = " + trajectResult + ", " +
                " TrajectGebruikerEigenaar = '" + tbTrajectGebruikerEigenaar.Text.Replace("'", "''") + "'" +
            " where CRMTraject = " + traject, true);
            // The selection is cleared so the next row needs its own result.
            mcbCRMResult.SelectedIndex = -1;
            ToonRegel();
        }
    }
}
