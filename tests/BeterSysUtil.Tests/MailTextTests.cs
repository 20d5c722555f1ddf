/*
 * Checks merge-field filling, mail, SMS and saved contact rows against seeded patient data with
 * keys in the 11000–11999 range. Post runs a local aiosmtpd server on port 2525 that writes each
 * received mail as a file in a maildir under the temp folder; the tests find their own mail there
 * by a unique subject or body text. Each test class instance starts the server if needed, clears
 * the range and inserts two patients, a practitioner, an appointment, an address, a CRM customer
 * and a care trajectory, which the expected strings are built from. Saved mails, contacts and
 * interactions are then checked with plain queries.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using Xunit;

namespace BeterSysUtil.Tests
{
    /// <summary>
    /// The local SMTP server (aiosmtpd, started by .ci/run) stores every mail in a maildir.
    /// </summary>
    internal static class Post
    {
        /// <summary>
        /// Maildir root shared by the server process and the readers below; files from earlier runs
        /// stay there.
        /// </summary>
        public static readonly string Map = Path.Combine(Path.GetTempPath(), "betersys-mail");

        /// <summary>
        /// Logs in to the database first, so every test class using Post has a session even when
        /// the server already runs.
        /// </summary>
        public static void Start()
        {
            Database.Login();
            // A port that already accepts connections means a server from an earlier test or run
            // is reused and no second process is started.
            if (Open(2525)) return;
            // The mailbox handler expects the three maildir subfolders to exist.
            foreach (string d in new[] { "tmp", "new", "cur" }) Directory.CreateDirectory(Path.Combine(Map, d));
            Process.Start("/usr/bin/python3", "-m aiosmtpd -n -l 127.0.0.1:2525 -c aiosmtpd.handlers.Mailbox " + Map);
            // Waits up to 50 × 100 ms for the port to open; if it never does, Start still returns
            // and the tests fail later on missing mail.
            for (int i = 0; i < 50 && !Open(2525); i++) System.Threading.Thread.Sleep(100);
        }

        public static bool Open(int poort)
        {
            // Any accepted connection counts as open; it is closed right away and a refused one
            // gives false.
            try { using (new TcpClient("127.0.0.1", poort)) return true; } catch (SocketException) { return false; }
        }

        /// <summary>The mail (headers and decoded body) that holds the text, or "".</summary>
        public static string Zoek(string tekst)
        {
            // Scans only new/, decodes each file and returns the first that contains the text; the
            // file order is not defined, so the text must be unique.
            return Directory.GetFiles(Path.Combine(Map, "new")).Select(f => Lees(File.ReadAllText(f))).FirstOrDefault(m => m.Contains(tekst)) ?? "";
        }

        /// <summary>
        /// Splits headers from body at the first blank line; only a base64 body named in the
        /// headers is decoded as UTF-8, and any other mail, or one without a blank line, comes back
        /// unchanged.
        /// </summary>
        private static string Lees(string mail)
        {
            int i = mail.IndexOf("\n\n");
            if (i < 0 || !mail.Substring(0, i).Contains("Content-Transfer-Encoding: base64")) return mail;
            return mail.Substring(0, i + 2) + System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(mail.Substring(i + 2).Trim()));
        }

        /// <summary>
        /// "T" plus the first ten hex digits of a new GUID, such as "T3f9a0c1b2d", so each test's
        /// subject or text matches only its own mail.
        /// </summary>
        public static string Uniek() { return "T" + Guid.NewGuid().ToString("N").Substring(0, 10); }
    }

    [Collection("db")]
    public class MailTextTests
    {
        public MailTextTests()
        {
            Post.Start();
            // Each table is cleared on its own key column, chosen by the nested conditional; every
            // other table here is keyed by patient number.
            foreach (string t in new[] { "Patient", "Artsen", "Afspraken", "PatientAdres", "ZorgSubTrajecten" })
                Database.Voer("delete from BS01" + t + " where " + (t == "Artsen" ? "ArtsNummer" : t == "Afspraken" ? "AfspraakNummer" : t == "PatientAdres" ? "PAdrNummer" : t == "ZorgSubTrajecten" ? "ZorgSubTrajectNummer" : "PatientNummer") + " between 11000 and 11999");
            Database.Voer("delete from BS01CRMCustomers where CustomerNumber = 11001");
            // Patient 11001 is female with an e-mail address; 11002 is male without one, which
            // drives the salutation and missing-address cases.
            Database.Voer("insert into BS01Patient (PatientNummer, PatientVoorvoegsel, PatientAchternaam, PatientVoorletters, PatientGeslacht, PatientGeboorteDatum, PatientEmail, PatientCodeNaamGebruik, PatientMaatschappelijkeNaam, pHuisNummer) values " +
                "(11001, 'van', 'Dam', 'AB', 'V', '1980-05-03', 'ans.vandam@example.test', '1', 'A.B. van Dam', '0'), (11002, '', 'Kok', 'J', 'M', '1960-01-02', '', '1', 'J. Kok', '0')");
            Database.Voer("insert into BS01Artsen (ArtsNummer, ArtsNaam, ArtsRoepnaam, BehandelaarNaam, ArtsActief) values (11001, 'dr. T. Test', 'Test', 'Dokter Test', 1)");
            Database.Voer("insert into BS01Afspraken (AfspraakNummer, PatientNummer, ArtsNummer, AfsprDatum, AfsprTijd, AfsprDuur, AfsprDatumInvoer, AfsprGeannuleerd) values (11001, 11001, 11001, '2030-04-05', '09:30:00', 20, '2030-01-01', 0)");
            Database.Voer("insert into BS01PatientAdres (PAdrNummer, PatientNummer, PAdrStraat, PAdrHuisNummer, PAdrPostcode, PAdrPlaats) values (11001, 11001, 'Kade', '7', '1234ab', 'Delft')");
            Database.Voer("insert into BS01CRMCustomers (CustomerNumber, CustomerInitials, CustomerVoorvoegsel, CustomerLastName, CustomerSex) values (11001, 'C.', 'de', 'Klant', 'M')");
            // Costs 12000 plus fee 3550 gives 15550, which the declared-amount field shows as
            // 155.50.
            Database.Voer("insert into BS01ZorgSubTrajecten (ZorgSubTrajectNummer, PatientNummer, ZorgSubTrajectKosten, ZorgSubTrajectHonorarium, ZorgSubTrajectTeBetalen, ZorgSubTrajectStartDatum, ZorgSubTrajectEindDatum, ZorgSubTrajectGrouperDeclaratieCode, ZorgSubTrajectZKV) values (11001, 11001, 12000, 3550, 0, '2030-01-01', '2030-03-01', '15A123', 11001)");
        }

        /// <summary>
        /// Replaces one non-HTML standard mail; template 0 is the default when a test passes none.
        /// </summary>
        private static void StandaardMail(int nummer, string onderwerp, string tekst, int template = 0)
        {
            Database.Voer("delete from BS01EMailOnderwerpen where OnderwerpNummer = " + nummer);
            Database.Voer("insert into BS01EMailOnderwerpen (OnderwerpNummer, Actief, IsHTML, Onderwerp, HTMLTekst, EmailTemplateNummer) values (" + nummer + ", 1, 0, '" + onderwerp + "', '" + tekst + "', " + template + ")");
        }

        /// <summary>
        /// Saved mails are found by their unique subject.
        /// </summary>
        private static DataTable Mails(string onderwerp)
        {
            return Database.Lees("select * from BS01PatientEMail where EMailOnderwerp = '" + onderwerp + "'");
        }

        [Fact]
        public void VervangVeldenFillsPatientDoctorAppointmentCustomerAndUser()
        {
            string tekst = "%PatientGeslachtU% %PatientNaam%|%patientnaam%|%PatientEmailAdres%|%artsnaam%|%afspraakdatum%|%CRMCustomerNaam%|%gebruikerondertekenaar%|%DeclaratieBedrag%|%afspraaktijdkort%";
            // Every key is given, so each field group in the text can be filled.
            var velden = new clVervangVelden { PatientNummer = 11001, ArtsNummer = 11001, AfspraakNummer = 11001, CRMCustomer = 11001, pubZorgSubTrajectNummer = 11001 };
            string[] uit = velden.VervangVelden(tekst).Split('|');
            // 'V' gives the female salutation and 'M' the male one below.
            Assert.Equal("Mevrouw van Dam", uit[0]);
            Assert.Equal("van Dam", uit[1]);
            Assert.Equal("ans.vandam@example.test", uit[2]);
            Assert.Equal("dr. T. Test", uit[3]);
            Assert.Equal(new DateTime(2030, 4, 5).ToShortDateString(), uit[4]);
            // The customer's prefix is written with a capital here.
            Assert.Equal("De Klant", uit[5]);
            Assert.Equal(Program.dtGebruikers.Rows[0]["GebruikerOndertekenaar"].ToString(), uit[6]);
            // The declared amount is (12000 + 3550) / 100 = 155.5, formatted with two decimals
            // after "E ".
            Assert.Equal("E " + 155.5.ToString("n2"), uit[7]);
            Assert.Equal(new DateTime(2030, 4, 5, 9, 30, 0).ToShortTimeString(), uit[8]);
            // a man without an e-mail address
            uit = new clVervangVelden { PatientNummer = 11002, ArtsNummer = 11001, AfspraakNummer = 11001, CRMCustomer = 11001 }.VervangVelden(tekst).Split('|');
            // The second patient has no e-mail address, so that field becomes empty rather than
            // keeping its placeholder.
            Assert.Equal("Heer Kok", uit[0]);
            Assert.Equal("", uit[2]);
        }

        [Fact]
        public void VindVeldenListsCrmFieldsOnlyWhenAsked()
        {
            var velden = new clVervangVelden { PatientNummer = 11001, ArtsNummer = 11001, AfspraakNummer = 11001, CRMCustomer = 11001, pubZorgSubTrajectNummer = 11001 };
            // ToonCRMVelden is static, so it holds across calls and tests; this test leaves it on
            // true.
            VindVelden.ToonCRMVelden = false;
            DataTable lijst = VindVelden.VindenVelden(velden);
            Assert.Equal("Dam", lijst.Select("VeldNaam = 'PatientAchterNaam'")[0]["VeldInhoud"]);
            Assert.Empty(lijst.Select("VeldNaam = 'CRMCustomerNaam'"));
            VindVelden.ToonCRMVelden = true;
            Assert.Single(VindVelden.VindenVelden(velden).Select("VeldNaam = 'CRMCustomerNaam'"));
        }

        [Fact]
        public void EmailTekstFillsPatientAppointmentAndExtraFields()
        {
            Database.Voer("delete from BS01ExtraVelden where ExtraNummer = 11001");
            Database.Voer("delete from BS01ExtraInhoud where ExtraNummer = 11001");
            // The extra field "Kamer" belongs to the appointments table and its content is keyed
            // by the appointment number as text, so %Kamer% needs an appointment number.
            Database.Voer("insert into BS01ExtraVelden (ExtraNummer, ExtraNaam, ExtraTabel) values (11001, 'Kamer', 'Afspraken')");
            Database.Voer("insert into BS01ExtraInhoud (ExtraNummer, ExtraKeyVeld, ExtraInhoud) values (11001, '11001', 'kamer 3')");
            var tekst = new EmailTekst("%patientaanhefU%, %patientnummer%, %artsnaam%, %afspraaktijdkort%, %Kamer%, %gebruiker%, %datumvandaagkort%, %datumvandaag%", 1) { PatientNummer = 11001, AfspraakNummer = 11001, Gebruiker = "beheer" };
            string vandaag = DateTime.Today.ToShortDateString();
            Assert.Equal("Mevrouw A.B. van Dam, 11001, dr. T. Test, 9:30, kamer 3, beheer, " + vandaag + ", " + vandaag, tekst.EmailTekstCreate());
            // a practitioner without an appointment
            Assert.Equal("Mevrouw A.B. van Dam, dr. T. Test", new EmailTekst("%patientaanhefU%, %artsnaam%", 1) { PatientNummer = 11001, ArtsNummer = 11001, Gebruiker = "beheer" }.EmailTekstCreate());
        }

        [Fact]
        public void BladwijzersTakeThePatientFromTheAppointment()
        {
            // Only the appointment number is set; patient and practitioner are found through the
            // appointment.
            var bw = new clWordBladwijzers { pubAfspraakNummer = 11001 };
            string[,] paren = bw.Bladwijzers();
            // Looks up a bookmark by name in the first column of the pairs and returns the second
            // column; First throws if the name is absent.
            Func<string, string> w = n => Enumerable.Range(0, paren.GetLength(0)).Where(i => paren[i, 0] == n).Select(i => paren[i, 1]).First();
            Assert.Equal("11001", w("PatientNummer"));
            Assert.Equal("mevrouw Van Dam", w("Salutation"));
            Assert.Equal("AB", w("PatientVoorletters"));
            Assert.Equal("dr. T. Test", w("ArtsNaam"));
            // The stored postcode is reformatted with a space and capitals, and the address keeps
            // a trailing space.
            Assert.Equal("1234 AB", w("Postcode"));
            Assert.Equal("Kade 7 ", w("Address"));
        }

        [Fact]
        public void WebTekstIsFetchedAndFilled()
        {
            Database.Voer("delete from BS01WebTeksten where Volgnummer = 11001");
            Database.Voer("insert into BS01WebTeksten (Volgnummer, HTMLTekst, Omschrijving) values (11001, 'Beste %patientgeslacht% %patientachternaam%, tot %afspraakdatum% om %afspraaktijdkort% bij %behandelaarnaam%, %adrespcplaats%', 'test')");
            string tekst = Formulieren.WebTekstOphalen(11001);
#pragma warning disable CS0618
            string uit = Formulieren.MaakWebTekst(1, tekst, 11001, 11001, 11001, 0, 0, 0, 0, 0, 0, "beheer").Result;
#pragma warning restore CS0618
            Assert.Equal("Beste mevrouw van Dam, tot 5-4-2030 om 9:30 bij Dokter Test, 1234AB Delft", uit);
        }

        [Fact]
        public void MailToPatientAndToAddressArrivesAndIsSaved()
        {
            string onderwerp = Post.Uniek();
            var mail = new EMailObject(1, "beheer") { pubAfzender = "info@kliniek-centrum.test", pubOnderwerp = onderwerp, pubInhoud = "Hallo" };
            // Each assignment adds a recipient: a patient number resolves to that patient's stored
            // address, while the plain address is linked to the patient number set just before it.
            mail.pubGeadresseerde = "11001";
            mail.pubPatientNummer = 11002;
            mail.pubGeadresseerde = "kok@example.test";
            Assert.True(mail.Verstuur().Result);
            string ontvangen = Post.Zoek(onderwerp);
            Assert.Contains("ans.vandam@example.test", ontvangen);
            Assert.Contains("kok@example.test", ontvangen);
            DataTable rijen = Mails(onderwerp);
            // One saved mail row per patient, each with one contact and one interaction row
            // checked below.
            Assert.Equal(new[] { 11001, 11002 }, rijen.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["PatientNummer"])).OrderBy(n => n));
            string nummers = string.Join(",", rijen.Rows.Cast<DataRow>().Select(r => r["EMailNummer"].ToString()));
            Assert.Equal(2, Database.Lees("select * from BS01PatientContact where ContactSoort = 'EMail' and ContactTabelNummer in (" + nummers + ")").Rows.Count);
            Assert.Equal(2, Database.Lees("select * from BS01PatientInteracties where InteractieType = '18' and InteractieDocument in (" + nummers + ")").Rows.Count);
        }

        [Fact]
        public void MailToPatientWithoutAddressIsNotSent()
        {
            string onderwerp = Post.Uniek();
            var mail = new EMailObject(1, "beheer") { pubAfzender = "info@kliniek-centrum.test", pubOnderwerp = onderwerp, pubInhoud = "x", pubGeadresseerde = "11002" };
            // A patient without an address makes sending fail with no mail delivered and no row
            // saved.
            Assert.False(mail.Verstuur().Result);
            Assert.Equal("", Post.Zoek(onderwerp));
            Assert.Empty(Mails(onderwerp).Rows);
        }

        [Fact]
        public void StandardMailToPatientIsFilledAndSent()
        {
            string onderwerp = Post.Uniek();
            StandaardMail(11001, onderwerp, "Beste %PatientGeslacht% %PatientNaam%");
            // The stored text is filled for the patient before it is sent, and one saved row is
            // expected.
            Assert.True(EMailObject.VerstuurEmailAanPatient(11001, 11001).Result);
            Assert.Contains("Beste mevrouw van Dam", Post.Zoek(onderwerp));
            Assert.Single(Mails(onderwerp).Rows);
        }

        [Fact]
        public void SmsGoesByMailToTheGatewayAndIsSaved()
        {
            string inhoud = Post.Uniek();
            // SMS is expected to be enabled for this account.
            Assert.Equal(1, Email.HeeftSMS(1));
            // A landline number is refused; the mobile number is rewritten to its international
            // form as the address at the gateway's mail domain.
            Assert.False(Email.VerstuurBulkSMS("020-1234567", inhoud, 11001).Result); // not a mobile number
            Assert.True(Email.VerstuurBulkSMS("06-12345678", inhoud, 11001).Result);
            Assert.Contains("31612345678@bulksms.net", Post.Zoek(inhoud));
            Email.BewaarSMS("11001", "31612345678", inhoud);
            // The contact row may appear later, so this polls up to 50 × 100 ms before the checks.
            for (int i = 0; i < 50 && Database.Lees("select * from BS01PatientContact where ContactSoort = 'SMS' and ContactInhoud = '" + inhoud + "'").Rows.Count == 0; i++) System.Threading.Thread.Sleep(100);
            Assert.Single(Database.Lees("select * from BS01PatientSMS where PatientNummer = 11001 and Inhoud = '" + inhoud + "'").Rows);
            Assert.Single(Database.Lees("select * from BS01PatientContact where ContactSoort = 'SMS' and ContactInhoud = '" + inhoud + "'").Rows);
        }

        [Fact]
        public void ZstExplanationMailUsesTheContractGroupMailAndTemplate()
        {
            string onderwerp = Post.Uniek();
            StandaardMail(11002, onderwerp, "Declaratie %DeclaratieCode%", 11001);
            Database.Voer("delete from BS01EmailTemplates where EmailTemplateNummer = 11001");
            Database.Voer("insert into BS01EmailTemplates (EmailTemplateNummer, EmailTemplateActief, EmailTemplateInhoud) values (11001, 1, 'KOP [Email Content] VOET')");
            Database.Voer("delete from BS01ZKVContract where ZKVNummer = 11001");
            // The contract links the trajectory's insurer to a contract group, whose mail field
            // names standard mail 11002 to send.
            Database.Voer("insert into BS01ZKVContract (ZKVNummer, ZKVContractGroepNummer, DatumVanaf) values (11001, 11001, '2029-01-01')");
            Database.Voer("delete from BS01ZKVContractGroepen where ZKVContractGroepNummer = 11001");
            Database.Voer("insert into BS01ZKVContractGroepen (ZKVContractGroepNummer, ZKVContractGroepEmail) values (11001, '11002')");
            Assert.Equal(11002, Email.VerstuurMailToelichtingZST(11001).Result);
            // The template's "[Email Content]" placeholder is replaced by the filled text, with
            // the declaration code from the trajectory.
            Assert.Contains("KOP Declaratie 15A123 VOET", Post.Zoek(onderwerp));
            // a patient without an address: the user is told, nothing is sent
            Database.Voer("update BS01ZorgSubTrajecten set PatientNummer = 11002 where ZorgSubTrajectNummer = 11001");
            string melding = null;
            // Answers only the message box form and reads its text from a private field by
            // reflection, then closes it with OK.
            Dialogen.Beantwoord<System.Windows.Forms.Form>(f => { melding = (string)f.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(f); f.DialogResult = System.Windows.Forms.DialogResult.OK; },
                f => f.GetType().Name == "MessageBoxForm");
            // The standard mail number is still returned even though nothing is sent.
            Assert.Equal(11002, Email.VerstuurMailToelichtingZST(11001).Result);
            Assert.Equal("Patient 11002 heeft geen email adres, toelichting niet verzonden", melding);
        }

        [Fact]
        public void BewaarEMailPatientSavesARow()
        {
            string onderwerp = Post.Uniek();
            // The returned number is the key of the new saved mail row.
            int nummer = Email.BewaarEMailPatient(1, 11001, DateTime.Today, onderwerp, "inhoud", "ans.vandam@example.test", "beheer").Result;
            Assert.Equal(nummer, Convert.ToInt32(Mails(onderwerp).Rows[0]["EMailNummer"]));
        }

        [Fact]
        public void Smtp2GoMailReachesTheApi()
        {
            string log = Path.Combine(Path.GetTempPath(), "smtp2go_calls.jsonl");
            // Starts the local script only if nothing listens on port 8091; it is expected to log
            // each API call to the log file.
            if (!Post.Open(8091))
            {
                // The script path is resolved five levels above the test binary folder.
                Process.Start("/usr/bin/python3", "\"" + Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs/Smtp2Go/smtp2go_stub.py")) + "\" 8091 " + log);
                for (int i = 0; i < 50 && !Post.Open(8091); i++) System.Threading.Thread.Sleep(100);
            }
            string onderwerp = Post.Uniek();
            // An empty recipient list makes sending fail.
            Assert.False(new clEmailSMTP2Go { Aan = new string[0], Onderwerp = onderwerp, Inhoud = "x", Afzender = "info@kliniek-centrum.test" }.VerstuurSMTP2GoEmail());
            Assert.True(new clEmailSMTP2Go { Aan = new[] { "a@example.test", "b@example.test" }, Onderwerp = onderwerp, Inhoud = "<p>x</p>", Afzender = "info@kliniek-centrum.test" }.VerstuurSMTP2GoEmail());
            Assert.Contains(onderwerp, File.ReadAllText(log));
        }
    }
}
