/*
 * Determines the insurer that applies to a sub-trajectory and stores it on the sub-trajectory row.
 * pubBerekenZKV first runs ControleerZorgSubTraject, which must succeed because it sets the start
 * date and patient number used here. It then checks that a PatientZKV row is valid on that start
 * date and asks ZoekActueleZKV for the insurer number. Finally it writes that number with the
 * invoice flag and ZKVUzovi. Each failure sends the collected messages through FoutmeldingVesturen
 * and returns false.
 */
using BeterSysDataLayer;
using ZendatixMySql = ZendatixUtil.ZendatixMySql;
using ZendatixMessageBoxNew = ZendatixUtil.ZendatixMessageBoxNew;
using BeterSysUtil;
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BeterSysUtil
{
    public partial class clZorgSubTrajecten
    {
        //#################################################################
        async Task FoutmeldingVesturen()
        {            
            // Messages are joined in order under one header line, each followed by CRLF.
            string sErrorText = "Foutmelding in clZorgSubTraject\r\n";
            for (int i = 0; i < pubBerekenVerslag.Count; i++)
            {
                sErrorText += pubBerekenVerslag[i] + "\r\n";
            }
            //foutmelding verwerken                
            await ZendatixUtil.Formulieren.ZendatixFoutmeldingAsync(sErrorText, this.GetType().Name, "FoutmeldingVersturen");
        }
        //#################################################################
        public async Task<bool> pubBerekenZKV()
        {
            if (! await ControleerZorgSubTraject())
            {
                await FoutmeldingVesturen();
                return false;
            }

            //Bepaal met behulp van de patient de ZKV op van het zorgsubTraject en schrijf deze weg in de tabel
            if ((await DataTabellen.dtAlgemeenAsync("Select * from BS" + ZendatixUtil.Program.VestigingString + "PatientZKV where  "+
                " PatZKVDatumIngang <= " + StartdatumZorgSubTrajectMySQL + " and " +
                " if(isnull(PatZKVDatumEinde), '2099-12-31', PatZKVDatumEinde) >= " + StartdatumZorgSubTrajectMySQL + 
                " and PatientNummer = " + PatientNummerZorgSubTraject.ToString() + 
                " order by PatZKVNummer DESC ")).Rows.Count == 0)
            {
                // This query only decides whether to go on. The insurer number itself comes from
                // ZoekActueleZKV below, with the same patient and start date.
                pubBerekenVerslag.Add("Geen ZKV record voor patient " + PatientNummerZorgSubTraject.ToString() + " op datum " + StartdatumZorgSubTrajectMySQL);
                await FoutmeldingVesturen();
                return false;
            }
            int intZKV = await ZoekGegevens.ZoekActueleZKV(ZendatixUtil.Program.Vestiging, PatientNummerZorgSubTraject, StartdatumZorgSubTraject);
            // Rows[0] is read without a count check. A DBNull ZKVUzovi becomes empty text inside
            // the quotes.
            DataTable dtZKV = DataTabellen.dtAlgemeen("Select * from BSccZiektekostenVerzekeraars where ZKVNummer =  " + intZKV.ToString());
            bool bInvoice = ZoekGegevens.InvoiceToPatient(intZKV, StartdatumZorgSubTraject);
            // bInvoice.ToString() gives True or False, which MySQL reads as boolean literals.
            await Formulieren.RunSQLAsync("Update BS" + ZendatixUtil.Program.VestigingString + "ZorgSubTrajecten set " +
                        "ZorgSubTrajectZKV = " + intZKV.ToString() + ", " +
                        "InvoiceToPatient = " + bInvoice.ToString() + ", " +
                        "ZorgSubTrajectUzovi = '" + dtZKV.Rows[0]["ZKVUzovi"]?.ToString() + "' " +
                        "where ZorgSubTrajectNummer = " + pubZorgSubTrajectNummer.ToString() + ";", true);

            return true;

        }
    }
}
