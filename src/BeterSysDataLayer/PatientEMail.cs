/*
 * Logs one sent e-mail for a patient. It first gets a new number from the system table, then reads
 * the patient's current e-mail address, then inserts a single row that also records the user, the
 * time and the machine name.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BeterSysDataLayer.PatientEmail
{
    /// <summary>
    /// Een aan een patiënt verstuurde e-mail (BS{vv}PatientEMail).
    /// </summary>
    public class PatientEMail
    {
        public int pubPatientNummer;
        public string pubEMailOnderwerp = "";
        public string pubEMailInhoud = "";

        /// <summary>
        /// Bewaart de mail met een nieuw EMailNummer uit systeemteller 503, met het e-mailadres
        /// van de patiënt, de gebruiker en deze computer.
        /// </summary>
        public async Task<bool> SaveData()
        {
            // A negative number ends the save before any query runs, so a row is never written
            // without a valid EMailNummer.
            int EMailNummer = await BeterSysUtil.DataTabellen.HaalSysteemTabelInt(BeterSysUtil.Program.Vestiging, 503);
            if (EMailNummer < 0) return false;
            // The address is read from the patient row when the mail is logged and copied into the
            // new row.
            DataTable dtPatient = await DataLaagSql.dtAlgemeenAsync("Select PatientEmail from " + DataLaagSql.Tabel("Patient") + " where PatientNummer = @nr",
                DataLaagSql.Par("@nr", pubPatientNummer));
            // When no patient row exists the address stays empty and the mail is still stored.
            string adres = dtPatient.Rows.Count > 0 ? dtPatient.Rows[0]["PatientEmail"].ToString() : "";
            // Datum gets today's date with its time at midnight. DatumTijd gets the full current
            // time.
            int n = await DataLaagSql.RunSQLAsync("Insert into " + DataLaagSql.Tabel("PatientEMail") +
                " (EMailNummer, PatientNummer, Datum, DatumTijd, EMailInhoud, EMailOnderwerp, Gebruiker, EMailAdres, EMailComputer)" +
                " values (@nr, @pat, @datum, @tijd, @inhoud, @onderwerp, @gebr, @adres, @comp)",
                DataLaagSql.Par("@nr", EMailNummer),
                DataLaagSql.Par("@pat", pubPatientNummer),
                DataLaagSql.Par("@datum", DateTime.Today),
                DataLaagSql.Par("@tijd", DateTime.Now),
                DataLaagSql.Par("@inhoud", pubEMailInhoud),
                DataLaagSql.Par("@onderwerp", pubEMailOnderwerp),
                DataLaagSql.Par("@gebr", BeterSysUtil.Program.Gebruiker),
                DataLaagSql.Par("@adres", adres),
                DataLaagSql.Par("@comp", Environment.MachineName));
            // Success depends only on the affected-row count that RunSQLAsync reports.
            return n > 0;
        }
    }
}
