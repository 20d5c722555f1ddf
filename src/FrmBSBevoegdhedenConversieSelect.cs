/*
 * Lists every permission with its category, left-joined to its conversion record, and offers three
 * row buttons. knAanmaak opens the maintenance form on a tab, prefilled from the row. knCode
 * writes a version number into AuthVeldNietInCode. knVerwijderd flips AuthVeldVerwijderd. Both
 * database buttons reload the grid with Ververs afterwards. The version number is asked once per
 * form instance and reused for later knCode clicks.
 */
using ScriptaUtil;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BeterSysUtil
{
    public class FrmBSBevoegdhedenConversieSelect : FrmBSScriptaSelect
    {
        /// <summary>
        /// Stays 0 until a valid nonzero number is entered. After that, every knCode click on this
        /// form instance uses it without asking.
        /// </summary>
        private int VersieNummer;

        private IContainer components = null;

        public FrmBSBevoegdhedenConversieSelect()
        {
            InitializeComponent();
            this.Name = "FrmBSBevoegdhedenConversieSelect";
        }

        /// <summary>
        /// The inner join drops permissions whose category number has no category row. The left
        /// outer join keeps permissions without a conversion, with DBNull in the conversion
        /// columns. Rows come sorted by category number descending, then code. Columns are cleared
        /// before rebinding so a reload does not add the custom columns a second time.
        /// </summary>
        protected async override Task VulDGVAsync()
        {
            DataTable dtData = await DataTabellen.dtAlgemeenAsync("Select * from BSccBevoegdheden as Bevoegdheden inner join BSccBevoegdheidCategorieen as Categorieen on Bevoegdheden.CategorieNummer = Categorieen.CategorieNummer " +
                " left outer join BSccBevoegdhedenConversie as Conversie on Bevoegdheden.BevoegdheidNummer = Conversie.BevoegdheidNummer " +
                "order by Bevoegdheden.CategorieNummer DESC, Bevoegdheden.BevoegdheidCode ");

            dgvSelect.Columns.Clear();
            dgvSelect.DataSource = dtData;

            Formulieren.AddTekstKolom(dgvSelect, "BevoegdheidNummer", "Bevoegdheid", "BevoegdheidNummer", 10, 0, "", "L", false, true);
            Formulieren.AddTekstKolom(dgvSelect, "BevoegdheidCode", "Code", "BevoegdheidCode", 10, 0, "", "L", false, true);
            Formulieren.AddTekstKolom(dgvSelect, "CategorieNummer", "Cat", "CategorieNummer", 10, 0, "", "L", false, true);
            Formulieren.AddTekstKolom(dgvSelect, "BevoegdheidConversieNummer", "Conv", "BevoegdheidConversieNummer", 5, 0, "", "L", false, true);
            Formulieren.AddTekstKolom(dgvSelect, "BevoegdheidGebruikerVeld", "Veld", "BevoegdheidGebruikerVeld", 20, 0, "", "L", false, true);
            Formulieren.AddTekstKolom(dgvSelect, "AuthVeldNietInCode", "Niet in Code", "AuthVeldNietInCode", 10, 0, "Versienummer vanaf wanneer auth-veld niet meer in code opgenomen", "L", false, true);
            Formulieren.AddButtonKolom(dgvSelect, "knCode", "Code", 5, "Vul versienummer niet meer in code in");
            Formulieren.AddCheckBoxKolom(dgvSelect, "AuthVeldVerwijderd", "Verwijderd", "AuthVeldVerwijderd", 10, "Veld is verwijderd uit BSccGebruikers");
            Formulieren.AddButtonKolom(dgvSelect, "knVerwijderd", "Verwijderd", 5, "Geef aan dat dit veld verwijderd is in BSccGebruikers");
            Formulieren.AddButtonKolom(dgvSelect, "knAanmaak", "Aanmaak", 10, "Aanmaken deze conversie");
        }

        protected async override void dgvSelect_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Clicks on a header row or header column give an index of -1 and do nothing.
            if (e.RowIndex == -1 || e.ColumnIndex == -1)
                return;

            string KolomNaam = dgvSelect.Columns[e.ColumnIndex].Name;

            if (KolomNaam == "knAanmaak")
            {
                // A row without a conversion holds DBNull here, and Convert.ToInt32 throws on
                // DBNull. The catch then leaves -1, so the maintenance form starts from the row's
                // values instead of loading a record.
                int ConversieNummer = -1;
                try
                {
                    ConversieNummer = Convert.ToInt32(dgvSelect.Rows[e.RowIndex].Cells["BevoegdheidConversieNummer"].Value);
                }
                catch { }
                FrmBSBevoegdhedenConversieMaint frmConversieMaint = new FrmBSBevoegdhedenConversieMaint();
                frmConversieMaint.pubBevoegdheidCategorie = Convert.ToInt32(dgvSelect.Rows[e.RowIndex].Cells["CategorieNummer"].Value);
                frmConversieMaint.pubBevoegdheidCode = dgvSelect.Rows[e.RowIndex].Cells["BevoegdheidCode"].Value.ToString();
                frmConversieMaint.pubBevoegdheidNummer = Convert.ToInt32(dgvSelect.Rows[e.RowIndex].Cells["BevoegdheidNummer"].Value);
                frmConversieMaint.pubBevoegdheidConversieNummer = ConversieNummer;
                // For a row without a conversion this is DBNull, whose ToString is an empty
                // string. The maintenance form's field box then starts empty and must be filled
                // before processing.
                frmConversieMaint.pubGebruikersVeld = dgvSelect.Rows[e.RowIndex].Cells["BevoegdheidGebruikerVeld"].Value.ToString();
                
                pubVerversDGVonActivated = true;

                // The maintenance form opens as a tab labelled "BEV CONV" instead of a separate
                // window.
                Formulieren.FormulierOpTabblad(frmConversieMaint, "BEV CONV", "msAlgemeen", null, false);
            }

            if (KolomNaam == "knCode")
            {
                if (VersieNummer == 0)
                {
                    // Non-numeric input leaves VersieNummer at 0 and skips the update. Entering 0
                    // also leaves it at 0, so the next click asks again.
                    if (!int.TryParse(ScriptaUtil.InputBox.Show("VersieNummer? ", "", "").Text, out VersieNummer))
                        return;
                }
                // With VersieNummer 42 and conversion number 7, this runs "set AuthVeldNietInCode
                // = 42 where BevoegdheidConversieNummer = 7", and Ververs then reloads the grid.
                await Formulieren.RunSQLAsync("Update BSccBevoegdhedenConversie set AuthVeldNietInCode = " + VersieNummer.ToString() + " where BevoegdheidConversieNummer = " + dgvSelect.Rows[e.RowIndex].Cells["BevoegdheidConversieNummer"].Value.ToString(), true);
                Ververs();
            }

            if (KolomNaam == "knVerwijderd")
            {
               // The statement negates the stored value, so each click flips the flag, and a
               // second click undoes the first.
               await  Formulieren.RunSQLAsync("Update BSccBevoegdhedenConversie set AuthVeldVerwijderd = !AuthVeldVerwijderd where BevoegdheidConversieNummer = " + dgvSelect.Rows[e.RowIndex].Cells["BevoegdheidConversieNummer"].Value.ToString(), true);
                Ververs();
            }

        }

        private void FrmBSBevoegdhedenConversieSelect_Shown(object sender, EventArgs e)
        {
            // The new-item button is hidden, so conversions are only created through the knAanmaak
            // button in a row.
            knScriptaNieuw.Visible = false;
        }

        private void FrmBSBevoegdhedenConversieSelect_Load(object sender, EventArgs e)
        {
            // On load the form sets its title text and hides the active filter group, which this
            // list does not use.
            tbFormulierNaam.Text = "Conversie bevoegdheden";
            gbActief.Visible = false;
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
            ((System.ComponentModel.ISupportInitialize)(this.dtData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._bindingSource)).BeginInit();
            this.gbActief.SuspendLayout();
            this.SuspendLayout();
            // 
            // knScriptaVervers
            // 
            this.ttScripta.SetToolTip(this.knScriptaVervers, "Haal opnieuw gegevens uit database op");
            // 
            // knScriptaNieuw
            // 
            this.ttScripta.SetToolTip(this.knScriptaNieuw, "Voer een nieuw item in met behulp van een onderhoud formulier");
            // 
            // FrmBSBevoegdhedenConversieSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(772, 489);
            this.Name = "FrmBSBevoegdhedenConversieSelect";
            this.Text = "FrmBSConversieBevoegdhedenSelect";
            this.Load += new System.EventHandler(this.FrmBSBevoegdhedenConversieSelect_Load);
            this.Shown += new System.EventHandler(this.FrmBSBevoegdhedenConversieSelect_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.dtData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._bindingSource)).EndInit();
            this.gbActief.ResumeLayout(false);
            this.gbActief.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
