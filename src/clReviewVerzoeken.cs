/*
 * Selects patients for review-request emails and sends them. The patient record keeps separate
 * last-sent dates for Gmail versus other addresses and for insured versus uninsured care.
 * VerstuurReviewVerzoekGmail stamps the patient, emails the branch's configured template and logs
 * the request through BewaarReviewVerzoek. BepaalReviewVerzoekPatientVersturen decides for one
 * patient, while ReviewVerzoekenVerzekerdeZorgGmail fills the shared static pubdtAllPatients with
 * a day's candidates, each with a send flag and a remark.
 */
using System;
using System.Threading.Tasks;
using System.Data;
using ZendatixUtil;
using BeterSysDataLayer;
using BeterSysDataLayer.Patient;
using BeterSysDataLayer.ReviewVerzoeken;

namespace BeterSysUtil
{
    public  static class clReviewVerzoeken
    {

        /// <summary>
        /// Takes the template number from the first branch row, using the uninsured column when
        /// VerzekerdeZorg is false, and sets the matching Gmail date to today;
        /// pubReviewVerzoekVZGmail is set to false in both cases. The patient is saved before the
        /// email is sent, and the request is logged afterwards.
        /// </summary>
        public static async Task<bool> VerstuurReviewVerzoekGmail(int PatientNummer, string ReviewVerzoekBron, bool VerzekerdeZorg = true)
        {

            Patient PatientRecord = await Patient.PatientDossier(PatientNummer);
            int DefaultMailtje = Convert.ToInt32(Program.dtVestiging.Rows[0]["ReviewVerzekerdeZorgGMail"]);
            if (VerzekerdeZorg == false)
            {
                DefaultMailtje = Convert.ToInt32(Program.dtVestiging.Rows[0]["ReviewNietVerzekerdeZorgGMail"]);
                PatientRecord.pubPatientReviewVerzoekNVZGmail = System.DateTime.Today;
            } else
            {
                PatientRecord.pubPatientReviewVerzoekVZGmail = System.DateTime.Today;
            }
            PatientRecord.pubReviewVerzoekVZGmail = false;
            await PatientRecord.SaveData();

            await EMailObject.VerstuurEmailAanPatient(PatientNummer, DefaultMailtje);
            await BewaarReviewVerzoek(PatientNummer, ReviewVerzoekBron, DefaultMailtje);
            return true;
        }

        /// <summary>
        /// Logs one ReviewVerzoeken row; Verzonden defaults to true.
        /// </summary>
        public  static async Task BewaarReviewVerzoek(int PatientNummer, string ReviewVerzoekBron, int DefaultMailtje, bool Verzonden = true)
        {
            ReviewVerzoeken ReviewVerzoek = new ReviewVerzoeken();
            ReviewVerzoek.pubReviewVerzoekPatientNummer = PatientNummer;
            ReviewVerzoek.pubReviewVerzoekBron = ReviewVerzoekBron;
            ReviewVerzoek.pubReviewVerzoekEmailNummer = DefaultMailtje;
            ReviewVerzoek.pubReviewVerzoekVerzonden = Verzonden;
            await ReviewVerzoek.SaveData();
        }

        /// <summary>
        /// Bepaalt of het mailtje al verzonden moet worden
        /// </summary>
        /// <param name="PatientNummer"></param>
        /// <param name="GoogleEmailAdres"></param>
        /// <param name="LaatsteJaar"></param>
        /// <param name="VerzekerdeZorg"></param>
        /// <returns></returns>
        public static async Task<bool> BepaalReviewVerzoekPatientVersturen(int PatientNummer, bool GoogleEmailAdres, int LaatsteJaar = -1, bool VerzekerdeZorg = true)
        {
            // GoogleEmailAdres names the group being processed, so the result starts true only
            // when the patient's address is in that group. LaatsteJaar is added as days: with 365
            // and a last send 100 days ago, that date plus 365 is still ahead of today, so the
            // result is false. The default -1 skips this check.
            bool SchrijfMail = false;
            Patient PatientRecord = await Patient.PatientDossier(PatientNummer);
            DateTime BepaalDatum;
            if (PatientRecord.pubPatientEmail.IndexOf("gmail") > 1)
            {
                SchrijfMail = GoogleEmailAdres;
                if (VerzekerdeZorg == true)
                {
                    BepaalDatum = PatientRecord.pubPatientReviewVerzoekVZGmail;
                }
                else
                {
                    BepaalDatum = PatientRecord.pubPatientReviewVerzoekNVZGmail;
                }
            }
            else
            {
                SchrijfMail = !GoogleEmailAdres;
                if (VerzekerdeZorg == true)
                {
                    BepaalDatum = PatientRecord.pubPatientReviewVerzoekVZNotGmail;
                }
                else
                {
                    BepaalDatum = PatientRecord.pubPatientReviewVerzoekNVZNotGmail;
                }
            }
            if (LaatsteJaar > -1)
            {
                if (BepaalDatum.AddDays(LaatsteJaar) > System.DateTime.Today)
                {
                    SchrijfMail = false;
                }
            }
            return SchrijfMail;
        }


        /// <summary>
        /// Query text and rows of the last ReviewVerzoekenVerzekerdeZorgGmail call, replaced on
        /// each call.
        /// </summary>
        public static string pubsqlAllPatients = "";
        public static DataTable pubdtAllPatients = new DataTable();




        /// <summary>
        /// Selects insured-care Gmail patients treated on Datum, left-joined to requests logged in
        /// the year before Datum, and every row starts with Versturen true. A recent request
        /// switches a row off. Otherwise a patient with no earlier non-cancelled appointment is
        /// sent to only if no later one exists either. It returns true when it completes, and
        /// callers read pubdtAllPatients.
        /// </summary>
        public static bool ReviewVerzoekenVerzekerdeZorgGmail(DateTime Datum)
        {
            string DatumTekst = ZendatixMySql.MaakMySqlDatum(Datum);

            pubsqlAllPatients = "Select distinct Patient.PatientNummer, PatientEmail, ReviewVerzoekPatientNummer, true as Versturen, 'Versturen' as Opmerking from BS" + Program.VestigingString + "Patient as Patient " +
    " inner join BS" + Program.VestigingString + "Behandelingen as Behandelingen on Patient.PatientNummer = Behandelingen.PatientNummer " +
    " left outer join (Select distinct ReviewVerzoekPatientNummer from BS" + Program.VestigingString + "ReviewVerzoeken where ReviewVerzoekLogDatum > " + ZendatixMySql.MaakMySqlDatum(Datum.AddYears(-1)) + ") as ReviewVerzoeken " +
    " on Patient.PatientNummer = ReviewVerzoeken.ReviewVerzoekPatientNummer " +
    " where PatientEmail like '%gmail%' and VerzekerdeZorg = true and BehandelingDatum =  " + DatumTekst;
            pubdtAllPatients = ZendatixMySql.dtAlgemeen(pubsqlAllPatients,"","",true);
            for (int i = 0; i < pubdtAllPatients.Rows.Count; i++)
            {
                // An unmatched left join yields DBNull, whose ToString is empty, so a non-empty
                // value means a request within the last year.
                if ((pubdtAllPatients.Rows[i]["ReviewVerzoekPatientNummer"].ToString() != ""))
                {
                    pubdtAllPatients.Rows[i]["Versturen"] = false;
                    pubdtAllPatients.Rows[i]["Opmerking"] = "Vorige reviewverzoek minder dan jaar geleden";
                } else
                {
                    string PatNr = pubdtAllPatients.Rows[i]["PatientNummer"].ToString();
                    // Both checks compare strictly with Datum, so appointments on Datum itself
                    // count as neither earlier nor later.
                    if (DataTabellen.dtAlgemeen("Select * from BS" + Program.VestigingString + "Afspraken where PatientNummer = " + PatNr + " and AfsprDatum < " + DatumTekst + " and AfsprGeannuleerd = false").Rows.Count == 0)
                    {
                        if (DataTabellen.dtAlgemeen("Select * from BS" + Program.VestigingString + "Afspraken where PatientNummer = " + PatNr + " and AfsprDatum > " + DatumTekst + " and AfsprGeannuleerd = false").Rows.Count == 0)
                        {
                            pubdtAllPatients.Rows[i]["Opmerking"] = "Eerste afspraak, maar geen vervolgafspraak";
                        } else
                        {
                            pubdtAllPatients.Rows[i]["Versturen"] = false;
                            pubdtAllPatients.Rows[i]["Opmerking"] = "Eerste afspraak, wachten op vervolgafspraak";
                        }
                    }
                }
            }
            return true;
        }




    }
}
