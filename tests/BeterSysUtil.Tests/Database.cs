using System.Data;
using Xunit;

namespace BeterSysUtil.Tests
{
    /// <summary>
    /// Logs in as the start does, against the database that .ci/run loads from db/schema.sql.
    /// </summary>
    public class Database
    {
        public Database()
        {
            BeterSys.Program.Login();
        }

        public static DataTable Lees(string sql)
        {
            return ScriptaUtil.ScriptaMySql.dtAlgemeen(sql);
        }
    }

    [CollectionDefinition("db")]
    public class DatabaseCollection : ICollectionFixture<Database> { }
}
