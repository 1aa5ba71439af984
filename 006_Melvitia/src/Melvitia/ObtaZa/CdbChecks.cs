/*
 * Reports whether the ObtaZa database can be reached and used, as enum results with English texts
 * for display. CheckConnectionToSqlServer opens a connection with OpenConnection(false) and
 * disposes it at once. The three database checks go through Check, which opens with
 * OpenConnection(true), runs one stored procedure and maps its outputs to a result. A DbException
 * while opening gives the caller's cannot-connect value, and one while running gives its onDbError
 * value. So a database without the procedures reads as clear, not installed or unusable rather
 * than unreachable. Exceptions of other types propagate to the caller.
 */
using System;
using System.Data.Common;

namespace Melvitia.ObtaZa
{
    public enum CheckConnectionToSqlServerResultEnum
    {
        CorrectlyConnected,
        CannotConnect,
    }

    public enum CheckConnectionToDatabaseResultEnum
    {
        /// <summary>
        /// The database opens and holds no stored records yet (or no ObtaZa schema).
        /// </summary>
        CorrectlyConnectedClearDatabase,
        /// <summary>
        /// The database opens and already holds stored records.
        /// </summary>
        CorrectlyConnectedBackupDatabase,
        CannotConnect,
    }

    public enum CheckObtaZaResultEnum
    {
        Available,
        NotInstalled,
        OtherVersion,
        CannotConnect,
    }

    public enum CheckServiceabilityResult
    {
        CanUse,
        CannotUse,
        CannotConnect,
    }

    public static class CheckConnectionToSqlServerResultEnumExtensions
    {
        public static string ToFriendlyString(this CheckConnectionToSqlServerResultEnum result)
        {
            // Any value other than CorrectlyConnected, including an int cast outside the enum,
            // falls to the default text.
            switch (result)
            {
                case CheckConnectionToSqlServerResultEnum.CorrectlyConnected: return "correctly connected";
                default: return "cannot connect to the server";
            }
        }
    }

    public static class CheckConnectionToDatabaseResultEnumExtensions
    {
        public static string ToFriendlyString(this CheckConnectionToDatabaseResultEnum result)
        {
            switch (result)
            {
                case CheckConnectionToDatabaseResultEnum.CorrectlyConnectedClearDatabase: return "correctly connected, the database holds no records";
                case CheckConnectionToDatabaseResultEnum.CorrectlyConnectedBackupDatabase: return "correctly connected, the database holds records";
                default: return "cannot open the database";
            }
        }
    }

    public static class CheckObtaZaResultEnumExtensions
    {
        public static string ToFriendlyString(this CheckObtaZaResultEnum result)
        {
            switch (result)
            {
                case CheckObtaZaResultEnum.Available: return "available";
                case CheckObtaZaResultEnum.NotInstalled: return "the database schema is not installed";
                case CheckObtaZaResultEnum.OtherVersion: return "the database schema has another version";
                default: return "cannot open the database";
            }
        }
    }

    public static class CheckServiceabilityResultExtensions
    {
        public static string ToFriendlyString(this CheckServiceabilityResult result)
        {
            switch (result)
            {
                case CheckServiceabilityResult.CanUse: return "can be used";
                case CheckServiceabilityResult.CannotUse: return "cannot be used, tables are missing";
                default: return "cannot open the database";
            }
        }
    }

    public partial class Cdb
    {
        /// <summary>
        /// Version of the schema this code works with (the one row of table ObtaZaInfo).
        /// </summary>
        public const int OBTAZA_VERSION = 1;

        /// <summary>
        /// Only a DbException maps to CannotConnect; the connection is disposed as soon as it has
        /// opened.
        /// </summary>
        public CheckConnectionToSqlServerResultEnum CheckConnectionToSqlServer()
        {
            try
            {
                using (OpenConnection(false))
                {
                    return CheckConnectionToSqlServerResultEnum.CorrectlyConnected;
                }
            }
            catch (DbException)
            {
                return CheckConnectionToSqlServerResultEnum.CannotConnect;
            }
        }

        public CheckConnectionToDatabaseResultEnum CheckConnectionToDatabase()
        {
            // a database error: no ObtaZa schema in it
            return Check(CheckConnectionToDatabaseResultEnum.CannotConnect, CheckConnectionToDatabaseResultEnum.CorrectlyConnectedClearDatabase, conn =>
                Run(conn, "procGetObtaZaInfo", new Par[0], "@pVersion", "@pSourceCount")[1] > 0 ? CheckConnectionToDatabaseResultEnum.CorrectlyConnectedBackupDatabase : CheckConnectionToDatabaseResultEnum.CorrectlyConnectedClearDatabase);
        }

        public CheckObtaZaResultEnum CheckObtaZa()
        {
            return Check(CheckObtaZaResultEnum.CannotConnect, CheckObtaZaResultEnum.NotInstalled, conn =>
                Run(conn, "procGetObtaZaInfo", new Par[0], "@pVersion", "@pSourceCount")[0] == OBTAZA_VERSION ? CheckObtaZaResultEnum.Available : CheckObtaZaResultEnum.OtherVersion);
        }

        public CheckServiceabilityResult CheckServiceability()
        {
            return Check(CheckServiceabilityResult.CannotConnect, CheckServiceabilityResult.CannotUse, conn =>
                Run(conn, "procCheckServiceability", new Par[0], "@pCanUse")[0] != 0 ? CheckServiceabilityResult.CanUse : CheckServiceabilityResult.CannotUse);
        }

        /// <summary>
        /// Runs a check on a new connection to the database: cannotConnect when it does not open,
        /// onDbError when the check fails on the database.
        /// </summary>
        private T Check<T>(T cannotConnect, T onDbError, Func<DbConnection, T> run)
        {
            DbConnection conn;
            try
            {
                // A failure here counts as the database being unreachable, kept apart from
                // failures of the check itself.
                conn = OpenConnection(true);
            }
            catch (DbException)
            {
                return cannotConnect;
            }

            // The connection is disposed when run returns, when onDbError is returned, and when a
            // non-DbException propagates out of run.
            using (conn)
            {
                try
                {
                    // The result of run is returned as is; only a DbException is replaced with
                    // onDbError.
                    return run(conn);
                }
                catch (DbException)
                {
                    // This value depends on the check: CorrectlyConnectedClearDatabase,
                    // NotInstalled or CannotUse.
                    return onDbError;
                }
            }
        }
    }
}
