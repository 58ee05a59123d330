/*
 * Edits the rule default settings of an auto-connection dataset at one tree level. The grid shows
 * one row per settings row, and user edits are written straight back into the matching DataRow. A
 * host calls setData with the dataset, a key and a level, then shows the control; VisibleChanged
 * then fills the grid through fillGrid, and hiding the control drops the dataset and clears the
 * rows. The level picks which settings table is read and written (general, profile, category or
 * configuration) and which columns are visible. m_RulesNotSetList holds the rules with no row yet,
 * and the add, delete and rule-change paths move names in and out of it so the add button and rule
 * combo offer only unused rules. Combo choices reach the data through
 * ComboBox_SelectedIndexChanged, which maps display text back to keys, and data changes are
 * reported through setChanged to the parent MainForm.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;

namespace Autodesk.AdvanceSteel.AutoConnectionConfig
{
    public partial class JointsDefaultSettings : UserControl
    {
        /// <summary>
        /// Dataset being edited; set by setData and set back to null whenever the control is
        /// hidden, which also stops VisibleChanged from filling the grid.
        /// </summary>
        dsAdvanceRepo m_currentDb;
        /// <summary>
        /// Owner key from setData. At profile level rows are filtered by their Profile column; at
        /// category and configuration levels by their Category column. New rows are given this key.
        /// </summary>
        int m_nKey;
        /// <summary>
        /// Tree level that selects the settings table, the visible columns and the branch taken in
        /// each switch; kRoot, set by the constructor, matches no case, so fillGrid adds no rows
        /// for it.
        /// </summary>
        eTreeLevel m_Level;
        /// <summary>
        /// Standard rules, internal name to display (run) name, as read from dbReaderUtility.Rules
        /// at construction.
        /// </summary>
        Dictionary<string, string> m_dicRules;
        /// <summary>
        /// HRL rules with the same internal-to-display mapping as m_dicRules; both maps feed the
        /// rule combo and the name lookups.
        /// </summary>
        Dictionary<string, string> m_dicHRLRules;
        /// <summary>
        /// Internal names of rules that have no row in the grid at the non-configuration levels;
        /// the add button is enabled only while it is non-empty and takes its first entry.
        /// </summary>
        List<string> m_RulesNotSetList;
        /// <summary>
        /// Comment key to comment text for the rule of the row whose comment cell is being edited;
        /// filled in EditingControlShowing and read by getCommentKey.
        /// </summary>
        Dictionary<int, string> m_dicCurCommentList;
        /// <summary>
        /// Copied from the dataset in setData; when the grid is filled it disables the tool strip
        /// and makes the four data columns read-only.
        /// </summary>
        bool m_bReadOnly;
        /// <summary>
        /// Rule internal name used only at configuration level, both to filter rows and as the rule
        /// of rows added there; the first setData overload clears it.
        /// </summary>
        string m_strRuleInternalName;
        /// <summary>
        /// Localized text shown in the comment column when a row's RuleParamKey has no entry in its
        /// rule's comment list; fillGrid always makes it the first comment item.
        /// </summary>
        string strCommentNotSet;

        public JointsDefaultSettings()
        {
            // Must run before Localize, which reaches the columns by index through
            // dataGridView1.Columns.
            InitializeComponent();
            //! get rule list
            m_dicRules = dbReaderUtility.Rules;
            m_dicHRLRules = dbReaderUtility.HRLRules;
            // Stays kRoot until setData supplies a real level.
            m_Level = eTreeLevel.kRoot;
            m_RulesNotSetList = new List<string>();
            Localize();
        }
        private void Localize()
        {
            // Header texts are read by numeric id from AstCrtlDb; column 0, the key column, keeps
            // its designer header.
            dataGridView1.Columns[1].HeaderText = AstCrtlDb.Instance.readGUI_PRP(35131);
            dataGridView1.Columns[2].HeaderText = AstCrtlDb.Instance.readGUI_PRP(35132);
            dataGridView1.Columns[3].HeaderText = AstCrtlDb.Instance.readGUI_PRP(35133);
            dataGridView1.Columns[4].HeaderText = AstCrtlDb.Instance.readGUI_PRP(35135);
            strCommentNotSet = AstCrtlDb.Instance.readGUI_PRP(35141);
            addBtn.ToolTipText = AstCrtlDb.Instance.readGUI_PRP(35142);
            delBtn.ToolTipText = AstCrtlDb.Instance.readGUI_PRP(35143);
        }
        /// <summary>
        /// Stores the context for non-configuration levels. It does not touch the grid, which is
        /// only refilled in VisibleChanged, so it must be called before the control is shown.
        /// </summary>
        public void setData(ref dsAdvanceRepo currentDb, int _Key, eTreeLevel _Level)
        {
            m_currentDb = currentDb;
            m_bReadOnly = m_currentDb.ReadOnly;
            m_nKey = _Key;
            m_Level = _Level;
            m_strRuleInternalName = "";
        }
        /// <summary>
        /// Same as the other overload, plus the rule name that filters rows and supplies the rule
        /// of new rows at configuration level.
        /// </summary>
        public void setData(ref dsAdvanceRepo currentDb, int _Key, eTreeLevel _Level, string _ruleInternalName)
        {
            m_currentDb = currentDb;
            m_bReadOnly = m_currentDb.ReadOnly;
            m_nKey = _Key;
            m_Level = _Level;
            m_strRuleInternalName = _ruleInternalName;
        }
        /// <summary>
        /// Fills or clears the grid on each visibility change; filling happens only when setData
        /// has supplied a dataset since the control was last hidden.
        /// </summary>
        void JointsDefaultSettings_VisibleChanged(object sender, EventArgs e)
        {
            if (!Visible)
            {
                // With the dataset dropped, the next show does nothing until setData is called
                // again.
                m_currentDb = null;
                dataGridView1.Rows.Clear();
            }
            if (m_currentDb == null)
                return;
            toolStrip1.Enabled = !m_bReadOnly;
            dataGridView1.SuspendLayout();
            // Columns 1 to 4 follow the dataset's read-only flag, which also overrides the
            // ReadOnly set on the Rule column in the designer; column 0 keeps its own setting.
            for (int i = 1; i < 5; ++i)
                dataGridView1.Columns[i].ReadOnly = m_bReadOnly;
            // The input set and condition columns show only at configuration level, and the rule
            // column only at the other levels, because at configuration level the rule is fixed by
            // m_strRuleInternalName.
            dataGridView1.Columns[1].Visible = m_Level == eTreeLevel.kConfiguration;
            dataGridView1.Columns[2].Visible = m_Level == eTreeLevel.kConfiguration;
            dataGridView1.Columns[3].Visible = m_Level != eTreeLevel.kConfiguration;
            fillGrid();
            dataGridView1.ResumeLayout();
        }
        /// <summary>
        /// Rebuilds the rows and combo item lists from the settings table chosen by m_Level. Rows
        /// whose RowState is Deleted are skipped, so rows removed by delBtn_Click do not come back.
        /// </summary>
        void fillGrid()
        {
            dataGridView1.Rows.Clear();
            // Starts with every rule marked as not set; each row found below removes its rule, so
            // what remains is what the add button may still offer.
            InitializeRuleNotSetList();
            DataGridViewComboBoxColumn clmInputSet = (DataGridViewComboBoxColumn)dataGridView1.Columns[1];
            clmInputSet.Items.Clear();
            // Input set names come from the RunName column: the grid holds names, and
            // ComboBox_SelectedIndexChanged turns a chosen name back into a key.
            if (m_Level == eTreeLevel.kConfiguration)
            {
                foreach (DataRow dr in m_currentDb.AutoConnectionInputSet.Rows)
                {
                    clmInputSet.Items.Add(dr["RunName"]);
                }
                clmInputSet.Sorted = true;
            }
            DataGridViewComboBoxColumn clmInputSetCond = (DataGridViewComboBoxColumn)dataGridView1.Columns[2];
            clmInputSetCond.Items.Clear();
            if (m_Level == eTreeLevel.kConfiguration)
            {
                foreach (DataRow dr in m_currentDb.AutoConnectionInputObjectCondSet.Rows)
                {
                    clmInputSetCond.Items.Add(dr["RunName"]);
                }
                clmInputSetCond.Sorted = true;
            }
            DataGridViewComboBoxColumn clmRuleName = (DataGridViewComboBoxColumn)dataGridView1.Columns[3];
            clmRuleName.Items.Clear();
            // Rule items are display names of both the standard and HRL rules, so any rule name a
            // row holds can be shown.
            if (m_Level != eTreeLevel.kConfiguration)
            {
                foreach (KeyValuePair<string, string> entry in m_dicRules)
                {
                    clmRuleName.Items.Add(entry.Value);
                }
                foreach (KeyValuePair<string, string> entry in m_dicHRLRules)
                {
                    clmRuleName.Items.Add(entry.Value);
                }
                clmRuleName.Sorted = true;
            }
            DataGridViewComboBoxColumn clmComment = (DataGridViewComboBoxColumn)dataGridView1.Columns[4];
            clmComment.Items.Clear();
            // The not-set text is always an item, since any row without a matching comment shows
            // it.
            clmComment.Items.Add(strCommentNotSet);
            switch (m_Level)
            {
                case eTreeLevel.kGeneral:
                    if (m_currentDb.AutoConnectionRuleSettingsGeneral != null)
                    {
                        foreach (DataRow dr in m_currentDb.AutoConnectionRuleSettingsGeneral.Rows)
                        {
                            if (dr.RowState != DataRowState.Deleted)
                            {
                                // A rule found in a row is taken off the not-set list; a second
                                // row with the same rule finds nothing left to remove.
                                m_RulesNotSetList.Remove((string)dr["RuleInternalName"]);
                                Dictionary<int, string> dicCurCommentList;
                                // The comment list belongs to the row's rule, and its entry for
                                // RuleParamKey gives the text shown. A row added by addBtn_Click
                                // has RuleParamKey -1, so it shows the not-set text unless that
                                // rule's list holds a -1 entry.
                                dbReaderUtility.getRuleCommentList((string)dr["RuleInternalName"], out dicCurCommentList);
                                string strComment = strCommentNotSet;
                                if (dicCurCommentList.ContainsKey((int)dr["RuleParamKey"]))
                                    dicCurCommentList.TryGetValue((int)dr["RuleParamKey"], out strComment);
                                // Comment items collect each distinct comment shown, so the combo
                                // cells can display their values; dataGridView1_DataError adds any
                                // that are still missing.
                                if (!clmComment.Items.Contains(strComment))
                                    clmComment.Items.Add(strComment);
                                // An empty row is added and then filled by index; cells 1 and 2
                                // stay empty because those columns are hidden at this level.
                                int nIdx = dataGridView1.Rows.Add();
                                dataGridView1.Rows[nIdx].Cells[0].Value = dr["Key"];
                                // The rule cell holds the display name from getJointRunName, not
                                // the internal name; getRuleInternalName reverses it when the row
                                // is deleted or edited.
                                dataGridView1.Rows[nIdx].Cells[3].Value = dbReaderUtility.getJointRunName((string)dr["RuleInternalName"]);
                                dataGridView1.Rows[nIdx].Cells[4].Value = strComment;
                            }
                        }
                    }
                    break;
                case eTreeLevel.kProfile:
                    if (m_currentDb.AutoConnectionRuleSettingsProfiles != null)
                    {
                        foreach (DataRow dr in m_currentDb.AutoConnectionRuleSettingsProfiles.Rows)
                        {
                            // Only rows owned by the current profile key are shown.
                            if (dr.RowState != DataRowState.Deleted && (int)(dr["Profile"]) == m_nKey)
                            {
                                m_RulesNotSetList.Remove((string)dr["RuleInternalName"]);
                                Dictionary<int, string> dicCurCommentList;
                                dbReaderUtility.getRuleCommentList((string)dr["RuleInternalName"], out dicCurCommentList);
                                string strComment = strCommentNotSet;
                                if (dicCurCommentList.ContainsKey((int)dr["RuleParamKey"]))
                                    dicCurCommentList.TryGetValue((int)dr["RuleParamKey"], out strComment);
                                if (!clmComment.Items.Contains(strComment))
                                    clmComment.Items.Add(strComment);
                                int nIdx = dataGridView1.Rows.Add();
                                dataGridView1.Rows[nIdx].Cells[0].Value = dr["Key"];
                                dataGridView1.Rows[nIdx].Cells[3].Value = dbReaderUtility.getJointRunName((string)dr["RuleInternalName"]);
                                dataGridView1.Rows[nIdx].Cells[4].Value = strComment;
                            }
                        }
                    }
                    break;
                case eTreeLevel.kCategory:
                    if (m_currentDb.AutoConnectionRuleSettingsCategories != null)
                    {
                        foreach (DataRow dr in m_currentDb.AutoConnectionRuleSettingsCategories.Rows)
                        {
                            // Only rows owned by the current category key are shown.
                            if (dr.RowState != DataRowState.Deleted && (int)(dr["Category"]) == m_nKey)
                            {
                                m_RulesNotSetList.Remove((string)dr["RuleInternalName"]);
                                Dictionary<int, string> dicCurCommentList;
                                dbReaderUtility.getRuleCommentList((string)dr["RuleInternalName"], out dicCurCommentList);
                                string strComment = strCommentNotSet;
                                if (dicCurCommentList.ContainsKey((int)dr["RuleParamKey"]))
                                    dicCurCommentList.TryGetValue((int)dr["RuleParamKey"], out strComment);
                                if (!clmComment.Items.Contains(strComment))
                                    clmComment.Items.Add(strComment);
                                int nIdx = dataGridView1.Rows.Add();
                                dataGridView1.Rows[nIdx].Cells[0].Value = dr["Key"];
                                dataGridView1.Rows[nIdx].Cells[3].Value = dbReaderUtility.getJointRunName((string)dr["RuleInternalName"]);
                                dataGridView1.Rows[nIdx].Cells[4].Value = strComment;
                            }
                        }
                    }
                    break;
                case eTreeLevel.kConfiguration:
                    if (m_currentDb.AutoConnectionRuleSettingsConfigurations != null)
                    {
                        foreach (DataRow dr in m_currentDb.AutoConnectionRuleSettingsConfigurations.Rows)
                        {
                            // Configuration rows must match both the fixed rule and the category
                            // key. The not-set list is left full here, since the rule column is
                            // hidden and the add button adds the fixed rule.
                            if (dr.RowState != DataRowState.Deleted && (string)(dr["RuleInternalName"]) == m_strRuleInternalName && (int)(dr["Category"]) == m_nKey)
                            {
                                Dictionary<int, string> dicCurCommentList;
                                dbReaderUtility.getRuleCommentList((string)dr["RuleInternalName"], out dicCurCommentList);
                                string strComment = strCommentNotSet;
                                if (dicCurCommentList.ContainsKey((int)dr["RuleParamKey"]))
                                    dicCurCommentList.TryGetValue((int)dr["RuleParamKey"], out strComment);
                                if (!clmComment.Items.Contains(strComment))
                                    clmComment.Items.Add(strComment);
                                string strInputSetName = "";
                                string strInputSetCondName = "";
                                // Stored input set keys are turned into RunName text for the combo
                                // cells; a key with no matching row leaves the cell empty.
                                DataRow drInputSetName = dbReaderUtility.FindByKey(m_currentDb.AutoConnectionInputSet, (int)dr["InputSet"]);
                                if (drInputSetName != null)
                                    strInputSetName = (string)drInputSetName["RunName"];
                                DataRow drInputSetCondName = dbReaderUtility.FindByKey(m_currentDb.AutoConnectionInputObjectCondSet, (int)dr["InputSetConds"]);
                                if (drInputSetCondName != null)
                                    strInputSetCondName = (string)drInputSetCondName["RunName"];
                                // All five cell values are passed in column order: key, input set
                                // name, condition set name, rule display name, comment.
                                dataGridView1.Rows.Add(dr["Key"],
                                    strInputSetName,
                                    strInputSetCondName,
                                    dbReaderUtility.getJointRunName((string)dr["RuleInternalName"]),
                                    strComment);
                            }
                        }
                    }
                    break;
            }
            // An edit that began on a row before its values were set starts again on them.
            dataGridView1.CancelEdit();
            dataGridView1.BeginEdit(false);
            // Refreshes the add and delete button states from the rebuilt not-set list and
            // selection.
            enableToolStripBtns();
        }
        /// <summary>
        /// Deletes each selected row from both the grid and its settings table, and returns each
        /// row's rule to the not-set list so it can be added again.
        /// </summary>
        void delBtn_Click(object sender, EventArgs e)
        {
            // based on DataGridViewSelectionMode = FullRowSelect
            if (dataGridView1.SelectedRows.Count == 0)
                return;
            dataGridView1.SuspendLayout();
            foreach (DataGridViewRow row in dataGridView1.SelectedRows)
            {
                int nKey = (int)row.Cells[0].Value;  // Grid Key is the same as table Key

                DataRow dr = null;
                // The table searched depends on the level, matching the table fillGrid read the
                // row from.
                switch (m_Level)
                {
                    case eTreeLevel.kGeneral:
                        dr = dbReaderUtility.FindByKey(m_currentDb.AutoConnectionRuleSettingsGeneral, nKey);
                        break;
                    case eTreeLevel.kProfile:
                        dr = dbReaderUtility.FindByKey(m_currentDb.AutoConnectionRuleSettingsProfiles, nKey);
                        break;
                    case eTreeLevel.kCategory:
                        dr = dbReaderUtility.FindByKey(m_currentDb.AutoConnectionRuleSettingsCategories, nKey);
                        break;
                    case eTreeLevel.kConfiguration:
                        dr = dbReaderUtility.FindByKey(m_currentDb.AutoConnectionRuleSettingsConfigurations, nKey);
                        break;
                }
                // DataRow.Delete marks the row Deleted (a row still in the Added state is removed
                // outright), and fillGrid skips Deleted rows; a key with no data row still has its
                // grid row removed.
                if (dr != null)
                    dr.Delete();
                // The rule cell holds a display name, so it is turned back into the internal name
                // before it rejoins the not-set list.
                string strRuleName = getRuleInternalName((string)row.Cells[3].Value);
                m_RulesNotSetList.Add(strRuleName);
                dataGridView1.Rows.Remove(row);
            }
            // Reported once, after all selected rows are handled.
            setChanged();
            dataGridView1.ClearSelection();
            dataGridView1.ResumeLayout();
        }
        /// <summary>
        /// Adds one settings row with the next free key and shows it in the grid. Outside
        /// configuration level it uses the first not-set rule; at configuration level it uses the
        /// fixed m_strRuleInternalName.
        /// </summary>
        void addBtn_Click(object sender, EventArgs e)
        {
            // enableToolStripBtns disables the button while the list is empty; this return covers
            // a click that still arrives.
            if (m_RulesNotSetList.Count == 0)// ! should not happen
                return;
            dataGridView1.SuspendLayout();
            string strInputSetName = "";
            string strInputSetCondName = "";
            string strRuleInternalName = m_strRuleInternalName;
            string strComment = strCommentNotSet;
            string Owner = dbReaderUtility.ODBCOwnerKey;
            // Filled by getNextAvailableKey in each level branch; kRoot takes no branch, so the
            // grid row gets -1.
            int nNewID = -1;
            if (m_Level != eTreeLevel.kConfiguration)
            {
                // Takes the first not-set rule and removes it, so the next click offers the
                // following one. Example: with the list [A, B], the first click adds A and leaves
                // [B].
                strRuleInternalName = m_RulesNotSetList[0];
                m_RulesNotSetList.Remove(strRuleInternalName);
            }
            switch (m_Level)
            {
                case eTreeLevel.kGeneral:
                    dbReaderUtility.getNextAvailableKey(m_currentDb.AutoConnectionRuleSettingsGeneral, out nNewID);
                    // New rows start with RuleParamKey -1 and the owner key from
                    // dbReaderUtility.ODBCOwnerKey.
                    dbReaderUtility.AddAutoConnectionRuleSettingsGeneralRow(m_currentDb.AutoConnectionRuleSettingsGeneral, nNewID, strRuleInternalName, -1, Owner);
                    break;
                case eTreeLevel.kProfile:
                    dbReaderUtility.getNextAvailableKey(m_currentDb.AutoConnectionRuleSettingsProfiles, out nNewID);
                    // Profile and category rows also record m_nKey, so fillGrid's filter finds
                    // them on the next fill.
                    dbReaderUtility.AddAutoConnectionRuleSettingsProfilesRow(m_currentDb.AutoConnectionRuleSettingsProfiles, nNewID, m_nKey, strRuleInternalName, -1, Owner);
                    break;
                case eTreeLevel.kCategory:
                    dbReaderUtility.getNextAvailableKey(m_currentDb.AutoConnectionRuleSettingsCategories, out nNewID);
                    dbReaderUtility.AddAutoConnectionRuleSettingsCategoriesRow(m_currentDb.AutoConnectionRuleSettingsCategories, nNewID, m_nKey, strRuleInternalName, -1, Owner);
                    break;
                case eTreeLevel.kConfiguration:
                    // A new configuration row takes the first input set and the first condition
                    // set as its defaults; the keys go to the data row and the RunNames to the
                    // grid.
                    int nISKey = (int)m_currentDb.AutoConnectionInputSet.Rows[0]["Key"];//! in grid we have to use RunName
                    strInputSetName = (string)m_currentDb.AutoConnectionInputSet.Rows[0]["RunName"];
                    int nISCondKey = (int)m_currentDb.AutoConnectionInputObjectCondSet.Rows[0]["Key"];//! in grid we have to use RunName
                    strInputSetCondName = (string)m_currentDb.AutoConnectionInputObjectCondSet.Rows[0]["RunName"];
                    dbReaderUtility.getNextAvailableKey(m_currentDb.AutoConnectionRuleSettingsConfigurations, out nNewID);
                    // The rule passed is m_strRuleInternalName and the category is m_nKey,
                    // matching the filter fillGrid uses at this level.
                    dbReaderUtility.AddAutoConnectionRuleSettingsConfigurationsRow(m_currentDb.AutoConnectionRuleSettingsConfigurations, nNewID, m_strRuleInternalName, -1, Owner, m_nKey, nISKey, nISCondKey);
                    break;
            }
            // The grid key is nNewID, so later edits and deletes find this row with FindByKey; the
            // rule cell gets its display name from getRuleRunName.
            dataGridView1.Rows.Add(nNewID,
                strInputSetName,
                strInputSetCondName,
                getRuleRunName(strRuleInternalName),
                strComment);
            // An edit that began on a row before its values were set starts again on them.
            dataGridView1.CancelEdit();
            dataGridView1.BeginEdit(false);
            enableToolStripBtns();
            setChanged();
            dataGridView1.ResumeLayout();
        }
        /// <summary>
        /// Add stays enabled while any rule is not set. Delete follows the selection, but keeps its
        /// state when there is no current row or the data is read-only.
        /// </summary>
        void enableToolStripBtns()
        {
            addBtn.Enabled = m_RulesNotSetList.Count > 0;
            if (dataGridView1.CurrentRow == null || m_bReadOnly)
                return;
            // based on DataGridViewSelectionMode = FullRowSelect
            int nSelRowCount = dataGridView1.SelectedRows.Count;
            delBtn.Enabled = (nSelRowCount > 0);
        }
        public void setChanged()
        {
            // Change notices go to the parent form, which is cast to MainForm; when the control
            // has no parent form, nothing is reported.
            MainForm mainForm = (MainForm)ParentForm;
            if (mainForm != null)
                mainForm.setChanged();
        }
        /// <summary>
        /// Prepares the shared combo editor for the comment and rule cells and hooks
        /// ComboBox_SelectedIndexChanged, which writes each choice straight to the data.
        /// </summary>
        void dataGridView1_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // Only combo editors are handled, and only on rows that have a rule value, because the
            // comment list is looked up by that rule.
            if (e.Control.GetType() != typeof(DataGridViewComboBoxEditingControl) || dataGridView1.CurrentRow.Cells[3].Value == null)
                return;
            DataGridViewComboBoxEditingControl cbox = (DataGridViewComboBoxEditingControl)e.Control;
            // The editing control is shared across cells, so its items are rebuilt for each cell,
            // and the handler of an earlier edit is taken off first.
            cbox.SelectedIndexChanged -= new EventHandler(ComboBox_SelectedIndexChanged);
            // The comment list read here is kept in m_dicCurCommentList so getCommentKey can turn
            // the chosen text back into a key.
            if (dataGridView1.CurrentCell.ColumnIndex == 4)// Comment
            {
                string strRuleRunName = (string)dataGridView1.CurrentRow.Cells[3].Value;
                // The rule cell holds a display name, so it is mapped back to the internal name
                // before the comment list is read.
                dbReaderUtility.getRuleCommentList(getRuleInternalName(strRuleRunName), out m_dicCurCommentList);
                cbox.Items.Clear();
                foreach (KeyValuePair<int, string> entry in m_dicCurCommentList)
                {
                    cbox.Items.Add(entry.Value);
                }
                // The not-set text is added last so a comment can be cleared; getCommentKey maps
                // it to -1 when no comment has the same text.
                cbox.Items.Add(strCommentNotSet);
                cbox.SelectedItem = dataGridView1.CurrentCell.Value;
            }
            else if (dataGridView1.CurrentCell.ColumnIndex == 3)// Rule
            {
                // The rule list offers only the not-set rules plus the row's own current rule, so
                // a row cannot pick a rule another row already holds.
                cbox.Items.Clear();
                foreach (string rule in m_RulesNotSetList)
                {
                    cbox.Items.Add(getRuleRunName(rule));
                }
                // The current value is added so the selection on the next line finds it.
                cbox.Items.Add(dataGridView1.CurrentCell.Value);
                cbox.SelectedItem = dataGridView1.CurrentCell.Value;
            }
            // For the input set columns the items come from the column as fillGrid set them; only
            // the handler is hooked.
            cbox.SelectedIndexChanged += new EventHandler(ComboBox_SelectedIndexChanged);
        }
        /// <summary>
        /// Maps a rule display name to its internal name, searching the standard rules before the
        /// HRL rules and returning "-" when neither map holds the name.
        /// </summary>
        string getRuleInternalName(string _strRuleRunName)
        {
            string strRuleInternalName = "-";
            //! STD
            if (m_dicRules.ContainsValue(_strRuleRunName))
            {
                // The branch is entered on an exact, case-sensitive ContainsValue match; this loop
                // then takes the first key whose value matches ignoring case.
                foreach (KeyValuePair<string, string> entry in m_dicRules)
                {
                    if (!string.IsNullOrEmpty(entry.Value) && string.Compare(entry.Value, _strRuleRunName, StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        strRuleInternalName = entry.Key;
                        break;
                    }
                }

            }
            //! HRL
            else if (m_dicHRLRules.ContainsValue(_strRuleRunName))
            {
                foreach (KeyValuePair<string, string> entry in m_dicHRLRules)
                {
                    if (!string.IsNullOrEmpty(entry.Value) && string.Compare(entry.Value, _strRuleRunName, StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        strRuleInternalName = entry.Key;
                        break;
                    }
                }
            }
            return strRuleInternalName;
        }
        /// <summary>
        /// Reverse of getRuleInternalName, except that HRL rules are looked up before standard
        /// rules; an unknown internal name gives "-".
        /// </summary>
        string getRuleRunName(string _strRuleInternalName)
        {
            string strRuleRunName = "-";
            if (m_dicHRLRules.ContainsKey(_strRuleInternalName))
            {
                m_dicHRLRules.TryGetValue(_strRuleInternalName, out strRuleRunName);
            }
            else if (m_dicRules.ContainsKey(_strRuleInternalName))
            {
                m_dicRules.TryGetValue(_strRuleInternalName, out strRuleRunName);
            }
            return strRuleRunName;
        }
        /// <summary>
        /// Writes a combo choice into the settings row behind the current grid row as soon as the
        /// selection changes, before the cell value is committed.
        /// </summary>
        void ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            DataGridViewComboBoxEditingControl cb = (DataGridViewComboBoxEditingControl)sender;
            if (cb.SelectedItem == null || dataGridView1.CurrentCell == null)
                return;
            string strCellValue = cb.SelectedItem.ToString();
            // The cell still holds its value from before this edit, so comparing with it tells
            // whether the choice is new; a difference only in case counts as no change.
            string strPrevCellValue = (string)dataGridView1.CurrentCell.Value;
            if (string.Compare(strPrevCellValue, strCellValue, StringComparison.InvariantCultureIgnoreCase) == 0)
                return;
            // Cell 0 holds the settings key that FindByKey uses below.
            int nSelKey = (int)dataGridView1.CurrentRow.Cells[0].Value;
            int nSelColumn = dataGridView1.CurrentCell.ColumnIndex;
            switch (nSelColumn)
            {
                case 1: // Input Set
                    {
                        if (m_Level == eTreeLevel.kConfiguration)
                        {
                            int nInputSetKey = -1;

                            // The chosen RunName is matched exactly to find its key; with no match
                            // the key stays -1 and nothing is written.
                            foreach (DataRow dr in m_currentDb.AutoConnectionInputSet.Rows)
                            {
                                if ((string)dr["RunName"] == strCellValue)
                                {
                                    nInputSetKey = (int)dr["Key"];
                                    break;
                                }
                            }
                            DataRow drSetting = dbReaderUtility.FindByKey(m_currentDb.AutoConnectionRuleSettingsConfigurations, nSelKey);
                            if (drSetting == null)
                                break;
                            // Nothing is written and no change is reported when the name is
                            // unknown or the key is already stored.
                            if (nInputSetKey == -1 || (int)drSetting["InputSet"] == nInputSetKey)
                                break;
                            drSetting["InputSet"] = nInputSetKey;
                            setChanged();
                        }
                    }
                    break;
                case 2: // Input Set Cond
                    {
                        if (m_Level == eTreeLevel.kConfiguration)
                        {
                            int nInputSetCondKey = -1;

                            // Same lookup as for input sets, in the condition set table.
                            foreach (DataRow dr in m_currentDb.AutoConnectionInputObjectCondSet.Rows)
                            {
                                if ((string)dr["RunName"] == strCellValue)
                                {
                                    nInputSetCondKey = (int)dr["Key"];
                                    break;
                                }
                            }
                            DataRow drSetting = dbReaderUtility.FindByKey(m_currentDb.AutoConnectionRuleSettingsConfigurations, nSelKey);
                            if (drSetting == null)
                                break;
                            if (nInputSetCondKey == -1 || (int)drSetting["InputSetConds"] == nInputSetCondKey)
                                break;
                            drSetting["InputSetConds"] = nInputSetCondKey;
                            setChanged();
                        }
                    }
                    break;
                case 3: // Rule
                    {
                        // Rule choices arrive as display names and are turned back into internal
                        // names before comparing with the stored value.
                        string strRuleInternalName = getRuleInternalName(strCellValue);
                        switch (m_Level)
                        {
                            case eTreeLevel.kConfiguration:
                                // At configuration level the rule is fixed and its column hidden,
                                // so a rule choice changes nothing.
                                break;
                            case eTreeLevel.kGeneral:
                                {
                                    DataRow drGeneral = dbReaderUtility.FindByKey(m_currentDb.AutoConnectionRuleSettingsGeneral, nSelKey);
                                    if (drGeneral != null)
                                    {
                                        bool bChanged = false;
                                        // A null rule name also counts as a change.
                                        if (drGeneral.IsNull("RuleInternalName"))
                                            bChanged = true;
                                        else if ((string)drGeneral["RuleInternalName"] != strRuleInternalName)
                                            bChanged = true;
                                        if (bChanged)
                                        {
                                            // Swaps rules between the row and the not-set list:
                                            // the chosen rule leaves the list and the row's old
                                            // rule returns to it. Example: the row held A and the
                                            // user picks B, so the list loses B and gains A.
                                            m_RulesNotSetList.Remove(strRuleInternalName);
                                            m_RulesNotSetList.Add((string)drGeneral["RuleInternalName"]);
                                            drGeneral["RuleInternalName"] = strRuleInternalName;
                                            // Comments belong to a rule, so the old RuleParamKey
                                            // drops to -1 and the grid's comment cell resets to
                                            // the not-set text.
                                            drGeneral["RuleParamKey"] = -1;
                                            dataGridView1.CurrentRow.Cells[4].Value = strCommentNotSet;
                                            setChanged();
                                            // Returns right after the write, so the outer switch
                                            // does nothing more.
                                            return;
                                        }
                                    }
                                }
                                break;
                            case eTreeLevel.kProfile:
                                {
                                    DataRow drProfile = dbReaderUtility.FindByKey(m_currentDb.AutoConnectionRuleSettingsProfiles, nSelKey);
                                    if (drProfile != null)
                                    {
                                        bool bChanged = false;
                                        if (drProfile.IsNull("RuleInternalName"))
                                            bChanged = true;
                                        else if ((string)drProfile["RuleInternalName"] != strRuleInternalName)
                                            bChanged = true;
                                        if (bChanged)
                                        {
                                            // Same swap as the general branch, on the profiles
                                            // table.
                                            m_RulesNotSetList.Remove(strRuleInternalName);
                                            m_RulesNotSetList.Add((string)drProfile["RuleInternalName"]);
                                            drProfile["RuleInternalName"] = strRuleInternalName;
                                            drProfile["RuleParamKey"] = -1;
                                            dataGridView1.CurrentRow.Cells[4].Value = strCommentNotSet;
                                            setChanged();
                                            return;
                                        }
                                    }
                                }
                                break;
                            case eTreeLevel.kCategory:
                                {
                                    DataRow drCategory = dbReaderUtility.FindByKey(m_currentDb.AutoConnectionRuleSettingsCategories, nSelKey);
                                    if (drCategory != null)
                                    {
                                        bool bChanged = false;
                                        if (drCategory.IsNull("RuleInternalName"))
                                            bChanged = true;
                                        else if ((string)drCategory["RuleInternalName"] != strRuleInternalName)
                                            bChanged = true;
                                        if (bChanged)
                                        {
                                            // Same swap as the general branch, on the categories
                                            // table.
                                            m_RulesNotSetList.Remove(strRuleInternalName);
                                            m_RulesNotSetList.Add((string)drCategory["RuleInternalName"]);
                                            drCategory["RuleInternalName"] = strRuleInternalName;
                                            drCategory["RuleParamKey"] = -1;
                                            dataGridView1.CurrentRow.Cells[4].Value = strCommentNotSet;
                                            setChanged();
                                            return;
                                        }
                                    }
                                }
                                break;
                        }
                    }
                    break;
                case 4: // Comment
                    {
                        // The chosen text becomes a comment key through the list that
                        // EditingControlShowing loaded for this row's rule; the not-set text
                        // becomes -1 unless a comment has the same text.
                        int nCommentKey = getCommentKey(strCellValue);
                        switch (m_Level)
                        {
                            case eTreeLevel.kGeneral:
                                {
                                    DataRow drGeneral = dbReaderUtility.FindByKey(m_currentDb.AutoConnectionRuleSettingsGeneral, nSelKey);
                                    if (drGeneral != null)
                                    {
                                        bool bChanged = false;
                                        // A null RuleParamKey counts as a change; otherwise the
                                        // key is written only when it differs.
                                        if (drGeneral.IsNull("RuleParamKey"))
                                            bChanged = true;
                                        else if ((int)drGeneral["RuleParamKey"] != nCommentKey)
                                            bChanged = true;
                                        if (bChanged)
                                        {
                                            drGeneral["RuleParamKey"] = nCommentKey;
                                            setChanged();
                                            return;
                                        }
                                    }
                                }
                                break;
                            case eTreeLevel.kProfile:
                                {
                                    DataRow drProfile = dbReaderUtility.FindByKey(m_currentDb.AutoConnectionRuleSettingsProfiles, nSelKey);
                                    if (drProfile != null)
                                    {
                                        bool bChanged = false;
                                        if (drProfile.IsNull("RuleParamKey"))
                                            bChanged = true;
                                        else if ((int)drProfile["RuleParamKey"] != nCommentKey)
                                            bChanged = true;
                                        if (bChanged)
                                        {
                                            drProfile["RuleParamKey"] = nCommentKey;
                                            setChanged();
                                            return;
                                        }
                                    }
                                }
                                break;
                            case eTreeLevel.kCategory:
                                {
                                    DataRow drCategory = dbReaderUtility.FindByKey(m_currentDb.AutoConnectionRuleSettingsCategories, nSelKey);
                                    if (drCategory != null)
                                    {
                                        bool bChanged = false;
                                        if (drCategory.IsNull("RuleParamKey"))
                                            bChanged = true;
                                        else if ((int)drCategory["RuleParamKey"] != nCommentKey)
                                            bChanged = true;
                                        if (bChanged)
                                        {
                                            drCategory["RuleParamKey"] = nCommentKey;
                                            setChanged();
                                            return;
                                        }
                                    }
                                }
                                break;
                            case eTreeLevel.kConfiguration:
                                {
                                    DataRow drConf = dbReaderUtility.FindByKey(m_currentDb.AutoConnectionRuleSettingsConfigurations, nSelKey);
                                    if (drConf != null)
                                    {
                                        bool bChanged = false;
                                        if (drConf.IsNull("RuleParamKey"))
                                            bChanged = true;
                                        else if ((int)drConf["RuleParamKey"] != nCommentKey)
                                            bChanged = true;
                                        if (bChanged)
                                        {
                                            // Configuration rows take the comment key the same way
                                            // as the other levels.
                                            drConf["RuleParamKey"] = nCommentKey;
                                            setChanged();
                                        }
                                    }
                                }
                                break;
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// Maps comment text to its key in m_dicCurCommentList, which EditingControlShowing fills
        /// for the row's rule. Empty or unknown text gives -1, and when several comments share a
        /// text, the first key found wins.
        /// </summary>
        int getCommentKey(string _comment)
        {
            int nKey = -1;
            if (!string.IsNullOrEmpty(_comment))
            {
                if (m_dicCurCommentList.ContainsValue(_comment))
                {
                    foreach (KeyValuePair<int, string> entry in m_dicCurCommentList)
                    {
                        if (!string.IsNullOrEmpty(entry.Value) && entry.Value == _comment)
                        {
                            nKey = entry.Key;
                            break;
                        }
                    }
                }
            }
            return nKey;
        }
        /// <summary>
        /// Keeps the delete button in step with the selection.
        /// </summary>
        void dataGridView1_SelectionChanged(object sender, EventArgs e)
        {
            enableToolStripBtns();
        }
        /// <summary>
        /// For display errors in the comment column, adds the failing cell value to the column's
        /// items so the cell can show a comment fillGrid did not list. Other data errors are left
        /// as they are, and since a handler exists, the grid shows no default error dialog.
        /// </summary>
        void dataGridView1_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // The context must equal exactly Formatting together with Display.
            if (e.Context == (DataGridViewDataErrorContexts.Formatting | DataGridViewDataErrorContexts.Display) 
                && e.ColumnIndex == 4) 
            {
                DataGridViewComboBoxColumn col = (DataGridViewComboBoxColumn)dataGridView1.Columns[e.ColumnIndex];
                col.Items.Add(dataGridView1[e.ColumnIndex, e.RowIndex].Value);
            }
        }
        /// <summary>
        /// Resets the not-set list to every standard rule followed by every HRL rule; fillGrid then
        /// removes those that have rows.
        /// </summary>
        void InitializeRuleNotSetList()
        {
            m_RulesNotSetList.Clear();
            m_RulesNotSetList.AddRange(m_dicRules.Keys);
            m_RulesNotSetList.AddRange(m_dicHRLRules.Keys);
        }
        /// <summary>
        /// Reads and sets the width of column 1, the input set column.
        /// </summary>
        public int InputSetColumnWidth
        {
            get { return dataGridView1.Columns[1].Width; }
            set { dataGridView1.Columns[1].Width = value; }
        }
        /// <summary>
        /// Reads and sets the width of column 2, the input set condition column.
        /// </summary>
        public int InputCondsColumnWidth
        {
            get { return dataGridView1.Columns[2].Width; }
            set { dataGridView1.Columns[2].Width = value; }
        }
        /// <summary>
        /// Reads and sets the width of column 3, the rule column.
        /// </summary>
        public int RuleColumnWidth
        {
            get { return dataGridView1.Columns[3].Width; }
            set { dataGridView1.Columns[3].Width = value; }
        }
        /// <summary>
        /// Reads and sets the width of column 4, the comment column labeled in Localize.
        /// </summary>
        public int DefaultSettingsColumnWidth
        {
            get { return dataGridView1.Columns[4].Width; }
            set { dataGridView1.Columns[4].Width = value; }
        }

        #region Logging test
        /// <summary>
        /// Writes one entry: a header with the current long time and date, a "  :" line, the
        /// message, and a dashed separator. The writer is then flushed.
        /// </summary>
        public static void Log(string logMessage, System.IO.TextWriter w)
        {
            w.Write("\r\nLog Entry : ");
            w.WriteLine("{0} {1}", DateTime.Now.ToLongTimeString(),
                DateTime.Now.ToLongDateString());
            w.WriteLine("  :");
            w.WriteLine("  :{0}", logMessage);
            w.WriteLine("-------------------------------");
            w.Flush();
        }

        /// <summary>
        /// Appends one entry to a fixed log file, opening it for append (creating it if needed) on
        /// each call; the using block closes the writer even if Log throws.
        /// </summary>
        public static void Write(string logMessage)
        {
            using (System.IO.StreamWriter w = System.IO.File.AppendText("C:\\\\log.txt"))
            {
                Log(logMessage, w);
                w.Close();
            }
        }
        #endregion //Logging test
    }
}
