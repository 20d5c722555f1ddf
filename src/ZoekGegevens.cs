using System;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BeterSysUtil
{
    /// <summary>
    /// Opzoeken van verzekeraar en contract van een patiënt op een datum.
    /// </summary>
    public static class ZoekGegevens
    {
        /// <summary>
        /// Polisnummer van de laatst gevonden verzekering van ZoekActueleZKV ("" als er geen was).
        /// </summary>
        public static string pubPolisNummer = "";

        /// <summary>
        /// Geeft het ZKVNummer van de verzekering van de patiënt die op Datum loopt (-1 als er
        /// geen is) en zet pubPolisNummer.
        /// </summary>
        public static async Task<int> ZoekActueleZKV(int Vestiging, int PatientNummer, DateTime Datum)
        {
            DataTable dt = await BeterSysDataLayer.DataLaagSql.dtAlgemeenAsync("Select ZKVNummer, PatZKVInschrijfnummer from BS" + Vestiging.ToString("00") + "PatientZKV" +
                " where PatientNummer = @nr and PatZKVDatumIngang <= @d and (PatZKVDatumEinde is null or PatZKVDatumEinde >= @d)" +
                " order by PatZKVNummer DESC limit 1",
                BeterSysDataLayer.DataLaagSql.Par("@nr", PatientNummer), BeterSysDataLayer.DataLaagSql.Par("@d", Datum.Date));
            if (dt.Rows.Count == 0)
            {
                pubPolisNummer = "";
                return -1;
            }
            pubPolisNummer = dt.Rows[0]["PatZKVInschrijfnummer"].ToString();
            return Convert.ToInt32(dt.Rows[0]["ZKVNummer"]);
        }

        /// <summary>
        /// Zoekt het contract (BS{vv}ZKVContract) met de verzekeraar dat op Datum loopt en geeft
        /// de percentages van honorarium en kosten; false (en 100 procent) zonder contract.
        /// </summary>
        public static bool ZoekZKVContract(int ZKVNummer, DateTime Datum, out double PercentageHonorarium, out double PercentageKosten)
        {
            PercentageHonorarium = 100;
            PercentageKosten = 100;
            DataRow dr = ZoekContract(ZKVNummer, Datum);
            if (dr == null) return false;
            PercentageHonorarium = Convert.ToDouble(dr["PercentageHonorarium"]);
            PercentageKosten = Convert.ToDouble(dr["PercentageKosten"]);
            return true;
        }

        /// <summary>
        /// True als de zorg bij deze verzekeraar op Datum aan de patiënt gefactureerd wordt: er is
        /// geen contract, of het contract staat op InvoiceToPatient.
        /// </summary>
        public static bool InvoiceToPatient(int ZKVNummer, DateTime Datum)
        {
            DataRow dr = ZoekContract(ZKVNummer, Datum);
            if (dr == null) return true;
            return dr["InvoiceToPatient"] != DBNull.Value && Convert.ToBoolean(dr["InvoiceToPatient"]);
        }

        /// <summary>
        /// Het contract met de verzekeraar dat op Datum loopt; null zonder contract.
        /// </summary>
        internal static DataRow ZoekContract(int ZKVNummer, DateTime Datum)
        {
            DataTable dt = BeterSysDataLayer.DataLaagSql.dtAlgemeen("Select * from BS" + Program.VestigingString + "ZKVContract" +
                " where ZKVNummer = @zkv and DatumVanaf <= @d and (DatumEinde is null or DatumEinde >= @d) order by DatumVanaf DESC limit 1",
                BeterSysDataLayer.DataLaagSql.Par("@zkv", ZKVNummer), BeterSysDataLayer.DataLaagSql.Par("@d", Datum.Date));
            return dt.Rows.Count == 0 ? null : dt.Rows[0];
        }
    }
}
