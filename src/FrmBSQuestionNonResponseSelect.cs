/*
 * Shows non-response types in a grid, filled by an async query against a table whose name includes
 * Program.VestigingString, optionally limited to active rows by rbActief. A click on a row marks
 * that row. A click on the knBewerk button column opens FrmBSQuestionNonResponseMaint on a tab for
 * that row's QuestionNonResponseType. Nieuw opens the same form without a key. Both paths set
 * pubVerversDGVonActivated before the form is shown.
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
	public class FrmBSQuestionNonResponseSelect : FrmBSScriptaSelect
	{
		private System.ComponentModel.IContainer components;

		public FrmBSQuestionNonResponseSelect()
		{
			InitializeComponent();
			Name = "FrmBSQuestionNonResponseSelect";
			pubGebruikDGVAsync = true;
			tbFormulierNaam.Text = "Non Response types";
		}
		protected override async Task VulDGVAsync()
		{
			dgvSelect.Columns.Clear();

			// Program.VestigingString is placed between "BS" and "QuestionNonResponseTypes", so
			// each value of it addresses its own table.
			string SQLStat = "Select * from BS" + ScriptaUtil.Program.VestigingString + "QuestionNonResponseTypes ";
			// Each fragment starts with a space, so the optional where clause and the order clause
			// stay separate tokens whether or not the filter is added.
			if (rbActief.Checked == true)
			{
				SQLStat += " where QuestionNonResponseTypeActive = true ";
			}
			SQLStat += " order by QuestionNonResponseTypeCode";

			DataTable dtAlgemeen = await ScriptaUtil.ScriptaMySql.dtAlgemeenAsync(SQLStat, Program.ConnectString, "Terug", false);

			// This second clear runs after the await, so any columns present when the query
			// finishes are removed before the new table is bound.
			dgvSelect.Columns.Clear();
			dgvSelect.DataSource = dtAlgemeen;
			
			Formulieren.AddTekstKolom(dgvSelect, "QuestionNonResponseTypeCode", "Code", "QuestionNonResponseTypeCode", 10, 0, "", "L", false, true);
			Formulieren.AddTekstKolom(dgvSelect, "QuestionNonResponseTypeDescription", "Omschrijving", "QuestionNonResponseTypeDescription", 30, 0, "", "L", false, true);
			Formulieren.AddTekstKolom(dgvSelect, "QuestionNonResponseTypeNote", "Aantekening", "QuestionNonResponseTypeNote", 30, 0, "", "L", false, true);
			Formulieren.AddTekstKolom(dgvSelect, "QuestionNonResponseType", "Type", "QuestionNonResponseType", Program.ScriptaBreedte, 0, "", "L", false, true);
			Formulieren.AddTekstKolom(dgvSelect, "LogAantekening", "LogAantekening", "LogAantekening", Program.ScriptaBreedte, 0, "", "L", false, true);
			// With the active filter on, every fetched row has the flag set to true, so the Actief
			// checkbox column is added only when the filter is off.
			if (rbActief.Checked == false)
			{
				Formulieren.AddCheckBoxKolom(dgvSelect, "QuestionNonResponseTypeActive", "Actief", "QuestionNonResponseTypeActive", 5, "QuestionNonResponseTypeActive", false);
			}
			Formulieren.AddTekstKolom(dgvSelect, "QuestionNonResponseTypeComputer", "QuestionNonResponseTypeComputer", "QuestionNonResponseTypeComputer", Program.ScriptaBreedte, 0, "", "L", false, true);
			Formulieren.AddTekstKolom(dgvSelect, "QuestionNonResponseTypeDate", "QuestionNonResponseTypeDate", "QuestionNonResponseTypeDate", 10, -1, "", "L", false, true);
			Formulieren.AddTekstKolom(dgvSelect, "QuestionNonResponseTypeUser", "QuestionNonResponseTypeUser", "QuestionNonResponseTypeUser", Program.ScriptaBreedte, 0, "", "L", false, true);
			Formulieren.AddButtonKolom(dgvSelect, "knOpties", "Opties", Program.ScriptaBreedte, "Er zijn nog geen opties gedefinieerd");
			Formulieren.AddButtonKolom(dgvSelect, "knBewerk", "Bewerk", 10, "Bewerk dit Non-response item");
			// The base fill runs last, after all columns have been defined on the bound grid.
			await base.VulDGVAsync();
		}

		protected override void dgvSelect_CellClick(object sender, DataGridViewCellEventArgs e)
		{
			// A DataGridView reports -1 for clicks on column or row headers, so those clicks do
			// nothing here.
			if (e.RowIndex == -1 || e.ColumnIndex == -1)
			{
				return;
			}
			string hulpKolomNaam = dgvSelect.Columns[e.ColumnIndex].Name;
			int Regelnr = -1;

			Regelnr = e.RowIndex;

			// RegelNummerGemarkeerd is -1 while no row is marked. Otherwise the previously marked
			// row is unmarked first, so only one row is marked at a time.
			if (RegelNummerGemarkeerd > -1)
			{
				Formulieren.DGVMarkeerRegel(dgvSelect, RegelNummerGemarkeerd, false);
			}
			RegelNummerGemarkeerd = Regelnr;
			Formulieren.DGVMarkeerRegel(dgvSelect, RegelNummerGemarkeerd, true);

			if (hulpKolomNaam == "knBewerk")
			{
				FrmBSQuestionNonResponseMaint FormulierBewerk = new FrmBSQuestionNonResponseMaint();
				FormulierBewerk.pubSelectform = this.Name;
				// The key comes from the hidden-name cell QuestionNonResponseType of the clicked
				// row and is converted to an int for the maintenance form.
				FormulierBewerk.pubQuestionNonResponseType = Convert.ToInt32(dgvSelect.Rows[Regelnr].Cells["QuestionNonResponseType"].Value);
				pubVerversDGVonActivated = true;
				Formulieren.FormulierOpTabblad(FormulierBewerk, "Non-Response", "msAlgemeen", null);
			}
		}
		
		/// <summary>
		/// Unlike the edit path, no pubQuestionNonResponseType is passed, so the form starts
		/// without a record key.
		/// </summary>
		protected override void Nieuw()
		{
			FrmBSQuestionNonResponseMaint Formulier = new FrmBSQuestionNonResponseMaint();
			Formulier.pubSelectform = this.Name;
			pubVerversDGVonActivated = true;
			Formulieren.FormulierOpTabblad(Formulier, "Non-Response", "msAlgemeen", null);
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
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Text = "FrmBSQuestionNonResponseSelect";
		}
	}
}
