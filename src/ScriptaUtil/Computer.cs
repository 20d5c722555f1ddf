using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace ScriptaUtil
{
    public static class Computer
    {
        /// <summary>
        /// Version of the running program as a number (major, minor and build packed:
        /// 2.3.15 gives "20315"), or "Ontwikkel" when the program has no version set (1.0.0.0 or
        /// 0.0.0.0), as in a development build.
        /// </summary>
        public static string VersieNummer()
        {
            Assembly programma = Assembly.GetEntryAssembly() ?? typeof(Computer).Assembly;
            Version v = programma.GetName().Version;
            if (v == null || (v.Major <= 1 && v.Minor == 0 && v.Build <= 0 && v.Revision <= 0))
            {
                return "Ontwikkel";
            }
            return (v.Major * 10000 + v.Minor * 100 + Math.Max(v.Build, 0)).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// True when directory Pad exists or could be made; otherwise Foutmelding is shown and the
        /// result is false.
        /// </summary>
        public static bool BestaatMyFiles(string Pad, string Foutmelding)
        {
            try
            {
                if (!string.IsNullOrEmpty(Pad))
                {
                    Directory.CreateDirectory(Pad);
                    if (Directory.Exists(Pad))
                    {
                        return true;
                    }
                }
            }
            catch (Exception)
            {
            }
            ScriptaMessageBoxNew.Show(Foutmelding + "\r\n" + Pad);
            return false;
        }

        /// <summary>
        /// Replaces letters with accents and other marks by their plain letter (é to e, ß to s,
        /// ø to o), one character for one, so fixed-width records keep their length.
        /// </summary>
        public static string VervangBijzondereLetters(string Origineel)
        {
            if (string.IsNullOrEmpty(Origineel))
            {
                return Origineel ?? "";
            }
            StringBuilder sb = new StringBuilder(Origineel.Length);
            foreach (char c in Origineel)
            {
                if (c < 128)
                {
                    sb.Append(c);
                    continue;
                }
                char basis = c.ToString().Normalize(NormalizationForm.FormD)[0];
                switch (basis)
                {
                    case 'ß': basis = 's'; break;
                    case 'ø': basis = 'o'; break;
                    case 'Ø': basis = 'O'; break;
                    case 'æ': basis = 'a'; break;
                    case 'Æ': basis = 'A'; break;
                    case 'ł': basis = 'l'; break;
                    case 'Ł': basis = 'L'; break;
                }
                sb.Append(basis < 128 ? basis : ' ');
            }
            return sb.ToString();
        }
    }
}
