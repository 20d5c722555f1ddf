namespace ScriptaUtil
{
    public static class EMail
    {
        /// <summary>
        /// Melding aan de helpdesk; gaat via ZendatixUtil.EMail.MailToZendatixSync.
        /// </summary>
        public static bool MailToScriptaSync(string Onderwerp, string Inhoud)
        {
            return ZendatixUtil.EMail.MailToZendatixSync(Onderwerp, Inhoud);
        }
    }
}
