/*
 * Decides whether a user may open a menu option. "Stam" passes if "Artsen" or "Locaties" does.
 * Otherwise the user must exist in BSccGebruikers, "Artsen" is then decided by
 * clBevoegdheden.BevoegdheidGebruiker with STAMARTS, and every other option returns false.
 */
using ScriptaUtil;
using System.Data;
using System.Threading.Tasks;

namespace BeterSysUtil
{
    class Bevoegdheden
    {
        public static async Task<bool> HeeftBevoegdheid(int Vestiging, string Gebruiker, string MenuOptie)
        {
            if (MenuOptie == "Stam")
            {
                if (await HeeftBevoegdheid(Vestiging, Gebruiker, "Artsen") == true) return true;
                if (await HeeftBevoegdheid(Vestiging, Gebruiker, "Locaties") == true) return true;
            }
            DataTable dtGebruiker = DataTabellen.dtAlgemeen("SELECT * from BSccGebruikers where (((BSccGebruikers.GebruikersNaam) = '" + (Gebruiker ?? "").Replace("\\", "\\\\").Replace("'", "''") + "'));");
            if (dtGebruiker.Rows.Count == 0) return false;
            if (MenuOptie == "Artsen")
                return await clBevoegdheden.BevoegdheidGebruiker("STAMARTS", Gebruiker);
            return false;

        }


    }
}
