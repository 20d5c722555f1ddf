/*
 * A maintenance form for one permission conversion. On save it selects every row of BSccGebruikers
 * whose column named in the user-field box is true, and grants each user found the permission
 * number from the number box. It then runs the base save. The select form fills the pub fields
 * before showing this form. The Shown handler then either loads the stored record by conversion
 * number or copies those pub fields into the boxes.
 */
using ScriptaUtil;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BeterSysUtil
{
    public class FrmBSBevoegdhedenConversieMaint : FrmBSScriptaMaint
    {
        /// <summary>
        /// A value of -1 means no conversion record exists yet, and Shown then fills the boxes from
        /// the other pub fields instead of loading.
        /// </summary>
        public int pubBevoegdheidConversieNummer = -1;
        public int pubBevoegdheidNummer = -1;
        /// <summary>
        /// These defaults only reach the screen when pubBevoegdheidConversieNummer stays -1.
        /// </summary>
        public string pubBevoegdheidCode = "NA";
        public int pubBevoegdheidCategorie = -1;
        public string pubGebruikersVeld = "";

        private IContainer components = null;

        private ScriptaUtil.ScriptaLabel scriptaLabel1;
        private ScriptaUtil.ScriptaTextBox tbBevoegdheidConversieNummer;
        private ScriptaUtil.ScriptaTextBox tbBevoegdheidNummer;
        private ScriptaUtil.ScriptaLabel scriptaLabel2;
        private ScriptaUtil.ScriptaTextBox tbBevoegdheidCode;
        private ScriptaUtil.ScriptaLabel scriptaLabel3;
        private ScriptaUtil.ScriptaTextBox tbBevoegdheidCategorie;
        private ScriptaUtil.ScriptaLabel scriptaLabel4;
        private ScriptaUtil.ScriptaTextBox tbBevoegdheidGebruikerVeld;
        private ScriptaUtil.ScriptaLabel scriptaLabel5;
        private ScriptaUtil.ScriptaLabel scriptaLabel6;

        public FrmBSBevoegdhedenConversieMaint()
        {
            InitializeComponent();
            knSave.Text = "Verwerk";
            ttScripta.SetToolTip(this.knSave, "Verwerk deze bevoegdheidconversie");
            pubSelectform = "FrmBSBevoegdhedenConversieSelect";
        }
        /// <summary>
        /// The steps run in this order: require a field name, show the notice label, assign a
        /// conversion number if blank, check the field name, query users, parse the permission
        /// number, grant per user, then save. Any return before the base save leaves the form open.
        /// </summary>
        protected async override void SaveAndClose()
        {
            if (tbBevoegdheidGebruikerVeld.Text == "")
            {
                ScriptaUtil.ScriptaMessageBoxNew.Show("Vul de veldnaam van de bestaande conversie in", "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "");
                return;
            }
            scriptaLabel6.Visible = true;
            if (tbBevoegdheidConversieNummer.Text == "")
            {
                // The number is taken from the system table only when the box is blank, so an
                // existing conversion keeps its number.
                tbBevoegdheidConversieNummer.Text = (await DataTabellen.HaalSysteemTabelIntOpNaam("BevoegdheidConversieNummer")).ToString();
            }

            Vestiging = -1;
            // Each character must be a letter, digit or underscore, because the text goes into the
            // query as a column name: "AuthBeheer" passes and "Auth Beheer" stops here.
            if (!tbBevoegdheidGebruikerVeld.Text.All(c => char.IsLetterOrDigit(c) || c == '_'))
            {
                ScriptaUtil.ScriptaMessageBoxNew.Show("Niet gelukt om gebruikers op te halen, waarschijnlijk is veld verkeerd geschreven", "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "");
                return;
            }
            string strSQL = "Select * from BSccGebruikers where " + tbBevoegdheidGebruikerVeld.Text + " = true;";

            DataTable dtGebruikers = DataTabellen.dtAlgemeen(strSQL);
            // A null table is treated as a failed query, most likely from a column name that does
            // not exist.
            if (dtGebruikers == null)
            {
                ScriptaUtil.ScriptaMessageBoxNew.Show("Niet gelukt om gebruikers op te halen, waarschijnlijk is veld verkeerd geschreven", "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "");
                return;
            }

            // The permission granted is the number shown in the text box, which is also saved.
            // Grants run one at a time, in row order.
            int intBevoegdheidNummer;
            // This is parsed only after the user query, so "12a" stops here before any grant is
            // made.
            if (!int.TryParse(tbBevoegdheidNummer.Text, out intBevoegdheidNummer))
            {
                ScriptaUtil.ScriptaMessageBoxNew.Show("Vul een geldig bevoegdheidnummer in", "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "");
                return;
            }
            // Zero matching users grants nothing, but the base save below still runs.
            for (int i = 0; i < dtGebruikers.Rows.Count; i++)
            {
                await clBevoegdheden.CreateGebruikerBevoegdheid(dtGebruikers.Rows[i]["Gebruikersnaam"].ToString(), intBevoegdheidNummer);
            }

            await SaveAndCloseAsync();
        }
        private async void FrmBSBevoegdhedenConversieMaint_Shown(object sender, EventArgs e)
        {
            // A check of greater than -1 means a conversion number of 0 also loads stored data.
            if (pubBevoegdheidConversieNummer > -1)
            {
                await ScriptaUtil.Formulieren.LaadStamgegevens(this, pubBevoegdheidConversieNummer, -1, this.Name);
            }
            else
            {
                tbBevoegdheidCode.Text = pubBevoegdheidCode;
                tbBevoegdheidNummer.Text = pubBevoegdheidNummer.ToString();
                tbBevoegdheidCategorie.Text = pubBevoegdheidCategorie.ToString();
                tbBevoegdheidGebruikerVeld.Text = pubGebruikersVeld;
            }
        }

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
            this.scriptaLabel1 = new ScriptaUtil.ScriptaLabel();
            this.tbBevoegdheidConversieNummer = new ScriptaUtil.ScriptaTextBox();
            this.tbBevoegdheidNummer = new ScriptaUtil.ScriptaTextBox();
            this.scriptaLabel2 = new ScriptaUtil.ScriptaLabel();
            this.tbBevoegdheidCode = new ScriptaUtil.ScriptaTextBox();
            this.scriptaLabel3 = new ScriptaUtil.ScriptaLabel();
            this.tbBevoegdheidCategorie = new ScriptaUtil.ScriptaTextBox();
            this.scriptaLabel4 = new ScriptaUtil.ScriptaLabel();
            this.tbBevoegdheidGebruikerVeld = new ScriptaUtil.ScriptaTextBox();
            this.scriptaLabel5 = new ScriptaUtil.ScriptaLabel();
            this.scriptaLabel6 = new ScriptaUtil.ScriptaLabel();
            this.SuspendLayout();
            // 
            // scriptaLabel1
            // 
            this.scriptaLabel1.AutoSize = true;
            this.scriptaLabel1.ScriptaTextDUT = null;
            this.scriptaLabel1.ScriptaTextENG = null;
            this.scriptaLabel1.ContextHelpID = "scriptaLabel1";
            this.scriptaLabel1.Location = new System.Drawing.Point(20, 101);
            this.scriptaLabel1.Name = "scriptaLabel1";
            this.scriptaLabel1.ScriptaDatum = new System.DateTime(((long)(0)));
            this.scriptaLabel1.ScriptaVeld = false;
            this.scriptaLabel1.Size = new System.Drawing.Size(93, 13);
            this.scriptaLabel1.TabIndex = 2;
            this.scriptaLabel1.Text = "ConversieNummer";
            // 
            // tbBevoegdheidConversieNummer
            // 
            this.tbBevoegdheidConversieNummer.ScriptaTextDUT = null;
            this.tbBevoegdheidConversieNummer.ScriptaTextENG = null;
            this.tbBevoegdheidConversieNummer.ContextHelpID = "tbBevoegdheidConversieNummer";
            this.tbBevoegdheidConversieNummer.ScriptaDbType = null;
            this.tbBevoegdheidConversieNummer.Enabled = false;
            this.tbBevoegdheidConversieNummer.Location = new System.Drawing.Point(169, 98);
            this.tbBevoegdheidConversieNummer.Name = "tbBevoegdheidConversieNummer";
            this.tbBevoegdheidConversieNummer.ScriptaHelpNummer = 0;
            this.tbBevoegdheidConversieNummer.ScriptaVeld = false;
            this.tbBevoegdheidConversieNummer.Size = new System.Drawing.Size(100, 20);
            this.tbBevoegdheidConversieNummer.TabIndex = 3;
            this.tbBevoegdheidConversieNummer.TextOld = null;
            // 
            // tbBevoegdheidNummer
            // 
            this.tbBevoegdheidNummer.ScriptaTextDUT = null;
            this.tbBevoegdheidNummer.ScriptaTextENG = null;
            this.tbBevoegdheidNummer.ContextHelpID = "tbBevoegdheidNummer";
            this.tbBevoegdheidNummer.ScriptaDbType = null;
            this.tbBevoegdheidNummer.Location = new System.Drawing.Point(169, 124);
            this.tbBevoegdheidNummer.Name = "tbBevoegdheidNummer";
            this.tbBevoegdheidNummer.ScriptaHelpNummer = 0;
            this.tbBevoegdheidNummer.ScriptaVeld = false;
            this.tbBevoegdheidNummer.Size = new System.Drawing.Size(100, 20);
            this.tbBevoegdheidNummer.TabIndex = 5;
            this.tbBevoegdheidNummer.TextOld = null;
            // 
            // scriptaLabel2
            // 
            this.scriptaLabel2.AutoSize = true;
            this.scriptaLabel2.ScriptaTextDUT = null;
            this.scriptaLabel2.ScriptaTextENG = null;
            this.scriptaLabel2.ContextHelpID = "scriptaLabel2";
            this.scriptaLabel2.Location = new System.Drawing.Point(20, 127);
            this.scriptaLabel2.Name = "scriptaLabel2";
            this.scriptaLabel2.ScriptaDatum = new System.DateTime(((long)(0)));
            this.scriptaLabel2.ScriptaVeld = false;
            this.scriptaLabel2.Size = new System.Drawing.Size(109, 13);
            this.scriptaLabel2.TabIndex = 4;
            this.scriptaLabel2.Text = "BevoegdheidNummer";
            // 
            // tbBevoegdheidCode
            // 
            this.tbBevoegdheidCode.ScriptaTextDUT = null;
            this.tbBevoegdheidCode.ScriptaTextENG = null;
            this.tbBevoegdheidCode.ContextHelpID = "tbBevoegdheidCode";
            this.tbBevoegdheidCode.ScriptaDbType = null;
            this.tbBevoegdheidCode.Location = new System.Drawing.Point(169, 150);
            this.tbBevoegdheidCode.Name = "tbBevoegdheidCode";
            this.tbBevoegdheidCode.ScriptaHelpNummer = 0;
            this.tbBevoegdheidCode.ScriptaVeld = false;
            this.tbBevoegdheidCode.Size = new System.Drawing.Size(100, 20);
            this.tbBevoegdheidCode.TabIndex = 7;
            this.tbBevoegdheidCode.TextOld = null;
            // 
            // scriptaLabel3
            // 
            this.scriptaLabel3.AutoSize = true;
            this.scriptaLabel3.ScriptaTextDUT = null;
            this.scriptaLabel3.ScriptaTextENG = null;
            this.scriptaLabel3.ContextHelpID = "scriptaLabel3";
            this.scriptaLabel3.Location = new System.Drawing.Point(20, 153);
            this.scriptaLabel3.Name = "scriptaLabel3";
            this.scriptaLabel3.ScriptaDatum = new System.DateTime(((long)(0)));
            this.scriptaLabel3.ScriptaVeld = false;
            this.scriptaLabel3.Size = new System.Drawing.Size(95, 13);
            this.scriptaLabel3.TabIndex = 6;
            this.scriptaLabel3.Text = "BevoegdheidCode";
            // 
            // tbBevoegdheidCategorie
            // 
            this.tbBevoegdheidCategorie.ScriptaTextDUT = null;
            this.tbBevoegdheidCategorie.ScriptaTextENG = null;
            this.tbBevoegdheidCategorie.ContextHelpID = "tbBevoegdheidCategorie";
            this.tbBevoegdheidCategorie.ScriptaDbType = null;
            this.tbBevoegdheidCategorie.Location = new System.Drawing.Point(169, 176);
            this.tbBevoegdheidCategorie.Name = "tbBevoegdheidCategorie";
            this.tbBevoegdheidCategorie.ScriptaHelpNummer = 0;
            this.tbBevoegdheidCategorie.ScriptaVeld = false;
            this.tbBevoegdheidCategorie.Size = new System.Drawing.Size(100, 20);
            this.tbBevoegdheidCategorie.TabIndex = 9;
            this.tbBevoegdheidCategorie.TextOld = null;
            // 
            // scriptaLabel4
            // 
            this.scriptaLabel4.AutoSize = true;
            this.scriptaLabel4.ScriptaTextDUT = null;
            this.scriptaLabel4.ScriptaTextENG = null;
            this.scriptaLabel4.ContextHelpID = "scriptaLabel4";
            this.scriptaLabel4.Location = new System.Drawing.Point(20, 179);
            this.scriptaLabel4.Name = "scriptaLabel4";
            this.scriptaLabel4.ScriptaDatum = new System.DateTime(((long)(0)));
            this.scriptaLabel4.ScriptaVeld = false;
            this.scriptaLabel4.Size = new System.Drawing.Size(115, 13);
            this.scriptaLabel4.TabIndex = 8;
            this.scriptaLabel4.Text = "BevoegdheidCategorie";
            // 
            // tbBevoegdheidGebruikerVeld
            // 
            this.tbBevoegdheidGebruikerVeld.ScriptaTextDUT = null;
            this.tbBevoegdheidGebruikerVeld.ScriptaTextENG = null;
            this.tbBevoegdheidGebruikerVeld.ContextHelpID = "tbBevoegdheidGebruikerVeld";
            this.tbBevoegdheidGebruikerVeld.ScriptaDbType = null;
            this.tbBevoegdheidGebruikerVeld.Location = new System.Drawing.Point(169, 202);
            this.tbBevoegdheidGebruikerVeld.Name = "tbBevoegdheidGebruikerVeld";
            this.tbBevoegdheidGebruikerVeld.ScriptaHelpNummer = 0;
            this.tbBevoegdheidGebruikerVeld.ScriptaVeld = false;
            this.tbBevoegdheidGebruikerVeld.Size = new System.Drawing.Size(100, 20);
            this.tbBevoegdheidGebruikerVeld.TabIndex = 11;
            this.tbBevoegdheidGebruikerVeld.TextOld = null;
            this.ttScripta.SetToolTip(this.tbBevoegdheidGebruikerVeld, "Geef de tabelveldnaam van de bestaande authorisatie");
            // 
            // scriptaLabel5
            // 
            this.scriptaLabel5.AutoSize = true;
            this.scriptaLabel5.ScriptaTextDUT = null;
            this.scriptaLabel5.ScriptaTextENG = null;
            this.scriptaLabel5.ContextHelpID = "scriptaLabel5";
            this.scriptaLabel5.Location = new System.Drawing.Point(20, 205);
            this.scriptaLabel5.Name = "scriptaLabel5";
            this.scriptaLabel5.ScriptaDatum = new System.DateTime(((long)(0)));
            this.scriptaLabel5.ScriptaVeld = false;
            this.scriptaLabel5.Size = new System.Drawing.Size(74, 13);
            this.scriptaLabel5.TabIndex = 10;
            this.scriptaLabel5.Text = "GebruikerVeld";
            // 
            // scriptaLabel6
            // 
            this.scriptaLabel6.AutoSize = true;
            this.scriptaLabel6.ScriptaTextDUT = null;
            this.scriptaLabel6.ScriptaTextENG = null;
            this.scriptaLabel6.ContextHelpID = "scriptaLabel6";
            this.scriptaLabel6.Location = new System.Drawing.Point(12, 63);
            this.scriptaLabel6.Name = "scriptaLabel6";
            this.scriptaLabel6.ScriptaDatum = new System.DateTime(((long)(0)));
            this.scriptaLabel6.ScriptaVeld = false;
            this.scriptaLabel6.Size = new System.Drawing.Size(239, 13);
            this.scriptaLabel6.TabIndex = 12;
            this.scriptaLabel6.Text = "Formulier sluit zodra alle gebruikers bijgewerkt zijn";
            this.scriptaLabel6.Visible = false;
            // 
            // FrmBSBevoegdhedenConversieMaint
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(508, 402);
            this.Controls.Add(this.scriptaLabel6);
            this.Controls.Add(this.tbBevoegdheidGebruikerVeld);
            this.Controls.Add(this.scriptaLabel5);
            this.Controls.Add(this.tbBevoegdheidCategorie);
            this.Controls.Add(this.scriptaLabel4);
            this.Controls.Add(this.tbBevoegdheidCode);
            this.Controls.Add(this.scriptaLabel3);
            this.Controls.Add(this.tbBevoegdheidNummer);
            this.Controls.Add(this.scriptaLabel2);
            this.Controls.Add(this.tbBevoegdheidConversieNummer);
            this.Controls.Add(this.scriptaLabel1);
            this.Name = "FrmBSBevoegdhedenConversieMaint";
            this.Text = "FrmBSBevoegdhedenConversieMaint";
            this.Shown += new System.EventHandler(this.FrmBSBevoegdhedenConversieMaint_Shown);
            this.Controls.SetChildIndex(this.scriptaLabel1, 0);
            this.Controls.SetChildIndex(this.tbBevoegdheidConversieNummer, 0);
            this.Controls.SetChildIndex(this.knSave, 0);
            this.Controls.SetChildIndex(this.knSluit, 0);
            this.Controls.SetChildIndex(this.scriptaLabel2, 0);
            this.Controls.SetChildIndex(this.tbBevoegdheidNummer, 0);
            this.Controls.SetChildIndex(this.scriptaLabel3, 0);
            this.Controls.SetChildIndex(this.tbBevoegdheidCode, 0);
            this.Controls.SetChildIndex(this.scriptaLabel4, 0);
            this.Controls.SetChildIndex(this.tbBevoegdheidCategorie, 0);
            this.Controls.SetChildIndex(this.scriptaLabel5, 0);
            this.Controls.SetChildIndex(this.tbBevoegdheidGebruikerVeld, 0);
            this.Controls.SetChildIndex(this.scriptaLabel6, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
