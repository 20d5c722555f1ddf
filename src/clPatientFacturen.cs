/*
 * Clears the printed flag of a patient invoice found by its sequence number. It refuses when the
 * invoice was never printed or when its PatientFactuurNaarAV flag shows it is already posted.
 */
using System.Data;
using ZendatixUtil;

namespace BeterSysUtil
{
   public class clPatientFacturen
    {
        /// <summary>
        /// The number is quoted as a SQL string with single quotes doubled, so O'1 becomes 'O''1',
        /// and null becomes ''. Being async void, it cannot be awaited by callers.
        /// </summary>
        public static async void FactuurGeprintUitzetten(string PatientFactuurVolgnummer)
        {
            string VolgnummerSql = "'" + (PatientFactuurVolgnummer ?? "").Replace("'", "''") + "'";
            DataTable dtFactuur = DataTabellen.dtAlgemeen("Select * from BS" + ZendatixUtil.Program.VestigingString + "PatientFacturen where PatientFactuurVolgnummer = " + VolgnummerSql);
            if (System.Convert.ToBoolean(dtFactuur.Rows[0]["PatientFactuurGeprint"]) == false)
            {
                ZendatixMessageBoxNew.Show("Factuur is nog niet geprint, bewerking afgebroken ","", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.None, true, "", "n/a");
                return;
            }
            // Posting is checked only after printing, so an unprinted invoice always gets the
            // first message.
            if (System.Convert.ToBoolean(dtFactuur.Rows[0]["PatientFactuurNaarAV"]) == true)
            {
                ZendatixMessageBoxNew.Show("Factuur is al doorgeboekt naar AccountView, bewerking afgebroken ", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.None, true, "", "n/a");
                return;
            }
            await Formulieren.RunSQLAsync("update BS" + ZendatixUtil.Program.VestigingString + "PatientFacturen set PatientFactuurGeprint = false where  PatientFactuurvolgnummer = " + VolgnummerSql, true);
        }

   
    }
}
