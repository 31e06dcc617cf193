/*
 * Shows a small grey placeholder box labelled XProcessButtonList on the design surface. At run
 * time it writes nothing, since Render produces output only in design mode and never calls the
 * base rendering.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Security.Permissions;
namespace XFormDesigner.Framework.Web.UI
{
    [ToolboxData("<{0}:XProcessButtonList runat=server></{0}:XProcessButtonList>")]
    public class XProcessButtonList : WebControl
    {
        /// <summary>
        /// Width and Height always read as Unit.Empty, whatever value the base setters receive.
        /// </summary>
        public override Unit Width
        {
            get
            {
                return Unit.Empty;
            }
        }

        public override Unit Height
        {
            get
            {
                return Unit.Empty;
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if (this.DesignMode)
            {
                var placeholder = new LiteralControl();
                placeholder.Text = string.Format("<div style='box-sizing:border-box;display:inline-block;border:solid 1px #ddd;background-color:#f5f5f5;color:#aaa;font-size:12px;padding:3px 10px;'>XProcessButtonList</div>",
                    this.Width.Value - 1,
                    this.Height.Value);
                placeholder.RenderControl(writer);
            }
        }
    }
}
