/*
 * Wraps one profile row for the deep copy. writeDepends looks for a live destination profile with
 * the wanted RunName and reuses its key. Only when none exists does it add a new row under the
 * next free key, with UsedForFiltering set to 0 and the current ODBC owner key.
 */
using System.Data;

namespace Autodesk.AdvanceSteel.AutoConnectionConfig
{
    /// <summary>
    /// Represents a profile row ...
    /// </summary>
    class ProfilesDeepCopy
    {
        DataRow m_MyRow;
        public ProfilesDeepCopy(DataRow Row)
        {
            m_MyRow = Row;
        }

        public static int loadDepends(ref dsAdvanceRepo source)
        {
            return 1;
        }

        public int writeDepends(ref dsAdvanceRepo dest, string RunName)
        {
            int nProfileKey = -1;
            // A null RunName keeps the source profile's name; otherwise the caller's new name is
            // used.
            if (RunName == null)
                RunName = (string)m_MyRow["RunName"];

            nProfileKey = findKeyForMyData(ref dest, RunName);
            if (nProfileKey == -1)
            {
                dbReaderUtility.getNextAvailableKey(dest.AutoConnectionProfiles, out nProfileKey);
                // add new table
                string odbcOwner = dbReaderUtility.ODBCOwnerKey;
                dbReaderUtility.AddAutoConnectionProfilesRow(dest.AutoConnectionProfiles, nProfileKey,
                    RunName, 0, odbcOwner);
            }

            return nProfileKey;
        }

        /// for profiles we also need to perform "find by Value"
        public static int findKeyForMyData(ref dsAdvanceRepo dest, string strRunNameToFind)
        {
            int nKey = -1;

            DataTable profilesTable = dest.AutoConnectionProfiles;
            if (profilesTable == null)
                return nKey;

            for (int nRow = 0; nRow < profilesTable.Rows.Count; nRow++)
            {
                DataRow checkRow = profilesTable.Rows[nRow];
                if (checkRow.RowState == DataRowState.Deleted)
                    continue; // skip deleted rows  
                // Exact string match on RunName. The first live match in row order wins, so of two
                // rows with the same name, the one at the lower index supplies the key.
                if ((string)checkRow["RunName"] == strRunNameToFind)
                {
                    nKey = (int)checkRow["Key"];
                    break;
                }
            }
            return nKey;
        }
    }
}
