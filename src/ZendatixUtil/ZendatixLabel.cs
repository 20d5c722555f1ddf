using System;
using System.Windows.Forms;

namespace ZendatixUtil
{
    /// <summary>
    /// Label of the generic screens, with its texts per language, a date and the mark for a
    /// technical field (ZendatixVeld).
    /// </summary>
    public class ZendatixLabel : Label
    {
        public string ContextHelpID { get; set; }
        public DateTime ZendatixDatum { get; set; }
        public string ZendatixTextDUT { get; set; }
        public string ZendatixTextENG { get; set; }
        public string ZendatixTextGER { get; set; }
        public string ZendatixToolTipENG { get; set; }
        public bool ZendatixVeld { get; set; }
    }
}
