/*
 * Drives the configuration dialog end to end: each test prepares fresh data through Host and opens
 * a MainForm. It then works the tree, toolbar buttons, editor grids and nested dialogs the way a
 * user would. Finally it checks tree texts, control state, the lines the host writes, or the rows
 * left in the SQLite files. Small helpers read a node's child texts, pick combo-box values in grid
 * cells, select a single grid row, fill in name dialogs and read the key column of a table.
 * Database assertions come after Apply or OK, and one test shows that Cancel leaves the files as
 * they were.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AdvanceSteel.AutoConnectionConfig;
using Xunit;

namespace AutoConnectionConfig.Tests
{
    /// <summary>
    /// One test a job of the dialog, through MainForm as RunDialog builds it.
    /// </summary>
    public class DialogTests
    {
        /// <summary>
        /// Gives the Text of each direct child of node, in tree order; grandchildren are not
        /// included, and a childless node gives an empty array, which tests check with
        /// Assert.Empty.
        /// </summary>
        static string[] Texts(TreeNode node)
        {
            return node.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
        }

        /// <summary>
        /// Opens three times: without a drawing, then with one to change the layout and press OK,
        /// then again to see that layout restored.
        /// </summary>
        [Fact]
        public void OpenShowsTheDatabasesAndRestoresTheSavedLayout()
        {
            string folder = Host.Fresh();
            // With a null drawing path, the root holds only the Advance and User databases; the
            // Project database appears once a drawing path is given.
            using (MainForm form = Host.Open(null))
            {
                TreeNode root = Host.Get<TreeView>(form, "treeView1").Nodes[0];
                Assert.Equal(new[] { "Advance", "User" }, Texts(root));
            }

            string dwg = Host.Drawing(folder, false);
            using (MainForm form = Host.Open(dwg))
            {
                TreeNode root = Host.Get<TreeView>(form, "treeView1").Nodes[0];
                Assert.Equal(new[] { "Advance", "User", "Project" }, Texts(root));
                Assert.Equal(new[] { "Standard" }, Texts(root.Nodes[0]));
                Assert.Equal(new[] { "Beam to column", "Column base" }, Texts(root.Nodes[0].Nodes[0]));

                // The selection, form size and splitter distance are all set before OK, so the
                // third open can check each of them.
                Host.Click(form, "toolStripButton1");
                Host.Select(form, "Advance", "Standard", "Column base");
                form.Size = new Size(800, 500);
                Host.Get<SplitContainer>(form, "splitContainer1").SplitterDistance = 250;
                Host.Get<Button>(form, "btnOK").PerformClick();
            }

            using (MainForm form = Host.Open(dwg))
            {
                // FullPath joins the node texts from the root down with the tree's path separator,
                // so the root's own text leads the string and the selected Column base ends it.
                Assert.Equal("[-]##%##Advance##%##Standard##%##Column base", Host.Get<TreeView>(form, "treeView1").SelectedNode.FullPath);
                Assert.Equal(new Size(800, 500), form.Size);
                Assert.Equal(250, Host.Get<SplitContainer>(form, "splitContainer1").SplitterDistance);
                // A restored category selection also shows the Category editor, as selecting a
                // category does in the other tests.
                Assert.True(Host.Get<Category>(form, "ctrlCategory").Visible);
            }
        }

        [Fact]
        public void BrowseListsChildrenAndDoubleClickSelectsTheirNode()
        {
            Host.Fresh();
            using (MainForm form = Host.OpenConfigurations(null))
            {
                ListView list = Host.Get<ListView>(form, "listView1");
                // Selecting a database node fills listView1 with its children in two columns; the
                // first item is the Standard profile with a second column of "1".
                Host.Select(form, "Advance");
                Assert.True(list.Visible);
                Assert.Equal(2, list.Columns.Count);
                Assert.Equal(new[] { "Standard", "1" }, list.Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));

                Host.Select(form, "Advance", "Standard");
                Assert.Equal(new[] { "Beam to column", "Column base" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));
                // Host.Call invokes the handler by name; with the second item selected it moves
                // the tree selection to the Column base node and shows its editor.
                list.Items[1].Selected = true;
                Host.Call(form, "listView1_DoubleClick", list, EventArgs.Empty);
                Assert.Equal("Column base", Host.Get<TreeView>(form, "treeView1").SelectedNode.Text);
                Assert.True(Host.Get<Category>(form, "ctrlCategory").Visible);

                // After toolStripButton2, selecting with no names leaves a single-column list of
                // the two databases.
                Host.Click(form, "toolStripButton2");
                Host.Select(form);
                Assert.Single(list.Columns);
                Assert.Equal(new[] { "Advance", "User" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));
            }
        }

        [Fact]
        public void UseHandsTheProfileAndCategoryToTheHost()
        {
            Host.Fresh();
            // Host.Output collects the lines written while the action runs, so the assertion below
            // also proves that nothing else was written.
            string[] lines = Host.Output(() =>
            {
                using (MainForm form = Host.OpenConfigurations(null, new HostProgram.KernelEvents()))
                {
                    Host.Select(form, "Advance", "Standard");
                    // useStripButton acts on the selected profile and sets ExitStatus to
                    // eUseConfiguration; btnUse then acts on a category, giving the second line.
                    Host.Click(form, "useStripButton");
                    Assert.Equal(ExitStatus.eUseConfiguration, form.ExitStatus);
                    Host.Select(form, "Advance", "Standard", "Column base");
                    Host.Get<Button>(form, "btnUse").PerformClick();
                }
            });
            Assert.Equal(new[] { "Host: apply profile 1 of database 0", "Host: apply category 2 of database 0" }, lines);
        }

        [Fact]
        public void HelpOpensTheDialogsTopic()
        {
            Host.Fresh();
            // The help button gives exactly one output line, which names the dialog's help topic.
            using (MainForm form = Host.Open(null))
                Assert.Equal(new[] { "Host help: topic _AutoConnectionConfig" }, Host.Output(() => Host.Click(form, "helpStripButton")));
        }

        static DataGridView Grid(MainForm form, string control)
        {
            // Both editors, Category and JointsDefaultSettings, are user controls holding a grid
            // named dataGridView1, so one lookup serves each of them.
            return Host.Get<DataGridView>(Host.Get<UserControl>(form, control), "dataGridView1");
        }

        /// <summary>Picks a value in a combo-box cell as the user does.</summary>
        static void Pick(DataGridView grid, int row, int column, string value)
        {
            // BeginEdit works on the current cell, so the cell is made current first;
            // EditingControl is a ComboBox only after editing of a combo-box cell has begun.
            grid.CurrentCell = grid.Rows[row].Cells[column];
            grid.BeginEdit(false);
            ((ComboBox)grid.EditingControl).SelectedItem = value;

            // EndEdit commits the chosen item to the cell, so later reads of Value and later
            // button clicks see the new value.
            grid.EndEdit();
        }

        /// <summary>
        /// Makes the row current in the given column (column 4 for the settings grid), commits any
        /// pending edit, then leaves exactly that row selected for the up, down and delete buttons.
        /// </summary>
        static void SelectRow(DataGridView grid, int row, int column = 1)
        {
            grid.CurrentCell = grid.Rows[row].Cells[column];
            grid.EndEdit();
            grid.ClearSelection();
            grid.Rows[row].Selected = true;
        }

        [Fact]
        public void CategoryEditorAddsDeletesMovesAndChangesConfigurations()
        {
            Host.Fresh();
            Host.SeedUser();
            using (MainForm form = Host.OpenConfigurations(null))
            {
                Host.Select(form, "User", "Standard", "Beam to column");
                Category category = Host.Get<Category>(form, "ctrlCategory");
                DataGridView grid = Grid(form, "ctrlCategory");
                // Column 3 holds the rule names and column 1 the input set, as read back here for
                // the two seeded rows.
                Assert.Equal(new object[] { "End plate", "Gusset plate" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[3].Value));
                grid.CurrentCell = grid.Rows[1].Cells[2];
                Assert.Equal("Column and beam", grid.Rows[0].Cells[1].Value);

                // Row 0, the configuration with key 1, gets rule Clip angle and input set Column
                // alone; after Apply these read back as RuleInternalName ClipAngle and InputSet 2.
                Pick(grid, 0, 3, "Clip angle");
                Pick(grid, 0, 1, "Column alone");
                // Selecting row 1 and pressing up swaps the two rows, and down swaps them back, so
                // the order is again Clip angle then Gusset plate before the add.
                SelectRow(grid, 1);
                Host.Click(category, "upBtn");
                Assert.Equal(new object[] { "Gusset plate", "Clip angle" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[3].Value));
                Host.Click(category, "downBtn");
                // The added third row is saved after Apply with key 10000, category 1, input set 1
                // and owner USER.
                Host.Click(category, "addBtn");
                Assert.Equal(3, grid.Rows.Count);
                // Row 1 is Gusset plate again after the move back, so this delete removes key 2,
                // which the count of zero confirms.
                SelectRow(grid, 1);
                Host.Click(category, "delBtn");

                CheckBox filter = Host.Get<CheckBox>(category, "checkBoxUseFilter");
                ComboBox sortBy = Host.Get<ComboBox>(category, "comboBoxSortBy");
                ComboBox view = Host.Get<ComboBox>(category, "comboBoxView");
                // With the filter on, sort index 2 orders the rows by rule name, and the view box
                // offers "(All)" followed by each distinct rule name in that order.
                filter.Checked = true;
                sortBy.SelectedIndex = 2;
                string[] rules = grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[3].Value).ToArray();
                Assert.Equal(rules.OrderBy(r => r), rules);
                Assert.Equal(new[] { "(All)" }.Concat(rules.Distinct()), view.Items.Cast<string>());
                // Choosing a rule in the view hides the other rows rather than removing them, so
                // only visible rows are compared.
                view.SelectedItem = "Clip angle";
                Assert.Equal(new object[] { "Clip angle" }, grid.Rows.Cast<DataGridViewRow>().Where(r => r.Visible).Select(r => r.Cells[3].Value));
                // The filter is turned off before Apply; the rows were only hidden, so none of
                // them is lost.
                filter.Checked = false;

                Host.Get<Button>(form, "btnApply").PerformClick();
            }
            Assert.Equal("ClipAngle", Host.Scalar(Host.User, "SELECT RuleInternalName FROM AutoConnectionConfig WHERE [Key] = 1"));
            Assert.Equal(2, Host.Scalar(Host.User, "SELECT InputSet FROM AutoConnectionConfig WHERE [Key] = 1"));
            Assert.Equal(0L, Host.Count(Host.User, "AutoConnectionConfig", "[Key] = 2"));
            Assert.Equal(1L, Host.Count(Host.User, "AutoConnectionConfig", "[Key] = 10000 AND Category = 1 AND InputSet = 1 AND OwnerText = 'USER'"));
        }

        [Fact]
        public void RuleParametersFromTheHostPagesLandInTheRuleTable()
        {
            Host.Fresh();
            Host.SeedUser();
            using (MainForm form = Host.OpenConfigurations(null, new HostProgram.KernelEvents()))
            {
                Host.Select(form, "User", "Standard", "Column base");
                DataGridView grid = Grid(form, "ctrlCategory");
                SelectRow(grid, 0);
                string[] shown = null;
                // The handler receives the SituationPages window and reads its single grid as
                // name=value pairs, skipping the new-row line. It sets the second value to 6, adds
                // a Washer row, and accepts.
                Host.Answer<HostProgram.SituationPages>(pages =>
                {
                    DataGridView values = pages.Controls.OfType<DataGridView>().Single();
                    shown = values.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => r.Cells[0].Value + "=" + r.Cells[1].Value).ToArray();
                    values.Rows[1].Cells[1].Value = "6";
                    values.Rows.Add("Washer", "yes");
                    ((Button)pages.AcceptButton).PerformClick();
                });
                // OnCellContentClick is protected, so reflection raises a content click on column
                // 5 of row 0, which opens the pages for that configuration's rule.
                typeof(DataGridView).GetMethod("OnCellContentClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(grid, new object[] { new DataGridViewCellEventArgs(5, 0) });
                // 20.5 is joined into the string, so the expected text uses the current culture's
                // decimal separator, the same as the cell value's text.
                Assert.Equal(new[] { "PlateThickness=" + 20.5, "AnchorCount=4", "Material=S355" }, shown);
                // Accepting the pages counts as a change, so Apply is enabled; after it the edited
                // AnchorCount and the new Washer row are stored under ConfigKey 3.
                Assert.True(Host.Get<Button>(form, "btnApply").Enabled);
                Host.Get<Button>(form, "btnApply").PerformClick();
            }
            Assert.Equal("6", Host.Scalar(Host.User, "SELECT Value FROM AutoConnectionParamSetItems_BasePlate WHERE ConfigKey = 3 AND NameOnFiler = 'AnchorCount'"));
            Assert.Equal(1L, Host.Count(Host.User, "AutoConnectionParamSetItems_BasePlate", "ConfigKey = 3 AND NameOnFiler = 'Washer' AND Value = 'yes' AND ParamType = 3"));
        }

        [Fact]
        public void TheHostStartsTheDialogAndUsesAProfile()
        {
            string folder = Host.Fresh();
            string dwg = Host.Drawing(folder, false);
            // status starts as eOk, so the final assertion shows that Run's return value replaced
            // it.
            ExitStatus status = ExitStatus.eOk;
            // This handler runs on the MainForm that Program.Run opens; after btnUse it closes the
            // form so that Run can return.
            Host.Answer<MainForm>(form =>
            {
                Host.Click(form, "toolStripButton1");
                Host.Select(form, "Advance", "Standard");
                Host.Get<Button>(form, "btnUse").PerformClick();
                form.Close();
            });
            Assert.Equal(new[] { "Host: apply profile 1 of database 0" }, Host.Output(() => status = HostProgram.Program.Run(dwg, new HostProgram.KernelEvents())));
            Assert.Equal(ExitStatus.eUseConfiguration, status);
        }

        static string[] Column(DataGridView grid, int column)
        {
            // Reads one column's values as strings in row order; a null cell gives null, and a
            // value of another type makes the cast throw.
            return grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[column].Value).ToArray();
        }

        /// <summary>
        /// Edits joint default settings at four levels, each written to its own table: the
        /// database, a profile, a category and a configuration node under a category.
        /// </summary>
        [Fact]
        public void JointDefaultSettingsAreEditedAtEveryLevel()
        {
            Host.Fresh();
            Host.SeedUser();
            using (MainForm form = Host.Open(null))
            {
                Host.Click(form, "toolStripButton2");
                JointsDefaultSettings settings = Host.Get<JointsDefaultSettings>(form, "ctrlJointsDefaultSettings");
                DataGridView grid = Grid(form, "ctrlJointsDefaultSettings");
                // Host.Select returns the selected node; under a category node its children are
                // the configurations, named by rule.
                Assert.Equal(new[] { "End plate", "Gusset plate" }, Texts(Host.Select(form, "User", "Standard", "Beam to column")));

                // At database level, the one row changes to Heavy column and an added row gets
                // rule Gusset plate; these become RuleParamKey 2 on key 1 and a GussetPlate row
                // with RuleParamKey -1.
                Host.Select(form, "User");
                Assert.Equal(new[] { "Light column" }, Column(grid, 4));
                Pick(grid, 0, 4, "Heavy column");
                Host.Click(settings, "addBtn");
                Pick(grid, 1, 3, "Gusset plate");

                // The profile's only row, Base plate, is deleted, leaving the grid and, after
                // Apply, the profile settings table empty.
                Host.Select(form, "User", "Standard");
                Assert.Equal(new[] { "Base plate" }, Column(grid, 3));
                SelectRow(grid, 0, 4);
                Host.Click(settings, "delBtn");
                Assert.Equal(0, grid.Rows.Count);

                // The row added at category level is stored in the categories table as category 1,
                // rule BasePlate, RuleParamKey 1.
                Host.Select(form, "User", "Standard", "Beam to column");
                Host.Click(settings, "addBtn");
                Pick(grid, 0, 4, "Light column");

                // The node under Column base starts with one Heavy column row; the added row gets
                // Light column and Standing column and is stored with InputSetConds 2 and owner
                // USER.
                Host.Select(form, "User", "Standard", "Column base", "Base plate");
                Assert.Equal(new[] { "Heavy column" }, Column(grid, 4));
                Host.Click(settings, "addBtn");
                Pick(grid, 1, 4, "Light column");
                Pick(grid, 1, 2, "Standing column");

                Host.Get<Button>(form, "btnApply").PerformClick();
            }
            Assert.Equal(2, Host.Scalar(Host.User, "SELECT RuleParamKey FROM AutoConnectionRuleSettingsGeneral WHERE [Key] = 1"));
            Assert.Equal(1L, Host.Count(Host.User, "AutoConnectionRuleSettingsGeneral", "RuleInternalName = 'GussetPlate' AND RuleParamKey = -1"));
            Assert.Equal(0L, Host.Count(Host.User, "AutoConnectionRuleSettingsProfiles"));
            Assert.Equal(1L, Host.Count(Host.User, "AutoConnectionRuleSettingsCategories", "Category = 1 AND RuleInternalName = 'BasePlate' AND RuleParamKey = 1"));
            Assert.Equal(1L, Host.Count(Host.User, "AutoConnectionRuleSettingsConfigurations", "Category = 2 AND RuleInternalName = 'BasePlate' AND RuleParamKey = 1 AND InputSetConds = 2 AND OwnerText = 'USER'"));
        }

        static void Type(Form dialog, string text, bool ok = true)
        {
            // Types the name, asserts that the chosen button accepts it, then clicks it; ok false
            // clicks Cancel instead of OK.
            Host.Get<TextBox>(dialog, "txtName").Text = text;
            Button button = Host.Get<Button>(dialog, ok ? "btnOk" : "btnCancel");
            Assert.True(button.Enabled);
            button.PerformClick();
        }

        [Fact]
        public void PropertiesRenamesAProfile()
        {
            Host.Fresh();
            Host.SeedUser();
            using (MainForm form = Host.OpenConfigurations(null))
            {
                Host.Select(form, "Advance", "Standard");
                // Properties is disabled on a profile of the Advance database and enabled on a
                // User profile.
                Assert.False(Host.Get<ToolStripButton>(form, "propertiesStripButton").Enabled);

                TreeNode profile = Host.Select(form, "User", "Standard");
                bool duplicateRefused = false;
                Host.Answer<RenameProfile>(dialog =>
                {
                    // Filter already names a profile, so OK is disabled for it; the rename then
                    // goes through with Renamed.
                    Host.Get<TextBox>(dialog, "txtName").Text = "Filter";
                    duplicateRefused = !Host.Get<Button>(dialog, "btnOk").Enabled;
                    Type(dialog, "Renamed");
                });
                Host.Click(form, "propertiesStripButton");
                Assert.True(duplicateRefused);
                // The new name shows in the tree at once, but it reaches RunName only through the
                // OK below.
                Assert.Equal("Renamed", profile.Text);
                Host.Get<Button>(form, "btnOK").PerformClick();
            }
            Assert.Equal("Renamed", Host.Scalar(Host.User, "SELECT RunName FROM AutoConnectionProfiles WHERE [Key] = 1"));
        }

        [Fact]
        public void CopyToTheUserAndToANewProjectDatabase()
        {
            string folder = Host.Fresh();
            string dwg = Host.Drawing(folder, false);
            string project = DbTools.getProjectDatabasePath(dwg);
            using (MainForm form = Host.OpenConfigurations(dwg))
            {
                Host.Select(form, "Advance", "Standard");
                Host.Answer<Copy>(dialog =>
                {
                    // radioButton1 sends the copy to the User database; the copied profile brings
                    // both of its categories along.
                    Host.Get<RadioButton>(dialog, "radioButton1").PerformClick();
                    Type(dialog, "Standard");
                });
                Host.Click(form, "copyStripButton");
                Assert.Equal(new[] { "Beam to column", "Column base" }, Texts(Host.Select(form, "User", "Standard")));

                Host.Select(form, "Advance", "Standard");
                bool duplicateRefused = false;
                Host.Answer<Copy>(dialog =>
                {
                    Host.Get<RadioButton>(dialog, "radioButton1").PerformClick();
                    // A second copy with the same name into User leaves OK disabled, so the dialog
                    // is cancelled instead.
                    duplicateRefused = !Host.Get<Button>(dialog, "btnOk").Enabled;
                    Type(dialog, "Standard", false);
                });
                Host.Click(form, "copyStripButton");
                Assert.True(duplicateRefused);

                Host.Select(form, "Advance", "Standard", "Column base");
                // Without a radio click, the category copy goes to the project database; this
                // registers the project path derived from the drawing and adds the category under
                // Project, Standard.
                Host.Answer<Copy>(dialog => Type(dialog, "Column base"));
                Host.Click(form, "copyStripButton");
                Assert.Equal(project, DSCROOTSCOMLib.Project.RegisteredPath);
                Assert.Equal(new[] { "Column base" }, Texts(Host.Select(form, "Project", "Standard")));
                Host.Get<Button>(form, "btnApply").PerformClick();
            }
            // After Apply, User has the Standard profile with 2 categories, 3 configurations and 3
            // BasePlate parameter rows. The project copy points to its own Column alone input set,
            // Vertical condition and 3 parameter rows.
            Assert.Equal(2L, Host.Count(Host.User, "AutoConnectionCategories", "Profile = (SELECT [Key] FROM AutoConnectionProfiles WHERE RunName = 'Standard')"));
            Assert.Equal(3L, Host.Count(Host.User, "AutoConnectionConfig"));
            Assert.Equal(3L, Host.Count(Host.User, "AutoConnectionParamSetItems_BasePlate"));
            Assert.Equal(1L, Host.Count(project, "AutoConnectionConfig", "RuleInternalName = 'BasePlate' AND InputSet = (SELECT [Key] FROM AutoConnectionInputSet WHERE RunName = 'Column alone')"));
            Assert.Equal(1L, Host.Count(project, "AutoConnectionInputObjectCondItems", "Condition = (SELECT [Key] FROM AutoConnectionGeomConditions WHERE RunName = 'Vertical')"));
            Assert.Equal(3L, Host.Count(project, "AutoConnectionParamSetItems_BasePlate", "ConfigKey = (SELECT [Key] FROM AutoConnectionConfig)"));
        }

        static string Keys(string database, string table)
        {
            // Joins the distinct keys in ascending order with commas, for example keys 3 and 1
            // give "1,3"; IFNULL turns an empty table's NULL into "". The table name is joined
            // into the SQL as given.
            return (string)Host.Scalar(database, "SELECT IFNULL(GROUP_CONCAT(k), '') FROM (SELECT DISTINCT [Key] AS k FROM " + table + " ORDER BY k)");
        }

        [Fact]
        public void DeleteTakesTheDependenciesThatNothingElseUses()
        {
            Host.Fresh();
            Host.SeedUser();
            using (MainForm form = Host.OpenConfigurations(null))
            {
                // The category is deleted first and the tree keeps Beam to column; deleting the
                // profile after that leaves the database node with no children.
                Host.Select(form, "User", "Standard", "Column base");
                Host.Click(form, "deleteStripButton");
                Assert.Equal(new[] { "Beam to column" }, Texts(Host.Get<TreeView>(form, "treeView1").SelectedNode));
                Host.Select(form, "User", "Standard");
                Host.Click(form, "deleteStripButton");
                Assert.Empty(Texts(Host.Get<TreeView>(form, "treeView1").SelectedNode));
                Host.Get<Button>(form, "btnApply").PerformClick();
            }
            // After Apply each table keeps only the listed keys, and the BasePlate parameter table
            // is left empty.
            Assert.Equal("2", Keys(Host.User, "AutoConnectionProfiles"));
            Assert.Equal("3", Keys(Host.User, "AutoConnectionCategories"));
            Assert.Equal("3", Keys(Host.User, "AutoConnectionCategoriesItems"));
            Assert.Equal("4", Keys(Host.User, "AutoConnectionCategoriesItemsDesc"));
            Assert.Equal("2", Keys(Host.User, "AutoConnectionModelRoles"));
            Assert.Equal("2", Keys(Host.User, "AutoConnectionModelRolesItems"));
            Assert.Equal("4", Keys(Host.User, "AutoConnectionConfig"));
            Assert.Equal("1", Keys(Host.User, "AutoConnectionInputSet"));
            Assert.Equal("1", Keys(Host.User, "AutoConnectionInputObjectCondSet"));
            Assert.Equal("1", Keys(Host.User, "AutoConnectionInputObjectCondItems"));
            Assert.Equal("1", Keys(Host.User, "AutoConnectionGeomConditions"));
            Assert.Equal("2", Keys(Host.User, "AutoConnectionObjectsOrderForJoints"));
            Assert.Equal("", Keys(Host.User, "AutoConnectionParamSetItems_BasePlate"));
        }

        [Fact]
        public void ExportWritesAProfileAndACategoryToNewFiles()
        {
            string folder = Host.Fresh();
            string profileFile = Path.Combine(folder, "profile.sqlite");
            string categoryFile = Path.Combine(folder, "category.sqlite");
            using (MainForm form = Host.OpenConfigurations(null))
            {
                Host.Select(form, "Advance", "Standard");
                // AnswerFile supplies the path for the export's file dialog; the profile file gets
                // the whole profile and the category file gets only Column base.
                Host.AnswerFile(profileFile);
                Host.Click(form, "exportStripButton");
                Host.Select(form, "Advance", "Standard", "Column base");
                Host.AnswerFile(categoryFile);
                Host.Click(form, "exportStripButton");
            }
            Assert.Equal("Standard", Host.Scalar(profileFile, "SELECT RunName FROM AutoConnectionProfiles"));
            Assert.Equal(2L, Host.Count(profileFile, "AutoConnectionCategories"));
            Assert.Equal(3L, Host.Count(profileFile, "AutoConnectionConfig"));
            Assert.Equal(3L, Host.Count(profileFile, "AutoConnectionParamSetItems_BasePlate"));
            Assert.Equal("Column base", Host.Scalar(categoryFile, "SELECT RunName FROM AutoConnectionCategories"));
            Assert.Equal(1L, Host.Count(categoryFile, "AutoConnectionConfig", "RuleInternalName = 'BasePlate'"));
            // The export path setting holds the last file written, here the category file.
            Assert.Equal(categoryFile, AppSettings.Default.ExportPath);
        }

        [Fact]
        public void ImportCopiesAFilesProfilesIntoTheSelectedDatabase()
        {
            string folder = Host.Fresh();
            string file = Path.Combine(folder, "rules.sqlite");
            File.Copy(Host.Rules, file);
            string notADatabase = Path.Combine(folder, "notes.sqlite");
            File.WriteAllText(notADatabase, "not a database");
            using (MainForm form = Host.OpenConfigurations(null))
            {
                Host.Select(form, "User");
                // A file holding plain text adds nothing to User; the copy of the rules file then
                // adds its Standard and Filter profiles.
                Host.AnswerFile(notADatabase);
                Host.Click(form, "importStripButton");
                Assert.Empty(Texts(Host.Get<TreeView>(form, "treeView1").Nodes[0].Nodes[1]));
                Host.AnswerFile(file);
                Host.Click(form, "importStripButton");
                Assert.Equal(new[] { "Standard", "Filter" }, Texts(Host.Get<TreeView>(form, "treeView1").Nodes[0].Nodes[1]));
                Host.Get<Button>(form, "btnOK").PerformClick();
            }
            // Imported profiles take the owner USER, and their categories and configurations come
            // with them.
            Assert.Equal(2L, Host.Count(Host.User, "AutoConnectionProfiles", "Owner = 'USER'"));
            Assert.Equal(3L, Host.Count(Host.User, "AutoConnectionCategories"));
            Assert.Equal(4L, Host.Count(Host.User, "AutoConnectionConfig"));
        }

        [Fact]
        public void CancelLeavesTheFilesAndApplyWritesThem()
        {
            Host.Fresh();
            Host.SeedUser();
            using (MainForm form = Host.OpenConfigurations(null))
            {
                Host.Select(form, "User", "Standard", "Column base");
                Host.Click(form, "deleteStripButton");
                // Use is disabled while a change is unsaved; Cancel sets ExitStatus to eCancel,
                // and the file keeps both categories of profile 1.
                Assert.False(Host.Get<Button>(form, "btnUse").Enabled);
                Host.Get<Button>(form, "btnCancel").PerformClick();
                Assert.Equal(ExitStatus.eCancel, form.ExitStatus);
            }
            Assert.Equal(2L, Host.Count(Host.User, "AutoConnectionCategories", "Profile = 1"));

            // The trigger aborts every delete on the BasePlate parameter table, so saving the
            // category deletion fails until it is dropped.
            Host.Sql(Host.User, "CREATE TRIGGER locked BEFORE DELETE ON AutoConnectionParamSetItems_BasePlate BEGIN SELECT RAISE(ABORT, 'locked'); END;");
            using (MainForm form = Host.OpenConfigurations(null))
            {
                Host.Select(form, "User", "Standard", "Column base");
                Host.Click(form, "deleteStripButton");
                Button apply = Host.Get<Button>(form, "btnApply");
                // A table that fails to save keeps Apply on, Use off and the dialog open.
                apply.PerformClick();
                Assert.True(apply.Enabled);
                Assert.False(Host.Get<Button>(form, "btnUse").Enabled);
                // OK fails the same way and the form stays visible.
                Host.Get<Button>(form, "btnOK").PerformClick();
                Assert.True(form.Visible);

                // With the trigger gone, the same Apply succeeds: Apply turns off, Use turns on,
                // and the category and its parameter rows are removed.
                Host.Sql(Host.User, "DROP TRIGGER locked");
                apply.PerformClick();
                Assert.False(apply.Enabled);
                Assert.True(Host.Get<Button>(form, "btnUse").Enabled);
                Assert.Equal(1L, Host.Count(Host.User, "AutoConnectionCategories", "Profile = 1"));
                Assert.Equal(0L, Host.Count(Host.User, "AutoConnectionParamSetItems_BasePlate"));
            }
        }

        [Fact]
        public void MovingARuleTakesItsParameterRowsAlong()
        {
            Host.Fresh();
            Host.SeedUser();
            // Adds a parameter row for the end plate rule on ConfigKey 1, the first configuration
            // of Beam to column.
            Host.Sql(Host.User, "INSERT INTO AutoConnectionParamSetItems_EndPlate VALUES (1, 1, 1, 'Gap', 1, '10', 1)");
            using (MainForm form = Host.OpenConfigurations(null))
            {
                Host.Select(form, "User", "Standard", "Beam to column");
                SelectRow(Grid(form, "ctrlCategory"), 0);
                // Moving that row down stores EndPlate under key 2, and its parameter row moves
                // with it to ConfigKey 2.
                Host.Click(Host.Get<Category>(form, "ctrlCategory"), "downBtn");
                Host.Get<Button>(form, "btnApply").PerformClick();
            }
            Assert.Equal("EndPlate", Host.Scalar(Host.User, "SELECT RuleInternalName FROM AutoConnectionConfig WHERE [Key] = 2"));
            Assert.Equal(2, Host.Scalar(Host.User, "SELECT ConfigKey FROM AutoConnectionParamSetItems_EndPlate"));
        }

        [Fact]
        public void TheVendorDatabaseIsWritableOnlyForItsOwnerWhoseKeysComeFromItsRange()
        {
            Host.Fresh();
            using (MainForm form = Host.OpenConfigurations(null))
            {
                // In the Advance database a profile can be copied but not deleted, and the
                // category editor's toolbar is disabled.
                Host.Select(form, "Advance", "Standard");
                Assert.False(Host.Get<ToolStripButton>(form, "deleteStripButton").Enabled);
                Assert.True(Host.Get<ToolStripButton>(form, "copyStripButton").Enabled);
                Host.Select(form, "Advance", "Standard", "Beam to column");
                Assert.False(Host.Get<ToolStrip>(Host.Get<Category>(form, "ctrlCategory"), "toolStrip1").Enabled);
            }

            // Setting ODBC_OwnerKey to DSC in the control database makes the Advance database
            // writable in the next dialog.
            Host.Sql(HostLibraries.DataFolder.ControlDatabase, "UPDATE DefaultSettings SET Value = 'DSC' WHERE Name = 'ODBC_OwnerKey'");
            using (MainForm form = Host.OpenConfigurations(null))
            {
                Host.Select(form, "Advance", "Standard");
                Assert.True(Host.Get<ToolStripButton>(form, "deleteStripButton").Enabled);
                Host.Select(form, "Advance", "Standard", "Beam to column");
                Category category = Host.Get<Category>(form, "ctrlCategory");
                Assert.True(Host.Get<ToolStrip>(category, "toolStrip1").Enabled);
                Host.Click(category, "addBtn");
                Host.Get<Button>(form, "btnOK").PerformClick();
            }
            // The row added there is stored in the rules file with key 5, category 1 and owner
            // DSC.
            Assert.Equal(1L, Host.Count(Host.Rules, "AutoConnectionConfig", "[Key] = 5 AND Category = 1 AND OwnerText = 'DSC'"));
        }

        [Fact]
        public void ASecondCopyReusesTheSetsByNameAndGetsItsOwnParameterRows()
        {
            Host.Fresh();
            using (MainForm form = Host.OpenConfigurations(null))
            {
                // The same category is copied twice into User under two names, both placed under
                // one Standard profile.
                foreach (string name in new[] { "Base one", "Base two" })
                {
                    Host.Select(form, "Advance", "Standard", "Column base");
                    Host.Answer<Copy>(dialog => Type(dialog, name));
                    Host.Click(form, "copyStripButton");
                }
                Assert.Equal(new[] { "Base one", "Base two" }, Texts(Host.Select(form, "User", "Standard")));
                Host.Get<Button>(form, "btnApply").PerformClick();
            }
            // After Apply there is one profile with 2 configurations, 2 input sets, 2 geometric
            // conditions and 6 parameter rows, 3 for each copy; each copy has its own AnchorCount
            // row.
            Assert.Equal(1L, Host.Count(Host.User, "AutoConnectionProfiles"));
            Assert.Equal(2L, Host.Count(Host.User, "AutoConnectionConfig"));
            Assert.Equal(2L, Host.Count(Host.User, "AutoConnectionInputSet"));
            Assert.Equal(2L, Host.Count(Host.User, "AutoConnectionGeomConditions"));
            Assert.Equal(6L, Host.Count(Host.User, "AutoConnectionParamSetItems_BasePlate"));
            Assert.Equal(2L, Host.Count(Host.User, "AutoConnectionParamSetItems_BasePlate", "NameOnFiler = 'AnchorCount'"));
        }

        [Fact]
        public void ACopyTakesAllSevenInputItemsAndPassesOverDeletedParameterRows()
        {
            string folder = Host.Fresh();
            // Adds three input objects and a "Five items" set to the rules file; the set lists
            // five item keys and fills the last two slots with -1.
            Host.Sql(Host.Rules, "INSERT INTO AutoConnectionInputObjects VALUES (3, 'Plate', 2, '-'); INSERT INTO AutoConnectionInputObjects VALUES (4, 'Bolt', 3, '-');"
                + "INSERT INTO AutoConnectionInputObjects VALUES (5, 'Anchor', 3, '-'); INSERT INTO AutoConnectionInputSet VALUES (3, 'Five items', 'DSC', 5, 1, 2, 3, 4, 5, -1, -1);");
            Host.SeedUser();
            string project = DbTools.getProjectDatabasePath(Host.Drawing(folder, false));
            // Changing the project database path's extension gives the drawing path that the
            // dialog is opened with.
            using (MainForm form = Host.OpenConfigurations(Path.ChangeExtension(project, "dwg")))
            {
                Host.Select(form, "User", "Standard", "Column base");
                Host.Answer<Copy>(dialog =>
                {
                    // The first copy places Base two in User; the original Column base and its
                    // parameter rows are then deleted before the next copy.
                    Host.Get<RadioButton>(dialog, "radioButton1").PerformClick();
                    Type(dialog, "Base two");
                });
                Host.Click(form, "copyStripButton");
                Host.Get<Button>(form, "btnApply").PerformClick();
                Host.Select(form, "User", "Standard", "Column base");
                Host.Click(form, "deleteStripButton");

                Host.Select(form, "User", "Standard", "Base two");
                Host.Answer<Copy>(dialog =>
                {
                    // radioButton2 sends the second copy elsewhere; the assertions below read the
                    // project database.
                    Host.Get<RadioButton>(dialog, "radioButton2").PerformClick();
                    Type(dialog, "Base two");
                });
                Host.Click(form, "copyStripButton");
                Host.Get<Button>(form, "btnApply").PerformClick();
            }
            // The project ends with a five-item input set whose fifth item is Anchor and whose
            // sixth is -1, plus 3 parameter rows for its single configuration.
            Assert.Equal(1L, Host.Count(project, "AutoConnectionInputSet", "Items = 5 AND Item5 = (SELECT [Key] FROM AutoConnectionInputObjects WHERE RunName = 'Anchor') AND Item6 = -1"));
            Assert.Equal(3L, Host.Count(project, "AutoConnectionParamSetItems_BasePlate", "ConfigKey = (SELECT [Key] FROM AutoConnectionConfig)"));
        }
    }
}
