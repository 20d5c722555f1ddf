/*
 * Helper routines for WinForms screens on MySQL: setting up DataGridView columns, small text
 * checks and conversions, logging error messages and saving rows. Most of the code loads and saves
 * master-data screens driven by rows of BSccFormulierVelden, which link controls to table columns.
 * FormulierVelden resolves those rows to controls. LaadFormulier then reads one row per table by
 * key and fills the controls through ZetWaarde, and BewaarFormulier reads them back through
 * LeesWaarde and hands them to BewaarRegel, which chooses UPDATE or INSERT. Keys used by a load
 * are remembered per Form, so a later save can find its row when the screen has no key control.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using MySqlConnector;

namespace ScriptaUtil
{
    /// <summary>
    /// Algemene hulpfuncties voor schermen: kolommen in een DataGridView, teksten, het laden en bewaren
    /// van een stamgegevensscherm (gestuurd door BSccFormulierVelden) en het vastleggen van foutmeldingen.
    /// </summary>
    public static class Formulieren
    {
        #region "DataGridView"

        /// <summary>
        /// Voegt een tekstkolom toe (of past de bestaande kolom met die naam aan).
        /// Breedte is het vulgewicht van de kolom; 0 of minder verbergt de kolom.
        /// Decimalen: 0 = zoals het is, 2 = bedrag met 2 decimalen, -1 = datum.
        /// </summary>
        public static void AddTekstKolom(DataGridView dgv, string KolomNaam, string Header, string DataEigenschap, int Breedte, int Decimalen,
            string ToolTip = "", string Uitlijning = "L", bool Bewerkbaar = false, bool Zichtbaar = true, bool Vet = false, bool Bevroren = false, string Formaat = "")
        {
            // An existing column of the same name is reused, so calling again for one grid updates
            // that column instead of adding a second one.
            DataGridViewColumn kolom = dgv.Columns.Contains(KolomNaam) ? dgv.Columns[KolomNaam] : null;
            if (kolom == null)
            {
                kolom = new DataGridViewTextBoxColumn();
                kolom.Name = KolomNaam;
                dgv.Columns.Add(kolom);
            }
            kolom.HeaderText = Header;
            kolom.DataPropertyName = DataEigenschap;
            kolom.ToolTipText = ToolTip ?? "";
            kolom.ReadOnly = !Bewerkbaar;
            kolom.Frozen = Bevroren;
            // A width of 0 or less hides the column even when Zichtbaar is true.
            ZetBreedte(kolom, Breedte, Zichtbaar);
            // Formaat wins over Decimalen; Decimalen 0 leaves any earlier format in place, and
            // Decimalen 2 gives "N2", grouped digits with two decimals in the current culture.
            if (!string.IsNullOrEmpty(Formaat))
            {
                kolom.DefaultCellStyle.Format = Formaat;
            }
            else if (Decimalen == -1)
            {
                kolom.DefaultCellStyle.Format = "dd-MM-yyyy";
            }
            else if (Decimalen > 0)
            {
                kolom.DefaultCellStyle.Format = "N" + Decimalen.ToString();
            }
            // Only "R" in either case aligns right; anything else, null included, aligns left.
            kolom.DefaultCellStyle.Alignment = (Uitlijning ?? "L").ToUpper() == "R" ? DataGridViewContentAlignment.MiddleRight : DataGridViewContentAlignment.MiddleLeft;
            if (Vet)
            {
                kolom.DefaultCellStyle.Font = new Font(dgv.Font, FontStyle.Bold);
            }
        }

        /// <summary>
        /// Voegt een kolom met vinkjes toe (of past de bestaande kolom met die naam aan).
        /// </summary>
        public static void AddCheckBoxKolom(DataGridView dgv, string KolomNaam, string Header, string DataEigenschap, int Breedte, string ToolTip, bool Bewerkbaar = false)
        {
            DataGridViewColumn kolom = dgv.Columns.Contains(KolomNaam) ? dgv.Columns[KolomNaam] : null;
            // A column of another type cannot become a check-box column, so it is removed and a
            // new one is added at the end of the grid.
            if (kolom == null || !(kolom is DataGridViewCheckBoxColumn))
            {
                if (kolom != null)
                {
                    dgv.Columns.Remove(kolom);
                }
                kolom = new DataGridViewCheckBoxColumn();
                kolom.Name = KolomNaam;
                dgv.Columns.Add(kolom);
            }
            kolom.HeaderText = Header;
            kolom.DataPropertyName = DataEigenschap;
            kolom.ToolTipText = ToolTip ?? "";
            kolom.ReadOnly = !Bewerkbaar;
            ZetBreedte(kolom, Breedte, true);
        }

        /// <summary>
        /// Voegt een knoppenkolom toe; de knop toont de kop als tekst.
        /// </summary>
        public static void AddButtonKolom(DataGridView dgv, string KolomNaam, string Header, int Breedte, string ToolTip)
        {
            DataGridViewButtonColumn kolom = new DataGridViewButtonColumn();
            kolom.Name = KolomNaam;
            kolom.HeaderText = Header;
            kolom.Text = Header;
            // Makes every cell show the column's Text (the header) rather than a cell value.
            kolom.UseColumnTextForButtonValue = true;
            kolom.ToolTipText = ToolTip ?? "";
            dgv.Columns.Add(kolom);
            ZetBreedte(kolom, Breedte, true);
        }

        private static void ZetBreedte(DataGridViewColumn kolom, int Breedte, bool Zichtbaar)
        {
            // Every column fills the grid by weight: weights 100 and 50 share the width 2 to 1.
            // The weight is only set when positive, so a hidden column keeps its old weight.
            kolom.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            if (Breedte > 0)
            {
                kolom.FillWeight = Breedte;
            }
            kolom.Visible = Zichtbaar && Breedte > 0;
        }

        /// <summary>
        /// Markeert een regel met een kleur, of zet de kleur terug.
        /// </summary>
        public static void DGVMarkeerRegel(DataGridView dgv, int RegelNummer, bool Markeer = true)
        {
            // A row number outside the grid is ignored without error.
            if (RegelNummer < 0 || RegelNummer >= dgv.Rows.Count)
            {
                return;
            }
            // Color.Empty makes the row fall back to the grid's normal and alternating colours.
            dgv.Rows[RegelNummer].DefaultCellStyle.BackColor = Markeer ? Color.LightSteelBlue : Color.Empty;
        }

        /// <summary>
        /// De algemene kleuren van een overzicht: om en om een lichte regel.
        /// </summary>
        public static void VulKleurtjesAlgemeen(DataGridView dgv)
        {
            dgv.AlternatingRowsDefaultCellStyle.BackColor = Color.WhiteSmoke;
        }

        /// <summary>
        /// Geeft alle velden van het scherm die als ScriptaVeld gemerkt zijn de Scripta-kleur.
        /// </summary>
        public static void ScriptaVelden(Control Scherm, Color Kleur)
        {
            foreach (Control c in AlleControls(Scherm))
            {
                // Any control type with a public bool property ScriptaVeld qualifies; types
                // without it are skipped.
                PropertyInfo pi = c.GetType().GetProperty("ScriptaVeld", typeof(bool));
                if (pi != null && (bool)pi.GetValue(c, null))
                {
                    c.BackColor = Kleur;
                }
            }
        }

        #endregion

        #region "Teksten"

        /// <summary>
        /// Maakt een tekst veilig voor een MySQL-tekst tussen enkele of dubbele quotes.
        /// </summary>
        public static string EscapeQuotes(string Tekst)
        {
            if (Tekst == null)
            {
                return "";
            }
            // Backslashes are doubled first; otherwise the backslashes added before quotes would
            // be doubled too. O'Brien becomes O\'Brien.
            return Tekst.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\"", "\\\"");
        }

        /// <summary>
        /// Haalt spaties weg, en ook de opgegeven tekens (null: alleen spaties).
        /// </summary>
        public static string StripSpaces(string Tekst, char[] Tekens)
        {
            if (Tekst == null)
            {
                return "";
            }
            StringBuilder sb = new StringBuilder();
            foreach (char c in Tekst)
            {
                // With Tekens null only the space character goes; tabs and other whitespace stay.
                if (c == ' ' || (Tekens != null && Tekens.Contains(c)))
                {
                    continue;
                }
                sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// De bestandsnaam van een scan zonder map ervoor, zoals hij op de server staat.
        /// </summary>
        public static string GeschoondeScanNaam(string ScanNaam)
        {
            if (ScanNaam == null)
            {
                return "";
            }
            string naam = ScanNaam.Trim();
            // With no separator LastIndexOf gives -1 and the whole trimmed name is kept;
            // "C:\scans\a.pdf" gives "a.pdf".
            int positie = Math.Max(naam.LastIndexOf('\\'), naam.LastIndexOf('/'));
            return naam.Substring(positie + 1);
        }

        /// <summary>
        /// Vervangt letters met accenten door de gewone letter en andere bijzondere tekens (ook quotes en
        /// backslash) door een gewoon teken, teken voor teken, zodat de lengte gelijk blijft.
        /// </summary>
        public static string VervangSpecialeTekens(string Tekst)
        {
            // Each replacement swaps one character for one, so the length of the text stays the
            // same.
            return Computer.VervangBijzondereLetters(Tekst ?? "").Replace('"', '\'').Replace('\\', '/');
        }

        /// <summary>
        /// De elfproef voor een BSN: 9 cijfers (8 mag, dan telt een 0 ervoor),
        /// 9*c1 + 8*c2 + ... + 2*c8 - c9 is deelbaar door 11 en niet 0.
        /// </summary>
        public static bool TestBSN(string BSN)
        {
            string bsn = (BSN ?? "").Trim();
            if (bsn.Length == 8)
            {
                // Eight digits get a leading 0, so "12345678" is checked as "012345678".
                bsn = "0" + bsn;
            }
            if (bsn.Length != 9 || !bsn.All(char.IsDigit))
            {
                return false;
            }
            int som = 0;
            for (int i = 0; i < 8; i++)
            {
                som += (bsn[i] - '0') * (9 - i);
            }
            som -= bsn[8] - '0';
            // Example: 111222333 gives 9+8+7+12+10+8+9+6 = 69, minus 3 is 66, which divides by 11,
            // so it is valid. The check against 0 rejects "000000000".
            return som != 0 && som % 11 == 0;
        }

        /// <summary>
        /// Laadt een PDF-bestand in het Acrobat-component.
        /// </summary>
        public static void LoadPDFFile(AxAcroPDFLib.AxAcroPDF pdfBox, string Bestand)
        {
            if (!pdfBox.LoadFile(Bestand))
            {
                // A failed load becomes an exception, so callers must catch it.
                throw new FileNotFoundException("PDF-bestand niet kunnen laden", Bestand);
            }
        }

        #endregion

        #region "Foutmeldingen"

        /// <summary>
        /// Legt een foutmelding vast in BS{vv}Foutmeldingen.
        /// </summary>
        public static Task ScriptaFoutmelding(string Melding, string Plaats, string Extra)
        {
            // Both methods do their work at once and return an already completed task.
            return ScriptaFoutmeldingAsync(Melding, Plaats, Extra);
        }

        public static Task ScriptaFoutmeldingAsync(string Melding, string Plaats, string Extra)
        {
            try
            {
                string tekst = Melding ?? "";
                if (!string.IsNullOrEmpty(Extra))
                {
                    tekst += "\r\n" + Extra;
                }
                // The message, with Extra on a new line, is wrapped in a new Exception and passed
                // on with an empty first argument.
                ScriptaUtils.BewaarFoutmelding("", new Exception(tekst), Plaats);
            }
            catch (Exception ex)
            {
                // A failure to log goes only to Trace, so logging never throws to the caller.
                System.Diagnostics.Trace.WriteLine("Foutmelding niet vastgelegd: " + ex.Message + " (" + Melding + ")");
            }
            return Task.CompletedTask;
        }

        #endregion

        #region "Bewaren"

        /// <summary>
        /// Voegt een regel toe, of werkt hem bij als er al een regel met deze sleutel is.
        /// Sleutel: SleutelString als die gevuld is, anders SleutelInt. Waarden mogen als SQL-tekst
        /// tussen quotes staan; "null" wordt NULL.
        /// </summary>
        public static Task<bool> BewaarGegevens(string TabelNaam, string SleutelVeldNaam, int SleutelInt, string SleutelString, string[] TabelVelden, string[] TabelWaarden, bool AlleenToevoegen)
        {
            return BewaarGegevensAsync(TabelNaam, SleutelVeldNaam, SleutelInt, SleutelString, TabelVelden, TabelWaarden, AlleenToevoegen);
        }

        public static async Task<bool> BewaarGegevensAsync(string TabelNaam, string SleutelVeldNaam, int SleutelInt, string SleutelString, string[] TabelVelden, string[] TabelWaarden, bool AlleenToevoegen)
        {
            // SleutelString is used when filled, otherwise SleutelInt. An int key of 0 still
            // counts as a key in BewaarRegel, because only null, DBNull or an empty string means
            // no key.
            object sleutel = string.IsNullOrEmpty(SleutelString) ? (object)SleutelInt : SleutelString;
            try
            {
                // The values go through NaarKolomType there, so SQL-style texts such as 'abc' or
                // null are converted.
                BewaarRegel("", TabelNaam, SleutelVeldNaam, sleutel, TabelVelden, TabelWaarden.Cast<object>().ToArray(), AlleenToevoegen);
                return true;
            }
            catch (Exception ex)
            {
                // Errors are logged with table and key, and the caller only gets false.
                await ScriptaFoutmeldingAsync(ex.Message, "ScriptaUtil.Formulieren.BewaarGegevens", TabelNaam + " " + SleutelVeldNaam + " = " + sleutel.ToString());
                return false;
            }
        }

        /// <summary>
        /// Bewaart de regels van een tabel (de gegevens van een DataGridView): elke regel wordt
        /// toegevoegd of bijgewerkt op zijn sleutel, verwijderde regels worden verwijderd.
        /// </summary>
        public static async Task<bool> BewaarDataGridView(string ConnectString, string TabelNaam, string SleutelVeldNaam, DataTable dt, string[] Velden, bool AlleenToevoegen)
        {
            try
            {
                foreach (DataRow dr in dt.Rows)
                {
                    if (dr.RowState == DataRowState.Deleted)
                    {
                        // The current values of a deleted row cannot be read, so its key comes
                        // from the Original version.
                        object oud = dr[SleutelVeldNaam, DataRowVersion.Original];
                        ScriptaMySql.VoerUitMetParameters(ConnectString, "DELETE FROM " + Naam(TabelNaam) + " WHERE " + Naam(SleutelVeldNaam) + " = @sleutel",
                            new MySqlParameter("@sleutel", oud));
                        continue;
                    }
                    // Without a key column the key is DBNull and every row is inserted. Unchanged
                    // rows are written again too.
                    object sleutel = dt.Columns.Contains(SleutelVeldNaam) ? dr[SleutelVeldNaam] : DBNull.Value;
                    // Every name in Velden must be a column of dt; otherwise the save stops and
                    // reports false.
                    object[] waarden = Velden.Select(v => dr[v]).ToArray();
                    BewaarRegel(ConnectString, TabelNaam, SleutelVeldNaam, sleutel, Velden, waarden, AlleenToevoegen);
                }
                // This is reached only when every row succeeded. After an error the row states
                // stay as they were, so a retry writes the rows already saved again.
                dt.AcceptChanges();
                return true;
            }
            catch (Exception ex)
            {
                await ScriptaFoutmeldingAsync(ex.Message, "ScriptaUtil.Formulieren.BewaarDataGridView", TabelNaam);
                return false;
            }
        }

        /// <summary>
        /// Bewaart de items van een ListBox (alle, of alleen de geselecteerde) als regels: de vaste
        /// velden krijgen de vaste waardes, het eerste veld van Velden1 de waarde van het item, de
        /// sleutel het volgende nummer van de systeemtabel. Bestaande regels met dezelfde vaste
        /// waardes worden eerst verwijderd, tenzij AlleenToevoegen.
        /// </summary>
        public static async Task<bool> BewaarListBox(string ConnectString, string TabelNaam, string SleutelVeldNaam, ListBox lstBox, string[] Velden, string[] Velden1, string[] Waardes,
            int SysteemTabelwaarde, bool AlleenGeselecteerd, int Vestiging, bool AlleenToevoegen, bool IsKeyValueString, string Prefix, int Posities)
        {
            // There is no form here, so a Vestiging of -2 or less uses the current branch.
            string tabel = VolledigeTabelNaam(TabelNaam, TabelVoorvoegsel(null, Vestiging, Prefix, Posities));
            try
            {
                // Rows whose fixed fields all equal the fixed values are deleted first. Waardes
                // needs at least as many entries as Velden: Velden {"GroepId"} with Waardes
                // {"'5'"} deletes WHERE `GroepId` = 5.
                if (!AlleenToevoegen && Velden.Length > 0)
                {
                    List<MySqlParameter> pars = new List<MySqlParameter>();
                    List<string> voorwaarden = new List<string>();
                    for (int i = 0; i < Velden.Length; i++)
                    {
                        voorwaarden.Add(Naam(Velden[i]) + " = @v" + i.ToString());
                        pars.Add(new MySqlParameter("@v" + i.ToString(), Ontquote(Waardes[i])));
                    }
                    ScriptaMySql.VoerUitMetParameters(ConnectString, "DELETE FROM " + tabel + " WHERE " + string.Join(" AND ", voorwaarden), pars.ToArray());
                }
                System.Collections.IEnumerable items = AlleenGeselecteerd ? (System.Collections.IEnumerable)lstBox.SelectedItems : lstBox.Items;
                foreach (object item in items)
                {
                    object waarde = ItemWaarde(lstBox, item);
                    if (!IsKeyValueString)
                    {
                        // A value that is not a number throws here; items already inserted stay in
                        // the table and the result is false.
                        waarde = Convert.ToInt32(waarde);
                    }
                    List<string> velden = new List<string>(Velden);
                    List<object> waarden = new List<object>(Waardes);
                    // Only the first name of Velden1 is used.
                    if (Velden1 != null && Velden1.Length > 0)
                    {
                        velden.Add(Velden1[0]);
                        waarden.Add(waarde);
                    }
                    object sleutel = DBNull.Value;
                    if (SysteemTabelwaarde > 0)
                    {
                        // Each item gets its own new key from the system table; a negative
                        // Vestiging takes the current branch. Without SysteemTabelwaarde the key
                        // stays DBNull and the key column is left out of the INSERT.
                        sleutel = await SysteemTabel.HaalSysteemTabelInt(Vestiging < 0 ? BeterSysUtil.Program.Vestiging : Vestiging, SysteemTabelwaarde);
                    }
                    // AlleenToevoegen is always true here, so every item is inserted and none is
                    // updated.
                    BewaarRegel(ConnectString, tabel, SleutelVeldNaam, sleutel, velden.ToArray(), waarden.ToArray(), true);
                }
                return true;
            }
            catch (Exception ex)
            {
                await ScriptaFoutmeldingAsync(ex.Message, "ScriptaUtil.Formulieren.BewaarListBox", tabel);
                return false;
            }
        }

        /// <summary>
        /// The value is looked up in this order: the ValueMember column of a DataRowView or the
        /// ValueMember property of an item, then the Key of a generic item such as a KeyValuePair,
        /// then the text the ListBox shows.
        /// </summary>
        private static object ItemWaarde(ListBox lstBox, object item)
        {
            if (!string.IsNullOrEmpty(lstBox.ValueMember))
            {
                if (item is DataRowView drv)
                {
                    return drv[lstBox.ValueMember];
                }
                PropertyInfo pi = item.GetType().GetProperty(lstBox.ValueMember);
                if (pi != null)
                {
                    return pi.GetValue(item, null);
                }
            }
            PropertyInfo key = item.GetType().GetProperty("Key");
            if (key != null && item.GetType().IsGenericType)
            {
                return key.GetValue(item, null);
            }
            return lstBox.GetItemText(item);
        }

        #endregion

        #region "Stamgegevens laden en bewaren"

        /// <summary>
        /// De sleutel per geladen scherm, voor het bewaren als het scherm geen veld voor de sleutel heeft.
        /// </summary>
        private static readonly ConditionalWeakTable<Form, Dictionary<string, object>> prvSleutels = new ConditionalWeakTable<Form, Dictionary<string, object>>();

        /// <summary>
        /// Vult de velden van een scherm uit de regel met deze sleutel. Welke tabel en kolommen:
        /// BSccFormulierVelden (FormVeldFormulier = schermnaam). Vestiging -1 = BScc-tabel,
        /// -2 = de vestiging van het scherm (veld Vestiging) of anders de huidige vestiging.
        /// </summary>
        public static Task<bool> LaadStamgegevens(Form frm, int SleutelInt, string SleutelString, int Vestiging, string Prefix, int Posities, string FormName)
        {
            // The form name falls back to frm.Name, and the key is chosen as in
            // BewaarGegevensAsync.
            return LaadFormulier(frm, string.IsNullOrEmpty(FormName) ? frm.Name : FormName, TabelVoorvoegsel(frm, Vestiging, Prefix, Posities),
                string.IsNullOrEmpty(SleutelString) ? (object)SleutelInt : SleutelString);
        }

        public static Task<bool> LaadStamgegevens(Form frm, int SleutelInt, int Vestiging, string FormName)
        {
            // Fixed prefix "BS" with a two-digit branch number.
            return LaadStamgegevens(frm, SleutelInt, "", Vestiging, "BS", 2, FormName);
        }

        /// <summary>
        /// The defaults, Vestiging -2 and Posities -1, take the branch from the screen, or else the
        /// current branch.
        /// </summary>
        public static Task<bool> LaadStamgegevensAsync(Form frm, int SleutelInt, string SleutelString = "", int Vestiging = -2, string Prefix = "", int Posities = -1)
        {
            return LaadStamgegevens(frm, SleutelInt, SleutelString, Vestiging, Prefix, Posities, frm.Name);
        }

        /// <summary>
        /// Bewaart de velden van een scherm in zijn tabel (zie LaadStamgegevens); Tabel gevuld: in die tabel.
        /// </summary>
        public static async Task<bool> SaveStamgegevens(Form frm, int Vestiging, string Formulier, string Prefix, int Posities, string ConnectString, bool AlleenToevoegen,
            string Aanroeper, bool ToonBewaardMelding, string ConnectStringRead, string Tabel)
        {
            // A filled Tabel replaces the table of every group in BSccFormulierVelden.
            bool gelukt = await BewaarFormulier(frm, string.IsNullOrEmpty(Formulier) ? frm.Name : Formulier, TabelVoorvoegsel(frm, Vestiging, Prefix, Posities), Tabel, ConnectString, AlleenToevoegen, Aanroeper);
            if (gelukt && ToonBewaardMelding)
            {
                ScriptaMessageBoxNew.Show("Gegevens bewaard");
            }
            return gelukt;
        }

        public static Task<bool> SaveStamgegevens2014(Form frm, string VestigingString, string Prefix, string Formulier)
        {
            // The branch text is added as given, without padding: Prefix "" with "07" gives
            // "BS07".
            string voorvoegsel = (string.IsNullOrEmpty(Prefix) ? "BS" : Prefix) + (string.IsNullOrEmpty(VestigingString) ? BeterSysUtil.Program.VestigingString : VestigingString);
            return BewaarFormulier(frm, string.IsNullOrEmpty(Formulier) ? frm.Name : Formulier, voorvoegsel, "", "", false, "SaveStamgegevens2014");
        }

        public static Task<bool> SaveStamgegevens2014Async(Form frm, string TabelNaam = "")
        {
            return BewaarFormulier(frm, frm.Name, TabelVoorvoegsel(frm, -2, "", -1), TabelNaam, "", false, "SaveStamgegevens2014Async");
        }

        /// <summary>
        /// "BScc" voor vestiging -1, anders "BS" + vestigingnummer; -2 of minder: het veld Vestiging
        /// van het scherm, anders de huidige vestiging.
        /// </summary>
        private static string TabelVoorvoegsel(Form frm, int Vestiging, string Prefix, int Posities)
        {
            string prefix = string.IsNullOrEmpty(Prefix) ? "BS" : Prefix;
            if (Vestiging < -1)
            {
                Vestiging = BeterSysUtil.Program.Vestiging;
                if (frm != null)
                {
                    // A public int field is tried before a public int property; neither leaves the
                    // current branch.
                    FieldInfo fi = frm.GetType().GetField("Vestiging", BindingFlags.Public | BindingFlags.Instance);
                    PropertyInfo pi = frm.GetType().GetProperty("Vestiging", BindingFlags.Public | BindingFlags.Instance);
                    if (fi != null && fi.FieldType == typeof(int))
                    {
                        Vestiging = (int)fi.GetValue(frm);
                    }
                    else if (pi != null && pi.PropertyType == typeof(int))
                    {
                        Vestiging = (int)pi.GetValue(frm, null);
                    }
                }
            }
            // The screen's own Vestiging may also be -1 and then gives the cc tables.
            if (Vestiging == -1)
            {
                return prefix + "cc";
            }
            // The current branch uses Program.VestigingString unless Posities asks for a fixed
            // width.
            if (Vestiging == BeterSysUtil.Program.Vestiging && Posities <= 0)
            {
                return prefix + BeterSysUtil.Program.VestigingString;
            }
            // PadLeft only lengthens: branch 3 gives "BS03", with 3 positions "BS003", and branch
            // 123 stays "BS123".
            return prefix + Vestiging.ToString().PadLeft(Posities > 0 ? Posities : 2, '0');
        }

        /// <summary>
        /// Een tabelnaam die al met BScc of BS+cijfers begint blijft zo, anders komt het voorvoegsel ervoor.
        /// </summary>
        private static string VolledigeTabelNaam(string Tabel, string Voorvoegsel)
        {
            // "BS07Klant" and "BSccKlant" stay as they are, while "Klant" becomes the prefix plus
            // "Klant". "BS" must be uppercase, and a name of only four characters counts as not
            // complete.
            bool volledig = Tabel.Length > 4 && Tabel.StartsWith("BS") && (Tabel.Substring(2, 2).ToLower() == "cc" || (char.IsDigit(Tabel[2]) && char.IsDigit(Tabel[3])));
            return Naam(volledig ? Tabel : Voorvoegsel + Tabel);
        }

        /// <summary>Een veld van het scherm gekoppeld aan een kolom van een tabel.</summary>
        private class FormulierVeld
        {
            public string Tabel;
            public string Kolom;
            /// <summary>
            /// Sleutel marks the key column of its table. Datum shows a DateTime without its time.
            /// </summary>
            public bool Sleutel;
            public bool Datum;
            public Control Control;
        }

        /// <summary>
        /// De velden van het scherm uit BSccFormulierVelden. Het control is het control met de naam uit
        /// FormVeldNaam, of anders het control waarvan de naam zonder voorvoegsel (tb, cb, ckb, ...) de kolom is.
        /// </summary>
        private static List<FormulierVeld> FormulierVelden(Form frm, string FormName)
        {
            // Key rows come first, so within each table group the key row is found before the
            // other fields.
            DataTable dt = ScriptaMySql.LeesMetParameters("", "SELECT * FROM BSccFormulierVelden WHERE FormVeldFormulier = @formulier ORDER BY FormKeyVeld DESC",
                new MySqlParameter("@formulier", FormName));
            // Only input controls, searched through all nested containers, can be linked.
            List<Control> controls = AlleControls(frm).Where(IsInvoerVeld).ToList();
            List<FormulierVeld> velden = new List<FormulierVeld>();
            foreach (DataRow dr in dt.Rows)
            {
                FormulierVeld veld = new FormulierVeld
                {
                    Tabel = dr["FormVeldTabel"].ToString(),
                    Kolom = dr["FormVeldTabelVeld"].ToString(),
                    Sleutel = dr["FormKeyVeld"] != DBNull.Value && Convert.ToBoolean(dr["FormKeyVeld"]),
                    Datum = dr["FormDatumVeld"] != DBNull.Value && Convert.ToBoolean(dr["FormDatumVeld"])
                };
                // Without a FormVeldNaam column or value, tbPSPNaam matches column PSPNaam in any
                // case. The first match wins, and without a match Control stays null and the field
                // is skipped.
                string controlNaam = dt.Columns.Contains("FormVeldNaam") ? dr["FormVeldNaam"].ToString() : "";
                if (controlNaam != "")
                {
                    veld.Control = controls.FirstOrDefault(c => string.Equals(c.Name, controlNaam, StringComparison.OrdinalIgnoreCase));
                }
                else
                {
                    veld.Control = controls.FirstOrDefault(c => string.Equals(ZonderVoorvoegsel(c.Name), veld.Kolom, StringComparison.OrdinalIgnoreCase));
                }
                velden.Add(veld);
            }
            return velden;
        }

        private static async Task<bool> LaadFormulier(Form frm, string FormName, string Voorvoegsel, object Sleutel)
        {
            try
            {
                List<FormulierVeld> velden = FormulierVelden(frm, FormName);
                if (velden.Count == 0)
                {
                    ScriptaMessageBoxNew.Show("Geen formuliervelden gevonden voor " + FormName + " in BSccFormulierVelden");
                    return false;
                }
                // The key dictionary lives as long as the form and is dropped with it.
                Dictionary<string, object> sleutels = prvSleutels.GetOrCreateValue(frm);
                foreach (IGrouping<string, FormulierVeld> groep in velden.GroupBy(v => v.Tabel))
                {
                    FormulierVeld sleutelVeld = groep.FirstOrDefault(v => v.Sleutel);
                    if (sleutelVeld == null)
                    {
                        // A table without a key row cannot be read by key and is skipped when
                        // loading.
                        continue;
                    }
                    string tabel = VolledigeTabelNaam(groep.Key, Voorvoegsel);
                    // LIMIT 1: when several rows share the key, only the first is shown.
                    DataTable dt = ScriptaMySql.LeesMetParameters("", "SELECT * FROM " + tabel + " WHERE " + Naam(sleutelVeld.Kolom) + " = @sleutel LIMIT 1", new MySqlParameter("@sleutel", Sleutel));
                    // Kept even when no row was found, so a later save without a key control can
                    // still use it.
                    sleutels[groep.Key] = Sleutel;
                    // geen regel voor de sleutel (nieuw record): alleen het sleutelveld, de andere velden houden de waarden van het scherm
                    foreach (FormulierVeld veld in groep.Where(v => v.Control != null && (v.Sleutel || dt.Rows.Count > 0)))
                    {
                        // For a new record only the key control is filled; it gets the key object
                        // as given, int or string.
                        ZetWaarde(veld.Control, veld.Sleutel ? Sleutel : dt.Rows[0][veld.Kolom], veld.Datum);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                await ScriptaFoutmeldingAsync(ex.Message, "ScriptaUtil.Formulieren.LaadStamgegevens", FormName);
                ScriptaMessageBoxNew.Show("Gegevens van " + FormName + " niet kunnen laden: " + ex.Message);
                return false;
            }
        }

        private static async Task<bool> BewaarFormulier(Form frm, string FormName, string Voorvoegsel, string Tabel, string ConnectString, bool AlleenToevoegen, string Aanroeper)
        {
            try
            {
                List<FormulierVeld> velden = FormulierVelden(frm, FormName);
                if (velden.Count == 0)
                {
                    ScriptaMessageBoxNew.Show("Geen formuliervelden gevonden voor " + FormName + " in BSccFormulierVelden");
                    return false;
                }
                Dictionary<string, object> sleutels = prvSleutels.GetOrCreateValue(frm);
                foreach (IGrouping<string, FormulierVeld> groep in velden.GroupBy(v => v.Tabel))
                {
                    FormulierVeld sleutelVeld = groep.FirstOrDefault(v => v.Sleutel);
                    object sleutel = DBNull.Value;
                    // Only text-like controls give a string, so a key in a check box, date, number
                    // or ValueMember list is never read here. Next comes the key from the last
                    // load, and otherwise DBNull, which means insert.
                    if (sleutelVeld != null && sleutelVeld.Control != null && LeesWaarde(sleutelVeld.Control) is string tekst && tekst != "")
                    {
                        sleutel = tekst;
                    }
                    else if (sleutels.ContainsKey(groep.Key))
                    {
                        sleutel = sleutels[groep.Key];
                    }
                    // The key control is left out, and fields without a control are dropped.
                    List<FormulierVeld> gewoon = groep.Where(v => !v.Sleutel && v.Control != null).ToList();
                    string tabel = VolledigeTabelNaam(string.IsNullOrEmpty(Tabel) ? groep.Key : Tabel, Voorvoegsel);
                    // A group without a key row gives an empty key column, so BewaarRegel always
                    // inserts for it.
                    BewaarRegel(ConnectString, tabel, sleutelVeld != null ? sleutelVeld.Kolom : "", sleutel,
                        gewoon.Select(v => v.Kolom).ToArray(), gewoon.Select(v => LeesWaarde(v.Control)).ToArray(), AlleenToevoegen);
                }
                return true;
            }
            catch (Exception ex)
            {
                await ScriptaFoutmeldingAsync(ex.Message, "ScriptaUtil.Formulieren." + Aanroeper, FormName);
                ScriptaMessageBoxNew.Show("Gegevens van " + FormName + " niet kunnen bewaren: " + ex.Message);
                return false;
            }
        }

        private static bool IsInvoerVeld(Control c)
        {
            // TextBoxBase also covers RichTextBox and MaskedTextBox; ListBox is a ListControl and
            // is handled through ValueMember.
            return c is TextBoxBase || c is CheckBox || c is ComboBox || c is DateTimePicker || c is NumericUpDown || c is ListBox;
        }

        /// <summary>tbPSPNaam -> PSPNaam: de kleine letters vooraan eraf.</summary>
        private static string ZonderVoorvoegsel(string Naam)
        {
            // Only leading lowercase letters are cut: "ckbActief" gives "Actief", and an
            // all-lowercase name gives "".
            int i = 0;
            while (i < Naam.Length && char.IsLower(Naam[i]))
            {
                i++;
            }
            return Naam.Substring(i);
        }

        /// <summary>
        /// Depth first, each container before its children; containers themselves are yielded too.
        /// </summary>
        private static IEnumerable<Control> AlleControls(Control ouder)
        {
            foreach (Control c in ouder.Controls)
            {
                yield return c;
                foreach (Control kind in AlleControls(c))
                {
                    yield return kind;
                }
            }
        }

        private static void ZetWaarde(Control c, object waarde, bool Datum)
        {
            bool leeg = waarde == null || waarde == DBNull.Value;
            if (c is CheckBox ckb)
            {
                // Convert.ToBoolean accepts numbers, so a stored 1 checks the box, as do the texts
                // "True" and "False".
                ckb.Checked = !leeg && Convert.ToBoolean(waarde);
            }
            else if (c is DateTimePicker dtp)
            {
                // Empty values, non-dates and dates outside MinDate and MaxDate leave the picker
                // as it is, since setting Value out of range throws.
                if (!leeg && waarde is DateTime d && d >= dtp.MinDate && d <= dtp.MaxDate)
                {
                    dtp.Value = d;
                }
            }
            else if (c is NumericUpDown nud)
            {
                // Clamped to the control's range: with Minimum 0 and Maximum 100, 250 shows 100;
                // empty shows Minimum.
                nud.Value = leeg ? nud.Minimum : Math.Max(nud.Minimum, Math.Min(nud.Maximum, Convert.ToDecimal(waarde)));
            }
            else if (c is ListControl lc && !string.IsNullOrEmpty(lc.ValueMember))
            {
                lc.SelectedValue = leeg ? null : waarde;
            }
            else
            {
                string tekst = "";
                if (!leeg && waarde is DateTime d)
                {
                    // Date fields and values at midnight show the short date; other times show
                    // date and time, both in the current culture.
                    tekst = Datum || d.TimeOfDay == TimeSpan.Zero ? d.ToShortDateString() : d.ToString();
                }
                else if (!leeg)
                {
                    tekst = waarde.ToString();
                }
                c.Text = tekst;
                // A control type with a writable string TextOld gets the same loaded text.
                PropertyInfo oud = c.GetType().GetProperty("TextOld", typeof(string));
                if (oud != null && oud.CanWrite)
                {
                    oud.SetValue(c, tekst, null);
                }
            }
        }

        private static object LeesWaarde(Control c)
        {
            if (c is CheckBox ckb)
            {
                return ckb.Checked;
            }
            if (c is DateTimePicker dtp)
            {
                // A picker whose check box is shown but not checked saves NULL.
                return dtp.ShowCheckBox && !dtp.Checked ? (object)DBNull.Value : dtp.Value;
            }
            if (c is NumericUpDown nud)
            {
                return nud.Value;
            }
            if (c is ListControl lc && !string.IsNullOrEmpty(lc.ValueMember))
            {
                // No selection saves NULL.
                return lc.SelectedValue ?? DBNull.Value;
            }
            // Every other control returns its Text as a string, which BewaarFormulier depends on
            // when reading a key control.
            return c.Text;
        }

        #endregion

        #region "Database"

        /// <summary>Een tabel- of kolomnaam tussen backticks.</summary>
        private static string Naam(string naam)
        {
            // Backticks inside the name are removed: "Klant`Naam" becomes `KlantNaam`.
            return "`" + naam.Replace("`", "") + "`";
        }

        /// <summary>
        /// Voegt een regel toe of werkt de regel met deze sleutel bij. Zonder sleutel (leeg) of met
        /// AlleenToevoegen wordt altijd toegevoegd. Waarden worden naar het type van de kolom omgezet.
        /// </summary>
        private static void BewaarRegel(string ConnectString, string Tabel, string SleutelVeld, object Sleutel, string[] Velden, object[] Waarden, bool AlleenToevoegen)
        {
            // Names coming from VolledigeTabelNaam already carry backticks and are not wrapped
            // again.
            string tabel = Tabel.StartsWith("`") ? Tabel : Naam(Tabel);
            bool heeftSleutel = !string.IsNullOrEmpty(SleutelVeld) && Sleutel != null && Sleutel != DBNull.Value && Sleutel.ToString() != "";
            // With a key this one query both tells whether the row exists and gives the column
            // types; without one, LIMIT 0 returns only the columns.
            DataTable schema = heeftSleutel
                ? ScriptaMySql.LeesMetParameters(ConnectString, "SELECT * FROM " + tabel + " WHERE " + Naam(SleutelVeld) + " = @sleutel LIMIT 1", new MySqlParameter("@sleutel", Sleutel))
                : ScriptaMySql.LeesMetParameters(ConnectString, "SELECT * FROM " + tabel + " LIMIT 0");

            List<string> velden = new List<string>();
            List<MySqlParameter> pars = new List<MySqlParameter>();
            for (int i = 0; i < Velden.Length; i++)
            {
                // When a key is given the key column is skipped, so it is never changed by UPDATE
                // and appears only once in INSERT.
                if (heeftSleutel && string.Equals(Velden[i], SleutelVeld, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                // A field that is not a column of the table is converted as text.
                Type type = schema.Columns.Contains(Velden[i]) ? schema.Columns[Velden[i]].DataType : typeof(string);
                velden.Add(Velden[i]);
                // Parameter numbers follow the index in Velden, so a skipped key leaves a gap
                // (@p0, @p2). The field and parameter lists still line up by position.
                pars.Add(new MySqlParameter("@p" + i.ToString(), NaarKolomType(Waarden[i], type)));
            }

            // UPDATE only when there is a key, no AlleenToevoegen and an existing row; every other
            // case inserts.
            if (heeftSleutel && !AlleenToevoegen && schema.Rows.Count > 0)
            {
                if (velden.Count == 0)
                {
                    // With only the key to write, no statement is sent.
                    return;
                }
                string zet = string.Join(", ", velden.Select((v, i) => Naam(v) + " = " + pars[i].ParameterName));
                pars.Add(new MySqlParameter("@sleutel", Sleutel));
                ScriptaMySql.VoerUitMetParameters(ConnectString, "UPDATE " + tabel + " SET " + zet + " WHERE " + Naam(SleutelVeld) + " = @sleutel", pars.ToArray());
                return;
            }
            List<string> namen = velden.Select(Naam).ToList();
            List<string> waarden = pars.Select(p => p.ParameterName).ToList();
            // Example: key KlantId 12 with no row and Velden {Naam} gives INSERT INTO `BS07Klant`
            // (`KlantId`, `Naam`) VALUES (@sleutel, @p0).
            if (heeftSleutel)
            {
                namen.Insert(0, Naam(SleutelVeld));
                waarden.Insert(0, "@sleutel");
                pars.Add(new MySqlParameter("@sleutel", Sleutel));
            }
            ScriptaMySql.VoerUitMetParameters(ConnectString, "INSERT INTO " + tabel + " (" + string.Join(", ", namen) + ") VALUES (" + string.Join(", ", waarden) + ")", pars.ToArray());
        }

        /// <summary>'tekst' of "tekst" -> tekst; null of "null" -> DBNull.</summary>
        private static object Ontquote(object waarde)
        {
            if (waarde == null)
            {
                return DBNull.Value;
            }
            if (!(waarde is string s))
            {
                return waarde;
            }
            // Only one outer pair of quotes is removed, and that happens before the null check, so
            // "'null'" stays the text null.
            if (s.Length >= 2 && ((s[0] == '\'' && s[s.Length - 1] == '\'') || (s[0] == '"' && s[s.Length - 1] == '"')))
            {
                return s.Substring(1, s.Length - 2);
            }
            if (s.Trim().ToLower() == "null")
            {
                return DBNull.Value;
            }
            return s;
        }

        /// <summary>
        /// Zet een waarde (vaak tekst uit een scherm of als SQL-tekst) om naar het type van de kolom;
        /// lege tekst wordt NULL behalve bij tekstkolommen.
        /// </summary>
        private static object NaarKolomType(object waarde, Type type)
        {
            // Values that are not strings, such as bool, decimal or DateTime from the controls,
            // pass unchanged.
            waarde = Ontquote(waarde);
            if (!(waarde is string s))
            {
                return waarde;
            }
            if (type == typeof(string))
            {
                // Text columns keep the text untrimmed, and keep empty text as empty.
                return s;
            }
            s = s.Trim();
            if (s == "")
            {
                return DBNull.Value;
            }
            if (type == typeof(bool))
            {
                // Only "1", "true" and "waar" are true; any other text, "ja" included, is false.
                return s == "1" || s.ToLower() == "true" || s.ToLower() == "waar";
            }
            if (type == typeof(DateTime))
            {
                string[] formaten = { "yyyy-M-d", "yyyy-M-d H:m:s", "yyyy-M-d H:m", "d-M-yyyy", "d-M-yyyy H:m:s" };
                if (DateTime.TryParseExact(s, formaten, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime d)
                    || DateTime.TryParse(s, CultureInfo.CurrentCulture, DateTimeStyles.None, out d)
                    || DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
                {
                    return d;
                }
                // Text no format or culture could read is passed on unchanged.
                return s;
            }
            if (type == typeof(TimeSpan))
            {
                return s;
            }
            if (type.IsPrimitive || type == typeof(decimal))
            {
                // bool.ToString() pasted into SQL stands for 1/0 in a number column
                if (s.ToLower() == "true" || s.ToLower() == "false")
                {
                    // "True" in an int column becomes 1 of that column's type.
                    return Convert.ChangeType(s.ToLower() == "true" ? 1 : 0, type, CultureInfo.InvariantCulture);
                }
                // The current culture is tried first: with comma decimals, "1,5" gives 1.5,
                // whereas the invariant parse would read the comma as a thousands separator and
                // give 15.
                if (decimal.TryParse(s, NumberStyles.Number, CultureInfo.CurrentCulture, out decimal getal)
                    || decimal.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out getal))
                {
                    // For integer columns the decimal is rounded to the nearest value with halves
                    // to even, so 2.5 gives 2; a value too large for the type throws.
                    return Convert.ChangeType(getal, type, CultureInfo.InvariantCulture);
                }
            }
            // Text that is not a number is passed to a number column unchanged.
            return s;
        }

        #endregion
    }
}
