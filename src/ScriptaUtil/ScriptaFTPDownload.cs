using System;
using System.IO;
using System.Net;

namespace ScriptaUtil
{
    public class ScriptaFTPDownload
    {
        /// <summary>
        /// Haalt het bestand van de FTP-server (zie ScriptaFTP.FTPAdres) naar LocalFile; de map wordt
        /// zo nodig gemaakt. False als het niet lukt; een half geschreven bestand wordt dan weggehaald.
        /// </summary>
        public static bool FTPDownload(string uri, string LocalFile, string Gebruiker, string Wachtwoord)
        {
            string tijdelijk = LocalFile + ".download";
            try
            {
                string map = Path.GetDirectoryName(LocalFile);
                if (!string.IsNullOrEmpty(map)) Directory.CreateDirectory(map);

                FtpWebRequest verzoek = ScriptaFTP.MaakVerzoek(uri, Gebruiker, Wachtwoord, WebRequestMethods.Ftp.DownloadFile);
                using (FtpWebResponse antwoord = (FtpWebResponse)verzoek.GetResponse())
                using (Stream bron = antwoord.GetResponseStream())
                using (FileStream doel = new FileStream(tijdelijk, FileMode.Create, FileAccess.Write))
                {
                    bron.CopyTo(doel);
                }
                if (File.Exists(LocalFile)) File.Delete(LocalFile);
                File.Move(tijdelijk, LocalFile);
                return true;
            }
            catch (Exception E) when (E is WebException || E is IOException || E is UnauthorizedAccessException)
            {
                if (File.Exists(tijdelijk)) File.Delete(tijdelijk);
                return false;
            }
        }
    }
}
