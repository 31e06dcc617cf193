/*
 * Lists the data source names reported by the workflow server in a drop-down and returns the name
 * that is picked. Without a server identity, or when the server returns no collection, the value
 * stays as it was. Closing without a selection also keeps it. Picking an item closes the drop-down
 * through SelectedIndexChanged, which also clears the stored editor service.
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
    public class XDataSourceNameEditor : UITypeEditor
    {
        protected IWindowsFormsEditorService _uis = null;

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider serviceProvider, object value)
        {
            // 获得获得在设计时期的工作流服务器的访问接口，没有就返回
            IXFormDesignerWebServerIdentity iWebServerIdentity = (IXFormDesignerWebServerIdentity)serviceProvider.GetService(typeof(IXFormDesignerWebServerIdentity));
            if (iWebServerIdentity == null)
                return value;

            // 创建显示窗体
            System.Windows.Forms.ListBox lb = new System.Windows.Forms.ListBox();
            lb.BorderStyle = System.Windows.Forms.BorderStyle.None;
            // 查询工作流所有的数据源，将查询的结果添加到窗体
            BPMObjectNameCollection names = DesigntimeCommunication.GetDataSourceNames(iWebServerIdentity);
            // A null collection lists nothing, and the null check further down returns the value.
            foreach (string s in names ?? new BPMObjectNameCollection())
            {
                // Names are listed in the order the server returned them.
                lb.Items.Add(s);
            }
            int visibleRows = lb.Items.Count;
            // At most ten rows are shown. With 25 names the list is ten item heights tall and
            // scrolls; with 3 names it is three item heights tall.
            if (visibleRows > 10)
            {
                visibleRows = 10;
            }
            // Setting Text selects the item that matches the current value, so the existing choice
            // is highlighted when the list opens.
            lb.Text = value as string;
            lb.Height = visibleRows * lb.ItemHeight;
            // Attached after Text is set, so the preselection does not count as a pick.
            lb.SelectedIndexChanged += new EventHandler(SelectedIndexChanged);


            _uis = (IWindowsFormsEditorService)serviceProvider.GetService(typeof(IWindowsFormsEditorService));
            // Blocks until CloseDropDown is called from the handler or the user clicks away.
            _uis.DropDownControl(lb);

            if (names == null)
            {
                return value;
            }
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
