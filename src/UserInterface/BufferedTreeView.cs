/*
 * Shows a tree whose branches are filled in only when first expanded, through three events. Attach
 * takes an optional root from GetRootNode, asks AddChildFolder for the first level, gives each
 * folder node one placeholder child so it gets an expand button, then asks AddChildItem for the
 * rest. When a node holding only that placeholder starts to expand, OnBeforeExpand removes it and
 * repeats the same sequence for that node, using the identity Attach stored.
 */
using System;
using System.Windows.Forms;
using BPM;

namespace XFormDesigner.Framework.UserInterface
{
    public class BufferedTreeView : TreeView
    {
        #region Event
        // Gets the root node to display.
        public event BTGetRootNode GetRootNode;
        // Adds the child nodes of folder type.
        public event BTAddChildFolder AddChildFolder;
        // Adds the child nodes of non-folder type.
        public event BTAddChildItem AddChildItem;
        #endregion Event

        #region Public method
        /// <summary>
        /// Walks up from node through its parents, putting each Text in front, and stops at
        /// rootNode, whose own text is left out; rootNode should be null or an ancestor of node.
        /// Example: root R holds A, which holds B; GetFullPath(R, B) gives "A/B", and a null
        /// rootNode gives "R/A/B".
        /// </summary>
        public string GetFullPath(TreeNode rootNode, TreeNode node)
        {
            string path = String.Empty;

            // A null node, like a node equal to rootNode, gives an empty path.
            if (node == null)
            {
                return path;
            }

            while (true)
            {
                if (node == rootNode)
                {
                    break;
                }

                if (String.IsNullOrEmpty(path))
                {
                    path = node.Text;
                }
                else
                {
                    path = node.Text + "/" + path;
                }

                node = node.Parent;
            }

            return path;
        }

        // Loads nodes.
        public bool Attach(IXFormDesignerWebServerIdentity iWebServerIdentity)
        {
            // Kept for the later loads that OnBeforeExpand runs.
            _iWebServerIdentity = iWebServerIdentity;

            // Repainting is held off while nodes are added, and the finally block always ends the
            // update, even on failure.
            BeginUpdate();
            try
            {
                // Without a root node the first level goes straight into the control's top-level
                // collection.
                TreeNodeCollection nodes = this.Nodes;
                TreeNode rootNode = OnGetRootNode(iWebServerIdentity);

                if (rootNode != null)
                {
                    this.Nodes.Add(rootNode);
                    nodes = rootNode.Nodes;
                }

                // Folders are added before SetBufferFlag and items after it, so only folder nodes
                // get a placeholder and an expand button.
                OnAddChildFolder(iWebServerIdentity, rootNode, nodes);

                // Set flag to let children nodes can be buffered.
                SetBufferFlag(nodes);

                OnAddChildItem(iWebServerIdentity, rootNode, nodes);

                return true;
            }
            catch (Exception e)
            {
                // A handler failure is reported and turned into a false result.
                BPMException.Report(e);
                return false;
            }
            finally
            {
                EndUpdate();
            }
        }

        protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
        {
            base.OnBeforeExpand(e);

            // After its first expansion a node holds real children or none, so each node loads
            // only once.
            if (!IsBufferNode(e.Node))
            {
                return;
            }

            // Clearing the node's children removes the placeholder before the handlers add the
            // real children.
            BeginUpdate();
            try
            {
                // Remove flag.
                e.Node.Nodes.Clear();

                OnAddChildFolder(_iWebServerIdentity, e.Node, e.Node.Nodes);

                // Let children nodes can be buffered.
                SetBufferFlag(e.Node.Nodes);

                OnAddChildItem(_iWebServerIdentity, e.Node, e.Node.Nodes);
            }
            catch (Exception ex)
            {
                // The error is reported, and the expansion still goes ahead with whatever children
                // were added before it.
                BPMException.Report(ex);
            }
            finally
            {
                EndUpdate();
            }
        }
        #endregion Public method

        #region Protected method
        // Raises the GetRootNode event.
        protected virtual TreeNode OnGetRootNode(IXFormDesignerWebServerIdentity iWebServerIdentity)
        {
            // The handler takes no arguments, so the identity is not passed on; with no handler
            // there is no root node.
            if (GetRootNode != null)
            {
                return GetRootNode();
            }

            return null;
        }

        // Raises the AddChildFolder event.
        protected virtual void OnAddChildFolder(IXFormDesignerWebServerIdentity iWebServerIdentity, TreeNode parentNode, TreeNodeCollection nodes)
        {
            if (AddChildFolder != null)
            {
                AddChildFolder(iWebServerIdentity, parentNode, nodes);
            }
        }

        // Raises the AddChildItem event.
        protected virtual void OnAddChildItem(IXFormDesignerWebServerIdentity iWebServerIdentity, TreeNode parentNode, TreeNodeCollection nodes)
        {
            if (AddChildItem != null)
            {
                AddChildItem(iWebServerIdentity, parentNode, nodes);
            }
        }
        #endregion Protected method

        #region Private method
        /// <summary>
        /// Every node in the collection at that moment gets a placeholder child.
        /// </summary>
        private void SetBufferFlag(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                // Set flag to let children nodes can be buffered.
                node.Nodes.Add(new TreeNode(BUFFER_FLAG));
            }
        }

        // Return true if current expanding node still holds only the buffer flag.
        private bool IsBufferNode(TreeNode node)
        {
            // A node counts as unloaded only when its single child has the placeholder text.
            if (node.Nodes.Count == 1 && node.Nodes[0].Text == BUFFER_FLAG)
            {
                return true;
            }
            return false;
        }
        #endregion Private method

        #region Filed
        private const string BUFFER_FLAG = "systembuffereditem";

        /// <summary>
        /// Null until Attach runs.
        /// </summary>
        protected IXFormDesignerWebServerIdentity _iWebServerIdentity;
        #endregion Filed
    }
}
