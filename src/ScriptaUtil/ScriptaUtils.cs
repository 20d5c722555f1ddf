using System;
using System.Diagnostics;
using MySqlConnector;

namespace ScriptaUtil
{
    public static class ScriptaUtils
    {
        /// <summary>
        /// Stores an error in TabelNaam (BS{vv}Foutmeldingen): Foutmeldingnummer, Datum, Module
        /// (form and place of the error), Message (the exception with its stack) and Gebruiker (user
        /// and computer). Writing goes over ConnectString (empty: Program.ConnectString); the read
        /// connection ConnectStringRead is not needed for it. A failure here is only traced.
        /// </summary>
        public static void BewaarFoutmelding(string ConnectString, string TabelNaam, string GebruikerComputer, string FormulierNaam, int Foutmeldingnummer, Exception e, string PlaatsVanDeFout, string ConnectStringRead)
        {
            string module = (FormulierNaam + " " + PlaatsVanDeFout).Trim();
            string melding = e == null ? "" : e.ToString();
            try
            {
                ScriptaMySql.VoerUitMetParameters(ConnectString, "insert into " + TabelNaam + " (Foutmeldingnummer, Datum, Module, Message, Gebruiker)"
                    + " values (@nummer, @datum, @module, @message, @gebruiker)",
                    new MySqlParameter("@nummer", Foutmeldingnummer), new MySqlParameter("@datum", DateTime.Now),
                    new MySqlParameter("@module", module.Length > 255 ? module.Substring(0, 255) : module),
                    new MySqlParameter("@message", melding), new MySqlParameter("@gebruiker", GebruikerComputer ?? ""));
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Foutmelding niet bewaard in " + TabelNaam + ": " + ex.Message + "\r\n" + module + ": " + melding);
            }
        }

        /// <summary>
        /// Stores an error of the logged-in user in BS{vv}Foutmeldingen under the next number of counter 800.
        /// </summary>
        internal static void BewaarFoutmelding(string FormulierNaam, Exception e, string PlaatsVanDeFout)
        {
            int nummer = SysteemTabel.Teller(SysteemTabel.TabelNaam(BeterSysUtil.Program.Vestiging, "BS"), 800, 1, "");
            BewaarFoutmelding("", "BS" + BeterSysUtil.Program.VestigingString + "Foutmeldingen",
                BeterSysUtil.Program.Gebruiker + " " + Environment.MachineName, FormulierNaam, nummer, e, PlaatsVanDeFout, "");
        }
    }
}
