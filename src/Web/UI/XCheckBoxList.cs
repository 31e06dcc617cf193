/*
 * A check box list for the form designer, rendered with the same attribute scheme as XCheckBox but
 * applied to the list's container element. Pre-render stamps a fixed wrapper class on every item.
 * Render then emits XClass and any non-empty binding and expression settings outside design mode,
 * and builds container classes around the author's CssClass, restoring it in finally. In the
 * designer, an empty list gets one localized placeholder item so the control is visible.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Drawing.Design;
using System.Security;
using System.Security.Cryptography;
using XFormDesigner.Framework.Common;
using XFormDesigner.Framework.UserInterface;
using BPM.Resources;

namespace XFormDesigner.Framework.Web.UI
{
    /// <summary>
    /// ValidationProperty points validators at Text, which for a list control is the selected
    /// value.
    /// </summary>
    [
     DefaultProperty("XDataBind"),
     ToolboxData("<{0}:XCheckBoxList runat=server></{0}:XCheckBoxList>"),
     ValidationProperty("Text"),
     TypeConverter(typeof(XCheckBoxListConverter)),
     Designer(typeof(XFormControlDesigner))
    ]
    public class XCheckBoxList : System.Web.UI.WebControls.CheckBoxList
    {
        public XCheckBoxList()
        {
            // Overrides the configured rendering compatibility for this control alone, so its list
            // markup follows the 4.0 rendering rules.
            RenderingCompatibility = new Version(4, 0);
        }

        protected override void OnPreRender(EventArgs e)
        {
            Helper.RegisterEnv(Page);
            base.OnPreRender(e);

            // Runs after the base pre-render on every request and replaces any class an item
            // already had. Items added later, such as the design-time placeholder in Render, get
            // no class.
            foreach (ListItem item in Items)
                item.Attributes["class"] = "yz-xform-field-repeater-item-wrap yz-xform-field-checkradio-item-wrap yz-xform-field-checkbox-item-wrap yz-xform-field-checkboxlist-item-wrap";
        }

        [
        DefaultValue(""),
        YZWebCategory("Mobile")
        ]
        public virtual string FieldName
        {
            get
            {
                string value = ViewState["FieldName"] as string;
                if (value != null) return value;
                else return String.Empty;
            }
            set
            {
                ViewState["FieldName"] = value;
            }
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
                // An unset value reads as true; only an explicit false is reported.
                return (!(value is bool) || (bool)value);
            }
            set
            {
                ViewState["Visibility"] = value;
            }
        }

        [
        DefaultValue(""),
        YZWebCategory("XForm"),
        Editor(typeof(XBindEditor), typeof(UITypeEditor)),
        ]
        public virtual string XDataBind
        {
            get
            {
                string value = ViewState["XDataBind"] as string;
                if (value != null) return value;
                else return String.Empty;
            }
            set
            {
                ViewState["XDataBind"] = value;
            }
        }

        [
        DefaultValue(""),
        YZWebCategory("XForm"),
        Editor(typeof(XExpressEditor), typeof(UITypeEditor)),
        ]
        public virtual string Express
        {
            get
            {
                // The ViewState key is "XFormExpress", which differs from the property name;
                // XCheckBox uses the same key.
                string value = ViewState["XFormExpress"] as string;
                if (value != null) return value;
                else return String.Empty;
            }
            set
            {
                ViewState["XFormExpress"] = value;
            }
        }

        [
        DefaultValue(""),
        YZWebCategory("XForm"),
        Editor(typeof(XExpressEditor), typeof(UITypeEditor)),
        ]
        public virtual string DisableExpress
        {
            get
            {
                string value = ViewState["DisableExpress"] as string;
                if (value != null) return value;
                else return String.Empty;
            }
            set
            {
                ViewState["DisableExpress"] = value;
            }
        }

        [
        DefaultValue(""),
        YZWebCategory("XForm")
        ]
        public virtual string DisableCssClass
        {
            get
            {
                string value = ViewState["DisableCssClass"] as string;
                if (value != null) return value;
                else return String.Empty;
            }
            set
            {
                ViewState["DisableCssClass"] = value;
            }
        }

        [
        DefaultValue(""),
        YZWebCategory("XForm"),
        Editor(typeof(XExpressEditor), typeof(UITypeEditor)),
        ]
        public virtual string HiddenExpress
        {
            get
            {
                string value = ViewState["HiddenExpress"] as string;
                if (value != null) return value;
                else return String.Empty;
            }
            set
            {
                ViewState["HiddenExpress"] = value;
            }
        }

        [
        DefaultValue(true),
        YZWebCategory("XForm")
        ]
        public virtual bool PrintOut
        {
            get
            {
                object value = ViewState["PrintOut"];
                return (!(value is bool) || (bool)value);
            }
            set
            {
                ViewState["PrintOut"] = value;
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            string cssClass = CssClass;

            try
            {
                // Adds an item only when the list is empty, so repeated design renders do not
                // stack placeholders. Its text comes from the UIStrings key
                // ProcessDesigner.Common.NotBind.
                if (DesignMode && Items.Count == 0)
                {
                    UIStrings uiString = new UIStrings();
                    Items.Add(new ListItem(uiString["ProcessDesigner.Common.NotBind"]));
                }

                if (!DesignMode)
                {
                    // A fixed client class name, written on every runtime render.
                    Attributes.Add("XClass", "JalvaRen.Forms.Field.CheckBoxList");

                    if (!String.IsNullOrEmpty(XDataBind))
                        Attributes.Add("XDataBind", XDataBind);

                    if (!String.IsNullOrEmpty(Express))
                        Attributes.Add("Express", Express);

                    if (!String.IsNullOrEmpty(DisableExpress))
                        Attributes.Add("DisableExpress", DisableExpress);

                    if (!String.IsNullOrEmpty(DisableCssClass))
                        Attributes.Add("DisableCssClass", DisableCssClass);

                    if (!String.IsNullOrEmpty(HiddenExpress))
                        Attributes.Add("HiddenExpress", HiddenExpress);
                }

                // Example: an empty CssClass gives "yz-xform-field-repeater-cnt
                // yz-xform-field-checkboxlist-cnt". These classes go on the container, while the
                // pre-render classes go on each item.
                CssClass = "yz-xform-field-repeater-cnt yz-xform-field-checkboxlist-cnt" + (String.IsNullOrEmpty(cssClass) ? "" : " " + cssClass);
                if (!PrintOut)
                    CssClass += " yz-xform-field-notprint";

                // A non-empty DisableCssClass replaces the default "yz-xform-field-disabled"
                // rather than adding to it.
                if (!Enabled)
                    CssClass += " " + (String.IsNullOrEmpty(DisableCssClass) ? "yz-xform-field-disabled" : DisableCssClass);

                base.Render(writer);
            }
            finally
            {
                // Restores the author's class even if rendering throws, so the composed list is
                // not prefixed again on a later render.
                CssClass = cssClass;
            }
        }
    }
}
