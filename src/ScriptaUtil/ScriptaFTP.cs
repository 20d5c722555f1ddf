using System;
using System.Net;

namespace ScriptaUtil
{
    /// <summary>
    /// Vragen aan de FTP-server (FtpWebRequest).
    /// </summary>
    public class ScriptaFTP
    {
        /// <summary>
        /// Het adres met host (en poort) van de FTP-server uit de instelling Program.FTPServer;
        /// het pad blijft. Zo gaat ook een adres met een vaste host in de code naar die server.
        /// </summary>
        public static Uri FTPAdres(string uri)
        {
            UriBuilder adres = new UriBuilder(uri);
            if (!string.IsNullOrEmpty(Program.FTPServer))
            {
                Uri server = new Uri(Program.FTPServer);
                adres.Host = server.Host;
                adres.Port = server.Port;
            }
            return adres.Uri;
        }

        public static FtpWebRequest MaakVerzoek(string uri, string Gebruiker, string Wachtwoord, string Methode)
        {
            FtpWebRequest verzoek = (FtpWebRequest)WebRequest.Create(FTPAdres(uri));
            verzoek.Method = Methode;
            verzoek.Credentials = new NetworkCredential(Gebruiker ?? "", Wachtwoord ?? "");
            verzoek.UseBinary = true;
            verzoek.UsePassive = true;
            verzoek.KeepAlive = false;
            verzoek.Timeout = 30000;
            return verzoek;
        }

        /// <summary>
        /// Grootte in bytes van het bestand op de server; -1 als het er niet is of de server niet antwoordt.
        /// Weigert de server SIZE (sommige servers in ASCII-modus), dan wordt het bestand gelezen en geteld.
        /// </summary>
        public static long FTPFileSize(string uri, string Gebruiker, string Wachtwoord)
        {
            try
            {
                FtpWebRequest verzoek = MaakVerzoek(uri, Gebruiker, Wachtwoord, WebRequestMethods.Ftp.GetFileSize);
                using (FtpWebResponse antwoord = (FtpWebResponse)verzoek.GetResponse())
                {
                    return antwoord.ContentLength;
                }
            }
            catch (WebException)
            {
            }
            try
            {
                FtpWebRequest verzoek = MaakVerzoek(uri, Gebruiker, Wachtwoord, WebRequestMethods.Ftp.DownloadFile);
                using (FtpWebResponse antwoord = (FtpWebResponse)verzoek.GetResponse())
                using (System.IO.Stream bron = antwoord.GetResponseStream())
                {
                    byte[] buffer = new byte[65536];
                    long lengte = 0;
                    int gelezen;
                    while ((gelezen = bron.Read(buffer, 0, buffer.Length)) > 0) lengte += gelezen;
                    return lengte;
                }
            }
            catch (WebException)
            {
                return -1;
            }
        }

        /// <summary>
        /// True als het bestand op de server staat met de verwachte lengte.
        /// </summary>
        public static bool FTPControleerUpload(string uri, string Gebruiker, string Wachtwoord, long Lengte)
        {
            return FTPFileSize(uri, Gebruiker, Wachtwoord) == Lengte;
        }
    }
}
