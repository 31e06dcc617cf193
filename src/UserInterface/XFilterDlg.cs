using System;
using System.Drawing;
using System.Windows.Forms;
using BPM;
using BPM.Resources;

namespace XFormDesigner.Framework.UserInterface
{
    /// <summary>
    /// Dialog for editing a filter string: one grid row per parameter of the control's data
    /// source. Read Value after OK.
    /// </summary>
    public class XFilterDlg : BPMDialogBase
    {
        private FilterGrid _grid;
        private Panel _pnlBottom;
        private Button _btnOK;
        private Button _btnCancel;

        /// <summary>
        /// instance is the control being edited (an ITableNameService or ITableDefineService);
        /// value is its current filter string and may be null.
        /// </summary>
        public XFilterDlg(IXFormDesignerWebServerIdentity iWebServerIdentity, object instance, string value)
        {
            InitializeComponent();

            UIStrings uiStrings = new UIStrings();
            _btnOK.Text = uiStrings["Dialog.Button.OK"];
            _btnCancel.Text = uiStrings["Dialog.Button.Cancel"];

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
            _pnlBottom = new Panel();
            _btnOK = new Button();
            _btnCancel = new Button();

            _grid.Name = "_grid";
            _grid.Dock = DockStyle.Fill;
            _grid.TabIndex = 0;

            _btnOK.Name = "_btnOK";
            _btnOK.DialogResult = DialogResult.OK;
            _btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _btnOK.Location = new Point(436, 9);
            _btnOK.Size = new Size(75, 23);
            _btnOK.TabIndex = 0;

            _btnCancel.Name = "_btnCancel";
            _btnCancel.DialogResult = DialogResult.Cancel;
            _btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _btnCancel.Location = new Point(517, 9);
            _btnCancel.Size = new Size(75, 23);
            _btnCancel.TabIndex = 1;

            _pnlBottom.Name = "_pnlBottom";
            _pnlBottom.Dock = DockStyle.Bottom;
            _pnlBottom.Size = new Size(592, 32);
            _pnlBottom.Controls.Add(_btnOK);
            _pnlBottom.Controls.Add(_btnCancel);

            Name = "XFilterDlg";
            Text = "Filter";
            ClientSize = new Size(612, 360);
            Padding = new Padding(10, 10, 10, 8);
            Controls.Add(_grid);
            Controls.Add(_pnlBottom);
            AcceptButton = _btnOK;
            CancelButton = _btnCancel;
        }
    }
}
