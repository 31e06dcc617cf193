/*
 * Picks a form application name through a modal dialog that receives the server identity and the
 * current name. The value is handled only as a string. A non-string value becomes null, and that
 * null is what comes back when no server identity is available or the dialog is not confirmed.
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
    public class XFormApplicationNameEditor : UITypeEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider serviceProvider, object value)
        {
            string appName = null;
            if (value != null)
            {
                // The as cast turns any value that is not a string into null.
                appName = value as string;
            }

            // 获得获得在设计时期的工作流服务器的访问接口，没有就返回
            IXFormDesignerWebServerIdentity iWebServerIdentity = (IXFormDesignerWebServerIdentity)serviceProvider.GetService(typeof(IXFormDesignerWebServerIdentity));
            if (iWebServerIdentity == null)
                return appName;

            SelFormApplicationDlg selForm = new SelFormApplicationDlg(iWebServerIdentity, appName);
            IUIService uiService = (IUIService)serviceProvider.GetService(typeof(IUIService));
            if (uiService.ShowDialog(selForm) == DialogResult.OK)
            {
                // Only OK replaces the name; any other result returns the name the dialog started
                // with.
                appName = selForm.SelectedApplicationName;
            }
            return appName;
        }

        /// <summary>
        /// Use a modal dialog box as the UI for editing property values.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }
    }
}
