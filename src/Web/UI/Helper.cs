using System;
using System.Configuration;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace XFormDesigner.Framework.Web.UI
{
    /// <summary>
    /// Shared work of the form controls: the client engine's page environment, style key
    /// categories and text formats.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// Registers the client form engine once per page: the script named by the appSetting
        /// "XForm.ScriptUrl" and the stylesheet named by "XForm.CssUrl". A missing setting registers
        /// nothing; the stylesheet needs a &lt;head runat="server"&gt;.
        /// </summary>
        public static void RegisterEnv(Page page)
        {
            Register(page, "XForm.ScriptUrl", "XForm.CssUrl");
        }

        /// <summary>
        /// The same for the validators' script and stylesheet, "XForm.ValidatorScriptUrl" and
        /// "XForm.ValidatorCssUrl".
        /// </summary>
        public static void ValidatorPreRender(Page page)
        {
            Register(page, "XForm.ValidatorScriptUrl", "XForm.ValidatorCssUrl");
        }

        private static void Register(Page page, string scriptKey, string cssKey)
        {
            if (page == null || page.Items.Contains(scriptKey))
                return;
            page.Items[scriptKey] = true;

            string scriptUrl = ConfigurationManager.AppSettings[scriptKey];
            if (!String.IsNullOrEmpty(scriptUrl))
                page.ClientScript.RegisterClientScriptInclude(typeof(Helper), scriptKey, page.ResolveClientUrl(scriptUrl));

            string cssUrl = ConfigurationManager.AppSettings[cssKey];
            if (!String.IsNullOrEmpty(cssUrl) && page.Header != null)
            {
                HtmlLink link = new HtmlLink();
                link.Href = cssUrl;
                link.Attributes["rel"] = "stylesheet";
                link.Attributes["type"] = "text/css";
                page.Header.Controls.Add(link);
            }
        }

        /// <summary>
        /// Padding and margin keys are their own categories, size and position keys are Layout, and
        /// every other key is Standard.
        /// </summary>
        public static StyleType GetStyleType(string styleKey)
        {
            string key = styleKey.Trim().ToLowerInvariant();
            if (key.StartsWith("padding"))
                return StyleType.Padding;
            if (key.StartsWith("margin"))
                return StyleType.Margin;

            switch (key)
            {
                case "width":
                case "height":
                case "min-width":
                case "min-height":
                case "max-width":
                case "max-height":
                case "left":
                case "top":
                case "right":
                case "bottom":
                case "position":
                case "float":
                case "clear":
                case "z-index":
                    return StyleType.Layout;
                default:
                    return StyleType.Standard;
            }
        }

        public static string HtmlEncode(string text)
        {
            return HttpUtility.HtmlEncode(text);
        }

        /// <summary>
        /// The user's name when there is one, else the account.
        /// </summary>
        public static string GetUserShortName(string account, string fullOrDisplayName)
        {
            return String.IsNullOrEmpty(fullOrDisplayName) ? account : fullOrDisplayName;
        }

        public static string DateTimeToStringYMD(DateTime value)
        {
            return value.ToString("yyyy-MM-dd");
        }

        public static string DateTimeToStringYMDHM(DateTime value)
        {
            return value.ToString("yyyy-MM-dd HH:mm");
        }
    }
}
