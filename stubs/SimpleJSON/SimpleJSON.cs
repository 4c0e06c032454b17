// Stand-in for the SimpleJSON plug-in (JSON, JSONNode; global namespace): a read-only node view over LitJson's JsonData.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using LitJson;

public static class JSON
{
    // Parses with LitJson. Text that LitJson cannot read (or empty text) gives null, so callers'
    // later lookups fail as they would with an unusable result.
    public static JSONNode Parse(string aJSON)
    {
        if (string.IsNullOrEmpty(aJSON)) return null;
        try
        {
            return new JSONNode(JsonMapper.ToObject(aJSON), false);
        }
        catch (Exception)
        {
            return null;
        }
    }
}

public class JSONNode
{
    private readonly JsonData data;   // null for a JSON null or a missing entry
    private readonly bool missing;

    internal JSONNode(JsonData data, bool missing)
    {
        this.data = data;
        this.missing = missing;
    }

    private static readonly JSONNode Missing = new JSONNode(null, true);

    public bool IsObject { get { return data != null && data.IsObject; } }
    public bool IsArray { get { return data != null && data.IsArray; } }

    // Object member by key; a missing key (or a non-object) gives an empty, non-null node.
    public JSONNode this[string aKey]
    {
        get
        {
            if (aKey == null || !IsObject || !((IDictionary)data).Contains(aKey)) return Missing;
            return new JSONNode(data[aKey], false);
        }
    }

    // Array element (or object member in insertion order); out of range gives an empty node.
    public JSONNode this[int aIndex]
    {
        get
        {
            if ((!IsArray && !IsObject) || aIndex < 0 || aIndex >= data.Count) return Missing;
            return new JSONNode(data[aIndex], false);
        }
    }

    public int Count { get { return (IsArray || IsObject) ? data.Count : 0; } }

    // Leaf: the bare value (strings unquoted). Object/array: its JSON text. Missing: "".
    public string Value { get { return data != null && data.IsString ? (string)data : ToString(); } }

    // Leaf: its JSON text (a string keeps its quotes, as in SimpleJSON). Object/array: its JSON text. Missing: "".
    public override string ToString()
    {
        if (missing) return "";
        if (data == null) return "null";
        if (data.IsObject || data.IsArray) return data.ToJson();
        if (data.IsString) return data.ToJson();
        if (data.IsBoolean) return (bool)data ? "true" : "false";
        if (data.IsDouble) return ((double)data).ToString("R", CultureInfo.InvariantCulture);
        if (data.IsInt) return ((int)data).ToString(CultureInfo.InvariantCulture);
        if (data.IsLong) return ((long)data).ToString(CultureInfo.InvariantCulture);
        return data.ToJson();
    }
}
