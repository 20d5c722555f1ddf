/*
 * Looks up and records a patient's ZKV enrolment. fncZoekPatientZKV queries the PatientZKV rows
 * that are valid on a reference date, joined with the insurer table. It copies the first row into
 * private fields that the read-only properties expose, and it leaves a message in
 * pubZKVFoutmelding when it fails. SchrijfPatientZKV picks the PatZKVNummer for a new or edited
 * enrolment and closes open enrolments when a later one starts. It then writes that number into
 * the form, saves the form and updates the patient row. It works from its parameters and reads no
 * field that the lookup sets.
 */
using BeterSysDataLayer;
using ZendatixMySql = ZendatixUtil.ZendatixMySql;
using ZendatixMessageBoxNew = ZendatixUtil.ZendatixMessageBoxNew;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BeterSysUtil
{
    public class clPatientZKV
    {
        /// <summary>
        /// These defaults stay until a lookup finds at least one row. A failed lookup does not
        /// reset them, so after false they may still hold values from an earlier lookup on the same
        /// instance.
        /// </summary>
        string zkvPolisNummer = "Geen polis";
        int zkvNummer = -1;
        DateTime zkvZoekDatum = DateTime.Today;
        string zkvRoepNaam = "ZKV Onbekend";
        string zkvPatientOpmerking = "";
        string zkvFoutmelding = "";
        /// <summary>
        /// -1 means not set, and fncZoekPatientZKV refuses to query while it is -1.
        /// </summary>
        int zkvPatientNummer = -1;
        DateTime? zkvIngangsDatum;
        public DataTable pubdtZKVBestaand = new System.Data.DataTable();
        /// <summary>
        /// Set by SchrijfPatientZKV to the PatZKVNummer it chose; it is -1 until then.
        /// </summary>
        public int pubPatZKVNummer = -1;
        public int pubPatientNummer { get { return zkvPatientNummer; } set { zkvPatientNummer = value; } }
        public string pubPolisNummer{ get { return zkvPolisNummer; } }
        public int pubZKVNummer { get { return zkvNummer; } }
        public DateTime pubZoekDatum { get { return zkvZoekDatum;  } set { zkvZoekDatum = value; } }
        public string pubZKVRoepNaam { get { return zkvRoepNaam;  } }
        /// <summary>
        /// Throws if read before zkvIngangsDatum is set; a lookup that finds a row assigns it.
        /// </summary>
        public DateTime pubIngangsDatum { get { return (DateTime)zkvIngangsDatum; } }
        public string pubPatientZKVOpmerking { get { return zkvPatientOpmerking; } set { zkvPatientOpmerking = value; } }
        public string pubZKVFoutmelding { get { return zkvFoutmelding; } }

        /// <summary>
        /// Both arguments stay in the fields after the call, whatever it returns.
        /// </summary>
        public bool fncZoekPatientZKV(int PatientNummer, DateTime ZoekDatum)
        {
            zkvPatientNummer = PatientNummer;
            zkvZoekDatum = ZoekDatum;
            return fncZoekPatientZKV(); 
        }

        public bool fncZoekPatientZKV()
        {
            if (zkvPatientNummer == -1)
            {
                zkvFoutmelding = "PatientNummer is niet gezet";
                return false;
            }
            // A row counts as valid when it started on or before zkvZoekDatum and either has no
            // end date (treated as 2099-12-31) or ends on or after that date. Both bounds are
            // inclusive. Sorting by descending PatZKVNummer puts the highest-numbered valid row
            // first.
            string strSQL = "Select PatientZKV.*, BSccZiektekostenVerzekeraars.ZKVRoepnaam from BS" + ZendatixUtil.Program.VestigingString + "PatientZKV as PatientZKV " +
               " inner join BSccZiektekostenVerzekeraars on PatientZKV.ZKVNummer = BSccZiektekostenVerzekeraars.ZKVNummer " +
               " where PatientNummer = " + zkvPatientNummer.ToString() + " and PatZKVDatumIngang <= " + ZendatixMySql.MaakMySqlDatum(zkvZoekDatum) + " " +
               " and if(isnull(PatZKVDatumEinde), '2099-12-31', PatZKVDatumEinde) >= " + ZendatixMySql.MaakMySqlDatum(zkvZoekDatum)+
               " order by PatZKVNummer DESC";
            DataTable dtZKV = new System.Data.DataTable();
            try
            {
                dtZKV = DataTabellen.dtAlgemeen(strSQL);
            }
            catch
            {
                // An exception from the query returns false without setting zkvFoutmelding, so the
                // message from an earlier call stays in place.
                return false;
            }
            bool fncZoekPatientZKV = false;
            if (dtZKV == null)
            {
                zkvFoutmelding = "Geen gegevens geretourneerd";
                return false;
            }

            if (dtZKV.Rows.Count == 0)
            {
                zkvFoutmelding = "Geen ZKV records gevonden voor patient " + zkvPatientNummer.ToString() + " op datum " + zkvZoekDatum.ToShortDateString();
                return false;
            }
            // More than one valid row still fills the fields from row 0 but returns false, so
            // callers must read pubZKVFoutmelding to tell this case from a failed lookup. Example:
            // rows 12 and 15 both valid on the date give ZKV data from row 15 and a message
            // starting with Totaal 2.
            if (dtZKV.Rows.Count > 1)
            {
                zkvFoutmelding = "Totaal " + dtZKV.Rows.Count.ToString() + 
                    " regels gevonden die geldig zijn op de peildatum";
                fncZoekPatientZKV = false;
            }
            else
            {
                fncZoekPatientZKV = true;
            }

            // Convert.ToInt32 and Convert.ToDateTime throw if ZKVNummer or PatZKVDatumIngang is
            // DBNull.
            zkvNummer = System.Convert.ToInt32(dtZKV.Rows[0]["ZKVNummer"]);
            zkvPolisNummer = dtZKV.Rows[0]["PatZKVInschrijfnummer"].ToString();
            zkvPatientOpmerking = dtZKV.Rows[0]["PatZKVOpmerking"].ToString();
            zkvRoepNaam = dtZKV.Rows[0]["ZKVRoepnaam"].ToString();
            zkvIngangsDatum = System.Convert.ToDateTime(dtZKV.Rows[0]["PatZKVDatumIngang"]);
            return fncZoekPatientZKV;
        }
        /// <summary>
        /// An empty PatZKVNummer means a new enrolment; any other value must parse as an int and is
        /// reused. PatientNummer goes through Convert.ToInt32 in the queries, so non-numeric text
        /// throws.
        /// </summary>
        public async Task<bool> SchrijfPatientZKV(string PatientNummer, string PatZKVNummer, 
            DateTime Ingangsdatum, Form Formulier)
        {
            if (PatZKVNummer == "")
            {
                DataTable dtZKVBestaand = DataTabellen.dtAlgemeen(
                    "Select * from BS" + ZendatixUtil.Program.VestigingString + "PatientZKV where PatientNummer = " + System.Convert.ToInt32(PatientNummer).ToString() +
                    "  and isnull(PatZKVDatumEinde);", Program.MySQLServer);
                if (dtZKVBestaand.Rows.Count > 0)
                {
                    // Only row 0 is compared, and the query sets no order, so with several open
                    // rows the database decides which one that is. A start date earlier than that
                    // row's start stops here, before anything is written.
                    if (Convert.ToDateTime(dtZKVBestaand.Rows[0]["PatZKVDatumIngang"]) > Ingangsdatum)
                    {
                        ZendatixMessageBoxNew.Show("Ingangsdatum ZKV moet groter zijn dan begindatum bestaande zorgverzekering", "");
                        return false;
                    }
                    // On an equal start date the form is saved under the existing open row's
                    // number and nothing is closed.
                    if (Convert.ToDateTime(dtZKVBestaand.Rows[0]["PatZKVDatumIngang"]) == Ingangsdatum)
                    {
                        pubPatZKVNummer = System.Convert.ToInt32(dtZKVBestaand.Rows[0]["PatZKVNummer"]);
                    }
                    else
                    {
                        // A later start date gets a fresh number. Every open row is then closed
                        // with the new start date as its end date, and each update is awaited
                        // before the save.
                        pubPatZKVNummer = await ZendatixUtil.SysteemTabel.HaalSysteemTabelInt(ZendatixUtil.Program.Vestiging, 330, "BS", 2);
                        for (int t = 0; t < dtZKVBestaand.Rows.Count; t++)
                        {
                            await Formulieren.RunSQLAsync("Update BS" + ZendatixUtil.Program.VestigingString + "PatientZKV set " +
                                      "PatZKVDatumEinde = " + ZendatixUtil.ZendatixMySql.MaakMySqlDatum(Ingangsdatum, true)  + " where PatZKVNummer = " + 
                                      dtZKVBestaand.Rows[t]["PatZKVNummer"].ToString() + ";", true);
                        }
                    }
                }
                else
                {
                    // With no open row the number comes from DataTabellen.HaalSysteemTabelInt,
                    // which is a different call from the one above.
                    pubPatZKVNummer = await DataTabellen.HaalSysteemTabelInt(ZendatixUtil.Program.Vestiging, 330);
                }
            }
            else
            {
                pubPatZKVNummer = System.Convert.ToInt32(PatZKVNummer);
            }

            // The number goes on the form's key field, so the save below stores the record under it.
            Control[] tbPatZKVNummer = Formulier.Controls.Find("tbPatZKVNummer", true);
            if (tbPatZKVNummer.Length > 0) tbPatZKVNummer[0].Text = pubPatZKVNummer.ToString();
            // Index 0 to 1 brackets the awaited save. Index 1 to 2 covers only handing the second
            // save to FireAndForget, which does not await it here.
            List<DateTime> MeetMomenten = new List<DateTime>();
            MeetMomenten.Add(DateTime.Now);
            await Formulieren.SaveStamgegevens2014(Formulier);
            
            MeetMomenten.Add(DateTime.Now);
            ZendatixUtil.clAsync.FireAndForget(ZendatixUtil.Formulieren.SaveStamgegevens2014Async(Formulier, ""));
            MeetMomenten.Add(DateTime.Now);
            if (ZendatixUtil.Program.ZendatixMedewerker)
            {
                // Only the Seconds and Milliseconds components are used, so 1.25 s shows as 1250
                // and whole minutes are dropped.
                TimeSpan ts1 = MeetMomenten[1] - MeetMomenten[0];
                TimeSpan ts2 = MeetMomenten[2] - MeetMomenten[1];
                ZendatixMessageBoxNew.Show("Synchrone bewaaractie: " + (ts1.Seconds * 1000 + ts1.Milliseconds).ToString() +
                    "\r\nAsynchroon: " + (ts2.Seconds * 1000 + ts2.Milliseconds).ToString(), "");
            }
            // This update is also handed to FireAndForget, so true is returned without awaiting it
            // here.
            ZendatixUtil.clAsync.FireAndForget(Formulieren.RunSQLAsync("Update BS" + ZendatixUtil.Program.VestigingString + 
                "Patient set PatZKVNummer = " + pubPatZKVNummer.ToString() + " where PatientNummer = " + System.Convert.ToInt32(PatientNummer).ToString(), true));
            return true;
        }


    }
}
