/*
 * Extends DropDownList but renders its own markup: a nested div wrapper around a new inner
 * drop-down list. The inner list receives this control's items, data-binding settings, font and
 * color, with an optional empty-valued prompt item placed first. Settings stored in ViewState are
 * written as HTML attributes on the root panel. These include a data source, value and display
 * columns, and a data map normalized when set. Style entries are split between the root and an
 * inner wrap, as the date picker does. The ITableNameService members expose parts of the
 * XDataSource value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.WebControls;

using XFormDesigner.Framework.Common;
using XFormDesigner.Framework.UserInterface;

namespace XFormDesigner.Framework.Web.UI
{
    /// <summary>
    /// XDataBind is the property selected by default in the designer. The converter and the
    /// designer are the same kind used by the other XForm controls.
    /// </summary>
    [
    DefaultProperty("XDataBind"),
    ToolboxData("<{0}:XDropDownList runat=server></{0}:XDropDownList>"),
    TypeConverter(typeof(XDropDownListConverter)),
    Designer(typeof(XFormControlDesigner))
    ]
    public class XDropDownList : DropDownList, ITableNameService
    {
        #region Override

        protected override void OnPreRender(EventArgs e)
        {
            // Called for each list instance during pre-render, before the base DropDownList
            // pre-render runs.
            Helper.RegisterEnv(Page);

            base.OnPreRender(e);
        }

        #endregion

        #region Properties

        [DefaultValue("")]
        [YZWebCategory("Mobile")]
        public virtual string FieldName
        {
            // Like the other string properties here, it reads back string.Empty rather than null
            // when nothing is stored.
            set { ViewState["FieldName"] = value; }
            get
            {
                string val = ViewState["FieldName"] as string;
                if (val != null)
                    return val;
                else
                    return string.Empty;
            }
        }

        [DefaultValue(true)]
        [YZWebCategory("Mobile")]
        public virtual bool Visibility
        {
            set { ViewState["Visibility"] = value; }
            get
            {
                object val = ViewState["Visibility"];
                // An unset or non-bool entry reads as true; only a stored false turns it off.
                return !(val is bool) || (bool)val;
            }
        }

        [
        DefaultValue(""),
        YZWebCategory("XForm"),
        Editor(typeof(XBindEditor), typeof(UITypeEditor)),
        ]
        public virtual string XDataBind
        {
            // Written to the root's XDataBind attribute only when non-empty.
            set { ViewState["XDataBind"] = value; }
            get
            {
                string val = ViewState["XDataBind"] as string;
                if (val != null)
                    return val;
                else
                    return string.Empty;
            }
        }

        [
        DefaultValue(typeof(XDataSource), ""),
        YZWebCategory("XForm"),
        Editor(typeof(XDataSourceEditor), typeof(UITypeEditor)),
        ]
        public virtual XDataSource XDataSource
        {
            // Builds a new XDataSource from the stored string on every read, so the result is
            // never null. Changes made to the returned object are lost unless it is assigned back.
            get
            {
                return new XDataSource(ViewState["XDataSource"] as string);
            }
            set
            {
                // Only the object's ToString() text is kept, and the getter rebuilds the object
                // from that text. Whatever XDataSource holds has to survive that round trip. Null
                // stores an empty string.
                string text;
                if (value != null)
                {
                    text = value.ToString();
                }
                else
                {
                    text = string.Empty;
                }
                ViewState["XDataSource"] = text;
            }
        }

        [
        DefaultValue(""),
        YZWebCategory("XForm"),
        Editor(typeof(XColumnNameEditor), typeof(UITypeEditor)),
        ]
        public string ValueColumn
        {
            // Stored as given, with no check against the data source's columns. It becomes the
            // ValueColumn root attribute when non-empty.
            set { ViewState["ValueColumn"] = value; }
            get
            {
                string val = ViewState["ValueColumn"] as string;
                if (val != null)
                    return val;
                else
                    return string.Empty;
            }
        }

        [
        DefaultValue(""),
        YZWebCategory("XForm"),
        Editor(typeof(XColumnNameEditor), typeof(UITypeEditor)),
        ]
        public string DisplayColumn
        {
            set { ViewState["DisplayColumn"] = value; }
            get
            {
                string val = ViewState["DisplayColumn"] as string;
                if (val != null)
                    return val;
                else
                    return string.Empty;
            }
        }

        [
        DefaultValue(""),
        YZWebCategory("XForm"),
        Editor(typeof(XDataMapEditor), typeof(UITypeEditor)),
        ]
        public virtual string DataMap
        {
            set
            {
                // The assigned text is parsed into key/value pairs, with EleSplit between entries
                // and MapEquSplit inside each entry. It is then stored in the collection's own
                // output format, so the getter may return different text from what was assigned.
                XKeyValueCollection oCol = new XKeyValueCollection(value,
                    XKeyValueCollection.EleSplit,
                    XKeyValueCollection.MapEquSplit);

                ViewState["DataMap"] = oCol.ToString(XKeyValueCollection.EleSplit, XKeyValueCollection.MapEquSplit, true);
            }

            get
            {
                string val = ViewState["DataMap"] as string;
                if (val != null)
                    return val;
                else
                    return string.Empty;
            }
        }

        [DefaultValue("")]
        [YZWebCategory("XForm")]
        public string PromptText
        {
            set { ViewState["PromptText"] = value; }
            get
            {
                string val = ViewState["PromptText"] as string;
                if (val != null)
                    return val.Trim();
                else
                    return string.Empty;
            }
        }

        [
        DefaultValue(""),
        YZWebCategory("XForm"),
        Editor(typeof(XExpressEditor), typeof(UITypeEditor)),
        ]
        public virtual string Express
        {
            // The ViewState key is XFormExpress, as in the date picker, not the property name.
            set { ViewState["XFormExpress"] = value; }
            get
            {
                string val = ViewState["XFormExpress"] as string;
                if (val != null)
                    return val;
                else
                    return string.Empty;
            }
        }

        [
        DefaultValue(""),
        YZWebCategory("XForm"),
        Editor(typeof(XExpressEditor), typeof(UITypeEditor)),
        ]
        public virtual string DisableExpress
        {
            // DisableExpress, DisableCssClass and HiddenExpress each become a same-named root
            // attribute only when non-empty.
            set { ViewState["DisableExpress"] = value; }
            get
            {
                string val = ViewState["DisableExpress"] as string;
                if (val != null)
                    return val;
                else
                    return string.Empty;
            }
        }

        [DefaultValue("")]
        [YZWebCategory("XForm")]
        public virtual string DisableCssClass
        {
            set { ViewState["DisableCssClass"] = value; }
            get
            {
                string val = ViewState["DisableCssClass"] as string;
                if (val != null)
                    return val;
                else
                    return string.Empty;
            }
        }

        [
        DefaultValue(""),
        YZWebCategory("XForm"),
        Editor(typeof(XExpressEditor), typeof(UITypeEditor)),
        ]
        public virtual string HiddenExpress
        {
            set { ViewState["HiddenExpress"] = value; }
            get
            {
                string val = ViewState["HiddenExpress"] as string;
                if (val != null)
                    return val;
                else
                    return string.Empty;
            }
        }

        [
        DefaultValue(true),
        YZWebCategory("XForm"),
        ]
        public virtual bool PrintOut
        {
            set { ViewState["PrintOut"] = value; }
            get
            {
                object val = ViewState["PrintOut"];
                // Defaults to true when unset; false adds yz-xform-field-notprint to the root.
                return !(val is bool) || (bool)val;
            }
        }

        [Browsable(true)]
        public override Color BorderColor
        {
            // The three border overrides only pass through to the base; Browsable(true) shows them
            // in the property grid. Render copies them onto the inner wrap rather than onto the
            // inner list.
            set { base.BorderColor = value; }
            get { return base.BorderColor; }
        }

        [Browsable(true)]
        public override BorderStyle BorderStyle
        {
            set { base.BorderStyle = value; }
            get { return base.BorderStyle; }
        }

        [Browsable(true)]
        public override Unit BorderWidth
        {
            set { base.BorderWidth = value; }
            get { return base.BorderWidth; }
        }

        public override Unit Width
        {
            get
            {
                // An empty width reads as 100 pixels without being stored, so Unit.Empty restores
                // the default.
                Unit u = base.Width;
                if (u.IsEmpty)
                    u = new Unit(100f, UnitType.Pixel);
                return u;
            }

            set
            {
                base.Width = value;
            }
        }

        #endregion

        #region Render

        /// <summary>
        /// Replaces DropDownList rendering completely, since base.Render is not called. This
        /// control's own select never appears; the inner list stands in for it.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            //root
            Panel fieldCnt = new Panel();
            fieldCnt.CssClass = "yz-xform-field-cnt yz-xform-select-cnt yz-xform-dropdownlist-cnt";
            fieldCnt.Attributes.Add("XClass", "JalvaRen.Forms.Field.DropDownList");

            //DivCnt          
            Panel fieldDivWrap = new Panel();
            fieldCnt.Controls.Add(fieldDivWrap);
            fieldDivWrap.CssClass = "yz-xform-field-wrap";

            //Wrap1
            Panel fieldwrap1 = new Panel();
            fieldDivWrap.Controls.Add(fieldwrap1);
            fieldwrap1.CssClass = "yz-xform-field-content-wrap1";

            //Wrap2
            Panel fieldwrap2 = new Panel();
            fieldwrap1.Controls.Add(fieldwrap2);
            fieldwrap2.CssClass = "yz-xform-field-content-wrap2";

            //Element middle-aligned assister
            Literal fieldValueAssister = new Literal();
            fieldwrap2.Controls.Add(fieldValueAssister);
            fieldValueAssister.Text = "<i class=\"yz-xform-field-ele-assist\"></i>";

            //DropDownList
            DropDownList innerList = new DropDownList();
            fieldwrap2.Controls.Add(innerList);
            innerList.CssClass = "yz-xform-field-ele yz-xform-field-ele-trans yz-xform-field-ele-input yz-xform-field-ele-select";

            //properties

            fieldCnt.ID = UniqueID;

            if (!string.IsNullOrEmpty(XDataBind))
                fieldCnt.Attributes.Add("XDataBind", XDataBind);

            // XDataSource is rebuilt from ViewState on each read here. The attribute is written
            // only when its text form is non-empty.
            if (!string.IsNullOrEmpty(XDataSource.ToString()))
                fieldCnt.Attributes.Add("XDataSource", XDataSource.ToString());

            if (!string.IsNullOrEmpty(ValueColumn))
                fieldCnt.Attributes.Add("ValueColumn", ValueColumn);

            if (!string.IsNullOrEmpty(DisplayColumn))
                fieldCnt.Attributes.Add("DisplayColumn", DisplayColumn);

            if (!string.IsNullOrEmpty(DataMap))
                fieldCnt.Attributes.Add("DataMap", DataMap);

            if (!string.IsNullOrEmpty(PromptText))
                fieldCnt.Attributes.Add("PromptText", PromptText);

            if (!string.IsNullOrEmpty(Express))
                fieldCnt.Attributes.Add("Express", Express);

            if (!string.IsNullOrEmpty(DisableExpress))
                fieldCnt.Attributes.Add("DisableExpress", DisableExpress);

            if (!string.IsNullOrEmpty(DisableCssClass))
                fieldCnt.Attributes.Add("DisableCssClass", DisableCssClass);

            if (!string.IsNullOrEmpty(HiddenExpress))
                fieldCnt.Attributes.Add("HiddenExpress", HiddenExpress);

            if (!PrintOut)
                fieldCnt.CssClass += " yz-xform-field-notprint";

            //Width/Height
            fieldCnt.Height = Height;
            fieldCnt.Width = Width;

            // The data-binding settings below are copied as settings only; this method does not
            // call DataBind on the inner list.
            innerList.AppendDataBoundItems = AppendDataBoundItems;
            innerList.CausesValidation = CausesValidation;
            fieldCnt.ClientIDMode = ClientIDMode;

            // Disabling adds a class to the root and turns off the inner list.
            if (!Enabled)
            {
                fieldCnt.CssClass += " yz-xform-field-disabled";
                innerList.Enabled = false;
            }

            fieldCnt.EnableTheming = EnableTheming;
            fieldCnt.SkinID = SkinID;
            fieldCnt.ToolTip = ToolTip;
            fieldCnt.Visible = Visible;

            innerList.AccessKey = AccessKey;
            innerList.TabIndex = TabIndex;

            innerList.DataMember = DataMember;
            innerList.DataSource = DataSource;
            innerList.DataSourceID = DataSourceID;
            innerList.DataTextField = DataTextField;
            innerList.DataTextFormatString = DataTextFormatString;
            innerList.DataValueField = DataValueField;

            fieldDivWrap.BackColor = BackColor;
            fieldDivWrap.BorderColor = BorderColor;
            fieldDivWrap.BorderStyle = BorderStyle;
            fieldDivWrap.BorderWidth = BorderWidth;

            // The control's own CssClass goes after all computed classes.
            if (!string.IsNullOrEmpty(CssClass))
                fieldCnt.CssClass = fieldCnt.CssClass + " " + CssClass;

            innerList.Font.CopyFrom(Font);
            innerList.ForeColor = ForeColor;
            // Read before Text, whose getter selects the first item when none is selected.
            bool itemSelected = false;
            foreach (ListItem li in Items)
                itemSelected |= li.Selected;
            // Text is applied while the inner list is still empty; the prompt and items are added
            // after it.
            innerList.Text = Text;

            ListItem promptItem = null;
            if (!string.IsNullOrEmpty(PromptText))
            {
                // The prompt has an empty value and is added first, so it sits at index 0, and
                // choosing it posts an empty value.
                promptItem = new ListItem(PromptText, string.Empty);
                innerList.Items.Add(promptItem);
            }

            // Items are added after the prompt, in their existing order. For example, with prompt
            // Choose and items A and B, the list is Choose, A, B. With nothing selected, Choose is
            // shown; if B was selected, B stays selected.
            foreach (ListItem li in Items)
            {
                innerList.Items.Add(li);
            }

            // With a prompt present, the prompt is selected unless one of this control's items
            // already is, as a saved or posted value.
            if (promptItem != null && !itemSelected)
                innerList.SelectedIndex = 0;

            // Same split as the date picker. Standard, padding and margin go to the inner wrap, and
            // the rest go to the root.
            foreach (string stylekey in Style.Keys)
            {
                // Helper.GetStyleType decides each key's target. Only Standard, Padding and Margin
                // keys go to the inner wrap.
                StyleType type = Helper.GetStyleType(stylekey);
                if (type == StyleType.Standard || type == StyleType.Padding || type == StyleType.Margin)
                    fieldDivWrap.Style.Add(stylekey, Style[stylekey]);
                else
                    fieldCnt.Style.Add(stylekey, Style[stylekey]);
            }

            foreach (string attributekey in Attributes.Keys)
            {
                // style is compared without regard to case and skipped, because Style was handled
                // above. All other attributes move to the root.
                if (string.Compare(attributekey, "style", true) != 0)
                    fieldCnt.Attributes.Add(attributekey, Attributes[attributekey]);
            }

            // Only the root is rendered. The inner controls are built fresh on each render and are
            // not added to this control's Controls.
            fieldCnt.RenderControl(writer);
        }

        #endregion

        #region ITableNameService Members

        string ITableNameService.DataSourceName
        {
            get
            {
                // The getter always returns a new object, so this and the three members below
                // always read from it: DataSource here, then TableName, ProcedureName and ESB.
                if (XDataSource == null)
                    return null;
                else
                    return XDataSource.DataSource;
            }
        }

        string ITableNameService.TableName
        {
            get
            {
                if (XDataSource == null)
                    return null;
                else
                    return XDataSource.TableName;
            }
        }

        string ITableNameService.ProcedureName
        {
            get
            {
                if (XDataSource == null)
                    return null;
                else
                    return XDataSource.ProcedureName;
            }
        }

        string ITableNameService.ESB
        {
            get
            {
                if (XDataSource == null)
                    return null;
                else
                    return XDataSource.ESB;
            }
        }

        #endregion
    }
}
