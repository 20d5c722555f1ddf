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
            return OfficeInstalled("Word.Application", "application/msword", "Word", out Foutmelding);
        }

        /// <summary>
        /// True when Excel is registered on this computer; otherwise Foutmelding says so.
        /// </summary>
        public static bool ExcelInstalled(out string Foutmelding)
        {
            return OfficeInstalled("Excel.Application", "application/vnd.ms-excel", "Excel", out Foutmelding);
        }

        /// <summary>
        /// Registered through its ProgID (Windows), or elsewhere a program whose desktop entry
        /// (XDG applications folders) opens the MIME type of the document.
        /// </summary>
        private static bool OfficeInstalled(string ProgId, string MimeType, string Naam, out string Foutmelding)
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
            if (t == null && !ProgrammaVoorMimeType(MimeType))
            {
                Foutmelding = Naam + " is niet geïnstalleerd op deze computer";
                return false;
            }
            return true;
        }

        private static bool ProgrammaVoorMimeType(string MimeType)
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT) return false;
            string thuis = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            if (string.IsNullOrEmpty(thuis)) thuis = System.IO.Path.Combine(Environment.GetEnvironmentVariable("HOME") ?? "", ".local/share");
            string mappen = Environment.GetEnvironmentVariable("XDG_DATA_DIRS");
            if (string.IsNullOrEmpty(mappen)) mappen = "/usr/local/share:/usr/share";
            foreach (string map in (thuis + ":" + mappen).Split(':'))
            {
                string programmas = System.IO.Path.Combine(map, "applications");
                if (map == "" || !System.IO.Directory.Exists(programmas)) continue;
                foreach (string bestand in System.IO.Directory.GetFiles(programmas, "*.desktop"))
                {
                    foreach (string regel in System.IO.File.ReadLines(bestand))
                    {
                        if (regel.StartsWith("MimeType=") && regel.Substring(9).Split(';').Contains(MimeType)) return true;
                    }
                }
            }
            return false;
        }
    }
}
