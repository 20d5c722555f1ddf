// Stand-in for Edneeis.Controls.MultiColumnComboBox, outside code that isn't served: a ComboBox whose
// drop-down list draws the values of several columns of each item side by side, with an optional header row.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace Edneeis.Controls
{
    /// <summary>
    /// Items are drawn by the control itself, with variable heights. The value for each column is
    /// read from the item through FilterItemOnProperty, and a DateTime is shown as a short date.
    /// The header row takes the top half of item 0. Adding, removing or clearing columns, changing
    /// ShowColumns, ShowColumnHeader or the data source, and each drop-down all resize the list
    /// through PasMaatAan.
    /// </summary>
    public class MultiColumnComboBox : ComboBox
    {
        public class Column
        {
            public Column(string name, int width) : this(name, name, width)
            {
            }

            public Column(string name, string header, int width)
            {
                Name = name;
                Header = header;
                Width = width;
            }

            public string Name { get; }
            public string Header { get; }
            /// <summary>Width in pixels; a column of width 0 is not shown.</summary>
            public int Width { get; }
        }

        public class ColumnCollection : Collection<Column>
        {
            internal Action Gewijzigd;

            protected override void InsertItem(int index, Column item)
            {
                base.InsertItem(index, item);
                Gewijzigd?.Invoke();
            }

            protected override void RemoveItem(int index)
            {
                base.RemoveItem(index);
                Gewijzigd?.Invoke();
            }

            protected override void ClearItems()
            {
                base.ClearItems();
                Gewijzigd?.Invoke();
            }
        }

        private bool showColumns = true;
        private bool showColumnHeader;

        public MultiColumnComboBox()
        {
            DrawMode = DrawMode.OwnerDrawVariable;
            IntegralHeight = false;
            Columns.Gewijzigd = PasMaatAan;
        }

        public ColumnCollection Columns { get; } = new ColumnCollection();

        public bool ShowColumns
        {
            get { return showColumns; }
            set { showColumns = value; PasMaatAan(); }
        }

        public bool ShowColumnHeader
        {
            get { return showColumnHeader; }
            set
            {
                showColumnHeader = value;
                // The item heights are measured again, as the first item holds the header row.
                DrawMode = DrawMode.OwnerDrawFixed;
                DrawMode = DrawMode.OwnerDrawVariable;
                PasMaatAan();
            }
        }

        private bool KolommenTonen => ShowColumns && Columns.Count > 0;
        private bool KopTonen => ShowColumnHeader && KolommenTonen;
        private int RegelHoogte => Font.Height + 2;

        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            // The header row is drawn above the first item, which is made twice as high for it.
            e.ItemHeight = e.Index == 0 && KopTonen ? 2 * RegelHoogte : RegelHoogte;
            base.OnMeasureItem(e);
        }

        /// <summary>Widens the list to hold all columns and makes it high enough for the header row as well.</summary>
        private void PasMaatAan()
        {
            if (KolommenTonen)
            {
                int breedte = SystemInformation.VerticalScrollBarWidth + 4;
                foreach (Column kolom in Columns)
                    breedte += kolom.Width;
                if (breedte > DropDownWidth)
                    DropDownWidth = breedte;
            }
            int regels = Math.Max(1, Math.Min(Items.Count, MaxDropDownItems)) + (KopTonen ? 1 : 0);
            DropDownHeight = regels * RegelHoogte + 2;
        }

        /// <summary>
        /// -1 clears the choice; a bound list may move back to its first row the first time, so it is set again.
        /// </summary>
        public override int SelectedIndex
        {
            get { return base.SelectedIndex; }
            set
            {
                base.SelectedIndex = value;
                if (value == -1 && base.SelectedIndex != -1)
                {
                    base.SelectedIndex = -1;
                }
            }
        }

        protected override void OnDataSourceChanged(EventArgs e)
        {
            base.OnDataSourceChanged(e);
            PasMaatAan();
        }

        protected override void OnDropDown(EventArgs e)
        {
            PasMaatAan();
            base.OnDropDown(e);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e);
            if (e.Index < 0 || e.Index >= Items.Count)
            {
                e.DrawBackground();
                return;
            }
            Graphics g = e.Graphics;
            object item = Items[e.Index];
            Rectangle rij = e.Bounds;
            bool invoerDeel = (e.State & DrawItemState.ComboBoxEdit) != 0;
            const TextFormatFlags opmaak = TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine;

            if (e.Index == 0 && KopTonen && !invoerDeel)
            {
                Rectangle kop = new Rectangle(rij.X, rij.Y, rij.Width, rij.Height / 2);
                g.FillRectangle(SystemBrushes.Control, kop);
                using (Font vet = new Font(Font, FontStyle.Bold))
                {
                    int kx = kop.X;
                    foreach (Column kolom in Columns)
                    {
                        if (kolom.Width <= 0)
                            continue;
                        TextRenderer.DrawText(g, kolom.Header, vet, new Rectangle(kx, kop.Y, kolom.Width, kop.Height), SystemColors.ControlText, opmaak);
                        kx += kolom.Width;
                    }
                }
                rij = new Rectangle(rij.X, kop.Bottom, rij.Width, rij.Height - kop.Height);
            }

            using (SolidBrush achtergrond = new SolidBrush(e.BackColor))
                g.FillRectangle(achtergrond, rij);

            if (!KolommenTonen || invoerDeel)
            {
                TextRenderer.DrawText(g, GetItemText(item), Font, rij, e.ForeColor, opmaak);
            }
            else
            {
                int x = rij.X;
                foreach (Column kolom in Columns)
                {
                    if (kolom.Width <= 0)
                        continue;
                    TextRenderer.DrawText(g, Waarde(item, kolom.Name), Font, new Rectangle(x, rij.Y, kolom.Width, rij.Height), e.ForeColor, opmaak);
                    x += kolom.Width;
                }
            }
            if ((e.State & DrawItemState.Focus) != 0)
                ControlPaint.DrawFocusRectangle(g, rij);
        }

        private string Waarde(object item, string kolomNaam)
        {
            object waarde = FilterItemOnProperty(item, kolomNaam);
            if (waarde is DateTime datum)
                return datum.ToShortDateString();
            return Convert.ToString(waarde);
        }
    }
}
