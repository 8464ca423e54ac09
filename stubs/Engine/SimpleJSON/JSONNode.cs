// Stand-in for the SimpleJSON library: a small JSON parser. A node is an object, an array or a
// value; missing keys give an empty node whose Value is "" (string conversion gives null).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
	public class JSONNode
	{
		readonly Dictionary<string, JSONNode> members;
		readonly List<JSONNode> items;
		readonly bool missing, quoted;
		string value = string.Empty;

		JSONNode(Dictionary<string, JSONNode> m, List<JSONNode> l, string v, bool q, bool miss)
		{
			members = m; items = l; value = v ?? string.Empty; quoted = q; missing = miss;
		}

		public JSONNode this[string key]
		{
			get { JSONNode n; return members != null && members.TryGetValue(key, out n) ? n : new JSONNode(null, null, null, false, true); }
		}

		public JSONNode this[int index]
		{
			get
			{
				if (items != null) return index >= 0 && index < items.Count ? items[index] : new JSONNode(null, null, null, false, true);
				if (members != null && index >= 0 && index < members.Count) { foreach (JSONNode n in members.Values) if (index-- == 0) return n; }
				return new JSONNode(null, null, null, false, true);
			}
		}

		public int Count { get { return items != null ? items.Count : members != null ? members.Count : 0; } }

		public IEnumerable<JSONNode> Childs { get { return items != null ? items : members != null ? members.Values : new JSONNode[0]; } }

		public IEnumerable<string> Keys { get { return members != null ? members.Keys : new string[0]; } }

		public string Value { get { return value; } }

		public int AsInt { get { double d; return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)d : 0; } }

		public long AsLong { get { long l; return long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out l) ? l : (long)AsDouble; } }

		public float AsFloat { get { return (float)AsDouble; } }

		public double AsDouble { get { double d; return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0; } }

		/// <summary>
		/// Text other than true or false counts as true here only when it is "1". SimpleJSON's
		/// AsBool instead treats any non-empty value it cannot parse as true.
		/// </summary>
		public bool AsBool { get { bool b; return bool.TryParse(value, out b) ? b : value == "1"; } }

		public JSONNode AsArray { get { return items != null ? this : null; } }

		public JSONNode AsObject { get { return members != null ? this : null; } }

		public static implicit operator string(JSONNode n) { return (object)n == null || n.missing ? null : n.value; }

		public static bool operator ==(JSONNode a, object b)
		{
			if (b == null) return (object)a == null || a.missing;
			if (b is string) return (string)a == (string)b;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(JSONNode a, object b) { return !(a == b); }

		public override bool Equals(object obj) { return this == obj; }

		public override int GetHashCode() { return base.GetHashCode(); }

		public override string ToString()
		{
			StringBuilder b = new StringBuilder();
			Write(b);
			return b.ToString();
		}

		void Write(StringBuilder b)
		{
			if (members != null)
			{
				b.Append('{');
				bool first = true;
				foreach (KeyValuePair<string, JSONNode> kv in members)
				{
					if (!first) b.Append(',');
					first = false;
					Quote(b, kv.Key);
					b.Append(':');
					kv.Value.Write(b);
				}
				b.Append('}');
			}
			else if (items != null)
			{
				b.Append('[');
				for (int i = 0; i < items.Count; i++) { if (i > 0) b.Append(','); items[i].Write(b); }
				b.Append(']');
			}
			else if (quoted) Quote(b, value);
			else b.Append(value);
		}

		static void Quote(StringBuilder b, string s)
		{
			b.Append('"');
			foreach (char c in s)
			{
				if (c == '"' || c == '\\') b.Append('\\').Append(c);
				else if (c == '\n') b.Append("\\n");
				else if (c == '\r') b.Append("\\r");
				else if (c == '\t') b.Append("\\t");
				else if (c < ' ') b.Append("\\u").Append(((int)c).ToString("x4"));
				else b.Append(c);
			}
			b.Append('"');
		}

		/// <summary>Null for empty text; malformed text throws FormatException.</summary>
		public static JSONNode Parse(string json)
		{
			if (string.IsNullOrWhiteSpace(json)) return null;
			int i = 0;
			JSONNode n = ParseValue(json, ref i);
			SkipSpace(json, ref i);
			if (i != json.Length) throw new FormatException("JSON: unexpected text at " + i);
			return n;
		}

		static void SkipSpace(string s, ref int i) { while (i < s.Length && char.IsWhiteSpace(s[i])) i++; }

		static JSONNode ParseValue(string s, ref int i)
		{
			SkipSpace(s, ref i);
			if (i >= s.Length) throw new FormatException("JSON: unexpected end");
			char c = s[i];
			if (c == '{')
			{
				Dictionary<string, JSONNode> m = new Dictionary<string, JSONNode>();
				i++;
				SkipSpace(s, ref i);
				if (i < s.Length && s[i] == '}') { i++; return new JSONNode(m, null, null, false, false); }
				while (true)
				{
					SkipSpace(s, ref i);
					string key = ParseString(s, ref i);
					SkipSpace(s, ref i);
					Expect(s, ref i, ':');
					m[key] = ParseValue(s, ref i);
					SkipSpace(s, ref i);
					if (i < s.Length && s[i] == ',') { i++; continue; }
					Expect(s, ref i, '}');
					return new JSONNode(m, null, null, false, false);
				}
			}
			if (c == '[')
			{
				List<JSONNode> l = new List<JSONNode>();
				i++;
				SkipSpace(s, ref i);
				if (i < s.Length && s[i] == ']') { i++; return new JSONNode(null, l, null, false, false); }
				while (true)
				{
					l.Add(ParseValue(s, ref i));
					SkipSpace(s, ref i);
					if (i < s.Length && s[i] == ',') { i++; continue; }
					Expect(s, ref i, ']');
					return new JSONNode(null, l, null, false, false);
				}
			}
			if (c == '"') return new JSONNode(null, null, ParseString(s, ref i), true, false);
			int start = i;
			while (i < s.Length && ",}] \t\r\n".IndexOf(s[i]) < 0) i++;
			string word = s.Substring(start, i - start);
			if (word.Length == 0) throw new FormatException("JSON: unexpected '" + c + "' at " + start);
			// A JSON null becomes a plain value node with an empty Value. In this stub, comparing
			// it with null gives false and converting it to string gives an empty string. In
			// SimpleJSON, the null node compares equal to null and converts to a null string.
			return new JSONNode(null, null, word == "null" ? string.Empty : word, false, false);
		}

		static void Expect(string s, ref int i, char c)
		{
			if (i >= s.Length || s[i] != c) throw new FormatException("JSON: expected '" + c + "' at " + i);
			i++;
		}

		static string ParseString(string s, ref int i)
		{
			Expect(s, ref i, '"');
			StringBuilder b = new StringBuilder();
			while (i < s.Length && s[i] != '"')
			{
				char c = s[i++];
				if (c != '\\') { b.Append(c); continue; }
				char e = s[i++];
				switch (e)
				{
					case 'n': b.Append('\n'); break;
					case 'r': b.Append('\r'); break;
					case 't': b.Append('\t'); break;
					case 'b': b.Append('\b'); break;
					case 'f': b.Append('\f'); break;
					case 'u': b.Append((char)int.Parse(s.Substring(i, 4), NumberStyles.HexNumber)); i += 4; break;
					default: b.Append(e); break;
				}
			}
			Expect(s, ref i, '"');
			return b.ToString();
		}
	}
}
