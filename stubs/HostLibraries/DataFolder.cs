// The stand-in's data folder: the host's databases as SQLite files, laid from the SQL text
// embedded in this assembly where they are missing.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace HostLibraries
{
    public static class DataFolder
    {
        public static string Path
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("HOST_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "AutoConnectionConfigHost");
                return path;
            }
        }

        public static string RulesDatabase
        {
            get { return System.IO.Path.Combine(Path, "Database", "rules.sqlite"); }
        }

        public static string UserDatabase
        {
            get { return System.IO.Path.Combine(Path, "Database", "user.sqlite"); }
        }

        public static string ControlDatabase
        {
            get { return System.IO.Path.Combine(Path, "Database", "control.sqlite"); }
        }

        public static string Template
        {
            get { return System.IO.Path.Combine(Path, "Kernel", "Data", "model.sqlite"); }
        }

        /// <summary>
        /// Lays each missing file: the vendor's and the control database from their SQL, the
        /// user's database and the template empty.
        /// </summary>
        public static void Lay()
        {
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(RulesDatabase));
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(Template));
            LayDatabase(RulesDatabase, "rules.sql");
            LayDatabase(ControlDatabase, "control.sql");
            LayDatabase(UserDatabase, null);
            LayDatabase(Template, null);
        }

        private static void LayDatabase(string path, string script)
        {
            if (File.Exists(path))
                return;
            SqliteConnection.CreateFile(path);
            if (script == null)
                return;
            using (StreamReader reader = new StreamReader(typeof(DataFolder).Assembly.GetManifestResourceStream(script)))
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + path))
            {
                connection.Open();
                using (SqliteCommand command = new SqliteCommand(reader.ReadToEnd(), connection))
                    command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The first two columns of a query on the control database, as text.
        /// </summary>
        internal static Dictionary<string, string> ReadPairs(string query)
        {
            Dictionary<string, string> pairs = new Dictionary<string, string>();
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + ControlDatabase + ";FailIfMissing=True"))
            {
                connection.Open();
                using (SqliteCommand command = new SqliteCommand(query, connection))
                using (DbDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                        pairs[Convert.ToString(reader[0])] = Convert.ToString(reader[1]);
                }
            }
            return pairs;
        }
    }
}
