/*
 * Builds MySQL query text for per-branch tables and shared tables and returns the results as
 * DataTables. Per-branch table names are "BS" + Program.VestigingString + a suffix, and shared
 * tables start with "BScc". Synchronous queries go through the dtAlgemeen(sql) overload chain.
 * That chain fills Program.ConnectString on first use, and when a query returns null it may ask
 * the user whether to retry, at most once every 300 seconds. Asynchronous queries go straight to
 * ScriptaMySql.dtAlgemeenAsync and skip both steps. Shared static state is the warning throttle
 * and flag, plus the cached date range for the doctor-availability table kept in
 * McbClass.dtAlleArtsBeschikbaar.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using ScriptaUtil;

namespace BeterSysUtil
{
    /// <summary>
    /// Static-only helper: every member is static, so the throttle fields and the availability
    /// cache are shared by every caller in the process.
    /// </summary>
    public class DataTabellen
    {
        /// <summary>
        /// Set when the type is first used, so no retry prompt can appear during the first 300
        /// seconds after that; afterwards it holds the time of the last prompt.
        /// </summary>
        private static DateTime LastTimeConnectionWarning = DateTime.Now;
        /// <summary>
        /// True while a retry dialog is open; any other failing dtAlgemeen(sql) call in that time
        /// returns its null result without opening a second dialog.
        /// </summary>
        private static bool prvNietGeluktMededeling = false;
        /// <summary>
        /// Escapes text for a single-quoted MySQL literal by doubling backslashes and single
        /// quotes; null becomes an empty string. Example: O'Brien becomes O''Brien and a\b becomes
        /// a\\b. Only text inside quotes goes through this; numbers are appended with ToString.
        /// </summary>
        private static string SqlTekst(string waarde)
        {
            if (waarde == null)
            {
                return "";
            }
            return waarde.Replace("\\", "\\\\").Replace("'", "''");
        }
        /// <summary>
        /// Shorthand for the server-1, non-read connection string.
        /// </summary>
        public static string ConnectString()
        {
            return DataTabellen.ConnectString(1, false);
        }
        /// <summary>
        /// Upserts the NL row in the branch language table, or sets Actief back to true if the key
        /// already exists. As async void it cannot be awaited, so callers cannot tell when the
        /// insert has finished or whether it failed.
        /// </summary>
        public static async void CreateDefaultTaalcode()
        {
            await Formulieren.RunSQLAsync("Insert into BS" + ScriptaUtil.Program.VestigingString + "Taalcodes (Taalcode, Omschrijving, Actief) values ('NL', 'Nederlands', true ) on duplicate key update Actief = true;", true);
        }
        /// <summary>
        /// Resolves to the same call as ConnectString(), ConnectString(1, false).
        /// </summary>
        public static string ConnectString(int Vestiging)
        {
            return DataTabellen.ConnectString(1, false);
        }
        /// <summary>
        /// The three FTP out values are received into locals and dropped; only the connection
        /// string is returned.
        /// </summary>
        public static string ConnectString(int Server, bool ReadString)
        {
            string FTPUser = "";
            string FTPPassword = "";
            string FTPLocation = "";
            return DataTabellen.ConnectString(Server, ReadString, out FTPUser, out FTPPassword, out FTPLocation);
        }
        /// <summary>
        /// Returns a one-column table with four rows in a fixed order: server 1 write, server 1
        /// read, server 2 read and server 3 read. Callers that index rows depend on this order.
        /// </summary>
        public static DataTable dtConnectstrings()
        {
            DataTable dtConnect = new DataTable();
            dtConnect.Columns.Add("Connectstring", typeof(string));
            dtConnect.Rows.Add(new object[] { DataTabellen.ConnectString(1, false) });
            dtConnect.Rows.Add(new object[] { DataTabellen.ConnectString(1, true) });
            dtConnect.Rows.Add(new object[] { DataTabellen.ConnectString(2, true) });
            dtConnect.Rows.Add(new object[] { DataTabellen.ConnectString(3, true) });
            return dtConnect;
        }
        public static string ConnectStringDeployment()
        {
            // Decrypted with Encryptie.Decrypt, using the MD5 hash of the key text as the key;
            // this decrypted value is what the method returns.
            string ConnectStringDeployment = Encryptie.Decrypt("dtYpXY44r0Jo8e0cHsx6v7GSTQ8YHH7xeQzA1jSJH+wzD9RG/iMfzegvsPP5quCIlnDuwBqU1Z6IW76O1f79CfB4jApzuO4gUWOzCkXrITRTMsv9GZTeQY4j9SK6GJNX", true, PhpCompatible.Md5Hash("<encryption-key>"));
            Encryptie.Decrypt("dtYpXY44r0Jo8e0cHsx6v7GSTQ8YHH7xoGchKavTY/MOolfekc7tpy/YgAApwc6kf7gi3dzTs5aW+A6eetttggTND3Xp9+CB1vDBIA5iUnW4fu7UqueQHC9ZKmr9/2mf", true, PhpCompatible.Md5Hash("<encryption-key>"));
            return ConnectStringDeployment;
        }
        public static string ConnectStringBinary(int Server)
        {
            // The decrypted string is the result for every Server value except 2.
            string sTemp = Encryptie.Decrypt("dtYpXY44r0Jo8e0cHsx6v7GSTQ8YHH7xeQzA1jSJH+wzD9RG/iMfzegvsPP5quCIlnDuwBqU1Z6IW76O1f79CfB4jApzuO4gUWOzCkXrITRTMsv9GZTeQd2xB7yxePx3eLx9q9RFB7Xe8rcwCvexIed/ajJmfD+qpnM2qVP7KeYEGspulyxTRrY9iyYX7Lghg61L5V10NQU=", true, PhpCompatible.Md5Hash("<encryption-key>"));
            // Server 2 gets a fixed literal connection string instead of the decrypted one.
            if (Server == 2)
            {
                return "server='192.168.38.99';uid=root;pwd=<password>;database=admin_betersys;CharSet=utf8;pooling=false; respect binary flags=false";
            }
            else
            {
                return sTemp;
            }
        }
        /// <summary>
        /// Full form of the connection-string lookup; the shorter overloads all end here.
        /// </summary>
        public static string ConnectString(int Server, bool ReadString, out string FTPUserLocal, out string FTPPasswordLocal, out string FTPLocationLocal)
        {
            // C# requires every out parameter to be assigned before return, so the FTP values are
            // set to empty strings and stay empty.
            FTPUserLocal = "";
            FTPPasswordLocal = ""; 
            FTPLocationLocal = "";
            // Decrypted with a different key hash from the binary and deployment strings; the same
            // string is returned for every Server and ReadString value.
            string ConnectString = Encryptie.Decrypt("lbmtieP+qi9r0QSHuO8Me4I5XJRw8CL52vr1TaUVUs/Kj5X/LoRdMR96YLt+NKEzHx3zgUx+aNQ26V6a5InVTF+wPblYPcPLHw+P0j1AxUYXMAuD7lQOF74xWqBQUEMypSAsTKjWCBFTr7wjZGbkzA==", true, PhpCompatible.Md5Hash("<encryption-key-2>"));
            return ConnectString;
        }
        /// <summary>
        /// Finds a patient's address for a date using up to three queries, each sorted with the
        /// newest start date first. First it tries addresses whose period covers the date (start on
        /// or before it, end after it). Next it tries open-ended addresses that started on or
        /// before it. Last it takes any address that started on or before it, including ended ones.
        /// Example: an address that ended before the date fails the first two queries and is
        /// returned by the third.
        /// </summary>
        public static async Task<DataTable> dtAdresActueel(System.DateTime DatumAdres, int PatientNummer)
        {
            // Built once and reused in all three queries.
            string AdresTabel = "BS" + ScriptaUtil.Program.VestigingString + "PatientAdres";
            //Eerst eens kijken naar adressen die geldig zijn voor de datum op het formulier en niet afgelopen zijn
            DataTable dt = await dtAlgemeenAsync("Select * from " + AdresTabel
                + " where (((" + AdresTabel + ".PatientNummer) = " + PatientNummer.ToString() + ") and ((" + AdresTabel + ".PAdrDatumIngang) <= " + ScriptaUtil.ScriptaMySql.MaakMySqlDatum(DatumAdres) + ") and ((" + AdresTabel + ".PAdrDatumEinde) > " + ScriptaUtil.ScriptaMySql.MaakMySqlDatum(DatumAdres) + ")) order by PAdrDatumIngang DESC;");

            // A null result from the first query means it failed; null is passed on unchanged so
            // callers can tell a failure from "no address".
            if(dt == null)
            {
                return null;
            }
            // In SQL, PAdrDatumEinde > date is never true for a NULL end date, so open-ended
            // addresses only show up in the second query.
            if(dt.Rows.Count > 0)
            {
                return dt;
            }
            //Als dat niet is gevonden komt deze query terug om het nieuwste adres te laten zien
            dt = await dtAlgemeenAsync("Select * from " + AdresTabel
                + " where (((" + AdresTabel + ".PatientNummer) = " + PatientNummer.ToString() + ") and ((" + AdresTabel + ".PAdrDatumIngang) <= " + ScriptaUtil.ScriptaMySql.MaakMySqlDatum(DatumAdres) + ") and (isnull(" + AdresTabel + ".PAdrDatumEinde))) order by PAdrDatumIngang DESC, PAdrNummer DESC;");

            // Second query also sorts by PAdrNummer descending, so of two open addresses with the
            // same start date the higher number comes first.
            if (dt.Rows.Count > 0)
            {
                return dt;
            }
            // Final fallback; its result, possibly an empty table, is returned as is.
            dt = await dtAlgemeenAsync("Select * from " + AdresTabel
                + " where (((" + AdresTabel + ".PatientNummer) = " + PatientNummer.ToString() + ") and ((" + AdresTabel + ".PAdrDatumIngang) <= " + ScriptaUtil.ScriptaMySql.MaakMySqlDatum(DatumAdres) + ")) order by PAdrDatumIngang DESC, PAdrNummer DESC;");
            return dt;
        }
        /// <summary>
        /// Every contract row of the current branch, with no filter.
        /// </summary>
        public static async Task<DataTable> dtZKVContract()
        {
            return await dtAlgemeenAsync("select * from BS" + ScriptaUtil.Program.VestigingString + "ZKVContract");
        }
        /// <summary>
        /// A Vestiging of -1 or lower reads the shared standard table. Any higher value reads the
        /// branch table named from Program.VestigingString, not from the Vestiging argument. A
        /// WebTekstNummer of 0 returns all rows; any other value returns the single row whose
        /// volgnummer matches.
        /// </summary>
        public static async Task<DataTable> dtWebTeksten(int Vestiging, int WebTekstNummer)
        {
            string sBSccWebTekstenStandaard = "BSccWebTekstenStandaard";//moet er een zijn voor elk vestiging.
            if (Vestiging > -1)
            {
                sBSccWebTekstenStandaard = "BS"+ScriptaUtil.Program.VestigingString+"WebTeksten";
            }
            // Placeholder; both branches below overwrite it.
            string sql = "nog niets";
            if (WebTekstNummer == 0)
            {
                sql = "select * from " + sBSccWebTekstenStandaard;
            }
            else
            {
                sql = "select * from " + sBSccWebTekstenStandaard + " where (((" + sBSccWebTekstenStandaard + ".volgnummer) = " + WebTekstNummer.ToString() + "));";
            }
            
            return await dtAlgemeenAsync(sql);
        }
        /// <summary>
        /// Column settings for one source table, matched on the escaped table name.
        /// </summary>
        public static async Task<DataTable> dtStdDgvColumns(string BronTabel)
        {
            return await dtAlgemeenAsync("Select * from BSccStdDgvColumns where (((BSccStdDgvColumns.Tabel) = '" + SqlTekst(BronTabel) + "'));");
        }
        /// <summary>
        /// Naming-use options ordered by their number; the MySqlServer argument is not part of the
        /// query.
        /// </summary>
        public static async Task<DataTable> dtKeuzeNaamgebruik(int MySqlServer)
        {
            return await dtAlgemeenAsync("Select * from BSccNaamGebruik order by NummerNaamGebruik;");
        }
        /// <summary>
        /// Main synchronous query entry. It runs the SQL on the default server and returns the
        /// result table, which can be empty or null. If the query returns null, more than 300
        /// seconds have passed since the last prompt, and no prompt is open, the user is asked
        /// whether to retry. An exception anywhere inside is reported in the background and turns
        /// into an empty DataTable, so callers must handle both null and empty results.
        /// </summary>
        public static System.Data.DataTable dtAlgemeen(string sql)
        {
            // Phase marker that only appears in the error report: 1 = query returned, 10 = null
            // result, 20 = throttle passed, 30 = prompt shown, 40 = retry declined, 50 = other
            // prompt open, 60 = empty table, 200 = normal return.
            int i = 0;
            try
            {
                DataTable rValue = DataTabellen.dtAlgemeen(sql, "RetourTabel", Program.MySQLServer, true);
                i = 1;
                if (rValue == null)
                {
                    i = 10;
                    // Throttle: a prompt only appears if more than 300 seconds have passed since
                    // the last one. Example: a failure 100 seconds after a prompt skips this block
                    // and the null result is returned at the end without any message.
                    if (DateTime.Now.AddSeconds(-300) > LastTimeConnectionWarning)
                    {
                        i = 20;
                        // The timestamp is updated before the dialog opens, so failures while it
                        // is open, or in the next 300 seconds, are not prompted again.
                        LastTimeConnectionWarning = DateTime.Now;
                        if (prvNietGeluktMededeling == false)
                        {
                            i = 30;
                            prvNietGeluktMededeling = true;
                            // The dialog shows the SQL; answering Yes copies it to the clipboard
                            // and retries.
                            if (ScriptaMessageBoxNew.Show("Niet gelukt om data op te halen, nogmaals proberen? \r\nBij nee wordt code na de nodige foutmeldingen afgebroken" + "\r\n\r\n" + "Aangeboden SQL: " + sql, "Lege datatable", MessageBoxButtons.YesNo, MessageBoxIcon.None, true, "","n/a" ) == DialogResult.Yes)
                            {
                                Clipboard.SetText(sql);
                                // Only when ScriptaMedewerker is set can the user edit the SQL
                                // before the retry; clearing the box returns the null result
                                // without retrying.
                                if (ScriptaUtil.Program.ScriptaMedewerker)
                                {
                                    sql = InputBox.Show("SQL uit te voeren (is ook naar clipboard gekopieerd", "SQL", sql).Text;
                                    if (sql == "")
                                    {
                                        return rValue;
                                    }
                                }
                                // The flag is cleared before the recursive call so the retry is
                                // not seen as blocked by an open prompt. The timestamp was just
                                // refreshed, though, so a retry that fails again within 300
                                // seconds returns null without a new prompt.
                                prvNietGeluktMededeling = false;
                                // The retry runs the whole method again, possibly with edited SQL,
                                // and its result is returned instead of the first one.
                                return DataTabellen.dtAlgemeen(sql);
                            }
                            else
                            {
                                // Declined: the flag is cleared and the null result is returned to
                                // the caller.
                                i = 40;
                                prvNietGeluktMededeling = false;
                                return rValue;
                            }
                        }
                        else
                        {
                            // Another call's prompt is still open, so null is returned at once.
                            i = 50;
                            return rValue;
                        }
                    }
                }
                else if (rValue.Rows.Count == 0)
                {
                    // An empty result is not treated as a failure; it only sets the phase marker
                    // and is returned normally.
                    i = 60;
                }
                i = 200;
                return rValue;
            }
            catch (Exception ex)
            {
                // The error report goes through FireAndForget, so it is not awaited and the caller
                // gets the empty DataTable right away. The report includes the phase number, the
                // exception message and the SQL.
                clAsync.FireAndForget(ScriptaUtil.Formulieren.ScriptaFoutmelding("SQL BeterSys geeft foutmelding" + "\r\n" + "Fase:" + i.ToString() + "\r\n" + ex.Message, "BeterSysUtil.DataTables.dtAlgemeen", sql));
                return new DataTable();
            }
        }
        /// <summary>
        /// Uses the default result-table name "RetourTabel".
        /// </summary>
        public static DataTable dtAlgemeen(string sql, int ServerNummer)
        {
            return DataTabellen.dtAlgemeen(sql, "RetourTabel", ServerNummer);
        }
        public static DataTable dtAlgemeen(string sql, string NaamRetourTabel, int ServerNummer)
        {
            // Passes EersteKeer as true.
            return DataTabellen.dtAlgemeen(sql, NaamRetourTabel, ServerNummer, true);
        }
        public static DataTable dtAlgemeen(string sql, string NaamRetourTabel, int ServerNummer, bool EersteKeer)
        {
            // Lazy initialisation: the first call with an empty Program.ConnectString stores the
            // server-1 write string, and later calls reuse it.
            if (Program.ConnectString == "")
            {
                Program.ConnectString = DataTabellen.ConnectString(1, false);
            }
            return DataTabellen.dtAlgemeen(sql, NaamRetourTabel, Program.ConnectString, EersteKeer, ServerNummer);
        }
        /// <summary>
        /// End of the synchronous chain. Only sql and ConnectString reach the library call;
        /// NaamRetourTabel, EersteKeer and ServerNummer are accepted but not passed on.
        /// </summary>
        public static DataTable dtAlgemeen(string sql, string NaamRetourTabel, string ConnectString, bool EersteKeer, int ServerNummer) //EersteKeer = "Direct doorgaan of laten zien dat dit niet lukt.
        {
            return ScriptaUtil.ScriptaMySql.dtAlgemeen(sql, ConnectString, "", true);
        }
        /// <summary>
        /// Asynchronous path: it passes an empty connection string and the table name "Terug". It
        /// skips the Program.ConnectString initialisation and the retry prompt, so failures come
        /// back from the library unchanged.
        /// </summary>
        public static async Task<DataTable> dtAlgemeenAsync(string sql)
        {
            return await ScriptaUtil.ScriptaMySql.dtAlgemeenAsync(sql, "", "Terug", false);
        }
        /// <summary>
        /// Age in completed years on today's date. It compares month first, then day, with the
        /// birth date. Example: born on the 15th of a month and today is the 10th of that month, so
        /// the day is not yet reached and the year difference is reduced by 1. A birth date of 29
        /// February counts as reached on 1 March in non-leap years, because on 28 February the day
        /// check 29 &lt;= 28 fails.
        /// </summary>
        public static int BerekenLeeftijd(System.DateTime GeboorteDatum)
        {
			// Birth month already passed this year: the full year difference applies.
			if (GeboorteDatum.Month < System.DateTime.Today.Month) {
				return System.DateTime.Today.Year - GeboorteDatum.Year;
			}
			// Birth month still to come: one year less.
			if (GeboorteDatum.Month > System.DateTime.Today.Month) {
				return System.DateTime.Today.Year - GeboorteDatum.Year - 1;
			}
			// Same month: the birthday counts as reached on the day itself.
			if (GeboorteDatum.Day <= System.DateTime.Today.Day) {
				return System.DateTime.Today.Year - GeboorteDatum.Year;
			}
            return System.DateTime.Today.Year - GeboorteDatum.Year - 1;
        }
        /// <summary>
        /// Agenda for one date with patient, specialism, doctor, salon and location data joined in.
        /// The inner joins drop appointments whose patient or specialism has no match. The outer
        /// joins keep appointments without a doctor, salon or location. The three WHERE variants
        /// each leave one parenthesis open, and the closing parenthesis is added just before ORDER
        /// BY. Any extra condition must therefore be appended between them.
        /// </summary>
        public static async Task<DataTable> dtAfsprakenAgendaAsync(int Vestiging, DateTime Datum, bool AlleAfspraken, bool ToonBehandeldeAfspraken, int MySqlServer = 1, int ArtsNummer = 0, int Locatie = 0, bool InclAfspraakNieuw = false)
        {
            string q = "Select Afspraken.*, Patient.*, Artsen.*, Salon.*, Specialismen.*, Locaties.* ";
            q = q + "from BS" + ScriptaUtil.Program.VestigingString + "Afspraken as Afspraken ";
            q = q + " inner join BS" + ScriptaUtil.Program.VestigingString + "Patient as Patient on Afspraken.PatientNummer = Patient.PatientNummer ";
            q = q + " inner join BS" + ScriptaUtil.Program.VestigingString + "Specialismen as Specialismen on Afspraken.AfsprSpecialisme = Specialismen.SpecialismeCode ";
            // The joined user SQL is placed after the inner joins and before the outer joins; its
            // text comes from Formulieren.GebruikerInnerJoinSQL.
            q = q + Formulieren.GebruikerInnerJoinSQL();
            q = q + " left outer join BS" + ScriptaUtil.Program.VestigingString + "Artsen as Artsen on Afspraken.ArtsNummer = Artsen.ArtsNummer " ;
            q = q + " left outer join BS" + ScriptaUtil.Program.VestigingString + "SchoonheidsSalon as Salon on Afspraken.SchoonheidsSalonNummer = Salon.SchoonheidsSalonNummer " ;
            q = q + " left outer join BS" + ScriptaUtil.Program.VestigingString + "Locaties as Locaties on Afspraken.AfsprLocatie = Locaties.LocatieNummer ";
            // AlleAfspraken returns every appointment on the date, including cancelled and treated
            // ones, and takes priority over ToonBehandeldeAfspraken.
            if (AlleAfspraken)
            {
                q = q + " WHERE (((AfsprDatum) = " + ScriptaMySql.MaakMySqlDatum(Datum,true) + ")";
            }
            else if(ToonBehandeldeAfspraken)
            {
                // Cancelled appointments are always excluded here. AfsprNieuw is only filtered
                // when new appointments are not to be included.
                if (!InclAfspraakNieuw)
                {
                    // InclAfspraakNieuw is false on this path, so bool.ToString writes False,
                    // which MySQL reads as its FALSE keyword (0).
                    q = q + " WHERE (((AfsprDatum) = " + ScriptaMySql.MaakMySqlDatum(Datum, true) + ") and ((AfsprNieuw) = " + InclAfspraakNieuw.ToString() + ") "
                        + " and ((AfsprGeannuleerd) = 0) ";
                }
                else
                {
                    q = q + " WHERE (((AfsprDatum) = " + ScriptaMySql.MaakMySqlDatum(Datum, true) + ") and ((AfsprGeannuleerd) = 0) ";
                }
            }
            else
            {
                // Default view: only open appointments, neither treated nor cancelled.
                q = q + " WHERE (((AfsprDatum) = " + ScriptaMySql.MaakMySqlDatum(Datum,true) + ") and ((AfsprBehandeld) = 0) " 
                    + " and ((AfsprGeannuleerd) = 0)"; 
            }
            // A value of 0 for ArtsNummer or Locatie means no filter; each filter is added with
            // and inside the still-open parenthesis.
            if (ArtsNummer != 0)
            {
                q = q + " and (( Afspraken.ArtsNummer) = " + ArtsNummer.ToString() + ")";
            }
            if (Locatie != 0)
            {
                q = q + " and (( Afspraken.AfsprLocatie) = " + Locatie.ToString() + ")";
            }
            q = q + ") ORDER BY AfsprTijd;";
            return await DataTabellen.dtAlgemeenAsync(q);
        }
        /// <summary>
        /// With ZKVNummer 0 it lists insurers by short name, active ones only unless OokNietActief
        /// is set. Any other number returns that one insurer whatever its active flag.
        /// </summary>
        public static async Task<DataTable> dtZiekteKostenVerzekeraars(int ZKVNummer, bool OokNietActief = false)
        {
            string sql = "Niks";
            string sBSccZiektekostenVerzekeraars = "BSccZiektekostenVerzekeraars";
            if (ZKVNummer == 0)
            {
                if (OokNietActief)
                {
                    sql = "select * from "  + sBSccZiektekostenVerzekeraars + " order by ZKVRoepnaam;";

                }
                else
                {
                    sql = "select * from " + sBSccZiektekostenVerzekeraars + " where ZKVActief = true order by ZKVRoepnaam;";
                }
            }
            else
            {
                sql = "select * from " + sBSccZiektekostenVerzekeraars + " where ZKVNummer = " + ZKVNummer.ToString() + ";";
            }
            return await dtAlgemeenAsync(sql);
        }
        /// <summary>
        /// Fixed column list for one doctor on one date, ordered by time. ArtsNummer is compared
        /// literally, so 0 matches rows stored with doctor 0, not all doctors.
        /// </summary>
        public static DataTable dtAfspraken(int Vestiging, int ArtsNummer, DateTime Datum)
        {
            string sBSAfspraken = "BS" + ScriptaUtil.Program.VestigingString + "Afspraken";
            return DataTabellen.dtAlgemeen("select AfsprBevestigd, AfspraakNummer, PatientNummer, ArtsNummer, ArtsVoorkeur, AfsprDatum, AfsprTijd, AfsprOpmerking, AfsprGeannuleerd, " +
                " AfsprNieuw, AfsprNoShow, AfsprDuur, AfsprWachtkamer, AfsprLocatie, AfsprFacility " +
                " from " + sBSAfspraken + " where (((" + sBSAfspraken + ".AfsprDatum) = " + ScriptaMySql.MaakMySqlDatum(Datum,true) + ") " +
                " and ((" + sBSAfspraken + ".ArtsNummer) = " + ArtsNummer.ToString() + ")) order by AfsprTijd;");
        }
        /// <summary>
        /// With UniekDatumSpecialisme it returns only the distinct date, location and specialism
        /// combinations instead of full rows; both forms share the same order.
        /// </summary>
        public static DataTable dtAfspraakBeschikbaar(int Vestiging, bool UniekDatumSpecialisme = false)
        {
            string sBSAfspraakBeschikbaar = "BS" + ScriptaUtil.Program.VestigingString + "AfspraakBeschikbaar";
            string sql = "niks";
            if (!UniekDatumSpecialisme)
            {
                sql = "Select * from " + sBSAfspraakBeschikbaar + " order by AfspraakBLocatie, SpecialismeNummer";
            }
            else
            {
                sql = "Select distinct AfspraakBDatum, AfspraakBLocatie, SpecialismeNummer from " + sBSAfspraakBeschikbaar + " order by AfspraakBLocatie, SpecialismeNummer";
            }
            return DataTabellen.dtAlgemeen(sql);
        }
        /// <summary>
        /// Distinct pharmacy places, for filling a place picker before calling dtApotheekPerPlaats.
        /// </summary>
        public static DataTable dtApotheekPlaatsen(int MySqlServer)
        {
            return DataTabellen.dtAlgemeen("select distinct ApotheekPlaats from BSccApotheken order by ApotheekPlaats;");
        }
        /// <summary>
        /// Pharmacies in one place, matched on the escaped place name and sorted by short name.
        /// </summary>
        public static DataTable dtApotheekPerPlaats(string PlaatsNaam)
        {
            return DataTabellen.dtAlgemeen("Select * from BSccApotheken where (((BSccApotheken.ApotheekPlaats) = '" + SqlTekst(PlaatsNaam) + "')) Order by ApotheekRoepnaam;");
        }
        /// <summary>
        /// Every row of the shared UZOVI table.
        /// </summary>
        public static DataTable dtZKVUzovi(int MySqlServer)
        {
            string sBSccZKVUzovi = "BSccZKVUzovi";
            return DataTabellen.dtAlgemeen("select * from " + sBSccZKVUzovi + " ;");
        }
        /// <summary>
        /// Builds the date literal by hand as year-month-day, with month and day zero-padded to two
        /// digits. Example: month 3 and day 5 give "-03-05". The columns are renamed to English
        /// aliases (Appointment, Patient, Doctor, AppDate, AppTime, AppLength), so callers read
        /// those names.
        /// </summary>
        public static DataTable dtAppointments(int Vestiging, DateTime Datum)
        {
            string sBSAfspraken = "BS" + ScriptaUtil.Program.VestigingString + "Afspraken";
            string sDatum = Datum.Year.ToString() + "-" + Datum.Month.ToString().PadLeft(2,'0') + "-"  + Datum.Day.ToString().PadLeft(2,'0');
            return DataTabellen.dtAlgemeen("Select AfspraakNummer as Appointment, PatientNummer as Patient, ArtsNummer as Doctor, " +
                "AfsprDatum as AppDate, AfsprTijd as AppTime, AfsprDuur as AppLength from " + sBSAfspraken + " where (((" + sBSAfspraken + ".AfsprDatum) = '" + sDatum + "'));");
        }
        /// <summary>
        /// Default weekly availability of one doctor, with the location description. The inner join
        /// drops rows whose location number is missing from the locations table.
        /// </summary>
        public static DataTable dtArtsBeschikbaarDefault(int Vestiging, int ArtsNummer)
        {
            string sBSArtsBeschikbaarDefault = "BS" + ScriptaUtil.Program.VestigingString + "ArtsBeschikbaarDefault";
            string sBSLocaties = "BS" +ScriptaUtil.Program.VestigingString + "Locaties";
            return DataTabellen.dtAlgemeen("Select ArtsBDnummer, ArtsNummer, ArtsBDDOW, ArtsBDLocatie, ArtsBDTijdVanaf, ArtsBDTijdEinde, LocatieOmschrijving from " + sBSArtsBeschikbaarDefault + " INNER JOIN  " + sBSLocaties + " ON " + sBSArtsBeschikbaarDefault + ".ArtsBDLocatie = " + sBSLocaties + ".LocatieNummer " +
                " where (((" + sBSArtsBeschikbaarDefault + ".ArtsNummer) = " + ArtsNummer.ToString() + "));");
        }
        /// <summary>
        /// Weekday lookup with DOW 0 for Sunday up to 6 for Saturday, the same numbering as .NET
        /// DayOfWeek, so (int)date.DayOfWeek can be matched against DOW.
        /// </summary>
        public static DataTable dtWeekDagen()
        {
            System.Data.DataTable dtWD = new System.Data.DataTable { Columns = { { "DOW", typeof(System.Int32) }, { "Naam", typeof(System.String) } } };
            DataRow drWD = dtWD.NewRow();
            drWD["DOW"] = 0;
            drWD["Naam"] = "Zondag";
            dtWD.Rows.Add(drWD);
            drWD = dtWD.NewRow();
            drWD["DOW"] = 1;
            drWD["Naam"] = "Maandag";
            dtWD.Rows.Add(drWD);
            drWD = dtWD.NewRow();
            drWD["DOW"] = 2;
            drWD["Naam"] = "Dinsdag";
            dtWD.Rows.Add(drWD);
            drWD = dtWD.NewRow();
            drWD["DOW"] = 3;
            drWD["Naam"] = "Woensdag";
            dtWD.Rows.Add(drWD);
            drWD = dtWD.NewRow();
            drWD["DOW"] = 4;
            drWD["Naam"] = "Donderdag";
            dtWD.Rows.Add(drWD);
            drWD = dtWD.NewRow();
            drWD["DOW"] = 5;
            drWD["Naam"] = "Vrijdag";
            dtWD.Rows.Add(drWD);
            drWD = dtWD.NewRow();
            drWD["DOW"] = 6;
            drWD["Naam"] = "Zaterdag";
            dtWD.Rows.Add(drWD);
            return dtWD;
        }
        /// <summary>
        /// Default availability for active doctors only, with ArtsNummer 0 meaning all active
        /// doctors.
        /// </summary>
        public static DataTable dtArtsenBeschikbaarDefault(int Vestiging, int MySqlServer, int ArtsNummer)
        {
            string sBSIn = "";
            
            string sBSArtsBeschikbaarDefault = "BS" + ScriptaUtil.Program.VestigingString + "ArtsBeschikbaarDefault";
            sBSIn = "Select ArtsBeschikbaarDefault.* from " + sBSArtsBeschikbaarDefault + " as ArtsBeschikbaarDefault inner join BS" + ScriptaUtil.Program.VestigingString + "Artsen as Artsen on ArtsBeschikbaarDefault.ArtsNummer = Artsen.ArtsNummer where ArtsActief = true";
            if (ArtsNummer != 0)
            {
                sBSIn = sBSIn + " and Artsen.ArtsNummer = " + ArtsNummer.ToString();
            }
            sBSIn = sBSIn + ";";
            return DataTabellen.dtAlgemeen(sBSIn);

        }
        /// <summary>
        /// One patient row, or an empty table if the number does not exist.
        /// </summary>
        public static DataTable dtPatient(int PatientNummer)
        {
            string sBSPatient = "BS" + ScriptaUtil.Program.VestigingString + "Patient";
            return DataTabellen.dtAlgemeen("Select * from " + sBSPatient + " WHERE (((" + sBSPatient + ".PatientNummer) = " + PatientNummer.ToString() + "));");
        }
        /// <summary>
        /// Date range of the rows now held in McbClass.dtAlleArtsBeschikbaar.
        /// Convert.ToDateTime(null) gives DateTime.MinValue, so the first request never matches and
        /// always loads.
        /// </summary>
        static System.DateTime dateAlleArtsBeschikbaarDatumVanaf = System.Convert.ToDateTime(null);
        static System.DateTime dateAlleArtsBeschikbaarDatumEinde = System.Convert.ToDateTime(null);
        /// <summary>
        /// Availability between two dates, served from a cache. The full range is reloaded when the
        /// cache has no rows or either date differs from the cached range. It is then filtered in
        /// memory with DataTable.Select. An ArtsNummer of -1 or lower means all doctors.
        /// TijdGeblokkeerd 1 keeps unblocked rows, 2 keeps blocked rows, and any other value keeps
        /// both. Example: ArtsNummer 7 with TijdGeblokkeerd 1 gives the filter ArtsNummer = 7 and
        /// TijdGeblokkeerd = false.
        /// </summary>
        public static DataTable dtArtsBeschikbaar(int Vestiging, DateTime DatumVanaf, DateTime DatumEinde, bool Dutch, int ArtsNummer, int TijdGeblokkeerd)
        {
            // An empty cached result counts as "not loaded", so a range with no availability is
            // queried again on every call.
            if((McbClass.dtAlleArtsBeschikbaar.Rows.Count == 0) || (dateAlleArtsBeschikbaarDatumVanaf != DatumVanaf) || (dateAlleArtsBeschikbaarDatumEinde != DatumEinde))
            {
                string sSQLArtsBeschikbaar = "Select * from BS" + ScriptaUtil.Program.VestigingString + "ArtsBeschikbaar as ArtsBeschikbaar " +
                    " inner join  BS" + ScriptaUtil.Program.VestigingString + "Artsen  as Artsen " +
                    " on ArtsBeschikbaar.ArtsNummer = Artsen.ArtsNummer " +
                    " inner join BS" + ScriptaUtil.Program.VestigingString + "Locaties as Locaties " +
                    " on ArtsBeschikbaar.LocatieNummer = Locaties.LocatieNummer " +
                    " where " +
                    " ArtsBDatum >= " + ScriptaMySql.MaakMySqlDatum(DatumVanaf) + " and " +
                    " ArtsBDatum <= " + ScriptaMySql.MaakMySqlDatum(DatumEinde);

                DataTable dtNieuw = DataTabellen.dtAlgemeen(sSQLArtsBeschikbaar);
                // On a failed load the cache and its dates are left untouched, and an empty table
                // with no columns is returned.
                if (dtNieuw == null)
                {
                    return new DataTable();
                }

                // The range is stored only after a successful load, so cache and dates stay in
                // step.
                dateAlleArtsBeschikbaarDatumVanaf = DatumVanaf;
                dateAlleArtsBeschikbaarDatumEinde = DatumEinde;

                McbClass.dtAlleArtsBeschikbaar = dtNieuw;
            }
            string sFilter = "";
            int iFilterCount = 0;
            // ArtsNummer 0 is a real filter value here; only negative values skip it.
            if (ArtsNummer > -1)
            {
                sFilter = sFilter + "ArtsNummer = " + ArtsNummer.ToString();
                iFilterCount++;
            }
            // and is only needed when both a doctor filter and a time filter are present; an empty
            // filter string makes Select return every row.
            if (iFilterCount > 0){
                if (TijdGeblokkeerd == 1 || TijdGeblokkeerd == 2) {
                    sFilter = sFilter + " and ";
                }
            }
            if (TijdGeblokkeerd == 1){
                sFilter = sFilter + " TijdGeblokkeerd = false ";
            }
            else if (TijdGeblokkeerd == 2){
                sFilter = sFilter + " TijdGeblokkeerd = true ";
            }
            DataRow[] drBeschikbaar = McbClass.dtAlleArtsBeschikbaar.Select(sFilter);
            // GetUpperBound(0) > -1 means at least one row. CopyToDataTable throws on an empty
            // sequence, so that case returns Clone instead: the same columns with no rows.
            if (drBeschikbaar.GetUpperBound(0) > -1)
            {
                return drBeschikbaar.CopyToDataTable();
            }
            else
            {
                return McbClass.dtAlleArtsBeschikbaar.Clone();
            }
        }
        /// <summary>
        /// Doctor-specialism links for one escaped specialism code. The active filter closes the
        /// open WHERE parenthesis itself; otherwise ");" closes it.
        /// </summary>
        public static DataTable dtArtsenMetSpecialisme(int Vestiging, string SpecialismeCode, bool AlleenActief)
        {
            string sBSArtsSpecialismen = "BS" + ScriptaUtil.Program.VestigingString + "ArtsSpecialismen";
            string sql = "Niks";
            sql = "Select * from " + sBSArtsSpecialismen + " Where (((" + sBSArtsSpecialismen + ".Specialismecode) = '" + SqlTekst(SpecialismeCode) + "')";
            if (AlleenActief)
            {
                sql = sql + " and ((ArtsSpecialismeActief) = true));";
            }
            else
            {
                sql = sql + ");";
            }
            return dtAlgemeen(sql);
        }
        /// <summary>
        /// Specialisms of one doctor, built with the same open-parenthesis pattern as
        /// dtArtsenMetSpecialisme.
        /// </summary>
        public static DataTable dtArtsSpecialismen(int Vestiging, int ArtsNummer, bool SpecialismeActief)
        {
            string sBSArtsSpecialismen = "BS" + ScriptaUtil.Program.VestigingString + "ArtsSpecialismen";
            string sql = "Niks";
            sql = "Select * from " + sBSArtsSpecialismen + " Where (((" + sBSArtsSpecialismen + ".ArtsNummer) = " + ArtsNummer.ToString() + ")";
            if (SpecialismeActief)
            {
                sql = sql + " and (( ArtsSpecialismeActief) = true));";
            }
            else
            {
                sql = sql + ");";
            }
            return dtAlgemeen(sql);
        }
        /// <summary>
        /// Questions for a specialism joined with their question text, ordered by VraagVolgorde.
        /// VraagNummer -1 returns all of them; any other value narrows to that one question.
        /// </summary>
        public static DataTable dtPatientVragenSpecialisme(int Vestiging, string Specialisme, int VraagNummer)
        {
            string sTabel1 = "BS" + ScriptaUtil.Program.VestigingString + "PatientVragen";
            string sTabel2 = "BS" + ScriptaUtil.Program.VestigingString + "PatientVragenSpecialisme";
            string sql2 = "SELECT VraagSpecialismeNummer, " + sTabel2 + ".vraagnummer, VraagVolgorde,  specialismenummer, vraagactief, vraagverplicht, vraag, vraaggeldigheid FROM " + sTabel2 + " INNER JOIN " + sTabel1 + " ON " + sTabel2 + ".Vraagnummer = " + sTabel1 + ".VraagNummer ";
            if (VraagNummer == -1)
            {
                sql2 = sql2 + " WHERE (((" + sTabel2 + ".SpecialismeNummer) ='" + SqlTekst(Specialisme) + "'))";
            }
            else
            {
                sql2 = sql2 + "  where (((" + sTabel2 + ".SpecialismeNummer) = '" + SqlTekst(Specialisme) + "') and ((" + sTabel2 + ".VraagNummer) = " + VraagNummer.ToString() + "))";
            }
            sql2 = sql2 + " Order by vraagvolgorde;";
            return dtAlgemeen(sql2);
        }
        /// <summary>
        /// Every question of the branch, with no filter or order.
        /// </summary>
        public static DataTable dtPatientVragen(int Vestiging)
        {
            string sBSPatientVragen = "BS" + ScriptaUtil.Program.VestigingString + "PatientVragen";
            return DataTabellen.dtAlgemeen("Select * from " + sBSPatientVragen);
        }
        /// <summary>
        /// A negative Vestiging reads the shared specialism table. Otherwise the branch table is
        /// used, with optional conditions collected in sql2. Each condition starts with " and ",
        /// and Substring(4) removes the leading " and" before wrapping them in WHERE. Example: with
        /// both flags active, sql2 is " and ((SpecialismeActief) = 1) and ((SpecialismeWebsite) =
        /// 1) ", which becomes where ( ((SpecialismeActief) = 1) and ((SpecialismeWebsite) = 1) ).
        /// </summary>
        public static DataTable dtSpecialismen(int Vestiging, bool allespecialismen = false, bool AlleenWebsiteSpecialismen = false)
        {
            string sql = "Leeg";
            string sql2 = "";
            string BSccSpecialisme = "BSccSpecialisme";
            string sBSSpecialismen = "BS" + ScriptaUtil.Program.VestigingString + "Specialismen";

            if (Vestiging < 0)
            {
                BSccSpecialisme = "BSccSpecialisme";
                sql = "Select * from BSccSpecialisme order by SpecialismeCode;";
            }
            else
            {
                sql = " Select * from " + sBSSpecialismen;
                if (!allespecialismen)
                {
                    sql2 = sql2 + " and ((SpecialismeActief) = 1)";
                }
                if (AlleenWebsiteSpecialismen)
                {
                    sql2 = sql2 + " and ((SpecialismeWebsite) = 1) ";
                }
                if (sql2.Length > 0)
                {
                    sql = sql + " where (" + sql2.Substring(4) + ")";
                }
                sql = sql + " order by SpecialismeCode;";
            }
            return DataTabellen.dtAlgemeen(sql);
        }
        /// <summary>
        /// All groups are ordered by ArtikelGroep; the active-only query has no ORDER BY, so its
        /// row order is whatever the server returns.
        /// </summary>
        public static DataTable dtArtikelGroep(int Vestiging, bool AlleenActief)
        {
            string sql = "Leeg";
            string sBSArtikelGroep = "BS" + ScriptaUtil.Program.VestigingString + "ArtikelGroep";
            if(AlleenActief == false)
            {
                sql = "Select * from " + sBSArtikelGroep + " order by ArtikelGroep;";
            }
            else
            {
                sql = "Select * from " + sBSArtikelGroep + " WHERE (((ArtikelGroepActief) = 1));";
            }
            return DataTabellen.dtAlgemeen(sql);
        }
        /// <summary>
        /// AlleenHuidig limits the result to administrations marked current.
        /// </summary>
        public static DataTable dtAdministraties(int Vestiging, bool AlleenHuidig)
        {
            string sql = "";
            string sBSAdministraties = "BS" + ScriptaUtil.Program.VestigingString + "Administraties";
            if (AlleenHuidig)
            {
                sql = "select * from " + sBSAdministraties + " where (((" + sBSAdministraties + ".AdministratieCurrent) = true));";
            }
            else
            {
                sql = "select * from " + sBSAdministraties + ";";
            }
            return DataTabellen.dtAlgemeen(sql);
        }
        /// <summary>
        /// Only the number and description columns, for filling a location list.
        /// </summary>
        public static DataTable dtLocatiesReader(int Vestiging)
        {
            string sBSLocaties = "BS" + ScriptaUtil.Program.VestigingString + "Locaties";
            return DataTabellen.dtAlgemeen("select LocatieNummer, LocatieOmschrijving from " + sBSLocaties + ";");
        }
        /// <summary>
        /// Care types for one escaped specialism code, optionally only active ones.
        /// </summary>
        public static DataTable dtZorgtypes(bool AlleenActief, string SpecialismeCode)
        {
            string q = "Test";
            string BSccZorgtypes = "BSccZorgtypes";
            if(AlleenActief == true)
            {
                q = "select ZorgtypeCode, ZorgtypeOmschrijving, ZorgtypeActief from " + BSccZorgtypes + " WHERE (((ZorgtypeActief) = 1) and ((SpecialismeCode) = '" + SqlTekst(SpecialismeCode) + "'));";
            }
            else
            {
                q = "select ZorgtypeCode, ZorgtypeOmschrijving, ZorgtypeActief from " + BSccZorgtypes + " WHERE (((SpecialismeCode) = '" + SqlTekst(SpecialismeCode) + "'));";
            }
            return DataTabellen.dtAlgemeen(q);
        }
        /// <summary>
        /// Treatment codes and descriptions for one escaped specialism code.
        /// </summary>
        public static DataTable dtBehandelAs(string SpecialismeCode)
        {
            string BSccBehandelcode = "BSccBehandelcode";
            return DataTabellen.dtAlgemeen("select Behandelcode, BehandelcodeOmschrijving from " + BSccBehandelcode + 
                " WHERE (((SpecialismeCode) = '" + SqlTekst(SpecialismeCode) + "'));");
        }
        /// <summary>
        /// ApotheekNummer 0 lists pharmacies, active ones only when AlleenActief is set; any other
        /// number returns that one pharmacy whatever its active flag.
        /// </summary>
        public static DataTable dtApotheken(bool AlleenActief, int ApotheekNummer)
        {
            string sql = "nog niet gedefinieerd";
            if (ApotheekNummer == 0)
            {
                if (AlleenActief == false)
                {
                    sql = "Select * from BSccApotheken";
                }
                else
                {
                    sql = "Select * from BSccApotheken where (((BSccApotheken.ApotheekActief) = true))";
                }
            }
            else
            {
                sql = "Select * from BSccApotheken where (((BSccApotheken.ApotheekNummer) = " + ApotheekNummer.ToString() + "));";
            }
            return DataTabellen.dtAlgemeen(sql);
        }
        /// <summary>
        /// Same selection logic as dtApotheken but with a fixed column list. Any exception escaping
        /// the query is handled by copying the SQL to the clipboard, showing two messages and
        /// returning null.
        /// </summary>
        private static DataTable dtApothekenPrivate(bool AlleenActief, int ApotheekNummer)
        {
            string sql = "Test";
            try
            {
                string BSccApotheken = "BSccApotheken";
                string velden = "ApotheekNummer, ApotheekRoepnaam, ApotheekNaam, ApotheekAdres, ApotheekHuisnummer, ApotheekPostcode, ApotheekPlaats, " +
                "ApotheekTelefoon, ApotheekTelefax, ApotheekEmail, ApotheekActief ";
                if (ApotheekNummer == 0)
                {
                    if (AlleenActief == true)
                    {
                        sql = "select " + velden + " from " + BSccApotheken + " WHERE (((ApotheekActief) = 1));";
                    }
                    else
                    {
                        sql = "select " + velden + " from "  + BSccApotheken + ";";
                    }
                }
                else
                {
                    sql = "select " + velden + " from " + BSccApotheken + " WHERE (((ApotheekNummer) = " + ApotheekNummer.ToString() + "));";
                }
                return DataTabellen.dtAlgemeen(sql);
            }
            catch (Exception ex)
            {
                Clipboard.SetText(sql);
                ScriptaMessageBoxNew.Show("SQL is niet uitgevoerd, SQL text gekopieerd naar clipboard","", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a" );
                ScriptaMessageBoxNew.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
                return null;
            }
        }
        /// <summary>
        /// Articles with their VAT code and group name. The inner joins drop articles whose group
        /// or VAT code number has no match. ArtikelVolgnummer 0 returns all articles; any other
        /// value returns that one.
        /// </summary>
        public static DataTable dtArtikelen(int Vestiging, int ArtikelVolgnummer)
        {
            string sql = "";
            string sBSArtikelen = "BS" + ScriptaUtil.Program.VestigingString + "Artikelen";
            string sBSArtikelGroep = "BS" + ScriptaUtil.Program.VestigingString + "ArtikelGroep";
            string sBSBtWCode = "BS" + ScriptaUtil.Program.VestigingString + "BTWCode";
            sql = "select " + sBSArtikelen + ".*, " + sBSBtWCode + ".BTWCode, " + sBSArtikelGroep + ".ArtikelGroep  from " + sBSArtikelen +
                " INNER JOIN " + sBSArtikelGroep +
                " on " + sBSArtikelen + ".ArtikelgroepVolgnummer = " + sBSArtikelGroep + ".ArtikelgroepVolgnummer " +
                "  INNER JOIN " + sBSBtWCode + " ON " + sBSArtikelen + ".BTWCodeNummer = " + sBSBtWCode + ".BTWCodeNummer";
            if (ArtikelVolgnummer == 0)
            {
                sql = sql + ";";
            }
            else
            {
                sql = sql + " where (((" + sBSArtikelen + ".ArtikelVolgnummer) = " + ArtikelVolgnummer.ToString() + "));";
            }
            return DataTabellen.dtAlgemeen(sql);
        }
        /// <summary>
        /// Same join as the other overload; AlleenActief keeps rows whose ArtikelNonActief flag is
        /// false.
        /// </summary>
        public static DataTable dtArtikelen(int Vestiging,  bool AlleenActief)
        {
            string sql = "";
            string sBSArtikelen = "BS" + ScriptaUtil.Program.VestigingString + "Artikelen";
            string sBSArtikelGroep = "BS" + ScriptaUtil.Program.VestigingString + "ArtikelGroep";
            string sBSBtWCode = "BS" + ScriptaUtil.Program.VestigingString + "BTWCode";
            sql = "select " + sBSArtikelen + ".*, " + sBSBtWCode + ".BTWCode, " + sBSArtikelGroep + ".ArtikelGroep  from " + sBSArtikelen +
                " INNER JOIN " + sBSArtikelGroep +
                " on " + sBSArtikelen + ".ArtikelgroepVolgnummer = " + sBSArtikelGroep + ".ArtikelgroepVolgnummer " +
                "  INNER JOIN " + sBSBtWCode + " ON " + sBSArtikelen + ".BTWCodeNummer = " + sBSBtWCode + ".BTWCodeNummer";
            if (!AlleenActief )
            {
                sql = sql + ";";
            }
            else
            {
                sql = sql + " where (((" + sBSArtikelen + ".ArtikelNonActief) = false));";
            }
            return DataTabellen.dtAlgemeen(sql);
        }
       /// <summary>
       /// All scan rows of one patient, unordered.
       /// </summary>
       public static DataTable dtScans(int Vestiging, int PatientNummer)
        {
            string sBSScans = "BS" + ScriptaUtil.Program.VestigingString + "Scans";
            return DataTabellen.dtAlgemeen("select * from " + sBSScans + " where (((" + sBSScans + ".PatientNummer) = " + PatientNummer.ToString() + "));");
        }
        /// <summary>
        /// Same rows as dtAfbeeldingen but without its ordering.
        /// </summary>
        public static DataTable dtAfbeeldingen2(int Vestiging, int PatientNummer)
        {
            string sBSAfbeeldingen = "BS" + ScriptaUtil.Program.VestigingString + "Afbeeldingen";
            return DataTabellen.dtAlgemeen("select * from " + sBSAfbeeldingen + " where (((" + sBSAfbeeldingen + ".PatientNummer) = " + PatientNummer.ToString() + "));");
        }
        /// <summary>
        /// The three branches leave off the trailing semicolon because ORDER BY is appended to
        /// every one of them afterwards. HuisArtsNummer 0 lists GPs, optionally active only; any
        /// other number returns that one GP.
        /// </summary>
        public static DataTable dtHuisArtsen(bool AlleenActief, int HuisArtsNummer)
        {
            string sql = "Test";
            try
            {
                string tabel = "BSccHuisArtsen";
                string velden = "HuisArtsNummer, HuisArtsRoepnaam, HuisArtsNaam, HuisArtsAdres, HuisArtsHuisnummer, HuisArtsPostCode, HuisArtsPlaats, HuisArtsTelefoon, HuisArtsTelefax, HuisArtsEmail, HuisArtsLiszCode,  HuisArtsActief ";
                if (HuisArtsNummer == 0)
                {
                    if (AlleenActief == true)
                    {
                        sql = "select " + velden + " from " + tabel + " WHERE (((HuisArtsActief) = 1))";
                    }
                    else
                    {
                        sql = "select " + velden + " from " + tabel;
                    }
                }
                else
                {
                    sql = "select " + velden + " from " + tabel + " WHERE (((HuisArtsNummer) = " + HuisArtsNummer.ToString() + "))";
                }
                sql = sql + " Order by HuisArtsRoepnaam;";
                return DataTabellen.dtAlgemeen(sql);
            }
            catch (Exception ex)
            {
                Clipboard.SetText(sql);
                ScriptaMessageBoxNew.Show("SQL is niet uitgevoerd, SQL text gekopieerd naar clipboard","", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a" );
                ScriptaMessageBoxNew.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
                return null;
            }
        }
        /// <summary>
        /// Diagnoses for one escaped specialism code, optionally only active ones. Exceptions are
        /// handled like dtApothekenPrivate, returning null.
        /// </summary>
        public static DataTable dtDiagnose(string SpecialismeCode, bool AlleenActief)
        {
            string tabel;
            string sql = "Test";
            try
            {
                tabel = "BSccDiagnose";
                if (AlleenActief == true)
                {
                    sql = "select DiagnoseNummer, SpecialismeCode, DiagnoseCode, DiagnoseOmschrijving, DiagnoseActief from " + tabel + " WHERE (((DiagnoseActief) = 1) and ((SpecialismeCode) = '" + SqlTekst(SpecialismeCode) + "'));";
                }
                else
                {
                    sql = "select DiagnoseNummer, SpecialismeCode, DiagnoseCode, DiagnoseOmschrijving, DiagnoseActief from " + tabel + " WHERE (((SpecialismeCode) = '" + SqlTekst(SpecialismeCode) + "'));";
                }
                return DataTabellen.dtAlgemeen(sql);
            }
            catch (Exception ex)
            {
                Clipboard.SetText(sql);
                ScriptaMessageBoxNew.Show("SQL is niet uitgevoerd, SQL text gekopieerd naar clipboard","", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a" );
                ScriptaMessageBoxNew.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
                return null;
            }
        }
        /// <summary>
        /// Care activities of one specialism ordered by short name. Both branches close the WHERE
        /// parentheses themselves before ORDER BY.
        /// </summary>
        public static DataTable dtZorgActiviteiten(int Vestiging, string Specialisme, bool Actief)
        {
            string sql = "Test";
            try
            {
                string sBSZorgActiviteiten = "BS" + ScriptaUtil.Program.VestigingString + "ZorgActiviteiten";
                sql = "select * from " + sBSZorgActiviteiten;
                if (Actief == true)
                {
                    sql = sql + " WHERE (((SpecialismeCode) = '" + SqlTekst(Specialisme) + "')";
                    sql = sql + " and ((ZorgactiviteitActief) = true)) ORDER BY ZorgActiviteitRoepnaam;";
                }
                else
                {
                    sql = sql + " WHERE (((SpecialismeCode) = '" + SqlTekst(Specialisme) + "')";
                    sql = sql + ") ORDER BY ZorgActiviteitRoepnaam;";
                }
                return DataTabellen.dtAlgemeen(sql);
            }
            catch (Exception ex)
            {
                Clipboard.SetText(sql);
                ScriptaMessageBoxNew.Show("SQL is niet uitgevoerd, SQL text gekopieerd naar clipboard","", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a" );
                ScriptaMessageBoxNew.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
                return null;
            }
        }
        /// <summary>
        /// Takes the two characters at index 2 and 3 of Specialisme and builds a column name from
        /// them. Example: a code whose third and fourth characters are 40 reads Spmenr_40, returns
        /// it as ValidatieKlasse, and keeps only rows where it is above 0. Specialisme must be at
        /// least four characters, or Substring throws ArgumentOutOfRangeException.
        /// </summary>
        public static DataTable dtZorgActiviteitenNZA(string Specialisme)
        {
            string sBSccZorgactiviteiten = "BSccZorgactiviteiten";
            return DataTabellen.dtAlgemeen("select Zorgactiviteit_Code, ZorgActiviteit_Omschrijving, IngangsDatum, EindDatum, ZorgactiviteitNummer, Spmenr_" + Specialisme.Substring(2,2) + " as ValidatieKlasse " +
                " from " + sBSccZorgactiviteiten +  //I40 = BSccZorgactiviteiten.Spmenr_40
                " where (((Spmenr_" + Specialisme.Substring(2, 2) + ") > 0));"); 
        }
        /// <summary>
        /// Treatment-track rows of one patient joined with the diagnosis description, newest begin
        /// date first. AlleenLopend keeps only rows without an end date. The code "000" disables
        /// the specialism filter.
        /// </summary>
        public static DataTable dtPatientDBC(int Vestiging, int PatientNummer, DateTime Datum, bool AlleenLopend, string SpecialismeCode)
        {
            string tabel;
            string sql = "Test";
            tabel = "BS" + ScriptaUtil.Program.VestigingString + "PatientDBC";
            sql = "select distinct DBCNummer, Behandelas,  BeginDatum,  EindDatum, HoofdDiagnoseCode, ZorgTypeCode, SpecialismeNummer, DiagnoseOmschrijving, BehandelasGevalideerd, SchrijfHuisartsBrief, FactuurNummer, FactuurDatum, DBCOpmerking from " + tabel + " inner join BSccDiagnose on (" + tabel + ".specialismenummer = BSccDiagnose.SpecialismeCode) and (" + tabel + ".HoofdDiagnoseCode = BSccDiagnose.DiagnoseCode) WHERE (((PatientNummer) = " + PatientNummer.ToString() + ")";
            if (AlleenLopend == true)
            {
                sql = sql + " and ((EindDatum) is null )";
            }
            if(SpecialismeCode != "000")
            {
                sql = sql + " and ((" + tabel + ".SpecialismeNummer) = '" + SqlTekst(SpecialismeCode) + "')";
            }
            sql = sql + ") order by BeginDatum DESC;";
            // A null result becomes an empty table, so the column add and loop below always have a
            // table to work on; with zero rows the loop does nothing.
            DataTable dt = DataTabellen.dtAlgemeen(sql) ?? new DataTable();
            dt.Columns.Add("DiagnoseMCB", typeof(string));
            for(int i = 0; i < dt.Rows.Count; i++)
            {
                // Display text of trimmed description plus track number in brackets. Example:
                // "Knie  " with DBCNummer 12 becomes "Knie (12)".
                dt.Rows[i]["DiagnoseMCB"] = dt.Rows[i]["DiagnoseOmschrijving"].ToString().Trim() + " (" + dt.Rows[i]["DBCNummer"].ToString() + ")";
            }
            return dt;
        }
        /// <summary>
        /// Treatments of one patient with doctor name, specialism, diagnosis, care activity and
        /// track fields, newest first. Every join is an inner join, so a treatment missing any of
        /// these links is left out. The WHERE leaves one parenthesis open, which is closed just
        /// before ORDER BY.
        /// </summary>
        public static DataTable dtPatientBehandelingen(int Vestiging, int PatientNummer)
        {
            string sBSBehandelingen = "BS" + ScriptaUtil.Program.VestigingString + "Behandelingen";
            string sql = "Test";
            string sBSArtsen = "BS" + ScriptaUtil.Program.VestigingString + "Artsen";
            string sBSSpecialisme = "BS" + ScriptaUtil.Program.VestigingString + "Specialismen";
            string sBSPatientDBC = "BS" + ScriptaUtil.Program.VestigingString + "PatientDBC";
            string sBSZorgAct = "BS" + ScriptaUtil.Program.VestigingString + "ZorgActiviteiten";
            sql = "select distinct " + sBSBehandelingen + ".*, " + sBSSpecialisme + ".SpecialismeOmschrijving, " + sBSArtsen + ".ArtsRoepnaam, BSccDiagnose.DiagnoseOmschrijving, ZorgactiviteitRoepnaam, Behandelas, " + sBSPatientDBC + ".SchrijfHuisartsBrief, " + sBSPatientDBC + ".ZorgTypeCode from (((" + sBSBehandelingen + " INNER JOIN " + sBSArtsen + " on " + sBSBehandelingen + ".ArtsNummer = " + sBSArtsen + ".ArtsNummer ) INNER JOIN " + sBSPatientDBC + " on " + sBSBehandelingen + ".DBCNummer = " + sBSPatientDBC + ".DBCNummer) INNER JOIN "
                + "BSccDiagnose ON " + sBSPatientDBC + ".HoofdDiagnoseCode = BSccDiagnose.DiagnoseCode and " + sBSPatientDBC + ".SpecialismeNummer = BSccDiagnose.SpecialismeCode) INNER JOIN " + sBSZorgAct + " on (" + sBSBehandelingen + ".ZorgActiviteitNummer = " + sBSZorgAct + ".ZorgactiviteitNummer) INNER JOIN " + sBSSpecialisme + " ON " + sBSBehandelingen + ".SpecialismeCode = " + sBSSpecialisme + ".SpecialismeCode" + 
                " WHERE (((" + sBSBehandelingen + ".PatientNummer) = " + PatientNummer.ToString() + ")";
            sql = sql + ") order by Behandelingdatum desc;";
            return DataTabellen.dtAlgemeen(sql);
        }
        /// <summary>
        /// Insurance periods of one patient with insurer short name and UZOVI code, newest start
        /// date first. On an exception the SQL is copied to the clipboard, two messages are shown
        /// and null is returned.
        /// </summary>
        public static async Task<DataTable> dtPatientZKV(int Vestiging, int PatientNummer)
        {
            string sql = "Nog niet gedefinieerd";
            try
            {
                string tabel = "BS" + ScriptaUtil.Program.VestigingString + "PatientZKV";
                sql = "select " + tabel + ".*, BSccZiektekostenVerzekeraars.ZKVRoepnaam,BSccZiektekostenVerzekeraars.ZKVUzovi from " + tabel + " inner join BSccZiektekostenVerzekeraars on " + tabel + ".ZKVNummer = BSccZiektekostenVerzekeraars.ZKVNummer " +
                        " WHERE " +
                        " (((" + tabel + ".PatientNummer) = " + PatientNummer.ToString() + ")) order by PatZKVDatumIngang DESC;";
                return await DataTabellen.dtAlgemeenAsync(sql);
            }
            catch (Exception ex)
            {
                Clipboard.SetText(sql);
                ScriptaMessageBoxNew.Show("SQL is niet uitgevoerd, SQL text gekopieerd naar clipboard","", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a" );
                ScriptaMessageBoxNew.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
                return null;
            }
        }
        /// <summary>
        /// All location columns, unlike dtLocatiesReader, which selects two.
        /// </summary>
        public static DataTable dtLocaties(int Vestiging)
        {
            string sBSLocaties = "BS" + ScriptaUtil.Program.VestigingString + "Locaties";
            return DataTabellen.dtAlgemeen("select * from " + sBSLocaties + ";");
        }
        public static DataTable dtGeneeskunde(int Vestiging)
        {
            string sBSMedicine = "BS" + ScriptaUtil.Program.VestigingString + "Medicine";
            return DataTabellen.dtAlgemeen("select * from " + sBSMedicine + ";");
        }
        public static DataTable dtToepassing(int Vestiging)
        {
            string sBSApplication = "BS" + ScriptaUtil.Program.VestigingString + "Application";
            return DataTabellen.dtAlgemeen("select * from " + sBSApplication + ";");
        }
        /// <summary>
        /// Standard-week rows for one year and week number.
        /// </summary>
        public static DataTable dtWeekStandaard(int Vestiging, int jaar, int week)
        {
            string sBSWeekStandaard = "BS" + ScriptaUtil.Program.VestigingString + "WeekStandaard";
            return DataTabellen.dtAlgemeen("select * from " + sBSWeekStandaard + " where (((Jaar) = " + jaar.ToString() + ") and ((Week) = " + week.ToString() + "));");
        }
        /// <summary>
        /// Maps to dtArtsenPrivate mode 1 (doctors only) or mode 3 (everyone).
        /// </summary>
        public static DataTable dtArtsen(bool AlleenIsArts, int Vestiging, bool Actief)
        {
            if (AlleenIsArts)
            {
                return DataTabellen.dtArtsenPrivate(1, Vestiging, Actief);
            }
            else
            {
                return DataTabellen.dtArtsenPrivate(3, Vestiging, Actief);
            }
        }
        /// <summary>
        /// Flag mapping: (true, false) gives mode 1, doctors only; (false, true) gives mode 2,
        /// non-doctors only. Both true or both false fall through to mode 3, everyone.
        /// </summary>
        public static DataTable dtArtsen(bool ToonArtsen, bool ToonNietArtsen, int Vestiging, bool Actief)
        {
            if(ToonArtsen == true && ToonNietArtsen == false)
            {
                return DataTabellen.dtArtsenPrivate(1, Vestiging, Actief);
            }
            else
            {
                if(ToonArtsen == false)
                {
                    if(ToonNietArtsen == true)
                    {
                        return DataTabellen.dtArtsenPrivate(2, Vestiging, Actief);
                    }
                }
            }
            return DataTabellen.dtArtsenPrivate(3, Vestiging, Actief);
        }
        /// <summary>
        /// Every row of the branch referrals table.
        /// </summary>
        private static DataTable dtVerwijzer(int Vestiging)
        {
            string sBSVerwijzingen = "BS" + ScriptaUtil.Program.VestigingString + "Verwijzingen";
            return DataTabellen.dtAlgemeen("select * from " + sBSVerwijzingen + ";");
        }
        /// <summary>
        /// Every row of the branch insurer price-agreement table.
        /// </summary>
        public static DataTable dtPrijsAfspraken(int Vestiging)
        {
            string sBSZKVPrijsAfspraken = "BS" + ScriptaUtil.Program.VestigingString + "ZKVPrijsAfspraken";
            return DataTabellen.dtAlgemeen("select * from " + sBSZKVPrijsAfspraken + ";");
        }
        /// <summary>
        /// IsArts 1 selects ArtsIsArts = true, 2 selects ArtsIsArts = false, and any other value
        /// applies no such filter. Actief adds ArtsActief = true in each case. Every branch ends
        /// the same way so the shared ORDER BY can be appended: by ArtsVolgorde, then short name.
        /// </summary>
        private static DataTable dtArtsenPrivate(int IsArts, int Vestiging, bool Actief)
        {

            string sql = "select * from ";
            string BSArtsen = "BS" + ScriptaUtil.Program.VestigingString + "Artsen";
            if (IsArts == 1)
            {
                if (Actief == true)
                {
                    sql = sql + BSArtsen + " where (((ArtsIsArts) = true) and ((" + "`ArtsActief`" + ") = true)) ";
                }
                else
                {
                    sql = sql + BSArtsen + " where (((ArtsIsArts) = true)) ";
                }
            }
            else
            {
                if (IsArts == 2)
                {
                    if (Actief == true)
                    {
                        sql = sql + BSArtsen + " where (((ArtsIsArts) = false) and ((" + "`ArtsActief`" + ") = true)) ";
                    }
                    else
                    {
                        sql = sql + BSArtsen + " where (((ArtsIsArts) = false)) ";
                    }
                }
                else
                {
                    if (Actief == true)
                    {
                        sql = sql + BSArtsen + " where (((ArtsActief) = true)) ";
                    }
                    else
                    {
                        sql = sql + BSArtsen + " ";
                    }
                }
            }

            sql = sql + " Order by  ArtsVolgorde ASC, ArtsRoepnaam ASC;";

            return DataTabellen.dtAlgemeen(sql);
        }
        /// <summary>
        /// Same call as the three-argument overload below with 2 in its Increment position.
        /// </summary>
        public static async Task<int> HaalSysteemTabelInt(int Vestiging, int volgnummer)
        {
            return await ScriptaUtil.SysteemTabel.HaalSysteemTabelInt(Vestiging, volgnummer, "BS", 2);
        }
        /// <summary>
        /// -2 works as a "not given" marker and is replaced by Program.Vestiging, so callers can
        /// still pass other values, including -1, explicitly.
        /// </summary>
        public static async Task<int> HaalSysteemTabelIntOpNaamAsync(string NaamSysteemWaarde, int Vestiging = -2)
        {
            if(Vestiging == -2)
            {
                Vestiging = Program.Vestiging;
            }
            return await ScriptaUtil.SysteemTabel.HaalSysteemTabelIntOpNaamAsync(Vestiging, NaamSysteemWaarde, 1, "");
        }
        /// <summary>
        /// For the name ZorgSubTraject a message box opens first and must be closed before the
        /// lookup runs. The lookup uses Program.Vestiging and an increment of 1.
        /// </summary>
        public static async Task<int> HaalSysteemTabelIntOpNaam(string NaamSysteemWaarde)
        {
            if (NaamSysteemWaarde == "ZorgSubTraject")
            {
                ScriptaMessageBoxNew.Show("Test", "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a" );
            }
            return await ScriptaUtil.SysteemTabel.HaalSysteemTabelIntOpNaam(ScriptaUtil.Program.Vestiging, NaamSysteemWaarde, 1);
        }
        /// <summary>
        /// Explicit-branch version with Increment defaulting to 1.
        /// </summary>
        public static async Task<int> HaalSysteemTabelIntOpNaam(string NaamSysteemWaarde, int Vestiging, int Increment = 1)
        {
            return await ScriptaUtil.SysteemTabel.HaalSysteemTabelIntOpNaam(Vestiging, NaamSysteemWaarde, Increment);
        }
        public static async Task<int> HaalSysteemTabelInt(int Vestiging, int volgnummer, int Increment)
        {
            return await ScriptaUtil.SysteemTabel.HaalSysteemTabelInt(Vestiging, volgnummer, "BS", Increment);
        }
        /// <summary>
        /// Synchronous write for the current branch. It passes the "BS" prefix, 2 in the same
        /// position as the read methods, the default connection string, and both the text and
        /// numeric value.
        /// </summary>
        public static bool SchrijfSysteemTabel(int volgnummer, string sWaarde, int nWaarde)
        {
            return ScriptaUtil.SysteemTabel.SchrijfSysteemTabel(ScriptaUtil.Program.Vestiging, volgnummer, "BS", 2, DataTabellen.ConnectString(), sWaarde, nWaarde);
        }
        /// <summary>
        /// Text counterpart of HaalSysteemTabelInt with the same prefix and 2.
        /// </summary>
        public static async Task<string> HaalSysteemTabelString(int Vestiging, int volgnummer)
        {
            return await ScriptaUtil.SysteemTabel.HaalSysteemTabelString(Vestiging, volgnummer, "BS", 2);
        }
        /// <summary>
        /// HoofdVestiging = VestigingNummer selects branches that are their own main branch.
        /// </summary>
        public static DataTable dtVestigingen(bool AlleenHoofdVestigingen)
        {
            string sql = "";
            if (AlleenHoofdVestigingen)
            {
                sql = "select * from BSccVestigingen where (((HoofdVestiging) = VestigingNummer));";
            }
            else
            {
                sql = "select * from BSccVestigingen;";
            }
            return DataTabellen.dtAlgemeen(sql);
        }
        public static bool FormulierBewaar(string FormulierNaam, string TabelNaam)
        {
            return true;
        }
        /// <summary>
        /// OndertekenaarNummer 0 lists signers, active only when AlleenActief is set; any other
        /// number returns that one signer whatever its flag.
        /// </summary>
        public static DataTable dtOndertekenaars(int Vestiging, bool AlleenActief, int OndertekenaarNummer)
        {
            string sql = "nog niet gedefineerd";
            string BSOndertekenaars = "BS" + ScriptaUtil.Program.VestigingString + "Ondertekenaars";
            if (OndertekenaarNummer == 0)
            {
                if (AlleenActief == false)
                {
                    sql = "select * from " + BSOndertekenaars + ";";
                }
                else
                {
                    sql = "select * from " + BSOndertekenaars + " where OndertekenaarActief = true;";
                }
            }
            else
            {
                sql = "select * from " + BSOndertekenaars + " where (((OndertekenaarNummer)  = " + OndertekenaarNummer.ToString() + "));";
            }

            return DataTabellen.dtAlgemeen(sql);
        }
        /// <summary>
        /// Patient images, newest date first; images with the same date are ordered by the higher
        /// number first.
        /// </summary>
        public static DataTable dtAfbeeldingen(int Vestiging, int PatientNummer)
        {
            string sBSAfbeeldingen = "BS" + ScriptaUtil.Program.VestigingString + "Afbeeldingen";
            return DataTabellen.dtAlgemeen("Select * from " + sBSAfbeeldingen + " where (((" + sBSAfbeeldingen + ".PatientNummer) = " + PatientNummer.ToString() + ")) order by AfbeeldingDatum DESC, AfbeeldingNummer DESC;");
        }
        public static DataTable dtLedger(int Vestiging, string Adm_code, bool AlleenOmzetRekeningen)
        {

            // The table name ends with a space, so the query text reads "... Ledger ;", which
            // MySQL accepts.
            string sBSLedger = "BS" + ScriptaUtil.Program.VestigingString + "Ledger ";
            return DataTabellen.dtAlgemeen("select * from " + sBSLedger + ";");

        }
    }
}
