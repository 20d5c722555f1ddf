/*
 * Lists question types from BSccQuestionTypes in a grid, optionally limited to active rows by
 * rbActief. A click on the knBewerk button column opens FrmBSQuestionTypeMaint for the row's
 * QuestionType. It opens as a modal dialog when Program.Applicatie is "BeterSysBeheer" and on a
 * tab otherwise. Nieuw asks for a type number, rejects numbers that already exist and opens the
 * same form modally with that number. Both paths set pubVulDGVonActivated.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using ScriptaUtil;

namespace BeterSysUtil
{
	public class FrmBSQuestionTypeSelect : FrmBSScriptaSelect
	{
		private System.ComponentModel.IContainer components;

		public FrmBSQuestionTypeSelect()
		{
			InitializeComponent();
			pubGebruikDGVAsync = true;
			Name = "FrmBSQuestionTypeSelect";
			tbFormulierNaam.Text = "Vragen types";
		}
		protected override async Task VulDGVAsync()
		{
			dgvSelect.Columns.Clear();

			// The table name here is fixed and does not depend on Program.VestigingString.
			string SQLStat = "Select * from BSccQuestionTypes ";
			if (rbActief.Checked == true)
			{
				SQLStat += " where QuestionTypeActive = true ";
			}
			SQLStat += " order by QuestionType";

			DataTable dtAlgemeen = await ScriptaUtil.ScriptaMySql.dtAlgemeenAsync(SQLStat, Program.ConnectString, "Terug", false);

			dgvSelect.Columns.Clear();
			dgvSelect.DataSource = dtAlgemeen;
			
			Formulieren.AddTekstKolom(dgvSelect, "QuestionType", "QuestionType", "QuestionType", 10, 0, "", "L", false, true);
			Formulieren.AddTekstKolom(dgvSelect, "LogAantekening", "LogAantekening", "LogAantekening", Program.ScriptaBreedte, 0, "", "L", false, true);
			// The active checkbox column is added whether or not rbActief limits the rows.
			Formulieren.AddCheckBoxKolom(dgvSelect, "QuestionTypeActive", "QuestionTypeActive", "QuestionTypeActive", 5, "QuestionTypeActive", false);

			Formulieren.AddTekstKolom(dgvSelect, "QuestionTypeComputer", "QuestionTypeComputer", "QuestionTypeComputer", Program.ScriptaBreedte, 0, "", "L", false, true);
			Formulieren.AddTekstKolom(dgvSelect, "QuestionTypeDate", "QuestionTypeDate", "QuestionTypeDate", 10, -1, "", "L", false, true);
			Formulieren.AddTekstKolom(dgvSelect, "QuestionTypeDescription", "QuestionTypeDescription", "QuestionTypeDescription", 30, 0, "", "L", false, true);
			Formulieren.AddTekstKolom(dgvSelect, "QuestionTypeUser", "QuestionTypeUser", "QuestionTypeUser", 30, 0, "", "L", false, true);
			Formulieren.AddButtonKolom(dgvSelect, "knOpties", "Opties", Program.ScriptaBreedte, "Er zijn nog geen opties gedefinieerd");
			Formulieren.AddButtonKolom(dgvSelect, "knBewerk", "Bewerk", 10, "Bewerk deze vraagsoort");
			await base.VulDGVAsync();
		}

		protected override void dgvSelect_CellClick(object sender, DataGridViewCellEventArgs e)
		{
			// A DataGridView reports -1 for clicks on header cells, so those clicks are ignored.
			if (e.RowIndex == -1 || e.ColumnIndex == -1)
			{
				return;
			}

			string hulpKolomNaam = dgvSelect.Columns[e.ColumnIndex].Name;
			int Regelnr = -1;

			Regelnr = e.RowIndex;

			// RegelNummerGemarkeerd is -1 while no row is marked. Otherwise the old row is
			// unmarked before the clicked row is marked.
			if (RegelNummerGemarkeerd > -1)
			{
				Formulieren.DGVMarkeerRegel(dgvSelect, RegelNummerGemarkeerd, false);
			}
			RegelNummerGemarkeerd = Regelnr;
			Formulieren.DGVMarkeerRegel(dgvSelect, RegelNummerGemarkeerd, true);

			if (hulpKolomNaam == "knBewerk")
			{
				FrmBSQuestionTypeMaint FormulierBewerk = new FrmBSQuestionTypeMaint();
				FormulierBewerk.pubSelectform = this.Name;
				FormulierBewerk.pubQuestionType = Convert.ToInt32(dgvSelect.Rows[Regelnr].Cells["QuestionType"].Value);
                // ShowDialog blocks until the form closes, so in this branch the flag below is set
                // after editing ends. In the tab branch it is set right after the tab opens.
                if (ScriptaUtil.Program.Applicatie == "BeterSysBeheer")
                {
                    FormulierBewerk.ShowDialog();
                }
                else
                {
                    ScriptaMessageBoxNew.Show("Controleer naam tabblad nog");
                    Formulieren.FormulierOpTabblad(FormulierBewerk, "QuestionType", "msAlgemeen", null);
                }
                pubVulDGVonActivated = true;
			}
		}

		protected override void Nieuw()
		{
			// Example: input "12" becomes 12 and is checked against existing rows. Input "abc" or
			// an empty string makes Convert.ToInt32 throw a FormatException, which ends in the
			// catch message.
			string HulpString = ScriptaUtil.InputBox.Show("Wat is het nummer van het nieuwe vraagtype? ", "").Text;
			try
			{
				int QuestionType = Convert.ToInt32(HulpString);
				// The text is parsed to an int before it goes into the SQL, so only an integer's
				// digits (with an optional minus sign) reach the query.
				if (DataTabellen.dtAlgemeen("Select * from BSccQuestionTypes where QuestionType = " + QuestionType.ToString()).Rows.Count > 0)
				{
					ScriptaMessageBoxNew.Show("Vraagtype " + QuestionType.ToString() + " bestaat al, bewerking afgebroken");
					return;
				}
				
				FrmBSQuestionTypeMaint FormulierBewerk = new FrmBSQuestionTypeMaint();
				// The typed number becomes the form's pubQuestionType, which satisfies the form's
				// Load check for a value other than -1.
				FormulierBewerk.pubQuestionType = QuestionType;
				pubVulDGVonActivated = true;
				FormulierBewerk.ShowDialog();
			}
			catch
			{
				// Any exception inside the try, including one from the lookup or the dialog, shows
				// this same message.
				ScriptaMessageBoxNew.Show("Geen geldig vraagtype nummer");
				return;
			}
		}


		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			((System.ComponentModel.ISupportInitialize)(this.dtData)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._bindingSource)).BeginInit();
			this.gbActief.SuspendLayout();
			this.SuspendLayout();
			// 
			// knScriptaVervers
			// 
			this.ttScripta.SetToolTip(this.knScriptaVervers, "Haal opnieuw gegevens uit database op");
			// 
			// knScriptaNieuw
			// 
			this.ttScripta.SetToolTip(this.knScriptaNieuw, "Voer een nieuw item in met behulp van een onderhoud formulier");
			// 
			// FrmBSQuestionTypeSelect
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1355, 489);
			this.Name = "FrmBSQuestionTypeSelect";
			this.Text = "FrmBSQuestionTypeSelect";
			((System.ComponentModel.ISupportInitialize)(this.dtData)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._bindingSource)).EndInit();
			this.gbActief.ResumeLayout(false);
			this.gbActief.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
