/*
 * Shows the report held in rptBSBasis when Test is clicked; the report definition comes from the
 * form's resources.
 */
using System;
using System.Windows.Forms;
using ScriptaUtil;

namespace BeterSysUtil
{
    public partial class FrmBSFastReportBasis : FrmBSScriptaMaint
    {
        public FrmBSFastReportBasis()
        {
            InitializeComponent();
        }

        private void knTestReport_Click(object sender, EventArgs e)
        {
            rptBSBasis.Show();
        }
    }
}
