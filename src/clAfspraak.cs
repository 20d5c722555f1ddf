/*
 * Works out doctors' free time from availability, blocking and appointment tables whose names
 * carry the branch prefix in Program.VestigingString. CreateArtsBeschikbaarBlokken walks doctors
 * and their availability rows and hands each date to the data layer to build availability blocks.
 * SetMaxTijdBeschikbaar(DateTime) loads every unblocked availability row from a date on and passes
 * each to the per-row overload. That overload computes the longest free run of minutes and stores
 * it on the row. Each run appends its results to the shared TekstEmailVerslagMaxTijdBerekening
 * text.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using ZendatixUtil;


namespace BeterSysUtil
{
	public static class clAfspraak
	{
		public static void MaakAfspraakDagoverzicht(System.DateTime DatumAfspraken)
		{
			string SQlAfspraken = "Select * from BS" + Program.VestigingString + "Afspraken as Afspraken  where  AfsprGeannuleerd = false  and AfsprSpecialisme > 1000  and AfsprDatum = " + ZendatixMySql.MaakMySqlDatum(DatumAfspraken);
        }

		public static async System.Threading.Tasks.Task<bool> CreateArtsBeschikbaarBlokken(System.DateTime BerekenDatum, int Artsnummer = -1, bool BerekenToekomstigeDagen = false)
		{

			DataTable dtArtsBeschikbaarBlokken = new DataTable();

			if (Artsnummer == -1)
			{
				if (BerekenToekomstigeDagen)
				{
					await ZendatixMySql.dtAlgemeenAsync("Select * from BS" + Program.VestigingString + "ArtsBeschikbaarBlokken where ArtsBlokDatum >= " + ZendatixMySql.MaakMySqlDatum(BerekenDatum, true) + " order by ArtsBlokDatum", "", "Terug", false);
				}
			}
			// With BerekenToekomstigeDagen, each availability date from BerekenDatum on is handled
			// separately; otherwise the data layer gets the single date and the Artsnummer as
			// passed.
			if (BerekenToekomstigeDagen)
			{
				string SQLArtsen;

				SQLArtsen = "Select * from BS" + Program.VestigingString + "Artsen where ArtsActief = true";
				// A given doctor number replaces the active-doctors filter, so that doctor is
				// processed whether active or not.
				if (Artsnummer > -1)
				{
					SQLArtsen = "Select * from BS" + Program.VestigingString + "Artsen where ArtsNummer = " + Artsnummer.ToString();
				}

				DataTable dtArts = await ZendatixMySql.dtAlgemeenAsync(SQLArtsen, "", "Terug", false);

				int iArtsen = 0;

				while (iArtsen < dtArts.Rows.Count)
				{
					int iArtsNummer = Convert.ToInt32(dtArts.Rows[iArtsen]["ArtsNummer"]);

					// Only unblocked rows shown on the web count, and each one triggers its own
					// data-layer call with that row's date and doctor.
					DataTable dtArtsBeschikbaar = await ZendatixMySql.dtAlgemeenAsync("Select * from BS" + Program.VestigingString + "ArtsBeschikbaar where ArtsNummer = " + iArtsNummer + " and TijdGeblokkeerd = false  and ToonWeb = true  and ArtsBDatum >= " + ZendatixMySql.MaakMySqlDatum(BerekenDatum, true) + " order by ArtsNummer, ArtsBDatum ", "", "Terug", false);
					for (int iBeschikbaar = 0; iBeschikbaar < dtArtsBeschikbaar.Rows.Count; iBeschikbaar++)
					{
						await BeterSysDataLayer.Afspraken.Afspraken.CreateArtsBeschikbaarBlokken(Program.VestigingString, Convert.ToDateTime(dtArtsBeschikbaar.Rows[iBeschikbaar]["ArtsBDatum"]), Convert.ToInt32(dtArtsBeschikbaar.Rows[iBeschikbaar]["ArtsNummer"]));
					}
					iArtsen++;
				}
			}
			else
			{

				await BeterSysDataLayer.Afspraken.Afspraken.CreateArtsBeschikbaarBlokken(Program.VestigingString, BerekenDatum, Artsnummer);
			}


			return true;
		}

		/// <summary>
		/// Deletes the doctor's blocks for that date whose ArtsBlokUpdated flag is false, so blocks
		/// marked as updated are kept; it returns 0 in all cases.
		/// </summary>
		static async Task<int> WissenNotUpdatedArtsBeschikbaarBlokken(int ArtsNummer, DateTime DatumArtsBeschikbaarBlokken)
		{
			await ZendatixMySql.RunSQLAsync("Delete from BS" + Program.VestigingString + "ArtsBeschikbaarBlokken where ArtsBlokArtsNummer = " + ArtsNummer.ToString() + " and ArtsBlokArtsDatum = " + ZendatixMySql.MaakMySqlDatum(DatumArtsBeschikbaarBlokken, true) + " and ArtsBlokUpdated = false", "", true, true, "Aanroepende functie niet ingesteld");

			return 0;
		}

		/// <summary>
		/// Berekenen maximale aaneengesloten beschikbare tijd per beschikbaarheidsregel:
		/// </summary>
		public static async Task SetMaxTijdBeschikbaar(DateTime DatumVanaf)
		{
			string SQl = "Select * from BS" + Program.VestigingString + "ArtsBeschikbaar  where TijdGeblokkeerd = false and ArtsBDatum >= " + ZendatixMySql.MaakMySqlDatum(DatumVanaf);
			DataTable dtArtsBeschikbaar = DataTabellen.dtAlgemeen(SQl);

			// The row count opens the report, and the per-row overload then adds one line per
			// stored result.
			TekstEmailVerslagMaxTijdBerekening += "Aantal regels ArtsBeschikbaar = " + dtArtsBeschikbaar.Rows.Count.ToString() + "\r\n\r\n";

			for (int RecordNr = 0; RecordNr < dtArtsBeschikbaar.Rows.Count; RecordNr++)
			{
				await SetMaxTijdBeschikbaar(Convert.ToDateTime(dtArtsBeschikbaar.Rows[RecordNr]["ArtsBDatum"]), dtArtsBeschikbaar.Rows[RecordNr]);
			}
		}

		public static async Task<int> SetMaxTijdBeschikbaar(DateTime DatumBerekenen, int ArtsNummer)
		{
			DataTable dtArtsBeschikbaar = await DataTabellen.dtAlgemeenAsync("Select * from BS" + Program.VestigingString + "ArtsBeschikbaar where ArtsBDatum = " + ZendatixMySql.MaakMySqlDatum(DatumBerekenen) + " and ArtsNummer = " + ArtsNummer.ToString());
			int iTotMinBeschikbaar = new int();
			for (int i = 0; i < dtArtsBeschikbaar.Rows.Count; i++)
			{

			}
			return iTotMinBeschikbaar;
		}

		public static async Task SetMaxTijdBeschikbaar(DateTime Datum, DataRow drArtsBeschikbaar)
		{
			// One row per minute of the day, where the minute value is minutes since midnight.
			DataTable dtBeschikbaarTijd = new DataTable();
			dtBeschikbaarTijd.Columns.Add("Minuut", typeof(int));
			dtBeschikbaarTijd.Columns.Add("Beschikbaar", typeof(bool));

			#region Geblokkeerd:
			if (Convert.ToBoolean(drArtsBeschikbaar["TijdGeblokkeerd"]) == false)
			{
				TimeSpan ArtsBTijdVan = (TimeSpan)drArtsBeschikbaar["ArtsBTijdVan"];
				int ArtsBeschikbaarVanafTijd = (int)ArtsBTijdVan.TotalMinutes;
				TimeSpan ArtsBTijdTot = (TimeSpan)drArtsBeschikbaar["ArtsBTijdTot"];
				// The end time is exclusive: 09:00–09:30 gives minutes 540 to 569, which is 30
				// rows.
				for (int ArtsBeschikbaarMinuut = ArtsBeschikbaarVanafTijd; ArtsBeschikbaarMinuut < ArtsBTijdTot.TotalMinutes; ArtsBeschikbaarMinuut++)
				{
					dtBeschikbaarTijd.Rows.Add(ArtsBeschikbaarMinuut, true);
				}
			}
			else
			{
				// A blocked row gets no calculation and no update.
				return;
			}
			#endregion

			#region Blokkeringen:
			// Blocked rows for the same doctor and date mark their overlapping minutes as
			// unavailable.
			DataTable dtBlokkeringen = DataTabellen.dtAlgemeen("Select * from BS" + Program.VestigingString + "ArtsBeschikbaar where ArtsBDatum = " + ZendatixMySql.MaakMySqlDatum(drArtsBeschikbaar["ArtsBDatum"].ToString()) + " and ArtsNummer = " + drArtsBeschikbaar["ArtsNummer"].ToString() + " and TijdGeblokkeerd = true");
			for (int iBlokkering = 0; iBlokkering < dtBlokkeringen.Rows.Count; iBlokkering++)
			{
				TimeSpan BlokkeringTijdVan = (TimeSpan)dtBlokkeringen.Rows[iBlokkering]["ArtsBTijdVan"];
				int BlokkeringVanaf = (int)BlokkeringTijdVan.TotalMinutes;
				TimeSpan BlokkeringTijdTot = (TimeSpan)dtBlokkeringen.Rows[iBlokkering]["ArtsBTijdTot"];
				for (int BlokkTot = BlokkeringVanaf; BlokkTot < (int)BlokkeringTijdTot.TotalMinutes; BlokkTot++)
				{
					DataRow[] drBlokkeringen = dtBeschikbaarTijd.Select("Minuut = " + BlokkTot.ToString());
					// Select finds no row for minutes outside this availability window, so only
					// the overlapping part of a blocking is marked.
					if (drBlokkeringen.GetUpperBound(0) > -1)
					{
						drBlokkeringen[0]["Beschikbaar"] = false;
					}
				}
			}
			#endregion

			#region Afspraken:
			// Appointments are read without cancelled ones, so every remaining row for that doctor
			// and date takes up time.
			DataTable dtAfspr = DataTabellen.dtAlgemeen("Select * from BS" + Program.VestigingString + "Afspraken where AfsprGeannuleerd = false and AfsprDatum = " + ZendatixMySql.MaakMySqlDatum(Datum) + " and ArtsNummer = " + drArtsBeschikbaar["ArtsNummer"].ToString());
			for (int iAfspr = 0; iAfspr < dtAfspr.Rows.Count; iAfspr++)
			{
				TimeSpan AfsprTijd = (TimeSpan)dtAfspr.Rows[iAfspr]["AfsprTijd"];
				int AfsprVanaf = (int)AfsprTijd.TotalMinutes;
				for (int AfsprTot = AfsprVanaf; AfsprTot < AfsprVanaf + Convert.ToInt32(dtAfspr.Rows[iAfspr]["AfsprDuur"]); AfsprTot++)
				{
					DataRow[] drBlokkeringen = dtBeschikbaarTijd.Select("Minuut = " + AfsprTot.ToString());
					if (drBlokkeringen.GetUpperBound(0) > -1)
					{
						drBlokkeringen[0]["Beschikbaar"] = false;
					}
				}
			}
			#endregion

			#region Berekening maximum tijd beschikbaar:

			// The result starts at 1, so a window whose minutes are all taken still stores 1.
			int MaxTijdBeschikbaar = 1;
			int TijdBeschikbaarCounter = 0;
			// A window with no minutes, where the end time is at or before the start, leaves the
			// row and the report unchanged.
			if (dtBeschikbaarTijd.Rows.Count == 0)
			{
				return;
			}
			// Seeding the flag from the first minute lets a free first minute count as 1 in the
			// branch below.
			bool bBeschikbaar = Convert.ToBoolean(dtBeschikbaarTijd.Rows[0]["Beschikbaar"]);
			for (int TijdBeschiktBaarRegelNr = 0; TijdBeschiktBaarRegelNr < dtBeschikbaarTijd.Rows.Count; TijdBeschiktBaarRegelNr++)
			{
				if (Convert.ToBoolean(dtBeschikbaarTijd.Rows[TijdBeschiktBaarRegelNr]["Beschikbaar"]) == true)
				{
					if (bBeschikbaar == true)
					{
						TijdBeschikbaarCounter++;
					}
					else
					{
						TijdBeschikbaarCounter = 1;
						bBeschikbaar = true;
					}
				}
				else
				{
					// A run is compared against the maximum only at the moment it ends.
					if (bBeschikbaar == true)
					{
						if (TijdBeschikbaarCounter > MaxTijdBeschikbaar)
						{
							MaxTijdBeschikbaar = TijdBeschikbaarCounter;
						}
						bBeschikbaar = false;
					}
				}
			}

			// This covers a run that lasts to the end of the window. For
			// free/free/taken/free/free/free, the taken minute records 2 and this check raises the
			// maximum to 3.
			if (TijdBeschikbaarCounter > MaxTijdBeschikbaar)
			{
				MaxTijdBeschikbaar = TijdBeschikbaarCounter;
			}
			#endregion



			// The row is updated by its own ArtsBNummer, so other rows for the same doctor and
			// date keep their values.
			await Formulieren.RunSQLAsync("Update BS" + Program.VestigingString + "ArtsBeschikbaar set MaxTijdBeschikbaar = " + MaxTijdBeschikbaar + " where ArtsBNummer = " + drArtsBeschikbaar["ArtsBNummer"].ToString(), true);

			TekstEmailVerslagMaxTijdBerekening += Datum.ToShortDateString() + " " + drArtsBeschikbaar["ArtsNummer"].ToString() + ", minuten: " + MaxTijdBeschikbaar.ToString() + "\r\n"; 
		}



		/// <summary>
		/// Shared across calls; the methods here only append to it and never clear it.
		/// </summary>
		public static string TekstEmailVerslagMaxTijdBerekening = "";
	}
}
