/*
 * Forwards Show with all five arguments to ScriptaUtil.InputBox and returns that class's own
 * result type unchanged.
 */
namespace ZendatixUtil
{
    /// <summary>
    /// Zelfde als ScriptaUtil.InputBox.
    /// </summary>
    public static class InputBox
    {
        public static ScriptaUtil.InputBox.InputBoxResult Show(string Vraag, string Titel, string Standaard = "", bool Wachtwoord = false, bool MeerdereRegels = false)
        {
            return ScriptaUtil.InputBox.Show(Vraag, Titel, Standaard, Wachtwoord, MeerdereRegels);
        }
    }
}
