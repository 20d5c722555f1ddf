using System;
using System.Collections.Generic;
using System.Security;

namespace ZendatixUtil
{
    /// <summary>
    /// Settings of the Zendatix layer. The login settings are the ones of BeterSysUtil.Program, so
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
        public static bool ZendatixMedewerker
        {
            get { return BeterSysUtil.Program.ZendatixMedewerker; }
            set { BeterSysUtil.Program.ZendatixMedewerker = value; }
        }
        /// <summary>
        /// Prefix of the table names ("BS" + VestigingString + name).
        /// </summary>
        public static string ApplicatiePrefix = "BS";
        /// <summary>
        /// FTP server prefix with a trailing slash; callers add "path/...".
        /// </summary>
        public static string FTPServer
        {
            get { return ScriptaUtil.Program.FTPServer + "/"; }
        }
        /// <summary>
        /// Set by a windowed host program; only then are messages shown in a message box.
        /// </summary>
        public static bool m_FormsApplication = false;
        /// <summary>
        /// True in the unattended server program (user "BeterSysMono"), which skips the patient
        /// checks of the windowed program; the windowed program leaves it false, whatever runtime it runs on.
        /// </summary>
        public static bool pubMonoApplicatie = false;
        /// <summary>
        /// Sender address of mails sent on behalf of the vestiging.
        /// </summary>
        public static string pubAfzenderVestigingEmails = "betersys@localhost";
        /// <summary>
        /// Sender address of mails the application itself sends (checks, reports).
        /// </summary>
        public static string pubAfzenderApplicatieEmails = "betersys@localhost";
        /// <summary>
        /// SMTP settings; EMail.EmailInstellingen fills them from BSccVestigingen.
        /// </summary>
        public static SecureString pubEmailSMTPServer = Encryptie.ToSecureString("127.0.0.1");
        public static SecureString pubEmailSMTPUser = Encryptie.ToSecureString("");
        public static SecureString pubEmailSMTPPassword = Encryptie.ToSecureString("");
        public static int pubemailSMTPPort = 25;
        /// <summary>
        /// Files fetched from the file server for editing on this computer (local and remote name,
        /// time of the last change).
        /// </summary>
        public static List<FileExtern> pubLijstExterneBestanden = new List<FileExtern>();
    }
}
