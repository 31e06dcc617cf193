using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BPM;
using BPM.Client;

namespace XFormDesigner.Framework.UserInterface
{
    /// <summary>
    /// Dialog for choosing and ordering the display columns of a data browser. The columns of
    /// the current value come first, checked and in their order; the other columns of the
    /// data source follow unchecked. Read Value after OK.
    /// </summary>
    public class XDisplayColumnsDlg : BPMDialogBase
    {
        private CheckedListBox _lstColumns;

        /// <summary>
        /// The value each column had in the value passed in (for example a width), written back
        /// by Value.
        /// </summary>
        private Dictionary<string, string> _columnValues = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// instance is the control being edited (an ITableDefineService or ITableNameService);
        /// value is its current display-column string and may be null.
        /// </summary>
        public XDisplayColumnsDlg(IXFormDesignerWebServerIdentity iWebServerIdentity, object instance, string value)
        {
            InitializeComponent();

            // The columns of the value are listed even when the schema cannot be loaded.
            XKeyValueCollection columns = new XKeyValueCollection(value, XKeyValueCollection.EleSplit, XKeyValueCollection.CssEquSplit);
            foreach (KeyValuePair<string, string> column in columns)
            {
                if (string.IsNullOrEmpty(column.Key) || _columnValues.ContainsKey(column.Key))
                    continue;

                _columnValues.Add(column.Key, column.Value);
                _lstColumns.Items.Add(column.Key, true);
            }

            // A failed server call is reported and the dialog opens with what was loaded.
            try
            {
                FlowDataTable schema = null;
                ITableDefineService tds = instance as ITableDefineService;
                ITableNameService tns = instance as ITableNameService;
                if (tds != null)
                {
                    schema = tds.GetDataSourceSchame(iWebServerIdentity);
                }
                if (schema == null && tns != null)
                {
                    schema = DesigntimeCommunication.GetDataSourceSchema(iWebServerIdentity, tns.DataSourceName, tns.TableName, tns.ProcedureName, tns.ESB);
                }

                if (schema != null)
                {
                    foreach (FlowDataColumn column in schema.Columns)
                    {
                        if (string.IsNullOrEmpty(column.ColumnName) || _columnValues.ContainsKey(column.ColumnName))
                            continue;

                        _columnValues.Add(column.ColumnName, null);
                        _lstColumns.Items.Add(column.ColumnName, false);
                    }
                }
            }
            catch (Exception e)
            {
                BPMException.Report(e);
            }
        }

        /// <summary>
        /// The checked columns in list order, each with the value it had before, in the form
        /// XDataBrowserButton.DisplayColumns stores.
        /// </summary>
        public string Value
        {
            get
            {
                XKeyValueCollection columns = new XKeyValueCollection();
                foreach (string name in _lstColumns.CheckedItems)
                {
                    string columnValue;
                    _columnValues.TryGetValue(name, out columnValue);
                    columns.Add(name, columnValue ?? string.Empty);
                }
                return columns.ToString(XKeyValueCollection.EleSplit, XKeyValueCollection.CssEquSplit, false);
            }
        }

        private void InitializeComponent()
        {
            _lstColumns = new CheckedListBox();

            _lstColumns.Name = "_lstColumns";
            _lstColumns.CheckOnClick = true;
            _lstColumns.IntegralHeight = false;
            _lstColumns.TabIndex = 0;

            InitDialog("XDisplayColumnsDlg", "Display Columns", _lstColumns, new Size(290, 360));
        }
    }
}
