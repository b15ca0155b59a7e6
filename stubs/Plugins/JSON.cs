// Stand-in for the global JSONObject/JSONArray/JSONValue plug-in that NativeBugsnag builds its reports with;
// ToString() writes real, escaped JSON text.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

public sealed class JSONValue
{
    readonly object _value;

    public JSONValue(string value) => _value = value;

    JSONValue(object value) => _value = value;

    public string Str => _value as string;

    public JSONObject Obj => _value as JSONObject;

    public static implicit operator JSONValue(string value) => new JSONValue(value);

    public static implicit operator JSONValue(double value) => new JSONValue((object)value);

    public static implicit operator JSONValue(JSONObject value) => new JSONValue((object)value);

    public static implicit operator JSONValue(JSONArray value) => new JSONValue((object)value);

    public override string ToString()
    {
        var text = new StringBuilder();
        Write(text);
        return text.ToString();
    }

    internal void Write(StringBuilder text)
    {
        switch (_value)
        {
            case null:
                text.Append("null");
                break;
            case string s:
                WriteString(text, s);
                break;
            case double d:
                text.Append(double.IsFinite(d) ? d.ToString("R", CultureInfo.InvariantCulture) : "null");
                break;
            case JSONObject o:
                o.Write(text);
                break;
            case JSONArray a:
                a.Write(text);
                break;
        }
    }

    internal static void WriteString(StringBuilder text, string s)
    {
        text.Append('"');
        foreach (char c in s)
        {
            switch (c)
            {
                case '"': text.Append("\\\""); break;
                case '\\': text.Append("\\\\"); break;
                case '\b': text.Append("\\b"); break;
                case '\f': text.Append("\\f"); break;
                case '\n': text.Append("\\n"); break;
                case '\r': text.Append("\\r"); break;
                case '\t': text.Append("\\t"); break;
                default:
                    if (c < ' ')
                        text.Append("\\u").Append(((int)c).ToString("x4"));
                    else
                        text.Append(c);
                    break;
            }
        }
        text.Append('"');
    }
}

public sealed class JSONObject
{
    readonly Dictionary<string, JSONValue> _values = new Dictionary<string, JSONValue>();
    readonly List<string> _order = new List<string>();

    public ICollection<string> Keys => _order;

    public JSONValue this[string key]
    {
        get => _values.TryGetValue(key, out JSONValue value) ? value : null;
        set => Add(key, value);
    }

    /// <summary>Adds the key, or replaces its value if it is there.</summary>
    public void Add(string key, JSONValue value)
    {
        if (!_values.ContainsKey(key))
            _order.Add(key);
        _values[key] = value;
    }

    public bool ContainsKey(string key) => _values.ContainsKey(key);

    public void Remove(string key)
    {
        if (_values.Remove(key))
            _order.Remove(key);
    }

    public string GetString(string key) => this[key]?.Str;

    public JSONObject GetObject(string key) => this[key]?.Obj;

    public override string ToString()
    {
        var text = new StringBuilder();
        Write(text);
        return text.ToString();
    }

    internal void Write(StringBuilder text)
    {
        text.Append('{');
        for (int i = 0; i < _order.Count; i++)
        {
            if (i > 0)
                text.Append(',');
            JSONValue.WriteString(text, _order[i]);
            text.Append(':');
            WriteValue(text, _values[_order[i]]);
        }
        text.Append('}');
    }

    internal static void WriteValue(StringBuilder text, JSONValue value)
    {
        if (value == null)
            text.Append("null");
        else
            value.Write(text);
    }
}

public sealed class JSONArray
{
    readonly List<JSONValue> _values = new List<JSONValue>();

    public int Length => _values.Count;

    public void Add(JSONValue value) => _values.Add(value);

    public override string ToString()
    {
        var text = new StringBuilder();
        Write(text);
        return text.ToString();
    }

    internal void Write(StringBuilder text)
    {
        text.Append('[');
        for (int i = 0; i < _values.Count; i++)
        {
            if (i > 0)
                text.Append(',');
            JSONObject.WriteValue(text, _values[i]);
        }
        text.Append(']');
    }
}
