using System.Collections;
using System.Collections.Generic;

namespace Boomlagoon.JSON
{
	/// <summary>
	/// A JSON object: string keys mapped to values, enumerated in insertion order.
	/// The typed getters give null when the key is absent or holds another type.
	/// </summary>
	public class JSONObject : IEnumerable<KeyValuePair<string, JSONValue>>
	{
		private readonly List<KeyValuePair<string, JSONValue>> _pairs = new List<KeyValuePair<string, JSONValue>>();
		private readonly Dictionary<string, int> _indices = new Dictionary<string, int>();

		/// <summary>
		/// Adds a pair; adding an existing key replaces its value and keeps its place.
		/// </summary>
		public void Add(string key, JSONValue value)
		{
			int index;
			if (_indices.TryGetValue(key, out index))
			{
				_pairs[index] = new KeyValuePair<string, JSONValue>(key, value);
				return;
			}
			_indices.Add(key, _pairs.Count);
			_pairs.Add(new KeyValuePair<string, JSONValue>(key, value));
		}

		/// <summary>
		/// The value for key, or null when the key is absent.
		/// </summary>
		public JSONValue GetValue(string key)
		{
			int index;
			return _indices.TryGetValue(key, out index) ? _pairs[index].Value : null;
		}

		public string GetString(string key)
		{
			var value = GetValue(key);
			return value != null && value.Type == JSONValueType.String ? value.Str : null;
		}

		public JSONObject GetObject(string key)
		{
			var value = GetValue(key);
			return value != null && value.Type == JSONValueType.Object ? value.Obj : null;
		}

		public JSONArray GetArray(string key)
		{
			var value = GetValue(key);
			return value != null && value.Type == JSONValueType.Array ? value.Array : null;
		}

		/// <summary>
		/// Parses text holding a single JSON object; returns null if it is malformed or not an object.
		/// </summary>
		public static JSONObject Parse(string text)
		{
			var value = JSONParser.Parse(text);
			return value != null && value.Type == JSONValueType.Object ? value.Obj : null;
		}

		public IEnumerator<KeyValuePair<string, JSONValue>> GetEnumerator()
		{
			return _pairs.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
