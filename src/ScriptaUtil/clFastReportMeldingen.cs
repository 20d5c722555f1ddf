/*
 * Shows a list of messages as one text block under the standard header and footer, in a preview
 * that is modal when pubShowModal is set. A null list counts as empty.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using FastReport;

namespace ScriptaUtil
{
    /// <summary>
    /// A report listing messages (e.g. a debug log) under a title, shown as a report preview.
    /// </summary>
    public class clFastReportMeldingen
    {
        public List<string> pubListMeldingen = new List<string>();
        public string pubRapportTitel = "";
        public bool pubShowModal = false;

        public void ToonMeldingen()
        {
            // The header call must come before Pages[0] is used below, because Band adds the first
            // page when the report has none.
            Report rptMeldingen = new Report();
            clFastReport.ScriptaPageHeader(rptMeldingen, pubRapportTitel);
            clFastReport.ScriptaPageFooter(rptMeldingen, "");
            List<string> meldingen = pubListMeldingen ?? new List<string>();
            TextObject txtMeldingen = new TextObject();
            txtMeldingen.Name = "txtMeldingen";
            txtMeldingen.Text = string.Join("\r\n", meldingen);
            // Half a centimetre per message, with at least one line: 3 messages give 1.5 cm, which
            // is 56.7 units, and the title band takes the same height.
            txtMeldingen.Bounds = new RectangleF(0, 0, 718.2f, FastReport.Utils.Units.Centimeters * 0.5f * Math.Max(1, meldingen.Count));
            ReportTitleBand band = new ReportTitleBand { Name = "ReportTitle1", Bounds = new RectangleF(0, 0, 718.2f, txtMeldingen.Bounds.Height) };
            band.Objects.Add(txtMeldingen);
            rptMeldingen.Pages[0].ReportTitle = band;
            rptMeldingen.Show(pubShowModal);
        }
    }
}
