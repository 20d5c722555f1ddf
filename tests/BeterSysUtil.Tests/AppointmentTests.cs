/*
 * Runs AfsprakenUtil and clAfspraak against the test database and checks what they write: the
 * longest free time per availability row, the per-day availability blocks, web-bookable slots,
 * cancellations, screen positions and patient completeness. Most tests first call Agenda, which
 * deletes the doctor range 81..89, the row range 81000-81999 and specialism 8181, then inserts one
 * fixed agenda, so reruns and test order start from the same rows. Jobs that finish in the
 * background are awaited by polling the database through Wacht or by the completion event. The db
 * collection shares one logged-in Database fixture, and xUnit runs the tests of one collection one
 * after another.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace BeterSysUtil.Tests
{
    /// <summary>
    /// Agenda jobs (AfsprakenUtil, clAfspraak) on doctors 81..83 with rows 81000-81999, on two days ahead.
    /// </summary>
    [Collection("db")]
    public class AppointmentTests
    {
        /// <summary>
        /// D1 and D2 are 40 and 41 days after the day the class is first used, so the agenda lies
        /// in the future and D2 is the day after D1.
        /// </summary>
        static readonly DateTime D1 = DateTime.Today.AddDays(40), D2 = DateTime.Today.AddDays(41);

        /// <summary>
        /// Turns a date into a quoted yyyy-MM-dd SQL literal that is spliced into the statements
        /// below.
        /// </summary>
        static string S(DateTime d) { return "'" + d.ToString("yyyy-MM-dd") + "'"; }

        /// <summary>
        /// Doctor 81: D1 09:00-12:00 (blocked 10:00-10:30; booked 09:00 15 min, cancelled 11:00 30 min,
        /// phone 11:30 30 min), D2 14:00-15:00 web and 16:00-17:00 not on the web. Doctor 82: D1 13:00-17:00
        /// (booked 14:00 60 min), D2 09:00-10:00. Both practise specialism 8181 at location 1.
        /// </summary>
        static void Agenda()
        {
            // Deleting first lets every call start from the same rows, whatever an earlier test or
            // run left. The ranges are wider than the rows inserted here, so rows that single
            // tests add for doctor 83 (81005-81007) are cleared as well.
            Database.Login();
            Database.Voer("delete from BS01Artsen where ArtsNummer between 81 and 89");
            Database.Voer("delete from BS01ArtsSpecialismen where ArtsNummer between 81 and 89");
            Database.Voer("delete from BS01ArtsBeschikbaar where ArtsBNummer between 81000 and 81999");
            Database.Voer("delete from BS01ArtsBeschikbaarBlokken where ArtsBlokArtsNummer between 81 and 89");
            Database.Voer("delete from BS01Afspraken where AfspraakNummer between 81000 and 81999");
            Database.Voer("delete from BS01Specialismen where SpecialismeCode = '8181'");
            Database.Voer("delete from BS01Dagen where SpecialismeCode = '8181'");
            Database.Voer("insert into BS01Artsen (ArtsNummer, ArtsRoepnaam, ArtsActief, ArtsIsArts) values (81, 'Dr. Acht', 1, 1), (82, 'Dr. Twee', 1, 1), (83, 'Dr. Drie', 1, 1)");
            Database.Voer("insert into BS01Specialismen (SpecialismeCode, SpecialismeOmschrijving, SpecialismeActief, DuurInitieleAfspraak) values ('8181', 'Agenda', 1, '15')");
            Database.Voer("insert into BS01ArtsSpecialismen (ArtsNummer, SpecialismeCode, ArtsSpecialismeActief) values (81, '8181', 1), (82, '8181', 1)");
            // The blocked time is an availability row of its own (81002, TijdGeblokkeerd 1) that
            // overlaps 81001. Doctor 83 gets no specialism and no availability here.
            Database.Voer("insert into BS01ArtsBeschikbaar (ArtsBNummer, ArtsNummer, ArtsBDatum, ArtsBTijdVan, ArtsBTijdTot, TijdGeblokkeerd, ToonWeb, LocatieNummer) values " +
                "(81001, 81, " + S(D1) + ", '09:00', '12:00', 0, 1, 1), (81002, 81, " + S(D1) + ", '10:00', '10:30', 1, 0, 1), " +
                "(81003, 81, " + S(D2) + ", '14:00', '15:00', 0, 1, 1), (81004, 81, " + S(D2) + ", '16:00', '17:00', 0, 0, 1), " +
                "(81005, 82, " + S(D1) + ", '13:00', '17:00', 0, 1, 1), (81006, 82, " + S(D2) + ", '09:00', '10:00', 0, 1, 1)");
            Database.Voer("insert into BS01Afspraken (AfspraakNummer, PatientNummer, ArtsNummer, AfsprDatum, AfsprTijd, AfsprDuur, AfsprSpecialisme, AfsprGeannuleerd, BelAfspraak) values " +
                "(81001, 1, 81, " + S(D1) + ", '09:00', 15, 8181, 0, 0), (81002, 2, 81, " + S(D1) + ", '11:00', 30, 8181, 1, 0), " +
                "(81003, 3, 81, " + S(D1) + ", '11:30', 30, 8181, 0, 1), (81004, 4, 82, " + S(D1) + ", '14:00', 60, 8181, 0, 0)");
        }

        static string Max(int ArtsBNummer)
        {
            // A column still NULL reads as DBNull, whose ToString is an empty string, so "" means
            // not yet written. A missing row number throws at Rows[0].
            return Database.Lees("select MaxTijdBeschikbaar from BS01ArtsBeschikbaar where ArtsBNummer = " + ArtsBNummer).Rows[0][0].ToString();
        }

        static void Wacht(Func<bool> klaar)
        {
            // Polls up to 200 times at 50 ms, about ten seconds, then checks once more, so a job
            // that finishes after the last poll still passes.
            for (int i = 0; i < 200 && !klaar(); i++) Thread.Sleep(50);
            Assert.True(klaar(), "job did not finish");
        }

        static string Blokken(int arts, DateTime d)
        {
            // Each block becomes from-to=minutes, for example 09:15:00-10:00:00=45, joined by
            // spaces in start order. A day without blocks gives an empty string.
            DataTable dt = Database.Lees("select ArtsBlokTijdVan, ArtsBlokTijdTot, ArtsBlokMinuten from BS01ArtsBeschikbaarBlokken where ArtsBlokArtsNummer = " + arts + " and ArtsBlokDatum = " + S(d) + " order by ArtsBlokTijdVan");
            return string.Join(" ", dt.Rows.Cast<DataRow>().Select(r => r[0] + "-" + r[1] + "=" + r[2]));
        }

        [Fact]
        public void LongestFreeBlockIsWrittenPerDoctorAndDay()
        {
            Agenda();
            // Trace for doctor 81 on D1: 09:00-12:00 minus the 09:00-09:15 booking and the
            // 10:00-10:30 block leaves 45 and 90 minutes, so 90. For doctor 82, 13:00-17:00 minus
            // 14:00-15:00 leaves 60 and 120, so 120.
            AfsprakenUtil.ZoekMaximaleVrijeRuimte(81, D1);
            AfsprakenUtil.ZoekMaximaleVrijeRuimte(82, D1);
            // The values can appear after the calls return, so the test waits until both rows have
            // one.
            Wacht(() => Max(81001) != "" && Max(81005) != "");
            Assert.Equal("90", Max(81001));   // 10:30-12:00: the cancelled and the phone appointment keep their time free
            Assert.Equal("", Max(81002));     // the block itself gets nothing
            Assert.Equal("120", Max(81005));  // 15:00-17:00
            Assert.Equal("", Max(81003));     // other day untouched
        }

        [Fact]
        public void AsynchronousFormSignalsWhenTheFreeBlockIsWritten()
        {
            Agenda();
            AfsprakenUtil util = new AfsprakenUtil();
            ManualResetEventSlim klaar = new ManualResetEventSlim();
            // The handler is attached before the job starts, so a quick completion is not missed.
            // Wait returns false after ten seconds.
            util.MyTaskCompleted += (s, e) => klaar.Set();
            util.ZoekMaximaleVrijeRuimteAsynchroon(81, D2);
            Assert.True(klaar.Wait(10000));
            Assert.False(util.IsBusy);
            // D2 has two empty hours, so each row gets 60, including the row hidden from the web.
            Assert.Equal("60", Max(81003));
            Assert.Equal("60", Max(81004));
        }

        [Fact]
        public void PhoneAppointmentsLeaveTimeFreeOnlyForTheDayMaximum()
        {
            Agenda();
            // Doctor 83 gets one 09:00-10:00 row, a cancelled appointment at 09:20-09:40 and a
            // phone appointment at 09:40-09:50.
            Database.Voer("insert into BS01ArtsBeschikbaar (ArtsBNummer, ArtsNummer, ArtsBDatum, ArtsBTijdVan, ArtsBTijdTot, TijdGeblokkeerd, ToonWeb, LocatieNummer) values (81007, 83, " + S(D1) + ", '09:00', '10:00', 0, 1, 1)");
            Database.Voer("insert into BS01Afspraken (AfspraakNummer, PatientNummer, ArtsNummer, AfsprDatum, AfsprTijd, AfsprDuur, AfsprGeannuleerd, BelAfspraak) values " +
                "(81005, 1, 83, " + S(D1) + ", '09:20', 20, 1, 0), (81006, 2, 83, " + S(D1) + ", '09:40', 10, 0, 1)");
            // For the day maximum both appointments leave their time free, so the whole hour, 60,
            // is written.
            AfsprakenUtil.ZoekMaximaleVrijeRuimte(83, D1);
            Wacht(() => Max(81007) != "");
            Assert.Equal("60", Max(81007));
            // The per-row calculation leaves the cancelled appointment out but counts the phone one: 09:00-09:40.
            clAfspraak.SetMaxTijdBeschikbaar(D1, Database.Lees("select * from BS01ArtsBeschikbaar where ArtsBNummer = 81007").Rows[0]).Wait();
            // The per-row call replaces the 60 with 40, because 09:00-09:40 is longer than the
            // 09:50-10:00 left after the phone appointment.
            Assert.Equal("40", Max(81007));
        }

        [Fact]
        public void MaxTimePerAvailabilityRowIsWrittenFromTheDate()
        {
            Agenda();
            // Although the call is for D1, the D2 rows 81003 and 81004 are written too, so the
            // pass covers availability from the date onward. The blocked row 81002 stays empty.
            clAfspraak.SetMaxTijdBeschikbaar(D1).Wait();
            Assert.Equal("60", Max(81001));  // 10:30-11:30: the cancelled appointment is free, the phone one counts here
            Assert.Equal("", Max(81002));
            Assert.Equal("60", Max(81003));
            Assert.Equal("60", Max(81004));
            Assert.Equal("120", Max(81005));
            // The report text gives a line per result with the short date, the doctor number and
            // the minutes.
            Assert.Contains(D1.ToShortDateString() + " 81, minuten: 60", clAfspraak.TekstEmailVerslagMaxTijdBerekening);
        }

        [Fact]
        public void AvailabilityBlocksAreRebuiltForTheDoctorsWebDays()
        {
            Agenda();
            // A stale 07:00-08:00 block is planted first, and the D1 assert shows the rebuild
            // replaces it.
            Database.Voer("insert into BS01ArtsBeschikbaarBlokken (ArtsBlokArtsNummer, ArtsBlokArtsDatum, ArtsBlokDatum, ArtsBlokTijdVan, ArtsBlokTijdTot, ArtsBlokMinuten, ArtsBlokUpdated) values (81, " + S(D1) + ", " + S(D1) + ", '07:00', '08:00', 60, 1)");
            Assert.True(clAfspraak.CreateArtsBeschikbaarBlokken(D1, 81, true).Result);
            Assert.Equal("09:15:00-10:00:00=45 10:30:00-11:30:00=60", Blokken(81, D1));
            // On D2 only the web row becomes a block, and the 16:00-17:00 row with ToonWeb 0 gives
            // none. Doctor 82 is untouched because only doctor 81 was asked for.
            Assert.Equal("14:00:00-15:00:00=60", Blokken(81, D2));
            Assert.Equal("", Blokken(82, D1));
        }

        [Fact]
        public void CancelStoresReasonAndStatusAndFreesTheBlock()
        {
            Agenda();
            // The reason holds both kinds of quote, so the assert below checks they are stored
            // exactly as given.
            Assert.True(AfsprakenUtil.AnnuleerAfspraak(1, 81001, "beheer", "Patient's \"griep\"", true).Result);
            DataRow r = Database.Lees("select * from BS01Afspraken where AfspraakNummer = 81001").Rows[0];
            Assert.Equal("1", r["AfsprGeannuleerd"].ToString());
            Assert.Equal("Patient's \"griep\"", r["AfsprGeannuleerdReden"]);
            Assert.Equal("beheer", r["AfsprGeannuleerdGebruiker"]);
            Assert.Equal(DateTime.Today, r["AfsprGeannuleerdDatum"]);
            // The expected status is read from the row marked StatusDefault 1 rather than fixed.
            Assert.Equal(Database.Lees("select StatusID from BS01AfspraakAfgezegdStatussen where StatusDefault = 1").Rows[0][0].ToString(), r["AfsprAfgezegdStatus"].ToString());
            // With the 09:00 booking gone, the first block grows from 09:15-10:00=45 to
            // 09:00-10:00=60.
            Assert.Equal("09:00:00-10:00:00=60 10:30:00-11:30:00=60", Blokken(81, D1));
        }

        [Fact]
        public void CancellingACancelledAppointmentRestoresIt()
        {
            Agenda();
            // An OK answer is queued before the call for the message it shows. Restoring the
            // cancelled 81002 resets both its flag and its status to 0.
            Dialogen.BeantwoordMelding(DialogResult.OK);
            Assert.True(AfsprakenUtil.AnnuleerAfspraak(81002).Result);
            DataRow r = Database.Lees("select * from BS01Afspraken where AfspraakNummer = 81002").Rows[0];
            Assert.Equal("0", r["AfsprGeannuleerd"].ToString());
            Assert.Equal("0", r["AfsprAfgezegdStatus"].ToString());
        }

        [Fact]
        public void WebBookableSlotsAreRebuilt()
        {
            Agenda();
            // A stale slot 81999 is planted first, and the last assert shows the rebuild removes
            // it.
            Database.Voer("insert into BS01AfspraakBeschikbaar (AfspraakBNummer, SpecialismeNummer, AfspraakBDatum) values (81999, 8181, " + S(D1) + ")");
            AfsprakenUtil.VulAfspraakBeschikbaar(1);
            // The job counts as done once BS01Dagen holds two rows for 8181 with Status 0.
            Wacht(() => Database.Lees("select * from BS01Dagen where SpecialismeCode = '8181' and Status = 0").Rows.Count == 2);
            DataTable dt = Database.Lees("select AfspraakBDatum, AfspraakBTijdVan, AfspraakBTijdTot from BS01AfspraakBeschikbaar where SpecialismeNummer = 8181 and AfspraakBLocatie = 1 order by AfspraakBDatum, AfspraakBTijdVan");
            string[] slots = dt.Rows.Cast<DataRow>().Select(x => (Convert.ToDateTime(x[0]) == D1 ? "1 " : "2 ") + x[1] + "-" + x[2]).ToArray();
            // Each slot ends one minute before the free time does, so free 09:15-10:00 gives
            // 09:15:00-09:59:00. Doctor 81's ToonWeb 0 row on D2 still appears as 16:00-16:59.
            Assert.Equal(new[] { "1 09:15:00-09:59:00", "1 10:30:00-11:29:00", "1 13:00:00-13:59:00", "1 15:00:00-16:59:00",
                "2 09:00:00-09:59:00", "2 14:00:00-14:59:00", "2 16:00:00-16:59:00" }, slots);
            Assert.Equal(0, Database.Lees("select * from BS01AfspraakBeschikbaar where AfspraakBNummer = 81999").Rows.Count);
        }

        [Fact]
        public void MissingPositionIsSeededFromTheStandardAndSaved()
        {
            Database.Login();
            Database.Voer("delete from BS01Posities where PositieNummer = 81001");
            Database.Voer("delete from BSccPositiesStandaard where PositieNummer = 81001");
            Database.Voer("insert into BSccPositiesStandaard (PositieNummer, PositieOmschrijving, X, Y, BreedteMaximaal) values (81001, 'Testpositie', 25, 40, 120)");
            int breedte;
            // No BS01Posities row exists yet, so the point and width come from
            // BSccPositiesStandaard and one row is saved.
            Assert.Equal(new Point(25, 40), AfsprakenUtil.LeesPositie(81001, out breedte));
            Assert.Equal(120, breedte);
            Assert.Equal("Testpositie", Database.Lees("select PositieOmschrijving from BS01Posities where PositieNummer = 81001").Rows[0][0]);
            Assert.Equal(1, Database.Lees("select * from BS01Posities where PositieNummer = 81001").Rows.Count);

            // The values arrive as text. The value 12,5 is refused and leaves 30, 45 and 100
            // stored.
            Assert.True(AfsprakenUtil.SavePositie(1, 81001, "30", "45", "100").Result);
            Assert.False(AfsprakenUtil.SavePositie(1, 81001, "12,5", "45", "100").Result);
            Assert.Equal(new Point(30, 45), AfsprakenUtil.LeesPositie(81001, out breedte));
            Assert.Equal(100, breedte);
        }

        [Fact]
        public void PatientIsCompleteOnlyWhenMarked()
        {
            Database.Login();
            Database.Voer("delete from BS01Patient where PatientNummer in (81001, 81002)");
            Database.Voer("insert into BS01Patient (PatientNummer, PatientNaam, PatientGegevensCompleet) values (81001, 'Compleet', 1), (81002, 'Onvolledig', 0)");
            // A patient marked 1 gives true and one marked 0 gives false. 81003, which is not
            // inserted here, gives false as well.
            Assert.True(AfsprakenUtil.GegevensCompleet(1, "", 81001));
            Assert.False(AfsprakenUtil.GegevensCompleet(1, "", 81002));
            Assert.False(AfsprakenUtil.GegevensCompleet(1, "", 81003));
        }
    }
}
