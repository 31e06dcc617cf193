/*
 * Renders a button that shows how many saved snapshots a task has, and attaches the snapshot list
 * to the outer element as a JSON attribute for the client. Render builds an outer panel, an inner
 * wrap that holds the button, and a trigger icon placed after the wrap. It then moves the
 * control's own size, colors, fonts, styles and attributes onto these parts. Snapshots are read
 * over a BPM connection using the "tid" query-string value; design mode shows a count of three.
 * Popup size, the disable and hide expressions and the print flag are kept in ViewState and
 * written out as attributes or classes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design.WebControls;
using Newtonsoft.Json.Linq;
using BPM;
using BPM.Client;
using XFormDesigner.Framework.Common;
using XFormDesigner.Framework.UserInterface;

namespace XFormDesigner.Framework.Web.UI
{
	[ToolboxData("<{0}:XSnapshotList runat=server></{0}:XSnapshotList>")]
    [DefaultProperty("PopupWndWidth")]
    [TypeConverter(typeof(XSnapshotListConverter))]
    [Designer(typeof(XFormControlDesigner))]
	public class XSnapshotList : WebControl
    {
        public XSnapshotList()
        {
            BPM.Resources.UIStrings uistrings = new BPM.Resources.UIStrings();
        }

        protected override void OnPreRender(System.EventArgs e)
        {
            // Registers the page-level environment before Render runs.
            Helper.RegisterEnv(Page);

            base.OnPreRender(e);
        }

        [YZWebCategory("XForm"), DefaultValue(-1)]
        public virtual int PopupWndWidth
        {
            get
            {
                object v = ViewState["PopupWndWidth"];
                // Returns -1 when the value is unset, and Render writes it to the attribute as
                // "-1".
                return v is int ? (int)v : -1;
            }

            set
            {
                ViewState["PopupWndWidth"] = value;
            }
        }

        [YZWebCategory("XForm"), DefaultValue(-1)]
        public virtual int PopupWndHeight
        {
            get
            {
                object v = ViewState["PopupWndHeight"];
                return v is int ? (int)v : -1;
            }

            set
            {
                ViewState["PopupWndHeight"] = value;
            }
        }

        [YZWebCategory("XForm")]
        [DefaultValue("")]
        [Editor(typeof(XExpressEditor), typeof(UITypeEditor))]
        public virtual string DisableExpress
        {
            get
            {
                string s = ViewState["DisableExpress"] as string;
                // Returns an empty string when the value is unset; the attribute is written only
                // when the value is non-empty.
                return s != null ? s : string.Empty;
            }

            set
            {
                ViewState["DisableExpress"] = value;
            }
        }

        [YZWebCategory("XForm")]
        [DefaultValue("")]
        public virtual string DisableCssClass
        {
            get
            {
                // This is written as an attribute, and is also the class applied when Enabled is
                // false.
                string s = ViewState["DisableCssClass"] as string;
                return s != null ? s : string.Empty;
            }

            set
            {
                ViewState["DisableCssClass"] = value;
            }
        }

        [YZWebCategory("XForm"), DefaultValue("")]
        [Editor(typeof(XExpressEditor), typeof(UITypeEditor))]
        public virtual string HiddenExpress
        {
            get
            {
                string s = ViewState["HiddenExpress"] as string;
                return s != null ? s : string.Empty;
            }

            set
            {
                ViewState["HiddenExpress"] = value;
            }
        }

        [YZWebCategory("XForm"), DefaultValue(true)]
        public virtual bool PrintOut
        {
            get
            {
                object v = ViewState["PrintOut"];
                return v is bool ? (bool)v : true;
            }

            set
            {
                ViewState["PrintOut"] = value;
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            BPM.Resources.UIStrings uistrings = new BPM.Resources.UIStrings();

            //根层
            Panel panel = new Panel();
            panel.CssClass = "yz-xform-field-cnt yz-xform-simple-cnt yz-xform-snapshot-cnt";
            panel.Attributes.Add("XClass", "JalvaRen.Forms.Field.SnapshotList");

            //包裹层
            Panel panel_wrap = new Panel();
            panel.Controls.Add(panel_wrap);
            panel_wrap.CssClass = "yz-xform-field-wrap";

            //下三角图标
            Literal literal = new Literal();
            // The literal is added to the panel after the wrap, so the icon markup comes after the
            // wrap in the output.
            panel.Controls.Add(literal);
            literal.Text = string.Format(@"<div class=""yz-xform-field-trigger-absolute yz-xform-field-trigger-more""></div>");

            //按钮
            Button button = new Button();
            panel_wrap.Controls.Add(button);
            // With submit behavior off, the button renders as type="button" rather than as a
            // submit input.
            button.UseSubmitBehavior = false;
            button.CssClass = "yz-xform-field-ele yz-xform-field-button yz-xform-field-snapshotbutton";

            // Stays 0 when there is no tid.
            int nVersions = 0;

            if (!DesignMode)
            {
                string staskid = Page.Request.QueryString["tid"];
                if (!string.IsNullOrEmpty(staskid))
                {
                    SnapshotCollection snapshots;
                    using (BPMConnection conn = new BPMConnection())
                    {
                        conn.WebOpen();
                        // The connection is disposed before the JSON is built, because the
                        // snapshots are already in memory.
                        snapshots = conn.GetSnapshots(int.Parse(staskid));
                        nVersions = snapshots.Count;
                    }

                    // Each entry has the form {"ver":…,"date":year-month-day,"taskid":…} and is
                    // serialized without indentation.
                    JArray jsnapshots = new JArray();
                    foreach (SnapshotItem item in snapshots)
                    {
                        JObject jsnapshot = new JObject();
                        jsnapshots.Add(jsnapshot);
                        jsnapshot["ver"] = item.Version;
                        jsnapshot["date"] = Helper.DateTimeToStringYMD(item.CreateDate);
                        jsnapshot["taskid"] = item.TaskID;
                    }

                    // Set only when a tid is present; otherwise the panel has no snapshots
                    // attribute.
                    panel.Attributes["snapshots"] = jsnapshots.ToString(Newtonsoft.Json.Formatting.None);
                }
            }
            else
            {
                nVersions = 3;
            }

            // The localized format string receives the snapshot count as argument {0}.
            button.Text = string.Format(uistrings["XFormControls.XSnapshotList.Text"], nVersions);
            
            // The outer panel takes the control's UniqueID as its id.
            panel.ID = this.UniqueID;
            panel.Attributes.Add("PopupWndWidth", PopupWndWidth.ToString());
            panel.Attributes.Add("PopupWndHeight", PopupWndHeight.ToString());
            if (!string.IsNullOrEmpty(DisableExpress))
            {
                panel.Attributes.Add("DisableExpress", DisableExpress);
            }
            if (!string.IsNullOrEmpty(DisableCssClass))
            {
                panel.Attributes.Add("DisableCssClass", DisableCssClass);
            }
            if (!string.IsNullOrEmpty(HiddenExpress))
            {
                panel.Attributes.Add("HiddenExpress", HiddenExpress);
            }
            if (!PrintOut)
            {
                panel.CssClass += " yz-xform-field-notprint";
            }

            // Size, access key and tab index go on the outer panel, while colors and border go on
            // the inner wrap below.
            panel.Height = Height;
            panel.Width = Width;
            panel.AccessKey = AccessKey;
            panel.TabIndex = TabIndex;

            //将外围块的前景/背景转至包裹层上
            panel_wrap.BackColor = this.BackColor;
            panel_wrap.BorderColor = this.BorderColor;
            panel_wrap.BorderStyle = this.BorderStyle;
            panel_wrap.BorderWidth = this.BorderWidth;

            //将CssClass属性干到最外围的块
            if (!string.IsNullOrEmpty(CssClass))
            {
                // A user-supplied class is appended after the built-in classes.
                panel.CssClass = panel.CssClass + " " + CssClass;
            }

            //将字体属性放到按钮
            button.Font.CopyFrom(Font);
            button.ForeColor = ForeColor;

            if (!Enabled)
            {
                // When disabled, the panel gets DisableCssClass, or the default disabled class if
                // none is set, and the button itself is disabled.
                panel.CssClass = panel.CssClass + " " + (string.IsNullOrEmpty(DisableCssClass) ? "yz-xform-field-disabled" : DisableCssClass);
                button.Enabled = false;
            }

            panel.SkinID = SkinID;
            panel.ToolTip = ToolTip;
            panel.Visible = Visible;

            foreach (string key in Style.Keys)
            {
                // Helper.GetStyleType sorts each style key into a kind that decides where the
                // style is placed.
                StyleType type = Helper.GetStyleType(key);
                // Standard, padding and margin styles go on the inner wrap, and every other style
                // goes on the outer panel.
                if (type == StyleType.Standard || type == StyleType.Padding || type == StyleType.Margin)
                {
                    panel_wrap.Style.Add(key,Style[key]);
                }
                else
                {
                    panel.Style.Add(key, Style[key]);
                }
            }

            foreach (string key in Attributes.Keys)
            {
                // Every attribute except "style" (matched in any case) is copied to the outer
                // panel; styles are handled by the loop above.
                if (string.Compare(key, "style", true) != 0)
                {
                    panel.Attributes.Add(key, Attributes[key]);
                }
            }

            // Only the panel tree is written and base rendering is not called, so the control's
            // own tag is not output.
            panel.RenderControl(writer);
        }
    }
}
