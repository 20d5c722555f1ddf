/*
 * Checks that the sub-trajectory in pubZorgSubTrajectNummer exists and loads its patient number
 * and start date into fields for the other methods of this partial class. Each failure appends a
 * message to pubBerekenVerslag and returns false. A PatientNummer that cannot be converted throws
 * instead.
 */
using System;
using BeterSysDataLayer;
using ZendatixMySql = ZendatixUtil.ZendatixMySql;
using ZendatixMessageBoxNew = ZendatixUtil.ZendatixMessageBoxNew;
using BeterSysUtil;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace BeterSysUtil
{
    public partial class clZorgSubTrajecten
    {
        public int pubZorgSubTrajectNummer = -1;
        string StartdatumZorgSubTrajectMySQL = "";
        DateTime StartdatumZorgSubTraject;
        DataTable dtZorgSubTraject = new DataTable();
        /// <summary>
        /// Methods here only append to this list, so messages from earlier runs on the same
        /// instance stay in it.
        /// </summary>
        public List<string> pubBerekenVerslag = new List<string>();
        int PatientNummerZorgSubTraject = -1;
        //##########################################################
        async Task<bool> ControleerZorgSubTraject()
        {
            if (pubZorgSubTrajectNummer == -1)
            {
                pubBerekenVerslag.Add("Variabele pubZorgSubTrajectNummer is niet ingesteld, waarschuw Zendatix Consultancy");
                return false;
            }
            pubBerekenVerslag.Add("Gezocht wordt naar pubZorgSubTrajectNummer: " + pubZorgSubTrajectNummer.ToString());
            //Controleren of het zorgtraject bestaat
            dtZorgSubTraject = await DataTabellen.dtAlgemeenAsync("Select * from BS" + ZendatixUtil.Program.VestigingString + "ZorgSubTrajecten where ZorgSubTrajectNummer = " +
                pubZorgSubTrajectNummer.ToString());
            // An unknown number fails here and leaves the patient and date fields as they were.
            if (dtZorgSubTraject.Rows.Count == 0)
            {
                pubBerekenVerslag.Add("pubZorgSubTrajectNummer " + pubZorgSubTrajectNummer.ToString() + " niet gevonden");
                return false;
            }
            //Startdatum zorgsubtraject
            PatientNummerZorgSubTraject = Convert.ToInt32(dtZorgSubTraject.Rows[0]["PatientNummer"]);
            string strStartDatum = "";
            // The start date is kept twice: as a DateTime, and in the MaakMySqlDatum form used to
            // build SQL text. If conversion fails, the raw text from the database is reported.
            try
            {
                strStartDatum = dtZorgSubTraject.Rows[0]["ZorgSubTrajectStartDatum"].ToString();
                StartdatumZorgSubTraject = Convert.ToDateTime(strStartDatum);
                StartdatumZorgSubTrajectMySQL = ZendatixUtil.ZendatixMySql.MaakMySqlDatum(StartdatumZorgSubTraject);
            }
            catch
            {
                pubBerekenVerslag.Add("De datum in de database: " + strStartDatum + " kon niet geconverteerd worden naar een datum");
                return false;
            }
            return true;
        }
    }
}
