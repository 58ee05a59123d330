/*
 * Database helpers, plus the DeepCopy class that copies or moves profiles and categories between
 * datasets. DbTools registers a project database, derives a project database path from a drawing
 * path, and creates any listed AutoConnection table from a fixed SQL text. The DeepCopy
 * constructor first loads every live input set, condition set and object order row into static
 * lists on ConfigDeepCopy, so each table is read once. Then loadCategDepends or loadProfileDepends
 * gathers the rows to copy, the matching write method adds them to a destination dataset, and the
 * matching delete method removes them from the source when data is moved.
 */
using System;
using System.Collections;
using System.IO;
using System.Data;
using System.Data.Common;
using ASRepository;

namespace Autodesk.AdvanceSteel.AutoConnectionConfig
{
    public static class DbTools
    {
        public static void registProject(string strDatabaseFullPathName)
        {
            var project = new DSCROOTSCOMLib.Project();
            project.registProject(strDatabaseFullPathName);
        }

        /// given path to one of the drawings of the project, We get the full name of database
        public static string getProjectDatabasePath(string dwgFullPathName)
        {
            // The database object is used only to get the file extension for the project database.
            IDatabase db = DatabaseFactory.CreateDatabase();

            // Validate if DWG path actually exists
            if ((!Path.IsPathRooted(dwgFullPathName)) || !File.Exists(dwgFullPathName))
                return null; // not valid full name, or not existing

            // The result keeps the drawing's folder and base name. For example, C:\Jobs\Hall.dwg
            // maps to C:\Jobs\Hall followed by the extension the database layer reports.
            return Path.ChangeExtension(dwgFullPathName, db.GetDatabaseFileExtension());
        }

        /// <summary>
        /// One CREATE TABLE statement per AutoConnection table. createTable picks a statement by
        /// its text prefix, so each entry must begin with "CREATE TABLE", one space, the table name
        /// and " (", spaced exactly as here.
        /// </summary>
        private static string[] m_strSqlCreateAutoConnectionTables = new string[]{
                      "CREATE TABLE AutoConnectionCategories ([Key] INT NOT NULL, [RunName] VARCHAR(64), [Items] INT,[Profile] INT,PRIMARY KEY([Key]))",
                      "CREATE TABLE AutoConnectionCategoriesItems ([Key] INT NOT NULL, [SubKey] INT NOT NULL,[RunName] VARCHAR(64), [Description] INT,PRIMARY KEY([Key],[SubKey]))",
                      "CREATE TABLE AutoConnectionCategoriesItemsDesc ([Key] INT NOT NULL,[SubKey] INT NOT NULL,[RunName] VARCHAR(64),[ConnectionZone] INT,[ModelRolesSet] INT,PRIMARY KEY([Key],[SubKey]))",
                      "CREATE TABLE AutoConnectionConfig ([Key] INT NOT NULL,[RunName] VARCHAR(64), [Category] INT, [InputSet] INT, [InputSetConds] INT, [RuleInternalName] VARCHAR(64), [ObjectsOrderForJoints] INT, [OwnerText] VARCHAR(15),PRIMARY KEY([Key]))",
                      "CREATE TABLE AutoConnectionGeomConditions ([Key] INT NOT NULL, [RunName] VARCHAR(64), [CondType] INT, [RelativePosition] INT, [MainMemberConnection] INT, [StartAngle] FLOAT(53), [EndAngle] FLOAT(53), [OwnerText] VARCHAR(15),PRIMARY KEY([Key]))",
                      "CREATE TABLE AutoConnectionInputObjectCondItems ([Key] INT NOT NULL,[SubKey] INT NOT NULL,[ObjectSubKey1] INT,[ObjectSubKey2] INT,[ObjectSubKey3] INT,[Condition] INT,PRIMARY KEY([Key],[SubKey]))",
                      "CREATE TABLE AutoConnectionInputObjectCondSet ([Key] INT NOT NULL,[RunName] VARCHAR(64),[OwnerText] VARCHAR(15),[Items] INT,PRIMARY KEY([Key]))",
                      "CREATE TABLE AutoConnectionInputObjects ([Key] INT NOT NULL,[RunName] VARCHAR(64),[ObjectType] INT,[ObjectSpecific] VARCHAR(64),PRIMARY KEY([Key]))",
                      "CREATE TABLE AutoConnectionInputSet ([Key] INT NOT NULL,[RunName] VARCHAR(64),[OwnerText] VARCHAR(15),[Items] INT,[Item1] INT,[Item2] INT,[Item3] INT,[Item4] INT,[Item5] INT,[Item6] INT,[Item7] INT,PRIMARY KEY([Key]))",
                      "CREATE TABLE AutoConnectionModelRoles ([Key] INT NOT NULL,[RunName] VARCHAR(64),[Items] INT,PRIMARY KEY([Key]))",
                      "CREATE TABLE AutoConnectionModelRolesItems ([Key] INT NOT NULL,[SubKey] INT NOT NULL,[ModelRole] VARCHAR(64),PRIMARY KEY([Key],[SubKey]))",
                      "CREATE TABLE AutoConnectionObjectsOrderForJoints ([Key] INT NOT NULL,[RunName] VARCHAR(64),[ObjNr] INT,[Obj1] INT,[Obj2] INT,[Obj3] INT,[Obj4] INT,PRIMARY KEY([Key]))",
                      "CREATE TABLE AutoConnectionProfiles ([Key] INT NOT NULL,[RunName] VARCHAR(64),[UsedForFiltering] INT,[Owner] VARCHAR(15),PRIMARY KEY([Key]))",
                      "CREATE TABLE AutoConnectionRuleSettingsGeneral ([Key] INT NOT NULL,[RuleInternalName] VARCHAR(64),[RuleParamKey] INT,[OwnerText] VARCHAR(15),PRIMARY KEY([Key]))",
                      "CREATE TABLE AutoConnectionRuleSettingsProfiles ([Key] INT NOT NULL,[Profile] INT,[RuleInternalName] VARCHAR(64),[RuleParamKey] INT,[OwnerText] VARCHAR(15),PRIMARY KEY([Key]))",
                      "CREATE TABLE AutoConnectionRuleSettingsCategories ([Key] INT NOT NULL,[Category] INT,[RuleInternalName] VARCHAR(64),[RuleParamKey] INT,[OwnerText] VARCHAR(15),PRIMARY KEY([Key]))",
                      "CREATE TABLE AutoConnectionRuleSettingsConfigurations ([Key] INT NOT NULL,[Category] INT,[InputSet] INT,[InputSetConds] INT,[RuleInternalName] VARCHAR(64),[RuleParamKey] INT,[OwnerText] VARCHAR(15),PRIMARY KEY([Key]))"
                      };

        /// <summary>
        /// Returns false when eDb is eProjectActive and no dbFile is given, when the name matches
        /// no statement, or when opening or executing throws a SystemException. It returns true
        /// once the statement has run. A given dbFile takes precedence over eDb when choosing the
        /// connection.
        /// </summary>
        public static bool createTable(string tableName, eDatabase eDb = eDatabase.eProjectActive, DbFile dbFile = null)
        {
            if ((eDb == eDatabase.eProjectActive) && (dbFile == null)) return false;

            string strSqlCreate = null;
            string strCommand = "CREATE TABLE " + tableName + " (";

            foreach (string strSqlTable in m_strSqlCreateAutoConnectionTables)
            {
                // The prefix includes the opening parenthesis, so "AutoConnectionCategories" does
                // not match the statement for AutoConnectionCategoriesItems. The match ignores
                // case.
                if (strSqlTable.StartsWith(strCommand, StringComparison.InvariantCultureIgnoreCase))
                {
                    strSqlCreate = strSqlTable;
                    break;
                }
            }

            if (strSqlCreate == null) return false;

            try
            {
                IDatabase db = DatabaseFactory.CreateDatabase();
                // The using block closes the connection even when ExecuteNonQuery throws.
                using (DbConnection conn = dbFile == null ? db.CreateConnection(eDb) : db.CreateConnection(dbFile))
                {
                    conn.Open();

                    using (DbCommand command = db.CreateCommand(strSqlCreate, conn))
                    {
                        command.ExecuteNonQuery();
                    }
                    conn.Close();
                }
            }
            catch (SystemException)
            {
                // Any failure to connect or execute becomes false, so the caller cannot tell an
                // existing table apart from a connection error.
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// utility class for a complete deep copy (and delete) of AutoConnection Configurations
    /// One can write or delete all these sub-rows from one class. 
    /// contained classes can not yet be accessed to perform copy/delete/list of CatItems
    /// </summary>
    class DeepCopy
    {
        /// <summary>
        /// Category chosen by loadCategDepends. writeCategDepends and
        /// deleteCategDependsNotUsedByOther use it, so that load must come first.
        /// </summary>
        CategoryDeepCopy m_CategRow;
        /// <summary>
        /// Categories collected by loadProfileDepends. The array grows across calls until
        /// resetCategories empties it.
        /// </summary>
        CategoryDeepCopy[] m_Categories;
        /// <summary>
        /// The lists are static, so each new DeepCopy replaces them, and they then reflect the
        /// source passed to the latest constructor.
        /// </summary>
        public DeepCopy(ref dsAdvanceRepo source)
        {
            m_Categories = new CategoryDeepCopy[0];

            // Access each table once
            ConfigDeepCopy.m_InputSet = new ArrayList();
            foreach (DataRow row in source.AutoConnectionInputSet.Rows)
            {
                // Deleted rows are skipped because reading their current column values throws.
                if (row.RowState == DataRowState.Deleted)
                    continue; // skip deleted rows  
                InputSetDeepCopy newItem = new InputSetDeepCopy(row);
                newItem.loadDepends(ref source);
                ConfigDeepCopy.m_InputSet.Add(newItem);
            }

            ConfigDeepCopy.m_CondSet = new ArrayList();
            foreach (DataRow row in source.AutoConnectionInputObjectCondSet.Rows)
            {
                if (row.RowState == DataRowState.Deleted)
                    continue; // skip deleted rows  
                InputObjectCondSetDeepCopy newItem = new InputObjectCondSetDeepCopy(row);
                newItem.loadDepends(ref source);
                ConfigDeepCopy.m_CondSet.Add(newItem);
            }

            ConfigDeepCopy.m_ObjectsOrder = new ArrayList();
            foreach (DataRow row in source.AutoConnectionObjectsOrderForJoints.Rows)
            {
                if (row.RowState == DataRowState.Deleted)
                    continue; // skip deleted rows  
                ObjectsOrderForJointsDeepCopy newItem = new ObjectsOrderForJointsDeepCopy(row);
                ObjectsOrderForJointsDeepCopy.loadDepends(ref source);
                ConfigDeepCopy.m_ObjectsOrder.Add(newItem);
            }

        }

        /// <summary>
        /// Mandatory before you can start a series of deep copies
        /// </summary>
        public void resetCategories()
        {
            m_Categories = new CategoryDeepCopy[0];
        }

        /// <summary>
        /// Replaces any earlier category and returns the 1 or 0 from CategoryDeepCopy.loadDepends.
        /// </summary>
        public int loadCategDepends(int nCategKey, ref dsAdvanceRepo source)
        {
            DataRow acRow = dbReaderUtility.FindByKey(source.AutoConnectionCategories, nCategKey);
            m_CategRow = new CategoryDeepCopy(acRow);
            return m_CategRow.loadDepends(ref source);
        }

        /// <summary>
        /// Passing null keeps the source profile's RunName, so ProfilesDeepCopy reuses a
        /// destination profile of that name or adds one. Returns the new category key.
        /// </summary>
        public int writeCategDepends(ref dsAdvanceRepo dest, string CategRunName)
        {
            int nProfileKey;
            return m_CategRow.writeDepends(ref dest, CategRunName, null, out nProfileKey);
        }

        /// <summary>
        /// mandatory to delete the original if you are moving data
        /// </summary>
        /// <returns></returns>
        public int deleteCategDependsNotUsedByOther(ref dsAdvanceRepo dest)
        {
            return m_CategRow.deleteDependsNotUsedByOther(ref dest);
        }

        /// <summary>
        /// Adds every live category whose Profile equals profileKey, so writing reproduces the
        /// whole profile. The result is 1 only if every category loaded. Calling this twice without
        /// resetCategories adds the same categories twice.
        /// </summary>
        public int loadProfileDepends(int profileKey, ref dsAdvanceRepo source)
        {
            int res = 1;

            // goog idea to find all categories, because we want to duplicate the hierarchy
            foreach (DataRow categRow in source.AutoConnectionCategories.Rows)
            {
                if (categRow.RowState == DataRowState.Deleted)
                    continue; // skip deleted rows  
                if ((int)categRow["Profile"] == profileKey)
                {
                    // The array grows by one per match; for example, three matches give length 3,
                    // with each newItem placed in the last slot.
                    Array.Resize(ref m_Categories, m_Categories.Length + 1);
                    CategoryDeepCopy newItem = new CategoryDeepCopy(categRow);
                    res &= newItem.loadDepends(ref source);
                    m_Categories[m_Categories.Length - 1] = newItem;
                }
            }
            return res;
        }
        /// <summary>
        /// Each category is written with ProfileRunName. The first write adds the profile if no row
        /// of that name exists, and later writes find it by name, so all copies share one profile
        /// key, which is returned. With no categories loaded, the result is -1.
        /// </summary>
        public int writeProfileDepends(ref dsAdvanceRepo dest, string ProfileRunName)
        {
            int nProfileKey = -1;
            foreach (CategoryDeepCopy categ in m_Categories)
            {
                categ.writeDepends(ref dest, null, ProfileRunName, out nProfileKey);
            }
            return nProfileKey;
        }

        public int deleteProfileDependsNotUsedByOther(ref dsAdvanceRepo dest)
        {
            // Returns the result of the last category's delete, or 1 when no categories are
            // loaded.
            int res = 1;
            foreach (CategoryDeepCopy categ in m_Categories)
            {
                res = categ.deleteDependsNotUsedByOther(ref dest);
            }
            return res;
        }

    }
}
