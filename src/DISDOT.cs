/*
 * Builds a DIS delivery. It selects the care sub-trajectories due for delivery, turns them into
 * fixed-width text files with CRLF line ends, writes a packing slip with record counts, logs the
 * delivery in the database and packs the files into a zip archive. MaakDISBestand drives the run:
 * it checks branch settings, calls MaakAanleverNummer to load dtAanleveren and set the delivery
 * number, then calls one record builder per file and passes each result to SchrijfDisBestand. The
 * builders share the record counters, the problem list and the FatalError flag, and each compares
 * its record length with the expected width for pubDISStandaard. FatalError is only acted on at
 * the end: problems are reported, treatment stamps from this run are reset to 0, and nothing is
 * logged or zipped.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Forms;
using ZendatixUtil;
using System.IO;
using System.Text;
using Ionic.Zip;

namespace BeterSysUtil
{
    /// <summary>
    /// One instance holds the state of one run. Counters, the problem list and dtAanleveren fill up
    /// as MaakDISBestand proceeds, so callers set pubAanleverNummer and pubDISStandaard before
    /// calling it.
    /// </summary>
    public class DISDOT
    {

        /// <summary>
        /// Default output root, built from the branch string when the object is created.
        /// MaakDISBestand replaces it with the decrypted per-computer path when one is stored.
        /// SchrijfDisBestand appends the delivery number and a backslash directly, so any
        /// replacement must end in a backslash.
        /// </summary>
        string DISBestandenPad = @"c:\MyFiles\BeterSys\DIS\" + ZendatixUtil.Program.VestigingString + @"\";
        /// <summary>
        /// Empty until the first SchrijfDisBestand call, which sets it to the root plus the
        /// delivery number. Every later file, the zip and the completion message use this folder. A
        /// caller that sets it beforehand skips the folder creation.
        /// </summary>
        public string pubBestandenPad = "";
        public string pubSQLDISRegels = "";
        /// <summary>
        /// Zero means a new delivery: MaakAanleverNummer then selects rows without a delivery
        /// number and builds a new one. A positive value set by the caller re-selects the
        /// sub-trajectories already carrying that number.
        /// </summary>
        public int pubAanleverNummer;
        /// <summary>
        /// Selects the record layouts. Most branches compare against 2016 or 2017 as ranges, but
        /// strZorgTraject and strPatient test for exactly 2016 and strSubtraject for exactly 2017.
        /// A value such as 2018 therefore gets the newer widths with a blank ICD10 field.
        /// </summary>
        public int pubDISStandaard = 2016;
        /// <summary>
        /// Set by any validation or write failure during the run. It does not stop the remaining
        /// steps, so every problem is collected before MaakDISBestand decides to abort.
        /// </summary>
        bool FatalError;
        /// <summary>
        /// Problem messages in the order found. ReportProblems shows up to 20 of them and can
        /// export all of them.
        /// </summary>
        List<string> DISDOTProblemen = new List<string>();
        /// <summary>
        /// Rows of the ZorgSubTrajecten and Zorgtrajecten join selected by MaakAanleverNummer. Each
        /// row is one sub-trajectory and drives the declaration dataset, sub-trajectory,
        /// care-profile and fee files.
        /// </summary>
        DataTable dtAanleveren = new DataTable();

        /// <summary>
        /// Record counters, incremented by the builders and written into the packing slip and the
        /// log row. aantalNevendiagnose, aantalOverigeVerrichting and aantalGeneesmiddel are not
        /// incremented anywhere in this class, so they stay 0, matching the empty files written for
        /// them.
        /// </summary>
        private int aantalPatienten;
        private int aantalDeclaratieDataSet;
        private int aantalZorgSubTrajecten;
        private int aantalGeleverdZorgprofiel;
        private int aantalHonorarium;
        private int aantalNevendiagnose;
        private int aantalOverigeVerrichting;
        private int aantalZorgtraject;
        private int aantalGeneesmiddel;

        /// <summary>
        /// Runs one full delivery and returns true once the archive is built. It returns false when
        /// a setting is missing, no rows qualify or a fatal problem was found. MaakAanleverNummer
        /// must run first, because SchrijfDisBestand names the folder after pubAanleverNummer. The
        /// care-profile builder stamps treatments in the database before the final FatalError
        /// check.
        /// </summary>
        public async Task<bool> MaakDISBestand(bool NietFacturerenMeenemen = false)
        {
            // Cleared so that a flag from a previous call on this instance does not abort this
            // run.
            FatalError = false;

            // Setting checks stop the run before anything is queried or written; only the first
            // missing setting is reported.
            if (Program.dtVestiging.Rows[0]["DISGebruikersNaam"].ToString() == "")
            {
                ZendatixMessageBoxNew.Show("DIS gebruikersnaam is niet gevuld, ga naar instellingen/opties/algemeen, tabblad diversen om dit in te vullen, DIS aanlevering afgebroken");
                return false;
            }

            if (Program.dtVestiging.Rows[0]["VestigingZorgverlenersCode"].ToString() == "")
            {
                ZendatixUtil.ZendatixMessageBoxNew.Show("AGB Instelling is niet gevuld, ga naar instellingen/opties/algemeen om dit in te vullen, DIS aanlevering afgebroken");
                return false;
            }

            // Kijk of een specifiek pad voor DIS aanlevering beschikbaar is
            string tHaalWaarde = Formulieren.ComputerInstellingLaadString(ZendatixUtil.Program.Vestiging, 1, "ComputerDISpath", Program.Gebruiker);
            // A stored per-computer path is kept encrypted and replaces the default root.
            if (tHaalWaarde != "") DISBestandenPad = Encryptie.Decrypt(tHaalWaarde, true);
            
            if (Program.dtVestiging.Rows[0]["KvKNummer"].ToString() == "")
            {
                ZendatixUtil.ZendatixMessageBoxNew.Show("KvK nummer is niet gevuld, ga naar instellingen/opties/algemeen, tabblad diversen om dit in te vullen, DIS aanlevering afgebroken");
                return false;                
            }
            
            // The KvK branch number is only required, and only written to the packing slip, for
            // standards after 2016.
            if (pubDISStandaard > 2016 && Program.dtVestiging.Rows[0]["KvKVestiging"].ToString() == "")
            {
                ZendatixUtil.ZendatixMessageBoxNew.Show("KvK vestigingnummer is niet gevuld, ga naar instellingen/opties/algemeen, tabblad diversen om dit in te vullen, DIS aanlevering afgebroken");
                return false;
            }

            // Loads dtAanleveren and sets pubAanleverNummer; when it returns false it has already
            // shown its own message.
            if (!MaakAanleverNummer(NietFacturerenMeenemen)) return false;

            // Patient
            DataTable dtPatienten = dtAanleveren.DefaultView.ToTable(true, "PatientNummer");
            string stringPatient = "";
            for (int i = 0; i < dtPatienten.Rows.Count; i++)
                stringPatient += await strPatient(Convert.ToInt32(dtPatienten.Rows[i]["PatientNummer"]));
            SchrijfDisBestand("PATIENT.txt", stringPatient);
            
            // Zorgtraject
            DataTable dtTrajecten = dtAanleveren.DefaultView.ToTable(true, "ZorgTrajectNummer","PatientNummer");
            string stringZorgTraject ="";
            for (int i = 0; i < dtTrajecten.Rows.Count; i++)
                stringZorgTraject += strZorgTraject(Convert.ToInt32(dtTrajecten.Rows[i]["ZorgTrajectNummer"]), Convert.ToInt32(dtTrajecten.Rows[i]["PatientNummer"]));
            SchrijfDisBestand("ZORGTRAJECT.txt", stringZorgTraject);
            
            // DeclaratieDataset
            string stringDeclaratieDataset ="";
            for (int i = 0; i < dtAanleveren.Rows.Count; i++)
                stringDeclaratieDataset += strDeclaratieDataset(dtAanleveren.Rows[i]);
            SchrijfDisBestand("DECLARATIEDATASET.txt", stringDeclaratieDataset);


            // SubTraject 
            string stringZorgSubTraject = "";
            for (int i = 0; i < dtAanleveren.Rows.Count; i++)
                stringZorgSubTraject += strSubtraject(dtAanleveren.Rows[i]);
            SchrijfDisBestand("SUBTRAJECT.txt", stringZorgSubTraject);
            
            // GeleverdZorgprofiel
            string stringGeleverdZorgprofiel ="";
            for (int i = 0; i < dtAanleveren.Rows.Count; i++)
                stringGeleverdZorgprofiel += await strGeleverdZorgprofiel(dtAanleveren.Rows[i]);
            SchrijfDisBestand("GELEVERD_ZORGPROFIEL.txt", stringGeleverdZorgprofiel);
            
            // Honorarium
            string stringHonorarium = "";
            // From 2017 the fee records are not produced, so HONORARIUM.txt is written empty and
            // aantalHonorarium stays 0.
            if (pubDISStandaard < 2017)
            {
                for (int i = 0; i < dtAanleveren.Rows.Count; i++)
                    stringHonorarium += strHonorarium(dtAanleveren.Rows[i]);
            }                
            SchrijfDisBestand("HONORARIUM.txt", stringHonorarium);
            
            // Nevendiagnose
            SchrijfDisBestand("NEVENDIAGNOSE.txt", "");
            
            // OverigeVerrichting
            SchrijfDisBestand("OVERIGE_VERRICHTING.txt", "");
            // GENEESMIDDEL.txt exists only in the newer layout, and only there is it zipped and
            // counted on the slip.
            if (pubDISStandaard > 2016)
            {
                SchrijfDisBestand("GENEESMIDDEL.txt", "");
            }
            
            // Pakbon
            string vzcode = Program.dtVestiging.Rows[0]["VestigingZorgverlenerscode"].ToString().PadLeft(8,'0');
            string sDatum = MaakDatumEEJJMMDD(DateTime.Today);
            // Last two characters of the delivery number, the day's sequence suffix added by
            // MaakAanleverNummer; a number ending in 03 gives 03. The number must have at least
            // ten digits or Substring throws.
            string s2000Sec = pubAanleverNummer.ToString().Substring(8,2);
            string sProdTest = "PROD";
            // Only staff accounts are asked to choose TEST. The answer is used as typed, and the
            // slip length check below assumes four characters.
            if (ZendatixUtil.Program.ZendatixMedewerker) sProdTest = ZendatixUtil.InputBox.Show("Aanleversoort PROD of TEST", "Aanleversoort", "PROD").Text;
            // Zip name for the 2016 layout; the newer layout replaces it with the 080 variant
            // below.
            string ZipFileNaam = "DIS_SZG_DBC_" + sProdTest + "_070_" + vzcode + "_00_" + sDatum + "_" + s2000Sec;
            // The packing slip is one fixed-width line. Its fields are appended in the order below
            // and the total is checked against 195 for 2016 or 214 for the newer layout.
            string stringPakbon = vzcode;
            stringPakbon += "00";
            if (pubDISStandaard < 2017)
            { 
                stringPakbon += "07.0";
            }
            else
            {
                stringPakbon += "08.0";
                ZipFileNaam = "DIS_SZG_DBC_" + sProdTest + "_080_" + vzcode + "_00_" + sDatum + "_" + s2000Sec;
            }
            stringPakbon += sDatum;
            stringPakbon += s2000Sec;
            stringPakbon += ZipFileNaam + ".zip";
            // Fixed labels, each left-aligned in 15 characters.
            stringPakbon += "ZENDATIX".PadRight(15,' ');
            stringPakbon += "BETERSYS".PadRight(15,' ');
            stringPakbon += "00950".PadRight(15);
            // Counts are right-aligned in seven characters in file order; the medicine count is
            // only included in the newer layout.
            stringPakbon += aantalPatienten.ToString().PadLeft(7,' ');
            stringPakbon += aantalZorgtraject.ToString().PadLeft(7, ' ');
            stringPakbon += aantalDeclaratieDataSet.ToString().PadLeft(7, ' ');
            stringPakbon += aantalZorgSubTrajecten.ToString().PadLeft(7, ' ');
            stringPakbon += aantalHonorarium.ToString().PadLeft(7, ' ');
            stringPakbon += aantalGeleverdZorgprofiel.ToString().PadLeft(7, ' ');
            stringPakbon += aantalNevendiagnose.ToString().PadLeft(7, ' ');
            stringPakbon += aantalOverigeVerrichting.ToString().PadLeft(7, ' ');
            if (pubDISStandaard > 2016)
            {
                stringPakbon += aantalGeneesmiddel.ToString().PadLeft(7, ' ');
            }
            // DIS user name left-aligned in 14 characters, followed by the KvK number zero-padded
            // to 8.
            stringPakbon += Program.dtVestiging.Rows[0]["DISGebruikersNaam"].ToString().PadRight(14, ' ');
            stringPakbon += Program.dtVestiging.Rows[0]["KvKNummer"].ToString().PadLeft(8, '0'); 
            if (pubDISStandaard > 2016)
            {
                stringPakbon += Program.dtVestiging.Rows[0]["KvKVestiging"].ToString().PadLeft(12, '0');
            }
            
            // Width for 2016: AGB 8 + 2 + version 4 + date 8 + suffix 2 = 24; then a 48-character
            // zip name, 3×15 labels, 8×7 counts, 14 user and 8 KvK give 195. The newer layout adds
            // a 7-character count and a 12-character KvK branch number for 214. A vzcode longer
            // than 8 or an answer that is not four letters breaks the total.
            int VerwachteLengte = 195;
            if (pubDISStandaard > 2016) VerwachteLengte = 214;
            if (stringPakbon.Length != VerwachteLengte)
            {
                DISDOTProblemen.Add("Lengte pakbon onjuist");
                FatalError = true;
            }
            // The CRLF is added after the check, so it is not counted in the length.
            stringPakbon += "\r\n";
            SchrijfDisBestand("PAKBON.txt", stringPakbon);

            // The text files are already on disk at this point; aborting skips the log row and the
            // zip.
            if (FatalError)
            {
                ReportProblems();
                ZendatixMessageBoxNew.Show("de problemen hebben de aanlevering afgebroken, herstel deze en probeer het opnieuw");
                // Clears the treatment stamps that strGeleverdZorgprofiel wrote under this number,
                // so the same treatments pass its already-delivered check on the next attempt.
                // Sub-trajectory rows are not changed here.
                await Formulieren.RunSQLAsync("Update BS" + ZendatixUtil.Program.VestigingString + "Behandelingen set BehandelingDISAanleverNummer = 0 where BehandelingDISAanleverNummer = " + pubAanleverNummer.ToString(), true);
                return false;
            }

            // Reads a branch system-table integer and stores it in pubAanleverNummer before
            // logging. The folder and file names still use the number from MaakAanleverNummer,
            // because pubBestandenPad and ZipFileNaam were set earlier.
            int iAanleverNummer = await DataTabellen.HaalSysteemTabelInt(ZendatixUtil.Program.Vestiging, 367);
            string savAanleverNummer = iAanleverNummer.ToString();
            pubAanleverNummer = Convert.ToInt32(savAanleverNummer);

            // Logs the delivery with today's year and month, a timestamp, the counts and the zip
            // name. The name is escaped for a MySQL string literal by doubling backslashes and
            // single quotes. The timestamp feeds the next run's sequence suffix, since
            // MaakAanleverNummer counts today's DisAanlevering rows.
            await Formulieren.RunSQLAsync("Insert into BS" + ZendatixUtil.Program.VestigingString + 
                    "DisAanlevering (DISAanlevernummer, Jaar, Maand, DatumAanlevering, AantalPatient, AantalZorgTraject, " +
                        "AantalSubTraject, AantalHonorarium, AantalZorgprofiel, AantalOverigeverrichting, VersieSoftware, VersieGA, " +
                        "AantalDeclaratieDataset, AantalNevendiagnose) values (" + savAanleverNummer + ", " + DateTime.Today.Year.ToString() + ", " +
                        DateTime.Today.Month.ToString() + ", " + ZendatixMySql.MaakMySqlDatumTijd(DateTime.Now) + ", " + aantalPatienten.ToString() + ", " + aantalZorgtraject.ToString() + ", " +
                        aantalZorgSubTrajecten.ToString() + ", " + aantalHonorarium.ToString() + ", " + aantalGeleverdZorgprofiel.ToString() + ", " +
                        aantalOverigeVerrichting.ToString() + ", 'BeterSys950', '" + ZipFileNaam.Replace("\\", "\\\\").Replace("'", "''") + "'," + aantalDeclaratieDataSet.ToString() + ", " + aantalNevendiagnose.ToString() + ") ;",true);

            try
            {
                // An existing archive of the same name is removed so that the ZipFile constructor
                // below starts a new archive instead of opening the old one and adding to it.
                FileInfo fInfo = new FileInfo(pubBestandenPad + ZipFileNaam + ".zip");
                if (fInfo.Exists) File.Delete(pubBestandenPad + ZipFileNaam + ".zip");
            }
            catch
            {
                ZendatixUtil.ZendatixMessageBoxNew.Show("Niet gelukt om bestaand ZIP bestand te verwijderen, regel dit handmatig");
                return true;
            }
            // The first Save writes the still-empty archive. AddFile with an empty directory name
            // puts each text file at the archive root, and the second Save writes the entries.
            ZipFile zipBestand = new ZipFile(pubBestandenPad + ZipFileNaam + ".zip");
            zipBestand.Save();
            zipBestand.AddFile(pubBestandenPad + "PATIENT.txt", "");
            zipBestand.AddFile(pubBestandenPad + "DECLARATIEDATASET.txt", "");
            zipBestand.AddFile(pubBestandenPad + "ZORGTRAJECT.txt", "");
            zipBestand.AddFile(pubBestandenPad + "SUBTRAJECT.txt", "");
            zipBestand.AddFile(pubBestandenPad + "GELEVERD_ZORGPROFIEL.txt", "");
            zipBestand.AddFile(pubBestandenPad + "NEVENDIAGNOSE.txt", "");
            zipBestand.AddFile(pubBestandenPad + "HONORARIUM.txt", "");
            zipBestand.AddFile(pubBestandenPad + "OVERIGE_VERRICHTING.txt", "");
            if (pubDISStandaard > 2016)
            {
                zipBestand.AddFile(pubBestandenPad + "GENEESMIDDEL.txt", "");
            }
            zipBestand.AddFile(pubBestandenPad + "PAKBON.txt", "");
            zipBestand.Save();
            zipBestand.Dispose();

            ZendatixUtil.ZendatixMessageBoxNew.Show("Het bestand " + ZipFileNaam + " is gemaakt in directory " + pubBestandenPad + ", lever dat met de Privacy Verzend Module aan DIS aan");
            return true;
            
        }

        /// <summary>
        /// Shows the problem count with at most the first 20 messages, then offers a CSV export of
        /// every message to a file named after the delivery number. Does nothing when the list is
        /// empty.
        /// </summary>
        public void ReportProblems()
        {
            // meldt eventuele problemen
            if (DISDOTProblemen.Count > 0)
            {
                string txt = "Er zijn " + DISDOTProblemen.Count.ToString() + " problemen bij de DIS aanlevering";
                for (int i = 0; i < Math.Min(20, DISDOTProblemen.Count); i++)
                {
                    txt += "\r\n" + DISDOTProblemen[i];
                    // Runs on the 20th message, so the note appears whenever there are 20 or more
                    // problems.
                    if (i == 19) txt += "\r\nEerste 20 problemen worden getoond";
                }
                ZendatixMessageBoxNew.Show(txt);
                if (ZendatixMessageBoxNew.Show("Meldingen exporteren naar Excel? ", "Exporteren", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    DataTable dtProblemen = new DataTable();
                    dtProblemen.Columns.Add(new DataColumn("AanleverProbleem", typeof(string)));
                    for (int i = 0; i < DISDOTProblemen.Count; i++)
                    {
                        dtProblemen.Rows.Add(DISDOTProblemen[i]);
                    }
                    Excel.ExportdtNaarCSV(@"c:\myfiles\betersys\" + ZendatixUtil.Program.VestigingString + @"\disProblemen" + pubAanleverNummer.ToString() + ".csv", dtProblemen);
                }
            }

        }

        /// <summary>
        /// Writes one DIS text file, overwriting any existing one. The first call also sets
        /// pubBestandenPad to the root plus pubAanleverNummer and creates the folder. A failure
        /// shows a message and sets FatalError instead of throwing.
        /// </summary>
        void SchrijfDisBestand(string BestandNaam, string Inhoud)
        {
            if (pubBestandenPad == "")
            {
                pubBestandenPad = DISBestandenPad + pubAanleverNummer.ToString() + @"\";
                DirectoryInfo dInfo = new DirectoryInfo(pubBestandenPad);
                if (!dInfo.Exists)
                {
                    try
                    {
                        // Creates each folder level in turn. The search starts after index 4,
                        // which skips the drive part: for c:\MyFiles\BeterSys\... the first level
                        // created is c:\MyFiles, then c:\MyFiles\BeterSys, and so on up to the
                        // delivery-number folder. The loop ends when no further backslash is
                        // found.
                        int i = 4;
                        while (i < pubBestandenPad.Length)
                        {
                            int l = pubBestandenPad.IndexOf(@"\", i + 1);
                            if (l > 0)
                            {
                                Directory.CreateDirectory(pubBestandenPad.Substring(0, l));
                                i = l;
                            }
                            else
                            {
                                i = pubBestandenPad.Length;
                            }
                        }
                    }
                    catch
                    {
                        ZendatixMessageBoxNew.Show("Directory " + pubBestandenPad + " is noodzakelijk voor het aanleveren van DIS gegevens. Het is niet gelukt deze directory aan te maken, neem contact op met uw systeembeheerder. \r\n Procedure afgebroken");
                        FatalError = true;
                        // Returns without writing. pubBestandenPad stays set, so later calls skip
                        // folder creation, fail in the write below and each add their own message.
                        return;
                    }
                }
            }
            try
            {
                // pubBestandenPad already ends in a backslash; the zip step reads the files under the
                // same names. The text is written with code page 1250.
                StreamWriter stw = new StreamWriter(pubBestandenPad + BestandNaam, false, Encoding.GetEncoding(1250));
                stw.Write(Inhoud);
                stw.Close();
            }
            catch (Exception e)
            {
                // Shows the full exception text; the run continues and aborts at the final
                // FatalError check.
                ZendatixMessageBoxNew.Show("Invalid Operation : \n" + e.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                FatalError = true;
            }
        }

        /// <summary>
        /// Builds one 30-character fee record per sub-trajectory: a 15-digit sub-trajectory number,
        /// a 4-digit specialism code, the fixed code 04 and the fee right-aligned in 9 characters.
        /// PadLeft never truncates, so a longer value makes the record too long and sets
        /// FatalError.
        /// </summary>
        string strHonorarium(DataRow drZorgSubTraject)
        {
            aantalHonorarium++;
            string str = drZorgSubTraject["ZorgSubTrajectNummer"].ToString().PadLeft(15, '0') +
                    drZorgSubTraject["SpecialismeCode"].ToString().PadLeft(4, '0') +
                    "04" +
                    drZorgSubTraject["ZorgSubTrajectHonorarium"].ToString().PadLeft(9, ' ');
            if (str.Length != 30)
            {
                DISDOTProblemen.Add("Lengte sHonorarium onjuist");
                FatalError = true;
            }
            return str + "\r\n";
        }

        /// <summary>
        /// Builds the care-profile records for one sub-trajectory from every treatment in its
        /// trajectory dated between the sub-trajectory's start and end dates, both inclusive. Each
        /// treatment with a positive activity code yields one record and is stamped with
        /// pubAanleverNummer in the database straight away. MaakDISBestand resets these stamps if
        /// the run later aborts.
        /// </summary>
        async Task<string> strGeleverdZorgprofiel(DataRow drZorgSubTraject)
        {
            int ZorgSubTrajectNummer = Convert.ToInt32(drZorgSubTraject["ZorgSubTrajectNummer"]);
            int ZorgTrajectNummer = Convert.ToInt32(drZorgSubTraject["ZorgTrajectNummer"]);
            string sql = "Select * from BS" + ZendatixUtil.Program.VestigingString + "Behandelingen where ZorgTraject = " + ZorgTrajectNummer.ToString() +
                " and BehandelingDatum >= " + ZendatixMySql.MaakMySqlDatum(Convert.ToDateTime(drZorgSubTraject["ZorgSubTrajectStartDatum"])) +
                " and BehandelingDatum <= " + ZendatixMySql.MaakMySqlDatum(Convert.ToDateTime(drZorgSubTraject["ZorgSubTrajectEindDatum"]));
            DataTable dtZorgActiviteiten = DataTabellen.dtAlgemeen(sql);
            // A sub-trajectory without treatments in its date range is fatal and yields no
            // records.
            if (dtZorgActiviteiten.Rows.Count == 0)
            {
                DISDOTProblemen.Add("Zorgsubtrajectnummer " + ZorgSubTrajectNummer.ToString() + " heeft geen zorgactiviteiten");
                FatalError = true;
            }
            string stringZorgProfiel = "";
            for (int i = 0; i < dtZorgActiviteiten.Rows.Count; i++)
            {

                string BehandelingNummer = dtZorgActiviteiten.Rows[i]["BehandelingNummer"].ToString();
                // Any non-zero stamp is reported, including one written earlier in this run. Two
                // sub-trajectories of one trajectory with overlapping date ranges therefore raise
                // this problem for the treatments they share.
                if (Convert.ToInt32(dtZorgActiviteiten.Rows[i]["BehandelingDISAanleverNummer"]) != 0)
                {
                    DISDOTProblemen.Add("Zorgactiviteit " + BehandelingNummer + " is reeds aangeleverd met DISAanlevering: " + dtZorgActiviteiten.Rows[i]["BehandelingDISAanleverNummer"].ToString());
                    FatalError = true;
                }
                string ZorgActiviteitsCode = dtZorgActiviteiten.Rows[i]["ZorgActiviteitCode"].ToString();
                int iZAC = 0;
                try
                {
                    // 2018/03/19 t.g.v. de PZA/ZZP kan deze in de toekomst 000000 zijn, sla dan over en ga door naar volgende regel
                    iZAC = Convert.ToInt32(ZorgActiviteitsCode);
                }
                catch  { }
                // A code that fails to parse also leaves iZAC at 0, so non-numeric codes are
                // skipped like zero codes, without a problem message.
                if (iZAC > 0)
                {
                    string str = "";
                    aantalGeleverdZorgprofiel++;
                    str += drZorgSubTraject["ZorgSubTrajectDeclaratieDataSet"].ToString().PadLeft(40, '0');         // DeclaratieDataSet
                    str += BehandelingNummer.PadLeft(15, '0');     // DeclaratieDataSet regelnummer
                    str += ZorgSubTrajectNummer.ToString().PadLeft(15, '0');    // SubTraject Nummer
                    str += "0101";                              // Nog niet bekend
                    str += " ".PadLeft(8, ' ');
                    // After left-padding to four characters the code must start with 0. A
                    // three-digit code such as 324 becomes 0324 and passes; a four-digit code
                    // starting with another digit is fatal but is still written.
                    string tspcode = dtZorgActiviteiten.Rows[i]["SpecialismeCode"].ToString().PadLeft(4, '0');
                    if (tspcode.Substring(0, 1) != "0")
                    {
                        DISDOTProblemen.Add("SpecialismeCode bij zorgactiviteit " + BehandelingNummer + " is " + tspcode + ", dit is geen verzekerde zorg specialisme");
                        FatalError = true;
                    }
                    str += tspcode;
                    str += " ".PadLeft(8, ' ');
                    str += ZorgActiviteitsCode.PadRight(10, ' ');                               // zorgactiviteitcode
                    str += MaakDatumEEJJMMDD(Convert.ToDateTime(dtZorgActiviteiten.Rows[i]["BehandelingDatum"]));        // Verrichtingsdatum, spatie instellingsloos -> OK
                    str += " ".PadLeft(10, ' ');                              // uitvoerder
                    str += "1".PadLeft(6, ' ');                                 // AantalUitgevoerdeVerrichting
                    str += " ".PadLeft(9, ' ');                                 //Kosten
                    str += " ".PadLeft(9, ' ');                                 // Honorarium
                    str += drZorgSubTraject["ZorgSubTrajectUzovi"].ToString().PadLeft(4, '0');     // UZOVI referentie
                    if (pubDISStandaard < 2017)
                    {
                        str += " ".PadLeft(9, ' ');
                    }
                    str += " ".PadLeft(15, ' ');
                    str += " ".PadLeft(8, ' ');
                    if (pubDISStandaard < 2017)
                    {
                        str += " ".PadLeft(32, ' ');
                    }
                    // Widths: 40+15+15+4+8+4+8+10+8+10+6+9+9+4 = 150 common characters. The 2016
                    // layout adds 9, 15, 8 and 32 for 214; the newer one adds only 15 and 8 for
                    // 173.
                    int VerwachteLengte = 214;
                    if (pubDISStandaard >= 2017) VerwachteLengte = 173;
                    if (str.Length != VerwachteLengte)
                    {
                        DISDOTProblemen.Add("Lengte Zorgprofiel is onjuist, moet " + VerwachteLengte.ToString() + " zijn, is " + str.Length.ToString());
                        FatalError = true;
                    }
                    stringZorgProfiel = stringZorgProfiel + str + "\r\n";
                    // Written per record even when FatalError is already set; the abort path in
                    // MaakDISBestand clears it again.
                    await Formulieren.RunSQLAsync("Update BS" + ZendatixUtil.Program.VestigingString + "Behandelingen set BehandelingDISAanleverNummer = " + pubAanleverNummer.ToString() + " where BehandelingNummer = " + dtZorgActiviteiten.Rows[i]["BehandelingNummer"].ToString(), true);
                }
            }
            return stringZorgProfiel;
        }

        /// <summary>
        /// Builds the 190-character sub-trajectory record from one dtAanleveren row, mixing
        /// zero-padded numbers, right-padded codes and fixed J/N flags.
        /// </summary>
        string strSubtraject(DataRow drSubTraject)
        {
            aantalZorgSubTrajecten++;
            string str = drSubTraject["ZorgSubTrajectDeclaratieDataSet"].ToString().PadLeft(40, '0');         // DeclaratieDataSet
            str += drSubTraject["ZorgTrajectNummer"].ToString().PadLeft(15, '0');
            str += drSubTraject["ZorgSubTrajectNummer"].ToString().PadLeft(15, '0');
            str += "J";  // Doorselecteren
            str += MaakDatumEEJJMMDD(Convert.ToDateTime(drSubTraject["ZorgSubTrajectStartDatum"]));
            str += MaakDatumEEJJMMDD(Convert.ToDateTime(drSubTraject["ZorgSubTrajectEindDatum"]));
            str += drSubTraject["SpecialismeCode"].ToString().Trim().PadLeft(4, '0');
            str += drSubTraject["ZorgSubtrajectZorgtype"].ToString().PadRight(10, ' ');              // Zorgtype
            string ZorgvraagCode = drSubTraject["ZorgSubTrajectZorgvraagCode"].ToString().Trim();
            // Empty and "0" both mean no care question and give ten blanks. A real code is
            // right-aligned, unlike the left-aligned diagnosis code below.
            if (ZorgvraagCode.Length > 0 && ZorgvraagCode != "0")
            {
                str += ZorgvraagCode.PadLeft(10, ' ');    // Zorgvraag
            }
            else
            {
                str += " ".PadLeft(10, ' ');     // Zorgvraag
            }
            str += drSubTraject["ZorgSubTrajectDiagnoseCode"].ToString().PadRight(10, ' ');       // Diagnose
            str += drSubTraject["ZorgSubTrajectKosten"].ToString().PadLeft(9, ' ');      // Kosten
            str += drSubTraject["ZorgSubTrajectHonorarium"].ToString().PadLeft(9, ' ');   // Honorarium
            str += drSubTraject["ZorgSubTrajectZorgproductCode"].ToString().PadLeft(9, '0'); // ZorgProduct
            str += drSubTraject["ZorgSubTrajectGrouperDeclaratieCode"].ToString().PadRight(10, ' '); // DeclaratieCode
            str += drSubTraject["ZorgSubTrajectAfsluitReden"].ToString().PadLeft(2, '0');   // Afsluitingsreden
            str += drSubTraject["ZorgSubTrajectLeeftijd"].ToString().PadLeft(3, ' ');   // Leeftijd tijdens aanvang subtraject
            // An entitlement value of "1" sets both entitlement flags to J; anything else,
            // including empty, gives NN.
            if (drSubTraject["ZorgSubTrajectAanspraakZVW"].ToString() == "1")   // Aanspraak ZVW
            {
                str += "JJ";                    // Aanspraak op zvw, aanspraak op overig
            }
            else
            {
                str += "NN";                    // Aanspraak op zvw, aanspraak op overig
            }
            if (drSubTraject["MachtigingZorgactiviteit"].ToString() == "1")
            {
                str += "J";                     // Uitvoeringsmachtiging aanwezig
            }
            else
            {
                str += "N";                     // Uitvoeringsmachtiging aanwezig
            }
            str += "N";                         // Doorsturen
            str += "N";                         // patient vervoerd
            str += " ";                         // spoed
            str += " ";                         // Verwijzer
            str += " ";                         // Verwijsdatum
            string tuzovi = drSubTraject["ZorgSubTrajectUzovi"].ToString().PadLeft(4, '0');     // UZOVI referentie
            str += tuzovi;
            // An empty UZOVI value becomes 0000 after padding. Both 0000 and 9999 are fatal.
            if (tuzovi == "0000" || tuzovi == "9999")
            {
                DISDOTProblemen.Add("Uzovi " + tuzovi + " bij patient " + drSubTraject["PatientNummer"].ToString() + " is niet geldig.");
                FatalError = true;
            }
            // Import Factor 7.0
            if (pubDISStandaard == 2017)
            {
                string sICD10Nummer = drSubTraject["ICD10"].ToString();
                if (sICD10Nummer == "")
                {
                    DISDOTProblemen.Add("ICD10 nog toevoegen aan strSubtraject");
                    FatalError = true;
                }
                else 
                {
                    int iICD10Nummer;
                    if (int.TryParse(sICD10Nummer, out iICD10Nummer))
                    {
                        DataTable dtICD10 = DataTabellen.dtAlgemeen("Select * from BSccICD10Diagnose where ICD10Nummer = " + iICD10Nummer.ToString());
                        if (dtICD10.Rows.Count > 0)
                        {
                            str += dtICD10.Rows[0]["ICD10Code"].ToString().PadLeft(7, ' ');
                        }
                    }
                }
            }
            else
            {
                str += " ".PadLeft(7, ' ');
            }
            str += " ".PadLeft(8, ' ');
            // Widths: 40+15+15+1+8+8+4+10+10+10+9+9+9+10+2+3+2+1+1+1+1+1+1+4+7+8 = 190.
            if (str.Length != 190)
            {
                DISDOTProblemen.Add("SubTraject heeft niet de juiste lengte");
                FatalError = true;
            }
            str += "\r\n";
            return str;
        }

        /// <summary>
        /// Builds the 297-character declaration dataset record: a leading blank, the 40-digit
        /// dataset id, the hash right-aligned in 200 characters, a fixed 12-character label and
        /// three zero-padded grouper fields of 12, 20 and 12. Values longer than their field are
        /// not cut, so they fail the length check.
        /// </summary>
        string strDeclaratieDataset(DataRow drDeclaratieDataset)
        {
            aantalDeclaratieDataSet++;
            string str = " " + drDeclaratieDataset["ZorgSubTrajectDeclaratieDataSet"].ToString().PadLeft(40, '0');
            str += drDeclaratieDataset["ZorgSubTrajectHashDIS"].ToString().PadLeft(200, ' ');
            str += "ZPZV.201".PadRight(12, ' ');
            str += drDeclaratieDataset["GrouperCertificaat"].ToString().PadLeft(12, '0');
            str += drDeclaratieDataset["GrouperTabelSetVersie"].ToString().PadLeft(20, '0');
            str += drDeclaratieDataset["SoftwareName"].ToString().PadLeft(12, '0');
            if (str.Length != 297)
            {
                DISDOTProblemen.Add("DeclaratieDataSet heeft niet de juiste lengte");
                FatalError = true;
            }
            return str + "\r\n";
        }

        /// <summary>
        /// Builds one trajectory record from the trajectory row joined to its patient's link
        /// number. When the trajectory is not found it returns the 31 characters built so far
        /// without a line break; FatalError then keeps the file out of any archive.
        /// </summary>
        string strZorgTraject(int ZorgTrajectNummer, int PatientNummer)
        {
            aantalZorgtraject++;
            string str = " ";  // 1
            str += ZorgTrajectNummer.ToString().PadLeft(15, '0');    // 16
            str += " ".PadLeft(15, ' ');
            string sql = "Select Zorgtrajecten.*, " +
                        "Patient.PatientKoppelnummer from " +
                        "BS" + ZendatixUtil.Program.VestigingString + "Zorgtrajecten as Zorgtrajecten " +
                        " inner join " +
                        "BS" + ZendatixUtil.Program.VestigingString + "Patient as Patient on " +
                        " Zorgtrajecten.PatientNummer = " +
                        " Patient.PatientNummer " +
                        " where ZorgTrajectnummer = " + ZorgTrajectNummer.ToString();
            
            DataTable dtZorgTraject = DataTabellen.dtAlgemeen(sql);
            if (dtZorgTraject.Rows.Count == 0)
            {
                DISDOTProblemen.Add("ZorgTraject " + ZorgTrajectNummer.ToString() + " bij PatientNummer " + PatientNummer.ToString() + " niet aangetroffen");
                FatalError = true;
                return str;
            }

            str += MaakDatumEEJJMMDD(Convert.ToDateTime(dtZorgTraject.Rows[0]["ZorgTrajectStartDatum"]));
            // An empty end date becomes eight blanks.
            if ((dtZorgTraject.Rows[0]["ZorgTrajectEindDatum"].ToString()) != "")
            {
                str += MaakDatumEEJJMMDD(Convert.ToDateTime(dtZorgTraject.Rows[0]["ZorgTrajectEindDatum"]));
            }
            else
            {
                str += " ".PadLeft(8, ' ');
            }
            str += dtZorgTraject.Rows[0]["PatientKoppelNummer"].ToString().PadLeft(15, '0');
            str += " ".PadLeft(8, ' ');
            str += "0101";
            str += "04";
            // Widths: 1+15+15+8+8+15+8+4+2 = 76; the 2016 layout appends 15 blanks for 91.
            int VerwachteLengte = 91;
            if (pubDISStandaard == 2016)
            {
                str += " ".PadLeft(15, ' ');
            }
            else
            {
                VerwachteLengte = 76;
            }
            if (str.Length != VerwachteLengte)
            {
                DISDOTProblemen.Add("Zorgtraject heeft niet de juiste lengte");
                FatalError = true;
            }
            return str + "\r\n";
        }

        /// <summary>
        /// Builds one patient record from the patient and the most recent address, ordered by start
        /// date and then address number, both descending. A patient without a link number gets a
        /// new one from a named system counter. Some problems, such as a gender other than m or v,
        /// are reported without setting FatalError.
        /// </summary>
        async Task<string> strPatient(int PatientNummer)
        {
            aantalPatienten++;
            string sql = "Select * from BS" + ZendatixUtil.Program.VestigingString + "Patient as Patient " +
                  "inner join " +
                  "BS" + ZendatixUtil.Program.VestigingString + "PatientAdres as Adres " +
                  "on Patient.PatientNummer = Adres.PatientNummer " +
                  " where Patient.PatientNummer = " + PatientNummer.ToString() +
                  " order by Adres.PAdrDatumIngang desc, Adres.PAdrNummer desc";
            DataTable dtPatient = DataTabellen.dtAlgemeen(sql);
            if (dtPatient.Rows.Count == 0)
            {
                DISDOTProblemen.Add("Geen adres gevonden voor patient " + PatientNummer.ToString());
                FatalError = true;
                // Without an address the record is 170 blanks without a line break, whatever the
                // standard; FatalError keeps it out of any archive.
                return " ".PadRight(170, ' ');
            }

            string Patient = Program.dtVestiging.Rows[0]["VestigingZorgverlenerscode"].ToString();
            if (Patient == "")
            {
                DISDOTProblemen.Add("Instelling AGB nog niet ingesteld, ga naar instellingen/opties/algemeen");
                FatalError = true;
                Patient = "00000000";
            }
            Patient = Patient.PadLeft(8, '0') + "00";
            string KoppelNummer = dtPatient.Rows[0]["PatientKoppelNummer"].ToString();
            // The new link number is saved on the patient. All patient records are built before
            // the trajectory records, which read PatientKoppelNummer from the database, so both
            // files carry the same value.
            if (KoppelNummer == "" || KoppelNummer == "0")
            {
                KoppelNummer = (await DataTabellen.HaalSysteemTabelIntOpNaam("KoppelNummer")).ToString();
                await Formulieren.RunSQLAsync("Update BS" + ZendatixUtil.Program.VestigingString + "Patient set PatientKoppelNummer = " + KoppelNummer + " where PatientNummer = " + PatientNummer.ToString(), true);
            }
            Patient += KoppelNummer.PadLeft(15, '0');
            char[] stripTekens = { '.', '&', '\\', '\"', ',' };
            string tstr = ZendatixUtil.Formulieren.StripSpaces(ZendatixUtil.Formulieren.VervangSpecialeTekens(dtPatient.Rows[0]["PatientAchternaam"].ToString().Trim()), stripTekens);
            // Each name field is cut to its width and padded with blanks on the right.
            Patient += tstr.Substring(0, Math.Min(25, tstr.Length)).PadRight(25, ' ');
            tstr = ZendatixUtil.Formulieren.StripSpaces(dtPatient.Rows[0]["PatientVoorvoegsel"].ToString(), stripTekens);
            Patient += tstr.Substring(0, Math.Min(10, tstr.Length)).PadRight(10, ' ');
            Patient += "1";                             // Adrestype 1=woonadres
            Patient += " ".PadRight(36, ' ');           // Verdiepingskast, Kamer, Afdeling
            tstr = ZendatixUtil.Formulieren.StripSpaces(dtPatient.Rows[0]["PatientVoorletters"].ToString(), stripTekens);
            Patient += tstr.Substring(0, Math.Min(6, tstr.Length)).PadRight(6, ' ');
            tstr = ZendatixUtil.Formulieren.StripSpaces(dtPatient.Rows[0]["PAdrPostcode"].ToString(), null);
            // The postcode must be exactly six characters after StripSpaces. A wrong length is
            // fatal, but the value is still cut or padded to six.
            if (tstr.Length != 6)
            {
                DISDOTProblemen.Add("Postcode bij patient " + PatientNummer.ToString() + " voldoet niet aan de eisen");
                FatalError = true;
            }
            Patient += tstr.Substring(0, Math.Min(6, tstr.Length)).PadRight(6, ' ');
            string Huisnummer = dtPatient.Rows[0]["PAdrHuisNummer"].ToString();
            if (Huisnummer == "")
            {
                DISDOTProblemen.Add("Huisnummer bij patient " + PatientNummer.ToString() + " is niet gevuld");
                FatalError = true;
                Huisnummer = "0";
            }
            // A number that parses but prints differently, such as 012 becoming 12, only adds a
            // warning; a value that does not parse at all is fatal. An empty value has already
            // been replaced by 0 above.
            try
            {
                string s = Convert.ToInt32(Huisnummer).ToString();
                if (Huisnummer.Trim() != s.Trim())
                {
                    DISDOTProblemen.Add("Huisnummer bij patient " + PatientNummer.ToString() + " bevat andere tekens dan cijfers");
                }
            }
            catch
            {
                DISDOTProblemen.Add("Huisnummer bij patient " + PatientNummer.ToString() + " kan niet naar een nummer geconverteerd worden");
                FatalError = true;
            }

            // Cut to at most five characters and right-aligned in five.
            Patient += Huisnummer.Substring(0, Math.Min(5, Huisnummer.Trim().Length)).PadLeft(5, ' ');
            string huisnummertoevoeging = dtPatient.Rows[0]["PAdrHuisnummerToevoeging"].ToString().Trim();
            Patient += huisnummertoevoeging.Substring(0, Math.Min(4, huisnummertoevoeging.Length)).PadRight(4, ' ');
            Patient += "NL";
            Patient += MaakDatumEEJJMMDD(Convert.ToDateTime(dtPatient.Rows[0]["PatientGeboorteDatum"]));
            string geslacht = dtPatient.Rows[0]["PatientGeslacht"].ToString();
            // m maps to 1 and v to 2, case-insensitively; anything else writes 0 and adds a
            // non-fatal problem.
            if (geslacht.ToLower() == "m")
            {
                Patient += "1";
            }
            else if (geslacht.ToLower() == "v")
            {
                Patient += "2";
            }
            else
            {
                Patient += "0";
                DISDOTProblemen.Add("Geslacht patient " + PatientNummer.ToString() + " is niet als m/v gedefinieerd");
            }
            string bsn = dtPatient.Rows[0]["PatientSofi"].ToString().Trim();
            // Fewer than 8 characters is fatal; an 8-character value gets one leading zero to fill
            // the 9-character field.
            if (bsn.Length < 8)
            {
                DISDOTProblemen.Add("BSN bij patient: " + PatientNummer.ToString() + " is niet juist");
                FatalError = true;
            }
            Patient += bsn.PadLeft(9, '0');
            // The 2016 layout repeats the link number, zero-padded to 32.
            if (pubDISStandaard == 2016)
            {
                Patient += KoppelNummer.PadLeft(32, '0');
            }
            // Widths: AGB plus 00 10, link 15, surname 25, prefix 10, address type 1, blanks 36,
            // initials 6, postcode 6, number 5, addition 4, country 2, birth date 8, gender 1, BSN
            // 9 = 138; 2016 adds 32 for 170.
            int VerwachteLengte = 170;
            if (pubDISStandaard > 2016) VerwachteLengte = 138;
            if (Patient.Length != VerwachteLengte)
            {
                DISDOTProblemen.Add("Lengte patientrecord bij patient: " + PatientNummer.ToString() + " is niet juist.");
                FatalError = true;
            }
            return Patient + "\r\n";
        }

        /// <summary>
        /// Formats a date as the year followed by a two-digit month and a two-digit day; month 3,
        /// day 7 gives the year followed by 0307. The year is not padded, so only four-digit years
        /// give the 8 characters the record widths assume.
        /// </summary>
        static string MaakDatumEEJJMMDD(DateTime AanleverDatum)
        {
            return AanleverDatum.Year.ToString() + AanleverDatum.Month.ToString().PadLeft(2, '0') + AanleverDatum.Day.ToString().PadLeft(2, '0');
        }

        /// <summary>
        /// Loads dtAanleveren with the sub-trajectories to deliver and checks that each has a hash
        /// and a declaration dataset. For a new delivery it also builds pubAanleverNummer. Returns
        /// false after its own message when nothing valid remains or a row is invalid.
        /// </summary>
        bool MaakAanleverNummer(bool NietFacturerenMeenemen = false)
        {
            string sql = "Select * from BS" + ZendatixUtil.Program.VestigingString + "ZorgSubTrajecten as ZorgSubTrajecten " +
                        " inner join BS" + ZendatixUtil.Program.VestigingString + "Zorgtrajecten as Zorgtrajecten " +
                        " on ZorgSubTrajecten.ZorgTrajectNummer = Zorgtrajecten.ZorgtrajectNummer " +
                        " where ZorgSubTrajectDISAanleveren = true " +
                        " and ZorgSubTrajectDISAangeleverd = false " +
                        " and Obsolete = false " +
                        " and ZorgSubTrajectDISNietAanleveren = false ";
            // By default, sub-trajectories marked as not to be invoiced are left out; the caller's
            // flag includes them.
            if (!NietFacturerenMeenemen)
            {
                sql += " and ZorgSubTrajectNietFactureren = false ";
            }
            // A set delivery number re-selects its own rows; otherwise only rows that have no
            // delivery number yet are taken.
            if (pubAanleverNummer > 0)
            {
                sql += " and ZorgSubTrajectDISAanleverNummer = " + pubAanleverNummer.ToString();
            }
            else
            {
                sql += " and ZorgSubTrajectDISAanleverNummer = 0";
            }
            dtAanleveren = DataTabellen.dtAlgemeen(sql);
            int aantal = 0;
            // Each row is checked once. A missing hash is reported in preference to a missing
            // dataset, and only rows with both count as deliverable.
            for (int i = 0; i < dtAanleveren.Rows.Count; i++)
            {
                string PatientNummer = dtAanleveren.Rows[i]["PatientNummer"].ToString();
                if (dtAanleveren.Rows[i]["ZorgSubTrajectHashDIS"].ToString() == "")
                {
                    DISDOTProblemen.Add("ZorgSubTrajectHashDIS is niet gevuld bij patient " + PatientNummer);
                    FatalError = true;
                }
                else if (dtAanleveren.Rows[i]["ZorgSubTrajectDeclaratieDataSet"].ToString() == "")
                {
                    DISDOTProblemen.Add("ZorgSubTrajectDeclaratieDataSet is niet gevuld bij patient: " + PatientNummer + "\r\n" +
                        "Waarschijnlijk kan dit opgelost worden door de regel (opnieuw) aan de grouper aan te bieden");
                    FatalError = true;
                }
                else
                {
                    aantal++;
                }
            }
            // This check comes before the FatalError report, so when every row is invalid only the
            // no-rows message appears.
            if (aantal == 0)
            {
                ZendatixMessageBoxNew.Show("Geen regels aangetroffen die aan DIS aangeleverd kunnen worden");
                return false;
            }
            if (FatalError)
            {
                ReportProblems();
                ZendatixMessageBoxNew.Show("Naar aanleiding van de eerder genoemde meldingen is het aanleverproces afgebroken");
                return false;
            }
            if (pubAanleverNummer == 0)
            {
                // The number is the date's eight digits followed by the count of deliveries logged
                // today, padded to two: with two rows logged today the suffix is 02. A run that
                // aborts writes no log row, so a retry on the same day gets the same number.
                DataTable dtAanleverNummer = DataTabellen.dtAlgemeen("Select count(*) as Aantal from BS" + ZendatixUtil.Program.VestigingString + "DisAanlevering " +
                " where Date(DatumAanlevering) = " + ZendatixMySql.MaakMySqlDatum(DateTime.Today));
                pubAanleverNummer = Convert.ToInt32(DateTime.Today.Year.ToString() + DateTime.Today.Month.ToString().PadLeft(2, '0') + DateTime.Today.Day.ToString().PadLeft(2, '0') + Convert.ToInt32(dtAanleverNummer.Rows[0]["Aantal"]).ToString().PadLeft(2, '0'));
            }
            return true;
        }

        bool TestDirectory()
        {
            return true;
        }
        
    }
}
