/*
 * Windows Forms child window for choosing an insurer group, a date range and the current branch,
 * then starting an export. On load it fills the branch box, builds a multi-column combo box tied
 * to the insurer group text box and clears its selection. The export handler builds a join query
 * whose table names depend on the branch.
 */
#pragma warning disable IDE0005
using System;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using ScriptaUtil;


using static ScriptaUtil.Helper;
using System.ComponentModel;
using System.Net.Mail;
using System.Xml.Serialization;
using System.Web.Services.Description;
using System.Security.Policy;

using System.Web;
#pragma warning restore IDE0005
#pragma warning disable IDE1006
#pragma warning disable IDE0018
#pragma warning disable CS0105
#pragma warning disable IDE0063
#pragma warning disable IDE0290
#pragma warning disable 0162
#pragma warning disable CS0168
#pragma warning disable 0219

namespace BeterSysUtil {
    public class FrmBSZorgProductie : FrmBSmdiBasis
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private ScriptaUtil.ScriptaTextBox tbZKVContractGroep;
        private System.Windows.Forms.ListBox lbContractGroep;
        private ScriptaUtil.ScriptaButton knAdd;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label label2;
        private ScriptaUtil.ScriptaTextBox tbDatumVanaf;
        private System.Windows.Forms.Label label3;
        private ScriptaUtil.ScriptaTextBox tbDatumtot;
        private ScriptaUtil.ScriptaButton knExport;
        private ScriptaUtil.ScriptaButton knSluiten2;
        private ScriptaUtil.ScriptaTextBox tbVestiging;
        private ScriptaUtil.ScriptaTextBox textBox1;

        public FrmBSZorgProductie()
        {
            InitializeComponent();
        }

        private void knSluiten2_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// mcbZKVGroep is looked up by name after mcbZKVGroepCreate runs. If no control has that
        /// name, the indexer returns null and setting SelectedIndex throws. An index of -1 leaves
        /// nothing selected.
        /// </summary>
        private void FrmBSZorgProductie_Load(object sender, EventArgs e)
        {
            tbVestiging.Text = Program.Vestiging.ToString();
            McbClass.mcbZKVGroepCreate(this, tbZKVContractGroep, toolTip1, -1, "mcbZKVGroep");
            mcbZKVGroep = (Edneeis.Controls.MultiColumnComboBox)Controls["mcbZKVGroep"];
            mcbZKVGroep.SelectedIndex = -1;
        }

        /// <summary>
        /// The new combo box made here is replaced by the control found in the Load handler.
        /// </summary>
        private Edneeis.Controls.MultiColumnComboBox mcbZKVGroep = new Edneeis.Controls.MultiColumnComboBox();
        private void knExport_Click(object sender, EventArgs e)
        {
            // The table names are built from the branch string, so with "01" the first table
            // becomes BS01ZorgSubTrajectenOHW. The OHW and Sub tables are joined on the
            // subtrajectory number.
            string query = "Select OHW.*, Sub.ZorgSubTrajectZorgProductCode, Sub.ZorgSubTrajectDiagnoseCode, ZKVRoepnaam  from BS" + ScriptaUtil.Program.VestigingString + "ZorgSubTrajectenOHW as OHW " +
                " inner join BS" + ScriptaUtil.Program.VestigingString + "ZorgSubTrajecten as Sub " +
                " on OHW.ZorgSubTrajectNummer = Sub.ZorgsubTrajectNummer  ";
        }

        /// <summary>
        /// components holds the tooltip, so disposing it releases the tooltip as well.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.tbZKVContractGroep = new ScriptaUtil.ScriptaTextBox();
            this.lbContractGroep = new System.Windows.Forms.ListBox();
            this.knAdd = new ScriptaUtil.ScriptaButton();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.label2 = new System.Windows.Forms.Label();
            this.tbDatumVanaf = new ScriptaUtil.ScriptaTextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbDatumtot = new ScriptaUtil.ScriptaTextBox();
            this.knExport = new ScriptaUtil.ScriptaButton();
            this.knSluiten2 = new ScriptaUtil.ScriptaButton();
            this.tbVestiging = new ScriptaUtil.ScriptaTextBox();
            this.textBox1 = new ScriptaUtil.ScriptaTextBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(33, 54);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(137, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Zorgverzekeraargroep";
            // 
            // tbZKVContractGroep
            // 
            this.tbZKVContractGroep.Location = new System.Drawing.Point(214, 51);
            this.tbZKVContractGroep.Name = "tbZKVContractGroep";
            this.tbZKVContractGroep.Size = new System.Drawing.Size(186, 21);
            this.tbZKVContractGroep.TabIndex = 2;
            // 
            // lbContractGroep
            // 
            this.lbContractGroep.FormattingEnabled = true;
            this.lbContractGroep.Location = new System.Drawing.Point(480, 48);
            this.lbContractGroep.Name = "lbContractGroep";
            this.lbContractGroep.Size = new System.Drawing.Size(231, 95);
            this.lbContractGroep.TabIndex = 3;
            // 
            // knAdd
            // 
            this.knAdd.Location = new System.Drawing.Point(411, 51);
            this.knAdd.Name = "knAdd";
            this.knAdd.Size = new System.Drawing.Size(63, 23);
            this.knAdd.TabIndex = 4;
            this.knAdd.Text = "Add";
            this.toolTip1.SetToolTip(this.knAdd, "Voeg gekozen ZKV Groep toe aan de lijst");
            this.knAdd.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(33, 125);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(81, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Datum vanaf";
            // 
            // tbDatumVanaf
            // 
            this.tbDatumVanaf.Location = new System.Drawing.Point(214, 122);
            this.tbDatumVanaf.Name = "tbDatumVanaf";
            this.tbDatumVanaf.Size = new System.Drawing.Size(186, 21);
            this.tbDatumVanaf.TabIndex = 6;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(33, 152);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(64, 13);
            this.label3.TabIndex = 7;
            this.label3.Text = "Datum tot";
            // 
            // tbDatumtot
            // 
            this.tbDatumtot.Location = new System.Drawing.Point(214, 149);
            this.tbDatumtot.Name = "tbDatumtot";
            this.tbDatumtot.Size = new System.Drawing.Size(186, 21);
            this.tbDatumtot.TabIndex = 8;
            // 
            // knExport
            // 
            this.knExport.Location = new System.Drawing.Point(36, 221);
            this.knExport.Name = "knExport";
            this.knExport.Size = new System.Drawing.Size(75, 23);
            this.knExport.TabIndex = 9;
            this.knExport.Text = "Export";
            this.knExport.UseVisualStyleBackColor = true;
            this.knExport.Click += new System.EventHandler(this.knExport_Click);
            // 
            // knSluiten2
            // 
            this.knSluiten2.Location = new System.Drawing.Point(214, 221);
            this.knSluiten2.Name = "knSluiten2";
            this.knSluiten2.Size = new System.Drawing.Size(75, 23);
            this.knSluiten2.TabIndex = 10;
            this.knSluiten2.Text = "Sluiten";
            this.knSluiten2.UseVisualStyleBackColor = true;
            this.knSluiten2.Click += new System.EventHandler(this.knSluiten2_Click);
            // 
            // tbVestiging
            // 
            this.tbVestiging.Enabled = false;
            this.tbVestiging.Location = new System.Drawing.Point(216, 24);
            this.tbVestiging.Name = "tbVestiging";
            this.tbVestiging.Size = new System.Drawing.Size(41, 21);
            this.tbVestiging.TabIndex = 11;
            // 
            // textBox1
            // 
            this.textBox1.Enabled = false;
            this.textBox1.Location = new System.Drawing.Point(263, 24);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(448, 21);
            this.textBox1.TabIndex = 12;
            // 
            // FrmBSZorgProductie
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(750, 373);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.tbVestiging);
            this.Controls.Add(this.knSluiten2);
            this.Controls.Add(this.knExport);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tbDatumtot);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tbDatumVanaf);
            this.Controls.Add(this.knAdd);
            this.Controls.Add(this.lbContractGroep);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbZKVContractGroep);
            this.Name = "FrmBSZorgProductie";
            this.Text = "FrmBSZorgProductie";
            this.Load += new System.EventHandler(this.FrmBSZorgProductie_Load);
            this.Controls.SetChildIndex(this.tbZKVContractGroep, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.lbContractGroep, 0);
            this.Controls.SetChildIndex(this.knAdd, 0);
            this.Controls.SetChildIndex(this.tbDatumVanaf, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.tbDatumtot, 0);
            this.Controls.SetChildIndex(this.label3, 0);
            this.Controls.SetChildIndex(this.knExport, 0);
            this.Controls.SetChildIndex(this.knSluiten2, 0);
            this.Controls.SetChildIndex(this.tbVestiging, 0);
            this.Controls.SetChildIndex(this.textBox1, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
