/*
 * A selection form based on FrmScriptaBasisSelect sizes its grid, dgvSelect, to the primary
 * monitor when it loads and resets the width each time a resize ends. When Program.Kleur4eRegel is
 * set it tints every fourth row, and it calls VulKleurtjes again after each sort. Closing removes
 * the selected tab page from the open FrmBSContainer's tabControl1 when FormulierOpTabblad is set,
 * and otherwise calls base.Sluiten. The hidden Opties button sends its clicks to OptiesKnop.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;

using ScriptaUtil;
using BeterSysDataLayer;
using BeterSysUtil;

namespace BeterSysUtil
{
    public class FrmBSScriptaSelect : FrmScriptaBasisSelect
    {
        public bool FormulierOpTabblad;
        private IContainer components;
        protected ScriptaButton knOpties;

        public FrmBSScriptaSelect()
        {
            InitializeComponent();
        }

        private void FrmBSScriptaSelect_Load(object sender, EventArgs e)
        {
            // Anchoring is cleared while the grid is placed and sized, then set again so that
            // later form resizes stretch it horizontally.
            dgvSelect.Anchor = AnchorStyles.None;
            dgvSelect.Top = 50;
            dgvSelect.Left = 20;
            // The grid width is the smaller of monitor width and form width, each less 100. With a
            // 1920 monitor and a 1436 form this gives min(1820, 1336) = 1336.
            dgvSelect.Width = Math.Min(SystemInformation.PrimaryMonitorSize.Width - 100, Width - 100);
            dgvSelect.Height = SystemInformation.PrimaryMonitorSize.Height - 200;
            dgvSelect.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;

            dgvSelect.CellFormatting += new DataGridViewCellFormattingEventHandler(dgvSelect_CellFormatting);
            dgvSelect.Sorted += DgvSelect_Sorted;
        }

        private void DgvSelect_Sorted(object sender, EventArgs e)
        {
            VulKleurtjes();
        }

        private void dgvSelect_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (Program.Kleur4eRegel)
            {
                // Rows 0, 4, 8 and so on get a light blue background.
                if ((e.RowIndex) % 4 == 0) { dgvSelect.Rows[e.RowIndex].DefaultCellStyle.BackColor = Color.LightBlue; }
            }
        }

        protected override void Sluiten()
        {
            if (FormulierOpTabblad)
            {
                TabControl tb = (TabControl)Application.OpenForms["FrmBSContainer"].Controls["tabControl1"];
                // Any exception from the removal is ignored, such as when no tab is selected.
                try { tb.TabPages.Remove(tb.TabPages[tb.SelectedTab.Name]); } catch { };
            }
            else
            {
                base.Sluiten();
            }
        }

        private void knOpties_Click(object sender, EventArgs e)
        {
            OptiesKnop();
        }

        /// <summary>
        /// Does nothing by default, so the Opties button has no effect unless a derived form
        /// overrides this.
        /// </summary>
        protected virtual void OptiesKnop()
        {
        }


        private void FrmBSScriptaSelect_ResizeEnd(object sender, EventArgs e)
        {
            // Only the width is recalculated, and the height set on load stays.
            dgvSelect.Width = Math.Min(SystemInformation.PrimaryMonitorSize.Width - 100, Width - 100);
        }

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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmBSScriptaSelect));
            knOpties = new ScriptaButton();
            ((ISupportInitialize)dtData).BeginInit();
            ((ISupportInitialize)_bindingSource).BeginInit();
            gbActief.SuspendLayout();
            SuspendLayout();
            // 
            // knScriptaVervers
            // 
            ttScripta.SetToolTip(knScriptaVervers, "Haal opnieuw gegevens uit database op");
            // 
            // knScriptaNieuw
            // 
            ttScripta.SetToolTip(knScriptaNieuw, "Voer een nieuw item in met behulp van een onderhoud formulier");
            // 
            // knScriptaToon
            // 
            ttScripta.SetToolTip(knScriptaToon, "Toon verborgen kolommen");
            // 
            // knOpties
            // 
            knOpties.BackColor = Color.MistyRose;
            knOpties.ContextHelpID = "FrmScriptaSelect.knOpties";
            knOpties.Location = new Point(269, 12);
            knOpties.Name = "knOpties";
            knOpties.pubBijbehorendeTextBox = null;
            knOpties.ScriptaTextENG = null;
            knOpties.ScriptaToolTipENG = null;
            knOpties.ScriptaVeld = true;
            knOpties.Size = new Size(75, 23);
            knOpties.TabIndex = 6;
            knOpties.Text = "Opties";
            ttScripta.SetToolTip(knOpties, "protected override void OptiesKnop()");
            knOpties.UseVisualStyleBackColor = false;
            knOpties.Visible = false;
            knOpties.Click += new EventHandler(knOpties_Click);
            // 
            // FrmBSScriptaSelect
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1436, 489);
            Controls.Add(knOpties);
            Icon = (Icon)resources.GetObject("$this.Icon");
            Margin = new Padding(4, 4, 4, 4);
            Name = "FrmBSScriptaSelect";
            Text = "FrmBSScriptaSelect";
            Load += new EventHandler(FrmBSScriptaSelect_Load);
            ResizeEnd += new EventHandler(FrmBSScriptaSelect_ResizeEnd);
            Controls.SetChildIndex(knScriptaToon, 0);
            Controls.SetChildIndex(tbFormulierNaam, 0);
            Controls.SetChildIndex(knScriptaSluiten, 0);
            Controls.SetChildIndex(knScriptaVervers, 0);
            Controls.SetChildIndex(knScriptaNieuw, 0);
            Controls.SetChildIndex(gbActief, 0);
            Controls.SetChildIndex(knOpties, 0);
            ((ISupportInitialize)dtData).EndInit();
            ((ISupportInitialize)_bindingSource).EndInit();
            gbActief.ResumeLayout(false);
            gbActief.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
