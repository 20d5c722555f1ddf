using System;
using System.Security;

namespace ZendatixUtil
{
    /// <summary>
    /// Twin of ScriptaUtil.Encryptie: hands on to it (Decrypt yields "", there is no decoder).
    /// </summary>
    public static class Encryptie
    {
        public static string Decrypt(string Versleuteld, bool GebruikHash)
        {
            return ScriptaUtil.Encryptie.Decrypt(Versleuteld, GebruikHash, "");
        }

        public static SecureString ToSecureString(string Tekst)
        {
            return ScriptaUtil.Encryptie.ToSecureString(Tekst);
        }
    }
}
