/*
 * Edits a data-mapping string on a designer component through a modal mapping dialog. The
 * component needs a data source first: either a schema from ITableDefineService, or a table,
 * procedure or ESB name from ITableNameService. Without one, editing stops with an exception that
 * names the property. With no server identity the value comes back unchanged, and the dialog's
 * value replaces it only on OK.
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
    /// 数据映射组件编辑器，如果设计时没有只想过一段设计指定的字段映射，弹出用户编辑。
    /// </summary>
    public class XDataMapEditor : UITypeEditor
    {
        #region UITypeEditor Members

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider serviceProvider, object value)
        {
            object retValue = value;
			ITableNameService tns = context.Instance as ITableNameService;
			ITableDefineService tds = context.Instance as ITableDefineService;

			if(tds == null || tds.GetDataSourceSchame(null) == null)
			{
				// The three names are tested together by joining them. TableName "Orders" with the
				// other two null gives "Orders" and passes, while all three null or empty give ""
				// and throw.
				if(tns == null || string.IsNullOrEmpty(tns.TableName + tns.ProcedureName + tns.ESB))
				{
                    throw new Exception(string.Format(new BPM.Resources.UIStrings()["XFormControls.Exception.SetPropertyMissDataSource"], context.PropertyDescriptor.DisplayName));
				}
			}


            // 获得获得在设计时期的工作流服务器的访问接口，没有就返回
            IXFormDesignerWebServerIdentity iWebServerIdentity = (IXFormDesignerWebServerIdentity)serviceProvider.GetService(
                typeof(IXFormDesignerWebServerIdentity));

            // This check comes after the data source check, so a component with no data source
            // throws even when no server is available.
            if (iWebServerIdentity == null)
                return value;

            XMapDlg dlg = new XMapDlg(iWebServerIdentity, context.Instance, value as string);
            IUIService uiService = (IUIService)serviceProvider.GetService(typeof(IUIService));
            // Any result other than OK returns the value that was passed in.
            if (uiService.ShowDialog(dlg) == DialogResult.OK)
            {
                retValue = dlg.Value;
            }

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
