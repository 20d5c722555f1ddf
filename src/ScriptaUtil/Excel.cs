using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;

namespace ScriptaUtil
{
    /// <summary>
    /// CSV files as Excel reads and writes them (';' separated, fields with a separator, quote or
    /// line break in double quotes). No Office is needed.
    /// </summary>
    public static class Excel
    {
        /// <summary>
        /// Writes the table to a CSV file: a header line with the column names, then one line per
        /// row. The directory is made when missing. False when the file could not be written.
        /// </summary>
        public static bool ExportdtNaarCSV(string Bestand, DataTable dt)
        {
            try
            {
                string map = Path.GetDirectoryName(Bestand);
                if (!string.IsNullOrEmpty(map))
                {
                    Directory.CreateDirectory(map);
                }
                using (StreamWriter sw = new StreamWriter(Bestand, false, new UTF8Encoding(true)))
                {
                    sw.WriteLine(string.Join(";", dt.Columns.Cast<DataColumn>().Select(k => Veld(k.ColumnName))));
                    foreach (DataRow rij in dt.Rows)
                    {
                        sw.WriteLine(string.Join(";", rij.ItemArray.Select(w => Veld(w == null || w == DBNull.Value ? "" : w.ToString()))));
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                ScriptaMessageBoxNew.Show("Bestand " + Bestand + " niet geschreven: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Reads a CSV file into dt: the first line gives the column names (all text columns), the
        /// separator is the one of ';', ',' and tab that the first line holds most. False (after a
        /// message) when the file could not be read.
        /// </summary>
        public static bool ImportCSVtoDt(string Bestand, ref DataTable dt)
        {
            try
            {
                string[] regels = File.ReadAllLines(Bestand, Encoding.UTF8);
                if (dt == null)
                {
                    dt = new DataTable();
                }
                if (regels.Length == 0)
                {
                    return true;
                }
                char scheiding = new[] { ';', ',', '\t' }.OrderByDescending(s => regels[0].Count(c => c == s)).First();
                List<string> koppen = Splits(regels[0], scheiding);
                foreach (string kop in koppen)
                {
                    string naam = kop.Trim();
                    for (int n = 1; dt.Columns.Contains(naam); n++)
                    {
                        naam = kop.Trim() + n.ToString();
                    }
                    dt.Columns.Add(naam, typeof(string));
                }
                for (int i = 1; i < regels.Length; i++)
                {
                    string regel = regels[i];
                    // A quoted field may hold a line break: join lines until the quotes are even.
                    while (regel.Count(c => c == '"') % 2 == 1 && i + 1 < regels.Length)
                    {
                        i++;
                        regel = regel + "\n" + regels[i];
                    }
                    if (regel.Trim() == "")
                    {
                        continue;
                    }
                    List<string> velden = Splits(regel, scheiding);
                    DataRow rij = dt.NewRow();
                    for (int k = 0; k < koppen.Count && k < velden.Count; k++)
                    {
                        rij[k] = velden[k];
                    }
                    dt.Rows.Add(rij);
                }
                return true;
            }
            catch (Exception ex)
            {
                ScriptaMessageBoxNew.Show("Bestand " + Bestand + " niet ingelezen: " + ex.Message);
                return false;
            }
        }

        private static string Veld(string waarde)
        {
            if (waarde.IndexOfAny(new[] { ';', '"', '\r', '\n' }) >= 0)
            {
                return "\"" + waarde.Replace("\"", "\"\"") + "\"";
            }
            return waarde;
        }

        private static List<string> Splits(string regel, char scheiding)
        {
            List<string> velden = new List<string>();
            StringBuilder veld = new StringBuilder();
            bool tussenQuotes = false;
            for (int i = 0; i < regel.Length; i++)
            {
                char c = regel[i];
                if (tussenQuotes)
                {
                    if (c == '"' && i + 1 < regel.Length && regel[i + 1] == '"')
                    {
                        veld.Append('"');
                        i++;
                    }
                    else if (c == '"')
                    {
                        tussenQuotes = false;
                    }
                    else
                    {
                        veld.Append(c);
                    }
                }
                else if (c == '"')
                {
                    tussenQuotes = true;
                }
                else if (c == scheiding)
                {
                    velden.Add(veld.ToString());
                    veld.Clear();
                }
                else
                {
                    veld.Append(c);
                }
            }
            velden.Add(veld.ToString());
            return velden;
        }
    }
}
