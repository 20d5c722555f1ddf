/*
 * Prints a report whose title and column layout come from two definition tables, selected by
 * report number, and whose rows come from a table passed in by the caller. PrintRapport loads the
 * definitions into static fields and opens a maximised print preview. The preview then drives
 * BeginPrint, which resets the row cursor, and PrintPage, which draws the headers and as many rows
 * as fit on one page. All state is static, so only one report can be in progress at a time.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using ZendatixUtil;

namespace BeterSysUtil
{
    public static class RapportClass
    {
        static DataTable RapportContent;
        /// <summary>
        /// The column definitions, ordered by RapportVeldVolgorde and then RapportVeldNummer. This
        /// order is the left-to-right drawing order.
        /// </summary>
        static DataTable RapportVelden;
        /// <summary>
        /// The report definition. Only row 0 is read, for RapportKop and KolomSpacing.
        /// </summary>
        static DataTable Rapport;
        static Font RapportFont = new Font("Verdana", 10);
        static Font RapportFontOnderstreept = new Font("Verdana", 10, FontStyle.Bold | FontStyle.Underline);
        static Brush PenZwart = Brushes.Black;
        static StringFormat UitlijnRechts = new StringFormat();
        static StringFormat UitlijnCenter = new StringFormat();
        /// <summary>
        /// The index of the next content row to print. It is carried between PrintPage calls so
        /// that each page resumes where the last one stopped.
        /// </summary>
        static int StartRegel = 0;






        public static bool PrintRapport(int RapportNummer, DataTable RapportInhoud)
        {
            Rapport = DataTabellen.dtAlgemeen("Select * from BSccRapportDefinitie where RapportNummer = " + RapportNummer.ToString() + ";");
            // If either definition table is empty, the user is told and false is returned without
            // opening a preview.
            if (Rapport.Rows.Count == 0)
            {
                ZendatixMessageBoxNew.Show("Rapport " + RapportNummer.ToString() + " is niet gedefinieerd in de database, waarschuw Zendatix Consultancy.");
                return false;
            }
            RapportVelden = DataTabellen.dtAlgemeen("Select * from BSccRapportVelden where RapportNummer = " + RapportNummer.ToString() + " Order by RapportVeldVolgorde, RapportVeldNummer;");
            if (RapportVelden.Rows.Count == 0)
            {
                ZendatixMessageBoxNew.Show("De velden van rapport " + RapportNummer.ToString() + " is niet gedefinieerd in de database, waarschuw Zendatix Consultancy.");
                return false;
            }
            RapportContent = RapportInhoud;
            PrintDocument pd = new PrintDocument();
            pd.PrintPage += new PrintPageEventHandler(pd_PrintPage);
            // BeginPrint is hooked up as well, so that every print run, including a print started
            // from the preview, starts again at row 0.
            pd.BeginPrint += new PrintEventHandler(pd_BeginPrint);
            PrintPreviewDialog PPD = new PrintPreviewDialog();
            PPD.Document = pd;
            PPD.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            // ShowDialog blocks until the preview closes. True is returned whether or not the user
            // printed.
            PPD.ShowDialog();
            return true;
        }

        static void pd_BeginPrint(object sender, PrintEventArgs e)
        {
            UitlijnRechts.Alignment = StringAlignment.Far;
            UitlijnCenter.Alignment = StringAlignment.Center;
            // Without this reset, a second run would start after the rows already printed and
            // produce empty pages.
            StartRegel = 0;
        }

        static void pd_PrintPage(object sender, PrintPageEventArgs e)
        {
            // The title lines are centred on x = 400, a fixed position that does not depend on the
            // page width.
            e.Graphics.DrawString("Zendatix Consultancy - BeterSys", RapportFont, PenZwart, 400, 20, UitlijnCenter);
            e.Graphics.DrawString(Rapport.Rows[0]["RapportKop"].ToString(), RapportFont, PenZwart, 400, 40, UitlijnCenter);

            StringFormat UitlijnVelden = new StringFormat();

            // Headers start at x = 45. For a right-aligned column, x first moves past the spacing
            // plus the width, so the text ends at the column's right edge. For a left-aligned
            // column, x moves by the spacing only and the width is added after drawing. Example
            // with spacing 10: a left column of width 100 draws at 55 and leaves x at 155, and a
            // following right column of width 80 ends its text at 245.
            int NuPositie = 45;
            int NuPositieY = 60;
            for (int i = 0; i < RapportVelden.Rows.Count; i++)
            {
                if (Convert.ToBoolean(RapportVelden.Rows[i]["KolomRechts"]))
                {
                    UitlijnVelden.Alignment = UitlijnRechts.Alignment;
                    NuPositie = NuPositie + Convert.ToInt32(Rapport.Rows[0]["KolomSpacing"]) + Convert.ToInt32(RapportVelden.Rows[i]["KolomBreedte"]);
                }
                else
                {
                    UitlijnVelden.Alignment = StringAlignment.Near;
                    NuPositie = NuPositie + Convert.ToInt32(Rapport.Rows[0]["KolomSpacing"]);
                }
                e.Graphics.DrawString(RapportVelden.Rows[i]["KolomTitel"].ToString(), RapportFontOnderstreept, PenZwart, NuPositie, NuPositieY, UitlijnVelden);
                if (!Convert.ToBoolean(RapportVelden.Rows[i]["KolomRechts"]))
                {
                    NuPositie = NuPositie + Convert.ToInt32(RapportVelden.Rows[i]["KolomBreedte"]);
                }
            }

            // Data rows start at y = 80, 20 below the header row. The same x stepping as the
            // headers keeps each value under its title.
            NuPositieY = 80;
            int RegelsAfgedrukt = 0;
            for (int NuRegel = StartRegel; NuRegel < RapportContent.Rows.Count; NuRegel++)
            {
                // StartRegel moves forward before the row is drawn. When the page breaks after
                // this row, the next page therefore begins with the following row.
                StartRegel++;

                string KolomNaam;
                string VeldFormat;
                NuPositie = 45;
                // Each row is 20 high by default, and only a multi-line field can make it taller.
                int RijOpmaat = 20;
                for (int i2 = 0; i2 < RapportVelden.Rows.Count; i2++)
                {
                    KolomNaam = RapportVelden.Rows[i2]["TabelveldNaam"].ToString();
                    VeldFormat = RapportVelden.Rows[i2]["RapportVeldFormat"].ToString();

                    if (Convert.ToBoolean(RapportVelden.Rows[i2]["KolomRechts"]))
                    {
                        UitlijnVelden.Alignment = UitlijnRechts.Alignment;
                        NuPositie = NuPositie + Convert.ToInt32(Rapport.Rows[0]["KolomSpacing"]) + Convert.ToInt32(RapportVelden.Rows[i2]["KolomBreedte"]);
                    }
                    else
                    {
                        UitlijnVelden.Alignment = StringAlignment.Near;
                        NuPositie = NuPositie + Convert.ToInt32(Rapport.Rows[0]["KolomSpacing"]);
                    }

                    // "c2" shows a currency amount with two decimals in the current culture.
                    if ((VeldFormat == "c2"))
                    {
                        e.Graphics.DrawString(Convert.ToDecimal(RapportContent.Rows[NuRegel][KolomNaam]).ToString("c2"), RapportFont, PenZwart, NuPositie, NuPositieY, UitlijnVelden);
                    }
                    else if ((VeldFormat == "ShortDate"))
                    {
                        // An empty value (DBNull reads as an empty string) leaves the cell blank.
                        if ((RapportContent.Rows[NuRegel][KolomNaam].ToString() != ""))
                        {
                            e.Graphics.DrawString(Convert.ToDateTime(RapportContent.Rows[NuRegel][KolomNaam]).ToShortDateString(), RapportFont, PenZwart, NuPositie, NuPositieY, UitlijnVelden);
                        }
                    }
                    else
                    {
                        // Wrapped text is measured against the column width and drawn in a
                        // rectangle of that width, always left-aligned. The row grows to the
                        // measured height plus 5 when that is more than 20. For example, text 42
                        // high makes the row 47 high.
                        if ((Convert.ToBoolean(RapportVelden.Rows[i2]["VeldMeerdereRegels"])))
                        {
                            SizeF TextGrootte = e.Graphics.MeasureString(RapportContent.Rows[NuRegel][KolomNaam].ToString(), RapportFont, Convert.ToInt32(RapportVelden.Rows[i2]["KolomBreedte"]));
                            Rectangle TekstPositie = new Rectangle(NuPositie, NuPositieY, Convert.ToInt32(RapportVelden.Rows[i2]["KolomBreedte"]), (int)TextGrootte.Height);
                            e.Graphics.DrawString(RapportContent.Rows[NuRegel][KolomNaam].ToString(), RapportFont, PenZwart, TekstPositie);

                            if ((Convert.ToInt32(TextGrootte.Height) + 5 > RijOpmaat))
                            {
                                RijOpmaat = Convert.ToInt32(TextGrootte.Height) + 5;
                            }
                        }
                        else
                        {
                            e.Graphics.DrawString(RapportContent.Rows[NuRegel][KolomNaam].ToString(), RapportFont, PenZwart, NuPositie, NuPositieY, UitlijnVelden);
                        }

                    }

                    if (!Convert.ToBoolean(RapportVelden.Rows[i2]["KolomRechts"]))
                    {
                        NuPositie = NuPositie + Convert.ToInt32(RapportVelden.Rows[i2]["KolomBreedte"]);
                    }
                }

                NuPositieY = NuPositieY + RijOpmaat;
                RegelsAfgedrukt++;

                // The page breaks once y passes the page height minus 80. The next PrintPage call
                // redraws the headers and continues from StartRegel. When the loop runs out of
                // rows, HasMorePages stays false and printing ends.
                if (NuPositieY > e.PageBounds.Height - 80)
                {
                    e.HasMorePages = true;
                    return;
                }
            }
        }
    }
}
