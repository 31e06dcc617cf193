/*
 * A hyperlink whose Render replaces the standard anchor output with nested divs: an outer
 * container carrying form settings as attributes and CSS classes, a wrap, two content wraps, an
 * empty marker element, and finally the anchor. Settings come from the ViewState-backed properties
 * below plus the inherited NavigateUrl, Target and Text. Each render builds a new tree and writes
 * it directly. The container's starting class list and XClass value come from the virtual BaseCls
 * and XClass, so a derived control can reuse this rendering under other names.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using XFormDesigner.Framework;
using XFormDesigner.Framework.Common;
using XFormDesigner.Framework.UserInterface;

namespace XFormDesigner.Framework.Web.UI
{
    [
    DefaultProperty("XDataBind"),
    ToolboxData("<{0}:XHyperLink runat=server Target=\"_blank\">HyperLink</{0}:XHyperLink>"),
    TypeConverter(typeof(Web.UI.XHyperLinkConverter)),
    Designer(typeof(XFormControlDesigner))
    ]
    public class XHyperLink : HyperLink
    {
        /// <summary>
        /// Helper.RegisterEnv is called before the base pre-render step, so its registration on the
        /// page precedes Render.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            Helper.RegisterEnv(this.Page);
            base.OnPreRender(e);
        }

        #region Mobile Properties
        [DefaultValue(""), XFormDesigner.Framework.Common.YZWebCategory("Mobile")]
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

        /// <summary>
        /// Separate from the inherited Visible and not read by Render; it reads as true when unset
        /// or not a bool.
        /// </summary>
        [DefaultValue(true), XFormDesigner.Framework.Common.YZWebCategory("Mobile")]
        public virtual bool Visibility
        {
            get
            {
                object o = ViewState["Visibility"];
                if (!(o is bool))
                    return true;
                return (bool)o;
            }
            set
            {
                ViewState["Visibility"] = value;
            }
        }
        #endregion

        /// <summary>
        /// Gets or sets the path to the data source data element.
        /// </summary>
        [
        DefaultValue(""),
        XFormDesigner.Framework.Common.YZWebCategory("XForm"),
        Editor(typeof(XBindEditor), typeof(System.Drawing.Design.UITypeEditor))
        ]
        public virtual string XDataBind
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

        /// <summary>
        /// Reads as Left when unset. Render adds a text-align style to the anchor only for other
        /// values, using the enum name as the CSS value.
        /// </summary>
        [
        DefaultValue(YZTextAlign.Left),
        XFormDesigner.Framework.Common.YZWebCategory("XForm")
        ]
        public virtual YZTextAlign TextAlign
        {
            get
            {
                object o = ViewState["TextAlign"];
                if (o is YZTextAlign)
                    return (YZTextAlign)o;
                return YZTextAlign.Left;
            }
            set
            {
                ViewState["TextAlign"] = value;
            }
        }

        /// <summary>
        /// The ViewState key is "XFormExpress", the same key XAttachments.Express uses.
        /// </summary>
        [
        DefaultValue(""),
        XFormDesigner.Framework.Common.YZWebCategory("XForm"),
        Editor(typeof(XExpressEditor), typeof(System.Drawing.Design.UITypeEditor))
        ]
        public virtual string Express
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

        [
        DefaultValue(""),
        XFormDesigner.Framework.Common.YZWebCategory("XForm"),
        Editor(typeof(XExpressEditor), typeof(System.Drawing.Design.UITypeEditor))
        ]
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

        [
        DefaultValue(""),
        XFormDesigner.Framework.Common.YZWebCategory("XForm")
        ]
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

        [
        DefaultValue(""),
        XFormDesigner.Framework.Common.YZWebCategory("XForm"),
        Editor(typeof(XExpressEditor), typeof(System.Drawing.Design.UITypeEditor))
        ]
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
        /// When false, the container gets yz-xform-field-notprint; unset reads as true and adds
        /// nothing.
        /// </summary>
        [
        DefaultValue(true),
        XFormDesigner.Framework.Common.YZWebCategory("XForm")
        ]
        public virtual bool PrintOut
        {
            get
            {
                object o = ViewState["PrintOut"];
                if (!(o is bool))
                    return true;
                return (bool)o;
            }
            set
            {
                ViewState["PrintOut"] = value;
            }
        }

        #region Overriders

        /// <summary>
        /// The container's starting class list; Render appends further classes to it, each with a
        /// leading space.
        /// </summary>
        protected virtual string BaseCls
        {
            get { return "yz-xform-field-cnt yz-xform-hyperlink-cnt"; }
        }

        /// <summary>
        /// The value written to the container's XClass attribute.
        /// </summary>
        protected virtual string XClass
        {
            get { return "JalvaRen.Forms.Field.HyperLink"; }
        }

        /// <summary>
        /// The tree is built first, then settings are applied to its panels and to the anchor, and
        /// RenderControl on the container is the last step. The inherited HyperLink rendering is
        /// never called.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            #region XHyperLink

            Panel HyperLinkCnt = new Panel();
            HyperLinkCnt.CssClass = BaseCls;
            HyperLinkCnt.Attributes.Add("XClass", XClass);

            Panel HyperLinkWrap = new Panel();
            HyperLinkCnt.Controls.Add(HyperLinkWrap);
            HyperLinkWrap.CssClass = "yz-xform-field-wrap";

            Panel HyperLinkContentWrap1 = new Panel();
            HyperLinkWrap.Controls.Add(HyperLinkContentWrap1);
            HyperLinkContentWrap1.CssClass = "yz-xform-field-content-wrap1";

            Panel HyperLinkContentWrap2 = new Panel();
            HyperLinkContentWrap1.Controls.Add(HyperLinkContentWrap2);
            HyperLinkContentWrap2.CssClass = "yz-xform-field-content-wrap2";

            // An empty <i> placed before the anchor in the innermost wrap; it holds no content.
            Literal eleAssist = new Literal();
            HyperLinkContentWrap2.Controls.Add(eleAssist);
            eleAssist.Text = @"<i class=""yz-xform-field-ele-assist""></i>";

            HyperLink HyperLinkEle = new HyperLink();
            HyperLinkContentWrap2.Controls.Add(HyperLinkEle);
            HyperLinkEle.CssClass = "yz-xform-field-ele yz-xform-field-ele-trans yz-xform-field-hyperlink";
            #endregion

            #region attributes

            HyperLinkCnt.ID = this.UniqueID;

            if (!string.IsNullOrEmpty(XDataBind))
                HyperLinkCnt.Attributes.Add("XDataBind", XDataBind);

            if (this.TextAlign != YZTextAlign.Left)
                HyperLinkEle.Style.Add(HtmlTextWriterStyle.TextAlign, TextAlign.ToString());

            if (!string.IsNullOrEmpty(Express))
                HyperLinkCnt.Attributes.Add("Express", Express);

            if(!string.IsNullOrEmpty(DisableExpress))
                HyperLinkCnt.Attributes.Add("DisableExpress", DisableExpress);

            if (!string.IsNullOrEmpty(DisableCssClass))
                HyperLinkCnt.Attributes.Add("DisableCssClass", DisableCssClass);

            if (!string.IsNullOrEmpty(HiddenExpress))
                HyperLinkCnt.Attributes.Add("HiddenExpress", HiddenExpress);

            if(!PrintOut)
                HyperLinkCnt.CssClass += " yz-xform-field-notprint";

            // Unlike XAttachments, Height is honoured here and goes to the outer container
            // together with Width.
            HyperLinkCnt.Height = Height;
            HyperLinkCnt.Width = this.Width;

            HyperLinkEle.NavigateUrl = this.NavigateUrl;
            // An empty NavigateUrl still renders the anchor, but disabled, with the notaviliable
            // class on the container. This check and the Enabled check below both set Enabled to
            // false and neither resets it, so either condition alone disables the link.
            if (string.IsNullOrEmpty(NavigateUrl))
            {
                HyperLinkCnt.CssClass += " yz-xform-field-notaviliable";
                HyperLinkEle.Enabled = false;
            }
            HyperLinkEle.Target = this.Target;

            HyperLinkCnt.ClientIDMode = this.ClientIDMode;

            if (!Enabled)
            {
                HyperLinkCnt.CssClass += " yz-xform-field-disabled";
                HyperLinkEle.Enabled = false;
            }

            HyperLinkCnt.EnableTheming = base.EnableTheming;
            HyperLinkCnt.SkinID = base.SkinID;
            HyperLinkCnt.ToolTip = this.ToolTip;
            HyperLinkCnt.Visible = this.Visible;
            // Access key and tab index go to the anchor rather than the container, so they apply
            // to the focusable link.
            HyperLinkEle.AccessKey = this.AccessKey;
            HyperLinkEle.TabIndex = this.TabIndex;

            HyperLinkWrap.BackColor = BackColor;
            HyperLinkWrap.BorderColor = BorderColor;
            HyperLinkWrap.BorderStyle = BorderStyle;
            HyperLinkWrap.BorderWidth = BorderWidth;
            // Classes build up in code order. For example, with PrintOut false, an empty URL, the
            // control disabled and CssClass 'x', the result is 'yz-xform-field-cnt
            // yz-xform-hyperlink-cnt yz-xform-field-notprint yz-xform-field-notaviliable
            // yz-xform-field-disabled x'.
            if (!string.IsNullOrEmpty(CssClass))
                HyperLinkCnt.CssClass += " " + CssClass;
            // Font and ForeColor are applied to the anchor itself, not to the container.
            HyperLinkEle.Font.CopyFrom(Font);
            HyperLinkEle.ForeColor = ForeColor;

            // In design mode an empty Text is replaced by the ID in brackets, so ID "HyperLink1"
            // shows as "[HyperLink1]"; at run time Text is used as is, even when empty.
            HyperLinkEle.Text = this.DesignMode && String.IsNullOrEmpty(Text) ? string.Format("[{0}]", this.ID) : Text;
            // Style keys are split between two panels. Standard, padding and margin styles go to
            // the inner wrap, and everything else (size, position) goes to the outer container.
            foreach (string key in Style.Keys)
            {
                StyleType styleType = Helper.GetStyleType(key);
                if (styleType == StyleType.Standard || styleType == StyleType.Padding || styleType == StyleType.Margin)
                    HyperLinkWrap.Style.Add(key, Style[key]);
                else
                    HyperLinkCnt.Style.Add(key, Style[key]);
            }

            // Every attribute except "style" is copied, comparing case-insensitively, so the style
            // split above is not overwritten by the full style string.
            foreach (string key in Attributes.Keys)
                if (string.Compare(key, "style", true) != 0)
                    HyperLinkCnt.Attributes.Add(key, Attributes[key]);

            #endregion

            HyperLinkCnt.RenderControl(writer);
        }

        #endregion
    }
}
