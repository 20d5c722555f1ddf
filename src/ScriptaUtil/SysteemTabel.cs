using System;
using System.Data;
using System.Threading.Tasks;
using MySqlConnector;

namespace ScriptaUtil
{
    /// <summary>
    /// Counters and settings of a vestiging, in table Prefix + two-digit vestiging + "SysteemTabel"
    /// (BS01SysteemTabel): Volgnummer (key), Omschrijving (name of the value), nWaarde (number),
    /// sWaarde (text). A counter is found by Volgnummer or by Omschrijving; taking one adds Ophogen
    /// to nWaarde and gives the new value, Ophogen 0 only reads it.
    /// </summary>
    public static class SysteemTabel
    {
        /// <summary>
        /// A negative vestiging means the current one (Program.VestigingString).
        /// </summary>
        internal static string TabelNaam(int Vestiging, string Prefix)
        {
            string vestiging = Vestiging < 0 ? BeterSysUtil.Program.VestigingString : Vestiging.ToString("00");
            return (string.IsNullOrEmpty(Prefix) ? "BS" : Prefix) + vestiging + "SysteemTabel";
        }

        /// <summary>
        /// The Async forms do their work on the calling thread and hand back a finished task, as ScriptaMySql's do:
        /// callers fire async void helpers one after another that share static fields.
        /// </summary>
        public static Task<int> HaalSysteemTabelInt(int Vestiging, int Volgnummer, string Prefix = "BS", int Ophogen = 1)
        {
            return Task.FromResult(VeiligeTeller(() => Teller(TabelNaam(Vestiging, Prefix), Volgnummer, Ophogen, ""), "HaalSysteemTabelInt " + Volgnummer.ToString()));
        }

        public static async Task<int> HaalSysteemTabelIntOpNaam(int Vestiging, string NaamSysteemWaarde, int Ophogen = 1)
        {
            return await HaalSysteemTabelIntOpNaamAsync(Vestiging, NaamSysteemWaarde, Ophogen, "");
        }

        public static Task<int> HaalSysteemTabelIntOpNaamAsync(int Vestiging, string NaamSysteemWaarde, int Ophogen = 1, string ConnectString = "")
        {
            return Task.FromResult(VeiligeTeller(() => TellerOpNaam(TabelNaam(Vestiging, "BS"), NaamSysteemWaarde, Ophogen, ConnectString), "HaalSysteemTabelIntOpNaam " + NaamSysteemWaarde));
        }

        /// <summary>
        /// The text value (sWaarde) of row Volgnummer; "" when there is none. Reading does not step
        /// the counter, so the last argument (as callers pass it) does not change the result.
        /// </summary>
        public static Task<string> HaalSysteemTabelString(int Vestiging, int Volgnummer, string Prefix = "BS", int Ophogen = 0)
        {
            string sql = "select sWaarde from " + TabelNaam(Vestiging, Prefix) + " where Volgnummer = @volgnummer";
            try
            {
                DataTable dt = ScriptaMySql.LeesMetParameters("", sql, new MySqlParameter("@volgnummer", Volgnummer));
                return Task.FromResult(dt.Rows.Count == 0 ? "" : dt.Rows[0][0].ToString());
            }
            catch (Exception ex)
            {
                ScriptaMySql.Fout(ex, "SysteemTabel.HaalSysteemTabelString " + Volgnummer.ToString(), sql, false);
                return Task.FromResult("");
            }
        }

        /// <summary>
        /// Stores sWaarde and nWaarde in row Volgnummer, adding the row when it is missing.
        /// </summary>
        public static bool SchrijfSysteemTabel(int Vestiging, int Volgnummer, string Prefix, int Ophogen, string ConnectString, string sWaarde, int nWaarde)
        {
            string sql = "insert into " + TabelNaam(Vestiging, Prefix) + " (Volgnummer, sWaarde, nWaarde) values (@volgnummer, @swaarde, @nwaarde)"
                + " on duplicate key update sWaarde = @swaarde, nWaarde = @nwaarde";
            try
            {
                ScriptaMySql.VoerUitMetParameters(ConnectString, sql, new MySqlParameter("@volgnummer", Volgnummer),
                    new MySqlParameter("@swaarde", sWaarde ?? ""), new MySqlParameter("@nwaarde", nWaarde));
                return true;
            }
            catch (Exception ex)
            {
                ScriptaMySql.Fout(ex, "SysteemTabel.SchrijfSysteemTabel " + Volgnummer.ToString(), sql, false);
                return false;
            }
        }

        /// <summary>
        /// Errors are logged and give 0.
        /// </summary>
        private static int VeiligeTeller(Func<int> teller, string plaats)
        {
            try
            {
                return teller();
            }
            catch (Exception ex)
            {
                ScriptaMySql.Fout(ex, "SysteemTabel." + plaats, "", false);
                return 0;
            }
        }

        /// <summary>
        /// Steps counter Volgnummer by Ophogen and gives the new value. A missing counter is added
        /// (starting at Ophogen); with Ophogen 0 a missing row gives 0 and is not added.
        /// </summary>
        internal static int Teller(string Tabel, int Volgnummer, int Ophogen, string ConnectString)
        {
            return Stap(Tabel, "Volgnummer = @sleutel", Volgnummer,
                "insert into " + Tabel + " (Volgnummer, nWaarde, sWaarde) values (@sleutel, @waarde, '')", Ophogen, ConnectString);
        }

        /// <summary>
        /// As Teller, for the counter whose Omschrijving is Naam; a new one gets the next free
        /// Volgnummer.
        /// </summary>
        private static int TellerOpNaam(string Tabel, string Naam, int Ophogen, string ConnectString)
        {
            return Stap(Tabel, "Omschrijving = @sleutel", Naam,
                "insert into " + Tabel + " (Volgnummer, Omschrijving, nWaarde, sWaarde) select ifnull(max(Volgnummer), 0) + 1, @sleutel, @waarde, '' from " + Tabel, Ophogen, ConnectString);
        }

        /// <summary>
        /// Steps the counter row that Voorwaarde finds, in one transaction; Toevoegen adds a missing one.
        /// </summary>
        private static int Stap(string Tabel, string Voorwaarde, object Sleutel, string Toevoegen, int Ophogen, string ConnectString)
        {
            using (MySqlConnection con = new MySqlConnection(ScriptaMySql.Verbinding(ConnectString)))
            {
                con.Open();
                using (MySqlTransaction tr = con.BeginTransaction())
                {
                    int? huidig = LeesVoorUpdate(con, tr, "select nWaarde from " + Tabel + " where " + Voorwaarde + " order by Volgnummer limit 1 for update", Sleutel);
                    int waarde = (huidig ?? 0) + Ophogen;
                    if (huidig == null && Ophogen != 0)
                    {
                        Voer(con, tr, Toevoegen, Sleutel, waarde);
                    }
                    else if (huidig != null && Ophogen != 0)
                    {
                        Voer(con, tr, "update " + Tabel + " set nWaarde = @waarde where " + Voorwaarde, Sleutel, waarde);
                    }
                    tr.Commit();
                    return waarde;
                }
            }
        }

        private static int? LeesVoorUpdate(MySqlConnection con, MySqlTransaction tr, string sql, object sleutel)
        {
            using (MySqlCommand cmd = new MySqlCommand(sql, con, tr))
            {
                cmd.Parameters.AddWithValue("@sleutel", sleutel);
                object waarde = cmd.ExecuteScalar();
                if (waarde == null)
                {
                    return null;
                }
                return waarde == DBNull.Value ? 0 : Convert.ToInt32(waarde);
            }
        }

        private static void Voer(MySqlConnection con, MySqlTransaction tr, string sql, object sleutel, int waarde)
        {
            using (MySqlCommand cmd = new MySqlCommand(sql, con, tr))
            {
                cmd.Parameters.AddWithValue("@sleutel", sleutel);
                cmd.Parameters.AddWithValue("@waarde", waarde);
                cmd.ExecuteNonQuery();
            }
        }
    }
}
