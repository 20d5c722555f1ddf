/*
 * Derives a treatment classification number for a care track or a DBC by testing its logged
 * treatments against rule rows from BSccAfleidingBehandelas. Each entry point that takes a number
 * and a date loads the track or DBC row. It then loads that patient's treatments up to the date,
 * joined with activity definitions valid on the start date, and hands both tables to an overload
 * that does the matching. A rule matches when its filled class counts, activity counts, diagnosis
 * and care type all agree. The first matching rule's AfgeleideBehandelas is returned, and 0 means
 * no result.
 */
using System;
using ZendatixUtil;
using System.Data;
using System.Windows.Forms;



namespace BeterSysUtil
{
    public class ValidatieModule
    {
        /// <summary>
        /// Finds the treatment classification of a care track, using only the treatments up to and
        /// including DatumTM. It returns 0 when the care track is not found, there are no
        /// treatments, no rule matches, or after a database error.
        /// </summary>
        public static int BehandelAsZorgtraject(int Vestiging,int ZorgtrajectNummer, DateTime DatumTM)
        {
            DataTable dtZt;
            // Table names take their branch code from ZendatixUtil.Program.VestigingString.
            dtZt = DataTabellen.dtAlgemeen("Select * from BS" + ZendatixUtil.Program.VestigingString+ "Zorgtrajecten where ZorgtrajectNummer =  " + ZorgtrajectNummer.ToString() + ";");
            // A null table is read as an unreachable database. Answering Yes only falls through to
            // the check below, which then also returns 0.
            if ((dtZt == null))
            {
                if ((ZendatixMessageBoxNew.Show("Database kon niet bereikt worden, doorgaan ?", "Databaseconnectie", MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.No))
                {
                    return 0;
                }
            }
            if (dtZt == null || dtZt.Rows.Count == 0)
                return 0;
            DateTime ZtStartDatum;
            string SpecialismeCode;
            string DatTbl;
            ZtStartDatum = Convert.ToDateTime(dtZt.Rows[0]["ZorgTrajectStartDatum"]);
            SpecialismeCode = dtZt.Rows[0]["SpecialismeCode"].ToString();
            DatTbl = "BS" + ZendatixUtil.Program.VestigingString + "Behandelingen";
            string ZtStartDatumStr;
            string DatumTMStr;
            ZtStartDatumStr = ZendatixMySql.MaakMySqlDatum(ZtStartDatum);
            DatumTMStr = ZendatixMySql.MaakMySqlDatum(DatumTM);
            DataTable dtBehandelingen;
            // The join keeps only activity versions valid on the track start date: IngangsDatum on
            // or before it, and EindDatum on or after it or empty. Treatments are limited to this
            // track number, this patient and dates up to DatumTM. The joined rows must supply
            // BehandelingDatum, ZorgactiviteitCode and the Spmenr_ column read later.
            dtBehandelingen = DataTabellen.dtAlgemeen("Select " + DatTbl + ".*, ZADatum.* from " + DatTbl + " INNER JOIN (Select * from BSccZorgactiviteiten where ( (((EindDatum) >= " + ZtStartDatumStr + ") AND ((IngangsDatum) <= " + ZtStartDatumStr + ")) OR ((isnull(EindDatum)) and  ((IngangsDatum) <= " + ZtStartDatumStr + ")))) as ZADatum ON " + DatTbl + ".ZorgActiviteitCode = ZADatum.Zorgactiviteit_code where DBCNummer = " + ZorgtrajectNummer.ToString() + " and BehandelingDatum <= " + DatumTMStr + " and PatientNummer = " + dtZt.Rows[0]["PatientNummer"].ToString() + ";");
            if (dtBehandelingen == null || dtBehandelingen.Rows.Count == 0)
                return 0;
            return BehandelAsZorgtraject(Vestiging, ZorgtrajectNummer, dtBehandelingen, dtZt);

        }


      /// <summary>
      /// Tests the rule rows in the order the query returns them. BehandelingenAanValidatieKlasse
      /// must hold BehandelingDatum, ZorgactiviteitCode and the Spmenr_ column. Row 0 of DBC must
      /// hold SpecialismeCode, ZorgtrajectStartDatum and PatientNummer-linked data.
      /// </summary>
      public static int BehandelAsZorgtraject(int Vestiging, int ZorgtrajectNummer, DataTable BehandelingenAanValidatieKlasse, DataTable DBC) /// Nieuwe zorgtraject model
        {
            DataTable dtValidatieRecords;
            // Selects the rules for this specialism that are valid on the track start date.
            dtValidatieRecords = ValidatieRecords(DBC.Rows[0]["SpecialismeCode"].ToString(), Convert.ToDateTime(DBC.Rows[0]["ZorgtrajectStartDatum"]));

            string SpecField;

            try
            {
                string Sdbg = "Specialisme" + DBC.Rows[0]["SpecialismeCode"].ToString().Substring(2, 2);
                // Characters 3 and 4 of the specialism code name the class column, so a code
                // "0320" gives Spmenr_20. A code shorter than four characters throws, and the
                // catch returns 0.
                SpecField = "Spmenr_" + DBC.Rows[0]["SpecialismeCode"].ToString().Substring(2, 2);
            }
            catch
            {
                return 0;
            }
            if ((dtValidatieRecords == null))
                return 0;
            for (int NumValRec = 0; NumValRec < dtValidatieRecords.Rows.Count; NumValRec++)
            {
                // An empty VK_n cell sets no condition. A positive value is the minimum number of
                // distinct treatment dates in class n, and 0 means the class must not occur at
                // all. Example: VK_3 = 2 passes with class-3 treatments on two different dates and
                // fails with one.
                for (int NumValKlasse = 1; NumValKlasse < 21; NumValKlasse++) // Ga alle 20 Verrichtingsklassen af
                {
                    string ValKlasseString = ("VK_" + NumValKlasse.ToString());
                    if (!((dtValidatieRecords.Rows[NumValRec][ValKlasseString].ToString() == "")))
                    {
                        int VkValidatieTabel; // Tabel met Verrichtingsklassen
                        int VkBehandelTabel; // Behandelingenlog; situatie van de patient
                        VkValidatieTabel = Convert.ToInt32(dtValidatieRecords.Rows[NumValRec][ValKlasseString]);
                        VkBehandelTabel = AantalValidatieKlasse(NumValKlasse, BehandelingenAanValidatieKlasse, SpecField);
                        if (VkValidatieTabel > 0)
                        {
                            if (!(VkBehandelTabel >= VkValidatieTabel))
                            {
                                // Rejects this rule and continues with the next rule row, skipping
                                // every remaining check.
                                goto VolgendeRecord;
                            }
                        }
                        else
                        {
                            if (VkBehandelTabel > VkValidatieTabel)
                            {
                                goto VolgendeRecord;
                            }
                        }
                    }
                }
                // Ga alle 10 verrichtingen af
                for (int NumVerrichting = 1; NumVerrichting < 11; NumVerrichting++)
                {
                    int VrtBehandelTabel = 0;
                    string VerrichtingString = ("Vrt_" + NumVerrichting.ToString());
                    string AantalString = ("Vrt_" + NumVerrichting.ToString() + "_aant");
                    // Each pair is Vrt_n, an activity code, and Vrt_n_aant, a count; an empty
                    // count skips the pair. A count of 0 forbids the activity. A positive count is
                    // a minimum number of treatment rows with that code, counting rows rather than
                    // distinct dates as the class check does.
                    if (!(dtValidatieRecords.Rows[NumValRec][AantalString].ToString() == ""))
                    {
                        int VrtValidatieTabel; // Verrichtingenlog, aantal aanwezig in validatieklasse
                        VrtValidatieTabel = Convert.ToInt32(dtValidatieRecords.Rows[NumValRec][AantalString]);
                        VrtBehandelTabel = AantalVerrichtingen(dtValidatieRecords.Rows[NumValRec][VerrichtingString].ToString(), BehandelingenAanValidatieKlasse);
                        if ((VrtValidatieTabel == 0 && VrtBehandelTabel > VrtValidatieTabel) || (VrtValidatieTabel > 0 && VrtBehandelTabel < VrtValidatieTabel))
                        {
                            goto VolgendeRecord;
                        }
                    }
                }
                int Diagnose;
                Diagnose = 0;
                // When a rule names a diagnosis, the track's Diagnose column is used. If that
                // column is missing or cannot be converted, HoofdDiagnoseCode is read from
                // PatientDBC, using the track number as DBCNummer.
                if (!(dtValidatieRecords.Rows[NumValRec]["Diagnose"].ToString() == ""))
                {
                    try
                    {
                        Diagnose = Convert.ToInt32(DBC.Rows[0]["Diagnose"]);
                    }
                    catch
                    {
                        Diagnose = Convert.ToInt32(DataTabellen.dtAlgemeen("Select HoofdDiagnoseCode from BS" + ZendatixUtil.Program.VestigingString + "PatientDBC where DBCNummer = " + ZorgtrajectNummer.ToString()).Rows[0]["HoofdDiagnoseCode"]);
                    }
                    if (!(Convert.ToInt32(dtValidatieRecords.Rows[NumValRec]["Diagnose"]) == Diagnose))
                    {
                        goto VolgendeRecord;
                    }
                }
                // The care type passes only when it is DBNull or, after trimming, exactly "11". An
                // empty string that is not DBNull fails.
                if ((dtValidatieRecords.Rows[NumValRec]["Zorgtype"] == DBNull.Value || !(dtValidatieRecords.Rows[NumValRec]["Zorgtype"].ToString().Trim() != "11")))
                {
                    {
                        return Convert.ToInt32(dtValidatieRecords.Rows[NumValRec]["AfgeleideBehandelas"]);
                    }
                }
            // The empty statement after the label gives the gotos a target at the end of the loop
            // body.
            VolgendeRecord:;
            }
            // No rule row matched.
            return 0;

        }

        public static int BehandelAs(int DBCNummer, DateTime DatumTM)
        {
            DataTable dtDBC;
            dtDBC = DataTabellen.dtAlgemeen("Select * from BS" + ZendatixUtil.Program.VestigingString + "PatientDBC where DBCNummer =  " + DBCNummer.ToString() + ";");
            // Unlike the care-track version, answering Yes retries the whole lookup by calling
            // itself. It keeps asking until the database answers or the user chooses No.
            if ((dtDBC == null))
            {
                if ((ZendatixMessageBoxNew.Show("Database kon niet bereikt worden, doorgaan ?", "Databaseconnectie", MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.No))
                {
                    return 0;
                }
                else
                {
                    return BehandelAs(DBCNummer, DatumTM);
                }
            }
            DateTime BeginDatumDBC;
            string SpecialismeCode;
            string DatTbl;
            BeginDatumDBC = Convert.ToDateTime(dtDBC.Rows[0]["BeginDatum"]);
            SpecialismeCode = dtDBC.Rows[0]["SpecialismeNummer"].ToString();
            DatTbl = "BS" + ZendatixUtil.Program.VestigingString + "Behandelingen";
            string BeginDmSql;
            string eindDmSql;
            BeginDmSql = ZendatixMySql.MaakMySqlDatum(BeginDatumDBC);
            eindDmSql = ZendatixMySql.MaakMySqlDatum(DatumTM);
            DataTable dtBehandelingen;
            // An empty EindDatum counts as 2099-12-31 in the first condition, so the OR branch
            // selects nothing extra. The result is the activity versions valid on the DBC begin
            // date, joined to this DBC's treatments up to DatumTM.
            dtBehandelingen = DataTabellen.dtAlgemeen("Select " + DatTbl + ".*, ZADatum.* from " + DatTbl + " INNER JOIN (Select * from BSccZorgactiviteiten where ( ((if(isnull(EindDatum),'2099-12-31',EindDatum) >= " + BeginDmSql + ") AND ((IngangsDatum) <= " + BeginDmSql + ")) OR ((isnull(EindDatum)) and  ((IngangsDatum) <= " + BeginDmSql + ")))) as ZADatum ON " + DatTbl + ".ZorgActiviteitCode = ZADatum.Zorgactiviteit_code where DBCNummer = " + DBCNummer.ToString() + " and BehandelingDatum <= " + eindDmSql + " and PatientNummer = " + dtDBC.Rows[0]["PatientNummer"].ToString() + ";");
            if (dtBehandelingen == null || dtBehandelingen.Rows.Count == 0)
                return 0;
            return BehandelAs(DBCNummer, dtBehandelingen, dtDBC);

        }


        public static int BehandelAs(int DBCNummer, DataTable BehandelingenAanValidatieKlasse, DataTable DBC) /// Oude DBC model
        {
            DataTable dtValidatieRecords;
            // The old model reads SpecialismeNummer and BeginDatum where the care-track model
            // reads SpecialismeCode and ZorgtrajectStartDatum.
            dtValidatieRecords = ValidatieRecords(DBC.Rows[0]["SpecialismeNummer"].ToString(), Convert.ToDateTime(DBC.Rows[0]["BeginDatum"]));

            /// Stel de specialismespecifieke validatieklasse waarde in (specialismespecifiek nummer in de SpecialismeNummer in de DBC)
            string SpecField;
            try
            {
                string Sdbg = "Specialisme" + DBC.Rows[0]["SpecialismeNummer"].ToString().Substring(2, 2);
                SpecField = "Spmenr_" + DBC.Rows[0]["SpecialismeNummer"].ToString().Substring(2, 2);
            }
            catch
            {
                return 0;
            }
            if ((dtValidatieRecords == null))
                return 0;
            /// Stop als er geen validatieklassen zijn
            /// Ga alle validatieklassen langs
            for (int NumValRec = 0; NumValRec < dtValidatieRecords.Rows.Count; NumValRec++)
            {
               /// Ga alle 20 validatieklassen na
                for (int NumValKlasse = 1; NumValKlasse < 21; NumValKlasse++)
                {
                    // Ga alle 20 Verrichtingsklassen af
                    string ValKlasseString = ("VK_" + NumValKlasse.ToString());
                    if (!((dtValidatieRecords.Rows[NumValRec][ValKlasseString].ToString() == "")))
                    {
                        int VkValidatieTabel;
                        int VkBehandelTabel;

                        VkValidatieTabel = Convert.ToInt32(dtValidatieRecords.Rows[NumValRec][ValKlasseString]); /// Tabelwaarde
                        VkBehandelTabel = AantalValidatieKlasse(NumValKlasse, BehandelingenAanValidatieKlasse, SpecField); /// Behandelwaarde
                        if (VkValidatieTabel > 0)
                        {
                            if (!(VkBehandelTabel >= VkValidatieTabel))
                            {
                                goto VolgendeRecord;
                            }
                        }
                        else
                        {
                            if (VkBehandelTabel > VkValidatieTabel)
                            {
                                goto VolgendeRecord;
                            }
                        }
                    }
                }
                /// Ga alle 10 verrichtingen af
                for (int NumVerrichting = 1; NumVerrichting < 11; NumVerrichting++)
                {
                    int VrtBehandelTabel = 0;
                    string VerrichtingString = ("Vrt_" + NumVerrichting.ToString());
                    string AantalString = ("Vrt_" + NumVerrichting.ToString() + "_aant");
                    if (!(dtValidatieRecords.Rows[NumValRec][AantalString].ToString() == ""))
                    {
                        int VrtValidatieTabel; // tabel, aantal aanwezig in validatieklasse
                        VrtValidatieTabel = Convert.ToInt32(dtValidatieRecords.Rows[NumValRec][AantalString]);
                        VrtBehandelTabel = AantalVerrichtingen(dtValidatieRecords.Rows[NumValRec][VerrichtingString].ToString(), BehandelingenAanValidatieKlasse);
                        if ((VrtValidatieTabel == 0 && VrtBehandelTabel > VrtValidatieTabel) || (VrtValidatieTabel > 0 && VrtBehandelTabel < VrtValidatieTabel))
                        {
                            goto VolgendeRecord;
                        }
                    }
                }

                int Diagnose;
                Diagnose = 0;
                if (!(dtValidatieRecords.Rows[NumValRec]["Diagnose"].ToString() == ""))
                {
                    try
                    {
                        Diagnose = Convert.ToInt32(DBC.Rows[0]["Diagnose"]);
                    }
                    catch
                    {
                        // Diagnose uit oude DBC als opmaat laden, voor de export structuur niet belangrijk
                        Diagnose = Convert.ToInt32(DataTabellen.dtAlgemeen("Select HoofdDiagnoseCode from BS" + ZendatixUtil.Program.VestigingString + "PatientDBC where DBCNummer = " + DBCNummer.ToString()).Rows[0]["HoofdDiagnoseCode"]);
                    }
                    if (!(Convert.ToInt32(dtValidatieRecords.Rows[NumValRec]["Diagnose"]) == Diagnose))
                    {
                        goto VolgendeRecord;
                    }
                }

                /// Als het betreffende onderschift is gevonden; dan kan het resultaat bepaald worden
                if ((dtValidatieRecords.Rows[NumValRec]["Zorgtype"] == null || !(dtValidatieRecords.Rows[NumValRec]["Zorgtype"].ToString().Trim() != DBC.Rows[0]["ZorgtypeCode"].ToString().Trim()) || dtValidatieRecords.Rows[NumValRec]["Zorgtype"].ToString().Trim().Length <= 0))
                {
                    {
                        // The care type passes when it is empty after trimming or equal to the
                        // DBC's trimmed ZorgtypeCode. A DBNull Zorgtype reads as an empty string,
                        // so it passes through the length test.
                        return Convert.ToInt32(dtValidatieRecords.Rows[NumValRec]["AfgeleideBehandelas"]);
                    }
                }

            VolgendeRecord:;
            }
            return 0;
        }

        static int AantalVerrichtingen(string Verrichting, DataTable BehandelingenAanValidatieKlasse)
        {
            // Counts the treatment rows whose ZorgactiviteitCode equals the code. Quotes are
            // doubled for the DataTable filter syntax, and a null code is matched as empty.
            // GetUpperBound(0) + 1 is the array length, so no match gives 0.
            return BehandelingenAanValidatieKlasse.Select("ZorgactiviteitCode = '" + (Verrichting ?? "").Replace("'", "''") + "'").GetUpperBound(0) + 1;
        }

        /// <summary>
        /// Counts distinct treatment dates in the class by comparing each matching row only with
        /// the previous matching one. Days A, A, B count 2, but A, B, A count 3, because the rows
        /// are used in the order given.
        /// </summary>
        static int AantalValidatieKlasse(int ValidatieKlasse, DataTable BehandelingenAanValidatieKlasse, string SpecialismeVeld)
        {
            int RegelsInSet;

            RegelsInSet = 0;
            DateTime VorigeBh;
            VorigeBh = new DateTime(1900, 1, 1);
            for (int NumRow = 0; NumRow < BehandelingenAanValidatieKlasse.Rows.Count; NumRow++)
            {
                // The class number is compared as text with the trimmed column, so 3 matches "3"
                // or " 3" but not "03".
                if (BehandelingenAanValidatieKlasse.Rows[NumRow][SpecialismeVeld].ToString().Trim() == ValidatieKlasse.ToString().Trim())
                {
                    DateTime WerkelijkeBehandeling = Convert.ToDateTime(BehandelingenAanValidatieKlasse.Rows[NumRow]["BehandelingDatum"]);
                    if (VorigeBh != WerkelijkeBehandeling)
                    {
                        VorigeBh = WerkelijkeBehandeling;
                        RegelsInSet = RegelsInSet + 1;
                    }
                }
            }
            return RegelsInSet;
        }

        /// <summary>
        /// Selects the rule rows for the specialism whose validity strictly contains the opening
        /// date: IngangsDatum before it, and EindDatum after it (2199-12-31 when empty). A rule
        /// starting on the opening date itself is left out, and only rows with a null Setting
        /// count. Backslashes and quotes are escaped for the string literal, and with no ORDER BY
        /// the first-match order is whatever the database returns.
        /// </summary>
        static DataTable ValidatieRecords(string Specialisme, DateTime OpeningsDatum)
        {
            // Zoek in het bestand met sets en subsets naar de record
            return DataTabellen.dtAlgemeen("Select *  from BSccAfleidingBehandelas where SpecialismeCode = '" + (Specialisme ?? "").Replace("\\", "\\\\").Replace("'", "''") + "' and if(einddatum is null, '2199-12-31', EindDatum) > " + ZendatixMySql.MaakMySqlDatum(OpeningsDatum, true) + "  and IngangsDatum < " + ZendatixMySql.MaakMySqlDatum(OpeningsDatum, true) + " and isnull(Setting);");
        }
    }
}
