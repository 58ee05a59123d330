/*
 * Copies and deletes a category's item rows on two levels. CatItemsDeepCopySet gathers every live
 * AutoConnectionCategoriesItems row with a given Key. For each such row, a CatItemsDescDeepCopySet
 * holds the AutoConnectionCategoriesItemsDesc rows whose Key equals the item's Description, and
 * each of those is an ItemsDescDeepCopy tied to one model roles row. Writing works bottom-up:
 * model roles first, then description rows under a fresh key, then item rows that point to that
 * key. Deleting runs through the descriptions before the item rows.
 */
using System.Data;
using System.Collections;

namespace Autodesk.AdvanceSteel.AutoConnectionConfig
{
    /// <summary>
    /// Respresents all Items for a category
    /// </summary>
    class CatItemsDeepCopySet
    {
        // we do not have a separate data structure
        // hence keep the rows of the table
        ArrayList m_MyRows;
        /// <summary>
        /// Parallel to m_MyRows: index i holds the description set for the item row at index i, and
        /// writeDepends relies on this pairing.
        /// </summary>
        ArrayList m_CatItemsDescSets;

        public CatItemsDeepCopySet()
        {
            m_MyRows = new ArrayList();
            m_CatItemsDescSets = new ArrayList();
        }

        /// <summary>
        /// Returns 0 if the table is null or any description set fails to load, otherwise 1. A
        /// failing item is not stored and the loop ends, so later items are left out.
        /// </summary>
        public int loadDepends(ref dsAdvanceRepo source, int nAtKey)
        {
            int res = 0;

            DataTable CatItemsTable = source.AutoConnectionCategoriesItems;
            if (CatItemsTable != null)
            {
                res = 1;
                for (int nCatItem = 0; nCatItem < CatItemsTable.Rows.Count && res == 1; nCatItem++)
                {
                    DataRow catItemsRow = CatItemsTable.Rows[nCatItem];
                    if (catItemsRow.RowState == DataRowState.Deleted)
                        continue; // skip deleted rows
                    if ((int)catItemsRow["Key"] == nAtKey)
                    {
                        CatItemsDescDeepCopySet ItemsDesc = new CatItemsDescDeepCopySet();
                        res &= ItemsDesc.loadDepends((int)catItemsRow["Description"], ref source);
                        if (res == 1)
                        {
                            m_MyRows.Add(catItemsRow);
                            m_CatItemsDescSets.Add(ItemsDesc);
                        }
                    }
                }
            }
            return res;
        }
        public int deleteDependsNotUsedByOther(ref dsAdvanceRepo source)
        {
            int res = 1;

            foreach (CatItemsDescDeepCopySet ItemsDesc in m_CatItemsDescSets)
            {
                ItemsDesc.deleteDependsNotUsedByOther(ref source);
            }

            // Item rows are deleted after their descriptions; rows already marked deleted are
            // skipped.
            foreach (DataRow myRow in m_MyRows)
            {
                if (myRow.RowState != DataRowState.Deleted )
                    myRow.Delete();
            }

            return res;
        }
        public int writeDepends(ref dsAdvanceRepo dest)
        {
            // findKeyForMyData returns -1, so every call takes a new key and adds all item rows
            // under it, each keeping its source SubKey and RunName. For example, items with
            // SubKeys 1 and 2 become rows (newKey, 1) and (newKey, 2). Each row's Description is
            // the key returned by writing its description set.
            int nCatItemsKey = findKeyForMyData(ref dest);
            if (nCatItemsKey == -1)
            {
                // no need to find by "Value" because there is no data
                dbReaderUtility.getNextAvailableKeyWithSubKey(dest.AutoConnectionCategoriesItems, out nCatItemsKey);

                for (int nColItem = 0; nColItem < m_MyRows.Count; nColItem++)
                {
                    DataRow Row = (DataRow)m_MyRows[nColItem];
                    int nItemDesc = ((CatItemsDescDeepCopySet)m_CatItemsDescSets[nColItem]).writeDepends(
                        ref dest);
                    // add new line to table
                    dbReaderUtility.AddAutoConnectionCategoriesItemsRow(dest.AutoConnectionCategoriesItems,
                        nCatItemsKey,
                        (int)Row["SubKey"],
                        (string)Row["RunName"],
                        nItemDesc);
                }
            }
            return nCatItemsKey;
        }

        /// Actually we are not using this by CatItems, yet we can ...
        public static int findKeyForMyData(ref dsAdvanceRepo dest)
        {
            return -1;
        }
    }

    /// <summary>
    /// represents a CatItems (main level) with child rows on level ItemsDesc
    /// </summary>
    class CatItemsDescDeepCopySet
    {
        ArrayList m_ItemsChild;
        public CatItemsDescDeepCopySet()
        {
            m_ItemsChild = new ArrayList();
        }

        /// <summary>
        /// Collects the rows whose Key equals nKey and returns 1 unless a child fails. On a failure
        /// the loop ends after that child has been added.
        /// </summary>
        public int loadDepends(int nKey, ref dsAdvanceRepo source)
        {
            int res = 1;

            DataTable CatItemsDescTable = source.AutoConnectionCategoriesItemsDesc;
            if (CatItemsDescTable == null)
                res = 0;
            for (int nCatItemDesc = 0; nCatItemDesc < CatItemsDescTable.Rows.Count && res != 0; nCatItemDesc++)
            {
                DataRow catItemDescRow = CatItemsDescTable.Rows[nCatItemDesc];
                if (catItemDescRow.RowState == DataRowState.Deleted)
                    continue; // skip deleted rows
                if ((int)catItemDescRow["Key"] == nKey)
                {
                    ItemsDescDeepCopy ItemsDesc = new ItemsDescDeepCopy(catItemDescRow);
                    res &= ItemsDesc.loadDepends(ref source);
                    m_ItemsChild.Add(ItemsDesc);
                }
            }

            return res;
        }

        public int deleteDependsNotUsedByOther(ref dsAdvanceRepo source)
        {
            int res = 1;
            // Returns the result of the last child, or 1 when there are no children.
            foreach (ItemsDescDeepCopy ItemsDesc in m_ItemsChild)
            {
                res = ItemsDesc.deleteDependsNotUsedByOther(ref source);
            }
            return res;
        }

        /// <summary>
        /// All children share one new key from getNextAvailableKeyWithSubKey, and each keeps its
        /// own SubKey. The returned key becomes the item row's Description.
        /// </summary>
        public int writeDepends(ref dsAdvanceRepo dest)
        {
            int nCatItemDescKey = findKeyForMyData(ref dest);
            if (nCatItemDescKey == -1)
            {
                dbReaderUtility.getNextAvailableKeyWithSubKey(dest.AutoConnectionCategoriesItemsDesc,
                    out nCatItemDescKey);
                for (int nItemDesc = 0; nItemDesc < m_ItemsChild.Count; nItemDesc++)
                {
                    ((ItemsDescDeepCopy)m_ItemsChild[nItemDesc]).writeDepends(nCatItemDescKey, ref dest);
                }
            }
            return nCatItemDescKey;
        }

        /// Actually we are not using this by CatItems, yet we can ...
        public static int findKeyForMyData(ref dsAdvanceRepo dest)
        {
            return -1;
        }

    }

    /// <summary>
    /// Represents a "sub" ItemsDesc row (with its contained(child) rows
    /// </summary>
    class ItemsDescDeepCopy
    {
        DataRow m_MyRow;
        /// <summary>
        /// Set by loadDepends when the ModelRolesSet key resolves to a row.
        /// </summary>
        ModelRolesSetDeepCopy m_ModelRolesRow;

        public ItemsDescDeepCopy(DataRow row)
        {
            m_MyRow = row;
        }
        public int loadDepends(ref dsAdvanceRepo source)
        {
            int res = 1;

            DataRow ModelRoles = dbReaderUtility.FindByKey(source.AutoConnectionModelRoles,
                (int)m_MyRow["ModelRolesSet"]);
            if (ModelRoles != null)
            {
                m_ModelRolesRow = new ModelRolesSetDeepCopy(ModelRoles);
                res = m_ModelRolesRow.loadDepends(ref source);
            }
            else
                res = 0;

            return res;
        }
        /// <summary>
        /// The model roles set is deleted only when hasDependencies, given this row's ModelRolesSet
        /// and Key, reports no dependency. The description row itself is marked deleted in either
        /// case.
        /// </summary>
        public int deleteDependsNotUsedByOther(ref dsAdvanceRepo source)
        {
            int res = 1;

            if (m_MyRow.RowState != DataRowState.Deleted)
            {                
                if (!dbReaderUtility.hasDependencies(source.AutoConnectionCategoriesItemsDesc, "ModelRolesSet",
                    (int)m_MyRow["ModelRolesSet"], "Key", (int)m_MyRow["Key"],
                    source.Dsn, source.DBFile))
                {
                    res = m_ModelRolesRow.deleteDependsNotUsedByOther(ref source);
                }
                m_MyRow.Delete();
            }

            return res;
        }

        /// <summary>
        /// The model roles are written first so the new row can store their key. The row goes under
        /// nAtKey with the source SubKey, RunName and ConnectionZone. Returns the source row's Key,
        /// not nAtKey.
        /// </summary>
        public int writeDepends(int nAtKey, ref dsAdvanceRepo dest)
        {
            int nModelRoles = m_ModelRolesRow.writeDepends(ref dest);
            // add new line to table
            dbReaderUtility.AddAutoConnectionCategoriesItemsDescRow(dest.AutoConnectionCategoriesItemsDesc,
                nAtKey,
                (int)m_MyRow["SubKey"],
                (string)m_MyRow["RunName"],
                (int)m_MyRow["ConnectionZone"],
                nModelRoles);

            return (int)m_MyRow["Key"];
        }
    }
}
