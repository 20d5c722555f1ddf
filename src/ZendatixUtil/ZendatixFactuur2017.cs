/*
 * Draws an invoice as a PDF and then hands the file on. ZendatixFactuur2017KolomAdd fills the
 * column list, and at least one column must be added before ZendatixFactuur2017Afdruk. Afdruk
 * checks the inputs, picks a file name, calls MaakPDF, and then shows or prints the file unless it
 * is only to be kept. MaakPDF moves down the page with a running y in millimetres, calling
 * NieuwePagina, Koppen and Tekst. It converts to PDF points with Punt only where it draws.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PDFFactuur;

namespace ZendatixUtil
{
    /// <summary>
    /// Invoice in the 2017 layout: an A4 PDF with the template image as background, the address, the invoice data,
    /// the invoice lines in the columns added with ZendatixFactuur2017KolomAdd, the total and an extra notice.
    /// Positions and widths are in millimetres. The PDF is then kept (pubBewaarAlsPDF), shown (pubToonEerstOpScherm)
    /// or printed on the default printer.
    /// </summary>
    public class ZendatixFactuur2017
    {
        /// <summary>
        /// One invoice column. X and Breedte are in millimetres, Rechts aligns the text to the
        /// right edge X + Breedte, and Euro formats values as money.
        /// </summary>
        private class Kolom
        {
            public string Naam;
            public string Titel;
            public double X;
            public double Breedte;
            public bool Rechts;
            public bool Euro;
        }

        /// <summary>
        /// Dutch culture gives a dot for thousands and a comma for decimals, so 1234.5 prints as
        /// 1.234,50.
        /// </summary>
        private static readonly CultureInfo nl = new CultureInfo("nl-NL");
        /// <summary>
        /// Vertical step between text lines, in millimetres.
        /// </summary>
        private const double RegelHoogte = 5;
        /// <summary>
        /// Once a row's baseline would fall below this many millimetres from the top, the next row
        /// starts on a new page.
        /// </summary>
        private const double OnderGrens = 270;

        private readonly List<Kolom> Kolommen = new List<Kolom>();

        public string pubNaamTemplate = "";
        public DataTable pubdtFactuurRegels;
        public double pubTotaalBedragExBTW;
        public ZendatixFactuurPositie pubPositieAdres = new ZendatixFactuurPositie { pubLinks = 20, pubBoven = 50 };
        public ZendatixFactuurGegevens pubFactuurGegevens = new ZendatixFactuurGegevens();
        public ZendatixFactuurAdres pubFactuurAdres = new ZendatixFactuurAdres();
        public bool pubToonEerstOpScherm = false;
        public bool pubBewaarAlsPDF = false;
        public string pubBewaardAlsPDFFilename = "";
        public List<string> pubFoutmeldingen = new List<string>();

        /// <summary>Adds a column: table column, title, left edge and width in mm, alignment "L"/"R", format ""/"Euro".</summary>
        public void ZendatixFactuur2017KolomAdd(string KolomNaam, string Titel, int X, int Breedte, string Uitlijning, string Formaat)
        {
            // Alignment and format are compared case-insensitively, and null counts as empty. Any
            // alignment other than R means left, and any format other than euro means plain text.
            Kolommen.Add(new Kolom
            {
                Naam = KolomNaam,
                Titel = Titel,
                X = X,
                Breedte = Breedte,
                Rechts = (Uitlijning ?? "").ToUpper() == "R",
                Euro = (Formaat ?? "").ToLower() == "euro"
            });
        }

        public bool ZendatixFactuur2017Afdruk()
        {
            // All checks run before returning, so the caller sees every problem at once in
            // pubFoutmeldingen.
            pubFoutmeldingen.Clear();
            if (pubdtFactuurRegels == null)
                pubFoutmeldingen.Add("Geen factuurregels opgegeven");
            if (Kolommen.Count == 0)
                pubFoutmeldingen.Add("Geen kolommen opgegeven");
            // Every column name must exist in the table, because MaakPDF indexes rows by these
            // names.
            foreach (Kolom kolom in Kolommen)
                if (pubdtFactuurRegels != null && !pubdtFactuurRegels.Columns.Contains(kolom.Naam))
                    pubFoutmeldingen.Add("Kolom " + kolom.Naam + " komt niet voor in de factuurregels");
            if (pubBewaarAlsPDF && string.IsNullOrEmpty(pubBewaardAlsPDFFilename))
                pubFoutmeldingen.Add("Geen bestandsnaam opgegeven om de factuur als PDF te bewaren");
            if (pubFoutmeldingen.Count > 0)
                return false;

            string bestand = pubBewaardAlsPDFFilename;
            if (string.IsNullOrEmpty(bestand))
            {
                // Each character that is invalid in a file name becomes an underscore. Example:
                // number A/12 gives Factuur_A_12.pdf in the temp folder, and an empty number gives
                // Factuur_.pdf.
                string nummer = string.Join("_", (pubFactuurGegevens?.pubFactuurNummer ?? "").Split(Path.GetInvalidFileNameChars()));
                bestand = Path.Combine(Path.GetTempPath(), "Factuur_" + nummer + ".pdf");
            }
            try
            {
                MaakPDF(bestand);
            }
            catch (Exception ex)
            {
                pubFoutmeldingen.Add("Maken van PDF " + bestand + " mislukt: " + ex.Message);
                return false;
            }

            string fout = "";
            // A PDF that is to be kept is neither shown nor printed.
            if (pubBewaarAlsPDF)
                return true;
            if (pubToonEerstOpScherm)
                fout = PDFHulp.Tonen(bestand);
            else
                fout = PDFHulp.Afdrukken(bestand, "", 1);
            // PDFHulp reports success as an empty string; any other text is taken as the error.
            if (fout != "")
            {
                pubFoutmeldingen.Add(fout);
                return false;
            }
            return true;
        }

        private void MaakPDF(string bestand)
        {
            PDFHulp.LettertypenInstellen();
            XFont font = new XFont("Arial", 10, XFontStyleEx.Regular);
            XFont vet = new XFont("Arial", 10, XFontStyleEx.Bold);
            using (PdfDocument document = new PdfDocument())
            {
                document.Info.Title = "Factuur " + pubFactuurGegevens?.pubFactuurNummer;
                // The first page is created before any text, and gfx is replaced whenever a new
                // page starts.
                XGraphics gfx = NieuwePagina(document);
                ZendatixFactuurAdres adres = pubFactuurAdres ?? new ZendatixFactuurAdres();
                ZendatixFactuurGegevens gegevens = pubFactuurGegevens ?? new ZendatixFactuurGegevens();
                double links = pubPositieAdres.pubLinks;
                double y = pubPositieAdres.pubBoven;
                // Postcode and place share one line. Trim removes the two spaces when both parts
                // are empty, so no stray spaces remain.
                foreach (string regel in new[] { adres.pubNaam, adres.pubStraat, (adres.pubPostcode + "  " + adres.pubPlaatsnaam).Trim() })
                {
                    Tekst(gfx, regel, font, links, y);
                    y += RegelHoogte;
                }

                // With the default top of 50 mm, the address lines sit at 50, 55 and 60. The date,
                // number and customer lines follow at 80, 85 and 90, and the column headings at
                // 105.
                y += 3 * RegelHoogte;
                Tekst(gfx, gegevens.pubFactuurDatumText + gegevens.pubFactuurDatum.ToString("d-M-yyyy"), font, links, y);
                Tekst(gfx, gegevens.pubFactuurNummerText + gegevens.pubFactuurNummer, font, links, y + RegelHoogte);
                Tekst(gfx, gegevens.pubKlantNummerText + gegevens.pubKlantNummer, font, links, y + 2 * RegelHoogte);

                // Koppen returns the baseline of the first row, which is the heading y plus 6 mm
                // (111 with the default layout).
                y += 5 * RegelHoogte;
                y = Koppen(gfx, vet, y);
                foreach (DataRow rij in pubdtFactuurRegels.Rows)
                {
                    // On a new page the headings repeat at the address top rather than below the
                    // address, so with the default layout the rows resume at 56 mm.
                    if (y > OnderGrens)
                    {
                        // The old page's graphics are disposed before the next page is added.
                        gfx.Dispose();
                        gfx = NieuwePagina(document);
                        y = Koppen(gfx, vet, pubPositieAdres.pubBoven);
                    }
                    foreach (Kolom kolom in Kolommen)
                        Tekst(gfx, Waarde(rij[kolom.Naam], kolom.Euro), font, kolom.X, y, kolom.Rechts, kolom.Breedte);
                    y += RegelHoogte;
                }

                // Safe to index, because Afdruk refuses an empty column list. The total and its
                // rule span from the first column's left edge to the last column's right edge.
                Kolom eerste = Kolommen[0];
                Kolom laatste = Kolommen[Kolommen.Count - 1];
                double rechts = laatste.X + laatste.Breedte;
                // y already points one row below the last row, so y - 3.5 puts the rule 1.5 mm
                // under the last row's baseline, the same gap as under the headings.
                gfx.DrawLine(XPens.Black, Punt(eerste.X), Punt(y - 3.5), Punt(rechts), Punt(y - 3.5));
                y += 1;
                Tekst(gfx, "Totaal", vet, eerste.X, y);
                // The total is always formatted as euros and right-aligned in the last column,
                // whatever that column's own settings are.
                Tekst(gfx, Waarde(pubTotaalBedragExBTW, true), vet, laatste.X, y, true, laatste.Breedte);
                y += 2 * RegelHoogte;
                if (!string.IsNullOrEmpty(gegevens.pubExtraMededeling))
                {
                    // The extra notice is wrapped by PDFHulp.Regels to the table width, converted
                    // to points, and each line is drawn 5 mm below the previous one.
                    foreach (string regel in PDFHulp.Regels(gfx, gegevens.pubExtraMededeling, font, Punt(rechts - eerste.X)))
                    {
                        Tekst(gfx, regel, font, eerste.X, y);
                        y += RegelHoogte;
                    }
                }
                // The last page's graphics are disposed before the document is saved.
                gfx.Dispose();

                PDFHulp.Bewaar(document, bestand);
            }
        }

        /// <summary>A new A4 page with the template image, if there is one, filling it.</summary>
        private XGraphics NieuwePagina(PdfDocument document)
        {
            PdfPage pagina = document.AddPage();
            pagina.Size = PdfSharp.PageSize.A4;
            XGraphics gfx = XGraphics.FromPdfPage(pagina);
            // The background is drawn only when the template file exists, so a missing template
            // quietly gives a blank page.
            if (!string.IsNullOrEmpty(pubNaamTemplate) && File.Exists(pubNaamTemplate))
                PDFHulp.Achtergrond(gfx, pagina, pubNaamTemplate);
            return gfx;
        }

        private double Koppen(XGraphics gfx, XFont vet, double y)
        {
            foreach (Kolom kolom in Kolommen)
                Tekst(gfx, kolom.Titel, vet, kolom.X, y, kolom.Rechts, kolom.Breedte);
            Kolom laatste = Kolommen[Kolommen.Count - 1];
            // The heading rule runs 1.5 mm below the heading baseline, across the full table
            // width.
            gfx.DrawLine(XPens.Black, Punt(Kolommen[0].X), Punt(y + 1.5), Punt(laatste.X + laatste.Breedte), Punt(y + 1.5));
            return y + RegelHoogte + 1;
        }

        private static double Punt(double mm)
        {
            // Millimetres to PDF points at 72 points per inch: 25.4 mm gives 72 points, and the
            // 210 mm A4 width about 595.3.
            return mm * 72 / 25.4;
        }

        /// <summary>Text with its baseline at y mm from the top, starting at x mm, or ending at x + breedte when rechts.</summary>
        private static void Tekst(XGraphics gfx, string tekst, XFont font, double x, double y, bool rechts = false, double breedte = 0)
        {
            PDFHulp.Tekst(gfx, tekst, font, Punt(x), Punt(y), rechts, Punt(breedte));
        }

        private static string Waarde(object waarde, bool euro)
        {
            // An empty cell prints as nothing, even in a euro column.
            if (waarde == null || waarde == DBNull.Value)
                return "";
            // Euro columns convert any numeric value to double and print it with two decimals, so
            // 1234.5 gives € 1.234,50.
            if (euro)
                return "€ " + Convert.ToDouble(waarde).ToString("N2", nl);
            // Dates print as day-month-year without leading zeros or a time part.
            if (waarde is DateTime datum)
                return datum.ToString("d-M-yyyy");
            return Convert.ToString(waarde, nl);
        }
    }
}
