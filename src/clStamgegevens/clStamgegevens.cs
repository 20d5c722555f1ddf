/*
 * Master-data classes that read from per-branch tables. clAdministratie and clStamKlinieken each
 * load one row by code or number in their constructor. When the key is empty or no row matches,
 * they keep the defaults "ONB" and "Onbekend". Both derive from clStamgegevens, whose virtual
 * Bewaar is the save entry point. clStamKlinieken overrides Bewaar to refuse saving while its name
 * or code is empty or still a default.
 */
using System.Data;
using System.Threading.Tasks;

namespace BeterSysUtil.clStamgegevens
{
    public class clAdministratie : clStamgegevens
    {
        private int p_AdministratieJaar { get; set; }
        private string p_TeVerrichtenBehandelingen { get; set; }
        private string p_DagboekVerkoop { get; set; }

        public string pubDagboekVerkoop
        {
            get { return p_DagboekVerkoop; }
            set { p_DagboekVerkoop = value; }
        }

        public string pubGrbTeVerrichtenBehandelingen
        {
            get { return p_TeVerrichtenBehandelingen; }
            set { p_TeVerrichtenBehandelingen = value; }
        }

        private string p_AdministratieCode { get; set; } = "ONB";
        private string p_AdministratieNaam { get; set; } = "Onbekend";

        public clAdministratie(string AdministratieCode)
        {
            if (AdministratieCode != "")
            {
                // Backslashes and single quotes in the code are doubled before it is placed inside
                // the quoted SQL literal. If no row matches, every field keeps its initializer and
                // p_AdministratieJaar stays 0.
                DataTable dtAdministratie = DataTabellen.dtAlgemeen("Select * from BS" + ZendatixUtil.Program.VestigingString + "Administraties where AdministratieCode = '" + AdministratieCode.Replace("\\", "\\\\").Replace("'", "''") + "'");
                if (dtAdministratie.Rows.Count > 0)
                {
                    p_AdministratieCode = dtAdministratie.Rows[0]["AdministratieCode"].ToString();
                    p_AdministratieJaar = System.Convert.ToInt32(dtAdministratie.Rows[0]["AdministratieJaar"]);
                    p_AdministratieNaam = dtAdministratie.Rows[0]["AdministratieNaam"].ToString();
                }
            }
        }
    }

    public class clStamKlinieken : clStamgegevens
    {
        public string pubKliniekNaam
        {
            get { return p_KliniekNaam; }
            set
            {
                // A name of three characters or fewer after trimming is ignored without notice, so
                // the previous value stays; a null value throws on Trim.
                if (value.Trim().Length > 3)
                {
                    p_KliniekNaam = value;
                }
            }
        }

        public string pubKliniekCode
        {
            get { return p_KliniekCode; }
            set
            {
                ZendatixUtil.ZendatixMessageBoxNew.Show("todo: Voor pubKliniekCode nog geen setter");
            }
        }

        private int p_KliniekNummer { get; set; } = -1;
        private string p_KliniekNaam { get; set; } = "Onbekend";
        private string p_KliniekCode { get; set; } = "ONB";
        private DataTable dtKliniek = new DataTable();

        public clStamKlinieken(string KliniekNummer)
        {
            if (KliniekNummer != "")
            {
                try
                {
                    // A non-numeric value is reported through a fire-and-forget error notice and
                    // leaves p_KliniekNummer at -1, which skips the query below. For example,
                    // "12a" loads nothing and "12" loads clinic 12; a negative number also skips
                    // the query.
                    p_KliniekNummer = System.Convert.ToInt32(KliniekNummer);
                }
                catch
                {
                    ZendatixUtil.clAsync.FireAndForget(ZendatixUtil.Formulieren.ZendatixFoutmeldingAsync("Ongeldig klinieknummmer", "BeterSysUtil.clStamGegevens.clStamKlinieken", "Een nummeriek klinieknummer is verwacht, aangeleverd is " + KliniekNummer));
                }
            }

            if (p_KliniekNummer > -1)
            {
                string strKliniek = "Select * from BS" + ZendatixUtil.Program.VestigingString + "Klinieken where KliniekNummer = " + p_KliniekNummer.ToString();
                dtKliniek = DataTabellen.dtAlgemeen(strKliniek);
                if (dtKliniek.Rows.Count > 0)
                {
                    p_KliniekNaam = dtKliniek.Rows[0]["KliniekOmschrijving"].ToString();
                    p_KliniekCode = dtKliniek.Rows[0]["KliniekCode"].ToString();
                }
            }
        }

        /// <summary>
        /// Refuses to save while the name or code is empty or still "Onbekend" or "ONB", so a
        /// clinic whose row was not found cannot pass.
        /// </summary>
        public override async Task<bool> Bewaar()
        {
            if (p_KliniekNaam == "" || p_KliniekNaam == "Onbekend")
            {
                ZendatixUtil.ZendatixMessageBoxNew.Show("Klinieknaam mag niet leeg zijn, bewaren afgebroken");
                return false;
            }
            if (p_KliniekCode == "" || p_KliniekCode == "ONB")
            {
                ZendatixUtil.ZendatixMessageBoxNew.Show("Kliniekcode mag niet leeg zijn, bewaren afgebroken");
                return false;
            }
            return await Formulieren.RunSQLAsync("Insert into");
        }
    }

    public class clStamgegevens
    {
        public virtual async Task<bool> Bewaar()
        {
            System.Diagnostics.Debugger.Break();
            ZendatixUtil.ZendatixMessageBoxNew.Show("Bewaar Method in clStamgegevens moet nog overschreven worden");
            await Task.Delay(2000);
            return true;
        }
    }
}
