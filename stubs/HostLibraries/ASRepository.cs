// Stand-in for the host program's repository library (ASRepository): the host's databases,
// files of an office database driver there, are SQLite files here through Mono.Data.Sqlite.
using System;
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace ASRepository
{
    /// <summary>
    /// The host's databases. The vendor's rule database answers to kAdvance, eODBC and
    /// DSN_STANDARD, and is the zero member; DSN_EXTENDED and kX are reached only through a file,
    /// eRDB and eProjectActive connect to nothing without one.
    /// </summary>
    public enum eDatabase
    {
        kAdvance = 0,
        eODBC = kAdvance,
        DSN_STANDARD = kAdvance,
        kUser = 1,
        eUserDatabase = kUser,
        kProject = 2,
        eProjectDatabase = kProject,
        DSN_EXTENDED = 3,
        kX = 4,
        eRDB = 5,
        eProjectActive = 6
    }

    /// <summary>
    /// A database file given by its path.
    /// </summary>
    public class DbFile
    {
        public DbFile(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }
    }

    public interface IDatabase
    {
        string GetDatabaseFileExtension();
        DbConnection CreateConnection(eDatabase database);
        DbConnection CreateConnection(DbFile dbFile);
        DbCommand CreateCommand(string commandText, DbConnection connection);
        DbDataAdapter CreateDataAdapter();
        DbDataAdapter CreateDataAdapter(string selectCommandText, DbConnection connection);
        DbCommandBuilder CreateCommandBuilder(DbDataAdapter adapter);
        void DetachDatabase(DbFile dbFile, bool deleteFile);
    }

    public static class DatabaseFactory
    {
        public static IDatabase CreateDatabase()
        {
            return new SqliteDatabase();
        }
    }

    internal class SqliteDatabase : IDatabase
    {
        public string GetDatabaseFileExtension()
        {
            return "sqlite";
        }

        /// <summary>
        /// kAdvance and kUser are files of the data folder, kProject the file that
        /// DSCROOTSCOMLib.Project registered last. Any other database, or kProject with none
        /// registered, gives a connection that fails when opened.
        /// </summary>
        public DbConnection CreateConnection(eDatabase database)
        {
            switch (database)
            {
                case eDatabase.kAdvance:
                    return CreateConnection(new DbFile(HostLibraries.DataFolder.RulesDatabase));
                case eDatabase.kUser:
                    return CreateConnection(new DbFile(HostLibraries.DataFolder.UserDatabase));
                case eDatabase.kProject:
                    if (DSCROOTSCOMLib.Project.RegisteredPath != null)
                        return CreateConnection(new DbFile(DSCROOTSCOMLib.Project.RegisteredPath));
                    break;
            }
            return new SqliteConnection();
        }

        /// <summary>
        /// Opening fails when the file does not exist, as it does with the host's driver.
        /// </summary>
        public DbConnection CreateConnection(DbFile dbFile)
        {
            return new SqliteConnection("Data Source=" + dbFile.Path + ";FailIfMissing=True");
        }

        public DbCommand CreateCommand(string commandText, DbConnection connection)
        {
            return new SqliteCommand(commandText, (SqliteConnection)connection);
        }

        public DbDataAdapter CreateDataAdapter()
        {
            return new SqliteDataAdapter();
        }

        public DbDataAdapter CreateDataAdapter(string selectCommandText, DbConnection connection)
        {
            return new SqliteDataAdapter(selectCommandText, (SqliteConnection)connection);
        }

        public DbCommandBuilder CreateCommandBuilder(DbDataAdapter adapter)
        {
            return new SqliteCommandBuilder((SqliteDataAdapter)adapter);
        }

        /// <summary>
        /// Connections here are closed when disposed, so the file is already free; it is deleted
        /// only when asked.
        /// </summary>
        public void DetachDatabase(DbFile dbFile, bool deleteFile)
        {
            SqliteConnection.ClearAllPools();
            if (deleteFile)
                File.Delete(dbFile.Path);
        }
    }
}
