/*
 * Offers a fixed drop-down of window modes and returns the text that is picked: an empty entry,
 * then Window, Dialog and Tab. Picking an item closes the drop-down through SelectedIndexChanged,
 * which also clears the stored editor service. When nothing is selected after the drop-down
 * closes, the old value is kept.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace XFormDesigner.Framework.UserInterface
{
    public class XFormWindowModellEditor : UITypeEditor
    {
        protected IWindowsFormsEditorService _uis = null;

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider serviceProvider, object value)
        {
            // 创建显示窗体
            System.Windows.Forms.ListBox lb = new System.Windows.Forms.ListBox();
            lb.BorderStyle = System.Windows.Forms.BorderStyle.None;
            // The empty entry lets the mode be cleared: picking it returns an empty string.
            lb.Items.Add("");
            lb.Items.Add("Window");
            lb.Items.Add("Dialog");
            lb.Items.Add("Tab");
            lb.Text = value as string;
            // Four fixed items make the list exactly four item heights tall, so it never scrolls.
            lb.Height = lb.Items.Count * lb.ItemHeight;
            // Hooked after the preselection, so opening the list with a matching value does not
            // close it.
            lb.SelectedIndexChanged += new EventHandler(SelectedIndexChanged);


            _uis = (IWindowsFormsEditorService)serviceProvider.GetService(typeof(IWindowsFormsEditorService));
            _uis.DropDownControl(lb);

            // A value outside the four entries leaves nothing selected and comes back unchanged.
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
