using System.Data;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using Edneeis.Controls;

namespace ZendatixUtil
{
    /// <summary>
    /// Makes a multi-column drop-down on a form in the place of an example text box.
    /// </summary>
    public static class McbUitbreiding
    {
        /// <summary>
        /// Puts a MultiColumnComboBox named NaamMcb directly on the form, where Voorbeeld stands (Voorbeeld is hidden),
        /// with the columns of Kolommen (per row: column name, header, width; width 0 hides the column) and the rows of dt.
        /// A drop-down of that name already on the form is filled again.
        /// </summary>
        public static void MaakMcb(this Form Formulier, TextBox Voorbeeld, DataTable dt, string NaamMcb, string[,] Kolommen, string ValueMember, string DisplayMember, ToolTip HelpTekst)
        {
            MultiColumnComboBox mcb = Formulier.Controls[NaamMcb] as MultiColumnComboBox;
            if (mcb == null)
            {
                mcb = new MultiColumnComboBox { Name = NaamMcb };
                Formulier.Controls.Add(mcb);
            }
            Point plaats = Voorbeeld.Location;
            for (Control ouder = Voorbeeld.Parent; ouder != null && ouder != Formulier; ouder = ouder.Parent)
            {
                plaats.Offset(ouder.Location);
            }
            mcb.Location = plaats;
            mcb.Width = Voorbeeld.Width;
            mcb.TabIndex = Voorbeeld.TabIndex;
            mcb.Anchor = Voorbeeld.Anchor;
            Voorbeeld.Visible = false;
            mcb.BringToFront();

            mcb.Columns.Clear();
            for (int i = 0; i <= Kolommen.GetUpperBound(0); i++)
            {
                mcb.Columns.Add(new MultiColumnComboBox.Column(Kolommen[i, 0], Kolommen[i, 1], int.Parse(Kolommen[i, 2])));
            }
            mcb.ValueMember = ValueMember;
            mcb.DisplayMember = DisplayMember;
            mcb.DataSource = dt;
            mcb.SelectedIndex = -1;
            if (HelpTekst != null)
            {
                HelpTekst.SetToolTip(mcb, HelpTekst.GetToolTip(Voorbeeld));
            }
        }

        /// <summary>
        /// As MaakMcb; true when the drop-down has rows to choose from.
        /// </summary>
        public static Task<bool> MaakMcbAsync(this Form Formulier, TextBox Voorbeeld, DataTable dt, string NaamMcb, string[,] Kolommen, string ValueMember, string DisplayMember, ToolTip HelpTekst)
        {
            MaakMcb(Formulier, Voorbeeld, dt, NaamMcb, Kolommen, ValueMember, DisplayMember, HelpTekst);
            return Task.FromResult(dt != null && dt.Rows.Count > 0);
        }
    }
}
