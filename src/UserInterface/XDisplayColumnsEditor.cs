/*
 * Edits a display-columns string on a designer component through a modal dialog. Editing goes
 * ahead only when the component has a data source, either a non-null schema or a non-empty table,
 * procedure or ESB name; otherwise it throws with the property's display name. A missing server
 * identity returns the value untouched, and a cancelled dialog does the same.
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
    /// <summary>
    /// 显示列组件编辑器，如果设计时没有只想过一段设计指定的显示列，弹出用户编辑。
    /// </summary>
    public class XDisplayColumnsEditor : UITypeEditor
    {
        #region UITypeEditor Members

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider serviceProvider, object value)
        {
            object retValue = value;
			ITableNameService tns = context.Instance as ITableNameService;
			ITableDefineService tds = context.Instance as ITableDefineService;

			// Either source is enough. A non-null schema from ITableDefineService skips the name
			// check, so the table, procedure and ESB names matter only when no schema is
			// available.
			if(tds == null || tds.GetDataSourceSchame(null) == null)
			{
				// The names are joined before the test, so one non-empty name is enough to pass.
				if(tns == null || string.IsNullOrEmpty(tns.TableName + tns.ProcedureName + tns.ESB))
				{
                    throw new Exception(string.Format(new BPM.Resources.UIStrings()["XFormControls.Exception.SetPropertyMissDataSource"], context.PropertyDescriptor.DisplayName));
				}
			}


            // 获得获得在设计时期的工作流服务器的访问接口，没有就返回
            IXFormDesignerWebServerIdentity iWebServerIdentity = (IXFormDesignerWebServerIdentity)serviceProvider.GetService(
                typeof(IXFormDesignerWebServerIdentity));

            if (iWebServerIdentity == null)
                return value;

            // The dialog gets the component itself along with the current text, as its starting
            // point.
            XDisplayColumnsDlg dlg = new XDisplayColumnsDlg(iWebServerIdentity, context.Instance, value as string);
            IUIService uiService = (IUIService)serviceProvider.GetService(typeof(IUIService));
            if (uiService.ShowDialog(dlg) == DialogResult.OK)
            {
                retValue = dlg.Value;
            }

            // Holds the dialog's value after OK, and otherwise the value that was passed in.
            return retValue;
        }

        /// <summary>
        /// Use a modal dialog box as the UI for editing property values.
        /// </summary>
        /// <returns></returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        #endregion UITypeEditor Members

    }
}
