namespace BeterSysUtil
{
    partial class FrmBSCRMTrajectResult0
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
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.tbCRMTraject = new ScriptaUtil.ScriptaTextBox();
            this.tbTrajectAantekening = new ScriptaUtil.ScriptaTextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbCRMTrajectResult = new ScriptaUtil.ScriptaTextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.knBewaar = new ScriptaUtil.ScriptaButton();
            this.tbAantal = new ScriptaUtil.ScriptaTextBox();
            this.tbTrajectOmschrijving = new ScriptaUtil.ScriptaTextBox();
            this.tbRelatieNummer = new ScriptaUtil.ScriptaTextBox();
            this.tbTrajectGebruikerEigenaar = new ScriptaUtil.ScriptaTextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(36, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(40, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Traject";
            // 
            // tbCRMTraject
            // 
            this.tbCRMTraject.Location = new System.Drawing.Point(124, 12);
            this.tbCRMTraject.Name = "tbCRMTraject";
            this.tbCRMTraject.Size = new System.Drawing.Size(100, 20);
            this.tbCRMTraject.TabIndex = 1;
            // 
            // tbTrajectAantekening
            // 
            this.tbTrajectAantekening.Location = new System.Drawing.Point(124, 38);
            this.tbTrajectAantekening.Multiline = true;
            this.tbTrajectAantekening.Name = "tbTrajectAantekening";
            this.tbTrajectAantekening.Size = new System.Drawing.Size(468, 151);
            this.tbTrajectAantekening.TabIndex = 5;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(36, 45);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(67, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Aantekening";
            // 
            // tbCRMTrajectResult
            // 
            this.tbCRMTrajectResult.Location = new System.Drawing.Point(124, 288);
            this.tbCRMTrajectResult.Name = "tbCRMTrajectResult";
            this.tbCRMTrajectResult.Size = new System.Drawing.Size(100, 20);
            this.tbCRMTrajectResult.TabIndex = 10;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(36, 295);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(52, 13);
            this.label3.TabIndex = 9;
            this.label3.Text = "Resultaat";
            // 
            // knBewaar
            // 
            this.knBewaar.Location = new System.Drawing.Point(355, 286);
            this.knBewaar.Name = "knBewaar";
            this.knBewaar.Size = new System.Drawing.Size(75, 23);
            this.knBewaar.TabIndex = 11;
            this.knBewaar.Text = "Bewaar";
            this.knBewaar.UseVisualStyleBackColor = true;
            this.knBewaar.Click += new System.EventHandler(this.knBewaar_Click);
            // 
            // tbAantal
            // 
            this.tbAantal.Location = new System.Drawing.Point(491, 12);
            this.tbAantal.Name = "tbAantal";
            this.tbAantal.ReadOnly = true;
            this.tbAantal.Size = new System.Drawing.Size(100, 20);
            this.tbAantal.TabIndex = 3;
            // 
            // tbTrajectOmschrijving
            // 
            this.tbTrajectOmschrijving.Location = new System.Drawing.Point(230, 12);
            this.tbTrajectOmschrijving.Name = "tbTrajectOmschrijving";
            this.tbTrajectOmschrijving.Size = new System.Drawing.Size(255, 20);
            this.tbTrajectOmschrijving.TabIndex = 2;
            // 
            // tbRelatieNummer
            // 
            this.tbRelatieNummer.Location = new System.Drawing.Point(39, 74);
            this.tbRelatieNummer.Name = "tbRelatieNummer";
            this.tbRelatieNummer.Size = new System.Drawing.Size(59, 20);
            this.tbRelatieNummer.TabIndex = 6;
            // 
            // tbTrajectGebruikerEigenaar
            // 
            this.tbTrajectGebruikerEigenaar.Location = new System.Drawing.Point(124, 251);
            this.tbTrajectGebruikerEigenaar.Name = "tbTrajectGebruikerEigenaar";
            this.tbTrajectGebruikerEigenaar.Size = new System.Drawing.Size(100, 20);
            this.tbTrajectGebruikerEigenaar.TabIndex = 8;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(36, 258);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(49, 13);
            this.label4.TabIndex = 7;
            this.label4.Text = "Eigenaar";
            // 
            // FrmBSCRMTrajectResult0
            // 
            this.AcceptButton = this.knBewaar;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(604, 363);
            this.Controls.Add(this.tbTrajectGebruikerEigenaar);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.tbRelatieNummer);
            this.Controls.Add(this.tbTrajectOmschrijving);
            this.Controls.Add(this.tbAantal);
            this.Controls.Add(this.knBewaar);
            this.Controls.Add(this.tbCRMTrajectResult);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tbTrajectAantekening);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tbCRMTraject);
            this.Controls.Add(this.label1);
            this.Name = "FrmBSCRMTrajectResult0";
            this.Text = "FrmBSCRMTrajectResult0";
            this.Shown += new System.EventHandler(this.FrmBSCRMTrajectResult0_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private ScriptaUtil.ScriptaTextBox tbCRMTraject;
        private ScriptaUtil.ScriptaTextBox tbTrajectAantekening;
        private System.Windows.Forms.Label label2;
        private ScriptaUtil.ScriptaTextBox tbCRMTrajectResult;
        private System.Windows.Forms.Label label3;
        private ScriptaUtil.ScriptaButton knBewaar;
        private ScriptaUtil.ScriptaTextBox tbAantal;
        private ScriptaUtil.ScriptaTextBox tbTrajectOmschrijving;
        private ScriptaUtil.ScriptaTextBox tbRelatieNummer;
        private ScriptaUtil.ScriptaTextBox tbTrajectGebruikerEigenaar;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
