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
    /// <summary>
    /// Grid mapping each data source field to a form field; column 1 only shows an arrow.
    /// </summary>
    public class MapGrid : TableGrid
    {
        protected override void InitColumn()
        {
            DataGridViewColumn dataGridViewColumn;
            DataGridViewColumn dataGridViewColumn2;
            DataGridViewColumn dataGridViewColumn3;
            UIStrings uIStrings = new UIStrings();
            Columns.Clear();
            AllowUserToAddRows = false;
            RowHeadersVisible = false;
            Columns.Clear();
            AllowUserToResizeRows = false;
            SelectionMode = DataGridViewSelectionMode.CellSelect;
            EditMode = DataGridViewEditMode.EditOnEnter;
            GridColor = Color.FromKnownColor(KnownColor.ButtonFace);
            dataGridViewColumn = new DataGridViewTextBoxColumn();
            dataGridViewColumn.HeaderText = uIStrings["XFormDesigner.MapGrid.Field"];
            dataGridViewColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            dataGridViewColumn.Width = 160;
            dataGridViewColumn.Frozen = true;
            dataGridViewColumn.ValueType = typeof(string);
            dataGridViewColumn.ReadOnly = true;
            Columns.Add(dataGridViewColumn);
            dataGridViewColumn2 = new DataGridViewTextBoxColumn();
            dataGridViewColumn2.HeaderText = "";
            dataGridViewColumn2.SortMode = DataGridViewColumnSortMode.NotSortable;
            dataGridViewColumn2.Width = 30;
            dataGridViewColumn2.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewColumn2.ValueType = typeof(string);
            Columns.Add(dataGridViewColumn2);
            dataGridViewColumn3 = new DataGridViewTextBoxColumn();
            dataGridViewColumn3.HeaderText = uIStrings["XFormDesigner.MapGrid.MapTo"];
            dataGridViewColumn3.SortMode = DataGridViewColumnSortMode.NotSortable;
            dataGridViewColumn3.Width = 256;
            dataGridViewColumn3.ValueType = typeof(string);
            Columns.Add(dataGridViewColumn3);
        }
        
        protected override DataGridViewRow GetRow(FlowDataColumn dataCol)
        {
            DataGridViewRow dataGridViewRow = new DataGridViewRow();
            DataGridViewTextBoxCell dataGridViewTextBoxCell = new DataGridViewTextBoxCell();
            dataGridViewTextBoxCell.Value = dataCol.ColumnName;
            dataGridViewRow.Cells.Add(dataGridViewTextBoxCell);
            dataGridViewTextBoxCell.ReadOnly = true;
            DataGridViewTextBoxCell dataGridViewTextBoxCell2 = new DataGridViewTextBoxCell();
            dataGridViewTextBoxCell2.Value = "->";
            dataGridViewRow.Cells.Add(dataGridViewTextBoxCell2);
            dataGridViewTextBoxCell2.ReadOnly = true;
            DataGridViewFormFieldCell dataGridViewFormFieldCell = new DataGridViewFormFieldCell(_iWebServerIdentity, false, false);
            // The mapping target is read back from column 2 into MapTo, but it is loaded here from
            // FilterValue, so the saved map has to come back through FilterValue after merging.
            dataGridViewFormFieldCell.Value = dataCol.FilterValue;
            dataGridViewRow.Cells.Add(dataGridViewFormFieldCell);
            dataGridViewRow.Height = 18;
            return dataGridViewRow;
        }
        
        /// <summary>
        /// Only the field name and mapping target are read back, so type and filter information are
        /// not kept.
        /// </summary>
        protected override FlowDataColumn GetColumnFromRow(int index)
        {
            FlowDataColumn flowDataColumn = new FlowDataColumn();
            string columnName = base[0, index].Value as string;
            flowDataColumn.ColumnName = columnName;
            object mapToCell = base[2, index];
            DataGridViewTextBoxCell mapToTextCell = (mapToCell as DataGridViewTextBoxCell);
            flowDataColumn.MapTo = (mapToTextCell.Value as string);
            return flowDataColumn;
        }

        /// <summary>
        /// Serialises the non-empty mappings, using the element separator rather than the filter
        /// one, so map strings and filter strings are not interchangeable.
        /// </summary>
        public string MapString
        {
            get
            {
                FlowDataTable table = Table;
                XKeyValueCollection xKeyValueCollection = new XKeyValueCollection();
                foreach (FlowDataColumn current in table.Columns)
                {
                    bool flag = !string.IsNullOrEmpty(current.MapTo);
                    if (flag)
                    {
                        xKeyValueCollection.Add(current.ColumnName, current.MapTo);
                    }
                }
                return xKeyValueCollection.ToString(XKeyValueCollection.EleSplit, XKeyValueCollection.MapEquSplit, true);
            }
        }

        /// <summary>
        /// Unlike SetFilterString, both branches can run when the service implements both
        /// interfaces, and the define-service schema then replaces the rows loaded by name.
        /// </summary>
        public void SetMapString(object service, string value)
        {
            XKeyValueCollection xKeyValueCollection = new XKeyValueCollection(value, XKeyValueCollection.EleSplit, XKeyValueCollection.MapEquSplit);
            ITableNameService tableNameService = service as ITableNameService;
            ITableDefineService tableDefineService = service as ITableDefineService;
            bool flag = tableNameService != null;
            if (flag)
            {
                DataSourceName = tableNameService.DataSourceName;
                TableName = tableNameService.TableName;
                ProcedureName = tableNameService.ProcedureName;
                ESB = tableNameService.ESB;
                FlowDataTable table = xKeyValueCollection.GetTable();
                Table = table;
            }
            bool flag2 = tableDefineService != null;
            if (flag2)
            {
                FlowDataTable dataSourceSchame = tableDefineService.GetDataSourceSchame(_iWebServerIdentity);
                FlowDataTable valueTable = xKeyValueCollection.GetTable();
                SetContent(dataSourceSchame, valueTable);
            }
        }
    }
}
