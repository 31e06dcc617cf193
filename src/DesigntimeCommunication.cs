/*
 * Helpers the form designer calls at design time to ask a web server for data source names,
 * tables, views, procedures, ESB objects and their schemas and parameters. They also fetch form
 * application names, store folders, extended attribute names and class schemas. The methods that
 * reach the server each build a NameValueCollection whose "method" entry names the server
 * operation and post it through WebRequest to one of two handler paths. The JSON reply becomes
 * either a BPMObjectNameCollection or, through FlowDataSetConverter, a FlowDataSet whose first
 * table is returned. The XDataSource overloads choose an ESB, procedure or table call in that
 * priority order, and WebRequest turns a reply carrying success=false into an exception.
 */
using System;
using System.Text;
using BPM.Client;
using System.IO;
using System.Collections.Specialized;
using System.Net;
using System.Web;
using BPM;
using BPM.Client.Json.Converters;
using Newtonsoft.Json;
using System.Resources;
using Newtonsoft.Json.Linq;
using UIStrings = BPM.Resources.UIStrings;

namespace XFormDesigner.Framework
{
    /// <summary>
    /// Holds no fields and only static members, so calls share no state beyond what each passes in
    /// through the identity object.
    /// </summary>
    public class DesigntimeCommunication
    {
        public static BPMObjectNameCollection GetDataSourceNames(IXFormDesignerWebServerIdentity iWebServerIdentity)
        {
            NameValueCollection parameters;

            parameters = new NameValueCollection();
            // The "method" value selects the operation inside the handler; every request from this
            // class carries one, and WebRequest reads it back for its error message.
            parameters.Add("method", "GetDataSourceNames");

            // The reply token is converted straight to a BPMObjectNameCollection with the default
            // serializer, with no FlowDataSetConverter involved.
            return WebRequest(iWebServerIdentity, "JalvaRen.Services.REST/BPM/DataSource.ashx", parameters).ToObject<BPMObjectNameCollection>();
        }

        /// <summary>
        /// Same request as the overload above, plus a capability entry sent as the enum member's
        /// name.
        /// </summary>
        public static BPMObjectNameCollection GetDataSourceNames(IXFormDesignerWebServerIdentity iWebServerIdentity, DataSourceCapability datasourceCapability)
        {
            NameValueCollection parameters;

            parameters = new NameValueCollection();
            parameters.Add("method", "GetDataSourceNames");
            // The key is posted exactly as spelled here, so the server handler has to read that
            // same key for the filter to take effect.
            parameters.Add("captibity", datasourceCapability.ToString());

            return WebRequest(iWebServerIdentity, "JalvaRen.Services.REST/BPM/DataSource.ashx", parameters).ToObject<BPMObjectNameCollection>();
        }

        public static BPMObjectNameCollection GetTables(IXFormDesignerWebServerIdentity iWebServerIdentity, string datasourceName)
        {
            NameValueCollection parameters;

            parameters = new NameValueCollection();
            parameters.Add("method", "GetTables");
            parameters.Add("DataSource", datasourceName);

            return WebRequest(iWebServerIdentity, "JalvaRen.Services.REST/BPM/DataSource.ashx", parameters).ToObject<BPMObjectNameCollection>();
        }

        public static BPMObjectNameCollection GetViews(IXFormDesignerWebServerIdentity iWebServerIdentity, string datasourceName)
        {
            NameValueCollection parameters;

            parameters = new NameValueCollection();
            parameters.Add("method", "GetViews");
            parameters.Add("DataSource", datasourceName);

            return WebRequest(iWebServerIdentity, "JalvaRen.Services.REST/BPM/DataSource.ashx", parameters).ToObject<BPMObjectNameCollection>();
        }

        public static BPMObjectNameCollection GetProcedures(IXFormDesignerWebServerIdentity iWebServerIdentity, string datasourceName)
        {
            NameValueCollection parameters;

            parameters = new NameValueCollection();
            parameters.Add("method", "GetProcedures");
            parameters.Add("DataSource", datasourceName);

            return WebRequest(iWebServerIdentity, "JalvaRen.Services.REST/BPM/DataSource.ashx", parameters).ToObject<BPMObjectNameCollection>();
        }

        /// <summary>
        /// Unlike the table, view and procedure lookups, this call sends no data source name.
        /// </summary>
        public static BPMObjectNameCollection GetESBObjects(IXFormDesignerWebServerIdentity iWebServerIdentity)
        {
            NameValueCollection parameters;

            parameters = new NameValueCollection();
            parameters.Add("method", "GetESBObjects");

            return WebRequest(iWebServerIdentity, "JalvaRen.Services.REST/BPM/DataSource.ashx", parameters).ToObject<BPMObjectNameCollection>();
        }

        public static FlowDataTable GetDataSourceSchema(IXFormDesignerWebServerIdentity iWebServerIdentity, XDataSource datasource)
        {
            // A null data source makes no request and yields an empty table named "Schema".
            if (datasource == null)
                return new FlowDataTable("Schema");

            return GetDataSourceSchema(iWebServerIdentity,
                datasource.DataSource,
                datasource.TableName,
                datasource.ProcedureName,
                datasource.ESB);
        }

        /// <summary>
        /// Precedence is ESB, then procedure, then table. For example, esb "" with procedure "P"
        /// and table "T" calls GetProcedureSchema for "P", and "T" is ignored. If all three are
        /// null or empty, an empty "Schema" table is returned without contacting the server.
        /// </summary>
        public static FlowDataTable GetDataSourceSchema(IXFormDesignerWebServerIdentity iWebServerIdentity, string datasource, string tableName, string prodecureName, string esb)
        {
            if (!String.IsNullOrEmpty(esb))
                return GetESBObjectSchema(iWebServerIdentity, esb);

            if (!String.IsNullOrEmpty(prodecureName))
                return GetProcedureSchema(iWebServerIdentity, datasource, prodecureName);

            if (!String.IsNullOrEmpty(tableName))
                return GetTableSchema(iWebServerIdentity, datasource, tableName);

            return new FlowDataTable("Schema");
        }

        public static FlowDataTable GetTableSchema(IXFormDesignerWebServerIdentity iWebServerIdentity, string datasourceName, string tableName)
        {
            JObject jobj;
            NameValueCollection parameters;
            JsonSerializer serializer;

            parameters = new NameValueCollection();
            parameters.Add("method", "GetTableSchema");
            parameters.Add("DataSource", datasourceName);
            parameters.Add("TableName", tableName);

            // The reply has to be a JSON object: for an array or any other token, "as" leaves jobj
            // null and the ToObject call below throws a NullReferenceException.
            jobj = WebRequest(iWebServerIdentity, "JalvaRen.Services.REST/BPM/DataSource.ashx", parameters) as JObject;
            // A fresh serializer is built per call so that FlowDataSetConverter handles the
            // FlowDataSet shape; the plain ToObject overload would not use it.
            serializer = new JsonSerializer
            {
                Converters = { new FlowDataSetConverter() }
            };

            // Only the first table of the returned set is used; a reply that yields no tables
            // makes this indexer throw.
            return jobj.ToObject<FlowDataSet>(serializer).Tables[0];
        }

        public static FlowDataTable GetProcedureSchema(IXFormDesignerWebServerIdentity iWebServerIdentity, string datasourceName, string procedureName)
        {
            JObject jobj;
            NameValueCollection parameters;
            JsonSerializer serializer;

            parameters = new NameValueCollection();
            parameters.Add("method", "GetProcedureSchema");
            parameters.Add("DataSource", datasourceName);
            parameters.Add("ProcedureName", procedureName);

            jobj = WebRequest(iWebServerIdentity, "JalvaRen.Services.REST/BPM/DataSource.ashx", parameters) as JObject;
            serializer = new JsonSerializer
            {
                Converters = { new FlowDataSetConverter() }
            };

            return jobj.ToObject<FlowDataSet>(serializer).Tables[0];
        }

        public static FlowDataTable GetESBObjectSchema(IXFormDesignerWebServerIdentity iWebServerIdentity, string objectName)
        {
            JObject jobj;
            NameValueCollection parameters;
            JsonSerializer serializer;

            parameters = new NameValueCollection();
            parameters.Add("method", "GetESBObjectSchema");
            parameters.Add("ESB", objectName);

            jobj = WebRequest(iWebServerIdentity, "JalvaRen.Services.REST/BPM/DataSource.ashx", parameters) as JObject;
            serializer = new JsonSerializer
            {
                Converters = { new FlowDataSetConverter() }
            };

            return jobj.ToObject<FlowDataSet>(serializer).Tables[0];
        }

        public static FlowDataTable GetDataSourceParams(IXFormDesignerWebServerIdentity iWebServerIdentity, XDataSource datasource)
        {
            // A null data source yields an empty table named "Params" rather than null.
            if (datasource == null)
                return new FlowDataTable("Params");

            return GetDataSourceParams(iWebServerIdentity,
                datasource.DataSource,
                datasource.TableName,
                datasource.ProcedureName,
                datasource.ESB);
        }

        /// <summary>
        /// Uses the same ESB, procedure, table precedence as GetDataSourceSchema. When all three
        /// are empty, though, it returns null instead of an empty table, so callers must check for
        /// null.
        /// </summary>
        public static FlowDataTable GetDataSourceParams(IXFormDesignerWebServerIdentity iWebServerIdentity, string datasource, string tableName, string prodecureName, string esbObjectName)
        {
            if (!String.IsNullOrEmpty(esbObjectName))
                return GetESBObjectParams(iWebServerIdentity, esbObjectName);

            if (!String.IsNullOrEmpty(prodecureName))
                return GetProcedureParams(iWebServerIdentity, datasource, prodecureName);

            if (!String.IsNullOrEmpty(tableName))
                return GetTableParams(iWebServerIdentity, datasource, tableName);

            return null;
        }

        public static FlowDataTable GetTableParams(IXFormDesignerWebServerIdentity iWebServerIdentity, string datasourceName, string tableName)
        {
            JObject jobj;
            NameValueCollection parameters;
            JsonSerializer serializer;

            parameters = new NameValueCollection();
            parameters.Add("method", "GetTableParams");
            parameters.Add("DataSource", datasourceName);
            parameters.Add("TableName", tableName);

            jobj = WebRequest(iWebServerIdentity, "JalvaRen.Services.REST/BPM/DataSource.ashx", parameters) as JObject;
            serializer = new JsonSerializer
            {
                Converters = { new FlowDataSetConverter() }
            };

            FlowDataSet ds = jobj.ToObject<FlowDataSet>(serializer);
            // The reply must carry a "supportOp" entry. A missing key makes this explicit cast
            // throw, unlike GetXClassParams, which defaults to false. Its value marks the table as
            // repeatable.
            ds.Tables[0].IsRepeatableTable = (bool)jobj["supportOp"];

            return ds.Tables[0];
        }

        public static FlowDataTable GetProcedureParams(IXFormDesignerWebServerIdentity iWebServerIdentity, string datasourceName, string procedureName)
        {
            JObject jobj;
            NameValueCollection parameters;
            JsonSerializer serializer;

            parameters = new NameValueCollection();
            parameters.Add("method", "GetProcedureParams");
            parameters.Add("DataSource", datasourceName);
            parameters.Add("ProcedureName", procedureName);

            jobj = WebRequest(iWebServerIdentity, "JalvaRen.Services.REST/BPM/DataSource.ashx", parameters) as JObject;
            serializer = new JsonSerializer
            {
                Converters = { new FlowDataSetConverter() }
            };

            FlowDataSet ds = jobj.ToObject<FlowDataSet>(serializer);
            // Same rule as in GetTableParams: "supportOp" has to be present or the cast throws.
            ds.Tables[0].IsRepeatableTable = (bool)jobj["supportOp"];

            return ds.Tables[0];
        }

        public static FlowDataTable GetESBObjectParams(IXFormDesignerWebServerIdentity iWebServerIdentity, string esbObjectName)
        {
            JObject jobj;
            NameValueCollection parameters;
            JsonSerializer serializer;

            parameters = new NameValueCollection();
            parameters.Add("method", "GetESBObjectParams");
            parameters.Add("ESB", esbObjectName);

            jobj = WebRequest(iWebServerIdentity, "JalvaRen.Services.REST/BPM/DataSource.ashx", parameters) as JObject;
            serializer = new JsonSerializer
            {
                Converters = { new FlowDataSetConverter() }
            };

            FlowDataSet ds = jobj.ToObject<FlowDataSet>(serializer);
            // Same rule again for ESB objects: "supportOp" has to be present or the cast throws.
            ds.Tables[0].IsRepeatableTable = (bool)jobj["supportOp"];

            return ds.Tables[0];
        }

        public static BPMObjectNameCollection GetFormApplicationNames(IXFormDesignerWebServerIdentity iWebServerIdentity, string folder)
        {
            var parameters = new NameValueCollection();
            parameters.Add("method", "GetFormApplicationNames");
            parameters.Add("folder", folder);

            // Form application, store folder and extended attribute lookups go to the designtime
            // service handler instead of the data source handler.
            return WebRequest(iWebServerIdentity, "JalvaRen.Services.REST/BPM/XFormControlDesigntimeService.ashx", parameters).ToObject<BPMObjectNameCollection>();
        }

        public static BPMObjectNameCollection GetStoreFolders(IXFormDesignerWebServerIdentity iWebServerIdentity, StoreZoneType zone, string folder)
        {
            var parameters = new NameValueCollection();
            parameters.Add("method", "GetStoreFolders");
            // The zone travels as its enum member name.
            parameters.Add("zone", zone.ToString());
            parameters.Add("folder", folder);

            return WebRequest(iWebServerIdentity, "JalvaRen.Services.REST/BPM/XFormControlDesigntimeService.ashx", parameters).ToObject<BPMObjectNameCollection>();
        }

        public static BPMObjectNameCollection GetUserExtAttrNames(IXFormDesignerWebServerIdentity iWebServerIdentity, string @namespace)
        {
            NameValueCollection parameters;

            parameters = new NameValueCollection();
            parameters.Add("method", "GetUserExtAttrNames");
            parameters.Add("namespace", @namespace);

            return WebRequest(iWebServerIdentity, "JalvaRen.Services.REST/BPM/XFormControlDesigntimeService.ashx", parameters).ToObject<BPMObjectNameCollection>();
        }

        public static BPMObjectNameCollection GetOUExtAttrNames(IXFormDesignerWebServerIdentity iWebServerIdentity, string @namespace)
        {
            NameValueCollection parameters;

            parameters = new NameValueCollection();
            parameters.Add("method", "GetOUExtAttrNames");
            parameters.Add("namespace", @namespace);

            return WebRequest(iWebServerIdentity, "JalvaRen.Services.REST/BPM/XFormControlDesigntimeService.ashx", parameters).ToObject<BPMObjectNameCollection>();
        }

        public static FlowDataTable GetXClassSchema(IXFormDesignerWebServerIdentity iWebServerIdentity, string xclass)
        {
            JObject jobj;
            NameValueCollection parameters;
            JsonSerializer serializer;

            parameters = new NameValueCollection();
            parameters.Add("method", "GetXClassSchema");
            parameters.Add("xclass", xclass);

            // Uses the same null-on-non-object and first-table behaviour as GetTableSchema, but
            // against the designtime service handler.
            jobj = WebRequest(iWebServerIdentity, "JalvaRen.Services.REST/BPM/XFormControlDesigntimeService.ashx", parameters) as JObject;
            serializer = new JsonSerializer
            {
                Converters = { new FlowDataSetConverter() }
            };

            return jobj.ToObject<FlowDataSet>(serializer).Tables[0];
        }

        public static FlowDataTable GetXClassParams(IXFormDesignerWebServerIdentity iWebServerIdentity, string xclass)
        {
            JObject jobj;
            NameValueCollection parameters;
            JsonSerializer serializer;

            parameters = new NameValueCollection();
            parameters.Add("method", "GetXClassParams");
            parameters.Add("xclass", xclass);

            jobj = WebRequest(iWebServerIdentity, "JalvaRen.Services.REST/BPM/XFormControlDesigntimeService.ashx", parameters) as JObject;
            serializer = new JsonSerializer
            {
                Converters = { new FlowDataSetConverter() }
            };

            FlowDataSet ds = jobj.ToObject<FlowDataSet>(serializer);
            // Read defensively: IsRepeatableTable is true only when "supportOp" exists and is a
            // JSON boolean true. A missing key, JSON null or the string "true" all give false,
            // because the Type check fails before any cast.
            var token = jobj["supportOp"];
            ds.Tables[0].IsRepeatableTable = token != null && token.Type == JTokenType.Boolean && (bool)token;

            return ds.Tables[0];
        }

        /// <summary>
        /// Every call creates its own WebClient, so no connection settings or headers carry over
        /// between requests. Network and HTTP failures from UploadValues are not caught here and
        /// reach the caller as WebException.
        /// </summary>
        public static JToken WebRequest(IXFormDesignerWebServerIdentity iWebServerIdentity, string url, NameValueCollection parameters)
        {
            WebClient wc;
            Byte[] ret;
            JToken obj;

            wc = new WebClient();
            // Sets UTF-8 for the client; the response bytes are decoded separately with UTF-8
            // below, so that decoding does not depend on this setting.
            wc.Encoding = System.Text.Encoding.UTF8;
            // The identity's RequestState string is sent verbatim as the Cookie header on each
            // request.
            wc.Headers.Add("Cookie", iWebServerIdentity.RequestState);
            // Turns the relative handler path into a full address before posting.
            url = ResolveClientUrl(iWebServerIdentity, url);

            // UploadValues posts the collection as a form-encoded body with the POST method and
            // returns the raw response bytes.
            ret = wc.UploadValues(url, parameters);
            // A reply that is not valid JSON, such as an HTML error page, makes JToken.Parse throw
            // a JsonReaderException.
            obj = JToken.Parse(System.Text.Encoding.UTF8.GetString(ret));

            // Only a JSON object whose "success" is present and false counts as a failure. Arrays,
            // objects without "success" and success=true all pass through unchanged.
            if (obj is JObject && obj["success"] != null && !(bool)obj["success"])
            {
                UIStrings uistrings = new UIStrings();
                // The localized format string receives the resolved url, the requested method name
                // and the server's errorMessage as arguments 0, 1 and 2.
                throw new Exception(String.Format(uistrings["XFormDesigner.AjaxRequestException"], url, parameters["method"], (String)obj["errorMessage"]));
            }

            return obj;
        }

        /// <summary>
        /// Relies on Path.Combine rather than URI joining. A root ending in '/' is joined directly,
        /// while a root without a trailing separator gets the platform directory separator
        /// inserted. A url that is itself rooted replaces the root entirely.
        /// </summary>
        public static string ResolveClientUrl(IXFormDesignerWebServerIdentity iWebServerIdentity, String url)
        {
            return Path.Combine(iWebServerIdentity.WebsiteRootUrl, url);
        }
    }
}
