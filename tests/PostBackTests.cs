/*
 * Feeds posted form values into controls through IPostBackDataHandler.LoadPostData, then checks
 * what each control holds and what WebPage.Render writes for it. The Post helper builds the form
 * collection and passes it under the control's UniqueID, which equals its ID because no test puts
 * the control in a naming container.
 */
using System.Collections.Specialized;
using System.Web.UI;
using XFormDesigner.Framework.Common;
using XFormDesigner.Framework.Web.UI;
using Xunit;

namespace XFormDesigner.Framework.Tests
{
    /// <summary>
    /// Posted values read back by the controls that handle post data themselves, and rendered
    /// again.
    /// </summary>
    public class PostBackTests
    {
        /// <summary>
        /// Arguments alternate key, value, key, value, so an odd count would read past the end of
        /// keysAndValues; the bool returned is whatever LoadPostData reports.
        /// </summary>
        private static bool Post(Control control, params string[] keysAndValues)
        {
            NameValueCollection form = new NameValueCollection();
            for (int i = 0; i < keysAndValues.Length; i += 2)
                form.Add(keysAndValues[i], keysAndValues[i + 1]);
            return ((IPostBackDataHandler)control).LoadPostData(control.UniqueID, form);
        }

        [Fact]
        public void ExtJSControlTakesPostedValueAsText()
        {
            XExtJSControl control = new XExtJSControl { ID = "Rate", Text = "1" };
            Assert.True(Post(control, "Rate", "5"));
            Assert.Equal("5", control.Text);

            // Posting only another control's key leaves this one absent, and Text becomes empty
            // instead of keeping the value posted before.
            Post(control, "Other", "x");
            Assert.Equal("", control.Text);
        }

        [Fact]
        public void AttachmentsRenderPostedFilesAgain()
        {
            XAttachments files = new XAttachments { ID = "Files" };
            Assert.True(Post(files, "Files", "a.doc;b.pdf"));
            Assert.Contains("<input type=\"text\" value=\"a.doc;b.pdf\"", WebPage.Render(files));
        }

        [Fact]
        public void TextBoxWithDisplayLookupKeepsPostedValue()
        {
            XTextBox payee = new XTextBox { ID = "Payee", ValueToDisplayText = new XValueToDisplayText("{\"DataSource\":\"Default\",\"TableName\":\"Employees\"}") };
            // The '$dsp' key carries the display text beside the value, yet the rendered input
            // keeps the posted value.
            Assert.True(Post(payee, "Payee", "bob", "Payee$dsp", "Bob Builder"));
            Assert.Contains("value=\"bob\"", WebPage.Render(payee));
        }

        /// <summary>
        /// TimeMinutes15 takes the time from the quarter-hour list, TimeMinutes joins the posted
        /// hour and minutes as HH:mm, and a Date picker given an empty date keeps the Text it had;
        /// date and time are joined by a space.
        /// </summary>
        [Theory]
        [InlineData(DateTimePickerType.TimeMinutes15, "2024-04-01", "10:30", "09", "2024-04-01 10:30", "<option selected=\"selected\" value=\"10:30\">")]
        [InlineData(DateTimePickerType.TimeMinutes, "2024-04-01", null, "09", "2024-04-01 09:05", "<option selected=\"selected\" value=\"05\">")]
        [InlineData(DateTimePickerType.Date, "", "10:30", "09", "2023-01-02", "value=\"2023-01-02\"")]
        public void DateTimePickerJoinsPostedDateAndTime(DateTimePickerType type, string date, string time, string hour, string text, string rendered)
        {
            XDateTimePicker picker = new XDateTimePicker { ID = "Start", Type = type, Text = "2023-01-02" };
            Assert.True(Post(picker, "Start", date, "Start$time", time, "Start$hour", hour, "Start$minutes", "05"));
            Assert.Equal(text, picker.Text);
            Assert.Contains(rendered, WebPage.Render(picker));
        }
    }
}
