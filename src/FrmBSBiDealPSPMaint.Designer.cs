namespace BeterSysUtil
{
    partial class FrmBSBiDealPSPMaint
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblPSPComputer = new ZendatixUtil.ZendatixLabel();
            this.tbPSPComputer = new ZendatixUtil.ZendatixTextBox();
            this.lblPSPDatum = new ZendatixUtil.ZendatixLabel();
            this.tbPSPDatum = new ZendatixUtil.ZendatixTextBox();
            this.lblPSPGebruiker = new ZendatixUtil.ZendatixLabel();
            this.tbPSPGebruiker = new ZendatixUtil.ZendatixTextBox();
            this.lblPSPNaam = new ZendatixUtil.ZendatixLabel();
            this.tbPSPNaam = new ZendatixUtil.ZendatixTextBox();
            this.lblPSPNummer = new ZendatixUtil.ZendatixLabel();
            this.tbPSPNummer = new ZendatixUtil.ZendatixTextBox();
            this.lblPSPURL = new ZendatixUtil.ZendatixLabel();
            this.tbPSPURL = new ZendatixUtil.ZendatixTextBox();
            this.zendatixLabel1 = new ZendatixUtil.ZendatixLabel();
            this.tbPSPWebhook = new ZendatixUtil.ZendatixTextBox();
            this.zendatixLabel2 = new ZendatixUtil.ZendatixLabel();
            this.tbPSPTransactieKosten = new ZendatixUtil.ZendatixTextBox();
            this.SuspendLayout();
            // 
            // lblPSPComputer
            // 
            this.lblPSPComputer.AutoSize = true;
            this.lblPSPComputer.ContextHelpID = "lblPSPComputer";
            this.lblPSPComputer.Location = new System.Drawing.Point(700, 61);
            this.lblPSPComputer.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblPSPComputer.Name = "lblPSPComputer";
            this.lblPSPComputer.ZendatixDatum = new System.DateTime(((long)(0)));
            this.lblPSPComputer.ZendatixTextDUT = null;
            this.lblPSPComputer.ZendatixTextENG = null;
            this.lblPSPComputer.ZendatixTextGER = null;
            this.lblPSPComputer.ZendatixToolTipENG = null;
            this.lblPSPComputer.ZendatixVeld = false;
            this.lblPSPComputer.Size = new System.Drawing.Size(73, 13);
            this.lblPSPComputer.TabIndex = 1;
            this.lblPSPComputer.Text = "PSPComputer";
            // 
            // tbPSPComputer
            // 
            this.tbPSPComputer.ContextHelpID = "tbPSPComputer";
            this.tbPSPComputer.Location = new System.Drawing.Point(800, 58);
            this.tbPSPComputer.Margin = new System.Windows.Forms.Padding(4);
            this.tbPSPComputer.Name = "tbPSPComputer";
            this.tbPSPComputer.ZendatixAnalyeseerVeld = true;
            this.tbPSPComputer.ZendatixDatumVeld = false;
            this.tbPSPComputer.ZendatixDbType = null;
            this.tbPSPComputer.ZendatixDoubleVeld = false;
            this.tbPSPComputer.ZendatixHelpNummer = 0;
            this.tbPSPComputer.ZendatixTextDUT = null;
            this.tbPSPComputer.ZendatixTextENG = null;
            this.tbPSPComputer.ZendatixToolTipENG = null;
            this.tbPSPComputer.ZendatixVeld = false;
            this.tbPSPComputer.Size = new System.Drawing.Size(100, 20);
            this.tbPSPComputer.TabIndex = 1;
            this.tbPSPComputer.TextOld = null;
            // 
            // lblPSPDatum
            // 
            this.lblPSPDatum.AutoSize = true;
            this.lblPSPDatum.ContextHelpID = "lblPSPDatum";
            this.lblPSPDatum.Location = new System.Drawing.Point(700, 91);
            this.lblPSPDatum.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblPSPDatum.Name = "lblPSPDatum";
            this.lblPSPDatum.ZendatixDatum = new System.DateTime(((long)(0)));
            this.lblPSPDatum.ZendatixTextDUT = null;
            this.lblPSPDatum.ZendatixTextENG = null;
            this.lblPSPDatum.ZendatixTextGER = null;
            this.lblPSPDatum.ZendatixToolTipENG = null;
            this.lblPSPDatum.ZendatixVeld = false;
            this.lblPSPDatum.Size = new System.Drawing.Size(59, 13);
            this.lblPSPDatum.TabIndex = 2;
            this.lblPSPDatum.Text = "PSPDatum";
            // 
            // tbPSPDatum
            // 
            this.tbPSPDatum.ContextHelpID = "tbPSPDatum";
            this.tbPSPDatum.Location = new System.Drawing.Point(800, 88);
            this.tbPSPDatum.Margin = new System.Windows.Forms.Padding(4);
            this.tbPSPDatum.Name = "tbPSPDatum";
            this.tbPSPDatum.ZendatixAnalyeseerVeld = true;
            this.tbPSPDatum.ZendatixDatumVeld = false;
            this.tbPSPDatum.ZendatixDbType = null;
            this.tbPSPDatum.ZendatixDoubleVeld = false;
            this.tbPSPDatum.ZendatixHelpNummer = 0;
            this.tbPSPDatum.ZendatixTextDUT = null;
            this.tbPSPDatum.ZendatixTextENG = null;
            this.tbPSPDatum.ZendatixToolTipENG = null;
            this.tbPSPDatum.ZendatixVeld = false;
            this.tbPSPDatum.Size = new System.Drawing.Size(100, 20);
            this.tbPSPDatum.TabIndex = 2;
            this.tbPSPDatum.TextOld = null;
            // 
            // lblPSPGebruiker
            // 
            this.lblPSPGebruiker.AutoSize = true;
            this.lblPSPGebruiker.ContextHelpID = "lblPSPGebruiker";
            this.lblPSPGebruiker.Location = new System.Drawing.Point(700, 121);
            this.lblPSPGebruiker.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblPSPGebruiker.Name = "lblPSPGebruiker";
            this.lblPSPGebruiker.ZendatixDatum = new System.DateTime(((long)(0)));
            this.lblPSPGebruiker.ZendatixTextDUT = null;
            this.lblPSPGebruiker.ZendatixTextENG = null;
            this.lblPSPGebruiker.ZendatixTextGER = null;
            this.lblPSPGebruiker.ZendatixToolTipENG = null;
            this.lblPSPGebruiker.ZendatixVeld = false;
            this.lblPSPGebruiker.Size = new System.Drawing.Size(74, 13);
            this.lblPSPGebruiker.TabIndex = 3;
            this.lblPSPGebruiker.Text = "PSPGebruiker";
            // 
            // tbPSPGebruiker
            // 
            this.tbPSPGebruiker.ContextHelpID = "tbPSPGebruiker";
            this.tbPSPGebruiker.Location = new System.Drawing.Point(800, 118);
            this.tbPSPGebruiker.Margin = new System.Windows.Forms.Padding(4);
            this.tbPSPGebruiker.Name = "tbPSPGebruiker";
            this.tbPSPGebruiker.ZendatixAnalyeseerVeld = true;
            this.tbPSPGebruiker.ZendatixDatumVeld = false;
            this.tbPSPGebruiker.ZendatixDbType = null;
            this.tbPSPGebruiker.ZendatixDoubleVeld = false;
            this.tbPSPGebruiker.ZendatixHelpNummer = 0;
            this.tbPSPGebruiker.ZendatixTextDUT = null;
            this.tbPSPGebruiker.ZendatixTextENG = null;
            this.tbPSPGebruiker.ZendatixToolTipENG = null;
            this.tbPSPGebruiker.ZendatixVeld = false;
            this.tbPSPGebruiker.Size = new System.Drawing.Size(100, 20);
            this.tbPSPGebruiker.TabIndex = 3;
            this.tbPSPGebruiker.TextOld = null;
            // 
            // lblPSPNaam
            // 
            this.lblPSPNaam.AutoSize = true;
            this.lblPSPNaam.ContextHelpID = "lblPSPNaam";
            this.lblPSPNaam.Location = new System.Drawing.Point(50, 170);
            this.lblPSPNaam.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblPSPNaam.Name = "lblPSPNaam";
            this.lblPSPNaam.ZendatixDatum = new System.DateTime(((long)(0)));
            this.lblPSPNaam.ZendatixTextDUT = null;
            this.lblPSPNaam.ZendatixTextENG = null;
            this.lblPSPNaam.ZendatixTextGER = null;
            this.lblPSPNaam.ZendatixToolTipENG = null;
            this.lblPSPNaam.ZendatixVeld = false;
            this.lblPSPNaam.Size = new System.Drawing.Size(56, 13);
            this.lblPSPNaam.TabIndex = 4;
            this.lblPSPNaam.Text = "PSPNaam";
            // 
            // tbPSPNaam
            // 
            this.tbPSPNaam.ContextHelpID = "tbPSPNaam";
            this.tbPSPNaam.Location = new System.Drawing.Point(300, 170);
            this.tbPSPNaam.Margin = new System.Windows.Forms.Padding(4);
            this.tbPSPNaam.Name = "tbPSPNaam";
            this.tbPSPNaam.ZendatixAnalyeseerVeld = true;
            this.tbPSPNaam.ZendatixDatumVeld = false;
            this.tbPSPNaam.ZendatixDbType = null;
            this.tbPSPNaam.ZendatixDoubleVeld = false;
            this.tbPSPNaam.ZendatixHelpNummer = 0;
            this.tbPSPNaam.ZendatixTextDUT = null;
            this.tbPSPNaam.ZendatixTextENG = null;
            this.tbPSPNaam.ZendatixToolTipENG = null;
            this.tbPSPNaam.ZendatixVeld = false;
            this.tbPSPNaam.Size = new System.Drawing.Size(500, 20);
            this.tbPSPNaam.TabIndex = 4;
            this.tbPSPNaam.TextOld = null;
            // 
            // lblPSPNummer
            // 
            this.lblPSPNummer.AutoSize = true;
            this.lblPSPNummer.ContextHelpID = "lblPSPNummer";
            this.lblPSPNummer.Location = new System.Drawing.Point(700, 30);
            this.lblPSPNummer.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblPSPNummer.Name = "lblPSPNummer";
            this.lblPSPNummer.ZendatixDatum = new System.DateTime(((long)(0)));
            this.lblPSPNummer.ZendatixTextDUT = null;
            this.lblPSPNummer.ZendatixTextENG = null;
            this.lblPSPNummer.ZendatixTextGER = null;
            this.lblPSPNummer.ZendatixToolTipENG = null;
            this.lblPSPNummer.ZendatixVeld = true;
            this.lblPSPNummer.Size = new System.Drawing.Size(67, 13);
            this.lblPSPNummer.TabIndex = 5;
            this.lblPSPNummer.Text = "PSPNummer";
            // 
            // tbPSPNummer
            // 
            this.tbPSPNummer.ContextHelpID = "tbPSPNummer";
            this.tbPSPNummer.Location = new System.Drawing.Point(800, 30);
            this.tbPSPNummer.Margin = new System.Windows.Forms.Padding(4);
            this.tbPSPNummer.Name = "tbPSPNummer";
            this.tbPSPNummer.ZendatixAnalyeseerVeld = true;
            this.tbPSPNummer.ZendatixDatumVeld = false;
            this.tbPSPNummer.ZendatixDbType = null;
            this.tbPSPNummer.ZendatixDoubleVeld = false;
            this.tbPSPNummer.ZendatixHelpNummer = 0;
            this.tbPSPNummer.ZendatixTextDUT = null;
            this.tbPSPNummer.ZendatixTextENG = null;
            this.tbPSPNummer.ZendatixToolTipENG = null;
            this.tbPSPNummer.ZendatixVeld = true;
            this.tbPSPNummer.Size = new System.Drawing.Size(100, 20);
            this.tbPSPNummer.TabIndex = 5;
            this.tbPSPNummer.TextOld = null;
            // 
            // lblPSPURL
            // 
            this.lblPSPURL.AutoSize = true;
            this.lblPSPURL.ContextHelpID = "lblPSPURL";
            this.lblPSPURL.Location = new System.Drawing.Point(50, 200);
            this.lblPSPURL.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblPSPURL.Name = "lblPSPURL";
            this.lblPSPURL.ZendatixDatum = new System.DateTime(((long)(0)));
            this.lblPSPURL.ZendatixTextDUT = null;
            this.lblPSPURL.ZendatixTextENG = null;
            this.lblPSPURL.ZendatixTextGER = null;
            this.lblPSPURL.ZendatixToolTipENG = null;
            this.lblPSPURL.ZendatixVeld = false;
            this.lblPSPURL.Size = new System.Drawing.Size(50, 13);
            this.lblPSPURL.TabIndex = 6;
            this.lblPSPURL.Text = "PSPURL";
            // 
            // tbPSPURL
            // 
            this.tbPSPURL.ContextHelpID = "tbPSPURL";
            this.tbPSPURL.Location = new System.Drawing.Point(300, 200);
            this.tbPSPURL.Margin = new System.Windows.Forms.Padding(4);
            this.tbPSPURL.Name = "tbPSPURL";
            this.tbPSPURL.ZendatixAnalyeseerVeld = true;
            this.tbPSPURL.ZendatixDatumVeld = false;
            this.tbPSPURL.ZendatixDbType = null;
            this.tbPSPURL.ZendatixDoubleVeld = false;
            this.tbPSPURL.ZendatixHelpNummer = 0;
            this.tbPSPURL.ZendatixTextDUT = null;
            this.tbPSPURL.ZendatixTextENG = null;
            this.tbPSPURL.ZendatixToolTipENG = null;
            this.tbPSPURL.ZendatixVeld = false;
            this.tbPSPURL.Size = new System.Drawing.Size(500, 20);
            this.tbPSPURL.TabIndex = 6;
            this.tbPSPURL.TextOld = null;
            // 
            // zendatixLabel1
            // 
            this.zendatixLabel1.AutoSize = true;
            this.zendatixLabel1.ContextHelpID = "lblPSPURL";
            this.zendatixLabel1.Location = new System.Drawing.Point(50, 228);
            this.zendatixLabel1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.zendatixLabel1.Name = "zendatixLabel1";
            this.zendatixLabel1.ZendatixDatum = new System.DateTime(((long)(0)));
            this.zendatixLabel1.ZendatixTextDUT = null;
            this.zendatixLabel1.ZendatixTextENG = null;
            this.zendatixLabel1.ZendatixTextGER = null;
            this.zendatixLabel1.ZendatixToolTipENG = null;
            this.zendatixLabel1.ZendatixVeld = false;
            this.zendatixLabel1.Size = new System.Drawing.Size(75, 13);
            this.zendatixLabel1.TabIndex = 7;
            this.zendatixLabel1.Text = "PSPWebhook";
            // 
            // tbPSPWebhook
            // 
            this.tbPSPWebhook.ContextHelpID = "tbPSPURL";
            this.tbPSPWebhook.Location = new System.Drawing.Point(300, 228);
            this.tbPSPWebhook.Margin = new System.Windows.Forms.Padding(4);
            this.tbPSPWebhook.Name = "tbPSPWebhook";
            this.tbPSPWebhook.ZendatixAnalyeseerVeld = true;
            this.tbPSPWebhook.ZendatixDatumVeld = false;
            this.tbPSPWebhook.ZendatixDbType = null;
            this.tbPSPWebhook.ZendatixDoubleVeld = false;
            this.tbPSPWebhook.ZendatixHelpNummer = 0;
            this.tbPSPWebhook.ZendatixTextDUT = null;
            this.tbPSPWebhook.ZendatixTextENG = null;
            this.tbPSPWebhook.ZendatixToolTipENG = null;
            this.tbPSPWebhook.ZendatixVeld = false;
            this.tbPSPWebhook.Size = new System.Drawing.Size(500, 20);
            this.tbPSPWebhook.TabIndex = 8;
            this.tbPSPWebhook.TextOld = null;
            // 
            // zendatixLabel2
            // 
            this.zendatixLabel2.AutoSize = true;
            this.zendatixLabel2.ContextHelpID = "lblPSPURL";
            this.zendatixLabel2.Location = new System.Drawing.Point(50, 256);
            this.zendatixLabel2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.zendatixLabel2.Name = "zendatixLabel2";
            this.zendatixLabel2.ZendatixDatum = new System.DateTime(((long)(0)));
            this.zendatixLabel2.ZendatixTextDUT = null;
            this.zendatixLabel2.ZendatixTextENG = null;
            this.zendatixLabel2.ZendatixTextGER = null;
            this.zendatixLabel2.ZendatixToolTipENG = null;
            this.zendatixLabel2.ZendatixVeld = false;
            this.zendatixLabel2.Size = new System.Drawing.Size(98, 13);
            this.zendatixLabel2.TabIndex = 9;
            this.zendatixLabel2.Text = "Kosten per betaling";
            // 
            // tbPSPTransactieKosten
            // 
            this.tbPSPTransactieKosten.ContextHelpID = "tbPSPURL";
            this.tbPSPTransactieKosten.Location = new System.Drawing.Point(300, 256);
            this.tbPSPTransactieKosten.Margin = new System.Windows.Forms.Padding(4);
            this.tbPSPTransactieKosten.Name = "tbPSPTransactieKosten";
            this.tbPSPTransactieKosten.ZendatixAnalyeseerVeld = true;
            this.tbPSPTransactieKosten.ZendatixDatumVeld = false;
            this.tbPSPTransactieKosten.ZendatixDbType = null;
            this.tbPSPTransactieKosten.ZendatixDoubleVeld = true;
            this.tbPSPTransactieKosten.ZendatixHelpNummer = 0;
            this.tbPSPTransactieKosten.ZendatixTextDUT = null;
            this.tbPSPTransactieKosten.ZendatixTextENG = null;
            this.tbPSPTransactieKosten.ZendatixToolTipENG = null;
            this.tbPSPTransactieKosten.ZendatixVeld = false;
            this.tbPSPTransactieKosten.Size = new System.Drawing.Size(101, 20);
            this.tbPSPTransactieKosten.TabIndex = 10;
            this.tbPSPTransactieKosten.TextOld = null;
            // 
            // FrmBSBiDealPSPMaint
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1075, 497);
            this.Controls.Add(this.zendatixLabel2);
            this.Controls.Add(this.tbPSPTransactieKosten);
            this.Controls.Add(this.zendatixLabel1);
            this.Controls.Add(this.tbPSPWebhook);
            this.Controls.Add(this.lblPSPComputer);
            this.Controls.Add(this.tbPSPComputer);
            this.Controls.Add(this.lblPSPDatum);
            this.Controls.Add(this.tbPSPDatum);
            this.Controls.Add(this.lblPSPGebruiker);
            this.Controls.Add(this.tbPSPGebruiker);
            this.Controls.Add(this.lblPSPNaam);
            this.Controls.Add(this.tbPSPNaam);
            this.Controls.Add(this.lblPSPNummer);
            this.Controls.Add(this.tbPSPNummer);
            this.Controls.Add(this.lblPSPURL);
            this.Controls.Add(this.tbPSPURL);
            this.Name = "FrmBSBiDealPSPMaint";
            this.Text = "FrmBSBiDealPSPMaint";
            this.Load += new System.EventHandler(this.FrmBSBiDealPSPMaint_Load);
            this.Controls.SetChildIndex(this.tbPSPURL, 0);
            this.Controls.SetChildIndex(this.lblPSPURL, 0);
            this.Controls.SetChildIndex(this.tbPSPNummer, 0);
            this.Controls.SetChildIndex(this.lblPSPNummer, 0);
            this.Controls.SetChildIndex(this.tbPSPNaam, 0);
            this.Controls.SetChildIndex(this.lblPSPNaam, 0);
            this.Controls.SetChildIndex(this.tbPSPGebruiker, 0);
            this.Controls.SetChildIndex(this.lblPSPGebruiker, 0);
            this.Controls.SetChildIndex(this.tbPSPDatum, 0);
            this.Controls.SetChildIndex(this.lblPSPDatum, 0);
            this.Controls.SetChildIndex(this.tbPSPComputer, 0);
            this.Controls.SetChildIndex(this.lblPSPComputer, 0);
            this.Controls.SetChildIndex(this.knSave, 0);
            this.Controls.SetChildIndex(this.knSluit, 0);
            this.Controls.SetChildIndex(this.tbPSPWebhook, 0);
            this.Controls.SetChildIndex(this.zendatixLabel1, 0);
            this.Controls.SetChildIndex(this.tbPSPTransactieKosten, 0);
            this.Controls.SetChildIndex(this.zendatixLabel2, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private ZendatixUtil.ZendatixLabel lblPSPComputer;
        private ZendatixUtil.ZendatixTextBox tbPSPComputer;
        private ZendatixUtil.ZendatixLabel lblPSPDatum;
        private ZendatixUtil.ZendatixTextBox tbPSPDatum;
        private ZendatixUtil.ZendatixLabel lblPSPGebruiker;
        private ZendatixUtil.ZendatixTextBox tbPSPGebruiker;
        private ZendatixUtil.ZendatixLabel lblPSPNaam;
        private ZendatixUtil.ZendatixTextBox tbPSPNaam;
        private ZendatixUtil.ZendatixLabel lblPSPNummer;
        private ZendatixUtil.ZendatixTextBox tbPSPNummer;
        private ZendatixUtil.ZendatixLabel lblPSPURL;
        private ZendatixUtil.ZendatixTextBox tbPSPURL;
        private ZendatixUtil.ZendatixLabel zendatixLabel1;
        private ZendatixUtil.ZendatixTextBox tbPSPWebhook;
        private ZendatixUtil.ZendatixLabel zendatixLabel2;
        private ZendatixUtil.ZendatixTextBox tbPSPTransactieKosten;
    }
}
