using BPM;
using BPM.Client;

namespace XFormDesigner.Framework
{
    /// <summary>
    /// A control that names its data by data source and table, procedure or ESB object; the
    /// designer's editors load the fields from the server.
    /// </summary>
    public interface ITableNameService
    {
        string DataSourceName { get; }
        string TableName { get; }
        string ProcedureName { get; }
        string ESB { get; }
    }

    /// <summary>
    /// A control that defines its own fields, without the server.
    /// </summary>
    public interface ITableDefineService
    {
        FlowDataTable GetDataSourceSchame(IXFormDesignerWebServerIdentity iWebServerIdentity);
        FlowDataTable GetDataSourceParams(IXFormDesignerWebServerIdentity iWebServerIdentity);
    }
}
