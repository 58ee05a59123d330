/*
 * Copies one category row together with the rows that hang off it, and can delete them from their
 * dataset again. loadDepends must run first: it finds the category's profile row, builds a
 * CatItemsDeepCopySet for the category's Items key, and collects a ConfigDeepCopy for each live
 * AutoConnectionConfig row whose Category equals this row's Key. writeDepends then adds the
 * profile, the items, a new category row and the configs to a destination dataset, handing the new
 * category key to each config. deleteDependsNotUsedByOther removes the configs, then the items,
 * and last the category row itself.
 */
namespace Autodesk.AdvanceSteel.AutoConnectionConfig
{
    using System.Data;
    using System.Collections;

    /// <summary>
    /// Respresents a whole category:
    /// the Category row and all _associated_ rows
    /// </summary>
    class CategoryDeepCopy
    {
        /// <summary>
        /// Source category row. Its Profile, Items, Key and RunName columns are read, and
        /// deleteDependsNotUsedByOther marks it deleted last.
        /// </summary>
        DataRow m_MyRow;
        ProfilesDeepCopy m_ProfileRow;
        CatItemsDeepCopySet m_CatItemsSet;
        /// <summary>
        /// ConfigDeepCopy objects for this category, filled by loadDepends in table order and
        /// written back in the same order.
        /// </summary>
        ArrayList m_ItemsConfig;

        public CategoryDeepCopy(DataRow Row)
        {
            m_MyRow = Row;
            m_ItemsConfig = new ArrayList();
        }

        /// <summary>
        /// Returns 1 when the profile row was found and every config loaded, otherwise 0. Results
        /// are combined with &amp;=, so once the value drops to 0 it stays there.
        /// </summary>
        public int loadDepends(ref dsAdvanceRepo source)
        {
            int res = 1;

            DataRow ProfileRow = dbReaderUtility.FindByKey(source.AutoConnectionProfiles, (int)m_MyRow["Profile"]);
            // A missing profile sets res to 0 and leaves m_ProfileRow unset. The items are still
            // loaded, but the config loop below stops at once because it runs only while res is 1.
            if (ProfileRow == null)
                res = 0;
            else
            {
                m_ProfileRow = new ProfilesDeepCopy(ProfileRow);
                // The static ProfilesDeepCopy.loadDepends returns 1 here.
                res = ProfilesDeepCopy.loadDepends(ref source);
            }

            m_CatItemsSet = new CatItemsDeepCopySet();
            m_CatItemsSet.loadDepends(ref source, (int)m_MyRow["Items"]);

            DataTable ConfigTable = source.AutoConnectionConfig;
            if (ConfigTable != null)
            {
                // The scan stops as soon as res drops to 0. For example, if the second matching
                // config fails, m_ItemsConfig holds that config and the one before it, and later
                // rows are not scanned.
                for (int nConfig = 0; nConfig < ConfigTable.Rows.Count && res == 1; nConfig++)
                {
                    DataRow ConfigRow = ConfigTable.Rows[nConfig];
                    if (ConfigRow.RowState == DataRowState.Deleted)
                        continue; // skip deleted rows
                    if ((int)ConfigRow["Category"] == (int)m_MyRow["Key"])
                    {
                        ConfigDeepCopy ConfigItem = new ConfigDeepCopy(ConfigRow);
                        res &= ConfigItem.loadDepends(ref source);
                        m_ItemsConfig.Add(ConfigItem);
                    }
                }
            }
            return res;
        }
        public int deleteDependsNotUsedByOther(ref dsAdvanceRepo source)
        {
            foreach (ConfigDeepCopy configSet in m_ItemsConfig)
            {
                // Configs are removed first, each given this category's key, before the items and
                // the category row.
                configSet.deleteDependsNotUsedByOther(ref source, (int)m_MyRow["Key"]);
            }

            int res = m_CatItemsSet.deleteDependsNotUsedByOther(ref source);

            // Skipped when the row is already marked deleted.
            if (m_MyRow.RowState != DataRowState.Deleted)
                m_MyRow.Delete();

            return res;
        }
        /// <summary>
        /// Order matters here. The profile and items are written first so their new keys can be
        /// stored in the category row, and the category is written next so its new key can be given
        /// to each config. A non-null categRunName replaces the stored RunName, profileRunName goes
        /// to the profile copy, and nProfileKey returns the destination profile key.
        /// </summary>
        public int writeDepends(ref dsAdvanceRepo dest, string categRunName, string profileRunName, out int nProfileKey)
        {
            string runName = (string)m_MyRow["RunName"];
            if (categRunName != null)
                runName = categRunName;

            nProfileKey = m_ProfileRow.writeDepends(ref dest, profileRunName);

            int nCatItems = m_CatItemsSet.writeDepends(ref dest);

            int nCategoryKey = -1;
            dbReaderUtility.getNextAvailableKey(dest.AutoConnectionCategories, out nCategoryKey);

            dbReaderUtility.AddAutoConnectionCategoriesRow(
                dest.AutoConnectionCategories,
                nCategoryKey,
                runName,
                nCatItems,
                nProfileKey
                );

            for (int nItem = 0; nItem < m_ItemsConfig.Count; nItem++)
            {
                ((ConfigDeepCopy)m_ItemsConfig[nItem]).writeDepends(nCategoryKey, ref dest);
            }
            return nCategoryKey;
        }
    }
}
