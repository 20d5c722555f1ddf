/*
 * Works out doctors' free time by building per-minute free/busy maps (1440 slots per day) from
 * availability rows, blocked periods and appointments. ZoekMaximaleVrijeRuimte finds the longest
 * free run for one doctor and date and writes it to MaxTijdBeschikbaar. VulAfspraakBeschikbaar
 * truncates and rebuilds the AfspraakBeschikbaar slot table per location, specialism and date,
 * then adds missing Dagen rows. The search can also run on a delegate worker thread, which raises
 * MyTaskCompleted through an AsyncOperation and tracks IsBusy under a shared lock. Other helpers
 * cancel or restore appointments, create a no-show invoice and read or save print positions, all
 * on tables prefixed "BS" plus the branch string.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using System.Globalization;
using ScriptaUtil;
using BeterSysDataLayer.AfspraakAfgezegdStatussen;
using System.Threading.Tasks;
namespace BeterSysUtil
{
    /// <summary>
    /// Mostly static helpers; the instance members (_myTaskIsRunning, _sync, IsBusy,
    /// MyTaskCompleted) exist only for the thread-based variant of the free-time search.
    /// </summary>
    public class AfsprakenUtil
    {
        /// <summary>
        /// Set to true when a worker starts and back to false in the completion callback, before
        /// the event is posted.
        /// </summary>
        private bool _myTaskIsRunning = false;
        /// <summary>
        /// Lock object for the writes to _myTaskIsRunning, which happen on the caller's thread and
        /// on the worker's completion thread.
        /// </summary>
        private readonly object _sync = new object();
        public enum Posities
        { PuntAdres = 0, PuntAanhef = 1, PuntRekening = 2}
        /// <summary>
        /// Same signature as ZoekMaximaleVrijeRuimteSynchroon, so BeginInvoke can run that method
        /// on a thread-pool thread with the two arguments passed through.
        /// </summary>
        private delegate void ZoekMaximaleVrijeRuimteDelegate(int ArtsNummer, DateTime Datum);
        public AfsprakenUtil()
        {
        }
        /// <summary>
        /// async void: callers cannot await or observe completion. An exception from the core goes
        /// to the current synchronization context, not to the caller.
        /// </summary>
        public static async void ZoekMaximaleVrijeRuimte(int ArtsNummer, DateTime Datum)
        {
            await ZoekMaximaleVrijeRuimteKern(ArtsNummer, Datum);
        }

        /// <summary>
        /// Blocks until every database update of the core has finished. GetResult rethrows the
        /// core's own exception, not an AggregateException, and the delegate's EndInvoke then
        /// passes it on to the callback.
        /// </summary>
        private static void ZoekMaximaleVrijeRuimteSynchroon(int ArtsNummer, DateTime Datum)
        {
            ZoekMaximaleVrijeRuimteKern(ArtsNummer, Datum).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Three queries (free availability, blocks, appointments) edit one minute array in that
        /// order. The longest free run is then written to every free availability row of that
        /// doctor and date.
        /// </summary>
        private static async Task ZoekMaximaleVrijeRuimteKern(int ArtsNummer, DateTime Datum)
        {
            // Only rows with TijdGeblokkeerd false count as bookable time; blocked rows are read
            // separately below and subtract minutes.
            System.Data.DataTable dtArtsBeschikbaarheid = DataTabellen.dtAlgemeen("Select * from BS" + ScriptaUtil.Program.VestigingString + "ArtsBeschikbaar where ArtsNummer = " + ArtsNummer.ToString() + " and ArtsBDatum = " + ScriptaUtil.ScriptaMySql.MaakMySqlDatum(Datum, true) + " and TijdGeblokkeerd = false; ");
            // With no free availability rows nothing is written, so MaxTijdBeschikbaar keeps its
            // previous value.
            if (dtArtsBeschikbaarheid.Rows.Count == 0) { return; }
            // Index = hours*60 + minutes, so 00:00 is 0 and 23:59 is 1439; false means not free.
            bool[] MinutenArray = new bool[1440];
            for (int Regel = 0; Regel < dtArtsBeschikbaarheid.Rows.Count; Regel++)
            {
                TimeSpan TijdVan = (TimeSpan)(dtArtsBeschikbaarheid.Rows[Regel]["ArtsBTijdVan"]);
                int ArtsBeschikbaarTijdVanInt = TijdVan.Hours * 60 + TijdVan.Minutes;
                TimeSpan TijdTot = (TimeSpan)(dtArtsBeschikbaarheid.Rows[Regel]["ArtsBTijdTot"]);
                int ArtsBeschikbaarTijdTotInt = TijdTot.Hours * 60 + TijdTot.Minutes;
                // End is inclusive here: 09:00–09:30 sets indexes 540 through 570, which is 31
                // flags.
                for (int i = ArtsBeschikbaarTijdVanInt; i <= ArtsBeschikbaarTijdTotInt; i++) MinutenArray[i] = true;
            }
            //Haal blokkades er uit
            System.Data.DataTable dtBlokkades = DataTabellen.dtAlgemeen("Select * from BS" + ScriptaUtil.Program.VestigingString + "ArtsBeschikbaar where ArtsNummer = " + ArtsNummer.ToString() + " and ArtsBDatum = " + ScriptaUtil.ScriptaMySql.MaakMySqlDatum(Datum, true) + " and TijdGeblokkeerd = true; ");
            for (int Regel = 0; Regel < dtBlokkades.Rows.Count; Regel++)
            {
                TimeSpan TijdVan = (TimeSpan)(dtBlokkades.Rows[Regel]["ArtsBTijdVan"]);
                int VanInt = TijdVan.Hours * 60 + TijdVan.Minutes;
                TimeSpan TijdTot = (TimeSpan)(dtBlokkades.Rows[Regel]["ArtsBTijdTot"]);
                int TotInt = TijdTot.Hours * 60 + TijdTot.Minutes;
                // Block end is exclusive: 10:00–10:15 clears 600 through 614, so minute 615 stays
                // free if availability set it.
                for (int i = VanInt; i < TotInt; i++) MinutenArray[i] = false;
            }
            //Haal afspraken eruit
            System.Data.DataTable dtAfspraken = DataTabellen.dtAlgemeen("Select AfsprTijd, AfsprDuur from BS" + ScriptaUtil.Program.VestigingString + "Afspraken where ArtsNummer = " + ArtsNummer.ToString() + " and AfsprDatum = " + ScriptaUtil.ScriptaMySql.MaakMySqlDatum(Datum, true) + " and BelAfspraak = false and AfsprGeannuleerd = false;");
            // Phone appointments (BelAfspraak) and cancelled appointments do not occupy time in
            // this calculation.
            for (int Regel = 0; Regel < dtAfspraken.Rows.Count; Regel++)
            {
                TimeSpan TijdVan = (TimeSpan)(dtAfspraken.Rows[Regel]["AfsprTijd"]);
                int ArtsBeschikbaarTijdVanInt = TijdVan.Hours * 60 + TijdVan.Minutes;
                // AfsprDuur is taken as minutes from AfsprTijd, end exclusive: 09:10 with duration
                // 20 clears 550 through 569.
                for (int i = ArtsBeschikbaarTijdVanInt; i < ArtsBeschikbaarTijdVanInt + Convert.ToInt32(dtAfspraken.Rows[Regel]["AfsprDuur"]); i++) MinutenArray[i] = false;
            }

            //Kijk hoe de langste reeks is
            int LangsteVrijeTijd = 0;
            // Counts the minutes after the first one of the current free run. A run of n free
            // flags therefore yields n−1.
            int Teller = 0;
            // The scan compares each minute with the previous state, starting from minute 0's
            // value.
            bool laatsteMinuut = MinutenArray[0];
            for (int i = 1; i < 1440; i++)
            {
                // A change of state closes a run. Only a change from free to busy compares the
                // count with the maximum and resets it; busy-to-free just switches the state.
                if (MinutenArray[i] != laatsteMinuut)
                {
                    if (laatsteMinuut == true)
                    {
                        // Worked example: free flags 540–570 and 571 busy. Teller reaches 30
                        // (minutes 541–570), so LangsteVrijeTijd becomes 30 if it was lower.
                        if (Teller > LangsteVrijeTijd) LangsteVrijeTijd = Teller;
                        Teller = 0;
                    }
                    laatsteMinuut = MinutenArray[i];
                }
                else { if (laatsteMinuut) Teller++; }  // hetzelfde
            }
            //schrijf die weg in de tabel
            for (int i = 0; i < dtArtsBeschikbaarheid.Rows.Count; i++)
            {
                // The same maximum is written to each free availability row of this doctor and
                // date, keyed by its ArtsBNummer. The updates are awaited one after another.
                await BeterSysUtil.Formulieren.RunSQLAsync("Update BS" + ScriptaUtil.Program.VestigingString + "ArtsBeschikbaar set MaxTijdBeschikbaar = " + LangsteVrijeTijd.ToString() + " where ArtsBNummer = " + dtArtsBeschikbaarheid.Rows[i]["ArtsBNummer"].ToString(), true);
            }
        }

        /// <summary>
        /// Runs the synchronous search on a thread-pool thread. CreateOperation captures the
        /// caller's synchronization context, so MyTaskCompleted is raised on the thread that called
        /// this (for example the UI thread). IsBusy is set here but not checked before starting.
        /// </summary>
        public void ZoekMaximaleVrijeRuimteAsynchroon(int ArtsNummer, DateTime Datum)
        {
            ZoekMaximaleVrijeRuimteDelegate worker = new ZoekMaximaleVrijeRuimteDelegate(ZoekMaximaleVrijeRuimteSynchroon);
            AsyncCallback completedCallback = new AsyncCallback(MyTaskCompletedCallback);
            lock (_sync)
            {
                _myTaskIsRunning = true;
                AsyncOperation async = AsyncOperationManager.CreateOperation(null);
                // The AsyncOperation travels as AsyncState so the callback can retrieve it;
                // BeginInvoke returns at once.
                worker.BeginInvoke(ArtsNummer, Datum, completedCallback, async);
            }
        }

        /// <summary>
        /// Runs on the worker's thread once ZoekMaximaleVrijeRuimteSynchroon returns or throws.
        /// </summary>
        private void MyTaskCompletedCallback(IAsyncResult ar)
        {
            // получение исходного объекта, вызвавшего асинхронную операцию
            ZoekMaximaleVrijeRuimteDelegate worker = (ZoekMaximaleVrijeRuimteDelegate)((System.Runtime.Remoting.Messaging.AsyncResult)ar).AsyncDelegate;

            // Получение объекта AsyncOperation для данного компонента
            AsyncOperation async = (AsyncOperation)ar.AsyncState;

            // завершение асинхронного метода MyTask
            Exception fout = null;
            // EndInvoke rethrows whatever the worker threw. Catching it here hands the exception
            // to subscribers through Error instead of letting it escape on the pool thread.
            try { worker.EndInvoke(ar); }
            catch (Exception ex) { fout = ex; }

            // Сброс статуса компонента до состояния «Готов (не занят)»
            lock (_sync)
            {
                // Cleared before posting, so handlers of MyTaskCompleted already see IsBusy as
                // false.
                _myTaskIsRunning = false;
            }

            // Создание объекта AsyncCompeletedEventArgs, предназначенного для передачи обработчику
            // MyTaskCompleted. Свойство Error содержит исключение рабочего метода,
            // свойства Cancelled и UserState не задаются.
            AsyncCompletedEventArgs e = new AsyncCompletedEventArgs(fout, false, null);

            // Вызов метода PostOperationCompleted объекта AsyncOperation для вызова обработчика
            // событий MyTaskCompleted (или метода OnMyTaskCompleted)
            // потоке, где был создан AsyncOperation
            async.PostOperationCompleted(delegate (object state) { OnMyTaskCompleted((AsyncCompletedEventArgs)state); }, e);
        }

        /// <summary>
        /// Read without taking _sync. True from the start call until the completion callback clears
        /// it.
        /// </summary>
        public bool IsBusy
        { // Если true, компонент в данный момент выполняет наши асинхронные операции.
            get
            {
                return _myTaskIsRunning;
            }
        }

        /// <summary>
        /// Subscribers receive the worker's exception in Error, or null on success.
        /// </summary>
        public event System.ComponentModel.AsyncCompletedEventHandler MyTaskCompleted;

        /// <summary>
        /// Protected virtual so a derived class can react to completion before or instead of
        /// raising the event.
        /// </summary>
        protected virtual void OnMyTaskCompleted(AsyncCompletedEventArgs e)
        {
            // The event is null when nobody has subscribed; invoking it then would throw
            // NullReferenceException.
            if (MyTaskCompleted != null)
            {  // Вызов всех делегатов, хранимых в MyTaskCompleted, и передача переменной e
                MyTaskCompleted(this, e);
            }
        }
        /// <summary>
        /// Creates one invoice header and one invoice line for a patient. Numbers, price and texts
        /// come from branch system-table entries. Returns true once both saves have been awaited;
        /// exceptions from the calls propagate.
        /// </summary>
        public static async Task<bool> NoShowRekening(int Vestiging, int AfspraakNummer, int PatientNummer, string ConnectStringRead)
        {
            // Invoice number as a string, produced per branch by FactuurClass.
            string FactNummer = await FactuurClass.FactuurNummer(Vestiging);
            // This value is the key of the new PatientFacturen row and is also written into the
            // line row below, linking the two.
            int FactVolgNummer = await DataTabellen.HaalSysteemTabelInt(Vestiging, 360);
            string[] velden = { "PatientFactuurNaarAV", "PatientNummer", "PatientFactuurDatum", "PatientFactuurNummer" };
            // The invoice is dated today; PatientFactuurNaarAV is stored as "0".
            string[] waardes = { "0", PatientNummer.ToString(), ScriptaMySql.MaakMySqlDatum(DateTime.Today), FactNummer };
            string tabelFacturen = "BS" + ScriptaUtil.Program.VestigingString + "PatientFacturen";
            await ScriptaUtil.Formulieren.BewaarGegevens(tabelFacturen, "PatientFactuurVolgnummer", FactVolgNummer, "", velden, waardes, false);
            // The returned value is discarded here; the same entry is read again as the key for
            // the invoice line.
            await DataTabellen.HaalSysteemTabelInt(Vestiging, 364);

            int prijsInt = await DataTabellen.HaalSysteemTabelInt(Vestiging, 900, 0);
            // The stored integer is divided by 100 as a decimal: 2500 becomes 25.00.
            decimal Prijs = prijsInt / 100m;
            string ArtikelOmschrijving = await DataTabellen.HaalSysteemTabelString(Vestiging, 901);
            string ArtikelToelichting = await DataTabellen.HaalSysteemTabelString(Vestiging, 902);

            string[] Velden2 = { "PatientFactuurVolgnummer", "ArtikelVolgnummer", "ArtikelPrijs", "ArtikelAantal", "ArtikelOmschrijving", "ArtikelToelichting" };
            // The header key is wrapped in double quotes while the other values are passed as
            // plain text; ArtikelVolgnummer is 0 and the quantity is 1.
            string[] Waardes2 = { "\"" + FactVolgNummer.ToString() + "\"", "0", Prijs.ToString(), "1", ArtikelOmschrijving, ArtikelToelichting };
            string tabel = "BS" + ScriptaUtil.Program.VestigingString + "PatientFactuurRegels";
            await ScriptaUtil.Formulieren.BewaarGegevens(tabel, "PatientFactuurRegelVolgnummer", await DataTabellen.HaalSysteemTabelInt(Vestiging, 364), "", Velden2, Waardes2, false);
            return true;
        }
        /// <summary>
        /// Returns X and Y as a Point and the maximum width through Breedte for one position
        /// number. A missing row is first copied from the standard table, then read again.
        /// </summary>
        public static Point LeesPositie(int PositieNummer, out int Breedte)
        {
            System.Data.DataTable dt = DataTabellen.dtAlgemeen("Select * from BS" + ScriptaUtil.Program.VestigingString + "Posities" + " where PositieNummer = " + PositieNummer.ToString() + ";");
            // Task.Run keeps the async save off the caller's synchronization context, so blocking
            // with GetResult does not wait on a UI thread that is itself blocked. The recursive
            // call reads the row once it exists.
            if (dt.Rows.Count == 0) { Task.Run(() => LeesPositieStandaard(PositieNummer)).GetAwaiter().GetResult(); return LeesPositie(PositieNummer, out Breedte); }
            Breedte = Convert.ToInt32(dt.Rows[0]["BreedteMaximaal"]);
            return new Point(Convert.ToInt32(dt.Rows[0]["X"]), Convert.ToInt32(dt.Rows[0]["Y"]));
        }

        /// <summary>
        /// All three strings must parse with the invariant culture and NumberStyles.Float, or false
        /// is returned and nothing is written. "12.5" parses; "12,5" fails because thousands
        /// separators are not allowed.
        /// </summary>
        public static async Task<bool> SavePositie(int Vestiging, int PositieNummer, string X, string Y, string MaxBreedte)
        {
            decimal waardeX, waardeY, waardeBreedte;
            if (!decimal.TryParse(X, NumberStyles.Float, CultureInfo.InvariantCulture, out waardeX)
                || !decimal.TryParse(Y, NumberStyles.Float, CultureInfo.InvariantCulture, out waardeY)
                || !decimal.TryParse(MaxBreedte, NumberStyles.Float, CultureInfo.InvariantCulture, out waardeBreedte))
            {
                return false;
            }
            // Values are written with the invariant culture so the SQL gets "12.5" rather than a
            // culture-specific comma. As an UPDATE, it changes nothing when no row with that
            // PositieNummer exists.
            await Formulieren.RunSQLAsync("Update BS" + ScriptaUtil.Program.VestigingString + "Posities" + "  set PositieNummer = " + PositieNummer.ToString() + ", X = " + waardeX.ToString(CultureInfo.InvariantCulture) + ", Y = " + waardeY.ToString(CultureInfo.InvariantCulture) + ", BreedteMaximaal = " + waardeBreedte.ToString(CultureInfo.InvariantCulture) + " where  PositieNummer = " + PositieNummer.ToString(), true);
            return true;
        }

        /// <summary>
        /// Copies one row from the shared standard table (name without branch string) into the
        /// branch's Posities table under the same PositieNummer.
        /// </summary>
        private static async Task LeesPositieStandaard(int PositieNummer)
        {
            string tabel1 = "BSccPositiesStandaard";
            DataTable dt = DataTabellen.dtAlgemeen("Select * from " + tabel1 + " where PositieNummer = " + PositieNummer.ToString() + ";");
            string[] Waardes = new string[4];
            string[] Velden = new string[] { "X", "Y", "PositieOmschrijving", "BreedteMaximaal" };
            // No standard row either: coordinates and width become 0 with a fixed description
            // text.
            if (dt.Rows.Count == 0)
            { Waardes[0] = "0"; Waardes[1] = "0"; Waardes[2] = "Positie niet in standaard posities"; Waardes[3] = "0"; }
            else
            {
                Waardes[0] = dt.Rows[0]["X"].ToString();
                Waardes[1] = dt.Rows[0]["Y"].ToString();
                // Only the description is wrapped in single quotes; the numeric values are passed
                // as their raw string form.
                Waardes[2] = "'" + dt.Rows[0]["PositieOmschrijving"].ToString() + "'";
                Waardes[3] = dt.Rows[0]["BreedteMaximaal"].ToString();
            }
            await Formulieren.BewaarGegevens("Posities", Program.Vestiging, "", PositieNummer, "PositieNummer", Velden, Waardes, false);
        }

        public static System.Windows.Forms.Panel ArtsPanel(int Vestiging, int Arts, DateTime Datum, DateTime TijdVan, DateTime TijdTot, int Hoogte)
        {
            System.Windows.Forms.Panel pnl = new System.Windows.Forms.Panel();
            pnl.Height = Hoogte; pnl.Width = 50;
            return pnl;
        }

        /// <summary>
        /// True only when the patient row exists and its PatientGegevensCompleet value converts to
        /// the string "1". A missing patient gives false.
        /// </summary>
        public static bool GegevensCompleet(int Vestiging, string Connectstring, int PatientNummer)
        {
            DataTable dtPatienten = DataTabellen.dtAlgemeen("Select PatientGegevensCompleet from BS" + ScriptaUtil.Program.VestigingString + "Patient where PatientNummer = " + PatientNummer.ToString() + ";");
            if (dtPatienten.Rows.Count == 0) return false;
            if (dtPatienten.Rows[0]["PatientGegevensCompleet"].ToString() == "1") return true;
            return false;
        }

        /// <summary>
        /// Toggles an appointment. An already cancelled one is restored. Otherwise it is cancelled
        /// only when far enough ahead and a reason is entered. The return value mixes success and
        /// abort: a restore or an empty reason returns true, and being too close returns false.
        /// </summary>
        public static async Task<bool> AnnuleerAfspraak(int AfspraakNummer)
        {
            DataTable dtAfspraken = DataTabellen.dtAlgemeen("Select * from BS" + ScriptaUtil.Program.VestigingString + "Afspraken where AfspraakNummer = " + AfspraakNummer.ToString() + ";");
            // Unknown appointment number: a message is shown and false returned without changes.
            if (dtAfspraken.Rows.Count == 0) { ScriptaUtil.ScriptaMessageBoxNew.Show("Afspraaknummer niet gevonden, waarschuw Noordveld Automatisering \r\n AnnuleerAfspraak in AfsprakenUtil", "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a"); return false; }
            // Restoring resets AfsprGeannuleerd and AfsprAfgezegdStatus to "0" and skips the
            // time-margin check.
            if (dtAfspraken.Rows[0]["AfsprGeannuleerd"].ToString() == "1")
            {
                string[] Velden0 = { "AfsprGeannuleerd", "AfsprAfgezegdStatus" };
                string[] Waardes0 = new string[] { "0", "0" };
                await Formulieren.BewaarGegevens("Afspraken", Program.Vestiging, "", AfspraakNummer, "AfspraakNummer", Velden0, Waardes0, false);
                ScriptaUtil.ScriptaMessageBoxNew.Show("Geannuleerde afspraak is weer geldig gemaakt", "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
                return true;
            }
            // Days between the appointment date and today at midnight: an appointment tomorrow
            // gives 1.
            TimeSpan AantalDagen = Convert.ToDateTime(dtAfspraken.Rows[0]["AfsprDatum"]) - DateTime.Today;
            TimeSpan timeUrenTot = (TimeSpan)dtAfspraken.Rows[0]["AfsprTijd"];
            // Subtracts the current time truncated to minutes from the appointment time; the
            // result is negative when the appointment's time of day is earlier than now.
            timeUrenTot = timeUrenTot - new TimeSpan(DateTime.Now.Hour, DateTime.Now.Minute, 0);
            // Only whole hours count: tomorrow 10:00 with now 14:30 gives 1*24 + (−4) = 20 hours,
            // since −4:30 has Hours −4.
            int UrenTot = AantalDagen.Days * 24 + timeUrenTot.Hours;
            // Required number of hours before the appointment, from system entry 341, defaulting
            // to 0.
            int UrenAnnuleringsMargeTarief1 = await DataTabellen.HaalSysteemTabelInt(ScriptaUtil.Program.Vestiging, 341, 0);
            // Cancelling is only offered when UrenTot is at least the margin; with margin 24 the
            // 20-hour example returns false and changes nothing.
            if (UrenTot >= UrenAnnuleringsMargeTarief1)
            {
                string RedenAnnulering = ScriptaUtil.InputBox.Show("Annuleringsreden", "Wat is de annuleringsreden ? ", "", false, false).Text;
                // An empty reason (including a dismissed input box returning "") stops the
                // cancellation; the method still returns true.
                if (RedenAnnulering == "")
                {
                    ScriptaMessageBoxNew.Show("Annulering afgebroken", "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
                    return true;
                }
                // Both quote characters are replaced by a backtick before the overload escapes the
                // text again for SQL.
                RedenAnnulering = RedenAnnulering.Replace("\"", "`");
                RedenAnnulering = RedenAnnulering.Replace("'", "`");
                // Uses the program's current branch and user and always passes Definitief as true.
                return await AnnuleerAfspraak(ScriptaUtil.Program.Vestiging, AfspraakNummer, Program.Gebruiker, RedenAnnulering, true);
            }
            return false;
        }

        /// <summary>
        /// Marks the appointment cancelled with user, reason, today's date and the default
        /// cancellation status. It then rereads the row and rebuilds that doctor's availability
        /// blocks for the appointment date.
        /// </summary>
        public static async Task<bool> AnnuleerAfspraak(int Vestiging, int AfspraakNummer, string Gebruiker, string RedenAnnulering, bool Definitief)
        {
            var statussen = await AfspraakAfgezegdStatussen.pubdtAfspraakAfgezegdStatussen(false);

            // Needs at least one status row with StatusDefault true; otherwise rStatus[0] throws
            // before any update is run.
            DataRow[] rStatus = statussen.Select("StatusDefault = true");
            // The user name sits inside single quotes and the reason inside double quotes; both
            // pass through MaakSqlTekstVeilig so embedded quotes and backslashes are escaped.
            await Formulieren.RunSQLAsync("Update BS" + ScriptaUtil.Program.VestigingString + "Afspraken set AfsprGeannuleerd = true, AfsprGeannuleerdGebruiker = '" + MaakSqlTekstVeilig(Gebruiker) + "', AfsprGeannuleerdReden = \"" + MaakSqlTekstVeilig(RedenAnnulering) + "\", AfsprGeannuleerdDatum = " + ScriptaMySql.MaakMySqlDatum(DateTime.Today, true) + ", AfsprAfgezegdStatus = " + rStatus[0]["StatusID"].ToString() + " where AfspraakNummer = " + AfspraakNummer.ToString() + ";", true);
            DataTable dt = await ScriptaMySql.dtAlgemeenAsync("Select * from BS" + ScriptaUtil.Program.VestigingString + "Afspraken where AfspraakNummer = " + AfspraakNummer.ToString(), "", "Terug", false);
            // Availability for the appointment's date and doctor is recreated only after the
            // cancellation update has been awaited.
            await clAfspraak.CreateArtsBeschikbaarBlokken(Convert.ToDateTime(dt.Rows[0]["AfsprDatum"]), Convert.ToInt32(dt.Rows[0]["ArtsNummer"]), false);
            return true;
        }

        /// <summary>
        /// Returns "" for null. Backslashes are doubled first so the backslashes added for quotes
        /// are not doubled again: it's becomes it\'s and a\b becomes a\\b.
        /// </summary>
        private static string MaakSqlTekstVeilig(string waarde)
        {
            if (waarde == null) return "";
            return waarde.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\"", "\\\"");
        }

        /// <summary>
        /// async void full rebuild of AfspraakBeschikbaar. Minute maps per availability row are
        /// reduced by blocks, doctor appointments and appointments without a doctor. They are
        /// merged per location, specialism and date, and each free run becomes slot rows, followed
        /// by missing Dagen rows. Callers cannot await completion.
        /// </summary>
        public static async void VulAfspraakBeschikbaar(int vestiging)
        {
            // The table is emptied synchronously before anything is read, so every row written
            // below is new.
            ScriptaMySql.RunSQL("TRUNCATE TABLE BS" + ScriptaUtil.Program.VestigingString + "AfspraakBeschikbaar", "", true);
            string tabelArtsBeschikbare = "BS" + ScriptaUtil.Program.VestigingString + "ArtsBeschikbaar";
            string tabelArtsSpecialisme = "BS" + ScriptaUtil.Program.VestigingString + "ArtsSpecialismen";
            // Only dates after today (strictly greater); the join yields one row per availability
            // row per active specialism of that doctor.
            DataTable dtActueel = DataTabellen.dtAlgemeen("Select " + tabelArtsBeschikbare + ".*, " + tabelArtsSpecialisme + ".* from " + tabelArtsBeschikbare + " inner join " + tabelArtsSpecialisme + " on " + tabelArtsBeschikbare + ".ArtsNummer = " + tabelArtsSpecialisme + ".ArtsNummer where (((ArtsSpecialismeActief) = true) and ((TijdGeblokkeerd) = false) and ((ArtsBDatum) > " + ScriptaMySql.MaakMySqlDatum(DateTime.Today) + ")) order by ArtsBDatum;");
            // One row per joined availability row, with columns M0..M1439 for the minutes of the
            // day, all defaulting to false.
            DataTable dtMinutenHoofd = new DataTable();
            dtMinutenHoofd.Columns.Add("Datum", typeof(DateTime));
            dtMinutenHoofd.Columns.Add("ArtsNummer", typeof(int));
            dtMinutenHoofd.Columns.Add("SpecialismeCode", typeof(string));
            dtMinutenHoofd.Columns.Add("Locatie", typeof(int));
            // RegelNummer equals the row's index in dtMinutenHoofd, so rows found with Select can
            // be addressed again through Rows[Regel].
            dtMinutenHoofd.Columns.Add("RegelNummer", typeof(int));
            for (int i = 0; i < 1440; i++)
            {
                DataColumn col = new DataColumn();
                col.ColumnName = "M" + i.ToString();
                col.DataType = typeof(bool);
                col.DefaultValue = false;
                dtMinutenHoofd.Columns.Add(col);
            }
            int Hoofdregel = 0;
            for (int RowActueelBeschikbaar = 0; RowActueelBeschikbaar < dtActueel.Rows.Count; RowActueelBeschikbaar++)
            {
                DataRow nieuw = dtMinutenHoofd.NewRow();
                nieuw["RegelNummer"] = Hoofdregel;
                nieuw["Datum"] = Convert.ToDateTime(dtActueel.Rows[RowActueelBeschikbaar]["ArtsBDatum"]);
                nieuw["ArtsNummer"] = Convert.ToInt32(dtActueel.Rows[RowActueelBeschikbaar]["ArtsNummer"]);
                nieuw["SpecialismeCode"] = dtActueel.Rows[RowActueelBeschikbaar]["SpecialismeCode1"].ToString();
                nieuw["Locatie"] = Convert.ToInt32(dtActueel.Rows[RowActueelBeschikbaar]["LocatieNummer"]);
                Hoofdregel++;
                TimeSpan TijdVan = (TimeSpan)dtActueel.Rows[RowActueelBeschikbaar]["ArtsBTijdVan"];
                TimeSpan TijdTot = (TimeSpan)dtActueel.Rows[RowActueelBeschikbaar]["ArtsBTijdTot"];
                int ArtsBeschikbaarTijdVanInt = TijdVan.Hours * 60 + TijdVan.Minutes;
                int ArtsBeschikbaarTijdTotInt = TijdTot.Hours * 60 + TijdTot.Minutes;
                // End is exclusive here: 09:00–09:30 sets M540 through M569.
                for (int i = ArtsBeschikbaarTijdVanInt; i < ArtsBeschikbaarTijdTotInt; i++) nieuw["M" + i.ToString()] = true;
                dtMinutenHoofd.Rows.Add(nieuw);
            }
            //Filter de Blokkades eruit
            DataTable dtActueelGeblokkeerd = DataTabellen.dtAlgemeen("Select " + tabelArtsBeschikbare + ".*, " + tabelArtsSpecialisme + ".* from " + tabelArtsBeschikbare + " inner join " + tabelArtsSpecialisme + " on " + tabelArtsBeschikbare + ".ArtsNummer = " + tabelArtsSpecialisme + ".ArtsNummer where (((ArtsSpecialismeActief) = true) and ((TijdGeblokkeerd) = true) and ((ArtsBDatum) > " + ScriptaMySql.MaakMySqlDatum(DateTime.Today) + ")) order by ArtsBDatum;");
            for (int l2 = 0; l2 < dtActueelGeblokkeerd.Rows.Count; l2++)
            {
                TimeSpan TijdVan = (TimeSpan)dtActueelGeblokkeerd.Rows[l2]["ArtsBTijdVan"];
                TimeSpan TijdTot = (TimeSpan)dtActueelGeblokkeerd.Rows[l2]["ArtsBTijdTot"];
                int TijdVanInt = TijdVan.Hours * 60 + TijdVan.Minutes;
                int TijdTotInt = TijdTot.Hours * 60 + TijdTot.Minutes;
                // Matches every row of that doctor and date; with several specialisms the block is
                // cleared in each of them.
                string Filter2 = "ArtsNummer = " + dtActueelGeblokkeerd.Rows[l2]["ArtsNummer"] + " and Datum = '" + Convert.ToDateTime(dtActueelGeblokkeerd.Rows[l2]["ArtsBDatum"]).ToShortDateString() + "'";
                DataRow[] FilterDt2 = dtMinutenHoofd.Select(Filter2);
                for (int Telling = 0; Telling < FilterDt2.Length; Telling++)
                {
                    for (int TellingMin = TijdVanInt; TellingMin < TijdTotInt; TellingMin++)
                    {
                        int Regel = Convert.ToInt32(FilterDt2[Telling]["RegelNummer"]);
                        dtMinutenHoofd.Rows[Regel]["M" + TellingMin.ToString()] = false;
                    }
                }
            }
            //Afspraken eruit filteren
            string tabel = "BS" + ScriptaUtil.Program.VestigingString + "Afspraken";
            // Appointments from today on with a doctor and not cancelled; each clears its minutes
            // in all of that doctor's rows for that date.
            DataTable dtAlleArtsAfspraken = DataTabellen.dtAlgemeen("Select * from " + tabel + " where AfsprDatum >= " + ScriptaUtil.ScriptaMySql.MaakMySqlDatum(DateTime.Today, true) + " and ArtsNummer > 0 and AfsprGeannuleerd = 0;");
            for (int i = 0; i < dtAlleArtsAfspraken.Rows.Count; i++)
            {
                string Filter = "ArtsNummer = " + dtAlleArtsAfspraken.Rows[i]["ArtsNummer"] + " and Datum = '" + Convert.ToDateTime(dtAlleArtsAfspraken.Rows[i]["AfsprDatum"]).ToString() + "'";
                DataRow[] FilterDt = dtMinutenHoofd.Select(Filter);
                TimeSpan TijdVan = (TimeSpan)dtAlleArtsAfspraken.Rows[i]["AfsprTijd"];
                int TijdVanInt = TijdVan.Hours * 60 + TijdVan.Minutes;
                // End is exclusive: 14:00 with AfsprDuur 15 clears M840 through M854.
                int TijdTotInt = TijdVanInt + Convert.ToInt32(dtAlleArtsAfspraken.Rows[i]["AfsprDuur"]);
                for (int Telling = 0; Telling < FilterDt.Length; Telling++)
                {
                    for (int TellingMin = TijdVanInt; TellingMin < TijdTotInt; TellingMin++)
                    {
                        int Regel = Convert.ToInt32(FilterDt[Telling]["RegelNummer"]);
                        string kolom = "M" + TellingMin.ToString();
                        dtMinutenHoofd.Rows[Regel][kolom] = false;
                    }
                }
            }
            // Appointments with ArtsNummer 0 are matched on specialism and date instead, so they
            // occupy those minutes in every doctor's row with that specialism code.
            DataTable dtArtsOpCode = DataTabellen.dtAlgemeen("Select * from " + tabel + " where AfsprDatum >= " + ScriptaUtil.ScriptaMySql.MaakMySqlDatum(DateTime.Today, true) + " and ArtsNummer = 0 and AfsprGeannuleerd = false;");
            for (int i = 0; i < dtArtsOpCode.Rows.Count; i++)
            {
                DataRow[] dr = dtMinutenHoofd.Select("SpecialismeCode = '" + dtArtsOpCode.Rows[i]["AfsprSpecialisme"] + "' and Datum = '" + Convert.ToDateTime(dtArtsOpCode.Rows[i]["AfsprDatum"]).ToString() + "'");
                TimeSpan TijdVan = (TimeSpan)dtArtsOpCode.Rows[i]["AfsprTijd"];
                int TijdVanInt = TijdVan.Hours * 60 + TijdVan.Minutes;
                int TijdTotInt = TijdVanInt + Convert.ToInt32(dtArtsOpCode.Rows[i]["AfsprDuur"]);
                for (int Telling = 0; Telling < dr.Length; Telling++)
                {
                    for (int TellingMin = TijdVanInt; TellingMin < TijdTotInt; TellingMin++)
                    {
                        dtMinutenHoofd.Rows[Convert.ToInt32(dr[Telling]["RegelNummer"])]["M" + TellingMin.ToString()] = false;
                    }
                }
            }

            //Nu moeten alle gegevens in een tabel worden geplaatst
            DataTable dtMinutenPerOper = new DataTable();
            dtMinutenPerOper.Columns.Add("Datum", typeof(DateTime));
            dtMinutenPerOper.Columns.Add("SpecialismeCode", typeof(string));
            dtMinutenPerOper.Columns.Add("Locatie", typeof(int));
            dtMinutenPerOper.Columns.Add("RegelNummer", typeof(int));
            for (int i = 0; i < 1440; i++)
            {
                DataColumn col = new DataColumn();
                col.ColumnName = "M" + i.ToString();
                col.DataType = typeof(bool);
                col.DefaultValue = false;
                dtMinutenPerOper.Columns.Add(col);
            }

            Hoofdregel = 0;
            for (int i = 0; i < dtMinutenHoofd.Rows.Count; i++)
            {
                // Codes are left-padded with zeros to four characters, so "12" becomes "0012", the
                // same form stored in new rows below.
                string Filter = "Locatie = " + Convert.ToInt32(dtMinutenHoofd.Rows[i]["Locatie"]) + " and SpecialismeCode = '" + dtMinutenHoofd.Rows[i]["SpecialismeCode"].ToString().PadLeft(4, '0') + "' and Datum = '" + Convert.ToDateTime(dtMinutenHoofd.Rows[i]["Datum"]).ToString() + "'";
                DataRow[] dr = dtMinutenPerOper.Select(Filter);
                // The first row for a key is copied. Later rows only add free minutes, so a minute
                // is free for the group if any contributing doctor row has it free.
                if (dr.Length == 0)
                {
                    DataRow nieuw = dtMinutenPerOper.NewRow();
                    nieuw["Datum"] = Convert.ToDateTime(dtMinutenHoofd.Rows[i]["Datum"]);
                    nieuw["Locatie"] = Convert.ToInt32(dtMinutenHoofd.Rows[i]["Locatie"]);
                    nieuw["SpecialismeCode"] = dtMinutenHoofd.Rows[i]["SpecialismeCode"].ToString().PadLeft(4, '0');
                    nieuw["RegelNummer"] = Hoofdregel;
                    Hoofdregel++;
                    for (int Minuut = 0; Minuut < 1440; Minuut++) nieuw["M" + Minuut.ToString()] = Convert.ToBoolean(dtMinutenHoofd.Rows[i]["M" + Minuut.ToString()]);
                    dtMinutenPerOper.Rows.Add(nieuw);
                }
                else // Als die er wel is. Roep alleen de true aan
                {
                    int RegelNummer = Convert.ToInt32(dr[0]["RegelNummer"]);
                    for (int Minuut = 0; Minuut < 1440; Minuut++)
                    {
                        if (Convert.ToBoolean(dtMinutenHoofd.Rows[i]["M" + Minuut.ToString()]) == true) dtMinutenPerOper.Rows[RegelNummer]["M" + Minuut.ToString()] = true;
                    }
                }
            }
            //Nu kunnen we gaan schrijven, dus naar een BSccAfspraakBeschikbaar Long tabel.
            //Dat is duidelijker voor bvb de websessie

            for (int i = 0; i < dtMinutenPerOper.Rows.Count; i++)
            {
                // DagVanAf holds the first minute of the open free run; 0 means no run is open.
                int DagVanAf = 0;
                for (int Minuut = 0; Minuut < 1440; Minuut++)
                {
                    if (Convert.ToBoolean(dtMinutenPerOper.Rows[i]["M" + Minuut.ToString()]) == true)
                    {
                        if (DagVanAf == 0) DagVanAf = Minuut;
                    }
                    else if (DagVanAf != 0)
                    {
                        // Slot length in minutes for the specialism, 10 when DuurInitieleAfspraak
                        // is null. It is queried each time a run closes and needs a matching
                        // Specialismen row, otherwise Rows[0] throws.
                        int InitieleDuurAfspraak = Convert.ToInt32(DataTabellen.dtAlgemeen("Select *, if(isnull(DuurInitieleAfspraak), 10, DuurInitieleAfspraak) as Initieel from BS" + ScriptaUtil.Program.VestigingString + "Specialismen as Specialismen  where SpecialismeCode = '" + dtMinutenPerOper.Rows[i]["SpecialismeCode"].ToString().PadLeft(4, '0') + "'").Rows[0]["Initieel"]);
                        // Counts whole slots aligned to multiples of the slot length. Free 540–599
                        // (Minuut 600) with length 15: floor(600/15)=40, ceil(540/15)=36,
                        // difference 4, so it is written. Free 545–556 with length 10: 55 − 55 =
                        // 0, so it is skipped.
                        int DagTotTot = Convert.ToInt32(Math.Floor((decimal)(Minuut) / (decimal)InitieleDuurAfspraak));
                        int DagVanaf = Convert.ToInt32(Math.Ceiling((decimal)DagVanAf / (decimal)InitieleDuurAfspraak));
                        if (DagTotTot - DagVanaf > 0)
                        {
                            string[] Velden;
                            string[] Waardes;
                            // Key for the new AfspraakBeschikbaar row, from system entry 104.
                            int Volgnummer = await DataTabellen.HaalSysteemTabelInt(vestiging, 104);
                            Velden = new string[] { "SpecialismeNummer", "AfspraakBDatum", "AfspraakBTijdVan", "AfspraakBTijdTot", "AfspraakBLocatie" };
                            // Start is the first free minute and end the last free minute (Minuut
                            // − 1), formatted by TimeSpan: 540..599 gives "09:00:00" and
                            // "09:59:00".
                            Waardes = new string[] { dtMinutenPerOper.Rows[i]["SpecialismeCode"].ToString().PadLeft(4, '0'), ScriptaUtil.ScriptaMySql.MaakMySqlDatum(Convert.ToDateTime(dtMinutenPerOper.Rows[i]["Datum"])), new TimeSpan(0, DagVanAf, 0).ToString(), new TimeSpan(0, Minuut - 1, 0).ToString(), dtMinutenPerOper.Rows[i]["Locatie"].ToString() };
                            await Formulieren.BewaarGegevens("AfspraakBeschikbaar", vestiging, "", Volgnummer, "AfspraakBNummer", Velden, Waardes, false);
                        }
                        // Reset after every closed run, whether or not a slot was written.
                        DagVanAf = 0;
                    }
                }
            }

            DataTable AfspraakBeschikbaar = DataTabellen.dtAfspraakBeschikbaar(vestiging, true);
            for (int i = 0; i < AfspraakBeschikbaar.Rows.Count; i++)
            {
                // A Dagen row is created for a date and specialism only when none exists, with
                // Status "0" and a key from system entry 110.
                if (DataTabellen.dtAlgemeen("Select * from BS" + ScriptaUtil.Program.VestigingString + "Dagen where Datum = " + ScriptaUtil.ScriptaMySql.MaakMySqlDatum(Convert.ToDateTime(AfspraakBeschikbaar.Rows[i]["AfspraakBDatum"])) + " and SpecialismeCode = " + AfspraakBeschikbaar.Rows[i]["SpecialismeNummer"].ToString() + ";").Rows.Count == 0)
                {
                    DateTime Datum = (DateTime)AfspraakBeschikbaar.Rows[i]["AfspraakBDatum"];
                    string[] TabelVelden = new string[] { "SpecialismeCode", "Datum", "Status" };
                    string[] Waardes = new string[] { AfspraakBeschikbaar.Rows[i]["SpecialismeNummer"].ToString(), ScriptaMySql.MaakMySqlDatum(Datum, true), "0" };
                    await ScriptaUtil.Formulieren.BewaarGegevens("BS" + ScriptaUtil.Program.VestigingString + "Dagen", "DagenVolgnummer", await DataTabellen.HaalSysteemTabelInt(vestiging, 110), "", TabelVelden, Waardes, false);
                }
            }
        }

        /// <summary>
        /// Walks a per-minute table with MinuutDag and Beschikbaar columns, like the one built by
        /// minuten. For each closed free run it writes one availability slot per specialism of the
        /// doctor.
        /// </summary>
        private static void WegschrijvenHoofdMinuten(DataTable dtMinutenHoofd, int Vestiging, DateTime VorigeDatum, int SpecialistNummer)
        {
            bool BeginGevonden = false;
            int BeginTijd = 0;
            int EindTijd = 0;
            DataTable dtArts = null;
            // A run still open at the last row is written once with the last code set inside the
            // loop, or with "niks" when no run closed earlier.
            string SpecialismeCode = "niks";
            for (int i = 0; i < dtMinutenHoofd.Rows.Count; i++)
            {
                if (BeginGevonden == false && (bool)dtMinutenHoofd.Rows[i]["Beschikbaar"] == true)
                {
                    BeginTijd = (int)dtMinutenHoofd.Rows[i]["MinuutDag"];
                    BeginGevonden = true;
                }
                else if (BeginGevonden == true && (bool)dtMinutenHoofd.Rows[i]["Beschikbaar"] == true)
                {
                    // EindTijd follows the latest free minute, so a run closes with its last free
                    // minute as the end time.
                    EindTijd = (int)dtMinutenHoofd.Rows[i]["MinuutDag"];
                }
                else if (BeginGevonden == true && (bool)dtMinutenHoofd.Rows[i]["Beschikbaar"] == false)
                {
                    // The doctor's specialisms are fetched again each time a run closes.
                    dtArts = DataTabellen.dtArtsSpecialismen(Vestiging, SpecialistNummer, true);
                    for (int RegelArts = 0; RegelArts < dtArts.Rows.Count; RegelArts++)
                    {
                        SpecialismeCode = dtArts.Rows[RegelArts]["SpecialismeCode"].ToString();
                        SchrijfAfspraakBeschikbaar(VorigeDatum, BeginTijd, EindTijd, Vestiging, SpecialismeCode);
                    }
                    BeginGevonden = false;
                }
            }
            if (BeginGevonden == true)
            {
                SchrijfAfspraakBeschikbaar(VorigeDatum, BeginTijd, EindTijd, Vestiging, SpecialismeCode);
            }
        }

        /// <summary>
        /// async void: callers continue immediately, so several calls from one scan can run their
        /// system-table read and save at the same time.
        /// </summary>
        private static async void SchrijfAfspraakBeschikbaar(DateTime Datum, int MinutenVanaf, int MinutenBeschikbaar, int Vestiging, string SpecialismeCode)
        {
            int Volgnummer = await DataTabellen.HaalSysteemTabelInt(Vestiging, 104);
            string[] Velden = new string[] { "SpecialismeNummer", "AfspraakBDatum", "AfspraakBLocatie", "AfspraakBTijdVan", "AfspraakBTijdTot" };
            // Times are built without zero padding: 545 minutes gives "9:5:00". The specialism
            // code is wrapped in double quotes and the location is fixed at 0.
            string[] Waardes = new string[] { "\"" + SpecialismeCode + "\"", ScriptaMySql.MaakMySqlDatum(Datum, true), "0", (MinutenVanaf / 60).ToString() + ":" + (MinutenVanaf % 60).ToString() + ":00", (MinutenBeschikbaar / 60).ToString() + ":" + (MinutenBeschikbaar % 60).ToString() + ":00" };
            await ScriptaUtil.Formulieren.BewaarGegevens("BS" + ScriptaUtil.Program.VestigingString + "AfspraakBeschikbaar", "AfspraakBNummer", Volgnummer, "", Velden, Waardes, false);
        }

        /// <summary>
        /// Builds a 1440-row minute table for one doctor and date. It marks the range
        /// TijdVan..TijdTot free once per availability row, then clears minutes taken by the
        /// doctor's appointments and by appointments without a doctor.
        /// </summary>
        private static async Task<DataTable> minuten(int Vestiging, int ArtsNummer, DateTime Datum, TimeSpan TijdVan, TimeSpan TijdTot)
        {
            //Aufbau collectie minuten
            DataTable dtMinuten = new DataTable(); //Building collection minutes
            // Volgnummer equals the row index for the initial 1440 rows, so a Select result can be
            // written back through Rows[Volgnummer].
            dtMinuten.Columns.Add("Minuut", typeof(TimeSpan));
            dtMinuten.Columns.Add("MinuutDag", typeof(int));
            dtMinuten.Columns.Add("Beschikbaar", typeof(bool));
            dtMinuten.Columns.Add("Volgnummer", typeof(int));
            for (int i = 0; i < 1440; i++)
            {
                DataRow dr = dtMinuten.NewRow();
                dr["Minuut"] = new TimeSpan(i / 60, i % 60, 0);
                dr["MinuutDag"] = i;
                dr["Beschikbaar"] = false;
                dr["Volgnummer"] = i;
                dtMinuten.Rows.Add(dr);
            }
            //Afspraken voor betreffende arts  //Appointments for the relevant doctor
            DataTable dtAfspraken = await DataTabellen.dtAlgemeenAsync("select AfsprBevestigd, AfspraakNummer, PatientNummer, ArtsNummer, ArtsVoorkeur, AfsprDatum, AfsprTijd, AfsprOpmerking, AfsprGeannuleerd, " +
                " AfsprNieuw, AfsprNoShow, AfsprDuur, AfsprWachtkamer, AfsprLocatie, AfsprFacility " +
                " from BS" + Program.VestigingString + "Afspraken as Afspraken where (((Afspraken.AfsprDatum) = " + ScriptaUtil.ScriptaMySql.MaakMySqlDatum(Datum, true) + ") and ((Afspraken.ArtsNummer) = " + ArtsNummer.ToString() + ")) order by AfsprTijd;");
            //Bepaal tijden die beschikbaar zijn om op te boeken.//Determine times that are available to book.
            DataTable dtArtsBeschikbaarheid = DataTabellen.dtArtsBeschikbaar(Vestiging, Datum, Datum, true, ArtsNummer, 1);
            // Volgnummer for any appended row; appended rows start at 0 again and share numbers
            // with the initial rows.
            int RegelBeschikbaar = 0;
            dtAfspraken = DataTabellen.dtAfspraken(Vestiging, ArtsNummer, Datum);
            // The availability rows only drive the loop count: each iteration marks the parameter
            // range TijdVan..TijdTot, and with no rows nothing is marked free.
            for (int i = 0; i < dtArtsBeschikbaarheid.Rows.Count; i++)
            {
                TimeSpan TijdTellen = TijdVan; //Time to count
                int Teller = TijdVan.Minutes + TijdVan.Hours * 60;
                TimeSpan tsStep = new TimeSpan(0, 1, 0);
                // Inclusive end: 08:00–08:02 marks MinuutDag 480, 481 and 482.
                while (TijdTellen <= TijdTot)
                {
                    DataRow[] dr = dtMinuten.Select("MinuutDag = " + Teller.ToString());
                    if (dr.Length != 0)
                    {
                        dtMinuten.Rows[(int)dr[0]["Volgnummer"]]["Beschikbaar"] = true;
                    }
                    else
                    {
                        DataRow nieuw = dtMinuten.NewRow();
                        nieuw["Volgnummer"] = RegelBeschikbaar;
                        nieuw["Minuut"] = TijdTellen;
                        nieuw["MinuutDag"] = TijdTellen.Minutes + TijdTellen.Hours * 60;
                        nieuw["Beschikbaar"] = true;
                        dtMinuten.Rows.Add(nieuw); RegelBeschikbaar++;
                    }
                    TijdTellen = TijdTellen.Add(tsStep);
                    Teller = TijdTellen.Minutes + TijdTellen.Hours * 60;
                }
            }
            //Schoon de afspraken op
            for (int i = 0; i < dtAfspraken.Rows.Count; i++)
            {
                TimeSpan TijdAfspraak = (TimeSpan)dtAfspraken.Rows[i]["AfsprTijd"];
                TimeSpan Duur = new TimeSpan(0, (int)Convert.ToInt16(dtAfspraken.Rows[i]["AfsprDuur"]), 0);
                TimeSpan TijdAfspraakTot = TijdAfspraak.Add(Duur);
                // End exclusive: 10:00 with AfsprDuur 30 selects MinuutDag 600 through 629.
                DataRow[] dr = dtMinuten.Select("MinuutDag >= " + (TijdAfspraak.Minutes + TijdAfspraak.Hours * 60).ToString() + " and MinuutDag < " + (TijdAfspraakTot.Minutes + TijdAfspraakTot.Hours * 60).ToString());
                for (int ix = 0; ix < dr.Length; ix++)
                {
                    dtMinuten.Rows[(int)dr[ix]["Volgnummer"]]["Beschikbaar"] = false;
                }
            }
            // Doctor number 0 fetches the appointments for the date that have no doctor; they also
            // make those minutes unavailable.
            dtAfspraken = DataTabellen.dtAfspraken(Vestiging, 0, Datum);
            for (int i = 0; i < dtAfspraken.Rows.Count; i++)
            {
                TimeSpan TijdAfspraak = (TimeSpan)dtAfspraken.Rows[i]["AfsprTijd"];
                TimeSpan Duur = new TimeSpan(0, (int)Convert.ToInt16(dtAfspraken.Rows[i]["AfsprDuur"]), 0);
                TimeSpan TijdAfspraakTot = TijdAfspraak.Add(Duur);
                DataRow[] dr = dtMinuten.Select("MinuutDag >= " + (TijdAfspraak.Minutes + TijdAfspraak.Hours * 60).ToString() + " and MinuutDag < " + (TijdAfspraakTot.Minutes + TijdAfspraakTot.Hours * 60).ToString());
                for (int ix = 0; ix < dr.Length; ix++)
                {
                    dtMinuten.Rows[(int)dr[ix]["Volgnummer"]]["Beschikbaar"] = false;
                }
            }
            return (dtMinuten);
        }
    }
}
