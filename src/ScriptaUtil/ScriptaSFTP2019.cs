using System;
using System.IO;
using Renci.SshNet;
using Renci.SshNet.Common;

namespace ScriptaUtil
{
    /// <summary>
    /// Bestanden van en naar de SFTP-server (SSH.NET). Eén verbinding die bij het eerste gebruik
    /// wordt geopend en met sFTPClose wordt gesloten.
    /// </summary>
    public class ScriptaSFTP2019
    {
        /// <summary>
        /// De SFTP-server (instellingen). Gebruiker en wachtwoord leeg: die van BeterSysUtil.Program.ftpUserID/ftpPassword.
        /// </summary>
        public static string SFTPServer = "127.0.0.1";
        public static int SFTPPoort = 22;
        public static string SFTPGebruiker = "";
        public static string SFTPWachtwoord = "";

        /// <summary>
        /// Melding van de laatste fout, leeg als alles goed ging.
        /// </summary>
        public static string pubFoutmelding = "";

        private static SftpClient m_Client;

        private static SftpClient Verbinding()
        {
            if (m_Client != null && m_Client.IsConnected) return m_Client;
            sFTPClose();
            string gebruiker = SFTPGebruiker != "" ? SFTPGebruiker : BeterSysUtil.Program.ftpUserID ?? "";
            string wachtwoord = SFTPGebruiker != "" ? SFTPWachtwoord : BeterSysUtil.Program.ftpPassword ?? "";
            m_Client = new SftpClient(SFTPServer, SFTPPoort, gebruiker, wachtwoord);
            m_Client.Connect();
            return m_Client;
        }

        /// <summary>
        /// Haalt RemoteFile naar LocalFile (map wordt zo nodig gemaakt). False als het niet lukt.
        /// </summary>
        public static bool sFTPDownload(string LocalFile, string RemoteFile)
        {
            pubFoutmelding = "";
            string tijdelijk = LocalFile + ".download";
            try
            {
                SftpClient client = Verbinding();
                string map = Path.GetDirectoryName(LocalFile);
                if (!string.IsNullOrEmpty(map)) Directory.CreateDirectory(map);
                using (FileStream doel = new FileStream(tijdelijk, FileMode.Create, FileAccess.Write))
                {
                    client.DownloadFile(RemoteFile, doel);
                }
                if (File.Exists(LocalFile)) File.Delete(LocalFile);
                File.Move(tijdelijk, LocalFile);
                return true;
            }
            catch (Exception E) when (E is SshException || E is IOException || E is UnauthorizedAccessException || E is System.Net.Sockets.SocketException)
            {
                pubFoutmelding = E.Message;
                if (File.Exists(tijdelijk)) File.Delete(tijdelijk);
                return false;
            }
        }

        /// <summary>
        /// Zet LocalFile op de server als RemoteFile; ontbrekende mappen worden gemaakt, een bestaand bestand overschreven.
        /// </summary>
        public static bool sFTPUpload(string LocalFile, string RemoteFile)
        {
            pubFoutmelding = "";
            try
            {
                SftpClient client = Verbinding();
                int slash = RemoteFile.LastIndexOf('/');
                if (slash > 0) MaakMappen(client, RemoteFile.Substring(0, slash));
                using (FileStream bron = new FileStream(LocalFile, FileMode.Open, FileAccess.Read))
                {
                    client.UploadFile(bron, RemoteFile, true);
                }
                return true;
            }
            catch (Exception E) when (E is SshException || E is IOException || E is UnauthorizedAccessException || E is System.Net.Sockets.SocketException)
            {
                pubFoutmelding = E.Message;
                return false;
            }
        }

        private static void MaakMappen(SftpClient client, string map)
        {
            string pad = map.StartsWith("/") ? "" : ".";
            foreach (string deel in map.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                pad += "/" + deel;
                if (!client.Exists(pad)) client.CreateDirectory(pad);
            }
        }

        public static void sFTPClose()
        {
            if (m_Client == null) return;
            try
            {
                if (m_Client.IsConnected) m_Client.Disconnect();
            }
            finally
            {
                m_Client.Dispose();
                m_Client = null;
            }
        }
    }
}
