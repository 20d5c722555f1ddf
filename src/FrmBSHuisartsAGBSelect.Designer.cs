namespace BeterSysUtil
{
    partial class FrmBSHuisartsAGBSelect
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmBSHuisartsAGBSelect));
            this.dgvSelect = new ScriptaUtil.ScriptaDataGridView();
            this.tbNaamHuisarts = new ScriptaUtil.ScriptaTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.knSluit = new ScriptaUtil.ScriptaButton();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tbPatientNummer = new ScriptaUtil.ScriptaTextBox();
            this.tbPatientNaam = new ScriptaUtil.ScriptaTextBox();
            this.tbPatientPlaats = new ScriptaUtil.ScriptaTextBox();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSelect)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvSelect
            // 
            this.dgvSelect.AllowUserToAddRows = false;
            this.dgvSelect.AllowUserToDeleteRows = false;
            this.dgvSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvSelect.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvSelect.ContextHelpID = "dgvSelect";
            this.dgvSelect.Location = new System.Drawing.Point(25, 55);
            this.dgvSelect.Name = "dgvSelect";
            this.dgvSelect.Size = new System.Drawing.Size(935, 329);
            this.dgvSelect.TabIndex = 0;
            this.dgvSelect.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvSelect_CellClick);
            // 
            // tbNaamHuisarts
            // 
            this.tbNaamHuisarts.ScriptaTextDUT = null;
            this.tbNaamHuisarts.ScriptaTextENG = null;
            this.tbNaamHuisarts.ContextHelpID = "tbNaamHuisarts";
            this.tbNaamHuisarts.Location = new System.Drawing.Point(214, 29);
            this.tbNaamHuisarts.Name = "tbNaamHuisarts";
            this.tbNaamHuisarts.ScriptaDbType = null;
            this.tbNaamHuisarts.ScriptaDoubleVeld = false;
            this.tbNaamHuisarts.ScriptaHelpNummer = 0;
            this.tbNaamHuisarts.ScriptaVeld = false;
            this.tbNaamHuisarts.Size = new System.Drawing.Size(319, 20);
            this.tbNaamHuisarts.TabIndex = 1;
            this.tbNaamHuisarts.TextOld = null;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(36, 32);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(92, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Gezochte huisarts";
            // 
            // knSluit
            // 
            this.knSluit.ContextHelpID = "FrmBSHuisartsAGBSelect.knSluit";
            this.knSluit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.knSluit.Location = new System.Drawing.Point(546, 28);
            this.knSluit.Name = "knSluit";
            this.knSluit.pubBijbehorendeTextBox = null;
            this.knSluit.ScriptaVeld = false;
            this.knSluit.Size = new System.Drawing.Size(75, 23);
            this.knSluit.TabIndex = 3;
            this.knSluit.Text = "&Sluit";
            this.toolTip1.SetToolTip(this.knSluit, "Sluit formulier zonder een huisarts te kiezen");
            this.knSluit.UseVisualStyleBackColor = true;
            this.knSluit.Click += new System.EventHandler(this.knSluit_Click);
            // 
            // tbPatientNummer
            // 
            this.tbPatientNummer.ScriptaTextDUT = null;
            this.tbPatientNummer.ScriptaTextENG = null;
            this.tbPatientNummer.ContextHelpID = "tbPatientNummer";
            this.tbPatientNummer.Location = new System.Drawing.Point(42, 7);
            this.tbPatientNummer.Name = "tbPatientNummer";
            this.tbPatientNummer.ScriptaDbType = null;
            this.tbPatientNummer.ScriptaDoubleVeld = false;
            this.tbPatientNummer.ScriptaHelpNummer = 0;
            this.tbPatientNummer.ScriptaVeld = false;
            this.tbPatientNummer.Size = new System.Drawing.Size(100, 20);
            this.tbPatientNummer.TabIndex = 4;
            this.tbPatientNummer.TextOld = null;
            // 
            // tbPatientNaam
            // 
            this.tbPatientNaam.ScriptaTextDUT = null;
            this.tbPatientNaam.ScriptaTextENG = null;
            this.tbPatientNaam.ContextHelpID = "tbPatientNaam";
            this.tbPatientNaam.Location = new System.Drawing.Point(151, 7);
            this.tbPatientNaam.Name = "tbPatientNaam";
            this.tbPatientNaam.ScriptaDbType = null;
            this.tbPatientNaam.ScriptaDoubleVeld = false;
            this.tbPatientNaam.ScriptaHelpNummer = 0;
            this.tbPatientNaam.ScriptaVeld = false;
            this.tbPatientNaam.Size = new System.Drawing.Size(244, 20);
            this.tbPatientNaam.TabIndex = 5;
            this.tbPatientNaam.TextOld = null;
            // 
            // tbPatientPlaats
            // 
            this.tbPatientPlaats.ScriptaTextDUT = null;
            this.tbPatientPlaats.ScriptaTextENG = null;
            this.tbPatientPlaats.ContextHelpID = "tbPatientPlaats";
            this.tbPatientPlaats.Location = new System.Drawing.Point(401, 7);
            this.tbPatientPlaats.Name = "tbPatientPlaats";
            this.tbPatientPlaats.ScriptaDbType = null;
            this.tbPatientPlaats.ScriptaDoubleVeld = false;
            this.tbPatientPlaats.ScriptaHelpNummer = 0;
            this.tbPatientPlaats.ScriptaVeld = false;
            this.tbPatientPlaats.Size = new System.Drawing.Size(262, 20);
            this.tbPatientPlaats.TabIndex = 6;
            this.tbPatientPlaats.TextOld = null;
            // 
            // FrmBSHuisartsAGBSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.knSluit;
            this.ClientSize = new System.Drawing.Size(972, 396);
            this.Controls.Add(this.tbPatientPlaats);
            this.Controls.Add(this.tbPatientNaam);
            this.Controls.Add(this.tbPatientNummer);
            this.Controls.Add(this.knSluit);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbNaamHuisarts);
            this.Controls.Add(this.dgvSelect);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FrmBSHuisartsAGBSelect";
            this.Text = "FrmBSHuisartsAGBSelect";
            this.Load += new System.EventHandler(this.FrmBSHuisartsAGBSelect_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvSelect)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private ScriptaUtil.ScriptaDataGridView dgvSelect;
        private ScriptaUtil.ScriptaTextBox tbNaamHuisarts;
        private System.Windows.Forms.Label label1;
        private ScriptaUtil.ScriptaButton knSluit;
        private System.Windows.Forms.ToolTip toolTip1;
        private ScriptaUtil.ScriptaTextBox tbPatientNummer;
        private ScriptaUtil.ScriptaTextBox tbPatientNaam;
        private ScriptaUtil.ScriptaTextBox tbPatientPlaats;
    }
}
