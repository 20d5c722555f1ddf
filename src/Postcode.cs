/*
 * Looks up the street and place name for a postcode through the postcode lookup class. It signs in
 * with the customer number and password from the first branch row. The results are left in two
 * shared static fields, which callers read once the awaited call has finished.
 */
using System;
using System.Data;
using System.Threading.Tasks;

namespace BeterSysUtil
{
    public static class Postcode
    {

        /// <summary>
        /// Both fields are cleared at the start of each lookup. They keep the last result until the
        /// next call.
        /// </summary>
        public static string pubStraatNaam = "";
        public static string pubPlaatsNaam = "";

        static DataTable dtKlant = new DataTable();
        public static async Task<bool> LeesPostcode(string GezochtePostcode)
        {
            pubPlaatsNaam = "";
            pubStraatNaam = "";

            // Program.dtVestiging must already hold at least one row, or this indexing throws.
            int KlantNummer = Convert.ToInt32(Program.dtVestiging.Rows[0]["PostcodeKlantNummer"]);
            string WachtWoord = Program.dtVestiging.Rows[0]["PostcodeWachtwoord"].ToString();
            if (KlantNummer > 0)
            {
                if (await PostcodeAPI.PostCodeFuncties.LeesPostCodeAPI(GezochtePostcode, KlantNummer, WachtWoord, 0))
                {
                    pubStraatNaam = PostcodeAPI.PostCodeFuncties.pubStraatnaam;
                    pubPlaatsNaam = PostcodeAPI.PostCodeFuncties.pubPlaatsaam;
                }
                    else
                {
                    // Only the first error message from the lookup class is shown.
                    ZendatixUtil.ZendatixMessageBoxNew.Show(PostcodeAPI.PostCodeFuncties.pubFoutMeldingen[0].ToString());
                    return false;
                }
            }
            else
            {
               ZendatixUtil.ZendatixMessageBoxNew.Show("Klantnummer niet gevonden in vestigingtabel");
                pubPlaatsNaam = "";
                pubStraatNaam = "";

            }
            // This is also reached when the customer number is not positive. So true does not mean
            // a name was found, and both fields are then empty.
            return true;
        }

        public static bool SchrijfPlaatsnaam(string Postcode, string Plaatsnaam)
        {
            return true;
        }

    }
}
