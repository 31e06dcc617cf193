using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using BPM;

namespace XFormDesigner.Framework.UserInterface
{
    /// <summary>
    /// Modal editor for expression strings. It opens ExpressDlg and returns the edited expression.
    /// </summary>
    public class XExpressEditor : UITypeEditor
    {
        #region UITypeEditor Members

        /// <summary>
        /// Returns the edited expression on OK, otherwise the value passed in.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider serviceProvider, object value)
        {
            object retValue = value;

            // Without the design-time server identity the dialog cannot list form fields.
            IXFormDesignerWebServerIdentity iWebServerIdentity = (IXFormDesignerWebServerIdentity)serviceProvider.GetService(
                typeof(IXFormDesignerWebServerIdentity));
            if (iWebServerIdentity == null)
                return value;

            IUIService uiService = (IUIService)serviceProvider.GetService(typeof(IUIService));
            // The dialog gets the service too, for its nested field-selection dialog.
            ExpressDlg dlg = new ExpressDlg(iWebServerIdentity, uiService, value as string);
            if (uiService.ShowDialog(dlg) == DialogResult.OK)
            {
                retValue = dlg.Express;
            }

            return retValue;
        }

        /// <summary>
        /// Use a modal dialog box as the UI for editing property values.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }
        #endregion UITypeEditor Members
    }
}
