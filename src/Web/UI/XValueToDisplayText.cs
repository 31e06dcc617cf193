using System;
using System.ComponentModel;

namespace XFormDesigner.Framework.Web.UI
{
    /// <summary>
    /// The data source that turns a field's stored value into the text shown for it; the same
    /// string form as XDataSource.
    /// </summary>
    [TypeConverter(typeof(XStringFormConverter))]
    public class XValueToDisplayText : XDataSource
    {
        public XValueToDisplayText(string value) : base(value)
        {
        }

        /// <summary>
        /// True once a table, procedure or ESB object is named.
        /// </summary>
        public bool IsValid
        {
            get { return !String.IsNullOrEmpty(TableName + ProcedureName + ESB); }
        }
    }
}
