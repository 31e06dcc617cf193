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
    /// Drop-down editor that lists the columns of the control's data source. Picking an item
    /// closes the list at once.
    /// </summary>
    public class XColumnNameEditor : UITypeEditor
    {
        /// <summary>
        /// Holds the editor service only while the drop-down is open.
        /// </summary>
        protected IWindowsFormsEditorService _uis = null;

        /// <summary>
        /// Returns the picked column name, or the value passed in when the list is dismissed.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider serviceProvider, object value)
        {
            // A column needs a table, procedure or ESB name. The editor throws when all three
            // are empty.
            ITableNameService tns = context.Instance as ITableNameService;
            if (tns == null || string.IsNullOrEmpty(tns.TableName + tns.ProcedureName + tns.ESB))
            {
                throw new Exception(string.Format(new UIStrings()["XFormControls.Exception.SetPropertyMissDataSource"], context.PropertyDescriptor.DisplayName));
            }

            // Without the design-time server identity there is nothing to list.
            IXFormDesignerWebServerIdentity iWebServerIdentity = (IXFormDesignerWebServerIdentity)serviceProvider.GetService(
                typeof(IXFormDesignerWebServerIdentity));
            if (iWebServerIdentity == null)
                return value;

            System.Windows.Forms.ListBox lb = new System.Windows.Forms.ListBox();
            lb.BorderStyle = System.Windows.Forms.BorderStyle.None;

            // Lists the columns of the data source.
            FlowDataTable schema = DesigntimeCommunication.GetDataSourceSchema(iWebServerIdentity, tns.DataSourceName, tns.TableName, tns.ProcedureName, tns.ESB);
            foreach (FlowDataColumn fdc in schema.Columns)
            {
                lb.Items.Add(fdc.ColumnName);
            }

            // The list shows at most 10 rows and scrolls beyond that.
            int visibleRows = lb.Items.Count;
            if (visibleRows > 10)
            {
                visibleRows = 10;
            }
            // Preselects the current column before the handler is attached, so the preselection
            // does not close the list.
            lb.Text = value as string;
            lb.Height = visibleRows * lb.ItemHeight;
            lb.SelectedIndexChanged += new EventHandler(SelectedIndexChanged);

            _uis = (IWindowsFormsEditorService)serviceProvider.GetService(typeof(IWindowsFormsEditorService));
            _uis.DropDownControl(lb);

            // No selection means the user dismissed the list, so the old value stays.
            if (lb.SelectedIndex == -1)
            {
                return value;
            }

            return lb.Text;
        }

        /// <summary>
        /// Runs when the user picks an item; closes the drop-down so that DropDownControl returns.
        /// </summary>
        private void SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_uis != null)
            {
                _uis.CloseDropDown();
                _uis = null;
            }
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }
    }
}
