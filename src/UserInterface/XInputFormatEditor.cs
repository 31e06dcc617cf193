/*
 * Edits an input format string with a modal format dialog that starts from the current format. The
 * dialog's current format is returned on OK; on any other result the starting format comes back.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using BPM;
using System.Web;
using System.Web.UI;


namespace XFormDesigner.Framework.UserInterface
{
    public class XInputFormatEditor : UITypeEditor
    {
        #region UITypeEditor Members

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider serviceProvider, object value)
        {
            //value 为输入格式字符串，如果为空则设置为 null
            string format = null;
            if (value != null)
            {
                // A value that is not a string also ends up as null, through the as cast.
                format = value as string;
            }

            // The dialog is built before the UI service is resolved, and it receives null when
            // there is no current format.
            InputFormatDlg dlg = new InputFormatDlg(format);

            IUIService uiService = (IUIService)serviceProvider.GetService(typeof(IUIService));
            if (uiService.ShowDialog(dlg) == DialogResult.OK)
            {
                format = dlg.CurrentFormat;
            }
            // After a cancelled dialog this is the original string, or null if there was none.
            return format;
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
