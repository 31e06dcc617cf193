/*
 * Renders each form control on its own through WebPage.Render and compares the markup that the
 * client form engine reads. Most controls share one shape: an outer div with the id, a container
 * class, any not-print, read-only or disabled class and engine attributes such as XClass,
 * XDataBind and DataMap; then a wrap div taking the remaining inline styles; then the element
 * itself. The tests check that strings set on controls are tidied before they are written, that
 * attributes left unset are left out, and that each control's fixed XClass is used.
 */
using System;
using System.Web.UI.WebControls;
using XFormDesigner.Framework.Common;
using XFormDesigner.Framework.Web.UI;
using Xunit;

namespace XFormDesigner.Framework.Tests
{
    /// <summary>
    /// The markup each form control builds for the client form engine, rendered by a page.
    /// </summary>
    public class WebControlTests
    {
        [Fact]
        public void TextBoxSplitsStylesAndMarksReadOnlyAndNotPrinted()
        {
            // DataMap is tidied on the way out: spaces around names and '->' go, the empty entry
            // goes, and 'Age->' with no target is dropped, leaving 'Name->T.Name'.
            XTextBox box = new XTextBox { ID = "Reason", XDataBind = "T.Reason", DataMap = " Name -> T.Name ;; Age-> ", Text = "x" };
            box.PrintOut = false;
            // Disabled with the ReadOnly behaviour, the box gets the readonly class and a readonly
            // attribute on its input rather than a disabled one.
            box.Enabled = false;
            box.DisableBehavior = DisableBehavior.ReadOnly;
            // Float stays on the outer div beside the default 100px width, while colour and
            // padding move to the wrap div, as the expected markup below shows.
            box.Style["color"] = "red";
            box.Style["padding"] = "2px";
            box.Style["float"] = "left";

            string html = WebPage.Render(box);

            WebPage.InOrder(html, "<div id=\"Reason\" class=\"yz-xform-field-cnt yz-xform-input-cnt yz-xform-textbox-cnt yz-xform-field-notprint yz-xform-field-readonly\"",
                "XClass=\"JalvaRen.Forms.Field.TextBox\" XDataBind=\"T.Reason\" DataMap=\"Name->T.Name\"", "width:100px;float:left;",
                "<div class=\"yz-xform-field-wrap\" style=\"color:red;padding:2px;\">", "yz-xform-field-split-field", "yz-xform-field-content-wrap1",
                "yz-xform-field-content-wrap2", "<input type=\"text\" value=\"x\" readonly=\"ReadOnly\"");
            // Expression and format attributes are written only when set.
            Assert.DoesNotContain("Express", html);
            Assert.DoesNotContain("Format", html);
        }

        [Fact]
        public void LabelWithDisplayTextKeepsValueHiddenAndShowsDisplayLabel()
        {
            // With ValueToDisplayText the raw value sits in a hidden span, and a second span, its
            // id ending in '$dsp' like the posted key in PostBackTests, shows the display text.
            XLabel label = new XLabel { ID = "Who", Text = "tom", Enabled = false };
            label.ValueToDisplayText = new XValueToDisplayText("{\"DataSource\":\"Default\",\"TableName\":\"Employees\"}");
            label.Style["border-color"] = "red";
            // Height goes to the outer div and the border colour to the wrap.
            label.Style["height"] = "20px";

            string html = WebPage.Render(label);

            WebPage.InOrder(html, "<div id=\"Who\" class=\"yz-xform-field-cnt yz-xform-label-cnt yz-xform-field-disabled\" XClass=\"JalvaRen.Forms.Field.Label\"",
                "ValueToDisplayText=\"{&quot;DataSource&quot;:&quot;Default&quot;,&quot;TableName&quot;:&quot;Employees&quot;}\"", "height:20px",
                "<div class=\"yz-xform-field-wrap\" style=\"border-color:red;\">", "<span class=\"yz-xform-field-ele yz-xform-field-label\" style=\"display:none;\">tom</span>",
                "<span id=\"Who$dsp\" class=\"aspNetDisabled yz-xform-field-ele yz-xform-field-ele-trans yz-xform-field-label yz-xform-field-label-display\"");
            Assert.DoesNotContain("XDataBind", html);
        }

        [Fact]
        public void ButtonIsPlainButtonUnlessClientSubmit()
        {
            // Disabled, the input gets the disabled attribute and DisableCssClass joins its class;
            // DisableExpress and DisableCssClass are also written as attributes for the engine.
            XButton button = new XButton { ID = "Calc", Text = "Calc", DisableExpress = "a==1", DisableCssClass = "off", Enabled = false };
            string html = WebPage.Render(button);
            Assert.Contains("<input type=\"button\" name=\"Calc\" value=\"Calc\" disabled=\"disabled\" id=\"Calc\" class=\"yz-xform-field-button off\"", html);
            Assert.Contains("XClass=\"JalvaRen.Forms.Field.Button\" DisableExpress=\"a==1\" DisableCssClass=\"off\"", html);
            Assert.DoesNotContain("HiddenExpress", html);

            // ClientSubmit turns the input into a submit button.
            Assert.Contains("type=\"submit\"", WebPage.Render(new XButton { ID = "Save", ClientSubmit = true }));
        }

        [Fact]
        public void CheckBoxPutsValueOnInputAndEngineAttributesOnWrap()
        {
            // The engine attributes and the not-print class go on the wrapping span, while the
            // value goes on the input itself.
            XCheckBox box = new XCheckBox { ID = "Urgent", Text = "Urgent", XDataBind = "T.Urgent", Value = "1", PrintOut = false };
            string html = WebPage.Render(box);
            WebPage.InOrder(html, "<span class=\"yz-xform-field-checkradio-item-wrap yz-xform-field-checkbox-item-wrap yz-xform-field-notprint\" XClass=\"JalvaRen.Forms.Field.CheckBox\" XDataBind=\"T.Urgent\">",
                "<input id=\"Urgent\" type=\"checkbox\" name=\"Urgent\" Value=\"1\" />");
            Assert.DoesNotContain("Express", html);
        }

        [Fact]
        public void CheckBoxListClassesContainerAndEveryItem()
        {
            XCheckBoxList list = new XCheckBoxList { ID = "Notify", XDataBind = "T.Notify", Express = "1" };
            list.Items.Add(new ListItem("Mail", "mail"));
            list.Items.Add(new ListItem("SMS", "sms"));
            string html = WebPage.Render(list);
            Assert.Contains("<table id=\"Notify\" class=\"yz-xform-field-repeater-cnt yz-xform-field-checkboxlist-cnt\" XClass=\"JalvaRen.Forms.Field.CheckBoxList\" XDataBind=\"T.Notify\" Express=\"1\">", html);
            // Splitting on the item wrap markup yields one more piece than there are matches, so
            // pieces minus one counts them: two items, two wraps.
            Assert.Equal(2, html.Split(new[] { "<span class=\"yz-xform-field-repeater-item-wrap yz-xform-field-checkradio-item-wrap yz-xform-field-checkbox-item-wrap yz-xform-field-checkboxlist-item-wrap\"><input" }, StringSplitOptions.None).Length - 1);
        }

        [Fact]
        public void RadioButtonCarriesValueAndDisabledClass()
        {
            // Disabled puts the disabled class on the wrap span; no XDataBind attribute appears,
            // since none was set.
            XRadioButton radio = new XRadioButton { ID = "Half", GroupName = "Kind", Text = "Half", Value = "half", Enabled = false };
            string html = WebPage.Render(radio);
            Assert.Contains("yz-xform-field-checkradio-item-wrap yz-xform-field-radiobutton-item-wrap yz-xform-field-disabled\"", html);
            Assert.Contains("XClass=\"JalvaRen.Forms.Field.RadioButton\"", html);
            Assert.Contains("value=\"half\"", html);
            Assert.DoesNotContain("XDataBind", html);
        }

        [Fact]
        public void RadioButtonListClassesContainerAndEveryItem()
        {
            // Disabled, the list appends DisableCssClass to its container class as well as writing
            // it as an attribute.
            XRadioButtonList list = new XRadioButtonList { ID = "Kind", XDataBind = "T.Kind", DisableCssClass = "off", Enabled = false };
            list.Items.Add(new ListItem("Annual", "annual"));
            string html = WebPage.Render(list);
            Assert.Contains("yz-xform-field-repeater-cnt yz-xform-field-radiobuttonlist-cnt off\" XClass=\"JalvaRen.Forms.Field.RadioButtonList\" XDataBind=\"T.Kind\" DisableCssClass=\"off\"", html);
            Assert.Contains("yz-xform-field-repeater-item-wrap yz-xform-field-checkradio-item-wrap yz-xform-field-radiobutton-item-wrap yz-xform-field-radiobuttonlist-item-wrap\"", html);
        }

        [Fact]
        public void DropDownListPutsPromptFirstAndDataSourceOnContainer()
        {
            // PromptText is trimmed to 'Choose' and the trailing ';' of DataMap is dropped; the
            // prompt becomes the first option, with an empty value, and it is selected because no
            // item is.
            XDropDownList list = new XDropDownList { ID = "Dept", PromptText = " Choose ", ValueColumn = "Code", DataMap = "Name->T.Dept;" };
            list.XDataSource = new XDataSource("{\"DataSource\":\"Default\",\"TableName\":\"Departments\"}");
            list.Items.Add(new ListItem("Sales", "S"));
            list.Style["color"] = "red";
            string html = WebPage.Render(list);
            WebPage.InOrder(html, "<div id=\"Dept\" class=\"yz-xform-field-cnt yz-xform-select-cnt yz-xform-dropdownlist-cnt\" XClass=\"JalvaRen.Forms.Field.DropDownList\"",
                "XDataSource=\"{&quot;DataSource&quot;:&quot;Default&quot;,&quot;TableName&quot;:&quot;Departments&quot;}\" ValueColumn=\"Code\" DataMap=\"Name->T.Dept\" PromptText=\"Choose\"",
                "<div class=\"yz-xform-field-wrap\" style=\"color:red;\">", "<select class=\"yz-xform-field-ele yz-xform-field-ele-trans yz-xform-field-ele-input yz-xform-field-ele-select\">",
                "<option selected=\"selected\" value=\"\">Choose</option>", "<option value=\"S\">Sales</option>");
            Assert.DoesNotContain("DisplayColumn", html);

            // A selected item, such as a saved or posted value, stays selected under the prompt.
            XDropDownList saved = new XDropDownList { ID = "Dept", PromptText = "Choose" };
            // With an item selected, the prompt still comes first but is no longer selected, and
            // SelectedValue reports the item's value.
            saved.Items.Add(new ListItem("Sales", "S"));
            saved.Items.Add(new ListItem("Support", "P") { Selected = true });
            WebPage.InOrder(WebPage.Render(saved), "<option value=\"\">Choose</option>", "<option value=\"S\">Sales</option>", "<option selected=\"selected\" value=\"P\">Support</option>");
            Assert.Equal("P", saved.SelectedValue);
        }

        [Fact]
        public void ListBoxCopiesRowsAndItems()
        {
            // Rows becomes the select's size attribute, and the height is set to auto.
            XListBox list = new XListBox { ID = "Products", Rows = 3, DisplayColumn = "Name", HiddenExpress = "h", PrintOut = false };
            list.Items.Add(new ListItem("Laptop", "P1"));
            string html = WebPage.Render(list);
            WebPage.InOrder(html, "<div id=\"Products\" class=\"yz-xform-field-cnt yz-xform-select-cnt yz-xform-listbox-cnt yz-xform-field-notprint\" XClass=\"JalvaRen.Forms.Field.ListBox\" DisplayColumn=\"Name\" HiddenExpress=\"h\"",
                "<select size=\"3\"", "style=\"height:auto;\"", "<option value=\"P1\">Laptop</option>");
            Assert.DoesNotContain("XDataSource", html);
        }

        [Fact]
        public void DateTimePickerSplitsDateAndSelectsTime()
        {
            // Text is split at the space: the date goes into a read-only input and the time
            // selects the matching quarter-hour option; step 15 and the -hour container class come
            // from TimeMinutes15.
            XDateTimePicker picker = new XDateTimePicker { ID = "Start", Type = DateTimePickerType.TimeMinutes15, Text = "2024-03-05 09:45", XDataBind = "T.Start" };
            string html = WebPage.Render(picker);
            WebPage.InOrder(html, "<div id=\"Start\" class=\"yz-xform-field-cnt yz-xform-datetime-cnt yz-xform-datetime-cnt-hour\" XClass=\"JalvaRen.Forms.Field.DateTimePicker\" step=\"15\" XDataBind=\"T.Start\" Type=\"TimeMinutes15\"",
                "yz-xform-field-split-trigger", "yz-xform-field-trigger-date", "yz-xform-field-ele-time", "<option selected=\"selected\" value=\"09:45\">",
                "yz-xform-field-split-field", "value=\"2024-03-05\" readonly=\"ReadOnly\"");
            // 96 options is 24 hours × 4 quarter hours, so the page holds that one time list and
            // no other option elements.
            Assert.Equal(96, html.Split(new[] { "<option" }, StringSplitOptions.None).Length - 1);
            Assert.DoesNotContain("DisplayOnly", html);
        }

        [Fact]
        public void DisplayOnlyDateTimePickerHasNoTriggerOrTimeLists()
        {
            // DisplayOnly drops the date trigger and every time list, and swaps the container
            // class for the -displayonly one.
            string html = WebPage.Render(new XDateTimePicker { ID = "D", Type = DateTimePickerType.TimeMinutes, DisplayOnly = true });
            Assert.Contains("class=\"yz-xform-field-cnt yz-xform-datetime-cnt yz-xform-datetime-cnt-displayonly\"", html);
            Assert.Contains("DisplayOnly=\"True\"", html);
            Assert.DoesNotContain("<select", html);
            Assert.DoesNotContain("trigger-date", html);
        }

        [Fact]
        public void HyperLinkWithoutUrlIsMarkedNotAvailable()
        {
            // TextAlign goes into the anchor's own style, while the colour goes to the wrap.
            XHyperLink link = new XHyperLink { ID = "Policy", Text = "Policy", NavigateUrl = "http://x/policy", Target = "_blank", TextAlign = YZTextAlign.Right };
            link.Style["color"] = "red";
            WebPage.InOrder(WebPage.Render(link), "<div id=\"Policy\" class=\"yz-xform-field-cnt yz-xform-hyperlink-cnt\" XClass=\"JalvaRen.Forms.Field.HyperLink\">",
                "<div class=\"yz-xform-field-wrap\" style=\"color:red;\">",
                "<a class=\"yz-xform-field-ele yz-xform-field-ele-trans yz-xform-field-hyperlink\" href=\"http://x/policy\" target=\"_blank\" style=\"text-align:Right;\">Policy</a>");

            // Without NavigateUrl the container is marked with the notaviliable class, spelled so,
            // and the anchor gets no href.
            string html = WebPage.Render(new XHyperLink { ID = "None", Text = "None" });
            Assert.Contains("class=\"yz-xform-field-cnt yz-xform-hyperlink-cnt yz-xform-field-notaviliable\"", html);
            Assert.DoesNotContain("href", html);
        }

        [Fact]
        public void ChildFormLinkSendsParamsFillAsDataSourceFilter()
        {
            // ParamsFill is tidied like DataMap (trimmed, with the empty term and the target-less
            // 'X->' removed), then written as the Filter of an XDataSource JSON in which '&'
            // appears as '&amp;'; NavigateUrl is not used, and the anchor links to '#' with the
            // default text.
            XChildFormLink link = new XChildFormLink { ID = "Child", FormApplication = "Overtime", ParamsFill = " Account -> T.Who & & Year->2024 & X-> ", DataMap = "Key->T.Key", NavigateUrl = "http://x" };
            string html = WebPage.Render(link);
            WebPage.InOrder(html, "<div id=\"Child\" class=\"yz-xform-field-cnt yz-xform-hyperlink-cnt yz-xform-childformlink-cnt\" XClass=\"JalvaRen.Forms.Field.ChildFormLink\" FormApplication=\"Overtime\"",
                "XDataSource=\"{&quot;Filter&quot;:&quot;Account->T.Who&amp;Year->2024&quot;}\" DataMap=\"Key->T.Key\" PopupWndWidth=\"-1\" PopupWndHeight=\"-1\" Value=\"\"",
                "href=\"#\">Child form</a>");
        }

        [Fact]
        public void HistoryFormLinkWithoutValueShowsEmptyText()
        {
            // A set Value shows ActiveText, and the default ActiveText and EmptyText are written
            // even though neither was set.
            string html = WebPage.Render(new XHistoryFormLink { ID = "His", Value = "1002" });
            Assert.Contains("class=\"yz-xform-field-cnt yz-xform-hyperlink-cnt yz-xform-hisformlink-cnt\" XClass=\"JalvaRen.Forms.Field.HistoryFormLink\" ActiveText=\"History form\" EmptyText=\"(none)\" Value=\"1002\"", html);
            Assert.Contains("href=\"#\">History form</a>", html);

            // Without a value the link is marked not available and shows EmptyText instead.
            html = WebPage.Render(new XHistoryFormLink { ID = "Empty" });
            Assert.Contains("yz-xform-field-notaviliable", html);
            Assert.Contains(">(none)</a>", html);
        }

        [Fact]
        public void HiddenFieldWritesValueAndBindingOnInput()
        {
            // Value and XDataBind go straight onto the hidden input; with no value the attribute
            // is left out.
            Assert.Contains("<input type=\"hidden\" name=\"TaskID\" id=\"TaskID\" value=\"1001\" XDataBind=\"T.TaskID\" />",
                WebPage.Render(new XHiddenField { ID = "TaskID", Value = "1001", XDataBind = "T.TaskID" }));
            Assert.DoesNotContain("value", WebPage.Render(new XHiddenField { ID = "Empty" }));
        }

        [Fact]
        public void AttachmentsCarryValueInHiddenInputAndLimitsOnContainer()
        {
            // MaximumFileSize is written in its XFileSize string form, '10MB', and the horizontal
            // direction adds the -horz class; Text is carried in a hidden input.
            XAttachments files = new XAttachments { ID = "Files", FileTypes = "*.doc", MaximumFileSize = new XFileSize("10MB"), Text = "a.doc", RepeatDirection = RepeatDirection.Horizontal };
            string html = WebPage.Render(files);
            WebPage.InOrder(html, "<div id=\"Files\" class=\"yz-xform-field-cnt yz-xform-attachments-cnt yz-xform-attachments-bahavior-normal yz-xform-attachments-cnt-horz\" XClass=\"JalvaRen.Forms.Field.Attachments\" FileTypes=\"*.doc\" MaximumFileSize=\"10MB\"",
                "yz-xform-field-wrap", "value=\"a.doc\"", "class=\"yz-xform-field-attachments-input\" style=\"display:none;\"", "yz-xform-field-attachments-items",
                "yz-xform-field-attachments-opt-cnt yz-xform-field-notprint", ">Add</div>");
            Assert.DoesNotContain("FileTypesDescription", html);
        }

        [Fact]
        public void HorizAttachmentsRenderAsAttachments()
        {
            // This type renders with the Attachments XClass and without the -horz class.
            string html = WebPage.Render(new XHorizAttachments { ID = "H", XDataBind = "T.Files" });
            Assert.Contains("<div id=\"H\" class=\"yz-xform-field-cnt yz-xform-attachments-cnt yz-xform-attachments-bahavior-normal\" XClass=\"JalvaRen.Forms.Field.Attachments\" XDataBind=\"T.Files\">", html);
            Assert.DoesNotContain("MaximumFileSize", html);
        }

        [Fact]
        public void ImageAttachmentWrapsImageAndActions()
        {
            // Width stays on the outer div, while BorderWidth moves to the wrap, where a solid
            // border style is added; ImageDisplayStyle AutoScale is written though not set.
            XImageAttachment image = new XImageAttachment { ID = "Photo", XDataBind = "T.Photo", Width = Unit.Pixel(112), BorderWidth = Unit.Pixel(3) };
            image.Style["color"] = "red";
            string html = WebPage.Render(image);
            WebPage.InOrder(html, "<div id=\"Photo\" class=\"yz-xform-field-cnt yz-xform-imageattachment-cnt\" XClass=\"JalvaRen.Forms.Field.ImageAttachment\" XDataBind=\"T.Photo\" ImageDisplayStyle=\"AutoScale\" style=\"width:112px;\">",
                "<div class=\"yz-xform-field-wrap\" style=\"border-width:3px;border-style:solid;color:red;\">", "<img class=\"yz-xform-field-ele yz-xform-field-ele-trans yz-xform-field-image yz-xform-field-imageattachment-image\" src=\"data:image/gif",
                "yz-xform-field-imageattachment-opt-add", "yz-xform-field-imageattachment-opt-del");
            Assert.DoesNotContain("MaximumFileSize", html);
        }

        [Fact]
        public void BarcodeWritesFormatAndPureFlag()
        {
            // CODE_128 and PureBarcode True are written without being set, and CssClass follows
            // the fixed class.
            string html = WebPage.Render(new XBarcode { ID = "Code", XDataBind = "T.ID", CssClass = "big" });
            Assert.Contains("<span id=\"Code\" class=\"yz-xform-barcode big\" XClass=\"JalvaRen.Forms.Field.Barcode\" BarcodeFormat=\"CODE_128\" XDataBind=\"T.ID\" PureBarcode=\"True\"", html);
            // Set to false, PureBarcode is left out.
            Assert.DoesNotContain("PureBarcode", WebPage.Render(new XBarcode { ID = "Plain", PureBarcode = false }));
        }

        [Fact]
        public void PositionMapIsHiddenCarrierOfItsMap()
        {
            // A hidden span carries only OULevel and the tidied DataMap.
            string html = WebPage.Render(new XPositionMap { ID = "Pos", OULevel = "Dept", DataMap = "LeaderTitle -> T.Title;;" });
            Assert.Contains("<span id=\"Pos\" XClass=\"JalvaRen.Forms.Field.PositionMap\" OULevel=\"Dept\" DataMap=\"LeaderTitle->T.Title\" style=\"display:none;\"></span>", html);
        }

        [Fact]
        public void ProcessButtonListRendersNothingAtRunTime()
        {
            // At run time this control writes no markup at all.
            Assert.Equal("", WebPage.Render(new XProcessButtonList { ID = "Buttons" }));
        }

        [Fact]
        public void SelectUserButtonIsBrowserButtonWithoutClientClick()
        {
            // The DataMap entry 'x', which lacks '->', is dropped, and the OnClientClick script is
            // not written.
            XSelectUserButton button = new XSelectUserButton { ID = "User", DataMap = "Account->T.Who;x", MultiSelect = true, OnClientClick = "go()" };
            string html = WebPage.Render(button);
            Assert.Contains("<input type=\"button\" name=\"User\" value=\"...\" id=\"User\" class=\"yz-xform-field-button yz-xform-field-browserbutton yz-xform-field-seluserbutton\" MultiSelect=\"True\" AppendMode=\"RemoveEmptyRow\" DataMap=\"Account->T.Who\" XClass=\"JalvaRen.Forms.Field.SelectUserButton\"", html);
            Assert.DoesNotContain("go()", html);
        }

        [Fact]
        public void SelectOUButtonHasItsClass()
        {
            // CssClass is appended after the button's own classes.
            string html = WebPage.Render(new XSelectOUButton { ID = "OU", CssClass = "mine" });
            Assert.Contains("class=\"yz-xform-field-button yz-xform-field-browserbutton yz-xform-field-seloubutton mine\" XClass=\"JalvaRen.Forms.Field.SelectOUButton\"", html);
            Assert.DoesNotContain("DataMap", html);
        }

        [Fact]
        public void PrintButtonHasLocalisedTextAndNeverSubmits()
        {
            // Even with ClientSubmit the print button stays a plain button, and Print is its
            // default text.
            string html = WebPage.Render(new XPrintButton { ID = "Print", ClientSubmit = true, PrintOut = false });
            Assert.Contains("<input type=\"button\" name=\"Print\" value=\"Print\" id=\"Print\" class=\"yz-xform-field-button yz-xform-field-printbutton yz-xform-field-notprint\" XClass=\"JalvaRen.Forms.Field.PrintButton\"", html);
        }

        [Fact]
        public void AddBlockButtonNamesDefaultDataSource()
        {
            // A blank DataSource is written as Default.
            string html = WebPage.Render(new XAddBlockButton { ID = "Add", Text = "Add", DataSource = " ", TableName = "Rows" });
            Assert.Contains("class=\"yz-xform-field-button yz-xform-field-addblockbutton\" DataSource=\"Default\" TableName=\"Rows\" XClass=\"JalvaRen.Forms.Field.AddBlockButton\"", html);
        }

        [Fact]
        public void DataBrowserButtonWritesSourceColumnsAndPopupSize()
        {
            // The set width is written as given and the unset height as -1; MultiSelect is left
            // out when not set.
            XDataBrowserButton button = new XDataBrowserButton { ID = "Browse", DisplayColumns = "Account:80;Name", PopupWndWidth = 600 };
            button.XDataSource = new XDataSource("{\"DataSource\":\"Default\",\"TableName\":\"Employees\"}");
            string html = WebPage.Render(button);
            Assert.Contains("class=\"yz-xform-field-button yz-xform-field-browserbutton yz-xform-field-databrowserbutton\" XDataSource=\"{&quot;DataSource&quot;:&quot;Default&quot;,&quot;TableName&quot;:&quot;Employees&quot;}\" DisplayColumns=\"Account:80;Name\" AppendMode=\"RemoveEmptyRow\" PopupWndWidth=\"600\" PopupWndHeight=\"-1\" XClass=\"JalvaRen.Forms.Field.DataBrowserButton\"", html);
            Assert.DoesNotContain("MultiSelect", html);
        }

        [Theory]
        [InlineData(typeof(XExcelDataImportButton))]
        [InlineData(typeof(XExcelDataLoadButton))]
        public void ExcelButtonsWriteRowIndexes(Type type)
        {
            // Both types are cast to XExcelDataImportButton and render its class and XClass; with
            // only TitleRowIndex set to 2, DataRowIndex is written as 2 as well.
            XExcelDataImportButton button = (XExcelDataImportButton)Activator.CreateInstance(type);
            button.ID = "Excel";
            button.TitleRowIndex = 2;
            string html = WebPage.Render(button);
            Assert.Contains("class=\"yz-xform-field-button yz-xform-field-browserbutton yz-xform-field-excelimportbutton\" TitleRowIndex=\"2\" DataRowIndex=\"2\" AppendMode=\"RemoveEmptyRow\" PopupWndWidth=\"-1\" PopupWndHeight=\"-1\" XClass=\"JalvaRen.Forms.Field.ExcelDataImportButton\"", html);
        }

        [Fact]
        public void ExtJSControlIsContainerOfItsClass()
        {
            // The XClass set here is written as given, Width goes to the outer div, and the colour
            // style appears nowhere in the markup.
            XExtJSControl control = new XExtJSControl { ID = "Rate", XClass = "My.Rating", XDataBind = "T.Rate", Width = Unit.Percentage(100), Enabled = false };
            control.Style["color"] = "red";
            string html = WebPage.Render(control);
            WebPage.InOrder(html, "<div id=\"Rate\" class=\"yz-xform-field-cnt yz-xform-extfield-cnt yz-xform-field-disabled\" XClass=\"My.Rating\" XDataBind=\"T.Rate\" style=\"width:100%;\">",
                "<div class=\"yz-xform-field-wrap\">");
            Assert.DoesNotContain("color", html);
        }

        [Fact]
        public void HtmlEditorHasFixedClass()
        {
            // The editor keeps its own XClass, and the one set on it is ignored.
            Assert.Contains("<div id=\"Notes\" class=\"yz-xform-field-cnt yz-xform-extfield-cnt yz-xform-htmleditor-cnt\" XClass=\"JalvaRen.Forms.Field.HtmlEditor\"",
                WebPage.Render(new XHtmlEditor { ID = "Notes", XClass = "Other" }));
        }

        [Fact]
        public void ValidatorsWriteTheirExpressions()
        {
            // ValidationPart is trimmed to 'Reason', and the expression attributes are written
            // before the id.
            XRequiredFieldValidator required = new XRequiredFieldValidator { ID = "Req", ControlToValidate = "Box", ErrorMessage = "!", ValidationPart = " Reason ", DisableExpress = "d" };
            XRangeValidator range = new XRangeValidator { ID = "Range", ControlToValidate = "Box", ErrorMessage = "!", MinValueExpress = "lo", MaxValueExpress = "hi" };
            XRegularExpressionValidator regex = new XRegularExpressionValidator { ID = "Re", ControlToValidate = "Box", ErrorMessage = "!" };

            Assert.Contains("<span DisableExpress=\"d\" ValidationPart=\"Reason\" id=\"Req\"", Validator(required));
            Assert.Contains("<span MaxValueExpress=\"hi\" MinValueExpress=\"lo\" id=\"Range\"", Validator(range));
            Assert.Contains("<span id=\"Re\"", Validator(regex));
        }

        // Without the client script a validator writes its span only while it is not valid.
        private static string Validator(BaseValidator validator)
        {
            // The text box shares the panel with the validator so that ControlToValidate 'Box' can
            // be found when rendering.
            Panel panel = new Panel();
            panel.Controls.Add(new TextBox { ID = "Box" });
            panel.Controls.Add(validator);
            validator.IsValid = false;
            return WebPage.Render(panel);
        }
    }
}
