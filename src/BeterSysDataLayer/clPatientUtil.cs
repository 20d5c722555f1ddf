/*
 * Builds the patient summary text and picks its background colour. MaakRtbPatient combines the
 * patient dossier, the address valid today and the insurance valid today into three lines
 * separated by CRLF. PatientRTBBackColor reads three flags from the patient row.
 */
using System;
using System.Data;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BeterSysDataLayer.Patient
{
    /// <summary>
    /// Korte patiëntsamenvatting voor de RichTextBox boven in het patiëntdossier.
    /// </summary>
    public static class clPatientUtil
    {
        /// <summary>
        /// Naam, geboortedatum en BSN; het actuele adres en telefoon; de verzekeraar van vandaag.
        /// </summary>
        public static async Task<string> MaakRtbPatient(int PatientNummer)
        {
            // Name, gender, date of birth and BSN come from the dossier. The e-mail address is
            // used on the last line.
            Patient pat = await Patient.PatientDossier(PatientNummer);
            // An empty public name falls back to the patient name.
            string naam = pat.pubPatientMaatschappelijkeNaam != "" ? pat.pubPatientMaatschappelijkeNaam : pat.pubPatientNaam;
            string tekst = PatientNummer.ToString() + "  " + naam + "  (" + pat.pubPatientGeslacht + ")  " +
                pat.pubPatientGeboorteDatum.ToString("d-M-yyyy") + "  BSN " + pat.pubPatientSofi;

            // The address must have started by today and must end after today. An address ending
            // today is no longer current, while insurance ending today still counts. When two
            // addresses qualify, the later start date wins, then the higher PAdrNummer.
            DataTable dtAdres = await DataLaagSql.dtAlgemeenAsync("Select * from " + DataLaagSql.Tabel("PatientAdres") +
                " where PatientNummer = @nr and PAdrDatumIngang <= @d and (PAdrDatumEinde is null or PAdrDatumEinde > @d)" +
                " order by PAdrDatumIngang DESC, PAdrNummer DESC limit 1",
                DataLaagSql.Par("@nr", PatientNummer), DataLaagSql.Par("@d", DateTime.Today));
            if (dtAdres.Rows.Count > 0)
            {
                DataRow a = dtAdres.Rows[0];
                // Street, number and addition are trimmed together, so an empty addition leaves no
                // trailing space.
                tekst += "\r\n" + (DataLaagSql.Tekst(a, "PAdrStraat") + " " + DataLaagSql.Tekst(a, "PAdrHuisNummer") + " " + DataLaagSql.Tekst(a, "PAdrHuisNummerToevoeging")).Trim() +
                    ", " + DataLaagSql.Tekst(a, "PAdrPostcode") + " " + DataLaagSql.Tekst(a, "PAdrPlaats") +
                    "  Tel: " + DataLaagSql.Tekst(a, "PAdrTelefoon1");
            }
            else
            {
                tekst += "\r\nGeen actueel adres";
            }

            PatientZKV.PatientZKV zkv = new PatientZKV.PatientZKV();
            // When this is false, LaadData has already cleared its fields, so only the fallback
            // text is used.
            if (await zkv.LaadData(PatientNummer, DateTime.Today))
            {
                tekst += "\r\n" + zkv.pubZKVRoepnaam + "  polis " + zkv.pubPatZKVInschrijfnummer;
            }
            else
            {
                tekst += "\r\nGeen geldige verzekering";
            }
            // The e-mail address goes at the end of the insurance line, even after "Geen geldige
            // verzekering".
            if (pat.pubPatientEmail != "")
            {
                tekst += "  " + pat.pubPatientEmail;
            }
            return tekst;
        }

        /// <summary>
        /// Zwarte lijst: rood; adres onjuist: oranje; betaalt contant: geel; anders de gewone kleur.
        /// </summary>
        public static async Task<Color> PatientRTBBackColor(int PatientNummer)
        {
            // The checks run in a fixed order and the first flag set wins. A patient on the black
            // list who also pays cash gets LightCoral.
            DataTable dt = await DataLaagSql.dtAlgemeenAsync("Select * from " + DataLaagSql.Tabel("Patient") + " where PatientNummer = @nr", DataLaagSql.Par("@nr", PatientNummer));
            if (dt.Rows.Count == 0) return SystemColors.Window;
            DataRow dr = dt.Rows[0];
            if (DataLaagSql.Vink(dr, "ZwarteLijst")) return Color.LightCoral;
            if (DataLaagSql.Vink(dr, "PatientAdresOnjuist")) return Color.Orange;
            if (DataLaagSql.Vink(dr, "BetaaltContant")) return Color.LightYellow;
            return SystemColors.Window;
        }
    }
}
