/*
 * Reads the vestiging's standard e-mails fresh from the database on every get, either all of them
 * or only those with Actief true, both ordered by OnderwerpOmmschrijving.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BeterSysDataLayer.EmailOnderwerpen
{
    /// <summary>
    /// Standaard e-mails (BS{vv}EMailOnderwerpen).
    /// </summary>
    public class EMailOnderwerpen
    {
        public static DataTable dtEMailOnderwerpen
        {
            get { return DataLaagSql.dtAlgemeen("Select * from " + DataLaagSql.Tabel("EMailOnderwerpen") + " order by OnderwerpOmmschrijving"); }
        }

        /// <summary>
        /// Rows whose Actief is null are left out as well as those with false.
        /// </summary>
        public static DataTable dtEMailOnderwerpenActief
        {
            get { return DataLaagSql.dtAlgemeen("Select * from " + DataLaagSql.Tabel("EMailOnderwerpen") + " where Actief = true order by OnderwerpOmmschrijving"); }
        }
    }
}
