/*
 * Builds multi-column pick lists on Windows Forms from database lookup tables. Each create method
 * gathers a DataTable, narrows or extends it, and hands it with a control name and a column spec
 * to MaakMcb or MaakMcbAsync. Several methods then reach the new control through
 * Formulier.Controls to set or clear its selection. Many lists are cached in the static DataTable
 * fields, which every form in the process shares; a method queries only when its cache looks empty
 * and often passes a copy onward. VerversStamtabellen resets those caches and must run before the
 * next create call to pick up changed data.
 */
namespace BeterSysUtil
{
    using BeterSysDataLayer.BSccBevoegdheidCategorieen;
    using BeterSysDataLayer.BSccComplicaties;
    using BeterSysDataLayer.BSccPaymentServiceProviders;
    using BeterSysDataLayer.ReceptStandaard;
    using Edneeis.Controls;
    using ZendatixUtil;
    using System;
    using System.Data;
    using System.Windows.Forms;
    using clsProgram = ZendatixUtil.Program;

    /// <summary>
    /// Every member is static, so the class holds no per-instance state. The DataTable fields below
    /// act as process-wide caches that the create methods fill lazily and VerversStamtabellen
    /// resets.
    /// </summary>
    public class McbClass
    {
        /// <summary>
        /// Private cache for mcbArtsCreate. It is queried again when it is null or has no rows, and
        /// it is only read through filtered or view-based copies.
        /// </summary>
        private static DataTable dtArtsen = new DataTable();
        /// <summary>
        /// Cache for mcbApothekenCreate. It is queried when it is null or has no columns, and the
        /// cached instance itself is passed to MaakMcb.
        /// </summary>
        public static DataTable dtApotheken = new DataTable();
        /// <summary>
        /// Private cache for mcbDoorverwijzerTypeCreate, reloaded when it has no rows.
        /// </summary>
        private static DataTable dtDoorverwijzerTypes = new DataTable();
        public static DataTable dtAdministraties = new DataTable();
        /// <summary>
        /// Filled from BSccHuisArtsen by mcbBSccHuisArtsenCreate. That method can hand this very
        /// instance to MaakMcb, so the control does not always get a copy.
        /// </summary>
        public static DataTable dtBSccHuisartsen = new DataTable();
        public static DataTable dtNaamGebruik = new DataTable();
        /// <summary>
        /// The three recept tables below are loaded by mcbPatientReceptToedieningCreate,
        /// mcbPatientReceptMedicijnCreate and mcbPatientReceptAantalCreate. The Aantal cache holds
        /// the rows of one stofnaam at a time.
        /// </summary>
        public static DataTable dtPatientReceptToediening = new DataTable();
        public static DataTable dtPatientReceptMedicijn = new DataTable();
        public static DataTable dtPatientReceptAantal = new DataTable();
        public static DataTable dtZorgmailAfzender = new DataTable();
        public static DataTable dtZorgmailOndertekenaar = new DataTable();
        public static DataTable dtZorgmailStandaardType = new DataTable();
        public static DataTable dtZorgmailStandaard = new DataTable();
        /// <summary>
        /// Filled by LaadDtZorgmailAdressen with every address-book entry that is not marked
        /// deleted. mcbZorgmailAdres queries on its own and does not read this field.
        /// </summary>
        public static DataTable dtZorgmailAdressen = new DataTable();
        public static DataTable dtReceptStofnaam = new DataTable();
        public static DataTable dtReceptStofnaamSterkte = new DataTable();
        /// <summary>
        /// Holds the toediening rows of a single stofnaam at a time:
        /// mcbReceptStofnaamToedieningCreate queries again whenever the requested stofnaam has no
        /// rows in it.
        /// </summary>
        public static DataTable dtReceptStofnaamToediening = new DataTable();
        public static DataTable dtReceptStofnaamVorm = new DataTable();
        public static DataTable dtTraject = new DataTable();
        public static DataTable dtLocaties = new DataTable();
        public static DataTable dtStatus = new DataTable();
        public static DataTable dtBuitenlanden = new DataTable();
        public static DataTable dtDiagnoseData = new DataTable();
        /// <summary>
        /// Besides the table's own columns, it carries the computed DBCDiagnoseNummeriek column
        /// that mcbICD10Create filters on.
        /// </summary>
        public static DataTable dtICD10Coderingen = new DataTable();
        public static DataTable dtQuestionListTypes = new DataTable();
        public static DataTable dtQuestionLists = new DataTable();
        public static DataTable dtQuestionTypes = new DataTable();
        public static DataTable dtQuestionListsAppointment = new DataTable();
        public static DataTable dtQuestionNonResponseTypes = new DataTable();
        /// <summary>
        /// Only the column names of this table are used. It is loaded with at most one row by
        /// mcbQuestionListPatientDataFieldCreate.
        /// </summary>
        public static DataTable dtQuestionPatientData = new DataTable();
        public static DataTable dtArtikelGroepCategorie = new DataTable();
        public static DataTable dtZKVDebiteuren = new DataTable();
        public static DataTable dtContractGroepen = new DataTable();
        public static DataTable dtKlinieken = new DataTable();
        public static DataTable dtPatientIdenticatieType = new DataTable();
        public static DataTable dtVerwijzer = new DataTable();
        public static DataTable dtEmail = new DataTable();
        public static DataTable dtEmailTemplates = new DataTable();
        /// <summary>
        /// Built in code rather than queried: mcbPatientBladwijzerDefinitieTypesCreate adds two
        /// columns and two fixed rows when it has no rows.
        /// </summary>
        public static DataTable dtPatientBladwijzerDefinitieTypes = new DataTable();
        public static DataTable dtCRMBehandelCategorie = new DataTable();
        public static DataTable dtAlleArtsBeschikbaar = new DataTable();
        /// <summary>
        /// Holds the active users of the current vestiging, loaded by mcbGebruikerCreate.
        /// </summary>
        public static DataTable dtGebruikers = new DataTable();
        /// <summary>
        /// Cache for mcbTherapyCreate, loaded when it has no columns. VerversStamtabellen leaves
        /// this table as it is.
        /// </summary>
        public static DataTable pubdtTherapy = new DataTable();

        /// <summary>
        /// Resets the lookup caches so the next create call queries again. Some tables are emptied
        /// with Clear, which removes rows but keeps the column definitions; others are replaced
        /// with a new DataTable, which has neither. The choice matters because the create methods
        /// differ in their reload test: some check Rows.Count, others Columns.Count, some both.
        /// Program.dtKlinieken, read by mcbKliniekCreate, is a different table from this class's
        /// dtKlinieken field, and both are reset.
        /// </summary>
        public static void VerversStamtabellen()
        {
            clsProgram.ApplicatiePrefix = "BS";
            dtArtsen.Clear();
            dtApotheken.Clear();
            // Replaced rather than cleared; mcbAdministratieCreate reloads on zero rows, so either
            // way triggers a query, but a new table also drops the columns of the previous result.
            dtAdministraties = new DataTable();
            dtBSccHuisartsen = new DataTable();
            Program.dtKlinieken = new DataTable();
            dtDoorverwijzerTypes.Clear();
            dtNaamGebruik.Clear();
            dtPatientReceptToediening.Clear();
            dtPatientReceptMedicijn.Clear();
            dtPatientReceptAantal.Clear();
            dtZorgmailAfzender.Clear();
            dtZorgmailOndertekenaar.Clear();
            // The Zorgmail standard tables are replaced. Their create methods test Rows.Count and
            // run the query synchronously on the next call.
            dtZorgmailStandaard = new DataTable();
            dtZorgmailStandaardType = new DataTable();
            dtZorgmailAdressen = new DataTable();
            dtReceptStofnaam.Clear();
            dtReceptStofnaamSterkte.Clear();
            dtReceptStofnaamToediening.Clear();
            dtReceptStofnaamVorm.Clear();
            dtTraject.Clear();
            dtLocaties.Clear();
            dtStatus.Clear();
            dtBuitenlanden.Clear();
            dtCRMBehandelCategorie = new DataTable();
            dtICD10Coderingen.Clear();
            // dtDiagnoseData is reloaded by mcbDiagnoseData only when it has no columns, so
            // replacing it with a new table is what makes that method query again.
            dtDiagnoseData = new DataTable();
            dtQuestionListTypes.Clear();
            dtQuestionLists.Clear();
            dtQuestionTypes.Clear();
            // The question-list appointment and patient-data tables are reloaded only on zero
            // columns, which a new DataTable has.
            dtQuestionListsAppointment = new DataTable();
            dtQuestionNonResponseTypes = new DataTable();
            dtQuestionPatientData = new DataTable();
            dtArtikelGroepCategorie = new DataTable();
            dtZKVDebiteuren.Clear();
            dtContractGroepen.Clear();
            dtKlinieken.Clear();
            dtAlleArtsBeschikbaar = new DataTable();
            dtPatientIdenticatieType.Clear();
            dtVerwijzer.Clear();
            dtEmail.Clear();
            // dtEmail is cleared and then replaced. The new table belongs to no DataSet, which by
            // itself makes mcbEmailCreate query again.
            dtEmail = new DataTable();
            dtEmailTemplates = new DataTable();
            // This table must be replaced, not cleared. mcbPatientBladwijzerDefinitieTypesCreate
            // adds its two columns whenever it has no rows, and adding a column name that already
            // exists throws DuplicateNameException.
            dtPatientBladwijzerDefinitieTypes = new DataTable();
        }

        /// <summary>
        /// Queries the telephone types of the current vestiging on every call, with no cache. It
        /// builds the control through the MaakMcb extension on the form and then preselects the
        /// first row whose TelefoonTypeDefault is true. If no row is flagged, the control keeps
        /// whatever selection MaakMcb left.
        /// </summary>
        public static async System.Threading.Tasks.Task mcbTelefoonTypesCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip ttHelpTekst)
        {
            // The table name is "BS" followed by Program.VestigingString and the suffix, so each
            // vestiging reads its own table. Most queries in this class follow the same pattern.
            DataTable dataTable = await DataTabellen.dtAlgemeenAsync("Select * from BS" + Program.VestigingString + "CRMTelefoonTypes order by TelefoonTypeCode;");
            // Each row of a kolommen array gives a field name from the table, a heading text and a
            // width written as a string. MaakMcb receives the array unchanged.
            string[,] kolommen = new string[,] { { "TelefoonTypeNummer", "Type", "0" }, { "TelefoonTypeCode", "Code", "20" }, { "TelefoonTypeOmschrijving", "Omschrijving", "100" } };
            Formulier.MaakMcb(Voorbeeld, dataTable, "mcbTelefoonTypes", kolommen, "TelefoonTypeNummer", "TelefoonTypeCode", ttHelpTekst);
            // Select returns an empty array when nothing matches, and GetUpperBound(0) is then -1.
            // That test, used throughout this class, means "no rows found".
            DataRow[] itemArray = dataTable.Select("TelefoonTypeDefault = true");
            if (itemArray.GetUpperBound(0) > -1)
            {
                ((MultiColumnComboBox)Formulier.Controls["mcbTelefoonTypes"]).SelectedValue = itemArray[0]["TelefoonTypeNummer"];
            }
        }

        /// <summary>
        /// Starts from a copy of BevoegdheidCategorieen.dtBevoegdheidCategorieenActief and narrows
        /// it in two optional steps, each applied to the result of the one before. In both steps an
        /// empty match falls back to Clone, because CopyToDataTable throws
        /// InvalidOperationException on an empty row set. Clone gives a table with the same columns
        /// but no rows, so MaakMcb still finds the column names it is given.
        /// </summary>
        public static void mcbBSccBevoegdheidCategorieenCreate(ZendatixForm Formulier, ZendatixTextBox tbVoorbeeld, ToolTip ttHelpTekst, bool AlleenActief = true, string NaamMCB = "mcbBSccBevoegdheidCategorieen", bool AlleenCategorieenHuidigeVestiging = true)
        {
            DataTable table = BevoegdheidCategorieen.dtBevoegdheidCategorieenActief.Copy();
            if (AlleenActief)
            {
                DataRow[] rowArray = table.Select("CategorieActief = true");
                if (rowArray.GetUpperBound(0) == -1)
                {
                    table = BevoegdheidCategorieen.dtBevoegdheidCategorieenActief.Clone();
                }
                else
                {
                    table = rowArray.CopyToDataTable<DataRow>();
                }
            }
            if (AlleenCategorieenHuidigeVestiging)
            {
                // A null BevoegdheidCategorieVestigingGranted counts as granted, so categories
                // without a per-vestiging setting stay in; only an explicit false removes a row.
                // For example, three rows with true, null and false keep the first two.
                DataRow[] rowArray2 = table.Select("BevoegdheidCategorieVestigingGranted = true or [BevoegdheidCategorieVestigingGranted] is null");
                if (rowArray2.GetUpperBound(0) == -1)
                {
                    // Cloned from the source table rather than from the filtered one; both have
                    // the same columns, so the result is the same empty schema.
                    table = BevoegdheidCategorieen.dtBevoegdheidCategorieenActief.Clone();
                }
                else
                {
                    table = rowArray2.CopyToDataTable<DataRow>();
                }
            }
            string[,] kolommen = new string[,] { { "CategorieNummer", "CategorieNummer", "0" }, { "CategorieCode", "Code", "50" }, { "CategorieOmschrijving", "Omschrijving", "250" } };
            Formulieren.MaakMcb(Formulier, tbVoorbeeld, table, NaamMCB, kolommen, "CategorieNummer", "CategorieCode", ttHelpTekst);
        }

        /// <summary>
        /// Lists the complications of one specialism. The specialism and vestiging conditions are
        /// built into the filter first, but that filter only runs when AlleenActief is true. With
        /// AlleenActief false, the full copy, covering every specialism and vestiging, goes to
        /// MaakMcb.
        /// </summary>
        public static void mcbBSccComplicatiesCreate(Form Formulier, ZendatixTextBox tbVoorbeeld, ToolTip ttHelpTekst, string SpecialismeCode, bool AlleenActief = true, string NaamMCB = "mcbBSccComplicaties")
        {
            DataTable pubdtComplicaties = Complicaties.pubdtComplicaties.Copy();
            // Rows with ComplicatieVestiging -1 are kept next to those of the current vestiging.
            // For SpecialismeCode "ABC" and vestiging 3, the final filter reads:
            // ComplicatieSpecialismeCode = 'ABC' and (ComplicatieVestiging = -1 or
            // ComplicatieVestiging = 3) and ComplicatieActief = true.
            string filter = ("ComplicatieSpecialismeCode = '" + SpecialismeCode + "' and (ComplicatieVestiging = -1 or ComplicatieVestiging = ") + Program.Vestiging.ToString() + ")";
            if (AlleenActief)
            {
                filter = filter + " and ComplicatieActief = true";
                DataRow[] rowArray = pubdtComplicaties.Select(filter);
                if (rowArray.GetUpperBound(0) == -1)
                {
                    pubdtComplicaties = Complicaties.pubdtComplicaties.Clone();
                }
                else
                {
                    pubdtComplicaties = rowArray.CopyToDataTable<DataRow>();
                }
            }
            string[,] kolommen = new string[,] { { "ComplicatieID", "ComplicatieID", "0" }, { "ComplicatieCode", "Code", "50" }, { "ComplicatieOmschrijving", "Omschrijving", "250" } };
            Formulieren.MaakMcb(Formulier, tbVoorbeeld, pubdtComplicaties, NaamMCB, kolommen, "ComplicatieID", "ComplicatieCode", ttHelpTekst);
        }

        /// <summary>
        /// Loads all general practitioners once into dtBSccHuisartsen and reuses them. With
        /// AlleenActief, the active rows are copied into a new table. When no row is active, it
        /// falls back to the full cached table rather than an empty one, unlike most methods here.
        /// In that fallback, and whenever AlleenActief is false, the shared cache instance itself
        /// is handed to MaakMcb.
        /// </summary>
        public static void mcbBSccHuisArtsenCreate(Form Formulier, ZendatixTextBox tbVoorbeeld, ToolTip ttHelpTekst, bool AlleenActief = true, string NaamMCB = "mcbBSccHuisArtsen")
        {
            DataTable table = new DataTable();
            string selectString = "Select * from BSccHuisArtsen order by HuisArtsRoepNaam";
            // The reload test checks rows only. VerversStamtabellen replaces this table, so a
            // reset always leads to a new synchronous query here.
            if (dtBSccHuisartsen.Rows.Count == 0)
            {
                dtBSccHuisartsen = DataTabellen.dtAlgemeen(selectString);
            }
            if (AlleenActief)
            {
                DataRow[] rowArray = dtBSccHuisartsen.Select("HuisArtsActief = true");
                if (rowArray.GetUpperBound(0) == -1)
                {
                    table = dtBSccHuisartsen;
                }
                else
                {
                    table = rowArray.CopyToDataTable<DataRow>();
                }
            }
            else
            {
                table = dtBSccHuisartsen;
            }
            string[,] kolommen = new string[,] { { "HuisArtsNummer", "HuisArtsNummer", "0" }, { "HuisArtsRoepNaam", "Naam", "250" }, { "HuisArtsPlaats", "Plaats", "150" }, { "HuisArtsAGB", "AGB", "50" } };
            Formulieren.MaakMcb(Formulier, tbVoorbeeld, table, NaamMCB, kolommen, "HuisArtsNummer", "HuisArtsRoepNaam", ttHelpTekst);
        }

        /// <summary>
        /// Works on a copy of the data layer's EmailTemplates table, not on this class's
        /// dtEmailTemplates field; the local variable of the same name hides the field inside this
        /// method. A call with only three arguments binds to the async overload further down,
        /// because C# prefers an overload that needs no default arguments. This one is reached only
        /// when AlleenActief or NaamMCB is passed.
        /// </summary>
        public static void mcbEmailTemplatesCreate(Form Formulier, ZendatixTextBox tbVoorbeeld, ToolTip ttHelpTekst, bool AlleenActief = true, string NaamMCB = "mcbEmailTemplates")
        {
            DataTable dtEmailTemplates = BeterSysDataLayer.EmailTemplates.EmailTemplates.dtEmailTemplates.Copy();
            if (AlleenActief)
            {
                // Only TemplateActief decides which templates are kept; no active template gives
                // an empty clone with all columns, including TemplateInhoud.
                DataRow[] rowArray = dtEmailTemplates.Select("TemplateActief = true");
                if (rowArray.GetUpperBound(0) == -1)
                {
                    dtEmailTemplates = BeterSysDataLayer.EmailTemplates.EmailTemplates.dtEmailTemplates.Clone();
                }
                else
                {
                    dtEmailTemplates = rowArray.CopyToDataTable<DataRow>();
                }
            }
            string[,] kolommen = new string[,] { { "TemplateNummer", "EmailTemplateNummer", "0" }, { "TemplateCode", "Code", "50" }, { "TemplateNaam", "Omschrijving", "250" }, { "TemplateInhoud", "Inhoud", "0" } };
            Formulieren.MaakMcb(Formulier, tbVoorbeeld, dtEmailTemplates, NaamMCB, kolommen, "TemplateNummer", "TemplateCode", ttHelpTekst);
        }

        /// <summary>
        /// Same active-filter pattern as the other data-layer lists: copy, Select on
        /// AVGCategorieActief, then a copy of the matches or an empty Clone. The data-layer table
        /// itself is never modified.
        /// </summary>
        public static void mcbAVGCategorieenCreate(Form Formulier, ZendatixTextBox tbVoorbeeld, ToolTip ttHelpTekst, bool AlleenActief = true, string NaamMCB = "mcbAVGCategorieen")
        {
            DataTable dtAVGCategorieen = BeterSysDataLayer.AVGCategorieen.AVGCategorieen.dtAVGCategorieen.Copy();
            if (AlleenActief)
            {
                DataRow[] rowArray = dtAVGCategorieen.Select("AVGCategorieActief = true");
                if (rowArray.GetUpperBound(0) == -1)
                {
                    dtAVGCategorieen = BeterSysDataLayer.AVGCategorieen.AVGCategorieen.dtAVGCategorieen.Clone();
                }
                else
                {
                    dtAVGCategorieen = rowArray.CopyToDataTable<DataRow>();
                }
            }
            string[,] kolommen = new string[,] { { "AVGCategorieID", "AVGCategorieID", "0" }, { "AVGCategorieCode", "Code", "50" }, { "AVGCategorieNaam", "Omschrijving", "250" } };
            Formulieren.MaakMcb(Formulier, tbVoorbeeld, dtAVGCategorieen, NaamMCB, kolommen, "AVGCategorieID", "AVGCategorieCode", ttHelpTekst);
        }

        /// <summary>
        /// The Copy sits in a try whose catch does nothing, so if reading
        /// ReceptStandaard.dtReceptStandaard throws, the method continues with the empty table
        /// created just above, which has no columns. The doctor condition is part of the active
        /// filter: with AlleenActief false, every doctor's standard prescriptions are listed and
        /// ArtsNummer has no effect.
        /// </summary>
        public static void mcbReceptStandaardCreate(Form Formulier, ZendatixTextBox tbVoorbeeld, ToolTip ttHelpTekst, int ArtsNummer, bool AlleenActief = true, string NaamMCB = "mcbReceptStandaard")
        {
            DataTable dtReceptStandaard = new DataTable();
            try
            {
                dtReceptStandaard = ReceptStandaard.dtReceptStandaard.Copy();
            }
            catch
            {
            }
            if (AlleenActief)
            {
                // For ArtsNummer 12 the filter reads ReceptStandaardActief = true and
                // ReceptStandaardArtsNummer = 12; only rows meeting both stay.
                DataRow[] rowArray = dtReceptStandaard.Select("ReceptStandaardActief = true and ReceptStandaardArtsNummer = " + ArtsNummer.ToString());
                if (rowArray.GetUpperBound(0) == -1)
                {
                    dtReceptStandaard = ReceptStandaard.dtReceptStandaard.Clone();
                }
                else
                {
                    dtReceptStandaard = rowArray.CopyToDataTable<DataRow>();
                }
            }
            string[,] kolommen = new string[,] { { "ReceptStandaardNummer", "ReceptStandaardNummer", "0" }, { "ReceptStandaardNaam", "Omschrijving", "250" } };
            Formulieren.MaakMcb(Formulier, tbVoorbeeld, dtReceptStandaard, NaamMCB, kolommen, "ReceptStandaardNummer", "ReceptStandaardNaam", ttHelpTekst);
        }

        /// <summary>
        /// Same copy, filter and Clone pattern on the data layer's KasTellingGrootboek table, keyed
        /// on KasTellingGrootboekID.
        /// </summary>
        public static void mcbKasTellingGrootboekCreate(Form Formulier, ZendatixTextBox tbVoorbeeld, ToolTip ttHelpTekst, bool AlleenActief = true, string NaamMCB = "mcbKasTellingGrootboek")
        {
            DataTable dtKasTellingGrootboek = BeterSysDataLayer.KasTellingGrootboek.KasTellingGrootboek.dtKasTellingGrootboek.Copy();
            if (AlleenActief)
            {
                DataRow[] rowArray = dtKasTellingGrootboek.Select("KasTellingGrootboekActief = true");
                if (rowArray.GetUpperBound(0) == -1)
                {
                    dtKasTellingGrootboek = BeterSysDataLayer.KasTellingGrootboek.KasTellingGrootboek.dtKasTellingGrootboek.Clone();
                }
                else
                {
                    dtKasTellingGrootboek = rowArray.CopyToDataTable<DataRow>();
                }
            }
            string[,] kolommen = new string[,] { { "KasTellingGrootboekID", "KasTellingGrootboekID", "0" }, { "KasTellingGrootboekCode", "Code", "50" }, { "KasTellingGrootboekOmschrijving", "Omschrijving", "250" } };
            Formulieren.MaakMcb(Formulier, tbVoorbeeld, dtKasTellingGrootboek, NaamMCB, kolommen, "KasTellingGrootboekID", "KasTellingGrootboekCode", ttHelpTekst);
        }

        /// <summary>
        /// Same copy, filter and Clone pattern on the data layer's Markerking table. The default
        /// control name and the column names use Markering, and both spellings must stay as they
        /// are.
        /// </summary>
        public static void mcbMarkerkingCreate(Form Formulier, ZendatixTextBox tbVoorbeeld, ToolTip ttHelpTekst, bool AlleenActief = true, string NaamMCB = "mcbMarkering")
        {
            DataTable dtMarkerking = BeterSysDataLayer.Markering.Markerking.dtMarkerking.Copy();
            if (AlleenActief)
            {
                DataRow[] rowArray = dtMarkerking.Select("MarkeringActief = true");
                if (rowArray.GetUpperBound(0) == -1)
                {
                    dtMarkerking = BeterSysDataLayer.Markering.Markerking.dtMarkerking.Clone();
                }
                else
                {
                    dtMarkerking = rowArray.CopyToDataTable<DataRow>();
                }
            }
            string[,] kolommen = new string[,] { { "MarkeringID", "MarkeringID", "0" }, { "MarkeringCode", "Code", "50" }, { "MarkeringOmschrijving", "Omschrijving", "250" } };
            Formulieren.MaakMcb(Formulier, tbVoorbeeld, dtMarkerking, NaamMCB, kolommen, "MarkeringID", "MarkeringCode", ttHelpTekst);
        }

        /// <summary>
        /// Unlike most methods here, there is no NaamMCB parameter: the control is always named
        /// mcbBSccPaymentServiceProviders. PSPURL is listed with width 0 next to the name.
        /// </summary>
        public static void mcbBSccPaymentServiceProvidersCreate(Form Formulier, ZendatixTextBox tbVoorbeeld, ToolTip ttHelpTekst, bool AlleenActief = true)
        {
            DataTable dtPaymentServiceProviders = BSccPaymentServiceProviders.pubdtPaymentServiceProviders.Copy();
            if (AlleenActief)
            {
                DataRow[] rowArray = dtPaymentServiceProviders.Select("PSPActief = true");
                if (rowArray.GetUpperBound(0) == -1)
                {
                    dtPaymentServiceProviders = BSccPaymentServiceProviders.pubdtPaymentServiceProviders.Clone();
                }
                else
                {
                    dtPaymentServiceProviders = rowArray.CopyToDataTable<DataRow>();
                }
            }
            string[,] kolommen = new string[,] { { "PSPNummer", "PSPNummer", "0" }, { "PSPNaam", "Naam", "50" }, { "PSPURL", "PSPURL", "0" } };
            Formulieren.MaakMcb(Formulier, tbVoorbeeld, dtPaymentServiceProviders, "mcbBSccPaymentServiceProviders", kolommen, "PSPNummer", "PSPNaam", ttHelpTekst);
        }

        /// <summary>
        /// The control name is fixed to mcbEMailOnderwerpen. OnderwerpOmmschrijving is spelled the
        /// way the column is named in the table, and the same spelling recurs in mcbEmailCreate,
        /// mcbStandaardEmailsCreate and mcbHerinneringsmail.
        /// </summary>
        public static void mcbEMailOnderwerpenCreate(Form Formulier, ZendatixTextBox tbVoorbeeld, ToolTip ttHelpTekst, bool AlleenActief = true)
        {
            DataTable dtEMailOnderwerpen = BeterSysDataLayer.EmailOnderwerpen.EMailOnderwerpen.dtEMailOnderwerpen.Copy();
            if (AlleenActief)
            {
                DataRow[] rowArray = dtEMailOnderwerpen.Select("Actief = true");
                if (rowArray.GetUpperBound(0) == -1)
                {
                    dtEMailOnderwerpen = BeterSysDataLayer.EmailOnderwerpen.EMailOnderwerpen.dtEMailOnderwerpen.Clone();
                }
                else
                {
                    dtEMailOnderwerpen = rowArray.CopyToDataTable<DataRow>();
                }
            }
            string[,] kolommen = new string[,] { { "OnderwerpNummer", "OnderwerpNummer", "0" }, { "OnderwerpOmmschrijving", "Onderwerp", "250" } };
            Formulieren.MaakMcb(Formulier, tbVoorbeeld, dtEMailOnderwerpen, "mcbEMailOnderwerpen", kolommen, "OnderwerpNummer", "OnderwerpOmmschrijving", ttHelpTekst);
        }

        /// <summary>
        /// Reads and fills this class's static dtEmailTemplates field, a different table from the
        /// data-layer one in the other overload. It always shows active templates only. When none
        /// is active, an empty Clone is used, because CopyToDataTable would throw on no rows. The
        /// cache keeps inactive templates, so each call filters again.
        /// </summary>
        public static async System.Threading.Tasks.Task mcbEmailTemplatesCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip HelpTekst)
        {
            if (dtEmailTemplates.Rows.Count == 0)
            {
                dtEmailTemplates = await DataTabellen.dtAlgemeenAsync("Select * from BS" + clsProgram.VestigingString + "EmailTemplates order by EmailTemplateCode ");
            }
            string[,] kolommen = new string[,] { { "EmailTemplateNummer", "Nummer", "0" }, { "EmailTemplateCode", "Code", "20" }, { "EmailTemplateNaam", "Naam", "250" } };
            DataRow[] tempEmailTemplates = dtEmailTemplates.Select("EmailTemplateActief = true");
            DataTable dtActieveEmailTemplates = tempEmailTemplates.GetUpperBound(0) > -1 ? tempEmailTemplates.CopyToDataTable<DataRow>() : dtEmailTemplates.Clone();
            Formulier.MaakMcb(Voorbeeld, dtActieveEmailTemplates, "mcbEmailTemplates", kolommen, "EmailTemplateNummer", "EmailTemplateNaam", HelpTekst);
        }

        /// <summary>
        /// After the optional active filter, a row numbered 0 with the name Overig is appended. It
        /// therefore appears even when no category is active, and it comes after the copied rows in
        /// table order. It is added to the copy or clone, so the data layer's table is not changed.
        /// </summary>
        public static void mcbSpecialismeCategorieCreate(Form Formulier, ZendatixTextBox tbVoorbeeld, ToolTip ttHelpTekst, bool AlleenActief = true)
        {
            DataTable table = BeterSysDataLayer.SpecialismeCategorie.SpecialismeCategorie.pubdtSpecialismeCategorie.Copy();
            if (AlleenActief)
            {
                DataRow[] rowArray = table.Select("SpecialismeCategorieActief = true");
                if (rowArray.GetUpperBound(0) == -1)
                {
                    table = BeterSysDataLayer.SpecialismeCategorie.SpecialismeCategorie.pubdtSpecialismeCategorie.Clone();
                }
                else
                {
                    table = rowArray.CopyToDataTable<DataRow>();
                }
            }
            string[,] kolommen = new string[,] { { "SpecialismeCategorieNummer", "Nummer", "0" }, { "SpecialismeCategorieNaam", "Categorie", "300" } };
            DataRow row = table.NewRow();
            row["SpecialismeCategorieNummer"] = 0;
            row["SpecialismeCategorieNaam"] = "Overig";
            table.Rows.Add(row);
            Formulieren.MaakMcb(Formulier, tbVoorbeeld, table, "mcbSpecialismeCategorie", kolommen, "SpecialismeCategorieNummer", "SpecialismeCategorieNaam", ttHelpTekst);
        }

        /// <summary>
        /// Fills dtZorgmailAddressen once and reports whether data is available. When
        /// dtAlgemeenAsync returns null, a Yes/No prompt appears: Yes queries again, and the loop
        /// repeats until a table comes back or the user picks No. No returns false and leaves the
        /// field null. A cache that already has rows returns true without querying.
        /// </summary>
        public static async System.Threading.Tasks.Task<bool> LaadDtZorgmailAdressen()
        {
            if (dtZorgmailAdressen.Rows.Count == 0)
            {
                // Entries with a null Deleted and entries with Deleted 'N' are kept; any other
                // Deleted value is left out. Rows are ordered by DisplayName.
                string sqlZorgmailAdressen = "Select * from BSccZorgmailAdresboek where isnull(Deleted) or Deleted = 'N' order by DisplayName ";
                dtZorgmailAdressen = await DataTabellen.dtAlgemeenAsync(sqlZorgmailAdressen);
                while (dtZorgmailAdressen == null)
                {
                    if (ZendatixMessageBoxNew.Show("Zorgmailadressen niet kunnen laden, nogmaals proberen?", "ZorgmailAdressen", MessageBoxButtons.YesNo, MessageBoxIcon.None) == DialogResult.Yes)
                    {
                        dtZorgmailAdressen = await DataTabellen.dtAlgemeenAsync(sqlZorgmailAdressen);
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Queries the address book directly on every call with a LIKE filter. It neither reads nor
        /// writes the dtZorgmailAdressen cache; the local variable only shares the name. The filter
        /// uses the name, the place, or both: name "ab" with place "" gives DisplayName like
        /// "%ab%"; name "" with place "x" gives Locality like "%x%"; both set joins the two with
        /// and.
        /// </summary>
        public static async System.Threading.Tasks.Task mcbZorgmailAdres(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip HelpTekst, string ZoekTekstNaam, string ZoekPlaatsNaam = "")
        {
            string[,] Kolommen = new string[,] { { "ID", "ID", "0" }, { "DisplayName", "Naam", "250" }, { "Locality", "Plaats", "100" }, { "MailAddress", "Adres", "250" } };
            // The search text goes through SqlTekst, which doubles backslashes and both kinds of
            // quote, so a double quote typed by the user stays inside the double-quoted pattern.
            string filterstring = "DisplayName like \"%" + SqlTekst(ZoekTekstNaam) + "%\"";
            // With both texts empty this branch yields Locality like "%%", which matches every row
            // whose Locality is not null.
            if (ZoekTekstNaam == "")
            {
                filterstring = "Locality like \"%" + SqlTekst(ZoekPlaatsNaam) + "%\"";
            }
            else if (ZoekPlaatsNaam != "")
            {
                filterstring = filterstring + " and Locality like \"%" + SqlTekst(ZoekPlaatsNaam) + "%\"";
            }
            DataTable dtZorgmailAdressen = await DataTabellen.dtAlgemeenAsync("Select * from BSccZorgmailAdresboek where " + filterstring);
            // MailAddress, not ID, is passed as the first of the two column names here;
            // DisplayName is the second.
            Formulier.MaakMcb(Voorbeeld, dtZorgmailAdressen, "mcbZorgmailAdres", Kolommen, "MailAddress", "DisplayName", HelpTekst);
        }

        public static async System.Threading.Tasks.Task mcbKliniekenCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip HelpTekst)
        {
            if (dtKlinieken.Rows.Count == 0)
            {
                dtKlinieken = await DataTabellen.dtAlgemeenAsync("Select * from BS" + clsProgram.VestigingString + "Klinieken order by KliniekOmschrijving ");
            }
            ZendatixMessageBoxNew.Show("mcbKliniekenCreate is nog niet af, waarschuw Zendatix Consultancy", "", MessageBoxButtons.OK, MessageBoxIcon.None);
        }

        /// <summary>
        /// The SQL already keeps only active categories, so the cached table needs no further
        /// filter. The cache itself, not a copy, goes to the MaakMcb extension on Formulier. Reload
        /// happens only when it has no rows.
        /// </summary>
        public static void mcbArtikelGroepCategorieCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip HelpTekst)
        {
            if (dtArtikelGroepCategorie.Rows.Count == 0)
            {
                dtArtikelGroepCategorie = DataTabellen.dtAlgemeen("Select * from BS" + clsProgram.VestigingString + "ArtikelGroepCategorie where OmzetCategorieActief = true order by OmzetCategorieNaam");
            }
            string[,] kolommen = new string[,] { { "OmzetCategorieNummer", "No", "0" }, { "OmzetCategorieNaam", "Categorie", "250" }, { "OmzetCategorieOmschrijving", "Omschrijving", "500" } };
            Formulier.MaakMcb(Voorbeeld, dtArtikelGroepCategorie, "mcbArtikelGroepCategorie", kolommen, "OmzetCategorieNummer", "OmzetCategorieNaam", HelpTekst);
        }

        /// <summary>
        /// Same copy, filter and Clone pattern on the data layer's CRMDefaultNotes table. The
        /// activity column here is CRMDefaultNotesActive, and rows are keyed on
        /// CRMDefaultNotesNumber.
        /// </summary>
        public static void mcbCRMDefaultNotesCreate(Form Formulier, ZendatixTextBox tbVoorbeeld, ToolTip ttHelpTekst, bool AlleenActief = true, string NaamMCB = "mcbCRMDefaultNotes")
        {
            DataTable dtCRMDefaultNotes = BeterSysDataLayer.CRMDefaultNotes.CRMDefaultNotes.dtCRMDefaultNotes.Copy();
            if (AlleenActief)
            {
                DataRow[] rowArray = dtCRMDefaultNotes.Select("CRMDefaultNotesActive = true");
                if (rowArray.GetUpperBound(0) == -1)
                {
                    dtCRMDefaultNotes = BeterSysDataLayer.CRMDefaultNotes.CRMDefaultNotes.dtCRMDefaultNotes.Clone();
                }
                else
                {
                    dtCRMDefaultNotes = rowArray.CopyToDataTable<DataRow>();
                }
            }
            string[,] kolommen = new string[,] { { "CRMDefaultNotesNumber", "CRMDefaultNotesNumber", "0" }, { "CRMDefaultNotesCode", "Code", "100" }, { "CRMDefaultNotesContent", "Omschrijving", "250" } };
            Formulieren.MaakMcb(Formulier, tbVoorbeeld, dtCRMDefaultNotes, NaamMCB, kolommen, "CRMDefaultNotesNumber", "CRMDefaultNotesCode", ttHelpTekst);
        }

        /// <summary>
        /// Declared async void, so callers cannot await it. When the cache is empty, the control is
        /// built only after the query finishes, while the caller has already moved on. Exceptions
        /// after the await reach the synchronization context instead of the caller. Only active
        /// categories are queried, and the cache is passed as is under the control name
        /// mcbBehandelCategorie.
        /// </summary>
        public static async void mcbCRMBehandelCategorieCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip HelpTekst)
        {
            if (dtCRMBehandelCategorie.Rows.Count == 0)
            {
                dtCRMBehandelCategorie = await DataTabellen.dtAlgemeenAsync("Select * from BS" + clsProgram.VestigingString + "CRMBehandelCategorie where BehandelCategorieActief = true order by BehandelCategorieCode");
            }
            string[,] kolommen = new string[,] { { "BehandelCategorieNummer", "No", "0" }, { "BehandelCategorieCode", "Code", "50" }, { "BehandelCategorieOmschrijving", "Omschrijving", "300" } };
            Formulier.MaakMcb(Voorbeeld, dtCRMBehandelCategorie, "mcbBehandelCategorie", kolommen, "BehandelCategorieNummer", "BehandelCategorieCode", HelpTekst);
        }

        /// <summary>
        /// Returns false and builds nothing when there are no active standard types, so a caller
        /// can react before relying on the control. The load itself is synchronous even though the
        /// method is async; only MaakMcbAsync is awaited.
        /// </summary>
        public static async System.Threading.Tasks.Task<bool> mcbZorgmailStandaardTypesCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip HelpTekst)
        {
            if (dtZorgmailStandaardType.Rows.Count == 0)
            {
                dtZorgmailStandaardType = DataTabellen.dtAlgemeen(string.Concat("Select * from BS", clsProgram.VestigingString, "ZorgmailtjesStandaardTypes where ZorgmailStandaardTypeActief = true order by ZorgmailStandaardTypeCode"));
            }
            if (dtZorgmailStandaardType.Rows.Count == 0)
            {
                return false;
            }
            string[,] kolommen = new string[,] { { "ZorgmailStandaardTypeNummer", "Type", "0" }, { "ZorgmailStandaardTypeCode", "Type", "20" }, { "ZorgmailStandaardTypeOmschrijving", "Omschrijving", "200" } };
            await Formulier.MaakMcbAsync(Voorbeeld, dtZorgmailStandaardType, "mcbZorgmailStandaardType", kolommen, "ZorgmailStandaardTypeNummer", "ZorgmailStandaardTypeOmschrijving", HelpTekst);
            return true;
        }

        /// <summary>
        /// Same shape as the types method above: a synchronous load of the active standard mails
        /// into the cache, false when none exist, and otherwise an awaited MaakMcbAsync under the
        /// name mcbZorgmailStandaardMail.
        /// </summary>
        public static async System.Threading.Tasks.Task<bool> mcbZorgmailStandaardMailsCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip HelpTekst)
        {
            if (dtZorgmailStandaard.Rows.Count == 0)
            {
                dtZorgmailStandaard = DataTabellen.dtAlgemeen(string.Concat("Select * from BS", clsProgram.VestigingString, "ZorgmailtjesStandaard where ZorgmailStandaardActief = true order by ZorgmailStandaardNaam"));
            }
            if (dtZorgmailStandaard.Rows.Count == 0)
            {
                return false;
            }
            string[,] kolommen = new string[,] { { "ZorgmailStandaardNummer", "Mail", "0" }, { "ZorgmailStandaardNaam", "Naam", "200" }, { "ZorgmailStandaardOnderwerp", "Onderwerp", "100" }, { "ZorgmailStandaardInhoud", "Inhoud", "100" } };
            await Formulier.MaakMcbAsync(Voorbeeld, dtZorgmailStandaard, "mcbZorgmailStandaardMail", kolommen, "ZorgmailStandaardNummer", "ZorgmailStandaardNaam", HelpTekst);
            return true;
        }

        /// <summary>
        /// VerwijzerCode is both the first column and the first of the two column names passed on;
        /// the table has no separate number column in the spec. The table name has no vestiging
        /// part, so all vestigingen share these types.
        /// </summary>
        public static async System.Threading.Tasks.Task mcbDoorverwijzerTypeCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip HelpTekst)
        {
            if (dtDoorverwijzerTypes.Rows.Count == 0)
            {
                dtDoorverwijzerTypes = await DataTabellen.dtAlgemeenAsync("Select * from BSccDoorverwijzerTypes order by VerwijzerCode");
            }
            string[,] kolommen = new string[,] { { "VerwijzerCode", "Code", "20" }, { "VerwijzerOmschrijving", "Omschrijving", "500" }, { "VerwijzerToelichting", "Toelichting", "500" } };
            await Formulier.MaakMcbAsync(Voorbeeld, dtDoorverwijzerTypes, "mcbDoorverwijzerType", kolommen, "VerwijzerCode", "VerwijzerOmschrijving", HelpTekst);
        }

        /// <summary>
        /// Builds the two-row table in code the first time it is used: type 1 Veld and type 2
        /// Keuzelijst. Later calls find the rows and reuse them. Both entries in kolommen have the
        /// heading Type.
        /// </summary>
        public static async System.Threading.Tasks.Task mcbPatientBladwijzerDefinitieTypesCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip HelpTekst)
        {
            if (dtPatientBladwijzerDefinitieTypes.Rows.Count == 0)
            {
                dtPatientBladwijzerDefinitieTypes.Columns.Add("BladwijzerDefinitieTypeNummer", typeof(int));
                dtPatientBladwijzerDefinitieTypes.Columns.Add("BladwijzerDefinitieTypeOmschrijving", typeof(string));
                dtPatientBladwijzerDefinitieTypes.Rows.Add(new object[] { 1, "Veld" });
                dtPatientBladwijzerDefinitieTypes.Rows.Add(new object[] { 2, "Keuzelijst" });
            }
            string[,] kolommen = new string[,] { { "BladwijzerDefinitieTypeNummer", "Type", "0" }, { "BladwijzerDefinitieTypeOmschrijving", "Type", "50" } };
            await Formulier.MaakMcbAsync(Voorbeeld, dtPatientBladwijzerDefinitieTypes, "mcbPatientBladwijzerDefinitieTypes", kolommen, "BladwijzerDefinitieTypeNummer", "BladwijzerDefinitieTypeOmschrijving", HelpTekst);
        }

        /// <summary>
        /// No cache: the contract groups are queried on each call, newest DatumVan first, and the
        /// result goes straight into MaakMcbAsync.
        /// </summary>
        public static async System.Threading.Tasks.Task mcbContractGroepCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip HelpTekst)
        {
            string[,] kolommen = new string[,] { { "ZKVContractGroepNummer", "Nummer", "0" }, { "ZKVContractGroepOmschrijving", "Groep", "250" }, { "DatumVan", "Van", "50" }, { "DatumTot", "Tot", "50" } };
            await Formulier.MaakMcbAsync(Voorbeeld, await DataTabellen.dtAlgemeenAsync("Select * from BS" + clsProgram.VestigingString + "ZKVContractGroepen order by DatumVan DESC"), "mcbContractGroep", kolommen, "ZKVContractGroepNummer", "ZKVContractGroepOmschrijving", HelpTekst);
        }

        /// <summary>
        /// Lists the authorities whose category is granted in the current vestiging, with their
        /// category code, sorted by category and then authority. The query runs on every call.
        /// </summary>
        public static async System.Threading.Tasks.Task mcbBevoegdhedenCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip HelpTekst)
        {
            // For each category, BCVGranted is the vestiging-specific grant when one exists for
            // the current vestiging, and otherwise the category's own CategorieVestiging value.
            // BCVNummer is that setting's number, or 0 without one. Example: a category with
            // CategorieVestiging false but a vestiging row granting true gets BCVGranted true;
            // with no vestiging row it stays false.
            string queryString = "Select Categorieen.*, if(isnull(Vestiging.BevoegdheidCategorieVestigingGranted), CategorieVestiging, Vestiging.BevoegdheidCategorieVestigingGranted) as BCVGranted  , if(isnull(Vestiging.BevoegdheidCategorieVestigingNummer), 0, Vestiging.BevoegdheidCategorieVestigingNummer) as BCVNummer  from BSccBevoegdheidCategorieen as Categorieen  left outer join (Select * from BSccBevoegdheidCategorieVestiging where BevoegdheidVestigingNummer = " + Program.Vestiging.ToString() + ") as Vestiging  on Categorieen.CategorieNummer = Vestiging.BevoegdheidCategorieNummer";
            // Each authority is joined to its category and then to the derived table above. Only
            // authorities whose category has BCVGranted true remain.
            DataTable dtBevoegdheden = await DataTabellen.dtAlgemeenAsync("Select BevoegdheidNummer, BevoegdheidCode, BevoegdheidText, BSccBevoegdheidCategorieen.CategorieCode from " +
                " BSccBevoegdheden inner join BSccBevoegdheidCategorieen " +
                " on BSccBevoegdheden.CategorieNummer = BSccBevoegdheidCategorieen.CategorieNummer " +
                " left outer join (" + queryString + ") as Categorieen " +
                " on BSccBevoegdheidCategorieen.CategorieNummer = Categorieen.CategorieNummer " +
                " where BCVGranted = true " +
                " order by CategorieCode, BevoegdheidCode;");
            string[,] kolommen = new string[,] { { "BevoegdheidNummer", "Nummer", "0" }, { "CategorieCode", "CAT", "50" }, { "BevoegdheidCode", "BEV", "100" }, { "BevoegdheidText", "Omschrijving", "300" } };
            await Formulier.MaakMcbAsync(Voorbeeld, dtBevoegdheden, "mcbBevoegdheden", kolommen, "BevoegdheidNummer", "BevoegdheidCode", HelpTekst);
        }

        /// <summary>
        /// Gets the active payment methods from the data layer, called with false, and passes a
        /// copy, so the control does not share a table instance with that result. There is no cache
        /// in this class.
        /// </summary>
        public static async System.Threading.Tasks.Task mcbBetalingsWijzeCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip HelpTekst)
        {
            string[,] kolommen = new string[,] { { "BetalingswijzeNummer", "Nummer", "0" }, { "BetalingswijzeOmschrijvingVerplicht", "Verplicht", "0" }, { "BetalingswijzeIdeal", "Ideal", "0" }, { "BetalingswijzeCode", "Code", "40" }, { "BetalingswijzeOmschrijving", "Omschrijving", "200" }, { "BetalingswijzeDefault", "Default", "50" }, { "BetalingswijzeGrootboek", "Grootboek", "50" } };
            DataTable dtBetalingswijzenActief = (await BeterSysDataLayer.Betalingswijzen.Betalingswijzen.dtBetalingswijzenActief(false)).Copy();
            await Formulier.MaakMcbAsync(Voorbeeld, dtBetalingswijzenActief, "mcbBetalingsWijze", kolommen, "BetalingswijzeNummer", "BetalingswijzeCode", HelpTekst);
        }

        /// <summary>
        /// Loads the administrations once into the static field and hands a copy to MaakMcbAsync.
        /// The local dtAdministraties hides the field, which is why the field is written as
        /// McbClass.dtAdministraties. AdministratieCode is passed for both column-name arguments.
        /// </summary>
        public static async System.Threading.Tasks.Task mcbAdministratieCreate(Form Formulier, ZendatixTextBox tbVoorbeeld, ToolTip ttHelpTekst)
        {
            if (McbClass.dtAdministraties.Rows.Count == 0)
            {
                McbClass.dtAdministraties = await DataTabellen.dtAlgemeenAsync("Select * from BS" + clsProgram.VestigingString + "Administraties order by AdministratieCode");
            }
            string[,] kolommen = new string[,] { { "AdministratieCode", "Code", "30" }, { "AdministratieNaam", "Administratie", "200" }, { "AdministratieDagboekOntvangsten", "Ontvangsten", "0" }, { "AdministratieCurrent", "Huidig", "30" }, { "AdministratieJaar", "Jaar", "0" }, { "AdministratieVerzekerdeZorg", "VZ", "30" } };
            DataTable dtAdministraties = McbClass.dtAdministraties.Copy();
            await Formulier.MaakMcbAsync(tbVoorbeeld, dtAdministraties, "mcbAdministratie", kolommen, "AdministratieCode", "AdministratieCode", ttHelpTekst);
        }

        /// <summary>
        /// Reloads when the cache has no columns or no rows, which covers both a cleared and a
        /// replaced table. An empty result still produces a control, after a message asking to
        /// define the debtors first. The cache itself, not a copy, is passed on.
        /// </summary>
        public static async System.Threading.Tasks.Task mcbZKVDebiteurenCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip HelpTekst, bool AlleenActief = true)
        {
            if ((dtZKVDebiteuren.Columns.Count == 0) || (dtZKVDebiteuren.Rows.Count == 0))
            {
                dtZKVDebiteuren = await DataTabellen.dtAlgemeenAsync("Select * from BS" + clsProgram.VestigingString + "ZKVDebiteuren order by ZKVDebiteurAVCode");
            }
            if (dtZKVDebiteuren.Rows.Count == 0)
            {
                ZendatixMessageBoxNew.Show("Definieer eerst de ZKV Debiteuren", "", MessageBoxButtons.OK, MessageBoxIcon.None);
            }
            string[,] kolommen = new string[,] { { "ZKVDebiteurNummer", "Nummer", "0" }, { "ZKVDebiteurAVCode", "AVCode", "30" }, { "ZKVDebiteurNaam", "Naam", "250" } };
            await Formulier.MaakMcbAsync(Voorbeeld, dtZKVDebiteuren, "mcbZKVDebiteuren", kolommen, "ZKVDebiteurNummer", "ZKVDebiteurAVCode", HelpTekst);
        }

        /// <summary>
        /// Caches the full ICD10 list once, then shows the codes for one specialism and one DBC
        /// diagnosis. The query adds DBCDiagnoseNummeriek, an unsigned cast of DBCDiagnose, so the
        /// filter compares numbers: a stored "042" becomes 42 and matches DBCDiagnose 42. With no
        /// match, a message is shown and no control is built.
        /// </summary>
        public static async System.Threading.Tasks.Task mcbICD10Create(Form Formulier, ZendatixTextBox Voorbeeld, string Specialisme, int DBCDiagnose, ToolTip HelpTekst)
        {
            if (dtICD10Coderingen.Columns.Count == 0 || dtICD10Coderingen.Rows.Count == 0)
            {
                dtICD10Coderingen = await DataTabellen.dtAlgemeenAsync("Select *, Cast(DBCDiagnose as Unsigned) as DBCDiagnoseNummeriek from BSccICD10Diagnose order by ICD10Omschrijving, DBCDiagnose");
            }
            if (dtICD10Coderingen.Rows.Count == 0)
            {
                ZendatixMessageBoxNew.Show("Geen ICD10 Coderingen", "", MessageBoxButtons.OK, MessageBoxIcon.None);
            }
            else
            {
                // If Select throws, the empty catch below leaves this new, column-less table in
                // place with maakMcb still true, and that table is what MaakMcbAsync then
                // receives.
                DataTable table = new DataTable();
                bool maakMcb = true;
                try
                {
                    // Specialisme is placed between single quotes as given, without SqlTekst. For
                    // "ABC" and 42 the filter reads ICD10Specialisme ='ABC' and
                    // DBCDiagnoseNummeriek = 42.
                    string filterString = "ICD10Specialisme ='" + Specialisme + "' and DBCDiagnoseNummeriek = " + DBCDiagnose.ToString();
                    DataRow[] rowArray = dtICD10Coderingen.Select(filterString);
                    if (rowArray.GetUpperBound(0) > -1)
                    {
                        table = rowArray.CopyToDataTable<DataRow>();
                    }
                    else
                    {
                        ZendatixMessageBoxNew.Show("Geen ICD10 codering gevonden bij deze diagnose, overleg met Zendatix Consultancy", "", MessageBoxButtons.OK, MessageBoxIcon.None);
                        maakMcb = false;
                    }
                }
                catch
                {
                }
                if (maakMcb)
                {
                    string[,] kolommen = new string[,] { { "ICD10Nummer", "Nummer", "0" }, { "ICD10Omschrijving", "Omschrijving", "300" }, { "ICD10Code", "Code", "50" } };
                    await Formulier.MaakMcbAsync(Voorbeeld, table, "mcbICD10", kolommen, "ICD10Nummer", "ICD10Omschrijving", HelpTekst);
                }
            }
        }

        /// <summary>
        /// Loads the active question lists flagged for appointments, reloading only when the cache
        /// has no columns. VerversStamtabellen replaces this table with a new one, which has no
        /// columns, so a reset leads to a new query. The cache is passed directly to the
        /// synchronous MaakMcb.
        /// </summary>
        public static async System.Threading.Tasks.Task mcbQuestionListsAppointmetCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip ttHelpTekst)
        {
            if (dtQuestionListsAppointment.Columns.Count == 0)
            {
                dtQuestionListsAppointment = await DataTabellen.dtAlgemeenAsync("Select * from BS" + clsProgram.VestigingString + "QuestionLists where QuestionListActive = true and QuestionListAppointment = true");
            }
            string[,] kolommen = new string[,] { { "QuestionListNumber", "Nummer", "0" }, { "QuestionListName", "Vragenlijst", "200" } };
            Formulier.MaakMcb(Voorbeeld, dtQuestionListsAppointment, "mcbQuestionListsAppointment", kolommen, "QuestionListNumber", "QuestionListName", ttHelpTekst);
        }

        /// <summary>
        /// Loads all question types into the shared cache once and filters a copy when Actief is
        /// set. When no type is active, an empty Clone is used, because CopyToDataTable throws on
        /// no rows. The local dtQuestionTypes hides the field, hence the McbClass prefix on the
        /// field.
        /// </summary>
        public static async System.Threading.Tasks.Task mcbQuestionTypesCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip ttHelpTekst, bool Actief = true)
        {
            if (McbClass.dtQuestionTypes.Columns.Count == 0 || McbClass.dtQuestionTypes.Rows.Count == 0)
            {
                McbClass.dtQuestionTypes = await DataTabellen.dtAlgemeenAsync("Select * from BSccQuestionTypes order by QuestionTypeDescription");
            }
            DataTable dtQuestionTypes = McbClass.dtQuestionTypes.Copy();
            if (Actief)
            {
                DataRow[] tempQuestionTypes = McbClass.dtQuestionTypes.Select("QuestionTypeActive = true");
                dtQuestionTypes = tempQuestionTypes.GetUpperBound(0) > -1 ? tempQuestionTypes.CopyToDataTable<DataRow>() : McbClass.dtQuestionTypes.Clone();
            }
            string[,] kolommen = new string[,] { { "QuestionType", "Type", "50" }, { "QuestionTypeDescription", "Omschrijving", "250" }, { "QuestionTypeAnswers", "Answers", "20" } };
            Formulier.MaakMcb(Voorbeeld, dtQuestionTypes, "mcbQuestionTypes", kolommen, "QuestionType", "QuestionTypeDescription", ttHelpTekst);
        }

        /// <summary>
        /// Turns the column names of the patient-data table into a one-column list of field names.
        /// Each name becomes a row, and Fieldname serves as both column-name arguments.
        /// </summary>
        public static async System.Threading.Tasks.Task mcbQuestionListPatientDataFieldCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip ttHelpTekst)
        {
            if (dtQuestionPatientData.Columns.Count == 0)
            {
                // Limit 0,1 fetches at most one row. Only the column names are used, so the list
                // works even when the table holds no data.
                dtQuestionPatientData = await DataTabellen.dtAlgemeenAsync("Select * from BS" + clsProgram.VestigingString + "QuestionListPatientData Limit 0,1");
            }
            DataTable table = new DataTable();
            table.Columns.Add(new DataColumn("Fieldname", typeof(string)));
            // The loop starts at 1 and skips the first column. Columns K, A and B therefore yield
            // the rows A and B.
            for (int i = 1; i < dtQuestionPatientData.Columns.Count; i++)
            {
                table.Rows.Add(new object[] { dtQuestionPatientData.Columns[i].ColumnName });
            }
            string[,] kolommen = new string[,] { { "Fieldname", "Veld", "200" } };
            Formulier.MaakMcb(Voorbeeld, table, "mcbQuestionListPatientDataField", kolommen, "Fieldname", "Fieldname", ttHelpTekst);
        }

        /// <summary>
        /// Builds the question-list choices from a cache in up to three steps: active only, one
        /// type only, and an extra Geen vragenlijst row with number 0. When Actief is set but no
        /// list is active, the full copy is kept rather than an empty table. The type filter runs
        /// both before and after the extra row is added.
        /// </summary>
        public static async System.Threading.Tasks.Task mcbQuestionListsCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip ttHelpTekst, bool Actief = true, bool AddNoQuestionList = false, int QuestionlistType = 0)
        {
            if (McbClass.dtQuestionLists.Columns.Count == 0 || McbClass.dtQuestionLists.Rows.Count == 0)
            {
                McbClass.dtQuestionLists = await DataTabellen.dtAlgemeenAsync("Select * from BS" + clsProgram.VestigingString + "QuestionLists order by QuestionListName");
            }
            DataTable dtQuestionLists = McbClass.dtQuestionLists.Copy();
            if (Actief && (McbClass.dtQuestionLists.Rows.Count > 0))
            {
                DataRow[] tempQuestionLists = McbClass.dtQuestionLists.Select("QuestionListActive = true");
                if (tempQuestionLists.GetUpperBound(0) > -1)
                {
                    dtQuestionLists = tempQuestionLists.CopyToDataTable<DataRow>();
                }
            }
            // A QuestionlistType of 0 or less means no type filter. For type 2 the filter reads
            // QuestionListType = 2, and no match leaves an empty Clone.
            if (QuestionlistType > 0)
            {
                DataRow[] tempQuestionLists = dtQuestionLists.Select("QuestionListType = " + QuestionlistType.ToString());
                dtQuestionLists = tempQuestionLists.GetUpperBound(0) > -1 ? tempQuestionLists.CopyToDataTable<DataRow>() : dtQuestionLists.Clone();
            }
            if (AddNoQuestionList)
            {
                DataRow row = dtQuestionLists.NewRow();
                // The string "0" is converted to the column's type when stored. The row sets no
                // QuestionListType, so when a type filter follows, it keeps this row only if that
                // column's default value equals the requested type.
                row["QuestionListNumber"] = "0";
                row["QuestionListName"] = "Geen vragenlijst";
                row["QuestionListDescription"] = "Geen vragenlijst van toepassing";
                dtQuestionLists.Rows.Add(row);
            }
            if (QuestionlistType > 0)
            {
                DataRow[] tempQuestionLists = dtQuestionLists.Select("QuestionListType = " + QuestionlistType.ToString());
                dtQuestionLists = tempQuestionLists.GetUpperBound(0) > -1 ? tempQuestionLists.CopyToDataTable<DataRow>() : dtQuestionLists.Clone();
            }
            string[,] kolommen = new string[,] { { "QuestionListNumber", "Lijst", "0" }, { "QuestionListName", "Naam", "150" }, { "QuestionListDescription", "Omschrijving", "300" }, { "QuestionListActive", "Actief", "0" } };
            Formulier.MaakMcb(Voorbeeld, dtQuestionLists, "mcbQuestionLists", kolommen, "QuestionListNumber", "QuestionListName", ttHelpTekst);
        }

        /// <summary>
        /// Loads the non-response types once, on zero rows, and passes the cache itself to MaakMcb,
        /// keyed on QuestionNonResponseType.
        /// </summary>
        public static async System.Threading.Tasks.Task mcbQuestionNonResponseTypesCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip ttHelpTekst)
        {
            if (dtQuestionNonResponseTypes.Rows.Count == 0)
            {
                dtQuestionNonResponseTypes = await DataTabellen.dtAlgemeenAsync("Select * from BS" + clsProgram.VestigingString + "QuestionNonResponseTypes ");
            }
            string[,] kolommen = new string[,] { { "QuestionNonResponseType", "Type", "0" }, { "QuestionNonResponseTypeCode", "Code", "50" }, { "QuestionNonResponseTypeDescription", "Omschrijving", "250" } };
            Formulier.MaakMcb(Voorbeeld, dtQuestionNonResponseTypes, "mcbQuestionNonResponseTypes", kolommen, "QuestionNonResponseType", "QuestionNonResponseTypeCode", ttHelpTekst);
        }

        /// <summary>
        /// Loads all question-list types into the cache once. With Actief set, a copy holding the
        /// active types is used. If none is active, the full copy stays in place instead of an
        /// empty table.
        /// </summary>
        public static async System.Threading.Tasks.Task mcbQuestionListTypesCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip ttHelpTekst, bool Actief = true)
        {
            if (McbClass.dtQuestionListTypes.Rows.Count == 0)
            {
                McbClass.dtQuestionListTypes = await DataTabellen.dtAlgemeenAsync("Select * from BS" + clsProgram.VestigingString + "QuestionListTypes  order by QuestionListTypeCode");
            }
            DataTable dtQuestionListTypes = McbClass.dtQuestionListTypes.Copy();
            if (Actief)
            {
                DataRow[] tempQuestionListTypes = McbClass.dtQuestionListTypes.Select("QuestionListTypeActive = true");
                if (tempQuestionListTypes.GetUpperBound(0) > -1)
                {
                    dtQuestionListTypes = tempQuestionListTypes.CopyToDataTable<DataRow>();
                }
            }
            string[,] kolommen = new string[,] { { "QuestionListType", "Type", "0" }, { "QuestionListTypeCode", "Code", "50" }, { "QuestionListTypeDescription", "Omschrijving", "250" } };
            Formulier.MaakMcb(Voorbeeld, dtQuestionListTypes, "mcbQuestionListTypes", kolommen, "QuestionListType", "QuestionListTypeCode", ttHelpTekst);
        }

        /// <summary>
        /// With Actief false the query always runs without the active condition and overwrites the
        /// shared cache with all types. A later call with Actief true that finds rows and columns
        /// reuses that cache without filtering. With Actief true and an empty cache, only active
        /// types are loaded. The control name can be chosen through mcbNaam.
        /// </summary>
        public static async System.Threading.Tasks.Task mcbIDTypesCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip ttHelpTekst, string mcbNaam = "mcbIDTypes", bool Actief = true)
        {
            if (dtPatientIdenticatieType.Rows.Count == 0 || dtPatientIdenticatieType.Columns.Count == 0 || !Actief)
            {
                string sqlStatement = "Select * from BS" + clsProgram.VestigingString + "PatientIdentificatieType";
                if (Actief)
                {
                    sqlStatement += " where PatientIdentificatieTypeActief = true ";
                }
                sqlStatement += " order by PatientIdentificatieTypeCode";
                dtPatientIdenticatieType = await DataTabellen.dtAlgemeenAsync(sqlStatement);
            }
            string[,] kolommen = new string[,] { { "PatientIdentificatieTypeNummer", "Nummer", "0" }, { "PatientIdentificatieTypeCode", "Code", "50" }, { "PatientIdentificatieTypeOmschrijving", "Omschrijving", "300" } };
            Formulier.MaakMcb(Voorbeeld, dtPatientIdenticatieType, mcbNaam, kolommen, "PatientIdentificatieTypeNummer", "PatientIdentificatieTypeCode", ttHelpTekst);
        }

        /// <summary>
        /// Loads the active senders that are not marked as backup, synchronously. The reload test
        /// checks the column count only, and the cache itself goes to MaakMcb.
        /// </summary>
        public static void mcbZorgmailAfzenderCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip ttHelpTekst)
        {
            if (dtZorgmailAfzender.Columns.Count == 0)
            {
                dtZorgmailAfzender = DataTabellen.dtAlgemeen(string.Concat("Select * from BS", clsProgram.VestigingString, "ZorgmailAfzender where ZorgmailAfzenderActief = true and ZorgmailAfzenderBackup = false"));
            }
            string[,] kolommen = new string[,] { { "ZorgmailAfzenderNummer", "Nummer", "0" }, { "ZorgmailAfzenderID", "ID", "0" }, { "ZorgmailAfzenderNaam", "Naam", "250" }, { "ZorgmailAfzenderDefault", "Default", "0" }, { "ZorgmailAfzenderPlaats", "Plaats", "50" } };
            Formulier.MaakMcb(Voorbeeld, dtZorgmailAfzender, "mcbZorgmailAfzender", kolommen, "ZorgmailAfzenderNummer", "ZorgmailAfzenderNaam", ttHelpTekst);
        }

        /// <summary>
        /// Caches the active stofnamen once, on zero columns or rows, and passes a copy. The
        /// overload below with a bool in third place queries on every call instead and can include
        /// inactive names; C# picks between the two by the type of the third argument.
        /// </summary>
        public static void mcbReceptStofnaamCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip ttHelpTekst)
        {
            string[,] kolommen = new string[,] { { "ReceptStofnaamNummer", "Nummer", "0" }, { "ReceptStofnaam", "Stofnaam", "100" } };
            if (McbClass.dtReceptStofnaam.Columns.Count == 0 || McbClass.dtReceptStofnaam.Rows.Count == 0)
            {
                McbClass.dtReceptStofnaam = DataTabellen.dtAlgemeen("Select * from BS" + clsProgram.VestigingString + "ReceptStofnaam where ReceptStofnaamActief = true order by ReceptStofnaam");
            }
            DataTable dtReceptStofnaam = McbClass.dtReceptStofnaam.Copy();
            Formulier.MaakMcb(Voorbeeld, dtReceptStofnaam, "mcbReceptStofnaam", kolommen, "ReceptStofnaamNummer", "ReceptStofnaam", ttHelpTekst);
        }

        /// <summary>
        /// The cache holds the toediening rows of one stofnaam only, because the query filters on
        /// StofnaamNummer. It is reloaded when it is empty or holds no row for the requested
        /// stofnaam. For example, a call for 7 followed by one for 9 replaces the rows of 7 with
        /// those of 9. A copy is passed on.
        /// </summary>
        public static async System.Threading.Tasks.Task mcbReceptStofnaamToedieningCreate(Form Formulier, ZendatixTextBox Voorbeeld, int StofnaamNummer, ToolTip ttHelpTekst)
        {
            string[,] kolommen = new string[,] { { "ReceptToedieningNummer", "Nummer", "0" }, { "ReceptToedieningText", "Toediening", "250" } };
            if (dtReceptStofnaamToediening.Columns.Count == 0 || dtReceptStofnaamToediening.Rows.Count == 0 || dtReceptStofnaamToediening.Select("ReceptStofnaamNummer = " + StofnaamNummer.ToString()).Length == 0)
            {
                dtReceptStofnaamToediening = await DataTabellen.dtAlgemeenAsync("Select * from BS" + clsProgram.VestigingString + "ReceptToediening where ReceptStofnaamNummer = " + StofnaamNummer.ToString() + " and ReceptToedieningActief = true order by ReceptToedieningText");
            }
            DataTable dt = dtReceptStofnaamToediening.Copy();
            Formulieren.MaakMcb(Formulier, Voorbeeld, dt, "mcbReceptStofnaamToediening", kolommen, "ReceptToedieningNummer", "ReceptToedieningText", ttHelpTekst);
        }

        /// <summary>
        /// Unlike the toediening cache, this one holds the strengths of all stofnamen and is
        /// filtered per call. No match gives an empty Clone with the same columns.
        /// </summary>
        public static async System.Threading.Tasks.Task mcbReceptStofnaamSterkteCreate(Form Formulier, ZendatixTextBox Voorbeeld, int StofnaamNummer, ToolTip ttHelpTekst)
        {
            string[,] kolommen = new string[,] { { "ReceptStofnaamSterkteNummer", "Nummer", "0" }, { "ReceptStofnaamSterkte", "Sterkte", "100" } };
            if (dtReceptStofnaamSterkte.Columns.Count == 0 || dtReceptStofnaamSterkte.Rows.Count == 0)
            {
                dtReceptStofnaamSterkte = await DataTabellen.dtAlgemeenAsync("Select * from BS" + clsProgram.VestigingString + "ReceptStofnaamSterkte order by ReceptStofnaamNummer");
            }
            string selectstring = "ReceptStofnaamNummer = " + StofnaamNummer.ToString();
            DataRow[] rowArray = dtReceptStofnaamSterkte.Select(selectstring);
            DataTable dt = dtReceptStofnaamSterkte.Clone();
            if (rowArray.GetUpperBound(0) > -1)
            {
                dt = rowArray.CopyToDataTable<DataRow>();
            }
            Formulieren.MaakMcb(Formulier, Voorbeeld, dt, "mcbReceptStofnaamSterkte", kolommen, "ReceptStofnaamSterkteNummer", "ReceptStofnaamSterkte", ttHelpTekst);
        }

        /// <summary>
        /// Same scheme as the strengths above: all forms are cached once, the rows of
        /// StofnaamNummer are copied out, and an empty Clone stands in when there are none.
        /// </summary>
        public static async System.Threading.Tasks.Task mcbReceptStofnaamVormCreate(Form Formulier, ZendatixTextBox Voorbeeld, int StofnaamNummer, ToolTip ttHelpTekst)
        {
            string[,] kolommen = new string[,] { { "ReceptStofnaamVormNummer", "Nummer", "0" }, { "ReceptStofnaamVormCode", "Code", "50" }, { "ReceptStofnaamVormTekst", "Omschrijving", "250" } };
            if (dtReceptStofnaamVorm.Columns.Count == 0 || dtReceptStofnaamVorm.Rows.Count == 0)
            {
                dtReceptStofnaamVorm = await DataTabellen.dtAlgemeenAsync("Select * from BS" + clsProgram.VestigingString + "ReceptStofnaamVorm order by ReceptStofnaamNummer");
            }
            string selectstring = "ReceptStofnaamNummer = " + StofnaamNummer.ToString();
            DataRow[] rowArray = dtReceptStofnaamVorm.Select(selectstring);
            DataTable dt = dtReceptStofnaamVorm.Clone();
            if (rowArray.GetUpperBound(0) > -1)
            {
                dt = rowArray.CopyToDataTable<DataRow>();
            }
            Formulieren.MaakMcb(Formulier, Voorbeeld, dt, "mcbReceptStofnaamVorm", kolommen, "ReceptStofnaamVormNummer", "ReceptStofnaamVormCode", ttHelpTekst);
        }

        /// <summary>
        /// No cache: the active e-mail types come from a table without a vestiging part and go
        /// straight into MaakMcb.
        /// </summary>
        public static void mcbEmailTypesCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip ttHelpTekst)
        {
            string[,] kolommen = new string[,] { { "EmailTypeNummer", "Type", "0" }, { "EmailTypeNaam", "Naam", "100" }, { "EmailTypeOmschrijving", "Omschrijving", "400" } };
            Formulieren.MaakMcb(Formulier, Voorbeeld, DataTabellen.dtAlgemeen("Select * from BSccEmailTypes where EmailTypeActief = true order by EmailTypeNaam "), "mcbEmailTypes", kolommen, "EmailTypeNummer", "EmailTypeNaam", ttHelpTekst);
        }

        /// <summary>
        /// Lists a patient's active documents, newest DocumentNummer first. With
        /// AlleenWordDocumenten, only rows with Word true are kept. The query runs on every call.
        /// </summary>
        public static async System.Threading.Tasks.Task mcbPatientBrievenCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip ttHelpTekst, int PatientNummer, bool AlleenWordDocumenten = false)
        {
            string queryString = "Select * from BS" + clsProgram.VestigingString + "Documenten where PatientNummer = " + PatientNummer.ToString() + " and NonActief = false ";
            if (AlleenWordDocumenten)
            {
                queryString += " and Word = true ";
            }
            queryString += " order by DocumentNummer DESC";
            DataTable dtBrieven = await DataTabellen.dtAlgemeenAsync(queryString);
            string[,] kolommen = new string[,] { { "DocumentNummer", "Doc", "0" }, { "DocBetreft", "Betreft", "250" }, { "DocDatum", "Datum", "50" } };
            await Formulier.MaakMcbAsync(Voorbeeld, dtBrieven, "mcbPatientBrieven", kolommen, "DocumentNummer", "DocBetreft", ttHelpTekst);
        }

        /// <summary>
        /// Reloads when the cached table belongs to no DataSet or has no rows. An EmailType of -1
        /// or lower shows every subject; otherwise only the subjects of that type are shown, and an
        /// empty Clone is used when there are none. The control name can be chosen through naamMCB.
        /// </summary>
        public static async System.Threading.Tasks.Task mcbEmailCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip ttHelpTekst, int EmailType = -1, string naamMCB = "mcbEmail")
        {
            if ((dtEmail.DataSet == null) || (dtEmail.Rows.Count == 0))
            {
                dtEmail = await DataTabellen.dtAlgemeenAsync("Select * from BS" + clsProgram.VestigingString + "EMailOnderwerpen order by OnderwerpOmmschrijving");
            }
            DataTable dt = dtEmail.Copy();
            if (EmailType > -1)
            {
                DataRow[] tempEmail = dtEmail.Select("EmailType = " + EmailType.ToString());
                if (tempEmail.GetUpperBound(0) > -1)
                {
                    dt = tempEmail.CopyToDataTable<DataRow>();
                }
                else
                {
                    dt = dtEmail.Clone();
                }
            }
            string[,] kolommen = new string[,] { { "OnderwerpNummer", "Nummer", "0" }, { "OnderwerpOmmschrijving", "Omschrijving", "200" }, { "HTMLTekst", "HTML", "0" }, { "IsHTML", "IsHTML", "10" } };
            await Formulier.MaakMcbAsync(Voorbeeld, dt, naamMCB, kolommen, "OnderwerpNummer", "OnderwerpOmmschrijving", ttHelpTekst);
        }

        /// <summary>
        /// Declared async void, so callers cannot await it, and the control may appear after the
        /// caller has moved on. With no countries defined, a message is shown and the empty table
        /// is passed anyway, so the control still exists. With AlleenActief, a copy holding only
        /// active countries is used, or an empty Clone when none is active.
        /// </summary>
        public static async void mcbBuitenlandenCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip ttHelpTekst, string NaamMCB = "mcbBuitenland", bool AlleenActief = true)
        {
            string[,] kolommen = new string[,] { { "LandBuitenland", "Land", "0" }, { "LandOmschrijving", "Land", "50" }, { "LandToelichting", "Toelichting", "300" } };
            if (dtBuitenlanden.Columns.Count == 0 || dtBuitenlanden.Rows.Count == 0)
            {
                dtBuitenlanden = await DataTabellen.dtAlgemeenAsync("Select * from BS" + clsProgram.VestigingString + "Buitenlanden order by LandToelichting; ");
            }
            if (dtBuitenlanden.Rows.Count > 0)
            {
                DataTable buitenlanden = McbClass.dtBuitenlanden.Copy();
                if (AlleenActief)
                {
                    DataRow[] tempBuitenlanden = McbClass.dtBuitenlanden.Select("LandActief = true");
                    buitenlanden = tempBuitenlanden.GetUpperBound(0) > -1 ? tempBuitenlanden.CopyToDataTable<DataRow>() : McbClass.dtBuitenlanden.Clone();
                }
                await Formulier.MaakMcbAsync(Voorbeeld, buitenlanden, NaamMCB, kolommen, "LandBuitenland", "LandOmschrijving", ttHelpTekst);
            }
            else
            {
                ZendatixMessageBoxNew.Show("Definieer nog de landen waar patienten vandaan kunnen komen met stam/buitenland", "", MessageBoxButtons.OK, MessageBoxIcon.None);
                await Formulier.MaakMcbAsync(Voorbeeld, dtBuitenlanden, NaamMCB, kolommen, "LandBuitenland", "LandOmschrijving", ttHelpTekst);
            }
        }

        /// <summary>
        /// The table comes from the caller and is used as is. When it has a ZKVUzovi column, the
        /// spec gains a Uzovi column and ZorgSubTrajectZKV gets width 0 instead of 40.
        /// </summary>
        public static void mcbZKVZorgSubTrajectCreate(Form Formulier, ZendatixTextBox Voorbeeld, DataTable dtZKVInhoud, ToolTip ttHelpTekst)
        {
            string[,] kolommen = new string[,] { { "ZorgSubTrajectZKV", "ZKV", "40" }, { "ZKVRoepnaam", "Naam", "250" } };
            if (dtZKVInhoud.Columns.Contains("ZKVUzovi"))
            {
                kolommen = new string[,] { { "ZorgSubTrajectZKV", "ZKV", "0" }, { "ZKVUzovi", "Uzovi", "50" }, { "ZKVRoepnaam", "Naam", "250" } };
            }
            Formulieren.MaakMcb(Formulier, Voorbeeld, dtZKVInhoud, "mcbZKVZorgSubTraject", kolommen, "ZorgSubTrajectZKV", "ZKVRoepnaam", ttHelpTekst);
        }

        /// <summary>
        /// Reloads the active medicines when the cache is null or has no columns, and passes the
        /// cache itself. ReceptStofnaamNummer and the description columns are listed with width 0.
        /// </summary>
        public static void mcbPatientReceptMedicijnCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip ttHelpTekst)
        {
            if (dtPatientReceptMedicijn == null || dtPatientReceptMedicijn.Columns.Count == 0)
            {
                dtPatientReceptMedicijn = DataTabellen.dtAlgemeen("Select * from BS" + clsProgram.VestigingString + "ReceptMedicijn  where ReceptMedicijnActief = true  order by ReceptMedicijnNaam");
            }
            string[,] kolommen = new string[,] { { "ReceptMedicijnNummer", "Medicijn", "0" }, { "ReceptMedicijnNaam", "Medicijn", "400" }, { "ReceptStofnaamNummer", "Stofnaam", "0" }, { "ReceptMedicijnOmschrijving", "Omschrijving", "0" }, { "ReceptMedicijnToelichting", "Toelichting", "0" } };
            Formulieren.MaakMcb(Formulier, Voorbeeld, dtPatientReceptMedicijn, "mcbPatientReceptMedicijn", kolommen, "ReceptMedicijnNummer", "ReceptMedicijnNaam", ttHelpTekst);
        }

        /// <summary>
        /// Lists the patient's care trajectories that are running on LopendOpDatum: started on or
        /// before that day, and not ended before it. A null end date is replaced by a far-future
        /// date in the SQL, so open trajectories count as running. Each diagnosis is joined by its
        /// code.
        /// </summary>
        public static void mcbPatientDOTZorgtrajectCreate(Form Formulier, ZendatixTextBox Voorbeeld, int PatientNummer, DateTime LopendOpDatum, ToolTip ttHelpTekst)
        {
            string dateString = ZendatixMySql.MaakMySqlDatum(LopendOpDatum);
            DataTable dtZorgtrajecten = DataTabellen.dtAlgemeen("Select * from BS" + clsProgram.VestigingString + "Zorgtrajecten as Zorgtrajecten inner join BSccDiagnose as Diagnose on Zorgtrajecten.HoofdDiagnoseCode = Diagnose.DiagnoseCode " +
                " where PatientNummer = " + PatientNummer.ToString() +
                " and ZorgTrajectStartDatum <= " + dateString +
                " and if(isnull(ZorgTrajectEindDatum), '2099-12-31', ZorgTrajectEindDatum) >= " + dateString);
            string[,] kolommen = new string[,] { { "ZorgtrajectNummer", "Nummer", "0" }, { "HoofdDiagnoseCode", "Code", "30" }, { "ZorgTrajectStartDatum", "Start", "50" }, { "SpecialismeCode", "Specialisme", "50" } };
            Formulieren.MaakMcb(Formulier, Voorbeeld, dtZorgtrajecten, "mcbPatientDOTZorgtraject", kolommen, "ZorgtrajectNummer", "", ttHelpTekst);
        }

        /// <summary>
        /// Like the toediening cache, this one holds the quantities of one stofnaam and is reloaded
        /// when it has no columns or no rows for the requested stofnaam. The filter's
        /// ReceptStofNaamNummer is resolved by DataTable's case-insensitive column lookup. The
        /// cache itself goes to MaakMcb.
        /// </summary>
        public static void mcbPatientReceptAantalCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip ttHelpTekst, int StofNaamNummer)
        {
            if (dtPatientReceptAantal.Columns.Count == 0 || dtPatientReceptAantal.Select("ReceptStofNaamNummer = " + StofNaamNummer.ToString()).Length == 0)
            {
                dtPatientReceptAantal = DataTabellen.dtAlgemeen("Select * from BS" + clsProgram.VestigingString + "ReceptAantal where ReceptStofNaamNummer = " + StofNaamNummer.ToString() + " order by ReceptAantalNaam");
            }
            string[,] kolommen = new string[,] { { "ReceptAantalNummer", "Nummer", "0" }, { "ReceptAantalNaam", "Aantal/Hoeveelheid", "400" }, { "ReceptStofnaamNummer", "Stofnaam", "30" }, { "ReceptAantalOmschrijving", "Omschrijving", "30" }, { "ReceptAantalToelichting", "Toelichting", "30" }, { "ReceptAantalDefault", "Default", "10" }, { "ReceptAantalDefaultAantal", "DefaultAantal", "10" } };
            Formulieren.MaakMcb(Formulier, Voorbeeld, dtPatientReceptAantal, "mcbPatientReceptAantal", kolommen, "ReceptAantalNummer", "ReceptAantalNaam", ttHelpTekst);
        }

        /// <summary>
        /// Loads once, on null or zero columns, all pharmacies whose ApotheekRoepnaam is not empty,
        /// in name order.
        /// </summary>
        public static void mcbApothekenCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip ttHelpTekst)
        {
            if (dtApotheken == null || dtApotheken.Columns.Count == 0)
            {
                dtApotheken = DataTabellen.dtAlgemeen("Select * from BSccApotheken where ApotheekRoepnaam != '' order by ApotheekRoepnaam;");
            }
            string[,] kolommen = new string[,] { { "ApotheekNummer", "Nummer", "0" }, { "ApotheekRoepnaam", "Naam", "100" }, { "ApotheekPlaats", "Plaats", "100" }, { "ApotheekPostcode", "Postcode", "0" }, { "ZorgmailAdres", "Zorgmail", "30" } };
            Formulieren.MaakMcb(Formulier, Voorbeeld, dtApotheken, "mcbApotheken", kolommen, "ApotheekNummer", "ApotheekRoepnaam", ttHelpTekst);
        }

        /// <summary>
        /// Uses its own cache of all toedieningen, separate from the one in
        /// mcbReceptStofnaamToedieningCreate. With an empty table it only shows a message. With
        /// StofNummer -1 nothing is built and no message appears. For any other number, the rows of
        /// that stofnaam are copied into a local table that hides the field, or a message is shown
        /// when there are none.
        /// </summary>
        public static void mcbPatientReceptToedieningCreate(Form Formulier, ZendatixTextBox Voorbeeld, int StofNummer, ToolTip ttHelpTekst)
        {
            if (dtPatientReceptToediening == null || dtPatientReceptToediening.Columns.Count == 0)
            {
                dtPatientReceptToediening = DataTabellen.dtAlgemeen("Select * from BS" + clsProgram.VestigingString + "ReceptToediening order by ReceptToedieningText;");
            }
            if (dtPatientReceptToediening.Rows.Count == 0)
            {
                ZendatixMessageBoxNew.Show("Er is nog geen toediening gemaakt, gebruik de knop nieuw", "", MessageBoxButtons.OK, MessageBoxIcon.None);
            }
            else
            {
                DataRow[] rowArray = dtPatientReceptToediening.Select("ReceptStofnaamNummer = " + StofNummer.ToString());
                if (StofNummer != -1)
                {
                    if (rowArray.GetUpperBound(0) == -1)
                    {
                        ZendatixMessageBoxNew.Show("Er is nog geen toediening gedefiëerd voor deze stofnaam, gebruik de knop nieuw", "", MessageBoxButtons.OK, MessageBoxIcon.None);
                    }
                    else
                    {
                        // The same Select is run again on the field, written with the McbClass
                        // prefix because the local variable hides it. It has rows, since the check
                        // above found some.
                        DataTable dtPatientReceptToediening = McbClass.dtPatientReceptToediening.Select("ReceptStofnaamNummer = " + StofNummer.ToString()).CopyToDataTable<DataRow>();
                        string[,] kolommen = new string[,] { { "ReceptToedieningNummer", "Nummer", "0" }, { "ReceptToedieningText", "Toediening", "400" }, { "ReceptToedieningStofNaam", "Stofnaam", "30" }, { "ReceptToedieningOmschrijving", "Omschrijving", "30" }, { "ReceptToedieningToelichting", "Toelichting", "30" } };
                        Formulieren.MaakMcb(Formulier, Voorbeeld, dtPatientReceptToediening, "mcbPatientReceptToediening", kolommen, "ReceptToedieningNummer", "ReceptToedieningText", ttHelpTekst);
                    }
                }
            }
        }

        /// <summary>
        /// When the vestiging has no active language codes, DataTabellen.CreateDefaultTaalcode is
        /// called and the same query runs once more. Taalcode serves as both column-name arguments.
        /// </summary>
        public static void mcbTaalcodeCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip ttHelpTekst)
        {
            string selectstring = "Select * from BS" + clsProgram.VestigingString + "Taalcodes where Actief = true order by Taalcode;";
            DataTable dtTaalcodes = DataTabellen.dtAlgemeen(selectstring);
            if (dtTaalcodes.Rows.Count == 0)
            {
                DataTabellen.CreateDefaultTaalcode();
                dtTaalcodes = DataTabellen.dtAlgemeen(selectstring);
            }
            string[,] kolommen = new string[,] { { "Taalcode", "Code", "50" }, { "Omschrijving", "Omschrijving", "300" } };
            Formulieren.MaakMcb(Formulier, Voorbeeld, dtTaalcodes, "mcbTaalcode", kolommen, "Taalcode", "Taalcode", ttHelpTekst);
        }

        /// <summary>
        /// Uses Program.dtStandaardEmails as its cache, loaded once with active subjects. An
        /// EmailCategorieNummer above 0 narrows a copy to that EmailType. When that type has no
        /// rows, the full copy stays and only users with Program.ZendatixMedewerker set see a
        /// message. The Template and HTML columns take their width from Program.ZendatixBreedte.
        /// </summary>
        public static void mcbStandaardEmailsCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip ttHelpTekst, int EmailCategorieNummer = -1)
        {
            string sqlstring = "Select * from BS" + clsProgram.VestigingString + "EMailOnderwerpen where Actief = true order by OnderwerpOmmschrijving";
            if (Program.dtStandaardEmails.Rows.Count == 0)
            {
                Program.dtStandaardEmails = DataTabellen.dtAlgemeen(sqlstring);
            }
            DataTable dtStandaardEmails = Program.dtStandaardEmails.Copy();
            if (EmailCategorieNummer > 0)
            {
                DataRow[] rowArray = dtStandaardEmails.Select("EmailType = " + EmailCategorieNummer.ToString());
                if (rowArray.GetUpperBound(0) > -1)
                {
                    dtStandaardEmails = rowArray.CopyToDataTable<DataRow>();
                }
                else if (Program.ZendatixMedewerker)
                {
                    ZendatixMessageBoxNew.Show("(Zendatix Mededeling): Email type " + EmailCategorieNummer.ToString() + " bevat nog geen emails", "", MessageBoxButtons.OK, MessageBoxIcon.None);
                }
            }
            int zendatixBreedte = Program.ZendatixBreedte;
            string[,] kolommen = new string[,] { { "OnderwerpNummer", "Nummer", "0" }, { "OnderwerpOmmschrijving", "Naam", "300" }, { "Onderwerp", "Onderwerp", "300" }, { "EmailTemplateNummer", "Template", zendatixBreedte.ToString() }, { "IsHTML", "HTML", zendatixBreedte.ToString() } };
            Formulieren.MaakMcb(Formulier, Voorbeeld, dtStandaardEmails, "mcbStandaardEmails", kolommen, "OnderwerpNummer", "Onderwerp", ttHelpTekst);
        }

        /// <summary>
        /// No cache: the interaction report types are read per call, ordered by code, and keyed on
        /// InteractieVerslagType.
        /// </summary>
        public static void mcbInteractieVerslagTypesCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip ttHelpTekst)
        {
            DataTable dataTable = DataTabellen.dtAlgemeen("Select * from BS" + clsProgram.VestigingString + "InteractieVerslagTypes order by InteractieVerslagTypeCode;");
            string[,] kolommen = new string[,] { { "InteractieVerslagType", "Type", "0" }, { "InteractieVerslagTypeCode", "Code", "50" }, { "InteractieVerslagTypeNaam", "Naam", "250" } };
            Formulieren.MaakMcb(Formulier, Voorbeeld, dataTable, "mcbInteractieVerslagTypes", kolommen, "InteractieVerslagType", "InteractieVerslagTypeCode", ttHelpTekst);
        }

        /// <summary>
        /// Shorthand for the overload below with AlleenActief true.
        /// </summary>
        public static async System.Threading.Tasks.Task mcbOndertekenaarsCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip ttHelpTekst)
        {
            await mcbOndertekenaarsCreate(Formulier, Voorbeeld, true, ttHelpTekst);
        }

        /// <summary>
        /// With AlleenActief, only active signers are listed, ordered by Roepnaam. Without it,
        /// neither a where nor an order by clause is added, so rows come in the order the server
        /// returns them.
        /// </summary>
        public static async System.Threading.Tasks.Task mcbOndertekenaarsCreate(Form Formulier, ZendatixTextBox Voorbeeld, bool AlleenActief, ToolTip ttHelpTekst)
        {
            string queryString = "Select * from BS" + clsProgram.VestigingString + "Ondertekenaars ";
            if (AlleenActief)
            {
                queryString += " where OndertekenaarActief = true order by Roepnaam;";
            }
            DataTable dataTable = await DataTabellen.dtAlgemeenAsync(queryString);
            string[,] kolommen = new string[,] { { "OndertekenaarNummer", "Nummer", "0" }, { "Roepnaam", "Roepnaam", "100" }, { "OndertekenaarNaam", "Naam", "200" }, { "OndertekenaarFunctie", "Functie", "200" } };
            Formulier.MaakMcb(Voorbeeld, dataTable, "mcbOndertekenaars", kolommen, "OndertekenaarNummer", "Roepnaam", ttHelpTekst);
        }

        /// <summary>
        /// Queries on every call, without the cache the other overload uses. inclusiefNonActive
        /// true drops the active condition. The heading here is Naam instead of Stofnaam.
        /// </summary>
        public static void mcbReceptStofnaamCreate(Form Formulier, ZendatixTextBox Voorbeeld, bool inclusiefNonActive, ToolTip ttHelpTekst)
        {
            string queryString = "Select * from BS" + clsProgram.VestigingString + "ReceptStofnaam ";
            if (!inclusiefNonActive)
            {
                queryString += " where ReceptStofnaamActief = true ";
            }
            queryString += " order by ReceptStofnaam;";
            DataTable dataTable = DataTabellen.dtAlgemeen(queryString);
            string[,] kolommen = new string[,] { { "ReceptStofnaamNummer", "Nummer", "0" }, { "ReceptStofnaam", "Naam", "400" } };
            Formulieren.MaakMcb(Formulier, Voorbeeld, dataTable, "mcbReceptStofnaam", kolommen, "ReceptStofnaamNummer", "ReceptStofnaam", ttHelpTekst);
        }

        /// <summary>
        /// Joins the appointments on AfsprakenDatum with their patient rows, so patient columns
        /// such as PatientAchternaam are available. PatientNummer, not a name, is the second
        /// column-name argument.
        /// </summary>
        public static void mcbAfsprakenOpDatumCreate(Form Formulier, ZendatixTextBox Voorbeeld, DateTime AfsprakenDatum, ToolTip ttHelpTekst)
        {
            DataTable dataTable = DataTabellen.dtAlgemeen("Select Afspraken.*, Patient.* from BS" + clsProgram.VestigingString + "Afspraken as Afspraken  inner join BS" + clsProgram.VestigingString + "Patient as Patient  on Afspraken.PatientNummer = Patient.PatientNummer " +
                " where AfsprDatum = " + ZendatixMySql.MaakMySqlDatum(AfsprakenDatum));
            string[,] kolommen = new string[,] { { "AfspraakNummer", "Nummer", "0" }, { "PatientNummer", "Patient", "70" }, { "PatientAchternaam", "Naam", "200" }, { "ArtsNummer", "Arts", "50" } };
            Formulieren.MaakMcb(Formulier, Voorbeeld, dataTable, "mcbAfspraken", kolommen, "AfspraakNummer", "PatientNummer", ttHelpTekst);
        }

        /// <summary>
        /// Active article groups by default; AlleenActief false lists every group. The query runs
        /// on every call and ArtikelgroepVolgnummer keys the rows.
        /// </summary>
        public static async System.Threading.Tasks.Task mcbArtikelGroepCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip ttHelpTekst, bool AlleenActief = true)
        {
            string queryString = "Select * from BS" + clsProgram.VestigingString + "ArtikelGroep ";
            if (AlleenActief)
            {
                queryString += " where ArtikelGroepActief = true ";
            }
            queryString += " order by ArtikelGroep";
            DataTable dataTable = await DataTabellen.dtAlgemeenAsync(queryString);
            string[,] kolommen = new string[,] { { "ArtikelgroepVolgnummer", "Nummer", "0" }, { "ArtikelGroep", "Groep", "250" } };
            await Formulier.MaakMcbAsync(Voorbeeld, dataTable, "mcbArtikelGroep", kolommen, "ArtikelgroepVolgnummer", "ArtikelGroep", ttHelpTekst);
        }

        /// <summary>
        /// ArtikelNonActief is compared with True or False from bool.ToString, so true lists only
        /// inactive articles and false only active ones. An empty Kliniek skips the clinic
        /// condition, and a non-empty ZoekString adds a LIKE on the description. Both texts pass
        /// through SqlTekst. Example: ZoekString "gel" adds ArtikelOmschrijving like '%gel%'.
        /// </summary>
        public static void mcbArtikelenCreate(Form Formulier, ZendatixTextBox Voorbeeld, bool NonActieveArtikelen, string ZoekString, string Kliniek, string Locatie, ToolTip ttHelpTekst)
        {
            string selectString = "Select  Artikelen.*, BTW.BTWcode " +
                " from BS" + clsProgram.VestigingString + "Artikelen as Artikelen  " +
                " INNER JOIN BS" + clsProgram.VestigingString + "BTWCode as BTW  on Artikelen.BTWCodeNummer = BTW.BTWCodeNummer  " +
                " INNER JOIN BS" + clsProgram.VestigingString + "ArtikelGroep as ArtikelGroep  on Artikelen.ArtikelgroepVolgnummer = ArtikelGroep.ArtikelgroepVolgnummer " +
                " where ArtikelNonActief = " + NonActieveArtikelen.ToString();
            if (Kliniek != "")
            {
                selectString = selectString + " and ArtikelGroepKliniekNummer = '" + SqlTekst(Kliniek) + "'";
            }
            if (ZoekString.Length > 0)
            {
                selectString = selectString + " and ArtikelOmschrijving like '%" + SqlTekst(ZoekString) + "%'";
            }
            selectString += " Order by ArtikelNummer";
            DataTable dataTable = DataTabellen.dtAlgemeen(selectString, Program.MySQLServer);
            string[,] kolommen = new string[,] { { "ArtikelVolgnummer", "Art", "0" }, { "ArtikelNummer", "Artikel", "80" }, { "ArtikelOmschrijving", "Omschrijving", "300" }, { "ArtikelPrijs", "Prijs", "50" }, { "BTWCode", "BTW", "50" }, { "BTWCodeNummer", "BTWCodeNummer", "0" }, { "ArtsArtikel", "ArtsArtikel", "0" }, { "ArtikelKostprijs", "ArtikelKostprijs", "0" } };
            Formulieren.MaakMcb(Formulier, Voorbeeld, dataTable, "mcbArtikelen", kolommen, "ArtikelVolgnummer", "ArtikelNummer", ttHelpTekst);
        }

        /// <summary>
        /// Loads the name-usage options once, on zero rows, from a shared table and passes the
        /// cache itself.
        /// </summary>
        public static void mcbKeuzeNaamGebruikCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip ttHelpTekst)
        {
            if (dtNaamGebruik.Rows.Count == 0)
            {
                dtNaamGebruik = DataTabellen.dtAlgemeen("Select * from BSccNaamGebruik order by NummerNaamGebruik");
            }
            string[,] kolommen = new string[,] { { "NummerNaamGebruik", "Nummer", "0" }, { "OmschrijvingNaamGebruik", "Omschrijving", "250" } };
            Formulieren.MaakMcb(Formulier, Voorbeeld, dtNaamGebruik, "mcbKeuzeNaamGebruik", kolommen, "NummerNaamGebruik", "OmschrijvingNaamGebruik", ttHelpTekst);
        }

        /// <summary>
        /// Builds a fixed table of follow-up periods in code. The day counts are whole weeks: 42 is
        /// 6 × 7, 91 is 13 × 7, 182 is 26 × 7 and 364 is 52 × 7, so "1 jaar" counts 364 days. The
        /// strings are converted to int by the Dagen column, and Dagen is passed as the first
        /// column name.
        /// </summary>
        public static void mcbToekomstCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip ttHelpTekst)
        {
            DataTable table = new DataTable();
            table.Columns.Add(new DataColumn("Omschrijving", typeof(string)));
            table.Columns.Add(new DataColumn("Dagen", typeof(int)));
            table.Rows.Add(new object[] { "6 weken", "42" });
            table.Rows.Add(new object[] { "3 maanden", "91" });
            table.Rows.Add(new object[] { "6 maanden", "182" });
            table.Rows.Add(new object[] { "1 jaar", "364" });
            string[,] kolommen = new string[,] { { "Omschrijving", "Omschrijving", "250" }, { "Dagen", "Dagen", "75" } };
            Formulieren.MaakMcb(Formulier, Voorbeeld, table, "mcbToekomst", kolommen, "Dagen", "Omschrijving", ttHelpTekst);
        }

        /// <summary>
        /// Caches all intake statuses and, with AlleenActief, tries to copy the active ones.
        /// CopyToDataTable throws when no status is active, the empty catch swallows that, and the
        /// full copy, inactive rows included, is shown instead.
        /// </summary>
        public static async System.Threading.Tasks.Task mcbCRMIntakeStatusCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip ttHelpTekst, bool AlleenActief)
        {
            if (dtStatus.Columns.Count == 0 || dtStatus.Rows.Count == 0)
            {
                dtStatus = await DataTabellen.dtAlgemeenAsync("Select * from BS" + clsProgram.VestigingString + "CRMIntakeStatussen order by CRMIntakeStatusOmschrijving ;");
            }
            DataTable dtStatusActief = dtStatus.Copy();
            if (AlleenActief)
            {
                try
                {
                    dtStatusActief = dtStatus.Select("CRMIntakeStatusActief = true").CopyToDataTable<DataRow>();
                }
                catch
                {
                }
            }
            string[,] kolommen = new string[,] { { "CRMIntakeStatusNummer", "Type", "0" }, { "CRMIntakeStatusOmschrijving", "Statusomschrijving", "300" }, { "CRMIntakeStatusAantekening", "Aantekening", "800" }, { "CRMIntakeStatusPercentage", "Percentage", "40" }, { "CRMIntakeStatusAfgerond", "Afgerond", "20" }, { "CRMIntakeDatumVervolgVerplicht", "VervolgDatumVerplicht", "20" }, { "CRMDoorverwijzen", "CRMDoorverwijzen", "20" } };
            Formulier.MaakMcb(Voorbeeld, dtStatusActief, "mcbCRMIntakeStatusNew", kolommen, "CRMIntakeStatusNummer", "CRMIntakeStatusOmschrijving", ttHelpTekst);
        }

        /// <summary>
        /// No cache: all result types, ordered by description, keyed on ResultTypeNumber, shown
        /// under the name mcbCRMResults.
        /// </summary>
        public static void mcbCRMResultCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip ttHelpTekst)
        {
            DataTable dataTable = DataTabellen.dtAlgemeen("Select * from BS" + clsProgram.VestigingString + "CRMResultTypes order by ResultTypeDescription;");
            string[,] kolommen = new string[,] { { "ResultTypeNumber", "Type", "30" }, { "ResultTypeDescription", "Resultaatomschrijving", "250" } };
            Formulieren.MaakMcb(Formulier, Voorbeeld, dataTable, "mcbCRMResults", kolommen, "ResultTypeNumber", "ResultTypeDescription", ttHelpTekst);
        }

        /// <summary>
        /// No cache: the Excel export categories are read per call in code order and keyed on
        /// ExportExcelCategorie.
        /// </summary>
        public static void mcbExportExcelCategorieCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip ttHelpTekst)
        {
            DataTable dataTable = DataTabellen.dtAlgemeen("Select * from BS" + clsProgram.VestigingString + "ExportExcelCategorie order by ExportExcelCategorieCode;");
            string[,] kolommen = new string[,] { { "ExportExcelCategorie", "Categorie", "0" }, { "ExportExcelCategorieCode", "Code", "30" }, { "ExportExcelCategorieOmschrijving", "Omschrijving", "150" } };
            Formulieren.MaakMcb(Formulier, Voorbeeld, dataTable, "mcbExportExcelCategorie", kolommen, "ExportExcelCategorie", "ExportExcelCategorieCode", ttHelpTekst);
        }

        /// <summary>
        /// Active result types, ordered by ResultTypeOrder and then description. The control is
        /// named CRMVervolgActie, without the mcb prefix the other controls have. The flag columns
        /// are all listed with width 0.
        /// </summary>
        public static void mcbCRMVervolgActieCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip ttHelpTekst)
        {
            DataTable dataTable = DataTabellen.dtAlgemeen("Select * from BS" + clsProgram.VestigingString + "CRMResultTypes where ResultTypeActief = true order by ResultTypeOrder, ResultTypeDescription");
            string[,] kolommen = new string[,] { { "ResultTypeNumber", "Nummer", "0" }, { "ResultTypeDescription", "Resultaat", "100" }, { "ResultCloseTraject", "Sluiten", "0" }, { "ResultTypeEmail", "Email", "0" }, { "ResultTypeTerugbellen", "Terugbellen", "0" }, { "ResultTypeSuccess", "Succes", "0" }, { "ResultLocationRequired", "Locatie", "0" } };
            Formulieren.MaakMcb(Formulier, Voorbeeld, dataTable, "CRMVervolgActie", kolommen, "ResultTypeNumber", "ResultTypeDescription", ttHelpTekst);
        }

        /// <summary>
        /// Lists each distinct care product code of the subtrajectories started between DatumVanaf
        /// and DatumTM, both days included. The query runs on every call.
        /// </summary>
        public static void mcbZorgProductCodeCreate(Form Formulier, ZendatixTextBox Voorbeeld, DateTime DatumVanaf, DateTime DatumTM, ToolTip ttHelpTekst)
        {
            DataTable dataTable = DataTabellen.dtAlgemeen("Select distinct ZorgSubTrajectZorgproductCode from BS" + clsProgram.VestigingString + "ZorgSubTrajecten " +
                " where ZorgSubTrajectStartDatum >= " + ZendatixMySql.MaakMySqlDatum(DatumVanaf) +
                " and ZorgSubTrajectStartDatum <= " + ZendatixMySql.MaakMySqlDatum(DatumTM));
            string[,] kolommen = new string[,] { { "ZorgSubTrajectZorgproductCode", "Code", "200" } };
            Formulieren.MaakMcb(Formulier, Voorbeeld, dataTable, "mcbZorgProductCode", kolommen, "ZorgSubTrajectZorgproductCode", "ZorgSubTrajectZorgproductCode", ttHelpTekst);
            ((MultiColumnComboBox)Application.OpenForms[Formulier.Name].Controls["mcbZorgProductCode"]).SelectedIndex = -1;
        }

        /// <summary>
        /// Lists one relation's trajectories joined with their kinds, newest start first.
        /// RelatieNummer passes through SqlTekst and sits between single quotes. With Actief, only
        /// rows with CRMTrajectActief true remain.
        /// </summary>
        public static void mcbCRMTrajectCreate(Form Formulier, ZendatixTextBox Voorbeeld, bool Actief, string RelatieNummer, ToolTip ttHelpTekst)
        {
            string selectString = "Select * from BS" + clsProgram.VestigingString + "CRMTraject as Traject  inner join  BS" + clsProgram.VestigingString + "CRMTrajectSoort as CRMTrajectSoort  on Traject.CRMTrajectSoort = CRMTrajectSoort.CRMTrajectSoort where RelatieNummer = '" + SqlTekst(RelatieNummer) + "'";
            if (Actief)
            {
                selectString += " and CRMTrajectActief = true";
            }
            selectString += " order by TrajectStartDatum DESC  ";
            DataTable dataTable = DataTabellen.dtAlgemeen(selectString);
            string[,] kolommen = new string[,] { { "CRMTraject", "Nr", "0" }, { "Omschrijving", "Omsc", "300" }, { "CRMTrajectStatus", "Status", "0" }, { "TrajectSoortCode", "Code", "50" }, { "TrajectOpbrengst", "Opbrengst", "30" } };
            Formulieren.MaakMcb(Formulier, Voorbeeld, dataTable, "mcbCRMTraject", kolommen, "CRMTraject", "Omschrijving", ttHelpTekst);
        }

        /// <summary>
        /// No cache: the trajectory statuses are read per call, ordered by StatusSorteerCode, with
        /// CRMTrajectStatus as key.
        /// </summary>
        public static void mcbTrajectStatusCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip ttHelpTekst)
        {
            DataTable dataTable = DataTabellen.dtAlgemeen("Select * from BS" + clsProgram.VestigingString + "CRMTrajectStatus order by StatusSorteerCode;");
            string[,] kolommen = new string[,] { { "CRMTrajectStatus", "Status", "0" }, { "StatusSorteerCode", "Code", "50" }, { "SpecialismeCode", "Specialisme", "0" }, { "StatusOmschrijving", "Omschrijving", "250" } };
            Formulieren.MaakMcb(Formulier, Voorbeeld, dataTable, "mcbTrajectStatus", kolommen, "CRMTrajectStatus", "StatusSorteerCode", ttHelpTekst);
        }

        /// <summary>
        /// Caches all trajectory kinds once, on zero columns or rows, and shows a copy. With
        /// Actief, the copy holds only active kinds, or is an empty Clone when none is active.
        /// Although async, it ends with the synchronous MaakMcb.
        /// </summary>
        public static async System.Threading.Tasks.Task mcbCRMTrajectSoortCreate(Form Formulier, ZendatixTextBox Voorbeeld, bool Actief, ToolTip ttHelpTekst, string NaamMCB = "mcbCRMTrajectSoort")
        {
            if (McbClass.dtTraject.Columns.Count == 0 || McbClass.dtTraject.Rows.Count == 0)
            {
                McbClass.dtTraject = await DataTabellen.dtAlgemeenAsync("Select * from BS" + clsProgram.VestigingString + "CRMTrajectSoort as CRMTrajectSoort " +
                " order by TrajectOmschrijving ");
            }
            DataTable dtTraject = McbClass.dtTraject.Copy();
            if (Actief)
            {
                DataRow[] tempTraject = McbClass.dtTraject.Select("CRMTrajectActief = true");
                dtTraject = tempTraject.GetUpperBound(0) > -1 ? tempTraject.CopyToDataTable<DataRow>() : McbClass.dtTraject.Clone();
            }
            string[,] kolommen = new string[,] { { "CRMTrajectSoort", "Nr", "0" }, { "TrajectOmschrijving", "Omsc", "300" }, { "CRMTrajectStatus", "Status", "0" }, { "TrajectSoortCode", "Code", "50" }, { "TrajectOpbrengst", "Opbrengst", "0" }, { "SpecialismeCode", "Specialisme", "0" }, { "CRMKliniek", "Kliniek", "50" } };
            Formulieren.MaakMcb(Formulier, Voorbeeld, dtTraject, NaamMCB, kolommen, "CRMTrajectSoort", "TrajectOmschrijving", ttHelpTekst);
        }

        /// <summary>
        /// With AlleenTrajectenClient true, it lists the customer's trajectories joined with their
        /// kinds, optionally only running ones, keyed on CRMTraject. With false, the whole query is
        /// replaced by one over all active trajectory kinds, so Lopend and CustomerNumber no longer
        /// matter, and the columns and key switch to CRMTrajectSoort. The control is always named
        /// mcbTrajectTest.
        /// </summary>
        public static void mcbCRMTrajectCustomerCreate(Form Formulier, ZendatixTextBox Voorbeeld, int CustomerNumber, bool Lopend, int VolgnummerCRMTrajectCustomer, bool AlleenTrajectenClient, ToolTip ttHelpTekst)
        {
            string queryString = "Select * from BS" + clsProgram.VestigingString + "CRMTraject as CRMTraject  inner join BS" + clsProgram.VestigingString + "CRMTrajectSoort as CRMTrajectSoort  on CRMTraject.CRMTrajectSoort = CRMTrajectSoort.CRMTrajectSoort where RelatieNummer = " + CustomerNumber.ToString();
            if (Lopend)
            {
                queryString += " and CRMTrajectLopend = true";
            }
            if (!AlleenTrajectenClient)
            {
                queryString = "Select * from BS" + clsProgram.VestigingString + "CRMTrajectSoort as CRMTrajectSoort  where CRMTrajectActief = true order by TrajectOmschrijving;";
            }
            DataTable dataTable = DataTabellen.dtAlgemeen(queryString);
            string[,] kolommen = new string[,] { { "CRMTraject", "Nr", "30" }, { "TrajectOmschrijving", "Omschrijving", "300" }, { "TrajectAantekening", "Aant", "400" } };
            if (!AlleenTrajectenClient)
            {
                kolommen = new string[,] { { "CRMTrajectSoort", "Nr", "30" }, { "TrajectOmschrijving", "Omschrijving", "300" }, { "TrajectSoortCode", "Code", "100" } };
            }
            string keyField = "CRMTraject";
            if (!AlleenTrajectenClient)
            {
                keyField = "CRMTrajectSoort";
            }
            Formulieren.MaakMcb(Formulier, Voorbeeld, dataTable, "mcbTrajectTest", kolommen, keyField, "TrajectOmschrijving", ttHelpTekst);
        }

        /// <summary>
        /// No cache: all contact types, ordered by description, with ContactTypeDefault listed at
        /// width 0.
        /// </summary>
        public static void mcbContactTypeCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip ttHelpTekst)
        {
            DataTable dataTable = DataTabellen.dtAlgemeen("Select * from BS" + clsProgram.VestigingString + "CRMContactTypes order by ContactTypeDescription;");
            string[,] kolommen = new string[,] { { "ContactType", "Type", "0" }, { "ContactTypeDescription", "ContactType", "250" }, { "ContactTypeDefault", "Default", "0" } };
            Formulieren.MaakMcb(Formulier, Voorbeeld, dataTable, "mcbContactType", kolommen, "ContactType", "ContactTypeDescription", ttHelpTekst);
        }

        /// <summary>
        /// Builds a fixed two-row table in code: method 0 Geen SMS and method 1 Bulk SMS.
        /// </summary>
        public static void mcbSMSMethodeCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip ttHelpTekst)
        {
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add(new DataColumn("SMSMethode", typeof(int)));
            dataTable.Columns.Add(new DataColumn("SMSOmschrijving", typeof(string)));
            dataTable.Rows.Add(new object[] { 0, "Geen SMS" });
            dataTable.Rows.Add(new object[] { 1, "Bulk SMS" });
            string[,] kolommen = new string[,] { { "SMSMethode", "Methode", "30" }, { "SMSOmschrijving", "Omschrijving", "250" } };
            Formulieren.MaakMcb(Formulier, Voorbeeld, dataTable, "mcbSMSMethode", kolommen, "SMSMethode", "SMSOmschrijving", ttHelpTekst);
        }

        /// <summary>
        /// AlleTrajectSoorten true lists every kind; false keeps only active ones. The rows are
        /// ordered by TrajectSoortCode.
        /// </summary>
        public static void mcbTrajectSoortCreate(Form Formulier, ZendatixTextBox Voorbeeld, bool AlleTrajectSoorten, ToolTip ttHelpTekst)
        {
            string queryString = "Select * from BS" + clsProgram.VestigingString + "CRMTrajectSoort ";
            if (!AlleTrajectSoorten)
            {
                queryString += " WHERE CRMTrajectActief = true ";
            }
            queryString += "order by TrajectSoortCode;";
            DataTable dataTable = DataTabellen.dtAlgemeen(queryString);
            string[,] kolommen = new string[,] { { "CRMTrajectSoort", "Soort", "0" }, { "TrajectSoortCode", "Code", "30" }, { "TrajectOmschrijving", "Omschrijving", "150" } };
            Formulieren.MaakMcb(Formulier, Voorbeeld, dataTable, "mcbTrajectSoort", kolommen, "CRMTrajectSoort", "TrajectSoortCode", ttHelpTekst);
        }

        /// <summary>
        /// Reads the result types of clsProgram.VestigingString on every call, keyed on
        /// ResultTypeNumber.
        /// </summary>
        public static void mcbResultTypeCreate(Form Formulier, ZendatixTextBox Voorbeeld, int Vestiging, int MySQLServer, ToolTip ttHelpTekst)
        {
            DataTable dataTable = DataTabellen.dtAlgemeen("Select * from BS" + clsProgram.VestigingString + "CRMResultTypes order by ResultTypeDescription;");
            string[,] kolommen = new string[,] { { "ResultTypeNumber", "Type", "0" }, { "ResultTypeDescription", "ResultaatType", "250" } };
            Formulieren.MaakMcb(Formulier, Voorbeeld, dataTable, "mcbResultType", kolommen, "ResultTypeNumber", "ResultTypeDescription", ttHelpTekst);
        }

        /// <summary>
        /// Joins the two optional conditions with where or and depending on what came before.
        /// OnlyActive false with OnlyIntake true gives "where CampaignIntake = true"; both true
        /// give "where CampaignActive = true and CampaignIntake = true". Returns whatever
        /// MaakMcbAsync returns. The query itself is synchronous.
        /// </summary>
        public static async System.Threading.Tasks.Task<bool> mcbCampagneCreate(Form Formulier, ZendatixTextBox Voorbeeld, bool OnlyActive, ToolTip ttHelpTekst, bool OnlyIntake = false)
        {
            string queryString = "Select * from BS" + clsProgram.VestigingString + "CRMCampaigns ";
            if (OnlyActive)
            {
                queryString += " where CampaignActive = true";
            }
            if (OnlyIntake)
            {
                queryString += OnlyActive ? " and " : " where ";
                queryString += " CampaignIntake = true";
            }
            queryString += " order by CampaignDescription;";
            DataTable table = DataTabellen.dtAlgemeen(queryString);
            string[,] kolommen = new string[,] { { "CampaignNumber", "Campaign", "0" }, { "CampaignDescription", "Omschrijving", "250" } };
            return await Formulier.MaakMcbAsync(Voorbeeld, table, "mcbCampagne", kolommen, "CampaignNumber", "CampaignDescription", ttHelpTekst);
        }

        /// <summary>
        /// The description width is left null in the array literal and set right after to twice
        /// Program.ZendatixBreedte; a ZendatixBreedte of 50 gives "100".
        /// </summary>
        public static void mcbWebTextLanguageCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip ttHelpTekst)
        {
            DataTable dataTable = DataTabellen.dtAlgemeen("Select * from BSccWebTextsLanguages order by WebTextLanguageCode");
            string[,] kolommen = new string[,] { { "WebTextLanguageCode", "Code", "50" }, { "WebTextLanguageName", "Naam", "150" }, { "WebTextLanguageField", "Veld", "10" }, { "WebTextLanguageDescription", "Omschrijving", null } };
            kolommen[3, 2] = (Program.ZendatixBreedte * 2).ToString();
            Formulieren.MaakMcb(Formulier, Voorbeeld, dataTable, "mcbWebTextLanguage", kolommen, "WebTextLanguageCode", "WebTextLanguageName", ttHelpTekst);
        }

        /// <summary>
        /// Uses Program.dtKlinieken as its cache, loaded once with active clinics. With
        /// InclNietGedefinieerd, a copy gets an extra row numbered 0, with code N/D and
        /// KliniekActief set to 1. Because it is a copy, the shared cache never holds that row.
        /// </summary>
        public static void mcbKliniekCreate(Form Formulier, ZendatixTextBox Voorbeeld, bool InclNietGedefinieerd, ToolTip ttHelpTekst)
        {
            if (Program.dtKlinieken.Rows.Count == 0)
            {
                Program.dtKlinieken = DataTabellen.dtAlgemeen("Select * from BS" + clsProgram.VestigingString + "Klinieken where KliniekActief = true;");
            }
            DataTable dtKlinieken = Program.dtKlinieken.Copy();
            if (InclNietGedefinieerd)
            {
                DataRow row = dtKlinieken.NewRow();
                row["KliniekNummer"] = 0;
                row["KliniekCode"] = "N/D";
                row["KliniekOmschrijving"] = "Niet gedefinieerd";
                row["KliniekActief"] = 1;
                dtKlinieken.Rows.Add(row);
            }
            string[,] kolommen = new string[,] { { "KliniekNummer", "Nummer", "0" }, { "KliniekDefaultFactuur", "DefaultFactuur", "0" }, { "KliniekCode", "Code", "50" }, { "KliniekOmschrijving", "Omschrijving", "400" } };
            Formulieren.MaakMcb(Formulier, Voorbeeld, dtKlinieken, "mcbKliniek", kolommen, "KliniekNummer", "KliniekCode", ttHelpTekst);
        }

        /// <summary>
        /// Builds the clinic list in code from clsProgram.Vestiging: two rows for vestiging 1,
        /// three for vestiging 2, and none otherwise. In the last case, no control is created at
        /// all, so the caller cannot assume mcbKliniek exists afterwards. KliniekCode serves as
        /// both column-name arguments.
        /// </summary>
        public static void mcbKliniekCreateCRM(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip ttHelpTekst)
        {
            DataTable table = new DataTable();
            table.Columns.Add(new DataColumn("KliniekCode", typeof(string)));
            table.Columns.Add(new DataColumn("KliniekNaam", typeof(string)));
            if (clsProgram.Vestiging == 1)
            {
                table.Rows.Add(new object[] { "A", "Kliniek A" });
                table.Rows.Add(new object[] { "B", "Kliniek B" });
            }
            if (clsProgram.Vestiging == 2)
            {
                table.Rows.Add(new object[] { "CK", "Noordhof Zorg" });
                table.Rows.Add(new object[] { "NHC", "Zuidhaven Dermatologie" });
                table.Rows.Add(new object[] { "CK/NHC", "Nader te bepalen" });
            }
            if (table.Rows.Count > 0)
            {
                string[,] kolommen = new string[,] { { "KliniekCode", "Code", "30" }, { "KliniekNaam", "Naam", "200" } };
                Formulieren.MaakMcb(Formulier, Voorbeeld, table, "mcbKliniek", kolommen, "KliniekCode", "KliniekCode", ttHelpTekst);
            }
        }

        /// <summary>
        /// Loads the active users of the current vestiging once, on zero columns or rows, and
        /// passes a copy to the overload below. The local variable hides the field, hence the
        /// McbClass prefix.
        /// </summary>
        public static async System.Threading.Tasks.Task mcbGebruikerCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip ttHelpTekst, string NaamMCB = "mcbGebruiker")
        {
            if (McbClass.dtGebruikers.Columns.Count == 0 || McbClass.dtGebruikers.Rows.Count == 0)
            {
                McbClass.dtGebruikers = await DataTabellen.dtAlgemeenAsync("Select * from BSccGebruikers where Actief = true and Vestiging = " + Program.Vestiging.ToString() + " order by Gebruikersnaam");
            }
            DataTable dtGebruikers = McbClass.dtGebruikers.Copy();
            mcbGebruikerCreate(Formulier, Voorbeeld, dtGebruikers, ttHelpTekst, NaamMCB);
        }

        /// <summary>
        /// Shows only the GebruikersNaam column, which is also used for both column-name arguments.
        /// The table comes from the caller as is.
        /// </summary>
        public static void mcbGebruikerCreate(Form Formulier, ZendatixTextBox Voorbeeld, DataTable dtGebruikers, ToolTip ttHelpTekst, string NaamMCB)
        {
            string[,] kolommen = new string[,] { { "GebruikersNaam", "Gebruiker", "200" } };
            Formulieren.MaakMcb(Formulier, Voorbeeld, dtGebruikers, NaamMCB, kolommen, "GebruikersNaam", "GebruikersNaam", ttHelpTekst);
        }

        /// <summary>
        /// No cache: the user groups are read per call, ordered by name, keyed on UserGroupNumber.
        /// </summary>
        public static void mcbUserGroupCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip ttHelpTekst)
        {
            DataTable dataTable = DataTabellen.dtAlgemeen("Select * from BS" + clsProgram.VestigingString + "CRMUserGroups order by UserGroupName;");
            string[,] kolommen = new string[,] { { "UserGroupNumber", "Group", "0" }, { "UserGroupName", "Groep", "250" } };
            Formulieren.MaakMcb(Formulier, Voorbeeld, dataTable, "mcbUserGroup", kolommen, "UserGroupNumber", "UserGroupName", ttHelpTekst);
        }

        /// <summary>
        /// The table name is built from the VestigingString parameter rather than from
        /// clsProgram.VestigingString, so the caller chooses which vestiging's anamnesis types are
        /// read.
        /// </summary>
        public static void mcbAnamneseTypeCreate(Form Formulier, ZendatixTextBox Voorbeeld, string VestigingString, int MySqlServer, ToolTip ttHelpTekst)
        {
            DataTable table = DataTabellen.dtAlgemeen("Select * from BS" + VestigingString + "AnamneseStam order by AnamneseNaam");
            string[,] kolommen = new string[,] { { "AnamneseNummer", "Nummer", "0" }, { "AnamneseNaam", "Naam", "100" } };
            Formulieren.MaakMcb(Formulier, Voorbeeld, table, "mcbAnamneseType", kolommen, "AnamneseNummer", "AnamneseNaam", ttHelpTekst);
        }

        /// <summary>
        /// Lists the active reminder subjects, plus one extra row for NaamStandaardMail with number
        /// 0, sorted together by SorteerVolgorde. The other rows use their description as the sort
        /// key. The sorted DefaultView is turned into a new table, which is what MaakMcb receives.
        /// </summary>
        public static void mcbHerinneringsmail(Form Formulier, ZendatixTextBox Voorbeeld, int Vestiging, int MySQLServer, string NaamStandaardMail, ToolTip ttHelpTekst)
        {
            DataTable dataTable = DataTabellen.dtAlgemeen("Select OnderwerpOmmschrijving, OnderwerpNummer, OnderwerpOmmschrijving as SorteerVolgorde " +
                " from BS" + clsProgram.VestigingString + "EMailOnderwerpen " +
                " where AfspraakHerinnering = true and Actief = true;");
            DataRow row = dataTable.NewRow();
            // The key AAAAAAAA is compared like the copied descriptions, case-insensitive by
            // default. With the descriptions Alfa and Beta, the extra row sorts first, because its
            // second letter comes before l.
            row["SorteerVolgorde"] = "AAAAAAAA";
            row["OnderwerpOmmschrijving"] = NaamStandaardMail;
            row["OnderwerpNummer"] = 0;
            dataTable.Rows.Add(row);
            dataTable.DefaultView.Sort = "SorteerVolgorde";
            dataTable = dataTable.DefaultView.ToTable();
            string[,] kolommen = new string[,] { { "OnderwerpNummer", "Nummer", "0" }, { "OnderwerpOmmschrijving", "Onderwerp", "100" } };
            Formulieren.MaakMcb(Formulier, Voorbeeld, dataTable, "mcbHerinneringsmail", kolommen, "OnderwerpNummer", "OnderwerpOmmschrijving", ttHelpTekst);
        }

        /// <summary>
        /// No cache: the document types are read per call in code order, keyed on DoctypeNummer.
        /// </summary>
        public static void mcbDocTypesCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip ttHelpTekst)
        {
            DataTable dataTable = DataTabellen.dtAlgemeen("Select * from BS" + clsProgram.VestigingString + "DocumentenTypes order by DoctypeCode");
            string[,] kolommen = new string[,] { { "DoctypeNummer", "Nummer", "0" }, { "DoctypeCode", "Code", "100" }, { "DocOmschrijving", "Omschrijving", "350" } };
            Formulieren.MaakMcb(Formulier, Voorbeeld, dataTable, "mcbDocTypes", kolommen, "DoctypeNummer", "DoctypeCode", ttHelpTekst);
        }

        /// <summary>
        /// Declared async void, so callers cannot await it. The control and its cleared selection
        /// exist only after the query, if one is needed, has finished. The cache is reloaded only
        /// when it has no columns and is passed as is. SelectedIndex -1 leaves nothing selected.
        /// </summary>
        public static async void mcbVerwijzerCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip ttHelpTekst)
        {
            string selectString = "Select * from BS" + clsProgram.VestigingString + "Verwijzers order by VerwijzerCode";
            if (dtVerwijzer.Columns.Count == 0)
            {
                dtVerwijzer = await DataTabellen.dtAlgemeenAsync(selectString);
            }
            string[,] kolommen = new string[,] { { "VerwijzerNummer", "Nummer", "0" }, { "VerwijzerCode", "Code", "50" }, { "VerwijzerOmschrijving", "Omschrijving", "250" } };
            Formulieren.MaakMcb(Formulier, Voorbeeld, dtVerwijzer, "mcbVerwijzer", kolommen, "VerwijzerNummer", "VerwijzerCode", ttHelpTekst);
            ((MultiColumnComboBox)Formulier.Controls["mcbVerwijzer"]).SelectedIndex = -1;
        }

        /// <summary>
        /// The table is created fresh on each call, so the row check always succeeds and the query
        /// runs every time. Only injectables whose InjectableNonActive is false are listed, in name
        /// order.
        /// </summary>
        public static void mcbInjectableCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip ttHelpTekst)
        {
            DataTable dtInjectibles = new DataTable();
            if (dtInjectibles.Rows.Count == 0)
            {
                dtInjectibles = DataTabellen.dtAlgemeen("Select * from BS" + clsProgram.VestigingString + "Injectables where InjectableNonActive =false ORDER BY InjectableName ASC;");
            }
            string[,] kolommen = new string[,] { { "InjectableNumber", "InjectableNumber", "0" }, { "InjectableName", "InjectableName", "70" }, { "InjectableDescription", "InjectableDescription", "150" } };
            Formulieren.MaakMcb(Formulier, Voorbeeld, dtInjectibles, "mcbInjectable", kolommen, "InjectableNumber", "InjectableName", ttHelpTekst);
        }

        /// <summary>
        /// No cache: active purchasing groups in description order. The new control's selection is
        /// cleared right after it is built.
        /// </summary>
        public static void mcbInkoopGroepCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip ttHelpTekst)
        {
            DataTable dataTable = DataTabellen.dtAlgemeen("Select * from BSccInkoopGroepen where InkoopGroepActief = true order by InkoopGroepOmschrijving ");
            string[,] kolommen = new string[,] { { "InkoopGroep", "Groep", "0" }, { "InkoopGroepOmschrijving", "Groep", "50" } };
            Formulieren.MaakMcb(Formulier, Voorbeeld, dataTable, "mcbInkoopGroep", kolommen, "InkoopGroep", "InkoopGroepOmschrijving", ttHelpTekst);
            ((MultiColumnComboBox)Formulier.Controls["mcbInkoopGroep"]).SelectedIndex = -1;
        }

        /// <summary>
        /// Caches the active locations once and extends a copy with up to two extra rows: number 0
        /// with code ALLES, and number -1 with code GEEN. The extra rows come after the copied ones
        /// in table order. The shared cache never holds them.
        /// </summary>
        public static async System.Threading.Tasks.Task mcbLocatieCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip ttHelpTekst, bool AddAlleLocaties = false, bool AddLocatieOngespecificeerd = false)
        {
            if (McbClass.dtLocaties.Rows.Count == 0 || McbClass.dtLocaties.Columns.Count == 0)
            {
                McbClass.dtLocaties = await DataTabellen.dtAlgemeenAsync("Select * from BS" + clsProgram.VestigingString + "Locaties where LocatieActief = true order by LocatieCode;");
            }
            DataTable dtLocaties = McbClass.dtLocaties.Copy();
            if (AddAlleLocaties)
            {
                DataRow row = dtLocaties.NewRow();
                row["LocatieNummer"] = 0;
                row["LocatieCode"] = "ALLES";
                row["LocatieOmschrijving"] = "Alle locaties";
                dtLocaties.Rows.Add(row);
            }
            if(AddLocatieOngespecificeerd)
            {
                DataRow row = dtLocaties.NewRow();
                row["LocatieNummer"] = -1;
                row["LocatieCode"] = "GEEN";
                row["LocatieOmschrijving"] = "Locatie ongespecificeerd";
                dtLocaties.Rows.Add(row);
            }
            string[,] kolommen = new string[,] { { "LocatieNummer", "Nummer", "0" }, { "LocatieDefault", "Default", "0" }, { "LocatieCode", "Code", "50" }, { "LocatieOmschrijving", "Omschrijving", "250" } };
            Formulieren.MaakMcb(Formulier, Voorbeeld, dtLocaties, "mcbLocatie", kolommen, "LocatieNummer", "LocatieCode", ttHelpTekst);
        }

        /// <summary>
        /// No cache and no order clause: the template types come back in the order the server
        /// returns them.
        /// </summary>
        public static void mcbTemplateTypeCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip ttHelpTekst)
        {
            DataTable dataTable = DataTabellen.dtAlgemeen("Select * from BS" + clsProgram.VestigingString + "TemplateTypes;");
            string[,] kolommen = new string[,] { { "TemplateTypeNummer", "Nummer", "0" }, { "TemplateTypeCode", "Code", "40" }, { "TemplateTypeOmschrijving", "Omschrijving", "100" } };
            Formulieren.MaakMcb(Formulier, Voorbeeld, dataTable, "mcbTemplateType", kolommen, "TemplateTypeNummer", "TemplateTypeCode", ttHelpTekst);
        }

        /// <summary>
        /// Lists every vestiging from the shared table by number, then clears the control's
        /// selection.
        /// </summary>
        public static void mcbVestigingCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip ttHelpTekst)
        {
            DataTable dataTable = DataTabellen.dtAlgemeen("Select * from BSccVestigingen  order by VestigingNummer ");
            string[,] kolommen = new string[,] { { "VestigingNummer", "Nummer", "20" }, { "VestigingNaam", "Naam", "50" } };
            Formulieren.MaakMcb(Formulier, Voorbeeld, dataTable, "mcbVestiging", kolommen, "VestigingNummer", "VestigingNaam", ttHelpTekst);
            ((MultiColumnComboBox)Formulier.Controls["mcbVestiging"]).SelectedIndex = -1;
        }

        /// <summary>
        /// Shows a table supplied by the caller as is; the control name is
        /// mcbCRMEMailDefaultCreate, the same text as the method name.
        /// </summary>
        public static void mcbCRMEMailDefaultCreate(Form Formulier, ZendatixTextBox Voorbeeld, DataTable dtCRMEmailDefault, ToolTip ttHelpTekst)
        {
            string[,] kolommen = new string[,] { { "EMailNumber", "Number", "0" }, { "EMailSubject", "Onderwerp", "250" } };
            Formulieren.MaakMcb(Formulier, Voorbeeld, dtCRMEmailDefault, "mcbCRMEMailDefaultCreate", kolommen, "EMailNumber", "EMailSubject", ttHelpTekst);
        }

        /// <summary>
        /// Lists the active documents with PatientNummer 0, which belong to no particular patient,
        /// then clears the selection.
        /// </summary>
        public static void mcbBrievenCreate(Form Formulier, ZendatixTextBox Voorbeeld, int MySQLServer, int Vestiging, ToolTip ttHelpTekst)
        {
            DataTable table = DataTabellen.dtAlgemeen("Select * from BS" + Program.VestigingString + "Documenten where PatientNummer = 0 and NonActief = false");
            string[,] kolommen = new string[,] { { "DocumentNummer", "Nummer", "0" }, { "DocBetreft", "Betreft", "250" } };
            Formulieren.MaakMcb(Formulier, Voorbeeld, table, "mcbBrief", kolommen, "DocumentNummer", "DocBetreft", ttHelpTekst);
            ((MultiColumnComboBox)Formulier.Controls["mcbBrief"]).SelectedIndex = -1;
        }

        /// <summary>
        /// Lists each distinct VersieNummer in BSccEI308 once; VersieNummer is both the only column
        /// and both column-name arguments.
        /// </summary>
        public static void mcbBerichtStandaard(Form Formulier, ZendatixTextBox Voorbeeld, int MySQLServer, ToolTip ttHelpTekst)
        {
            DataTable dataTable = DataTabellen.dtAlgemeen("Select distinct VersieNummer from BSccEI308");
            string[,] kolommen = new string[,] { { "VersieNummer", "Standaard", "100" } };
            Formulieren.MaakMcb(Formulier, Voorbeeld, dataTable, "mcbBerichtStandaard", kolommen, "VersieNummer", "VersieNummer", ttHelpTekst);
        }

        /// <summary>
        /// Leaves out the group numbered ExclusiefHuidigeGroep. The default -1 only excludes a
        /// group with that number, so normally every group is listed, newest DatumVan first.
        /// </summary>
        public static void mcbZKVGroepCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip ttHelpTekst, int ExclusiefHuidigeGroep = -1, string NaamMCB = "mcbZKVGroep")
        {
            DataTable dataTable = DataTabellen.dtAlgemeen("Select * from BS" + clsProgram.VestigingString + "ZKVContractGroepen where ZKVContractGroepNummer <> " + ExclusiefHuidigeGroep.ToString() + " order by DatumVan DESC, ZKVContractGroepOmschrijving;");
            string[,] kolommen = new string[,] { { "ZKVContractGroepNummer", "Nr", "0" }, { "ZKVContractGroepOmschrijving", "Naam", "200" }, { "DatumVan", "Vanaf", "75" }, { "DatumTot", "Tot", "75" }, { "DefaultPrijs", "Default", "30" } };
            Formulieren.MaakMcb(Formulier, Voorbeeld, dataTable, NaamMCB, kolommen, "ZKVContractGroepNummer", "ZKVContractGroepOmschrijving", ttHelpTekst);
        }

        /// <summary>
        /// Builds the insurer list and widens its drop-down to 450. An empty NaamMCB falls back to
        /// mcbZKV. Without alleZKV, insurers whose end date lies in the past are left out, with a
        /// null end date counting as a far-future date. A non-empty Uzovi narrows the list to that
        /// code.
        /// </summary>
        public static void mcbZKVCreate(Form Formulier, ZendatixTextBox Voorbeeld, bool alleZKV, string Uzovi, ToolTip ttHelpTekst, string NaamMCB = "")
        {
            if (NaamMCB == "")
            {
                NaamMCB = "mcbZKV";
            }
            string queryString = "Select *, Concat(ZKVRoepNaam,'(',ZKVUzovi , ')') as ZKVNaamUzovi from BSccZiektekostenVerzekeraars";
            // flag records whether a where clause has been written, so the Uzovi condition is
            // added with where or with and.
            bool flag = false;
            if (!alleZKV)
            {
                queryString = queryString + " where if(isnull(ZKVDatumEinde), '2099-12-31', ZKVDatumEinde) > " + ZendatixMySql.MaakMySqlDatum(DateTime.Today);
                flag = true;
            }
            if (Uzovi != "")
            {
                if (!flag)
                {
                    queryString += " where ";
                }
                else
                {
                    queryString += " and ";
                }
                queryString = queryString + " ZKVUzovi ='" + SqlTekst(Uzovi) + "'";
            }
            queryString += " order by ZKVRoepnaam;";
            DataTable dataTable = DataTabellen.dtAlgemeen(queryString);
            string[,] kolommen = new string[,] { { "ZKVNummer", "Nummer", "0" }, { "ZKVRoepnaam", "Naam", "150" }, { "ZKVUzovi", "Uzovi", "50" }, { "ZKVDatumVanaf", "Vanaf", "80" }, { "ZKVDatumEinde", "Einde", "80" } };
            if (alleZKV)
            {
                // With alleZKV, the name column becomes ZKVNaamUzovi from the query's Concat.
                // Roepnaam X with Uzovi 1234 shows as X(1234), without a space. The Uzovi and
                // Vanaf widths shrink to 75.
                kolommen[1, 0] = "ZKVNaamUzovi";
                kolommen[2, 2] = "75";
                kolommen[3, 2] = "75";
                Formulieren.MaakMcb(Formulier, Voorbeeld, dataTable, NaamMCB, kolommen, "ZKVNummer", "ZKVNaamUzovi", ttHelpTekst);
            }
            else
            {
                Formulieren.MaakMcb(Formulier, Voorbeeld, dataTable, NaamMCB, kolommen, "ZKVNummer", "ZKVRoepnaam", ttHelpTekst);
            }
            // The control is taken from Formulier.Controls under NaamMCB, so it must have been
            // added there by MaakMcb; the size and cleared selection apply after building.
            MultiColumnComboBox box = (MultiColumnComboBox)Formulier.Controls[NaamMCB];
            box.DropDownWidth = 450;
            box.SelectedIndex = -1;
        }

        /// <summary>
        /// Declared async void, so callers cannot await it, and the control only appears after
        /// every permission check has finished. Without InclCRM, forms of the application
        /// BeterSysCRM are left out. A form with a Bevoegdheid the user lacks is removed, unless
        /// clsProgram.ZendatixMedewerker is set. For such users, the Applicatie column also gets
        /// width 50 instead of 0.
        /// </summary>
        public static async void mcbFormulierenOpenenCreate(Form Formulier, ZendatixTextBox Voorbeeld, bool InclCRM, ToolTip ttHelpTekst)
        {
            string queryString = "Select * from BSccFormulieren";
            if (!InclCRM)
            {
                queryString += " where Applicatie <> 'BeterSysCRM'";
            }
            DataTable dtFormulieren = DataTabellen.dtAlgemeen(queryString);
            // The loop runs from the last row down, so removing row i does not shift the rows
            // still to be visited.
            for (int i = dtFormulieren.Rows.Count - 1; i >= 0; i--)
            {
                string tempBevoegdheid = dtFormulieren.Rows[i]["Bevoegdheid"].ToString();
                // The permission check is awaited before ZendatixMedewerker is looked at, so it
                // runs for every form with a Bevoegdheid. An empty Bevoegdheid keeps the row
                // without a check.
                if ((tempBevoegdheid != "") && ((!await clBevoegdheden.BevoegdheidGebruiker(tempBevoegdheid, Program.Gebruiker)) && !clsProgram.ZendatixMedewerker))
                {
                    dtFormulieren.Rows.Remove(dtFormulieren.Rows[i]);
                }
            }
            string kolomBreedte = "0";
            if (clsProgram.ZendatixMedewerker)
            {
                kolomBreedte = "50";
            }
            string[,] kolommen = new string[,] { { "FormName", "Name", "0" }, { "Applicatie", "Applicatie", kolomBreedte }, { "FormulierGebruikersNaam", "Naam", "100" }, { "FormulierToelichting", "Toelichting", "350" } };
            Formulieren.MaakMcb(Formulier, Voorbeeld, dtFormulieren, "mcbFormulierenOpenen", kolommen, "FormName", "FormulierGebruikersNaam", ttHelpTekst);
        }

        /// <summary>
        /// Shows a copy of the caller's table of reference dates, so the control does not hold the
        /// caller's own instance; PeilDatum serves as both column-name arguments.
        /// </summary>
        public static void mcbPeilDatumCreate(Form Formulier, ZendatixTextBox Voorbeeld, DataTable dtPeilData, string NaamMCB, ToolTip ttHelpTekst)
        {
            DataTable dt = dtPeilData.Copy();
            string[,] kolommen = new string[,] { { "PeilDatum", "PeilDatum", "100" }, { "BerekenDatum", "Bereken", "100" } };
            Formulieren.MaakMcb(Formulier, Voorbeeld, dt, NaamMCB, kolommen, "PeilDatum", "PeilDatum", ttHelpTekst);
        }

        /// <summary>
        /// Loads all doctors once, on null or zero rows, using Program.MySQLServer. Both paths make
        /// a new table through ToTable, so the private cache is never handed out.
        /// </summary>
        public static void mcbArtsCreate(Form Formulier, ZendatixTextBox Voorbeeld, bool AlleenActief, ToolTip ttHelpTekst)
        {
            if (dtArtsen == null || dtArtsen.Rows.Count == 0)
            {
                dtArtsen = DataTabellen.dtAlgemeen("Select * from BS" + clsProgram.VestigingString + "Artsen as Artsen order by ArtsRoepnaam", Program.MySQLServer);
            }
            DataTable dt = new DataTable();
            if (AlleenActief)
            {
                // The DataView applies both the active filter and a sort on ArtsRoepnaam in one
                // step before copying.
                dt = new DataView(dtArtsen, "ArtsActief = true", "ArtsRoepnaam", DataViewRowState.CurrentRows).ToTable();
            }
            else
            {
                dt = dtArtsen.DefaultView.ToTable();
            }
            string[,] kolommen = new string[,] { { "ArtsNummer", "Arts", "0" }, { "ArtsActief", "Actief", "0" }, { "ArtsOndertekenaarRecept", "Ondertekenaar", "0" }, { "ArtsRoepnaam", "Naam", "50" } };
            Formulieren.MaakMcb(Formulier, Voorbeeld, dt, "mcbArts", kolommen, "ArtsNummer", "ArtsRoepnaam", ttHelpTekst);
        }

        /// <summary>
        /// Lists the care activities of one specialism that are valid on PeilDatum: started on or
        /// before it and not ended before it, with a null EindDatum counting as a far-future date.
        /// AlleenActief adds ZorgActiviteitActief true. The table name uses the VestigingString
        /// parameter.
        /// </summary>
        public static void mcbZorgActiviteitCreate(Form Formulier, ZendatixTextBox Voorbeeld, string VestigingString, int MySQLServer, string SpecialismeCode, bool AlleenActief, DateTime PeilDatum, ToolTip ttHelpTekst)
        {
            string queryString = "Select * from BS" + VestigingString + "ZorgActiviteiten where SpecialismeCode = '" + SqlTekst(SpecialismeCode) + "' " +
                " and IngangsDatum <=  " + ZendatixMySql.MaakMySqlDatum(PeilDatum) + " and if(isnull(EindDatum), '2099-12-31',EindDatum) >= " + ZendatixMySql.MaakMySqlDatum(PeilDatum);
            if (AlleenActief)
            {
                queryString += " and ZorgActiviteitActief = true";
            }
            queryString += " order by ZorgActiviteitRoepnaam;";
            DataTable dataTable = DataTabellen.dtAlgemeen(queryString);
            string[,] kolommen = new string[,] { { "ZorgActiviteitNummer", "Nummer", "0" }, { "ZorgactiviteitCode", "Code", "50" }, { "ZorgActiviteitRoepnaam", "Roepnaam", "750" }, { "AanspraakCode", "Aanspraak", "50" }, { "ZPK_Code", "ZPK_Code", "50" } };
            Formulieren.MaakMcb(Formulier, Voorbeeld, dataTable, "mcbZorgActiviteit", kolommen, "ZorgActiviteitNummer", "ZorgActiviteitRoepnaam", ttHelpTekst);
            ((MultiColumnComboBox)Formulier.Controls["mcbZorgActiviteit"]).SelectedIndex = -1;
        }

        /// <summary>
        /// Lists the patient's trajectories running on PeilDatum and also returns the queried
        /// table, so the caller can look up rows behind the selection. Diagnose is composed in SQL
        /// as description plus number in brackets: X with number 17 becomes "X (17)".
        /// PatientNummerString passes through SqlTekst.
        /// </summary>
        public static DataTable mcbZorgtrajectenCreate(Form Formulier, ZendatixTextBox Voorbeeld, string VestigingString, int MySQLServer, string PatientNummerString, DateTime PeilDatum, ToolTip ttHelpTekst, bool AlleenActief = true)
        {
            string queryString = "Select *, concat(DiagnoseOmschrijving,' (', ZorgTrajectNummer, ')') as Diagnose from BS" + VestigingString + "Zorgtrajecten where PatientNummer = '" + SqlTekst(PatientNummerString) + "'" +
                " and if( isnull(ZorgTrajectEindDatum), '2099-12-31', ZorgTrajectEindDatum) >= " + ZendatixMySql.MaakMySqlDatum(PeilDatum) +
                " and ZorgTrajectStartDatum <= " + ZendatixMySql.MaakMySqlDatum(PeilDatum);
            if (AlleenActief)
            {
                queryString = queryString + " and ZorgtrajectActief = true ";
            }
            queryString += " order by DiagnoseOmschrijving; ";
            DataTable dataTable = DataTabellen.dtAlgemeen(queryString);
            string[,] kolommen = new string[,] { { "ZorgtrajectNummer", "Nummer", "0" }, { "DiagnoseOmschrijving", "Diagnose", "0" }, { "Diagnose", "Diagnose", "150" } };
            Formulieren.MaakMcb(Formulier, Voorbeeld, dataTable, "mcbZorgtrajecten", kolommen, "ZorgtrajectNummer", "Diagnose", ttHelpTekst);
            ((MultiColumnComboBox)Formulier.Controls["mcbZorgtrajecten"]).SelectedIndex = -1;
            return dataTable;
        }

        /// <summary>
        /// Lists the specialisms linked to one doctor, joined with their descriptions. With
        /// AlleenActief, only links with ArtsSpecialismeActief true remain. The selection is
        /// cleared after building.
        /// </summary>
        public static void mcbSpecialismeArtsCreate(Form Formulier, ZendatixTextBox Voorbeeld, string VestigingString, int MySQLServer, int ArtsNummer, bool AlleenActief, ToolTip ttHelpTekst)
        {
            string queryString = "Select * from BS" + VestigingString + "ArtsSpecialismen as ArtsSpecialismen inner join BS" + VestigingString + "Specialismen as Specialismen on ArtsSpecialismen.SpecialismeCode = Specialismen.SpecialismeCode "+ 
                " where ArtsNummer = " + ArtsNummer.ToString();
            if (AlleenActief)
            {
                queryString += " and ArtsSpecialismeActief = true;";
            }
            else
            {
                queryString += ";";
            }
            DataTable dataTable = DataTabellen.dtAlgemeen(queryString);
            string[,] kolommen = new string[,] { { "SpecialismeCode", "Code", "50" }, { "SpecialismeOmschrijving", "Omschrijving", "150" } };
            Formulieren.MaakMcb(Formulier, Voorbeeld, dataTable, "mcbSpecialismenArts", kolommen, "SpecialismeCode", "SpecialismeOmschrijving", ttHelpTekst);
            ((MultiColumnComboBox)Formulier.Controls["mcbSpecialismenArts"]).SelectedIndex = -1;
        }

        /// <summary>
        /// Lists the care-demand codes of one specialism from a shared table. ZorgvraagCode, not
        /// the number column, is the first column-name argument.
        /// </summary>
        public static void mcbZorgvraagCodeCreate(Form Formulier, ZendatixTextBox Voorbeeld, string SpecialismeCode, ToolTip ttHelpTekst)
        {
            DataTable dataTable = DataTabellen.dtAlgemeen("Select * from BSccZorgvraagCode where SpecialismeCode = '" + SqlTekst(SpecialismeCode) + "';");
            string[,] kolommen = new string[,] { { "ZorgvraagCodeNummer", "Nummer", "0" }, { "ZorgvraagCode", "Code", "50" }, { "ZorgvraagOmschrijving", "Omschrijving", "200" } };
            Formulieren.MaakMcb(Formulier, Voorbeeld, dataTable, "mcbZorgvraagCode", kolommen, "ZorgvraagCode", "ZorgvraagOmschrijving", ttHelpTekst);
        }

        /// <summary>
        /// Shorthand for the next overload with AlleenActieveSpecialismen false.
        /// </summary>
        public static void mcbSpecialismeCreate(Form Formulier, ZendatixTextBox Voorbeeld, bool AlleenVerzekerdeZorg, ToolTip ttHelpTekst)
        {
            mcbSpecialismeCreate(Formulier, Voorbeeld, AlleenVerzekerdeZorg, false, ttHelpTekst);
        }

        /// <summary>
        /// A VestigingString that converts to -1 cannot be used for the table name as is. A user
        /// with ZendatixMedewerker set is asked to type one; anyone else gets a message, and
        /// nothing is built. Convert.ToInt32 throws FormatException when VestigingString is not a
        /// number. The query is passed on to the table-based overload.
        /// </summary>
        public static void mcbSpecialismeCreate(Form Formulier, ZendatixTextBox Voorbeeld, bool AlleenVerzekerdeZorg, bool AlleenActieveSpecialismen, ToolTip ttHelpTekst)
        {
            string vestigingstring = Program.VestigingString;
            if (Convert.ToInt32(vestigingstring) == -1)
            {
                if (clsProgram.ZendatixMedewerker)
                {
                    vestigingstring = InputBox.Show("Geef de vestigingstring voor de lijst met specialismes, denk om het aantal posities", "", "", false, false).Text;
                }
                else
                {
                    ZendatixMessageBoxNew.Show("Voor de algemene vestiging kan geen lijst met specialismes getoond worden, waarschuw Zendatix Consultancy", "", MessageBoxButtons.OK, MessageBoxIcon.None);
                    return;
                }
            }
            string queryString = "Select * from BS" + vestigingstring + "Specialismen";
            bool flag = false;
            if (AlleenVerzekerdeZorg)
            {
                flag = true;
                // LIKE '0%' keeps only specialism codes that start with the digit 0.
                queryString += " where SpecialismeCode like '0%'";
            }
            if (AlleenActieveSpecialismen)
            {
                // Picks where or and depending on whether the verzekerde-zorg condition was
                // already written.
                queryString += flag ? " and " : " where ";
                queryString += " SpecialismeActief = true ";
            }
            queryString += " order by SpecialismeOmschrijving ;";
            DataTable dtSpecialismen = DataTabellen.dtAlgemeen(queryString);
            mcbSpecialismeCreate(Formulier, Voorbeeld, dtSpecialismen, ttHelpTekst);
        }

        /// <summary>
        /// Shows the given table with the code column at width 0 and clears the selection
        /// afterwards. Both other overloads end here.
        /// </summary>
        public static void mcbSpecialismeCreate(Form Formulier, ZendatixTextBox Voorbeeld, DataTable dtSpecialismen, ToolTip ttHelpTekst)
        {
            string[,] kolommen = new string[,] { { "SpecialismeCode", "Code", "0" }, { "SpecialismeOmschrijving", "Omschrijving", "150" } };
            Formulieren.MaakMcb(Formulier, Voorbeeld, dtSpecialismen, "mcbSpecialismen", kolommen, "SpecialismeCode", "SpecialismeOmschrijving", ttHelpTekst);
            ((MultiColumnComboBox)Formulier.Controls["mcbSpecialismen"]).SelectedIndex = -1;
        }

        /// <summary>
        /// Returns true and builds the control only when the question list has at least one active
        /// therapy. Otherwise nothing is built and false is returned. The cache holds all active
        /// therapies and is loaded when it has no columns.
        /// </summary>
        public static bool mcbTherapyCreate(Form Formulier, ZendatixTextBox Voorbeeld, ToolTip ttHelpTekst, int QuestionListNumber)
        {
            if (pubdtTherapy.Columns.Count == 0)
            {
                pubdtTherapy = DataTabellen.dtAlgemeen("Select * from BS" + clsProgram.VestigingString + "QuestionListTherapy where QuestionListTherapyActive = true ");
            }
            DataTable dt = new DataTable();
            DataRow[] itemArray = pubdtTherapy.Select("QuestionListNumber = " + QuestionListNumber.ToString());
            if (itemArray.GetUpperBound(0) > -1)
            {
                dt = itemArray.CopyToDataTable<DataRow>();
            }
            string[,] kolommen = new string[,] { { "QuestionListTherapyNummer", "Nummer", "0" }, { "TherapyDescription", "Behandeling", "200" } };
            if (dt.Rows.Count > 0)
            {
                Formulieren.MaakMcb(Formulier, Voorbeeld, dt, "mcbTherapy", kolommen, "QuestionListTherapyNummer", "TherapyDescription", ttHelpTekst);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Uses mcbDiagnoseData for the rows. That method can return null when nothing matches, and
        /// the null is then passed to MaakMcb. The control is looked up afterwards, and its
        /// selection is cleared only when it was found.
        /// </summary>
        public static void mcbDiagnoseCreate(Form Formulier, ZendatixTextBox Voorbeeld, string SpecialismeCode, int MySQLServer, ToolTip ttHelpTekst, DateTime DatumGeldig)
        {
            DataTable dataTable = mcbDiagnoseData(SpecialismeCode, DatumGeldig);
            string[,] kolommen = new string[,] { { "DiagnoseCode", "Code", "30" }, { "DiagnoseOmschrijving", "Omschrijving", "200" }, { "DiagnoseDatumTM", "DatumTM", "100" }, { "DiagnoseDatumVanaf", "DatumVanaf", "100" }, { "QuestionListBijDiagnose", "QLD", "10" }, { "QuestionListNumber", "QL", "10" }, { "ICD10Verplicht", "ICD10", "10" } };
            Formulieren.MaakMcb(Formulier, Voorbeeld, dataTable, "mcbDiagnose", kolommen, "DiagnoseCode", "DiagnoseOmschrijving", ttHelpTekst);
            MultiColumnComboBox box = (MultiColumnComboBox)Formulier.Controls["mcbDiagnose"];
            if (box != null)
            {
                box.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Caches every diagnosis once, joined with the vestiging's question-list links, and
        /// returns a filtered copy for one specialism that is active and still valid after
        /// DatumGeldig. EindDatumDiagnose replaces a null DiagnoseDatumTM with a far-future date,
        /// so open-ended diagnoses pass the date test. With no match, it reports "Geen diagnoses"
        /// without waiting and returns null.
        /// </summary>
        public static DataTable mcbDiagnoseData(string SpecialismeCode, DateTime DatumGeldig)
        {
            if (dtDiagnoseData.Columns.Count == 0)
            {
                // The join pads both specialism codes to 10 characters with leading zeros before
                // comparing them, so 7 and 0007 both become 0000000007 and match.
                dtDiagnoseData = DataTabellen.dtAlgemeen("Select *, if (isnull(DiagnoseDatumTM), '2099-12-31', DiagnoseDatumTM) As EindDatumDiagnose from BSccDiagnose as Diagnose " +
                    " left outer join BS" + clsProgram.VestigingString + "QuestionListDiagnoses as QuestionDiagnose " +
                    " on Diagnose.DiagnoseCode = QuestionDiagnose.DiagnoseCode and LPAD(Diagnose.SpecialismeCode, 10, '0') = LPAD(QuestionDiagnose.SpecialismeCode, 10, '0') ");
            }
            string filterString = "SpecialismeCode = '" + SpecialismeCode + "' and DiagnoseActief = true ";
            // In the format, the "/" is replaced by the current culture's date separator. The
            // Replace below turns a dash separator back into a slash, so the value matches the
            // #yyyy/MM/dd# date literal of DataTable expressions.
            filterString = filterString + " and EindDatumDiagnose > #" + DatumGeldig.ToString("yyyy/MM/dd") + "#";
            filterString = filterString.Replace("-", "/");
            try
            {
                DataRow[] tempDgn = dtDiagnoseData.Select(filterString);
                if (tempDgn.GetUpperBound(0) > -1)
                {
                    return tempDgn.CopyToDataTable<DataRow>();
                }
                clAsync.FireAndForget(Formulieren.ZendatixFoutmeldingAsync("Geen diagnoses", "mcbDiagnoseData", "geen diagnose"));
                return null;
            }
            catch (Exception exception)
            {
                // When the filter throws, the error is reported without waiting, and the whole
                // unfiltered cache is returned instead of a selection.
                clAsync.FireAndForget(Formulieren.ZendatixFoutmelding(exception.Message, "mcbDiagnoseData", "Waarschijnlijk fout in Selectstring: " + filterString));
                return dtDiagnoseData;
            }
        }

        /// <summary>
        /// Gets the treatment codes valid on DatumGeldig from mcbBehandelasData, shows them, and
        /// clears the selection.
        /// </summary>
        public static void mcbBehandelasCreate(Form Formulier, ZendatixTextBox Voorbeeld, string SpecialismeCode, DateTime DatumGeldig, int MySQLServer, ToolTip ttHelpTekst)
        {
            DataTable dataTable = mcbBehandelasData(SpecialismeCode, DatumGeldig);
            string[,] kolommen = new string[,] { { "Behandelcode", "Code", "30" }, { "ICD10Verplicht", "ICD10", "0" }, { "BehandelcodeOmschrijving", "Omschrijving", "150" } };
            Formulieren.MaakMcb(Formulier, Voorbeeld, dataTable, "mcbBehandelas", kolommen, "Behandelcode", "BehandelcodeOmschrijving", ttHelpTekst);
            ((MultiColumnComboBox)Formulier.Controls["mcbBehandelas"]).SelectedIndex = -1;
        }

        public static DataTable mcbBehandelasData(string SpecialismeCode, DateTime DatumGeldig)
        {
            // The validity check includes both ends: BehandelcodeDatumVan on or before the date,
            // and the end on or after it, with a null end counting as a far-future date. A new
            // query runs on each call.
            return DataTabellen.dtAlgemeen("Select * from BSccBehandelcode where SpecialismeCode = '" + SqlTekst(SpecialismeCode) + "' and BehandelcodeDatumVan <= " + ZendatixMySql.MaakMySqlDatum(DatumGeldig) + " and  if(isnull(BehandelcodeDatumTot), '2099-12-31', BehandelcodeDatumTot) >= " + ZendatixMySql.MaakMySqlDatum(DatumGeldig) + ";");
        }

        /// <summary>
        /// Gets the care types valid on DatumGeldig from mcbZorgtypeData, shows them under
        /// mcbZorgtypes, and clears the selection. mcbZorgtypeSetValue and
        /// mcbZorgtypeSelectectedValue depend on that control name.
        /// </summary>
        public static void mcbZorgtypeCreate(Form Formulier, ZendatixTextBox Voorbeeld, string SpecialismeCode, DateTime DatumGeldig, int MySQLServer, ToolTip ttHelpTekst)
        {
            DataTable dataTable = mcbZorgtypeData(SpecialismeCode, DatumGeldig);
            string[,] kolommen = new string[,] { { "ZorgtypeCode", "Code", "20" }, { "ZorgtypeOmschrijving", "Omschrijving", "100" } };
            Formulieren.MaakMcb(Formulier, Voorbeeld, dataTable, "mcbZorgtypes", kolommen, "ZorgtypeCode", "ZorgtypeOmschrijving", ttHelpTekst);
            ((MultiColumnComboBox)Formulier.Controls["mcbZorgtypes"]).SelectedIndex = -1;
        }

        public static DataTable mcbZorgtypeData(string SpecialismeCode, DateTime DatumGeldig)
        {
            // The start is compared with <, so a care type whose ZorgtypeDatumVan equals
            // DatumGeldig is not included; the end is compared with >=, with a null end counting
            // as a far-future date.
            return DataTabellen.dtAlgemeen("Select * from BSccZorgtypes where SpecialismeCode = '" + SqlTekst(SpecialismeCode) + "' and ZorgtypeDatumVan < " + ZendatixMySql.MaakMySqlDatum(DatumGeldig) + " and if(isnull(ZorgtypeDatumTot), '2099-12-31', ZorgtypeDatumTot) >= " + ZendatixMySql.MaakMySqlDatum(DatumGeldig) + ";");
        }

        /// <summary>
        /// Sets the selection of the mcbZorgtypes control. Any exception, for instance when the
        /// control is missing, is swallowed, so the call simply has no effect then.
        /// </summary>
        public static void mcbZorgtypeSetValue(Form Formulier, string SelectedValue)
        {
            try
            {
                ((MultiColumnComboBox)Formulier.Controls["mcbZorgtypes"]).SelectedValue = SelectedValue;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the selected care-type value as text, or "0" when nothing is selected. "0" is
        /// also returned on any exception, such as a missing control or a null SelectedValue.
        /// Callers cannot tell those cases apart from a real value "0".
        /// </summary>
        public static string mcbZorgtypeSelectectedValue(Form Formulier)
        {
            try
            {
                MultiColumnComboBox box = (MultiColumnComboBox)Formulier.Controls["mcbZorgtypes"];
                if (box.SelectedIndex == -1)
                {
                    return "0";
                }
                return box.SelectedValue.ToString();
            }
            catch
            {
                return "0";
            }
        }

        /// <summary>
        /// Escapes text for the string literals in the SQL above. Null becomes an empty string.
        /// Backslashes, single quotes and double quotes are each doubled: a'b becomes a''b, a\b
        /// becomes a\\b, and a"b becomes a""b.
        /// </summary>
        private static string SqlTekst(string tekst)
        {
            if (tekst == null)
            {
                return "";
            }
            return tekst.Replace("\\", "\\\\").Replace("'", "''").Replace("\"", "\"\"");
        }
    }
}
