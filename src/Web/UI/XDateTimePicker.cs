/*
 * Renders a date or date-and-time input as a nested set of div panels that is built fresh on each
 * render. A read-only text box shows the date, and depending on Type there are one or two
 * drop-down lists for the time. Every setting lives in ViewState and is copied onto the root panel
 * as CSS classes and HTML attributes, together with the control's own style and attributes. The
 * current value is the Text string. Render parses Text to choose the shown date and the selected
 * time items. On postback, LoadPostData rebuilds Text from the posted date joined with a time
 * field, or with hour and minute fields.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using XFormDesigner.Framework.Common;
using XFormDesigner.Framework.UserInterface;
using System.ComponentModel;

namespace XFormDesigner.Framework.Web.UI
{
    /// <summary>
    /// XDataBind is the property selected by default in the designer, and the toolbox markup starts
    /// the control with a one-pixel border. ValidationProperty makes validators read Text.
    /// </summary>
    [
    DefaultProperty("XDataBind"),
    ToolboxData("<{0}:XDateTimePicker BorderWidth=1 BorderColor=#DCDCDC runat=server></{0}:XDateTimePicker>"),
    TypeConverter(typeof(XDateTimePickerConverter)),
    ValidationProperty("Text"),
    Designer(typeof(XFormControlDesigner))
    ]
    public class XDateTimePicker : WebControl, ITextControl, IPostBackDataHandler
    {
        #region Constructor

        public XDateTimePicker()
            : base()
        {
        }

        #endregion

        #region Override

        protected override void OnPreRender(EventArgs e)
        {
            // Runs for each control instance, so a page with several pickers makes this call once
            // per picker.
            Helper.RegisterEnv(Page);

            base.OnPreRender(e);
        }

        #endregion

        #region Properties

        [DefaultValue("")]
        [YZWebCategory("Mobile")]
        public virtual string FieldName
        {
            // The string properties in this class read back string.Empty when nothing is stored,
            // so callers never get null. Assigning null also reads back as empty.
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
                // An unset or non-bool entry reads as true, which matches the DefaultValue(true)
                // attribute. Only a stored false turns it off.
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
            // When non-empty, Render writes it to the root's XDataBind attribute; an empty value
            // writes no attribute.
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

        [DefaultValue(DateTimePickerType.Date)]
        [YZWebCategory("XForm")]
        public virtual DateTimePickerType Type
        {
            set { ViewState["Type"] = value; }
            get
            {
                // An unset value reads as Date. The value decides both the step attribute and
                // which time lists Render builds.
                object val = ViewState["Type"];
                if (val != null)
                    return (DateTimePickerType)val;
                else
                    return DateTimePickerType.Date;
            }
        }

        [DefaultValue(false)]
        [YZWebCategory("XForm")]
        public virtual bool DisplayOnly
        {
            set { ViewState["DisplayOnly"] = value; }
            get
            {
                object val = ViewState["DisplayOnly"];
                // Unlike Visibility and PrintOut, an unset value here reads as false.
                return val is bool && (bool)val;
            }
        }

        [
        DefaultValue(""),
        YZWebCategory("XForm"),
        Editor(typeof(XExpressEditor), typeof(UITypeEditor)),
        ]
        public virtual string Express
        {
            // The ViewState key is XFormExpress, not the property name. Any code reading the raw
            // entry has to use that key.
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
            // Like Express, DisableExpress, DisableCssClass and HiddenExpress are written as
            // same-named root attributes, and only when non-empty.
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
                // Defaults to true when unset. A stored false makes Render append
                // yz-xform-field-notprint to the root classes.
                return !(val is bool) || (bool)val;
            }
        }

        public override Unit Width
        {
            get
            {
                // An empty width reads as 100 pixels. The default is computed here and not stored,
                // so assigning Unit.Empty brings it back.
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
        /// Builds a separate control tree and renders only that tree, without calling base.Render.
        /// Because of this, none of the control's own tag, Style or Attributes reach the output
        /// except what is copied across below.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            DateTime dateValue;
            // Text that fails to parse under the current culture becomes DateTime.MinValue, which
            // the rest of the method treats as no value. Text that parses to exactly MinValue is
            // therefore also shown as empty.
            if (!DateTime.TryParse(Text, out dateValue))
                dateValue = DateTime.MinValue;

            //Step
            int iStep = 0;
            // TimeMinutes gives 1, TimeMinutes15 and TimeMinutes30 give 15 and 30, and Date,
            // TimeHour and any other value fall to 60. For the single-list types the step spaces
            // the time items: 60 gives 24 items from 00:00 to 23:00, 30 gives 48 items and 15
            // gives 96.
            switch (Type)
            {
                case DateTimePickerType.TimeMinutes:
                    iStep = 1;
                    break;
                case DateTimePickerType.TimeMinutes15:
                    iStep = 15;
                    break;
                case DateTimePickerType.TimeMinutes30:
                    iStep = 30;
                    break;
                default:
                    iStep = 60;
                    break;
            }

            //root
            Panel fieldCnt = new Panel();
            // The root's CSS classes grow by appending through the rest of the method, and the
            // control's own CssClass is added last.
            fieldCnt.CssClass = "yz-xform-field-cnt yz-xform-datetime-cnt";
            if (DesignMode)
                fieldCnt.CssClass += " yz-xform-field-cnt-designtime";
            fieldCnt.Attributes.Add("XClass", "JalvaRen.Forms.Field.DateTimePicker");
            // XClass and step are written for every Type and whatever DisplayOnly or Enabled hold.
            fieldCnt.Attributes.Add("step", iStep.ToString());

            //DivCnt
            Panel fieldDivWrap = new Panel();
            // fieldDivWrap holds two sibling parts. The trigger side, fieldHSplitTrigger, later
            // receives the trigger div and the time lists; the field side, fieldHSplitField, holds
            // the date text box.
            fieldCnt.Controls.Add(fieldDivWrap);
            fieldDivWrap.CssClass = "yz-xform-field-wrap";

            //HCnt
            Panel fieldHSplitTrigger = new Panel();
            fieldDivWrap.Controls.Add(fieldHSplitTrigger);
            fieldHSplitTrigger.CssClass = "yz-xform-field-split-trigger";

            //Wrap1
            Panel fieldwrap1Date = new Panel();
            fieldHSplitTrigger.Controls.Add(fieldwrap1Date);
            fieldwrap1Date.CssClass = "yz-xform-field-content-wrap1";

            //Wrap2
            Panel fieldwrap2Date = new Panel();
            fieldwrap1Date.Controls.Add(fieldwrap2Date);
            fieldwrap2Date.CssClass = "yz-xform-field-content-wrap2";

            //Element middle-aligned assister
            Literal dateAssister = new Literal();
            fieldwrap2Date.Controls.Add(dateAssister);
            dateAssister.Text = "<i class=\"yz-xform-field-ele-assist\"></i>";

            //HSlip
            Panel fieldHSplitField = new Panel();
            fieldDivWrap.Controls.Add(fieldHSplitField);
            fieldHSplitField.CssClass = "yz-xform-field-split-field";

            //Wrap1
            Panel fieldwrap1 = new Panel();
            fieldHSplitField.Controls.Add(fieldwrap1);
            fieldwrap1.CssClass = "yz-xform-field-content-wrap1";

            //Wrap2
            Panel fieldwrap2 = new Panel();
            fieldwrap1.Controls.Add(fieldwrap2);
            fieldwrap2.CssClass = "yz-xform-field-content-wrap2";

            //Element middle-aligned assister
            Literal fieldValueAssister = new Literal();
            fieldwrap2.Controls.Add(fieldValueAssister);
            fieldValueAssister.Text = "<i class=\"yz-xform-field-ele-assist\"></i>";

            //Date Value
            TextBox datePicker = new TextBox();
            fieldwrap2.Controls.Add(datePicker);
            datePicker.CssClass = "yz-xform-field-ele yz-xform-field-ele-trans yz-xform-field-ele-input yz-xform-field-ele-date";
            // The box shows only what Helper.DateTimeToStringYMD makes of the parsed value. With
            // no value, the box stays empty.
            datePicker.ReadOnly = true;

            if (dateValue != DateTime.MinValue)
                datePicker.Text = Helper.DateTimeToStringYMD(dateValue);

            // DisplayOnly adds a class to the root and skips the trigger and the time lists below.
            // The date box is still rendered.
            if (DisplayOnly)
            {
                fieldCnt.CssClass += " yz-xform-datetime-cnt-displayonly";
            }

            if (!DisplayOnly)
            {
                Literal dateTrigger = new Literal();
                fieldwrap2Date.Controls.Add(dateTrigger);
                dateTrigger.Text = "<div class=\"yz-xform-field-ele yz-xform-field-trigger-date\"></div>";

                // Date adds only the triggeronly class. TimeHour, TimeMinutes15 and TimeMinutes30
                // share one list of hh:mm items, and TimeMinutes gets separate hour and minute
                // lists. Any other value gets just the trigger div.
                switch (Type)
                {

                    default:
                        break;
                    case DateTimePickerType.Date:
                        fieldCnt.CssClass += " yz-xform-datetime-cnt-triggeronly";
                        break;
                    case DateTimePickerType.TimeHour:
                    case DateTimePickerType.TimeMinutes15:
                    case DateTimePickerType.TimeMinutes30:
                        fieldCnt.CssClass += " yz-xform-datetime-cnt-hour";
                        {
                            //Time value
                            DropDownList dateHourPicker = new DropDownList();
                            fieldwrap2Date.Controls.Add(dateHourPicker);
                            // The time lists take Enabled when they are created, so a disabled
                            // control renders them disabled even though the later !Enabled block
                            // touches only the date box.
                            dateHourPicker.Enabled = Enabled;
                            dateHourPicker.CssClass = "yz-xform-field-ele yz-xform-field-ele-trans yz-xform-field-ele-input yz-xform-field-ele-select yz-xform-field-ele-time";
                            dateHourPicker.Font.CopyFrom(Font);
                            dateHourPicker.ForeColor = ForeColor;

                            for (int iHour = 0; iHour < 24; iHour++)
                            {
                                // An item is marked selected only on an exact hour and minute
                                // match. For example, 09:20 with step 15 matches none of 09:00,
                                // 09:15 or 09:30, so no item is marked; with step 60, only values
                                // on the hour match.
                                for (int iMinutes = 0; iMinutes < 60; iMinutes = iMinutes + iStep)
                                {
                                    string itemText = iHour.ToString("00") + ":" + iMinutes.ToString("00");
                                    ListItem item = new ListItem(itemText, itemText);
                                    if (dateValue != DateTime.MinValue && iHour == dateValue.Hour && iMinutes == dateValue.Minute)
                                        item.Selected = true;

                                    dateHourPicker.Items.Add(item);
                                }
                            }
                        }
                        break;
                    case DateTimePickerType.TimeMinutes:
                        fieldCnt.CssClass += " yz-xform-datetime-cnt-hourminutes";
                        {
                            //Time value
                            DropDownList dateHourPicker = new DropDownList();
                            fieldwrap2Date.Controls.Add(dateHourPicker);
                            dateHourPicker.Enabled = Enabled;
                            dateHourPicker.CssClass = "yz-xform-field-ele yz-xform-field-ele-trans yz-xform-field-ele-input yz-xform-field-ele-select yz-xform-field-ele-hour";
                            dateHourPicker.Font.CopyFrom(Font);
                            dateHourPicker.ForeColor = ForeColor;

                            // Hour and minute are matched separately here. For example, 09:20
                            // marks 09 in this list and 20 in the minute list.
                            for (int iHour = 0; iHour < 24; iHour++)
                            {
                                string itemText = iHour.ToString("00");
                                ListItem item = new ListItem(itemText, itemText);
                                if (dateValue != DateTime.MinValue && iHour == dateValue.Hour)
                                    item.Selected = true;

                                dateHourPicker.Items.Add(item);
                            }

                            DropDownList dateMinutesPicker = new DropDownList();
                            fieldwrap2Date.Controls.Add(dateMinutesPicker);
                            dateMinutesPicker.Enabled = Enabled;
                            dateMinutesPicker.CssClass = "yz-xform-field-ele yz-xform-field-ele-trans yz-xform-field-ele-input yz-xform-field-ele-select yz-xform-field-ele-minutes";
                            dateMinutesPicker.Font.CopyFrom(Font);
                            dateMinutesPicker.ForeColor = ForeColor;

                            // The minute list always has 60 items, 00 to 59, whatever iStep holds.
                            for (int iMinutes = 0; iMinutes < 60; iMinutes = iMinutes + 1)
                            {
                                string itemText = iMinutes.ToString("00");
                                ListItem item = new ListItem(itemText, itemText);
                                if (dateValue != DateTime.MinValue && iMinutes == dateValue.Minute)
                                    item.Selected = true;

                                dateMinutesPicker.Items.Add(item);
                            }
                        }
                        break;
                }
            }

            // The root element takes the control's UniqueID as its ID. LoadPostData reads the
            // posted date under that same UniqueID.
            fieldCnt.ID = UniqueID;

            if (!string.IsNullOrEmpty(XDataBind))
                fieldCnt.Attributes.Add("XDataBind", XDataBind);

            // Type is always written as the enum name, such as Date or TimeMinutes15. DisplayOnly
            // is written only when true, as "True".
            fieldCnt.Attributes.Add("Type", Type.ToString());

            if (DisplayOnly)
                fieldCnt.Attributes.Add("DisplayOnly", DisplayOnly.ToString());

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

            // Width reads 100 pixels when unset, so the root always gets a width.
            fieldCnt.Height = Height;
            fieldCnt.Width = Width;
            fieldCnt.ClientIDMode = ClientIDMode;

            if (!Enabled)
            {
                fieldCnt.CssClass += " yz-xform-field-disabled";
                // Only the date box is switched off here; the time lists already copied Enabled
                // when they were built.
                datePicker.Enabled = false;
            }

            fieldCnt.EnableTheming = EnableTheming;
            fieldCnt.SkinID = SkinID;
            fieldCnt.ToolTip = ToolTip;
            fieldCnt.Visible = Visible;

            datePicker.AccessKey = AccessKey;
            datePicker.TabIndex = TabIndex;

            // The border and back color go to the inner wrap, not to the root.
            fieldDivWrap.BackColor = BackColor;
            fieldDivWrap.BorderColor = BorderColor;
            fieldDivWrap.BorderStyle = BorderStyle;
            fieldDivWrap.BorderWidth = BorderWidth;

            if (!string.IsNullOrEmpty(CssClass))
                fieldCnt.CssClass += " " + CssClass;

            datePicker.Font.CopyFrom(Font);
            datePicker.ForeColor = ForeColor;

            // Style entries are split between two elements. Standard, padding and margin entries go
            // to the inner wrap, which also gets the border and back color, and every other entry
            // goes to the root.
            foreach (string stylekey in Style.Keys)
            {
                StyleType type = Helper.GetStyleType(stylekey);
                if (type == StyleType.Standard || type == StyleType.Padding || type == StyleType.Margin)
                    fieldDivWrap.Style.Add(stylekey, Style[stylekey]);
                else
                    fieldCnt.Style.Add(stylekey, Style[stylekey]);
            }

            // style is skipped in any letter case because the Style entries were already split
            // above. Every other attribute is added to the root.
            foreach (string attributekey in Attributes.Keys)
            {
                if (string.Compare(attributekey, "style", true) != 0)
                    fieldCnt.Attributes.Add(attributekey, Attributes[attributekey]);
            }

            // The generated panels and lists are never added to this control's Controls, so they
            // exist only for this one render.
            fieldCnt.RenderControl(writer);
        }

        #endregion

        #region Text

        [Browsable(false)]
        [DefaultValue("")]
        [Category("Appearance")]
        public virtual string Text
        {
            get
            {
                // A non-string entry reads as empty. Render parses this value, and LoadPostData
                // replaces it on postback.
                object obj = ViewState["Text"];
                return (obj is string) ? (string)obj : String.Empty;
            }
            set
            {
                ViewState["Text"] = value;
            }
        }

        #endregion

        #region IPostBackDataHandler Members

        /// <summary>
        /// postDataKey is not used. The field names are built from UniqueID and IdSeparator with
        /// the suffixes time, hour and minutes.
        /// </summary>
        bool IPostBackDataHandler.LoadPostData(string postDataKey, System.Collections.Specialized.NameValueCollection postCollection)
        {
            string val = postCollection[UniqueID];
            string valTime = postCollection[UniqueID + IdSeparator + "time"];
            string valHour = postCollection[UniqueID + IdSeparator + "hour"];
            string valMinutes = postCollection[UniqueID + IdSeparator + "minutes"];
            
            // If the posted date is missing or empty, Text keeps its earlier value.
            if (!string.IsNullOrEmpty(val))
            {
                // A time field takes precedence over hour and minutes. For example, date D with
                // hour 09 and minutes 05 gives "D 09:05"; if time holds 14:30 as well, the result
                // is "D 14:30".
                if (!string.IsNullOrEmpty(valTime))
                    val = val + " " + valTime;
                else if (!string.IsNullOrEmpty(valHour))
                    val = val + " " + valHour + ":" + valMinutes;

                this.Text = val;
            }

            // Always reports a change, so the page calls RaisePostDataChangedEvent, which does
            // nothing.
            return true;
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent()
        {
        }

        #endregion
    }
}
