/*
 * Builds name and content pairs for a letter from appointment, patient, address, custom
 * definition, pharmacy and signer data. Bladwijzers fills pubdtBladwijzers in a fixed order and
 * finally copies every row into a two-column string array. First come the date and sender rows,
 * then appointment data when pubAfspraakNummer is set. Patient, address and custom rows follow
 * when a patient number is known, and pharmacy and signer rows come last. The public number fields
 * are the inputs and must be set before the call. The appointment step can fill pubPatientNummer
 * and the patient step can fill pubApotheek, so later steps see those values.
 */
using BeterSysDataLayer;
using ZendatixMySql = ZendatixUtil.ZendatixMySql;
using ZendatixMessageBoxNew = ZendatixUtil.ZendatixMessageBoxNew;
using BeterSysUtil;
using DateTimePicker = ZendatixUtil.DateTimePicker;
using System;
using System.Data;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;

namespace BeterSysUtil
{
            public class clWordBladwijzers
    {
        /// <summary>
        /// These fields are the inputs for Bladwijzers, and -1 means not given.
        /// </summary>
        public int pubPatientNummer = -1;
        public int pubPatientAdresNummer = -1;
        public int pubAfspraakNummer = -1;
        public int pubOndertekenaar = -1;
        public int pubApotheek = -1;
        /// <summary>
        /// The table keeps its rows after a call and is never cleared. Its two columns are added on
        /// every call, so a second call on the same instance throws because Naam and Inhoud already
        /// exist.
        /// </summary>
        public System.Data.DataTable pubdtBladwijzers = new System.Data.DataTable();
        public string[,] Bladwijzers()
        {
            pubdtBladwijzers.Columns.Add(new DataColumn("Naam", typeof(System.String)));
            pubdtBladwijzers.Columns.Add(new DataColumn("Inhoud", typeof(System.String)));
            // These dates use the current culture's month and day names, unlike AfspraakDag below.
            // Date and DatumVast carry the same text.
            pubdtBladwijzers.Rows.Add(new Object[] { "Date", System.DateTime.Today.ToString("d MMMM yyyy") });
            pubdtBladwijzers.Rows.Add(new Object[] { "DatumVast", System.DateTime.Today.ToString("d MMMM yyyy") });
            pubdtBladwijzers.Rows.Add(new Object[] { "DatumKort", System.DateTime.Today.ToShortDateString() });
            pubdtBladwijzers.Rows.Add(new Object[] { "DatumVastUitgeschreven", System.DateTime.Today.ToString("dddd d MMMM yyyy") });
            pubdtBladwijzers.Rows.Add(new Object[] { "Greeting", "Met vriendelijke groet, " });
            // Sender always comes from the first row of Program.dtGebruikers, whatever signer
            // pubOndertekenaar selects.
            pubdtBladwijzers.Rows.Add(new Object[] { "Sender", Program.dtGebruikers.Rows[0]["GebruikerOndertekenaar"].ToString() });

            string[,] Bladwijzers;
            if (pubAfspraakNummer > -1)
            {
                // Left outer joins keep the appointment row when its location or doctor is
                // missing, and those columns are then DBNull. Rows[0] is read without a count
                // check, so an unknown appointment number throws.
                DataTable dtAfspraak = DataTabellen.dtAlgemeen("Select Afspraken.*, Locaties.*, Artsen.*  from BS" + ZendatixUtil.Program.VestigingString + "Afspraken as Afspraken " +
                    " left outer join BS" + ZendatixUtil.Program.VestigingString + "Locaties as Locaties " +
                        " on Afspraken.AfsprLocatie = Locaties.LocatieNummer " +
                    " left outer join BS" + ZendatixUtil.Program.VestigingString + "Artsen as Artsen " +
                       " on Afspraken.ArtsNummer = Artsen.ArtsNummer " +
                    " where AfspraakNummer = " + pubAfspraakNummer.ToString() + ";");
                // A caller-set patient number takes precedence. Otherwise the appointment supplies
                // it, which is why this section runs before the patient section.
                if (pubPatientNummer == -1)
                {
                    pubPatientNummer = System.Convert.ToInt32(dtAfspraak.Rows[0]["PatientNummer"]);
                }
                System.DateTime dAfspraakDatum = System.Convert.ToDateTime(dtAfspraak.Rows[0]["AfsprDatum"]);
                // Values added as objects are stored in the string columns. DBNull, for example an
                // empty AfsprOpmerking, comes out as an empty string in the final array.
                pubdtBladwijzers.Rows.Add(new Object[] { "ArtsNummer", dtAfspraak.Rows[0]["ArtsNummer"] });
                pubdtBladwijzers.Rows.Add(new Object[] { "ArtsNaam", dtAfspraak.Rows[0]["ArtsNaam"].ToString() });
                pubdtBladwijzers.Rows.Add(new Object[] { "ArtsRoepnaam", dtAfspraak.Rows[0]["ArtsRoepnaam"].ToString() });
                pubdtBladwijzers.Rows.Add(new Object[] { "AfspraakDatum", dAfspraakDatum.ToShortDateString() });
                pubdtBladwijzers.Rows.Add(new Object[] { "AfspraakDatumU", dAfspraakDatum.ToString("dd MMMM yyyy") });
                pubdtBladwijzers.Rows.Add(new Object[] { "AfspraakOpmerking", dtAfspraak.Rows[0]["AfsprOpmerking"] });
                pubdtBladwijzers.Rows.Add(new Object[] { "AfspraakDuur", dtAfspraak.Rows[0]["AfsprDuur"] });


                // The time is converted through its text form, so any stored value whose text
                // parses as a date or time works. Only the time of day is used.
                DateTime dAfspraakTijd = Convert.ToDateTime(dtAfspraak.Rows[0]["AfsprTijd"].ToString());
                pubdtBladwijzers.Rows.Add(new Object[] { "AfspraakTijd", dAfspraakTijd.ToShortTimeString() });
                // Day names are forced to nl-NL, whatever the current culture is.
                pubdtBladwijzers.Rows.Add(new Object[]{
                    "AfspraakDag", dAfspraakDatum.ToString("dddd",new System.Globalization.CultureInfo("nl-NL"))});
                pubdtBladwijzers.Rows.Add(new Object[]{
                    "AfspraakDagKort", dAfspraakDatum.ToString("ddd",new System.Globalization.CultureInfo("nl-NL"))});
            }
            
            if (pubPatientNummer > -1)
            {
                DataTable dtPatient = DataTabellen.dtAlgemeen("Select * from BS" + ZendatixUtil.Program.VestigingString + "Patient where PatientNummer = " + pubPatientNummer.ToString());
                string sPatientNaam = dtPatient.Rows[0]["PatientAchternaam"].ToString();
                string sVoorvoegsel = dtPatient.Rows[0]["PatientVoorvoegsel"].ToString();
                // The prefix gets a capital first letter and the rest in lower case, then goes
                // before the surname. Example: prefix VAN DER and surname Berg give Van der Berg.
                if (sVoorvoegsel.Trim().Length > 0)
                {
                    sPatientNaam = sVoorvoegsel.Substring(0, 1).ToUpper() + sVoorvoegsel.Substring(1).ToLower() + " " + sPatientNaam;
                }

                string sGeslacht = dtPatient.Rows[0]["PatientGeslacht"].ToString();
                // Only m or M yields heer; any other value, including empty, yields mevrouw. With
                // gender m and the example above, Salutation becomes heer Van der Berg.
                if (sGeslacht.ToLower() == "m")
                {
                    sPatientNaam = "heer " + sPatientNaam;
                }
                else
                {
                    sPatientNaam = "mevrouw " + sPatientNaam;
                }

                // An empty surname is left as it is. The try below replaces this value with
                // PatientNaam when that column exists and is not empty.
                string sPatientNaamComp = dtPatient.Rows[0]["PatientAchternaam"].ToString();
                if (sPatientNaamComp.Length > 0) sPatientNaamComp = sPatientNaamComp.Substring(0, 1).ToUpper() + sPatientNaamComp.Substring(1);
                try

                {

                    sPatientNaamComp = dtPatient.Rows[0]["PatientNaam"].ToString().Substring(0, 1).ToUpper() +
                        dtPatient.Rows[0]["PatientNaam"].ToString().Substring(1);
                }
                catch
                { }
                pubdtBladwijzers.Rows.Add(new Object[] { "PatientNummer", dtPatient.Rows[0]["PatientNummer"].ToString() });
                // Attn and every PatientNaamCompleet key carry the same value.
                pubdtBladwijzers.Rows.Add(new Object[] { "Attn", sPatientNaamComp });
                pubdtBladwijzers.Rows.Add(new Object[] { "Salutation", sPatientNaam });
                pubdtBladwijzers.Rows.Add(new Object[] { "PatientNaamCompleet", sPatientNaamComp });
                pubdtBladwijzers.Rows.Add(new Object[] { "PatientNaamCompleet01", sPatientNaamComp });
                pubdtBladwijzers.Rows.Add(new Object[] { "PatientNaamCompleet02", sPatientNaamComp });
                pubdtBladwijzers.Rows.Add(new Object[] { "PatientNaamCompleet03", sPatientNaamComp });
                pubdtBladwijzers.Rows.Add(new Object[] { "PatientNaamCompleet04", sPatientNaamComp });
                pubdtBladwijzers.Rows.Add(new Object[] { "PatientNaamCompleet05", sPatientNaamComp });
                pubdtBladwijzers.Rows.Add(new Object[] { "PatientNaamCompleet06", sPatientNaamComp });
                pubdtBladwijzers.Rows.Add(new Object[] { "PatientNaamCompleet07", sPatientNaamComp });
                pubdtBladwijzers.Rows.Add(new Object[] { "PatientNaamCompleet08", sPatientNaamComp });
                pubdtBladwijzers.Rows.Add(new Object[] { "PatientNaamCompleet09", sPatientNaamComp });
                pubdtBladwijzers.Rows.Add(new Object[] { "PatientAchternaam", dtPatient.Rows[0]["PatientAchternaam"].ToString() });
                // Convert.ToDateTime throws on a DBNull birth date, which ends the whole call.
                pubdtBladwijzers.Rows.Add(new Object[] { "PatientGeboorteDatum", System.Convert.ToDateTime(dtPatient.Rows[0]["PatientGeboorteDatum"]).ToShortDateString() });
                pubdtBladwijzers.Rows.Add(new Object[] { "PatientGeboorteDatumU", System.Convert.ToDateTime(dtPatient.Rows[0]["PatientGeboorteDatum"]).ToString("d MMMM yyyy") });
                pubdtBladwijzers.Rows.Add(new Object[] { "Contact_DateOfBirth", System.Convert.ToDateTime(dtPatient.Rows[0]["PatientGeboorteDatum"]).ToShortDateString() });
                pubdtBladwijzers.Rows.Add(new Object[] { "PatientMaatschappelijkeNaam", dtPatient.Rows[0]["PatientMaatschappelijkeNaam"].ToString() });
                pubdtBladwijzers.Rows.Add(new Object[] { "PatientOpmerking", dtPatient.Rows[0]["PatientOpmerking"].ToString() });
                pubdtBladwijzers.Rows.Add(new Object[] { "PatientEmailAdres", dtPatient.Rows[0]["PatientEmail"].ToString() });
                pubdtBladwijzers.Rows.Add(new Object[] { "PatientVoorvoegsel", sVoorvoegsel });
                pubdtBladwijzers.Rows.Add(new Object[] { "PatientEchtgenoot", dtPatient.Rows[0]["PatientEchtgenoot"].ToString() });
                pubdtBladwijzers.Rows.Add(new Object[] { "PatientVoorletters", dtPatient.Rows[0]["PatientVoorletters"].ToString() });
                pubdtBladwijzers.Rows.Add(new Object[] { "PatientBSN", dtPatient.Rows[0]["PatientSofi"].ToString() });
                pubdtBladwijzers.Rows.Add(new Object[] { "PatientGeslacht", sGeslacht });
                pubdtBladwijzers.Rows.Add(new Object[] { "PatientCodeNaamGebruik", dtPatient.Rows[0]["PatientCodeNaamGebruik"].ToString() });

                pubdtBladwijzers.Rows.Add(new Object[] { "PatientVoornaam", dtPatient.Rows[0]["PatientVoornaam"].ToString() });

                // An explicit address number selects that row by PAdrNummer alone. Otherwise the
                // patient's address with the latest PAdrDatumIngang comes first.
                string sPatientAdresSQL = "Select * from BS" + ZendatixUtil.Program.VestigingString + "PatientAdres where PAdrNummer = " + pubPatientAdresNummer.ToString();
                if (pubPatientAdresNummer == -1)
                {
                    sPatientAdresSQL = "Select * from BS" + ZendatixUtil.Program.VestigingString + "PatientAdres where PatientNummer = " + pubPatientNummer.ToString() + " order by PAdrDatumIngang DESC;";
                }
                DataTable dtPatientAdres = DataTabellen.dtAlgemeen(sPatientAdresSQL);
                // Without an address row none of the address keys are added at all.
                if (dtPatientAdres.Rows.Count > 0)
                {
                    string sStraatNaam = dtPatientAdres.Rows[0]["PAdrStraat"].ToString();
                    string sHuisNummer = dtPatientAdres.Rows[0]["PAdrHuisNummer"].ToString();
                    string sHuisNummerToev = dtPatientAdres.Rows[0]["PAdrHuisnummertoevoeging"].ToString();
                    // The parts are joined with single spaces even when a part is empty. Example:
                    // Dorpsstraat and 12 with no addition give Dorpsstraat 12 followed by a
                    // trailing space.
                    string sStraatAdresCompleet = sStraatNaam + " " + sHuisNummer + " " + sHuisNummerToev;
                    string sPostcode = dtPatientAdres.Rows[0]["PAdrPostcode"].ToString().Trim().ToUpper();
                    // Only a six-character code is split after four characters, so 1234ab becomes
                    // 1234 AB. Codes of any other length stay trimmed and upper-cased.
                    if (sPostcode.Length == 6)
                    {
                        sPostcode = sPostcode.Substring(0, 4) + " " + sPostcode.Substring(4, 2);
                    }
                    pubdtBladwijzers.Rows.Add(new Object[] { "Address", sStraatAdresCompleet });
                    pubdtBladwijzers.Rows.Add(new Object[] { "ZipCode", sPostcode });
                    pubdtBladwijzers.Rows.Add(new Object[] { "Zipcode", sPostcode });
                    pubdtBladwijzers.Rows.Add(new Object[] { "Contact_Zipcode", sPostcode });
                    pubdtBladwijzers.Rows.Add(new Object[] { "City", dtPatientAdres.Rows[0]["PAdrPlaats"].ToString() });
                    pubdtBladwijzers.Rows.Add(new Object[] { "Company_City", dtPatientAdres.Rows[0]["PAdrPlaats"].ToString() });
                    pubdtBladwijzers.Rows.Add(new Object[] { "Straatnaam", sStraatNaam });
                    pubdtBladwijzers.Rows.Add(new Object[] { "Huisnummer", sHuisNummer });
                    pubdtBladwijzers.Rows.Add(new Object[] { "HuisnummerToevoeging", sHuisNummerToev });
                    pubdtBladwijzers.Rows.Add(new Object[] { "Land", dtPatientAdres.Rows[0]["PAdrLand"].ToString() });
                    pubdtBladwijzers.Rows.Add(new Object[] { "Telefoon1", dtPatientAdres.Rows[0]["PAdrTelefoon1"].ToString() });
                    pubdtBladwijzers.Rows.Add(new Object[] { "Telefoon2", dtPatientAdres.Rows[0]["PAdrTelefoon2"].ToString() });
                    pubdtBladwijzers.Rows.Add(new Object[] { "Telefoon3", dtPatientAdres.Rows[0]["PAdrTelefoon3"].ToString() });
                    pubdtBladwijzers.Rows.Add(new Object[] { "TelefoonExtra", dtPatientAdres.Rows[0]["PAdrTelefoonExtra"].ToString() });
                    pubdtBladwijzers.Rows.Add(new Object[] { "TelefoonOpmerking", dtPatientAdres.Rows[0]["PAdrTelefoonOpm"].ToString() });
                    pubdtBladwijzers.Rows.Add(new Object[] { "StraatAdresCompleet", sStraatAdresCompleet });
                    pubdtBladwijzers.Rows.Add(new Object[] { "Postcode", sPostcode });
                    pubdtBladwijzers.Rows.Add(new Object[] { "Plaats", dtPatientAdres.Rows[0]["PAdrPlaats"].ToString() });
                }
                // A pharmacy number from the caller wins. Otherwise PatientApotheek is used, and a
                // DBNull or non-numeric value leaves -1, so the pharmacy step is skipped.
                if (pubApotheek == -1)
                {
                    try
                    {
                        pubApotheek = System.Convert.ToInt32(dtPatient.Rows[0]["PatientApotheek"]);
                    }
                    catch { }
                }
                // Each active definition appears once, joined with this patient's stored content.
                // A definition without content gets a DBNull BladwijzerInhoud, which becomes empty
                // text below.
                DataTable dtBladwijzers = DataTabellen.dtAlgemeen("Select Definitie.*, Bladwijzer.* from BS" + ZendatixUtil.Program.VestigingString + "PatientBladwijzerDefinitie as Definitie " +
                   " left outer join " +
                   " (Select * from BS" + ZendatixUtil.Program.VestigingString + "PatientBladwijzerInhoud " +
                   " where PatientNummer = " + pubPatientNummer.ToString() + ") as Bladwijzer " +
                   " on Definitie.BladwijzerDefinitieNummer = Bladwijzer.BladwijzerDefinitieNummer where Definitie.BladwijzerDefinitieActief = true;");
                for (int i = 0; i < dtBladwijzers.Rows.Count; i++)
                {
                    // Type 2 stores a choice number as its content. That number is looked up in
                    // PatientBladwijzerKeuzes, and the choice name becomes the value. Rows[0] is
                    // read without a count check.
                    if (dtBladwijzers.Rows[i]["BladwijzerDefinitieType"].ToString() == "2")
                    {

                        string sBladwijzerInhoud = dtBladwijzers.Rows[i]["BladwijzerInhoud"].ToString();
                        if (sBladwijzerInhoud != "")
                        {
                            DataTable dtKeuzes = DataTabellen.dtAlgemeen("Select * from BS" + ZendatixUtil.Program.VestigingString + "PatientBladwijzerKeuzes " +
                                " where BladwijzerKeuzeNummer = " + sBladwijzerInhoud);
                            pubdtBladwijzers.Rows.Add(new Object[] { dtBladwijzers.Rows[i]["BladwijzerDefinitieNaam"].ToString(), dtKeuzes.Rows[0]["BladwijzerKeuzeNaam"] });
                        }
                        else
                        {
                            pubdtBladwijzers.Rows.Add(new Object[] { dtBladwijzers.Rows[i]["BladwijzerDefinitieNaam"].ToString(), "" });
                        }
                    }
                    else if (Convert.ToBoolean(dtBladwijzers.Rows[i]["BladwijzerDefinitieDatumVeld"]))
                    {
                        // Date definitions produce three keys from the definition name. Example:
                        // Controle gives ControleDagNaam, ControleDatum and Controle itself. The
                        // day name uses the current culture.
                        string sDagNaam = dtBladwijzers.Rows[i]["BladwijzerDefinitieNaam"].ToString() + "DagNaam";
                        string sDatum = dtBladwijzers.Rows[i]["BladwijzerDefinitieNaam"].ToString() + "Datum";
                        try
                        {
                            string sDagBladwijzer = Convert.ToDateTime(dtBladwijzers.Rows[i]["BladwijzerInhoud"]).ToString("dddd");
                            pubdtBladwijzers.Rows.Add(new Object[] { sDagNaam, sDagBladwijzer });
                            string sDatumBladwijzer = Convert.ToDateTime(dtBladwijzers.Rows[i]["BladwijzerInhoud"]).ToShortDateString();
                            pubdtBladwijzers.Rows.Add(new Object[] { sDatum, sDatumBladwijzer });
                            pubdtBladwijzers.Rows.Add(new Object[] { dtBladwijzers.Rows[i]["BladwijzerDefinitieNaam"].ToString(), Convert.ToDateTime(dtBladwijzers.Rows[i]["BladwijzerInhoud"]).ToString("d MMMM yyyy") });
                        }
                        catch
                        {
                            // If the content does not convert to a date, including empty content,
                            // only the DagNaam key is added, with empty text. The Datum key and
                            // the plain-name key are then absent.
                            pubdtBladwijzers.Rows.Add(new Object[] { sDagNaam, "" });
                        }
                    }
                    else
                    {
                        // Other definitions pass their stored content through as text.
                        pubdtBladwijzers.Rows.Add(new Object[]{
                            dtBladwijzers.Rows[i]["BladwijzerDefinitieNaam"].ToString(),
                            dtBladwijzers.Rows[i]["BladwijzerInhoud"].ToString()});
                    }
                }
            }
            // This runs whether or not a patient was loaded, using the caller's or the patient's
            // pharmacy number.
            if (pubApotheek > -1)
            {
                DataTable dtApotheek = DataTabellen.dtAlgemeen("Select * from BSccApotheken where ApotheekNummer = " + pubApotheek.ToString());
                if (dtApotheek.Rows.Count > 0)
                {
                    pubdtBladwijzers.Rows.Add(new Object[] { "ApotheekRoepnaam", dtApotheek.Rows[0]["ApotheekRoepnaam"].ToString() });
                    pubdtBladwijzers.Rows.Add(new Object[] { "ApotheekNaam", dtApotheek.Rows[0]["ApotheekNaam"].ToString() });
                    pubdtBladwijzers.Rows.Add(new Object[] { "ApotheekAdres", dtApotheek.Rows[0]["ApotheekAdres"].ToString() });
                    pubdtBladwijzers.Rows.Add(new Object[] { "ApotheekPostcode", dtApotheek.Rows[0]["ApotheekPostcode"].ToString() });
                    pubdtBladwijzers.Rows.Add(new Object[] { "ApotheekPlaats", dtApotheek.Rows[0]["ApotheekPlaats"].ToString() });
                    pubdtBladwijzers.Rows.Add(new Object[] { "ApotheekTelefax", dtApotheek.Rows[0]["ApotheekTelefax"].ToString() });
                    pubdtBladwijzers.Rows.Add(new Object[] { "ApotheekTelefoon", dtApotheek.Rows[0]["ApotheekTelefoon"].ToString() });
                    pubdtBladwijzers.Rows.Add(new Object[] { "ApotheekEmail", dtApotheek.Rows[0]["ApotheekEmail"].ToString() });
                    pubdtBladwijzers.Rows.Add(new Object[] { "ApotheekAGB", dtApotheek.Rows[0]["ApotheekAGB"].ToString() });
                    pubdtBladwijzers.Rows.Add(new Object[] { "ApotheekActief", dtApotheek.Rows[0]["ApotheekActief"].ToString() });
                }
            }
            // Signer keys are added only for an explicit pubOndertekenaar, and Function repeats
            // OndertekenaarFunctie.
            if (pubOndertekenaar > -1)
            {
                DataTable dtOndertekenaar = DataTabellen.dtAlgemeen("Select * from BS" + ZendatixUtil.Program.VestigingString + "Ondertekenaars where OndertekenaarNummer = " + pubOndertekenaar.ToString());
                if (dtOndertekenaar.Rows.Count > 0)
                {
                    pubdtBladwijzers.Rows.Add(new Object[] { "OndertekenaarRoepnaam", dtOndertekenaar.Rows[0]["Roepnaam"].ToString() });
                    pubdtBladwijzers.Rows.Add(new Object[] { "OndertekenaarNaam", dtOndertekenaar.Rows[0]["OndertekenaarNaam"].ToString() });
                    pubdtBladwijzers.Rows.Add(new Object[] { "OndertekenaarFunctie", dtOndertekenaar.Rows[0]["OndertekenaarFunctie"].ToString() });
                    pubdtBladwijzers.Rows.Add(new Object[] { "OndertekenaarActief", dtOndertekenaar.Rows[0]["OndertekenaarActief"].ToString() });
                    pubdtBladwijzers.Rows.Add(new Object[] { "Function", dtOndertekenaar.Rows[0]["OndertekenaarFunctie"].ToString() });

                }
            }

            // Names are not checked for uniqueness, so a custom definition with a built-in name
            // appears twice. The array keeps every row in insertion order, with the name in column
            // 0 and the content in column 1.
            Bladwijzers = new string[pubdtBladwijzers.Rows.Count, 2];
            for (int i = 0; i < pubdtBladwijzers.Rows.Count; i++)
            {
                Bladwijzers[i, 0] = pubdtBladwijzers.Rows[i][0].ToString();
                Bladwijzers[i, 1] = pubdtBladwijzers.Rows[i][1].ToString();
            }


            return Bladwijzers;
        }

    }
}
