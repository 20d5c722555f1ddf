namespace ZendatixUtil
{
    public static class ZendatixFTP
    {
        /// <summary>
        /// Grootte van het bestand op de FTP-server, -1 als het er niet is; via ScriptaUtil.ScriptaFTP.
        /// </summary>
        public static int FTPFileSize(string uri, string Gebruiker, string Wachtwoord)
        {
            return (int)ScriptaUtil.ScriptaFTP.FTPFileSize(uri, Gebruiker, Wachtwoord);
        }
    }
}
