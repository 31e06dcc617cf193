using System;
using System.Drawing;
using System.Windows.Forms;
using BPM;
using BPM.Client;

namespace XFormDesigner.Framework.UserInterface
{
    /// <summary>
    /// Dialog for choosing a form application from the server's store. The tree lists the store
    /// folders and, under each, its subfolders and applications; a folder is loaded when it is
    /// first expanded.
    /// </summary>
    public class SelFormApplicationDlg : BPMDialogBase
    {
        /// <summary>
        /// Kind of a tree node, kept in its Tag.
        /// </summary>
        private enum NodeKind
        {
            Folder,
            Application
        }

        private const int FolderImageIndex = 0;
        private const int ApplicationImageIndex = 1;

        private BufferedTreeView _tree;
        private ImageList _imageList;

        private string _appName;
        private string _selectedApplicationName;

        /// <summary>
        /// appName is the current application as "Folder/Sub/App" and may be null; it is
        /// selected when the dialog loads, if found.
        /// </summary>
        public SelFormApplicationDlg(IXFormDesignerWebServerIdentity iWebServerIdentity, string appName)
        {
            _appName = appName;
            _selectedApplicationName = appName;

            InitializeComponent();

            _btnOK.Enabled = false;

            _tree.AddChildFolder += new BTAddChildFolder(_tree_AddChildFolder);
            _tree.AddChildItem += new BTAddChildItem(_tree_AddChildItem);
            _tree.AfterSelect += new TreeViewEventHandler(_tree_AfterSelect);
            _tree.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(_tree_NodeMouseDoubleClick);

            // Loads the top-level folders and applications; failures are reported by the tree.
            _tree.Attach(iWebServerIdentity);
        }

        /// <summary>
        /// The chosen application as "Folder/Sub/App"; the name passed in until an application
        /// is selected.
        /// </summary>
        public string SelectedApplicationName
        {
            get { return _selectedApplicationName; }
        }

        /// <summary>
        /// Selects the application passed in. Done here, once the tree has a handle, because
        /// expanding a folder is what loads its children.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            SelectApplication(_appName);
        }

        /// <summary>
        /// Expands the folders along the path "Folder/Sub/App" and selects the application, when
        /// found.
        /// </summary>
        private void SelectApplication(string appName)
        {
            if (string.IsNullOrEmpty(appName))
                return;

            string[] names = appName.Split('/');
            TreeNodeCollection nodes = _tree.Nodes;
            for (int i = 0; i < names.Length; i++)
            {
                bool last = i == names.Length - 1;
                TreeNode node = FindNode(nodes, names[i], last ? NodeKind.Application : NodeKind.Folder);
                if (node == null)
                    return;

                if (last)
                {
                    _tree.SelectedNode = node;
                    node.EnsureVisible();
                    return;
                }

                node.Expand();
                nodes = node.Nodes;
            }
        }

        private static TreeNode FindNode(TreeNodeCollection nodes, string text, NodeKind kind)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Text == text && IsKind(node, kind))
                    return node;
            }
            return null;
        }

        /// <summary>
        /// Adds the store folders under the parent's path ("" at the top).
        /// </summary>
        private void _tree_AddChildFolder(IXFormDesignerWebServerIdentity iWebServerIdentity, TreeNode parentNode, TreeNodeCollection nodes)
        {
            string path = _tree.GetFullPath(null, parentNode);
            foreach (string folder in DesigntimeCommunication.GetStoreFolders(iWebServerIdentity, StoreZoneType.FormApplication, path))
            {
                AddNode(nodes, folder, NodeKind.Folder, FolderImageIndex);
            }
        }

        /// <summary>
        /// Adds the form applications under the parent's path ("" at the top).
        /// </summary>
        private void _tree_AddChildItem(IXFormDesignerWebServerIdentity iWebServerIdentity, TreeNode parentNode, TreeNodeCollection nodes)
        {
            string path = _tree.GetFullPath(null, parentNode);
            foreach (string app in DesigntimeCommunication.GetFormApplicationNames(iWebServerIdentity, path))
            {
                AddNode(nodes, app, NodeKind.Application, ApplicationImageIndex);
            }
        }

        /// <summary>
        /// Selecting an application makes it the chosen one; OK is enabled only for an application.
        /// </summary>
        private void _tree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            bool isApplication = IsKind(e.Node, NodeKind.Application);
            if (isApplication)
            {
                _selectedApplicationName = _tree.GetFullPath(null, e.Node);
            }
            _btnOK.Enabled = isApplication;
        }

        /// <summary>
        /// Double-clicking an application acts as OK.
        /// </summary>
        private void _tree_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (!IsKind(e.Node, NodeKind.Application))
                return;

            _selectedApplicationName = _tree.GetFullPath(null, e.Node);
            DialogResult = DialogResult.OK;
        }

        private static void AddNode(TreeNodeCollection nodes, string text, NodeKind kind, int imageIndex)
        {
            TreeNode node = new TreeNode(text, imageIndex, imageIndex);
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
            _imageList = new ImageList();

            // Folders show the directory image; applications a blank one of the same size, so
            // they do not fall back to the folder image.
            Bitmap folderImage = GResources.Images_Directory;
            _imageList.ImageSize = folderImage.Size;
            _imageList.Images.Add(folderImage);
            _imageList.Images.Add(new Bitmap(folderImage.Width, folderImage.Height));

            _tree.Name = "_tree";
            _tree.HideSelection = false;
            _tree.ImageList = _imageList;
            _tree.TabIndex = 0;

            InitDialog("SelFormApplicationDlg", "Select Form Application", _tree, new Size(310, 400));
        }
    }
}
