/*
 * Server controls for a web form designer keep their settings in view state, return a default when
 * a key was never set, and turn those settings into HTML attributes on the rendered markup. Most
 * of the controls call a helper in pre-render ahead of the base pre-render: the validators call a
 * validator helper, and the others call one that registers the environment with the page. Several
 * render methods change a property for one render only and restore it in a finally block, so the
 * stored view state is left as it was. The image attachment builds its own nested panel tree at
 * render time and spreads the host control's style across that tree. The sign button picks a link
 * of the current process or post to decide which action it sends.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using XFormDesigner.Framework;
using XFormDesigner.Framework.Sys;
using XFormDesigner.Framework.Common;
using XFormDesigner.Framework.Service;
using BPM;
using BPM.Client;
using BPM.Resources;
using XFormDesigner.Framework.UserInterface;

namespace XFormDesigner.Framework.Web.UI
{
    /// <summary>
    /// Hyperlink field whose Render sets the URL to "#" or empty for the duration of the render and
    /// passes its label, empty-state label, value and popup size to the markup as attributes.
    /// </summary>
    [DefaultProperty("XDataBind")]
    [ValidationProperty("Text")]
    [ToolboxData("<{0}:XHistoryFormLink runat=server></{0}:XHistoryFormLink>")]
    [TypeConverter(typeof(XHistoryFormLinkConverter))]
    [Designer(typeof(XFormControlDesigner))]
    public class XHistoryFormLink : XHyperLink
    {
        protected override void OnPreRender(EventArgs e)
        {
            // Environment registration runs on each request before the base pre-render, so it
            // comes ahead of whatever the base class does in that phase.
            Helper.RegisterEnv(Page);
            base.OnPreRender(e);
        }

        [DefaultValue("")]
        [YZWebCategory("Mobile")]
        public override string FieldName
        {
            get
            {
                // An unset or non-string view-state entry reads as an empty string, so callers
                // never see null.
                string fieldName = ViewState["FieldName"] as string;
                return fieldName ?? string.Empty;
            }
            set
            {
                ViewState["FieldName"] = value;
            }
        }

        [DefaultValue(true)]
        [YZWebCategory("Mobile")]
        public override bool Visibility
        {
            get
            {
                object oValue = ViewState["Visibility"];
                // Defaults to true: an unset key is not a bool, so the first operand is already
                // true, and only an explicit false stored in view state turns it off.
                return !(oValue is bool) || (bool)oValue;
            }
            set
            {
                ViewState["Visibility"] = value;
            }
        }

        [DefaultValue("")]
        [YZWebCategory("XForm")]
        [Editor(typeof(XHistoryFormLinkTextEditor), typeof(UITypeEditor))]
        public override string Text
        {
            get
            {
                // A null or empty label is replaced on every read by the localized history-form
                // string, so the stored value stays blank while readers see the resource text.
                string text = base.Text;
                if (string.IsNullOrEmpty(text))
                    text = new UIStrings()["XFormControls.XHistoryFormLink.HistoryForm"];
                return text;
            }
            set
            {
                base.Text = value;
            }
        }

        [DefaultValue("")]
        [YZWebCategory("XForm")]
        public string EmptyText
        {
            get
            {
                // Same fallback as Text: a blank stored value reads as the localized empty-state
                // string, which Render shows when there is no Value.
                string text = ViewState["EmptyText"] as string;
                if (string.IsNullOrEmpty(text))
                    text = new UIStrings()["XFormControls.XHistoryFormLink.EmptyText"];
                return text;
            }
            set
            {
                ViewState["EmptyText"] = value; 
            }
        }

        [DefaultValue(-1)]
        [YZWebCategory("XForm")]
        public virtual int PopupWndWidth
        {
            get
            {
                object oValue = ViewState["PopupWndWidth"];
                // Returns -1 when never set or when a non-int was stored; Render writes the number
                // straight out as text, so an unset width is emitted as PopupWndWidth="-1".
                return (oValue is int) ? (int)oValue : -1;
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
                object oValue = ViewState["PopupWndHeight"];
                return (oValue is int) ? (int)oValue : -1;
            }
            set
            {
                ViewState["PopupWndHeight"] = value;
            }
        }

        [DefaultValue("")]
        [Browsable(false)]
        public virtual string Value
        {
            get
            {
                // Render uses this to choose between the normal label and the empty-state label;
                // it is hidden from the property grid and reads as empty when unset.
                string value = ViewState["Value"] as string;
                return value ?? string.Empty;
            }
            set
            {
                ViewState["Value"] = value;
            }
        }

        protected override string BaseCls
        {
            // Fixed class list this control gives the base hyperlink in place of the base one.
            get { return "yz-xform-field-cnt yz-xform-hyperlink-cnt yz-xform-hisformlink-cnt"; }
        }

        protected override string XClass
        {
            get { return "JalvaRen.Forms.Field.HistoryFormLink"; }
        }

        [DefaultValue("#")]
        [Browsable(false)]
        public string NavigateUrl
        {
            // Declared without override, this hides the base property so it drops out of the
            // property grid; both accessors only forward to the base property, which Render reads
            // and writes directly.
            get
            {
                return base.NavigateUrl;
            }
            set
            {
                base.NavigateUrl = value;
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // The configured URL is saved because the steps below overwrite it; the finally block
            // writes it back even if rendering throws, so the stored URL is unchanged after the
            // render.
            string oldNavigateUrl = base.NavigateUrl;

            try
            {
                base.NavigateUrl = "#";
                if (!DesignMode)
                {
                    // These attributes are added before Text is swapped below, so ActiveText
                    // carries the normal label. Example: Value "" with EmptyText "None" renders
                    // ActiveText as the usual label, Value as "", Text as "None" and no target
                    // URL.
                    Attributes.Add("ActiveText", Text);
                    Attributes.Add("EmptyText", EmptyText);
                    Attributes.Add("Value", Value);
                    Attributes.Add("PopupWndWidth", PopupWndWidth.ToString());
                    Attributes.Add("PopupWndHeight", PopupWndHeight.ToString());
                    if (string.IsNullOrEmpty(Value))
                    {
                        // With no value the link shows the empty-state label, and the URL is
                        // emptied so the hyperlink renders without an href.
                        Text = EmptyText;
                        base.NavigateUrl = "";
                    }
                }
                base.Render(writer);
            }
            finally
            {
                base.NavigateUrl = oldNavigateUrl;
            }
        }
    }

    /// <summary>
    /// Image attachment field rendered by hand: Render never calls the base, so the panel's own tag
    /// is not written; a freshly built panel tree carrying this control's settings is written
    /// instead.
    /// </summary>
    [DefaultProperty("XDataBind")]
    [ToolboxData("<{0}:XImageAttachment runat=server Width=112px Height=128px BorderColor=Gainsboro BorderStyle=Solid BorderWidth=3px></{0}:XImageAttachment>")]
    [TypeConverter(typeof(XImageAttachmentConverter))]
    [ValidationProperty("Text")]
    [Designer(typeof(XFormControlDesigner))]
    public class XImageAttachment : Panel, ITextControl
    {
        protected override void OnPreRender(EventArgs e)
        {
            Helper.RegisterEnv(Page);
            base.OnPreRender(e);
        }

        [DefaultValue("")]
        [YZWebCategory("Mobile")]
        public virtual string FieldName
        {
            get
            {
                string fieldName = ViewState["FieldName"] as string;
                return fieldName ?? string.Empty;
            }
            set
            {
                ViewState["FieldName"] = value;
            }
        }

        [DefaultValue(true)]
        [YZWebCategory("Mobile")]
        public virtual bool Visibility
        {
            get
            {
                object oValue = ViewState["Visibility"];
                return !(oValue is bool) || (bool)oValue;
            }
            set
            {
                ViewState["Visibility"] = value;
            }
        }

        [DefaultValue("")]
        [YZWebCategory("XForm")]
        [Editor(typeof(XBindEditor), typeof(UITypeEditor))]
        [Description("When a form contains multiple attachments,please bind each to a field(the field will save file names),otherwise leave it empty.")]
        public virtual string XDataBind
        {
            get
            {
                // Empty means unbound; Render emits the XDataBind attribute only when this is not
                // empty.
                string data = ViewState["XDataBind"] as string;
                return data ?? string.Empty;
            }
            set
            {
                ViewState["XDataBind"] = value;
            }
        }

        [DefaultValue(XImageDisplayStyle.AutoScale)]
        [YZWebCategory("XForm")]
        public virtual XImageDisplayStyle ImageDisplayStyle
        {
            get
            {
                // Falls back to AutoScale when unset or when a value of another type was stored;
                // Render writes the enum name, not its number.
                object value = ViewState["ImageDisplayStyle"];
                return (value is XImageDisplayStyle) ? (XImageDisplayStyle)value : XImageDisplayStyle.AutoScale;
            }
            set
            {
                ViewState["ImageDisplayStyle"] = value;
            }
        }

        [DefaultValue(typeof(XFileSize), "")]
        [YZWebCategory("XForm")]
        public virtual XFileSize MaximumFileSize
        {
            get
            {
                // When unset, each read returns a new XFileSize, so changing a member of that
                // result is not stored; assign a whole instance to keep it. Render writes the
                // attribute only when Size is above zero.
                object value = ViewState["MaximumFileSize"];
                return (value is XFileSize) ? value as XFileSize : new XFileSize();
            }
            set
            {
                ViewState["MaximumFileSize"] = value;
            }
        }

        [DefaultValue("")]
        [YZWebCategory("XForm")]
        [Editor(typeof(XExpressEditor), typeof(UITypeEditor))]
        public virtual string Express
        {
            get
            {
                // Stored under the view-state key XFormExpress rather than Express, while the
                // rendered attribute is still named Express.
                string value = ViewState["XFormExpress"] as string;
                return value ?? string.Empty;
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
                string value = ViewState["DisableExpress"] as string;
                return value ?? string.Empty;
            }
            set
            {
                ViewState["DisableExpress"] = value;
            }
        }

        [DefaultValue("")]
        [YZWebCategory("XForm")]
        public virtual string DisableCssClass
        {
            get
            {
                string value = ViewState["DisableCssClass"] as string;
                return value ?? string.Empty;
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
                string value = ViewState["HiddenExpress"] as string;
                return value ?? string.Empty;
            }
            set
            {
                ViewState["HiddenExpress"] = value;
            }
        }

        [DefaultValue(true)]
        [YZWebCategory("XForm")]
        public virtual bool PrintOut
        {
            get
            {
                object value = ViewState["PrintOut"];
                // Defaults to true; an explicit false adds the not-print class to the outer
                // container in Render.
                return !(value is bool) || (bool)value;
            }
            set
            {
                ViewState["PrintOut"] = value;
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // Builds outer > wrapper > content-wrap1 > content-wrap2, with the assist icon and the
            // image inside the innermost panel and the add/delete option bar as a second child of
            // wrapper. These panels exist only for this render and are never added to the page's
            // control tree.
            Panel outer = new Panel();
            
            outer.CssClass = "yz-xform-field-cnt yz-xform-imageattachment-cnt";
            if (DesignMode)
                outer.CssClass += " yz-xform-field-designtime";
            outer.Attributes.Add("XClass", "JalvaRen.Forms.Field.ImageAttachment");

            Panel wrapper = new Panel();
            outer.Controls.Add(wrapper);
            wrapper.CssClass = "yz-xform-field-wrap";

            Panel contentwrap1 = new Panel();
            wrapper.Controls.Add(contentwrap1);
            contentwrap1.CssClass = "yz-xform-field-content-wrap1";

            Panel contentwrap2 = new Panel();
            contentwrap1.Controls.Add(contentwrap2);
            contentwrap2.CssClass = "yz-xform-field-content-wrap2";

            Literal litAssist = new Literal();
            contentwrap2.Controls.Add(litAssist);
            litAssist.Text = "<i class=\"yz-xform-field-ele-assist\"></i>";

            System.Web.UI.WebControls.Image img = new System.Web.UI.WebControls.Image();
            contentwrap2.Controls.Add(img);
            img.CssClass = "yz-xform-field-ele yz-xform-field-ele-trans yz-xform-field-image yz-xform-field-imageattachment-image";
            // The image starts from a fixed inline data URI, so the tag has a source without a
            // separate request.
            img.ImageUrl = "data:image/gif;base64,R0lGODlhAQABAID/AMDAwAAAACH5BAEAAAAALAAAAAABAAEAAAICRAEAOw==";

            Literal lit = new Literal();
            wrapper.Controls.Add(lit);
            lit.Text = "<div class='yz-xform-field-imageattachment-opt-cnt'><div class='yz-xform-field-imageattachment-opt-action yz-xform-field-imageattachment-opt-add'></div><div class='yz-xform-field-imageattachment-opt-action yz-xform-field-imageattachment-opt-del'></div></div>";


            // The outer panel takes this control's UniqueID as its ID, so the written element can
            // be matched to this control.
            outer.ID = UniqueID;

            if (!string.IsNullOrEmpty(XDataBind))
                outer.Attributes.Add("XDataBind", XDataBind);

            outer.Attributes.Add("ImageDisplayStyle", ImageDisplayStyle.ToString());
            // A size of zero or less sends no MaximumFileSize attribute; a larger size is written
            // through XFileSize.ToString.
            if (MaximumFileSize.Size > 0)
                outer.Attributes.Add("MaximumFileSize", MaximumFileSize.ToString());

            if (!string.IsNullOrEmpty(Express))
                outer.Attributes.Add("Express", Express);
            if (!string.IsNullOrEmpty(DisableExpress))
                outer.Attributes.Add("DisableExpress", DisableExpress);
            if (!string.IsNullOrEmpty(DisableCssClass))
                outer.Attributes.Add("DisableCssClass", DisableCssClass);
            if (!string.IsNullOrEmpty(HiddenExpress))
                outer.Attributes.Add("HiddenExpress", HiddenExpress);
            if (!PrintOut)
                outer.CssClass += " yz-xform-field-notprint";
            
            // Size goes on the outer container while background and border go on the wrapper
            // below, so the border and background sit one level in from the sized element.
            outer.Height = Height;
            outer.Width = Width;

            // A disabled control gets the disabled class on its container and also disables the
            // image element itself.
            if (!Enabled)
            {
                outer.CssClass += " yz-xform-field-disabled";
                img.Enabled = false;
            }

            outer.EnableTheming = EnableTheming;
            outer.SkinID = SkinID;
            outer.ToolTip = ToolTip;
            outer.Visible = Visible;
            
            // Keyboard settings go to the image rather than to the container.
            img.AccessKey = AccessKey;
            img.TabIndex = TabIndex;

            wrapper.BackColor = BackColor;
            wrapper.BorderColor = BorderColor;
            wrapper.BorderStyle = BorderStyle;
            wrapper.BorderWidth = BorderWidth;
            // The host CssClass is appended after the fixed classes. Example: CssClass "photo" on
            // an enabled, printable control outside design mode gives "yz-xform-field-cnt
            // yz-xform-imageattachment-cnt photo".
            if (!string.IsNullOrEmpty(CssClass))
                outer.CssClass += ' ' + CssClass;

            // Font and text color are applied to the image element, not to the panels.
            img.Font.CopyFrom(Font);
            img.ForeColor = ForeColor;            

            // Style keys classed as Standard, Padding or Margin go to the inner wrapper, where the
            // border is drawn; all other keys, such as size and position, go to the outer
            // container.
            foreach (string strKey in Style.Keys)
            {
                StyleType styleType = Helper.GetStyleType(strKey);
                if (styleType == StyleType.Standard || styleType == StyleType.Padding || styleType == StyleType.Margin)
                    wrapper.Style.Add(strKey, Style[strKey]);
                else
                    outer.Style.Add(strKey, Style[strKey]);
            }

            // Every other attribute is copied to the outer container; the style key is skipped in
            // any letter case because the style entries were already split between outer and
            // wrapper above.
            foreach (string strKey in Attributes.Keys)
                if (string.Compare(strKey, "style", true) != 0)
                    outer.Attributes.Add(strKey, Attributes[strKey]);

            // Only the built tree is written; because base.Render is never called, this panel's
            // own tag and any child controls of this panel are not rendered.
            outer.RenderControl(writer);            
        }

        [Browsable(false)]
        [DefaultValue("")]
        [Category("Appearance")]
        public virtual string Text
        {
            get
            {
                // Backs ITextControl and the ValidationProperty attribute, so validators read this
                // value; it is empty when unset or when a non-string was stored.
                object text = ViewState["Text"];
                return (text is string) ? (string)text : string.Empty;
            }
            set
            {
                ViewState["Text"] = value;
            }
        }

    }

    /// <summary>
    /// Adds no behavior to XAttachments; only its toolbox markup differs, presetting a horizontal
    /// layout, a list of file types with their description, and full width.
    /// </summary>
    [ToolboxData("<{0}:XAttachments runat=server RepeatDirection='Horizontal' FileTypes='*.doc;*.docx;*.xls;*.xlsx;*.pdf;*.png;*.jpg;*.jpeg;*.gif' FileTypesDescription='Word,Excel,Pdf' width='100%'></{0}:XAttachments>")]
    public class XHorizAttachments : XAttachments
    {
    }

    /// <summary>
    /// Adds nothing to XPositionMap, so markup using this type name gets exactly the XPositionMap
    /// control.
    /// </summary>
    public class XPoistionMap : XPositionMap
    { }

    /// <summary>
    /// Button with fixed click behavior: client submit and client click script are forced off, and
    /// it renders with a print-button class in front of any configured class.
    /// </summary>
    [DefaultProperty("DisableExpress")]
    [ToolboxData("<{0}:XPrintButton runat=server></{0}:XPrintButton>")]
    [TypeConverter(typeof(XPrintButtonConverter))]
    public class XPrintButton : XButton
    {
        public XPrintButton()
        {
            // The label comes from localized resources in the constructor; values set later in
            // markup or code replace it.
            UIStrings langResources = new UIStrings();
            Text = langResources["XForm.Controls.XPrintButton.Text"];
        }

        protected override void OnPreRender(EventArgs e)
        {
            Helper.RegisterEnv(Page);
            base.OnPreRender(e);
        }

        [Browsable(false)]
        [DefaultValue(false)]
        public override bool ClientSubmit
        {
            get
            {
                // Always false, and the setter discards its value, so markup cannot turn client
                // submit on.
                return false;
            }
            set
            {
            }
        }

        [Browsable(false)]
        public override string OnClientClick
        {
            get
            {
                // Always empty, and the setter discards its value, so no custom client click
                // script can be attached.
                return "";
            }
            set
            {
            }
        }

        public override string XClass
        {
            get { return "JalvaRen.Forms.Field.PrintButton"; }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // CssClass is saved and restored in finally so the prefix applies to this render only
            // and does not pile up on the stored value. Example: CssClass "big" renders as
            // "yz-xform-field-printbutton big" and reads "big" again afterward; an empty class
            // renders just the prefix.
            string cssClass = CssClass;

            try
            {
                CssClass = "yz-xform-field-printbutton" + (string.IsNullOrEmpty(cssClass) ? "" : " " + cssClass);
                base.Render(writer);
            }
            finally
            {
                CssClass = cssClass;
            }
        }

    }

    /// <summary>
    /// Range validator that writes up to three expression attributes on its tag, each only when
    /// set, next to the standard validator attributes.
    /// </summary>
    [DefaultProperty("MinValueExpress")]
    [ToolboxData("<{0}:XRangeValidator ErrorMessage=\"RangeValidator\" ForeColor=\"Red\" Display=\"None\" Type=\"Double\" runat=server></{0}:XRangeValidator>")]
    [TypeConverter(typeof(XRangeValidatorConverter))]
    public class XRangeValidator : RangeValidator
    {
        [DefaultValue("")]
        [YZWebCategory("XForm")]
        [Editor(typeof(XExpressEditor), typeof(UITypeEditor))]
        public virtual string DisableExpress
        {
            get
            {
                string value = ViewState["DisableExpress"] as string;
                return value ?? string.Empty;
            }
            set
            {
                ViewState["DisableExpress"] = value;
            }
        }

        [DefaultValue("")]
        [YZWebCategory("XForm")]
        [Editor(typeof(XExpressEditor), typeof(UITypeEditor))]
        public virtual string MaxValueExpress
        {
            get
            {
                string value = ViewState["MaxValueExpress"] as string;
                return value ?? string.Empty;
            }
            set
            {
                ViewState["MaxValueExpress"] = value;
            }
        }

        [DefaultValue("")]
        [YZWebCategory("XForm")]
        [Editor(typeof(XExpressEditor), typeof(UITypeEditor))]
        public virtual string MinValueExpress
        {
            get
            {
                string value = ViewState["MinValueExpress"] as string;
                return value ?? string.Empty;
            }
            set
            {
                ViewState["MinValueExpress"] = value;
            }
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            #region AddAttribute
            
            // Custom attributes are queued before the base call, so they land on the same tag as
            // the standard validator attributes.
            if (!string.IsNullOrEmpty(DisableExpress))
                writer.AddAttribute("DisableExpress", DisableExpress);
            if (!string.IsNullOrEmpty(MaxValueExpress))
                writer.AddAttribute("MaxValueExpress", MaxValueExpress);
            if (!string.IsNullOrEmpty(MinValueExpress))
                writer.AddAttribute("MinValueExpress", MinValueExpress);
            
            #endregion

            base.AddAttributesToRender(writer);
        }

        protected override void OnPreRender(EventArgs e)
        {
            // The validator helper runs before the base pre-render; the other two validators here
            // follow the same order.
            Helper.ValidatorPreRender(Page);
            base.OnPreRender(e);
        }
    }

    /// <summary>
    /// Regular expression validator that adds a DisableExpress attribute only when one is set.
    /// </summary>
    [DefaultProperty("DisableExpress")]
    [ToolboxData("<{0}:XRegularExpressionValidator ErrorMessage=\"RegularExpressionValidator\" ForeColor=\"Red\" Display=\"None\" runat=server></{0}:XRegularExpressionValidator>")]
    [TypeConverter(typeof(XRegularExpressionValidatorConverter))]
    public class XRegularExpressionValidator : RegularExpressionValidator
    {
        [DefaultValue("")]
        [YZWebCategory("XForm")]
        [Editor(typeof(XExpressEditor), typeof(UITypeEditor))]
        public virtual string DisableExpress
        {
            get
            {
                string value = ViewState["DisableExpress"] as string;
                return value ?? string.Empty;
            }
            set
            {
                ViewState["DisableExpress"] = value;
            }
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            #region AddAttribute
            
            if (!string.IsNullOrEmpty(DisableExpress))
                writer.AddAttribute("DisableExpress", DisableExpress);

            #endregion

            base.AddAttributesToRender(writer);
        }

        protected override void OnPreRender(EventArgs e)
        {
            Helper.ValidatorPreRender(Page);
            base.OnPreRender(e);
        }
    }

    /// <summary>
    /// Required field validator that can carry DisableExpress and ValidationPart attributes, each
    /// written only when not empty.
    /// </summary>
    [DefaultProperty("DisableExpress")]
    [ToolboxData("<{0}:XRequiredFieldValidator ErrorMessage=\"RequiredFieldValidator\" ForeColor=\"Red\" Display=\"None\" runat=server></{0}:XRequiredFieldValidator>")]
    [TypeConverter(typeof(XRequiredFieldValidatorConverter))]
    public class XRequiredFieldValidator : RequiredFieldValidator
    {
        [DefaultValue("")]
        [YZWebCategory("XForm")]
        [Editor(typeof(XExpressEditor), typeof(UITypeEditor))]
        public virtual string DisableExpress
        {
            get
            {
                string value = ViewState["DisableExpress"] as string;
                return value ?? string.Empty;
            }
            set
            {
                ViewState["DisableExpress"] = value;
            }
        }

        [DefaultValue("")]
        [YZWebCategory("XForm")]
        public virtual string ValidationPart
        {
            get
            {
                string value = ViewState["ValidationPart"] as string;
                // The stored text is trimmed on read: "  A " yields "A", and a value of only
                // spaces yields empty, so no ValidationPart attribute is written for it.
                return value == null ? string.Empty : value.Trim();
            }
            set
            {
                ViewState["ValidationPart"] = value;
            }
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            #region AddAttribute
            
            if (!string.IsNullOrEmpty(DisableExpress))
                writer.AddAttribute("DisableExpress", DisableExpress);
            if (!string.IsNullOrEmpty(ValidationPart))
                writer.AddAttribute("ValidationPart", ValidationPart);

            #endregion

            base.AddAttributesToRender(writer);
        }

        protected override void OnPreRender(EventArgs e)
        {
            Helper.ValidatorPreRender(Page);
            base.OnPreRender(e);
        }
    }

    /// <summary>
    /// Sign button that, outside design mode, picks one link of the current process or post and
    /// writes that link's name, its validation group and the account to sign with as attributes;
    /// with no matching link it renders disabled.
    /// </summary>
    [DefaultProperty("AccountField")]
    [ToolboxData("<{0}:XSignButton runat=server Text='Sign'></{0}:XSignButton>")]
    [TypeConverter(typeof(XSignButtonConverter))]
    public class XSignButton : XBrowserButton, ITableDefineService
    {
        protected override void OnPreRender(EventArgs e)
        {
            Helper.RegisterEnv(Page);
            base.OnPreRender(e);
        }

        [DefaultValue("")]
        [YZWebCategory("XForm")]
        [Editor(typeof(XBindEditor), typeof(UITypeEditor))]
        public virtual string AccountField
        {
            get
            {
                string strAccountField = ViewState["AccountField"] as string;
                return strAccountField == null ? string.Empty : strAccountField;
            }
            set
            {
                ViewState["AccountField"] = value;
            }
        }

        [DefaultValue(XActionType.Default)]
        [YZWebCategory("XForm")]
        public virtual XActionType DoAction 
        {
            get
            {
                object oDoAction = ViewState["DoAction"];
                return (oDoAction is XActionType) ? (XActionType)oDoAction : XActionType.Default;
            }
            set 
            {
                ViewState["DoAction"] = value;
            }
        }

        [DefaultValue("")]
        [YZWebCategory("XForm")]
        public virtual string CustomActionName
        {
            get
            {
                string strValue = ViewState["CustomActionName"] as string;
                return strValue ?? string.Empty;
            }
            set
            {
                ViewState["CustomActionName"] = value;
            }
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            // Design mode writes only the base attributes and skips the context and link lookup
            // below.
            if (DesignMode)
            {
                base.AddAttributesToRender(writer);
                return;
            }

            // The collection stays empty when the context is neither a process nor a post, which
            // leads to the disabled path below.
            LinkCollection linkCollection = new LinkCollection();
            // The signed-in user name is read here but is only written when AccountField is empty.
            string strUserAccount = Page.User.Identity.Name;

            XFormContext context = XFormContext.Current;
            if (context.IsProcessModel)
            {
                linkCollection = context.ProcessInfo.Links;
            }
            else if (context.IsPostModel)
            {
                linkCollection = context.PostInfo.Links;
            }

            Link link = null;
            // The default action takes the first SendToNode link, otherwise the first link of any
            // kind. Example: links [Reject, Submit(SendToNode), Forward(SendToNode)] pick Submit;
            // [Reject, Agree] with no SendToNode pick Reject; no links leave null.
            if (DoAction == XActionType.Default)
            {
                foreach (Link value in linkCollection)
                {
                    if (value.ConditionType == TransConditionType.SendToNode)
                    {
                        link = value;
                        break;
                    }
                }
                if (link == null && linkCollection.Count > 0)
                    link = linkCollection[0];
            }
            else
            {
                foreach (Link value in linkCollection)
                {
                    // Any other action compares CustomActionName with each link's DisplayString
                    // through NameCompare.EquName; the first match wins, and with no match the
                    // link stays null, with no fallback to the first link.
                    if (NameCompare.EquName(value.DisplayString, CustomActionName))
                    {
                        link = value;
                        break;
                    }
                }
            }

            if (link == null)
            {
                // Enabled is cleared before the base call so the attributes it writes reflect the
                // disabled state; no action attributes are written in this case.
                Enabled = false;
                base.AddAttributesToRender(writer);
                return;
            }

            // The action is identified by the link's display string, with its validation group
            // written next to it.
            writer.AddAttribute("DoAction", link.DisplayString); 
            writer.AddAttribute("SignValidationGroup", link.ValidationGroup);
            // A bound account field takes precedence; only without one is the current user's name
            // written, so exactly one of the two attributes appears.
            if ( ! string.IsNullOrEmpty(AccountField) )
                writer.AddAttribute("AccountField", AccountField);
            else
                writer.AddAttribute("LoginUserAccount", strUserAccount);
            base.AddAttributesToRender(writer);
        }

        #region ITableDefineService Members

        /// <summary>
        /// Returns a new table named SignInfo with a single SignCode column; the identity argument
        /// is not used.
        /// </summary>
        FlowDataTable ITableDefineService.GetDataSourceSchame(IXFormDesignerWebServerIdentity iWebServerIdentity)
        {
            FlowDataTable table = new FlowDataTable("SignInfo");
            table.Columns.Add(new FlowDataColumn("SignCode"));
            return table;
        }

        /// <summary>
        /// Same one-column SignInfo shape as the schema, built fresh on each call and likewise
        /// ignoring the identity argument.
        /// </summary>
        FlowDataTable ITableDefineService.GetDataSourceParams(IXFormDesignerWebServerIdentity iWebServerIdentity)
        {
            FlowDataTable table = new FlowDataTable("SignInfo");
            table.Columns.Add(new FlowDataColumn("SignCode"));
            return table;
        }

        #endregion

    }
}
