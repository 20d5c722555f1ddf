/*
 * Provides patient helpers over branch tables named "BS" + VestigingString + table name: a
 * mobile-number lookup across three address phone fields, a bulk cleanup of patient and customer
 * email addresses, and age calculation from a birth date. An instance carries a patient number and
 * a form name. methLeesPatient checks that number against the Patient table, and Foutmeldingen
 * collects each problem in pubFoutMeldingen, also showing it when the ZendatixMedewerker flag is
 * set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using ZendatixUtil;

namespace BeterSysUtil
{


    public class clPatient
    {

        public int pubPatientNummer = -1;

        /// <summary>
        /// Messages accumulate in the list and are prefixed with pubFormulierNaam, so that name
        /// should be set before any failure is reported.
        /// </summary>
        private void Foutmeldingen(string Foutmelding)
        {
            pubFoutMeldingen.Add("Op formulier: " + this.pubFormulierNaam + " is de volgende fout opgetreden:\r\n" + Foutmelding + "\r\nWaarschuw Zendatix Consultancy");
            if (ZendatixUtil.Program.ZendatixMedewerker)
            {
                ZendatixMessageBoxNew.Show(Foutmelding, "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.None, true, "", "n/a");
            }
        }

        public int pubCustomerNumber = -1;
        public List<string> pubFoutMeldingen = new List<string>();

        /// <summary>
        /// Only addresses with a null PadrDatumEinde count, and of those only the first row is
        /// read. Phones 1, 2 and 3 are tried in that order and the first one BepaalOfMobiel accepts
        /// is returned; no row or no mobile number gives an empty string.
        /// </summary>
        public static string SearchGSM (int PatientNummer)
        {
            DataTable dtPatientAdres = DataTabellen.dtAlgemeen("Select * from BS" + ZendatixUtil.Program.VestigingString + "PatientAdres where PatientNummer = " + PatientNummer.ToString() + " and isnull(PadrDatumEinde);");
            if (dtPatientAdres.Rows.Count == 0)
            {
                return "";
            }

            string Telefoon1 = dtPatientAdres.Rows[0]["PAdrTelefoon1"].ToString();
            if (Telefoon1.Length > 2 )
            {
                if (BepaalOfMobiel(Telefoon1))
                {
                    return dtPatientAdres.Rows[0]["PAdrTelefoon1"].ToString();
                }
            }
            string Telefoon2 = dtPatientAdres.Rows[0]["PAdrTelefoon2"].ToString();
            if (Telefoon2.Length > 2 )
            {
                if (BepaalOfMobiel(Telefoon2))
                {
                    return dtPatientAdres.Rows[0]["PadrTelefoon2"].ToString();
                }
            }
            string Telefoon3 = dtPatientAdres.Rows[0]["PadrTelefoon3"].ToString();
            if (Telefoon3.Length > 2 )
            {
                if (BepaalOfMobiel(Telefoon3))
                {
                    return dtPatientAdres.Rows[0]["PadrTelefoon3"].ToString();
                }
            }
            return "";
        }

        /// <summary>
        /// Requires at least ten characters, which also keeps the Substring calls in range, plus a
        /// prefix of 06, 316 or +316, with no stripping of spaces or dashes. "0612345678" passes,
        /// "061234567" fails on length and "0201234567" fails on prefix.
        /// </summary>
        private static bool BepaalOfMobiel(string TelefoonNummer)
        {

            if (TelefoonNummer.Length < 10) {return false; }
            if (TelefoonNummer.Substring(0, 2) == "06" )
            {
                return true;
            }
            if (TelefoonNummer.Substring(0,3) == "316")
            {
                return true;
            }
            if (TelefoonNummer.Substring(0, 4) == "+316")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the number of rows selected across three passes. Emails with surrounding spaces
        /// are trimmed and EmailIncorrect is cleared, then patient and customer emails have every
        /// '=' replaced by '@'. Updates go row by row, and a patient matched by both patient passes
        /// is counted twice.
        /// </summary>
        public static async Task<int> PatientEmailTrim()
        {

            string SqlTrim = "Select PatientNummer, PatientEmail from  BS" + ZendatixUtil.Program.VestigingString + "Patient  where  length(PatientEmail) != length(trim(PatientEmail)) ";

            DataTable dtPatientEmailTrim = DataTabellen.dtAlgemeen(SqlTrim);

            for (int i = 0; i < dtPatientEmailTrim.Rows.Count; i++)
            {
                await Formulieren.RunSQLAsync("Update BS" + ZendatixUtil.Program.VestigingString + "Patient set  PatientEmail = Trim(PatientEmail), EmailIncorrect = false  where PatientNummer = " + dtPatientEmailTrim.Rows[i]["PatientNummer"].ToString(), true);
            }
            string SqlVervangIsGelijkMetAt = "Select PatientNummer, PatientEmail from BS" + ZendatixUtil.Program.VestigingString + "Patient  where PatientEmail like '%=%'";
                        
            DataTable dtPatientEmailIsGelijk = ZendatixMySql.dtAlgemeen(SqlVervangIsGelijkMetAt,"","",true);

            for (int i = 0; i < dtPatientEmailIsGelijk.Rows.Count; i++)
            {
                await ZendatixMySql.RunSQLAsync("Update BS" + ZendatixUtil.Program.VestigingString + "Patient set PatientEmail = Replace(PatientEmail, '=', '@') where PatientNummer = " + dtPatientEmailIsGelijk.Rows[i]["PatientNummer"].ToString(),"", true,true);
            }

            string SqlKlanten = "Select CustomerNumber, CustomerEmail from BS" + ZendatixUtil.Program.VestigingString + "CRMCustomers  where CustomerEmail like '%=%'";
            DataTable dtKlantEmailGelijk = ZendatixMySql.dtAlgemeen(SqlKlanten,"","",true);
            for (int i = 0; i < dtKlantEmailGelijk.Rows.Count; i++)
            {
                ZendatixMySql.RunSQL("Update BS" + ZendatixUtil.Program.VestigingString + "CRMCustomers set CustomerEmail = Replace(CustomerEmail, '=', '@') where CustomerNumber = " + dtKlantEmailGelijk.Rows[i]["CustomerNumber"].ToString(),"", true);
            }

            return dtPatientEmailTrim.Rows.Count + dtPatientEmailIsGelijk.Rows.Count + dtKlantEmailGelijk.Rows.Count;
            
        }

        public string pubFormulierNaam = "Onbekend";

        /// <summary>
        /// Returns false only while pubPatientNummer is -1; a number with no Patient row adds a
        /// message to pubFoutMeldingen.
        /// </summary>
        public bool methLeesPatient()
        {
            // A missing form name is only shown to Zendatix staff and does not stop the read.
            if (this.pubFormulierNaam == "Onbekend")
            {
                if (ZendatixUtil.Program.ZendatixMedewerker)
                {
                    ZendatixMessageBoxNew.Show("pubFormuliernaam is niet gedefinieerd", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.None, true, "", "n/a"); 
                }
            }
            if (pubPatientNummer == -1)
            {
                Foutmeldingen( "PatientNummer is niet gezet");
                return false;
            }

            DataTable dtPatient = DataTabellen.dtAlgemeen("Select * from BS" + ZendatixUtil.Program.VestigingString + "Patient where PatientNummer = " + pubPatientNummer.ToString());
            if (dtPatient.Rows.Count == 0)
            {
                Foutmeldingen("Patientnummer " + pubPatientNummer.ToString() + " niet gevonden, waarschuw Zendatix Consultancy");
            }
            return true;
        }

        public DateTime pubPatientGeboorte;
        /// <summary>
        /// Counts whole years: the year difference drops by one when the reference month and day
        /// come before the birth month and day. For a birth on the 20th of month 5, a reference 24
        /// years later gives 23 on the 19th of month 5 and 24 on the 20th; a leap-day birthday
        /// counts as reached only in month 3 of other years.
        /// </summary>
        public static int CalculateLeeftijd(DateTime GeboorteDatum, DateTime LeeftijdDatum)
        {

            int Leeftijd = LeeftijdDatum.Year - GeboorteDatum.Year;

            if (LeeftijdDatum.Month < GeboorteDatum.Month || (LeeftijdDatum.Month == GeboorteDatum.Month && LeeftijdDatum.Day < GeboorteDatum.Day))
                Leeftijd--;

            return Leeftijd;


        }

        /// <summary>
        /// Reads the birth date from the first Patient row for the number, so the patient must
        /// exist, then delegates to the date overload.
        /// </summary>
        public static int CalculateLeeftijd(int PatientNummer, DateTime LeeftijdDatum)
        {
            DateTime GeboorteDatum = Convert.ToDateTime(DataTabellen.dtAlgemeen("Select * from BS" + ZendatixUtil.Program.VestigingString + "Patient where PatientNummer = " + PatientNummer.ToString()).Rows[0]["PatientGeboorteDatum"]);
            return CalculateLeeftijd(GeboorteDatum, LeeftijdDatum);


        }

        
    }
}
