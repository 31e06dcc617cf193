/*
 * Renders a text label as a nested set of panels instead of the base label's own markup, and
 * writes its form metadata as attributes on the outer container. Each setting lives in ViewState,
 * and each getter falls back to a default (empty string, true or Left) when the key is missing or
 * holds another type. Render reads those settings, builds a fresh control tree, copies the label's
 * appearance onto parts of that tree and renders only the outer panel. When the display mapping is
 * valid, a second label shows the text and the original element is hidden. The ITableNameService
 * members expose the data source details held by that mapping.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Security.Permissions;
using System.Drawing.Design;
using XFormDesigner.Framework.Common;
using XFormDesigner.Framework.Data;
using XFormDesigner.Framework.UserInterface;
namespace XFormDesigner.Framework.Web.UI
{
    /// <summary>
    /// Design-time attributes make XDataBind the default property in the property grid and give new
    /// toolbox instances the text Label; the converter and designer types add their own editing
    /// behaviour.
    /// </summary>
    [DefaultProperty("XDataBind")]
    [ToolboxData("<{0}:XLabel runat=server text=\"Label\"></{0}:XLabel>")]
    [TypeConverter(typeof(XLabelConverter))]
    [Designer(typeof(XFormControlDesigner))]
    public class XLabel : System.Web.UI.WebControls.Label, ITableNameService
    {
        /// <summary>
        /// Calls Helper.RegisterEnv with the hosting page on every prerender, before the base
        /// label's prerender work runs.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            Helper.RegisterEnv(this.Page);

            base.OnPreRender(e);
        }


        #region Properties
        /// <summary>
        /// The getter yields an empty string both when the key was never set and when it holds a
        /// non-string, so even after null is assigned callers get an empty string back.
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
        /// Stored under the ViewState key XFormFormat rather than Format, so code that reads
        /// ViewState directly must use that key; Render emits it as a Format attribute only when
        /// non-empty.
        /// </summary>
        [DefaultValue("")]
        [YZWebCategory("XForm")]
        [Editor(typeof(XInputFormatEditor), typeof(UITypeEditor))]
        public virtual string Format
        {
            get
            {
                object value = ViewState["XFormFormat"];
                if (value is string)
                    return (string)value;
                else
                    return string.Empty;
            }
            set
            {
                ViewState["XFormFormat"] = value;
            }
        }

        /// <summary>
        /// Left is the default and is never written out; any other value becomes a text-align style
        /// on the visible label, using the enum name as the value, e.g. Center gives
        /// text-align:Center.
        /// </summary>
        [DefaultValue(YZTextAlign.Left)]
        [YZWebCategory("XForm")]
        public virtual YZTextAlign TextAlign
        {
            get
            {
                object value = ViewState["TextAlign"];
                return value is YZTextAlign ? (YZTextAlign)value : YZTextAlign.Left;
            }
            set
            {
                ViewState["TextAlign"] = value;
            }
        }

        /// <summary>
        /// Stored under XFormExpress and emitted as the Express container attribute when non-empty;
        /// DisableExpress and HiddenExpress follow the same pattern under their own keys.
        /// </summary>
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
        /// Passed through only as a container attribute; Render does not apply this class itself,
        /// it only adds yz-xform-field-disabled when Enabled is false.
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
        /// ViewState keeps only the string form, and each get builds a new XValueToDisplayText from
        /// it, so edits to a returned object do not change the control until it is assigned back.
        /// Assigning null stores an empty string.
        /// </summary>
        [DefaultValue(typeof(XValueToDisplayText), "")]
        [YZWebCategory("XForm")]
        public virtual XValueToDisplayText ValueToDisplayText
        {
            get
            {
                return new XValueToDisplayText(ViewState["ValueToDisplayText"] as string);
            }
            set
            {
                ViewState["ValueToDisplayText"] = value == null ? string.Empty : value.ToString();
            }
        }

        /// <summary>
        /// The setter parses the incoming text into an XKeyValueCollection with the element and
        /// map-equals separators and stores the collection's re-serialized string, so the getter
        /// returns that normalized form rather than the exact text assigned.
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
        /// Hidden from the property grid and not read by Render; the shown text comes from the base
        /// Text property.
        /// </summary>
        [Browsable(false)]
        [DefaultValue("")]
        public virtual string Value
        {
            get
            {
                object value = ViewState["Value"];
                if (value is string)
                    return (string)value;
                else
                    return string.Empty;
            }
            set
            {
                ViewState["Value"] = value;
            }
        }
        #endregion

        /// <summary>
        /// The base label's Render is never called, so only the tree built here reaches the writer:
        /// cnt, wrap, content-wrap1, content-wrap2, then an assist icon and the label element.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            Panel cnt = new Panel();
            cnt.CssClass = "yz-xform-field-cnt yz-xform-label-cnt";

            cnt.Attributes.Add("XClass", "JalvaRen.Forms.Field.Label");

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

            //element
            Label element = new Label();
            contentwrap2.Controls.Add(element);
            element.CssClass = "yz-xform-field-ele yz-xform-field-label";

            Label label;
            // With a valid mapping, element keeps the raw text but is hidden with display:none and
            // a second label becomes the visible one; in design mode element is not rendered at
            // all. Otherwise label and element are the same object, so every later label setting
            // lands on element.
            if (ValueToDisplayText.IsValid)
            {
                label = new Label();
                contentwrap2.Controls.Add(label);

                element.Style.Add(HtmlTextWriterStyle.Display, "none");
                if (this.DesignMode)
                    element.Visible = false;

                // The display label's ID is the UniqueID, the separator and dsp, e.g. Label1 with
                // separator $ gives Label1$dsp.
                label.ID = this.UniqueID + this.IdSeparator + "dsp";
                label.CssClass = "yz-xform-field-ele yz-xform-field-ele-trans yz-xform-field-label yz-xform-field-label-display";
            }
            else
                label = element;

            // The outer container, not the inner label, carries the control's UniqueID.
            cnt.ID = this.UniqueID;

            if (!string.IsNullOrEmpty(this.XDataBind))
                cnt.Attributes.Add("XDataBind", this.XDataBind);

            if (!string.IsNullOrEmpty(this.Format))
                cnt.Attributes.Add("Format", this.Format);

            if (this.TextAlign != YZTextAlign.Left)
                label.Style.Add(HtmlTextWriterStyle.TextAlign, this.TextAlign.ToString());

            if (!string.IsNullOrEmpty(this.Express))
                cnt.Attributes.Add("Express", this.Express);

            if (!string.IsNullOrEmpty(this.DisableExpress))
                cnt.Attributes.Add("DisableExpress", this.DisableExpress);

            if (!string.IsNullOrEmpty(this.DisableCssClass))
                cnt.Attributes.Add("DisableCssClass", this.DisableCssClass);

            if (!string.IsNullOrEmpty(this.HiddenExpress))
                cnt.Attributes.Add("HiddenExpress", this.HiddenExpress);

            if (ValueToDisplayText.IsValid)
                cnt.Attributes.Add("ValueToDisplayText", ValueToDisplayText.ToString());

            if (!string.IsNullOrEmpty(this.DataMap))
                cnt.Attributes.Add("DataMap", this.DataMap);

            // Class order shapes the final string: notprint here, the user CssClass next, disabled
            // last, e.g. CssClass big, PrintOut false and Enabled false give yz-xform-field-cnt
            // yz-xform-label-cnt yz-xform-field-notprint big yz-xform-field-disabled.
            if (!this.PrintOut)
                cnt.CssClass += " yz-xform-field-notprint";

            //composition
            cnt.Height = this.Height;
            // Size goes on the outer container, background and border on wrap, and keyboard, font
            // and colour settings on the visible label.
            cnt.Width = this.Width;

            label.AccessKey = this.AccessKey;
            label.AssociatedControlID = this.AssociatedControlID;
            label.TabIndex = this.TabIndex;

            wrap.BackColor = this.BackColor;
            wrap.BorderColor = this.BorderColor;
            wrap.BorderStyle = this.BorderStyle;
            wrap.BorderWidth = this.BorderWidth;

            if (!string.IsNullOrEmpty(this.CssClass))
                cnt.CssClass = cnt.CssClass + " " + this.CssClass;

            label.Font.CopyFrom(this.Font);
            label.ForeColor = this.ForeColor;
            // In the designer an empty Text shows the control ID in brackets, e.g. ID Label1 gives
            // [Label1]; at run time the base Text is used as is, even when empty. The visible
            // label then receives the same text.
            element.Text = this.DesignMode && string.IsNullOrEmpty(base.Text) ? string.Format("[{0}]", this.ID) : base.Text;
            label.Text = element.Text;

            // Only the visible label is disabled; when a display label exists, the hidden element
            // keeps its enabled state.
            if (!this.Enabled)
            {
                cnt.CssClass += " yz-xform-field-disabled";
                label.Enabled = false;
            }

            cnt.EnableTheming = this.EnableTheming;
            cnt.SkinID = this.SkinID;
            cnt.ToolTip = this.ToolTip;
            cnt.Visible = this.Visible;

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

            // Every attribute except style, matched without regard to case, is copied to the
            // container; style is left out because its entries were already split between wrap and
            // cnt above.
            foreach (string key in this.Attributes.Keys)
            {
                if (string.Compare(key, "style", true) != 0)
                    cnt.Attributes.Add(key, this.Attributes[key]);
            }

            cnt.RenderControl(writer);
        }

        #region ITableNameService
        /// <summary>
        /// Each member here reads from a newly built ValueToDisplayText, so the values follow
        /// whatever mapping string is in ViewState at the time of the call.
        /// </summary>
        string ITableNameService.DataSourceName
        {
            get
            {
                if (this.ValueToDisplayText == null)
                    return null;

                return this.ValueToDisplayText.DataSource;
            }
        }

        string ITableNameService.TableName
        {
            get
            {
                if (this.ValueToDisplayText == null)
                    return null;
                return this.ValueToDisplayText.TableName;
            }
        }


        string ITableNameService.ProcedureName
        {
            get
            {
                if (this.ValueToDisplayText == null)
                    return null;
                return this.ValueToDisplayText.ProcedureName;
            }
        }

        string ITableNameService.ESB
        {
            get
            {
                if (this.ValueToDisplayText == null)
                    return null;
                return this.ValueToDisplayText.ESB;
            }
        }
        #endregion
    }
}
