using System;
using System.Drawing;
using System.Windows.Forms;
using BPM;

namespace XFormDesigner.Framework.UserInterface
{
    /// <summary>
    /// Dialog for editing a filter string: one grid row per parameter of the control's data
    /// source. Read Value after OK.
    /// </summary>
    public class XFilterDlg : BPMDialogBase
    {
        private FilterGrid _grid;

        /// <summary>
        /// instance is the control being edited (an ITableNameService or ITableDefineService);
        /// value is its current filter string and may be null.
        /// </summary>
        public XFilterDlg(IXFormDesignerWebServerIdentity iWebServerIdentity, object instance, string value)
        {
            InitializeComponent();

            // A failed server call is reported and the dialog opens with what was loaded.
            try
            {
                // Must be set before Init, which builds the columns.
                _grid.ShowOpByDefault = instance is ITableNameService;
                _grid.Init(iWebServerIdentity);
                _grid.SetFilterString(instance, value);
            }
            catch (Exception e)
            {
                BPMException.Report(e);
            }
        }

        /// <summary>
        /// The filter string built from the grid rows.
        /// </summary>
        public string Value
        {
            get { return _grid.FilterString; }
        }

        private void InitializeComponent()
        {
            _grid = new FilterGrid();
            _grid.Name = "_grid";
            _grid.TabIndex = 0;

            InitDialog("XFilterDlg", "Filter", _grid, new Size(612, 360));
        }
    }
}
