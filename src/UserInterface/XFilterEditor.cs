/*
 * Edits a filter string for a data-bound component through a modal filter dialog. The server
 * identity is resolved first, because the data source check needs it to fetch the source's
 * parameters from the server. If no parameters come back and the component has no table, procedure
 * or ESB name, editing throws with the property's display name. Otherwise the dialog's value is
 * returned on OK, and the old value on any other result.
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
    /// 过滤器选项编辑器，如果设计时没有只想过一段设计指定的过滤器选项，弹出用户编辑。
    /// </summary>
    public class XFilterEditor : UITypeEditor
    {
        #region UITypeEditor Members

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider serviceProvider, object value)
        {
            object retValue = value;

            // 获得获得在设计时期的工作流服务器的访问接口，没有就返回
            IXFormDesignerWebServerIdentity iWebServerIdentity = (IXFormDesignerWebServerIdentity)serviceProvider.GetService(
                typeof(IXFormDesignerWebServerIdentity));
            // Here the identity check comes before the data source check, so no server means no
            // exception, only the unchanged value.
            if (iWebServerIdentity == null)
                return value;

            ITableNameService tns = context.Instance as ITableNameService;
            ITableDefineService tds = context.Instance as ITableDefineService;

            // The parameters are fetched here only to test whether they exist. A non-null result
            // skips the name check entirely.
            if(tds == null || tds.GetDataSourceParams(iWebServerIdentity) == null)
            {
                // Joining the names means that, for example, a procedure name alone is enough to
                // pass.
                if(tns == null || string.IsNullOrEmpty(tns.TableName + tns.ProcedureName + tns.ESB))
                {
                    throw new Exception(string.Format(new BPM.Resources.UIStrings()["XFormControls.Exception.SetPropertyMissDataSource"], context.PropertyDescriptor.DisplayName));
                }
            }
            XFilterDlg dlg = new XFilterDlg(iWebServerIdentity, context.Instance, value as string);
            IUIService uiService = (IUIService)serviceProvider.GetService(typeof(IUIService));
            if (uiService.ShowDialog(dlg) == DialogResult.OK)
            {
                retValue = dlg.Value;
            }

            // Holds the dialog's value after OK, and otherwise the original value.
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
