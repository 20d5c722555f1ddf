using System;

namespace ZendatixUtil
{
    /// <summary>Invoice data of a ZendatixFactuur2017 invoice; each *Text is the label printed before its value.</summary>
    public class ZendatixFactuurGegevens
    {
        public DateTime pubFactuurDatum = DateTime.Today;
        public string pubFactuurNummer = "";
        public string pubKlantNummer = "";
        public string pubExtraMededeling = "";
        public string pubFactuurDatumText = "";
        public string pubFactuurNummerText = "";
        public string pubKlantNummerText = "";
    }
}
