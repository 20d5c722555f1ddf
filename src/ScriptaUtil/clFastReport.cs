/*
 * Adds a standard page header and page footer to a FastReport report. Each public method gets its
 * band through Band, which finds the band by name or makes it on the first page, making that page
 * too when the report has none. It then puts its text objects on the band through Vervang, which
 * first removes any object of the same name, so repeated calls replace the objects instead of
 * stacking them. A band's height is only ever raised to fit, never lowered.
 */
using System;
using System.Drawing;
using FastReport;

namespace ScriptaUtil
{
    /// <summary>
    /// Standard page header (report title) and page footer (company, print date, page number) of a report.
    /// They go on the bands PageHeader1 and PageFooter1, which are added to the first page when the report lacks them.
    /// </summary>
    public static class clFastReport
    {
        /// <summary>
        /// 718.2 is 19 cm at FastReport's 37.8 units per centimetre. It is the width of new bands
        /// and of the footer, which is split into two halves of 359.1.
        /// </summary>
        private const float PaginaBreedte = 718.2f;

        public static void ScriptaPageHeader(Report rptStandaard, string RapportTitel)
        {
            BandBase kop = Band(rptStandaard, "PageHeader1");
            TextObject txtTitel = new TextObject();
            txtTitel.Name = "txtRapportTitel";
            txtTitel.Text = RapportTitel;
            // Starts 3 cm in and is 12 cm wide and 1 cm high, which is 113.4, 0, 453.6 and 37.8 in
            // report units.
            txtTitel.Bounds = new RectangleF(FastReport.Utils.Units.Centimeters * 3, 0, FastReport.Utils.Units.Centimeters * 12, FastReport.Utils.Units.Centimeters * 1);
            Vervang(kop, txtTitel);
            if (kop.Height < txtTitel.Bounds.Bottom)
                kop.Height = txtTitel.Bounds.Bottom;
        }

        public static void ScriptaPageFooter(Report rptStandaard, string pCompanyName)
        {
            BandBase voet = Band(rptStandaard, "PageFooter1");
            float hoogte = FastReport.Utils.Units.Centimeters * 0.5f;
            TextObject txtLinks = new TextObject();
            txtLinks.Name = "txtFooterBedrijf";
            // With an empty company name the Trim leaves only the time. That time is fixed when
            // this method runs, not when the report is printed.
            txtLinks.Text = (pCompanyName + " " + DateTime.Now.ToString("d-M-yyyy HH:mm")).Trim();
            txtLinks.Bounds = new RectangleF(0, 0, PaginaBreedte / 2, hoogte);
            txtLinks.Border.Lines = BorderLines.Top;
            Vervang(voet, txtLinks);
            TextObject txtRechts = new TextObject();
            txtRechts.Name = "txtFooterPagina";
            // [Page#] and [TotalPages#] are FastReport system variables that are filled in while
            // the report is prepared.
            txtRechts.Text = "Pagina [Page#] van [TotalPages#]";
            txtRechts.Bounds = new RectangleF(PaginaBreedte / 2, 0, PaginaBreedte / 2, hoogte);
            txtRechts.Border.Lines = BorderLines.Top;
            Vervang(voet, txtRechts);
            if (voet.Height < hoogte)
                voet.Height = hoogte;
        }

        /// <summary>The band with this name; made on the first page (made too when missing) if the report lacks it.</summary>
        private static BandBase Band(Report rpt, string naam)
        {
            BandBase band = rpt.FindObject(naam) as BandBase;
            if (band != null)
                return band;
            if (rpt.Pages.Count == 0)
                rpt.Pages.Add(new ReportPage { Name = "Page1" });
            ReportPage pagina = rpt.Pages[0];
            // Any name other than PageHeader1 becomes the page footer. A header or footer the page
            // already has under another name is replaced.
            if (naam == "PageHeader1")
            {
                pagina.PageHeader = new PageHeaderBand { Name = naam, Bounds = new RectangleF(0, 0, PaginaBreedte, 0) };
                return pagina.PageHeader;
            }
            pagina.PageFooter = new PageFooterBand { Name = naam, Bounds = new RectangleF(0, 0, PaginaBreedte, 0) };
            return pagina.PageFooter;
        }

        private static void Vervang(BandBase band, ReportComponentBase nieuw)
        {
            for (int i = band.Objects.Count - 1; i >= 0; i--)
                if (band.Objects[i].Name == nieuw.Name)
                    band.Objects.RemoveAt(i);
            band.Objects.Add(nieuw);
        }
    }
}
