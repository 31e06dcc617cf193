/*
 * Defines an HTML editor field by overriding three values of XExtJSControl: the client class name,
 * the CSS classes for its container and the CSS class used at design time. Everything else comes
 * from the base control.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace XFormDesigner.Framework.Web.UI
{
    [
    ToolboxData("<{0}:XHtmlEditor width=100% height=200px runat=server></{0}:XHtmlEditor>")
    ,
    TypeConverter(typeof(XHtmlEditorConverter))
    ]
    public class XHtmlEditor : XExtJSControl
    {
        [Browsable(false)]
        public override string XClass
        {
            get{ return "JalvaRen.Forms.Field.HtmlEditor"; }
        }
        protected override string BaseCls
        {
            get { return "yz-xform-field-cnt yz-xform-extfield-cnt yz-xform-htmleditor-cnt"; }
        }

        protected override string DesignTimeClass
        {
            get { return "yz-html-editor"; }
        }
    }
}
