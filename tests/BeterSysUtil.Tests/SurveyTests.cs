/*
 * Tests the survey and review-request code against seeded database rows and sent mail. The
 * constructor starts Post and seeds patients 11101–11105, an appointment, a care subtrajectory,
 * question list 11101 and its questions. Each test then sends or checks surveys and reads the
 * results back from the database, from static members of the classes under test, or from the mail
 * found through a unique subject or address. Dialogs are answered through Dialogen before the call
 * that opens them.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Forms;
using BeterSysUtil.Enquetes2016;
using Xunit;

namespace BeterSysUtil.Tests
{
    [Collection("db")]
    public class SurveyTests
    {
        // 11101 survey patient, 11102 no address, 11103 invalid address, 11104 wants no surveys, 11105 second survey patient
        public SurveyTests()
        {
            // Post is started before any test sends mail, so messages can later be found with
            // Post.Zoek.
            Post.Start();
            Database.Voer("delete from BS01Patient where PatientNummer between 11100 and 11199");
            // PatientEnquetes 0 is what blocks 11104. 11101 has gender V and 11105 has gender M,
            // which the review tests rely on for the salutation.
            Database.Voer("insert into BS01Patient (PatientNummer, PatientAchternaam, PatientGeslacht, PatientGeboorteDatum, PatientEmail, PatientEnquetes, PatientCodeNaamGebruik) values " +
                "(11101, 'Smit', 'V', '1970-01-01', 'smit@example.test', 1, '1'), (11102, 'Mol', 'M', '1971-01-01', '', 1, '1'), (11103, 'Bos', 'M', '1972-01-01', 'bos@', 1, '1')," +
                "(11104, 'Wit', 'V', '1973-01-01', 'wit@example.test', 0, '1'), (11105, 'Kraai', 'M', '1974-01-01', 'kraai@example.test', 1, '1')");
            Database.Voer("delete from BS01Afspraken where AfspraakNummer between 11100 and 11199");
            Database.Voer("insert into BS01Afspraken (AfspraakNummer, PatientNummer, ArtsNummer, AfsprDatum, AfsprTijd, AfsprGeannuleerd) values (11100, 11101, 1, '2031-01-01', '10:00:00', 0)");
            Database.Voer("delete from BS01ZorgSubTrajecten where ZorgSubTrajectNummer = 11100");
            Database.Voer("insert into BS01ZorgSubTrajecten (ZorgSubTrajectNummer, PatientNummer, ZorgSubTrajectKosten, ZorgSubTrajectHonorarium, ZorgSubTrajectTeBetalen, ZorgSubTrajectStartDatum, ZorgSubTrajectEindDatum) values (11100, 11101, 0, 0, 0, '2031-01-01', '2031-02-01')");
            Database.Voer("delete from BS01QuestionLists where QuestionListNumber = 11101");
            // The list's email and reminder fields point to mail subject numbers 11101 and 11102,
            // which Mail fills with a unique subject per test.
            Database.Voer("insert into BS01QuestionLists (QuestionListNumber, QuestionListName, QuestionListActive, QuestionListEmail, QuestionListEmailReminder) values (11101, 'Tevredenheid', 1, '11101', 11102)");
            Database.Voer("delete from BS01Questions where QuestionListNumber = 11101");
            // Three questions, of which 11103 is inactive, so a sent list holds two.
            Database.Voer("insert into BS01Questions (QuestionNumber, QuestionListNumber, QuestionActive, QuestionOrder) values (11101, 11101, 1, 1), (11102, 11101, 1, 2), (11103, 11101, 0, 3)");
        }

        /// <summary>
        /// Replaces mail subject row nummer with a new unique subject and the given body. It
        /// returns that subject, so the test can find the mail sent from it among all others.
        /// </summary>
        private static string Mail(int nummer, string tekst)
        {
            string onderwerp = Post.Uniek();
            Database.Voer("delete from BS01EMailOnderwerpen where OnderwerpNummer = " + nummer);
            Database.Voer("insert into BS01EMailOnderwerpen (OnderwerpNummer, Actief, IsHTML, Onderwerp, HTMLTekst) values (" + nummer + ", 1, 0, '" + onderwerp + "', '" + tekst + "')");
            return onderwerp;
        }

        [Fact]
        public void SentListHoldsTheActiveQuestions()
        {
            // SaveQuestionListSent returns the new sent-list number, and .Result waits for the
            // task.
            int nr = clEnquetes.SaveQuestionListSent(11101, 11101).Result;
            // Only the two active questions count; QuestionListNumberQuestions is compared as
            // text.
            Assert.Equal("2", Database.Lees("select QuestionListNumberQuestions from BS01QuestionListsSent where QuestionListSentNumber = " + nr).Rows[0][0].ToString());
            Assert.Equal(2, Database.Lees("select * from BS01QuestionListsSentAnswers where QuestionListSentNumber = " + nr).Rows.Count);
        }

        [Fact]
        public void SurveyMailWithLinkArrivesForEachPatient()
        {
            foreach (int patient in new[] { 11101, 11105 })
            {
                // A fresh subject on each pass keeps the two patients' mails apart.
                string onderwerp = Mail(11101, "Vul in: %vragenlijstlink%");
                int nr = clEnquetes.SaveQuestionListSent(patient, 11101).Result;
                Assert.Equal(nr, clEnquetes.VerstuurEnquete(patient, "11101", nr).Result);
                // The %vragenlijstlink% placeholder becomes a link carrying branch 01, patient,
                // list and sent-list number; for patient 11101 that is pt=11101&ql=11101&qls=<nr>.
                Assert.Contains("Vul in: http://127.0.0.1/vragenlijst/index.php?cl=01&pt=" + patient + "&ql=11101&qls=" + nr, Post.Zoek(onderwerp));
            }
        }

        [Fact]
        public void ReminderMailLinksTheSentList()
        {
            string onderwerp = Mail(11102, "Herinnering: %vragenlijstlink%");
            int nr = clEnquetes.SaveQuestionListSent(11105, 11101).Result;
            // Registered before the reminder call, since the call waits on the message it shows.
            Dialogen.BeantwoordMelding(DialogResult.OK); // "nog programmeren"
            // The reminder call yields false, yet the reminder mail built from subject 11102 is
            // still found below.
            Assert.False(Dialogen.Wacht(clEnquetes.VerstuurEnqueteHerinnering(nr, 1, "test")));
            Assert.Contains("Herinnering: http://127.0.0.1/vragenlijst/index.php?cl=01&pt=11105&ql=11101&qls=" + nr, Post.Zoek(onderwerp));
            // A new subject, so the second reminder, sent through VerstuurEnquete with the
            // reminder type, is found apart from the first.
            onderwerp = Mail(11102, "Herinnering: %vragenlijstlink%");
            Assert.Equal(nr, clEnquetes.VerstuurEnquete(11105, "11101", nr, clEnquetes.EnqueteType.EnqueteHerinnering).Result);
            Assert.Contains("Herinnering: http://127.0.0.1/vragenlijst/index.php?cl=01&pt=11105&ql=11101&qls=" + nr, Post.Zoek(onderwerp));
        }

        [Fact]
        public void PatientCheckRejectsNoAddressBadAddressAndBlockedPatients()
        {
            // ControleerPatientEnqueteAfkeurReden holds the reason of the last rejected check, so
            // it is read right after each call.
            Assert.True(clEnquetes.ControleerPatientEnquete(11101).Result);
            Assert.False(clEnquetes.ControleerPatientEnquete(11102).Result);
            Assert.Equal("Patient heeft geen email adres", clEnquetes.ControleerPatientEnqueteAfkeurReden);
            Assert.False(clEnquetes.ControleerPatientEnquete(11103).Result);
            Assert.Equal("Emailadres bos@ is afgekeurd", clEnquetes.ControleerPatientEnqueteAfkeurReden);
            Assert.False(clEnquetes.ControleerPatientEnquete(11104).Result);
            Assert.Equal("Patient is geblokkeerd voor enquetes", clEnquetes.ControleerPatientEnqueteAfkeurReden);
        }

        [Fact]
        public void NoMoreSurveysBlocksOnlyThatPatient()
        {
            // After blocking, 11101 fails the check while 11105 still passes, so only the given
            // patient changes.
            Dialogen.BeantwoordMelding(DialogResult.OK);
            Assert.True(Dialogen.Wacht(clEnquetes.PatientGeenEnquetesMeer(11101)));
            Assert.False(clEnquetes.ControleerPatientEnquete(11101).Result);
            Assert.True(clEnquetes.ControleerPatientEnquete(11105).Result);
        }

        [Fact]
        public void NotSentSurveyIsLogged()
        {
            // Cleared first, so Rows[0] is the row written by this call.
            Database.Voer("delete from BS01QuestionListsNotSent where QLSNotSentPatientNummer = 11102");
            Assert.True(clEnquetes.BewaarNietVerzondenEnquete(11102, 11101, "Patient heeft geen email adres", "test").Result);
            Assert.Equal("Patient heeft geen email adres", Database.Lees("select QLSNotSentReason from BS01QuestionListsNotSent where QLSNotSentPatientNummer = 11102").Rows[0][0]);
        }

        [Fact]
        public void PatientDataIsStoredOnceAndUpdated()
        {
            // Cleared first, so the first call creates the row. The second call, after the gender
            // change, must carry 'M' into that row while the birth date stays.
            Database.Voer("delete from BS01QuestionListPatientData where PatientNummer = 11101");
            Assert.True(clEnquetes.PatientDefaultValues(11101).Result);
            Database.Voer("update BS01Patient set PatientGeslacht = 'M' where PatientNummer = 11101");
            Assert.True(clEnquetes.PatientDefaultValues(11101).Result);
            DataTable dt = Database.Lees("select * from BS01QuestionListPatientData where PatientNummer = 11101");
            Assert.Equal("M", dt.Rows[0]["PatientGeslacht"]);
            Assert.Equal(new DateTime(1970, 1, 1), dt.Rows[0]["PatientGeboorteDatum"]);
        }

        [Fact]
        public void CreateQuestionListSentWritesARow()
        {
            // Returns the new sent-list number, which is used to read the row back.
            int nr = clQuestionLists.CreateQuestionListSent(11105, 11101, 7).Result;
            Assert.Equal(11105, Database.Lees("select PatientNummer from BS01QuestionListsSent where QuestionListSentNumber = " + nr).Rows[0][0]);
        }

        [Fact]
        public void ReviewRequestIsMailedStampedAndLogged()
        {
            // A unique lower-case address on the gmail.com domain lets Post.Zoek find this mail by
            // its To header.
            string adres = Post.Uniek().ToLower() + "@gmail.com";
            Database.Voer("update BS01Patient set PatientEmail = '" + adres + "' where PatientNummer = 11105");
            Database.Voer("delete from BS01ReviewVerzoeken where ReviewVerzoekPatientNummer = 11105");
            Assert.True(clReviewVerzoeken.VerstuurReviewVerzoekGmail(11105, "test").Result);
            // The salutation uses Heer for patient 11105, who was seeded with gender M.
            Assert.Contains("Beste Heer Kraai", Post.Zoek("To: " + adres));
            // Sending stamps today's date on the patient and logs the source string passed in.
            Assert.Equal(DateTime.Today, Database.Lees("select PatientReviewVerzoekVZGmail from BS01Patient where PatientNummer = 11105").Rows[0][0]);
            Assert.Equal("test", Database.Lees("select ReviewVerzoekBron from BS01ReviewVerzoeken where ReviewVerzoekPatientNummer = 11105").Rows[0][0]);
        }

        [Fact]
        public void ReviewRequestGoesToTheRightAddressKindOncePerPeriod()
        {
            // The last request is set to 100 days ago. The third argument is the minimum number of
            // days between requests, as the 365 and 50 cases show.
            Database.Voer("update BS01Patient set PatientEmail = 'kraai@gmail.com', PatientReviewVerzoekVZGmail = " + ScriptaUtil.ScriptaMySql.MaakMySqlDatum(DateTime.Today.AddDays(-100)) + " where PatientNummer = 11105");
            Assert.True(clReviewVerzoeken.BepaalReviewVerzoekPatientVersturen(11105, true).Result);
            Assert.False(clReviewVerzoeken.BepaalReviewVerzoekPatientVersturen(11105, true, 365).Result);  // asked 100 days ago
            Assert.True(clReviewVerzoeken.BepaalReviewVerzoekPatientVersturen(11105, true, 50).Result);
            Assert.False(clReviewVerzoeken.BepaalReviewVerzoekPatientVersturen(11101, true).Result);      // not a Gmail address
            // With false the same patient passes, so the flag selects which kind of address is
            // accepted.
            Assert.True(clReviewVerzoeken.BepaalReviewVerzoekPatientVersturen(11101, false).Result);
        }

        [Fact]
        public void ReviewListForADaySkipsRecentRequestsAndFirstVisitsWithAFollowUp()
        {
            // 11101 seen before; 11102 first visit, no follow-up; 11104 asked last month; 11105 first visit with a follow-up; 11103 uninsured care
            Database.Voer("update BS01Patient set PatientEmail = concat(PatientNummer, '@gmail.com') where PatientNummer between 11101 and 11105");
            Database.Voer("delete from BS01Behandelingen where BehandelingNummer between 11100 and 11199");
            Database.Voer("insert into BS01Behandelingen (BehandelingNummer, PatientNummer, BehandelingDatum, VerzekerdeZorg) values (11101, 11101, '2031-06-02', 1), (11102, 11102, '2031-06-02', 1), (11104, 11104, '2031-06-02', 1), (11105, 11105, '2031-06-02', 1), (11103, 11103, '2031-06-02', 0)");
            Database.Voer("delete from BS01ReviewVerzoeken where ReviewVerzoekPatientNummer between 11100 and 11199");
            Database.Voer("insert into BS01ReviewVerzoeken (ReviewVerzoekPatientNummer, ReviewVerzoekLogDatum) values (11104, '2031-05-01')");
            // The appointment on 2031-07-01 is the follow-up that makes 11105 wait. The log entry
            // for 11104, dated a month before the day, marks a recent request.
            Database.Voer("insert into BS01Afspraken (AfspraakNummer, PatientNummer, AfsprDatum, AfsprGeannuleerd) values (11105, 11105, '2031-07-01', 0)");
            Assert.True(clReviewVerzoeken.ReviewVerzoekenVerzekerdeZorgGmail(new DateTime(2031, 6, 2)));
            // The list for 2031-06-02 is read from the static pubdtAllPatients. 11103's treatment
            // is not insured care, which leaves four rows.
            DataTable dt = clReviewVerzoeken.pubdtAllPatients;
            Assert.Equal(4, dt.Rows.Count);
            Func<int, DataRow> rij = nr => dt.Select("PatientNummer = " + nr)[0];
            // Each patient's row is compared on its Versturen flag and its Opmerking text.
            Assert.Equal(new object[] { true, "Versturen" }, new[] { Convert.ToBoolean(rij(11101)["Versturen"]), rij(11101)["Opmerking"] });
            Assert.Equal(new object[] { true, "Eerste afspraak, maar geen vervolgafspraak" }, new[] { Convert.ToBoolean(rij(11102)["Versturen"]), rij(11102)["Opmerking"] });
            Assert.False(Convert.ToBoolean(rij(11104)["Versturen"]));
            Assert.Equal("Eerste afspraak, wachten op vervolgafspraak", rij(11105)["Opmerking"]);
        }
    }
}
