using System;
using System.Data;

namespace ZendatixUtil
{
    /// <summary>
    /// Twin of ScriptaUtil.Excel: hands on to it.
    /// </summary>
    public static class Excel
    {
        public static bool ExportdtNaarCSV(string Bestand, DataTable dt)
        {
            return ScriptaUtil.Excel.ExportdtNaarCSV(Bestand, dt);
        }
    }
}
