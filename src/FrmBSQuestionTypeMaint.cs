/*
 * Edits one question type. On Load it stops with a message and disables knSave unless the caller
 * set pubQuestionType; otherwise it loads the record through Formulieren.LaadStamgegevensAsync. On
 * save it stamps computer, user and date fields and prepends a log line before the base save runs.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ScriptaUtil;

namespace BeterSysUtil
{
	public class FrmBSQuestionTypeMaint : FrmBSScriptaMaintLogFields
	{
		private System.ComponentModel.IContainer components;
		private ScriptaLabel scriptaLabel2;
		private ScriptaTextBox tbQuestionTypeDescription;
		private ScriptaCheckBox cbQuestionTypeActive;
		private ScriptaCheckBox cbQuestionTypeAnswers;
		/// <summary>
		/// -1 means no type was supplied, so callers must set this before the form loads.
		/// </summary>
		public int pubQuestionType = -1;

		public FrmBSQuestionTypeMaint()
		{
			InitializeComponent();
		}
		private async void FrmBSQuestionTypeMaint_Load(object sender, EventArgs e)
		{
			if (pubQuestionType==-1)
			{
				ScriptaMessageBoxNew.Show("Vul het vraagtype vanuit het aanroepende formulier, bewerking afgebroken");
				knSave.Enabled = false;
				return;
			}
			await Formulieren.LaadStamgegevensAsync(this, pubQuestionType);
		}

		protected override void SaveAndClose()
		{
			tbScriptaComputer.Text = Environment.MachineName;
			tbScriptaGebruiker.Text = ScriptaUtil.Program.Gebruiker;
			// An empty Program.Gebruiker is replaced by "BeterSysBeheer" in the user field.
			if (Program.Gebruiker == "")
			{
				tbScriptaGebruiker.Text = "BeterSysBeheer";
			}
			tbScriptaDatum.Text = ScriptaMySql.MaakMySqlDatumTijd(DateTime.Now);
			// The new entry is "date, user, True, description", then CRLF, then the old log, so
			// the newest entry always comes first.
			tbScriptaLogAantekening.Text = tbScriptaDatum.Text + ", " + tbScriptaGebruiker.Text + ", " + cbQuestionTypeActive.Checked.ToString() + ", " + tbQuestionTypeDescription.Text + "\r\n" + tbScriptaLogAantekening.Text;
			base.SaveAndClose();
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
			this.scriptaLabel2 = new ScriptaUtil.ScriptaLabel();
			this.tbQuestionTypeDescription = new ScriptaUtil.ScriptaTextBox();
			this.cbQuestionTypeActive = new ScriptaUtil.ScriptaCheckBox();
			this.cbQuestionTypeAnswers = new ScriptaUtil.ScriptaCheckBox();
			this.SuspendLayout();
			// 
			// scriptaLabel2
			// 
			this.scriptaLabel2.AutoSize = true;
			this.scriptaLabel2.ContextHelpID = "scriptaLabel2";
			this.scriptaLabel2.Location = new System.Drawing.Point(21, 104);
			this.scriptaLabel2.Name = "scriptaLabel2";
			this.scriptaLabel2.ScriptaDatum = new System.DateTime(((long)(0)));
			this.scriptaLabel2.ScriptaTextDUT = null;
			this.scriptaLabel2.ScriptaTextENG = null;
			this.scriptaLabel2.ScriptaVeld = false;
			this.scriptaLabel2.Size = new System.Drawing.Size(67, 13);
			this.scriptaLabel2.TabIndex = 12;
			this.scriptaLabel2.Text = "Omschrijving";
			// 
			// tbQuestionTypeDescription
			// 
			this.tbQuestionTypeDescription.ContextHelpID = "tbQuestionTypeDescription";
			this.tbQuestionTypeDescription.Location = new System.Drawing.Point(19, 129);
			this.tbQuestionTypeDescription.Name = "tbQuestionTypeDescription";
			this.tbQuestionTypeDescription.ScriptaDbType = null;
			this.tbQuestionTypeDescription.ScriptaHelpNummer = 0;
			this.tbQuestionTypeDescription.ScriptaTextDUT = null;
			this.tbQuestionTypeDescription.ScriptaTextENG = null;
			this.tbQuestionTypeDescription.ScriptaVeld = false;
			this.tbQuestionTypeDescription.TextOld = null;
			this.tbQuestionTypeDescription.Size = new System.Drawing.Size(318, 20);
			this.tbQuestionTypeDescription.TabIndex = 13;
			// 
			// cbQuestionTypeActive
			// 
			this.cbQuestionTypeActive.Adjustable = false;
			this.cbQuestionTypeActive.AutoSize = true;
			this.cbQuestionTypeActive.Checked = true;
			this.cbQuestionTypeActive.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbQuestionTypeActive.ContextHelpID = "cbQuestionTypeActive";
			this.cbQuestionTypeActive.Location = new System.Drawing.Point(27, 174);
			this.cbQuestionTypeActive.Name = "cbQuestionTypeActive";
			this.cbQuestionTypeActive.ScriptaBevoegdheidNummer = 0;
			this.cbQuestionTypeActive.ScriptaVeld = false;
			this.cbQuestionTypeActive.Size = new System.Drawing.Size(53, 17);
			this.cbQuestionTypeActive.TabIndex = 14;
			this.cbQuestionTypeActive.Text = "Actief";
			this.cbQuestionTypeActive.UseVisualStyleBackColor = true;
			// 
			// cbQuestionTypeAnswers
			// 
			this.cbQuestionTypeAnswers.Adjustable = false;
			this.cbQuestionTypeAnswers.AutoSize = true;
			this.cbQuestionTypeAnswers.ContextHelpID = "cbQuestionTypeAnswers";
			this.cbQuestionTypeAnswers.Location = new System.Drawing.Point(177, 175);
			this.cbQuestionTypeAnswers.Name = "cbQuestionTypeAnswers";
			this.cbQuestionTypeAnswers.ScriptaBevoegdheidNummer = 0;
			this.cbQuestionTypeAnswers.ScriptaVeld = false;
			this.cbQuestionTypeAnswers.Size = new System.Drawing.Size(83, 17);
			this.cbQuestionTypeAnswers.TabIndex = 15;
			this.cbQuestionTypeAnswers.Text = "Antwoorden";
			this.ttScripta.SetToolTip(this.cbQuestionTypeAnswers, "Voor dit type kunnen antwoorden voorgedefinieerd worden");
			this.cbQuestionTypeAnswers.UseVisualStyleBackColor = true;
			// 
			// FrmBSQuestionTypeMaint
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(734, 520);
			this.Controls.Add(this.cbQuestionTypeAnswers);
			this.Controls.Add(this.cbQuestionTypeActive);
			this.Controls.Add(this.tbQuestionTypeDescription);
			this.Controls.Add(this.scriptaLabel2);
			this.Name = "FrmBSQuestionTypeMaint";
			this.Text = "FrmBSQuestionTypeMaint";
			this.Load += new System.EventHandler(this.FrmBSQuestionTypeMaint_Load);
			this.Controls.SetChildIndex(this.lblScriptaKeyValue, 0);
			this.Controls.SetChildIndex(this.tbScriptaKeyValue, 0);
			this.Controls.SetChildIndex(this.knSave, 0);
			this.Controls.SetChildIndex(this.knSluit, 0);
			this.Controls.SetChildIndex(this.lblScriptaGebruiker, 0);
			this.Controls.SetChildIndex(this.tbScriptaGebruiker, 0);
			this.Controls.SetChildIndex(this.lblScriptaComputer, 0);
			this.Controls.SetChildIndex(this.tbScriptaComputer, 0);
			this.Controls.SetChildIndex(this.lblScriptaDatum, 0);
			this.Controls.SetChildIndex(this.tbScriptaDatum, 0);
			this.Controls.SetChildIndex(this.lblScriptaLogAantekening, 0);
			this.Controls.SetChildIndex(this.tbScriptaLogAantekening, 0);
			this.Controls.SetChildIndex(this.scriptaLabel2, 0);
			this.Controls.SetChildIndex(this.tbQuestionTypeDescription, 0);
			this.Controls.SetChildIndex(this.cbQuestionTypeActive, 0);
			this.Controls.SetChildIndex(this.cbQuestionTypeAnswers, 0);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
