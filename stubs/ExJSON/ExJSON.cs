// Stand-in for the ExJSON helpers (JSONObject, ExJSONExtensions): a JSON value built in code and
// written out, handed on to Newtonsoft.Json.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class JSONObject
{
    internal readonly JToken token;
    internal JSONObject(JToken token) { this.token = token; }

    /// <summary>Appends a value to a JSON array.</summary>
    public void AddItem(object item) => ((JArray)token).Add(item == null ? JValue.CreateNull() : JToken.FromObject(item));
}

public static class ExJSONExtensions
{
    public static JSONObject ToJsonObject(this string json) => new JSONObject(JToken.Parse(json));

    public static string ToJson(this JSONObject obj) => obj.token.ToString(Formatting.None);
}
