using System;
using System.Linq;

namespace ZendatixUtil
{
    public static class ZendatixUtils
    {
        /// <summary>
        /// Only the digits of the text ("06-123 456 78" gives "0612345678").
        /// </summary>
        public static string ExtractCijfers(string Tekst)
        {
            return new string((Tekst ?? "").Where(char.IsDigit).ToArray());
        }

        /// <summary>
        /// True when Word is registered on this computer; otherwise Foutmelding says so.
        /// </summary>
        public static bool WordInstalled(out string Foutmelding)
        {
            return OfficeInstalled("Word.Application", "Word", out Foutmelding);
        }

        /// <summary>
        /// True when Excel is registered on this computer; otherwise Foutmelding says so.
        /// </summary>
        public static bool ExcelInstalled(out string Foutmelding)
        {
            return OfficeInstalled("Excel.Application", "Excel", out Foutmelding);
        }

        private static bool OfficeInstalled(string ProgId, string Naam, out string Foutmelding)
        {
            Foutmelding = "";
            Type t = null;
            try
            {
                t = Type.GetTypeFromProgID(ProgId);
            }
            catch (Exception)
            {
            }
            if (t == null)
            {
                Foutmelding = Naam + " is niet geïnstalleerd op deze computer";
                return false;
            }
            return true;
        }
    }
}
