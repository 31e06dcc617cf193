/*
 * Renders the task-bound controls for query strings that name a task (tid), a step (pid) or a
 * process (pn) and checks their markup. A task id that does not exist makes the status, trace and
 * history controls fail the whole page, while the snapshot list just shows no versions. The
 * sign-button tests pair a query with an action to check which link the button signs through, and
 * that it renders disabled when there is none.
 */
using System;
using System.Web;
using System.Web.UI;
using BPM;
using XFormDesigner.Framework.Common;
using XFormDesigner.Framework.Web.UI;
using Xunit;

namespace XFormDesigner.Framework.Tests
{
    /// <summary>
    /// The controls that show the task named in the query string (tests/data.json: task 1 runs,
    /// task 2 was rejected, task 99 does not exist) and the sign button's link out of the step.
    /// </summary>
    public class TaskControlTests
    {
        /// <summary>
        /// A running task lists its steps still to do, marking the one named by pid as current; a
        /// rejected task shows only its end state; a bare process name shows a step of that
        /// process; with no query the content span stays empty.
        /// </summary>
        [Theory]
        [InlineData("tid=1&pid=14", "<span class='yz-step yz-step-running yz-step-running-current'>Review</span><span class='yz-step-seprator'>|</span><span class='yz-step yz-step-running '>Close</span>")]
        [InlineData("tid=2", "<span class='yz-task yz-task-rejected'>Rejected</span>")]
        [InlineData("pn=Leave", "<span class='yz-step yz-step-running yz-step-running-current'>Apply</span>")]
        [InlineData("", "yz-xform-field-taskstatus\"></span>")]
        public void TaskStatusShowsPendingStepsOrEndState(string query, string expected)
        {
            XTaskStatus status = new XTaskStatus { ID = "Status" };
            // The style goes on the inner wrap, not on the outer div that carries the id and
            // XClass.
            status.Style["color"] = "red";
            string html = WebPage.Render(status, query);
            WebPage.InOrder(html, "<div id=\"Status\" class=\"yz-xform-field-cnt yz-xform-label-cnt yz-xform-taskstatus-cnt\" XClass=\"JalvaRen.Forms.Field.TaskStatus\">",
                "<div class=\"yz-xform-field-wrap\" style=\"color:red;\">", "yz-xform-field-content-wrap1", "yz-xform-field-content-wrap2", expected);
        }

        [Fact]
        public void SignTraceListsHumanStepsAndClosesEndedTask()
        {
            // Rows are numbered in order; comments are HTML-encoded, a delegate's name is followed
            // by whom they signed for, and the running step's empty action and date cells hold
            // &nbsp;.
            string html = WebPage.Render(new XSignTrace { ID = "Trace" }, "tid=1");
            WebPage.InOrder(html, "<table class=\"SignTraceDefault\"", "XClass=\"JalvaRen.Forms.Field.SignTrace\"", "<tr class=\"HeaderRow\">",
                "<tr class=\"DataRow\">", ">1</td><td class=\"StepNameCell\">Apply</td><td class=\"SignCell\">Tom Smith</td><td class=\"ActionCell\">Submit</td><td class=\"DateCell\">2024-03-04 09:15</td><td class=\"CommentsCell\">&lt;b&gt;3 days&lt;/b&gt;</td>",
                ">2</td><td class=\"StepNameCell\">Approve</td><td class=\"SignCell\">Lily Chen (for Jack)</td><td class=\"ActionCell\">Returned</td>",
                "<tr class=\"DataRow Running\">", ">3</td><td class=\"StepNameCell\">Review</td><td class=\"SignCell\">Jack Brown</td><td class=\"ActionCell\">&nbsp;</td><td class=\"DateCell\">&nbsp;</td>",
                ">4</td><td class=\"StepNameCell\">Close</td>");
            // Nothing named Check is listed, and a task still running gets no TaskState_ row
            // class.
            Assert.DoesNotContain("Check", html);
            Assert.DoesNotContain("TaskState_", html);

            // PrintOut false adds the not-print class; a rejected task closes with an End row that
            // carries TaskState_Rejected and the rejection comment.
            html = WebPage.Render(new XSignTrace { ID = "Trace", PrintOut = false }, "tid=2");
            WebPage.InOrder(html, "class=\"SignTraceDefault yz-xform-field-notprint\"", ">1</td><td class=\"StepNameCell\">Apply</td>",
                "<tr class=\"DataRow TaskState_Rejected\">", ">2</td><td class=\"StepNameCell\">End</td>", "2024-02-20 16:45</td><td class=\"CommentsCell\">The task was rejected.</td>");
        }

        [Fact]
        public void SignHistoryGivesOneRowPerSignerUnderTaskState()
        {
            // The state cell spans the task's two signer rows through rowspan, and a delegated
            // signer's role is marked as delegated.
            string html = WebPage.Render(new XSignHistory { ID = "History" }, "tid=1");
            WebPage.InOrder(html, "<table class=\"SignHistoryDefault\"", "XClass=\"JalvaRen.Forms.Field.SignHistory\"",
                "<td class=\"ColST\" rowspan=\"2\">Running</td><td class=\"Col1\">Applicant</td><td class=\"Col2\">Tom</td><td class=\"Col3\">Date</td><td class=\"Col4\">2024-03-04 09:15</td>",
                "<td class=\"Col1\">Sales Manager (delegated)</td><td class=\"Col2\">Lily</td>");
            // Steps not yet signed, such as Review, are left out.
            Assert.DoesNotContain("Review", html);

            html = WebPage.Render(new XSignHistory { ID = "History", ShowTaskState = false }, "tid=2");
            // Carriage returns are stripped so the newline and tab written between the row and its
            // first cell match on any line ending.
            Assert.Contains("<tr>\n\t\t<td class=\"Col1\">Applicant</td><td class=\"Col2\">Tom</td>", html.Replace("\r", ""));
            Assert.DoesNotContain("ColST", html);
        }

        [Fact]
        public void SnapshotListCountsVersionsAndListsThemForTheClient()
        {
            // The version list goes into an attribute as HTML-encoded JSON, and the button text
            // counts its entries: two versions give 'Versions (2)'.
            string html = WebPage.Render(new XSnapshotList { ID = "Snap" }, "tid=1");
            WebPage.InOrder(html, "<div id=\"Snap\" class=\"yz-xform-field-cnt yz-xform-simple-cnt yz-xform-snapshot-cnt\" XClass=\"JalvaRen.Forms.Field.SnapshotList\"",
                "snapshots=\"[{&quot;ver&quot;:1,&quot;date&quot;:&quot;2024-03-04&quot;,&quot;taskid&quot;:1},{&quot;ver&quot;:2,&quot;date&quot;:&quot;2024-03-05&quot;,&quot;taskid&quot;:1}]\" PopupWndWidth=\"-1\" PopupWndHeight=\"-1\"",
                "<div class=\"yz-xform-field-wrap\">", "value=\"Versions (2)\" class=\"yz-xform-field-ele yz-xform-field-button yz-xform-field-snapshotbutton\"",
                "yz-xform-field-trigger-more");

            // An unknown task gives an empty list instead of failing the page, unlike the controls
            // in MissingTaskFailsThePage.
            Assert.Contains("snapshots=\"[]\"", WebPage.Render(new XSnapshotList { ID = "Snap" }, "tid=99"));
            html = WebPage.Render(new XSnapshotList { ID = "Snap" }, "tid=2");
            Assert.Contains("snapshots=\"[]\"", html);
            Assert.Contains("value=\"Versions (0)\"", html);
            // With no task in the query the attribute is left out altogether.
            Assert.DoesNotContain("snapshots", WebPage.Render(new XSnapshotList { ID = "Snap" }));
        }

        [Theory]
        [InlineData(typeof(XTaskStatus))]
        [InlineData(typeof(XSignTrace))]
        [InlineData(typeof(XSignHistory))]
        public void MissingTaskFailsThePage(Type type)
        {
            Control control = (Control)Activator.CreateInstance(type);
            // The page wraps the exception raised while rendering in HttpUnhandledException, so
            // the control's BPMException is its InnerException.
            HttpUnhandledException e = Assert.Throws<HttpUnhandledException>(() => WebPage.Render(control, "tid=99"));
            Assert.Equal("Task 99 does not exist.", Assert.IsType<BPMException>(e.InnerException).Message);
        }

        /// <summary>
        /// A default action takes the action of the link out of the step, with that action in lower
        /// case as the validation group; a custom name is trimmed and title-cased, ' save draft'
        /// becoming 'Save Draft', with an empty validation group.
        /// </summary>
        [Theory]
        [InlineData("pn=Leave", XActionType.Default, "", "T.Who", "DoAction=\"Submit\" SignValidationGroup=\"submit\" AccountField=\"T.Who\"")]
        [InlineData("pid=14", XActionType.Default, "", "", "DoAction=\"Return\" SignValidationGroup=\"return\" LoginUserAccount=\"tom\"")]
        [InlineData("pn=Leave", XActionType.Custom, " save draft", "T.Who", "DoAction=\"Save Draft\" SignValidationGroup=\"\" AccountField=\"T.Who\"")]
        public void SignButtonSignsThroughLinkOfItsStep(string query, XActionType action, string custom, string accountField, string expected)
        {
            // Without an account field the button signs as the page's user, tom.
            XSignButton button = new XSignButton { ID = "Sign", Text = "Sign", DoAction = action, CustomActionName = custom, AccountField = accountField };
            string html = WebPage.Render(button, query);
            Assert.Contains("<input " + expected + " type=\"button\" name=\"Sign\" value=\"Sign\" id=\"Sign\" class=\"yz-xform-field-button yz-xform-field-browserbutton\"", html);
        }

        /// <summary>
        /// No case has a link to sign through: no step in the query, a step without one, or a
        /// custom name that no link carries; the button then renders disabled and without its
        /// signing attributes.
        /// </summary>
        [Theory]
        [InlineData("", XActionType.Default)]
        [InlineData("pid=15", XActionType.Default)]
        [InlineData("pn=Leave", XActionType.Custom)]
        public void SignButtonWithoutLinkIsDisabled(string query, XActionType action)
        {
            XSignButton button = new XSignButton { ID = "Sign", DoAction = action, CustomActionName = "Approve", AccountField = "T.Who" };
            string html = WebPage.Render(button, query);
            Assert.Contains("disabled=\"disabled\"", html);
            Assert.DoesNotContain("DoAction", html);
            Assert.DoesNotContain("AccountField", html);
        }
    }
}
