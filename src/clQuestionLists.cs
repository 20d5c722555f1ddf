/*
 * Records that a question list was sent to a patient by inserting one row into the branch's
 * QuestionListsSent table, under a number obtained from a system-table lookup.
 */
using System.Threading.Tasks;
using System;
using ZendatixUtil;

namespace BeterSysUtil
{
    public static class clQuestionLists
    {

        /// <summary>
        /// Returns the new number, or -1 after showing a message when the insert reports failure.
        /// QuestionPatientSelectionNumber defaults to 0. The send date comes from the database's
        /// Now(), while the computer name is that of the local machine.
        /// </summary>
        public static async Task<int> CreateQuestionListSent(int PatientNummer, int QuestionListNumber, int QuestionPatientSelectionNumber = 0)
        {
            int QuestionListSentNumber = await DataTabellen.HaalSysteemTabelIntOpNaamAsync("QuestionListSentNumber", -2);
            // The user name has single quotes doubled so it stays a string literal.
            bool Inserted =  await Formulieren.RunSQLAsync(" insert into BS" + ZendatixUtil.Program.VestigingString + "QuestionListsSent (QuestionListSentNumber,  PatientNummer, QuestionListNumber, QuestionPatientSelectionNumber, QuestionListSentDate, QuestionListSentComputer, QuestionListSentUser ) values (" + QuestionListSentNumber.ToString() + ", " + PatientNummer.ToString() + ", " + QuestionListNumber.ToString() + ", " + QuestionPatientSelectionNumber.ToString() + ", Now(), '" + System.Environment.MachineName + "', '" + (ZendatixUtil.Program.Gebruiker ?? "").Replace("'", "''") + "')",true);
            if (Inserted == false)
            {
                ZendatixMessageBoxNew.Show("Toevoegen vragenlijst niet gelukt, waarschuw Zendatix Consultancy", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.None, true, "", "n/a");
                return -1;
            }
            return QuestionListSentNumber;
        }


    }



}
