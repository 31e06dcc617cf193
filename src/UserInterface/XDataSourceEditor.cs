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
    /// <summary>
    /// Property grid editor that opens a modal data source dialog.
    /// </summary>
    public class XDataSourceEditor : UITypeEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider serviceProvider, object value)
        {
            object service = serviceProvider.GetService(typeof(IXFormDesignerWebServerIdentity));
            IXFormDesignerWebServerIdentity iXFormDesignerWebServerIdentity = (IXFormDesignerWebServerIdentity)service;
            bool flag = iXFormDesignerWebServerIdentity == null;
            object result;
            if (flag)
            {
                // Without a designer identity service the value is returned unchanged, and no
                // dialog is shown.
                result = value;
            }
            else
            {
                XDataSource dataSource = value as XDataSource;
                XDataSourceDlg xDataSourceDlg = new XDataSourceDlg(iXFormDesignerWebServerIdentity, dataSource);
                object service2 = serviceProvider.GetService(typeof(IUIService));
                IUIService iUIService = (IUIService)service2;
                // Cancelling returns the original value, and OK returns the dialog's result. The
                // UI service is assumed present here, so a missing one throws.
                bool flag2 = iUIService.ShowDialog(xDataSourceDlg) == DialogResult.OK;
                if (flag2)
                {
                    dataSource = xDataSourceDlg.Value;

                }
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
