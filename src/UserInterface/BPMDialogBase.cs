/*
 * Provides a base WinForms dialog that applies a shared look when it loads and can lay out
 * caller-supplied content above an OK/Cancel button row. Subclasses call InitDialog to build that
 * layout. They may also set _exit so that the next ShowDialog call returns Cancel without showing
 * the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using BPM.Resources;

namespace XFormDesigner.Framework.UserInterface
{
    public class BPMDialogBase : Form
    {
        /// <summary>
        /// One-shot flag read by ShowDialog. ShowDialog resets it, so it cancels only the next
        /// call.
        /// </summary>
        protected bool _exit = false;
        protected bool _bpmStandardDlg = true;
        protected Button _btnOK;
        protected Button _btnCancel;
        public BPMDialogBase()
        {
        }

        public bool BPMStandardDlg
        {
            set { _bpmStandardDlg = value; }
            get { return _bpmStandardDlg; }
        }


        /// <summary>
        /// base.OnLoad runs first, so Load handlers run before these settings, and any font,
        /// scaling, border or position values they set are overwritten here. The standard-dialog
        /// settings apply only while BPMStandardDlg is true.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;//必须加此语句，可能会影响到子元素的默认属性
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.GraphicsUnit.Point);

            MinimizeBox = false;
            if (_bpmStandardDlg)
            {
                StartPosition = FormStartPosition.CenterParent;
                ShowInTaskbar = false;
                FormBorderStyle = FormBorderStyle.FixedSingle;
            }

            // A dialog that exactly covers its owner is shifted 10 pixels right and down, so the
            // owner's edge stays visible behind it.
            if (Owner != null && Location == Owner.Location && Size == Owner.Size)
            {
                Top += 10;
                Left += 10;
            }
        }

        /// <summary>
        /// Lays the content out above a bottom row of OK and Cancel buttons, which are the accept
        /// and cancel buttons of the dialog.
        /// </summary>
        protected void InitDialog(string name, string text, Control content, Size clientSize)
        {
            UIStrings uiStrings = new UIStrings();
            _btnOK = new Button();
            _btnOK.Name = "_btnOK";
            _btnOK.Text = uiStrings["Dialog.Button.OK"];
            _btnOK.DialogResult = DialogResult.OK;
            _btnCancel = new Button();
            _btnCancel.Name = "_btnCancel";
            _btnCancel.Text = uiStrings["Dialog.Button.Cancel"];
            _btnCancel.DialogResult = DialogResult.Cancel;

            FlowLayoutPanel pnlBottom = new FlowLayoutPanel();
            pnlBottom.Dock = DockStyle.Bottom;
            // With right-to-left flow the first control added sits at the right edge, so Cancel is
            // rightmost and OK sits to its left.
            pnlBottom.FlowDirection = FlowDirection.RightToLeft;
            pnlBottom.Height = 35;
            pnlBottom.Controls.Add(_btnCancel);
            pnlBottom.Controls.Add(_btnOK);

            content.Dock = DockStyle.Fill;
            Name = name;
            Text = text;
            ClientSize = clientSize;
            Padding = new Padding(10, 10, 10, 8);
            // The Fill content is added before the bottom panel. Docking lays out later-added
            // controls first, so the panel takes the bottom strip and the content fills what
            // remains.
            Controls.Add(content);
            Controls.Add(pnlBottom);
            AcceptButton = _btnOK;
            CancelButton = _btnCancel;
        }

        /// <summary>
        /// Hides Form.ShowDialog rather than overriding it, so the _exit check applies only when
        /// the call is made through a BPMDialogBase-typed reference.
        /// </summary>
        public new DialogResult ShowDialog()
        {
            if (_exit)
            {
                _exit = false;
                return DialogResult.Cancel;
            }

            return base.ShowDialog();
        }
    }
}
