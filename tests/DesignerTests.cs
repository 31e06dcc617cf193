/*
 * Drives each designer-time property editor the way a property grid would, with DesignerHost
 * acting as the type descriptor context, the service provider and the editor service at once. A
 * test builds a DesignerHost, sets Answer for dialogs or Pick for drop-down lists, and calls Edit,
 * which takes the editor given or the property's own editor and calls EditValue with the host in
 * both roles. ShowDialog shows the form modeless and hands it to Answer, whose helpers OK and
 * Choose press the dialog's OK button, so the result the editor sees is whatever the dialog sets
 * on that click. DropDownControl records the listed items into Listed and selects Pick, and
 * CloseDropDown sets Closed. ShowError throws, so an error an editor reports reaches the test as
 * an exception it can catch.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using BPM;
using BPM.Resources;
using XFormDesigner.Framework.UserInterface;
using XFormDesigner.Framework.Web.UI;
using Xunit;

namespace XFormDesigner.Framework.Tests
{
    /// <summary>
    /// Each designer-time job as a form designer runs it: the property's editor opened with the
    /// services a property grid passes, against the stand-in server, its drop-down or dialog
    /// answered the way a user would.
    /// </summary>
    [Collection("UI")]
    public class DesignerTests
    {
        /// <summary>
        /// Names only the data source and, optionally, a table; the remaining constructor arguments
        /// go in as null and false.
        /// </summary>
        private static XDataSource Source(string dataSource, string table = null)
        {
            return new XDataSource(dataSource, table, null, null, null, null, false);
        }

        /// <summary>A control of the type given; one named by data source and table reads Default.Employees.</summary>
        private static object Control(Type type)
        {
            // Activator needs a public parameterless constructor on the type. The XDataSource
            // property is looked up through TypeDescriptor, so a type without that property comes
            // back untouched.
            object control = Activator.CreateInstance(type);
            PropertyDescriptor xDataSource = TypeDescriptor.GetProperties(control)["XDataSource"];
            if (xDataSource != null)
                xDataSource.SetValue(control, Source("Default", "Employees"));
            return control;
        }

        /// <summary>
        /// Each row names the tab page to select, the combo on it whose item is chosen, the filter
        /// grid on that tab, and the JSON text the returned XDataSource prints. In the grid, column
        /// 2 is the operator and column 3 the value, and the expected strings keep the operator
        /// only for the table row ("ID-&gt;10|&gt;=").
        /// </summary>
        [Theory]
        [InlineData(typeof(XDropDownList), "_tabTable", "_cmbTable", "Employees", "_gridTableFilter",
            "{\"DataSource\":\"Default\",\"TableName\":\"Employees\",\"Filter\":\"ID->10|>=\",\"PreventCache\":true}")]
        [InlineData(typeof(XListBox), "_tabProcedure", "_cmbProcedure", "GetBalance", "_gridProcedureParams",
            "{\"DataSource\":\"Default\",\"ProcedureName\":\"GetBalance\",\"Filter\":\"Account->10\",\"PreventCache\":true}")]
        [InlineData(typeof(XDataBrowserButton), "_tabESB", "_cmbESB", "ExchangeRate", "_gridESBParams",
            "{\"ESB\":\"ExchangeRate\",\"Filter\":\"Currency->10\",\"PreventCache\":true}")]
        public void DataSourceDialogReturnsTheTabsChoiceFilterAndDisableCache(Type control, string tab, string combo, string item, string grid, string expected)
        {
            // A control with no data source yet. The same answer on every tab: operator ">=" and
            // value "10" in the first row. Only tables offer operators.
            DesignerHost host = new DesignerHost();
            // Both data source combos are set before the tab is switched, so the table and
            // procedure tabs both have Default whichever tab the row selects; the ESB row's
            // expected JSON carries no DataSource.
            host.Answer = dlg =>
            {
                Find<ComboBox>(dlg, "_cmbDS").SelectedItem = "Default";
                Find<ComboBox>(dlg, "_cmbProcedureDataSource").SelectedItem = "Default";
                Find<TabControl>(dlg, "_tabMain").SelectedTab = Find<TabPage>(dlg, tab);
                Find<ComboBox>(dlg, combo).SelectedItem = item;
                // Row 0 is the first parameter of the chosen item. The operator is set on every
                // tab, but only the table row's expected string shows it.
                Find<FilterGrid>(dlg, grid)[2, 0].Value = ">=";
                Find<FilterGrid>(dlg, grid)[3, 0].Value = "10";
                Find<CheckBox>(dlg, "_chkPreventCache").Checked = true;
                return DesignerHost.OK(dlg);
            };

            // The control comes straight from Activator rather than from Control(), so it has no
            // data source, and the editor starts from an empty XDataSource; ToString gives the
            // JSON that is compared.
            Assert.Equal(expected, host.Edit(Activator.CreateInstance(control), "XDataSource", new XDataSource()).ToString());
        }

        /// <summary>
        /// Each row gives the control, then either a property whose own editor is used or an editor
        /// type with no property, then the '|'-separated items the drop-down must list, then the
        /// item picked. For example, "|Window|Dialog|Tab" splits into four entries, the first of
        /// them empty.
        /// </summary>
        [Theory]
        [InlineData(typeof(XAddBlockButton), "DataSource", null, "Default|ERP", "ERP")]
        [InlineData(typeof(XAddBlockButton), "TableName", null, "Employees|vStaff", "vStaff")]
        [InlineData(typeof(XDropDownList), "ValueColumn", null, "ID|Name", "Name")]
        [InlineData(typeof(XDropDownList), null, typeof(XProcedureNameEditor), "GetBalance", "GetBalance")]
        [InlineData(typeof(XDropDownList), null, typeof(XESBObjectNameEditor), "ExchangeRate", "ExchangeRate")]
        [InlineData(typeof(XDropDownList), null, typeof(XFilterNameEditor), "ID|Name", "ID")]
        [InlineData(typeof(XChildFormLink), "Text", null, "#key", "#key")]
        [InlineData(typeof(XHistoryFormLink), "Text", null, "#SerialNum|#ProcessName|#TaskID", "#TaskID")]
        [InlineData(typeof(XDropDownList), null, typeof(XFormWindowModellEditor), "|Window|Dialog|Tab", "Dialog")]
        public void DropDownListsItsChoicesAndReturnsThePickedOne(Type control, string property, Type editor, string listed, string pick)
        {
            DesignerHost host = new DesignerHost { Pick = pick };

            // "old" is the current value passed in. The result must be the picked item rather than
            // "old", and Closed shows that the editor called CloseDropDown.
            object result = host.Edit(Control(control), property, "old", editor == null ? null : (UITypeEditor)Activator.CreateInstance(editor));

            Assert.Equal(listed.Split('|'), host.Listed);
            Assert.True(host.Closed);
            Assert.Equal(pick, result);
        }

        /// <summary>
        /// The value already holds one parameter, and the test sets operator "&gt;=" and value "10"
        /// on the row of the given field. For the data browser button the result gains
        /// "ID-&gt;10|&gt;=", while for the child form link the operator is dropped, giving
        /// "Param2-&gt;10". In both cases the parameters are joined with '&amp;'.
        /// </summary>
        [Theory]
        [InlineData(typeof(XDataBrowserButton), "Name->abc", "ID", "ID->10|>=&Name->abc")]
        [InlineData(typeof(XChildFormLink), "Param1->T.Dept", "Param2", "Param1->T.Dept&Param2->10")]
        public void FilterDialogFillsTheParametersOperatorOnlyForTables(Type control, string value, string field, string expected)
        {
            DesignerHost host = new DesignerHost();
            host.Answer = dlg =>
            {
                FilterGrid grid = Find<FilterGrid>(dlg, "_grid");
                // .NET refuses a column without a cell template.
                Assert.All(grid.Columns.Cast<DataGridViewColumn>(), column => Assert.NotNull(column.CellType));
                // Row finds the grid row for the field; the dialog must list each field exactly
                // once.
                int row = Row(grid, field);
                grid[2, row].Value = ">=";
                grid[3, row].Value = "10";
                return DesignerHost.OK(dlg);
            };

            Assert.Equal(expected, host.Edit(Control(control), null, value, new XFilterEditor()));
        }

        [Fact]
        public void FilterDialogOffersStringOperatorsForAFieldOfUnknownType()
        {
            // ERP.Orders.Memo has no type in the tests' data file.
            DesignerHost host = new DesignerHost();
            host.Answer = dlg =>
            {
                FilterGrid grid = Find<FilterGrid>(dlg, "_grid");
                // Column 2 is a combo cell whose DataSource is a DataTable, and its Value column
                // holds the operators offered in that order.
                DataGridViewComboBoxCell op = (DataGridViewComboBoxCell)grid[2, Row(grid, "Memo")];
                Assert.Equal(new object[] { "like", ">", ">=", "=", "<", "<=" }, ((System.Data.DataTable)op.DataSource).Rows.Cast<System.Data.DataRow>().Select(r => r["Value"]));
                return DesignerHost.OK(dlg);
            };

            // The dialog is only confirmed, so the value comes back unchanged. The control is
            // given ERP.Orders directly instead of the Default.Employees that Control() would set.
            Assert.Equal("Memo->abc|like", host.Edit(new XDataBrowserButton { XDataSource = Source("ERP", "Orders") }, null, "Memo->abc|like", new XFilterEditor()));
        }

        /// <summary>
        /// Entries are "field-&gt;source" pairs joined with ';'. Column 2 of the field's row
        /// receives "Staff." plus the field, so Name yields "Name-&gt;Staff.Name", which is
        /// appended after the existing entry.
        /// </summary>
        [Theory]
        [InlineData(typeof(XDataBrowserButton), "ID->Staff.ID", "Name", "ID->Staff.ID;Name->Staff.Name")]
        [InlineData(typeof(XSelectUserButton), "Account->Staff.Account", "Phone", "Account->Staff.Account;Phone->Staff.Phone")]
        public void MapDialogMapsTheFields(Type control, string value, string field, string expected)
        {
            DesignerHost host = new DesignerHost();
            host.Answer = dlg =>
            {
                MapGrid grid = Find<MapGrid>(dlg, "_grid");
                Assert.All(grid.Columns.Cast<DataGridViewColumn>(), column => Assert.NotNull(column.CellType));
                int row = Row(grid, field);
                grid[2, row].Value = "Staff." + field;
                return DesignerHost.OK(dlg);
            };

            Assert.Equal(expected, host.Edit(Control(control), "DataMap", value));
        }

        /// <summary>
        /// Existing entries such as "Name:120px" keep their width suffix and the checked column is
        /// appended after ';'; when the starting value is empty, the checked column stands alone.
        /// </summary>
        [Theory]
        [InlineData(typeof(XDataBrowserButton), "Name:120px", "ID", "Name:120px;ID")]
        [InlineData(typeof(XSelectUserButton), "", "Phone", "Phone")]
        public void DisplayColumnsDialogAddsTheCheckedColumn(Type control, string value, string column, string expected)
        {
            DesignerHost host = new DesignerHost();
            host.Answer = dlg =>
            {
                CheckedListBox list = Find<CheckedListBox>(dlg, "_lstColumns");
                list.SetItemChecked(list.Items.IndexOf(column), true);
                return DesignerHost.OK(dlg);
            };

            Assert.Equal(expected, host.Edit(Control(control), null, value, new XDisplayColumnsEditor()));
        }

        [Fact]
        public void FormApplicationDialogShowsTheCurrentOneAndReturnsTheChosenPath()
        {
            DesignerHost host = new DesignerHost();
            host.Answer = dlg =>
            {
                // The dialog must open with the node for the current value "HR/Leave" selected.
                // Choose then walks HR, Recruiting and Hire, and the path comes back joined with
                // '/'.
                Assert.Equal("Leave", Find<TreeView>(dlg, "_tree").SelectedNode.Text);
                return DesignerHost.Choose(dlg, "HR", "Recruiting", "Hire");
            };

            Assert.Equal("HR/Recruiting/Hire", host.Edit(new XChildFormLink(), "FormApplication", "HR/Leave"));
        }

        [Fact]
        public void ExpressionDialogInsertsOperatorFunctionAndField()
        {
            DesignerHost host = new DesignerHost();
            host.Answer = dlg =>
            {
                // Answer is also called for SelBindDataDlg, so the same delegate tells the two
                // dialogs apart by type; that dialog is answered with Default, Employees and Name.
                if (dlg is SelBindDataDlg)
                    return DesignerHost.Choose(dlg, "Default", "Employees", "Name");

                TextBox express = Find<TextBox>(dlg, "_edtExpress");
                // The caret moves to the end of "1" so each inserted piece follows it, and the
                // three buttons together must turn "1" into "1+sum(Employees.Name)".
                express.Select(express.TextLength, 0);
                foreach (string button in new[] { "_btnPlus", "_btnSum", "_btnAddFormField" })
                    Find<Button>(dlg, button).PerformClick();
                return DesignerHost.OK(dlg);
            };

            Assert.Equal("1+sum(Employees.Name)", host.Edit(new XTextBox(), "Express", "1"));
        }

        [Fact]
        public void BindDialogReturnsTheChosenColumn()
        {
            // The chosen column comes back as table.column, without the data source name.
            DesignerHost host = new DesignerHost { Answer = dlg => DesignerHost.Choose(dlg, "Default", "vStaff", "Name") };

            Assert.Equal("vStaff.Name", host.Edit(new XTextBox(), "XDataBind", "T.Old"));
        }

        [Fact]
        public void FormFieldCellSearchButtonPutsTheChosenFieldInTheCell()
        {
            // A click on a Filter cell of the data source dialog starts the edit; the cell's search
            // button shows SelBindDataDlg modally, and a timer answers it.
            Timer timer = new Timer { Interval = 50 };
            Exception failure = null;
            // The search button shows its dialog modally, so the test waits inside OnMouseDown. A
            // Windows Forms timer on the same message loop checks every 50 ms for the open
            // SelBindDataDlg and answers it, and ticks before the dialog exists do nothing.
            timer.Tick += (s, e) =>
            {
                SelBindDataDlg dlg = Application.OpenForms.OfType<SelBindDataDlg>().SingleOrDefault();
                if (dlg == null)
                    return;
                // Stopping first keeps a later tick from answering the dialog a second time.
                timer.Stop();
                // A failure here must not leave the modal dialog waiting.
                try { DesignerHost.Choose(dlg, "ERP", "Orders", "OrderNo"); }
                catch (Exception x) { failure = x; dlg.Close(); }
            };
            DesignerHost host = new DesignerHost();
            host.Answer = dlg =>
            {
                FilterGrid grid = Find<FilterGrid>(dlg, "_gridTableFilter");
                // Row 0, column 3 is the value cell of the first filter row; BeginEdit creates the
                // editing control that holds _btnPanel.
                grid.CurrentCell = grid[3, 0];
                grid.BeginEdit(true);
                timer.Start();
                // OnMouseDown is protected, so it is invoked through reflection with a left click
                // at (5, 5), which stands for a press on the cell's search button panel.
                typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(Find<Control>(grid.EditingControl, "_btnPanel"), new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
                grid.EndEdit();
                // EndEdit commits the cell before the check. The chosen field arrives as
                // table.column, and OK later folds it into Filter as "ID->Orders.OrderNo".
                Assert.Equal("Orders.OrderNo", grid[3, 0].Value);
                return DesignerHost.OK(dlg);
            };

            XDataSource result = (XDataSource)host.Edit(new XDropDownList(), "XDataSource", Source("Default", "Employees"));

            // An exception thrown inside the tick handler would not reach the test on its own, so
            // it is kept in failure and checked here.
            Assert.Null(failure);
            Assert.Equal("ID->Orders.OrderNo", result.Filter);
        }

        [Fact]
        public void InputFormatDialogReturnsTheTypedFormat()
        {
            DesignerHost host = new DesignerHost();
            host.Answer = dlg =>
            {
                Find<TextBox>(dlg, "_txtFormat").Text = "yyyy-MM-dd";
                return DesignerHost.OK(dlg);
            };

            // The starting value "0.00" is replaced by whatever is typed into _txtFormat.
            Assert.Equal("yyyy-MM-dd", host.Edit(new XLabel(), "Format", "0.00"));
        }

        [Theory]
        [InlineData(typeof(XTextBox), "XDataBind", "XForm")]
        [InlineData(typeof(XSelectUserButton), "Visibility", "Mobile")]
        public void WebCategoryIsThePropertyGridCategory(Type control, string property, string category)
        {
            // Reads the Category that TypeDescriptor reports for the property on the type itself,
            // with no instance.
            Assert.Equal(category, TypeDescriptor.GetProperties(control)[property].Category);
        }

        [Theory]
        [InlineData(typeof(XFilterEditor), "XDataSource")]
        [InlineData(typeof(XDataMapEditor), "DataMap")]
        [InlineData(typeof(XDisplayColumnsEditor), "DisplayColumns")]
        [InlineData(typeof(XFilterNameEditor), "XDataSource")]
        [InlineData(typeof(XColumnNameEditor), "XDataSource")]
        public void EditorNeedingFieldsAsksForTheDataSourceFirst(Type editor, string property)
        {
            // The new XDataBrowserButton has no data source, so each editor must report the error
            // before showing anything. ShowError(string) throws a plain Exception, which is the
            // exact type Assert.Throws requires. The message is the localised text with the
            // property name filled in.
            DesignerHost host = new DesignerHost();

            Exception e = Assert.Throws<Exception>(() => host.Edit(new XDataBrowserButton(), property, "", (UITypeEditor)Activator.CreateInstance(editor)));

            Assert.Equal(String.Format(new UIStrings()["XFormControls.Exception.SetPropertyMissDataSource"], property), e.Message);
        }

        [Theory]
        [InlineData(typeof(XBindEditor), "old")]
        [InlineData(typeof(XColumnNameEditor), "old")]
        [InlineData(typeof(XDataMapEditor), "old")]
        [InlineData(typeof(XDataSourceEditor), "old")]
        [InlineData(typeof(XDataSourceNameEditor), "old")]
        [InlineData(typeof(XDisplayColumnsEditor), "old")]
        [InlineData(typeof(XESBObjectNameEditor), "old")]
        [InlineData(typeof(XExpressEditor), "old")]
        [InlineData(typeof(XFilterEditor), "old")]
        [InlineData(typeof(XFormApplicationNameEditor), "old")]
        [InlineData(typeof(XProcedureNameEditor), "old")]
        [InlineData(typeof(XTableAndViewNameEditor), "old")]
        [InlineData(typeof(XFilterNameEditor), "old")]
        public void EditorWithoutServerIdentityShowsNothing(Type editor, string expected)
        {
            // With Identity null, GetService gives null for the identity, and every editor must
            // hand back the value it was given, "old" in every row.
            DesignerHost host = new DesignerHost { Identity = null };

            Assert.Equal(expected, host.Edit(Control(typeof(XDataBrowserButton)), null, "old", (UITypeEditor)Activator.CreateInstance(editor)));
        }

        [Fact]
        public void ProcedureEditorKeepsTheValueWhenTheServerHasNoList()
        {
            // The stand-in replies null for ERP's procedures, which the tests' data file holds as null.
            DesignerHost host = new DesignerHost { Pick = "" };

            // Assert.Empty fails on a null Listed, so the drop-down must still be shown, with no
            // items. Pick is an empty string only to pass the NotNull check in DropDownControl.
            Assert.Equal("old", host.Edit(new XAddBlockButton { DataSource = "ERP" }, null, "old", new XProcedureNameEditor()));
            Assert.Empty(host.Listed);
        }

        [Fact]
        public void ServerErrorReplyReachesTheDesignerAsLocalisedException()
        {
            XAddBlockButton block = new XAddBlockButton { DataSource = "NoSuch" };

            Exception e = Assert.Throws<Exception>(() => new DesignerHost().Edit(block, "TableName", ""));

            // The expected text is the localised AjaxRequestException format filled in with the
            // handler URL, the server method GetTables and the error text from the reply.
            Assert.Equal(String.Format(new UIStrings()["XFormDesigner.AjaxRequestException"],
                StandInServer.Identity.WebsiteRootUrl + "JalvaRen.Services.REST/BPM/DataSource.ashx", "GetTables", "Unknown data source 'NoSuch'."), e.Message);
        }

        private static int Row(DataGridView grid, string field)
        {
            // Column 0 holds the field name in both filter and map grids; Single throws if the
            // field is missing or listed twice.
            return Enumerable.Range(0, grid.RowCount).Single(r => (string)grid[0, r].Value == field);
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches all descendants. Indexing [0] throws when no control has that name, and the
            // cast throws when the control is of another type.
            return (T)parent.Controls.Find(name, true)[0];
        }
    }

    /// <summary>
    /// What a property grid hands an editor: the context, and a provider serving the server
    /// identity, IUIService and IWindowsFormsEditorService. Dialogs are shown modeless and answered
    /// by Answer; a drop-down list records its items and gets Pick selected.
    /// </summary>
    public class DesignerHost : ITypeDescriptorContext, IUIService, IWindowsFormsEditorService
    {
        /// <summary>
        /// GetService returns this for IXFormDesignerWebServerIdentity; setting it to null lets a
        /// test run an editor with no server.
        /// </summary>
        public IXFormDesignerWebServerIdentity Identity = StandInServer.Identity;
        /// <summary>
        /// Called with every form shown through ShowDialog, and its return value is the dialog
        /// result the editor sees; a test that lets an editor open a dialog must set it first.
        /// </summary>
        public Func<Form, DialogResult> Answer;
        public string Pick;
        /// <summary>
        /// Listed stays null until a drop-down is shown, and Closed is set by CloseDropDown and
        /// never reset, so each test uses a fresh host.
        /// </summary>
        public string[] Listed;
        public bool Closed;

        public object Instance { get; private set; }
        public PropertyDescriptor PropertyDescriptor { get; private set; }
        public IContainer Container { get { return null; } }

        /// <summary>Runs the property's own editor, or the one given, on the control's property.</summary>
        public object Edit(object instance, string property, object value, UITypeEditor editor = null)
        {
            // The editor reads Instance and PropertyDescriptor through the context. With no
            // property name PropertyDescriptor is null, so an editor must then be passed in, or
            // the next line throws.
            Instance = instance;
            PropertyDescriptor = property == null ? null : TypeDescriptor.GetProperties(instance)[property];
            editor = editor ?? (UITypeEditor)PropertyDescriptor.GetEditor(typeof(UITypeEditor));
            // The host is passed as both the context and the service provider.
            return editor.EditValue(this, this, value);
        }

        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IXFormDesignerWebServerIdentity))
                return Identity;
            // Any other service requested gives null.
            return serviceType == typeof(IUIService) || serviceType == typeof(IWindowsFormsEditorService) ? this : null;
        }

        public DialogResult ShowDialog(Form form)
        {
            // Showing the form modeless lets Answer set controls and press buttons on the same
            // thread. The finally hides the form even when Answer throws, but does not dispose it.
            form.Show();
            try { return Answer(form); }
            finally { form.Hide(); }
        }

        public void DropDownControl(Control control)
        {
            // The cast requires the editor to drop down a ListBox. Items are recorded by their
            // ToString text before Pick is selected.
            ListBox list = (ListBox)control;
            Listed = list.Items.Cast<object>().Select(item => item.ToString()).ToArray();
            Assert.NotNull(Pick);
            list.SelectedItem = Pick;
        }

        public void CloseDropDown()
        {
            Closed = true;
        }

        /// <summary>Presses OK; a disabled OK button leaves the result None.</summary>
        public static DialogResult OK(Form dlg)
        {
            ((Button)dlg.Controls.Find("_btnOK", true)[0]).PerformClick();
            return dlg.DialogResult;
        }

        /// <summary>Expands the tree of the dialog along the path, selects the last node and presses OK.</summary>
        public static DialogResult Choose(Form dlg, params string[] path)
        {
            TreeView tree = (TreeView)dlg.Controls.Find("_tree", true)[0];
            TreeNodeCollection nodes = tree.Nodes;
            TreeNode node = null;
            foreach (string text in path)
            {
                // Each step must match exactly one child by its text. Expanding before descending
                // lets a tree that fills its children on expand load them first.
                node = nodes.Cast<TreeNode>().Single(n => n.Text == text);
                node.Expand();
                nodes = node.Nodes;
            }
            tree.SelectedNode = node;
            return OK(dlg);
        }

        /// <summary>
        /// The remaining members give fixed answers: ShowError throws so that an editor's error
        /// fails the test or is caught by Assert.Throws, and the button form of ShowMessage always
        /// answers OK.
        /// </summary>
        public bool OnComponentChanging() { return true; }
        public void OnComponentChanged() { }
        public bool CanShowComponentEditor(object component) { return false; }
        public IWin32Window GetDialogOwnerWindow() { return null; }
        public void SetUIDirty() { }
        public bool ShowComponentEditor(object component, IWin32Window parent) { return false; }
        public void ShowError(string message) { throw new Exception(message); }
        public void ShowError(Exception ex) { throw ex; }
        public void ShowError(Exception ex, string message) { throw ex; }
        public void ShowMessage(string message) { }
        public void ShowMessage(string message, string caption) { }
        public DialogResult ShowMessage(string message, string caption, MessageBoxButtons buttons) { return DialogResult.OK; }
        public bool ShowToolWindow(Guid toolWindow) { return false; }
        public System.Collections.IDictionary Styles { get { return new System.Collections.Hashtable(); } }
    }
}
