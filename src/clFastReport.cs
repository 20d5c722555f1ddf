/*
 * Adds standard page parts to FastReport reports: a footer and a title header from the shared
 * helpers, an optional logo, a boxed block with the branch's name and address, and a boxed patient
 * block. Every method here looks up bands named PageHeader1 and PageFooter1 by name, so the report
 * must contain them. The patient overloads funnel into the last one, which reads the patient row
 * and, when asked, the most recent insurance row, then sizes the box by how many parts it
 * includes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;

using ScriptaUtil;

namespace BeterSysUtil
{
    public static class clFastReport
    {
        public static void BeterSysPageFooter(ref FastReport.Report rptStandaard)
        {
            // Only the company name is fixed here; the shared helper builds the footer itself.
            string pCompanyName = "BeterSys";
            ScriptaUtil.clFastReport.ScriptaPageFooter(rptStandaard, pCompanyName);
        }
        public static void BeterSysPageHeader(ref FastReport.Report rptStandaard, string RapportTitel, bool BeterSysLogo = true)
        {
            ScriptaUtil.clFastReport.ScriptaPageHeader(rptStandaard, RapportTitel);

            // The logo is read from a fixed local file path and placed 0.5 cm from the left at the
            // top, 2 cm square.
            if (BeterSysLogo)
            {
                FastReport.PictureObject pictureObject1 = new FastReport.PictureObject();
                pictureObject1.ImageLocation = @"c:\myfiles\beterSys\HeartBeatColor.jpg";
                pictureObject1.Bounds = new RectangleF(FastReport.Utils.Units.Centimeters * 0.5f, FastReport.Utils.Units.Centimeters * 0, FastReport.Utils.Units.Centimeters * 2, FastReport.Utils.Units.Centimeters * 2);
                ((FastReport.PageHeaderBand)rptStandaard.FindObject("PageHeader1")).Objects.Add(pictureObject1);
            }
        }

        /// <summary>
        /// The box is 226 wide and 55 high in report units at the given position, with three lines
        /// from the first branch row: name, address, then postcode and town.
        /// </summary>
        public static void BeterSysClinicHeader(ref FastReport.Report rptStandaard, int XKliniek = 419, int YKliniek = 19, bool InHeader = true)
        {
            string vKliniekGegevens = Program.dtVestiging.Rows[0]["VestigingNaam"].ToString() + "\r\n" +
                Program.dtVestiging.Rows[0]["VestAdres"].ToString() + "\r\n" +
                Program.dtVestiging.Rows[0]["VestPostcode"].ToString() + " " + Program.dtVestiging.Rows[0]["VestPlaats"].ToString();

            FastReport.TextObject txtHeaderClinic = new FastReport.TextObject();
            txtHeaderClinic.Name = "txtHeaderClinic";
            var HoogteVak = 55;
            txtHeaderClinic.Bounds = new RectangleF(XKliniek, YKliniek, 226, HoogteVak);
            txtHeaderClinic.Border.Lines = FastReport.BorderLines.All;
            txtHeaderClinic.Text = vKliniekGegevens;
            if (InHeader)
            {
                ((FastReport.PageHeaderBand)rptStandaard.FindObject("PageHeader1")).Objects.Add(txtHeaderClinic);
            }
            else
            {
                ((FastReport.PageFooterBand)rptStandaard.FindObject("PageFooter1")).Objects.Add(txtHeaderClinic);
            }
        }
        /// <summary>
        /// Loads the patient row by number and forwards it with the default position and width.
        /// </summary>
        public static void ScriptaPatientGegevens(ref FastReport.Report rptStandaard, int PatientNummer, bool InclPatientGegevens, bool InclVerzekeringsGegevens)
        {
            DataTable dtPatient = DataTabellen.dtAlgemeen("Select * from BS" + ScriptaUtil.Program.VestigingString + "Patient where PatientNummer = " + PatientNummer.ToString());
            ScriptaPatientGegevens(ref rptStandaard, dtPatient, InclPatientGegevens, InclVerzekeringsGegevens);
        }

        /// <summary>
        /// Forwards with a fixed width of 226 and the block in the header.
        /// </summary>
        public static void ScriptaPatientGegevens(ref FastReport.Report rptStandaard, DataTable dtPatient, bool InclPatientGegevens, bool InclVerzekeringsGegevens, float UpperLeftX = 19, float UpperLeftY = 19)
        {
            ScriptaPatientGegevens(ref rptStandaard, dtPatient, InclPatientGegevens, InclVerzekeringsGegevens, UpperLeftX, UpperLeftY, 226);
        }
        public static void ScriptaPatientGegevens(ref FastReport.Report rptStandaard, DataTable dtPatient, bool InclPatientGegevens, bool InclVerzekeringsGegevens, float UpperLeftX, float UpperLeftY, float BreedtePatientVak = 226, bool InHeader = true)
        {
            FastReport.PageHeaderBand PageHeader1 = (FastReport.PageHeaderBand)rptStandaard.FindObject("PageHeader1");
            FastReport.PageFooterBand PageFooter1 = (FastReport.PageFooterBand)rptStandaard.FindObject("PageFooter1");
            // Removes a patient block left in the header by an earlier call, so calling again
            // replaces it rather than stacking a second one; the loop stops after the first match.
            for (int vi = 0; vi < PageHeader1.Objects.Count; vi++)
            {
                if (PageHeader1.Objects[vi].Name == "txtHeaderPatient")
                {
                    PageHeader1.Objects.Remove(PageHeader1.Objects[vi]);
                    break;
                }
            }
            FastReport.TextObject txtHeaderPatient = new FastReport.TextObject();
            txtHeaderPatient.Name = "txtHeaderPatient";
            // Height is 40 for the name alone plus 15 for each optional part, e.g. both flags give
            // 70.
            int Hoogte = 40;
            if (InclPatientGegevens)
            {
                Hoogte = Hoogte + 15;
            }
            if (InclVerzekeringsGegevens)
            {
                Hoogte = Hoogte + 15;
            }
            // The header grows to fit the box but never shrinks: with UpperLeftY 19 and height 70
            // it becomes at least 89, whichever band receives the box.
            if (PageHeader1.Height < UpperLeftY + Hoogte)
            {
                PageHeader1.Height = UpperLeftY + Hoogte;
            }
            // Only the first row is read, so dtPatient must hold at least one row.
            var vPatientNummer = Convert.ToInt32(dtPatient.Rows[0]["PatientNummer"]);
            string vPatientGegevens = dtPatient.Rows[0]["PatientNaam"].ToString();
            if (InclPatientGegevens)
            {
                 // The birth date is written day-month-year without leading zeros.
                 vPatientGegevens += "\r\nPatient: " + vPatientNummer.ToString() + " Geb.dat: " + Convert.ToDateTime(dtPatient.Rows[0]["PatientGeboorteDatum"]).ToString("d-M-yyyy");
                vPatientGegevens += "\r\nBSN: " + dtPatient.Rows[0]["PatientSofi"].ToString();
            }
            if (InclVerzekeringsGegevens)
            {
                // Sorted by newest start date, then highest record number, so row 0 is the latest
                // policy.
                DataTable dtPatZKV = DataTabellen.dtAlgemeen("Select * from BS" + ScriptaUtil.Program.VestigingString + "PatientZKV as PatientZKV inner join BSccZiektekostenVerzekeraars as ZKV on PatientZKV.ZKVNummer = ZKV.ZKVNummer where PatientNummer = " + vPatientNummer.ToString() + " order by PatZKVDatumIngang DESC, PatZKVNummer DESC");
                if (dtPatZKV.Rows.Count > 0)
                {
                    // Rows flagged 1 in PatZKVCOV show label, package and insurance number; any
                    // other row shows only the insurer's short name.
                    if (dtPatZKV.Rows[0]["PatZKVCOV"].ToString() == "1")
                    { // Is COV. Neem de LabelNaam (Route Mobiel), neem anders de Roepnaam (Route Mobiel is hier niet van toepassing)
                        string vLabelnaam = dtPatZKV.Rows[0]["PatZKVLabelNaam"].ToString();
                        if (vLabelnaam.Length == 0)
                        {
                            vLabelnaam = dtPatZKV.Rows[0]["ZKVRoepnaam"].ToString();
                        }
                        vPatientGegevens += "\r\n" + vLabelnaam + ", " + dtPatZKV.Rows[0]["PatZKVPakketNaam"].ToString() + ", " + dtPatZKV.Rows[0]["PatZKVInschrijfnummer"].ToString();
                    }
                    else
                    {
                        vPatientGegevens += "\r\n" + dtPatZKV.Rows[0]["ZKVRoepnaam"].ToString();
                    }
                }
                else
                {
                    vPatientGegevens += "\r\nVerzekeringsgegevens niet bekend";
                }
            }

            // Placed at the given corner with the given width and the computed height, framed on
            // all sides.
            txtHeaderPatient.Bounds = new RectangleF(UpperLeftX, UpperLeftY, BreedtePatientVak, Hoogte);
            txtHeaderPatient.Border.Lines = FastReport.BorderLines.All;
            txtHeaderPatient.Text = vPatientGegevens;
            if (InHeader)
            {
                PageHeader1.Objects.Add(txtHeaderPatient);
            }
            else
            {
                PageFooter1.Objects.Add(txtHeaderPatient);
            }
        }
    }
}
