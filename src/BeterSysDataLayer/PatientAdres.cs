using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BeterSysDataLayer.PatientAdres
{
    /// <summary>
    /// Eén adres uit BS{vv}PatientAdres, geladen op adresnummer (pubPAdrNummer).
    /// </summary>
    public class PatientAdres
    {
        public int pubPAdrNummer = -1;
        public int pubPatientNummer = -1;
        public DataTable pubdtPatientAdres = new DataTable();
        public bool pubAdresBuitenland;
        public string pubPAdrPostcode = "";
        public string pubPAdrHuisNummer = "";
        public string pubPAdrHuisnummerToevoeging = "";
        public string pubPAdrPostcodeBuitenland = "";
        public string pubLandBuitenland = "";
        public List<string> pubTestPostcodeBinnenlandResultaat = new List<string>();

        /// <summary>
        /// Laadt het adres met nummer pubPAdrNummer in pubdtPatientAdres en de pub-velden.
        /// Zonder rij blijft pubdtPatientAdres leeg.
        /// </summary>
        public async Task LaadData()
        {
            pubdtPatientAdres = await DataLaagSql.dtAlgemeenAsync("Select * from " + DataLaagSql.Tabel("PatientAdres") + " where PAdrNummer = @nr",
                DataLaagSql.Par("@nr", pubPAdrNummer));
            if (pubdtPatientAdres.Rows.Count == 0) return;
            DataRow dr = pubdtPatientAdres.Rows[0];
            pubPatientNummer = DataLaagSql.Getal(dr, "PatientNummer", -1);
            pubAdresBuitenland = DataLaagSql.Vink(dr, "AdresBuitenland");
            pubPAdrPostcode = DataLaagSql.Tekst(dr, "PAdrPostcode");
            pubPAdrHuisNummer = DataLaagSql.Tekst(dr, "PAdrHuisNummer");
            pubPAdrHuisnummerToevoeging = DataLaagSql.Tekst(dr, "PAdrHuisNummerToevoeging");
            pubPAdrPostcodeBuitenland = DataLaagSql.Tekst(dr, "PAdrPostcodeBuitenland");
            pubLandBuitenland = DataLaagSql.Tekst(dr, "LandBuitenland");  // nummer in BS{vv}Buitenlanden
        }

        /// <summary>
        /// Controleert of pubPAdrPostcode een Nederlandse postcode is (4 cijfers, eerste geen 0,
        /// dan 2 letters; een spatie ertussen mag). De reden van afkeur staat in
        /// pubTestPostcodeBinnenlandResultaat[0].
        /// </summary>
        public async Task<bool> pubTestPostcodeBinnenland()
        {
            pubTestPostcodeBinnenlandResultaat = new List<string>();
            string postcode = pubPAdrPostcode.Trim().ToUpper();
            if (Regex.IsMatch(postcode, "^[1-9][0-9]{3} ?[A-Z]{2}$"))
            {
                pubTestPostcodeBinnenlandResultaat.Add("");
                return true;
            }
            pubTestPostcodeBinnenlandResultaat.Add("Onjuiste Nederlandse postcode '" + pubPAdrPostcode + "' bij patient " + pubPatientNummer.ToString() + " (verwacht 4 cijfers en 2 letters)");
            return false;
        }
    }
}
