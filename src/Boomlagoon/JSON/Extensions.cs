/*
 * Pop removes and returns the last item of a list, and throws on an empty list.
 */
using System.Collections.Generic;

namespace Boomlagoon.JSON
{
	public static class Extensions
	{
		public static T Pop<T>(this List<T> list)
		{
			var item = list[list.Count - 1];
			list.RemoveAt(list.Count - 1);
			return item;
		}
	}
}
