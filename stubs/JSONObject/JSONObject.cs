// Stand-in for the JSONObject parser: a node with its children in order (list), a string (str)
// and a number (n); parsing is handed on to System.Text.Json.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

public class JSONObject
{
    public List<JSONObject> list = new List<JSONObject>();
    public List<string> keys = new List<string>();
    public string str;
    public float n;

    public JSONObject(string json)
    {
        using JsonDocument doc = JsonDocument.Parse(json);
        Read(doc.RootElement);
    }

    JSONObject(JsonElement e) { Read(e); }

    void Read(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                foreach (JsonProperty p in e.EnumerateObject())
                {
                    keys.Add(p.Name);
                    list.Add(new JSONObject(p.Value));
                }
                break;
            case JsonValueKind.Array:
                list = e.EnumerateArray().Select(x => new JSONObject(x)).ToList();
                break;
            case JsonValueKind.String:
                str = e.GetString();
                break;
            case JsonValueKind.Number:
                n = (float)e.GetDouble();
                break;
        }
    }
}
