/*
 * Edits automatic connection profiles, their categories and joint rule settings, kept in up to
 * three databases held in dsAdvanceArray and shown as children of a single "[-]" root in the tree.
 * On Load, fillDataSetArray validates and fills each database's tables, FillTreeView builds the
 * tree from those in-memory tables, and RestoreUserSettings reselects the last node and restores
 * the window layout. Selecting a node shows either a list of its children, the Category editor or
 * the JointsDefaultSettings editor in the right panel, depending on which of the two view buttons
 * is checked. Rename, copy, delete and import edit the in-memory tables and call setChanged;
 * updateData writes them to the databases when Apply or OK runs, while export writes straight to a
 * chosen file. Each tree node carries its context in its depth and Tag: the Tag of the level-1
 * ancestor is the database slot, and deeper Tags are row keys.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;

using Autodesk.AdvanceSteel.ASSettings;

using AstSTEELAUTOMATIONLib;

namespace Autodesk.AdvanceSteel.AutoConnectionConfig
{
	/// <summary>
	/// Summary description for MainForm.
	/// </summary>
	public class MainForm : Form
	{
		/// <summary>
		/// Editor for one category, shown in the right panel in the category view when a category
		/// node is selected. It shares Panel2 with listView1 and ctrlJointsDefaultSettings, and
		/// treeView1_AfterSelect hides all three before showing one.
		/// </summary>
		private Autodesk.AdvanceSteel.AutoConnectionConfig.Category ctrlCategory;
        /// <summary>
        /// Editor shown in the right panel for non-root nodes while the joint settings view
        /// (toolStripButton2) is checked.
        /// </summary>
        private Autodesk.AdvanceSteel.AutoConnectionConfig.JointsDefaultSettings ctrlJointsDefaultSettings;
		/// <summary>
		/// Drawing path set by the caller. DbTools.getProjectDatabasePath derives the project
		/// database location from it, and a null result hides the project branch and disables the
		/// project destination when copying.
		/// </summary>
		private string m_strDwgFullPathName;
		/// <summary>
		/// Result reported to the caller through ExitStatus. The OK, Cancel and Use handlers set it
		/// to eOk, eCancel or eUseConfiguration.
		/// </summary>
		private ExitStatus m_ExitStatus;		

        /// <summary>
        /// One repository per database slot: 0 is kAdvance, 1 is kUser and 2 is kProject, as mapped
        /// by getDataSourceFromIndex. The Tags of the level-1 tree nodes index into this array.
        /// </summary>
        private dsAdvanceRepo[] dsAdvanceArray;

        /// <summary>
        /// Callback object that OnUse uses to pass the chosen profile or category back. The caller
        /// must assign it through KernelEvents before Use is clicked.
        /// </summary>
        private AstDotNetExchangeUtilities m_KernelEvents;

        /// <summary>
        /// Set when the kAdvance database fails validation or cannot be filled. FillTreeView then
        /// builds no tree at all.
        /// </summary>
        private bool m_bAstorRulesDatabaseCriticalError;
        /// <summary>
        /// Set when the user database's missing tables cannot be created or its data cannot be
        /// filled. Slot 1 is then skipped by FillTreeView, by the fill loop in fillDataSetArray and
        /// by updateData.
        /// </summary>
        private bool m_bAstorAddinDatabaseCriticalError;
        /// <summary>
        /// Set when the project database cannot be repaired or filled, including from
        /// createProjectDatabase. FillTreeView then leaves out the project branch.
        /// </summary>
        private bool m_bAstorProjectDatabaseCriticalError;

        /// <summary>
        /// Localized labels read once by Localize for the three database nodes. Each label is also
        /// the node's Name, which SelectNode matches against saved path segments.
        /// </summary>
        private string strNodeAdvanceText;
        private string strNodeUserText;
        private string strNodeProjectText;

        /// <summary>
        /// Column header texts used by FillListView. The first names the single name column; the
        /// other two label the second column when profiles or categories are listed.
        /// </summary>
        private string strListViewHeaderText;
        private string strListViewHeaderCategoryText;
        private string strListViewHeaderProfileText;

        /// <summary>
        /// Dialog titles applied to the RenameProfile and Copy dialogs for the category rename, new
        /// and copy actions.
        /// </summary>
        private string strRenameCategoryText;

        private string strActionNewProfile;
        private string strActionNewCategory;
        private string strActionCopyProfile;
        private string strActionCopyCategory;

        /// <summary>
        /// File dialog filter for import and export. If the localized text is not a valid filter, a
        /// fixed ".mdb" filter is used instead, and in both cases ".mdb" is then replaced by the
        /// real extension of the database engine.
        /// </summary>
        private string strExportFilter;

        private System.ComponentModel.IContainer components;
        private SplitContainer splitContainer1;
        private ToolStrip toolStrip1;
        private ToolStripButton propertiesStripButton;
        private ToolStripButton useStripButton;
        private TreeView treeView1;
        private ListView listView1;
        private ImageList treeImageList;
        private Button btnOK;
        private Button btnCancel;
        private Button btnApply;
        private ContextMenuStrip treeMenuStrip;
        private ToolStripMenuItem useMenuItem;
        private ToolStripMenuItem propertiesMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem copyMenuItem;
        private ToolStripMenuItem deleteMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem exportMenuItem;
        private ToolStripMenuItem importMenuItem;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem helpMenuItem;
        private ImageList toolStripImageList;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripButton copyStripButton;
        private ToolStripButton deleteStripButton;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripButton importStripButton;
        private ToolStripButton exportStripButton;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripButton helpStripButton;
        private Button btnUse;
        /// <summary>
        /// Two view toggles: toolStripButton1 selects the category view and toolStripButton2 the
        /// joint settings view. toolStripButton_Click keeps exactly one of them checked, and
        /// FillTreeView adds rule nodes only while toolStripButton2 is checked.
        /// </summary>
        private ToolStrip toolStrip2;
        private ToolStripButton toolStripButton1;
        private ToolStripButton toolStripButton2;

        /// <summary>
        /// Builds the controls and the three repositories but reads no data. The databases are
        /// first read in MainForm_Load, so DwgFullPathName and KernelEvents can still be assigned
        /// between construction and showing the form.
        /// </summary>
        public MainForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // The window icon is the icon associated with the running assembly's file.
            Icon = System.Drawing.Icon.ExtractAssociatedIcon(System.Reflection.Assembly.GetExecutingAssembly().Location);


			// Both editors are created in code rather than by the designer and docked into Panel2
			// over listView1. Only one of the three is visible at a time.
			ctrlCategory = new Category();
			ctrlCategory.Parent = splitContainer1.Panel2;
			ctrlCategory.Dock = DockStyle.Fill;

            ctrlJointsDefaultSettings = new JointsDefaultSettings();
            ctrlJointsDefaultSettings.Parent = splitContainer1.Panel2;
            ctrlJointsDefaultSettings.Dock = DockStyle.Fill;

            // Every slot gets a repository, even when the user or project database later proves
            // unusable, so the array never holds a null entry.
            dsAdvanceArray = new dsAdvanceRepo[3];
            for (int i = 0; i < 3; ++i)
            {
                dsAdvanceArray[i] = new dsAdvanceRepo(getDataSourceFromIndex(i), getDatabaseFromIndex(i), null);
            }

            // Localize must run after InitializeComponent because it overwrites texts on controls
            // the designer created; without it the designer resource texts would remain.
            Localize();
        }

        /// <summary>
        /// Reads each visible string from AstCrtlDb by numeric id and applies it to the matching
        /// button, menu item and tooltip. It also caches the strings used later for tree nodes,
        /// list headers and dialog titles.
        /// </summary>
        private void Localize()
        {
            Text = AstCrtlDb.Instance.readGUI_PRP(35100);
            btnUse.Text = AstCrtlDb.Instance.readGUI_PRP(35101);
            btnOK.Text = AstCrtlDb.Instance.readGUI_PRP(35102);
            btnCancel.Text = AstCrtlDb.Instance.readGUI_PRP(35103);
            btnApply.Text = AstCrtlDb.Instance.readGUI_PRP(35104);

            // A toolbar button and its context menu twin share one string, so both always show the
            // same label. The Use action reuses the id already read for btnUse.
            string localizedString = AstCrtlDb.Instance.readGUI_PRP(35105);
            propertiesStripButton.Text = localizedString;
            propertiesMenuItem.Text = localizedString;
            propertiesStripButton.ToolTipText = localizedString;
            propertiesMenuItem.ToolTipText = localizedString;

            localizedString = AstCrtlDb.Instance.readGUI_PRP(35101);
            useStripButton.Text = localizedString;
            useMenuItem.Text = localizedString;
            useStripButton.ToolTipText = localizedString;
            useMenuItem.ToolTipText = localizedString;

            localizedString = AstCrtlDb.Instance.readGUI_PRP(35106);
            copyStripButton.Text = localizedString;
            copyMenuItem.Text = localizedString;
            copyStripButton.ToolTipText = localizedString;
            copyMenuItem.ToolTipText = localizedString;

            localizedString = AstCrtlDb.Instance.readGUI_PRP(35107);
            deleteStripButton.Text = localizedString;
            deleteMenuItem.Text = localizedString;
            deleteStripButton.ToolTipText = localizedString;
            deleteMenuItem.ToolTipText = localizedString;

            localizedString = AstCrtlDb.Instance.readGUI_PRP(35108);
            importStripButton.Text = localizedString;
            importMenuItem.Text = localizedString;
            importStripButton.ToolTipText = localizedString;
            importMenuItem.ToolTipText = localizedString;

            localizedString = AstCrtlDb.Instance.readGUI_PRP(35109);
            exportStripButton.Text = localizedString;
            exportMenuItem.Text = localizedString;
            exportStripButton.ToolTipText = localizedString;
            exportMenuItem.ToolTipText = localizedString;

            localizedString = AstCrtlDb.Instance.readGUI_PRP(35110);
            helpStripButton.Text = localizedString;
            helpMenuItem.Text = localizedString;
            helpStripButton.ToolTipText = localizedString;
            helpMenuItem.ToolTipText = localizedString;

            localizedString = AstCrtlDb.Instance.readGUI_PRP(35137);
            toolStripButton1.Text = localizedString;
            toolStripButton1.ToolTipText = localizedString;

            localizedString = AstCrtlDb.Instance.readGUI_PRP(35138);
            toolStripButton2.Text = localizedString;
            toolStripButton2.ToolTipText = localizedString;

            strNodeAdvanceText = AstCrtlDb.Instance.readGUI_PRP(35111);
            strNodeUserText = AstCrtlDb.Instance.readGUI_PRP(35112);
            strNodeProjectText = AstCrtlDb.Instance.readGUI_PRP(35113);

            strListViewHeaderText = AstCrtlDb.Instance.readGUI_PRP(35114);
            strListViewHeaderCategoryText = AstCrtlDb.Instance.readGUI_PRP(35115);
            strListViewHeaderProfileText = AstCrtlDb.Instance.readGUI_PRP(35116);

            strRenameCategoryText = AstCrtlDb.Instance.readGUI_PRP(35117);

            strActionNewProfile = AstCrtlDb.Instance.readGUI_PRP(35118);
            strActionNewCategory = AstCrtlDb.Instance.readGUI_PRP(35119);
            strActionCopyProfile = AstCrtlDb.Instance.readGUI_PRP(35120);
            strActionCopyCategory = AstCrtlDb.Instance.readGUI_PRP(35121);

            strExportFilter = AstCrtlDb.Instance.readGUI_PRP(35122);
        }

		/// <summary>
		/// Must be set by the caller before OnUse can run.
		/// </summary>
		public AstDotNetExchangeUtilities KernelEvents
		{ 
			get{return m_KernelEvents;}
			set{ m_KernelEvents = value;}
		}

		/// <summary>
		/// Drawing path used to locate the project database. It is read during Load, so it must be
		/// assigned before the form is shown.
		/// </summary>
		public string DwgFullPathName
		{
			get{return m_strDwgFullPathName;}
			set{m_strDwgFullPathName = value;}
		}

		/// <summary>
		/// Read by the caller after the form closes to learn which action ended the session.
		/// </summary>
		public ExitStatus ExitStatus
		{
			get{return m_ExitStatus;}
			set{m_ExitStatus = value;}
		}

		/// <summary>
		/// Loads all databases, then builds the tree, then restores the saved selection and layout.
		/// The order matters: FillTreeView reads the filled tables and toolStripButton2, and
		/// SelectNode inside RestoreUserSettings needs the tree nodes to exist.
		/// </summary>
		private void MainForm_Load(object sender, EventArgs e)
		{
            // The wait cursor stays on while every database is validated and read.
            Cursor.Current = Cursors.WaitCursor;

            fillDataSetArray();

            // Was the View changed between two dialog sessions ?
            if (AppSettings.Default.CurrentView != toolStripButton1.Checked)
            {
                // toolStripButton2 is set to the opposite value, so exactly one view is checked
                // before FillTreeView decides whether to add rule nodes.
                toolStripButton1.Checked = AppSettings.Default.CurrentView;
                toolStripButton2.Checked = !toolStripButton1.Checked;
            }

            FillTreeView();

            RestoreUserSettings();

            Cursor.Current = Cursors.Default;
		}

		
		/// <summary>
		/// Rebuilds the whole tree from the in-memory tables. It adds a "[-]" root and one node per
		/// usable database (Tag = slot index), with profile nodes (Tag = profile Key) below them
		/// and category nodes (Tag = category Key) below those. In the joint settings view it also
		/// adds rule nodes under each category. Rows marked Deleted are skipped throughout, so
		/// pending deletions vanish from the tree before they are saved.
		/// </summary>
		private void FillTreeView()
		{
            // Without the kAdvance database nothing is built, not even the "[-]" root.
            if (m_bAstorRulesDatabaseCriticalError) return;

            treeView1.BeginUpdate();
            // The selection goes with the old nodes, so nothing acts on a node no longer in the tree.
            treeView1.SelectedNode = null;
            treeView1.Nodes.Clear();
            // The single top node; every database node is added under treeView1.Nodes[0].
            treeView1.Nodes.Add("[-]", "[-]", 0, 0);

            // Slot 0 always gets a node here. Slots 1 and 2 are skipped on a critical error, and
            // slot 2 is also skipped when the drawing has no project database path. Because the
            // Tag stays the slot index, getCurrentDatabaseArrIdx still finds slot 2 even when the
            // user node is missing and the project node becomes the second child.
            for (int i = 0; i < 3; ++i)
			{
                string nodeText = strNodeAdvanceText;
                int ImageIndex = 1; // image for the first Node must be different from other node images

                if (i == 1)
                {
                    if (m_bAstorAddinDatabaseCriticalError) continue;

                    nodeText = strNodeUserText;
                    ImageIndex = 0;
                }
                else if (i == 2)
                {
                    if (m_bAstorProjectDatabaseCriticalError || DbTools.getProjectDatabasePath(DwgFullPathName) == null) continue;

                    nodeText = strNodeProjectText;
                    ImageIndex = 0;
                }

                // Name equals the display text so that SelectNode, which finds nodes by Name, can
                // match the FullPath segments saved in the settings.
                TreeNode rootNode = new TreeNode(nodeText);
                rootNode.Name = nodeText;
                rootNode.ImageIndex = ImageIndex;
                rootNode.SelectedImageIndex = ImageIndex;
                rootNode.Tag = i;

                dsAdvanceRepo currentDs = dsAdvanceArray[i];
                if (currentDs != null && currentDs.AutoConnectionProfiles != null)
                {
                    //Adding profile nodes
                    foreach (DataRow rRow in currentDs.AutoConnectionProfiles.Rows)
                    {
                        // Reading a column of a row in the Deleted state throws, so this check
                        // must come before any cast of the row's fields.
                        if (rRow.RowState == DataRowState.Deleted) continue;

                        // Exclude from the list, the display of the profile categories (internal usage only)
                        if ((int)rRow["UsedForFiltering"] == 1) continue;

                        // The display text comes from RunName, and the Key used by every later
                        // lookup is kept in Tag.
                        TreeNode profileNode = new TreeNode((string)rRow["RunName"]);
                        profileNode.Name = profileNode.Text;
                        profileNode.ImageIndex = 2;
                        profileNode.SelectedImageIndex = 2;
                        profileNode.Tag = (int)rRow["Key"];

                        //adding category nodes

                        if (currentDs.AutoConnectionCategories != null)
                        {
                            foreach (DataRow cRow in currentDs.AutoConnectionCategories.Rows)
                            {
                                if (cRow.RowState == DataRowState.Deleted) continue;
                                // A category belongs to a profile when its Profile column holds
                                // that profile's Key. The whole categories table is scanned once
                                // for each profile.
                                if ((int)cRow["Profile"] != (int)rRow["Key"]) continue;

                                TreeNode categoryNode = new TreeNode((string)cRow["RunName"]);
                                categoryNode.Name = categoryNode.Text;
                                categoryNode.ImageIndex = 3;
                                categoryNode.SelectedImageIndex = 3;
                                categoryNode.Tag = (int)cRow["Key"];

                                // Rule nodes are built only in the joint settings view. Switching
                                // views calls FillTreeView again, so they appear and disappear
                                // with the view.
                                if (toolStripButton2.Checked)
                                {
                                    if (currentDs.AutoConnectionConfig != null)
                                    {
                                        foreach (DataRow confRow in currentDs.AutoConnectionConfig.Rows)
                                        {
                                            if (confRow.RowState == DataRowState.Deleted) continue;

                                            if ((int)confRow["Category"] == (int)cRow["Key"])
                                            {
                                                // Several config rows can name the same rule for one
                                                // category. Only the first row creates a node, which
                                                // is keyed by RuleInternalName.
                                                if (categoryNode.Nodes.ContainsKey((string)confRow["RuleInternalName"])) continue;
                                                // The display text is the rule's run name, looked up
                                                // from its internal name. Name keeps the internal
                                                // name, which treeView1_AfterSelect passes to
                                                // ctrlJointsDefaultSettings.setData.
                                                TreeNode ruleNode = new TreeNode(dbReaderUtility.getJointRunName((string)confRow["RuleInternalName"]));
                                                ruleNode.Name = (string)confRow["RuleInternalName"];
                                                ruleNode.ImageIndex = 4;
                                                ruleNode.SelectedImageIndex = 4;
                                                // Rule nodes carry the category Key rather than a
                                                // rule key; the rule itself is identified by Name.
                                                ruleNode.Tag = (int)cRow["Key"];
                                                categoryNode.Nodes.Add(ruleNode);



                                            }
                                        }
                                    }
                                }

                                profileNode.Nodes.Add(categoryNode);
                            }
                        }

                        rootNode.Nodes.Add(profileNode);
                    }
                }
                // A database node is added even when its repository has no profiles table, so an
                // empty database still appears in the tree.
                treeView1.Nodes[0].Nodes.Add(rootNode);
            }
			
			// BeginUpdate and EndUpdate suppress redrawing while every node is replaced.
			treeView1.EndUpdate();
		}

		/// <summary>
		/// Runs after every selection change. It refreshes the enabled states, hides the three
		/// right-panel views, then shows the one that fits the node's level and the active view.
		/// </summary>
		private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
		{
			TreeNode curSel = treeView1.SelectedNode;

			// Runs first so the toolbar reflects the new node even when one of the early returns
			// below leaves the right panel empty.
			enableMenuItems();
						
			ctrlCategory.Hide();
            ctrlJointsDefaultSettings.Hide();
			listView1.Hide();

            // Identify on which database the user is currently working
            int index = getCurrentDatabaseArrIdx(curSel);
			// The node depth is cast directly to eTreeLevel, so adding a tree level or reordering
			// that enum changes every level test in this file.
			eTreeLevel eLevel = (eTreeLevel)curSel.Level;

            // Category view: a category node opens the Category editor, and any other node lists
            // its children in listView1.
            if (toolStripButton1.Checked)
            {
                if (eLevel == eTreeLevel.kCategory)
                {
                    // An index of -1 means the node has no database ancestor, so the editor is not
                    // filled and the panel stays empty.
                    if (index == -1) return;
                    // The repository slot is passed by ref together with the category Key stored
                    // in the node's Tag.
                    ctrlCategory.setData(ref dsAdvanceArray[index], (int)curSel.Tag);
                    ctrlCategory.Show();
                }
                else
                {
                    FillListView(curSel);
                    listView1.Show();
                }
            }
            else // Joint Settings
            {
                // Joint settings view: at kRoot level the children are listed, and every other
                // level opens the joint settings editor for that level.
                if (eLevel == eTreeLevel.kRoot)
                {
                    FillListView(curSel);
                    listView1.Show();
                }
                else
                {
                    if (index == -1) return;
                    if (eLevel == eTreeLevel.kConfiguration)
                    {
                        // Rule nodes also pass their Name, the rule's internal name, along with
                        // the category Key from their Tag.
                        ctrlJointsDefaultSettings.setData(ref dsAdvanceArray[index], (int)curSel.Tag, eLevel, curSel.Name);
                    }
                    else
                    {
                        ctrlJointsDefaultSettings.setData(ref dsAdvanceArray[index], (int)curSel.Tag, eLevel);
                    }
                    ctrlJointsDefaultSettings.Show();
                }
            }
			


		}

		/// <summary>
		/// Selects the tree node that FillListView stored in the double-clicked row's Tag. This
		/// raises AfterSelect, which refreshes the right panel, and focus then returns to the tree.
		/// </summary>
		private void listView1_DoubleClick(object sender, EventArgs e)
		{
			//allow the user to double click a item in list view and the treeview will select the node, coressponding to the listview item
			ListView.SelectedListViewItemCollection sel = listView1.SelectedItems;
			if (sel.Count == 0) 
				return;		

			if(sel[0].Tag.GetType() == typeof( TreeNode ))
			{
				treeView1.SelectedNode = (TreeNode)sel[0].Tag;				
			}	
			treeView1.Focus();		
		}

		/// <summary>
		/// Lists the children of selectedNode. There is always a name column, and at kGeneral and
		/// kProfile levels a second column shows each child's Tag, which is its profile or category
		/// key. Each row keeps its tree node in Tag for listView1_DoubleClick.
		/// </summary>
		private void FillListView( TreeNode selectedNode )
		{
			listView1.BeginUpdate();
			listView1.Clear();

			//create columns. 
			//create only 1 column if nodes are categories or rules or 2 columns in other cases
			ColumnHeader columnSettings = new ColumnHeader();
            columnSettings.Text = strListViewHeaderText;
            columnSettings.TextAlign = HorizontalAlignment.Left;
            // The name column starts at nearly the full list width; it is halved further down when
            // a second column is added.
            columnSettings.Width = listView1.Width - 10;

            listView1.View = View.Details;   // set the View as Details to show the columns
            listView1.LabelEdit = false; // setting this to true allows the user to edit the label of item in the listview
            listView1.AllowColumnReorder = false; //start with false...
            listView1.CheckBoxes = false; // setting this to true show check boxes in front of items
			listView1.Alignment = ListViewAlignment.Left;
			listView1.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
			listView1.Columns.Add(columnSettings);

			eTreeLevel eLevel = (eTreeLevel)selectedNode.Level;

            if (eLevel == eTreeLevel.kGeneral || eLevel == eTreeLevel.kProfile)
            {
                // The header object is already in Columns, so changing its Width here still
                // resizes the visible column. Example: a list 410 pixels wide gives (410 - 10) / 2
                // = 200 pixels for each column.
                columnSettings.Width = (listView1.Width - 10) / 2;

                ColumnHeader columnType = new ColumnHeader();
                if (eLevel == eTreeLevel.kGeneral)
                {
                    columnType.Text = strListViewHeaderProfileText;
                }
                else
                {
                    columnType.Text = strListViewHeaderCategoryText;
                }
                columnType.TextAlign = HorizontalAlignment.Left;

                columnType.Width = columnSettings.Width;

                listView1.Columns.Add(columnType);
            }

            foreach (TreeNode childNode in selectedNode.Nodes)
            {
                //create item for the listview.
                ListViewItem item = null;
                //if only 1 column 
                if (listView1.Columns.Count == 1)
                {
                    item = new ListViewItem(childNode.Text, childNode.ImageIndex);
                }
                //if 2 columns
                else
                {
                    // The second cell is the child's Tag converted to text.
                    item = new ListViewItem(new string[] { childNode.Text, childNode.Tag.ToString()}, childNode.ImageIndex);
                }

                //set the tag of listview item to be the node it is representing		
                if (item != null)
                {
                    item.Tag = childNode;
                    // Every other row is shaded. Example: index 0 gives (0 + 1) % 2 = 1 and stays
                    // plain, while index 1 gives 2 % 2 = 0 and turns beige.
                    if (((selectedNode.Nodes.IndexOf(childNode) + 1) % 2) != 1)
                    {
                        item.BackColor = Color.Beige;
                    }

                    listView1.Items.Add(item);
                }
            }
	        
			listView1.EndUpdate();
		}
		
		/// <summary>
		/// The context menu opens only for a right click on the node that is already selected. The
		/// menu handlers read treeView1.SelectedNode, so they act on the node the user clicked.
		/// </summary>
		private void treeView1_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			if (!e.Node.IsSelected) return;

			if (e.Button == MouseButtons.Right)
			{
				treeMenuStrip.Show(treeView1, e.Location);
			}

		}

		/// <summary>
		/// Routes a context menu click to the handler of the matching toolbar button, using the
		/// item Name strings set in InitializeComponent; renaming an item breaks its routing. The
		/// menu is hidden first so it does not stay open over a dialog the handler opens.
		/// </summary>
		private void treeMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			treeMenuStrip.Hide();
			switch(e.ClickedItem.Name)
			{
				case "propertiesMenuItem":
					propertiesStripButton_Click(sender, e);
					break;

				case "useMenuItem":
					OnUse(sender, e);
					break;

				case "newMenuItem":
					newStripButton_Click(sender, e);
					break;
				case "copyMenuItem":
					copyStripButton_Click(sender, e);
					break;
				case "deleteMenuItem":
					deleteStripButton_Click(sender, e);
					break;
				case "importMenuItem":
					importStripButton_Click(sender, e);
					break;
				case "exportMenuItem":
					exportStripButton_Click(sender, e);
					break;
				case "helpMenuItem":
					helpStripButton_Click(sender, e);
					break;
				
			}

		}

		/// <summary>
		/// Renames the selected profile or category. The dialog receives every live Key-to-RunName
		/// pair and the current key. On OK, the row's RunName and the node text change together and
		/// Apply is enabled; any other level does nothing.
		/// </summary>
		private void propertiesStripButton_Click(object sender, EventArgs e)
		{
			TreeNode curSel = treeView1.SelectedNode;
			if (curSel == null) return;

			eTreeLevel eLevel = (eTreeLevel)curSel.Level;
			bool bChanged = false;
            int index = getCurrentDatabaseArrIdx(curSel);
			
			// A node without a database ancestor has nothing to rename.
			if (index == -1) return;

			switch( eLevel )
			{
				case eTreeLevel.kProfile:
                    DataTable dTable = dsAdvanceArray[index].AutoConnectionProfiles;
                    if (dTable != null)
                    {
                        Dictionary<int, string> lstProfileNames = new Dictionary<int, string>();

                        //read available profile name
                        foreach (DataRow profileRow in dTable.Rows)
                        {
                            if (profileRow.RowState == DataRowState.Deleted) continue;

                            // Dictionary.Add throws on a repeated key, so this relies on Key being
                            // unique among non-deleted rows.
                            lstProfileNames.Add((int)profileRow["Key"], (string)profileRow["RunName"]);
                        }


                        RenameProfile dlgRenameProfile = new RenameProfile(lstProfileNames, (int)curSel.Tag);
                        if (dlgRenameProfile.ShowDialog() == DialogResult.OK)
                        {
                            // The row is looked up again by its key after the dialog closes, and
                            // only an existing row is renamed.
                            DataRow profileRow = dbReaderUtility.FindByKey(dTable, (int)curSel.Tag);
                            if (profileRow != null)
                            {
                                profileRow["RunName"] = dlgRenameProfile.ProfileName;
                                curSel.Text = dlgRenameProfile.ProfileName;
                                bChanged = true;
                            }

                        }


                    }
					break;

                case eTreeLevel.kCategory:
                    DataTable dCTable = dsAdvanceArray[index].AutoConnectionCategories;
                    if (dCTable != null)
                    {
                        Dictionary<int, string> lstCategoryNames = new Dictionary<int, string>();

                        //read available category names
                        foreach (DataRow categoryRow in dCTable.Rows)
                        {
                            if (categoryRow.RowState == DataRowState.Deleted) continue;

                            lstCategoryNames.Add((int)categoryRow["Key"], (string)categoryRow["RunName"]);
                        }


                        RenameProfile dlgRenameCategory = new RenameProfile(lstCategoryNames, (int)curSel.Tag);
                        // Renaming a category reuses the profile dialog with a different title;
                        // its ProfileName property holds the new category name.
                        dlgRenameCategory.Text = strRenameCategoryText;
                        if (dlgRenameCategory.ShowDialog() == DialogResult.OK)
                        {
                            DataRow categoryRow = dbReaderUtility.FindByKey(dCTable, (int)curSel.Tag);
                            if (categoryRow != null)
                            {
                                categoryRow["RunName"] = dlgRenameCategory.ProfileName;
                                curSel.Text = dlgRenameCategory.ProfileName;
                                bChanged = true;
                            }

                        }

                    }
                    break;

            }

			// Only a confirmed rename marks the form as changed.
			if (bChanged)
				setChanged();

		}

		/// <summary>
		/// Creates a new profile or category row under the next free key and adds a matching child
		/// node. It then refreshes the list and marks the form as changed.
		/// </summary>
		private void newStripButton_Click(object sender, EventArgs e)
		{
            string sKeyOwner = dbReaderUtility.ODBCOwnerKey;
			TreeNode curSel = treeView1.SelectedNode;
			
			if (curSel == null) return;

            int index = getCurrentDatabaseArrIdx(curSel);
			
			if (index == -1) return;

			eTreeLevel eLevel = (eTreeLevel)curSel.Level;

			switch( eLevel )
			{
				case eTreeLevel.kProfile:
                    DataTable dtAddTable = dsAdvanceArray[index].AutoConnectionProfiles;
                    if (dtAddTable != null)
                    {
                        Dictionary<int, string> lstProfileNames = new Dictionary<int, string>();

                        //read available profile name
                        foreach (DataRow dRow in dtAddTable.Rows)
                        {
                            if (dRow.RowState == DataRowState.Deleted) continue;

                            lstProfileNames.Add((int)dRow["Key"], (string)dRow["RunName"]);
                        }

                        RenameProfile dlgNewProfile = new RenameProfile(lstProfileNames, -1);
                        dlgNewProfile.Text = strActionNewProfile;
                        if (DialogResult.OK == dlgNewProfile.ShowDialog())
                        {
                            // The -1 is only an initial value; getNextAvailableKey writes the key
                            // through its out parameter.
                            int key = -1;
                            dbReaderUtility.getNextAvailableKey(dtAddTable, out key);

                            // The new profile row stores the owner key read from
                            // dbReaderUtility.ODBCOwnerKey at the start of this method.
                            dbReaderUtility.AddAutoConnectionProfilesRow(dtAddTable, key, dlgNewProfile.ProfileName, 0, sKeyOwner);

                            // TreeNodeCollection.Add(string) returns the created node, which then
                            // receives the new key and the profile image.
                            TreeNode NewNode = curSel.Nodes.Add(dlgNewProfile.ProfileName);
                            NewNode.Tag = key;
                            NewNode.ImageIndex = 2;
                            NewNode.SelectedImageIndex = NewNode.ImageIndex;

                            // The list is rebuilt from curSel's children, so the new node must be
                            // added before this call.
                            FillListView(curSel);
                            setChanged();
                        }
                    }
					break;

				case eTreeLevel.kCategory:
                    DataTable dtCatTable = dsAdvanceArray[index].AutoConnectionCategories;
                    if (dtCatTable != null)
                    {
                        Dictionary<int, string> lstCategoryNames = new Dictionary<int, string>();

                        //read available profile name
                        foreach (DataRow dRow in dtCatTable.Rows)
                        {
                            if (dRow.RowState == DataRowState.Deleted) continue;

                            lstCategoryNames.Add((int)dRow["Key"], (string)dRow["RunName"]);
                        }

                        RenameProfile dlgNewCategory = new RenameProfile(lstCategoryNames, -1);
                        dlgNewCategory.Text = strActionNewCategory;
                        if (DialogResult.OK == dlgNewCategory.ShowDialog())
                        {
                            int key = -1;
                            dbReaderUtility.getNextAvailableKey(dtCatTable, out key);

                            int oParent = (int)curSel.Tag;

                            dbReaderUtility.AddAutoConnectionCategoriesRow(dtCatTable, key, dlgNewCategory.ProfileName, 0 ,oParent);

                            TreeNode NewNode = curSel.Nodes.Add(dlgNewCategory.ProfileName);
                            NewNode.Tag = key;
                            NewNode.ImageIndex = 3;
                            NewNode.SelectedImageIndex = NewNode.ImageIndex;

                            FillListView(curSel);
                            setChanged();
                        }
                    }
                    break;
			}
		}

        /// <summary>
        /// Deletes a profile from the repository that owns the node. DeepCopy collects what the
        /// profile depends on and removes the parts no other entry uses, then the profile row is
        /// deleted. DataRow.Delete marks the row Deleted, or removes it outright if it was added in
        /// this session; the database sees the change on the next updateData.
        /// </summary>
        void DeleteProfileAndUnusedDependencies(TreeNode curSel)
        {
            int profileKey = (int)curSel.Tag;
            int index = getCurrentDatabaseArrIdx(curSel);
            if (index == -1) return;

            dsAdvanceRepo dSource = dsAdvanceArray[index];

            // If the profile row is missing, the method ends before anything is deleted.
            DataRow profileRow = dbReaderUtility.FindByKey(dSource.AutoConnectionProfiles, profileKey);
            if (profileRow == null)
                return;

            // DeepCopy is built over the same repository it then deletes from. loadProfileDepends
            // must run before deleteProfileDependsNotUsedByOther so there is a dependency set to
            // prune.
            DeepCopy deepCopy = new DeepCopy(ref dSource);

            deepCopy.loadProfileDepends(profileKey, ref dSource);
            deepCopy.deleteProfileDependsNotUsedByOther(ref dSource);

            profileRow.Delete();

            return;
        }

        /// <summary>
        /// Removes, through DeepCopy, the category dependencies that no other entry uses, in the
        /// repository that owns the node. loadCategDepends must run first to collect them.
        /// </summary>
        void DeleteCategoryAndUnusedDependencies(TreeNode curSel)
        {
            int categoryKey = (int)curSel.Tag;
            int index = getCurrentDatabaseArrIdx(curSel);
            if (index == -1) return;

            dsAdvanceRepo dSource = dsAdvanceArray[index];

            DeepCopy deepCopy = new DeepCopy(ref dSource);

            deepCopy.loadCategDepends(categoryKey, ref dSource);
            deepCopy.deleteCategDependsNotUsedByOther(ref dSource);

            return;
        }

        /// <summary>
        /// Copies a category and its dependencies from the node's repository into the destination
        /// repository under a new name, then adds the copy to the destination's branch of the tree.
        /// If no node exists yet for the copy's profile, a profile node is created to hold it.
        /// </summary>
        void DeepCopyCategory(TreeNode curSel, ASRepository.eDatabase eDestination, string newCategoryName)
        {
            int categoryKey = (int)curSel.Tag;

            int curSelIdx = getCurrentDatabaseArrIdx(curSel);
            if (curSelIdx == -1) return;

            // The destination is the Copy dialog's choice, mapped to a slot by
            // getIndexFromDataSource.
            int destinationIdx = getIndexFromDataSource(eDestination);

            dsAdvanceRepo dSource = dsAdvanceArray[curSelIdx];
            dsAdvanceRepo dDestination = dsAdvanceArray[destinationIdx];

            DeepCopy deepCopy = new DeepCopy(ref dSource);

            int loadResult = deepCopy.loadCategDepends(categoryKey, ref dSource);

            // A result of 0 from loadCategDepends means nothing was loaded, so nothing is written.
            if (loadResult == 0) return;

            // writeCategDepends returns the key the copy received in the destination, which is
            // used to read back its row.
            int nCopyKey = deepCopy.writeCategDepends(ref dDestination, newCategoryName); // return the new key of category; 
            DataRow copyCategoryRow = dbReaderUtility.FindByKey(dsAdvanceArray[destinationIdx].AutoConnectionCategories, nCopyKey);

            //now update treeview ....
            bool bParentFound = false;
            foreach (TreeNode profileNode in treeView1.Nodes[0].Nodes[destinationIdx].Nodes)
            {

                // The copy's Profile column names its owning profile. The first profile node with
                // that key receives the new category node.
                if ((int)profileNode.Tag == (int)copyCategoryRow["Profile"])
                {
                    TreeNode newNode = profileNode.Nodes.Add((string)copyCategoryRow["RunName"]);
                    newNode.Tag = nCopyKey;
                    newNode.SelectedImageIndex = 3;
                    newNode.ImageIndex = 3;
                    bParentFound = true;
                    break;
                }
            }

            if (!bParentFound)
            {
                //if the profile is not write to database , create another node for profile
                DataRow copyProfileRow = dbReaderUtility.FindByKey(dsAdvanceArray[destinationIdx].AutoConnectionProfiles, (int)copyCategoryRow["Profile"]);
                // If the destination has no profile row with that key either, no node is added.
                if (copyProfileRow != null)
                {

                    TreeNode newProfileNode = treeView1.Nodes[0].Nodes[destinationIdx].Nodes.Add((string)copyProfileRow["RunName"]);
                    newProfileNode.SelectedImageIndex = 2;
                    newProfileNode.ImageIndex = 2;
                    newProfileNode.Tag = copyProfileRow["Key"];

                    TreeNode newCNode = newProfileNode.Nodes.Add((string)copyCategoryRow["RunName"]);
                    newCNode.Tag = nCopyKey;
                    newCNode.SelectedImageIndex = 3;
                    newCNode.ImageIndex = 3;

                }
                
            }
        }

        /// <summary>
        /// Copies a profile and its dependencies into the destination repository under a new name.
        /// It then adds a profile node with one child for each non-deleted category row whose
        /// Profile equals the new key.
        /// </summary>
        void DeepCopyProfile(TreeNode curSel, ASRepository.eDatabase eDestination, string newProfileName)
        {
            int profileKey = (int)curSel.Tag;

            int curSelIdx = getCurrentDatabaseArrIdx(curSel);
            if (curSelIdx == -1) return;

            int destinationIdx = getIndexFromDataSource(eDestination);

            dsAdvanceRepo dSource = dsAdvanceArray[curSelIdx];
            dsAdvanceRepo dDestination = dsAdvanceArray[destinationIdx];

            DeepCopy deepCopy = new DeepCopy(ref dSource);

            int loadResult = deepCopy.loadProfileDepends(profileKey, ref dSource);

            // A result of 0 from loadProfileDepends means there is nothing to copy.
            if (loadResult == 0) return;
            
            int nCopyKey = deepCopy.writeProfileDepends(ref dDestination, newProfileName); // return the new key of profile;
            DataRow destinationProfileRow = dbReaderUtility.FindByKey(dsAdvanceArray[destinationIdx].AutoConnectionProfiles, nCopyKey);

            //now update treeview ....
            TreeNode newNode = treeView1.Nodes[0].Nodes[destinationIdx].Nodes.Add((string)destinationProfileRow["RunName"]);
            // The Tag comes from the row's Key column, which holds the same value as nCopyKey.
            newNode.Tag = destinationProfileRow["Key"];
            newNode.SelectedImageIndex = 2;
            newNode.ImageIndex = 2;

            foreach (DataRow cRow in dsAdvanceArray[destinationIdx].AutoConnectionCategories.Rows)
            {
                if (cRow.RowState == DataRowState.Deleted) continue;
                if ((int)cRow["Profile"] != nCopyKey)continue;
                                
                TreeNode newChildNode = newNode.Nodes.Add((string)cRow["RunName"]);
                newChildNode.Tag = cRow["Key"];
                newChildNode.SelectedImageIndex = 3;
                newChildNode.ImageIndex = 3;
            }
        }


        /// <summary>
        /// Copies the selected profile or category after asking for a destination and a name, with
        /// the existing names from the user (slot 1) and project (slot 2) databases passed to the
        /// dialog. If the destination is the project database, it is created first when needed, and
        /// a failed creation cancels the copy. enableMenuItems enables Copy even on read-only
        /// databases, since the source is only read.
        /// </summary>
        private void copyStripButton_Click(object sender, EventArgs e)
		{
			TreeNode curSel = treeView1.SelectedNode;
			if (curSel == null) return;

			eTreeLevel eLevel = (eTreeLevel)curSel.Level;
            Dictionary<int, string> lstProfileNames;
            DataTable dTable;
            Dictionary<int, string> lstProjectProfileNames;
            DataTable dProjectTable;
            Copy dlgCopyProfile;

            switch( eLevel )
			{
				case eTreeLevel.kProfile:
                    lstProfileNames = new Dictionary<int, string>();

                    //read available profile name (advance user database)
                    dTable = dsAdvanceArray[1].AutoConnectionProfiles;
                    // Slot 1's table can be null when the user database was not filled, hence the
                    // check before reading it.
                    if (dTable != null)
                    {
                        foreach (DataRow dRow in dTable.Rows)
                        {
                            if (dRow.RowState == DataRowState.Deleted) continue;

                            lstProfileNames.Add((int)dRow["Key"], (string)dRow["RunName"]);
                        }
                    }


                    lstProjectProfileNames = new Dictionary<int, string>();

                    //read available profile name (project user database)
                    dProjectTable = dsAdvanceArray[2].AutoConnectionProfiles;
                    if (dProjectTable != null)
                    {
                        foreach (DataRow dRow in dProjectTable.Rows)
                        {
                            if (dRow.RowState == DataRowState.Deleted) continue;

                            lstProjectProfileNames.Add((int)dRow["Key"], (string)dRow["RunName"]);
                        }
                    }

                    dlgCopyProfile = new Copy(lstProfileNames, lstProjectProfileNames, curSel.Text);
                    dlgCopyProfile.Text = strActionCopyProfile;
                    // Without a project database path, the dialog is told not to offer the project
                    // destination.
                    if (DbTools.getProjectDatabasePath(DwgFullPathName) == null)
                        dlgCopyProfile.disableProjectDestination();


                    if (DialogResult.OK == dlgCopyProfile.ShowDialog())
                    {
                        if (ASRepository.eDatabase.kProject == dlgCopyProfile.Destination)
                        {
                            // createProjectDatabase creates or repairs the project file and fills
                            // slot 2, so the deep copy has a filled destination repository.
                            if (!createProjectDatabase())
                                return;
                        }

                        //trick cursor
                        Cursor.Current = Cursors.WaitCursor;
                        DeepCopyProfile(curSel, dlgCopyProfile.Destination, dlgCopyProfile.copyName);
                        setChanged();
                        Cursor.Current = Cursors.Default;
                    }
                    break;

                case eTreeLevel.kCategory:
                    Dictionary<int, string> lstCategoryNames = new Dictionary<int, string>();

                    //read available profile name (advance user database)
                    DataTable dCategoryTable = dsAdvanceArray[1].AutoConnectionCategories;
                    if (dCategoryTable != null)
                    {
                        foreach (DataRow dRow in dCategoryTable.Rows)
                        {
                            if (dRow.RowState == DataRowState.Deleted) continue;

                            lstCategoryNames.Add((int)dRow["Key"], (string)dRow["RunName"]);
                        }
                    }


                    Dictionary<int, string> lstProjectCategoryNames = new Dictionary<int, string>();

                    //read available profile name (project user database)
                    DataTable dProjectCategoryTable = dsAdvanceArray[2].AutoConnectionCategories;
                    if (dProjectCategoryTable != null)
                    {
                        foreach (DataRow dRow in dProjectCategoryTable.Rows)
                        {
                            if (dRow.RowState == DataRowState.Deleted) continue;

                            lstProjectCategoryNames.Add((int)dRow["Key"], (string)dRow["RunName"]);
                        }
                    }

                    // Same flow as for profiles, using category names and DeepCopyCategory.
                    Copy dlgCopyCategory = new Copy(lstCategoryNames, lstProjectCategoryNames, curSel.Text);
                    dlgCopyCategory.Text = strActionCopyCategory;
                    if (DbTools.getProjectDatabasePath(DwgFullPathName) == null)
                        dlgCopyCategory.disableProjectDestination();


                    if (DialogResult.OK == dlgCopyCategory.ShowDialog())
                    {
                        if (ASRepository.eDatabase.kProject == dlgCopyCategory.Destination)
                        {
                            if (!createProjectDatabase())
                                return;
                        }

                        //trick cursor
                        Cursor.Current = Cursors.WaitCursor;
                        DeepCopyCategory(curSel, dlgCopyCategory.Destination, dlgCopyCategory.copyName);
                        Cursor.Current = Cursors.Default;
                        setChanged();
                    }
                    break;


			}
		}

		/// <summary>
		/// Deletes the selected profile or category together with the dependencies nothing else
		/// uses, removes its node and selects the parent. The data is deleted first because the
		/// helpers read the node's Tag and walk its parents to find the database; after Remove the
		/// node has no parent.
		/// </summary>
		private void deleteStripButton_Click(object sender, EventArgs e)
		{
			TreeNode curSel = treeView1.SelectedNode;
			if (curSel == null) return;


            int index = getCurrentDatabaseArrIdx(curSel);
			
			if (index == -1) return;

			eTreeLevel eLevel = (eTreeLevel)curSel.Level;

			switch (eLevel)
			{
                case eTreeLevel.kProfile:
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        DeleteProfileAndUnusedDependencies(curSel);

                        TreeNode parent = curSel.Parent;
                        curSel.Remove();

                        // Selecting the parent raises AfterSelect, which rebuilds the list and the
                        // enabled states without the removed node.
                        treeView1.SelectedNode = parent;
                        setChanged();

                        Cursor.Current = Cursors.Default;
                    }
                    break;

                case eTreeLevel.kCategory:
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        DeleteCategoryAndUnusedDependencies(curSel);

                        TreeNode parent = curSel.Parent;
                        curSel.Remove();

                        treeView1.SelectedNode = parent;
                        setChanged();

                        Cursor.Current = Cursors.Default;
                    }
                    break;
			}
		}

		/// <summary>
		/// Imports every profile of a chosen export file into the database of the selected node,
		/// then rebuilds the tree. The file is wrapped in a kX repository, checked for required
		/// tables and read; each profile is then deep-copied with its dependencies under its own
		/// name. Each return after the file has been opened detaches it first.
		/// </summary>
		private void importStripButton_Click(object sender, EventArgs e){
		
			OpenFileDialog dlgImport = new OpenFileDialog();
            dlgImport.CheckFileExists = true;

            ASRepository.IDatabase database = ASRepository.DatabaseFactory.CreateDatabase();

            // The last used path is offered again and stored back once a file has been chosen.
            dlgImport.FileName = AppSettings.Default.ImportPath;

            bool defFilter = false;

            // The Filter setter throws ArgumentException for a malformed filter string, which
            // triggers the fallback to the fixed filter.
            try
            {
                dlgImport.Filter = strExportFilter;
            }
            catch (ArgumentException)
            {
                defFilter = true;
            }
			
			if (defFilter)
				dlgImport.Filter = "Advance exports (*.mdb)|*.mdb"; 

            // The filter text is written with ".mdb", which is swapped here for the extension of
            // the current database engine.
            dlgImport.Filter = dlgImport.Filter.Replace(".mdb", "." + database.GetDatabaseFileExtension());

            if (DialogResult.OK != dlgImport.ShowDialog())
				return;	

			string FilePath = dlgImport.FileName;
            AppSettings.Default.ImportPath = dlgImport.FileName;

			ASRepository.DbFile dbFile = new ASRepository.DbFile(FilePath);

            // The import repository is built around the file path, with no database access object.
            dsAdvanceRepo dImport = new dsAdvanceRepo(ASRepository.eDatabase.kX, null, FilePath);
			
            string[] missingTables;
			// Unlike export, an import file with missing tables is rejected rather than repaired.
			if (!dbReaderUtility.isValidDatabase(dbFile, out missingTables))
				{ database.DetachDatabase(dbFile, false); return; }

            // Joint tables are created in the import file before fillData reads it, the same step
            // fillDataSetArray performs for each database.
            using (System.Data.Common.DbConnection connection = database.CreateConnection(dImport.DBFile))
            {
                dbReaderUtility.createJointTables(connection);
            }

            if (!fillData(ref dImport)) { database.DetachDatabase(dbFile, false); return; }


			//Add to current database
			int index = getCurrentDatabaseArrIdx(treeView1.SelectedNode);
            // With no node selected, or with the "[-]" root selected, the index is -1 and the
            // import stops.
            if (index == -1) { database.DetachDatabase(dbFile, false); return; }

            // Importing into slot 2 first builds the project database when no connection to it can
            // be opened.
            if (index == 2 && !isValidProjectDSN())
            {
                if (!createProjectDatabase())
                    { database.DetachDatabase(dbFile, false); return; }
            }

			dsAdvanceRepo dTarget = dsAdvanceArray[index];
            DeepCopy deepCopy = new DeepCopy(ref dImport);


            int loadResult = 1;
            // Each profile's dependencies are loaded and written in turn, and resetCategories runs
            // after each write, before the next profile is loaded.
            foreach (DataRow profileRow in dImport.AutoConnectionProfiles.Rows)
            {
                
                loadResult = deepCopy.loadProfileDepends((int)profileRow["Key"], ref dImport);
                if (loadResult == 0) 
                    continue;

                // Each written profile keeps the RunName it has in the import file.
                deepCopy.writeProfileDepends(ref dTarget, (string)profileRow["RunName"]);
                deepCopy.resetCategories();
            }

            if (loadResult == 1)
			{
				setChanged();
				// The tree is rebuilt from the tables rather than patched, so the imported
				// profiles appear together with their categories.
				FillTreeView();
			}

            database.DetachDatabase(dbFile, false);
    }

		/// <summary>
		/// Exports the selected profile or category into a chosen file. A missing file is created
		/// from the template model file and missing tables are added. The file's current tables are
		/// then read into a kX repository, the selection and its dependencies are copied in, and
		/// the result is written to the file at once, without waiting for Apply.
		/// </summary>
		private void exportStripButton_Click(object sender, EventArgs e){
		
            SaveFileDialog dlgExportas = new SaveFileDialog();
            // With CheckFileExists and OverwritePrompt both false, an existing file is accepted
            // without asking. It is not replaced, because createExportDb copies the template only
            // when no file exists.
            dlgExportas.CheckFileExists = false;
            dlgExportas.OverwritePrompt = false;

            dlgExportas.FileName = AppSettings.Default.ExportPath;

            bool defFilter = false;

            try
            {
                dlgExportas.Filter = strExportFilter;
            }
            catch (ArgumentException)
            {
                defFilter = true;
            }

			ASRepository.IDatabase database = ASRepository.DatabaseFactory.CreateDatabase();

            if (defFilter)
                dlgExportas.Filter = "Advance exports (*.mdb)|*.mdb"; 


            dlgExportas.Filter = dlgExportas.Filter.Replace(".mdb", "." + database.GetDatabaseFileExtension());

            if (DialogResult.OK != dlgExportas.ShowDialog())
                return;	

			string FilePath = dlgExportas.FileName;
            AppSettings.Default.ExportPath = dlgExportas.FileName;


            // A relative path or a failed template copy ends the export before the file is opened.
            if (!createExportDb(FilePath))
				return;

			ASRepository.DbFile dbFile = new ASRepository.DbFile(FilePath);
			string[] missingTables;
			// isValidDatabase lists missing table names in missingTables. Each is created, and the
			// export stops at the first one that cannot be.
			if (!dbReaderUtility.isValidDatabase(dbFile, out missingTables))
			{
                foreach (string table in missingTables)
				{
                    if (!DbTools.createTable(table, ASRepository.eDatabase.kX, dbFile)) { database.DetachDatabase(dbFile, false); return; }
				}
			}

			// With no node selected, or the "[-]" root selected, the index is -1 and the file is
			// detached unchanged.
			int index = getCurrentDatabaseArrIdx(treeView1.SelectedNode);
			if (index == -1) { database.DetachDatabase(dbFile, false); return; }
           
			dsAdvanceRepo dSource = dsAdvanceArray[index];
            dsAdvanceRepo dTarget = new dsAdvanceRepo(ASRepository.eDatabase.kX, null, FilePath);

            DeepCopy deepCopy = new DeepCopy(ref dSource);

            using (System.Data.Common.DbConnection connection = database.CreateConnection(dbFile))
            {
                dbReaderUtility.createJointTables(connection);
            }

            // The export file's current tables are read into dTarget before anything is copied
            // into it.
            if (!fillData(ref dTarget)) { database.DetachDatabase(dbFile, false); return; }

            // Only the profile and category levels write data; at other levels the file keeps only
            // the tables created above.
            eTreeLevel eLevel = (eTreeLevel)treeView1.SelectedNode.Level;
            switch (eLevel)
            {
                case eTreeLevel.kProfile:
                    {
                        int profileKey = (int)treeView1.SelectedNode.Tag;

                        int loadResult = deepCopy.loadProfileDepends(profileKey, ref dSource);

                        if (loadResult != 0)
                        {
                            // The exported profile takes the node's text as its name.
                            deepCopy.writeProfileDepends(ref dTarget, treeView1.SelectedNode.Text);

                            //Update database, as we want to update the file here - constructor parameter may open database twice or three times..
                            using (System.Data.Common.DbConnection connection = ASRepository.DatabaseFactory.CreateDatabase().CreateConnection(dbFile))
                            {
                                // updateData is called directly on the file's repository, outside
                                // the Apply flow that writes the three databases.
                                updateData(dTarget, connection);
                            }
                        }
                    }
                    break;
                case eTreeLevel.kCategory:
                    {
                        int categoryKey = (int)treeView1.SelectedNode.Tag;

                        int loadResult = deepCopy.loadCategDepends(categoryKey, ref dSource);

                        if (loadResult != 0)
                        {
                            deepCopy.writeCategDepends(ref dTarget, treeView1.SelectedNode.Text);

                            //Update database, as we want to update the file here - constructor parameter may open database twice or three times..
                            using (System.Data.Common.DbConnection connection = ASRepository.DatabaseFactory.CreateDatabase().CreateConnection(dbFile))
                            {
                                updateData(dTarget, connection);
                            }
                        }
                    }
                    break;
            }


            database.DetachDatabase(dbFile, false);

		}

		/// <summary>
		/// Opens online help at a fixed topic key.
		/// </summary>
		private void helpStripButton_Click(object sender, EventArgs e)
        {
            Autodesk.AdvanceSteel.DotNetRoots.AstHelp.showOnlineHelp(null, "_AutoConnectionConfig");
		}


		/// <summary>
		/// Enables each toolbar button and its context menu twin according to the selected node's
		/// level, the active view and whether its database is read-only. Use is enabled only for
		/// profiles and categories while Apply is disabled, that is, while there are no unsaved
		/// edits.
		/// </summary>
		private void enableMenuItems()
		{
			TreeNode curSel = treeView1.SelectedNode;
			// With no selection, or no database ancestor, the enabled states keep their previous
			// values.
			if (curSel == null) return;

            int index = getCurrentDatabaseArrIdx(curSel);
			
			if (index == -1) return;

            bool bReadOnly = dsAdvanceArray[index].ReadOnly;

            eTreeLevel eLevel = (eTreeLevel)curSel.Level;

			
			// The inner assignment sets btnUse.Enabled, and its value is reused for useMenuItem.
			useMenuItem.Enabled =  (btnUse.Enabled = (eLevel == eTreeLevel.kProfile || eLevel == eTreeLevel.kCategory) && !btnApply.Enabled );
			useStripButton.Enabled = (eLevel == eTreeLevel.kProfile || eLevel == eTreeLevel.kCategory) && !btnApply.Enabled;

			//default settings
			propertiesMenuItem.Enabled = false;
			// Everything starts disabled; the view and level checks below enable items again.
			propertiesStripButton.Enabled = false;
			copyMenuItem.Enabled = false;
			copyStripButton.Enabled = false;
			deleteMenuItem.Enabled = false;
			deleteStripButton.Enabled = false;
			exportMenuItem.Enabled = false;
			exportStripButton.Enabled = false;
			importMenuItem.Enabled = false;
			importStripButton.Enabled = false;


			// Edit actions exist only in the category view. A read-only database still allows Copy
			// and Export, which only read from it.
			if (toolStripButton1.Checked)
			{
				switch (eLevel)
				{
					case eTreeLevel.kGeneral:
						importMenuItem.Enabled = !bReadOnly;
						importStripButton.Enabled = !bReadOnly;
						break;
								
					case eTreeLevel.kProfile:
						propertiesMenuItem.Enabled = !bReadOnly;
						propertiesStripButton.Enabled = !bReadOnly;
						copyMenuItem.Enabled = true;
						copyStripButton.Enabled = true;
						deleteMenuItem.Enabled = !bReadOnly;
						deleteStripButton.Enabled = !bReadOnly;
						exportMenuItem.Enabled = true;
						exportStripButton.Enabled = true;
						importMenuItem.Enabled = !bReadOnly;
						importStripButton.Enabled = !bReadOnly;
						break;
					case eTreeLevel.kCategory:
						copyMenuItem.Enabled = true;
						copyStripButton.Enabled = true;
						deleteMenuItem.Enabled = !bReadOnly;
						deleteStripButton.Enabled = !bReadOnly;
						exportMenuItem.Enabled = true;
						exportStripButton.Enabled = true;
						importMenuItem.Enabled = !bReadOnly;
						importStripButton.Enabled = !bReadOnly;
						break;
				
				
				}
			}
			else
			{
                // In the joint settings view Use is always off, and the edit items stay off from
                // the defaults above.
                btnUse.Enabled = false;
                useStripButton.Enabled = false;
                useMenuItem.Enabled = false;
            }


		}

		/// <summary>
		/// Sets the exit status and passes the selected profile or category key to the KernelEvents
		/// callback, with the node's database translated by getNativeDb. The form stays open.
		/// </summary>
		private void OnUse(object sender, EventArgs e)
		{
			TreeNode curSel = treeView1.SelectedNode;
            if (curSel == null) return;

            eTreeLevel eLevel = (eTreeLevel)curSel.Level;

            m_ExitStatus = ExitStatus.eUseConfiguration;

            // For the root, getCurrentDatabaseArrIdx returns -1, which getDataSourceFromIndex maps
            // to kAdvance by default.
            ASRepository.eDatabase dbSrc = getDataSourceFromIndex(getCurrentDatabaseArrIdx(curSel));
            int dbNativeSrc = getNativeDb(dbSrc);

            // At any other level only the exit status changes.
            switch (eLevel)
            {
                case eTreeLevel.kProfile:
                    m_KernelEvents.OnUseProfile(dbNativeSrc, (int)curSel.Tag);
                    break;

                case eTreeLevel.kCategory:
                    m_KernelEvents.OnUseCategory(dbNativeSrc, (int)curSel.Tag);
                    break;

            }


		}
        
        /// <summary>
        /// Translates a database kind into the number passed to the KernelEvents callbacks: kUser
        /// and kProject have fixed values, and any other kind gives 0.
        /// </summary>
        private int getNativeDb(ASRepository.eDatabase db)
        {
            switch (db)
            {
                case ASRepository.eDatabase.kUser:
                    return 9;
                case ASRepository.eDatabase.kProject:
                    return 8;
                default: return 0;
                    

            }
        }

		/// <summary>
		/// Pending edits are written only while Apply is enabled. Settings are saved before the
		/// form closes; a write that fails keeps the form open with Apply enabled.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			// The status is set even if the write below fails and the form stays open.
			m_ExitStatus = ExitStatus.eOk;

			if (btnApply.Enabled && !updateData()) return;


			SaveUserSettings();
			Close();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			// Closing without updateData keeps unapplied edits out of the databases, and the user
			// settings are not saved. The Escape key also reaches this handler through
			// CancelButton.
			m_ExitStatus = ExitStatus.eCancel;
			Close();
		}		

		/// <summary>
		/// Once the edits are written, Use becomes available again; a write that fails leaves
		/// Apply enabled and Use off.
		/// </summary>
		private void btnApply_Click(object sender, EventArgs e)
		{
			if (!updateData()) return;
			btnApply.Enabled = false;
			btnUse.Enabled = true;
		}
	
        /// <summary>
        /// Validates the three databases and loads them into dsAdvanceArray, setting the
        /// critical-error flags that later code uses to skip a database. If kAdvance is invalid,
        /// nothing else is read. The user and project databases get their missing tables created,
        /// and the project database is considered only when a connection to it opens.
        /// </summary>
        private void fillDataSetArray()
        {

            string[] vSchemaErrors = null;

            // Is Advance database readable
            if (!dbReaderUtility.isValidDatabase(ASRepository.eDatabase.kAdvance, out vSchemaErrors))
            {
                m_bAstorRulesDatabaseCriticalError = true;
                return;
            }


            // Counts the slots the fill loop below must visit; kAdvance counts as soon as it
            // validates.
            int nDatabaseCount = 1;
            // Is User database readable
            if (!dbReaderUtility.isValidDatabase(ASRepository.eDatabase.kUser, out vSchemaErrors))
            {
                bool bCreateSucceeded = true;
                foreach (string sTableName in vSchemaErrors)
                {
                    // Each missing table listed by isValidDatabase is created in turn. The first
                    // failure marks the user database unusable and stops further attempts.
                    if (!DbTools.createTable(sTableName, ASRepository.eDatabase.kUser, null))
                    {
                        bCreateSucceeded = false;
                        m_bAstorAddinDatabaseCriticalError = true;
                        break;
                    }
                }
                if (bCreateSucceeded) nDatabaseCount = nDatabaseCount + 1;
            }
            else
            {
                nDatabaseCount = nDatabaseCount + 1;
            }


            if (isValidProjectDSN())
            {
                // Is Project database readable
                if (!dbReaderUtility.isValidDatabase(ASRepository.eDatabase.kProject, out vSchemaErrors))
                {
                    bool bCreateSucceeded = true;
                    foreach (string sTableName in vSchemaErrors)
                    {
                        if (!DbTools.createTable(sTableName, ASRepository.eDatabase.kProject, null))
                        {
                            bCreateSucceeded = false;
                            m_bAstorProjectDatabaseCriticalError = true;
                            break;
                        }
                    }
                    if (bCreateSucceeded) nDatabaseCount = nDatabaseCount + 1;
                }
                else
                {
                    nDatabaseCount = nDatabaseCount + 1;
                }
            }

            // Fills slots 0 to nDatabaseCount - 1. Example: all three valid gives 3 and fills 0, 1
            // and 2. A valid user database and no project database gives 2 and fills 0 and 1. A
            // user database that did not count is passed over, so a valid project database still
            // fills slot 2.
            for (int i = 0; i < nDatabaseCount; ++i)
            {
                if (i == 1 && m_bAstorAddinDatabaseCriticalError) { ++nDatabaseCount; continue; }
                // Joint tables are created on each database's connection before its tables are
                // filled.
                using (System.Data.Common.DbConnection connection = ASRepository.DatabaseFactory.CreateDatabase().CreateConnection(dsAdvanceArray[i].Dsn))
                {
                    dbReaderUtility.createJointTables(connection);
                }

                // A failed fill sets the flag for that slot so later code leaves it out, and the
                // loop moves on to the next slot.
                if (!fillData(ref dsAdvanceArray[i]))
                {
                    switch (i)
                    {
                        case 0:
                            m_bAstorRulesDatabaseCriticalError = true;
                            break;
                        case 1:
                            m_bAstorAddinDatabaseCriticalError = true;
                            break;
                        case 2:
                            m_bAstorProjectDatabaseCriticalError = true;
                            break;
                    }
                    continue;
                }
            }
        }

		/// <summary>
		/// Returns the slot index stored in the Tag of the node's level-1 ancestor, walking up from
		/// deeper nodes; null or the root gives -1. Example: a category node at depth 3 climbs to
		/// its profile and then to the database node, whose Tag is the slot, such as 1.
		/// </summary>
		private static int getCurrentDatabaseArrIdx(TreeNode curSel)
		{	
 			int nIndex = -1;
				
			if (curSel != null && curSel.Level >= 1)
			{
				TreeNode tNode = curSel; while (tNode.Level > 1) tNode = tNode.Parent; // go to level 1 node
				nIndex = Convert.ToInt32(tNode.Tag);
			}
			
			return nIndex;
		}  
		
		//update from database where edit or remove was performed
		private bool updateData( dsAdvanceRepo source, System.Data.Common.DbConnection connection)
		{
            // Writes each table of one repository back, each in its own try, so a failure in one
            // table does not stop the others; the result is false if any table failed.
            // Repositories with a Database object update through it, and the others go through
            // dbReaderUtility with their DBFile. Tables are written in a fixed order, starting
            // with the config, category and profile tables.
            bool succeeded = true;
            try
            {
                if (source.Database != null)
                {
                    source.Database.Update(source.AutoConnectionConfig);
                }
                else
                {
                    dbReaderUtility.Update(source.AutoConnectionConfig, source.DBFile);
                }
            }
            catch (Exception) { succeeded = false; }

            try
            {
                if (source.Database != null)
                {
                    source.Database.Update(source.AutoConnectionCategories);
                }
                else
                {
                    dbReaderUtility.Update(source.AutoConnectionCategories, source.DBFile);
                }
            }
            catch (Exception) { succeeded = false; }

            try
            {
                if (source.Database != null)
                {
                    source.Database.Update(source.AutoConnectionProfiles);
                }
                else
                {
                    dbReaderUtility.Update(source.AutoConnectionProfiles, source.DBFile);
                }
            }
            catch (Exception) { succeeded = false; }

            try
            {
                if (source.Database != null)
                {
                    source.Database.Update(source.AutoConnectionCategoriesItemsDesc);
                }
                else
                {
                    dbReaderUtility.Update(source.AutoConnectionCategoriesItemsDesc, source.DBFile);
                }
            }
            catch (Exception) { succeeded = false; }

            try
            {
                if (source.Database != null)
                {
                    source.Database.Update(source.AutoConnectionGeomConditions);
                }
                else
                {
                    dbReaderUtility.Update(source.AutoConnectionGeomConditions, source.DBFile);
                }
            }
            catch (Exception) { succeeded = false; }

            try
            {
                if (source.Database != null)
                {
                    source.Database.Update(source.AutoConnectionInputObjectCondItems);
                }
                else
                {
                    dbReaderUtility.Update(source.AutoConnectionInputObjectCondItems, source.DBFile);
                }
            }
            catch (Exception) { succeeded = false; }

            try
            {
                if (source.Database != null)
                {
                    source.Database.Update(source.AutoConnectionInputObjectCondSet);
                }
                else
                {
                    dbReaderUtility.Update(source.AutoConnectionInputObjectCondSet, source.DBFile);
                }
            }
            catch (Exception) { succeeded = false; }

            try
            {
                if (source.Database != null)
                {
                    source.Database.Update(source.AutoConnectionInputObjects);
                }
                else
                {
                    dbReaderUtility.Update(source.AutoConnectionInputObjects, source.DBFile);
                }
            }
            catch (Exception) { succeeded = false; }

            try
            {
                if (source.Database != null)
                {
                    source.Database.Update(source.AutoConnectionInputSet);
                }
                else
                {
                    dbReaderUtility.Update(source.AutoConnectionInputSet, source.DBFile);
                }
            }
            catch (Exception) { succeeded = false; }

            try
            {
                if (source.Database != null)
                {
                    source.Database.Update(source.AutoConnectionModelRoles);
                }
                else
                {
                    dbReaderUtility.Update(source.AutoConnectionModelRoles, source.DBFile);
                }
            }
            catch (Exception) { succeeded = false; }

            try
            {
                if (source.Database != null)
                {
                    source.Database.Update(source.AutoConnectionModelRolesItems);
                }
                else
                {
                    dbReaderUtility.Update(source.AutoConnectionModelRolesItems, source.DBFile);
                }
            }
            catch (Exception) { succeeded = false; }

            try
            {
                if (source.Database != null)
                {
                    source.Database.Update(source.AutoConnectionObjectsOrderForJoints);
                }
                else
                {
                    dbReaderUtility.Update(source.AutoConnectionObjectsOrderForJoints, source.DBFile);
                }
            }
            catch (Exception) { succeeded = false; }

            try
            {
                if (source.Database != null)
                {
                    source.Database.Update(source.AutoConnectionCategoriesItems);
                }
                else
                {
                    dbReaderUtility.Update(source.AutoConnectionCategoriesItems, source.DBFile);
                }
            }
            catch (Exception) { succeeded = false; }

            try
            {
                // The parameter set tables are saved by the repository itself, after the category
                // items and before the rule settings.
                source.updateParamSetItemsTableArray();
            }
            catch (Exception) { succeeded = false; }

            try
            {
                if (source.Database != null)
                {
                    source.Database.Update(source.AutoConnectionRuleSettingsGeneral);
                }
                else
                {
                    dbReaderUtility.Update(source.AutoConnectionRuleSettingsGeneral, source.DBFile);
                }
            }
            catch (Exception) { succeeded = false; }

            try
            {
                if (source.Database != null)
                {
                    source.Database.Update(source.AutoConnectionRuleSettingsProfiles);
                }
                else
                {
                    dbReaderUtility.Update(source.AutoConnectionRuleSettingsProfiles, source.DBFile);
                }
            }
            catch (Exception) { succeeded = false; }

            try
            {
                if (source.Database != null)
                {
                    source.Database.Update(source.AutoConnectionRuleSettingsCategories);
                }
                else
                {
                    dbReaderUtility.Update(source.AutoConnectionRuleSettingsCategories, source.DBFile);
                }
            }
            catch (Exception) { succeeded = false; }

            try
            {
                if (source.Database != null)
                {
                    source.Database.Update(source.AutoConnectionRuleSettingsConfigurations);
                }
                else
                {
                    dbReaderUtility.Update(source.AutoConnectionRuleSettingsConfigurations, source.DBFile);
                }
            }
            catch (Exception) { succeeded = false; }
                        
            return succeeded;
		}

		/// <summary>
		/// Writes every loaded database back. Slot 0 is skipped when read-only, slot 1 when the user
		/// database could not be loaded, and slot 2 when no project database is reachable. Example:
		/// a read-only kAdvance database and no project database means only slot 1 is written.
		/// Returns false if any table failed to save.
		/// </summary>
		private bool updateData()
		{
			bool succeeded = true;
			int index = 0;
            int nMaxIdx = 3;
            if (dsAdvanceArray[0].ReadOnly)
                index = 1;
            if (!isValidProjectDSN())
            {
                nMaxIdx = 2;
            }
			while (index < nMaxIdx)
			{
                // Same skip rule as in fillDataSetArray: an unusable user database is never
                // written.
                if (index == 1 && m_bAstorAddinDatabaseCriticalError) { ++index; continue; }
                // A connection is created for each slot and disposed once that slot's tables are
                // written.
                using (System.Data.Common.DbConnection connection = ASRepository.DatabaseFactory.CreateDatabase().CreateConnection(dsAdvanceArray[index].Dsn))
                {
                    // The &= operator keeps the result false once any slot fails, while the
                    // remaining slots are still written.
                    succeeded &= updateData(dsAdvanceArray[index], connection);
                }
                ++index;
			}		
			return succeeded;
		}

		/// <summary>
		/// Marks unsaved edits: it enables Apply and turns off every Use control. enableMenuItems
		/// keeps Use off for as long as Apply stays enabled.
		/// </summary>
		public void setChanged()
		{
			btnApply.Enabled = true;
			btnUse.Enabled = false;
			useStripButton.Enabled = false;
			useMenuItem.Enabled = false;
		}

		#region USer Interface management

		/// <summary>
		/// Stores the view, the selected node path, the splitter position, the editor column widths
		/// and the window placement in AppSettings, then saves them. It is called from btnOK_Click.
		/// </summary>
		private void SaveUserSettings()
		{
			AppSettings.Default.CurrentView = toolStripButton1.Checked;

			if (treeView1.SelectedNode != null)
			{
				// FullPath joins node texts with the tree's "##%##" separator, which SelectNode
				// splits again on restore.
				AppSettings.Default.SelectedNodeFullPath = treeView1.SelectedNode.FullPath;
			}

			AppSettings.Default.SplitterDistance = this.splitContainer1.SplitterDistance;

			//Save Columns Widths - basic user configuration features based on view
			AppSettings.Default.InputSetColumnWidth = ctrlCategory.InputSetColumnWidth;
			AppSettings.Default.InputCondsColumnWidth = ctrlCategory.InputCondsColumnWidth;
			AppSettings.Default.RuleColumnWidth = ctrlCategory.RuleColumnWidth;
			AppSettings.Default.ObjectOrderColumnWidth = ctrlCategory.ObjectOrderColumnWidth;
			AppSettings.Default.DefaultSettingsColumnWidth = ctrlCategory.DefaultSettingsColumnWidth;

            AppSettings.Default.InputSetColumnWidth_JDS = ctrlJointsDefaultSettings.InputSetColumnWidth;
            AppSettings.Default.InputCondsColumnWidth_JDS = ctrlJointsDefaultSettings.InputCondsColumnWidth;
            AppSettings.Default.RuleColumnWidth_JDS = ctrlJointsDefaultSettings.RuleColumnWidth;
            AppSettings.Default.DefaultCommentColumnWidth_JDS = ctrlJointsDefaultSettings.DefaultSettingsColumnWidth;
            
            
            //Save window position and size			
			if (this.WindowState == FormWindowState.Maximized)
			{
				// Size and location are stored only for a normal window, so a maximized session
				// keeps the previous normal bounds.
				AppSettings.Default.dlgIsMaximized = true;
			}
			else
			{
				AppSettings.Default.dlgIsMaximized = false;

				//Save Dialog Size & Position
				AppSettings.Default.dlgSize = this.Size;
				AppSettings.Default.dlgLocation = this.DesktopLocation;
			}


			AppSettings.Default.Save();
		}

		/// <summary>
		/// Reselects the saved node first, then restores the window placement, the splitter
		/// position and the editor column widths.
		/// </summary>
		private void RestoreUserSettings()
		{			
			SelectNode(AppSettings.Default.SelectedNodeFullPath);


			//windows size & positon management
			if (AppSettings.Default.dlgIsMaximized)
			{
				this.WindowState = FormWindowState.Maximized;
			}
			else
			{
				this.Size = AppSettings.Default.dlgSize;
				this.DesktopLocation = AppSettings.Default.dlgLocation;


				// Get the bounds of all the screens combined into one rectangle.
				Rectangle screenBounds = new Rectangle(int.MaxValue, int.MaxValue, int.MinValue, int.MinValue);
				// The seed rectangle has Right = int.MaxValue + int.MinValue = -1, so the first
				// Union takes the screen's own edges. Example: one 1920x1080 screen at (0, 0)
				// gives Left = min(MaxValue, 0) = 0 and Right = max(-1, 1920) = 1920, which is (0,
				// 0, 1920, 1080).
				foreach (Screen s in Screen.AllScreens)
				{
					screenBounds = Rectangle.Union(screenBounds, s.Bounds);
				}

				//is the dialog inside the screen bounds???
				if (!screenBounds.Contains(this.DesktopLocation))
				{
					// Only the top-left corner is tested; a window whose corner lies outside every
					// screen is moved to (0, 0).
					this.DesktopLocation = new Point(0, 0);
				}
			}

			//SplitterDistance
			this.splitContainer1.SplitterDistance = AppSettings.Default.SplitterDistance;

			//Restore Columns Widths - basic user configuration features based on view
			this.ctrlCategory.InputSetColumnWidth = AppSettings.Default.InputSetColumnWidth;
			this.ctrlCategory.InputCondsColumnWidth = AppSettings.Default.InputCondsColumnWidth;
			this.ctrlCategory.RuleColumnWidth = AppSettings.Default.RuleColumnWidth;
			this.ctrlCategory.ObjectOrderColumnWidth = AppSettings.Default.ObjectOrderColumnWidth;
			this.ctrlCategory.DefaultSettingsColumnWidth = AppSettings.Default.DefaultSettingsColumnWidth;

            this.ctrlJointsDefaultSettings.InputSetColumnWidth = AppSettings.Default.InputSetColumnWidth_JDS;
            this.ctrlJointsDefaultSettings.InputCondsColumnWidth = AppSettings.Default.InputCondsColumnWidth_JDS;
            this.ctrlJointsDefaultSettings.RuleColumnWidth = AppSettings.Default.RuleColumnWidth_JDS;
            this.ctrlJointsDefaultSettings.DefaultSettingsColumnWidth = AppSettings.Default.DefaultCommentColumnWidth_JDS;

		}
				
		/// <summary>
		/// Returns true only when the drawing has a project database path and a connection to the
		/// kProject database opens; a SystemException from Open gives false. Every call opens a
		/// real connection.
		/// </summary>
		private bool isValidProjectDSN()
		{
            if (DbTools.getProjectDatabasePath(DwgFullPathName) != null)
            {
                using (System.Data.Common.DbConnection conn = ASRepository.DatabaseFactory.CreateDatabase().CreateConnection(ASRepository.eDatabase.kProject))
                {
                    try
                    {
                        conn.Open();
                        conn.Close();
                        return true;
                    }
                    catch (SystemException)
                    {
                        // do nothing
                    }
                }
            }
		
			return false;
		}

		/// <summary>
		/// Makes sure the export target exists. A relative path is refused, a missing file is
		/// created as a copy of the template model file under the data path, and an existing file
		/// is kept as it is.
		/// </summary>
		private static bool createExportDb(string _filePath)
		{
			if (!System.IO.Path.IsPathRooted(_filePath))
			{
				return false;
			}

			if (!System.IO.File.Exists(_filePath))
			{
				string Source = ASSettingsUtils.AdvanceSteelDataPath;
				if (string.IsNullOrEmpty(Source)) return false;

                ASRepository.IDatabase database = ASRepository.DatabaseFactory.CreateDatabase();

                // The template's extension follows the database engine, matching the extension put
                // into the file dialog filter.
                Source += "\\Kernel\\Data\\model." + database.GetDatabaseFileExtension();

				try
				{
					System.IO.File.Copy(Source, _filePath);
				}
				catch (System.Exception)
				{
                    return false;
				}


			}
			return true;
		}

		/// <summary>
		/// Fills every table of a repository in a fixed order, ending with the parameter set
		/// tables. Any exception returns false, and tables filled before the failure keep their
		/// data.
		/// </summary>
		private bool fillData(ref dsAdvanceRepo datasource)
		{
			try
			{
                datasource.fillAutoConnectionProfiles();
                datasource.fillAutoConnectionCategories();
                datasource.fillAutoConnectionConfig();
                datasource.fillAutoConnectionRuleSettingsGeneral();
                datasource.fillAutoConnectionRuleSettingsProfiles();
                datasource.fillAutoConnectionRuleSettingsCategories();
                datasource.fillAutoConnectionRuleSettingsConfigurations();
                datasource.fillAutoConnectionInputSet();
                datasource.fillAutoConnectionInputObjectCondSet();               
                datasource.fillAutoConnectionObjectsOrderForJoints();
                datasource.fillAutoConnectionModelRolesItems();
                datasource.fillAutoConnectionModelRoles();
                datasource.fillAutoConnectionInputObjects();
                datasource.fillAutoConnectionInputObjectCondItems();
                datasource.fillAutoConnectionGeomConditions();
                datasource.fillAutoConnectionCategoriesItemsDesc();
                datasource.fillAutoConnectionCategoriesItems();

                datasource.fillParamSetItemsTableArray();		
			}
            catch (Exception)
            {
                return false;
            }
						
			return true;

		}

        /// <summary>
        /// Makes the project database usable: it copies the template when the file is missing,
        /// registers the file, creates missing tables, creates the joint tables and fills slot 2.
        /// It returns false when the data path is missing, the copy fails, a table cannot be
        /// created (which also sets the project critical flag) or the fill fails.
        /// </summary>
        public bool createProjectDatabase()
        {
            string projectDbFullPath = DbTools.getProjectDatabasePath(DwgFullPathName);
            ASRepository.IDatabase database = ASRepository.DatabaseFactory.CreateDatabase();

            //get file system path, look if the file already exists or create it..
            if (!System.IO.File.Exists(projectDbFullPath))
            {
                string Source = ASSettingsUtils.AdvanceSteelDataPath;
                if (string.IsNullOrEmpty(Source))
                    return false;

                Source += "\\Kernel\\Data\\model."+database.GetDatabaseFileExtension();

                try
                {
                    System.IO.File.Copy(Source, projectDbFullPath);
                }
                catch (System.Exception)
                {
                    return false;
                }

            }

            // Registration comes before the schema check, which opens the project database by its
            // kind (kProject) rather than by its file path.
            DbTools.registProject(projectDbFullPath);

            //now test if the file structure is ok?
            string[] vSchemaErrors;
            if (!dbReaderUtility.isValidDatabase(ASRepository.eDatabase.kProject, out vSchemaErrors))
            {
                foreach (string sTableName in vSchemaErrors)
                {
                    if (!DbTools.createTable(sTableName, ASRepository.eDatabase.kProject, null))
                    {
                        m_bAstorProjectDatabaseCriticalError = true;
                        return false;
                    }
                }
            }

            using (System.Data.Common.DbConnection connection = database.CreateConnection(ASRepository.eDatabase.kProject))
            {
                dbReaderUtility.createJointTables(connection);
            }

            return fillData(ref dsAdvanceArray[2]);
        }


		#endregion USer Interface management

		/// <summary>
		/// Selects the node whose FullPath equals strFullPath, walking down one path segment per
		/// level and matching each segment against node Names. If a segment is not found, the
		/// deepest node matched so far is selected. Example: a saved "[-]##%##A##%##P##%##C" whose
		/// C no longer exists selects P.
		/// </summary>
		private void SelectNode(string strFullPath)
		{
			if (string.IsNullOrEmpty(strFullPath)) return;
			
			TreeNodeCollection nodes = treeView1.Nodes;
            // Splitting on the custom separator leaves node names that contain backslashes intact.
            string[] splitFullPath = strFullPath.Split(new string[] { treeView1.PathSeparator }, StringSplitOptions.RemoveEmptyEntries);
						
			TreeNode subSelNode = null;
            foreach (string subFullPath in splitFullPath)
			{
                TreeNode[] tnodes = nodes.Find(subFullPath, false);

                if (tnodes.Length == 0)
				{
					if (subSelNode != null)
					{
						treeView1.SelectedNode = subSelNode;
					}
					break;
				}


                TreeNode node = tnodes[0];

                // Among siblings with the same name, the first one whose FullPath is part of
                // strFullPath wins; if none is, the first match is used.
                foreach (TreeNode foundNode in tnodes)
				{
					if (strFullPath.Contains( foundNode.FullPath))
					{
						node = foundNode;
						subSelNode = node;

						break;
					}
				}

				// Only an exact full match is selected here; partial matches wait for the
				// missing-segment branch above.
				if (node.FullPath == strFullPath)
				{
					treeView1.SelectedNode = node;
				}

				nodes = node.Nodes;
			}
		}

		/// <summary>
		/// Keeps the two view buttons working as a pair with exactly one checked. CheckOnClick has
		/// already flipped the clicked button when Click fires. Example: clicking an unchecked
		/// toolStripButton2 leaves both checked, so toolStripButton1 is cleared and the tree is
		/// rebuilt; clicking the button that was already checked unchecks it, and it is simply
		/// checked again with no rebuild.
		/// </summary>
		private void toolStripButton_Click(object sender, EventArgs e)
		{
			bool bChanged = false;

            if (sender == this.toolStripButton1)
            {
                if (toolStripButton1.Checked == toolStripButton2.Checked && toolStripButton1.Checked)
                {
                    toolStripButton2.Checked = false;
                    bChanged = true;
                }
                else if (!toolStripButton1.Checked)
                {
                    toolStripButton1.Checked = true;
                }
            }
			else
			{
				if (toolStripButton2.Checked == toolStripButton1.Checked && toolStripButton2.Checked)
                {
                    toolStripButton1.Checked = false;
                    bChanged = true;
                }
                else if (!toolStripButton2.Checked)
                {
                    toolStripButton2.Checked = true;
                }
			}

			//the current view tab has been changed
			if (bChanged)
			{
				// The selection is remembered by path because FillTreeView replaces every node.
				// SelectNode then finds the same place in the new tree, or the category above it
				// when rule nodes disappear.
				string CurrentSelectedNode = "";
				if (this.treeView1.SelectedNode != null)
				{
					CurrentSelectedNode = this.treeView1.SelectedNode.FullPath;
				}

				FillTreeView();
				SelectNode(CurrentSelectedNode);
			}
		}


        /// <summary>
        /// Maps a database kind to its slot: kUser gives 1, kProject gives 2, and any other kind
        /// gives 0. It is the inverse of getDataSourceFromIndex.
        /// </summary>
        private static int getIndexFromDataSource(ASRepository.eDatabase eDS)
        {
            int retVal = 0;
            switch (eDS)
            {
                case ASRepository.eDatabase.kUser:
                    retVal = 1;
                    break;

                case ASRepository.eDatabase.kProject:
                    retVal = 2;
                    break;

                default: retVal = 0;
                    break;
            }

            return retVal;
        }

        /// <summary>
        /// Maps slots 0, 1 and 2 to kAdvance, kUser and kProject; any other value, including -1,
        /// falls back to kAdvance.
        /// </summary>
        private static ASRepository.eDatabase getDataSourceFromIndex(int idx)
        {
            ASRepository.eDatabase retVal = ASRepository.eDatabase.kAdvance;
            switch (idx)
            {
                case 0:
                    retVal = ASRepository.eDatabase.kAdvance;
                    break;

                case 1:                    
                    retVal = ASRepository.eDatabase.kUser;
                    break;

                case 2:
                    retVal = ASRepository.eDatabase.kProject;
                    break;
                
            }

            return retVal;
        }

        /// <summary>
        /// Picks the database access singleton for a slot; the constructor calls it once per slot.
        /// Any value other than 1 or 2 gives the slot-0 instance.
        /// </summary>
        private static DatabaseAccessBasis getDatabaseFromIndex(int idx)
        {
            DatabaseAccessBasis retVal = AstorRules.Instance;
            switch (idx)
            {
                case 0:
                    retVal = AstorRules.Instance;
                    break;

                case 1:
                    retVal = AstorCurrentAddIn.Instance;
                    break;

                case 2:
                    retVal = AstorCurrentProject.Instance;
                    break;

            }

            return retVal;
        }

        /// <summary> Clean up any resources being used.</summary>
		protected override void Dispose( bool disposing )
		{
			// On disposal, the designer container releases the components created with it, such as
			// the image lists and the context menu.
			if( disposing )
			{
				if( components != null ) components.Dispose();
			}
			base.Dispose( disposing );
		}
        

		#region Windows Form Designer generated code

		/// <summary>
		/// Designer-built layout. Notable settings: treeView1.PathSeparator is "##%##",
		/// toolStripButton1 starts checked, both view buttons share toolStripButton_Click, btnUse
		/// and useStripButton share OnUse, and btnCancel is the form's CancelButton.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.treeImageList = new System.Windows.Forms.ImageList(this.components);
            this.listView1 = new System.Windows.Forms.ListView();
            this.treeMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.propertiesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.useMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.copyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.importMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.helpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.propertiesStripButton = new System.Windows.Forms.ToolStripButton();
            this.useStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.copyStripButton = new System.Windows.Forms.ToolStripButton();
            this.deleteStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.importStripButton = new System.Windows.Forms.ToolStripButton();
            this.exportStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.helpStripButton = new System.Windows.Forms.ToolStripButton();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnApply = new System.Windows.Forms.Button();
            this.toolStripImageList = new System.Windows.Forms.ImageList(this.components);
            this.btnUse = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.treeMenuStrip.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.toolStrip2);
            this.splitContainer1.Panel1.Controls.Add(this.treeView1);
            // 
            // splitContainer1.Panel2
            // 
            resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
            this.splitContainer1.Panel2.Controls.Add(this.listView1);
            // 
            // toolStrip2
            // 
            resources.ApplyResources(this.toolStrip2, "toolStrip2");
            this.toolStrip2.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.toolStrip2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton1,
            this.toolStripButton2});
            this.toolStrip2.Name = "toolStrip2";
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.BackColor = System.Drawing.SystemColors.Control;
            this.toolStripButton1.Checked = true;
            this.toolStripButton1.CheckOnClick = true;
            this.toolStripButton1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButton1, "toolStripButton1");
            this.toolStripButton1.Margin = new System.Windows.Forms.Padding(2);
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton_Click);
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.BackColor = System.Drawing.SystemColors.Control;
            this.toolStripButton2.CheckOnClick = true;
            this.toolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButton2, "toolStripButton2");
            this.toolStripButton2.Margin = new System.Windows.Forms.Padding(2);
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Click += new System.EventHandler(this.toolStripButton_Click);
            // 
            // treeView1
            // 
            resources.ApplyResources(this.treeView1, "treeView1");
            this.treeView1.ImageList = this.treeImageList;
            this.treeView1.Name = "treeView1";
            this.treeView1.PathSeparator = "##%##";
            this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
            this.treeView1.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView1_NodeMouseClick);
            // 
            // treeImageList
            // 
            this.treeImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("treeImageList.ImageStream")));
            this.treeImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.treeImageList.Images.SetKeyName(0, "icon_det.ico");
            this.treeImageList.Images.SetKeyName(1, "AdvanceSteel.ico");
            this.treeImageList.Images.SetKeyName(2, "DetailStyleGroup.ico");
            this.treeImageList.Images.SetKeyName(3, "ico00007.ico");
            this.treeImageList.Images.SetKeyName(4, "ast22c632a.bmp");
            // 
            // listView1
            // 
            resources.ApplyResources(this.listView1, "listView1");
            this.listView1.Name = "listView1";
            this.listView1.SmallImageList = this.treeImageList;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.DoubleClick += new System.EventHandler(this.listView1_DoubleClick);
            // 
            // treeMenuStrip
            // 
            this.treeMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.propertiesMenuItem,
            this.useMenuItem,
            this.toolStripSeparator1,
            this.copyMenuItem,
            this.deleteMenuItem,
            this.toolStripSeparator2,
            this.importMenuItem,
            this.exportMenuItem,
            this.toolStripSeparator3,
            this.helpMenuItem});
            this.treeMenuStrip.Name = "contextMenuStrip1";
            resources.ApplyResources(this.treeMenuStrip, "treeMenuStrip");
            this.treeMenuStrip.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.treeMenuStrip_ItemClicked);
            // 
            // propertiesMenuItem
            // 
            this.propertiesMenuItem.Name = "propertiesMenuItem";
            resources.ApplyResources(this.propertiesMenuItem, "propertiesMenuItem");
            // 
            // useMenuItem
            // 
            this.useMenuItem.Name = "useMenuItem";
            resources.ApplyResources(this.useMenuItem, "useMenuItem");
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // copyMenuItem
            // 
            this.copyMenuItem.Name = "copyMenuItem";
            resources.ApplyResources(this.copyMenuItem, "copyMenuItem");
            // 
            // deleteMenuItem
            // 
            this.deleteMenuItem.Name = "deleteMenuItem";
            resources.ApplyResources(this.deleteMenuItem, "deleteMenuItem");
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // importMenuItem
            // 
            this.importMenuItem.Name = "importMenuItem";
            resources.ApplyResources(this.importMenuItem, "importMenuItem");
            // 
            // exportMenuItem
            // 
            this.exportMenuItem.Name = "exportMenuItem";
            resources.ApplyResources(this.exportMenuItem, "exportMenuItem");
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // helpMenuItem
            // 
            this.helpMenuItem.Name = "helpMenuItem";
            resources.ApplyResources(this.helpMenuItem, "helpMenuItem");
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.propertiesStripButton,
            this.useStripButton,
            this.toolStripSeparator4,
            this.copyStripButton,
            this.deleteStripButton,
            this.toolStripSeparator5,
            this.importStripButton,
            this.exportStripButton,
            this.toolStripSeparator6,
            this.helpStripButton});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // propertiesStripButton
            // 
            this.propertiesStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.propertiesStripButton, "propertiesStripButton");
            this.propertiesStripButton.Name = "propertiesStripButton";
            this.propertiesStripButton.Click += new System.EventHandler(this.propertiesStripButton_Click);
            // 
            // useStripButton
            // 
            this.useStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.useStripButton, "useStripButton");
            this.useStripButton.Name = "useStripButton";
            this.useStripButton.Click += new System.EventHandler(this.OnUse);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // copyStripButton
            // 
            this.copyStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.copyStripButton, "copyStripButton");
            this.copyStripButton.Name = "copyStripButton";
            this.copyStripButton.Click += new System.EventHandler(this.copyStripButton_Click);
            // 
            // deleteStripButton
            // 
            this.deleteStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.deleteStripButton, "deleteStripButton");
            this.deleteStripButton.Name = "deleteStripButton";
            this.deleteStripButton.Click += new System.EventHandler(this.deleteStripButton_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // importStripButton
            // 
            this.importStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.importStripButton, "importStripButton");
            this.importStripButton.Name = "importStripButton";
            this.importStripButton.Click += new System.EventHandler(this.importStripButton_Click);
            // 
            // exportStripButton
            // 
            this.exportStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.exportStripButton, "exportStripButton");
            this.exportStripButton.Name = "exportStripButton";
            this.exportStripButton.Click += new System.EventHandler(this.exportStripButton_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // helpStripButton
            // 
            this.helpStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.helpStripButton, "helpStripButton");
            this.helpStripButton.Name = "helpStripButton";
            this.helpStripButton.Click += new System.EventHandler(this.helpStripButton_Click);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnApply
            // 
            resources.ApplyResources(this.btnApply, "btnApply");
            this.btnApply.Name = "btnApply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // toolStripImageList
            // 
            this.toolStripImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.toolStripImageList, "toolStripImageList");
            this.toolStripImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // btnUse
            // 
            resources.ApplyResources(this.btnUse, "btnUse");
            this.btnUse.Name = "btnUse";
            this.btnUse.UseVisualStyleBackColor = true;
            this.btnUse.Click += new System.EventHandler(this.OnUse);
            // 
            // MainForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnUse);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.splitContainer1);
            this.HelpButton = true;
            this.MinimizeBox = false;
            this.Name = "MainForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.treeMenuStrip.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion Windows Form Designer generated code

	}

}
