/*
 * Writes one factoring line for a patient invoice as an upsert. A lookup on the pair of volgnummer
 * and subtraject number chooses between an update and an insert. Both statements share one
 * parameter array. The caller fills the public fields first and then calls SaveData, which always
 * runs the lookup before the write.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BeterSysDataLayer.Patient
{
    /// <summary>
    /// Een patiëntfactuur die via factoring loopt (BS{vv}PatientFacturenFactoring); staat bij de
    /// patiëntklassen omdat Factuur309Class alleen BeterSysDataLayer.Patient importeert.
    /// </summary>
    public class PatientFacturenFactoring
    {
        /// <summary>
        /// Together with pubPatientFactuurZorgSubTrajectNummer this is the key that SaveData
        /// matches on. Neither value is changed by an update.
        /// </summary>
        public int pubPatientFactuurVolgnummer;
        public string pubPatientFactuurFactuurNummer = "";
        /// <summary>
        /// The amounts are stored as whole numbers, exactly as they are passed in.
        /// </summary>
        public int pubPatientFactuurTeBetalenBedrag;
        public int pubPatientFactuurFactuurBedrag;
        public int pubPatientFactuurPatientNummer;
        public string pubPatientFactuurDeclaratieCode = "";
        public int pubPatientFactuurZKVGroep;
        public int pubPatientFactuurZorgSubTrajectNummer;

        /// <summary>
        /// Voegt de regel toe; een bestaande regel voor hetzelfde volgnummer en subtraject wordt bijgewerkt.
        /// </summary>
        public async Task<bool> SaveData()
        {
            // The where clause is the same as the update's. The row found here is therefore the
            // row that the update changes. Only the number of rows found is used.
            DataTable dt = await DataLaagSql.dtAlgemeenAsync("Select PatientFactuurFactoringNummer from " + DataLaagSql.Tabel("PatientFacturenFactoring") +
                " where PatientFactuurVolgnummer = @vnr and PatientFactuurZorgSubTrajectNummer = @zst",
                DataLaagSql.Par("@vnr", pubPatientFactuurVolgnummer), DataLaagSql.Par("@zst", pubPatientFactuurZorgSubTrajectNummer));
            // One array serves both statements. The insert uses all ten values. The update writes
            // eight of them and uses @vnr and @zst only to select the row. Gebruiker and DatumTijd
            // are set to the current user and time on every save, whether it inserts or updates.
            MySqlConnector.MySqlParameter[] p =
            {
                DataLaagSql.Par("@vnr", pubPatientFactuurVolgnummer),
                DataLaagSql.Par("@fnr", pubPatientFactuurFactuurNummer),
                DataLaagSql.Par("@tebetalen", pubPatientFactuurTeBetalenBedrag),
                DataLaagSql.Par("@bedrag", pubPatientFactuurFactuurBedrag),
                DataLaagSql.Par("@pat", pubPatientFactuurPatientNummer),
                DataLaagSql.Par("@decl", pubPatientFactuurDeclaratieCode),
                DataLaagSql.Par("@groep", pubPatientFactuurZKVGroep),
                DataLaagSql.Par("@zst", pubPatientFactuurZorgSubTrajectNummer),
                DataLaagSql.Par("@gebr", BeterSysUtil.Program.Gebruiker),
                DataLaagSql.Par("@tijd", DateTime.Now)
            };
            // Any existing match leads to an update. If several rows share the pair, the update
            // changes all of them.
            if (dt.Rows.Count > 0)
            {
                await DataLaagSql.RunSQLAsync("Update " + DataLaagSql.Tabel("PatientFacturenFactoring") +
                    " set PatientFactuurFactuurNummer = @fnr, PatientFactuurTeBetalenBedrag = @tebetalen, PatientFactuurFactuurBedrag = @bedrag," +
                    " PatientFactuurPatientNummer = @pat, PatientFactuurDeclaratieCode = @decl, PatientFactuurZKVGroep = @groep," +
                    " PatientFactuurGebruiker = @gebr, PatientFactuurDatumTijd = @tijd" +
                    " where PatientFactuurVolgnummer = @vnr and PatientFactuurZorgSubTrajectNummer = @zst", p);
            }
            else
            {
                await DataLaagSql.RunSQLAsync("Insert into " + DataLaagSql.Tabel("PatientFacturenFactoring") +
                    " (PatientFactuurVolgnummer, PatientFactuurFactuurNummer, PatientFactuurTeBetalenBedrag, PatientFactuurFactuurBedrag, PatientFactuurPatientNummer," +
                    " PatientFactuurDeclaratieCode, PatientFactuurZKVGroep, PatientFactuurZorgSubTrajectNummer, PatientFactuurGebruiker, PatientFactuurDatumTijd)" +
                    " values (@vnr, @fnr, @tebetalen, @bedrag, @pat, @decl, @groep, @zst, @gebr, @tijd)", p);
            }
            // Returns true whatever row count the statement reports.
            return true;
        }
    }
}
