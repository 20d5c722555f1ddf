/*
 * Runs the insurance-coverage check (VZ801.Verstuur) and the batch check
 * (COVBatch.COVBatchControle) against a local COV service from stubs/VecozoCov, which the
 * CovOmgeving fixture starts on port 8801 when nothing listens there yet, with the client
 * certificate installed into a temporary Mono store through XDG_CONFIG_HOME. Each test first
 * resets patient rows in a reserved number range with Patient, builds a VZ801 with Controle, runs
 * the check and reads back BS01PatientCOVResultaten and BS01Patient. The batch test swaps the
 * program's SMTP server and port for a one-mail receiver on a loopback port and restores them in
 * finally.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace BeterSysUtil.Tests
{
    /// <summary>
    /// The COV stand-in (stubs/VecozoCov) on the proxy's address, started here when .ci/run has not,
    /// and the vestiging's client certificate in a Mono store of its own (XDG_CONFIG_HOME), so the
    /// user's store is left alone.
    /// </summary>
    public class CovOmgeving : IDisposable
    {
        /// <summary>
        /// The service process, left null when port 8801 already listened at construction; Dispose
        /// kills only a process started here.
        /// </summary>
        Process dienst;
        /// <summary>
        /// Certificate store directory named after this test process's id, removed with its
        /// contents in Dispose.
        /// </summary>
        string winkel = Path.Combine(Path.GetTempPath(), "cov-certs-" + Process.GetCurrentProcess().Id);
        /// <summary>
        /// XDG_CONFIG_HOME as it was before the constructor changed it, put back in Dispose; a null
        /// value there unsets the variable.
        /// </summary>
        string xdg = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

        public CovOmgeving()
        {
            // Logs in before Program.dtVestiging is read for the certificate argument below.
            Database.Login();
            // Walks up the parent directories from the test binaries until one holds
            // stubs/VecozoCov.
            string map = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(map, "stubs", "VecozoCov"))) map = Path.GetDirectoryName(map);
            map = Path.Combine(map, "stubs", "VecozoCov");

            // Set before certificaat.sh runs because Start copies the current value into every
            // child's environment, so the script writes into the temporary store.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", winkel);
            // Passes the COVCertificaat value of the first establishment row and waits, so the
            // certificate is in place before any check connects.
            Start("bash", "\"" + Path.Combine(map, "certificaat.sh") + "\" " + Program.dtVestiging.Rows[0]["COVCertificaat"]).WaitForExit();

            // the port of the proxy's address (setting BeterSysUtil_vz801802Production_vz801802Service)
            if (!Luistert(8801))
            {
                dienst = Start("python3", "\"" + Path.Combine(map, "vecozocov.py") + "\" --port 8801");
                // Polls up to 50 times at 200 ms, about 10 seconds, until the service accepts
                // connections; the constructor returns either way.
                for (int i = 0; i < 50 && !Luistert(8801); i++) System.Threading.Thread.Sleep(200);
            }
        }

        /// <summary>
        /// Starts a program without the shell and returns at once; the caller decides whether to
        /// wait.
        /// </summary>
        static Process Start(string programma, string args)
        {
            var psi = new ProcessStartInfo(programma, args) { UseShellExecute = false };
            // Gives the child the XDG_CONFIG_HOME currently set in this process, the temporary
            // store while the fixture lives.
            psi.EnvironmentVariables["XDG_CONFIG_HOME"] = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            return Process.Start(psi);
        }

        static bool Luistert(int poort)
        {
            try { using (var c = new TcpClient("127.0.0.1", poort)) return true; }
            catch (SocketException) { return false; }
        }

        /// <summary>
        /// Kills the service only if this fixture started it and it still runs, deletes the
        /// temporary store and restores XDG_CONFIG_HOME.
        /// </summary>
        public void Dispose()
        {
            if (dienst != null && !dienst.HasExited) dienst.Kill();
            Directory.Delete(winkel, true);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", xdg);
        }
    }

    /// <summary>
    /// The "db" collection keeps these tests from running in parallel with other database tests;
    /// the fixture is created once for the class and disposed after its last test.
    /// </summary>
    [Collection("db")]
    public class InsuranceCheckTests : IClassFixture<CovOmgeving>
    {
        // Persons of the stand-in's data (stubs/VecozoCov/verzekerden.json)
        const int Jansen = 123456782, Berg = 111222333, Onbekend = 100000010;

        /// <summary>
        /// Deletes earlier patient, insurer and COV result rows for the number, then inserts the
        /// patient; controle goes into the SQL as is, so the default "null" leaves
        /// PatZKVDatumControle empty and "curdate()" sets today. An insurer row, keyed by the
        /// patient number, is added only when uzovi is given.
        /// </summary>
        static void Patient(int nummer, string bsn, string geboren, string uzovi = null, string inschrijfnummer = null, string controle = "null")
        {
            Database.Voer("delete from BS01Patient where PatientNummer = " + nummer);
            Database.Voer("delete from BS01PatientZKV where PatientNummer = " + nummer);
            Database.Voer("delete from BS01PatientCOVResultaten where COVPatientNummer = " + nummer);
            Database.Voer("insert into BS01Patient (PatientNummer, PatientSofi, PatientGeboorteDatum, PatZKVDatumControle) values ("
                + nummer + ", '" + bsn + "', '" + geboren + "', " + controle + ")");
            if (uzovi != null)
                Database.Voer("insert into BS01PatientZKV (PatZKVNummer, PatientNummer, PatZKVDatumIngang, PatZKVUzovi, PatZKVInschrijfnummer) values ("
                    + nummer + ", " + nummer + ", '2000-01-01', '" + uzovi + "', '" + inschrijfnummer + "')");
        }

        static VZ801 Controle(int nummer, int bsn, string geboren)
        {
            // ShowMessageboxes is off so problems end up in vz801Foutmeldingen for the assertions.
            return new VZ801 { vz801PatientNummer = nummer, vz801BSN = bsn, vz801GeboorteDatum = DateTime.Parse(geboren), ShowMessageboxes = false };
        }

        // A one-mail SMTP receiver on a free port of 127.0.0.1; gives the mail's text.
        static async Task<string> OntvangMail(TcpListener luisteraar)
        {
            // Accepts one connection and plays the server side of SMTP: a 220 greeting, 250 to
            // each command, 354 after DATA, collecting lines until the lone "." line, and stopping
            // on QUIT.
            using (TcpClient client = await luisteraar.AcceptTcpClientAsync())
            using (NetworkStream stroom = client.GetStream())
            {
                var lees = new StreamReader(stroom);
                // SMTP lines end in CRLF, and AutoFlush sends each reply at once so the client is
                // not left waiting for it.
                var schrijf = new StreamWriter(stroom) { NewLine = "\r\n", AutoFlush = true };
                var mail = new StringBuilder();
                bool data = false;
                schrijf.WriteLine("220 test");
                for (string regel; (regel = await lees.ReadLineAsync()) != null;)
                {
                    if (data && regel == ".") { data = false; schrijf.WriteLine("250 ok"); }
                    else if (data) mail.Append(regel).Append("\n");
                    else if (regel.StartsWith("DATA")) { data = true; schrijf.WriteLine("354 ga door"); }
                    else if (regel.StartsWith("QUIT")) { schrijf.WriteLine("221 tot ziens"); break; }
                    else schrijf.WriteLine("250 ok");
                }
                // Splits the collected text at the first blank line into headers and body, e.g.
                // "Subject: x\n\nbody\n" gives "Subject: x" and "body\n".
                string[] delen = mail.ToString().Split(new[] { "\n\n" }, 2, StringSplitOptions.None);
                // When the headers mention base64 anywhere, the body is decoded as UTF-8;
                // otherwise it is returned unchanged.
                return delen[0].Contains("base64") ? Encoding.UTF8.GetString(Convert.FromBase64String(delen[1])) : delen[1];
            }
        }

        static string Resultaten(int van, int tot)
        {
            // Both ends of the range are inclusive, and the order lets tests compare patient
            // number sequences.
            return "select * from BS01PatientCOVResultaten where COVPatientNummer between " + van + " and " + tot + " order by COVPatientNummer";
        }

        /// <summary>
        /// Checks by BSN and expects the insurer data in the VZ801 fields, the package name found
        /// by ZKV number in BSccZKVPakketNaam, one stored result row, and today's date on the
        /// patient's peildatum and control date.
        /// </summary>
        [Fact]
        public async Task VerstuurFillsInsurerFieldsWritesResultAndUpdatesPatient()
        {
            Patient(91001, Jansen.ToString(), "1970-03-15", "3343", "987654321");
            // Clears package names in the reserved ZKV range so only the row inserted next can
            // match.
            Database.Voer("delete from BSccZKVPakketNaam where ZKV between 91000 and 91999");
            Database.Voer("insert into BSccZKVPakketNaam (PakketNaam, PakketCode, ZKV) values ('Basispolis Restitutie', 'BAS02', 91001)");
            VZ801 vz = Controle(91001, Jansen, "1970-03-15");

            // The collected error messages serve as the assertion message, so a failed check shows
            // why.
            Assert.True(await vz.Verstuur(), string.Join("; ", vz.vz801Foutmeldingen));

            Assert.Equal("Jansen", vz.vz801PtAchternaam1);
            Assert.Equal("3343", vz.vz801Uzovi);
            Assert.Equal("987654321", vz.vz801InschrijfNummer);
            Assert.Equal("Basispolis Restitutie", vz.vz801PakketNaam);
            Assert.Equal(91001, vz.vz801ZKVNummer);
            Assert.Equal(new DateTime(2023, 1, 1), vz.vz801IngangsDatum);
            Assert.Empty(vz.vz801Foutmeldingen);
            // only the basic policy is stored, not the supplementary one
            DataTable dt = Database.Lees(Resultaten(91001, 91001));
            Assert.Equal(1, dt.Rows.Count);
            Assert.Equal("3343", dt.Rows[0]["COVUzovi"]);
            Assert.Equal("Basis", dt.Rows[0]["COVSoortVerzekering"]);
            Assert.Equal("987654321", dt.Rows[0]["COVVerzekerdenNummer"]);
            Assert.Equal(DateTime.Today, dt.Rows[0]["COVPeilDatum"]);
            DataTable pt = Database.Lees("select * from BS01Patient where PatientNummer = 91001");
            Assert.Equal(DateTime.Today, pt.Rows[0]["COVPeildatum"]);
            // Only the date part is compared, so a time of day in the column does not matter.
            Assert.Equal(DateTime.Today, Convert.ToDateTime(pt.Rows[0]["PatZKVDatumControle"]).Date);
        }

        /// <summary>
        /// Checks by postcode and house number with BSN 0; the BSN the service finds is written
        /// back to vz801BSN, and the difference with the stored insurer row is reported while
        /// Verstuur still returns true.
        /// </summary>
        [Fact]
        public async Task ByAddressReportsDifferencesWithPatientZKV()
        {
            // The stand-in has UZOVI 301, number 00451278: the UZOVI differs, the number only in leading zeros.
            Patient(91002, "", "1985-11-02", "3311", "451278");
            VZ801 vz = Controle(91002, 0, "1985-11-02");
            vz.vz801PostCode = "5611 AA";
            vz.vz801HuisNummer = 7;
            vz.vz801Toevoeging = "";

            Assert.True(await vz.Verstuur(), string.Join("; ", vz.vz801Foutmeldingen));

            Assert.Equal(Berg, vz.vz801BSN);
            // Only one message appears, with the COV UZOVI shown as 0301; the insured number gives
            // none.
            Assert.Equal(new[] { "PatientNummer: 91002 Uzovi wijkt af, huidige Uzovi: 3311, COV Uzovi: 0301" }, vz.vz801Foutmeldingen);
        }

        /// <summary>
        /// With neither a BSN nor an address the check returns false, reports GeenGeldigZoekpad,
        /// stores no result row and leaves COVPeildatum null.
        /// </summary>
        [Fact]
        public async Task NoBsnAndNoAddressIsRefusedAndNothingWritten()
        {
            Patient(91003, "", "1985-11-02");
            VZ801 vz = Controle(91003, 0, "1985-11-02");

            Assert.False(await vz.Verstuur());

            Assert.Contains("GeenGeldigZoekpad", vz.vz801Foutmeldingen[0]);
            Assert.Equal(0, Database.Lees(Resultaten(91003, 91003)).Rows.Count);
            Assert.Equal(DBNull.Value, Database.Lees("select COVPeildatum from BS01Patient where PatientNummer = 91003").Rows[0][0]);
        }

        /// <summary>
        /// Runs the batch over six patients, each case noted beside its row, and expects the report
        /// by mail. Only 91011 and 91014 get result rows: 91012 fails the BSN check, 91013 was
        /// checked this week, and 91015 stops the batch, so 91016 after it is never checked.
        /// </summary>
        [Fact]
        public async Task BatchChecksDuePatientsAndMailsTheReport()
        {
            Patient(91011, Jansen.ToString(), "1970-03-15", "3311", "987654321");              // other UZOVI
            Patient(91012, "123456789", "1970-03-15");                                          // fails the BSN check
            Patient(91013, Jansen.ToString(), "1970-03-15", controle: "curdate()");            // checked this week
            Patient(91014, Berg.ToString(), "1985-11-02", "0301", "451278");
            Patient(91015, Onbekend.ToString(), "1990-01-01");                                  // stops the batch
            Patient(91016, Jansen.ToString(), "1970-03-15");
            var verzoeken = new DataTable();
            verzoeken.Columns.Add("PatientNummer", typeof(int));
            foreach (int nummer in new[] { 91011, 91012, 91013, 91014, 91015, 91016 }) verzoeken.Rows.Add(nummer);
            // Port 0 lets the system pick a free loopback port, read back below from
            // LocalEndpoint.
            var luisteraar = new TcpListener(IPAddress.Loopback, 0);
            luisteraar.Start();
            // Saved so finally can restore them even when an assertion fails.
            var server = ZendatixUtil.Program.pubEmailSMTPServer;
            int poort = ZendatixUtil.Program.pubemailSMTPPort;
            try
            {
                // The server setting is set through Encryptie.ToSecureString, the form it is held
                // in.
                ZendatixUtil.Program.pubEmailSMTPServer = ZendatixUtil.Encryptie.ToSecureString("127.0.0.1");
                ZendatixUtil.Program.pubemailSMTPPort = ((IPEndPoint)luisteraar.LocalEndpoint).Port;
                // Starts accepting before the batch runs, so the batch's SMTP connection is taken.
                Task<string> mail = OntvangMail(luisteraar);

                await COVBatch.COVBatchControle(verzoeken, "test");

                // Waits up to 20 seconds; WhenAny returns the mail task only if it finished first,
                // so Assert.Same fails on a timeout.
                Assert.Same(mail, await Task.WhenAny(mail, Task.Delay(20000)));
                Assert.Contains("91011 Uzovi wijkt af, huidige Uzovi: 3311, COV Uzovi: 3343", mail.Result);
                Assert.Contains("91015, er is geen verzekerde, mededeling:BsnOnbekend", mail.Result);
                DataTable dt = Database.Lees(Resultaten(91011, 91016));
                Assert.Equal(new[] { 91011, 91014 }, dt.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["COVPatientNummer"])));
                // a patient that is not there: the caller gets the error
                verzoeken.Rows.Clear();
                verzoeken.Rows.Add(91999);
                // The batch does not catch the missing row; the expected exception type is
                // IndexOutOfRangeException.
                await Assert.ThrowsAsync<IndexOutOfRangeException>(() => COVBatch.COVBatchControle(verzoeken, "test"));
            }
            finally
            {
                // Runs whether or not the assertions passed, so later tests keep the real SMTP
                // settings.
                luisteraar.Stop();
                ZendatixUtil.Program.pubEmailSMTPServer = server;
                ZendatixUtil.Program.pubemailSMTPPort = poort;
            }
        }
    }
}
