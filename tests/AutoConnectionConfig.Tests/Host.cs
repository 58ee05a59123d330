using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.AdvanceSteel.AutoConnectionConfig;
using Mono.Data.Sqlite;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace AutoConnectionConfig.Tests
{
    /// <summary>
    /// Lays a fresh stand-in data folder for a test, drives MainForm as RunDialog builds it, and
    /// answers the modal dialogs that a job opens.
    /// </summary>
    static class Host
    {
        public static string Fresh()
        {
            string folder = Path.Combine(Path.GetTempPath(), "acc-tests", Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("HOST_DATA_PATH", Path.Combine(folder, "data"));
            HostLibraries.DataFolder.Lay();
            new DSCROOTSCOMLib.Project().registProject(null);
            AppSettings.Default.Reset();
            dbReaderUtility.reopenDatabase();
            return folder;
        }

        public static string Rules { get { return HostLibraries.DataFolder.RulesDatabase; } }

        public static string User { get { return HostLibraries.DataFolder.UserDatabase; } }

        /// <summary>
        /// The user database with every table and row of the vendor's, so that it holds a
        /// writable copy of the rules.
        /// </summary>
        public static void SeedUser()
        {
            string[] tables = (string[])typeof(dbReaderUtility).GetField("m_tablesName", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            foreach (string table in tables)
                DbTools.createTable(table, ASRepository.eDatabase.kUser);
            using (var connection = ASRepository.DatabaseFactory.CreateDatabase().CreateConnection(ASRepository.eDatabase.kUser))
                dbReaderUtility.createJointTables(connection);
            Sql(User, "ATTACH DATABASE '" + Rules + "' AS vendor;" + string.Concat(tables.Concat(new[] { "AutoConnectionParamSetItems_BasePlate" })
                .Select(table => "INSERT INTO " + table + " SELECT * FROM vendor." + table + ";")));
        }

        /// <summary>A drawing file, with its project database made from the template and registered when asked.</summary>
        public static string Drawing(string folder, bool withProject)
        {
            string dwg = Path.Combine(folder, "hall.dwg");
            File.WriteAllText(dwg, "");
            if (withProject)
            {
                File.Copy(HostLibraries.DataFolder.Template, DbTools.getProjectDatabasePath(dwg));
                DbTools.registProject(DbTools.getProjectDatabasePath(dwg));
            }
            return dwg;
        }

        public static void Sql(string database, string sql)
        {
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + database))
            using (SqliteCommand command = new SqliteCommand(sql, connection))
            {
                connection.Open();
                command.ExecuteNonQuery();
            }
        }

        public static object Scalar(string database, string sql)
        {
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + database + ";FailIfMissing=True"))
            using (SqliteCommand command = new SqliteCommand(sql, connection))
            {
                connection.Open();
                return command.ExecuteScalar();
            }
        }

        public static long Count(string database, string table, string where = "1")
        {
            return (long)Scalar(database, "SELECT COUNT(*) FROM " + table + " WHERE " + where);
        }

        public static T Get<T>(object owner, string field)
        {
            Type type = owner.GetType();
            while (type.GetField(field, BindingFlags.NonPublic | BindingFlags.Instance) == null)
                type = type.BaseType;
            return (T)type.GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        public static object Call(object owner, string method, params object[] args)
        {
            return owner.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, args);
        }

        /// <summary>What an action writes to the console, by line.</summary>
        public static string[] Output(Action action)
        {
            StringWriter output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>MainForm built and shown as RunDialog builds it.</summary>
        public static MainForm Open(string dwg, HostProgram.KernelEvents kernelEvents = null)
        {
            dbReaderUtility.reopenDatabase();
            MainForm form = new MainForm();
            form.DwgFullPathName = dwg;
            form.KernelEvents = kernelEvents;
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>MainForm as Open gives it, switched to the configurations view.</summary>
        public static MainForm OpenConfigurations(string dwg, HostProgram.KernelEvents kernelEvents = null)
        {
            MainForm form = Open(dwg, kernelEvents);
            Click(form, "toolStripButton1");
            return form;
        }

        /// <summary>The tree node at the path of texts under the root, selected.</summary>
        public static TreeNode Select(MainForm form, params string[] path)
        {
            TreeView tree = Get<TreeView>(form, "treeView1");
            TreeNode node = tree.Nodes[0];
            foreach (string text in path)
                node = node.Nodes.Cast<TreeNode>().First(n => n.Text == text);
            tree.SelectedNode = node;
            Application.DoEvents();
            return node;
        }

        /// <summary>Clicks a tool strip button, which the user can do only while it is enabled.</summary>
        public static void Click(object owner, string button)
        {
            ToolStripItem item = Get<ToolStripItem>(owner, button);
            Xunit.Assert.True(item.Enabled && item.Owner.Enabled, button + " is disabled");
            item.PerformClick();
            Application.DoEvents();
        }

        /// <summary>
        /// Answers the next file dialog with a path, as the user types it and clicks Open or Save.
        /// </summary>
        public static void AnswerFile(string path)
        {
            Answer<Form>(dialog =>
            {
                FileDialog files = Get<FileDialog>(dialog, "owner");
                Get<ComboBox>(files, "fileNameComboBox").Text = path;
                Get<Button>(files, "openSaveButton").PerformClick();
            }, "DialogForm");
        }

        /// <summary>
        /// Runs handler on the first visible form of type T that opens from now on (a modal
        /// dialog of the job), once.
        /// </summary>
        public static void Answer<T>(Action<T> handler, string typeName = null) where T : Form
        {
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && f.Modal && (typeName == null || f.GetType().Name == typeName));
                if (dialog == null)
                    return;
                timer.Stop();
                timer.Dispose();
                handler(dialog);
            };
            timer.Start();
        }
    }
}
