/*
 * Exercises the file-transfer, postcode and payment-link calls against local servers and scripts.
 * The constructor logs in, finds the repository root and starts whatever is not yet listening: the
 * file servers on ports 22 and 2121, and the Python scripts on 8092 and 8089. Each test writes
 * fresh local files with Maak and first deletes any server copy with Weg, so that a leftover from
 * another run cannot pass an assertion. Results are checked by server size through OpServer or by
 * comparing bytes. A test that expects an error notice queues its answer with Dialogen before the
 * call that shows the notice.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace BeterSysUtil.Tests
{
    /// <summary>
    /// Scans, documents and invoices on the file servers (SFTP and FTP on 127.0.0.1, .ci/bestandsservers), the postcode
    /// service and the payment-link provider (stand-ins in stubs/). Keys 13000-13999.
    /// </summary>
    [Collection("db")]
    public class FilesTests
    {
        /// <summary>
        /// Originals are written here, and downloads go to its "terug" subfolder, so a download
        /// never overwrites the file it is compared with.
        /// </summary>
        private static readonly string Map = Path.Combine(Path.GetTempPath(), "betersys-bestanden");

        public FilesTests()
        {
            // xUnit builds a new instance for each test, so every test logs in again before it
            // touches the database.
            Database.Login();
            Directory.CreateDirectory(Path.Combine(Map, "terug"));
            // Walks up from the test binaries' folder to the first directory holding .ci.
            // TrimEnd('/') is needed because GetDirectoryName of a path ending in a slash returns
            // that same folder, not its parent.
            string repo = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(repo, ".ci"))) repo = Path.GetDirectoryName(repo.TrimEnd('/'));
            // The script runs when either port is closed, and WaitForExit holds the test until it
            // has finished.
            if (!Open(22) || !Open(2121)) Process.Start("bash", Path.Combine(repo, ".ci/bestandsservers")).WaitForExit();
            // Dienst returns at once when the port already answers, so a script is started only
            // when nothing listens there yet.
            Dienst(8092, Path.Combine(repo, "stubs/Postcode/postcode_stub.py"));
            Dienst(8089, Path.Combine(repo, "stubs/Betaalprovider/betaal_stub.py"));
        }

        [Fact]
        public async Task ScansAreUploadedAndDownloadedAgain()
        {
            string[] namen = { "scan13001.jpg", "scan13002.pdf" };
            // Two extensions go through the same upload path, each with second argument 1.
            foreach (string naam in namen) Assert.True(Formulieren.FTPUpload(Maak(Path.Combine(Map, naam)), 1));

            Assert.True(Formulieren.FTPDownload(Path.Combine(Map, "terug", namen[0])));
            // The async variant takes the remote name on its own, so the copy can be stored under
            // another local name (kopie.pdf).
            Assert.True(await Formulieren.FTPDownloadAsync(Path.Combine(Map, "terug", "kopie.pdf"), namen[1]));
            Assert.Equal(File.ReadAllBytes(Path.Combine(Map, namen[0])), File.ReadAllBytes(Path.Combine(Map, "terug", namen[0])));
            Assert.Equal(File.ReadAllBytes(Path.Combine(Map, namen[1])), File.ReadAllBytes(Path.Combine(Map, "terug", "kopie.pdf")));

            // After Weg the name is gone from the server, so the download must return false and
            // must leave no local file behind.
            Weg("scan13999.jpg");
            Assert.False(Formulieren.FTPDownload(Path.Combine(Map, "terug", "scan13999.jpg")));
            Assert.False(File.Exists(Path.Combine(Map, "terug", "scan13999.jpg")));
        }

        [Fact]
        public void ControleerUploadDeletesTheLocalCopyOnceUploaded()
        {
            string geladen = Maak(Path.Combine(Map, "scan13003.jpg"));
            Assert.True(Formulieren.FTPUpload(geladen, 1));
            // The scan is on the server, so ControleerUpload removes the local copy.
            Formulieren.ControleerUpload(geladen, 1);
            Assert.False(File.Exists(geladen));

            string nietGeladen = Maak(Path.Combine(Map, "scan13004.jpg"));
            // With the server copy deleted the check fails. Its modal notice would block
            // ControleerUpload, so the answer is queued before the call.
            Weg("scan13004.jpg");
            Dialogen.BeantwoordMelding(DialogResult.OK); // "Upload is niet goed gegaan"
            Formulieren.ControleerUpload(nietGeladen, 1);
            Assert.True(File.Exists(nietGeladen));
        }

        [Fact]
        public async Task ControleerUploadsMarksCheckedScansAndUploadsMissingOnes()
        {
            Directory.CreateDirectory(@"c:\myfiles");
            string op = Maak(Path.Combine(@"c:\myfiles", "scan13011.jpg"));
            string mist = Maak(Path.Combine(@"c:\myfiles", "scan13012.jpg"));
            Assert.True(Formulieren.FTPUpload(op, 1));
            Weg("scan13012.jpg");
            // Both rows are reset to unchecked, so the result depends only on what is on the
            // server.
            Database.Voer("delete from BS01Scans where ScanBestand in ('scan13011.jpg', 'scan13012.jpg')");
            Database.Voer("insert into BS01Scans (ScanBestand, ScanUploadChecked) values ('scan13011.jpg', 0), ('scan13012.jpg', 0)");

            Assert.True(await clScans.ControleerUploads());

            // scan13011 was already on the server, so it is marked checked with this machine and
            // today's date. scan13012 stays unchecked, but its server size now equals the local
            // length, which shows it was uploaded.
            var rij = Database.Lees("select * from BS01Scans where ScanBestand = 'scan13011.jpg'").Rows[0];
            Assert.Equal("1", rij["ScanUploadChecked"].ToString());
            Assert.Equal(Environment.MachineName, rij["ScanComputer"]);
            Assert.Equal(DateTime.Today, rij["ScanUploadDatum"]);
            Assert.Equal("0", Database.Lees("select ScanUploadChecked from BS01Scans where ScanBestand = 'scan13012.jpg'").Rows[0][0].ToString());
            Assert.Equal(new FileInfo(mist).Length, OpServer("scan13012.jpg"));
            File.Delete(op);
            File.Delete(mist);
        }

        [Fact]
        public void InvoicePdfUploadedByFtpIsFoundAgain()
        {
            string pdf = Maak(Path.Combine(Map, "13021.pdf"));
            string lokaal = @"c:\myfiles\betersys\01\13021.pdf";
            File.Delete(lokaal);
            Weg("13021.pdf"); // an earlier run's copy has the same length
            Formulieren.FactuurFlag = false;
            // UploadT finishes after returning, so the loop polls the size in the default scans
            // folder for up to 100 × 100 ms = 10 s. With FactuurFlag false, the invoice goes to
            // scans.
            Formulieren.UploadT(pdf, 1);
            for (int i = 0; i < 100 && OpServer("13021.pdf") != new FileInfo(pdf).Length; i++) Thread.Sleep(100);

            // The invoice is downloaded to the fixed local folder and that path is returned. An
            // invoice missing from the server gives an empty string.
            Assert.Equal(lokaal, FactuurClass.LocatiePDFFactuur("13021"));
            Assert.Equal(File.ReadAllBytes(pdf), File.ReadAllBytes(lokaal));
            Weg("13999.pdf");
            Assert.Equal("", FactuurClass.LocatiePDFFactuur("13999"));
        }

        [Fact]
        public void UploadTPutsWordFilesAndInvoicesInTheirFolders()
        {
            string word = Maak(Path.Combine(Map, "Word13025.doc")), factuur = Maak(Path.Combine(Map, "13026.pdf"));
            Weg("Word13025.doc", "word");
            Weg("13026.pdf", "factuur");
            // A third argument of true sends the file to the word folder. FactuurFlag set to true
            // sends the next upload to factuur.
            Formulieren.UploadT(word, 1, true);
            for (int i = 0; i < 100 && OpServer("Word13025.doc", "word") != new FileInfo(word).Length; i++) Thread.Sleep(100);
            Formulieren.FactuurFlag = true;
            try
            {
                Formulieren.UploadT(factuur, 1);
                for (int i = 0; i < 100 && OpServer("13026.pdf", "factuur") != new FileInfo(factuur).Length; i++) Thread.Sleep(100);
            }
            finally { Formulieren.FactuurFlag = false; }
            Assert.Equal(new FileInfo(word).Length, OpServer("Word13025.doc", "word"));
            Assert.Equal(new FileInfo(factuur).Length, OpServer("13026.pdf", "factuur"));
        }

        [Fact]
        public void OfficeDocumentsAreFetchedAndRegistered()
        {
            string word = @"c:\myfiles\betersys\01\Word\Word13031.doc", excel = @"c:\myfiles\betersys\01\Excel\Excel13033.xls";
            // Earlier entries for these keys are dropped, so the Single calls below find exactly
            // one match each.
            ZendatixUtil.Program.pubLijstExterneBestanden.RemoveAll(f => f.FileNameLocal.Contains("1303"));
            foreach (string naam in new[] { "Word13031.doc", "Excel13032.xls" }) Assert.True(Formulieren.FTPUpload(Maak(Path.Combine(Map, naam)), 1));
            File.Delete(word);
            File.Delete(excel);

            Assert.Equal(word, clOffice.DownloadOfficeDocument("13031", clOffice.OfficeType.Word));
            // The third argument names the local file and the registered remote name
            // (Excel13033.xls). The content still comes from Excel13032.xls, as the byte
            // comparison below shows.
            Assert.Equal(excel, clOffice.DownloadOfficeDocument("13032", clOffice.OfficeType.Excel, "13033"));
            Assert.Equal(File.ReadAllBytes(Path.Combine(Map, "Word13031.doc")), File.ReadAllBytes(word));
            Assert.Equal(File.ReadAllBytes(Path.Combine(Map, "Excel13032.xls")), File.ReadAllBytes(excel));
            var lijst = ZendatixUtil.Program.pubLijstExterneBestanden;
            Assert.Equal("Word13031.doc", lijst.Single(f => f.FileNameLocal == word).FileNameRemote);
            Assert.Equal("Excel13033.xls", lijst.Single(f => f.FileNameLocal == excel).FileNameRemote);

            // The document is missing both on the server and locally, so the download fails: its
            // notice is answered and an empty string comes back.
            Weg("Word13039.doc");
            File.Delete(@"c:\myfiles\betersys\01\Word\Word13039.doc");
            Dialogen.BeantwoordMelding(DialogResult.OK); // "Niet gelukt om bestand te downloaden"
            Assert.Equal("", clOffice.DownloadOfficeDocument("13039", clOffice.OfficeType.Word));
        }

        [Fact]
        public void LeesPostcodeFillsStreetAndPlace()
        {
            Assert.True(Postcode.LeesPostcode("1011AB").Result);
            Assert.Equal("Voorbeeldstraat", Postcode.pubStraatNaam);
            Assert.Equal("Amsterdam", Postcode.pubPlaatsNaam);
            // A space and lowercase letters in the postcode are accepted.
            Assert.True(Postcode.LeesPostcode("3511 ef").Result);
            Assert.Equal("Testlaan", Postcode.pubStraatNaam);
            Assert.Equal("Utrecht", Postcode.pubPlaatsNaam);

            Dialogen.BeantwoordMelding(DialogResult.OK); // "Postcode 9999ZZ niet gevonden"
            // This lookup shows its notice after an await, so Wacht keeps this thread pumping
            // until the queued answer has closed it. The street and place are then cleared.
            Assert.False(Dialogen.Wacht(Postcode.LeesPostcode("9999ZZ")));
            Assert.Equal("", Postcode.pubStraatNaam + Postcode.pubPlaatsNaam);
        }

        [Fact]
        public void MollyBetaalLinkAsksTheProviderForAnUnpaidLink()
        {
            // The link is the provider's address plus the branch and the number joined by a
            // hyphen, for example 1 and 13041 giving 1-13041.
            Assert.Equal("http://127.0.0.1:8089/betaal/1-13041", cliDeal.MollyBetaalLink(1, 13041));
            Assert.Equal("http://127.0.0.1:8089/betaal/1-13042", cliDeal.MollyBetaalLink(1, 13042));

            Database.Voer("delete from BSccVestigingen where VestigingNummer = 13000");
            Database.Voer("insert into BSccVestigingen (VestigingNummer, VestigingNaam, iDealPSP) values (13000, 'Zonder PSP', 0)");
            // Mails from earlier runs that carry this marker are deleted, so Post.Zoek can only
            // find the one sent by this run.
            foreach (string oud in Directory.GetFiles(Path.Combine(Post.Map, "new")).Where(f => File.ReadAllText(f).Contains("Vestiging 13000 geen PSP"))) File.Delete(oud);
            try
            {
                Assert.StartsWith("Geen Payment Service Provider gedefinieerd", cliDeal.MollyBetaalLink(13000, 13043));
                // the helpdesk notice goes to the SMTP server of BSccVestigingen that the login set
                Assert.Contains("Geen Payment Service Provider", Post.Zoek("Vestiging 13000 geen PSP"));
            }
            finally
            {
                // Runs even when an assertion fails, so the branch without a provider never
                // outlives the test.
                Database.Voer("delete from BSccVestigingen where VestigingNummer = 13000");
            }
        }

        private static string Maak(string pad)
        {
            // The path plus a new GUID makes every run's content different, so a byte comparison
            // cannot pass on a stale copy.
            File.WriteAllText(pad, pad + " " + Guid.NewGuid());
            return pad;
        }

        private static string Ftp(string naam, string map = "scans")
        {
            // Builds FTPServer/01/<map>/<naam>, with scans as the default folder.
            return ScriptaUtil.Program.FTPServer + "/01/" + map + "/" + naam;
        }

        private static long OpServer(string naam, string map = "scans")
        {
            // Serves both as a presence check and as the value the upload loops poll until it
            // matches the local length.
            return ScriptaUtil.ScriptaFTP.FTPFileSize(Ftp(naam, map), Program.ftpUserID, Program.ftpPassword);
        }

        private static void Weg(string naam, string map = "scans")
        {
            try
            {
                // Deleting a file that does not exist raises WebException. Swallowing it lets Weg
                // be called before every upload.
                ScriptaUtil.ScriptaFTP.MaakVerzoek(Ftp(naam, map), Program.ftpUserID, Program.ftpPassword, WebRequestMethods.Ftp.DeleteFile).GetResponse().Close();
            }
            catch (WebException)
            {
            }
        }

        private static bool Open(int poort)
        {
            // A successful connection means something listens on the port. SocketException means
            // nothing does.
            try { using (new TcpClient("127.0.0.1", poort)) return true; } catch (SocketException) { return false; }
        }

        private static void Dienst(int poort, string script)
        {
            if (Open(poort)) return;
            // The port is passed to the script as its argument. The loop then waits up to 50 × 100
            // ms = 5 s for it to answer.
            Process.Start("/usr/bin/python3", script + " " + poort);
            for (int i = 0; i < 50 && !Open(poort); i++) Thread.Sleep(100);
        }
    }
}
