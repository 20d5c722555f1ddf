/*
 * Builds fixed-width ZH309 declaration files of 610-character records for insurers and for
 * factoring, and records each invoice in the database. CreateEIFactuur selects billable
 * subtrajectories and checks each patient with ControleerEnVulPatient. For each approved one it
 * emits record 02, record 03 when factoring, then 04, 06 and one 16 per care activity. It then
 * numbers the invoice, inserts the invoice rows, fills the 01 header and 99 trailer, and writes
 * the file through SchrijfFactuur. CreateCreditNote runs the same record builders for a single
 * earlier invoice with the sign reversed. The record methods share instance state: the running
 * line number, per-type counters, the signed total and the current patient, insurance and
 * prestation data.
 */
using System;
using System.IO;
using System.Data;
using System.Windows.Forms;
using BeterSysDataLayer.Patient;
using BeterSysDataLayer.PatientZKV;
using BeterSysDataLayer.PatientAdres;
using ScriptaUtil;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BeterSysUtil
{
//====================================================================================================
#region Toelichting
/*
=============================================
In de vestiging.xml moet FactuurPad ingesteld zijn: 
 
<FactuurPad>C:\\ZH309-TST\\</FactuurPad>

De bestanden worden voorafgegaan door datum en factuurnummer


=============================================
Uitbouw ZH309 systeem


In de frmInstellingen, susbform 'ZKVs' kan alvast per ZKV de Uzovi ingevuld worden 
(indien Uzovi op Null blijft dan mag er van de NZa geen factuur naar gestuurd worden. Factureren met een 'offici_le' uzovi kon 
tot 2014 maar dit is sindsdien een verbijszondering aan chr. zorgverzekeraar ONVZ.



In de frmPatienten, subform 'ZKV' gegevens invoeren



Stapsgewijs werkproces (het is nodig om via de partijcode te declareren. Aangezien een ZST uit 1 zorgtraject kan bestaan, en 
dat weer uit een of meer partijcodes kan kan zorgtraject/partijcode/verrichting exact gekoppeld worden. 
Verder is het van belang om in het zorgtraject altijd naar de vestiging te verwijzen.

1. Partijcode aanmaken  per verrichting (NZa/SKP), dit gebeurt in frmGeavanceerdePartijcode

Instellen zorgtraject op 'aan Grouper aan te bieden' 
(klaarzetten) Grouper gegevens opvragen

Factuur maken (gaat tezamen met het instellen naar Grouper gegevens vragen) : Boek- en factuurgegevens/factuurbestand ZKV-EI
Gegevens worden naar PatientFacturen en PatientDBCFactuur gestuurd

Er moet een overzicht gemaakt kunnen worden van alle zorgtrajecten die naar de grouper verstuurd zijn, met een fouttekst wanneer 
het mislukt is. 


In de frmPatienten, subform ZKV declaraties staat facturen die nog niet geboekt zijn
 
2. Grouper gegevens ontvangen           ControleZorgTrajecten gebruiken


Ontbrekende velden als srreferentie (mocht die van te voren niet gekend zijn) weer invullen
Terugsturen naar Grouper 



3. Verifieren populatiegegevens


Het venster bevat extra gegevens, wordt ingevuld via SodaXML2003 onder Systeem, 'Grouper data'



4. Bij populatie gegevens en Grouper data op Goedgekeurd zetten
Goedkeuren mislukt wanneer er toch een JSON file retour  gekomen is
Grouper data niet goedgekeurd worden als er geen ICD10Code aanwezig is (Duidingsdiagnose)

Hierna kan de factuur geschreven worden
 


*/
#endregion  // Toelichting
//====================================================================================================
    public class Factuur309Class
    {
        /// <summary>
        /// Set by CreateCreditNote. When true, records 04, 06 and 16 are written as credit ("C"),
        /// PrestatieVolgnummer is pushed past 1, record 16 takes a fresh grouper reference and
        /// sends the old one as the previous reference, and the explanatory e-mail in
        /// CreateEIFactuur is skipped.
        /// </summary>
        public bool pubMaakCreditnota = false;
        public DataTable dtVestiging;
        public string Uzovi;
        /// <summary>
        /// Set by the caller; separate from the private FactoringFactuur flag. It controls the
        /// extra PatientFacturenFactoring rows and the ZKVFactuurFactoring flag on the ZKVFacturen
        /// row.
        /// </summary>
        public bool pubFactoringFactuur = false;   // worden er factuurgegevens naar Factoring kantoor gezonden
        private string ZorgVerlenerscode;
        public DateTime pubDeclaratieVanaf;
        public DateTime pubDeclaratieTotmet;
        /// <summary>
        /// Assigned only at the end of a successful CreateEIFactuur; CreateCreditNote leaves it
        /// unchanged.
        /// </summary>
        public string FactuurWeggeschrevenMededeling; // 13-02-2019, bij factuurschrijven komt eindmededeling (factuur weggeschreven), bestaat er een fout dan staat er '""
                                                       //87777 declaraties 119.588,75 euro weggeschreven naar C:\ZH309-PROD\20190828019043240.txt Succes'
                                                       // C:\ZH309-PROD\20190828019043240.txt

        private int PrestatieVolgnummer;
        /// <summary>
        /// Six-character left-zero-padded declaration code, set by Record04 and reused by each
        /// following Record16 for the same subtrajectory.
        /// </summary>
        private string DeclaratieCode = "";
        /// <summary>
        /// Cache of BSccSpecialisme, loaded by Record04 the first time it is null or empty and
        /// reused after that.
        /// </summary>
        private DataTable dtAlleSpecialismen;
        /// <summary>
        /// Shared patient state. PatientDossier is replaced for each subtrajectory before
        /// ControleerEnVulPatient runs. PatientZKV and PatientAdres are loaded inside that check
        /// and then read by the record builders, so the check must precede record creation for the
        /// same patient.
        /// </summary>
        BeterSysDataLayer.Patient.Patient PatientDossier = new BeterSysDataLayer.Patient.Patient();
        BeterSysDataLayer.PatientZKV.PatientZKV PatientZKV = new BeterSysDataLayer.PatientZKV.PatientZKV();
        BeterSysDataLayer.PatientAdres.PatientAdres PatientAdres = new BeterSysDataLayer.PatientAdres.PatientAdres();
        public int ZKVNummer = 0;  
        public int ZKVContractGroepNummer = 0;
        /// <summary>
        /// Signed sum in cents of the integral amounts written by Record06. Credits subtract.
        /// Record99 writes its absolute value and derives D or C from its sign.
        /// </summary>
        private int TotaalDeclaratieBedrag = 0;           // Stel op 0 en verhoog die gedurende het spel
        /// <summary>
        /// Euro value derived by Record99 from TotaalDeclaratieBedrag, for example -12345 cents
        /// gives -123.45.
        /// </summary>
        public double FactuurTotaalBedrag = 0.00;
        /// <summary>
        /// Copied from pubFactuurNummer each time Record01 builds a header.
        /// </summary>
        public string FactuurNummerExtern = "";                                                  
        /// <summary>
        /// Filled only by ControleerZKV from the insurer table.
        /// </summary>
        private bool ZKVRubriek618 = false;  // Doorspelen fout "Het maximale aantal toe te staan afwijkingen op rubriek 171 is verplicht (vul 99999 in indien de ZV geen maximumnorm volgt)"



        /// <summary>
        /// Every record builder compares its result with this length and shows a message on
        /// mismatch; the record is still returned and written.
        /// </summary>
        private int ZH309RecordLengte = 610;        // Opbouw record 04 et cetera is in Factuur309Class.Record04 
        public int Runnummer = 0;                   //  Voor koppeling ZKVFactuur met ZKVFactuurZorgSubTrajecten
        public bool pubFoutmeldingenInteractief = true;
        public bool pubProductieBestand = true;
        /// <summary>
        /// Set by Record04 from the current subtrajectory row. Record16 reads it for its prestation
        /// date, and CreateCreditNote passes it to InsertPatientDBCFactuur.
        /// </summary>
        DateTime ZorgSubTrajectStartDatum;
        public string pubFactuurNummer = "";
        /// <summary>
        /// The subtrajectory row being processed in CreateEIFactuur. BewaarFoutmelding reads it to
        /// log the DBC number, and uses -1 while it is still null.
        /// </summary>
        private DataRow pr_drZorgSubTraject;
        /// <summary>
        /// Running line number shared by records 02, 03, 04, 06 and 16; each builder writes it 12
        /// digits wide and then increments it. Records 01 and 99 do not use it. Nothing resets it,
        /// so a second run on the same instance continues the numbering.
        /// </summary>
        private int RegelNummer = 1;



        /// <summary>
        /// Per-type record counters, each raised by its own builder and summed by Record99. Like
        /// RegelNummer they only grow within one instance.
        /// </summary>
        private int AantalVerzekerdenRecords = 0;
        private int AantalPrestatieRecords = 0;
        private int AantalTariefRecords = 0;           // Hoeveelheid tarief records
        private int AantalDebiteurRecords = 0;
        private int AantalZorgActiviteitRecords = 0;  // ZorgActiviteiten (kolom 16 in UPT format) ontving geruime tijd geen bekostiging (opmerkelijk zelfs dat hier niemand wakker van lag), tot er
                                                      // in het voorjaar van 2016 bleek dat niet langer werd gezocht. Dit deel van het bestand werd geschreven nadat er 2 x gedownload was
                                                      // met AgendaOpmerkingen, maar zonder behandelingen, dus dan miste er duidelijk wat. Reparatiewerk !

        public int MySqlServer = 1;
        /// <summary>
        /// Used only when no single subtrajectory and no invoice number are requested; it then
        /// restricts the selection to subtrajectories starting in this year.
        /// </summary>
        public int JaarFactureren = 2014; // in subform ZKV sharecomputer kan het fisc_le jaar en de Uzovi ingesteld worden.Typisch venster dat aan het eind van het jaar aangeboden
                                          // wordt. Uzovi blijft in de zelfde ZKV regel gewoon invullen. 
        public System.Collections.Generic.List<string> pubFacturenGeschreven = new List<string>();

        /// <summary>
        /// Read-side connection string, assigned at the start of CreateEIFactuur.
        /// </summary>
        private string ConnectStringRead;

        /// <summary>
        /// Set when Uzovi is "FACT". It switches CreateEIFactuur to the patient-invoice query with
        /// per-row Uzovi lookup, adds record 03, and makes Record04 write "2" instead of "1".
        /// </summary>
        private bool FactoringFactuur;

        /// <summary>
        /// Collects messages from BewaarFoutmelding, Record02 and CreateCreditNote so the caller
        /// can show them after a run.
        /// </summary>
        public List<string> pubFoutmeldingen = new List<string>();  // 08-12-2017 Functie moet niet afgebroken worden, de melding wordt in een lijst gezet die achteraf getoond kan worden
        /// <summary>
        /// Column names for FacturenFoutmeldingen; BewaarFoutmelding builds its value array in
        /// exactly this order.
        /// </summary>
        private string[] veldenfoutmelding = new string[] { "PatientNummer", "DBCNummer", "Foutmelding", "Productie", "Runnummer" };

        /// <summary>
        /// When true, Record04 and Record16 take new reference numbers from the system counters
        /// even if the row already has one, and store the new values.
        /// </summary>
        public bool pubNieuweReferentieNummers = false;  // met de button 'HernieuwReferentieNummers' op ZorgTrajectWin kan in laatste instantie een nieuw referentienummer worden opgevraagd



        /// <summary>
        /// Fetches the next RunNummer from the system table. It returns false on any exception and
        /// leaves Runnummer unchanged, which is still 0 on a fresh instance, so CreateEIFactuur
        /// will then refuse to run.
        /// </summary>
        public async Task<bool> RunnummerCreate()
        {
            try
            {
                Runnummer = await DataTabellen.HaalSysteemTabelIntOpNaamAsync("RunNummer");
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Zero selects every billable subtrajectory; any other value restricts CreateEIFactuur to
        /// that one subtrajectory number.
        /// </summary>
        public int ZorgSubtrajectNummerFactureren { get; set; } = 0;  // als 0 dan factureren op basis van jaarnummer, anders dit zorgsubtraject   1 december 2014

        /// <summary>
        /// Builds and files a credit note for one PatientDBCFactuur row. It reads the invoice, its
        /// subtrajectory and the treatments between pubDeclaratieVanaf and pubDeclaratieTotmet,
        /// which the caller must set first. It then writes records 01, 02, 04, 06, one 16 per
        /// treatment and 99, and inserts negative ZKVFacturen, PatientFacturen and
        /// PatientDBCFactuur rows. Any missing data adds a message to pubFoutmeldingen and returns
        /// false.
        /// </summary>
        public async Task<bool> CreateCreditNote(int FactuurVolgnummer)
        {
            // Single-column table in which each row holds one complete record line, in file order.
            DataTable dtFactuur = new DataTable();
            dtFactuur.Columns.Add(new DataColumn("Regel", typeof(string)));

            string sqlPatientDBCFactuur = "Select * from BS" + Program.VestigingString + "PatientDBCFactuur where PatientDBCFactuurVolgnummer = " + FactuurVolgnummer.ToString();
            DataTable dtPatientDBCFactuur = await DataTabellen.dtAlgemeenAsync(sqlPatientDBCFactuur);
            // Only the first matching row is used from here on; its DBCNummer selects the
            // subtrajectory.
            if (dtPatientDBCFactuur.Rows.Count == 0)
            {
                pubFoutmeldingen.Add("Geen regels in PatientDBCFactuur\r\n" + sqlPatientDBCFactuur);
                return false;
            }

            // ICD10Code is joined in because Record04 reads it from the same row.
            string sqlZorgSubTraject = "Select ZorgSubTrajecten.*, ICD10Diagnose.ICD10Code from BS" + Program.VestigingString + "ZorgSubTrajecten as ZorgSubTrajecten "
            + " inner join BS" + Program.VestigingString + "Zorgtrajecten as ZorgTrajecten on ZorgSubTrajecten.ZorgTrajectNummer = ZorgTrajecten.ZorgtrajectNummer "
            + " left outer join BSccICD10Diagnose as ICD10Diagnose on ZorgTrajecten.ICD10 = ICD10Diagnose.ICD10Nummer "
            + " where ZorgSubTrajectNummer = " + dtPatientDBCFactuur.Rows[0]["DBCNummer"].ToString();

            DataTable dtZorgSubTraject = await DataTabellen.dtAlgemeenAsync(sqlZorgSubTraject);
            if (dtZorgSubTraject.Rows.Count == 0)
            {
                pubFoutmeldingen.Add("Geen regels in ZorgSubTrajecten\r\n" + sqlZorgSubTraject);
                return false;
            }

            // Half-open date range: treatments on pubDeclaratieTotmet itself are excluded.
            string sqlZorgActiviteiten = "Select * from BS" + Program.VestigingString + "Behandelingen where ZorgTraject = " + dtZorgSubTraject.Rows[0]["ZorgTrajectNummer"].ToString()
            + " and BehandelingDatum >= " + ScriptaMySql.MaakMySqlDatum(pubDeclaratieVanaf)
            + " and BehandelingDatum < " + ScriptaMySql.MaakMySqlDatum(pubDeclaratieTotmet);
            DataTable dtZorgActiviteiten = await DataTabellen.dtAlgemeenAsync(sqlZorgActiviteiten);
            if (dtZorgActiviteiten.Rows.Count == 0)
            {
                pubFoutmeldingen.Add("Geen regels in Behandelingen, bewerking afgebroken\r\n" + sqlZorgActiviteiten);
                return false;
            }

            // Set only after all three queries have found rows, so an early return leaves the
            // instance in debet mode. A credit note is always written as a production file.
            pubMaakCreditnota = true;
            pubProductieBestand = true;

            // The credit note reuses the original invoice number with "C" appended, for example
            // "F1234" becomes "F1234C".
            pubFactuurNummer = dtPatientDBCFactuur.Rows[0]["FactuurNummer"].ToString().Trim() + "C";

            // Read from Program.dtVestiging, not from the dtVestiging field that CreateEIFactuur
            // checks.
            ZorgVerlenerscode = Program.dtVestiging.Rows[0]["VestigingZorgverlenerscode"].ToString();
            string DebiteurDebetNota = dtPatientDBCFactuur.Rows[0]["Debiteur"].ToString();

            Uzovi = dtZorgSubTraject.Rows[0]["ZorgSubTrajectUzovi"].ToString();
            int intPatientNummer = Convert.ToInt32(dtZorgSubTraject.Rows[0]["PatientNummer"].ToString());
            PatientDossier = await BeterSysDataLayer.Patient.Patient.PatientDossier(intPatientNummer);
            // ControleerEnVulPatient loads PatientZKV and PatientAdres for the subtrajectory start
            // date; records 02, 04, 06 and 16 depend on that. If it failed without logging
            // anything, a generic message is added so the caller still sees a reason.
            if (!await ControleerEnVulPatient(Convert.ToDateTime(dtZorgSubTraject.Rows[0]["ZorgSubTrajectStartDatum"])))
            {
                if (pubFoutmeldingen.Count == 0) { pubFoutmeldingen.Add("ControleerEnVulPatient heeft een fout gevonden bij patient " + intPatientNummer.ToString() + ", maar de fout niet vastgelegd waarschuw Contoso Support"); }
                return false;
            }
            // Any Uzovi that is not exactly four characters becomes "0000", because records 01,
            // 02, 04, 06 and 16 all place it in a four-character field.
            if (Uzovi.Length != 4)
            {
                Uzovi = "0000";
            }

            // The header can be built at once here because the invoice number and period are
            // already known; CreateEIFactuur has to delay it.
            DataRow dr01 = dtFactuur.NewRow();
            dr01["Regel"] = Record01();
            dtFactuur.Rows.Add(dr01);

            // PatientFactuurEI gathers this patient's lines joined by CRLF and is stored later as
            // FactuurEI in PatientDBCFactuur. Record04 must come before 06 and 16 because it sets
            // DeclaratieCode, the start date and PrestatieVolgnummer.
            string PatientFactuurEI = await Record02(dtZorgSubTraject.Rows[0]);
            dtFactuur.Rows.Add(new object[] { PatientFactuurEI });
            string Regel = await Record04(dtZorgSubTraject.Rows[0]);
            PatientFactuurEI = PatientFactuurEI + "\r\n" + Regel;
            dtFactuur.Rows.Add(new object[] { Regel });


            string Regel06;
            // The return value of Record06 is a constant and is ignored; the line comes back
            // through the out parameter.
            Record06(dtZorgSubTraject.Rows[0], out Regel06);
            PatientFactuurEI = PatientFactuurEI + "\r\n" + Regel06;
            dtFactuur.Rows.Add(new object[] { Regel06 });

            // Every treatment of the parent care trajectory in the date range becomes a record 16,
            // not only those linked to this subtrajectory.
            for (int iZA = 0; iZA < dtZorgActiviteiten.Rows.Count; iZA++)
            {
                Regel = await Record16(dtZorgActiviteiten.Rows[iZA]["BehandelingNummer"].ToString());
                PatientFactuurEI = PatientFactuurEI + "\r\n" + Regel;
                dtFactuur.Rows.Add(new object[] { Regel });
            }

            // The trailer is built last so its counters and total include every record added
            // above.
            DataRow dr99 = dtFactuur.NewRow();
            dr99["Regel"] = Record99();
            dtFactuur.Rows.Add(dr99);

            string FactuurPad;
            // The path is checked only after the records are built. Record04 and Record16 have
            // already written prestation numbers and reference numbers to the database by then,
            // and an abort here does not undo that.
            if (!Formulieren.ZoekFactuurPad(out FactuurPad))
            {
                pubFoutmeldingen.Add("Factuurpad niet gevonden, bewerking afgebroken");
                return false;
            }

            string FactuurInEens = SchrijfFactuur(dtFactuur, FactuurPad);

            // TotaalDeclaratieBedrag is negative here because Record06 subtracted the amount, for
            // example -12345 cents is stored as -123.45.
            await InsertZKVFactuur(TotaalDeclaratieBedrag / (Decimal)100.0);

            // The subtrajectory amounts are negated for the credit rows, so an honorarium of 10000
            // is stored as -10000.
            Int32 BedragHonorarium = Convert.ToInt32(dtZorgSubTraject.Rows[0]["ZorgSubTrajectHonorarium"]) * -1;
            Int32 BedragKosten = Convert.ToInt32(dtZorgSubTraject.Rows[0]["ZorgSubTrajectKosten"]) * -1;

            await InsertPatientFactuur(dtZorgSubTraject.Rows[0]["ZorgSubTrajectZKV"].ToString(), BedragHonorarium, BedragKosten, intPatientNummer.ToString());

            string ZSTZorgproductCode = dtZorgSubTraject.Rows[0]["ZorgSubTrajectZorgproductCode"].ToString();
            string GrouperDeclaratieCode = dtZorgSubTraject.Rows[0]["ZorgSubTrajectGrouperDeclaratieCode"].ToString();

            DateTime ZorgSubTrajectEindDatum = Convert.ToDateTime(dtZorgSubTraject.Rows[0]["ZorgSubTrajectEindDatum"]);

            // The debtor of the original invoice is carried over to the credit row; the values are
            // in cents, as read from the subtrajectory.
            await InsertPatientDBCFactuur(dtZorgSubTraject.Rows[0]["ZorgSubTrajectNummer"].ToString(), dtZorgSubTraject.Rows[0]["ZorgSubTrajectZKV"].ToString(), BedragHonorarium, BedragKosten, ZSTZorgproductCode,
          GrouperDeclaratieCode, ZorgSubTrajectStartDatum, ZorgSubTrajectEindDatum, intPatientNummer.ToString(), dtZorgSubTraject.Rows[0]["SpecialismeCode"].ToString(), PatientFactuurEI, Convert.ToInt32(DebiteurDebetNota));
            return true;
        }

        /// <summary>
        /// Selects subtrajectories for one Uzovi, or for factoring when Uzovi is "FACT", either all
        /// billable ones or the single one in ZorgSubtrajectNummerFactureren. Each patient is
        /// checked and the records are built. Only then is an invoice number drawn, the
        /// subtrajectories are stamped and the invoice rows inserted, and finally header and
        /// trailer are added before the file is written. It returns false when any precondition
        /// fails or no patient passes the check.
        /// </summary>
        public async Task<bool> CreateEIFactuur()
        {
            // Preconditions: dtVestiging supplies the provider code, and Runnummer must come from
            // RunnummerCreate. ZKVNummer may be 0 only for a factoring run.
            if (dtVestiging == null)
            {
                ScriptaMessageBoxNew.Show("dtVestiging is nog niet ingesteld, procedure afgebroken, waarschuw Contoso Support");
                return false;
            }
            if (Runnummer == 0)
            {
                ScriptaMessageBoxNew.Show("Runnummer is nog niet ingesteld, procedure afgebroken, waarschuw Contoso Support");
                return false;
            }


            if ((ZKVNummer == 0) & (Uzovi != "FACT"))
            {
                ScriptaMessageBoxNew.Show("ZKVNummer is nog niet ingesteld, procedure afgebroken, waarschuw Contoso Support");
                return false;
            }

            string FactuurPad;

            ConnectStringRead = DataTabellen.ConnectString(MySqlServer, true);


            // Without a path, ordinary users stop here. A ScriptaMedewerker user may choose to
            // continue, in which case SchrijfFactuur later decides whether the file is written or
            // copied to the clipboard.
            if (!Formulieren.ZoekFactuurPad(out FactuurPad))
            {
                if (!Program.ScriptaMedewerker)
                {
                    ScriptaMessageBoxNew.Show("Factuurpad is niet ingesteld op deze computer, ga naar Instellingen->Computer, kies tabblad bestanden. "
                    + "Zorg dat de mapnaam met een backslash afsluit, een prefix aan de bestanden meegeven kan hier ook");
                    return false;
                }
                else
                {
                    if (ScriptaMessageBoxNew.Show("Procedure afbreken? ", "Afbreken", MessageBoxButtons.YesNo) != DialogResult.No)
                    {
                        return false;
                    }
                    else
                    {
                        ScriptaMessageBoxNew.Show("Zorg ervoor geen facturen te schrijven!");
                    }
                }
            }

            if (Uzovi == "")
            {
                ScriptaMessageBoxNew.Show("Uzovi is nog niet ingesteld, procedure afgebroken, waarschuw Contoso Support");
                return false;
            }

            // Written into records 01, 04, 06 and 16; the fixed lengths there work out only for an
            // eight-character code.
            ZorgVerlenerscode = dtVestiging.Rows[0]["VestigingZorgverlenerscode"].ToString();
            DataTable dtFactuur = new DataTable();
            dtFactuur.Columns.Add(new DataColumn("Regel", typeof(string)));



            // Base selection for insurer invoices: subtrajectories whose insurer carries this
            // Uzovi, with patient columns and ICD10Code for the record builders.
            string sqlZorgSubTrajecten = "Select ZorgSubTrajecten.*, Patient.*, ICD10Code from BS" + Program.VestigingString + "ZorgSubTrajecten as ZorgSubTrajecten "
            + " inner join BSccZiektekostenVerzekeraars on ZorgSubTrajecten.ZorgSubTrajectZKV = BSccZiektekostenVerzekeraars.ZKVNummer "
            + " inner join BS" + Program.VestigingString + "Patient as Patient on ZorgSubTrajecten.PatientNummer = Patient.PatientNummer "
            + " inner join BS" + Program.VestigingString + "Zorgtrajecten as ZorgTrajecten on ZorgSubTrajecten.ZorgTrajectNummer = ZorgTrajecten.ZorgtrajectNummer "
            + " left outer join BSccICD10Diagnose on ZorgTrajecten.ICD10 = BSccICD10Diagnose.ICD10Nummer "
            + " where BSccZiektekostenVerzekeraars.ZKVUzovi = '" + Uzovi + "' ";


            // The single-subtrajectory or all-billable condition is kept in sTussenstuk because
            // the factoring query below reuses it.
            string sTussenstuk = " and ";
            if (ZorgSubtrajectNummerFactureren == 0)
            {
                sTussenstuk = sTussenstuk + "ZorgSubTrajecten.ZorgSubTrajectFacturabel = true";
            }
            else
            {
                sTussenstuk = sTussenstuk + "ZorgSubTrajecten.ZorgsubtrajectNummer = " + ZorgSubtrajectNummerFactureren.ToString();
            }
            sqlZorgSubTrajecten = sqlZorgSubTrajecten + sTussenstuk;

            // Only subtrajectories with a non-empty grouper hash and not excluded from invoicing
            // are taken, and only from a fixed start-date cutoff onward.
            sqlZorgSubTrajecten = sqlZorgSubTrajecten + " and ZorgSubTrajecten.ZorgSubTrajectHashZPZV <> '' "
            + "and ZorgSubTrajecten.ZorgSubTrajectNietFactureren = false "
            + "and ZorgSubTrajecten.ZorgSubTrajectStartDatum >= '2014-06-01'";

            // The year filter applies only to an all-billable run that names no invoice number.
            if ((ZorgSubtrajectNummerFactureren == 0) & (pubFactuurNummer == ""))
            {   // Voorlopig niet doen bij een creditnota, het is namelijk belangrijk om het Factuurnummer van de creditnota te achterhalen
                sqlZorgSubTrajecten = sqlZorgSubTrajecten + "and year(ZorgSubTrajecten.ZorgSubTrajectStartDatum) =  " + JaarFactureren.ToString();
            }

            // A given invoice number re-selects that invoice's subtrajectories. Otherwise an
            // all-billable run takes only those without an invoice date, while a single named
            // subtrajectory is taken even if it was invoiced before.
            if (pubFactuurNummer != "")
            {
                sqlZorgSubTrajecten = sqlZorgSubTrajecten + " and ZorgSubTrajectFactuurNummer = '" + pubFactuurNummer + "'";
            }
            else
            {
                if (ZorgSubtrajectNummerFactureren == 0)
                {  // 01 september 2015 bij een herfactureren is er nog wel een factuurnummer
                    sqlZorgSubTrajecten = sqlZorgSubTrajecten + " and isnull (ZorgSubTrajectFactuurDatum)";

                }
            }
            if (Uzovi != "")
            {
                // For factoring the whole query is replaced. It selects patient-invoiced,
                // non-obsolete subtrajectories of any insurer and needs no ZKV table join, because
                // each row's Uzovi is resolved in the loop below.
                if (Uzovi == "FACT")
                {
                    FactoringFactuur = true;
                    sqlZorgSubTrajecten = "Select ZorgSubTrajecten.*, ZorgTrajecten.*, Patient.*, ICD10Code from BS" + Program.VestigingString + "ZorgSubTrajecten as ZorgSubTrajecten "
                    + "inner join BS" + Program.VestigingString + "Zorgtrajecten as ZorgTrajecten on ZorgSubTrajecten.ZorgTrajectNummer = ZorgTrajecten.ZorgtrajectNummer "
                    + "inner join BS" + Program.VestigingString + "Patient as Patient on ZorgSubTrajecten.PatientNummer = Patient.PatientNummer "
                    + " left outer join BSccICD10Diagnose on ZorgTrajecten.ICD10 = BSccICD10Diagnose.ICD10Nummer ";

                    // A positive contract group limits the rows to insurers in that group through
                    // a derived-table join.
                    if (ZKVContractGroepNummer > 0)
                    {
                        sqlZorgSubTrajecten = sqlZorgSubTrajecten + " inner join (Select * from BS" + Program.VestigingString
                        + "ZKVContract where ZKVContractGroepNummer =" + ZKVContractGroepNummer.ToString() + ")  as ZKVContract on ZorgSubTrajecten.ZorgSubTrajectZKV = ZKVContract.ZKVNummer ";
                    }

                    sqlZorgSubTrajecten = sqlZorgSubTrajecten + " where ZorgSubTrajecten.ZorgSubTrajectHashZPZV <> '' and ZorgSubTrajecten.ZorgSubTrajectNietFactureren = false "
                    + " and ZorgSubTrajecten.Obsolete = false " + " and ZorgSubTrajecten.InvoiceToPatient = true "
                    + sTussenstuk; // Zorgsubtrajectnummer of alleFacturabele
                    if ((ZorgSubtrajectNummerFactureren == 0) & ((JaarFactureren != 0) & (Uzovi != "FACT")))
                    {   // Voorlopig niet doen bij een creditnota, het is namelijk belangrijk om het Factuurnummer van de creditnota te achterhalen
                        sqlZorgSubTrajecten = sqlZorgSubTrajecten + " and year(ZorgSubTrajecten.ZorgSubTrajectStartDatum) =  " + JaarFactureren.ToString();
                    }
                    // Without a contract group, a positive ZKVNummer restricts the factoring run
                    // to that single insurer.
                    if ((ZKVContractGroepNummer <= 0) & (ZKVNummer > 0))
                    {  // 21-01-2020, vereist met de creditnota. Een alleFactureerbare factuur met zorgactiviteiten van meerdere ZKVen kan namelijk alleen 
                       // nog gecrediteerd worden door per ZKV te declareren.
                        sqlZorgSubTrajecten = sqlZorgSubTrajecten + " and ZorgSubTrajecten.ZorgSubTrajectZKV = " + ZKVNummer.ToString();
                    }
                    if (pubFactuurNummer != "")
                    {
                        sqlZorgSubTrajecten = sqlZorgSubTrajecten + " and ZorgSubTrajectFactuurNummer = '" + pubFactuurNummer + "'";
                    }
                    else
                    {
                        if (ZorgSubtrajectNummerFactureren == 0)
                        {  // 01 september 2015 bij een herfactureren is er nog wel een factuurnummer
                            sqlZorgSubTrajecten = sqlZorgSubTrajecten + " and isnull (ZorgSubTrajectFactuurDatum)";

                        }
                    }
                }
            }
            // A null result is treated as a query failure and aborts the run.
            DataTable dtZorgSubTrajecten = DataTabellen.dtAlgemeen(sqlZorgSubTrajecten);
            if (dtZorgSubTrajecten == null)
            {
                ScriptaMessageBoxNew.Show("Procedure afgebroken");
                return false;
            }
            if (dtZorgSubTrajecten.Rows.Count == 0)
            {
                // With no rows, a message appears only when a specific subtrajectory or invoice
                // number was asked for; an empty all-billable run returns false silently.
                if ((ZorgSubtrajectNummerFactureren != 0) || (pubFactuurNummer != ""))
                {   // Bij factureren alle zonder beschikkingen, dan niet meer melding, komt veel voor bij declaratie bij factureercomputer
                    ScriptaMessageBoxNew.Show("Regel niet aangetroffen in ZH309");
                }
                return false;
            }

            // Empty placeholder for record 01. The header needs the final period and the invoice
            // number, which are only known after the loop, so it is filled in near the end.
            DataRow dr01 = dtFactuur.NewRow();
            dtFactuur.Rows.Add(dr01);

            // The declaration period starts from the first row and is widened below by each
            // approved subtrajectory.
            pubDeclaratieVanaf = Convert.ToDateTime(dtZorgSubTrajecten.Rows[0]["ZorgSubTrajectStartDatum"]);
            pubDeclaratieTotmet = Convert.ToDateTime(dtZorgSubTrajecten.Rows[0]["ZorgSubTrajectEindDatum"]);

            int GoedgekeurdePatienten = 0;
            string PatientFactuurEI;
            for (int i = 0; i != dtZorgSubTrajecten.Rows.Count; i++)
            {
                PatientFactuurEI = "";
                // In factoring mode each row gets its own Uzovi. If the row's value is shorter
                // than three characters, the insurer table is consulted, falling back to "0000",
                // and the result is left-padded to four, so "123" becomes "0123".
                if (FactoringFactuur)
                {
                    try
                    {
                        Uzovi = dtZorgSubTrajecten.Rows[i]["ZorgSubTrajectUzovi"].ToString();
                    }
                    catch
                    {
                        Uzovi = "";
                    }
                    if (Uzovi.Length < 3)
                    {
                        DataTable dtZKV = DataTabellen.dtAlgemeen("Select ZKVUzovi from BSccZiektekostenVerzekeraars where ZKVNummer = " + dtZorgSubTrajecten.Rows[i]["ZorgSubTrajectZKV"].ToString());
                        if (dtZKV.Rows.Count > 0)
                        {
                            Uzovi = dtZKV.Rows[0]["ZKVUzovi"].ToString();
                        }
                        else
                        {
                            Uzovi = "0000";
                        }
                    }
                    Uzovi = Uzovi.PadLeft(4, '0');
                }
                // Stored so that BewaarFoutmelding, called from the patient check, can log this
                // subtrajectory number.
                pr_drZorgSubTraject = dtZorgSubTrajecten.Rows[i];


                PatientDossier = await BeterSysDataLayer.Patient.Patient.PatientDossier(Convert.ToInt32(dtZorgSubTrajecten.Rows[i]["PatientNummer"]));

                // The check result is written back to the subtrajectory as ControleerPatient. The
                // second loop uses that column to decide which rows get the invoice number.
                bool ControleerPatientBool = await ControleerEnVulPatient(Convert.ToDateTime(pr_drZorgSubTraject["ZorgSubTrajectStartDatum"]));
                await Formulieren.RunSQLAsync("Update BS" + Program.VestigingString + "ZorgSubTrajecten set ControleerPatient = " + ControleerPatientBool.ToString()
                + " where ZorgSubTrajectNummer = " + dtZorgSubTrajecten.Rows[i]["ZorgSubTrajectNummer"], true);

                // Rejected patients produce no records at all and do not widen the declaration
                // period.
                if (ControleerPatientBool)
                {
                    DateTime StartDatumZorgSubtraject = Convert.ToDateTime(dtZorgSubTrajecten.Rows[i]["ZorgSubTrajectStartDatum"]);
                    DateTime EindDatumZorgSubtraject = Convert.ToDateTime(dtZorgSubTrajecten.Rows[i]["ZorgSubTrajectEindDatum"]);
                    if (StartDatumZorgSubtraject < pubDeclaratieVanaf)
                    {
                        pubDeclaratieVanaf = StartDatumZorgSubtraject;
                    }
                    if (EindDatumZorgSubtraject > pubDeclaratieTotmet)
                    {
                        pubDeclaratieTotmet = EindDatumZorgSubtraject;
                    }
                    GoedgekeurdePatienten = GoedgekeurdePatienten + 1;

                    DataRow dr02 = dtFactuur.NewRow();
                    dr02["Regel"] = await Record02(dtZorgSubTrajecten.Rows[i]);
                    PatientFactuurEI = PatientFactuurEI + dr02["Regel"].ToString();
                    dtFactuur.Rows.Add(dr02);
                    // Record 03 is written only for factoring and reads a fresh copy of the
                    // patient row. It returns an empty string when no current address exists, and
                    // that empty line is still added.
                    if (FactoringFactuur)
                    {
                        // Rij met debiteurgegevens toevoegen

                        DataRow drFactoring = dtFactuur.NewRow();
                        DataTable dtPatientDetails = DataTabellen.dtAlgemeen("Select * from BS" + Program.VestigingString + "Patient where PatientNummer = "
                        + dtZorgSubTrajecten.Rows[i]["PatientNummer"]);

                        drFactoring["Regel"] = Record03(dtPatientDetails.Rows[0]);
                        PatientFactuurEI = PatientFactuurEI + "\r\n" + drFactoring["Regel"].ToString();
                        dtFactuur.Rows.Add(drFactoring);
                    }
                    // Record04 must precede Record06 and Record16 for this patient, because it
                    // sets DeclaratieCode, ZorgSubTrajectStartDatum and PrestatieVolgnummer, which
                    // they read.
                    DataRow dr04 = dtFactuur.NewRow();
                    dr04["Regel"] = await Record04(dtZorgSubTrajecten.Rows[i]);
                    PatientFactuurEI = PatientFactuurEI + "\r\n" + dr04["Regel"].ToString();
                    dtFactuur.Rows.Add(dr04);


                    string Regel06 = "";
                    // If Record06 throws, a message is shown and an empty line still takes its
                    // place, so the following records keep their order.
                    try
                    {
                        Record06(dtZorgSubTrajecten.Rows[i], out Regel06);
                    }
                    catch (Exception ex)
                    {
                        ScriptaMessageBoxNew.Show("Contoso Support: " + ex.Message);
                    }
                    DataRow dr06 = dtFactuur.NewRow();
                    dr06["Regel"] = Regel06;
                    PatientFactuurEI = PatientFactuurEI + "\r\n" + dr06["Regel"].ToString();
                    dtFactuur.Rows.Add(dr06);

                    string ZSTNummer = dtZorgSubTrajecten.Rows[i]["ZorgSubTrajectNummer"].ToString();

                    // Care activities are those the grouper linked to this subtrajectory. A
                    // subtrajectory without any gets a warning but is still declared, without 16
                    // records.
                    string sqlZorgActiviteiten = "Select * from BS" + Program.VestigingString + "Behandelingen "
                    + " where GrouperSubTraject = " + ZSTNummer;

                    DataTable dtZorgActiviteiten = DataTabellen.dtAlgemeen(sqlZorgActiviteiten);
                    if (dtZorgActiviteiten.Rows.Count == 0) { ScriptaMessageBoxNew.Show("Subtraject " + ZSTNummer + " van patient " + PatientDossier.pubPatientNummer + " heeft geen zorgactiviteiten, bied het zorgsubtraject opnieuw aan de grouper aan"); }
                    // Kept outside the loop so the error report can say which activity failed, out
                    // of how many.
                    int iZA = -1;
                    try
                    {
                        for (iZA = 0; iZA < dtZorgActiviteiten.Rows.Count; iZA++)
                        {
                            string Regel16 = await Record16(dtZorgActiviteiten.Rows[iZA]["BehandelingNummer"].ToString());
                            PatientFactuurEI = PatientFactuurEI + "\r\n" + Regel16;
                            dtFactuur.Rows.Add(new object[] { Regel16 });
                        }
                    }
                    catch (Exception ex2)
                    {
                        await ScriptaUtil.Formulieren.ScriptaFoutmelding(ex2.Message + "\r\n\r\nSQL: " + sqlZorgActiviteiten + "\r\nRegel " + iZA.ToString() + "/ " + dtZorgActiviteiten.Rows.Count.ToString(),
                             "Factuur309Class, Record16", "Aanmaken record 16");
                        ScriptaMessageBoxNew.Show("Contoso Support: " + ex2.Message);
                    }

                    // The explanatory e-mail per subtrajectory goes out only for debit runs.
                    if (!pubMaakCreditnota) //27-04-2021
                    {
                        await Email.VerstuurMailToelichtingZST(Convert.ToInt32(ZSTNummer));
                    }
                    // This patient's lines are stored on the subtrajectory with special characters
                    // replaced, and the second loop copies them into PatientDBCFactuur.
                    await Formulieren.RunSQLAsync("Update BS" + Program.VestigingString + "ZorgSubTrajecten set FactuurEI = \"" + Formulieren.VervangSpecialeTekens(PatientFactuurEI) + "\" where ZorgSubTrajectNummer = " + dtZorgSubTrajecten.Rows[i]["ZorgSubTrajectNummer"], true);
                }
            }

            // Nothing is written or numbered when every selected patient failed the check.
            if (GoedgekeurdePatienten == 0)
            {
                if (pubFoutmeldingenInteractief)
                {
                    ScriptaMessageBoxNew.Show("Er zijn geen patiënten in deze selectie die gedeclareerd kunnen worden");
                }
                return false;
            }
            dtZorgSubTrajecten = DataTabellen.dtAlgemeen(sqlZorgSubTrajecten);  // Herhalen is noodzakelijk omdat er gebruik gemaakt wordt van alleen de goedgekeurde subtrajecten

            //Factuurnummer ophalen
            if (pubFactuurNummer == "")
            {
                await FactuurNummerGenerate();

                for (int i = 0; i < dtZorgSubTrajecten.Rows.Count; i++)
                {
                    // Only rows whose stored check result reads back as "1" are stamped and
                    // invoiced.
                    if (dtZorgSubTrajecten.Rows[i]["ControleerPatient"].ToString() == "1")
                    {
                        //Update SubTraject met factuurnummer, datum
                        string ZorgSubTrajectNummer = dtZorgSubTrajecten.Rows[i]["ZorgSubTrajectNummer"].ToString();
                        // The subtrajectory gets the invoice number, today's date and its insurer
                        // number as debtor; that invoice date excludes it from later all-billable
                        // runs.
                        await Formulieren.RunSQLAsync("Update BS" + Program.VestigingString
                                + "ZorgSubTrajecten set ZorgSubTrajectFactuurNummer = '" + pubFactuurNummer + "'"
                                + ", ZorgSubTrajectFactuurDatum = " + ScriptaMySql.MaakMySqlDatum(DateTime.Today)
                                + ", ZorgSubTrajectDebiteur = '" + dtZorgSubTrajecten.Rows[i]["ZorgSubTrajectZKV"].ToString() + "'"
                                + " where ZorgSubTrajectNummer = " + ZorgSubTrajectNummer, true);

                        // Link row between invoice and subtrajectory, numbered from its own system
                        // counter; the same number is passed on to the factoring row.
                        int FactuurZorgSubTrajectVolgnummer = await DataTabellen.HaalSysteemTabelIntOpNaam("FactuurZorgSubTrajectNummer");
                        await Formulieren.RunSQLAsync("Insert into BS" + Program.VestigingString
                                + "FactuurZorgSubTrajecten (FactuurZorgSubTrajectNummer, FactuurNummer, ZorgSubTrajectNummer, Gebruiker, Computer, Datum, LogAantekening) values ("
                                + FactuurZorgSubTrajectVolgnummer.ToString() + ", '" + pubFactuurNummer + "'," + ZorgSubTrajectNummer
                                + ", '" + Program.Gebruiker + "', '" + System.Environment.MachineName + "', " + ScriptaMySql.MaakMySqlDatumTijd(DateTime.Now, true) + ", 'Insert vanaf BeterSysUtil.Factuur309Class.CreateEIFactuur')", true);

                        // A subtrajectory marked as credit note gets negated amounts, for example
                        // honorarium 10000 with iPM -1 gives -10000.
                        int iPM = 1;
                        if (dtZorgSubTrajecten.Rows[i]["ZorgSubTrajectCreditNote"].ToString() == "1") { iPM = -1; }
                        string ZorgSubTrajectZKV = dtZorgSubTrajecten.Rows[i]["ZorgSubTrajectZKV"].ToString();
                        int BedragHonorarium = Convert.ToInt32(dtZorgSubTrajecten.Rows[i]["ZorgSubTrajectHonorarium"]) * iPM;
                        int BedragKosten = Convert.ToInt32(dtZorgSubTrajecten.Rows[i]["ZorgSubTrajectKosten"]) * iPM;
                        string ZSTZorgproductCode = dtZorgSubTrajecten.Rows[i]["ZorgSubTrajectZorgproductCode"].ToString();
                        string GrouperDeclaratieCode = dtZorgSubTrajecten.Rows[i]["ZorgSubTrajectGrouperDeclaratieCode"].ToString();

                        DateTime ZorgSubTrajectStartDatum = Convert.ToDateTime(dtZorgSubTrajecten.Rows[i]["ZorgSubTrajectStartDatum"]);
                        DateTime ZorgSubTrajectEindDatum = Convert.ToDateTime(dtZorgSubTrajecten.Rows[i]["ZorgSubTrajectEindDatum"]);
                        string PatientNummer = dtZorgSubTrajecten.Rows[i]["PatientNummer"].ToString();
                        string SpecialismeCode = dtZorgSubTrajecten.Rows[i]["SpecialismeCode"].ToString();


                        // The FactuurEI text comes from the re-read row, that is, the value stored
                        // in the first loop.
                        await InsertPatientDBCFactuur(ZorgSubTrajectNummer, ZorgSubTrajectZKV, BedragHonorarium, BedragKosten, ZSTZorgproductCode,
                        GrouperDeclaratieCode, ZorgSubTrajectStartDatum, ZorgSubTrajectEindDatum, PatientNummer, SpecialismeCode, dtZorgSubTrajecten.Rows[i]["FactuurEI"].ToString());

                        // The returned PatientFactuurVolgnummer links the factoring row to this
                        // patient invoice.
                        int PatientFactuurVolgnummer = await InsertPatientFactuur(ZorgSubTrajectZKV, BedragHonorarium, BedragKosten, PatientNummer);
                        if (pubFactoringFactuur) { await InsertPatientFactuurFactoring(PatientFactuurVolgnummer, pubFactuurNummer, Convert.ToInt32(PatientNummer), BedragHonorarium + BedragKosten, Convert.ToInt32(dtZorgSubTrajecten.Rows[i]["ZorgSubTrajectTeBetalen"]) * iPM, dtZorgSubTrajecten.Rows[i]["ZorgSubTrajectGrouperDeclaratieCode"].ToString(), FactuurZorgSubTrajectVolgnummer, ZKVContractGroepNummer); } // id factuurvolgnummer nodig voor koppeltabel met PatientFactuurZorgSubTrajecten
                    }
                }

                // TotaalDeclaratieBedrag is in cents, so 123456 becomes 1234.56 for the
                // ZKVFacturen row.
                decimal TotaalDeclaratieBedragDec = TotaalDeclaratieBedrag / (Decimal)100;
                await InsertZKVFactuur(TotaalDeclaratieBedragDec);

            }


            // Now that the period has been widened and the invoice number is fixed, the
            // placeholder header row can be filled.
            dtFactuur.Rows[0]["Regel"] = Record01();

            DataRow dr99 = dtFactuur.NewRow();
            dr99["Regel"] = Record99();
            dtFactuur.Rows.Add(dr99);

            // The concatenated text of all records is stored in ZKVFacturen.ZKVEIFactuur, which
            // InsertZKVFactuur left empty. If writing failed, it holds SchrijfFactuur's fallback
            // text or the clipboard text.
            string FactuurInEens = SchrijfFactuur(dtFactuur, FactuurPad);
            try
            {
                await Formulieren.RunSQLAsync("Update BS" + Program.VestigingString
                        + "ZKVFacturen set ZKVEIFactuur = \"" + FactuurInEens + "\""
                        + " where FactuurNummer = '" + pubFactuurNummer + "';", true);
            }
            catch (Exception ex3)
            {
                ScriptaMessageBoxNew.Show("CreateEIFactuur foutmelding: " + ex3.Message, "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "BeterSysUtil.Factuur309Class.CreateEIFactuur");
            }

            if (pubFactoringFactuur)
            {
                await Formulieren.RunSQLAsync("Update BS" + Program.VestigingString + "ZKVFacturen set ZKVFactuurFactoring = true where FactuurNummer = '" + pubFactuurNummer.Trim() + "';", true);
            }


            FactuurWeggeschrevenMededeling = "Factuur " + pubFactuurNummer + " weggeschreven naar " + FactuurPad; // 13-02-2019
            return true;
        }

        /// <summary>
        /// Inserts the invoice header row with period, prestation count, amount, production flag,
        /// Uzovi and run number; ZKVEIFactuur starts empty. The amount is formatted with the
        /// invariant culture so MySQL always receives a dot as decimal separator.
        /// </summary>
        public async Task InsertZKVFactuur(decimal TotaalDeclaratieBedragDec)
        {
            await Formulieren.RunSQLAsync("Insert into BS" + Program.VestigingString + "ZKVFacturen (ZKVNummer, "
            + " DatumVanaf, "
            + " DatumTM, "
            + " AantalPrestatieRecords, "
            + " Bedrag, "
            + " DatumFactuur, "
            + " ProductieBestand, "
            + " FactuurNummer, Uzovi, Runnummer, "
            + " ZKVEIFactuur, "
            + " Gebruiker, Computer, Tijdstip)"
            + " values ("
            + ZKVNummer.ToString()
            + ", " + ScriptaMySql.MaakMySqlDatum(pubDeclaratieVanaf)
            + ", " + ScriptaMySql.MaakMySqlDatum(pubDeclaratieTotmet)
            + ", " + AantalPrestatieRecords.ToString()
            + ", " + TotaalDeclaratieBedragDec.ToString(System.Globalization.CultureInfo.InvariantCulture) // 03-01-2022 ging foutmelding over omdat decimal en float deels / deels mysqldatum bevatte
            + ", " + ScriptaMySql.MaakMySqlDatum(DateTime.Today)
            + ", " + pubProductieBestand.ToString()
            + ", '" + pubFactuurNummer + "'"
            + ", '" + Uzovi + "', " + Runnummer.ToString()
            + ", '" + ""
            + "', '" + Program.Gebruiker + "', '" + System.Environment.MachineName + "','" + ScriptaMySql.MaakMySqlDatumTijd(DateTime.Now, false) + "')", true); // 02-01-2017, ZKVEIFactuur = '', wordt ingevuld door functie 
        }

        /// <summary>
        /// Fills a PatientFacturenFactoring object and saves it, returning true whenever SaveData
        /// completes. CreateEIFactuur passes the FactuurZorgSubTrajecten sequence number in the
        /// ZorgSubTrajectNummer parameter.
        /// </summary>
        public static async Task<bool> InsertPatientFactuurFactoring(int PatientFactuurVolgnummer, string PatientFactuurNummer, int PatientNummer,
        int PatientFactuurBedrag, int PatientTeBetalenBedrag, string DeclaratieCode, int ZorgSubTrajectNummer, int ZKVContractGroep)
        {
            PatientFacturenFactoring PFF = new PatientFacturenFactoring();
            PFF.pubPatientFactuurVolgnummer = PatientFactuurVolgnummer;
            PFF.pubPatientFactuurFactuurNummer = PatientFactuurNummer;
            PFF.pubPatientFactuurTeBetalenBedrag = PatientTeBetalenBedrag;
            PFF.pubPatientFactuurFactuurBedrag = PatientFactuurBedrag;
            PFF.pubPatientFactuurPatientNummer = PatientNummer;
            PFF.pubPatientFactuurDeclaratieCode = DeclaratieCode;
            PFF.pubPatientFactuurZKVGroep = ZKVContractGroep;
            PFF.pubPatientFactuurZorgSubTrajectNummer = ZorgSubTrajectNummer;

            await PFF.SaveData();
            return true;
        }

        /// <summary>
        /// Draws the next PatientFactuurVolgnummer and inserts one patient invoice line under
        /// pubFactuurNummer, marked as printed and as insured care. The cents are converted to
        /// euros as a double, for example 12000 + 345 gives 123.45. The insurer number goes into
        /// Debiteur.
        /// </summary>
        public async Task<int> InsertPatientFactuur(string ZorgSubTrajectZKV, Int32 Honorarium, Int32 Kosten, string PatientNummer)
        {
            Int32 PatientFactuurVolgnummer = await DataTabellen.HaalSysteemTabelIntOpNaam("PatientFactuurVolgnummer");

            await Formulieren.RunSQLAsync("Insert into BS" + Program.VestigingString + "PatientFacturen (PatientNummer, PatientFactuurDatum, PatientFactuurVolgnummer, PatientFactuurNummer, PatientFactuurGeprint, PatientFactuurBedrag, PatientFactuurRegelEenOmschrijving, PatientVerzekerdeZorg, PatientFactuurComputer, PatientFactuurGebruiker, PatientFactuurVersie, Debiteur) values (" + (PatientNummer)
                    + ", " + ScriptaMySql.MaakMySqlDatum(DateTime.Today)
                    + ", " + PatientFactuurVolgnummer.ToString()
                    + ", '" + pubFactuurNummer + "', " + "1"   // FactuurGeprint veld toegevoegd extra kolom 
                    + ", " + ((Convert.ToDouble(Honorarium) + Convert.ToDouble(Kosten)) / 100.000).ToString(System.Globalization.CultureInfo.InvariantCulture) // decimal opgeslagen = 213405897167 i.p.v. 2134058.97 daarom float gebruiken, dat werkt in dit geval wel
                    + ", 'Verzekerde zorg', " + "1"   // PatientVerzekerdeZorg
                    + ", '" + System.Environment.MachineName
                    + "', '" + Program.Gebruiker
                    + "', '" + ScriptaUtil.Computer.VersieNummer()
                    + "', '" + ZorgSubTrajectZKV + "');", true);

            return PatientFactuurVolgnummer;

        }
        /// <summary>
        /// Inserts one invoice line per subtrajectory with the amounts still in cents and the
        /// record text in FactuurEI. Its sequence number comes from the same
        /// "PatientFactuurVolgnummer" system entry that InsertPatientFactuur uses. It reads the
        /// current Uzovi and pubFactuurNummer fields, so these must already be set.
        /// </summary>
        public async Task InsertPatientDBCFactuur(string ZorgSubTrajectNummer, string ZorgSubTrajectZKV, Int32 Honorarium, Int32 Kosten
                        , string ZSTZorgProductCode, string GrouperDeclaratieCode, DateTime ZorgSubTrajectStartDatum
                        , DateTime ZorgSubTrajectEindDatum, string PatientNummer, string SpecialismeCode, string FactuurEI, Int32 FactuurDebiteur = 0)
        {
            Int32 iSysteemRegel = await DataTabellen.HaalSysteemTabelIntOpNaam("PatientFactuurVolgnummer");
            await Formulieren.RunSQLAsync("Insert into BS" + Program.VestigingString + "PatientDBCFactuur (PatientDBCFactuurVolgnummer, DBCNummer, ZKVNummer, Debiteur, FactuurNummer, FactuurDatum, BedragHonorarium, BedragKosten, DBCCode, "
                            + " DeclaratieCode, BeginDatum, EindDatum, Uzovi, FactuurEI, PatientNummer, SpecialismeCodeAGB, Gebruiker ,Computer ,Tijdstip "
                            + " ) values (" + iSysteemRegel.ToString()
                            + ", " + ZorgSubTrajectNummer
                            + ", '" + ZorgSubTrajectZKV + "'"
                            + ", " + FactuurDebiteur.ToString()
                            + ", '" + pubFactuurNummer + "'"
                            + ", " + ScriptaMySql.MaakMySqlDatum(DateTime.Today)
                            + ", " + Honorarium.ToString()
                            + ", " + Kosten.ToString()
                            + ", '" + ZSTZorgProductCode + "'"
                            + ", '" + GrouperDeclaratieCode + "'"
                            + ", " + ScriptaMySql.MaakMySqlDatum(ZorgSubTrajectStartDatum)
                            + ", " + ScriptaMySql.MaakMySqlDatum(ZorgSubTrajectEindDatum)
                            + ", '" + Uzovi + "'"
                            + ", \"" + FactuurEI + "\""
                            + ", " + PatientNummer
                            + ", '" + SpecialismeCode + "'"
                            + ", '" + Program.Gebruiker + "', '" + System.Environment.MachineName + "', '" + ScriptaMySql.MaakMySqlDatumTijd(DateTime.Now, false) + "')", true);
        }

        /// <summary>
        /// Writes each record line to a file named with today's date as yyyyMMdd followed by the
        /// invoice number and ".txt", after special letters are replaced. It returns all lines
        /// concatenated without separators. When the folder cannot be found or created, it returns
        /// a fixed message instead. On any exception the raw lines are copied to the clipboard and
        /// the concatenated text is still returned.
        /// </summary>
        public string SchrijfFactuur(DataTable dtFactuur, string FactuurPad)
        {
            string Factuur = "";
            try
            {
                // Adds a missing trailing backslash. An empty path makes Substring throw, which
                // leads into the clipboard fallback below.
                if (FactuurPad.Substring(FactuurPad.Length - 1) != "\\")
                {
                    FactuurPad = FactuurPad + "\\";
                }
                if (!Computer.BestaatMyFiles(FactuurPad, "Directory " + FactuurPad + " bestaat niet en kon niet aangemaakt worden"))
                {
                    return "Pad  niet gevonden, exporteer factuurbestand handmatig";
                }

                string FactuurPADMetBestandnaam = FactuurPad + System.DateTime.Today.ToString("yyyyMMdd") + pubFactuurNummer + ".txt";
                // The false argument overwrites an existing file of the same name, so writing the
                // same invoice twice on one day replaces the first file.
                StreamWriter Sw = new StreamWriter(FactuurPADMetBestandnaam, false);
                for (int iFactuurRegel = 0; iFactuurRegel < dtFactuur.Rows.Count; iFactuurRegel++)
                {
                    Sw.WriteLine(Formulieren.VervangBijzondereLetters(dtFactuur.Rows[iFactuurRegel]["Regel"].ToString()));
                    Factuur = Factuur + Formulieren.VervangBijzondereLetters(dtFactuur.Rows[iFactuurRegel]["Regel"].ToString());
                }
                Sw.Close();
                pubFacturenGeschreven.Add(FactuurPADMetBestandnaam);
            }
            catch (Exception ex)
            {
                if (Program.Gebruiker == "Ontwikkelaar")
                {
                    ScriptaMessageBoxNew.Show(ex.Message);
                }

                // The fallback text uses the lines without letter replacement, unlike the file
                // path above.
                string FactuurInEens = "";
                for (int iFactuurRegel = 0; iFactuurRegel < dtFactuur.Rows.Count; iFactuurRegel++)
                {
                    FactuurInEens = FactuurInEens + dtFactuur.Rows[iFactuurRegel]["Regel"].ToString();
                    Factuur = Factuur + dtFactuur.Rows[iFactuurRegel]["Regel"].ToString();
                }
                Clipboard.SetText(FactuurInEens);
                ScriptaMessageBoxNew.Show("Pad  niet gevonden, Factuurbestand naar klembord gekopieerd");
            }

            return Factuur;
        }
        /// <summary>
        /// Composes the invoice number from three system-table entries: a string, then a number,
        /// then another string. For example "F", 1234 and "" give "F1234". The result is stored in
        /// pubFactuurNummer and also returned.
        /// </summary>
        public async Task<string> FactuurNummerGenerate()
        {
            pubFactuurNummer = await DataTabellen.HaalSysteemTabelString(Program.Vestiging, 362); // Voorafgaat aan het factuurnummer
            int iSysteemRegel = await DataTabellen.HaalSysteemTabelInt(Program.Vestiging, 361, 1);
            pubFactuurNummer = pubFactuurNummer + iSysteemRegel.ToString();
            pubFactuurNummer = pubFactuurNummer + await DataTabellen.HaalSysteemTabelString(Program.Vestiging, 363); // Achter het factuurnummer
            return pubFactuurNummer;
        }
        /// <summary>
        /// Lets a caller supply the counters and total (in cents) directly before building the
        /// trailer. The double is truncated to int, so 12345.9 becomes 12345.
        /// </summary>
        public string Record99(int iAantalVerzekerdenRecords, int iAantalPrestatieRecords, int iAantalTariefRecords, double dTotaalFactuurBedrag)  // Overloaded
        {
            AantalVerzekerdenRecords = iAantalVerzekerdenRecords;
            AantalPrestatieRecords = iAantalPrestatieRecords;
            AantalTariefRecords = iAantalTariefRecords;
            TotaalDeclaratieBedrag = (int)dTotaalFactuurBedrag;

            return Record99();
        }
        /// <summary>
        /// Builds the trailer: six six-digit counts, a seven-digit total record count, an
        /// eleven-digit absolute amount and a D/C sign, padded to 610 characters. The counts must
        /// fit in six digits and the amount in eleven for the length to hold.
        /// </summary>
        private string Record99()  // Overloaded
        {
            string Record = "99";

            Record = Record + AantalVerzekerdenRecords.ToString().PadLeft(6, '0');
            Record = Record + AantalDebiteurRecords.ToString().PadLeft(6, '0');
            Record = Record + AantalPrestatieRecords.ToString().PadLeft(6, '0');
            Record = Record + AantalTariefRecords.ToString().PadLeft(6, '0');
            Record = Record + AantalZorgActiviteitRecords.ToString().PadLeft(6, '0');
            // Sixth count field is always zero.
            Record = Record + "0".PadLeft(6, '0');

            // Sum of the five counted types; for example one 02, one 04, one 06 and three 16
            // records give "0000006". Records 01 and 99 are not counted.
            Record = Record + (AantalPrestatieRecords + AantalTariefRecords + AantalVerzekerdenRecords + AantalDebiteurRecords + AantalZorgActiviteitRecords).ToString().PadLeft(7, '0');
            Record = Record + Math.Abs(TotaalDeclaratieBedrag).ToString().PadLeft(11, '0');
            FactuurTotaalBedrag = TotaalDeclaratieBedrag;
            FactuurTotaalBedrag = FactuurTotaalBedrag / 100.0;

            // Only a positive total is debit; zero and negative totals are written as "C".
            if (TotaalDeclaratieBedrag > 0) { Record = Record + "D"; } else { Record = Record + "C"; }

            Record = Record + " ".PadRight(553, ' ');

            if (Record.Length != ZH309RecordLengte)
            {
                ScriptaMessageBoxNew.Show("Record 99 heeft niet de juiste lengte, waarschuw Contoso Support");
            }
            return Record;
        }

        /// <summary>
        /// Builds one care-activity record for a treatment. It uses the BSN, Uzovi and policy
        /// number loaded for the current patient, and DeclaratieCode, ZorgSubTrajectStartDatum and
        /// PrestatieVolgnummer set by the preceding Record04. The layout is
        /// 2+12+9+4+15+3+6+8+2+15+10+8+8+4+2+8+8+4+1+20+20+441 = 610 characters when the provider
        /// code has eight characters.
        /// </summary>
        private async Task<string> Record16(string BehandelingNummer)
        {
            string Record = "16";
            Record = Record + RegelNummer.ToString().PadLeft(12, '0');
            AantalZorgActiviteitRecords = AantalZorgActiviteitRecords + 1;
            RegelNummer = RegelNummer + 1;
            // The treatment row must exist; Rows[0] throws when BehandelingNummer matches nothing.
            DataTable dtBehandeling = DataTabellen.dtAlgemeen("Select * from BS" + Program.VestigingString + "Behandelingen where BehandelingNummer = " + BehandelingNummer);

            // The BSN is written as stored, without padding; Record02 and Record04 have already
            // forced it to nine characters.
            Record = Record + PatientDossier.pubPatientSofi;
            Record = Record + Uzovi;
            Record = Record + PatientZKV.pubPatZKVInschrijfnummer.PadRight(15, ' ');
            Record = Record + "041";
            Record = Record + DeclaratieCode;
            Record = Record + ZorgSubTrajectStartDatum.ToString("yyyyMMdd");
            Record = Record + PrestatieVolgnummer.ToString().PadLeft(2, '0');

            // Treatment number left-padded with zeros to ten, then right-padded with spaces to
            // fifteen, so 4711 becomes "0000004711" followed by five spaces.
            Record = Record + BehandelingNummer.PadLeft(10, '0').PadRight(15, ' ');
            Record = Record + dtBehandeling.Rows[0]["ZorgActiviteitCode"].ToString().PadRight(10, ' ');
            // The same treatment date fills both the start and end date fields.
            Record = Record + Convert.ToDateTime(dtBehandeling.Rows[0]["BehandelingDatum"]).ToString("yyyyMMdd");
            Record = Record + Convert.ToDateTime(dtBehandeling.Rows[0]["BehandelingDatum"]).ToString("yyyyMMdd");
            Record = Record + "0001";
            Record = Record + "00";
            Record = Record + "00000000";
            Record = Record + ZorgVerlenerscode;
            Record = Record + "0000";
            if (pubMaakCreditnota)
            {
                Record = Record + "C";
            }
            else
            {
                Record = Record + "D";
            }

            int GrouperReferentieNummer = 0;
            // A treatment without a stored grouper reference, or any treatment when renewal is
            // requested, takes the next counter value, and that value is saved on the treatment.
            if (dtBehandeling.Rows[0]["GrouperReferentieNummer"].ToString() == "" || pubNieuweReferentieNummers)
            {
                GrouperReferentieNummer = await DataTabellen.HaalSysteemTabelIntOpNaam("GrouperReferentieNummer");
                await Formulieren.RunSQLAsync("Update " + "BS" + Program.VestigingString + "Behandelingen set "
                + "GrouperReferentieNummer = " + GrouperReferentieNummer + " where BehandelingNummer = " + BehandelingNummer, true);
            }
            else
            {
                GrouperReferentieNummer = Convert.ToInt32(dtBehandeling.Rows[0]["GrouperReferentieNummer"]);
            }
            int GrouperReferentieNummerVorig = GrouperReferentieNummer;
            // For a credit note the line takes a further fresh number. The stored number is sent
            // as the previous reference and is not replaced on the treatment.
            if (pubMaakCreditnota)
            {
                GrouperReferentieNummer = await DataTabellen.HaalSysteemTabelIntOpNaam("GrouperReferentieNummer");
            }

            Record = Record + GrouperReferentieNummer.ToString().PadLeft(20, '0');
            if (!pubMaakCreditnota)
            {
                Record = Record + " ".PadLeft(20, ' ');
            }
            else
            {
                Record = Record + GrouperReferentieNummerVorig.ToString().PadLeft(20, '0');
            }

            Record = Record + "".PadRight(441, ' ');

            if (Record.Length != ZH309RecordLengte)
            {
                ScriptaMessageBoxNew.Show("record 16 heeft niet de juiste lengte, nu is de lengte " + Record.Length + "\r\nPatient: " + PatientDossier.pubPatientNummer
                + "\r\n" + Record);
            }
            return Record;
        }

        /// <summary>
        /// Builds the tariff record for a subtrajectory and returns the line through
        /// RegelIntegraal; the return value is always "Goed". The integral amount is added to
        /// TotaalDeclaratieBedrag with the sign iPM. It relies on PrestatieVolgnummer from the
        /// preceding Record04, and for credit notes it may raise it to 2.
        /// </summary>
        private string Record06(DataRow drZorgSubTraject, out string RegelIntegraal)
        {
            string Record = "06";
            // iPM becomes -1 for a subtrajectory marked as credit note or for a credit-note run,
            // which makes the total go down.
            int iPM = 1;
            if (drZorgSubTraject["ZorgSubTrajectCreditNote"].ToString() == "1" || pubMaakCreditnota)
            {
                iPM = -1;
            }
            Record = Record + RegelNummer.ToString().PadLeft(12, '0');
            RegelNummer = RegelNummer + 1;
            AantalTariefRecords = AantalTariefRecords + 1;
            // Here the BSN is trimmed and left-padded with zeros to nine characters, so "12345678"
            // becomes "012345678".
            Record = Record + PatientDossier.pubPatientSofi.Trim().PadLeft(9, '0');
            Record = Record + Uzovi;
            Record = Record + PatientZKV.pubPatZKVInschrijfnummer.PadRight(15, ' ');
            Record = Record + "041";
            Record = Record + "000";
            Record = Record + drZorgSubTraject["ZorgSubTrajectGrouperDeclaratiecode"].ToString().PadLeft(6, '0');
            Record = Record + Convert.ToDateTime(drZorgSubTraject["ZorgSubTrajectStartDatum"]).ToString("yyyyMMdd");
            Record = Record + PrestatieVolgnummer.ToString().PadLeft(2, '0');
            Record = Record + "02";
            Record = Record + ZorgVerlenerscode;

            // The specialism code is left-padded to four; a code longer than four characters is
            // replaced by 0310 after a message.
            string SpecialismeCode = drZorgSubTraject["SpecialismeCode"].ToString().PadLeft(4, '0');
            if (SpecialismeCode == "")
            {
                if (System.Environment.MachineName != "LENOVO")
                {
                    ScriptaMessageBoxNew.Show("Zorgverlener niet vastgelegd bij ZorgSubTraject " + drZorgSubTraject["ZorgSubTrajectNummer"].ToString() + ", specialisme 0310 (dermatologie) wordt gebruikt");
                }
                SpecialismeCode = "0310";
            }
            if (SpecialismeCode.Length != 4)
            {
                ScriptaMessageBoxNew.Show("Zorgverlener " + SpecialismeCode + " is onjuist bij Zorgsubtraject " + drZorgSubTraject["ZorgSubTrajectNummer"].ToString() + ", 0310 (Dermatologie) wordt gebruikt");
                SpecialismeCode = "0310";
            }
            Record = Record + SpecialismeCode;

            bool CreditBedrag = false;
            // A negative cost amount or a credit-note run marks the amounts as credit even when
            // iPM is 1.
            if (Convert.ToInt32(drZorgSubTraject["ZorgSubTrajectKosten"]) < 0 || pubMaakCreditnota)
            {
                CreditBedrag = true;
            }
            // Amounts are written without sign, which comes from the D/C field. When the integral
            // column cannot be converted, for example when it is DBNull, honorarium plus costs is
            // used, such as 10000 + 345 giving 10345.
            int BedragKosten = Math.Abs(Convert.ToInt32(drZorgSubTraject["ZorgSubTrajectKosten"]));
            int BedragHonorarium = Math.Abs(Convert.ToInt32(drZorgSubTraject["ZorgSubTrajectHonorarium"]));
            int BedragIntegraal = 0;
            try
            {
                BedragIntegraal = Math.Abs(Convert.ToInt32(drZorgSubTraject["ZorgSubTrajectIntegraal"]));
            }
            catch
            {
                BedragIntegraal = BedragKosten + BedragHonorarium;
            }
            Record = Record + BedragIntegraal.ToString().PadLeft(8, '0');
            // This running total feeds Record99 and the invoice rows; for example a credit of
            // 10345 lowers it by 10345.
            TotaalDeclaratieBedrag = TotaalDeclaratieBedrag + BedragIntegraal * iPM;
            Record = Record + "10000";
            Record = Record + "00";
            Record = Record + BedragIntegraal.ToString().PadLeft(8, '0');
            string DebetCredit = "D";
            if (BedragIntegraal < 0 || iPM == -1 || CreditBedrag || pubMaakCreditnota)
            {
                DebetCredit = "C";
            }
            Record = Record + DebetCredit;
            Record = Record + "0000";
            Record = Record + BedragIntegraal.ToString().PadLeft(8, '0');
            Record = Record + DebetCredit;

            string ZSTNummer = drZorgSubTraject["ZorgSubTrajectNummer"].ToString();
            // A credit note never uses prestation number 1; the credit then refers to the
            // preceding number in the second reference field.
            if (pubMaakCreditnota && PrestatieVolgnummer == 1)
            {
                PrestatieVolgnummer = 2;
            }
            // The reference is the subtrajectory number followed by the two-digit prestation
            // number. For example subtrajectory 512 with number 2 gives "51202", and on a credit
            // note the previous reference becomes "51201".
            Record = Record + (ZSTNummer + PrestatieVolgnummer.ToString().PadLeft(2, '0')).PadRight(20, ' ');
            if (PrestatieVolgnummer > 1 && pubMaakCreditnota)
            {
                Record = Record + (ZSTNummer + (PrestatieVolgnummer - 1).ToString().PadLeft(2, '0')).PadRight(20, ' ');
            }
            else
            {
                Record = Record + " ".PadRight(20, ' ');
            }
            Record = Record + " ".PadLeft(455, ' ');

            if (Record.Length != ZH309RecordLengte)
            {
                ScriptaMessageBoxNew.Show("record 6 (Integraal) heeft niet de goede lengte, is nu: " + Record.Length.ToString() + "\r\n " + Record);
            }
            RegelIntegraal = Record;
            return "Goed";
        }

        /// <summary>
        /// Builds the debtor record used for factoring from the patient row and the latest address
        /// without an end date, joined to the foreign-country table for the country code. When the
        /// patient has no such address it shows a message and returns an empty string.
        /// </summary>
        private string Record03(DataRow drPatient)
        {
            DataTable dtAdres = DataTabellen.dtAlgemeen("Select * from BS" + Program.VestigingString + "PatientAdres as Adres left outer join BS" + Program.VestigingString + "Buitenlanden as Buitenlanden "
            + " on Adres.LandBuitenland = Buitenlanden.LandBuitenland where  PatientNummer = " + drPatient["PatientNummer"]
            + " and isnull(PAdrDatumEinde) order by PAdrDatumIngang desc;");
            if (dtAdres.Rows.Count == 0)
            {
                ScriptaMessageBoxNew.Show("Patient: " + drPatient["PatientNummer"].ToString() + " heeft geen geldig adres, er wordt geen geldig 3 record gemaakt");
                return "";
            }
            DataRow drAdres = dtAdres.Rows[0];

            string sFactuurRegel = "03";
            sFactuurRegel = sFactuurRegel + RegelNummer.ToString().PadLeft(12, '0');
            RegelNummer = RegelNummer + 1;
            AantalDebiteurRecords = AantalDebiteurRecords + 1;
            // The patient number is right-padded with zeros, not spaces, so 1234 becomes
            // "12340000000".
            sFactuurRegel = sFactuurRegel + drPatient["PatientNummer"].ToString().PadRight(11, '0');
            sFactuurRegel = sFactuurRegel + Convert.ToDateTime(drPatient["PatientGeboorteDatum"]).ToString("yyyyMMdd");
            string GeslachtCode = "1";
            if (drPatient["PatientGeslacht"].ToString().ToLower() == "v")
            {
                GeslachtCode = "2";
            }
            sFactuurRegel = sFactuurRegel + GeslachtCode;
            sFactuurRegel = sFactuurRegel + "1";  // Aanschrijfcode
            string AchternaamDebiteur = NaamVerzekerdeCleanen(drPatient["PatientAchternaam"].ToString());
            // Names are truncated or padded to exactly 25 characters, so longer names lose their
            // tail.
            if (AchternaamDebiteur.Length > 25)
            {
                sFactuurRegel = sFactuurRegel + AchternaamDebiteur.Substring(0, 25);
            }
            else
            {
                sFactuurRegel = sFactuurRegel + AchternaamDebiteur.PadRight(25, ' ');
            }
            sFactuurRegel = sFactuurRegel + drPatient["PatientVoorvoegsel"].ToString().PadRight(10, ' ');
            sFactuurRegel = sFactuurRegel + "0";
            sFactuurRegel = sFactuurRegel + "".PadLeft(25, ' ');
            sFactuurRegel = sFactuurRegel + " ".PadRight(10, ' ');
            char[] arrVoorlettersFilter = { ' ', '.' };
            // Spaces and dots are stripped from the initials before padding to six, so "J. P."
            // becomes "JP".
            sFactuurRegel = sFactuurRegel + Formulieren.StripSpaces(drPatient["PatientVoorletters"].ToString(), arrVoorlettersFilter).PadRight(6, ' ');
            sFactuurRegel = sFactuurRegel + "0";
            sFactuurRegel = sFactuurRegel + "  ";

            string Straat = drAdres["PAdrStraat"].ToString();
            if (Straat.Length > 24)
            {
                Straat = Straat.Substring(0, 24);
            }
            sFactuurRegel = sFactuurRegel + Straat.PadRight(24, ' ');
            // The house number is left-padded with zeros to five, so 12 becomes "00012"; the
            // addition is right-padded to six.
            sFactuurRegel = sFactuurRegel + drAdres["PAdrHuisNummer"].ToString().Trim().PadLeft(5, '0');
            sFactuurRegel = sFactuurRegel + drAdres["PAdrHuisnummerToevoeging"].ToString().Trim().PadRight(6, ' ');

            char[] arrGeenFilter = null;
            string Postcode = drAdres["PAdrPostcode"].ToString();
            Postcode = Formulieren.StripSpaces(Postcode, arrGeenFilter);
            sFactuurRegel = sFactuurRegel + Postcode.PadLeft(6, ' ');
            // The foreign postcode field is filled only when the address is flagged foreign;
            // otherwise it is nine spaces.
            if (drAdres["AdresBuitenland"].ToString() == "1")
            {
                sFactuurRegel = sFactuurRegel + drAdres["PAdrPostcodeBuitenland"].ToString().Trim().PadRight(9, ' ');
            }
            else
            {
                sFactuurRegel = sFactuurRegel + " ".PadRight(9, ' ');
            }

            string Plaats = drAdres["PadrPlaats"].ToString();
            if (Plaats.Length > 24)
            {
                Plaats = Plaats.Substring(0, 24);
            }
            sFactuurRegel = sFactuurRegel + Plaats.PadRight(24, ' ');
            if (drAdres["AdresBuitenland"].ToString() == "1")
            {
                sFactuurRegel = sFactuurRegel + drAdres["LandCode"].ToString();
            }
            else
            {
                sFactuurRegel = sFactuurRegel + "NL";
            }

            // Padding comes before truncation, so the phone field is always exactly 15 characters.
            string Telefoon = drAdres["PAdrTelefoon1"].ToString().PadRight(15, ' ');
            if (Telefoon.Length > 15)
            {
                Telefoon = Telefoon.Substring(0, 15);
            }
            sFactuurRegel = sFactuurRegel + Telefoon;
            sFactuurRegel = sFactuurRegel + "   ";
            sFactuurRegel = sFactuurRegel + drPatient["PatientEmail"].ToString().PadRight(50, ' ');
            sFactuurRegel = sFactuurRegel + "0".PadRight(34, '0');
            sFactuurRegel = sFactuurRegel + "  ";
            sFactuurRegel = sFactuurRegel + "01";
            // Checkpoint: the fields up to here should total 297 characters; the full record is
            // checked against 610 below.
            if (sFactuurRegel.Length != 297)
            {
                ScriptaMessageBoxNew.Show("sFactuurRegel heeft nu een foutieve lengte van " + sFactuurRegel.Length.ToString());
            }
            sFactuurRegel = sFactuurRegel + "01";
            sFactuurRegel = sFactuurRegel + " ".PadRight(8, ' ');

            // Invoices go out as "D" only when an e-mail address exists and is not flagged
            // incorrect; otherwise "P" is written.
            string Verzendwijze = "D";
            if (drPatient["PatientEmail"].ToString() == "" || Convert.ToBoolean(drPatient["EmailIncorrect"]))
            {
                Verzendwijze = "P";
            }
            sFactuurRegel = sFactuurRegel + Verzendwijze;
            sFactuurRegel = sFactuurRegel + " ".PadRight(302, ' ');

            if (sFactuurRegel.Length != ZH309RecordLengte)
            {
                ScriptaMessageBoxNew.Show("record 3 heeft niet de goede lengte, is nu: " + sFactuurRegel.Length.ToString() + "\r\n " + sFactuurRegel, true);
            }
            return sFactuurRegel;
        }

        /// <summary>
        /// Builds the prestation record for one subtrajectory, including the grouper hash,
        /// versions, certificate and invoice references. It sets DeclaratieCode,
        /// ZorgSubTrajectStartDatum and PrestatieVolgnummer for the following Record06 and
        /// Record16. It also writes the new prestation number and any newly drawn invoice reference
        /// back to the database.
        /// </summary>
        private async Task<string> Record04(DataRow drZorgSubTraject)
        {
            string sFactuurRegel = "04";
            sFactuurRegel = sFactuurRegel + RegelNummer.ToString().PadLeft(12, '0');
            RegelNummer = RegelNummer + 1;
            AantalPrestatieRecords = AantalPrestatieRecords + 1;

            // Keeps asking the user until the BSN is exactly nine characters; the loop has no
            // other way out.
            while (PatientDossier.pubPatientSofi.Length != 9)
            {
                PatientDossier.pubPatientSofi = InputBox.Show("Wat is BSN van patient, moet 9 tekens zijn", "Patient BSN", PatientDossier.pubPatientSofi).Text;
            }
            sFactuurRegel = sFactuurRegel + PatientDossier.pubPatientSofi;
            sFactuurRegel = sFactuurRegel + Uzovi;
            sFactuurRegel = sFactuurRegel + PatientZKV.pubPatZKVInschrijfnummer.PadRight(15, ' ');
            sFactuurRegel = sFactuurRegel + drZorgSubTraject["MachtigingNummer"].ToString().PadRight(15, ' ');
            // Factoring runs write "2" in this field and insurer runs write "1".
            if (FactoringFactuur)
            {
                sFactuurRegel = sFactuurRegel + "2";
            }
            else
            {
                sFactuurRegel = sFactuurRegel + "1";
            }
            string GeboorteDatum = PatientDossier.pubPatientGeboorteDatum.ToString();
            sFactuurRegel = sFactuurRegel + Convert.ToDateTime(GeboorteDatum).ToString("yyyyMMdd");
            sFactuurRegel = sFactuurRegel + "041";
            // Stored in the field so that each Record16 for this subtrajectory repeats the same
            // code.
            DeclaratieCode = drZorgSubTraject["ZorgSubTrajectGrouperDeclaratiecode"].ToString().PadLeft(6, '0');
            sFactuurRegel = sFactuurRegel + DeclaratieCode;
            ZorgSubTrajectStartDatum = Convert.ToDateTime(drZorgSubTraject["ZorgSubTrajectStartDatum"]);
            sFactuurRegel = sFactuurRegel + ZorgSubTrajectStartDatum.ToString("yyyyMMdd");
            sFactuurRegel = sFactuurRegel + Convert.ToDateTime(drZorgSubTraject["ZorgSubTrajectEindDatum"]).ToString("yyyyMMdd");

            // The prestation number goes up when the subtrajectory already has a current invoice
            // reference or has never been numbered. Stored 0 without a reference gives 1 (2 for a
            // credit note), and stored 1 with a reference gives 2. The result is saved even if the
            // update fails silently.
            PrestatieVolgnummer = Convert.ToInt32(drZorgSubTraject["ZorgSubTrajectPrestatieVolgnummer"]);
            if (drZorgSubTraject["FactuurReferentieHuidig"].ToString() != "" || PrestatieVolgnummer == 0)
            {
                PrestatieVolgnummer = PrestatieVolgnummer + 1;
                if (pubMaakCreditnota && PrestatieVolgnummer == 1)
                {
                    PrestatieVolgnummer = PrestatieVolgnummer + 1;
                }
            }
            sFactuurRegel = sFactuurRegel + PrestatieVolgnummer.ToString().PadLeft(2, '0');
            string sqlPrestatieVolgnummer = "Update BS" + Program.VestigingString + "ZorgSubTrajecten set ZorgSubTrajectPrestatieVolgnummer = " + PrestatieVolgnummer.ToString()
            + " where ZorgSubTrajectNummer = " + drZorgSubTraject["ZorgSubTrajectNummer"].ToString();
            try
            {
                await Formulieren.RunSQLAsync(sqlPrestatieVolgnummer, true);
            }
            catch
            {
            }

            sFactuurRegel = sFactuurRegel + drZorgSubTraject["ZorgSubTrajectZorgproductCode"].ToString().PadLeft(9, '0');
            sFactuurRegel = sFactuurRegel + drZorgSubTraject["ZorgTrajectNummer"].ToString().PadRight(15, ' ');
            sFactuurRegel = sFactuurRegel + Convert.ToDateTime(drZorgSubTraject["ZorgSubTrajectStartDatum"]).ToString("yyyyMMdd");
            sFactuurRegel = sFactuurRegel + Convert.ToDateTime(drZorgSubTraject["ZorgSubTrajectEindDatum"]).ToString("yyyyMMdd");

            string AfsluitReden = drZorgSubTraject["ZorgSubTrajectAfsluitReden"].ToString().PadLeft(2, '0');
            // Negative costs make the user enter a two-character closing reason, prefilled with
            // the stored one.
            if (Convert.ToInt32(drZorgSubTraject["ZorgSubTrajectKosten"]) < 0)
            {
                AfsluitReden = InputBox.Show("Wat is de afsluitreden op de debetnota geweest (2 tekens)", "Afsluitreden", AfsluitReden).Text;
            }
            sFactuurRegel = sFactuurRegel + AfsluitReden.PadLeft(2, '0');

            string FactuurReferentieVorig = drZorgSubTraject["FactuurReferentieVorig"].ToString();
            sFactuurRegel = sFactuurRegel + drZorgSubTraject["ZorgSubTrajectNummer"].ToString().PadRight(15, ' ');
            sFactuurRegel = sFactuurRegel + "".PadRight(8, '0');

            string Zorgtype = drZorgSubTraject["ZorgSubTrajectZorgtype"].ToString();
            string Verwijzer = drZorgSubTraject["ZorgSubTrajectVerwijzer"].ToString();
            // When the care type is "11" or the user is not a ScriptaMedewerker, a referrer
            // without AGB code is written as "08" with eight zeros instead of the stored referrer;
            // in all other cases "04" and the stored referrer are written.
            if (Zorgtype == "11" || !Program.ScriptaMedewerker)
            {
                if (!Convert.ToBoolean(drZorgSubTraject["VerwijzerGeenAGB"]))
                {
                    sFactuurRegel = sFactuurRegel + "04";
                }
                else
                {
                    sFactuurRegel = sFactuurRegel + "08";
                    Verwijzer = "0".PadRight(8, '0');
                }
            }
            else
            {
                sFactuurRegel = sFactuurRegel + "04";
            }
            sFactuurRegel = sFactuurRegel + Verwijzer;
            sFactuurRegel = sFactuurRegel + "0000";
            sFactuurRegel = sFactuurRegel + "".PadRight(8, '0');
            sFactuurRegel = sFactuurRegel + " ".PadLeft(15, ' ');
            sFactuurRegel = sFactuurRegel + "0001";
            sFactuurRegel = sFactuurRegel + Zorgtype.Trim().PadRight(6, ' ');

            string ZorgvraagCode = "   ";
            // The specialism table is read once and then filtered in memory.
            if (dtAlleSpecialismen == null || dtAlleSpecialismen.Rows.Count == 0)
            {
                dtAlleSpecialismen = DataTabellen.dtAlgemeen("Select * from BSccSpecialisme ");
            }
            DataRow[] drSpecialisme = dtAlleSpecialismen.Select("SpecialismeCode = '" + drZorgSubTraject["SpecialismeCode"].ToString().PadLeft(4, '0') + "'");
            // A care-demand code is written, flagged "2", only when the specialism requires one
            // and the subtrajectory has a non-blank code; otherwise three spaces flagged "0".
            if (drSpecialisme.Length > 0 && drSpecialisme[0]["SpecialismeZorgVraagVerplicht"].ToString() == "1" && drZorgSubTraject["ZorgSubTrajectZorgvraagCode"].ToString().Trim() != "")
            {
                ZorgvraagCode = drZorgSubTraject["ZorgSubTrajectZorgvraagCode"].ToString().PadRight(3, ' ');
            }
            if (ZorgvraagCode != "   ")
            {
                sFactuurRegel = sFactuurRegel + "2";
            }
            else
            {
                sFactuurRegel = sFactuurRegel + "0";
            }
            sFactuurRegel = sFactuurRegel + ZorgvraagCode;
            sFactuurRegel = sFactuurRegel + "028";
            sFactuurRegel = sFactuurRegel + drZorgSubTraject["ZorgSubTrajectDiagnoseCode"].ToString().PadRight(7, ' ');

            // From the start-date cutoff onward the ICD10 diagnosis is written under "014"; before
            // it, "000" and seven spaces are written.
            if (ZorgSubTrajectStartDatum >= new DateTime(2015, 7, 1))
            {
                sFactuurRegel = sFactuurRegel + "014";
                string ICD10Code = drZorgSubTraject["ICD10Code"].ToString();
                if (ICD10Code == "")
                {
                    sFactuurRegel = sFactuurRegel + "".PadRight(7, ' ');
                    if (Program.ScriptaMedewerker)
                    {
                        ScriptaMessageBoxNew.Show("Contoso Support mededeling: ICD10 niet gevuld, ga na hoe dit kan");
                    }
                }
                else
                {
                    sFactuurRegel = sFactuurRegel + ICD10Code.PadRight(7, ' ');
                }
            }
            else
            {
                sFactuurRegel = sFactuurRegel + "000";
                sFactuurRegel = sFactuurRegel + "".PadRight(7, ' ');
            }

            bool AanspraakZVW = Convert.ToBoolean(drZorgSubTraject["ZorgSubTrajectAanspraakZVW"]);
            // "J" when the row has the ZVW entitlement or the declaration code starts with "17";
            // the same test fills a second field further on.
            if (AanspraakZVW || drZorgSubTraject["ZorgSubTrajectGrouperDeclaratiecode"].ToString().Substring(0, 2) == "17")
            {
                sFactuurRegel = sFactuurRegel + "J";
            }
            else
            {
                sFactuurRegel = sFactuurRegel + "N";
            }
            sFactuurRegel = sFactuurRegel + "000";
            sFactuurRegel = sFactuurRegel + "01";
            // "J" when the row is marked OranjeZA or has a non-blank authorisation number.
            if (Convert.ToBoolean(drZorgSubTraject["OranjeZA"]) || drZorgSubTraject["MachtigingNummer"].ToString().Trim().Length > 0)
            {
                sFactuurRegel = sFactuurRegel + "J";
            }
            else
            {
                sFactuurRegel = sFactuurRegel + "N";
            }
            if (AanspraakZVW || drZorgSubTraject["ZorgSubTrajectGrouperDeclaratiecode"].ToString().Substring(0, 2) == "17")
            {
                sFactuurRegel = sFactuurRegel + "J";
            }
            else
            {
                sFactuurRegel = sFactuurRegel + "N";
            }

            string SpecialismeCode = drZorgSubTraject["SpecialismeCode"].ToString().PadLeft(4, '0');
            sFactuurRegel = sFactuurRegel + SpecialismeCode;
            sFactuurRegel = sFactuurRegel + ZorgVerlenerscode;
            sFactuurRegel = sFactuurRegel + drZorgSubTraject["ZorgSubTrajectHashZPZV"].ToString().PadRight(200, ' ');

            string ZPZVVersie = drZorgSubTraject["ZorgSubTrajectZPZVVersie"].ToString();
            // An empty ZPZV version falls back to a fixed version string of twelve characters.
            if (ZPZVVersie == "")
            {
                sFactuurRegel = sFactuurRegel + "ZPZV.201    ";
            }
            else
            {
                sFactuurRegel = sFactuurRegel + ZPZVVersie.Trim().PadRight(12, ' ');
            }

            string GrouperCertificaat = drZorgSubTraject["GrouperCertificaat"].ToString();
            // An invalid certificate, meaning "00" or not two characters, shows a message and
            // appends nothing, so the length check at the end reports the shortfall.
            if (GrouperCertificaat == "00" || GrouperCertificaat.Length != 2)
            {
                ScriptaMessageBoxNew.Show("Grouper certificaat niet correct ingevuld, bij zorgsubtraject " + drZorgSubTraject["ZorgSubTrajectNummer"].ToString() + "\r\nLees grouper response opnieuw in",
                    "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "Factuur309Class, Record04, Rubriek 443");
            }
            else
            {
                sFactuurRegel = sFactuurRegel + GrouperCertificaat.PadRight(12, ' ');
            }

            // An empty grouper number becomes "001"; otherwise it is left-padded with zeros to
            // three.
            string GrouperNummer = drZorgSubTraject["GrouperNummer"].ToString();
            if (GrouperNummer == "")
            {
                sFactuurRegel = sFactuurRegel + "001";
            }
            else
            {
                sFactuurRegel = sFactuurRegel + GrouperNummer.PadLeft(3, '0');
            }
            sFactuurRegel = sFactuurRegel + drZorgSubTraject["SoftwareName"].ToString().PadRight(12, ' ');

            string GrouperTabelsetVersie = drZorgSubTraject["GrouperTabelsetVersie"].ToString();
            if (GrouperTabelsetVersie.Length > 0)
            {
                sFactuurRegel = sFactuurRegel + GrouperTabelsetVersie.PadRight(20, ' ');
            }
            else
            {
                sFactuurRegel = sFactuurRegel + "20120420".PadRight(20, ' ');
            }
            sFactuurRegel = sFactuurRegel + "P";
            sFactuurRegel = sFactuurRegel + " ".PadLeft(10, ' ');
            sFactuurRegel = sFactuurRegel + " ".PadLeft(15, ' ');
            sFactuurRegel = sFactuurRegel + "00";
            sFactuurRegel = sFactuurRegel + "000";
            sFactuurRegel = sFactuurRegel + "00000000";
            sFactuurRegel = sFactuurRegel + "000";
            sFactuurRegel = sFactuurRegel + " ";
            sFactuurRegel = sFactuurRegel + "00";
            sFactuurRegel = sFactuurRegel + "N";

            string DebetCredit = "D";
            if (drZorgSubTraject["ZorgSubTrajectCreditNote"].ToString() == "1" || pubMaakCreditnota)
            {
                DebetCredit = "C";
            }
            sFactuurRegel = sFactuurRegel + DebetCredit;

            // When the current invoice reference is empty, or renewal is requested, a new one is
            // drawn and stored in the database and in the row, so later code reading this DataRow
            // sees it. The field written is the subtrajectory number followed by the reference,
            // for example 512 and 77 give "51277".
            if (drZorgSubTraject["FactuurReferentieHuidig"].ToString() == "" || pubNieuweReferentieNummers)
            {
                int FactuurReferentie = await DataTabellen.HaalSysteemTabelIntOpNaam("FactuurReferentie");
                drZorgSubTraject["FactuurReferentieHuidig"] = FactuurReferentie;
                await Formulieren.RunSQLAsync("update BS" + Program.VestigingString + "ZorgSubTrajecten set FactuurReferentieHuidig = " + FactuurReferentie.ToString()
                + " where ZorgSubTrajectNummer = " + drZorgSubTraject["ZorgSubTrajectNummer"].ToString(), true);
            }
            sFactuurRegel = sFactuurRegel + (drZorgSubTraject["ZorgSubTrajectNummer"].ToString() + drZorgSubTraject["FactuurReferentieHuidig"].ToString()).PadRight(20, ' ');
            if (FactuurReferentieVorig != "")
            {
                sFactuurRegel = sFactuurRegel + FactuurReferentieVorig.PadRight(20, ' ');
            }
            else
            {
                sFactuurRegel = sFactuurRegel + " ".PadRight(20, ' ');
            }
            sFactuurRegel = sFactuurRegel + " ".PadLeft(15, ' ');

            if (sFactuurRegel.Length != ZH309RecordLengte)
            {
                string Melding = "record 4 heeft niet de goede lengte, is nu: " + sFactuurRegel.Length.ToString() + "\r\n " + sFactuurRegel;
                ScriptaMessageBoxNew.Show(Melding);
                await BewaarFoutmelding(Melding);
            }
            return sFactuurRegel;
        }

        /// <summary>
        /// Public entry for building a header: it accepts only "P" or "T", needs both declaration
        /// dates set to a year of 2000 or later, and sets Uzovi and the provider code before
        /// building. It returns an empty string after a message when a check fails.
        /// </summary>
        public string Record01(string sProductieBestand, string sUzovi, string sZorgverlenersCode)  // overloaded
        {
            if ((sProductieBestand.ToUpper() != "P") & (sProductieBestand.ToUpper() != "T")) { ScriptaMessageBoxNew.Show("Geef een T of een P!"); return ""; }

            if (sProductieBestand.ToUpper() == "P") { pubProductieBestand = true; } else { pubProductieBestand = false; }
            if (pubDeclaratieVanaf.Year < 2000 || pubDeclaratieTotmet.Year < 2000) { ScriptaMessageBoxNew.Show("Vul zowel declaratie vanaf als declaratie tm in!"); return ""; }
            Uzovi = sUzovi;
            ZorgVerlenerscode = sZorgverlenersCode;
            return Record01();

        }


        /// <summary>
        /// Builds the header from the current fields. The layout is 10 fixed characters, receiver
        /// and fixed codes (16), Uzovi (4), three zero dates (24), provider code (8), period,
        /// invoice number padded to 12, today's date, currency and padding, for 610 in total. An
        /// invoice number longer than 12 characters breaks the length.
        /// </summary>
        private string Record01()   // Aanroepwaarden krijgt deze functie niet meer, wordt ingevuld door meerdere ZT's, waarvan niet in het voorbaat bekend is hoeveel 
        {
            string Record = "01";
            Record = Record + "101";
            Record = Record + "09";
            Record = Record + "00";
            if (pubProductieBestand) { Record = Record + "P"; } else { Record = Record + "T"; }

            Record = Record + "015001";   // Receivercode
            Record = Record + "0000000003";
            Record = Record + Uzovi;
            Record = Record + "00000000";
            Record = Record + "00000000";
            Record = Record + "00000000";
            Record = Record + ZorgVerlenerscode;
            Record = Record + "04";
            Record = Record + pubDeclaratieVanaf.ToString("yyyyMMdd");
            Record = Record + pubDeclaratieTotmet.ToString("yyyyMMdd");
            Record = Record + pubFactuurNummer.PadRight(12, ' ');
            Record = Record + DateTime.Today.ToString("yyyyMMdd");
            Record = Record + "".PadLeft(14, ' ');
            Record = Record + "EUR";
            Record = Record + "".PadLeft(493, ' ');

            FactuurNummerExtern = pubFactuurNummer;
            if (Record.Length != ZH309RecordLengte)
            {
                ScriptaMessageBoxNew.Show("record 1 heeft niet de goede lengte, is nu: " + Record.Length.ToString() + "\r\n " + Record);
            }
            return Record;
        }
        /// <summary>
        /// Reads the insurer's rubric-618 flag into ZKVRubriek618. It throws when the insurer
        /// number matches no row, because Rows[0] is read without a check, and otherwise always
        /// returns true.
        /// </summary>
        private bool ControleerZKV(string sZKVNummer)
        {
            DataTable dtZKV = DataTabellen.dtAlgemeen("Select ZKVRubriek618 from BSccZiektekostenVerzekeraars where ZKVNummer = " + sZKVNummer + ";");
            ZKVRubriek618 = Convert.ToBoolean(dtZKV.Rows[0]["ZKVRubriek618"]);
            return true;
        }
        /// <summary>
        /// Validates the current PatientDossier for invoicing and loads PatientAdres and the
        /// insurance valid on the given start date into PatientZKV. Each failed rule is logged
        /// through BewaarFoutmelding and returns false at once. A surname over 25 characters is
        /// only logged as a warning. The caller must load PatientDossier first.
        /// </summary>
        public async Task<bool> ControleerEnVulPatient(DateTime StartDatumZorgSubTraject)
        {
            PatientAdres.pubPAdrNummer = PatientDossier.pubPAdrNummer;
            await PatientAdres.LaadData();  // haal het adres met het adresnummer van PatientDossier.LaadData

            if (PatientAdres.pubdtPatientAdres.Rows.Count == 0)
            {
                return await BewaarFoutmelding("Geen adres bij patiënt gevonden"); 
            }

            // The postcode checks apply only to Dutch addresses; a foreign address skips them.
            if (!PatientAdres.pubAdresBuitenland)
            {
                if (PatientAdres.pubPAdrPostcode == "")
                {
                    return await BewaarFoutmelding("Geen Nederlandse postcode aangetroffen bij patientnummer " + PatientAdres.pubPatientNummer.ToString()+", mogelijk moet vink 'Buitenlands adres' aangezet worden");
                }
                else
                {
                    if (!await PatientAdres.pubTestPostcodeBinnenland()) 
                    { 
                        return await BewaarFoutmelding(PatientAdres.pubTestPostcodeBinnenlandResultaat[0]); 
                    }
                }
            }

            if (PatientAdres.pubPAdrHuisNummer == "") 
            { 
                return await BewaarFoutmelding("Geen of onjuist huisnummer");
            }
            if (PatientAdres.pubPAdrHuisnummerToevoeging.Length > 6) 
            { 
                return await BewaarFoutmelding("Huisnummer toevoeging maximaal 6 tekens");
            }
            // The house number must be a plain integer in canonical form: "12" passes, "12a" fails
            // the conversion and is caught, and "012" fails because it converts back to "12".
            try
            {
                if (PatientAdres.pubPAdrHuisNummer.Trim() != Convert.ToInt32(PatientAdres.pubPAdrHuisNummer).ToString().Trim()) 
                { 
                    return await BewaarFoutmelding("Onjuist huisnummer bij patient " + PatientAdres.pubPatientNummer.ToString() + " (huisnummer toevoeging moet in een apart veld)");
                }
            }
            catch
            {
                return await BewaarFoutmelding("Onjuist huisnummer (meestal toevoeging)"); 
            }

            if (PatientDossier.pubPatientAchternaam.Length > 25)
            { 
                await BewaarFoutmelding("Waarschuwing: achternaam patiënt langer dan 25 tekens (alleen de eerste 25 passen in factuurbestand");
            }
            char[] arrVoorlettersFilter = { ' ', '.' };
            if (Formulieren.StripSpaces(PatientDossier.pubPatientVoorletters, arrVoorlettersFilter).Length > 6) 
            { 
                return await BewaarFoutmelding("Voorletters max 6 tekens");
            }

            // Without valid insurance on the start date the patient passes only when marked as
            // paying cash. PatientZKV is then not loaded, and the records use whatever it last
            // held.
            if (!await PatientZKV.LaadData(PatientDossier.pubPatientNummer, StartDatumZorgSubTraject))
            {
                if (!PatientDossier.pubBetaaltContant)
                {
                    return await BewaarFoutmelding("Geen geldige ZKV verzekering voor patient " + PatientDossier.pubPatientNummer.ToString() + " gevonden op startdatum zorgsubtraject (indien zelfbetaler de vink Betaalt Contant nog aanzetten)");
                }
            }
            else
            {
                // The policy number must be between 5 and 15 characters, and the BSN must pass the
                // check unless the patient is marked as having no BSN.
                if (PatientZKV.pubPatZKVInschrijfnummer.Length > 15)
                { 
                    return await BewaarFoutmelding("Polisnummer langer dan 15 tekens");
                }
                if (PatientZKV.pubPatZKVInschrijfnummer == "") 
                { 
                    return await BewaarFoutmelding("Polisnummer niet ingevuld");
                }
                if (PatientZKV.pubPatZKVInschrijfnummer.Length < 5) 
                { 
                    return await BewaarFoutmelding("Polisnummer korter dan 5 tekens"); 
                }
                if (!PatientDossier.pubBSNnvt)
                {
                    if (!Formulieren.TestBSN(PatientDossier.pubPatientSofi))
                    {
                        if (!PatientDossier.pubBSNnvt)
                        {
                            return await BewaarFoutmelding("Geen (of onjuist) BSN bij patient"); 
                        }
                    }
                }
            }
     
            return true;

        }

        /// <summary>
        /// Stores one error row in FacturenFoutmeldingen with patient, subtrajectory, message,
        /// production flag and run number, and adds the message to pubFoutmeldingen. It always
        /// returns false, so callers can return its result directly as the failed check.
        /// </summary>
        private async Task<bool> BewaarFoutmelding(string FoutMeldingPatient)
        {
            string DBCNummer = "-1";
            if (pr_drZorgSubTraject != null)
            {
                DBCNummer = pr_drZorgSubTraject["ZorgSubTrajectNummer"].ToString();
            }
            string[] waardesfoutmelding = { PatientDossier.pubPatientNummer.ToString(), DBCNummer, FoutMeldingPatient,
                pubProductieBestand.ToString(), Runnummer.ToString() };
            await Formulieren.BewaarGegevens("FacturenFoutmeldingen", Program.Vestiging, "", await DataTabellen.HaalSysteemTabelInt(Program.Vestiging, 366), "FoutmeldingNummer", veldenfoutmelding, waardesfoutmelding);
            pubFoutmeldingen.Add(FoutMeldingPatient);
            return false;
        }

        /// <summary>
        /// Builds the insured-person record from PatientDossier, PatientZKV and PatientAdres, which
        /// must have been loaded by ControleerEnVulPatient for this patient.
        /// </summary>
        private async Task<string> Record02(DataRow drZorgSubtraject)
        {
            string sFactuurRegel = "02";
            sFactuurRegel = sFactuurRegel + RegelNummer.ToString().PadLeft(12, '0');
            RegelNummer = RegelNummer + 1;
            AantalVerzekerdenRecords = AantalVerzekerdenRecords + 1;
            // A patient marked as having no BSN gets nine zeros. Any other BSN of the wrong length
            // is logged and then asked for repeatedly until it has nine characters.
            if (PatientDossier.pubBSNnvt) { PatientDossier.pubPatientSofi = "000000000"; }

            if (PatientDossier.pubPatientSofi.Length != 9)
            {
                pubFoutmeldingen.Add("PatientNummer " + PatientDossier.pubPatientNummer.ToString() + ", BSN heeft verkeerde lengte: " + PatientDossier.pubPatientSofi);
                while (PatientDossier.pubPatientSofi.Length != 9)
                {
                    PatientDossier.pubPatientSofi = InputBox.Show("PatientNummer " + PatientDossier.pubPatientNummer.ToString() + " heeft onjuiste lengte BSN, lengte moet 9 tekens zijn",
                        "PatientBSN", PatientDossier.pubPatientSofi).Text;
                }
            }
            sFactuurRegel = sFactuurRegel + PatientDossier.pubPatientSofi;
            sFactuurRegel = sFactuurRegel + Uzovi;
            sFactuurRegel = sFactuurRegel + PatientZKV.pubPatZKVInschrijfnummer.PadRight(15, ' ');
            sFactuurRegel = sFactuurRegel + PatientDossier.pubPatientNummer.ToString().PadRight(11, ' ');
            sFactuurRegel = sFactuurRegel + PatientDossier.pubPatientGeboorteDatum.ToString("yyyyMMdd");
            string GeslachtCode = "1";
            if (PatientDossier.pubPatientGeslacht.ToLower() == "v")
            {
                GeslachtCode = "2";
            }
            sFactuurRegel = sFactuurRegel + GeslachtCode;
            sFactuurRegel = sFactuurRegel + "1";  // Aanschrijfcode
            string AchternaamVerzekerde = NaamVerzekerdeCleanen(PatientDossier.pubPatientAchternaam);

            if (AchternaamVerzekerde.Length > 25)
            {
                sFactuurRegel = sFactuurRegel + AchternaamVerzekerde.Substring(0, 25);
            }
            else
            {
                sFactuurRegel = sFactuurRegel + AchternaamVerzekerde.PadRight(25, ' ');
            }

            sFactuurRegel = sFactuurRegel + PatientDossier.pubPatientVoorvoegsel.PadRight(10, ' ');

            // Name-use code 1 leaves the partner-name fields blank with indicator "0". Any other
            // code writes "2" with the partner's surname, cut or padded to 25, and prefix.
            if (PatientDossier.pubPatientCodeNaamgebruik == 1)
            {
                sFactuurRegel = sFactuurRegel + "0";
                sFactuurRegel = sFactuurRegel + "".PadLeft(25, ' ');
                sFactuurRegel = sFactuurRegel + " ".PadRight(10, ' ');
            }
            else
            {
                sFactuurRegel = sFactuurRegel + "2";
                string sTempEchtgenoot = PatientDossier.pubPatientEchtgenoot.PadRight(25, ' ');
                if (sTempEchtgenoot.Length > 25)
                {
                    sTempEchtgenoot = sTempEchtgenoot.Substring(0, 25);
                }
                sFactuurRegel = sFactuurRegel + sTempEchtgenoot;
                sFactuurRegel = sFactuurRegel + PatientDossier.pubPatientEchtgenootVoorvoegsel.PadRight(10, ' ');
            }
            char[] arrVoorlettersFilter = { ' ', '.' };
            sFactuurRegel = sFactuurRegel + Formulieren.StripSpaces(PatientDossier.pubPatientVoorletters, arrVoorlettersFilter).PadRight(6, ' ');

            sFactuurRegel = sFactuurRegel + "0";
            // Foreign addresses get six blank postcode characters. A Dutch postcode longer than
            // six after padding is stripped of spaces and dots and cut to six, so "1234 AB"
            // becomes "1234AB".
            string tempPostcode = PatientAdres.pubPAdrPostcode.Trim().PadRight(6, ' ');
            if (PatientAdres.pubAdresBuitenland)
            {
                tempPostcode = "      ";
            }
            if (tempPostcode.Length > 6)
            {
                tempPostcode = Formulieren.StripSpaces(tempPostcode, arrVoorlettersFilter);
                tempPostcode = tempPostcode.Substring(0, 6);
            }
            sFactuurRegel = sFactuurRegel + tempPostcode;
            if (PatientAdres.pubAdresBuitenland)
            {
                sFactuurRegel = sFactuurRegel + PatientAdres.pubPAdrPostcodeBuitenland.PadLeft(9, ' ');
            }
            else
            {
                sFactuurRegel = sFactuurRegel + "".PadLeft(9, ' ');
            }
            sFactuurRegel = sFactuurRegel + PatientAdres.pubPAdrHuisNummer.Trim().PadLeft(5, '0');
            sFactuurRegel = sFactuurRegel + PatientAdres.pubPAdrHuisnummerToevoeging.Trim().PadRight(6, ' ');
            // The country code is looked up only for a country number other than "" or "0". A
            // number missing from the table is reported in the background and written as two
            // spaces.
            if (PatientAdres.pubLandBuitenland != "")
            {
                if (PatientAdres.pubLandBuitenland != "0")
                {
                    string sqlTemp = "Select * from BS" + Program.VestigingString + "Buitenlanden where LandBuitenland = " + PatientAdres.pubLandBuitenland;
                    DataTable dtTemp = DataTabellen.dtAlgemeen(sqlTemp);
                    if (dtTemp.Rows.Count == 0)
                    {
                        ScriptaUtil.clAsync.FireAndForget(ScriptaUtil.Formulieren.ScriptaFoutmeldingAsync("Land niet gevonden", "Factuur309Class", "Rubriek 221, ongeldig land " + "\r\n" + sqlTemp));
                        sFactuurRegel = sFactuurRegel + "  ";
                    }
                    else
                    {
                        sFactuurRegel = sFactuurRegel + dtTemp.Rows[0]["LandCode"].ToString();
                    }
                }
                else
                {
                    sFactuurRegel = sFactuurRegel + "  ";
                }
            }
            else
            {
                sFactuurRegel = sFactuurRegel + "  ";
            }
            sFactuurRegel = sFactuurRegel + "".PadLeft(11, ' ');
            sFactuurRegel = sFactuurRegel + "2";  // Verzekeringstype

            sFactuurRegel = sFactuurRegel + "".PadLeft(429, ' ');

            if (sFactuurRegel.Length != ZH309RecordLengte)
            {
                string Melding = "record 2 heeft niet de goede lengte, is nu: " + sFactuurRegel.Length.ToString() + "\r\n " + sFactuurRegel;
                ScriptaMessageBoxNew.Show(Melding);
                await BewaarFoutmelding(Melding);
            }
            return sFactuurRegel;
        }

        /// <summary>
        /// Replaces "?" with a space and a few accented letters with plain ones, one character for
        /// one, so the length stays the same; for example "Jäger" becomes "Jager".
        /// </summary>
        private static string NaamVerzekerdeCleanen(string NaamVerzekerde)
        {
            NaamVerzekerde = NaamVerzekerde.Replace("?", " ");
            NaamVerzekerde = NaamVerzekerde.Replace("ć", "c");
            NaamVerzekerde = NaamVerzekerde.Replace("ä", "a");
            NaamVerzekerde = NaamVerzekerde.Replace("ö", "o");
            NaamVerzekerde = NaamVerzekerde.Replace("á", "a");
            NaamVerzekerde = NaamVerzekerde.Replace("ş", "s");
            return NaamVerzekerde;
        }

        /// <summary>
        /// Hashes a fixed test string with ComputeHashSHA1, shows the result in a message box and
        /// returns it.
        /// </summary>
        public string BerekenSHA1()
        {
            string input = "22220236218991420031011222012022912999906515C6601P"; // Zou gelijk moeten zijn aan:5201C202BB3ED1C119A7C1EEC06FCD12FB1CA0C1"
            string output = ComputeHashSHA1(input);
            ScriptaMessageBoxNew.Show(output);
            return output;
        }
        /// <summary>
        /// Computes SHA-1 over the ASCII bytes of the input and returns the 20 raw hash bytes
        /// decoded as UTF-8 text. Byte sequences that are not valid UTF-8 come out as replacement
        /// characters.
        /// </summary>
        private string ComputeHashSHA1(string source)
        {
            var enc = new System.Text.ASCIIEncoding();
            System.Security.Cryptography.SHA1CryptoServiceProvider sha1 = new System.Security.Cryptography.SHA1CryptoServiceProvider();
            byte[] sourceByte = sha1.ComputeHash(enc.GetBytes(source));

            string TestAscii = System.Text.Encoding.ASCII.GetString(sourceByte);
            string TestUTF8 = System.Text.Encoding.UTF8.GetString(sourceByte);
            return System.Text.Encoding.UTF8.GetString(sourceByte);
        }
    }
}
