/*
 * Renders an organization-unit selection button with a fixed client-side class and CSS class, and
 * gives the form designer a schema of the unit fields the button can return. The schema starts
 * with four fixed columns. When a server identity is supplied, it adds the extension attribute
 * names that DesigntimeCommunication reports for "BPMOU".
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Drawing.Design;
using BPM;
using BPM.Client;
using XFormDesigner.Framework.Common;
using XFormDesigner.Framework.ControlHelper;

using XFormDesigner.Framework.UserInterface;
using System.ComponentModel;

namespace XFormDesigner.Framework.Web.UI
{
    [DefaultProperty("DataMap")]
    [ToolboxData("<{0}:XSelectOUButton runat=server Width=\"21px\"></{0}:XSelectOUButton>")]
    [TypeConverterAttribute(typeof(XSelectOUButtonConverter))]
    public class XSelectOUButton : XBrowserButton, ITableDefineService
    {
        #region ViewState Attributes

        public override string XClass
        {
            get
            {
                return "JalvaRen.Forms.Field.SelectOUButton";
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

        #region protected mehtods

        protected override void Render(HtmlTextWriter writer)
        {
            string cssclass = this.CssClass;

            try
            {
                // For CssClass "wide" this yields "yz-xform-field-seloubutton wide"; the finally
                // block restores the user's class, so a later render does not double the prefix.
                CssClass = "yz-xform-field-seloubutton" + (string.IsNullOrEmpty(cssclass) ? "" : " " + cssclass);

                base.Render(writer);
            }
            finally
            {
                CssClass = cssclass;
            }
        }

        #endregion

        #region ITableDefineService Members

        FlowDataTable ITableDefineService.GetDataSourceSchame(IXFormDesignerWebServerIdentity iWebServerIdentity)
        {
            FlowDataTable table = new FlowDataTable("SelectOU");
            table.Columns.Add(new FlowDataColumn("OUName"));
            table.Columns.Add(new FlowDataColumn("OUFullName"));
            table.Columns.Add(new FlowDataColumn("OUCode"));
            table.Columns.Add(new FlowDataColumn("OULevel"));

            BPMObjectNameCollection extAttrNames = null;

            // With a null identity, no server call is made and only the four fixed columns are
            // returned.
            if (iWebServerIdentity != null)
                extAttrNames = DesigntimeCommunication.GetOUExtAttrNames(iWebServerIdentity, "BPMOU");

            // A null result from the server call also leaves just the fixed columns; otherwise the
            // extension columns follow them in the collection's enumeration order.
            if (extAttrNames != null)
            {
                foreach (string name in extAttrNames)
                    table.Columns.Add(new FlowDataColumn(name));
            }

            return table;
        }

        FlowDataTable ITableDefineService.GetDataSourceParams(IXFormDesignerWebServerIdentity iWebServerIdentity)
        {
            return null;
        }

        #endregion
    }
}
