namespace Autodesk.AdvanceSteel.AutoConnectionConfig
{
  partial class Category
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Category));
      this.dataGridView1 = new System.Windows.Forms.DataGridView();
      this.Key = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.InputSet = new System.Windows.Forms.DataGridViewComboBoxColumn();
      this.InputSetConditions = new System.Windows.Forms.DataGridViewComboBoxColumn();
      this.Rule = new System.Windows.Forms.DataGridViewComboBoxColumn();
      this.InputObjectsOrder = new System.Windows.Forms.DataGridViewComboBoxColumn();
      this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.toolStrip1 = new System.Windows.Forms.ToolStrip();
      this.downBtn = new System.Windows.Forms.ToolStripButton();
      this.upBtn = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.delBtn = new System.Windows.Forms.ToolStripButton();
      this.addBtn = new System.Windows.Forms.ToolStripButton();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.lblView = new System.Windows.Forms.Label();
      this.lblSortBy = new System.Windows.Forms.Label();
      this.comboBoxView = new System.Windows.Forms.ComboBox();
      this.comboBoxSortBy = new System.Windows.Forms.ComboBox();
      this.checkBoxUseFilter = new System.Windows.Forms.CheckBox();
      ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
      this.toolStrip1.SuspendLayout();
      this.groupBox1.SuspendLayout();
      this.SuspendLayout();
      // 
      // dataGridView1
      // 
      this.dataGridView1.AllowUserToAddRows = false;
      this.dataGridView1.AllowUserToDeleteRows = false;
      this.dataGridView1.AllowUserToResizeRows = false;
      resources.ApplyResources(this.dataGridView1, "dataGridView1");
      this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Key,
            this.InputSet,
            this.InputSetConditions,
            this.Rule,
            this.InputObjectsOrder,
            this.Column1});
      this.dataGridView1.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
      this.dataGridView1.Name = "dataGridView1";
      this.dataGridView1.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
      this.dataGridView1.ColumnStateChanged += new System.Windows.Forms.DataGridViewColumnStateChangedEventHandler(this.dataGridView1_ColumnStateChanged);
      this.dataGridView1.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dataGridView1_EditingControlShowing);
      this.dataGridView1.CurrentCellChanged += new System.EventHandler(this.dataGridView1_CurrentCellChanged);
      this.dataGridView1.SelectionChanged += new System.EventHandler(this.dataGridView1_SelectionChanged);
      this.dataGridView1.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellContentClick);
      // 
      // Key
      // 
      resources.ApplyResources(this.Key, "Key");
      this.Key.Name = "Key";
      this.Key.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      // 
      // InputSet
      // 
      this.InputSet.AutoComplete = false;
      this.InputSet.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
      resources.ApplyResources(this.InputSet, "InputSet");
      this.InputSet.Name = "InputSet";
      // 
      // InputSetConditions
      // 
      this.InputSetConditions.AutoComplete = false;
      this.InputSetConditions.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
      resources.ApplyResources(this.InputSetConditions, "InputSetConditions");
      this.InputSetConditions.Name = "InputSetConditions";
      // 
      // Rule
      // 
      this.Rule.AutoComplete = false;
      this.Rule.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
      resources.ApplyResources(this.Rule, "Rule");
      this.Rule.Name = "Rule";
      // 
      // InputObjectsOrder
      // 
      this.InputObjectsOrder.AutoComplete = false;
      this.InputObjectsOrder.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
      resources.ApplyResources(this.InputObjectsOrder, "InputObjectsOrder");
      this.InputObjectsOrder.Name = "InputObjectsOrder";
      this.InputObjectsOrder.Resizable = System.Windows.Forms.DataGridViewTriState.True;
      // 
      // Column1
      // 
      resources.ApplyResources(this.Column1, "Column1");
      this.Column1.Name = "Column1";
      // 
      // toolStrip1
      // 
      resources.ApplyResources(this.toolStrip1, "toolStrip1");
      this.toolStrip1.CanOverflow = false;
      this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.downBtn,
            this.upBtn,
            this.toolStripSeparator1,
            this.delBtn,
            this.addBtn});
      this.toolStrip1.Name = "toolStrip1";
      // 
      // downBtn
      // 
      this.downBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.downBtn, "downBtn");
      this.downBtn.Name = "downBtn";
      this.downBtn.Click += new System.EventHandler(this.downBtn_Click);
      // 
      // upBtn
      // 
      this.upBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.upBtn, "upBtn");
      this.upBtn.Name = "upBtn";
      this.upBtn.Click += new System.EventHandler(this.upBtn_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
      // 
      // delBtn
      // 
      this.delBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.delBtn, "delBtn");
      this.delBtn.Name = "delBtn";
      this.delBtn.Click += new System.EventHandler(this.delBtn_Click);
      // 
      // addBtn
      // 
      this.addBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.addBtn, "addBtn");
      this.addBtn.Name = "addBtn";
      this.addBtn.Click += new System.EventHandler(this.addBtn_Click);
      // 
      // groupBox1
      // 
      resources.ApplyResources(this.groupBox1, "groupBox1");
      this.groupBox1.Controls.Add(this.lblView);
      this.groupBox1.Controls.Add(this.lblSortBy);
      this.groupBox1.Controls.Add(this.comboBoxView);
      this.groupBox1.Controls.Add(this.comboBoxSortBy);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.TabStop = false;
      // 
      // lblView
      // 
      resources.ApplyResources(this.lblView, "lblView");
      this.lblView.Name = "lblView";
      // 
      // lblSortBy
      // 
      resources.ApplyResources(this.lblSortBy, "lblSortBy");
      this.lblSortBy.Name = "lblSortBy";
      // 
      // comboBoxView
      // 
      resources.ApplyResources(this.comboBoxView, "comboBoxView");
      this.comboBoxView.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBoxView.FormattingEnabled = true;
      this.comboBoxView.Name = "comboBoxView";
      this.comboBoxView.SelectedIndexChanged += new System.EventHandler(this.comboBoxView_SelectedIndexChanged);
      // 
      // comboBoxSortBy
      // 
      resources.ApplyResources(this.comboBoxSortBy, "comboBoxSortBy");
      this.comboBoxSortBy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBoxSortBy.FormattingEnabled = true;
      this.comboBoxSortBy.Name = "comboBoxSortBy";
      this.comboBoxSortBy.SelectedIndexChanged += new System.EventHandler(this.comboBoxSortBy_SelectedIndexChanged);
      // 
      // checkBoxUseFilter
      // 
      resources.ApplyResources(this.checkBoxUseFilter, "checkBoxUseFilter");
      this.checkBoxUseFilter.Name = "checkBoxUseFilter";
      this.checkBoxUseFilter.UseVisualStyleBackColor = true;
      this.checkBoxUseFilter.CheckedChanged += new System.EventHandler(this.checkBoxUseFilter_CheckedChanged);
      // 
      // Category
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.toolStrip1);
      this.Controls.Add(this.checkBoxUseFilter);
      this.Controls.Add(this.groupBox1);
      this.Controls.Add(this.dataGridView1);
      this.Name = "Category";
      this.VisibleChanged += new System.EventHandler(this.Category_VisibleChanged);
      ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
      this.toolStrip1.ResumeLayout(false);
      this.toolStrip1.PerformLayout();
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    private System.Windows.Forms.DataGridView dataGridView1;
    private System.Windows.Forms.ToolStrip toolStrip1;
    private System.Windows.Forms.ToolStripButton downBtn;
    private System.Windows.Forms.ToolStripButton upBtn;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripButton delBtn;
    private System.Windows.Forms.ToolStripButton addBtn;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.ComboBox comboBoxSortBy;
    private System.Windows.Forms.CheckBox checkBoxUseFilter;
    private System.Windows.Forms.Label lblSortBy;
    private System.Windows.Forms.ComboBox comboBoxView;
    private System.Windows.Forms.Label lblView;
    private System.Windows.Forms.DataGridViewTextBoxColumn Key;
    private System.Windows.Forms.DataGridViewComboBoxColumn InputSet;
    private System.Windows.Forms.DataGridViewComboBoxColumn InputSetConditions;
    private System.Windows.Forms.DataGridViewComboBoxColumn Rule;
    private System.Windows.Forms.DataGridViewComboBoxColumn InputObjectsOrder;
    private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
  }
}
