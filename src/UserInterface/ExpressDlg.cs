/*
 * Edits an expression string in a modal dialog. Button handlers pass fixed snippets to
 * ReplaceSelection, which rebuilds the text box around its current selection. Operator and pi
 * snippets replace the selection and leave the caret after them. Function templates wrap the
 * selection through String.Format and keep it selected inside the call. A field picked in
 * SelBindDataDlg is inserted and selected as a block, and the caller reads the result from
 * Express.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using BPM;
using BPM.Resources;

namespace XFormDesigner.Framework.UserInterface
{
    public class ExpressDlg : Form
    {
        /// <summary>
        /// Stores the identity and UI service for the field picker and puts express in the text box
        /// as the starting text.
        /// </summary>
        public ExpressDlg(IXFormDesignerWebServerIdentity iWebServerIdentity, IUIService service, string express)
        {
            _iWebServerIdentity = iWebServerIdentity;
            _iservice = service;

            // Has to run first because it creates the controls whose captions come next; the
            // localized strings then replace the designer texts.
            InitializeComponent();

            UIStrings uiStrings = new UIStrings();
            this.Text = uiStrings["XFormDialogs.ExpressDlg.Caption"];
            _labTitle.Text = uiStrings["XFormDialogs.ExpressDlg.Title"];
            _btnAddFormField.Text = uiStrings["XFormDialogs.ExpressDlg.AddFormField"];
            _btnOK.Text = uiStrings["Dialog.Button.OK"];
            _btnCancel.Text = uiStrings["Dialog.Button.Cancel"];

            _edtExpress.Text = express;
        }

        /// <summary>
        /// Returns the live text box content, so the caller reads it once the dialog closes with
        /// OK.
        /// </summary>
        public string Express
        {
            get
            {
                return _edtExpress.Text;
            }
        }

        /// <summary>
        /// Splits the text at the selection into prefix, selected text and suffix, and puts the
        /// snippet in the middle. An empty newText changes nothing.
        /// </summary>
        public void ReplaceSelection(string newText, bool replace, bool selectBlock, bool selectParam)
        {
            if (_edtExpress == null)
            {
                return;
            }

            if (String.IsNullOrEmpty(newText))
            {
                return;
            }

            // Example: text "a+b" with "b" selected has SelectionStart 2 and length 1, which gives
            // prefix "a+", selected "b" and suffix "".
            string prefix = _edtExpress.Text.Substring(0, _edtExpress.SelectionStart);
            string selectedText = _edtExpress.Text.Substring(_edtExpress.SelectionStart, _edtExpress.SelectionLength);
            string suffix = _edtExpress.Text.Substring(_edtExpress.SelectionStart + _edtExpress.SelectionLength);

            string newString, insertString;
            int selectIndex = _edtExpress.SelectionStart;

            // With replace, the snippet goes in literally and the selected text is dropped.
            // Otherwise it is a format string whose {0} gets the selected text, so any other
            // braces in it would be read as format items.
            if (replace)
            {
                insertString = newText;
                newString = prefix + insertString + suffix;
            }
            else
            {
                // For "sum({0})" and the example above, this gives "sum(b)" and the new text
                // "a+sum(b)".
                insertString = String.Format(newText, selectedText);
                newString = prefix + insertString + suffix;
            }

            _edtExpress.Text = newString;

            if (selectBlock)
            {
                if (selectParam)
                {
                    // The offset of {0} in the template matches its offset in the formatted text,
                    // because nothing before it changes. "sum(" puts it at 4, so Select(6, 1)
                    // covers the "b" again; an empty selection leaves the caret between the
                    // parentheses.
                    int paramIndex = newText.IndexOf("{0}");
                    if (paramIndex != -1)
                    {
                        _edtExpress.Select(selectIndex + paramIndex, selectedText.Length);
                    }
                }
                else
                {
                    // Selects the whole inserted snippet, as an inserted field does.
                    _edtExpress.Select(selectIndex, insertString.Length);
                }
            }
            else
            {
                // The caret lands just after the inserted text, ready for the next token.
                _edtExpress.Select(selectIndex + insertString.Length, 0);
            }

            // Gives focus back to the text box after a button click.
            _edtExpress.Focus();
        }

        #region Event handler
        /// <summary>
        /// Each function button wraps the selection and keeps it selected inside the call.
        /// </summary>
        private void _btnSum_Click(object sender, EventArgs e)
        {
            ReplaceSelection("sum({0})", false, true, true);
        }

        private void _btnAvg_Click(object sender, EventArgs e)
        {
            ReplaceSelection("avg({0})", false, true, true);
        }

        private void _btnMin_Click(object sender, EventArgs e)
        {
            ReplaceSelection("min({0})", false, true, true);
        }

        private void _btnMax_Click(object sender, EventArgs e)
        {
            ReplaceSelection("max({0})", false, true, true);
        }

        private void _btnSin_Click(object sender, EventArgs e)
        {
            ReplaceSelection("sin({0})", false, true, true);
        }

        private void _btnCos_Click(object sender, EventArgs e)
        {
            ReplaceSelection("cos({0})", false, true, true);
        }

        private void _btnTan_Click(object sender, EventArgs e)
        {
            ReplaceSelection("tan({0})", false, true, true);
        }

        private void _btnLog_Click(object sender, EventArgs e)
        {
            ReplaceSelection("log({0})", false, true, true);
        }

        /// <summary>
        /// Pi and the operator buttons replace any selection outright.
        /// </summary>
        private void _btnPi_Click(object sender, EventArgs e)
        {
            ReplaceSelection("pi", true, false, false);
        }

        /// <summary>
        /// The ? stays in the text as an exponent for the user to fill in.
        /// </summary>
        private void _btnPowY_Click(object sender, EventArgs e)
        {
            ReplaceSelection("pow({0},?)", false, true, true);
        }

        private void _btnPow3_Click(object sender, EventArgs e)
        {
            ReplaceSelection("pow({0},3)", false, true, true);
        }

        private void _btnPow2_Click(object sender, EventArgs e)
        {
            ReplaceSelection("pow({0},2)", false, true, true);
        }

        private void _btnPlus_Click(object sender, EventArgs e)
        {
            ReplaceSelection("+", true, false, false);
        }

        private void _btnMinus_Click(object sender, EventArgs e)
        {
            ReplaceSelection("-", true, false, false);
        }

        private void _btnMultiply_Click(object sender, EventArgs e)
        {
            ReplaceSelection("*", true, false, false);
        }

        private void _btnDivide_Click(object sender, EventArgs e)
        {
            ReplaceSelection("/", true, false, false);
        }

        private void _btnLeftParen_Click(object sender, EventArgs e)
        {
            ReplaceSelection("(", true, false, false);
        }

        private void _btnRightParen_Click(object sender, EventArgs e)
        {
            ReplaceSelection(")", true, false, false);
        }

        private void _btnAddFormField_Click(object sender, EventArgs e)
        {
            SelBindDataDlg dlg = new SelBindDataDlg(_iWebServerIdentity, null,
                true, false);

            // On OK, SelectedField is inserted literally and selected; an empty field leaves the
            // text unchanged.
            if (_iservice.ShowDialog(dlg) == DialogResult.OK)
            {
                ReplaceSelection(dlg.SelectedField, true, true, false);
            }

            _edtExpress.Focus();
        }

        private void _pnlBottom_Paint(object sender, PaintEventArgs e)
        {
            // Draws a dark gray line with a white line under it, 3 pixels below the panel top,
            // above the OK and Cancel buttons.
            Rectangle r = _pnlBottom.ClientRectangle;

            int line = r.Top + 3;

            e.Graphics.DrawLine(Pens.DarkGray, r.Left, line, r.Right, line);
            e.Graphics.DrawLine(Pens.White, r.Left, line + 1, r.Right, line + 1);
        }

        /// <summary>
        /// Removes the selected text and leaves the caret where the selection began; with nothing
        /// selected, the text stays the same.
        /// </summary>
        private void _btnDel_Click(object sender, EventArgs e)
        {
            string prefix = _edtExpress.Text.Substring(0, _edtExpress.SelectionStart);
            string suffix = _edtExpress.Text.Substring(_edtExpress.SelectionStart + _edtExpress.SelectionLength);

            string newString = prefix + suffix;
            int selectIndex = _edtExpress.SelectionStart;

            _edtExpress.Text = newString;
            _edtExpress.Select(selectIndex, 0);

            _edtExpress.Focus();
        }
        #endregion Event handler

        #region Dispose
        /// <summary>
        ///Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
        #endregion Dispose

        #region Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this._labTitle = new System.Windows.Forms.Label();
            this._edtExpress = new System.Windows.Forms.TextBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this._btnDel = new System.Windows.Forms.Button();
            this._btnPow2 = new System.Windows.Forms.Button();
            this._btnPow3 = new System.Windows.Forms.Button();
            this._btnPowY = new System.Windows.Forms.Button();
            this._btnLeftParen = new System.Windows.Forms.Button();
            this._btnRightParen = new System.Windows.Forms.Button();
            this._btnCos = new System.Windows.Forms.Button();
            this._btnTan = new System.Windows.Forms.Button();
            this._btnLog = new System.Windows.Forms.Button();
            this._btnPi = new System.Windows.Forms.Button();
            this._btnSin = new System.Windows.Forms.Button();
            this._btnMax = new System.Windows.Forms.Button();
            this._btnMin = new System.Windows.Forms.Button();
            this._btnAvg = new System.Windows.Forms.Button();
            this._btnAddFormField = new System.Windows.Forms.Button();
            this._btnSum = new System.Windows.Forms.Button();
            this._btnDivide = new System.Windows.Forms.Button();
            this._btnMultiply = new System.Windows.Forms.Button();
            this._btnMinus = new System.Windows.Forms.Button();
            this._btnPlus = new System.Windows.Forms.Button();
            this._pnlBottom = new System.Windows.Forms.Panel();
            this._btnCancel = new System.Windows.Forms.Button();
            this._btnOK = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this._pnlBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this._labTitle);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(8, 8);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(407, 15);
            this.panel1.TabIndex = 0;
            // 
            // _labTitle
            // 
            this._labTitle.Location = new System.Drawing.Point(-2, 0);
            this._labTitle.Name = "_labTitle";
            this._labTitle.Size = new System.Drawing.Size(393, 13);
            this._labTitle.TabIndex = 0;
            this._labTitle.Text = "Express:";
            // 
            // _edtExpress
            // 
            this._edtExpress.Dock = System.Windows.Forms.DockStyle.Fill;
            this._edtExpress.Location = new System.Drawing.Point(8, 23);
            this._edtExpress.Multiline = true;
            this._edtExpress.Name = "_edtExpress";
            this._edtExpress.Size = new System.Drawing.Size(407, 88);
            this._edtExpress.TabIndex = 1;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this._btnDel);
            this.panel2.Controls.Add(this._btnPow2);
            this.panel2.Controls.Add(this._btnPow3);
            this.panel2.Controls.Add(this._btnPowY);
            this.panel2.Controls.Add(this._btnLeftParen);
            this.panel2.Controls.Add(this._btnRightParen);
            this.panel2.Controls.Add(this._btnCos);
            this.panel2.Controls.Add(this._btnTan);
            this.panel2.Controls.Add(this._btnLog);
            this.panel2.Controls.Add(this._btnPi);
            this.panel2.Controls.Add(this._btnSin);
            this.panel2.Controls.Add(this._btnMax);
            this.panel2.Controls.Add(this._btnMin);
            this.panel2.Controls.Add(this._btnAvg);
            this.panel2.Controls.Add(this._btnAddFormField);
            this.panel2.Controls.Add(this._btnSum);
            this.panel2.Controls.Add(this._btnDivide);
            this.panel2.Controls.Add(this._btnMultiply);
            this.panel2.Controls.Add(this._btnMinus);
            this.panel2.Controls.Add(this._btnPlus);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(8, 111);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(407, 134);
            this.panel2.TabIndex = 2;
            // 
            // _btnDel
            // 
            this._btnDel.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this._btnDel.ForeColor = System.Drawing.Color.Red;
            this._btnDel.Location = new System.Drawing.Point(149, 6);
            this._btnDel.Name = "_btnDel";
            this._btnDel.Size = new System.Drawing.Size(89, 27);
            this._btnDel.TabIndex = 20;
            this._btnDel.Text = "Delete";
            this._btnDel.UseVisualStyleBackColor = true;
            this._btnDel.Click += new System.EventHandler(this._btnDel_Click);
            // 
            // _btnPow2
            // 
            this._btnPow2.ForeColor = System.Drawing.SystemColors.HotTrack;
            this._btnPow2.Location = new System.Drawing.Point(94, 105);
            this._btnPow2.Name = "_btnPow2";
            this._btnPow2.Size = new System.Drawing.Size(36, 27);
            this._btnPow2.TabIndex = 19;
            this._btnPow2.Text = "x^2";
            this._btnPow2.UseVisualStyleBackColor = true;
            this._btnPow2.Click += new System.EventHandler(this._btnPow2_Click);
            // 
            // _btnPow3
            // 
            this._btnPow3.ForeColor = System.Drawing.SystemColors.HotTrack;
            this._btnPow3.Location = new System.Drawing.Point(94, 72);
            this._btnPow3.Name = "_btnPow3";
            this._btnPow3.Size = new System.Drawing.Size(36, 27);
            this._btnPow3.TabIndex = 18;
            this._btnPow3.Text = "x^3";
            this._btnPow3.UseVisualStyleBackColor = true;
            this._btnPow3.Click += new System.EventHandler(this._btnPow3_Click);
            // 
            // _btnPowY
            // 
            this._btnPowY.ForeColor = System.Drawing.SystemColors.HotTrack;
            this._btnPowY.Location = new System.Drawing.Point(94, 39);
            this._btnPowY.Name = "_btnPowY";
            this._btnPowY.Size = new System.Drawing.Size(36, 27);
            this._btnPowY.TabIndex = 17;
            this._btnPowY.Text = "x^y";
            this._btnPowY.UseVisualStyleBackColor = true;
            this._btnPowY.Click += new System.EventHandler(this._btnPowY_Click);
            // 
            // _btnLeftParen
            // 
            this._btnLeftParen.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this._btnLeftParen.ForeColor = System.Drawing.SystemColors.HotTrack;
            this._btnLeftParen.Location = new System.Drawing.Point(286, 39);
            this._btnLeftParen.Name = "_btnLeftParen";
            this._btnLeftParen.Size = new System.Drawing.Size(36, 27);
            this._btnLeftParen.TabIndex = 16;
            this._btnLeftParen.Text = "(";
            this._btnLeftParen.UseVisualStyleBackColor = true;
            this._btnLeftParen.Click += new System.EventHandler(this._btnLeftParen_Click);
            // 
            // _btnRightParen
            // 
            this._btnRightParen.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this._btnRightParen.ForeColor = System.Drawing.SystemColors.HotTrack;
            this._btnRightParen.Location = new System.Drawing.Point(370, 39);
            this._btnRightParen.Name = "_btnRightParen";
            this._btnRightParen.Size = new System.Drawing.Size(36, 27);
            this._btnRightParen.TabIndex = 15;
            this._btnRightParen.Text = ")";
            this._btnRightParen.UseVisualStyleBackColor = true;
            this._btnRightParen.Click += new System.EventHandler(this._btnRightParen_Click);
            // 
            // _btnCos
            // 
            this._btnCos.ForeColor = System.Drawing.SystemColors.HotTrack;
            this._btnCos.Location = new System.Drawing.Point(52, 39);
            this._btnCos.Name = "_btnCos";
            this._btnCos.Size = new System.Drawing.Size(36, 27);
            this._btnCos.TabIndex = 14;
            this._btnCos.Text = "cos";
            this._btnCos.UseVisualStyleBackColor = true;
            this._btnCos.Click += new System.EventHandler(this._btnCos_Click);
            // 
            // _btnTan
            // 
            this._btnTan.ForeColor = System.Drawing.SystemColors.HotTrack;
            this._btnTan.Location = new System.Drawing.Point(52, 72);
            this._btnTan.Name = "_btnTan";
            this._btnTan.Size = new System.Drawing.Size(36, 27);
            this._btnTan.TabIndex = 13;
            this._btnTan.Text = "tan";
            this._btnTan.UseVisualStyleBackColor = true;
            this._btnTan.Click += new System.EventHandler(this._btnTan_Click);
            // 
            // _btnLog
            // 
            this._btnLog.ForeColor = System.Drawing.SystemColors.HotTrack;
            this._btnLog.Location = new System.Drawing.Point(52, 105);
            this._btnLog.Name = "_btnLog";
            this._btnLog.Size = new System.Drawing.Size(36, 27);
            this._btnLog.TabIndex = 11;
            this._btnLog.Text = "log";
            this._btnLog.UseVisualStyleBackColor = true;
            this._btnLog.Click += new System.EventHandler(this._btnLog_Click);
            // 
            // _btnPi
            // 
            this._btnPi.ForeColor = System.Drawing.SystemColors.HotTrack;
            this._btnPi.Location = new System.Drawing.Point(94, 6);
            this._btnPi.Name = "_btnPi";
            this._btnPi.Size = new System.Drawing.Size(36, 27);
            this._btnPi.TabIndex = 10;
            this._btnPi.Text = "pi";
            this._btnPi.UseVisualStyleBackColor = true;
            this._btnPi.Click += new System.EventHandler(this._btnPi_Click);
            // 
            // _btnSin
            // 
            this._btnSin.ForeColor = System.Drawing.SystemColors.HotTrack;
            this._btnSin.Location = new System.Drawing.Point(52, 6);
            this._btnSin.Name = "_btnSin";
            this._btnSin.Size = new System.Drawing.Size(36, 27);
            this._btnSin.TabIndex = 9;
            this._btnSin.Text = "sin";
            this._btnSin.UseVisualStyleBackColor = true;
            this._btnSin.Click += new System.EventHandler(this._btnSin_Click);
            // 
            // _btnMax
            // 
            this._btnMax.ForeColor = System.Drawing.SystemColors.HotTrack;
            this._btnMax.Location = new System.Drawing.Point(0, 105);
            this._btnMax.Name = "_btnMax";
            this._btnMax.Size = new System.Drawing.Size(36, 27);
            this._btnMax.TabIndex = 8;
            this._btnMax.Text = "Max";
            this._btnMax.UseVisualStyleBackColor = true;
            this._btnMax.Click += new System.EventHandler(this._btnMax_Click);
            // 
            // _btnMin
            // 
            this._btnMin.ForeColor = System.Drawing.SystemColors.HotTrack;
            this._btnMin.Location = new System.Drawing.Point(0, 72);
            this._btnMin.Name = "_btnMin";
            this._btnMin.Size = new System.Drawing.Size(36, 27);
            this._btnMin.TabIndex = 7;
            this._btnMin.Text = "Min";
            this._btnMin.UseVisualStyleBackColor = true;
            this._btnMin.Click += new System.EventHandler(this._btnMin_Click);
            // 
            // _btnAvg
            // 
            this._btnAvg.ForeColor = System.Drawing.SystemColors.HotTrack;
            this._btnAvg.Location = new System.Drawing.Point(0, 39);
            this._btnAvg.Name = "_btnAvg";
            this._btnAvg.Size = new System.Drawing.Size(36, 27);
            this._btnAvg.TabIndex = 6;
            this._btnAvg.Text = "Avg";
            this._btnAvg.UseVisualStyleBackColor = true;
            this._btnAvg.Click += new System.EventHandler(this._btnAvg_Click);
            // 
            // _btnAddFormField
            // 
            this._btnAddFormField.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this._btnAddFormField.ForeColor = System.Drawing.SystemColors.HotTrack;
            this._btnAddFormField.Location = new System.Drawing.Point(245, 105);
            this._btnAddFormField.Name = "_btnAddFormField";
            this._btnAddFormField.Size = new System.Drawing.Size(162, 27);
            this._btnAddFormField.TabIndex = 5;
            this._btnAddFormField.Text = "Insert Field";
            this._btnAddFormField.UseVisualStyleBackColor = true;
            this._btnAddFormField.Click += new System.EventHandler(this._btnAddFormField_Click);
            // 
            // _btnSum
            // 
            this._btnSum.ForeColor = System.Drawing.Color.Red;
            this._btnSum.Location = new System.Drawing.Point(0, 6);
            this._btnSum.Name = "_btnSum";
            this._btnSum.Size = new System.Drawing.Size(36, 27);
            this._btnSum.TabIndex = 4;
            this._btnSum.Text = "Sum";
            this._btnSum.UseVisualStyleBackColor = true;
            this._btnSum.Click += new System.EventHandler(this._btnSum_Click);
            // 
            // _btnDivide
            // 
            this._btnDivide.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this._btnDivide.ForeColor = System.Drawing.SystemColors.HotTrack;
            this._btnDivide.Location = new System.Drawing.Point(370, 6);
            this._btnDivide.Name = "_btnDivide";
            this._btnDivide.Size = new System.Drawing.Size(36, 27);
            this._btnDivide.TabIndex = 3;
            this._btnDivide.Text = "/";
            this._btnDivide.UseVisualStyleBackColor = true;
            this._btnDivide.Click += new System.EventHandler(this._btnDivide_Click);
            // 
            // _btnMultiply
            // 
            this._btnMultiply.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this._btnMultiply.ForeColor = System.Drawing.SystemColors.HotTrack;
            this._btnMultiply.Location = new System.Drawing.Point(328, 6);
            this._btnMultiply.Name = "_btnMultiply";
            this._btnMultiply.Size = new System.Drawing.Size(36, 27);
            this._btnMultiply.TabIndex = 2;
            this._btnMultiply.Text = "*";
            this._btnMultiply.UseVisualStyleBackColor = true;
            this._btnMultiply.Click += new System.EventHandler(this._btnMultiply_Click);
            // 
            // _btnMinus
            // 
            this._btnMinus.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this._btnMinus.ForeColor = System.Drawing.SystemColors.HotTrack;
            this._btnMinus.Location = new System.Drawing.Point(286, 6);
            this._btnMinus.Name = "_btnMinus";
            this._btnMinus.Size = new System.Drawing.Size(36, 27);
            this._btnMinus.TabIndex = 1;
            this._btnMinus.Text = "-";
            this._btnMinus.UseVisualStyleBackColor = true;
            this._btnMinus.Click += new System.EventHandler(this._btnMinus_Click);
            // 
            // _btnPlus
            // 
            this._btnPlus.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this._btnPlus.ForeColor = System.Drawing.SystemColors.HotTrack;
            this._btnPlus.Location = new System.Drawing.Point(244, 6);
            this._btnPlus.Name = "_btnPlus";
            this._btnPlus.Size = new System.Drawing.Size(36, 27);
            this._btnPlus.TabIndex = 0;
            this._btnPlus.Text = "+";
            this._btnPlus.UseVisualStyleBackColor = true;
            this._btnPlus.Click += new System.EventHandler(this._btnPlus_Click);
            // 
            // _pnlBottom
            // 
            this._pnlBottom.Controls.Add(this._btnCancel);
            this._pnlBottom.Controls.Add(this._btnOK);
            this._pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._pnlBottom.Location = new System.Drawing.Point(8, 245);
            this._pnlBottom.Name = "_pnlBottom";
            this._pnlBottom.Size = new System.Drawing.Size(407, 32);
            this._pnlBottom.TabIndex = 3;
            this._pnlBottom.Paint += new System.Windows.Forms.PaintEventHandler(this._pnlBottom_Paint);
            // 
            // _btnCancel
            // 
            this._btnCancel.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btnCancel.Location = new System.Drawing.Point(329, 9);
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.Size = new System.Drawing.Size(78, 23);
            this._btnCancel.TabIndex = 1;
            this._btnCancel.Text = "Cancel";
            this._btnCancel.UseVisualStyleBackColor = true;
            // 
            // _btnOK
            // 
            this._btnOK.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this._btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._btnOK.Location = new System.Drawing.Point(245, 9);
            this._btnOK.Name = "_btnOK";
            this._btnOK.Size = new System.Drawing.Size(78, 23);
            this._btnOK.TabIndex = 0;
            this._btnOK.Text = "OK";
            this._btnOK.UseVisualStyleBackColor = true;
            // 
            // ExpressDlg
            // 
            this.AcceptButton = this._btnOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this._btnCancel;
            this.ClientSize = new System.Drawing.Size(423, 285);
            this.Controls.Add(this._edtExpress);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this._pnlBottom);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "ExpressDlg";
            this.Padding = new System.Windows.Forms.Padding(8);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Express Design";
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this._pnlBottom.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion Designer generated code

        #region Field
        /// <summary>
        /// Passed to SelBindDataDlg when a field is inserted.
        /// </summary>
        protected IXFormDesignerWebServerIdentity _iWebServerIdentity;
        /// <summary>
        /// Shows the field picker modally.
        /// </summary>
        protected IUIService _iservice;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label _labTitle;
        /// <summary>
        /// Holds the expression that every button handler edits through its selection.
        /// </summary>
        private System.Windows.Forms.TextBox _edtExpress;
        private System.Windows.Forms.Panel panel2;
        private Button _btnPlus;
        private Button _btnMin;
        private Button _btnAvg;
        private Button _btnAddFormField;
        private Button _btnSum;
        private Button _btnDivide;
        private Button _btnMultiply;
        private Button _btnMinus;
        private Button _btnMax;
        private Button _btnPow2;
        private Button _btnPow3;
        private Button _btnPowY;
        private Button _btnLeftParen;
        private Button _btnRightParen;
        private Button _btnCos;
        private Button _btnTan;
        private Button _btnLog;
        private Button _btnPi;
        private Button _btnSin;
        private Panel _pnlBottom;
        private Button _btnCancel;
        private Button _btnOK;
        private Button _btnDel;
        #endregion Field
    }
}
