/*
 * Rebuilds one day's free appointment blocks per doctor from three reads of the vestiging's
 * tables: availability, non-cancelled appointments and existing blocks. Each doctor's day is an
 * array of 1440 minute slots. Unblocked availability shown on the web marks minutes free, and
 * blocked periods and appointments clear them. The doctor's stored blocks for that day are then
 * deleted and each run of free minutes is inserted as one block. Minuut turns a time column into
 * minutes since midnight, and Markeer writes a value over a half-open minute range clipped to the
 * day.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BeterSysDataLayer.Afspraken
{
    /// <summary>
    /// Afspraken: het opbouwen van de vrije tijdsblokken per arts per dag.
    /// </summary>
    public class Afspraken
    {
        /// <summary>
        /// Bouwt BS{vv}ArtsBeschikbaarBlokken opnieuw op voor één arts (of met -1 alle artsen) op
        /// één datum: de niet-geblokkeerde beschikbaarheid die op het web getoond wordt
        /// (ArtsBeschikbaar met ToonWeb) min blokkeringen en niet-geannuleerde afspraken
        /// (AfsprTijd + AfsprDuur). Elk aaneengesloten vrij stuk wordt één blok; oude blokken van
        /// die arts en dag worden vervangen.
        /// </summary>
        public static async Task CreateArtsBeschikbaarBlokken(string VestigingString, DateTime Datum, int ArtsNummer)
        {
            string vv = "BS" + VestigingString;
            // With -1 no doctor condition is added, so every doctor of the date is read; the @arts
            // parameter is still passed, but the query text then has no @arts in it.
            string filterArts = ArtsNummer > -1 ? " and ArtsNummer = @arts" : "";
            DataTable dtBeschikbaar = await DataLaagSql.dtAlgemeenAsync("Select * from " + vv + "ArtsBeschikbaar where ArtsBDatum = @d" + filterArts + " order by ArtsNummer, ArtsBTijdVan",
                DataLaagSql.Par("@d", Datum.Date), DataLaagSql.Par("@arts", ArtsNummer));
            DataTable dtAfspraken = await DataLaagSql.dtAlgemeenAsync("Select * from " + vv + "Afspraken where AfsprDatum = @d and AfsprGeannuleerd = false" + filterArts,
                DataLaagSql.Par("@d", Datum.Date), DataLaagSql.Par("@arts", ArtsNummer));

            // Artsen van deze dag, ook die met alleen oude blokken (of de gegeven arts zonder
            // beschikbaarheid), zodat hun oude blokken verdwijnen.
            DataTable dtOudeBlokken = await DataLaagSql.dtAlgemeenAsync("Select distinct ArtsBlokArtsNummer as ArtsNummer from " + vv + "ArtsBeschikbaarBlokken where ArtsBlokArtsDatum = @d" + filterArts.Replace("ArtsNummer", "ArtsBlokArtsNummer"),
                DataLaagSql.Par("@d", Datum.Date), DataLaagSql.Par("@arts", ArtsNummer));
            // The list keeps first-seen order without duplicates: the given doctor, then doctors
            // with availability, then doctors with old blocks. With -1, availability for 3 and 5
            // and old blocks for 5 and 9 give [3, 5, 9].
            List<int> artsen = new List<int>();
            if (ArtsNummer > -1) artsen.Add(ArtsNummer);
            foreach (DataRow dr in dtBeschikbaar.Rows)
            {
                int a = Convert.ToInt32(dr["ArtsNummer"]);
                if (!artsen.Contains(a)) artsen.Add(a);
            }
            foreach (DataRow dr in dtOudeBlokken.Rows)
            {
                int a = Convert.ToInt32(dr["ArtsNummer"]);
                if (!artsen.Contains(a)) artsen.Add(a);
            }

            foreach (int arts in artsen)
            {
                // Index 0 is 00:00 and index 1439 is 23:59; every slot starts as not free.
                bool[] vrij = new bool[24 * 60];
                // Opening runs before both closing loops, so a blocked period or an appointment
                // always wins over an overlapping open period.
                foreach (DataRow dr in dtBeschikbaar.Select("ArtsNummer = " + arts.ToString() + " and TijdGeblokkeerd = false and ToonWeb = true"))
                {
                    Markeer(vrij, Minuut(dr["ArtsBTijdVan"]), Minuut(dr["ArtsBTijdTot"]), true);
                }
                foreach (DataRow dr in dtBeschikbaar.Select("ArtsNummer = " + arts.ToString() + " and TijdGeblokkeerd = true"))
                {
                    Markeer(vrij, Minuut(dr["ArtsBTijdVan"]), Minuut(dr["ArtsBTijdTot"]), false);
                }
                foreach (DataRow dr in dtAfspraken.Select("ArtsNummer = " + arts.ToString()))
                {
                    // An appointment closes AfsprTijd up to AfsprTijd + AfsprDuur; a missing or
                    // null AfsprDuur gives 0 and closes nothing. 10:00 for 15 minutes closes slots
                    // 600 to 614.
                    int van = Minuut(dr["AfsprTijd"]);
                    Markeer(vrij, van, van + DataLaagSql.Getal(dr, "AfsprDuur"), false);
                }

                // Deleting first means a doctor whose minutes are all taken ends the day with no
                // blocks rather than stale ones.
                await DataLaagSql.RunSQLAsync("Delete from " + vv + "ArtsBeschikbaarBlokken where ArtsBlokArtsNummer = @arts and ArtsBlokArtsDatum = @d",
                    DataLaagSql.Par("@arts", arts), DataLaagSql.Par("@d", Datum.Date));

                int begin = -1;
                // The loop runs one step past the array, where isVrij is false, so a free run
                // reaching 23:59 is still written. Free 09:00–10:30 and 11:00–12:00 give blocks
                // 540–630 (90 minutes) and 660–720 (60 minutes).
                for (int m = 0; m <= vrij.Length; m++)
                {
                    bool isVrij = m < vrij.Length && vrij[m];
                    if (isVrij && begin == -1) begin = m;
                    if (!isVrij && begin != -1)
                    {
                        // ArtsBlokTijdTot is the first minute no longer free, so m - begin is the
                        // block's length in minutes.
                        await DataLaagSql.RunSQLAsync("Insert into " + vv + "ArtsBeschikbaarBlokken (ArtsBlokArtsNummer, ArtsBlokArtsDatum, ArtsBlokDatum, ArtsBlokTijdVan, ArtsBlokTijdTot, ArtsBlokMinuten, ArtsBlokUpdated)" +
                            " values (@arts, @d, @d, @van, @tot, @min, true)",
                            DataLaagSql.Par("@arts", arts), DataLaagSql.Par("@d", Datum.Date),
                            DataLaagSql.Par("@van", TimeSpan.FromMinutes(begin)), DataLaagSql.Par("@tot", TimeSpan.FromMinutes(m)),
                            DataLaagSql.Par("@min", m - begin));
                        begin = -1;
                    }
                }
            }
        }

        /// <summary>
        /// Accepts a TimeSpan, a DateTime (its time of day) or text that TimeSpan.Parse reads;
        /// parts of a minute are cut off, so "08:30" gives 510.
        /// </summary>
        private static int Minuut(object Tijd)
        {
            if (Tijd is TimeSpan ts) return (int)ts.TotalMinutes;
            if (Tijd is DateTime dt) return (int)dt.TimeOfDay.TotalMinutes;
            return (int)TimeSpan.Parse(Tijd.ToString()).TotalMinutes;
        }

        /// <summary>
        /// Sets minutes van up to, but not including, tot; bounds outside 0..1440 are clipped, and
        /// van &gt;= tot changes nothing.
        /// </summary>
        private static void Markeer(bool[] vrij, int van, int tot, bool waarde)
        {
            for (int m = Math.Max(0, van); m < Math.Min(vrij.Length, tot); m++)
            {
                vrij[m] = waarde;
            }
        }
    }
}
