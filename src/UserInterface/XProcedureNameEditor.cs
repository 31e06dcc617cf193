/*
 * Lists the stored procedures of the component's data source in a drop-down and returns the one
 * that is picked. The server is asked for procedures by the component's DataSourceName, so only
 * components that expose ITableNameService are served, and a server identity is also required.
 * When any of these is missing, or the server returns no collection, the value stays as it was.
 * Closing without a pick also keeps it.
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
    public class XProcedureNameEditor : UITypeEditor
    {
        protected IWindowsFormsEditorService _uis = null;

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider serviceProvider, object value)
        {
            ITableNameService tns = context.Instance as ITableNameService;
            // The data source name comes from this interface, so without it there is nothing to
            // query and the value is returned as is.
            if(tns == null) 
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
            // 查询工作流所有的存储过程，将查询的结果添加到窗体
            BPMObjectNameCollection names = DesigntimeCommunication.GetProcedures(iWebServerIdentity, tns.DataSourceName);
            // A null result lists nothing; the null check after the drop-down keeps the value.
            foreach (string s in names ?? new BPMObjectNameCollection())
            {
                // Procedures are listed in the order the server returned them.
                lb.Items.Add(s);
            }
            int visibleRows = lb.Items.Count;
            // The height is capped at ten rows. For example, 30 procedures show ten rows and
            // scroll, and 2 procedures show two.
            if (visibleRows > 10)
            {
                visibleRows = 10;
            }
            lb.Text = value as string;
            lb.Height = visibleRows * lb.ItemHeight;
            // Hooked after Text preselects the current procedure, so that selection does not close
            // the drop-down.
            lb.SelectedIndexChanged += new EventHandler(SelectedIndexChanged);


            _uis = (IWindowsFormsEditorService)serviceProvider.GetService(typeof(IWindowsFormsEditorService));
            // Returns once the handler has closed the drop-down or the user has clicked away.
            _uis.DropDownControl(lb);

            if (names == null)
            {
                return value;
            }
            // When the current value names no listed procedure, nothing is selected, so closing
            // without a pick returns the old text.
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
