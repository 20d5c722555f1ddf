using System;
using System.Security.Cryptography;
using System.Text;

namespace ScriptaUtil
{
    /// <summary>
    /// Functions that give the same result as their PHP namesakes.
    /// </summary>
    public static class PhpCompatible
    {
        /// <summary>
        /// As PHP md5(): the MD5 of the UTF-8 text as 32 lower-case hex digits.
        /// </summary>
        public static string Md5Hash(string Tekst)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(Tekst ?? ""));
                StringBuilder sb = new StringBuilder();
                foreach (byte b in hash)
                {
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }
    }
}
