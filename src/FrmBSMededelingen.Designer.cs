namespace BeterSysUtil
{
    partial class FrmBSMededelingen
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
            this.tbMededelning = new ScriptaUtil.ScriptaTextBox();
            this.knSluiten = new ScriptaUtil.ScriptaButton();
            this.tbGebruiker = new ScriptaUtil.ScriptaTextBox();
            this.tbMYSQLServer = new ScriptaUtil.ScriptaTextBox();
            this.tbMededelingNummer = new ScriptaUtil.ScriptaTextBox();
            this.SuspendLayout();
            // 
            // tbMededelning
            // 
            this.tbMededelning.Location = new System.Drawing.Point(23, 12);
            this.tbMededelning.Multiline = true;
            this.tbMededelning.Name = "tbMededelning";
            this.tbMededelning.Size = new System.Drawing.Size(240, 93);
            this.tbMededelning.TabIndex = 5;
            // 
            // knSluiten
            // 
            this.knSluiten.Location = new System.Drawing.Point(96, 111);
            this.knSluiten.Name = "knSluiten";
            this.knSluiten.Size = new System.Drawing.Size(75, 23);
            this.knSluiten.TabIndex = 4;
            this.knSluiten.Text = "Sluiten";
            this.knSluiten.UseVisualStyleBackColor = true;
            this.knSluiten.Click += new System.EventHandler(this.knSluiten_Click);
            // 
            // tbGebruiker
            // 
            this.tbGebruiker.Location = new System.Drawing.Point(236, 111);
            this.tbGebruiker.Name = "tbGebruiker";
            this.tbGebruiker.Size = new System.Drawing.Size(27, 20);
            this.tbGebruiker.TabIndex = 6;
            this.tbGebruiker.Visible = false;
            // 
            // tbMYSQLServer
            // 
            this.tbMYSQLServer.Location = new System.Drawing.Point(203, 111);
            this.tbMYSQLServer.Name = "tbMYSQLServer";
            this.tbMYSQLServer.Size = new System.Drawing.Size(27, 20);
            this.tbMYSQLServer.TabIndex = 7;
            this.tbMYSQLServer.Visible = false;
            // 
            // tbMededelingNummer
            // 
            this.tbMededelingNummer.Location = new System.Drawing.Point(23, 111);
            this.tbMededelingNummer.Name = "tbMededelingNummer";
            this.tbMededelingNummer.Size = new System.Drawing.Size(27, 20);
            this.tbMededelingNummer.TabIndex = 8;
            this.tbMededelingNummer.Visible = false;
            // 
            // FrmBSMededelingen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 147);
            this.Controls.Add(this.tbMededelingNummer);
            this.Controls.Add(this.tbMYSQLServer);
            this.Controls.Add(this.tbGebruiker);
            this.Controls.Add(this.tbMededelning);
            this.Controls.Add(this.knSluiten);
            this.Name = "FrmBSMededelingen";
            this.Text = "FrmBSMededelingen";
            this.Load += new System.EventHandler(this.FrmBSMededelingen_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private ScriptaUtil.ScriptaTextBox tbMededelning;
        private ScriptaUtil.ScriptaButton knSluiten;
        private ScriptaUtil.ScriptaTextBox tbGebruiker;
        private ScriptaUtil.ScriptaTextBox tbMYSQLServer;
        private ScriptaUtil.ScriptaTextBox tbMededelingNummer;
    }
}
