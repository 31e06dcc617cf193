/*
 * Defines a form-designer web control for a barcode field. Its settings live in view state with
 * defaults, and at run time Render writes them as HTML attributes on the control's own element,
 * together with a fixed client class name, for client-side script to read. At design time only the
 * CSS class is added. OnPreRender registers the page environment through Helper before the base
 * pre-render step.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.ComponentModel.Design;
using System.Web.UI.Design;

namespace XFormDesigner.Framework.Web.UI
{
    [
    DefaultProperty("XDataBind"),
    ToolboxData("<{0}:XBarcode runat=server Width=\"200px\" Height=\"42px\"></{0}:XBarcode>")
    ,
    TypeConverter(typeof(XBarcodeConverter)),
    Designer(typeof(XFormControlDesigner))
    ]
    public class XBarcode : WebControl
    {
        protected override void OnPreRender(EventArgs e)
        {
            Helper.RegisterEnv(this.Page);

            base.OnPreRender(e);
        }

        [Browsable(false)]
        public virtual string XClass
        {
            // Fixed value; the setter discards whatever is assigned.
            get { return "JalvaRen.Forms.Field.Barcode"; }
            set { }
        }

        [Framework.Common.YZWebCategory("Mobile")]
        [DefaultValue("")]
        public virtual string FieldName
        {
            get
            {
                // Each view-state getter here returns a default when nothing, or a value of
                // another type, is stored: an empty string for text, true for the flags and
                // CODE_128 for the format.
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

        [DefaultValue(BarcodeFormat.CODE_128)]
        [Framework.Common.YZWebCategory("XForm")]
        public virtual BarcodeFormat BarcodeFormat
        {
            get
            {
                object o = ViewState["BarcodeFormat"];
                if (o is BarcodeFormat)
                    return (BarcodeFormat)o;

                return BarcodeFormat.CODE_128;
            }
            set
            {
                ViewState["BarcodeFormat"] = value;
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
        [EditorAttribute(typeof(Framework.UserInterface.XExpressEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public virtual String Express
        {
            get
            {
                // Stored under the view-state key XFormExpress, not under the property name.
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

        [Framework.Common.YZWebCategory("XForm")]
        [DefaultValue(true)]
        public virtual bool PureBarcode
        {
            get
            {
                object o = ViewState["PureBarcode"];
                if (o is bool)
                    return (bool)o;

                return true;
            }
            set
            {
                ViewState["PureBarcode"] = value;
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // The class change is temporary, because the original CssClass is restored in finally
            // and repeated renders therefore don't keep prepending the barcode class. For example,
            // CssClass "wide" renders as "yz-xform-barcode wide" and afterwards reads "wide"
            // again.
            string oldClass = CssClass;
            try
            {
                CssClass = "yz-xform-barcode" + (String.IsNullOrEmpty(oldClass) ? "" : (" " + oldClass)); 

                // In design mode none of the XForm attributes are written, and the element renders
                // with only the extra class.
                if (!DesignMode)
                {
                    Attributes.Add("XClass", XClass);
                    // BarcodeFormat is always written as the enum member name, for example
                    // CODE_128.
                    Attributes.Add("BarcodeFormat", BarcodeFormat.ToString());

                    // Text settings are emitted only when non-empty, so an unset setting leaves no
                    // attribute at all.
                    if (!String.IsNullOrEmpty(XDataBind))
                        Attributes.Add("XDataBind", XDataBind);

                    if (!String.IsNullOrEmpty(Express))
                        Attributes.Add("Express", Express);

                    if (!String.IsNullOrEmpty(HiddenExpress))
                        Attributes.Add("HiddenExpress", HiddenExpress);

                    // PureBarcode is written only when true, as "True"; when it is false the
                    // attribute is absent rather than "False".
                    if (PureBarcode)
                        Attributes.Add("PureBarcode", PureBarcode.ToString());

                }
                base.Render(writer);
            }
            finally
            {
                CssClass = oldClass;
            }
        }
    }
}
