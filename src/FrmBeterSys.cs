/*
 * A base form whose context help ID is its runtime type's full name, so each subclass gets its own
 * ID unless it overrides the property. It also carries shared public fields for patient, title,
 * interaction and tab name, where -1 or an empty string marks a value not yet set.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BeterSysUtil
{
    public class FrmBeterSys : ScriptaUtil.ScriptaForm, ScriptaUtil.IContextHelp
    {
        /// <summary>
        /// Virtual so that a subclass can supply a different help ID.
        /// </summary>
        public virtual string ContextHelpID { get { return GetType().FullName; } }

        public bool pubCellClickEventExecuted = false;
        public int pubPatientNummer = -1;
        public string pubTitel = "";
        public int pubInteractieNummer = -1;
        public int pubInteractieDocument = -1;
        public string pubScriptaTabbladNaam = "Nog definieren";

        private System.ComponentModel.IContainer components = null;
        public FrmBeterSys()
            : base()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmBeterSys));
            this.SuspendLayout();
            // 
            // FrmBeterSys
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FrmBeterSys";
            this.Text = "FrmBeterSys";
            this.ResumeLayout(false);

        }
    }
}
