/*
 * Defines a hidden form-designer web control that carries settings for a client-side position-map
 * field. At run time it renders as an element with display:none whose attributes hold the client
 * class, OULevel and DataMap. At design time it draws a small grey label instead. Through
 * ITableDefineService it describes to the designer the fixed set of columns it supplies.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing.Design;
using System.Web.UI.Design;
using System.Web.UI.Design.WebControls;
using BPM.Client;
using BPM;

namespace XFormDesigner.Framework.Web.UI
{
    [
    DefaultProperty("DataMap"),
    ToolboxData("<{0}:XPositionMap runat=server></{0}:XPositionMap>")
    ,
    TypeConverter(typeof(XPoistionMapConverter)),
    Designer(typeof(XFormControlDesigner))
    ]
    public class XPositionMap : WebControl,ITableDefineService
    {
        protected override void OnPreRender(EventArgs e)
        {
            Helper.RegisterEnv(this.Page);

            base.OnPreRender(e);
        }

        #region XExtJS transform
        
        [Browsable(false)]
        public virtual string XClass
        {
            get { return "JalvaRen.Forms.Field.PositionMap"; }
            // The setter ignores its value, so XClass stays fixed.
            set {}
        }

        /// <summary>
        /// Only the getters are overridden, so assigned sizes still reach the base property. Reads,
        /// however, always report an empty width and a 23-pixel height.
        /// </summary>
        [Browsable(false)]
        public override Unit Width
        {
            get{ return Unit.Empty; }
        }

        [Browsable(false)]
        public override Unit Height
        {
            get{ return new Unit(23, UnitType.Pixel); }
        }

        #endregion

        #region XForm

        [Framework.Common.YZWebCategory("XForm")]
        [DefaultValue("")]
        public virtual string OULevel
        {
            get
            {
                object o = ViewState["OULevel"];
                if (o is string)
                    return (string)o;

                return String.Empty;
            }
            set
            {
                ViewState["OULevel"] = value;
            }
        }

        [Framework.Common.YZWebCategory("XForm")]
        [DefaultValue("")]
        [EditorAttribute(typeof(Framework.UserInterface.XDataMapEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public virtual string DataMap
        {
            get
            {
                string s = ViewState["DataMap"] as string;

                if (s != null)
                    return s;
                return String.Empty;
            }
            set
            {
                // The assigned map is parsed with the element and key/value separators and written
                // back out with the same separators. View state therefore holds the text as
                // XKeyValueCollection produces it, not as it was typed.
                XKeyValueCollection xkv = new XKeyValueCollection(value, XKeyValueCollection.EleSplit, XKeyValueCollection.MapEquSplit);
                ViewState["DataMap"] = xkv.ToString(
                    XKeyValueCollection.EleSplit,
                    XKeyValueCollection.MapEquSplit,
                    true
                    );
            }
        }

        #endregion

        protected override void Render(HtmlTextWriter writer)
        {
            if (DesignMode)
            {
                // Design-time placeholder showing the type name and ID, for example "XPositionMap
                // - XPositionMap1".
                string format = "<div style='display: inline-block;background-color:#efefef;font-size:12px;line-height:23px;color:red;padding:0px 6px;border-radius: 1px;'>{0} - {1}</div>";
                string html = String.Format(format, this.GetType().Name, this.ID);
                writer.Write(html);
                return;
            }

            Attributes.Add("XClass", XClass);

            if (!String.IsNullOrEmpty(OULevel))
                Attributes.Add("OULevel", OULevel);

            if (!String.IsNullOrEmpty(DataMap))
                Attributes.Add("DataMap", DataMap);

            // The element is hidden in the page whatever Width and Height report.
            Style.Add("display", "none");

            base.Render(writer);
        }

        #region ITableDefineService Members

        /// <summary>
        /// Returns a new table named SelectMember with eight columns for the member and unit fields
        /// and no rows; the identity argument is not used.
        /// </summary>
        FlowDataTable ITableDefineService.GetDataSourceSchame(IXFormDesignerWebServerIdentity iWebServerIdentity)
        {
            FlowDataTable table = new FlowDataTable("SelectMember");

            table.Columns.Add(new FlowDataColumn("MemberFullName"));
            table.Columns.Add(new FlowDataColumn("LeaderTitle"));
            table.Columns.Add(new FlowDataColumn("Department"));
            table.Columns.Add(new FlowDataColumn("Level"));
            table.Columns.Add(new FlowDataColumn("OUName"));
            table.Columns.Add(new FlowDataColumn("OUCode"));
            table.Columns.Add(new FlowDataColumn("ParentOUName"));
            table.Columns.Add(new FlowDataColumn("ParentOUCode"));

            return table;
        }

        /// <summary>
        /// No parameters are described, and callers get null.
        /// </summary>
        FlowDataTable ITableDefineService.GetDataSourceParams(IXFormDesignerWebServerIdentity iWebServerIdentity)
        {
            return null;
        }

        #endregion
    }
}
