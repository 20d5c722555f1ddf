namespace BeterSysUtil
{
    partial class FrmBSPatientZoek2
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
            this.tbPatientNummer = new ScriptaUtil.ScriptaTextBox();
            this.dgvPatienten = new ScriptaUtil.ScriptaDataGridView();
            this.knCancel = new ScriptaUtil.ScriptaButton();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPatienten)).BeginInit();
            this.SuspendLayout();
            // 
            // tbPatientNummer
            // 
            this.tbPatientNummer.Location = new System.Drawing.Point(372, 12);
            this.tbPatientNummer.Name = "tbPatientNummer";
            this.tbPatientNummer.Size = new System.Drawing.Size(100, 20);
            this.tbPatientNummer.TabIndex = 3;
            this.tbPatientNummer.Visible = false;
            // 
            // dgvPatienten
            // 
            this.dgvPatienten.AllowUserToAddRows = false;
            this.dgvPatienten.AllowUserToDeleteRows = false;
            this.dgvPatienten.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.dgvPatienten.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvPatienten.Location = new System.Drawing.Point(12, 90);
            this.dgvPatienten.Name = "dgvPatienten";
            this.dgvPatienten.ReadOnly = true;
            this.dgvPatienten.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.dgvPatienten.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvPatienten.Size = new System.Drawing.Size(780, 268);
            this.dgvPatienten.TabIndex = 2;
            this.dgvPatienten.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvPatienten_CellDoubleClick);
            this.dgvPatienten.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvPatienten_KeyDown);
            this.dgvPatienten.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.dgvPatienten_KeyPress);
            this.dgvPatienten.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvPatienten_CellContentClick);
            // 
            // knCancel
            // 
            this.knCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.knCancel.Location = new System.Drawing.Point(12, 25);
            this.knCancel.Name = "knCancel";
            this.knCancel.Size = new System.Drawing.Size(84, 39);
            this.knCancel.TabIndex = 4;
            this.knCancel.Text = "Cancel";
            this.knCancel.UseVisualStyleBackColor = true;
            this.knCancel.Click += new System.EventHandler(this.knCancel_Click);
            // 
            // FrmBSPatientZoek2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.knCancel;
            this.ClientSize = new System.Drawing.Size(931, 389);
            this.ControlBox = false;
            this.Controls.Add(this.knCancel);
            this.Controls.Add(this.tbPatientNummer);
            this.Controls.Add(this.dgvPatienten);
            this.Name = "FrmBSPatientZoek2";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Selecteer patient";
            this.Load += new System.EventHandler(this.FrmBSPatientZoek2_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvPatienten)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private ScriptaUtil.ScriptaTextBox tbPatientNummer;
        private ScriptaUtil.ScriptaDataGridView dgvPatienten;
        private ScriptaUtil.ScriptaButton knCancel;
    }
}
