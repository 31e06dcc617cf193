/*
 * Declares a load button that behaves exactly like XExcelDataImportButton and adds no members.
 */
using System.ComponentModel.Design;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing.Design;
using System.Web.UI.Design;

namespace XFormDesigner.Framework.Web.UI
{
    public class XExcelDataLoadButton : XExcelDataImportButton
    {
    }
}
