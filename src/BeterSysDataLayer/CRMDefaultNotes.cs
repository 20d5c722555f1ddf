/*
 * Reads the current vestiging's default CRM notes, ordered by CRMDefaultNotesCode; the table name
 * follows VestigingString at the moment of each get, and each get runs a new query.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BeterSysDataLayer.CRMDefaultNotes
{
    /// <summary>
    /// Standaardnotities voor de CRM (BS{vv}CRMDefaultNotes).
    /// </summary>
    public class CRMDefaultNotes
    {
        public static DataTable dtCRMDefaultNotes
        {
            get { return DataLaagSql.dtAlgemeen("Select * from " + DataLaagSql.Tabel("CRMDefaultNotes") + " order by CRMDefaultNotesCode"); }
        }
    }
}
