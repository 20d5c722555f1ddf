namespace BeterSysUtil
{
    partial class FrmBSFastReportBasis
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmBSFastReportBasis));
            this.rptBSBasis = new FastReport.Report();
            this.knTestReport = new ScriptaUtil.ScriptaButton();
            ((System.ComponentModel.ISupportInitialize)(this.rptBSBasis)).BeginInit();
            this.SuspendLayout();
            // 
            // rptBSBasis
            // 
            this.rptBSBasis.ReportResourceString = resources.GetString("rptBSBasis.ReportResourceString");
            // 
            // knTestReport
            // 
            this.knTestReport.ContextHelpID = "FrmBSFastReportBasis.knTestReport";
            this.knTestReport.Location = new System.Drawing.Point(101, 102);
            this.knTestReport.Name = "knTestReport";
            this.knTestReport.pubBijbehorendeTextBox = null;
            this.knTestReport.ScriptaVeld = false;
            this.knTestReport.Size = new System.Drawing.Size(75, 23);
            this.knTestReport.TabIndex = 0;
            this.knTestReport.Text = "Test";
            this.knTestReport.UseVisualStyleBackColor = true;
            this.knTestReport.Click += new System.EventHandler(this.knTestReport_Click);
            // 
            // FrmBSFastReportBasis
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(842, 407);
            this.Controls.Add(this.knTestReport);
            this.Name = "FrmBSFastReportBasis";
            this.Text = "FrmBSFastReportBasis";
            this.Controls.SetChildIndex(this.knTestReport, 0);
            this.Controls.SetChildIndex(this.knSave, 0);
            this.Controls.SetChildIndex(this.knSluit, 0);
            ((System.ComponentModel.ISupportInitialize)(this.rptBSBasis)).EndInit();
            this.ResumeLayout(false);
        }

        private FastReport.Report rptBSBasis;
        private ScriptaUtil.ScriptaButton knTestReport;
    }
}
