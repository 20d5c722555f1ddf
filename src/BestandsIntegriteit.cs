/*
 * Holds standalone repair and check routines for the database. Most of them read rows with
 * DataTabellen.dtAlgemeen and loop over them. They then write fixes back through
 * Formulieren.RunSQLAsync, ScriptaMySql.RunSQL or Formulieren.BewaarGegevens, and report problems
 * with ScriptaMessageBoxNew. The data sits in tables named from "BS" plus Program.VestigingString.
 * BSccTabelVelden lists tables and fields, and it drives the checks over primary keys and date
 * columns. The methods share no state besides that prefix, and none calls another.
 */
using BeterSysDataLayer;
using ScriptaUtil;
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BeterSysUtil

{
    public class BestandsIntegriteit
    {
        /// <summary>
        /// Closes surplus open addresses. For every patient with more than one PatientAdres row
        /// lacking PAdrDatumEinde, the newest open row (by PAdrDatumIngang, then PAdrNummer, both
        /// descending) stays open. Each older row gets, as end date, the start date of the row
        /// sorted just before it. Example: open rows starting A &gt; B &gt; C leave A open, end B
        /// at A and end C at B. It is declared async void, so a caller cannot await its finish.
        /// </summary>
        public static async void OntdubbelAdressen()
        {                string ssql1 = (("Select PatientNummer, count(*) from BS" +
                    (ScriptaUtil.Program.VestigingString + "PatientAdres where isnull(PAdrDatumEinde) group by PatientNummer having" + " count(*) > 1 ")));
                // Gives one row per affected patient, carrying only PatientNummer and the count.
                DataTable dtDubbeleAdresRecords = DataTabellen.dtAlgemeen(ssql1);
                for (int i = 0; (i < dtDubbeleAdresRecords.Rows.Count); i = (i + 1))
                {
                    string ssql2 = (("Select * from BS" +
                                (ScriptaUtil.Program.VestigingString + "PatientAdres where isnull(PAdrDatumEinde) and PatientNummer =" +
                                (" " + (dtDubbeleAdresRecords.Rows[i]["PatientNummer"]?.ToString() + " order by PAdrDatumIngang DESC, PAdrNummer DESC")))));
                    DataTable dtPatientAdres = DataTabellen.dtAlgemeen(ssql2);
                    DateTime DatumEinde = new DateTime(2000, 1, 1);
                    // Starting at 1 skips index 0, the newest open address, which is the one left
                    // open.
                    for (int j = 1; (j < dtPatientAdres.Rows.Count); j = (j + 1))
                    {
                        // Reset for each row, so a start date that fails to convert (null or
                        // invalid) falls back to the fixed date rather than reusing the previous
                        // row's value.
                        DatumEinde = new DateTime(2000, 1, 1);
                        try
                        {
                            DatumEinde = Convert.ToDateTime(dtPatientAdres.Rows[(j - 1)]["PAdrDatumIngang"]);
                        }
                        catch
                        {
                        }
                        // Each UPDATE targets a single address through its PAdrNummer and is
                        // awaited before the next, so rows are closed in sort order.
                        await Formulieren.RunSQLAsync(("Update" +
                                    (" " + ((("BS" +
                                    (ScriptaUtil.Program.VestigingString + ("PatientAdres set PAdrDatumEinde =" +
                                    (" " + (ScriptaMySql.MaakMySqlDatum(DatumEinde) + (" where PAdrNummer =" +
                                    (" " + dtPatientAdres.Rows[j]["PAdrNummer"].ToString()))))))) + "")))), true);
                    }
                }


            }

        /// <summary>
        /// Checks, for each primary key of a client table, that the highest stored key equals
        /// nWaarde in the SysteemTabel row whose Volgnummer BSccTabelVelden lists for that key. It
        /// shows a message for each mismatch and changes nothing in the database.
        /// </summary>
        public static void ControleerVolgnummer(int Vestiging, string Connectstring)
        {
            // Any client primary key typed other than int, integer or Varchar stops the whole
            // check before any comparison.
            DataTable dtMetOnjuisteVelden = DataTabellen.dtAlgemeen("Select distinct TabelNaam, TabelVeldNaam from BSccTabelVelden where ClientTabel = true and TabelVeldPrimary = true and TabelVeldType != 'int' "
                   + " and TabelVeldType != 'integer' and TabelVeldType != 'Varchar'", Vestiging);

            if (dtMetOnjuisteVelden.Rows.Count > 0)
            {
                string sTekst = "In deze functie worden alle primary keys die op int staan gecontroleerd, de volgende tabellen hebben een afwijkend tabelveldtype" +
                    " of de kolom SysteemTabelVolgnummer is niet ingevuld, corrigeer dit eerst, functie wordt afgebroken" + "\r\n";
                // Names are listed per distinct table and field pair, so a table with two such key
                // fields appears twice.
                for (int i = 0; i < dtMetOnjuisteVelden.Rows.Count; i++)
                {
                    sTekst = sTekst + dtMetOnjuisteVelden.Rows[i]["TabelNaam"].ToString() + "\r\n";
                }
                ScriptaMessageBoxNew.Show(sTekst);
                return;
            }

            DataTable dtControleTabellen = DataTabellen.dtAlgemeen("Select distinct TabelNaam, TabelVeldNaam, SysteemTabelVolgnummer" +
                " from BSccTabelVelden where ClientTabel = true and TabelVeldPrimary = true", 1);

            for (int i = 0; i < dtControleTabellen.Rows.Count; i++)
            {
                // Fetches only the largest key value. For a Varchar key the order is textual, so 9
                // ranks above 10.
                DataTable dtPrimaryKeyWaarden = DataTabellen.dtAlgemeen("Select " + dtControleTabellen.Rows[i]["TabelVeldNaam"].ToString() 
                        + " from BS" + ScriptaUtil.Program.VestigingString + dtControleTabellen.Rows[i]["TabelNaam"].ToString() + " order by "
                        + dtControleTabellen.Rows[i]["TabelVeldNaam"].ToString() + " desc limit 1 ", 1);

                // An empty table has no largest value, so it is reported here instead of compared.
                if (dtPrimaryKeyWaarden.Rows.Count == 0)
                    ScriptaMessageBoxNew.Show("Geen primary key gedefinieerd in tabel " + dtControleTabellen.Rows[i]["TabelVeldNaam"].ToString());

                else
                {
                    string sPrimaryKey = dtControleTabellen.Rows[i]["TabelVeldNaam"].ToString();
                    DataTable dtSysteemTabelItem = DataTabellen.dtAlgemeen(" Select * from BS" + ScriptaUtil.Program.VestigingString + "SysteemTabel where Volgnummer = '"
                        + dtControleTabellen.Rows[i]["SysteemTabelVolgnummer"].ToString() + "'",1);

                    // Compares as text, so 10 and 010 count as different. An empty Volgnummer or
                    // one without a SysteemTabel row counts as not matching.
                    if (dtSysteemTabelItem.Rows.Count == 0 || dtSysteemTabelItem.Rows[0]["nWaarde"].ToString() != dtPrimaryKeyWaarden.Rows[0][sPrimaryKey].ToString())
                        ScriptaMessageBoxNew.Show(sPrimaryKey + " van Tabel " + dtControleTabellen.Rows[i]["TabelNaam"].ToString()
                            + " komt niet overheen met de waarde in het systeemtabel");
                }
            }
            
        }

        /// <summary>
        /// Fills DatumLaatsteBehandeling for each PatientDBC row that has neither an Einddatum nor
        /// that date yet. It uses the latest BehandelingDatum among the treatments with the same
        /// DBCNummer. Rows are handled one at a time, with each update awaited, and the method
        /// always returns true.
        /// </summary>
        public static async Task<bool> DatumLaatsteBehandeling()
        {
            DataTable dtInvulLaatsteBehandeling = DataTabellen.dtAlgemeen("Select DBCNummer, PatientNummer, DatumLaatsteBehandeling from BS" + ScriptaUtil.Program.VestigingString + "PatientDBC where isnull(Einddatum)" +
                " and isnull(DatumLaatsteBehandeling);", "Terug", 1, true);
            for (int i = 0; i < dtInvulLaatsteBehandeling.Rows.Count; i++)
            {
                DataTable dtPatientBehandelingen = DataTabellen.dtAlgemeen("Select BehandelingDatum from BS" + ScriptaUtil.Program.VestigingString + "Behandelingen where DBCNummer = " +
                    dtInvulLaatsteBehandeling.Rows[i]["DBCNummer"].ToString() + " order by BehandelingDatum DESC;");
                // A DBC without treatments keeps its null date and is selected again on the next
                // run.
                if (dtPatientBehandelingen.Rows.Count > 0)
                {
                    await Formulieren.RunSQLAsync("Update BS" + ScriptaUtil.Program.VestigingString + "PatientDBC set DatumLaatsteBehandeling = " + ScriptaMySql.MaakMySqlDatum(Convert.ToDateTime(dtPatientBehandelingen.Rows[0]["BehandelingDatum"]))
                        + " where DBCNummer = " + dtInvulLaatsteBehandeling.Rows[i]["DBCNummer"].ToString(), true);

                }
            }
            return true;
        }

        /// <summary>
        /// Recalculates the total of every PatientFacturen row by calling
        /// FactuurClass.BerekenFactuurTotaal with its PatientFactuurVolgnummer, awaiting each call
        /// in turn. A null volgnummer makes Convert.ToInt32 throw and ends the loop.
        /// </summary>
        public static async Task<bool> PatientFactuurOmschrijving(int Vestiging)
        {
            DataTable dtFacturen = DataTabellen.dtAlgemeen("Select * from BS" + ScriptaUtil.Program.VestigingString + "PatientFacturen", 1);
            for (int i = 0; i < dtFacturen.Rows.Count; i++)
            {
                await FactuurClass.BerekenFactuurTotaal(ScriptaUtil.Program.VestigingString, Convert.ToInt32(dtFacturen.Rows[i]["PatientFactuurVolgnummer"]));
            }

            return true;
        }


        /// <summary>
        /// Works in two passes. First, for each patient, it compares the pointer columns in Patient
        /// (PAdrNummer, PApotNummer, PHuisNummer, PatZKVNummer) with the first open row of the
        /// matching link table. A missing open row is reported for manual repair, and a different
        /// number is reported and, except for ZKV, written back. Second, every Date column listed
        /// in BSccTabelVelden whose year is 0 is set to null. The collected report is shown once at
        /// the end.
        /// </summary>
        public static async Task<bool> BestandsIntegriteitControle()
        {
            string Rapport = "";
            string sTable = "BS" + ScriptaUtil.Program.VestigingString + "Patient";
            DataTable dtPatienten = await DataTabellen.dtAlgemeenAsync("Select PatientNummer, PAdrNummer, PApotNummer, PHuisNummer, PatZKVNummer from " + sTable);
            string sTableAdres;
            foreach (DataRow drPatient in dtPatienten.Rows)
            {
                string sTableNaam = "BS" + ScriptaUtil.Program.VestigingString + "PatientAdres";
                // The query has no ORDER BY, so with several open addresses the database decides
                // which one is Rows[0]; OntdubbelAdressen leaves at most one open address per
                // patient.
                DataTable dtPatientAdres = await DataTabellen.dtAlgemeenAsync("Select * from " + sTableNaam + " where ((( "
                    + sTableNaam + ".PatientNummer) = " + drPatient["PatientNummer"]?.ToString() + ") and "
                    + "(isnull(" + sTableNaam + ".PAdrDatumEinde)));");
                if (dtPatientAdres.Rows.Count == 0)
                {
                    Rapport = Rapport + "Voor patientnummer " + drPatient["PatientNummer"]?.ToString() + " geen actueel adres aangetroffen, nog handmatig te corrigeren. " + "\r";
                }
                else
                {
                    // The DBNull test comes first because Convert.ToInt32 throws on DBNull; with
                    // || a null pointer counts as a mismatch and is overwritten without
                    // converting.
                    if (drPatient["PAdrNummer"] is DBNull || Convert.ToInt32(dtPatientAdres.Rows[0]["PAdrNummer"]) != Convert.ToInt32(drPatient["PAdrNummer"]))
                    {
                        Rapport = Rapport + "Voor patientnummer " + drPatient["PatientNummer"]?.ToString()
                            + " een foutief actueel adres aangetroffen, dit is gecorrigeerd. " + "\r";
                        await Formulieren.RunSQLAsync("Update BS" + ScriptaUtil.Program.VestigingString + "Patient set PAdrNummer = " + dtPatientAdres.Rows[0]["PAdrNummer"].ToString()
                            + " where PatientNummer = " + Convert.ToInt32(drPatient["PatientNummer"]).ToString(), true);
                    }
                }
                //Apotheek
                string sTableNaam1 = "BS" + ScriptaUtil.Program.VestigingString + "PatientApotheek";
                DataTable dtPatientApotheek = DataTabellen.dtAlgemeen("Select * from " + sTableNaam1 + " where ((( "
                    + sTableNaam1 + ".PatientNummer) = " + drPatient["PatientNummer"]?.ToString() + ") and "
                    + "(isnull(" + sTableNaam1 + ".PApotDatumEinde)));");
                // Any conversion error in the pharmacy comparison, such as a null PApotNummer, is
                // swallowed, so that patient's pharmacy is neither reported nor fixed and the loop
                // goes on.
                try
                {
                    if (dtPatientApotheek.Rows.Count == 0)
                    {
                        Rapport = Rapport + "Voor patientnummer " + drPatient["PatientNummer"]?.ToString() + " geen actuele apotheek aangetroffen, nog handmatig te corrigeren. " + "\r";
                    }
                    else
                    {
                        if (Convert.ToInt32(dtPatientApotheek.Rows[0]["PApotNummer"]) != Convert.ToInt32(drPatient["PApotNummer"]))
                        {
                            Rapport = Rapport + "Voor patientnummer " + drPatient["PatientNummer"]?.ToString() + " een foutieve actuele apotheek aangetroffen, dit is gecorrigeerd. " + "\r";
                            await Formulieren.RunSQLAsync("Update BS" + ScriptaUtil.Program.VestigingString + "Patient set PApotNummer = "
                                + dtPatientApotheek.Rows[0]["PApotNummer"].ToString()
                            + " where PatientNummer = " + drPatient["PatientNummer"]?.ToString(), true);
                        }

                    }
                }
                catch
                {

                }



                //Huisarts
                string sTableNaam2 = "BS" + ScriptaUtil.Program.VestigingString + "PatientHuisarts";
                DataTable dtPatientHuisarts = DataTabellen.dtAlgemeen("Select * from " + sTableNaam2 + " where ((( "
                    + sTableNaam2 + ".PatientNummer) = " + drPatient["PatientNummer"]?.ToString() + ") and "
                    + "(isnull(" + sTableNaam2 + ".PHuisDatumEinde)));");
                if (dtPatientHuisarts.Rows.Count == 0)
                {
                    Rapport = Rapport + "Voor patientnummer " + drPatient["PatientNummer"]?.ToString() + " geen actuele Huisarts aangetroffen, nog handmatig te corrigeren. " + "\r";
                }
                else
                {
                    // A patient without a GP link holds 0 (the column's default), so it differs and is
                    // corrected. A null or other value that cannot be converted throws and ends the whole check.
                    if (Convert.ToInt32(dtPatientHuisarts.Rows[0]["PHuisNummer"]) != Convert.ToInt32(drPatient["PHuisNummer"]))
                    {
                        Rapport = Rapport + "Voor patientnummer " + drPatient["PatientNummer"]?.ToString()
                            + " een foutieve actuele Huisarts aangetroffen, dit is gecorrigeerd. " + "\r";
                        // Unlike the other fixes, this one goes through
                        // Formulieren.BewaarGegevens, passing the column name and new value as
                        // parallel arrays for the row with this PatientNummer.
                        await Formulieren.BewaarGegevens("Patient", Program.Vestiging, "", Convert.ToInt32(drPatient["PatientNummer"]),
                            "PatientNummer", new[] { "PHuisNummer" }, new[] { dtPatientHuisarts.Rows[0]["PHuisNummer"].ToString() }, false);

                    }
                }

                //ZKV
                string sTableNaam3 = "BS" + ScriptaUtil.Program.VestigingString + "PatientZKV";
                DataTable dtPatientZKV = DataTabellen.dtAlgemeen("Select * from " + sTableNaam3 + " where ((( "
                    + sTableNaam3 + ".PatientNummer) = " + drPatient["PatientNummer"]?.ToString() + ") and "
                    + "(isnull(" + sTableNaam3 + ".PatZKVDatumEinde)));");
                if (dtPatientZKV.Rows.Count == 0)
                {
                    Rapport = Rapport + "Voor patientnummer " + drPatient["PatientNummer"]?.ToString() + " geen actuele ZKV aangetroffen, nog handmatig te corrigeren. " + "\r";
                }
                else
                {
                    // ZKV differences are only reported; no update is issued.
                    if (drPatient["PatZKVNummer"] is DBNull || Convert.ToInt32(dtPatientZKV.Rows[0]["PatZKVNummer"]) != Convert.ToInt32(drPatient["PatZKVNummer"]))
                    {
                        Rapport = Rapport + "Voor patientnummer " + drPatient["PatientNummer"]?.ToString()
                            + " een foutieve actuele ZKV aangetroffen, dit is niet gecorrigeerd. " + "\r";
                    }
                }


            }

            // Second pass: BSccTabelVelden lists each Date column with its table and whether it is
            // a client table.
            DataTable dt1 = DataTabellen.dtAlgemeen("Select ClientTabel, TabelNaam, TabelVeldNaam from BSccTabelVelden where (((BSccTabelVelden.TabelVeldType) = 'Date'))");
            for (int i = 0; i < dt1.Rows.Count; i++)
            {
                // Only a ClientTabel whose text is exactly "1" gets the prefixed table name; any
                // other value uses TabelNaam as stored.
                if (dt1.Rows[i]["ClientTabel"].ToString() == "1")
                {
                    sTableAdres = "BS" + ScriptaUtil.Program.VestigingString + dt1.Rows[i]["TabelNaam"].ToString();
                }
                else
                    sTableAdres = dt1.Rows[i]["TabelNaam"].ToString();

                string sField = dt1.Rows[i]["TabelVeldNaam"].ToString();
                // Year(...) = 0 matches zero dates such as 0000-00-00, which become null; rows
                // already null are untouched because Year of null is null.
                await Formulieren.RunSQLAsync("Update " + sTableAdres + " Set " + sField + " = Null where ((Year(" + sField + ") = 0));", true);
            }


            // Report entries are separated by \r, and nothing is shown when no patient produced an
            // entry.
            if (Rapport.Length > 0)
            {
                ScriptaMessageBoxNew.Show(Rapport);
            }
            return true;
        }


        /// <summary>
        /// Sets ZorgActiviteitRoepnaam to the same row's ZorgActiviteitOmschrijving wherever
        /// Roepnaam is null, with one UPDATE per row keyed by ZorgactiviteitNummer. The value is
        /// copied inside SQL, not through C#, and the method always returns true.
        /// </summary>
        public static bool ZorgactiviteitRoepnaam(int Vestiging)
        {
            string sTable = "BS" + ScriptaUtil.Program.VestigingString + "ZorgActiviteiten";
            DataTable dtItem = DataTabellen.dtAlgemeen("Select * from " + sTable + " where ((isnull(ZorgActiviteitRoepnaam)));");
            for (int i = 0; i < dtItem.Rows.Count; i++)
            {
                ScriptaMySql.RunSQL("Update " + sTable + " set ZorgActiviteitRoepnaam = "
                    + "ZorgActiviteitOmschrijving where (((" + sTable + ".ZorgactiviteitNummer) = "
                        + dtItem.Rows[i]["ZorgactiviteitNummer"]?.ToString() + "));", "", true);
            }
            return true;
        }

        /// <summary>
        /// Links treatments that lack a ZorgactiviteitNummer to the ZorgActiviteiten row with the
        /// same ZorgactiviteitCode. Codes without a match stay null, and the method always returns
        /// true.
        /// </summary>
        public static bool BehandelingenTabel()
        {
            DataTable dtItem = DataTabellen.dtAlgemeen("Select * from BS" + ScriptaUtil.Program.VestigingString + "Behandelingen where (( isnull(ZorgactiviteitNummer)));");
            for (int i = 0; i < dtItem.Rows.Count; i++)
            {
                // Backslashes and single quotes are doubled so the code can sit in a MySQL string
                // literal; for example a'b becomes a''b.
                string sCode = dtItem.Rows[i]["ZorgactiviteitCode"].ToString().Replace("\\", "\\\\").Replace("'", "''");
                DataTable dtZorgActiviteit = DataTabellen.dtAlgemeen("Select * from BS" + ScriptaUtil.Program.VestigingString + "ZorgActiviteiten where (((ZorgactiviteitCode) = '" + sCode + "'));");
                if (dtZorgActiviteit.Rows.Count > 0)
                    ScriptaMySql.RunSQL("Update BS" + ScriptaUtil.Program.VestigingString + "Behandelingen set ZorgactiviteitNummer = "
                        + dtZorgActiviteit.Rows[0]["ZorgActiviteitNummer"].ToString()
                        + " where isnull(ZorgactiviteitNummer) and ZorgactiviteitCode = '" + sCode + "';", "", true);
            }
            return true;
        }

        /// <summary>
        /// For each Date column in BSccTabelVelden, it first finds and nulls full zero dates
        /// ('0000-00-00'), then dates whose month is 0. Before each fix it shows a message with the
        /// count, and it always returns true.
        /// </summary>
        public static bool NulDatums()
        {
            string sVestiging = Program.VestigingString;
            DataTable dtItem = DataTabellen.dtAlgemeen("Select * from BSccTabelVelden where (((TabelVeldType) = 'Date'));");
            for (int i = 0; i < dtItem.Rows.Count; i++)
            {
                string sTableNaam;
                if (dtItem.Rows[i]["ClientTabel"].ToString() == "1")
                {
                    sTableNaam = "BS" + sVestiging + dtItem.Rows[i]["TabelNaam"].ToString();
                }
                else
                {
                    sTableNaam = dtItem.Rows[i]["TabelNaam"].ToString();

                }
                var dtT = DataTabellen.dtAlgemeen("Select count(*) as aantal from " + sTableNaam + " where (((" + dtItem.Rows[i]["TabelVeldNaam"].ToString() + ")= '0000-00-00'));");


                // The count arrives as text; anything other than "0" means there is something to
                // fix.
                if (dtT.Rows[0]["aantal"].ToString() != "0")
                {
                    ScriptaMessageBoxNew.Show("Tabel " + sTableNaam + " bevat in " + dtItem.Rows[i]["TabelVeldNaam"].ToString() + ",  " + dtT.Rows[0]["aantal"].ToString() + " datumvelden met 0000-00-00");
                    ScriptaMySql.RunSQL("Update " + sTableNaam + " set " + dtItem.Rows[i]["TabelVeldNaam"].ToString() + " = null where (((" + dtItem.Rows[i]["TabelVeldNaam"].ToString() + ") = '0000-00-00'));", "", true);

                }
                // This runs after the first fix, so a full zero date, whose Month is also 0, is
                // not counted twice; this pass catches the remaining dates whose month is 00.
                dtT = DataTabellen.dtAlgemeen("Select count(*) as aantal from " + sTableNaam + " where ((Month(" + dtItem.Rows[i]["TabelVeldNaam"].ToString() + ")= 0));");


                if (dtT.Rows[0]["aantal"].ToString() != "0")
                {
                    ScriptaMessageBoxNew.Show("Tabel " + sTableNaam + " bevat in " + dtItem.Rows[i]["TabelVeldNaam"].ToString() + ",  " + dtT.Rows[0]["aantal"].ToString() + " datumvelden met een lege maand");
                    ScriptaMySql.RunSQL("Update " + sTableNaam + " set " + dtItem.Rows[i]["TabelVeldNaam"].ToString() + " = null where ((Month(" + dtItem.Rows[i]["TabelVeldNaam"].ToString() + ") = 0));", "", true);

                }
            }
            return true;
        }
    }
}
