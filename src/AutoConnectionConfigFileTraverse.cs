using System;
using System.Data;
using System.Windows.Forms;
using System.Collections;

namespace Autodesk.AdvanceSteel.AutoConnectionConfig
{
    /*
  High level classes which load data from database and write data from database into buffer tables
  */

    internal class ModelRolesSetDeepCopy
    {
        /// <summary>
        /// The source row. Its "Items" column holds the key of the item set.
        /// </summary>
        private DataRow m_MyRow;
        private ModelRolesSetItemsDeepCopySet m_ModelRolesSet;

        public ModelRolesSetDeepCopy(DataRow row)
        {
            m_ModelRolesSet = new ModelRolesSetItemsDeepCopySet();
            m_MyRow = row;
        }

        /// <summary>
        /// Load all rows from database that the current row depends
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public int loadDepends(ref dsAdvanceRepo source)
        {
            int nRes = 1;
            // The "Items" column holds the set key used to find the item rows.
            nRes = m_ModelRolesSet.loadDepends((int)m_MyRow["Items"], ref source);
            return nRes;
        }

        /// <summary>
        /// Marks dependencies rows as deleted if they are not used by other rows.
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public int deleteDependsNotUsedByOther(ref dsAdvanceRepo source)
        {
            int nRes = 1;
            // Item rows are deleted before the set row. A set row that is already deleted is
            // skipped, so calling this twice is harmless.
            if (m_MyRow.RowState != DataRowState.Deleted)
            {
                // The result of deleting the items is returned. The set row is deleted whatever
                // that result is.
                nRes = m_ModelRolesSet.deleteDependsNotUsedByOther(ref source);
                m_MyRow.Delete();
            }

            return nRes;
        }

        /// <summary>
        /// Writes all depends to destination database
        /// </summary>
        /// <param name="dest"></param>
        /// <returns></returns>
        public int writeDepends(ref dsAdvanceRepo dest)
        {
            // An existing destination row with the same RunName is reused. In that case the items
            // are not written, and the existing key is returned.
            int nKey = findKeyForMyData(ref dest);
            if (nKey == -1)
            {
                dbReaderUtility.getNextAvailableKey(dest.AutoConnectionModelRoles, out nKey);

                int nItemsKey = m_ModelRolesSet.writeDepends(ref dest);

                dbReaderUtility.AddAutoConnectionModelRolesRow(dest.AutoConnectionModelRoles,
                    nKey, (string)m_MyRow["RunName"], nItemsKey);
            }

            return nKey;
        }

        /// <summary>
        /// Matches on RunName only. The first non-deleted row with the same name wins.
        /// </summary>
        public int findKeyForMyData(ref dsAdvanceRepo dest)
        {
            int nKey = -1;

            DataTable destTable = dest.AutoConnectionModelRoles;
            if (destTable == null)
                return nKey;

            for (int i = 0; i < destTable.Rows.Count; i++)
            {
                DataRow row = destTable.Rows[i];
                // Rows marked deleted earlier in the same copy are skipped, so a name freed by a
                // deletion gets a new key instead of the deleted one.
                if (row.RowState != DataRowState.Deleted)
                {
                    //gasesc randul respectiv in propria stare
                    if ((string)row["RunName"] == (string)m_MyRow["RunName"])
                    {
                        nKey = (int)row["Key"];
                        break;
                    }
                }
            }

            return nKey;
        }
    }

    /// <summary>
    /// Holds the item rows that share one Key in AutoConnectionModelRolesItems.
    /// </summary>
    internal class ModelRolesSetItemsDeepCopySet
    {
        /*
        The items from the set
        */
        private ArrayList m_ItemsChild;

        public ModelRolesSetItemsDeepCopySet()
        {
            m_ItemsChild = new ArrayList();
        }

        /// <summary>
        /// Loads all dependencies
        /// </summary>
        /// <param name="nKey">the set to load</param>
        /// <param name="source">the database</param>        
        /// <returns></returns>
        public int loadDepends(int nKey, ref dsAdvanceRepo source)
        {
            int nRes = 1;

            DataTable ModelRolesSetItemsTable = source.AutoConnectionModelRolesItems;
            if (ModelRolesSetItemsTable == null)
                nRes = 0;

            // The loop stops at the first child that fails to load. Children that loaded before it
            // stay in the list.
            for (int i = 0; (i < ModelRolesSetItemsTable.Rows.Count) && (nRes != 0); i++)
            {
                DataRow currentRow = ModelRolesSetItemsTable.Rows[i];
                if (currentRow.RowState != DataRowState.Deleted &&
                    ((int)currentRow["Key"] == nKey))
                {
                    ModelRolesSetItemsDeepCopy item = new ModelRolesSetItemsDeepCopy(currentRow);
                    nRes &= ModelRolesSetItemsDeepCopy.loadDepends(ref source);

                    m_ItemsChild.Add(item);
                }
            }

            return nRes;
        }

        /// <summary>
        /// Marks dependencies rows as deleted in destination.
        /// This works only if the current object is deleted itself
        /// </summary>
        /// <param name="source"></param>        
        /// <returns></returns>
        public int deleteDependsNotUsedByOther(ref dsAdvanceRepo source)
        {
            int nRes = 1;
            foreach (object obj in m_ItemsChild)
            {
                ModelRolesSetItemsDeepCopy objRow = (ModelRolesSetItemsDeepCopy)obj;
                objRow.deleteDependsNotUsedByOther(ref source);
            }

            return nRes;
        }

        /// <summary>
        /// Writes all info to destination database if it doesn't exists
        /// </summary>
        /// <param name="dest">the database</param>        
        /// <returns></returns>
        public int writeDepends(ref dsAdvanceRepo dest)
        {
            // findKeyForMyData always returns -1, so a model roles item set is never reused. Each
            // write adds a new set.
            int mynKey = findKeyForMyData(ref dest);
            if (mynKey == -1)
            {
                // One key is allocated for the whole set. Every item row shares it and is told
                // apart by its copied SubKey, so a set of three items gives three rows with the
                // same Key and SubKeys taken from the source.
                dbReaderUtility.getNextAvailableKeyWithSubKey(dest.AutoConnectionModelRolesItems, out mynKey);
                for (int i = 0; i < m_ItemsChild.Count; i++)
                {
                    ((ModelRolesSetItemsDeepCopy)m_ItemsChild[i]).writeDepends(mynKey, ref dest);
                }
            }

            return mynKey;
        }

        /// <summary>
        /// The set doesn't have pkey to search for
        /// </summary>
        /// <param name="dest"></param>
        /// <returns></returns>
        public static int findKeyForMyData(ref dsAdvanceRepo dest)
        {
            return -1;
        }
    }

    /// <summary>
    /// Wraps one model role item row. It has no dependencies of its own.
    /// </summary>
    internal class ModelRolesSetItemsDeepCopy
    {
        //item row
        private DataRow m_ModelRolesRow;

        public ModelRolesSetItemsDeepCopy(DataRow row)
        {
            m_ModelRolesRow = row;
        }

        /// <summary>
        /// Loads all dependencies
        /// </summary>        
        /// <param name="source">the database</param>        
        /// <returns></returns>
        public static int loadDepends(ref dsAdvanceRepo source)
        {
            //nothing
            return 1;
        }

        /// <summary>
        /// Marks dependencies rows as deleted in destination.
        /// This works only if the current object is deleted itself
        /// </summary>
        /// <param name="source"></param>        
        /// <returns></returns>
        public int deleteDependsNotUsedByOther(ref dsAdvanceRepo source)
        {
            int nRes = 1;
            if (m_ModelRolesRow.RowState != DataRowState.Deleted)
              m_ModelRolesRow.Delete();

            return nRes;

        }

        /// <summary>
        /// Writes all info to destination database
        /// </summary>
        /// <param name="dest">the database</param>        
        /// <returns></returns>
        public int writeDepends(int nKey, ref dsAdvanceRepo dest)
        {
            dbReaderUtility.AddAutoConnectionModelRolesItemsRow(dest.AutoConnectionModelRolesItems, nKey,
                (int)m_ModelRolesRow["SubKey"], (string)m_ModelRolesRow["ModelRole"]);

            return nKey;
        }
    }

    /// <summary>
    /// Copies one config row together with its input set, condition set, object order and parameter
    /// rows.
    /// </summary>
    internal class ConfigDeepCopy
    {
        //the config row
        private DataRow m_MyRow;

        //the input set
        private InputSetDeepCopy m_MyInputSet;

        //the input object cond
        private InputObjectCondSetDeepCopy m_MyCondSet;

        //the objects order
        private ObjectsOrderForJointsDeepCopy m_MyObjectsOrder;

        //all initial sets links such that from InputSet table I can load if they were already loaded
        public static ArrayList m_InputSet;
        public static ArrayList m_CondSet;
        public static ArrayList m_ObjectsOrder;

        private ParamSetDeepCopy m_ParamSet;

        public ConfigDeepCopy(DataRow Row)
        {
            m_MyRow = Row;
        }

        /// <summary>
        /// Load all rows from database that the current row depends
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public int loadDepends(ref dsAdvanceRepo source)
        {
            int nRes = 1;
            //load the input set
            DataRow myInputSetRow = dbReaderUtility.FindByKey(source.AutoConnectionInputSet, (int)m_MyRow["InputSet"]);
            m_MyInputSet = new InputSetDeepCopy(myInputSetRow);
            nRes &= m_MyInputSet.loadDepends(ref source);

            //load the input obj cond
            DataRow myInputObjCondRow = dbReaderUtility.FindByKey(source.AutoConnectionInputObjectCondSet, (int)m_MyRow["InputSetConds"]);
            m_MyCondSet = new InputObjectCondSetDeepCopy(myInputObjCondRow);
            nRes &= m_MyCondSet.loadDepends(ref source);

            DataRow myObjectsOrdRow = dbReaderUtility.FindByKey(source.AutoConnectionObjectsOrderForJoints, (int)m_MyRow["ObjectsOrderForJoints"]);
            m_MyObjectsOrder = new ObjectsOrderForJointsDeepCopy(myObjectsOrdRow);
            // The order has no children. The static call always returns 1.
            nRes &= ObjectsOrderForJointsDeepCopy.loadDepends(ref source);

            // The parameter set is loaded only when the input set, condition set and object order
            // all returned 1. Otherwise m_ParamSet stays null and writeDepends cannot use it.
            if (nRes == 1)
            {
                m_ParamSet = new ParamSetDeepCopy((string)m_MyRow["RuleInternalName"], (int)m_MyRow["Key"]);
                nRes &= m_ParamSet.loadDepends(ref source);
            }

            return nRes;
        }

        /// <summary>
        /// Marks dependencies rows as deleted if they are not used by other rows.
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public int deleteDependsNotUsedByOther(ref dsAdvanceRepo source, int categKey)
        {

            int nRes = 1;

            // The config row goes, then the input set, condition set and order that no config of
            // another category uses, and the config's parameter rows.
            if (m_MyRow.RowState != DataRowState.Deleted)
                m_MyRow.Delete();
            m_MyInputSet.deleteDependsNotUsedByOther(ref source, categKey);
            m_MyCondSet.deleteDependsNotUsedByOther(ref source, categKey);
            m_MyObjectsOrder.deleteDependsNotUsedByOther(ref source, categKey);
            m_ParamSet.deleteDependsNotUsedByOther(ref source);


            return nRes;
        }

        /// <summary>
        /// Writes all depends to destination database
        /// </summary>
        /// <param name="dest"></param>
        /// <returns></returns>
        public int writeDepends(int nParentCategKey, ref dsAdvanceRepo dest)
        {
            int nKey = -1;

            // The static lists are shared by every ConfigDeepCopy. The first writeDepends call
            // writes every set in them and then clears them, so later calls skip this part.
            // Anything added to the lists after that is written only by a later call.
            if (null != m_InputSet)
            {
                foreach (InputSetDeepCopy inpSet in m_InputSet)
                {
                    inpSet.writeDepends(ref dest);
                }
                m_InputSet.Clear();

            }

            if (null != m_CondSet)
            {
                foreach (InputObjectCondSetDeepCopy cond in m_CondSet)
                {
                    cond.writeDepends(ref dest);
                }
                m_CondSet.Clear();
            }



            if (null != m_ObjectsOrder)
            {
                foreach (ObjectsOrderForJointsDeepCopy inpSetCond in m_ObjectsOrder)
                {
                    inpSetCond.writeDepends(ref dest);
                }
                m_ObjectsOrder.Clear();
            }

            // findKeyForMyData always returns -1, so every config copied gets a new key and a new
            // row, even when the destination already holds one with the same RunName.
            nKey = findKeyForMyData(ref dest);
            if (nKey == -1)
            {
                dbReaderUtility.getNextAvailableKey(dest.AutoConnectionConfig, out nKey);

                // The child sets are written before the config row because
                // AddAutoConnectionConfigRow needs their destination keys. Each one either reuses
                // an existing row with the same RunName or gets a new key.
                int nInpSetKey = m_MyInputSet.writeDepends(ref dest);
                int nInpSetCondsKey = m_MyCondSet.writeDepends(ref dest);
                int nObjectsOrderKey = m_MyObjectsOrder.writeDepends(ref dest);
                // The parameter rows are keyed by the new config key, so they must be written
                // after nKey has been allocated. m_ParamSet is null when loadDepends stopped
                // before creating it.
                m_ParamSet.writeDepends(nKey, ref dest);

                string owner;
                // The owner is taken from the current connection's owner key, not from the source
                // row.
                owner = dbReaderUtility.ODBCOwnerKey;

                dbReaderUtility.AddAutoConnectionConfigRow(dest.AutoConnectionConfig,
                    nKey, (string)m_MyRow["RunName"], nParentCategKey,
                    nInpSetKey, nInpSetCondsKey, (string)m_MyRow["RuleInternalName"],
                    nObjectsOrderKey, owner
                    );
            }

            return nKey;
        }

        public static int findKeyForMyData(ref dsAdvanceRepo dest)
        {
            return -1;
        }
    }

    /// <summary>
    /// Copies an input set whose items are stored as key columns Item1 to Item7 in the set row.
    /// </summary>
    internal class InputSetDeepCopy
    {
        //the row which this has load info from
        private DataRow m_MyRow;


        /*
        The items of the set from original database as rows from table AutoConnectionInputObjects
        */
        private ArrayList m_InputObjects;

        public InputSetDeepCopy(DataRow row)
        {

            m_InputObjects = new ArrayList();
            m_MyRow = row;
        }

        /// <summary>
        /// Loads all dependencies
        /// </summary>
        /// <param name="source">the database</param>        
        /// <returns></returns>
        public int loadDepends(ref dsAdvanceRepo source)
        {
            int nRes = 1;

            // The "Items" column controls how many of the item columns Item1 to Item7 are read.
            for (int i = 0; (i < (int)m_MyRow["Items"]) && (nRes == 1); i++)
            {
                int nItemKey = -1;

                if (i == 0)
                    nItemKey = (int)m_MyRow["Item1"];
                else
                    if (i == 1)
                    nItemKey = (int)m_MyRow["Item2"];
                else
                        if (i == 2)
                    nItemKey = (int)m_MyRow["Item3"];
                else
                            if (i == 3)
                    nItemKey = (int)m_MyRow["Item4"];
                else
                                if (i == 4)
                    nItemKey = (int)m_MyRow["Item5"];
                else
                                    if (i == 5)
                    nItemKey = (int)m_MyRow["Item6"];
                else
                                        if (i == 6)
                    nItemKey = (int)m_MyRow["Item7"];

                DataTable InputObjectsTable = source.AutoConnectionInputObjects;
                if (InputObjectsTable != null)
                {
                    InputObjectsDeepCopy item = new InputObjectsDeepCopy(dbReaderUtility.FindByKey(InputObjectsTable, nItemKey));
                    nRes &= InputObjectsDeepCopy.loadDepends(ref source);

                    m_InputObjects.Add(item);
                }
            }

            return nRes;
        }

        /// <summary>
        ///  Marks dependencies rows as deleted if they are not used by other rows.
        /// </summary>
        /// <param name="source"></param>        
        /// <returns></returns>
        public int deleteDependsNotUsedByOther(ref dsAdvanceRepo source, int categKey)
        {

            int nRes = 1;

            // The input set is deleted only if no config in the category given by categKey depends
            // on it, according to hasDependencies. Its input object rows are never deleted here.
            if (m_MyRow.RowState != DataRowState.Deleted &&
                !dbReaderUtility.hasDependencies(source.AutoConnectionConfig, "InputSet",
                (int)m_MyRow["Key"], "Category", categKey, source.Dsn, source.DBFile))
                m_MyRow.Delete();

            return nRes;
        }

        /// <summary>
        /// Writes all depends to destination database
        /// </summary>
        /// <param name="dest"></param>        
        /// <returns></returns>
        public int writeDepends(ref dsAdvanceRepo dest)
        {
            int nKey = -1;

            nKey = findKeyForMyData(ref dest);
            if (nKey == -1)
            {//dalca nu exista voi scrie tot
                // The destination row has seven item slots. Slots beyond the number of loaded
                // objects are filled with -1, so a set with two objects writes its two keys
                // followed by five -1 values.
                int[] nItemsKey = { -1, -1, -1, -1, -1, -1, -1 };
                for (int i = 0; i < 7; i++)
                {
                    if (i < m_InputObjects.Count)
                    {

                        int nItKey = ((InputObjectsDeepCopy)m_InputObjects[i]).writeDepends(ref dest);
                        nItemsKey[i] = nItKey;
                    }
                    else
                    {
                        nItemsKey[i] = -1;
                    }

                }

                // The set key is allocated after the items are written. Item writes only add rows
                // to AutoConnectionInputObjects, so this table's next key is not affected.
                dbReaderUtility.getNextAvailableKey(dest.AutoConnectionInputSet, out nKey);

                string ownerKey;

                ownerKey = dbReaderUtility.ODBCOwnerKey;

                // The source "Items" count is copied unchanged. It matches the filled slots only
                // when every item was loaded.
                dbReaderUtility.AddAutoConnectionInputSetRow(dest.AutoConnectionInputSet,
                    nKey, (string)m_MyRow["RunName"], ownerKey, (int)m_MyRow["Items"],
                    nItemsKey[0], nItemsKey[1], nItemsKey[2], nItemsKey[3], nItemsKey[4], nItemsKey[5], nItemsKey[6]);
            }

            return nKey;
        }

        /// <summary>
        /// Finds a key in destination database based on current instance
        /// </summary>
        /// <param name="dest"></param>
        /// <returns></returns>
        public int findKeyForMyData(ref dsAdvanceRepo dest)
        {
            int nKey = -1;

            DataTable destTable = dest.AutoConnectionInputSet;
            if (destTable == null)
                return nKey;

            for (int i = 0; i < destTable.Rows.Count; i++)
            {
                DataRow row = destTable.Rows[i];
                if (row.RowState != DataRowState.Deleted)
                {
                    if ((string)row["RunName"] == (string)m_MyRow["RunName"])
                    {
                        nKey = (int)row["Key"];
                        break;
                    }
                }
            }

            return nKey;
        }
    }

    /// <summary>
    /// Copies one input object row. Rows are shared by name across sets.
    /// </summary>
    internal class InputObjectsDeepCopy
    {
        //the current row
        private DataRow m_MyRow;

        public InputObjectsDeepCopy(DataRow Row)
        {
            m_MyRow = Row;

        }

        /// <summary>
        /// Loads all dependencies
        /// </summary>
        /// <param name="source">the database</param>        
        /// <returns></returns>
        public static int loadDepends(ref dsAdvanceRepo source)
        {
            return 1;
        }

        /// <summary>
        /// Marks dependencies rows as deleted in destination.
        /// </summary>
        /// <param name="source"></param>        
        /// <returns></returns>
        public static int deleteDependsNotUsedByOther(ref dsAdvanceRepo source)
        {
            return 1;
        }

        /// <summary>
        /// Writes all depends to destination database
        /// </summary>
        /// <param name="dest">the database</param>        
        /// <returns></returns>
        public int writeDepends(ref dsAdvanceRepo dest)
        {
            int nKey = -1;
            nKey = findKeyForMyData(ref dest);
            if (nKey == -1)
            {
                dbReaderUtility.getNextAvailableKey(dest.AutoConnectionInputObjects, out nKey);
                // ObjectType and ObjectSpecific are copied as they are. Only the Key changes.
                dbReaderUtility.AddAutoConnectionInputObjectsRow(dest.AutoConnectionInputObjects, nKey,
                    (string)m_MyRow["RunName"], (int)m_MyRow["ObjectType"], (string)m_MyRow["ObjectSpecific"]);
            }

            return nKey;
        }

        /// <summary>
        /// Finds a key in destination database based on current instance
        /// </summary>
        /// <param name="dest"></param>
        /// <returns></returns>
        public int findKeyForMyData(ref dsAdvanceRepo dest)
        {
            int nKey = -1;

            DataTable destTable = dest.AutoConnectionInputObjects;
            if (destTable == null)
                return nKey;

            for (int i = 0; i < destTable.Rows.Count; i++)
            {
                DataRow row = destTable.Rows[i];

                // object.Equals also compares DBNull values. The string casts used by the other
                // matchers would throw on a null RunName.
                if (row.RowState != DataRowState.Deleted &&
                    object.Equals(row["RunName"], m_MyRow["RunName"]))
                {
                    {
                        nKey = (int)row["Key"];
                        break;
                    }
                }
            }

            return nKey;
        }
    }

    /// <summary>
    /// Copies a condition set. Its items are stored in a separate table under the set key.
    /// </summary>
    internal class InputObjectCondSetDeepCopy
    {
        //the current row
        private DataRow m_MyRow;


        /*
        The items from the set
        */
        private InputObjectCondItemsDeepCopySet m_ItemsSet;

        public InputObjectCondSetDeepCopy(DataRow Row)
        {
            m_MyRow = Row;
            m_ItemsSet = new InputObjectCondItemsDeepCopySet();
        }

        /// <summary>
        /// Loads all dependencies
        /// </summary>
        /// <param name="source">the database</param>
        /// <returns></returns>
        public int loadDepends(ref dsAdvanceRepo source)
        {
            // Masking with 1 makes any nonzero odd result count as success, and any even result as
            // failure.
            return 1 & m_ItemsSet.loadDepends((int)m_MyRow["Items"], ref source);
        }

        /// <summary>
        /// Marks dependencies rows as deleted if they are not used by other rows.
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public int deleteDependsNotUsedByOther(ref dsAdvanceRepo source, int categKey)
        {
            int nRes = 1;
            // The condition set is checked the same way as the input set. Its items and their
            // geometric conditions are deleted only when the set itself is removed.
            if (m_MyRow.RowState != DataRowState.Deleted &&
                !dbReaderUtility.hasDependencies(source.AutoConnectionConfig, "InputSetConds",
                (int)m_MyRow["Key"], "Category", categKey, source.Dsn, source.DBFile))
            {
                nRes = m_ItemsSet.deleteDependsNotUsedByOther(ref source);
                m_MyRow.Delete();
            }
            return nRes;
        }

        /// <summary>
        /// Writes all depends to destination database
        /// </summary>
        /// <param name="dest"></param>
        /// <returns></returns>
        public int writeDepends(ref dsAdvanceRepo dest)
        {
            int nKey = -1;

            nKey = findKeyForMyData(ref dest);
            if (nKey == -1)
            {
                dbReaderUtility.getNextAvailableKey(dest.AutoConnectionInputObjectCondSet, out nKey);

                int nSubKey = m_ItemsSet.writeDepends(ref dest);

                string ownerKey;

                ownerKey = dbReaderUtility.ODBCOwnerKey;

                dbReaderUtility.AddAutoConnectionInputObjectCondSetRow(dest.AutoConnectionInputObjectCondSet,
                    nKey, (string)m_MyRow["RunName"], ownerKey, nSubKey);
            }

            return nKey;
        }

        /// <summary>
        /// Finds a key in destination database based on current instance
        /// </summary>
        /// <param name="dest"></param>
        /// <returns></returns>
        public int findKeyForMyData(ref dsAdvanceRepo dest)
        {
            int nKey = -1;

            DataTable destTable = dest.AutoConnectionInputObjectCondSet;
            if (destTable == null)
                return nKey;

            for (int i = 0; i < destTable.Rows.Count; i++)
            {
                DataRow row = destTable.Rows[i];
                if (row.RowState != DataRowState.Deleted)
                {
                    if ((string)row["RunName"] == (string)m_MyRow["RunName"])
                    {
                        nKey = (int)row["Key"];
                        break;
                    }
                }
            }

            return nKey;
        }
    }

    /// <summary>
    /// Holds the condition items sharing one set Key.
    /// </summary>
    internal class InputObjectCondItemsDeepCopySet
    {

        /*
        The items from the set
        */
        private ArrayList m_ItemsChild;

        public InputObjectCondItemsDeepCopySet()
        {

            m_ItemsChild = new ArrayList();
        }

        /// <summary>
        /// Load all dependnecies
        /// </summary>
        /// <param name="nKey">the set to load</param>
        /// <param name="source">the database</param>        
        /// <returns></returns>
        public int loadDepends(int nKey, ref dsAdvanceRepo source)
        {
            int nRes = 1;

            DataTable ObjCondItemsTable = source.AutoConnectionInputObjectCondItems;

            if (ObjCondItemsTable == null)
                nRes = 0;

            // Only non-deleted rows whose Key equals the set key belong to this set, so an empty
            // set loads no children and returns 1.
            for (int i = 0; (i < ObjCondItemsTable.Rows.Count) && (nRes != 0); i++)
            {
                DataRow currentRow = ObjCondItemsTable.Rows[i];
                if (currentRow.RowState != DataRowState.Deleted &&
                    ((int)currentRow["Key"] == nKey))
                {
                    InputObjectCondItemsDeepCopy item = new InputObjectCondItemsDeepCopy(currentRow);
                    nRes &= item.loadDepends(ref source);

                    m_ItemsChild.Add(item);
                }
            }

            return nRes;
        }

        /// <summary>
        /// Marks dependencies rows as deleted in destination.
        /// This works only if the current object is deleted itself
        /// </summary>
        /// <param name="source"></param>        
        /// <returns></returns>
        public int deleteDependsNotUsedByOther(ref dsAdvanceRepo source)
        {
            int nRes = 1;
            foreach (object obj in m_ItemsChild)
            {
                InputObjectCondItemsDeepCopy objCheck = (InputObjectCondItemsDeepCopy)obj;
                nRes = objCheck.deleteDependsNotUsedByOther(ref source);
            }

            return nRes;
        }

        /// <summary>
        /// Writes all info to destination database
        /// </summary>
        /// <param name="dest">the database</param>        
        /// <returns></returns>
        public int writeDepends(ref dsAdvanceRepo dest)
        {
            int mynKey = -1;
            mynKey = findKeyForMyData(ref dest);
            if (mynKey == -1)
            {
                // Condition item sets are never matched in the destination. Each write allocates a
                // new set key that all item rows share.
                dbReaderUtility.getNextAvailableKeyWithSubKey(dest.AutoConnectionInputObjectCondItems, out mynKey);
                for (int i = 0; i < m_ItemsChild.Count; i++)
                {
                    ((InputObjectCondItemsDeepCopy)m_ItemsChild[i]).writeDepends(mynKey, ref dest);
                }
            }

            return mynKey;
        }

        /// <summary>
        /// Finds the set in the destination database
        /// in this class is alway a new set
        /// </summary>
        /// <param name="dest"></param>
        /// <returns></returns>
        public static int findKeyForMyData(ref dsAdvanceRepo dest)
        {
            return -1;
        }
    }

    /// <summary>
    /// Copies one condition item, which links up to three object subkeys to a geometric condition.
    /// </summary>
    internal class InputObjectCondItemsDeepCopy
    {
        //row
        private DataRow m_MyRow;


        //dependencies
        private GeomConditionsDeepCopy m_GeomCond;

        public InputObjectCondItemsDeepCopy(DataRow Row)
        {
            m_MyRow = Row;
        }

        /// <summary>
        /// Load all dependnecies
        /// </summary>
        /// <param name="source">the database</param>    
        /// <returns></returns>    
        public int loadDepends(ref dsAdvanceRepo source)
        {
            int nRes = 1;

            DataTable geomCondTable = source.AutoConnectionGeomConditions;
            if (geomCondTable != null)
            {
                GeomConditionsDeepCopy geomCond = new GeomConditionsDeepCopy(dbReaderUtility.FindByKey(geomCondTable, (int)m_MyRow["Condition"]));
                nRes &= GeomConditionsDeepCopy.loadDepends(ref source);

                m_GeomCond = geomCond;
            }

            return nRes;
        }

        /// <summary>
        /// Marks dependencies rows as deleted in destination.
        /// This works only if the current object is deleted itself
        /// </summary>
        /// <param name="source"></param>        
        /// <returns></returns>
        public int deleteDependsNotUsedByOther(ref dsAdvanceRepo source)
        {
            int nRes = 1;

            if (m_MyRow.RowState != DataRowState.Deleted)
            {
                // The item's Key, which is its set key, is passed to the condition so
                // hasDependencies can apply it as the second column filter on the item table.
                nRes = m_GeomCond.deleteDependsNotUsedByOther(ref source, (int)m_MyRow["Key"]);
                m_MyRow.Delete();
            }
            return nRes;
        }

        /// <summary>
        /// Writes all info to destination database
        /// </summary>
        /// <param name="dest">the database</param>
        /// <returns></returns>
        public int writeDepends(int nAtKey, ref dsAdvanceRepo dest)
        {
            int nMyKey = -1;

            nMyKey = findKeyForMyData(ref dest);
            if (nMyKey == -1)
            {
                // The item row takes the set key passed in by its parent rather than a key of its
                // own. Only SubKey tells the rows apart.
                nMyKey = nAtKey;
                // The geometric condition is written first so its key, either reused by RunName or
                // newly allocated, can be stored in the item's Condition column.
                int nGeomCondKey = m_GeomCond.writeDepends(ref dest);
                dbReaderUtility.AddAutoConnectionInputObjectCondItemsRow(dest.AutoConnectionInputObjectCondItems, nMyKey,
                    (int)m_MyRow["SubKey"], (int)m_MyRow["ObjectSubKey1"], (int)m_MyRow["ObjectSubKey2"],
                    (int)m_MyRow["ObjectSubKey3"], nGeomCondKey);
            }

            return nMyKey;
        }

        /// <summary>
        /// Finds the set in the destination database
        /// in this class is alway a new set
        /// </summary>
        /// <param name="dest"></param>
        /// <returns></returns>
        public static int findKeyForMyData(ref dsAdvanceRepo dest)
        {
            return -1;
        }
    }

    /// <summary>
    /// Copies one geometric condition row, reused by RunName in the destination.
    /// </summary>
    internal class GeomConditionsDeepCopy
    {
        //the current row
        private DataRow m_MyRow;

        public GeomConditionsDeepCopy(DataRow Row)
        {
            m_MyRow = Row;
        }

        /// <summary>
        /// Loads all dependencies
        /// </summary>
        /// <param name="source">the database</param>        
        /// <returns></returns>
        public static int loadDepends(ref dsAdvanceRepo source)
        {
            return 1;
        }

        /// <summary>
        /// Marks dependencies rows as deleted in destination.
        /// </summary>
        /// <param name="source"></param>        
        /// <returns></returns>
        public int deleteDependsNotUsedByOther(ref dsAdvanceRepo source, int inputObjectCondItemKey)
        {
            int nRes = 1;
            // The condition row is removed only when hasDependencies reports no other references.
            // A row that is still in use stays in place.
            if (m_MyRow.RowState != DataRowState.Deleted &&
                !dbReaderUtility.hasDependencies(source.AutoConnectionInputObjectCondItems, "Condition",
                (int)m_MyRow["Key"], "Key", inputObjectCondItemKey, source.Dsn, source.DBFile))
                m_MyRow.Delete();

            return nRes;
        }

        /// <summary>
        /// Writes all info to destination database
        /// </summary>
        /// <param name="dest">the database</param>        
        /// <returns></returns>
        public int writeDepends(ref dsAdvanceRepo dest)
        {
            int nKey = -1;
            nKey = findKeyForMyData(ref dest);
            if (nKey == -1)
            {
                dbReaderUtility.getNextAvailableKey(dest.AutoConnectionGeomConditions, out nKey);

                string ownerKey;
                ownerKey = dbReaderUtility.ODBCOwnerKey;

                // The angles and flags are copied without change. Only the Key and owner come from
                // the destination.
                dbReaderUtility.AddAutoConnectionGeomConditionsRow(dest.AutoConnectionGeomConditions, nKey,
                    (string)m_MyRow["RunName"], (int)m_MyRow["CondType"], (int)m_MyRow["RelativePosition"],
                    (int)m_MyRow["MainMemberConnection"], (double)m_MyRow["StartAngle"], (double)m_MyRow["EndAngle"], ownerKey);
            }

            return nKey;
        }

        /// <summary>
        /// Finds a key in destination database based on current instance
        /// </summary>
        /// <param name="dest"></param>
        /// <returns></returns>
        public int findKeyForMyData(ref dsAdvanceRepo dest)
        {
            int nKey = -1;

            DataTable destTable = dest.AutoConnectionGeomConditions;
            if (destTable == null)
                return nKey;

            for (int i = 0; i < destTable.Rows.Count; i++)
            {
                DataRow row = destTable.Rows[i];
                if (row.RowState != DataRowState.Deleted)
                {
                    // RunName is compared as an object, so a DBNull name matches another DBNull
                    // name.
                    if (object.Equals(row["RunName"], m_MyRow["RunName"]))
                    {
                        nKey = (int)row["Key"];
                        break;
                    }
                }
            }

            return nKey;
        }
    }

    /// <summary>
    /// Copies one object order row, reused by RunName in the destination.
    /// </summary>
    internal class ObjectsOrderForJointsDeepCopy
    {
        //the current row
        private DataRow m_MyRow;
        public ObjectsOrderForJointsDeepCopy(DataRow Row)
        {
            m_MyRow = Row;
        }

        /// <summary>
        /// Loads all dependencies
        /// </summary>
        /// <param name="source">the database</param>       
        /// <returns></returns>
        public static int loadDepends(ref dsAdvanceRepo source)
        {
            return 1;
        }

        /// <summary>
        /// Marks dependencies rows as deleted if they are not used by other rows.
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public int deleteDependsNotUsedByOther(ref dsAdvanceRepo source, int categKey)
        {
            int nRes = 1;
            // The object order row is deleted only when no config in the category still references
            // it.
            if (m_MyRow.RowState != DataRowState.Deleted &&
                !dbReaderUtility.hasDependencies(source.AutoConnectionConfig, "ObjectsOrderForJoints",
                (int)m_MyRow["Key"], "Category", categKey, source.Dsn, source.DBFile))
                m_MyRow.Delete();

            return nRes;
        }

        /// <summary>
        /// Writes all depends to destination database
        /// </summary>
        /// <param name="dest"></param>
        /// <returns></returns>
        public int writeDepends(ref dsAdvanceRepo dest)
        {
            int nKey = -1;
            nKey = findKeyForMyData(ref dest);
            if (nKey == -1)
            {
                dbReaderUtility.getNextAvailableKey(dest.AutoConnectionObjectsOrderForJoints, out nKey);
                // The object slot values and ObjNr are copied as they are, without being remapped
                // to destination keys.
                dbReaderUtility.AddAutoConnectionObjectsOrderForJointsRow(dest.AutoConnectionObjectsOrderForJoints, nKey,
                    (string)m_MyRow["RunName"], (int)m_MyRow["Obj1"], (int)m_MyRow["Obj2"], (int)m_MyRow["Obj3"], (int)m_MyRow["Obj4"], (int)m_MyRow["ObjNr"]);
            }

            return nKey;
        }

        /// <summary>
        /// Finds a key in destination database based on current instance
        /// </summary>
        /// <param name="dest"></param>
        /// <returns></returns>
        public int findKeyForMyData(ref dsAdvanceRepo dest)
        {
            int nKey = -1;

            DataTable destTable = dest.AutoConnectionObjectsOrderForJoints;
            if (destTable == null)
                return nKey;

            for (int i = 0; i < destTable.Rows.Count; i++)
            {
                DataRow row = destTable.Rows[i];
                if (row.RowState != DataRowState.Deleted)
                {
                    if ((string)row["RunName"] == (string)m_MyRow["RunName"])
                    {
                        nKey = (int)row["Key"];
                        break;
                    }

                }
            }

            return nKey;
        }
    }

    /// <summary>
    /// Copies the rule parameter rows that belong to one config, using the rule's own parameter
    /// table.
    /// </summary>
    internal class ParamSetDeepCopy
    {

        //source key
        int m_nSourceConfigKey;

        //source rule internal name
        string m_strRuleInternalName;

        //visitors for each row in the db table, order is not important
        private ArrayList m_ItemsChild;

        public ParamSetDeepCopy(string strRuleIntName, int nConfigKey)
        {
            m_strRuleInternalName = strRuleIntName;
            m_nSourceConfigKey = nConfigKey;

            m_ItemsChild = new ArrayList();
        }

        /// <summary>
        /// Collects the source rows only; their values are read later in writeDepends.
        /// </summary>
        public int loadDepends(ref dsAdvanceRepo source)
        {
            int nRes = 1;

            // The parameter table is chosen by rule internal name. When the rule has no table,
            // nothing is collected and the result is still 1.
            DataTable ParamSetTable = source.getRuleParamSetItemsTable(m_strRuleInternalName);
            if (ParamSetTable != null)
            {
                nRes = 1;
                for (int i = 0; i < ParamSetTable.Rows.Count; i++)
                {
                    DataRow currentRow = ParamSetTable.Rows[i];
                    // The parameter table holds rows for every config of the rule. Only those
                    // whose ConfigKey equals the source config key are kept. Deleted rows are
                    // skipped.
                    if (currentRow.RowState != DataRowState.Deleted &&
                        (int)currentRow["ConfigKey"] == m_nSourceConfigKey)
                    {
                        m_ItemsChild.Add(currentRow);
                    }
                }
            }

            return nRes;
        }

        public int deleteDependsNotUsedByOther(ref dsAdvanceRepo source)
        {
            int nRes = 1;

            //nothing to check besides the rows
            foreach (DataRow objCheck in m_ItemsChild)
            {
                // Parameter rows are deleted directly with no usage check, because each row
                // belongs to exactly one config key.
                if (objCheck.RowState != DataRowState.Deleted)
                {
                    objCheck.Delete();
                }
            }

            return nRes;

        }

        public int writeDepends(int nNewKey, ref dsAdvanceRepo dest)
        {
            DataTable ParamSetTable = dest.getRuleParamSetItemsTable(m_strRuleInternalName);
            // When the destination has no table for this rule, no parameter rows are copied, and
            // the new config key is still returned.
            if (ParamSetTable != null)
            {
                int nAtKey;
                for (int i = 0; i < m_ItemsChild.Count; i++)
                {
                    DataRow currentRow = (DataRow)m_ItemsChild[i];
                    dbReaderUtility.getNextAvailableKey(ParamSetTable, out nAtKey);
                    // Each copied row points to nNewKey. FilerVersion, NameOnFiler, ParamType,
                    // Value and Override are copied unchanged.
                    dbReaderUtility.AddAutoConnectionParamSetItemsRow(ParamSetTable,
                        nAtKey, nNewKey, (int)currentRow["FilerVersion"], (string)currentRow["NameOnFiler"],
                        (int)currentRow["ParamType"], (string)currentRow["Value"], (int)currentRow["Override"]);
                }
            }

            return nNewKey;
        }
    }
}
