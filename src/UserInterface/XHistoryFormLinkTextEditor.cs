/*
 * Offers a drop-down of three fixed link tokens, #SerialNum, #ProcessName and #TaskID, and returns
 * the token that is picked. Picking an item closes the drop-down through SelectedIndexChanged,
 * which also clears the stored editor service. If the old value matches no token and nothing is
 * picked, it is kept.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace XFormDesigner.Framework.UserInterface
{
    public class XHistoryFormLinkTextEditor : UITypeEditor
    {
        protected IWindowsFormsEditorService _uis = null;

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider serviceProvider, object value)
        {
            // 创建显示窗体
            System.Windows.Forms.ListBox lb = new System.Windows.Forms.ListBox();
            lb.BorderStyle = System.Windows.Forms.BorderStyle.None;
            lb.Items.Add("#SerialNum");
            lb.Items.Add("#ProcessName");
            lb.Items.Add("#TaskID");
            // Setting Text preselects the token that equals the current value, if there is one.
            lb.Text = value as string;
            // Three item heights fit the three tokens with no scrolling.
            lb.Height = lb.Items.Count * lb.ItemHeight;
            // Attached after the preselection, so it fires only on the user's own pick.
            lb.SelectedIndexChanged += new EventHandler(SelectedIndexChanged);


            _uis = (IWindowsFormsEditorService)serviceProvider.GetService(typeof(IWindowsFormsEditorService));
            _uis.DropDownControl(lb);

            // Nothing is selected only when the old value matched no token and the user closed the
            // list without a pick.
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
