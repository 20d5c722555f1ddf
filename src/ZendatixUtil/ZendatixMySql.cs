/*
 * Lets callers in the ZendatixUtil namespace use the MySQL helpers of ScriptaUtil. Each method
 * passes its arguments on unchanged and returns the Scripta result as it is, so results and error
 * messages are those of ScriptaUtil.ScriptaMySql.
 */
using System;
using System.Data;
using System.Threading.Tasks;

namespace ZendatixUtil
{
    /// <summary>
    /// Twin of ScriptaUtil.ScriptaMySql: every member hands on to it.
    /// </summary>
    public static class ZendatixMySql
    {
        public static DataTable dtAlgemeen(string sql, string ConnectString = "", string NaamTabel = "", bool ToonFoutmelding = true)
        {
            return ScriptaUtil.ScriptaMySql.dtAlgemeen(sql, ConnectString, NaamTabel, ToonFoutmelding);
        }

        /// <summary>
        /// The defaults here differ from dtAlgemeen: the table is named "Terug" and no error
        /// message is shown unless the caller asks for one. Optional values are filled in where the
        /// call is made, so callers of this class get these defaults.
        /// </summary>
        public static Task<DataTable> dtAlgemeenAsync(string sql, string ConnectString = "", string NaamTabel = "Terug", bool ToonFoutmelding = false)
        {
            return ScriptaUtil.ScriptaMySql.dtAlgemeenAsync(sql, ConnectString, NaamTabel, ToonFoutmelding);
        }

        public static bool RunSQL(string sql, string ConnectString = "", bool ToonFoutmelding = true)
        {
            return ScriptaUtil.ScriptaMySql.RunSQL(sql, ConnectString, ToonFoutmelding);
        }

        public static Task<bool> RunSQLAsync(string sql, string ConnectString = "", bool ToonFoutmelding = true, bool LogSQLInstructie = true, string AanroependeFunctie = "")
        {
            return ScriptaUtil.ScriptaMySql.RunSQLAsync(sql, ConnectString, ToonFoutmelding, LogSQLInstructie, AanroependeFunctie);
        }

        /// <summary>
        /// Only this DateTime overload lets the quotes be left out; the string overload below has
        /// no MetQuotes parameter.
        /// </summary>
        public static string MaakMySqlDatum(DateTime Datum, bool MetQuotes = true)
        {
            return ScriptaUtil.ScriptaMySql.MaakMySqlDatum(Datum, MetQuotes);
        }

        public static string MaakMySqlDatum(string Datum)
        {
            return ScriptaUtil.ScriptaMySql.MaakMySqlDatum(Datum);
        }

        public static string MaakMySqlDatumTijd(DateTime Datum, bool MetQuotes = true)
        {
            return ScriptaUtil.ScriptaMySql.MaakMySqlDatumTijd(Datum, MetQuotes);
        }

        public static string MaakMySqlTijd(DateTime Tijd, bool MetQuotes = true)
        {
            return ScriptaUtil.ScriptaMySql.MaakMySqlTijd(Tijd, MetQuotes);
        }
    }
}
