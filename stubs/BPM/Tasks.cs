// Stand-in for the maker's workflow client library (BPM.dll): only what XFormDesigner.Framework uses.
// Tasks, their steps, snapshots and the links (actions) out of a process node, read through BPMConnection.
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace BPM.Client
{
    /// <summary>
    /// XTaskStatus calls a normally finished task Approved and XSignTrace calls it NormalEnd: one
    /// state under two names.
    /// </summary>
    public enum TaskState
    {
        Undefined,
        Running,
        Approved,
        Rejected,
        Aborted,
        Deleted,
        NormalEnd = Approved
    }

    public enum TransConditionType
    {
        SendToNode,
        Other
    }

    public class BPMTask
    {
        public BPMTask()
        {
        }

        public TaskState TaskState { get; private set; }

        /// <summary>When the task ended; DateTime.MinValue while it runs.</summary>
        public DateTime FinishAt { get; private set; }

        /// <summary>Loads the task. Throws a BPMException when there is no such task.</summary>
        public void Open(BPMConnection cn, int taskId)
        {
            JObject task = cn.FindTask(taskId, true);
            TaskState = BPMConnection.ParseEnum(task, "state", TaskState.Undefined);
            FinishAt = BPMConnection.Date(task, "finishAt");
        }

        /// <summary>Every step of the task, in the order they were made.</summary>
        public static BPMStepCollection GetAllSteps(BPMConnection cn, int taskId)
        {
            JObject task = cn.FindTask(taskId, true);
            BPMStepCollection steps = new BPMStepCollection();
            foreach (JObject jstep in BPMConnection.Items(task, "steps"))
                steps.Add(BPMProcStep.Load(cn, jstep));
            return steps;
        }

        /// <summary>The human steps of the task that wait for someone.</summary>
        public static BPMStepCollection GetUnFinishedHumanSteps(BPMConnection cn, int taskId)
        {
            BPMStepCollection steps = new BPMStepCollection();
            foreach (BPMProcStep step in GetAllSteps(cn, taskId))
            {
                if (step.IsHumanStep && !step.Finished)
                    steps.Add(step);
            }
            return steps;
        }
    }

    public class BPMStepCollection : List<BPMProcStep>
    {
    }

    /// <summary>
    /// One step of a task. The owner is the person the step belongs to (through a position); the
    /// recipient is who it was sent to (the owner, or the owner's agent); the handler is who
    /// processed it.
    /// </summary>
    public class BPMProcStep
    {
        private string _stepDisplayName;
        private string _selActionDisplayString;

        public BPMProcStep()
        {
        }

        public int StepID { get; set; }
        public string NodeName { get; set; }
        public string OwnerAccount { get; set; }
        public string HandlerAccount { get; set; }
        public DateTime FinishAt { get; set; }
        public string SelAction { get; set; }

        public bool IsHumanStep { get; internal set; }
        public bool IsHumanProcessed { get; internal set; }
        public bool Share { get; internal set; }
        public bool Finished { get; internal set; }
        public bool IsConsignStep { get; internal set; }
        public string HandlerFullName { get; internal set; }
        public string RecipientAccount { get; internal set; }
        public string RecipientFullName { get; internal set; }
        public string OwnerDisplayName { get; internal set; }
        public string Comments { get; internal set; }
        public string AgentAccount { get; internal set; }
        public string OwnerPositionID { get; internal set; }

        /// <summary>The name shown for the step; the node name unless the step has its own.</summary>
        public string StepDisplayName
        {
            get { return String.IsNullOrEmpty(_stepDisplayName) ? NodeName : _stepDisplayName; }
            internal set { _stepDisplayName = value; }
        }

        /// <summary>The text shown for the chosen action; the action itself unless it has its own text.</summary>
        public string SelActionDisplayString
        {
            get { return String.IsNullOrEmpty(_selActionDisplayString) ? SelAction : _selActionDisplayString; }
            internal set { _selActionDisplayString = value; }
        }

        internal static BPMProcStep Load(BPMConnection cn, JObject j)
        {
            BPMProcStep step = new BPMProcStep();
            step.StepID = BPMConnection.Int(j, "id", 0);
            step.NodeName = BPMConnection.Str(j, "node");
            step.StepDisplayName = BPMConnection.Str(j, "displayName");
            step.IsHumanStep = BPMConnection.Bool(j, "human", true);
            step.Finished = BPMConnection.Bool(j, "finished", false);
            step.IsHumanProcessed = BPMConnection.Bool(j, "humanProcessed", step.IsHumanStep && step.Finished);
            step.Share = BPMConnection.Bool(j, "share", false);
            step.IsConsignStep = BPMConnection.Bool(j, "consign", false);
            step.OwnerAccount = BPMConnection.Str(j, "owner");
            step.OwnerPositionID = BPMConnection.Str(j, "positionId");
            step.RecipientAccount = BPMConnection.Str(j, "recipient") ?? step.OwnerAccount;
            step.HandlerAccount = BPMConnection.Str(j, "handler");
            if (step.HandlerAccount == null && step.Finished)
                step.HandlerAccount = step.RecipientAccount;
            step.AgentAccount = BPMConnection.Str(j, "agent");
            step.FinishAt = BPMConnection.Date(j, "finishAt");
            step.SelAction = BPMConnection.Str(j, "action");
            step.SelActionDisplayString = BPMConnection.Str(j, "actionDisplay");
            step.Comments = BPMConnection.Str(j, "comments");

            step.OwnerDisplayName = UserName(cn, step.OwnerAccount, "displayName");
            step.RecipientFullName = UserName(cn, step.RecipientAccount, "fullName");
            step.HandlerFullName = UserName(cn, step.HandlerAccount, "fullName");
            return step;
        }

        private static string UserName(BPMConnection cn, string account, string field)
        {
            JObject user = cn.FindUser(account);
            return user == null ? null : BPMConnection.Str(user, field);
        }
    }

    public class SnapshotCollection : List<SnapshotItem>
    {
    }

    /// <summary>A saved version of a task's form.</summary>
    public class SnapshotItem
    {
        public int Version { get; internal set; }
        public DateTime CreateDate { get; internal set; }
        public int TaskID { get; internal set; }
    }

    public class LinkCollection : List<Link>
    {
    }

    /// <summary>A way out of a process node, shown to the handler as an action button.</summary>
    public class Link
    {
        public TransConditionType ConditionType { get; internal set; }
        public string DisplayString { get; internal set; }
        public string ValidationGroup { get; internal set; }
    }
}
