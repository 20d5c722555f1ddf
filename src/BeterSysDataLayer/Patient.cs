/*
 * Holds one patient row of the vestiging's Patient table as public fields, whose defaults stand
 * when the row or a column is missing. PatientDossier reads the row by number and fills the fields
 * through DataLaagSql's column helpers. SaveData writes back only the BSN, e-mail, survey and
 * review-request fields, and pubAanhefnaam builds a letter salutation from the name fields.
 * SaveData needs pubPatientNummer above zero, so it works on an object that PatientDossier
 * returned or one whose number was set.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BeterSysDataLayer.Patient
{
    /// <summary>
    /// Eén patiënt uit BS{vv}Patient; PatientDossier laadt hem, SaveData schrijft de
    /// review- en enquêtevelden terug.
    /// </summary>
    public class Patient
    {
        /// <summary>
        /// -1 marks a patient that was not loaded; SaveData refuses any number of 0 or lower.
        /// </summary>
        public int pubPatientNummer = -1;
        public string pubPatientNaam = "";
        public string pubPatientAchternaam = "";
        public string pubPatientVoorvoegsel = "";
        public string pubPatientVoorletters = "";
        public string pubPatientVoornaam = "";
        public string pubPatientGeslacht = "";
        public string pubPatientSofi { get; set; } = "";
        public string pubPatientEchtgenoot = "";
        public string pubPatientEchtgenootVoorvoegsel = "";
        public string pubPatientMaatschappelijkeNaam = "";
        public string pubPatientEmail = "";
        /// <summary>
        /// 1900-01-01 stays when the birth-date column is missing or null.
        /// </summary>
        public DateTime pubPatientGeboorteDatum = new DateTime(1900, 1, 1);
        /// <summary>
        /// 1 is the default naamgebruik, for which pubAanhefnaam uses the patient's own name.
        /// </summary>
        public int pubPatientCodeNaamgebruik = 1;
        public int pubPAdrNummer = -1;
        public bool pubBetaaltContant;
        public bool pubBSNnvt;
        /// <summary>
        /// The true default holds only for objects not filled by PatientDossier; that method sets
        /// false when the column is null or missing.
        /// </summary>
        public bool pubPatientEnquetes = true;
        /// <summary>
        /// The review-request dates are DateTime.MinValue when unset, and SaveData writes that
        /// value as NULL.
        /// </summary>
        public DateTime pubPatientReviewVerzoekVZGmail { get; set; }
        public DateTime pubPatientReviewVerzoekNVZGmail { get; set; }
        public DateTime pubPatientReviewVerzoekVZNotGmail { get; set; }
        public DateTime pubPatientReviewVerzoekNVZNotGmail { get; set; }
        public bool pubReviewVerzoekVZGmail { get; set; }

        /// <summary>
        /// Aanhef voor een brief: "heer Jansen" of "mevrouw de Vries", met de achternaam volgens
        /// het naamgebruik (2 = partnernaam, 3 = partnernaam + eigen naam, 4 = eigen naam + partnernaam).
        /// </summary>
        public string pubAanhefnaam
        {
            get
            {
                // Trim drops the space when there is no voorvoegsel, giving "Jansen" rather than "
                // Jansen".
                string eigen = (pubPatientVoorvoegsel + " " + pubPatientAchternaam).Trim();
                string partner = (pubPatientEchtgenootVoorvoegsel + " " + pubPatientEchtgenoot).Trim();
                string naam = eigen;
                // Without a partner name the own name is used whatever the code. With code 3,
                // partner "de Vries" and own "Jansen", the result is "de Vries-Jansen".
                if (partner != "")
                {
                    if (pubPatientCodeNaamgebruik == 2) naam = partner;
                    else if (pubPatientCodeNaamgebruik == 3) naam = partner + "-" + eigen;
                    else if (pubPatientCodeNaamgebruik == 4) naam = eigen + "-" + partner;
                }
                // Only "M", in either case, gives "heer"; every other value, including empty,
                // gives "mevrouw".
                return ((pubPatientGeslacht.ToUpper() == "M") ? "heer " : "mevrouw ") + naam;
            }
        }

        public static async Task<Patient> PatientDossier(int PatientNummer)
        {
            Patient pat = new Patient();
            DataTable dt = await DataLaagSql.dtAlgemeenAsync("Select * from " + DataLaagSql.Tabel("Patient") + " where PatientNummer = @nr", DataLaagSql.Par("@nr", PatientNummer));
            pat.pubPatientNummer = PatientNummer;
            // An unknown number returns an object, not null, with the number set and a not-found
            // text as name; the other fields keep their defaults, and SaveData on it updates no
            // row and returns false.
            if (dt.Rows.Count == 0)
            {
                pat.pubPatientNaam = "Patient " + PatientNummer.ToString() + " niet gevonden";
                return pat;
            }
            DataRow dr = dt.Rows[0];
            pat.pubPatientNaam = DataLaagSql.Tekst(dr, "PatientNaam");
            pat.pubPatientAchternaam = DataLaagSql.Tekst(dr, "PatientAchternaam");
            pat.pubPatientVoorvoegsel = DataLaagSql.Tekst(dr, "PatientVoorvoegsel");
            pat.pubPatientVoorletters = DataLaagSql.Tekst(dr, "PatientVoorletters");
            pat.pubPatientVoornaam = DataLaagSql.Tekst(dr, "PatientVoornaam");
            pat.pubPatientGeslacht = DataLaagSql.Tekst(dr, "PatientGeslacht");
            pat.pubPatientSofi = DataLaagSql.Tekst(dr, "PatientSofi");
            pat.pubPatientEchtgenoot = DataLaagSql.Tekst(dr, "PatientEchtgenoot");
            pat.pubPatientEchtgenootVoorvoegsel = DataLaagSql.Tekst(dr, "PatientEchtgenootVoorvoegsel");
            pat.pubPatientMaatschappelijkeNaam = DataLaagSql.Tekst(dr, "PatientMaatschappelijkeNaam");
            pat.pubPatientEmail = DataLaagSql.Tekst(dr, "PatientEmail");
            // This is checked by hand because DataLaagSql.Datum would give MinValue, while this
            // field keeps 1900-01-01.
            if (dr.Table.Columns.Contains("PatientGeboorteDatum") && dr["PatientGeboorteDatum"] != DBNull.Value)
            {
                pat.pubPatientGeboorteDatum = Convert.ToDateTime(dr["PatientGeboorteDatum"]);
            }
            // A missing or null naamgebruik falls back to 1 and a missing address number to -1,
            // the same values as the field defaults.
            pat.pubPatientCodeNaamgebruik = DataLaagSql.Getal(dr, "PatientCodeNaamgebruik", 1);
            pat.pubPAdrNummer = DataLaagSql.Getal(dr, "PAdrNummer", -1);
            pat.pubBetaaltContant = DataLaagSql.Vink(dr, "BetaaltContant");
            pat.pubBSNnvt = DataLaagSql.Vink(dr, "BSNnvt");
            pat.pubPatientEnquetes = DataLaagSql.Vink(dr, "PatientEnquetes");
            pat.pubPatientReviewVerzoekVZGmail = DataLaagSql.Datum(dr, "PatientReviewVerzoekVZGmail");
            pat.pubPatientReviewVerzoekNVZGmail = DataLaagSql.Datum(dr, "PatientReviewVerzoekNVZGmail");
            pat.pubPatientReviewVerzoekVZNotGmail = DataLaagSql.Datum(dr, "PatientReviewVerzoekVZNotGmail");
            pat.pubPatientReviewVerzoekNVZNotGmail = DataLaagSql.Datum(dr, "PatientReviewVerzoekNVZNotGmail");
            pat.pubReviewVerzoekVZGmail = DataLaagSql.Vink(dr, "ReviewVerzoekVZGmail");
            return pat;
        }

        /// <summary>
        /// Schrijft BSN, e-mail, enquête- en reviewverzoekvelden terug naar BS{vv}Patient.
        /// </summary>
        public async Task<bool> SaveData()
        {
            if (pubPatientNummer <= 0) return false;
            // The other name and address fields are not written back by this update.
            int n = await DataLaagSql.RunSQLAsync("Update " + DataLaagSql.Tabel("Patient") + " set PatientSofi = @sofi, PatientEmail = @email, PatientEnquetes = @enq, " +
                "PatientReviewVerzoekVZGmail = @vzg, PatientReviewVerzoekNVZGmail = @nvzg, PatientReviewVerzoekVZNotGmail = @vzng, PatientReviewVerzoekNVZNotGmail = @nvzng, " +
                "ReviewVerzoekVZGmail = @rvz where PatientNummer = @nr",
                DataLaagSql.Par("@sofi", pubPatientSofi),
                DataLaagSql.Par("@email", pubPatientEmail),
                DataLaagSql.Par("@enq", pubPatientEnquetes),
                DataLaagSql.Par("@vzg", DatumOfNull(pubPatientReviewVerzoekVZGmail)),
                DataLaagSql.Par("@nvzg", DatumOfNull(pubPatientReviewVerzoekNVZGmail)),
                DataLaagSql.Par("@vzng", DatumOfNull(pubPatientReviewVerzoekVZNotGmail)),
                DataLaagSql.Par("@nvzng", DatumOfNull(pubPatientReviewVerzoekNVZNotGmail)),
                DataLaagSql.Par("@rvz", pubReviewVerzoekVZGmail),
                DataLaagSql.Par("@nr", pubPatientNummer));
            // True when the database reports at least one affected row.
            return n > 0;
        }

        private static object DatumOfNull(DateTime d)
        {
            // MinValue, which DataLaagSql.Datum gives for a null column, goes back as NULL; any
            // other date is stored without its time of day.
            return d == DateTime.MinValue ? (object)DBNull.Value : d.Date;
        }
    }
}
