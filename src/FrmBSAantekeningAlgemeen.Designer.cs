namespace BeterSysUtil
{
    partial class FrmBSAantekeningAlgemeen
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmBSAantekeningAlgemeen));
            this.lblAantekening = new ScriptaUtil.ScriptaLabel();
            this.tbAantekening = new ScriptaUtil.ScriptaTextBox();
            this.tbAantekeningHistorie = new ScriptaUtil.ScriptaTextBox();
            this.lblAantekeningHistorie = new ScriptaUtil.ScriptaLabel();
            this.tbLengte = new ScriptaUtil.ScriptaTextBox();
            this.scriptaLabel3 = new ScriptaUtil.ScriptaLabel();
            this.ttScripta = new System.Windows.Forms.ToolTip(this.components);
            this.knSluiten = new ScriptaUtil.ScriptaButton();
            this.knBewaar = new ScriptaUtil.ScriptaButton();
            this.SuspendLayout();
            // 
            // lblAantekening
            // 
            this.lblAantekening.AutoSize = true;
            this.lblAantekening.ScriptaTextDUT = null;
            this.lblAantekening.ScriptaTextENG = null;
            this.lblAantekening.ContextHelpID = "lblAantekening";
            this.lblAantekening.Location = new System.Drawing.Point(20, 58);
            this.lblAantekening.Name = "lblAantekening";
            this.lblAantekening.ScriptaDatum = new System.DateTime(0L);
            this.lblAantekening.ScriptaVeld = false;
            this.lblAantekening.Size = new System.Drawing.Size(87, 17);
            this.lblAantekening.TabIndex = 0;
            this.lblAantekening.Text = "Aantekening";
            // 
            // tbAantekening
            // 
            this.tbAantekening.ScriptaTextDUT = null;
            this.tbAantekening.ScriptaTextENG = null;
            this.tbAantekening.ContextHelpID = "tbAantekening";
            this.tbAantekening.ScriptaDbType = null;
            this.tbAantekening.Location = new System.Drawing.Point(21, 93);
            this.tbAantekening.Multiline = true;
            this.tbAantekening.Name = "tbAantekening";
            this.tbAantekening.ScriptaHelpNummer = 0;
            this.tbAantekening.ScriptaVeld = false;
            this.tbAantekening.Size = new System.Drawing.Size(910, 83);
            this.tbAantekening.TabIndex = 1;
            this.tbAantekening.TextOld = null;
            this.tbAantekening.TextChanged += new System.EventHandler(this.tbAantekening_TextChanged);
            // 
            // tbAantekeningHistorie
            // 
            this.tbAantekeningHistorie.ScriptaTextDUT = null;
            this.tbAantekeningHistorie.ScriptaTextENG = null;
            this.tbAantekeningHistorie.ContextHelpID = "scriptaTextBox1";
            this.tbAantekeningHistorie.ScriptaDbType = null;
            this.tbAantekeningHistorie.Location = new System.Drawing.Point(23, 228);
            this.tbAantekeningHistorie.Multiline = true;
            this.tbAantekeningHistorie.Name = "tbAantekeningHistorie";
            this.tbAantekeningHistorie.ReadOnly = true;
            this.tbAantekeningHistorie.ScriptaHelpNummer = 0;
            this.tbAantekeningHistorie.ScriptaVeld = false;
            this.tbAantekeningHistorie.Size = new System.Drawing.Size(908, 287);
            this.tbAantekeningHistorie.TabIndex = 3;
            this.tbAantekeningHistorie.TextOld = null;
            // 
            // lblAantekeningHistorie
            // 
            this.lblAantekeningHistorie.AutoSize = true;
            this.lblAantekeningHistorie.ScriptaTextDUT = null;
            this.lblAantekeningHistorie.ScriptaTextENG = null;
            this.lblAantekeningHistorie.ContextHelpID = "scriptaLabel1";
            this.lblAantekeningHistorie.Location = new System.Drawing.Point(22, 193);
            this.lblAantekeningHistorie.Name = "lblAantekeningHistorie";
            this.lblAantekeningHistorie.ScriptaDatum = new System.DateTime(0L);
            this.lblAantekeningHistorie.ScriptaVeld = false;
            this.lblAantekeningHistorie.Size = new System.Drawing.Size(135, 17);
            this.lblAantekeningHistorie.TabIndex = 2;
            this.lblAantekeningHistorie.Text = "AantekeningHistorie";
            // 
            // tbLengte
            // 
            this.tbLengte.ScriptaTextDUT = null;
            this.tbLengte.ScriptaTextENG = null;
            this.tbLengte.ContextHelpID = "tbLengte";
            this.tbLengte.ScriptaDbType = null;
            this.tbLengte.Location = new System.Drawing.Point(831, 58);
            this.tbLengte.Name = "tbLengte";
            this.tbLengte.ReadOnly = true;
            this.tbLengte.ScriptaHelpNummer = 0;
            this.tbLengte.ScriptaVeld = false;
            this.tbLengte.Size = new System.Drawing.Size(100, 22);
            this.tbLengte.TabIndex = 4;
            this.tbLengte.TextOld = null;
            this.ttScripta.SetToolTip(this.tbLengte, "Maximale lengte 250 tekens");
            // 
            // scriptaLabel3
            // 
            this.scriptaLabel3.AutoSize = true;
            this.scriptaLabel3.ScriptaTextDUT = null;
            this.scriptaLabel3.ScriptaTextENG = null;
            this.scriptaLabel3.ContextHelpID = "scriptaLabel3";
            this.scriptaLabel3.Location = new System.Drawing.Point(757, 61);
            this.scriptaLabel3.Name = "scriptaLabel3";
            this.scriptaLabel3.ScriptaDatum = new System.DateTime(0L);
            this.scriptaLabel3.ScriptaVeld = false;
            this.scriptaLabel3.Size = new System.Drawing.Size(52, 17);
            this.scriptaLabel3.TabIndex = 5;
            this.scriptaLabel3.Text = "Lengte";
            // 
            // knSluiten
            // 
            this.knSluiten.ContextHelpID = "FrmBSAantekeningAlgemeen.knSluiten";
            this.knSluiten.Location = new System.Drawing.Point(28, 11);
            this.knSluiten.Name = "knSluiten";
            this.knSluiten.pubBijbehorendeTextBox = null;
            this.knSluiten.ScriptaVeld = false;
            this.knSluiten.Size = new System.Drawing.Size(75, 23);
            this.knSluiten.TabIndex = 6;
            this.knSluiten.Text = "Sluiten";
            this.knSluiten.UseVisualStyleBackColor = true;
            this.knSluiten.Click += new System.EventHandler(this.knSluiten_Click);
            // 
            // knBewaar
            // 
            this.knBewaar.ContextHelpID = "FrmBSAantekeningAlgemeen.knBewaar";
            this.knBewaar.Location = new System.Drawing.Point(119, 12);
            this.knBewaar.Name = "knBewaar";
            this.knBewaar.pubBijbehorendeTextBox = null;
            this.knBewaar.ScriptaVeld = false;
            this.knBewaar.Size = new System.Drawing.Size(75, 23);
            this.knBewaar.TabIndex = 7;
            this.knBewaar.Text = "Bewaar";
            this.knBewaar.UseVisualStyleBackColor = true;
            this.knBewaar.Click += new System.EventHandler(this.knBewaar_Click);
            // 
            // FrmBSAantekeningAlgemeen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(972, 571);
            this.Controls.Add(this.knBewaar);
            this.Controls.Add(this.knSluiten);
            this.Controls.Add(this.scriptaLabel3);
            this.Controls.Add(this.tbLengte);
            this.Controls.Add(this.tbAantekeningHistorie);
            this.Controls.Add(this.lblAantekeningHistorie);
            this.Controls.Add(this.tbAantekening);
            this.Controls.Add(this.lblAantekening);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FrmBSAantekeningAlgemeen";
            this.Text = "FrmBSAantekeningAlgemeen";
            this.Load += new System.EventHandler(this.FrmBSAantekeningAlgemeen_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private ScriptaUtil.ScriptaLabel lblAantekening;
        private ScriptaUtil.ScriptaTextBox tbAantekening;
        private ScriptaUtil.ScriptaTextBox tbAantekeningHistorie;
        private ScriptaUtil.ScriptaLabel lblAantekeningHistorie;
        private ScriptaUtil.ScriptaTextBox tbLengte;
        private System.Windows.Forms.ToolTip ttScripta;
        private ScriptaUtil.ScriptaLabel scriptaLabel3;
        private ScriptaUtil.ScriptaButton knSluiten;
        private ScriptaUtil.ScriptaButton knBewaar;
    }
}
