/*
 * Checks the system-table counter and the generic save helper against the test database, logging
 * in for each test.
 */
using System;
using Xunit;

namespace BeterSysUtil.Tests
{
    [Collection("db")]
    public class FrameworkTests
    {
        public FrameworkTests()
        {
            Database.Login();
        }

        [Fact]
        public void CounterStepsAndPersists()
        {
            int eerste = DataTabellen.HaalSysteemTabelIntOpNaam("KoppelNummer").Result;
            int tweede = DataTabellen.HaalSysteemTabelIntOpNaam("KoppelNummer").Result;
            // Each call by name steps the counter by one and stores the new value in nWaarde,
            // which the next line reads back.
            Assert.Equal(eerste + 1, tweede);
            Assert.Equal(tweede, Convert.ToInt32(Database.Lees("select nWaarde from BS01SysteemTabel where Omschrijving = 'KoppelNummer'").Rows[0][0]));
            // Two reads by number with these arguments return the same value.
            Assert.Equal(DataTabellen.HaalSysteemTabelInt(1, 900, 0).Result, DataTabellen.HaalSysteemTabelInt(1, 900, 0).Result);
        }

        [Fact]
        public void BewaarGegevensInsertsOnceThenUpdates()
        {
            // Row 400 is deleted first, so the first save inserts and the second save, with the
            // same key, updates. Values are passed as SQL literals, hence the quotes around the
            // text.
            Database.Voer("delete from BSccQuestionTypes where QuestionType = 400");
            string[] velden = { "QuestionTypeDescription", "QuestionTypeActive" };
            Assert.True(ScriptaUtil.Formulieren.BewaarGegevens("BSccQuestionTypes", "QuestionType", 400, "", velden, new[] { "'Eerste'", "true" }, false).Result);
            Assert.True(ScriptaUtil.Formulieren.BewaarGegevens("BSccQuestionTypes", "QuestionType", 400, "", velden, new[] { "'Tweede'", "false" }, false).Result);
            var rijen = Database.Lees("select QuestionTypeDescription, QuestionTypeActive from BSccQuestionTypes where QuestionType = 400");
            // Exactly one row remains, and it holds the second call's values.
            Assert.Equal(1, rijen.Rows.Count);
            Assert.Equal("Tweede", rijen.Rows[0][0]);
            Assert.False(Convert.ToBoolean(rijen.Rows[0][1]));
        }
    }
}
