/*
 * Integration tests that seed rows with keys in the 10000–10999 range into the shared "db" fixture
 * database, run the DIS export, the data-upkeep routines, the care-activity updates, the backup
 * and the care-axis derivation, and then check the files written, the rows left behind and the
 * message box texts. While a job runs, a Meldingen watcher thread records each message box and
 * presses Yes or OK, so modal prompts never block the test. Jobs that write files run with the
 * current directory switched to a temp folder, and Bestand maps the code's Windows paths back into
 * that folder. Each test first clears its own key range, and several tests restore shared
 * configuration rows or Program state in finally blocks, because every test in the collection
 * shares one login.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace BeterSysUtil.Tests
{
    /// <summary>
    /// DIS delivery and data upkeep. Rows use keys 10000-10999. The c:\ paths of the code
    /// land, under Mono, as files named by the whole Windows path in the working folder; the tests
    /// run in a folder of their own.
    /// </summary>
    [Collection("db")]
    public class DisUpkeepTests
    {
        /// <summary>
        /// Answers the message boxes the code shows (Yes where asked) and keeps their texts.
        /// </summary>
        sealed class Meldingen : IDisposable
        {
            /// <summary>
            /// Both the watcher thread and the test thread use this list, so every access locks on
            /// the list itself, both when adding a text and when reading Alles.
            /// </summary>
            public readonly List<string> Teksten = new List<string>();
            readonly Thread draad;
            /// <summary>
            /// Marked volatile so that the polling loop sees the write made by Dispose on the test
            /// thread without taking a lock.
            /// </summary>
            volatile bool klaar;

            public Meldingen()
            {
                // The watcher starts as soon as the object is built, so it must be created before
                // the job that shows boxes. A using block makes Dispose stop it. As a background
                // thread it cannot keep the test process alive.
                draad = new Thread(() =>
                {
                    while (!klaar)
                    {
                        // The sleep comes first, so the first scan happens about 50 ms after start
                        // and each later scan follows 50 ms after the previous one.
                        Thread.Sleep(50);
                        Form[] open;
                        // The UI thread may open or close forms while the list is being copied,
                        // and the copy can then throw. The catch skips that round and tries again
                        // on the next poll.
                        try { open = Application.OpenForms.Cast<Form>().ToArray(); } catch { continue; }
                        // Only a message box form with a created handle is taken, because
                        // BeginInvoke needs a handle as its target. The Tag check skips boxes
                        // already handled, so a box still open on the next poll is neither
                        // recorded nor answered twice.
                        foreach (Form f in open.Where(f => f.GetType().Name == "MessageBoxForm" && f.IsHandleCreated && f.Tag == null))
                        {
                            f.Tag = "gezien";
                            var t = f.GetType();
                            // The text is read from the private field msgbox_text by reflection,
                            // so this depends on that internal field name of the message box form.
                            lock (Teksten) Teksten.Add((string)t.GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
                            var knoppen = (MessageBoxButtons)t.GetField("msgbox_buttons", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
                            // The answer is posted with BeginInvoke so that it runs on the thread
                            // that owns the form. Setting DialogResult closes the modal box. YesNo
                            // boxes get Yes and every other button set gets OK.
                            f.BeginInvoke(new Action(() => f.DialogResult = knoppen == MessageBoxButtons.YesNo ? DialogResult.Yes : DialogResult.OK));
                        }
                    }
                }) { IsBackground = true };
                draad.Start();
            }

            /// <summary>
            /// Joins every recorded text with newlines under the lock, so assertions can search a
            /// single string for any message.
            /// </summary>
            public string Alles { get { lock (Teksten) return string.Join("\n", Teksten); } }

            /// <summary>
            /// Dispose sets the flag and then joins the thread, which can take up to one more poll
            /// and scan. Once it returns, no further boxes are answered.
            /// </summary>
            public void Dispose() { klaar = true; draad.Join(); }
        }

        /// <summary>
        /// A single temp folder shared by every test, so files from earlier runs stay in it until
        /// they are overwritten.
        /// </summary>
        static readonly string Map = Path.Combine(Path.GetTempPath(), "dis-tests");

        /// <summary>Runs the job in the test folder.</summary>
        static T InMap<T>(Func<T> job)
        {
            // Does nothing when the folder already exists.
            Directory.CreateDirectory(Map);
            string oud = Environment.CurrentDirectory;
            // The current directory is process-wide. While the job runs, any relative path on any
            // thread resolves inside Map. The finally block restores the old directory even when
            // the job throws.
            Environment.CurrentDirectory = Map;
            try
            {
                return job();
            }
            finally { Environment.CurrentDirectory = oud; }
        }

        /// <summary>
        /// On Mono a path such as c:\MyFiles\x is not rooted, so Path.Combine appends it as a
        /// single file name inside Map. For example, Bestand(@"c:\myfiles\patient.xml") gives Map
        /// followed by that whole string, which is where the code's files land.
        /// </summary>
        static string Bestand(string windowsPad) { return Path.Combine(Map, windowsPad); }

        static void Wacht(Func<bool> voorwaarde)
        {
            // Polls at most 100 times at 100 ms intervals, about ten seconds, and returns silently
            // on timeout. The caller's next assertions then report the failure.
            for (int i = 0; i < 100 && !voorwaarde(); i++) Thread.Sleep(100);
        }

        /// <summary>
        /// Reads the first column of the first row. This suits the count(*) and single-key queries
        /// it is used with, since each of them yields exactly one row.
        /// </summary>
        static object Waarde(string sql) { return Database.Lees(sql).Rows[0][0]; }

        /// <summary>
        /// Rebuilds the full DIS data set: two patients with addresses, care tracks, subtracks and
        /// treatments. The default postcode is well formed. A malformed one, such as "234B", makes
        /// the export report a postcode problem for patient 10002.
        /// </summary>
        static void DisGegevens(string postcode2 = "2345BC")
        {
            Database.Login();
            foreach (string t in new[] { "Patient", "PatientAdres", "Zorgtrajecten", "ZorgSubTrajecten", "Behandelingen" })
                Database.Voer("delete from BS01" + t + " where " + (t == "PatientAdres" ? "PAdrNummer" : t == "Zorgtrajecten" ? "ZorgtrajectNummer" : t == "ZorgSubTrajecten" ? "ZorgSubTrajectNummer" : t == "Behandelingen" ? "BehandelingNummer" : "PatientNummer") + " between 10000 and 10999");
            // Clears every delivery row dated today, so the tests that count today's deliveries
            // start from zero.
            Database.Voer("delete from BS01DisAanlevering where date(DatumAanlevering) = curdate()");
            Database.Voer("delete from BSccICD10Diagnose where ICD10Nummer = 10001");
            // Diagnosis 10001 is referenced by the ICD10 column of both subtracks. Its code is the
            // value the 2017 standard is expected to write into SUBTRAJECT.txt.
            Database.Voer("insert into BSccICD10Diagnose (ICD10Nummer, ICD10Code) values (10001, 'L40.0')");
            // Patient 10002 has link number 777, which the export writes zero-padded at offset 10
            // of its PATIENT.txt line. Patient 10001 starts with link number 0, and after the
            // export the test checks that it has become nonzero.
            Database.Voer("insert into BS01Patient (PatientNummer, PatientAchternaam, PatientVoorvoegsel, PatientVoorletters, PatientGeslacht, PatientGeboorteDatum, PatientSofi, PatientKoppelNummer) values " +
                "(10001, 'Dijkstra', '', 'A.B.', 'M', '1960-02-03', '123456782', 0), (10002, 'Berg', 'van den', 'C.', 'V', '1971-12-30', '23456789', 777)");
            Database.Voer("insert into BS01PatientAdres (PAdrNummer, PatientNummer, PAdrDatumIngang, PAdrPostcode, PAdrHuisNummer, PAdrHuisnummerToevoeging) values " +
                "(10001, 10001, '2010-01-01', '1234 AB', '12', 'a'), (10002, 10002, '2011-01-01', '" + postcode2 + "', '7', '')");
            Database.Voer("insert into BS01Zorgtrajecten (ZorgtrajectNummer, PatientNummer, ZorgTrajectStartDatum, ZorgTrajectEindDatum) values (10001, 10001, '2026-01-05', '2026-03-01'), (10002, 10002, '2026-02-01', null)");
            // Both subtracks are flagged for DIS delivery. Their fee columns feed HONORARIUM.txt
            // under the 2016 standard.
            Database.Voer("insert into BS01ZorgSubTrajecten (ZorgSubTrajectNummer, ZorgTrajectNummer, PatientNummer, SpecialismeCode, ZorgSubTrajectDISAanleveren, ZorgSubTrajectDeclaratieDataSet, ZorgSubTrajectHashDIS, " +
                "ZorgSubTrajectStartDatum, ZorgSubTrajectEindDatum, ZorgSubTrajectUzovi, ZorgSubTrajectZorgtype, ZorgSubTrajectZorgvraagCode, ZorgSubTrajectDiagnoseCode, ZorgSubTrajectKosten, ZorgSubTrajectHonorarium, " +
                "ZorgSubTrajectZorgProductCode, ZorgSubTrajectGrouperDeclaratieCode, ZorgSubTrajectAfsluitReden, ZorgSubTrajectLeeftijd, ZorgSubTrajectAanspraakZVW, MachtigingZorgactiviteit, ICD10, GrouperCertificaat, GrouperTabelsetVersie, SoftwareName) values " +
                "(10001, 10001, 10001, '0310', 1, '5001', 'hash1', '2026-01-05', '2026-03-01', '3311', '11', '0', '1234', 0, 95.50, '990016', '14A123', '1', 65, '1', '0', '10001', 'C1', 'T1', 'BS'), " +
                "(10002, 10002, 10002, '0310', 1, '5002', 'hash2', '2026-02-01', '2026-04-01', '3322', '11', '', '2345', 0, 120.00, '990017', '14A124', '2', 54, '0', '1', '10001', 'C1', 'T1', 'BS')");
            // Four treatments. Number 10004 carries activity code 000000, which produces no
            // care-profile line and no delivery stamp, so three lines and three stamps are
            // expected.
            Database.Voer("insert into BS01Behandelingen (BehandelingNummer, PatientNummer, ZorgTraject, BehandelingDatum, ZorgactiviteitCode, SpecialismeCode, BehandelingDISAanleverNummer) values " +
                "(10001, 10001, '10001', '2026-01-05', '190013', '0310', 0), (10002, 10001, '10001', '2026-02-10', '039133', '0310', 0), (10003, 10002, '10002', '2026-02-01', '190013', '0310', 0), (10004, 10002, '10002', '2026-02-02', '000000', '0310', 0)");
        }

        /// <summary>
        /// Today's date as yyyyMMdd followed by the sequence padded to two digits. Sequence 0 gives
        /// the date followed by "00", and this is both the delivery folder name and the stamp
        /// written on treatments.
        /// </summary>
        static string Nummer(int volgnummer) { return DateTime.Today.ToString("yyyyMMdd") + volgnummer.ToString("00"); }

        static string[] Regels(string map, string naam)
        {
            // Reads an export file in code page 1250 and splits it on CRLF, dropping empty entries
            // so that a trailing CRLF does not add an empty line.
            return File.ReadAllText(Bestand(map + naam), System.Text.Encoding.GetEncoding(1250)).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
        }

        static bool MaakDis(int standaard)
        {
            // Runs MaakDISBestand with the chosen standard on a thread-pool thread inside the test
            // folder and blocks on Result. A running Meldingen must answer the export's boxes
            // meanwhile, or the job waits on them.
            return InMap(() => Task.Run(() => new DISDOT { pubDISStandaard = standaard }.MaakDISBestand()).Result);
        }

        /// <summary>
        /// Each case gives the standard, the version in the zip name, and the expected fixed line
        /// lengths of PATIENT, ZORGTRAJECT, GELEVERD_ZORGPROFIEL and PAKBON.
        /// </summary>
        [Theory]
        [InlineData(2016, "070", 170, 91, 214, 195)]
        [InlineData(2017, "080", 138, 76, 173, 214)]
        public void MaakDISBestandWritesTheFilesTheZipAndTheDelivery(int standaard, string versie, int patient, int traject, int profiel, int pakbon)
        {
            DisGegevens();
            string nr = Nummer(0), map = @"c:\MyFiles\BeterSys\DIS\01\" + nr + @"\";
            using (var m = new Meldingen())
            {
                // The collected box texts serve as the failure message, so a failing export shows
                // what it reported.
                Assert.True(MaakDis(standaard), m.Alles);
                string zip = "DIS_SZG_DBC_PROD_" + versie + "_12345678_00_" + DateTime.Today.ToString("yyyyMMdd") + "_00.zip";
                // The export announces the zip's base name together with the dated folder it was
                // written to.
                Assert.Contains(zip.Replace(".zip", "") + " is gemaakt in directory " + map, m.Alles);
                Assert.All(Regels(map, "PATIENT.txt"), r => Assert.Equal(patient, r.Length));
                Assert.Equal(2, Regels(map, "PATIENT.txt").Length);
                // Finds patient 10002's line by its link number, padded to 15 digits at offset 10.
                string berg = Regels(map, "PATIENT.txt").Single(r => r.Substring(10, 15) == "000000000000777");
                // Each line opens with the same digits that appear in the zip name, followed by
                // 00.
                Assert.Equal("12345678" + "00", berg.Substring(0, 10));
                Assert.Equal("Berg", berg.Substring(25, 25).Trim());
                Assert.All(Regels(map, "ZORGTRAJECT.txt"), r => Assert.Equal(traject, r.Length));
                Assert.All(Regels(map, "DECLARATIEDATASET.txt"), r => Assert.Equal(297, r.Length));
                Assert.All(Regels(map, "SUBTRAJECT.txt"), r => Assert.Equal(190, r.Length));
                // The 7-character field at offset 175 holds the ICD10 code, right-aligned, under
                // 2017 and stays blank under 2016.
                Assert.Equal(standaard == 2017 ? "  L40.0" : "       ", Regels(map, "SUBTRAJECT.txt")[0].Substring(175, 7));
                Assert.Equal(3, Regels(map, "GELEVERD_ZORGPROFIEL.txt").Length);   // code 000000 gives no line
                Assert.All(Regels(map, "GELEVERD_ZORGPROFIEL.txt"), r => Assert.Equal(profiel, r.Length));
                // HONORARIUM.txt gets one line per subtrack under 2016 and none under 2017.
                Assert.Equal(standaard == 2016 ? 2 : 0, Regels(map, "HONORARIUM.txt").Length);
                Assert.Equal(pakbon, Regels(map, "PAKBON.txt").Single().Length);
                Assert.Contains(zip, Regels(map, "PAKBON.txt").Single());
                using (var z = Ionic.Zip.ZipFile.Read(Bestand(map + zip)))
                    Assert.Equal(standaard == 2017 ? 10 : 9, z.Entries.Count(e => e.FileName.EndsWith(".txt")));
            }
            DataTable aanlevering = Database.Lees("select * from BS01DisAanlevering where date(DatumAanlevering) = curdate()");
            // Exactly one delivery row for today, holding the counts 2 patients, 2 tracks, 2
            // subtracks and 3 care-profile lines.
            Assert.Equal(new object[] { 2, 2, 2, 3 }, new[] { "AantalPatient", "AantalZorgTraject", "AantalSubTraject", "AantalZorgprofiel" }.Select(k => (object)Convert.ToInt32(aanlevering.Rows.Cast<DataRow>().Single()[k])));
            // The three treatments that produced profile lines carry the delivery number. The
            // 000000 treatment does not.
            Assert.Equal(3L, Convert.ToInt64(Waarde("select count(*) from BS01Behandelingen where BehandelingDISAanleverNummer = " + nr)));
            Assert.NotEqual(0, Convert.ToInt32(Waarde("select PatientKoppelNummer from BS01Patient where PatientNummer = 10001")));
        }

        [Fact]
        public void MaakDISBestandStopsWithoutDisUserName()
        {
            DisGegevens();
            // dtVestiging is shared in-memory state. The user name is saved here and restored in
            // finally, so later tests still export with it.
            object naam = Program.dtVestiging.Rows[0]["DISGebruikersNaam"];
            Program.dtVestiging.Rows[0]["DISGebruikersNaam"] = "";
            try
            {
                using (var m = new Meldingen())
                {
                    Assert.False(MaakDis(2016));
                    Assert.Contains("DIS gebruikersnaam is niet gevuld", m.Alles);
                }
            }
            finally { Program.dtVestiging.Rows[0]["DISGebruikersNaam"] = naam; }
            // An export stopped at this check leaves no delivery row.
            Assert.Equal(0L, Convert.ToInt64(Waarde("select count(*) from BS01DisAanlevering where date(DatumAanlevering) = curdate()")));
        }

        [Fact]
        public void MaakDISBestandReportsProblemsToCsvAndUndoesTheStamps()
        {
            // The malformed postcode goes to patient 10002, and the export then returns false.
            DisGegevens("234B");
            string nr = Nummer(0), map = @"c:\MyFiles\BeterSys\DIS\01\" + nr + @"\";
            using (var m = new Meldingen())
            {
                Assert.False(MaakDis(2016));
                Assert.Contains("Postcode bij patient 10002 voldoet niet aan de eisen", m.Alles);
            }
            // The problem report is written as a CSV next to the branch folder, under a lowercase
            // path that, on Mono, becomes part of the file name.
            string csv = File.ReadAllText(Bestand(@"c:\myfiles\betersys\01\disProblemen" + nr + ".csv"));
            Assert.Contains("Postcode bij patient 10002", csv);
            // After the failure, no treatment in the test range keeps a delivery stamp and no
            // delivery row remains.
            Assert.Equal(0L, Convert.ToInt64(Waarde("select count(*) from BS01Behandelingen where BehandelingDISAanleverNummer <> 0 and BehandelingNummer between 10000 and 10999")));
            Assert.Equal(0L, Convert.ToInt64(Waarde("select count(*) from BS01DisAanlevering where date(DatumAanlevering) = curdate()")));
        }

        [Fact]
        public void OntdubbelAdressenClosesAllButTheNewestOpenAddress()
        {
            Database.Login();
            Database.Voer("delete from BS01PatientAdres where PAdrNummer between 10000 and 10999");
            // Patient 10011 has three open addresses starting in 2015, 2021 and 2019, and patient
            // 10012 has just one.
            Database.Voer("insert into BS01PatientAdres (PAdrNummer, PatientNummer, PAdrDatumIngang) values (10011, 10011, '2015-01-01'), (10012, 10011, '2021-01-01'), (10013, 10011, '2019-01-01'), (10014, 10012, '2018-01-01')");
            BestandsIntegriteit.OntdubbelAdressen();
            // The test polls instead of asserting at once, because the address changes may land
            // after the call returns.
            Wacht(() => Database.Lees("select * from BS01PatientAdres where PAdrNummer = 10011 and PAdrDatumEinde is not null").Rows.Count == 1);
            DataTable dt = Database.Lees("select PAdrNummer, PAdrDatumEinde from BS01PatientAdres where PAdrNummer between 10011 and 10014 order by PAdrNummer");
            // Each older address is closed on the start date of the next newer one: 10011 (2015)
            // ends in 2019, when 10013 starts, and 10013 (2019) ends in 2021, when 10012 starts.
            // The newest address 10012 and the single address 10014 stay open.
            Assert.Equal(new object[] { new DateTime(2019, 1, 1), DBNull.Value, new DateTime(2021, 1, 1), DBNull.Value }, dt.Rows.Cast<DataRow>().Select(r => r[1]));
        }

        [Fact]
        public void ControleerVolgnummerReportsAKeyAboveItsCounter()
        {
            Database.Login();
            Database.Voer("delete from BSccTabelVelden where TabelNaam = 'DisAanlevering'");
            // The counter for DisAanlevering is set to 367, below the row key 10020 inserted next,
            // so the check must report it.
            Database.Voer("insert into BSccTabelVelden (TabelNaam, ClientTabel, TabelVeldType, TabelVeldNaam, TabelVeldPrimary, SysteemTabelVolgnummer) values ('DisAanlevering', '1', 'int', 'DISAanlevernummer', 1, 367)");
            Database.Voer("delete from BS01DisAanlevering where DISAanlevernummer between 10000 and 10999");
            Database.Voer("insert into BS01DisAanlevering (DISAanlevernummer, DatumAanlevering) values (10020, '2020-01-01')");
            // A key column whose counter is null must be reported as well.
            Database.Voer("insert into BSccTabelVelden (TabelNaam, ClientTabel, TabelVeldType, TabelVeldNaam, TabelVeldPrimary, SysteemTabelVolgnummer) values ('Patient', '1', 'int', 'PatientNummer', 1, null)"); // no counter
            try
            {
                using (var m = new Meldingen())
                {
                    BestandsIntegriteit.ControleerVolgnummer(1, "");
                    Assert.Contains("DISAanlevernummer van Tabel DisAanlevering komt niet overheen", m.Alles);
                    Assert.Contains("PatientNummer van Tabel Patient komt niet overheen", m.Alles);
                }
            }
            finally
            {
                // These configuration rows live in shared tables, so they are removed even when an
                // assertion fails.
                Database.Voer("delete from BSccTabelVelden where TabelNaam = 'Patient' and TabelVeldNaam = 'PatientNummer'");
                Database.Voer("delete from BSccTabelVelden where TabelNaam = 'DisAanlevering'");
                Database.Voer("delete from BS01DisAanlevering where DISAanlevernummer = 10020");
            }
        }

        [Fact]
        public void DatumLaatsteBehandelingFillsOpenDbcsFromTheirLatestTreatment()
        {
            Database.Login();
            Database.Voer("delete from BS01PatientDBC where DBCNummer between 10000 and 10999");
            Database.Voer("delete from BS01Behandelingen where BehandelingNummer between 10000 and 10999");
            // DBC 10031 is open and DBC 10032 already has an end date.
            Database.Voer("insert into BS01PatientDBC (DBCNummer, PatientNummer, Einddatum) values (10031, 10001, null), (10032, 10001, '2025-01-01')");
            Database.Voer("insert into BS01Behandelingen (BehandelingNummer, DBCNummer, BehandelingDatum) values (10031, 10031, '2025-03-01'), (10032, 10031, '2025-05-04'), (10033, 10032, '2024-05-04')");
            Assert.True(BestandsIntegriteit.DatumLaatsteBehandeling().Result);
            DataTable dt = Database.Lees("select DatumLaatsteBehandeling from BS01PatientDBC where DBCNummer between 10031 and 10032 order by DBCNummer");
            // The open DBC takes the date of its latest treatment, 2025-05-04, rather than
            // 2025-03-01. The closed DBC stays null even though it has a treatment.
            Assert.Equal(new object[] { new DateTime(2025, 5, 4), DBNull.Value }, dt.Rows.Cast<DataRow>().Select(r => r[0]));
        }

        [Fact]
        public void PatientFactuurOmschrijvingRecalculatesTotalAndFirstLine()
        {
            Database.Login();
            Database.Voer("delete from BS01PatientFacturen where PatientFactuurVolgnummer between 10000 and 10999");
            Database.Voer("delete from BS01PatientFactuurRegels where PatientFactuurVolgnummer between 10000 and 10999");
            Database.Voer("insert into BS01PatientFacturen (PatientFactuurVolgnummer, PatientNummer, PatientFactuurBedrag) values (10041, 1, 0)");
            Database.Voer("insert into BS01PatientFactuurRegels (PatientFactuurRegelVolgnummer, PatientFactuurVolgnummer, ArtikelAantal, ArtikelPrijs, ArtikelOmschrijving) values (10041, 10041, 2, 12.50, 'Consult'), (10042, 10041, 1, 5.25, 'Zalf')");
            Assert.True(BestandsIntegriteit.PatientFactuurOmschrijving(1).Result);
            DataRow r = Database.Lees("select * from BS01PatientFacturen where PatientFactuurVolgnummer = 10041").Rows[0];
            // The total is recomputed from the lines: 2 × 12.50 + 1 × 5.25 = 30.25, replacing the
            // stored 0.
            Assert.Equal(30.25m, Convert.ToDecimal(r["PatientFactuurBedrag"]));
            Assert.Equal("Consult", r["PatientFactuurRegelEenOmschrijving"]);
        }

        [Fact]
        public void BestandsIntegriteitControleMendsTheLinksOfAPatientEnteredByNumberOnlyAndZeroDates()
        {
            Database.Login();
            foreach (string t in new[] { "Patient", "PatientAdres", "PatientHuisarts", "PatientZKV", "PatientApotheek" })
                Database.Voer("delete from BS01" + t + " where PatientNummer between 10000 and 10999");
            // The patient row is inserted with no links filled in. The address and GP rows carry
            // number 10051, the insurer row 10052, and there is no pharmacy row.
            Database.Voer("insert into BS01Patient (PatientNummer, PatientNaam) values (10051, 'Zonder, K.')");
            Database.Voer("insert into BS01PatientAdres (PAdrNummer, PatientNummer, PAdrDatumIngang) values (10051, 10051, '2020-01-01')");
            Database.Voer("insert into BS01PatientHuisarts (PHuisNummer, PatientNummer, HuisArtsNummer) values ('10051', 10051, 2)");
            Database.Voer("insert into BS01PatientZKV (PatZKVNummer, PatientNummer, ZKVNummer) values (10052, 10051, 1)");
            Database.Voer("delete from BSccTabelVelden where TabelNaam = 'Patient' and TabelVeldNaam = 'COVPeildatum'");
            // Registering COVPeildatum as a Date column brings it into the zero-date check that
            // runs within the integrity control.
            Database.Voer("insert into BSccTabelVelden (TabelNaam, ClientTabel, TabelVeldType, TabelVeldNaam, TabelVeldPrimary) values ('Patient', '1', 'Date', 'COVPeildatum', 0)");
            Database.Voer("update BS01Patient set COVPeildatum = '0000-00-00' where PatientNummer = 10051");
            try
            {
                using (var m = new Meldingen())
                {
                    Assert.True(BestandsIntegriteit.BestandsIntegriteitControle().Result);
                    // Waits until a message mentions the patient, because the notices can appear
                    // after the task has completed.
                    Wacht(() => m.Alles.Contains("10051"));
                    Assert.Contains("Voor patientnummer 10051 een foutief actueel adres aangetroffen, dit is gecorrigeerd.", m.Alles);
                    Assert.Contains("Voor patientnummer 10051 een foutieve actuele Huisarts aangetroffen, dit is gecorrigeerd.", m.Alles);
                    Assert.Contains("Voor patientnummer 10051 een foutieve actuele ZKV aangetroffen, dit is niet gecorrigeerd.", m.Alles);
                    Assert.Contains("Voor patientnummer 10051 geen actuele apotheek aangetroffen", m.Alles);
                }
                DataRow r = Database.Lees("select PAdrNummer, PHuisNummer, PatZKVNummer, COVPeildatum from BS01Patient where PatientNummer = 10051").Rows[0];
                // The address and GP links are filled from the rows found. The insurer link is
                // reported but stays 0, and the zero date becomes null.
                Assert.Equal(new object[] { 10051, 10051, 0, DBNull.Value }, r.ItemArray);
            }
            finally { Database.Voer("delete from BSccTabelVelden where TabelNaam = 'Patient' and TabelVeldNaam = 'COVPeildatum'"); }
        }

        [Fact]
        public void ZorgactiviteitRoepnaamAndBehandelingenTabelFillTheirGaps()
        {
            Database.Login();
            Database.Voer("delete from BS01ZorgActiviteiten where ZorgActiviteitNummer between 10000 and 10999");
            Database.Voer("delete from BS01Behandelingen where BehandelingNummer between 10000 and 10999");
            // Activity 10061 has no call name, while 10062 already has one.
            Database.Voer("insert into BS01ZorgActiviteiten (ZorgActiviteitNummer, ZorgactiviteitCode, ZorgActiviteitOmschrijving, ZorgactiviteitRoepnaam) values (10061, 'D10061', 'Consult', null), (10062, 'D10062', 'Excisie', 'Snij')");
            // Treatment 10063 has a code with no matching activity.
            Database.Voer("insert into BS01Behandelingen (BehandelingNummer, ZorgactiviteitCode, ZorgactiviteitNummer) values (10061, 'D10061', null), (10062, 'D10062', null), (10063, 'D10099', null)");
            Assert.True(BestandsIntegriteit.ZorgactiviteitRoepnaam(1));
            Assert.True(BestandsIntegriteit.BehandelingenTabel());
            Assert.Equal(new object[] { "Consult", "Snij" }, Database.Lees("select ZorgactiviteitRoepnaam from BS01ZorgActiviteiten where ZorgActiviteitNummer between 10061 and 10062 order by 1").Rows.Cast<DataRow>().Select(r => r[0]));
            // Treatments are linked to the activity whose code matches. A code with no match
            // leaves the link null.
            Assert.Equal(new object[] { 10061, 10062, DBNull.Value }, Database.Lees("select ZorgactiviteitNummer from BS01Behandelingen where BehandelingNummer between 10061 and 10063 order by BehandelingNummer").Rows.Cast<DataRow>().Select(r => r[0]));
        }

        [Fact]
        public void NulDatumsClearsZeroAndMonthZeroDates()
        {
            Database.Login();
            Database.Voer("delete from BS01Behandelingen where BehandelingNummer between 10000 and 10999");
            Database.Voer("delete from BSccTabelVelden where TabelNaam = 'Behandelingen' and TabelVeldNaam = 'BehandelingDatum'");
            Database.Voer("insert into BSccTabelVelden (TabelNaam, ClientTabel, TabelVeldType, TabelVeldNaam, TabelVeldPrimary) values ('Behandelingen', '1', 'Date', 'BehandelingDatum', 0)");
            Database.Voer("insert into BS01Behandelingen (BehandelingNummer, BehandelingDatum) values (10071, '0000-00-00'), (10072, '2024-00-10'), (10073, '2024-06-10')");
            try
            {
                using (var m = new Meldingen())
                {
                    Assert.True(BestandsIntegriteit.NulDatums());
                    // The expected text contains a double space and must match the message
                    // exactly.
                    Assert.Contains("BS01Behandelingen bevat in BehandelingDatum,  1 datumvelden met 0000-00-00", m.Alles);
                    Assert.Contains("1 datumvelden met een lege maand", m.Alles);
                }
                // Both the all-zero date and the date with month 00 become null, while the valid
                // date stays.
                Assert.Equal(new object[] { DBNull.Value, DBNull.Value, new DateTime(2024, 6, 10) }, Database.Lees("select BehandelingDatum from BS01Behandelingen where BehandelingNummer between 10071 and 10073 order by BehandelingNummer").Rows.Cast<DataRow>().Select(r => r[0]));
            }
            finally { Database.Voer("delete from BSccTabelVelden where TabelNaam = 'Behandelingen' and TabelVeldNaam = 'BehandelingDatum'"); }
        }

        [Fact]
        public async System.Threading.Tasks.Task UpdateZorgActiviteitenInsertsNewCodesAndEndsOldOnes()
        {
            Database.Login();
            Database.Voer("delete from BSccZorgactiviteiten where Zorgactiviteit_code like 'T100%'");
            Database.Voer("delete from BSccZorgactiviteiten2015 where Zorgactiviteit_Code like 'T100%'");
            Database.Voer("delete from BS01ZorgActiviteiten where ZorgactiviteitCode like 'T100%'");
            // T10081 is new and active, T10082 has ended, and T10083 has no value in Spmenr_10.
            Database.Voer("insert into BSccZorgactiviteiten (Zorgactiviteit_code, ZorgActiviteit_Omschrijving, IngangsDatum, EindDatum, Spmenr_10) values " +
                "('T10081', 'Consult', '2024-01-01', null, '3'), ('T10082', 'Oud consult', '2020-01-01', '2023-12-31', '2'), ('T10083', 'Andere tak', '2024-01-01', null, null)");
            Database.Voer("insert into BS01ZorgActiviteiten (ZorgActiviteitNummer, ZorgactiviteitCode, IngangsDatum, SpecialismeCode, ZorgactiviteitActief) values (10082, 'T10082', '2020-01-01', '0310', 1)");
            Database.Voer("insert into BSccZorgactiviteiten2015 (Zorgactiviteit_Code, Zorgactiviteit_Omschrijving, IngangsDatum, EindDatum) values ('T10084', 'Consult 2015', '2015-01-01', null), ('T10085', 'Beeindigd', '2015-01-01', '2016-01-01')");
            await ClassZorgActiviteiten.UpdateZorgActiviteiten("1", "");
            // The 2015 list is processed under specialty 0303.
            await ClassZorgActiviteiten.UpdateZorgActiviteiten2015("1", "", "0303");
            DataTable dt = Database.Lees("select ZorgactiviteitCode, SpecialismeCode, ValidatieKlasse, EindDatum, ZorgactiviteitActief, NZAOmschrijving from BS01ZorgActiviteiten where ZorgactiviteitCode like 'T100%' order by ZorgactiviteitCode");
            // Dates are formatted dd-MM-yyyy and nulls become empty strings, so the comparison
            // does not depend on culture. T10081 is inserted with validation class 3 from
            // Spmenr_10. The existing T10082 gets its end date and is marked inactive. T10083 is
            // not added. Both 2015 codes get class 0, and the ended one is added inactive.
            Assert.Equal(new[] { "T10081|0310|3||True|Consult", "T10082|0310||31-12-2023|False|", "T10084|0303|0||True|Consult 2015", "T10085|0303|0|01-01-2016|False|Beeindigd" },
                dt.Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray.Select(v => v is DateTime d ? d.ToString("dd-MM-yyyy") : v.ToString()))));
            Assert.NotEqual(DBNull.Value, Waarde("select ZorgActiviteitNummer from BS01ZorgActiviteiten where ZorgactiviteitCode = 'T10081'"));
        }

        [Fact]
        public void MaakBackUpWritesThePatientsAsXml()
        {
            Database.Login();
            InMap(() => { BackUp.MaakBackUp(1); return true; });
            DataSet ds = new DataSet();
            using (var f = File.OpenRead(Bestand(@"c:\myfiles\patient.xml"))) ds.ReadXml(f);
            // The XML holds one row for each patient whose number is greater than 0.
            Assert.Equal(Convert.ToInt32(Waarde("select count(*) from BS01Patient where PatientNummer > 0")), ds.Tables[0].Rows.Count);
            Assert.Contains(ds.Tables[0].Rows.Cast<DataRow>(), r => r["PatientAchternaam"].ToString() == "Bakker");
        }

        static void Regels(params string[] regels)
        {
            // Every rule written here carries one fixed end date, and deleting by that date
            // removes all earlier test rules. Each call therefore replaces the whole rule set.
            Database.Voer("delete from BSccAfleidingBehandelas where EindDatum = '2099-10-10'");
            foreach (string r in regels)
                Database.Voer("insert into BSccAfleidingBehandelas (SpecialismeCode, IngangsDatum, EindDatum, " + r.Split('=')[0] + ") values ('0310', '2020-01-01', '2099-10-10', " + r.Split('=')[1] + ")");
        }

        static void Traject(params string[] behandelingen)
        {
            Database.Voer("delete from BS01Zorgtrajecten where ZorgtrajectNummer = 10091");
            Database.Voer("delete from BS01PatientDBC where DBCNummer = 10091");
            Database.Voer("delete from BS01Behandelingen where BehandelingNummer between 10000 and 10999");
            Database.Voer("delete from BSccZorgactiviteiten where Zorgactiviteit_code like 'V100%'");
            // Activity V10001 belongs to class 1 and V10002 to class 2.
            Database.Voer("insert into BSccZorgactiviteiten (Zorgactiviteit_code, IngangsDatum, Spmenr_10) values ('V10001', '2020-01-01', '1'), ('V10002', '2020-01-01', '2')");
            Database.Voer("insert into BS01Zorgtrajecten (ZorgtrajectNummer, PatientNummer, SpecialismeCode, ZorgTrajectStartDatum, Diagnose) values (10091, 10001, '0310', '2025-01-10', '1234')");
            Database.Voer("insert into BS01PatientDBC (DBCNummer, PatientNummer, SpecialismeNummer, BeginDatum, ZorgTypeCode, HoofdDiagnoseCode) values (10091, 10001, '0310', '2025-01-10', '11', '1234')");
            for (int i = 0; i < behandelingen.Length; i++)
                Database.Voer("insert into BS01Behandelingen (BehandelingNummer, PatientNummer, DBCNummer, BehandelingDatum, ZorgactiviteitCode) values (" + (10091 + i) + ", 10001, 10091, '" + behandelingen[i].Split(' ')[0] + "', '" + behandelingen[i].Split(' ')[1] + "')");
        }

        [Fact]
        public void BehandelAsTakesTheFirstRuleWhoseCountsMatch()
        {
            Database.Login();
            // Rules requiring 3 class-1 treatments (axis 21), 1 class-1 with 0 class-2 (22), and 1
            // class-1 (23).
            Regels("VK_1, Zorgtype, AfgeleideBehandelas='3', '11', '21'", "VK_1, VK_2, Zorgtype, AfgeleideBehandelas='1', '0', '11', '22'", "VK_1, Zorgtype, AfgeleideBehandelas='1', '11', '23'");
            Traject("2025-01-10 V10001", "2025-01-10 V10001", "2025-02-10 V10001", "2025-03-10 V10002", "2025-09-10 V10001");
            Assert.Equal(23, ValidatieModule.BehandelAsZorgtraject(1, 10091, new DateTime(2025, 6, 1)));  // 2 days of class 1, class 2 present
            Assert.Equal(23, ValidatieModule.BehandelAs(10091, new DateTime(2025, 6, 1)));
            // By December the September class-1 treatment adds a third day, so the first rule now
            // matches and gives 21.
            Assert.Equal(21, ValidatieModule.BehandelAs(10091, new DateTime(2025, 12, 1)));
            Traject("2025-01-10 V10001");
            // With a single class-1 day and no class 2, the second rule matches first.
            Assert.Equal(22, ValidatieModule.BehandelAsZorgtraject(1, 10091, new DateTime(2025, 6, 1)));
        }

        [Fact]
        public void BehandelAsChecksActivityCountsDiagnosisAndCareType()
        {
            Database.Login();
            // Rule 31 wants no V10002, rule 32 a different diagnosis, rule 33 care type 21 instead
            // of the DBC's 11, and rule 34 one V10002.
            Regels("Vrt_1, Vrt_1_aant, Zorgtype, AfgeleideBehandelas='V10002', '0', '11', '31'", "Diagnose, Zorgtype, AfgeleideBehandelas='9999', '11', '32'",
                "Diagnose, Zorgtype, AfgeleideBehandelas='1234', '21', '33'", "Vrt_2, Vrt_2_aant, Zorgtype, AfgeleideBehandelas='V10002', '1', '11', '34'");
            Traject("2025-01-10 V10001", "2025-02-10 V10002");
            // With one V10002 treatment, rules 31, 32 and 33 fail, so 34 is taken.
            Assert.Equal(34, ValidatieModule.BehandelAsZorgtraject(1, 10091, new DateTime(2025, 6, 1)));
            Assert.Equal(34, ValidatieModule.BehandelAs(10091, new DateTime(2025, 6, 1)));
            Traject("2025-01-10 V10001");
            // Without V10002, rule 31 matches first.
            Assert.Equal(31, ValidatieModule.BehandelAs(10091, new DateTime(2025, 6, 1)));
            // This call deletes the earlier rules, so only this rule remains.
            Regels("VK_1, AfgeleideBehandelas='1', '35'"); // a rule without a care type
            Assert.Equal(35, ValidatieModule.BehandelAsZorgtraject(1, 10091, new DateTime(2025, 6, 1)));
            Assert.Equal(0, ValidatieModule.BehandelAsZorgtraject(1, 10999, new DateTime(2025, 6, 1))); // no such care track
        }

        [Fact]
        public void ZH308FindsValidatedDbcsNotYetInvoiced()
        {
            Database.Login();
            Database.Voer("delete from BS01PatientDBC where DBCNummer between 10000 and 10999");
            // DBC 10101 is validated and not invoiced. DBC 10102 is invoiced. DBC 10103 shares
            // insurer 10102 but is not validated.
            Database.Voer("insert into BS01PatientDBC (DBCNummer, PatientNummer, ZKVNummer, BehandelasGevalideerd, FactuurNummer) values (10101, 10001, 10101, '11', ''), (10102, 10001, 10102, '11', 'F10102'), (10103, 10001, 10102, '', '')");
            // ZH308 is reached by reflection through the assembly that holds DISDOT.
            MethodInfo zh308 = typeof(DISDOT).Assembly.GetType("BeterSysUtil.ExterneIntegratie").GetMethod("ZH308");
            Assert.Equal(true, zh308.Invoke(null, new object[] { 1, 10101 }));
            // Insurer 10102 has only an invoiced DBC and an unvalidated one, so the result is
            // false.
            Assert.Equal(false, zh308.Invoke(null, new object[] { 1, 10102 }));
            // the branch asked for, not the one logged in
            Database.Voer("create table if not exists BS02PatientDBC like BS01PatientDBC");
            // With branch 02 logged in, the call still finds DBC 10101, so it reads the branch
            // passed as its argument.
            Program.VestigingString = "02";
            try
            {
                Assert.Equal(true, zh308.Invoke(null, new object[] { 1, 10101 }));
            }
            finally
            {
                // The branch is restored and the extra table dropped even when the assertion
                // fails, because later tests share this state.
                Program.VestigingString = "01";
                Database.Voer("drop table BS02PatientDBC");
            }
        }
    }
}
