namespace BeterSysUtil
{
    partial class FrmBSPatientGeboortedatum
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
            this.dgvPatienten = new ScriptaUtil.ScriptaDataGridView();
            this.label1 = new System.Windows.Forms.Label();
            this.knSluiten2 = new ScriptaUtil.ScriptaButton();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPatienten)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvPatienten
            // 
            this.dgvPatienten.AllowUserToAddRows = false;
            this.dgvPatienten.AllowUserToDeleteRows = false;
            this.dgvPatienten.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvPatienten.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvPatienten.Location = new System.Drawing.Point(38, 38);
            this.dgvPatienten.Name = "dgvPatienten";
            this.dgvPatienten.Size = new System.Drawing.Size(422, 201);
            this.dgvPatienten.TabIndex = 1;
            this.dgvPatienten.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvPatienten_CellDoubleClick);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(35, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(388, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "De volgende bestaande patienten hebben dezelfde geboortedatum";
            // 
            // knSluiten2
            // 
            this.knSluiten2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.knSluiten2.Location = new System.Drawing.Point(426, 7);
            this.knSluiten2.Name = "knSluiten2";
            this.knSluiten2.Size = new System.Drawing.Size(87, 23);
            this.knSluiten2.TabIndex = 3;
            this.knSluiten2.Text = "&Sluiten";
            this.knSluiten2.UseVisualStyleBackColor = true;
            this.knSluiten2.Click += new System.EventHandler(this.knSluiten2_Click);
            // 
            // FrmBSPatientGeboortedatum
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.knSluiten2;
            this.ClientSize = new System.Drawing.Size(520, 266);
            this.Controls.Add(this.knSluiten2);
            this.Controls.Add(this.dgvPatienten);
            this.Controls.Add(this.label1);
            this.Name = "FrmBSPatientGeboortedatum";
            this.Text = "FrmBSPatientGeboortedatum";
            this.Shown += new System.EventHandler(this.FrmBSPatientGeboortedatum_Shown);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.dgvPatienten, 0);
            this.Controls.SetChildIndex(this.knSluiten2, 0);
            ((System.ComponentModel.ISupportInitialize)(this.dgvPatienten)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private ScriptaUtil.ScriptaDataGridView dgvPatienten;
        private System.Windows.Forms.Label label1;
        private ScriptaUtil.ScriptaButton knSluiten2;
    }
}
