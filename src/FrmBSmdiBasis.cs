using System;
using System.Drawing;
using System.Windows.Forms;

namespace BeterSysUtil
{
    /// <summary>
    /// Base of the screens opened inside the main window (patient dossier tabs and the like).
    /// pubKeyValueInt is the key the opener hands over (-1 for none); tbFormuliernaam shows the
    /// screen's name in the bottom-right corner.
    /// </summary>
    public class FrmBSmdiBasis : FrmBeterSys
    {
        public int pubKeyValueInt = -1;

        protected ScriptaUtil.ScriptaTextBox tbFormuliernaam;

        public FrmBSmdiBasis()
        {
            tbFormuliernaam = new ScriptaUtil.ScriptaTextBox();
            SuspendLayout();
            tbFormuliernaam.Name = "tbFormuliernaam";
            tbFormuliernaam.ContextHelpID = "FrmBSmdiBasis.tbFormuliernaam";
            tbFormuliernaam.ReadOnly = true;
            tbFormuliernaam.TabStop = false;
            tbFormuliernaam.BorderStyle = BorderStyle.None;
            tbFormuliernaam.Size = new Size(200, 13);
            tbFormuliernaam.Location = new Point(ClientSize.Width - 206, ClientSize.Height - 17);
            tbFormuliernaam.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            tbFormuliernaam.TextAlign = HorizontalAlignment.Right;
            Controls.Add(tbFormuliernaam);
            ResumeLayout(false);
            PerformLayout();
        }

        protected override void OnLoad(EventArgs e)
        {
            tbFormuliernaam.BackColor = BackColor;
            if (tbFormuliernaam.Text == "")
            {
                tbFormuliernaam.Text = Name;
            }
            base.OnLoad(e);
        }
    }
}
