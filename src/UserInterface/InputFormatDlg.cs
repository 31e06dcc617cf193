using System;
using System.Drawing;
using System.Windows.Forms;
using BPM.Resources;

namespace XFormDesigner.Framework.UserInterface
{
    /// <summary>
    /// Dialog for editing an input format string in a text box. Read CurrentFormat after OK.
    /// </summary>
    public class InputFormatDlg : BPMDialogBase
    {
        private System.Windows.Forms.Label _labFormat;
        private TextBox _txtFormat;
        private Button _btnOK;
        private Button _btnCancel;

        /// <summary>
        /// format is the current format string and may be null.
        /// </summary>
        public InputFormatDlg(string format)
        {
            InitializeComponent();

            UIStrings uiStrings = new UIStrings();
            _btnOK.Text = uiStrings["Dialog.Button.OK"];
            _btnCancel.Text = uiStrings["Dialog.Button.Cancel"];

            _txtFormat.Text = format ?? string.Empty;
        }

        /// <summary>
        /// The text of the format box.
        /// </summary>
        public string CurrentFormat
        {
            get { return _txtFormat.Text; }
        }

        private void InitializeComponent()
        {
            _labFormat = new System.Windows.Forms.Label();
            _txtFormat = new TextBox();
            _btnOK = new Button();
            _btnCancel = new Button();

            _labFormat.Name = "_labFormat";
            _labFormat.Text = "Format:";
            _labFormat.AutoSize = true;
            _labFormat.Location = new Point(12, 15);

            _txtFormat.Name = "_txtFormat";
            _txtFormat.Location = new Point(75, 12);
            _txtFormat.Size = new Size(237, 20);
            _txtFormat.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _txtFormat.TabIndex = 0;

            _btnOK.Name = "_btnOK";
            _btnOK.DialogResult = DialogResult.OK;
            _btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _btnOK.Location = new Point(156, 48);
            _btnOK.Size = new Size(75, 23);
            _btnOK.TabIndex = 1;

            _btnCancel.Name = "_btnCancel";
            _btnCancel.DialogResult = DialogResult.Cancel;
            _btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _btnCancel.Location = new Point(237, 48);
            _btnCancel.Size = new Size(75, 23);
            _btnCancel.TabIndex = 2;

            Name = "InputFormatDlg";
            Text = "Input Format";
            ClientSize = new Size(324, 81);
            Controls.Add(_labFormat);
            Controls.Add(_txtFormat);
            Controls.Add(_btnOK);
            Controls.Add(_btnCancel);
            AcceptButton = _btnOK;
            CancelButton = _btnCancel;
        }
    }
}
