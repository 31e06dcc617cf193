/*
 * Defines a form-designer text box that renders not as a plain input but as a nested set of div
 * containers, built afresh on every Render, with the real TextBox inside. Its XForm settings are
 * kept in view state and written as attributes on the outer container for client-side script,
 * while ASP.NET styles and attributes are split between that container and an inner wrapper. When
 * a value-to-display lookup is configured, a second read-only box shows the display text and the
 * value box is hidden. LoadPostData reads the submitted value back into Text, and
 * ITableNameService exposes the lookup's source names.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Specialized;
using System.Drawing.Design;
using System.Web.UI.Design.WebControls;
using System.Web.UI.Design;

namespace XFormDesigner.Framework.Web.UI
{
    [
    DefaultProperty("XDataBind"),
    ToolboxData("<{0}:XTextBox BorderWidth=1 BorderColor=#DCDCDC runat=server></{0}:XTextBox>")
    ,
    TypeConverter(typeof(XTextBoxConverter)),
    Designer(typeof(XFormControlDesigner))
    ]
    public class XTextBox : TextBox,ITableNameService
    {
        protected override void OnPreRender(EventArgs e)
        {
            Helper.RegisterEnv(Page);

            base.OnPreRender(e);
        }

        [Framework.Common.YZWebCategory("Mobile")]
        [DefaultValue("")]
        public virtual string FieldName
        {
            get
            {
                string s = ViewState["FieldName"] as string;

                if (s != null)
                    return s;

                return String.Empty;
            }
            set
            {
                ViewState["FieldName"] = value;
            }
        }

        [Framework.Common.YZWebCategory("Mobile")]
        [DefaultValue(true)]
        public virtual bool Visibility
        {
            get
            {
                object o = ViewState["Visibility"];
                if (o is bool)
                    return (bool)o;

                return true;
            }
            set
            {
                ViewState["Visibility"] = value;
            }
        }

        [Framework.Common.YZWebCategory("XForm")]
        [DefaultValue("")]
        [EditorAttribute(typeof(UserInterface.XBindEditor), typeof(UITypeEditor))]
        public virtual String XDataBind
        {
            get
            {
                string s = ViewState["XDataBind"] as string;

                if (s != null)
                    return s;

                return String.Empty;
            }
            set
            {
                ViewState["XDataBind"] = value;
            }
        }

        [Framework.Common.YZWebCategory("XForm")]
        [DefaultValue("")]
        [EditorAttribute(typeof(Framework.UserInterface.XInputFormatEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public virtual string Format
        {
            get
            {
                // Kept under the view-state key XFormFormat; Express likewise uses XFormExpress.
                string s = ViewState["XFormFormat"] as string;

                if (s != null)
                    return s;

                return String.Empty;
            }
            set
            {
                ViewState["XFormFormat"] = value;
            }
        }

        [Framework.Common.YZWebCategory("XForm")]
        [DefaultValue(YZTextAlign.Left)]
        public virtual YZTextAlign TextAlign
        {
            get
            {
                object o = ViewState["TextAlign"];
                // Defaults to Left, and Render writes it as a text-align style on the visible box.
                if (o is YZTextAlign)
                    return (YZTextAlign)o;

                return YZTextAlign.Left;
            }
            set
            {
                ViewState["TextAlign"] = value;
            }
        }

        [Framework.Common.YZWebCategory("XForm")]
        [DefaultValue("")]
        [EditorAttribute(typeof(Framework.UserInterface.XExpressEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public virtual String Express
        {
            get
            {
                string s = ViewState["XFormExpress"] as string;

                if (s != null)
                    return s;

                return String.Empty;
            }
            set
            {
                ViewState["XFormExpress"] = value;
            }
        }

        [Framework.Common.YZWebCategory("XForm")]
        [DefaultValue(typeof(XValueToDisplayText), "")]
        public virtual XValueToDisplayText ValueToDisplayText
        {
            get
            {
                // Builds a new XValueToDisplayText from the stored string on every read, so
                // changing the returned object does not change the control. Assign the property to
                // store a change.
                return new XValueToDisplayText(ViewState["ValueToDisplayText"] as string);
            }
            set
            {
                string s;
                // A null assignment is stored as an empty string.
                if (value != null)
                    s = value.ToString();
                else
                    s = String.Empty;

                ViewState["ValueToDisplayText"] = s;
            }
        }


        [Framework.Common.YZWebCategory("XForm")]
        [DefaultValue("")]
        [EditorAttribute(typeof(Framework.UserInterface.XDataMapEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public virtual string DataMap
        {
            get
            {
                string s = ViewState["DataMap"] as string;

                if (s != null)
                    return s;
                return String.Empty;
            }
            set
            {
                // The map is parsed by the element and key/value separators and re-serialised with
                // the same separators, so view state holds XKeyValueCollection's output rather
                // than the raw text.
                XKeyValueCollection xkv = new XKeyValueCollection(value, XKeyValueCollection.EleSplit, XKeyValueCollection.MapEquSplit);
                ViewState["DataMap"] = xkv.ToString(
                    XKeyValueCollection.EleSplit,
                    XKeyValueCollection.MapEquSplit,
                    true
                    );
            }
        }

        [Framework.Common.YZWebCategory("XForm")]
        [DefaultValue("")]
        [EditorAttribute(typeof(Framework.UserInterface.XExpressEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public virtual string DisableExpress
        {
            get
            {
                string s = ViewState["DisableExpress"] as string;

                if (s != null)
                    return s;

                return String.Empty;
            }
            set
            {
                ViewState["DisableExpress"] = value;
            }
        }

        [Framework.Common.YZWebCategory("XForm")]
        [DefaultValue(DisableBehavior.Disable)]
        public virtual DisableBehavior DisableBehavior
        {
            get
            {
                object o = ViewState["DisableBehavior"];
                if (o is DisableBehavior)
                    return (DisableBehavior)o;

                return DisableBehavior.Disable;
            }
            set
            {
                ViewState["DisableBehavior"] = value;
            }
        }

        [Framework.Common.YZWebCategory("XForm")]
        [DefaultValue("")]
        public virtual string DisableCssClass
        {
            get
            {
                string s = ViewState["DisableCssClass"] as string;

                if (s != null)
                    return s;

                return String.Empty;
            }
            set
            {
                ViewState["DisableCssClass"] = value;
            }
        }

        [Framework.Common.YZWebCategory("XForm")]
        [DefaultValue("")]
        [EditorAttribute(typeof(Framework.UserInterface.XExpressEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public virtual string HiddenExpress
        {
            get
            {
                string s = ViewState["HiddenExpress"] as string;

                if (s != null)
                    return s;

                return String.Empty;
            }
            set
            {
                ViewState["HiddenExpress"] = value;
            }
        }

        /// <summary>
        /// Overridden only to place MaxLength in the XForm category; the value is still the base
        /// TextBox's.
        /// </summary>
        [Framework.Common.YZWebCategory("XForm")]
        public override int MaxLength
        {
            get
            {
                return base.MaxLength;
            }
            set
            {
                base.MaxLength = value;
            }
        }

        [Framework.Common.YZWebCategory("XForm")]
        public virtual double Min
        {
            get
            {
                object o = ViewState["XFormMin"];
                if (o is double)
                    return (double)o;

                return 0;
            }
            set
            {
                // Negative values throw ArgumentOutOfRangeException. Zero, which is also the value
                // read when nothing is set, is accepted.
                if (value < 0)
                    throw new ArgumentOutOfRangeException("value");

                ViewState["XFormMin"] = value;
            }
        }

        [Framework.Common.YZWebCategory("XForm")]
        public virtual double Max
        {
            get
            {
                object o = ViewState["XFormMax"];
                if (o is double)
                    return (double)o;

                return 0;
            }
            set
            {
                // Same rule as Min: negative values throw, and an unset value reads as 0.
                if (value < 0)
                    throw new ArgumentOutOfRangeException("value");

                ViewState["XFormMax"] = value;
            }
        }

        [Framework.Common.YZWebCategory("XForm")]
        public bool HiddenInput
        {
            get
            {
                // Reads as false when unset; when true, the end of Render hides the whole field at
                // run time.
                object o = ViewState["HiddenInput"];
                if (o is bool)
                    return (bool)o;

                return false;
            }
            set
            {
                ViewState["HiddenInput"] = value;
            }
        }

        [Framework.Common.YZWebCategory("XForm")]
        [DefaultValue(true)]
        public virtual bool PrintOut
        {
            get
            {
                object o = ViewState["PrintOut"];
                if (o is bool)
                    return (bool)o;

                return true;
            }
            set
            {
                ViewState["PrintOut"] = value;
            }
        }

        [Framework.Common.YZWebCategory("XForm")]
        [DefaultValue(true)]
        public virtual string PlaceHolder
        {
            get
            {
                string s = ViewState["PlaceHolder"] as string;

                if (s != null)
                    return s;

                return String.Empty;
            }
            set
            {
                ViewState["PlaceHolder"] = value;
            }
        }


        public override Unit Width
        {
            get
            {
                // An unset width reads as 100 pixels, and Render copies this value onto the outer
                // container.
                Unit w = base.Width;
                if (w.IsEmpty)
                    w = new Unit(100, UnitType.Pixel);

                return w;
            }
            set
            {
                base.Width = value;
            }
        }

        /// <summary>
        /// Builds a throw-away control tree and renders it instead of the base markup. The tree is
        /// cnt (the outer div with the client class and XForm attributes), then wrap (border and
        /// background), then split, wrap1 and wrap2, which holds an icon literal and the input box
        /// or boxes. The tree is rebuilt on every call and is not added to the page's control
        /// collection.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            Panel cnt = new Panel();

            cnt.CssClass = "yz-xform-field-cnt yz-xform-input-cnt yz-xform-textbox-cnt";
            // Multi-line and password modes append a mode-specific class to the container; for
            // example, a MultiLine box adds " yz-xform-textarea-cnt".
            if (TextMode == TextBoxMode.MultiLine)
                cnt.CssClass += " yz-xform-textarea-cnt";
            if (TextMode == TextBoxMode.Password)
                cnt.CssClass += " yz-xform-password-cnt";

            cnt.Attributes.Add("XClass", "JalvaRen.Forms.Field.TextBox");

            Panel wrap = new Panel();
            cnt.Controls.Add(wrap);
            wrap.CssClass = "yz-xform-field-wrap";

            Panel split = new Panel();
            wrap.Controls.Add(split);
            split.CssClass = "yz-xform-field-split-field";

            Panel wrap1 = new Panel();
            split.Controls.Add(wrap1);
            wrap1.CssClass = "yz-xform-field-content-wrap1";

            Panel wrap2 = new Panel();
            wrap1.Controls.Add(wrap2);
            wrap2.CssClass = "yz-xform-field-content-wrap2";

            Literal lit = new Literal();
            wrap2.Controls.Add(lit);
            // Icon placeholder rendered just before the input inside the innermost wrapper.
            lit.Text = "<i class=\"yz-xform-field-ele-assist\"></i>";

            TextBox tb = new TextBox();
            wrap2.Controls.Add(tb);

            tb.CssClass = "yz-xform-field-ele yz-xform-field-ele-trans yz-xform-field-ele-input";

            TextBox tbDisplay;
            // With a valid lookup, tb keeps the value and is hidden (in design mode it is not
            // rendered at all), while the read-only tbDisplay shows the display text. Otherwise
            // tbDisplay is tb itself, and every display setting below lands on the single visible
            // box.
            if (ValueToDisplayText.IsValid)
            {
                tbDisplay = new TextBox();
                wrap2.Controls.Add(tbDisplay);
                tb.Style.Add(HtmlTextWriterStyle.Display, "none");
                if (DesignMode)
                    tb.Visible = false;

                // The display box posts under its own key; LoadPostData reads only the value posted under UniqueID.
                tbDisplay.ID = UniqueID + IdSeparator + "dsp";
                tbDisplay.CssClass = "yz-xform-field-ele yz-xform-field-ele-trans yz-xform-field-ele-input yz-xform-field-ele-input-display";
                tbDisplay.ReadOnly = true;
            }
            else
            {
                tbDisplay = tb;
            }

            // The container, not the inner box, takes the control's UniqueID as its ID.
            cnt.ID = UniqueID;

            if (!String.IsNullOrEmpty(XDataBind))
                cnt.Attributes.Add("XDataBind", XDataBind);

            if (!String.IsNullOrEmpty(Format))
                cnt.Attributes.Add("Format", Format);

            if (TextAlign != YZTextAlign.Left)
                tbDisplay.Style.Add(HtmlTextWriterStyle.TextAlign, TextAlign.ToString());

            if (!String.IsNullOrEmpty(Express))
                cnt.Attributes.Add("Express", Express);

            if (ValueToDisplayText.IsValid)
                cnt.Attributes.Add("ValueToDisplayText", ValueToDisplayText.ToString());

            if (!String.IsNullOrEmpty(DataMap))
                cnt.Attributes.Add("DataMap", DataMap);

            if (!String.IsNullOrEmpty(DisableExpress))
                cnt.Attributes.Add("DisableExpress", DisableExpress);

            if (!String.IsNullOrEmpty(DisableCssClass))
                cnt.Attributes.Add("DisableCssClass", DisableCssClass);

            // Unlike the text settings, DisableBehavior, MaxLength, Min and Max are written even
            // at their defaults, for example Min="0".
            cnt.Attributes.Add("DisableBehavior", DisableBehavior.ToString());

            if (!String.IsNullOrEmpty(HiddenExpress))
                cnt.Attributes.Add("HiddenExpress", HiddenExpress);

            cnt.Attributes.Add("MaxLength", MaxLength.ToString());

            cnt.Attributes.Add("Min", Min.ToString());
            cnt.Attributes.Add("Max", Max.ToString());

            if (!PrintOut)
                cnt.CssClass += " yz-xform-field-notprint";

            // Height and Width go on the container. A multi-line box with no height set gets
            // height:auto on the visible box.
            cnt.Height = Height;
            if (TextMode == TextBoxMode.MultiLine)
            {
                if (Height.IsEmpty)
                    tbDisplay.Style[HtmlTextWriterStyle.Height] = "auto";
            }

            cnt.Width = Width;
            tbDisplay.Wrap = Wrap;

            tbDisplay.AccessKey = AccessKey;
            tbDisplay.TabIndex = TabIndex;
            // Background and border are applied to the wrapper rather than the input, so the
            // bordered area also encloses the icon literal.
            wrap.BackColor = this.BackColor;
            wrap.BorderColor = this.BorderColor;
            wrap.BorderStyle = this.BorderStyle;
            wrap.BorderWidth = this.BorderWidth;

            // Columns is applied only when there is a single box.
            if (tb == tbDisplay)
                tb.Columns = Columns;

            if (!String.IsNullOrEmpty(CssClass))
                cnt.CssClass += " " + CssClass;

            tbDisplay.Font.CopyFrom(this.Font);
            tbDisplay.ForeColor = this.ForeColor;
            // Value and post-back settings go to tb even when it is hidden, because tb carries
            // Text. Font, colour, placeholder, access key and tab settings go to the visible box.
            tb.Text = Text;
            tb.AutoCompleteType = AutoCompleteType;
            tb.AutoPostBack = AutoPostBack;
            tb.CausesValidation = CausesValidation;

            // The placeholder is written as a plain attribute on the visible box.
            if (!String.IsNullOrEmpty(PlaceHolder))
                tbDisplay.Attributes.Add("PlaceHolder", PlaceHolder);


            tbDisplay.Style.Add(HtmlTextWriterStyle.TextAlign, TextAlign.ToString());

            // Disabled takes precedence over ReadOnly. With Enabled false and
            // DisableBehavior.ReadOnly, the box stays enabled but read-only and the container gets
            // the read-only class; otherwise the box is disabled and gets the disabled class. A
            // non-empty DisableCssClass replaces either default, so "grey" yields "... grey"
            // instead of "... yz-xform-field-disabled".
            if (Enabled == false)
            {
                if (DisableBehavior == Framework.DisableBehavior.ReadOnly)
                {
                    cnt.CssClass += " " + (String.IsNullOrEmpty(DisableCssClass) ? "yz-xform-field-readonly" : DisableCssClass);
                    tbDisplay.ReadOnly = true;
                }
                else
                {
                    cnt.CssClass += " " + (String.IsNullOrEmpty(DisableCssClass) ? "yz-xform-field-disabled" : DisableCssClass);
                    tbDisplay.Enabled = false;
                }
            }
            else if (ReadOnly == true)
            {
                // An enabled but ReadOnly control gets the same read-only treatment as
                // DisableBehavior.ReadOnly.
                cnt.CssClass += " " + (String.IsNullOrEmpty(DisableCssClass) ? "yz-xform-field-readonly" : DisableCssClass);
                tbDisplay.ReadOnly = true;
            }

            tbDisplay.Rows = Rows;
            cnt.SkinID = SkinID;
            tb.TextMode = TextMode;
            // Both boxes share the text mode, so a password or multi-line lookup field keeps the
            // same input type for its value and its display.
            tbDisplay.TextMode = TextMode;
            if (TextMode == TextBoxMode.MultiLine)
                tbDisplay.CssClass += " yz-xform-field-ele-textarea";

            if (TextMode == TextBoxMode.Password)
                tbDisplay.CssClass += " yz-xform-field-ele-password";

            cnt.ToolTip = ToolTip;
            cnt.Visible = Visible;

            // Style entries are split by Helper.GetStyleType: standard, padding and margin styles
            // go to the bordered wrapper, and all others go to the outer container.
            foreach (string s in Style.Keys)
            {
                Framework.StyleType type = Helper.GetStyleType(s);
                if (type == StyleType.Standard || type == StyleType.Padding || type == StyleType.Margin)
                    wrap.Style.Add(s, Style[s]);
                else
                    cnt.Style.Add(s, Style[s]);
            }

            // The remaining attributes are copied to the container. A "style" key, matched
            // case-insensitively, is skipped because the styles were already distributed above.
            foreach (string s in Attributes.Keys)
            {
                if (String.Compare(s, "style", true) == 0)
                    continue;

                cnt.Attributes.Add(s, Attributes[s]);
            }

            // A hidden input still shows in the designer, with a dotted border; at run time the
            // container gets display:none.
            if (HiddenInput)
            {
                if (DesignMode)
                {
                    wrap.Style.Add("border-style", "dotted");
                }
                else
                    cnt.Style.Add(HtmlTextWriterStyle.Display, "none");
            }

            cnt.RenderControl(writer);
        }

        /// <summary>
        /// Both paths read the value posted under UniqueID. Returning true tells ASP.NET to raise
        /// the changed-data event afterwards.
        /// </summary>
        protected override bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            // With a display lookup the posted value, not its display text, becomes Text, and the
            // post is always reported as changed.
            if (!this.HiddenInput && ValueToDisplayText.IsValid)
            {
                Text = postCollection[this.UniqueID];

                return true;
            }

            // Without a lookup, or when HiddenInput is set, Text is updated only for a box that is
            // not read-only and whose posted value differs. A missing key yields null, which never
            // equals Text, so such a box then has Text set to null and reports a change.
            string pv = postCollection[this.UniqueID];
            if (ReadOnly == false && !Text.Equals(pv))
            {
                Text = pv;
                return true;
            }
            return false;
        }

        #region ITableNameService Members

        /// <summary>
        /// Each of these members forwards the matching name from ValueToDisplayText, which is
        /// rebuilt from view state on every read.
        /// </summary>
        string ITableNameService.DataSourceName
        {
            get
            {
                if (null == ValueToDisplayText)
                    return null;

                return ValueToDisplayText.DataSource;
            }
        }

        string ITableNameService.TableName
        {
            get
            {
                if (null == ValueToDisplayText)
                    return null;

                return ValueToDisplayText.TableName;
            }
        }

        string ITableNameService.ProcedureName
        {
            get
            {
                if (null == ValueToDisplayText)
                    return null;

                return ValueToDisplayText.ProcedureName;
            }
        }

        string ITableNameService.ESB
        {
            get
            {
                if (null == ValueToDisplayText)
                    return null;

                return ValueToDisplayText.ESB;
            }
        }

        #endregion
    }
}
