/*
 * Fills a drop-down with the column names of the component's data source and returns the column
 * that is picked. The columns are fetched from the server by the data source name together with
 * the table, procedure or ESB name. A component without ITableNameService, or with all three of
 * those names empty, makes editing throw with the property's display name before the server is
 * asked. Without a server identity, or when nothing is selected after the drop-down closes, the
 * old value is returned.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using BPM;
using BPM.Client;
using BPM.Resources;

namespace XFormDesigner.Framework.UserInterface
{
    /// <summary>
    /// 过滤器名称编辑器
    /// </summary>
    public class XFilterNameEditor : UITypeEditor
    {
        /// <summary>
        /// 显示表单控件的容器。
        /// </summary>
        protected IWindowsFormsEditorService _uis = null;

        /// <summary>
        /// 根据过滤器的依赖相应的属性显示属性编辑窗体，获取编辑后的值。
        /// </summary>
        /// <param name="context">属性的描述上下文提供的有关此窗体控件的信息</param>
        /// <param name="serviceProvider">扩展提供了一种用于请求服务（如编辑器样式）的标准方法。</param>
        /// <param name="value">获取属性之前的值</param>
        /// <returns>获取指定属性编辑后的值</returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider serviceProvider, object value)
        {
            // 创建显示窗体
            System.Windows.Forms.ListBox lb = new System.Windows.Forms.ListBox();
            // The list box is built before the checks below; when they throw or return early, it
            // is simply dropped.
            lb.BorderStyle = System.Windows.Forms.BorderStyle.None;

			ITableNameService tns = context.Instance as ITableNameService;
			// Joining the three names tests them at once. TableName null, ProcedureName "" and ESB
			// null join to "" and throw, while any one non-empty name passes.
			if(tns == null || string.IsNullOrEmpty(tns.TableName + tns.ProcedureName + tns.ESB))
			{
                throw new Exception(string.Format(new UIStrings()["XFormControls.Exception.SetPropertyMissDataSource"], context.PropertyDescriptor.DisplayName));
			}

            // 获得获得在设计时期的工作流服务器的访问接口，没有就返回
            IXFormDesignerWebServerIdentity iWebServerIdentity = (IXFormDesignerWebServerIdentity)serviceProvider.GetService(
                typeof(IXFormDesignerWebServerIdentity));
            // Without a server identity the old value is kept.
            if (iWebServerIdentity == null)
                return value;

            // 查询数据源的所有字段，将查询的结果添加到窗体
            FlowDataParams symbols = DesigntimeCommunication.GetDataSourceParams(iWebServerIdentity, tns.DataSourceName, tns.TableName, tns.ProcedureName, tns.ESB);
			// Each FlowDataColumn adds its ColumnName, in the order the server returned the
			// columns.
			foreach(FlowDataColumn fdc in symbols.Columns)
			{
                lb.Items.Add(fdc.ColumnName);
			}

            int visibleRows = lb.Items.Count;
            // The list shows at most ten rows: 12 columns give ten item heights with scrolling,
            // and 6 columns give six.
            if (visibleRows > 10)
            {
                visibleRows = 10;
            }
            lb.Text = value as string;
            lb.Height = visibleRows * lb.ItemHeight;
            // Attached only after Text has preselected the current column, so that preselection
            // does not close the drop-down.
            lb.SelectedIndexChanged += new EventHandler(SelectedIndexChanged);


            _uis = (IWindowsFormsEditorService)serviceProvider.GetService(typeof(IWindowsFormsEditorService));
            // Blocks until a pick closes the drop-down or the user clicks away.
            _uis.DropDownControl(lb);

            // A value that matches no column leaves nothing selected, so closing without a pick
            // keeps it.
            if (lb.SelectedIndex == -1)
            {
                return value;
            }

            return lb.Text;
        }

        /// <summary>
        /// 如果窗体显示，选择特定于编辑器的方式（指示可选择的项；一个下拉列表、文本框等等）。当选择不同字段的时候，关闭窗体。
        /// </summary>
        /// <param name="sender">事件的调用者</param>
        /// <param name="e">扩展了所有事件数据类的基类，没有事件数据的事件的基类，系统提供此类以支持不包含事件数据的事件</param>
        private void SelectedIndexChanged(object sender, EventArgs e)
        {
            _uis.CloseDropDown();
            _uis = null;
        }

        /// <summary>
        /// 获取编辑器选择时所用的样式。
        /// </summary>
        /// <param name="context">属性的描述上下文提供的有关此窗体控件的信息</param>
        /// <returns>系统使用表单编辑器类型</returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }
    }
}
