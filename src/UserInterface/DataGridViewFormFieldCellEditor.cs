/*
 * Hosts a borderless text box and a search button as the in-cell editor of a DataGridView, so a
 * form field name can be typed or picked from a dialog. The grid drives it through the
 * IDataGridViewEditingControl members, and the owning cell sets the grid, server identity and
 * flags before it sets Text. Every text change, typed or picked, passes through OnValueChanged,
 * which marks the cell dirty. The button is a plain panel whose pressed look comes from the _press
 * flag, which the mouse handlers set and the paint handler reads.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using BPM;

namespace XFormDesigner.Framework.UserInterface
{
    public class DataGridViewFormFieldCellEditor : UserControl, IDataGridViewEditingControl
    {
        private IXFormDesignerWebServerIdentity _iWebServerIdentity;
        private bool _global;
        private bool _systemVariables;

        private DataGridView _dataGridView;
        /// <summary>
        /// Reported to the grid through EditingControlValueChanged and set on every text change.
        /// </summary>
        private bool _valueChanged;
        /// <summary>
        /// Stays -1 until the grid assigns the row being edited.
        /// </summary>
        private int _rowIndex = -1;
        /// <summary>
        /// True from mouse-down on the button panel until mouse-up or mouse-leave; the paint
        /// handler reads it to choose the pushed or normal drawing.
        /// </summary>
        private bool _press;
        private TextBox _textBox;
        private Panel _btnPanel;
        private Bitmap _bmpSearch;

        public DataGridViewFormFieldCellEditor()
        {
            _bmpSearch = new Bitmap(typeof(DataGridViewFormFieldCellEditor), "Search.bmp");
            DoubleBuffered = true;
            InitializeComponent();

            _btnPanel.MouseDown += new MouseEventHandler(_btnPanel_MouseDown);
            _btnPanel.MouseLeave += new EventHandler(_btnPanel_MouseLeave);
            _btnPanel.MouseUp += new MouseEventHandler(_btnPanel_MouseUp);
            _btnPanel.Paint += new PaintEventHandler(_btnPanel_Paint);
            // Hooked after InitializeComponent, because the text box and panel exist only from
            // then on.
            _textBox.TextChanged += new EventHandler(_textBox_TextChanged);
        }

        #region implement IDataGridViewEditingControl interface

        public DataGridView EditingControlDataGridView
        {
            get { return _dataGridView; }
            set { _dataGridView = value; }
        }

        public object EditingControlFormattedValue
        {
            get { return Text; }
            set { Text = value.ToString(); }
        }

        public int EditingControlRowIndex
        {
            get { return _rowIndex; }
            set { _rowIndex = value; }
        }

        public bool EditingControlValueChanged
        {
            get { return _valueChanged; }
            set { _valueChanged = value; }
        }

        public Cursor EditingPanelCursor
        {
            get { return Cursor; }
        }

        public bool RepositionEditingControlOnValueChange
        {
            get { return false; }
        }

        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            Font = dataGridViewCellStyle.Font;
        }

        public bool EditingControlWantsInputKey(Keys key, bool dataGridViewWantsInputKey)
        {
            // Masking with KeyCode drops the modifiers, so Shift+Left counts as Left. Caret and
            // delete keys stay in the text box instead of moving between cells; for any other key
            // the editor takes it only when the grid does not want it.
            switch (key & Keys.KeyCode)
            {
                case Keys.Back:
                case Keys.End:
                case Keys.Home:
                case Keys.Left:
                case Keys.Right:
                case Keys.Delete:
                    return true;
                default:
                    return !dataGridViewWantsInputKey;
            }
        }

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return EditingControlFormattedValue;
        }

        public void PrepareEditingControlForEdit(bool selectAll)
        {
            SelectAll();
        }

        #endregion implement IDataGridViewEditingControl interface

        /// <summary>
        /// Forwards to the inner text box, so the grid's formatted value, the dialog's starting
        /// text and the cell's initial value all read and write one string.
        /// </summary>
        public override string Text
        {
            get { return _textBox.Text; }
            set { _textBox.Text = value; }
        }

        public IXFormDesignerWebServerIdentity iWebServerIdentity
        {
            set { _iWebServerIdentity = value; }
        }

        public bool Global
        {
            set { _global = value; }
        }

        public bool SystemVariables
        {
            set { _systemVariables = value; }
        }

        public void SelectAll()
        {
            _textBox.SelectAll();
        }

        /// <summary>
        /// Opens the field picker modally with the current text. On OK the chosen field replaces
        /// the text, which raises TextChanged and marks the cell dirty; any other result leaves the
        /// text as it was.
        /// </summary>
        protected virtual void ShowPopup()
        {
            SelBindDataDlg dlg = new SelBindDataDlg(_iWebServerIdentity, Text, _global, _systemVariables);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                Text = dlg.SelectedField;
            }
        }

        protected virtual Control GetPopupControl()
        {
            return null;
        }

        /// <summary>
        /// A pushed button is drawn one pixel further right and down (offset 2,2 against 1,1),
        /// which gives it a sunken look. DrawImage scales the bitmap to the panel's client
        /// rectangle.
        /// </summary>
        protected virtual void DrawComboButton(Graphics gs, Rectangle rc, ButtonState state)
        {
            if (state != ButtonState.Normal)
            {
                rc.Offset(2, 2);
            }
            else
            {
                rc.Offset(1, 1);
            }
            gs.DrawImage(_bmpSearch, rc);
        }

        private void _btnPanel_MouseDown(object sender, MouseEventArgs e)
        {
            _press = true;
            // Invalidate followed by Update repaints at once, so the pushed image shows before the
            // modal dialog below blocks the message loop.
            _btnPanel.Invalidate();
            _btnPanel.Update();

            ShowPopup();
        }

        private void _btnPanel_MouseUp(object sender, MouseEventArgs e)
        {
            // Checking _press skips a needless repaint when mouse-leave has already reset the
            // button.
            if (_press)
            {
                _press = false;
                _btnPanel.Invalidate();
                _btnPanel.Update();
            }
        }

        private void _btnPanel_MouseLeave(object sender, EventArgs e)
        {
            if (_press)
            {
                _press = false;
                _btnPanel.Invalidate();
                _btnPanel.Update();
            }
        }

        private void _btnPanel_Paint(object sender, PaintEventArgs e)
        {
            Rectangle rc = _btnPanel.ClientRectangle;
            DrawComboButton(e.Graphics, rc, _press ? ButtonState.Pushed : ButtonState.Normal);
        }

        private void pnl_Picked(object sender, EventArgs e)
        {

        }

        private void pnl_MoreClicked(object sender, EventArgs e)
        {

        }

        private void _textBox_TextChanged(object sender, EventArgs e)
        {
            OnValueChanged(e);
        }

        protected virtual void OnValueChanged(EventArgs e)
        {
            _valueChanged = true;
            // EditingControlDataGridView must be assigned before the first text change, because it
            // is used here without a check. Telling the grid that the cell is dirty lets it commit
            // the new value when editing ends.
            EditingControlDataGridView.NotifyCurrentCellDirty(true);
        }

        /// <summary>
        /// Docking runs from the last added control backwards, so the 17-pixel button panel takes
        /// the right edge first. The text box then sits at the bottom of the remaining width,
        /// inside a 2-pixel left padding.
        /// </summary>
        private void InitializeComponent()
        {
            this._textBox = new System.Windows.Forms.TextBox();
            this._btnPanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // _textBox
            // 
            this._textBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._textBox.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._textBox.Location = new System.Drawing.Point(2, 3);
            this._textBox.Name = "_textBox";
            this._textBox.Size = new System.Drawing.Size(181, 14);
            this._textBox.TabIndex = 0;
            // 
            // _btnPanel
            // 
            this._btnPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this._btnPanel.Location = new System.Drawing.Point(183, 0);
            this._btnPanel.Name = "_btnPanel";
            this._btnPanel.Size = new System.Drawing.Size(17, 17);
            this._btnPanel.TabIndex = 1;
            // 
            // DataGridViewFormFieldCellEditor
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this._textBox);
            this.Controls.Add(this._btnPanel);
            this.Name = "DataGridViewFormFieldCellEditor";
            this.Padding = new System.Windows.Forms.Padding(2, 0, 0, 0);
            this.Size = new System.Drawing.Size(200, 17);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
