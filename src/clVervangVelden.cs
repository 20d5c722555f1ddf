/*
 * Builds the values behind the %VeldNaam% placeholders used in letters and mails. Each public
 * stringVeld property first reads one of the private loader properties: PatientTabel,
 * AfspraakTabel, ArtsTabel, GebruikerTabel, CRMCustomerTabel or ZorgSubTraject. The loader fills
 * the shared DataTable field it belongs to and returns a stub carrying the table name. The getter
 * then reads Rows[0] of that table into VeldInhoud. The keys PatientNummer, AfspraakNummer,
 * CRMCustomer, ArtsNummer and pubZorgSubTrajectNummer pick the row, and -1 makes a loader take the
 * first row of the table instead. VervangVelden collects every field through VindVelden and
 * substitutes them into a text.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace BeterSysUtil
{
    /// <summary>
    /// VindVelden finds the public stringVeld properties by reflection, so a new property of that
    /// type becomes a placeholder without being registered anywhere. Each one is read once per
    /// VervangVelden call.
    /// </summary>
    public class clVervangVelden
    {
        /// <summary>
        /// Defaults to 0, unlike the other keys, which start at -1. VindVelden.VindenVelden turns 0
        /// into -1 before reading fields. PatientTabel treats 0 as unknown and -1 as "first row of
        /// the table".
        /// </summary>
        public int PatientNummer { get; set; } 
        public int HuisartsNummer
        {
            get { return _HuisartsNummer; }
            set { _HuisartsNummer = value; }
        }
        public int AfspraakNummer
        {
            get { return _AfspraakNummer; }
            set { _AfspraakNummer = value; }
        }
        public int CRMCustomer
        {
            get { return _CRMCustomer; }
            set { _CRMCustomer = value; }
        }
        /// <summary>
        /// Row caches filled by the loader properties. Getters that read Rows[0] without a count
        /// check throw IndexOutOfRangeException when a query returns no row.
        /// </summary>
        private DataTable dtPatient = new DataTable();
        private DataTable dtAfspraak = new DataTable();
        private DataTable dtCRMCustomer = new DataTable();
        private DataTable dtArts = new DataTable();
        private DataTable dtGebruiker = new DataTable();

        /// <summary>
        /// -1 means no record chosen. The loaders then query the first row of the table, so
        /// templates still show sample content.
        /// </summary>
        private int _ArtsNummer = -1;
        private int _AfspraakNummer = -1;
        private int _CRMCustomer = -1;
        private int _HuisartsNummer = -1;
        
        public int ArtsNummer
        {
            get { return _ArtsNummer; }
            set { _ArtsNummer = value; }
        }

        private DataTable dtZorgSubTraject = new DataTable();
        /// <summary>
        /// At the default -1, ZorgSubTraject loads the first row of ZorgSubTrajecten; any other
        /// value loads the row with that number.
        /// </summary>
        private int prvZorgSubTrajectNummer = -1;
        public int pubZorgSubTrajectNummer
        {
            get { return prvZorgSubTrajectNummer; }
            set { prvZorgSubTrajectNummer = value; }
        }
        public stringVeld zstDeclaratieCode
        {
            get
            {
                // Reading ZorgSubTraject runs its query every time, so this getter always works on
                // a freshly loaded dtZorgSubTraject before indexing Rows[0].
                var zstRet = ZorgSubTraject;
                zstRet.VeldNaam = "DeclaratieCode";
                zstRet.Tabelnaam = "ZorgSubTrajecten";
                zstRet.VeldInhoud = dtZorgSubTraject.Rows[0]["ZorgSubTrajectGrouperDeclaratieCode"].ToString() ;
                zstRet.Toelichting = "De door de grouper teruggegeven declaratiecode";
                return zstRet;
            }
            set
            {

            }
        }
        public stringVeld zstDeclaratieBedrag
        {
            get
            {
                var zstRet = ZorgSubTraject;
                zstRet.VeldNaam = "DeclaratieBedrag";
                zstRet.Tabelnaam = "ZorgSubTrajecten";
                double Totaal = Convert.ToDouble(dtZorgSubTraject.Rows[0]["ZorgSubTrajectKosten"]) + Convert.ToDouble(dtZorgSubTraject.Rows[0]["ZorgSubTrajectHonorarium"]);
                zstRet.VeldInhoud = "E " + (Totaal / 100).ToString("n2");

                zstRet.Toelichting = "Kosten + Honorarium voor deze declaratiecode";
                return zstRet;
            }
            set
            {

            }
        }
        public stringVeld zstIntegraal
        {
            get
            {
                var zstRet = ZorgSubTraject;
                zstRet.VeldNaam = "DeclaratieIntegraal";
                zstRet.Tabelnaam = "ZorgSubTrajecten";
                // "Onbekend" is the fallback. The empty catch keeps it when the row, the column or
                // the numeric conversion fails, so this field never throws on bad data.
                zstRet.VeldInhoud = "Onbekend";

                try
                {
                    zstRet.VeldInhoud = "E " + (Convert.ToDouble(dtZorgSubTraject.Rows[0]["ZorgSubTrajectIntegraal"]) / 100).ToString("n2");
                }
                catch { }
                zstRet.Toelichting = "Integraal bedrag voor deze declaratiecode";
                return zstRet;
            }
            set
            {

            }
        }
        public stringVeld zstDeclaratieTeBetalen
        {
            get
            {
                var zstRet = ZorgSubTraject;
                zstRet.VeldNaam = "DeclaratieTeBetalenBedrag";
                zstRet.Tabelnaam = "ZorgSubTrajecten";
                // Same cents-to-euros conversion as zstDeclaratieBedrag: 4250 becomes "E 42.50" in
                // invariant-style formatting.
                double Totaal = Convert.ToDouble(dtZorgSubTraject.Rows[0]["ZorgSubTrajectTeBetalen"]);
                zstRet.VeldInhoud = "E " + (Totaal / 100).ToString("n2");
                zstRet.Toelichting = "Door de patient te betalen bedrag waarna een incassostop wordt gezet";
                return zstRet;
            }
            set
            {

            }
        }
        public stringVeld zstDeclaratieVergoeding
        {
            get
            {
                var zstRet = ZorgSubTraject;
                zstRet.VeldNaam = "DeclaratieVergoedBedrag";
                zstRet.Tabelnaam = "ZorgSubTrajecten";
                double Totaal = Convert.ToDouble(dtZorgSubTraject.Rows[0]["DeclaratieVergoedBedrag"]);
                // Zero is treated as not yet known. A value of 0 shows "Onbekend", while 2500
                // shows "E 25.00".
                if (Totaal != 0)
                {
                    zstRet.VeldInhoud = "E " + (Totaal / 100).ToString("n2");
                }
                else
                {
                    zstRet.VeldInhoud = "Onbekend";

                }
                zstRet.Toelichting = "Door de patient te betalen bedrag waarna een incassostop wordt gezet";
                return zstRet;
            }
            set
            {

            }
        }

        public stringVeld zstDeclaratiePeriode
        {
            get
            {
                var zstRet = ZorgSubTraject;
                zstRet.VeldNaam = "DeclaratiePeriode";
                zstRet.Tabelnaam = "ZorgSubTrajecten";
                // Both dates must be present, because Convert.ToDateTime throws on DBNull. The
                // result is the two short dates, in the current culture's format, joined by " tot
                // ".
                DateTime dtStart = Convert.ToDateTime(dtZorgSubTraject.Rows[0]["ZorgSubTrajectStartDatum"]);
                DateTime dtEind = Convert.ToDateTime(dtZorgSubTraject.Rows[0]["ZorgSubTrajectEindDatum"]);
                zstRet.VeldInhoud = dtStart.ToShortDateString() + " tot " + dtEind.ToShortDateString();
                zstRet.Toelichting = "De start en einddatum van het zorgsubtraject";
                return zstRet;
            }
            set
            {

            }
        }

        #region Patient
        /// <summary>
        /// Geeft de voorvoegsel en achternaam van de patient terug (van den Bosch)
        /// </summary>
        public stringVeld patientnaam
        {
            get
            {
                // Reading PatientTabel makes sure dtPatient is loaded before Rows[0] is used here.
                // The stub it returns gets its fields overwritten below.
                var zstRet = PatientTabel;
                zstRet.VeldNaam = "PatientNaam";
                zstRet.Tabelnaam = "Patient";
                // Trim removes the joining space when there is no voorvoegsel. "van den" + " " +
                // "Bosch" gives "van den Bosch", and "" + " " + "Bosch" gives "Bosch".
                zstRet.VeldInhoud = (dtPatient.Rows[0]["PatientVoorvoegsel"].ToString() + " " + dtPatient.Rows[0]["PatientAchternaam"].ToString()).Trim();
                zstRet.Toelichting = "De achternaam (eigennaam) van de patient inclusief voorvoegsels voorafgaand aan de achternaam (van den Bosch)";
                return zstRet;
            }
            set
            {

            }
        }

        /// <summary>
        /// Geeft het patientnummer terug
        /// </summary>
        public stringVeld patientnummer
        {
            get
            {
                var zstRet = PatientTabel;
                zstRet.VeldNaam = "PatientNummer";
                zstRet.Tabelnaam = "Patient";
                zstRet.VeldInhoud = dtPatient.Rows[0]["PatientNummer"].ToString();
                zstRet.Toelichting = "Patientnummer zoals in BeterSys gebruikt";
                return zstRet;
            }
        }
        /// <summary>
        /// Geeft de geboortedatum van de patient terug
        /// </summary>
        public stringVeld patientgeboortedatum
        {
            get
            {
                var zstRet = PatientTabel;
                zstRet.VeldNaam = "PatientGeboorteDatum";
                zstRet.Tabelnaam = "Patient";
                // Prints a two-digit day, the current culture's abbreviated month name and a
                // four-digit year, joined by hyphens. A DBNull birth date throws.
                zstRet.VeldInhoud = Convert.ToDateTime(dtPatient.Rows[0]["PatientGeboorteDatum"]).ToString("dd-MMM-yyyy");
                zstRet.Toelichting = "Geboortedatum patient";
                return zstRet;
            }
        }
        public stringVeld patientachternaam
        {
            get
            {
                var zstRet = PatientTabel;
                zstRet.VeldNaam = "PatientAchterNaam";
                zstRet.Tabelnaam = "Patient";
                zstRet.VeldInhoud = dtPatient.Rows[0]["PatientAchternaam"].ToString().Trim();
                // Capitalises only the first character and leaves the rest as stored. An empty
                // surname is left as it is.
                if (zstRet.VeldInhoud.Length > 0)
                {
                    zstRet.VeldInhoud = zstRet.VeldInhoud.Substring(0, 1).ToUpper() + zstRet.VeldInhoud.Substring(1);
                }
                zstRet.Toelichting = "De achternaam (eigennaam) van de patient zonder voorvoegsels voorafgaand aan de achternaam";
                return zstRet;
            }
            set
            {

            }
        }

        /// <summary>
        /// geeft de voorvoegsel en achternaam van de patient terug, lowercase voorvoegsel (van den Bosch)
        /// </summary>
        public stringVeld patientaanhefnaam
        {
            get
            {
                var zstRet = PatientTabel;
                zstRet.VeldNaam = "PatientAanhefNaam";
                zstRet.Tabelnaam = "Patient";
                // Only the voorvoegsel is lowercased, so a stored "Van Den" with "Bosch" becomes
                // "van den Bosch". An empty voorvoegsel is trimmed away as in patientnaam.
                zstRet.VeldInhoud = (dtPatient.Rows[0]["PatientVoorvoegsel"].ToString().ToLower() + " " + dtPatient.Rows[0]["PatientAchternaam"].ToString()).Trim();
                zstRet.Toelichting = "De achternaam (eigennaam) van de patient inclusief voorvoegsels voorafgaand aan de achternaam (van den Bosch)";
                return zstRet;
            }
            set
            {

            }
        }

        
        /// <summary>
        /// Bevat het patient email adres of een lege string als dit niet bekend is
        /// </summary>
        public stringVeld patientemail
        {
            get
            {
                var zstRet = PatientTabel;
                zstRet.VeldNaam = "PatientEmailAdres";
                zstRet.Tabelnaam = "Patient";
                // DBNull.ToString() yields an empty string, which is how an unknown address ends
                // up empty, as the summary states.
                zstRet.VeldInhoud = dtPatient.Rows[0]["PatientEmail"].ToString().ToLower();
                zstRet.Toelichting = "Het email adres van de patient";
                return zstRet;
            }
            set
            {

            }
        }
        /// <summary>
        /// Voor alle gender neutrale geslachtsveldnamen wordt uitgegaan dat in de class altijd het verplichte geslacht wordt ingevuld zonder dus Onbekend.
        /// </summary>
        public stringVeld patientgeslacht
        {
            get
            {
                var zstRet = PatientTabel;
                zstRet.VeldNaam = "PatientGeslacht";
                zstRet.Tabelnaam = "Patient";
                string Geslacht = "mevrouw";
                // Only "v" or "V" selects "mevrouw". Any other value, including an empty or DBNull
                // column, yields "heer".
                if (dtPatient.Rows[0]["PatientGeslacht"].ToString().ToLower() != "v")
                {
                    Geslacht = "heer";
                }
                zstRet.VeldInhoud = Geslacht;
                zstRet.Toelichting = "Het aanhef geslacht van de patient (heer of mevrouw)";
                return zstRet;
            }
            set
            {

            }
        }
        public stringVeld patientgeslachtU
        {
            get
            {
                var zstRet = PatientTabel;
                zstRet.VeldNaam = "PatientGeslachtU";
                zstRet.Tabelnaam = "Patient";
                string Geslacht = "Mevrouw";
                // Same rule as patientgeslacht, only capitalised.
                if (dtPatient.Rows[0]["PatientGeslacht"].ToString().ToLower() != "v")
                {
                    Geslacht = "Heer";
                }
                zstRet.VeldInhoud = Geslacht;
                zstRet.Toelichting = "Het aanhef geslacht van de patient, met een hoofdletter (Heer of Mevrouw)";
                return zstRet;
            }
            set
            {

            }
        }

        public stringVeld patientgeslachttav
        {
            get
            {
                var zstRet = PatientTabel;
                zstRet.VeldNaam = "PatientGeslachtTAV";
                zstRet.Tabelnaam = "Patient";

                string Geslacht = "mevrouw";
                // Same "v" test as patientgeslacht, but the male form carries the article for "ter
                // attentie van" lines.
                if (dtPatient.Rows[0]["PatientGeslacht"].ToString().ToLower() != "v")
                {
                    Geslacht = "de heer";
                }
                zstRet.VeldInhoud = Geslacht;
                zstRet.Toelichting = "Het TAV geslacht van de patient (de heer of mevrouw)";
                return zstRet;
            }
            set
            {

            }
        }
        #endregion


        private stringVeld Onbekend
        {
            get
            {
                // A new object on every read, so a caller overwriting its fields never changes
                // another caller's copy. Tabelnaam is left null.
                return new stringVeld() { VeldInhoud = "Onbekend gegeven", VeldNaam = "Onbekend", Toelichting= "Een onbekend gegeven is opgevraagd, neem contact op met Helpdesk Voorbeeld" };
            }
            set
            {

            }
        }

        #region Gebruiker
        private stringVeld GebruikerTabel
        {
            get
            {
                // Queries only while the table is empty. Once a user row is found it stays cached
                // for this instance even if Program.Gebruiker changes, while a failed lookup is
                // retried on every read.
                if (dtGebruiker == null || dtGebruiker.Rows.Count == 0)
                {
                    // Backslashes and single quotes in the user name are doubled before being
                    // placed inside the quoted literal. The "" + prefix turns a null user name
                    // into an empty string.
                    var qry = @"Select * from BSccGebruikers where GebruikersNaam = '" + ("" + ScriptaUtil.Program.Gebruiker).Replace("\\", "\\\\").Replace("'", "''") + "';";
                    dtGebruiker = DataTabellen.dtAlgemeen(qry);
                }
                return new stringVeld { Tabelnaam = "Gebruikers" };
            }
            set
            {

            }
        }
        /// <summary>
        /// Geeft de ondertekenaar terug zoals deze in de gebruikerinstelmedijk staat, of een melding dat de ondertekenaar niet kon  worden gevonden
        /// </summary>
        public stringVeld gebruikerondertekenaar
        {
            get
            {
                var zstRet = GebruikerTabel;
                zstRet.Toelichting = "De ondertekening van brieven door gebruiker";
                zstRet.VeldNaam = "gebruikerondertekenaar";
                // No matching user gives a readable message containing the user name instead of an
                // index exception.
                if (dtGebruiker.Rows.Count==0)
                {
                    zstRet.VeldInhoud = "Ondertekenaar niet beschikbaar(" + ScriptaUtil.Program.Gebruiker + ")";
                }
                else
                {
                    zstRet.VeldInhoud = dtGebruiker.Rows[0]["GebruikerOndertekenaar"].ToString();
                }
                return zstRet;
            }
        }

        public stringVeld crmgebruikerondertekenaar
        {
            get
            {
                var zstRet = GebruikerTabel;
                zstRet.Toelichting = "De ondertekening van brieven door gebruiker";
                zstRet.VeldNaam = "CRMGebruikerOndertekenaar";
                if (dtGebruiker.Rows.Count == 0)
                {
                    zstRet.VeldInhoud = "Ondertekenaar niet beschikbaar(" + ScriptaUtil.Program.Gebruiker + ")";
                }
                else
                {
                    zstRet.VeldInhoud = dtGebruiker.Rows[0]["GebruikerOndertekenaar"].ToString();
                }
                // The content is identical to gebruikerondertekenaar. The CRMVeld flag makes
                // VindenVelden list this field only when ToonCRMVelden is true.
                zstRet.CRMVeld = true;
                return zstRet;
            }
        }
        #endregion

        #region arts
        private stringVeld ArtsTabel
        {
            get
            {
                // Loads only while dtArts is empty, so setting ArtsNummer after any doctor field
                // has been read keeps the earlier doctor.
                if (dtArts == null || dtArts.Rows.Count == 0)
                {
                    var qry = "Select * from BS" + ScriptaUtil.Program.VestigingString + "Artsen where ArtsNummer = " + ArtsNummer.ToString() ;
                    // A 0 shows a warning first. Then both 0 and -1 replace the query with the
                    // first row of the table, so a 0 still produces doctor fields.
                    if (ArtsNummer == 0)
                    {
                        ScriptaUtil.ScriptaMessageBoxNew.Show("Artsnummer is niet gezet in BeterSysUtil.clVervangVelden.ArtsTabel, waarschuw Helpdesk Voorbeeld");
                    }
                    if (ArtsNummer == 0 || ArtsNummer == -1)
                    {
                        qry = "Select * from BS" + ScriptaUtil.Program.VestigingString + "Artsen Limit 0,1";
                    }
                    
                    dtArts = DataTabellen.dtAlgemeen(qry);
                }
                return new stringVeld { Tabelnaam = "Artsen" };
            }
            set
            {

            }
        }
        /// <summary>
        /// De volledige naam van de arts
        /// </summary>
        public stringVeld artsnaam
        {
            get
            {
                var zstRet = ArtsTabel;
                zstRet.Toelichting = "De volledige officiele naam van de arts, bijvoorbeeld voor ondertekenen";
                // No row check: if no doctor matches ArtsNummer, Rows[0] throws here.
                zstRet.VeldInhoud = dtArts.Rows[0]["ArtsNaam"].ToString();
                zstRet.VeldNaam = "artsnaam";
                return zstRet;
            }
            set
            {

            }
        }
        /// <summary>
        /// De naam van de arts zoals gebruikt in de communicatie
        /// </summary>
        public stringVeld behandelaarnaam
        {
            get
            {
                var zstRet = ArtsTabel;
                zstRet.Toelichting = "De naam van de behandelaar bijvoorbeeld voor bevestigingsmailtjes";
                zstRet.VeldInhoud = dtArts.Rows[0]["BehandelaarNaam"].ToString();
                zstRet.VeldNaam = "behandelaarnaam";
                return zstRet;
            }
        }

        /// <summary>
        /// De volledige roepnaam van de arts
        /// </summary>
        public stringVeld artsroepnaam
        {
            get
            {
                var zstRet = ArtsTabel;
                zstRet.Toelichting = "De intern gebruikte naam van de arts, zoals op het plannenscherm gebruikt";
                zstRet.VeldInhoud = dtArts.Rows[0]["ArtsRoepnaam"].ToString();
                zstRet.VeldNaam = "artsroepnaam";
                return zstRet;
            }
            set
            {

            }
        }
        public stringVeld artsbehandelaarNaam
        {
            get
            {
                var zstRet = ArtsTabel;
                zstRet.Toelichting = "De korte naam van de arts, wordt bijvoorbeeld in bevestigingsmailtjes gebruikt (zelfde als behandelaarnaam)";
                // Reads the same BehandelaarNaam column as behandelaarnaam, so both
                // %behandelaarnaam% and %artsbehandelaarnaam% produce the same text.
                zstRet.VeldInhoud = dtArts.Rows[0]["BehandelaarNaam"].ToString();
                zstRet.VeldNaam = "artsbehandelaarnaam";
                return zstRet;
            }
            set
            {

            }
        }

        #endregion


        #region Afspraak
        private stringVeld ZorgSubTraject
        {
            get
            {
                // Unlike the patient and doctor loaders, this one queries on every read. When no
                // row matches the number, the table is empty, and the zst getters throw on
                // Rows[0], except zstIntegraal, which catches it.
                if (prvZorgSubTrajectNummer== -1)
                {
                    var qry = "Select * from BS" + Program.VestigingString + "ZorgSubTrajecten limit 0,1";
                    dtZorgSubTraject = DataTabellen.dtAlgemeen(qry);
                    
                }
                else
                {
                    var qry = "Select * from BS" + Program.VestigingString + "ZorgSubTrajecten where ZorgSubTrajectNummer = " + prvZorgSubTrajectNummer.ToString();
                    dtZorgSubTraject = DataTabellen.dtAlgemeen(qry);
                }
                return new stringVeld { Tabelnaam = "ZorgSubTrajecten" };
            }
            set
            {

            }
        }
        private stringVeld PatientTabel
        {
            get
            {
                // A 0 returns the Onbekend object without loading. The caller then overwrites
                // VeldInhoud from whatever dtPatient already holds, and throws if it is still
                // empty.
                if (PatientNummer == 0)
                {
                    if (Program.ShowDebugMessages)
                    {
                        ScriptaUtil.ScriptaMessageBoxNew.Show("PatientNummer 0");
                    }
                    return Onbekend;
                }
                // -1 reloads the first row of the table on every read.
                if (PatientNummer == -1)
                {
                    var qry = "Select * from BS" + ScriptaUtil.Program.VestigingString + "Patient Limit 0,1;";
                    dtPatient = DataTabellen.dtAlgemeen(qry);
                }
                else
                {
                    // The null check comes first because dtPatient.Rows on a null table would
                    // throw. A real number loads only while the table is null or empty, so the
                    // first loaded patient stays cached.
                    if (dtPatient == null)
                    {
                        OpenPatient();
                    }
                    if (dtPatient.Rows.Count == 0)
                    {
                        OpenPatient();
                    }
                }
                return new stringVeld { Tabelnaam = "Patient" };
            }
            set
            {

            }
        }
        private stringVeld AfspraakTabel
        {
            get
            {
                // Number 0 returns Onbekend without loading, so the afspraak getters then read
                // dtAfspraak as it is, and with an empty table they keep the Onbekend content.
                if (AfspraakNummer == 0)
                {
                    if (Program.ShowDebugMessages)
                    {
                        ScriptaUtil.ScriptaMessageBoxNew.Show("Afspraaknummer 0 in BeterSysUtil.clVervangVelden");
                    }

                    return Onbekend;
                }
                // Same rule as PatientTabel: -1 reloads the first row each read, and other numbers
                // load once while dtAfspraak is empty or null.
                if (AfspraakNummer == -1)
                {
                    var qry = "Select * from BS" + ScriptaUtil.Program.VestigingString + "Afspraken Limit 0,1;";
                    dtAfspraak = DataTabellen.dtAlgemeen(qry);
                }
                else
                {
                    if (dtAfspraak == null)
                    {
                        OpenAfspraak();
                    }
                    if (dtAfspraak.Rows.Count == 0)
                    {
                        OpenAfspraak();
                    }
                }
                return new stringVeld { Tabelnaam = "Afspraken" };
            }
            set
            {

            }
        }
        #endregion

        #region crmCustomer
        private stringVeld CRMCustomerTabel
        {
            get
            {
                // At -1 the first customer is loaded. If the table has none, an in-memory test row
                // is added so every CRM field still has content.
                if (CRMCustomer == -1)
                {
                    var qry = "Select * from BS" + ScriptaUtil.Program.VestigingString + "CRMCustomers Limit 0,1";
                    dtCRMCustomer = DataTabellen.dtAlgemeen(qry);
                    if (dtCRMCustomer.Rows.Count == 0)
                    {
                        // NewRow uses the columns returned by the query, so each name assigned
                        // below must exist in that table or the assignment throws. The row is
                        // never written back. Columns left unset, such as CustomerVoorvoegsel,
                        // stay DBNull and read as empty strings.
                        DataRow drWork = dtCRMCustomer.NewRow();
                        drWork["CustomerNumber"] = 1;
                        drWork["CustomerBeterSys"] = 1;
                        drWork["CustomerHuisnummer"] = "1";
                        drWork["CustomerStraat"] = "Teststraat";
                        drWork["CustomerPlaats"] = "Testplaats";
                        drWork["CustomerPostCode"] = "0000 AA";
                        drWork["CustomerInitials"] = "A";
                        drWork["CustomerSex"] = "M";
                        drWork["CustomerBirthDate"] = new DateTime(1900, 1, 1);
                        drWork["CustomerLastName"] = "Tester";
                        drWork["TestCustomer"] = true;
                        dtCRMCustomer.Rows.Add(drWork);
                    }
                }
                else
                {
                    // A specific number reloads on every read. No match leaves an empty table: the
                    // two name getters handle it with a message, while the gender and address
                    // getters index Rows[0] directly.
                    var qry = "Select * from BS" + ScriptaUtil.Program.VestigingString + "CRMCustomers where CustomerNumber = " + CRMCustomer.ToString();
                    dtCRMCustomer = DataTabellen.dtAlgemeen(qry);
                }
                return new stringVeld { Tabelnaam = "CRMCustomer" };
            }
        }
        public stringVeld crmCustomerNaam
        {
            get
            {
                var zstRet = CRMCustomerTabel;
                zstRet.Toelichting = "De volledige naam van de klant zoals gebruikt in het maatschappelijk verkeer, zonder voorletters of geslacht";
                if (dtCRMCustomer.Rows.Count == 0)
                {
                    zstRet.VeldInhoud = "Geen record in svCRMCustomer";
                }
                else
                {
                    // The voorvoegsel is lowercased before being passed to
                    // Formulieren.EersteHoofdletter. Trim removes the outer space left when a part
                    // is empty.
                    zstRet.VeldInhoud = (Formulieren.EersteHoofdletter(dtCRMCustomer.Rows[0]["CustomerVoorvoegsel"].ToString().ToLower(), true) + " " + dtCRMCustomer.Rows[0]["CustomerLastName"].ToString()).Trim();
                }
                zstRet.VeldNaam = "CRMCustomerNaam";
                zstRet.CRMVeld = true;
                return zstRet;
            }
            set
            {

            }
        }
        public stringVeld crmCustomerNaamCompleet
        {
            get
            {
                var zstRet = CRMCustomerTabel;
                zstRet.Toelichting = "De volledige naam van de klant zoals gebruikt in het maatschappelijk verkeer, inclusief voorletters maar exclusief geslacht";
                if (dtCRMCustomer.Rows.Count == 0)
                {
                    zstRet.VeldInhoud = "Geen record in svCRMCustomer";
                }
                else
                {
                    // Initials and voorvoegsel are trimmed together, then the surname is appended.
                    // For the test row, "A" + " " + "" trims to "A", giving "A Tester".
                    zstRet.VeldInhoud = (dtCRMCustomer.Rows[0]["CustomerInitials"].ToString() + " " + dtCRMCustomer.Rows[0]["CustomerVoorvoegsel"].ToString()).Trim() + " " + dtCRMCustomer.Rows[0]["CustomerLastName"].ToString();
                }
                zstRet.VeldNaam = "CRMCustomerNaamCompleet";
                zstRet.CRMVeld = true;
                return zstRet;
            }
            set
            {

            }
        }
        public stringVeld crmCustomerGeslacht
        {
            get
            {
                var zstRet = CRMCustomerTabel;
                zstRet.Toelichting = "Het geslacht van de klant met kleine letters";

                // Both values keep a trailing space as part of the content. Only "M" or "m" gives
                // "heer ", and anything else, including empty, gives "mevrouw ". That is the
                // reverse default of patientgeslacht, which tests for "v".
                string Geslacht = "mevrouw ";
                if (dtCRMCustomer.Rows[0]["CustomerSex"].ToString().ToUpper() == "M")
                {
                    Geslacht = "heer ";
                }
                zstRet.VeldInhoud = Geslacht;
                zstRet.VeldNaam = "CRMCustomerGeslacht";
                zstRet.CRMVeld = true;
                return zstRet;
            }
            set
            {

            }
        }
        
        public stringVeld crmCustomerAdresStraatCompleet
        {
            get
            {
                var zstRet = CRMCustomerTabel;
                zstRet.Toelichting = "Straat en huisnummer (evt toevoeging) van de klant";
                // Straat and huisnummer are trimmed together, then the toevoeging follows after a
                // space. An empty toevoeging therefore leaves a trailing space, so the test row
                // gives "Teststraat 1 ".
                zstRet.VeldInhoud = (dtCRMCustomer.Rows[0]["CustomerStraat"].ToString() + " " + dtCRMCustomer.Rows[0]["CustomerHuisnummer"].ToString()).Trim() + " " + dtCRMCustomer.Rows[0]["CustomerHuisnummerToevoeging"].ToString(); ;
                zstRet.VeldNaam = "CRMCustomerAdresStraatCompleet";
                zstRet.CRMVeld = true;
                return zstRet;
            }
            set
            {

            }
        }

        #endregion


        public stringVeld afspraakdatuminvoer
        {
            get
            {
                var zstRet = AfspraakTabel;
                zstRet.Toelichting = "De datum waarop de afspraak voor de eerste keer is ingevoerd";
                zstRet.VeldNaam = "AfspraakDatumInvoer";
                // With no row (number 0 or no match), the stub from AfspraakTabel is returned, and
                // its VeldInhoud is whatever that loader set.
                if (dtAfspraak.Rows.Count == 0)
                {
                    return zstRet;
                }
                string datum = dtAfspraak.Rows[0]["AfsprDatumInvoer"].ToString();
                // An empty value, including DBNull, falls back to today's date instead of failing
                // the conversion.
                if (datum == "")
                {
                    zstRet.VeldInhoud = DateTime.Today.ToShortDateString();
                }
                else
                {
                    zstRet.VeldInhoud = Convert.ToDateTime(datum).ToShortDateString();
                }
                return zstRet;
            }
            set
            {

            }
        }
        public stringVeld afspraakdatum
        {
            get
            {
                var zstRet = AfspraakTabel;
                zstRet.Toelichting = "De datum van de afspraak";
                zstRet.VeldNaam = "afspraakdatum";
                if (dtAfspraak.Rows.Count == 0)
                {
                    return zstRet;
                }
                // A DBNull AfsprDatum throws here, unlike afspraakdatuminvoer, which falls back to
                // today.
                zstRet.VeldInhoud = Convert.ToDateTime(dtAfspraak.Rows[0]["AfsprDatum"]).ToShortDateString();
                return zstRet;
            }
            set
            {

            }
        }
        public stringVeld afspraakdatumlang
        {
            get
            {
                var zstRet = AfspraakTabel;
                zstRet.Toelichting = "De datum van de afspraak in het lange datum formaat";
                zstRet.VeldNaam = "afspraakdatumlang";
                if (dtAfspraak.Rows.Count == 0)
                {
                    return zstRet;
                }
                zstRet.VeldInhoud = Convert.ToDateTime(dtAfspraak.Rows[0]["AfsprDatum"]).ToLongDateString();
                return zstRet;
            }
            set
            {

            }
        }
        public stringVeld afspraaktijdkort
        {
            get
            {
                var zstRet = AfspraakTabel;
                zstRet.Toelichting = "De tijd van de afspraak in korte notatie";
                zstRet.VeldNaam = "afspraaktijdkort";
                if (dtAfspraak.Rows.Count == 0)
                {
                    return zstRet;
                }
                // The column is parsed through its string form, so a time-only text such as
                // "14:30:00" is accepted, and only the short time is printed.
                zstRet.VeldInhoud = Convert.ToDateTime(dtAfspraak.Rows[0]["AfsprTijd"].ToString()).ToShortTimeString();
                return zstRet;
            }
            set
            {

            }
        }

        
    
         /// <summary>
         /// A value above 0 makes VervangVelden build the questionnaire link itself through
         /// MaakVragenLijstLink.
         /// </summary>
         public int QuestionListNumber { get; set; } = -1;
        /// <summary>
        /// A ready-made link. When not empty, it replaces %vragenlijstlink% and VindenVelden lists
        /// it as an extra row.
        /// </summary>
        public string VragenlijstLink = "";

        public static string MaakVragenLijstLink(int PatientNummer, string VragenlijstNummer)
        {
            int nummer;
            // Non-numeric input returns "Invalid link" without querying. A number with no saved
            // record shows a message and returns the same text.
            if (!int.TryParse(VragenlijstNummer, out nummer))
            {
                return "Invalid link";
            }
            var dt = DataTabellen.dtAlgemeen("Select * from BS" + ScriptaUtil.Program.VestigingString  + "QuestionListsSent where QuestionListSentNumber = " + nummer.ToString());
            if (dt.Rows.Count == 0)
            {
                    ScriptaUtil.ScriptaMessageBoxNew.Show("Bewaar eerst de vragenlijst");
                return "Invalid link";
            }

            string URL = "https://webservice.voorbeeld.example/";
            string cVragenlijstURL = Program.dtVestiging.Rows[0]["VragenlijstURL"].ToString();
            // A configured VragenlijstURL longer than one character overrides the built-in base
            // address, and the base is then given a trailing "/" if it lacks one.
            if (cVragenlijstURL.Length > 1)
            {
                URL = cVragenlijstURL;
            }
            if (URL.Substring((URL.Length - 1)) != "/")
            {
                URL = URL + "/";
            }

            // Example: branch string X, patient 12, a found row with QuestionListNumber 3 and
            // argument "45" give base + "index.php?cl=X&pt=12&ql=3&qls=45". The qls value is the
            // text as passed, not the parsed number.
            return URL + "index.php?cl=" + ScriptaUtil.Program.VestigingString + "&pt=" + PatientNummer.ToString() + "&ql=" + dt.Rows[0]["QuestionListNumber"].ToString() + "&qls=" + VragenlijstNummer;
        }


        private void OpenPatient()
        {
            var qry = "";
            // PatientTabel returns early for 0 and handles -1 itself, so from there this runs only
            // for other numbers and takes the else branch.
            if (PatientNummer == 0)
            {
                qry = "Select * from BS" + ScriptaUtil.Program.VestigingString + "Patient; ";
            }
            else
            {
                qry = "Select * from BS" + ScriptaUtil.Program.VestigingString + "Patient where PatientNummer = " + PatientNummer.ToString() + ";";
            }
            dtPatient = DataTabellen.dtAlgemeen(qry);
        }
        private void OpenAfspraak()
        {
            if (AfspraakNummer == 0)
            {//Afspraak 0 is het resulraat van de vervang-object als er niets geselecteerd is in het kyvaker, ondanks -1 als default, getest werkt nu toch.
                return;
            }
            // Reached from AfspraakTabel only for numbers other than 0 and -1. A number with no
            // matching record leaves dtAfspraak empty, which the afspraak getters check.
            var qry = "Select * from BS" + ScriptaUtil.Program.VestigingString + "Afspraken where AfspraakNummer = " + AfspraakNummer.ToString(); 
            dtAfspraak = DataTabellen.dtAlgemeen(qry);
        }
        public string VervangVelden(string InputTekst)
        {
           // These flags are static on VindVelden, so setting both to true here also holds for
           // every later caller of VindenVelden.
           VindVelden.ToonCRMVelden = true;
            VindVelden.ToonBeterSysVelden = true;
            // Every field is evaluated before any replacement, so one getter that throws, for
            // example on an empty table, stops the whole call.
            DataTable dt = VindVelden.VindenVelden(this);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Each marker is replaced twice, as named and fully lowercased, for example
                // %PatientNaam% and %patientnaam%. Other mixed-case spellings stay in the text.
                var vervangen = "%" + dt.Rows[i]["VeldNaam"].ToString()+"%";
                var door = dt.Rows[i]["VeldInhoud"].ToString();
                InputTekst = InputTekst.Replace(vervangen, door);
                vervangen = vervangen.ToLower();
                InputTekst = InputTekst.Replace(vervangen, door);
            }
            if (VragenlijstLink != "")
            {
                InputTekst = InputTekst.Replace("%vragenlijstlink%", VragenlijstLink);
            }
            // When VragenlijstLink is set, its Replace has already consumed the markers, so the
            // generated link only lands when VragenlijstLink is empty.
            if (QuestionListNumber > 0)
            {
                InputTekst = InputTekst.Replace("%vragenlijstlink%", MaakVragenLijstLink(PatientNummer, QuestionListNumber.ToString()));
            }

            return InputTekst;
        }
    }
}
