/*
 * Renders an Excel-import button whose settings travel to the client as HTML attributes at run
 * time: title and data row positions, append mode, and popup window size. It also gives the form
 * designer a schema of spreadsheet-style columns. Each setting is kept in ViewState and falls back
 * to its default when it is unset or holds a value of another type. ColumnCount is not rendered;
 * it only decides how many lettered columns the designer schema lists. Render puts a prefixed CSS
 * class in place and restores the user's class in a finally block.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Drawing.Design;
using BPM;
using BPM.Client;
using XFormDesigner.Framework.Common;
using XFormDesigner.Framework.ControlHelper;

using XFormDesigner.Framework.UserInterface;
using System.ComponentModel;

namespace XFormDesigner.Framework.Web.UI
{
    [ToolboxData("<{0}:XExcelDataImportButton runat=server Width=\"60px\" text='Import'></{0}:XExcelDataImportButton>")]
    [TypeConverterAttribute(typeof(XExcelDataImportButtonConverter))]
    public class XExcelDataImportButton : XBrowserButton, ITableDefineService
    {
        #region ViewState Attributes

        public override string XClass
        {
            get
            {
                return "JalvaRen.Forms.Field.ExcelDataImportButton";
            }
        }

        [DefaultValue(5)]
        [YZWebCategory("XForm")]
        public virtual int ColumnCount
        {
            get
            {
                object v = ViewState["ColumnCount"];
                // An unset entry, or one not boxed as int, yields the default of 5.
                return (v is int) ? (int)v : 5;
            }
            set
            {
                ViewState["ColumnCount"] = value;
            }
        }

        [DefaultValue(1)]
        [YZWebCategory("XForm")]
        public virtual int TitleRowIndex
        {
            get
            {
                object v = ViewState["TitleRowIndex"];
                return (v is int) ? (int)v : 1;
            }
            set
            {
                ViewState["TitleRowIndex"] = value;
            }
        }

        [DefaultValue(2)]
        [YZWebCategory("XForm")]
        public virtual int DataRowIndex
        {
            get
            {
                object v = ViewState["DataRowIndex"];
                return (v is int) ? (int)v : 2;
            }
            set
            {
                ViewState["DataRowIndex"] = value;
            }
        }

        [DefaultValue(XAppendMode.RemoveEmptyRow)]
        [YZWebCategory("XForm")]
        public virtual XAppendMode AppendMode
        {
            get
            {
                object v = ViewState["AppendMode"];
                return (v is XAppendMode) ? (XAppendMode)v : XAppendMode.RemoveEmptyRow;
            }
            set
            {
                ViewState["AppendMode"] = value;
            }
        }

        [DefaultValue(-1)]
        [YZWebCategory("XForm")]
        public virtual int PopupWndWidth
        {
            get
            {
                object v = ViewState["PopupWndWidth"];
                // The -1 default is still rendered, as the string "-1"; no range check is made on
                // the size values.
                return (v is int) ? (int)v : -1;
            }
            set
            {
                ViewState["PopupWndWidth"] = value;
            }
        }

        [DefaultValue(-1)]
        [YZWebCategory("XForm")]
        public virtual int PopupWndHeight
        {
            get
            {
                object v = ViewState["PopupWndHeight"];
                return (v is int) ? (int)v : -1;
            }
            set
            {
                ViewState["PopupWndHeight"] = value;
            }
        }

        #endregion

        #region protected methods

        protected override void Render(HtmlTextWriter writer)
        {
            string cssclass = this.CssClass;

            try
            {
                if (!DesignMode)
                {
                    // At run time all five values are always written, defaults included, as their
                    // ToString forms.
                    this.Attributes.Add("TitleRowIndex", TitleRowIndex.ToString());
                    this.Attributes.Add("DataRowIndex", DataRowIndex.ToString());
                    // The enum name is written, e.g. "RemoveEmptyRow".
                    this.Attributes.Add("AppendMode", AppendMode.ToString());

                    this.Attributes.Add("PopupWndWidth", PopupWndWidth.ToString());
                    this.Attributes.Add("PopupWndHeight", PopupWndHeight.ToString());
                }

                CssClass = "yz-xform-field-excelimportbutton" + (string.IsNullOrEmpty(cssclass) ? "" : " " + cssclass);

                base.Render(writer);
            }
            finally
            {
                // Restores the user's class so that a later render does not add the prefix again,
                // even if base.Render throws.
                CssClass = cssclass;
            }
        }

        #endregion

        #region ITableDefineService Members

        /// <summary>
        /// Builds one column per ColumnCount entry, named like spreadsheet columns; a count of zero
        /// or less gives a table with no columns.
        /// </summary>
        FlowDataTable ITableDefineService.GetDataSourceSchame(IXFormDesignerWebServerIdentity iWebServerIdentity)
        {
            FlowDataTable table = new FlowDataTable("CustomTable");

            for (int index = 0; index < ColumnCount; index++)
            {
                // The letter comes from index modulo 26: index 0 gives A, 25 gives Z and 27 gives
                // B.
                char c = (char)('A' + index % 26);
                string name = c.ToString();

                // Indexes below 26 get no prefix. From 26 on, the prefix letter is index / 26 - 1,
                // so index 26 becomes AA, 51 becomes AZ and 52 becomes BA.
                int prefixIndex = index / 26 - 1;
                if (prefixIndex >= 0)
                    name = ((char)('A' + prefixIndex)).ToString() + name;

                table.Columns.Add(new FlowDataColumn(name));
            }

            return table;
        }

        FlowDataTable ITableDefineService.GetDataSourceParams(IXFormDesignerWebServerIdentity iWebServerIdentity)
        {
            // No parameter schema is offered for this button.
            return null;
        }

        #endregion
    }
}
