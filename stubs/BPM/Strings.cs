// Stand-in for the maker's workflow client library (BPM.dll): only what XFormDesigner.Framework uses.
// The library's user-interface strings, in English only. A key that is not in the table comes back as itself.
using System.Collections.Generic;

namespace BPM.Resources
{
    public class UIStrings
    {
        private static readonly Dictionary<string, string> Strings = new Dictionary<string, string>
        {
            { "Dialog.Button.OK", "OK" },
            { "Dialog.Button.Cancel", "Cancel" },

            { "Example.File1", "Contract.doc" },
            { "Example.File2", "Budget.xls" },

            { "ProcessDesigner.Common.NodeDefaultNameEnd", "End" },
            { "ProcessDesigner.Common.NotBind", "(not bound)" },
            { "ProcessDesigner.PropPage.Attach.PermAdd", "Add" },

            { "TaskState.Undefined", "Not started" },
            { "TaskState.Running", "Running" },
            { "TaskState.Approved", "Approved" },
            { "TaskState.Rejected", "Rejected" },
            { "TaskState.Aborted", "Aborted" },
            { "TaskState.Deleted", "Deleted" },
            { "TaskState.NormalEnd", "Approved" },
            { "TaskState1.NormalEnd", "The task was approved." },
            { "TaskState1.Rejected", "The task was rejected." },

            { "XForm.Controls.XPrintButton.Text", "Print" },

            { "XFormControls.Exception.SetPropertyMissDataSource", "Set the data source before editing the property {0}." },
            { "XFormControls.XChildFormLink.ChildForm", "Child form" },
            { "XFormControls.XHistoryFormLink.EmptyText", "(none)" },
            { "XFormControls.XHistoryFormLink.HistoryForm", "History form" },
            { "XFormControls.XSnapshotList.Text", "Versions ({0})" },

            { "XFormDesigner.AjaxRequestException", "Request to {0} (method {1}) failed: {2}" },

            { "XFormDesigner.FilterGrid.DataType", "Data type" },
            { "XFormDesigner.FilterGrid.Field", "Field" },
            { "XFormDesigner.FilterGrid.Filter", "Filter" },
            { "XFormDesigner.FilterGrid.OP.Include", "contains" },
            { "XFormDesigner.FilterGrid.Operator", "Operator" },

            { "XFormDesigner.MapGrid.Field", "Field" },
            { "XFormDesigner.MapGrid.MapTo", "Map to" },

            { "XFormDesigner.TableGrid.InvalidateValue.Text", "Invalid value" },

            { "XFormDesigner.XDataSourceDlg.Caption", "Data Source" },
            { "XFormDesigner.XDataSourceDlg.DataSource", "Data source:" },
            { "XFormDesigner.XDataSourceDlg.DisableCache", "Do not cache" },
            { "XFormDesigner.XDataSourceDlg.ESB.Object", "Object:" },
            { "XFormDesigner.XDataSourceDlg.ESB.Params", "Parameters:" },
            { "XFormDesigner.XDataSourceDlg.Filter", "Filter:" },
            { "XFormDesigner.XDataSourceDlg.Procedure.Params", "Parameters:" },
            { "XFormDesigner.XDataSourceDlg.Procedure.Procedure", "Stored procedure:" },
            { "XFormDesigner.XDataSourceDlg.SelTable", "Table:" },
            { "XFormDesigner.XDataSourceDlg.Tab.ESB", "Service Bus" },
            { "XFormDesigner.XDataSourceDlg.Tab.Procedure", "Stored Procedure" },
            { "XFormDesigner.XDataSourceDlg.Tab.Table", "Table" },

            { "XFormDesigner.XSignHistory.Applicant", "Applicant" },
            { "XFormDesigner.XSignHistory.Date", "Date" },
            { "XFormDesigner.XSignHistory.Delegation", " (delegated)" },
            { "XFormDesigner.XSignHistory.DeptMgr", "Department Manager" },
            { "XFormDesigner.XSignHistory.Jack", "Jack" },
            { "XFormDesigner.XSignHistory.Tom", "Tom" },

            { "XFormDesigner.XSignTrace.Approve", "Approve" },
            { "XFormDesigner.XSignTrace.Columns.Action", "Action" },
            { "XFormDesigner.XSignTrace.Columns.Comments", "Comments" },
            { "XFormDesigner.XSignTrace.Columns.Date", "Date" },
            { "XFormDesigner.XSignTrace.Columns.No", "No." },
            { "XFormDesigner.XSignTrace.Columns.Sign", "Signed by" },
            { "XFormDesigner.XSignTrace.Columns.StepName", "Step" },
            { "XFormDesigner.XSignTrace.MgrApprove", "Manager Approval" },
            { "XFormDesigner.XSignTrace.OwnerFmt", "{0} (for {1})" },
            { "XFormDesigner.XSignTrace.Start", "Start" },

            { "XFormDialogs.ExpressDlg.AddFormField", "Add form field" },
            { "XFormDialogs.ExpressDlg.Caption", "Expression" },
            { "XFormDialogs.ExpressDlg.Title", "Enter the expression:" },
        };

        public UIStrings()
        {
        }

        public string this[string key]
        {
            get
            {
                string value;
                if (key != null && Strings.TryGetValue(key, out value))
                    return value;
                return key;
            }
        }
    }
}
