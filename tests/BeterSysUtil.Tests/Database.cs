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
            Login();
        }

        /// <summary>
        /// The start's login; BETERSYS_CONNECT, where set, points the tests at another server.
        /// </summary>
        public static void Login()
        {
            string connect = System.Environment.GetEnvironmentVariable("BETERSYS_CONNECT");
            BeterSys.Program.Login(string.IsNullOrEmpty(connect) ? System.Configuration.ConfigurationManager.AppSettings["ConnectString"] : connect);
        }

        public static DataTable Lees(string sql)
        {
            return ScriptaUtil.ScriptaMySql.dtAlgemeen(sql);
        }

        public static void Voer(string sql)
        {
            Assert.True(ScriptaUtil.ScriptaMySql.RunSQL(sql), sql);
        }
    }

    [CollectionDefinition("db")]
    public class DatabaseCollection : ICollectionFixture<Database> { }
}
