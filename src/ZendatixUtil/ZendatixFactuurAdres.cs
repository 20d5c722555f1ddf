namespace ZendatixUtil
{
    /// <summary>Address printed on a ZendatixFactuur2017 invoice.</summary>
    public class ZendatixFactuurAdres
    {
        public string pubNaam = "";
        public string pubStraat = "";
        public string pubPostcode = "";
        public string pubPlaatsnaam = "";
    }
}
