// Stand-in for the host program's database access library (DotNetRoots.DatabaseAccess): the
// accessors of its three databases, its settings and its GUI string table, on the SQLite files
// of the data folder.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using ASRepository;

namespace Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess
{
    /// <summary>
    /// Reads and writes the tables of one of the host's databases.
    /// </summary>
    public abstract class DatabaseAccessBasis
    {
        private readonly eDatabase m_database;

        protected DatabaseAccessBasis(eDatabase database)
        {
            m_database = database;
        }

        public DataTable ReadTable(string tableName, string selectCommandText)
        {
            DataTable table = new DataTable(tableName);
            IDatabase database = DatabaseFactory.CreateDatabase();
            using (DbConnection connection = database.CreateConnection(m_database))
            using (DbDataAdapter adapter = database.CreateDataAdapter(selectCommandText, connection))
            {
                adapter.Fill(table);
            }
            return table;
        }

        /// <summary>
        /// Writes the table's deleted, then modified, then added rows; returns the rows written.
        /// </summary>
        public int Update(DataTable table)
        {
            int count = 0;
            IDatabase database = DatabaseFactory.CreateDatabase();
            using (DbConnection connection = database.CreateConnection(m_database))
            using (DbDataAdapter adapter = database.CreateDataAdapter())
            {
                adapter.SelectCommand = database.CreateCommand("SELECT * FROM [" + table.TableName + "]", connection);
                DbCommandBuilder builder = database.CreateCommandBuilder(adapter);
                builder.QuotePrefix = "[";
                builder.QuoteSuffix = "]";
                foreach (DataViewRowState state in new[] { DataViewRowState.Deleted, DataViewRowState.ModifiedCurrent, DataViewRowState.Added })
                    count += adapter.Update(table.Select(null, null, state));
            }
            return count;
        }
    }

    /// <summary>The vendor's rule database.</summary>
    public sealed class AstorRules : DatabaseAccessBasis
    {
        public static readonly AstorRules Instance = new AstorRules();

        private AstorRules() : base(eDatabase.kAdvance) { }
    }

    /// <summary>The user's database.</summary>
    public sealed class AstorCurrentAddIn : DatabaseAccessBasis
    {
        public static readonly AstorCurrentAddIn Instance = new AstorCurrentAddIn();

        private AstorCurrentAddIn() : base(eDatabase.kUser) { }
    }

    /// <summary>The project database of the open drawing.</summary>
    public sealed class AstorCurrentProject : DatabaseAccessBasis
    {
        public static readonly AstorCurrentProject Instance = new AstorCurrentProject();

        private AstorCurrentProject() : base(eDatabase.kProject) { }
    }

    /// <summary>
    /// The host's default settings, read once from the DefaultSettings table of the control
    /// database and kept until ResetCache.
    /// </summary>
    public sealed class AstorSettings
    {
        public static readonly AstorSettings Instance = new AstorSettings();

        private Dictionary<string, string> m_cache;

        public int GetDefaultInt(string name)
        {
            return int.Parse(GetDefaultString(name));
        }

        public string GetDefaultString(string name)
        {
            if (m_cache == null)
                m_cache = HostLibraries.DataFolder.ReadPairs("SELECT Name, Value FROM DefaultSettings");
            string value;
            m_cache.TryGetValue(name, out value);
            return value;
        }

        public void ResetCache()
        {
            m_cache = null;
        }
    }

    /// <summary>
    /// The host's GUI string table, in the GuiTexts table of the control database.
    /// </summary>
    public sealed class AstCrtlDb
    {
        public static readonly AstCrtlDb Instance = new AstCrtlDb();

        private Dictionary<string, string> m_texts;

        /// <summary>An id the table does not hold gives an empty text.</summary>
        public string readGUI_PRP(int id)
        {
            if (m_texts == null)
                m_texts = HostLibraries.DataFolder.ReadPairs("SELECT Id, Text FROM GuiTexts");
            string text;
            return m_texts.TryGetValue(id.ToString(), out text) ? text : "";
        }
    }
}
