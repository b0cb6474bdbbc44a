// Stand-in for JSONObject (the JSON reader of the Unity asset store): parses JSON text through System.Text.Json into
// the tree the game walks (type, keys, list, str, n/f, GetField). Invalid JSON gives a NULL object.
using System;
using System.Collections.Generic;
using System.Text.Json;

public class JSONObject
{
    public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

    public Type type = Type.NULL;
    public List<JSONObject> list = new List<JSONObject>();
    public List<string> keys = new List<string>();
    public string str;
    public float n;

    public float f => n;
    public bool IsArray => type == Type.ARRAY;

    public JSONObject(string text) : this(text, -1, false, false)
    {
    }

    // SocialNetworkReader's call: no depth limit (-2), not strict
    public JSONObject(string text, int maxDepth, bool storeExcessLevels, bool strict)
    {
        // maxDepth and storeExcessLevels are ignored, so every level is parsed; the JSONObject
        // library itself stops at maxDepth.
        var options = new JsonDocumentOptions { AllowTrailingCommas = !strict, CommentHandling = strict ? JsonCommentHandling.Disallow : JsonCommentHandling.Skip };
        try
        {
            using JsonDocument doc = JsonDocument.Parse(text, options);
            Read(doc.RootElement);
        }
        catch (Exception e) when (e is JsonException || e is ArgumentException)
        {
        }
    }

    JSONObject(JsonElement e)
    {
        Read(e);
    }

    void Read(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                type = Type.OBJECT;
                foreach (JsonProperty p in e.EnumerateObject())
                {
                    keys.Add(p.Name);
                    list.Add(new JSONObject(p.Value));
                }
                break;
            case JsonValueKind.Array:
                type = Type.ARRAY;
                foreach (JsonElement item in e.EnumerateArray())
                {
                    list.Add(new JSONObject(item));
                }
                break;
            case JsonValueKind.String:
                type = Type.STRING;
                str = e.GetString();
                break;
            case JsonValueKind.Number:
                type = Type.NUMBER;
                n = (float)e.GetDouble();
                break;
            case JsonValueKind.True:
            case JsonValueKind.False:
                // The true or false value is not kept, unlike the library, whose b field holds it.
                type = Type.BOOL;
                break;
        }
    }

    public JSONObject GetField(string name)
    {
        int i = type == Type.OBJECT ? keys.IndexOf(name) : -1;
        return i < 0 ? null : list[i];
    }
}
