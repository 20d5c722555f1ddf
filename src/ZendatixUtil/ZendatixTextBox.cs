using System;
using System.Windows.Forms;

namespace ZendatixUtil
{
    /// <summary>
    /// Text box of the generic screens. The properties tell the load/save and translation code
    /// what the box holds: ZendatixVeld marks a technical field (coloured and toggled for staff),
    /// ZendatixDbType/DoubleVeld/DatumVeld describe the value, TextDUT/ENG are the texts per
    /// language and TextOld holds the text as it was loaded.
    /// </summary>
    public class ZendatixTextBox : TextBox
    {
        public string ContextHelpID { get; set; }
        public string TextOld { get; set; }
        public bool ZendatixAnalyeseerVeld { get; set; }
        public bool ZendatixDatumVeld { get; set; }
        public string ZendatixDbType { get; set; }
        public bool ZendatixDoubleVeld { get; set; }
        public int ZendatixHelpNummer { get; set; }
        public string ZendatixTextDUT { get; set; }
        public string ZendatixTextENG { get; set; }
        public string ZendatixToolTipENG { get; set; }
        public bool ZendatixVeld { get; set; }
    }
}
