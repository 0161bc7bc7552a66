// Stand-in for SimpleJSON's JSONNode (the library's base node class; only JSONData of the library is in
// the project). Parse turns JSON text into object, array and JSONData nodes; compiled with the game.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace SimpleJSON
{
	public abstract class JSONNode
	{
		public virtual string Value
		{
			get { return ""; }
			set { }
		}

		/// <summary>
		/// Objects answer their child, or an empty value when the key is missing; other nodes have no
		/// children.
		/// </summary>
		public virtual JSONNode this[string aKey]
		{
			get { return null; }
			set { }
		}

		public virtual int AsInt
		{
			get { int v; int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v); return v; }
			set { Value = value.ToString(CultureInfo.InvariantCulture); }
		}

		public virtual float AsFloat
		{
			get { float v; float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v); return v; }
			set { Value = value.ToString(CultureInfo.InvariantCulture); }
		}

		public virtual double AsDouble
		{
			get { double v; double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v); return v; }
			set { Value = value.ToString(CultureInfo.InvariantCulture); }
		}

		public virtual bool AsBool
		{
			get { bool v; bool.TryParse(Value, out v); return v; }
			set { Value = value ? "true" : "false"; }
		}

		// Only JSONData, the project's own node, prints and serialises itself.
		public virtual string ToString(string aPrefix)
		{
			return "";
		}

		public virtual void Serialize(BinaryWriter aWriter)
		{
		}

		public static string Escape(string aText)
		{
			StringBuilder sb = new StringBuilder();
			foreach (char c in aText)
			{
				switch (c)
				{
					case '\\': sb.Append("\\\\"); break;
					case '"': sb.Append("\\\""); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					default: sb.Append(c); break;
				}
			}
			return sb.ToString();
		}

		public static JSONNode Parse(string aJSON)
		{
			int pos = 0;
			return ParseValue(aJSON, ref pos);
		}

		private static JSONNode ParseValue(string s, ref int pos)
		{
			SkipSpace(s, ref pos);
			if (s[pos] == '{')
			{
				ObjectNode node = new ObjectNode();
				pos++;
				while (Next(s, ref pos) != '}')
				{
					string key = ParseString(s, ref pos);
					Next(s, ref pos);
					pos++; // ':'
					node[key] = ParseValue(s, ref pos);
					if (Next(s, ref pos) == ',')
						pos++;
				}
				pos++;
				return node;
			}
			if (s[pos] == '[')
			{
				ArrayNode node = new ArrayNode();
				pos++;
				while (Next(s, ref pos) != ']')
				{
					node.items.Add(ParseValue(s, ref pos));
					if (Next(s, ref pos) == ',')
						pos++;
				}
				pos++;
				return node;
			}
			if (s[pos] == '"')
				return new JSONData(ParseString(s, ref pos));
			// A number, true, false or null: kept as its text.
			int start = pos;
			while (pos < s.Length && ",}] \t\r\n".IndexOf(s[pos]) < 0)
				pos++;
			return new JSONData(s.Substring(start, pos - start));
		}

		private static string ParseString(string s, ref int pos)
		{
			StringBuilder sb = new StringBuilder();
			pos++; // opening quote
			while (s[pos] != '"')
			{
				char c = s[pos++];
				if (c == '\\')
				{
					c = s[pos++];
					switch (c)
					{
						case 'n': c = '\n'; break;
						case 'r': c = '\r'; break;
						case 't': c = '\t'; break;
						case 'b': c = '\b'; break;
						case 'f': c = '\f'; break;
						case 'u':
							c = (char)int.Parse(s.Substring(pos, 4), NumberStyles.HexNumber);
							pos += 4;
							break;
					}
				}
				sb.Append(c);
			}
			pos++; // closing quote
			return sb.ToString();
		}

		private static char Next(string s, ref int pos)
		{
			SkipSpace(s, ref pos);
			return s[pos];
		}

		private static void SkipSpace(string s, ref int pos)
		{
			while (char.IsWhiteSpace(s[pos]))
				pos++;
		}

		/// <summary>
		/// Unlike SimpleJSON's JSONClass, which prints itself as JSON text and can be counted and
		/// enumerated, an object parsed here only answers its string indexer, and ToString(aPrefix)
		/// gives an empty string.
		/// </summary>
		private class ObjectNode : JSONNode
		{
			private readonly Dictionary<string, JSONNode> items = new Dictionary<string, JSONNode>();

			public override JSONNode this[string aKey]
			{
				get
				{
					JSONNode node;
					return items.TryGetValue(aKey, out node) ? node : new JSONData("");
				}
				set { items[aKey] = value; }
			}
		}

		/// <summary>
		/// SimpleJSON's JSONArray hands out its elements through an int indexer and Count; this
		/// node has neither, so the elements of an array parsed here cannot be read through
		/// JSONNode.
		/// </summary>
		private class ArrayNode : JSONNode
		{
			public readonly List<JSONNode> items = new List<JSONNode>();
		}
	}
}
