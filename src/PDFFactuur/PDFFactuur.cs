/*
 * Builds a one-page invoice PDF from the fields of an instance plus the static template, save
 * location and column headers. PDFAfdrukken gets a page from NieuwePagina and then draws, in
 * order, the address, date, number, optional patient number and payment text, the invoice lines,
 * the explanation and the totals, before saving. The private Tekst helper turns the bottom-up y
 * values into PdfSharp's top-down coordinates. Problems are collected as messages and returned
 * through msg instead of being thrown. printPDF works separately and throws when printing reports
 * an error.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

namespace PDFFactuur
{
    /// <summary>
    /// Writes a one-page invoice as a PDF file, on top of the first page of a PDF (or image) template when one is set.
    /// All positions are in PDF points measured from the bottom-left corner of the page.
    /// </summary>
    public class PDFFactuur
    {
        /// <summary>
        /// Becomes an XFont through iTextSharpFont. An empty name or a size of zero or less falls
        /// back to Arial 10 there.
        /// </summary>
        public class iTextSharpFontDefinitie
        {
            public string FontNaam = "Arial";
            public int FontSize = 10;
            public bool FontUnderlined = false;
            public bool FontBold = false;
        }

        public class PDFPositieAdres
        {
            /// <summary>
            /// Baseline of the first address line. Each following line is drawn RegelafstandAdres
            /// lower.
            /// </summary>
            public int XWaardeAdresRegel1;
            public int YWaardeAdresRegel1;
            /// <summary>
            /// When set, this font is also used for the date, number, payment text, totals and the
            /// values of columns without their own font.
            /// </summary>
            public XFont AdresFont;
            /// <summary>Distance in points between the baselines of the address lines.</summary>
            public int RegelafstandAdres;
            public int FontSize;
            public string FontNaam;
        }

        /// <summary>A column of the invoice lines: its title over it and the values of table column KolomNaam under it.</summary>
        public class PDFKolomKop
        {
            /// <summary>
            /// Passed to the text drawing as the width for alignment. It is also the wrap width for
            /// MeerdereRegels and Regel2.
            /// </summary>
            public int Breedte;
            public string Titel;
            public string KolomNaam;
            public int X;
            /// <summary>Numbers in the column get this many decimals.</summary>
            public int Decimalen;
            public bool RechtsUitlijnen;
            /// <summary>Long values wrap within the column width.</summary>
            public bool MeerdereRegels;
            /// <summary>Decimals of the total amount when this is the amount column.</summary>
            public int TotaalDecimalen;
            /// <summary>Font of the title; the values use it without underline.</summary>
            public XFont Font;

            /// <summary>
            /// Only stores the values. Positions are in points from the left edge of the page.
            /// </summary>
            public PDFKolomKop(int Breedte, string Titel, string KolomNaam, int X, int Decimalen, bool RechtsUitlijnen, bool MeerdereRegels, int TotaalDecimalen, XFont Font)
            {
                this.Breedte = Breedte;
                this.Titel = Titel;
                this.KolomNaam = KolomNaam;
                this.X = X;
                this.Decimalen = Decimalen;
                this.RechtsUitlijnen = RechtsUitlijnen;
                this.MeerdereRegels = MeerdereRegels;
                this.TotaalDecimalen = TotaalDecimalen;
                this.Font = Font;
            }
        }

        /// <summary>
        /// Gives Dutch number formatting. For example, 1234.5 with "N2" becomes "1.234,50".
        /// </summary>
        private static readonly CultureInfo nl = new CultureInfo("nl-NL");
        /// <summary>
        /// Lowest baseline, in points from the bottom, that the invoice lines and the explanation
        /// may reach before drawing stops with a message.
        /// </summary>
        private const double OnderMarge = 36;

        /// <summary>
        /// Static, so one template and one save location apply to every instance. Set both before
        /// calling PDFAfdrukken.
        /// </summary>
        public static string PDFTemplate = "";
        public static string PDFSaveLocation = "";
        /// <summary>
        /// The slots may be null. Every loop skips null slots, and the first non-null slot is
        /// treated as the first column.
        /// </summary>
        public static PDFKolomKop[] PDFKolomKoppen = new PDFKolomKop[4];

        /// <summary>Explanation paragraphs: {text, underlined ("True"/"1"), font size}.</summary>
        public string[][] FactuurToelichting = new string[0][];
        /// <summary>
        /// Top of the explanation area. The first line's baseline sits one line height below it.
        /// </summary>
        public int FactuurToelichtingURY;
        public int FactuurToelichtingURX;
        /// <summary>
        /// The wrap width of the explanation is FactuurToelichtingURX minus this value.
        /// </summary>
        public int FactuurToelichtingLLX;
        /// <summary>Invoice lines; the columns named in PDFKolomKoppen, plus Regel2 as a second line under the first column.</summary>
        public DataTable dtFactuurRegels;
        public string FactuurDatum = "";
        public string FactuurNummer = "";
        public string FactuurPatientNummer = "";
        public string FactuurBetalingTekst = "";
        public string TotaalEXBTW = "";
        public string TotaalBTW = "";
        public string TotaalInclBTW = "";
        public string CurrencyTotaalExBTW = "";
        public Point PositieFactuurDatum;
        public Point PositieFactuurNummer;
        public Point FactuurPatientNummerPositie;
        public Point FactuurBetalingTekstPositie;
        public bool FactuurPatientNummerPrinten;
        public bool FactuurBetalingTekstPrinten;
        /// <summary>
        /// The only total printed as a number. TotaalBTW and TotaalInclBTW are printed as text
        /// only.
        /// </summary>
        public double BedragTotaalExBTW;
        public string[] PDFAdres = new string[0];
        public PDFPositieAdres PositieAdres = new PDFPositieAdres();
        /// <summary>
        /// Baseline of the column titles. Without a FactuurTotalen box, the totals are also placed
        /// from this value.
        /// </summary>
        public int HoogteKolomkop;
        public int XWaardeBedragKolom;
        /// <summary>
        /// When zero or less, the amount is aligned in the FactuurTotalen box instead.
        /// </summary>
        public int BreedteBedragKolom;
        /// <summary>Box of the totals, as made by PDFRechthoekCreate.</summary>
        public XRect FactuurTotalen;

        /// <summary>
        /// Sets up the fonts before creating an XFont. Bold and underline are combined as flags, so
        /// both can be set at once.
        /// </summary>
        public static XFont iTextSharpFont(iTextSharpFontDefinitie definitie)
        {
            PDFHulp.LettertypenInstellen();
            XFontStyleEx stijl = XFontStyleEx.Regular;
            if (definitie.FontBold)
                stijl |= XFontStyleEx.Bold;
            if (definitie.FontUnderlined)
                stijl |= XFontStyleEx.Underline;
            string naam = string.IsNullOrEmpty(definitie.FontNaam) ? "Arial" : definitie.FontNaam;
            return new XFont(naam, definitie.FontSize > 0 ? definitie.FontSize : 10, stijl);
        }

        /// <summary>A rectangle from its lower-left (llx, lly) and upper-right (urx, ury) corners.</summary>
        public static XRect PDFRechthoekCreate(int llx, int lly, int urx, int ury)
        {
            // Corners may be given in either order. For example, (400, 100, 300, 150) gives X 300,
            // Y 100, width 100 and height 50. Y stays measured from the bottom, and TekenTotalen
            // flips it when drawing.
            return new XRect(Math.Min(llx, urx), Math.Min(lly, ury), Math.Abs(urx - llx), Math.Abs(ury - lly));
        }

        /// <summary>Prints the PDF file; an empty or null printer name means the default printer.</summary>
        public static void printPDF(string bestand, string printer, int aantal)
        {
            // A non-empty text from Afdrukken is the error. It is thrown, so the caller must catch
            // it.
            string fout = PDFHulp.Afdrukken(bestand, printer, aantal);
            if (fout != "")
                throw new InvalidOperationException(fout);
        }

        /// <summary>Writes the invoice to PDFSaveLocation; msg is "Geen bijzonderheden" when all went well.</summary>
        public void PDFAfdrukken(out string msg)
        {
            // Warnings collect here while drawing goes on. Only an exception stops the invoice.
            List<string> meldingen = new List<string>();
            try
            {
                PDFHulp.LettertypenInstellen();
                using (PdfDocument document = new PdfDocument())
                {
                    // A missing template adds a warning and returns a blank page, so an invoice is
                    // still produced.
                    PdfPage pagina = NieuwePagina(document, meldingen);
                    // Append mode draws on top of the content of the imported template page
                    // instead of replacing it.
                    using (XGraphics gfx = XGraphics.FromPdfPage(pagina, XGraphicsPdfPageOptions.Append))
                    {
                        // Page height in points. Every y value is subtracted from it to turn
                        // bottom-up positions into top-down ones.
                        double hoogte = pagina.Height.Point;
                        XFont standaard = PositieAdres?.AdresFont ?? iTextSharpFont(new iTextSharpFontDefinitie());

                        if (PositieAdres != null && PDFAdres != null)
                        {
                            // With no line distance set, the spacing is 1.4 times the font size.
                            // With size 10, line i is drawn at Y minus i times 14.
                            double afstand = PositieAdres.RegelafstandAdres > 0 ? PositieAdres.RegelafstandAdres : standaard.Size * 1.4;
                            for (int i = 0; i < PDFAdres.Length; i++)
                                Tekst(gfx, PDFAdres[i], standaard, PositieAdres.XWaardeAdresRegel1, PositieAdres.YWaardeAdresRegel1 - i * afstand, hoogte);
                        }
                        Tekst(gfx, FactuurDatum, standaard, PositieFactuurDatum.X, PositieFactuurDatum.Y, hoogte);
                        Tekst(gfx, FactuurNummer, standaard, PositieFactuurNummer.X, PositieFactuurNummer.Y, hoogte);
                        if (FactuurPatientNummerPrinten)
                            Tekst(gfx, FactuurPatientNummer, standaard, FactuurPatientNummerPositie.X, FactuurPatientNummerPositie.Y, hoogte);
                        if (FactuurBetalingTekstPrinten)
                        {
                            // The wrap width leaves 36 points at the right edge. On a page about
                            // 595 points wide with X at 60, lines wrap at about 499 points.
                            List<string> regels = PDFHulp.Regels(gfx, FactuurBetalingTekst, standaard, pagina.Width.Point - FactuurBetalingTekstPositie.X - 36);
                            for (int i = 0; i < regels.Count; i++)
                                Tekst(gfx, regels[i], standaard, FactuurBetalingTekstPositie.X, FactuurBetalingTekstPositie.Y - i * standaard.Size * 1.2, hoogte);
                        }

                        // Lines, explanation and totals each take their positions from their own
                        // fields. The totals do not move down to follow the last invoice line.
                        TekenRegels(gfx, hoogte, standaard, meldingen);
                        TekenToelichting(gfx, hoogte, meldingen);
                        TekenTotalen(gfx, hoogte, standaard);
                    }
                    // Runs after the graphics object is disposed, so everything drawn is part of
                    // the saved document.
                    PDFHulp.Bewaar(document, PDFSaveLocation);
                }
            }
            catch (Exception ex)
            {
                // If the exception comes before Bewaar, no file is written. The message includes
                // the target path.
                meldingen.Add("Fout bij maken PDF factuur " + PDFSaveLocation + ": " + ex.Message);
            }
            // Several messages are joined with CRLF, one per line.
            msg = meldingen.Count == 0 ? "Geen bijzonderheden" : string.Join("\r\n", meldingen);
        }

        private static PdfPage NieuwePagina(PdfDocument document, List<string> meldingen)
        {
            // Without a template the page is blank. A ".pdf" file, in any letter case, supplies
            // its first page. Any other extension is drawn as a background by PDFHulp.Achtergrond.
            if (!string.IsNullOrEmpty(PDFTemplate))
            {
                if (!File.Exists(PDFTemplate))
                {
                    meldingen.Add("Template " + PDFTemplate + " niet gevonden");
                }
                else if (Path.GetExtension(PDFTemplate).ToLower() == ".pdf")
                {
                    // Import mode lets the page be copied into the new document. The page is added
                    // before the template is disposed.
                    using (PdfDocument template = PdfReader.Open(PDFTemplate, PdfDocumentOpenMode.Import))
                        return document.AddPage(template.Pages[0]);
                }
                else
                {
                    PdfPage achtergrond = document.AddPage();
                    using (XGraphics gfx = XGraphics.FromPdfPage(achtergrond))
                        PDFHulp.Achtergrond(gfx, achtergrond, PDFTemplate);
                    return achtergrond;
                }
            }
            return document.AddPage();
        }

        /// <summary>Draws text with its baseline at (x, y) measured from the bottom of the page.</summary>
        private static void Tekst(XGraphics gfx, string tekst, XFont font, double x, double y, double paginaHoogte, bool rechts = false, double breedte = 0)
        {
            // Flips y. For example, y 100 on a page 842 points high becomes 742 from the top.
            PDFHulp.Tekst(gfx, tekst, font, x, paginaHoogte - y, rechts, breedte);
        }

        private static XFont ZonderOnderstreping(XFont font)
        {
            // Clears only the underline flag and keeps bold. Titles can then be underlined while
            // their values are not.
            return new XFont(font.FontFamily.Name, font.Size, font.Style & ~XFontStyleEx.Underline);
        }

        private void TekenRegels(XGraphics gfx, double hoogte, XFont standaard, List<string> meldingen)
        {
            // All titles share this one baseline. The line height grows to 1.4 times the largest
            // title font.
            double y = HoogteKolomkop;
            double regelHoogte = standaard.Size * 1.4;
            foreach (PDFKolomKop kop in PDFKolomKoppen)
            {
                if (kop == null)
                    continue;
                Tekst(gfx, kop.Titel, kop.Font ?? standaard, kop.X, y, hoogte, kop.RechtsUitlijnen, kop.Breedte);
                regelHoogte = Math.Max(regelHoogte, (kop.Font ?? standaard).Size * 1.4);
            }
            if (dtFactuurRegels == null)
                return;
            // The first invoice line goes one line height below the titles. If there is no table,
            // only the titles are drawn.
            y -= regelHoogte;
            // Only this column gets the Regel2 text under its value.
            PDFKolomKop eerste = Array.Find(PDFKolomKoppen, k => k != null);
            foreach (DataRow rij in dtFactuurRegels.Rows)
            {
                // Each row takes as many line heights as its tallest cell. A cell that wraps into
                // three lines moves the next row down three lines.
                int regelsGebruikt = 1;
                foreach (PDFKolomKop kop in PDFKolomKoppen)
                {
                    if (kop == null)
                        continue;
                    // A missing column is reported once, however many rows there are. The other
                    // columns are still drawn.
                    if (!dtFactuurRegels.Columns.Contains(kop.KolomNaam))
                    {
                        if (!meldingen.Contains("Kolom " + kop.KolomNaam + " ontbreekt in de factuurregels"))
                            meldingen.Add("Kolom " + kop.KolomNaam + " ontbreekt in de factuurregels");
                        continue;
                    }
                    XFont font = ZonderOnderstreping(kop.Font ?? standaard);
                    List<string> regels = kop.MeerdereRegels
                        ? PDFHulp.Regels(gfx, Waarde(rij[kop.KolomNaam], kop.Decimalen), font, kop.Breedte)
                        : new List<string> { Waarde(rij[kop.KolomNaam], kop.Decimalen) };
                    // The Regel2 text is wrapped at the first column's width and added below that
                    // column's value, but only when it is not blank.
                    if (kop == eerste && dtFactuurRegels.Columns.Contains("Regel2") && rij["Regel2"].ToString().Trim() != "")
                        regels.AddRange(PDFHulp.Regels(gfx, rij["Regel2"].ToString(), font, kop.Breedte));
                    for (int i = 0; i < regels.Count; i++)
                        Tekst(gfx, regels[i], font, kop.X, y - i * regelHoogte, hoogte, kop.RechtsUitlijnen, kop.Breedte);
                    regelsGebruikt = Math.Max(regelsGebruikt, regels.Count);
                }
                y -= regelsGebruikt * regelHoogte;
                // The check comes after a row is drawn. The row that crosses the margin is still
                // printed, and the rows after it are dropped with a warning.
                if (y < OnderMarge)
                {
                    meldingen.Add("Niet alle factuurregels passen op de pagina");
                    return;
                }
            }
        }

        /// <summary>
        /// Empty and DBNull values give an empty string. Dates use d-M-yyyy. Numbers with decimals
        /// go through the invariant culture and are shown Dutch style, so 12.5 with two decimals
        /// becomes "12,50". Anything else is converted with the nl culture.
        /// </summary>
        private static string Waarde(object waarde, int decimalen)
        {
            if (waarde == null || waarde == DBNull.Value)
                return "";
            if (waarde is DateTime datum)
                return datum.ToString("d-M-yyyy");
            if (decimalen > 0 && double.TryParse(Convert.ToString(waarde, CultureInfo.InvariantCulture), NumberStyles.Any, CultureInfo.InvariantCulture, out double getal))
                return getal.ToString("N" + decimalen, nl);
            return Convert.ToString(waarde, nl);
        }

        private void TekenToelichting(XGraphics gfx, double hoogte, List<string> meldingen)
        {
            if (FactuurToelichting == null)
                return;
            double y = FactuurToelichtingURY;
            double breedte = FactuurToelichtingURX - FactuurToelichtingLLX;
            foreach (string[] alinea in FactuurToelichting)
            {
                if (alinea == null || alinea.Length == 0)
                    continue;
                // The size comes from the third element when it is a positive integer, otherwise
                // 8. The underline flag accepts "1" or "true" in any letter case.
                int grootte = alinea.Length > 2 && int.TryParse(alinea[2], out int g) && g > 0 ? g : 8;
                bool onderstreept = alinea.Length > 1 && (alinea[1] == "1" || alinea[1].ToLower() == "true");
                XFont font = iTextSharpFont(new iTextSharpFontDefinitie { FontSize = grootte, FontUnderlined = onderstreept });
                // Trailing CR and LF are removed so a paragraph does not end in an empty line.
                List<string> regels = PDFHulp.Regels(gfx, alinea[0].TrimEnd('\r', '\n'), font, breedte);
                foreach (string regel in regels)
                {
                    // y moves down before each line. With size 8 the first baseline lies 9.6
                    // points below FactuurToelichtingURY.
                    y -= grootte * 1.2;
                    // Stops at the first line that would fall below the margin. Later paragraphs
                    // are not drawn either.
                    if (y < OnderMarge)
                    {
                        meldingen.Add("De toelichting past niet op de pagina");
                        return;
                    }
                    Tekst(gfx, regel, font, FactuurToelichtingLLX, y, hoogte);
                }
            }
        }

        private void TekenTotalen(XGraphics gfx, double hoogte, XFont standaard)
        {
            // A border is drawn only when both width and height are positive. The top edge in page
            // coordinates is the page height minus Y minus Height.
            if (FactuurTotalen.Width > 0 && FactuurTotalen.Height > 0)
                gfx.DrawRectangle(XPens.Black, FactuurTotalen.X, hoogte - FactuurTotalen.Y - FactuurTotalen.Height, FactuurTotalen.Width, FactuurTotalen.Height);
            // The labels start 5 points inside the box. Without a box they start at the X of the
            // first column, or at 80 when all slots are null.
            double links = FactuurTotalen.Width > 0 ? FactuurTotalen.X + 5 : (Array.Find(PDFKolomKoppen, k => k != null)?.X ?? 80);
            // For a box with Y 100 and height 60 and a size-10 font, the first baseline is 160 -
            // 10 - 4 = 146. Without a box it is HoogteKolomkop - 40 - 14.
            double y = (FactuurTotalen.Height > 0 ? FactuurTotalen.Y + FactuurTotalen.Height : HoogteKolomkop - 40) - standaard.Size - 4;
            int decimalen = 2;
            // The last non-null column with a positive TotaalDecimalen sets the decimals.
            // Otherwise 2 are used.
            foreach (PDFKolomKop kop in PDFKolomKoppen)
                if (kop != null && kop.TotaalDecimalen > 0)
                    decimalen = kop.TotaalDecimalen;
            double x = XWaardeBedragKolom;
            double breedte = BreedteBedragKolom;
            if (breedte <= 0)
            {
                x = FactuurTotalen.X;
                breedte = FactuurTotalen.Width - 5;
            }
            Tekst(gfx, TotaalEXBTW, standaard, links, y, hoogte);
            // The currency text is put directly in front of the Dutch-formatted amount. For
            // example, 1234.5 prints as the prefix followed by "1.234,50".
            Tekst(gfx, (CurrencyTotaalExBTW ?? "") + BedragTotaalExBTW.ToString("N" + decimalen, nl), standaard, x, y, hoogte, true, breedte);
            foreach (string extra in new[] { TotaalBTW, TotaalInclBTW })
            {
                if (string.IsNullOrEmpty(extra))
                    continue;
                y -= standaard.Size * 1.4;
                Tekst(gfx, extra, standaard, links, y, hoogte);
            }
        }
    }
}
