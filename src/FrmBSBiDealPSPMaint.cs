/*
 * Edits one payment service provider row: the caller sets pubPSPNummer before Show, and Load fills
 * the form through Formulieren.LaadStamgegevens only for a positive number.
 */
using BeterSysDataLayer;
using ZendatixUtil;
using System;
using System.Windows.Forms;

namespace BeterSysUtil
{
    public partial class FrmBSBiDealPSPMaint : FrmBSZendatixMaint
    {
        /// <summary>
        /// A value of -1 (or zero) leaves the form empty, as Nieuw in the select form relies on.
        /// </summary>
        public int pubPSPNummer = -1;
        public FrmBSBiDealPSPMaint() : base()
        {
            InitializeComponent();
            pubSelectform = "FrmBSBiDealPSPSelect";
        }
        private async void FrmBSBiDealPSPMaint_Load(object sender, EventArgs e)
        {
            if (pubPSPNummer > 0)
            {
               await Formulieren.LaadStamgegevens(this, this.pubPSPNummer, -1, this.Name);
            }
        }
    }
}
