// Stand-in for the maker's workflow web server: the methods of the two designer-time handlers.
// Replies:
//   name lists                -> a JSON array of strings, e.g. ["Default","ERP"]; null where the data
//                                file holds null for the list
//   schemas and parameters    -> {"success":true,"tables":[{"name":"Orders","columns":[{"name":"ID","type":"System.Int32"},...]}]}
//                                (parameter replies also carry "supportOp": true for tables and views,
//                                false for procedures and service-bus objects, as set for xclasses)
//   any failure               -> {"success":false,"errorMessage":"..."}
using System;
using System.Collections.Specialized;
using System.IO;
using BPM.Client;
using static BPM.Client.BPMConnection;
using BPM.Client.Json.Converters;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BPMServer
{
    public static class Handlers
    {
        /// <summary>DataSource.ashx</summary>
        public static JToken DataSource(string method, NameValueCollection fields)
        {
            JObject data = LoadData();
            switch (method ?? "")
            {
                case "GetDataSourceNames":
                    return GetDataSourceNames(data, fields["captibity"]);
                case "GetTables":
                    return NameList(FindDataSource(data, fields), "tables");
                case "GetViews":
                    return NameList(FindDataSource(data, fields), "views");
                case "GetProcedures":
                    return NameList(FindDataSource(data, fields), "procedures");
                case "GetESBObjects":
                    return NameList(data, "esbObjects");

                case "GetTableSchema":
                {
                    JObject table = FindTableOrView(data, fields);
                    return DataSet(Str(table, "name"), Items(table, "columns"), null);
                }
                case "GetProcedureSchema":
                {
                    JObject procedure = FindProcedure(data, fields);
                    return DataSet(Str(procedure, "name"), Items(procedure, "columns"), null);
                }
                case "GetESBObjectSchema":
                {
                    JObject esb = FindESBObject(data, fields);
                    return DataSet(Str(esb, "name"), Items(esb, "columns"), null);
                }

                case "GetTableParams":
                {
                    JObject table = FindTableOrView(data, fields);
                    return DataSet(Str(table, "name"), Items(table, "columns"), true);
                }
                case "GetProcedureParams":
                {
                    JObject procedure = FindProcedure(data, fields);
                    return DataSet(Str(procedure, "name"), Items(procedure, "params"), false);
                }
                case "GetESBObjectParams":
                {
                    JObject esb = FindESBObject(data, fields);
                    return DataSet(Str(esb, "name"), Items(esb, "params"), false);
                }

                default:
                    return UnknownMethod(method, "DataSource.ashx");
            }
        }

        /// <summary>XFormControlDesigntimeService.ashx</summary>
        public static JToken Designtime(string method, NameValueCollection fields)
        {
            JObject data = LoadData();
            switch (method ?? "")
            {
                case "GetFormApplicationNames":
                    return FindFolder(data, StoreZoneType.FormApplication.ToString(), fields["folder"])["items"] ?? new JArray();
                case "GetStoreFolders":
                    return Names(Items(FindFolder(data, Required(fields, "zone"), fields["folder"]), "folders"));
                case "GetUserExtAttrNames":
                    return FindNamespace(data, "userExtAttrNames", fields["namespace"]);
                case "GetOUExtAttrNames":
                    return FindNamespace(data, "ouExtAttrNames", fields["namespace"]);

                case "GetXClassSchema":
                {
                    JObject xclass = FindXClass(data, fields);
                    return DataSet(Str(xclass, "name"), Items(xclass, "schema"), null);
                }
                case "GetXClassParams":
                {
                    JObject xclass = FindXClass(data, fields);
                    JToken supportOp = xclass["supportOp"];
                    return DataSet(Str(xclass, "name"), Items(xclass, "params"), supportOp != null && supportOp.Type == JTokenType.Boolean && (bool)supportOp);
                }

                default:
                    return UnknownMethod(method, "XFormControlDesigntimeService.ashx");
            }
        }

        public static JObject Error(string message)
        {
            return new JObject
            {
                ["success"] = false,
                ["errorMessage"] = message
            };
        }

        private static JToken UnknownMethod(string method, string handler)
        {
            if (String.IsNullOrEmpty(method))
                throw new ServerException("The field 'method' is missing.");
            throw new ServerException("Unknown method '" + method + "' for " + handler + ".");
        }

        #region Look-ups

        private static JObject LoadData()
        {
            string path = Environment.GetEnvironmentVariable("BPM_DATA");
            if (String.IsNullOrEmpty(path))
                throw new ServerException("The environment variable BPM_DATA is not set; it must name the workflow data file.");
            if (!File.Exists(path))
                throw new ServerException("The workflow data file '" + path + "' (named by BPM_DATA) does not exist.");

            try
            {
                return JObject.Parse(File.ReadAllText(path));
            }
            catch (Exception e)
            {
                throw new ServerException("The workflow data file '" + path + "' could not be read: " + e.Message);
            }
        }

        private static JToken GetDataSourceNames(JObject data, string capabilityName)
        {
            if (String.IsNullOrEmpty(capabilityName))
                return Names(Items(data, "dataSources"));

            DataSourceCapability capability;
            if (!Enum.TryParse(capabilityName, true, out capability) || !Enum.IsDefined(typeof(DataSourceCapability), capability))
                throw new ServerException("Unknown data source capability '" + capabilityName + "'.");

            JArray names = new JArray();
            foreach (JObject dataSource in Items(data, "dataSources"))
            {
                foreach (JToken item in dataSource["capabilities"] as JArray ?? new JArray())
                {
                    if (NameCompare.EquName((string)item, capability.ToString()))
                    {
                        names.Add(Str(dataSource, "name"));
                        break;
                    }
                }
            }
            return names;
        }

        /// <summary>No name means the data source "Default", as for a control whose data source is not set yet.</summary>
        private static JObject FindDataSource(JObject data, NameValueCollection fields)
        {
            string name = String.IsNullOrEmpty(fields["DataSource"]) ? "Default" : fields["DataSource"];
            return Find(Items(data, "dataSources"), name, "data source '" + name + "'");
        }

        /// <summary>A table of the data source, or a view of that name.</summary>
        private static JObject FindTableOrView(JObject data, NameValueCollection fields)
        {
            JObject dataSource = FindDataSource(data, fields);
            string name = Required(fields, "TableName");
            JObject table = TryFind(Items(dataSource, "tables"), name) ?? TryFind(Items(dataSource, "views"), name);
            if (table == null)
                throw new ServerException("Data source '" + Str(dataSource, "name") + "' has no table or view '" + name + "'.");
            return table;
        }

        private static JObject FindProcedure(JObject data, NameValueCollection fields)
        {
            JObject dataSource = FindDataSource(data, fields);
            string name = Required(fields, "ProcedureName");
            return Find(Items(dataSource, "procedures"), name, "stored procedure '" + name + "' in data source '" + Str(dataSource, "name") + "'");
        }

        private static JObject FindESBObject(JObject data, NameValueCollection fields)
        {
            string name = Required(fields, "ESB");
            return Find(Items(data, "esbObjects"), name, "service bus object '" + name + "'");
        }

        private static JObject FindXClass(JObject data, NameValueCollection fields)
        {
            string name = Required(fields, "xclass");
            return Find(Items(data, "xclasses"), name, "xclass '" + name + "'");
        }

        /// <summary>The names listed for a namespace in one of the ext-attribute maps.</summary>
        private static JToken FindNamespace(JObject data, string mapName, string ns)
        {
            JObject map = data[mapName] as JObject;
            if (map != null)
            {
                foreach (JProperty property in map.Properties())
                {
                    if (NameCompare.EquName(property.Name, ns))
                        return property.Value as JArray ?? new JArray();
                }
            }
            throw new ServerException("Unknown namespace '" + ns + "'.");
        }

        /// <summary>
        /// A folder of a store zone given by its path from the zone's root: names joined with "/";
        /// empty or null for the root itself.
        /// </summary>
        private static JObject FindFolder(JObject data, string zoneName, string path)
        {
            JObject zones = data["storeZones"] as JObject;
            JObject folder = null;
            if (zones != null)
            {
                foreach (JProperty property in zones.Properties())
                {
                    if (NameCompare.EquName(property.Name, zoneName))
                        folder = property.Value as JObject;
                }
            }
            if (folder == null)
                throw new ServerException("Unknown store zone '" + zoneName + "'.");

            foreach (string segment in (path ?? "").Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                folder = TryFind(Items(folder, "folders"), segment);
                if (folder == null)
                    throw new ServerException("Store zone '" + zoneName + "' has no folder '" + path + "'.");
            }
            return folder;
        }

        private static string Required(NameValueCollection fields, string name)
        {
            string value = fields[name];
            if (String.IsNullOrEmpty(value))
                throw new ServerException("The field '" + name + "' is missing.");
            return value;
        }

        private static JObject Find(JObject[] items, string name, string what)
        {
            JObject item = TryFind(items, name);
            if (item == null)
                throw new ServerException("Unknown " + what + ".");
            return item;
        }

        private static JObject TryFind(JObject[] items, string name)
        {
            foreach (JObject item in items)
            {
                if (NameCompare.EquName(Str(item, "name"), name))
                    return item;
            }
            return null;
        }

        #endregion

        #region Replies

        private static JArray Names(JObject[] items)
        {
            JArray names = new JArray();
            foreach (JObject item in items)
                names.Add(Str(item, "name"));
            return names;
        }

        /// <summary>The names of a list of the data file; a list that it holds as null gives null.</summary>
        private static JToken NameList(JObject owner, string name)
        {
            JToken list = owner[name];
            return list != null && list.Type == JTokenType.Null ? list : Names(Items(owner, name));
        }

        /// <summary>A data set of one table, written by the client library's own converter.</summary>
        private static JObject DataSet(string tableName, JObject[] columns, bool? supportOp)
        {
            FlowDataTable table = new FlowDataTable(tableName);
            foreach (JObject jcolumn in columns)
            {
                FlowDataColumn column = new FlowDataColumn(Str(jcolumn, "name"));
                string typeName = Str(jcolumn, "type");
                if (!String.IsNullOrEmpty(typeName))
                {
                    column.DataType = Type.GetType(typeName, false, true);
                    if (column.DataType == null)
                        throw new ServerException("Column '" + column.ColumnName + "' of '" + tableName + "' has an unknown type '" + typeName + "'.");
                }
                table.Columns.Add(column);
            }

            FlowDataSet dataSet = new FlowDataSet();
            dataSet.Tables.Add(table);

            JsonSerializer serializer = new JsonSerializer();
            serializer.Converters.Add(new FlowDataSetConverter());
            JObject reply = JObject.FromObject(dataSet, serializer);
            reply.AddFirst(new JProperty("success", true));
            if (supportOp.HasValue)
                reply.Add("supportOp", supportOp.Value);
            return reply;
        }

        #endregion
    }
}
