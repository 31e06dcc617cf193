using System.Web.UI;

// Images the attachment controls show in the designer (blank placeholders).
[assembly: WebResource("XFormDesigner.Framework.Css.attachment_doc.png", "image/png")]
[assembly: WebResource("XFormDesigner.Framework.Css.attachment_xls.png", "image/png")]
