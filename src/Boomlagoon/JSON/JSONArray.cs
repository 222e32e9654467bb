using System.Collections;
using System.Collections.Generic;

namespace Boomlagoon.JSON
{
	/// <summary>
	/// An ordered list of JSON values.
	/// </summary>
	public class JSONArray : IEnumerable<JSONValue>
	{
		private readonly List<JSONValue> _values = new List<JSONValue>();

		public void Add(JSONValue value)
		{
			_values.Add(value);
		}

		/// <summary>
		/// Parses text holding a single JSON array; returns null if it is malformed or not an array.
		/// </summary>
		public static JSONArray Parse(string text)
		{
			var value = JSONParser.Parse(text);
			return value != null && value.Type == JSONValueType.Array ? value.Array : null;
		}

		public IEnumerator<JSONValue> GetEnumerator()
		{
			return _values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
