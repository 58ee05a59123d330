/*
 * Reads and writes the auto-connection configuration tables through DataTable objects, finds free
 * keys for new rows, and caches lookups of rule names and tables from the standard database.
 * Tables are loaded with ReadTable, changed in memory with the Add…Row extensions, checked with
 * hasDependencies before deletion, and saved back with Update. Key allocation first tries a
 * developer key range and then falls back to a configured start value. The developer flag, the
 * range and three rule dictionaries are static state. They load lazily on first use and are
 * reloaded by reopenDatabase, and database errors are mostly swallowed, leaving empty or partly
 * filled results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;
using ASRepository;

namespace Autodesk.AdvanceSteel.AutoConnectionConfig
{
    /// <summary>
    /// Static extension host, so all state below is shared by every caller in the process.
    /// </summary>
    internal static class dbReaderUtility
    {
        /// <summary>
        /// Tables a database must contain to count as valid in FindMissingTables. Missing names are
        /// reported in this array's order.
        /// </summary>
        private static string[] m_tablesName = new string[]{
            "AutoConnectionCategories",
            "AutoConnectionCategoriesItems",
            "AutoConnectionCategoriesItemsDesc",
            "AutoConnectionConfig",
            "AutoConnectionGeomConditions",
            "AutoConnectionInputObjectCondItems",
            "AutoConnectionInputObjectCondSet",
            "AutoConnectionInputObjects",
            "AutoConnectionInputSet",
            "AutoConnectionModelRoles",
            "AutoConnectionModelRolesItems",
            "AutoConnectionObjectsOrderForJoints",
            "AutoConnectionProfiles",
            "AutoConnectionRuleSettingsGeneral",
            "AutoConnectionRuleSettingsProfiles",
            "AutoConnectionRuleSettingsCategories",
            "AutoConnectionRuleSettingsConfigurations"
        };
        /// <summary>
        /// Prefix of the per-rule parameter tables, named prefix + "_" + rule internal name in
        /// createJointTables.
        /// </summary>
        private static string m_RuleSettingsTableName = "AutoConnectionParamSetItems";
        /// <summary>
        /// Tri-state cache for isDeveloper: -2 means not yet looked up, 1 means a developer range
        /// was found, and 0 means none was found.
        /// </summary>
        private static int m_nIsDeveloper = -2;
        /// <summary>
        /// The range bounds keep -2 until setDeveloperRange reads a row, and reopenDatabase resets
        /// them to -2.
        /// </summary>
        private static int m_nRangeStart = -2;
        private static int m_nRangeEnd = -2;

        /// <summary>
        /// Rule internal name to run name from HRLDefinition. It is null until first requested.
        /// </summary>
        private static Dictionary<string, string> m_dicRules;
        /// <summary>
        /// Rule internal name to joint name from Rules2nd. It is null until first requested.
        /// </summary>
        private static Dictionary<string, string> m_dicHRLRules;
        /// <summary>
        /// Rule internal name to the name of its comment table, or "-" when the table column is
        /// null.
        /// </summary>
        private static Dictionary<string,string> m_dicRulesTableName;

        /// <summary>
        /// Rows.Find needs the table's primary key to be exactly one column. Returns null when no
        /// row has that key.
        /// </summary>
        public static DataRow FindByKey(this DataTable table, int Key)
        {
            return table.Rows.Find(new object[] { Key });
        }

        /// <summary>
        /// Needs a two-column primary key in (Key, SubKey) order.
        /// </summary>
        public static DataRow FindByKeySubKey(this DataTable table, int Key, int SubKey)
        {
            return table.Rows.Find(new object[] { Key, SubKey });
        }

        /// <summary>
        /// Reading isDeveloper must come before RangeStart and RangeEnd, because only that first
        /// read loads the range. For example, with range 100..105 and keys 100 and 101 taken, the
        /// result is 102. If the range is full or there is no developer entry, the loop starts at
        /// ODBCNewValueStart and steps up by one past taken keys, so with a start of 5000 and 5000
        /// and 5001 taken the result is 5002.
        /// </summary>
        public static void getNextAvailableKey(this DataTable table, out int _key)
        {
            bool bFoundKey = false;
            _key = ODBCNewValueStart;
            if (isDeveloper)
            {
                // Inclusive bounds, so RangeEnd itself can be handed out.
                for (int i = RangeStart; i <= RangeEnd; i++)
                {
                    if (table.FindByKey(i) == null)
                    {
                        _key = i;
                        bFoundKey = true;
                        break;
                    }
                }
            }
            if(!bFoundKey)
            {
                // Runs until a gap is found, so it ends as long as the table is finite. It finds
                // only keys free in this in-memory table, not keys used elsewhere in the database.
                while (table.FindByKey(_key) != null)
                {
                    _key++;
                }
            }
        }

        /// <summary>
        /// Same allocation as getNextAvailableKey, but for tables keyed by (Key, SubKey). A Key
        /// counts as free when it has no SubKey 1 row.
        /// </summary>
        public static void getNextAvailableKeyWithSubKey(this DataTable table, out int _key)
        {
            bool bFoundKey = false;
            _key = ODBCNewValueStart;
            if (isDeveloper)
            {
                for (int i = RangeStart; i <= RangeEnd; i++)
                {
                    if (table.FindByKeySubKey(i, 1) == null) // only need to check SubKey 1 because SubKey 2 depends on SubKey 1
                    {
                        _key = i;
                        bFoundKey = true;
                        break;
                    }
                }
            }
            if (!bFoundKey)
            {
                while (table.FindByKeySubKey(_key, 1) != null) // only need to check SubKey 1 because SubKey 2 depends on SubKey 1
                {
                    _key++;
                }
            }
        }

        /// <summary>
        /// Linear scan that returns the first row whose ConfigKey and NameOnFiler both match, or
        /// null. The casts need ConfigKey to be an int column and NameOnFiler a string column.
        /// </summary>
        public static DataRow getRow(this DataTable table, int _nConfigKey, string _nameOnFiler)
        {
            foreach (DataRow lokalRow in table.Rows)
            {
                // Rows with either column null are skipped, since casting DBNull would throw.
                if (lokalRow.IsNull("ConfigKey") ||
                    lokalRow.IsNull("NameOnFiler"))
                {
                    continue;
                }

                if ((int)lokalRow["ConfigKey"] == _nConfigKey &&
                    (string)lokalRow["NameOnFiler"] == _nameOnFiler)
                {
                    return lokalRow;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null, not an empty table, when dbFile is null. The table is named tableName
        /// because Update later builds its SELECT from TableName.
        /// </summary>
        public static DataTable ReadTable(string tableName, string selectCmdText, DbFile dbFile)
        {
            if (dbFile == null)
            {
                return null;
            }
            DataTable dataTable = new DataTable(tableName);
            IDatabase database = DatabaseFactory.CreateDatabase();
            using (DbConnection connection = database.CreateConnection(dbFile))
            {
                DbDataAdapter dbDataAdapter = database.CreateDataAdapter(selectCmdText, connection);
                // Fill opens and closes the connection itself when it is closed, so no explicit
                // Open is needed here.
                dbDataAdapter.Fill(dataTable);
            }
            return dataTable;
        }

        /// <summary>
        /// Saves pending row changes of table to dbFile and returns the total rows affected, or 0
        /// when dbFile is null. The SELECT over TableName lets the command builder derive INSERT,
        /// UPDATE and DELETE commands, which need a primary key in the source table.
        /// </summary>
        public static int Update(DataTable table, DbFile dbFile)
        {
            if (dbFile == null)
            {
                return 0;
            }
            int rowsAffected = 0;
            IDatabase database = DatabaseFactory.CreateDatabase();
            using (DbConnection connection = database.CreateConnection(dbFile))
            {
                string selectCmdText = string.Format("SELECT * FROM {0}", table.TableName);
                using (DbDataAdapter dbDataAdapter = database.CreateDataAdapter())
                {
                    dbDataAdapter.SelectCommand = database.CreateCommand(selectCmdText, connection);
                    DbCommandBuilder dbCommandBuilder = database.CreateCommandBuilder(dbDataAdapter);
                    // Bracket quoting lets column names that are SQL keywords, such as Key, appear
                    // in the generated commands.
                    dbCommandBuilder.QuotePrefix = "[";
                    dbCommandBuilder.QuoteSuffix = "]";
                    // Deletes go first, then modifications, then inserts. That way a key freed by
                    // a deleted row is already gone from the database when an added row reuses it.
                    rowsAffected += dbDataAdapter.Update(table.Select(null, null, DataViewRowState.Deleted));
                    rowsAffected += dbDataAdapter.Update(table.Select(null, null, DataViewRowState.ModifiedCurrent));
                    rowsAffected += dbDataAdapter.Update(table.Select(null, null, DataViewRowState.Added));
                }
            }
            return rowsAffected;
        }
        /// <summary>
        /// Every Add…Row helper sets ItemArray by position, so the args order must match the
        /// table's column order, not the parameter order. Rows.Add marks the row Added, which
        /// Update later inserts, and a duplicate primary key makes Rows.Add throw. Here the order
        /// matches the columns created in createJointTables.
        /// </summary>
        public static DataRow AddAutoConnectionParamSetItemsRow(this DataTable table, int Key, int ConfigKey, int FilerVersion, string NameOnFiler, int ParamType, string Value, int Override)
        {
            DataRow row = table.NewRow();
            object[] args = new object[] { Key, ConfigKey, FilerVersion, NameOnFiler, ParamType, Value, Override };
            row.ItemArray = args;
            table.Rows.Add(row);
            return row;
        }

        public static DataRow AddAutoConnectionObjectsOrderForJointsRow(this DataTable table, int Key, string RunName, int Obj1, int Obj2, int Obj3, int Obj4, int ObjNr)
        {
            DataRow row = table.NewRow();
            // ObjNr is placed third, ahead of Obj1..Obj4, although it is the last parameter.
            object[] args = new object[] { Key, RunName, ObjNr, Obj1, Obj2, Obj3, Obj4 };
            row.ItemArray = args;
            table.Rows.Add(row);
            return row;
        }
        public static DataRow AddAutoConnectionCategoriesRow(this DataTable table, int Key, string RunName, int Items, int Profile)
        {
            DataRow row = table.NewRow();
            object[] args = new object[] { Key, RunName, Items, Profile };
            row.ItemArray = args;
            table.Rows.Add(row);
            return row;
        }

        public static DataRow AddAutoConnectionProfilesRow(this DataTable table, int Key, string RunName, int UsedForFiltering, string Owner)
        {
            DataRow row = table.NewRow();
            object[] args = new object[] { Key, RunName, UsedForFiltering, Owner };
            row.ItemArray = args;
            table.Rows.Add(row);
            return row;
        }

        public static DataRow AddAutoConnectionCategoriesItemsRow(this DataTable table, int Key, int SubKey, string RunName, int Description)
        {
            DataRow row = table.NewRow();
            object[] args = new object[] { Key, SubKey, RunName, Description };
            row.ItemArray = args;
            table.Rows.Add(row);
            return row;
        }

        public static DataRow AddAutoConnectionCategoriesItemsDescRow(this DataTable table, int Key, int SubKey, string RunName, int ConnectionZone, int ModelRolesSet)
        {
            DataRow row = table.NewRow();
            object[] args = new object[] { Key, SubKey, RunName, ConnectionZone, ModelRolesSet };
            row.ItemArray = args;
            table.Rows.Add(row);
            return row;
        }

        public static DataRow AddAutoConnectionModelRolesRow(this DataTable table, int Key, string RunName, int Items)
        {
            DataRow row = table.NewRow();
            object[] args = new object[] { Key, RunName, Items };
            row.ItemArray = args;
            table.Rows.Add(row);
            return row;
        }

        public static DataRow AddAutoConnectionModelRolesItemsRow(this DataTable table, int Key, int SubKey, string ModelRole)
        {
            DataRow row = table.NewRow();
            object[] args = new object[] { Key, SubKey, ModelRole};
            row.ItemArray = args;
            table.Rows.Add(row);
            return row;
        }

        public static DataRow AddAutoConnectionConfigRow(this DataTable table, int Key, string RunName, int Category, int InputSet, int InputSetConds, string RuleInternalName, int ObjectsOrderForJoints, string OwnerText)
        {
            DataRow row = table.NewRow();
            object[] args = new object[] { Key, RunName, Category, InputSet, InputSetConds, RuleInternalName, ObjectsOrderForJoints, OwnerText };
            row.ItemArray = args;
            table.Rows.Add(row);
            return row;
        }
        public static DataRow AddAutoConnectionInputSetRow(this DataTable table, int Key, string RunName, string OwnerText, int Items, int Item1, int Item2, int Item3, int Item4, int Item5, int Item6, int Item7)
        {
            DataRow row = table.NewRow();
            object[] args = new object[] { Key, RunName, OwnerText, Items, Item1, Item2, Item3, Item4, Item5, Item6, Item7 };
            row.ItemArray = args;
            table.Rows.Add(row);
            return row;
        }
        public static DataRow AddAutoConnectionInputObjectsRow(this DataTable table, int Key, string RunName, int ObjectType, string ObjectSpecific)
        {
            DataRow row = table.NewRow();
            object[] args = new object[] { Key, RunName, ObjectType, ObjectSpecific };
            row.ItemArray = args;
            table.Rows.Add(row);
            return row;
        }
        public static DataRow AddAutoConnectionInputObjectCondSetRow(this DataTable table, int Key, string RunName, string OwnerText, int Items)
        {
            DataRow row = table.NewRow();
            object[] args = new object[] { Key, RunName, OwnerText, Items };
            row.ItemArray = args;
            table.Rows.Add(row);
            return row;
        }
        public static DataRow AddAutoConnectionInputObjectCondItemsRow(this DataTable table, int Key, int SubKey, int ObjectSubKey1, int ObjectSubKey2, int ObjectSubKey3, int Condition)
        {
            DataRow row = table.NewRow();
            object[] args = new object[] { Key, SubKey, ObjectSubKey1, ObjectSubKey2, ObjectSubKey3, Condition };
            row.ItemArray = args;
            table.Rows.Add(row);
            return row;
        }
        public static DataRow AddAutoConnectionGeomConditionsRow(this DataTable table, int Key, string RunName, int CondType, int RelativePosition, int MainMemberConnection, double StartAngle, double EndAngle, string OwnerText)
        {
            DataRow row = table.NewRow();
            object[] args = new object[] { Key, RunName, CondType, RelativePosition, MainMemberConnection, StartAngle, EndAngle, OwnerText };
            row.ItemArray = args;
            table.Rows.Add(row);
            return row;
        }
        public static DataRow AddAutoConnectionRuleSettingsGeneralRow(this DataTable table, int Key, string RuleInternalName, int RuleParamKey, string OwnerText)
        {
            DataRow row = table.NewRow();
            object[] args = new object[] { Key, RuleInternalName, RuleParamKey, OwnerText };
            row.ItemArray = args;
            table.Rows.Add(row);
            return row;
        }

        public static DataRow AddAutoConnectionRuleSettingsProfilesRow(this DataTable table, int Key, int Profile, string RuleInternalName, int RuleParamKey, string OwnerText)
        {
            DataRow row = table.NewRow();
            object[] args = new object[] { Key, Profile, RuleInternalName, RuleParamKey, OwnerText };
            row.ItemArray = args;
            table.Rows.Add(row);
            return row;
        }
        public static DataRow AddAutoConnectionRuleSettingsCategoriesRow(this DataTable table, int Key, int Category, string RuleInternalName, int RuleParamKey, string OwnerText)
        {
            DataRow row = table.NewRow();
            object[] args = new object[] { Key, Category, RuleInternalName, RuleParamKey, OwnerText };
            row.ItemArray = args;
            table.Rows.Add(row);
            return row;
        }
        public static DataRow AddAutoConnectionRuleSettingsConfigurationsRow(this DataTable table, int Key, string RuleInternalName, int RuleParamKey, string OwnerText, int Category, int InputSet, int InputSetConds)
        {
            DataRow row = table.NewRow();
            // Category, InputSet and InputSetConds go before RuleInternalName here, unlike the
            // parameter order.
            object[] args = new object[] { Key, Category, InputSet, InputSetConds, RuleInternalName, RuleParamKey, OwnerText };
            row.ItemArray = args;
            table.Rows.Add(row);
            return row;
        }
        /// <summary>
        /// Read from the settings on every access. It is the first key tried when no developer
        /// range supplies one.
        /// </summary>
        public static int ODBCNewValueStart
        {
            get
            {
                return Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultInt("ODBC_NewKeyValueStart");
            }
        }

        /// <summary>
        /// Used by setDeveloperRange as the CompanyText that selects the developer range.
        /// </summary>
        public static string ODBCOwnerKey
        {
            get
            {
                return Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultString("ODBC_OwnerKey");
            }
        }

        /// <summary>
        /// The first read runs the database query and caches the result. Later reads only compare
        /// the cached value, until reopenDatabase resets it to -2.
        /// </summary>
        public static bool isDeveloper
        {
            get
            {
                if (m_nIsDeveloper == -2)
                {
                    m_nIsDeveloper = setDeveloperRange() ? 1 : 0;
                }
                return m_nIsDeveloper == 1;
            }
        }

        /// <summary>
        /// Only meaningful after isDeveloper has been read and returned true. Otherwise it stays -2
        /// or keeps an earlier value.
        /// </summary>
        public static int RangeStart => m_nRangeStart;

        public static int RangeEnd => m_nRangeEnd;

        /// <summary>
        /// Lazily loaded. After a failed load it is an empty or partial dictionary, not null, so
        /// the query is not retried until reopenDatabase.
        /// </summary>
        public static Dictionary<string, string> Rules
        {
            get
            {
                if (m_dicRules == null)
                    getRuleNameDictionary();
                return m_dicRules;
            }
        }

        public static Dictionary<string, string> HRLRules
        {
            get
            {
                if (m_dicHRLRules == null)
                    getHRLRuleNameDictionary();
                return m_dicHRLRules;
            }
        }

        public static Dictionary<string, string> RulesTableName
        {
            get
            {
                if (m_dicRulesTableName == null)
                    InitRulesTableNameDictionary();
                return m_dicRulesTableName;
            }
        }

        /// <summary>
        /// Clears the settings cache and the developer state so the next isDeveloper read queries
        /// again. Then it rebuilds all three rule dictionaries at once instead of waiting for lazy
        /// loading.
        /// </summary>
        public static void reopenDatabase()
        {
            AstorSettings.Instance.ResetCache();
            m_nIsDeveloper = -2;
            m_nRangeStart = -2;
            m_nRangeEnd = -2;
            InitRulesTableNameDictionary();
            getHRLRuleNameDictionary();
            getRuleNameDictionary();
        }

        /// <summary>
        /// Maps each rule internal name to its HRLDefinition run name. Any error, such as a
        /// duplicate internal name making Add throw or a null column, stops reading and keeps the
        /// entries read so far.
        /// </summary>
        private static void getRuleNameDictionary()
        {

            string cmdText = "SELECT AutoConnectionRules.RuleInternalName, HRLDefinition.RuleRunName FROM HRLDefinition INNER JOIN AutoConnectionRules ON HRLDefinition.InternalName = AutoConnectionRules.RuleInternalName";
            m_dicRules = new Dictionary<string, string>();
            IDatabase database = DatabaseFactory.CreateDatabase();
            eDatabase dsn = eDatabase.DSN_STANDARD;

            using (DbConnection connection = database.CreateConnection(dsn))
            {
                DbCommand command = database.CreateCommand(cmdText, connection);
                try
                {
                    connection.Open();
                    DbDataReader reader = command.ExecuteReader();

                    while (reader.Read())
                    {
                        m_dicRules.Add(reader.GetString(0), reader.GetString(1));
                    }
                    reader.Close();
                    connection.Close();
                }
                catch (Exception)
                {
                    return;
                }
            }
        }

        private static void getHRLRuleNameDictionary()
        {

            // Maps each rule internal name to its Rules2nd joint name.
            string cmdText = "SELECT AutoConnectionRules.RuleInternalName, Rules2nd.JointName FROM Rules2nd INNER JOIN AutoConnectionRules ON Rules2nd.JointID = AutoConnectionRules.RuleInternalName";
            m_dicHRLRules = new Dictionary<string, string>();
            IDatabase database = DatabaseFactory.CreateDatabase();
            eDatabase dsn = eDatabase.DSN_STANDARD;

            using (DbConnection connection = database.CreateConnection(dsn))
            {
                DbCommand command = database.CreateCommand(cmdText, connection);
                try
                {
                    connection.Open();
                    DbDataReader reader = command.ExecuteReader();

                    while (reader.Read())
                    {
                        // The first joint name seen for an internal name wins. "BracingToPlate" is
                        // skipped in any letter case.
                        if (!m_dicHRLRules.ContainsKey(reader.GetString(0)) &&
                             reader.GetString(0).ToLower() != "bracingtoplate")
                        {
                            m_dicHRLRules.Add(reader.GetString(0), reader.GetString(1));
                        }
                    }
                    reader.Close();
                    connection.Close();
                }
                catch (Exception)
                {
                }
            }
            // Unlike the case-insensitive skip above, this removal matches "ShearPlate" exactly.
            // It also runs after a failed query.
            if (m_dicHRLRules.ContainsKey("ShearPlate"))
            {
                m_dicHRLRules.Remove("ShearPlate");
            }
        }

        /// <summary>
        /// Returns the input unchanged when neither dictionary knows the name. Both lookups can
        /// overwrite retVal, and the HRL lookup runs second, so it wins. For example, if Rules maps
        /// "X" to "A" and HRLRules maps "X" to "B", the result is "B".
        /// </summary>
        public static string getJointRunName(string _ruleInternalName)
        {

            string retVal = _ruleInternalName;
            if (m_dicRules == null)
                getRuleNameDictionary();
            if (m_dicHRLRules == null)
                getHRLRuleNameDictionary();
            if (m_dicRules.ContainsKey(_ruleInternalName))
            {
                m_dicRules.TryGetValue(_ruleInternalName, out retVal);
            }
            if (m_dicHRLRules.ContainsKey(_ruleInternalName))
            {
                m_dicHRLRules.TryGetValue(_ruleInternalName, out retVal);
            }

            return retVal;
        }

        /// <summary>
        /// Returns true with a null array when all required tables exist. Otherwise it returns
        /// false and the missing names in list order. The connection is opened here and must be
        /// closed on entry. A file that cannot be read as a database misses every table.
        /// </summary>
        private static bool FindMissingTables(DbConnection connection, out string[] _missingTables)
        {
            // Missing names are collected as a '#'-joined string and split at the end. This is
            // sound because none of the listed table names contains '#'.
            string sTableMissing = "";
            DataTable dtSchema = new DataTable();
            try
            {
                connection.Open();
                // If Open or GetSchema throws, dtSchema stays empty, so every listed table is
                // reported missing.
                dtSchema = connection.GetSchema("Tables");
                connection.Close();
            }
            catch (SystemException)
            {
            }

            foreach (string table in m_tablesName)
            {
                bool bFound = false;
                foreach (DataRow dr in dtSchema.Rows)
                {
                    // The third column of the Tables schema holds the table name. Matching ignores
                    // case, unlike tableExist.
                    if (((string)dr.ItemArray[2]).Equals(table, StringComparison.InvariantCultureIgnoreCase))
                    {
                        bFound = true;
                        break;
                    }
                }
                if (!bFound)
                {
                    if (sTableMissing.Length == 0)
                        sTableMissing = table;
                    else
                        sTableMissing = sTableMissing + "#" + table;
                }
            }
            if (sTableMissing.Length == 0)
            {
                _missingTables = null;
                return true;
            }

            _missingTables = sTableMissing.Split('#');
            return false;
        }

        /// <summary>
        /// A null dbFile returns false with a null array, the same array value as the valid case,
        /// so callers must test the return value and not the array.
        /// </summary>
        public static bool isValidDatabase(DbFile dbFile, out string[] _missingTables)
        {
            if (dbFile == null)
            {
                _missingTables = null;
                return false;
            }

            IDatabase database = DatabaseFactory.CreateDatabase();
            // The new connection is still closed, as FindMissingTables requires.
            using (DbConnection connection = database.CreateConnection(dbFile))
            {
                return FindMissingTables(connection, out _missingTables);
            }
        }

        /// <summary>
        /// Same check against a database chosen by eDatabase instead of a file.
        /// </summary>
        public static bool isValidDatabase(eDatabase database, out string[] _missingTables)
        {

            IDatabase db = DatabaseFactory.CreateDatabase();
            using (DbConnection connection = db.CreateConnection(database))
            {
                return FindMissingTables(connection, out _missingTables);
            }
        }

        /// <summary>
        /// Opens and closes the connection itself, so it must be closed on entry. The name must
        /// match exactly, including case. Any schema read failure returns false.
        /// </summary>
        public static bool tableExist(string _tableName, DbConnection connection)
        {

            bool tableExisted = false;
            DataTable dtSchema = null;
            try
            {
                connection.Open();
                dtSchema = connection.GetSchema("Tables");
                connection.Close();
            }
            catch(SystemException)
            {
            }
            if (dtSchema != null)
            {
                foreach (DataRow row in dtSchema.Rows)
                {
                    string sCurrentTableName = (string)row.ItemArray[2];
                    if (_tableName == sCurrentTableName)
                    {
                        tableExisted = true;
                        break;
                    }

                }
            }
            return tableExisted;
        }
    
        /// <summary>
        /// Creates one parameter table per known rule, for example AutoConnectionParamSetItems_X
        /// for rule X, when it does not exist yet. Its columns match the positions used by
        /// AddAutoConnectionParamSetItemsRow. The Rules getter triggers the lazy load, and the loop
        /// then reads the same dictionary through its field.
        /// </summary>
        public static void createJointTables(DbConnection connection)
        {
            if (Rules != null)
            {
                foreach (KeyValuePair<string, string> pair in m_dicRules)
                {
                    string jointTableName = m_RuleSettingsTableName + "_" + pair.Key;
                    if (!tableExist(jointTableName, connection))
                    {
                        string cmdText = "CREATE TABLE " + jointTableName + "([Key] INT NOT NULL,[ConfigKey] INT,[FilerVersion] INT,[NameOnFiler] VARCHAR(64),[ParamType] INT,[Value] VARCHAR(64),[Override] INT,PRIMARY KEY([Key]))";
                        IDatabase database = DatabaseFactory.CreateDatabase();
                        DbCommand command = database.CreateCommand(cmdText, connection);
                        // Each table is created in its own open/close cycle. A failed CREATE is
                        // ignored and the loop continues with the next rule.
                        try
                        {
                            connection.Open();
                            command.ExecuteNonQuery();
                            connection.Close();
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the database has a row with colNameEquals equal to colValueEquals and
        /// colNameDifferent not equal to colValueDifferent, and that row's key is also in the
        /// in-memory table and not deleted there. For example, if the query returns keys 7 and 9
        /// and table holds 9 unchanged, the result is true. If 9 was deleted locally and 7 is
        /// absent, the result is false.
        /// </summary>
        public static bool hasDependencies(DataTable table, string colNameEquals, int colValueEquals, string colNameDifferent, int colValueDifferent, eDatabase dsn, DbFile dbFile)
        {

            // With the extended database and no file there is nothing to query, so no dependency
            // is reported.
            if (dsn == eDatabase.DSN_EXTENDED && dbFile == null)
            {
                return false;
            }

            bool retVal = false;

            string cmdText = "SELECT [Key] FROM [" + table.TableName 
                + "] WHERE [" + colNameEquals + "] = " + colValueEquals.ToString() 
                + " AND [" + colNameDifferent + "] <> " + colValueDifferent.ToString();
            IDatabase database = DatabaseFactory.CreateDatabase();
            // A given dbFile takes precedence over dsn.
            using (DbConnection connection = dbFile == null ? database.CreateConnection(dsn) : database.CreateConnection(dbFile))
            {
                DbCommand command = database.CreateCommand(cmdText, connection);
                try
                {
                    connection.Open();
                    DbDataReader reader = command.ExecuteReader();
                    if (reader.HasRows)
                    {
                        retVal = false;
                        while (reader.Read() && !retVal)
                        {
                            foreach (DataRow row in table.Rows)
                            {
                                if (row.RowState == DataRowState.Deleted)
                                {
                                    continue;
                                }
                                // Compares the database key with column 0 of each local row, which
                                // must therefore be the int Key column.
                                if ((int)row[0] == reader.GetInt32(0))
                                {
                                    retVal = true;
                                    break;
                                }
                            }
                        }
                    }
                    reader.Close();
                    connection.Close();
                }
                catch (Exception)
                {
                    // Any query error reports a dependency, so nothing that may still be used is
                    // deleted.
                    retVal = true;
                }
            }
            return retVal;
        }


        /// <summary>
        /// Looks up the developer key range for the configured owner key on the default eDatabase
        /// connection. Only the first matching row is used. On no match or any error it returns
        /// false and leaves the range fields unchanged.
        /// </summary>
        private static bool setDeveloperRange()
        {
            bool retVal = false;
            string odbcOwnerKey = ODBCOwnerKey;
            string selectCmdText = "SELECT RangeStart,RangeEnd FROM DevelopersIDs WHERE CompanyText = @CompanyText";

            using (DbConnection connection = DatabaseFactory.CreateDatabase().CreateConnection(default(eDatabase)))
            {
                DbCommand command = connection.CreateCommand();
                command.CommandText = selectCmdText;
                DbParameter paramOwnerKey = command.CreateParameter();
                paramOwnerKey.ParameterName = "@CompanyText";
                paramOwnerKey.Value = odbcOwnerKey;
                command.Parameters.Add(paramOwnerKey);
                try
                {
                    connection.Open();
                    DbDataReader reader = command.ExecuteReader();
                    if (reader.Read())
                    {
                        m_nRangeStart = reader.GetInt32(0);
                        m_nRangeEnd = reader.GetInt32(1);
                        retVal = true;
                    }
                    reader.Close();
                    connection.Close();
                }
                catch (Exception)
                {
                }
            }
            return retVal;
        }

        /// <summary>
        /// A row with a null internal name is skipped. A null table name is stored as "-", which
        /// getRuleCommentList treats as having no table. A duplicate internal name makes Add throw,
        /// which stops loading and keeps the earlier entries.
        /// </summary>
        private static void InitRulesTableNameDictionary()
        {
            string cmdText = "SELECT RuleInternalName, TableName FROM AutoConnectionRules";
            m_dicRulesTableName = new Dictionary<string, string>();
            IDatabase database = DatabaseFactory.CreateDatabase();
            eDatabase dsn = eDatabase.DSN_STANDARD;

            using (DbConnection connection = database.CreateConnection(dsn))
            {
                DbCommand command = database.CreateCommand(cmdText, connection);
                try
                {
                    connection.Open();
                    DbDataReader reader = command.ExecuteReader();

                    while (reader.Read())
                    {
                        string left = "-";
                        string right = "-";
                        if (!reader.IsDBNull(1))
                        {
                            right = reader.GetString(1);
                        }
                        if (!reader.IsDBNull(0))
                        {
                            left = reader.GetString(0);                          
                            m_dicRulesTableName.Add(left, right);
                        }
                        
                        
                    }
                    reader.Close();
                    connection.Close();
                }
                catch (Exception)
                {
                    return;
                }
            }
            
        }

        /// <summary>
        /// Always sets a non-null dictionary. It is empty when the rule is unknown or has no table.
        /// Otherwise it maps each row's first column, converted to int, to its second column as the
        /// comment text.
        /// </summary>
        public static void getRuleCommentList(string _ruleInternalName, out Dictionary<int, string> _commentList)
        {
            _commentList = new Dictionary<int, string>();
            if (RulesTableName.ContainsKey(_ruleInternalName))
            {
                string tableName;
                RulesTableName.TryGetValue(_ruleInternalName, out tableName);

                if (string.IsNullOrEmpty(tableName) || tableName == "-")
                {
                    return;
                }
                
                string cmdText = "SELECT * FROM " + tableName ;
                IDatabase database = DatabaseFactory.CreateDatabase();
                eDatabase dsn = eDatabase.DSN_STANDARD;

                using (DbConnection connection = database.CreateConnection(dsn))
                {
                    DbCommand command = database.CreateCommand(cmdText, connection);
                    try
                    {
                        connection.Open();
                        DbDataReader reader = command.ExecuteReader();

                        while (reader.Read())
                        {
                            // A duplicate id or a null comment throws. The catch then returns the
                            // comments read so far.
                            _commentList.Add(Convert.ToInt32(reader[0]), reader.GetString(1));
                        }
                        reader.Close();
                        connection.Close();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                }
            }
        }
    }
}
