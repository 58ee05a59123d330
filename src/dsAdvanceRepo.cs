/*
 * Loads the auto-connection configuration tables into DataTables and writes the per-rule parameter
 * set tables back. Each fill method builds a SELECT and reads through the DatabaseAccessBasis
 * given to the constructor, or through dbReaderUtility with the DbFile when none was given. It
 * then sets a primary key on the leading key column or columns. Parameter set tables start as one
 * named, empty placeholder per entry in dbReaderUtility.Rules, and fillParamSetItemsTableArray
 * replaces them with read tables. Call the fill methods before reading the properties or
 * getRuleParamSetItemsTable, because until then the properties are null and the parameter tables
 * have no columns.
 */
using ASRepository;
using System;
using System.Data;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;

namespace Autodesk.AdvanceSteel.AutoConnectionConfig
{
    public class dsAdvanceRepo
    {
        /// <summary>
        /// Holds one table per rule, built on first access through arrAutoConnectionParamSetItems.
        /// Its length is fixed at dbReaderUtility.Rules.Count at that moment.
        /// fillParamSetItemsTableArray swaps elements by index, so references taken earlier keep
        /// pointing at the old placeholders.
        /// </summary>
        private DataTable[] m_arrTableAutoConnectionParamSetItems = null;
        /// <summary>
        /// Every fill and update method chooses its backend from these arguments. A non-null db
        /// wins, and a null db sends all reads and writes through dbReaderUtility with DBFile. With
        /// the defaults, Dsn is eRDB, Database is null and DBFile is null.
        /// </summary>
        public dsAdvanceRepo(eDatabase dsn = eDatabase.eRDB, DatabaseAccessBasis db = null, string fileName = null)
        {
            DBFile = null;
            // A null or empty fileName leaves DBFile null, and that null is what dbReaderUtility
            // then receives on every read and update.
            if (fileName != null && fileName != "")
            {
                DBFile = new DbFile(fileName);
            }

            Dsn = dsn;
            Database = db;
        }
        public eDatabase Dsn { get; private set; }
        public DbFile DBFile { get; private set; }
        public DatabaseAccessBasis Database { get; private set; }
        public DataTable AutoConnectionProfiles { get; private set; } = null;
        public DataTable AutoConnectionCategories { get; private set; } = null;
        public DataTable AutoConnectionConfig { get; private set; } = null;
        public DataTable AutoConnectionRuleSettingsGeneral { get; private set; } = null;
        public DataTable AutoConnectionRuleSettingsProfiles { get; private set; } = null;
        public DataTable AutoConnectionRuleSettingsCategories { get; private set; } = null;
        public DataTable AutoConnectionRuleSettingsConfigurations { get; private set; } = null;
        public DataTable AutoConnectionInputSet { get; private set; } = null;
        public DataTable AutoConnectionInputObjectCondSet { get; private set; } = null;
        public DataTable AutoConnectionObjectsOrderForJoints { get; private set; } = null;
        public DataTable AutoConnectionModelRolesItems { get; private set; } = null;
        public DataTable AutoConnectionModelRoles { get; private set; } = null;
        public DataTable AutoConnectionInputObjects { get; private set; } = null;
        public DataTable AutoConnectionInputObjectCondItems { get; private set; } = null;
        public DataTable AutoConnectionGeomConditions { get; private set; } = null;
        public DataTable AutoConnectionCategoriesItemsDesc { get; private set; } = null;
        public DataTable AutoConnectionCategoriesItems { get; private set; } = null;
        /// <summary>
        /// This is true only when Dsn is eODBC and the ODBC owner key is not "DSC", compared
        /// ignoring case. For example, eODBC with owner "dsc" gives false, eODBC with any other
        /// owner gives true, and eRDB gives false whatever the owner key is.
        /// </summary>
        public bool ReadOnly { get { return Dsn == eDatabase.eODBC && string.Compare(dbReaderUtility.ODBCOwnerKey, "DSC", StringComparison.InvariantCultureIgnoreCase) != 0; } }
        /// <summary>
        /// Creates one empty DataTable per rule, in the enumeration order of dbReaderUtility.Rules,
        /// named by the fixed prefix plus the rule key. For example, a rule keyed "X" gets
        /// "AutoConnectionParamSetItems_X". With no rules the array is empty, so the fill, update
        /// and lookup methods do nothing.
        /// </summary>
        private void InitParamSetItemsArr()
        {
            var arrRules = dbReaderUtility.Rules;
            m_arrTableAutoConnectionParamSetItems = new DataTable[arrRules.Count];
            int index = 0;
            foreach (var pair in arrRules)
            {
                m_arrTableAutoConnectionParamSetItems[index] = new DataTable();
                m_arrTableAutoConnectionParamSetItems[index].TableName = "AutoConnectionParamSetItems_" + pair.Key;
                index++;
            }
        }
        /// <summary>
        /// The first access builds the placeholder array, so any of the three methods that use it
        /// can be called first.
        /// </summary>
        private DataTable[] arrAutoConnectionParamSetItems
        {
            get
            {
                if (m_arrTableAutoConnectionParamSetItems == null)
                    InitParamSetItemsArr();
                return m_arrTableAutoConnectionParamSetItems;
            }
        }

        /// <summary>
        /// The rule name is matched against table names ignoring case, so "abc" finds the table for
        /// rule key "ABC". A name with no rule gives null. The table returned is the current array
        /// element, which is the filled table only after fillParamSetItemsTableArray has run;
        /// before that it is the empty placeholder.
        /// </summary>
        public DataTable getRuleParamSetItemsTable(string _ruleInternalName)
        {
            string tableName = "AutoConnectionParamSetItems_" + _ruleInternalName;
            foreach (var arrTable in arrAutoConnectionParamSetItems)
            {
                if (string.Compare(tableName, arrTable.TableName, StringComparison.InvariantCultureIgnoreCase) == 0)
                    return arrTable;
            }
            return null;
        }
        public void fillAutoConnectionProfiles()
        {
            // [Key] is selected first because the primary key below is set on Columns[0]. If the
            // read returns duplicate keys, setting PrimaryKey throws, because DataTable requires
            // unique key values.
            string selectCommand = "SELECT [Key], RunName, UsedForFiltering, Owner FROM AutoConnectionProfiles ORDER BY [Key]";
            //read table
            AutoConnectionProfiles = Database == null ? dbReaderUtility.ReadTable("AutoConnectionProfiles", selectCommand, DBFile) : Database.ReadTable("AutoConnectionProfiles", selectCommand);

            //define primary key column
            AutoConnectionProfiles.PrimaryKey = new DataColumn[1] { AutoConnectionProfiles.Columns[0] };
        }

        public void fillAutoConnectionCategories()
        {
            // The table name passed to ReadTable also becomes the DataTable name, matching the
            // FROM clause. This holds in every fill method in this class.
            string selectCommand = "SELECT [Key], RunName, Items, Profile FROM AutoConnectionCategories ORDER BY [Key]";
            //read table
            AutoConnectionCategories = Database == null ? dbReaderUtility.ReadTable("AutoConnectionCategories", selectCommand, DBFile) : Database.ReadTable("AutoConnectionCategories", selectCommand);

            //define primary key column
            AutoConnectionCategories.PrimaryKey = new DataColumn[1] { AutoConnectionCategories.Columns[0] };
        }
        public void fillAutoConnectionConfig()
        {
            // The column order here matters only in that [Key] comes first, since the key is set
            // on Columns[0].
            string selectCommand = "SELECT [Key], RunName, Category, InputSet, InputSetConds, RuleInternalName, ObjectsOrderForJoints, OwnerText FROM AutoConnectionConfig ORDER BY [Key]";
            //read table
            AutoConnectionConfig = Database == null ? dbReaderUtility.ReadTable("AutoConnectionConfig", selectCommand, DBFile) : Database.ReadTable("AutoConnectionConfig", selectCommand);

            //define primary key column
            AutoConnectionConfig.PrimaryKey = new DataColumn[1] { AutoConnectionConfig.Columns[0] };
        }
        public void fillAutoConnectionRuleSettingsGeneral()
        {
            // The same read-then-key pattern applies. Replacing the property drops any table read
            // earlier, along with any unsaved changes in it.
            string selectCommand = "SELECT [Key], RuleInternalName, RuleParamKey, OwnerText FROM AutoConnectionRuleSettingsGeneral ORDER BY [Key]";
            //read table
            AutoConnectionRuleSettingsGeneral = Database == null ? dbReaderUtility.ReadTable("AutoConnectionRuleSettingsGeneral", selectCommand, DBFile) : Database.ReadTable("AutoConnectionRuleSettingsGeneral", selectCommand);

            //define primary key column
            AutoConnectionRuleSettingsGeneral.PrimaryKey = new DataColumn[1] { AutoConnectionRuleSettingsGeneral.Columns[0] };
        }
        public void fillAutoConnectionRuleSettingsProfiles()
        {
            string selectCommand = "SELECT [Key], Profile, RuleInternalName, RuleParamKey, OwnerText FROM AutoConnectionRuleSettingsProfiles ORDER BY [Key]";
            //read table
            AutoConnectionRuleSettingsProfiles = Database == null ? dbReaderUtility.ReadTable("AutoConnectionRuleSettingsProfiles", selectCommand, DBFile) : Database.ReadTable("AutoConnectionRuleSettingsProfiles", selectCommand);

            //define primary key column
            AutoConnectionRuleSettingsProfiles.PrimaryKey = new DataColumn[1] { AutoConnectionRuleSettingsProfiles.Columns[0] };
        }
        public void fillAutoConnectionRuleSettingsCategories()
        {
            string selectCommand = "SELECT [Key], Category, RuleInternalName, RuleParamKey, OwnerText FROM AutoConnectionRuleSettingsCategories ORDER BY [Key]";
            //read table
            AutoConnectionRuleSettingsCategories = Database == null ? dbReaderUtility.ReadTable("AutoConnectionRuleSettingsCategories", selectCommand, DBFile) : Database.ReadTable("AutoConnectionRuleSettingsCategories", selectCommand);

            //define primary key column
            AutoConnectionRuleSettingsCategories.PrimaryKey = new DataColumn[1] { AutoConnectionRuleSettingsCategories.Columns[0] };
        }
        public void fillAutoConnectionRuleSettingsConfigurations()
        {
            string selectCommand = "SELECT [Key], Category, InputSet, InputSetConds, RuleInternalName, RuleParamKey, OwnerText FROM AutoConnectionRuleSettingsConfigurations ORDER BY [Key]";
            //read table
            AutoConnectionRuleSettingsConfigurations = Database == null ? dbReaderUtility.ReadTable("AutoConnectionRuleSettingsConfigurations", selectCommand, DBFile) : Database.ReadTable("AutoConnectionRuleSettingsConfigurations", selectCommand);

            //define primary key column
            AutoConnectionRuleSettingsConfigurations.PrimaryKey = new DataColumn[1] { AutoConnectionRuleSettingsConfigurations.Columns[0] };
        }
        public void fillAutoConnectionInputSet()
        {
            // Item1 to Item7 are fixed columns. A row with more items than that has nowhere to
            // store them in this query.
            string selectCommand = "SELECT [Key], RunName, OwnerText, Items, Item1, Item2, Item3, Item4, Item5, Item6, Item7 FROM AutoConnectionInputSet ORDER BY [Key]";
            //read table
            AutoConnectionInputSet = Database == null ? dbReaderUtility.ReadTable("AutoConnectionInputSet", selectCommand, DBFile) : Database.ReadTable("AutoConnectionInputSet", selectCommand);

            //define primary key column
            AutoConnectionInputSet.PrimaryKey = new DataColumn[1] { AutoConnectionInputSet.Columns[0] };
        }
        public void fillAutoConnectionInputObjectCondSet()
        {
            string selectCommand = "SELECT [Key], RunName, OwnerText, Items FROM AutoConnectionInputObjectCondSet ORDER BY [Key]";
            //read table
            AutoConnectionInputObjectCondSet = Database == null ? dbReaderUtility.ReadTable("AutoConnectionInputObjectCondSet", selectCommand, DBFile) : Database.ReadTable("AutoConnectionInputObjectCondSet", selectCommand);

            //define primary key column
            AutoConnectionInputObjectCondSet.PrimaryKey = new DataColumn[1] { AutoConnectionInputObjectCondSet.Columns[0] };
        }
        public void fillAutoConnectionObjectsOrderForJoints()
        {
            string selectCommand = "SELECT [Key], RunName, ObjNr, Obj1, Obj2, Obj3, Obj4 FROM AutoConnectionObjectsOrderForJoints ORDER BY [Key]";
            //read table
            AutoConnectionObjectsOrderForJoints = Database == null ? dbReaderUtility.ReadTable("AutoConnectionObjectsOrderForJoints", selectCommand, DBFile) : Database.ReadTable("AutoConnectionObjectsOrderForJoints", selectCommand);

            //define primary key column
            AutoConnectionObjectsOrderForJoints.PrimaryKey = new DataColumn[1] { AutoConnectionObjectsOrderForJoints.Columns[0] };
        }
        public void fillAutoConnectionModelRolesItems()
        {
            // [SubKey] is selected second because the key below spans the first two columns.
            string selectCommand = "SELECT [Key], [SubKey], ModelRole FROM AutoConnectionModelRolesItems ORDER BY [Key]";
            //read table
            AutoConnectionModelRolesItems = Database == null ? dbReaderUtility.ReadTable("AutoConnectionModelRolesItems", selectCommand, DBFile) : Database.ReadTable("AutoConnectionModelRolesItems", selectCommand);

            //define primary key column
            AutoConnectionModelRolesItems.PrimaryKey = new DataColumn[2] { AutoConnectionModelRolesItems.Columns[0], AutoConnectionModelRolesItems.Columns[1] };
        }
        public void fillAutoConnectionModelRoles()
        {
            string selectCommand = "SELECT [Key], RunName, Items FROM AutoConnectionModelRoles ORDER BY [Key]";
            //read table
            AutoConnectionModelRoles = Database == null ? dbReaderUtility.ReadTable("AutoConnectionModelRoles", selectCommand, DBFile) : Database.ReadTable("AutoConnectionModelRoles", selectCommand);

            //define primary key column
            AutoConnectionModelRoles.PrimaryKey = new DataColumn[1] { AutoConnectionModelRoles.Columns[0] };
        }
        public void fillAutoConnectionInputObjects()
        {
            string selectCommand = "SELECT [Key], RunName, ObjectType, ObjectSpecific FROM AutoConnectionInputObjects ORDER BY [Key]";
            //read table
            AutoConnectionInputObjects = Database == null ? dbReaderUtility.ReadTable("AutoConnectionInputObjects", selectCommand, DBFile) : Database.ReadTable("AutoConnectionInputObjects", selectCommand);

            //define primary key column
            AutoConnectionInputObjects.PrimaryKey = new DataColumn[1] { AutoConnectionInputObjects.Columns[0] };
        }
        public void fillAutoConnectionInputObjectCondItems()
        {
            // Key and SubKey are the first two columns, and together they form the composite
            // primary key below.
            string selectCommand = "SELECT [Key], SubKey, ObjectSubKey1, ObjectSubKey2, ObjectSubKey3, Condition FROM AutoConnectionInputObjectCondItems ORDER BY [Key]";
            //read table
            AutoConnectionInputObjectCondItems = Database == null ? dbReaderUtility.ReadTable("AutoConnectionInputObjectCondItems", selectCommand, DBFile) : Database.ReadTable("AutoConnectionInputObjectCondItems", selectCommand);

            //define primary key column
            AutoConnectionInputObjectCondItems.PrimaryKey = new DataColumn[2] { AutoConnectionInputObjectCondItems.Columns[0], AutoConnectionInputObjectCondItems.Columns[1] };
        }
        public void fillAutoConnectionGeomConditions()
        {
            string selectCommand = "SELECT [Key], RunName, CondType, RelativePosition, MainMemberConnection,  StartAngle, EndAngle, OwnerText FROM AutoConnectionGeomConditions ORDER BY [Key]";
            //read table
            AutoConnectionGeomConditions = Database == null ? dbReaderUtility.ReadTable("AutoConnectionGeomConditions", selectCommand, DBFile) : Database.ReadTable("AutoConnectionGeomConditions", selectCommand);

            //define primary key column
            AutoConnectionGeomConditions.PrimaryKey = new DataColumn[1] { AutoConnectionGeomConditions.Columns[0] };
        }
        public void fillAutoConnectionCategoriesItemsDesc()
        {
            // The key is again composite on Key and SubKey. ModelRolesSet comes last and is not
            // part of the key.
            string selectCommand = "SELECT [Key], SubKey, RunName, ConnectionZone, ModelRolesSet FROM AutoConnectionCategoriesItemsDesc ORDER BY [Key]";
            //read table
            AutoConnectionCategoriesItemsDesc = Database == null ? dbReaderUtility.ReadTable("AutoConnectionCategoriesItemsDesc", selectCommand, DBFile) : Database.ReadTable("AutoConnectionCategoriesItemsDesc", selectCommand);

            //define primary key column
            AutoConnectionCategoriesItemsDesc.PrimaryKey = new DataColumn[2] { AutoConnectionCategoriesItemsDesc.Columns[0], AutoConnectionCategoriesItemsDesc.Columns[1] };
        }

        public void fillAutoConnectionCategoriesItems()
        {
            // Unlike the other queries, this one has no ORDER BY, so rows arrive in whatever order
            // the backend returns them. The composite key still gives lookups by Key and SubKey.
            string selectCommand = "SELECT [Key], SubKey, RunName, Description FROM AutoConnectionCategoriesItems";
            //read table
            AutoConnectionCategoriesItems = Database == null ? dbReaderUtility.ReadTable("AutoConnectionCategoriesItems", selectCommand, DBFile) : Database.ReadTable("AutoConnectionCategoriesItems", selectCommand);

            //define primary key column
            AutoConnectionCategoriesItems.PrimaryKey = new DataColumn[2] { AutoConnectionCategoriesItems.Columns[0], AutoConnectionCategoriesItems.Columns[1] };
        }
        /// <summary>
        /// Reads every rule's parameter table and replaces its placeholder in the array. A table
        /// that fails to read is skipped silently and keeps its empty, column-less placeholder, so
        /// the lookup method still finds it by name.
        /// </summary>
        public void fillParamSetItemsTableArray()
        {
            // This index runs in step with the foreach, so each read table lands in the slot of
            // the placeholder whose name it used.
            int index = 0;
            foreach (var arrTable in arrAutoConnectionParamSetItems)
            {
                try
                {
                    // The table name comes from the rule key set when the array was built and is
                    // concatenated directly into the query.
                    string selectCommand = "SELECT [Key], ConfigKey, FilerVersion, NameOnFiler, ParamType, [Value], Override FROM " + arrTable.TableName;
                    selectCommand += " ORDER BY [Key]";
                    //read table
                    m_arrTableAutoConnectionParamSetItems[index] = (this.Database == null ? dbReaderUtility.ReadTable(arrTable.TableName, selectCommand, DBFile) : Database.ReadTable(arrTable.TableName, selectCommand));

                    //define primary key column
                    m_arrTableAutoConnectionParamSetItems[index].PrimaryKey = new DataColumn[1] { m_arrTableAutoConnectionParamSetItems[index].Columns[0] };
                }
                catch (Exception)
                {
                }
                // The increment sits outside the try, so a failed read does not shift later tables
                // into the wrong slots.
                index++;
            }
        }

        /// <summary>
        /// Writes each parameter set table back through whichever backend was chosen in the
        /// constructor. A failure on one table does not stop the remaining tables; the first
        /// failure is thrown once all are written.
        /// </summary>
        public void updateParamSetItemsTableArray()
        {
            // Only the first exception is kept, and later failures are dropped.
            Exception failure = null;
            foreach (var arrTable in arrAutoConnectionParamSetItems)
            {
                try
                {
                    // Database is checked for each table, so all tables go to the same backend
                    // that the fill methods read from.
                    if (this.Database != null)
                        Database.Update(arrTable);
                    else
                        dbReaderUtility.Update(arrTable, DBFile);
                }
                catch (Exception exception)
                {
                    if (failure == null)
                        failure = exception;
                }
            }
            // Rethrowing with "throw failure" resets the exception's stack trace to this line.
            if (failure != null)
                throw failure;
        }
    }
}
