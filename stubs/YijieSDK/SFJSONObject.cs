// Stand-in for the Yijie channel SDK's SFJSONObject: a JSON object read from the text the SDK hands back (parsed with System.Text.Json).
using System.Collections.Generic;
using System.Text.Json;

public class SFJSONObject
{
    private Dictionary<string, object> m_Values = new Dictionary<string, object>();

    /// <summary>
    /// Reads a JSON object text; anything else (or nothing) gives an empty object.
    /// </summary>
    public SFJSONObject(string json)
    {
        if (string.IsNullOrEmpty(json))
        {
            return;
        }
        try
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object)
                {
                    return;
                }
                foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                {
                    m_Values[p.Name] = ToValue(p.Value);
                }
            }
        }
        catch (JsonException)
        {
            m_Values.Clear();
        }
    }

    private SFJSONObject()
    {
    }

    private static object ToValue(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                SFJSONObject obj = new SFJSONObject();
                foreach (JsonProperty p in e.EnumerateObject())
                {
                    obj.m_Values[p.Name] = ToValue(p.Value);
                }
                return obj;
            case JsonValueKind.Array:
                List<object> list = new List<object>();
                foreach (JsonElement item in e.EnumerateArray())
                {
                    list.Add(ToValue(item));
                }
                return list;
            case JsonValueKind.String:
                return e.GetString();
            case JsonValueKind.Number:
                long l;
                if (e.TryGetInt64(out l))
                {
                    return l;
                }
                return e.GetDouble();
            case JsonValueKind.True:
                return true;
            case JsonValueKind.False:
                return false;
            default:
                return null;
        }
    }

    /// <summary>
    /// The value under key (string, long, double, bool, SFJSONObject, list) or null when absent.
    /// </summary>
    public object get(string key)
    {
        object value;
        if (key != null && m_Values.TryGetValue(key, out value))
        {
            return value;
        }
        return null;
    }
}
