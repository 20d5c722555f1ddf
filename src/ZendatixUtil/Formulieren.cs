/*
 * Static pass-through layer in which each method forwards its arguments unchanged to
 * ScriptaUtil.Formulieren and returns that result. The calls go to methods of the same name,
 * except the two error-logging methods, which call ScriptaFoutmelding and ScriptaFoutmeldingAsync.
 */
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ZendatixUtil
{
    /// <summary>
    /// Zelfde als ScriptaUtil.Formulieren; geeft door.
    /// </summary>
    public static class Formulieren
    {
        public static string EscapeQuotes(string Tekst)
        {
            return ScriptaUtil.Formulieren.EscapeQuotes(Tekst);
        }

        public static string StripSpaces(string Tekst, char[] Tekens)
        {
            return ScriptaUtil.Formulieren.StripSpaces(Tekst, Tekens);
        }

        public static string VervangSpecialeTekens(string Tekst)
        {
            return ScriptaUtil.Formulieren.VervangSpecialeTekens(Tekst);
        }

        /// <summary>
        /// The empty default TabelNaam is passed on as is; its meaning is decided by the
        /// ScriptaUtil method.
        /// </summary>
        public static Task<bool> SaveStamgegevens2014Async(Form frm, string TabelNaam = "")
        {
            return ScriptaUtil.Formulieren.SaveStamgegevens2014Async(frm, TabelNaam);
        }

        /// <summary>
        /// Legt een foutmelding vast in BS{vv}Foutmeldingen.
        /// </summary>
        public static Task ZendatixFoutmelding(string Melding, string Plaats, string Extra)
        {
            // The task is returned without being awaited, so awaiting it is up to the caller.
            return ScriptaUtil.Formulieren.ScriptaFoutmelding(Melding, Plaats, Extra);
        }

        public static Task ZendatixFoutmeldingAsync(string Melding, string Plaats, string Extra)
        {
            return ScriptaUtil.Formulieren.ScriptaFoutmeldingAsync(Melding, Plaats, Extra);
        }
    }
}
