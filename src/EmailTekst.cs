/*
 * Fills a text template by replacing percent-delimited placeholders with values read from database
 * tables for a patient, an appointment with its practitioner and location, the current user and
 * date, and the appointment's extra fields. The caller sets the numbers and the user through
 * properties, then calls EmailTekstCreate, which runs the replacement steps in a fixed order on
 * one shared string, m_EmailTekst. Each step reads the placeholder names for its group from
 * BSccBriefVelden, builds a two-row array of placeholder and value, and hands it to VervangVelden.
 * Steps report problems with message boxes instead of throwing, and their return values are not
 * checked.
 */
using System;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using ScriptaUtil;

namespace BeterSysUtil
{
    //Sting, waarin velden kunnen worden vervangen
    public class EmailTekst
    {
        /// <summary>
        /// Template text that every replacement step rewrites in place, so it holds the partly
        /// filled text between steps and the final text after EmailTekstCreate.
        /// </summary>
        protected string m_EmailTekst;
        /// <summary>
        /// Zero means no patient: VervangVeldenPatient then returns false without a message.
        /// </summary>
        protected int m_PatientNummer;
        /// <summary>
        /// Set by the caller or, when an appointment number is set, overwritten with the
        /// appointment's own practitioner during VervangVeldenAfspraak.
        /// </summary>
        protected int m_ArtsNummer;
        /// <summary>
        /// Key of the appointment and also the ExtraKeyVeld matched by VervangExtraVelden, so zero
        /// skips the extra fields as well.
        /// </summary>
        protected int m_AfspraakNummer;
        protected int m_BehandelingNummer;
        protected int m_DBCNummer;
        protected string m_Gebruiker;
        protected int m_Vestiging;


        /// <summary>
        /// Only the template and branch are set here; all numbers start at 0, which each step
        /// treats as not set, and Gebruiker starts null.
        /// </summary>
        public EmailTekst(string StandaardTekst, int Vestiging)
        {
            m_EmailTekst = StandaardTekst;
            m_Vestiging = Vestiging;
        }

        public string Gebruiker
        {
            get
            {
                return m_Gebruiker;
            }
            set
            {
                m_Gebruiker = value;
            }

        }

        public int PatientNummer
        {
            get
            {
                return m_PatientNummer;
            }
            set
            {
                m_PatientNummer = value;
            }
        }

        public int BehandelingNummer
        {
            get
            {
                return m_BehandelingNummer;
            }
            set
            {
                m_BehandelingNummer = value;
            }

        }

        public int DBCNummer
        {
            get
            {
                return m_DBCNummer;
            }
            set
            {
                m_DBCNummer = value;
            }

        }

        public int AfspraakNummer
        {
            get
            {
                return m_AfspraakNummer;
            }
            set
            {
                m_AfspraakNummer = value;
            }
        }

        public int ArtsNummer
        {
            get
            {
                return m_ArtsNummer;
            }
            set
            {
                m_ArtsNummer = value;
            }
        }


        /// <summary>
        /// Replaces every exact, case-sensitive occurrence of velden[0, i] with velden[1, i],
        /// column by column. GetUpperBound(1) is the last column index, so a 2 by 3 array gives
        /// columns 0 to 2. A null replacement removes the placeholder from the text, and an empty
        /// placeholder name makes string.Replace throw. Columns are applied left to right, so a
        /// value inserted earlier that contains a later placeholder is replaced as well.
        /// </summary>
        private void VervangVelden(string[,] velden)
        {

            for (int i = 0; i <= velden.GetUpperBound(1); i++)
            {
                string veld = velden[0, i];
                string vervanging = velden[1, i];
                m_EmailTekst = m_EmailTekst.Replace(veld, vervanging);
            }

        }

        /// <summary>
        /// Replaces %name% for each extra field linked to the current appointment, using ExtraNaam
        /// as the name and ExtraInhoud as the value; for ExtraNaam Kamer the placeholder is
        /// %Kamer%. Returns true in every case.
        /// </summary>
        private bool VervangExtraVelden()
        {
            if (m_AfspraakNummer != 0)
            {
                // Only rows of the Afspraken extra table whose key equals the appointment number
                // are joined with their field names.
                DataTable dtExtra = DataTabellen.dtAlgemeen("Select ExtraInhoud.*, ExtraVelden.ExtraNaam from BS" + Program.VestigingString + "ExtraVelden as ExtraVelden inner join BS" + Program.VestigingString + "ExtraInhoud as ExtraInhoud on ExtraVelden.ExtraNummer = ExtraInhoud.ExtraNummer and ExtraTabel = 'Afspraken' and ExtraInhoud.ExtraKeyVeld = " + m_AfspraakNummer.ToString() + ";", 1);
                for (int i = 0; i < dtExtra.Rows.Count; i++)
                {
                    string vervang = "%" + dtExtra.Rows[i]["ExtraNaam"].ToString() + "%";
                    m_EmailTekst = m_EmailTekst.Replace(vervang, dtExtra.Rows[i]["ExtraInhoud"].ToString());
                }
            }
            return true;

        }

        /// <summary>
        /// Fills practitioner placeholders from the row of m_ArtsNummer. Returns true without
        /// changes when it is 0, and false after a message when no Arts placeholder names are
        /// configured.
        /// </summary>
        private bool VervangVeldenArts()
        {
            if (m_ArtsNummer == 0) return true;
            // Only row 0 is read below, so a matching practitioner row is expected to exist
            // whenever a known Arts placeholder is configured.
            DataTable dtArts = DataTabellen.dtAlgemeen("Select * from BS" + Program.VestigingString + "Artsen where ArtsNummer = " + m_ArtsNummer.ToString() + ";");
            DataTable dtVelden = DataTabellen.dtAlgemeen("Select * from BSccBriefVelden where TableName = 'Arts';");
            if (dtVelden.Rows.Count == 0)
            {
                ScriptaMessageBoxNew.Show("Geen te vervangen velden in Arts gevonden", "");
                return false;
            }

            // Row 0 holds placeholder names and row 1 their values; names that match none of the
            // cases below keep a null value and are removed from the text.
            string[,] velden = new string[2, dtVelden.Rows.Count];
            for (int i = 0; i < dtVelden.Rows.Count; i++)
            {
                string veld = dtVelden.Rows[i]["Veldnaam"].ToString();
                velden[0, i] = veld;

                if (veld == "%artsroepnaam%")
                {
                    velden[1, i] = dtArts.Rows[0]["ArtsRoepnaam"].ToString(); continue;
                }

                if (veld == "%artsnaam%")
                {
                    velden[1, i] = dtArts.Rows[0]["ArtsNaam"].ToString(); continue;
                }

                if (veld == "%artsbignummer%")
                {
                    velden[1, i] = dtArts.Rows[0]["ArtsBIGNummer"].ToString(); continue;
                }
                if (veld == "%behandelaarnaam%")
                {
                    velden[1, i] = dtArts.Rows[0]["BehandelaarNaam"].ToString(); continue;
                }
            }

            VervangVelden(velden);
            return true;
        }

        /// <summary>
        /// Fills appointment and location placeholders, then the placeholders of the appointment's
        /// own practitioner. Returns false when no Afspraak placeholder names are configured, but
        /// still fills the practitioner fields first.
        /// </summary>
        private bool VervangVeldenAfspraak()
        {
            // Zero means no appointment: only the practitioner fields of a set ArtsNummer are replaced.
            if (m_AfspraakNummer == 0) return VervangVeldenArts();
            //20-11-2018 uitgebreid met locatie
            DataTable dtAfspraak = DataTabellen.dtAlgemeen("Select Afspraken.*, Locaties.* from BS" + Program.VestigingString + "Afspraken as Afspraken " +
                                                            " left outer join BS" + Program.VestigingString + "Locaties as Locaties " +
                                                            " on Afspraken.AfsprLocatie = Locaties.LocatieNummer " +
                                                            " where AfspraakNummer = " + m_AfspraakNummer.ToString() + ";");

              // The appointment's practitioner replaces any ArtsNummer set by the caller, and row
              // 0 must exist; the later VervangVeldenArts calls depend on this assignment.
              m_ArtsNummer = Convert.ToInt32(dtAfspraak.Rows[0]["ArtsNummer"]);

            DataTable dtVelden = DataTabellen.dtAlgemeen("Select * from BSccBriefVelden where TableName = 'Afspraak';");
            if (dtVelden.Rows.Count == 0)
            {
                ScriptaMessageBoxNew.Show("Geen te vervangen velden in Afspraak gevonden", "");
                // Practitioner fields are still filled before returning false, since m_ArtsNummer
                // was just set from the appointment.
                VervangVeldenArts();
                return false;
            }

            string[,] velden = new string[2, dtVelden.Rows.Count];
            for (int i = 0; i < dtVelden.Rows.Count; i++)
            {
                string veld = dtVelden.Rows[i]["Veldnaam"].ToString();
                velden[0, i] = veld;

                if (veld == "%afspraakdatuminvoer%")
                {
                    velden[1, i] = dtAfspraak.Rows[0]["AfsprDatumInvoer"].ToString(); continue;
                }
                if (veld == "%afspraakdatum%")
                {
                    velden[1, i] = Convert.ToDateTime(dtAfspraak.Rows[0]["AfsprDatum"]).ToShortDateString() ; continue;
                }
                if (veld == "%afspraakdatumlang%")
                {
                    velden[1, i] = Convert.ToDateTime(dtAfspraak.Rows[0]["AfsprDatum"]).ToLongDateString(); continue;
                }
                if (veld == "%afspraakdatumkort%")
                {
                    // Fixed pattern with day and month without leading zeros and a two-digit year,
                    // independent of the culture's short date pattern.
                    velden[1, i] = Convert.ToDateTime(dtAfspraak.Rows[0]["AfsprDatum"]).ToString("d-M-yy"); continue;
                }
                if (veld == "%afspraaktijd%")
                {
                    // On failure the message is shown and the value stays null, so the placeholder
                    // is removed.
                    try
                    {
                        velden[1, i] = dtAfspraak.Rows[0]["AfsprTijd"].ToString(); continue;
                    }
                    catch (Exception Fout)
                    {
                        ScriptaMessageBoxNew.Show(Fout.Message, "");
                        continue;
                    }
                }
                if (veld == "%afspraaktijdkort%")
                {
                    try
                    {
                        // H:mm gives a 24-hour time without a leading zero on the hour, for
                        // example 9:05 or 14:30.
                        velden[1, i] = Convert.ToDateTime(dtAfspraak.Rows[0]["AfsprTijd"].ToString()).ToString("H:mm"); continue;
                    }
                    catch (Exception Fout)
                    {
                        ScriptaMessageBoxNew.Show(Fout.Message, "");
                        continue;
                    }
                }
                if (veld == "%afspraakopmerkingbevestigd%")
                {
                    velden[1, i] = dtAfspraak.Rows[0]["AfsprOpmerking"].ToString(); continue;
                }
                if (veld == "%afspraakduur%")
                {
                    velden[1, i] = dtAfspraak.Rows[0]["AfsprDuur"].ToString(); continue;
                }
                if (veld == "%afspraakgeannuleerddatum%")
                {
                    // An empty or unconvertible date silently leaves the value null, so the
                    // placeholder is removed without a message.
                    try
                    {
                        velden[1, i] = Convert.ToDateTime(dtAfspraak.Rows[0]["AfsprGeannuleerdDatum"]).ToShortDateString(); continue;
                    }
                    catch
                    {
                        continue;
                    }
                }
                if (veld == "%afspraakbevestigddatum%")
                {
                    try
                    {
                        velden[1, i] = Convert.ToDateTime(dtAfspraak.Rows[0]["AfsprBevestigdDatum"]).ToShortDateString(); continue;
                    }
                    catch
                    {
                        continue;
                    }
                }

                if (veld == "%afspraakgeannuleerdreden%")
                {
                    velden[1, i] = dtAfspraak.Rows[0]["AfsprGeannuleerdReden"].ToString(); continue;
                }

                // Location columns come from the left outer join; an appointment without a
                // location yields empty strings here.
                if (veld == "%LocatieOmschrijving%")
                {
                    velden[1, i] = dtAfspraak.Rows[0]["LocatieOmschrijving"].ToString(); continue;
                }

                if (veld == "%LocatieNaam%")
                {
                    velden[1, i] = dtAfspraak.Rows[0]["LocatieNaam"].ToString(); continue;
                }

                if (veld == "%LocatieCode%")
                {
                    velden[1, i] = dtAfspraak.Rows[0]["LocatieCode"].ToString(); continue;
                }

                // Reached only for names no case above matched; the value stays null and the
                // placeholder is removed.
                ScriptaMessageBoxNew.Show("Veld " + veld + " is niet gedefinieerd in BeterSysUtil.EmailTekst.VervangVeldenAfspraak, waarschuw Northwind Advies", "");

            }


            // Practitioner placeholders are replaced before the appointment ones, using the
            // ArtsNummer taken from the appointment.
            VervangVeldenArts();
            VervangVelden(velden);
            return true;
        }

        /// <summary>
        /// Fills user and today-based placeholders; unmatched names keep a null value and are
        /// removed. Returns false after a message when no Algemeen names are configured.
        /// </summary>
        private bool VervangVeldenAlgemeen()
        {
            DataTable dtVelden = DataTabellen.dtAlgemeen("Select * from BSccBriefVelden where TableName = 'Algemeen';");
            if (dtVelden.Rows.Count == 0)
            {
                ScriptaMessageBoxNew.Show("Geen te vervangen velden in Algemeen gevonden", "");
                return false;
            }

            string[,] velden = new string[2, dtVelden.Rows.Count];
            for (int i = 0; i < dtVelden.Rows.Count; i++)
            {
                string veld = dtVelden.Rows[i]["Veldnaam"].ToString();
                velden[0, i] = veld;

                if (veld == "%datumvandaaglang%")
                {
                    velden[1, i] = DateTime.Today.ToLongDateString(); continue;
                }
                if (veld == "%datumvandaagmaand%")
                {
                    // Fixed day, full month name and four-digit year in the current culture,
                    // whereas ToLongDateString above follows the culture's own long pattern.
                    velden[1, i] = DateTime.Today.ToString("d MMMM yyyy"); continue;
                }
                if (veld == "%gebruiker%")
                {
                    // A null Gebruiker leaves a null value, which removes the placeholder.
                    velden[1, i] = m_Gebruiker; continue;
                }
                if (veld == "%gebruikerondertekenaar%")
                {
                    // Single quotes in the user name are doubled for the SQL literal and a null
                    // user becomes an empty name; row 0 of the result is read, so the user is
                    // expected to exist.
                    DataTable dtGebruiker = DataTabellen.dtAlgemeen("Select * from BSccGebruikers where GebruikersNaam = '" + (m_Gebruiker ?? "").Replace("'", "''") + "';");
                    velden[1, i] = dtGebruiker.Rows[0]["GebruikerOndertekenaar"].ToString(); continue;
                }
                if (veld == "%datumvandaagkort%")
                {
                    velden[1, i] = DateTime.Today.ToShortDateString(); continue;
                }
                // Gives the same value as %datumvandaagkort%.
                if (veld == "%datumvandaag%")
                {
                    velden[1, i] = DateTime.Today.ToShortDateString(); continue;
                }
                if (veld == "%volgendeweek%")
                {
                    DateTime nextweek = DateTime.Today;
                    // Seven days after today, shown in the short date pattern.
                    nextweek = nextweek + new TimeSpan(7, 0, 0, 0);
                    velden[1, i] = nextweek.ToShortDateString(); continue;
                }


            }
            VervangVelden(velden);

            return true;
        }

        /// <summary>
        /// Fills patient placeholders from the row of m_PatientNummer. Returns false silently for
        /// 0, and after a message when the patient row or the Patient placeholder names are
        /// missing.
        /// </summary>
        private bool VervangVeldenPatient()
        {
            if (m_PatientNummer == 0) return false;
            DataTable dtPatient = DataTabellen.dtAlgemeen("Select * from BS" + Program.VestigingString + "Patient where PatientNummer = " + m_PatientNummer.ToString() + ";");
            if (dtPatient.Rows.Count == 0)
            {
                ScriptaMessageBoxNew.Show("Patientnummer " + m_PatientNummer.ToString() + " niet gevonden" +
                                        "\r\nWaarschuw Northwind Advies" +
                                        "\r\nBeterSysUtil, EmailTekst, VervangVeldenPatient", "");
                return false;
            }
            DataTable dtVelden = DataTabellen.dtAlgemeen("Select * from BSccBriefVelden where TableName = 'Patient';");
            if (dtVelden.Rows.Count == 0)
            {
                ScriptaMessageBoxNew.Show("Geen te vervangen velden in Patient gevonden", "");
                return false;
            }

            // Unlike the other steps, an unknown name here gets the text Niet gevonden instead of
            // being removed.
            string[,] velden = new string[2, dtVelden.Rows.Count];
            for (int i = 0; i < dtVelden.Rows.Count; i++)
            {
                string veld = dtVelden.Rows[i]["Veldnaam"].ToString();
                velden[0, i] = veld;
                if (veld == "%patientachternaam%")
                {
                    // Prefix and surname are joined with a space and trimmed: van plus Dijk gives
                    // van Dijk, and an empty prefix gives Dijk.
                    velden[1, i] = (dtPatient.Rows[0]["PatientVoorvoegsel"].ToString() + " " + dtPatient.Rows[0]["PatientAchternaam"].ToString()).Trim(); continue;
                }
                if (veld == "%patientgeslacht%")
                {
                    // Any value other than M or m, including empty, yields mevrouw.
                    velden[1, i] = dtPatient.Rows[0]["PatientGeslacht"].ToString().ToUpper() == "M" ? "heer" : "mevrouw"; continue;
                }
                if (veld == "%patientgeslachtU%")
                {
                    velden[1, i] = dtPatient.Rows[0]["PatientGeslacht"].ToString().ToUpper() == "M" ? "Heer" : "Mevrouw"; continue;
                }
                if (veld == "%patientgeboortenaam%")
                {
                    velden[1, i] = (dtPatient.Rows[0]["PatientVoorvoegsel"].ToString() + " " + dtPatient.Rows[0]["PatientAchternaam"].ToString()).Trim(); continue;
                }
                if (veld == "%patientvoorletters%")
                {
                    velden[1, i] = MaakVoorletters(dtPatient); continue;
                }
                if (veld == "%patientnummer%")
                {
                    velden[1, i] = dtPatient.Rows[0]["PatientNummer"].ToString(); continue;
                }
                if (veld == "%patientaanhefnaam%")
                {
                    velden[1, i] = MaakAchternaam(dtPatient);  continue;
                }
                if (veld == "%patientbriefaanhef%")
                {
                    velden[1, i] = MaakAchternaam(dtPatient); continue;
                }
                if (veld == "%patientgeboortedatum%")
                {
                    // If conversion fails, dt keeps the default DateTime value, and its short date
                    // is inserted after the message.
                    DateTime dt = new DateTime() ;
                    try
                    {
                        dt = Convert.ToDateTime(dtPatient.Rows[0]["PatientGeboorteDatum"]);
                    }
                    catch
                    {
                        ScriptaMessageBoxNew.Show("Geboortedatum patient is leeg, indien dit in de tekst voorkomt handmatig aanpassen!");
                    }
                    velden[1, i] = dt.ToShortDateString(); continue;
                }
                if (veld == "%patientaanhef%")
                {
                    // Builds title, initials and the surname chosen by naming code, for example
                    // heer J.P. van Dijk.
                    string aanhef = dtPatient.Rows[0]["PatientGeslacht"].ToString().ToUpper() == "M" ? "heer" : "mevrouw"; 
                    aanhef += " " + MaakVoorletters(dtPatient);
                    aanhef = aanhef + " " + MaakAchternaam(dtPatient);
                    velden[1, i] = aanhef;
                    continue;
                }
                if (veld == "%patientnaamaanhef%")
                {
                    string aanhef = dtPatient.Rows[0]["PatientGeslacht"].ToString().ToUpper() == "M" ? "heer" : "mevrouw";
                    aanhef += " " + MaakVoorletters(dtPatient);
                    aanhef = aanhef + " " + MaakAchternaam(dtPatient);
                    velden[1, i] = aanhef;
                    continue;
                }
                if (veld == "%patientaanhefU%")
                {
                    string aanhef = dtPatient.Rows[0]["PatientGeslacht"].ToString().ToUpper() == "M" ? "Heer" : "Mevrouw";
                    aanhef += " " + MaakVoorletters(dtPatient);
                    aanhef = aanhef + " " + MaakAchternaam(dtPatient);
                    velden[1, i] = aanhef;
                    continue;
                }
                if (veld == "%patientnaam%")
                {
                    velden[1, i] = dtPatient.Rows[0]["PatientMaatschappelijkeNaam"].ToString(); continue;
                }
                if (veld == "%patientbsn%")
                {
                    velden[1, i] = dtPatient.Rows[0]["PatientSofi"].ToString(); continue;
                }
                // Shown once for each placeholder name without a matching case.
                ScriptaMessageBoxNew.Show("Vervangveld voor " + veld + " niet gevonden" +
                                        "\r\nWaarschuw Northwind Advies" +
                                        "\r\nBeterSysUtil, EmailTekst,VervangVeldenPatient", "");
                velden[1, i] = "Niet gevonden";

            }
            VervangVelden(velden);

            return true;
        }


        /// <summary>
        /// Chooses the surname by PatientCodeNaamgebruik: 1 own name, 2 partner's name, 3 partner's
        /// then own, 4 own then partner's, the last two joined with a hyphen. With partner de Boer
        /// and own name van Dijk, code 3 gives de Boer-van Dijk. Any other code returns an
        /// explanatory text that ends up in the letter.
        /// </summary>
        private string MaakAchternaam(DataTable dtPatient)
        {
            int Code = Convert.ToInt32(dtPatient.Rows[0]["PatientCodeNaamgebruik"]);
            if (Code == 1)
            {
                return (dtPatient.Rows[0]["PatientVoorvoegsel"].ToString() + " " + dtPatient.Rows[0]["PatientAchternaam"].ToString()).Trim();
            }
            if (Code == 2)
            {
                return (dtPatient.Rows[0]["PatientEchtgenootVoorvoegsel"].ToString() + " " + dtPatient.Rows[0]["PatientEchtgenoot"].ToString()).Trim();
            }
            if (Code == 3)
            {
                return  (dtPatient.Rows[0]["PatientEchtgenootVoorvoegsel"].ToString() + " " + dtPatient.Rows[0]["PatientEchtgenoot"].ToString()).Trim() + 
                        "-" + 
                        (dtPatient.Rows[0]["PatientVoorvoegsel"].ToString() + " " + dtPatient.Rows[0]["PatientAchternaam"].ToString()).Trim();
            }
            if (Code == 4)
            {
                return  (dtPatient.Rows[0]["PatientVoorvoegsel"].ToString() + " " + dtPatient.Rows[0]["PatientAchternaam"].ToString()).Trim() + "-" +
                        (dtPatient.Rows[0]["PatientEchtgenootVoorvoegsel"].ToString() + " " + dtPatient.Rows[0]["PatientEchtgenoot"].ToString()).Trim();
            }
            return "Geen geldige code naamgebruik";
        }

        /// <summary>
        /// Uppercases PatientVoorletters, passes them with the separators dot, space and hyphen to
        /// Formulieren.StripSpaces, and appends a dot after each remaining character; if that
        /// yields JP, the result is J.P. and empty input gives an empty string.
        /// </summary>
        private string MaakVoorletters(DataTable dtPatient)
        {
            char [] scheidingsteken = new char[] { '.',' ','-' };
            string vl = Formulieren.StripSpaces(dtPatient.Rows[0]["PatientVoorletters"].ToString().ToUpper(), scheidingsteken);
            string nieuw = "";
            for (int x=0;x < vl.Length;x++)
            {
                nieuw = nieuw + vl[x].ToString()+".";
            }
            
            return nieuw;
        }

        /// <summary>
        /// Runs patient, appointment with practitioner, general and extra-field replacement in that
        /// order on the same string and returns it. Return values are ignored, so a failing step
        /// only shows its message and later steps still run. Because m_EmailTekst is changed in
        /// place, a second call works on the already filled text.
        /// </summary>
        public string EmailTekstCreate()
        {
            VervangVeldenPatient();
            VervangVeldenAfspraak();
            VervangVeldenAlgemeen();
            VervangExtraVelden();
            return m_EmailTekst;
        }

    }
}
