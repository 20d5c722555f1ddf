/*
 * Builds a fixed sample invoice with two lines and prints it through ZendatixFactuur2017 on the
 * template of the current vestiging. The invoice is shown on screen first and also saved as a PDF.
 * MaakFactuur collects the errors of the print, and ToonErrors shows them afterwards, so
 * ToonErrors belongs after a MaakFactuur that returned false.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using ZendatixUtil;

namespace ScriptaUtil
{
    /// <summary>
    /// Test of the 2017 invoice layout: a sample invoice made with ZendatixFactuur2017 on this location's template,
    /// written to c:\myfiles\Fastreport.pdf and shown.
    /// </summary>
    public class clFastReportFactuur2017
    {
        private readonly List<string> Foutmeldingen = new List<string>();

        public bool MaakFactuur()
        {
            // Cleared on each call, so ToonErrors shows only the errors of the latest run.
            Foutmeldingen.Clear();
            ZendatixFactuur2017 factuur = new ZendatixFactuur2017();
            factuur.pubNaamTemplate = "c:\\myfiles\\betersys\\" + BeterSysUtil.Program.VestigingString + "\\FactuurTemplate2017.jpg";
            factuur.pubFactuurAdres = new ZendatixFactuurAdres { pubNaam = "Voorbeeld Patient", pubStraat = "Voorbeeldstraat 1", pubPostcode = "1234 AB", pubPlaatsnaam = "Voorbeeldstad" };
            factuur.pubFactuurGegevens = new ZendatixFactuurGegevens
            {
                pubFactuurDatum = DateTime.Today,
                pubFactuurNummer = "TEST",
                pubKlantNummer = "0",
                pubFactuurDatumText = "Factuurdatum: ",
                pubFactuurNummerText = "Factuurnummer: ",
                pubKlantNummerText = "Patientnummer: ",
                pubExtraMededeling = "Testfactuur"
            };
            DataTable regels = new DataTable();
            regels.Columns.Add("ArtikelOmschrijving", typeof(string));
            regels.Columns.Add("ArtikelAantal", typeof(double));
            regels.Columns.Add("ArtikelPrijs", typeof(double));
            regels.Columns.Add("Bedrag", typeof(double));
            // The column types store the whole numbers as doubles. 1 × 25.0 plus 2 × 12.5 gives
            // the 50.0 that is set as the total below.
            regels.Rows.Add("Consult", 1, 25.0, 25.0);
            regels.Rows.Add("Behandeling", 2, 12.5, 25.0);
            factuur.pubdtFactuurRegels = regels;
            factuur.pubTotaalBedragExBTW = 50.0;
            // Positions 10, 95, 120 and 145 with widths 80, 20, 20 and 20 leave a gap of 5 after
            // each column; for example, 10 + 80 = 90, then the next column starts at 95.
            factuur.ZendatixFactuur2017KolomAdd("ArtikelOmschrijving", "Omschrijving", 10, 80, "L", "");
            factuur.ZendatixFactuur2017KolomAdd("ArtikelAantal", "Aantal", 95, 20, "R", "");
            factuur.ZendatixFactuur2017KolomAdd("ArtikelPrijs", "Prijs", 120, 20, "R", "Euro");
            factuur.ZendatixFactuur2017KolomAdd("Bedrag", "Bedrag", 145, 20, "R", "Euro");
            factuur.pubToonEerstOpScherm = true;
            factuur.pubBewaardAlsPDFFilename = "c:\\myfiles\\Fastreport.pdf";
            if (factuur.ZendatixFactuur2017Afdruk())
                return true;
            // Errors are copied only on failure; after a successful print the list stays empty.
            Foutmeldingen.AddRange(factuur.pubFoutmeldingen);
            return false;
        }

        public void ToonErrors()
        {
            // When the list is empty, only the heading line is shown.
            ScriptaMessageBoxNew.Show("Bij het maken van de factuur zijn de volgende fouten opgetreden:\r\n" + string.Join("\r\n", Foutmeldingen), "", MessageBoxButtons.OK, MessageBoxIcon.None, true);
        }
    }
}
