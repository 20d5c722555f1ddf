/*
 * Loads the patient number and the contract group for one care subtrajectory. The insurer and
 * start date of the subtrajectory are used to find the contract that applies on that date.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BeterSysDataLayer.ZorgSubTrajecten
{
    /// <summary>
    /// Eén zorgsubtraject uit BS{vv}ZorgSubTrajecten.
    /// </summary>
    public class ZorgSubTrajecten
    {
        /// <summary>
        /// Stays -1 when the subtrajectory does not exist or has no PatientNummer.
        /// </summary>
        public int pubPatientNummer = -1;
        /// <summary>
        /// Contractgroep van het ZKV-contract dat op de startdatum loopt voor de verzekeraar
        /// van het subtraject; -1 zonder contract.
        /// </summary>
        public int pubZKVContractGroep = -1;

        /// <summary>
        /// Returns an object even when nothing is found. The caller can tell a missing row apart by
        /// pubPatientNumber being -1.
        /// </summary>
        public static async Task<ZorgSubTrajecten> ZorgSubTrajectenDossier(int ZorgSubTrajectNummer)
        {
            ZorgSubTrajecten zst = new ZorgSubTrajecten();
            DataTable dt = await DataLaagSql.dtAlgemeenAsync("Select * from " + DataLaagSql.Tabel("ZorgSubTrajecten") + " where ZorgSubTrajectNummer = @nr",
                DataLaagSql.Par("@nr", ZorgSubTrajectNummer));
            if (dt.Rows.Count == 0) return zst;
            DataRow dr = dt.Rows[0];
            zst.pubPatientNummer = DataLaagSql.Getal(dr, "PatientNummer", -1);
            // An empty insurer gives -1, and that value is still passed to the contract search.
            int zkv = DataLaagSql.Getal(dr, "ZorgSubTrajectZKV", -1);
            DateTime start = DataLaagSql.Datum(dr, "ZorgSubTrajectStartDatum");
            // A null result means no contract runs on the start date. pubZKVContractGroep then
            // stays -1.
            DataRow contract = BeterSysUtil.ZoekGegevens.ZoekContract(zkv, start);
            if (contract != null)
            {
                zst.pubZKVContractGroep = DataLaagSql.Getal(contract, "ZKVContractGroepNummer", -1);
            }
            return zst;
        }
    }
}
