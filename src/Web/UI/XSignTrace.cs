/*
 * Renders a full approval trace as a table: a header row, then one numbered row for each relevant
 * human step with its step name, signer, action, date and comments. For a task that ended normally
 * or was rejected, a closing "end" row is added last. Render reads the task id from the "tid"
 * query-string value, opens the task and fetches all its steps, then filters and formats them;
 * GetTaskStateRow decides whether the closing row is added. In design mode two sample steps are
 * shown and task stays null, so no closing row appears. The settings are kept in ViewState.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design.WebControls;
using BPM;
using BPM.Client;
using XFormDesigner.Framework.Common;
using XFormDesigner.Framework.UserInterface;

namespace XFormDesigner.Framework.Web.UI
{
	[ToolboxData("<{0}:XSignTrace Width=650px BorderWidth=1 BorderColor=#dcdcdc runat=server></{0}:XSignTrace>")]
    [DefaultProperty("HiddenExpress")]
    [Designer(typeof(XFormControlDesigner))]
	public class XSignTrace : System.Web.UI.WebControls.WebControl
    {
        protected override void OnPreRender(EventArgs e)
        {
            // Registers the page-level environment before Render runs.
            Helper.RegisterEnv(Page);

            base.OnPreRender(e);
        }

        [YZWebCategory("XForm"), DefaultValue("")]
        [Editor(typeof(XExpressEditor), typeof(UITypeEditor))]
        public virtual string HiddenExpress
        {
            get
            {
                // Returns an empty string when the value was never set; the attribute is written
                // only when the value is non-empty.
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
                // Defaults to true; when it is false, the not-print class is appended.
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

			Table t = new Table();
            t.CellSpacing = 0;
			t.CellPadding = 0;
			TableRow r = null;

			t.Width = this.Width;
			t.CssClass = string.IsNullOrEmpty(CssClass) ? "SignTraceDefault" : CssClass;
            t.Attributes.Add("XClass", "JalvaRen.Forms.Field.SignTrace");
            if (!string.IsNullOrEmpty(HiddenExpress))
            {
                t.Attributes.Add("HiddenExpress", HiddenExpress);
            }
            if (!PrintOut)
            {
                t.CssClass += " yz-xform-field-notprint";
            }

            // Stays null in design mode or when there is no tid, and GetTaskStateRow then adds no
            // closing row.
            BPMTask task = null;
			BPMStepCollection steps = new BPMStepCollection();

			// The design-time sample has a start step with a finish time and an action, and a
			// manager step with neither.
			if(this.DesignMode)
			{
				steps = new BPMStepCollection();

				BPMProcStep step = new BPMProcStep();
                step.NodeName = uistrings["XFormDesigner.XSignTrace.Start"];
                step.OwnerAccount = uistrings["XFormDesigner.XSignHistory.Tom"];
                step.HandlerAccount = uistrings["XFormDesigner.XSignHistory.Tom"];
				step.FinishAt = System.DateTime.Now - new TimeSpan(0, 4, 0, 0);
                step.SelAction = uistrings["XFormDesigner.XSignTrace.Approve"];
				steps.Add(step);

				step = new BPMProcStep();
                step.NodeName = uistrings["XFormDesigner.XSignTrace.MgrApprove"];
                step.OwnerAccount = uistrings["XFormDesigner.XSignHistory.Jack"];
                step.HandlerAccount = uistrings["XFormDesigner.XSignHistory.Jack"];
				steps.Add(step);
			}
			else
			{
				string staskid = Page.Request.QueryString["tid"];
				if(!string.IsNullOrEmpty(staskid))
				{
					// int.Parse throws on a non-numeric tid. The using block disposes the
					// connection even if opening the task or reading its steps fails.
					int taskid = int.Parse(staskid);
					using (BPMConnection conn = new BPMConnection())
                    {
                        conn.WebOpen(Page);
                        task = new BPMTask();
                        task.Open(conn, taskid);
                        TaskState taskState = task.TaskState;
                        steps = BPMTask.GetAllSteps(conn, taskid); 
					}
				}
			}

            // The header is row 0, so the data rows are numbered from 1 by Rows.Count - 1.
            r = new TableRow();
            t.Rows.Add(r);
            r.CssClass = "HeaderRow";
            r.Cells.Add(new TableCell());
            r.Cells.Add(new TableCell());
            r.Cells.Add(new TableCell());
            r.Cells.Add(new TableCell());
            r.Cells.Add(new TableCell());
            r.Cells.Add(new TableCell());
            // Header labels are localized resources, each wrapped in a div without encoding.
            r.Cells[0].Text = "<div>" + uistrings["XFormDesigner.XSignTrace.Columns.No"] + "</div>";
            r.Cells[1].Text = "<div>" + uistrings["XFormDesigner.XSignTrace.Columns.StepName"] + "</div>";
            r.Cells[2].Text = "<div>" + uistrings["XFormDesigner.XSignTrace.Columns.Sign"] + "</div>";
            r.Cells[3].Text = "<div>" + uistrings["XFormDesigner.XSignTrace.Columns.Action"] + "</div>";
            r.Cells[4].Text = "<div>" + uistrings["XFormDesigner.XSignTrace.Columns.Date"] + "</div>";
            r.Cells[5].Text = "<div>" + uistrings["XFormDesigner.XSignTrace.Columns.Comments"] + "</div>";
            r.Cells[0].CssClass = "NoColumn";
            r.Cells[1].CssClass = "StepNameColumn";
            r.Cells[2].CssClass = "SignColumn";
            r.Cells[3].CssClass = "ActionColumn";
            r.Cells[4].CssClass = "DateColumn";
            r.Cells[5].CssClass = "CommentsColumn";

            foreach (BPMProcStep step in steps)
            {
                // Skips steps that are not human steps, and also skips steps with no owner account
                // unless they are marked Share.
                if (!step.IsHumanStep) continue;
                if (string.IsNullOrEmpty(step.OwnerAccount) && !step.Share) continue;

                r = new TableRow();
                t.Rows.Add(r);
                // Unfinished steps get the extra "Running" class.
                if (step.Finished)
                {
                    r.CssClass = "DataRow";
                }
                else
                {
                    r.CssClass = "DataRow Running";
                }

                r.Cells.Add(new TableCell());
                r.Cells.Add(new TableCell());
                r.Cells.Add(new TableCell());
                r.Cells.Add(new TableCell());
                r.Cells.Add(new TableCell());
                r.Cells.Add(new TableCell());

                // Example: the first data row is added after the header, so Rows.Count is 2 and it
                // shows "1". Skipped steps use up no number.
                r.Cells[0].Text = (t.Rows.Count - 1).ToString();
                r.Cells[1].Text = Helper.HtmlEncode(step.StepDisplayName);

                string handlerAccount;
                string handlerName;
                // A finished step shows who handled it; a pending step shows who it is waiting on.
                if (step.Finished)
                {
                    handlerAccount = step.HandlerAccount;
                    handlerName = Helper.HtmlEncode(Helper.GetUserShortName(step.HandlerAccount, step.HandlerFullName));
                }
                else
                {
                    handlerAccount = step.RecipientAccount;
                    handlerName = Helper.HtmlEncode(Helper.GetUserShortName(step.RecipientAccount, step.RecipientFullName));
                }

                // When the signer is not the owner and this is not a consign step, the OwnerFmt
                // resource combines the signer and the owner; both names are already encoded.
                if (!step.IsConsignStep && handlerAccount != step.OwnerAccount)
                {
                    handlerName = string.Format(uistrings["XFormDesigner.XSignTrace.OwnerFmt"], handlerName, Helper.HtmlEncode(Helper.GetUserShortName(step.OwnerAccount, step.OwnerDisplayName)));
                }

                r.Cells[2].Text = handlerName; 
                r.Cells[3].Text = Helper.HtmlEncode(step.SelActionDisplayString);

                // Only finished steps get a date and comments; the cells of pending steps stay
                // empty and get filled below.
                if (step.Finished)
                {
                    r.Cells[4].Text = Helper.DateTimeToStringYMDHM(step.FinishAt);
                    r.Cells[5].Text = Helper.HtmlEncode(step.Comments);
                }

                r.Cells[0].CssClass = "NoCell";
                r.Cells[1].CssClass = "StepNameCell";
                r.Cells[2].CssClass = "SignCell";
                r.Cells[3].CssClass = "ActionCell";
                r.Cells[4].CssClass = "DateCell";
                r.Cells[5].CssClass = "CommentsCell";

                // Each empty cell gets a non-breaking space, so no cell in the row is output
                // blank.
                foreach (TableCell cell in r.Cells)
                {
                    if (string.IsNullOrEmpty(cell.Text))
                        cell.Text = "&nbsp;";
                }
            }

            // The closing row's number is set after it is added, so it continues the sequence;
            // after three data rows it shows 4.
            r = GetTaskStateRow(task);
            if (r != null)
            {
                t.Rows.Add(r);
                r.Cells[0].Text = (t.Rows.Count - 1).ToString();
            }

            // Sets the separate border model as an inline style on the table.
            t.Style.Add(HtmlTextWriterStyle.BorderCollapse, "separate");
            t.RenderControl(writer);
		}

        /// <summary>
        /// Returns a closing row only for NormalEnd or Rejected tasks, and null for a null task or
        /// any other state. Cell 0 is left empty for the caller to number. The row class is, for
        /// example, "DataRow TaskState_Rejected", and the comments cell text comes from the
        /// "TaskState1." resource key.
        /// </summary>
        private TableRow GetTaskStateRow(BPMTask task)
        {
            if (task == null) return null;

            TaskState taskState = task.TaskState;
            if (taskState != TaskState.NormalEnd && taskState != TaskState.Rejected) return null;

            BPM.Resources.UIStrings uistrings = new BPM.Resources.UIStrings();

            TableRow r = new TableRow();
            r.CssClass = "DataRow TaskState_" + task.TaskState.ToString();
            r.Cells.Add(new TableCell());
            r.Cells.Add(new TableCell());
            r.Cells.Add(new TableCell());
            r.Cells.Add(new TableCell());
            r.Cells.Add(new TableCell());
            r.Cells.Add(new TableCell());
            r.Cells[1].Text = uistrings["ProcessDesigner.Common.NodeDefaultNameEnd"];
            r.Cells[2].Text = "&nbsp;";
            r.Cells[3].Text = "&nbsp;";
            r.Cells[4].Text = Helper.DateTimeToStringYMDHM(task.FinishAt);
            r.Cells[5].Text = uistrings["TaskState1." + task.TaskState.ToString()];
            r.Cells[0].CssClass = "NoCell";
            r.Cells[1].CssClass = "StepNameCell";
            r.Cells[2].CssClass = "SignCell";
            r.Cells[3].CssClass = "ActionCell";
            r.Cells[4].CssClass = "DateCell";
            r.Cells[5].CssClass = "CommentsCell";

            return r;
        }
    }
}
