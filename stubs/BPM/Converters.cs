// Stand-in for the maker's workflow client library (BPM.dll): only what XFormDesigner.Framework uses.
// Reads and writes the data-set JSON of the stand-in server:
//   {"tables":[{"name":"Orders","columns":[{"name":"ID","type":"System.Int32"}, ...]}, ...]}
// Other members of the object (such as "success" or "supportOp") are ignored when reading.
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BPM.Client.Json.Converters
{
    public class FlowDataSetConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(FlowDataSet);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return null;

            JToken token = JToken.Load(reader);
            JObject obj = token as JObject;
            if (obj == null)
                throw new JsonSerializationException("A data set must be a JSON object, not " + token.Type + ".");

            FlowDataSet dataSet = new FlowDataSet();
            JArray tables = obj["tables"] as JArray;
            if (tables == null)
                return dataSet;

            foreach (JObject jtable in tables.Children<JObject>())
            {
                FlowDataTable table = new FlowDataTable((string)jtable["name"]);
                JArray columns = jtable["columns"] as JArray;
                if (columns != null)
                {
                    foreach (JObject jcolumn in columns.Children<JObject>())
                    {
                        FlowDataColumn column = new FlowDataColumn((string)jcolumn["name"]);
                        string typeName = (string)jcolumn["type"];
                        if (!String.IsNullOrEmpty(typeName))
                            column.DataType = Type.GetType(typeName, false, true);
                        table.Columns.Add(column);
                    }
                }
                dataSet.Tables.Add(table);
            }

            return dataSet;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            FlowDataSet dataSet = value as FlowDataSet;
            if (dataSet == null)
            {
                writer.WriteNull();
                return;
            }

            writer.WriteStartObject();
            writer.WritePropertyName("tables");
            writer.WriteStartArray();
            foreach (FlowDataTable table in dataSet.Tables)
            {
                writer.WriteStartObject();
                writer.WritePropertyName("name");
                writer.WriteValue(table.TableName);
                writer.WritePropertyName("columns");
                writer.WriteStartArray();
                foreach (FlowDataColumn column in table.Columns)
                {
                    writer.WriteStartObject();
                    writer.WritePropertyName("name");
                    writer.WriteValue(column.ColumnName);
                    writer.WritePropertyName("type");
                    writer.WriteValue(column.DataType == null ? null : column.DataType.FullName);
                    writer.WriteEndObject();
                }
                writer.WriteEndArray();
                writer.WriteEndObject();
            }
            writer.WriteEndArray();
            writer.WriteEndObject();
        }
    }
}
