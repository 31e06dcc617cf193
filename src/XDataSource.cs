using System;
using System.ComponentModel;
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace XFormDesigner.Framework
{
    /// <summary>
    /// Where a control's data comes from: a table or view, a stored procedure or an ESB object of a
    /// data source, with a filter string. Its string form is a JSON object of the members that are
    /// set, and "" when none is.
    /// </summary>
    [TypeConverter(typeof(XStringFormConverter))]
    public class XDataSource
    {
        public string DataSource { get; set; }
        public string TableName { get; set; }
        public string ProcedureName { get; set; }
        public string ESB { get; set; }
        public string Filter { get; set; }
        public bool PreventCache { get; set; }

        public XDataSource()
        {
        }

        /// <summary>
        /// Reads the string form; null or "" gives an empty data source.
        /// </summary>
        public XDataSource(string value)
        {
            if (String.IsNullOrEmpty(value))
                return;

            JObject jobj = JObject.Parse(value);
            DataSource = (string)jobj["DataSource"];
            TableName = (string)jobj["TableName"];
            ProcedureName = (string)jobj["ProcedureName"];
            ESB = (string)jobj["ESB"];
            Filter = (string)jobj["Filter"];
            PreventCache = (bool?)jobj["PreventCache"] ?? false;
        }

        /// <summary>
        /// The sixth argument has no member: no caller gives it a value.
        /// </summary>
        public XDataSource(string dataSource, string tableName, string procedureName, string esb, string filter, string reserved, bool preventCache)
        {
            DataSource = dataSource;
            TableName = tableName;
            ProcedureName = procedureName;
            ESB = esb;
            Filter = filter;
            PreventCache = preventCache;
        }

        public override string ToString()
        {
            JObject jobj = new JObject();
            AddIfSet(jobj, "DataSource", DataSource);
            AddIfSet(jobj, "TableName", TableName);
            AddIfSet(jobj, "ProcedureName", ProcedureName);
            AddIfSet(jobj, "ESB", ESB);
            AddIfSet(jobj, "Filter", Filter);
            if (PreventCache)
                jobj["PreventCache"] = true;

            return jobj.Count == 0 ? String.Empty : jobj.ToString(Newtonsoft.Json.Formatting.None);
        }

        private static void AddIfSet(JObject jobj, string name, string value)
        {
            if (!String.IsNullOrEmpty(value))
                jobj[name] = value;
        }
    }

    /// <summary>
    /// Converts a value type of this library from and to its string form, through the type's
    /// string constructor and ToString, for [DefaultValue], property grids and page markup.
    /// </summary>
    public class XStringFormConverter : TypeConverter
    {
        private Type _type;

        public XStringFormConverter(Type type)
        {
            _type = type;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
                return Activator.CreateInstance(_type, value);

            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
                return value == null ? String.Empty : value.ToString();

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
