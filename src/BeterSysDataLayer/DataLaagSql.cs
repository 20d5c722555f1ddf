using System;
using System.Data;
using System.Threading.Tasks;
using MySqlConnector;

namespace BeterSysDataLayer
{
    /// <summary>
    /// Geparametriseerde SQL voor de datalaag-klassen: waarden van buiten gaan als parameter mee.
    /// De verbinding komt uit BeterSysUtil.Program.ConnectString.
    /// </summary>
    internal static class DataLaagSql
    {
        /// <summary>
        /// Tabelnaam van de huidige vestiging, bv. "Patient" wordt "BS01Patient".
        /// </summary>
        public static string Tabel(string Naam)
        {
            return "BS" + BeterSysUtil.Program.VestigingString + Naam;
        }

        public static MySqlParameter Par(string Naam, object Waarde)
        {
            return new MySqlParameter(Naam, Waarde ?? DBNull.Value);
        }

        public static DataTable dtAlgemeen(string sql, params MySqlParameter[] Parameters)
        {
            return ScriptaUtil.ScriptaMySql.LeesMetParameters("", sql, Parameters);
        }

        /// <summary>
        /// Finishes on the calling thread, as ScriptaMySql's Async forms do: callers may read the result right
        /// after an un-awaited call.
        /// </summary>
        public static Task<DataTable> dtAlgemeenAsync(string sql, params MySqlParameter[] Parameters)
        {
            return Task.FromResult(dtAlgemeen(sql, Parameters));
        }

        /// <summary>
        /// Voert een opdracht uit en geeft het aantal geraakte rijen terug.
        /// </summary>
        public static Task<int> RunSQLAsync(string sql, params MySqlParameter[] Parameters)
        {
            return Task.FromResult(ScriptaUtil.ScriptaMySql.VoerUitMetParameters("", sql, Parameters));
        }

        public static string Tekst(DataRow dr, string Kolom)
        {
            return dr.Table.Columns.Contains(Kolom) ? dr[Kolom].ToString() : "";
        }

        public static int Getal(DataRow dr, string Kolom, int Standaard = 0)
        {
            if (!dr.Table.Columns.Contains(Kolom) || dr[Kolom] == DBNull.Value) return Standaard;
            return Convert.ToInt32(dr[Kolom]);
        }

        public static bool Vink(DataRow dr, string Kolom)
        {
            if (!dr.Table.Columns.Contains(Kolom) || dr[Kolom] == DBNull.Value) return false;
            return Convert.ToBoolean(dr[Kolom]);
        }

        public static DateTime Datum(DataRow dr, string Kolom)
        {
            if (!dr.Table.Columns.Contains(Kolom) || dr[Kolom] == DBNull.Value) return DateTime.MinValue;
            return Convert.ToDateTime(dr[Kolom]);
        }
    }
}
