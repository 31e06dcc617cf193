using System;
using System.Drawing;
using System.Windows.Forms;

namespace XFormDesigner.Framework.UserInterface
{
    /// <summary>
    /// Dialog for editing an input format string in a text box. Read CurrentFormat after OK.
    /// </summary>
    public class InputFormatDlg : BPMDialogBase
    {
        private System.Windows.Forms.Label _labFormat;
        private TextBox _txtFormat;

        /// <summary>
        /// format is the current format string and may be null.
        /// </summary>
        public InputFormatDlg(string format)
        {
            InitializeComponent();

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
            Panel content = new Panel();

            _labFormat.Name = "_labFormat";
            _labFormat.Text = "Format:";
            _labFormat.AutoSize = true;
            _labFormat.Location = new Point(2, 5);

            _txtFormat.Name = "_txtFormat";
            _txtFormat.Location = new Point(65, 2);
            _txtFormat.Size = new Size(237, 20);
            _txtFormat.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _txtFormat.TabIndex = 0;

            content.Controls.Add(_labFormat);
            content.Controls.Add(_txtFormat);
            InitDialog("InputFormatDlg", "Input Format", content, new Size(324, 81));
        }
    }
}
