/*
 * Defines ASP.NET server controls for a form designer: a radio button, a radio button list, two
 * browser-button variants, a child-form link and a hidden field. Most controls keep their form
 * settings (data binding, expressions, CSS classes, print flag) in ViewState, and each getter
 * returns a default when the entry is unset. At render time outside design mode, non-empty
 * settings are copied onto the rendered element as custom HTML attributes for client-side script.
 * Render methods change CssClass, Text or NavigateUrl only for output and put the saved values
 * back in a finally block. Several controls implement ITableDefineService so the designer can
 * learn their result columns and parameter tables.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Drawing.Design;
using XFormDesigner.Framework.UserInterface;
using BPM;
using BPM.Client;
using BPM.Resources;
using XFormDesigner.Framework.Common;

namespace XFormDesigner.Framework.Web.UI
{
	/// <summary>
	/// XRadioButton is RadioButton with more features called XForm.
	/// </summary>
	[ToolboxData("<{0}:XRadioButton runat=server></{0}:XRadioButton>")]
	[DefaultProperty("XDataBind")]
    [TypeConverterAttribute(typeof(XRadioButtonConverter))]
	[Designer(typeof(XFormControlDesigner))]
	public class XRadioButton : RadioButton
	{
		#region Events

        /// <summary>
        /// Calls Helper.RegisterEnv with the hosting page on every pre-render, before the base
        /// radio button does its own pre-render work.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            Helper.RegisterEnv(Page);
            base.OnPreRender(e);
        }

		#endregion

		#region Properties

		[YZWebCategory("Mobile"), DefaultValue(true)]
		public virtual bool Visibility
		{
			get
			{
				// Any missing or non-bool entry reads as true, so a control whose Visibility was
				// never set counts as visible.
				object o = ViewState["Visibility"];
				return (o is bool) ? (bool)o : true;
			}
			set
			{
				ViewState["Visibility"] = value;
			}
		}

        /// <summary>
        /// An unset or non-string entry reads as empty, and Render treats an empty value as "write
        /// no XDataBind attribute".
        /// </summary>
        [YZWebCategory("XForm"), DefaultValue("")]
        [Editor(typeof(XBindEditor), typeof(UITypeEditor))]
        public virtual string XDataBind
        {
            get
            {
                object o = ViewState["XDataBind"];
                return (o is string) ? (string)o : string.Empty;
            }

            set
            {
                ViewState["XDataBind"] = value;
            }
        }
        
        [YZWebCategory("XForm"), DefaultValue("")]
        public virtual string Value
        {
            get
            {
                object o = ViewState["Value"];
                return (o is string) ? (string)o : string.Empty;
            }

            set
            {
                ViewState["Value"] = value;
            }
        }

        /// <summary>
        /// Stored under the ViewState key XFormExpress, not Express. Code that reads ViewState
        /// directly must use that key.
        /// </summary>
        [YZWebCategory("XForm"), DefaultValue("")]
        [Editor(typeof(XExpressEditor), typeof(UITypeEditor))]
        public virtual string Express
        {
            get
            {
                object o = ViewState["XFormExpress"];
                return (o is string) ? (string)o : string.Empty;
            }

            set
            {
                ViewState["XFormExpress"] = value;
            }
        }

        [YZWebCategory("XForm"), DefaultValue("")]
        [Editor(typeof(XExpressEditor), typeof(UITypeEditor))]
        public virtual string DisableExpress
        {
            get
            {
                object o = ViewState["DisableExpress"];
                return (o is string) ? (string)o : string.Empty;
            }

            set
            {
                ViewState["DisableExpress"] = value;
            }
        }

        /// <summary>
        /// When non-empty, Render uses this in place of the default disabled class and also emits
        /// it as a DisableCssClass attribute.
        /// </summary>
        [YZWebCategory("XForm"), DefaultValue("")]
        public virtual string DisableCssClass
        {
            get
            {
                object o = ViewState["DisableCssClass"];
                return (o is string) ? (string)o : string.Empty;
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
                object o = ViewState["HiddenExpress"];
                return (o is string) ? (string)o : string.Empty;
            }

            set
            {
                ViewState["HiddenExpress"] = value;
            }
        }

        /// <summary>
        /// Defaults to true. When false, Render appends the not-print CSS class to the wrapper.
        /// </summary>
        [YZWebCategory("XForm"), DefaultValue(true)]
        public virtual bool PrintOut
        {
            get
            {
                object o = ViewState["PrintOut"];
                return (o is bool) ? (bool)o : true;
            }

            set
            {
                ViewState["PrintOut"] = value;
            }
        }

		#endregion

		#region Render

		/// <summary>
		/// Adds the client attributes and wrapper classes for this render only, then lets the base
		/// radio button write the markup.
		/// </summary>
		protected override void Render(HtmlTextWriter writer)
		{
			// Both values are changed below for output only. The finally block restores them, so
			// the page's own CssClass and Text stay as set.
			string cssClassSave = CssClass;
            string textSave = Text;

			try
			{
                // In the designer an empty label is shown as the bracketed UniqueID. For example,
                // UniqueID RadioButton1 is shown as [RadioButton1].
                if (DesignMode && String.IsNullOrEmpty(Text))
                {
                    Text = string.Format("[{0}]", UniqueID);
                }

                if (!DesignMode)
                {
                    // Client attributes are written only at run time. XClass names the client-side
                    // field class, and each optional setting is added only when it is non-empty.
                    Attributes.Add("XClass", "JalvaRen.Forms.Field.RadioButton");
                    
                    if (!string.IsNullOrEmpty(XDataBind))
                        Attributes.Add("XDataBind", XDataBind);

                    if (!string.IsNullOrEmpty(Value))
                        Attributes.Add("Value", Value);

                    if (!string.IsNullOrEmpty(Express))
                        Attributes.Add("Express", Express);

                    if (!string.IsNullOrEmpty(DisableExpress))
                        Attributes.Add("DisableExpress", DisableExpress);

                    if (!string.IsNullOrEmpty(DisableCssClass))
                        Attributes.Add("DisableCssClass", DisableCssClass);

                    if (!string.IsNullOrEmpty(HiddenExpress))
                        Attributes.Add("HiddenExpress", HiddenExpress);
                }

                // With CssClass "mine" the result is the two wrap classes followed by " mine". An
                // empty CssClass adds nothing, so no trailing space appears.
                CssClass = "yz-xform-field-checkradio-item-wrap yz-xform-field-radiobutton-item-wrap" + (string.IsNullOrEmpty(cssClassSave) ? "" : (" " + cssClassSave));
                if (!PrintOut)
                    CssClass += " yz-xform-field-notprint";

                // Enabled false with an empty DisableCssClass appends " yz-xform-field-disabled".
                // With DisableCssClass "off" it appends " off" instead.
                if (!Enabled)
                    CssClass += " " + (string.IsNullOrEmpty(DisableCssClass) ? "yz-xform-field-disabled" : DisableCssClass);

                base.Render(writer);
			}
			finally
			{
                // Runs even if base rendering throws, so the temporary label and class list never
                // outlive this call.
                Text = textSave;
				CssClass = cssClassSave;
			}
		}

        #endregion
	}

	/// <summary>
	/// XRadioButtonList is RadioButtonList with more features called XForm.
	/// </summary>
	[ToolboxData("<{0}:XRadioButtonList runat=server></{0}:XRadioButtonList>")]
	[DefaultProperty("XDataBind")]
    [TypeConverterAttribute(typeof(XRadioButtonListConverter))]
	[Designer(typeof(XFormControlDesigner))]
	public class XRadioButtonList : RadioButtonList
	{
		#region Construction

		/// <summary>
		/// Fixes this list's RenderingCompatibility at 4.0, so the base list renders with that
		/// version's markup whatever the site-wide setting is.
		/// </summary>
		public XRadioButtonList()
        {
            RenderingCompatibility = new Version(4, 0);
		}

		#endregion

		#region Events

        /// <summary>
        /// Registers the page environment first, then lets the base list pre-render before item
        /// classes are set.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            Helper.RegisterEnv(Page);
            base.OnPreRender(e);

            // Every item gets the same fixed class list. This replaces any class attribute the
            // item already carried.
            foreach(ListItem item in Items)
                item.Attributes["class"] = "yz-xform-field-repeater-item-wrap yz-xform-field-checkradio-item-wrap yz-xform-field-radiobutton-item-wrap yz-xform-field-radiobuttonlist-item-wrap";
        }

        #endregion

        #region Properties

        /// <summary>
        /// Kept in ViewState. An unset entry reads as empty.
        /// </summary>
        [YZWebCategory("Mobile"), DefaultValue("")]
        public virtual string FieldName
        {
            get
            {
                object o = ViewState["FieldName"];
                return (o is string) ? (string)o : string.Empty;
            }
            set
            {
                ViewState["FieldName"] = value;
            }
        }

        /// <summary>
        /// A missing entry reads as true.
        /// </summary>
        [YZWebCategory("Mobile"), DefaultValue(true)]
        public virtual bool Visibility
        {
            get
            {
                object o = ViewState["Visibility"];
                return (o is bool) ? (bool)o : true;
            }
            set
            {
                ViewState["Visibility"] = value;
            }
        }

        [YZWebCategory("XForm"), DefaultValue("")]
        [Editor(typeof(XBindEditor), typeof(UITypeEditor))]
        public virtual string XDataBind
        {
            get
            {
                object o = ViewState["XDataBind"];
                return (o is string) ? (string)o : string.Empty;
            }

            set
            {
                ViewState["XDataBind"] = value;
            }
        }

        /// <summary>
        /// Uses the ViewState key XFormExpress, the same key as the single radio button.
        /// </summary>
        [YZWebCategory("XForm"), DefaultValue("")]
        [Editor(typeof(XExpressEditor), typeof(UITypeEditor))]
        public virtual string Express
        {
            get
            {
                object o = ViewState["XFormExpress"];
                return (o is string) ? (string)o : string.Empty;
            }

            set
            {
                ViewState["XFormExpress"] = value;
            }
        }

        [YZWebCategory("XForm"), DefaultValue("")]
        [Editor(typeof(XExpressEditor), typeof(UITypeEditor))]
        public virtual string DisableExpress
        {
            get
            {
                object o = ViewState["DisableExpress"];
                return (o is string) ? (string)o : string.Empty;
            }

            set
            {
                ViewState["DisableExpress"] = value;
            }
        }

        [YZWebCategory("XForm"), DefaultValue("")]
        public virtual string DisableCssClass
        {
            get
            {
                object o = ViewState["DisableCssClass"];
                return (o is string) ? (string)o : string.Empty;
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
                object o = ViewState["HiddenExpress"];
                return (o is string) ? (string)o : string.Empty;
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
                object o = ViewState["PrintOut"];
                return (o is bool) ? (bool)o : true;
            }

            set
            {
                ViewState["PrintOut"] = value;
            }
        }

        #endregion

        #region Render

        /// <summary>
        /// Works like the single radio button's Render. The list has no Value attribute, and only
        /// CssClass is saved and restored.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
		{
            string cssClassSave = CssClass;

			try
			{
                // An empty list in the designer gets one placeholder item with localized "not
                // bound" text. The item is added to Items itself, so later design-time renders see
                // a non-empty list.
                if (DesignMode && Items.Count == 0)
                {
                    UIStrings uiStrings = new UIStrings();
                    Items.Add(new ListItem(uiStrings["ProcessDesigner.Common.NotBind"]));
                }

                if (!DesignMode)
                {
                    // Outside the designer, the list XClass and each non-empty setting are added
                    // as attributes on the list's container.
                    Attributes.Add("XClass", "JalvaRen.Forms.Field.RadioButtonList");

                    if (!string.IsNullOrEmpty(XDataBind))
                        Attributes.Add("XDataBind", XDataBind);

                    if (!string.IsNullOrEmpty(Express))
                        Attributes.Add("Express", Express);

                    if (!string.IsNullOrEmpty(DisableExpress))
                        Attributes.Add("DisableExpress", DisableExpress);

                    if (!string.IsNullOrEmpty(DisableCssClass))
                        Attributes.Add("DisableCssClass", DisableCssClass);

                    if (!string.IsNullOrEmpty(HiddenExpress))
                        Attributes.Add("HiddenExpress", HiddenExpress);
                }

                // The container classes come first and the page's own CssClass is appended with
                // one space. An empty CssClass adds nothing.
                CssClass = "yz-xform-field-repeater-cnt yz-xform-field-radiobuttonlist-cnt" + (string.IsNullOrEmpty(cssClassSave) ? "" : (" " + cssClassSave));
                if (!PrintOut)
                    CssClass += " yz-xform-field-notprint";

                // The disabled class follows the same rule as the radio button: DisableCssClass if
                // set, otherwise the default disabled class.
                if (!Enabled)
                    CssClass += " " + (string.IsNullOrEmpty(DisableCssClass) ? "yz-xform-field-disabled" : DisableCssClass);

                base.Render(writer);
			}
			finally
			{
                // Only CssClass was changed here, so only CssClass is restored.
                CssClass = cssClassSave;
			}
		}

        #endregion
    }

    /// <summary>
    /// A browser button whose designer schema is one fixed three-column table.
    /// </summary>
    [ToolboxData("<{0}:XSelectTest runat=server></{0}:XSelectTest>")]
    public class XSelectTest : XBrowserButton, ITableDefineService
    {
        /// <summary>
        /// Built once in the static constructor and shared by every instance of the control.
        /// </summary>
        static FlowDataTable _table;
        /// <summary>
        /// Runs once per application domain, before the first use of the type. The columns are
        /// Data1, Data2 and Data3.
        /// </summary>
        static XSelectTest()
        {
            FlowDataTable table = new FlowDataTable("XSelectTest");
            table.Columns.Add(new FlowDataColumn("Data1"));
            table.Columns.Add(new FlowDataColumn("Data2"));
            table.Columns.Add(new FlowDataColumn("Data3"));
            _table = table;
        }

        #region ITableDefineService Members

        /// <summary>
        /// Returns the same shared table object on every call and ignores the identity argument.
        /// </summary>
        FlowDataTable ITableDefineService.GetDataSourceSchame(IXFormDesignerWebServerIdentity iWebServerIdentity)
        {
            return _table;
        }

        /// <summary>
        /// This control declares no parameter table.
        /// </summary>
        FlowDataTable ITableDefineService.GetDataSourceParams(IXFormDesignerWebServerIdentity iWebServerIdentity)
        {
            return null;
        }

        #endregion
    }

    /// <summary>
    /// A browser button for picking users. It adds multi-select and append-mode attributes, and its
    /// schema holds member fields plus any extension attributes the server reports.
    /// </summary>
    [ToolboxData("<{0}:XSelectUserButton runat=server Width=\"21px\"></{0}:XSelectUserButton>")]
    [DefaultProperty("DataMap")]
    [TypeConverterAttribute(typeof(XSelectUserButtonConverter))]
    public class XSelectUserButton : XBrowserButton, ITableDefineService
    {
        #region Properties

        /// <summary>
        /// Fixed client class name. The base browser button reads it through this override.
        /// </summary>
        public override string XClass
        {
            get
            {
                return "JalvaRen.Forms.Field.SelectUserButton";
            }
        }

        [YZWebCategory("Mobile"), DefaultValue(true)]
        public virtual bool Visibility
        {
            get
            {
                object o = ViewState["Visibility"];
                return (o is bool) ? (bool)o : true;
            }
            set
            {
                ViewState["Visibility"] = value;
            }
        }

        /// <summary>
        /// Defaults to false. Render writes the attribute only when this is true.
        /// </summary>
        [YZWebCategory("XForm"), DefaultValue(false)]
        public virtual bool MultiSelect
        {
            get
            {
                object o = ViewState["MultiSelect"];
                return (o is bool) ? (bool)o : false;
            }

            set
            {
                ViewState["MultiSelect"] = value;
            }
        }

        /// <summary>
        /// An unset or wrongly typed entry reads as RemoveEmptyRow.
        /// </summary>
        [YZWebCategory("XForm"), DefaultValue(XAppendMode.RemoveEmptyRow)]
        public virtual XAppendMode AppendMode
        {
            get
            {
                object o = ViewState["AppendMode"];
                return (o is XAppendMode) ? (XAppendMode)o : XAppendMode.RemoveEmptyRow;
            }

            set
            {
                ViewState["AppendMode"] = value;
            }
        }
        
        #endregion

        #region Render

        /// <summary>
        /// Adds the user-picker attributes and wrapper class, then hands off to the base browser
        /// button. CssClass is restored in finally.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            string savedCssClass = CssClass;

            try
            {
                if (!DesignMode)
                {
                    // MultiSelect is written only when true, as the string "True". AppendMode is
                    // always written by enum name, for example "RemoveEmptyRow".
                    if (MultiSelect)
                        Attributes.Add("MultiSelect", MultiSelect.ToString());

                    Attributes.Add("AppendMode", AppendMode.ToString());
                }

                // With CssClass "wide" the output class is "yz-xform-field-seluserbutton wide".
                // Without one, only the fixed class is used.
                CssClass = "yz-xform-field-seluserbutton" + (string.IsNullOrEmpty(savedCssClass) ? "" : " " + savedCssClass);

                base.Render(writer);
            }
            finally
            {
                CssClass = savedCssClass;
            }
        }

        #endregion

        #region ITableDefineService Members

        /// <summary>
        /// Builds a new table on each call. It holds seventeen fixed member columns, and any
        /// extension attribute names fetched from the server for "BPMOU" are appended after them.
        /// </summary>
        FlowDataTable ITableDefineService.GetDataSourceSchame(IXFormDesignerWebServerIdentity iWebServerIdentity)
        {
            FlowDataTable dt = new FlowDataTable("SelectMember");
            dt.Columns.Add(new FlowDataColumn("Account"));
            dt.Columns.Add(new FlowDataColumn("DisplayName"));
            dt.Columns.Add(new FlowDataColumn("MemberFullName"));
            dt.Columns.Add(new FlowDataColumn("LeaderTitle"));
            dt.Columns.Add(new FlowDataColumn("Department"));
            dt.Columns.Add(new FlowDataColumn("Description"));
            dt.Columns.Add(new FlowDataColumn("Sex"));
            dt.Columns.Add(new FlowDataColumn("Birthday"));
            dt.Columns.Add(new FlowDataColumn("HRID"));
            dt.Columns.Add(new FlowDataColumn("DateHired"));
            dt.Columns.Add(new FlowDataColumn("Office"));
            dt.Columns.Add(new FlowDataColumn("CostCenter"));
            dt.Columns.Add(new FlowDataColumn("OfficePhone"));
            dt.Columns.Add(new FlowDataColumn("HomePhone"));
            dt.Columns.Add(new FlowDataColumn("Mobile"));
            dt.Columns.Add(new FlowDataColumn("EMail"));
            dt.Columns.Add(new FlowDataColumn("WWWHomePage"));

            BPMObjectNameCollection extAttrNames = null;
            // With no identity no server call is made, so only the fixed columns are returned. A
            // null result from the server has the same effect.
            if (iWebServerIdentity != null)
                extAttrNames = DesigntimeCommunication.GetUserExtAttrNames(iWebServerIdentity, "BPMOU");
            if (extAttrNames != null)
            {
                // Extension columns are appended in the order the server collection yields them.
                foreach (string attr in extAttrNames)
                    dt.Columns.Add(new FlowDataColumn(attr));
            }

            return dt;
        }

        /// <summary>
        /// This control declares no parameter table.
        /// </summary>
        FlowDataTable ITableDefineService.GetDataSourceParams(IXFormDesignerWebServerIdentity iWebServerIdentity)
        {
            return null;
        }

        #endregion
    }

	#region XChildFormLink

	/// <summary>
	/// XChildFormLink
	/// </summary>
	[ToolboxData("<{0}:XChildFormLink runat=server></{0}:XChildFormLink>")]
	[DefaultProperty("XDataBind")]
	[ValidationProperty("Text")]
    [TypeConverterAttribute(typeof(XChildFormLinkConverter))]
	[Designer(typeof(XFormControlDesigner))]
    public class XChildFormLink : XHyperLink, ITableDefineService
    {
        #region Events

        /// <summary>
        /// Registers the page environment before the base hyperlink pre-renders.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            Helper.RegisterEnv(Page);
            base.OnPreRender(e);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Overrides the base field name with a ViewState-backed value that defaults to empty.
        /// </summary>
        [YZWebCategory("Mobile"), DefaultValue("")]
        public override string FieldName
        {
            get
            {
                object o = ViewState["FieldName"];
                return (o is string) ? (string)o : string.Empty;
            }
            set
            {
                ViewState["FieldName"] = value;
            }
        }

        /// <summary>
        /// A missing entry reads as true.
        /// </summary>
        [YZWebCategory("Mobile"), DefaultValue(true)]
        public override bool Visibility
        {
            get
            {
                object o = ViewState["Visibility"];
                return (o is bool) ? (bool)o : true;
            }
            set
            {
                ViewState["Visibility"] = value;
            }
        }

        /// <summary>
        /// Reads are never empty: when the base text is empty, a localized default from UIStrings
        /// is returned. Setting an empty value stores it, so later reads still return the default.
        /// </summary>
        [YZWebCategory("XForm"), DefaultValue("")]
        [Editor(typeof(XChildFormLinkTextEditor), typeof(UITypeEditor))]
        public override string Text
        {
            get
            {
                string text = base.Text;
                if (string.IsNullOrEmpty(text))
                    text = new UIStrings()["XFormControls.XChildFormLink.ChildForm"];

                return text;
            }
            set
            {
                base.Text = value;
            }
        }

        /// <summary>
        /// A missing entry reads as empty. Render always writes this as an attribute, even when it
        /// is empty.
        /// </summary>
        [YZWebCategory("XForm"), DefaultValue("")]
        [Editor(typeof(XFormApplicationNameEditor), typeof(UITypeEditor))]
        public string FormApplication
        {
            get
            {
                string formApplication = (string)ViewState["FormApplication"];
                if (formApplication == null)
                    formApplication = string.Empty;
                return formApplication;
            }

            set
            {
                ViewState["FormApplication"] = value;
            }
        }

        /// <summary>
        /// When unset, reads return "Param1,Param2", which GetDataSourceParams turns into the two
        /// columns Param1 and Param2.
        /// </summary>
        [YZWebCategory("XForm"), DefaultValue("")]
        public string ParamNames
        {
            get
            {
                object o = ViewState["ParamNames"];
                return (o is string) ? (string)o : "Param1,Param2";
            }
            set
            {
                ViewState["ParamNames"] = value;
            }
        }

        [YZWebCategory("XForm"), DefaultValue("")]
        [Editor(typeof(XFilterEditor), typeof(UITypeEditor))]
        public string ParamsFill
        {
            get
            {
                object o = ViewState["ParamsFill"];
                return (o is string) ? (string)o : string.Empty;
            }
            // Parses the text into key/value pairs using the filter element and map separators,
            // then stores the re-serialized form. The stored string can therefore differ from the
            // text that was assigned.
            set
            {
                XKeyValueCollection dict = new XKeyValueCollection(value, XKeyValueCollection.FilterEleSplit, XKeyValueCollection.MapEquSplit);
                ViewState["ParamsFill"] = dict.ToString(XKeyValueCollection.FilterEleSplit, XKeyValueCollection.MapEquSplit, true);
            }
        }

        [YZWebCategory("XForm"), DefaultValue("")]
        [Editor(typeof(XDataMapEditor), typeof(UITypeEditor))]
        public virtual string DataMap
        {
            get
            {
                object o = ViewState["DataMap"];
                return (o is string) ? (string)o : string.Empty;
            }
            // Normalized the same way as ParamsFill, but pairs are split on the plain element
            // separator rather than the filter one.
            set
            {
                XKeyValueCollection dict = new XKeyValueCollection(value, XKeyValueCollection.EleSplit, XKeyValueCollection.MapEquSplit);
                ViewState["DataMap"] = dict.ToString(XKeyValueCollection.EleSplit, XKeyValueCollection.MapEquSplit, true);
            }
        }

        /// <summary>
        /// Defaults to -1. Render always writes the number as text, so an unset width is sent as
        /// "-1".
        /// </summary>
        [YZWebCategory("XForm"), DefaultValue(-1)]
        public virtual int PopupWndWidth
        {
            get
            {
                object o = ViewState["PopupWndWidth"];
                return (o is int) ? (int)o : -1;
            }

            set
            {
                ViewState["PopupWndWidth"] = value;
            }
        }

        /// <summary>
        /// Same as PopupWndWidth: defaults to -1 and is always written.
        /// </summary>
        [YZWebCategory("XForm"), DefaultValue(-1)]
        public virtual int PopupWndHeight
        {
            get
            {
                object o = ViewState["PopupWndHeight"];
                return (o is int) ? (int)o : -1;
            }

            set
            {
                ViewState["PopupWndHeight"] = value;
            }
        }

        /// <summary>
        /// Hidden from the property grid. Render always writes it, so an unset value goes out as an
        /// empty Value attribute.
        /// </summary>
        [DefaultValue(""), Browsable(false)]
        public virtual string Value
        {
            get
            {
                object o = ViewState["Value"];
                return (o is string) ? (string)o : string.Empty;
            }

            set
            {
                ViewState["Value"] = value;
            }
        }

        /// <summary>
        /// Container classes supplied to the base hyperlink for this control.
        /// </summary>
        protected override string BaseCls
        {
            get
            {
                return "yz-xform-field-cnt yz-xform-hyperlink-cnt yz-xform-childformlink-cnt";
            }
        }

        /// <summary>
        /// Client class name supplied to the base hyperlink.
        /// </summary>
        protected override string XClass
        {
            get
            {
                return "JalvaRen.Forms.Field.ChildFormLink";
            }
        }

        /// <summary>
        /// Hides the base NavigateUrl: reads return "#" and writes are discarded. Code holding the
        /// control as its base type still reaches the base property, which Render sets itself.
        /// </summary>
        [DefaultValue("#"), Browsable(false)]
        public string NavigateUrl
        {
            get
            {
                return "#";
            }
            set
            {
            }
        }

        #endregion

        #region Render

        /// <summary>
        /// HiddenExpress is written only when it is non-empty. PrintOut is written only when false,
        /// as "False". The base then adds its own attributes.
        /// </summary>
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            if (!string.IsNullOrEmpty(HiddenExpress))
                writer.AddAttribute("HiddenExpress", HiddenExpress);

            if (!PrintOut)
                writer.AddAttribute("PrintOut", PrintOut.ToString());

            base.AddAttributesToRender(writer);
        }

        /// <summary>
        /// Forces the link target to "#" for output and adds the child-form attributes. The real
        /// base NavigateUrl is put back afterwards.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            // Saved through base so that the "#" returned by this class's own property is not what
            // gets restored.
            string navigateUrlSave = base.NavigateUrl;

            try
            {
                base.NavigateUrl = "#";

                if (!DesignMode)
                {
                    // Outside the designer, FormApplication is always emitted. Parameters, map,
                    // sizes and value are handled below.
                    Attributes.Add("FormApplication", FormApplication);

                    if (!string.IsNullOrEmpty(ParamsFill))
                    {
                        // Only the parameter-fill part of the data source is filled in. All other
                        // parts are empty strings and the flag is false, and the serialized result
                        // becomes the XDataSource attribute.
                        XDataSource dataSource = new XDataSource(string.Empty, string.Empty, string.Empty, string.Empty, ParamsFill, string.Empty, false);
                        Attributes.Add("XDataSource", dataSource.ToString());
                    }

                    if (!string.IsNullOrEmpty(DataMap))
                        Attributes.Add("DataMap", DataMap);

                    // Both sizes are written on every run-time render, including the -1 defaults.
                    Attributes.Add("PopupWndWidth", PopupWndWidth.ToString());
                    Attributes.Add("PopupWndHeight", PopupWndHeight.ToString());

                    Attributes.Add("Value", Value);
                }

                base.Render(writer);
            }
            finally
            {
                // Restores the base link target even if rendering throws.
                base.NavigateUrl = navigateUrlSave;
            }
        }

        #endregion

        #region ITableDefineService Members

        /// <summary>
        /// A new two-column table, Key and SN, describing what the child form posts back.
        /// </summary>
        FlowDataTable ITableDefineService.GetDataSourceSchame(IXFormDesignerWebServerIdentity iWebServerIdentity)
        {
            FlowDataTable dt = new FlowDataTable("PostResult");
            dt.Columns.Add(new FlowDataColumn("Key"));
            dt.Columns.Add(new FlowDataColumn("SN"));
            return dt;
        }

        /// <summary>
        /// Builds one column per distinct, non-empty parameter name taken from ParamNames.
        /// </summary>
        FlowDataTable ITableDefineService.GetDataSourceParams(IXFormDesignerWebServerIdentity iWebServerIdentity)
        {
            FlowDataTable dt = new FlowDataTable("Params");

            // Names may be separated by commas or semicolons. For example, "A; B,,A" yields
            // columns A and B: blanks are skipped and the repeated A is added once.
            string[] paramNames = ParamNames.Split(new char[] { ',', ';' });
            foreach (string paramName in paramNames)
            {
                string trimedParamName = paramName;

                if (trimedParamName != null)
                    trimedParamName = trimedParamName.Trim();

                if (!string.IsNullOrEmpty(trimedParamName) && !dt.Columns.Contains(trimedParamName))
                    dt.Columns.Add(new FlowDataColumn(trimedParamName));
            }

            return dt;
        }

        #endregion
    }

    #endregion

    #region XHiddenField

    /// <summary>
    /// XHiddenField
    /// </summary>
    [ToolboxData("<{0}:XHiddenField runat=server></{0}:XHiddenField>")]
    [DefaultProperty("XDataBind")]
    [NonVisualControl(false)]
    public class XHiddenField : HiddenField
    {
        #region Events

        /// <summary>
        /// Registers the page environment before the base hidden field pre-renders.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            Helper.RegisterEnv(Page);
            base.OnPreRender(e);
        }

        #endregion

        #region Properties

        /// <summary>
        /// An unset entry reads as empty, and Render then writes no XDataBind attribute.
        /// </summary>
        [YZWebCategory("XForm"), DefaultValue("")]
        [Editor(typeof(XBindEditor), typeof(UITypeEditor))]
        public virtual string XDataBind
        {
            get
            {
                object o = ViewState["XDataBind"];
                return (o is string) ? (string)o : string.Empty;
            }

            set
            {
                ViewState["XDataBind"] = value;
            }
        }

        /// <summary>
        /// Uses the ViewState key XFormExpress, like the other controls.
        /// </summary>
        [YZWebCategory("XForm"), DefaultValue("")]
        [Editor(typeof(XExpressEditor), typeof(UITypeEditor))]
        public virtual string Express
        {
            get
            {
                object o = ViewState["XFormExpress"];
                return (o is string) ? (string)o : string.Empty;
            }

            set
            {
                ViewState["XFormExpress"] = value;
            }
        }

        #endregion

        #region Render

        /// <summary>
        /// Writes the input tag itself instead of calling the base render, so it can add the
        /// binding attributes. Entries in the control's Attributes collection are not written.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            if (DesignMode)
            {
                TextBox box = new TextBox();
                box.BorderWidth = Unit.Pixel(1);
                box.Width = Unit.Pixel(10);
                box.RenderControl(writer);

                return;
            }

            string name = UniqueID;
            if (Page != null)
            {
                // VerifyRenderingInServerForm throws when the control is not inside a server form.
                // The name is registered for event validation so the posted value is accepted on
                // postback.
                Page.VerifyRenderingInServerForm(this);
                Page.ClientScript.RegisterForEventValidation(name);
            }

            writer.AddAttribute(HtmlTextWriterAttribute.Type, "hidden");
            if (name != null)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Name, name);
            }
            // The id attribute is written only when an ID was set, and it uses ClientID so it
            // matches the client-side element id.
            if (ID != null)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            }
            // An empty value writes no value attribute at all.
            string text = Value;
            if (text.Length > 0)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Value, text);
            }

            // Binding and expression attributes follow the same rule as the other controls:
            // present only when non-empty.
            if (!string.IsNullOrEmpty(XDataBind))
                writer.AddAttribute("XDataBind", XDataBind);

            if (!string.IsNullOrEmpty(Express))
                writer.AddAttribute("Express", Express);

            // Emits a single input element with its closing tag.
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
        }

        #endregion
    }

    #endregion
}
