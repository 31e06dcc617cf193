using System;
using System.Drawing;
using System.Windows.Forms;
using BPM;

namespace XFormDesigner.Framework.UserInterface
{
    /// <summary>
    /// Dialog for editing a field map: one grid row per field of the control's data source.
    /// Read Value after OK.
    /// </summary>
    public class XMapDlg : BPMDialogBase
    {
        private MapGrid _grid;

        /// <summary>
        /// instance is the control being edited (an ITableNameService or ITableDefineService);
        /// value is its current field map and may be null.
        /// </summary>
        public XMapDlg(IXFormDesignerWebServerIdentity iWebServerIdentity, object instance, string value)
        {
            InitializeComponent();

            // A failed server call is reported and the dialog opens with what was loaded.
            try
            {
                _grid.Init(iWebServerIdentity);
                _grid.SetMapString(instance, value);
            }
            catch (Exception e)
            {
                BPMException.Report(e);
            }
        }

        /// <summary>
        /// The field map built from the grid rows.
        /// </summary>
        public string Value
        {
            get { return _grid.MapString; }
        }

        private void InitializeComponent()
        {
            _grid = new MapGrid();
            _grid.Name = "_grid";
            _grid.TabIndex = 0;

            InitDialog("XMapDlg", "Data Map", _grid, new Size(612, 360));
        }
    }
}
