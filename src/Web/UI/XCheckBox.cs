/*
 * A check box for the form designer that carries binding and expression settings to the browser as
 * HTML attributes. Each setting is a property held in ViewState. Empty strings are not emitted,
 * while the fixed XClass attribute is written on every runtime render. Render temporarily changes
 * Text (in design mode only) and CssClass, then restores both in finally. Design mode emits no
 * attributes, only the placeholder caption and the classes.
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

namespace XFormDesigner.Framework.Web.UI
{
    [
     DefaultProperty("XDataBind"),
     ToolboxData("<{0}:XCheckBox runat=server></{0}:XCheckBox>"),
     TypeConverter(typeof(XCheckBoxConverter)),
     Designer(typeof(XFormControlDesigner))
    ]
    public class XCheckBox : System.Web.UI.WebControls.CheckBox
    {
        protected override void OnPreRender(EventArgs e)
        {
            Helper.RegisterEnv(Page);
            base.OnPreRender(e);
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
                // Null state becomes empty, which Render treats as not set and skips.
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
        YZWebCategory("XForm")
        ]
        public virtual string Value
        {
            get
            {
                string value = ViewState["Value"] as string;
                if (value != null) return value;
                else return String.Empty;
            }
            set
            {
                ViewState["Value"] = value;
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
                // The ViewState key is "XFormExpress", not the property name, so anything reading
                // the state bag directly must use this key.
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
            string text = Text;

            try
            {
                // Gives an empty check box a visible caption on the design surface. For example,
                // UniqueID CheckBox1 shows "[CheckBox1]". The original Text is restored in
                // finally.
                if (DesignMode && String.IsNullOrEmpty(Text))
                    Text = String.Format("[{0}]", UniqueID);

                if (!DesignMode)
                {
                    // Written on every runtime render, whatever the other properties hold.
                    Attributes.Add("XClass", "JalvaRen.Forms.Field.CheckBox");

                    if (!String.IsNullOrEmpty(XDataBind))
                        Attributes.Add("XDataBind", XDataBind);

                    // Goes on InputAttributes so it lands on the inner input element. The other
                    // attributes go on the outer wrapper.
                    if (!String.IsNullOrEmpty(Value))
                        InputAttributes.Add("Value", Value);

                    if (!String.IsNullOrEmpty(Express))
                        Attributes.Add("Express", Express);

                    if (!String.IsNullOrEmpty(DisableExpress))
                        Attributes.Add("DisableExpress", DisableExpress);

                    if (!String.IsNullOrEmpty(DisableCssClass))
                        Attributes.Add("DisableCssClass", DisableCssClass);

                    if (!String.IsNullOrEmpty(HiddenExpress))
                        Attributes.Add("HiddenExpress", HiddenExpress);
                }

                // Example: CssClass "c" with PrintOut true and the control enabled gives
                // "yz-xform-field-checkradio-item-wrap yz-xform-field-checkbox-item-wrap c". A
                // disabled control then adds DisableCssClass, or "yz-xform-field-disabled" if that
                // is empty.
                CssClass = "yz-xform-field-checkradio-item-wrap yz-xform-field-checkbox-item-wrap" + (String.IsNullOrEmpty(cssClass) ? "" : " " + cssClass);
                if (!PrintOut)
                    CssClass += " yz-xform-field-notprint";

                if (!Enabled)
                    CssClass += " " + (String.IsNullOrEmpty(DisableCssClass) ? "yz-xform-field-disabled" : DisableCssClass);

                base.Render(writer);
            }
            finally
            {
                // Both values are put back even if rendering throws, so the design-time caption
                // and the composed classes do not remain on the control.
                Text = text;
                CssClass = cssClass;
            }
        }
    }
}
