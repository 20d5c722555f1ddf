/*
 * Holds process-wide settings and shared data tables as public static members that other classes
 * read and write directly. Every field starts with the default shown here and nothing in this
 * class loads data. Code that reads a table, such as Postcode reading dtVestiging, must therefore
 * run after that table has been filled.
 */
namespace BeterSysUtil
{
    using System.Data;
    using ZendatixUtil;

    public static class Program
    {
        public static string Gebruiker = "";
        public static int MySQLServer = 1;
        public static int Vestiging = 1;
        /// <summary>
        /// ValidatieModule builds its table names from ZendatixUtil.Program.VestigingString, not
        /// from this field.
        /// </summary>
        public static string VestigingString = "01";
        public static bool ZendatixMedewerker = false;
        public static System.Drawing.Color ZendatixColor = System.Drawing.Color.MistyRose;
        public static int ZendatixBreedte = 0;
        public static int TempPatient = 0;
        /// <summary>
        /// Postcode reads PostcodeKlantNummer and PostcodeWachtwoord from row 0 of this table, so
        /// it needs at least one row before a lookup.
        /// </summary>
        public static DataTable dtVestiging = new DataTable();
        public static DataTable dtGebruikers = new DataTable();
        public static DataTable dtPostcodeKlant = new DataTable();
        public static DataTable dtPatient = new DataTable();
        public static DataTable dtPatientInformatie = new DataTable();
        public static DataTable dtStandaardEmails = new DataTable();
        public static DataTable dtKlinieken = new DataTable();
        public static bool Kleur4eRegel = false;
        public static string ConnectString = "";
        public static string ConnectStringRead = "";
        /// <summary>
        /// A Dutch culture object, created once and shared, for formatting that must not depend on
        /// the machine's own culture.
        /// </summary>
        public static System.Globalization.CultureInfo cultureNL = new System.Globalization.CultureInfo("nl-NL");
        public static string LocalFtpLocation = "";
        public static string ftpUserID;
        public static string ftpPassword;
        public static string FTPBeterSysUser = "";
        public static string FTPBeterSysPass = "";
        public static string ZendatixCode = "";
        public static string IPAdres = "203.0.113.10";
        public static string Initials = "";
        public static bool ToonDebugMededelingen = false;
        public static bool IsAvSolo = false;
        public static string BeterSysVersie = "Haal versie op met clBeterSys";
        public static string ZendatixWachtWoord = "<wachtwoord>";
        public static DataTable dtAdministratiesAccountView = new DataTable();
        public static DataTable dtAdministratiesBeterSys = new DataTable();
        /// <summary>
        /// This is a separate flag from ToonDebugMededelingen, and setting one does not change the
        /// other.
        /// </summary>
        public static bool ShowDebugMessages = false;
        /// <summary>
        /// These three properties have no storage of their own. Each reads and writes the matching
        /// field above, so both names always hold the same value.
        /// </summary>
        public static bool ScriptaMedewerker { get => ZendatixMedewerker; set => ZendatixMedewerker = value; }
        public static int ScriptaBreedte { get => ZendatixBreedte; set => ZendatixBreedte = value; }
        public static string ScriptaCode { get => ZendatixCode; set => ZendatixCode = value; }
        /// <summary>
        /// Local folder, with a trailing separator, where scans fetched from the file server are kept.
        /// </summary>
        public static string lokaalImagePad = @"c:\myfiles\BeterSys\Images\";
    }
}
