/*
 * Reads and grants user rights. A right is named by its code in BSccBevoegdheden but is stored for
 * a user by its number in BSccGebruikerBevoegdheden, so the check joins the two tables on the
 * number, while granting a right needs the number to be known already.
 */
using System;
using System.Data;
using System.Threading.Tasks;

namespace BeterSysUtil
{
    /// <summary>
    /// Bevoegdheden van gebruikers (BSccGebruikerBevoegdheden, per BevoegdheidNummer uit BSccBevoegdheden).
    /// </summary>
    public static class clBevoegdheden
    {
        /// <summary>
        /// True als de gebruiker de bevoegdheid met deze code heeft.
        /// </summary>
        public static async Task<bool> BevoegdheidGebruiker(string BevoegdheidCode, string Gebruiker)
        {
            // A null code or user is sent as an empty string, so the query still runs and matches
            // only rows that hold an empty value.
            DataTable dt = await BeterSysDataLayer.DataLaagSql.dtAlgemeenAsync("Select GebruikerBevoegdheden.BevoegdheidNummer from BSccGebruikerBevoegdheden as GebruikerBevoegdheden" +
                " inner join BSccBevoegdheden as Bevoegdheden on GebruikerBevoegdheden.BevoegdheidNummer = Bevoegdheden.BevoegdheidNummer" +
                " where Bevoegdheden.BevoegdheidCode = @code and GebruikerBevoegdheden.GebruikersNaam = @gebr",
                BeterSysDataLayer.DataLaagSql.Par("@code", BevoegdheidCode ?? ""), BeterSysDataLayer.DataLaagSql.Par("@gebr", Gebruiker ?? ""));
            return dt.Rows.Count > 0;
        }

        /// <summary>
        /// Geeft de gebruiker de bevoegdheid, tenzij hij die al heeft.
        /// </summary>
        public static async Task CreateGebruikerBevoegdheid(string Gebruiker, int BevoegdheidNummer)
        {
            DataTable dt = await BeterSysDataLayer.DataLaagSql.dtAlgemeenAsync("Select BevoegdheidNummer from BSccGebruikerBevoegdheden where GebruikersNaam = @gebr and BevoegdheidNummer = @nr",
                BeterSysDataLayer.DataLaagSql.Par("@gebr", Gebruiker), BeterSysDataLayer.DataLaagSql.Par("@nr", BevoegdheidNummer));
            if (dt.Rows.Count > 0) return;
            // Reached only when no row exists yet for this user and number. The new row records
            // the current local time and Program.Gebruiker as the one who granted the right.
            await BeterSysDataLayer.DataLaagSql.RunSQLAsync("Insert into BSccGebruikerBevoegdheden (GebruikersNaam, BevoegdheidNummer, Datum, Gebruiker) values (@gebr, @nr, @tijd, @door)",
                BeterSysDataLayer.DataLaagSql.Par("@gebr", Gebruiker), BeterSysDataLayer.DataLaagSql.Par("@nr", BevoegdheidNummer),
                BeterSysDataLayer.DataLaagSql.Par("@tijd", DateTime.Now), BeterSysDataLayer.DataLaagSql.Par("@door", Program.Gebruiker));
        }
    }
}
