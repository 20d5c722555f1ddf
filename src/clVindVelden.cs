/*
 * Lists the placeholder fields of a clVervangVelden. Every public instance property of type
 * stringVeld is found by reflection, read once, and added with its name, explanation, table and
 * content to a result table. Two static switches filter ordinary fields from CRM fields.
 * stringVeld is the value object each property returns. Because the switches are static, a setting
 * made by one caller holds for all later calls.
 */
using System.Data;
using System.Windows.Forms;
using System.Reflection;

namespace BeterSysUtil
{
        public static class VindVelden
    {   
        private static bool _toonCRMVelden = false;
        private static bool _toonBeterSysVelden = true;


        /// <summary>
        /// Zijn de beschikbare velden nuttig in BeterSys mails en brieven, of bijvoorbeeld alleen in BeterSysCRM
        /// </summary>
        public static bool ToonCRMVelden
        {
            get { return _toonCRMVelden; }
            set { _toonCRMVelden = value;  }
        }
        public static bool ToonBeterSysVelden
        {
            get { return _toonBeterSysVelden; }
            set { _toonBeterSysVelden = value; }
        }
        /// <summary>
        /// Vanuit de aanroepende form kan gekozen worden wat te tonen.
        /// </summary>
        public static DataTable VindenVelden(clVervangVelden vervangVelden)
        {
            DataTable Veldnaam = new DataTable();
            Veldnaam.Columns.Add(new DataColumn("Veldnaam", typeof(string)));
            // Only public instance properties typed stringVeld are collected, so the private
            // loader properties of clVervangVelden are never invoked directly here.
            PropertyInfo[] pInfos = vervangVelden.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
            for (int i = 0; i < pInfos.Length; i++)
            {
                if (pInfos[i].PropertyType == typeof(stringVeld))
                {
                    Veldnaam.Rows.Add(new object[] { pInfos[i].Name });
                }
            }
            // Keys of 0 are rewritten to -1 on the caller's object, so the loaders take the first
            // row of their table, and the change persists after this call. ArtsNummer is not
            // adjusted here.
            if (vervangVelden.AfspraakNummer == 0)
            {
                vervangVelden.AfspraakNummer = -1; //default is 0, maar dat moet worden gezet als geen afspraak actief is.
            }
            if (vervangVelden.PatientNummer == 0)
            {
                vervangVelden.PatientNummer = -1;
            }
            if (vervangVelden.CRMCustomer == 0)
            {
                vervangVelden.CRMCustomer = -1;
            }
            DataTable Gebruik = new DataTable();
           Gebruik.Columns.Add(new DataColumn("VeldNaam", typeof(string)));
            Gebruik.Columns.Add(new DataColumn("VeldToelichting", typeof(string)));
            Gebruik.Columns.Add(new DataColumn("VeldTabel", typeof(string)));
            Gebruik.Columns.Add(new DataColumn("VeldInhoud", typeof(string)));

            for (int i = 0; i < Veldnaam.Rows.Count; i++)
            {
                // Invoking the getter also triggers its table load, and any exception from it
                // passes straight to the caller.
                stringVeld veld = (stringVeld)vervangVelden.GetType().InvokeMember(Veldnaam.Rows[i]["Veldnaam"].ToString(), BindingFlags.GetProperty, binder: null, target: vervangVelden, args: null);
                
                // Ordinary fields need ToonBeterSysVelden and CRM fields need ToonCRMVelden. With
                // both true, as VervangVelden sets them, every field is listed.
                if ((veld.CRMVeld == false && _toonBeterSysVelden == true) || (veld.CRMVeld == true && _toonCRMVelden == true))
                {
                    Gebruik.Rows.Add(new object[] { veld.VeldNaam, veld.Toelichting, veld.Tabelnaam, veld.VeldInhoud });
                }

               
            }

            
            if (vervangVelden.VragenlijstLink != "")
            {
                // This VeldNaam ends in a space, so the marker VervangVelden builds from it is
                // "%vragenlijstlink %". The real %vragenlijstlink% is replaced separately there.
                Gebruik.Rows.Add(new object[] { "vragenlijstlink ", "De vragenlijstlink moet door de aanroepende procedure samengesteld worden met BeterSysUtil.clVervangVelden.MaakVragenLijstLink(PatientNummer, QuestionListVersturen), en direct gezet worden in klasse VervangVelden", "Enquetes", "Enquetevolgnummer" });
            }
            return Gebruik;
        }
    }
    /// <summary>
    /// A plain carrier for one placeholder. CRMVeld defaults to false and both availability flags
    /// default to true. VindenVelden reads only CRMVeld and the four text properties.
    /// </summary>
    public class stringVeld
    {
        public string VeldNaam { get; set; }
        public string VeldInhoud { get; set; }
        public string Toelichting { get; set; }
        public string Tabelnaam { get; set; }
        private bool _CRMVeld;
        public bool CRMVeld
        {
            get { return _CRMVeld; }
            set { _CRMVeld = value; }
        }
        private bool _BeschikbaarEmail = true;
        public bool BeschikbaarEmail
        {
            get { return _BeschikbaarEmail; }
            set { _BeschikbaarEmail = value; }
        }
        private bool _BeschikbaarBrief = true;
        public bool BeschikbaarBrief
        {
            get { return _BeschikbaarBrief; }
            set { _BeschikbaarBrief = value; }
        }
    }
}
