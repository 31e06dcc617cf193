<%@ Page Language="C#" ClientTarget="uplevel" %>
<%@ Register Assembly="XFormDesigner.Framework" Namespace="XFormDesigner.Framework.Web.UI" TagPrefix="x" %>
<!DOCTYPE html>
<%-- One of each control of XFormDesigner.Framework.Web.UI. Open with ?tid=1001 (running task),
     ?tid=1002 (finished), ?pn=Leave%20Request (new task) or ?pid=104 (a step to process). --%>
<html>
<head runat="server">
    <title>XFormDesigner.Framework example</title>
</head>
<body>
<form id="form1" runat="server">
    <h3>Fields</h3>
    <x:XTextBox ID="Reason" runat="server" XDataBind="LeaveRequests.Reason" PlaceHolder="Why?" MaxLength="200"
        Width="300px" BorderWidth="1" BorderColor="#DCDCDC" style="padding:2px;float:left" />
    <x:XTextBox ID="Days" runat="server" XDataBind="LeaveRequests.Days" Format="0.0" TextAlign="Right" Max="30" />
    <x:XLabel ID="Applicant" runat="server" XDataBind="LeaveRequests.Applicant" Text="tom" DataMap="Name -> Employees.Name ;;" />
    <x:XButton ID="Calc" runat="server" Text="Calculate" DisableExpress="Days==0" />
    <x:XCheckBox ID="Urgent" runat="server" XDataBind="LeaveRequests.Urgent" Value="1" Text="Urgent" />
    <x:XCheckBoxList ID="Notify" runat="server" XDataBind="LeaveRequests.Notify" RepeatDirection="Horizontal">
        <asp:ListItem Value="mail">Mail</asp:ListItem>
        <asp:ListItem Value="sms">SMS</asp:ListItem>
    </x:XCheckBoxList>
    <x:XRadioButton ID="HalfDay" runat="server" GroupName="Kind" XDataBind="LeaveRequests.Kind" Value="half" Text="Half day" />
    <x:XRadioButtonList ID="Kind" runat="server" XDataBind="LeaveRequests.Type" PrintOut="false">
        <asp:ListItem Value="annual" Selected="True">Annual</asp:ListItem>
        <asp:ListItem Value="sick">Sick</asp:ListItem>
    </x:XRadioButtonList>
    <x:XDropDownList ID="Department" runat="server" XDataBind="Employees.Department" PromptText="Choose..."
        XDataSource='{"DataSource":"Default","TableName":"Departments"}' ValueColumn="Code" DisplayColumn="Name">
        <asp:ListItem Value="SALES">Sales</asp:ListItem>
    </x:XDropDownList>
    <x:XListBox ID="Products" runat="server" XDataBind="Orders.Products" Rows="3"
        XDataSource='{"DataSource":"ERP","TableName":"Products"}' ValueColumn="Code" DisplayColumn="Name">
        <asp:ListItem Value="P1">Laptop</asp:ListItem>
        <asp:ListItem Value="P2">Monitor</asp:ListItem>
    </x:XListBox>
    <x:XDateTimePicker ID="StartDate" runat="server" XDataBind="LeaveRequests.StartDate" Type="TimeMinutes30" Text="2024-03-05 09:30" />
    <x:XHyperLink ID="Policy" runat="server" NavigateUrl="http://example.com/policy" Target="_blank" Text="Leave policy" />
    <x:XChildFormLink ID="Child" runat="server" FormApplication="Overtime Request" ParamsFill="Account->LeaveRequests.Applicant & Year->2024"
        DataMap="Key->LeaveRequests.ChildKey" />
    <x:XHistoryFormLink ID="History" runat="server" Value="1002" />
    <x:XHiddenField ID="TaskID" runat="server" XDataBind="LeaveRequests.TaskID" Value="1001" />
    <h3>Attachments</h3>
    <x:XAttachments ID="Files" runat="server" XDataBind="LeaveRequests.Files" FileTypes="*.doc;*.pdf" FileTypesDescription="Word,Pdf" MaximumFileSize="10MB" />
    <x:XHorizAttachments ID="HorizFiles" runat="server" RepeatDirection="Horizontal" />
    <x:XImageAttachment ID="Photo" runat="server" XDataBind="Employees.Photo" Width="112px" Height="128px" />
    <x:XBarcode ID="Barcode" runat="server" XDataBind="LeaveRequests.ID" Width="200px" Height="42px" />
    <x:XPositionMap ID="Position" runat="server" OULevel="Department" DataMap="LeaderTitle->LeaveRequests.Title" />
    <h3>Buttons</h3>
    <x:XProcessButtonList ID="ProcessButtons" runat="server" />
    <x:XSelectUserButton ID="SelUser" runat="server" DataMap="Account->LeaveRequests.Applicant" MultiSelect="true" />
    <x:XSelectOUButton ID="SelOU" runat="server" DataMap="OUName->Employees.Department" />
    <x:XSignButton ID="Sign" runat="server" Text="Sign" AccountField="LeaveRequests.Applicant" />
    <x:XPrintButton ID="Print" runat="server" />
    <x:XAddBlockButton ID="AddRow" runat="server" Text="Add" TableName="LeaveRequests" />
    <x:XDataBrowserButton ID="Browse" runat="server" XDataSource='{"DataSource":"Default","TableName":"Employees"}'
        DisplayColumns="Account:80;Name" DataMap="Name->LeaveRequests.Applicant" />
    <x:XExcelDataImportButton ID="Import" runat="server" Text="Import" TitleRowIndex="2" DataRowIndex="3" />
    <x:XExcelDataLoadButton ID="Load" runat="server" Text="Load" />
    <h3>Others</h3>
    <x:XExtJSControl ID="Ext" runat="server" XClass="JalvaRen.Forms.Field.Rating" XDataBind="LeaveRequests.Rating" Width="100%" Height="20px" />
    <x:XHtmlEditor ID="Notes" runat="server" XDataBind="LeaveRequests.Notes" Width="100%" Height="200px" />
    <x:XRequiredFieldValidator ID="ReasonRequired" runat="server" ControlToValidate="Reason" ErrorMessage="Reason is required" ValidationPart="Reason" />
    <x:XRangeValidator ID="DaysRange" runat="server" ControlToValidate="Days" Type="Double" MinimumValue="0.5" MaximumValue="30"
        ErrorMessage="Days: 0.5 to 30" MaxValueExpress="Balance" />
    <x:XRegularExpressionValidator ID="DaysFormat" runat="server" ControlToValidate="Days" ValidationExpression="\d+(\.5)?"
        ErrorMessage="Whole or half days" DisableExpress="Days==''" />
    <h3>Task</h3>
    <x:XTaskStatus ID="Status" runat="server" />
    <x:XSignTrace ID="Trace" runat="server" Width="650px" />
    <x:XSignHistory ID="SignHistory" runat="server" Width="415px" />
    <x:XSnapshotList ID="Snapshots" runat="server" />
    <p><asp:Button ID="Submit" runat="server" Text="Submit" CausesValidation="false" /></p>
</form>
</body>
</html>
