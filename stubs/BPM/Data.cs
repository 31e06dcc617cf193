// Stand-in for the maker's workflow client library (BPM.dll): only what XFormDesigner.Framework uses.
// Table definitions (FlowData*), name lists, the small enums sent to the server, and NameCompare.
using System;
using System.Collections.Generic;

namespace BPM.Client
{
    public enum CreateRecordType
    {
        None,
        Create
    }

    public enum DataSourceCapability
    {
        Table,
        Procedure
    }

    public enum StoreZoneType
    {
        FormApplication
    }

    /// <summary>A list of names (data sources, tables, folders ...) as the server sends it.</summary>
    public class BPMObjectNameCollection : List<string>
    {
    }

    public static class NameCompare
    {
        /// <summary>
        /// True when both names are the same ignoring case and surrounding white space.
        /// Null counts as an empty name.
        /// </summary>
        public static bool EquName(string name1, string name2)
        {
            string a = (name1 ?? "").Trim();
            string b = (name2 ?? "").Trim();
            return String.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }
    }

    public class FlowDataColumn
    {
        public FlowDataColumn()
        {
        }

        public FlowDataColumn(string columnName)
        {
            ColumnName = columnName;
        }

        public string ColumnName { get; set; }

        /// <summary>The filter the user set for this column (usually a string "value" or "value|op").</summary>
        public object FilterValue { get; set; }

        /// <summary>The form field this column maps to.</summary>
        public string MapTo { get; set; }

        /// <summary>The .NET type of the column; null when unknown.</summary>
        public Type DataType { get; set; }

        internal bool HasSetting
        {
            get
            {
                bool hasFilter = FilterValue != null && !(FilterValue is string s && s.Length == 0);
                return hasFilter || !String.IsNullOrEmpty(MapTo);
            }
        }
    }

    public class FlowDataColumnCollection : List<FlowDataColumn>
    {
        public bool Contains(string columnName)
        {
            return Find(columnName) != null;
        }

        internal FlowDataColumn Find(string columnName)
        {
            foreach (FlowDataColumn column in this)
            {
                if (column != null && NameCompare.EquName(column.ColumnName, columnName))
                    return column;
            }
            return null;
        }
    }

    /// <summary>A set of columns: the parameters of a table, procedure or service object.</summary>
    public class FlowDataParams
    {
        private readonly FlowDataColumnCollection _columns = new FlowDataColumnCollection();

        public FlowDataColumnCollection Columns
        {
            get { return _columns; }
        }
    }

    public class FlowDataTable : FlowDataParams
    {
        public FlowDataTable()
        {
        }

        public FlowDataTable(string tableName)
        {
            TableName = tableName;
        }

        public string TableName { get; set; }
        public bool IsRepeatableTable { get; set; }
        public bool AllowAddRecord { get; set; }
        public string CKeyName { get; set; }
        public string CKeyValue { get; set; }
        public CreateRecordType CreateRecordType { get; set; }
        public string DataSourceName { get; set; }
        public FlowDataTable Filter { get; set; }
        public string MapTo { get; set; }
        public BPMObjectState State { get; set; }

        /// <summary>
        /// Copies the saved values (FilterValue and MapTo) of every column of <paramref name="table"/>
        /// into the column of this table with the same name. Columns this table lacks are ignored.
        /// </summary>
        public void MergeIn(FlowDataTable table)
        {
            if (table == null)
                return;

            foreach (FlowDataColumn source in table.Columns)
            {
                if (source == null)
                    continue;

                FlowDataColumn target = Columns.Find(source.ColumnName);
                if (target == null)
                    continue;

                target.FilterValue = source.FilterValue;
                target.MapTo = source.MapTo;
            }
        }

        /// <summary>Removes the columns that carry no setting (no filter value and no mapping).</summary>
        public void RemoveDefaultDefinedItems()
        {
            Columns.RemoveAll(column => column == null || !column.HasSetting);
        }
    }

    public class FlowDataSet
    {
        private readonly List<FlowDataTable> _tables = new List<FlowDataTable>();

        public List<FlowDataTable> Tables
        {
            get { return _tables; }
        }
    }
}
