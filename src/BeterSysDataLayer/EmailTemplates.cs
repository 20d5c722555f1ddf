/*
 * Reads the vestiging's e-mail templates, either all of them or only the active ones, both ordered
 * by EmailTemplateCode. Kolommen selects every column plus short aliases, so each returned row
 * carries the same values under both the long and the short names.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BeterSysDataLayer.EmailTemplates
{
    /// <summary>
    /// E-mailtemplates (BS{vv}EmailTemplates). De kolommen komen ook onder de korte namen
    /// TemplateNummer, TemplateCode, TemplateNaam, TemplateInhoud en TemplateActief mee.
    /// </summary>
    public class EmailTemplates
    {
        /// <summary>
        /// The aliases refer to the table alias EmailTemplates, which both queries give the table
        /// with "as EmailTemplates".
        /// </summary>
        private const string Kolommen = "EmailTemplates.*, EmailTemplateNummer as TemplateNummer, EmailTemplateCode as TemplateCode, " +
            "EmailTemplateNaam as TemplateNaam, EmailTemplateInhoud as TemplateInhoud, EmailTemplateActief as TemplateActief";

        public static DataTable dtEmailTemplates
        {
            get { return DataLaagSql.dtAlgemeen("Select " + Kolommen + " from " + DataLaagSql.Tabel("EmailTemplates") + " as EmailTemplates order by EmailTemplateCode"); }
        }

        public static DataTable dtEmailTemplatesActief
        {
            get { return DataLaagSql.dtAlgemeen("Select " + Kolommen + " from " + DataLaagSql.Tabel("EmailTemplates") + " as EmailTemplates where EmailTemplateActief = true order by EmailTemplateCode"); }
        }
    }
}
