namespace XFormDesigner.Framework.Web.UI
{
}
