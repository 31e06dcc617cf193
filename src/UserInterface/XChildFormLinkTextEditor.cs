/*
 * Offers a one-entry drop-down holding "#key" for a link text property in the property grid.
 * Picking the entry closes the drop-down and returns it. When nothing is selected after the
 * drop-down closes, the old value is kept.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace XFormDesigner.Framework.UserInterface
{
    public class XChildFormLinkTextEditor : UITypeEditor
    {
        protected IWindowsFormsEditorService _uis = null;

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider serviceProvider, object value)
        {
            // 创建显示窗体
            System.Windows.Forms.ListBox lb = new System.Windows.Forms.ListBox();
            lb.BorderStyle = System.Windows.Forms.BorderStyle.None;
            lb.Items.Add("#key");
            lb.Text = value as string;
            // The list is one item height tall, which fits its single entry exactly.
            lb.Height = lb.Items.Count * lb.ItemHeight;
            // The handler is attached after Text is set, so preselecting the current value does
            // not close the drop-down at once.
            lb.SelectedIndexChanged += new EventHandler(SelectedIndexChanged);


            _uis = (IWindowsFormsEditorService)serviceProvider.GetService(typeof(IWindowsFormsEditorService));
            _uis.DropDownControl(lb);

            // If the old value was not "#key", nothing is preselected, and closing without a pick
            // returns the old value unchanged.
            if (lb.SelectedIndex == -1)
            {
                return value;
            }

            return lb.Text;
        }

        private void SelectedIndexChanged(object sender, EventArgs e)
        {
            _uis.CloseDropDown();
            _uis = null;
        }
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }
    }
}
