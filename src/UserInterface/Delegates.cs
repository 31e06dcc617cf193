/*
 * Signatures of callbacks for a changed table and for filling a tree on demand, where each handler
 * adds nodes to the given collection under parentNode, null at the top.
 */
using System.Windows.Forms;
using BPM;
using BPM.Client;

namespace XFormDesigner.Framework.UserInterface
{
    public delegate void TableChangedHander(FlowDataTable newTable);

    public delegate TreeNode BTGetRootNode();

    public delegate void BTAddChildFolder(IXFormDesignerWebServerIdentity iWebServerIdentity, TreeNode parentNode, TreeNodeCollection nodes);

    public delegate void BTAddChildItem(IXFormDesignerWebServerIdentity iWebServerIdentity, TreeNode parentNode, TreeNodeCollection nodes);
}
