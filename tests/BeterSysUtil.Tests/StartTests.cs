/*
 * Checks that logging in loads one branch and one user from the database, sets the branch string
 * to "01" and puts the branch name in the display text. It also checks that a date literal built
 * for MySQL reads back as the same date.
 */
using System;
using Xunit;

namespace BeterSysUtil.Tests
{
    [Collection("db")]
    public class StartTests
    {
        [Fact]
        public void LoginFillsVestigingAndUserFromTheDatabase()
        {
            Database.Login();
            Assert.Equal(1, Program.dtVestiging.Rows.Count);
            Assert.Equal(Database.Lees("select VestigingNaam from BSccVestigingen where VestigingNummer = 1").Rows[0][0], Program.dtVestiging.Rows[0]["VestigingNaam"]);
            Assert.Equal(1, Program.dtGebruikers.Rows.Count);
            Assert.Equal("01", ScriptaUtil.Program.VestigingString);
            Assert.Contains(Program.dtVestiging.Rows[0]["VestigingNaam"].ToString(), Formulieren.BeterSysDisplayText("Ontwikkel"));
        }

        [Fact]
        public void DateLiteralRoundTripsThroughMariaDB()
        {
            // A leap day checks that 29 February survives the round trip.
            DateTime datum = new DateTime(2024, 2, 29);
            var dt = Database.Lees("select " + ScriptaUtil.ScriptaMySql.MaakMySqlDatum(datum) + " as d");
            Assert.Equal(datum, Convert.ToDateTime(dt.Rows[0]["d"]));
        }
    }
}
