/*
 * Renders a read-only task status field. It is a Label subclass that writes its own nested panel
 * structure and fills the inner label with HTML built by GetContents. GetContents takes the task
 * state and step list from the query string: a task id (tid) opens that task over a BPM
 * connection; otherwise a process name (pn) yields its start node as a single step; in the
 * designer, a sample step is shown. Running tasks are shown as their steps, with the step named by
 * pid marked as current. Other states are shown as one caption.
 */
using System;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Drawing.Design;
using System.Collections.Generic;
using System.ComponentModel;
using XFormDesigner.Framework.Common;
using XFormDesigner.Framework.ControlHelper;
using XFormDesigner.Framework.UserInterface;
using BPM;
using BPM.Client;
using BPM.Resources;
using XFormDesigner.Framework;

namespace XFormDesigner.Framework.Web.UI
{
    [DefaultProperty("TextAlign")]
    [ToolboxData("<{0}:XTaskStatus runat=server></{0}:XTaskStatus>")]
    [TypeConverterAttribute(typeof(XTaskStatusConverter))]
    [Designer(typeof(XFormControlDesigner))]
    public class XTaskStatus : System.Web.UI.WebControls.Label
    {
        protected override void OnPreRender(EventArgs e)
        {
            Helper.RegisterEnv(this.Page);
            base.OnPreRender(e);
        }

        #region ViewState Attributes

        [DefaultValue(YZTextAlign.Left)]
        [YZWebCategory("XForm")]
        public virtual YZTextAlign TextAlign
        {
            get
            {
                object v = ViewState["TextAlign"];
                return (v is YZTextAlign) ? (YZTextAlign)v : YZTextAlign.Left;
            }
            set
            {
                ViewState["TextAlign"] = value;
            }
        }

        [DefaultValue("")]
        [YZWebCategory("XForm")]
        [Editor(typeof(XFormDesigner.Framework.UserInterface.XExpressEditor), typeof(UITypeEditor))]
        public virtual string HiddenExpress
        {
            get
            {
                string v = ViewState["HiddenExpress"] as string;
                return v ?? string.Empty;
            }
            set
            {
                ViewState["HiddenExpress"] = value;
            }
        }

        [DefaultValue(true)]
        [YZWebCategory("XForm")]
        public virtual bool PrintOut
        {
            get
            {
                object obj = ViewState["PrintOut"];
                return (obj is bool) ? (bool)obj : true;
            }
            set
            {
                ViewState["PrintOut"] = value;
            }
        }

        #endregion

        #region protected mehtods

        protected override void Render(HtmlTextWriter writer)
        {
            Panel cnt = new Panel();

            cnt.CssClass = "yz-xform-field-cnt yz-xform-label-cnt yz-xform-taskstatus-cnt";
            cnt.Attributes.Add("XClass", "JalvaRen.Forms.Field.TaskStatus");

            Panel wrap = new Panel();
            cnt.Controls.Add(wrap);
            wrap.CssClass = "yz-xform-field-wrap";

            Panel contentwrap1 = new Panel();
            wrap.Controls.Add(contentwrap1);
            contentwrap1.CssClass = "yz-xform-field-content-wrap1";

            Panel contentwrap2 = new Panel();
            contentwrap1.Controls.Add(contentwrap2);
            contentwrap2.CssClass = "yz-xform-field-content-wrap2";

            // The assist icon is placed before the label in the innermost wrap, giving the nesting
            // container > wrap > content-wrap1 > content-wrap2 > (i, label).
            Literal lit = new Literal();
            contentwrap2.Controls.Add(lit);

            lit.Text = "<i class=\"yz-xform-field-ele-assist\"></i>";

            Label label = new Label();
            contentwrap2.Controls.Add(label);

            label.CssClass = "yz-xform-field-ele yz-xform-field-ele-trans yz-xform-field-label yz-xform-field-taskstatus";
            cnt.ID = this.UniqueID;

            // Left is treated as the default and is not written; other values are written as their
            // enum names, e.g. text-align:Center.
            if (TextAlign != YZTextAlign.Left)
                label.Style.Add(HtmlTextWriterStyle.TextAlign, TextAlign.ToString());

            if (!string.IsNullOrEmpty(HiddenExpress))
                cnt.Attributes.Add("HiddenExpress", HiddenExpress);

            if (!PrintOut)
                cnt.CssClass += " yz-xform-field-notprint";

            cnt.Height = this.Height;
            cnt.Width = this.Width;

            // When AssociatedControlID is set, the Label renders as an HTML label element instead
            // of a span.
            label.AccessKey = this.AccessKey;
            label.AssociatedControlID = AssociatedControlID;
            label.TabIndex = this.TabIndex;

            // Background and border go on the wrap, not the outer container, and so does the
            // standard, padding and margin styling split off below.
            wrap.BackColor = this.BackColor;
            wrap.BorderColor = this.BorderColor;
            wrap.BorderStyle = this.BorderStyle;
            wrap.BorderWidth = this.BorderWidth;

            if (!string.IsNullOrEmpty(this.CssClass))
                cnt.CssClass = cnt.CssClass + " " + this.CssClass;

            label.Font.CopyFrom(this.Font);
            label.ForeColor = this.ForeColor;
            // Label writes its Text without HTML encoding, so the span markup built by GetContents
            // renders as elements.
            label.Text = GetContents();

            if (!Enabled)
            {
                cnt.CssClass += " yz-xform-field-disabled";
                label.Enabled = false;
            }

            cnt.EnableTheming = this.EnableTheming;
            cnt.SkinID = this.SkinID;
            cnt.ToolTip = this.ToolTip;
            cnt.Visible = this.Visible;

            // Standard, padding and margin styles go to the inner wrap; the rest, such as size
            // and position, stay on the outer container.
            foreach (string key in this.Style.Keys)
            {
                StyleType styleType = Helper.GetStyleType(key);

                if (styleType == StyleType.Standard ||
                    styleType == StyleType.Padding ||
                    styleType == StyleType.Margin)
                {
                    wrap.Style.Add(key, this.Style[key]);
                }
                else
                {
                    cnt.Style.Add(key, this.Style[key]);
                }
            }

            // The style key is skipped because the inline styles were already split between the
            // wrap and the container above.
            foreach (string key in this.Attributes.Keys)
            {
                if (String.Compare(key, "style", true) == 0)
                    continue;

                cnt.Attributes.Add(key, this.Attributes[key]);
            }

            cnt.RenderControl(writer);
        }

        #endregion

        #region Implementation

        /// <summary>
        /// The defaults are a running state with no steps and no current step, so a request with
        /// neither tid nor pn renders an empty label.
        /// </summary>
        protected string GetContents()
        {
            UIStrings strings = new UIStrings();
            TaskState state = TaskState.Running;
            BPMStepCollection stepcol = new BPMStepCollection();
            int currentStepID = -1;
            XFormContext context = XFormContext.Current;

            if (DesignMode)
            {
                // The designer shows one sample step with ID 1 that is also the current step, so
                // it gets the current-step class.
                state = TaskState.Running;
                currentStepID = 1;

                BPMProcStep step = new BPMProcStep();
                stepcol.Add(step);

                step.StepID = 1;
                step.NodeName = strings["XFormDesigner.XSignTrace.MgrApprove"];
            }
            else
            {
                string processname = this.Page.Request.QueryString["pn"];
                string taskid = this.Page.Request.QueryString["tid"];
                string stepid = this.Page.Request.QueryString["pid"];

                if (!string.IsNullOrEmpty(stepid))
                {
                    // pid marks the current step; a non-numeric value makes int.Parse throw
                    // FormatException, and so does a non-numeric tid below.
                    currentStepID = int.Parse(stepid);
                }

                // tid takes precedence: when both tid and pn are present, the process name is
                // ignored.
                if (!string.IsNullOrEmpty(taskid))
                {
                    int id = int.Parse(taskid);

                    using (BPMConnection connection = new BPMConnection())
                    {
                        connection.WebOpen();

                        BPMTask task = new BPMTask();
                        task.Open(connection, id);
                        state = task.TaskState;

                        // Steps are gathered only for running tasks; any other state leaves
                        // stepcol empty and renders a single caption.
                        if (task.TaskState == TaskState.Running)
                        {
                            BPMStepCollection unfinishedSteps = BPMTask.GetUnFinishedHumanSteps(connection, id);

                            foreach (BPMProcStep step in unfinishedSteps)
                            {
                                // Only steps flagged as human steps are kept from the returned
                                // collection.
                                if (step.IsHumanStep)
                                    stepcol.Add(step);
                            }
                        }
                    }
                }
                else if (!string.IsNullOrEmpty(processname))
                {
                    using (BPMConnection connection = new BPMConnection())
                    {
                        connection.WebOpen();

                        // With no task id, the start node for the process version in
                        // XFormContext.Current is shown as a single step with ID 1, which is also
                        // marked current.
                        string nodename = BPMProcess.GetStartNodeName(connection, processname, context.ProcessVersion);

                        state = TaskState.Running;
                        currentStepID = 1;

                        BPMProcStep step = new BPMProcStep();
                        stepcol.Add(step);

                        step.StepID = 1;
                        step.NodeName = nodename;
                    }
                }
            }

            StringBuilder sb = new StringBuilder();

            switch (state)
            {
                case TaskState.Running:
                    List<string> steps = new List<string>();
                    foreach (BPMProcStep step in stepcol)
                    {
                        // A step whose StepID equals currentStepID gets the extra current class;
                        // every other step gets an empty string in its place.
                        steps.Add(string.Format("<span class='yz-step yz-step-running {0}'>{1}</span>",
                            step.StepID == currentStepID ? "yz-step-running-current" : "",
                            step.StepDisplayName));
                    }

                    // Steps are joined with separator spans. Steps A and B, with B current, give
                    // A's span, then a separator span holding |, then B's span with
                    // yz-step-running-current. No steps give an empty string.
                    sb.Append(string.Join("<span class='yz-step-seprator'>|</span>", steps.ToArray()));
                    break;
                case TaskState.Approved:
                    sb.Append(string.Format("<span class='yz-task yz-task-approved'>{0}</span>", strings["TaskState.Approved"]));
                    break;
                case TaskState.Rejected:
                    sb.Append(string.Format("<span class='yz-task yz-task-rejected'>{0}</span>", strings["TaskState.Rejected"]));
                    break;
                case TaskState.Aborted:
                    sb.Append(string.Format("<span class='yz-task yz-task-aborted'>{0}</span>", strings["TaskState.Aborted"]));
                    break;
                case TaskState.Deleted:
                    sb.Append(string.Format("<span class='yz-task yz-task-deleted'>{0}</span>", strings["TaskState.Deleted"]));
                    break;
                default:
                    // Any other state is shown by its enum name, not by a UIStrings entry.
                    sb.Append(string.Format("<span class='yz-task yz-task-unknow'>{0}</span>", state.ToString()));
                    break;
            }

            return sb.ToString();
        }

        #endregion
    }
}
