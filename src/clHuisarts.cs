/*
 * Merges one GP record into another: after checking that both numbers differ and both exist, it
 * repoints every branch's patients from the sub number to the main number, logs the merge and then
 * deletes the sub record. Any failed check shows a dialog and returns false before anything is
 * written.
 */
using ScriptaUtil;
using System;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BeterSysUtil
{
    public static class clHuisarts
    {
        public static async Task<bool> HuisartsMerge(int HoofdHuisartsNummer, int SubHuisartsNummer)
        {
            if (HoofdHuisartsNummer == SubHuisartsNummer)
            {
                ScriptaMessageBoxNew.Show("Hoofdhuisartsnummer en subhuisartsnummer zijn gelijk, procedure afgebroken");
                return false;
            }
            DataTable dtHoofdhuisarts = await DataTabellen.dtAlgemeenAsync("Select * from BSccHuisArtsen where HuisArtsNummer = " + HoofdHuisartsNummer.ToString());
            if (dtHoofdhuisarts.Rows.Count == 0)
            {
                ScriptaMessageBoxNew.Show("Hoofdhuisartsnummer bestaat niet, procedure afgebroken");
                return false;
            }
            DataTable dtSubHuisarts = await DataTabellen.dtAlgemeenAsync("Select * from BSccHuisArtsen where HuisArtsNummer = " + SubHuisartsNummer.ToString());
            if (dtSubHuisarts.Rows.Count == 0)
            {
                ScriptaMessageBoxNew.Show("Subhuisartsnummer bestaat niet, procedure afgebroken");
                return false;
            }

            DataTable dtVestigingen = await DataTabellen.dtAlgemeenAsync("Select * from BSccVestigingen");
            // Each branch has its own patient table named BS plus its number padded to two digits,
            // e.g. branch 3 gives BS03Patient.
            for (int vi = 0; vi < dtVestigingen.Rows.Count; vi++)
            {
                await Formulieren.RunSQLAsync("Update BS" + dtVestigingen.Rows[vi]["VestigingNummer"].ToString().PadLeft(2, '0') + "Patient set PHuisNummer = " + HoofdHuisartsNummer.ToString() + " where PHuisNummer = " + SubHuisartsNummer.ToString(), true);
            }

            // Logs which number was merged into which, with the time and the machine name.
            await Formulieren.RunSQLAsync("Insert into BSccHuisArtsenMerge (SubHuisartsNummer, HoofdHuisartsNummer, MergeDatum, MergeComputer) values (" + SubHuisartsNummer.ToString() + ", " + HoofdHuisartsNummer.ToString() + ", " + ScriptaMySql.MaakMySqlDatumTijd(DateTime.Now) + ", '" + Environment.MachineName + "')", true);
            // Deletion comes last, after patients have been moved and the merge logged.
            await Formulieren.RunSQLAsync("Delete from BSccHuisArtsen where HuisArtsNummer = " + SubHuisartsNummer.ToString(), true);
            return true;
        }
    }
}
