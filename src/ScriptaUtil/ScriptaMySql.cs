using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Forms;
using MySqlConnector;

namespace ScriptaUtil
{
    /// <summary>
    /// The MySQL layer: queries and statements of the library go through here. An empty or null
    /// connection string means BeterSysUtil.Program.ConnectString. Errors are traced and stored in
    /// BS{vv}Foutmeldingen; a failed query gives null, a failed statement false.
    /// </summary>
    public static class ScriptaMySql
    {
        /// <summary>
        /// Guards against logging an error that comes from logging an error.
        /// </summary>
        [ThreadStatic]
        private static bool prvBezigMetLoggen;

        internal static string Verbinding(string ConnectString)
        {
            return string.IsNullOrEmpty(ConnectString) ? BeterSysUtil.Program.ConnectString : ConnectString;
        }

        /// <summary>
        /// Runs a query and returns its rows, or null on an error.
        /// </summary>
        /// <param name="NaamTabel">TableName of the result.</param>
        /// <param name="ToonFoutmelding">Also show an error to the user (when a window is open).</param>
        public static DataTable dtAlgemeen(string sql, string ConnectString = "", string NaamTabel = "", bool ToonFoutmelding = true)
        {
            return Lees(sql, ConnectString, NaamTabel, ToonFoutmelding, "ScriptaMySql.dtAlgemeen");
        }

        /// <summary>
        /// The Async forms do their work on the calling thread and hand back a finished task, as the
        /// MySQL connector the library was written for did: callers rely on it (an async void helper
        /// whose result is read right after the call, a completion event raised when the call returns).
        /// </summary>
        public static Task<DataTable> dtAlgemeenAsync(string sql, string ConnectString = "", string NaamTabel = "Terug", bool ToonFoutmelding = false)
        {
            return Task.FromResult(Lees(sql, ConnectString, NaamTabel, ToonFoutmelding, "ScriptaMySql.dtAlgemeenAsync"));
        }

        private static DataTable Lees(string sql, string ConnectString, string NaamTabel, bool ToonFoutmelding, string Plaats)
        {
            try
            {
                DataTable dt = LeesMetParameters(ConnectString, sql);
                if (!string.IsNullOrEmpty(NaamTabel))
                {
                    dt.TableName = NaamTabel;
                }
                return dt;
            }
            catch (Exception ex)
            {
                Fout(ex, Plaats, sql, ToonFoutmelding);
                return null;
            }
        }

        /// <summary>
        /// Runs a statement; false on an error.
        /// </summary>
        public static bool RunSQL(string sql, string ConnectString = "", bool ToonFoutmelding = true)
        {
            return Voer(sql, ConnectString, ToonFoutmelding, "ScriptaMySql.RunSQL", sql);
        }

        /// <param name="LogSQLInstructie">Put the statement itself in the stored error.</param>
        /// <param name="AanroependeFunctie">Caller, named in the stored error.</param>
        public static Task<bool> RunSQLAsync(string sql, string ConnectString = "", bool ToonFoutmelding = true, bool LogSQLInstructie = true, string AanroependeFunctie = "")
        {
            string plaats = "ScriptaMySql.RunSQLAsync" + (string.IsNullOrEmpty(AanroependeFunctie) ? "" : " " + AanroependeFunctie);
            return Task.FromResult(Voer(sql, ConnectString, ToonFoutmelding, plaats, LogSQLInstructie ? sql : ""));
        }

        private static bool Voer(string sql, string ConnectString, bool ToonFoutmelding, string Plaats, string TeLoggenSql)
        {
            try
            {
                VoerUitMetParameters(ConnectString, sql);
                return true;
            }
            catch (Exception ex)
            {
                Fout(ex, Plaats, TeLoggenSql, ToonFoutmelding);
                return false;
            }
        }

        /// <summary>
        /// The library's own parameterised SQL: values go as parameters, an error goes to the caller.
        /// </summary>
        public static DataTable LeesMetParameters(string ConnectString, string sql, params MySqlParameter[] Parameters)
        {
            using (MySqlConnection con = new MySqlConnection(Verbinding(ConnectString)))
            {
                con.Open();
                using (MySqlCommand cmd = new MySqlCommand(sql, con))
                {
                    cmd.Parameters.AddRange(Parameters);
                    using (MySqlDataReader rd = cmd.ExecuteReader())
                    {
                        DataTable dt = MaakTabel(rd);
                        while (rd.Read())
                        {
                            VoegRijToe(rd, dt);
                        }
                        return dt;
                    }
                }
            }
        }

        /// <summary>
        /// Runs a parameterised statement; the number of rows it touched.
        /// </summary>
        internal static int VoerUitMetParameters(string ConnectString, string sql, params MySqlParameter[] Parameters)
        {
            using (MySqlConnection con = new MySqlConnection(Verbinding(ConnectString)))
            {
                con.Open();
                using (MySqlCommand cmd = new MySqlCommand(sql, con))
                {
                    cmd.Parameters.AddRange(Parameters);
                    return cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Date as an SQL literal: '2024-03-01', or 2024-03-01 without quotes when MetQuotes is false.
        /// </summary>
        public static string MaakMySqlDatum(DateTime Datum, bool MetQuotes = true)
        {
            return Quote(Datum.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), MetQuotes);
        }

        /// <summary>
        /// Date given as text (as a DataRow value prints it), as a quoted SQL literal.
        /// </summary>
        public static string MaakMySqlDatum(string Datum)
        {
            DateTime d;
            if (!DateTime.TryParse(Datum, CultureInfo.CurrentCulture, DateTimeStyles.None, out d)
                && !DateTime.TryParse(Datum, CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
            {
                d = DateTime.Parse(Datum, new CultureInfo("nl-NL"));
            }
            return MaakMySqlDatum(d, true);
        }

        /// <summary>
        /// Date and time as an SQL literal: '2024-03-01 14:05:00' (no quotes when MetQuotes is false).
        /// </summary>
        public static string MaakMySqlDatumTijd(DateTime Datum, bool MetQuotes = true)
        {
            return Quote(Datum.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), MetQuotes);
        }

        /// <summary>
        /// Time of day as an SQL literal: '14:05:00' (no quotes when MetQuotes is false).
        /// </summary>
        public static string MaakMySqlTijd(DateTime Tijd, bool MetQuotes = true)
        {
            return Quote(Tijd.ToString("HH:mm:ss", CultureInfo.InvariantCulture), MetQuotes);
        }

        private static string Quote(string waarde, bool MetQuotes)
        {
            return MetQuotes ? "'" + waarde + "'" : waarde;
        }

        /// <summary>
        /// Columns of the result; a repeated name (from a join) gets a number, as a data adapter does.
        /// </summary>
        private static DataTable MaakTabel(DbDataReader rd)
        {
            // The table is called "Table", as a DataAdapter names the table it fills, so the result
            // can be written as XML.
            DataTable dt = new DataTable("Table");
            for (int i = 0; i < rd.FieldCount; i++)
            {
                string naam = rd.GetName(i);
                string uniek = naam;
                for (int n = 1; dt.Columns.Contains(uniek); n++)
                {
                    uniek = naam + n.ToString();
                }
                dt.Columns.Add(uniek, rd.GetFieldType(i));
            }
            return dt;
        }

        private static void VoegRijToe(DbDataReader rd, DataTable dt)
        {
            object[] waardes = new object[rd.FieldCount];
            rd.GetValues(waardes);
            dt.Rows.Add(waardes);
        }

        /// <summary>
        /// Traces an error and stores it in BS{vv}Foutmeldingen under the next number of counter 800
        /// (the one Formulieren.BewaarFoutmelding uses). With ToonFoutmelding the user sees it too,
        /// when the program has a window open and this runs on its thread.
        /// </summary>
        internal static void Fout(Exception ex, string Plaats, string sql, bool ToonFoutmelding)
        {
            string tekst = Plaats + ": " + ex.Message + (string.IsNullOrEmpty(sql) ? "" : "\r\nSQL: " + sql);
            Trace.WriteLine(tekst);
            if (ToonFoutmelding && Application.OpenForms.Count > 0 && !Application.OpenForms[0].InvokeRequired)
            {
                ScriptaMessageBoxNew.Show(tekst);
            }
            if (prvBezigMetLoggen)
            {
                return;
            }
            prvBezigMetLoggen = true;
            try
            {
                Exception melding = string.IsNullOrEmpty(sql) ? ex : new Exception(ex.Message + "\r\nSQL: " + sql, ex);
                ScriptaUtils.BewaarFoutmelding("ScriptaMySql", melding, Plaats);
            }
            catch (Exception ex2)
            {
                Trace.WriteLine("Foutmelding niet bewaard: " + ex2.Message);
            }
            finally
            {
                prvBezigMetLoggen = false;
            }
        }
    }
}
