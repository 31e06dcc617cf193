/*
 * Lists the ESB objects known to the workflow server in a drop-down and returns the one that is
 * picked. Only components that expose ITableNameService are served, and a server identity is also
 * required. If either is missing, or the server returns no collection, the value is returned
 * unchanged. A pick closes the drop-down through SelectedIndexChanged, which also clears the
 * stored editor service.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using BPM;
using BPM.Client;

namespace XFormDesigner.Framework.UserInterface
{
    public class XESBObjectNameEditor : UITypeEditor
    {
        protected IWindowsFormsEditorService _uis = null;

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider serviceProvider, object value)
        {
            ITableNameService tns = context.Instance as ITableNameService;
            // For a component without ITableNameService the editor returns at once and does not
            // contact the server.
            if (tns == null)
            {
                return value;
            }

            // 获得获得在设计时期的工作流服务器的访问接口，没有就返回
            IXFormDesignerWebServerIdentity iWebServerIdentity = (IXFormDesignerWebServerIdentity)serviceProvider.GetService(typeof(IXFormDesignerWebServerIdentity));
            if (iWebServerIdentity == null)
                return value;

            // 创建显示窗体
            System.Windows.Forms.ListBox lb = new System.Windows.Forms.ListBox();
            lb.BorderStyle = System.Windows.Forms.BorderStyle.None;
            // 查询所有的ESB对象，将查询的结果添加到窗体
            BPMObjectNameCollection names = DesigntimeCommunication.GetESBObjects(iWebServerIdentity);
            // A null collection lists nothing, and the names null check below returns the value.
            foreach (string s in names ?? new BPMObjectNameCollection())
            {
                // Objects are listed in the order the server returned them.
                lb.Items.Add(s);
            }
            int visibleRows = lb.Items.Count;
            // Lists longer than ten entries are shown ten rows high and scroll. For example, 4
            // objects give a list four item heights tall.
            if (visibleRows > 10)
            {
                visibleRows = 10;
            }
            lb.Text = value as string;
            lb.Height = visibleRows * lb.ItemHeight;
            // The handler is attached after Text preselects the current value, so the preselection
            // does not close the list.
            lb.SelectedIndexChanged += new EventHandler(SelectedIndexChanged);


            _uis = (IWindowsFormsEditorService)serviceProvider.GetService(typeof(IWindowsFormsEditorService));
            // The call returns once the handler closes the drop-down or the user clicks away.
            _uis.DropDownControl(lb);

            if (names == null)
            {
                return value;
            }
            // When the current value matches no listed object, nothing is preselected, so closing
            // without a pick returns the old text unchanged.
            if (lb.SelectedIndex == -1)
            {
                return value;
            }

            return lb.Text;
        }

        private void SelectedIndexChanged(object sender, EventArgs e)
        {
            _uis.CloseDropDown();
            _uis = null;
        }
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }
    }
}
