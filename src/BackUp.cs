/*
 * Exports every Patient row with a PatientNummer above zero, from the table named with
 * VestigingString, to a fixed XML file.
 */
using ScriptaUtil;
using System.Data;

namespace BeterSysUtil

{
    public class BackUp
    {
        public static void MaakBackUp(int Vestiging)
        {
            DataTable dtPatient = DataTabellen.dtAlgemeen("Select * from BS" + ScriptaUtil.Program.VestigingString + "Patient Where PatientNummer > 0");
            dtPatient.WriteXml(@"c:\myfiles\patient.xml");
        }


    }
}
