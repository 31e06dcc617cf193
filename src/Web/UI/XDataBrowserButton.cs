/*
 * A browse button that describes a data-source lookup to the browser. It writes the source,
 * display columns, multi-select flag, append mode and popup size as attributes, on top of the
 * DataMap and common attributes from its base classes. Through ITableNameService it exposes the
 * parts of the configured source. XDataSource is kept in ViewState as text and rebuilt on every
 * read, so a changed object must be assigned back to be kept. With CssClass "m", the stacked
 * Render calls output "yz-xform-field-button yz-xform-field-browserbutton
 * yz-xform-field-databrowserbutton m".
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Drawing.Design;
using XFormDesigner.Framework.Common;
using XFormDesigner.Framework.UserInterface;

namespace XFormDesigner.Framework.Web.UI
{
    [
     ToolboxData("<{0}:XDataBrowserButton runat=server Width=\"21px\"></{0}:XDataBrowserButton>"),
     TypeConverter(typeof(XDataBrowserButtonConverter))
    ]
    public class XDataBrowserButton : XBrowserButton, ITableNameService
    {
        public override string XClass
        {
            // Overrides only the getter; the inherited setter still ignores values, so Render
            // always writes this string as XClass.
            get { return "JalvaRen.Forms.Field.DataBrowserButton"; }
        }

        [
        DefaultValue(true),
        YZWebCategory("Mobile")
        ]
        public virtual bool Visibility
        {
            get
            {
                object value = ViewState["Visibility"];
                return (!(value is bool) || (bool)value);
            }
            set
            {
                ViewState["Visibility"] = value;
            }
        }

        [
        DefaultValue(typeof(XDataSource), ""),
        YZWebCategory("XForm"),
        Editor(typeof(XDataSourceEditor), typeof(UITypeEditor)),
        ]
        public virtual XDataSource XDataSource
        {
            // Builds a new XDataSource from the stored text on every access. When nothing is
            // stored, null is passed to its constructor.
            get { return new XDataSource(ViewState["XDataSource"] as string); }
            set
            {
                // A null source is stored as an empty string.
                string str;
                if (value != null)
                    str = value.ToString();
                else
                    str = String.Empty;

                ViewState["XDataSource"] = str;
            }
        }

        [
        DefaultValue(""),
        YZWebCategory("XForm"),
        Editor(typeof(XDisplayColumnsEditor), typeof(UITypeEditor)),
        ]
        public virtual string DisplayColumns
        {
            get
            {
                string value = ViewState["DisplayColumns"] as string;
                if (value != null) return value;
                else return String.Empty;
            }
            set
            {
                // Re-serialized with CssEquSplit as the pair separator, unlike DataMap, so the
                // stored text is normalized to that form.
                XKeyValueCollection columns = new XKeyValueCollection(value, XKeyValueCollection.EleSplit, XKeyValueCollection.CssEquSplit);
                ViewState["DisplayColumns"] = columns.ToString(XKeyValueCollection.EleSplit, XKeyValueCollection.CssEquSplit, false);
            }
        }

        [DefaultValue(false)]
        [YZWebCategory("XForm")]
        public virtual bool MultiSelect
        {
            get
            {
                object value = ViewState["MultiSelect"];
                // A missing value reads as false.
                return (value is bool && (bool)value);
            }
            set
            {
                ViewState["MultiSelect"] = value;
            }
        }

        [DefaultValue(XAppendMode.RemoveEmptyRow)]
        [YZWebCategory("XForm")]
        public virtual XAppendMode AppendMode
        {
            get
            {
                object value = ViewState["AppendMode"];
                // A missing value, or anything that is not an XAppendMode, falls back to
                // RemoveEmptyRow.
                if (value is XAppendMode) return (XAppendMode)value;
                return XAppendMode.RemoveEmptyRow;
            }
            set { ViewState["AppendMode"] = value; }
        }

        /// <summary>
        /// The default, -1, is also the getter's fallback.
        /// </summary>
        [DefaultValue(-1)]
        [YZWebCategory("XForm")]
        public virtual int PopupWndWidth
        {
            get
            {
                object value = ViewState["PopupWndWidth"];
                if (value is int) return (int)value;
                return -1;
            }
            set { ViewState["PopupWndWidth"] = value; }
        }

        [DefaultValue(-1)]
        [YZWebCategory("XForm")]
        public virtual int PopupWndHeight
        {
            get
            {
                object value = ViewState["PopupWndHeight"];
                if (value is int) return (int)value;
                return -1;
            }
            set { ViewState["PopupWndHeight"] = value; }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            string cssClass = CssClass;

            try
            {
                if (!DesignMode)
                {
                    // Uses the text of a freshly rebuilt object; an empty serialization writes no
                    // attribute.
                    if (!String.IsNullOrEmpty(XDataSource.ToString()))
                        Attributes.Add("XDataSource", XDataSource.ToString());

                    if (!String.IsNullOrEmpty(DisplayColumns))
                        Attributes.Add("DisplayColumns", DisplayColumns);

                    // Written only when true, as the text "True".
                    if (MultiSelect)
                        Attributes.Add("MultiSelect", MultiSelect.ToString());

                    // Always written, even at defaults. For example, unset values give AppendMode
                    // "RemoveEmptyRow", PopupWndWidth "-1" and PopupWndHeight "-1".
                    Attributes.Add("AppendMode", AppendMode.ToString());
                    Attributes.Add("PopupWndWidth", PopupWndWidth.ToString());
                    Attributes.Add("PopupWndHeight", PopupWndHeight.ToString());
                }

                // Added first in the Render chain, so the base classes place their own prefixes in
                // front of this one.
                CssClass = "yz-xform-field-databrowserbutton" + (String.IsNullOrEmpty(cssClass) ? "" : " " + cssClass);

                base.Render(writer);
            }
            finally
            {
                CssClass = cssClass;
            }
        }

        /// <summary>
        /// Explicit interface members, reachable only through an ITableNameService reference. Each
        /// one reads one part of a newly rebuilt XDataSource.
        /// </summary>
        string ITableNameService.DataSourceName
        {
            get
            {
                if (XDataSource == null)
                    return null;

                return XDataSource.DataSource;
            }
        }

        string ITableNameService.TableName
        {
            get
            {
                if (XDataSource == null)
                    return null;

                return XDataSource.TableName;
            }
        }

        string ITableNameService.ProcedureName
        {
            get
            {
                if (XDataSource == null)
                    return null;

                return XDataSource.ProcedureName;
            }
        }

        string ITableNameService.ESB
        {
            get
            {
                if (XDataSource == null)
                    return null;

                return XDataSource.ESB;
            }
        }
    }
}
