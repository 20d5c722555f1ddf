using System.Windows.Forms;
using BeterSysUtil;

namespace BeterSys
{
    /// <summary>
    /// The container window of the program: the library's screens open on tabs of tabControl1.
    /// </summary>
    public class FrmBSContainer : Form
    {
        private TabControl tabControl1;

        public FrmBSContainer()
        {
            tabControl1 = new TabControl { Name = "tabControl1", Dock = DockStyle.Fill };
            Controls.Add(tabControl1);
            Name = "FrmBSContainer";
            ClientSize = new System.Drawing.Size(1100, 700);
            Text = Formulieren.BeterSysDisplayText("Ontwikkel");
        }
    }
}
