using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using BPM;

namespace XFormDesigner.Framework.UserInterface
{
    /// <summary>
    /// Modal editor for data-bind strings. It opens SelBindDataDlg and returns the chosen
    /// "Table.Column" field.
    /// </summary>
    public class XBindEditor : UITypeEditor
    {
        #region UITypeEditor Members

        /// <summary>
        /// Returns the selected field on OK, otherwise the value passed in.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider serviceProvider, object value)
        {
            object retValue = value;

            // Without the design-time server identity there is nothing to list.
            IXFormDesignerWebServerIdentity iWebServerIdentity = (IXFormDesignerWebServerIdentity)serviceProvider.GetService(
                typeof(IXFormDesignerWebServerIdentity));
            if (iWebServerIdentity == null)
                return value;

            SelBindDataDlg dlg = new SelBindDataDlg(iWebServerIdentity, value as string, false, false);
            IUIService uiService = (IUIService)serviceProvider.GetService(typeof(IUIService));
            if (uiService.ShowDialog(dlg) == DialogResult.OK)
            {
                retValue = dlg.SelectedField;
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
