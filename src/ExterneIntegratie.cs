/*
 * Reports whether the branch table BS plus the two-digit Vestiging plus PatientDBC holds any row
 * for the given ZKVNummer with non-empty BehandelasGevalideerd and empty FactuurNummer; Vestiging
 * 3 uses BS03PatientDBC.
 */
using System;
using ScriptaUtil;

namespace BeterSysUtil
{
    internal class ExterneIntegratie
    {
        public static bool ZH308(int Vestiging, int ZKVNummer)
        {
            String Tabel = "BS" + Vestiging.ToString().PadLeft(2, '0') + "PatientDBC";
            System.Data.DataTable dt = DataTabellen.dtAlgemeen("Select * from " + Tabel + " where ZKVNummer = " + ZKVNummer.ToString() +
                                " and BehandelasGevalideerd <> '' " +
                                " and FactuurNummer = '';");
            if (dt.Rows.Count == 0) return false;
            return true;
        }
    }
}
