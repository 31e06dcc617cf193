using System.Web.UI.Design;

namespace XFormDesigner.Framework.Web.UI
{
    /// <summary>
    /// Designer of the form controls: the controls render their own design-time markup.
    /// </summary>
    public class XFormControlDesigner : ControlDesigner
    {
    }
}
