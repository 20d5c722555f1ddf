using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ScriptaUtil
{
    /// <summary>
    /// Base of the select screens: a title box, the buttons Sluiten/Ververs/Nieuw/Toon, the
    /// Actief/Alle choice and a grid of rows. The grid is filled when the screen loads, on
    /// Ververs, when the Actief choice changes and, when a flag asks for it, when the screen
    /// comes back (activated or shown again on its tab).
    /// </summary>
    public class FrmScriptaBasisSelect : ScriptaForm
    {
        protected ScriptaDataGridView dgvSelect;
        protected ScriptaTextBox tbFormulierNaam;
        protected ScriptaButton knScriptaSluiten;
        protected ScriptaButton knScriptaVervers;
        protected ScriptaButton knScriptaNieuw;
        protected ScriptaButton knScriptaToon;
        protected GroupBox gbActief;
        protected RadioButton rbActief;
        protected RadioButton rbAlle;

        /// <summary>
        /// Rows of the grid when the base fills it (from dgvSelect.pubSQLDGV, or as set by the
        /// derived screen), shown through _bindingSource.
        /// </summary>
        protected DataTable dtData;
        protected BindingSource _bindingSource;

        /// <summary>
        /// Set by screens whose VulDGVAsync fills the grid itself; the base then leaves the
        /// filling to it and only finishes (colours). Otherwise the base fills the grid from
        /// dtData / dgvSelect.pubSQLDGV.
        /// </summary>
        public bool pubGebruikDGVAsync;

        /// <summary>
        /// Either flag makes the grid refill once the next time the screen comes back.
        /// </summary>
        public bool pubVerversDGVonActivated;
        public bool pubVulDGVonActivated;

        /// <summary>
        /// Row marked by the last click, -1 for none. A refill clears it.
        /// </summary>
        public int RegelNummerGemarkeerd = -1;

        /// <summary>
        /// First visible row, kept by screens that want the same position after a refill.
        /// </summary>
        public int pubFirstDisplayScrollingRowIndex = -1;

        private bool _geladen;
        private readonly List<DataGridViewColumn> _getoondeKolommen = new List<DataGridViewColumn>();

        public FrmScriptaBasisSelect()
        {
            dtData = new DataTable();
            _bindingSource = new BindingSource();
            dgvSelect = new ScriptaDataGridView();
            tbFormulierNaam = new ScriptaTextBox();
            knScriptaSluiten = new ScriptaButton();
            knScriptaVervers = new ScriptaButton();
            knScriptaNieuw = new ScriptaButton();
            knScriptaToon = new ScriptaButton();
            gbActief = new GroupBox();
            rbActief = new RadioButton();
            rbAlle = new RadioButton();
            gbActief.SuspendLayout();
            SuspendLayout();

            tbFormulierNaam.Name = "tbFormulierNaam";
            tbFormulierNaam.ContextHelpID = "FrmScriptaSelect.tbFormulierNaam";
            tbFormulierNaam.Location = new Point(12, 2);
            tbFormulierNaam.Size = new Size(250, 20);
            tbFormulierNaam.Font = new Font(Font, FontStyle.Bold);
            tbFormulierNaam.TabStop = false;
            tbFormulierNaam.TabIndex = 0;

            MaakKnop(knScriptaSluiten, "knScriptaSluiten", "&Sluiten", 12, 1);
            MaakKnop(knScriptaVervers, "knScriptaVervers", "&Ververs", 76, 2);
            MaakKnop(knScriptaNieuw, "knScriptaNieuw", "&Nieuw", 140, 3);
            MaakKnop(knScriptaToon, "knScriptaToon", "Toon", 204, 4);
            knScriptaSluiten.Click += new EventHandler(knScriptaSluiten_Click);
            knScriptaVervers.Click += new EventHandler(knScriptaVervers_Click);
            knScriptaNieuw.Click += new EventHandler(knScriptaNieuw_Click);
            knScriptaToon.Click += new EventHandler(knScriptaToon_Click);
            ttScripta.SetToolTip(knScriptaSluiten, "Sluit dit overzicht");

            rbActief.Name = "rbActief";
            rbActief.Text = "Actief";
            rbActief.Checked = true;
            // Fixed sizes: an AutoSize radio button keeps its default width of 104 under Mono and
            // would cover "Alle".
            rbActief.Size = new Size(65, 20);
            rbActief.Location = new Point(8, 18);
            rbActief.CheckedChanged += new EventHandler(rbActief_CheckedChanged);
            rbAlle.Name = "rbAlle";
            rbAlle.Text = "Alle";
            rbAlle.Size = new Size(60, 20);
            rbAlle.Location = new Point(78, 18);
            gbActief.Name = "gbActief";
            gbActief.Text = "Tonen";
            gbActief.Location = new Point(350, 2);
            gbActief.Size = new Size(150, 44);
            gbActief.TabIndex = 5;
            gbActief.Controls.Add(rbActief);
            gbActief.Controls.Add(rbAlle);

            dgvSelect.Name = "dgvSelect";
            dgvSelect.ContextHelpID = "FrmScriptaSelect.dgvSelect";
            dgvSelect.Location = new Point(12, 50);
            dgvSelect.Size = new Size(976, 427);
            dgvSelect.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dgvSelect.AllowUserToAddRows = false;
            dgvSelect.AllowUserToDeleteRows = false;
            dgvSelect.ReadOnly = true;
            dgvSelect.AutoGenerateColumns = false;
            dgvSelect.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvSelect.MultiSelect = false;
            dgvSelect.TabIndex = 6;
            dgvSelect.CellClick += new DataGridViewCellEventHandler(dgvSelect_CellClick);

            ClientSize = new Size(1000, 489);
            Controls.Add(dgvSelect);
            Controls.Add(gbActief);
            Controls.Add(knScriptaToon);
            Controls.Add(knScriptaNieuw);
            Controls.Add(knScriptaVervers);
            Controls.Add(knScriptaSluiten);
            Controls.Add(tbFormulierNaam);
            Name = "FrmScriptaBasisSelect";
            Text = "FrmScriptaBasisSelect";
            Activated += new EventHandler(FrmScriptaBasisSelect_TerugOpScherm);
            VisibleChanged += new EventHandler(FrmScriptaBasisSelect_TerugOpScherm);
            gbActief.ResumeLayout(false);
            gbActief.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        private void MaakKnop(ScriptaButton knop, string naam, string tekst, int links, int volgorde)
        {
            knop.Name = naam;
            knop.ContextHelpID = "FrmScriptaSelect." + naam;
            knop.Text = tekst;
            knop.Location = new Point(links, 25);
            knop.Size = new Size(60, 23);
            knop.TabIndex = volgorde;
            knop.UseVisualStyleBackColor = true;
        }

        /// <summary>
        /// The grid is filled after every Load handler of the derived screens has run.
        /// </summary>
        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (DesignMode)
            {
                return;
            }
            await VerversMetMelding();
            _geladen = true;
        }

        /// <summary>
        /// Fills the grid. Derived screens override it to fill the grid themselves; those that
        /// set pubGebruikDGVAsync end with await base.VulDGVAsync(). The base body fills the grid
        /// from dgvSelect.pubSQLDGV (or from dtData as it is) unless pubGebruikDGVAsync is set, and
        /// then colours the rows.
        /// </summary>
        protected virtual async Task VulDGVAsync()
        {
            if (!pubGebruikDGVAsync)
            {
                if (!string.IsNullOrEmpty(dgvSelect.pubSQLDGV))
                {
                    dtData = await ScriptaMySql.dtAlgemeenAsync(dgvSelect.pubSQLDGV, "", "Terug", false) ?? new DataTable();
                }
                // A screen without columns of its own shows every column of the rows.
                dgvSelect.AutoGenerateColumns = dgvSelect.Columns.Count == 0;
                _bindingSource.DataSource = dtData;
                dgvSelect.DataSource = _bindingSource;
            }
            RegelNummerGemarkeerd = -1;
            _getoondeKolommen.Clear();
            VulKleurtjes();
        }

        protected virtual void dgvSelect_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // The derived screens act on their own columns; the base has none.
        }

        /// <summary>
        /// Behind knScriptaNieuw; the derived screen opens its maintenance form.
        /// </summary>
        protected virtual void Nieuw()
        {
        }

        protected virtual void Sluiten()
        {
            Close();
        }

        /// <summary>
        /// Refills the grid without waiting for it.
        /// </summary>
        protected async void Ververs()
        {
            await VerversMetMelding();
        }

        protected async Task VerversAsync()
        {
            await VulDGVAsync();
        }

        private async Task VerversMetMelding()
        {
            try
            {
                await VerversAsync();
            }
            catch (Exception ex)
            {
                ScriptaMessageBoxNew.Show("Overzicht niet kunnen vullen: " + ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.None, true, Name, "VulDGVAsync");
            }
        }

        /// <summary>
        /// Gives the rows their general colours again, e.g. after sorting.
        /// </summary>
        protected void VulKleurtjes()
        {
            Formulieren.VulKleurtjesAlgemeen(dgvSelect);
        }

        /// <summary>
        /// A top-level screen comes back through Activated, a screen on a tab by being shown
        /// again; either refills the grid once when a flag asks for it.
        /// </summary>
        private async void FrmScriptaBasisSelect_TerugOpScherm(object sender, EventArgs e)
        {
            if (!_geladen || !Visible || !(pubVerversDGVonActivated || pubVulDGVonActivated))
            {
                return;
            }
            pubVerversDGVonActivated = false;
            pubVulDGVonActivated = false;
            await VerversMetMelding();
        }

        private void rbActief_CheckedChanged(object sender, EventArgs e)
        {
            if (_geladen)
            {
                Ververs();
            }
        }

        private void knScriptaSluiten_Click(object sender, EventArgs e)
        {
            Sluiten();
        }

        private void knScriptaVervers_Click(object sender, EventArgs e)
        {
            Ververs();
        }

        private void knScriptaNieuw_Click(object sender, EventArgs e)
        {
            Nieuw();
        }

        /// <summary>
        /// Shows the hidden columns of the grid; a second click hides them again.
        /// </summary>
        private void knScriptaToon_Click(object sender, EventArgs e)
        {
            if (_getoondeKolommen.Count == 0)
            {
                foreach (DataGridViewColumn kolom in dgvSelect.Columns)
                {
                    if (!kolom.Visible)
                    {
                        kolom.Visible = true;
                        _getoondeKolommen.Add(kolom);
                    }
                }
            }
            else
            {
                foreach (DataGridViewColumn kolom in _getoondeKolommen)
                {
                    if (kolom.DataGridView == dgvSelect)
                    {
                        kolom.Visible = false;
                    }
                }
                _getoondeKolommen.Clear();
            }
        }
    }
}
