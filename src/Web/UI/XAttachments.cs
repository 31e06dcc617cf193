/*
 * Renders an attachment field as markup for client-side script to drive. The markup has a
 * display-hidden text box holding Text, a panel of items and an add action, all inside an outer
 * container that carries the form settings as attributes and CSS classes. Every setting lives in
 * ViewState through the properties below, so it survives round trips. Render reads those settings
 * and builds a new panel tree on every call, writing it straight to the output without adding it
 * to the page's control tree. In design mode sample items stand in for real files, and on postback
 * LoadPostData copies the posted value back into Text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Specialized;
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
    ToolboxData("<{0}:XAttachments runat=server FileTypes='*.doc;*.docx;*.xls;*.xlsx;*.pdf;*.png;*.jpg;*.jpeg;*.gif' FileTypesDescription='Word,Excel,Pdf' width='100%'></{0}:XAttachments>"),
    TypeConverter(typeof(XAttachmentsConverter)),
    ValidationProperty("Text"),
    Designer(typeof(XFormControlDesigner))
    ]
    public class XAttachments : WebControl, ITextControl, IPostBackDataHandler
    {
        /// <summary>
        /// The base tag is set to div, but Render below writes its own tree and never calls the
        /// base rendering.
        /// </summary>
        public XAttachments()
            : base(HtmlTextWriterTag.Div)
        {
        }

        /// <summary>
        /// Helper.RegisterEnv is called before the base pre-render step, so its registration on the
        /// page is done ahead of Render.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            Helper.RegisterEnv(this.Page);
            base.OnPreRender(e);
        }

        #region Mobile Properties
        /// <summary>
        /// Stored in ViewState under "FieldName"; an unset value reads as an empty string, never
        /// null.
        /// </summary>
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
        /// or when the stored object is not a bool.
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
        /// Hidden from the property grid. The setter discards the assigned value and stores
        /// Unit.Empty, and Render never copies Height to the container, so the field's height
        /// cannot be fixed from here.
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
        /// Emitted as the container's XDataBind attribute; an empty value omits the attribute
        /// rather than writing an empty one.
        /// </summary>
        [
        DefaultValue(""),
        XFormDesigner.Framework.Common.YZWebCategory("XForm"),
        Description(""),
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
        /// A pattern list as in the toolbox default, such as '*.doc;*.pdf', passed through
        /// unchanged as the FileTypes attribute and omitted when empty; nothing on the server
        /// checks its format.
        /// </summary>
        [
        DefaultValue(""),
        XFormDesigner.Framework.Common.YZWebCategory("XForm")
        ]
        public virtual string FileTypes
        {
            get
            {
                string s = ViewState["FileTypes"] as string;
                if (s != null)
                    return s;
                return String.Empty;
            }
            set
            {
                ViewState["FileTypes"] = value;
            }
        }

        [
        DefaultValue(""),
        XFormDesigner.Framework.Common.YZWebCategory("XForm")
        ]
        public virtual string FileTypesDescription
        {
            get
            {
                string s = ViewState["FileTypesDescription"] as string;
                if (s != null)
                    return s;
                return String.Empty;
            }
            set
            {
                ViewState["FileTypesDescription"] = value;
            }
        }

        /// <summary>
        /// Returns a new XFileSize when nothing of that type is stored, so callers never get null.
        /// Render emits the limit only when its Size is above zero, so the default adds no
        /// attribute.
        /// </summary>
        [
        DefaultValue(typeof(XFileSize), ""),
        XFormDesigner.Framework.Common.YZWebCategory("XForm")
        ]
        public virtual XFileSize MaximumFileSize
        {
            get
            {
                object o = ViewState["MaximumFileSize"];
                if (o is XFileSize)
                    return o as XFileSize;
                return new XFileSize();
            }
            set
            {
                ViewState["MaximumFileSize"] = value;
            }
        }

        /// <summary>
        /// The ViewState key is "XFormExpress", not the property name; XHyperLink.Express uses the
        /// same key.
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

        /// <summary>
        /// Emitted verbatim as the DisableExpress attribute when non-empty; the server never
        /// evaluates it.
        /// </summary>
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

        /// <summary>
        /// Same handling as DisableExpress: copied as the HiddenExpress attribute when non-empty
        /// and not evaluated here.
        /// </summary>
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
        /// Only Horizontal changes the output, by adding yz-xform-attachments-cnt-horz. It also
        /// decides how many sample items the designer draws: two for Vertical, one otherwise.
        /// </summary>
        [
        XFormDesigner.Framework.Common.YZWebCategory("XForm"),
        DefaultValue(RepeatDirection.Vertical)
        ]
        public virtual RepeatDirection RepeatDirection
        {
            get
            {
                object o = ViewState["RepeatDirection"];
                if (o is RepeatDirection)
                    return (RepeatDirection)o;
                return RepeatDirection.Vertical;
            }
            set
            {
                ViewState["RepeatDirection"] = value;
            }
        }

        /// <summary>
        /// Always turned into a CSS class, even for Normal. The enum name is lowercased and
        /// appended, so Normal yields 'yz-xform-attachments-bahavior-normal'.
        /// </summary>
        [
        XFormDesigner.Framework.Common.YZWebCategory("XForm"),
        DefaultValue(XFormDesigner.Framework.Common.AttachmentBehavior.Normal)
        ]
        public virtual XFormDesigner.Framework.Common.AttachmentBehavior AttachmentBehavior
        {
            get
            {
                object o = ViewState["AttachmentBehavior"];
                if (o is XFormDesigner.Framework.Common.AttachmentBehavior)
                    return (XFormDesigner.Framework.Common.AttachmentBehavior)o;
                return XFormDesigner.Framework.Common.AttachmentBehavior.Normal;
            }
            set
            {
                ViewState["AttachmentBehavior"] = value;
            }
        }

        /// <summary>
        /// When false, the container gets yz-xform-field-notprint; true, which is also the value
        /// when unset, adds nothing.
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
        /// Builds the tree container &gt; wrap &gt; (hidden input, item panel), fills the item
        /// panel, and applies every setting before the final RenderControl. Anything changed after
        /// that call would not reach the output.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            // Supplies the localized sample file names and the add-action caption by key.
            BPM.Resources.UIStrings strings = new BPM.Resources.UIStrings();

            #region XAttachments

            Panel AttachmentsCnt = new Panel();
            AttachmentsCnt.CssClass = "yz-xform-field-cnt yz-xform-attachments-cnt";
            // XClass is fixed here, whereas XHyperLink takes it from a virtual property.
            AttachmentsCnt.Attributes.Add("XClass", "JalvaRen.Forms.Field.Attachments");

            Panel AttachmentsWrap = new Panel();
            AttachmentsCnt.Controls.Add(AttachmentsWrap);
            AttachmentsWrap.CssClass = "yz-xform-field-wrap";

            // The text box carries the current Text in the markup but is hidden with display:none.
            // In design mode it is not rendered at all, so the design surface shows only the
            // items.
            TextBox AttachmentsInput = new TextBox();
            AttachmentsWrap.Controls.Add(AttachmentsInput);
            AttachmentsInput.CssClass = "yz-xform-field-attachments-input";
            AttachmentsInput.Style.Add(HtmlTextWriterStyle.Display, "none");
            if (this.DesignMode)
                AttachmentsInput.Visible = false;
            AttachmentsInput.Text = Text;

            Panel AttachmentsItems = new Panel();
            AttachmentsWrap.Controls.Add(AttachmentsItems);
            AttachmentsItems.CssClass = "yz-xform-field-attachments-items";
            #endregion

            #region attributes

            // The outer div takes the control's UniqueID as its ID instead of having an ID of its
            // own.
            AttachmentsCnt.ID = this.UniqueID;

            if (!string.IsNullOrEmpty(XDataBind))
                AttachmentsCnt.Attributes.Add("XDataBind", XDataBind);

            if (!string.IsNullOrEmpty(FileTypes))
                AttachmentsCnt.Attributes.Add("FileTypes", FileTypes);

            if (!string.IsNullOrEmpty(FileTypesDescription))
                AttachmentsCnt.Attributes.Add("FileTypesDescription", FileTypesDescription);

            if (MaximumFileSize.Size > 0)
                AttachmentsCnt.Attributes.Add("MaximumFileSize", MaximumFileSize.ToString());

            AttachmentsCnt.CssClass += " yz-xform-attachments-bahavior-" + AttachmentBehavior.ToString().ToLower();

            if (!string.IsNullOrEmpty(Express))
                AttachmentsCnt.Attributes.Add("Express", Express);

            if (!string.IsNullOrEmpty(DisableExpress))
                AttachmentsCnt.Attributes.Add("DisableExpress", DisableExpress);

            if (!string.IsNullOrEmpty(DisableCssClass))
                AttachmentsCnt.Attributes.Add("DisableCssClass", DisableCssClass);

            if (!string.IsNullOrEmpty(HiddenExpress))
                AttachmentsCnt.Attributes.Add("HiddenExpress", HiddenExpress);

            if (RepeatDirection == RepeatDirection.Horizontal)
                AttachmentsCnt.CssClass += " yz-xform-attachments-cnt-horz";

            if (!PrintOut)
                AttachmentsCnt.CssClass += " yz-xform-field-notprint";

            // Size and keyboard settings go to the outer container, while colors and borders go to
            // the inner wrap, the same panel that receives standard, padding and margin styles
            // below.
            AttachmentsCnt.Width = this.Width;
            AttachmentsCnt.AccessKey = this.AccessKey;
            AttachmentsCnt.TabIndex = this.TabIndex;

            AttachmentsWrap.BackColor = BackColor;
            AttachmentsWrap.BorderColor = BorderColor;
            AttachmentsWrap.BorderStyle = BorderStyle;
            AttachmentsWrap.BorderWidth = BorderWidth;
            // Optional classes are appended in code order, each with a leading space. For example,
            // Normal behavior, Horizontal, CssClass 'a' and disabled give 'yz-xform-field-cnt
            // yz-xform-attachments-cnt yz-xform-attachments-bahavior-normal
            // yz-xform-attachments-cnt-horz a yz-xform-field-disabled'.
            if (!string.IsNullOrEmpty(CssClass))
                AttachmentsCnt.CssClass += " " + CssClass;
            AttachmentsCnt.Font.CopyFrom(Font);
            AttachmentsCnt.ForeColor = ForeColor;

            // Disabling is expressed only as a class on the container; the hidden input itself is
            // not disabled.
            if (!Enabled)
                AttachmentsCnt.CssClass += " yz-xform-field-disabled";

            AttachmentsCnt.EnableTheming = this.EnableTheming;
            AttachmentsCnt.SkinID = this.SkinID;
            AttachmentsCnt.ToolTip = this.ToolTip;
            AttachmentsCnt.Visible = this.Visible;

            // Same split as in XHyperLink. Standard, padding and margin styles go to the inner
            // wrap, and the rest go to the outer container.
            foreach (string key in Style.Keys)
            {
                StyleType st = Helper.GetStyleType(key);
                if (st == StyleType.Standard || st == StyleType.Padding || st == StyleType.Margin)
                    AttachmentsWrap.Style.Add(key, Style[key]);
                else
                    AttachmentsCnt.Style.Add(key, Style[key]);
            }

            // Every attribute except "style" is copied; the compare ignores case. Skipping "style"
            // keeps the per-key split above from being overwritten by the whole style string on
            // the outer container.
            foreach (string key in Attributes.Keys)
                if (string.Compare(key, "style", true) != 0)
                    AttachmentsCnt.Attributes.Add(key, Attributes[key]);

            #endregion

            #region sample items

            // Design-time preview only. At run time the item panel starts empty apart from the add
            // action.
            if (this.DesignMode)
            {
                // The doc icon URL is fetched once because both branches use it; the xls icon is
                // only needed for the second vertical item.
                string docIconUrl = this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "XFormDesigner.Framework.Css.attachment_doc.png");
                if (RepeatDirection == RepeatDirection.Vertical)
                {
                    Literal FirstItem = new Literal();
                    Literal LastItem = new Literal();
                    // The first item passes "" for {0}, so its opening tag ends in a trailing
                    // space inside the class attribute. Only the last item receives the lastitem
                    // class.
                    FirstItem.Text = string.Format(AttachTemplate, "", strings["Example.File1"], "166 KB", docIconUrl);
                    LastItem.Text = string.Format(AttachTemplate, "yz-xform-field-attachments-item-lastitem", strings["Example.File2"], "333 KB", this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "XFormDesigner.Framework.Css.attachment_xls.png"));
                    AttachmentsItems.Controls.Add(FirstItem);
                    AttachmentsItems.Controls.Add(LastItem);
                }
                else
                {
                    Literal OnlyItem = new Literal();
                    OnlyItem.Text = string.Format(AttachTemplate, "yz-xform-field-attachments-item-lastitem", strings["Example.File1"], "166 KB", docIconUrl);
                    AttachmentsItems.Controls.Add(OnlyItem);
                }
            }
            #endregion

            // Added after any sample items, so it is always the last child of the item panel, in
            // design mode and at run time alike. It carries yz-xform-field-notprint
            // unconditionally, unlike the container, which gets it only when PrintOut is false.
            Literal AddAction = new Literal();
            AttachmentsItems.Controls.Add(AddAction);
            AddAction.Text = string.Format("<div class='yz-xform-field-attachments-opt-cnt yz-xform-field-notprint'><div class='yz-xform-field-attachments-opt-action yz-xform-field-attachments-opt-add'><div class='yz-xform-field-attachments-opt-action-text'>{0}</div></div></div>", strings["ProcessDesigner.PropPage.Attach.PermAdd"]);

            AttachmentsCnt.RenderControl(writer);
        }

        /// <summary>
        /// Composite format string joined with \n: {0} is an extra item class, {1} the file name,
        /// {2} the size text shown after '- ', and {3} the icon URL used as the link background.
        /// Render always passes exactly four arguments, so an override must use no placeholder
        /// beyond {3}.
        /// </summary>
        protected virtual string AttachTemplate
        {
            get
            {
                string[] lines = new string[] {
                    "<div class='yz-xform-field-attachments-item {0}'>",
                    "    <a href='#' class='link' style='background-image:url({3})'>",
                    "        <span class='flag'></span>{1}<span class='size'>- {2}</span>",
                    "    </a>",
                    "    <b></b>",
                    "    <span class='del'></span>",
                    "</div>"
                };
                return string.Join("\n", lines);
            }
        }

        #endregion

        #region ITextControl

        /// <summary>
        /// The value exchanged with the hidden input. It reads as empty when unset or when the
        /// stored object is not a string, which also covers a null assigned from postback.
        /// </summary>
        [
        Browsable(false),
        DefaultValue(""),
        Category("Appearance")
        ]
        public virtual string Text
        {
            get
            {
                object o = ViewState["Text"];
                if (o is string)
                    return (string)o;
                return String.Empty;
            }
            set
            {
                ViewState["Text"] = value;
            }
        }

        #endregion

        #region IPostBackDataHandler

        /// <summary>
        /// Assigns the posted value unconditionally; a missing key makes the indexer return null,
        /// and Text then reads back as empty. Returning true makes the framework call
        /// RaisePostDataChangedEvent, which does nothing here, so no change event results either
        /// way.
        /// </summary>
        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            Text = postCollection[postDataKey];
            return true;
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent()
        {
        }

        #endregion
    }
}
