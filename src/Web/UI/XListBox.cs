/*
 * Renders a list box inside the nested panel layout used by the form fields, and writes form
 * metadata as attributes on the outer container. Settings live in ViewState with defaults on read,
 * and the data source description is kept as a string and rebuilt into an XDataSource on each
 * access. Render builds a new ListBox and copies this control's selection, data-binding,
 * appearance and item settings onto it. It then renders only the outer panel, never the base list
 * box markup. The ITableNameService members expose the details held by XDataSource.
 */
using System;
using System.Web;
using System.Web.UI;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Security.Permissions;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Drawing.Design;
using XFormDesigner.Framework.Common;
using XFormDesigner.Framework.Data;
using XFormDesigner.Framework.UserInterface;
namespace XFormDesigner.Framework.Web.UI
{
    /// <summary>
    /// Design-time attributes make XDataBind the default property and attach the list box converter
    /// and the form control designer.
    /// </summary>
    [DefaultProperty("XDataBind")]
    [ToolboxData("<{0}:XListBox runat=server></{0}:XListBox>")]
    [TypeConverter(typeof(XListBoxConverter))]
    [Designer(typeof(XFormControlDesigner))]
    public class XListBox : System.Web.UI.WebControls.ListBox, ITableNameService
    {
        /// <summary>
        /// Calls Helper.RegisterEnv with the page on each prerender, before the base list box's
        /// prerender work.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            Helper.RegisterEnv(this.Page);

            base.OnPreRender(e);
        }

        #region Properties
        /// <summary>
        /// A missing or non-string value reads as an empty string, so the getter returns an empty
        /// string even after null is assigned.
        /// </summary>
        [DefaultValue("")]
        [YZWebCategory("Mobile")]
        public virtual string FieldName
        {
            get
            {
                if (ViewState["FieldName"] is string fieldName)
                    return fieldName;
                else
                    return string.Empty;
            }
            set
            {
                ViewState["FieldName"] = value;
            }
        }

        /// <summary>
        /// A missing key or any non-bool value reads as true. Render reads neither this flag nor
        /// FieldName.
        /// </summary>
        [DefaultValue(true)]
        [YZWebCategory("Mobile")]
        public virtual bool Visibility
        {
            get
            {
                object visible = ViewState["Visibility"];
                return visible is not bool ? true : (bool)visible;
            }
            set
            {
                ViewState["Visibility"] = value;
            }
        }


        [DefaultValue("")]
        [YZWebCategory("XForm")]
        [Editor(typeof(XBindEditor), typeof(UITypeEditor))]
        public virtual string XDataBind
        {
            get
            {
                object value = ViewState["XDataBind"];
                if (value is string)
                    return (string)value;
                else
                    return string.Empty;
            }
            set
            {
                ViewState["XDataBind"] = value;
            }
        }

        /// <summary>
        /// Only the string form is kept; each get wraps it in a new XDataSource, so a returned
        /// instance must be assigned back for edits to persist, and null is stored as an empty
        /// string. Render emits its ToString result as the XDataSource attribute when that is
        /// non-empty.
        /// </summary>
        [DefaultValue(typeof(XDataSource), "")]
        [YZWebCategory("XForm")]
        [Editor(typeof(XDataSourceEditor), typeof(UITypeEditor))]
        public virtual XDataSource XDataSource
        {
            get
            {
                return new XDataSource(ViewState["XDataSource"] as string);
            }
            set
            {
                ViewState["XDataSource"] = value == null ? string.Empty : value.ToString();
            }
        }

        /// <summary>
        /// Emitted as a ValueColumn container attribute only when non-empty. It is separate from
        /// the base DataValueField, which Render copies onto the inner list; DisplayColumn below
        /// relates to DataTextField in the same way.
        /// </summary>
        [DefaultValue("")]
        [YZWebCategory("XForm")]
        [Editor(typeof(XColumnNameEditor), typeof(UITypeEditor))]
        public string ValueColumn
        {
            get
            {
                if (ViewState["ValueColumn"] is string valueColumn)
                    return valueColumn;
                else
                    return string.Empty;
            }
            set
            {
                ViewState["ValueColumn"] = value;
            }
        }

        [DefaultValue("")]
        [YZWebCategory("XForm")]
        [Editor(typeof(XColumnNameEditor), typeof(UITypeEditor))]
        public string DisplayColumn
        {
            get
            {
                if (ViewState["DisplayColumn"] is string displayColumn)
                    return displayColumn;
                else
                    return string.Empty;
            }
            set
            {
                ViewState["DisplayColumn"] = value;
            }
        }

        /// <summary>
        /// The setter stores the re-serialized XKeyValueCollection form of the text, using the
        /// element and map-equals separators, so the getter returns the normalized string rather
        /// than the raw input.
        /// </summary>
        [DefaultValue("")]
        [YZWebCategory("XForm")]
        [Editor(typeof(XDataMapEditor), typeof(UITypeEditor))]
        public virtual string DataMap
        {
            get
            {
                if (ViewState["DataMap"] is string dataMap)
                    return dataMap;
                else
                    return string.Empty;
            }
            set
            {
                var kvs = new XKeyValueCollection(value, XKeyValueCollection.EleSplit, XKeyValueCollection.MapEquSplit);
                ViewState["DataMap"] = kvs.ToString(XKeyValueCollection.EleSplit, XKeyValueCollection.MapEquSplit, true);
            }
        }

        [DefaultValue("")]
        [YZWebCategory("XForm")]
        [Editor(typeof(XExpressEditor), typeof(UITypeEditor))]
        public virtual string Express
        {
            get
            {
                object value = ViewState["XFormExpress"];
                if (value is string)
                    return (string)value;
                else
                    return string.Empty;
            }
            set
            {
                ViewState["XFormExpress"] = value;
            }
        }

        [DefaultValue("")]
        [YZWebCategory("XForm")]
        [Editor(typeof(XExpressEditor), typeof(UITypeEditor))]
        public virtual string DisableExpress
        {
            get
            {
                object value = ViewState["DisableExpress"];
                if (value is string)
                    return (string)value;
                else
                    return string.Empty;
            }
            set
            {
                ViewState["DisableExpress"] = value;
            }
        }

        /// <summary>
        /// Written out only as an attribute; Render itself adds only yz-xform-field-disabled when
        /// Enabled is false.
        /// </summary>
        [DefaultValue("")]
        [YZWebCategory("XForm")]
        public virtual string DisableCssClass
        {
            get
            {
                object value = ViewState["DisableCssClass"];
                if (value is string)
                    return (string)value;
                else
                    return string.Empty;
            }
            set
            {
                ViewState["DisableCssClass"] = value;
            }
        }

        [DefaultValue("")]
        [YZWebCategory("XForm")]
        [Editor(typeof(XExpressEditor), typeof(UITypeEditor))]
        public virtual string HiddenExpress
        {
            get
            {
                object value = ViewState["HiddenExpress"];
                if (value is string)
                    return (string)value;
                else
                    return string.Empty;
            }
            set
            {
                ViewState["HiddenExpress"] = value;
            }
        }

        /// <summary>
        /// Defaults to true; false makes Render append yz-xform-field-notprint to the container's
        /// classes.
        /// </summary>
        [DefaultValue(true)]
        [YZWebCategory("XForm")]
        public virtual bool PrintOut
        {
            get
            {
                object printOut = ViewState["PrintOut"];
                return printOut is not bool ? true : (bool)printOut;
            }
            set
            {
                ViewState["PrintOut"] = value;
            }
        }

        /// <summary>
        /// The border properties are overridden only to show them in the property grid. Values pass
        /// straight to the base, and Render applies them to wrap rather than to the inner list.
        /// </summary>
        [Browsable(true)]
        public override System.Drawing.Color BorderColor
        {
            get
            {
                return base.BorderColor;
            }
            set
            {
                base.BorderColor = value;
            }
        }

        [Browsable(true)]
        public override BorderStyle BorderStyle
        {
            get
            {
                return base.BorderStyle;
            }
            set
            {
                base.BorderStyle = value;
            }
        }

        [Browsable(true)]
        public override Unit BorderWidth
        {
            get
            {
                return base.BorderWidth;
            }
            set
            {
                base.BorderWidth = value;
            }
        }

        /// <summary>
        /// Hidden from the grid, and the setter ignores its argument and stores Unit.Empty, so
        /// Height set through this property stays empty and Render gives the inner list
        /// height:auto.
        /// </summary>
        [Browsable(false)]
        public override Unit Height
        {
            get
            {
                return base.Height;
            }
            set
            {
                base.Height = Unit.Empty;
            }
        }

        /// <summary>
        /// An unset width reads as 100 pixels, e.g. a new control reports 100px; an explicit width
        /// passes through unchanged.
        /// </summary>
        public override Unit Width
        {
            get
            {
                Unit width = base.Width;
                if (width.IsEmpty)
                    width = new Unit(100, UnitType.Pixel);
                return width;
            }
            set
            {
                base.Width = value;
            }
        }
        #endregion

        /// <summary>
        /// The base list box output is replaced: the tree is cnt, wrap, content-wrap1,
        /// content-wrap2, an assist icon and a fresh ListBox, and only cnt is rendered. The
        /// container takes the control's UniqueID.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            Panel cnt = new Panel();
            cnt.CssClass = "yz-xform-field-cnt yz-xform-select-cnt yz-xform-listbox-cnt";

            cnt.Attributes.Add("XClass", "JalvaRen.Forms.Field.ListBox");

            //wrap
            Panel wrap = new Panel();
            cnt.Controls.Add(wrap);
            wrap.CssClass = "yz-xform-field-wrap";

            //content-wrap1
            Panel contentwrap1 = new Panel();
            wrap.Controls.Add(contentwrap1);
            contentwrap1.CssClass = "yz-xform-field-content-wrap1";

            //content-wrap2
            Panel contentwrap2 = new Panel();
            contentwrap1.Controls.Add(contentwrap2);
            contentwrap2.CssClass = "yz-xform-field-content-wrap2";

            //element.Assist
            Literal eleAssist = new Literal();
            contentwrap2.Controls.Add(eleAssist);
            eleAssist.Text = @"<i class=""yz-xform-field-ele-assist""></i>";

            ListBox lst = new ListBox();
            contentwrap2.Controls.Add(lst);
            lst.CssClass = "yz-xform-field-ele yz-xform-field-ele-trans yz-xform-field-ele-input yz-xform-field-ele-select";

            cnt.ID = this.UniqueID;

            if (!string.IsNullOrEmpty(this.XDataBind))
                cnt.Attributes.Add("XDataBind", this.XDataBind);

            if (!string.IsNullOrEmpty(this.XDataSource.ToString()))
                cnt.Attributes.Add("XDataSource", this.XDataSource.ToString());

            if (!string.IsNullOrEmpty(this.ValueColumn))
                cnt.Attributes.Add("ValueColumn", this.ValueColumn);

            if (!string.IsNullOrEmpty(this.DisplayColumn))
                cnt.Attributes.Add("DisplayColumn", this.DisplayColumn);

            if (!string.IsNullOrEmpty(this.DataMap))
                cnt.Attributes.Add("DataMap", this.DataMap);

            if (!string.IsNullOrEmpty(this.Express))
                cnt.Attributes.Add("Express", this.Express);

            if (!string.IsNullOrEmpty(this.DisableExpress))
                cnt.Attributes.Add("DisableExpress", this.DisableExpress);

            if (!string.IsNullOrEmpty(this.DisableCssClass))
                cnt.Attributes.Add("DisableCssClass", this.DisableCssClass);

            if (!string.IsNullOrEmpty(this.HiddenExpress))
                cnt.Attributes.Add("HiddenExpress", this.HiddenExpress);

            // Classes are added as notprint, then disabled, then the user CssClass, e.g. PrintOut
            // false, Enabled false and CssClass wide give yz-xform-field-cnt yz-xform-select-cnt
            // yz-xform-listbox-cnt yz-xform-field-notprint yz-xform-field-disabled wide.
            if (!this.PrintOut)
                cnt.CssClass += " yz-xform-field-notprint";

            //composition
            cnt.Height = this.Height;
            // When Height is empty, which assignments through this property always leave it, the
            // inner list gets height:auto.
            if (this.Height.IsEmpty)
                lst.Style[HtmlTextWriterStyle.Height] = "auto";

            // Width always has a value here, at least the 100 pixel default from the getter.
            cnt.Width = this.Width;
            lst.AppendDataBoundItems = this.AppendDataBoundItems;
            lst.CausesValidation = this.CausesValidation;

            // Only the container takes the control's ClientIDMode; the inner list keeps its own
            // default.
            cnt.ClientIDMode = this.ClientIDMode;

            if (!this.Enabled)
            {
                cnt.CssClass += " yz-xform-field-disabled";
                lst.Enabled = false;
            }

            cnt.EnableTheming = this.EnableTheming;

            lst.SelectionMode = this.SelectionMode;

            cnt.SkinID = this.SkinID;
            cnt.ToolTip = this.ToolTip;
            cnt.Visible = this.Visible;

            lst.AccessKey = this.AccessKey;
            lst.TabIndex = this.TabIndex;

            // The data-binding settings are copied so the inner list carries the same data source,
            // member, fields and text format as this control.
            lst.DataMember = this.DataMember;
            lst.DataSource = this.DataSource;
            lst.DataSourceID = this.DataSourceID;
            lst.DataTextField = this.DataTextField;
            lst.DataTextFormatString = this.DataTextFormatString;
            lst.DataValueField = this.DataValueField;

            wrap.BackColor = this.BackColor;
            wrap.BorderColor = this.BorderColor;
            wrap.BorderStyle = this.BorderStyle;
            wrap.BorderWidth = this.BorderWidth;

            if (!string.IsNullOrEmpty(this.CssClass))
                cnt.CssClass = cnt.CssClass + " " + this.CssClass;

            lst.Font.CopyFrom(this.Font);
            lst.ForeColor = this.ForeColor;
            lst.Rows = this.Rows;
            lst.Text = this.Text;

            // Items already on this control, declared or bound earlier, are added to the inner
            // list so they appear in the output.
            foreach (ListItem item in this.Items)
                lst.Items.Add(item);

            // Helper.GetStyleType sorts each inline style key: Standard, Padding and Margin keys
            // go to wrap, every other kind to cnt.
            foreach (string key in this.Style.Keys)
            {
                StyleType type = Helper.GetStyleType(key);

                if (type == StyleType.Standard ||
                    type == StyleType.Padding ||
                    type == StyleType.Margin)
                    wrap.Style.Add(key, this.Style[key]);
                else
                    cnt.Style.Add(key, this.Style[key]);
            }

            // Every attribute except style, matched without regard to case, goes to the container;
            // style entries were already split between wrap and cnt above.
            foreach (string key in this.Attributes.Keys)
            {
                if (string.Compare(key, "style", true) != 0)
                    cnt.Attributes.Add(key, this.Attributes[key]);
            }

            cnt.RenderControl(writer);
        }

        #region ITableNameService
        /// <summary>
        /// Each member here reads from a newly built XDataSource, so the values follow whatever
        /// string is in ViewState at the time of the call.
        /// </summary>
        string ITableNameService.DataSourceName
        {
            get
            {
                if (this.XDataSource == null)
                    return null;

                return this.XDataSource.DataSource;
            }
        }

        string ITableNameService.TableName
        {
            get
            {
                if (this.XDataSource == null)
                    return null;
                return this.XDataSource.TableName;
            }
        }

        string ITableNameService.ProcedureName
        {
            get
            {
                if (this.XDataSource == null)
                    return null;
                return this.XDataSource.ProcedureName;
            }
        }

        string ITableNameService.ESB
        {
            get
            {
                if (this.XDataSource == null)
                    return null;
                return this.XDataSource.ESB;
            }
        }
        #endregion
    }
}
