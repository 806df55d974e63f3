// Stand-in for JsonFx.Json (JsonReader/JsonWriter): public fields and properties to and from
// JSON, handed on to Newtonsoft.Json.
using Newtonsoft.Json;

namespace JsonFx.Json
{
    public class JsonReader
    {
        public static T Deserialize<T>(string value) => JsonConvert.DeserializeObject<T>(value);
        public static object Deserialize(string value) => JsonConvert.DeserializeObject(value);
    }
    public class JsonWriter
    {
        public static string Serialize(object value) => JsonConvert.SerializeObject(value);
    }
}
