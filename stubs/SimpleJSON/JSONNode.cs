// Stand-in for the SimpleJSON library's JSONNode (not the library itself), written from its
// callers: parsing, the string indexer, assignment and compact output.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace SimpleJSON
{
	public class JSONNode
	{
		Dictionary<string, JSONNode> fields;
		List<JSONNode> items;
		string text;
		bool quoted;
		JSONNode owner;
		string ownerKey;

		/// <summary>The value of a string, number, boolean or null; "" for objects, arrays and missing keys.</summary>
		public string Value { get { return text ?? ""; } }

		/// <summary>
		/// Reading a missing key gives a node that, once something is assigned to it, creates the
		/// nested objects on its parents.
		/// </summary>
		public JSONNode this[string key]
		{
			get
			{
				JSONNode node;
				if (fields != null && fields.TryGetValue(key, out node)) return node;
				return new JSONNode { owner = this, ownerKey = key };
			}
			set
			{
				if (fields == null)
				{
					fields = new Dictionary<string, JSONNode>();
					if (owner != null) owner[ownerKey] = this;
				}
				fields[key] = value;
			}
		}

		public static implicit operator JSONNode(string s) { return new JSONNode { text = s, quoted = true }; }

		public override string ToString()
		{
			var sb = new StringBuilder();
			Write(sb);
			return sb.ToString();
		}

		void Write(StringBuilder sb)
		{
			if (fields != null)
			{
				sb.Append('{');
				sb.Append(string.Join(",", fields.Select(f => Quote(f.Key) + ":" + f.Value)));
				sb.Append('}');
			}
			else if (items != null) sb.Append('[').Append(string.Join(",", items)).Append(']');
			else if (text == null) sb.Append("null");
			else sb.Append(quoted ? Quote(text) : text);
		}

		static string Quote(string s)
		{
			var sb = new StringBuilder("\"");
			foreach (char c in s)
			{
				if (c == '"' || c == '\\') sb.Append('\\').Append(c);
				else if (c == '\n') sb.Append("\\n");
				else if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
				else sb.Append(c);
			}
			return sb.Append('"').ToString();
		}

		public static JSONNode Parse(string aJSON)
		{
			int i = 0;
			JSONNode node = ParseValue(aJSON, ref i);
			SkipSpace(aJSON, ref i);
			if (i != aJSON.Length) throw new FormatException("JSON: unexpected text at " + i);
			return node;
		}

		static void SkipSpace(string s, ref int i)
		{
			while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
		}

		static JSONNode ParseValue(string s, ref int i)
		{
			SkipSpace(s, ref i);
			if (i >= s.Length) throw new FormatException("JSON: unexpected end");
			char c = s[i];
			if (c == '{')
			{
				var node = new JSONNode { fields = new Dictionary<string, JSONNode>() };
				i++;
				SkipSpace(s, ref i);
				if (s[i] == '}') { i++; return node; }
				while (true)
				{
					SkipSpace(s, ref i);
					string key = ParseString(s, ref i);
					SkipSpace(s, ref i);
					Expect(s, ref i, ':');
					node.fields[key] = ParseValue(s, ref i);
					SkipSpace(s, ref i);
					if (s[i] == ',') { i++; continue; }
					Expect(s, ref i, '}');
					return node;
				}
			}
			if (c == '[')
			{
				var node = new JSONNode { items = new List<JSONNode>() };
				i++;
				SkipSpace(s, ref i);
				if (s[i] == ']') { i++; return node; }
				while (true)
				{
					node.items.Add(ParseValue(s, ref i));
					SkipSpace(s, ref i);
					if (s[i] == ',') { i++; continue; }
					Expect(s, ref i, ']');
					return node;
				}
			}
			if (c == '"') return ParseString(s, ref i);
			foreach (string word in new[] { "true", "false", "null" })
				if (string.CompareOrdinal(s, i, word, 0, word.Length) == 0)
				{
					i += word.Length;
					// In this stub a JSON null gives a node whose Value is "", unlike SimpleJSON,
					// whose null node gives "null".
					return new JSONNode { text = word == "null" ? null : word };
				}
			int start = i;
			while (i < s.Length && "+-.eE0123456789".IndexOf(s[i]) >= 0) i++;
			double number;
			if (!double.TryParse(s.Substring(start, i - start), NumberStyles.Float, CultureInfo.InvariantCulture, out number))
				throw new FormatException("JSON: unexpected character at " + start);
			// Numbers keep their source text here, so "1.50" stays "1.50" in Value and ToString,
			// whereas SimpleJSON stores a double and gives "1.5".
			return new JSONNode { text = s.Substring(start, i - start) };
		}

		static void Expect(string s, ref int i, char c)
		{
			if (i >= s.Length || s[i] != c) throw new FormatException("JSON: expected '" + c + "' at " + i);
			i++;
		}

		static string ParseString(string s, ref int i)
		{
			Expect(s, ref i, '"');
			var sb = new StringBuilder();
			while (s[i] != '"')
			{
				char c = s[i++];
				if (c != '\\') { sb.Append(c); continue; }
				c = s[i++];
				switch (c)
				{
					case 'n': sb.Append('\n'); break;
					case 't': sb.Append('\t'); break;
					case 'r': sb.Append('\r'); break;
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'u': sb.Append((char)int.Parse(s.Substring(i, 4), NumberStyles.HexNumber)); i += 4; break;
					default: sb.Append(c); break;
				}
			}
			i++;
			return sb.ToString();
		}
	}
}
