/*
 * Shows one row per data-source field with an arrow and an editable target, so a designer can map
 * each field to something. InitColumn builds three columns: field name, arrow and map-to. GetRow
 * fills them, and GetColumnFromRow reads columns 0 and 2 back into a FlowDataColumn's ColumnName
 * and MapTo. MapString serializes all non-empty mappings with XKeyValueCollection, and
 * SetMapString loads the grid from such a string through the services it is given. The base
 * LoadTable is kept, so rows come from the data source schema.
 */
using System;
using System.Windows.Forms;
using BPM.Client;
using System.Drawing;
using BPM.Resources;
using System.Runtime.CompilerServices;
using System.CodeDom.Compiler;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.ComponentModel;
using System.Windows.Forms.Design;

namespace XFormDesigner.Framework.UserInterface
{
    public class MapGrid : TableGrid
    {
        protected override void InitColumn()
        {
            DataGridViewColumn fieldColumn;
            DataGridViewColumn arrowColumn;
            DataGridViewColumn mapToColumn;
            UIStrings uIStrings = new UIStrings();
            Columns.Clear();
            AllowUserToAddRows = false;
            RowHeadersVisible = false;
            Columns.Clear();
            AllowUserToResizeRows = false;
            SelectionMode = DataGridViewSelectionMode.CellSelect;
            EditMode = DataGridViewEditMode.EditOnEnter;
            GridColor = Color.FromKnownColor(KnownColor.ButtonFace);
            // Column order is 0 field name, 1 arrow, 2 map-to; GetColumnFromRow relies on these
            // indexes.
            fieldColumn = new DataGridViewTextBoxColumn();
            fieldColumn.HeaderText = uIStrings["XFormDesigner.MapGrid.Field"];
            fieldColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            fieldColumn.Width = 160;
            fieldColumn.Frozen = true;
            fieldColumn.ValueType = typeof(string);
            fieldColumn.ReadOnly = true;
            Columns.Add(fieldColumn);
            arrowColumn = new DataGridViewTextBoxColumn();
            // The arrow column has no header and only shows a read-only "->" in every row.
            arrowColumn.HeaderText = "";
            arrowColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            arrowColumn.Width = 30;
            arrowColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            arrowColumn.ValueType = typeof(string);
            Columns.Add(arrowColumn);
            mapToColumn = new DataGridViewTextBoxColumn();
            mapToColumn.HeaderText = uIStrings["XFormDesigner.MapGrid.MapTo"];
            mapToColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            mapToColumn.Width = 256;
            mapToColumn.ValueType = typeof(string);
            Columns.Add(mapToColumn);
        }
        
        protected override DataGridViewRow GetRow(FlowDataColumn dataCol)
        {
            DataGridViewRow dataGridViewRow = new DataGridViewRow();
            DataGridViewTextBoxCell fieldNameCell = new DataGridViewTextBoxCell();
            fieldNameCell.Value = dataCol.ColumnName;
            dataGridViewRow.Cells.Add(fieldNameCell);
            fieldNameCell.ReadOnly = true;
            DataGridViewTextBoxCell arrowCell = new DataGridViewTextBoxCell();
            arrowCell.Value = "->";
            dataGridViewRow.Cells.Add(arrowCell);
            arrowCell.ReadOnly = true;
            // The map-to cell shows dataCol.FilterValue, and edits are read back into MapTo by
            // GetColumnFromRow.
            DataGridViewFormFieldCell mapToCell = new DataGridViewFormFieldCell(_iWebServerIdentity, false, false);
            mapToCell.Value = dataCol.FilterValue;
            dataGridViewRow.Cells.Add(mapToCell);
            dataGridViewRow.Height = RowHeight;
            return dataGridViewRow;
        }
        
        protected override FlowDataColumn GetColumnFromRow(int index)
        {
            FlowDataColumn flowDataColumn = new FlowDataColumn();
            // Only the field name and map-to cells are read; the arrow cell carries no data.
            string columnName = this[0, index].Value as string;
            flowDataColumn.ColumnName = columnName;
            DataGridViewTextBoxCell mapToTextCell = this[2, index] as DataGridViewTextBoxCell;
            flowDataColumn.MapTo = mapToTextCell.Value as string;
            return flowDataColumn;
        }

        public string MapString
        {
            get
            {
                // Table is rebuilt from the rows on each read, and fields with an empty MapTo are
                // skipped. Elements are joined with EleSplit rather than FilterEleSplit, so map
                // strings and filter strings are not interchangeable.
                FlowDataTable table = Table;
                XKeyValueCollection xKeyValueCollection = new XKeyValueCollection();
                foreach (FlowDataColumn current in table.Columns)
                {
                    if (!string.IsNullOrEmpty(current.MapTo))
                    {
                        xKeyValueCollection.Add(current.ColumnName, current.MapTo);
                    }
                }
                return xKeyValueCollection.ToString(XKeyValueCollection.EleSplit, XKeyValueCollection.MapEquSplit, true);
            }
        }

        public void SetMapString(object service, string value)
        {
            XKeyValueCollection xKeyValueCollection = new XKeyValueCollection(value, XKeyValueCollection.EleSplit, XKeyValueCollection.MapEquSplit);
            ITableNameService tableNameService = service as ITableNameService;
            ITableDefineService tableDefineService = service as ITableDefineService;
            // Unlike SetFilterString, both branches can run. A service that implements both
            // interfaces first reloads the grid through the Table setter, and then its rows are
            // replaced by SetContent with the table-define service's schema.
            if (tableNameService != null)
            {
                DataSourceName = tableNameService.DataSourceName;
                TableName = tableNameService.TableName;
                ProcedureName = tableNameService.ProcedureName;
                ESB = tableNameService.ESB;
                FlowDataTable table = xKeyValueCollection.GetTable();
                Table = table;
            }
            if (tableDefineService != null)
            {
                // The schema (field list) is used here, where FilterGrid asks for parameters.
                FlowDataTable dataSourceSchame = tableDefineService.GetDataSourceSchame(_iWebServerIdentity);
                FlowDataTable valueTable = xKeyValueCollection.GetTable();
                SetContent(dataSourceSchame, valueTable);
            }
        }
    }
}
