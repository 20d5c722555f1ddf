/*
 * Sends questionnaires to patients by email, with every table chosen per branch through the "BS" +
 * VestigingString prefix. SaveQuestionListSent reserves a sent number and records the list with
 * its active questions. VerstuurEnquete takes such a number and picks the invitation, reminder or
 * follow-up template id from the list's row. It then vets the patient with
 * ControleerPatientEnquete, finds the template through ZoekEmail and sends it through
 * VersturenEnquete. ControleerPatientEnquete reports a refusal through the shared static
 * ControleerPatientEnqueteAfkeurReden, which callers read right after a false result. Other
 * helpers store patient defaults, log questionnaires that were not sent, and block a patient from
 * further questionnaires.
 */
using System.Data;
using System.Threading.Tasks;

namespace BeterSysUtil.Enquetes2016
{
    public static class clEnquetes
    {
        /// <summary>
        /// Template cache that ZoekEmail fills; it starts as an empty DataTable that belongs to no
        /// DataSet.
        /// </summary>
        private static DataTable dtEmailsStandaard = new DataTable();
        /// <summary>
        /// Emptied at the start of every ControleerPatientEnquete call and filled with the reason
        /// just before that method returns false.
        /// </summary>
        public static string ControleerPatientEnqueteAfkeurReden = "";

        public static bool KoppelZorgtrajecten()
        {
            ZendatixUtil.ZendatixMessageBoxNew.Show("Automatisch koppelenn nog te programmeren");
            return false;
        }

        /// <summary>
        /// Copies the patient's birth date and gender into QuestionListPatientData; ON DUPLICATE
        /// KEY UPDATE makes repeated calls refresh the row rather than fail. Rows[0] is read
        /// without a count check, so a missing patient makes this throw.
        /// </summary>
        public static async Task<bool> PatientDefaultValues(int PatientNummer)
        {
            var dtPatient = DataTabellen.dtAlgemeen("Select * from BS" + ZendatixUtil.Program.VestigingString + "Patient where PatientNummer = " +  PatientNummer.ToString());
            string PatientGeboorteDatum = ZendatixUtil.ZendatixMySql.MaakMySqlDatum(System.Convert.ToDateTime(dtPatient.Rows[0]["PatientGeboorteDatum"]));
            await Formulieren.RunSQLAsync("Insert into BS" + ZendatixUtil.Program.VestigingString + "QuestionListPatientData (PatientNummer, PatientGeboorteDatum, PatientGeslacht) " +
                " values (" + PatientNummer.ToString() + ", " + PatientGeboorteDatum + ", '" + dtPatient.Rows[0]["PatientGeslacht"].ToString() + "') on duplicate key update " +
                " PatientGeboorteDatum = " + PatientGeboorteDatum + ", PatientGeslacht = '"  + dtPatient.Rows[0]["PatientGeslacht"].ToString() + "'");
            return true;
        }

        public static bool EnqueteNonResponse(int QuestionListSentNumber, int NonResponseReason)
        {
            ZendatixUtil.ZendatixMessageBoxNew.Show("2017-09-12: Non response werkt niet meer, vraag Zendatix Consultancy als deze functionaliteit nodig is");
            return true;
        }

        public static async Task<bool> PatientGeenEnquetesMeer(int PatientNummer)
        {
            ZendatixUtil.ZendatixMessageBoxNew.Show("Procedure PatientEnquetes op Non Response zetten nog schrijven");
            await Formulieren.RunSQLAsync("Update BS" + ZendatixUtil.Program.VestigingString + "Patient set PatientEnquetes = false where PatientNummer = " + PatientNummer.ToString());
            return true;
        }

        /// <summary>
        /// Resolves the sent record, then its list, and takes the template id from
        /// QuestionListEmailReminder, where an empty value or -1 aborts with false. It sends
        /// through VersturenEnquete for the same sent number without the ControleerPatientEnquete
        /// and VestEmail checks that VerstuurEnquete performs.
        /// </summary>
        public static async Task<bool> VerstuurEnqueteHerinnering(int QuestionListSentNumber,  int QuestionListReminderType,  string QuestionListReminderNote)
        {
            // Bepaal de herinnerings email.
            var dtQuestionListSent = DataTabellen.dtAlgemeen("Select * from BS" + ZendatixUtil.Program.VestigingString + "QuestionListsSent where " + "QuestionListSentNumber =  " + QuestionListSentNumber.ToString());
            var dtQuestionList = DataTabellen.dtAlgemeen("Select * from BS" + ZendatixUtil.Program.VestigingString + "QuestionLists where " + "QuestionListNumber = " + dtQuestionListSent.Rows[0]["QuestionListNumber"].ToString());
            if (dtQuestionList.Rows[0]["QuestionListEmailReminder"].ToString() == "")
            {
                ZendatixUtil.ZendatixMessageBoxNew.Show("Nog geen herinneringsemail gedefinieerd in de stamgegevens van de vragenlijst");
                return false;
            }

            int EmailHerinnering = System.Convert.ToInt32(dtQuestionList.Rows[0]["QuestionListEmailReminder"]);
            if (EmailHerinnering == -1)
            {
                ZendatixUtil.ZendatixMessageBoxNew.Show("Definieer nog welke email als herinnering gestuurd moet worden in de stamgegevens van de vragenlijst");
                return false;
            }
            var drEmailVersturen = ZoekEmail(EmailHerinnering);
            if (drEmailVersturen == null)
            {
                return false;
            }
            await VersturenEnquete(System.Convert.ToInt32(dtQuestionListSent.Rows[0]["PatientNummer"]), QuestionListSentNumber.ToString(), drEmailVersturen);

            int QuestionListReminderNumber =  await DataTabellen.HaalSysteemTabelIntOpNaam("QuestionListReminderNumber");
            string SQL = "Insert into BS" + ZendatixUtil.Program.VestigingString + "QuestionListReminders ( " + "QuestionListReminderNumber," + 
                "QuestionListReminderType," + "QuestionListSentNumber," + "QuestionListReminderComputer," + "QuestionListReminderDate," + 
                "QuestionListReminderNote," + "QuestionListReminderSent," + "QuestionListReminderUser " + ") values (" + 
                QuestionListReminderNumber.ToString() + "," + QuestionListReminderType.ToString() + "," + QuestionListSentNumber.ToString() +
                ",'" + System.Environment.MachineName + "','" + ZendatixUtil.ZendatixMySql.MaakMySqlDatum(System.DateTime.Today, false) +
                "','" + QuestionListReminderNote + "'," + "1,'" + ZendatixUtil.Program.Gebruiker + "')";
            ZendatixUtil.ZendatixMessageBoxNew.Show("Procedure herinnering vragenlijst nog programmeren");
            return false;
        }

        /// <summary>
        /// Chooses the column of the QuestionLists row that VerstuurEnquete reads:
        /// QuestionListEmail, QuestionListEmailReminder or QuestionListEmailFollowUp;
        /// SaveQuestionListSent stores only whether it is EnqueteInitieel.
        /// </summary>
        public enum EnqueteType
        {
            EnqueteInitieel,
            EnqueteHerinnering,
            EnqueteHerhaal
        }

        /// <summary>
        /// Returns QuestionListSentNumber on success and -1 on any refusal, after showing a
        /// message. The template id is resolved before the patient check, so a list without the
        /// needed email is reported even for an ineligible patient. QuestionListNumber goes through
        /// Convert.ToInt32, so a non-numeric string throws before any query runs.
        /// </summary>
        public static async Task<int> VerstuurEnquete(int PatientNummer, string QuestionListNumber,int QuestionListSentNumber, EnqueteType Type = EnqueteType.EnqueteInitieel)
        {
            int Email = -1;
            var dtQuestionList = DataTabellen.dtAlgemeen("Select * from BS" + ZendatixUtil.Program.VestigingString + "QuestionLists where QuestionListNumber = " + System.Convert.ToInt32(QuestionListNumber).ToString());
            switch (Type)
            {
                case EnqueteType.EnqueteInitieel:
                    // An empty column means no template is linked; only this invitation case also
                    // sends a notification mail.
                    if (dtQuestionList.Rows[0]["QuestionListEmail"].ToString() == "")
                    {
                        ZendatixUtil.ZendatixMessageBoxNew.Show("Aan de vragenlijst is nog geen email gekoppeld, bewerking afgebroken");
                        ZendatixUtil.EMail.MailToZendatixSync("Geen uitnodigingsmail aan vragenlijst", "Vestiging " + Program.Vestiging.ToString() + 
                            ", Vragenlijst: " + QuestionListNumber + ", PatientNummer: " + PatientNummer.ToString());
                        return -1;
                    }
                    Email = System.Convert.ToInt32(dtQuestionList.Rows[0]["QuestionListEmail"]);
                    break;
                case EnqueteType.EnqueteHerinnering:
                    if (dtQuestionList.Rows[0]["QuestionListEmailReminder"].ToString() == "")
                    {
                        ZendatixUtil.ZendatixMessageBoxNew.Show("Aan de vragenlijst is nog geen herinnerings email gekoppeld, bewerking afgebroken");
                        return -1;
                    }
                    Email = System.Convert.ToInt32(dtQuestionList.Rows[0]["QuestionListEmailReminder"]);
                    break;
                case EnqueteType.EnqueteHerhaal:
                    if (dtQuestionList.Rows[0]["QuestionListEmailFollowUp"].ToString() == "")
                    {
                        ZendatixUtil.ZendatixMessageBoxNew.Show("Aan de vragenlijst is nog geen herhaal email gekoppeld, bewerking afgebroken");
                        return -1;
                    }
                    Email = System.Convert.ToInt32(dtQuestionList.Rows[0]["QuestionListEmailFollowUp"]);
                    break;
                // Reached only by a value outside the three named ones, such as a cast integer.
                default:
                    return -1;
            }

            if (!await ControleerPatientEnquete( PatientNummer))
            {
                // Shows the reason the check has just stored in the shared static field, so no
                // other check may run between these two steps.
                ZendatixUtil.ZendatixMessageBoxNew.Show(ControleerPatientEnqueteAfkeurReden, "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.None, true, "", "n/a");
                return -1;
            }
            var drEmailVersturen = ZoekEmail(Email);
            if (drEmailVersturen == null)
            {
                return -1;
            }
            // VestEmail becomes the sender in VersturenEnquete; checking it here stops a send with
            // an empty sender address.
            if (Program.dtVestiging.Rows[0]["VestEmail"].ToString() == "")
            {
                ZendatixUtil.ZendatixMessageBoxNew.Show("Email adres voor deze vestiging is nog niet ingevuld, versturen email afgebroken");
                return -1;
            }
            await VersturenEnquete(PatientNummer, QuestionListSentNumber.ToString(), drEmailVersturen, Type);
            return QuestionListSentNumber;
        }

        /// <summary>
        /// Logs a questionnaire that was not sent under a freshly reserved QLSNotSentID, together
        /// with the user, computer and program version. An empty Reason returns false before any
        /// number is reserved. Text values are wrapped in double quotes after backslashes are
        /// doubled and double quotes are turned into single ones, so a note reading say "x" is
        /// stored as say 'x'.
        /// </summary>
        public static async Task<bool> BewaarNietVerzondenEnquete(int PatientNummer,  int QuestionListNumber, string Reason, string LogAantekening = "")
        {
            if (Reason == "")
            {
                ZendatixUtil.ZendatixMessageBoxNew.Show("Geen reden voor niet verzonden gegeven, waarschuw Zendatix Consultancy");
                return false;
            }
            string Ver = ZendatixUtil.Program.VestigingString;
            int QLSNotSentID = await DataTabellen.HaalSysteemTabelIntOpNaamAsync("QLSNotSentID", -2);


            await Formulieren.RunSQLAsync("Insert into BS" + Ver + "QuestionListsNotSent" + 
                "(QLSNotSentID, QLSNotSentPatientNummer, QLSNotSentQuestionListNumber, QLSNotSentLogDatum, QLSNotSentLogGebruiker, " +
                "QLSNotSentLogComputer, QLSNotSentLogAantekening, QLSNotSentReason, QLSNotSentBeterSysVersie ) values ("+
                QLSNotSentID.ToString() + ", " + PatientNummer.ToString() + ", " + QuestionListNumber.ToString() + ", " + 
                ZendatixUtil.ZendatixMySql.MaakMySqlDatumTijd(System.DateTime.Now) + ", '" + ZendatixUtil.Program.Gebruiker + "','" +
                System.Environment.MachineName + "',\"" +  LogAantekening.Replace("\\", "\\\\").Replace("\"","'") + "\", \"" + Reason.Replace("\\", "\\\\").Replace("\"","'") + "\", '" + 
                ZendatixUtil.Computer.VersieNummer() + "')");
            return true;
        }

        /// <summary>
        /// Sends one email from the first template row. The body is HTMLTekst with its fields
        /// filled by clVervangVelden, using the patient number and a link built from the patient
        /// and sent number. IsHTML sets the format, Onderwerp the subject and the branch's
        /// VestEmail the sender. The addressee is the patient number as text, not an email address.
        /// </summary>
        private static async Task VersturenEnquete(int PatientNummer, string QuestionListSentNumber, DataRow[] drEmailVersturen, EnqueteType Type = EnqueteType.EnqueteInitieel)
        {
            
            EMailObject oEMail = new EMailObject(ZendatixUtil.Program.Vestiging, Program.Gebruiker);
            oEMail.pubGeadresseerde = PatientNummer.ToString();
            string VragenLijstLink = clVervangVelden.MaakVragenLijstLink(PatientNummer, QuestionListSentNumber);

            var oVervangEMailVelden = new clVervangVelden();
            oVervangEMailVelden.PatientNummer = PatientNummer;
            oVervangEMailVelden.VragenlijstLink = VragenLijstLink;
            oEMail.pubInhoud = oVervangEMailVelden.VervangVelden(drEmailVersturen[0]["HTMLTekst"].ToString());
            oEMail.VerzendAsHTML = System.Convert.ToBoolean(drEmailVersturen[0]["IsHTML"]);
            oEMail.pubOnderwerp = drEmailVersturen[0]["Onderwerp"].ToString();

            oEMail.m_DirectTransmit = true;
            oEMail.pubAfzender = Program.dtVestiging.Rows[0]["VestEmail"].ToString();
            await oEMail.VerstuurSync();
        }

        /// <summary>
        /// Returns every active template whose OnderwerpNummer equals Email, of which callers use
        /// only [0]. When there is no match it shows a message and returns null; GetUpperBound(0)
        /// is -1 exactly for an empty array. Only rows with Actief = true are loaded, so an
        /// inactive template counts as not found.
        /// </summary>
        private static DataRow[] ZoekEmail(int Email)
        {
           // The cache is reloaded whenever the table belongs to no DataSet; the initial empty
           // table has none, so the first call always queries. Whether later calls reuse the
           // loaded table depends on dtAlgemeen returning a table that belongs to a DataSet.
           if (dtEmailsStandaard.DataSet == null)
            {
                dtEmailsStandaard = DataTabellen.dtAlgemeen("Select * from BS" + ZendatixUtil.Program.VestigingString + "EMailOnderwerpen where Actief = true");
            }
            var drEmailVersturen = dtEmailsStandaard.Select("OnderwerpNummer = " + Email.ToString());
            if (drEmailVersturen.GetUpperBound(0) == -1)
            {
                ZendatixUtil.ZendatixMessageBoxNew.Show("Ëmail niet gevonden, waarschuw Zendatix Consultancy");
                return null;
            }
            return drEmailVersturen;
        }

        /// <summary>
        /// When pubMonoApplicatie is true, this returns true without loading the dossier. Otherwise
        /// it checks the questionnaire flag, then for an empty email, then the async email
        /// validation, and stops at the first failure.
        /// </summary>
        public static async Task<bool> ControleerPatientEnquete(int PatientNummer)
        {
            // Cleared first so that a reason left by an earlier call never survives a passing
            // check.
            ControleerPatientEnqueteAfkeurReden = "";
            BeterSysDataLayer.Patient.Patient PatientDossier;
            if (ZendatixUtil.Program.pubMonoApplicatie == false)
            {
                PatientDossier = await BeterSysDataLayer.Patient.Patient.PatientDossier(PatientNummer);
            }
            else
            {
                return true;
            }

            if (PatientDossier.pubPatientEnquetes == false)
            {
                ControleerPatientEnqueteAfkeurReden = "Patient is geblokkeerd voor enquetes";
                return false;
            }

            if (PatientDossier.pubPatientEmail == "")
            {
                ControleerPatientEnqueteAfkeurReden = "Patient heeft geen email adres";
                return false;
            }

            if (!await ZendatixUtil.EMail.validerenEmail(PatientDossier.pubPatientEmail))
            {
                ControleerPatientEnqueteAfkeurReden = "Emailadres " + PatientDossier.pubPatientEmail + " is afgekeurd";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reserves a QuestionListSentNumber, writes one QuestionListsSent row and one
        /// QuestionListsSentAnswers row per active question, and returns the sent number or -1. The
        /// header row stores the question count in both QuestionListNumberQuestions and
        /// QuestionListNumberAnswered.
        /// </summary>
        public static async Task<int> SaveQuestionListSent(int PatientNummer, int QuestionListNumber, int SelectionNumber = 0, int Zorgtraject = 0, EnqueteType typeEnquete =  EnqueteType.EnqueteInitieel)
        {
            int QuestionListSentNumber = await DataTabellen.HaalSysteemTabelIntOpNaam("QuestionListSentNumber");
            // -1 means no number could be reserved, and nothing is written.
            if (QuestionListSentNumber == -1)
            {
                ZendatixUtil.ZendatixMessageBoxNew.Show("Geen uniek nummer voor de vragenlijst op kunnen halen, vragenlijst is niet verzonden");
                return -1;
            }

            // selecteer de vragen
            string strQuestions = "Select * from BS" + ZendatixUtil.Program.VestigingString + "Questions where QuestionListNumber = " + QuestionListNumber.ToString() + " and QuestionActive = true";
            DataTable dtQuestions = DataTabellen.dtAlgemeen(strQuestions);
            // With no active questions, a call with SelectionNumber 0 returns -1 with a message,
            // while a call with a selection number throws SyntaxErrorException. In both cases
            // nothing is written and the reserved number goes unused.
            if (dtQuestions.Rows.Count == 0 && SelectionNumber == 0)
            {
                ZendatixUtil.ZendatixMessageBoxNew.Show("Aantal vragen is nul, bewerking afgebroken");
                return -1;
            }

            if (dtQuestions.Rows.Count == 0)
            {
                throw new System.Data.SyntaxErrorException();
            }

            bool Initial = true;
            // Initial.ToString() yields True or False, which goes into the SQL as MySQL's boolean
            // keywords.
            if (typeEnquete != EnqueteType.EnqueteInitieel) Initial = false;
            // Vragenlijst voor patient vastleggen
            string sqlInsertQuestionList = "Insert into BS" + ZendatixUtil.Program.VestigingString + "QuestionListsSent " + "(QuestionListSentNumber, PatientNummer, QuestionListNumber, QuestionListSentInitial,QuestionPatientSelectionNumber, QuestionListSentDate, QuestionListSentComputer, QuestionListSentUser, QuestionListNumberQuestions, " + " QuestionListNumberAnswered, QuestionListZorgtraject ) values (" + QuestionListSentNumber.ToString() + ", " + PatientNummer.ToString() + ", " + QuestionListNumber.ToString() + ", " + Initial.ToString() + ", " + SelectionNumber.ToString() + ", now(), '" + System.Environment.MachineName + "', '" + ZendatixUtil.Program.Gebruiker + "', " + dtQuestions.Rows.Count.ToString() + ", " + dtQuestions.Rows.Count.ToString() + ", " + Zorgtraject.ToString() + ")";

            await Formulieren.RunSQLAsync(sqlInsertQuestionList);

            // vragen en patient vragenkoppelen
            string sqlInsertQuestions = "Insert into BS" + ZendatixUtil.Program.VestigingString + "QuestionListsSentAnswers " + "(QuestionListSentAnswerNumber, QuestionListSentNumber, QuestionNumber, QuestionListSentOrder ) values ";
            // Each row reserves its own answer number through one awaited call per question, and
            // all rows go out in a single multi-row INSERT. For example, three questions give
            // (a1,s,q1,o1), (a2,s,q2,o2), (a3,s,q3,o3), with a comma added only before the second
            // and later rows.
            for (int i = 0; i <= dtQuestions.Rows.Count - 1; i++)
            {
                int QuestionListSentAnswerNumber = await DataTabellen.HaalSysteemTabelIntOpNaam("QuestionListSentAnswerNumber");
                if (i > 0)
                {
                    sqlInsertQuestions = sqlInsertQuestions + ", ";
                }

                sqlInsertQuestions = sqlInsertQuestions + "(" + QuestionListSentAnswerNumber.ToString() + ", " + QuestionListSentNumber.ToString() + ", " + dtQuestions.Rows[i]["QuestionNumber"].ToString() + ", " + dtQuestions.Rows[i]["QuestionOrder"].ToString() + ")";

            }

            await Formulieren.RunSQLAsync(sqlInsertQuestions);

            return QuestionListSentNumber;
        }
    }
}
