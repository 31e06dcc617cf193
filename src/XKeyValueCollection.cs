using System;
using System.Collections.Generic;
using BPM.Client;

namespace XFormDesigner.Framework
{
    /// <summary>
    /// Ordered key/value pairs kept as one string, such as a data map "Name->Table.Name;Age->Table.Age"
    /// or a filter "Age->10|>=&amp;Name->abc". The separators are passed in, so the same class reads
    /// maps, filters and display columns.
    /// </summary>
    public class XKeyValueCollection : List<KeyValuePair<string, string>>
    {
        public const string EleSplit = ";";
        public const string FilterEleSplit = "&";
        public const string MapEquSplit = "->";
        public const string CssEquSplit = ":";

        public XKeyValueCollection()
        {
        }

        /// <summary>
        /// Keys and values are trimmed and an element without a value separator gives an empty value;
        /// empty elements and empty keys are skipped, so a null or empty string gives no pairs.
        /// </summary>
        public XKeyValueCollection(string value, string eleSplit, string equSplit)
        {
            if (String.IsNullOrEmpty(value))
                return;

            foreach (string ele in value.Split(new string[] { eleSplit }, StringSplitOptions.RemoveEmptyEntries))
            {
                int index = ele.IndexOf(equSplit);
                string key = (index == -1 ? ele : ele.Substring(0, index)).Trim();
                if (key.Length != 0)
                    Add(key, index == -1 ? String.Empty : ele.Substring(index + equSplit.Length).Trim());
            }
        }

        public void Add(string key, string value)
        {
            Add(new KeyValuePair<string, string>(key, value));
        }

        /// <summary>
        /// With removeEmptyValue a pair without a value is left out; without it the key is written
        /// alone, as display columns keep a column that has no width.
        /// </summary>
        public string ToString(string eleSplit, string equSplit, bool removeEmptyValue)
        {
            List<string> elements = new List<string>();
            foreach (KeyValuePair<string, string> pair in this)
            {
                if (!String.IsNullOrEmpty(pair.Value))
                    elements.Add(pair.Key + equSplit + pair.Value);
                else if (!removeEmptyValue)
                    elements.Add(pair.Key);
            }
            return String.Join(eleSplit, elements.ToArray());
        }

        /// <summary>
        /// One column a pair, named by the key, with the value in FilterValue, where the grids read
        /// saved values from.
        /// </summary>
        public FlowDataTable GetTable()
        {
            FlowDataTable table = new FlowDataTable();
            foreach (KeyValuePair<string, string> pair in this)
            {
                FlowDataColumn column = new FlowDataColumn(pair.Key);
                column.FilterValue = pair.Value;
                table.Columns.Add(column);
            }
            return table;
        }
    }
}
