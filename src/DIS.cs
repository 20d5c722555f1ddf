/*
 * Builds the SQL that selects PatientDBC rows joined to their Patient rows, formats dates as
 * yyyyMMdd strings, and shows a print preview of the DisAanleverProblemen rows for one
 * aanlevernummer. For the preview, the rows are loaded into a shared static table, and then the
 * dialog is opened. The preview raises BeginPrint, which resets the shared row counter. It then
 * raises PrintPage once per page, and each call draws rows from that counter onward and asks for
 * another page when the current one fills. All table names are built from Program.VestigingString.
 */
using System;
using System.Data;
using System.Web.Services;
using System.Windows.Forms;
using ZendatixUtil;
using System.Linq;

using System.Globalization; // voor datum verwerken
using System.Collections;  // voor HashTable
using BeterSysDataLayer;
using Ionic.Zip; //voor output pakken in 1 bestand (hebben)

namespace BeterSysUtil
{
   public static class DIS
   {
// ================
      public static string MaakSqlPatientDBC(int vestiging, int jaar, int maand) {
         string patientTabel = "BS" + Program.VestigingString + "Patient";
         string patientDBCtabel = "BS" + Program.VestigingString + "PatientDBC";
         string behandelPoste = "BS" + Program.VestigingString + "Behandelingen";

         // The date filter keeps rows that end on or before the given month: for jaar 2023 and
         // maand 3, rows ending in January to March 2023 pass, and so does every row from an
         // earlier year after 2008.
         string sqlDisFactuur = @"select PatientDBC.*, Patient.PatientKoppelNummer,  Patient.PatientNaam, Patient.PatientCodeNaamGebruik, Patient.PatientMaatschappelijkeNaam, Patient.PatientGeboorteDatum, Patient.PatientSofi" +
            "" +
            " from " + patientDBCtabel + " as PatientDBC inner join " + patientTabel + " as Patient on PatientDBC.PatientNummer = Patient.PatientNummer " +
            " where year(EindDatum) <= " + jaar.ToString() + " and (month(EindDatum) <= " + maand.ToString() + " or year(EindDatum) < " + jaar.ToString() + " ) " +
            " and isnull(DisVolgnummer ) and DisNietVerzend = False and year(EindDatum) > 2008 and DBCNietFactureren = False and not isnull(FactuurDatum) " +
            " and Substring(SpecialismeNummer,1,1) = '0' " +   
            " and Testpatient = false " +
            ";";
         return (sqlDisFactuur);
      }
// =============
      private static string DatumString(DateTime AanleverDatum) {
         string jaar = AanleverDatum.Year.ToString();
         string maand = AanleverDatum.Month.ToString().PadLeft(2, '0');
         string dag = AanleverDatum.Day.ToString().PadLeft(2, '0');
         // Day and month are padded to two digits, so 5 March 2024 gives "20240305".
         return jaar + maand + dag;
      }
// ============
      public static void AfdrukAanleverProblemen(int vestiging, int aanlevernummer) {
         // The rows must be in the shared table before ShowDialog, because the print handlers read
         // only that field.
         dtDisAanleverProblemen = DataTabellen.dtAlgemeen("Select * from BS" + Program.VestigingString + "DisAanleverProblemen where DisAanleverNummer = " + aanlevernummer.ToString() + ";");
         System.Drawing.Printing.PrintDocument printDoc1 = new System.Drawing.Printing.PrintDocument();
         printDoc1.BeginPrint += new System.Drawing.Printing.PrintEventHandler(pdDisAanleverProblemen_BeginPrint);
         printDoc1.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(pdDisAanleverProblemen_PrintPage);

         PrintPreviewDialog ppd = new PrintPreviewDialog();
         ppd.Document = printDoc1;
         try
         {
            ppd.WindowState = FormWindowState.Maximized;
            ppd.ShowDialog();
         }
         catch (Exception ex)
         {
            // Any exception from the preview is shown to the user with its message instead of
            // being thrown further.
            ZendatixMessageBoxNew.Show("Het afdrukken is niet gelukt, probleem is: \r\n" + ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
         }
      }
      private static DataTable dtDisAanleverProblemen = new DataTable();
      private static System.Drawing.Font fontBasis = new System.Drawing.Font("Arial", 12, System.Drawing.FontStyle.Regular);
      private static void pdDisAanleverProblemen_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
      {

         int SpaceY1 = 60;
         int lineheight = 20;
         // With no rows, nothing is drawn and HasMorePages stays false, so the preview shows one
         // blank page.
         if (dtDisAanleverProblemen.Rows.Count == 0) { return; }
         // Every page repeats this header, taken from the first row.
         string header = "DisAanleverproblemen maand " + dtDisAanleverProblemen.Rows[0]["AanleverMaand"].ToString() + ", datum " + dtDisAanleverProblemen.Rows[0]["Datum"].ToString()
            + ", RunNummer " + dtDisAanleverProblemen.Rows[0]["DisAanleverNummer"].ToString();
         e.Graphics.DrawString(header, fontBasis, System.Drawing.Brushes.Black, 20, 30);

         // The loop resumes at RegelNummer, so each page continues where the previous page
         // stopped.
         for (int regelnr = RegelNummer; regelnr < dtDisAanleverProblemen.Rows.Count; regelnr++)
         {
            string patientnaam = dtDisAanleverProblemen.Rows[regelnr]["PatientNaam"].ToString();
            // Names are cut to 30 characters to keep them in the space before the description
            // column at x 320.
            if (patientnaam.Length > 30) { patientnaam = patientnaam.Substring(0, 30); }
            e.Graphics.DrawString(dtDisAanleverProblemen.Rows[regelnr]["PatientNummer"].ToString(), fontBasis, System.Drawing.Brushes.Black, 20, SpaceY1);
            e.Graphics.DrawString(patientnaam, fontBasis, System.Drawing.Brushes.Black, 80, SpaceY1);
            e.Graphics.DrawString(dtDisAanleverProblemen.Rows[regelnr]["ProbleemOmschrijving"].ToString(), fontBasis, System.Drawing.Brushes.Black, 320, SpaceY1);
            SpaceY1 = SpaceY1 + lineheight;
            RegelNummer++;
            // The counter is advanced before this check, so the next page starts at the following
            // row. Starting at 60 with 20 per line, a page holds rows until y passes the page
            // height minus 60.
            if ( SpaceY1 > e.PageBounds.Height - 60)
            {
               e.HasMorePages = true;
               return;
            }

         }
      }
      private static int RegelNummer = 0;
      private static void pdDisAanleverProblemen_BeginPrint(object sender, System.Drawing.Printing.PrintEventArgs e) {
         // Resetting here lets a second print run, such as printing from the preview, start again
         // at the first row.
         RegelNummer = 0;
      }
   }
}
