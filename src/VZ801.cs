/*
 * Queries a remote insurance-check web service for one patient and copies the returned insured
 * person and basic-insurance details into this object's properties. Callers set the search fields
 * (patient number, then a BSN or a postcode plus house number, a birth date and an optional
 * reference date) and then await Verstuur. Verstuur builds a single search request, attaches a
 * client certificate chosen by serial number from the current user's store, and calls the service.
 * For each basic policy in the reply it finds an insurer number from a cached lookup table, writes
 * a result row and compares the policy with the patient's stored insurance record. Messages
 * collect in vz801Foutmeldingen and can also pop up in a dialog.
 */
using BeterSysUtil.vz801802Production;
using ScriptaUtil;
using System;
using System.Collections.Generic;
using System.Data;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BeterSysUtil
{
    public class VZ801
    {
        public int vz801BSN { get; set; }
        public DateTime vz801GeboorteDatum { get; set; }
        public string vz801PostCode { get; set; }
        public int vz801HuisNummer { get; set; }
        public string vz801Toevoeging { get; set; }
        public DateTime vz801PeilDatum { get; set; }
        public int vz801PatientNummer { get; set; }

        /// <summary>
        /// Receives every message from ToonFoutmelding and the mismatch notes that UpdateCOVOpvraag
        /// adds directly, so a caller can read them after Verstuur even when ShowMessageboxes is
        /// false; nothing here clears it, so reusing one instance accumulates messages.
        /// </summary>
        public List<string> vz801Foutmeldingen = new List<string>();
        /// <summary>
        /// When true, ToonFoutmelding also shows each message in a dialog; notes that
        /// UpdateCOVOpvraag adds straight to the list are never shown.
        /// </summary>
        public bool ShowMessageboxes { get; set; }

        /// <summary>
        /// Output fields: Verstuur fills these from the insured person in the service reply.
        /// </summary>
        public string vz801PtAchternaam1 { get; set; }
        public string vz801PtAchternaam2 { get; set; }
        public int vz801PtCodeGeslacht { get; set; }
        public string vz801PtVoorletters { get; set; }
        public string vz801PtVoorvoegsel1 { get; set; }
        public string vz801PtVoorvoegsel2 { get; set; }

        /// <summary>
        /// Set only when a basic policy flags an end date; otherwise it keeps its previous value,
        /// which is DateTime.MinValue on a fresh instance.
        /// </summary>
        private DateTime vz801EindDatumPrivate;
        /// <summary>
        /// Read-only; Verstuur sets it from the basic policy's start date, or to today when the
        /// reply gives none.
        /// </summary>
        public DateTime vz801IngangsDatum
        {
            get
            {
                return vz801IngangsDatumPrivate;
            }
        }
        public DateTime vz801EindDatum
        {
            get
            {
                return vz801EindDatumPrivate;
            }
        }

        /// <summary>
        /// These fields and vz801ZKVNummer are overwritten for each basic policy found, so with
        /// several basic policies the last one's values remain.
        /// </summary>
        public string vz801LabelCode { get; set; }
        public string vz801LabelNaam { get; set; }
        public string vz801Pakketcode { get; set; }
        public string vz801PakketNaam { get; set; }
        public int vz801ZKVNummer { get; set; }

        private string vz801InschrijfNummerPrivate;
        public string vz801InschrijfNummer
        {
            get { return vz801InschrijfNummerPrivate; }
        }
        /// <summary>
        /// Holds the policy's UZOVI as text left-padded with zeros to four characters, e.g. 37
        /// becomes 0037.
        /// </summary>
        private string vz801UzoviPrivate;
        public string vz801Uzovi
        {
            get { return vz801UzoviPrivate; }
        }

        private DateTime vz801IngangsDatumPrivate;

        /// <summary>
        /// Lets a caller check beforehand whether the configured certificate is present and
        /// unexpired, without calling the service.
        /// </summary>
        public bool GetCOVCertificate(out X509Certificate covCertificaat)
        {
            covCertificaat = _GetCertificate();
            return covCertificaat != null;
        }

        /// <summary>
        /// Records the message every time and shows it only when ShowMessageboxes is set.
        /// </summary>
        void ToonFoutmelding(string Foutmelding)
        {
            vz801Foutmeldingen.Add(Foutmelding);
            if (ShowMessageboxes)
            {
                ScriptaMessageBoxNew.Show(Foutmelding);
            }
        }

        /// <summary>
        /// Returns false when the patient number is 0, no usable certificate is found, the call
        /// throws or the reply has no insured person; otherwise true, even when no basic policy was
        /// found, which only adds a message.
        /// </summary>
        public async Task<bool> Verstuur()
        {
            if (vz801PatientNummer == 0)
            {
                ToonFoutmelding("PatientNummer is niet gezet, waarschuw Voorbeeld Software");
                return false;
            }
            Zoekopdracht zkVerzoek = new Zoekopdracht();
            // A non-zero BSN is the search key; otherwise house number, optional suffix and
            // postcode are sent instead. The birth date is sent in both cases.
            if (vz801BSN != 0)
            {
                zkVerzoek.Bsn = vz801BSN;
                zkVerzoek.BsnSpecified = true;
            }
            else
            {
                zkVerzoek.Huisnummer = vz801HuisNummer;
                zkVerzoek.HuisnummerSpecified = true;
                // An empty suffix is left off the request.
                if (vz801Toevoeging != "")
                {
                    zkVerzoek.Huisnummertoevoeging = vz801Toevoeging;
                }

                zkVerzoek.Postcode = vz801PostCode;
            }
            zkVerzoek.Geboortedatum = vz801GeboorteDatum;
            // An unset reference date (the DateTime default) becomes today; the property itself is
            // changed, so the request and both database writes use that date.
            if (vz801PeilDatum == new DateTime(1, 1, 1))
                vz801PeilDatum = DateTime.Today;

            zkVerzoek.Peildatum = vz801PeilDatum;
            ControleerRequestType CovControlerenParms = new ControleerRequestType();
            // The request carries exactly one search, which is why the reply is read only at index
            // 0.
            CovControlerenParms.Zoekopdrachten = new Zoekopdracht[1] { zkVerzoek };
            // The certificate is checked before any service object is created, so a missing or
            // expired one stops the call early.
            X509Certificate SslCertificate = _GetCertificate();
            if (SslCertificate == null)
            {
                ToonFoutmelding("Benodigd certificaat niet gevonden, bewerking afgebroken");
                return false;
            }
            vz801802Service COVService = new vz801802Service();
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12; // Zie hoofdstuk 8.1 VECOZO certificeert alleen webservices die verbinding hebben met de servers van VECOZO via TLS versie 1.2
            COVService.ClientCertificates.Add(SslCertificate);

            ControleerResponseType COVServiceResponse = new ControleerResponseType();
            object o = new object();
            try
            {
                o = COVService.Controleer(CovControlerenParms);
            }
            catch (Exception vErr)
            {
                // An exception text containing 403 is reported as a rejected certificate; any
                // other failure is reported with its own message.
                if (vErr.Message.IndexOf("403: Forbidden") > -1)
                {
                    ToonFoutmelding("Certificaat is niet geaccepteerd door Vecozo, is het wellicht verlopen of een persoonlijk certificaat?");
                }
                else
                {
                    ToonFoutmelding("Foutmelding COV: " + vErr.Message);
                }
                return false;
            }
            string sUrl = COVService.Url;
            COVServiceResponse = (ControleerResponseType)o;

            Zoekresultaat[] Zoekresultaat = COVServiceResponse.Zoekresultaten;
            var vVerzekerde = Zoekresultaat[0].Verzekerde;

            if (vVerzekerde == null)
            {
                // Any exception while building this message is swallowed, so no message may be
                // added, but false is returned either way.
                try
                {
                    ToonFoutmelding(vz801PatientNummer.ToString() + ", er is geen verzekerde, mededeling:" + Zoekresultaat[0].Resultaat.ToString());
                }
                catch
                {

                }
                return false;
            }

            vz801PtAchternaam1 = vVerzekerde.Achternaam1;
            vz801PtAchternaam2 = vVerzekerde.Achternaam2;

            // The BSN is overwritten only when the reply marks it present, so a search by address
            // can fill in the BSN.
            if (vVerzekerde.BsnSpecified)
            {
                vz801BSN = vVerzekerde.Bsn.Value;
            }

            vz801PtCodeGeslacht = vVerzekerde.CodeGeslacht;
            vz801PtVoorletters = vVerzekerde.Voorletters;
            vz801PtVoorvoegsel1 = vVerzekerde.Voorvoegsel1;
            vz801PtVoorvoegsel2 = vVerzekerde.Voorvoegsel2;

            bool Basisverzekering = false;

            // Each policy whose kind reads Basis fills the output fields, gets an insurer number
            // and writes its own result row; other kinds are ignored.
            for (int vi = 0; vi <= vVerzekerde.Verzekeringen.GetUpperBound(0); vi++)
            {
                Verzekering vVerzekering = vVerzekerde.Verzekeringen[vi];
                if (vVerzekering.SoortVerzekering.ToString() == "Basis")
                {
                    Basisverzekering = true;
                    // Start date falls back to today when the policy does not specify one.
                    vz801IngangsDatumPrivate = DateTime.Today;
                    if (vVerzekering.IngangsdatumSpecified)
                        vz801IngangsDatumPrivate = vVerzekering.Ingangsdatum.Value;
                    vz801UzoviPrivate = vVerzekering.UZOVI.ToString().PadLeft(4, '0');
                    vz801InschrijfNummerPrivate = vVerzekering.Verzekerdenummer;
                    vz801LabelCode = vVerzekering.Labelcode;
                    vz801LabelNaam = vVerzekering.Labelnaam;
                    vz801Pakketcode = vVerzekering.Pakketcode;
                    vz801PakketNaam = vVerzekering.Pakketnaam;
                    if (vVerzekering.EinddatumSpecified)
                    {
                        if (vVerzekering.Einddatum != null)
                            vz801EindDatumPrivate = vVerzekering.Einddatum.Value;
                    }
                    // The dates above must be stored first, because UpdateCOVOpvraag writes the
                    // private start and end date fields into its row.
                    vz801ZKVNummer = ZoekZKVNummer(vVerzekering);
                    await UpdateCOVOpvraag(vVerzekering);
                }
            }
            if (!Basisverzekering)
            {
                ToonFoutmelding("Geen basisverzekering gevonden");
            }
            // Moves the patient's stored reference date forward only: the update applies when the
            // stored value, read as 2000-1-1 if null, is earlier than the date just used, so an
            // older check never overwrites a newer one.
            await BeterSysUtil.Formulieren.RunSQLAsync("Update BS" + ScriptaUtil.Program.VestigingString + "Patient set COVPeildatum = " + ScriptaMySql.MaakMySqlDatum(vz801PeilDatum) + " where PatientNummer = " + vz801PatientNummer.ToString() + " and if (isnull( COVPeilDatum), '2000-1-1', COVPeilDatum) < " + ScriptaMySql.MaakMySqlDatum(vz801PeilDatum), true);

            return true;
        }

        /// <summary>
        /// Writes one basic policy into the patient's result table, stamps the patient's check
        /// time, and compares the policy with the patient's insurance row valid on the reference
        /// date, adding a note for each difference.
        /// </summary>
        private async Task UpdateCOVOpvraag(Verzekering COVVerzekering)
        {
            var COVUzovi = COVVerzekering.Verzekerdenummer;

            string peilDatum;
            // Gets the number for the new result row from a system table; the same number is used
            // below to attach the end date to that row.
            var Resultaatnummer = await SysteemTabel.HaalSysteemTabelIntOpNaam(ScriptaUtil.Program.Vestiging, "COVResultaatNummer");

            {
                // The row stores request time, reference date, package, policy kind, padded UZOVI,
                // start date, user, machine and insurance number; free text goes through SqlTekst.
                await BeterSysUtil.Formulieren.RunSQLAsync("Insert into BS" + ScriptaUtil.Program.VestigingString + "PatientCOVResultaten (" +
                    "COVResultaatNummer, " +
                    "COVDatumAanbieding, " +
                    "COVPeilDatum, " +
                    "COVPatientNummer, " +
                    "COVVerzekeringsPakketCode, " +
                    "COVVerzekeringsPakketNaam, " +
                    "COVSoortVerzekering, " +
                    "COVUzovi, COVIngangsDatum, " +
                    "COVGebruiker, " +
                    "COVComputer, " +
                    "COVVerzekerdenNummer" +
                    ") values (" +
                    Resultaatnummer.ToString() + ", " +
                    ScriptaMySql.MaakMySqlDatumTijd(DateTime.Now) + ", " +
                    ScriptaMySql.MaakMySqlDatum(vz801PeilDatum) + ", " +
                    vz801PatientNummer.ToString() + ", '" +
                    SqlTekst(COVVerzekering.Pakketcode) + "', '" +
                    SqlTekst(COVVerzekering.Pakketnaam) + "', '" +
                    COVVerzekering.SoortVerzekering.ToString() + "', '" +
                    COVVerzekering.UZOVI.ToString().PadLeft(4, '0') + "'," +
                    ScriptaMySql.MaakMySqlDatum(vz801IngangsDatumPrivate) + ", '" +
                    SqlTekst(ScriptaUtil.Program.Gebruiker) + "', '" +
                    SqlTekst(Environment.MachineName) + "', '" +
                    SqlTekst(COVVerzekering.Verzekerdenummer) +
                    "');", true);


                // The end date written is vz801EindDatumPrivate, which Verstuur set from this
                // policy when it flagged one.
                if (COVVerzekering.Einddatum != null)
                {
                    await BeterSysUtil.Formulieren.RunSQLAsync("Update BS" + ScriptaUtil.Program.VestigingString + "PatientCOVResultaten set COVEindDatum = " + ScriptaMySql.MaakMySqlDatum(vz801EindDatumPrivate) + " where COVResultaatNummer = " + Resultaatnummer.ToString(), true);
                }

                await BeterSysUtil.Formulieren.RunSQLAsync("Update BS" + ScriptaUtil.Program.VestigingString + "Patient set PatZKVDatumControle = " + ScriptaMySql.MaakMySqlDatumTijd(DateTime.Now) + " where PatientNummer = " + vz801PatientNummer, true);
                // Formatted once so both ends of the period filter below use the same literal.
                peilDatum = ScriptaMySql.MaakMySqlDatum(vz801PeilDatum);
            }

            // Picks the patient's insurance rows whose period covers the reference date; a null
            // end date is treated as 2099-12-31, so open-ended rows match.
            DataTable dtSchrijf = await DataTabellen.dtAlgemeenAsync("Select * from BS" + ScriptaUtil.Program.VestigingString + "PatientZKV where PatientNummer = " + vz801PatientNummer +
                " and PatZKVDatumIngang <= " + peilDatum +
                " and  if (isnull(PatZKVDatumEinde), '2099-12-31', PatZKVDatumEinde) >= " + peilDatum);

            // The comparison needs exactly one matching row; zero or several rows only add a note.
            if (dtSchrijf.Rows.Count == 0)
            {
                vz801Foutmeldingen.Add("Geen verzekerden record bij patient " + vz801PatientNummer);
            }
            else if (dtSchrijf.Rows.Count > 1)
            {
                vz801Foutmeldingen.Add("Meerdere verzekerden records bij patient " + vz801PatientNummer);
            }
            else
            {
                var CurUzovi = dtSchrijf.Rows[0]["PatZKVUzovi"].ToString();
                var NewUzovi = COVVerzekering.UZOVI.ToString().PadLeft(4, '0');
                // Compared as text with the padded service value; an empty stored value is
                // reported as a new record rather than as a mismatch.
                if (CurUzovi != NewUzovi)
                {
                    if (CurUzovi == "")
                    {
                        vz801Foutmeldingen.Add("PatientNummer: " + vz801PatientNummer + " Nieuw verzekeringsrecord : " + NewUzovi);
                    }
                    else
                    {
                        vz801Foutmeldingen.Add("PatientNummer: " + vz801PatientNummer + " Uzovi wijkt af, huidige Uzovi: " + CurUzovi + ", COV Uzovi: " + NewUzovi);
                    }
                }
                // Leading zeros are trimmed on both sides, so 00123 and 123 count as equal.
                var CurInschrijfnummer = dtSchrijf.Rows[0]["PatZKVInschrijfnummer"].ToString().TrimStart('0');
                var NewInschrijfNummer = COVVerzekering.Verzekerdenummer.ToString().TrimStart('0');
                if (CurInschrijfnummer != NewInschrijfNummer)
                {
                    vz801Foutmeldingen.Add("PatientNummer: " + vz801PatientNummer + " Inschrijfnummer wijkt af, huidig inschrijfnummer " + CurInschrijfnummer + ", COV verzekeringsnummer " + NewInschrijfNummer);
                }
            }
        }
        /// <summary>
        /// Finds an insurer number for a policy in the package-name table: first by package code,
        /// then by package name, returning 0 when neither matches. The table is loaded on first use
        /// and kept for the life of this object.
        /// </summary>
        private int ZoekZKVNummer(Verzekering VerzekeringRecord)
        {
            if (dtZKVPakketNaam.Rows.Count == 0)
            {
                dtZKVPakketNaam = ScriptaMySql.dtAlgemeen("Select * from BSccZKVPakketNaam;", Program.ConnectString, "", true);
            }
            string pLabelcode = VerzekeringRecord.Labelcode;
            string pLabelNaam = VerzekeringRecord.Labelnaam; // Route Mobiel, dus aanvullen met Zorgverzekeraar...
            string pPakketCode = VerzekeringRecord.Pakketcode;
            string pPakketNaam = VerzekeringRecord.Pakketnaam;
            int pZKVNummer = 0;
            // Quotes in the value are doubled so the filter literal stays intact.
            DataRow[] RowZKVPakketNaam = dtZKVPakketNaam.Select("PakketCode = '" + FilterTekst(pPakketCode) + "'");
            // An upper bound of -1 means Select found no rows.
            if (RowZKVPakketNaam.GetUpperBound(0) == -1)
            {
                DataRow[] RowZKVLabelNaam = dtZKVPakketNaam.Select("PakketNaam = '" + FilterTekst(pPakketNaam) + "'");
                if (RowZKVLabelNaam.GetUpperBound(0) > -1)
                {
                    pZKVNummer = Convert.ToInt32(RowZKVLabelNaam[0]["ZKV"]);
                    // For users flagged ScriptaMedewerker, a match by name also writes the code,
                    // label name and UZOVI back to the table and reloads the cache, so the next
                    // lookup with this code matches directly.
                    if (ScriptaUtil.Program.ScriptaMedewerker)
                    {
                        ScriptaMySql.RunSQL("Update BSccZKVPakketNaam set PakketCode = '" + SqlTekst(pPakketCode) + "', LabelNaam = '" + SqlTekst(pLabelNaam) + "', Uzovi ='" + VerzekeringRecord.UZOVI.ToString() + "' where PakketNaam = '" + SqlTekst(pPakketNaam) + "';", Program.ConnectString, true);
                        dtZKVPakketNaam = ScriptaMySql.dtAlgemeen("Select * from BSccZKVPakketNaam;", Program.ConnectString, "", true);
                    }
                }
            }
            else
            {
                pZKVNummer = Convert.ToInt32(RowZKVPakketNaam[0]["ZKV"]);
            }
            return pZKVNummer;
        }

        /// <summary>
        /// Makes text fit a single-quoted SQL literal: backslashes are doubled, then quotes are
        /// doubled, and null becomes empty; e.g. a'b\c becomes a''b\\c.
        /// </summary>
        private static string SqlTekst(string waarde)
        {
            return (waarde ?? "").Replace("\\", "\\\\").Replace("'", "''");
        }

        /// <summary>
        /// Doubles only quotes, for DataTable.Select filter literals; null becomes empty.
        /// </summary>
        private static string FilterTekst(string waarde)
        {
            return (waarde ?? "").Replace("'", "''");
        }

        /// <summary>
        /// Starts empty so ZoekZKVNummer loads it on its first call.
        /// </summary>
        private DataTable dtZKVPakketNaam = new DataTable();

        /// <summary>
        /// Searches the current user's personal store, opened read-only, for a certificate whose
        /// serial string equals the branch's COVCertificaat value and returns the first match. An
        /// expired match shows a dialog regardless of ShowMessageboxes and returns null, as does no
        /// match; the expiry string is parsed back with Convert.ToDateTime before comparing with
        /// now.
        /// </summary>
        protected X509Certificate _GetCertificate()
        {
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            X509Certificate2Collection certificates = store.Certificates;
            var SerieNummerBeteSysServer = Program.dtVestiging.Rows[0]["COVCertificaat"].ToString();
            for (int i = 0; i < certificates.Count; i++)
            {
                string vSerial = certificates[i].GetSerialNumberString();
                string vExpDat =  certificates[i].GetExpirationDateString().ToString();
                if (vSerial == SerieNummerBeteSysServer)
                {
                    if (Convert.ToDateTime(vExpDat) < DateTime.Now)
                    {
                        ScriptaMessageBoxNew.Show("Certificaat is vervallen, waarschuw uw applicatiebeheerder");
                        return null;
                    }
                    else
                    {
                        return (certificates[i]);
                    }
                }
            }
            return null;
        }
    }
}
