using System;
using System.Security;

namespace ScriptaUtil
{
    public static class Encryptie
    {
        /// <summary>
        /// There is no decoder for the encrypted strings and settings: the result is always "" (no
        /// text). The connection and paths come from plain settings instead.
        /// </summary>
        public static string Decrypt(string Versleuteld, bool GebruikHash, string Sleutel)
        {
            return "";
        }

        /// <summary>
        /// The text as a read-only SecureString.
        /// </summary>
        public static SecureString ToSecureString(string Tekst)
        {
            SecureString s = new SecureString();
            foreach (char c in Tekst ?? "")
            {
                s.AppendChar(c);
            }
            s.MakeReadOnly();
            return s;
        }
    }
}
