/*
 * A browse button, labelled "..." when no caption is given, that never submits the page and writes
 * its normalized DataMap as an HTML attribute. Its Render wraps XButton.Render, so CSS classes
 * stack. For example, CssClass "mycls" renders as "yz-xform-field-button
 * yz-xform-field-browserbutton mycls", and both layers then restore "mycls".
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Drawing.Design;
using XFormDesigner.Framework.Common;
using XFormDesigner.Framework.UserInterface;

namespace XFormDesigner.Framework.Web.UI
{
    [
     DefaultProperty("DataMap"),
     ToolboxData("<{0}:XBrowserButton runat='server' Width='21px' Text='...'></{0}:XBrowserButton>"),
     TypeConverter(typeof(XBrowserButtonConverter))
    ]
    public abstract class XBrowserButton : XButton
    {
        public XBrowserButton()
            : base()
        {
            // Gives the default caption. Markup attributes applied after construction can still
            // replace it.
            if (String.IsNullOrEmpty(Text))
                Text = "...";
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
            // Always false, and the setter discards input. This sends XButton.UseSubmitBehavior
            // and GetPostBackOptions down their non-submitting branch and makes XButton's
            // constructor assignment a no-op here.
            get { return false; }
            set { }
        }

        [Browsable(false)]
        public override string OnClientClick
        {
            // Returns empty and drops any assigned script, so no inline click handler comes from
            // this property.
            get { return ""; }
            set { }
        }

        [
        DefaultValue(""),
        YZWebCategory("XForm"),
        Editor(typeof(XDataMapEditor), typeof(UITypeEditor)),
        ]
        public virtual string DataMap
        {
            get
            {
                string value = ViewState["DataMap"] as string;
                if (value != null) return value;
                else return String.Empty;
            }
            set
            {
                // Parsing and re-serializing with the same separators means the getter returns the
                // normalized form, not the raw input.
                XKeyValueCollection map = new XKeyValueCollection(value, XKeyValueCollection.EleSplit, XKeyValueCollection.MapEquSplit);
                ViewState["DataMap"] = map.ToString(XKeyValueCollection.EleSplit, XKeyValueCollection.MapEquSplit, true);
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            string cssClass = CssClass;
            try
            {
                if (!DesignMode)
                {
                    if (!String.IsNullOrEmpty(DataMap))
                        Attributes.Add("DataMap", DataMap);
                }

                CssClass = "yz-xform-field-browserbutton" + (String.IsNullOrEmpty(cssClass) ? "" : " " + cssClass);

                base.Render(writer);
            }
            finally
            {
                // Runs even if rendering throws, so the prefixed class does not stay on the
                // control.
                CssClass = cssClass;
            }
        }
    }
}
