/*
 * Adds one log row per review request. The caller fills the public fields and calls SaveData. The
 * user and today's date are added automatically.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BeterSysDataLayer.ReviewVerzoeken
{
    /// <summary>
    /// Log van verstuurde reviewverzoeken (BS{vv}ReviewVerzoeken).
    /// </summary>
    public class ReviewVerzoeken
    {
        public int pubReviewVerzoekPatientNummer;
        public string pubReviewVerzoekBron = "";
        /// <summary>
        /// Number of the related e-mail. It is stored as given and not checked here.
        /// </summary>
        public int pubReviewVerzoekEmailNummer;
        /// <summary>
        /// Stored as a flag, so the log also keeps requests that were not sent.
        /// </summary>
        public bool pubReviewVerzoekVerzonden;

        /// <summary>
        /// Voegt een logregel toe met vandaag als ReviewVerzoekLogDatum.
        /// </summary>
        public async Task<bool> SaveData()
        {
            // ReviewVerzoekLogDatum gets today's date without a time, so requests on the same day
            // cannot be told apart by this column.
            await DataLaagSql.RunSQLAsync("Insert into " + DataLaagSql.Tabel("ReviewVerzoeken") +
                " (ReviewVerzoekPatientNummer, ReviewVerzoekBron, ReviewVerzoekEmailNummer, ReviewVerzoekVerzonden, ReviewVerzoekLogDatum, ReviewVerzoekGebruiker)" +
                " values (@pat, @bron, @mail, @verz, @datum, @gebr)",
                DataLaagSql.Par("@pat", pubReviewVerzoekPatientNummer),
                DataLaagSql.Par("@bron", pubReviewVerzoekBron),
                DataLaagSql.Par("@mail", pubReviewVerzoekEmailNummer),
                DataLaagSql.Par("@verz", pubReviewVerzoekVerzonden),
                DataLaagSql.Par("@datum", DateTime.Today),
                DataLaagSql.Par("@gebr", BeterSysUtil.Program.Gebruiker));
            // Returns true without looking at the affected-row count.
            return true;
        }
    }
}
