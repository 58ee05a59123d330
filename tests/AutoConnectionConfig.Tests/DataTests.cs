/*
 * Loads the three database slots for a drawing, hands out new keys, filters the rule lists, reads
 * comment lists, finds project paths, creates tables and checks the name dialogs, each test
 * starting from Host.Fresh so data from one test never reaches another. Direct SQL edits are
 * followed by dbReaderUtility.reopenDatabase so that what the test changed is read back. Private
 * members are reached by name through Host.Get and Host.Call, so renaming a field or method breaks
 * these tests without a build error.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Autodesk.AdvanceSteel.AutoConnectionConfig;
using Xunit;

namespace AutoConnectionConfig.Tests
{
    /// <summary>
    /// The databases, keys and rule lists that every job rests on, through dbReaderUtility and
    /// MainForm's own loading.
    /// </summary>
    public class DataTests
    {
        [Fact]
        public void ThreeSlotsLoadAndMissingTablesAreCreated()
        {
            string folder = Host.Fresh();
            string dwg = Host.Drawing(folder, true);
            using (MainForm form = new MainForm())
            {
                form.DwgFullPathName = dwg;
                Host.Call(form, "fillDataSetArray");
                // Slot 0 is the vendor's rules database, slot 1 the user's and slot 2 the
                // drawing's project database; the counts below match what the shipped rules script
                // fills in, while the user database and the project database start without rows.
                dsAdvanceRepo[] slots = Host.Get<dsAdvanceRepo[]>(form, "dsAdvanceArray");

                Assert.Equal(2, slots[0].AutoConnectionProfiles.Rows.Count);
                Assert.Equal(4, slots[0].AutoConnectionConfig.Rows.Count);
                Assert.Equal(3, slots[0].getRuleParamSetItemsTable("BasePlate").Rows.Count);
                Assert.Equal(0, slots[1].AutoConnectionProfiles.Rows.Count);
                Assert.Equal(0, slots[2].AutoConnectionCategories.Rows.Count);
                Assert.True(slots[0].ReadOnly);
                Assert.False(slots[1].ReadOnly);
            }
            // Loading must have added any missing tables, so both the user and project databases
            // pass the check; the ClipAngle items table exists in the user database but has no
            // rows.
            string[] missing;
            Assert.True(dbReaderUtility.isValidDatabase(ASRepository.eDatabase.kUser, out missing));
            Assert.True(dbReaderUtility.isValidDatabase(ASRepository.eDatabase.kProject, out missing));
            Assert.Equal(0, Host.Count(Host.User, "AutoConnectionParamSetItems_ClipAngle"));
        }

        [Fact]
        public void NewKeysComeFromTheDeveloperRangeOrTheSettingsStart()
        {
            Host.Fresh();
            DataTable table = new DataTable();
            table.Columns.Add("Key", typeof(int));
            table.PrimaryKey = new[] { table.Columns[0] };
            // Under the default owner setting the next key is 10001, one above the highest key
            // taken, even though 5000 is free below it.
            table.Rows.Add(10000);
            table.Rows.Add(5000);

            int key;
            dbReaderUtility.getNextAvailableKey(table, out key);
            Assert.Equal(10001, key);

            Host.Sql(HostLibraries.DataFolder.ControlDatabase, "UPDATE DefaultSettings SET Value = 'PARTNER' WHERE Name = 'ODBC_OwnerKey'");
            dbReaderUtility.reopenDatabase();
            dbReaderUtility.getNextAvailableKey(table, out key);
            Assert.Equal(5001, key);

            // With 5000 to 5099 all taken, the PARTNER owner gets 10001 again.
            for (int i = 5001; i <= 5099; i++)
                table.Rows.Add(i);
            dbReaderUtility.getNextAvailableKey(table, out key);
            Assert.Equal(10001, key);

            DataTable items = new DataTable();
            items.Columns.Add("Key", typeof(int));
            items.Columns.Add("SubKey", typeof(int));
            items.PrimaryKey = new[] { items.Columns[0], items.Columns[1] };
            // Here the primary key is two columns, Key and SubKey; with PARTNER still in force the
            // test expects 5001.
            items.Rows.Add(5000, 1);
            items.Rows.Add(5001, 2);
            dbReaderUtility.getNextAvailableKeyWithSubKey(items, out key);
            Assert.Equal(5001, key);
        }

        [Fact]
        public void RuleListsLeaveOutBracingToPlateInAnyCaseAndShearPlateExactly()
        {
            Host.Fresh();
            // One bracing-to-plate rule and one shear plate rule are added, each spelled
            // differently from the names the lists leave out.
            Host.Sql(Host.Rules, "INSERT INTO AutoConnectionRules VALUES ('BRACINGtoPlate', NULL); INSERT INTO Rules2nd VALUES ('BRACINGtoPlate', 'Upper bracing');"
                + "INSERT INTO AutoConnectionRules VALUES ('Shearplate', NULL); INSERT INTO Rules2nd VALUES ('Shearplate', 'Shear plate 2');");
            dbReaderUtility.reopenDatabase();

            // BRACINGtoPlate is missing because that exclusion ignores case.
            Assert.Equal(new[] { "BasePlate", "ClipAngle", "EndPlate" }, dbReaderUtility.Rules.Keys.OrderBy(k => k));
            // Shearplate stays because the ShearPlate exclusion matches the exact spelling only.
            Assert.Equal(new[] { "GussetPlate", "Shearplate" }, dbReaderUtility.HRLRules.Keys.OrderBy(k => k));
            Assert.Equal("Base plate", dbReaderUtility.getJointRunName("BasePlate"));
            Assert.Equal("Gusset plate", dbReaderUtility.getJointRunName("GussetPlate"));
            // A rule that no table names gives its own name back.
            Assert.Equal("Unknown", dbReaderUtility.getJointRunName("Unknown"));
        }

        [Fact]
        public void CommentListsComeFromTheRulesTableWhenItHasOne()
        {
            Host.Fresh();
            Dictionary<int, string> comments;
            dbReaderUtility.getRuleCommentList("BasePlate", out comments);
            Assert.Equal(new[] { "Light column", "Heavy column" }, comments.OrderBy(c => c.Key).Select(c => c.Value));
            // Rules whose tables hold no comment list, and rules not known at all, give an empty
            // dictionary and no error.
            foreach (string rule in new[] { "EndPlate", "ClipAngle", "Unknown" })
            {
                dbReaderUtility.getRuleCommentList(rule, out comments);
                Assert.Empty(comments);
            }
        }

        [Fact]
        public void ProjectPathsAndTablesFollowTheirRules()
        {
            string folder = Host.Fresh();
            string dwg = System.IO.Path.Combine(folder, "hall.dwg");
            // A drawing that does not exist has no project path, and neither does a bare file
            // name.
            Assert.Null(DbTools.getProjectDatabasePath(dwg));
            Assert.Null(DbTools.getProjectDatabasePath("hall.dwg"));
            System.IO.File.WriteAllText(dwg, "");
            // Once the drawing exists, its project database sits next to it with the same name and
            // the sqlite extension that the stub database reports.
            Assert.Equal(System.IO.Path.Combine(folder, "hall.sqlite"), DbTools.getProjectDatabasePath(dwg));

            string file = System.IO.Path.Combine(folder, "x.sqlite");
            // The template is laid as an empty file, so this copy starts with no tables.
            System.IO.File.Copy(HostLibraries.DataFolder.Template, file);
            ASRepository.DbFile dbFile = new ASRepository.DbFile(file);
            // Without a database file, and for a table name the code does not know, no table is
            // created.
            Assert.False(DbTools.createTable("AutoConnectionCategories"));
            Assert.False(DbTools.createTable("Unknown", ASRepository.eDatabase.kX, dbFile));
            Assert.True(DbTools.createTable("AutoConnectionCategories", ASRepository.eDatabase.kX, dbFile));
            // The second call finds the table already there and returns false.
            Assert.False(DbTools.createTable("AutoConnectionCategories", ASRepository.eDatabase.kX, dbFile));
            string[] missing;
            Assert.False(dbReaderUtility.isValidDatabase(dbFile, out missing));
            // The copy has only the categories table, so every other expected table is listed as
            // missing, 16 in all.
            Assert.Equal(16, missing.Length);
            Assert.Contains("AutoConnectionCategoriesItems", missing);
        }

        [Fact]
        public void NameDialogsRefuseNamesAlreadyUsedWhereTheyGo()
        {
            Host.Fresh();
            Dictionary<int, string> names = new Dictionary<int, string> { { 1, "Standard" }, { 2, "Filter" } };
            // Key -1 is not in the dictionary, so the box stays empty and OK is off because the
            // text has length zero.
            using (RenameProfile rename = new RenameProfile(names, -1))
            {
                Assert.Equal("", rename.ProfileName);
                Assert.False(Host.Get<System.Windows.Forms.Button>(rename, "btnOk").Enabled);
            }
            using (RenameProfile rename = new RenameProfile(names, 1))
            {
                System.Windows.Forms.Button ok = Host.Get<System.Windows.Forms.Button>(rename, "btnOk");
                Assert.Equal("Standard", rename.ProfileName);
                Assert.True(ok.Enabled);
                // Setting Text raises TextChanged, and ValidateText turns OK off because key 2
                // already holds Filter.
                Host.Get<System.Windows.Forms.TextBox>(rename, "txtName").Text = "Filter";
                Assert.False(ok.Enabled);
            }
            // The first dictionary is empty and the second holds Standard; the test expects the
            // name to pass for the user database and to be refused for the project database.
            using (Copy copy = new Copy(new Dictionary<int, string>(), names, "Standard"))
            {
                System.Windows.Forms.Button ok = Host.Get<System.Windows.Forms.Button>(copy, "btnOk");
                Host.Get<System.Windows.Forms.RadioButton>(copy, "radioButton1").PerformClick();
                Assert.True(ok.Enabled);
                Assert.Equal(ASRepository.eDatabase.kUser, copy.Destination);
                Host.Get<System.Windows.Forms.RadioButton>(copy, "radioButton2").PerformClick();
                Assert.False(ok.Enabled);
                Assert.Equal(ASRepository.eDatabase.kProject, copy.Destination);
            }
        }
    }
}
