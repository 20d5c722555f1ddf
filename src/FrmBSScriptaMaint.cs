/*
 * Maintenance form with a save and a close button. When shown, it styles its fields, runs a
 * version check and loads its record through Formulieren. The save button picks the sync or async
 * save by pubSaveAsync and closes only when the save returns true and pubCloseAfterSave is set. On
 * closing, a non-modal form shows the control named by pubSelectform on the selected tab of the
 * open FrmBSContainer form. While the form is inactive, its enabled top-level controls are
 * disabled, and they are re-enabled on activation.
 */
using ScriptaUtil;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BeterSysUtil
{
    public class FrmBSScriptaMaint : ScriptaForm
    {
        /// <summary>
        /// Holds only the controls that Deactivate itself disabled, so controls that were already
        /// disabled stay disabled after the next activation.
        /// </summary>
        private readonly List<Control> _controlsToReEnable = new List<Control>();

        public bool pubSaveAsync;

        /// <summary>
        /// Name of a control on the container's selected tab to show after closing; "none" in any
        /// letter case skips that, and an empty value draws a warning in FormClosing.
        /// </summary>
        public string pubSelectform = "";

        public bool pubCloseAfterSave = true;

        private IContainer components;

        protected ScriptaButton knSave;

        protected ScriptaButton knSluit;

        /// <summary>
        /// Passed to the non-async save and to LaadStamgegevens; the async save does not use it.
        /// </summary>
        public int Vestiging = -1;

        /// <summary>
        /// Laad loads only when this is above zero, so the default of -1 loads nothing.
        /// </summary>
        public int pubSleutelWaarde = -1;

        public FrmBSScriptaMaint()
        {
            InitializeComponent();
            base.Activated += new EventHandler(FrmBSScriptaMaint_Activated);
            base.Deactivate += new EventHandler(FrmBSScriptaMaint_Deactivate);
        }

        private void FrmBSScriptaMaint_Deactivate(object sender, EventArgs e)
        {
            _controlsToReEnable.Clear();
            // Only direct children of the form are walked; controls nested inside panels or tabs
            // keep their state.
            foreach (object control in base.Controls)
            {
                Control controlEnabled = control as Control;
                if (controlEnabled != null && controlEnabled.Enabled)
                {
                    controlEnabled.Enabled = false;
                    _controlsToReEnable.Add(controlEnabled);
                }
            }
        }

        private void FrmBSScriptaMaint_Activated(object sender, EventArgs e)
        {
            // The list is not cleared here; the next Deactivate clears and rebuilds it.
            foreach (Control controlEnabled in _controlsToReEnable)
            {
                controlEnabled.Enabled = true;
            }
        }

        protected void knSluit_Click(object sender, EventArgs e)
        {
            CloseForm();
        }

        protected virtual void CloseForm()
        {
            TabControl tabControlContainer;

            // Close raises FormClosing first, which already tries to show the select form; the
            // lookup below repeats that for non-modal forms.
            Close();
            if (pubSelectform != "" && pubSelectform.ToLower() != "none" && !base.Modal)
            {
                try
                {
                    // Any failure here, such as no open FrmBSContainer, ends the method without a
                    // message.
                    tabControlContainer = (TabControl)Application.OpenForms["FrmBSContainer"].Controls["Tabcontrol1"];
                }
                catch
                {
                    return;
                }

                try
                {
                    tabControlContainer.SelectedTab.Controls[pubSelectform].Show();
                }
                catch
                {
                    // The failure is reported only when ScriptaMedewerker is set; other users see
                    // nothing.
                    if (ScriptaUtil.Program.ScriptaMedewerker)
                    {
                        ScriptaMessageBoxNew.Show("pubSelectform " + pubSelectform + " niet kunnen tonen, mogelijk verkeerd geschreven, of de Name property in het select formulier is niet gezet", "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
                    }
                }
            }
        }

        protected async void knSave_Click(object sender, EventArgs e)
        {
            if (pubSaveAsync)
            {
                await SaveAndCloseAsync();
            }
            else
            {
                SaveAndClose();
            }
        }

        protected virtual async void SaveAndClose()
        {
            if (await Formulieren.SaveStamgegevens(this, Vestiging) && pubCloseAfterSave)
            {
                CloseForm();
            }
        }

        protected async virtual Task Bewaar()
        {
            await SaveAndCloseAsync();
        }

        protected virtual async Task SaveAndCloseAsync()
        {
            if (await Formulieren.SaveStamgegevens2014Async(this, "") && pubCloseAfterSave)
            {
                CloseForm();
            }
        }

        private async void FrmBSScriptaMaint_Shown(object sender, EventArgs e)
        {
            if (!base.DesignMode)
            {
                ScriptaUtil.Formulieren.ScriptaVelden(this, ScriptaUtil.Program.ScriptaColor);
                // The warning does not stop the form: Laad below runs whether or not the check
                // passes.
                if (!await Formulieren.MinimaleVersie())
                {
                    ScriptaMessageBoxNew.Show("Deze versie van BeterSys niet meer gebruiken AUB, sluit BeterSys en haal een nieuwe versie binnen", "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
                }
            }
            Laad();
        }

        protected virtual async void Laad()
        {
            if (pubSleutelWaarde > 0)
            {
                await Formulieren.LaadStamgegevens(this, pubSleutelWaarde, Vestiging, base.Name);
            }
        }

        private void FrmBSScriptaMaint_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!base.Modal)
            {
                // A missing select form is only reported, and the close goes on because e.Cancel
                // is never set.
                if (pubSelectform == "" || pubSelectform == null)
                {
                    ScriptaMessageBoxNew.Show("Selectform op " + base.Name + " is niet gedefinieerd, waarschuw Voorbeeldbedrijf", "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
                    return;
                }
                if (!(pubSelectform.ToLower() == "none"))
                {
                    try
                    {
                        // Every exception from this lookup is swallowed, so a missing container or
                        // control lets the close continue silently.
                        TabControl tabcontrolprev = (TabControl)Application.OpenForms["FrmBSContainer"].Controls["tabControl1"];
                        tabcontrolprev.SelectedTab.Controls[pubSelectform].Visible = true;
                        tabcontrolprev.SelectedTab.Controls[pubSelectform].Show();
                    }
                    catch
                    {
                    }
                }
            }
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
        /// Lays out the two buttons and also creates ttScripta, which derived forms use for their
        /// tooltips.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmBSScriptaMaint));
            knSave = new ScriptaUtil.ScriptaButton();
            knSluit = new ScriptaUtil.ScriptaButton();
            ttScripta = new ScriptaUtil.ScriptaToolTip();
            SuspendLayout();
            knSave.ContextHelpID = "FrmBSScriptaMaint.knSave";
            knSave.Location = new System.Drawing.Point(17, 46);
            knSave.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            knSave.Name = "knSave";
            knSave.pubBijbehorendeTextBox = null;
            knSave.ScriptaVeld = false;
            knSave.Size = new System.Drawing.Size(100, 28);
            knSave.TabIndex = 0;
            knSave.Text = "Be&waar";
            knSave.UseVisualStyleBackColor = true;
            knSave.Click += new System.EventHandler(knSave_Click);
            knSluit.ContextHelpID = "FrmBSScriptaMaint.knSluit";
            knSluit.Location = new System.Drawing.Point(125, 46);
            knSluit.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            knSluit.Name = "knSluit";
            knSluit.pubBijbehorendeTextBox = null;
            knSluit.ScriptaVeld = false;
            knSluit.Size = new System.Drawing.Size(100, 28);
            knSluit.TabIndex = 1;
            knSluit.Text = "Sluit";
            knSluit.UseVisualStyleBackColor = true;
            knSluit.Click += new System.EventHandler(knSluit_Click);
            base.AutoScaleDimensions = new System.Drawing.SizeF(8f, 16f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(379, 322);
            Controls.Add(knSluit);
            Controls.Add(knSave);
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            base.Name = "FrmBSScriptaMaint";
            Text = "FrmBSScriptaMaint";
            base.FormClosing += new System.Windows.Forms.FormClosingEventHandler(FrmBSScriptaMaint_FormClosing);
            base.Shown += new System.EventHandler(FrmBSScriptaMaint_Shown);
            ResumeLayout(false);
        }
    }
}
