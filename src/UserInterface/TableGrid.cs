/*
 * Base grid that turns a FlowDataTable into one row per column and back, leaving the row layout to
 * subclasses. Init stores the server identity and calls InitColumn. AttachTable then loads a table
 * through LoadTable using DataSourceName, TableName, ProcedureName and ESB, merges saved values
 * into it, and rebuilds the rows through GetRow. Reading Table calls GetColumnFromRow for every
 * row, so the two overrides must agree on cell positions. TableChanged fires after each rebuild.
 */
using System.Windows.Forms;
using BPM.Client;
using BPM;
using System.ComponentModel;
using BPM.Resources;

namespace XFormDesigner.Framework.UserInterface
{
    public class TableGrid : TableGridBase
    {
        public event TableChangedHander TableChanged;
        /// <summary>
        /// When true, the Table getter strips default-defined items through
        /// RemoveDefaultDefinedItems before returning.
        /// </summary>
        protected bool _autoRemoveDefaultColumn = true;
        /// <summary>
        /// Set by Init; while it is null, the Table setter ignores assignments.
        /// </summary>
        protected IXFormDesignerWebServerIdentity _iWebServerIdentity;
        private string _dataSourceName;
        private string _tableName;
        private string _procedureName;
        private string _esb;

        /// <summary>
        /// Call before attaching tables, because InitColumn builds the columns that GetRow rows
        /// fill and subclasses pass this identity to their cells.
        /// </summary>
        public virtual void Init(IXFormDesignerWebServerIdentity iWebServerIdentity)
        {
            _iWebServerIdentity = iWebServerIdentity;
            InitColumn();
        }
        public IXFormDesignerWebServerIdentity IWebServerIdentity
        {
            get { return _iWebServerIdentity; }
        }
        public string DataSourceName
        {
            get
            {
                return _dataSourceName;
            }
            set
            {
                _dataSourceName = value;
            }
        }
        public string TableName
        {
            get
            {
                return _tableName;
            }
            set
            {
                _tableName = value;
            }
        }
        public string ProcedureName
        {
            get
            {
                return _procedureName;
            }
            set
            {
                _procedureName = value;
            }
        }

        public string ESB
        {
            get
            {
                return _esb;
            }
            set
            {
                _esb = value;
            }
        }
        [Browsable(false)]
        public FlowDataTable Table
        {
            get
            {
                // Builds a new table from the rows on each read, so changes to the returned object
                // do not affect the grid.
                FlowDataTable flowDataTable = new FlowDataTable();
                for (int i = 0; i < RowCount; i++)
                {
                    FlowDataColumn flowDataColumn = GetColumnFromRow(i);
                    flowDataTable.Columns.Add(flowDataColumn);
                }
                if (_autoRemoveDefaultColumn)
                {
                    flowDataTable.RemoveDefaultDefinedItems();
                }
                return flowDataTable;
            }
            set
            {
                // Null values and an uninitialized grid are ignored silently. Otherwise the value
                // is merged into a freshly loaded table rather than shown as given.
                if (value != null && _iWebServerIdentity != null)
                {
                    AttachTable(_iWebServerIdentity, value);
                }
            }
        }
        public void SetContent(FlowDataTable tableDefine, FlowDataTable valueTable)
        {
            // tableDefine is changed in place by MergeIn and then shown without a server load.
            if (valueTable != null)
            {
                tableDefine.MergeIn(valueTable);
            }
            AttachTable(tableDefine);
        }
        protected virtual void InitColumn()
        {
        }
        protected virtual DataGridViewRow GetRow(FlowDataColumn dataCol)
        {
            return null;
        }
        protected virtual FlowDataColumn GetColumnFromRow(int index)
        {
            return null;
        }
        protected virtual void OnTableLoaded(FlowDataTable table)
        {
        }
        /// <summary>
        /// These three set one identifier and reload; the other identifiers keep their earlier
        /// values and are still passed to LoadTable.
        /// </summary>
        public virtual void AttachTable(IXFormDesignerWebServerIdentity iWebDesignerIdentity, string tableName, FlowDataTable tableMergeIn)
        {
            TableName = tableName;
            AttachTable(iWebDesignerIdentity, tableMergeIn);
        }
        public virtual void AttachProcedure(IXFormDesignerWebServerIdentity iWebDesignerIdentity, string procedureName, FlowDataTable tableMergeIn)
        {
            ProcedureName = procedureName;
            AttachTable(iWebDesignerIdentity, tableMergeIn);
        }
        public virtual void AttachESB(IXFormDesignerWebServerIdentity iWebDesignerIdentity, string esb, FlowDataTable tableMergeIn)
        {
            ESB = esb;
            AttachTable(iWebDesignerIdentity, tableMergeIn);
        }
        protected virtual FlowDataTable LoadTable(IXFormDesignerWebServerIdentity iWebDesignerIdentity)
        {
            return DesigntimeCommunication.GetDataSourceSchema(iWebDesignerIdentity, this.DataSourceName, this.TableName, this.ProcedureName, ESB);
        }
        protected virtual void AttachTable(IXFormDesignerWebServerIdentity iWebDesignerIdentity, FlowDataTable tableMergeIn)
        {
            try
            {
                // When nothing is loaded, the current rows are left as they were.
                FlowDataTable flowDataTable = LoadTable(iWebDesignerIdentity);
                if (flowDataTable == null)//不报错 返回
                {
                    return;
                }
                // OnTableLoaded sees the loaded table before saved values are merged in.
                OnTableLoaded(flowDataTable);
                if (tableMergeIn != null)
                {
                    flowDataTable.MergeIn(tableMergeIn);
                }
                AttachTable(flowDataTable);
            }
            catch (BPMException ex)
            {
                // BPMException is reported and swallowed, leaving the previous rows in place;
                // other exceptions propagate.
                BPMException.Report(ex);
            }
        }
        protected virtual void AttachTable(FlowDataTable table)
        {
            // An unnamed table is given the name "Result".
            if (table != null && string.IsNullOrEmpty(table.TableName))
            {
                table.TableName = "Result";
            }
            // Rows are cleared even for a null table, so attaching null empties the grid and still
            // raises TableChanged with null.
            Rows.Clear();
            if (table != null)
            {
                foreach (FlowDataColumn flowDataColumn in table.Columns)
                {
                    DataGridViewRow dataGridViewRow = GetRow(flowDataColumn);
                    // Height is reset here so every row matches RowHeight whatever GetRow set.
                    dataGridViewRow.Height = RowHeight;
                    Rows.Add(dataGridViewRow);
                }
            }
            if (TableChanged != null)
            {
                TableChanged(table);
            }
        }
        public void Clear()
        {
            Rows.Clear();
        }
  
    }
}
