using System;
using System.Drawing;

namespace ScriptaUtil
{
    /// <summary>
    /// Settings of the Scripta layer. The login settings are the ones of BeterSysUtil.Program, so
    /// one login sets them for all three Program classes; the rest are plain settings of this layer.
    /// </summary>
    public static class Program
    {
        public static string Gebruiker
        {
            get { return BeterSysUtil.Program.Gebruiker; }
            set { BeterSysUtil.Program.Gebruiker = value; }
        }
        public static int Vestiging
        {
            get { return BeterSysUtil.Program.Vestiging; }
            set { BeterSysUtil.Program.Vestiging = value; }
        }
        /// <summary>
        /// Two-digit text form of Vestiging, used to build per-location table names (BS01...).
        /// </summary>
        public static string VestigingString
        {
            get { return BeterSysUtil.Program.VestigingString; }
            set { BeterSysUtil.Program.VestigingString = value; }
        }
        public static string ConnectString
        {
            get { return BeterSysUtil.Program.ConnectString; }
            set { BeterSysUtil.Program.ConnectString = value; }
        }
        /// <summary>
        /// True for the maker's own staff: they get extra columns, messages and the SQL retry edit.
        /// </summary>
        public static bool ScriptaMedewerker
        {
            get { return BeterSysUtil.Program.ZendatixMedewerker; }
            set { BeterSysUtil.Program.ZendatixMedewerker = value; }
        }
        /// <summary>
        /// Width of the technical grid columns (user, computer, log); 0 keeps them narrow for
        /// ordinary users.
        /// </summary>
        public static int ScriptaBreedte
        {
            get { return BeterSysUtil.Program.ZendatixBreedte; }
            set { BeterSysUtil.Program.ZendatixBreedte = value; }
        }
        /// <summary>
        /// Background colour of the fields that only the maker's staff see.
        /// </summary>
        public static Color ScriptaColor = Color.MistyRose;
        /// <summary>
        /// Name of the running application; "BeterSysBeheer" is the maintenance program.
        /// </summary>
        public static string Applicatie = "BeterSys";
        /// <summary>
        /// FTP server prefix without a trailing slash; callers add "/path".
        /// </summary>
        public static string FTPServer = "ftp://127.0.0.1:2121";
    }
}
