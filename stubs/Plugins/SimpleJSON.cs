// Stand-in for the SimpleJSON plug-in: the node types and members the game reads, with the parsing
// handed on to System.Text.Json.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        public virtual JSONNode this[int index]
        {
            get { return null; }
        }

        public virtual int Count
        {
            get { return 0; }
        }

        public virtual IEnumerable<JSONNode> Childs
        {
            get { return Enumerable.Empty<JSONNode>(); }
        }

        public virtual int AsInt
        {
            get { return 0; }
        }

        public JSONClass AsObject
        {
            get { return this as JSONClass; }
        }

        internal static JSONNode From(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    return new JSONClass(element.EnumerateObject().Select(p => new KeyValuePair<string, JSONNode>(p.Name, From(p.Value))).ToList());
                case JsonValueKind.Array:
                    return new JSONArray(element.EnumerateArray().Select(From).ToList());
                default:
                    return new JSONData(element.Clone());
            }
        }
    }

    public class JSONArray : JSONNode
    {
        private List<JSONNode> items;

        internal JSONArray(List<JSONNode> items)
        {
            this.items = items;
        }

        public override JSONNode this[int index]
        {
            // An index out of range throws here, while SimpleJSON's JSONArray returns a
            // placeholder node instead.
            get { return items[index]; }
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public override IEnumerable<JSONNode> Childs
        {
            get { return items; }
        }
    }

    /// <summary>
    /// Only JSONArray overrides the int indexer here, so an object indexed by position gives null.
    /// SimpleJSON's JSONClass returns the member at that position.
    /// </summary>
    public class JSONClass : JSONNode, IEnumerable<KeyValuePair<string, JSONNode>>
    {
        private List<KeyValuePair<string, JSONNode>> members;

        internal JSONClass(List<KeyValuePair<string, JSONNode>> members)
        {
            this.members = members;
        }

        public override int Count
        {
            get { return members.Count; }
        }

        public override IEnumerable<JSONNode> Childs
        {
            get { return members.Select(m => m.Value); }
        }

        public IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator()
        {
            return members.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class JSONData : JSONNode
    {
        private JsonElement value;

        internal JSONData(JsonElement value)
        {
            this.value = value;
        }

        /// <summary>A number, or a string holding one; else 0.</summary>
        public override int AsInt
        {
            get
            {
                double number;
                if (value.ValueKind == JsonValueKind.Number) return (int)value.GetDouble();
                return value.ValueKind == JsonValueKind.String && double.TryParse(value.GetString(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number) ? (int)number : 0;
            }
        }
    }

    public static class JSON
    {
        public static JSONNode Parse(string text)
        {
            using (JsonDocument document = JsonDocument.Parse(text))
            {
                return JSONNode.From(document.RootElement);
            }
        }
    }
}
