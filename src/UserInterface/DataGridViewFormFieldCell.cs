using System;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel.Design;
using BPM;

namespace XFormDesigner.Framework.UserInterface
{
    /// <summary>
    /// Grid cell whose editor pairs a text box with a lookup button that picks a form field through
    /// the server.
    /// </summary>
    public class DataGridViewFormFieldCell : DataGridViewTextBoxCell
    {
        private IXFormDesignerWebServerIdentity _iWebServerIdentity;
        private bool _global;
        private bool _systemVariables;

        /// <summary>
        /// These settings live on the cell and are passed to the shared editing control each time
        /// editing starts.
        /// </summary>
        public DataGridViewFormFieldCell(IXFormDesignerWebServerIdentity iWebServerIdentity, bool global, bool systemVariables)
        {
            _iWebServerIdentity = iWebServerIdentity;
            _global = global;
            _systemVariables = systemVariables;
        }

        public override Type EditType
        {
            get
            {
                // Return the type of the editing contol that DataGridViewCustomCell uses.
                return typeof(DataGridViewFormFieldCellEditor);
            }
        }

        public override Type ValueType
        {
            get
            {
                // Return the type of the value that DataGridViewCustomCell contains.
                return typeof(string);
            }
        }

        /// <summary>
        /// The grid reuses one editing control, so the server identity and flags must be copied in
        /// on every edit, or the control would keep another cell's settings.
        /// </summary>
        public override void InitializeEditingControl(int rowIndex, object
            initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            // Set the value of the editing control to the current cell value. Mono's text box cell
            // would replace the control that EditType names with its own text box, so Mono skips it.
            if (Type.GetType("Mono.Runtime") == null)
                base.InitializeEditingControl(rowIndex, initialFormattedValue,
                    dataGridViewCellStyle);

            // The as cast depends on EditType. The editing control must be a
            // DataGridViewFormFieldCellEditor, or editor is null.
            DataGridViewFormFieldCellEditor editor = DataGridView.EditingControl as DataGridViewFormFieldCellEditor;
            // Setting Text notifies the grid, which Mono attaches only after this call returns.
            editor.EditingControlDataGridView = DataGridView;
            editor.iWebServerIdentity = _iWebServerIdentity;
            editor.Global = _global;
            editor.SystemVariables = _systemVariables;
            // Overwrites whatever text the base call set with the raw Value. A non-string value
            // gives null.
            editor.Text = this.Value as string;
            editor.SelectAll();
        }
    }
}
