using System;
using System.Configuration;
using System.Windows.Forms;
using BeterSysUtil;

namespace BeterSys
{
    /// <summary>
    /// The start: logs in with the settings of BeterSys.exe.config (with the vestiging's mail settings), shows the
    /// container window and opens the library screen named on the command line on a tab.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            ZendatixUtil.Program.m_FormsApplication = true;
            Login(ConfigurationManager.AppSettings["ConnectString"]);
            FrmBSContainer container = new FrmBSContainer();
            if (args.Length > 0)
            {
                container.Shown += (sender, e) => OpenScherm(args[0]);
            }
            Application.Run(container);
        }

        /// <summary>
        /// Sets BeterSysUtil.Program as a login does: Dutch culture, connection, vestiging, user, and the rows of both.
        /// </summary>
        public static void Login(string ConnectString)
        {
            System.Globalization.CultureInfo.DefaultThreadCurrentCulture = BeterSysUtil.Program.cultureNL;
            System.Threading.Thread.CurrentThread.CurrentCulture = BeterSysUtil.Program.cultureNL;
            BeterSysUtil.Program.ConnectString = ConnectString;
            BeterSysUtil.Program.ConnectStringRead = BeterSysUtil.Program.ConnectString;
            BeterSysUtil.Program.Vestiging = Convert.ToInt32(ConfigurationManager.AppSettings["Vestiging"]);
            BeterSysUtil.Program.VestigingString = BeterSysUtil.Program.Vestiging.ToString("00");
            BeterSysUtil.Program.Gebruiker = ConfigurationManager.AppSettings["Gebruiker"];
            BeterSysUtil.Program.dtVestiging = ScriptaUtil.ScriptaMySql.LeesMetParameters("", "Select * from BSccVestigingen where VestigingNummer = @nr",
                new MySqlConnector.MySqlParameter("@nr", BeterSysUtil.Program.Vestiging));
            BeterSysUtil.Program.dtGebruikers = ScriptaUtil.ScriptaMySql.LeesMetParameters("", "Select * from BSccGebruikers where GebruikersNaam = @naam",
                new MySqlConnector.MySqlParameter("@naam", BeterSysUtil.Program.Gebruiker));
            Bestandsservers(BeterSysUtil.Program.dtVestiging);
            Email.EmailInstellingen(BeterSysUtil.Program.dtVestiging, BeterSysUtil.Program.Vestiging);
        }

        /// <summary>
        /// The vestiging's file servers as the transfers' settings: FTPServer (host[:port]) with FTPUser/FTPPassword,
        /// SFTPServer with SFTPUser/SFTPPassword.
        /// </summary>
        private static void Bestandsservers(System.Data.DataTable dtVestiging)
        {
            if (dtVestiging == null || dtVestiging.Rows.Count == 0) return;
            System.Data.DataRow rij = dtVestiging.Rows[0];
            BeterSysUtil.Program.ftpUserID = rij["FTPUser"].ToString();
            BeterSysUtil.Program.ftpPassword = rij["FTPPassword"].ToString();
            if (rij["FTPServer"].ToString() != "")
            {
                ScriptaUtil.Program.FTPServer = "ftp://" + rij["FTPServer"];
            }
            if (rij["SFTPServer"].ToString() != "") ScriptaUtil.ScriptaSFTP2019.SFTPServer = rij["SFTPServer"].ToString();
            ScriptaUtil.ScriptaSFTP2019.SFTPGebruiker = rij["SFTPUser"].ToString();
            ScriptaUtil.ScriptaSFTP2019.SFTPWachtwoord = rij["SFTPPassword"].ToString();
        }

        /// <summary>
        /// Opens a screen of the library by its name on a tab of the container window, with the fields its caller sets.
        /// </summary>
        public static Form OpenScherm(string naam)
        {
            // a plain Form (no ScriptaForm) is not taken by FomulierInstantieer: it gets its tab here
            Type soort = Type.GetType("BeterSysUtil." + naam + ",BeterSysUtil");
            if (soort != null && typeof(Form).IsAssignableFrom(soort) && !typeof(ScriptaUtil.ScriptaForm).IsAssignableFrom(soort))
            {
                Form gewoon = (Form)Activator.CreateInstance(soort);
                if (!Aanroepers.VulVelden(gewoon))
                {
                    gewoon.Dispose();
                    return null;
                }
                return Aanroepers.OpTabblad(gewoon, naam);
            }
            ScriptaUtil.ScriptaForm scherm = Formulieren.FomulierInstantieer(naam, "BeterSysUtil");
            if (scherm == null)
            {
                return null;
            }
            if (!Aanroepers.VulVelden(scherm))
            {
                scherm.Dispose();
                return null;
            }
            return Formulieren.FormulierOpTabblad(scherm, Aanroepers.Tabblad(naam), "");
        }
    }
}
