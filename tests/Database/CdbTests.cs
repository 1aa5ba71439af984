/*
 * Runs the Cdb connection and availability checks against a real MariaDB. It also holds helpers
 * the other database tests use: LoadConnPars reads the connection parameters, and Query runs one
 * SQL statement and returns its scalar.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using Melvitia.ObtaZa;
using MySqlConnector;
using Xunit;

namespace Melvitia.Tests.Database
{
    /// <summary>
    /// Against the MariaDB of stubs/MariaDB/setup.sh, reached as the program reaches its database:
    /// ConnPars from a settings file, the provider from the application setting (tests/App.config).
    /// </summary>
    [Collection("ObtaZa database")]
    public class CdbTests
    {
        /// <summary>
        /// Deserializes Database/ConnPars.xml from the test output folder with
        /// DataContractSerializer. Each call returns a new object, so a test may change it without
        /// touching other tests.
        /// </summary>
        internal static ConnPars LoadConnPars()
        {
            using (FileStream fs = File.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Database", "ConnPars.xml")))
            {
                return (ConnPars)new DataContractSerializer(typeof(ConnPars)).ReadObject(fs);
            }
        }

        /// <summary>
        /// Opens a new MySqlConnector connection on each call, using the server, database, user and
        /// password from the given ConnPars. It returns the first column of the first row, or null
        /// if there is no row.
        /// </summary>
        internal static object Query(ConnPars p, string sql)
        {
            using (var conn = new MySqlConnection(string.Format("Server={0};Database={1};User ID={2};Password={3}", p.Server, p.Database, p.User, p.Password)))
            {
                conn.Open();
                using (var cmd = new MySqlCommand(sql, conn))
                {
                    return cmd.ExecuteScalar();
                }
            }
        }

        [Fact]
        public void ChecksPassOnTheObtaZaDatabase()
        {
            ConnPars pars = LoadConnPars();
            Cdb cdb = new Cdb(pars);

            Assert.Equal(CheckConnectionToSqlServerResultEnum.CorrectlyConnected, cdb.CheckConnectionToSqlServer());
            // The expected database check depends on whether Source already holds rows: a backup
            // database if it does, a clear one if it does not.
            bool holdsRecords = Convert.ToInt32(Query(pars, "SELECT COUNT(*) FROM Source")) > 0;
            Assert.Equal(holdsRecords ? CheckConnectionToDatabaseResultEnum.CorrectlyConnectedBackupDatabase : CheckConnectionToDatabaseResultEnum.CorrectlyConnectedClearDatabase,
                cdb.CheckConnectionToDatabase());
            Assert.Equal(CheckObtaZaResultEnum.Available, cdb.CheckObtaZa());
            Assert.Equal(CheckServiceabilityResult.CanUse, cdb.CheckServiceability());
        }

        [Fact]
        public void ChecksOnAWrongDatabaseNameReachOnlyTheServer()
        {
            ConnPars pars = LoadConnPars();
            // Only the database name is wrong, so the server check still succeeds while every
            // check that needs the database reports CannotConnect.
            pars.Database = pars.Database + "_missing";
            Cdb cdb = new Cdb(pars);

            Assert.Equal(CheckConnectionToSqlServerResultEnum.CorrectlyConnected, cdb.CheckConnectionToSqlServer());
            Assert.Equal(CheckConnectionToDatabaseResultEnum.CannotConnect, cdb.CheckConnectionToDatabase());
            Assert.Equal(CheckObtaZaResultEnum.CannotConnect, cdb.CheckObtaZa());
            Assert.Equal(CheckServiceabilityResult.CannotConnect, cdb.CheckServiceability());
            Assert.NotEqual(cdb.CheckObtaZa().ToFriendlyString(), CheckObtaZaResultEnum.Available.ToFriendlyString());
        }
    }
}
