/*
 * Holds the identifying numbers of a patient DBC record and validates them in mBewaren. That
 * method stops at the first missing value, shows a message and returns false.
 */
using ZendatixUtil;

namespace BeterSysUtil
{
    public class clPatientDBC
    {
        public clPatientDBC()
        {
        }


        public int pubDBCNummer { get; set; }
        public int pubPatientNummer { get; set; }
        public int pubZorgTraject { get; set; }
        public string pubSpecialismeNummer { get; set; }
        /// <summary>
        /// Only the DBC and patient numbers are checked, with 0 meaning not set; pubZorgTraject and
        /// pubSpecialismeNummer are not validated and nothing is written.
        /// </summary>
        public bool mBewaren()
        {
            if (pubDBCNummer == 0)
            {
                ZendatixMessageBoxNew.Show("pubDBCNummer is niet gezet, waarschuw Zendatix Consultancy", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.None, true, "", "n/a");
                return false;
            }
            if (pubPatientNummer == 0)
            {
                ZendatixMessageBoxNew.Show("PatientNummer is niet gezet, waarschuw Zendatix Consultancy", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.None, true, "", "n/a");
                return false;
            }

            return true;
        }

        }
}
