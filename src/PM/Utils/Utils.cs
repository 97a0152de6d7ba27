/*
 * Joins a list's elements into one delimited string through an extension method.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PM.Utils {
	public static class Utils {
		public static string ListToDelimitedString<T>(this List<T> list, char delimiter = ',') {
			var newList = new StringBuilder();
			for (int i = 0; i < list.Count; ++i) {
				newList.Append(list[i]);
				// Omitting the delimiter after the last element makes [1,2,3] give "1,2,3".
				if (i != list.Count - 1) {
					newList.Append(delimiter);
				}
			}
			return newList.ToString();
		}

	}
}
