using System;
using System.Drawing;
using System.Windows.Forms;
using BPM;
using BPM.Client;

namespace XFormDesigner.Framework.UserInterface
{
    /// <summary>
    /// Dialog for choosing a form field as "Table.Column". The tree lists the data sources,
    /// under each its tables and views, and under each table its columns; each level is loaded
    /// when its parent is first expanded.
    /// </summary>
    public class SelBindDataDlg : BPMDialogBase
    {
        /// <summary>
        /// Kind of a tree node, kept in its Tag.
        /// </summary>
        private enum NodeKind
        {
            DataSource,
            Table,
            Column
        }

        private BufferedTreeView _tree;

        private string _selectedField;
        private bool _global;
        private bool _systemVariables;

        /// <summary>
        /// selectedField is the current field and may be null. global and systemVariables are
        /// kept as passed; they add no entries to the tree.
        /// </summary>
        public SelBindDataDlg(IXFormDesignerWebServerIdentity iWebServerIdentity, string selectedField, bool global, bool systemVariables)
        {
            _selectedField = selectedField;
            _global = global;
            _systemVariables = systemVariables;

            InitializeComponent();

            _btnOK.Enabled = false;

            _tree.AddChildFolder += new BTAddChildFolder(_tree_AddChildFolder);
            _tree.AddChildItem += new BTAddChildItem(_tree_AddChildItem);
            _tree.AfterSelect += new TreeViewEventHandler(_tree_AfterSelect);
            _tree.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(_tree_NodeMouseDoubleClick);

            // Loads the data sources; failures are reported by the tree.
            _tree.Attach(iWebServerIdentity);
        }

        /// <summary>
        /// The chosen field as "Table.Column"; the field passed in until a column is selected.
        /// </summary>
        public string SelectedField
        {
            get { return _selectedField; }
        }

        /// <summary>
        /// Adds the data sources at the top and the tables and views under a data source.
        /// </summary>
        private void _tree_AddChildFolder(IXFormDesignerWebServerIdentity iWebServerIdentity, TreeNode parentNode, TreeNodeCollection nodes)
        {
            if (parentNode == null)
            {
                foreach (string dsName in DesigntimeCommunication.GetDataSourceNames(iWebServerIdentity))
                {
                    AddNode(nodes, dsName, NodeKind.DataSource);
                }
            }
            else if (IsKind(parentNode, NodeKind.DataSource))
            {
                foreach (string table in DesigntimeCommunication.GetTables(iWebServerIdentity, parentNode.Text))
                {
                    AddNode(nodes, table, NodeKind.Table);
                }
                foreach (string view in DesigntimeCommunication.GetViews(iWebServerIdentity, parentNode.Text))
                {
                    AddNode(nodes, view, NodeKind.Table);
                }
            }
        }

        /// <summary>
        /// Adds the columns under a table. They are added as items, so they get no children.
        /// </summary>
        private void _tree_AddChildItem(IXFormDesignerWebServerIdentity iWebServerIdentity, TreeNode parentNode, TreeNodeCollection nodes)
        {
            if (parentNode == null || !IsKind(parentNode, NodeKind.Table))
                return;

            FlowDataTable schema = DesigntimeCommunication.GetTableSchema(iWebServerIdentity, parentNode.Parent.Text, parentNode.Text);
            if (schema == null)
                return;

            foreach (FlowDataColumn column in schema.Columns)
            {
                AddNode(nodes, column.ColumnName, NodeKind.Column);
            }
        }

        /// <summary>
        /// Selecting a column makes it the chosen field; OK is enabled only for a column.
        /// </summary>
        private void _tree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            bool isColumn = IsKind(e.Node, NodeKind.Column);
            if (isColumn)
            {
                _selectedField = e.Node.Parent.Text + "." + e.Node.Text;
            }
            _btnOK.Enabled = isColumn;
        }

        /// <summary>
        /// Double-clicking a column acts as OK.
        /// </summary>
        private void _tree_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (!IsKind(e.Node, NodeKind.Column))
                return;

            _selectedField = e.Node.Parent.Text + "." + e.Node.Text;
            DialogResult = DialogResult.OK;
        }

        private static void AddNode(TreeNodeCollection nodes, string text, NodeKind kind)
        {
            TreeNode node = new TreeNode(text);
            node.Tag = kind;
            nodes.Add(node);
        }

        private static bool IsKind(TreeNode node, NodeKind kind)
        {
            return node != null && node.Tag is NodeKind && (NodeKind)node.Tag == kind;
        }

        private void InitializeComponent()
        {
            _tree = new BufferedTreeView();

            _tree.Name = "_tree";
            _tree.HideSelection = false;
            _tree.TabIndex = 0;

            InitDialog("SelBindDataDlg", "Select Field", _tree, new Size(310, 400));
        }
    }
}
