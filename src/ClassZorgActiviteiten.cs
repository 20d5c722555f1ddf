/*
 * Brings a vestiging's own BS<nn>ZorgActiviteiten table in line with the NZA reference tables,
 * either for one given specialism from the 2015 table or for every active specialism whose code
 * starts with 0. Each reference row is looked up by activity code, start date and specialism. A
 * missing row is inserted with a number fetched from DataTabellen.HaalSysteemTabelInt. An existing
 * row is changed only when the reference row has an end date, which is copied over while the row
 * is marked inactive. Every statement is awaited in turn, so each insert finishes before the next
 * lookup runs.
 */
using System;
using System.Linq;
using BeterSysDataLayer;
using System.Data;
using ZendatixUtil;
using System.Windows.Forms;
using System.Threading.Tasks;

namespace BeterSysUtil
{
    public static class ClassZorgActiviteiten
    {
        /// <summary>
        /// Writes rows only for the given specialism, and ValidatieKlasse is stored as 0 on every
        /// row it inserts.
        /// </summary>
        public async static Task UpdateZorgActiviteiten2015(string VestigingNummer, string ConnectString, string Specialisme)
  {
   // Pads the vestiging number to two digits so it forms the table prefix, e.g. "3" becomes "03"
   // and targets BS03ZorgActiviteiten; a value of two or more characters is left as it is.
   string VestigingString = VestigingNummer.PadLeft(2, '0');
            DataTable dtZorgactiviteitenNZA = DataTabellen.dtAlgemeen("Select * from BSccZorgactiviteiten2015", 1);
            for (int Teller = 0; Teller < dtZorgactiviteitenNZA.Rows.Count; Teller++)
            {
                // An existing row is found by the combination of activity code, start date and
                // specialism, so a repeat run finds the rows it inserted before and adds no
                // duplicates.
                DataTable dtZorgactiviteiten = DataTabellen.dtAlgemeen("Select * from BS" + VestigingString + "ZorgActiviteiten where ZorgactiviteitCode = '" + Formulieren.EscapeQuotes(dtZorgactiviteitenNZA.Rows[Teller]["Zorgactiviteit_Code"].ToString()) + "' and IngangsDatum = " + ZendatixMySql.MaakMySqlDatum(Convert.ToDateTime(dtZorgactiviteitenNZA.Rows[Teller]["IngangsDatum"])) + " and SpecialismeCode = '" + Formulieren.EscapeQuotes(Specialisme) + "';");
                string EindDatumString = "";
                // A database null in EindDatum turns into an empty string, so an empty value means
                // the activity has no end date and is written as the SQL literal Null.
                if (dtZorgactiviteitenNZA.Rows[Teller]["EindDatum"].ToString() == "")
                {
                    EindDatumString = "Null";
                }
                else 
                {
                    EindDatumString = ZendatixMySql.MaakMySqlDatum(Convert.ToDateTime(dtZorgactiviteitenNZA.Rows[Teller]["EindDatum"]));
                };
                if (dtZorgactiviteiten.Rows.Count == 0)
                {
                   
                    // A new row is active only when the reference row has no end date.
                    bool Actief = true;
                    if (EindDatumString != "Null")
                    {
                        Actief = false;
                    }
                    // The activity number is awaited inside the string concatenation, so a number
                    // is fetched for each insert before the statement runs. The description fills
                    // both NZAOmschrijving and ZorgactiviteitRoepnaam, and Actief.ToString()
                    // yields True or False.
                    await Formulieren.RunSQLAsync("Insert into BS" + VestigingString + "ZorgActiviteiten (ZorgActiviteitNummer,ZorgactiviteitNummerNZA, ZorgActiviteitCode,ValidatieKlasse, IngangsDatum, EindDatum, SpecialismeCode, NZAOmschrijving, ZorgactiviteitRoepnaam, ZorgactiviteitOpmerking, ZorgactiviteitActief) values (" + await DataTabellen.HaalSysteemTabelInt(Convert.ToInt32(VestigingString), 180) + ", 0, '" + Formulieren.EscapeQuotes(dtZorgactiviteitenNZA.Rows[Teller]["Zorgactiviteit_Code"].ToString()) + "', 0 , " + ZendatixMySql.MaakMySqlDatum(Convert.ToDateTime(dtZorgactiviteitenNZA.Rows[Teller]["IngangsDatum"])) + ", " + EindDatumString + ", '" + Formulieren.EscapeQuotes(Specialisme) + "', '" + Formulieren.EscapeQuotes(dtZorgactiviteitenNZA.Rows[Teller]["Zorgactiviteit_Omschrijving"].ToString()) + "', '" + Formulieren.EscapeQuotes(dtZorgactiviteitenNZA.Rows[Teller]["Zorgactiviteit_Omschrijving"].ToString()) + "', 'Ingelezen vanuit NZA bestand', " + Actief.ToString() + ");");
                }
                else
                {
                    // Existing rows whose reference row has no end date are left unchanged,
                    // including their description and active flag.
                    if (EindDatumString != "Null")
                    {
                       await Formulieren.RunSQLAsync("Update BS" + VestigingString + "ZorgActiviteiten set EindDatum = " + EindDatumString + ", ZorgactiviteitActief = false where ZorgactiviteitCode = '" + Formulieren.EscapeQuotes(dtZorgactiviteitenNZA.Rows[Teller]["Zorgactiviteit_Code"].ToString()) + "' and IngangsDatum = " + ZendatixMySql.MaakMySqlDatum(Convert.ToDateTime(dtZorgactiviteitenNZA.Rows[Teller]["IngangsDatum"])) + " and SpecialismeCode = '" + Formulieren.EscapeQuotes(Specialisme) + "';");
                    };
                };

            };

  }
        /// <summary>
        /// Applies the same insert-or-close logic as the 2015 variant, but for every active
        /// specialism whose code begins with 0, each limited to the reference rows valid for it.
        /// </summary>
        public async static Task UpdateZorgActiviteiten(string VestigingNummer, string ConnectString)
        {
            string VestigingString = VestigingNummer.PadLeft(2, '0');
            DataTable dtSpecialismen = DataTabellen.dtAlgemeen("Select * from BS" + VestigingString + "Specialismen where  SubString(SpecialismeCode,1,1) = '0' and SpecialismeActief = true", 1);
            for (int TellerSpecialismen = 0; TellerSpecialismen < dtSpecialismen.Rows.Count; TellerSpecialismen++)
            {
                // Builds the name of the reference column for this specialism from the third and
                // fourth characters of its code, e.g. 0320 gives Spmenr_20; a code shorter than
                // four characters makes Substring throw.
                string SpecialismeValidatie = "Spmenr_" + dtSpecialismen.Rows[TellerSpecialismen]["SpecialismeCode"].ToString().Substring(2, 2);
                // Only reference rows whose column for this specialism is above 0 apply, and that
                // same column value is later stored as ValidatieKlasse.
                DataTable dtZorgactiviteitenNZA = DataTabellen.dtAlgemeen("Select * from BSccZorgactiviteiten where " + SpecialismeValidatie + " > 0", 1);
                for (int TellerZorgactiviteiten = 0; TellerZorgactiviteiten < dtZorgactiviteitenNZA.Rows.Count; TellerZorgactiviteiten++)
                {
                    DataTable dtZorgactiviteiten = DataTabellen.dtAlgemeen("Select * from BS" + VestigingString + "ZorgActiviteiten where ZorgactiviteitCode = '" + Formulieren.EscapeQuotes(dtZorgactiviteitenNZA.Rows[TellerZorgactiviteiten]["Zorgactiviteit_Code"].ToString()) + "' and IngangsDatum = " + ZendatixMySql.MaakMySqlDatum(Convert.ToDateTime(dtZorgactiviteitenNZA.Rows[TellerZorgactiviteiten]["IngangsDatum"])) + " and SpecialismeCode = '" + Formulieren.EscapeQuotes(dtSpecialismen.Rows[TellerSpecialismen]["SpecialismeCode"].ToString()) + "';", 1);
                    string EindDatumString = "";
                    if (dtZorgactiviteitenNZA.Rows[TellerZorgactiviteiten]["EindDatum"].ToString() == "")
                    {
                        EindDatumString = "Null";
                    }
                    else
                    {
                        EindDatumString = ZendatixMySql.MaakMySqlDatum(Convert.ToDateTime(dtZorgactiviteitenNZA.Rows[TellerZorgactiviteiten]["EindDatum"]));
                    };
                    if (dtZorgactiviteiten.Rows.Count == 0)
                    {
                        bool Actief = true;
                        if (EindDatumString != "Null")
                        {
                            Actief = false;
                        }
                        // ValidatieKlasse takes the specialism column's value from the reference
                        // row, where the 2015 variant writes 0.
                        await Formulieren.RunSQLAsync("Insert into BS" + VestigingString + "ZorgActiviteiten (ZorgActiviteitNummer,ZorgactiviteitNummerNZA, ZorgActiviteitCode,ValidatieKlasse, IngangsDatum, EindDatum, SpecialismeCode, NZAOmschrijving, ZorgactiviteitRoepnaam, ZorgactiviteitOpmerking, ZorgactiviteitActief) values (" + await DataTabellen.HaalSysteemTabelInt(Convert.ToInt32(VestigingString), 180) + ", 0, '" + Formulieren.EscapeQuotes(dtZorgactiviteitenNZA.Rows[TellerZorgactiviteiten]["Zorgactiviteit_Code"].ToString()) + "', " + dtZorgactiviteitenNZA.Rows[TellerZorgactiviteiten][SpecialismeValidatie] + ", " + ZendatixMySql.MaakMySqlDatum(Convert.ToDateTime(dtZorgactiviteitenNZA.Rows[TellerZorgactiviteiten]["IngangsDatum"])) + ", " + EindDatumString + ", '" + Formulieren.EscapeQuotes(dtSpecialismen.Rows[TellerSpecialismen]["SpecialismeCode"].ToString()) + "', '" + Formulieren.EscapeQuotes(dtZorgactiviteitenNZA.Rows[TellerZorgactiviteiten]["Zorgactiviteit_Omschrijving"].ToString()) + "', '" + Formulieren.EscapeQuotes(dtZorgactiviteitenNZA.Rows[TellerZorgactiviteiten]["Zorgactiviteit_Omschrijving"].ToString()) + "', 'Ingelezen vanuit NZA bestand', " + Actief.ToString() + ");");
                    }
                    else
                    {
                        if (EindDatumString != "Null")
                        {
                            // Closing an existing row sets only EindDatum and the inactive flag,
                            // matched on the same three key fields as the lookup.
                            await Formulieren.RunSQLAsync("Update BS" + VestigingString + "ZorgActiviteiten set EindDatum = " + EindDatumString + ", ZorgactiviteitActief = false where ZorgactiviteitCode = '" + Formulieren.EscapeQuotes(dtZorgactiviteitenNZA.Rows[TellerZorgactiviteiten]["Zorgactiviteit_Code"].ToString()) + "' and IngangsDatum = " + ZendatixMySql.MaakMySqlDatum(Convert.ToDateTime(dtZorgactiviteitenNZA.Rows[TellerZorgactiviteiten]["IngangsDatum"])) + " and SpecialismeCode = '" + Formulieren.EscapeQuotes(dtSpecialismen.Rows[TellerSpecialismen]["SpecialismeCode"].ToString()) + "';");
                        };
                    };

                };

            };
        }
    }
}
