using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Boomlagoon.JSON
{
	/// <summary>
	/// Iterative JSON parser shared by JSONObject.Parse and JSONArray.Parse.
	/// Open containers are kept on a List used as a stack; malformed input gives null, never an exception.
	/// </summary>
	internal static class JSONParser
	{
		private enum Expect { Value, FirstValue, Key, FirstKey, Colon, CommaOrEnd }

		/// <summary>
		/// Parses text holding exactly one JSON value (surrounding whitespace allowed); null if malformed.
		/// </summary>
		public static JSONValue Parse(string text)
		{
			if (text == null)
				return null;
			var stack = new List<JSONValue>();
			JSONValue root = null;
			string key = null;
			var expect = Expect.Value;
			var i = 0;
			while (true)
			{
				while (i < text.Length && (text[i] == ' ' || text[i] == '\t' || text[i] == '\n' || text[i] == '\r'))
					i++;
				var done = root != null && stack.Count == 0;
				if (i >= text.Length)
					return done ? root : null;
				if (done)
					return null; // trailing garbage
				var c = text[i];
				if (expect == Expect.Colon)
				{
					if (c != ':')
						return null;
					i++;
					expect = Expect.Value;
				}
				else if (expect == Expect.CommaOrEnd)
				{
					var isObject = stack[stack.Count - 1].Type == JSONValueType.Object;
					if (c == ',')
						expect = isObject ? Expect.Key : Expect.Value;
					else if (c == (isObject ? '}' : ']'))
						stack.Pop();
					else
						return null;
					i++;
				}
				else if ((c == '}' && expect == Expect.FirstKey) || (c == ']' && expect == Expect.FirstValue))
				{
					stack.Pop();
					i++;
					expect = Expect.CommaOrEnd;
				}
				else if (expect == Expect.Key || expect == Expect.FirstKey)
				{
					key = c == '"' ? ParseString(text, ref i) : null;
					if (key == null)
						return null;
					expect = Expect.Colon;
				}
				else
				{
					var value = ParseValue(text, ref i);
					if (value == null)
						return null;
					if (stack.Count == 0)
						root = value;
					else if (stack[stack.Count - 1].Type == JSONValueType.Object)
						stack[stack.Count - 1].Obj.Add(key, value);
					else
						stack[stack.Count - 1].Array.Add(value);
					expect = Expect.CommaOrEnd;
					if (value.Type == JSONValueType.Object || value.Type == JSONValueType.Array)
					{
						// The new container is already attached to its parent; it is filled in place.
						stack.Add(value);
						expect = value.Type == JSONValueType.Object ? Expect.FirstKey : Expect.FirstValue;
					}
				}
			}
		}

		/// <summary>
		/// Reads a value starting at i; containers come back empty, just past their opening bracket.
		/// </summary>
		private static JSONValue ParseValue(string text, ref int i)
		{
			var c = text[i];
			if (c == '{')
			{
				i++;
				return new JSONValue(new JSONObject());
			}
			if (c == '[')
			{
				i++;
				return new JSONValue(new JSONArray());
			}
			if (c == '"')
			{
				var str = ParseString(text, ref i);
				return str != null ? new JSONValue(str) : null;
			}
			if (c == '-' || (c >= '0' && c <= '9'))
				return ParseNumber(text, ref i);
			if (Literal(text, ref i, "true"))
				return new JSONValue(true);
			if (Literal(text, ref i, "false"))
				return new JSONValue(false);
			if (Literal(text, ref i, "null"))
				return new JSONValue(JSONValueType.Null);
			return null;
		}

		private static bool Literal(string text, ref int i, string word)
		{
			if (string.CompareOrdinal(text, i, word, 0, word.Length) != 0)
				return false;
			i += word.Length;
			return true;
		}

		/// <summary>
		/// Reads a number in strict JSON form: -?(0|[1-9][0-9]*)(.[0-9]+)?([eE][+-]?[0-9]+)?
		/// </summary>
		private static JSONValue ParseNumber(string text, ref int i)
		{
			var start = i;
			if (text[i] == '-')
				i++;
			if (i < text.Length && text[i] == '0')
				i++;
			else if (SkipDigits(text, ref i) == 0)
				return null;
			if (i < text.Length && text[i] == '.')
			{
				i++;
				if (SkipDigits(text, ref i) == 0)
					return null;
			}
			if (i < text.Length && (text[i] == 'e' || text[i] == 'E'))
			{
				i++;
				if (i < text.Length && (text[i] == '+' || text[i] == '-'))
					i++;
				if (SkipDigits(text, ref i) == 0)
					return null;
			}
			double number;
			// Out-of-range numbers are rejected (newer .NET would give Infinity, Unity's Mono fails the parse).
			if (!double.TryParse(text.Substring(start, i - start), NumberStyles.Float, CultureInfo.InvariantCulture, out number) || double.IsInfinity(number))
				return null;
			return new JSONValue(number);
		}

		private static int SkipDigits(string text, ref int i)
		{
			var start = i;
			while (i < text.Length && text[i] >= '0' && text[i] <= '9')
				i++;
			return i - start;
		}

		/// <summary>
		/// Reads a quoted string starting at the opening quote; null on a bad escape, raw control character or missing end quote.
		/// </summary>
		private static string ParseString(string text, ref int i)
		{
			var builder = new StringBuilder();
			i++;
			while (i < text.Length)
			{
				var c = text[i++];
				if (c == '"')
					return builder.ToString();
				if (c < ' ')
					return null;
				if (c != '\\')
				{
					builder.Append(c);
					continue;
				}
				if (i >= text.Length)
					return null;
				c = text[i++];
				switch (c)
				{
					case '"': case '\\': case '/': builder.Append(c); break;
					case 'b': builder.Append('\b'); break;
					case 'f': builder.Append('\f'); break;
					case 'n': builder.Append('\n'); break;
					case 'r': builder.Append('\r'); break;
					case 't': builder.Append('\t'); break;
					case 'u':
						int code;
						if (i + 4 > text.Length || !int.TryParse(text.Substring(i, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out code))
							return null;
						builder.Append((char)code);
						i += 4;
						break;
					default:
						return null;
				}
			}
			return null;
		}
	}
}
