/*
 * Renders a sign-off history as an HTML table, with one row per person who handled a task showing
 * a localized role label, the handler's display name and the finish time, plus an optional leading
 * cell for the task's state. Render reads the task id from the "tid" query-string value, opens the
 * task and loads all its steps over a BPM connection. RegularSteps then keeps only human-processed
 * steps, collapses repeats and rewrites node and handler names before the rows are built. In
 * design mode two fixed sample steps are shown and no connection is made. The settings are kept in
 * ViewState, so they survive postbacks.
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
	[ToolboxData("<{0}:XSignHistory Width=415px BorderWidth=1 BorderColor=#dcdcdc runat=server></{0}:XSignHistory>")]
	[DefaultProperty("ShowTaskState")]
    [Designer(typeof(XFormControlDesigner))]
	public class XSignHistory : System.Web.UI.WebControls.WebControl
    {
        protected override void OnPreRender(EventArgs e)
        {
            // Registers the page-level environment during PreRender, which runs before Render
            // writes the table.
            Helper.RegisterEnv(Page);

            base.OnPreRender(e);
        }

        [YZWebCategory("XForm")]
        public bool ShowTaskState
        {
            get
            {
                // An unset or non-bool entry yields true, so the task-state column is shown unless
                // turned off.
                object v = ViewState["ShowTaskState"];
                return v is bool ? (bool)v : true;
            }

            set
            {
                ViewState["ShowTaskState"] = value;
            }
        }

        [YZWebCategory("XForm"), DefaultValue("")]
        [Editor(typeof(XExpressEditor), typeof(UITypeEditor))]
        public virtual string HiddenExpress
        {
            get
            {
                // Null means the value was never set, so the getter returns an empty string;
                // Render writes the HiddenExpress attribute only when the value is non-empty.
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
                // Defaults to true; when it is false, Render appends the not-print class to the
                // table.
                object v = ViewState["PrintOut"];
                return v is bool ? (bool)v : true;
            }

            set
            {
                ViewState["PrintOut"] = value;
            }
        }

        /// <summary>
        /// Returns the first index whose node name and recipient account both match under
        /// NameCompare.EquName, or -1 when none does.
        /// </summary>
        private int IndexOfRecipientAccount(BPMStepCollection steps, string nodeName, string handlerAccount)
        {
            // A linear scan, so collapsing n steps in RegularSteps takes up to about n²
            // comparisons.
            for (int i = 0; i < steps.Count; i++)
            {
                if(NameCompare.EquName(steps[i].NodeName,nodeName)
                    && NameCompare.EquName(steps[i].RecipientAccount,handlerAccount))
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Builds a new collection in two passes: the first keeps human-processed steps and
        /// collapses repeats, and the second opens a connection and rewrites each kept step's
        /// NodeName and HandlerAccount for display. Repeats are matched on the original node names,
        /// because no step is renamed until the first pass has finished.
        /// </summary>
        BPMStepCollection RegularSteps(BPMStepCollection steps)
        {
            BPM.Resources.UIStrings uistrings = new BPM.Resources.UIStrings();

            BPMStepCollection group = new BPMStepCollection();
            for (int i = 0; i < steps.Count; i++)
            {
                BPMProcStep step = steps[i];
                if (!step.IsHumanProcessed) continue;

                // A repeat is a step at the same node for the same recipient, whoever handled it.
                int existingIndex = IndexOfRecipientAccount(group, step.NodeName, step.RecipientAccount);
                if (existingIndex != -1)
                {
                    // Inserting at the found index and then removing the entry pushed to index+1
                    // replaces the earlier step with the later one in the same position. Example:
                    // steps A/x, B/y, A/x(again) give [A/x(again), B/y].
                    group.Insert(existingIndex, step);
                    group.RemoveAt(existingIndex + 1);
                }
                else
                {
                    group.Add(step);
                }
            }

            using (BPMConnection conn = new BPMConnection())
            {
                conn.WebOpen();

                for (int i = 0; i < group.Count; i++)
                {
                    BPMProcStep step = group[i];

                    // The first kept step always gets the applicant label, whatever its node. Each
                    // other step takes the leader title of its owner position when that member is
                    // found, and otherwise keeps its node name.
                    if (i == 0)
                    {
                        step.NodeName = uistrings["XFormDesigner.XSignHistory.Applicant"];
                    }
                    else
                    {
                        Member member = Member.TryGetMember(conn, step.OwnerPositionID);
                        if (member != null)
                        {
                            step.NodeName = member.LeaderTitle;
                        }

                        // A non-empty AgentAccount marks a delegated step, so a localized suffix
                        // is appended to its label.
                        if (!string.IsNullOrEmpty(step.AgentAccount))
                        {
                            step.NodeName += uistrings["XFormDesigner.XSignHistory.Delegation"];
                        }
                    }

                    User user = User.TryGetUser(conn, step.RecipientAccount);

                    // When no user record exists, a placeholder that holds only the account is
                    // used, so the raw account is shown.
                    if (user == null)
                    {
                        user = new User();
                        user.Account = step.RecipientAccount;
                    }
                    
                    // From here on HandlerAccount holds display text: the recipient's display
                    // name, or the account when no display name is set.
                    step.HandlerAccount = string.IsNullOrEmpty(user.DisplayName) ? user.Account : user.DisplayName;
                }
            }

            return group;
        }

        protected override void Render(HtmlTextWriter writer)
        {
            BPM.Resources.UIStrings uistrings = new BPM.Resources.UIStrings();

			Table t = new Table();
			t.CellPadding = 0;
			t.CellSpacing = 0;
			TableRow r = null;
            t.Width = this.Width;
            t.BorderColor = this.BorderColor;
            t.BorderStyle = this.BorderStyle;
            t.BorderWidth = this.BorderWidth;
            t.CssClass = string.IsNullOrEmpty(CssClass) ? "SignHistoryDefault" : CssClass;
            t.Attributes.Add("XClass", "JalvaRen.Forms.Field.SignHistory");
            if (!string.IsNullOrEmpty(HiddenExpress))
            {
                t.Attributes.Add("HiddenExpress", HiddenExpress);
            }
            if (!PrintOut)
            {
                t.CssClass += " yz-xform-field-notprint";
            }

            TaskState taskState = TaskState.Undefined;
			BPMStepCollection steps = new BPMStepCollection();
			// The design-time preview has two sample rows, finished four and two hours before now,
			// and RegularSteps is not applied to them.
			if(this.DesignMode)
			{
				steps = new BPMStepCollection();

				BPMProcStep step = new BPMProcStep();
				step.NodeName = uistrings["XFormDesigner.XSignHistory.Applicant"];
				step.HandlerAccount = uistrings["XFormDesigner.XSignHistory.Tom"];
                step.FinishAt = System.DateTime.Now - new TimeSpan(0, 4, 0, 0);
				steps.Add(step);

				step = new BPMProcStep();
                step.NodeName = uistrings["XFormDesigner.XSignHistory.DeptMgr"];
                step.HandlerAccount = uistrings["XFormDesigner.XSignHistory.Jack"];
				step.FinishAt = System.DateTime.Now - new TimeSpan(0, 2, 0, 0);
				steps.Add(step);
			}
			else
			{
				// Without a "tid" value, steps stays empty and taskState stays Undefined.
				// int.Parse throws on a non-numeric value.
				string staskid = Page.Request.QueryString["tid"];
				if(!string.IsNullOrEmpty(staskid))
				{
					int taskid = int.Parse(staskid);
					BPMConnection conn = new BPMConnection();
					try
					{
						conn.WebOpen(Page);
						BPMTask task = new BPMTask();
						task.Open(conn, taskid);
                        taskState = task.TaskState;
						steps = BPMTask.GetAllSteps(conn, taskid); 
					}
					finally
					{
						// The finally block closes the connection even when opening the task or
						// reading its steps throws.
						conn.Close();
					}
				}

                // This also runs when no tid was given; an empty input yields an empty table.
                steps = RegularSteps(steps);
			}
			
			foreach(BPMProcStep step in steps)
			{
				r = new TableRow();
				t.Rows.Add(r);

				r.Cells.Add(new TableCell());
				r.Cells.Add(new TableCell());
				r.Cells.Add(new TableCell());
				r.Cells.Add(new TableCell());

                // The node and handler text come from stored data and are HTML-encoded. The date
                // label is a localized resource and is written as it is.
                r.Cells[0].Text = Helper.HtmlEncode(step.NodeName);
                r.Cells[1].Text = Helper.HtmlEncode(step.HandlerAccount);
				r.Cells[2].Text = uistrings["XFormDesigner.XSignHistory.Date"];
				r.Cells[3].Text = Helper.DateTimeToStringYMDHM(step.FinishAt);
                r.Cells[0].CssClass = "Col1";
                r.Cells[1].CssClass = "Col2";
                r.Cells[2].CssClass = "Col3";
                r.Cells[3].CssClass = "Col4";
			}

            // The new cell goes in front of the first row and spans every row, which forms a left
            // status column. This needs at least one row; the Count check ensures that, since each
            // step adds exactly one row.
            if (ShowTaskState && steps.Count != 0)
            {
                t.Rows[0].Cells.AddAt(0, new TableCell());
                t.Rows[0].Cells[0].RowSpan = t.Rows.Count;
                t.Rows[0].Cells[0].Text = GetTaskStatusHTML(taskState);
                t.Rows[0].Cells[0].CssClass = "ColST";
            }

			t.RenderControl(writer);
		}

        private string GetTaskStatusHTML(TaskState state)
        {
            BPM.Resources.UIStrings uistrings = new BPM.Resources.UIStrings();
            // Example: TaskState.Undefined (design mode, or no tid) looks up
            // "TaskState.Undefined", and the result is written into the cell without encoding.
            string key = "TaskState." + state.ToString();
            return uistrings[key];
        }

	}
}
