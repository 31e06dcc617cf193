/*
 * Property-grid editor that opens a modal dialog for editing an XDataSource value, using the
 * designer's server identity provided by the host.
 */
using System;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using BPM;
using Microsoft.CSharp;
using System.CodeDom;
using System.CodeDom.Compiler;

namespace XFormDesigner.Framework.UserInterface
{
    public class XDataSourceEditor : UITypeEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider serviceProvider, object value)
        {
            IXFormDesignerWebServerIdentity iXFormDesignerWebServerIdentity = (IXFormDesignerWebServerIdentity)serviceProvider.GetService(typeof(IXFormDesignerWebServerIdentity));
            object result;
            // Without the identity service, the value is returned unchanged and no dialog opens.
            if (iXFormDesignerWebServerIdentity == null)
            {
                result = value;
            }
            else
            {
                XDataSource dataSource = value as XDataSource;
                XDataSourceDlg xDataSourceDlg = new XDataSourceDlg(iXFormDesignerWebServerIdentity, dataSource);
                IUIService iUIService = (IUIService)serviceProvider.GetService(typeof(IUIService));
                // On OK the dialog's Value replaces the value. Otherwise the incoming value is
                // returned, or null if it was not an XDataSource.
                if (iUIService.ShowDialog(xDataSourceDlg) == DialogResult.OK)
                {
                    dataSource = xDataSourceDlg.Value;

                }
                // The dialog is disposed only after its Value has been read.
                xDataSourceDlg.Dispose();
                result = dataSource;
            }
            return result;
        }
        
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }
    }
}
