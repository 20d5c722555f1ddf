namespace BeterSysUtil
{
    partial class FrmBSQuestionNonResponseMaint
    {
        private System.ComponentModel.IContainer components = null;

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
            this.tbQuestionNonResponseTypeCode = new ScriptaUtil.ScriptaTextBox();
            this.tbQuestionNonResponseTypeDescription = new ScriptaUtil.ScriptaTextBox();
            this.scriptaLabel3 = new ScriptaUtil.ScriptaLabel();
            this.tbQuestionNonResponseTypeNote = new ScriptaUtil.ScriptaTextBox();
            this.scriptaLabel4 = new ScriptaUtil.ScriptaLabel();
            this.cbQuestionNonResponseActive = new ScriptaUtil.ScriptaCheckBox();
            this.SuspendLayout();
            // 
            // scriptaLabel2
            // 
            this.scriptaLabel2.AutoSize = true;
            this.scriptaLabel2.ScriptaTextDUT = null;
            this.scriptaLabel2.ScriptaTextENG = null;
            this.scriptaLabel2.ContextHelpID = "scriptaLabel2";
            this.scriptaLabel2.Location = new System.Drawing.Point(26, 107);
            this.scriptaLabel2.Name = "scriptaLabel2";
            this.scriptaLabel2.ScriptaDatum = new System.DateTime(((long)(0)));
            this.scriptaLabel2.ScriptaVeld = false;
            this.scriptaLabel2.Size = new System.Drawing.Size(32, 13);
            this.scriptaLabel2.TabIndex = 12;
            this.scriptaLabel2.Text = "Code";
            // 
            // tbQuestionNonResponseTypeCode
            // 
            this.tbQuestionNonResponseTypeCode.ScriptaTextDUT = null;
            this.tbQuestionNonResponseTypeCode.ScriptaTextENG = null;
            this.tbQuestionNonResponseTypeCode.ContextHelpID = "tbQuestionNonResponseTypeCode";
            this.tbQuestionNonResponseTypeCode.ScriptaDbType = null;
            this.tbQuestionNonResponseTypeCode.Location = new System.Drawing.Point(126, 104);
            this.tbQuestionNonResponseTypeCode.MaxLength = 10;
            this.tbQuestionNonResponseTypeCode.Name = "tbQuestionNonResponseTypeCode";
            this.tbQuestionNonResponseTypeCode.ScriptaHelpNummer = 0;
            this.tbQuestionNonResponseTypeCode.ScriptaVeld = false;
            this.tbQuestionNonResponseTypeCode.Size = new System.Drawing.Size(100, 20);
            this.tbQuestionNonResponseTypeCode.TabIndex = 13;
            this.tbQuestionNonResponseTypeCode.TextOld = null;
            this.tbQuestionNonResponseTypeCode.Leave += new System.EventHandler(this.tbQuestionNonResponseTypeCode_Leave);
            // 
            // tbQuestionNonResponseTypeDescription
            // 
            this.tbQuestionNonResponseTypeDescription.ScriptaTextDUT = null;
            this.tbQuestionNonResponseTypeDescription.ScriptaTextENG = null;
            this.tbQuestionNonResponseTypeDescription.ContextHelpID = "scriptaTextBox1";
            this.tbQuestionNonResponseTypeDescription.ScriptaDbType = null;
            this.tbQuestionNonResponseTypeDescription.Location = new System.Drawing.Point(126, 137);
            this.tbQuestionNonResponseTypeDescription.Multiline = true;
            this.tbQuestionNonResponseTypeDescription.Name = "tbQuestionNonResponseTypeDescription";
            this.tbQuestionNonResponseTypeDescription.ScriptaHelpNummer = 0;
            this.tbQuestionNonResponseTypeDescription.ScriptaVeld = false;
            this.tbQuestionNonResponseTypeDescription.Size = new System.Drawing.Size(367, 41);
            this.tbQuestionNonResponseTypeDescription.TabIndex = 15;
            this.tbQuestionNonResponseTypeDescription.TextOld = null;
            // 
            // scriptaLabel3
            // 
            this.scriptaLabel3.AutoSize = true;
            this.scriptaLabel3.ScriptaTextDUT = null;
            this.scriptaLabel3.ScriptaTextENG = null;
            this.scriptaLabel3.ContextHelpID = "scriptaLabel2";
            this.scriptaLabel3.Location = new System.Drawing.Point(26, 140);
            this.scriptaLabel3.Name = "scriptaLabel3";
            this.scriptaLabel3.ScriptaDatum = new System.DateTime(((long)(0)));
            this.scriptaLabel3.ScriptaVeld = false;
            this.scriptaLabel3.Size = new System.Drawing.Size(67, 13);
            this.scriptaLabel3.TabIndex = 14;
            this.scriptaLabel3.Text = "Omschrijving";
            // 
            // tbQuestionNonResponseTypeNote
            // 
            this.tbQuestionNonResponseTypeNote.ScriptaTextDUT = null;
            this.tbQuestionNonResponseTypeNote.ScriptaTextENG = null;
            this.tbQuestionNonResponseTypeNote.ContextHelpID = "scriptaTextBox1";
            this.tbQuestionNonResponseTypeNote.ScriptaDbType = null;
            this.tbQuestionNonResponseTypeNote.Location = new System.Drawing.Point(126, 184);
            this.tbQuestionNonResponseTypeNote.Multiline = true;
            this.tbQuestionNonResponseTypeNote.Name = "tbQuestionNonResponseTypeNote";
            this.tbQuestionNonResponseTypeNote.ScriptaHelpNummer = 0;
            this.tbQuestionNonResponseTypeNote.ScriptaVeld = false;
            this.tbQuestionNonResponseTypeNote.Size = new System.Drawing.Size(367, 41);
            this.tbQuestionNonResponseTypeNote.TabIndex = 17;
            this.tbQuestionNonResponseTypeNote.TextOld = null;
            // 
            // scriptaLabel4
            // 
            this.scriptaLabel4.AutoSize = true;
            this.scriptaLabel4.ScriptaTextDUT = null;
            this.scriptaLabel4.ScriptaTextENG = null;
            this.scriptaLabel4.ContextHelpID = "scriptaLabel2";
            this.scriptaLabel4.Location = new System.Drawing.Point(26, 187);
            this.scriptaLabel4.Name = "scriptaLabel4";
            this.scriptaLabel4.ScriptaDatum = new System.DateTime(((long)(0)));
            this.scriptaLabel4.ScriptaVeld = false;
            this.scriptaLabel4.Size = new System.Drawing.Size(67, 13);
            this.scriptaLabel4.TabIndex = 16;
            this.scriptaLabel4.Text = "Aantekening";
            // 
            // cbQuestionNonResponseActive
            // 
            this.cbQuestionNonResponseActive.Adjustable = false;
            this.cbQuestionNonResponseActive.AutoSize = true;
            this.cbQuestionNonResponseActive.Checked = true;
            this.cbQuestionNonResponseActive.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbQuestionNonResponseActive.ContextHelpID = "cbQuestionNonResponseActive";
            this.cbQuestionNonResponseActive.Location = new System.Drawing.Point(130, 231);
            this.cbQuestionNonResponseActive.Name = "cbQuestionNonResponseActive";
            this.cbQuestionNonResponseActive.ScriptaBevoegdheidNummer = 0;
            this.cbQuestionNonResponseActive.ScriptaVeld = false;
            this.cbQuestionNonResponseActive.Size = new System.Drawing.Size(53, 17);
            this.cbQuestionNonResponseActive.TabIndex = 18;
            this.cbQuestionNonResponseActive.Text = "Actief";
            this.cbQuestionNonResponseActive.UseVisualStyleBackColor = true;
            // 
            // FrmBSQuestionNonResponseMaint
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(734, 520);
            this.Controls.Add(this.cbQuestionNonResponseActive);
            this.Controls.Add(this.tbQuestionNonResponseTypeNote);
            this.Controls.Add(this.scriptaLabel4);
            this.Controls.Add(this.tbQuestionNonResponseTypeDescription);
            this.Controls.Add(this.scriptaLabel3);
            this.Controls.Add(this.tbQuestionNonResponseTypeCode);
            this.Controls.Add(this.scriptaLabel2);
            this.Name = "FrmBSQuestionNonResponseMaint";
            this.Text = "FrmBSQuestionNonResponseMaint";
            this.Load += new System.EventHandler(this.FrmBSQuestionNonResponseMaint_Load);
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
            this.Controls.SetChildIndex(this.tbQuestionNonResponseTypeCode, 0);
            this.Controls.SetChildIndex(this.scriptaLabel3, 0);
            this.Controls.SetChildIndex(this.tbQuestionNonResponseTypeDescription, 0);
            this.Controls.SetChildIndex(this.scriptaLabel4, 0);
            this.Controls.SetChildIndex(this.tbQuestionNonResponseTypeNote, 0);
            this.Controls.SetChildIndex(this.cbQuestionNonResponseActive, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private ScriptaUtil.ScriptaLabel scriptaLabel2;
        private ScriptaUtil.ScriptaTextBox tbQuestionNonResponseTypeCode;
        private ScriptaUtil.ScriptaTextBox tbQuestionNonResponseTypeDescription;
        private ScriptaUtil.ScriptaLabel scriptaLabel3;
        private ScriptaUtil.ScriptaTextBox tbQuestionNonResponseTypeNote;
        private ScriptaUtil.ScriptaLabel scriptaLabel4;
        private ScriptaUtil.ScriptaCheckBox cbQuestionNonResponseActive;
    }
}
