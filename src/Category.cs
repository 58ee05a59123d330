/*
 * Shows the configuration rows of one category in a grid and lets the user edit, add, delete and
 * reorder them in a shared dataset. setData stores the dataset, the category key and the read-only
 * flag, and becoming visible then calls fillGrid, which loads the combo lists and adds one grid
 * row per live configuration row of that category. Grid column 0 holds each row's table key, which
 * every handler uses to find its DataRow; the combo handler turns the chosen display names back
 * into keys or internal names. The button column sends a rule's parameter rows to the parent
 * MainForm's KernelEvents and writes back what comes out. Every change calls setChanged on the
 * parent form, and the filter controls sort and hide rows without touching the data.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;

using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;

namespace Autodesk.AdvanceSteel.AutoConnectionConfig
{
  public partial class Category : UserControl
  {
    /// <summary>
    /// Set by setData and set to null when the control is hidden, so each showing needs a fresh
    /// setData call before it fills the grid.
    /// </summary>
    private dsAdvanceRepo m_currentDb;
    /// <summary>
    /// Rows of AutoConnectionConfig are shown only when their "Category" column equals this value,
    /// and addBtn_Click stamps it into new rows.
    /// </summary>
    private int m_CategoryKey;
    /// <summary>
    /// Maps a rule's internal name to its display name; rules found here get an enabled button in
    /// column 5.
    /// </summary>
    private Dictionary<string, string> m_dicRules;
    /// <summary>
    /// Same internal-to-display mapping as m_dicRules; rules found only here are shown but leave
    /// the column 5 button disabled.
    /// </summary>
    private Dictionary<string, string> m_dicHRLRules;
    /// <summary>
    /// Copied from the dataset in setData; it disables the tool strip and editing of columns 1 to
    /// 4, and it stops the parameter dialog's results from being written back.
    /// </summary>
    private bool m_bReadOnly;
    /// <summary>
    /// Text of the first view-combo entry; index 0 of that combo means every row is shown.
    /// </summary>
    private string strAll;

    /// <summary>
    /// The designer's text column 5 is replaced by a custom button column. Because column 5 is
    /// last, Add puts the new column back at index 5, so every later cast of Cells[5] to
    /// DataGridViewCustomButtonCell relies on this step.
    /// </summary>
    public Category()
    {
      InitializeComponent();
      // The dictionary references are taken once here; fillGrid and the combo handler read these
      // same references.
      m_dicRules = dbReaderUtility.Rules;
      m_dicHRLRules = dbReaderUtility.HRLRules;

      // localize
      Localize();

      // rename column
      // rename header text
      string name = dataGridView1.Columns[5].HeaderText;
      // remove
      dataGridView1.Columns.RemoveAt(5);
      // add
      DataGridViewCustomButtonColumn btnColumn = new DataGridViewCustomButtonColumn();
      // name holds the localized header of the removed column, since Localize ran before the
      // removal; the new column takes it as its name and header.
      btnColumn.Name = name;
      btnColumn.HeaderText = name;
      dataGridView1.Columns.Add(btnColumn);
    }

    /// <summary>
    /// Column 0 keeps the header from the resources. The headers of columns 1 to 4 set here also
    /// become the sort-by entries, so sort-by index i always names grid column i + 1.
    /// </summary>
    private void Localize()
    {
      // labels and buttons
      lblSortBy.Text = AstCrtlDb.Instance.readGUI_PRP(35124);
      lblView.Text = AstCrtlDb.Instance.readGUI_PRP(35125);
      checkBoxUseFilter.Text = AstCrtlDb.Instance.readGUI_PRP(35126);
      groupBox1.Text = AstCrtlDb.Instance.readGUI_PRP(35127);
      // The tool strip buttons draw only their image, so the shared string is seen as the tooltip.
      string str = AstCrtlDb.Instance.readGUI_PRP(35128);
      addBtn.Text = str;
      addBtn.ToolTipText = str;
      str = AstCrtlDb.Instance.readGUI_PRP(35107);
      delBtn.Text = str;
      delBtn.ToolTipText = str;
      str = AstCrtlDb.Instance.readGUI_PRP(35129);
      upBtn.Text = str;
      upBtn.ToolTipText = str;
      str = AstCrtlDb.Instance.readGUI_PRP(35130);
      downBtn.Text = str;
      downBtn.ToolTipText = str;

      // column headers
      dataGridView1.Columns[1].HeaderText = AstCrtlDb.Instance.readGUI_PRP(35131);
      dataGridView1.Columns[2].HeaderText = AstCrtlDb.Instance.readGUI_PRP(35132);
      dataGridView1.Columns[3].HeaderText = AstCrtlDb.Instance.readGUI_PRP(35133);
      dataGridView1.Columns[4].HeaderText = AstCrtlDb.Instance.readGUI_PRP(35134);
      dataGridView1.Columns[5].HeaderText = AstCrtlDb.Instance.readGUI_PRP(35135);

      strAll = AstCrtlDb.Instance.readGUI_PRP(35136);
    }

    /// <summary>
    /// Only stores state and fills nothing; the grid is filled when the control next becomes
    /// visible, so this must be called before showing it.
    /// </summary>
    public void setData(ref dsAdvanceRepo currentDb, int nCategoryKey)
    {
      m_currentDb = currentDb;
      m_CategoryKey = nCategoryKey;
      m_bReadOnly = m_currentDb.ReadOnly;
    }

    /// <summary>
    /// Hiding drops the dataset and the rows. Showing again with a dataset resets the filter,
    /// applies the read-only flag and rebuilds the grid.
    /// </summary>
    private void Category_VisibleChanged(object sender, EventArgs e)
    {
      if (!this.Visible)
      {
        m_currentDb = null;
        dataGridView1.Rows.Clear();
      }

      if (m_currentDb == null)
        return;

      toolStrip1.Enabled = !m_bReadOnly;

      // Only the four combo columns follow the read-only flag; the key column and the button
      // column are left as they are.
      for (int i = 1; i < 5; i++)
        dataGridView1.Columns[i].ReadOnly = m_bReadOnly;

      // If the box was checked, unchecking runs checkBoxUseFilter_CheckedChanged on the cleared
      // grid before fillGrid refills it.
      checkBoxUseFilter.Checked = false;
      comboBoxSortBy.Enabled = false;
      comboBoxView.Enabled = false;

      fillGrid();
    }

    /// <summary>
    /// Combo cells hold display strings, not keys, so each column's item list must contain every
    /// value a row can show, or the cell can't display it. Lists are rebuilt on each fill in case
    /// the lookup tables changed.
    /// </summary>
    private void fillGrid()
    {
      // Fill grid
      // first clear rows
      dataGridView1.Rows.Clear();

      // fill 'Input set' column
      DataGridViewComboBoxColumn comboCol1 = (DataGridViewComboBoxColumn)dataGridView1.Columns[1];
      comboCol1.Items.Clear();
      foreach (DataRow dr in m_currentDb.AutoConnectionInputSet.Rows)
        comboCol1.Items.Add((string)dr["RunName"]);

      // Sorting only orders the drop-down list; row order comes from the table.
      comboCol1.Sorted = true;

      // fill 'Input set condition' column
      DataGridViewComboBoxColumn comboCol2 = (DataGridViewComboBoxColumn)dataGridView1.Columns[2];
      comboCol2.Items.Clear();
      foreach (DataRow dr in m_currentDb.AutoConnectionInputObjectCondSet.Rows)
        comboCol2.Items.Add((string)dr["RunName"]);

      comboCol2.Sorted = true;

      // fill 'Rule' column
      DataGridViewComboBoxColumn comboCol3 = (DataGridViewComboBoxColumn)dataGridView1.Columns[3];
      comboCol3.Items.Clear();
      // Both rule sets share one list, so a rule's display name is what the user picks, and the
      // handler searches m_dicRules before m_dicHRLRules to map it back.
      foreach (KeyValuePair<string, string> item in m_dicRules)
        comboCol3.Items.Add(item.Value);

      foreach (KeyValuePair<string, string> item in m_dicHRLRules)
        comboCol3.Items.Add(item.Value);

      comboCol3.Sorted = true;

      // fill 'Rule parameters order for joints' column
      DataGridViewComboBoxColumn comboCol4 = (DataGridViewComboBoxColumn)dataGridView1.Columns[4];
      comboCol4.Items.Clear();
      foreach (DataRow dr in m_currentDb.AutoConnectionObjectsOrderForJoints.Rows)
        comboCol4.Items.Add((string)dr["RunName"]);

      comboCol4.Sorted = true;

      // fill grid
      foreach (DataRow dr in m_currentDb.AutoConnectionConfig.Rows)
      {
        // Fields of a deleted DataRow can't be read in its current version, so deleted rows are
        // skipped before "Category" is read.
        if (dr.RowState == DataRowState.Deleted)
          continue;

        int nCategory = (int)dr["Category"];

        if (nCategory != m_CategoryKey)
          continue;

        // Column 0 keeps the table key. Up, down, delete, the combo handler and the button handler
        // all find the DataRow through it.
        int pos = dataGridView1.Rows.Add();
        dataGridView1.Rows[pos].Cells[0].Value = dr["Key"];

        // When the referenced key has no lookup row, the cell stays empty instead of showing a
        // stale name.
        if (dbReaderUtility.FindByKey(m_currentDb.AutoConnectionInputSet, (int)dr["InputSet"]) != null)
          dataGridView1.Rows[pos].Cells[1].Value = dbReaderUtility.FindByKey(m_currentDb.AutoConnectionInputSet, (int)dr["InputSet"])["RunName"];

        if (dbReaderUtility.FindByKey(m_currentDb.AutoConnectionInputObjectCondSet, (int)dr["InputSetConds"]) != null)
          dataGridView1.Rows[pos].Cells[2].Value = dbReaderUtility.FindByKey(m_currentDb.AutoConnectionInputObjectCondSet, (int)dr["InputSetConds"])["RunName"];

        string strRuleUIName;

        // The button is enabled only for a name found in m_dicRules. For example, a name found
        // only in m_dicHRLRules is displayed but leaves the button disabled, and a name in neither
        // leaves cell 3 empty and the button disabled.
        bool bDisableRulBtn = true;
        if (m_dicRules.TryGetValue((string)dr["RuleInternalName"], out strRuleUIName))
        {
          bDisableRulBtn = false;
          dataGridView1.Rows[pos].Cells[3].Value = strRuleUIName;
        }
        else if (m_dicHRLRules.TryGetValue((string)dr["RuleInternalName"], out strRuleUIName))
        {
          dataGridView1.Rows[pos].Cells[3].Value = strRuleUIName;
        }

        if (dbReaderUtility.FindByKey(m_currentDb.AutoConnectionObjectsOrderForJoints, (int)dr["ObjectsOrderForJoints"]) != null)
          dataGridView1.Rows[pos].Cells[4].Value = dbReaderUtility.FindByKey(m_currentDb.AutoConnectionObjectsOrderForJoints, (int)dr["ObjectsOrderForJoints"])["RunName"];

        ((DataGridViewCustomButtonCell)dataGridView1.Rows[pos].Cells[5]).Enabled = !bDisableRulBtn;
      }

      // An edit that began on a row before its values were set starts again on them.
      dataGridView1.CancelEdit();
      dataGridView1.BeginEdit(false);
      // Button states are recomputed for whatever row is current after the refill.
      enableToolStripBtns();
    }

    /// <summary>
    /// Reads Rows[currentIndex + 1], so it needs a row below the current one; enableToolStripBtns
    /// enables this button only in that case.
    /// </summary>
    private void downBtn_Click(object sender, EventArgs e)
    {
      if (dataGridView1.CurrentRow == null)
        return;

      int currentIndex = dataGridView1.CurrentRow.Index;
      int nextIndex = currentIndex + 1;

      // Both keys are read from the grid before any swap, so they still match the rows they came
      // from.
      int nCurrentDataRowKey = (int)dataGridView1.CurrentRow.Cells[0].Value;
      int nNextDataRowKey = (int)dataGridView1.Rows[nextIndex].Cells[0].Value;

      DataRow rowCurrent = dbReaderUtility.FindByKey(m_currentDb.AutoConnectionConfig, nCurrentDataRowKey);
      DataRow rowNext = dbReaderUtility.FindByKey(m_currentDb.AutoConnectionConfig, nNextDataRowKey);

      if (rowCurrent == null || rowNext == null)
        return;

      // Rule order is key order, so a move swaps the contents of the two DataRows while each row
      // keeps its own key. With keys 3 (rule A) and 4 (rule B), moving A down leaves key 3 holding
      // B and key 4 holding A, and A's parameter rows move to key 4. Grid column 0 is left alone
      // for the same reason.
      dataGridView1.SuspendLayout();

      // Must run before the contents swap, because swapParamSets matches parameter rows by each
      // row's current key and rule name. After the swap, key 3 would hold rule B and A's rows with
      // ConfigKey 3 would no longer be found.
      swapParamSets(rowCurrent, rowNext);

      // swap row keys
      object[] currentRowValues = rowCurrent.ItemArray;
      // Both ItemArray copies are taken before either assignment, so each holds the original
      // values; putting the row's own key back at index 0 means only the non-key fields change
      // places.
      currentRowValues[0] = nNextDataRowKey;

      object[] nextRowValues = rowNext.ItemArray;
      nextRowValues[0] = nCurrentDataRowKey;

      rowCurrent.ItemArray = nextRowValues;
      rowNext.ItemArray = currentRowValues;

      // swap grid values
      for (int i = 1; i < 5; i++)
      {
        // swap grid values
        object tmpObj = dataGridView1.CurrentRow.Cells[i].Value;
        dataGridView1.CurrentRow.Cells[i].Value = dataGridView1.Rows[nextIndex].Cells[i].Value;
        dataGridView1.Rows[nextIndex].Cells[i].Value = tmpObj;
      }

      // swap rule button state
      DataGridViewCustomButtonCell currentBtnCell = (DataGridViewCustomButtonCell)dataGridView1.CurrentRow.Cells[5];
      DataGridViewCustomButtonCell nextBtnCell = (DataGridViewCustomButtonCell)dataGridView1.Rows[nextIndex].Cells[5];
      bool bTmpEnabled = currentBtnCell.Enabled;
      currentBtnCell.Enabled = nextBtnCell.Enabled;
      nextBtnCell.Enabled = bTmpEnabled;

      // Selection and the current cell follow the moved rule, so repeated clicks keep moving the
      // same rule. Setting CurrentCell also raises CurrentCellChanged, which updates the buttons
      // for the new position.
      dataGridView1.ClearSelection();
      dataGridView1.Rows[nextIndex].Selected = true;
      dataGridView1.CurrentCell = dataGridView1.Rows[nextIndex].Cells[1];

      setChanged();
      dataGridView1.ResumeLayout();
    }

    /// <summary>
    /// Mirror of downBtn_Click. It reads Rows[currentIndex - 1], so the current row must not be the
    /// first; enableToolStripBtns disables this button on row 0.
    /// </summary>
    private void upBtn_Click(object sender, EventArgs e)
    {
      if (dataGridView1.CurrentRow == null)
        return;

      int currentIndex = dataGridView1.CurrentRow.Index;
      int previousIndex = currentIndex - 1;

      int nCurrentDataRowKey = (int)dataGridView1.CurrentRow.Cells[0].Value;
      int nPreviousDataRowKey = (int)dataGridView1.Rows[previousIndex].Cells[0].Value;

      DataRow rowCurrent = dbReaderUtility.FindByKey(m_currentDb.AutoConnectionConfig, nCurrentDataRowKey);
      DataRow rowPrev = dbReaderUtility.FindByKey(m_currentDb.AutoConnectionConfig, nPreviousDataRowKey);

      if (rowCurrent == null || rowPrev == null)
        return;

      dataGridView1.SuspendLayout();

      // Same ordering reason as in downBtn_Click: the parameter rows move before the contents
      // swap, while the keys still name the original rules.
      swapParamSets(rowCurrent, rowPrev);

      // swap row keys
      object[] currentRowValues = rowCurrent.ItemArray;
      currentRowValues[0] = nPreviousDataRowKey;

      object[] prevRowValues = rowPrev.ItemArray;
      prevRowValues[0] = nCurrentDataRowKey;

      rowCurrent.ItemArray = prevRowValues;
      rowPrev.ItemArray = currentRowValues;

      // swap grid values
      for (int i = 1; i < 5; i++)
      {
        // swap grid values
        object tmpObj = dataGridView1.CurrentRow.Cells[i].Value;
        dataGridView1.CurrentRow.Cells[i].Value = dataGridView1.Rows[previousIndex].Cells[i].Value;
        dataGridView1.Rows[previousIndex].Cells[i].Value = tmpObj;
      }

      // swap rule button state
      DataGridViewCustomButtonCell currentBtnCell = (DataGridViewCustomButtonCell)dataGridView1.CurrentRow.Cells[5];
      DataGridViewCustomButtonCell prevBtnCell = (DataGridViewCustomButtonCell)dataGridView1.Rows[previousIndex].Cells[5];
      bool bTmpEnabled = currentBtnCell.Enabled;
      currentBtnCell.Enabled = prevBtnCell.Enabled;
      prevBtnCell.Enabled = bTmpEnabled;

      dataGridView1.ClearSelection();
      dataGridView1.Rows[previousIndex].Selected = true;
      dataGridView1.CurrentCell = dataGridView1.Rows[previousIndex].Cells[1];

      setChanged();
      dataGridView1.ResumeLayout();
    }

    /// <summary>
    /// Parameter rows point at their config by key, so when two configs swap contents, each
    /// rule's parameter rows move to the key that now holds that rule.
    /// </summary>
    private void swapParamSets(DataRow row1, DataRow row2)
    {
      // New keys are gathered first and written only after both rows are scanned. For example, if
      // both rows use the same rule table, writing at once would move A's rows from key 3 to 4,
      // and then row2's scan would find them at 4 and move them back to 3.
      Dictionary<DataRow, object> newConfigKeys = new Dictionary<DataRow, object>();
      foreach (DataRow configRow in new DataRow[] { row1, row2 })
      {
        DataTable tableOfParams = m_currentDb.getRuleParamSetItemsTable((string)configRow["RuleInternalName"]);
        // A rule whose parameter table is null has no parameter rows to move.
        if (tableOfParams == null)
          continue;
        foreach (DataRow dataRow in tableOfParams.Rows)
        {
          // Deleted rows are skipped because their fields can't be read, and only rows pointing at
          // this config's key are moved.
          if (dataRow.RowState != DataRowState.Deleted && (int)dataRow["ConfigKey"] == (int)configRow["Key"])
            newConfigKeys[dataRow] = (configRow == row1 ? row2 : row1)["Key"];
        }
      }
      foreach (KeyValuePair<DataRow, object> pair in newConfigKeys)
        pair.Key["ConfigKey"] = pair.Value;
    }

    /// <summary>
    /// Each selected grid row is removed, and its DataRow is deleted through the key in column 0.
    /// Rows whose key has no DataRow are still removed from the grid.
    /// </summary>
    private void delBtn_Click(object sender, EventArgs e)
    {
      if (dataGridView1.SelectedRows.Count == 0)
        return;

      dataGridView1.SuspendLayout();

      foreach (DataGridViewRow selectedRow in dataGridView1.SelectedRows)
      {
        int nDataRowKey = (int)selectedRow.Cells[0].Value;
        DataRow dataRowToBeDeleted = dbReaderUtility.FindByKey(m_currentDb.AutoConnectionConfig, nDataRowKey);
        if (dataRowToBeDeleted != null)
          dataRowToBeDeleted.Delete();

        dataGridView1.Rows.Remove(selectedRow);
      }

      setChanged();

      dataGridView1.ClearSelection();

      dataGridView1.ResumeLayout();
    }

    /// <summary>
    /// Adds a configuration row built from defaults. Reading Rows[0] of each lookup table needs at
    /// least one row in each, or the index throws.
    /// </summary>
    private void addBtn_Click(object sender, EventArgs e)
    {
      dataGridView1.SuspendLayout();

      // Get available key
      int newKey;
      dbReaderUtility.getNextAvailableKey(m_currentDb.AutoConnectionConfig, out newKey);

      // default value
      string newRunName = "-";
      int defAutoConnInpSetKey = (int)m_currentDb.AutoConnectionInputSet.Rows[0]["Key"];
      string defInputSetRunName = (string)m_currentDb.AutoConnectionInputSet.Rows[0]["RunName"];

      int defAutoConnInpObjCondKey = (int)m_currentDb.AutoConnectionInputObjectCondSet.Rows[0]["Key"];
      string defInputCondRunName = (string)m_currentDb.AutoConnectionInputObjectCondSet.Rows[0]["RunName"];

      int defOrderOfObjKey = (int)m_currentDb.AutoConnectionObjectsOrderForJoints.Rows[0]["Key"];
      string defOrderOfObjRunName = (string)m_currentDb.AutoConnectionObjectsOrderForJoints.Rows[0]["RunName"];

      string strOwnerKey = dbReaderUtility.ODBCOwnerKey;
      string newRuleInternalName = "-";
      string newRuleUIName = "";

      // The first enumerated m_dicRules entry is the default rule. When m_dicRules is empty, the
      // row stores "-" and the grid shows an empty rule cell.
      foreach (KeyValuePair<string, string> item in m_dicRules)
      {
        newRuleInternalName = item.Key;
        newRuleUIName = item.Value;
        break;
      }

      // set row content in the table
      dbReaderUtility.AddAutoConnectionConfigRow(m_currentDb.AutoConnectionConfig, newKey, newRunName, m_CategoryKey,
        defAutoConnInpSetKey, defAutoConnInpObjCondKey, newRuleInternalName, defOrderOfObjKey, strOwnerKey);

      // add row in the grid control
      int pos = dataGridView1.Rows.Add();
      dataGridView1.Rows[pos].Cells[0].Value = newKey;
      dataGridView1.Rows[pos].Cells[1].Value = defInputSetRunName;
      dataGridView1.Rows[pos].Cells[2].Value = defInputCondRunName;
      dataGridView1.Rows[pos].Cells[3].Value = newRuleUIName;
      dataGridView1.Rows[pos].Cells[4].Value = defOrderOfObjRunName;


      // Making the new row current also makes it the row the combo handler writes to.
      dataGridView1.ClearSelection();
      dataGridView1.Rows[pos].Selected = true;
      dataGridView1.CurrentCell = dataGridView1.Rows[pos].Cells[1];
      // An edit that began on a row before its values were set starts again on them.
      dataGridView1.CancelEdit();
      dataGridView1.BeginEdit(false);
      // Button states are recomputed now that the row count and the current row have changed.
      enableToolStripBtns();

      setChanged();

      dataGridView1.ResumeLayout();
    }

    /// <summary>
    /// Does nothing without a current row or in read-only mode, where the whole strip is already
    /// disabled. Delete needs at least one selected row, and add is allowed only while the filter
    /// is off. Moving needs exactly one selected row that is also current: index 0 enables only
    /// down, unless it is the only row; the last index enables only up; rows between enable both.
    /// For example, with 3 rows and index 2 current, only up is enabled.
    /// </summary>
    private void enableToolStripBtns()
    {
      if (dataGridView1.CurrentRow == null || m_bReadOnly)
        return;

      int currentIndex = dataGridView1.CurrentRow.Index;
      int nSelectedRowsCount = dataGridView1.SelectedRows.Count;

      upBtn.Enabled = false;
      downBtn.Enabled = false;
      delBtn.Enabled = false;

      if (nSelectedRowsCount > 0)
        delBtn.Enabled = true;

      addBtn.Enabled = !checkBoxUseFilter.Checked;

      // With the filter on, rows are sorted or hidden, so grid neighbours aren't key neighbours
      // and both move buttons stay disabled.
      if (checkBoxUseFilter.Checked)
        return;

      if (nSelectedRowsCount == 1 && dataGridView1.SelectedRows.Contains(dataGridView1.CurrentRow))
      {
        if (currentIndex == 0)
        {
          if (currentIndex != dataGridView1.Rows.Count - 1)
            downBtn.Enabled = true;
        }
        else if (currentIndex == dataGridView1.Rows.Count - 1)
        {
          upBtn.Enabled = true;
        }
        else
        {
          upBtn.Enabled = true;
          downBtn.Enabled = true;
        }
      }
    }

    /// <summary>
    /// Handles the column 5 button only when it is on the current row and enabled. It sends the
    /// rule's stored parameters to KernelEvents through a filer, shows the pages, then writes the
    /// filer's contents back as parameter rows.
    /// </summary>
    private void dataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
    {
      // check which column raises the event
      if (e.ColumnIndex != 5 || e.RowIndex == -1)
        return;

      // A click on another row's button is ignored, since the work below reads CurrentRow.
      if (e.RowIndex != dataGridView1.CurrentRow.Index)
        return;

      if (!((DataGridViewCustomButtonCell)dataGridView1.CurrentRow.Cells[5]).Enabled)
        return;

      // Nothing can be shown unless the parent form's KernelEvents is set.
      MainForm theMainForm = (MainForm)ParentForm;

      if (theMainForm.KernelEvents == null)
        return;

      // get the row id
      int nDataRowKey = (int)dataGridView1.CurrentRow.Cells[0].Value;

      DataTable configTable = m_currentDb.AutoConnectionConfig;
      // Keys of -1 or below mark rows that have not been inserted yet, so they have no parameters
      // to show.
      if (nDataRowKey <= -1) // not insert yet
        return;

      DataRow configRow = dbReaderUtility.FindByKey(configTable, nDataRowKey);
      if (configRow == null)
        return;

      string strRuleInternalName = (string)configRow["RuleInternalName"];

      // Rules in m_dicHRLRules have no pages to show here.
      if (m_dicHRLRules.ContainsKey(strRuleInternalName))
        return;

      DataTable tableOfParams = m_currentDb.getRuleParamSetItemsTable(strRuleInternalName);
      if (tableOfParams == null)
        return;

      AstSTEELAUTOMATIONLib.IFiler pFiler = theMainForm.KernelEvents.GetFiler();

      // fill pfiler
      foreach (DataRow dataRow in tableOfParams.Rows)
      {
        if (dataRow.RowState == DataRowState.Deleted)
          continue;

        if ((int)dataRow["ConfigKey"] != nDataRowKey)
          continue;

        int bParamTypeFilled = 0;
        int nParamType = (int)dataRow["ParamType"];
        switch (nParamType)
        {
          case 1: // INT
            int valueInt = int.Parse((string)dataRow["Value"]);
            pFiler.writeItem(valueInt, (string)dataRow["NameOnFiler"]);
            bParamTypeFilled = 1;
            break;
          case 2: // DOUBLE
            double valueDouble = double.Parse((string)dataRow["Value"]);
            pFiler.writeItem(valueDouble, (string)dataRow["NameOnFiler"]);
            bParamTypeFilled = 1;
            break;
          case 3: // STRING
            string value = (string)dataRow["Value"];
            pFiler.writeItem(value, (string)dataRow["NameOnFiler"]);
            bParamTypeFilled = 1;
            break;
        }

        // The Override attribute is attached only to items that were actually written, since it is
        // keyed by the same name.
        if (1 == bParamTypeFilled)
          pFiler.setItemAttr((int)dataRow["Override"], (string)dataRow["NameOnFiler"]);
      }


      // call method
      try
      {
        theMainForm.KernelEvents.OnShowAutoConnectionSituationPages(pFiler, strRuleInternalName, m_bReadOnly);
      }
      catch (SystemException)
      {
      }

      if (pFiler == null)
        return;

      bool bChanged = false;

      // get parameters from pFiler
      if (!m_bReadOnly)
      {
        // The filer is read as name/value pairs at even/odd positions, and a pair whose name isn't
        // a string is skipped. For example, ["Gap", 5, "Width", 2.5] gives Gap as type 1 with "5"
        // and Width as type 2 with "2.5" in the current culture.
        for (int i = 0; i < pFiler.Length(); i += 2)
        {
          Object pObjName = pFiler.getData(i);
          Object pObjValue = pFiler.getData(i + 1);
          string strObjType = (pObjName.GetType()).ToString();

          if (strObjType != "System.String")
            continue;

          string strParamName = (string)pObjName;
          int overrideValue;
          int paramType;
          string strValue;
          // The filer version is stored only on parameter rows that are newly added.
          int pFilerVersion = pFiler.readVersion();
          overrideValue = pFiler.getItemAttr(strParamName);

          // Int32 maps to type 1 and Double to type 2; any other value becomes type 3 through a
          // string cast.
          if ((pObjValue.GetType()).ToString() == "System.Int32")
          {
            paramType = 1;
            strValue = ((int)pObjValue).ToString();
          }
          else if ((pObjValue.GetType()).ToString() == "System.Double")
          {
            paramType = 2;
            strValue = ((Double)pObjValue).ToString();
          }
          else
          {
            paramType = 3;
            strValue = (string)pObjValue;
          }

          // A parameter is matched by config key and name. If none exists, a new row is added with
          // the next free key and counts as a change.
          DataRow paramRow = dbReaderUtility.getRow(tableOfParams, nDataRowKey, strParamName);

          if (paramRow == null)
          {
            int nNewRowKey;
            dbReaderUtility.getNextAvailableKey(tableOfParams, out nNewRowKey);
            dbReaderUtility.AddAutoConnectionParamSetItemsRow(tableOfParams, nNewRowKey, nDataRowKey, pFilerVersion,
                                                           strParamName, paramType, strValue, overrideValue);
            bChanged = true;
            continue;
          }

          // Existing rows are overwritten in place. Only a row whose state is Modified afterwards
          // counts as a change, so a row still in the Added state doesn't raise setChanged.
          paramRow["ParamType"] = paramType;
          paramRow["Override"] = overrideValue;
          paramRow["Value"] = strValue;
          if (paramRow.RowState == DataRowState.Modified)
            bChanged = true;
        }
      }

      if (bChanged)
        setChanged();
    }

    /// <summary>
    /// The cast assumes only combo-box cells are edited; the handler works out the column from
    /// CurrentCell. The grid reuses its editing control, so the handler is subscribed once.
    /// </summary>
    private void dataGridView1_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
    {
      ((ComboBox)e.Control).SelectedIndexChanged -= new EventHandler(ComboBox_SelectedIndexChanged);
      ((ComboBox)e.Control).SelectedIndexChanged += new EventHandler(ComboBox_SelectedIndexChanged);
    }

    /// <summary>
    /// Maps the chosen display text back to a key or internal name and stores it in the current
    /// row's DataRow. The first lookup row with a matching RunName wins. If no text matches, or the
    /// key is already stored, the handler returns without calling setChanged.
    /// </summary>
    private void ComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (((ComboBox)sender).SelectedItem == null)
        return;

      if (dataGridView1.CurrentCell == null)
        return;

      int nDataRowKey = (int)dataGridView1.CurrentRow.Cells[0].Value;
      string newCellValue = ((ComboBox)sender).SelectedItem.ToString();
      DataRow dataRow = dbReaderUtility.FindByKey(m_currentDb.AutoConnectionConfig, nDataRowKey);

      if (dataRow == null)
        return;

      int nColumnIndex = dataGridView1.CurrentCell.ColumnIndex;

      // The column indexes match those filled in fillGrid: 1 is the input set, 2 the conditions, 3
      // the rule and 4 the object order.
      switch (nColumnIndex)
      {
        case 1:
          {
            int nNewItemKey = -1;
            foreach (DataRow tmpDataRow in m_currentDb.AutoConnectionInputSet.Rows)
            {
              if ((string)tmpDataRow["RunName"] == newCellValue)
              {
                nNewItemKey = (int)tmpDataRow["Key"];
                break;
              }
            }
            if (nNewItemKey == -1)
              return;

            if ((int)dataRow["InputSet"] == nNewItemKey)
              return;
            dataRow["InputSet"] = nNewItemKey;
            break;
          }
        case 2:
          {
            int nNewItemKey = -1;
            foreach (DataRow tmpDataRow in m_currentDb.AutoConnectionInputObjectCondSet.Rows)
            {
              if ((string)tmpDataRow["RunName"] == newCellValue)
              {
                nNewItemKey = (int)tmpDataRow["Key"];
                break;
              }
            }
            if (nNewItemKey == -1)
              return;

            if ((int)dataRow["InputSetConds"] == nNewItemKey)
              return;
            dataRow["InputSetConds"] = nNewItemKey;
            break;
          }
        case 3:
          {
            string strRuleInternalName = "";

            bool bDisableRulBtn = true;

            // m_dicRules is searched first, so a display name present in both dictionaries
            // resolves to the m_dicRules entry and enables the button.
            if (m_dicRules.ContainsValue(newCellValue))
            {
              foreach (KeyValuePair<string, string> item in m_dicRules)
              {
                if (item.Value == newCellValue)
                {
                  bDisableRulBtn = false;
                  strRuleInternalName = item.Key;
                  break;
                }
              }
            }
            else if (m_dicHRLRules.ContainsValue(newCellValue))
            {
              foreach (KeyValuePair<string, string> item in m_dicHRLRules)
              {
                if (item.Value == newCellValue)
                {
                  strRuleInternalName = item.Key;
                  break;
                }
              }
            }

            // An empty name means the text matched neither dictionary.
            if (strRuleInternalName.Length == 0)
              return;

            // The names are compared ignoring case, so a choice differing only in case is not
            // stored.
            if (string.Compare(strRuleInternalName, (string)dataRow["RuleInternalName"], StringComparison.InvariantCultureIgnoreCase) == 0)
              return;

            dataRow["RuleInternalName"] = strRuleInternalName;
            ((DataGridViewCustomButtonCell)dataGridView1.CurrentRow.Cells[5]).Enabled = !bDisableRulBtn;
            break;
          }
        case 4:
          {
            int nNewItemKey = -1;
            foreach (DataRow tmpDataRow in m_currentDb.AutoConnectionObjectsOrderForJoints.Rows)
            {
              if ((string)tmpDataRow["RunName"] == newCellValue)
              {
                nNewItemKey = (int)tmpDataRow["Key"];
                break;
              }
            }
            if (nNewItemKey == -1)
              return;

            if ((int)dataRow["ObjectsOrderForJoints"] == nNewItemKey)
              return;
            dataRow["ObjectsOrderForJoints"] = nNewItemKey;
            break;
          }
      }

      setChanged();
    }

    /// <summary>
    /// Moving the current cell changes which row the move buttons act on.
    /// </summary>
    private void dataGridView1_CurrentCellChanged(object sender, EventArgs e)
    {
      enableToolStripBtns();
    }

    /// <summary>
    /// Forwards change notices to the hosting MainForm. With no parent form this does nothing; any
    /// other kind of parent form makes the cast throw.
    /// </summary>
    public void setChanged()
    {
      MainForm theMainForm = (MainForm)ParentForm;
      if (theMainForm != null)
        theMainForm.setChanged();
    }

    /// <summary>
    /// The width properties are found by column index, so they rely on the column order set in the
    /// constructor.
    /// </summary>
    public int InputSetColumnWidth
    {
      get { return dataGridView1.Columns[1].Width; }
      set { dataGridView1.Columns[1].Width = value; }
    }

    public int InputCondsColumnWidth
    {
      get { return dataGridView1.Columns[2].Width; }
      set { dataGridView1.Columns[2].Width = value; }
    }

    public int RuleColumnWidth
    {
      get { return dataGridView1.Columns[3].Width; }
      set { dataGridView1.Columns[3].Width = value; }
    }

    public int ObjectOrderColumnWidth
    {
      get { return dataGridView1.Columns[4].Width; }
      set { dataGridView1.Columns[4].Width = value; }
    }

    public int DefaultSettingsColumnWidth
    {
      get { return dataGridView1.Columns[5].Width; }
      set { dataGridView1.Columns[5].Width = value; }
    }

    /// <summary>
    /// Turning the filter on refills the sort-by list from the headers of columns 1 to 4. Selecting
    /// index 0 then runs comboBoxSortBy_SelectedIndexChanged, which sorts the grid and fills the
    /// view list. Turning it off makes the columns unsortable again, restores their read-only state
    /// and shows every row.
    /// </summary>
    private void checkBoxUseFilter_CheckedChanged(object sender, EventArgs e)
    {
      dataGridView1.SuspendLayout();

      bool bUseFilter = checkBoxUseFilter.Checked;
      comboBoxSortBy.Enabled = bUseFilter;
      comboBoxView.Enabled = bUseFilter;

      if (bUseFilter)
      {
        comboBoxSortBy.Items.Clear();
        for (int i = 1; i < 5; i++)
          comboBoxSortBy.Items.Add(dataGridView1.Columns[i].HeaderText);

        comboBoxSortBy.SelectedIndex = 0;
      }
      else
      {
        // reset grid
        for (int i = 1; i < 5; i++)
        {
          dataGridView1.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
          dataGridView1.Columns[i].ReadOnly = m_bReadOnly;
        }
        // Sorting on the key column restores key order, which is the rule order that the up and
        // down buttons keep.
        this.dataGridView1.Sort(this.dataGridView1.Columns[0], System.ComponentModel.ListSortDirection.Ascending);

        foreach (DataGridViewRow row in dataGridView1.Rows)
          row.Visible = true;
      }

      dataGridView1.ResumeLayout();
    }

    /// <summary>
    /// Entry 0 shows every row. Any other entry shows only rows whose cell in the sort-by column
    /// has exactly the chosen text; a null cell is hidden for every entry but 0.
    /// </summary>
    private void comboBoxView_SelectedIndexChanged(object sender, EventArgs e)
    {
      dataGridView1.SuspendLayout();

      foreach (DataGridViewRow row in dataGridView1.Rows)
      {
        if (comboBoxView.SelectedIndex == 0)
        {
          row.Visible = true;
          continue;
        }

        // Sort-by index i refers to grid column i + 1, because column 0 was left out of the
        // sort-by list.
        object objValue = row.Cells[comboBoxSortBy.SelectedIndex + 1].Value;
        if (objValue != null && objValue.ToString() == (string)comboBoxView.SelectedItem)
          row.Visible = true;
        else
          row.Visible = false;
      }

      dataGridView1.ResumeLayout();
    }

    /// <summary>
    /// Sorts by the chosen column, makes only that column sortable, and rebuilds the view list from
    /// its values. Outside read-only mode the chosen column becomes read-only, so its values can't
    /// change while they order and filter the rows.
    /// </summary>
    private void comboBoxSortBy_SelectedIndexChanged(object sender, EventArgs e)
    {
      dataGridView1.SuspendLayout();
      if (!m_bReadOnly)
      {
        // set all columns as editable
        for (int i = 1; i < 5; i++)
          dataGridView1.Columns[i].ReadOnly = false;

        // set the selected column as not-editable
        dataGridView1.Columns[comboBoxSortBy.SelectedIndex + 1].ReadOnly = true;
      }

      // set all column to not sorted
      for (int i = 1; i < 5; i++)
        dataGridView1.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;

      // refit grid
      dataGridView1.Columns[comboBoxSortBy.SelectedIndex + 1].SortMode = DataGridViewColumnSortMode.Automatic;
      dataGridView1.Sort(dataGridView1.Columns[comboBoxSortBy.SelectedIndex + 1], System.ComponentModel.ListSortDirection.Ascending);


      // reset combo-box2
      comboBoxView.Items.Clear();
      // The view list starts with the "all" entry and then adds each distinct value in sorted row
      // order, with null cells listed as "".
      comboBoxView.Items.Add(strAll);
      foreach (DataGridViewRow row in dataGridView1.Rows)
      {
        string name = (string)row.Cells[comboBoxSortBy.SelectedIndex + 1].Value;
        if (name == null)
          name = "";

        if (!comboBoxView.Items.Contains(name))
          comboBoxView.Items.Add(name);
      }

      // reset selected val
      comboBoxView.SelectedIndex = 0;
      dataGridView1.ResumeLayout();
    }

    /// <summary>
    /// The move and delete buttons depend on how many rows are selected.
    /// </summary>
    private void dataGridView1_SelectionChanged(object sender, EventArgs e)
    {
      enableToolStripBtns();
      
    }

    /// <summary>
    /// Reacts only to read-only changes: read-only columns get grey selection colours, and editable
    /// ones go back to a new default style, which also drops any other style set on that column.
    /// </summary>
    private void dataGridView1_ColumnStateChanged(object sender, DataGridViewColumnStateChangedEventArgs e)
    {
      if (e.StateChanged != DataGridViewElementStates.ReadOnly)
        return;

      if (e.Column.ReadOnly)
      {
        e.Column.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.Gray;
        e.Column.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.LightGray;
      }
      else
      {
        e.Column.DefaultCellStyle = new DataGridViewCellStyle();
      }
    }
  }
}
