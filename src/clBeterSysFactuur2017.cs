/*
 * Builds and prints one patient invoice on a fixed background image. The image is fetched by FTP
 * into a per-branch folder, and the static flag lets later calls skip the download. Address,
 * header data and invoice lines come from the branch's patient tables, or from fixed values when
 * the patient number is -1. Line amounts and the total are computed, everything is handed to the
 * invoice object, and it is printed. Each failure shows a message box and returns false; success
 * returns true.
 */
using System;
using System.Windows.Forms;
using ZendatixUtil;
using System.Data;
using BeterSysDataLayer;

namespace BeterSysUtil
{
    public static class clBeterSysFactuur2017
    {
       /// <summary>
       /// Set to true only after a successful FTP download. While it is false, every call tries the
       /// download again, including calls that fell back to an existing local copy.
       /// </summary>
       public static bool FactuurTemplateGedownload = false;
        /// <summary>
        /// FactuurNummmer is the sequence number used to select both the invoice lines and the
        /// invoice header. A PatientNummer of -1 switches to fixed values. VerstuurViaEmail forces
        /// PDF output to SchrijfPDFBestandsNaam.
        /// </summary>
        public static bool PrintFactuurNVZ(int FactuurNummmer, int PatientNummer, bool VerstuurViaEmail = false, string SchrijfPDFBestandsNaam = "")
        {
            // The local template path includes the branch string, so each branch keeps its own
            // copy.
            string PubNaamTemplate = "c:\\myfiles\\betersys\\" + Program.VestigingString + "\\FactuurTemplate2017.jpg";

            if (!FactuurTemplateGedownload)
            {
                // Any exception from the download or the file check is swallowed, and processing
                // continues with this path as it stands.
                try
                {
                    // A failed download only aborts when no local copy exists. Otherwise the copy
                    // already on disk is used.
                    if (!Formulieren.FTPDownload(PubNaamTemplate, "Factuurtemplate2017.jpg"))
                    {
                        if (!(new System.IO.FileInfo(PubNaamTemplate)).Exists)
                        {
                            ZendatixMessageBoxNew.Show("Download factuurtemplate niet gelukt, controleer of upload via Instellingen-->Opties-->Algemeen, tabblad factuur goed gegaan is", "", MessageBoxButtons.OK, MessageBoxIcon.None, true);
                            return false;
                        }
                    }
                    else
                    {
                        FactuurTemplateGedownload = true;
                    }
                }
                catch { }
            }

            ZendatixFactuur2017 MyFactuur2017 = new ZendatixFactuur2017();
            MyFactuur2017.pubNaamTemplate = PubNaamTemplate;
            ZendatixFactuurAdres MyFactuurAdres = new ZendatixFactuurAdres();
            ZendatixFactuurGegevens MyFactuurGegevens = new ZendatixFactuurGegevens();
            DataTable dtFactuurregels = new DataTable();
            // Branch 2 shifts the address block on the page. Other branches keep the invoice
            // object's own positions.
            if (Program.Vestiging == 2)
            {
                MyFactuur2017.pubPositieAdres.pubLinks = 10;
                MyFactuur2017.pubPositieAdres.pubBoven = 40;
            };


            // This branch builds the line table by hand with no Bedrag column, so the amount step
            // below computes it: 1 × 1.25 + 2 × 3.32 gives a total of 7.89.
            if (PatientNummer == -1)
            {
                MyFactuurAdres.pubNaam = "Joris Driepinter";
                MyFactuurAdres.pubStraat = "Melkweg 28";
                MyFactuurAdres.pubPostcode = "3333 MM";
                MyFactuurAdres.pubPlaatsnaam = "Mars";
                dtFactuurregels.Columns.Add(new DataColumn("ArtikelOmschrijving", typeof(string)));
                dtFactuurregels.Columns.Add(new DataColumn("ArtikelAantal", typeof(double)));
                dtFactuurregels.Columns.Add(new DataColumn("ArtikelPrijs", typeof(double)));
                dtFactuurregels.Rows.Add(new Object[] { "Lopsum", 1, 1.25 });
                dtFactuurregels.Rows.Add(new Object[] { "Ipsum", 2, 3.32 });
                MyFactuurGegevens.pubFactuurDatum = DateTime.Today;
                MyFactuurGegevens.pubFactuurNummer = "XX99999XX";
                MyFactuurGegevens.pubKlantNummer = "007";
                MyFactuurGegevens.pubExtraMededeling = "Dit is een extra gegeven, denk aan een disclaimer";
            }
            else
            {
                // An unknown patient number stops here before any other table is read.
                DataTable dtPatient = DataTabellen.dtAlgemeen("Select * from BS" + Program.VestigingString + "Patient where PatientNummer = " +PatientNummer);
                if (dtPatient.Rows.Count == 0)
                {
                    ZendatixMessageBoxNew.Show("PatientNummer " + PatientNummer + " niet gevonden in clBeterSysFactuur2017, waarschuw Zendatix Consultancy", "", MessageBoxButtons.OK, MessageBoxIcon.None, true);
                    return false;
                };
                string PatientName = dtPatient.Rows[0]["InvoiceName"].ToString();
                // An empty InvoiceName falls back to a salutation plus the social name. Only "v",
                // in either case, gives "Mevrouw "; any other or empty gender value gives "De heer
                // ".
                if (PatientName == "")
                {
                    string PatientGroet = "De heer ";
                    if (dtPatient.Rows[0]["PatientGeslacht"].ToString().ToLower() == "v")
                    {
                        PatientGroet = "Mevrouw ";
                    };
                    PatientName = PatientGroet + dtPatient.Rows[0]["PatientMaatschappelijkeNaam"].ToString();
                };
                MyFactuurAdres.pubNaam = PatientName;
                // Sorting descending on PAdrNummer makes row 0 the address with the highest
                // number.
                DataTable dtPatientAdres = DataTabellen.dtAlgemeen("Select * from BS" + Program.VestigingString + "PatientAdres where PatientNummer = " + PatientNummer + " order by PAdrNummer Desc");
                if (dtPatientAdres.Rows.Count == 0)
                {
                    ZendatixMessageBoxNew.Show("Geen patientadres in clBeterSysFactuur2017, waarschuw Zendatix Consultancy", "", MessageBoxButtons.OK, MessageBoxIcon.None, true);
                    return false;
                };
                // Parts are joined with single spaces, so an empty house-number addition leaves a
                // trailing space.
                MyFactuurAdres.pubStraat = dtPatientAdres.Rows[0]["PAdrStraat"].ToString() + " " + dtPatientAdres.Rows[0]["PAdrHuisNummer"].ToString() + " " + dtPatientAdres.Rows[0]["PAdrHuisNummerToevoeging"].ToString();
                MyFactuurAdres.pubPostcode = dtPatientAdres.Rows[0]["PAdrPostcode"].ToString();
                MyFactuurAdres.pubPlaatsnaam = dtPatientAdres.Rows[0]["PAdrPlaats"].ToString();
                // The lines are matched on the same sequence number that is used for the header
                // query below.
                dtFactuurregels = DataTabellen.dtAlgemeen("Select * from BS" + Program.VestigingString + "PatientFactuurRegels where PatientFactuurVolgnummer =  " + FactuurNummmer);
                if (dtFactuurregels == null || dtFactuurregels.Rows.Count == 0)
                {
                    ZendatixMessageBoxNew.Show("Foutmelding: geen factuurregels voor factuur, overleg met Zendatix Consultancy welke stappen tot dit problemm hebben geleid ", "", MessageBoxButtons.OK, MessageBoxIcon.None, true);
                    return false;
                };
                DataTable dtPatientFactuur = DataTabellen.dtAlgemeen("Select * from BS" + Program.VestigingString + "PatientFacturen where PatientFactuurVolgnummer = " + FactuurNummmer);
                MyFactuurGegevens.pubKlantNummer = PatientNummer.ToString();
                // The printed invoice number comes from PatientFactuurNummer in the header row,
                // not from the sequence number passed in.
                MyFactuurGegevens.pubFactuurNummer = dtPatientFactuur.Rows[0]["PatientFactuurNummer"].ToString();
                MyFactuurGegevens.pubFactuurDatum = Convert.ToDateTime(dtPatientFactuur.Rows[0]["PatientFactuurDatum"]);
            };
            // These labels are set after both branches, so fixed-value and patient invoices print
            // the same captions.
            MyFactuurGegevens.pubFactuurDatumText = "Factuurdatum: ";
            MyFactuurGegevens.pubFactuurNummerText = "Factuurnummer: ";
            MyFactuurGegevens.pubKlantNummerText = "Patientnummer: ";

            MyFactuur2017.pubFactuurGegevens = MyFactuurGegevens;
            MyFactuur2017.pubdtFactuurRegels = dtFactuurregels;
            double Totaal = 0;
            // If the query already returns a Bedrag column, its values are summed as stored.
            // Otherwise each row gets quantity × price, and the sum is taken at the same time.
            // Either way, a Bedrag column exists before it is bound as a printed column below.
            if (!dtFactuurregels.Columns.Contains("Bedrag"))
            {
                dtFactuurregels.Columns.Add(new DataColumn("Bedrag", typeof(double)));
                for (int Teller = 0; Teller < dtFactuurregels.Rows.Count; Teller++)
                {
                    double Bedrag = Convert.ToDouble(dtFactuurregels.Rows[Teller]["ArtikelAantal"]) * Convert.ToDouble(dtFactuurregels.Rows[Teller]["ArtikelPrijs"]);
                    Totaal = Totaal + Bedrag;
                    dtFactuurregels.Rows[Teller]["Bedrag"] = Bedrag;
                };
            }
            else
            {
                for (int Teller = 0; Teller < dtFactuurregels.Rows.Count; Teller++)
                {
                    Totaal = Totaal + Convert.ToDouble(dtFactuurregels.Rows[Teller]["Bedrag"]);
                };
            };
            MyFactuur2017.pubTotaalBedragExBTW = Totaal;
            // Each call binds a column of the line table by name to a header text. All four names
            // must exist in the table for these bindings to find their data. Only the price and
            // amount columns get "Euro" as the last argument.
            MyFactuur2017.ZendatixFactuur2017KolomAdd("ArtikelOmschrijving", "Omschrijving", 10, 80, "L", "");
            MyFactuur2017.ZendatixFactuur2017KolomAdd("ArtikelAantal", "Aantal", 95, 20, "R", "");
            MyFactuur2017.ZendatixFactuur2017KolomAdd("ArtikelPrijs", "Prijs", 120, 20, "R", "Euro");
            MyFactuur2017.ZendatixFactuur2017KolomAdd("Bedrag", "Bedrag", 145, 20, "R", "Euro");
            MyFactuur2017.pubFactuurAdres = MyFactuurAdres;
            // With fixed values, the invoice is shown on screen first and its PDF name is a fixed
            // path. For a real patient, the caller's file name is used.
            if (PatientNummer == -1)
            {
                MyFactuur2017.pubToonEerstOpScherm = true;
                MyFactuur2017.pubBewaardAlsPDFFilename = "c:\\myfiles\\Fastreport.pdf";
            }
            else
            {
                MyFactuur2017.pubBewaardAlsPDFFilename = SchrijfPDFBestandsNaam;
            };
            // E-mail mode turns PDF saving on and reassigns the file name from the parameter. This
            // also applies with fixed values, replacing the fixed path set just above.
            if (VerstuurViaEmail)
            {
                MyFactuur2017.pubBewaarAlsPDF = true;
                MyFactuur2017.pubBewaardAlsPDFFilename = SchrijfPDFBestandsNaam;
            };
            // On failure, every message collected in pubFoutmeldingen is joined with CRLF under
            // one heading and shown in a single box.
            if (!MyFactuur2017.ZendatixFactuur2017Afdruk())
            {
                string Foutmeldingen = "Bij het maken van de factuur zijn de volgende fouten opgetreden:";
                for (int Teller = 0; Teller < MyFactuur2017.pubFoutmeldingen.Count; Teller++)
                {
                    Foutmeldingen = Foutmeldingen + "\r\n" + MyFactuur2017.pubFoutmeldingen[Teller];
                };
                ZendatixMessageBoxNew.Show(Foutmeldingen, "", MessageBoxButtons.OK, MessageBoxIcon.None, true);
                return false;
            };
            return true;
        }
    }
}
