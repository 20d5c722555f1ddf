/*
 * Adds read-only audit fields to the maintenance form: key value, user, computer, date and a log
 * note, all marked ScriptaVeld. Both save paths refuse to save while the key value box is empty.
 * Otherwise they write the user, machine name and today's date into the boxes, then call the base
 * save, which receives the form. A button toggles the visibility of every top-level ScriptaVeld
 * text box and label.
 */
using ScriptaUtil;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BeterSysUtil
{
    public class FrmBSScriptaMaintLogFields : FrmBSScriptaMaint
    {
        /// <summary>
        /// Starts false and is both the Visible value applied and the value flipped afterwards, so
        /// the first toggle hides the fields and the second shows them again.
        /// </summary>
        private bool ScriptaVeldenVerborgen;

        private IContainer components;

        protected ScriptaLabel lblScriptaKeyValue;

        protected ScriptaTextBox tbScriptaKeyValue;

        protected ScriptaTextBox tbScriptaGebruiker;

        protected ScriptaLabel lblScriptaGebruiker;

        protected ScriptaTextBox tbScriptaComputer;

        protected ScriptaLabel lblScriptaComputer;

        protected ScriptaTextBox tbScriptaDatum;

        protected ScriptaLabel lblScriptaDatum;

        protected ScriptaTextBox tbScriptaLogAantekening;

        protected ScriptaLabel lblScriptaLogAantekening;

        private ScriptaButton knScriptaVelden;

        public FrmBSScriptaMaintLogFields()
        {
            InitializeComponent();
        }

        protected override void SaveAndClose()
        {
            // Returns before any field is written or any save runs, so the form stays open.
            if (tbScriptaKeyValue.Text == "")
            {
                ScriptaMessageBoxNew.Show("Keyvalue is nog niet ingevuld, bewaaractie afgebroken, waarschuw Voorbeeldbedrijf", "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
                return;
            }
            // The logged-in user of this save, as the async save below sets it; without a login
            // the name already there is kept.
            if (ScriptaUtil.Program.Gebruiker != "")
            {
                tbScriptaGebruiker.Text = ScriptaUtil.Program.Gebruiker;
            }
            tbScriptaComputer.Text = Environment.MachineName;
            // ToShortDateString follows the current culture, so the date text depends on the
            // machine's regional settings.
            tbScriptaDatum.Text = DateTime.Today.ToShortDateString();
            base.SaveAndClose();
        }

        protected async override Task SaveAndCloseAsync()
        {
            if (tbScriptaKeyValue.Text == "")
            {
                ScriptaMessageBoxNew.Show("Keyvalue is nog niet ingevuld, bewaaractie afgebroken, waarschuw Voorbeeldbedrijf", "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
                return;
            }
            // Unlike the non-async path, the user name is written even when it is empty.
            tbScriptaGebruiker.Text = ScriptaUtil.Program.Gebruiker;
            tbScriptaComputer.Text = Environment.MachineName;
            tbScriptaDatum.Text = DateTime.Today.ToShortDateString();
            await base.SaveAndCloseAsync();
        }

        private void knScriptaVelden_Click(object sender, EventArgs e)
        {
            ToggleScriptaVeldenZichtbaarheid();
        }

        protected void ToggleScriptaVeldenZichtbaarheid()
        {
            for (int i = 0; i < base.Controls.Count; i++)
            {
                // The match is on the exact runtime type name. Subclasses of these controls are
                // therefore left alone, and so is the toggle button itself, being a ScriptaButton.
                if (base.Controls[i].GetType().ToString() == "ScriptaUtil.ScriptaTextBox" && ((ScriptaTextBox)base.Controls[i]).ScriptaVeld)
                {
                    base.Controls[i].Visible = ScriptaVeldenVerborgen;
                }
                if (base.Controls[i].GetType().ToString() == "ScriptaUtil.ScriptaLabel" && ((ScriptaLabel)base.Controls[i]).ScriptaVeld)
                {
                    base.Controls[i].Visible = ScriptaVeldenVerborgen;
                }
            }
            ScriptaVeldenVerborgen = !ScriptaVeldenVerborgen;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each SetChildIndex call moves its control to index 0, so the last one, knScriptaVelden,
        /// ends up frontmost in the z-order.
        /// </summary>
        private void InitializeComponent()
        {
            lblScriptaKeyValue = new ScriptaUtil.ScriptaLabel();
            tbScriptaKeyValue = new ScriptaUtil.ScriptaTextBox();
            tbScriptaGebruiker = new ScriptaUtil.ScriptaTextBox();
            lblScriptaGebruiker = new ScriptaUtil.ScriptaLabel();
            tbScriptaComputer = new ScriptaUtil.ScriptaTextBox();
            lblScriptaComputer = new ScriptaUtil.ScriptaLabel();
            tbScriptaDatum = new ScriptaUtil.ScriptaTextBox();
            lblScriptaDatum = new ScriptaUtil.ScriptaLabel();
            tbScriptaLogAantekening = new ScriptaUtil.ScriptaTextBox();
            lblScriptaLogAantekening = new ScriptaUtil.ScriptaLabel();
            knScriptaVelden = new ScriptaUtil.ScriptaButton();
            SuspendLayout();
            lblScriptaKeyValue.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            lblScriptaKeyValue.AutoSize = true;
            lblScriptaKeyValue.ScriptaTextDUT = null;
            lblScriptaKeyValue.ScriptaTextENG = null;
            lblScriptaKeyValue.ContextHelpID = "lblScriptaKeyValue";
            lblScriptaKeyValue.Location = new System.Drawing.Point(691, 49);
            lblScriptaKeyValue.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblScriptaKeyValue.Name = "lblScriptaKeyValue";
            lblScriptaKeyValue.ScriptaDatum = new System.DateTime(0L);
            lblScriptaKeyValue.ScriptaVeld = true;
            lblScriptaKeyValue.Size = new System.Drawing.Size(66, 17);
            lblScriptaKeyValue.TabIndex = 2;
            lblScriptaKeyValue.Text = "Keyvalue";
            tbScriptaKeyValue.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            tbScriptaKeyValue.ScriptaTextDUT = null;
            tbScriptaKeyValue.ScriptaTextENG = null;
            tbScriptaKeyValue.ContextHelpID = "tbScriptaKeyValue";
            tbScriptaKeyValue.ScriptaDbType = null;
            tbScriptaKeyValue.Location = new System.Drawing.Point(824, 41);
            tbScriptaKeyValue.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            tbScriptaKeyValue.Name = "tbScriptaKeyValue";
            tbScriptaKeyValue.ReadOnly = true;
            tbScriptaKeyValue.ScriptaDoubleVeld = false;
            tbScriptaKeyValue.ScriptaHelpNummer = 0;
            tbScriptaKeyValue.ScriptaVeld = true;
            tbScriptaKeyValue.Size = new System.Drawing.Size(132, 22);
            tbScriptaKeyValue.TabIndex = 3;
            tbScriptaKeyValue.TabStop = false;
            tbScriptaKeyValue.TextOld = null;
            tbScriptaGebruiker.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            tbScriptaGebruiker.ScriptaTextDUT = null;
            tbScriptaGebruiker.ScriptaTextENG = null;
            tbScriptaGebruiker.ContextHelpID = "tbScriptaGebruiker";
            tbScriptaGebruiker.ScriptaDbType = null;
            tbScriptaGebruiker.Location = new System.Drawing.Point(824, 73);
            tbScriptaGebruiker.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            tbScriptaGebruiker.Name = "tbScriptaGebruiker";
            tbScriptaGebruiker.ReadOnly = true;
            tbScriptaGebruiker.ScriptaDoubleVeld = false;
            tbScriptaGebruiker.ScriptaHelpNummer = 0;
            tbScriptaGebruiker.ScriptaVeld = true;
            tbScriptaGebruiker.Size = new System.Drawing.Size(132, 22);
            tbScriptaGebruiker.TabIndex = 5;
            tbScriptaGebruiker.TabStop = false;
            tbScriptaGebruiker.TextOld = null;
            lblScriptaGebruiker.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            lblScriptaGebruiker.AutoSize = true;
            lblScriptaGebruiker.ScriptaTextDUT = null;
            lblScriptaGebruiker.ScriptaTextENG = null;
            lblScriptaGebruiker.ContextHelpID = "lblScriptaGebruiker";
            lblScriptaGebruiker.Location = new System.Drawing.Point(691, 81);
            lblScriptaGebruiker.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblScriptaGebruiker.Name = "lblScriptaGebruiker";
            lblScriptaGebruiker.ScriptaDatum = new System.DateTime(0L);
            lblScriptaGebruiker.ScriptaVeld = true;
            lblScriptaGebruiker.Size = new System.Drawing.Size(71, 17);
            lblScriptaGebruiker.TabIndex = 4;
            lblScriptaGebruiker.Text = "Gebruiker";
            tbScriptaComputer.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            tbScriptaComputer.ScriptaTextDUT = null;
            tbScriptaComputer.ScriptaTextENG = null;
            tbScriptaComputer.ContextHelpID = "tbScriptaComputer";
            tbScriptaComputer.ScriptaDbType = null;
            tbScriptaComputer.Location = new System.Drawing.Point(824, 105);
            tbScriptaComputer.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            tbScriptaComputer.Name = "tbScriptaComputer";
            tbScriptaComputer.ReadOnly = true;
            tbScriptaComputer.ScriptaDoubleVeld = false;
            tbScriptaComputer.ScriptaHelpNummer = 0;
            tbScriptaComputer.ScriptaVeld = true;
            tbScriptaComputer.Size = new System.Drawing.Size(132, 22);
            tbScriptaComputer.TabIndex = 7;
            tbScriptaComputer.TabStop = false;
            tbScriptaComputer.TextOld = null;
            lblScriptaComputer.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            lblScriptaComputer.AutoSize = true;
            lblScriptaComputer.ScriptaTextDUT = null;
            lblScriptaComputer.ScriptaTextENG = null;
            lblScriptaComputer.ContextHelpID = "lblScriptaComputer";
            lblScriptaComputer.Location = new System.Drawing.Point(691, 113);
            lblScriptaComputer.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblScriptaComputer.Name = "lblScriptaComputer";
            lblScriptaComputer.ScriptaDatum = new System.DateTime(0L);
            lblScriptaComputer.ScriptaVeld = true;
            lblScriptaComputer.Size = new System.Drawing.Size(69, 17);
            lblScriptaComputer.TabIndex = 6;
            lblScriptaComputer.Text = "Computer";
            tbScriptaDatum.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            tbScriptaDatum.ScriptaTextDUT = null;
            tbScriptaDatum.ScriptaTextENG = null;
            tbScriptaDatum.ContextHelpID = "tbScriptaDatum";
            tbScriptaDatum.ScriptaDbType = null;
            tbScriptaDatum.Location = new System.Drawing.Point(824, 137);
            tbScriptaDatum.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            tbScriptaDatum.Name = "tbScriptaDatum";
            tbScriptaDatum.ReadOnly = true;
            tbScriptaDatum.ScriptaDoubleVeld = false;
            tbScriptaDatum.ScriptaHelpNummer = 0;
            tbScriptaDatum.ScriptaVeld = true;
            tbScriptaDatum.Size = new System.Drawing.Size(132, 22);
            tbScriptaDatum.TabIndex = 9;
            tbScriptaDatum.TabStop = false;
            tbScriptaDatum.TextOld = null;
            lblScriptaDatum.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            lblScriptaDatum.AutoSize = true;
            lblScriptaDatum.ScriptaTextDUT = null;
            lblScriptaDatum.ScriptaTextENG = null;
            lblScriptaDatum.ContextHelpID = "lblScriptaDatum";
            lblScriptaDatum.Location = new System.Drawing.Point(691, 145);
            lblScriptaDatum.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblScriptaDatum.Name = "lblScriptaDatum";
            lblScriptaDatum.ScriptaDatum = new System.DateTime(0L);
            lblScriptaDatum.ScriptaVeld = true;
            lblScriptaDatum.Size = new System.Drawing.Size(49, 17);
            lblScriptaDatum.TabIndex = 8;
            lblScriptaDatum.Text = "Datum";
            tbScriptaLogAantekening.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            tbScriptaLogAantekening.ScriptaTextDUT = null;
            tbScriptaLogAantekening.ScriptaTextENG = null;
            tbScriptaLogAantekening.ContextHelpID = "tbScriptaDatum";
            tbScriptaLogAantekening.ScriptaDbType = null;
            tbScriptaLogAantekening.Location = new System.Drawing.Point(695, 197);
            tbScriptaLogAantekening.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            tbScriptaLogAantekening.Multiline = true;
            tbScriptaLogAantekening.Name = "tbScriptaLogAantekening";
            tbScriptaLogAantekening.ReadOnly = true;
            tbScriptaLogAantekening.ScriptaDoubleVeld = false;
            tbScriptaLogAantekening.ScriptaHelpNummer = 0;
            tbScriptaLogAantekening.ScriptaVeld = true;
            tbScriptaLogAantekening.Size = new System.Drawing.Size(261, 149);
            tbScriptaLogAantekening.TabIndex = 11;
            tbScriptaLogAantekening.TabStop = false;
            tbScriptaLogAantekening.TextOld = null;
            lblScriptaLogAantekening.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            lblScriptaLogAantekening.AutoSize = true;
            lblScriptaLogAantekening.ScriptaTextDUT = null;
            lblScriptaLogAantekening.ScriptaTextENG = null;
            lblScriptaLogAantekening.ContextHelpID = "lblScriptaDatum";
            lblScriptaLogAantekening.Location = new System.Drawing.Point(691, 177);
            lblScriptaLogAantekening.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblScriptaLogAantekening.Name = "lblScriptaLogAantekening";
            lblScriptaLogAantekening.ScriptaDatum = new System.DateTime(0L);
            lblScriptaLogAantekening.ScriptaVeld = true;
            lblScriptaLogAantekening.Size = new System.Drawing.Size(111, 17);
            lblScriptaLogAantekening.TabIndex = 10;
            lblScriptaLogAantekening.Text = "LogAantekening";
            knScriptaVelden.ContextHelpID = "FrmBSScriptaMaint.knScriptaVelden";
            knScriptaVelden.Location = new System.Drawing.Point(824, 9);
            knScriptaVelden.Name = "knScriptaVelden";
            knScriptaVelden.pubBijbehorendeTextBox = null;
            knScriptaVelden.ScriptaVeld = true;
            knScriptaVelden.Size = new System.Drawing.Size(132, 23);
            knScriptaVelden.TabIndex = 12;
            knScriptaVelden.TabStop = false;
            knScriptaVelden.Text = "ScriptaVelden";
            ttScripta.SetToolTip(knScriptaVelden, "Toon/verberg Scripta velden");
            knScriptaVelden.UseVisualStyleBackColor = true;
            knScriptaVelden.Click += new System.EventHandler(knScriptaVelden_Click);
            base.AutoScaleDimensions = new System.Drawing.SizeF(8f, 16f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.ClientSize = new System.Drawing.Size(979, 640);
            base.Controls.Add(knScriptaVelden);
            base.Controls.Add(tbScriptaLogAantekening);
            base.Controls.Add(lblScriptaLogAantekening);
            base.Controls.Add(tbScriptaDatum);
            base.Controls.Add(lblScriptaDatum);
            base.Controls.Add(tbScriptaComputer);
            base.Controls.Add(lblScriptaComputer);
            base.Controls.Add(tbScriptaGebruiker);
            base.Controls.Add(lblScriptaGebruiker);
            base.Controls.Add(tbScriptaKeyValue);
            base.Controls.Add(lblScriptaKeyValue);
            base.Margin = new System.Windows.Forms.Padding(5);
            base.Name = "FrmBSScriptaMaintLogFields";
            Text = "FrmBSScriptaMaintLogFields";
            base.Controls.SetChildIndex(lblScriptaKeyValue, 0);
            base.Controls.SetChildIndex(tbScriptaKeyValue, 0);
            base.Controls.SetChildIndex(knSave, 0);
            base.Controls.SetChildIndex(knSluit, 0);
            base.Controls.SetChildIndex(lblScriptaGebruiker, 0);
            base.Controls.SetChildIndex(tbScriptaGebruiker, 0);
            base.Controls.SetChildIndex(lblScriptaComputer, 0);
            base.Controls.SetChildIndex(tbScriptaComputer, 0);
            base.Controls.SetChildIndex(lblScriptaDatum, 0);
            base.Controls.SetChildIndex(tbScriptaDatum, 0);
            base.Controls.SetChildIndex(lblScriptaLogAantekening, 0);
            base.Controls.SetChildIndex(tbScriptaLogAantekening, 0);
            base.Controls.SetChildIndex(knScriptaVelden, 0);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
