/*
 * Serves as a base control for fields drawn by client-side script. At run time it writes a div
 * container that names the script class (XClass) and carries the binding and expression settings
 * as attributes. In the designer it writes a sized placeholder instead. Subclasses steer the
 * output through BaseCls and DesignTimeClass. Settings are kept in ViewState and read back with
 * empty-string or true defaults. On postback, the posted value under the control's key is copied
 * into Text.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Drawing.Design;
using System.Collections.Specialized;
using XFormDesigner.Framework.Common;
using System.ComponentModel;
using XFormDesigner.Framework;
using XFormDesigner.Framework.UserInterface;

namespace XFormDesigner.Framework.Web.UI
{
    [DefaultProperty("XDataBind")]
    [ValidationProperty("Text")]
    [ToolboxData("<{0}:XExtJSControl width=100% height=20px runat=server></{0}:XExtJSControl>")]
    [TypeConverterAttribute(typeof(XExtJSControlConverter))]
    [Designer(typeof(XFormControlDesigner))]
    public class XExtJSControl : WebControl, ITextControl, IPostBackDataHandler
    {
        protected override void OnPreRender(EventArgs e)
        {
            Helper.RegisterEnv(this.Page);
            base.OnPreRender(e);
        }

        #region ViewState Attributes

        [Browsable(true)]
        [DefaultValue("")]
        [YZWebCategory("XForm")]
        public virtual string XClass
        {
            get
            {
                string v = ViewState["XClass"] as string;
                return v ?? string.Empty;
            }
            set
            {
                ViewState["XClass"] = value;
            }
        }

        [DefaultValue("")]
        [YZWebCategory("Mobile")]
        public virtual string FieldName
        {
            get
            {
                string v = ViewState["FieldName"] as string;
                return v ?? string.Empty;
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
                object obj = ViewState["Visibility"];
                return (obj is bool) ? (bool)obj : true;
            }

            set
            {
                ViewState["Visibility"] = value;
            }
        }

        #endregion

        #region virtual class methods

        /// <summary>
        /// These are the starting classes for the run-time container; Render appends the not-print,
        /// user and disabled classes after them.
        /// </summary>
        protected virtual string BaseCls
        {
            get
            {
                return "yz-xform-field-cnt yz-xform-extfield-cnt";
            }
        }

        /// <summary>
        /// DesignTimeRender compares against this exact default value: XClass is written into the
        /// placeholder only when a subclass leaves this value unchanged.
        /// </summary>
        protected virtual string DesignTimeClass
        {
            get
            {
                return "yz-extcontrol-designtime-empty";
            }
        }

        #endregion

        #region protected mehtods

        protected virtual void DesignTimeRender(HtmlTextWriter writer)
        {
            // An unset Width or Height formats as an empty string and leaves an empty CSS value. A
            // null fourth argument also formats as empty, so subclasses that override
            // DesignTimeClass get an empty inner element.
            string html = string.Format("<div class='yz-extcontrol-designtime-cnt {0}' style='width:{1};height:{2};'>" +
                "<div class='yz-extcontrol-designtime-element'>{3}</div>" +
                "</div>", DesignTimeClass, Width.ToString(), Height.ToString(),
                DesignTimeClass == "yz-extcontrol-designtime-empty" ? XClass : null);

            writer.Write(html);
        }

        #endregion

        #region Attributes

        [DefaultValue("")]
        [YZWebCategory("XForm")]
        [Editor(typeof(XFormDesigner.Framework.UserInterface.XBindEditor), typeof(UITypeEditor))]
        public virtual string XDataBind
        {
            get
            {
                string v = ViewState["XDataBind"] as string;
                return v ?? string.Empty;
            }

            set
            {
                ViewState["XDataBind"] = value;
            }
        }

        [DefaultValue("")]
        [YZWebCategory("XForm")]
        [Editor(typeof(XFormDesigner.Framework.UserInterface.XExpressEditor), typeof(UITypeEditor))]
        public virtual string Express
        {
            get
            {
                // Stored under the key "XFormExpress", not "Express"; renaming the key would stop
                // values saved under the old key from being read back.
                string v = ViewState["XFormExpress"] as string;
                return v ?? string.Empty;
            }

            set
            {
                ViewState["XFormExpress"] = value;
            }
        }

        [DefaultValue("")]
        [YZWebCategory("XForm")]
        [Editor(typeof(XFormDesigner.Framework.UserInterface.XExpressEditor), typeof(UITypeEditor))]
        public virtual string DisableExpress
        {
            get
            {
                string v = ViewState["DisableExpress"] as string;
                return v ?? string.Empty;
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
                string v = ViewState["DisableCssClass"] as string;
                return v ?? string.Empty;
            }
            set
            {
                ViewState["DisableCssClass"] = value;
            }
        }

        [DefaultValue("")]
        [YZWebCategory("XForm")]
        [Editor(typeof(XFormDesigner.Framework.UserInterface.XExpressEditor), typeof(UITypeEditor))]
        public virtual string HiddenExpress
        {
            get
            {
                string v = ViewState["HiddenExpress"] as string;
                return v ?? string.Empty;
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
                object obj = ViewState["PrintOut"];
                return (obj is bool) ? (bool)obj : true;
            }
            set
            {
                ViewState["PrintOut"] = value;
            }
        }

        #endregion

        #region protected mehtods

        protected override void Render(HtmlTextWriter writer)
        {
            // Design mode skips all run-time attribute output.
            if (DesignMode)
            {
                DesignTimeRender(writer);
                return;
            }

            // The Panel tree is built fresh on each render and written directly, without being
            // added to this control's Controls.
            Panel cnt = new Panel();

            cnt.CssClass = BaseCls;
            cnt.Attributes.Add("XClass", XClass);

            Panel wrap = new Panel();
            cnt.Controls.Add(wrap);
            wrap.CssClass = "yz-xform-field-wrap";
            // The container's ID is set from this control's UniqueID, which is also the key
            // ASP.NET passes to LoadPostData as postDataKey.
            cnt.ID = this.UniqueID;

            // Each expression attribute is written only when it is non-empty, so settings that are
            // not used add nothing to the markup.
            if (!string.IsNullOrEmpty(XDataBind))
                cnt.Attributes.Add("XDataBind", XDataBind);

            if (!string.IsNullOrEmpty(Express))
                cnt.Attributes.Add("Express", Express);

            if (!string.IsNullOrEmpty(DisableExpress))
                cnt.Attributes.Add("DisableExpress", DisableExpress);

            if (!string.IsNullOrEmpty(DisableCssClass))
                cnt.Attributes.Add("DisableCssClass", DisableCssClass);

            if (!string.IsNullOrEmpty(HiddenExpress))
                cnt.Attributes.Add("HiddenExpress", HiddenExpress);

            // Classes are appended in a fixed order. With PrintOut false, CssClass "big" and
            // Enabled false, the container class is "yz-xform-field-cnt yz-xform-extfield-cnt
            // yz-xform-field-notprint big yz-xform-field-disabled".
            if (!PrintOut)
                cnt.CssClass += " yz-xform-field-notprint";

            cnt.Width = Width;
            cnt.Height = Height;

            if (!string.IsNullOrEmpty(CssClass))
                cnt.CssClass = cnt.CssClass + " " + CssClass;

            cnt.TabIndex = TabIndex;

            if (!Enabled)
                cnt.CssClass += " yz-xform-field-disabled";

            cnt.Visible = this.Visible;

            // Copies the control's custom attributes onto the container, skipping any style key
            // case-insensitively; the container's size comes only from Width and Height above.
            foreach (string key in Attributes.Keys)
            {
                if (String.Compare(key, "style", true) == 0)
                    continue;

                cnt.Attributes.Add(key, Attributes[key]);
            }

            cnt.RenderControl(writer);
        }

        #endregion

        #region Text Property

        //这个属性保存提交时的值，依赖于ViewState保存。
        //这个属性会在LoadPostData用到
        [DefaultValue("")]
        [Browsable(false)]
        [Category("Appearance")]
        public virtual string Text
        {
            get
            {
                // A value not stored as a string, including null, reads as empty.
                object v = ViewState["Text"];
                return (v is string) ? (string)v : string.Empty;
            }

            set
            {
                ViewState["Text"] = value;
            }
        }

        #endregion

        #region IPostBackDataHandler

        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            // NameValueCollection returns null when the key was not posted, and Text then reads
            // back as empty.
            string newValue = postCollection[postDataKey];
            this.Text = newValue;
            // Returning true makes ASP.NET call RaisePostDataChangedEvent, which does nothing
            // here, so no change event is raised.
            return true;
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent()
        {
        }

        #endregion
    }
}
