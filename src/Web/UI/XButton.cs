/*
 * A button for the form designer that does not submit the page unless ClientSubmit is set. Both
 * UseSubmitBehavior and GetPostBackOptions check that flag. Extra settings held in ViewState
 * become HTML attributes, written outside design mode only, or CSS classes at render time. Render
 * builds the class list temporarily and restores CssClass afterwards, so subclasses that wrap
 * Render each add their own prefix in front.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Drawing.Design;
using System.Security;
using System.Security.Cryptography;
using XFormDesigner.Framework.Common;
using XFormDesigner.Framework.UserInterface;

namespace XFormDesigner.Framework.Web.UI
{
    [
     ToolboxData("<{0}:XButton runat=server Text=\"Button\"></{0}:XButton>"),
     TypeConverter(typeof(XButtonConverter)),
     Designer(typeof(XFormControlDesigner))
    ]
    public class XButton : System.Web.UI.WebControls.Button
    {
        public XButton()
            : base()
        {
            // Goes through the virtual setter. In XBrowserButton the overriding setter ignores it.
            ClientSubmit = false;
        }

        protected override void OnPreRender(EventArgs e)
        {
            Helper.RegisterEnv(Page);
            base.OnPreRender(e);
        }

        [Browsable(false)]
        public virtual string XClass
        {
            // A fixed value written as the XClass attribute. The setter ignores input, so only an
            // override can change what is rendered.
            get { return "JalvaRen.Forms.Field.Button"; }
            set
            {
            }
        }

        public override bool UseSubmitBehavior
        {
            get
            {
                // With client submission off, the base Button renders as a plain button instead of
                // a submit input.
                if (!ClientSubmit)
                    return false;

                return base.UseSubmitBehavior;
            }
            set
            {
                base.UseSubmitBehavior = value;
            }
        }

        [
        DefaultValue(false),
        YZWebCategory("XForm"),
        ]
        public virtual bool ClientSubmit
        {
            get
            {
                object value = ViewState["ClientSubmit"];
                // A missing or non-bool state reads as false, matching DefaultValue(false).
                return (value is bool && (bool)value);
            }
            set
            {
                ViewState["ClientSubmit"] = value;
            }
        }

        protected override PostBackOptions GetPostBackOptions()
        {
            if (ClientSubmit)
                return base.GetPostBackOptions();

            // Without ClientSubmit, this returns options that do not ask for a client-script form
            // submit.
            return new PostBackOptions(this, String.Empty)
            {
                ClientSubmit = false
            };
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
                // A missing state reads as true, so only an explicit false marks the button as not
                // printed.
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
                // No attributes are written in the designer, so design-time HTML shows only the
                // styled button.
                if (!DesignMode)
                {
                    Attributes.Add("XClass", XClass);

                    if (!String.IsNullOrEmpty(DisableExpress))
                        Attributes.Add("DisableExpress", DisableExpress);

                    if (!String.IsNullOrEmpty(DisableCssClass))
                        Attributes.Add("DisableCssClass", DisableCssClass);

                    if (!String.IsNullOrEmpty(HiddenExpress))
                        Attributes.Add("HiddenExpress", HiddenExpress);
                }

                // Example: CssClass "a" with PrintOut false, Enabled false and no DisableCssClass
                // gives "yz-xform-field-button a yz-xform-field-notprint yz-xform-field-disabled".
                CssClass = "yz-xform-field-button" + (String.IsNullOrEmpty(cssClass) ? "" : " " + cssClass);

                if (!PrintOut)
                    CssClass += " yz-xform-field-notprint";

                // A non-empty DisableCssClass replaces the default disabled class rather than
                // being added beside it.
                if (!Enabled)
                    CssClass += " " + (String.IsNullOrEmpty(DisableCssClass) ? "yz-xform-field-disabled" : DisableCssClass);

                base.Render(writer);
            }
            finally
            {
                // Restores the author's class even if rendering throws, so the composed value does
                // not stay on the control or get prefixed twice on a later render.
                CssClass = cssClass;
            }
        }
    }
}
