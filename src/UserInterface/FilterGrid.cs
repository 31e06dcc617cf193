/*
 * Shows one row per data-source parameter so a designer can enter a filter value for each and,
 * where visible, a comparison operator. Rows are built from FlowDataColumn objects: GetRow splits
 * the stored "value|op" text into the filter and operator cells, and GetColumnFromRow joins them
 * back, so the two must stay in step. The operator column is created once in InitColumn and kept
 * in _colOp, and the TableChanged handler resets its visibility after every attach. FilterString
 * and SetFilterString convert the whole grid to and from one serialized string through
 * XKeyValueCollection.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BPM.Client;
using BPM;
using BPM.Resources;


namespace XFormDesigner.Framework.UserInterface
{
    public class FilterGrid : TableGrid
    {
        /// <summary>
        /// Operator column, kept so its visibility can change after InitColumn; it stays null until
        /// InitColumn has run.
        /// </summary>
        protected DataGridViewColumn _colOp;
        /// <summary>
        /// Shows the operator column for tables that are not repeatable. It is read in InitColumn
        /// and on each TableChanged, so set it before Init or before attaching a table.
        /// </summary>
        public bool ShowOpByDefault;

        public FilterGrid()
        {
            // Hooked in the constructor, so every AttachTable rebuild re-evaluates whether the
            // operator column shows.
            TableChanged += new TableChangedHander(FilterGrid_TableChanged);
        }

        private void FilterGrid_TableChanged(FlowDataTable newTable)
        {
            // Repeatable tables always show the operator column. Other tables fall back to
            // ShowOpByDefault, which also hides the column again after a repeatable table is
            // replaced.
            if (newTable != null && newTable.IsRepeatableTable)
            {
                _colOp.Visible = true;
            }
            else
            {
                _colOp.Visible = ShowOpByDefault;
            }
        }

        protected override void InitColumn()
        {
            UIStrings uIStrings = new UIStrings();
            Columns.Clear();
            AllowUserToAddRows = false;
            RowHeadersVisible = false;
            Columns.Clear();
            AllowUserToResizeRows = false;
            SelectionMode = DataGridViewSelectionMode.CellSelect;
            EditMode = DataGridViewEditMode.EditOnEnter;
            GridColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.ButtonFace);

            DataGridViewColumn col;

            // Column order is fixed: 0 field name, 1 data type, 2 operator, 3 filter. GetRow adds
            // cells and GetColumnFromRow reads them by these same indexes.
            col = new DataGridViewTextBoxColumn();
            col.HeaderText = uIStrings["XFormDesigner.FilterGrid.Field"];
            col.SortMode = DataGridViewColumnSortMode.NotSortable;
            col.Width = 160;
            // Frozen keeps the field name in view while the other columns scroll horizontally.
            col.Frozen = true;
            col.ValueType = typeof(string);
            col.ReadOnly = true;
            Columns.Add(col);

            col = new DataGridViewTextBoxColumn();
            col.HeaderText = uIStrings["XFormDesigner.FilterGrid.DataType"];
            col.SortMode = DataGridViewColumnSortMode.NotSortable;
            col.Width = 90;
            Columns.Add(col);

            col = new DataGridViewTextBoxColumn();
            col.HeaderText = uIStrings["XFormDesigner.FilterGrid.Operator"];
            col.SortMode = DataGridViewColumnSortMode.NotSortable;
            col.Width = 80;
            col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            col.ValueType = typeof(string);
            Columns.Add(col);
            // Visibility is set from ShowOpByDefault here and then changed by the TableChanged
            // handler after each table is attached.
            col.Visible = ShowOpByDefault;
            _colOp = col;

            col = new DataGridViewTextBoxColumn();
            col.HeaderText = uIStrings["XFormDesigner.FilterGrid.Filter"];
            col.SortMode = DataGridViewColumnSortMode.NotSortable;
            col.Width = 266;
            col.ValueType = typeof(string);
            Columns.Add(col);
        }

        protected override DataGridViewRow GetRow(FlowDataColumn dataCol)
        {
            DataGridViewRow row = new DataGridViewRow();

            // FilterValue holds either a bare value or "value|op". For example, "100 | >=" gives
            // value "100" and op ">=", and "abc" gives value "abc" and op "=". A null or empty
            // value is kept as it is, with op "=".
            string storedValue = dataCol.FilterValue as string;

            string value;
            string op;
            if (!string.IsNullOrEmpty(storedValue))
            {
                // Only the first '|' splits the text, so any later '|' characters stay in the op
                // part; the unsplit case is not trimmed.
                int indexOfSplit = storedValue.IndexOf('|');
                if (indexOfSplit != -1)
                {
                    value = storedValue.Substring(0, indexOfSplit).Trim();
                    op = storedValue.Substring(indexOfSplit + 1).Trim();
                }
                else
                {
                    value = storedValue;
                    op = "=";
                }
            }
            else
            {
                value = storedValue;
                op = "=";
            }

            DataGridViewTextBoxCell cell;

            cell = new DataGridViewTextBoxCell();
            cell.Value = dataCol.ColumnName;
            row.Cells.Add(cell);
            cell.ReadOnly = true;

            // A column with no DataType is shown as string, matching the fallback CreateOpCell
            // uses to pick the operator list.
            Type dataType = dataCol.DataType;
            if (dataType == null)
            {
                dataType = typeof(string);
            }
            cell = new DataGridViewTextBoxCell();
            cell.Value = dataType.Name;
            row.Cells.Add(cell);
            cell.ReadOnly = true;

            // The operator cell's Value is the raw operator text, which matches the Value column
            // of its combo data source.
            DataGridViewCell opCell = CreateOpCell(dataCol);
            row.Cells.Add(opCell);
            opCell.Value = op;

            // The filter cell is given the identity stored by Init, so Init must run before rows
            // are built.
            DataGridViewFormFieldCell filterCell = new DataGridViewFormFieldCell(_iWebServerIdentity, true, true);
            filterCell.Value = value;
            row.Cells.Add(filterCell);
            row.Height = RowHeight;

            return row;
        }

        protected virtual DataGridViewCell CreateOpCell(FlowDataColumn dataCol)
        {
            UIStrings uIStrings = new UIStrings();
            // Only "like" gets a localized display name; every other operator is shown as its own
            // symbol.
            Dictionary<string, string> map = new Dictionary<string, string>();
            map.Add("like", uIStrings["XFormDesigner.FilterGrid.OP.Include"]);
            DataGridViewComboBoxCell opCell = new DataGridViewComboBoxCell();
            opCell.Tag = false;
            opCell.FlatStyle = FlatStyle.Flat;
            opCell.DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton;
            opCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            opCell.Style.SelectionBackColor = System.Drawing.Color.Transparent;
            // The choice of operators depends on the column's data type, so rows of different
            // types get different drop-down lists.
            string[] ops = GetOpsFromDataColumn(dataCol.DataType ?? typeof(string));
            System.Data.DataTable ds = GetDataSourceFromOps(ops, map);
            // With DisplayMember "Name" and ValueMember "Value", the cell shows the label while
            // its Value holds the operator symbol that GetColumnFromRow reads.
            opCell.DataSource = ds;
            opCell.DisplayMember = "Name";
            opCell.ValueMember = "Value";

            return opCell;
        }
        protected virtual string[] GetOpsFromDataColumn(Type dataType)
        {
            // Strings get "like" plus the five comparisons. Char, the integer and floating types,
            // Decimal and DateTime get only the comparisons. Boolean and every other type code,
            // such as Object, get only "=".
            switch (Type.GetTypeCode(dataType))
            {
                case TypeCode.String:
                    return new string[] { "like", ">", ">=", "=", "<", "<=" };
                case TypeCode.Char:
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                case TypeCode.DateTime:
                    return new string[] { ">", ">=", "=", "<", "<=" };
                case TypeCode.Boolean:
                    return new string[] { "=" };
                default:
                    return new string[] { "=" };
            }
        }
        protected virtual System.Data.DataTable GetDataSourceFromOps(string[] ops, Dictionary<string, string> map)
        {
            // Builds one (Name, Value) row per operator. For example, ops {"like", ">"} give rows
            // (localized include text, "like") and (">", ">").
            System.Data.DataTable table = new System.Data.DataTable();
            table.Columns.Add("Name");
            table.Columns.Add("Value");
            foreach (string ope in ops)
            {
                System.Data.DataRow row = table.NewRow();
                table.Rows.Add(row);
                // The row is already in the table when its fields are filled; the name falls back
                // to the operator itself when the map has no entry.
                row["Name"] = (map.ContainsKey(ope) ? map[ope] : ope);
                row["Value"] = ope;
            }
            return table;
        }

        protected override FlowDataColumn GetColumnFromRow(int index)
        {
            FlowDataColumn dataCol = new FlowDataColumn();
            // Cells are read by the column indexes fixed in InitColumn; the data type cell is not
            // read back.
            string colName = this[0, index].Value as string;
            dataCol.ColumnName = colName;
            // The filter cell is cast as a text box cell, so this assumes
            // DataGridViewFormFieldCell derives from it; otherwise reading its value throws.
            DataGridViewTextBoxCell filterCell = this[3, index] as DataGridViewTextBoxCell;
            dataCol.FilterValue = filterCell.Value as string;
            // When the operator column is hidden, no operator is saved, so a value loaded as
            // "100|>=" is written back as "100".
            if (_colOp.Visible)
            {
                DataGridViewComboBoxCell opCell = this[2, index] as DataGridViewComboBoxCell;
                string op = opCell.Value as string;
                // "=" is the default and is never written. Value "100" with op ">=" becomes
                // "100|>=", while value "100" with op "=" stays "100"; an empty value stays empty
                // whatever the op.
                if (!string.IsNullOrEmpty(dataCol.FilterValue as string) && !string.IsNullOrEmpty(op) && op != "=")
                {
                    dataCol.FilterValue = dataCol.FilterValue + "|" + op;
                }
            }
            return dataCol;
        }

        protected override FlowDataTable LoadTable(IXFormDesignerWebServerIdentity iWebDesignerIdentity)
        {
            // This grid lists data-source parameters through GetDataSourceParams instead of the
            // schema that the base LoadTable fetches.
            return DesigntimeCommunication.GetDataSourceParams(iWebDesignerIdentity, this.DataSourceName, this.TableName, this.ProcedureName, ESB);
        }

        public string FilterString
        {
            get
            {
                // Table is rebuilt from the current rows on each read, so the string reflects
                // unsaved cell edits; columns with an empty filter are left out.
                FlowDataTable table = this.Table;
                XKeyValueCollection xKeyValueCollection = new XKeyValueCollection();
                foreach (FlowDataColumn column in table.Columns)
                {
                    string filterValue = column.FilterValue as string;
                    if (!string.IsNullOrEmpty(filterValue))
                    {
                        xKeyValueCollection.Add(column.ColumnName, filterValue);
                    }
                }
                return xKeyValueCollection.ToString(XKeyValueCollection.FilterEleSplit, XKeyValueCollection.MapEquSplit, true);
            }
        }

        public FlowDataTable TableFromFilterString(string value)
        {
            // Parses with the same separators FilterString writes, without touching the grid.
            XKeyValueCollection xKeyValueCollection = new XKeyValueCollection(value, XKeyValueCollection.FilterEleSplit, XKeyValueCollection.MapEquSplit);
            return xKeyValueCollection.GetTable();
        }

        public void SetFilterString(object service, string value)
        {
            XKeyValueCollection xKeyValueCollection = new XKeyValueCollection(value, XKeyValueCollection.FilterEleSplit, XKeyValueCollection.MapEquSplit);
            ITableNameService tableNameService = service as ITableNameService;
            ITableDefineService tableDefineService = service as ITableDefineService;
            // A table-name service takes precedence: its four identifiers replace the grid's, and
            // assigning Table then reloads parameters and merges in the parsed values. That setter
            // does nothing until Init has set the identity. Only without one does a table-define
            // service supply the parameter list; with neither service the parsed string is
            // dropped.
            if (tableNameService != null)
            {
                DataSourceName = tableNameService.DataSourceName;
                TableName = tableNameService.TableName;
                ProcedureName = tableNameService.ProcedureName;
                ESB = tableNameService.ESB;
                FlowDataTable table = xKeyValueCollection.GetTable();
                this.Table = table;
            }
            else
            {
                if (tableDefineService != null)
                {
                    FlowDataTable dataSourceParams = tableDefineService.GetDataSourceParams(_iWebServerIdentity);
                    FlowDataTable valueTable = xKeyValueCollection.GetTable();
                    this.SetContent(dataSourceParams, valueTable);
                }
            }
        }

        /// <summary>
        /// Pairs a display name with a value; the constructor sets both to the same text.
        /// </summary>
        protected class OP
        {
            public string Name;

            public string Value;

            public OP(string Value)
            {
                this.Name = Value;
                this.Value = Value;
            }
        }

        protected class OPCollection : List<FilterGrid.OP>
        {
        }
    }
}
