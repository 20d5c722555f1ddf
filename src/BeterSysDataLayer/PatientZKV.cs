using System;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BeterSysDataLayer.PatientZKV
{
    /// <summary>
    /// De verzekering (BS{vv}PatientZKV) van een patiënt die geldig is op een datum.
    /// </summary>
    public class PatientZKV
    {
        public int pubZKVNummer = -1;
        public string pubZKVRoepnaam = "";
        public string pubPatZKVInschrijfnummer = "";

        /// <summary>
        /// Zoekt de verzekering die op Datum loopt (geen einddatum telt als doorlopend); bij
        /// overlap de hoogste PatZKVNummer. Geeft false als er geen is.
        /// </summary>
        public async Task<bool> LaadData(int PatientNummer, DateTime Datum)
        {
            DataTable dt = await DataLaagSql.dtAlgemeenAsync("Select PatientZKV.*, Zkv.ZKVRoepnaam from " + DataLaagSql.Tabel("PatientZKV") + " as PatientZKV" +
                " left outer join BSccZiektekostenVerzekeraars as Zkv on PatientZKV.ZKVNummer = Zkv.ZKVNummer" +
                " where PatientZKV.PatientNummer = @nr and PatZKVDatumIngang <= @d and (PatZKVDatumEinde is null or PatZKVDatumEinde >= @d)" +
                " order by PatZKVNummer DESC limit 1",
                DataLaagSql.Par("@nr", PatientNummer), DataLaagSql.Par("@d", Datum.Date));
            if (dt.Rows.Count == 0)
            {
                pubZKVNummer = -1;
                pubZKVRoepnaam = "";
                pubPatZKVInschrijfnummer = "";
                return false;
            }
            DataRow dr = dt.Rows[0];
            pubZKVNummer = DataLaagSql.Getal(dr, "ZKVNummer", -1);
            pubZKVRoepnaam = DataLaagSql.Tekst(dr, "ZKVRoepnaam");
            pubPatZKVInschrijfnummer = DataLaagSql.Tekst(dr, "PatZKVInschrijfnummer");
            return true;
        }
    }
}
