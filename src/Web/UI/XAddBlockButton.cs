/*
 * Renders an add-block button whose client-side behaviour is chosen by the fixed XClass string,
 * and at run time passes its data source and table name to the client as HTML attributes. Property
 * values live in ViewState. Render puts a prefixed CSS class in place for the render and restores
 * the user's class afterwards. Through ITableNameService the button exposes only its data source
 * name, and reports null for the table, procedure and ESB names.
 */
using System;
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
    [DefaultProperty("TableName")]
    [ToolboxData("<{0}:XAddBlockButton runat=server Text=\"AddBlock\"></{0}:XAddBlockButton>")]
    [TypeConverterAttribute(typeof(XAddBlockButtonConverter))]
    public class XAddBlockButton : XButton, ITableNameService
    {
        public XAddBlockButton()
        {
        }

        protected override void OnPreRender(EventArgs e)
        {
            Helper.RegisterEnv(this.Page);
            base.OnPreRender(e);
        }

        #region Css ViewState Attributes

        [DefaultValue(false)]
        [Browsable(false)]
        public override bool ClientSubmit
        {
            // Always reports false, and the setter discards its value, so client submit can't be
            // turned on for this button from markup or the designer.
            get
            {
                return false;
            }

            set
            {
            }
        }

        [Browsable(false)]
        public override string OnClientClick
        {
            // Always empty; any client click script that is assigned is discarded.
            get
            {
                return "";
            }

            set
            {
            }
        }

        public override string XClass
        {
            get
            {
                return "JalvaRen.Forms.Field.AddBlockButton";
            }
        }

        [DefaultValue("Default")]
        [YZWebCategory("XForm")]
        [Editor(typeof(XFormDesigner.Framework.UserInterface.XDataSourceNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string DataSource
        {
            get
            {
                string v = ViewState["DataSource"] as string;
                return v ?? "Default";
            }

            // Normalizes input: null, empty and whitespace-only values become "Default", so "
            // Orders " is stored as "Orders" and "   " as "Default".
            set
            {
                if (value != null)
                    value = value.Trim();

                if (string.IsNullOrEmpty(value))
                    value = "Default";

                ViewState["DataSource"] = value;
            }
        }

        [DefaultValue("")]
        [YZWebCategory("XForm")]
        [Editor(typeof(XFormDesigner.Framework.UserInterface.XTableAndViewNameEditor), typeof(UITypeEditor))]
        public string TableName
        {
            get
            {
                string v = ViewState["TableName"] as string;
                // A stored null reads back as an empty string, which Render then skips.
                return v ?? string.Empty;
            }

            set
            {
                ViewState["TableName"] = value;
            }
        }

        #endregion

        #region protected methods

        protected override void Render(HtmlTextWriter writer)
        {
            string cssclass = this.CssClass;

            try
            {
                if (!DesignMode)
                {
                    // Attributes are emitted only at run time; the designer surface gets the plain
                    // button.
                    if (!string.IsNullOrEmpty(DataSource))
                        this.Attributes.Add("DataSource", DataSource);

                    if (!string.IsNullOrEmpty(TableName))
                        this.Attributes.Add("TableName", TableName);
                }

                // For CssClass "wide" this yields "yz-xform-field-addblockbutton wide"; with no
                // CssClass only the fixed class is used.
                CssClass = "yz-xform-field-addblockbutton" + (string.IsNullOrEmpty(cssclass) ? "" : " " + cssclass);

                base.Render(writer);
            }
            finally
            {
                // Restoring the original class in finally, even if base.Render throws, means a
                // later render starts from the user's class and does not add the prefix a second
                // time.
                CssClass = cssclass;
            }
        }

        #endregion

        #region ITableNameService Members

        string ITableNameService.DataSourceName
        {
            get { return DataSource; }
        }

        string ITableNameService.TableName
        {
            // The interface reports no table name, even though the public TableName property holds
            // one; only DataSourceName is passed through.
            get { return null; }
        }

        string ITableNameService.ProcedureName
        {
            get { return null; }
        }

        string ITableNameService.ESB
        {
            get { return null; }
        }

        #endregion
    }
}
