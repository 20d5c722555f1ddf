namespace BeterSysUtil
{
    partial class FrmBSPatientStandaard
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
            this.lblPatient = new System.Windows.Forms.Label();
            this.tbPatientNummer = new ScriptaUtil.ScriptaTextBox();
            this.RtbPatient = new System.Windows.Forms.RichTextBox();
            this.lblFormulierNaam = new System.Windows.Forms.Label();
            this.knEscape = new ScriptaUtil.ScriptaButton();
            this.SuspendLayout();
            // 
            // tbFormuliernaam
            // 
            this.tbFormuliernaam.Margin = new System.Windows.Forms.Padding(4);
            // 
            // lblPatient
            // 
            this.lblPatient.AutoSize = true;
            this.lblPatient.Location = new System.Drawing.Point(37, 12);
            this.lblPatient.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblPatient.Name = "lblPatient";
            this.lblPatient.Size = new System.Drawing.Size(56, 17);
            this.lblPatient.TabIndex = 1;
            this.lblPatient.Text = "Patient";
            // 
            // tbPatientNummer
            // 
            this.tbPatientNummer.ScriptaTextDUT = null;
            this.tbPatientNummer.ScriptaTextENG = null;
            this.tbPatientNummer.ContextHelpID = "tbPatientNummer";
            this.tbPatientNummer.Location = new System.Drawing.Point(135, 3);
            this.tbPatientNummer.Margin = new System.Windows.Forms.Padding(4);
            this.tbPatientNummer.Name = "tbPatientNummer";
            this.tbPatientNummer.ReadOnly = true;
            this.tbPatientNummer.ScriptaDbType = null;
            this.tbPatientNummer.ScriptaDoubleVeld = false;
            this.tbPatientNummer.ScriptaHelpNummer = 0;
            this.tbPatientNummer.ScriptaVeld = false;
            this.tbPatientNummer.Size = new System.Drawing.Size(148, 24);
            this.tbPatientNummer.TabIndex = 2;
            this.tbPatientNummer.TabStop = false;
            this.tbPatientNummer.TextOld = null;
            this.tbPatientNummer.Click += new System.EventHandler(this.tbPatientNummer_Click);
            // 
            // RtbPatient
            // 
            this.RtbPatient.Location = new System.Drawing.Point(292, 3);
            this.RtbPatient.Margin = new System.Windows.Forms.Padding(4);
            this.RtbPatient.Name = "RtbPatient";
            this.RtbPatient.Size = new System.Drawing.Size(530, 72);
            this.RtbPatient.TabIndex = 3;
            this.RtbPatient.TabStop = false;
            this.RtbPatient.Text = "";
            this.RtbPatient.MouseDown += new System.Windows.Forms.MouseEventHandler(this.RtbPatient_MouseDown);
            this.RtbPatient.MouseEnter += new System.EventHandler(this.RtbPatient_MouseEnter);
            this.RtbPatient.MouseLeave += new System.EventHandler(this.RtbPatient_MouseLeave);
            // 
            // lblFormulierNaam
            // 
            this.lblFormulierNaam.AutoSize = true;
            this.lblFormulierNaam.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFormulierNaam.Location = new System.Drawing.Point(37, 48);
            this.lblFormulierNaam.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblFormulierNaam.Name = "lblFormulierNaam";
            this.lblFormulierNaam.Size = new System.Drawing.Size(166, 25);
            this.lblFormulierNaam.TabIndex = 4;
            this.lblFormulierNaam.Text = "Formuliernaam";
            // 
            // knEscape
            // 
            this.knEscape.ContextHelpID = "FrmBSmdiBasis.knEscape";
            this.knEscape.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.knEscape.Location = new System.Drawing.Point(13, 16);
            this.knEscape.Margin = new System.Windows.Forms.Padding(4);
            this.knEscape.Name = "knEscape";
            this.knEscape.pubBijbehorendeTextBox = null;
            this.knEscape.ScriptaVeld = false;
            this.knEscape.Size = new System.Drawing.Size(15, 13);
            this.knEscape.TabIndex = 5;
            this.knEscape.Text = "button1";
            this.knEscape.UseVisualStyleBackColor = true;
            this.knEscape.Visible = false;
            this.knEscape.Click += new System.EventHandler(this.knEscape_Click);
            // 
            // FrmBSPatientStandaard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.knEscape;
            this.ClientSize = new System.Drawing.Size(872, 520);
            this.Controls.Add(this.knEscape);
            this.Controls.Add(this.lblFormulierNaam);
            this.Controls.Add(this.lblPatient);
            this.Controls.Add(this.RtbPatient);
            this.Controls.Add(this.tbPatientNummer);
            this.Margin = new System.Windows.Forms.Padding(6, 7, 6, 7);
            this.Name = "FrmBSPatientStandaard";
            this.Text = "FrmBSPatientStandaard";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmBSPatientStandaard_FormClosed);
            this.Load += new System.EventHandler(this.FrmBSPatientStandaard_Load);
            this.Shown += new System.EventHandler(this.FrmBSPatientStandaard_Shown);
            this.Controls.SetChildIndex(this.tbFormuliernaam, 0);
            this.Controls.SetChildIndex(this.tbPatientNummer, 0);
            this.Controls.SetChildIndex(this.RtbPatient, 0);
            this.Controls.SetChildIndex(this.lblPatient, 0);
            this.Controls.SetChildIndex(this.lblFormulierNaam, 0);
            this.Controls.SetChildIndex(this.knEscape, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        protected System.Windows.Forms.Label lblPatient;
        public ScriptaUtil.ScriptaTextBox tbPatientNummer;
        public System.Windows.Forms.RichTextBox RtbPatient;
        protected System.Windows.Forms.Label lblFormulierNaam;
        protected ScriptaUtil.ScriptaButton knEscape;
    }
}
