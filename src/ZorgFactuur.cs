/*
 * Reads a debtor CSV export and turns it into one flat array of field values. ImportContactGuide
 * picks the file path from the machine name and splits the text into non-empty lines. It passes
 * each line to SplitOnDoubleQuotes and appends every line's fields to a single list, so row
 * boundaries are lost. A line is split only at a comma that has a double quote on both sides.
 */
using System;
using System.Windows.Forms;
using ScriptaUtil;
using System.IO;

using System.Data.Sql;
using System.Data.SqlClient;
using BeterSysDataLayer;
using System.Collections;
using System.CodeDom.Compiler;

namespace BeterSysUtil
{
	#region Zorgfactuur
	/// <summary>
	/// Zorgfactuur
	/// </summary>
	public static class ZorgFactuur
	{

		#region "Import CSV Contactguide"
		public static string[] ImportContactGuide()
		{
			string file = "";
			if (System.Environment.MachineName == "IBMLAPTOP") {
				file = "E:\\Debtors.csv";
			} else {
				file = "L:\\AccountView\\Velrazo\\Debtors.csv";
			}
			try {
				StreamReader sr = new StreamReader(file);
				var velden = new ArrayList();
				// Both CRLF and LF line endings are accepted, and blank lines are dropped before
				// parsing.
				foreach (string regel in sr.ReadToEnd().Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries)) {
					velden.AddRange(SplitOnDoubleQuotes(regel));
				}
				return (string[])velden.ToArray(typeof(string));
			} catch (Exception ex) {
				ScriptaUtil.ScriptaMessageBoxNew.Show("Bij het inlezen van gegevens vanuit Contact Guide is de volgende fout opgetreden: " + ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
				return null;
			}

		}
		public static string[] SplitOnDoubleQuotes(string line)
		{
			int i = 0;
			var positions = new ArrayList();
			// A trailing newline is appended as the scan's stop marker, and the loop ends at the
			// first '\n'.
			if (line.IndexOf('\n') <= 0) {
				line += "\n";
			}
			while (line[i] != '\n') {
				// For "a","b,c" the only match is the comma at index 3, so the comma inside "b,c"
				// is kept. After the outer quotes are trimmed the pieces are a and b,c.
				if (line[i] == ',' && line[i - 1] == '"' && line[i + 1] == '"') {
					positions.Add(i);
				}
				i += 1;
			}
			line = line.Remove(line.Length - 1);
			var arr = new ArrayList();
			int current = 0;
			for (int index = 0; index <= positions.Count; index++) {
				if (index != positions.Count) {
					int length = (int)positions[index] - current;
					arr.Add(line.Substring(current, length).StartsWith(",") ? line.Substring(current, length).Remove(0, 1) : line.Substring(current, length));
					current = (int)positions[index];
				} else {
					arr.Add(line.Substring(current).StartsWith(",") ? line.Substring(current).Remove(0, 1) : line.Substring(current));
				}
			}
			for (i = 0; i < arr.Count; i++) {
				string text = arr[i].ToString();
				if (text.StartsWith("\"", StringComparison.Ordinal)) {
					text = text.Remove(0, 1);
				}
				if (text.EndsWith("\"")) {
					text = text.Remove(text.Length - 1);
				}
				arr[i] = text;
			}
			return (string[])arr.ToArray(typeof(string));
		}
		private static string GeenKwote(string Origineel)
		{
			string Terug = "";
			Terug = Origineel;
			// Each pass deletes the first backslash in the string. It recurses while a
			// backslash-quote remains past index 0, so a\"b\" becomes a"b" after two passes.
			if (Terug.IndexOf("\\\"") > 0) {
				//Loopt door totdat Geen/" niet wordt gevonden
				Terug = Terug.Substring(0, Terug.IndexOf('\\')) + Terug.Substring(Terug.IndexOf('\\') + 1);
				Terug = GeenKwote(Terug);
			}
			//Return
			return Terug;
		}
		#endregion
	}
	#endregion
}
