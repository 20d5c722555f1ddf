using System;
using System.Data;
using System.Windows.Forms;

namespace ScriptaUtil
{
    /// <summary>
    /// Grid of the select screens; pubSQLDGV is the query its rows come from.
    /// </summary>
    public class ScriptaDataGridView : DataGridView
    {
        public string ContextHelpID { get; set; }
        public string pubSQLDGV { get; set; } = "";

        protected override void OnColumnAdded(DataGridViewColumnEventArgs e)
        {
            base.OnColumnAdded(e);
            VulKolom(e.Column);
        }

        protected override void OnColumnDataPropertyNameChanged(DataGridViewColumnEventArgs e)
        {
            base.OnColumnDataPropertyNameChanged(e);
            VulKolom(e.Column);
        }

        /// <summary>
        /// A column added to, or given its field in, a grid that is already bound shows the values of its field
        /// (Mono's grid fills bound cells only when the rows are made).
        /// </summary>
        private void VulKolom(DataGridViewColumn kolom)
        {
            if (DataSource == null || string.IsNullOrEmpty(kolom.DataPropertyName))
            {
                return;
            }
            foreach (DataGridViewRow rij in Rows)
            {
                DataRowView waarden = rij.DataBoundItem as DataRowView;
                if (waarden != null && waarden.Row.Table.Columns.Contains(kolom.DataPropertyName) && rij.Cells[kolom.Index].Value == null)
                {
                    rij.Cells[kolom.Index].Value = waarden[kolom.DataPropertyName];
                }
            }
        }
    }
}
