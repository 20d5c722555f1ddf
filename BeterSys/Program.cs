using System;
using System.Configuration;
using System.Windows.Forms;
using BeterSysUtil;

namespace BeterSys
{
    /// <summary>
    /// The start: logs in with the settings of BeterSys.exe.config, shows the container window and opens the
    /// library screen named on the command line on a tab.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();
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
            BeterSysUtil.Program.dtVestiging = DataTabellen.dtAlgemeen("Select * from BSccVestigingen where VestigingNummer = " + BeterSysUtil.Program.Vestiging);
            BeterSysUtil.Program.dtGebruikers = DataTabellen.dtAlgemeen("Select * from BSccGebruikers where GebruikersNaam = '" + Formulieren.EscapeQuotes(BeterSysUtil.Program.Gebruiker) + "'");
        }

        /// <summary>
        /// Opens a screen of the library by its name on a tab of the container window.
        /// </summary>
        public static Form OpenScherm(string naam)
        {
            ScriptaUtil.ScriptaForm scherm = Formulieren.FomulierInstantieer(naam, "BeterSysUtil");
            if (scherm == null)
            {
                return null;
            }
            return Formulieren.FormulierOpTabblad(scherm, naam, "");
        }
    }
}
